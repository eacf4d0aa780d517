using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using SelroTor.Encrypt;

namespace SelroTor.XModem
{
    /// <summary>
    /// XMODEM sender and receiver over the gateway link: a serial port, or the TCP stream of a
    /// logged-in session, where every byte goes through the session cipher when the login turned
    /// encryption on. Blocks are 128 bytes (SOH) or 1K (STX), numbered from 1 modulo 256 with the
    /// complement after the number, and checked by CRC-16 (polynomial 0x1021, high byte first)
    /// when the receiver asks with 'C', or by the 8-bit sum when it asks with NAK. The last block
    /// is filled with CTRL-Z.
    /// </summary>
    public class XModem
    {
        private const byte SOH = 0x01;
        private const byte STX = 0x02;
        private const byte EOT = 0x04;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const byte CAN = 0x18;
        private const byte CTRLZ = 0x1A;
        private const byte CRC_REQUEST = (byte)'C';

        private const int MAX_RETRANS = 25;
        private const int SYNC_TRIES = 16;
        private const int MILISECONDS_SECOND = 1000;

        public event EventHandler PacketSent;
        public event EventHandler PacketReceived;

        private readonly SerialPort serialPort;
        private readonly Stream stream;
        private readonly TcpClient tcpClient;
        private readonly bool encrypted;
        private readonly IboxLogin login;

        public XModem(SerialPort serialPort)
        {
            if (serialPort == null || !serialPort.IsOpen)
                throw new ArgumentException("The serial port is not open", "serialPort");
            this.serialPort = serialPort;
            stream = serialPort.BaseStream;
        }

        /// <summary>
        /// The reader wraps the same stream; bytes are read from the stream itself, so nothing
        /// is left behind in the reader's buffer.
        /// </summary>
        public XModem(NetworkStream netStream, StreamReader reader, TcpClient tcpClient, bool encrypted, IboxLogin login)
        {
            if (netStream == null || tcpClient == null)
                throw new ArgumentNullException(netStream == null ? "netStream" : "tcpClient");
            if (encrypted && login == null)
                throw new ArgumentNullException("login");
            stream = netStream;
            this.tcpClient = tcpClient;
            this.encrypted = encrypted;
            this.login = login;
        }

        /// <summary>
        /// Sends size bytes of data. Returns the number of bytes sent (the last block filled up),
        /// or a negative value with the reason in result.
        /// </summary>
        public int XmodemTransmit(byte[] data, int size, bool use1k, out XmodemResult result)
        {
            bool crc = false;
            bool synced = false;

            // Bytes other than the receiver's request are skipped; the wait ends after SYNC_TRIES
            // silent periods of two seconds.
            for (int retry = 0; retry < SYNC_TRIES && !synced; )
            {
                int c = ReadByte(2 * MILISECONDS_SECOND);
                if (c == CRC_REQUEST)
                {
                    crc = true;
                    synced = true;
                }
                else if (c == NAK)
                {
                    crc = false;
                    synced = true;
                }
                else if (c == CAN && ReadByte(MILISECONDS_SECOND) == CAN)
                {
                    Write(new[] { ACK });
                    result = XmodemResult.ERROR_CANCELREMOTE;
                    return -1;
                }
                else if (c == -2)
                {
                    break;
                }
                else if (c == -1)
                {
                    retry++;
                }
            }

            if (!synced)
            {
                Cancel();
                result = XmodemResult.ERROR_SYNC;
                return -2;
            }

            int blockSize = use1k ? 1024 : 128;
            byte packetNumber = 1;
            int sent = 0;

            while (sent < size)
            {
                byte[] packet = MakePacket(data, sent, Math.Min(blockSize, size - sent), blockSize, packetNumber, crc);
                bool acknowledged = false;

                for (int retry = 0; retry < MAX_RETRANS && !acknowledged; retry++)
                {
                    Write(packet);
                    int c = ReadByte(10 * MILISECONDS_SECOND);
                    if (c == ACK)
                    {
                        acknowledged = true;
                    }
                    else if (c == CAN && ReadByte(MILISECONDS_SECOND) == CAN)
                    {
                        Write(new[] { ACK });
                        result = XmodemResult.ERROR_CANCELREMOTE;
                        return -1;
                    }
                    else if (c == -2)
                    {
                        break;
                    }
                }

                if (!acknowledged)
                {
                    Cancel();
                    result = XmodemResult.ERROR_TRANSMISSION;
                    return -4;
                }

                packetNumber++;
                sent += blockSize;
                PacketSent?.Invoke(this, EventArgs.Empty);
            }

            for (int retry = 0; retry < 10; retry++)
            {
                Write(new[] { EOT });
                int c = ReadByte(MILISECONDS_SECOND);
                if (c == ACK)
                {
                    result = XmodemResult.OK;
                    return sent;
                }
                if (c == -2)
                    break;
            }

            result = XmodemResult.ERROR_EOT;
            return -5;
        }

