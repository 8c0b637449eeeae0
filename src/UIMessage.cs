/*
 * A message box popup driven by its show arguments. The first argument is the message text, and
 * the argument count picks the layout: one middle button, or a left and right pair. Each button
 * gets a click action and a text table key for its label.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem;

public class UIMessage : UIPopup
{
    private Text messageLabel;
    private Text leftBtnLabel;
    private Text rightBtnLabel;
    private Text middleBtnLabel;
    private Button leftButton;
    private Button rightButton;
    private Button middleButton;

    protected override void OnAwake()
    {
        base.OnAwake();
        messageLabel = Utility.GetComponent<Text>(transform, "Text");
        // button_02 is the left button and button_01 is the right one.
        leftButton = Utility.GetComponent<Button>(transform, "button_02");
        rightButton = Utility.GetComponent<Button>(transform, "button_01");
        middleButton = Utility.GetComponent<Button>(transform, "button_03");
        leftBtnLabel = Utility.GetComponent<Text>(transform, "button_02/Text");
        rightBtnLabel = Utility.GetComponent<Text>(transform, "button_01/Text");
        middleBtnLabel = Utility.GetComponent<Text>(transform, "button_03/Text");

        PopupType = ePopupType.PopupType_Message;
    }

    /// <summary>
    /// Three arguments are read as message, action and label key. Five are read as message, left
    /// action, left key, right action and right key. Any other count sets only the message and
    /// leaves the buttons as the last show set them. An action of another type becomes null through
    /// the as cast.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        var args = GetArgs();
        var message = args[0] as string;
        messageLabel.text = message;
        switch (args.Length)
        {
            case 3:
                Utility.SetVisible(leftButton, false);
                Utility.SetVisible(rightButton, false);
                Utility.SetVisible(middleButton, true);
                UIEventDelegateUtils.SetOnClick(middleButton, args[1] as UnityEngine.Events.UnityAction);
                middleBtnLabel.text = TableText.Get.GetUIText(args[2] as string);
                break;
            case 5:
                Utility.SetVisible(leftButton, true);
                Utility.SetVisible(rightButton, true);
                Utility.SetVisible(middleButton, false);
                UIEventDelegateUtils.SetOnClick(leftButton, args[1] as UnityEngine.Events.UnityAction);
                UIEventDelegateUtils.SetOnClick(rightButton, args[3] as UnityEngine.Events.UnityAction);
                leftBtnLabel.text = TableText.Get.GetUIText(args[2] as string);
                rightBtnLabel.text = TableText.Get.GetUIText(args[4] as string);
                break;
        }

    }

    protected override void OnBack()
    {
        Close();
    }
}
