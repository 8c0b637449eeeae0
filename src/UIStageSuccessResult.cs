/*
 * Popup shown when a stage is cleared. OnShow reads the score, star count and stage id from
 * args[0], args[1] and args[2], fills the labels and stars, records the clear in GameManager,
 * grants and shows the stage reward on a first clear, and logs a CLEAR result. The buttons retry
 * the stage, go to the lobby or start the next stage, each behind a fade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStageSuccessResult : UIPopup
{
	/// <summary>
	/// Starts as the cleared stage's id and is replaced by the next stage's number in
	/// SetNextButtonState; that is the id the Next button sends.
	/// </summary>
	private int stageId;
	private Text titleText;
	private Text stageText;
	private Text ScoreText;
	private Text homeText;
	private Text nextText;
	private Text resetText;
	private Text giftNameText;
	private Text giftNumberText;
	private Image itemIconImage;
	private Image[] StarImage = new Image[3];
	private Button nextButton;
	private Transform transformGift;
	public string showgetItem; 

	protected override void OnAwake () 
	{
		base.OnAwake ();

		ScoreText = Utility.GetComponent<Text> (transform, "score_01");
		stageText = Utility.GetComponent<Text> (transform, "stage");
		titleText = Utility.GetComponent<Text> (transform, "Text");
		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "ResetBtn"), () => {
			Close ();
			UIFadeWidget.Instance.StartFadeInOut (delegate {
				EventManager.Get.SendGameEvent (GameEventType.ResetStage, name);
			});
		});
		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "HomeBtn"), () => {
			Close ();
			UIFadeWidget.Instance.StartFadeInOut (delegate {
				ScreenManager.Get ().ScreenEnter (ScreenElement.ScreenLobby);
			});
		});
		nextButton = Utility.GetComponent<Button> (transform, "NextBtn");
		UIEventDelegateUtils.SetOnClick (nextButton, () => {
			Close ();
			UIFadeWidget.Instance.StartFadeInOut (delegate {
				EventManager.Get.SendGameEvent (GameEventType.NextStage, stageId);
			});
		});
		for (int i = 0; i < StarImage.Length; i++)
		{
			// Finds star_01_on through star_03_on.
			StarImage [i] = Utility.GetComponent<Image> (transform, $"star_0{i + 1}_on");
		}
		homeText = Utility.GetComponent<Text> (transform, "HomeBtn/Text");
		nextText = Utility.GetComponent<Text> (transform, "NextBtn/Text");
		resetText = Utility.GetComponent<Text> (transform, "ResetBtn/Text");

		transformGift = Utility.GetComponent<Transform> (transform, "Gift");
		giftNameText = Utility.GetComponent<Text> (transformGift, "Text");
		giftNumberText = Utility.GetComponent<Text> (transformGift, "number");
		itemIconImage = Utility.GetComponent<Image> (transformGift, "item_01");
		PopupType = ePopupType.PopupType_PlayPopup;
	}

	protected override void OnShow ()
	{
		stageId = Convert.ToInt32 (args [2]);
		titleText.text = TableText.Get.GetUIText ("ScoreText");
		homeText.text = TableText.Get.GetUIText ("Home");
		nextText.text = TableText.Get.GetUIText ("Next");
		resetText.text = TableText.Get.GetUIText ("Retry");
		stageText.text = TableText.Get.GetUIText ("StageNumber", "{Number}", stageId.ToString ());
		// "n0" prints the score with no decimals and the current culture's group separators, for
		// instance 12345 as 12,345 in an English culture.
		ScoreText.text = Convert.ToInt32 (args [0]).ToString ("n0");
		var star = Convert.ToInt32 (args [1]);
		// Star images up to the count are shown: with star 2, the first two images show and the
		// third is hidden.
		for (int i = 0; i < StarImage.Length; i++)
		{
			if (i < star)
				Utility.SetVisible (StarImage [i], true);
			else
				Utility.SetVisible (StarImage [i], false);
		}

		// ClearStage's result is passed as isFirstClear. GetCurrentItem must run before
		// SetNextButtonState because it reads stageId, which that call overwrites.
		GetCurrentItem (GameManager.Get.ClearStage (stageId, star));
		SetNextButtonState ();

		CFireBaseManager.Get._StageEndTime = DateTime.Now.ToString ("dd-HH-mm-ss");
		CFireBaseManager.Get._logResult = "CLEAR";
		CFireBaseManager.Get.EventAnalyticStageLog (CFireBaseManager.Get._CurrentStage, CFireBaseManager.Get._StageStartTime, CFireBaseManager.Get._StageEndTime, CFireBaseManager.Get._logResult, CFireBaseManager.Get._logUseBreaker, CFireBaseManager.Get._logUseAddBall, CFireBaseManager.Get._logUseReset, CFireBaseManager.Get._logHaveBreaker, CFireBaseManager.Get._logHaveAddBall, CFireBaseManager.Get._logHaveReset);

		System.GC.Collect ();
	}

	private void GetCurrentItem (bool isFirstClear)
	{
		var stage = TableStage.Get.GetStage (stageId);
		// The gift block is hidden when the stage has no reward type or isFirstClear is false, so
		// the reward is granted only when isFirstClear is true.
		if (stage.rewardType == db.ItemType.Item_None || !isFirstClear)
		{
			Utility.SetVisible (transformGift, false);
		} else
		{
			Utility.SetVisible (transformGift, true);
			var item = TableItem.Get.GetItem (stage.rewardType);
			giftNameText.text = TableText.Get.GetUIText (item.textID);
			giftNumberText.text = stage.rewardCount.ToString ();
			itemIconImage.sprite= ResourceLoader.Get.GetLoadResourcesImage (item.iconName);
			GameManager.Get.GetItem (stage.rewardType.ToString (), stage.rewardCount);
		}
	}

	private void SetNextButtonState ()
	{
		// Without a next stage in the table, Next is disabled and stageId keeps the cleared
		// stage's id.
		var nextStage = TableStage.Get.GetStage (stageId + 1);
		if (nextStage != null)
		{
			nextButton.interactable = true;
			stageId = nextStage.number;
		} else
		{
			nextButton.interactable = false;
		}
	}
}
