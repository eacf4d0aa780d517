using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuameTix
{
    /// <summary>
    /// Encrypts and decrypts the protected template files (the XML text of a template project).
    /// A file is the 16-byte IV followed by the AES-CBC cipher text of the UTF-8 XML.
    /// </summary>
    public static class TemplateCryptoMatic
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("QuameTix.TemplateCryptoMatic"));

        public static byte[] encryptTemplate(string xml)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(xml);
                        cs.Write(plain, 0, plain.Length);
                    }
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the XML text, or null when the bytes are not a template this class encrypted.
        /// </summary>
        public static string decryptTemplate(byte[] data)
        {
            if (data == null || data.Length < 32 || data.Length % 16 != 0)
            {
                return null;
            }
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key;
                    byte[] iv = new byte[16];
                    Array.Copy(data, iv, 16);
                    aes.IV = iv;
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                    {
                        byte[] plain = dec.TransformFinalBlock(data, 16, data.Length - 16);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
