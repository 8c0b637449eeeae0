/*
 * Holds the attendance reward list decoded from AttendanceReward_Database and finds a reward by
 * its number field. Get builds the instance lazily and decodes from Resources through TableLoader;
 * CreateInstance goes through the inherited ReadDataTable_AssetBundle instead. Both routes fill
 * the list in ReadAttendanceRewardDataTable.
 */
using UnityEngine;

public class TableAttendanceReward : ITable
{
    static TableAttendanceReward instance = null;
    db.DB_AttendanceRewardList s_dbAttendanceRewardlist;

    public TableAttendanceReward()
    {
    }

    public static TableAttendanceReward Get
    {
        get
        {
            // Only the first access loads anything; an instance already built by CreateInstance is
            // returned without reading Resources.
            if (null == instance)
            {
                instance = new TableAttendanceReward();
                instance.LoadAttendanceRewardDB();
            }

            return instance;
        }
    }

    public static void CreateInstance()
    {
        if (null == instance)
        {
            instance = new TableAttendanceReward();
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
        ReadDataTable_AssetBundle("AttendanceReward_Database", ReadAttendanceRewardDataTable);

    }

    public void LoadAttendanceRewardDB()
    {
        // The list is assigned before decoding, so after a failed decode it is non-null and this
        // call will not read again.
        if (null == s_dbAttendanceRewardlist)
        {
            TableLoader.ReadDataTable_Resource("AttendanceReward_Database", ReadAttendanceRewardDataTable);
        }
    }

    private bool ReadAttendanceRewardDataTable(BinaryDecoder decoder)
    {
        s_dbAttendanceRewardlist = new db.DB_AttendanceRewardList();
        if (false == s_dbAttendanceRewardlist.Decode(decoder))
        {
            Debug.LogError("[AttendanceReward_Database] s_dbAttendanceRewardlist decoding failed");
            return false;
        }

        return true;
    }

    //-----------------------------------------------------------------------------
    public db.DB_AttendanceReward GetItem(int index)
    {
        // Linear search on each entry's number field, not its list position: GetItem(3) returns
        // the entry whose number is 3, or null when none matches.
        for (int i = 0; i < s_dbAttendanceRewardlist.items.Count; i++)
        {
            if (s_dbAttendanceRewardlist.items[i].number == index)
            {
                return s_dbAttendanceRewardlist.items[i];
            }
        }

        return null;
    }
}
