using System;
using System.IO;

/// <summary>
/// Reads what BinaryEncoder writes, with BitConverter and so in the same byte order. Each Decode
/// returns false when the stream holds fewer bytes than the value needs.
/// </summary>
public class BinaryDecoder
{
	//  variables
	private Stream stream;

	public BinaryDecoder(Stream stream)
	{
		this.stream = stream;
	}

	public bool Decode(out byte[] buffer, int count)
	{
		buffer = new byte[count];
		return this.stream.ReadAtLeast(buffer, count, false) == count;
	}

	public bool Decode(out float value)
	{
		byte[] bytes;
		bool isRead = Decode(out bytes, sizeof(float));
		value = isRead ? BitConverter.ToSingle(bytes, 0) : 0f;
		return isRead;
	}

	public bool Decode(out int value)
	{
		byte[] bytes;
		bool isRead = Decode(out bytes, sizeof(int));
		value = isRead ? BitConverter.ToInt32(bytes, 0) : 0;
		return isRead;
	}

	public bool Decode(out ushort value)
	{
		byte[] bytes;
		bool isRead = Decode(out bytes, sizeof(ushort));
		value = isRead ? BitConverter.ToUInt16(bytes, 0) : (ushort)0;
		return isRead;
	}
}
