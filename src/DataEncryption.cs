using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encoding of saved values, keyed by the value's name: the text is XORed with a key stream
/// made from the SHA-256 of the key and written as Base64 behind a marker. Text without the marker was
/// never encoded and is returned unchanged, so plain defaults such as "0" read back as they are.
/// </summary>
public static class DataEncryption
{
	private const string marker = "~";

	public static string Encryption(int value, string key)
	{
		return Encryption(value.ToString(), key);
	}

	public static string Encryption(string value, string key)
	{
		return marker + Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value), key));
	}

	public static string Decode(string data, string key)
	{
		if (!data.StartsWith(marker))
			return data;

		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(data.Substring(marker.Length)), key));
	}

	private static byte[] Xor(byte[] bytes, string key)
	{
		byte[] keyStream = SHA256.HashData(Encoding.UTF8.GetBytes(key));
		byte[] result = new byte[bytes.Length];
		for (int i = 0; i < bytes.Length; i++)
		{
			result[i] = (byte)(bytes[i] ^ keyStream[i % keyStream.Length]);
		}
		return result;
	}
}
