using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// A stage's play: shots, bricks, pickables, invaders, add-balls, score, stars, items and the recall, through the built host.
public class PlayTests
{
    // Every brick of a show as "type_column:count", in the order the board holds them.
    static string[] Bricks(string show)
    {
        return Regex.Matches(show, "Brick_Type_(\\d+)\\(Clone\\)_(\\d)/Count = \"(\\d*)\"").Select(m => m.Groups[1] + "_" + m.Groups[2] + ":" + m.Groups[3]).ToArray();
    }

    const string Straight = "aim StartTurn/InputBar 0.5\nrelease StartTurn/InputBar";

    [Fact]
    public void ShotBreaksBricksTakesTheAddBallComesBackAndTheStarsFollowTheScore()
    {
        string[] shows = Shows(Run(NewSaveFolder(), "click UI_AttendanceReward/ok", "click BottomCenter/Btn_play", "wait 2", "show",
            Straight, "show", "wait 6", "show", "touch 360 300", "drag 300 300", "lift 300 300", "wait 8", "show"));

        // Stage 1's map: its last row (a triangle, then squares), the row above, then the first row, whose middle is an add-ball.
        Assert.Equal(new[] { "1_1:1", "0_2:1", "0_3:1", "0_4:1", "1_5:1", "0_0:1", "0_2:2", "0_4:2", "0_6:1", "0_1:1", "0_5:1" }, Bricks(shows[0]));
        Assert.Contains("BallPosition/Count_01 = \"x5\"", shows[0]);
        Assert.Contains("TurnPlay/DownBallBtn [button]", shows[1]);
        Assert.DoesNotContain("StartTurn/", shows[1]);
        // Straight up: the middle brick breaks, the add-ball is taken, every ball comes back for the next turn, one more.
        Assert.Equal(Bricks(shows[0]).Where(b => b != "0_3:1"), Bricks(shows[2]));
        Assert.Contains("TopMenu/score_num = \"10\"", shows[2]);
        Assert.Contains("BallPosition/Count_01 = \"x6\"", shows[2]);
        Assert.Contains("StartTurn/Breaker", shows[2]);
        Assert.DoesNotContain("Star_On", shows[2]);
        // A slanting shot breaks more, each brick worth more than the last; the stars light at 30, 100 and 200.
        int score = int.Parse(Regex.Match(shows[3], "TopMenu/score_num = \"([\\d,]+)\"").Groups[1].Value.Replace(",", ""));
        Assert.True(score >= 10 + 10 + 20, score.ToString());
        Assert.Equal(score >= 100, shows[3].Contains("star_02/Star_On"));
        Assert.Equal(score >= 200, shows[3].Contains("star_03/Star_On"));
        Assert.Contains("star_01/Star_On", shows[3]);
    }

    [Fact]
    public void PickableHitsItsRowABrokenHeightBrickItsColumnAndTheNextMapRowEnters()
    {
        string[] shows = Shows(Run(Saved(3), "click UIStageCell_0/Stage_04", "wait 2", "show", Straight, "wait 8", "show"));

        // Straight up through the row pickable of the top row, which holds a row brick (type 5) and a column brick (type 6).
        Assert.Contains("5_1:3", Bricks(shows[0]));
        Assert.Contains("6_5:3", Bricks(shows[0]));
        Assert.Equal(2, Bricks(shows[0]).Count(b => b.StartsWith("0_5:")));
        Assert.DoesNotContain(Bricks(shows[0]), b => b.StartsWith("3_"));
        string[] after = Bricks(shows[1]);
        Assert.DoesNotContain(after, b => b.StartsWith("5_") || b.StartsWith("6_") || b.StartsWith("0_5:"));
        // The map's first row has come in at the top, with its triangle (type 3) in the last column.
        Assert.Contains("3_6:2", after);
        Assert.Contains("2_0:2", after);
    }

    [Fact]
    public void InvaderHitByTheBallsGoes()
    {
        // Stage 7 at once, at the left invader (count 2) before the invaders start to move.
        string show = Shows(Run(Saved(6), "click UIStageCell_1/Stage_02", "wait 0.7", "touch 168 808", "drag 168 808", "lift 168 808", "wait 2", "show"))[0];

        Assert.DoesNotContain("Invader_4(Clone)_1/", show);
        Assert.Contains("Invader_4(Clone)_5/Vader/base/Count = \"2\"", show);
    }

    [Fact]
    public void ItemsWorkAndCountDownAndTheBallResetTurnKeepsTheRowsWhereTheyAre()
    {
        const string Recall = "touch 360 900\ndrag 360 900\nlift 360 900\nclick TurnPlay/DownBallBtn\nwait 1";
        string[] shows = Shows(Run(Saved(0, "Item_Breaker,1,Item_AddBall,1,Item_Ball_Reset,1,"), "click UIStageCell_0/Stage_01", "wait 2",
            "click StartTurn/Breaker", "click StartTurn/AddBall", "show", Straight, "wait 0.2", "show", "click TurnPlay/ResetBall", "wait 1", "show",
            "touch 360 900", "drag 360 900", "lift 360 900", "show", "click TurnPlay/DownBallBtn", "wait 1", "show", Recall, Recall, "show", Recall, "show"));

        // The breaker halves every count (2 becomes 1); the add-ball item gives five more balls for this turn.
        Assert.DoesNotContain(Bricks(shows[0]), b => b.EndsWith(":2"));
        Assert.Equal(11, Bricks(shows[0]).Length);
        Assert.Contains("BallPosition/Count_01 = \"x10\"", shows[0]);
        Assert.Contains("StartTurn/Breaker [button, off]", shows[0]);
        Assert.Contains("StartTurn/Breaker/number/Text = \"0\"", shows[0]);
        Assert.Contains("StartTurn/AddBall/number/Text = \"0\"", shows[0]);
        // The ball reset recalls the balls and ends the turn; the item's balls are gone; its count drops.
        Assert.Contains("TurnPlay/ResetBall/number/Text = \"1\"", shows[1]);
        Assert.Contains("BallPosition/Count_01 = \"x5\"", shows[2]);
        Assert.Contains("TurnPlay/ResetBall [button, off]", shows[3]);
        Assert.Contains("TurnPlay/ResetBall/number/Text = \"0\"", shows[3]);
        // Recalling ends the turn at once, every ball back.
        Assert.Contains("StartTurn/Breaker", shows[4]);
        Assert.Contains("BallPosition/Count_01 = \"x5\"", shows[4]);
        // Each other turn moves the rows down one row: four turn ends pass, the fifth reaches the bottom.
        Assert.Contains("StartTurn/Breaker", shows[5]);
        Assert.DoesNotContain("Failed", shows[5]);
        Assert.Contains("UI_Stage_Failed_Reslult/", shows[6]);
    }
}
