using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyneTra
{
    /// <summary>
    /// Hides secrets kept in the settings (stored as "_ENC_" + Encrypt(secret, true)). AES with a
    /// key built into the program and a fresh IV ahead of each cipher text, all Base64.
    /// </summary>
    public static class OzCypher
    {
        private const string Passphrase = "CyneTra settings secret";

        /// <summary>
        /// useHashing: the key is the SHA-256 of the passphrase, else the passphrase's bytes padded
        /// to 32.
        /// </summary>
        public static string Encrypt(string plainText, bool useHashing)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(useHashing);
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText ?? "");
                        cs.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// "" when the text is no cipher text of Encrypt with the same useHashing.
        /// </summary>
        public static string Decrypt(string cipherText, bool useHashing)
        {
            try
            {
                byte[] data = Convert.FromBase64String(cipherText ?? "");
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key(useHashing);
                    byte[] iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static byte[] Key(bool useHashing)
        {
            byte[] passphrase = Encoding.UTF8.GetBytes(Passphrase);
            if (useHashing)
            {
                using (SHA256 sha = SHA256.Create())
                {
                    return sha.ComputeHash(passphrase);
                }
            }
            byte[] key = new byte[32];
            Array.Copy(passphrase, key, Math.Min(passphrase.Length, key.Length));
            return key;
        }
    }
}
