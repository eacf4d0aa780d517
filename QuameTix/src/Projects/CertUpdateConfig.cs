using System;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Whether the gateway updates its list of certificate authorities by itself, and every how
    /// many days. Kept in the project XML (CertUpdateConfig element) and written into the IBOX
    /// node of the XBL file of projects with a cloud connection.
    /// </summary>
    public class CertUpdateConfig
    {
        private const uint XBL_TAG_CA_UPDATE = 16;
        private const uint XBL_TAG_DISABLED = 1;
        private const uint XBL_TAG_INTERVAL = 2;

        /// <summary>
        /// The settings form bounds the interval to 1..255 days.
        /// </summary>
        public const int MIN_INTERVAL = 1;
        public const int MAX_INTERVAL = 255;

        public bool CAUpdateDisabled { get; set; }

        /// <summary>
        /// Days between two updates of the CA list.
        /// </summary>
        public int CAUpdateInterval { get; set; }

        public CertUpdateConfig()
        {
            CAUpdateDisabled = false;
            CAUpdateInterval = MIN_INTERVAL;
        }

        /// <summary>
        /// A null node, or a missing attribute, gives the defaults of the parameterless
        /// constructor; an interval outside 1..255 is brought to the nearest bound.
        /// </summary>
        public CertUpdateConfig(XmlNode node) : this()
        {
            CAUpdateDisabled = XmlUtils.GetAttributeWithDefault(node, "CAUpdateDisabled", CAUpdateDisabled);
            CAUpdateInterval = Math.Max(MIN_INTERVAL, Math.Min(MAX_INTERVAL,
                XmlUtils.GetAttributeWithDefault(node, "CAUpdateInterval", CAUpdateInterval)));
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement certNode = xDoc.CreateElement("CertUpdateConfig");
            certNode.SetAttribute("CAUpdateDisabled", CAUpdateDisabled.ToString());
            certNode.SetAttribute("CAUpdateInterval", CAUpdateInterval.ToString());
            return certNode;
        }

        /// <summary>
        /// CA list update node (tag 16): disabled byte (tag 1) and interval in days, one byte
        /// (tag 2).
        /// </summary>
        internal XblElement GetCaListUpdateXbl()
        {
            XblNode node = new XblNode(XBL_TAG_CA_UPDATE, 0, null, true);
            node.Items.Add(new XblNode(XBL_TAG_DISABLED, 1, new byte[] { (byte)(CAUpdateDisabled ? 1 : 0) }, false));
            byte interval = (byte)Math.Max(MIN_INTERVAL, Math.Min(MAX_INTERVAL, CAUpdateInterval));
            node.Items.Add(new XblNode(XBL_TAG_INTERVAL, 1, new byte[] { interval }, false));
            return node;
        }
    }
}
