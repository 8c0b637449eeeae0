/*
 * Turns the Settings_Database table of name/integer pairs into typed game settings.
 * ReadSettingsTable decodes the table into the dbClientSettings dictionary. PostProcess then
 * copies each named value into its backing field, scaling some by 1/100 to get fractional values,
 * and the read-only properties return those fields. Get loads lazily from Resources and runs
 * PostProcess right after a good read; CreateInstance goes through the inherited asset bundle
 * reader, and the Read_PostProcess override runs PostProcess on that route. Any value missing from
 * the table falls back to 0 and logs an error.
 */
using System.Collections.Generic;
using UnityEngine;


public class TableSettings : ITable
{
    static TableSettings instance = null;

    /// <summary>
    /// Raw setting values keyed by name; null until a read succeeds, and rebuilt from scratch on
    /// each successful read.
    /// </summary>
    Dictionary<string, int> dbClientSettings;

    /// <summary>
    /// Backing fields are written only by PostProcess, so until it runs they all stay 0.
    /// </summary>
    int _TrajectoryDots;
    int _OffsetRotation;
    int _BallMoveSpeed;
    int _TimeToConsiderBeingStuck;
    /// <summary>
    /// Holds the stored integer divided by 100, e.g. 150 becomes 1.5.
    /// </summary>
    float _SpawnFrequency;

    int _Line_Infinite_Invader;
    int _Line_Infinite_Brick;
    int _Infinite_Brick_Blank;
    int _Infinite_Brick;
    int _Infinite_Brick_Step;
    int _Infinite_Brick_Gap;
    int _Infinite_Invader_Blank;
    int _Infinite_Invader;
    int _Infinite_Invader_Step;
    int _Infinite_Invader_Gap;
    int _Infinite_Start_MinCellCount;
    int _Infinite_Start_MaxCellCount;
    int _Infinite_Upgrade_MinCellCount;
    int _Infinite_Upgrade_MaxCellCount;
    int _Infinite_Trun_Upgrade_MinCellCount;
    int _Infinite_Trun_Upgrade_MaxCellCount;
    int _Infinite_Ball;
    /// <summary>
    /// The move, wait and create times and their steps all hold the stored values divided by 100.
    /// </summary>
    float _Infinite_Move_Time;
    float _Infinite_Move_Wait_Time;
    float _Infinite_Create_Time;
    float _Infinite_Move_Wait_Time_Step;
    float _Infinite_Create_Time_Step;

    /// <summary>
    /// Kept as the raw integer; the AddBallPercent property only widens it to float and does not
    /// scale it.
    /// </summary>
    int _AddBallPercent;
    /// <summary>
    /// Read from the key MinusCellCount and divided by 100, so 25 becomes 0.25.
    /// </summary>
    float _MinusCellCountPercent;
    int _Invader_Move_Speed;
    /// <summary>
    /// Unlike most other float fields, taken from the table without scaling.
    /// </summary>
    float _Invader_Rotate;
    int _BulletMoveSpeed;
    int _DivisionBallAdd;
    int _AddPoint;
    int _SpaceShip_Create_Percentage;
    int _SpaceShip_Point_Percentage;
    int _SpaceShip_AddBall_Percentage;
    int _SpaceShip_Division_Percentage;
    int _SpaceShip_Break_Percentage;
    int _SpaceShip_Shield_Percentage;
    int _SpaceShip_Point;
    int _SpaceShip_AddBall;
    float _SpaceShip_Stun;
    int _Reset_Timer;
    /// <summary>
    /// Kept as the stored integer; the BallReturnPercent property divides by 100 on every read.
    /// </summary>
    int _BallReturnPercent;

    int _GameTimeScale;

    int _Infinite_Invader_Small_Min_Count;
    int _Infinite_Invader_Small_Max_Count;
    int _Infinite_SpaceShip_Create_Percentage;

    /// <summary>
    /// Five slots filled from the keys Square through Triangle270; the invader array below is
    /// filled from Invader_1 through Invader_5 in the same slot order.
    /// </summary>
    int[] _Infinite_Brick_Type = new int[5];
    int[] _Infinite_Invader_Type = new int[5];

    //- [0] Square/[1] Triangle/[2] Triangle90/[3] Triangle180/[4] Triangle270



    public TableSettings()
    {
    }

    public static TableSettings Get
    {
        get
        {
            // Only the first access reads from Resources; an instance made earlier by
            // CreateInstance is returned as is.
            if (null == instance)
            {
                instance = new TableSettings();
                instance.LoadDataTable_Resource();
            }

            return instance;
        }
    }

