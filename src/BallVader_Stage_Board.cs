/*
 * Runs one stage of a ball-and-brick game with moving invaders. It builds a grid of bricks,
 * invaders, extra-ball pickups and item pickups from a stage map, then moves the grid down one row
 * per turn until every breakable cell is gone or the lowest row reaches the bottom wall.
 * SetBlockBreakBoard loads the stage tables, sizes the layout and spawns the player and the
 * starting rows, and CreateBlocks starts NextTurnCoroutine, the turn loop. During a turn, ball and
 * item events arrive through OnHandleEvent; hits only add score and queue objects in removecells,
 * and those objects are destroyed at the start of the next turn. cells holds every spawned board
 * object, and cellInvaderList holds the invaders that Update slides sideways each frame while
 * isGamePlay is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using db;

/// <summary>
/// 벽돌 부수기 게임 보드판 클래스
/// </summary>
public class BallVader_Stage_Board : MonoBehaviour, IEventListener
{
    /// <summary>
    /// 총 획득 점수
    /// </summary>
    protected int totalPoint;
    /// <summary>
    /// 지난턴 점수
    /// </summary>
    protected int nowTurnPoint;
    /// <summary>
    /// 턴마다 몇개를 때리는지
    /// </summary>
    protected int breakCell;

    /// <summary>
    /// Extra balls earned during the current turn from pickups and spaceship rewards.
    /// NextTurnCoroutine gives them to the player at the start of the next turn and then sets the
    /// count back to zero.
    /// </summary>
    public int ballToAddCount;

    /// <summary>
    /// Index of the last stage map row placed on the board. Rows are read from the end of
    /// stageInfoMap toward row 0, so a value of 0 or below means CreateLine has no rows left to
    /// place.
    /// </summary>
    protected int stageLine;            //스테이지 라인
    protected Player player;
    protected Transform transformlevelBounds;
    /// <summary>
    /// Every object spawned onto the grid, in creation order; CheckLose depends on that order.
    /// Entries stay here until RemovePickable or DestroyBlockBreakerBoard drops them.
    /// </summary>
    protected List<Transform> cells;
    /// <summary>
    /// Deletion is deferred: objects queued here during a turn are destroyed only when
    /// RemovePickable runs at the start of the next turn.
    /// </summary>
    public List<Transform> removecells;
    /// <summary>
    /// Holds only invaders, kept beside cells so Update can move them. RemovePickable drops an
    /// invader from both lists before destroying it.
    /// </summary>
    protected List<CellInvader> cellInvaderList = new List<CellInvader>();
    protected db.DB_Stage dbStage;
    /// <summary>
    /// Horizontal step given to every invader each frame. Its sign is the direction, and its size
    /// is drawn from 0.01 to 0.2 wherever it is assigned.
    /// </summary>
    protected float DirectionX;
   
    /// <summary>
    /// Gates invader movement in Update. It is cleared while a turn is being resolved and when the
    /// stage ends.
    /// </summary>
    protected bool isGamePlay;
    protected bool isSpaceShipCreate;       //한턴에 우주선을 한번만 생성하기 위한 변수

    /// <summary>
    /// Created the first time the post-shift lose check passes, and only toggled after that. Once
    /// destroyed, Unity's null comparison treats it as missing, so a new one is instantiated the
    /// next time it is needed.
    /// </summary>
    protected Transform WarningEffect;      //게임끝 임계점 이펙트
    /// <summary>
    /// Allows the reset-last-turn offer only once per board; StageFailed clears it when it shows
    /// that popup.
    /// </summary>
    protected bool isReset;                 //continue
    /// <summary>
    /// Stage layout as rows of property ids, indexed [row][column]; each id is looked up in
    /// stageInfoProperty.
    /// </summary>
    protected List<List<int>> stageInfoMap;
    protected Dictionary<int, StageProperty> stageInfoProperty;

    /// <summary>
    /// Set when a spaceship spawns. Within this class only SetBlockBreakBoard clears it, so at most
    /// one spaceship spawns per board setup.
    /// </summary>
    protected bool isSpaceShip;
    /// <summary>
    /// False for the first turn after setup, so steel bricks shift with the grid then. The EndTurn
    /// event sets it, and from then on MoveGrid leaves steel-tagged cells in place.
    /// </summary>
    protected bool isSteelBrickMove;
    /// <summary>
    /// Passed to the failure and reset popups; FailedContinue clears it after the first continue.
    /// </summary>
    protected bool isContinue;
    /// <summary>
    /// Set by the ball-reset item so the next NextTurnCoroutine skips spawning a row and shifting
    /// the grid; that coroutine then clears it.
    /// </summary>
    protected bool isResetBall;

    /// <summary>
    /// Builds the board for one stage. The layout values on GameManager must be computed before the
    /// player and blocks are spawned, because both read PlayerPosY, ScreenScale and the line
    /// positions. If the UI_Play popup or the LevelBounds component is missing, only an error is
    /// logged, and whatever layout values GameManager already holds are used.
    /// </summary>
    public virtual void SetBlockBreakBoard(int stageIdx, bool isShowAd = true)
    {
        this.dbStage = TableStage.Get.GetStage(stageIdx);
        // The per-stage usage counters are zeroed here, so they count only this board's item and
        // reset use.
        CFireBaseManager.Get._CurrentStage = this.dbStage.number;
        CFireBaseManager.Get._logUseBreaker = 0;
        CFireBaseManager.Get._logUseAddBall = 0;
        CFireBaseManager.Get._logUseReset = 0;
        CFireBaseManager.Get._logPlayResetCount = 0;
        // Both tables are keyed by the stage's prefabName. The map supplies an id for each cell,
        // and the property table turns each id into a cell type and count.
        stageInfoMap = TableStageMap.Get.LoadStageMapDB(dbStage.prefabName);
        stageInfoProperty = TableStageProperty.Get.LoadStagePropertyDB(dbStage.prefabName);

        EventManager.Get.SendGameEvent(GameEventType.InitProgressBar, stageIdx);

        cells = new List<Transform>();
        removecells = new List<Transform>();
        isSpaceShip = false;
        isSteelBrickMove = false;

        //테이블.
        transformlevelBounds = Instantiate(ResourceLoader.Get.GetLoadResources("LevelBounds"));
        transformlevelBounds.position = Vector3.zero;
        transformlevelBounds.parent = transform;
        
        if (UIPopupManager.Get != null)
        {
            UIPlay uiPlay = UIPopupManager.Get.Find("UI_Play") as UIPlay;
            if (uiPlay != null)
            {
                LevelBounds levelBound = transformlevelBounds.GetComponent<LevelBounds>();
                if (levelBound != null)
                {
                    GameManager.Get.levelBounds = levelBound;        //벽크기 설정
                    GameManager.Get.UIPlayLine = uiPlay.Line;
                    GameManager.Get.CalcStageLayout();  //레이아웃 계산
                }
                else
                {
                    Debug.LogError("levelbounds == null");
                }
            }
            else
            {
                Debug.LogError("uiPlay == null");
            }
        }

        player = Instantiate(ResourceLoader.Get.GetLoadResources("Player")).GetComponent<Player>();
        player.transform.position = new Vector3(0, GameManager.Get.PlayerPosY, 0);
        player.transform.parent = transform;

        // The player is drawn at a quarter of the screen scale on x and y; z keeps the full value.
        Vector3 tmpScreenScale = GameManager.Get.ScreenScale;
        tmpScreenScale.x *= 0.25f;
        tmpScreenScale.y *= 0.25f;
        player.transform.localScale = tmpScreenScale;
        // The last argument is true only for stage numbers below 10001.
        player.SetInitBall(this.dbStage.ballCount, this.transform, this.dbStage.number < 10001);
        
        // These counters are reset before CreateBlocks. CreateBlocks starts NextTurnCoroutine,
        // which runs up to its first yield at once and then resumes at the end of the frame, after
        // the rest of this method has finished.
        ballToAddCount = 0;
        CreateBlocks();
        // The float Range returns a size between 0.01 and 0.2. The int Range excludes its maximum,
        // so it returns 0 or 1 and flips the sign half the time.
        DirectionX = Random.Range(0.01f, 0.2f);
        if( Random.Range(0, 2) == 0)
        {
            DirectionX *= -1;
        }

        // NextTurnCoroutine has already set isGamePlay to false and yielded by this point, so this
        // turns play back on until that coroutine resumes.
        isGamePlay = true;
        totalPoint = 0;
        nowTurnPoint = 0;
        breakCell = 0;
        isReset = true;
        isContinue = true;

        // Interstitial ads are considered only from stage 10 on, and only when the caller allows
        // them. One is shown if none has been shown yet (the time is still DateTime.MinValue) or
        // if the interval check passes, and the timestamp is then refreshed.
        if(this.dbStage.number >= 10)
        {
            if (isShowAd == true )
            {
                if (GameManager.Get.Last_AD_interstitial_Time == System.DateTime.MinValue)
                {
                    AdMobManager.Get.ShowAd(ADMob_advertisingType.interstitial);
                    GameManager.Get.SetLastADinterstitialTimer();
                }
                else if (GameManager.Get.IsADinterstitialTime() == true)
                {
                    AdMobManager.Get.ShowAd(ADMob_advertisingType.interstitial);
                    GameManager.Get.SetLastADinterstitialTimer();
                }
            }
        }
    }

    /// <summary>
    /// Places the first startLine rows of the map, reading upward from the last row. With 10 map
    /// rows and startLine 3, rows 9, 8 and 7 go to grid rows 3, 2 and 1, leaving stageLine at 7.
    /// NextTurnCoroutine then adds map row 6 at grid row 0 and shifts all rows down by one. If the
    /// map has fewer rows than startLine, the loop stops when they run out.
    /// </summary>
    protected virtual void CreateBlocks()
    {
        stageLine = stageInfoMap.Count;
        StageProperty stageProperty;

        for (int i = 0; i < this.dbStage.startLine; i++)
        {
            stageLine--; // 총 Stage 라인수를 구한다. 

            if (stageLine < 0)
                break;

            //시작가능 블럭. 
            for (int x = 0; x < GameManager.Get.numberOfColumn; x++)
            {
                stageProperty = stageInfoProperty[stageInfoMap[stageLine][x]];    //스테이지정보에서 속성정보를 가져온다
                
                //속성정보에 맞는 모듈 블럭을 생성
                if (stageProperty.cellType == CellType.None)    //셀타입이 null이면 생성 안함
                    continue;
                else if (stageProperty.cellType <= CellType.Invader_Small)  // 외계인은 아무것도 안부숨. 
                    CreateInvader(stageProperty, x, this.dbStage.startLine - i);
                else if (stageProperty.cellType <= CellType.Brick_Triangle270_Steel) // 벽돌의 종류들 
                    CreateBrick(stageProperty, x, this.dbStage.startLine - i);
                else if (stageProperty.cellType == CellType.Ball_Add)
                    CreateAddBall(x, this.dbStage.startLine - i);
                else
                    CreatePickable(stageProperty.cellType, x, this.dbStage.startLine - i);

            }
        }

        // The coroutine is started by name, so renaming NextTurnCoroutine would fail only at run
        // time and the turn loop would not start.
        StartCoroutine("NextTurnCoroutine");
    }

    /// <summary>
    /// Spawns the next map row at grid row 0, and places nothing once stageLine drops below 0. It
    /// is called before MoveGrid, so the new row moves down together with the rest.
    /// </summary>
    protected virtual void CreateLine()
    {
        stageLine--;

        if (stageLine < 0)  //다음 라인이 없을 경우 생성 안함
            return;

        StageProperty stageProperty;
        for (int x = 0; x < GameManager.Get.numberOfColumn; x++)
        {
            // An id that is absent from stageInfoProperty makes the dictionary indexer throw
            // KeyNotFoundException.
            stageProperty = stageInfoProperty[stageInfoMap[stageLine][x]];    //스테이지정보에서 속성정보를 가져온다


            //속성정보에 맞는 모듈 블럭을 생성
            if (stageProperty.cellType == CellType.None)         // Null이면 생성 안함
                continue;
            else if (stageProperty.cellType <= CellType.Invader_Small)  // 외계인은 아무것도 안부숨. 
                CreateInvader(stageProperty, x, 0);
            else if (stageProperty.cellType <= CellType.Brick_Triangle270_Steel) // 벽돌의 종류들 
                CreateBrick(stageProperty, x, 0);
            else if (stageProperty.cellType == CellType.Ball_Add)
                CreateAddBall(x, 0);
            else
                CreatePickable(stageProperty.cellType, x, 0);
        }
    }

    /// <summary>
    /// Queues in removecells every cell whose local y matches grid row lineIndex. Both values are
    /// rounded to two decimals, so a cell tweened to 1.4999 and a row at 1.5 both compare as 1.5.
    /// Cells off the row grid by more than that rounding are not matched. Nothing is destroyed
    /// here.
    /// </summary>
    protected void RemoveLine(int lineIndex)
    {
        Vector3 position = GetPositionFromModel(0, lineIndex);
        
        float y = Mathf.Round(position.y * 100f) / 100f;

        foreach (Transform pickable in cells)
        {
            float posY = Mathf.Round(pickable.localPosition.y * 100f) / 100f;

            if( y == posY)
            {
                removecells.Add(pickable);
            }
        }
    }

    /// <summary>
    /// 외계인
    /// </summary>
    /// <param name="stageProperty"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected void CreateInvader(StageProperty stageProperty, int x, int y)
    {
        // The prefab name comes from the enum value minus one, so a cellType whose value is 3
        // loads Invader_2. Only the column index is appended to the name, so names repeat across
        // rows.
        CellInvader cellInvader = Instantiate(ResourceLoader.Get.GetLoadResources($"Invader_{(int)stageProperty.cellType - 1}")).GetComponent<CellInvader>();
        cellInvader.SetProperty(stageProperty);
        cellInvader.SetHitableType(stageProperty.cellType);
        cellInvader.transform.parent = transform; 
        cellInvader.transform.localScale = GameManager.Get.ScreenScale;
        cellInvader.name = cellInvader.name + "_" + x.ToString();

        cellInvader.SetCount(stageProperty.count);
        cellInvader.transform.localPosition = GetPositionFromModel(x,y);
        cells.Add(cellInvader.transform);

        // Invaders go into both lists. cells drives the clear and lose checks and removal, and
        // cellInvaderList drives movement in Update.
        cellInvaderList.Add(cellInvader);
    }

    /// <summary>
    /// 벽돌
    /// </summary>
    /// <param name="stageProperty"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected void CreateBrick(StageProperty stageProperty, int x, int y)
    {
        // Brick prefabs are numbered by enum value minus six, so a value of 7 loads Brick_Type_1.
        // Passing transform to Instantiate parents the brick to the board right away, and the
        // brick is drawn 10% larger than ScreenScale on x and y.
        Cell blockCell = Instantiate(ResourceLoader.Get.GetLoadResources($"Brick_Type_{(int)stageProperty.cellType-6}"), transform).GetComponent<Cell>();
        blockCell.SetHitableType(stageProperty.cellType);
        Vector3 brickScale = GameManager.Get.ScreenScale;
        brickScale.x *= 1.1f;
        brickScale.y *= 1.1f;
        blockCell.transform.localScale = brickScale;
        blockCell.name = blockCell.name + "_" + x.ToString();


        blockCell.SetProperty(stageProperty);
        // The brick's own tag is passed along with the count. Steel bricks are recognised
        // elsewhere by the BrickSquareSteel tag, so prefab tags affect the clear, lose and move
        // logic.
        blockCell.SetMaxCount(stageProperty.count, blockCell.gameObject.tag);
        blockCell.transform.localPosition = GetPositionFromModel(x,y);
        cells.Add(blockCell.transform);

    }

    /// <summary>
    /// 공 스테이지 추가 get
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected void CreateAddBall(int x, int y)
    {

        // Extra-ball pickups keep the prefab's own scale, while the other spawned cells take
        // ScreenScale.
        AddBall addball = Instantiate(ResourceLoader.Get.GetLoadResources("Ball_Add")).GetComponent<AddBall>();
        addball.transform.parent = transform;
        addball.transform.name = addball.transform.name + "_" + x.ToString();
        addball.transform.localPosition = GetPositionFromModel(x, y);

        addball.SetHitableType(CellType.Ball_Add);
        cells.Add(addball.transform);
    }

    /// <summary>
    /// 픽업 생성
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected void CreatePickable(CellType cellType, int x, int y)
    {
        // All item pickups share one prefab; the specific item is set only through SetHitableType.
        Pickable cellObj = Instantiate(ResourceLoader.Get.GetLoadResources("Pickable")).GetComponent<Pickable>();
        cellObj.transform.parent = transform;
        cellObj.transform.localScale = GameManager.Get.ScreenScale;
        cellObj.name = cellObj.name + "_" + x.ToString();
        cellObj.transform.localPosition = GetPositionFromModel(x, y);

        cellObj.SetHitableType(cellType);
        cells.Add(cellObj.transform);
    }

    /// <summary>
    /// Converts a grid column and row to a local position: x grows by Block_Distance per column
    /// from Line_X_Position, and y falls by Block_Distance per row from Line_Y_Position. With
    /// Line_X_Position -1.5, Line_Y_Position 4 and Block_Distance 0.5, column 3, row 2 maps to (0,
    /// 3, 0).
    /// </summary>
    protected Vector3 GetPositionFromModel(int x, int y)
    {
        return new Vector3(GameManager.Get.Line_X_Position + x * GameManager.Get.Block_Distance,
                GameManager.Get.Line_Y_Position - y * GameManager.Get.Block_Distance, 0f);
    }

    /// <summary>
    /// Reset and next-stage both tear down the whole board and build it again from the stage
    /// tables. All per-stage state therefore restarts, and an interstitial may be shown again.
    /// </summary>
    protected virtual void ResetBlockBreakBoard(int stageId, string call_UIName)
    {
        DestroyBlockBreakerBoard();
        SetBlockBreakBoard(stageId);
    }

    protected virtual void NextBlockBreakBoard(int stageId)
    {
        DestroyBlockBreakerBoard();
        SetBlockBreakBoard(stageId);
    }

    /// <summary>
    /// Tears down the player and its balls, the bounds, every grid cell and the warning effect. It
    /// also empties cells and cellInvaderList, so Update has nothing left to move.
    /// </summary>
    public void DestroyBlockBreakerBoard()
    {
        player.DestroyBall();
        Destroy(player.gameObject);
        Destroy(transformlevelBounds.gameObject);

        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                Destroy(cells[i].gameObject);
            }
        }

        cells.Clear();
        cellInvaderList.Clear();

        if (WarningEffect)
        {
            Destroy(WarningEffect.gameObject);
        }
    }

    /// <summary>
    /// Resolves the end of a turn and sets up the next one. After waiting for the end of the frame,
    /// it checks for a win first, so a board emptied on the same turn it would reach the bottom
    /// counts as cleared. On a loss the grid still shifts, and the 0.6 s wait lets the 0.5 s move
    /// finish before the failure popup appears.
    /// </summary>
    protected virtual IEnumerator NextTurnCoroutine()
    {
        if (WarningEffect != null)
            Utility.SetVisible(WarningEffect, false);

        EventManager.Get.SendGameEvent(GameEventType.InGame_Start_EndTurn);
        isGamePlay = false;

        yield return new WaitForEndOfFrame();

        if (CheckClear())
        {
            StartCoroutine("StageSuccess");
        }
        else
        {
            // The lose check runs before the shift. With rayDistance 2.25 and Block_Distance 0.5,
            // the ray reaches 1.125 units below the reference cell.
            if (CheckLose(2.25f))
            {
                MoveGrid();

                yield return new WaitForSeconds(0.6f);  //라인 내려올때까지 기다려준다
                StageFailed();
            }
            else
            {
                player.AddBall(ballToAddCount);
                EventManager.Get.SendGameEvent(GameEventType.InGame_Start_Turn);
                RemovePickable();       //지난턴에 지워질 항목을 지워준다
                // When the ball-reset item was used, no row is added and nothing moves down, but
                // queued objects are still destroyed.
                if (!isResetBall)
                {
                    CreateLine();
                    MoveGrid();             //각 줄을 아래 한칸 밑으로 옮겨준다
                }
                isResetBall = false;
                // Waits for the 0.5 s row tween started by MoveGrid before the spaceship roll and
                // the second lose check.
                yield return new WaitForSeconds(0.5f);

                CreateSpaceShip();      //일정 확률로 우주선을 생성시켜준다
                // The turn's score is moved into totalPoint only here; StageSuccess banks it
                // itself, because this branch does not run on a win.
                totalPoint += nowTurnPoint;
                ballToAddCount = 0;      //추가한 볼 카운트 초기화
                breakCell = 0;           //한턴에 깬 카운트 초기화 (보너스 점수 판정 용)
                nowTurnPoint = 0;        //이번턴에 획득한 포인트 초기화 (보너스 점수 판정 용)

                // Checked again after the shift with the same ray length. The warning therefore
                // shows when the next turn's first check would report a loss unless cells are
                // cleared first.
                if (CheckLose(2.25f))   //끝라인과 비슷할때 warning Image를 띄워준다
                {
                    if (WarningEffect == null)
                    {
                        WarningEffect = Instantiate(ResourceLoader.Get.GetLoadResources("danger_Effect"));
                        EffectParticelScale eff = WarningEffect.GetComponent<EffectParticelScale>();
                        if (eff != null)
                            eff.SetScreenScale();
                    }
                    else
                    {
                        Utility.SetVisible(WarningEffect, true);
                    }
                }
                isGamePlay = true;
            }
        }
    }

    /// <summary>
    /// Rolls for a bonus spaceship once per turn. The spaceship spawns in world space at row 0 of
    /// either the leftmost or the rightmost column, and SetSpaceShip receives true for the left
    /// side. It is not parented to the board.
    /// </summary>
    protected virtual void CreateSpaceShip()
    {
        if (isSpaceShip)
            return;

        // The spaceship spawns when a roll from 0 to 99 is below the percentage, so a
        // setting of 10 gives 10 winning values out of 100. isSpaceShipCreate keeps it to one
        // spaceship until SpaceShip_Delete is received.
        if (Random.Range(0, 100) >= TableSettings.Get.SpaceShip_Create_Percentage || isSpaceShipCreate)
        {
            return;
        }

        isSpaceShipCreate = true;
        isSpaceShip = true;               // 플레이어와 우주선이 부딫혀  공이 줄 수 있는 아이템이, 공 지급 완료 하기 전까지 다시 우주선이 생성 안되도록 막기 위함

        SpaceShip spaceship;        //우주선 처럼 보너스로 아이템을 얻을 model 생성
        if (Random.value <= 0.5f)                //50퍼 확률로 left
        {
            spaceship = Instantiate(ResourceLoader.Get.GetLoadResources("SpaceShip"), GetPositionFromModel(0, 0), Quaternion.identity).GetComponent<SpaceShip>();
            spaceship.SetSpaceShip(true);
        }
        else
        {
            spaceship = Instantiate(ResourceLoader.Get.GetLoadResources("SpaceShip"),
                GetPositionFromModel(GameManager.Get.numberOfColumn - 1, 0), Quaternion.identity).GetComponent<SpaceShip>();
            spaceship.SetSpaceShip(false);
        }
    }
    /// <summary>
    /// Destroys everything queued in removecells and drops each object from cells and, for
    /// invaders, from cellInvaderList, then empties the queue. The cast assumes any cell that
    /// reports the invader group is a CellInvader.
    /// </summary>
    protected void RemovePickable()
    {
        IHitableByBall cell = null;
        for (int i = 0; i < removecells.Count; i++)
        {
            cells.Remove(removecells[i]);       // 해당 리스트에서 삭제

            cell = removecells[i].GetComponent<IHitableByBall>();
            if (cell.isCellGroup(CellGroup.Invader))
                cellInvaderList.Remove((CellInvader)cell);

            Destroy(removecells[i].gameObject);      // 해당 객체 delete.
        }

        removecells.Clear();
    }

    /// <summary>
    /// Starts a 0.5 s tween that moves every active cell one Block_Distance down in world space. It
    /// returns before the tweens finish, so callers wait on their own. Inactive cells stay put, and
    /// steel-tagged cells move only while isSteelBrickMove is false.
    /// </summary>
    protected void MoveGrid()
    {
        foreach (Transform bt in cells)
        {
            if (bt != null)
            {
                if (bt.gameObject.activeSelf == false)      //강철블록도 내려가서는 안됨
                    continue;

                Vector3 pos = bt.position + (Vector3.down * GameManager.Get.Block_Distance);

                if (isSteelBrickMove == false){
                    Utility.DOMove(bt, bt.position, pos, 0.5f);
                }
                else
                {
                    if (bt.gameObject.CompareTag("BrickSquareSteel") == false)
                        Utility.DOMove(bt, bt.position, pos, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Ends the stage as won and adds the final turn's unbanked points. Stars start at 1 and rise
    /// with the thresholds: with starCount_2 at 500 and starCount_3 at 900, a total of 700 gives 2
    /// stars and 950 gives 3. After half a second the result popup opens, and the score, the stage
    /// number and the achievement check are reported.
    /// </summary>
    protected virtual IEnumerator StageSuccess()
    {
        if (WarningEffect) 
        {
            Destroy(WarningEffect.gameObject);
        }

        isGamePlay = false;
        player.GameOver();
        EventManager.Get.SendGameEvent(GameEventType.ResultSuccess);
        totalPoint += nowTurnPoint;

        //별 갯수를 뽑아낸다.
        int star = 1;
        if (totalPoint >= dbStage.starCount_3)
            star = 3;
        else if (totalPoint >= dbStage.starCount_2)
            star = 2;

        yield return new WaitForSeconds(0.5f);

        UIPopupManager.Get.Show("UI_Stage_Success_Reslult", new object[] { totalPoint, star, dbStage.number });
        GPGSManager.Get.ReportScore(GPGSIds.leaderboard_high_score, totalPoint);
        GPGSManager.Get.ReportScore(GPGSIds.leaderboard_stage_clear, dbStage.number);
        GPGSManager.Get.AchievementsCheck(dbStage.number);
    }

    /// <summary>
    /// If the player owns a reset item and has not yet been offered one on this board, the
    /// reset-last-turn popup is shown instead of the failure result. A later failure on the same
    /// board goes straight to the failure event and result popup.
    /// </summary>
    protected void StageFailed()
    {
        isGamePlay = false;

        if (GameManager.Get.ItemValue("Item_Reset") > 0 && isReset) {
            isReset = false;
            UIPopupManager.Get.Show("UI_ResetLastTurn", isContinue);
        }
        else
        {
            EventManager.Get.SendGameEvent(GameEventType.ResultFailed);
            UIPopupManager.Get.Show("UI_Stage_Failed_Reslult", isContinue);
        }
    }

    /// <summary>
    /// Counts active cells in the brick or invader groups, skipping steel-tagged bricks, which
    /// therefore never block a clear. The stage is cleared only when that count is zero and
    /// stageLine is 0 or below, meaning every map row has been placed. Pickups left on the board do
    /// not matter.
    /// </summary>
    protected bool CheckClear()
    {
        IHitableByBall cell = null;
        int count = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null && cells[i].gameObject.activeSelf)
            {
                cell = cells[i].GetComponent<IHitableByBall>();

                if (cell.isCellGroup(CellGroup.Brick) || cell.isCellGroup(CellGroup.Invader))
                {
                    if (!cells[i].gameObject.CompareTag("BrickSquareSteel"))
                        ++count;
                }
            }
        }

        if (count == 0 && stageLine <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 패배포인트인지 추정
    /// </summary>
    protected bool CheckLose(float rayDistance)
    {
        // Picks one reference cell and casts a ray down from it against the bottom wall layer. The
        // reference is the first entry in cells that is not steel-tagged, is not a pickup or
        // extra-ball, and is active; because cells is in creation order, it belongs to the oldest
        // surviving row. If no cell qualifies, the ray starts at the world origin. An empty board
        // never loses.
        if (cells.Count == 0) return false;

        Vector3 pos = Vector3.zero;
        IHitableByBall cell = null;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                cell = cells[i].GetComponent<IHitableByBall>();

                if (cells[i].gameObject.CompareTag("BrickSquareSteel"))
                    continue;
                else if (cell.isCellGroup(CellGroup.Pickable) || cell.isCellGroup(CellGroup.AddBall))
                    continue;
                else if (cells[i].gameObject.activeSelf == false)      //강철블록도 내려가서는 안됨
                    continue;
                else
                    pos = cells[i].position;

                break;
            }
        }

        // Any hit within rayDistance block lengths counts as reaching the end line; with
        // Block_Distance 0.5 and 2.25 the ray is 1.125 units long.
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector3.down, GameManager.Get.Block_Distance * rayDistance, GlobalValue.MaskBottomWall);     //rayDistance배 길이 이내에 물체가 걸리면 끝라인에 도달했다고 판단하다

        if (!hit)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Scores a broken cell with a per-turn combo. Each break increments breakCell first and then
    /// adds breakCell times AddPoint, so with AddPoint 10 the first three breaks add 10, 20 and 30,
    /// for 60 in total. The displayed score includes these unbanked turn points.
    /// </summary>
    private void DeleteCell(Transform transArgs)
    {
        nowTurnPoint += ++breakCell * TableSettings.Get.AddPoint;

        removecells.Add(transArgs);
        EventManager.Get.SendGameEvent(GameEventType.UIScore, totalPoint + nowTurnPoint);
    }

    /// <summary>
    /// Pickups score nothing; they are only queued for removal.
    /// </summary>
    private void DeleteCellPickable(Transform transArgs)
    {
        removecells.Add(transArgs);
    }

    /// <summary>
    /// Plays the breaker effect and calls ItemBreaker on every brick and invader on the board;
    /// pickups are skipped. Invaders also receive whether the effect came from the item button
    /// (true) or a spaceship reward (false).
    /// </summary>
    private void ItemBreaker(bool isUseItem)
    {
        Instantiate(ResourceLoader.Get.GetLoadResources("st_Effect_01"));
        IHitableByBall cell;
        for (int i = 0; i < cells.Count; i++)
        {
            cell = cells[i].GetComponent<IHitableByBall>();
            if (cell != null)
            {
                if (cell.isCellGroup(CellGroup.Brick))
                {
                    ((Cell)cell).ItemBreaker();
                }
                else if (cell.isCellGroup(CellGroup.Invader))
                {
                    ((CellInvader)cell).ItemBreaker(isUseItem);
                }
            }
        }
    }

    /// <summary>
    /// Events reach the board only while it is enabled.
    /// </summary>
    protected void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    protected void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }
    /// <summary>
    /// Routes game events to the board. Most cases only adjust counters or queue objects; the next
    /// turn is resolved only when EndTurn arrives.
    /// </summary>
    public virtual void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.LostBallGameOver:
                StageFailed();
                break;
            case GameEventType.EndTurn:
                // From the first turn the player ends onward, steel bricks stop moving with the
                // grid.
                isSteelBrickMove = true;
                StartCoroutine("NextTurnCoroutine");
                break;
            case GameEventType.DeleteCell:
                DeleteCell(args[0] as Transform);
                break;
            case GameEventType.DeleteCellPickable:
                DeleteCellPickable(args[0] as Transform);
                break;
            case GameEventType.AddBall:
                // The collected pickup is queued like any other cell, and its ball is added at the
                // start of the next turn.
                ballToAddCount++;
                removecells.Add(args[0] as Transform);
                break;
            case GameEventType.ResetStage:
                // ToString is called on args[0], so it must not be null. The stage number comes
                // from the current stage, not from args.
                ResetBlockBreakBoard(this.dbStage.number, args[0].ToString());
                break;
            case GameEventType.NextStage:
                // args[0] is the stage to load; Convert.ToInt32 also accepts a numeric string.
                NextBlockBreakBoard(System.Convert.ToInt32(args[0]));
                break;
            case GameEventType.BtnBreaker:
                // Each Btn item case spends the item through UseItem and applies its effect only
                // when that call returns true.
                if (GameManager.Get.UseItem("Item_Breaker"))
                    ItemBreaker(true);
                break;

            case GameEventType.BtnResetTurn:
                StartCoroutine("ResetTurnItem");
                break;
            case GameEventType.BtnAddBall:
                if (GameManager.Get.UseItem("Item_AddBall"))
                    player.ItemAddBall();
                break;
            case GameEventType.BtnResetBall:
                if(GameManager.Get.UseItem("Item_Ball_Reset"))
                {
                    // The flag is set before BtnDownBall is broadcast, so the following turn skips
                    // the new row.
                    isResetBall = true;
                    EventManager.Get.SendGameEvent(GameEventType.BtnDownBall);
                }
                break;
            case GameEventType.BtnDivisionBall:
                if (GameManager.Get.UseItem("Item_DivisionBall"))
                    player.DivisionBall();
                break;
            case GameEventType.BtnShieldBall:
                if (GameManager.Get.UseItem("Item_ShieldBall"))
                    player.ShieldBall();
                break;
            case GameEventType.SpaceShip_Delete:
                // Clears only the per-spaceship guard; isSpaceShip still blocks new spawns.
                isSpaceShipCreate = false;
                break;
            case GameEventType.SpaceShip_Point:
                totalPoint += TableSettings.Get.SpaceShip_Point;
                EventManager.Get.SendGameEvent(GameEventType.UIScore, totalPoint + nowTurnPoint);
                break;
            case GameEventType.SpaceShip_Addball:
                ballToAddCount += TableSettings.Get.SpaceShip_AddBall;
                break;
            case GameEventType.SpaceShip_Breaker:
                ItemBreaker(false);
                break;
            case GameEventType.SpaceShip_Division:
                player.DivisionBall();
                break;
            case GameEventType.SpaceShip_Shield:
                player.ShieldBall();
                break;
            case GameEventType.Continue:
                // Started by name, like the other coroutines here.
                StartCoroutine("FailedContinue");
                break;
            case GameEventType.SpaceShip_Infinitye_Addball:
                ballToAddCount += TableSettings.Get.Setting("Infinite_SpaceShip_AddBall");
                break;

        }
    }
    /// <summary>
    /// Continues after a failure. It queues grid rows 0 through 3 with RemoveLine, passes the
    /// queued cells to SetVisible with false, moves every other cell up three rows (subtracting
    /// Vector3.down moves up), and then destroys the queue. stageLine rises by 2, so CreateLine
    /// will spawn two already placed map rows again. Play resumes after 1.5 s with the continue
    /// used up.
    /// </summary>
    IEnumerator FailedContinue()
    {
        RemoveLine(0);
        RemoveLine(1);
        RemoveLine(2);
        RemoveLine(3);

        foreach (Transform bt in cells)
        {
            if (bt != null)
            {
                if (!removecells.Contains(bt))
                {
                    Vector3 pos = bt.position - Vector3.down * GameManager.Get.Block_Distance * 3;
                    Utility.DOMove(bt, bt.position, pos, 0.5f);
                }
                else
                    Utility.SetVisible(bt, false);
            }
        }

        RemovePickable();
        stageLine += 2;
        Instantiate(ResourceLoader.Get.GetLoadResources("clock"));
        breakCell = 0;           //한턴에 깬 카운트 초기화 (보너스 점수 판정 용)
        ballToAddCount = 0;      //추가한 볼 카운트 초기화
        nowTurnPoint = 0;        //이번턴에 획득한 포인트 초기화 (보너스 점수 판정 용)

        StartCoroutine(player.ResetTurn(dbStage.ballCount));

        removecells.Clear();           //지워질 블럭 리스트 초기화

        // The score display drops back to totalPoint, leaving out the failed turn's unbanked
        // points.
        EventManager.Get.SendGameEvent(GameEventType.UIScore, totalPoint);
        yield return new WaitForEndOfFrame();
        EventManager.Get.SendGameEvent(GameEventType.ResetLastTurn);
        yield return new WaitForSeconds(1.5f);

        isGamePlay = true;
        isContinue = false;
        GameManager.Get.IsContinue = false;
    }

    /// <summary>
    /// Moves every cell that is not queued for removal up one row. Queued cells are passed to
    /// SetVisible with false and dropped from the queue, so they stay in cells instead of being
    /// destroyed. Turn counters and the displayed score go back to the banked totals, and the
    /// player restarts with the stage's ball count.
    /// </summary>
    IEnumerator ResetTurnItem()
    {
        
        foreach (Transform bt in cells)
        {
            if (bt != null)
            {
                if (!removecells.Contains(bt))
                {
                    Vector3 pos = bt.position - Vector3.down * GameManager.Get.Block_Distance;
                    Utility.DOMove(bt, bt.position, pos, 0.5f);
                }
                else
                    Utility.SetVisible(bt, false);
            }
        }

        Instantiate(ResourceLoader.Get.GetLoadResources("clock"));
        breakCell = 0;           //한턴에 깬 카운트 초기화 (보너스 점수 판정 용)
        ballToAddCount = 0;      //추가한 볼 카운트 초기화
        nowTurnPoint = 0;        //이번턴에 획득한 포인트 초기화 (보너스 점수 판정 용)

        StartCoroutine(player.ResetTurn(dbStage.ballCount));

        removecells.Clear();           //지워질 블럭 리스트 초기화

        EventManager.Get.SendGameEvent(GameEventType.UIScore, totalPoint);
        yield return new WaitForEndOfFrame();
        EventManager.Get.SendGameEvent(GameEventType.ResetLastTurn);
        yield return new WaitForSeconds(1.5f);

        isGamePlay = true;
    }

    /// <summary>
    /// Bounces the invaders off the board edges. If any invader is left of column 0 while moving
    /// left, a new positive speed is drawn; if any is right of the last column while moving right,
    /// a new negative one is drawn. With Line_X_Position -1.5, 7 columns and Block_Distance 0.5,
    /// the right edge is at 1.5. Null entries are skipped.
    /// </summary>
    void SetChangeDirection()
    {
        for (int i = 0; i < cellInvaderList.Count; i++)
        {
            if (cellInvaderList[i] != null)
            {
                if (DirectionX <= 0 && cellInvaderList[i].transform.position.x < GameManager.Get.Line_X_Position)
                {
                    DirectionX = Random.Range(0.01f, 0.2f);
                    continue;
                }
                else if (DirectionX > 0 && cellInvaderList[i].transform.position.x > GameManager.Get.Line_X_Position + (GameManager.Get.numberOfColumn - 1) * GameManager.Get.Block_Distance)
                {
                    DirectionX = Random.Range(0.01f, 0.2f) * -1;
                }
            }
        }
    }

    /// <summary>
    /// Moves invaders only while isGamePlay is set, after the edge check. The list is walked
    /// forward when moving left and backward when moving right, and every invader receives the same
    /// step.
    /// </summary>
    protected void Update()
    {
        if (isGamePlay)
        {
            SetChangeDirection();
            if (DirectionX <= 0)
            {
                for (int i = 0; i < cellInvaderList.Count; ++i)
                {
                    cellInvaderList[i].UpdateTime(new Vector3(DirectionX, 0));
                }
            }
            else
            {
                for (int i = cellInvaderList.Count-1; i >= 0; --i)
                {
                    cellInvaderList[i].UpdateTime(new Vector3(DirectionX, 0));
                }
            }
        }
    }
}