        /// <summary>
        /// Receives a whole transfer, asking for CRC blocks first when useCrc is set and falling
        /// back to checksum blocks when the sender does not answer 'C'. Returns the data with the
        /// last block's filling, or null when the transfer fails or is cancelled. expectedSize is
        /// the size the device announced; the buffer starts at that size.
        /// </summary>
        public byte[] XModemReceive(bool useCrc, int expectedSize)
        {
            MemoryStream received = new MemoryStream(Math.Max(expectedSize, 0));
            byte request = useCrc ? CRC_REQUEST : NAK;
            bool crc = useCrc;
            byte packetNumber = 1;
            int retrans = MAX_RETRANS;

            while (true)
            {
                int header = -1;
                for (int retry = 0; retry < SYNC_TRIES && header != SOH && header != STX; retry++)
                {
                    if (request != 0)
                        Write(new[] { request });

                    // Bytes that start no block are skipped until two silent seconds pass.
                    do
                    {
                        header = ReadByte(2 * MILISECONDS_SECOND);
                        if (header == EOT)
                        {
                            Write(new[] { ACK });
                            return received.ToArray();
                        }
                        if (header == CAN && ReadByte(MILISECONDS_SECOND) == CAN)
                        {
                            Write(new[] { ACK });
                            return null;
                        }
                        if (header == -2)
                            return null;
                    } while (header >= 0 && header != SOH && header != STX);

                    // After half the tries without an answer to 'C', ask for checksum blocks.
                    if (request == CRC_REQUEST && retry == SYNC_TRIES / 2)
                    {
                        request = NAK;
                        crc = false;
                    }
                }

                if (header != SOH && header != STX)
                {
                    Cancel();
                    return null;
                }

                // The first block fixes the check in use; from then on only ACK and NAK are sent.
                request = 0;
                int blockSize = header == STX ? 1024 : 128;
                byte[] rest = new byte[2 + blockSize + (crc ? 2 : 1)];

                if (ReadExactly(rest, MILISECONDS_SECOND) && (byte)~rest[0] == rest[1] && CheckBlock(rest, 2, blockSize, crc))
                {
                    if (rest[0] == packetNumber)
                    {
                        received.Write(rest, 2, blockSize);
                        packetNumber++;
                        retrans = MAX_RETRANS + 1;
                        PacketReceived?.Invoke(this, EventArgs.Empty);
                    }
                    else if (rest[0] != (byte)(packetNumber - 1))
                    {
                        // Neither the expected block nor a repeat of the last one: out of step.
                        Cancel();
                        return null;
                    }

                    if (--retrans <= 0)
                    {
                        Cancel();
                        return null;
                    }
                    Write(new[] { ACK });
                }
                else
                {
                    // Drops what is left of the bad block before asking for it again.
                    while (ReadByte(MILISECONDS_SECOND) >= 0)
                    {
                    }
                    Write(new[] { NAK });
                }
            }
        }

