/*
 * Wraps Google Play Games sign-in and Firebase Analytics event logging behind one lazily created
 * shared instance. ActivePlayGames must run before GoogleLogin, because activating Play Games is
 * what routes Social.localUser to that platform and makes the server auth code available. Each
 * analytics method sends one event with a fixed name and fixed parameter keys. It tags the event
 * with the device's unique identifier as UserID, so events from one device group together even
 * without sign-in. The public stage and _log fields are not read by any method of this class.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class CFireBaseManager
{
    public string _StageStartTime;
    public string _StageEndTime;
    public int _CurrentStage;
    public int _logUseBreaker;
    public int _logUseAddBall;
    public int _logUseReset;
    public int _logPlayResetCount;
    public string _logResult;
    public int _logHaveAddBall;
    public int _logHaveBreaker;
    public int _logHaveReset;
    public int _OneShotPlayCount;
    public int _InfiniteCount;

    private static CFireBaseManager instance = null;
    /// <summary>
    /// Created on first access and kept for the process lifetime. Creation is not locked.
    /// </summary>
    public static CFireBaseManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new CFireBaseManager();
            }
            return instance;
        }
    }

    public void ActivePlayGames()
    {
        // Requests a server auth code without forcing a token refresh and enables saved-game
        // access. InitializeInstance must come before Activate for this config to apply.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .RequestServerAuthCode(false)
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    private string authCode { get; set; }
    /// <summary>
    /// The callback receives the platform's success flag and message on both outcomes. Only a
    /// success stores the auth code and records Google as the social type, saving it only if it is
    /// not already set.
    /// </summary>
    public void GoogleLogin(System.Action<bool, string> callback)
    {
        Social.localUser.Authenticate((bool success, string msg) => {
            if (success)
            {
                // A failed sign-in leaves any earlier code in place.
                authCode = PlayGamesPlatform.Instance.GetServerAuthCode();
                if (!GameManager.Get.IsSocialType(ESocialType.Google))
                {
                    GameManager.Get.SaveSocialType(ESocialType.Google);
                }
            }         

            callback(success, msg);
        });
    }

    public void GoogleLogOut()
    {
        // Signs out through the Play Games instance directly, and authCode keeps its last value
        // afterwards.
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    // 스테이지 클리어시 호출
    public void EventAnalyticStageLog(int stageNumber, string startTime, string endTime, string result,
                                        int useItemBreaker, int useItemAddball, int useItemReset,
                                        int haveItemBreaker, int haveItemAddball, int haveItemReset)
    {
        // Identifies the device, not the player account, so the same ID is sent whether or not the
        // player is signed in.
        string userId = SystemInfo.deviceUniqueIdentifier;

        FirebaseAnalytics.LogEvent("ClearStage",
        new Parameter("UserID", userId),
        new Parameter("StageNumber", stageNumber),
        new Parameter("StartTime", startTime),
        new Parameter("EndTime", endTime),
        new Parameter("result", result),
        new Parameter("useItemBreaker", useItemBreaker),
        new Parameter("useItemAddball", useItemAddball),
        new Parameter("useItemReset", useItemReset),
        new Parameter("haveItemBreaker", haveItemBreaker),
        new Parameter("haveItemAddball", haveItemAddball),
        new Parameter("haveItemReset", haveItemReset)
       );
    }

    public void EventAnalyticRetryLog(int stageNumber,
                                    int useItemBreaker, int useItemAddball, int useItemReset)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        // Sends only the stage and the item-use counts, with no timing or result.
        FirebaseAnalytics.LogEvent("RetryCount",
       new Parameter("UserID", userId),
       new Parameter("StageNumber", stageNumber),
       new Parameter("useItemBreaker", useItemBreaker),
       new Parameter("useItemAddball", useItemAddball),
       new Parameter("useItemReset", useItemReset)
      );
    }

    // 리워드 광고 시청후
    public void EventAnalyticAdsLog(string selectTime)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        FirebaseAnalytics.LogEvent("RewardVideo",
        new Parameter("UserID", userId),
        new Parameter("selectTime", selectTime)
       );
    }

    // 중간 플레이 후 돌아왔을 때
    public void EventAnalyticContinueLog(string stage)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        // Stage is sent as a string parameter here, while the other events send stage numbers as
        // integers.
        FirebaseAnalytics.LogEvent("StageContinue",
        new Parameter("UserID", userId),
        new Parameter("Stage", stage)
       );
    }

    // 원샷 clear시
    public void EventAnalyticOneshotPlay(int playCount, int stageNumber, int score, string startTime, string endTime,
                                        int useItemBreaker, int useItemAddball)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        // The stage number goes under the key Stage, unlike ClearStage and RetryCount, which use
        // StageNumber, so queries must use each event's own key.
        FirebaseAnalytics.LogEvent("OneShotPlay",
        new Parameter("UserID", userId),
        new Parameter("Stage", stageNumber),
        new Parameter("Score", score),
        new Parameter("PlayCount", playCount),
        new Parameter("StartTime", startTime),
        new Parameter("EndTime", endTime),
        new Parameter("useItemBreaker", useItemBreaker),
        new Parameter("useItemAddball", useItemAddball)
       );
    }

    // 인피니티 끝났을 때
    public void EventAnalyticInfinitePlay(int score, string startTime, string endTime,
                                        int useItemBreaker, int useItemAddball,
                                        int haveItemBreaker, int haveItemAddball, int haveItemReset)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        // No stage is attached, and the reset item appears only as a held count, not a used count.
        FirebaseAnalytics.LogEvent("InfinitePlay",
        new Parameter("UserID", userId),
        new Parameter("Score", score),
        new Parameter("StartTime", startTime),
        new Parameter("EndTime", endTime),
        new Parameter("useItemBreaker", useItemBreaker),
        new Parameter("useItemAddball", useItemAddball),
        new Parameter("haveItemBreaker", haveItemBreaker),
        new Parameter("haveItemAddball", haveItemAddball),
        new Parameter("haveItemReset", haveItemReset)
       );
    }

    // 출석부에서 출석했을때
    public void EventAnalyticAttendance(int day, string getItem, int count)
    {
        string userId = SystemInfo.deviceUniqueIdentifier;

        // The reward is sent as text and its amount under ItemCount, so one event name covers any
        // reward type.
        FirebaseAnalytics.LogEvent("Attendance",
        new Parameter("UserID", userId),
        new Parameter("Day", day),
        new Parameter("GetItem", getItem),
        new Parameter("ItemCount", count)
       );
    }
}
