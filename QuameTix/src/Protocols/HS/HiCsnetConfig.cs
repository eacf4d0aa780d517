/*
 * Holds the settings for a CSNet link that runs over Modbus TCP, and loads them from or saves them
 * to a CsnetConfig XML element. The XML constructor reads each attribute and falls back to a fixed
 * default when it is missing. ToXml writes the same attribute names back, so a new setting has to
 * be added in both places. InitializeModbus turns the current settings into an ExternalMbm with
 * one TCP node that holds one device. It reads the address, port, slave and timing values at the
 * moment it runs, so they must be final before the call, and later changes to them do not reach
 * the built protocol.
 */
namespace QuameTix.Protocols.HS {
    using QuameTix.Protocols.MB.External;
    using System.Collections.Generic;
    using System.Xml;
    /// <summary>
    /// CSNet Configuration
    /// </summary>
    public class HiCsnetConfig {
        /// <summary>
        /// Underlaying modbus protocol, if enabled, otherwise null.
        /// </summary>
        public ExternalMbm MbmProtocol {
            // Only InitializeModbus assigns this, and ToXml does not write it.
            get; set;
        }

        /// <summary>
        /// If the protocol is enabled
        /// </summary>
        public bool Enabled {
            get; set;
        }

        /// <summary>
        /// IP Address
        /// </summary>
        public string IpAddress {
            get; set;
        }

        /// <summary>
        /// TCP Port
        /// </summary>
        public ushort TcpPort {
            get; set;
        }

        /// <summary>
        /// Slave ID
        /// </summary>
        public ushort Slave {
            get; set;
        }

        /// <summary>
        /// Inter Frame time
        /// </summary>
        public int TimeInterFrame {
            // This and the three timeouts below are passed unchanged into the TCP node that
            // InitializeModbus builds, and TimeSlaveChange becomes the node's
            // TimeInterFrameOnSlvChg.
            get; set;
        }

        /// <summary>
        /// Retry time
        /// </summary>
        public int RetryTimeout {
            get; set;
        }

        /// <summary>
        /// Connection Timeout
        /// </summary>
        public int ConnTimeout {
            get; set;
        }

        /// <summary>
        /// Rx Timeout
        /// </summary>
        public int RxTimeout {
            get; set;
        }
        /// <summary>
        /// Time slave change
        /// </summary>
        public int TimeSlaveChange {
            get; set;
        }

        //
        // Constructors
        //

