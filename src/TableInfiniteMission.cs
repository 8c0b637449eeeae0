/*
 * Keeps the infinite-mission list decoded from InfiniteMission_Database and hands out either a
 * random entry or one matched by its index field. Get loads lazily from Resources through
 * TableLoader, and CreateInstance loads through the inherited ReadDataTable_AssetBundle. Both
 * routes fill the list via ReadInfiniteMissionDataTable.
 */
using UnityEngine;

public class TableInfiniteMission : ITable
{
    static TableInfiniteMission instance = null;
    db.DB_InfiniteMissionList s_dbInfiniteMissionlist;

    public TableInfiniteMission()
    {
    }

    public static TableInfiniteMission Get
    {
        get
        {
            if (null == instance)
            {
                instance = new TableInfiniteMission();
                instance.LoadInfiniteMissionDB();
            }

            return instance;
        }
    }

    public static void CreateInstance()
    {
        if (null == instance)
        {
            instance = new TableInfiniteMission();
        }

        // Called on every CreateInstance call, even when the instance already exists.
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
        ReadDataTable_AssetBundle("InfiniteMission_Database", ReadInfiniteMissionDataTable);

    }

    public void LoadInfiniteMissionDB()
    {
        if (null == s_dbInfiniteMissionlist)
        {
            TableLoader.ReadDataTable_Resource("InfiniteMission_Database", ReadInfiniteMissionDataTable);
        }
    }

    private bool ReadInfiniteMissionDataTable(BinaryDecoder decoder)
    {
        // A fresh list replaces any earlier one before decoding, so a second read never appends to
        // old entries.
        s_dbInfiniteMissionlist = new db.DB_InfiniteMissionList();
        if (false == s_dbInfiniteMissionlist.Decode(decoder))
        {
            Debug.LogError("[InfiniteMission_Database] s_dbInfiniteMissionlist decoding failed");
            return false;
        }

        return true;
    }

    //-----------------------------------------------------------------------------
    public db.DB_InfiniteMission GetRandomMission()
    {
        // Unity's integer Random.Range excludes the upper bound, so each entry from 0 to Count-1
        // can be picked; an empty list makes the indexer throw.
        return s_dbInfiniteMissionlist.items[Random.Range(0, s_dbInfiniteMissionlist.items.Count)];
    }

    public db.DB_InfiniteMission GetMission(int index)
    {
        // Matches the index field, not the list position, and returns null when no entry has that
        // index.
        for (int i = 0; i < s_dbInfiniteMissionlist.items.Count; i++)
        {
            if (s_dbInfiniteMissionlist.items[i].index == index)
            {
                return s_dbInfiniteMissionlist.items[i];
            }
        }

        return null;
    }
}
