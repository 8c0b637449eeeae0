/// <summary>
/// 공에 맞을수 있는 인터페이스.
/// 인베이더, 벽돌
/// </summary>
public interface IHitableByBall
{
    CellType GetHitableType();
    int GetCount();
    void SetHitableType(CellType hitableType);
    /// <summary>
    /// The hit takes an explicit count, so one call can apply several hits.
    /// </summary>
    void Hit(int count);
    bool isCellGroup(CellGroup cellGroup);
}
