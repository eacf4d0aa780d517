/*
 * Runs a three-message login handshake and then a keystream cipher for one session. getLOGIN0
 * picks a generator and private exponent and returns g, p and the public value as Base64.
 * processLOGIN1 takes the peer's public value and derives the shared value. It mixes that value's
 * SHA-1 hash with the password's into a 16-byte key and takes the two IVs from the shared value's
 * first 32 bytes. getLOGIN2 sends an encrypted session message and fills 128-byte TX and RX
 * keystream buffers, after which encryptTx and decryptRx XOR data against them, so calls must
 * follow this order and each direction keeps its own position.
 */
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

namespace SelroTor.Encrypt
{
    public class IboxLogin
    {
        /// <summary>
        /// Buffers start zeroed and positions at 0; pKey and the IVs stay zero until processLOGIN1
        /// succeeds.
        /// </summary>
        public IboxLogin(string password)
        {
            counter_tx = 0;
            counter_rx = 0;

            pCiphTxBuf = new byte[128];
            pCiphRxBuf = new byte[128];

            pUsageTxBuf = 0;
            pUsageRxBuf = 0;

            _password = password;

            pKey = new byte[16];
            pIV_TX = new byte[16];
            pIV_RX = new byte[16];
        }

        public string getLOGIN0()
        {
            // Start Diffie-Hellman conversation with random g
            byte[] pNumbytearr = DiffieHellman.GetPNumber().ToByteArray();
            // ToByteArray yields little-endian two's complement, so after the reverse a leading
            // 0x00 sign byte may precede a value whose top bit is set.
            Array.Reverse(pNumbytearr); // Use Network Byte Order (BigEndian)
            g = DiffieHellman.getGenerator(DiffieHellman.GetPNumber(), DiffieHellman.GetQNumber());
            byte[] gNumbytearr = g.ToByteArray();
            Array.Reverse(gNumbytearr); // Use Network Byte Order (BigEndian)

            string indicedos = System.Convert.ToBase64String(pNumbytearr);
            string indicegnumero = System.Convert.ToBase64String(gNumbytearr);

            // Calculamos clave SEMI publica a enviar
            a = new BigInteger();
            BigInteger SemiPublickey = DiffieHellman.getDHSemikey(g, DiffieHellman.GetPNumber(), ref a);
            byte[] SemiPubKeyBytes = SemiPublickey.ToByteArray();
            Array.Reverse(SemiPubKeyBytes); // Use Network Byte Order (BigEndian)
            string indicetres = System.Convert.ToBase64String(SemiPubKeyBytes);

            // Fields are joined as g;p;public value, each the Base64 of its big-endian bytes.
            string pseudoLogin = indicegnumero + ";" + indicedos + ";" + indicetres;
            return pseudoLogin;
        }

