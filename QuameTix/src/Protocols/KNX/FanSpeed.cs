/*
 * Holds the fan-speed options of one HVAC unit and moves them to and from a FanSpeed XML element.
 * The copy constructor duplicates all four values, the XmlNode constructor reads them, and ToXML
 * writes them back under the same attribute names. The DPT is stored in DPTIndex as the integer
 * value of DptFanSpeed, and the three flags are stored as bool text.
 */
using System.Xml;

namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// Fan-speed settings of an HVAC unit, stored as attributes of one FanSpeed element.
    /// </summary>
    public class FanSpeed
    {
        public DptFanSpeed DptValue { get; set; }
        public bool AutoEnabled { get; set; }
        public bool BitControlEnabled { get; set; }
        public bool BitStatusEnabled { get; set; }

        public FanSpeed(FanSpeed baseObject)
        {
            this.DptValue = baseObject.DptValue;
            this.BitStatusEnabled = baseObject.BitStatusEnabled;
            this.BitControlEnabled = baseObject.BitControlEnabled;
            this.AutoEnabled = baseObject.AutoEnabled;
        }

        public FanSpeed()
        {
        }

        /// <summary>
        /// Missing attributes (or a missing element) default to index 0 and false.
        /// </summary>
        public FanSpeed(XmlNode fanSpeedNode)
        {
            // The integer is cast directly, so a number with no matching DptFanSpeed member still
            // becomes that numeric enum value.
            DptValue = (DptFanSpeed) XmlUtils.GetAttributeWithDefault(fanSpeedNode, "DPTIndex", 0);
            AutoEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "AutoEnabled", false);
            // These attribute names differ from the property names (BitControl, BitStatus) and
            // must stay equal to the ones ToXML writes.
            BitControlEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "BitControl", false);
            BitStatusEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "BitStatus", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement eFanSpeed = xDoc.CreateElement("FanSpeed");
            eFanSpeed.SetAttribute("DPTIndex", ((int) DptValue).ToString());
            // bool.ToString writes True or False.
            eFanSpeed.SetAttribute("AutoEnabled", AutoEnabled.ToString());
            eFanSpeed.SetAttribute("BitControl", BitControlEnabled.ToString());
            eFanSpeed.SetAttribute("BitStatus", BitStatusEnabled.ToString());
            return eFanSpeed;
        }
    }
}
