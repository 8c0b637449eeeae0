using System.Collections.Generic;
using System.Text;
using db;

/// <summary>
/// The player's saved progress: the count of every item by its ItemType name, and the best stars
/// of every cleared stage by stage number.
/// </summary>
public class PlayerInfo
{
    public Dictionary<string, int> dictionaryItem = new Dictionary<string, int>();
    public Dictionary<int, int> dictionaryStageClear = new Dictionary<int, int>();

    /// <summary>
    /// All seven item keys exist from the start, in ItemType order, because UISetting's cloud load
    /// reads the first seven pairs as items.
    /// </summary>
    public PlayerInfo()
    {
        for (ItemType itemType = ItemType.Item_Breaker; itemType < ItemType.Item_Max; itemType++)
        {
            dictionaryItem.Add(itemType.ToString(), 0);
        }
    }

    /// <summary>
    /// "key,value," for every item, then for every stage clear: the format of UISetting's cloud
    /// save.
    /// </summary>
    public string ToSaveString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, int> item in dictionaryItem)
        {
            sb.Append(item.Key).Append(',').Append(item.Value).Append(',');
        }
        foreach (KeyValuePair<int, int> stage in dictionaryStageClear)
        {
            sb.Append(stage.Key).Append(',').Append(stage.Value).Append(',');
        }
        return sb.ToString();
    }

    /// <summary>
    /// Reads what ToSaveString wrote: a numeric key is a stage, any other key an item.
    /// </summary>
    public void FromSaveString(string data)
    {
        string[] split = data.Split(',');
        for (int i = 0; i + 1 < split.Length; i += 2)
        {
            int stage;
            int value = int.Parse(split[i + 1]);
            if (int.TryParse(split[i], out stage))
            {
                dictionaryStageClear[stage] = value;
            }
            else
            {
                dictionaryItem[split[i]] = value;
            }
        }
    }
}
