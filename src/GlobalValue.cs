/*
 * Resolves the project's named physics layers to layer indices once and caches them in static
 * properties, along with single-bit masks for the bottom wall, wall and hitable layers.
 * InitCommonLayerMaskField has to run before any of these are read, since until then every
 * property holds 0.
 */
using UnityEngine;

public class GlobalValue
{
    public static int LayerBottomWall { get; protected set; }
    public static int LayerHitable { get; protected set; }
    public static int LayerPickable { get; protected set; }
    public static int LayerBallAdd { get; protected set; }
    public static int LayerBullet { get; protected set; }
    public static int LayerWall { get; protected set; }
    public static int LayerSpaceShip { get; protected set; }
    public static int LayerInputArea { get; protected set; }

    public static int MaskBottomWall { get; protected set; }
    public static int MaskWall { get; protected set; }
    public static int MaskHitable { get; protected set; }

    /// <summary>
    /// Each mask is 1 shifted left by its layer index, so a Wall layer at index 9 gives MaskWall
    /// 512.
    /// </summary>
    public static void InitCommonLayerMaskField()
    {
        // LayerMask.NameToLayer returns -1 when no layer has the enum member's name.
        LayerBottomWall = LayerMask.NameToLayer(ELayerName.BottomWall.ToString());
        LayerHitable = LayerMask.NameToLayer(ELayerName.Hitable.ToString());
        LayerPickable = LayerMask.NameToLayer(ELayerName.Pickable.ToString());
        LayerBallAdd = LayerMask.NameToLayer(ELayerName.BallAdd.ToString());
        LayerBullet = LayerMask.NameToLayer(ELayerName.Bullet.ToString());
        LayerWall = LayerMask.NameToLayer(ELayerName.Wall.ToString());
        LayerSpaceShip = LayerMask.NameToLayer(ELayerName.SpaceShip.ToString());
        LayerInputArea = LayerMask.NameToLayer(ELayerName.InputArea.ToString());

        MaskBottomWall = 1 << LayerBottomWall;
        MaskWall = 1 << LayerWall;
        MaskHitable = 1 << LayerHitable;
    }
}
