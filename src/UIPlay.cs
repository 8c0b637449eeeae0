/*
 * Drives the in-game HUD: on wake it wires the pause, item, ball and aim controls, then turns
 * button presses and aim-bar drags into game events and redraws score, turn and star displays from
 * events it receives. Which panel is visible (stage, one-shot or infinite) follows the stage
 * number delivered by InitProgressBar, while OnShow only sets up the stage-play case. Item buttons
 * sit in arrays indexed by item type minus one, and every refresh reads the owned count from
 * GameManager. Events arrive only while the GameObject is enabled, since it registers as a
 * listener in OnEnable and leaves in OnDisable.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using db;

public class UIPlay : UIPopup, IEventListener
{
    static UIPlay instance = null;

    [Header("Stage Mode")]
    public RectTransform StageTransform;

    /// <summary>
    /// True from pointer enter on the aim bar until release or until the pointer leaves the allowed
    /// area; only while true does a bar change count as aiming and a release fire a shot.
    /// </summary>
    bool isInputDown = false;

    public Text stageText;
    public Text scoreNumberText;
    public Text scoreText;
    /// <summary>
    /// Time scale in effect when pause was pressed, handed to the pause popup together with the
    /// mode string.
    /// </summary>
    float timeScale;

    Image progressBarImage;
    Scrollbar inputBar;
    Image[] starOnImage = new Image[3];
    /// <summary>
    /// Indexed by item type minus one, so six slots cover item values 1 to 6; slots left null have
    /// no button and are skipped by every refresh.
    /// </summary>
    Button[] itemBtns = new Button[6];
    Transform[] starTransform = new Transform[3];
    Transform[] ItemBtnNumberTransform = new Transform[6];

    /// <summary>
    /// Stage row supplying the star thresholds; while it is null, score updates leave the gauge and
    /// stars alone.
    /// </summary>
    db.DB_Stage dbStage = null;

    public RectTransform StartTurnTransform;
    public RectTransform TurnPlayTransform;
    public RectTransform GaugeTransform;
    public RectTransform Line;

    [Header("OneShot Mode")]
    public RectTransform OneShotTransform;
    public Text score_num_Text;
    public Text best_score_num_Text;

    [Header("Infinite Mode")]
    public RectTransform InfiniteTransform;
    public Text Turn_num_Text;
    public Text Best_Turn_num_Text;

    public static UIPlay Get
    {
        get
        {
            if (instance == null)
            {
                // The loaded HUD sets the field when it wakes; until then UIPlay is a MonoBehaviour,
                // so an instance created with new is not attached to any GameObject.
                instance = new UIPlay(); 
            }
            return instance;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        instance = this;

        // Both button rows start hidden; the ShowStartTurnBtns or ShowTurnPlayBtns events reveal
        // one of them later.
        Utility.SetVisible(StartTurnTransform, false);
        Utility.SetVisible(TurnPlayTransform, false);


        // Each mode panel has its own pause button, and all three open the same pause popup.
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Line/TopMenu/PauseBtn"), ClickPauseBtn);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Line/oneshot/PauseBtn"), ClickPauseBtn);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Line/Infinite/PauseBtn"), ClickPauseBtn);
        // Start_Play

        for (int i = 0; i < starTransform.Length; i++)
        {
            // Children are named star_01 to star_03, hence i + 1.
            starTransform[i] = Utility.GetComponent<Transform>(GaugeTransform, string.Format("star_0{0}", i + 1));
        }

        for (int i = 0; i < starOnImage.Length; i++)
        {
            starOnImage[i] = Utility.GetComponent<Image>(starTransform[i], "Star_On");
        }

        progressBarImage = Utility.GetComponent<Image>
            (GaugeTransform, "gauge_02");


        // Start_Play_Item

        itemBtns[(int)ItemType.Item_Breaker - 1] = Utility.GetComponent<Button>(StartTurnTransform, "Breaker");
        // Subtracting one turns the item's enum value into an array slot, e.g. an item valued 1
        // lands in slot 0; the "number" child holds the owned-count label.
        UIEventDelegateUtils.SetOnClick(itemBtns[(int)ItemType.Item_Breaker - 1], ClickBreakerBtn);
        ItemBtnNumberTransform[(int)ItemType.Item_Breaker - 1] = Utility.GetComponent<Transform>(itemBtns[(int)ItemType.Item_Breaker - 1].transform, "number");

        itemBtns[(int)ItemType.Item_AddBall - 1] = Utility.GetComponent<Button>(StartTurnTransform, "AddBall");
        UIEventDelegateUtils.SetOnClick(itemBtns[(int)ItemType.Item_AddBall - 1], ClickAddBallBtn);
        ItemBtnNumberTransform[(int)ItemType.Item_AddBall - 1] = Utility.GetComponent<Transform>(itemBtns[(int)ItemType.Item_AddBall - 1].transform, "number");

        itemBtns[(int)ItemType.Item_Ball_Reset - 1] = Utility.GetComponent<Button>(StartTurnTransform, "ResetBall");
        UIEventDelegateUtils.SetOnClick(itemBtns[(int)ItemType.Item_Ball_Reset - 1], ClickResetBallBtn);
        ItemBtnNumberTransform[(int)ItemType.Item_Ball_Reset - 1] = Utility.GetComponent<Transform>(itemBtns[(int)ItemType.Item_Ball_Reset - 1].transform, "number");

        itemBtns[(int)ItemType.Item_Reset - 1] = Utility.GetComponent<Button>(StartTurnTransform, "Item_reset");
        // This button is looked up and counted by the refreshes but gets no click handler here.
        ItemBtnNumberTransform[(int)ItemType.Item_Reset - 1] = Utility.GetComponent<Transform>(itemBtns[(int)ItemType.Item_Reset - 1].transform, "number");

        // 복제상태종료
        itemBtns[(int)ItemType.Item_DivisionBall - 1] = null;

        // 식물화상태종료
        itemBtns[(int)ItemType.Item_ShieldBall - 1] = null;

        // Play

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(TurnPlayTransform, "DownBallBtn"), delegate
        {
            EventManager.Get.SendGameEvent(GameEventType.BtnDownBall);
        });

        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall"), delegate
        {
            EventManager.Get.SendGameEvent(GameEventType.BtnResetBall);
            // The count is refreshed first and the button is then disabled anyway, so only one
            // reset is possible per turn-play phase until ShowTurnPlayBtns runs
            // CheckTurnPlayBtnState again.
            CheckTurnPlayBtnState();
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").interactable = false;
        });

        inputBar = Utility.GetComponent<Scrollbar>(StartTurnTransform, "InputBar");
        inputBar.onValueChanged.AddListener(OnInputBarValueChanged);
        // 0.5 is the bar's rest position; every release or exit puts it back there.
        inputBar.value = 0.5f;

        // PointerEnter, not a press, marks the start of aiming and PointerUp fires the shot; both
        // entries are added to the bar's EventTrigger.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener(delegate (BaseEventData eventData) { OnPointerUp(); });
        Utility.GetComponent<EventTrigger>(StartTurnTransform, "InputBar").triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener(delegate (BaseEventData eventData) { OnPointerDown(); });
        Utility.GetComponent<EventTrigger>(StartTurnTransform, "InputBar").triggers.Add(entry);

        this.PopupType = ePopupType.PopupType_Screen;
    }

    protected override void OnShow()
    {
        scoreText.text = TableText.Get.GetUIText("ScoreText");
        scoreNumberText.text = "0";

        // args[0] names the screen mode; only "ScreenStagePlay" sets up the stage label and item
        // buttons, and any other value leaves the panels as they were.
        switch (args[0] as string)
        {
            case "ScreenStagePlay":
                Utility.SetVisible(GaugeTransform, true);
                Utility.SetVisible(stageText, true);
                // args[1] holds the stage number; zero or negative becomes 1, e.g. 0 loads stage
                // 1.
                int stageValue = Convert.ToInt32(args[1]);
                if (stageValue <= 0)
                    stageValue = 1;

                // Data
                dbStage = TableStage.Get.GetStage(stageValue);
                stageText.text = TableText.Get.GetUIText("StageNumber", "{Number}", dbStage.number.ToString());

                // In stage play the start-of-turn ball reset is hidden while the extra-ball button
                // stays visible.
                Utility.SetVisible(itemBtns[(int)ItemType.Item_Ball_Reset - 1], false);
                Utility.SetVisible(itemBtns[(int)ItemType.Item_AddBall - 1], true);
                break;
        }

        // Runs for every mode, re-enabling each existing item button and refreshing its count.
        CheckStartTurnBtnState();
    }


    private void CheckTurnPlayBtnState()
    {
        // The owned count is looked up by the enum's name, and the turn-play reset is enabled only
        // when at least one is left.
        int itemCount = GameManager.Get.ItemValue(ItemType.Item_Ball_Reset.ToString());
        Utility.GetComponent<Text>(TurnPlayTransform, "ResetBall/number/Text").text = itemCount.ToString();
        if (itemCount > 0)
        {
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").interactable = true;
        }
        else
        {
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").interactable = false;
        }
    }

    void ClickBreakerBtn()
    {
        // Disabled before the event is sent, so one press per start of turn; SetItemBtn then
        // writes the current count and never re-enables the button.
        itemBtns[(int)ItemType.Item_Breaker - 1].interactable = false;
        EventManager.Get.SendGameEvent(GameEventType.BtnBreaker);
        SetItemBtn(ItemType.Item_Breaker);
    }


    void ClickAddBallBtn()
    {
        itemBtns[(int)ItemType.Item_AddBall - 1].interactable = false;
        EventManager.Get.SendGameEvent(GameEventType.BtnAddBall);
        SetItemBtn(ItemType.Item_AddBall);
    }


    void ClickResetBallBtn()
    {
        itemBtns[(int)ItemType.Item_Ball_Reset - 1].interactable = false;
        EventManager.Get.SendGameEvent(GameEventType.BtnResetBall);
        SetItemBtn(ItemType.Item_Ball_Reset);
    }

    private void OnInputBarValueChanged(float value)
    {
        // While aiming, a change counts as input only when the pointer's world y is below
        // GameManager.PlayerPosY; otherwise, or when not aiming, aiming ends, the bar snaps back
        // to 0.5 and UIBallExit is sent with the value it had.
        if (isInputDown)
        {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y < GameManager.Get.PlayerPosY)
            {
                EventManager.Get.SendGameEvent(GameEventType.UIBallInput, value);
                return;
            }
        }

        isInputDown = false;
        inputBar.value = 0.5f;
        EventManager.Get.SendGameEvent(GameEventType.UIBallExit, value);
    }

    void OnPointerUp()
    {
        // A release fires only if aiming is still on, i.e. the drag never left the allowed area;
        // the shot carries the bar value read before the reset.
        if (isInputDown)
        {
            isInputDown = false;
            EventManager.Get.SendGameEvent(GameEventType.UIBallShot, inputBar.value);
            inputBar.value = 0.5f;
        }
    }

    void OnPointerDown()
    {
        isInputDown = true;
    }

    public void ClickPauseBtn()
    {
        // Saved before the popup opens so the pause popup receives the speed it should restore.
        timeScale = Time.timeScale;

        UIPopup result = UIPopupManager.Get.Show("UI_IngamePause", args[0], timeScale);
        // Show returns null when the pause popup is already on the stack or cannot be loaded, so
        // time freezes and InGame_Pause is sent only when it actually opened.
        if (result != null)
        {
            Time.timeScale = 0;
            EventManager.Get.SendGameEvent(GameEventType.InGame_Pause);
        }
    }

    void CheckStartTurnBtnState()
    {
        // Each existing button is enabled before SetItemBtn runs, because SetItemBtn can only
        // disable; index + 1 turns the slot back into its item type.
        for (int index = 0; index < itemBtns.Length; index++)
        {
            if (itemBtns[index] != null)
            {
                itemBtns[index].interactable = true;
                SetItemBtn((ItemType)(index + 1));
            }
        }
    }

    public void SetItemBtn(ItemType itemType)
    {
        int itemCount = GameManager.Get.ItemValue(itemType.ToString());
        int i = (int)itemType - 1;


        // With some owned the count is shown; with none the button is disabled and the count's
        // visibility is left unchanged. The label gets the number either way.
        if (itemCount > 0)
        {
            Utility.SetVisible(ItemBtnNumberTransform[i], true);
        }
        else
        {
            itemBtns[i].interactable = false;
        }

        Utility.GetComponent<Text>(ItemBtnNumberTransform[i], "Text").text = itemCount.ToString();
    }

    void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ShowStartTurnBtns:
                Utility.SetVisible(StartTurnTransform, true);
                Utility.SetVisible(TurnPlayTransform, false);

                CheckStartTurnBtnState();
                break;

            case GameEventType.ShowTurnPlayBtns:
                Utility.SetVisible(StartTurnTransform, false);
                Utility.SetVisible(TurnPlayTransform, true);
                CheckTurnPlayBtnState();
                break;

            case GameEventType.HideBtns:
                Utility.SetVisible(StartTurnTransform, false);
                Utility.SetVisible(TurnPlayTransform, false);
                break;

            case GameEventType.UIScore:
                // The score goes to both the stage and one-shot labels with group separators, e.g.
                // 12345 shows as 12,345 under an English culture.
                int score = Convert.ToInt32(args[0]);
                scoreNumberText.text = score.ToString("n0");
                // oneshot
                score_num_Text.text = score.ToString("n0");

                if (dbStage != null)
                {
                    progressBarImage.fillAmount = score / (dbStage.starCount_1 / (dbStage.starCount_1 / dbStage.starCount_3));

                    // Each star lights once the score reaches its threshold, e.g. with a first
                    // threshold of 100 a score of 150 lights star one and 99 does not.
                    Utility.SetVisible(starOnImage[0], score >= dbStage.starCount_1 ? true : false);
                    Utility.SetVisible(starOnImage[1], score >= dbStage.starCount_2 ? true : false);
                    Utility.SetVisible(starOnImage[2], score >= dbStage.starCount_3 ? true : false);
                }
                break;

            case GameEventType.UIBestScore:
                int bestscore = Convert.ToInt32(args[0]);
                // oneshot
                best_score_num_Text.text = bestscore.ToString("n0");
                break;

            case GameEventType.UITurn:
                int turn = Convert.ToInt32(args[0]);
                // InFinite
                Turn_num_Text.text = turn.ToString("n0");
                break;

            case GameEventType.UIBestTurn:
                int bestTurn = Convert.ToInt32(args[0]);
                // InFinite
                Best_Turn_num_Text.text = bestTurn.ToString("n0");
                break;

            case GameEventType.InitProgressBar:
                // args[0] is the stage number; the row is reloaded here, so the gauge, stars and
                // panel choice follow this event rather than OnShow.
                dbStage = TableStage.Get.GetStage(Convert.ToInt32(args[0]));
                PrepareStars();
                // Records the start as day-hour-minute-second text, e.g. 05-14-03-09.
                CFireBaseManager.Get._StageStartTime = DateTime.Now.ToString("dd-HH-mm-ss");
                break;
        }
    }

    void PrepareStars()
    {
        // The score, gauge and all stars are cleared before the panel for the stage's mode is
        // chosen.
        scoreNumberText.text = "0";
        progressBarImage.fillAmount = 0;

        for (int i = 0; i < starOnImage.Length; i++)
        {
            Utility.SetVisible(starOnImage[i], false);
        }

        // Infinite Mode
        if (dbStage.number >= 20001)
        {
            // Stage numbers from 20001 up use the infinite panel, 10001 to 20000 the one-shot
            // panel and lower ones the stage panel; e.g. stage 15000 takes the one-shot branch,
            // which hides the turn reset button.
            InfiniteTransform.gameObject.SetActive(true);
            StageTransform.gameObject.SetActive(false);
            OneShotTransform.gameObject.SetActive(false);
        
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").gameObject.SetActive(true);
        }
        // One Mode
        else if(dbStage.number >= 10001)
        {
            InfiniteTransform.gameObject.SetActive(false);
            StageTransform.gameObject.SetActive(false);
            OneShotTransform.gameObject.SetActive(true);
        
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").gameObject.SetActive(false);
        }
        // Stage Mode
        else
        {
            float width = progressBarImage.preferredWidth;
            // Each star sits at its threshold's share of the third threshold along the bar,
            // shifted by half the width so a share of 0 gives -width/2 and 1 gives +width/2; the
            // third star is not moved.
            starTransform[0].localPosition = new Vector3(((dbStage.starCount_1 / dbStage.starCount_3) * width) - (width / 2), starTransform[0].localPosition.y, 0f);
            starTransform[1].localPosition = new Vector3(((dbStage.starCount_2 / dbStage.starCount_3) * width) - (width / 2), starTransform[1].localPosition.y, 0f);
            

            InfiniteTransform.gameObject.SetActive(false);
            StageTransform.gameObject.SetActive(true);
            OneShotTransform.gameObject.SetActive(false);
            Utility.GetComponent<Button>(TurnPlayTransform, "ResetBall").gameObject.SetActive(true);
        }
        // The stage label is set for every mode, after the panel is chosen.
        stageText.text = TableText.Get.GetUIText("StageNumber", "{Number}", dbStage.number.ToString());
    }

    protected override void OnBack()
    {
        // Back on the HUD opens the pause popup rather than closing the screen.
        ClickPauseBtn();
    }
}
