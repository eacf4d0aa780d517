using System.Xml;

namespace QuameTix
{
    /// <summary>
    /// Key of a stored AC user address: signal, indoor unit, outdoor unit and port. A field left
    /// unset is -1, the value the lookups pass for "none" (an entry stored without OuIndex is found
    /// again with ouIndex -1). Two keys are equal when all four fields are.
    /// </summary>
    public class HvacCharacter
    {
        public int Signal { get; set; } = -1;
        public int HvacUnitIndex { get; set; } = -1;
        public int OuIndex { get; set; } = -1;
        public int PortIndex { get; set; } = -1;

        public HvacCharacter() { }

        public HvacCharacter(HvacCharacter obj)
        {
            Signal = obj.Signal;
            HvacUnitIndex = obj.HvacUnitIndex;
            OuIndex = obj.OuIndex;
            PortIndex = obj.PortIndex;
        }

        /// <summary>
        /// Reads the attributes ToXML writes on the UserAddress element; a missing or
        /// non-numeric one stays -1.
        /// </summary>
        public HvacCharacter(XmlNode node)
        {
            Signal = ReadInt(node, "Signal");
            HvacUnitIndex = ReadInt(node, "HvacUnitIndex");
            OuIndex = ReadInt(node, "OuIndex");
            PortIndex = ReadInt(node, "PortIndex");
        }

        internal void ToXML(ref XmlElement element)
        {
            element.SetAttribute("Signal", Signal.ToString());
            element.SetAttribute("HvacUnitIndex", HvacUnitIndex.ToString());
            element.SetAttribute("OuIndex", OuIndex.ToString());
            element.SetAttribute("PortIndex", PortIndex.ToString());
        }

        public override bool Equals(object obj)
        {
            HvacCharacter other = obj as HvacCharacter;
            return other != null && Signal == other.Signal && HvacUnitIndex == other.HvacUnitIndex &&
                OuIndex == other.OuIndex && PortIndex == other.PortIndex;
        }

        public override int GetHashCode()
        {
            return ((Signal * 397 ^ HvacUnitIndex) * 397 ^ OuIndex) * 397 ^ PortIndex;
        }

        private static int ReadInt(XmlNode node, string name)
        {
            XmlAttribute attribute = node?.Attributes?[name];
            return attribute != null && int.TryParse(attribute.Value, out int value) ? value : -1;
        }
    }
}
