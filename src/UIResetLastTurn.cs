/*
 * Timed popup offering to undo the last turn with a reset item. Confirming consumes the item and
 * raises BtnResetTurn, while declining, pressing back or letting the timer run out raises
 * ResultFailed and opens the stage-failed popup with this popup's own args. OnShow restarts the
 * countdown and refills the gauge.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResetLastTurn : UIPopup
{
    private Text titleText;
    private Text yesText;
    private Text noText;
    /// <summary>
    /// Seconds left before the offer expires, counting down from TableSettings Reset_Timer.
    /// </summary>
    private float timer;
    private Image gaugeSprite;
    private RectTransform itemTransform;
    private RectTransform cashTransform;
    // Use this for initialization
    protected override void OnAwake()
    {
        titleText = Utility.GetComponent<Text>(transform, "Text");
        gaugeSprite = Utility.GetComponent<Image>(transform, "Gauge/gauge_02");
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "yesBtn"), () =>
        {
			Close ();
            GameManager.Get.UseItem("Item_Reset");
			EventManager.Get.SendGameEvent(GameEventType.BtnResetTurn);
        });
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "notBtn"), () =>
        {
			Close ();
			EventManager.Get.SendGameEvent(GameEventType.ResultFailed); 
            UIPopupManager.Get.Show("UI_Stage_Failed_Reslult", args);
        });

        itemTransform = Utility.GetComponent<RectTransform>(transform, "item");
        cashTransform = Utility.GetComponent<RectTransform>(transform, "cash");
        yesText = Utility.GetComponent<Text>(transform, "yesBtn/Text");
        noText = Utility.GetComponent<Text>(transform, "notBtn/Text");
        // Marked as an in-play popup type, like the stage result popups.
        PopupType = ePopupType.PopupType_PlayPopup;
    }

    protected override void OnBack()
    {
        // Back goes through the No button's click handler, so it takes exactly the decline path.
        Utility.GetComponent<Button>(transform, "notBtn").onClick.Invoke();
    }

    protected override void OnShow()
    {
        timer = TableSettings.Get.Reset_Timer;
        var item = TableItem.Get.GetItem(db.ItemType.Item_Reset);
        titleText.text = TableText.Get.GetUIText(item.textID);
        yesText.text = TableText.Get.GetUIText("Btn_YES");      
        noText.text = TableText.Get.GetUIText("Btn_NO");       

        // The owned-item count is shown only when at least one reset item is held, else the cash price.
        if (GameManager.Get.ItemValue("Item_Reset") > 0)
        {
            Utility.SetVisible(itemTransform, true);
            Utility.GetComponent<Text>(itemTransform, "Text").text = GameManager.Get.ItemValue("Item_Reset").ToString();
            Utility.SetVisible(cashTransform, false);
        }
        else
        {
            Utility.SetVisible(itemTransform, false);
            Utility.SetVisible(cashTransform, true);
        }
        gaugeSprite.fillAmount = 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        // Clamped at 0 so the exact equality check below can match.
        timer = Mathf.Max(0f, timer - Time.deltaTime);
        // The gauge shows the fraction of time left; with a 5-second Reset_Timer, 2 seconds in
        // leaves timer 3 and fillAmount 0.6.
        gaugeSprite.fillAmount = timer / TableSettings.Get.Reset_Timer;
        if (timer == 0f)
        {
			Close ();
			EventManager.Get.SendGameEvent(GameEventType.ResultFailed);              
            UIPopupManager.Get.Show("UI_Stage_Failed_Reslult", args);
        }
    }
}
