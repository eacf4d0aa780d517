/*
 * Encrypts and decrypts 16-byte blocks with a 128-bit key using XXTEA, and chains blocks in CBC
 * mode for longer buffers. The public block methods pack the key and the block into four
 * big-endian words, run btea over them, then unpack the result. btea picks its direction from the
 * sign of its count: positive encrypts, negative decrypts. The CBC methods call the block methods
 * once per 16-byte slice. They keep a private copy of the IV that each step overwrites with the
 * latest ciphertext, so the caller's IV array stays unchanged.
 */
using System;

namespace SelroTor.Encrypt
{
    internal static class XxTea
    {
        /// <summary>
        /// Both directions share this mixing step; the key word is picked by p's low two bits XORed
        /// with e, so all four key words get used as p and sum change.
        /// </summary>
        static uint MX(uint sum, uint y, uint z, uint p, uint e, uint[] k)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
        }

        /// <summary>
        /// Transforms v in place; the magnitude of n is the number of words to process.
        /// </summary>
        static void btea(uint[] v, int n, uint[] key)
        {
            uint y, z, sum;
            uint p, rounds, e;
            uint DELTA = 0x9e3779b9;      // a key schedule constant 

            if (n > 1)  // ENCRYPT
            {
                // With n = 4 this gives 6 + 13 = 19 rounds.
                rounds = (uint)(6 + 52 / n);
                z = v[n - 1];
                sum = 0;
                do
                {
                    sum += DELTA;
                    e = (sum >> 2) & 3;
                    for (p = 0; p < n - 1; p++)
                    {
                        y = v[p + 1];
                        z = v[p] += MX(sum, y, z, p, e, key);
                    }
                    y = v[0];
                    z = v[n - 1] += MX(sum, y, z, p, e, key);
                } while (--rounds > 0);
            }
            else  // DE-CRYPT
            {
                n = -n;
                rounds = (uint)(6 + 52 / n);
                // Starts from the sum the encrypt pass ends on, so rounds are undone in reverse;
                // the uint arithmetic wraps, and the loop stops when the subtractions bring sum
                // back to exactly 0.
                sum = rounds * DELTA;
                y = v[0];
                do
                {
                    e = (sum >> 2) & 3;
                    for (p = (uint)n - 1; p > 0; p--)
                    {
                        z = v[p - 1];
                        y = v[p] -= MX(sum, y, z, p, e, key);
                    }
                    z = v[n - 1];
                    y = v[0] -= MX(sum, y, z, p, e, key);
                } while ((sum -= DELTA) > 0);
            }
        }

        /// <summary>
        /// Reads exactly 16 bytes as four big-endian words, e.g. bytes 01 02 03 04 become
        /// 0x01020304; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        private static void byteArrayToUINT32(byte[] _in, uint[] _out)
        {
            uint cnt = 0;
            uint cnt2 = 0;
            while (cnt < 4)
            {
                uint word;
                word = _in[cnt2++];
                word <<= 8;
                word |= _in[cnt2++];
                word <<= 8;
                word |= _in[cnt2++];
                word <<= 8;
                word |= _in[cnt2++];
                _out[cnt] = word;
                cnt++;
            }
        }

        /// <summary>
        /// Inverse of byteArrayToUINT32: writes the four words back as 16 big-endian bytes.
        /// </summary>
        private static void UINT32ArrayToByte(uint[] _in, byte[] _out)
        {
            uint cnt = 0;
            uint cnt2 = 0;
            while (cnt < 4)
            {
                _out[cnt2++] = (byte)(_in[cnt] >> 24 & 0xff);
                _out[cnt2++] = (byte)(_in[cnt] >> 16 & 0xff);
                _out[cnt2++] = (byte)(_in[cnt] >> 8 & 0xff);
                _out[cnt2++] = (byte)(_in[cnt] & 0xff);
                cnt++;
            }
        }

        public static void xxtea128Encrypt(byte[] key, byte[] dataIn, byte[] dataOut)
        {
            uint[] _dataIn = new uint[4];
            uint[] _key = new uint[4];

            byteArrayToUINT32(key, _key);
            byteArrayToUINT32(dataIn, _dataIn);
            btea(_dataIn, 4, _key);
            UINT32ArrayToByte(_dataIn, dataOut);
        }

        public static void xxtea128Decrypt(byte[] key, byte[] dataIn, byte[] dataOut)
        {
            uint[] _dataIn = new uint[4];
            uint[] _key = new uint[4];

            byteArrayToUINT32(key, _key);
            byteArrayToUINT32(dataIn, _dataIn);
            // The negative count makes btea decrypt the same four words.
            btea(_dataIn, -4, _key);
            UINT32ArrayToByte(_dataIn, dataOut);
        }

        /// <summary>
        /// Writes b XOR c into a for 16 bytes; a may be the same array as b, which the CBC decrypt
        /// path relies on.
        /// </summary>
        private static void xorArrays_16(byte[] a, byte[] b, byte[] c)
        {
            for (int i = 0; i < 16; i++)
            {
                a[i] = (byte)(((b[i])) ^ (c[i]));
            }
        }

        public static byte[] xxtea128EncryptCBC(byte[] key, byte[] dataIn, byte[] IV)
        {
            // Rounds the length up to whole blocks: 20 bytes gives 32, 32 stays 32, and the added
            // tail of extDataIn stays zero.
            byte[] dataOut = new byte[((dataIn.Length / 16) * 16) + ((dataIn.Length % 16 != 0) ? 16 : 0)];
            byte[] extDataIn = new byte[dataOut.Length];
            Array.Copy(dataIn, 0, extDataIn, 0, dataIn.Length);
            byte[] _IV = new byte[16];
            Array.Copy(IV, 0, _IV, 0, _IV.Length);

            uint cnt = 0;
            byte[] tmp = new byte[16];
            byte[] cyph = new byte[16];

            while (cnt < extDataIn.Length)
            {
                Array.Copy(extDataIn, cnt, cyph, 0, 16);

                xorArrays_16(tmp, cyph, _IV);

                xxtea128Encrypt(key, tmp, cyph);

                Array.Copy(cyph, 0, dataOut, cnt, 16);
                // This ciphertext becomes the chaining value XORed into the next plaintext block.
                Array.Copy(cyph, 0, _IV, 0, 16);
                cnt += 16;
            }

            return dataOut;
        }

        public static byte[] xxtea128DecryptCBC(byte[] key, byte[] dataIn, byte[] IV)
        {
            // The output length equals the input length; zero padding added during encryption is
            // not removed.
            byte[] dataOut = new byte[dataIn.Length];
            byte[] _IV = new byte[16];
            Array.Copy(IV, 0, _IV, 0, _IV.Length);

            uint cnt = 0;
            byte[] tmp = new byte[16];
            byte[] cyph = new byte[16];

            while (cnt < dataIn.Length)
            {
                Array.Copy(dataIn, cnt, cyph, 0, 16);

                xxtea128Decrypt(key, cyph, tmp);
                xorArrays_16(tmp, tmp, _IV);

                Array.Copy(tmp, 0, dataOut, cnt, 16);
                // cyph still holds this block's ciphertext, which chains into the next block,
                // while tmp held the recovered plaintext.
                Array.Copy(cyph, 0, _IV, 0, 16);
                cnt += 16;
            }

            return dataOut;
        }
    }
}
