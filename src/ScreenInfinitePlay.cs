/*
 * Entering shows the play popup and builds a new infinite board GameObject, and closing tears both
 * down.
 */
using UnityEngine;
using System;

public class ScreenInfinitePlay : IScreenElement {

	BallVader_Infinite_Board blockBreakBoard;

	public ScreenInfinitePlay ()
	{
		uiName = "UI_Play";
		screenElement = ScreenElement.ScreenInfinitePlay;
	}

	protected override void OnEnter ()
	{
		base.OnEnter ();
		uipopup = UIPopupManager.Get.Show (uiName,screenElement.ToString());

		blockBreakBoard = new GameObject ("BlockBreakBoard").AddComponent<BallVader_Infinite_Board> ();
		// The first screen argument is converted to an integer for board setup.
		blockBreakBoard.SetBlockBreakBoard (Convert.ToInt32 (args [0]), true);
	}

	protected override bool OnBack ()
	{
		return base.OnBack ();
	}

	protected override void OnClose ()
	{
		base.OnClose ();
		uipopup.Close ();

		// The board cleans up before its GameObject is destroyed.
		blockBreakBoard.DestroyBlockBreakerBoard();
		UnityEngine.Object.Destroy(blockBreakBoard.gameObject);
	}
}
