/*
 * Returns the MD5 hash of the string's UTF-8 bytes as 32 lowercase hex characters, or null for
 * null input.
 */
using System.Security.Cryptography;
using System.Text;

public class Md5 {
	
	public static string md5(string str) {
		if (str == null) {
			return null;
		}
		
		MD5 md5 = MD5.Create();
		byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
		StringBuilder sb = new StringBuilder();
		int len = data.Length;
		for (int i = 0; i < len; i++)
		{
		   sb.Append(data[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
