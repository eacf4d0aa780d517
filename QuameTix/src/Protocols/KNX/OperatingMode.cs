/*
 * Stores which HVAC operating-mode data point variants are enabled and maps them to and from an
 * OperatingMode XML element. The XmlNode constructor also accepts an older attribute layout and
 * folds it into SelectedDPT. ToXML writes only SelectedDPT, so loading and then saving an older
 * file moves it to the current attributes.
 */
using System.Xml;

namespace QuameTix.Protocols.KNX
{
    public class OperatingMode
    {
        public BaseDptHvac OpmodeDpt { get; set; }
        public bool Dpt1100Enabled { get; set; }
        public bool Dpt5001Enabled { get; set; }
        public bool BitControlEnabled { get; set; }
        public bool BitStatusEnabled { get; set; }
        public bool EnableSetback { get; set; }

        /// <summary>
        /// Copies all six properties from baseObject.
        /// </summary>
        public OperatingMode(OperatingMode baseObject)
        {
            this.BitControlEnabled = baseObject.BitControlEnabled;
            this.BitStatusEnabled = baseObject.BitStatusEnabled;
            this.Dpt1100Enabled = baseObject.Dpt1100Enabled;
            this.Dpt5001Enabled = baseObject.Dpt5001Enabled;
            this.EnableSetback = baseObject.EnableSetback;
            this.OpmodeDpt = baseObject.OpmodeDpt;
        }

        /// <summary>
        /// Leaves every flag false and OpmodeDpt at the enum's zero value.
        /// </summary>
        public OperatingMode()
        {

        }

        public OperatingMode(XmlNode opModeNode)
        {
            // SelectedDPT is read with 0 as the default. The legacy attributes below override it,
            // and DPT20105 wins when both are true.
            OpmodeDpt = (BaseDptHvac) XmlUtils.GetAttributeWithDefault(opModeNode, "SelectedDPT", 0);

            //This checks for older file types, where the equivalent fields were DPT20105 and DPT5010
            if (XmlUtils.GetAttributeWithDefault(opModeNode, "DPT20105", false))
            {
                OpmodeDpt = BaseDptHvac.DPT_20105;
            }
            else if (XmlUtils.GetAttributeWithDefault(opModeNode, "DPT5010", false))
            {
                OpmodeDpt = BaseDptHvac.DPT_5X;
            }

            // Dpt1100Enabled is read from and written to the attribute named "DPT1001".
            Dpt1100Enabled = XmlUtils.GetAttributeWithDefault(opModeNode, "DPT1001", false);
            Dpt5001Enabled = XmlUtils.GetAttributeWithDefault(opModeNode, "DPT5001", false);
            EnableSetback = XmlUtils.GetAttributeWithDefault(opModeNode, "Setback", false);
            BitControlEnabled = XmlUtils.GetAttributeWithDefault(opModeNode, "BitControl", false);
            BitStatusEnabled = XmlUtils.GetAttributeWithDefault(opModeNode, "BitStatus", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement eOpMode = xDoc.CreateElement("OperatingMode");
            eOpMode.SetAttribute("SelectedDPT", ((int) OpmodeDpt).ToString());
            eOpMode.SetAttribute("DPT1001", Dpt1100Enabled.ToString());
            eOpMode.SetAttribute("DPT5001", Dpt5001Enabled.ToString());
            eOpMode.SetAttribute("Setback", EnableSetback.ToString());
            eOpMode.SetAttribute("BitControl", BitControlEnabled.ToString());
            eOpMode.SetAttribute("BitStatus", BitStatusEnabled.ToString());
            return eOpMode;
        }
    }
}