        /// <summary>
        /// Returns -1 if login1 is not Base64 or its value is out of range, leaving key and IVs
        /// untouched; returns 0 after setting pKey, both IVs and both counters.
        /// </summary>
        public int processLOGIN1(string login1)
        {
            byte[] _semiKey;
            try
            {
                _semiKey = Convert.FromBase64String(login1);
            }
            catch
            {
                return -1;
            }

            Array.Reverse(_semiKey); // Network Byte Order to LSB First
            // The appended zero becomes the top byte, so a leading bit of 1 is not read as a
            // negative number.
            _semiKey = _semiKey.Concat(new byte[] { 0 }).ToArray(); // No signed

            BigInteger pSemiKey = new BigInteger(_semiKey); //BigInteger uses LSB 1st

            // Remote partial key must lie strictly between 1 and p - 1
            BigInteger pNumber = DiffieHellman.GetPNumber();
            // Example: a peer value of 1 would make B^a mod p equal 1 for any a, so it is refused
            // along with 0, p - 1 and anything at or above p.
            if (pSemiKey <= BigInteger.One || pSemiKey >= pNumber - BigInteger.One)
            {
                return -1;
            }

            // Calculate complete key with the in our possession secret 'a'
            BigInteger CKey = DiffieHellman.getCompleteKey(pSemiKey, a, pNumber);
            // Use Network Byte Order
            byte[] _completeKey = CKey.ToByteArray();
            Array.Reverse(_completeKey);

            SHA1Managed encriptador = new SHA1Managed();

            // Prepare Password Key
            byte[] array_pass = Encoding.ASCII.GetBytes(_password);
            // SHA-1 gives 20 bytes; the last four are folded into bytes 0, 4, 8 and 12 so that
            // only the first 16 are used below.
            byte[] sPassword = encriptador.ComputeHash(array_pass, 0, array_pass.Length);
            sPassword[0] ^= sPassword[16];
            sPassword[4] ^= sPassword[17];
            sPassword[8] ^= sPassword[18];
            sPassword[12] ^= sPassword[19];

            //Remove first Null byte if 1st bit is 1
            if (_completeKey[0] == 0)
            {
                // Example: a shared value whose high byte is 0x9A comes out as 00 9A ...; the sign
                // byte is dropped so the hash starts at 9A.
                if (_completeKey[1] >= 128)
                {
                    byte[] _key = new byte[_completeKey.Length - 1];
                    Array.Copy(_completeKey, 1, _key, 0, _completeKey.Length - 1);
                    _completeKey = _key;
                }
            }

            // Prepare KEY with SHA1 CKEY + Pass
            byte[] sKey = encriptador.ComputeHash(_completeKey, 0, _completeKey.Length);
            // The key hash's last four bytes are folded into bytes 1, 5, 9 and 13, a different set
            // from the password's, before the two are XORed into pKey.
            sKey[1] ^= sKey[16];
            sKey[5] ^= sKey[17];
            sKey[9] ^= sKey[18];
            sKey[13] ^= sKey[19];
            for (int i = 0; i < 16; i++)
            {
                sKey[i] ^= sPassword[i];
                //pKEY is the CKey ^ PASS
                pKey[i] = sKey[i];
            }

            // Bytes 0-15 of the big-endian shared value become the TX IV and bytes 16-31 the RX
            // IV, so the shared value must be at least 32 bytes long or Array.Copy throws.
            Array.Copy(_completeKey, 0, pIV_TX, 0, 16);
            Array.Copy(_completeKey, 16, pIV_RX, 0, 16);

            // Each direction's keystream counter starts at the first byte of its own IV.
            counter_tx = pIV_TX[0];
            counter_rx = pIV_RX[0];

            return 0;
        }

        public string getLOGIN2(Boolean encrypted = false)
        {
            // Send JSON with or w/o ENCRYPTED=TRUE
            string msg2 = "{\"sessionParams\":[{\"encrypted\":" + (encrypted ? "true" : "false") + "}]}";

            // This message uses pIV_TX before it is advanced, so the TX keystream built next is
            // encrypted under the following IV.
            byte[] login2_crypt = XxTea.xxtea128EncryptCBC(pKey, Encoding.ASCII.GetBytes(msg2), pIV_TX);
            incrementIV(pIV_TX);

            // Fills TX/RX buffer
            pCiphTxBuf = prepareCyphStream(true, pCiphTxBuf.Length);

            // The RX buffer is built from pIV_RX and counter_rx here, before any data is received.
            pCiphRxBuf = prepareCyphStream(false, pCiphRxBuf.Length);

            string login2Base64Stream = System.Convert.ToBase64String(login2_crypt);

            return (login2Base64Stream);
        }

        /// <summary>
        /// Advances an IV in place by bumping the first byte (255 wraps to 0) and then replacing
        /// all 16 bytes with the MD5 of the result; it expects a 16-byte array.
        /// </summary>
        void incrementIV(byte[] iv)
        {
            iv[0]++;
            using (MD5 md5 = MD5.Create())
            {
                //It's a 16byte long Array
                byte[] hashResult = md5.ComputeHash(iv);
                Array.Copy(hashResult, 0, iv, 0, 16);
            }
        }

        /// <summary>
        /// Writes b[i] ^ c[i] into a only when all three lengths match; otherwise a is left
        /// unchanged.
        /// </summary>
        void xorArrays(byte[] a, byte[] b, byte[] c)
        {
            if (a.Length == b.Length && b.Length == c.Length)
            {
                for (int i = 0; i < a.Length; i++)
                {
                    a[i] = (byte)(b[i] ^ c[i]);
                }
            }
        }

