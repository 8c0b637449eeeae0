/// <summary>
/// A 3D vector of FixedPoint values; x, y and z are its only fields.
/// </summary>
public struct Vector3F
{
	public FixedPoint x;
	public FixedPoint y;
	public FixedPoint z;
}
