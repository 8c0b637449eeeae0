/*
 * An enemy cell that loses count when hit like a brick, moves when UpdateTime is called, and fires
 * bullets. Time types arm an attack when a countdown of seconds in Update runs out. Rotation types
 * turn their arm on each surviving hit and arm an attack when a hit countdown reaches zero. Arming
 * only triggers the Attack animation; the bullets and the end of the attack come back as events
 * carrying a transform, which each invader matches against its own. Turn events follow the brick
 * scheme: InGame_Start_Turn commits hits and destroys dead invaders, ResetLastTurn restores points
 * and arm rotation, and InGame_Start_EndTurn pauses Update.
 */
using UnityEngine;

public class CellInvader : MonoBehaviour, IHitableByBall, IEventListener, GenericEventListener<GameEventType, object[]>
{
    /// <summary>
    /// True from a turn start or an undo until InGame_Start_EndTurn; Update does nothing while it
    /// is false.
    /// </summary>
    private bool isTurn = false;
    private TextMesh number;
    private Animator animatorInvader;
    private Transform transformAttack;
    private SpriteRenderer[] spriteRendererEnergy;
    private ParticleSystem[] particleAttack;

    private int _count = 0;
    private CellType hitableType;

    /// <summary>
    /// Frame counter during an attack, reset by ShotEffectStart; its parity makes the energy
    /// sprites flicker.
    /// </summary>
    private int attackTick;
    /// <summary>
    /// Seconds left before a Time invader attacks, plus the full length used to work out the energy
    /// fill.
    /// </summary>
    private float timeMaxBullet;
    private float timeBullet;
    /// <summary>
    /// Hits left before a Rotation invader attacks; the max is a float so the fill ratio divides as
    /// a float.
    /// </summary>
    private float hitMaxBullet;
    private int hitBullet;
    /// <summary>
    /// isStun comes from an item and lasts until StunFinish, while isSpaceStun runs out after
    /// SpaceShip_Stun seconds. Either one pauses Update, and either one, like isAttack, stops
    /// Rotation hits from counting down.
    /// </summary>
    private bool isStun;
    private bool isSpaceStun;
    private bool isAttack;

    private bool isInvaderMove = false;
    private int hitCount = 0;
    /// <summary>
    /// Hits since the last turn start that turned the arm; the killing hit does not.
    /// </summary>
    private int rotateCount = 0;

    /// <summary>
    /// Seconds left of the space stun, counted down in Update.
    /// </summary>
    private float spaceShipStunTime;
    
    private StageProperty stageCellProperty;

    public int GetCount()
    {
        return _count;
    }
    
    private void Awake()
    {
        animatorInvader = Utility.GetComponent<Animator>(transform, "Vader");
        number = Utility.GetComponent<TextMesh>(transform, "Vader/base/Count");
        Utility.GetComponent<MeshRenderer>(transform, "Vader/base/Count").sortingOrder = 8;
        transformAttack = Utility.GetComponent<Transform>(transform, "Vader/base/attack");
        spriteRendererEnergy = new SpriteRenderer[2];
        particleAttack = new ParticleSystem[4];
        particleAttack[0] = Utility.GetComponent<ParticleSystem>(transform, "Vader/base/attack/arm_01/Effect_attack/Effect_1");
        particleAttack[1] = Utility.GetComponent<ParticleSystem>(transform, "Vader/base/attack/arm_01/Effect_attack/Effect_2");
        particleAttack[2] = Utility.GetComponent<ParticleSystem>(transform, "Vader/base/attack/arm_02/Effect_attack/Effect_1");
        particleAttack[3] = Utility.GetComponent<ParticleSystem>(transform, "Vader/base/attack/arm_02/Effect_attack/Effect_2");
        
        if (spriteRendererEnergy[0] != null)
        {
            spriteRendererEnergy[0].color = new Color(1, 1, 1, 0);
        }
        if (spriteRendererEnergy[1] != null)
        {
            spriteRendererEnergy[1].color = new Color(1, 1, 1, 0);
        }
        
        isInvaderMove = false;
        // Movement stays off for 1.5 seconds after Awake, and UpdateTime calls before then are
        // ignored.
        Invoke("InvaderMove", 1.5f);
    }

    void InvaderMove()
    {
        isInvaderMove = true;
    }

