/*
 * Provides the integer and fixed-point helpers behind FixedPoint: the scale constant of 100,
 * conversions between int, float and raw hundredths, min, max, clamp and lerp overloads, a bitwise
 * integer square root, and whole-degree trigonometry read from lookup tables. Float conversions go
 * through Unity's Mathf; the other helpers use int arithmetic that truncates toward zero. Every
 * member is static, and the tables are only read.
 */
using UnityEngine;

public static class Mathi
{
	/// <summary>
	/// Number of raw steps per whole unit; it is why FixedPoint keeps two decimal digits.
	/// </summary>
	public const int INT_UNIT = 100;
	public const float INV_INT_UNIT = 1.0f / INT_UNIT;

	/// <summary>
	/// Both tables are indexed by a degree from 0 to 359 after sin or cos wraps the angle, and each
	/// entry is returned as a raw FixedPoint value.
	/// </summary>
	private static int[] sinTable = new int[] { 0, 2, 3, 5, 7, 9, 10, 12, 14, 16, 17, 19, 21, 22, 24, 26, 28, 29, 31, 33, 34, 36, 37, 39, 41, 42, 44, 45, 47, 48, 50, 52, 53, 54, 56, 57, 59, 60, 62, 63, 64, 66, 67, 68, 69, 71, 72, 73, 74, 75, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 87, 88, 89, 90, 91, 91, 92, 93, 93, 94, 95, 95, 96, 96, 97, 97, 97, 98, 98, 98, 99, 99, 99, 99, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 99, 99, 99, 99, 98, 98, 98, 97, 97, 97, 96, 96, 95, 95, 94, 93, 93, 92, 91, 91, 90, 89, 88, 87, 87, 86, 85, 84, 83, 82, 81, 80, 79, 78, 77, 75, 74, 73, 72, 71, 69, 68, 67, 66, 64, 63, 62, 60, 59, 57, 56, 54, 53, 52, 50, 48, 47, 45, 44, 42, 41, 39, 37, 36, 34, 33, 31, 29, 28, 26, 24, 22, 21, 19, 17, 16, 14, 12, 10, 9, 7, 5, 3, 2, 0, -2, -3, -5, -7, -9, -10, -12, -14, -16, -17, -19, -21, -22, -24, -26, -28, -29, -31, -33, -34, -36, -37, -39, -41, -42, -44, -45, -47, -48, -50, -52, -53, -54, -56, -57, -59, -60, -62, -63, -64, -66, -67, -68, -69, -71, -72, -73, -74, -75, -77, -78, -79, -80, -81, -82, -83, -84, -85, -86, -87, -87, -88, -89, -90, -91, -91, -92, -93, -93, -94, -95, -95, -96, -96, -97, -97, -97, -98, -98, -98, -99, -99, -99, -99, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -99, -99, -99, -99, -98, -98, -98, -97, -97, -97, -96, -96, -95, -95, -94, -93, -93, -92, -91, -91, -90, -89, -88, -87, -87, -86, -85, -84, -83, -82, -81, -80, -79, -78, -77, -75, -74, -73, -72, -71, -69, -68, -67, -66, -64, -63, -62, -60, -59, -57, -56, -54, -53, -52, -50, -48, -47, -45, -44, -42, -41, -39, -37, -36, -34, -33, -31, -29, -28, -26, -24, -22, -21, -19, -17, -16, -14, -12, -10, -9, -7, -5, -3, -2 };
	private static int[] cosTable = new int[] { 100, 100, 100, 100, 100, 100, 99, 99, 99, 99, 98, 98, 98, 97, 97, 97, 96, 96, 95, 95, 94, 93, 93, 92, 91, 91, 90, 89, 88, 87, 87, 86, 85, 84, 83, 82, 81, 80, 79, 78, 77, 75, 74, 73, 72, 71, 69, 68, 67, 66, 64, 63, 62, 60, 59, 57, 56, 54, 53, 52, 50, 48, 47, 45, 44, 42, 41, 39, 37, 36, 34, 33, 31, 29, 28, 26, 24, 22, 21, 19, 17, 16, 14, 12, 10, 9, 7, 5, 3, 2, 0, -2, -3, -5, -7, -9, -10, -12, -14, -16, -17, -19, -21, -22, -24, -26, -28, -29, -31, -33, -34, -36, -37, -39, -41, -42, -44, -45, -47, -48, -50, -52, -53, -54, -56, -57, -59, -60, -62, -63, -64, -66, -67, -68, -69, -71, -72, -73, -74, -75, -77, -78, -79, -80, -81, -82, -83, -84, -85, -86, -87, -87, -88, -89, -90, -91, -91, -92, -93, -93, -94, -95, -95, -96, -96, -97, -97, -97, -98, -98, -98, -99, -99, -99, -99, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -99, -99, -99, -99, -98, -98, -98, -97, -97, -97, -96, -96, -95, -95, -94, -93, -93, -92, -91, -91, -90, -89, -88, -87, -87, -86, -85, -84, -83, -82, -81, -80, -79, -78, -77, -75, -74, -73, -72, -71, -69, -68, -67, -66, -64, -63, -62, -60, -59, -57, -56, -54, -53, -52, -50, -48, -47, -45, -44, -42, -41, -39, -37, -36, -34, -33, -31, -29, -28, -26, -24, -22, -21, -19, -17, -16, -14, -12, -10, -9, -7, -5, -3, -2, 0, 2, 3, 5, 7, 9, 10, 12, 14, 16, 17, 19, 21, 22, 24, 26, 28, 29, 31, 33, 34, 36, 37, 39, 41, 42, 44, 45, 47, 48, 50, 52, 53, 54, 56, 57, 59, 60, 62, 63, 64, 66, 67, 68, 69, 71, 72, 73, 74, 75, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 87, 88, 89, 90, 91, 91, 92, 93, 93, 94, 95, 95, 96, 96, 97, 97, 97, 98, 98, 98, 99, 99, 99, 99, 100, 100, 100, 100, 100 };
	/// <summary>
	/// Indexed by raw value plus INT_UNIT, as acosDegree computes it.
	/// </summary>
	private static int[] acosTable = new int[] { 180, 171, 168, 165, 163, 161, 160, 158, 156, 155, 154, 152, 151, 150, 149, 148, 147, 146, 145, 144, 143, 142, 141, 140, 139, 138, 137, 136, 136, 135, 134, 133, 132, 132, 131, 130, 129, 129, 128, 127, 126, 126, 125, 124, 124, 123, 122, 122, 121, 120, 120, 119, 118, 118, 117, 116, 116, 115, 114, 114, 113, 112, 112, 111, 111, 110, 109, 109, 108, 108, 107, 106, 106, 105, 105, 104, 103, 103, 102, 102, 101, 100, 100, 99, 99, 98, 98, 97, 96, 96, 95, 95, 94, 94, 93, 92, 92, 91, 91, 90, 90, 89, 88, 88, 87, 87, 86, 85, 85, 84, 84, 83, 83, 82, 81, 81, 80, 80, 79, 79, 78, 77, 77, 76, 76, 75, 74, 74, 73, 73, 72, 71, 71, 70, 70, 69, 68, 68, 67, 67, 66, 65, 65, 64, 63, 63, 62, 61, 61, 60, 60, 59, 58, 57, 57, 56, 55, 55, 54, 53, 53, 52, 51, 50, 50, 49, 48, 47, 47, 46, 45, 44, 43, 43, 42, 41, 40, 39, 38, 37, 36, 35, 34, 33, 32, 31, 30, 29, 28, 27, 25, 24, 23, 21, 19, 18, 16, 14, 11, 8, 0 };

