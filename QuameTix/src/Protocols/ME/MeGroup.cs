using System.Xml;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// One group of a centralized controller: the M-NET group that the gateway reads and writes as
    /// a single air conditioning unit.
    /// </summary>
    public class MeGroup
    {
        /// <summary>
        /// Zero-based group index inside its controller.
        /// </summary>
        public int Idx { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Index of the controller the group belongs to.
        /// </summary>
        public int G50Iindex { get; set; }
        public int MnetAddr { get; set; }
        public MEGroupType Type { get; set; }
        /// <summary>
        /// Number of fan speeds the group supports.
        /// </summary>
        public int FanSpeed { get; set; }
        public bool DualSetPoint { get; set; }
        /// <summary>
        /// True for a group of wireless (URC) units.
        /// </summary>
        public bool Urc { get; set; }
        /// <summary>
        /// Energy meter that measures the group, -1 for none.
        /// </summary>
        public int MeterIndex { get; set; }

        public MeGroup()
        {
            Description = "";
            FanSpeed = 4;
            MeterIndex = -1;
        }

        public MeGroup(MeGroup baseObject)
        {
            Idx = baseObject.Idx;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            G50Iindex = baseObject.G50Iindex;
            MnetAddr = baseObject.MnetAddr;
            Type = baseObject.Type;
            FanSpeed = baseObject.FanSpeed;
            DualSetPoint = baseObject.DualSetPoint;
            Urc = baseObject.Urc;
            MeterIndex = baseObject.MeterIndex;
        }

        /// <summary>
        /// Reads a "Group" element as written by ToXml. Missing attributes take the defaults of a
        /// new group; the controller index is set by the controller that holds the group.
        /// </summary>
        public MeGroup(XmlNode node)
            : this()
        {
            Idx = XmlUtils.GetAttributeWithDefault(node, "Index", 0);
            Description = XmlUtils.GetAttributeWithDefault(node, "Description", "");
            Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", false);
            MnetAddr = XmlUtils.GetAttributeWithDefault(node, "MnetAddress", Idx);
            Type = (MEGroupType)XmlUtils.GetAttributeWithDefault(node, "Type", (int)MEGroupType.IC);
            FanSpeed = XmlUtils.GetAttributeWithDefault(node, "FanSpeed", 4);
            DualSetPoint = XmlUtils.GetAttributeWithDefault(node, "DualSetPoint", false);
            Urc = XmlUtils.GetAttributeWithDefault(node, "Urc", false);
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement element = xDoc.CreateElement("Group");
            element.SetAttribute("Index", Idx.ToString());
            element.SetAttribute("Description", Description);
            element.SetAttribute("Enabled", Enabled.ToString());
            element.SetAttribute("MnetAddress", MnetAddr.ToString());
            element.SetAttribute("Type", ((int)Type).ToString());
            element.SetAttribute("FanSpeed", FanSpeed.ToString());
            element.SetAttribute("DualSetPoint", DualSetPoint.ToString());
            element.SetAttribute("Urc", Urc.ToString());
            return element;
        }
    }
}