    /// <summary>
    /// Triggers the Stun animation. With useItem the stun waits for a StunFinish event; otherwise
    /// it ends by itself after SpaceShip_Stun seconds. The timer is reloaded for item stuns too,
    /// where Update never reads it.
    /// </summary>
    public void ItemBreaker(bool useItem)
    {
        spaceShipStunTime = TableSettings.Get.SpaceShip_Stun;
        isStun = useItem;
        isSpaceStun = !useItem;
        animatorInvader.SetTrigger("Stun");

        Instantiate(ResourceLoader.Get.GetLoadResources("st_Effect_02")).position = transform.position;
    }

    public void SetProperty(StageProperty stageCellProperty)
    {
        this.stageCellProperty = stageCellProperty;
    }

    public void SetCount(int count)
    {
        _count = count;
        number.text = _count.ToString();
    }

    /// <summary>
    /// Undo for the last turn: restores the points taken since the turn began, shows the invader
    /// again and lets Update run.
    /// </summary>
    private void ResetTurn()
    {
        animatorInvader.SetTrigger("Idle");
        isTurn = true;
        Utility.SetVisible(transform, true);
        SetCount(_count + hitCount);

        switch (hitableType)
        {
            case CellType.Invader_Rotation:
            case CellType.Invader_DualRotation:
                // Each hit but the killing one turned the arm by +Invader_Rotate, so the undo
                // turns it back by that much for each.
                transformAttack.localRotation *= Quaternion.Euler(0, 0, (-rotateCount * TableSettings.Get.Invader_Rotate));
                break;
        }

        hitCount = 0;
        rotateCount = 0;
    }

    /// <summary>
    /// At turn start, commits this turn's hits and rotations so ResetTurn can no longer undo them,
    /// destroys an invader left at zero or below, and lets Update run.
    /// </summary>
    private void RemoveCellInvader()
    {
        hitCount = 0;
        rotateCount = 0;

        // As with bricks, a count of zero or below is destroyed at turn start.
        if (_count <= 0)
        {
            Destroy(gameObject);
        }

        isTurn = true;
    }

