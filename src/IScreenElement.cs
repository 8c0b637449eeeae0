/// <summary>
/// One screen that ScreenManager enters and closes. A screen names its popup in uiName and
/// receives the ScreenEnter arguments in args before OnEnter runs.
/// </summary>
public abstract class IScreenElement
{
    protected string uiName;
    protected ScreenElement screenElement;
    protected UIPopup uipopup;
    protected object[] args;

    public void Enter(object[] args)
    {
        this.args = args;
        OnEnter();
    }

    public void Close()
    {
        OnClose();
    }

    protected virtual void OnEnter()
    {
    }

    /// <summary>
    /// Returns true when the screen handled the back key itself.
    /// </summary>
    protected virtual bool OnBack()
    {
        return false;
    }

    protected virtual void OnClose()
    {
    }
}