        public HiCsnetConfig () {
            // Only Enabled is set here. IpAddress stays null and every numeric setting stays 0
            // until assigned, unlike the defaults that the XML constructor applies.
            Enabled = false;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="baseObject"></param>
        public HiCsnetConfig (HiCsnetConfig baseObject) {
            // Copies the saved settings field by field. They are all value types or strings, so
            // later edits to either object do not show in the other.
            Enabled = baseObject.Enabled;
            IpAddress = baseObject.IpAddress;
            TcpPort = baseObject.TcpPort;
            Slave = baseObject.Slave;
            TimeInterFrame = baseObject.TimeInterFrame;
            RetryTimeout = baseObject.RetryTimeout;
            ConnTimeout = baseObject.ConnTimeout;
            RxTimeout = baseObject.RxTimeout;
            TimeSlaveChange = baseObject.TimeSlaveChange;
        }

        /// <summary>
        /// Generates a CSNetConfiguration from an XML fragment
        /// </summary>
        /// <param name="node"></param>
        public HiCsnetConfig (XmlNode node) {
            // A null node gets the same values as a fragment with no attributes at all, so a
            // configuration that has no CsnetConfig element still loads as disabled.
            if (node != null) {
                // There is a fragment
                Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", false);
                IpAddress = XmlUtils.GetAttributeWithDefault(node, "IpAddress", "192.168.1.1");
                // The cast keeps only the low 16 bits unless the build uses checked arithmetic.
                // For example, a stored 70000 becomes 4464.
                TcpPort = (ushort)(XmlUtils.GetAttributeWithDefault(node, "TcpPort", 502));
                Slave = (ushort)(XmlUtils.GetAttributeWithDefault(node, "Slave", 1));
                TimeInterFrame = XmlUtils.GetAttributeWithDefault(node, "TimeInterFrame", 10);
                RetryTimeout = XmlUtils.GetAttributeWithDefault(node, "RetryTimeout", 5000);
                ConnTimeout = XmlUtils.GetAttributeWithDefault(node, "ConnTimeout", 10000);
                RxTimeout = XmlUtils.GetAttributeWithDefault(node, "RxTimeout", 5000);
                TimeSlaveChange = XmlUtils.GetAttributeWithDefault(node, "TimeSlaveChange", 100);
            } else {
                // No fragment
                IpAddress = "192.168.1.1";
                TcpPort = 502;
                Slave = 1;
                TimeInterFrame = 10;
                RetryTimeout = 5000;
                ConnTimeout = 10000;
                RxTimeout = 5000;
                TimeSlaveChange = 100;
                Enabled = false;
            }
        }

        //
        // Outside methods
        //

        /// <summary>
        /// Generates the Fragment XML
        /// </summary>
        /// <param name="xDoc"></param>
        internal XmlNode ToXml (XmlDocument xDoc) {
            XmlElement node = xDoc.CreateElement("CsnetConfig");

            // These attribute names match the ones the XML constructor reads, so a saved fragment
            // reloads to the same values.
            node.SetAttribute("Enabled", Enabled.ToString());
            // IpAddress must be non-null here, and the parameterless constructor leaves it null.
            node.SetAttribute("IpAddress", IpAddress.ToString());
            node.SetAttribute("TcpPort", TcpPort.ToString());
            node.SetAttribute("Slave", Slave.ToString());
            node.SetAttribute("TimeInterFrame", TimeInterFrame.ToString());
            node.SetAttribute("RetryTimeout", RetryTimeout.ToString());
            node.SetAttribute("ConnTimeout", ConnTimeout.ToString());
            node.SetAttribute("RxTimeout", RxTimeout.ToString());
            node.SetAttribute("TimeSlaveChange", TimeSlaveChange.ToString());


            return node;
        }

        /// <summary>
        /// Marks the link enabled, then builds MbmProtocol from the current settings. The object,
        /// error-object and RTU lists start empty, and the single TCP node sits at index 0. Calling
        /// this again replaces the previous MbmProtocol with a fresh one, so any lists filled in
        /// the meantime are dropped.
        /// </summary>
        internal void InitializeModbus () {
            // Enable it!
            Enabled = true;

            // Create the underlaying MODBUS sub-protocol
            MbmProtocol = new ExternalMbm(Internal_Protocol.BACNET, false) {
                // Initialize vectors
                EnabledMbmObjects = new List<Protocols.MB.MbmObject>(),
                EnabledMBMErrorObjects = new List<Protocols.MB.MbmObject>(),
                EnabledRtuNodes = new List<Protocols.MB.MbmRtuNode>(),
                Media = 1,
                // Create TCP Socket
                EnabledTCPNodes = new List<Protocols.MB.MbmTcpNode> {
                    new Protocols.MB.MbmTcpNode {
                        // IPAddress.Parse throws when IpAddress is null or is not valid address
                        // text. In that case MbmProtocol is not assigned, although Enabled has
                        // already been set to true.
                        IPAddress = System.Net.IPAddress.Parse(IpAddress),
                        Port = TcpPort,
                        Index = 0,
                        TimeInterFrame = TimeInterFrame,
                        TimeoutRetry = RetryTimeout,
                        TimeoutConn = ConnTimeout,
                        TimeoutRx = RxTimeout,
                        TimeInterFrameOnSlvChg = TimeSlaveChange,
                        ContainedDevices = new List<Protocols.MB.MbmDevice> {
                            new Protocols.MB.MbmDevice {
                                // Only SlaveIndex comes from the settings. The device's Port,
                                // NodeIndex and ErrExternalID are constants here.
                                Enabled = true,
                                Port = 1,
                                SlaveIndex = Slave,
                                NodeIndex = 1,
                                ErrExternalID = -1
                            }
                        }
                    }
                }
            };
        }
    }
}