    public static void CreateInstance()
    {
        if (null == instance)
        {
            instance = new TableSettings();
        }

        // Called on every CreateInstance call, even when the instance already exists.
        instance.LoadDataTable();
    }

    //----------------------------------------------------------------------------------------------------
    public int TrajectoryDots
    {
        get { return _TrajectoryDots; }
    }

    public int OffsetRotation
    {
        get { return _OffsetRotation; }
    }

    public float SpawnFrequency
    {
        get { return _SpawnFrequency; }
    }
    public int BallMoveSpeed
    {
        get { return _BallMoveSpeed; }
    }
    public int TimeToConsiderBeingStuck
    {
        get { return _TimeToConsiderBeingStuck; }
    }

    public int Line_Infinite_Invader
    {
        get { return _Line_Infinite_Invader; }
    }
    public int Line_Infinite_Brick
    {
        get { return _Line_Infinite_Brick; }
    }
    public int Infinite_Brick_Blank
    {
        get { return _Infinite_Brick_Blank; }
    }
    public int Infinite_Brick
    {
        get { return _Infinite_Brick; }
    }
    public int Infinite_Brick_Step
    {
        get { return _Infinite_Brick_Step; }
    }
    public int Infinite_Brick_Gap
    {
        get { return _Infinite_Brick_Gap; }
    }
    public int[] Infinite_Brick_Type
    {
        // Returns the stored array itself, so any change a caller makes to it is seen by every
        // other reader.
        get { return _Infinite_Brick_Type; }
    }

    public int Infinite_Invader_Blank
    {
        get { return _Infinite_Invader_Blank; }
    }
    public int Infinite_Invader
    {
        get { return _Infinite_Invader; }
    }
    public int Infinite_Invader_Step
    {
        get { return _Infinite_Invader_Step; }
    }
    public int Infinite_Invader_Gap
    {
        get { return _Infinite_Invader_Gap; }
    }
    public int[] Infinite_Invader_Type
    {
        get { return _Infinite_Invader_Type; }
    }

    public int Infinite_Start_MinCellCount
    {
        get { return _Infinite_Start_MinCellCount; }
    }
    public int Infinite_Start_MaxCellCount
    {
        get { return _Infinite_Start_MaxCellCount; }
    }
    public int Infinite_Upgrade_MinCellCount
    {
        get { return _Infinite_Upgrade_MinCellCount; }
    }
    public int Infinite_Upgrade_MaxCellCount
    {
        get { return _Infinite_Upgrade_MaxCellCount; }
    }
    public int Infinite_Trun_Upgrade_MinCellCount
    {
        get { return _Infinite_Trun_Upgrade_MinCellCount; }
    }
    public int Infinite_Trun_Upgrade_MaxCellCount
    {
        get { return _Infinite_Trun_Upgrade_MaxCellCount; }
    }

    public int Infinite_Ball
    {
        get { return _Infinite_Ball; }
    }
    public float Infinite_Move_Time
    {
        get { return _Infinite_Move_Time; }
    }
    public float Infinite_Move_Wait_Time
    {
        get { return _Infinite_Move_Wait_Time; }
    }
    public float Infinite_Create_Time
    {
        get { return _Infinite_Create_Time; }
    }

    public float Infinite_Move_Wait_Time_Step
    {
        get { return _Infinite_Move_Wait_Time_Step; }
    }
    public float Infinite_Create_Time_Step
    {
        get { return _Infinite_Create_Time_Step; }
    }

    public float AddBallPercent
    {
        // An integer percentage returned as a float, e.g. 30 comes back as 30f, not 0.3.
        get { return _AddBallPercent; }
    }
    public float MinusCellCountPercent
    {
        get { return _MinusCellCountPercent; }
    }
    public int Invader_Move_Speed
    {
        get { return _Invader_Move_Speed; }
    }
    public float Invader_Rotate
    {
        get { return _Invader_Rotate; }
    }
    public int BulletMoveSpeed
    {
        get { return _BulletMoveSpeed; }
    }
    public int DivisionBallAdd
    {
        get { return _DivisionBallAdd; }
    }
    public int AddPoint
    {
        get { return _AddPoint; }
    }
    public int SpaceShip_Create_Percentage
    {
        get { return _SpaceShip_Create_Percentage; }
    }
    public int SpaceShip_Point_Percentage
    {
        get { return _SpaceShip_Point_Percentage; }
    }
    public int SpaceShip_AddBall_Percentage
    {
        get { return _SpaceShip_AddBall_Percentage; }
    }
    public int SpaceShip_Division_Percentage
    {
        get { return _SpaceShip_Division_Percentage; }
    }
    public int SpaceShip_Break_Percentage
    {
        get { return _SpaceShip_Break_Percentage; }
    }
    public int SpaceShip_Shield_Percentage
    {
        get { return _SpaceShip_Shield_Percentage; }
    }
    public int SpaceShip_Point
    {
        get { return _SpaceShip_Point; }
    }
    public int SpaceShip_AddBall
    {
        get { return _SpaceShip_AddBall; }
    }
    public float SpaceShip_Stun
    {
        get { return _SpaceShip_Stun; }
    }
    public int Reset_Timer
    {
        get { return _Reset_Timer; }
    }
    public float BallReturnPercent
    {
        // The division happens here rather than in PostProcess: a stored 25 reads as 0.25.
        get { return _BallReturnPercent / 100f; }
    }
    public int GameTimeScale
    {
        get { return _GameTimeScale; }
    }


