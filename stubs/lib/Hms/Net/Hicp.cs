// Stand-in for the HMS Hms.Net.Hicp library: HicpScanner, ShicpModule and HicpResult, as LorriVia's
// SHICP and LorriViaModuleInfo use them. Written from those callers. It speaks the public HICP
// protocol: text datagrams on UDP port 3250. A scan sends "Module scan" and each module answers
// with "key = value;" fields (mac, ip, sn, gw, dhcp, pswd, hn, dns1, dns2, fb type, wink);
// "Configure: MAC; IP = ..; SN = ..; GW = ..; DHCP = ON|OFF; [PSWD = ..;] HN = ..; DNS1 = ..;
// DNS2 = ..;" is answered "Reconfigured: MAC", and "To: MAC; [PSWD = ..;] WINK;" is answered
// "Winked: MAC"; a wrong password is answered "Invalid Password: MAC".
// The scanner offers only this machine's loopback interface, so a scan reaches the HICP module
// stand-in (stubs/gateway) on 127.0.0.1 and no other address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Hms.Net.Module;

namespace Hms.Net.Hicp
{
    public enum HicpResult
    {
        OK,
        NoNetworkInterface,
        SocketError
    }

    public sealed class HicpScanner : IDisposable
    {
        internal const int HicpPort = 3250;
        private const string ScanRequest = "Module scan";

        private readonly List<UdpClient> sockets = new List<UdpClient>();
        private volatile bool disposed;

        public event EventHandler<ModuleDetectedEventArgs<IModule>> ModuleDetected;

