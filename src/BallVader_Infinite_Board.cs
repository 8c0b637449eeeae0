/*
 * Runs an endless mode on top of the stage board. Each turn it picks a random row from the stage
 * map, stamps it with the current TurnCount and grades that grow with the turn, and places it at
 * row 0. NextTurnCoroutine either ends the run when CheckLose holds or moves the turn forward: it
 * adds balls, spawns and shifts the line, may spawn a space ship, updates the danger effect and
 * regrades every cell on the board. A reset replay, marked by isResetBall, repeats a turn without
 * counting it or adding a line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallVader_Infinite_Board : BallVader_Stage_Board
{
	protected int TurnCount = 1;

	public override void SetBlockBreakBoard(int stageIdx, bool isShowAd = true)
	{
		// The run starts at 0 and the stageIdx argument is ignored; the infinite stage number from
		// TableStage is used instead.
		TurnCount = 0;
		int StageIdx = TableStage.Get.GetInfiniteStageNumber();
		base.SetBlockBreakBoard(StageIdx, isShowAd);
		CFireBaseManager.Get._InfiniteCount = PlayerPrefs.GetInt("InfiniteCount",0);
		EventManager.Get.SendGameEvent(GameEventType.UIBestTurn, GPGSManager.Get.GetPlayerPrefsScore("INFINITE_LEADERBOARD_ID"));
	}

	// 다음턴 세팅
	protected override void CreateBlocks()
	{
		StartCoroutine("NextTurnCoroutine");
	}

	// 턴 생성
	protected override void CreateLine()
	{
		// Any row of the stage map may come up each turn, so rows repeat in no fixed order.
		stageLine = UnityEngine.Random.Range(0, stageInfoMap.Count);

		if (stageLine < 0)
		{
			return;
		}

		StageProperty stageProperty;

		for (int i = 0; i < GameManager.Get.numberOfColumn; ++i)
		{
			// StageProperty is a reference type, since it is null-checked and its fields are set
			// through it, so these writes change the shared entry that every later use of it
			// reads.
			stageProperty = stageInfoProperty[stageInfoMap[stageLine][i]];

			stageProperty.count = TurnCount;
			SetInfiniteGrade(ref stageProperty);

			if (stageProperty.cellType == CellType.None)
			{
				continue;
			}
			else if (stageProperty.cellType <= CellType.Invader_Small)
			{
				CreateInvader(stageProperty, i, 0);
			}
			else if (stageProperty.cellType <= CellType.Brick_Triangle270_Steel)
			{
				CreateBrick(stageProperty, i, 0);
			}
			else if (stageProperty.cellType == CellType.Ball_Add)
			{
				CreateAddBall (i, 0);
			}
			else
			{
				CreatePickable(stageProperty.cellType, i, 0);
			}
		}
	}

	private void SetInfiniteGrade(ref StageProperty stageProperty)
	{
		if (stageProperty != null)
		{
			//무한 스테이지에서 
			//0 ~ 4턴까지 순서대로 2레벨부터의 브릭 or 인베이더가 생성  
			//그 이후로 계산식에 따라 레벨이 지정되어 나온다.
			if (TurnCount < 5)
			{
				for (int i = 0; i < stageProperty.grade.Length; ++i)
				{
					stageProperty.grade[i] = (2 + i);
				}
			}
			else
			{
				for (int i = 0; i < stageProperty.grade.Length; ++i)
				{
					if (i == stageProperty.grade.Length - 1)
					{
						stageProperty.grade[i] = TurnCount;
					}
					else
					{
						// Integer division spreads grades from low to the turn count; at TurnCount
						// 10 with three grades this gives 10*1/3+1 = 4, then 20/3+1 = 7, then 10.
						// Before turn 5 three grades are fixed at 2, 3 and 4.
						stageProperty.grade[i] = (TurnCount * (i + 1) / stageProperty.grade.Length) + 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// 턴 내부 로직 관리
	/// </summary>
	protected override IEnumerator NextTurnCoroutine()
    {
        // The loss check runs before the turn moves on, so a losing board ends the run instead of
        // getting a new line.
        if (CheckLose(2.25f))
		{
			MoveGrid();
			yield return new WaitForSeconds(0.6f);

			isGamePlay = false;
			// The reset offer is shown only once per run, since isReset is cleared here, and only
			// while a reset item is held.
			if (GameManager.Get.ItemValue("Item_Reset") > 0 && isReset)
			{
				isReset = false;
				UIPopupManager.Get.Show("UI_ResetLastTurn", isContinue);
			}
			else
			{
				CFireBaseManager.Get._InfiniteCount++;
				PlayerPrefs.SetInt("InfiniteCount", CFireBaseManager.Get._InfiniteCount);
				// The number of turns survived is the score sent to the leaderboard.
				GPGSManager.Get.ReportInfiniteScore("INFINITE_LEADERBOARD_ID", TurnCount);
				isGamePlay = false;
				EventManager.Get.SendGameEvent(GameEventType.ResultFailed);
				UIPopupManager.Get.Show("UI_Stage_OneShot_Reslult", TurnCount, GPGSManager.Get.GetPlayerPrefsScore("INFINITE_LEADERBOARD_ID"));
				CFireBaseManager.Get._StageEndTime = System.DateTime.Now.ToString("dd-HH-mm-ss");
				CFireBaseManager.Get.EventAnalyticInfinitePlay(TurnCount, CFireBaseManager.Get._StageStartTime, CFireBaseManager.Get._StageEndTime, CFireBaseManager.Get._logUseBreaker, CFireBaseManager.Get._logUseAddBall,
					CFireBaseManager.Get._logHaveBreaker, CFireBaseManager.Get._logHaveAddBall, CFireBaseManager.Get._logHaveReset);
			}
		}
        else
        {
	        if (!isResetBall)
	        {
				++TurnCount; //리셋이 아닐경우에만 턴을 순환 시킨다
			}
			
            EventManager.Get.SendGameEvent(GameEventType.UITurn, TurnCount);
			player.AddBall(ballToAddCount);

			EventManager.Get.SendGameEvent(GameEventType.InGame_Start_Turn);

            RemovePickable();

	        //리셋이 아닐경우에만 턴 생성
	        if (!isResetBall)
	        {
		        CreateLine();
		        MoveGrid();
	        }

            // Cleared here so only the turn right after a reset is skipped.
            isResetBall = false;

			yield return new WaitForSeconds(0.5f);

            CreateSpaceShip();

			totalPoint += nowTurnPoint;
            ballToAddCount = 0;
            breakCell = 0;
            nowTurnPoint = 0;

            // Checked again after the new line comes down, to show the danger effect when the
            // board is now close to losing; the effect is made once and then only shown or hidden.
            if (CheckLose(2.25f))
            {
                if (WarningEffect == false)
                {
                    WarningEffect = Instantiate(ResourceLoader.Get.GetLoadResources("danger_Effect"));
                    EffectParticelScale effect = WarningEffect.GetComponent<EffectParticelScale>();
                    if (effect != null)
                    {
                        effect.SetScreenScale();
                    }
                }
                else
                {
                    Utility.SetVisible(WarningEffect, true);
                }
            }
            else if(WarningEffect != null)
            {
                Utility.SetVisible(WarningEffect, false);
			}
			isGamePlay = true;

			
			//다음턴 시작했을때 셀 이미지 변경
			foreach (Transform cell in cells)
			{
				Cell cell_item = cell.GetComponent<Cell>();
				if (cell_item != null && cell_item.stageCellProperty != null)
				{
					// Regrading existing cells each turn keeps their grades tied to the current
					// TurnCount, not to the turn they appeared.
					SetInfiniteGrade(ref cell_item.stageCellProperty);
					cell_item.SetPropertyImage();
				}
			}

		}
	}

	protected override void CreateSpaceShip()
	{
		int percentage = TableSettings.Get.Setting("Infinite_SpaceShip_Create_Percentage");
		int turnCycle = TableSettings.Get.Setting("Infinite_SpaceShip_Create_TrunCycle");

		int stagePercentage = UnityEngine.Random.Range(0, 100);

		// Range(0, 100) yields 0 to 99; a ship is allowed when the roll is below percentage,
		// then only on turns that are multiples of turnCycle.
		if (stagePercentage >= percentage)
		{
			return;
		}

		if (TurnCount % turnCycle != 0)
		{
			return;
		}

		SpaceShip spaceShipScript;
        // Half of the time the ship starts in the first column and otherwise in the last, both in
        // row 0; the bool passed to SetSpaceShip differs between the two sides.
        if (UnityEngine.Random.value <= 0.5f)
        {
            spaceShipScript = Instantiate (ResourceLoader.Get.GetLoadResources ("SpaceShip"), GetPositionFromModel (0, 0), Quaternion.identity).GetComponent<SpaceShip> ();
            spaceShipScript.SetSpaceShip (true);
        }
        else
        {
            spaceShipScript = Instantiate (ResourceLoader.Get.GetLoadResources ("SpaceShip"), GetPositionFromModel (GameManager.Get.numberOfColumn - 1, 0), Quaternion.identity).GetComponent<SpaceShip> ();
            spaceShipScript.SetSpaceShip (false);
        }

        spaceShipScript.SetInfinite ();
    }
}
