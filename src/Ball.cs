/*
 * Moves a fired ball in 2D by casting a circle ahead of it along its local up axis each physics
 * step, then reacts to whatever it would touch, chosen by the collider's layer: it lands on the
 * bottom wall, bounces off cells, walls and space ships, triggers pickups, and ends or splits on
 * bullets. moveDistance is worked out in FixedUpdate and then used by MoveBall and
 * RandomDirection. hitTransform stops a hit from being handled on two steps in a row. timer counts
 * time spent moving freely, and ChangeDirection reads it to spot a ball stuck bouncing. Nothing
 * moves until SetFire sets isMoveBall.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] spriteBall = new SpriteRenderer[3];
    private BallState ballState;

    private float moveDistance;
    private float timer;
    private bool isMoveBall;
    private Transform hitTransform;
    private Transform mTransform;
    /// <summary>
    /// Downward nudge added to a reflection once the ball counts as stuck, so it cannot keep
    /// bouncing along the same line.
    /// </summary>
    private Vector3 baseOffsetDirection = Vector3.down * 0.1f;
    public ParticleSystem testParticle;

    public float Direction_Y
    {
        // Reads the y part of the up vector, which is the direction of travel; it is positive
        // while the ball heads up.
        get
        {
            return transform.up.y;
        }
    }

    private void Awake()
    {
        mTransform = transform;

		// Looks up each renderer by the name of BallState values 0, 1 and 2, so child names must
		// match those enum names.
		for (int i = 0; i < 3; i++)
		{
			spriteBall[i] = Utility.GetComponent<SpriteRenderer> (mTransform, ((BallState)i).ToString ());
		}
    }

    /// <summary>
    /// 파이어볼을 플레이어에서 발사
    /// </summary>
    /// <param name="ballState"> 보유한 공 상태</param>
    /// <param name="position"> 포지션 값</param>
    /// <param name="direction"> 방향 값</param>
    public void SetFire(BallState ballState, Vector3 position, Vector3 direction)
    {
		isMoveBall = true;
		this.ballState = ballState;

		gameObject.SetActive (true);
        mTransform.position = position;
        // direction holds Euler angles, not a vector; the z angle sets which way the ball's up
        // axis, and so its travel, points.
        mTransform.eulerAngles = direction;

		// Restarts stuck detection for each new shot.
		timer = 0f;

        StateBall();
    }

	public void DivisionBall()
	{
		ballState = BallState.DivisionBall;
		StateBall ();
	}

	public void ShieldBall()
	{
		ballState = BallState.ShieldBall;
		StateBall ();
	}

    private void StateBall()
    {
        for (int i = 0; i < spriteBall.Length; i++)
        {
            if (spriteBall[i].name.Equals(ballState.ToString()))
            {
                Utility.SetVisible(spriteBall[i].transform, true);
            }
            else
            {
                Utility.SetVisible(spriteBall[i].transform, false);
            }
        }
    }

    /// <summary>
    /// 날아가는 것 중지
    /// </summary>
    public void OnDownBall()
    {
        isMoveBall = false;
    }

    private void FixedUpdate()
    {
        if (!isMoveBall)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this is the distance for
        // one physics step.
        moveDistance = TableSettings.Get.BallMoveSpeed * Time.deltaTime;
        // The cast radius is 0.1 times the x scale, matching the gizmo sphere at scale 1; the mask
        // -1 - (1 << 8) covers every layer except layer 8.
        RaycastHit2D hit = Physics2D.CircleCast(mTransform.position, 0.1f * mTransform.localScale.x, mTransform.up.normalized, moveDistance, -1 - (1 << 8));
        // Right after a handled hit hitTransform is set, so the next step goes to MoveBall and
        // moves the ball even if the cast still touches something; MoveBall then clears it.
        if (hit.collider != null && hitTransform == null)
        {
            hitTransform = hit.collider.transform;
            if (hit.collider.gameObject.layer == GlobalValue.LayerBottomWall)
            {
                // Stops the centre 0.1 short of the contact point instead of overlapping the wall.
                float d = Vector3.Distance(mTransform.position, hit.point) - 0.1f;
                mTransform.Translate(transform.up * d, Space.World);
                isMoveBall = false;
                EventManager.Get.SendGameEvent(GameEventType.BottomWallHit, mTransform);
            }
            else if (hit.collider.gameObject.layer == GlobalValue.LayerHitable)
            {
                IHitableByBall hitable = hit.collider.GetComponent<IHitableByBall>();
                if (hitable != null)
                {
                    hitable.Hit(1);
                    if (hitable.isCellGroup(CellGroup.Invader))
                    {
						GameObject hitEffect = ObjectPoolManager.Instance.InvaderHitBallEffect.PopObject();
						hitEffect.transform.position = hit.point;
						// The effect is placed at the contact point before the ball is pulled back
						// to it and reflected.
						ChangeDirection(hit, true);
                    }
                    else
                    {
						ChangeDirection(hit, false);
                    }
                    SoundManager.Get.PlaySFX("BrickHitBallEffect");
				}
                // Only cell hits reset the timer, so a ball that keeps bouncing between walls
                // without touching a cell builds up time until ChangeDirection treats it as stuck.
                timer = 0f;
            }
            else if (hit.collider.gameObject.layer == GlobalValue.LayerPickable || hit.collider.gameObject.layer == GlobalValue.LayerBallAdd)
            {
                IHitableByBall hitable = hit.collider.GetComponent<IHitableByBall>();
                if (hitable != null)
                {
                    hitable.Hit(1);
                    if (hitable.GetHitableType() == CellType.Pickable_Fountain)
                    {
                        RandomDirection();
                    }
                }
            }
            else if (hit.collider.gameObject.layer == GlobalValue.LayerBullet)
            {
                // The ball stops before the bullet is asked, so it also stays stopped when HitBall
                // returns false.
                isMoveBall = false;
                Bullet bullet = hit.collider.GetComponent<Bullet>();
                if (bullet != null && bullet.HitBall())
                {
                    // A normal ball is removed, a division ball raises the split event, and a
                    // shield ball is treated like a ball that has landed.
                    switch (ballState)
                    {
                        case BallState.NormalBall:
                            EventManager.Get.SendGameEvent(GameEventType.DeleteBall, mTransform);
							Instantiate(ResourceLoader.Get.GetLoadResources("BulletHitBallEffect")).position = hit.point;
                            break;
                        case BallState.DivisionBall:
                            EventManager.Get.SendGameEvent(GameEventType.DivisionBall, mTransform);
							Instantiate(ResourceLoader.Get.GetLoadResources("BulletHitBallEffect_red")).position = hit.point;
                            break;
                        case BallState.ShieldBall:
							Instantiate(ResourceLoader.Get.GetLoadResources("BulletHitBallEffect_yellow")).position = hit.point;
							EventManager.Get.SendGameEvent(GameEventType.BottomWallHit, mTransform);
                            break;
                    }
                }
            }
            else if (hit.collider.gameObject.layer == GlobalValue.LayerWall)
            {
                ChangeDirection(hit, true);
            }
            else if (hit.collider.gameObject.layer == GlobalValue.LayerSpaceShip)
            {
                SpaceShip spaceShip = hit.collider.GetComponent<SpaceShip>();
                // A ship that does not take the hit lets the ball fly on through it.
                if (spaceShip != null && spaceShip.Hit())
                {
					Instantiate(ResourceLoader.Get.GetLoadResources("InvaderHitBallEffect")).position = hit.point;
                    ChangeDirection(hit, true);
                }
                else
                {
                    MoveBall();
                }
            }
        }

        else
        {
            MoveBall();
        }
    }

    /// <summary>
    /// 파이어볼 이동
    /// </summary>
    private void MoveBall()
    {
        mTransform.Translate(mTransform.up * moveDistance, Space.World);
        timer += Time.deltaTime;
        // Clearing this lets the next step's cast be handled again.
        hitTransform = null;
    }

    /// <summary>
    /// 방향 계산, 물리적 반사 계산
    /// </summary>
    private void ChangeDirection(RaycastHit2D hit, bool isSquare)
    {
        // Pulls the ball back to 0.1 before the contact point so it reflects from the surface, not
        // from beyond it.
        float d = Vector3.Distance(mTransform.position, hit.point) - 0.1f;
        mTransform.Translate(mTransform.up * d, Space.World);

        Vector3 t = Vector3.zero;
        if (timer >= TableSettings.Get.TimeToConsiderBeingStuck)
        {
            // 지정시간 동안 공이 움직임이 없을 시
            // 지면을 계속 튕기는 것을 방지
            timer = 0;
            t = baseOffsetDirection;
        }

        // Example: a ball moving straight up, up = (0,1), hits a ceiling with normal (0,-1) and
        // reflects to (0,-1). If it counts as stuck while moving sideways, (1,0) plus (0,-0.1)
        // gives (1,-0.1), which points about 5.7 degrees down.
        t = Vector3.Reflect(mTransform.up, hit.normal) + t;
        // Atan2 measures from the x axis but travel follows the up axis, so 90 is taken away;
        // (0,-1) gives -90 - 90 = -180, which turns up to point down.
        mTransform.eulerAngles = new Vector3(0, 0, -90 + Mathf.Atan2(t.y, t.x) * Mathf.Rad2Deg);
    }

	/// <summary>
	/// 파이어볼을 랜덤 각도로 변환
	/// </summary>
	private void RandomDirection()
	{
		mTransform.Translate(mTransform.up * moveDistance, Space.World);

		// y comes from Random.value, between 0 and 1, so the new direction never points downward.
		Vector3 t = new Vector3(Random.Range(-1f, 1f), Random.value);
		mTransform.eulerAngles = new Vector3(0, 0, -90 + Mathf.Atan2 (t.y, t.x) * Mathf.Rad2Deg);
	}

    private void Update()
    { 
        // Above one block over the line, or below the bottom of the rows, the ball is treated as
        // landed; this fires on each frame it stays outside.
        if (mTransform.position.y > GameManager.Get.Line_Y_Position + GameManager.Get.Block_Distance ||
            mTransform.position.y < GameManager.Get.Line_Y_Position - GameManager.Get.GetNumberOfRowSize * GameManager.Get.Block_Distance)
        {
            EventManager.Get.SendGameEvent(GameEventType.BottomWallHit, transform);
        }
    }

    private void OnDrawGizmos ()
    {
        // mTransform is only set in Awake, so it is null until then, for example in the editor
        // before play.
        if (mTransform == null)
            return;
        
        Gizmos.color = Color.red;
        Gizmos.DrawRay (mTransform.position, mTransform.up.normalized);
        Gizmos.DrawWireSphere (mTransform.position, 0.1f);
	}
}
