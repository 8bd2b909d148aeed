/*
 * Encrypts and decrypts strings with AES, using a key derived by Rfc2898DeriveBytes from constant
 * password and salt strings plus a constant IV. Because every call builds the same key and IV,
 * DecryptString reverses EncryptString across calls and processes. Plain text is UTF-16
 * (Encoding.Unicode), and ciphertext is carried as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Infragistics.Prototypes.Services.Share
{
    public class SharePasswordEncrypt
    {
        private const string Salt = "SHARE_SALT_PLACEHOLDER";
        private const string Password = "SHARE_KEY_PLACEHOLDER";
        /// <summary>
        /// 16 bytes, matching the AES block size; shared by every instance built in BuildAes.
        /// </summary>
        private static readonly byte[] _IV = new byte[] { 252, 223, 217, 134, 127, 163, 164, 72, 109, 139, 13, 159, 164, 251, 205, 137 };

        public static string EncryptString(string plainText)
        {
            using (AesManaged aes = BuildAes())
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] dataTobEncrypted = Encoding.Unicode.GetBytes(plainText);
                        cs.Write(dataTobEncrypted, 0, dataTobEncrypted.Length);
                        // Writes the padded last block into ms before it is read.
                        cs.FlushFinalBlock();
                        // Rewinds so Encode reads the ciphertext from its start.
                        ms.Position = 0;

                        return Encode(ms);
                    }
                }
            }
        }

        public static string DecryptString(string cipherText)
        {
            using (AesManaged aes = BuildAes())
            {
                // Input that is not Base64 throws FormatException here, before any decryption.
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read);

                    return Decode(cs);
                }
            }
        }

        private static AesManaged BuildAes()
        {
            AesManaged aes = new AesManaged();
            aes.IV = _IV;

            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(Password, Encoding.UTF8.GetBytes(Salt));
            // 16 derived bytes give a 128-bit AES key.
            aes.Key = key.GetBytes(16);

            return aes;
        }

        private static string Encode(Stream stream)
        {
            var reader = new BinaryReader(stream);
            // Reads stream.Length bytes, which covers the whole ciphertext because the position
            // was reset to 0.
            var data = reader.ReadBytes((int)stream.Length);
            reader.Dispose();

            return Convert.ToBase64String(data);
        }

        private static string Decode(Stream stream)
        {
            // Must use the same Unicode encoding that EncryptString used on the plain text.
            var reader = new StreamReader(stream, Encoding.Unicode);
            var data = reader.ReadToEnd();
            reader.Dispose();
            return data;
        }
    }
}