    public int Infinite_Invader_Small_Min_Count
    {
        get { return _Infinite_Invader_Small_Min_Count; }
    }

    public int Infinite_Invader_Small_Max_Count
    {
        get { return _Infinite_Invader_Small_Max_Count; }
    }

    public int Infinite_SpaceShip_Create_Percentage
    {
        get { return _Infinite_SpaceShip_Create_Percentage; }
    }


    //----------------------------------------------------------------------------------------------------
    public override void DataTableUnload()
    {
    }

    public override void LoadDataTable()
    {
        // Unlike the other tables, passes true as the third argument. ReadSettingsTable on its own
        // only fills the dictionary, and the typed fields change only when PostProcess runs, which
        // this route leaves to Read_PostProcess.
        ReadDataTable_AssetBundle("Settings_Database", ReadSettingsTable, true);
    }

    public void LoadDataTable_Resource()
    {
        // Uses the wrapper so the fields are filled right after the dictionary, within the same
        // read.
        TableLoader.ReadDataTable_Resource("Settings_Database", ReadSettingsTableAndPostProcess);
    }

    protected override void Read_PostProcess()
    {
        PostProcess();
    }

    private bool ReadSettingsTableAndPostProcess(BinaryDecoder decoder)
    {
        // PostProcess runs only after a good decode, so a failed read leaves the fields at their
        // earlier values.
        if (ReadSettingsTable(decoder))
        {
            PostProcess();
            return true;
        }

        return false;
    }

    private bool ReadSettingsTable(BinaryDecoder decoder)
    {
        db.DB_SettingsList temp = new db.DB_SettingsList();

        // Decodes into a temporary list first, so a failed decode keeps the previous dictionary.
        if (!temp.Decode(decoder))
        {
            Debug.LogError("[TableSettings]dbSettingsList decoding failed");
            return false;
        }

        dbClientSettings = new Dictionary<string, int>();
        for (int i = 0; i < temp.items.Count; i++)
        {

            db.DB_Settings data = temp.items[i];
            // Dictionary.Add throws on a repeated setting name, so each name must appear only once
            // in the table.
            dbClientSettings.Add(data.settingName, data.settingValue);
        }

        return true;
    }

