/*
 * Rescales the GameManager's default play-area positions to the current screen by comparing the
 * line rect's world size with a fixed reference size, and snaps the LevelBounds edges to the UI
 * wall rects. Nothing changes when GameManager.Get is null, and a null levelBounds only skips the
 * edge moves.
 */
using System;
using UnityEngine;



public class StagePosManager : MonoBehaviour
{
	public RectTransform line;
	public RectTransform center;

	public RectTransform wallTop;
	public RectTransform wallBottom;
	public RectTransform wallLeft;
	public RectTransform wallRight;

	public RectTransform playerPosY;
	public RectTransform LinePosX;
	public RectTransform LinePosY;
	public RectTransform playerPosXMin;
	public RectTransform playerPosXMax;

	public void UpdateData (LevelBounds levelBounds)
	{
		if (GameManager.Get != null)
		{
			if (levelBounds != null)
			{
				GameManager.Get.PlayerPosY = levelBounds.Bottom.position.y - 0.15f;
			}
			// The reference world size of the line rect. Scaler is actual/reference per
			// axis, so a width of 10.2379 gives scaler.x 1.2.
			Vector2 referenceSize = new Vector2 (8.531577f, 10.32317f);
			Vector2 scaler = Vector2.Scale (line.rect.size, line.lossyScale);
			scaler.x /= referenceSize.x;
			scaler.y /= referenceSize.y;

			// Rounded to two decimals; for a line height of 11.355487, scaler.y is 1.1, so a
			// default of -4 becomes -4.4.
			GameManager.Get.PlayerPosY = (float)Math.Round (GameManager.Get.DefPlayerPosY * scaler.y, 2);

			GameManager.Get.Player_X_Position_Min = GameManager.Get.DefPlayer_X_Position_Min * scaler.x;
			GameManager.Get.Player_X_Position_Max = GameManager.Get.DefPlayer_X_Position_Max * scaler.x;
			GameManager.Get.Line_X_Position = GameManager.Get.DefLine_X_Position * scaler.x;
			GameManager.Get.Line_Y_Position = GameManager.Get.DefLine_Y_Position * scaler.y;
			GameManager.Get.Block_Distance = GameManager.Get.DefBlock_Distance * scaler.x;
			if (levelBounds != null)
			{
				// Each edge takes only the matching axis from its UI wall rect and keeps its other
				// coordinates, so Top and Bottom move vertically and Left and Right horizontally.
				Vector3 newPos = levelBounds.Top.position;
				newPos.y = wallTop.position.y;
				levelBounds.Top.position = newPos;

				newPos = levelBounds.Bottom.position;
				newPos.y = wallBottom.position.y;
				levelBounds.Bottom.position = newPos;

				newPos = levelBounds.Left.position;
				newPos.x = wallLeft.position.x;
				levelBounds.Left.position = newPos;

				newPos = levelBounds.Right.position;
				newPos.x = wallRight.position.x;
				levelBounds.Right.position = newPos;
			}

			GameManager.Get.ScreenScalePercentX = scaler.x;
			GameManager.Get.ScreenScalePercentY = scaler.y;
		}
	}
}
