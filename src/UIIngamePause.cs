/*
 * The in-game pause popup with sound, home, continue and retry buttons. It expects args[0] to be
 * the play screen name and args[1] to be the time scale to restore, and the home, continue and
 * retry buttons each restore that scale. Home and retry run their screen changes inside a fade
 * callback, send their game events right away, then force a garbage collection. Continue resumes
 * play and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using db;
using System;

public class UIIngamePause : UIPopup
{
    #region field

    // 사운드 표현 텍스트
    Text soundText;
    // 사운드 아이콘
    Image soundImage;
    // 홈 텍스트
    Text homeText;
    // 게임 재개
    Text continueText;
    // 스테이지 재시작
    Text retryText;

    #endregion field

    #region UI Event


    protected override void OnAwake()
    {
        
        
        // Each button is found by its child path under this popup, and the Text and Image fields
        // come from the same paths.
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Sound"), ClickSound);
        
        // 사운드 텍스트
        soundText = Utility.GetComponent<Text>(transform, "Sound/Text");
        
        // 사운드 이미지
        soundImage = Utility.GetComponent<Image>(transform, "Sound/deco");

        // 홈 텍스트
        homeText = Utility.GetComponent<Text>(transform, "Home/Text");
        
        // 홈으로 돌아가기 버튼
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Home"), ClickHome);

        // 게임 계속하기 텍스트
        continueText = Utility.GetComponent<Text>(transform, "Continue/Text");
        // 게임 계속하기 버튼
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Continue"), ClickContinue);


        // 스테이지 재시작 텍스트
        retryText = Utility.GetComponent<Text>(transform, "Retry/Text");
        // 스테이지 재시작 버튼
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Retry"), ClickRetry);

        PopupType = ePopupType.PopupType_PlayPopup;
    }

    protected override void OnShow()
    {
        SetSoundState();

        homeText.text = TableText.Get.GetUIText("Home");
        continueText.text = TableText.Get.GetUIText("Continue");
        retryText.text = TableText.Get.GetUIText("Retry");

        // A banner is shown while paused, and OnClose requests the next one before closing.
        AdMobManager.Get.ShowAd(ADMob_advertisingType.banner_quit, null);
    }

    protected override void OnClose()
    {
        AdMobManager.Get.RequestAd(ADMob_advertisingType.banner_quit);
        base.OnClose();
    }

    protected override void OnBack()
    {
        // Back replays the Continue button's click, so it restores the time scale and resumes just
        // as ClickContinue does.
        Utility.GetComponent<Button>(transform, "Continue").onClick.Invoke();
    }

    #endregion UI Event

    #region custom Function

    void SetSoundState()
    {
        // SFXVolume is a flag here: on picks the ON text key and icon, off picks the OFF ones.
        if (GameManager.Get.SFXVolume)
        {
            soundText.text = TableText.Get.GetUIText("SoundON");
            soundImage.sprite = ResourceLoader.Get.GetLoadResourcesImage("icon_effect_ON");
        }
        else
        {
            soundText.text = TableText.Get.GetUIText("SoundOFF");
            soundImage.sprite = ResourceLoader.Get.GetLoadResourcesImage("icon_effect_OFF");
        }
    }

    private void ClickSound()
    {
        // Flips the global flag and redraws the label and icon at once.
        GameManager.Get.SFXVolume = !GameManager.Get.SFXVolume;

        SetSoundState();
    }

    public void ClickHome()
    {
        // args[1] goes through double to float, and Convert throws if it cannot be converted.
        Time.timeScale = (float)Convert.ToDouble(args[1]);

        UIFadeWidget.Instance.StartFadeInOut
            (
                () =>
                {
                    // 게임스 UI 화면 닫기
                    EventManager.Get.SendGameEvent(GameEventType.ScreenClear);

                    // 로비 열기
                    ScreenManager.Get().ScreenEnter(ScreenElement.ScreenLobby);

                    // 인게임 퍼즈창 닫기
                    Close();

                }
            );
        EventManager.Get.SendGameEvent(GameEventType.InGame_HOME);

        System.GC.Collect();
    }

    private void ClickContinue()
    {
        Time.timeScale = (float)Convert.ToDouble(args[1]);

        // 게임 재개
        EventManager.Get.SendGameEvent(GameEventType.InGame_Play);

        Close();
    }

    // 스테이지 재시작
    private void ClickRetry()
    {
        // Logs the retry from the analytics manager's current-stage and usage fields before any
        // reset runs.
        CFireBaseManager.Get.EventAnalyticRetryLog(CFireBaseManager.Get._CurrentStage, CFireBaseManager.Get._logUseBreaker, CFireBaseManager.Get._logUseAddBall, CFireBaseManager.Get._logUseReset);

        Time.timeScale = (float)Convert.ToDouble(args[1]);

        // If args[0] is not a string, or matches neither case, no fade or reset happens and the
        // popup stays open; only InGame_RETRY and the collection still run.
        switch (args[0] as string)
        {
            // Infinite and stage play run the same fade sequence.
            case "ScreenInfinitePlay":
                UIFadeWidget.Instance.StartFadeInOut
                (
                    () =>
                    {
                        // The screen clear comes first, then ResetStage carrying this popup's
                        // GameObject name, then the popup closes.
                        EventManager.Get.SendGameEvent(GameEventType.ScreenClear);

                        // ResetStage 리셋~
                        EventManager.Get.SendGameEvent(GameEventType.ResetStage, name);

                        Close();
                    }
                );
                break;
            case "ScreenStagePlay":
                // 스테이지 재진행
                UIFadeWidget.Instance.StartFadeInOut
                (
                    () =>
                    {
                        EventManager.Get.SendGameEvent(GameEventType.ScreenClear);

                        // ResetStage 리셋~
                        EventManager.Get.SendGameEvent(GameEventType.ResetStage, name);

                        Close();
                    }
                );
                Close();
                break;
        }
        EventManager.Get.SendGameEvent(GameEventType.InGame_RETRY);

        System.GC.Collect();
    }

    #endregion custom Function
}
