/// <summary>
/// Start-up screen: shows the loading popup, which starts the patch steps.
/// </summary>
public class ScreenIntro : IScreenElement
{
    public ScreenIntro()
    {
        uiName = "UI_Intro";
        screenElement = ScreenElement.ScreenIntro;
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
