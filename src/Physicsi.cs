/*
 * Decides whether a circle moved from pt1 along dir for distance touches a second circle, by
 * testing the squared distance from the second centre to the swept segment against the squared sum
 * of the radii.
 */
using UnityEngine;

public static class Physicsi
{
	static FixedPoint SqDistPointSegment2D(Vector2F a, Vector2F b, Vector2F c)
	{
		Vector2F ab = b - a;
		Vector2F ac = c - a;
		Vector2F bc = c - b;

		FixedPoint e = Vector2F.Dot(ac, ab);

		// A projection at or before a makes a the closest point; at or past the end, b is.
		if (e <= FixedPoint.Zero)
			return Vector2F.Dot(ac, ac);

		FixedPoint f = Vector2F.Dot(ab, ab);
		if (e >= f)
			return Vector2F.Dot(bc, bc);

		return Vector2F.Dot(ac, ac) - e * e / f;
	}

	public static bool CircleCast(Vector2F pt1, FixedPoint r1, Vector2F dir, FixedPoint distance, Vector2F pt2, FixedPoint r2)
	{
		Vector2F dest = pt1 + dir * distance;
		FixedPoint sqDist = SqDistPointSegment2D(pt1, dest, pt2);

		FixedPoint radiusSum = r1 + r2;
		return sqDist <= radiusSum * radiusSum;
	}
}
