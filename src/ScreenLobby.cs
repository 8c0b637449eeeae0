/// <summary>
/// Lobby screen: shows the lobby popup, which lists the stages and starts every play mode.
/// </summary>
public class ScreenLobby : IScreenElement
{
    public ScreenLobby()
    {
        uiName = "UI_Lobby";
        screenElement = ScreenElement.ScreenLobby;
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        uipopup = UIPopupManager.Get.Show(uiName);
    }

    protected override void OnClose()
    {
        base.OnClose();

        uipopup.Close();
    }
}
