/// <summary>
/// A sphere in fixed-point math: a center point and a radius.
/// </summary>
public struct Sphere3F
{
    public Vector3F center;
    public FixedPoint radius;
}
