/*
 * Holds the Modbus slave settings of a project and its list of MbsObject signals. The settings
 * cover media, byte order, register base, serial and TCP parameters and the slave list. It moves
 * them between a WinForms grid and settings form, the project XML, tab-separated V4 signal exports
 * and a binary XBL tree. Grid edits pass through CheckThisRow and CheckAllowedValue, then
 * SaveThisRow or ExtractObjectInfoFromRow, which replace list entries by index. LoadFormOptions
 * pushes the settings into the form, and UpdateInfoInternal pulls control changes back. XBL
 * output, the conversion table and the live-value lines all read EnabledMbsObjects, which is
 * filled from outside and must be set before those calls; an object's position in that list is the
 * index those outputs use.
 */
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.MB.MbsObject;

namespace QuameTix.Protocols.MB.Internal
{
    /// <summary>
    /// A protocol handler that keeps the full signal list in _mbsObjects and the link settings in
    /// plain fields, several of which are serialized both to XML and to XBL nodes.
    /// </summary>
    public class InternalMbs : InternalProtocol
    {
        /// <summary>
        /// Grid column indexes for the nine signal columns, in the same order GetInternalCols
        /// returns the column objects; ColumnsCount must match this count for CheckThisExcelRow to
        /// accept a row.
        /// </summary>
        public const int _COL_CONFIGID = (0);
        public const int _COL_ENABLED = (1);
        public const int _COL_DESCRIPTION = (2);
        public const int _COL_LENBITS = (3);
        public const int _COL_FORMAT = (4);
        public const int _COL_ADDRESS = (5);
        public const int _COL_BIT = (6);
        public const int _COL_RW = (7);
        public const int _COL_STRINGLENGTH = (8);
        /// <summary>
        /// Default for MaxAddressValue and also the fixed cap that GetMaxAddress applies, whatever
        /// MaxAddressValue holds.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 30000;

        /// <summary>
        /// Created in the constructor only when initializeForm is true and replaced by a fresh form
        /// on every GetMyForm call, so DisableRTU needs one of those to have run first.
        /// </summary>
        private frmInternalMBS _myForm = null;
        /// <summary>
        /// Number of cells a row must have for CheckThisExcelRow to accept it; it matches the nine
        /// _COL_ constants.
        /// </summary>
        public int ColumnsCount { get; set; } = 9;
        /// <summary>
        /// The new modifier hides the base member of the same name, so code holding this object
        /// through an InternalProtocol reference reads the base member, not these constants.
        /// </summary>
        public new int COL_CONFIGID
        {
            get
            {
                return _COL_CONFIGID;
            }
        }
        public new int COL_ENABLED
        {
            get
            {
                return _COL_ENABLED;
            }
        }
        public new int COL_DESCRIPTION
        {
            get
            {
                return _COL_DESCRIPTION;
            }
        }
        public new int COL_LENBITS
        {
            get
            {
                return _COL_LENBITS;
            }
        }
        public new int COL_FORMAT
        {
            get
            {
                return _COL_FORMAT;
            }
        }
        public int COL_ADDRESS
        {
            get
            {
                return _COL_ADDRESS;
            }
        }
        public int COL_BIT
        {
            get
            {
                return _COL_BIT;
            }
        }
        public int COL_RW
        {
            get
            {
                return _COL_RW;
            }
        }
        public int COL_STRINGLENGTH
        {
            get
            {
                return _COL_STRINGLENGTH;
            }
        }
        /// <summary>
        /// Backed by _maxObjects, whose initial -1 CheckLicense treats as "no limit".
        /// </summary>
        public new int MaxObjects { get { return _maxObjects; } set { _maxObjects = value; } }

        /// <summary>
        /// When false, LoadFormOptions forces media index 1 and locks the media combo.
        /// </summary>
        private bool _rtuEnabled = true;
        public bool RtuEnabled { get { return _rtuEnabled; } set { _rtuEnabled = value; } }
        private int _media;
        private int _byteOrder;
        private bool _isUpdateCOV;
        private MbsAddressMode _addressMode;
        public MbsTempSetpoint TempSetpoint { get; set; }
        public bool TempSetpointEnabled { get; set; }
        private int _commErrorTout;
        /// <summary>
        /// Media and the other raw ints are stored as combo indexes or numeric values and are
        /// written as-is to XML and XBL; CreateRTUConfigNode and CreateTCPConfigNode compare Media
        /// with the MbsMedia values to decide which config node to emit.
        /// </summary>
        public int Media { get { return _media; } set { _media = value; } }
        public int ByteOrder { get { return _byteOrder; } set { _byteOrder = value; } }
        public bool IsUpdateCOV { get { return _isUpdateCOV; } set { _isUpdateCOV = value; } }
        public MbsAddressMode AddressMode { get => _addressMode; set => _addressMode = value; }
        public int CommErrorTout { get => _commErrorTout; set => _commErrorTout = value; }
        private int _connectionType;
        public int ConnectionType { get => _connectionType; set => _connectionType = value; }
        /// <summary>
        /// When false, LoadFormOptions forces connection type 1 and locks that combo.
        /// </summary>
        private bool _232Enabled = true;
        public bool RS232Enabled { get => _232Enabled; set => _232Enabled = value; }
        private int _baudRate;
        public int BaudRate { get => _baudRate; set => _baudRate = value; }
        private int _parity;
        public int Parity { get => _parity; set => _parity = value; }
        private int _dataBits;
        public int DataBits { get => _dataBits; set => _dataBits = value; }
        private int _stopBits;
        public int StopBits { get => _stopBits; set => _stopBits = value; }
        private int _slaveNumber;
        public int SlaveNumber { get => _slaveNumber; set => _slaveNumber = value; }
        public ModbusBase RegisterBase { get; set; }
        private int _tcpPort;
        public int TcpPort { get => _tcpPort; set => _tcpPort = value; }
        private int _keepAlive;
        public int KeepAlive { get => _keepAlive; set => _keepAlive = value; }
        /// <summary>
        /// Values of FormatExtra, the format of the extra Modbus registers of a BACnet project:
        /// ADD_STATE_TEXT gives each signal a 32-bit register that takes two addresses.
        /// </summary>
        public enum ExtraDataFormat
        {
            ADD_STATE_TEXT = 1
        }
        /// <summary>
        /// Zero gives 16-bit extra registers in CreateMBSObjectExtra; any other value gives 32-bit
        /// ones.
        /// </summary>
        private int _formatExtra;
        public int FormatExtra { get => _formatExtra; set => _formatExtra = value; }

        /// <summary>
        /// Every signal, enabled or not, in grid order; entries are usually replaced by a modified
        /// copy rather than edited in place, MoveRowByOne being the exception.
        /// </summary>
        private List<MbsObject> _mbsObjects = null;
        public List<MbsObject> MbsObjects { get => _mbsObjects; set => _mbsObjects = value; }

        private int _maxObjects = -1;

        /// <summary>
        /// The subset used for XBL output, conversions and live values; nothing in this class fills
        /// it, so it stays null until a caller assigns it.
        /// </summary>
        private List<MbsObject> _enabledMbsObjects;
        public List<MbsObject> EnabledMbsObjects { get => _enabledMbsObjects; set => _enabledMbsObjects = value; }

        private List<MbsObject> _mbsObjectsForRestore;

        /// <summary>
        /// Column objects built once by InitializeDataColumns and handed out by GetInternalCols;
        /// GetExtraCols swaps its own address column into a copy of the list.
        /// </summary>
        private DataGridViewColumn ch_configId, ch_active, ch_description, ch_lenbits, ch_format, ch_address, ch_bit, ch_rw, ch_stringLength;

        /// <summary>
        /// Stays null until ParseProtocolXML builds it or a caller assigns it; CheckParams and
        /// CreateMbSlave dereference it without a null check.
        /// </summary>
        public List<MBSlave> MbSlavesArray { get; set; }

        public SlaveAddressMode SlaveAddressMode { get; set; }

        public List<MbsObject> MbsObjectsForRestore { get => _mbsObjectsForRestore; set => _mbsObjectsForRestore = value; }

        public bool TempSensorEnabled { get; set; }

        public TempSensor TempSensorConfig { get; set; }

        /// <summary>
        /// Upper bound for the address column, used by CheckThisRow and CheckAllowedValue; the
        /// constructor sets it from maxAddress.
        /// </summary>
        public int MaxAddressValue { get; set; }

        internal readonly bool CheckMBSParams = true;

        private readonly string _myTabName = "Modbus Slave";

        private readonly string _myPrefix = "MS";

        /// <summary>
        /// Without defaultParams the settings fields keep their type defaults (zeros, false, null)
        /// until ParseProtocolXML or property setters fill them.
        /// </summary>
        public InternalMbs(bool defaultParams = false, bool initializeForm = true, int maxAddress = MAX_ADDRESS_VALUE, bool stringFormatAvailable = false)
        {
            if (initializeForm)
            {
                // Only needed when the form is used before GetMyForm is called.
                _myForm = new frmInternalMBS();
            }
            _mbsObjects = new List<MbsObject>();
            MaxAddressValue = maxAddress;
            // Columns are built before any rows, and stringFormatAvailable only controls whether
            // the string-length column is visible.
            InitializeDataColumns(stringFormatAvailable);
            TempSensorConfig = new TempSensor();
            if (defaultParams)
            {
                SetDefaultParams();
            }
        }

        /// <summary>
        /// Resets the link and addressing settings only; FormatExtra, slave mode, the slave list,
        /// the RTU and RS232 flags and the signals are left as they are.
        /// </summary>
        public void SetDefaultParams()
        {
            _media = 1; //TCP by default
            _byteOrder = 0; //CDAB byte order by default
            _isUpdateCOV = true; //Always update COV 
            RegisterBase = ModbusBase.BASE_0;
            TempSetpoint = MbsTempSetpoint.x1;
            // Connection type 1 is also the value LoadFormOptions forces when RS232Enabled is
            // false.
            _connectionType = 1;
            _baudRate = 9600;
            _dataBits = 8;
            _parity = 0;
            _stopBits = 1;
            _slaveNumber = 1;
            _tcpPort = 502;
            _keepAlive = 10;
            AddressMode = MbsAddressMode.FIXED;
            CommErrorTout = 500;
        }

