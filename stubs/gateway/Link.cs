// The gateway stand-in's side of one TCP session: byte and line reads with timeouts, and the
// session cipher once the login switched it on. Bytes are deciphered as they are taken, so the
// cipher can start exactly after the login line.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace StandIns
{
    internal sealed class Link
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly Queue<byte> pending = new Queue<byte>();

        public Link(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public SessionCipher Cipher { get; set; }

        /// <summary>
        /// The next byte, -1 when none comes within the timeout, -2 when the client closed.
        /// </summary>
        public int ReadByte(int timeout)
        {
            if (pending.Count == 0)
            {
                if (!client.Client.Poll(timeout * 1000, SelectMode.SelectRead))
                    return -1;
                byte[] buffer = new byte[4096];
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n <= 0)
                    return -2;
                for (int i = 0; i < n; i++)
                    pending.Enqueue(buffer[i]);
            }
            byte b = pending.Dequeue();
            return Cipher != null ? Cipher.Decipher(b) : b;
        }

        /// <summary>
        /// The next non-empty line without its line end, or null when the client closed or stop
        /// says so.
        /// </summary>
        public string ReadLine(Func<bool> stop)
        {
            var line = new StringBuilder();
            while (true)
            {
                int c = ReadByte(500);
                if (c == -2)
                    return null;
                if (c == -1)
                {
                    if (stop())
                        return null;
                    continue;
                }
                if (c == '\n')
                {
                    if (line.Length > 0)
                        return line.ToString();
                }
                else if (c != '\r')
                {
                    line.Append((char)c);
                }
            }
        }

        /// <summary>
        /// Drops CR and LF bytes that arrive within the timeout, stopping at any other byte.
        /// </summary>
        public void SkipLineEnds(int timeout)
        {
            DateTime limit = DateTime.Now.AddMilliseconds(timeout);
            while (DateTime.Now < limit)
            {
                if (pending.Count == 0 && !client.Client.Poll(10000, SelectMode.SelectRead))
                    continue;
                if (pending.Count == 0)
                {
                    byte[] buffer = new byte[4096];
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                        return;
                    for (int i = 0; i < n; i++)
                        pending.Enqueue(buffer[i]);
                }
                if (pending.Peek() != '\r' && pending.Peek() != '\n')
                    return;
                pending.Dequeue();
            }
        }

        public void Write(byte[] bytes)
        {
            byte[] toSend = Cipher != null ? Cipher.Encipher(bytes) : bytes;
            stream.Write(toSend, 0, toSend.Length);
            stream.Flush();
        }

        public void WriteLine(string line)
        {
            Write(Encoding.ASCII.GetBytes(line + "\r\n"));
        }
    }
}
