/*
 * Drives a bonus ship that drifts sideways across the block grid. When hit, it rolls a weighted
 * reward and spawns a death effect showing the reward icon; 0.3 seconds later it destroys itself
 * and sends the reward as a game event. SetSpaceShip arms it, a SpaceShipOn event naming its
 * transform starts the movement, and play and pause events toggle isMoveState. Hit succeeds only
 * while isHit, isAnimation and isMoveState are all true, and _IsInfinite chooses between the stage
 * and infinite reward tables.
 */
using UnityEngine;

public class SpaceShip : MonoBehaviour, IEventListener
{
	bool			isMoveState = false;
	Vector3			Direction;
	bool			isHit = false;
	bool			isAnimation = false;
	bool			isDieTime = false;
	float			fDieTime = 0.0f;

	Animator		animatorInvader;

	GameEventType	eventtype;
	protected bool	_IsInfinite = false;

	private void Awake ()
	{
		animatorInvader = Utility.GetComponent<Animator>(transform, "Vader");
	}

	public void SetInfinite()
	{
		_IsInfinite = true;
	}

	/// <summary>
	/// Speed is a random 0.2 to 0.5 units per second along x, positive when isLeft and negative
	/// otherwise; isAnimation is cleared here, so movement waits for a SpaceShipOn event.
	/// </summary>
	public void SetSpaceShip(bool isLeft)
	{
		animatorInvader.SetTrigger("On");

		if (isLeft)
		{
			Direction = new Vector3(Random.Range(0.2f, 0.5f), 0);
		}
		else
		{
			Direction = new Vector3(Random.Range(0.2f, 0.5f) * (-1), 0);
		}

		isHit = true;
		isAnimation = false;
		isMoveState = true;
	}

	bool StageHit()
	{
		// 우주선 맞음
		if ( !isHit || !isAnimation || !isMoveState ) return false;

		// Cleared first so further hits during the death delay return false.
		isHit = false;

		// Weighted pick over cumulative thresholds. With Point 40, AddBall 20, Division 10, Break
		// 20 and Shield 10, maxPoint is 100. A roll of 35 gives Point and 55 gives AddBall. Both
		// 65 and 85 give Breaker, because the third test spans the Division and Break weights
		// together, and 95 falls to the final branch and gives Point.
		float	maxPoint = TableSettings.Get.SpaceShip_Point_Percentage + TableSettings.Get.SpaceShip_AddBall_Percentage +
							TableSettings.Get.SpaceShip_Division_Percentage + TableSettings.Get.SpaceShip_Break_Percentage + TableSettings.Get.SpaceShip_Shield_Percentage;
		float	rangePoint = Random.Range(0, maxPoint);

		Transform		die = Instantiate(ResourceLoader.Get.GetLoadResources("die_m_00"), transform.position, Quaternion.identity);
		Material		changeMaterial = Utility.GetComponent<ParticleSystemRenderer>(die, "Effect 1/Effect_m").material;

		if (rangePoint <= TableSettings.Get.SpaceShip_Point_Percentage)
		{
			eventtype = GameEventType.SpaceShip_Point;

			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_Score_01");
		}
		else if (rangePoint <= TableSettings.Get.SpaceShip_Point_Percentage + TableSettings.Get.SpaceShip_AddBall_Percentage)
		{
			// 볼 추가
			eventtype = GameEventType.SpaceShip_Addball;

			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_add_01");
		}
		else if (rangePoint <= TableSettings.Get.SpaceShip_Point_Percentage + TableSettings.Get.SpaceShip_AddBall_Percentage +
									TableSettings.Get.SpaceShip_Division_Percentage + TableSettings.Get.SpaceShip_Break_Percentage)
		{
			eventtype = GameEventType.SpaceShip_Breaker;

			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_break_01");
		}
		else
		{
			eventtype = GameEventType.SpaceShip_Point;
			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_Score_01");
		}

		// The ship hides and SpaceShip_Delete goes out now, while the chosen reward event waits
		// for the die timer in Update.
		animatorInvader.gameObject.SetActive(false);

		EventManager.Get.SendGameEvent(GameEventType.SpaceShip_Delete);

		isDieTime = true;

		fDieTime = 0.3f;

		return true;
	}

