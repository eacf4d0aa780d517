// The gateway side of the session cipher that SelroTor's IboxLogin opens: a 16-byte key made
// from the Diffie-Hellman secret and the password (SHA-1 of each, folded and XORed), two IVs taken
// from the secret (the client's sending IV first), XXTEA in CBC mode over 16-byte blocks, and a
// key stream of 128 bytes at a time (counting bytes enciphered under the running IV, which then
// moves on to the MD5 of itself with its first byte raised by one) that each byte is XORed with.
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace StandIns
{
    internal sealed class SessionCipher
    {
        private const int StreamLength = 128;

        private readonly byte[] key = new byte[16];
        private readonly byte[] ivFromClient = new byte[16];
        private readonly byte[] ivToClient = new byte[16];
        private byte counterFromClient;
        private byte counterToClient;
        private byte[] streamFromClient;
        private byte[] streamToClient;
        private int usedFromClient;
        private int usedToClient;

        public SessionCipher(BigInteger sharedSecret, string password)
        {
            byte[] secret = sharedSecret.ToByteArray();
            Array.Reverse(secret);
            // The sign byte BigInteger adds in front of a high first byte is not part of it.
            if (secret[0] == 0 && secret[1] >= 128)
            {
                byte[] trimmed = new byte[secret.Length - 1];
                Array.Copy(secret, 1, trimmed, 0, trimmed.Length);
                secret = trimmed;
            }

            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] passwordHash = sha1.ComputeHash(Encoding.ASCII.GetBytes(password));
                passwordHash[0] ^= passwordHash[16];
                passwordHash[4] ^= passwordHash[17];
                passwordHash[8] ^= passwordHash[18];
                passwordHash[12] ^= passwordHash[19];

                byte[] secretHash = sha1.ComputeHash(secret);
                secretHash[1] ^= secretHash[16];
                secretHash[5] ^= secretHash[17];
                secretHash[9] ^= secretHash[18];
                secretHash[13] ^= secretHash[19];

                for (int i = 0; i < 16; i++)
                    key[i] = (byte)(secretHash[i] ^ passwordHash[i]);
            }

            Array.Copy(secret, 0, ivFromClient, 0, 16);
            Array.Copy(secret, 16, ivToClient, 0, 16);
            counterFromClient = ivFromClient[0];
            counterToClient = ivToClient[0];
        }

        /// <summary>
        /// Deciphers the LOGIN2 text (base64) and starts both key streams. A wrong password gives
        /// text that is not the session parameters.
        /// </summary>
        public string OpenSession(string login2)
        {
            byte[] cipherText;
            try
            {
                cipherText = Convert.FromBase64String(login2);
            }
            catch (FormatException)
            {
                return "";
            }
            cipherText = cipherText.Length % 16 == 0 ? cipherText : new byte[0];
            string text = Encoding.ASCII.GetString(Xxtea.DecryptCbc(key, cipherText, ivFromClient)).TrimEnd('\0');
            NextIv(ivFromClient);

            streamFromClient = MakeStream(ivFromClient, ref counterFromClient);
            streamToClient = MakeStream(ivToClient, ref counterToClient);
            return text;
        }

        public byte Decipher(byte b)
        {
            byte plain = (byte)(b ^ streamFromClient[usedFromClient++]);
            if (usedFromClient == StreamLength)
            {
                streamFromClient = MakeStream(ivFromClient, ref counterFromClient);
                usedFromClient = 0;
            }
            return plain;
        }

        public byte[] Encipher(byte[] plain)
        {
            byte[] result = new byte[plain.Length];
            for (int i = 0; i < plain.Length; i++)
            {
                result[i] = (byte)(plain[i] ^ streamToClient[usedToClient++]);
                if (usedToClient == StreamLength)
                {
                    streamToClient = MakeStream(ivToClient, ref counterToClient);
                    usedToClient = 0;
                }
            }
            return result;
        }

        private byte[] MakeStream(byte[] iv, ref byte counter)
        {
            byte[] counting = new byte[StreamLength];
            for (int i = 0; i < StreamLength; i++)
                counting[i] = (byte)(counter + i);
            counter = (byte)(counter + StreamLength);

            byte[] stream = Xxtea.EncryptCbc(key, counting, iv);
            NextIv(iv);
            return stream;
        }

        private static void NextIv(byte[] iv)
        {
            iv[0]++;
            using (MD5 md5 = MD5.Create())
                Array.Copy(md5.ComputeHash(iv), iv, 16);
        }
    }

    /// <summary>
    /// XXTEA (corrected block TEA) on one 16-byte block of four big-endian words, in CBC mode.
    /// </summary>
    internal static class Xxtea
    {
        private const uint Delta = 0x9E3779B9;

        public static byte[] EncryptCbc(byte[] key, byte[] data, byte[] iv)
        {
            uint[] k = ToWords(key, 0);
            byte[] chain = (byte[])iv.Clone();
            byte[] result = new byte[data.Length];
            for (int offset = 0; offset < data.Length; offset += 16)
            {
                byte[] block = new byte[16];
                for (int i = 0; i < 16; i++)
                    block[i] = (byte)(data[offset + i] ^ chain[i]);
                uint[] v = ToWords(block, 0);
                Encrypt(v, k);
                chain = ToBytes(v);
                Array.Copy(chain, 0, result, offset, 16);
            }
            return result;
        }

        public static byte[] DecryptCbc(byte[] key, byte[] data, byte[] iv)
        {
            uint[] k = ToWords(key, 0);
            byte[] chain = (byte[])iv.Clone();
            byte[] result = new byte[data.Length];
            for (int offset = 0; offset < data.Length; offset += 16)
            {
                uint[] v = ToWords(data, offset);
                Decrypt(v, k);
                byte[] block = ToBytes(v);
                for (int i = 0; i < 16; i++)
                    result[offset + i] = (byte)(block[i] ^ chain[i]);
                Array.Copy(data, offset, chain, 0, 16);
            }
            return result;
        }

        private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
        }

        private static void Encrypt(uint[] v, uint[] k)
        {
            int n = v.Length;
            uint sum = 0, z = v[n - 1], y;
            for (int rounds = 6 + 52 / n; rounds > 0; rounds--)
            {
                sum += Delta;
                uint e = (sum >> 2) & 3;
                int p;
                for (p = 0; p < n - 1; p++)
                {
                    y = v[p + 1];
                    z = v[p] += Mx(sum, y, z, p, e, k);
                }
                y = v[0];
                z = v[n - 1] += Mx(sum, y, z, p, e, k);
            }
        }

        private static void Decrypt(uint[] v, uint[] k)
        {
            int n = v.Length;
            int rounds = 6 + 52 / n;
            uint sum = (uint)rounds * Delta, y = v[0], z;
            for (; rounds > 0; rounds--)
            {
                uint e = (sum >> 2) & 3;
                int p;
                for (p = n - 1; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= Mx(sum, y, z, p, e, k);
                }
                z = v[n - 1];
                y = v[0] -= Mx(sum, y, z, p, e, k);
                sum -= Delta;
            }
        }

        private static uint[] ToWords(byte[] bytes, int offset)
        {
            uint[] words = new uint[4];
            for (int i = 0; i < 4; i++)
                words[i] = (uint)(bytes[offset + 4 * i] << 24 | bytes[offset + 4 * i + 1] << 16 | bytes[offset + 4 * i + 2] << 8 | bytes[offset + 4 * i + 3]);
            return words;
        }

        private static byte[] ToBytes(uint[] words)
        {
            byte[] bytes = new byte[16];
            for (int i = 0; i < 4; i++)
            {
                bytes[4 * i] = (byte)(words[i] >> 24);
                bytes[4 * i + 1] = (byte)(words[i] >> 16);
                bytes[4 * i + 2] = (byte)(words[i] >> 8);
                bytes[4 * i + 3] = (byte)words[i];
            }
            return bytes;
        }
    }
}
