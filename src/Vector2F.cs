/// <summary>
/// A 2D vector of FixedPoint values.
/// </summary>
public struct Vector2F
{
	public FixedPoint x;
	public FixedPoint y;

	/// <summary>
	/// Sum of the componentwise products, using FixedPoint's own * and +: (1,2)·(3,4) gives 3 + 8 =
	/// 11.
	/// </summary>
	public static FixedPoint Dot(Vector2F a, Vector2F b)
	{
		return a.x * b.x + a.y * b.y;
	}

	public static Vector2F operator +(Vector2F a, Vector2F b)
	{
		Vector2F res;
		res.x = a.x + b.x;
		res.y = a.y + b.y;
		return res;
	}

	public static Vector2F operator -(Vector2F a, Vector2F b)
	{
		Vector2F res;
		res.x = a.x - b.x;
		res.y = a.y - b.y;
		return res;
	}

	/// <summary>
	/// Scales both components by b. This struct defines only the vector-times-scalar order, v * s.
	/// </summary>
	public static Vector2F operator *(Vector2F a, FixedPoint b)
	{
		Vector2F res;
		res.x = a.x * b;
		res.y = a.y * b;
		return res;
	}
}
