/*
 * Consent popup: two checkboxes set the privacy and terms flags, and the OK button is usable only
 * while both are set. OK notifies the assigned process and then destroys the popup, so reopening
 * it starts with both unchecked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrivacyPolicy : UIPopup, IEventListener
{
    public Button BtnOK;


    public PrivacyPolicy_Process privacyPolicy_Process;

    /// <summary>
    /// Both start false, and Start applies them, so OK begins disabled.
    /// </summary>
    protected bool _IsPrivacyAgree = false;
    protected bool _IsTermsAgree = false;

    protected override void OnAwake()
    {

        Utility.GetComponent<CheckBox>(transform, "button_01").onClick.AddListener(OnBtnPrivacyAgree);
        Utility.GetComponent<CheckBox>(transform, "button_02").onClick.AddListener(OnBtnTermsAgree);
    }

    protected override void OnShow()
    {
        // Text
        Utility.GetComponent<Text>(transform, "Text_1").text = TableText.Get.GetUIText("Privacy");
        Utility.GetComponent<Text>(transform, "Text_2").text = TableText.Get.GetUIText("Terms");
        Utility.GetComponent<Text>(transform, "Text_3").text = TableText.Get.GetUIText("Agree");
        Utility.GetComponent<Text>(transform, "Text_4").text = TableText.Get.GetUIText("Agree");
    }
    private void Start()
    {
        UpdateBtnOK();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape goes to whichever popup is on top of the manager's stack, which need not be this
        // one.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIPopup uipopup = UIPopupManager.Get.ActiveModalPopup();
            if (uipopup != null)
            {
                uipopup.Back();
            }
        }
    }

    public void OnBtnPrivacyAgree(bool agree)
    {
        _IsPrivacyAgree = agree;
        UpdateBtnOK();
    }
    public void OnBtnTermsAgree(bool agree)
    {
        _IsTermsAgree = agree;
        UpdateBtnOK();
    }
    public void OnBtnOK()
    {
        // AllOK runs only when a process is assigned; the popup closes either way.
        if(privacyPolicy_Process != null)
        {
            privacyPolicy_Process.AllOK();
        }
        Close();
    }

    void UpdateBtnOK()
    {
        BtnOK.interactable = _IsPrivacyAgree && _IsTermsAgree;
    }

    public override void Close()
    {
        // Destroys instead of hiding, removing the cached instance and its agreement state.
        UIPopupManager.Get.DestroyUI(this.name);
    }

    public void OnHandleEvent(GameEventType eventType, object[] args)
    {

    }

    public void OnBtnPrivacy()
    {
        // The argument is the text key the setting popup shows as its title.
        UIPopupManager.Get.Show("UI_Privacy Policy_Setting","Privacy");
    }
    public void OnBtnTerms()
    {
        UIPopupManager.Get.Show("UI_Terms of Service_Setting","Terms");
    }

    /// <summary>
    /// Left empty, so Escape while this popup is on top does nothing.
    /// </summary>
    protected override void OnBack()
    {
       
    }
}
