/*
 * Holds the vane-position settings and converts them to and from a VanePosition XML element. The
 * XmlNode constructor reads the same four attributes that ToXML writes.
 */
using System.Xml;

namespace QuameTix.Protocols.KNX
{
    public class VanePosition
    {
        public DptVanePosition DptValue { get; set; }
        public bool AutoEnabled { get; set; }
        public bool BitControlEnabled { get; set; }
        public bool BitStatusEnabled { get; set; }

        /// <summary>
        /// Copies all four properties from baseObject.
        /// </summary>
        public VanePosition(VanePosition baseObject)
        {
            this.DptValue = baseObject.DptValue;
            this.BitStatusEnabled = baseObject.BitStatusEnabled;
            this.BitControlEnabled = baseObject.BitControlEnabled;
            this.AutoEnabled = baseObject.AutoEnabled;
        }

        public VanePosition()
        {
        }

        public VanePosition(XmlNode fanSpeedNode)
        {
            // DPTIndex is read with 0 as the default, and ToXML writes it back as the enum's
            // integer value. Changing the enum's numeric values would therefore change how saved
            // files load.
            DptValue = (DptVanePosition) XmlUtils.GetAttributeWithDefault(fanSpeedNode, "DPTIndex", 0);
            AutoEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "AutoEnabled", false);
            BitControlEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "BitControl", false);
            BitStatusEnabled = XmlUtils.GetAttributeWithDefault(fanSpeedNode, "BitStatus", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement eFanSpeed = xDoc.CreateElement("VanePosition");
            eFanSpeed.SetAttribute("DPTIndex", ((int) DptValue).ToString());
            eFanSpeed.SetAttribute("AutoEnabled", AutoEnabled.ToString());
            eFanSpeed.SetAttribute("BitControl", BitControlEnabled.ToString());
            eFanSpeed.SetAttribute("BitStatus", BitStatusEnabled.ToString());
            return eFanSpeed;
        }
    }
}
