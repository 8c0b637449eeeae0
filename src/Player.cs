/*
 * Runs the player's volley of balls through one turn. SetInitBall builds the ball pool and
 * trajectory dots, StartTurn unlocks input, and aiming by mouse drag or a UI angle draws a dotted
 * path with one wall bounce; releasing fires every ball from the player position one after another
 * in a coroutine. Balls report back through events: bottom-wall hits gather them at a stop marker,
 * deletions count them as erased, and division spawns extra balls for the turn. Once erased plus
 * returned balls equal the total, EndTurn destroys erased and turn-only balls, moves the player to
 * where the first ball landed and sends EndTurn or LostBallGameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour, IEventListener
{
    private static Player instance = null;
    /// <summary>
    /// Gates Update and OnUISwipe input; set by StartTurn, cleared as soon as a volley is fired and
    /// on pause, reset or game over.
    /// </summary>
    private bool isTurnStart = false;
    /// <summary>
    /// isTurnStart as it was at the pause, so resuming mid-volley keeps input locked.
    /// </summary>
    private bool isPauseTurnStart = false;
    /// <summary>
    /// Set only when the mouse press starts on the input area layer, so drags and releases that
    /// began elsewhere are ignored; cleared on release or when the aim leaves the allowed angle.
    /// </summary>
    private bool isButtonDown = false;
    /// <summary>
    /// Only in stage mode does the speed-up effect appear and the time scale change.
    /// </summary>
    private bool isStageMode = false;

    /// <summary>
    /// Chooses the marker sprite and is passed to every ball on firing; StartTurn resets it to
    /// NormalBall, so a division or shield state lasts until the next turn starts.
    /// </summary>
    private BallState ballState;
    /// <summary>
    /// Holds the mouse world point, which CheckMovement then shifts in place to be relative to the
    /// player; SpawnBallsCoroutine fires along this shifted value.
    /// </summary>
    private Vector3 currentPickPos;
    private Vector3 currentPlayerPos;

    /// <summary>
    /// Every ball of the volley, including item and division balls added this turn.
    /// </summary>
    private List<Ball> balls;
    /// <summary>
    /// Balls removed during the turn; they stay in balls until EndTurn or ResetTurn destroys them.
    /// </summary>
    private List<Ball> EraserBalls;
    /// <summary>
    /// Balls that exist only for the current turn; EndTurn destroys them wherever they ended up.
    /// </summary>
    private List<Ball> TurnEraserBalls;
    /// <summary>
    /// Balls that reached the bottom wall; the first one sets the stop marker position.
    /// </summary>
    private List<Ball> wallHitBalls;

    private Transform playerBallPosition = null;
    /// <summary>
    /// Marks where the first returning ball landed; EndTurn moves the player there.
    /// </summary>
    private Transform stopBallPosition = null;

    private SpriteRenderer playerBallRenderer = null;
    private SpriteRenderer stopBallRenderer = null;

    private TextMesh leftPlayerRemainingBalls;
    private TextMesh rightPlayerRemainingBalls;

    private TextMesh leftStopRemainingBalls;
    private TextMesh rightStopRemainingBalls;

    private List<Transform> trajectoryDots;
    private Transform transformBoard;

    /// <summary>
    /// Created lazily the first time speed-up triggers, then only shown or hidden until GameOver or
    /// DestroyBall destroys it.
    /// </summary>
    private Transform transformSpeedUp = null;

    /// <summary>
    /// Returns the Player whose Awake ran last.
    /// </summary>
    public static Player Get
    {
        get
        {
            if (instance == null)
            {
                instance = new Player();
            }
            return instance;
        }
    }

    private bool AllBallsStopped
    {
        get
        {
            // A ball enters at most one of the two lists because both adders check both lists, so
            // e.g. 10 balls with 3 erased and 7 returned is true.
            return balls.Count == EraserBalls.Count + wallHitBalls.Count;
        }
    }

    private bool SpeedUP
    {
        get
        {
            // With BallReturnPercent 0.7 and 10 balls this becomes true once 7 balls are erased or
            // returned.
            return balls.Count * TableSettings.Get.BallReturnPercent <= EraserBalls.Count + wallHitBalls.Count;
        }
    }

    private void Awake()
    {
        instance = this;
        // Child objects are looked up by path, so renaming them in the prefab breaks these
        // lookups.
        playerBallPosition = Utility.GetComponent<Transform>(transform, "BallPosition");
        stopBallPosition = Utility.GetComponent<Transform>(transform, "StopBallPosition");
        playerBallRenderer = Utility.GetComponent<SpriteRenderer>(playerBallPosition, "Ball");
        stopBallRenderer = Utility.GetComponent<SpriteRenderer>(stopBallPosition, "Ball");
        Utility.SetVisible(stopBallPosition, false);

        leftPlayerRemainingBalls = Utility.GetComponent<TextMesh>(transform, "BallPosition/Count_02");
        Utility.GetComponent<MeshRenderer>(transform, "BallPosition/Count_02").sortingOrder = 8;
        rightPlayerRemainingBalls = Utility.GetComponent<TextMesh>(transform, "BallPosition/Count_01");
        Utility.GetComponent<MeshRenderer>(transform, "BallPosition/Count_01").sortingOrder = 8;

        leftStopRemainingBalls = Utility.GetComponent<TextMesh>(transform, "StopBallPosition/Count_02");
        Utility.GetComponent<MeshRenderer>(transform, "StopBallPosition/Count_02").sortingOrder = 8;
        rightStopRemainingBalls = Utility.GetComponent<TextMesh>(transform, "StopBallPosition/Count_01");
        Utility.GetComponent<MeshRenderer>(transform, "StopBallPosition/Count_01").sortingOrder = 8;
    }

    public void SetInitBall(int ballCount, Transform transformBoard, bool isStageMode)
    {
        balls = new List<Ball>();
        EraserBalls = new List<Ball>();
        wallHitBalls = new List<Ball>();
        TurnEraserBalls = new List<Ball>();
        // transformBoard must be set before AddBall, which parents new balls to it.
        this.transformBoard = transformBoard;
        this.isStageMode = isStageMode;
        // The lists are created here, so this must run before any other ball method.
        AddBall(ballCount);
        DisplayPlayer(true);
        DisplayStopPlayer(false);
        SetPlayerRemainingBalls(balls.Count);
        SetTrajectoryDots(transformBoard);
        ballState = BallState.NormalBall;
        StateBall();
    }

    private void StateBall()
    {
        playerBallRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage(ballState.ToString());
        stopBallRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage(ballState.ToString());
    }

    public void AddBall(int ballCount)
    {
        Ball ball;
        for (int i = 0; i < ballCount; i++)
        {
            ball = Instantiate(ResourceLoader.Get.GetLoadResources("Ball")).GetComponent<Ball>();
            ball.transform.position = transform.position;
            ball.transform.parent = transformBoard;
            ball.gameObject.SetActive(false);
            balls.Add(ball);
        }
    }

    public void ResetBall()
    {
        Ball ball;
        // Tops the pool up to Infinite_Ball; if it already holds that many the loop adds nothing,
        // but the effect still plays.
        int addCount = TableSettings.Get.Infinite_Ball - balls.Count;
        for (int i = 0; i < addCount; i++)
        {
            ball = Instantiate(ResourceLoader.Get.GetLoadResources("Ball")).GetComponent<Ball>();
            ball.transform.position = transform.position;
            ball.transform.parent = transformBoard;
            ball.gameObject.SetActive(false);
            balls.Add(ball);
        }
        SetPlayerRemainingBalls(balls.Count);
        Instantiate(ResourceLoader.Get.GetLoadResources("red_Effect_resetBall")).position = transform.position;
    }

    public void ItemAddBall()
    {
        // The cast truncates, so an AddBallPercent of 2.9 adds 2 balls.
        int count = (int)TableSettings.Get.AddBallPercent;

        Ball ball;
        for (int i = 0; i < count; i++)
        {
            ball = Instantiate(ResourceLoader.Get.GetLoadResources("Ball")).GetComponent<Ball>();
            ball.transform.position = transform.position;
            ball.transform.parent = transformBoard;
            ball.gameObject.SetActive(false);
            balls.Add(ball);
            // Item balls also go to TurnEraserBalls, so EndTurn removes them and they last one
            // turn only.
            TurnEraserBalls.Add(ball);
        }
        SetPlayerRemainingBalls(balls.Count);
        Instantiate(ResourceLoader.Get.GetLoadResources("red_Effect_02")).position = transform.position;
    }

    private void DivisionBallAdd(Ball ball)
    {
        Ball tempBall;
        Vector3 direction;
        for (int i = 0; i < TableSettings.Get.DivisionBallAdd; i++)
        {
            tempBall = Instantiate(ResourceLoader.Get.GetLoadResources("Ball")).GetComponent<Ball>();
            tempBall.transform.position = transform.position;
            tempBall.transform.parent = transformBoard;
            // Each child gets a random x in [-1, 1] and the parent's Direction_Y, and starts at
            // the parent's position already active.
            direction = new Vector3(UnityEngine.Random.Range(-1f, +1f), ball.Direction_Y);
            tempBall.SetFire(ballState, ball.transform.position, direction);
            tempBall.gameObject.SetActive(true);
            balls.Add(tempBall);
            TurnEraserBalls.Add(tempBall);
        }
        // The parent is counted as erased after its children are added to balls, so AllBallsStopped
        // compares against the larger total.
        OnBallHitDeleteBall(ball);
    }

    public void DivisionBall()
    {
        // Changes the state on the marker and on every ball; it lasts until StartTurn resets
        // ballState.
        ballState = BallState.DivisionBall;
        StateBall();
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].DivisionBall();
        }
        Instantiate(ResourceLoader.Get.GetLoadResources("red_Effect_01"));
    }

    public void ShieldBall()
    {
        ballState = BallState.ShieldBall;
        StateBall();
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].ShieldBall();
        }
        Instantiate(ResourceLoader.Get.GetLoadResources("yellow_Effect_01"));
    }

    public IEnumerator ResetTurn(int nCount)
    {
        StopCoroutine("SpawnBallsCoroutine");
        StopCoroutine("UISpawnBallsCoroutine");
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].gameObject.SetActive(false);
            balls[i].transform.position = transform.position;
        }
        for (int i = 0; i < EraserBalls.Count; i++)
        {
            // Erased balls leave balls before they are destroyed, as in EndTurn.
            balls.Remove(EraserBalls[i]);
            Destroy(EraserBalls[i].gameObject);
        }
        // Any nCount at or below the remaining ball count adds nothing, and the turn restarts
        // after 1.5 s.
        EraserBalls.Clear();
        AddBall(nCount - balls.Count);

        isTurnStart = false;
        yield return new WaitForSeconds(1.5f);
        StartTurn();
    }

    private void SetTrajectoryDots(Transform transformBoard)
    {
        trajectoryDots = new List<Transform>();
        Transform trajectoryDot = null;

        // Dots start hidden and are reused for every aim; OnSwipeStarted hides them again.
        for (int i = 0; i < TableSettings.Get.TrajectoryDots; i++)
        {
            trajectoryDot = Instantiate(ResourceLoader.Get.GetLoadResources("TrajectoryDot"));
            trajectoryDot.transform.position = Vector3.zero;
            trajectoryDot.transform.parent = transformBoard;
            Utility.SetVisible(trajectoryDot, false);

            trajectoryDots.Add(trajectoryDot);
        }
    }

    private void Update()
    {
        if (isTurnStart == false)
        {
            return;
        }

        // A press always clears the dots, but only a 3D raycast hit on the input area layer arms
        // dragging, so that area needs a 3D collider.
        if (Input.GetMouseButtonDown(0))
        {
            OnSwipeStarted();

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit))
            {
                if(hit.collider.gameObject.layer == GlobalValue.LayerInputArea)
                {
                    isButtonDown = true;
                }
            }
        }
        else if (Input.GetMouseButton(0) && isButtonDown == true)
        {
            currentPickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            OnSwipe();
        }
        else if (Input.GetMouseButtonUp(0) && isButtonDown == true)
        {
            currentPickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            OnSwipeEnded();
            isButtonDown = false;
        }
    }

    private void OnSwipeStarted()
    {
        for (int i = 0; i < trajectoryDots.Count; i++)
        {
            trajectoryDots[i].position = transform.position;
            Utility.SetVisible(trajectoryDots[i], false);
        }
    }

    private void OnSwipe()
    {
        if (CheckMovement() == true)
        {
            SetTrajectoryPoints(currentPickPos);
        }
    }

    private void OnSwipeEnded()
    {
        // If the final aim is outside the allowed angle, CheckMovement clears isButtonDown and the
        // turn stays open for another try.
        if (CheckMovement() == true)
        {
            isTurnStart = false;
            EventManager.Get.SendGameEvent(GameEventType.ShowTurnPlayBtns);
            StartCoroutine("SpawnBallsCoroutine");
        }
    }

    private void OnUISwipe(float fAngle)
    {
        if (isTurnStart == false)
        {
            return;
        }

        OnSwipeStarted();
        // Both branches come to 1 - 2 * fAngle, mapping a slider value of 0 to 1, 0.5 to 0 and 1
        // to -1; with OffsetRotation 10, a value of 0.25 gives a z rotation of 0.5 * 80 = 40
        // degrees.
        if(fAngle > 0.5f)
        {
            fAngle = - (0.5f - (1 - fAngle)) * 2;
        }
        else
        {
            fAngle = (0.5f - fAngle) * 2;
        }
        SetTrajectoryPoints(fAngle * (90 - TableSettings.Get.OffsetRotation));
    }
    
    private void OnUISwipeEnd(float fAngle)
    {
        // Uses the same mapping as OnUISwipe, then closes the turn and fires along that angle.
        OnSwipeStarted();
        if (fAngle > 0.5f)
        {
            fAngle = -(0.5f - (1 - fAngle)) * 2;
        }
        else
        {
            fAngle = (0.5f - fAngle) * 2;
        }
        
        isTurnStart = false;
        EventManager.Get.SendGameEvent(GameEventType.ShowTurnPlayBtns);
        StartCoroutine("UISpawnBallsCoroutine", fAngle * (90 - TableSettings.Get.OffsetRotation));
    }

    //조준선 세팅
    private bool CheckMovement()
    {
        // Clears the dots, then turns the pick point into an angle from straight up: a point
        // directly above gives 0 and one level to the right gives -90. With OffsetRotation 10 any
        // aim past 80 degrees either way is rejected, as is any point below the player, which
        // gives an angle beyond 90. It shifts currentPickPos in place, so it must run right after
        // that field is read from the mouse.
        OnSwipeStarted();
        currentPickPos.y += -GameManager.Get.PlayerPosY; //현재위치 y=0 값에서 플레이어 위치로 보정.
        currentPickPos -= new Vector3(transform.position.x, 0);
        float directionAngle = -90 + (Mathf.Atan2(currentPickPos.y, currentPickPos.x) * Mathf.Rad2Deg);
        if (Mathf.Abs(directionAngle) > 90 - TableSettings.Get.OffsetRotation)
        {
            isButtonDown = false;
            return false;
        }
        return true;
    }

    //조준선
    private void SetTrajectoryPoints(Vector3 direction)
    {
        // Lays the dots out in steps of BallMoveSpeed * 0.05 along the aim, e.g. 0.5 units apart
        // at speed 10, casting each step against walls. At the first hit the aim is reflected, the
        // dot is moved to the hit point, and if five or more dots remain the index jumps so that
        // only the last four are drawn after the bounce: with 20 dots and a hit at dot 6, dots 16
        // to 19 follow. Later hits are not reflected.
        float time = 0.05f;
        Transform trajectoryDot;
        RaycastHit2D firstHit;
        bool isFirst = true;
        Vector3 displacement = transform.position;

        for (int i = 0; i < trajectoryDots.Count; i++)
        {
            trajectoryDot = trajectoryDots[i];
            // Each dot is rotated so its up vector points along the current direction, which the
            // step vector then reuses.
            trajectoryDot.eulerAngles = new Vector3(0, 0, -90 + (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg));
            Vector3 newTrajectoryDotVector = trajectoryDot.up * time * TableSettings.Get.BallMoveSpeed;
            displacement += newTrajectoryDotVector;
            trajectoryDot.position = displacement;
            Utility.SetVisible(trajectoryDot, true);

            firstHit = Physics2D.Raycast(trajectoryDot.position - newTrajectoryDotVector, trajectoryDot.up, TableSettings.Get.BallMoveSpeed * time, GlobalValue.MaskWall);
            
            if (isFirst && firstHit.collider != null)
            {
                direction = Vector3.Reflect(trajectoryDot.up, firstHit.normal);
                isFirst = false;
                if(trajectoryDots.Count - i >= 5)
                {
                    i = trajectoryDots.Count - 5;
                }
                displacement = trajectoryDot.position = firstHit.point;
            }
        }
    }

    /// <summary>
    /// Does the same as the vector overload but takes a z rotation in degrees, so the reflected
    /// direction is turned back into an angle with the same -90 offset.
    /// </summary>
    private void SetTrajectoryPoints(float angle)
    {
        float time = 0.05f;
        Transform trajectoryDot;
        RaycastHit2D firstHit;
        bool isFirst = true;
        Vector3 displacement = transform.position;
        for (int i = 0; i < trajectoryDots.Count; i++)
        {
            trajectoryDot = trajectoryDots[i];
            trajectoryDot.eulerAngles = new Vector3(0, 0, angle);
            Vector3 newTrajectoryDotVector = trajectoryDot.up * time * TableSettings.Get.BallMoveSpeed;
            displacement += newTrajectoryDotVector;
            trajectoryDot.position = displacement;
            Utility.SetVisible(trajectoryDot, true);

            firstHit = Physics2D.Raycast(trajectoryDot.position - newTrajectoryDotVector, trajectoryDot.up, TableSettings.Get.BallMoveSpeed * time, GlobalValue.MaskWall);
            
            if (isFirst && firstHit.collider != null)
            {
                angle = -90 + (Mathf.Atan2(Vector3.Reflect(trajectoryDot.up, firstHit.normal).y, Vector3.Reflect(trajectoryDot.up, firstHit.normal).x) * Mathf.Rad2Deg);
                isFirst = false;
                if (trajectoryDots.Count - i >= 5)
                {
                    i = trajectoryDots.Count - 5;
                }
                displacement = trajectoryDot.position = firstHit.point;
            }
        }
    }

    private IEnumerator SpawnBallsCoroutine()
    {
        // Fires the balls in order, SpawnFrequency apart, passing the aim as a z rotation in
        // degrees in the vector's third component; with 5 balls the label counts x4 down to x0.
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].SetFire(ballState, transform.position, new Vector3(0, 0, -90 + (Mathf.Atan2(currentPickPos.y, currentPickPos.x) * Mathf.Rad2Deg)));
            SetPlayerRemainingBalls(balls.Count - 1 - i);
            yield return new WaitForSeconds(TableSettings.Get.SpawnFrequency);
        }
        // After two more intervals the player marker is hidden and StunFinish is sent.
        yield return new WaitForSeconds(2 * TableSettings.Get.SpawnFrequency);
        DisplayPlayer(false);

        EventManager.Get.SendGameEvent(GameEventType.StunFinish);
    }

    private IEnumerator UISpawnBallsCoroutine(float fAngle)
    {
        // Same as SpawnBallsCoroutine, but with the angle taken from the UI slider.
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].SetFire(ballState, transform.position, new Vector3(0, 0, fAngle));
            SetPlayerRemainingBalls(balls.Count - 1 - i);
            yield return new WaitForSeconds(TableSettings.Get.SpawnFrequency);
        }
        yield return new WaitForSeconds(2 * TableSettings.Get.SpawnFrequency);
        DisplayPlayer(false);

        EventManager.Get.SendGameEvent(GameEventType.StunFinish);
    }

    private void DisplayPlayer(bool isShown)
    {
        Utility.SetVisible(playerBallPosition, isShown);

        // A marker at x above 0 shows the left label and anything else, 0 included, shows the
        // right one.
        if (playerBallPosition.position.x > 0)
        {
            leftPlayerRemainingBalls.gameObject.SetActive(true);
            rightPlayerRemainingBalls.gameObject.SetActive(false);
        }
        else
        {
            leftPlayerRemainingBalls.gameObject.SetActive(false);
            rightPlayerRemainingBalls.gameObject.SetActive(true);
        }
    }

    private void DisplayStopPlayer(bool isShown)
    {
        Utility.SetVisible(stopBallPosition, isShown);

        if (stopBallPosition.position.x > 0)
        {
            leftStopRemainingBalls.gameObject.SetActive(true);
            rightStopRemainingBalls.gameObject.SetActive(false);
        }
        else
        {
            leftStopRemainingBalls.gameObject.SetActive(false);
            rightStopRemainingBalls.gameObject.SetActive(true);
        }
    }

    private void SetPlayerRemainingBalls(int count)
    {
        leftPlayerRemainingBalls.text = "x" + count.ToString();
        rightPlayerRemainingBalls.text = "x" + count.ToString();
    }

    private void SetStopRemainingBalls(int count)
    {
        leftStopRemainingBalls.text = "x" + count.ToString();
        rightStopRemainingBalls.text = "x" + count.ToString();
        // Also clamps the player's own x to [-3.76, 3.76].
        if (transform.position.x > 3.760f)
        {
            currentPlayerPos = transform.position;
            currentPlayerPos.x = 3.760f;
            transform.position = currentPlayerPos;
        }
        if (transform.position.x < -3.760f)
        {
            currentPlayerPos = transform.position;
            currentPlayerPos.x = -3.760f;
            transform.position = currentPlayerPos;
        }
    }

    private void OnBallHitDeleteBall(Ball ball)
    {
        // A ball already counted in either list is not counted again, so repeated reports are
        // harmless.
        if (EraserBalls.Contains(ball) == false && wallHitBalls.Contains(ball) == false)
        {
            EraserBalls.Add(ball);
        }

        ball.gameObject.SetActive(false);

        // Ending the turn is checked first, so speed-up only happens while balls are still in
        // play.
        if (AllBallsStopped)
        {
            EndTurn();
        }
        else if (SpeedUP)
        {
            if (isStageMode == true)
            {
                if (transformSpeedUp == null)
                {
                    transformSpeedUp = Instantiate(ResourceLoader.Get.GetLoadResources("Heyst"));
                    EffectParticelScale effectParticelScales = transformSpeedUp.GetComponent<EffectParticelScale>();
                    if (effectParticelScales != null)
                    {
                        effectParticelScales.SetScreenScale();
                    }
                }
                else
                {
                    Utility.SetVisible(transformSpeedUp, true);
                }

                // Time.timeScale stays changed until EndTurn, DestroyBall or GameOver sets it back
                // to 1.
                Time.timeScale = TableSettings.Get.GameTimeScale;
            }
        }
    }

    private void OnBallHitWall(Ball ball)
    {
        if (EraserBalls.Contains(ball) == false && wallHitBalls.Contains(ball) == false)
        {
            wallHitBalls.Add(ball);
        }

        // Only the first returning ball places the stop marker, clamped to the player x range at
        // the player's height, e.g. a ball at x 5 with a maximum of 3.7 stops at 3.7; the labels
        // stay blank until OffBall fills them in.
        if(wallHitBalls.Count == 1)
        {
            leftStopRemainingBalls.text = string.Empty;
            rightStopRemainingBalls.text = string.Empty;
            if (ball.transform.position.x > GameManager.Get.Player_X_Position_Max)
            {
                stopBallPosition.position = new Vector3(GameManager.Get.Player_X_Position_Max, transform.position.y);
            }
            else if (ball.transform.position.x < GameManager.Get.Player_X_Position_Min)
            {
                stopBallPosition.position = new Vector3(GameManager.Get.Player_X_Position_Min, transform.position.y);
            }
            else
            {
                stopBallPosition.position = new Vector3(ball.transform.position.x, transform.position.y);

            }
            DisplayStopPlayer(true);
        }

        Utility.DOMove(ball.transform, ball.transform.position, stopBallPosition.position, 0.2f, 0);
        // Started by name so GameOver can stop it with StopCoroutine("OffBall").
        StartCoroutine("OffBall", ball);
    }

    public IEnumerator OffBall(Ball ball)
    {
        // The wait matches the 0.2 s slide to the stop marker started before this.
        yield return new WaitForSeconds(0.2f);
        SetStopRemainingBalls(wallHitBalls.Count);
        // The ball may already be destroyed by the time the wait ends, so it is checked before
        // hiding.
        if (ball != null)
        {
            Utility.SetVisible(ball.transform, false);
        }
        
        if (AllBallsStopped)
        {
            EndTurn();
        }
        else if (SpeedUP)
        {
            if(isStageMode == true)
            {
                if (transformSpeedUp == null)
                {
                    transformSpeedUp = Instantiate(ResourceLoader.Get.GetLoadResources("Heyst"));
                    EffectParticelScale effectParticelScales = transformSpeedUp.GetComponent<EffectParticelScale>();
                    if (effectParticelScales != null)
                    {
                        effectParticelScales.SetScreenScale();
                    }
                }
                else
                {
                    Utility.SetVisible(transformSpeedUp, true);
                }
                Time.timeScale = TableSettings.Get.GameTimeScale;
            }
            
        }
    }

    private void StartTurn()
    {
        // Resets the state to NormalBall, unlocks input and shows the full count on the marker.
        ballState = BallState.NormalBall;
        isTurnStart = true;
        DisplayPlayer(true);
        SetPlayerRemainingBalls(balls.Count);
        DisplayStopPlayer(false);

        EventManager.Get.SendGameEvent(GameEventType.ShowStartTurnBtns);
        StateBall();
    }

    private void EndTurn()
    {
        Time.timeScale = 1;
        if (transformSpeedUp != null)
        {
            Utility.SetVisible(transformSpeedUp, false);
        }
        // Erased balls leave balls before their objects are destroyed, so the count that follows
        // is correct.
        for (int i = 0; i < EraserBalls.Count; i++)
        {
            balls.Remove(EraserBalls[i]);
            Destroy(EraserBalls[i].gameObject);
        }
        EraserBalls.Clear();

        for (int i = 0; i < TurnEraserBalls.Count; i++)
        {
            // Entries that are already null are skipped.
            if (TurnEraserBalls[i] != null)
            {
                balls.Remove(TurnEraserBalls[i]);
                Destroy(TurnEraserBalls[i].gameObject);
            }
        }
        TurnEraserBalls.Clear();
        wallHitBalls.Clear();

        // The player moves before the stop marker's local position is zeroed, since zeroing first
        // would move the marker back onto the player.
        transform.position = stopBallPosition.position;
        stopBallPosition.localPosition = Vector3.zero;
        playerBallPosition.localPosition = Vector3.zero;
        DisplayPlayer(true);
        DisplayStopPlayer(false);
        EventManager.Get.SendGameEvent(GameEventType.HideBtns);
        SetPlayerRemainingBalls(balls.Count);

        // An empty pool after cleanup ends the game; otherwise the next turn is requested.
        if(balls.Count == 0)
        {
            EventManager.Get.SendGameEvent(GameEventType.LostBallGameOver);
        }
        else
        {
            EventManager.Get.SendGameEvent(GameEventType.EndTurn);
        }
    }

    private void SetDownBall()
    {
        EventManager.Get.SendGameEvent(GameEventType.StunFinish);
        StopCoroutine("SpawnBallsCoroutine");
        StopCoroutine("UISpawnBallsCoroutine");
        DisplayPlayer(false);
        DisplayStopPlayer(true);

        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].OnDownBall();
            if(balls[i].gameObject.activeSelf == true)
            {
                Utility.DOMove(balls[i].transform, balls[i].transform.position, stopBallPosition.position, 0.2f, 0);
            }

            if (EraserBalls.Contains(balls[i]) == false && wallHitBalls.Contains(balls[i]) == false)
            {
                wallHitBalls.Add(balls[i]);
            }

            StartCoroutine("OffBall", balls[i]);
        }
    }


    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType eventType, object[] args)
    {
        switch (eventType)
        {
            case GameEventType.BottomWallHit:
                OnBallHitWall((args[0] as Transform).GetComponent<Ball>());
                break;
            case GameEventType.DeleteBall:
                OnBallHitDeleteBall((args[0] as Transform).GetComponent<Ball>());
                break;
            case GameEventType.BtnDownBall:
                SetDownBall();
                break;
            case GameEventType.DivisionBall:
                DivisionBallAdd((args[0] as Transform).GetComponent<Ball>());
                break;
            case GameEventType.UIBallInput:
                OnUISwipe((float)Convert.ToDouble(args[0]));
                break;
            case GameEventType.UIBallShot:
                OnUISwipeEnd((float)Convert.ToDouble(args[0]));
                break;
            case GameEventType.UIBallExit:
                OnSwipeStarted();
                break;
            case GameEventType.InGame_Pause:
                {
                    isPauseTurnStart = isTurnStart;
                    isTurnStart = false;
                    isButtonDown = false;
                    OnSwipeStarted();
                }
                break;
            case GameEventType.InGame_Play:
                {
                    // Restores the turn lock saved at pause, so a volley fired before the pause
                    // stays locked.
                    isTurnStart = isPauseTurnStart;
                }
                break;
            case GameEventType.InGame_Start_Turn:
                StartTurn();
                break;
            case GameEventType.InGame_HOME:
                GameOver();
                break;
            case GameEventType.InGame_RETRY:
                GameOver();
                break;
        }
    }
    public void DestroyBall()
    {
        Time.timeScale = 1;
        for (int i = 0; i < balls.Count; i++)
        {
            Destroy(balls[i].gameObject);
        }
        balls.Clear();

        for (int i = 0; i < EraserBalls.Count; i++)
        {
            Destroy(EraserBalls[i].gameObject);
        }
        EraserBalls.Clear();

        for (int i = 0; i < trajectoryDots.Count; i++)
        {
            Destroy(trajectoryDots[i].gameObject);
        }
        trajectoryDots.Clear();

        if (transformSpeedUp != null)
        {
            Destroy(transformSpeedUp.gameObject);
        }
    }

    public void GameOver()
    {
        Time.timeScale = 1;
        isTurnStart = false;
        isButtonDown = false;
        // The coroutines are stopped by name, which works because each was started with its string
        // name.
        StopCoroutine("OffBall");
        StopCoroutine("SpawnBallsCoroutine");
        StopCoroutine("UISpawnBallsCoroutine");
        // Balls and dots are hidden but kept, and the lists are left as they are.
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < EraserBalls.Count; i++)
        {
            EraserBalls[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < trajectoryDots.Count; i++)
        {
            Utility.SetVisible(trajectoryDots[i], false);
        }

        Utility.SetVisible(playerBallPosition, false);
        Utility.SetVisible(stopBallPosition, false);


        if (transformSpeedUp != null)
        {
            Destroy(transformSpeedUp.gameObject);
        }
    }
}
