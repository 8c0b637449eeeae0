/*
 * Base component for every popup: the manager calls Show, Hide, Close and Back, and subclasses
 * hook in through the virtual On methods. Show stores its arguments before activating the object,
 * so OnShow can read them.
 */
using UnityEngine;


public class UIPopup : MonoBehaviour
{
    public enum ePopupType
    {
        PopupType_None,
        PopupType_Screen,
        PopupType_Message,
        PopupType_LobyPopup,
        PopupType_PlayPopup,
    }

    public ePopupType PopupType { get; protected set; }

    public bool IsModal = true;
    

    protected object[] args;

    public object[] GetArgs()
    {
        return args;
    }

    public void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake() { }

    public void Show(object[] args)
    {
        this.args = args;

        // Activating a popup that has not yet woken runs Awake, and so OnAwake, before OnShow.
        this.gameObject.SetActive(true);
        OnShow();
    }

    public void Show()
    {
        this.args = null;

        this.gameObject.SetActive(true);
        OnShow();
    }

    protected virtual void OnShow()
    {
    }

    public void Hide()
    {
        OnHide();
        this.gameObject.SetActive(false);
    }

    protected virtual void OnHide()
    {
    }

    public virtual void Close()
    {
        OnClose();
        // Close goes back through the manager by GameObject name, which must equal the cache key
        // set when the popup was created.
        UIPopupManager.Get.Hide(this.name);
    }

    protected virtual void OnClose()
    {
    }

    public void Back()
    {
        OnBack();
    }

    protected virtual void OnBack()
    {
    }

    public virtual void ChangeLanguage()
    {

    }
}
