/// <summary>
/// 스크린 요소
/// </summary>
public enum ScreenElement
{
    /// <summary>
    /// ScreenNone is 0, so an unset ScreenElement field reads as no screen.
    /// </summary>
    ScreenNone,
    ScreenIntro,
    ScreenLobby,
    ScreenLobbyReset,
    ScreenStagePlay,
    ScreenOneShotPlay,
    ScreenPrivacyPolicy,
    ScreenInfinitePlay
}

public enum BallState
{
    NormalBall,
    DivisionBall,
    ShieldBall,
    /// <summary>
    /// BallMAX comes after the three real states with value 3, so it can serve as their count.
    /// </summary>
    BallMAX,
}

public enum CellGroup
{
    Invader,    //인베이더
    Brick,      //벽돌
    Pickable,   //먹을수 있는 아이템
    AddBall     //공추가
};

public enum CellType
{
    /// <summary>
    /// Member prefixes follow CellGroup: Invader_, Brick_ and Pickable_ values, then Ball_Add for
    /// AddBall. None is 0 and Max is 24, which equals the number of members before it, None
    /// included.
    /// </summary>
    None,
    Invader_Time,
    Invader_DualTime,
    Invader_Rotation,
    Invader_DualRotation,
    Invader_Small,
    Brick_Square,
    Brick_Triangle,
    Brick_Triangle90,
    Brick_Triangle180,
    Brick_Triangle270,
    Brick_Width,
    Brick_Height,
    Brick_Cross,
    Brick_Square_Steel,
    Brick_Triangle_Steel,
    Brick_Triangle90_Steel,
    Brick_Triangle180_Steel,
    Brick_Triangle270_Steel,
    Pickable_Width,
    Pickable_Height,
    Pickable_Cross,
    Pickable_Fountain,
    Ball_Add,
    Max,
}

public enum ELayerName
{
    Balll,          //공
    BottomWall,     //바닥
    Wall,           //벽
    Hitable,        //블럭
    Pickable,       //획득아이템
    Bullet,         //탄환
    BallAdd,        //떨어지는 공
    InputArea,      //입력 영역
    SpaceShip       //보너스 우주선
}

public enum E_PatchState
{
    Begin,
    Processing,
    End,
    Fail,
}

public enum E_PatchType
{
    None,
    ManagerInitialize,
    Signin,
    LoadDataTable,
    PrivacyPolicy,
    Patch_End,
}

public enum PatchStep
{
    Initialize,
    Update,
    Success,
    Fail,
}

public enum GameEventType
{
    // Base
    None = -1,

    // PATCH
    StartPatch = 1000,
    /// <summary>
    /// Members without explicit values continue from the previous one, so EndPatch is 1001 and
    /// InGame_RETRY is 1007.
    /// </summary>
    EndPatch,
    InGame_Pause,
    InGame_Play,
    InGame_Start_Turn,
    InGame_Start_EndTurn,
    InGame_HOME,
    InGame_RETRY,



    // InGame
    EndTurn = 2000,
    /// <summary>
    /// Counting restarts from EndTurn = 2000, so DeleteCell is 2001. Every later member, the button
    /// and sound groups included, continues this run without gaps: ResetInfinite is 2009,
    /// BtnBreaker is 2012 and SpaceShip_Infinitye_Addball is 2049. Inserting a member anywhere here
    /// shifts every later value.
    /// </summary>
    DeleteCell,
    DeleteCellPickable,
    ShowStartTurnBtns,
    ShowTurnPlayBtns,
    HideBtns,
    LostBallGameOver,
    ResultSuccess,
    ResultFailed,

    // btn
    ResetInfinite,
    ResetStage,
    NextStage,



    // btn pickable
    BtnBreaker,
    BtnAddBall,
    BtnDivisionBall,
    BtnDownBall,
    BtnResetBall,
    BtnResetTurn,
    BtnShieldBall,


    // sound
    StunFinish,
    BottomWallHit,

    AddBall,
    DeleteBall,
    DivisionBall,

    ShotInvaderLeftBullet,
    ShotInvaderRightBullet,
    ShotInvaderCenterBullet,

    ShotEffectStart,
    ShotEffectEnd,

    SpaceShip_Point,
    SpaceShip_Addball,
    SpaceShip_Division,
    SpaceShip_Breaker,
    SpaceShip_Shield,
    SpaceShip_Delete,

    UIScore,
    ScreenClear,
    InitProgressBar,

    SpaceShipOn,
    SpaceShipOff,

    UIBallInput,
    UIBallShot,
    UIBallExit,

    ResetLastTurn,
    ReShowUI,
    Continue,
    UIBestScore,

    UITurn,
    UIBestTurn,

    SpaceShip_Infinitye_Addball,
}
