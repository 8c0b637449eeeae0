/*
 * The result popup for one-shot mode. Show takes the score and the best score, and Update then
 * counts the shown score up from zero to its final value over CountDuration seconds. Retry closes
 * the popup and sends a ResetStage game event inside a fade. Home and back close it and return to
 * the lobby inside a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EventSystem;

public class UIOneShotResult : UIPopup
{
    public Text textScore;
    public Text textScore_num;
    public Text textBestScore_num;
    private Text textHome;
    private Text textReset;

    protected int _nScore;
    protected float _playTime;
    protected bool _isCount;

    public float CountDuration = 0.5f;

    protected override void OnAwake()
    {
        base.OnAwake();

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "ResetBtn"), () => {
            Close();
            UIFadeWidget.Instance.StartFadeInOut(() => {
                // The popup object's name is sent along with the reset event.
                EventManager.Get.SendGameEvent(GameEventType.ResetStage, name);
            });
        });

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "HomeBtn"), () => {
            Close();
            UIFadeWidget.Instance.StartFadeInOut(() => {
                ScreenManager.Get().ScreenEnter(ScreenElement.ScreenLobby);
            });
        });

        textHome = Utility.GetComponent<Text>(transform, "HomeBtn/Text");
        textReset = Utility.GetComponent<Text>(transform, "ResetBtn/Text");

        PopupType = ePopupType.PopupType_PlayPopup;
    }

    protected override void OnBack()
    {
        Close();
        UIFadeWidget.Instance.StartFadeInOut(() => {
            ScreenManager.Get().ScreenEnter(ScreenElement.ScreenLobby);
        });
    }

    protected override void OnShow()
    {
        textHome.text = TableText.Get.GetUIText("Home");
        textReset.text = TableText.Get.GetUIText("Retry");

        // Exactly two arguments are expected, score then best score. With any other shape, the
        // score from the last show is counted again.
        if (args != null)
        {
            if (args.Length == 2)
            {
                _nScore = (int)args[0];
                // The n0 format groups thousands and shows no decimals; for example, 12345 shows
                // as 12,345 under an English culture.
                textScore_num.text = string.Format("{0:n0}", 0);
                textBestScore_num.text = string.Format("{0:n0}", args[1]);
            }
        }
        _playTime = 0;
        _isCount = true;

        GC.Collect();
    }

    private void Update()
    {
        if(_isCount)
        {
            if (_playTime < CountDuration)
            {
                // The shown value grows linearly with elapsed time. Example: a score of 1000 with
                // CountDuration 0.5 shows 500 after 0.25 seconds. The first frame shows 0 because
                // time is added after drawing.
                int shownScore = (int)(_nScore * (_playTime / CountDuration));
                textScore_num.text = string.Format("{0:n0}", shownScore);
                _playTime += Time.deltaTime;
            }
            else if (_playTime >= CountDuration)
            {
                // The last step clamps the time and shows the exact score, since truncation during
                // the count-up can stop short of it.
                _playTime = CountDuration;
                textScore_num.text = string.Format("{0:n0}", _nScore);
                _isCount = false;
            }
        }
    }
}
