/*
 * Stores a signed decimal with two fractional digits as an int count of hundredths scaled by
 * Mathi.INT_UNIT, so raw 150 is 1.50 and raw -5 is -0.05. Constructors, From and Set build that
 * count from an integer part plus added tenths and hundredths, or round it from a float. The
 * operators work on raw counts, rescaling by the unit after multiply and before divide. The same
 * count doubles as a percentage through FromPercentageValue and GetPercentage, and Parse reads
 * decimal text.
 */
using System;

public struct FixedPoint
{
	/// <summary>
	/// Count of hundredths; every operator and comparison reads it directly, and any int is
	/// accepted as a value.
	/// </summary>
	public int RawValue;

	private static char[] separators = new char[] { '.' };

	public static readonly FixedPoint MinValue = FromRawValue(int.MinValue);
	public static readonly FixedPoint MaxValue = FromRawValue(int.MaxValue);
	public static readonly FixedPoint Zero = FromRawValue(0);
	public static readonly FixedPoint One = FromRawValue(Mathi.INT_UNIT);
	/// <summary>
	/// PointOne and PointZeroOne must stay declared above the constants built with tenths or
	/// hundredths, because static fields initialize in text order and those constructors read them.
	/// </summary>
	public static readonly FixedPoint PointOne = FromRawValue(10);
	public static readonly FixedPoint PointZeroOne = FromRawValue(1);
	public static readonly FixedPoint Two = From(2, 0, 0);
	public static readonly FixedPoint Ten = From(10, 0, 0);
	public static readonly FixedPoint Thousand = From(1000, 0, 0);
	public static readonly FixedPoint OnePointOne = From(1, 1, 0);
	public static readonly FixedPoint OnePointFive = From(1, 5, 0);
	public static readonly FixedPoint MinusOne = From(-1, 0, 0);
	public static readonly FixedPoint HalfPoint = From(0, 5, 0);
	public static readonly FixedPoint PointOneFive = From(0, 1, 5);
	public static readonly FixedPoint PointNineNine = From(0, 9, 9);

	public FixedPoint(float value)
	{
		RawValue = Mathi.FloatToBigInt(value);
	}

	public FixedPoint(FixedPoint value)
	{
		RawValue = value.RawValue;
	}

	public FixedPoint(int integerPart)
	{
		RawValue = Mathi.IntToBigInt(integerPart);
	}

	/// <summary>
	/// Tenths are added to the scaled integer part whatever its sign, so (-1, 5) gives raw -100 +
	/// 50 = -50, which is -0.50 rather than -1.50.
	/// </summary>
	public FixedPoint(int integerPart, int tenths)
	{
		RawValue = Mathi.IntToBigInt(integerPart);
		if(0 != tenths)
		{
			RawValue += PointOne.RawValue * tenths;
		}
	}

	public FixedPoint(int integerPart, int tenths, int hundredths)
	{
		RawValue = Mathi.IntToBigInt(integerPart);

		if (0 != tenths)
		{
			RawValue += PointOne.RawValue * tenths;
		}

		if (0 != hundredths)
		{
			RawValue += PointZeroOne.RawValue * hundredths;
		}
	}

	public void Set(float value)
	{
		RawValue = Mathi.FloatToBigInt(value);
	}

	public static explicit operator FixedPoint(float value)
	{
		return new FixedPoint(value);
	}

	public static FixedPoint FromNondeterministic (float value)
	{
		return new FixedPoint(value);
	}

	public static FixedPoint From(int integerPart)
	{
		return new FixedPoint(integerPart);
	}

	public static FixedPoint From(int integerPart, int tenths)
	{
		return new FixedPoint(integerPart, tenths);
	}

	public static FixedPoint From(int integerPart, int tenths, int hundredths)
	{
		return new FixedPoint(integerPart, tenths, hundredths);
	}

	public void Set(int integerPart)
	{
		RawValue = Mathi.IntToBigInt(integerPart);
	}

	public void Set(int integerPart, int tenths)
	{
		RawValue = Mathi.IntToBigInt(integerPart);
		if (0 != tenths)
		{
			RawValue += PointOne.RawValue * tenths;
		}
	}

	public void Set(int integerPart, int tenths, int hundredths)
	{
		RawValue = Mathi.IntToBigInt(integerPart);

		if (0 != tenths)
		{
			RawValue += PointOne.RawValue * tenths;
		}

		if (0 != hundredths)
		{
			RawValue += PointZeroOne.RawValue * hundredths;
		}
	}

	public void SetRawValue(int value)
	{
		RawValue = value;
	}

	/// <summary>
	/// Treats the raw count as a percentage: 100 means 100 percent and equals One.
	/// </summary>
	public static FixedPoint FromPercentageValue(int value)
	{
		FixedPoint fp;
		fp.RawValue = value;
		return fp;
	}

	public static FixedPoint FromRawValue(int value)
	{
		FixedPoint fp;
		fp.RawValue = value;
		return fp;
	}

	/// <summary>
	/// Changes this value in place and also returns it. The same holds for DivideByInt and Square.
	/// </summary>
	public FixedPoint MultiplyByInt(int value)
	{
		this.RawValue *= value;
		return this;
	}

