/*
 * Holds the TCP and UDP disable flags and an optional custom port. These are read from and written
 * to the attributes of a SecurityConfiguration XML element and turned into XBL nodes. IsLow is not
 * stored in XML; setting it to true clears TcpDisabled, and GetSecurityXbl also masks TCP off
 * while IsLow is set, so a later TcpDisabled = true does not reach the output. GetWarningMessage
 * describes the same flags as text for the user.
 */
using System;
using System.Xml;

namespace QuameTix.Projects
{
    public class SecurityConfig
    {
        private bool isLow;

        public bool TcpDisabled { get; set; }

        public bool UdpDisabled { get; set; }

        public bool CustomPort { get; set; }

        public bool CustomPortAvailable { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Setting true also sets TcpDisabled to false; setting false leaves TcpDisabled unchanged.
        /// </summary>
        public bool IsLow
        {
            get { return isLow; }
            set
            {
                isLow = value;
                if (isLow)
                {
                    // If isLow is true, TCP cannot be disabled
                    TcpDisabled = false;
                }
            }
        }

        /// <summary>
        /// Defaults are both protocols enabled, no custom port, and Port 23.
        /// </summary>
        public SecurityConfig()
        {
            TcpDisabled = false;
            UdpDisabled = false;
            CustomPort = false;
            Port = 23;
        }

        /// <summary>
        /// Each missing attribute falls back to the same default as the parameterless constructor,
        /// and a null node gives exactly those defaults.
        /// </summary>
        public SecurityConfig(XmlNode node)
        {
            if (node != null)
            {
                TcpDisabled = XmlUtils.GetAttributeWithDefault(node, "TCPDisabled", false);
                UdpDisabled = XmlUtils.GetAttributeWithDefault(node, "UDPDisabled", false);
                CustomPort = XmlUtils.GetAttributeWithDefault(node, "CustomPort", false);
                Port = XmlUtils.GetAttributeWithDefault(node, "Port", 23);
            }
            else
            {
                TcpDisabled = false;
                UdpDisabled = false;
                CustomPort = false;
                Port = 23;
            }
        }

        /// <summary>
        /// Booleans are written as "True" or "False"; IsLow and CustomPortAvailable are not saved.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement securityNode = xDoc.CreateElement("SecurityConfiguration");
            securityNode.SetAttribute("TCPDisabled", TcpDisabled.ToString());
            securityNode.SetAttribute("UDPDisabled", UdpDisabled.ToString());
            securityNode.SetAttribute("CustomPort", CustomPort.ToString());
            securityNode.SetAttribute("Port", Port.ToString());

            return securityNode;
        }

        internal XblElement GetSecurityXbl()
        {
            // Builds a parent with tag 15 and two children of length 1: tag 1 for TCP and tag 2
            // for UDP.
            XblNode node = new XblNode(15, 0, null, true);
            // Example: IsLow true with TcpDisabled true gives false here, so the byte written is
            // 0.
            bool tcpDisabled = !IsLow && TcpDisabled;
            // This must be added always, even if security is low.
            byte[] rawContent = BitConverter.GetBytes(tcpDisabled);
            XblNode itemTcpDisabled = new XblNode(1, 1, rawContent, false);
            node.Items.Add(itemTcpDisabled);
            // UDP is used by apps like MAPS for auto discover
            rawContent = BitConverter.GetBytes(UdpDisabled);
            XblNode itemUdpDisabled = new XblNode(2, 1, rawContent, false);
            node.Items.Add(itemUdpDisabled);

            return node;
        }

        /// <summary>
        /// With IsLow set, only UDP can produce a warning. Otherwise TCP, UDP or both are named,
        /// and the combined case joins the UDP and TCP texts with " and ". With nothing disabled
        /// the result is "".
        /// </summary>
        internal string GetWarningMessage()
        {
            string msg = ""; // There is no warning

            if (IsLow && UdpDisabled)
            {
                // If isLow, this means that TCP only one port is available anyway.
                msg = string.Format(Properties.Resources.warning_securityConfiguration, Properties.Resources.warning_udpSecurity);
            }
            else if (!IsLow)
            {
                if (TcpDisabled && UdpDisabled)
                {
                    //TCP and UDP are disabled
                    msg = string.Format(Properties.Resources.warning_securityConfiguration,
                        Properties.Resources.warning_udpSecurity + " and " + Properties.Resources.warning_tcpSecurity);
                }
                else if (TcpDisabled)
                {
                    msg = string.Format(Properties.Resources.warning_securityConfiguration, Properties.Resources.warning_tcpSecurity);
                }
                else if (UdpDisabled)
                {
                    msg = string.Format(Properties.Resources.warning_securityConfiguration, Properties.Resources.warning_udpSecurity);
                }
            }

            return msg;
        }

        /// <summary>
        /// Return an <see cref="XblNode"/> with the Port in the firs position of the byte array if the custom is found
        /// </summary>
        /// <param name="tagId"></param>
        /// <returns></returns>
        internal XblElement GetPortXbl(uint tagId)
        {
            try
            {
                // Only a custom port produces a node; otherwise, or after a logged exception, the
                // result is null. The payload is the two bytes from BitConverter.GetBytes on
                // XBLParser.ReverseBytes of Port cast to ushort. The cast keeps only the low 16
                // bits, so 65559 becomes 23.
                if (CustomPort)
                {
                    var rawContent = new byte[2];
                    System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Port)), 0, rawContent, 0, 2);
                    return new XblNode(tagId, (uint)rawContent.Length, rawContent, false);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
            return null;
        }
    }
}
