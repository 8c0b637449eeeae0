/*
 * Moves a bullet along its local down axis each physics step and destroys it when a circle cast
 * finds a wall or bottom wall ahead. A ball calls HitBall to use it up once, which also spawns a
 * hit effect. While enabled it listens to the event manager and destroys itself on result success,
 * either breaker event or screen clear.
 */
using UnityEngine;

public class Bullet : MonoBehaviour, IEventListener
{
    private static Bullet instance = null;

    private bool isHit = false;
    private float Speed;
    private Transform mTransform = null;
    private float Size;


    /// <summary>
    /// Returns the bullet whose Awake ran last, so with several bullets alive only the newest one
    /// is reachable here.
    /// </summary>
    public static Bullet Get
    {
        get
        {
            if (instance == null)
            {
                instance = new Bullet();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        mTransform = transform;
    }

    /// <summary>
    /// Speed is in world units per second and stays 0 until this is called, so a bullet that was
    /// never set does not move.
    /// </summary>
    public void SetBullet(float Speed)
    {
        isHit = false;
        this.Speed = Speed;
    }


    private void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so Speed 10 with a 0.02 s step
        // moves 0.2 units.
        mTransform.Translate(-mTransform.up.normalized * (Time.deltaTime * Speed), Space.World);
        int layerMask = GlobalValue.MaskBottomWall | GlobalValue.MaskWall;
        // The cast covers the distance of the next step, so a fast bullet cannot pass a wall.
        RaycastHit2D rayHit = Physics2D.CircleCast(mTransform.position, GameManager.Get.BulletSize,-mTransform.up.normalized, Time.deltaTime * Speed, layerMask);
        if(rayHit)
        {
            Destroy(gameObject);
        }
    }

    public bool HitBall()
    {
        // Only the first call returns true, so a caller counts each bullet once.
        if (!isHit)
        {
            isHit = true;
            Destroy(gameObject);
            // Destroy takes effect after the current frame, so mTransform.position still gives the
            // hit point here.
            Instantiate(ResourceLoader.Get.GetLoadResources("Bulleteffect"), mTransform.position, Quaternion.identity);
            return true;
        }
        return false;
    }

    
    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }
    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ResultSuccess:
            case GameEventType.BtnBreaker:
            case GameEventType.SpaceShip_Breaker:
            case GameEventType.ScreenClear:
                Destroy(gameObject);
                break;
        }
    }
}
