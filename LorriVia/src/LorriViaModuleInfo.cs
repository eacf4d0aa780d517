/*
 * Keeps a snapshot of one discovered module's network settings, MAC address, description and
 * numeric id, taken from a ShicpModule when the object is built. The constructor reads each value
 * once, and nothing here reads the module again or writes back to it.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using Hms.Net.Hicp;

namespace LorriVia
{
    public class LorriViaModuleInfo
    {
        private IPAddress _ipAddress;
        private IPAddress _netmask;
        private IPAddress _gatewayIpAddress;
        private bool _isDHCP;
        private PhysicalAddress _mac;
        private string _description;
        private UInt32 _id;

        /// <summary>
        /// Copies all seven values through the property setters. A null item throws
        /// NullReferenceException on the first read, before any field is set.
        /// </summary>
        public LorriViaModuleInfo(ShicpModule item)
        {
            IpAddress = item.IpAddress;
            Netmask = item.SubnetMask;
            GatewayIpAddress = item.DefaultGateway;
            IsDHCP = item.IsDhcpMode;
            Mac = item.MacId;
            Description = item.Description;
            ID = item.Id;
        }

        public IPAddress IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }


        public IPAddress Netmask
        {
            get { return _netmask; }
            set { _netmask = value; }
        }

        public IPAddress GatewayIpAddress
        {
            get { return _gatewayIpAddress; }
            set { _gatewayIpAddress = value; }
        }

        /// <summary>
        /// True when the module reported DHCP mode at the time of the snapshot, in which case the
        /// address fields reflect what the module reported rather than fixed settings.
        /// </summary>
        public bool IsDHCP
        {
            get { return _isDHCP; }
            set { _isDHCP = value; }
        }

        public PhysicalAddress Mac
        {
            get { return _mac; }
            set { _mac = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public UInt32 ID
        {
            get { return _id; }
            set { _id = value; }
        }

    }
}
