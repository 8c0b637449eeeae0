/*
 * Popup shown when a stage is failed. OnShow takes a bool in args[0] that decides whether the
 * ad-funded continue button appears, localizes the labels, clears the continue flag and logs a
 * FAILED stage result to analytics. Retry sends ResetStage behind a fade and Home enters the
 * lobby. Continue plays a video ad whose callback closes the popup and sends Continue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStageFailedResult : UIPopup
{
	private Text textTitle;
	private Text textHome;
	private Text textReset;

	protected override void OnAwake ()
	{
		base.OnAwake ();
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
		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "Retry_tv"), delegate {
			// The flag is set before the ad starts, and OnShow resets it to false each time the
			// popup appears.
			GameManager.Get.IsContinue = true;
			AdMobManager.Get.ShowAd (ADMob_advertisingType.video, OnBtnContinue);              
		});
		textTitle = Utility.GetComponent<Text> (transform, "Text");
		textHome = Utility.GetComponent<Text> (transform, "HomeBtn/Text");
		textReset = Utility.GetComponent<Text> (transform, "ResetBtn/Text");
		PopupType = ePopupType.PopupType_PlayPopup;
	}

	public void OnBtnContinue ()
	{
		Close ();
		UIFadeWidget.Instance.StartFadeInOut (delegate {
			EventManager.Get.SendGameEvent (GameEventType.Continue);
		});
	}

	protected override void OnShow ()
	{
		var isVisibleRetry = (bool)args [0];

		Utility.SetVisible (Utility.GetComponent<Button> (transform, "Retry_tv"), isVisibleRetry);

		GameManager.Get.IsContinue = false;
		textTitle.text = TableText.Get.GetUIText ("MissionFailed");
		textHome.text = TableText.Get.GetUIText ("Home");
		textReset.text = TableText.Get.GetUIText ("Retry");
		Utility.GetComponent<Text> (transform, "Retry_tv/Text").text = TableText.Get.GetUIText ("Continue");

		// The end time is stamped in dd-HH-mm-ss form and logged together with the stage number,
		// start time, result and the logged item-use and item-held values.
		CFireBaseManager.Get._StageEndTime = DateTime.Now.ToString ("dd-HH-mm-ss");
		CFireBaseManager.Get._logResult = "FAILED";
		CFireBaseManager.Get.EventAnalyticStageLog (CFireBaseManager.Get._CurrentStage, CFireBaseManager.Get._StageStartTime, CFireBaseManager.Get._StageEndTime, CFireBaseManager.Get._logResult, CFireBaseManager.Get._logUseBreaker, CFireBaseManager.Get._logUseAddBall, CFireBaseManager.Get._logUseReset, CFireBaseManager.Get._logHaveBreaker, CFireBaseManager.Get._logHaveAddBall, CFireBaseManager.Get._logHaveReset);

		System.GC.Collect ();
	}
}