	bool InfiniteHit()
	{
		// 우주선 맞음
		if ( !isHit || !isAnimation || !isMoveState ) return false;

		isHit = false;

		int		addBallPercentage = TableSettings.Get.Setting("Infinite_SpaceShip_AddBall_Percentage", 0);
		int		breakPercentage = TableSettings.Get.Setting("Infinite_SpaceShip_Break_Percentage", 0);

		// Both weights default to 0 when unset; with both 0, Random.Range(0, 0) returns 0, which
		// passes the first test and gives an extra ball.
		float	maxPoint = addBallPercentage + breakPercentage;
		float	rangePoint = Random.Range(0, maxPoint);

		Transform		die = Instantiate(ResourceLoader.Get.GetLoadResources("die_m_00"), transform.position, Quaternion.identity);
		Material		changeMaterial = Utility.GetComponent<ParticleSystemRenderer>(die, "Effect 1/Effect_m").material;

		if ( rangePoint <= addBallPercentage )
		{
			// 볼 추가
			eventtype = GameEventType.SpaceShip_Infinitye_Addball;

			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_add_01");
		}
		else
		{
			eventtype = GameEventType.SpaceShip_Breaker;
			changeMaterial.mainTexture = ResourceLoader.Get.GetLoadResourcesTexture("icon_break_01");
		}

		animatorInvader.gameObject.SetActive(false);
		EventManager.Get.SendGameEvent(GameEventType.SpaceShip_Delete);

		isDieTime = true;
		fDieTime = 0.3f;

		return true;
	}

	public bool Hit()
	{
		if ( !_IsInfinite ) return StageHit();

		return InfiniteHit();
	}

	#region # 유니티 콜백 함수 #

	private void Update ()
	{
		if ( isAnimation )
		{
			// Motion depends only on isAnimation; isMoveState affects only whether Hit succeeds.
			transform.Translate(Direction * Time.deltaTime);

			if (Direction.x <= 0)
			{
				if (transform.position.x < GameManager.Get.Line_X_Position)
				{
					DeleteSpaceShip();
				}
			}
			else if (Direction.x > 0)
			{
				// The right limit is the last column's x position: with Line_X_Position -3, 7
				// columns and Block_Distance 1, it is 3.
				if (transform.position.x > GameManager.Get.Line_X_Position + (GameManager.Get.numberOfColumn - 1) * GameManager.Get.Block_Distance)
				{
					DeleteSpaceShip();
				}
			}
		}

		if ( isDieTime )
		{
			// Clamped at zero so the equality test below is reached exactly. Destroy takes effect
			// after the frame, so the reward event is still sent from this call.
			fDieTime = Mathf.Max(0.0f, fDieTime - Time.deltaTime);

			if ( fDieTime == 0.0f )
			{
				Destroy(gameObject);

				EventManager.Get.SendGameEvent(eventtype);
			}
		}
	}

	/// <summary>
	/// Stops motion and plays the Off trigger without destroying the object; with isAnimation
	/// false, Hit can no longer succeed.
	/// </summary>
	void DeleteSpaceShip()
	{
		isAnimation = false;
		EventManager.Get.SendGameEvent(GameEventType.SpaceShip_Delete);
		animatorInvader.SetTrigger("Off");
	}

	private void OnEnable()
	{
		EventManager.Get.AddEventListener(this);
	}

	private void OnDisable()
	{
		EventManager.Get.RemoveEventListener(this);
	}

	#endregion

	#region # 외부 호출 함수 #

	public void OnHandleEvent(GameEventType gameEventType, params object[] args)
	{
		switch (gameEventType)
		{
			case GameEventType.ScreenClear:
			case GameEventType.SpaceShipOff:
			case GameEventType.ResultSuccess:
				Destroy(gameObject);
				break;

			case GameEventType.SpaceShipOn:
				// Every ship receives SpaceShipOn; only the one whose transform is the first
				// argument starts moving.
				if ((args[0] as Transform) == transform)
				{
					// 자기 자신만 무브
					isAnimation = true;
				}
				break;

			case GameEventType.InGame_Play:
			case GameEventType.InGame_Start_Turn:
				isMoveState = true;
				break;

			case GameEventType.InGame_Pause:
			case GameEventType.InGame_Start_EndTurn:
				isMoveState = false;
				break;
		}
	}

	#endregion
}
