/*
 * Plays a one-shot mode that lasts a single turn. The first run of NextTurnCoroutine builds the
 * board with one line, may spawn a ship and enables play; the next run totals the points, reports
 * the score, counts the play and shows the result popup. IsChangeStage chooses between drawing a
 * new one-shot stage number and replaying dbStage.number. A reset sets it to false only when it
 * comes from the in-game pause popup.
 */
using System.Collections;
using UnityEngine;

public class BallVader_OntShot_Board : BallVader_Stage_Board
{
	protected bool IsFirstTurn = true;
	protected bool IsChangeStage = true;

	public override void SetBlockBreakBoard(int stageIdx, bool isShowAd = true)
	{
		isSpaceShipCreate = true;
		IsFirstTurn = true;

		int StageIdx = 0;

		// The stageIdx argument is ignored; the stage comes from the table or is the current one
		// replayed.
		if (IsChangeStage || dbStage == null)
		{
			StageIdx = TableStage.Get.GetOneShotStageNumber();
		}
		else
		{
			StageIdx = dbStage.number;
		}

		base.SetBlockBreakBoard(StageIdx, isShowAd);

		CFireBaseManager.Get._OneShotPlayCount = PlayerPrefs.GetInt("OneShotPlayCount",0);

		EventManager.Get.SendGameEvent(GameEventType.UIScore, 0);
		EventManager.Get.SendGameEvent(GameEventType.UIBestScore, GPGSManager.Get.GetPlayerPrefsScore("ONESHOT_LEADERBOARD_ID"));
	}

	/// <summary>
	/// 인게임 상태에 따른 스테이지 리셋 체크
	/// </summary>
	/// <param name="stageId"> 스테이지 아이디 </param>
	/// <param name="call_UIName"> 나를 호출한 UI 팝업 </param>
	protected override void ResetBlockBreakBoard(int stageId, string call_UIName)
	{
		if(!call_UIName.Equals("UI_IngamePause"))
		{
			IsChangeStage = true;
		}
		else
		{
			IsChangeStage = false;
		}

		DestroyBlockBreakerBoard();
		// IsChangeStage also becomes isShowAd, so restarting the same stage from pause passes
		// false for the ad flag.
		SetBlockBreakBoard(stageId, IsChangeStage);
	}

	protected override IEnumerator NextTurnCoroutine()
	{
		// IsFirstTurn, set true by each SetBlockBreakBoard, decides whether this run sets up the
		// only turn or ends the game.
		if (IsFirstTurn)
		{
			IsFirstTurn = false;

			player.AddBall(ballToAddCount);
			EventManager.Get.SendGameEvent(GameEventType.InGame_Start_Turn);

			RemovePickable();
			CreateLine();

			MoveGrid();

			yield return new WaitForSeconds(0.5f);

			CreateSpaceShip();
			
			totalPoint += nowTurnPoint;
			ballToAddCount = 0;
			breakCell = 0;
			nowTurnPoint = 0;
			isGamePlay = true;

			yield return null;
			yield break;
		}

		yield return new WaitForSeconds(0.5f);
		// Adds the points scored in the one playable turn before the total is reported and shown.
		totalPoint += nowTurnPoint;
		GPGSManager.Get.ReportOneShotScore("ONESHOT_LEADERBOARD_ID", totalPoint);

		if (WarningEffect)
		{
			Destroy(WarningEffect.gameObject);
		}
		//점수 집계 & 결과팝업 부분
		isGamePlay = false;
        player.GameOver();

		EventManager.Get.SendGameEvent(GameEventType.ResultSuccess);

		CFireBaseManager.Get._OneShotPlayCount++;
		PlayerPrefs.SetInt("OneShotPlayCount", CFireBaseManager.Get._OneShotPlayCount);
		CFireBaseManager.Get._StageEndTime = System.DateTime.Now.ToString("dd-HH-mm-ss");
		CFireBaseManager.Get.EventAnalyticOneshotPlay(CFireBaseManager.Get._OneShotPlayCount, dbStage.number, totalPoint, CFireBaseManager.Get._StageStartTime, CFireBaseManager.Get._StageEndTime,
			CFireBaseManager.Get._logUseBreaker, CFireBaseManager.Get._logUseAddBall);
		UIPopupManager.Get.Show("UI_Stage_OneShot_Reslult", totalPoint, GPGSManager.Get.GetPlayerPrefsScore("ONESHOT_LEADERBOARD_ID"));
	}

}
