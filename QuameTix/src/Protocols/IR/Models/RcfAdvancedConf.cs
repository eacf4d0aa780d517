/*
 * Holds an external LED setting, an LED intensity and a temperature offset. It reads them from an
 * AdvancedConfig child element, writes them back as integer attributes and compares two instances
 * field by field.
 */
using QuameTix.Protocols.IR.Enums;
using System.Xml;

namespace QuameTix.Protocols.IR.Models
{
    public class RcfAdvancedConf
    {
        public RcfExternalLed ExternalLed { get; set; }
        public int ExternalLedInt { get; set; }
        public int TempOffset { get; set; }

        /// <summary>
        /// These defaults match the XML constructor's null-node branch; TempOffset stays 0.
        /// </summary>
        public RcfAdvancedConf()
        {
            this.ExternalLed = RcfExternalLed.ON;
            this.ExternalLedInt = 3;
        }

        /// <summary>
        /// Copies all three fields; baseObject must not be null.
        /// </summary>
        public RcfAdvancedConf(RcfAdvancedConf baseObject)
        {
            this.ExternalLed = baseObject.ExternalLed;
            this.ExternalLedInt = baseObject.ExternalLedInt;
            this.TempOffset = baseObject.TempOffset;
        }

        public RcfAdvancedConf(XmlNode mbsNode)
        {
            if (mbsNode != null)
            {
                XmlNode adConfigNode = mbsNode.SelectSingleNode("AdvancedConfig");
                // With a node but no AdvancedConfig child, no field is set, so ExternalLed holds
                // the enum's zero value and intensity is 0, unlike in the default constructor.
                if (adConfigNode != null)
                {
                    this.ExternalLed = (RcfExternalLed)XmlUtils.GetAttributeWithDefault(adConfigNode, "ExternalLed", 1);

                    this.ExternalLedInt = XmlUtils.GetAttributeWithDefault(adConfigNode, "ExternalLedIntensity", 3);
                    // A stored intensity of 0 is raised to 1; any other value, negatives included,
                    // is kept as read.
                    if (this.ExternalLedInt == 0)
                    {
                        this.ExternalLedInt = 1;
                    }
                    this.TempOffset = XmlUtils.GetAttributeWithDefault(adConfigNode, "TempOffset", 0);
                }
            }
            else
            {
                this.ExternalLed = RcfExternalLed.ON;
                this.ExternalLedInt = 3;
            }
        }

        internal void ToXml(ref XmlElement configNode, XmlDocument xDoc)
        {
            XmlElement config = xDoc.CreateElement("AdvancedConfig");
            config.SetAttribute("ExternalLed", ((int)this.ExternalLed).ToString());
            config.SetAttribute("ExternalLedIntensity", this.ExternalLedInt.ToString());
            config.SetAttribute("TempOffset", this.TempOffset.ToString());
            configNode.AppendChild(config);
        }

        /// <summary>
        /// Compares all three fields; newCfg must not be null.
        /// </summary>
        internal bool IsEqual(RcfAdvancedConf newCfg)
        {
            if ((this.ExternalLed == newCfg.ExternalLed) &&
                (this.ExternalLedInt == newCfg.ExternalLedInt) &&
                (this.TempOffset == newCfg.TempOffset))
            {
                return true;
            }
            return false;
        }
    }
}
