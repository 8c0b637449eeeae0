/*
 * Serializes primitive values onto a caller-supplied stream as raw bytes, mostly through
 * BitConverter, so their byte order follows the running machine. The 64-bit integer overloads
 * instead write two 32-bit halves through Encode(uint), low half first. Nothing is buffered, so
 * bytes land in call order.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class BinaryEncoder
{
	//  variables
	private Stream stream;

	public BinaryEncoder(Stream stream)
	{
		this.stream = stream;
	}

	public void Encode(bool value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(byte value)
	{
		this.stream.WriteByte(value);
	}

	public void Encode(byte[] buffer)
	{
		this.stream.Write(buffer, 0, buffer.Length);
	}

	public void Encode(char ch)
	{
		byte[] bytes = BitConverter.GetBytes(ch);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(double value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(float value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(short value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(int value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Equals 2^32. Dividing by it yields the upper 32 bits, and the product with a uint stays
    /// ulong, so it cannot overflow.
    /// </summary>
    static readonly ulong mask32bits = 0x100000000;

    public void Encode(long value)
    {
        // Casting to UInt64 keeps the two's-complement bits, so -1 gives high and low both
        // 0xFFFFFFFF, and 0x100000005 gives high 1, low 5.
        UInt32 high = (UInt32)((UInt64)value / mask32bits);
        UInt32 low = (UInt32)((UInt64)value - high * mask32bits);

        Encode(low);
        Encode(high);
    }

    public void Encode(ushort value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(uint value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		this.stream.Write(bytes, 0, bytes.Length);
	}

	public void Encode(ulong value)
	{
		UInt32 high = (UInt32)(value / mask32bits);
		UInt32 low = (UInt32)(value - high * mask32bits);

		Encode(low);
		Encode(high);
    }
}
