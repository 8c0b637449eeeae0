/*
 * Gives each table field type one overload pair, so table code calls the same Encode or Decode
 * name for every field. Numbers pass straight to the encoder or decoder. Strings share one pair of
 * helpers, which differ only in the Encoding they are given.
 */
using System.Text;

/// <summary>
/// Field codec of the data tables (db.DB_*). A string is an int byte count followed by its bytes:
/// UTF-8 for Encode(string), UTF-16 for EncodeUnicodeString. Size and SizeUnicodeString give the
/// bytes those write.
/// </summary>
public static class BinaryCodec
{
	public static bool Encode(BinaryEncoder encoder, int value)
	{
		encoder.Encode(value);
		// Encode returns true in every case; only the Decode side can return false.
		return true;
	}

	public static bool Encode(BinaryEncoder encoder, ushort value)
	{
		encoder.Encode(value);
		return true;
	}

	public static bool Encode(BinaryEncoder encoder, float value)
	{
		encoder.Encode(value);
		return true;
	}

	/// <summary>
	/// "hi" is written as the count 2, then its 2 bytes.
	/// </summary>
	public static bool Encode(BinaryEncoder encoder, string value)
	{
		return EncodeBytes(encoder, Encoding.UTF8.GetBytes(value));
	}

	public static bool EncodeUnicodeString(BinaryEncoder encoder, string value)
	{
		return EncodeBytes(encoder, Encoding.Unicode.GetBytes(value));
	}

	static bool EncodeBytes(BinaryEncoder encoder, byte[] bytes)
	{
		encoder.Encode(bytes.Length);
		encoder.Encode(bytes);
		return true;
	}

	public static bool Decode(BinaryDecoder decoder, out int value)
	{
		return decoder.Decode(out value);
	}

	public static bool Decode(BinaryDecoder decoder, out ushort value)
	{
		return decoder.Decode(out value);
	}

	public static bool Decode(BinaryDecoder decoder, out float value)
	{
		return decoder.Decode(out value);
	}

	public static bool Decode(BinaryDecoder decoder, out string value)
	{
		return DecodeString(decoder, Encoding.UTF8, out value);
	}

	public static bool DecodeUnicodeString(BinaryDecoder decoder, out string value)
	{
		return DecodeString(decoder, Encoding.Unicode, out value);
	}

	static bool DecodeString(BinaryDecoder decoder, Encoding encoding, out string value)
	{
		// Set first so the out value is assigned even on the false path; a caller that gets false
		// sees an empty string.
		value = string.Empty;
		int length;
		byte[] bytes;
		// If the count cannot be read, || stops there and no bytes are read.
		if (!decoder.Decode(out length) || !decoder.Decode(out bytes, length))
		{
			return false;
		}

		value = encoding.GetString(bytes);
		return true;
	}

	public static uint Size(string value)
	{
		// Size("hi") is 4 + 2 = 6. SizeUnicodeString("hi") is 4 + 4 = 8, since UTF-16 uses two
		// bytes per character here.
		return sizeof(int) + (uint)Encoding.UTF8.GetByteCount(value);
	}

	public static uint SizeUnicodeString(string value)
	{
		return sizeof(int) + (uint)Encoding.Unicode.GetByteCount(value);
	}
}