        /// <summary>
        /// Builds len bytes of keystream by encrypting a run of consecutive counter values under
        /// pKey and the direction's IV, then advances that IV so the next call differs.
        /// </summary>
        public byte[] prepareCyphStream(bool tx, int len)
        {
            // ALWAYS with IV armed from Last time

            byte val;
            if (tx)
            {
                // prEpara el stream para mensajes TX
                val = counter_tx;
                // The counter wraps modulo 256. Example: counter 200 with len 128 fills 200..255
                // then 0..71, and the counter moves to 72.
                counter_tx += (byte)len;
            }
            else
            {
                // prEpara el stream para mensajes RX
                val = counter_rx;
                counter_rx += (byte)len;
            }
            byte[] words = new byte[len];
            //Most common case: 128-bytes cyph buffer array
            // buffer size is defined in this.pCiphTXBuf
            for (int i = 0; i < len; i++)
            {
                words[i] = val;
                val++;
            }

            //Set the counters from received IV
            byte[] IV;
            if (tx)
            {
                IV = this.pIV_TX;
            }
            else
            {
                IV = this.pIV_RX;
            }

            // The field array itself is passed as IV and then advanced in place, so pIV_TX or
            // pIV_RX changes with every block.
            words = XxTea.xxtea128EncryptCBC(pKey, words, IV);

            //We have 128 bytes (multiple of 16) with enciphered data stream, to use only 128 bytes in a message

            incrementIV(IV);

            // words es el mensaje cifrado
            return words;
        }

        /// <summary>
        /// Clamps len to msg.Length and returns a new array; pUsageTxBuf persists between calls, so
        /// consecutive messages continue the same keystream rather than restarting it.
        /// </summary>
        public byte[] encryptTx(byte[] msg, int len)
        {
            if (len > msg.Length)
            {
                len = msg.Length;
            }
            byte[] msgOut = new byte[len];
            Array.Copy(msg, 0, msgOut, 0, len);
            int processed = 0;
            while (processed < len)
            {
                msgOut[processed++] ^= pCiphTxBuf[pUsageTxBuf++];
                // Once the buffer is used up, a fresh block is generated from the next counter
                // values and IV, and the position resets.
                if (pUsageTxBuf == pCiphTxBuf.Length)
                {
                    //remake cipherbuffer-128
                    pCiphTxBuf = prepareCyphStream(true, pCiphTxBuf.Length);
                    pUsageTxBuf = 0;
                }
            }
            return msgOut;
        }

        public byte[] encryptTx(byte[] msg)
        {
            return encryptTx(msg, msg.Length);
        }

        /// <summary>
        /// Works like encryptTx for received data and advances the RX stream; len is not clamped
        /// here, so it must not exceed cyph.Length.
        /// </summary>
        public byte[] decryptRx(byte[] cyph, int len)
        {
            byte[] msgOut = new byte[len];
            Array.Copy(cyph, 0, msgOut, 0, len);
            int processed = 0;
            while (processed < len)
            {
                msgOut[processed++] ^= pCiphRxBuf[pUsageRxBuf++];
                if (pUsageRxBuf == pCiphRxBuf.Length)
                {
                    pCiphRxBuf = prepareCyphStream(false, pCiphRxBuf.Length);
                    pUsageRxBuf = 0;
                }
            }
            return msgOut;
        }

        //Private Values
        private byte counter_tx; //To all tx messages with password
        private byte counter_rx; // To all rx messages with password

        //copy bytes continuosly to simulate encryption (XOR byte)
        private byte[] pCiphTxBuf; // Supaya to el stream
        private byte[] pCiphRxBuf; // Supaya to el stream


        /// <summary>
        /// Index of the next unused keystream byte in each buffer, from 0 to buffer length - 1.
        /// </summary>
        private int pUsageTxBuf; // Marker for used xor on streams
        private int pUsageRxBuf; // Marker for used xor on streams

        private byte[] pKey;   // CLAVE para siempre lo que se enviE o recibA
        private byte[] pIV_TX; // IV para siempre lo que se enviE (ya cifrado)
        private byte[] pIV_RX; // IV para siempre lo que se reciba (ya cifrado)

        /// <summary>
        /// Set by getLOGIN0 and read by processLOGIN1, so getLOGIN0 must run first.
        /// </summary>
        private BigInteger a; // PRIVATE KEY para DH LOGIN1
        private BigInteger g;  // G number, to be sent to remote for DH partial key calculation

        private string _password;
    }
}
