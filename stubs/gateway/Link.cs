// The gateway stand-in's side of one session, over TCP or over a serial line: byte and line reads
// with timeouts, and the session cipher once the login switched it on. Bytes are deciphered as
// they are taken, so the cipher can start exactly after the login line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    internal sealed class Link
    {
        private readonly Stream output;
        // The bytes that came within the timeout (ms): null when none came, empty when the other
        // side closed.
        private readonly Func<int, byte[]> receive;
        private readonly Queue<byte> pending = new Queue<byte>();

        public Link(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            output = stream;
            receive = timeout =>
            {
                if (!client.Client.Poll(timeout * 1000, SelectMode.SelectRead))
                    return null;
                byte[] buffer = new byte[4096];
                return buffer.Take(stream.Read(buffer, 0, buffer.Length)).ToArray();
            };
        }

        /// <summary>
        /// A serial line: the device file (e.g. one end of a pseudo-terminal pair), opened once to
        /// read, where a thread takes what comes, and once to write.
        /// </summary>
        public Link(string device)
        {
            var input = new FileStream(device, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(device, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var received = new BlockingCollection<byte[]>();
            new Thread(() =>
            {
                byte[] buffer = new byte[4096];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    received.Add(buffer.Take(n).ToArray());
                received.Add(new byte[0]);
            }) { IsBackground = true, Name = "gateway serial line" }.Start();
            receive = timeout => received.TryTake(out byte[] bytes, timeout) ? bytes : null;
        }

        public SessionCipher Cipher { get; set; }

        /// <summary>
        /// The next byte, -1 when none comes within the timeout, -2 when the client closed.
        /// </summary>
        public int ReadByte(int timeout)
        {
            if (pending.Count == 0)
            {
                byte[] bytes = receive(timeout);
                if (bytes == null)
                    return -1;
                if (bytes.Length == 0)
                    return -2;
                foreach (byte b in bytes)
                    pending.Enqueue(b);
            }
            byte next = pending.Dequeue();
            return Cipher != null ? Cipher.Decipher(next) : next;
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
                if (pending.Count == 0)
                {
                    byte[] bytes = receive(10);
                    if (bytes == null)
                        continue;
                    if (bytes.Length == 0)
                        return;
                    foreach (byte b in bytes)
                        pending.Enqueue(b);
                }
                if (pending.Peek() != '\r' && pending.Peek() != '\n')
                    return;
                pending.Dequeue();
            }
        }

        public void Write(byte[] bytes)
        {
            byte[] toSend = Cipher != null ? Cipher.Encipher(bytes) : bytes;
            output.Write(toSend, 0, toSend.Length);
            output.Flush();
        }

        public void WriteLine(string line)
        {
            Write(Encoding.ASCII.GetBytes(line + "\r\n"));
        }
    }
}
