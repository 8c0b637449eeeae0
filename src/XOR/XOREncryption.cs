/*
 * Encrypt XORs each byte with the key repeated over the data, then adds the key length, wrapping
 * at 256. Decrypt subtracts that length and XORs again, undoing Encrypt for the same key.
 */
using UnityEngine;

namespace XOR
{
	public class XOREncryption  
	{
		public static byte[] Encrypt(byte[] data, byte[] key)
		{
			byte[] result = new byte[data.Length];
			for (var i = 0; i < data.Length; i++)
			{
				result[i] = (byte)((byte)(data[i] ^ key[i % key.Length]) + key.Length);
			}
			return result;
		}
		
		public static byte[] Decrypt(byte[] data, byte[] key)
		{
			byte[] result = new byte[data.Length];
			for (var i = 0; i < data.Length; i++)
			{
				result[i] = (byte)((byte)(data[i] - key.Length) ^ key[i % key.Length]);
			}
			return result;
		}	
	}
}
