/*
 * Holds a set of USB-related on/off switches plus two short levels, and moves them to and from
 * XML. One constructor reads each value from an attribute of a given node, and ToXml writes the
 * same attribute names back, so a saved element can be read again by the XML constructor. The
 * parameterless constructor leaves every flag false and both levels 0.
 */
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    public class UsbConfig
    {
        #region AUTO GENERATED CODE

        #region PRIVATE AND PUBLIC ATTRIBUTES

        // General configuration
        public bool GetLogEnabled { get; set; }
        public bool GetProjEnabled { get; set; }
        public bool SaveProjEnabled { get; set; }
        public bool SaveFirmEnabled { get; set; }
        public bool SponsEnabled { get; set; }
        public bool CommsEnabled { get; set; }
        public short DebugLevel { get; set; }
        public short VerboseLevel { get; set; }
        #endregion
        #region INITIALIZATION
        /// <summary>
        /// Class that keeps the USB configuration settings.
        /// </summary>
        public UsbConfig()
        {
        }

        /// <summary>
        /// Build an instance of UsbConfig from an xml node.
        /// </summary>
        /// <param name="node"></param>
        public UsbConfig(XmlNode node)
        {
            // Each flag passes true as its fallback, so a node that lacks an attribute yields an
            // enabled setting rather than a disabled one.
            this.GetLogEnabled = XmlUtils.GetAttributeWithDefault(node, "GetLogs", true); ;
            this.GetProjEnabled = XmlUtils.GetAttributeWithDefault(node, "GetProject", true);
            this.SaveProjEnabled = XmlUtils.GetAttributeWithDefault(node, "SaveProject", true);
            this.SaveFirmEnabled = XmlUtils.GetAttributeWithDefault(node, "SaveFirm", true);
            this.SponsEnabled = XmlUtils.GetAttributeWithDefault(node, "SponsEnabled", true);
            this.CommsEnabled = XmlUtils.GetAttributeWithDefault(node, "CommsEnabled", true);
            // The levels pass 1 as their fallback, and the result is narrowed to short by a cast.
            this.DebugLevel = (short)XmlUtils.GetAttributeWithDefault(node, "DebugLevel", 1);
            this.VerboseLevel = (short)XmlUtils.GetAttributeWithDefault(node, "VerboseLevel", 1);
        }
        #endregion

        #region SAVING DATA

        /// <summary>
        /// Returns an element created by the given document but not attached to it; the caller must
        /// append it where it belongs. Flags are written with bool.ToString, so they appear as
        /// "True" or "False".
        /// </summary>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement usbConfig = xDoc.CreateElement("USBConfig");
            usbConfig.SetAttribute("GetLogs", GetLogEnabled.ToString());
            usbConfig.SetAttribute("GetProject", GetProjEnabled.ToString());
            usbConfig.SetAttribute("SaveProject", SaveProjEnabled.ToString());
            usbConfig.SetAttribute("SaveFirm", SaveFirmEnabled.ToString());
            usbConfig.SetAttribute("SponsEnabled", SponsEnabled.ToString());
            usbConfig.SetAttribute("CommsEnabled", CommsEnabled.ToString());
            usbConfig.SetAttribute("DebugLevel", DebugLevel.ToString());
            usbConfig.SetAttribute("VerboseLevel", VerboseLevel.ToString());
            return usbConfig;
        }
        #endregion

        #endregion
    }
}
