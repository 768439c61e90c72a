using System.Text;

/// <summary>
/// Repeating-key XOR. Encrypt and Decrypt are the same operation; an empty key leaves data as is.
/// </summary>
public class XOREncryption
{
	public static byte[] Encrypt(byte[] data, string key)
	{
		byte[] result = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			result[i] = string.IsNullOrEmpty(key) ? data[i] : (byte)(data[i] ^ (byte)key[i % key.Length]);
		}
		return result;
	}

	public static byte[] Decrypt(byte[] data, string key)
	{
		return Encrypt(data, key);
	}

	public static string Encrypt(string data, string key)
	{
		StringBuilder sb = new StringBuilder(data.Length);
		for (int i = 0; i < data.Length; i++)
		{
			sb.Append(string.IsNullOrEmpty(key) ? data[i] : (char)(data[i] ^ key[i % key.Length]));
		}
		return sb.ToString();
	}
}
