/*
 * Checks the game's data tables against their files and loaders. Each encrypted table is decrypted
 * with the loader's own key, decoded into its generated list type and encoded back byte for byte.
 * The Table* singletons are then asked about setting scaling, stage numbering, stage maps, items,
 * rewards, missions and language-dependent text. Two tests call
 * ManagerInitialize_Process(null).CreateObject before they use GameManager.Get. TableText.Get is
 * shared, so the text test puts English back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using XOR;
using Xunit;

// The data tables: the codec and the XOR format of Resources/DataTable, then each table read
// through the game's own loaders.
public class DataTests
{
    /// <summary>
    /// Takes TableLoader's private static encryptKey by reflection, so the test decrypts with the
    /// loader's own key; if that field is renamed, GetValue is called on null and this class fails
    /// to initialise.
    /// </summary>
    static readonly byte[] Key = (byte[])typeof(TableLoader).GetField("encryptKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    [Theory]
    [InlineData("Settings")]
    [InlineData("Stage")]
    [InlineData("Item")]
    [InlineData("AttendanceReward")]
    [InlineData("InfiniteMission")]
    [InlineData("UIText")]
    public void TableDecodesEncodesBackAndFailsWhenTruncated(string name)
    {
        string path = Path.Combine(Path.GetDirectoryName(typeof(TableLoader).Assembly.Location), "Resources/DataTable", name + "_Database.bytes");
        byte[] data = XOREncryption.Decrypt(File.ReadAllBytes(path), Key);
        // Builds the type name from the table name, e.g. Stage gives db.DB_StageList; a name with
        // no such type gives null, and Activator.CreateInstance then throws.
        Type listType = typeof(IDatabase).Assembly.GetType("db.DB_" + name + "List");

        IDatabase table = (IDatabase)Activator.CreateInstance(listType);
        // Decode must use up the decrypted bytes, GetSize must report exactly their count and
        // Encode must write the same bytes back, so the codec neither loses nor pads anything.
        Assert.True(table.Decode(new BinaryDecoder(new MemoryStream(data))));
        Assert.Equal((uint)data.Length, table.GetSize());
        MemoryStream encoded = new MemoryStream();
        Assert.True(table.Encode(new BinaryEncoder(encoded)));
        Assert.Equal(data, encoded.ToArray());

        IDatabase truncated = (IDatabase)Activator.CreateInstance(listType);
        // Uses a fresh instance; without the last byte, Decode must return false.
        Assert.False(truncated.Decode(new BinaryDecoder(new MemoryStream(data, 0, data.Length - 1))));
    }

    [Fact]
    public void SettingsAreScaledAndUnknownNamesGiveTheDefault()
    {
        TableSettings settings = TableSettings.Get;
        Assert.True(settings.SpawnFrequency > 0);
        // SpawnFrequency is the raw setting divided by 100, so a stored 150 reads as 1.5.
        Assert.Equal(settings.Setting("SpawnFrequency") / 100f, settings.SpawnFrequency);
        Assert.True(settings.Setting("Infinite_SpaceShip_Create_TrunCycle") > 0);
        Assert.Equal(7, settings.Setting("NoSuchSetting", 7));
    }

    [Fact]
    public void StagesSplitIntoRegularOneShotAndEndless()
    {
        TableStage stages = TableStage.Get;
        int size = stages.GetStageSize();
        Assert.True(size >= 15);
        Assert.Equal(size, stages.GetStage(size).number);
        Assert.Null(stages.GetStage(size + 1));
        Assert.InRange(stages.GetOneShotStageNumber(), 10001, 20000);
        Assert.True(stages.GetInfiniteStageNumber() >= 20001);
        Assert.Null(stages.GetStage(19999));
    }

    [Fact]
    public void EveryStageMapUsesItsPropertiesAndEveryCellTypeAppears()
    {
        new ManagerInitialize_Process(null).CreateObject();
        HashSet<CellType> seen = new HashSet<CellType>();
        List<int> numbers = new List<int> { TableStage.Get.GetOneShotStageNumber(), TableStage.Get.GetInfiniteStageNumber() };
        for (int number = 1; number <= TableStage.Get.GetStageSize(); number++)
            numbers.Add(number);

        foreach (int number in numbers)
        {
            string prefabName = TableStage.Get.GetStage(number).prefabName;
            List<List<int>> map = TableStageMap.Get.LoadStageMapDB(prefabName);
            Dictionary<int, StageProperty> properties = TableStageProperty.Get.LoadStagePropertyDB(prefabName);
            Assert.NotEmpty(map);
            // Map entries are keys into properties, and key 0 must be the empty cell.
            Assert.Equal(CellType.None, properties[0].cellType);
            foreach (List<int> line in map)
            {
                Assert.Equal(GameManager.Get.numberOfColumn, line.Count);
                foreach (int index in line)
                    seen.Add(properties[index].cellType);
            }
        }

        // Passes only when the maps together use as many distinct cell types as the int value of
        // CellType.Max; for example, a Max of 10 needs ten types.
        Assert.Equal((int)CellType.Max, seen.Count);
    }

    [Fact]
    public void ItemsRewardsAndMissionsAreFound()
    {
        for (db.ItemType type = db.ItemType.Item_Breaker; type < db.ItemType.Item_Max; type++)
        {
            db.DB_Item item = TableItem.Get.GetItem(type);
            Assert.Equal(type, item.index);
            // A missing key gives the key itself back (see NoSuchText below), so a differing
            // result means this textID has a text.
            Assert.NotEqual(item.textID, TableText.Get.GetUIText(item.textID));
            Assert.NotEmpty(item.iconName);
        }

        for (int day = 1; day <= 7; day++)
            Assert.NotNull(TableItem.Get.GetItem(TableAttendanceReward.Get.GetItem(day).rewardType));
        Assert.Null(TableAttendanceReward.Get.GetItem(8));

        db.DB_InfiniteMission mission = TableInfiniteMission.Get.GetRandomMission();
        Assert.Same(mission, TableInfiniteMission.Get.GetMission(mission.index));
    }

    [Fact]
    public void TextFollowsTheLanguageAndReplacesTokens()
    {
        TableText text = TableText.Get;
        try
        {
            text.Language = SystemLanguage.English;
            Assert.Equal("Stage 3", text.GetUIText("StageNumber", "{Number}", "3"));
            Assert.Equal("Privacy Policy", text.GetUIText("Privacy\u00A0Policy"));
            Assert.Equal("NoSuchText", text.GetUIText("NoSuchText"));

            text.Language = SystemLanguage.Korean;
            Assert.Equal("스테이지 3", text.GetUIText("StageNumber", "{Number}", "3"));
        }
        finally
        {
            // Runs even when an assertion fails, because the language stays set on the shared
            // TableText.Get for the other tests.
            text.Language = SystemLanguage.English;
        }
    }

    [Fact]
    public void GroupLastIndexStopsAtTheLastStage()
    {
        new ManagerInitialize_Process(null).CreateObject();
        int last = TableStage.Get.GetStageSize();
        // Clears the last regular stage; GroupLastIndex must stop at that stage and not go past
        // it.
        GameManager.Get.ClearStage(last, 3);
        Assert.Equal(last, GameManager.Get.GroupLastIndex());
    }
}
