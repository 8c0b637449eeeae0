using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// The ends of play (clear, loss, one-shot, endless) and the pause, through the built host run on a command script.
public class ResultTests
{
    // Straight up: one brick a turn, so the rows reach the bottom.
    static string Up(int turns, float wait = 6)
    {
        return Shots("", wait, Enumerable.Repeat("360 900", turns).ToArray());
    }

    // Stage 3 (three balls, reward: a breaker) or stage 50 (seven) with the add-ball item: two shots off the side walls clear it; one is spare.
    static readonly string ClearWithTheAddBall = Shots("click StartTurn/AddBall\n", 6, "200 600", "520 600", "200 600");

    [Fact]
    public void ClearingAStageShowsScoreAndStarsGivesTheRewardOnceAndOpensTheNext()
    {
        string folder = Saved("s\tPlayerInfo\tItem_AddBall,20,1,3,2,3,\n");
        string[] shows = Shows(Run(folder, "click UIStageCell_0/Stage_03", "wait 2", ClearWithTheAddBall, "show",
            "click UI_Stage_Success_Reslult/ResetBtn", "wait 2", "show", ClearWithTheAddBall, "show",
            "click UI_Stage_Success_Reslult/HomeBtn", "wait 2", "show",
            "click UIStageCell_0/Stage_03", "wait 2", ClearWithTheAddBall, "click UI_Stage_Success_Reslult/NextBtn", "wait 2", "show"));

        Assert.Matches("Success_Reslult/score_01 = \"[1-9]", shows[0]);
        Assert.Contains("Success_Reslult/star_03_on/Text", shows[0]);
        Assert.Contains("Success_Reslult/Gift/Text = \"Breaker\"", shows[0]);
        // Retry plays the stage again from 0; a second clear gives no reward.
        Assert.Contains("TopMenu/stage = \"Stage 3\"", shows[1]);
        Assert.Contains("TopMenu/score_num = \"0\"", shows[1]);
        Assert.Contains("Success_Reslult/score_01", shows[2]);
        Assert.DoesNotContain("Gift", shows[2]);
        Assert.Contains("Item_Breaker%2C1%2C", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
        // Home: the lobby shows the stars and opens stage 4; Next enters it.
        Assert.Contains("UIStageCell_0/Stage_03/Star = \"★★★\"", shows[3]);
        Assert.Contains("UIStageCell_0/Stage_04 [button]", shows[3]);
        Assert.Contains("TopMenu/stage = \"Stage 4\"", shows[4]);

        // Stage 50, the last, earns the first achievement; the lobby lists the stages up to it and no further.
        string last = Run(Saved(49, "Item_AddBall,20,"), "click UIStageCell_9/Stage_05", "wait 2", ClearWithTheAddBall, "show",
            "click UI_Stage_Success_Reslult/HomeBtn", "wait 2", "click Bottom_login", "click UI_Login/Achievement", "show");
        Assert.Contains("UI_Stage_Success_Reslult/NextBtn [button, off]", last);
        Assert.Contains("Achievements: ACHIEVEMENT_ID_STAGE_50", last);
        Assert.Contains("UIStageCell_9/Stage_05/Star = \"★★★\"", last);
        Assert.DoesNotContain("UIStageCell_10", last);
    }

    [Fact]
    public void LosingOffersTheUndoThenTheFailedResultWithContinueRetryAndHome()
    {
        string folder = Saved("s\tPlayerInfo\tItem_Reset,2,\n");
        string output = Run(folder, "click UIStageCell_0/Stage_01", "wait 2", Up(4), "show",
            "click UI_ResetLastTurn/yesBtn", "wait 2", "show", Up(1), "show",
            "click UI_Stage_Failed_Reslult/Retry_tv", "wait 3", "show", Up(4), "show",
            "click UI_Stage_Failed_Reslult/ResetBtn", "wait 2", Up(4), "show", "wait 6", "show",
            "click UI_Stage_Failed_Reslult/HomeBtn", "wait 2", "show");
        string[] shows = Shows(output);

        Assert.Contains("UI_ResetLastTurn/item/Text = \"2\"", shows[0]);
        // Yes: the item is used and the turn is played again; the next loss goes to the result.
        Assert.Contains("StartTurn/Item_reset/number/Text = \"1\"", shows[1]);
        Assert.DoesNotContain("Reslult", shows[1]);
        Assert.Contains("UI_Stage_Failed_Reslult/Retry_tv [button]", shows[2]);
        // Continue, after the video, goes on playing, once a stage.
        Assert.Contains("Ad shown: rewarded video", output);
        Assert.Contains("StartTurn/", shows[3]);
        Assert.DoesNotContain("Reslult", shows[3]);
        Assert.Contains("UI_Stage_Failed_Reslult/ResetBtn [button]", shows[4]);
        Assert.DoesNotContain("Retry_tv", shows[4]);
        // Retry starts again with the undo offer, which gives way to the result when its time runs out.
        Assert.Contains("UI_ResetLastTurn/item/Text = \"1\"", shows[5]);
        Assert.Contains("UI_Stage_Failed_Reslult/HomeBtn [button]", shows[6]);
        Assert.Contains("UI_Lobby/BottomCenter/Btn_play [button]", shows[7]);
    }

    [Fact]
    public void OneShotPlaysOneTurnThenShowsTheScoreAndTheBest()
    {
        string output = Run(NewSaveFolder(), "click BottomCenter/Btn_100ball", "wait 2", Shots("", 3, "200 600"),
            "click TurnPlay/DownBallBtn", "wait 3", "show", "click UI_Stage_OneShot_Reslult/ResetBtn", "wait 2", "show");
        string[] shows = Shows(output);

        string score = Regex.Match(shows[0], "OneShot_Reslult/score_num = \"(.*)\"").Groups[1].Value;
        Assert.Matches("^[1-9]", score);
        Assert.Contains("OneShot_Reslult/best_score_num = \"" + score + "\"", shows[0]);
        Assert.Contains("oneshot/score_num = \"0\"", shows[1]);
        Assert.Contains("oneshot/best_score_num = \"" + score + "\"", shows[1]);
        // The first finished one-shot game is counted once.
        Assert.Contains("PlayCount=1 ", output);
    }

    [Fact]
    public void EndlessAddsARowEachTurnAndEndsWithTheTurnsReached()
    {
        string folder = Saved("i\tINFINITE_LEADERBOARD_ID\t50\n");
        string[] shows = Shows(Run(folder, "click BottomCenter/Btn_infinity", "wait 2", Up(2, 8), "show", Up(12, 8), "show"));

        Assert.Contains("Infinite/Turn_num = \"3\"", shows[0]);
        Assert.Contains("Infinite/Best_Turn_num = \"50\"", shows[0]);
        // The row of turn 3 holds blocks of count 3.
        Assert.Contains("/Count = \"3\"", shows[0]);
        string turns = Regex.Match(shows[1], "Infinite/Turn_num = \"(\\d+)\"").Groups[1].Value;
        Assert.Contains("OneShot_Reslult/score_num = \"" + turns + "\"", shows[1]);
        Assert.Contains("OneShot_Reslult/best_score_num = \"50\"", shows[1]);
    }

    [Fact]
    public void PauseStopsTheGameAndOffersSoundContinueRetryAndHome()
    {
        string folder = NewSaveFolder();
        string[] shows = Shows(Run(folder, "click UI_AttendanceReward/ok", "click BottomCenter/Btn_play", "wait 2",
            Shots("", 0.5f, "200 600"), "click Line/TopMenu/PauseBtn", "show", "wait 10", "show",
            "click UI_IngamePause/Sound", "click UI_IngamePause/Continue", "touch 520 600\ndrag 520 600\nlift 520 600", "show", "wait 8", "show",
            "back", "click UI_IngamePause/Retry", "wait 2", "show",
            "click Line/TopMenu/PauseBtn", "click UI_IngamePause/Home", "wait 2", "click BottomCenter/Btn_100ball", "wait 2",
            "click Line/oneshot/PauseBtn", "show", "click UI_IngamePause/Home", "wait 2", "click BottomCenter/Btn_infinity", "wait 2",
            "click Line/Infinite/PauseBtn", "show"));

        // Paused mid-turn, nothing moves.
        Assert.Contains("UI_IngamePause/Sound/Text = \"Sound On\"", shows[0]);
        Assert.Contains("TurnPlay/DownBallBtn [button]", shows[0]);
        Assert.Equal(shows[0], shows[1]);
        Assert.DoesNotContain("UI_Lobby/", shows[0]);
        Assert.DoesNotContain("UI_Intro/", shows[0]);
        // Continue keeps the volley's input locked: a new swipe fires nothing; the turn ends; the sound stays off.
        Assert.Contains("BallPosition/Count_01 = \"x0\"", shows[2]);
        Assert.Contains("StartTurn/", shows[3]);
        Assert.DoesNotContain("UI_IngamePause", shows[3]);
        Assert.Contains("SFXVolume\t0", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
        Assert.Contains("TopMenu/score_num = \"0\"", shows[4]);
        Assert.DoesNotContain("UI_IngamePause", shows[4]);
        // Home, then the other modes' pause buttons.
        Assert.Contains("oneshot/score_num", shows[5]);
        Assert.Single(Regex.Matches(shows[5], "BallPosition/Count_01"));
        Assert.Contains("StartTurn/", shows[5]);
        Assert.Contains("UI_IngamePause/Continue [button]", shows[5]);
        Assert.Contains("Infinite/Turn_num", shows[6]);
        Assert.Contains("UI_IngamePause/Continue [button]", shows[6]);
    }
}
