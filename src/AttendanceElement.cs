/*
 * Fills one slot of a seven-day attendance reward row and claims its reward. The parent calls
 * SetUI after Awake has found the child widgets, and SetUI reads the reward table and the
 * attendance day. A click on the slot's own button grants the reward and asks for a redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using db;
using System;

public class AttendanceElement : MonoBehaviour {

    Text Title_Text;
    Text Count_Text;

    Image Item_Image;
    Image Check_Image;

    Button Get_Button;

    DB_AttendanceReward attendanceReward_database;
    int nDay;
    // Use this for initialization
    void Awake () {

        Title_Text = Utility.GetComponent<Text>(transform, "Text");
        Count_Text = Utility.GetComponent<Text>(transform, "Text_01");

        Item_Image = Utility.GetComponent<Image>(transform, "item_01");
        Check_Image = Utility.GetComponent<Image>(transform, "check");

        Get_Button = transform.GetComponent<Button>();
        UIEventDelegateUtils.SetOnClick(Get_Button, GetItem);
    }
	
    public void SetUI(int i)
    {
        // The slot index is zero-based, while table rows and the logged day are one-based, so slot
        // 0 is day 1.
        nDay = i + 1;

        Title_Text.text = TableText.Get.GetUIText("DayNumber", "{Number}", (i + 1).ToString());
        attendanceReward_database = TableAttendanceReward.Get.GetItem(i + 1);
        Count_Text.text = attendanceReward_database.rewardCount.ToString();

        DB_Item itemDB = TableItem.Get.GetItem(attendanceReward_database.rewardType);
        Item_Image.sprite = ResourceLoader.Get.GetLoadResourcesImage(itemDB.iconName);

        bool isGetItem = GameManager.Get.IsAttendReward();

        // Only the slot at the current cycle position can be claimed, and only while a reward is
        // pending: attendance day 9 gives 9 % 7 = 2, so slot 2.
        if (isGetItem&& GameManager.Get.GetAttendanceDay() % 7 == i)
        {
            Get_Button.interactable = true;
        }
        else
        {
            Get_Button.interactable = false;
        }

        // Earlier slots in the cycle get the check mark; with day 9 that is slots 0 and 1.
        if (GameManager.Get.GetAttendanceDay() % 7 > i)
        {
            Utility.SetVisible(Check_Image, true);
        }
        else
        {
            Utility.SetVisible(Check_Image, false);
        }


    }

    void GetItem()
    {
        // The timer is set before ReShowUI, so the redrawn slots read the state after this call.
        GameManager.Get.SetLastAttendTimer();

        // 출석 보상을 획득 처리 여부에 따라 Ui 설정이 달라지기 때문에 UIAttendanceReward새로고침
        EventManager.Get.SendGameEvent(GameEventType.ReShowUI);

        GameManager.Get.GetItem(attendanceReward_database.rewardType.ToString()
            , attendanceReward_database.rewardCount);


        CFireBaseManager.Get.EventAnalyticAttendance(nDay, attendanceReward_database.rewardType.ToString(), attendanceReward_database.rewardCount);
    }

}
