/*
 * A stage-play screen that, on enter, shows the UI_Play popup and builds a board object, both from
 * the number in args[0]. On close it removes both.
 */
using System;
using UnityEngine;

public class ScreenOneShot : IScreenElement
{
    private BallVader_OntShot_Board blockBreakBoard;

    public ScreenOneShot()
    {
        uiName = "UI_Play";
        screenElement = ScreenElement.ScreenStagePlay;
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        // args[0] must convert to an int, because Convert.ToInt32 throws on non-numeric text.
        uipopup = UIPopupManager.Get.Show(uiName, screenElement.ToString(), Convert.ToInt32(args[0]));

        blockBreakBoard = new GameObject( "BlockBreakBoard").AddComponent<BallVader_OntShot_Board>();
        blockBreakBoard.SetBlockBreakBoard(Convert.ToInt32(args[0]), true);
    }

    protected override bool OnBack()
    {
        return base.OnBack();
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