        /// <summary>
        /// Builds a new form on every call and sets it up to sit inside a parent container and fill
        /// it; the previous form reference is dropped.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmInternalMBS();
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = System.Windows.Forms.DockStyle.Fill;
            return _myForm;
        }

        /// <summary>
        /// Returns a new list on each call, ordered to match the _COL_ constants, so callers can
        /// change the list without touching the stored columns.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            return new List<DataGridViewColumn>() { ch_configId, ch_active, ch_description, ch_lenbits, ch_format, ch_address, ch_bit, ch_rw, ch_stringLength };
        }

        /// <summary>
        /// Same columns as GetInternalCols, except that the address column is replaced by a wider
        /// one whose header names the register base.
        /// </summary>
        public List<DataGridViewColumn> GetExtraCols()
        {
            List<DataGridViewColumn> columns = GetInternalCols();

            DataGridViewColumn ch_address;
            DataGridViewCell style = new DataGridViewTextBoxCell();

            // CH ADDRESS
            ch_address = new DataGridViewColumn();
            // The header text carries the base, e.g. with BASE_1 it is the address resource
            // followed by " (1-based)".
            ch_address.Name = Resources.mbm_address + (RegisterBase == ModbusBase.BASE_0 ? " (0-based)" : " (1-based)");
            ch_address.Width = 105;
            ch_address.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_address.Visible = true;
            ch_address.CellTemplate = style;
            ch_address.ToolTipText = Resources.mbm_addressTooltip;

            // Removing the stored column from the fresh list and inserting the new one at position
            // 5 keeps it at the _COL_ADDRESS index; the stored ch_address field itself stays in
            // place.
            columns.Remove(this.ch_address);
            columns.Insert(5, ch_address);
            return columns;
        }

        /// <summary>
        /// Builds the nine column objects with fixed widths, names and tooltips from resources; the
        /// column order comes from GetInternalCols, not from the order here.
        /// </summary>
        public void InitializeDataColumns(bool stringFormatAvailable)
        {
            // One template instance is shared by several columns; DataGridView clones a column's
            // template when it creates cells, so the columns do not share cell state.
            DataGridViewCell gridTextCell = new DataGridViewTextBoxCell();
            DataGridViewCell gridCheckCell = new DataGridViewCheckBoxCell();

            // CH CONFIG ID
            ch_configId = new DataGridViewColumn();
            ch_configId.Name = Resources.mbs_index;
            ch_configId.ReadOnly = true;
            ch_configId.Width = 25;
            // Typed as uint so the index column sorts as a number rather than as text;
            // SortByNumber also flags this column.
            ch_configId.ValueType = typeof(uint);
            ch_configId.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_configId.Visible = true;
            ch_configId.CellTemplate = gridTextCell;
            ch_configId.ToolTipText = Resources.mbs_indexTooltip;

            // CH ACTIVE
            ch_active = new DataGridViewCheckBoxColumn();
            ch_active.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_active.Name = Resources.bacnet_active;
            ch_active.ReadOnly = false;
            ch_active.Width = 50;
            ch_active.CellTemplate = gridCheckCell;
            ch_active.ToolTipText = Resources.bacnet_activeTooltip;

            // CH DESCRIPTION
            ch_description = new DataGridViewColumn();
            ch_description.Name = Resources.mbs_description;
            ch_description.Width = 250;
            ch_description.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_description.Visible = true;
            ch_description.CellTemplate = gridTextCell;
            ch_description.ToolTipText = Resources.mbs_descriptionTooltip;

            // CH LENGTH IN BITS
            ch_lenbits = new DataGridViewColumn();
            ch_lenbits.Name = Resources.mbm_lenBits;
            ch_lenbits.Width = 55;
            ch_lenbits.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_lenbits.Visible = true;
            ch_lenbits.CellTemplate = gridTextCell;
            ch_lenbits.ToolTipText = Resources.mbm_lenBitsTooltip;

            // CH FORMAT
            ch_format = new DataGridViewColumn();
            ch_format.Name = Resources.mbm_format;
            ch_format.Width = 100;
            ch_format.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_format.Visible = true;
            ch_format.CellTemplate = gridTextCell;
            ch_format.ToolTipText = Resources.mbm_formatTooltip;


            // CH ADDRESS
            ch_address = new DataGridViewColumn();
            ch_address.Name = Resources.mbm_address;
            ch_address.Width = 65;
            ch_address.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_address.Visible = true;
            ch_address.CellTemplate = gridTextCell;
            ch_address.ToolTipText = Resources.mbm_addressTooltip;

            // CH BIT
            ch_bit = new DataGridViewColumn();
            ch_bit.Name = Resources.mbm_bit;
            ch_bit.Width = 35;
            ch_bit.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_bit.Visible = true;
            ch_bit.CellTemplate = gridTextCell;
            ch_bit.ToolTipText = Resources.mbm_bitTooltip;

            // CH RW
            ch_rw = new DataGridViewColumn();
            ch_rw.Name = Resources.mbs_rw;
            ch_rw.Width = 100;
            ch_rw.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_rw.Visible = true;
            ch_rw.CellTemplate = gridTextCell;
            ch_rw.ToolTipText = Resources.mbs_rwTooltip;

            // CH STRING LENGTH
            ch_stringLength = new DataGridViewColumn();
            ch_stringLength.Name = Resources.ch_stringLength;
            ch_stringLength.Width = 55;
            ch_stringLength.SortMode = DataGridViewColumnSortMode.Automatic;
            // Hidden, not removed, when strings are unavailable, so the column count and indexes
            // stay the same either way.
            ch_stringLength.Visible = stringFormatAvailable;
            ch_stringLength.CellTemplate = gridTextCell;
            ch_stringLength.ToolTipText = Resources.ch_stringLength_tooltip;
        }

        // Creates the conversion list to each register
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            // For each enabled object, 255 marks "no conversion"; only objects with at least one
            // filter or operation get an index from JalvirixConversion.CreateConversionList, which
            // also receives activeConversions. The result is stored as a short on a new copy that
            // replaces the entry in place. Needs EnabledMbsObjects set.
            for (int i = 0; i < EnabledMbsObjects.Count; i++)
            {
                int conversion = 255;
                if (EnabledMbsObjects[i].FilterIDs.Count > 0 || EnabledMbsObjects[i].OperationIDs.Count > 0)
                {
                    conversion = JalvirixConversion.CreateConversionList(EnabledMbsObjects[i].FilterIDs, EnabledMbsObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }

                MbsObject eobject = new MbsObject(EnabledMbsObjects[i]);
                eobject.ConversionID = (short)conversion;
                EnabledMbsObjects[i] = eobject;
            }
        }

        /// <summary>
        /// Dispatches on the external protocol name; only "KNX" and "Bacnet" are handled and any
        /// other name leaves the list untouched.
        /// </summary>
        internal void ParseMBSObjectsFromV4(string signalsFile, string externalName)
        {
            if (externalName == "KNX")
            {
                ParseObjectsFromKNXV4Project(signalsFile);
                return;
            }
            else if (externalName == "Bacnet")
            {
                ParseObjectsFromBacnetV4Project(signalsFile);
                return;
            }

        }

        /// <summary>
        /// Appends one signal per data line of a tab-separated KNX export; objects get ConfigID and
        /// ExternalID equal to the list count at that moment, so IDs continue from what is already
        /// in _mbsObjects.
        /// </summary>
        private void ParseObjectsFromKNXV4Project(string signalsFile)
        {
            // Read the file and store it in an array variable
            var signalsFromFile = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);

            // The first five lines are skipped as the header of this export.
            for (int i = 5; i < signalsFromFile.Length; i++)
            {
                // Split in elements of the line
                string[] signalProperties = signalsFromFile[i].Split(new char[] { '\t' });

                string description = signalProperties[2];
                // The value type is the number before the first dash, e.g. a cell "3-text" gives
                // 3; it drives the length and format lookups.
                int valueType = System.Convert.ToInt32(signalProperties[10].Split(new char[] { '-' })[0]);
                // Lines with more than fourteen fields take the enabled flag from field 14,
                // shorter ones from field 13; any "1" in the field counts as enabled.
                bool enabled = (signalProperties.Length > 14) ? signalProperties[14].Contains("1") : signalProperties[13].Contains("1");
                int dataLenBits = IntesisMb.GetV4LenBits(valueType);
                MbmObjectType dataFormat = IntesisMb.GetV4Format(valueType);
                int address = IntesisMb.GetV4Address(signalProperties[11]);
                int bitNumber = IntesisMb.GetV4BitNumber((signalProperties[12]));
                int rw = IntesisMb.GetV4ReadWrite(System.Convert.ToInt32(signalProperties[13].Split(new char[] { '-' })[0]));

                // Lines whose field 1 starts with "0" produce no signal, so such a line does not
                // consume an ID.
                if (!signalProperties[1].StartsWith("0"))
                {
                    CreateMBSObject(_mbsObjects.Count, _mbsObjects.Count, description, enabled, dataLenBits, (int)dataFormat, address, bitNumber, rw, false, false, false, -1, false, -1);
                }
            }
        }

        /// <summary>
        /// Appends one signal per data line of a tab-separated BACnet export, skipping four header
        /// lines; the bit is always -1 and the IDs continue from the current list count.
        /// </summary>
        private void ParseObjectsFromBacnetV4Project(string signalsFile)
        {
            // Read the file and store it in an array variable
            var signalsFromFile = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);
            for (int i = 4; i < signalsFromFile.Length; i++)
            {
                // Split in elements of the line
                string[] signalProperties = signalsFromFile[i].Split(new char[] { '\t' });

                string description = signalProperties[4];
                int valueType = System.Convert.ToInt32(signalProperties[6].Split(new char[] { '-' })[0]);
                bool enabled = signalProperties[9].Contains("1");
                int dataLenBits = IntesisMb.GetV4LenBits(valueType);
                MbmObjectType dataFormat = IntesisMb.GetV4Format(valueType);
                int address = IntesisMb.GetV4Address(signalProperties[7]);
                // The read/write code is the number before the first dash in field 8, mapped
                // through the BACnet-specific lookup.
                int rw = IntesisMb.GetV4BACReadWrite(System.Convert.ToInt32(signalProperties[8].Split(new char[] { '-' })[0]));

                // For the objects defining the news, we make them virtual
                if (!signalProperties[2].StartsWith("999"))
                {
                    CreateMBSObject(_mbsObjects.Count, _mbsObjects.Count, description, enabled, dataLenBits, (int)dataFormat, address, -1, rw, false, false, false, -1, false, -1);
                }
                else
                {
                    CreateMBSObject(_mbsObjects.Count, _mbsObjects.Count, description, enabled, dataLenBits, (int)dataFormat, address, -1, rw, false, true, false, -1, false, -1);
                }
            }
        }

        /// <summary>
        /// Compares the enabled count directly with MaxObjects, with no special case for -1, so at
        /// the initial -1 no list passes.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (_enabledMbsObjects.Count <= MaxObjects)
            {
                messageError = "";
                return true;
            }
            else
            {
                messageError = "Maximum number of MBS objects exceeded";
                return false;
            }

        }

        /// <summary>
        /// Validates an imported row column by column and returns the first failure, or ERROR for a
        /// wrong cell count or any exception (which is logged), for instance a null cell value.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                if (tempRow.Cells.Count != ColumnsCount)
                    return RowValidation.ERROR;

                // A disabled row with an empty address is given 0 first, so it passes the address
                // check that follows.
                if (!Convert.ToBoolean(tempRow.Cells[COL_ENABLED].Value) && string.IsNullOrEmpty(tempRow.Cells[COL_ADDRESS].Value.ToString()))
                {
                    tempRow.Cells[COL_ADDRESS].Value = 0;
                }
                for (int colIndex = 0; colIndex < ColumnsCount; colIndex++)
                {
                    string value = tempRow.Cells[colIndex].Value.ToString();
                    // rowIndex -1 is passed because this row is not yet in the object list.
                    if (!CheckAllowedValue(colIndex, -1, value, out errorMessage, out RowValidation error))
                    {
                        return error;
                    }
                }
                return RowValidation.OK;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Row validation error", ex);
                return RowValidation.ERROR;
            }
        }

        /// <summary>
        /// Builds the container node in a fixed child order: media, byte order, COV flag, optional
        /// timeout, then RTU, TCP, signals and slaves, each of the last four only when its builder
        /// returns a node. Any exception, such as a media value above 255 in Convert.ToByte or a
        /// null EnabledMbsObjects, is logged, and the method returns false with a null node.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                internalNode = new XblNode((uint)ProtocolTags.RECORD_MBS_PARAMS, 0, null, true);

                //create first node, read/write ONLY
                byte[] data = new byte[] { Convert.ToByte(_media) };
                XblNode newNode = new XblNode((uint)MbsConfigTags.MEDIA, 1, data, false);
                internalNode.Items.Add(newNode);

                //create second node, read/write ONLY
                data = new byte[] { Convert.ToByte(_byteOrder) };
                newNode = new XblNode((uint)MbsConfigTags.BYTE_ORDER, 1, data, false);
                internalNode.Items.Add(newNode);

                //create third node, read/write ONLY
                data = new byte[] { Convert.ToByte(_isUpdateCOV) };
                // Convert.ToByte on a bool gives 1 for true and 0 for false.
                newNode = new XblNode((uint)MbsConfigTags.UPDATE_COV, 1, data, false);
                internalNode.Items.Add(newNode);


                // CommErrorTout at -1 leaves this node out; otherwise it is scaled by 1000 and
                // stored in 4 bytes, e.g. the default 500 becomes 500000, passed through
                // XBLParser.ReverseBytes before BitConverter.GetBytes.
                if (CommErrorTout != -1)
                {
                    data = BitConverter.GetBytes(XBLParser.ReverseBytes((uint)(CommErrorTout * 1000)));
                    newNode = new XblNode((uint)MbsConfigTags.COMM_LAST, 4, data, false);
                    internalNode.Items.Add(newNode);
                }


                XblNode RTUNode = CreateRTUConfigNode();
                if (RTUNode != null)
                {
                    internalNode.Items.Add(RTUNode);
                }

                XblNode TCPNode = CreateTCPConfigNode();
                if (TCPNode != null)
                {
                    internalNode.Items.Add(TCPNode);
                }

                XblNode SignalsNode = CreateSignalsNode();
                if (SignalsNode != null)
                {
                    internalNode.Items.Add(SignalsNode);
                }

                XblNode SlavesNode = CresateSlavesNode();
                if (SlavesNode != null)
                {
                    internalNode.Items.Add(SlavesNode);
                }

                // Called after every child is added, so the container's length and data reflect
                // all of them.
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                internalNode = null;
                messageError = Resources.error_createInternalXBLNode;
                return false;
            }

        }

        /// <summary>
        /// Emits a slave array only in MULTIPLE slave mode with at least one slave; otherwise it
        /// returns null and CreateInternalXBLNode leaves the node out.
        /// </summary>
        private XblNode CresateSlavesNode()
        {
            if (MbSlavesArray != null
                && MbSlavesArray.Any()
                && SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                XblNode SlavesNode = new XblNode((uint)MbsConfigTags.MBSLAVES, 0, null, true);

                // The array is sized to the slave count up front, and each slot is filled and then
                // re-measured with UpdateArrayLenghtAndData before the next one.
                var tempArray = new XblArray((uint)MBSlaveTags.MBSLAVE, 0, null, true, MbSlavesArray.Count);

                for (int i = 0; i < MbSlavesArray.Count; i++)
                {
                    tempArray.Items[i] = MbSlavesArray[i].GenerateXblItem();
                    XBLParser.UpdateArrayLenghtAndData(ref tempArray, i);
                }
                SlavesNode.Items.Add(tempArray);

                return SlavesNode;
            }

            return null;
        }

        /// <summary>
        /// This method creates the XBL node corresponding to the RTU configuration
        /// </summary>
        /// <returns>XBL node corresponding to the RTU configuration or null if it is TCP mode</returns>
        private XblNode CreateRTUConfigNode()
        {
            // Only a TCP media value skips this node, so a media value that is neither TCP nor RTU
            // emits both the RTU and the TCP node.
            if (_media == (int)MbsMedia.TCP)
            {
                return null;
            }

            XblNode configNode = new XblNode((uint)MbsConfigTags.RTU_CONFIG, 0, null, true);

            //create first node
            XblNode newNode = new XblNode((uint)RtuConfigTags.BAUDRATE, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)_baudRate)), false);

            //create second node
            byte[] data = { BitConverter.GetBytes(_dataBits)[0] };
            XblNode newNode2 = new XblNode((uint)RtuConfigTags.DATABITS, 1, data, false);

            //create third node
            data = new byte[] { BitConverter.GetBytes(_parity)[0] };
            XblNode newNode3 = new XblNode((uint)RtuConfigTags.PARITY, 1, data, false);

            //create fourth node
            data = new byte[] { BitConverter.GetBytes(_stopBits)[0] };
            XblNode newNode4 = new XblNode((uint)RtuConfigTags.STOPBITS, 1, data, false);

            //create fifth node
            data = new byte[] { BitConverter.GetBytes(SlaveNumber)[0] };
            XblNode newNode5 = new XblNode((uint)RtuConfigTags.SLAVENO, 1, data, false);

            //create sixth node
            data = new byte[] { BitConverter.GetBytes(_connectionType)[0] };
            XblNode newNode6 = new XblNode((uint)RtuConfigTags.RS232_CONNECTION_TYPE, 1, data, false);


            // Children are added in tag order, and CheckRtuInfoFromXBL expects all six of them.
            configNode.Items.Add(newNode);
            configNode.Items.Add(newNode2);
            configNode.Items.Add(newNode3);
            configNode.Items.Add(newNode4);
            configNode.Items.Add(newNode5);
            configNode.Items.Add(newNode6);

            XBLParser.UpdateNodeLenghtAndData(ref configNode);

            return configNode;

        }

        /// <summary>
        /// This method creates the XBL node corresponding to the TCP configuration
        /// </summary>
        /// <returns>XBL node corresponding to the TCP configuration or null if it is RTU mode</returns>
        private XblNode CreateTCPConfigNode()
        {
            // Only an RTU media value skips this node; the port and keep-alive are each cast to
            // ushort, so values above 65535 keep only their low 16 bits.
            if (_media == (int)MbsMedia.RTU)
            {
                return null;
            }
            XblNode configNode = new XblNode((uint)MbsConfigTags.TCP_CONFIG, 0, null, true);
            byte[] bytePort = new byte[2];
            // GetBytes on a ushort already yields two bytes; the copy puts them in a fixed 2-byte
            // buffer, e.g. the default port 502.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this._tcpPort)), 0, bytePort, 0, 2);

            XblNode newNode = new XblNode((uint)TcpConfigTags.PORT, (uint)bytePort.Length, bytePort, false);
            configNode.Items.Add(newNode);

            bytePort = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this._keepAlive)), 0, bytePort, 0, 2);
            XblNode newNode2 = new XblNode((uint)TcpConfigTags.KEEP_ALIVE_TOUT, (uint)bytePort.Length, bytePort, false);
            configNode.Items.Add(newNode2);

            XBLParser.UpdateNodeLenghtAndData(ref configNode);
            return configNode;
        }

        /// <summary>
        /// This method creates the XBL node corresponding to the Signals configuration
        /// </summary>
        /// <returns>XBL node corresponding to the Signals configuration</returns>
        private XblNode CreateSignalsNode()
        {
            // Each enabled object writes its own item, and RegisterBase is passed to it. When
            // there are no enabled objects it returns null, and then the SIGNALS node is missing,
            // which CheckIntegrityXBL rejects.
            XblNode signalsNode = new XblNode((uint)MbsConfigTags.SIGNALS, 0, null, true);

            XblArray tempArray = new XblArray((uint)MbsParamTags.PARAM, 0, null, true, _enabledMbsObjects.Count);
            for (int i = 0; i < _enabledMbsObjects.Count; i++)
            {
                tempArray.Items[i] = _enabledMbsObjects[i].GenerateXblItem(RegisterBase);
                XBLParser.UpdateArrayLenghtAndData(ref tempArray, i);
            }
            if (_enabledMbsObjects.Count > 0)
            {
                signalsNode.Items.Add(tempArray);
                return signalsNode;
            }
            return null;
        }


        /// <summary>
        /// A new row's signal: 16 bits, format 0, address 0, bit 255, read only.
        /// </summary>
        public void CreateMBSObject(int idxConfig, int idxExternal, string description, bool state)
        {
            // The ninth argument gives the object a bit of 255 rather than the -1 used for "no
            // bit" elsewhere.
            CreateMBSObject(idxConfig, idxExternal, description, state, 16, 0, 0, 255, (int)MbsReadWrite.READ, false, false, false);
        }
        public void CreateMBSObject(int idxConfig, int idxExternal, string description, bool enabled, int dataLength, int format, int address, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false, int slaveIndex = -1)
        {
            // Forwards with a string length of -1; CheckProjectObjects rejects a STRING object
            // that still has that value.
            CreateMBSObject(idxConfig, idxExternal, description, enabled, dataLength, format, address, bit, readWrite, -1, isFixed, isVirtual, isGeneral, conversionID, conversionInverted, slaveIndex);
        }
        /// <summary>
        /// Appends a new object to _mbsObjects. IDs are cast to short. A conversionID other than -1
        /// becomes the only operation entry, with the given inversion flag, while ConversionID
        /// itself always starts at 255 until CreateConversionsTable fills it.
        /// </summary>
        public void CreateMBSObject(int idxConfig, int idxExternal, string description, bool enabled, int dataLength, int format, int address, int bit, int readWrite, int stringLenght, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false, int slaveIndex = -1)
        {
            MbsObject bObject = new MbsObject();
            bObject.Description = description;
            bObject.ConfigID = (short)idxConfig;
            bObject.ExternalID = (short)idxExternal;
            bObject.IsEnabled = enabled;
            bObject.DataLength = dataLength;
            bObject.Format = (MbmObjectType)format;
            bObject.Address = address;
            bObject.Bit = bit;
            bObject.ReadWrite = (MbsReadWrite)readWrite;
            bObject.StringLength = stringLenght;
            bObject.SlaveIndex = slaveIndex;
            bObject.OperationIDs = new List<ConversionId>();
            bObject.FilterIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId tmp = new ConversionId();
                tmp.ConversionIndex = (short)conversionID;
                tmp.IsInverted = conversionInverted;
                bObject.OperationIDs.Add(tmp);
            }
            bObject.ConversionID = 255;
            bObject.IsFixed = isFixed;
            bObject.IsVirtual = isVirtual;
            bObject.IsGeneral = isGeneral;
            _mbsObjects.Add(bObject);
        }

        // Update IdxConfig with the data row index
        internal void ReorderIdxConfigs()
        {
            // Renumbers every object so that ConfigID and ExternalID equal its list position; each
            // entry is rebuilt as a copy and stored back, e.g. after a deletion leaves IDs 0,1,3
            // they become 0,1,2.
            for (int i = 0; i < MbsObjects.Count; i++)
            {
                MbsObject newObject = new MbsObject(MbsObjects[i]);
                newObject.ConfigID = (short)i;
                newObject.ExternalID = (short)i;
                MbsObjects[i] = newObject;
            }
        }

        /// <summary>
        /// Adds a Modbus register mirroring a BACnet object and returns a copy of it. Inputs become
        /// read-only (rw 0) and others read/write (rw 2). FormatExtra decides the size, e.g.
        /// register 40 with FormatExtra 1 gives a 32-bit, format-3 object at address 40, which per
        /// ExtraDataFormat takes two addresses.
        /// </summary>
        public MbsObject CreateMBSObjectExtra(BACNetSrvObject bacObject, int register)
        {
            int dataLength;
            int format = 0;
            int address = register;
            int conversionId = 255;
            int rw;
            if (JalvirixBACnet.ObjectIsInput(bacObject))
            {
                rw = 0; //read only
            }
            else
            {
                rw = 2; //read/write
            }
            if (FormatExtra == 0)
            {
                dataLength = 16;
                format = 0;
            }
            else
            {
                dataLength = 32;
                format = 3;
            }
            // The BACnet object's ConversionID goes into the conversion parameter, so any value
            // other than -1 becomes an operation entry on the new object.
            CreateMBSObject(bacObject.ConfigID, bacObject.ExternalID, "", bacObject.Active, dataLength, format, address, conversionId, rw, bacObject.IsFixed, bacObject.IsVirtual, bacObject.IsGeneral, bacObject.ConversionID);

            // MbsObjects.Last() is the object just added, because CreateMBSObject appends to the
            // same list.
            return new MbsObject(MbsObjects.Last());
        }

        /// <summary>
        /// Reads the settings written by GetXMLProtocol and then appends the signals. Media,
        /// ByteOrder, UpdateCOV and the RTUConfig and TCPConfig attributes are required, and a
        /// missing one throws. AddressMode, TempSetpoint, CommErrorTout, RegisterBase, FormatExtra,
        /// KeepAlive and SlaveAddressMode fall back to defaults. Signals are added to the current
        /// list, not replacing it, while the slave list is always rebuilt.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            string tempMedia = node.SelectSingleNode("Media").InnerText;
            if (!int.TryParse(tempMedia, out _media))
            {
                //That is in case of a V3 project
                _media = (tempMedia == "True") ? 1 : 0;
            }
            _byteOrder = System.Convert.ToInt32(node.SelectSingleNode("ByteOrder").InnerText);
            _isUpdateCOV = System.Convert.ToBoolean(node.SelectSingleNode("UpdateCOV").InnerText);
            AddressMode = (MbsAddressMode)System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "AddressMode", "0"));
            TempSetpoint = (MbsTempSetpoint)System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TempSetpoint", "0"));
            // A project without CommErrorTout gets 180, not the 500 SetDefaultParams uses.
            CommErrorTout = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "CommErrorTout", "180"));
            RegisterBase = (ModbusBase)System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "RegisterBase", "0"));
            if (node.SelectSingleNode("FormatExtra") != null)
            {
                _formatExtra = System.Convert.ToInt32(node.SelectSingleNode("FormatExtra").InnerText);
            }
            else
            {
                _formatExtra = 0;
            }
            _connectionType = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["ConnectionType"].Value);
            _baudRate = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["Baudrate"].Value);
            _dataBits = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["DataBits"].Value);
            _parity = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["Parity"].Value);
            _stopBits = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["StopBits"].Value);
            _slaveNumber = System.Convert.ToInt32(node.SelectSingleNode("RTUConfig").Attributes["SlaveNumber"].Value);
            _tcpPort = System.Convert.ToInt32(node.SelectSingleNode("TCPConfig").Attributes["Port"].Value);
            if (node.SelectSingleNode("TCPConfig").Attributes["KeepAlive"] != null)
            {
                _keepAlive = System.Convert.ToInt32(node.SelectSingleNode("TCPConfig").Attributes["KeepAlive"].Value);
            }
            else
            {
                _keepAlive = 10;
            }

            TempSensorConfig = new TempSensor(node.SelectSingleNode("TemperatureSensor"));

            SlaveAddressMode = (SlaveAddressMode)System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "SlaveAddressMode", "0"));

            // Replaced even when the XML has no slave array, so after parsing the list is never
            // null, only possibly empty.
            MbSlavesArray = new List<MBSlave>();
            var tempNode = node.SelectSingleNode("MBSlavesArray");
            if (tempNode != null)
            {
                var tempList = tempNode.SelectNodes("MBSlave");
                foreach (XmlNode nodeObject in tempList)
                {
                    MbSlavesArray.Add(new MBSlave(nodeObject));
                }
            }
            XmlNode signalsNode = node.SelectSingleNode("Signals");
            ParseMBSObjectsXML(signalsNode);
        }

        // Update the filters/operations Ids of each point
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            // Drops filter and operation references whose index no longer exists, e.g. with three
            // filters any index above 2 is removed; with an empty list every index of 0 or more is
            // removed. Each object is copied, trimmed and stored back.
            for (int i = 0; i < MbsObjects.Count; i++)
            {
                MbsObject bObject = new MbsObject(MbsObjects[i]);
                // Delete filters with an id superior to the length of the Filters List
                for (int j = bObject.FilterIDs.Count; j > 0; j--)
                {
                    if (bObject.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        bObject.FilterIDs.RemoveAt(j - 1);
                    }                  
                }

                // Delete operations with an id superior to the length of the Operations List
                for (int j = bObject.OperationIDs.Count; j > 0; j--)
                {
                    if (bObject.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        bObject.OperationIDs.RemoveAt(j - 1);
                    }
                }
                MbsObjects[i] = bObject;
            }
        }

        /// <summary>
        /// A missing Signals element leaves the list as it was; each Signal child is appended in
        /// document order.
        /// </summary>
        internal void ParseMBSObjectsXML(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList signals = auxNode.SelectNodes("Signal");
            foreach (XmlNode node in signals)
            {
                _mbsObjects.Add(new MbsObject(node));
            }
        }

        /// <summary>
        /// Swaps an object with its neighbour, changing both objects' IDs by one so the IDs stay in
        /// list order. For example, moving index 2 down turns IDs 2 and 3 into 3 and 2, and the
        /// swap then puts them back in ascending order. Any move other than MOVE_DOWN is treated as
        /// up, and the neighbour index must exist.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                _mbsObjects[index].ConfigID++;
                _mbsObjects[index].ExternalID++;
                _mbsObjects[index + 1].ConfigID--;
                _mbsObjects[index + 1].ExternalID--;
                TypeUtils.SwapListItems<MbsObject>(_mbsObjects, index, index + 1);
            }
            else
            {
                _mbsObjects[index].ConfigID--;
                _mbsObjects[index].ExternalID--;
                _mbsObjects[index - 1].ConfigID++;
                _mbsObjects[index - 1].ExternalID++;
                TypeUtils.SwapListItems<MbsObject>(_mbsObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Writes the settings and signals under the given element in the names ParseProtocolXML
        /// reads, and returns that same element.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement XMLProtocolNode;

            XMLProtocolNode = xDoc.CreateElement("Media");
            XMLProtocolNode.InnerText = _media.ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("ByteOrder");
            XMLProtocolNode.InnerText = _byteOrder.ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("UpdateCOV");
            // bool.ToString gives "True" or "False", which Convert.ToBoolean reads back.
            XMLProtocolNode.InnerText = _isUpdateCOV.ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("AddressMode");
            XMLProtocolNode.InnerText = ((int)AddressMode).ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("TempSetpoint");
            XMLProtocolNode.InnerText = ((int)TempSetpoint).ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("FormatExtra");
            XMLProtocolNode.InnerText = _formatExtra.ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("CommErrorTout");
            XMLProtocolNode.InnerText = CommErrorTout.ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("RegisterBase");
            XMLProtocolNode.InnerText = ((int)RegisterBase).ToString();
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("RTUConfig");
            XMLProtocolNode.SetAttribute("ConnectionType", _connectionType.ToString());
            XMLProtocolNode.SetAttribute("Baudrate", _baudRate.ToString());
            XMLProtocolNode.SetAttribute("DataBits", _dataBits.ToString());
            XMLProtocolNode.SetAttribute("Parity", _parity.ToString());
            XMLProtocolNode.SetAttribute("StopBits", _stopBits.ToString());
            XMLProtocolNode.SetAttribute("SlaveNumber", _slaveNumber.ToString());
            node.AppendChild(XMLProtocolNode);

            XMLProtocolNode = xDoc.CreateElement("TCPConfig");
            XMLProtocolNode.SetAttribute("Port", _tcpPort.ToString());
            XMLProtocolNode.SetAttribute("KeepAlive", _keepAlive.ToString());
            node.AppendChild(XMLProtocolNode);

            node.AppendChild(TempSensorConfig.ToXML(xDoc));

            XMLProtocolNode = xDoc.CreateElement("SlaveAddressMode");
            XMLProtocolNode.InnerText = ((int)SlaveAddressMode).ToString();
            node.AppendChild(XMLProtocolNode);

            // Left out when there are no slaves; ParseProtocolXML then builds an empty list.
            if (MbSlavesArray != null && MbSlavesArray.Any())
            {
                XMLProtocolNode = xDoc.CreateElement("MBSlavesArray");
                foreach (var mbSlaveObject in MbSlavesArray)
                {

                    XMLProtocolNode.AppendChild(mbSlaveObject.ToXml(xDoc));
                }
                node.AppendChild(XMLProtocolNode);
            }

            XMLProtocolNode = xDoc.CreateElement("Signals");
            // All objects are written, enabled or not, so disabled rows survive a save and reload.
            foreach (var mbsObject in _mbsObjects)
            {
                XMLProtocolNode.AppendChild(mbsObject.ToXml(xDoc));
            }
            node.AppendChild(XMLProtocolNode);

            return node;
        }


        /// <summary>
        /// A limit of -1 accepts any count; otherwise the error text is the resource followed by
        /// the limit, e.g. a limit of 50 appends "50".
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxObjects == -1 || EnabledMbsObjects.Count <= MaxObjects)
            {
                errorMessage = "";
                return true;
            }
            else
            {
                errorMessage = Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the object at indexChanged from the grid row and stores the copy back. The
        /// index cell shows a 1-based number, so "5" becomes ConfigID 4, and ExternalID follows it.
        /// A null description becomes empty and a bit of "-" becomes -1. Null cells in the other
        /// columns throw here.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            MbsObject mbsObject = new MbsObject(_mbsObjects[indexChanged]);

            mbsObject.ConfigID = (short)(System.Convert.ToInt32(tempDataRow.Cells[_COL_CONFIGID].Value.ToString()) - 1);
            mbsObject.ExternalID = mbsObject.ConfigID;
            mbsObject.IsEnabled = System.Convert.ToBoolean(tempDataRow.Cells[_COL_ENABLED].Value.ToString());
            if (tempDataRow.Cells[_COL_DESCRIPTION].Value == null)
            {
                mbsObject.Description = "";
            }
            else
            {
                mbsObject.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            }

            mbsObject.DataLength = IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_LENBITS].Value.ToString());
            mbsObject.Format = (MbmObjectType)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_FORMAT].Value.ToString());
            mbsObject.ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_RW].Value.ToString());
            mbsObject.StringLength = IntesisMb.GetStringLengthFromString(tempDataRow.Cells[COL_STRINGLENGTH].Value.ToString());
            if (tempDataRow.Cells[COL_BIT].Value.ToString() == "-")
            {
                mbsObject.Bit = -1;
            }
            else
            {
                mbsObject.Bit = (short)System.Convert.ToInt32(tempDataRow.Cells[COL_BIT].Value);
            }
            // The address is cast to short, so values above 32767 would wrap; the row checks limit
            // it to MaxAddressValue first.
            mbsObject.Address = (short)System.Convert.ToInt32(tempDataRow.Cells[COL_ADDRESS].Value);

            _mbsObjects[indexChanged] = mbsObject;
        }

        /// <summary>
        /// False both when the list is null and when no object is enabled.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (_mbsObjects != null)
            {
                if (_mbsObjects.Exists(x => x.IsEnabled == true))
                {
                    return true;
                }
            }

            return false;
        }

        // Populate each cell of the DataGridView columns
        internal void PopulateRow(ref DataGridViewRow row, int i, bool stringFormatAvailable = false)
        {
            // The object at position i writes its own cells, and AutoEnumRegistersHandler is
            // passed along.
            _mbsObjects[i].GenerateRow(ref row, AutoEnumRegistersHandler, stringFormatAvailable);
        }

        /// <summary>
        /// Looks the enabled object up by ConfigID rather than by position, so i is a config ID
        /// here; when none matches, the row is left untouched.
        /// </summary>
        internal void PopulateExtraRow(ref DataGridViewRow row, int i)
        {
            if (_enabledMbsObjects.Any(x => x.ConfigID == i))
            {
                var extraRow = _enabledMbsObjects.FirstOrDefault(x => x.ConfigID == i);
                if (extraRow != null)
                {
                    extraRow.GenerateRow(ref row, AutoEnumRegistersHandler, false);
                }
            }
        }

        // Check if the row is editable or not
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // Sets which cells are editable for the current values, and forces placeholder values,
            // in a fixed order. The length check runs before the format checks, so a 1-bit row has
            // its format shown as "-". isCorrect is only ever set to false here, so the caller's
            // starting value stands when nothing fails.
            var row = dataGridViewRow;

            row.Cells[COL_CONFIGID].ReadOnly = true;
            row.Cells[COL_ENABLED].ReadOnly = false;

            if (indexChanged == COL_BIT)
            {
                // Only digits pass, so an empty, negative or non-numeric bit fails.
                if (dataGridViewRow.Cells[COL_BIT].Value == null || !Regex.IsMatch(dataGridViewRow.Cells[COL_BIT].Value.ToString(), "^\\d+$"))
                {
                    isCorrect = false;
                }
            }
            if (indexChanged == COL_ADDRESS)
            {
                // Digits only and no higher than MaxAddressValue; the number is parsed only after
                // the pattern matched, because || stops at the first true test.
                if ((dataGridViewRow.Cells[COL_ADDRESS].Value == null) || (!Regex.IsMatch(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString(), "^\\d+$")) || Convert.ToInt32(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString()) > MaxAddressValue)
                {
                    isCorrect = false;
                }
            }

            if (dataGridViewRow.Cells[COL_LENBITS].Value.ToString() == "1") //BOOLEAN
            {
                row.Cells[COL_FORMAT].ReadOnly = true;
                row.Cells[COL_FORMAT].Value = "-";
                row.Cells[COL_BIT].ReadOnly = true;
                row.Cells[COL_BIT].Value = "-";
            }
            else
            {
                row.Cells[COL_FORMAT].ReadOnly = false;
            }

            //BITFIELDS
            if (dataGridViewRow.Cells[COL_FORMAT].Value.ToString().StartsWith("4")) //BITFIELDS
            {
                row.Cells[COL_LENBITS].ReadOnly = true;
                row.Cells[COL_LENBITS].Value = "16"; //Mandatory
                row.Cells[COL_BIT].ReadOnly = false;
                if (row.Cells[COL_BIT].Value.ToString() == "-")
                {
                    row.Cells[COL_BIT].Value = "0";
                }
            }
            else
            {
                // Every non-bitfield row gets its bit locked to "-", including 1-bit rows.
                row.Cells[COL_BIT].ReadOnly = true;
                row.Cells[COL_BIT].Value = "-";
            }

            //STRING FORMAT
            if (dataGridViewRow.Cells[COL_FORMAT].Value.ToString().StartsWith("5"))
            {
                row.Cells[COL_LENBITS].ReadOnly = true;
                row.Cells[COL_LENBITS].Value = "-";
                row.Cells[COL_STRINGLENGTH].ReadOnly = false;
            }
            else
            {
                row.Cells[COL_STRINGLENGTH].ReadOnly = true;
                row.Cells[COL_STRINGLENGTH].Value = "-";
            }

            // Returns the row that was passed in, with its cells changed in place.
            return dataGridViewRow;
        }

        /// <summary>
        /// Returns the address header text for the current base as a one-item array.
        /// </summary>
        internal object[] GetNameColumnByBase()
        {
            //#20193: Change based on Modbus base

            return new object[] { Resources.mbm_address + (RegisterBase == ModbusBase.BASE_0 ? " (0-based)" : " (1-based)") };
        }

        // Depending on the control that has been changed, update _mbusObject info
        internal void UpdateInfoInternal(object sender, EventArgs e, ref bool hasChanged, ref bool needUpdateSignals, ref bool needUpdateColumn)
        {
            // Copies the changed control's value into the matching setting, chosen by the
            // control's Name. hasChanged is set only when the value really differs, except for
            // cb_dataType, which always sets it. needUpdateColumn is set only for a base change
            // and needUpdateSignals only for a slave-mode change. Unknown names are ignored, and
            // numeric text that does not parse throws.
            var control = (Control)sender;
            switch (control.Name)
            {
                case "cb_byteOrder":
                    var cbByteOrder = (ComboBox)control;
                    if (ByteOrder != cbByteOrder.SelectedIndex)
                    {
                        hasChanged = true;
                    }
                    // The cast to short widens back to int on assignment, so the stored value
                    // equals the selected index.
                    ByteOrder = (short)cbByteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    var cbMedia = (ComboBox)control;
                    if (Media != cbMedia.SelectedIndex)
                    {
                        hasChanged = true;
                    }
                    Media = (short)cbMedia.SelectedIndex;
                    break;
                case "cb_conType":
                    var cbConType = (ComboBox)control;
                    if (ConnectionType != cbConType.SelectedIndex)
                    {
                        hasChanged = true;
                    }
                    ConnectionType = (short)cbConType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    var cbBaudrate = (ComboBox)control;
                    if (BaudRate != Convert.ToInt32(cbBaudrate.Text))
                    {
                        hasChanged = true;
                    }
                    BaudRate = Convert.ToInt32(cbBaudrate.Text);
                    break;
                case "cb_dataBits":
                    var cbDataBits = (ComboBox)control;
                    if (DataBits != Convert.ToInt32(cbDataBits.Text))
                    {
                        hasChanged = true;
                    }
                    DataBits = Convert.ToInt32(cbDataBits.Text);
                    break;
                case "cb_parity":
                    var cbParity = (ComboBox)control;
                    if (Parity != cbParity.SelectedIndex)
                    {
                        hasChanged = true;
                    }
                    Parity = cbParity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    var cbStopBits = (ComboBox)control;
                    if (StopBits != Convert.ToInt32(cbStopBits.Text))
                    {
                        hasChanged = true;
                    }
                    StopBits = Convert.ToInt32(cbStopBits.Text);
                    break;
                case "cb_dataType":
                    var cbDataType = (ComboBox)control;
                    // Each preset sets data bits, stop bits and parity together, e.g. index 1
                    // gives 8 data bits, 1 stop bit and parity 2; LoadFormOptions uses the same
                    // four combinations to pick the index.
                    if (cbDataType.SelectedIndex == 0)
                    {
                        DataBits = 8;
                        StopBits = 1;
                        Parity = 0;
                    }
                    else if (cbDataType.SelectedIndex == 1)
                    {
                        DataBits = 8;
                        StopBits = 1;
                        Parity = 2;
                    }
                    else if (cbDataType.SelectedIndex == 2)
                    {
                        DataBits = 8;
                        StopBits = 1;
                        Parity = 1;
                    }
                    else if (cbDataType.SelectedIndex == 3)
                    {
                        DataBits = 8;
                        StopBits = 2;
                        Parity = 0;
                    }
                    hasChanged = true;
                    break;
                case "nb_slaveNumber":
                    var nbSlaveNumber = (NumericUpDown)control;
                    if (SlaveNumber != nbSlaveNumber.Value)
                    {
                        hasChanged = true;
                    }
                    SlaveNumber = (int)nbSlaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    var nbTcpPort = (NumericUpDown)control;
                    if (TcpPort != nbTcpPort.Value)
                    {
                        hasChanged = true;
                    }
                    TcpPort = (int)nbTcpPort.Value;
                    break;
                case "nb_keepAlive":
                    var nbKeepAlive = (NumericUpDown)control;
                    if (KeepAlive != nbKeepAlive.Value)
                    {
                        hasChanged = true;
                    }
                    KeepAlive = (int)nbKeepAlive.Value;
                    break;
                case "rb_updateCOV":
                    var rbUpdateCOV = (RadioButton)sender;
                    if (IsUpdateCOV != rbUpdateCOV.Checked)
                    {
                        hasChanged = true;
                    }
                    IsUpdateCOV = rbUpdateCOV.Checked;
                    break;

                case "nb_commLossTout":
                    var nb_commLossTout = (NumericUpDown)control;
                    if (CommErrorTout != nb_commLossTout.Value)
                    {
                        hasChanged = true;
                    }
                    CommErrorTout = (int)nb_commLossTout.Value;

                    break;

                case "cb_baseRegister":
                    var cb_baseRegister = (ComboBox)control;
                    // The address column header depends on the base, hence the column refresh
                    // flag.
                    if ((int)RegisterBase != cb_baseRegister.SelectedIndex)
                    {
                        needUpdateColumn = true;
                        hasChanged = true;
                    }
                    RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
                case "rb_singleSlave":
                    // Both radio buttons raise events when the choice flips; only the one becoming
                    // checked changes the mode, so the unchecking event does nothing.
                    if (((RadioButton)sender).Checked)
                    {
                        if (SlaveAddressMode != SlaveAddressMode.SINGLE)
                        {
                            hasChanged = true;
                            needUpdateSignals = true;
                        }
                        SlaveAddressMode = SlaveAddressMode.SINGLE;
                    }
                    break;
                case "rb_multipleSlave":
                    if (((RadioButton)sender).Checked)
                    {
                        if (SlaveAddressMode != SlaveAddressMode.MULTIPLE)
                        {
                            needUpdateSignals = true;
                            hasChanged = true;
                        }
                        SlaveAddressMode = SlaveAddressMode.MULTIPLE;
                    }
                    break;

            }
            return;

        }

        // Check if there are objects that have errors
        internal string CheckProjectObjects(List<MbsObject> activeMBSElements, ref int firstError)
        {
            // Returns "0" when every object passes, otherwise the first error message, with
            // firstError set to the ConfigID at fault; for overlaps this is the other object's ID.
            // Per object the checks run in order: missing format, a string with no length, an
            // address overlap for its kind, then address 0 under base 1.
            foreach (var obj in activeMBSElements)
            {
                //check formats
                if (obj.Format == MbmObjectType.NO_FORMAT)
                {
                    firstError = obj.ConfigID;
                    return Resources.error_selectValidFormat;
                }
                if (obj.Format == MbmObjectType.STRING && obj.StringLength == -1)
                {
                    firstError = obj.ConfigID;
                    return Resources.error_selectValidString;
                }
                int address = obj.Address;
                int dataLength = obj.DataLength;
                int stringLength = obj.StringLength;
                int slaveIdx = obj.SlaveIndex;
                MbmObjectType format = obj.Format;
                int bit = obj.Bit;
                // A 16-bit object clashes with any other object on the same slave at the same
                // address whose length is not 32.
                if ((dataLength == 16) && !(format == MbmObjectType.BITFIELDS))
                {
                    int found = activeMBSElements.FindIndex(x => ((x.DataLength != 32) && (format != MbmObjectType.BITFIELDS) && (address == x.Address) && (slaveIdx == x.SlaveIndex)) && !(x.ConfigID == obj.ConfigID));
                    if (found != -1)
                    {
                        firstError = activeMBSElements[found].ConfigID;
                        return Resources.error_addrRepeated;
                    }
                }
                else if ((dataLength == 32) && !(format == MbmObjectType.BITFIELDS))
                {
                    // A 32-bit object takes two registers, e.g. at address 10 it clashes with any
                    // other object on the same slave at 10 or 11.
                    int found = activeMBSElements.FindIndex(x => (((address == x.Address) || ((address + 1) == x.Address)) && (slaveIdx == x.SlaveIndex)) && !(x.ConfigID == obj.ConfigID));
                    if (found != -1)
                    {
                        firstError = activeMBSElements[found].ConfigID;
                        return Resources.error_addrRepeated;
                    }
                }
                else if (format == MbmObjectType.BITFIELDS)
                {
                    int found = activeMBSElements.FindIndex(x => ((format == x.Format) && (address == x.Address) && (bit == x.Bit) && (slaveIdx == x.SlaveIndex)
                    && !(x.ConfigID == obj.ConfigID)));
                    if (found != -1)
                    {
                        firstError = activeMBSElements[found].ConfigID;
                        return Resources.error_bitRepeated;
                    }
                }
                else if (format == MbmObjectType.STRING)
                {
                    // Objects whose length is neither 16 nor 32 and whose format is STRING reach
                    // this range check; the string covers half its length in registers, e.g.
                    // length 20 at address 100 covers 100 to 109.
                    int addressEnd = address + (stringLength / 2);
                    int found = activeMBSElements.FindIndex(x => (x.ConfigID != obj.ConfigID) && (slaveIdx == x.SlaveIndex) && ((x.Address >= address && x.Address < addressEnd)));
                    if (found != -1)
                    {
                        firstError = activeMBSElements[found].ConfigID;
                        return Resources.error_addrUsed;
                    }
                }
                // Under base 1 the lowest address is 1, so 0 is rejected.
                if (address == 0 && RegisterBase == ModbusBase.BASE_1)
                {
                    firstError = obj.ConfigID;
                    return Resources.error_check_invalidAdressBase1;
                }

            }
            return "0";
        }

        /// <summary>
        /// Fails when any slave address is above 255; the slave list must not be null.
        /// </summary>
        internal bool CheckParams(out string errorMessage)
        {
            if (MbSlavesArray.Exists(x => x.Address > 255))
            {
                errorMessage = Resources.warning_slaveAddressInvalid;
                return false;
            }
            errorMessage = "";
            return true;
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
        /// Shifts the IDs of every object after offset by increment, e.g. offset 3 and increment 2
        /// move the object with ConfigID 4 to 6; the object at offset is not changed. Each entry is
        /// copied and stored back.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            //Save config
            for (int i = offset + 1; i < _mbsObjects.Count; i++)
            {
                var newValue = _mbsObjects[i].ConfigID + increment;

                MbsObject obj = new MbsObject(_mbsObjects[i]);
                obj.ConfigID = (short)newValue;
                obj.ExternalID = (short)newValue;
                _mbsObjects[i] = obj;
            }
        }

        /// <summary>
        /// Builds a new object from a row without adding it to the list. offsetColumn shifts every
        /// column index for grids where these columns start later. ConfigID and ExternalID both
        /// take offsetCfgId, isError marks the object both fixed and virtual, and an empty address
        /// becomes 0.
        /// </summary>
        internal MbsObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false, bool isGeneral = false, bool getConversions = true)
        {
            MbsObject obj = new MbsObject();
            obj.ConfigID = (short)offsetCfgId;
            obj.ExternalID = obj.ConfigID;
            obj.IsEnabled = System.Convert.ToBoolean(row.Cells[_COL_ENABLED + offsetColumn].Value);
            obj.ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(row.Cells[COL_RW + offsetColumn].Value.ToString());
            obj.StringLength = IntesisMb.GetStringLengthFromString(row.Cells[COL_STRINGLENGTH + offsetColumn].Value.ToString());
            // A leading NUL marks a multiselect placeholder; every NUL is removed from the cell
            // itself before the description is read.
            if (row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString().StartsWith("\0"))
            {
                //Clear Multiselect invalid value
                row.Cells[_COL_DESCRIPTION + offsetColumn].Value = row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString().Replace("\0", "");
            }
            obj.Description = row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString();
            obj.DataLength = IntesisMb.GetIndexFromString(row.Cells[_COL_LENBITS + offsetColumn].Value.ToString());
            obj.Format = (MbmObjectType)IntesisMb.GetIndexFromString(row.Cells[_COL_FORMAT + offsetColumn].Value.ToString());
            if (row.Cells[_COL_BIT + offsetColumn].Value.ToString() == "-")
            {
                obj.Bit = -1;
            }
            else
            {
                obj.Bit = (short)System.Convert.ToInt32(row.Cells[_COL_BIT + offsetColumn].Value);
            }
            if (string.IsNullOrEmpty(row.Cells[_COL_ADDRESS + offsetColumn].Value.ToString()))
            {
                obj.Address = 0;
            }
            else
            {
                obj.Address = (short)System.Convert.ToInt32(row.Cells[_COL_ADDRESS + offsetColumn].Value);
            }
            if (getConversions)
            {
                // Filters and operations are both parsed from the second-to-last cell of the row,
                // with the second flag telling the two apart.
                obj.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, row.Cells[row.Cells.Count - 2].Value.ToString());
                obj.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, row.Cells[row.Cells.Count - 2].Value.ToString());
            }
            else
            {
                obj.FilterIDs = new List<ConversionId>();
                obj.OperationIDs = new List<ConversionId>();
            }
            if (isError)
            {
                obj.IsFixed = true;
                obj.IsVirtual = true;
            }
            else
            {
                obj.IsFixed = false;
                obj.IsVirtual = false;
            }
            obj.IsGeneral = isGeneral;
            return obj;
        }

        /// <summary>
        /// Appends an enabled, 16-bit, format-0, read-only object at address 0 with bit -1 and the
        /// given description; any exception is logged and reported as false.
        /// </summary>
        internal bool ExtractObjectInfoFromESFRow(DataGridViewRow row, int cfgID, bool isESF, string description)
        {
            try
            {
                CreateMBSObject(cfgID, cfgID, description, true, 16, 0, 0, -1, 0, false, false, false);

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        internal void ReplaceObjectFromESFRow(DataGridViewRow row, int objectIndex, bool isESF)
        {
            MbsObject newObject = new MbsObject(_mbsObjects[objectIndex]);

            _mbsObjects[objectIndex] = newObject;
        }

        internal void UpdateMBSParametersFromXBL(XblNode mbsXBL)
        {
            //Empty because we don't update any parameter from XBL file
        }

        /// <summary>
        /// Only TRIGGER and READWRITE objects can be written; every other mode returns false.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {

            if (_mbsObjects[index].ReadWrite == MbsReadWrite.TRIGGER || _mbsObjects[index].ReadWrite == MbsReadWrite.READWRITE)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Appends the shifted indexes of five columns, e.g. offset 10 adds 10, 12, 14, 15 and 17.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_CONFIGID + offset);
            visibleCols.Add(COL_DESCRIPTION + offset);
            visibleCols.Add(COL_FORMAT + offset);
            visibleCols.Add(COL_ADDRESS + offset);
            visibleCols.Add(COL_RW + offset);
        }

        /// <summary>
        /// The address and enabled columns stay editable even for virtual objects; any other column
        /// of a virtual object is refused, while a negative column index is allowed.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            if (columnIndex == COL_ADDRESS || columnIndex == COL_ENABLED)
            {
                return true;
            }
            if (columnIndex >= 0 && _mbsObjects[rowIndex].IsVirtual)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Numbers the addresses of the selected cells from startIndex in steps of increment,
        /// ordered by grid row, e.g. start 100 and step 2 on three rows give 100, 102 and 104. If
        /// any selected cell is outside the address column, it returns false before changing
        /// anything.
        /// </summary>
        internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset = 0)
        {
            List<DataGridViewCell> dataGrid = new List<DataGridViewCell>();

            foreach (DataGridViewCell cell in cellCollection)
            {
                if (cell.ColumnIndex != COL_ADDRESS + colOffset)
                {
                    return false;
                }
                dataGrid.Add(cell);
            }

            dataGrid = dataGrid.OrderBy(x => x.RowIndex).ToList();
            int nextRegister = startIndex;
            for (int i = 0; i < dataGrid.Count; i++)
            {
                //Update the value got from the DataGridView but don't notify
                int rowIndex = Convert.ToInt32(dataGrid[i].OwningRow.Cells[0].Value) - 1;
                MbsObject newMbsObject = new MbsObject(_mbsObjects[rowIndex]);
                newMbsObject.Address = nextRegister;
                _mbsObjects[rowIndex] = newMbsObject;
                //Notify this component with an event
                UpdateObjectInDataGridView(new CellModificationModel() { ColIndex = COL_ADDRESS + colOffset, NewValue = newMbsObject.Address.ToString(), ObjIndex = -1, RowIndex = dataGrid[i].RowIndex }, new EventArgs());
                nextRegister += increment;
            }
            return true;
        }

        /// <summary>
        /// Raised by AutoEnumRegisters with a CellModificationModel as sender.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;

        /// <summary>
        /// Passed to each object's GenerateRow when rows are populated.
        /// </summary>
        public event EventHandler AutoEnumRegistersHandler;

        /// <summary>
        /// Pushes the settings into the form's controls. isLoadingParams stays true for the whole
        /// block of assignments, so code reading it during these changes sees a load in progress.
        /// Indexes or values outside a control's range throw, as WinForms does for SelectedIndex
        /// and NumericUpDown.Value.
        /// </summary>
        public override void LoadFormOptions(Form internalForm)
        {
            var FormMbs = (frmInternalMBS)internalForm;
            FormMbs.isLoadingParams = true;
            if (_rtuEnabled)
            {
                FormMbs.cb_media.SelectedIndex = _media;
            }
            else
            {
                // With RTU disabled, both the combo and the stored media are forced to 1 so the
                // saved project matches what the form shows.
                FormMbs.cb_media.SelectedIndex = 1;
                FormMbs.cb_media.Enabled = false;
                _media = 1;
            }
            FormMbs.cb_byteOrder.SelectedIndex = _byteOrder;
            if (_isUpdateCOV)
            {
                FormMbs.rb_updateCOV.Checked = true;
                FormMbs.rb_updateAlways.Checked = false;
            }
            else
            {
                FormMbs.rb_updateCOV.Checked = false;
                FormMbs.rb_updateAlways.Checked = true;
            }
            FormMbs.cb_analogFormat.SelectedIndex = _formatExtra;
            FormMbs.cb_addressMode.SelectedIndex = (int)AddressMode;
            FormMbs._addressMode = (int)AddressMode;
            // The temperature setpoint panel is only shown in V4_COMP address mode when the
            // feature is enabled; the combo is set in either case.
            if (AddressMode == MbsAddressMode.V4_COMP && TempSetpointEnabled)
            {
                FormMbs.p_tempSP.Visible = true;
            }
            FormMbs.cb_tempSetPoint.SelectedIndex = (int)TempSetpoint;
            FormMbs.nb_commLossTout.Value = CommErrorTout;
            FormMbs.cb_baseRegister.SelectedIndex = (int)RegisterBase;
            FormMbs.cb_baudrate.Text = _baudRate.ToString();
            FormMbs.cb_dataBits.Text = _dataBits.ToString();
            FormMbs.cb_parity.SelectedIndex = _parity;
            FormMbs.cb_stopBits.Text = _stopBits.ToString();
            FormMbs.cb_conType.SelectedIndex = _connectionType;
            FormMbs.nb_slaveNumber.Value = _slaveNumber;
            if (!RS232Enabled)
            {
                FormMbs.cb_conType.Enabled = false;
                FormMbs.cb_conType.SelectedIndex = 1;
                _connectionType = 1;
            }
            // Picks the preset matching the serial settings; a combination outside the four
            // presets leaves the combo as it was.
            if (_dataBits == 8 && _parity == 0 && _stopBits == 1)
            {
                FormMbs.cb_dataType.SelectedIndex = 0;
            }
            else if (_dataBits == 8 && _parity == 2 && _stopBits == 1)
            {
                FormMbs.cb_dataType.SelectedIndex = 1;
            }
            else if (_dataBits == 8 && _parity == 1 && _stopBits == 1)
            {
                FormMbs.cb_dataType.SelectedIndex = 2;
            }
            else if (_dataBits == 8 && _parity == 0 && _stopBits == 2)
            {
                FormMbs.cb_dataType.SelectedIndex = 3;
            }
            FormMbs.nb_tcpPort.Value = _tcpPort;
            FormMbs.nb_keepAlive.Value = _keepAlive;
            if (TempSensorEnabled)
            {
                FormMbs.cb_tempSensorEnabled.Checked = TempSensorConfig.Enabled;
            }
            if (SlaveAddressMode == SlaveAddressMode.SINGLE)
            {
                FormMbs.rb_singleSlave.Checked = true;
            }
            else
            {
                FormMbs.rb_multipleSlave.Checked = true;
            }

            FormMbs.isLoadingParams = false;
        }

        /// <summary>
        /// Next free address after the highest one: the highest address plus 2 if the first object
        /// found at that address is 32-bit, otherwise plus 1. For example, a 32-bit object at 120
        /// gives 122. An empty list gives 0, and the result is capped at MAX_ADDRESS_VALUE.
        /// </summary>
        internal int GetMaxAddress()
        {
            var address = 0;
            if (MbsObjects != null && MbsObjects.Count > 0)
            {
                address = MbsObjects.Max(x => x.Address);
                if (MbsObjects.Find(x => x.Address == address).DataLength == 32)
                {
                    address += 2;
                }
                else
                {
                    address += 1;
                }
            }

            if (address >= MAX_ADDRESS_VALUE)
            {
                address = MAX_ADDRESS_VALUE;
            }

            return address;
        }

        /// <summary>
        /// True only for the bit, format, address and read/write columns.
        /// </summary>
        internal bool VisibleSummaryCol(int index)
        {
            if (index == COL_BIT)
                return true;
            if (index == COL_FORMAT)
                return true;
            if (index == COL_ADDRESS)
                return true;
            if (index == COL_RW)
                return true;
            return false;
        }

        /// <summary>
        /// Only the index column sorts as a number.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_CONFIGID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks one cell value against its column's rule, with the generic invalid-value message
        /// as the default. Lengths must be 1, 16 or 32, bits 0 to 15 or a dash, and string lengths
        /// 20 or 26. The address must lie between 0 and MaxAddressValue, with its own message.
        /// Index and description accept anything, and unknown columns fail. Non-string values throw
        /// in the columns that cast to string.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = Resources.error_invalidValue;
            switch (columnIndex)
            {
                case _COL_ENABLED:
                    List<Type> typesEnabled = new List<Type> { typeof(string), typeof(bool) };
                    if (TypeUtils.CheckBoolean(value, out bool dummyB, typesEnabled))
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_LENBITS:
                    if (TypeUtils.CheckIntegerInList((string)value, new List<int> { 1, 16, 32 }))
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_FORMAT:
                    if (IntesisMb.GetIndexFromFormatString((string)value) != null)
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_ADDRESS:
                    if (TypeUtils.CheckUInt32((string)value, out uint dummyAddress, 0, (ulong)MaxAddressValue))
                        break;
                    errorMessage = QuameTix.Protocols.MB.External.Resources.col_error_MBMAddress;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_BIT:
                    if (TypeUtils.CheckUIntAndDash((string)value, out uint dummyBit, 0, 15))
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_RW:
                    if (IntesisMb.GetMBSFromRWString((string)value) != null)
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_STRINGLENGTH:
                    if (TypeUtils.CheckIntegerInList((string)value, new List<int> { 20, 26 }))
                        break;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_CONFIGID:
                case _COL_DESCRIPTION:
                    error = RowValidation.OK;
                    return true;
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }

            error = RowValidation.OK;
            return true;
        }

        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id, ref string stringValue)
        {
            // Reads a change line of the form "<prefix>:<hex index>=<value>;..." The hex index is
            // a position in EnabledMbsObjects, e.g. "0MS:0000000A=12.5;..." refers to position 10
            // and id becomes that object's ConfigID. String signals fill stringValue and leave
            // value untouched. Other signals turn "f" or an empty value into 255.
            string[] lines = line.Split(new char[] { '=' });
            stringValue = null;
            int idPoints = int.Parse(lines[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            id = _enabledMbsObjects[idPoints].ConfigID;
            if (_enabledMbsObjects[idPoints].Format == MbmObjectType.STRING)
            {
                stringValue = TypeUtils.ConvertHexStringToString(lines[1].Split(';')[0]);
            }
            else
            {
                if (lines[1].Split(';')[0] == "f" || lines[1] == "")
                {
                    value = 255;
                }
                else
                {
                    string separated = lines[1].Split(';')[0];
                    value = TypeUtils.ParseDoubleFromValueString(separated);
                }
            }
        }

        /// <summary>
        /// Builds a write line for the enabled object with that ConfigID, using its list position,
        /// and prefixes it with "0MS:". On failure any message is shown over the first open form
        /// and an empty string is returned; an empty line also gives "".
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID)
        {
            int idOfObject = _enabledMbsObjects.FindIndex(x => x.ConfigID == objConfigID);
            if (!IntesisMb.CreateMBSSignalViewerLineNoPrefix(_enabledMbsObjects[idOfObject], idOfObject, value, out var line, out var message, false))
            {
                if (!string.IsNullOrEmpty(message))
                {
                    MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return "";
            }
            if (!string.IsNullOrEmpty(line))
            {
                return "0MS:" + line;
            }

            return "";
        }

        /// <summary>
        /// Asks for a value by list position, written as 8-digit uppercase hex, e.g. position 26
        /// gives "0MS:0000001A?"; ParseInternalChangeOfValue reads the same hex index back.
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID)
        {
            int idOfObject = _enabledMbsObjects.FindIndex(x => x.ConfigID == objConfigID);
            string hexIndex = idOfObject.ToString("X");
            hexIndex = hexIndex.PadLeft(8, '0');
            return "0" + _myPrefix + ":" + hexIndex + "?";
        }

        /// <summary>
        /// Accepts a protocol node only if it has MEDIA, at least one of RTU_CONFIG and TCP_CONFIG
        /// (each present one must hold its full set of tags), and a SIGNALS node with valid items.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            //check media
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.MEDIA, null))
            {
                return false;
            }

            //check RTU/TCP
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.RTU_CONFIG, null) | JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.TCP_CONFIG, null))
            {
                if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.RTU_CONFIG, null))
                {
                    if (!CheckRtuInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, (int)MbsConfigTags.RTU_CONFIG)))
                    {
                        return false;
                    }
                }
                if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.TCP_CONFIG, null))
                {
                    if (!CheckTcpInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, (int)MbsConfigTags.TCP_CONFIG)))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            //check signals
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, (int)MbsConfigTags.SIGNALS, null))
            {
                //check signals
                if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, (int)MbsConfigTags.SIGNALS)))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expects the array as the first child, as CreateSignalsNode writes it; an empty array
        /// fails, and every item must carry the address, read/write and enabled tags.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode objectsNode)
        {
            XblArray signalsArray = (XblArray)objectsNode.Items[0];
            if (!signalsArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < signalsArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, (int)MbsParamTags.REG_ADDRESS, null))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, (int)MbsParamTags.KNX_RW, null))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, (int)MbsParamTags.KNX_ENABLED, null))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requires the same six tags CreateRTUConfigNode writes.
        /// </summary>
        private bool CheckRtuInfoFromXBL(XblNode rtuNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.BAUDRATE, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.DATABITS, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.PARITY, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.STOPBITS, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.SLAVENO, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, (int)RtuConfigTags.RS232_CONNECTION_TYPE, null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires the port and keep-alive tags CreateTCPConfigNode writes.
        /// </summary>
        private bool CheckTcpInfoFromXBL(XblNode tcpNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, (int)TcpConfigTags.PORT, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, (int)TcpConfigTags.KEEP_ALIVE_TOUT, null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the row with conversions read from the row and appends it; the new object's IDs
        /// are configId and are not checked against existing ones.
        /// </summary>
        internal void ImportObjectFromExcelRow(DataGridViewRow excelRow, int columnOffset, int configId)
        {
            var tempObject = ExtractObjectInfoFromRow(excelRow, columnOffset, configId);
            MbsObjects.Add(tempObject);
        }

        /// <summary>
        /// Virtual objects never take shared conversions, and every other object must match the
        /// first object's read/write mode.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (_mbsObjects[objectIndex].IsVirtual)
                return false;

            ConversionObject thisObject = new ConversionObject(_mbsObjects[firstObjectIndex]);
            ConversionObject newObject = new ConversionObject(_mbsObjects[objectIndex]);
            if (thisObject.RwMode != newObject.RwMode)
                return false;

            return true;
        }

        internal void DisableRTU()
        {
            // Sets both the stored media and the form combo to TCP; _myForm must exist.
            Media = (int)MbsMedia.TCP;
            _myForm.cb_media.SelectedIndex = (int)MbsMedia.TCP;
        }

        /// <summary>
        /// The slave address is index plus SlaveNumber, e.g. SlaveNumber 1 and index 2 give address
        /// 3; if a slave with that address exists, nothing is added. The slave list must not be
        /// null.
        /// </summary>
        internal void CreateMbSlave(int index, string description)
        {
            var nextIndex = index;
            nextIndex += SlaveNumber;
            if (!MbSlavesArray.Any(x => x.Address == nextIndex))
            {
                MbSlavesArray.Add(new MBSlave { Address = nextIndex, Description = description });
            }
        }
    }
}