        /// <summary>
        /// The interfaces a scan can use: on this machine, the loopback interface (whose state
        /// Linux reports as unknown rather than up).
        /// </summary>
        public IEnumerable<NetworkInterface> GetNetworkInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus != OperationalStatus.Down
                            && n.NetworkInterfaceType == NetworkInterfaceType.Loopback
                            && n.Supports(NetworkInterfaceComponent.IPv4));
        }

        /// <summary>
        /// Sends the scan from each IPv4 address of the given interfaces (to the address itself on
        /// a loopback interface, to the subnet's broadcast address on others) and reports each
        /// module that answers, once a scan, through ModuleDetected, until the scanner is disposed.
        /// </summary>
        public HicpResult StartScan(IList<NetworkInterface> networkInterfaces)
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(HicpScanner));

            byte[] request = Encoding.ASCII.GetBytes(ScanRequest);
            var reported = new HashSet<string>();
            int sent = 0;
            try
            {
                foreach (NetworkInterface networkInterface in networkInterfaces)
                {
                    bool loopback = networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback;
                    foreach (UnicastIPAddressInformation address in networkInterface.GetIPProperties().UnicastAddresses
                                 .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                    {
                        UdpClient socket = new UdpClient(new IPEndPoint(address.Address, 0)) { EnableBroadcast = true };
                        socket.Client.ReceiveTimeout = 500;
                        lock (sockets)
                            sockets.Add(socket);
                        new Thread(() => Listen(socket, address.Address, reported)) { IsBackground = true, Name = "HicpScanner" }.Start();

                        IPAddress target = loopback ? address.Address : BroadcastAddress(address.Address, address.IPv4Mask);
                        socket.Send(request, request.Length, new IPEndPoint(target, HicpPort));
                        sent++;
                    }
                }
            }
            catch (SocketException)
            {
                return HicpResult.SocketError;
            }
            return sent > 0 ? HicpResult.OK : HicpResult.NoNetworkInterface;
        }

        private void Listen(UdpClient socket, IPAddress localAddress, HashSet<string> reported)
        {
            while (!disposed)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try
                {
                    datagram = socket.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                ShicpModule module = ShicpModule.FromScanReply(Encoding.ASCII.GetString(datagram), from, localAddress);
                if (module == null)
                    continue;

                bool isNew;
                lock (reported)
                    isNew = reported.Add(module.MacId.ToString());
                if (isNew && !disposed)
                    ModuleDetected?.Invoke(this, new ModuleDetectedEventArgs<IModule>(module));
            }
        }

        private static IPAddress BroadcastAddress(IPAddress address, IPAddress mask)
        {
            byte[] bytes = address.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] |= (byte)~maskBytes[i];
            return new IPAddress(bytes);
        }

        public void Dispose()
        {
            disposed = true;
            lock (sockets)
            {
                foreach (UdpClient socket in sockets)
                    socket.Close();
                sockets.Clear();
            }
        }
    }

    /// <summary>
    /// A module that answered a scan, with the settings it reported. Setting the properties and
    /// calling ApplyConfiguration writes them to the module.
    /// </summary>
    public class ShicpModule : IModule
    {
        private readonly IPEndPoint moduleEndPoint;
        private readonly IPAddress localAddress;
        private string hostName = "";
        private string dns1 = "0.0.0.0";
        private string dns2 = "0.0.0.0";

        private ShicpModule(IPEndPoint moduleEndPoint, IPAddress localAddress)
        {
            this.moduleEndPoint = moduleEndPoint;
            this.localAddress = localAddress;
        }

        public PhysicalAddress MacId { get; private set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress DefaultGateway { get; set; }
        public bool IsDhcpMode { get; set; }
        public string Description { get; private set; }

        /// <summary>
        /// The low four bytes of the MAC address, which tell modules of one maker apart.
        /// </summary>
        public uint Id { get; private set; }

        public bool IsWinkable { get; private set; }
        public bool IsAuthenticationRequiredSupported { get; private set; }
        public bool IsAuthenticationRequired { get; private set; }
        public PasswordSecureObject Authentication { get; set; }

        /// <summary>
        /// Reads a scan reply; null when it is not one (no valid mac field).
        /// </summary>
        internal static ShicpModule FromScanReply(string reply, IPEndPoint from, IPAddress localAddress)
        {
            Dictionary<string, string> fields = reply.Split(';')
                .Select(f => f.Split(new[] { '=' }, 2))
                .Where(kv => kv.Length == 2)
                .GroupBy(kv => kv[0].Trim().ToLowerInvariant())
                .ToDictionary(g => g.Key, g => g.First()[1].Trim());

            string mac;
            if (!fields.TryGetValue("mac", out mac))
                return null;

            ShicpModule module = new ShicpModule(new IPEndPoint(from.Address, HicpScanner.HicpPort), localAddress);
            try
            {
                module.MacId = PhysicalAddress.Parse(mac.ToUpperInvariant().Replace(':', '-'));
            }
            catch (FormatException)
            {
                return null;
            }
            byte[] macBytes = module.MacId.GetAddressBytes();
            if (macBytes.Length < 4)
                return null;

            module.Id = (uint)(macBytes[macBytes.Length - 4] << 24 | macBytes[macBytes.Length - 3] << 16
                               | macBytes[macBytes.Length - 2] << 8 | macBytes[macBytes.Length - 1]);
            module.IpAddress = ParseAddress(fields, "ip");
            module.SubnetMask = ParseAddress(fields, "sn");
            module.DefaultGateway = ParseAddress(fields, "gw");
            module.IsDhcpMode = IsOn(fields, "dhcp");
            module.Description = fields.ContainsKey("fb type") ? fields["fb type"] : "";
            module.IsWinkable = IsOn(fields, "wink");
            module.IsAuthenticationRequiredSupported = fields.ContainsKey("pswd");
            module.IsAuthenticationRequired = IsOn(fields, "pswd");
            module.hostName = fields.ContainsKey("hn") ? fields["hn"] : "";
            module.dns1 = fields.ContainsKey("dns1") ? fields["dns1"] : module.dns1;
            module.dns2 = fields.ContainsKey("dns2") ? fields["dns2"] : module.dns2;
            return module;
        }

        private static IPAddress ParseAddress(Dictionary<string, string> fields, string key)
        {
            IPAddress address;
            return fields.ContainsKey(key) && IPAddress.TryParse(fields[key], out address) ? address : IPAddress.Any;
        }

        private static bool IsOn(Dictionary<string, string> fields, string key)
        {
            return fields.ContainsKey(key) && fields[key].Equals("on", StringComparison.OrdinalIgnoreCase);
        }

        private string MacText
        {
            get { return string.Join("-", MacId.GetAddressBytes().Select(b => b.ToString("X2"))); }
        }

        private string PasswordField
        {
            get { return Authentication != null ? " PSWD = " + Authentication.Password + ";" : ""; }
        }

        /// <summary>
        /// Writes the address settings (and the password, when set) to the module.
        /// </summary>
        public ModuleOperationResult ApplyConfiguration(TimeSpan timeout)
        {
            string request = string.Format("Configure: {0}; IP = {1}; SN = {2}; GW = {3}; DHCP = {4};{5} HN = {6}; DNS1 = {7}; DNS2 = {8};",
                MacText, IpAddress, SubnetMask, DefaultGateway, IsDhcpMode ? "ON" : "OFF", PasswordField, hostName, dns1, dns2);
            return Send(request, "Reconfigured", timeout);
        }

        public ModuleOperationResult Wink(TimeSpan timeout)
        {
            return Send("To: " + MacText + ";" + PasswordField + " WINK;", "Winked", timeout);
        }

        /// <summary>
        /// Sends one request to the module and waits for its answer naming this module's MAC.
        /// </summary>
        private ModuleOperationResult Send(string request, string okReply, TimeSpan timeout)
        {
            using (UdpClient socket = new UdpClient(new IPEndPoint(localAddress, 0)))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                socket.Send(bytes, bytes.Length, moduleEndPoint);

                DateTime limit = DateTime.Now + timeout;
                while (DateTime.Now < limit)
                {
                    socket.Client.ReceiveTimeout = Math.Max(1, (int)(limit - DateTime.Now).TotalMilliseconds);
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    string reply;
                    try
                    {
                        reply = Encoding.ASCII.GetString(socket.Receive(ref from));
                    }
                    catch (SocketException)
                    {
                        break;
                    }

                    string[] parts = reply.Split(new[] { ':' }, 2);
                    if (parts.Length < 2 || !parts[1].Trim().Equals(MacText, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (parts[0].Trim() == okReply)
                        return ModuleOperationResult.Success;
                    if (parts[0].Trim() == "Invalid Password")
                        return ModuleOperationResult.InvalidIPAuthentication;
                }
            }
            return ModuleOperationResult.Timeout;
        }
    }
}
