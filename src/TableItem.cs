/*
 * Wraps the item list decoded from Item_Database and finds an item by its db.ItemType. Get loads
 * lazily from Resources through TableLoader, and CreateInstance goes through the inherited
 * ReadDataTable_AssetBundle. Both routes decode into the same field via ReadItemDataTable.
 */
using UnityEngine;


public class TableItem : ITable
{
    static TableItem instance = null;
    db.DB_ItemList s_dbItemlist;

    public TableItem()
    {
    }

    public static TableItem Get
    {
        get
        {
            if (null == instance)
            {
                instance = new TableItem();
                instance.LoadItemDB();
            }

            return instance;
        }
    }

    public static void CreateInstance()
    {
        if (null == instance)
        {
            instance = new TableItem();
        }

        instance.LoadDataTable();
    }

    protected override void Read_PostProcess()
    {
    }


    public override void DataTableUnload()
    {
    }

    public override void LoadDataTable()
    {
        ReadDataTable_AssetBundle("Item_Database", ReadItemDataTable);

    }

    public void LoadItemDB()
    {
        // Skips the read once a list exists, including one left by a failed decode, since
        // ReadItemDataTable assigns the list before decoding.
        if (null == s_dbItemlist)
        {
            TableLoader.ReadDataTable_Resource("Item_Database", ReadItemDataTable);
        }
    }

    private bool ReadItemDataTable(BinaryDecoder decoder)
    {
        s_dbItemlist = new db.DB_ItemList();
        if (false == s_dbItemlist.Decode(decoder))
        {
            Debug.LogError("[Item_Database] dbItemlist decoding failed");
            return false;
        }

        return true;
    }

    //-----------------------------------------------------------------------------
    public db.DB_Item GetItem(db.ItemType itemType)
    {
        // Returns the first entry whose index equals the given ItemType, or null if none does;
        // every lookup scans the list from the start.
        for (int i = 0; i < s_dbItemlist.items.Count; i++)
        {
            if (s_dbItemlist.items[i].index == itemType)
            {
                return s_dbItemlist.items[i];
            }
        }

        return null;
    }
}
