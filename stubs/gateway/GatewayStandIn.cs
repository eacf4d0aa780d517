// Stand-in for a protocol gateway, as SelroTor's V6CommObject talks to it over TCP: it listens on
// 127.0.0.1 only, and answers the UDP discovery ("INFO?" on port 23) on 127.0.0.1 and on the
// loopback broadcast address. It can also serve a serial line (ServeSerial), where the session
// starts without a login, as V6CommObject's serial connection does. It speaks the lines
// V6CommObject sends and waits for: the login (LOGIN0/LOGIN1/LOGIN2 with Diffie-Hellman, then
// the session encrypted if the client asks), INFO? answered with INFO: lines up to INFO:END,
// KEY?/PWD= for admin mode (it knows no valid admin password, so it always answers PWD:ERR),
// DATETIME= (its clock, answered OK), SENDCFG/SENDPROJ/SENDCMPLT/SENDFW and
// RECVCFG/RECVPROJ/RECVCMPLT with XMODEM (the date a project came with is then its CFGFILEDATE,
// which is "--/--/---- --:--:--" while it holds none;
// a firmware's header gives the application and the version it reports), and RESET!. Any other line is
// looked up in the answers given to it (LoadAnswers): the lines of the longest matching command
// prefix are sent back, such as the devices a bus scan finds. Else a signal value line
// ("0BS:00C00000?" asks, "0BS:00C00000=21.5" writes) is answered from, or kept in, the values
// given to it (LoadValues). Lines with no answer (keep-alive, console settings) change nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace StandIns
{
    public sealed class GatewayStandIn : IDisposable
    {
        private const int DiscoveryPort = 23;
        private const string ClockFormat = "dd/MM/yyyy HH:mm:ss";
        // A signal's value line: direction and protocol prefix, the signal's 8 hex digits, then
        // "?" to ask or "=" and the value to write.
        private static readonly Regex ValueLine = new Regex("^([0-9][0-9A-Za-z]{2}:[0-9A-Fa-f]{8})([?=])(.*)$");

        private readonly TcpListener listener;
        private readonly string password;
        private readonly DateTime started = DateTime.Now;
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly List<UdpClient> discoverySockets = new List<UdpClient>();
        private readonly List<KeyValuePair<string, string>> answers = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private string configurationName = "";
        // The date of the project the gateway holds; a gateway that holds none reports dashes.
        private string configurationDate = "--/--/---- --:--:--";
        private TimeSpan clockOffset;
        private string rcVersion;
        private volatile bool stopped;

        public GatewayStandIn(int port, string password)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.password = password ?? "";
        }

        public string SerialNumber { get; set; } = "SI000001";
        public string GatewayName { get; set; } = "StandIn";
        /// <summary>The application the gateway says it runs (INFO:APPNAME), e.g. IBOX-BAC-KNX.</summary>
        public string AppName { get; set; } = "STANDIN";
        /// <summary>The version of the application it runs (INFO:APPVERSION) until a firmware is sent.</summary>
        public string AppVersion { get; set; } = "1.0.0";
        /// <summary>The application licence (INFO:APPLIC); none is reported when null.</summary>
        public string AppLicense { get; set; }
        /// <summary>The platform the gateway reports (INFO:PLATFORM), e.g. "700 Series"; none when null.</summary>
        public string Platform { get; set; }
        /// <summary>
        /// The compatibility id, the firmware the gateway takes (INFO:COMPID, on a 700 Series
        /// gateway its list INFO:COMPIDs); none when null.
        /// </summary>
        public string CompatibilityId { get; set; }
        /// <summary>The application id of a 700 Series gateway (INFO:APPID); none when null.</summary>
        public string ApplicationId { get; set; }
        /// <summary>Whether the gateway takes its address by DHCP (INFO:NETDHCP), "ON" or "OFF".</summary>
        public string Dhcp { get; set; } = "OFF";
        /// <summary>A 700 Series gateway: one with an application id, or that platform.</summary>
        public bool Is700Series => ApplicationId != null || Platform == "700 Series";
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        public bool AnswersDiscovery => discoverySockets.Count > 0;

        /// <summary>
        /// The configuration the gateway holds (what RECVCFG returns) until a client sends another;
        /// its CFGFILEDATE is the file's date.
        /// </summary>
        public void LoadConfiguration(string path)
        {
            lock (files)
                files["CFG"] = File.ReadAllBytes(path);
            configurationName = Path.GetFileName(path);
            configurationDate = File.GetLastWriteTime(path).ToString(ClockFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Answers to commands: each line of the file is a command prefix, blanks, then a line to
        /// send back when a command starts with that prefix, or "wait N" for a pause of N ms. The
        /// longest prefix that matches a command gives its lines, in the file's order. Blank lines
        /// and lines starting with # are skipped.
        /// </summary>
        public void LoadAnswers(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && !parts[0].StartsWith("#"))
                    answers.Add(new KeyValuePair<string, string>(parts[0], parts[1].Trim()));
            }
        }

        /// <summary>
        /// Signal values: each line of the file is a value line as the gateway sends it, such as
        /// "0BS:00C00000=21.5". Blank lines and lines starting with # are skipped.
        /// </summary>
        public void LoadValues(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                Match value = ValueLine.Match(line.Trim());
                if (value.Success && value.Groups[2].Value == "=")
                    values[value.Groups[1].Value.ToUpperInvariant()] = value.Groups[3].Value;
            }
        }

        /// <summary>
        /// Sets the clock to a time given as dd/MM/yyyy HH:mm:ss, from which it runs on; false
        /// when the text is no such time.
        /// </summary>
        public bool SetClock(string time)
        {
            DateTime given;
            if (!DateTime.TryParseExact(time.Trim(), ClockFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out given))
                return false;
            clockOffset = given - DateTime.Now;
            return true;
        }

        /// <summary>
        /// Serves the gateway's session on a serial line, such as one end of a pseudo-terminal
        /// pair, besides TCP.
        /// </summary>
        public void ServeSerial(string device)
        {
            var link = new Link(device);
            new Thread(() =>
            {
                try
                {
                    // The line stays when a client leaves it, and RESET! ends only one session.
                    while (!stopped)
                        Commands(link);
                }
                catch (IOException)
                {
                }
            }) { IsBackground = true, Name = "gateway serial session" }.Start();
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "gateway accept" }.Start();

            // Discovery is answered only where port 23 is free here; the TCP side works without it.
            try
            {
                var direct = new UdpClient(new IPEndPoint(IPAddress.Loopback, DiscoveryPort));
                var broadcast = new UdpClient(new IPEndPoint(IPAddress.Parse("127.255.255.255"), DiscoveryPort));
                discoverySockets.Add(direct);
                discoverySockets.Add(broadcast);
                foreach (UdpClient socket in discoverySockets)
                    new Thread(() => AnswerDiscovery(socket, direct)) { IsBackground = true, Name = "gateway discovery" }.Start();
            }
            catch (SocketException)
            {
                foreach (UdpClient socket in discoverySockets)
                    socket.Close();
                discoverySockets.Clear();
            }
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
            foreach (UdpClient socket in discoverySockets)
                socket.Close();
        }

        private void Accept()
        {
            while (!stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "gateway session" }.Start();
            }
        }

        private void AnswerDiscovery(UdpClient socket, UdpClient replyFrom)
        {
            while (!stopped)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    string request = Encoding.ASCII.GetString(socket.Receive(ref from)).Trim();
                    if (request == "INFO?")
                    {
                        byte[] reply = Encoding.ASCII.GetBytes(string.Join("\r\n", InfoLines()) + "\r\n");
                        replyFrom.Send(reply, reply.Length, from);
                    }
                }
                catch (Exception)
                {
                    if (stopped)
                        return;
                }
            }
        }

        private IEnumerable<string> InfoLines()
        {
            yield return "INFO:GWNAME:" + GatewayName;
            yield return "INFO:SN:" + SerialNumber;
            yield return "INFO:APPNAME:" + AppName;
            if (AppLicense != null)
                yield return "INFO:APPLIC:" + AppLicense;
            if (Platform != null)
                yield return "INFO:PLATFORM:" + Platform;
            if (CompatibilityId != null)
                yield return (Is700Series ? "INFO:COMPIDs:" : "INFO:COMPID:") + CompatibilityId;
            if (ApplicationId != null)
                yield return "INFO:APPID:" + ApplicationId;
            yield return "INFO:APPVERSION:" + AppVersion;
            if (rcVersion != null)
                yield return "INFO:RC:" + rcVersion;
            yield return "INFO:ETHMAC:02:00:7F:00:00:01";
            yield return "INFO:NETIP:127.0.0.1";
            yield return "INFO:NETMASK:255.0.0.0";
            yield return "INFO:NETGW:0.0.0.0";
            yield return "INFO:NETDHCP:" + Dhcp;
            yield return "INFO:UPTIME:" + (int)(DateTime.Now - started).TotalSeconds;
            yield return "INFO:DATETIME:" + (DateTime.Now + clockOffset).ToString(ClockFormat, CultureInfo.InvariantCulture);
            yield return "INFO:CFGNAME:" + configurationName;
            yield return "INFO:CFGFILEDATE:" + configurationDate;
            yield return "INFO:STATUS:RUNNING";
            yield return "INFO:END";
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var link = new Link(client);
                try
                {
                    if (Login(link))
                        Commands(link);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// LOGIN0=user;g;p;A (base64, most significant byte first) is answered LOGIN1=B; LOGIN2
        /// must then decipher, with the key made from the shared secret and the password, to the
        /// session parameters. A wrong password gets "Client disconnected" in plain text.
        /// </summary>
        private bool Login(Link link)
        {
            string line;
            do
            {
                line = link.ReadLine(() => stopped);
                if (line == null)
                    return false;
            } while (!line.StartsWith("LOGIN0="));

            string[] parts = line.Substring("LOGIN0=".Length).Split(';');
            if (parts.Length < 4)
                return false;
            BigInteger g = FromNetwork(parts[1]);
            BigInteger p = FromNetwork(parts[2]);
            BigInteger a = FromNetwork(parts[3]);

            byte[] secretBytes = new byte[64];
            using (var random = new RNGCryptoServiceProvider())
                random.GetBytes(secretBytes);
            BigInteger b = new BigInteger(secretBytes.Concat(new byte[] { 0 }).ToArray());

            link.WriteLine("LOGIN1=" + ToNetwork(BigInteger.ModPow(g, b, p)));

            line = link.ReadLine(() => stopped);
            if (line == null || !line.StartsWith("LOGIN2="))
                return false;

            SessionCipher cipher = new SessionCipher(BigInteger.ModPow(a, b, p), password);
            string sessionParameters = cipher.OpenSession(line.Substring("LOGIN2=".Length));
            // The line end the client's writer adds after LOGIN2 is still plain text.
            link.SkipLineEnds(200);

            if (!sessionParameters.StartsWith("{\"sessionParams\""))
            {
                link.WriteLine("SKT6 - Client disconnected");
                return false;
            }

            if (sessionParameters.Contains("\"encrypted\":true"))
            {
                link.Cipher = cipher;
                link.WriteLine(GatewayName + " - OK");
            }
            else
            {
                link.WriteLine("SKT6 - OK");
            }
            return true;
        }

        private void Commands(Link link)
        {
            string line;
            while ((line = link.ReadLine(() => stopped)) != null)
            {
                if (line == "INFO?")
                {
                    foreach (string info in InfoLines())
                        link.WriteLine(info);
                }
                else if (line == "KEY?")
                {
                    link.WriteLine("KEY=" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant());
                }
                else if (line.StartsWith("PWD="))
                {
                    link.WriteLine("PWD:ERR");
                }
                else if (line.StartsWith("DATETIME="))
                {
                    if (SetClock(line.Substring("DATETIME=".Length)))
                        link.WriteLine("OK");
                }
                else if (line.ToUpperInvariant() == "RESET!")
                {
                    link.WriteLine("RESET:OK");
                    return;
                }
                else if (line.StartsWith("SENDCFG"))
                {
                    ReceiveFile(link, "CFG", "CFGFILE", -1);
                }
                else if (line.StartsWith("SENDPROJ,"))
                {
                    configurationDate = line.Split(',')[2];
                    int length;
                    ReceiveFile(link, "PROJ", "PROJFILE", int.TryParse(line.Split(',').Last(), out length) ? length : -1);
                }
                else if (line.StartsWith("SENDCMPLT,"))
                {
                    configurationDate = line.Split(',')[2];
                    ReceiveFile(link, "CMPLT", "CMPLTFILE", -1);
                }
                else if (line.StartsWith("SENDFW,"))
                {
                    int length;
                    ReceiveFile(link, "FW", "FWFILE", int.TryParse(line.Split(',')[1], out length) ? length : -1);
                }
                else if (line == "RECVCFG" || line == "RECVPROJ" || line == "RECVCMPLT")
                {
                    SendFile(link, line.Substring("RECV".Length), line);
                }
                else if (!Answer(link, line))
                {
                    Value(link, line);
                }
            }
        }

        /// <summary>
        /// Sends the answers of the longest prefix the command starts with; false when none does.
        /// </summary>
        private bool Answer(Link link, string command)
        {
            string prefix = answers.Select(x => x.Key).Where(command.StartsWith).OrderByDescending(x => x.Length).FirstOrDefault();
            foreach (KeyValuePair<string, string> answer in answers.Where(x => x.Key == prefix))
            {
                if (answer.Value.StartsWith("wait "))
                    Thread.Sleep(int.Parse(answer.Value.Substring("wait ".Length)));
                else
                    link.WriteLine(answer.Value);
            }
            return prefix != null;
        }

        /// <summary>
        /// A value line: a question is answered with the signal's value when it has one, and a
        /// written value is kept for the questions that follow.
        /// </summary>
        private void Value(Link link, string line)
        {
            Match value = ValueLine.Match(line);
            if (!value.Success)
                return;
            string signal = value.Groups[1].Value.ToUpperInvariant();
            lock (values)
            {
                if (value.Groups[2].Value == "=")
                    values[signal] = value.Groups[3].Value;
                else if (values.ContainsKey(signal))
                    link.WriteLine(value.Groups[1].Value + "=" + values[signal]);
            }
        }

        /// <summary>
        /// Takes the application a firmware's header names, as the firmware window reads it: the
        /// header's first 128 bytes (256 on a 700 Series gateway) end in their CRC-16 (so the CRC
        /// over all of them is 0), bytes 16 to 47 (8 to 39) hold the application name, bytes 48 to
        /// 51 (40 to 43) the version, least significant part first, byte 85 (77) the release
        /// candidate (0xFF for none) and, on a 700 Series gateway, bytes 0 and 1 the application
        /// id, which a swap's window waits to see reported. False when the header does not check.
        /// </summary>
        private bool TakeFirmware(byte[] data)
        {
            int header = Is700Series ? 256 : 128, name = Is700Series ? 8 : 16, version = Is700Series ? 40 : 48, rc = Is700Series ? 77 : 85;
            if (data.Length < header || XModemStandIn.Crc16(data, 0, header) != 0)
                return false;
            AppName = System.Text.Encoding.ASCII.GetString(data, name, 32).TrimEnd('\0');
            if (Is700Series)
                ApplicationId = BitConverter.ToInt16(data, 0).ToString();
            AppVersion = data[version + 3] + "." + data[version + 2] + "." + data[version + 1] + "." + data[version];
            rcVersion = data[rc] != 0xFF ? data[rc].ToString() : null;
            return true;
        }

        /// <summary>
        /// Takes a file from the client. The announced length cuts the last block's filling;
        /// without one the trailing CTRL-Z filling is dropped.
        /// </summary>
        private void ReceiveFile(Link link, string kind, string reply, int length)
        {
            link.WriteLine(reply + ":READY");
            byte[] data = XModemStandIn.Receive(link);
            if (data == null)
            {
                link.WriteLine(reply + ":ERR");
                return;
            }

            data = length >= 0 && length <= data.Length
                ? data.Take(length).ToArray()
                : data.Reverse().SkipWhile(x => x == 0x1A).Reverse().ToArray();
            if (kind == "FW" && !TakeFirmware(data))
            {
                link.WriteLine(reply + ":ERR");
                return;
            }
            lock (files)
                files[kind] = data;
            if (kind == "CFG")
                configurationName = "received";
            link.WriteLine(reply + ":OK");
        }

        private void SendFile(Link link, string kind, string request)
        {
            byte[] data;
            lock (files)
                files.TryGetValue(kind, out data);
            if (data == null || data.Length == 0)
            {
                link.WriteLine(request + ":INVALID");
                return;
            }

            link.WriteLine(request + ":READY:" + data.Length);
            if (XModemStandIn.Transmit(link, data))
                link.WriteLine(request + ":OK");
        }

        private static BigInteger FromNetwork(string base64)
        {
            byte[] bytes = Convert.FromBase64String(base64);
            Array.Reverse(bytes);
            return new BigInteger(bytes.Concat(new byte[] { 0 }).ToArray());
        }

        private static string ToNetwork(BigInteger value)
        {
            byte[] bytes = value.ToByteArray();
            Array.Reverse(bytes);
            return Convert.ToBase64String(bytes);
        }
    }
}
