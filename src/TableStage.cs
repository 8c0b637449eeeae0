/*
 * Sorts the stages decoded from Stage_Database into three groups by stage number and looks stages
 * up by number. Numbers from 20001 up go to the infinite list and 10001 to 20000 to the one-shot
 * list. The rest go to the regular list plus a dictionary keyed by number. GetStage uses the same
 * thresholds to choose where to search, and Get and CreateInstance both load from Resources
 * through LoadStageDB.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableStage : ITable
{
    static TableStage instance = null;
    /// <summary>
    /// Every decoded stage; the three lists below hold subsets of these same entries.
    /// </summary>
    db.DB_StageList s_dbStageAlllist;
    db.DB_StageList s_dbStagelist;
    db.DB_StageList s_dbOneshotlist;
    db.DB_StageList s_dbInfinitelist;

    /// <summary>
    /// Regular stages only, for direct lookup by number.
    /// </summary>
    Dictionary<int, db.DB_Stage> dic_dbStagelist;

    public TableStage()
    {
    }

    public static TableStage Get
    {
        get
        {
            if (null == instance)
            {
                instance = new TableStage();
                instance.LoadStageDB();
            }

            return instance;
        }
    }

    public static void CreateInstance()
    {
        if (null == instance)
        {
            instance = new TableStage();
        }

        // Unlike the other tables, this reads from Resources instead of calling LoadDataTable, and
        // it does nothing once the full list exists.
        instance.LoadStageDB();
    }

    protected override void Read_PostProcess()
    {
    }


    public override void DataTableUnload()
    {
    }

    public override void LoadDataTable()
    {
        ReadDataTable_AssetBundle("Stage_Database", ReadStageDataTable);

    }

    public void LoadStageDB()
    {
        if (null == s_dbStageAlllist)
        {
            TableLoader.ReadDataTable_Resource("Stage_Database", ReadStageDataTable);
        }
    }

    private bool ReadStageDataTable(BinaryDecoder decoder)
    {
        // All lists are replaced before decoding, so a second read never mixes old and new stages.
        s_dbStageAlllist = new db.DB_StageList();
        s_dbStagelist = new db.DB_StageList();
        s_dbOneshotlist = new db.DB_StageList();
        s_dbInfinitelist = new db.DB_StageList();
        dic_dbStagelist = new Dictionary<int, db.DB_Stage>();

        if (false == s_dbStageAlllist.Decode(decoder))
        {
            Debug.LogError("[Stage_Database] db_Stagelist decoding failed");
            return false;
        }

        for (int i = 0; i < s_dbStageAlllist.items.Count; i++)
        {
            // Checked from the highest threshold down: 25000 lands in the infinite list, 15000 in
            // the one-shot list and 500 in the regular list.
            if (s_dbStageAlllist.items[i].number >= 20001)
            {
                s_dbInfinitelist.items.Add(s_dbStageAlllist.items[i]);
            }
            else if (s_dbStageAlllist.items[i].number >= 10001)
            {
                s_dbOneshotlist.items.Add(s_dbStageAlllist.items[i]);
            }
            else
            {
                s_dbStagelist.items.Add(s_dbStageAlllist.items[i]);
                // Dictionary.Add throws on a repeated regular stage number.
                dic_dbStagelist.Add(s_dbStageAlllist.items[i].number, s_dbStageAlllist.items[i]);
            }
        }

        return true;
    }

    public int GetStageSize()
    {
        // Counts regular stages only.
        return s_dbStagelist.items.Count;
    }

    public int GetOneShotStageNumber()
    {
        // Integer Random.Range excludes the upper bound, so any one-shot stage can be picked; an
        // empty one-shot list makes the indexer throw.
        return s_dbOneshotlist.items[Random.Range(0, s_dbOneshotlist.items.Count)].number;
    }

    public int GetInfiniteStageNumber()
    {
        return s_dbInfinitelist.items[Random.Range(0, s_dbInfinitelist.items.Count)].number;
    }

    public db.DB_Stage GetStage(int stageIdx)
    {
        if (stageIdx >= 20001)
        {
            for (int i = 0; i < s_dbInfinitelist.items.Count; i++)
            {
                if (s_dbInfinitelist.items[i].number == stageIdx)
                {
                    return s_dbInfinitelist.items[i];
                }
            }
        }
        else if (stageIdx >= 10001)
        {
            for (int i = 0; i < s_dbOneshotlist.items.Count; i++)
            {
                if (s_dbOneshotlist.items[i].number == stageIdx)
                {
                    return s_dbOneshotlist.items[i];
                }
            }
        }
        else
        {
            // Regular numbers, including 0 and negatives, use the dictionary; the other two groups
            // are searched in list order.
            if (dic_dbStagelist.ContainsKey(stageIdx))
            {
                return dic_dbStagelist[stageIdx];
            }
        }

        return null;
    }
}
