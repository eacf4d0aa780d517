/*
 * Holds the configuration of an ASCII internal protocol and converts it between the forms the
 * program uses. That configuration is made of channel settings, serial and TCP connection
 * parameters, and a list of AsciiObject signals. Objects come in from project XML
 * (ParseProtocolXML), from tab-separated signal files (ParseASCIIObjectsFromV4) or from grid rows,
 * and go back out to XML (GetXMLProtocol) or to a tagged binary XblNode tree
 * (CreateInternalXBLNode). AsciiObjects is the full list in grid order, and most edits replace an
 * entry with a new copy rather than changing it in place. EnabledAsciiObjects is never assigned
 * here, so callers must fill it before XBL generation, conversion-table building, the license
 * check or signal-viewer line building. ConversionID values written by CreateConversionsTable
 * decide whether each signal gets a conversion tag in CreateSignalsNode. LoadFormOptions copies
 * the properties into frmInternalAscii controls and corrects out-of-range values on the way.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.ASCII.Internal
{
    /// <summary>
    /// ASCII implementation of InternalProtocol, covering the form, the grid columns, validation,
    /// XML and XBL for this protocol.
    /// </summary>
    public class InternalAscii : InternalProtocol
    {

        #region PROPERTIES
        /// <summary>
        /// Returned unchanged by GetTabName.
        /// </summary>
        private readonly string _myTabName = "ASCII";
        /// <summary>
        /// Returned unchanged by GetPrefix.
        /// </summary>
        private readonly string _myPrefix = "AS";

        /// <summary>
        /// Every configured object, in the same order as the grid rows; ConfigID is kept equal to
        /// the list position by MoveRowByOne and IncrementIdxConfig.
        /// </summary>
        public List<AsciiObject> AsciiObjects { get; set; }
        /// <summary>
        /// Subset used for XBL output, conversion tables, the license check and signal-viewer
        /// lines; positions in this list, not ConfigIDs, are the indices sent in value lines.
        /// </summary>
        public List<AsciiObject> EnabledAsciiObjects { get; set; }
        public List<AsciiObject> AsciiObjectsForRestore { get; set; }
        /// <summary>
        /// Selects the link: 0 leaves only the serial config node in the XBL output and 1 leaves
        /// only the TCP node; it is also the selected index of cb_media.
        /// </summary>
        public int Media { get; set; }
        /// <summary>
        /// Only stored in XML and mirrored on cb_useCustomStrings; it is not part of the XBL
        /// output.
        /// </summary>
        public bool CustomStrings { get; set; }
        /// <summary>
        /// Sent as one XBL byte under tag 2 of the protocol node.
        /// </summary>
        public bool AnswerRequired { get; set; }
        /// <summary>
        /// Sent under XBL tag 3, and shown as the choice between rb_updateCOV (true) and
        /// rb_updateAlways (false).
        /// </summary>
        public bool DetectCOV { get; set; }
        /// <summary>
        /// Encoded into a three-byte XBL field under tag 4; the default is "=".
        /// </summary>
        public string WriteCommand { get; set; }
        /// <summary>
        /// Encoded like WriteCommand but under tag 5; the default is "?".
        /// </summary>
        public string ReadCommand { get; set; }
        /// <summary>
        /// When true, CheckThisRow replaces a row's ASCII string with
        /// JalvirixAscii.GetAutoASCIIString of the zero-based row index.
        /// </summary>
        public bool UseAutoASCIIString { get; set; }
        /// <summary>
        /// Accepted range in LoadFormOptions is 1200 to 115200, and any other value is reset to
        /// 19200 there.
        /// </summary>
        public int BaudRate { get; set; }
        /// <summary>
        /// Used as the selected index of cb_parity, and combined with DataBits and StopBits to pick
        /// cb_dataType.
        /// </summary>
        public int Parity { get; set; }
        public int DataBits { get; set; }
        public int StopBits { get; set; }
        /// <summary>
        /// LoadFormOptions accepts only 0 or 1 and resets anything else to 0.
        /// </summary>
        public int ConnectionType { get; set; }
        /// <summary>
        /// Truncated to UInt16 in CreateTCPConfigNode; LoadFormOptions resets values outside 1 to
        /// 65535 to 5000.
        /// </summary>
        public int TcpPort { get; set; }
        /// <summary>
        /// Minutes, judging by the existing 1440 "1 day" limit; CheckPropertiesV4 requires 1 to
        /// 1440, while LoadFormOptions also lets 0 through.
        /// </summary>
        public int KeepAlive { get; set; }
        #endregion

        #region GUI-COLUMNS
        /// <summary>
        /// Must equal the number of _COL_ constants below, because CheckThisExcelRow rejects any
        /// row whose cell count differs.
        /// </summary>
        public int ColumnsCount { get; set; } = 7;
        /// <summary>
        /// Fixed cell positions within this protocol's block of columns; GetInternalCols returns
        /// the column objects in this same order, and callers add an offset when the block is not
        /// at position 0.
        /// </summary>
        private const int _COL_CONFIGID = 0;
        private const int _COL_ENABLED = 1;
        private const int _COL_DESCRIPTION = 2;
        private const int _COL_ASCIISTRING = 3;
        private const int _COL_READWRITE = 4;
        private const int _COL_SPONS = 5;
        private const int _COL_DIGITAL = 6;
        /// <summary>
        /// Read-only public copies of the private constants, for code outside the class.
        /// </summary>
        public int COL_CONFIGID { get { return _COL_CONFIGID; } }
        public int COL_ENABLED { get { return _COL_ENABLED; } }
        public int COL_DESCRIPTION { get { return _COL_DESCRIPTION; } }
        public int COL_ASCIISTRING { get { return _COL_ASCIISTRING; } }
        public int COL_READWRITE { get { return _COL_READWRITE; } }
        public int COL_SPONS { get { return _COL_SPONS; } }
        public int COL_DIGITAL { get { return _COL_DIGITAL; } }
        #endregion

        #region LICENSE
        /// <summary>
        /// Licensed object limit; CheckLicense treats -1 as no limit, while
        /// CheckObjectsAfterXblActions compares against it with no special case.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        #endregion

        /// <summary>
        /// Raised by AutoASCIIString once per changed cell, with a CellModificationModel as the
        /// sender; it is invoked without a null check, so it needs a subscriber before that call.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;
        /// <summary>
        /// Handed to AsciiObject.GenerateRow for each populated row.
        /// </summary>
        public event EventHandler AutoEnumASCIIString;

        //Internal var:
        private const int MAX_ASCII_STRING = 32;
        /// <summary>
        /// Created in the constructor only when initializeForm is true, and replaced on every
        /// GetMyForm call.
        /// </summary>
        frmInternalAscii _myForm;
        /// <summary>
        /// Built once by InitializeDataColumns; GetInternalCols hands out these same instances each
        /// time.
        /// </summary>
        DataGridViewColumn ch_configId, ch_active, ch_description, ch_asciiString, ch_rw, ch_spons, ch_digital;

        #region FORM
        /// <summary>
        /// With initializeForm false no form is created, which leaves _myForm null until GetMyForm.
        /// Without defaultParams the properties keep their type defaults until ParseProtocolXML or
        /// a caller sets them.
        /// </summary>
        public InternalAscii(bool defaultParams = false, bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmInternalAscii();
            }
            // AsciiObjects is therefore never null after construction, whereas EnabledAsciiObjects
            // stays null until assigned by a caller.
            AsciiObjects = new List<AsciiObject>();
            // Done before anything can call GetInternalCols, which would otherwise return a list
            // of nulls.
            InitializeDataColumns();
            if (defaultParams) { SetDefaultParams(); }
        }

        /// <summary>
        /// These match the fallbacks ParseProtocolXML uses for missing XML values, except
        /// AnswerRequired and DetectCOV, which fall back to false there but are true here.
        /// </summary>
        private void SetDefaultParams()
        {
            // Channel params
            Media = 0;
            AnswerRequired = true;
            DetectCOV = true;
            WriteCommand = "=";
            ReadCommand = "?";
            // Connections params
            BaudRate = 9600;
            DataBits = 8;
            Parity = 0;
            StopBits = 1;
            ConnectionType = 0;
            TcpPort = 502;
            KeepAlive = 10;
        }

        /// <summary>
        /// Always builds a fresh form, so any earlier instance is no longer referenced by this
        /// object.
        /// </summary>
        public override System.Windows.Forms.Form GetMyForm()
        {
            _myForm = new frmInternalAscii();
            return _myForm;
        }

        /// <summary>
        /// The list order matches the _COL_ indices, which the validation and row-extraction code
        /// rely on.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            return new List<DataGridViewColumn>() { ch_configId, ch_active, ch_description, ch_asciiString, ch_rw, ch_spons, ch_digital };
        }
        #endregion

        #region DATAGRIDVIEW

        /// <summary>
        /// Builds the seven grid columns. Only the index column is read-only and typed as uint, and
        /// only the active column uses a checkbox column class; the names and tooltips come from
        /// resources.
        /// </summary>
        public void InitializeDataColumns()
        {
            // One text cell serves as the template for six columns; DataGridView clones a column's
            // CellTemplate for each new cell, so the sharing does not link cell values.
            DataGridViewCell cellDefaultEmpty = new DataGridViewTextBoxCell();
            DataGridViewCell cellDefaultCheck = new DataGridViewCheckBoxCell();

            ch_configId = new DataGridViewColumn
            {
                Name = Resources.asc_col_index,
                ReadOnly = true,
                Width = 25,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_indexTooltip,
            };

            ch_active = new DataGridViewCheckBoxColumn
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = Resources.bacnet_active,
                ReadOnly = false,
                Visible = true,
                Width = 50,
                CellTemplate = cellDefaultCheck,
                ToolTipText = Resources.asc_col_activeTooltip,
            };

            ch_description = new DataGridViewColumn
            {
                Name = Resources.asc_col_desc,
                Width = 250,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_descTooltip,
            };

            ch_asciiString = new DataGridViewColumn
            {
                Name = Resources.asc_col_ascString,
                Width = 130,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_ascStringTooltip,
            };

            ch_rw = new DataGridViewColumn
            {
                Name = Resources.asc_col_rw,
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_rwTooltip,
            };
            ch_spons = new DataGridViewColumn
            {
                Name = Resources.asc_col_spons,
                Width = 50,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_sponsTooltip,
            };
            ch_digital = new DataGridViewColumn
            {
                Name = Resources.asc_col_ad,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellDefaultEmpty,
                ToolTipText = Resources.asc_col_adTooltip,
            };
        }

        /// <summary>
        /// Validates an imported grid row, stopping at the first failing check. Cell count, index,
        /// enabled flag, R/W text, spontaneous flag and A/D text give ERROR with an empty message.
        /// Only an over-long ASCII string gives WARNING together with a message. A null cell value
        /// makes ToString throw instead of returning a result.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            //Check generic columns and stop if any broken
            int idx;
            // Reused later to parse the spontaneous column, so its value after the method is the
            // spontaneous flag.
            bool active;
            errorMessage = "";
            //Check length of Row->Column collection
            if (tempRow.Cells.Count != ColumnsCount)
            {
                return RowValidation.ERROR;
            }
            if (!Int32.TryParse(tempRow.Cells[_COL_CONFIGID].Value.ToString(), out idx))
            {
                return RowValidation.ERROR;
            }
            if (!Boolean.TryParse(tempRow.Cells[_COL_ENABLED].Value.ToString(), out active))
            {
                return RowValidation.ERROR;
            }
            // The limit is counted in bytes by TypeUtils.CheckByteLength against the 32-byte
            // signal field that CreateSignalsNode writes.
            if (!TypeUtils.CheckByteLength(tempRow.Cells[COL_ASCIISTRING].Value.ToString(), MAX_ASCII_STRING))
            {
                errorMessage = Resources.error_maxAsciiString;
                return RowValidation.WARNING;
            }
            // A "-" placeholder skips the lookup; any other text must map to an index, else the
            // row is an ERROR. R/W text here is looked up through a different class than the A/D
            // text below.
            if (tempRow.Cells[COL_READWRITE].Value.ToString() != "-" // IGNORE TYPE FOR LINKING
                && Protocols.MB.IntesisMb.GetIndexFromString(tempRow.Cells[_COL_READWRITE].Value.ToString()) == -1)
            {
                return RowValidation.ERROR;
            }
            if (!Boolean.TryParse(tempRow.Cells[COL_SPONS].Value.ToString(), out active))
            {
                return RowValidation.ERROR;
            }
            // Same "-" rule as the R/W column, but checked through
            // JalvirixAscii.GetIndexFromString.
            if (tempRow.Cells[COL_DIGITAL].Value.ToString() != "-" // IGNORE TYPE FOR LINKING
                && JalvirixAscii.GetIndexFromString(tempRow.Cells[_COL_DIGITAL].Value.ToString()) == -1)
            {
                return RowValidation.ERROR;
            }
            errorMessage = "";
            return RowValidation.OK;
        }
        #endregion

        #region GENERATE-XBL
        /// <summary>
        /// Builds the protocol node (tag 14) with children in a fixed order: media (tag 1), answer
        /// required (2), detect COV (3), write command (4) and read command (5). Serial config (6),
        /// TCP config (7) and signals (8) follow only when their builders return a node. Any
        /// exception is logged, leaves internalNode null and returns false with a resource message.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                // Every node that later receives children is created with length 0, null data and
                // true; leaf nodes pass their data and false.
                internalNode = new XblNode(14, 0, null, true);
                // ASCII MEDIA
                XblNode mediaNode = new XblNode(1, 1, new[] { Convert.ToByte(Media) }, false);
                internalNode.Items.Add(mediaNode);
                // ASCII ANSWER REQUIRED
                XblNode ansRequired = new XblNode(2, 1, new[] { Convert.ToByte(AnswerRequired) }, false);
                internalNode.Items.Add(ansRequired);
                // ASCII DETECT
                XblNode detectNode = new XblNode(3, 1, new[] { Convert.ToByte(DetectCOV) }, false);
                internalNode.Items.Add(detectNode);
                //Write command
                byte[] byteCmd = XBLParser.ConvertStringToByteArrayNull(WriteCommand, 3, 3);
                XblNode writeCmdNode = new XblNode(4, (UInt32)byteCmd.Length, byteCmd, false);
                internalNode.Items.Add(writeCmdNode);
                //Read command
                byteCmd = XBLParser.ConvertStringToByteArrayNull(ReadCommand, 3, 3);
                XblNode readCmdNode = new XblNode(5, (UInt32)byteCmd.Length, byteCmd, false);
                internalNode.Items.Add(readCmdNode);
                //SERIAL CONFIG
                XblNode serialNode = CreateSerialConfigNode();
                if (serialNode != null)
                {
                    internalNode.Items.Add(serialNode);
                }
                //TCP CONFIG
                XblNode tcpNode = CreateTCPConfigNode();
                if (tcpNode != null)
                {
                    internalNode.Items.Add(tcpNode);
                }
                //SIGNALS
                XblNode signalsNode = CreateSignalsNode();
                if (signalsNode != null)
                {
                    internalNode.Items.Add(signalsNode);
                }
                // Must run after all children are added so the container's length and data cover
                // them.
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);
                return true;
            }
            catch (Exception ex)
            {
                internalNode = null;
                SessionLog.WriteError(ex);
                messageError = Resources.error_createInternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Gives each enabled object a ConversionID: 255 when it has no filters or operations,
        /// otherwise the value JalvirixConversion.CreateConversionList returns for its lists.
        /// CreateSignalsNode reads this ID, so this method has to run before XBL generation.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledAsciiObjects.Count; i++)
            {
                int conversionDefault = 255;
                // Only objects with at least one filter or operation need a list; 255 is the value
                // CreateSignalsNode treats as "no conversion".
                if (EnabledAsciiObjects[i].FilterIDs.Count > 0 || EnabledAsciiObjects[i].OperationIDs.Count > 0)
                {
                    conversionDefault = JalvirixConversion.CreateConversionList(EnabledAsciiObjects[i].FilterIDs, EnabledAsciiObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                // A new AsciiObject built from the entry is stored back in the same slot with the
                // ID set.
                AsciiObject temp = new AsciiObject(EnabledAsciiObjects[i]);
                temp.ConversionID = (short)conversionDefault;
                EnabledAsciiObjects[i] = temp;
            }
        }

        /// <summary>
        /// Returns null for Media 1, otherwise tag 6 with five children: baud rate (4 bytes), data
        /// bits, parity, stop bits and connection type (1 byte each).
        /// </summary>
        private XblNode CreateSerialConfigNode()
        {
            if (Media == 1)
            {
                return null;
            }
            XblNode configNode = new XblNode(6, 0, null, true);
            // Only the baud rate goes through XBLParser.ReverseBytes, as a UInt32, before
            // BitConverter turns it into four bytes.
            XblNode baudrateNode = new XblNode(1, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)BaudRate)), false);
            // Takes the first byte of the int's bytes, which on a little-endian host is the
            // lowest-order byte, so DataBits 8 is written as 0x08.
            XblNode databitsNode = new XblNode(2, 1, new[] { BitConverter.GetBytes(DataBits)[0] }, false);
            XblNode parityNode = new XblNode(3, 1, new[] { BitConverter.GetBytes(Parity)[0] }, false);
            XblNode stopsbitsNode = new XblNode(4, 1, new[] { BitConverter.GetBytes(StopBits)[0] }, false);
            XblNode contypeNode = new XblNode(5, 1, new[] { BitConverter.GetBytes(ConnectionType)[0] }, false);
            configNode.Items.Add(baudrateNode);
            configNode.Items.Add(databitsNode);
            configNode.Items.Add(parityNode);
            configNode.Items.Add(stopsbitsNode);
            configNode.Items.Add(contypeNode);
            XBLParser.UpdateNodeLenghtAndData(ref configNode);
            return configNode;
        }
        /// <summary>
        /// Compares the enabled count directly with MaxObjects, so it fails whenever the count is
        /// greater; the message is a fixed English string rather than a resource.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledAsciiObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of ASCII objects exceeded";
                return false;
            }
            messageError = "";
            return true;
        }
        /// <summary>
        /// Returns null for Media 0, otherwise tag 7 with a two-byte port and a two-byte
        /// keep-alive.
        /// </summary>
        private XblNode CreateTCPConfigNode()
        {
            if (Media == 0)
            {
                return null;
            }
            XblNode configNode = new XblNode(7, 0, null, true);
            byte[] portBytes = new byte[2];
            // The casts to UInt16 keep only the low 16 bits, so for example 70000 would be written
            // as 4464; LoadFormOptions resets such ports to 5000.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)TcpPort)), 0, portBytes, 0, 2);
            XblNode portNode = new XblNode(1, (UInt32)portBytes.Length, portBytes, false);
            byte[] keepalivesBytes = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)KeepAlive)), 0, keepalivesBytes, 0, 2);
            XblNode keepalivesNode = new XblNode(2, (UInt32)keepalivesBytes.Length, keepalivesBytes, false);
            configNode.Items.Add(portNode);
            configNode.Items.Add(keepalivesNode);
            XBLParser.UpdateNodeLenghtAndData(ref configNode);
            return configNode;
        }
        /// <summary>
        /// Builds tag 8 holding an XblArray (tag 1) with one element per enabled object. Each
        /// element has tags 1 to 5 and 7, plus tag 6 when the object has a conversion. Returns null
        /// when no object is enabled, even though the array is created first.
        /// </summary>
        private XblNode CreateSignalsNode()
        {
            XblNode signalsNode = new XblNode(8, 0, null, true);
            XblArray signalsArray = new XblArray(1, 0, null, true, EnabledAsciiObjects.Count);
            for (int i = 0; i < EnabledAsciiObjects.Count; i++)
            {
                // Each element's item list is created here and filled in tag order; tag 7 is
                // always added last.
                signalsArray.Items[i] = new List<XblElement>();
                // ascii string
                byte[] asciiStr = XBLParser.ConvertStringToByteArrayNull(EnabledAsciiObjects[i].AsciiString.ToUpper(), MAX_ASCII_STRING, MAX_ASCII_STRING);
                XblNode asciiNode = new XblNode(1, (UInt32)asciiStr.Length, asciiStr, false);
                signalsArray.Items[i].Add(asciiNode);
                // ASCII digital/analog
                byte[] asciiDA = new byte[1];
                // Only the first byte of the enum value is copied, which on a little-endian host
                // is its lowest-order byte.
                Buffer.BlockCopy(BitConverter.GetBytes((UInt32)EnabledAsciiObjects[i].AdMode), 0, asciiDA, 0, 1);
                XblNode asciiModeNode = new XblNode(2, 1, asciiDA, false);
                signalsArray.Items[i].Add(asciiModeNode);
                // ASCII spontaneous
                byte[] asciiSpons = new byte[1];
                // BitConverter.GetBytes(bool) returns a single byte, 1 or 0.
                Buffer.BlockCopy(BitConverter.GetBytes(EnabledAsciiObjects[i].SponsEnabled), 0, asciiSpons, 0, 1);
                XblNode asciiSponsNode = new XblNode(3, 1, asciiSpons, false);
                signalsArray.Items[i].Add(asciiSponsNode);
                // ASCII rw mode
                byte[] asciiRWMode = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((UInt32)EnabledAsciiObjects[i].RwMode), 0, asciiRWMode, 0, 1);
                XblNode asciiRWNode = new XblNode(4, (UInt32)asciiRWMode.Length, asciiRWMode, false);
                signalsArray.Items[i].Add(asciiRWNode);
                // ASCII external id
                byte[] asciiExtID = JalvirixBinaryOps.GetExternalIdBytes(EnabledAsciiObjects[i].ExternalID, EnabledAsciiObjects[i].UseLinkTable);
                XblNode asciiExternNode = new XblNode(5, (UInt32)asciiExtID.Length, asciiExtID, false);
                signalsArray.Items[i].Add(asciiExternNode);
                // ASCII conversionID
                if (EnabledAsciiObjects[i].ConversionID != 255)
                {
                    byte[] asciiConverstionID = new byte[1];
                    asciiConverstionID[0] = BitConverter.GetBytes(EnabledAsciiObjects[i].ConversionID)[0];
                    XblNode asciiConversionIDNode = new XblNode(6, (UInt32)asciiConverstionID.Length, asciiConverstionID, false);
                    signalsArray.Items[i].Add(asciiConversionIDNode);
                }
                //add id at the end
                byte[] asciiID = new byte[2];
                // After the byte swap, a leading zero byte is dropped and the ID is sent in one
                // byte. For example, bytes 00 05 become the single byte 05, while 01 2C stays two
                // bytes.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)EnabledAsciiObjects[i].ConfigID)), 0, asciiID, 0, 2);
                if (asciiID[0] == 0x00)
                {
                    asciiID[0] = asciiID[1];
                    Array.Resize(ref asciiID, 1);
                }
                XblNode asciiIDNode = new XblNode(7, (UInt32)asciiID.Length, asciiID, false);
                signalsArray.Items[i].Add(asciiIDNode);

                // Updates the length and data of element i only, after all of its items are added.
                XBLParser.UpdateArrayLenghtAndData(ref signalsArray, i);
            }
            // An empty array is not attached, so callers get null and skip tag 8.
            if (EnabledAsciiObjects.Count > 0)
            {
                signalsNode.Items.Add(signalsArray);
                return signalsNode;
            }
            return null;
        }
        #endregion

        #region CONFIG-FILE
        /// <summary>
        /// Adds a new object to the end of AsciiObjects. conversionID -1 means no conversion; any
        /// other value becomes the only operation entry with the given inversion flag. ConversionID
        /// starts at 255 until CreateConversionsTable sets it.
        /// </summary>
        public void CreateASCIIObject(int idxConfig, int idxExternal, string description, bool enabled, string asciiString, AsciiReadWrite rw, bool spons, AsciiAdMode adMode, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            AsciiObject item = new AsciiObject();
            item.Description = description;
            item.ConfigID = (short)idxConfig;
            item.ExternalID = (short)idxExternal;
            item.Enabled = enabled;
            item.AsciiString = asciiString;
            item.RwMode = rw;
            item.SponsEnabled = spons;
            item.AdMode = adMode;
            item.OperationIDs = new List<ConversionId>();
            item.FilterIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId convId = new ConversionId();
                convId.ConversionIndex = (short)conversionID;
                convId.IsInverted = conversionInverted;
                item.OperationIDs.Add(convId);
            }
            item.ConversionID = 255;
            item.IsFixed = isFixed;
            item.IsVirtual = isVirtual;
            item.IsGeneral = isGeneral;
            AsciiObjects.Add(item);
        }
        /// <summary>
        /// externalName chooses the column layout of the signal file; names other than "BACNET" and
        /// "KNX" add nothing.
        /// </summary>
        internal void ParseASCIIObjectsFromV4(string signalsFile, string externalName)
        {
            switch (externalName)
            {
                case "BACNET":
                    ParseObjectsFromBACProject(signalsFile);
                    break;
                case "KNX":
                    ParseObjectsFromKNXProject(signalsFile);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads a tab-separated file with Encoding.Default and skips its first four lines. Only
        /// rows whose field 1 starts with "1" become objects, so other rows are passed over. Each
        /// new object gets ConfigID and ExternalID equal to the current list count, so numbering
        /// continues after any existing objects.
        /// </summary>
        private void ParseObjectsFromKNXProject(string signalsFile)
        {
            string[] allLines = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < allLines.Length; i++)
            {
                //String.NullOrEmpty fails due to '\t'
                if (String.IsNullOrEmpty(allLines[i].Replace('\t', '\0').Trim()))
                {
                    // Everything after the first line that counts as empty here is ignored.
                    break;
                }
                // Every data row needs field 1; rows that are imported also need fields up to
                // index 14, otherwise an IndexOutOfRangeException propagates.
                string[] fields = allLines[i].Split('\t');
                if (fields[1].StartsWith("1"))
                {
                    //KNX ASCII object:
                    string description = fields[6];
                    string ascIndex = fields[2];
                    // Contains("1") makes any text holding a 1, such as "1" or "10", count as
                    // true.
                    bool enabled = fields[14].Contains("1");//Enabled
                    bool spon = fields[5].Contains("1");//Spons
                    AsciiReadWrite rw = JalvirixAscii.GetV4ReadWrite(fields[3]);
                    AsciiAdMode adMode = JalvirixAscii.GetV4AnalogDigital(fields[4]);
                    // The index field is left-padded to four digits after "D", so "7" becomes
                    // "D0007" and "12345" stays "D12345".
                    CreateASCIIObject(AsciiObjects.Count, AsciiObjects.Count, description, enabled, "D" + ascIndex.PadLeft(4, '0'), rw, spon, adMode, false, false, false);
                }
            }
        }
        /// <summary>
        /// As in the KNX import, the first blank line ends the list.
        /// </summary>
        private void ParseObjectsFromBACProject(string signalsFile)
        {
            // Same reading rules as the KNX import, but every data row is imported and needs
            // fields up to index 10.
            string[] allLines = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < allLines.Length; i++)
            {
                //String.NullOrEmpty fails due to '\t'
                if (String.IsNullOrEmpty(allLines[i].Replace('\t', '\0').Trim()))
                {
                    break;
                }
                string[] fields = allLines[i].Split('\t');
                string description = fields[4];
                string ascIndex = fields[6];
                bool enabled = fields[10].Contains("1");//Enabled
                bool spon = fields[9].Contains("1");//Spons
                AsciiReadWrite rw = JalvirixAscii.GetV4ReadWrite(fields[7]);
                AsciiAdMode adMode = JalvirixAscii.GetV4AnalogDigital(fields[8]);
                // Rows whose field 2 starts with "999" are created with isFixed and isVirtual
                // true; all others with both false.
                if (fields[2].StartsWith("999"))//ESF signal
                {
                    CreateASCIIObject(AsciiObjects.Count, AsciiObjects.Count, description, enabled, "D" + ascIndex.PadLeft(4, '0'), rw, spon, adMode, true, true, false);
                }
                else
                {
                    CreateASCIIObject(AsciiObjects.Count, AsciiObjects.Count, description, enabled, "D" + ascIndex.PadLeft(4, '0'), rw, spon, adMode, false, false, false);
                }
            }
        }

        /// <summary>
        /// Reads channel values from child elements and serial/TCP values from attributes of
        /// SerialConfig and TCPConfig, using fallbacks when missing. Convert throws FormatException
        /// on non-numeric or non-boolean text. Signals are appended to AsciiObjects rather than
        /// replacing it.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            Media = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "Media", "0"));
            AnswerRequired = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "AnswerRequired", "False"));
            CustomStrings = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "CustomStrings", "False"));
            DetectCOV = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "DetectCOV", "False"));
            WriteCommand = (XmlUtils.GetInnerTextWithDefault(node, "WriteCommand", "="));
            ReadCommand = (XmlUtils.GetInnerTextWithDefault(node, "ReadCommand", "?"));
            UseAutoASCIIString = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "AutoASCIIString", "False"));
            XmlNode serialNode = node.SelectSingleNode("SerialConfig");
            BaudRate = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(serialNode, "Baudrate", "9600"));
            DataBits = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(serialNode, "DataBits", "8"));
            Parity = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(serialNode, "Parity", "0"));
            StopBits = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(serialNode, "StopBits", "1"));
            ConnectionType = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(serialNode, "ConnType", "0"));
            XmlNode tcpNode = node.SelectSingleNode("TCPConfig");
            TcpPort = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(tcpNode, "Port", "502"));
            KeepAlive = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(tcpNode, "KeepAlive", "10"));
            XmlNode signalsNode = node.SelectSingleNode("Signals");
            ParseASCIIObjects(signalsNode);
        }
        /// <summary>
        /// A null node leaves AsciiObjects unchanged; otherwise each Signal child is appended
        /// through the AsciiObject XML constructor.
        /// </summary>
        internal void ParseASCIIObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList signals = auxNode.SelectNodes("Signal");
            foreach (XmlNode signal in signals)
            {
                AsciiObjects.Add(new AsciiObject(signal));
            }
        }
        /// <summary>
        /// Writes the same element and attribute names that ParseProtocolXML reads, and
        /// bool.ToString gives "True"/"False", which Convert.ToBoolean reads back. All objects are
        /// saved, not only the enabled ones, and the given node is returned after the children are
        /// appended.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement tempNode;
            //ASCII CHANNEL
            tempNode = xDoc.CreateElement("Media");
            tempNode.InnerText = Media.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("AnswerRequired");
            tempNode.InnerText = AnswerRequired.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("CustomStrings");
            tempNode.InnerText = CustomStrings.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("DetectCOV");
            tempNode.InnerText = DetectCOV.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("WriteCommand");
            tempNode.InnerText = WriteCommand.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("ReadCommand");
            tempNode.InnerText = ReadCommand.ToString();
            node.AppendChild(tempNode);

            tempNode = xDoc.CreateElement("AutoASCIIString");
            tempNode.InnerText = UseAutoASCIIString.ToString();
            node.AppendChild(tempNode);
            //Serial config
            tempNode = xDoc.CreateElement("SerialConfig");
            tempNode.SetAttribute("Baudrate", BaudRate.ToString());
            tempNode.SetAttribute("DataBits", DataBits.ToString());
            tempNode.SetAttribute("Parity", Parity.ToString());
            tempNode.SetAttribute("StopBits", StopBits.ToString());
            tempNode.SetAttribute("ConnType", ConnectionType.ToString());
            node.AppendChild(tempNode);
            //TCP Config
            tempNode = xDoc.CreateElement("TCPConfig");
            tempNode.SetAttribute("Port", TcpPort.ToString());
            tempNode.SetAttribute("KeepAlive", KeepAlive.ToString());
            node.AppendChild(tempNode);
            XmlElement objectNode;
            //SIGNALS
            tempNode = xDoc.CreateElement("Signals");

            // Objects are written in list order, which is also ConfigID order when the IDs match
            // positions.
            for (int i = 0; i < AsciiObjects.Count; i++)
            {
                objectNode = CreateObjectNode(i, xDoc);
                tempNode.AppendChild(objectNode);

            }
            node.AppendChild(tempNode);
            return node;
        }

        /// <summary>
        /// Builds one Signal element. ConfigID is written as the ID attribute and as both idxConfig
        /// and idxExternal, so ExternalID itself is not saved.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement childNode, objectNode;
            objectNode = xDoc.CreateElement("Signal");
            objectNode.SetAttribute("ID", AsciiObjects[i].ConfigID.ToString());

            childNode = xDoc.CreateElement("isEnabled");
            childNode.InnerText = AsciiObjects[i].Enabled.ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("idxConfig");
            childNode.InnerText = AsciiObjects[i].ConfigID.ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("idxExternal"); //Automatically again
            childNode.InnerText = AsciiObjects[i].ConfigID.ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("IdxOperations");
            // Each entry is written as "index,flag" and entries are joined by ";". For example,
            // operation 3 not inverted plus operation 5 inverted gives "3,0;5,1", and an empty
            // list gives "".
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < AsciiObjects[i].OperationIDs.Count; j++)
            {
                sb.Append(AsciiObjects[i].OperationIDs[j].ConversionIndex);
                sb.Append(AsciiObjects[i].OperationIDs[j].IsInverted ? ",1" : ",0");
                if (j != AsciiObjects[i].OperationIDs.Count - 1)
                {
                    sb.Append(";");
                }
            }
            childNode.InnerText = sb.ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("IdxFilters");
            // The builder is cleared so filter text does not follow the operation text.
            sb.Clear();
            for (int j = 0; j < AsciiObjects[i].FilterIDs.Count; j++)
            {
                sb.Append(AsciiObjects[i].FilterIDs[j].ConversionIndex);
                sb.Append(AsciiObjects[i].FilterIDs[j].IsInverted ? ",1" : ",0");
                if (j != AsciiObjects[i].FilterIDs.Count - 1)
                {
                    sb.Append(";");
                }
            }
            childNode.InnerText = sb.ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("Description");
            childNode.InnerText = AsciiObjects[i].Description;
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("ASCIIString");
            childNode.InnerText = AsciiObjects[i].AsciiString;
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("ReadWrite");
            // Enums are saved as their integer values.
            childNode.InnerText = ((int)AsciiObjects[i].RwMode).ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("ADMode");
            childNode.InnerText = ((int)AsciiObjects[i].AdMode).ToString();
            objectNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("SponsEnabled");
            childNode.InnerText = AsciiObjects[i].SponsEnabled.ToString();
            objectNode.AppendChild(childNode);

            // The three flags are attributes of one Virtual element rather than separate child
            // elements.
            childNode = xDoc.CreateElement("Virtual");
            childNode.SetAttribute("Status", AsciiObjects[i].IsVirtual.ToString());
            childNode.SetAttribute("Fixed", AsciiObjects[i].IsFixed.ToString());
            childNode.SetAttribute("General", AsciiObjects[i].IsGeneral.ToString());
            objectNode.AppendChild(childNode);

            return objectNode;
        }
        #endregion

        /// <summary>
        /// Rebuilds the object at indexChanged from an edited grid row. The index cell is
        /// one-based, so "5" becomes ConfigID 4, and ExternalID follows it. A null description
        /// becomes "", but null index, enabled, string, R/W or A/D cells throw on ToString.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            AsciiObject tempObject = new AsciiObject(AsciiObjects[indexChanged]);
            tempObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[_COL_CONFIGID].Value.ToString()) - 1);
            tempObject.ExternalID = (short)(tempObject.ConfigID);
            tempObject.Enabled = Convert.ToBoolean(tempDataRow.Cells[_COL_ENABLED].Value.ToString());
            if (tempDataRow.Cells[_COL_DESCRIPTION].Value == null)
            {
                tempObject.Description = "";
            }
            else
            {
                tempObject.Description = tempDataRow.Cells[_COL_DESCRIPTION].Value.ToString();
            }
            tempObject.AsciiString = (tempDataRow.Cells[_COL_ASCIISTRING].Value.ToString());
            tempObject.RwMode = (AsciiReadWrite)(JalvirixAscii.GetIndexFromString(tempDataRow.Cells[_COL_READWRITE].Value.ToString()));
            // The A/D column is mapped through JalvirixAscii, while CheckThisExcelRow checks R/W
            // through IntesisMb; both must give the same indices.
            tempObject.AdMode = (AsciiAdMode)(JalvirixAscii.GetIndexFromString(tempDataRow.Cells[_COL_DIGITAL].Value.ToString()));
            // Convert.ToBoolean on the cell object itself returns false for a null value instead
            // of throwing.
            tempObject.SponsEnabled = Convert.ToBoolean(tempDataRow.Cells[_COL_SPONS].Value);
            AsciiObjects[indexChanged] = tempObject;
        }

        /// <summary>
        /// Indexes AsciiObjects, while PopulateRowEnabled indexes EnabledAsciiObjects; the same i
        /// can refer to different objects in the two lists.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            AsciiObjects[i].GenerateRow(ref row, AutoEnumASCIIString);
        }
        internal void PopulateRowEnabled(ref DataGridViewRow row, int i)
        {
            EnabledAsciiObjects[i].GenerateRow(ref row, AutoEnumASCIIString);
        }
        /// <summary>
        /// Swaps an object with its neighbour and adjusts both objects' IDs by one, so IDs keep
        /// matching positions. For example, moving index 2 down gives that object IDs 3 and the old
        /// index-3 object IDs 2 before the swap. Any move other than MOVE_DOWN moves up, and there
        /// is no bounds check at either end.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                AsciiObjects[index].ConfigID++;
                AsciiObjects[index].ExternalID++;
                AsciiObjects[index + 1].ConfigID--;
                AsciiObjects[index + 1].ExternalID--;
                TypeUtils.SwapListItems(AsciiObjects, index, index + 1);
            }
            else
            {
                AsciiObjects[index].ConfigID--;
                AsciiObjects[index].ExternalID--;
                AsciiObjects[index - 1].ConfigID++;
                AsciiObjects[index - 1].ExternalID++;
                TypeUtils.SwapListItems(AsciiObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Locks the index cell, unlocks the enabled cell and, when UseAutoASCIIString is on,
        /// rewrites the ASCII string from the zero-based index. The row is changed in place and
        /// returned; isCorrect and indexChanged are not touched.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            DataGridViewRow row = dataGridViewRow;
            int currentIndex = Convert.ToInt32(row.Cells[_COL_CONFIGID].Value.ToString()) - 1;
            row.Cells[_COL_CONFIGID].ReadOnly = true;
            row.Cells[_COL_ENABLED].ReadOnly = false;
            if (UseAutoASCIIString)
            {
                row.Cells[COL_ASCIISTRING].Value = JalvirixAscii.GetAutoASCIIString(currentIndex);
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Returns false for a null list as well as for a list with no enabled object.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            return AsciiObjects != null ? AsciiObjects.Exists(x => x.Enabled == true) : false;
        }

        /// <summary>
        /// Returns "0" when the object passes. Otherwise it returns a resource message and sets
        /// firstError to the object's ConfigID. Characters are checked first, and any char at 0x100
        /// or above fails.
        /// </summary>
        internal string CheckProjectObjects(AsciiObject checkObject, ref int firstError)
        {
            string temp = checkObject.AsciiString;
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] >= 0x100)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_invalidAsciiString;
                }
            }
            // This limit counts characters, so 33 single-byte characters fail, while
            // CheckThisExcelRow counts bytes.
            if (checkObject.AsciiString.Length > MAX_ASCII_STRING)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_stringAsciiLength;
            }
            return "0";
        }

        internal bool CheckMBSParams()
        {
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
            //No multiple objects controls on ASCII for now
            return true;
        }

        /// <summary>
        /// Drops filter and operation entries whose index is at least the size of the matching
        /// list. For example, with three filters, index 3 is removed and index 2 kept. Loops run
        /// backwards so RemoveAt does not shift entries not yet checked.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < AsciiObjects.Count; i++)
            {
                AsciiObject temp = new AsciiObject(AsciiObjects[i]);
                for (int k = temp.FilterIDs.Count; k > 0; k--)
                {
                    if (temp.FilterIDs[k - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        temp.FilterIDs.RemoveAt(k - 1);
                    }
                }
                for (int j = temp.OperationIDs.Count; j > 0; j--)
                {
                    if (temp.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        temp.OperationIDs.RemoveAt(j - 1);
                    }
                }
                AsciiObjects[i] = temp;
            }
        }
        /// <summary>
        /// Adds increment to ConfigID and ExternalID of every object after offset, leaving the
        /// object at offset unchanged. For example, offset 2 with increment 1 moves objects 3, 4,
        /// ... to 4, 5, ...; a negative increment shifts them down.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < AsciiObjects.Count; i++)
            {
                short nextID = (short)(AsciiObjects[i].ConfigID + increment);
                AsciiObject temp = new AsciiObject(AsciiObjects[i]);
                temp.ConfigID = nextID;
                temp.ExternalID = nextID;
                AsciiObjects[i] = temp;
            }
        }

        /// <summary>
        /// Builds an object from a grid row whose protocol columns start at offsetColumn. ConfigID
        /// comes from offsetCfgId, not from the index cell. Both filters and operations are parsed
        /// from the second-to-last cell, separated by the isFilter argument. isError marks the
        /// object both fixed and virtual.
        /// </summary>
        internal AsciiObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false, bool isGeneral = false)
        {
            //Extract signal info:
            AsciiObject sig = new AsciiObject();
            sig.ConfigID = offsetCfgId;
            sig.ExternalID = (short)sig.ConfigID;
            sig.Enabled = Convert.ToBoolean(row.Cells[_COL_ENABLED + offsetColumn].Value);
            sig.RwMode = (AsciiReadWrite)JalvirixAscii.GetIndexFromString(row.Cells[_COL_READWRITE + offsetColumn].Value.ToString());
            sig.Description = row.Cells[_COL_DESCRIPTION + offsetColumn].Value.ToString();
            sig.AdMode = (AsciiAdMode)JalvirixAscii.GetIndexFromString(row.Cells[_COL_DIGITAL + offsetColumn].Value.ToString());
            sig.SponsEnabled = Convert.ToBoolean(row.Cells[_COL_SPONS + offsetColumn].Value);
            sig.AsciiString = row.Cells[_COL_ASCIISTRING + offsetColumn].Value.ToString();
            sig.RwMode = (AsciiReadWrite)JalvirixAscii.GetIndexFromString(row.Cells[_COL_READWRITE + offsetColumn].Value.ToString());
            sig.FilterIDs = JalvirixConversion.ConvertStringToConversion(isInternal: true, isFilter: true, cellValue: row.Cells[row.Cells.Count - 2].Value.ToString());
            sig.OperationIDs = JalvirixConversion.ConvertStringToConversion(isInternal: true, isFilter: false, cellValue: row.Cells[row.Cells.Count - 2].Value.ToString());
            if (isError)
            {
                sig.IsFixed = true;
                sig.IsVirtual = true;
            }
            else
            {
                sig.IsFixed = false;
                sig.IsVirtual = false;
            }
            sig.IsGeneral = isGeneral;
            return sig;
        }
        /// <summary>
        /// Adds an enabled, READ, ANALOG object with IDs equal to cfgID and string "D" plus the
        /// current count padded to four digits, so with 12 objects it becomes "D0012". Any
        /// exception is logged and reported as false.
        /// </summary>
        internal bool ExtractObjectInfoFromESFRow(DataGridViewRow row, int cfgID, bool isESF, string description)
        {
            try
            {
                CreateASCIIObject(cfgID, cfgID, description, true, "D" + AsciiObjects.Count.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false, AsciiAdMode.ANALOG, false, false, false);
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
            AsciiObject sig = new AsciiObject(AsciiObjects[objectIndex]);
            AsciiObjects[objectIndex] = sig;
        }

        internal void UpdateMBSParametersFromXBL(XblNode mbsXBL)
        {
            return;
        }

        /// <summary>
        /// True only for WRITE and READ_WRITE objects.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (AsciiObjects[index].RwMode == AsciiReadWrite.READ_WRITE || AsciiObjects[index].RwMode == AsciiReadWrite.WRITE)
                return true;
            return false;
        }

        /// <summary>
        /// Appends column indices shifted by offset; for example, offset 3 gives 3 for the index
        /// column and 5 for the description.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_CONFIGID + offset);
            visibleCols.Add(_COL_DESCRIPTION + offset);
            visibleCols.Add(_COL_READWRITE + offset);
            visibleCols.Add(_COL_DIGITAL + offset);
            visibleCols.Add(_COL_SPONS + offset);
            visibleCols.Add(_COL_ASCIISTRING + offset);
            visibleCols.Add(_COL_READWRITE + offset);
        }

        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Renumbers the ASCII strings of the selected cells in row order, starting at startIndex
        /// and stepping by increment. For example, start 10 and step 2 give D0010, D0012, D0014. If
        /// any selected cell is outside the ASCII column, it returns false before changing
        /// anything.
        /// </summary>
        internal bool AutoASCIIString(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset = 0)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell c in cellCollection)
            {
                if (!(c.ColumnIndex == _COL_ASCIISTRING + colOffset))
                {
                    return false;
                }
                cells.Add(c);
            }
            //Order list by RowIndex
            cells = cells.OrderBy(x => x.RowIndex).ToList();
            int idx = startIndex;
            for (int i = 0; i < cells.Count; i++)
            {
                // The object is found from the one-based number in the row's first cell rather
                // than the grid row index, so sorted grids still map to the right object.
                int idxAux = Convert.ToInt32(cells[i].OwningRow.Cells[0].Value) - 1;
                AsciiObject temp = new AsciiObject(AsciiObjects[idxAux]);
                temp.AsciiString = "D" + idx.ToString().PadLeft(4, '0');
                AsciiObjects[idxAux] = temp;
                // ObjIndex -1 and the grid RowIndex tell the subscriber which cell to refresh with
                // the new string.
                UpdateObjectInDataGridView.Invoke(new CellModificationModel() { ColIndex = _COL_ASCIISTRING + colOffset, NewValue = temp.AsciiString, ObjIndex = -1, RowIndex = cells[i].RowIndex }, new EventArgs());
                idx += increment;
            }
            return true;
        }
        /// <summary>
        /// -1 disables the limit. Otherwise the count of enabled objects must not exceed
        /// MaxObjects, and the limit is appended to the message, e.g. "...50".
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxObjects != -1 && EnabledAsciiObjects.Count > MaxObjects)
            {
                errorMessage = Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Copies the properties into the form controls and overwrites out-of-range properties with
        /// fallbacks, so calling it can change this object. rtuDisabled forces Media to 1 and locks
        /// cb_media.
        /// </summary>
        internal void LoadFormOptions(frmInternalAscii internalForm, bool rtuDisabled = false)
        {
            if (rtuDisabled)
            {
                internalForm.cb_media.SelectedIndex = 1;
                internalForm.cb_media.Enabled = false;
                Media = 1;
            }
            else
            {
                internalForm.cb_media.SelectedIndex = Media;
            }
            if (DetectCOV)
            {
                internalForm.rb_updateCOV.Checked = true;
                internalForm.rb_updateAlways.Checked = false;
            }
            else
            {
                internalForm.rb_updateCOV.Checked = false;
                internalForm.rb_updateAlways.Checked = true;
            }

            internalForm.cb_ansRequired.Checked = AnswerRequired;
            // Setting the opposite value first makes the next assignment always a change, so
            // CheckedChanged is raised on it whatever the box showed before.
            internalForm.cb_useCustomStrings.Checked = !CustomStrings;
            internalForm.cb_useCustomStrings.Checked = CustomStrings;
            internalForm.tb_readCmd.Text = ReadCommand;
            internalForm.tb_writeCmd.Text = WriteCommand;

            //Serial config
            if (BaudRate < 1200 || BaudRate > 115200)
            {
                // This fallback differs from the 9600 default used by SetDefaultParams and
                // ParseProtocolXML.
                BaudRate = 19200;
            }
            if (ConnectionType < 0 || ConnectionType > 1)
            {
                ConnectionType = 0;
            }
            internalForm.cb_baudrate.Text = BaudRate.ToString();
            internalForm.cb_dataBits.Text = DataBits.ToString();
            internalForm.cb_parity.SelectedIndex = Parity;
            internalForm.cb_stopBits.Text = StopBits.ToString();
            internalForm.cb_conType.SelectedIndex = ConnectionType;
            // Picks a cb_dataType entry from the combination of data bits, parity and stop bits:
            // 8/0/1 gives 0, 8/2/1 gives 1, 8/1/1 gives 2, 8/0/2 gives 3, and any other
            // combination falls back to 0.
            if (DataBits == 8 && Parity == 0 && StopBits == 1)
            {
                internalForm.cb_dataType.SelectedIndex = 0;
            }
            else if (DataBits == 8 && Parity == 2 && StopBits == 1)
            {
                internalForm.cb_dataType.SelectedIndex = 1;
            }
            else if (DataBits == 8 && Parity == 1 && StopBits == 1)
            {
                internalForm.cb_dataType.SelectedIndex = 2;
            }
            else if (DataBits == 8 && Parity == 0 && StopBits == 2)
            {
                internalForm.cb_dataType.SelectedIndex = 3;
            }
            else
            {
                internalForm.cb_dataType.SelectedIndex = 0;
            }
            // TCP
            if (TcpPort <= 0 || TcpPort >= 0x10000)
            {
                // Any value outside 1 to 65535 is replaced, which also keeps the UInt16 cast in
                // CreateTCPConfigNode lossless.
                TcpPort = 5000;
            }
            if (KeepAlive < 0 || KeepAlive > 1440) //Max 1 day
            {
                // 0 is accepted here, although CheckPropertiesV4 rejects it.
                KeepAlive = 10;
            }
            internalForm.nb_tcpPort.Value = TcpPort;
            internalForm.nb_keepAlive.Value = KeepAlive;
        }

        /// <summary>
        /// True only for the ASCII string, R/W and spontaneous columns.
        /// </summary>
        internal bool VisibleSummaryCol(int index)
        {
            return index == _COL_ASCIISTRING || index == _COL_READWRITE || index == _COL_SPONS;
        }

        /// <summary>
        /// Only the index column is sorted as a number.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            return index == _COL_CONFIGID;
        }

        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool ret = true;
            error = RowValidation.OK;
            return ret;
        }

        /// <summary>
        /// Parse "B0:000000000000001B=0000" line 
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id)
        {
            // The text after ':' and before '=' is a hex position in EnabledAsciiObjects. For
            // "B0:000000000000001B=0000" that is 27, and id becomes the ConfigID of the 28th
            // enabled object, or -1 if fewer exist. int.Parse throws when the hex value is too
            // large for an int.
            string[] args = line.Split('=');
            int extId = int.Parse(args[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            if (extId < EnabledAsciiObjects.Count)
            {
                id = EnabledAsciiObjects[extId].ConfigID;
            }
            else { id = -1; }
            // Object is empty
            if (args[1].Split(';')[0] == "f" || args[1] == "")
            {
                // 255 marks an empty value, used when the value text is "f" before any ';' or is
                // empty.
                value = 255;
                return;
            }
            // Discard flags after SC_VALUE processing
            string tempValue = args[1].Split(';')[0];
            // Flags after the first ';' are dropped, so "12;x" is parsed as "12".
            value = TypeUtils.ParseDoubleFromValueString(tempValue);
        }
        /// <summary>
        /// Uses the object's position in EnabledAsciiObjects, not its ConfigID, as the line index.
        /// An unknown ConfigID gives -1, which throws when indexing. An empty helper result is
        /// passed through as "".
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID)
        {
            int i = EnabledAsciiObjects.FindIndex(x => x.ConfigID == objConfigID);
            string line = JalvirixAscii.CreateSignalViewerLineNoPrefix(EnabledAsciiObjects[i], i, value);
            if (line == "")
            {
                return "";
            }
            return "0AS:" + line;
        }
        /// <summary>
        /// Encodes the enabled-list position as upper-case hex padded to eight digits, so position
        /// 27 gives "0000001B" and a line ending in ":0000001B?". An unknown ConfigID gives -1,
        /// which becomes "FFFFFFFF".
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID)
        {
            string hexIndex = EnabledAsciiObjects.FindIndex(x => x.ConfigID == objConfigID).ToString("X");
            hexIndex = hexIndex.PadLeft(8, '0');
            return "0" + ProtocolUtils.GetProtocolPrefix(Internal_Protocol.ASCII) + ":" + hexIndex + "?";
        }
        /// <summary>
        /// Only KeepAlive is checked.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            bool res = true;
            // Range between 1min - 24 hours
            if (KeepAlive < 1 || KeepAlive > 1440)
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Requires media (1), write command (4), read command (5) and signals (8). Tags 2 and 3
        /// are not checked. Serial (6) and TCP (7) are optional, but their children are checked
        /// when present.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            //Media
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 1))
                return false;
            //Write command
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 4))
                return false;
            //Read command
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 5))
                return false;
            //Serial config
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 6))
                if (!CheckSerialConfigInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 6)))
                    return false;
            //TCP config
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 7))
                if (!CheckTCPConfigInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 7)))
                    return false;
            //Signals
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 8))
                return false;
            if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 8)))
                return false;
            return true;
        }

        /// <summary>
        /// All five children written by CreateSerialConfigNode must be present.
        /// </summary>
        private bool CheckSerialConfigInfoFromXBL(XblNode serialNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(serialNode.Items, 1))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(serialNode.Items, 2))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(serialNode.Items, 3))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(serialNode.Items, 4))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(serialNode.Items, 5))
                return false;
            return true;
        }
        /// <summary>
        /// Both port and keep-alive children must be present.
        /// </summary>
        private bool CheckTCPConfigInfoFromXBL(XblNode tcpNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, 1))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, 2))
                return false;
            return true;
        }

        /// <summary>
        /// The first child must be an XblArray, or the cast throws. An array with no elements
        /// fails, and each element must have tags 1 to 4; tags 5 to 7 are not checked.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode signalsNode)
        {
            XblArray signals = (XblArray)signalsNode.Items[0];
            if (!signals.Items.Any()) { return false; }
            for (int i = 0; i < signals.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(signals, i, 1))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(signals, i, 2))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(signals, i, 3))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(signals, i, 4))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A virtual target never allows a shared conversion. Otherwise both objects, wrapped as
        /// ConversionObject, must have the same RwMode.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (AsciiObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            ConversionObject obj1 = new ConversionObject(AsciiObjects[firstObjectIndex]);
            ConversionObject obj2 = new ConversionObject(AsciiObjects[objectIndex]);
            if (obj1.RwMode != obj2.RwMode)
            {
                return false;
            }
            return true;
        }
    }
}