	public static int Min(int v1, int v2)
	{
		return v1 < v2 ? v1 : v2;
	}

	public static long Min(long v1, long v2)
	{
		return v1 < v2 ? v1 : v2;
	}

	public static int Max(int v1, int v2)
	{
		return v1 > v2 ? v1 : v2;
	}

	public static long Max(long v1, long v2)
	{
		return v1 > v2 ? v1 : v2;
	}

	public static int Abs(int v)
	{
		return v > 0 ? v : -v;
	}

	public static FixedPoint Min(FixedPoint v1, FixedPoint v2)
	{
		return v1 < v2 ? v1 : v2;
	}

	public static FixedPoint Max(FixedPoint v1, FixedPoint v2)
	{
		return v1 > v2 ? v1 : v2;
	}

	public static FixedPoint Abs(FixedPoint v)
	{
		return v > FixedPoint.Zero ? v : -v;
	}
	public static FixedPoint Sqrt(FixedPoint v)
	{
		return FixedPoint.FromRawValue((int)Mathi.Sqrt((uint)(v.RawValue * INT_UNIT)));
	}

	/// <summary>
	/// Returns the floor of the square root, settling one result bit per pass: for 10, one falls to
	/// 4, the first pass leaves op 6 and res 4, the second leaves op 1 and res 3, which is
	/// returned.
	/// </summary>
	public static uint Sqrt(uint a_nInput)
	{
        uint op  = a_nInput;
        uint res = 0;
        uint one = 1u << 30; // The second-to-top bit is set: use 1u << 14 for uint16_t type; use 1uL<<30 for uint32_t type

        // "one" starts at the highest power of four <= than the argument.
        while (one > op)
        {
            one >>= 2;
        }

        // Each pass tests whether the next bit can be set without the square of res exceeding the
        // input, and subtracts that share from op when it fits.
        while (one != 0)
        {
            if (op >= res + one)
            {
                op = op - (res + one);
                res += 2 * one;
            }
            res >>= 1;
            one >>= 2;
        }
        return res;
	}

	public static float BigIntToFloat(int i)
	{
		return i * Mathi.INV_INT_UNIT;
	}

	public static int IntToBigInt(int i)
	{
		return i * Mathi.INT_UNIT;
	}