	public FixedPoint DivideByInt(int value)
	{
		this.RawValue /= value;
		return this;
	}

	/// <summary>
	/// Scales an int by this value read as a percentage, truncating toward zero: raw 150 and value
	/// 40 give 6000 / 100 = 60.
	/// </summary>
	public int PercentageModifier(int value)
	{
		value *= this.RawValue;
		return value / Mathi.INT_UNIT;
	}

	public FixedPoint Square()
	{
		this.RawValue = this.RawValue * this.RawValue / Mathi.INT_UNIT;
		return this;
	}

	/// <summary>
	/// Multiplies by the unit before the integer square root so the result stays in hundredths:
	/// 2.00 is raw 200, 20000 gives 141, so 1.41, with the rest of the fraction truncated.
	/// </summary>
	public FixedPoint SquareRoot()
	{
		return FromRawValue((int)Mathi.Sqrt((uint)(RawValue*Mathi.INT_UNIT)));
	}

	public static FixedPoint operator -(FixedPoint a)
	{
		return FromRawValue(-a.RawValue);
	}

	public static FixedPoint operator +(FixedPoint v1, FixedPoint v2)
	{
		return FromRawValue(v1.RawValue + v2.RawValue);
	}

	public static FixedPoint operator -(FixedPoint v1, FixedPoint v2)
	{
		return FromRawValue(v1.RawValue - v2.RawValue);
	}

	/// <summary>
	/// The raw product carries the unit twice, so one division rescales it: 1.50 * 2.00 is 150 *
	/// 200 / 100 = 300, or 3.00; the int product is formed before that division.
	/// </summary>
	public static FixedPoint operator *(FixedPoint v1, FixedPoint v2)
	{
		return FromRawValue(v1.RawValue * v2.RawValue / Mathi.INT_UNIT);
	}

	/// <summary>
	/// Scales the dividend up first to keep two digits: 1.50 / 2.00 is 150 * 100 / 200 = 75, or
	/// 0.75, and the quotient truncates toward zero.
	/// </summary>
	public static FixedPoint operator /(FixedPoint v1, FixedPoint v2)
	{
		return FromRawValue(v1.RawValue * Mathi.INT_UNIT / v2.RawValue);
	}

	public static bool operator ==(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue == v2.RawValue;
	}
	public static bool operator !=(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue != v2.RawValue;
	}
	public static bool operator <(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue < v2.RawValue;
	}
	public static bool operator <=(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue <= v2.RawValue;
	}
	public static bool operator >(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue > v2.RawValue;
	}
	public static bool operator >=(FixedPoint v1, FixedPoint v2)
	{
		return v1.RawValue >= v2.RawValue;
	}

	public override bool Equals(object other)
	{
		if (other is FixedPoint)
		{
			return ((FixedPoint)other).RawValue == this.RawValue;
		}

		return false;
	}

	public override string ToString()
	{
		// Builds the sign, whole part and two fraction digits from the absolute raw value: raw
		// -105 gives "-1.05" and raw 7 gives "0.07".
		return string.Format("{0}{1}.{2}", 0 <= RawValue ? string.Empty : "-", Mathi.Abs(RawValue) / Mathi.INT_UNIT, (Mathi.Abs(RawValue) % Mathi.INT_UNIT).ToString("D2"));
	}

	public float ToNondeterministic()
	{
		return Mathi.BigIntToFloat(RawValue);
	}

	public float ToFloat()
	{
		return Mathi.BigIntToFloat(RawValue);
	}

	public int ToInt()
	{
		return Mathi.BigIntToInt(RawValue);
	}

	public int GetPercentage()
	{
		return RawValue;
	}		

	public override int GetHashCode()
	{
		return this.RawValue.GetHashCode();
	}

	public static FixedPoint Parse(string s)
	{
		string[] temp = s.Split(FixedPoint.separators, StringSplitOptions.None);

		if (2 == temp.Length)
		{
			string p1 = temp[0];
			// Read from the text because an integer part of "-0" parses to 0 and loses the sign;
			// the test below uses this flag only when that integer part is zero.
			bool isMinus = '-' == p1[0];

			int rawValue = Mathi.IntToBigInt(int.Parse(p1));
			// The fraction text is read as hundredths from its first two digits: "1.25" gives raw
			// 125, "-0.5" gives raw -50 and "0.125" gives raw 12.
			int fractionValue = int.Parse((temp[1] + "0").Substring(0, 2));

			// The fraction takes the sign of the integer part: "-1.25" gives -100 - 25 = -125.
			if(0 < rawValue || (0 == rawValue && false == isMinus))
			{
				rawValue += fractionValue;
			}
			else
			{
				rawValue -= fractionValue;
			}

			return FixedPoint.FromRawValue(rawValue);
		}
		else if (1 == temp.Length)
		{
			return FixedPoint.From(int.Parse(temp[0]));
		}
		else
		{
			// Text with more than one dot, such as "1.2.3", yields zero.
			return FixedPoint.Zero;
		}
	}
}
