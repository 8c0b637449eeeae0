using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's own missing parts: the event sending, the player's data and the screens' hand-over.
public class GameTests
{
    class Listener : IEventListener
    {
        public int count;
        public Action onEvent;

        public void OnHandleEvent(GameEventType gameEventType, object[] args)
        {
            count++;
            onEvent?.Invoke();
        }
    }

    [Fact]
    public void ListenerRemovingItselfDuringASendDoesNotBreakIt()
    {
        Listener leaving = new Listener();
        Listener staying = new Listener();
        leaving.onEvent = () => EventManager.Get.RemoveEventListener(leaving);
        EventManager.Get.AddEventListener(leaving);
        EventManager.Get.AddEventListener(staying);

        EventManager.Get.SendGameEvent(GameEventType.None);
        EventManager.Get.SendGameEvent(GameEventType.None);
        EventManager.Get.RemoveEventListener(staying);

        Assert.Equal(1, leaving.count);
        Assert.Equal(2, staying.count);
    }

    // A fresh world and the managers the start makes; the GameManager reads PlayerPrefs anew.
    static GameManager StartGameManager()
    {
        EngineLoop.Reset();
        new ManagerInitialize_Process(null).CreateObject();
        return GameManager.Get;
    }

    [Fact]
    public void ItemsStarsAndAttendanceKeepTheirRulesAndSurviveAReload()
    {
        PlayerPrefs.DeleteAll();
        GameManager gameManager = StartGameManager();
        Assert.Equal(Enum.GetNames(typeof(db.ItemType)).Skip(1).Take(7), gameManager.playerInfo.dictionaryItem.Keys);

        Assert.False(gameManager.UseItem("Item_Breaker"));
        gameManager.GetItem("Item_Breaker", 2);
        Assert.True(gameManager.UseItem("Item_Breaker"));
        Assert.Equal(1, CFireBaseManager.Get._logHaveBreaker);

        Assert.True(gameManager.ClearStage(1, 2));
        Assert.False(gameManager.ClearStage(1, 1));
        Assert.Equal(2, gameManager.GroupLastIndex());

        Assert.True(gameManager.IsAttendReward());
        gameManager.SetLastAttendTimer();

        gameManager = StartGameManager();
        Assert.Equal(1, gameManager.ItemValue("Item_Breaker"));
        Assert.Equal(2, gameManager.playerInfo.dictionaryStageClear[1]);
        Assert.Equal(1, gameManager.GetAttendanceDay());
        Assert.False(gameManager.IsAttendReward());
    }

    [Fact]
    public void RewardVideoGivesOneItemThenCoolsDown()
    {
        PlayerPrefs.DeleteAll();
        GameManager gameManager = StartGameManager();
        Assert.True(gameManager.IsRewardVideo);

        gameManager.AddRandomItem();

        Assert.Equal(1, gameManager.playerInfo.dictionaryItem.Values.Sum());
        Assert.Equal(0, gameManager.ItemValue("GameCash"));
        Assert.False(gameManager.IsRewardVideo);
        Assert.True(gameManager.Last_AD_rewardVideo_Time > DateTime.Now);
    }

    // The built host in its own process: intro, lobby, a stage, and back to the lobby through the pause menu.
    [Fact]
    public void EachScreenClosesTheOneBefore()
    {
        string[] shown = HostRun.Shows(HostRun.Run(HostRun.NewSaveFolder(), "wait 1", "click BottomCenter/Btn_play", "wait 1", "show", "click Line/TopMenu/PauseBtn", "click UI_IngamePause/Home", "wait 1", "show"));

        Assert.Contains("UI_Play/Line/TopMenu/stage = \"Stage 1\"", shown[0]);
        Assert.Contains("BlockBreakBoard/", shown[0]);
        Assert.DoesNotContain("UI_Lobby/", shown[0]);
        Assert.DoesNotContain("UI_Intro/", shown[0]);

        Assert.Contains("UI_Lobby/BottomCenter/Btn_play [button]", shown[1]);
        Assert.DoesNotContain("UI_Play/", shown[1]);
        Assert.DoesNotContain("BlockBreakBoard/", shown[1]);
    }
}
