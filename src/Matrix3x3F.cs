/// <summary>
/// Holds a 3x3 matrix of FixedPoint entries whose first index picks the input component it
/// multiplies in MultiplyVector3, so m10 scales v.y into res.x. SetAxisAngle fills it from the
/// table sine and cosine of a whole-degree angle, which gives a rotation when the axis has unit
/// length, with every product truncated to hundredths. InverseOrthonormal transposes in place,
/// changing this matrix as well as returning it, which inverts only orthonormal matrices such as
/// rotations.
/// </summary>
public struct Matrix3x3F
{
	public FixedPoint m00;
	public FixedPoint m01;
	public FixedPoint m02;
	public FixedPoint m10;
	public FixedPoint m11;
	public FixedPoint m12;
	public FixedPoint m20;
	public FixedPoint m21;
	public FixedPoint m22;

	public void SetAxisAngle(Vector3F rotationAxis , int degree)
	{
		var s = Mathi.sin(degree);
		var c = Mathi.cos(degree);

		var x = rotationAxis.x;
		var y = rotationAxis.y;
		var z = rotationAxis.z;

		var x2 = x * x;
		var y2 = y * y;
		var z2 = z * z;
		var xy = x * y;
		var yz = y * z;
		var zx = z * x;
		var xs = x * s;
		var ys = y * s;
		var zs = z * s;
		var c1m = FixedPoint.One - c;

		m00 = c1m * x2 + c;
		m10 = c1m * xy - zs;
		m20 = c1m * zx + ys;

		m01 = c1m * xy + zs;
		m11 = c1m * y2 + c;
		m21 = c1m * yz - xs;

		m02 = c1m * zx - ys;
		m12 = c1m * yz + xs;
		m22 = c1m * z2 + c;
	}

	public Vector3F MultiplyVector3 (Vector3F v)
	{
		Vector3F res;
		res.x = m00 * v.x + m10 * v.y + m20 * v.z;
		res.y = m01 * v.x + m11 * v.y + m21 * v.z;
		res.z = m02 * v.x + m12 * v.y + m22 * v.z;
		return res;
	}

	public Matrix3x3F InverseOrthonormal()
	{
		Mathi.Swap(ref this.m01, ref this.m10);
		Mathi.Swap(ref this.m02, ref this.m20);
		Mathi.Swap(ref this.m12, ref this.m21);
		return this;
	}

	public override string ToString()
	{
		return string.Format("{0} {1} {2}\n{3} {4} {5}\n{6} {7} {8}", m00, m01, m02, m10, m11, m12, m20, m21, m22);
	}
}
