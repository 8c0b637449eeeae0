/*
 * Each test builds its own save folder with NewSaveFolder or Saved, runs the host on a list of
 * commands, and searches the text it prints. That text holds the dumps printed by "show" and each
 * command echoed after "> ". Tests that must prove something was kept run the host twice on the
 * same folder, because the two runs share nothing but the files in it. Saved seeds that folder
 * with tab-separated pref lines, a type letter then key then value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// The start and the lobby's jobs, through the built host run as a process with a command script.
public class StartTests
{
    [Fact]
    public void StartShowsTheIntroStepsInOrderThenTheLobby()
    {
        // The script takes 30 steps of about one frame each (0.0167 s, roughly 1/60) with a dump
        // after every step. Each short intro message is therefore caught, and the final 4 s wait
        // lets the lobby appear.
        string output = Host(NewSaveFolder(), string.Concat(Enumerable.Repeat("wait 0.0167\nshow\n", 30)) + "wait 4\nshow\nquit\n");

        // Distinct keeps each message at its first appearance, so frames repeating one step
        // collapse. Assert.Equal then checks both the order and that no extra step showed up.
        string[] steps = Regex.Matches(output, "MessageText = \"(.*)\"").Select(m => m.Groups[1].Value).Distinct().ToArray();
        Assert.Equal(new[] { "Checking the terms", "Initializing", "Signing in", "Loading data", "Loading" }, steps);
        Assert.Contains("UI_Lobby/BottomCenter/Btn_play/Text = \"Play\"", output);
        Assert.Contains("UI_Lobby/BottomCenter/Btn_play/stage = \"Stage 1\"", output);
    }

    [Fact]
    public void SavedGoogleSignInGoesThroughTheSignInStep()
    {
        string folder = NewSaveFolder();
        // The first run on an empty folder prints the guest sign-in. The second run on the same
        // folder must not, so what the first run saved changes the path.
        Assert.Contains("Sign-In Guest", Run(folder));

        // The lobby signed in and kept Google as the way in.
        string second = Run(folder, "show");
        Assert.DoesNotContain("Sign-In Guest", second);
        Assert.Contains("UI_Lobby/BottomCenter/Btn_play [button]", second);
    }

    [Fact]
    public void StageCellsArePlayableUpToTheLastOpenStage()
    {
        // The locked Stage_02 is pressed first. That press must only be refused, so the Stage_01
        // press after it still enters play.
        string output = Run(NewSaveFolder(), "show", "click UIStageCell_0/Stage_02", "click UIStageCell_0/Stage_01", "wait 2", "show");

        Assert.Contains("UIStageCell_0/Stage_01 [button]", output);
        Assert.Contains("UIStageCell_0/Stage_02 [button, off]", output);
        // Cell i, slot j is stage 5 × i + j. Cell 1, slot 1 is 5 × 1 + 1 = 6, and ResultTests'
        // cell 9, slot 5 is stage 50.
        Assert.Contains("UIStageCell_1/Stage_01/Text = \"6\"", output);
        Assert.Contains("UIStageCell_0/Stage_02 is not interactable", output);
        Assert.Contains("UI_Play/Line/TopMenu/stage = \"Stage 1\"", output);
    }

    [Fact]
    public void SoundSwitchIsKeptAfterRestart()
    {
        string folder = NewSaveFolder();
        // The switch is flipped in one run and read in a second, so it must come from the saved
        // folder.
        Run(folder, "click Btn_setup", "click UI_Setting/Sound");

        Assert.Contains("UI_Setting/Sound/Text = \"Sound Off\"", Run(folder, "click Btn_setup", "show"));
    }

    [Fact]
    public void CloudSaveIsLoadedOnAnotherDevice()
    {
        string first = NewSaveFolder();
        // Day_01 is claimed before Save, so a breaker is in what goes to the cloud folder. Only
        // cloud/stage_data is copied, so the second device gets nothing else from the first.
        Run(first, "click Day_01", "click Btn_setup", "click UI_Setting/Save");
        string second = NewSaveFolder();
        Directory.CreateDirectory(Path.Combine(second, "cloud"));
        File.Copy(Path.Combine(first, "cloud", "stage_data"), Path.Combine(second, "cloud", "stage_data"));

        // The breaker won on day 1 on the first device is there on the second.
        string output = Run(second, "click Btn_setup", "click UI_Setting/Load", "wait 2", "click Btn_play", "wait 2", "show");
        Assert.Contains("StartTurn/Breaker/number/Text = \"1\"", output);
    }

    [Fact]
    public void FacebookSignsInAndOutFromSettings()
    {
        // Login is pressed twice with a dump after each. The first dump must read Logout, and the
        // last must read Login again.
        string output = Run(NewSaveFolder(), "click Btn_setup", "click UI_Setting/Login", "show", "click UI_Setting/Login", "show");

        Assert.Contains("UI_Setting/Login/Text = \"Logout\"", output);
        Assert.Contains("Facebook: logged out", output);
        Assert.Contains("UI_Setting/Login/Text = \"Login\"", output.Substring(output.LastIndexOf("> show")));
    }

    [Fact]
    public void SupportOpensAMail()
    {
        // Only the prefix up to "subject=" is checked, so the subject text may vary.
        Assert.Contains("Open URL: mailto:support@studio.example?subject=", Run(NewSaveFolder(), "click Btn_setup", "click UI_Setting/Support"));
    }

    [Fact]
    public void PrivacyAndTermsPagesAreShown()
    {
        // The privacy page is closed before Terms is pressed, so both pages open from the settings
        // popup.
        string output = Run(NewSaveFolder(), "click Btn_setup", "click UI_Setting/Privacy", "click UI_Privacy Policy_Setting/Close", "click UI_Setting/Terms");

        Assert.Matches("WebView: .*PrivacyPolicy.html \"Privacy Policy\"", output);
        Assert.Matches("WebView: .*TermsOfService.html \"Terms of Service\"", output);
    }

    [Fact]
    public void LanguageChangesEveryTextAndIsKept()
    {
        string folder = NewSaveFolder();
        // The settings title must be in the chosen language. A second run on the same folder must
        // lose the English Play label, which shows the choice is saved.
        Assert.Contains("UI_Setting/Text = \"설정\"", Run(folder, "click Btn_setup", "click UI_Setting/Language", "click Korean", "show"));

        Assert.DoesNotContain("Btn_play/Text = \"Play\"", Run(folder, "show"));
    }

    [Fact]
    public void DailyRewardIsClaimedOncePerDay()
    {
        string folder = NewSaveFolder();
        // One dump comes before the claim and one after, so Day_01 must appear first on and then
        // off.
        string output = Run(folder, "show", "click Day_01", "show");
        Assert.Contains("UI_AttendanceReward/Day_01 [button]", output);
        Assert.Contains("UI_AttendanceReward/Day_01 [button, off]", output);

        // A second run on the same day must not show the reward popup at all.
        Assert.DoesNotContain("UI_AttendanceReward", Run(folder, "show"));

        // A check-in on the same day of the month a year ago leaves today open.
        string yearAgo = DateTime.UtcNow.AddYears(-1).ToBinary().ToString();
        // The last check-in is stored as DateTime.ToBinary text, one year back on today's day of
        // the month, with AttendanceDay 1. Day_02 must be open, so matching the day number alone
        // does not close today.
        folder = Saved("s\tLast_Attendance_Date\t" + yearAgo + "\ni\tAttendanceDay\t1\n");
        Assert.Contains("UI_AttendanceReward/Day_02 [button]", Run(folder, "show", "click Day_02"));
        Assert.Contains("i\tAttendanceDay\t2", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void SignInPopupSignsOutAndShowsBoards()
    {
        string folder = NewSaveFolder();
        // social.txt seeds a one-shot board score of 999, which must later surface as the one-shot
        // best.
        File.WriteAllText(Path.Combine(folder, "social.txt"), "Leaderboard\tONESHOT_LEADERBOARD_ID\t999\n");
        string output = Run(folder, "click Bottom_login", "show", "click UI_Login/Leaderboard", "click UI_Login/Achievement", "click UI_Login/Login", "show",
            "click UI_Login/Leaderboard", "back", "click Btn_100ball", "wait 2", "show");

        Assert.Contains("UI_Login/Login/Text = \"Sign Out\"", output);
        Assert.Contains("Leaderboards:", output);
        Assert.Contains("Achievements:", output);
        Assert.Contains("PlayGames: signed out", output);
        Assert.Contains("UI_Login/Login/Text = \"Sign In\"", output);
        // Signing in again loads the one-shot best from the board.
        Assert.Contains("oneshot/best_score_num = \"999\"", output);
    }

    [Fact]
    public void BackAsksThenQuits()
    {
        // The first back closes the daily reward popup.
        string output = Run(NewSaveFolder(), "back", "back", "show", "click UI_Quit/No", "back", "click UI_Quit/Yes", "show");

        Assert.Contains("UI_Quit/Yes [button]", output);
        Assert.Contains("> click UI_Quit/Yes", output);
        // Nothing after the Yes echo may contain a show echo, so the process ended before running
        // the next command.
        Assert.DoesNotContain("> show", output.Substring(output.IndexOf("> click UI_Quit/Yes")));
    }

    [Fact]
    public void RewardVideoGivesAnItemAndTurnsTheButtonOff()
    {
        string output = Run(NewSaveFolder(), "click Bottom_adv", "show");

        Assert.Matches("UI_MessageIcon/Name = \"(Breaker|Add Balls|Recall Balls|Undo Last Turn)\"", output);
        Assert.Contains("TopRight/Bottom_adv [button, off]", output);
        // Either 300 or 299 is accepted, since a second may pass between the press and the dump.
        Assert.Matches("Bottom_adv/Timer = \"(300|299)\"", output);
    }

    [Fact]
    public void FacebookShareIsRewardedOnce()
    {
        string folder = NewSaveFolder();
        string output = Run(folder, "click Bottom_share", "show");
        Assert.Contains("UI_FacebookShareReward/Text", output);
        // The share button must be gone from the dump that follows the press, and the second run
        // shows it stays gone.
        Assert.DoesNotContain("Bottom_share", output.Substring(output.IndexOf("> show")));

        Assert.DoesNotContain("Bottom_share", Run(folder, "show"));
    }

    [Fact]
    public void ReviewOpensTheStore()
    {
        Assert.Contains("Open URL: market://details?id=", Run(NewSaveFolder(), "click Bottom_review"));
    }

    [Fact]
    public void LoadWithoutCloudDataShowsAMessage()
    {
        // The daily reward popup is closed first so Btn_setup can be reached. After button_03 and
        // the 0.2 s wait, back acts on the lobby.
        string output = Run(NewSaveFolder(), "click UI_AttendanceReward/ok", "click Btn_setup", "click UI_Setting/Load", "show", "click button_03", "wait 0.2", "back", "show");

        Assert.Contains("UI_Message/Text = \"No Data saved to the cloud\"", output);
        string last = output.Substring(output.LastIndexOf("> show"));
        Assert.DoesNotContain("UI_Message", last);
        // Settings closed with the message, so back asks to quit.
        Assert.Contains("UI_Quit/Yes [button]", last);
    }
}
