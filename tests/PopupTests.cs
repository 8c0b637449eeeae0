using UnityEngine;
using Xunit;

// The popup manager, the lobby and the play HUD in this process. No popup root is made here, so a
// popup is loaded and stacked but not shown.
public class PopupTests
{
    [Fact]
    public void PopupDestroyedByReferenceOrWithAllIsLoadedAfreshAndStackedOnce()
    {
        UIPopupManager manager = UIPopupManager.Get;
        // Shown twice and hidden once, it is no longer on top.
        UIPopup first = manager.Show("UI_Quit");
        manager.Show("UI_Quit");
        manager.Hide("UI_Quit");
        Assert.Null(manager.ActiveModalPopup());

        // Destroyed by reference, then with all the others: each next show loads a fresh one, alone on the stack.
        manager.Show("UI_Quit");
        manager.DestroyUI(first);
        EngineLoop.Frame(1f / 60f);
        UIPopup second = manager.Show("UI_Quit");
        Assert.True(second != null);
        Assert.Same(second, manager.ActiveModalPopup());

        manager.DestroyAllPopups();
        EngineLoop.Frame(1f / 60f);
        UIPopup third = manager.Show("UI_Quit");
        Assert.True(third != null);
        Assert.Same(third, manager.ActiveModalPopup());
        manager.Hide("UI_Quit");
        Assert.Null(manager.ActiveModalPopup());

        manager.DestroyUI("UI_Quit");
        EngineLoop.Frame(1f / 60f);
    }

    [Fact]
    public void GetGivesTheLoadedLobbyAndPlayHud()
    {
        UIPopup lobby = UIPopupManager.Get.Show("UI_Lobby");
        UIPopup play = UIPopupManager.Get.Show("UI_Play", "ScreenStagePlay", 1);
        Assert.Same(lobby, UILobby.Get);
        Assert.Same(play, UIPlay.Get);

        UIPopupManager.Get.DestroyUI("UI_Lobby");
        UIPopupManager.Get.DestroyUI("UI_Play");
        EngineLoop.Frame(1f / 60f);
    }
}
