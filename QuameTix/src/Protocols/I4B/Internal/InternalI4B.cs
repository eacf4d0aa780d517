/*
 * Keeps the configuration of one cloud-hub protocol: a list of devices, each with an ordered list
 * of widgets, and a list of objects that each point at a device and widget by index. The XML
 * methods load and save this model, and the grid methods turn objects into rows, check edited or
 * imported rows, and write changes back. Before export, CreateEnabledDevicesWidgetsList flattens
 * the used devices and widgets into compact enabled lists and remaps object indexes into them. The
 * XBL methods then serialise those lists together with the text tables built from them. The move,
 * delete and adapt methods keep object indexes consistent when devices or widgets are reordered or
 * removed.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.I4B.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.I4B.Internal
{
    public class InternalI4B : InternalProtocol
    {
        /// <summary>
        /// Form for this protocol; replaced by a new instance on every GetMyForm call.
        /// </summary>
        private frmInternalI4B _myForm;

        /// <summary>
        /// Full device list; each device's Index is kept equal to its position by ChangeDeviceIndex
        /// and DeleteDevice, and object DevIdx values refer to it.
        /// </summary>
        private List<I4BDevice> _devices;

        /// <summary>
        /// Compact list of devices used by enabled objects, filled by
        /// CreateEnabledDevicesWidgetsList; it is appended to, not cleared, and is null until
        /// assigned through its property.
        /// </summary>
        private List<I4BDevice> _enabledDevices;

        /// <summary>
        /// Objects whose DevIdx and WidgetIdx point into the enabled device and widget lists rather
        /// than into the full lists, once CreateEnabledDevicesWidgetsList has run.
        /// </summary>
        private List<I4BObject> _enabledI4BObjects;

        /// <summary>
        /// Every configured object in grid order; object DevIdx and WidgetIdx index _devices and
        /// the device's widget list, with -1 meaning unassigned.
        /// </summary>
        private List<I4BObject> _I4BObjects;

        private List<I4BObject> _I4BObjectsForRestore;

        /// <summary>
        /// Enabled widgets of all enabled devices flattened into one list; each device's FirstIndex
        /// and LastIndex mark its contiguous range here.
        /// </summary>
        private List<I4BWidget> _enabledWidgets;

        /// <summary>
        /// Texts for binary and enumeration widgets, rebuilt by MountWidgetTextsLists; widgets
        /// store indexes into this list.
        /// </summary>
        private List<string> _enumTexts;

        /// <summary>
        /// Unit codes of analog widgets, rebuilt by MountWidgetTextsLists and indexed by each
        /// widget's UnitsTextIdx.
        /// </summary>
        private List<string> _unitTexts;

        public List<I4BDevice> I4BDevices
        {
            get
            {
                return _devices;
            }
            set
            {
                _devices = value;
            }
        }

        public List<I4BDevice> EnabledDevices
        {
            get
            {
                return _enabledDevices;
            }
            set
            {
                _enabledDevices = value;
            }
        }

        public List<I4BObject> I4BObjects
        {
            get
            {
                return _I4BObjects;
            }
            set
            {
                _I4BObjects = value;
            }
        }

        public List<I4BObject> EnabledI4BObjects
        {
            get
            {
                return _enabledI4BObjects;
            }
            set
            {
                _enabledI4BObjects = value;
            }
        }

        public List<I4BWidget> EnabledWidgets
        {
            get
            {
                return _enabledWidgets;
            }
            set
            {
                _enabledWidgets = value;
            }
        }

        public List<I4BObject> I4BObjectsForRestore
        {
            get
            {
                return _I4BObjectsForRestore;
            }
            set
            {
                _I4BObjectsForRestore = value;
            }
        }

        /// <summary>
        /// Public copies of the column positions below; they must match the order in which
        /// GetInternalCols returns the columns.
        /// </summary>
        public int COL_CONFIGID
        {
            get
            {
                return _COL_CONFIGID;
            }
        }

        public int COL_ENABLED
        {
            get
            {
                return _COL_ENABLED;
            }
        }

        public int COL_DESCRIPTION
        {
            get
            {
                return _COL_DESCRIPTION;
            }
        }

        public int COL_DEVICE
        {
            get
            {
                return _COL_DEVICE;
            }
        }

        public int COL_WIDGET
        {
            get
            {
                return _COL_WIDGET;
            }
        }

        public int COL_RW
        {
            get
            {
                return _COL_RW;
            }
        }

        public int COL_BIT
        {
            get
            {
                return _COL_BIT;
            }
        }

        public string HubPrefix { get; set; }

        /// <summary>
        /// Readonly, but the constructor may still replace it when the aiConnect flag is set.
        /// </summary>
        private readonly string _myTabName = "ST Cloud";

        private readonly string _myPrefix = "KL";

        /// <summary>
        /// Cell positions used by every row method; GetInternalCols adds the columns in exactly
        /// this order, and ColumnsCount matches their number.
        /// </summary>
        private const int _COL_CONFIGID = 0;

        private const int _COL_ENABLED = 1;

        private const int _COL_DESCRIPTION = 2;

        private const int _COL_DEVICE = 3;

        private const int _COL_WIDGET = 4;

        private const int _COL_RW = 5;

        private const int _COL_BIT = 6;

        private string _serverName;

        private DataGridViewColumn ch_configId;

        private DataGridViewColumn ch_active;

        private DataGridViewColumn ch_description;

        private DataGridViewColumn ch_device;

        private DataGridViewColumn ch_widget;

        private DataGridViewColumn ch_rwMode;

        private DataGridViewColumn ch_bit;

        /// <summary>
        /// Device index found by the last device-column check in import mode; the widget, RW and
        /// bit checks read it, so columns must be checked in order.
        /// </summary>
        private int actualDeviceIdx;

        /// <summary>
        /// Widget position found by the last widget-column check, read by the RW and bit checks of
        /// the same row.
        /// </summary>
        private int actualWidgetIdx;

        /// <summary>
        /// Turns on the strict name and range checks in the Check...FromString methods; set and
        /// cleared by InitializeComponentsToValidate and FinalizeComponentsToValidate.
        /// </summary>
        private bool excelProcess;

        public int ColumnsCount { get; set; } = 7;

        /// <summary>
        /// A limit of -1 means no limit in CheckLicense.
        /// </summary>
        public int MaxObjects { get; set; } = -1;

        public int MaxDevices { get; set; } = -1;

        public int MaxWidgets { get; set; } = -1;

        private readonly bool isAiConnect;

        /// <summary>
        /// Builds the protocol with empty device and object lists and ready grid columns; with
        /// initializeForm false no form is created until GetMyForm is called. The enabled lists are
        /// not created here and stay null until assigned.
        /// </summary>
        public InternalI4B(bool aiConnect, bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmInternalI4B(aiConnect);
            }
            isAiConnect = aiConnect;
            if (isAiConnect)
            {
                _myTabName = "AiConnect";
            }
            _devices = new List<I4BDevice>();
            _I4BObjects = new List<I4BObject>();
            InitializeDataColumns();
        }

        public override Form GetMyForm()
        {
            _myForm = new frmInternalI4B(isAiConnect);
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = DockStyle.Fill;
            return _myForm;
        }

        /// <summary>
        /// True only when the object has both a device and a widget and that widget is enabled;
        /// indexes refer to the full device list and must be in range.
        /// </summary>
        internal bool IsEnabledDevice(I4BObject i4BObject)
        {
            int devIdx = i4BObject.DevIdx;
            int widgetIdx = i4BObject.WidgetIdx;
            if (devIdx == -1 || widgetIdx == -1)
            {
                return false;
            }
            if (!_devices[devIdx].Widgets[widgetIdx].Enabled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returned order must match the _COL_ constants, because rows are read and written by
        /// those positions.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            var dataGridViewColumnList = new List<DataGridViewColumn>();
            dataGridViewColumnList.Add(ch_configId);
            dataGridViewColumnList.Add(ch_active);
            dataGridViewColumnList.Add(ch_description);
            dataGridViewColumnList.Add(ch_device);
            dataGridViewColumnList.Add(ch_widget);
            dataGridViewColumnList.Add(ch_rwMode);
            dataGridViewColumnList.Add(ch_bit);
            return dataGridViewColumnList;
        }

        /// <summary>
        /// Builds the seven grid columns; one text cell template is shared by the id and
        /// description columns and one combo template by the device, widget, RW and bit columns.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell dataGridViewCell = new DataGridViewTextBoxCell();
            DataGridViewCell dataGridViewCell2 = new DataGridViewComboBoxCell();
            DataGridViewCell dataGridViewCell3 = new DataGridViewCheckBoxCell();
            ch_configId = new DataGridViewColumn();
            ch_configId.Name = Resources.ch_configId;
            ch_configId.ReadOnly = true;
            ch_configId.Width = 25;
            ch_configId.ValueType = typeof(uint);
            ch_configId.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_configId.Visible = true;
            ch_configId.CellTemplate = dataGridViewCell;
            ch_configId.ToolTipText = Resources.ch_configId_tt;
            ch_active = new DataGridViewCheckBoxColumn();
            ch_active.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_active.Name = Resources.ch_active;
            ch_active.ReadOnly = false;
            ch_active.Width = 50;
            ch_active.CellTemplate = dataGridViewCell3;
            ch_active.ToolTipText = Resources.ch_active_tt;
            ch_description = new DataGridViewColumn();
            ch_description.Name = Resources.ch_description;
            ch_description.Width = 250;
            ch_description.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_description.Visible = true;
            ch_description.CellTemplate = dataGridViewCell;
            ch_description.ToolTipText = Resources.ch_description_tt;
            ch_device = new DataGridViewColumn();
            ch_device.Name = Resources.ch_device;
            ch_device.Width = 120;
            ch_device.Visible = false;
            ch_device.ReadOnly = false;
            ch_device.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_device.Visible = true;
            ch_device.CellTemplate = dataGridViewCell2;
            ch_device.ToolTipText = Resources.ch_device_tt;
            ch_widget = new DataGridViewColumn();
            ch_widget.Name = Resources.ch_widget;
            ch_widget.Width = 120;
            ch_widget.Visible = false;
            ch_widget.ReadOnly = false;
            ch_widget.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_widget.Visible = true;
            ch_widget.CellTemplate = dataGridViewCell2;
            ch_widget.ToolTipText = Resources.ch_widget_tt;
            ch_rwMode = new DataGridViewColumn();
            ch_rwMode.Name = Resources.ch_rwMode;
            ch_rwMode.Width = 120;
            ch_rwMode.Visible = false;
            ch_rwMode.ReadOnly = false;
            ch_rwMode.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_rwMode.Visible = true;
            ch_rwMode.CellTemplate = dataGridViewCell2;
            ch_rwMode.ToolTipText = Resources.ch_rwMode_tt;
            ch_bit = new DataGridViewColumn();
            ch_bit.Name = Resources.ch_bit;
            ch_bit.Width = 120;
            ch_bit.Visible = false;
            ch_bit.ReadOnly = false;
            ch_bit.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_bit.Visible = true;
            ch_bit.CellTemplate = dataGridViewCell2;
            ch_bit.ToolTipText = Resources.ch_bit_tt;
        }

        /// <summary>
        /// Reads server name, hub prefix, devices and objects from the protocol node; objects are
        /// appended to _I4BObjects, so parsing twice into the same instance duplicates them.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            _serverName = XmlUtils.GetInnerTextWithDefault(node, "ServerName", "prod-istcc");
            HubPrefix = XmlUtils.GetInnerTextWithDefault(node, "HubPrefix", "");
            XmlNode node2 = node.SelectSingleNode("Devices");
            _devices = ParseI4BDevices(node2);
            XmlNode node3 = node.SelectSingleNode("Objects");
            ParseI4BObjects(node3);
        }

        /// <summary>
        /// A missing Devices node yields an empty list. Index and Name attributes are required; a
        /// missing Guid gets a new random one, and Enabled defaults to false.
        /// </summary>
        private List<I4BDevice> ParseI4BDevices(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return new List<I4BDevice>();
            }
            List<I4BDevice> list = new List<I4BDevice>();
            foreach (XmlNode item in auxNode.SelectNodes("I4BDevice"))
            {
                I4BDevice i4BDevice = new I4BDevice();
                i4BDevice.Index = Convert.ToInt32(item.Attributes["Index"].Value);
                i4BDevice.Name = item.Attributes["Name"].Value.ToString();
                i4BDevice.UniqueId = new Guid(XmlUtils.GetAttributeWithDefault(item, "Guid", Guid.NewGuid().ToString()));
                i4BDevice.Enabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(item, "Enabled", false));
                XmlNode widgetsNode = item.SelectSingleNode("Widgets");
                i4BDevice.Widgets = ParseI4BWidgets(widgetsNode);
                // A device is forced enabled when it has widgets and every one of them is enabled;
                // otherwise the stored attribute stands. A device with no widgets keeps its
                // attribute.
                if (i4BDevice.Widgets.Count > 0 && i4BDevice.Widgets.TrueForAll((I4BWidget x) => x.Enabled))
                {
                    i4BDevice.Enabled = true;
                }
                list.Add(i4BDevice);
            }
            return list;
        }

        /// <summary>
        /// Each widget gets its zero-based position in document order, so the first I4BWidget
        /// element gets 0.
        /// </summary>
        private List<I4BWidget> ParseI4BWidgets(XmlNode widgetsNode)
        {
            if (widgetsNode == null)
            {
                return new List<I4BWidget>();
            }
            List<I4BWidget> list = new List<I4BWidget>();
            XmlNodeList xmlNodeList = widgetsNode.SelectNodes("I4BWidget");
            int num = 0;
            foreach (XmlNode item in xmlNodeList)
            {
                list.Add(new I4BWidget(item, num));
                num++;
            }
            return list;
        }

        private void ParseI4BObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode item in auxNode.SelectNodes("Object"))
            {
                _I4BObjects.Add(new I4BObject(item));
            }
        }

        /// <summary>
        /// Writes the same element names that ParseProtocolXML reads, covering every device and
        /// object rather than only the enabled ones.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement protocolNode, XmlDocument xDoc)
        {
            XmlNode newChild = xDoc.CreateElement("ServerName");
            newChild.InnerText = _serverName;
            protocolNode.AppendChild(newChild);
            XmlNode newChild2 = xDoc.CreateElement("HubPrefix");
            newChild2.InnerText = HubPrefix;
            protocolNode.AppendChild(newChild2);
            XmlElement xmlElement = xDoc.CreateElement("Devices");
            foreach (I4BDevice device in _devices)
            {
                xmlElement.AppendChild(device.ToXMLNode(xDoc));
            }
            protocolNode.AppendChild(xmlElement);
            XmlElement xmlElement2 = xDoc.CreateElement("Objects");
            foreach (I4BObject i4BObject in _I4BObjects)
            {
                xmlElement2.AppendChild(i4BObject.ToXMLNode(xDoc));
            }
            protocolNode.AppendChild(xmlElement2);
            return protocolNode;
        }

        /// <summary>
        /// The row and forceAddress arguments are not changed here; the object builds its own cells
        /// from the full device list.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i, bool forceAddress = false)
        {
            _I4BObjects[i].GenerateRow(row, _devices);
        }

        /// <summary>
        /// Returns "-" when either index is -1 or out of range; with NOT_DEFINED the widget chooses
        /// its default combo text, otherwise the text for the given mode.
        /// </summary>
        private string GetWidgetRWValue(int devIndex, int widgetIndex, I4BObjectRWMode rwMode)
        {
            if (devIndex == -1 || widgetIndex == -1 || devIndex >= _devices.Count || widgetIndex >= _devices[devIndex].Widgets.Count)
            {
                return "-";
            }
            if (rwMode == I4BObjectRWMode.NOT_DEFINED)
            {
                return _devices[devIndex].Widgets[widgetIndex].GetWidgetRWComboValue();
            }
            return _devices[devIndex].Widgets[widgetIndex].GetWidgetRWComboValue(rwMode);
        }

        /// <summary>
        /// Objects without filters or operations get 255; others get the index returned by
        /// JalvirixConversion for their combined list. MountWidgetsExternalIDs copies these values,
        /// so this runs before it.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledI4BObjects.Count; i++)
            {
                int num = 255;
                if (EnabledI4BObjects[i].FilterIDs.Count > 0 || EnabledI4BObjects[i].OperationIDs.Count > 0)
                {
                    num = JalvirixConversion.CreateConversionList(EnabledI4BObjects[i].FilterIDs, EnabledI4BObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                EnabledI4BObjects[i].ConversionID = (short)num;
            }
        }

        /// <summary>
        /// Returns "-" for a missing device or widget and also for bit -1, so the bit cell shows
        /// "-" until a bit is chosen.
        /// </summary>
        private string GetWidgetBitValue(int devIndex, int widgetIndex, int bitValue = -1)
        {
            if (devIndex == -1 || widgetIndex == -1 || devIndex >= _devices.Count || widgetIndex >= _devices[devIndex].Widgets.Count)
            {
                return "-";
            }
            if (bitValue == -1)
            {
                return "-";
            }
            return _devices[devIndex].Widgets[widgetIndex].GetWidgetBitComboValue(bitValue);
        }

        /// <summary>
        /// A cell with no valid device and widget is read-only, so the user cannot pick an RW mode
        /// before choosing a widget.
        /// </summary>
        private bool GetWidgetRWCellReadOnly(int devIndex, int widgetIndex)
        {
            if (devIndex == -1 || widgetIndex == -1 || devIndex >= _devices.Count || widgetIndex >= _devices[devIndex].Widgets.Count)
            {
                return true;
            }
            return _devices[devIndex].Widgets[widgetIndex].RWCellReadOnly();
        }

        private bool GetWidgetBitCellReadOnly(int devIndex, int widgetIndex)
        {
            if (devIndex == -1 || widgetIndex == -1 || devIndex >= _devices.Count || widgetIndex >= _devices[devIndex].Widgets.Count)
            {
                return true;
            }
            return _devices[devIndex].Widgets[widgetIndex].BitCellReadOnly();
        }

        /// <summary>
        /// Lists the device's widget names and always ends with "-"; that entry must exist because
        /// a combo cell's value has to be one of its items.
        /// </summary>
        private DataGridViewComboBoxCell AddWidgetsToCombo(DataGridViewComboBoxCell cellCombo, int deviceIndex)
        {
            cellCombo.Items.Clear();
            if (deviceIndex >= 0 && deviceIndex < _devices.Count)
            {
                foreach (I4BWidget widget in _devices[deviceIndex].Widgets)
                {
                    cellCombo.Items.Add(widget.Name);
                }
            }
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Clears the items first so entries from a previous widget do not stay; "-" is always
        /// appended as the last choice.
        /// </summary>
        private DataGridViewComboBoxCell AddWidgetRWToCombo(DataGridViewComboBoxCell cellCombo, int devIndex, int widgetIndex)
        {
            cellCombo.Items.Clear();
            if (devIndex >= 0 && devIndex < _devices.Count && widgetIndex >= 0 && widgetIndex < _devices[devIndex].Widgets.Count)
            {
                _devices[devIndex].Widgets[widgetIndex].PopulateWidgetRWCombo(cellCombo);
            }
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        private DataGridViewComboBoxCell AddWidgetBitsToCombo(DataGridViewComboBoxCell cellCombo, int devIndex, int widgetIndex)
        {
            cellCombo.Items.Clear();
            if (devIndex >= 0 && devIndex < _devices.Count && widgetIndex >= 0 && widgetIndex < _devices[devIndex].Widgets.Count)
            {
                _devices[devIndex].Widgets[widgetIndex].PopulateWidgetBitCombo(cellCombo);
            }
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Reacts to an edit in column indexChanged by rebuilding the dependent combo cells. The
        /// config id cell holds the one-based id, so "5" selects _I4BObjects[4]. New selections are
        /// compared with the stored object, which only SaveThisRow updates.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            DataGridViewRow dataGridViewRow2 = dataGridViewRow;
            int num = Convert.ToInt32(dataGridViewRow2.Cells[_COL_CONFIGID].Value.ToString()) - 1;
            dataGridViewRow2.Cells[_COL_CONFIGID].ReadOnly = true;
            dataGridViewRow2.Cells[_COL_ENABLED].ReadOnly = false;
            // A new device clears the widget to "-" and resets RW and bit for widget -1, which
            // shows "-" and makes both cells read-only.
            if (indexChanged == _COL_DEVICE)
            {
                int indexFromDeviceName = GetIndexFromDeviceName(dataGridViewRow.Cells[_COL_DEVICE].Value.ToString());
                if (indexFromDeviceName != _I4BObjects[num].DevIdx)
                {
                    // Skipped when the chosen device is the one already stored, so an unchanged
                    // selection keeps its widget, RW and bit.
                    UpdateWidgetsCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_WIDGET], indexFromDeviceName);
                    UpdateRWCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_RW], indexFromDeviceName, -1, I4BObjectRWMode.NOT_DEFINED);
                    UpdateBitCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_BIT], indexFromDeviceName, -1);
                }
            }
            else if (indexChanged == _COL_WIDGET)
            {
                int indexFromDeviceName2 = GetIndexFromDeviceName(dataGridViewRow.Cells[_COL_DEVICE].Value.ToString());
                int indexFromWidgetName = GetIndexFromWidgetName(dataGridViewRow.Cells[_COL_WIDGET].Value.ToString(), indexFromDeviceName2);
                if (indexFromWidgetName != _I4BObjects[num].WidgetIdx)
                {
                    // A new widget shows its default RW text and an unset bit, since no mode or
                    // bit is passed.
                    UpdateRWCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_RW], indexFromDeviceName2, indexFromWidgetName);
                    UpdateBitCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_BIT], indexFromDeviceName2, indexFromWidgetName);
                }
            }
            else
            {
                // Any other column rebuilds RW and bit from the stored object so their items,
                // value and read-only state match the saved selection.
                UpdateRWCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_RW], _I4BObjects[num].DevIdx, _I4BObjects[num].WidgetIdx, _I4BObjects[num].RWMode);
                UpdateBitCell((DataGridViewComboBoxCell)dataGridViewRow.Cells[_COL_BIT], _I4BObjects[num].DevIdx, _I4BObjects[num].WidgetIdx, _I4BObjects[num].BitIdx);
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// The value is set after the items are rebuilt, since "-" is only guaranteed to exist
        /// after AddWidgetsToCombo.
        /// </summary>
        private void UpdateWidgetsCell(DataGridViewComboBoxCell comboBoxCell, int newDevIdx)
        {
            AddWidgetsToCombo(comboBoxCell, newDevIdx);
            comboBoxCell.Value = "-";
        }

        private void UpdateRWCell(DataGridViewComboBoxCell comboBoxCell, int devIdx, int newWidgetIdx, I4BObjectRWMode rwMode = I4BObjectRWMode.NOT_DEFINED)
        {
            AddWidgetRWToCombo(comboBoxCell, devIdx, newWidgetIdx);
            comboBoxCell.Value = GetWidgetRWValue(devIdx, newWidgetIdx, rwMode);
            comboBoxCell.ReadOnly = GetWidgetRWCellReadOnly(devIdx, newWidgetIdx);
        }

        private void UpdateBitCell(DataGridViewComboBoxCell comboBoxCell, int devIdx, int newWidgetIdx, int bitSelected = -1)
        {
            AddWidgetBitsToCombo(comboBoxCell, devIdx, newWidgetIdx);
            comboBoxCell.Value = GetWidgetBitValue(devIdx, newWidgetIdx, bitSelected);
            comboBoxCell.ReadOnly = GetWidgetBitCellReadOnly(devIdx, newWidgetIdx);
        }

        /// <summary>
        /// Maps a device name to its position in _devices; "-" and unknown names give -1.
        /// </summary>
        private int GetIndexFromDeviceName(string devName)
        {
            if (devName == "-")
            {
                return -1;
            }
            for (int i = 0; i < _devices.Count; i++)
            {
                if (_devices[i].Name == devName)
                {
                    return (short)i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches only the given device's widgets; "-" or device -1 give -1.
        /// </summary>
        private int GetIndexFromWidgetName(string widgetName, int devIndex)
        {
            if (widgetName == "-" || devIndex == -1)
            {
                return -1;
            }
            for (int i = 0; i < _devices[devIndex].Widgets.Count; i++)
            {
                if (_devices[devIndex].Widgets[i].Name == widgetName)
                {
                    return (short)i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads the number after the first character when the text contains "B": "B3" gives 3.
        /// "-", missing device or widget, or text without "B" give -1.
        /// </summary>
        private int GetIndexFromBitWidget(string bitString, int devIndex, int widgetIndex)
        {
            if (bitString == "-" || devIndex == -1 || widgetIndex == -1)
            {
                return -1;
            }
            if (bitString.Contains("B"))
            {
                return Convert.ToInt32(bitString.Substring(1));
            }
            return -1;
        }

        private I4BObjectRWMode GetRWMode(string rwString, int devIndex, int widgetIndex)
        {
            if (rwString == "-" || devIndex == -1 || widgetIndex == -1)
            {
                return I4BObjectRWMode.NOT_DEFINED;
            }
            return _devices[devIndex].Widgets[widgetIndex].GetRWModeFromString(rwString);
        }

        /// <summary>
        /// Counts devices that have at least one enabled object and enabled widgets that have an
        /// object, matching object DevIdx against each device's Index. Limits are checked as
        /// devices, widgets, then objects, and the first one exceeded is reported; a limit of -1 is
        /// skipped. Example: MaxDevices 2 with three used devices fails with the device message.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            int num = 0;
            int num2 = 0;
            foreach (I4BDevice dev in I4BDevices)
            {
                if (EnabledI4BObjects.Any((I4BObject x) => x.Enabled && x.DevIdx == dev.Index))
                {
                    num++;
                }
                foreach (I4BWidget item in dev.Widgets.Where((I4BWidget x) => x.Enabled && EnabledI4BObjects.Any((I4BObject y) => y.DevIdx == dev.Index && y.WidgetIdx == x.Index)))
                {
                    num2++;
                }
            }
            if (MaxDevices != -1 && num > MaxDevices)
            {
                errorMessage = string.Format(Resources.license_maxDevices, MaxDevices);
                return false;
            }
            if (MaxWidgets != -1 && num2 > MaxWidgets)
            {
                errorMessage = string.Format(Resources.license_maxWidgets, MaxWidgets);
                return false;
            }
            if (MaxObjects != -1 && EnabledI4BObjects.Count > MaxObjects)
            {
                errorMessage = string.Format(Resources.license_maxObjects, MaxObjects);
                return false;
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// indexChanged is the list position of the edited object here. A copy is filled from the
        /// row and replaces the stored entry; config id "5" gives ConfigID and ExternalID 4.
        /// Device, widget, RW and bit are decoded in that order because each lookup needs the
        /// previous index.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            I4BObject i4BObject = new I4BObject(_I4BObjects[indexChanged]);
            i4BObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[_COL_CONFIGID].Value.ToString()) - 1);
            i4BObject.ExternalID = i4BObject.ConfigID;
            i4BObject.Enabled = Convert.ToBoolean(tempDataRow.Cells[_COL_ENABLED].Value.ToString());
            if (string.IsNullOrEmpty((string)tempDataRow.Cells[_COL_DESCRIPTION].Value))
            {
                i4BObject.Description = "";
            }
            else
            {
                i4BObject.Description = tempDataRow.Cells[_COL_DESCRIPTION].Value.ToString();
            }
            i4BObject.DevIdx = GetIndexFromDeviceName(tempDataRow.Cells[_COL_DEVICE].Value.ToString());
            i4BObject.WidgetIdx = GetIndexFromWidgetName(tempDataRow.Cells[_COL_WIDGET].Value.ToString(), i4BObject.DevIdx);
            i4BObject.RWMode = GetRWMode(tempDataRow.Cells[_COL_RW].Value.ToString(), i4BObject.DevIdx, i4BObject.WidgetIdx);
            i4BObject.BitIdx = GetIndexFromBitWidget(tempDataRow.Cells[_COL_BIT].Value.ToString(), i4BObject.DevIdx, i4BObject.WidgetIdx);
            _I4BObjects[indexChanged] = i4BObject;
        }

        /// <summary>
        /// Checks each active object in turn and stops at the first problem; firstError then holds
        /// that object's ConfigID. Indexes refer to the full device list. A binary widget
        /// additionally needs a bit, and protocol is appended to that message.
        /// </summary>
        internal bool CheckProjectObjects(List<I4BObject> activeI4BElements, ref int firstError, out string errorMessage, string protocol = "")
        {
            foreach (I4BObject activeI4BElement in activeI4BElements)
            {
                firstError = activeI4BElement.ConfigID;
                if (activeI4BElement.DevIdx == -1)
                {
                    errorMessage = Resources.message_check_invalidDevice;
                    return false;
                }
                if (activeI4BElement.WidgetIdx == -1)
                {
                    errorMessage = Resources.message_check_invalidWidget;
                    return false;
                }
                if (activeI4BElement.RWMode == I4BObjectRWMode.NOT_DEFINED)
                {
                    errorMessage = Resources.message_check_invalidRWMode;
                    return false;
                }
                if (_devices[activeI4BElement.DevIdx].Widgets[activeI4BElement.WidgetIdx].Type == I4BWidgetType.BINARY && activeI4BElement.BitIdx == -1)
                {
                    errorMessage = Resources.message_check_invalidBit + protocol;
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Swaps an object with its neighbour and adjusts both ids by one so ids keep matching
        /// positions. Example: moving index 2 down gives it ID+1 and the object at 3 ID-1 before
        /// the swap. Any value other than MOVE_DOWN moves up; no bounds are checked.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                I4BObjects[index].ConfigID = (short)(I4BObjects[index].ConfigID + 1);
                I4BObjects[index].ExternalID = (short)(I4BObjects[index].ExternalID + 1);
                I4BObjects[index + 1].ConfigID = (short)(I4BObjects[index + 1].ConfigID - 1);
                I4BObjects[index + 1].ExternalID = (short)(I4BObjects[index + 1].ExternalID - 1);
                TypeUtils.SwapListItems(I4BObjects, index, index + 1);
            }
            else
            {
                I4BObjects[index].ConfigID = (short)(I4BObjects[index].ConfigID - 1);
                I4BObjects[index].ExternalID = (short)(I4BObjects[index].ExternalID - 1);
                I4BObjects[index - 1].ConfigID = (short)(I4BObjects[index - 1].ConfigID + 1);
                I4BObjects[index - 1].ExternalID = (short)(I4BObjects[index - 1].ExternalID + 1);
                TypeUtils.SwapListItems(I4BObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Always returns true; only showWarning and the message report problems.
        /// </summary>
        internal bool CheckI4BParams(out bool showWarning, out string warningMessage)
        {
            warningMessage = null;
            foreach (I4BDevice dev in _devices)
            {
                // The first two warnings stop the whole device loop, so later devices are not
                // checked once one is found.
                if (dev.Enabled && dev.Widgets.Count == 0)
                {
                    warningMessage = string.Format(Resources.message_devNoWidgets, dev.Name);
                    break;
                }
                if (dev.Enabled && dev.Widgets.Any((I4BWidget x) => !x.Enabled))
                {
                    warningMessage = string.Format(Resources.message_devDisabledWidgets, dev.Name);
                    break;
                }
                // An enabled widget with no enabled object assigned returns at once with the
                // unassigned-widget warning.
                foreach (I4BWidget item in dev.Widgets.Where((I4BWidget x) => x.Enabled))
                {
                    if (!I4BObjects.Any((I4BObject x) => x.Enabled && x.DevIdx == dev.Index && x.WidgetIdx == item.Index))
                    {
                        warningMessage = string.Format(Resources.message_devUnassignedWidgets, dev.Name);
                        showWarning = true;
                        return true;
                    }
                }
            }
            showWarning = !string.IsNullOrEmpty(warningMessage);
            return true;
        }

        /// <summary>
        /// Renumbers every object to its zero-based list position, storing copies so both ids
        /// change together.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < I4BObjects.Count; i++)
            {
                I4BObject i4BObject = new I4BObject(I4BObjects[i]);
                i4BObject.ConfigID = (short)i;
                i4BObject.ExternalID = (short)i;
                I4BObjects[i] = i4BObject;
            }
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Shifts ids of objects after position offset by increment, which may be negative.
        /// Example: offset 3, increment 1 raises the ids at positions 4 onward by one.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < _I4BObjects.Count; i++)
            {
                int num = _I4BObjects[i].ConfigID + increment;
                I4BObject i4BObject = new I4BObject(_I4BObjects[i]);
                i4BObject.ConfigID = (short)num;
                i4BObject.ExternalID = (short)num;
                _I4BObjects[i] = i4BObject;
            }
        }

        /// <summary>
        /// Serialises server name, hub prefix, devices, widgets, enum texts and unit texts as child
        /// nodes under the protocol tag. It needs the enabled lists and text lists built
        /// beforehand; any exception is logged and gives a null node, false and a generic message.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                internalNode = new XblNode(20u, 0u, null, true);
                byte[] data = XBLParser.ConvertStringToByteArrayNull(_serverName, 255, 255);
                XblNode item = new XblNode(1u, (uint)data.Length, data, false);
                internalNode.Items.Add(item);
                byte[] data2 = XBLParser.ConvertStringToByteArrayNull(HubPrefix, 255, 255);
                XblNode item2 = new XblNode(6u, (uint)data2.Length, data2, false);
                internalNode.Items.Add(item2);
                // Device and widget nodes are left out when their lists are empty, which
                // CheckIntegrityXBL accepts; the text nodes are always added.
                XblNode item3 = CreateDevicesXBLNode();
                if (item3 != null)
                {
                    internalNode.Items.Add(item3);
                }
                XblNode item4 = CreateWidgetsXBLNode();
                if (item4 != null)
                {
                    internalNode.Items.Add(item4);
                }
                XblNode item5 = CreateEnumTextXBLNode();
                if (item5 != null)
                {
                    internalNode.Items.Add(item5);
                }
                XblNode item6 = CreateUnitsTextsXBLNode();
                if (item6 != null)
                {
                    internalNode.Items.Add(item6);
                }
                // Lengths and data of the parent are updated after all children are added so they
                // include every child.
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                internalNode = null;
                messageError = QuameTix.Properties.Resources.error_createInternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Each entry holds the device name, a 4-byte range, and the GUID bytes. FirstIndex goes in
        /// bytes 0–1 and LastIndex in bytes 2–3, each cast to ushort and passed through
        /// XBLParser.ReverseBytes; a range of -1 becomes 65535. Returns null when the array holds
        /// no entries.
        /// </summary>
        private XblNode CreateDevicesXBLNode()
        {
            XblNode xblNode = new XblNode(2u, 0u, null, true);
            XblArray xblArray = new XblArray(1u, 0u, null, true, _enabledDevices.Count);
            for (int i = 0; i < _enabledDevices.Count; i++)
            {
                xblArray.Items[i] = new List<XblElement>();
                byte[] data = XBLParser.ConvertStringToByteArrayNull(_enabledDevices[i].Name, 255, 255);
                XblNode item = new XblNode(1u, (uint)data.Length, data, false);
                xblArray.Items[i].Add(item);
                byte[] array = new byte[4];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)_enabledDevices[i].FirstIndex)), 0, array, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)_enabledDevices[i].LastIndex)), 0, array, 2, 2);
                XblNode item2 = new XblNode(2u, (uint)array.Length, array, false);
                xblArray.Items[i].Add(item2);
                byte[] data2 = TypeUtils.ConvertGuidToByteArray(_enabledDevices[i].UniqueId);
                XblNode item3 = new XblNode(4u, (uint)data2.Length, data2, false);
                xblArray.Items[i].Add(item3);
                XBLParser.UpdateArrayLenghtAndData(ref xblArray, i);
            }
            if (xblArray.Items.Length == 0)
            {
                return null;
            }
            xblNode.Items.Add(xblArray);
            return xblNode;
        }

        /// <summary>
        /// Drops filter and operation references whose index is beyond the last available
        /// conversion. Example: with three filters, any index 3 or higher is removed. Loops run
        /// backwards so RemoveAt does not shift entries not yet checked.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < I4BObjects.Count; i++)
            {
                I4BObject i4BObject = new I4BObject(I4BObjects[i]);
                for (int num = i4BObject.FilterIDs.Count; num > 0; num--)
                {
                    if (i4BObject.FilterIDs[num - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        i4BObject.FilterIDs.RemoveAt(num - 1);
                    }
                }
                for (int num2 = i4BObject.OperationIDs.Count; num2 > 0; num2--)
                {
                    if (i4BObject.OperationIDs[num2 - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        i4BObject.OperationIDs.RemoveAt(num2 - 1);
                    }
                }
                I4BObjects[i] = i4BObject;
            }
        }

        /// <summary>
        /// Each enabled widget supplies its own item list given its flattened position; returns
        /// null when there are no entries.
        /// </summary>
        private XblNode CreateWidgetsXBLNode()
        {
            XblNode xblNode = new XblNode(3u, 0u, null, true);
            XblArray xblArray = new XblArray(1u, 0u, null, true, _enabledWidgets.Count);
            for (int i = 0; i < _enabledWidgets.Count; i++)
            {
                xblArray.Items[i] = _enabledWidgets[i].ToXBLItemList(i);
                XBLParser.UpdateArrayLenghtAndData(ref xblArray, i);
            }
            if (xblArray.Items.Length == 0)
            {
                return null;
            }
            xblNode.Items.Add(xblArray);
            return xblNode;
        }

        /// <summary>
        /// Joins the texts, each ending with a NUL, and UTF-8 encodes them: "On" and "Off" give
        /// "On\0Off\0", 7 bytes. _enumTexts must be built by MountWidgetTextsLists first; an empty
        /// list gives zero-length data.
        /// </summary>
        private XblNode CreateEnumTextXBLNode()
        {
            string text = "";
            foreach (string enumText in _enumTexts)
            {
                text = text + enumText + "\0";
            }
            int num = System.Text.Encoding.UTF8.GetBytes(text).Length;
            byte[] array = new byte[num];
            Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(text), 0, array, 0, num);
            return new XblNode(4u, (uint)array.Length, array, false);
        }

        /// <summary>
        /// Same layout as the enum texts, using the unit codes.
        /// </summary>
        private XblNode CreateUnitsTextsXBLNode()
        {
            string text = "";
            foreach (string unitText in _unitTexts)
            {
                text = text + unitText + "\0";
            }
            int num = System.Text.Encoding.UTF8.GetBytes(text).Length;
            byte[] array = new byte[num];
            Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(text), 0, array, 0, num);
            return new XblNode(5u, (uint)array.Length, array, false);
        }

        /// <summary>
        /// Removes a device and closes the gap in the Index of later devices; object indexes are
        /// not changed here, that is done by AdaptObjectsAfterChangesDevice with a null new device.
        /// </summary>
        internal void DeleteDevice(int devIdx)
        {
            if (devIdx < _devices.Count)
            {
                _devices.RemoveAt(devIdx);
                for (int i = 0; i < _devices.Count; i++)
                {
                    if (_devices[i].Index > devIdx)
                    {
                        _devices[i].Index--;
                    }
                }
            }
            else
            {
                SessionLog.WriteError("Unable to remove device. Index out of range");
            }
        }

        /// <summary>
        /// A null newWidget means the widget was removed: objects on it lose widget, RW mode and
        /// bit, and objects on later widgets of the same device shift down by one. Otherwise
        /// objects on that widget are updated from the old and new widget.
        /// </summary>
        internal void AdaptObjectsAfterChangesWidget(I4BWidget newWidget, I4BWidget oldWidget, int devIdx, int widgIdx)
        {
            if (newWidget == null)
            {
                for (int i = 0; i < _I4BObjects.Count; i++)
                {
                    if (_I4BObjects[i].DevIdx == devIdx)
                    {
                        if (_I4BObjects[i].WidgetIdx == widgIdx)
                        {
                            _I4BObjects[i].WidgetIdx = -1;
                            _I4BObjects[i].RWMode = I4BObjectRWMode.NOT_DEFINED;
                            _I4BObjects[i].BitIdx = -1;
                        }
                        else if (_I4BObjects[i].WidgetIdx > widgIdx)
                        {
                            _I4BObjects[i].WidgetIdx--;
                        }
                    }
                }
                return;
            }
            for (int j = 0; j < _I4BObjects.Count; j++)
            {
                if (_I4BObjects[j].DevIdx == devIdx && _I4BObjects[j].WidgetIdx == widgIdx)
                {
                    _I4BObjects[j].ModifyFromNewWidget(newWidget, oldWidget);
                }
            }
        }

        /// <summary>
        /// A null newDevice means removal: objects on it lose device, widget, RW mode and bit, and
        /// objects on later devices shift down by one to match DeleteDevice.
        /// </summary>
        internal void AdaptObjectsAfterChangesDevice(I4BDevice newDevice, I4BDevice oldDevice, int devIdx)
        {
            if (newDevice == null)
            {
                for (int i = 0; i < _I4BObjects.Count; i++)
                {
                    if (_I4BObjects[i].DevIdx == devIdx)
                    {
                        if (_I4BObjects[i].DevIdx == devIdx)
                        {
                            _I4BObjects[i].DevIdx = -1;
                            _I4BObjects[i].WidgetIdx = -1;
                            _I4BObjects[i].RWMode = I4BObjectRWMode.NOT_DEFINED;
                            _I4BObjects[i].BitIdx = -1;
                        }
                    }
                    else if (_I4BObjects[i].DevIdx > devIdx)
                    {
                        _I4BObjects[i].DevIdx--;
                    }
                }
            }
        }

        internal void UpdateI4BParametersFromXBL(XblNode mbsXBL)
        {
        }

        /// <summary>
        /// Flattens the devices and widgets used by _enabledI4BObjects into the enabled lists and
        /// replaces _enabledI4BObjects with remapped copies. Both enabled lists must exist and are
        /// appended to. Objects on devices without widgets, on disabled widgets or with no device
        /// are dropped. The sort steps and text tables follow.
        /// </summary>
        internal void CreateEnabledDevicesWidgetsList()
        {
            List<I4BObject> list = new List<I4BObject>();
            for (int i = 0; i < _devices.Count; i++)
            {
                if (_devices[i].Widgets.Count > 0)
                {
                    I4BDevice i4BDevice = new I4BDevice(_devices[i]);
                    // Captured before the Add, so it is the position the device copy is about to
                    // take.
                    int count = _enabledDevices.Count;
                    bool flag = false;
                    for (int j = 0; j < _enabledI4BObjects.Count; j++)
                    {
                        if (_enabledI4BObjects[j].DevIdx == i)
                        {
                            flag = true;
                        }
                    }
                    if (flag)
                    {
                        _enabledDevices.Add(i4BDevice);
                        int num = -1;
                        int num2 = -1;
                        for (int k = 0; k < i4BDevice.Widgets.Count; k++)
                        {
                            if (!i4BDevice.Widgets[k].Enabled)
                            {
                                continue;
                            }
                            I4BWidget item = new I4BWidget(i4BDevice.Widgets[k]);
                            bool flag2 = false;
                            for (int l = 0; l < _enabledI4BObjects.Count; l++)
                            {
                                if (_enabledI4BObjects[l].DevIdx == i && _enabledI4BObjects[l].WidgetIdx == k)
                                {
                                    flag2 = true;
                                    // The object copy points at the widget about to be added,
                                    // whose position is the current count.
                                    list.Add(new I4BObject(_enabledI4BObjects[l])
                                    {
                                        WidgetIdx = _enabledWidgets.Count,
                                        DevIdx = count
                                    });
                                }
                            }
                            if (flag2)
                            {
                                if (num == -1)
                                {
                                    num = _enabledWidgets.Count;
                                }
                                num2 = _enabledWidgets.Count;
                                _enabledWidgets.Add(item);
                            }
                        }
                        // The device copy is already in _enabledDevices, so setting these here
                        // changes the listed instance. If no widget is added, both stay -1.
                        // Example: with 3 widgets already flattened and two widgets added here,
                        // FirstIndex is 3 and LastIndex is 4.
                        i4BDevice.FirstIndex = num;
                        i4BDevice.LastIndex = num2;
                    }
                }
            }
            _enabledI4BObjects = list;
            SortEnabledDevicesArray();
            SortEnabledWidgetsArray();
            MountWidgetTextsLists();
        }

        /// <summary>
        /// Reorders enabled devices by UniqueId and remaps each object's DevIdx to its device's new
        /// position. The dictionary keeps the first old index seen per device GUID.
        /// </summary>
        private void SortEnabledDevicesArray()
        {
            var dict = new Dictionary<string, int>();
            foreach (I4BObject enabledI4BObject in EnabledI4BObjects)
            {
                if (enabledI4BObject.DevIdx != -1)
                {
                    string key = EnabledDevices[enabledI4BObject.DevIdx].UniqueId.ToString();
                    if (!dict.ContainsKey(key))
                    {
                        dict.Add(key, enabledI4BObject.DevIdx);
                    }
                }
            }
            EnabledDevices = EnabledDevices.OrderBy((I4BDevice x) => x.UniqueId).ToList();
            var moved = new List<I4BObject>();
            for (int i = 0; i < dict.Values.Count; i++)
            {
                // The moved list ensures an object is remapped only once; without it, an object
                // already given a new index equal to another entry's old index would be moved
                // again.
                foreach (I4BObject item in EnabledI4BObjects.Where((I4BObject x) => x.DevIdx == dict.ElementAt(i).Value && !moved.Contains(x)))
                {
                    int devIdx = EnabledDevices.FindIndex((I4BDevice x) => x.UniqueId.ToString() == dict.ElementAt(i).Key);
                    item.DevIdx = devIdx;
                    moved.Add(item);
                }
            }
        }

        /// <summary>
        /// Tags each enabled widget with its device's new position, using the FirstIndex to
        /// LastIndex ranges set before the widgets are reordered, then sorts by device and UniqueId
        /// and remaps object WidgetIdx values.
        /// </summary>
        private void SortEnabledWidgetsArray()
        {
            var dict = new Dictionary<string, int>();
            foreach (I4BWidget enabledWidget in EnabledWidgets)
            {
                // Reset first so a widget outside every device range keeps -1.
                enabledWidget.DevIndex = -1;
            }
            foreach (I4BObject enabledI4BObject in EnabledI4BObjects)
            {
                if (enabledI4BObject.WidgetIdx != -1)
                {
                    string key = EnabledWidgets[enabledI4BObject.WidgetIdx].UniqueId.ToString();
                    if (!dict.ContainsKey(key))
                    {
                        dict.Add(key, enabledI4BObject.WidgetIdx);
                    }
                }
            }
            for (int num = 0; num < EnabledDevices.Count; num++)
            {
                foreach (I4BWidget item in EnabledWidgets.Where((I4BWidget x) => EnabledWidgets.IndexOf(x) >= EnabledDevices[num].FirstIndex && EnabledWidgets.IndexOf(x) <= EnabledDevices[num].LastIndex))
                {
                    item.DevIndex = num;
                }
            }
            EnabledWidgets = EnabledWidgets.OrderBy((I4BWidget x) => x.DevIndex).ThenBy((I4BWidget x) => x.UniqueId).ToList();
            var list = new List<int>();
            for (int num2 = 0; num2 < dict.Values.Count; num2++)
            {
                foreach (I4BObject item2 in EnabledI4BObjects.Where((I4BObject x) => x.WidgetIdx == dict.ElementAt(num2).Value))
                {
                    // ConfigID is recorded so each object is remapped once, as with the moved list
                    // for devices.
                    if (!list.Contains(item2.ConfigID))
                    {
                        int widgetIdx = EnabledWidgets.FindIndex((I4BWidget x) => x.UniqueId.ToString() == dict.ElementAt(num2).Key);
                        item2.WidgetIdx = widgetIdx;
                        list.Add(item2.ConfigID);
                    }
                }
            }
            // Ranges are recomputed after sorting; a device with no widgets gets -1 for both.
            foreach (I4BDevice dev in EnabledDevices)
            {
                dev.FirstIndex = EnabledWidgets.FindIndex((I4BWidget x) => x.DevIndex == EnabledDevices.IndexOf(dev));
                dev.LastIndex = EnabledWidgets.FindLastIndex((I4BWidget x) => x.DevIndex == EnabledDevices.IndexOf(dev));
            }
        }

        /// <summary>
        /// Replaces both text lists and stores in each enabled widget the index that
        /// TypeUtils.AddStringToListWithIndex returns for its texts. Widget types other than
        /// binary, enumeration and analog add no text.
        /// </summary>
        private void MountWidgetTextsLists()
        {
            _unitTexts = new List<string>();
            _enumTexts = new List<string>();
            foreach (I4BWidget enabledWidget in _enabledWidgets)
            {
                switch (enabledWidget.Type)
                {
                    case I4BWidgetType.BINARY:
                        enabledWidget.BinaryConfig.NoSignalTextIdx = TypeUtils.AddStringToListWithIndex(enabledWidget.BinaryConfig.NoSignalText, _enumTexts);
                        for (int k = 0; k < enabledWidget.BinaryConfig.BinaryItemList.Count; k++)
                        {
                            // The item is read into a local, updated and written back; if the item
                            // type is a struct, skipping the write-back would lose the index.
                            BinaryItem binaryItem = enabledWidget.BinaryConfig.BinaryItemList[k];
                            binaryItem.TextIndex = TypeUtils.AddStringToListWithIndex(binaryItem.Text, _enumTexts);
                            enabledWidget.BinaryConfig.BinaryItemList[k] = binaryItem;
                        }
                        break;
                    case I4BWidgetType.ENUMERATION:
                        enabledWidget.EnumConfig.NoSignalTextIdx = TypeUtils.AddStringToListWithIndex(enabledWidget.EnumConfig.NoSignalText, _enumTexts);
                        for (int j = 0; j < enabledWidget.EnumConfig.EnumItemList.Count; j++)
                        {
                            EnumItem enumItem = enabledWidget.EnumConfig.EnumItemList[j];
                            enumItem.TextIndex = TypeUtils.AddStringToListWithIndex(enumItem.Text, _enumTexts);
                            enabledWidget.EnumConfig.EnumItemList[j] = enumItem;
                        }
                        break;
                    case I4BWidgetType.ANALOG:
                        enabledWidget.AnalogConfig.UnitsTextIdx = TypeUtils.AddStringToListWithIndex(enabledWidget.AnalogConfig.Units.Code, _unitTexts);
                        break;
                }
            }
        }

        /// <summary>
        /// For each enabled widget, control objects pointing at it decide its ids: one object gives
        /// its ExternalID and ConversionID; several get a link-table collection whose returned id
        /// the widget uses, with conversion 255; none gives -1 and 255. ConversionID values come
        /// from CreateConversionsTable.
        /// </summary>
        internal void MountWidgetsExternalIDs(LinkTable linkTable)
        {
            for (int i = 0; i < EnabledWidgets.Count; i++)
            {
                List<I4BObject> list = EnabledI4BObjects.Where((I4BObject x) => x.IsControl && x.WidgetIdx == i).ToList();
                if (list.Count == 1)
                {
                    EnabledWidgets[i].ExternalID = list[0].ExternalID;
                    EnabledWidgets[i].ConversionID = list[0].ConversionID;
                }
                else if (list.Count > 1)
                {
                    List<int> list2 = new List<int>();
                    List<int> list3 = new List<int>();
                    foreach (I4BObject item in list)
                    {
                        list2.Add(item.ExternalID);
                        list3.Add(item.ConversionID);
                    }
                    int num = linkTable.CreateLinkTableCollection(1, list2, list3);
                    EnabledWidgets[i].ExternalID = num;
                    EnabledWidgets[i].ConversionID = byte.MaxValue;
                    EnabledWidgets[i].UseLinkTable = true;
                }
                else
                {
                    EnabledWidgets[i].ExternalID = -1;
                    EnabledWidgets[i].ConversionID = byte.MaxValue;
                }
            }
        }

        /// <summary>
        /// Only read-only objects refuse writes; every other mode, including NOT_DEFINED, allows
        /// them.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (_I4BObjects[index].RWMode == I4BObjectRWMode.READ)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the id, description, device and widget columns shifted by offset, the position of
        /// these columns in the shared grid.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_CONFIGID + offset);
            visibleCols.Add(_COL_DESCRIPTION + offset);
            visibleCols.Add(_COL_DEVICE + offset);
            visibleCols.Add(_COL_WIDGET + offset);
        }

        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Pushes server name, hub prefix, full device list and the communication object into the
        /// given form.
        /// </summary>
        public void LoadFormOptions(frmInternalI4B internalForm, SelroTor.V6CommObject mComm)
        {
            internalForm.InitializeServer(_serverName, HubPrefix);
            internalForm.InitializeDevices(_devices);
            internalForm.InitializeComms(mComm);
        }

        /// <summary>
        /// Only the config id column sorts numerically.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_CONFIGID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// errorMessage is set to the generic text even when the value passes. Values are cast to
        /// string except in the enabled column. Device and widget checks reset the shared indexes
        /// first so a failed lookup leaves -1 for the later columns of the row; columns not listed
        /// pass.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;
            switch (columnIndex)
            {
                case _COL_CONFIGID:
                    {
                        if (!TypeUtils.CheckUInt16((string)value, out ushort _))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_ENABLED:
                    {
                        List<Type> types = new List<Type>
                        {
                            typeof(string),
                            typeof(bool)
                        };
                        if (!TypeUtils.CheckBoolean(value, out bool _, types))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_DEVICE:
                    {
                        actualDeviceIdx = -1;
                        if (!CheckDeviceFromString((string)value))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_WIDGET:
                    {
                        actualWidgetIdx = -1;
                        if (!CheckWidgetFromString((string)value))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_RW:
                    {
                        // The RW text must be a known mode and, in import mode, also allowed by
                        // the selected widget.
                        if (!JalvirixI4B.GetRWModeFromRWString((string)value).HasValue || !CheckRWFromString((string)value))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_BIT:
                    {
                        if (!CheckBitFromString((string)value))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
            }
            error = RowValidation.OK;
            return true;
        }

        /// <summary>
        /// "-" always passes. Outside import mode any text passes; in import mode the name must
        /// match a device, whose Index is stored for the following checks. Exceptions are logged
        /// and fail the check.
        /// </summary>
        internal bool CheckDeviceFromString(string value)
        {
            try
            {
                if (value == "-")
                {
                    return true;
                }
                if (excelProcess)
                {
                    if (I4BDevices.Any() && I4BDevices.Exists((I4BDevice x) => x.Name == value))
                    {
                        actualDeviceIdx = I4BDevices.Find((I4BDevice x) => x.Name == value).Index;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// In import mode the widget must exist on the device found by the device check; its list
        /// position is stored. A failed or "-" device check leaves -1, so any named widget then
        /// fails.
        /// </summary>
        internal bool CheckWidgetFromString(string value)
        {
            try
            {
                if (value == "-")
                {
                    return true;
                }
                if (excelProcess)
                {
                    if (actualDeviceIdx != -1 && I4BDevices.Find((I4BDevice x) => x.Index == actualDeviceIdx).Widgets.Exists((I4BWidget x) => x.Name == value))
                    {
                        actualWidgetIdx = I4BDevices.Find((I4BDevice x) => x.Index == actualDeviceIdx).Widgets.FindIndex((I4BWidget x) => x.Name == value);
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// In import mode "-" passes; otherwise the text must suit the widget's RW mode: "Read",
        /// "Write", "Read/Write", or either of "Read" and "Write" for READ_AND_WRITE. Without a
        /// device and widget it fails. The device list is indexed by the stored Index value.
        /// </summary>
        internal bool CheckRWFromString(string value)
        {
            try
            {
                if (excelProcess)
                {
                    if (value == "-")
                    {
                        return true;
                    }
                    if (actualDeviceIdx != -1 && actualWidgetIdx != -1)
                    {
                        switch (I4BDevices[actualDeviceIdx].Widgets[actualWidgetIdx].RWMode)
                        {
                            case I4BWidgetRWMode.READ:
                                return value == "Read";
                            case I4BWidgetRWMode.WRITE:
                                return value == "Write";
                            case I4BWidgetRWMode.READWRITE:
                                return value == "Read/Write";
                            case I4BWidgetRWMode.READ_AND_WRITE:
                                if (!(value == "Read"))
                                {
                                    return value == "Write";
                                }
                                return true;
                            default:
                                return true;
                        }
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// The pattern is enforced in both modes: "B0" to "B7" pass, "B8" and "b1" fail. In import
        /// mode the widget must be binary and the bit must be below the item count minus one: with
        /// 5 items, B0 to B3 pass and B4 fails.
        /// </summary>
        internal bool CheckBitFromString(string value)
        {
            try
            {
                if (value == "-")
                {
                    return true;
                }
                var regex = new Regex("^B[0-7]$");
                if (!regex.IsMatch(value))
                {
                    return false;
                }
                if (excelProcess)
                {
                    if (actualDeviceIdx != -1 && actualWidgetIdx != -1 && I4BDevices[actualDeviceIdx].Widgets[actualWidgetIdx].Type == I4BWidgetType.BINARY)
                    {
                        int num = int.Parse(value.Substring(1, 1));
                        int num2 = I4BDevices[actualDeviceIdx].Widgets[actualWidgetIdx].BinaryConfig.BinaryItemList.Count() - 1;
                        if (num < num2 && num >= 0)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Moves a device and renumbers every device's Index to its position, then remaps objects.
        /// Objects on the moved device are collected with ToList before the shift so they are not
        /// confused with shifted ones. Example: 1 to 3 moves objects on 2 and 3 to 1 and 2, and
        /// objects on 1 to 3; equal indexes change no object.
        /// </summary>
        internal void ChangeDeviceIndex(int oldIndex, int newIndex)
        {
            I4BDevice item = new I4BDevice(_devices[oldIndex]);
            _devices.RemoveAt(oldIndex);
            _devices.Insert(newIndex, item);
            for (int i = 0; i < _devices.Count; i++)
            {
                _devices[i].Index = i;
            }
            if (newIndex > oldIndex)
            {
                List<I4BObject> list = I4BObjects.Where((I4BObject x) => x.DevIdx == oldIndex).ToList();
                foreach (I4BObject item2 in I4BObjects.Where((I4BObject x) => x.DevIdx <= newIndex && x.DevIdx > oldIndex))
                {
                    item2.DevIdx--;
                }
                {
                    foreach (I4BObject item3 in list)
                    {
                        item3.DevIdx = newIndex;
                    }
                    return;
                }
            }
            // Reached only when not moving down; equal indexes need no object changes.
            if (newIndex >= oldIndex)
            {
                return;
            }
            List<I4BObject> list2 = I4BObjects.Where((I4BObject x) => x.DevIdx == oldIndex).ToList();
            foreach (I4BObject item4 in I4BObjects.Where((I4BObject x) => x.DevIdx >= newIndex && x.DevIdx < oldIndex))
            {
                item4.DevIdx++;
            }
            foreach (I4BObject item5 in list2)
            {
                item5.DevIdx = newIndex;
            }
        }

        /// <summary>
        /// Moves a widget within one device, fixing the Index of widgets between the two positions
        /// and then object WidgetIdx values on that device. Example: 0 to 2 makes widgets at 1 and
        /// 2 become 0 and 1, and the moved one 2. Objects on the old position are collected before
        /// the shift.
        /// </summary>
        internal void ChangeWidgetIndex(int oldIndex, int newIndex, int deviceIndex)
        {
            I4BWidget i4BWidget = new I4BWidget(_devices[deviceIndex].Widgets[oldIndex]);
            i4BWidget.Index = newIndex;
            _devices[deviceIndex].Widgets.RemoveAt(oldIndex);
            if (newIndex > oldIndex)
            {
                foreach (I4BWidget item in _devices[deviceIndex].Widgets.Where((I4BWidget x) => x.Index <= newIndex && x.Index > oldIndex))
                {
                    item.Index--;
                }
            }
            else
            {
                foreach (I4BWidget item2 in _devices[deviceIndex].Widgets.Where((I4BWidget x) => x.Index >= newIndex && x.Index < oldIndex))
                {
                    item2.Index++;
                }
            }
            _devices[deviceIndex].Widgets.Insert(newIndex, i4BWidget);
            if (newIndex > oldIndex)
            {
                List<I4BObject> list = I4BObjects.Where((I4BObject x) => x.DevIdx == deviceIndex && x.WidgetIdx == oldIndex).ToList();
                foreach (I4BObject item3 in I4BObjects.Where((I4BObject x) => x.DevIdx == deviceIndex && x.WidgetIdx <= newIndex && x.WidgetIdx > oldIndex))
                {
                    item3.WidgetIdx--;
                }
                foreach (I4BObject item4 in list)
                {
                    item4.WidgetIdx = newIndex;
                }
            }
            else if (newIndex < oldIndex)
            {
                List<I4BObject> list2 = I4BObjects.Where((I4BObject x) => x.DevIdx == deviceIndex && x.WidgetIdx == oldIndex).ToList();
                foreach (I4BObject item5 in I4BObjects.Where((I4BObject x) => x.DevIdx == deviceIndex && x.WidgetIdx >= newIndex && x.WidgetIdx < oldIndex))
                {
                    item5.WidgetIdx++;
                }
                {
                    foreach (I4BObject item6 in list2)
                    {
                        item6.WidgetIdx = newIndex;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Call before validating imported rows and FinalizeComponentsToValidate afterwards, so
        /// grid edits keep the lenient checks.
        /// </summary>
        internal void InitializeComponentsToValidate()
        {
            excelProcess = true;
        }

        internal void FinalizeComponentsToValidate()
        {
            excelProcess = false;
        }

        /// <summary>
        /// Appends an object; a conversionID other than -1 becomes its single operation entry.
        /// ConversionID itself starts at -1 until CreateConversionsTable sets it.
        /// </summary>
        public void CreateI4BObject(int idxConfig, int idxExternal, string description = "", bool enabled = true, int deviceIndex = -1, int widgetIndex = -1, int bitIndex = -1, bool isFixed = false, bool isVirtual = false, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false)
        {
            I4BObject item = new I4BObject
            {
                Description = description,
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                Enabled = enabled,
                DevIdx = deviceIndex,
                WidgetIdx = widgetIndex,
                BitIdx = bitIndex,
                OperationIDs = new List<ConversionId>(),
                FilterIDs = new List<ConversionId>()
            };
            if (conversionID != -1)
            {
                ConversionId item2 = new ConversionId
                {
                    ConversionIndex = (short)conversionID,
                    IsInverted = conversionInverted
                };
                item.OperationIDs.Add(item2);
            }
            item.ConversionID = -1;
            item.Fixed = isFixed;
            item.Virtual = isVirtual;
            item.General = isGeneral;
            _I4BObjects.Add(item);
        }

        internal void UpdateServerName(string newServerName)
        {
            _serverName = newServerName;
        }

        internal void UpdateHubPrefix(string newHubPrefix)
        {
            HubPrefix = newHubPrefix;
        }

        /// <summary>
        /// Strips up to two trailing line-break characters, so "...\r\n" loses both. Parsing uses
        /// the enabled lists, so they must be built first; on failure id and value are set to -1.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id)
        {
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }
            if (!JalvirixI4B.ParseCOV(line, ref id, ref value, _enabledI4BObjects, _enabledWidgets))
            {
                id = -1;
                value = -1.0;
            }
        }

        /// <summary>
        /// Looks up the object as exported and builds the value line for its enabled widget; an
        /// invalid widget index is logged and gives "". The fixed prefix is added only to a
        /// non-empty line.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID)
        {
            string text;
            I4BObject sortedObject = GetSortedObject(objConfigID);
            if (sortedObject.WidgetIdx != -1 && sortedObject.WidgetIdx < _enabledWidgets.Count)
            {
                text = JalvirixI4B.CreateSignalViewerLineNoPrefix(sortedObject, _enabledWidgets[sortedObject.WidgetIdx], value);
            }
            else
            {
                SessionLog.WriteError("Invalid Widget index in CreateInternalUpdateValueLine");
                text = "";
            }
            if (text == "")
            {
                return "";
            }
            text = "0KL:" + text;
            return text;
        }

        /// <summary>
        /// The id is written in uppercase hex padded to 8 digits: 0x1A2B becomes "00001A2B" and the
        /// line "0KL:00001A2B?". An invalid widget index is logged and gives "".
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID)
        {
            I4BObject sortedObject = GetSortedObject(objConfigID);
            string text;
            if (sortedObject.WidgetIdx != -1 && sortedObject.WidgetIdx < _enabledWidgets.Count)
            {
                string text2 = JalvirixI4B.ConstructI4BExternalID(sortedObject, _enabledWidgets[sortedObject.WidgetIdx]).ToString("X");
                text2 = text2.PadLeft(8, '0');
                text = "0KL:" + text2 + "?";
            }
            else
            {
                SessionLog.WriteError("Invalid Widget index in CreateInternalAskValueLine");
                text = "";
            }
            return text;
        }

        /// <summary>
        /// Builds an object from an imported row whose columns start at offsetColumn. The device
        /// and widget lookups here do not return -1 for unknown names and throw instead, so rows
        /// are checked with CheckThisExcelRow first.
        /// </summary>
        internal I4BObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            var i4BObject = new I4BObject();
            i4BObject.ConfigID = (short)offsetCfgId;
            i4BObject.ExternalID = i4BObject.ConfigID;
            i4BObject.Description = row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString();
            i4BObject.DevIdx = GetDeviceIndexFromDeviceString(row.Cells[_COL_DEVICE + offsetColumn].Value.ToString());
            i4BObject.WidgetIdx = GetWidgetFromWidgetName(row.Cells[_COL_WIDGET + offsetColumn].Value.ToString(), i4BObject.DevIdx);
            i4BObject.RWMode = GetRWModeFromRWString(row.Cells[_COL_RW + offsetColumn].Value.ToString(), i4BObject.DevIdx, i4BObject.WidgetIdx);
            i4BObject.BitIdx = GetBitIdxFromBitText(row.Cells[_COL_BIT + offsetColumn].Value.ToString(), i4BObject.DevIdx, i4BObject.WidgetIdx);
            i4BObject.Enabled = Convert.ToBoolean(row.Cells[_COL_ENABLED + offsetColumn].Value);
            // Filters and operations are both parsed from the second-to-last cell, told apart by
            // the second flag.
            i4BObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            i4BObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, row.Cells[row.Cells.Count - 2].Value.ToString());
            i4BObject.ConversionID = 255;
            // Error rows are marked fixed and virtual; other rows are neither. No row is marked
            // general.
            if (isError)
            {
                i4BObject.Fixed = true;
                i4BObject.Virtual = true;
                i4BObject.General = false;
            }
            else
            {
                i4BObject.Fixed = false;
                i4BObject.Virtual = false;
                i4BObject.General = false;
            }
            return i4BObject;
        }

        /// <summary>
        /// The row must have exactly ColumnsCount cells. Cells are checked from column 0 upward,
        /// which is the order the shared device and widget indexes need; the first failure returns
        /// its result and column, success returns column -1.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;
            }
            for (int i = 0; i < ColumnsCount; i++)
            {
                errorColumn = i;
                string value = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, value, out errorMessage, out RowValidation error))
                {
                    return error;
                }
            }
            errorColumn = -1;
            return RowValidation.OK;
        }

        /// <summary>
        /// Only READ_AND_WRITE widgets take the mode from the text; for any other widget a text
        /// other than "-" gives the widget's default mode.
        /// </summary>
        private I4BObjectRWMode GetRWModeFromRWString(string rwString, int devIdx, int widgetIdx)
        {
            if (rwString != "-")
            {
                if (I4BDevices[devIdx].Widgets[widgetIdx].RWMode == I4BWidgetRWMode.READ_AND_WRITE)
                {
                    return rwString switch
                    {
                        "Write" => I4BObjectRWMode.WRITE,
                        "Read" => I4BObjectRWMode.READ,
                        _ => I4BObjectRWMode.NOT_DEFINED,
                    };
                }
                return JalvirixI4B.GetDefaultRWModeFromRWWidget(I4BDevices[devIdx].Widgets[widgetIdx].RWMode);
            }
            return I4BObjectRWMode.NOT_DEFINED;
        }

        /// <summary>
        /// Reads only the second character: "B5" gives 5. Non-binary widgets and "-" give -1.
        /// </summary>
        private int GetBitIdxFromBitText(string bitText, int devIdx, int widgetIdx)
        {
            if (bitText != "-")
            {
                if (I4BDevices[devIdx].Widgets[widgetIdx].Type == I4BWidgetType.BINARY)
                {
                    return int.Parse(bitText.Substring(1, 1));
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Finds the device by Index and returns the widget's list position, or -1 when the name is
        /// absent.
        /// </summary>
        private int GetWidgetFromWidgetName(string widgetName, int devIdx)
        {
            if (widgetName != "-")
            {
                return I4BDevices.Find((I4BDevice x) => x.Index == devIdx).Widgets.FindIndex((I4BWidget x) => x.Name == widgetName);
            }
            return -1;
        }

        /// <summary>
        /// Returns the Index of the device with that name.
        /// </summary>
        private int GetDeviceIndexFromDeviceString(string deviceName)
        {
            if (deviceName != "-")
            {
                return I4BDevices.Find((I4BDevice x) => x.Name == deviceName).Index;
            }
            return -1;
        }

        /// <summary>
        /// Prefers the enabled-list copy, whose indexes point into the enabled lists; otherwise
        /// falls back to _I4BObjects indexed by the config id, which matches positions as kept by
        /// ReorderIdxConfigs.
        /// </summary>
        private I4BObject GetSortedObject(int objConfigID)
        {
            if (_enabledI4BObjects.FindIndex((I4BObject x) => x.ConfigID == objConfigID) != -1)
            {
                return _enabledI4BObjects.Find((I4BObject x) => x.ConfigID == objConfigID);
            }
            return _I4BObjects[objConfigID];
        }

        /// <summary>
        /// Tags 1, 6, 4 and 5 must be present. Tags 2 and 3 may be absent, as CreateInternalXBLNode
        /// leaves them out for empty lists, but when present their arrays are checked.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 6))
            {
                return false;
            }
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 2) && !CheckVirtualDevicesInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 2)))
            {
                return false;
            }
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 3) && !CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 3)))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 4))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 5))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The first child must be an array with at least one entry, and every entry must contain
        /// tags 1, 2, 3, 5 and 9.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode signalsNode)
        {
            XblArray xblArray = (XblArray)signalsNode.Items[0];
            if (!xblArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < xblArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 1))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 2))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 3))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 5))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 9))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The array must be non-empty and every entry must contain tags 1, 2 and 4, matching the
        /// three items CreateDevicesXBLNode writes.
        /// </summary>
        private bool CheckVirtualDevicesInfoFromXBL(XblNode virutalDevicesNode)
        {
            XblArray xblArray = (XblArray)virutalDevicesNode.Items[0];
            if (!xblArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < xblArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 1))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 2))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(xblArray, i, 4))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Virtual objects never allow a shared conversion; others need the same RW mode as the
        /// first selected object.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (I4BObjects[objectIndex].Virtual)
            {
                return false;
            }
            var conversionObject = new ConversionObject(I4BObjects[firstObjectIndex]);
            var conversionObject2 = new ConversionObject(I4BObjects[objectIndex]);
            if (conversionObject.RwMode != conversionObject2.RwMode)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the enabled lists against the limits in the order objects, devices, widgets,
        /// reporting the first exceeded.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledI4BObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of STC objects exceeded";
                return false;
            }
            if (EnabledDevices.Count > MaxDevices)
            {
                messageError = "Maximum number of STC devices exceeded";
                return false;
            }
            if (EnabledWidgets.Count > MaxWidgets)
            {
                messageError = "Maximum number of STC widgets exceeded";
                return false;
            }
            messageError = "";
            return true;
        }
    }
}
