/*
 * Describes one LON signal mapping: its device, SNVT number and item, bus address, read/write
 * mode, and lists of operation and filter conversions. The XmlNode constructor reads child
 * elements that ToXml writes back under a Signal element, so the element names in both must stay
 * in step. GenerateRow turns the object into the cells of one grid row, using device and SNVT
 * collections that the caller passes in. IsFixed makes the editable cells read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.LON
{
    public class LonObject
    {
        /// <summary>
        /// Upper bound passed to the address auto-enumeration that the address button cell starts.
        /// </summary>
        const int MAX_ADDRESS_VALUE = 65535;

        // Signal Attributes
        public LonReadWriteMode RwMode { get; set; }
        /// <summary>
        /// Position in the device list passed to GenerateRow, or -1 when no device is assigned.
        /// </summary>
        public int DeviceIndex { get; set; }

        public int SnvtNumber { get; set; }

        public int SnvtItem { get; set; }

        public int Address { get; set; }

        public int ExternalID { get; set; }

        public int ConfigID { get; set; }

        public bool UseLinkTables { get; set; }
        
        public List<ConversionId> OperationIDs { get; set; }

        public List<ConversionId> FilterIDs { get; set; }

        public int ConversionID { get; set; }

        public bool IsVirtual { get; set; }

        public bool IsFixed { get; set; }

        public bool IsGeneral { get; set; }


        public LonObject(LonObject baseObject)
        {
            UseLinkTables = baseObject.UseLinkTables;
            SnvtNumber = baseObject.SnvtNumber;
            SnvtItem = baseObject.SnvtItem;
            RwMode = baseObject.RwMode;
            // ToList gives the copy its own lists, so adding or removing conversions on one object
            // does not change the other; a null list in the source throws.
            OperationIDs = baseObject.OperationIDs.ToList();
            IsVirtual = baseObject.IsVirtual;
            IsGeneral = baseObject.IsGeneral;
            IsFixed = baseObject.IsFixed;
            FilterIDs = baseObject.FilterIDs.ToList();
            ExternalID = baseObject.ExternalID;
            DeviceIndex = baseObject.DeviceIndex;
            ConversionID = baseObject.ConversionID;
            ConfigID = baseObject.ConfigID;
            Address = baseObject.Address;
        }

        public LonObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        public LonObject(XmlNode objectNode)
        {
            // ConfigID, ExternalID and DeviceIndex go through Convert.ToInt16, so values outside
            // -32768..32767 throw OverflowException even though the properties are int.
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // ConversionID is not read from the XML, so every loaded signal gets 255, and ToXml
            // does not write it; UseLinkTables and IsGeneral likewise stay false.
            ConversionID = 255;
            DeviceIndex = Convert.ToInt16(objectNode.SelectSingleNode("DeviceIndex").InnerText);
            RwMode = (LonReadWriteMode)Convert.ToInt32(objectNode.SelectSingleNode("RWMode").InnerText);
            SnvtNumber = Convert.ToInt32(objectNode.SelectSingleNode("SNVTIndex").InnerText);
            SnvtItem = Convert.ToInt32(objectNode.SelectSingleNode("SNVTItem").InnerText);
            Address = Convert.ToInt32(objectNode.SelectSingleNode("Address").InnerText);

            // Included in new maps version
            XmlNode virtNode = objectNode.SelectSingleNode("Virtual");
            // Without a Virtual element both flags default to false; when the element exists, both
            // its Status and Fixed attributes are required.
            if (virtNode == null)
            {
                IsVirtual = false;
                IsFixed = false;
            }
            else
            {
                IsVirtual = Convert.ToBoolean(virtNode.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(virtNode.Attributes["Fixed"].Value);
            }
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement sigNode = xDoc.CreateElement("Signal");
            sigNode.SetAttribute("ID", ConfigID.ToString());

            XmlElement node = xDoc.CreateElement("idxConfig");
            node.InnerText = ConfigID.ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("idxExternal");
            node.InnerText = ExternalID.ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("IdxOperations");
            string val = "";
            // Each conversion becomes index,flag, with flag 1 when inverted, and pairs are joined
            // by semicolons. For example, index 3 inverted followed by index 5 gives "3,1;5,0",
            // and an empty list gives an empty element.
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                val += OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                {
                    val += ",1";
                }
                else
                {
                    val += ",0";
                }
                if (i != OperationIDs.Count - 1)
                {
                    val += ";";
                }
            }
            node.InnerText = val;
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("IdxFilters");
            val = "";
            // Filters use the same index,flag;index,flag text as operations, which the constructor
            // hands to JalvirixConversion.ParseConversionIDs.
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                val += FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                {
                    val += ",1";
                }
                else
                {
                    val += ",0";
                }
                if (i != FilterIDs.Count - 1)
                {
                    val += ";";
                }
            }
            node.InnerText = val;
            sigNode.AppendChild(node);
            node = xDoc.CreateElement("DeviceIndex");
            node.InnerText = DeviceIndex.ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("RWMode");
            // The read/write mode is stored as its integer value, matching the cast back to
            // LonReadWriteMode in the constructor.
            node.InnerText = ((int)RwMode).ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("SNVTIndex");
            node.InnerText = SnvtNumber.ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("SNVTItem");
            node.InnerText = SnvtItem.ToString();
            sigNode.AppendChild(node);

            node = xDoc.CreateElement("Address");
            node.InnerText = Address.ToString();
            sigNode.AppendChild(node);


            // The Virtual element is always written, so a saved signal never takes the
            // constructor's missing-Virtual branch.
            node = xDoc.CreateElement("Virtual");
            node.SetAttribute("Status", IsVirtual.ToString());
            node.SetAttribute("Fixed", IsFixed.ToString());
            sigNode.AppendChild(node);

            return sigNode;
        }

        /// <summary>
        /// Adds cells to the row in a fixed column order: number, device combo, SNVT combo, address
        /// button, read/write combo. The device combo's value is picked from the same name list
        /// that is added as its items.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, EventHandler autoEnumRegistersHandler, List<LonDevice> devices, List<Lon_Snvt> SnvtCollection, List<Snvt_Item> UnvtCollection)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();

            row.HeaderCell.Value = ConfigID.ToString();

            // #
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);

            // Device
            DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
            comboCell.DropDownWidth = 50;
            comboCell = AddDevicesToCombo(comboCell, devices);
            comboCell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            comboCell.Value = GetDeviceIndexValue(devices);
            row.Cells.Add(comboCell);
            // IsFixed locks the device, SNVT, address and read/write cells; the number cell is
            // never made read-only here.
            comboCell.ReadOnly = IsFixed;
            
            // SNVT
            comboCell = new DataGridViewComboBoxCell();
            comboCell.DropDownWidth = 250;
            comboCell = IntesisLon.AddAllSNVTItemsToCombo(comboCell, SnvtCollection, UnvtCollection);
            comboCell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            comboCell.Value = IntesisLon.ConvertSNVTValueToString(SnvtNumber, SnvtItem, SnvtCollection, UnvtCollection);

            row.Cells.Add(comboCell);
            if (IsFixed)
            {
                comboCell.ReadOnly = true;
            }

            // Enum Button
            cellButton = new DataGridViewOptionsButtonCell
            {
                ButtonClickHandler = new EventHandler<OptionsButton.OptionsButtonEventArgs>((o, e) =>
                {
                    // The lambda reads the cellButton variable at click time, when it holds this
                    // cell. So this cell's Tag is set to true before the handler is invoked.
                    cellButton.Tag = true;
                    // The AutoEnumStruct is passed as the sender, giving the handler a start of 1,
                    // a step of 1 and an upper limit of MAX_ADDRESS_VALUE.
                    autoEnumRegistersHandler(new Common.AutoEnumStruct { Increment = 1, StartIndex = 1, MaxValue = MAX_ADDRESS_VALUE }, e);
                })
            };
            cellButton.Value = GetAddressString();
            cellButton.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellButton);
            if (IsFixed)
            {
                cellButton.ReadOnly = true;
            }

            //Sync
            comboCell = new DataGridViewComboBoxCell();
            comboCell = IntesisLon.PopulateRWComboBox(comboCell);
            comboCell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            comboCell.Value = IntesisLon.ParseRWModeString(RwMode);
            row.Cells.Add(comboCell);
            comboCell.ReadOnly = false;
            comboCell.ReadOnly = IsFixed;
        }


        /// <summary>
        /// Lists device names in list order and appends "-" last, then returns the same cell. With
        /// three devices, the names sit at positions 0 to 2 and "-" at 3.
        /// </summary>
        private DataGridViewComboBoxCell AddDevicesToCombo(DataGridViewComboBoxCell cellCombo, List<LonDevice> devices)
        {
            foreach (LonDevice dev in devices)
            {
                cellCombo.Items.Add(dev.Name);
            }

            // Add special item "-" while editing
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Takes the list of devices and returns the name of the device at the device index of this LonObject, or "-" if none is assigned.
        /// </summary>
        private string GetDeviceIndexValue(List<LonDevice> devices)
        {
            // DeviceIndex is used as a list position, not compared with LonDevice.Index; any other
            // value outside 0..Count-1 throws ArgumentOutOfRangeException.
            if (DeviceIndex == -1)
            {
                return "-";
            }
            return devices[DeviceIndex].Name;
        }


        /// <summary>
        /// Fixed signals show "-" instead of their numeric address, which is also what the address
        /// button cell displays.
        /// </summary>
        internal string GetAddressString()
        {
            if (IsFixed)
            {
                return "-";
            }

            return Address.ToString();
        }
    }
}
