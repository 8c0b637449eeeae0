/// <summary>
/// Holds the current screen; entering a screen closes the current one first.
/// </summary>
public class ScreenManager
{
    private static ScreenManager instance = null;

    private IScreenElement currentScreen;

    public static ScreenManager Get()
    {
        if (instance == null)
        {
            instance = new ScreenManager();
        }
        return instance;
    }

    public void ScreenEnter(ScreenElement screenElement, params object[] args)
    {
        if (currentScreen != null)
        {
            currentScreen.Close();
        }

        currentScreen = CreateScreen(screenElement);
        if (currentScreen != null)
        {
            currentScreen.Enter(args);
        }
    }

    private IScreenElement CreateScreen(ScreenElement screenElement)
    {
        switch (screenElement)
        {
            case ScreenElement.ScreenIntro:
                return new ScreenIntro();
            // After a cloud load the lobby is entered again, so it shows the loaded data.
            case ScreenElement.ScreenLobby:
            case ScreenElement.ScreenLobbyReset:
                return new ScreenLobby();
            case ScreenElement.ScreenStagePlay:
                return new ScreenStagePlay();
            case ScreenElement.ScreenOneShotPlay:
                return new ScreenOneShot();
            case ScreenElement.ScreenInfinitePlay:
                return new ScreenInfinitePlay();
            default:
                return null;
        }
    }
}
