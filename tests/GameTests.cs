/*
 * Checks that the event manager's send survives a listener removing itself mid-send, and, through
 * two runs of the built host on one save folder, that item use and a better star count are
 * reported, saved and read back.
 */
using System;
using Xunit;
using static HostRun;

// The game's own missing parts: the event sending and the player's items and stars.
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
        // The leaving listener unregisters itself from inside its own handler, during the first
        // send.
        leaving.onEvent = () => EventManager.Get.RemoveEventListener(leaving);
        EventManager.Get.AddEventListener(leaving);
        EventManager.Get.AddEventListener(staying);

        EventManager.Get.SendGameEvent(GameEventType.None);
        EventManager.Get.SendGameEvent(GameEventType.None);
        EventManager.Get.RemoveEventListener(staying);

        // Leaving got only the first send and staying got both, so removal mid-send neither skips
        // the other listener nor keeps the removed one.
        Assert.Equal(1, leaving.count);
        Assert.Equal(2, staying.count);
    }

    // Through the built host: stage 3, cleared before with one star, cleared again with three using one of two add-ball items.
    [Fact]
    public void UsedItemsAndBetterStarsAreCountedSavedAndReadBackAfterARestart()
    {
        string folder = Saved("s\tPlayerInfo\tItem_AddBall,2,1,3,2,3,3,1,\n");
        // The add-ball item is pressed once, then three shots are made, each followed by a
        // 6-second wait.
        string played = Run(folder, "click UIStageCell_0/Stage_03", "wait 2", "click StartTurn/AddBall", Shots("", 6, "200 600", "520 600", "200 600"));
        Assert.Contains("result=CLEAR useItemBreaker=0 useItemAddball=1 useItemReset=0 haveItemBreaker=0 haveItemAddball=1 ", played);

        // The second run reuses the folder, so it reads what the first run saved: shows[0] is the
        // lobby, shows[1] the stage's start.
        string[] shows = Shows(Run(folder, "show", "click UIStageCell_0/Stage_03", "wait 2", "show"));
        Assert.Contains("UIStageCell_0/Stage_03/Star = \"★★★\"", shows[0]);
        Assert.Contains("StartTurn/AddBall/number/Text = \"1\"", shows[1]);
    }
}
