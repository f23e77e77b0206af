using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The passwords clients send are AES-encrypted base64 texts. Key and IV are made from the key
/// string, so one password always encrypts to the same text.
/// </summary>
public static class AES
{
	public static string Decrypt (string text, string key)
	{
		using (Aes aes = Aes.Create ())
		{
			aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (key));
			aes.IV = MD5.HashData (Encoding.UTF8.GetBytes (key));
			byte[] data = Convert.FromBase64String (text);
			return Encoding.UTF8.GetString (aes.CreateDecryptor ().TransformFinalBlock (data, 0, data.Length));
		}
	}
}
