using UnityEngine;

/// <summary>
/// The add-ball pickup (Ball_Add). The first ball that touches it sends AddBall with its transform
/// and hides it; the board adds the ball and removes the pickup at the next turn.
/// </summary>
public class AddBall : MonoBehaviour, IHitableByBall
{
    private CellType hitableType;
    private bool isHit;

    public CellType GetHitableType()
    {
        return hitableType;
    }

    public int GetCount()
    {
        return 0;
    }

    public void SetHitableType(CellType hitableType)
    {
        this.hitableType = hitableType;
        isHit = false;
    }

    public void Hit(int count)
    {
        if (isHit)
            return;

        isHit = true;
        EventManager.Get.SendGameEvent(GameEventType.AddBall, transform);
        Utility.SetVisible(transform, false);
    }

    public bool isCellGroup(CellGroup cellGroup)
    {
        return cellGroup == CellGroup.AddBall;
    }
}
