/*
 * Turns text into Base64 AES ciphertext and back. The key and IV are both derived from one string,
 * so De reverses En only when given the same key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GC_Utility
{
    /// <summary>
    /// AES text encryption as Base64, keyed by a string (SHA-256 of it; the IV is MD5 of it).
    /// </summary>
    public static class Aes
    {
        public static string En(string text, string key)
        {
            using (System.Security.Cryptography.Aes aes = Create(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                // The text's UTF-8 bytes are encrypted in a single TransformFinalBlock call, and
                // Base64 makes the result storable as text.
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string De(string cipher, string key)
        {
            using (System.Security.Cryptography.Aes aes = Create(key))
            {
                byte[] data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        static System.Security.Cryptography.Aes Create(string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key);
            System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create();
            // SHA-256 gives 32 bytes, so the cipher uses a 256-bit key; MD5 gives 16 bytes, which
            // fills the 16-byte IV that AES needs.
            aes.Key = SHA256.HashData(k);
            aes.IV = MD5.HashData(k);
            return aes;
        }
    }
}
