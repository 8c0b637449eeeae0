using System;
using UnityEngine;
using db;

/// <summary>
/// Keeps the player's data (items, stage stars, switches, attendance, ad timers) in PlayerPrefs
/// and the board layout numbers of the play field.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Get { get { return instance; } }
    static GameManager instance = null;

    // Seconds between two interstitial ads, and the reward video's cool-down.
    const int ADinterstitialInterval = 180;
    const int RewardVideoCoolTime = 300;

    // What sharing on Facebook gives, once.
    const ItemType FacebookShareRewardItem = ItemType.Item_Breaker;
    const int FacebookShareRewardCount = 3;

    public PlayerInfo playerInfo = new PlayerInfo();

    #region Layout
    public int numberOfColumn = 7;
    public int GetNumberOfRowSize { get { return 9; } }

    public float DefBlock_Distance = 1.2f;
    public float DefLine_X_Position = -3.6f;
    public float DefLine_Y_Position = 4.5f;
    public float DefPlayerPosY = -5.04f;
    public float DefPlayer_X_Position_Min = -3.76f;
    public float DefPlayer_X_Position_Max = 3.76f;
    public float BulletSize = 0.1f;

    // Live values: the Def values scaled to the play field by StagePosManager.
    public float Block_Distance;
    public float Line_X_Position;
    public float Line_Y_Position;
    public float PlayerPosY;
    public float Player_X_Position_Min;
    public float Player_X_Position_Max;
    public float ScreenScalePercentX = 1;
    public float ScreenScalePercentY = 1;

    public Vector3 ScreenScale { get { return new Vector3(ScreenScalePercentX, ScreenScalePercentY, 1); } }

    public LevelBounds levelBounds;
    public RectTransform UIPlayLine;

    /// <summary>
    /// Scales the layout to the play field: the StagePosManager on the play popup's line updates
    /// the live values and the walls from levelBounds.
    /// </summary>
    public void CalcStageLayout()
    {
        StagePosManager stagePosManager = UIPlayLine.GetComponent<StagePosManager>();
        if (stagePosManager != null)
        {
            stagePosManager.UpdateData(levelBounds);
        }
    }
    #endregion

    public bool IsContinue;

    public DateTime Last_Attendance_Date { get; private set; }
    public DateTime Last_AD_interstitial_Time { get; private set; }
    /// <summary>
    /// The end of the reward video's cool-down.
    /// </summary>
    public DateTime Last_AD_rewardVideo_Time { get; private set; }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        Block_Distance = DefBlock_Distance;
        Line_X_Position = DefLine_X_Position;
        Line_Y_Position = DefLine_Y_Position;
        PlayerPosY = DefPlayerPosY;
        Player_X_Position_Min = DefPlayer_X_Position_Min;
        Player_X_Position_Max = DefPlayer_X_Position_Max;

        if (PlayerPrefs.HasKey("PlayerInfo"))
        {
            playerInfo.FromSaveString(PlayerPrefs.GetString("PlayerInfo"));
        }
        Last_Attendance_Date = PlayerPrefs.HasKey("Last_Attendance_Date") ? DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("Last_Attendance_Date"))) : DateTime.MinValue;
        LogHaveItems();

        // Play Games has to be the active social platform before any GoogleLogin.
        CFireBaseManager.Get.ActivePlayGames();

        CIgawokrsManager.Get.Init();
        CIgawokrsManager.Get.InitFireBase();
        CIgawokrsManager.Get.InitUserId();
        CIgawokrsManager.Get.StartSession();
    }

    void OnApplicationQuit()
    {
        CIgawokrsManager.Get.EndSession();
    }

    #region Items and stages
    public int ItemValue(string itemName)
    {
        int count;
        playerInfo.dictionaryItem.TryGetValue(itemName, out count);
        return count;
    }

    /// <summary>
    /// Takes one item when the player has one; false when none is left.
    /// </summary>
    public bool UseItem(string itemName)
    {
        if (ItemValue(itemName) <= 0)
            return false;

        playerInfo.dictionaryItem[itemName]--;
        switch (itemName)
        {
            case "Item_Breaker":
                CFireBaseManager.Get._logUseBreaker++;
                break;
            case "Item_AddBall":
                CFireBaseManager.Get._logUseAddBall++;
                break;
            case "Item_Reset":
                CFireBaseManager.Get._logUseReset++;
                break;
        }
        LogHaveItems();
        SavePlayerInfo();
        return true;
    }

    public void GetItem(string itemName, int count)
    {
        playerInfo.dictionaryItem[itemName] = ItemValue(itemName) + count;
        LogHaveItems();
        SavePlayerInfo();
    }

    void LogHaveItems()
    {
        CFireBaseManager.Get._logHaveBreaker = ItemValue("Item_Breaker");
        CFireBaseManager.Get._logHaveAddBall = ItemValue("Item_AddBall");
        CFireBaseManager.Get._logHaveReset = ItemValue("Item_Reset");
    }

    /// <summary>
    /// Keeps the best stars of the stage; true when it is cleared for the first time.
    /// </summary>
    public bool ClearStage(int stageId, int star)
    {
        int bestStar;
        bool isFirstClear = !playerInfo.dictionaryStageClear.TryGetValue(stageId, out bestStar);
        playerInfo.dictionaryStageClear[stageId] = Math.Max(bestStar, star);
        SavePlayerInfo();
        return isFirstClear;
    }

    /// <summary>
    /// The highest stage the player may play: one past the highest cleared, at most the last stage.
    /// </summary>
    public int GroupLastIndex()
    {
        int lastClear = 0;
        foreach (int stage in playerInfo.dictionaryStageClear.Keys)
        {
            lastClear = Math.Max(lastClear, stage);
        }
        return Math.Min(lastClear + 1, TableStage.Get.GetStageSize());
    }

    public void SavePlayerInfo()
    {
        PlayerPrefs.SetString("PlayerInfo", playerInfo.ToSaveString());
        PlayerPrefs.Save();
    }
    #endregion

    #region Switches
    public bool SFXVolume
    {
        get { return PlayerPrefs.GetInt("SFXVolume", 1) == 1; }
        set { PlayerPrefs.SetInt("SFXVolume", value ? 1 : 0); }
    }

    public bool BGMVolume
    {
        get { return PlayerPrefs.GetInt("BGMVolume", 1) == 1; }
        set { PlayerPrefs.SetInt("BGMVolume", value ? 1 : 0); }
    }

    public ESocialType GetSocialType()
    {
        return (ESocialType)PlayerPrefs.GetInt("SocialType", (int)ESocialType.Guest);
    }

    public bool IsSocialType(ESocialType socialType)
    {
        return GetSocialType() == socialType;
    }

    public void SaveSocialType(ESocialType socialType)
    {
        PlayerPrefs.SetInt("SocialType", (int)socialType);
    }

    // The NEW badges of the lobby stay until the mode is opened once.
    public bool IsOneshotClick()
    {
        return PlayerPrefs.GetInt("OneshotClick", 0) == 1;
    }

    public void SetOneshotClick()
    {
        PlayerPrefs.SetInt("OneshotClick", 1);
    }

    public bool IsInfinityClick()
    {
        return PlayerPrefs.GetInt("InfinityClick", 0) == 1;
    }

    public void SetInfinityClick()
    {
        PlayerPrefs.SetInt("InfinityClick", 1);
    }

    public bool IsFacebookShareReward()
    {
        return PlayerPrefs.GetInt("FaecebookShareReward", 0) == 1;
    }

    public void AddFacebookShareReward()
    {
        if (IsFacebookShareReward())
            return;

        PlayerPrefs.SetInt("FaecebookShareReward", 1);
        GetItem(FacebookShareRewardItem.ToString(), FacebookShareRewardCount);
        MessageBox.ShowFacebookShareReward();
    }
    #endregion

    #region Attendance
    /// <summary>
    /// The number of days the player has checked in.
    /// </summary>
    public int GetAttendanceDay()
    {
        return PlayerPrefs.GetInt("AttendanceDay", 0);
    }

    /// <summary>
    /// Checks in today (UTC, as the attendance slots compare).
    /// </summary>
    public void SetLastAttendTimer()
    {
        Last_Attendance_Date = DateTime.UtcNow;
        PlayerPrefs.SetString("Last_Attendance_Date", Last_Attendance_Date.ToBinary().ToString());
        PlayerPrefs.SetInt("AttendanceDay", GetAttendanceDay() + 1);
    }

    /// <summary>
    /// True while today's check-in is still open.
    /// </summary>
    public bool IsAttendReward()
    {
        return Last_Attendance_Date.Date != DateTime.UtcNow.Date;
    }
    #endregion

    #region Ads
    public void SetLastADinterstitialTimer()
    {
        Last_AD_interstitial_Time = DateTime.Now;
    }

    public bool IsADinterstitialTime()
    {
        return (DateTime.Now - Last_AD_interstitial_Time).TotalSeconds >= ADinterstitialInterval;
    }

    public bool IsRewardVideo
    {
        get { return DateTime.Now > Last_AD_rewardVideo_Time; }
    }

    /// <summary>
    /// The reward video's reward: one random usable item, then the cool-down, during which the
    /// lobby's ad button is off.
    /// </summary>
    public void AddRandomItem()
    {
        ItemType[] usableItems = { ItemType.Item_Breaker, ItemType.Item_AddBall, ItemType.Item_Ball_Reset, ItemType.Item_Reset };
        ItemType itemType = usableItems[UnityEngine.Random.Range(0, usableItems.Length)];
        GetItem(itemType.ToString(), 1);

        Last_AD_rewardVideo_Time = DateTime.Now.AddSeconds(RewardVideoCoolTime);
        // Found by name, as UILobby.Get makes a detached object when no lobby has been loaded.
        UILobby lobby = UIPopupManager.Get.Find("UI_Lobby") as UILobby;
        if (lobby != null)
        {
            lobby.RewardVideoBtnState(false);
        }

        MessageBox.ShowIcon(null, itemType);
    }
    #endregion
}
