/*
 * Quit confirmation popup: showing it displays the quit banner ad, and dismissing it, also by
 * back, requests a new banner and destroys the popup.
 */
using UnityEngine;

public class UIQuit : UIPopup
{
    // Use this for initialization
    protected override void OnAwake()
    {
        
    }

    protected override void OnShow()
    {
        AdMobManager.Get.ShowAd(ADMob_advertisingType.banner_quit);
    }

    public void OnClickQuit()
    {     
        Application.Quit();
    }

    public void OnQuit()
    {
        AdMobManager.Get.RequestAd(ADMob_advertisingType.banner_quit);
        UIPopupManager.Get.DestroyUI("UI_Quit");
    }

    protected override void OnBack()
    {
        OnQuit();
    }
}
