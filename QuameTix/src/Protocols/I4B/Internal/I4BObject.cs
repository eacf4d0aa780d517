/*
 * Holds the configuration of one I4B object and moves it between XML, copies of itself and a
 * DataGridView row. The XmlNode constructor reads the same element names that ToXMLNode writes, so
 * a saved object loads back with the same values, except ConversionID, which is reset to 0xFF on
 * load. ModifyFromNewWidget resets the read/write mode and bit index when the widget the object
 * points at changes shape. GenerateRow builds seven cells in a fixed order, from configuration id
 * to bit. The combo cells are filled from the device list and always end with a "-" entry, which
 * is shown when an index is -1 or past the end of its list.
 */
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.I4B.Internal
{
    public class I4BObject
    {
        /// <summary>
        /// Used as the MaxInputLength of the description cell in GenerateRow, so the grid limits
        /// descriptions to 500 characters.
        /// </summary>
        public const int MAX_STRING_LENGTH = 500;

        private string _description;
        private int _externalID;
        private int _configID;
        private bool _useLinkTables;
        private bool _isEnabled;  // RuntimeParam 
        private int _devIndex;    // RuntimeParam
        private int _widgetIndex; // RuntimeParam 
        private int _bitIndex;    // RuntimeParam
        private I4BObjectRWMode _rwMode;
        /// <summary>
        /// CopyFrom gives each copy its own list via ToList, so adding to or removing from a copy's
        /// lists leaves the source object's lists untouched.
        /// </summary>
        private List<ConversionId> _operationIDs;
        private List<ConversionId> _filterIDs;
        private int _conversionID;   // calculated with filters, etc 
        private bool _isVirtual;
        private bool _isFixed;
        private bool _isGeneral;

        public string Description { get => _description; set => _description = value; }
        public int ExternalID { get => _externalID; set => _externalID = value; }
        public int ConfigID { get => _configID; set => _configID = value; }
        public bool UseLinkTables { get => _useLinkTables; set => _useLinkTables = value; }
        public bool Enabled { get => _isEnabled; set => _isEnabled = value; }
        public int DevIdx { get => _devIndex; set => _devIndex = value; }
        public int WidgetIdx { get => _widgetIndex; set => _widgetIndex = value; }
        public int BitIdx { get => _bitIndex; set => _bitIndex = value; }
        public I4BObjectRWMode RWMode { get => _rwMode; set => _rwMode = value; }
        public List<ConversionId> OperationIDs { get => _operationIDs; set => _operationIDs = value; }
        public List<ConversionId> FilterIDs { get => _filterIDs; set => _filterIDs = value; }
        public int ConversionID { get => _conversionID; set => _conversionID = value; }
        public bool Virtual { get => _isVirtual; set => _isVirtual = value; }
        public bool Fixed { get => _isFixed; set => _isFixed = value; }
        public bool General { get => _isGeneral; set => _isGeneral = value; }

        /// <summary>
        /// True for STATUS and READWRITE. READWRITE therefore counts as status but not as control,
        /// because IsControl accepts only the two control modes.
        /// </summary>
        public bool IsStatus { 
            get {
                switch(this._rwMode)
                {
                    case I4BObjectRWMode.STATUS:
                    case I4BObjectRWMode.READWRITE:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool IsControl { 
            get
            {
                switch (this._rwMode)
                {
                    case I4BObjectRWMode.CONTROL_3WIRE:
                    case I4BObjectRWMode.CONTROL_2WIRE:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Copies every field from baseObject. Both of its lists must be non-null, because ToList
        /// throws ArgumentNullException on a null source; an object made by either constructor
        /// below has them set.
        /// </summary>
        public void CopyFrom(I4BObject baseObject)
        {
            // Copy configuration  
            _configID = baseObject._configID;
            _conversionID = baseObject._conversionID;
            _description = baseObject._description;
            _externalID = baseObject._externalID;
            _filterIDs = baseObject._filterIDs.ToList();
            _operationIDs = baseObject._operationIDs.ToList();

            // Copy configUI
            _isEnabled = baseObject._isEnabled;
            _isFixed = baseObject._isFixed;
            _isGeneral = baseObject._isGeneral;
            _isVirtual = baseObject._isVirtual;
            _useLinkTables = baseObject._useLinkTables;


            // RuntimeParnam
            _devIndex = baseObject._devIndex;
            _widgetIndex = baseObject._widgetIndex;
            _bitIndex = baseObject._bitIndex;
            _rwMode = baseObject._rwMode;
        }

        /// <summary>
        /// No lists are allocated here, so the copy's lists come only from CopyFrom's ToList calls.
        /// </summary>
        public I4BObject(I4BObject baseObject)
        {
            CopyFrom(baseObject);
        }

        /// <summary>
        /// Only the two lists are created. The other fields keep their default values until the
        /// properties or CopyFrom set them.
        /// </summary>
        public I4BObject()
        {
            _operationIDs = new List<ConversionId>();
            _filterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Each required child is read with SelectSingleNode(...).InnerText, so a missing
        /// idxConfig, idxExternal, IdxFilters, IdxOperations, DeviceIndex, WidgetIndex, BitIndex or
        /// Active node throws a NullReferenceException. The integer values go through
        /// Convert.ToInt16, so text outside -32768..32767 throws an OverflowException even though
        /// the fields are int.
        /// </summary>
        public I4BObject(XmlNode objectNode)
        {
            _configID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            _externalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            _filterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            _operationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            _conversionID = 0xFF; // Not Set 
            // Description and RWMode are optional: a missing Description becomes an empty string
            // and a missing RWMode is parsed from "3".
            _description = XmlUtils.GetInnerTextWithDefault(objectNode, "Description", "");
            _devIndex = Convert.ToInt16(objectNode.SelectSingleNode("DeviceIndex").InnerText);
            _widgetIndex = Convert.ToInt16(objectNode.SelectSingleNode("WidgetIndex").InnerText);
            // The number is cast straight to the enum, so any value that fits in a short is
            // accepted, including one that matches no named mode.
            _rwMode = (I4BObjectRWMode)Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(objectNode, "RWMode", "3"));
            _bitIndex = Convert.ToInt16(objectNode.SelectSingleNode("BitIndex").InnerText);

            // Parse Virtual 
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            // When a Virtual node is present, its Status and Fixed attributes are required;
            // reading .Value on a missing attribute throws a NullReferenceException.
            if (virtualNode != null)
            {
                _isVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                _isFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);

                // General is optional
                if (virtualNode.Attributes["General"] != null)
                    _isGeneral = Convert.ToBoolean(virtualNode.Attributes["General"].Value);
            }
            else
            {
                // _isGeneral is not assigned on this path, so it stays false.
                _isVirtual = false;
                _isFixed = false;
            }
            // Convert.ToBoolean accepts "True" or "False" in any case, which matches the
            // bool.ToString() text that ToXMLNode writes.
            _isEnabled = Convert.ToBoolean(objectNode.SelectSingleNode("Active").InnerText);
        }


        /// <summary>
        /// Builds an "Object" element whose ID attribute and idxConfig child both hold _configID.
        /// The Virtual node is always written, with all three attributes, so reloading never takes
        /// the constructor's else branch. ConversionID is not written.
        /// </summary>
        internal XmlNode ToXMLNode(XmlDocument xDoc)
        {
            XmlElement nodeObject = xDoc.CreateElement("Object");
            nodeObject.SetAttribute("ID", _configID.ToString());

            XmlElement nodeIdxConfig = xDoc.CreateElement("idxConfig");
            nodeIdxConfig.InnerText = _configID.ToString();
            nodeObject.AppendChild(nodeIdxConfig);

            XmlElement nodeIdxExternal = xDoc.CreateElement("idxExternal");
            nodeIdxExternal.InnerText = _externalID.ToString();
            nodeObject.AppendChild(nodeIdxExternal);

            XmlElement nodeIdxOperations = xDoc.CreateElement("IdxOperations");
            nodeIdxOperations.InnerText = XmlUtils.GetConversionIDsXMLString(_operationIDs);
            nodeObject.AppendChild(nodeIdxOperations);

            XmlElement nodeIdxFilters = xDoc.CreateElement("IdxFilters");
            nodeIdxFilters.InnerText = XmlUtils.GetConversionIDsXMLString(_filterIDs);
            nodeObject.AppendChild(nodeIdxFilters);

            XmlElement nodeDescription = xDoc.CreateElement("Description");
            nodeDescription.InnerText = _description.ToString();
            nodeObject.AppendChild(nodeDescription);

            XmlElement nodeDevice = xDoc.CreateElement("DeviceIndex");
            nodeDevice.InnerText = _devIndex.ToString();
            nodeObject.AppendChild(nodeDevice);

            XmlElement nodeWidget = xDoc.CreateElement("WidgetIndex");
            nodeWidget.InnerText = _widgetIndex.ToString();
            nodeObject.AppendChild(nodeWidget);

            XmlElement nodeRW = xDoc.CreateElement("RWMode");
            // Written as the enum's integer value, which is the form the constructor casts back
            // with Convert.ToInt16.
            nodeRW.InnerText = ((int)_rwMode).ToString();
            nodeObject.AppendChild(nodeRW);

            XmlElement nodeBit = xDoc.CreateElement("BitIndex");
            nodeBit.InnerText = _bitIndex.ToString();
            nodeObject.AppendChild(nodeBit);

            XmlElement nodeSActive = xDoc.CreateElement("Active");
            nodeSActive.InnerText = _isEnabled.ToString();
            nodeObject.AppendChild(nodeSActive);

            XmlElement nodeVirtual = xDoc.CreateElement("Virtual");
            nodeVirtual.SetAttribute("Status", _isVirtual.ToString());
            nodeVirtual.SetAttribute("Fixed", _isFixed.ToString());
            nodeVirtual.SetAttribute("General", _isGeneral.ToString());
            nodeObject.AppendChild(nodeVirtual);

            return nodeObject;
        }

        /// <summary>
        /// Two independent checks can reset _rwMode to the default for the new widget's RW mode. A
        /// type change or a change in NumOfBits sets _bitIndex to -1, the "no bit" value that
        /// GetWidgetBitValue shows as "-". For example, if a binary widget goes from 8 bits to 4, a
        /// stored bit index of 6 would no longer exist, so it is cleared.
        /// </summary>
        internal void ModifyFromNewWidget(I4BWidget newWidget, I4BWidget oldWidget)
        {
            // Check for widget Type change since this changes the operation over the bits
            if (newWidget.Type != oldWidget.Type)
            {
                this._rwMode = JalvirixI4B.GetDefaultRWModeFromRWWidget(newWidget.RWMode);
                this._bitIndex = -1;  // Bit config cannot mach in multistate to binary
            }

            // This can run after the type check above; both calls use newWidget.RWMode, so the
            // result is the same either way.
            if (newWidget.RWMode != oldWidget.RWMode)
                this._rwMode = JalvirixI4B.GetDefaultRWModeFromRWWidget(newWidget.RWMode);
            
            // Check the number of bits in binary since this also  gives incompatibilities
            if (newWidget.BinaryConfig.NumOfBits != oldWidget.BinaryConfig.NumOfBits)
                this._bitIndex = -1;
        }

        /// <summary>
        /// Appends cells in the order config id, enabled, description, device, widget, RW mode,
        /// bits. That order must match the grid's columns. The device, widget, RW and bit combos
        /// each get their Items before their Value, so the value is one of the items.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, List<I4BDevice> devices)
        {
            // Configuration ID
            DataGridViewCell cellConfigId = new DataGridViewTextBoxCell();
            // The header shows the zero-based ConfigID while the first cell shows it plus one:
            // ConfigID 0 gives header "0" and cell "1".
            row.HeaderCell.Value = ConfigID.ToString();
            cellConfigId.Value = (ConfigID + 1).ToString();
            cellConfigId.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellConfigId);
            cellConfigId.ReadOnly = true;

            // Eneabled
            DataGridViewCheckBoxCell cellEnabled = new DataGridViewCheckBoxCell();
            cellEnabled.Value = Enabled;
            cellEnabled.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellEnabled);

            // Description
            DataGridViewTextBoxCell cellDescription = new DataGridViewTextBoxCell();
            cellDescription.Value = Description.ToString();
            cellDescription.MaxInputLength = MAX_STRING_LENGTH;  // Allow big descriptions
            row.Cells.Add(cellDescription);

            // Device
            DataGridViewComboBoxCell cellDevice = new DataGridViewComboBoxCell();
            cellDevice.DropDownWidth = 50;
            // Returns the same cell it was given, with every device name plus "-" added, so the
            // name or "-" chosen by GetDeviceIndexValue is in the list.
            cellDevice = AddDevicesToCombo(cellDevice, devices);
            cellDevice.FlatStyle = FlatStyle.Flat;
            cellDevice.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellDevice.Value = GetDeviceIndexValue(devices);
            row.Cells.Add(cellDevice);
            cellDevice.ReadOnly = false;

            // Widget
            DataGridViewComboBoxCell cellWidget = new DataGridViewComboBoxCell();
            cellWidget.DropDownWidth = 50;
            // The widget choices come only from the device at DevIdx; if DevIdx is invalid, the
            // only item is "-".
            cellWidget = AddWidgetsToCombo(cellWidget, DevIdx, devices);
            cellWidget.FlatStyle = FlatStyle.Flat;
            cellWidget.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellWidget.Value = GetWidgetIndexValue(devices);
            row.Cells.Add(cellWidget);
            cellWidget.ReadOnly = false;

            // RWMode
            DataGridViewComboBoxCell cellRWMode = new DataGridViewComboBoxCell();
            cellRWMode.DropDownWidth = 50;
            cellRWMode.FlatStyle = FlatStyle.Flat;
            cellRWMode.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            row.Cells.Add(cellRWMode);
            // Passing the stored RWMode picks that mode in the combo; the default NOT_DEFINED is
            // used only when a caller leaves it out.
            UpdateRWCell(cellRWMode, DevIdx, WidgetIdx, devices, RWMode);

            // Bits (linked to RWMode)
            DataGridViewComboBoxCell cellBits = new DataGridViewComboBoxCell();
            cellBits.DropDownWidth = 50;
            cellBits.FlatStyle = FlatStyle.Flat;
            cellBits.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            row.Cells.Add(cellBits);
            // BitIdx of -1, for example after ModifyFromNewWidget reset it, shows "-" even when
            // the widget is valid.
            UpdateBitCell(cellBits, DevIdx, WidgetIdx, devices, BitIdx);
        }

        // + Helper Fuctions
        private object GetDeviceIndexValue(List<I4BDevice> devices)
        {
            // Returns the device's name, or "-" when DevIdx is -1 or past the end of the list.
            int devIdx = DevIdx;
            if ((DevIdx == -1) || (devIdx >= devices.Count))
                return "-";

            return devices[devIdx].Name;
        }
        private object GetWidgetIndexValue(List<I4BDevice> devices)
        {
            int devIdx = DevIdx;
            int widIdx = WidgetIdx;
            // Both indices are checked before the widget list is indexed. A device index of -1 or
            // beyond the list returns "-" before devices[devIdx] is read.
            if ((devIdx == -1) || (devIdx >= devices.Count) || (widIdx == -1) || (widIdx >= devices[devIdx].Widgets.Count))
                return "-";

            return devices[devIdx].Widgets[widIdx].Name;
        }

        /// <summary>
        /// Items keep the order of the device list, with "-" last: three devices give four items
        /// and "-" at position 3. Items is not cleared first, so each call adds to whatever the
        /// cell already holds.
        /// </summary>
        private DataGridViewComboBoxCell AddDevicesToCombo(DataGridViewComboBoxCell cellCombo, List<I4BDevice> devices)
        {
            // Add Device Name to combo
            foreach (I4BDevice dev in devices)
            {
                cellCombo.Items.Add(dev.Name);
            }

            // No device
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Clears and rebuilds the items. A valid device lists its widgets in order before the
        /// trailing "-"; an invalid device leaves "-" as the only item.
        /// </summary>
        private DataGridViewComboBoxCell AddWidgetsToCombo(DataGridViewComboBoxCell cellCombo, int deviceIndex, List<I4BDevice> devices)
        {
            cellCombo.Items.Clear();

            // Add Widget Name to combo
            if (deviceIndex >= 0 && deviceIndex < devices.Count)
            {
                foreach (I4BWidget wid in devices[deviceIndex].Widgets)
                {
                    cellCombo.Items.Add(wid.Name);
                }
            }

            // No widget
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// The order matters: the items are filled first, then Value is set from them, then
        /// ReadOnly is decided, all from the same device and widget indices.
        /// </summary>
        private void UpdateRWCell(DataGridViewComboBoxCell comboBoxCell, int devIdx, int newWidgetIdx, List<I4BDevice> devices, I4BObjectRWMode rwMode = I4BObjectRWMode.NOT_DEFINED)
        {
            AddWidgetRWToCombo(comboBoxCell, devIdx, newWidgetIdx, devices);
            comboBoxCell.Value = GetWidgetRWValue(devIdx, newWidgetIdx, rwMode, devices);
            comboBoxCell.ReadOnly = GetWidgetRWCellReadOnly(devIdx, newWidgetIdx, devices);
        }

        private DataGridViewComboBoxCell AddWidgetRWToCombo(DataGridViewComboBoxCell cellCombo, int devIndex, int widgetIndex, List<I4BDevice> devices)
        {
            cellCombo.Items.Clear();

            // Add widget RW modes to combo
            if ((devIndex >= 0) && (devIndex < devices.Count) &&
                (widgetIndex >= 0) && (widgetIndex < devices[devIndex].Widgets.Count))
            {
                // The widget decides which RW entries exist; "-" is appended after them so the "no
                // mode" value is always among the items.
                devices[devIndex].Widgets[widgetIndex].PopulateWidgetRWCombo(cellCombo);
            }

            // No mode
            cellCombo.Items.Add("-");
            return cellCombo;
        }
        private string GetWidgetRWValue(int devIndex, int widgetIndex, I4BObjectRWMode rwMode, List<I4BDevice> devices)
        {
            if ((devIndex == -1) || (widgetIndex == -1) || (devIndex >= devices.Count) || (widgetIndex >= devices[devIndex].Widgets.Count))
                return "-";

            // With NOT_DEFINED, the widget's parameterless overload picks the value; otherwise the
            // stored mode is looked up.
            if (rwMode == I4BObjectRWMode.NOT_DEFINED)
                return devices[devIndex].Widgets[widgetIndex].GetWidgetRWComboValue();
            return devices[devIndex].Widgets[widgetIndex].GetWidgetRWComboValue(rwMode);
        }

        /// <summary>
        /// An invalid device or widget locks the cell, so its "-" value can't be changed; otherwise
        /// the widget decides.
        /// </summary>
        private bool GetWidgetRWCellReadOnly(int devIndex, int widgetIndex, List<I4BDevice> devices)
        {
            if ((devIndex == -1) || (widgetIndex == -1) || (devIndex >= devices.Count) || (widgetIndex >= devices[devIndex].Widgets.Count))
                return true;

            return devices[devIndex].Widgets[widgetIndex].RWCellReadOnly();
        }

        /// <summary>
        /// Follows the same fill, value, read-only order as UpdateRWCell, with -1 as the default
        /// meaning no bit.
        /// </summary>
        private void UpdateBitCell(DataGridViewComboBoxCell comboBoxCell, int devIdx, int newWidgetIdx, List<I4BDevice> devices, int bitSelected = -1)
        {
            AddWidgetBitsToCombo(comboBoxCell, devIdx, newWidgetIdx, devices);
            comboBoxCell.Value = GetWidgetBitValue(devIdx, newWidgetIdx, devices, bitSelected);
            comboBoxCell.ReadOnly = GetWidgetBitCellReadOnly(devIdx, newWidgetIdx, devices);
        }

        private DataGridViewComboBoxCell AddWidgetBitsToCombo(DataGridViewComboBoxCell cellCombo, int devIndex, int widgetIndex, List<I4BDevice> devices)
        {
            cellCombo.Items.Clear();

            // Add widget bits to combo
            if ((devIndex >= 0) && (devIndex < devices.Count) &&
                (widgetIndex >= 0) && (widgetIndex < devices[devIndex].Widgets.Count))
            {
                devices[devIndex].Widgets[widgetIndex].PopulateWidgetBitCombo(cellCombo);
            }

            // No bit
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Returns "-" in two cases: an invalid device or widget index, or a bit value of -1 on a
        /// valid widget. Only a real bit index reaches the widget's lookup.
        /// </summary>
        private string GetWidgetBitValue(int devIndex, int widgetIndex, List<I4BDevice> devices, int bitValue = -1)
        {
            if ((devIndex == -1) || (widgetIndex == -1) || (devIndex >= devices.Count) || (widgetIndex >= devices[devIndex].Widgets.Count))
                return "-";

            if (bitValue == -1)
                return "-";

            return devices[devIndex].Widgets[widgetIndex].GetWidgetBitComboValue(bitValue);
        }

        /// <summary>
        /// Locks the bit cell for an invalid device or widget; otherwise the widget decides whether
        /// the bit can be edited.
        /// </summary>
        private bool GetWidgetBitCellReadOnly(int devIndex, int widgetIndex, List<I4BDevice> devices)
        {
            if ((devIndex == -1) || (widgetIndex == -1) || (devIndex >= devices.Count) || (widgetIndex >= devices[devIndex].Widgets.Count))
                return true;

            return devices[devIndex].Widgets[widgetIndex].BitCellReadOnly();
        }

    }
}
