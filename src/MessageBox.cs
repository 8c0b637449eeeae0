/*
 * Static shortcuts that open message popups through the popup manager, picking the prefab by name
 * and passing the text, button labels and callbacks on as popup arguments.
 */
using UnityEngine;
using UnityEngine.Events;
using db;

public class MessageBox {
    public static void Show(string message)
    {
        // The default button callback is Hide, so pressing the single button removes the same
        // "UI_Message" popup that was opened.
        Show(message, Hide, "Close");
    }

    public static void Show(string message, 
        UnityAction middleButtonCallBack, string strButton)
    {
        UIPopupManager.Get.Show("UI_Message", message, middleButtonCallBack, strButton);
    }

    public static void Show(string message, UnityAction leftButtonCallBack,
        string strLeftButton, UnityAction rightButtonCallBack, string strRightButton)
    {
        UIPopupManager.Get.Show("UI_Message", message, leftButtonCallBack, 
            strLeftButton, rightButtonCallBack, strRightButton);
    }

    public static void ShowIcon(UnityAction closeButtonCallback, ItemType itemType)
    {
        UIPopupManager.Get.Show("UI_MessageIcon", closeButtonCallback, itemType);
    }

    public static void ShowFacebookShareReward()
    {
        UIPopupManager.Get.Show("UI_FacebookShareReward", (object[])null);
    }


    /// <summary>
    /// Hiding by name parks the cached popup again, so the next Show reuses that instance instead
    /// of loading the prefab anew.
    /// </summary>
    public static void Hide()
    {
        UIPopupManager.Get.Hide("UI_Message");
    }
}
