using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Signs server requests: the MD5 digest of the UTF-8 text. Callers base64 it (md5Sum); the server
/// computes the same digest to check the request.
/// </summary>
public class Hasher
{
	public static byte[] Hash(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
	}
}
