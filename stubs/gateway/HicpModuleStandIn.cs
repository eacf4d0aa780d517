// Stand-in for a module that speaks HICP (text datagrams on UDP port 3250), listening on 127.0.0.1
// only. It answers "Module scan" with its settings as "key = value;" fields, takes
// "Configure: MAC; ..." (answered "Reconfigured: MAC") and "To: MAC; WINK;" (answered
// "Winked: MAC"), and answers "Invalid Password: MAC" when it has a password and the request
// carries another one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public sealed class HicpModuleStandIn : IDisposable
    {
        public const int HicpPort = 3250;

        private readonly UdpClient socket;
        private readonly string password;
        private readonly Dictionary<string, string> settings;
        private volatile bool stopped;

        public HicpModuleStandIn(string mac, string ip, string password)
        {
            Mac = mac.ToUpperInvariant().Replace(':', '-');
            this.password = password ?? "";
            settings = new Dictionary<string, string>
            {
                { "IP", ip }, { "SN", "255.0.0.0" }, { "GW", "0.0.0.0" }, { "DHCP", "OFF" },
                { "HN", "" }, { "DNS1", "0.0.0.0" }, { "DNS2", "0.0.0.0" },
            };
            socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, HicpPort));
        }

        public string Mac { get; }
        public string Description { get; set; } = "Stand-in module";

        public void Start()
        {
            new Thread(Serve) { IsBackground = true, Name = "HICP module" }.Start();
        }

        public void Dispose()
        {
            stopped = true;
            socket.Close();
        }

        private void Serve()
        {
            while (!stopped)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                string request;
                try
                {
                    request = Encoding.ASCII.GetString(socket.Receive(ref from)).Trim();
                }
                catch (Exception)
                {
                    if (stopped)
                        return;
                    continue;
                }

                string reply = Answer(request);
                if (reply != null)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    socket.Send(bytes, bytes.Length, from);
                }
            }
        }

        private string Answer(string request)
        {
            if (request.Equals("Module scan", StringComparison.OrdinalIgnoreCase))
            {
                lock (settings)
                    return string.Format("Protocol version = 2.00; fb type = {0}; module version = 1.00; mac = {1}; ip = {2}; sn = {3}; gw = {4}; dhcp = {5}; pswd = {6}; hn = {7}; dns1 = {8}; dns2 = {9}; wink = on;",
                        Description, Mac, settings["IP"], settings["SN"], settings["GW"], settings["DHCP"].ToLowerInvariant(),
                        password.Length > 0 ? "on" : "off", settings["HN"], settings["DNS1"], settings["DNS2"]);
            }

            string[] fields = request.Split(';').Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
            if (fields.Length == 0)
                return null;
            string[] target = fields[0].Split(new[] { ':' }, 2);
            if (target.Length < 2 || !target[1].Trim().Equals(Mac, StringComparison.OrdinalIgnoreCase))
                return null;

            Dictionary<string, string> values = fields.Skip(1)
                .Select(f => f.Split(new[] { '=' }, 2))
                .Where(kv => kv.Length == 2)
                .GroupBy(kv => kv[0].Trim().ToUpperInvariant())
                .ToDictionary(g => g.Key, g => g.First()[1].Trim());
            if (password.Length > 0 && (!values.ContainsKey("PSWD") || values["PSWD"] != password))
                return "Invalid Password: " + Mac;

            if (target[0].Trim().Equals("Configure", StringComparison.OrdinalIgnoreCase))
            {
                lock (settings)
                    foreach (string key in settings.Keys.ToList())
                        if (values.ContainsKey(key))
                            settings[key] = values[key];
                return "Reconfigured: " + Mac;
            }
            if (target[0].Trim().Equals("To", StringComparison.OrdinalIgnoreCase) && fields.Skip(1).Any(f => f.Equals("WINK", StringComparison.OrdinalIgnoreCase)))
            {
                Console.WriteLine("HICP module " + Mac + ": winking");
                return "Winked: " + Mac;
            }
            return null;
        }
    }
}
