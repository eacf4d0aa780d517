using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuameTix.Common_classes.Functionallity.Encrypt
{
    /// <summary>
    /// Encrypts the catalogue files the tool keeps in its application data folder. A string is
    /// turned into Base64 text of a random IV followed by the AES-256-CBC cipher of its UTF-8
    /// bytes; decryption reverses it. The key is derived from this tool's own passphrase, so only
    /// text encrypted here can be read back.
    /// </summary>
    public static class AesEncrypt
    {
        private const string PASSPHRASE = "QuameTix local catalogue";
        private static readonly byte[] SALT = Encoding.UTF8.GetBytes("QuameTix.Catalogue");
        private const int ITERATIONS = 1000;
        private const int IV_LENGTH = 16;

        private static byte[] GetKey()
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(PASSPHRASE, SALT, ITERATIONS))
            {
                return derive.GetBytes(32);
            }
        }

        /// <summary>
        /// Returns false, with a null result and the reason in statusMessage, when the text is
        /// null or the encryption fails.
        /// </summary>
        public static bool EncryptString(string plainText, out string result, out string statusMessage)
        {
            result = null;
            if (plainText == null)
            {
                statusMessage = "Nothing to encrypt";
                return false;
            }

            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = GetKey();
                    aes.GenerateIV();
                    using (MemoryStream output = new MemoryStream())
                    {
                        output.Write(aes.IV, 0, aes.IV.Length);
                        using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            byte[] plain = Encoding.UTF8.GetBytes(plainText);
                            crypto.Write(plain, 0, plain.Length);
                        }
                        result = Convert.ToBase64String(output.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                statusMessage = ex.Message;
                return false;
            }

            statusMessage = "ok";
            return true;
        }

        /// <summary>
        /// Returns false, with a null result and the reason in statusMessage, when the text is not
        /// Base64, is too short to hold the IV, or was not encrypted with this key.
        /// </summary>
        public static bool DecryptString(string cipherText, out string result, out string statusMessage)
        {
            result = null;
            if (string.IsNullOrEmpty(cipherText))
            {
                statusMessage = "Nothing to decrypt";
                return false;
            }

            try
            {
                byte[] data = Convert.FromBase64String(cipherText);
                if (data.Length <= IV_LENGTH)
                {
                    statusMessage = "Encrypted text too short";
                    return false;
                }

                using (Aes aes = Aes.Create())
                {
                    aes.Key = GetKey();
                    byte[] iv = new byte[IV_LENGTH];
                    Array.Copy(data, iv, IV_LENGTH);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(data, IV_LENGTH, data.Length - IV_LENGTH);
                        result = Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception ex)
            {
                statusMessage = ex.Message;
                return false;
            }

            statusMessage = "ok";
            return true;
        }
    }
}
