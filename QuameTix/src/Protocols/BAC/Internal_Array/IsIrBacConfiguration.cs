/*
 * Holds one gateway's BAC settings. It builds them from defaults, from another instance, or from a
 * "BacConfig" child of a gateway XML node, and ToXml writes the same attributes back. IsEqual
 * compares two configurations and reports whether the device instance or MAC address changed.
 * GetConfigFile checks lengths and ranges, then packs the settings into a CBOR map with numeric
 * keys. The Numbers region picks a DevInstance and MacAddress not used by a list of gateways: it
 * first tries one past the highest value in use, then falls back to the lowest free value.
 */
using QuameTix.Common_classes;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC.Internal_Array.Enums;
using MetroFramework.Controls;
using PeterO.Cbor;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.BAC.Internal_Array
{
    public class IsIrBacConfiguration
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Password { get; set; }
        public bool NoPassword { get; set; }
        public int DevInstance { get; set; }
        public int MaxMasters { get; set; }
        public int MaxInfoFrames { get; set; }
        public int MacAddress { get; set; }
        public EnumBaudRate BaudRate { get; set; }

        /// <summary>
        /// Inclusive upper bound for MacAddress, used both by the GetConfigFile range check and by
        /// the free-address searches.
        /// </summary>
        const int MAX_MACADDRESS = 127;
        /// <summary>
        /// Inclusive upper bound for DevInstance, used the same way as MAX_MACADDRESS.
        /// </summary>
        const int MAX_DEVINSTANCE = 4194303;


        /// <summary>
        /// Public constructor
        /// </summary>
        public IsIrBacConfiguration()
        {
            // These defaults match the ones the XML constructor uses for missing attributes or a
            // missing BacConfig node.
            this.Name = "IS-IR-485";
            this.Description = "IS-IR-485";
            this.Password = "";
            this.NoPassword = false;
            this.DevInstance = 246000;
            this.MaxMasters = 32;
            this.MaxInfoFrames = 16;
            this.MacAddress = 0;
            this.BaudRate = EnumBaudRate.AUTO;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="objectBase"></param>
        public IsIrBacConfiguration(IsIrBacConfiguration objectBase)
        {
            Name = objectBase.Name;
            Description = objectBase.Description;
            Password = objectBase.Password;
            NoPassword = objectBase.NoPassword;
            DevInstance = objectBase.DevInstance;
            MaxMasters = objectBase.MaxMasters;
            MaxInfoFrames = objectBase.MaxInfoFrames;
            MacAddress = objectBase.MacAddress;
            BaudRate = objectBase.BaudRate;
        }

        /// <summary>
        /// Constructor from XmlNode
        /// </summary>
        /// <param name="gwNode"></param>
        public IsIrBacConfiguration(XmlNode gwNode)
        {
            // SelectSingleNode returns null when the gateway node has no BacConfig child, which
            // selects the default branch below.
            XmlNode configNode = gwNode.SelectSingleNode("BacConfig");

            if (configNode != null)
            {
                Name = XmlUtils.GetAttributeWithDefault(configNode, "Name", "IS-IR-485");
                Description = XmlUtils.GetAttributeWithDefault(configNode, "Description", "IS-IR-485");
                Password = XmlUtils.GetAttributeWithDefault(configNode, "Password", "");
                // Each attribute that is absent falls back to the default given here.
                NoPassword = XmlUtils.GetAttributeWithDefault(configNode, "NoPassword", false);
                DevInstance = XmlUtils.GetAttributeWithDefault(configNode, "DevInstance", 246000);
                MaxMasters = XmlUtils.GetAttributeWithDefault(configNode, "MaxMasters", 32);
                MaxInfoFrames = XmlUtils.GetAttributeWithDefault(configNode, "MaxInfoFrames", 16);
                MacAddress = XmlUtils.GetAttributeWithDefault(configNode, "MacAddress", 0);
                // BaudRate is read as an integer and cast to the enum. ToXml writes the enum's
                // integer value, so the two round-trip.
                BaudRate = (EnumBaudRate)XmlUtils.GetAttributeWithDefault(configNode, "BaudRate", 0);
            }
            else
            {
                // NoPassword is not assigned here, so it keeps the bool default of false.
                Name = "IS-IR-485";
                Description = "IS-IR-485";
                Password = "";
                DevInstance = 246000;
                MaxMasters = 32;
                MaxInfoFrames = 16;
                MacAddress = 0;
                BaudRate = EnumBaudRate.AUTO;
            }
        }

        /// <summary>
        /// Sets an XmlNode with the contents of this object
        /// </summary>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            // The element is created from xDoc but not appended; the caller must attach the
            // returned node.
            XmlElement gNode = xDoc.CreateElement("BacConfig");

            gNode.SetAttribute("Name", Name);
            gNode.SetAttribute("Description", Description);
            gNode.SetAttribute("Password", Password);
            // bool.ToString writes "True" or "False".
            gNode.SetAttribute("NoPassword", NoPassword.ToString());
            gNode.SetAttribute("DevInstance", DevInstance.ToString());
            gNode.SetAttribute("MaxMasters", MaxMasters.ToString());
            gNode.SetAttribute("MaxInfoFrames", MaxInfoFrames.ToString());
            gNode.SetAttribute("MacAddress", MacAddress.ToString());
            gNode.SetAttribute("BaudRate", ((int)BaudRate).ToString());


            return gNode;
        }

        /// <summary>
        /// Effectively compares this object with <see cref="IsIrBacConfiguration"/> to using it as a parameter
        /// </summary>
        /// <param name="newCfg"></param>
        /// <param name="forceUpdateSignals">An output indicating if a signal update is required due to the operation provided</param>
        /// <returns></returns>
        internal bool IsEqual(IsIrBacConfiguration newCfg, out bool forceUpdateSignals)
        {
            // If DevInstance or MacAddress differ, the method returns false without checking the
            // rest. For example, if only Name differs, forceUpdateSignals is false and the result
            // is still false.
            forceUpdateSignals = this.DevInstance != newCfg.DevInstance || this.MacAddress != newCfg.MacAddress;

            return !forceUpdateSignals && (
                this.Name == newCfg.Name &&
                this.Description == newCfg.Description &&
                this.Password == newCfg.Password &&
                this.NoPassword == newCfg.NoPassword &&
                this.DevInstance == newCfg.DevInstance &&
                this.MaxMasters == newCfg.MaxMasters &&
                this.MaxInfoFrames == newCfg.MaxInfoFrames &&
                this.MacAddress == newCfg.MacAddress &&
                this.BaudRate == newCfg.BaudRate
                );
        }

        public bool GetConfigFile(out CBORObject cbor)
        {
            // On any failed check, cbor is null and the result is false, so callers must test the
            // return value before using cbor.
            if (!TypeUtils.CheckStringLength(Name, 64) ||
                !TypeUtils.CheckStringLength(Description, 64) ||
                !TypeUtils.CheckStringLength(Password, 64) ||
                !TypeUtils.CheckIntegerRange(MacAddress, 0, MAX_MACADDRESS) ||
                !TypeUtils.CheckIntegerRange(DevInstance, 0, MAX_DEVINSTANCE))
            {
                cbor = null;
                return false;
            }

            // The outer map holds 4 under key 0 and the settings map under key 1. Each setting has
            // its own consecutive key, from 262144 to 262151.
            cbor = CBORObject.NewMap().
                Add(0, 4).
                Add(1, CBORObject.NewMap().
                Add(262144, Name).
                Add(262145, Description).
                Add(262146, this.NoPassword ? "" : Password).
                Add(262147, DevInstance).
                Add(262148, MaxMasters).
                Add(262149, MaxInfoFrames).
                Add(262150, MacAddress).
                Add(262151, (int)BaudRate));

            return true;
        }

        #region Numbers

        /// <summary>
        /// Get the biggest number available in the current configuration
        /// </summary>
        /// <param name="gateways"></param>
        internal void GetLastFreeAddress(List<IsIrGateway> gateways)
        {

            // Starts from this object's own value, and any gateway at or above the running maximum
            // moves it to that value plus one. For example, starting at 246000 with gateways at
            // 246000 and 246003 gives 246004, in either list order.
            int maxInstanceInProtocol = DevInstance;
            foreach (IsIrGateway g in gateways)
            {
                if (g.BacConfig.DevInstance >= maxInstanceInProtocol) { maxInstanceInProtocol = g.BacConfig.DevInstance + 1; }
            }

            // Past the upper bound, the code falls back to scanning for the lowest unused
            // instance.
            if (maxInstanceInProtocol <= MAX_DEVINSTANCE) { DevInstance = maxInstanceInProtocol; }
            else { GetFirstFreeDevInstance(gateways); }

            // The MAC address follows the same rule. For example, starting at 0 with gateways at 0
            // and 1 gives 2, while a gateway at 127 gives 128, which is over the bound and
            // triggers the lowest-free search.
            int maxMacInProtocol = MacAddress;

            foreach (IsIrGateway g in gateways)
            {
                if (g.BacConfig.MacAddress >= maxMacInProtocol) { maxMacInProtocol = g.BacConfig.MacAddress + 1; }
            }

            if (maxMacInProtocol <= MAX_MACADDRESS) { MacAddress = maxMacInProtocol; }
            else { GetFirstFreeMacAddress(gateways); }
        }

        /// <summary>
        /// Get the first free DevInstance available
        /// </summary>
        /// <param name="gateways"></param>
        internal void GetFirstFreeDevInstance(List<IsIrGateway> gateways)
        {
            // Linear scan from 0, with one Exists pass over the gateways per candidate. If every
            // value is taken, DevInstance is left unchanged.
            for (int i = 0; i <= MAX_DEVINSTANCE; i++)
            {
                if (!gateways.Exists(x => x.BacConfig.DevInstance == i))
                {
                    DevInstance = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Get the first free MacAddress available
        /// </summary>
        internal void GetFirstFreeMacAddress(List<IsIrGateway> gateways)
        {
            // Same scan over 0 to MAX_MACADDRESS. If all are taken, MacAddress is left unchanged.
            for (int i = 0; i <= MAX_MACADDRESS; i++)
            {
                if (!gateways.Exists(x => x.BacConfig.MacAddress == i))
                {
                    MacAddress = i;
                    break;
                }
            }
        }

        #endregion

    }
}
