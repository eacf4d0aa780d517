using System.Xml;
using QuameTix.Protocols.DALI;

namespace QuameTix
{
    /// <summary>
    /// Key of a stored DALI user address. ExternalDali.GetDaliCharacter fills every index from the
    /// DALI object, and an index that does not apply stays -1. Two keys are equal when the type,
    /// the signal and all indexes are.
    /// </summary>
    public class DaliCharacter
    {
        public DaliSignalType Type { get; set; }
        public int SpecSignalIndex { get; set; } = -1;
        public int ECGIndex { get; set; } = -1;
        public int InstanceIndex { get; set; } = -1;
        public int InputDeviceIndex { get; set; } = -1;
        public int GroupIndex { get; set; } = -1;
        public int BIIndex { get; set; } = -1;
        public int PortIndex { get; set; } = -1;

        public DaliCharacter() { }

        /// <summary>
        /// Lookup key as the projects pass it: unitIndex is the unit the signal belongs to, which
        /// the DALI object keeps as the input device for INSTANCE signals, the group for GROUP and
        /// BDCAST signals, the binary input for BININPUTS and the ECG otherwise.
        /// </summary>
        public DaliCharacter(DaliSignalType type, int signalIndex, int unitIndex, int instanceIndex, int portIndex)
        {
            Type = type;
            SpecSignalIndex = signalIndex;
            InstanceIndex = instanceIndex;
            PortIndex = portIndex;
            switch (type)
            {
                case DaliSignalType.INSTANCE:
                    InputDeviceIndex = unitIndex;
                    break;
                case DaliSignalType.GROUP:
                case DaliSignalType.BDCAST:
                    GroupIndex = unitIndex;
                    break;
                case DaliSignalType.BININPUTS:
                    BIIndex = unitIndex;
                    break;
                default:
                    ECGIndex = unitIndex;
                    break;
            }
        }

        public DaliCharacter(DaliCharacter obj)
        {
            Type = obj.Type;
            SpecSignalIndex = obj.SpecSignalIndex;
            ECGIndex = obj.ECGIndex;
            InstanceIndex = obj.InstanceIndex;
            InputDeviceIndex = obj.InputDeviceIndex;
            GroupIndex = obj.GroupIndex;
            BIIndex = obj.BIIndex;
            PortIndex = obj.PortIndex;
        }

        /// <summary>
        /// Reads the attributes ToXML writes on the UserAddress element; a missing or
        /// non-numeric index stays -1 and a missing signal type is ECG. "Type" on that element
        /// is the address kind, so the signal type is "DaliType".
        /// </summary>
        public DaliCharacter(XmlNode node)
        {
            int type = ReadInt(node, "DaliType");
            Type = type == -1 ? DaliSignalType.ECG : (DaliSignalType)type;
            SpecSignalIndex = ReadInt(node, "SpecSignalIndex");
            ECGIndex = ReadInt(node, "ECGIndex");
            InstanceIndex = ReadInt(node, "InstanceIndex");
            InputDeviceIndex = ReadInt(node, "InputDeviceIndex");
            GroupIndex = ReadInt(node, "GroupIndex");
            BIIndex = ReadInt(node, "BIIndex");
            PortIndex = ReadInt(node, "PortIndex");
        }

        internal void ToXML(ref XmlElement element)
        {
            element.SetAttribute("DaliType", ((int)Type).ToString());
            element.SetAttribute("SpecSignalIndex", SpecSignalIndex.ToString());
            element.SetAttribute("ECGIndex", ECGIndex.ToString());
            element.SetAttribute("InstanceIndex", InstanceIndex.ToString());
            element.SetAttribute("InputDeviceIndex", InputDeviceIndex.ToString());
            element.SetAttribute("GroupIndex", GroupIndex.ToString());
            element.SetAttribute("BIIndex", BIIndex.ToString());
            element.SetAttribute("PortIndex", PortIndex.ToString());
        }

        public override bool Equals(object obj)
        {
            DaliCharacter other = obj as DaliCharacter;
            return other != null && Type == other.Type && SpecSignalIndex == other.SpecSignalIndex &&
                ECGIndex == other.ECGIndex && InstanceIndex == other.InstanceIndex &&
                InputDeviceIndex == other.InputDeviceIndex && GroupIndex == other.GroupIndex &&
                BIIndex == other.BIIndex && PortIndex == other.PortIndex;
        }

        public override int GetHashCode()
        {
            int hash = (int)Type;
            foreach (int value in new[] { SpecSignalIndex, ECGIndex, InstanceIndex, InputDeviceIndex, GroupIndex, BIIndex, PortIndex })
            {
                hash = hash * 397 ^ value;
            }
            return hash;
        }

        private static int ReadInt(XmlNode node, string name)
        {
            XmlAttribute attribute = node?.Attributes?[name];
            return attribute != null && int.TryParse(attribute.Value, out int value) ? value : -1;
        }
    }
}
