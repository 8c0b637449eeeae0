/*
 * A language picker popup. SetLanguage stores the chosen language, has UIPopupManager refresh the
 * popups' text in that language, and then closes. Back also closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalization : UIPopup
{

    protected override void OnShow()
    {
        Utility.GetComponent<Text>(transform, "Text").text = TableText.Get.GetUIText("Language");
    }

    public void SetLanguage(SystemLanguage systemLanguage)
    {
        TableText.Get.Language = systemLanguage;
        UIPopupManager.Get.ChangeLanguage();
        Close();
    }

    protected override void OnBack()
    {
        Close();
    }
}
