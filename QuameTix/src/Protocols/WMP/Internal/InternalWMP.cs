/*
 * Holds the settings and signal list of the WMP internal protocol and moves them between a
 * WinForms object grid, the project XML file, a binary XBL node tree and text lines used to read
 * and write live values. WmpObjects is the full signal list: the grid edits it through
 * SaveThisRow, MoveRowByOne, IncrementIdxConfig and ReorderIdxConfigs, and GetXMLProtocol and
 * ParseProtocolXML save and load it. EnabledWmpObjects and WmpEnabledDevices are only assigned
 * from outside through their properties. The conversion table, the XBL export and the value lines
 * all work on those two lists, so they must be set before any of these methods runs. The TCP port,
 * keep-alive and change-of-value flag are shared by the options form, the XML and the XBL node.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.WMP.Internal;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Xml;

namespace QuameTix.Protocols.WMP.Internal
{
    public class InternalWMP : InternalProtocol
    {
        #region ObjectsDataGridView
        /// <summary>
        /// Column indexes of the object grid, in the same order as the list returned by
        /// GetInternalCols; ExtractObjectInfoFromRow and GetVisibleColumns add an offset to them
        /// when the grid has extra leading columns.
        /// </summary>
        public const int _COL_CONFIGID = 0;
        public const int _COL_ENABLED = 1;
        public const int _COL_DESCRIPTION = 2;
        public const int _COL_AC_NUM = 3;
        public const int _COL_FUNCTION = 4;
        public const int _COL_VALUES = 5;
        public const int _COL_COMMANDS = 6;
        /// <summary>
        /// CheckThisExcelRow rejects a row whose cell count differs from this value, so it must
        /// match the number of columns built in InitializeDataColumns.
        /// </summary>
        public int ColumnsCount { get; set; } = 7;
        #endregion

        private const int MAX_ADDRESS_VALUE = 20000;

        private frmInternalWMP _myForm;

        //WMP variables
        private List<WmpObject> _wmpObjects;
        private List<WmpObject> _enabledWmpObjects;
        private List<WmpObject> _wmpObjectsForRestore;
        private List<WmpDevice> _enabledWmpDevices;
        /// <summary>
        /// A value of -1 makes CheckLicense skip its limit check; CheckObjectsAfterXblActions
        /// compares against it without that exception.
        /// </summary>
        private int _maxObjects = -1;

        /// <summary>
        /// Written to the XBL node as one byte (node 1), to XML as "True"/"False", and shown on the
        /// options form as the choice between the two update radio buttons.
        /// </summary>
        private bool _isUpdateCOV;
        /// <summary>
        /// Stored as int but written to XBL as ushort, so only 0 to 65535 survive the export
        /// unchanged.
        /// </summary>
        private int _tcpPort;
        private int _keepAlive;
        /// <summary>
        /// Chooses which VANEUD and VANELR values GetAllowedValues returns when the XBL node is
        /// built.
        /// </summary>
        private bool _isRt;

        public event EventHandler UpdateObjectInDataGridView;
        public event EventHandler AutoEnumRegistersHandler;

        //Conditional checks
        internal readonly bool CheckWMPParams = true; //True = enabled configuration in options form

        #region GetAndSetFunctionsProtocol
        public int COL_CONFIGID => _COL_CONFIGID;
        public int COL_ENABLED => _COL_ENABLED;
        public int COL_DESCRIPTION => _COL_DESCRIPTION;
        public int COL_AC_NUM => _COL_AC_NUM;
        public int COL_FUNCTION => _COL_FUNCTION;
        public int COL_VALUES => _COL_VALUES;
        public int COL_COMMANDS => _COL_COMMANDS;


        public int MaxObjects
        {
            get { return _maxObjects; }
            set { _maxObjects = value; }
        }

        public bool IsUpdateCOV
        {
            get
            {
                return _isUpdateCOV;
            }

            set
            {
                _isUpdateCOV = value;
            }
        }

        public int TcpPort
        {
            get
            {
                return _tcpPort;
            }

            set
            {
                _tcpPort = value;
            }
        }

        public int KeepAlive
        {
            get
            {
                return _keepAlive;
            }

            set
            {
                _keepAlive = value;
            }
        }

        public List<WmpObject> WmpObjects
        {
            get
            {
                return _wmpObjects;
            }

            set
            {
                _wmpObjects = value;
            }
        }
        /// <summary>
        /// Indexed by the conversion, XBL, license and value-line methods; this class never fills
        /// it, so it must be assigned before any of them is called.
        /// </summary>
        public List<WmpObject> EnabledWmpObjects
        {
            get
            {
                return _enabledWmpObjects;
            }

            set
            {
                _enabledWmpObjects = value;
            }
        }
        public List<WmpObject> WmpObjectsForRestore
        {
            get
            {
                return _wmpObjectsForRestore;
            }

            set
            {
                _wmpObjectsForRestore = value;
            }
        }
        /// <summary>
        /// Read only by CreateDevicesNode, which returns no node when this list is empty.
        /// </summary>
        public List<WmpDevice> WmpEnabledDevices
        {
            get
            {
                return _enabledWmpDevices;
            }

            set
            {
                _enabledWmpDevices = value;
            }
        }
        #endregion

        /// <summary>
        /// The form is created only when initializeForm is true. The grid columns are always built,
        /// so GetInternalCols never returns null entries. Without defaultParams the port,
        /// keep-alive and COV flag stay at 0/false until ParseProtocolXML, the setters or
        /// SetDefaultParams fill them.
        /// </summary>
        public InternalWMP(bool defaultParams = false, bool initializeForm = true, bool isRt = false)
        {
            if (initializeForm)
            {
                _myForm = new frmInternalWMP();
            }
            _wmpObjects = new List<WmpObject>();
            _isRt = isRt;

            InitializeDataColumns();

            if (defaultParams)
            {
                SetDefaultParams();
            }
        }

        public void SetDefaultParams()
        {
            // The keep-alive of 10 is the same fallback that ParseProtocolXML uses when the
            // KeepAlive attribute is missing.
            _isUpdateCOV = true;
            _tcpPort = 3310;
            _keepAlive = 10;
        }

        /// <summary>
        /// Builds a new form on every call and replaces _myForm. TopLevel false with Dock Fill lets
        /// the form be hosted inside another container, where it fills the space and scrolls.
        /// </summary>
        public override System.Windows.Forms.Form GetMyForm()
        {
            _myForm = new frmInternalWMP();
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = System.Windows.Forms.DockStyle.Fill;
            return _myForm;
        }

        #region DataGridView
        private readonly string _myTabName = "WMP";
        /// <summary>
        /// Used as the text prefix of the value lines built by CreateInternalUpdateValueLine and
        /// CreateInternalAskValueLine, after a leading "0".
        /// </summary>
        private readonly string _myPrefix = "WP";

        private System.Windows.Forms.DataGridViewColumn ch_configId;
        private System.Windows.Forms.DataGridViewColumn ch_active;
        private System.Windows.Forms.DataGridViewColumn ch_description;
        private System.Windows.Forms.DataGridViewColumn ch_acNum;
        private System.Windows.Forms.DataGridViewColumn ch_function;
        private System.Windows.Forms.DataGridViewColumn ch_values;
        private System.Windows.Forms.DataGridViewColumn ch_commands;

        public override List<System.Windows.Forms.DataGridViewColumn> GetInternalCols()
        {
            return new List<System.Windows.Forms.DataGridViewColumn>(){ch_configId,
                    ch_active, ch_description, ch_acNum, ch_function, ch_values, ch_commands};
        }

        /// <summary>
        /// Cargar las columnas del Protocolo interno para la tabla de objetos de salida
        /// </summary>
        public void InitializeDataColumns()
        {
            // One text cell template instance is shared by every text column, and one checkbox
            // template by the active column.
            System.Windows.Forms.DataGridViewCell cellTemplateObject = new System.Windows.Forms.DataGridViewTextBoxCell();
            System.Windows.Forms.DataGridViewCell cellTemplateCheckObject = new System.Windows.Forms.DataGridViewCheckBoxCell();

            //ConfigID
            this.ch_configId = new System.Windows.Forms.DataGridViewColumn();

            // Header Text
            this.ch_configId.Name = QuameTix.Properties.Resources.mbs_index;
            // The config id is shown but not edited here; CheckThisRow keeps that cell read-only
            // again for each row it checks.
            this.ch_configId.ReadOnly = true;
            this.ch_configId.Width = 25;
            // uint and automatic sort together with SortByNumber make this column order
            // numerically rather than as text.
            this.ch_configId.ValueType = typeof(uint);
            this.ch_configId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_configId.Visible = true;
            this.ch_configId.CellTemplate = cellTemplateObject;
            this.ch_configId.ToolTipText = QuameTix.Properties.Resources.mbs_indexTooltip;

            //Active
            this.ch_active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ch_active.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // Header Text
            this.ch_active.Name = QuameTix.Properties.Resources.bacnet_active;
            this.ch_active.ReadOnly = false;
            this.ch_active.Width = 50;
            this.ch_active.CellTemplate = cellTemplateCheckObject;
            this.ch_active.ToolTipText = QuameTix.Properties.Resources.bacnet_activeTooltip;

            //Description
            this.ch_description = new System.Windows.Forms.DataGridViewColumn();
            // Header Text
            this.ch_description.Name = QuameTix.Properties.Resources.mbs_description; ;
            this.ch_description.Width = 250;
            this.ch_description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_description.Visible = true;
            this.ch_description.CellTemplate = cellTemplateObject;
            this.ch_description.ToolTipText = QuameTix.Properties.Resources.mbs_descriptionTooltip;

            //AC Number
            this.ch_acNum = new System.Windows.Forms.DataGridViewColumn();
            // Header Text
            this.ch_acNum.Name = Properties.Resources.wmp_acNum;
            this.ch_acNum.Width = 55;
            this.ch_acNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_acNum.Visible = true;
            this.ch_acNum.CellTemplate = cellTemplateObject;
            this.ch_acNum.ToolTipText = Properties.Resources.wmp_acNumTooltip;

            //Complex specification
            this.ch_function = new System.Windows.Forms.DataGridViewColumn();
            // Header Text
            this.ch_function.Name = QuameTix.Properties.Resources.mbm_format;
            this.ch_function.Width = 100;
            this.ch_function.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_function.Visible = true;
            this.ch_function.CellTemplate = cellTemplateObject;
            this.ch_function.ToolTipText = Properties.Resources.wmp_functionTooltip;

            //Values
            this.ch_values = new System.Windows.Forms.DataGridViewColumn();
            // Header Text
            this.ch_values.Name = Properties.Resources.wmp_values;
            this.ch_values.Width = 170;
            this.ch_values.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_values.Visible = true;
            this.ch_values.CellTemplate = cellTemplateObject;
            this.ch_values.ToolTipText = Properties.Resources.wmp_valuesTooltip;

            //Commands
            this.ch_commands = new System.Windows.Forms.DataGridViewColumn();
            // Header Text
            this.ch_commands.Name = Properties.Resources.wmp_commands;
            this.ch_commands.Width = 100;
            this.ch_commands.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_commands.Visible = true;
            this.ch_commands.CellTemplate = cellTemplateObject;
            this.ch_commands.ToolTipText = Properties.Resources.wmp_commandsTooltip;
        }
        #endregion GridView

        /// <summary>
        /// Stamps each enabled object with the index of its conversion list. Objects with neither
        /// filters nor operations keep 255; the others get the index that
        /// JalvirixConversion.CreateConversionList returns after being handed the filter and
        /// operation lists and activeConversions.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters,
             List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledWmpObjects.Count; i++)
            {
                int conversionIndex = 255;
                if (EnabledWmpObjects[i].FilterIDs.Count > 0 || EnabledWmpObjects[i].OperationIDs.Count > 0)
                {
                    conversionIndex = JalvirixConversion.CreateConversionList(EnabledWmpObjects[i].FilterIDs,
                        EnabledWmpObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }

                //Update the conversion
                WmpObject tmp_obj = new WmpObject(EnabledWmpObjects[i]);
                // The index is narrowed to short; the list entry is replaced by a new WmpObject
                // built from the old one instead of being edited in place.
                tmp_obj.ConversionID = (short)conversionIndex;
                EnabledWmpObjects[i] = tmp_obj;
            }
        }

        /// <summary>
        /// Validates a pasted row column by column through CheckAllowedValue, passing -1 as the row
        /// index. It stops at the first bad column and reports that column in errorColumn; a wrong
        /// cell count fails at once with column 0. errorColumn is -1 only when every column passes.
        /// </summary>
        internal RowValidation CheckThisExcelRow(System.Windows.Forms.DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;
            }
            for (int col = 0; col < ColumnsCount; col++)
            {
                RowValidation error;
                errorColumn = col;
                // Every cell is turned into a string first, so CheckAllowedValue always receives
                // text here, including for the enabled column.
                string cellValue = tempRow.Cells[col].Value.ToString();
                if (!CheckAllowedValue(col, -1, cellValue, out errorMessage, out error))
                {
                    return error;
                }
            }
            errorColumn = -1;
            return RowValidation.OK;
        }

        #region XBLSection
        /// <summary>
        /// Builds the protocol node (tag 24) with children in a fixed order: tags 1 to 9 always,
        /// then tag 10 only if there are enabled devices. The node's length and data are computed
        /// once, after every child is added. Any exception is logged, the node comes back null and
        /// a resource error message is returned with false.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                internalNode = new XblNode(24u, 0, null, true);

                byte[] data = new byte[1];

                // One byte: 1 when change-of-value updating is on, 0 otherwise.
                data[0] = Convert.ToByte(_isUpdateCOV);
                XblNode tempNode = new XblNode(1u, sizeof(byte), data);
                internalNode.Items.Add(tempNode);

                data = new byte[2];
                // The port passes through XBLParser.ReverseBytes before its two bytes are taken,
                // unlike the range node (tag 9), which is written without it. For example, a port
                // of 70000 becomes 4464 after the ushort cast.
                byte[] source = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)_tcpPort));
                System.Buffer.BlockCopy(source, 0, data, 0, 2);
                tempNode = new XblNode(2u, (uint)data.Length, data);
                internalNode.Items.Add(tempNode);

                data = new byte[2];
                source = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)_keepAlive));
                System.Buffer.BlockCopy(source, 0, data, 0, 2);
                tempNode = new XblNode(3u, (uint)data.Length, data);
                internalNode.Items.Add(tempNode);

                // Tags 4 to 8 share one layout: byte 0 holds the size of the whole dictionary, and
                // each later byte holds one allowed value. Only the first byte of each value's
                // ushort is copied, which is the low byte on little-endian machines. For example,
                // a four-entry dictionary with allowed values 0, 1 and 2 gives [4, 0, 1, 2]. The
                // byte count comes from the allowed set, not the whole dictionary.
                Dictionary<string, int> mode = WMPDictionary.GetAllowedValues("ONOFF", false);
                data = new byte[mode.Count + 1];
                int onOffLenght = WMPDictionary.GetDictionary("ONOFF").Count;
                int tmp_index = 1;
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)onOffLenght), 0, data, 0, 1);
                foreach (var d in mode)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(((ushort)d.Value)), 0, data, tmp_index, 1);
                    tmp_index++;
                }
                var onOffArray = new XblNode(4u, (uint)(data.Length), data);
                internalNode.Items.Add(onOffArray);

                Dictionary<string, int> mode_valores = WMPDictionary.GetAllowedValues("MODE", false);
                data = new byte[mode_valores.Count + 1];
                int modeLenght = WMPDictionary.GetDictionary("MODE").Count;
                tmp_index = 1;
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)modeLenght), 0, data, 0, 1);
                foreach (var d in mode_valores)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(((ushort)d.Value)), 0, data, tmp_index, 1);
                    tmp_index++;
                }
                var modeArray = new XblNode(5u, (uint)(data.Length), data);
                internalNode.Items.Add(modeArray);

                Dictionary<string, int> fs = WMPDictionary.GetAllowedValues("FANSP", false);
                data = new byte[fs.Count + 1];
                int fsLenght = WMPDictionary.GetDictionary("FANSP").Count;
                tmp_index = 1;
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)fsLenght), 0, data, 0, 1);
                foreach (var d in fs)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(((ushort)d.Value)), 0, data, tmp_index, 1);
                    tmp_index++;
                }
                var fanspArray = new XblNode(6u, (uint)(data.Length), data);
                internalNode.Items.Add(fanspArray);

                // Unlike the three tables above, the two vane tables pass _isRt, so their allowed
                // values can depend on the constructor flag.
                Dictionary<string, int> ud = WMPDictionary.GetAllowedValues("VANEUD", _isRt);
                data = new byte[ud.Count + 1];
                int vuLenght = WMPDictionary.GetDictionary("VANEUD").Count;
                tmp_index = 1;
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)vuLenght), 0, data, 0, 1);
                foreach (var d in ud)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(((ushort)d.Value)), 0, data, tmp_index, 1);
                    tmp_index++;
                }
                var vaneudArray = new XblNode(7u, (uint)(data.Length), data);
                internalNode.Items.Add(vaneudArray);

                Dictionary<string, int> lr = WMPDictionary.GetAllowedValues("VANELR", _isRt);
                data = new byte[lr.Count + 1];
                int vlrLenght = WMPDictionary.GetDictionary("VANELR").Count;
                tmp_index = 1;
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)vlrLenght), 0, data, 0, 1);
                foreach (var d in lr)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(((ushort)d.Value)), 0, data, tmp_index, 1);
                    tmp_index++;
                }
                var vanelrArray = new XblNode(8u, (uint)(data.Length), data);
                internalNode.Items.Add(vanelrArray);

                data = new byte[4];
                // Tag 9 carries the full Int16 range, minimum then maximum, each in BitConverter's
                // native byte order, four bytes in all.
                source = BitConverter.GetBytes((short)-32768);
                System.Buffer.BlockCopy(source, 0, data, 0, 2);
                source = BitConverter.GetBytes((short)32767);
                System.Buffer.BlockCopy(source, 0, data, 2, 2);
                tempNode = new XblNode(9u, (uint)data.Length, data);
                internalNode.Items.Add(tempNode);

                XblNode tempDevicesNode = CreateDevicesNode();
                if (tempDevicesNode != null)
                {
                    internalNode.Items.Add(tempDevicesNode);
                }
                // Called after every child is added, so the length it stores covers the device
                // node as well.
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
        /// Unlike CheckLicense, -1 is not treated as unlimited here. With MaxObjects left at -1,
        /// any enabled object makes this return false.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledWmpObjects.Count > MaxObjects)
            {
                messageError = "The num of WMP Objects for XBL creation is incorrect";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Builds tag 10, which holds one array (tag 1) with one item per enabled device. Each item
        /// is made by the device from its own index and EnabledWmpObjects, and the array's length
        /// data is refreshed after every item. It returns null when there are no devices, so the
        /// caller adds nothing.
        /// </summary>
        private XblNode CreateDevicesNode()
        {
            XblNode node = new XblNode(10u, 0, null, true);
            XblArray temp = new XblArray(1u, 0, null, true, WmpEnabledDevices.Count);
            for (int i = 0; i < this.WmpEnabledDevices.Count; i++)
            {
                temp.Items[i] = this.WmpEnabledDevices[i].GenerateXblItem(i, EnabledWmpObjects);
                XBLParser.UpdateArrayLenghtAndData(ref temp, i);
            }
            if (this.WmpEnabledDevices.Count > 0)
            {
                node.Items.Add(temp);
                return node;
            }
            return null;
        }
        #endregion XBLSection

        /// <summary>
        /// Appends a new object to the full list without checking for duplicate config ids. Ids are
        /// narrowed to short and command is cast straight to WmpCommand.
        /// </summary>
        public void CreateWMPObject(int idxConfig, int idxExternal, string description, bool enabled, int acNum,
            int signalIndex, int signalSpecIndex, string value, int command, bool isFixed, bool isVirtual, bool isGeneral,
            int conversionID = -1, bool conversionInverted = false)
        {
            WmpObject newObj = new WmpObject();
            newObj.Description = description;
            newObj.ConfigID = (short)idxConfig;
            newObj.ExternalID = (short)idxExternal;
            newObj.IsEnabled = enabled;
            newObj.AcNum = acNum;
            newObj.SignalIndex = signalIndex;
            newObj.SignalSpecIndex = signalSpecIndex;
            newObj.Value = value;
            newObj.Command = (WmpCommand)command;
            newObj.OperationIDs = new List<ConversionId>();
            newObj.FilterIDs = new List<ConversionId>();
            // -1 means no conversion; any other value becomes the single operation entry, with the
            // given inversion flag.
            if (conversionID != -1)
            {
                ConversionId oper = new ConversionId();
                oper.ConversionIndex = (short)conversionID;
                oper.IsInverted = conversionInverted;
                newObj.OperationIDs.Add(oper);
            }
            // 255 is the same value CreateConversionsTable keeps for objects without filters or
            // operations; that method sets the real index for enabled objects.
            newObj.ConversionID = 255;
            newObj.IsFixed = isFixed;
            newObj.IsVirtual = isVirtual;
            newObj.IsGeneral = isGeneral;
            _wmpObjects.Add(newObj);
        }

        #region XmlFileSection
        /// <summary>
        /// Expects an UpdateCOV element and a TCPConfig element with a Port attribute. A missing
        /// KeepAlive attribute falls back to 10. Signals are appended to the current list, which is
        /// not cleared first, so loading twice duplicates them.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            // Convert.ToBoolean reads the "True"/"False" text that GetXMLProtocol writes through
            // bool.ToString.
            this._isUpdateCOV = Convert.ToBoolean(node.SelectSingleNode("UpdateCOV").InnerText);
            this._tcpPort = Convert.ToInt32(node.SelectSingleNode("TCPConfig").Attributes["Port"].Value);
            if (node.SelectSingleNode("TCPConfig").Attributes["KeepAlive"] != null)
            {
                this._keepAlive = Convert.ToInt32(node.SelectSingleNode("TCPConfig").Attributes["KeepAlive"].Value);
            }
            else
            {
                this._keepAlive = 10;
            }
            // A missing Signals element gives null, which ParseWMPObjectsXML accepts and ignores.
            XmlNode signalsNode = node.SelectSingleNode("Signals"); //Lectura de las entradas
            ParseWMPObjectsXML(signalsNode);
        }

        internal void ParseWMPObjectsXML(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }

            // Each Signal child becomes one object through the WmpObject XML constructor, kept in
            // file order.
            foreach (XmlNode n in auxNode.SelectNodes("Signal"))
            {
                this._wmpObjects.Add(new WmpObject(n));
            }
        }

        #endregion XmlFileSection

        /// <summary>
        /// Swaps the object at index with its neighbour and trades their ConfigID and ExternalID,
        /// so the ids keep following list positions. For example, moving index 2 down gives the
        /// object now at 3 ids 3, and the one now at 2 ids 2. MOVE_DOWN needs index + 1 to exist;
        /// any other move value moves up and needs index &gt;= 1. Objects are edited in place here,
        /// unlike the copy-and-replace used elsewhere.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                _wmpObjects[index].ConfigID++;
                _wmpObjects[index].ExternalID++;
                _wmpObjects[(index + 1)].ConfigID--;
                _wmpObjects[(index + 1)].ExternalID--;

                TypeUtils.SwapListItems(_wmpObjects, index, index + 1);
            }
            else
            {
                _wmpObjects[index].ConfigID--;
                _wmpObjects[index].ExternalID--;
                _wmpObjects[(index - 1)].ConfigID++;
                _wmpObjects[(index - 1)].ExternalID++;

                TypeUtils.SwapListItems(_wmpObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Writes the same element and attribute names that ParseProtocolXML reads, so a saved
        /// project loads back with the same settings. Every object in the full list is written,
        /// enabled or not, in list order.
        /// </summary>
        internal System.Xml.XmlElement GetXMLProtocol(System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            XmlElement tempNode = xDoc.CreateElement("UpdateCOV");
            tempNode.InnerText = _isUpdateCOV.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("TCPConfig");
            tempNode.SetAttribute("Port", _tcpPort.ToString());
            tempNode.SetAttribute("KeepAlive", _keepAlive.ToString());
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("Signals");
            foreach (WmpObject o in _wmpObjects)
            {
                tempNode.AppendChild(o.ToXml(xDoc));
            }
            node.AppendChild(tempNode);
            return node;
        }

        /// <summary>
        /// -1 disables the limit. Otherwise the check fails when the enabled count exceeds
        /// MaxObjects, and the limit is appended to the resource error text.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if ((MaxObjects != -1) && (EnabledWmpObjects.Count > MaxObjects))
            {
                errorMessage = QuameTix.Properties.Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }
            errorMessage = "";
            return true;
        }

        #region SaveThisRow
        /// <summary>
        /// Rebuilds the object at indexChanged from the edited grid row and puts a new WmpObject in
        /// its place. Filters, operations and flags come from the old object; the grid supplies the
        /// rest.
        /// </summary>
        public override void SaveThisRow(System.Windows.Forms.DataGridViewRow tempDataRow, int indexChanged)
        {
            WmpObject tempWmp = new WmpObject(WmpObjects[indexChanged]);

            // The grid shows ids from 1 and stores them from 0: a cell showing 5 becomes ConfigID
            // 4, and ExternalID is kept equal to it.
            tempWmp.ConfigID = (short)((Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString())) - 1);
            tempWmp.ExternalID = tempWmp.ConfigID;
            tempWmp.IsEnabled = Convert.ToBoolean(tempDataRow.Cells[_COL_ENABLED].Value.ToString());
            // A null description cell becomes an empty string. The other cells are read with
            // ToString directly, so they must hold values.
            if (tempDataRow.Cells[COL_DESCRIPTION].Value == null)
            {
                tempWmp.Description = "";
            }
            else
            {
                tempWmp.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            }

            tempWmp.AcNum = Convert.ToInt32(tempDataRow.Cells[_COL_AC_NUM].Value.ToString());
            tempWmp.SignalIndex = JalvirixWmp.GetFunctionFromString(tempDataRow.Cells[_COL_FUNCTION].Value.ToString());

            // .Value assumes the command text parses; CheckAllowedValue's command check is what
            // ensures that before a row reaches here.
            tempWmp.Command = JalvirixWmp.GetCommandFromString(tempDataRow.Cells[_COL_COMMANDS].Value.ToString()).Value;
            tempWmp.Value = tempDataRow.Cells[COL_VALUES].Value.ToString();
            WmpObjects[indexChanged] = tempWmp;
        }
        #endregion

        /// <summary>
        /// Renumbers the full list so that ConfigID and ExternalID both equal the list position (0,
        /// 1, 2, ...). This closes gaps left by deletes or inserts, and each entry is replaced by a
        /// fresh WmpObject.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < this.WmpObjects.Count; i++)
            {
                WmpObject tempObj = new WmpObject(WmpObjects[i]);
                tempObj.ConfigID = (short)i;
                tempObj.ExternalID = tempObj.ConfigID;
                WmpObjects[i] = tempObj;
            }
        }

        /// <summary>
        /// False when the list is null or empty or when no object is enabled.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (this._wmpObjects != null)
            {
                if (this._wmpObjects.Exists(x => x.IsEnabled))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// i indexes the full list; PopulateRowEnabled below indexes the enabled list instead, so
        /// the two indexes are not interchangeable.
        /// </summary>
        internal void PopulateRow(ref System.Windows.Forms.DataGridViewRow row, int i)
        {
            this.WmpObjects[i].GenerateRow(ref row);
        }

        internal void PopulateRowEnabled(ref System.Windows.Forms.DataGridViewRow row, int i)
        {
            this.EnabledWmpObjects[i].GenerateRow(ref row);
        }

        /// <summary>
        /// Only forces the cell edit states, config id read-only and enabled editable; the row is
        /// returned unchanged otherwise and isCorrect is not touched.
        /// </summary>
        public override System.Windows.Forms.DataGridViewRow CheckThisRow(System.Windows.Forms.DataGridViewRow dataGridViewRow,
            int indexChanged, ref bool isCorrect)
        {
            System.Windows.Forms.DataGridViewRow tempRow = dataGridViewRow;
            tempRow.Cells[_COL_CONFIGID].ReadOnly = true;
            tempRow.Cells[_COL_ENABLED].ReadOnly = false;
            return dataGridViewRow;
        }

        /// <summary>
        /// Drops filter and operation references that point past the end of the current conversion
        /// lists, for example after conversions are deleted. Walking from the end keeps RemoveAt
        /// from shifting entries not yet checked. With three filters, ids [0, 4, 2] become [0, 2].
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < WmpObjects.Count; i++)
            {
                WmpObject tempWmp = new WmpObject(WmpObjects[i]);
                for (int j = tempWmp.FilterIDs.Count; j > 0; j--)
                {
                    if (tempWmp.FilterIDs[j - 1].ConversionIndex > (mFilters.Count - 1))
                    {
                        tempWmp.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = tempWmp.OperationIDs.Count; j > 0; j--)
                {
                    if (tempWmp.OperationIDs[j - 1].ConversionIndex > (mOperations.Count - 1))
                    {
                        tempWmp.OperationIDs.RemoveAt(j - 1);
                    }
                }
                WmpObjects[i] = tempWmp;
            }
        }

        /// <summary>
        /// Copies a changed options-form control into the matching setting, chosen by the control's
        /// Name. hasChanged is only ever set to true, and only when the new value differs from the
        /// stored one. Controls with other names, including the "always" radio button, fall through
        /// to default and change nothing.
        /// </summary>
        internal void UpdateInfoInternal(object sender, EventArgs e, ref bool hasChanged,
            ref bool needUpdateSignals)
        {
            System.Windows.Forms.Control senderObject = (System.Windows.Forms.Control)sender;
            switch (senderObject.Name)
            {
                case "nb_tcpPort":
                    System.Windows.Forms.NumericUpDown tmp_nbTcpPort = (System.Windows.Forms.NumericUpDown)senderObject;
                    if (this.TcpPort != tmp_nbTcpPort.Value)
                    {
                        hasChanged = true;
                    }
                    // NumericUpDown.Value is decimal; the cast to int drops any fraction.
                    TcpPort = (int)(tmp_nbTcpPort.Value);
                    break;

                case "nb_keepAlive":
                    System.Windows.Forms.NumericUpDown tmp_nbKeepAlive = (System.Windows.Forms.NumericUpDown)senderObject;
                    if (this.KeepAlive != tmp_nbKeepAlive.Value)
                    {
                        hasChanged = true;
                    }
                    KeepAlive = (int)(tmp_nbKeepAlive.Value);
                    break;

                case "rb_updateCOV":
                    System.Windows.Forms.RadioButton rb = (System.Windows.Forms.RadioButton)sender;
                    if (this.IsUpdateCOV != rb.Checked)
                    {
                        hasChanged = true;
                    }
                    // The flag follows only this radio button's Checked state, so selecting the
                    // other button is seen here as this one becoming unchecked.
                    IsUpdateCOV = rb.Checked;
                    break;

                default:
                    break;
            }
        }

        internal string CheckProjectObjects(List<WmpObject> activeWMPElements, ref int firstError)
        {
            return "0";
        }

        #region WMPFunctionsBackend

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
            // All columns are multiselect
            return true;
        }

        /// <summary>
        /// Shifts the ids of every object after offset by increment, making room for inserted rows
        /// or closing the gap after removed ones. With six objects, offset 3 and increment 1, the
        /// objects at 4 and 5 get ConfigID and ExternalID one higher; the object at offset itself
        /// is left alone.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < _wmpObjects.Count; i++)
            {
                int newConfigId = _wmpObjects[i].ConfigID + increment;
                WmpObject tempWMP = new WmpObject(_wmpObjects[i]);
                tempWMP.ConfigID = (short)newConfigId;
                tempWMP.ExternalID = (short)newConfigId;
                _wmpObjects[i] = tempWMP;
            }
        }

        /// <summary>
        /// Builds a new object from a grid row whose WMP columns start offsetColumn cells to the
        /// right. ConfigID and ExternalID come from offsetCfgId, not from the row. Both filter and
        /// operation lists are parsed from the same second-to-last cell, with the second flag
        /// choosing which kind is extracted.
        /// </summary>
        internal WmpObject ExtractObjectInfoFromRow(System.Windows.Forms.DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false, bool isGeneral = false)
        {
            WmpObject auxObject = new WmpObject();
            auxObject.ConfigID = (short)offsetCfgId;
            auxObject.ExternalID = auxObject.ConfigID;
            auxObject.IsEnabled = Convert.ToBoolean(row.Cells[_COL_ENABLED + offsetColumn].Value);

            auxObject.Description = row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString();
            auxObject.AcNum = Convert.ToInt32(row.Cells[_COL_AC_NUM + offsetColumn].Value.ToString());

            auxObject.SignalIndex = JalvirixWmp.GetFunctionFromString(row.Cells[_COL_FUNCTION + offsetColumn].Value.ToString());
            auxObject.Command = JalvirixWmp.GetCommandFromString(row.Cells[_COL_COMMANDS + offsetColumn].Value.ToString()).Value;

            auxObject.Value = row.Cells[_COL_VALUES + offsetColumn].Value.ToString();
            auxObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            auxObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, row.Cells[row.Cells.Count - 2].Value.ToString());
            // Error rows are marked both fixed and virtual; CheckThisValue then blocks edits to
            // every column of such a row except enabled.
            if (isError)
            {
                auxObject.IsFixed = true;
                auxObject.IsVirtual = true;
            }
            else
            {
                auxObject.IsFixed = false;
                auxObject.IsVirtual = false;
            }
            auxObject.IsGeneral = isGeneral;
            return auxObject;
        }

        internal void UpdateWMPParametersFromXBL(XblNode wmpXBL)
        {
        }

        /// <summary>
        /// Only SET and GET_SET commands allow writing; any other command, GET included, returns
        /// false.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (_wmpObjects[index].Command == WmpCommand.SET || _wmpObjects[index].Command == WmpCommand.GET_SET)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds config id, description, function and values, each shifted by offset; enabled, AC
        /// number and commands are left out.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_CONFIGID + offset);
            visibleCols.Add(COL_DESCRIPTION + offset);
            visibleCols.Add(_COL_FUNCTION + offset);
            visibleCols.Add(_COL_VALUES + offset);
        }

        /// <summary>
        /// The enabled column is always editable. Any other column with a non-negative index is
        /// locked for virtual objects, and a negative column index is allowed.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            if (columnIndex == COL_ENABLED)
            {
                return true;
            }
            else if ((columnIndex >= 0) && (_wmpObjects[rowIndex].IsVirtual))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pushes the stored settings into the form's controls. isLoadingParams is held true only
        /// while this happens. NumericUpDown throws if the port or keep-alive lies outside the
        /// control's range, and the flag then stays true.
        /// </summary>
        public override void LoadFormOptions(System.Windows.Forms.Form internalForm)
        {
            frmInternalWMP tempForm = (frmInternalWMP)internalForm;
            tempForm.isLoadingParams = true;
            if (_isUpdateCOV)
            {
                tempForm.rb_updateCOV.Checked = true;
                tempForm.rb_updateAlways.Checked = false;
            }
            else
            {
                tempForm.rb_updateCOV.Checked = false;
                tempForm.rb_updateAlways.Checked = true;
            }
            tempForm.nb_tcpPort.Value = this._tcpPort;
            tempForm.nb_keepAlive.Value = this._keepAlive;

            tempForm.isLoadingParams = false;
        }

        public override bool SortByNumber(int index)
        {
            return index == _COL_CONFIGID;
        }

        /// <summary>
        /// Accepts any value for config id, description and values. Enabled must be a bool or a
        /// string that TypeUtils.CheckBoolean accepts. AC number is checked by
        /// TypeUtils.CheckUIntAndDash with bounds 1 and 128. Function and command must be names
        /// that JalvirixWmp recognises. Any other index fails with ERROR_FORMAT. For the last three
        /// checks value must be a string, since it is cast without a test.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            // The message is preset for every path, so callers also receive it when validation
            // succeeds.
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;
            switch (columnIndex)
            {
                case _COL_CONFIGID:
                case _COL_DESCRIPTION:
                case _COL_VALUES:
                    error = RowValidation.OK;
                    return true;

                case _COL_ENABLED:
                    bool isValid2;
                    List<Type> validTypes = new List<Type> { typeof(string), typeof(bool) };
                    if (TypeUtils.CheckBoolean(value, out isValid2, validTypes))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    error = RowValidation.ERROR_FORMAT;
                    return false;

                case _COL_AC_NUM:
                    if (TypeUtils.CheckUIntAndDash((string)value, out uint isValid4, 1, 128))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    error = RowValidation.ERROR_FORMAT;
                    return false;

                case _COL_FUNCTION:
                    // GetFunctionFromString returns -1 for unknown text, which is what rejects the
                    // cell here.
                    bool checkFunction = JalvirixWmp.GetFunctionFromString((string)value) != -1;
                    if (checkFunction)
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    error = RowValidation.ERROR_FORMAT;
                    return false;

                case _COL_COMMANDS:
                    if (JalvirixWmp.GetCommandFromString((string)value).HasValue)
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    error = RowValidation.ERROR_FORMAT;
                    return false;

                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }
        }

        /// <summary>
        /// Reads a change-of-value line. The text between ':' and '=' is parsed as hex into an
        /// external id, and the text between '=' and the first ';' is returned as stringValue. The
        /// value parameter is not written.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id, ref string stringValue)
        {

            string[] splitted = line.Split(new char[] { '=' }); // 0x0WP:UnitIndex|SignalIndex=-1.16;
            // For "0WP:385=-1.16;" this parses "385" as hex, giving 901.
            int extId = int.Parse(splitted[0].Split(':')[1], NumberStyles.HexNumber);

            // External ID -- UnitIndex - SignalIndex
            int unitIndex = (extId & 0x7F80) >> 7;
            // Bits 7 to 14 give the unit index (0 to 255) and bits 0 to 6 the signal index (0 to
            // 127). For 901 (0x385) that is unit 7 and signal 5.
            int signalIndex = extId & 0x7F;

            // Find returns null when no enabled object has that unit and signal, and reading
            // ConfigID on the next line then throws.
            WmpObject temp_wmp = this.EnabledWmpObjects.Find(x => x.DeviceIndex == unitIndex && x.SignalIndex == signalIndex);
            id = temp_wmp.ConfigID;
            stringValue = splitted[1].Split(';')[0];
        }

        /// <summary>
        /// Builds a write line "0WP:" plus the text from
        /// JalvirixWmp.CreateWMPSignalViewerLineNoPrefix. The position of the object inside the
        /// enabled list is passed along with it. objConfigID must belong to an enabled object,
        /// since FindIndex gives -1 otherwise. A failed build shows any error text in a message box
        /// over the first open form and returns an empty string, as does an empty result.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID)
        {
            string wmpExtIdString, errorMessage;
            int enabledIndex = _enabledWmpObjects.FindIndex(x => x.ConfigID == objConfigID);
            if (!JalvirixWmp.CreateWMPSignalViewerLineNoPrefix(_enabledWmpObjects[enabledIndex], enabledIndex, value, out wmpExtIdString, out errorMessage))
            {
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], errorMessage, "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                return "";
            }
            if (!String.IsNullOrEmpty(wmpExtIdString))
            {
                return "0" + _myPrefix + ":" + wmpExtIdString;
            }
            return "";
        }

        /// <summary>
        /// Builds a read request: the external id of the enabled object with this ConfigID, as
        /// uppercase hex padded to eight digits, between "0WP:" and "?". An id of 901 gives
        /// "0WP:00000385?".
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID)
        {
            int enabledIndex = _enabledWmpObjects.FindIndex(x => x.ConfigID == objConfigID);
            var id = JalvirixWmp.ConstructWMPExternalID(_enabledWmpObjects.Find(x => x.ConfigID == objConfigID),
                enabledIndex, false);
            string wmpIdHexa = id.ToString("X");
            wmpIdHexa = wmpIdHexa.PadLeft(8, '0');
            return "0" + this._myPrefix + ":" + wmpIdHexa + "?";
        }

        #endregion WMPFunctionsBackend

        /// <summary>
        /// Accepts any node without inspecting it.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            return true;
        }
    }
}
