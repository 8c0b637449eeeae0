using System;
using UnityEngine;

/// <summary>
/// Regular stage screen: shows the play popup and creates its own stage board; args[0] is the
/// stage number for both.
/// </summary>
public class ScreenStagePlay : IScreenElement
{
    private BallVader_Stage_Board blockBreakBoard;

    public ScreenStagePlay()
    {
        uiName = "UI_Play";
        screenElement = ScreenElement.ScreenStagePlay;
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        uipopup = UIPopupManager.Get.Show(uiName, screenElement.ToString(), Convert.ToInt32(args[0]));

        blockBreakBoard = new GameObject("BlockBreakBoard").AddComponent<BallVader_Stage_Board>();
        blockBreakBoard.SetBlockBreakBoard(Convert.ToInt32(args[0]));
    }

    protected override void OnClose()
    {
        base.OnClose();

        uipopup.Close();

        // The board is torn down before its GameObject is destroyed.
        blockBreakBoard.DestroyBlockBreakerBoard();
        UnityEngine.Object.Destroy(blockBreakBoard.gameObject);
    }
}
