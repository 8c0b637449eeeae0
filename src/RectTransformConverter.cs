/*
 * Draws an editor gizmo cube at a RectTransform's world position in the chosen color, then sets
 * the gizmo color back to white.
 */
using UnityEngine;
using UnityEngine.UI;


public class RectTransformConverter : MonoBehaviour
{
	public RectTransform rectTransform;
	public Vector3 cubeSize = new Vector3 (0.1f, 0.1f, 0.1f);

	public float worldPosX;
	public float worldPosY;

	public Color gizmosColor;


	public void OnDrawGizmos ()
	{
		Gizmos.color = gizmosColor;
		Gizmos.DrawCube (rectTransform.position, cubeSize);
		Gizmos.color = Color.white;
	}

}
