/*
 * The intro loading screen. Showing it sends StartPatch, and each frame it then mirrors the
 * initialize manager's progress and message until EndPatch arrives. EndPatch pins the bar at 50%
 * and starts a two-second fill to 100%, after which a fade moves to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIntro : UIPopup , IEventListener
{
    private Text MessageText;
    private Text PercentText;

    private Image ProgressBarImage;

    private bool isPatchEnded = false;

    private bool isAdvance = false;
    private float AdvanceTime;

    protected override void OnAwake()
    {
        base.OnAwake();

        MessageText = Utility.GetComponent<Text>(transform, "LoadingProgress/MessageText");
        PercentText = Utility.GetComponent<Text>(transform, "LoadingProgress/PrecentText");

        ProgressBarImage = Utility.GetComponent<Image>(transform, "LoadingProgress/Fill");
    }

    protected override void OnShow()
    {
        base.OnShow();

        EventManager.Get.SendGameEvent(GameEventType.StartPatch);
    }

    private void Update()
    {
        // Polling stops once the patch ends, so manager values no longer overwrite the fixed 50%
        // state.
        if (!isPatchEnded)
        {
            if (InitalizeManager.Get() != null)
            {
                ProgressBarImage.fillAmount = InitalizeManager.Get().MainProgress;
                // The n0 format rounds to a whole number with group separators, so 0.374 shows as
                // 37%.
                PercentText.text = string.Format("{0:n0}%", InitalizeManager.Get().MainProgress * 100.0f);

                MessageText.text = InitalizeManager.Get().MainMessage;
            }
        }

        if(isAdvance)
        {
            // Clamped at zero so the exact equality check below is reached.
            AdvanceTime = Mathf.Max(0.0f, AdvanceTime - Time.deltaTime);

            if(AdvanceTime == 0.0f)
            {
                // Cleared before ClickStart so the lobby transition starts only once.
                isAdvance = false;

                ClickStart();
            }

            // Maps the remaining time to the top half of the bar: 2 s gives 0.5, 1 s gives 0.75,
            // and 0 s gives 1.0.
            ProgressBarImage.fillAmount = 0.5f + (0.5f - (AdvanceTime / 4.0f));
            PercentText.text = string.Format("{0:n0}%", ProgressBarImage.fillAmount * 100.0f);
        }
    }

    private void ClickStart()
    {
        UIFadeWidget.Instance.StartFadeInOut
            (
                () =>
                {
                    ScreenManager.Get().ScreenEnter(ScreenElement.ScreenLobby);
                }
            );
    }


    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch(gameEventType)
        {
            case GameEventType.EndPatch:
                {
                    isPatchEnded = true;

                    ProgressBarImage.fillAmount = 0.5f;
                    PercentText.text = "50%";
                    MessageText.text = TableText.Get.GetUIText("Loading");

                    isAdvance = true;
                    // Two seconds over the 4.0 divisor covers exactly the remaining half of the
                    // bar.
                    AdvanceTime = 2.0f;
                }
            break;
        }
    }
}