	public static int BigIntToInt(int i)
	{
		return i / Mathi.INT_UNIT;
	}

	public static int FloatToBigInt(float f)
	{
		// Rounds instead of truncating, so a product that float error leaves just below a whole
		// number still maps to it; 1.234 gives 123.
		return Mathf.RoundToInt(f * Mathi.INT_UNIT);
	}

	public static int CeilToInt(FixedPoint value)
	{
		// For values above zero, adding 0.99 and then truncating rounds up: 1.01 gives 2, while
		// 1.00 stays 1. Truncating alone rounds the others up: -1.50 gives -1.
		return value > FixedPoint.Zero ? (value + FixedPoint.PointNineNine).ToInt() : value.ToInt();
	}

	/// <summary>
	/// Applies a percentage and rounds any leftover up: 7 at 15 percent is 105, remainder 5, so 2.
	/// A negative product leaves a remainder of zero or below, so it truncates toward zero.
	/// </summary>
	public static int PercentCeil(int value, int percents)
	{
		int result = value * percents;
		if (result % Mathi.INT_UNIT > 0)
		{
			return (result / Mathi.INT_UNIT) + 1;
		}

		return result / Mathi.INT_UNIT;
	}

	/// <summary>
	/// Rounds to the nearest multiple of rounder, with halves going up: 17 with rounder 5 gives 19
	/// / 5 * 5 = 15, and 18 gives 20. A rounder of zero returns the value unchanged and avoids
	/// dividing by zero.
	/// </summary>
	public static int Round(int value, int rounder)
	{
		if(0 == rounder)
			return value;

		int halfRounder = (value + rounder/2);
		return halfRounder/rounder*rounder;
	}

	public static void Swap<T> (ref T lhs, ref T rhs)
	{
		T temp = lhs;
		lhs = rhs;
		rhs = temp;
	}

	// interpolation from/to depends on t/Max.
	public static int Lerp(int from, int to, int t, int max)
	{
		if (max == 0)
		{
			return to;
		}

		// Multiplies before dividing so the fraction of t survives integer division: from 0 to 100
		// with t 3 of max 4 gives 300 / 4 = 75; t outside 0..max is clamped first.
		return from + ((to - from) * Mathi.Clamp(t, 0, max)) / max;
	}

	public static FixedPoint Lerp(FixedPoint from, FixedPoint to, FixedPoint t)
	{
		return from + (to - from) * Clamp (t, FixedPoint.Zero, FixedPoint.One);
	}

	public static int Clamp(int value, int floor, int ceil)
	{
		if (value > ceil)
		{
			return ceil;
		}
		else if (value < floor)
		{
			return floor;
		}

		return value;
	}

	public static long Clamp(long value, long floor, long ceil)
	{
		if (value > ceil)
		{
			return ceil;
		}
		else if (value < floor)
		{
			return floor;
		}

		return value;
	}

	public static FixedPoint Clamp(FixedPoint value, FixedPoint floor, FixedPoint ceil)
	{
		if (value > ceil)
		{
			return ceil;
		}
		else if (value < floor)
		{
			return floor;
		}

		return value;
	}

	/// <summary>
	/// Moves lhs toward rhs by at most clampedDelta without passing it: 1.00 toward 1.30 with 0.20
	/// gives 1.20, and toward 0.90 with 0.20 gives 0.90.
	/// </summary>
	public static FixedPoint ClampedMove(FixedPoint lhs, FixedPoint rhs, FixedPoint clampedDelta)
	{
		FixedPoint delta = rhs - lhs;

		if(FixedPoint.Zero < delta)
		{
			return lhs + Mathi.Min(delta, clampedDelta);
		}

		return lhs - Mathi.Min(-delta, clampedDelta);
	}
	
	/// <summary>
	/// Adds whole turns until the angle is non-negative, then reduces modulo 360, so -30 reads
	/// entry 330 and 400 reads entry 40.
	/// </summary>
	public static FixedPoint sin(int degree)
	{
		while(0 > degree)
		{
			degree += 360;
		}
		
		int degreeMod = degree % 360;
		return FixedPoint.FromRawValue(sinTable[degreeMod]);
	}
	
	public static FixedPoint cos(int degree)
	{
		while(0 > degree)
		{
			degree += 360;
		}
		int degreeMod = degree % 360;
		return FixedPoint.FromRawValue(cosTable[degreeMod]);
	}
	
	public static int acosDegree(FixedPoint value)
	{
		// Only raw values strictly between -100 and 100 index the table, so 0.00 reads entry 100
		// and -0.50 reads entry 50; values at or above 1.00 give 0, and values at or below -1.00
		// give 180.
		if(-1 * Mathi.INT_UNIT < value.RawValue)
		{
			if(value.RawValue < Mathi.INT_UNIT)
			{
				return acosTable[value.RawValue + Mathi.INT_UNIT];
			}
			else
			{
				return 0;
			}
		}
		return 180;
	}
}
