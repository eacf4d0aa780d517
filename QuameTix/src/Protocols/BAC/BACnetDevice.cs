/*
 * Stores the settings for one configured BACnet device: recipient addressing over IP, MS/TP or a
 * raw byte address, read mode and property, write priority and COV timing. A device is loaded from
 * an XML element by the XmlNode constructor and written back by ToXml, which uses the same
 * attribute names, so a saved device reloads with the same values. GetExplorerRow builds a grid
 * row for display. The two ReadProperty combo methods translate between the property and a
 * two-entry combo index.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    public class BACnetDevice
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public BacDeviceReadType ReadType { get; set; }
        public int WritePriority { get; set; }
        public int LifeTimeCOV { get; set; }
        public int KeepAliveCOV { get; set; }
        public int TimeInterFrame { get; set; }
        public BacProperty ReadProperty { get; set; }
        public bool EnableRDPVSpec { get; set; }
        public BacRecipientType RecipientType { get; set; }
        public int RecipientNetworkNumber { get; set; }
        public string RecipientAddressIP { get; set; }
        public int RecipientAddressPort { get; set; }
        public int RecipientAddressMSTP { get; set; }
        public int RecipientInstance { get; set; }
        public byte[] RecipientOtherAddress { get; set; }
        public int IndexFirst { get; set; }
        public int IndexLast { get; set; }
        public int ErrExternalID { get; set; }

        /// <summary>
        /// Copies every property. RecipientOtherAddress is an array assigned by reference, so
        /// changing its bytes through the copy also changes them in the source.
        /// </summary>
        public BACnetDevice(BACnetDevice baseObject)
        {
            //Copiado de forma automática
            this.Enabled = baseObject.Enabled;
            this.ErrExternalID = baseObject.ErrExternalID;
            this.Index = baseObject.Index;
            this.IndexFirst = baseObject.IndexFirst;
            this.IndexLast = baseObject.IndexLast;
            this.KeepAliveCOV = baseObject.KeepAliveCOV;
            this.LifeTimeCOV = baseObject.LifeTimeCOV;
            this.Name = baseObject.Name;
            this.ReadType = baseObject.ReadType;
            this.RecipientAddressIP = baseObject.RecipientAddressIP;
            this.RecipientAddressMSTP = baseObject.RecipientAddressMSTP;
            this.RecipientAddressPort = baseObject.RecipientAddressPort;
            this.RecipientInstance = baseObject.RecipientInstance;
            this.RecipientNetworkNumber = baseObject.RecipientNetworkNumber;
            this.RecipientOtherAddress = baseObject.RecipientOtherAddress;
            this.RecipientType = baseObject.RecipientType;
            this.TimeInterFrame = baseObject.TimeInterFrame;
            this.WritePriority = baseObject.WritePriority;
            this.ReadProperty = baseObject.ReadProperty;
            this.EnableRDPVSpec = baseObject.EnableRDPVSpec;
        }

        public BACnetDevice() { }
        /// <summary>
        /// Create a new BACnet device configuration from a given XML node containing
        /// a <BACNetDevice> 
        /// </summary>
        /// <param name="devNode">The <BACNetDevice> node</param>
        public BACnetDevice(XmlNode devNode)
        {
            // Required attributes are read through Attributes[...].Value, so a missing one throws
            // NullReferenceException and a non-numeric one makes Convert throw FormatException.
            // Only OtherAddress, KeepAlive, TimeInterFrame, ReadProperty and EnableRDPVSpec have
            // defaults.
            Index = Convert.ToInt32(devNode.Attributes["Index"].Value);
            Enabled = Convert.ToBoolean(devNode.Attributes["Enabled"].Value);
            Name = devNode.Attributes["Name"].Value.ToString();
            RecipientType = (BacRecipientType)Convert.ToInt32(devNode.Attributes["RecType"].Value);
            RecipientNetworkNumber = Convert.ToInt32(devNode.Attributes["NetNumber"].Value);
            RecipientAddressMSTP = Convert.ToInt32(devNode.Attributes["MSTPAddress"].Value);
            // When the attribute is absent, OtherAddress defaults to the hex text "FF" and is
            // parsed into bytes by StringToByteArray; ToXml writes it back with ByteArrayToString.
            RecipientOtherAddress = TypeUtils.StringToByteArray(XmlUtils.GetAttributeWithDefault(devNode, "OtherAddress", "FF"));
            RecipientInstance = Convert.ToInt32(devNode.Attributes["ObjInstance"].Value);
            RecipientAddressIP = devNode.Attributes["Ip"].Value;
            RecipientAddressPort = Convert.ToInt32(devNode.Attributes["Port"].Value);
            ReadType = (BacDeviceReadType)Convert.ToInt32(devNode.Attributes["ReadType"].Value);
            WritePriority = Convert.ToInt32(devNode.Attributes["WritePriority"].Value);
            LifeTimeCOV = Convert.ToInt32(devNode.Attributes["LifeTime"].Value);
            KeepAliveCOV = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(devNode, "KeepAlive", "1"));
            TimeInterFrame = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(devNode, "TimeInterFrame", "0"));
            // WritePriority is parsed before this point because it selects the fallback. With
            // priority 17 and no ReadProperty attribute the device reads RELINQUISH_DEFAULT,
            // otherwise PRESENT_VALUE, and an explicit ReadProperty attribute wins in both cases.
            if (WritePriority == 17)
                ReadProperty = (BacProperty)XmlUtils.GetAttributeWithDefault(devNode, "ReadProperty", (int)BacProperty.RELINQUISH_DEFAULT);
            else
                ReadProperty = (BacProperty)XmlUtils.GetAttributeWithDefault(devNode, "ReadProperty", (int)BacProperty.PRESENT_VALUE);
            EnableRDPVSpec = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(devNode, "EnableRDPVSpec", false));
            // Runs after parsing, so a missing attribute (default "1") and an explicit "0" both
            // end up as 1.
            if (KeepAliveCOV == 0)
                KeepAliveCOV = 1; //El keepAlive nunca debe ser 0.
        }

        /// <summary>
        /// Converts the BacnetDevice into an XML device
        /// </summary>
        /// <param name="xDoc">The document in which the node to be inserted will be inserted</param>
        /// <returns>The created XmlElement node</returns>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            // The element is only created, not appended, so the caller must insert it into xDoc.
            // Name and RecipientAddressIP must be non-null because ToString is called on them.
            XmlElement devNode = xDoc.CreateElement("BACnetDevice");
            devNode.SetAttribute("Index", Index.ToString());
            // Booleans are written as "True" or "False", which Convert.ToBoolean in the XML
            // constructor reads back.
            devNode.SetAttribute("Enabled", Enabled.ToString());
            devNode.SetAttribute("Name", Name.ToString());
            devNode.SetAttribute("RecType", ((int)RecipientType).ToString());
            devNode.SetAttribute("NetNumber", RecipientNetworkNumber.ToString());
            devNode.SetAttribute("MSTPAddress", RecipientAddressMSTP.ToString());            
            devNode.SetAttribute("OtherAddress", TypeUtils.ByteArrayToString(RecipientOtherAddress));
            devNode.SetAttribute("ObjInstance", RecipientInstance.ToString());
            devNode.SetAttribute("Ip", RecipientAddressIP.ToString());
            devNode.SetAttribute("Port", RecipientAddressPort.ToString());
            devNode.SetAttribute("ReadType", ((int)ReadType).ToString());
            devNode.SetAttribute("WritePriority", WritePriority.ToString());
            // ReadProperty is always written, so on reload the WritePriority-based fallback in the
            // constructor never applies to a saved device.
            devNode.SetAttribute("ReadProperty", ((int)ReadProperty).ToString());
            devNode.SetAttribute("EnableRDPVSpec", EnableRDPVSpec.ToString());
            devNode.SetAttribute("LifeTime", LifeTimeCOV.ToString());
            devNode.SetAttribute("KeepAlive", KeepAliveCOV.ToString());
            devNode.SetAttribute("TimeInterFrame", TimeInterFrame.ToString());
            return devNode;
        }

        /// <summary>
        /// Creates a pre-loaded DataGridViewRow with the given index and the device data
        /// </summary>
        /// <param name="index">The index to be displayed on the first column</param>
        /// <returns>The constructed DataGridViewRow</returns>
        internal System.Windows.Forms.DataGridViewRow GetExplorerRow(int index)
        {
            // Cells are added in the order index, device name, recipient instance, IP address and
            // MS/TP address, which must match the column order of the grid that receives the row.
            System.Windows.Forms.DataGridViewRow row = new System.Windows.Forms.DataGridViewRow();
            System.Windows.Forms.DataGridViewCell cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = index.ToString();
            row.Cells.Add(cell);
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = Name.ToString();
            row.Cells.Add(cell);
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = RecipientInstance.ToString();
            row.Cells.Add(cell);
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = RecipientAddressIP.ToString();
            row.Cells.Add(cell);
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = RecipientAddressMSTP.ToString();
            row.Cells.Add(cell);
            return row;
        }

        /// <summary>
        /// Maps ReadProperty to a combo position: PRESENT_VALUE gives 0, RELINQUISH_DEFAULT gives
        /// 1, and any other property gives -1.
        /// </summary>
        internal int GetReadPropertyComboIndex()
        {
            switch (ReadProperty)
            {
                case BacProperty.PRESENT_VALUE:
                    return 0;
                case BacProperty.RELINQUISH_DEFAULT:
                    return 1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Reverses GetReadPropertyComboIndex for 0 and 1. Any other index, including -1, falls
        /// back to PRESENT_VALUE, so a property outside the two combo entries becomes PRESENT_VALUE
        /// after a round trip through the combo.
        /// </summary>
        internal void UpdateReadPropertyFromIndex(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    ReadProperty = BacProperty.PRESENT_VALUE;
                    break;
                case 1:
                    ReadProperty = BacProperty.RELINQUISH_DEFAULT;
                    break;

                default:
                    ReadProperty = BacProperty.PRESENT_VALUE;
                    break;
            }
        }
    }
}
