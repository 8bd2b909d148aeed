using System;
using System.IO;
using System.Security.Cryptography;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Encrypts the bytes of a string or stream with the object's key: RC4 for the default cipher,
	/// AES in CBC mode with a random initialisation vector written first for AES.
	/// </summary>
	internal static class Cipher
	{
		public static MemoryStream Encrypt(MemoryStream stream, byte[] key, CipherType cipher)
		{
			byte[] data = stream.ToArray();
			if (cipher == CipherType.AES)
			{
				using (Aes aes = Aes.Create())
				{
					aes.Key = key;
					aes.GenerateIV();
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;
					MemoryStream result = new MemoryStream();
					result.Write(aes.IV, 0, aes.IV.Length);
					using (ICryptoTransform transform = aes.CreateEncryptor())
					{
						byte[] encrypted = transform.TransformFinalBlock(data, 0, data.Length);
						result.Write(encrypted, 0, encrypted.Length);
					}
					result.Position = 0;
					return result;
				}
			}

			// RC4: the key schedule permutes 0..255, then each byte is XORed with the keystream.
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++) s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % key.Length]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			byte[] output = new byte[data.Length];
			for (int n = 0, i = 0, j = 0; n < data.Length; n++)
			{
				i = (i + 1) & 0xFF;
				j = (j + s[i]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				output[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
			}
			return new MemoryStream(output);
		}
	}
}