    void PostProcess()
    {
        // Each field reads its value by name through Setting. A key missing from the table gives 0
        // and logs one error, and a null dictionary logs one error for every key in this method.
        _TrajectoryDots = Setting("TrajectoryDots", 0);
        _OffsetRotation = Setting("OffsetRotation", 0);
        _SpawnFrequency = Setting("SpawnFrequency", 0) / 100f;
        _BallMoveSpeed = Setting("BallMoveSpeed", 0);
        _TimeToConsiderBeingStuck = Setting("TimeToConsiderBeingStuck", 0);

        _Line_Infinite_Invader = Setting("Line_Infinite_Invader", 0);
        _Line_Infinite_Brick = Setting("Line_Infinite_Brick", 0);
        _Infinite_Brick_Blank = Setting("Infinite_Brick_Blank", 0);
        _Infinite_Brick = Setting("Infinite_Brick", 0);
        _Infinite_Brick_Step = Setting("Infinite_Brick_Step", 0);
        _Infinite_Brick_Gap = Setting("Infinite_Brick_Gap", 0);

        // The brick shape slots come from keys named after the shapes, and the order here decides
        // which slot each key lands in.
        _Infinite_Brick_Type[0] = Setting("Square", 0);
        _Infinite_Brick_Type[1] = Setting("Triangle", 0);
        _Infinite_Brick_Type[2] = Setting("Triangle90", 0);
        _Infinite_Brick_Type[3] = Setting("Triangle180", 0);
        _Infinite_Brick_Type[4] = Setting("Triangle270", 0);

        _Infinite_Invader_Blank = Setting("Infinite_Invader_Blank", 0);
        _Infinite_Invader = Setting("Infinite_Invader", 0);
        _Infinite_Invader_Step = Setting("Infinite_Invader_Step", 0);
        _Infinite_Invader_Gap = Setting("Infinite_Invader_Gap", 0);

        // Invader_1 to Invader_5 fill slots 0 to 4.
        _Infinite_Invader_Type[0] = Setting("Invader_1", 0);
        _Infinite_Invader_Type[1] = Setting("Invader_2", 0);
        _Infinite_Invader_Type[2] = Setting("Invader_3", 0);
        _Infinite_Invader_Type[3] = Setting("Invader_4", 0);
        _Infinite_Invader_Type[4] = Setting("Invader_5", 0);

        _Infinite_Start_MinCellCount = Setting("Infinite_Start_MinCellCount", 0);
        _Infinite_Start_MaxCellCount = Setting("Infinite_Start_MaxCellCount", 0);
        _Infinite_Upgrade_MinCellCount = Setting("Infinite_Upgrade_MinCellCount", 0);
        _Infinite_Upgrade_MaxCellCount = Setting("Infinite_Upgrade_MaxCellCount", 0);
        _Infinite_Trun_Upgrade_MinCellCount = Setting("Infinite_Trun_Upgrade_MinCellCount", 0);
        _Infinite_Trun_Upgrade_MaxCellCount = Setting("Infinite_Trun_Upgrade_MaxCellCount", 0);

        _Infinite_Ball = Setting("Infinite_Ball", 0);
        // Stored in hundredths: a stored 250 gives 2.5f.
        _Infinite_Move_Time = Setting("Infinite_Move_Time", 0) / 100.0f;
        _Infinite_Move_Wait_Time = Setting("Infinite_Move_Wait_Time", 0) / 100.0f;
        _Infinite_Create_Time = Setting("Infinite_Create_Time", 0) / 100.0f;

        _Infinite_Move_Wait_Time_Step = Setting("Infinite_Move_Wait_Time_Step", 0) / 100.0f;
        _Infinite_Create_Time_Step = Setting("Infinite_Create_Time_Step", 0) / 100.0f;


        _AddBallPercent = Setting("AddBallPercent", 0);
        // The key is MinusCellCount, not MinusCellCountPercent; a stored 25 becomes 0.25f.
        _MinusCellCountPercent = Setting("MinusCellCount", 0) / 100f;
        _Invader_Move_Speed = Setting("Invader_Move_Speed", 0);
        _Invader_Rotate = Setting("Invader_Rotate", 0);
        _BulletMoveSpeed = Setting("BulletMoveSpeed", 0);
        _DivisionBallAdd = Setting("DivisionBallAdd", 0);
        _AddPoint = Setting("AddPoint", 0);

        _SpaceShip_Create_Percentage = Setting("SpaceShip_Create_Percentage", 0);
        _SpaceShip_Point_Percentage = Setting("SpaceShip_Point_Percentage", 0);
        _SpaceShip_AddBall_Percentage = Setting("SpaceShip_AddBall_Percentage", 0);
        _SpaceShip_Division_Percentage = Setting("SpaceShip_Division_Percentage", 0);
        _SpaceShip_Break_Percentage = Setting("SpaceShip_Break_Percentage", 0);
        _SpaceShip_Shield_Percentage = Setting("SpaceShip_Shield_Percentage", 0);

        _SpaceShip_Point = Setting("SpaceShip_Point", 0);
        _SpaceShip_AddBall = Setting("SpaceShip_AddBall", 0);
        _SpaceShip_Stun = Setting("SpaceShip_Stun", 0) / 100f;

        _Reset_Timer = Setting("Reset_Timer", 0);

        _BallReturnPercent = Setting("BallReturnPercent", 0);

        _GameTimeScale = Setting("GameTimeScale", 0);


        _Infinite_Invader_Small_Min_Count = Setting("Infinite_Invader_Small_Min_Count", 0);
        _Infinite_Invader_Small_Max_Count = Setting("Infinite_Invader_Small_Max_Count", 0);
		_Infinite_SpaceShip_Create_Percentage = Setting("Infinite_SpaceShip_Create_Percentage", 0);		
    }

    //----------------------------------------------------------------------------------------------------
    public int Setting(string setting, int defaultValue = 0)
    {
        // Returns the value for the name when the dictionary has it. Otherwise, including when no
        // table has been read yet, it logs an error and returns defaultValue. TryGetValue sets
        // value to 0 on a miss, which is why the last line returns defaultValue rather than value.
        int value = defaultValue;

        if (null != dbClientSettings)
        {
            if (true == dbClientSettings.TryGetValue(setting, out value))
            {
                return value;
            }
        }

        Debug.LogError("can't find key: " + setting);

        return defaultValue;
    }
}
