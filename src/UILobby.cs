/*
 * The main lobby screen. On wake it finds its labels, the stage scroll and the bottom buttons by
 * child path, and it wires the settings, play, one-shot and infinite buttons. On each show it
 * sizes the stage list and fills the localized text. It also starts Google sign-in if the user is
 * signed out, sets the NEW badges and share button from GameManager flags, opens the attendance
 * popup when a reward is due and shows the top banner ad. The one-shot and infinite buttons first
 * record their click in GameManager, and every mode button then enters its screen inside a fade.
 * Update runs the reward-video cooldown and re-enables the video button when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem;
using UnityEngine.EventSystems;
using System;

public class UILobby : UIPopup
{
    Text advText;
    Text playText;
    public Text stageText;

    private static UILobby instance = null;
    Image alarmImage;
    LoopScrollRect loopScrollRect;
    public Text advertisingTimer;
    public Image advertisingImage;
    public Button advertisingBtn;

    public Button shareBtn;
    public Image shareImage;

    /// <summary>
    /// Centimetres per inch, used to turn the drag threshold from centimetres into pixels through
    /// the screen's dots per inch.
    /// </summary>
    const float inchToCm = 2.54f;
    [SerializeField] private float dragThresholdCM = 0.5f;
    /// <summary>
    /// When this is left unassigned, SetDragThreshold changes nothing and the event system keeps
    /// its own pixel threshold.
    /// </summary>
    [SerializeField] private UnityEngine.EventSystems.EventSystem eventSystem = null;

    /// <summary>
    /// The loaded lobby sets the field when it wakes. Before that, creating a MonoBehaviour-derived
    /// popup with new gives an object with no GameObject.
    /// </summary>
    public static UILobby Get
    {
        get
        {
            if (instance == null)
            {
                instance = new UILobby();
            }
            return instance;
        }
    }

    protected override void OnAwake()
    {
        instance = this;
        SetDragThreshold();

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "BottomTop/Btn_setup"), delegate ()
        {
            UIPopupManager.Get.Show("UI_Setting");
        });

        loopScrollRect = Utility.GetComponent<LoopScrollRect>(transform, "Stage Scroll");

        advText = Utility.GetComponent<Text>(transform, "TopRight/Bottom_adv/Text");
        playText = Utility.GetComponent<Text>(transform, "BottomCenter/Btn_play/Text");
        stageText = Utility.GetComponent<Text>(transform, "BottomCenter/Btn_play/stage");
        alarmImage = Utility.GetComponent<Image>(transform, "TopRight/Bottom_attendance/Alram");
        

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "BottomCenter/Btn_play"), ClickPlayButton);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "BottomCenter/Btn_100ball"), ClickOneShotButton);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "BottomCenter/Btn_infinity"), ClickInfiniteButton);

        PopupType = ePopupType.PopupType_Screen;
    }

    protected override void OnShow()
    {
        // Five stages share one scroll cell, so the count is the stage total divided by five,
        // rounded up; an empty stage table still gives one cell instead of an empty list.
        // Example: 23 stages gives 5 cells, the last holding stages 21 to 25.
        loopScrollRect.totalCount = (TableStage.Get.GetStageSize() + 4) / 5 == 0 ? 1 : (TableStage.Get.GetStageSize() + 4) / 5;
        loopScrollRect.RefreshCells();


        ShowText();
        playText.text = TableText.Get.GetUIText("Play");
        // Both the stage label and the play button use GroupLastIndex, so the play button enters
        // the stage the label names.
        stageText.text = TableText.Get.GetUIText("StageNumber", "{Number}", GameManager.Get.GroupLastIndex().ToString());

        // Sign-in through CFireBaseManager starts only while the platform's local user is not
        // authenticated, so later shows after a sign-in make no call.
        if(Social.localUser.authenticated == false)
        {
            CFireBaseManager.Get.GoogleLogin((success, msg) =>
            {
                if (success)
                {
                }
            });
        }

        // A mode's NEW badge stays visible until that mode is first clicked. The click handlers
        // set the flags read here, so the badge is gone on the next show. A missing badge object
        // is skipped.
        Image img = Utility.GetComponent<Image>(transform, "BottomCenter/Btn_100ball/NEW");
        if(img != null)
        {
            img.gameObject.SetActive(GameManager.Get.IsOneshotClick() == false);
        }

        img = Utility.GetComponent<Image>(transform, "BottomCenter/Btn_infinity/NEW");
        if (img != null)
        {
            img.gameObject.SetActive(GameManager.Get.IsInfinityClick() == false);
        }

        // The share button is hidden once the share reward has been granted. OnBtnFacebookShare
        // also hides it right away after a successful share.
        shareBtn.gameObject.SetActive(GameManager.Get.IsFacebookShareReward() == false);

        // 출석 보상
        if(GameManager.Get.IsAttendReward() == true)
            ClickAttendance();

        AdMobManager.Get.ShowAd(ADMob_advertisingType.banner_top);                                         
    }

    public void lastStageText(string lastStage)
    {
        stageText.text = TableText.Get.GetUIText("StageNumber", "{Number}", lastStage);
    }

    public override void ChangeLanguage()
    {
        ShowText();
        playText.text = TableText.Get.GetUIText("Play");
        stageText.text = TableText.Get.GetUIText("StageNumber", "{Number}", GameManager.Get.GroupLastIndex().ToString());
    }

    /// <summary>
    /// Example: at 326 dpi, 0.5 cm gives 0.5 × 326 / 2.54 ≈ 64.2, which is truncated to 64 pixels.
    /// If Screen.dpi reports 0, the threshold becomes 0.
    /// </summary>
    void SetDragThreshold()
    {
        if (eventSystem != null)
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
    }

    void ClickPlayButton()
    {
        UIFadeWidget.Instance.StartFadeInOut(() => {ScreenManager.Get().ScreenEnter(ScreenElement.ScreenStagePlay, GameManager.Get.GroupLastIndex());});  
    }

    /// <summary>
    /// The click is recorded before the fade starts, so the NEW badge is hidden when the lobby
    /// shows again.
    /// </summary>
    void ClickOneShotButton()
    {
        GameManager.Get.SetOneshotClick();
        UIFadeWidget.Instance.StartFadeInOut(() => { ScreenManager.Get().ScreenEnter(ScreenElement.ScreenOneShotPlay, 11); });
    }

    void ClickInfiniteButton()
    {
        GameManager.Get.SetInfinityClick();
        UIFadeWidget.Instance.StartFadeInOut(() => { ScreenManager.Get().ScreenEnter(ScreenElement.ScreenInfinitePlay, 11); });
    }

    public void ClickAttendance()
    {
        UIPopupManager.Get.Show("UI_AttendanceReward");
    }

    void ShowText()
    {
        advText.text = TableText.Get.GetUIText("Btn_ADTime", "{Min}", "0", "{Sec}", "0");
    }

    public void OnBtnSocialLogin() 
    {
        UIPopupManager.Get.Show("UI_Login");
    }

    public void RewardVideoBtnState(bool enableState)
    {
        advertisingBtn.interactable = enableState;

        if (enableState == true)
        {
            advertisingImage.color = Color.white;
        }
        else
        {
            advertisingImage.color = Color.gray;
        }
    }

    /// <summary>
    /// Returns at once while GameManager reports no reward video. Otherwise it shows a rewarded
    /// video with AddRandomItem as its callback and logs an analytics event stamped with the local
    /// day, hour, minute and second.
    /// </summary>
    public void OnBtnRewardVideo()
    {
        if (!GameManager.Get.IsRewardVideo)
            return;

        AdMobManager.Get.ShowAd(ADMob_advertisingType.video, GameManager.Get.AddRandomItem); // 보상형
        
        CFireBaseManager.Get.EventAnalyticAdsLog(System.DateTime.Now.ToString("dd-HH-mm-ss"));
    }

    public void OnBtnReview()
    {
        Application.OpenURL("market://details?id=co.kr.solbeno.ballvader");
    }

    /// <summary>
    /// While Last_AD_rewardVideo_Time is still ahead of now, the timer shows the seconds left,
    /// rounded; for example, 12.6 seconds left shows 13. The first frame after that time hides the
    /// timer and re-enables the button. The activeSelf check makes this happen only once per
    /// cooldown.
    /// </summary>
    private void Update()
    {
        // 보상형 동영상
        if (GameManager.Get == null)
            return;

        if (GameManager.Get.Last_AD_rewardVideo_Time >= DateTime.Now)
        {
            TimeSpan timeSpan = GameManager.Get.Last_AD_rewardVideo_Time - DateTime.Now;

            if (!advertisingTimer.gameObject.activeSelf)
                advertisingTimer.gameObject.SetActive(true);
            
            advertisingTimer.text = Mathf.Round((float)timeSpan.TotalSeconds).ToString();
        }
        else if(advertisingTimer.gameObject.activeSelf)
        {
            advertisingTimer.gameObject.SetActive(false);
            RewardVideoBtnState(true);
        }
    }

    /// <summary>
    /// When the user is not logged in, this logs in and, on success, calls itself again, which then
    /// takes the share branch; a failed login ends the attempt. A successful share grants the
    /// reward and hides the button.
    /// </summary>
    public void OnBtnFacebookShare()
    {
        if (FacebookManger.Get.IsLoggedIn == false)
        {
            FacebookManger.Get.Login((isSuccess)=> {
                if (isSuccess)
                {
                    OnBtnFacebookShare();
                }
            });
        }
        else
        {
           
            FacebookManger.Get.Share((isSuccess) => 
            {
                if (isSuccess)
                {
                    GameManager.Get.AddFacebookShareReward();
                    shareBtn.gameObject.SetActive(false);
                }
            });
        }
      
    }
    /// <summary>
    /// The quit popup opens unless it already exists and is active, so repeated back presses do not
    /// open it again.
    /// </summary>
    protected override void OnBack()
    {
        UIPopup popup = UIPopupManager.Get.Find("UI_Quit");
        if (popup == null)
        {
            UIPopupManager.Get.Show("UI_Quit");
        }
        else if (!popup.gameObject.activeSelf)
        {
            UIPopupManager.Get.Show("UI_Quit");
        }
    }
}
