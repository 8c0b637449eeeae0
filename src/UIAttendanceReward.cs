/*
 * The attendance reward popup holding seven day slots. On show it sets its texts and fills every
 * slot. While enabled it listens for ReShowUI, which a slot sends after a claim, and refills all
 * slots so buttons and check marks follow the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAttendanceReward : UIPopup , IEventListener
{

    // 출석 타이틀
    Text titleText;
    Text closeText;

    // 출석 버튼 배열
    AttendanceElement[] attendanceElement = new AttendanceElement[7];

    private void OnEnable()
    {
       // Registration is tied to enable and disable, so a hidden popup ignores ReShowUI.
       EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ReShowUI:
                SetAttendanceElement();
             break;
            default:
                break;
        }
    }

    protected override void OnAwake()
    {
        titleText = Utility.GetComponent<Text>(transform, "Text");
        closeText = Utility.GetComponent<Text>(transform, "ok/Text");

        for (int i = 0; i < attendanceElement.Length; i++)
        {
            // Child names come out as Day_01 to Day_07; this single-digit pattern holds only while
            // the array has nine slots or fewer.
            attendanceElement[i] = Utility.GetComponent<AttendanceElement>(transform, string.Format("Day_0{0}",(i + 1)));
        }

        Button closeBtn = Utility.GetComponent<Button>(transform, "ok");
        UIEventDelegateUtils.SetOnClick(closeBtn, Close);


    }

    protected override void OnShow()
    {
        titleText.text = TableText.Get.GetUIText("AttendanceReward");
        closeText.text = TableText.Get.GetUIText("Close");

        SetAttendanceElement();
    }

    protected override void OnBack()
    {
        Close();
    }

    private void SetAttendanceElement()
    {
        for (int i = 0; i < attendanceElement.Length; i++)
        {
            attendanceElement[i].SetUI(i);
        }
    }
}