        private static byte[] MakePacket(byte[] data, int offset, int count, int blockSize, byte packetNumber, bool crc)
        {
            byte[] packet = new byte[3 + blockSize + (crc ? 2 : 1)];
            packet[0] = blockSize == 1024 ? STX : SOH;
            packet[1] = packetNumber;
            packet[2] = (byte)~packetNumber;
            Array.Copy(data, offset, packet, 3, count);
            for (int i = 3 + count; i < 3 + blockSize; i++)
                packet[i] = CTRLZ;

            if (crc)
            {
                ushort sum = Crc16(packet, 3, blockSize);
                packet[3 + blockSize] = (byte)(sum >> 8);
                packet[4 + blockSize] = (byte)(sum & 0xFF);
            }
            else
            {
                packet[3 + blockSize] = Checksum(packet, 3, blockSize);
            }
            return packet;
        }

        private static bool CheckBlock(byte[] buffer, int offset, int blockSize, bool crc)
        {
            if (crc)
            {
                ushort sum = Crc16(buffer, offset, blockSize);
                return buffer[offset + blockSize] == (byte)(sum >> 8) && buffer[offset + blockSize + 1] == (byte)(sum & 0xFF);
            }
            return buffer[offset + blockSize] == Checksum(buffer, offset, blockSize);
        }

        private static ushort Crc16(byte[] buffer, int offset, int count)
        {
            ushort crc = 0;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= (ushort)(buffer[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        private static byte Checksum(byte[] buffer, int offset, int count)
        {
            byte sum = 0;
            for (int i = offset; i < offset + count; i++)
                sum += buffer[i];
            return sum;
        }

        private void Cancel()
        {
            Write(new[] { CAN, CAN, CAN });
        }

        private void Write(byte[] bytes)
        {
            byte[] toSend = encrypted ? login.encryptTx(bytes) : bytes;
            stream.Write(toSend, 0, toSend.Length);
            stream.Flush();
        }

        /// <summary>
        /// Returns the next byte, -1 when none comes within the timeout, or -2 when the link is
        /// closed.
        /// </summary>
        private int ReadByte(int timeout)
        {
            byte[] one = new byte[1];
            int n = Read(one, 0, 1, timeout);
            return n > 0 ? one[0] : n;
        }

        private bool ReadExactly(byte[] buffer, int timeout)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int n = Read(buffer, offset, buffer.Length - offset, timeout);
                if (n <= 0)
                    return false;
                offset += n;
            }
            return true;
        }

        /// <summary>
        /// Waits up to timeout for data and reads what is there, at most count bytes, deciphering
        /// it on an encrypted session. Returns -1 on timeout and -2 when the link is closed.
        /// </summary>
        private int Read(byte[] buffer, int offset, int count, int timeout)
        {
            DateTime limit = DateTime.Now.AddMilliseconds(timeout);
            int available;
            while ((available = Available()) == 0)
            {
                if (DateTime.Now > limit)
                    return -1;
                Thread.Sleep(5);
            }
            if (available < 0)
                return -2;

            byte[] raw = new byte[Math.Min(count, available)];
            int n = stream.Read(raw, 0, raw.Length);
            if (n <= 0)
                return -2;

            byte[] plain = encrypted ? login.decryptRx(raw, n) : raw;
            Array.Copy(plain, 0, buffer, offset, n);
            return n;
        }

        /// <summary>
        /// Bytes waiting to be read, or -1 when the port or connection is closed.
        /// </summary>
        private int Available()
        {
            if (serialPort != null)
                return serialPort.IsOpen ? serialPort.BytesToRead : -1;

            Socket socket = tcpClient.Client;
            if (socket == null)
                return -1;
            // Readable with nothing to read means the other side closed the connection.
            if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                return -1;
            return socket.Available;
        }
    }
}
