/*
 * Forwards each public method as one shot, effect or spaceship event, passing the parent transform
 * and keeping no state. CellInvader acts on these only when that parent is the invader's own
 * object, so this component must sit on a direct child of it.
 */
using UnityEngine;

public class InvaderAttack : MonoBehaviour
{
    public void ShotLeftBullet()
    {
        EventManager.Get.SendGameEvent(GameEventType.ShotInvaderLeftBullet, transform.parent);
    }

    public void ShotRightBullet()
    {
        EventManager.Get.SendGameEvent(GameEventType.ShotInvaderRightBullet, transform.parent);
    }

    public void ShotCenterBullet()
    {
        EventManager.Get.SendGameEvent(GameEventType.ShotInvaderCenterBullet, transform.parent);
    }

    public void StartEffectAlpha()
    {
        EventManager.Get.SendGameEvent(GameEventType.ShotEffectStart, transform.parent);
    }

    public void EndEffectAlpha()
    {
        EventManager.Get.SendGameEvent(GameEventType.ShotEffectEnd, transform.parent);
    }

    public void SpaceShipOn()
    {
        EventManager.Get.SendGameEvent(GameEventType.SpaceShipOn, transform.parent);
    }

    public void SpaceShipOFF()
    {
        EventManager.Get.SendGameEvent(GameEventType.SpaceShipOff, transform.parent);
    }
}
