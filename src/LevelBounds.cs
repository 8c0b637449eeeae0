/*
 * Holds scene references to the level's edge transforms, wall colliders and line; StagePosManager
 * moves the four edges to match the UI layout.
 */
using UnityEngine;

public class LevelBounds : MonoBehaviour
{
	public Transform Top;
	public Transform Bottom;
	public Transform Left;
	public Transform Right;
	public Transform Line;
	public BoxCollider2D WallTop;
	public BoxCollider2D WallBottom;
	public BoxCollider2D WallLeft;
	public BoxCollider2D WallRight;

	public BoxCollider LineBoxColider;
}