    /// <summary>
    /// Unlike Cell.Hit there is no dead check, so further hits on a hidden invader still lower the
    /// count and add to hitCount, and ResetTurn gives all of them back.
    /// </summary>
    public void Hit(int count)
    {
        hitCount += count;
        SetCount(_count - count);

        if (_count <= 0)
        {
            Utility.SetVisible(transform, false);

            // The effect suffix counts from Invader_Time: Invader_Time gives die_m_01 and each
            // later enum value one higher, so the name depends on the invader types' order in the
            // enum.
            Instantiate(ResourceLoader.Get.GetLoadResources($"die_m_0{1 + (int)hitableType - (int)CellType.Invader_Time}"), transform.position, Quaternion.identity);

            EventManager.Get.SendGameEvent(GameEventType.DeleteCell, transform);
        }
        else
        {
            switch (hitableType)
            {
                case CellType.Invader_Time:
                case CellType.Invader_DualTime:
                    {
                        animatorInvader.SetTrigger("Hit");
                    }
                    break;

                case CellType.Invader_Rotation:
                case CellType.Invader_DualRotation:
                    {
                        // The arm turns on every surviving hit, even when the countdown below is
                        // skipped.
                        transformAttack.localRotation *= Quaternion.Euler(0, 0, TableSettings.Get.Invader_Rotate);
                        rotateCount++;

                        // While the invader is attacking or stunned, the bullet countdown is
                        // frozen.
                        if (isAttack || isStun || isSpaceStun)
                        {
                            return;
                        }

                        // Pre-decrement: with hitBullet at 3, the third hit reaches zero, arms the
                        // attack and reloads. A random reload picks 1 to the current count,
                        // because the int upper bound is exclusive.
                        if (--hitBullet == 0)
                        {
                            isAttack = true;
                            if (stageCellProperty == null)
                            {
                                hitMaxBullet = hitBullet = Random.Range(1, _count + 1);
                            }
                            else
                            {
                                hitMaxBullet = hitBullet = stageCellProperty.bulletCount;
                            }
                            animatorInvader.SetTrigger("Attack");
                        }
                        else
                        {
                            animatorInvader.SetTrigger("Hit");
                        }

                        // The fill shows progress toward the next attack: a max of 4 with 1 left
                        // gives 0.75 alpha, and right after a reload it is 0.
                        if (spriteRendererEnergy[0] != null)
                        {
                            spriteRendererEnergy[0].color = new Color(1, 1, 1, (hitMaxBullet - hitBullet) / hitMaxBullet);
                        }
                        if (spriteRendererEnergy[1] != null)
                        {
                            spriteRendererEnergy[1].color = new Color(1, 1, 1, (hitMaxBullet - hitBullet) / hitMaxBullet);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the first countdown for the type, so SetProperty must come first, and for Rotation
    /// types so must SetCount. A random hit countdown is drawn from 1 to the count at this moment,
    /// and a count of 0 gives 1.
    /// </summary>
    public void SetHitableType(CellType hitableType)
    {
        this.hitableType = hitableType;

        switch (hitableType)
        {
            case CellType.Invader_Time:
            case CellType.Invader_DualTime:
                {
                    if (stageCellProperty == null)
                    {
                        // The float overload includes both ends, so the delay is 5 to 10 seconds.
                        timeMaxBullet = timeBullet = Random.Range(5.0f, 10.0f);
                    }
                    else
                    {
                        timeMaxBullet = timeBullet = stageCellProperty.bulletTime;
                    }
                }
                break;
            case CellType.Invader_Rotation:
            case CellType.Invader_DualRotation:
                {
                    if (stageCellProperty == null)
                    {
                        hitMaxBullet = hitBullet = Random.Range(1, _count + 1);
                    }
                    else
                    {
                        hitMaxBullet = hitBullet = stageCellProperty.bulletCount;
                    }
                }
                break;
        }
    }

    public CellType GetHitableType()
    {
        return hitableType;
    }

    /// <summary>
    /// Invaders answer only to the Invader group.
    /// </summary>
    public bool isCellGroup(CellGroup cellGroup)
    {
        return cellGroup == CellGroup.Invader;
    }

    /// <summary>
    /// Moves in world space along Direction at Invader_Move_Speed per second, scaled by the frame
    /// time; the caller supplies the direction each frame.
    /// </summary>
    public void UpdateTime(Vector3 Direction)
    {
        if(isInvaderMove)
        {
            transform.Translate(Direction * Time.deltaTime * TableSettings.Get.Invader_Move_Speed, Space.World);
        }
    }

    /// <summary>
    /// Runs only between a turn start and InGame_Start_EndTurn, and not under an item stun. A space
    /// stun is counted down first and blocks all attack logic until it ends.
    /// </summary>
    private void Update()
    {
        if (!isTurn || isStun)
        {
            return;
        }

        if (isSpaceStun)
        {
            // Clamped at zero so the exact equality check below can fire.
            spaceShipStunTime = Mathf.Max(0, spaceShipStunTime - Time.deltaTime);
            if (spaceShipStunTime == 0)
            {
                isSpaceStun = false;
                animatorInvader.SetTrigger("Idle");
            }
            return;
        }

        // While attacking, the energy sprites switch between 0.8 and full alpha every frame until
        // ShotEffectEnd clears isAttack.
        if (isAttack)
        {
            attackTick ++;

            if (spriteRendererEnergy[0] != null)
            {
                spriteRendererEnergy[0].color = new Color(1, 1, 1, (attackTick % 2 == 0) ? 0.8f : 1);
            }
            if (spriteRendererEnergy[1] != null)
            {
                spriteRendererEnergy[1].color = new Color(1, 1, 1, (attackTick % 2 == 0) ? 0.8f : 1);
            }
        }
        else
        {
            // Rotation types have no timer; only Time types count down here.
            switch (hitableType)
            {
                case CellType.Invader_Time:
                case CellType.Invader_DualTime:
                    {
                        // Clamped like the stun timer. At zero the attack arms and the timer
                        // reloads at once, so the fill drops back to 0.
                        timeBullet = Mathf.Max(0, timeBullet - Time.deltaTime);
                        if (timeBullet == 0)
                        {
                            isAttack = true;
                            if (stageCellProperty == null)
                            {
                                timeMaxBullet = timeBullet = Random.Range(5.0f, 10.0f);
                            }
                            else
                            {
                                timeMaxBullet = timeBullet = stageCellProperty.bulletTime;
                            }
                            animatorInvader.SetTrigger("Attack");
                        }

                        if (spriteRendererEnergy[0] != null)
                        {
                            spriteRendererEnergy[0].color = new Color(1, 1, 1, (timeMaxBullet - timeBullet) / timeMaxBullet);
                        }
                        if (spriteRendererEnergy[1] != null)
                        {
                            spriteRendererEnergy[1].color = new Color(1, 1, 1, (timeMaxBullet - timeBullet) / timeMaxBullet);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Picks one of five bullet kinds with equal chance, each with a speed band one fifth of
    /// BallMoveSpeed wide. With BallMoveSpeed 10 the band is 2: Bullet_T flies at 8 to 10, Bullet_M
    /// at 4 to 6, and Bullet_XX at 1 to 2.
    /// </summary>
    private void CreateBullet(Vector3 vecPosition, Quaternion quaternionRotate)
    {
        string name = string.Empty;
        float speed = 0;
        float divideSpeed = TableSettings.Get.BallMoveSpeed / 5;
        switch (Random.Range(0, 5))
        {
            case 0:
                name = "Bullet_T";
                speed = Random.Range(divideSpeed * 4, divideSpeed * 5);
                break;
            case 1:
                name = "Bullet_S";
                speed = Random.Range(divideSpeed * 3, divideSpeed * 4);
                break;
            case 2:
                name = "Bullet_M";
                speed = Random.Range(divideSpeed * 2, divideSpeed * 3);
                break;
            case 3:
                name = "Bullet_X";
                speed = Random.Range(divideSpeed * 1, divideSpeed * 2);
                break;
            case 4:
                name = "Bullet_XX";
                speed = Random.Range(1, divideSpeed);
                break;
        }
        // The bullet takes the arm's local rotation, so the turning from Rotation hits sets its
        // aim.
        Bullet bullet = Instantiate(ResourceLoader.Get.GetLoadResources(name), vecPosition, quaternionRotate).GetComponent<Bullet>();
        bullet.SetBullet(speed);

        // Every arm effect plays for each bullet; missing effects are skipped.
        for (int i = 0; i < particleAttack.Length; i ++)
        {
            if (particleAttack[i] != null)
            {
                particleAttack[i].Play();
            }
        }
    }

    /// <summary>
    /// Left and right shots start 0.3 units to either side of the invader, and the two-argument
    /// Vector3 sets z to 0.
    /// </summary>
    private void ShotLeftBullet()
    {
        CreateBullet(new Vector3(transform.position.x - 0.3f, this.transform.position.y), transformAttack.localRotation);
    }

    private void ShotRightBullet()
    {
        CreateBullet(new Vector3(transform.position.x + 0.3f, this.transform.position.y), transformAttack.localRotation);
    }

    private void ShotCenterBullet()
    {
        CreateBullet(this.transform.position, transformAttack.localRotation);
    }

    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    /// <summary>
    /// The shot and effect events reach every listener, so each case compares args[0] with this
    /// transform and only the invader that sent the event acts.
    /// </summary>
    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ResultSuccess:
                Destroy(gameObject);
                break;

            case GameEventType.ShotInvaderCenterBullet:
                {
                    if (args[0] as Transform == transform)
                    {
                        ShotCenterBullet();
                    }
                }
                break;

            case GameEventType.ShotInvaderLeftBullet:
                {
                    if (args[0] as Transform == transform)
                    {
                        ShotLeftBullet();
                    }
                }
                break;

            case GameEventType.ShotInvaderRightBullet:
                {
                    if (args[0] as Transform == transform)
                    {
                        ShotRightBullet();
                    }
                }
                break;

            case GameEventType.ShotEffectEnd:
                {
                    if (args[0] as Transform == transform)
                    {
                        isAttack = false;
                    }
                }
                break;

            case GameEventType.ShotEffectStart:
                {
                    if (args[0] as Transform == transform)
                    {
                        attackTick = 0;
                    }
                }
                break;

            // This event is not filtered by transform, so one StunFinish ends the item stun of
            // every stunned invader.
            case GameEventType.StunFinish:
                {
                    if (isStun)
                    {
                        isStun = false;
                        animatorInvader.SetTrigger("Idle");
                    }
                }
                break;

            case GameEventType.InGame_Start_Turn:
                {
                    RemoveCellInvader();
                }
                break;

            case GameEventType.InGame_Start_EndTurn:
                {
                    isTurn = false;
                }
                break;

            case GameEventType.ResetLastTurn:
                {
                    ResetTurn();
                }
                break;
        }
    }
}
