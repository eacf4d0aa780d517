/*
 * Holds the I/O object table and device settings for the PROFINET or EtherNet/IP side of a gateway
 * and turns them into grid columns, project XML, a tagged binary XBL tree, signal-viewer command
 * lines and exported support files. PrtObjects backs the grid rows; EnabledPRTObjects is a
 * separate list that must be assigned before the XBL, conversion, license, sort and signal-viewer
 * methods read it. ParseProtocolXML and GetXMLProtocol write and read the same element and
 * attribute names, so settings survive a save and reload. CreateExternalXBLNode builds the binary
 * tree and CheckIntegrityXBL checks a tree with the same tag layout.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.PRT.External
{
    /// <summary>
    /// Picks PROFINET or EtherNet/IP behaviour from IsProfinet, which changes the tab name, the
    /// prefix of signal-viewer lines, the tooltip texts, the blob names and sizes, and whether the
    /// strict I/O tag is written to XBL.
    /// </summary>
    public class ExternalPrt : ExternalProtocol
    {
        #region Columns index

        /// <summary>
        /// The _COL_* constants give each column's position in the list from GetExternalCols, so
        /// they must stay in the same order as that list.
        /// </summary>
        private const int _COL_INDEX = 0;

        private const int _COL_TYPE = 1;

        private const int _COL_DIRECTION = 2;

        private const int _COL_CYCLIC = 3;

        private const int _COL_I_BYTEOFSSET = 4;

        private const int _COL_I_BITOFSSET = 5;

        private const int _COL_O_BYTEOFSSET = 6;

        private const int _COL_O_BITOFSSET = 7;

        #endregion

        /// <summary>
        /// One object per grid row. The row index matches the list index, and ConfigID and
        /// ExternalID are kept equal to that position by the move and shift methods.
        /// </summary>
        public List<PrtObject> PrtObjects { get; set; }

        /// <summary>
        /// Objects that go into the XBL output. List positions here are the indexes used by
        /// signal-viewer lines.
        /// </summary>
        public List<PrtObject> EnabledPRTObjects { get; set; }

        public List<PrtObject> PrtObjectsForRestore { get; set; }

        public bool IsProfinet { get; set; }

        public bool WebServerEnabled { get; set; }

        public bool HicpEnabled { get; set; }

        public bool FtpEnabled { get; set; }

        public bool StricIOMatchEnabled { get; set; }

        /// <summary>
        /// Stored as an int in XML and used directly as the alignment combo box's SelectedIndex, so
        /// the enum values must follow the combo item order.
        /// </summary>
        public PrtOffsetMode AlignmentMode { get; set; }

        public int InputBlobSize { get; set; }

        public int OutputBlobSize { get; set; }

        public bool AutomaticIOSizes { get; set; }

        /// <summary>
        /// Manual EtherNet/IP input size in bytes. It is used instead of InputBlobSize when
        /// AutomaticIOSizes is off.
        /// </summary>
        public int DataSizeTo { get; set; }

        /// <summary>
        /// Manual EtherNet/IP output size in bytes. It is the output counterpart of DataSizeTo.
        /// </summary>
        public int DataSizeFrom { get; set; }

        public int COL_INDEX => _COL_INDEX;

        public int COL_TYPE => _COL_TYPE;

        public int COL_DIRECTION => _COL_DIRECTION;

        public int COL_CYCLIC => _COL_CYCLIC;

        public int COL_I_BYTEOFSSET => _COL_I_BYTEOFSSET;

        public int COL_I_BITOFSSET => _COL_I_BITOFSSET;

        public int COL_O_BYTEOFSSET => _COL_O_BYTEOFSSET;

        public int COL_O_BITOFSSET => _COL_O_BITOFSSET;

        /// <summary>
        /// Fixed at 3 for this protocol.
        /// </summary>
        public override int DebugLevel => 3;

        public int ColumnsCount { get; set; } = 8;

        /// <summary>
        /// The readonly fields start with the PROFINET values. The constructor is the only place
        /// that can replace them with the EtherNet/IP values.
        /// </summary>
        private readonly string _myTabName = "PROFINET";
        private readonly string _myPrefix = "PN";
        /// <summary>
        /// Upper bound checked by CheckObjectsAfterXblActions against the number of enabled
        /// objects.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        /// <summary>
        /// Byte limits that CheckLicense compares with the end of the furthest input or output
        /// signal.
        /// </summary>
        public int MaxInputBlobValue { get; set; } = 500;
        public int MaxOutputBlobValue { get; set; } = 500;

        private frmExternalPrt _myForm;
        #region Columns

        private DataGridViewColumn ch_index;

        private DataGridViewColumn ch_dataType;

        private DataGridViewColumn ch_direction;

        private DataGridViewColumn ch_cyclic;

        private DataGridViewColumn ch_i_byteoffset;

        private DataGridViewColumn ch_i_bitoffset;

        private DataGridViewColumn ch_o_byteoffset;

        private DataGridViewColumn ch_o_bitoffset;
        #endregion

        #region Constructors
        /// <summary>
        /// IsProfinet must be assigned before InitializeDataColumns runs, because the column
        /// tooltips are chosen from it. The form receives the flag as a parameter, so it can be
        /// created earlier. Pass initializeForm false to skip creating any form. EnabledPRTObjects
        /// is left unset here.
        /// </summary>
        public ExternalPrt(bool isProfinet, bool initializeForm = true) : base()
        {
            if (initializeForm)
            {
                _myForm = new frmExternalPrt(isProfinet);
            }
            
            IsProfinet = isProfinet;
            if (!IsProfinet)
            {
                _myPrefix = "EI";
                _myTabName = "EtherNet/IP";
            }

            PrtObjects = new List<PrtObject>();

            InitializeDataColumns();
        }
        #endregion

        #region ExternalProtocol override methods
        /// <summary>
        /// Creates a new form on every call and replaces any form held in _myForm.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalPrt(IsProfinet);
            return _myForm;
        }

        /// <summary>
        /// The list order must match the _COL_* constants, because rows are read and validated by
        /// those indexes.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>()
            {
                ch_index,
                ch_dataType,
                ch_direction,
                ch_cyclic,
                ch_i_byteoffset,
                ch_i_bitoffset,
                ch_o_byteoffset,
                ch_o_bitoffset
            };
        }

        /// <summary>
        /// The index column is hidden, read-only and typed as uint. The cyclic column uses combo
        /// box cells, and every other column uses text cells. The tooltips switch between the
        /// PROFINET and EtherNet/IP resource strings.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell cell1 = new DataGridViewTextBoxCell();
            DataGridViewCell cell2 = new DataGridViewComboBoxCell();
            ch_index = new DataGridViewColumn()
            {
                Name = Properties.Resources.ch_index,
                ReadOnly = true,
                Width = 25,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cell1,
                ToolTipText = Properties.Resources.ch_index_tooltip
            };
            ch_dataType = new DataGridViewTextBoxColumn()
            {
                Name = Properties.Resources.ch_dataType,
                Width = 175,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_dataType_tooltip : Properties.Resources.ch_dataType_tooltip_eip,
                Visible = true
            };
            ch_direction = new DataGridViewTextBoxColumn
            {
                ReadOnly = false,
                Name = Properties.Resources.ch_direction,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_direction_tooltip : Properties.Resources.ch_direction_tooltip_eip,
                Visible = true
            };
            ch_cyclic = new DataGridViewColumn()
            {
                Name = Properties.Resources.ch_cyclic,
                Width = 50,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell2,
                ReadOnly = false,
                ToolTipText = IsProfinet ? Properties.Resources.ch_cyclic_tooltip : Properties.Resources.ch_cyclic_tooltip_eip,
                Visible = true
            };
            ch_i_byteoffset = new DataGridViewTextBoxColumn()
            {
                Name = Properties.Resources.ch_i_byteoffset,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_i_byteoffset_tooltip : Properties.Resources.ch_i_byteoffset_tooltip_eip,
                Visible = true
            };
            ch_i_bitoffset = new DataGridViewTextBoxColumn()
            {
                Name = Properties.Resources.ch_i_bitoffset,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_i_bitoffset_tooltip : Properties.Resources.ch_i_bitoffset_tooltip_eip,
                Visible = true
            };
            ch_o_byteoffset = new DataGridViewTextBoxColumn()
            {
                Name = Properties.Resources.ch_o_byteoffset,
                Width = 90,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_o_byteoffset_tooltip : Properties.Resources.ch_o_byteoffset_tooltip_eip,
                Visible = true
            };
            ch_o_bitoffset = new DataGridViewTextBoxColumn()
            {
                Name = Properties.Resources.ch_o_bitoffset,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = cell1,
                ToolTipText = IsProfinet ? Properties.Resources.ch_o_bitoffset_tooltip : Properties.Resources.ch_o_bitoffset_tooltip_eip,
                Visible = true
            };
        }

        /// <summary>
        /// Calls InitializeComms on the form first, then copies every stored setting into the
        /// matching form control.
        /// </summary>
        internal void LoadFormOptions(frmExternalPrt externalForm, SelroTor.V6CommObject mComm)
        {
            externalForm.InitializeComms(mComm);
            externalForm.cb_alignment.SelectedIndex = (int)AlignmentMode;
            externalForm.cb_wsEnabled.Checked = WebServerEnabled;
            externalForm.cb_hicpEnabled.Checked = HicpEnabled;
            externalForm.cb_ftpEnabled.Checked = FtpEnabled;
            externalForm.cb_strictIOEnabled.Checked = StricIOMatchEnabled;
            externalForm.cb_autoSize.Checked = AutomaticIOSizes;
            externalForm.nb_dataSizeTo.Value = DataSizeTo;
            externalForm.nb_dataSizeFrom.Value = DataSizeFrom;
        }

        /// <summary>
        /// Checks an imported spreadsheet row. A row without exactly ColumnsCount cells fails with
        /// column 0. Otherwise each cell's text goes to CheckAllowedValue with row -1, and the
        /// first failure returns its validation code and column index. A row that passes returns OK
        /// with errorColumn -1.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            string cellValue;
            errorMessage = "";

            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;
            }

            RowValidation validationError;
            for (var i = 0; i < ColumnsCount; i++)
            {
                errorColumn = i;
                // Each cell's Value is turned into text before validation, so only the string form
                // of the value is checked.
                cellValue = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, cellValue, out errorMessage, out validationError))
                {
                    return validationError;
                }
            }

            errorColumn = -1;
            return RowValidation.OK;
        }

        /// <summary>
        /// Missing attributes or elements fall back to the defaults shown: WebServer off; HICP,
        /// FTP, strict match and automatic sizes on; both data sizes 500; alignment mode 0. The PRT
        /// objects are then read after the settings.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            #region Server Bits
            var serverBits = node.SelectSingleNode("ServerBits");
            WebServerEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(serverBits, "WebServer", "False"));
            HicpEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(serverBits, "HICP", "True"));
            FtpEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(serverBits,"FTP", "True"));
            // The attribute is named DisableStrictIOMatch, but its value is stored in
            // StricIOMatchEnabled without negation.
            StricIOMatchEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(serverBits, "DisableStrictIOMatch", "True"));
            #endregion
            #region Alignment mode
            AlignmentMode = (PrtOffsetMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "ByteAlignment", "0"));
            #endregion
            #region Automatic IO sizes
            var autoBlobNode = node.SelectSingleNode("AutomaticIOSizes");
            AutomaticIOSizes = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(autoBlobNode, "Enabled", "True"));
            DataSizeTo = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(autoBlobNode, "DataSizeTo", "500"));
            DataSizeFrom = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(autoBlobNode, "DataSizeFrom", "500"));
            #endregion
            #region PRTObjects
            var auxNode = node.SelectSingleNode("PRTObjectsList");
            ParsePrtObjects(auxNode);
            #endregion
        }

        /// <summary>
        /// A missing PRTObjectsList element leaves the list unchanged. Parsed objects are appended
        /// to PrtObjects, which is not cleared first.
        /// </summary>
        private void ParsePrtObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode childNode in auxNode.SelectNodes("PRTObject"))
            {
                PrtObjects.Add(new PrtObject(childNode));
            }
        }

        /// <summary>
        /// Writes the same element and attribute names that ParseProtocolXML reads, appending them
        /// to the given node, and returns that node.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            #region ServerBits
            var auxElement = xDoc.CreateElement("ServerBits");
            auxElement.SetAttribute("WebServer", WebServerEnabled.ToString());
            auxElement.SetAttribute("HICP", HicpEnabled.ToString());
            auxElement.SetAttribute("FTP", FtpEnabled.ToString());
            auxElement.SetAttribute("DisableStrictIOMatch", StricIOMatchEnabled.ToString());
            node.AppendChild(auxElement);
            #endregion
            #region Alignment mode
            auxElement = xDoc.CreateElement("ByteAlignment");
            auxElement.InnerText = ((int)AlignmentMode).ToString();
            node.AppendChild(auxElement);
            #endregion
            #region Automatic IO Sizes
            auxElement = xDoc.CreateElement("AutomaticIOSizes");
            auxElement.SetAttribute("Enabled", AutomaticIOSizes.ToString());
            auxElement.SetAttribute("DataSizeTo", DataSizeTo.ToString());
            auxElement.SetAttribute("DataSizeFrom", DataSizeFrom.ToString());
            node.AppendChild(auxElement);
            #endregion
            #region PRT Objects
            auxElement = xDoc.CreateElement("PRTObjectsList");
            for(var i = 0; i < PrtObjects.Count; i++)
            {
                auxElement.AppendChild(PrtObjects[i].ToXML(xDoc));
            }
            node.AppendChild(auxElement);
            #endregion
            return node;
        }

        /// <summary>
        /// A new grid row's object: no limits or default value, acyclic, editable.
        /// </summary>
        public void CreatePRTObject(int cfgId, int extId, AbDataType type, PrtDirection direction)
        {
            // Passes zero limits and zero default, and turns off the cyclic, virtual, fixed and
            // general flags.
            CreatePRTObject(cfgId, extId, type, direction, 0, 0, 0, false, false, false, false);
        }

        /// <summary>
        /// All three Use*Value flags start off, so the limits are stored but no props node is
        /// written for the object. Offsets of -1 mean unset and are written as zero in the offsets
        /// node. ConversionID stays -1 until CreateConversionsTable replaces it. The IDs are cast
        /// to short.
        /// </summary>
        public void CreatePRTObject(int idxConfig, int idxExternal, AbDataType dataType, PrtDirection direction,
            float minValue, float maxValue, float defValue, bool isCyclic, bool isVirtual, bool isFixed, bool isGeneral)
        {
            var tempObject = new PrtObject()
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                DataType = dataType,
                Direction = direction,
                IsCyclic = isCyclic,
                IsFixed = isFixed,
                IsVirtual = isVirtual,
                IsGeneral = isGeneral,
                MinValue = minValue,
                MaxValue = maxValue,
                DefValue = defValue,
                UseMinValue = false,
                UseMaxValue = false,
                UseDefValue = false,
                OutputByteOffset = -1,
                OutputBitOffset = -1,
                InputByteOffset = -1,
                InputBitOffset = -1,
                OperationIDs = new List<ConversionId>(),
                FilterIDs = new List<ConversionId>(),
                ConversionID = -1
            };
            PrtObjects.Add(tempObject);
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Returns the row unchanged.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Gives each enabled object a conversion index. 255 means it has no filters or operations,
        /// and CreateSignalsXBLNode then leaves out the conversion tag. Otherwise the index comes
        /// from JalvirixConversion.CreateConversionList, which also receives activeConversions. The
        /// value is stored as a short.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            int conversionIdx;
            for (var k = 0; k < EnabledPRTObjects.Count; k++)
            {
                conversionIdx = 255;
                if (EnabledPRTObjects[k].FilterIDs.Count > 0 || EnabledPRTObjects[k].OperationIDs.Count > 0)
                    conversionIdx = JalvirixConversion.CreateConversionList(EnabledPRTObjects[k].FilterIDs, EnabledPRTObjects[k].OperationIDs,
                        mFilters, mOperations, activeConversions);
                EnabledPRTObjects[k].ConversionID = (short)conversionIdx;
            }
        }

        /// <summary>
        /// The index column is 1-based, so "5" becomes ID 4, and the same value goes into both
        /// ConfigID and ExternalID. The copy keeps every field of the old object that is not set
        /// here, such as limits, offsets and conversion IDs.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            short idxExternal = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1);
            PrtObject po = new PrtObject(PrtObjects[rowIndex])
            {
                ConfigID = idxExternal,
                DataType = (AbDataType) JalvirixPrt.GetIndexFromString(tempDataRow.Cells[COL_TYPE].Value.ToString()),
                Direction = (PrtDirection) JalvirixPrt.GetIndexFromString(tempDataRow.Cells[COL_DIRECTION].Value.ToString()),
                IsCyclic = Convert.ToBoolean(tempDataRow.Cells[COL_CYCLIC].Value),
                ExternalID = idxExternal
            };
            PrtObjects[rowIndex] = po;
        }

        /// <summary>
        /// Checks if the rows of the given index is Read/Write/RW or Invalid (for columns that has direction - INPUT and OUTPUT available).
        /// </summary>
        /// <param name="index">Index of the row.</param>
        /// <returns>False if the direction is INPUT.</returns>
        public override bool GetWriteEnabled(int index)
        {
            if (PrtObjects[index].Direction == PrtDirection.INPUT)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The check fails when the number of enabled objects is greater than MaxObjects.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledPRTObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of PRT objects exceeded";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Moves the object at index one place down or up and adjusts both IDs so they still equal
        /// the list position. Example: moving index 2 down sets its IDs from 2 to 3, sets the
        /// neighbour's IDs from 3 to 2, then swaps the two entries. Moving down needs index+1 &lt;
        /// Count and moving up needs index &gt;= 1. Neither is checked here.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                PrtObjects[index].ConfigID = (short)(PrtObjects[index].ConfigID + 1);
                PrtObjects[index].ExternalID = (short)(PrtObjects[index].ExternalID + 1);

                PrtObjects[index + 1].ConfigID = (short)(PrtObjects[index + 1].ConfigID - 1);
                PrtObjects[index + 1].ExternalID = (short)(PrtObjects[index + 1].ExternalID - 1);

                JalvirixUtils.TypeUtils.SwapListItems(PrtObjects, index, index + 1);
            }
            else
            {
                PrtObjects[index].ConfigID = (short)(PrtObjects[index].ConfigID - 1);
                PrtObjects[index].ExternalID = (short)(PrtObjects[index].ExternalID - 1);

                PrtObjects[index - 1].ConfigID = (short)(PrtObjects[index - 1].ConfigID + 1);
                PrtObjects[index - 1].ExternalID = (short)(PrtObjects[index - 1].ExternalID + 1);

                JalvirixUtils.TypeUtils.SwapListItems(PrtObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Adds increment to the ConfigID of every object after offset and sets ExternalID to the
        /// same result. Example: offset 3 with increment 1 turns IDs 4 and 5 at positions 4 and 5
        /// into 5 and 6.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (var i = (offset+1); i < PrtObjects.Count; i++)
            {
                var idx = PrtObjects[i].ConfigID + increment;
                PrtObjects[i].ConfigID = (short)idx;
                PrtObjects[i].ExternalID = (short)idx;
            }
        }

        /// <summary>
        /// offsetColumn shifts every protocol column for grids where these columns start later.
        /// Filters and operations are both parsed from the second-to-last cell of the row, and the
        /// boolean argument chooses which kind is extracted. Offsets and conversion index are not
        /// set.
        /// </summary>
        internal PrtObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0)
        {
            return new PrtObject()
            {
                ConfigID = (short)offsetCfgId,
                ExternalID = (short)offsetCfgId,
                DataType = (AbDataType)JalvirixPrt.GetIndexFromString(row.Cells[COL_TYPE + offsetColumn].Value.ToString()),
                Direction = (PrtDirection)JalvirixPrt.GetIndexFromString(row.Cells[COL_DIRECTION + offsetColumn].Value.ToString()),
                IsCyclic = Convert.ToBoolean(row.Cells[COL_CYCLIC + offsetColumn].Value),
                IsFixed = false,
                IsVirtual = false,
                FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString()),
                OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString())
            };
        }

        /// <summary>
        /// Lists every protocol column except the hidden index column, each shifted by offset.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_TYPE + offset);
            visibleCols.Add(COL_DIRECTION + offset);
            visibleCols.Add(COL_CYCLIC + offset);
            visibleCols.Add(COL_I_BYTEOFSSET + offset);
            visibleCols.Add(COL_I_BITOFSSET + offset);
            visibleCols.Add(COL_O_BYTEOFSSET + offset);
            visibleCols.Add(COL_O_BITOFSSET + offset);
        }

        /// <summary>
        /// Builds the tree under container tag 15. Tags 1 to 3 hold the WebServer, HICP and FTP
        /// flags as one byte each. Tag 7 is added only for EtherNet/IP and holds the negation of
        /// StricIOMatchEnabled. The output blob (tag 4), input blob (tag 5) and signals (tag 6)
        /// follow, and the signals node is left out when there are no enabled objects. Any
        /// exception is logged and returns false with a null node.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";

            try
            {
                externalNode = new XblNode(15, 0, null, true);
                XblNode xWsNode = new XblNode(1, 1, new byte[]{ Convert.ToByte(WebServerEnabled)});
                externalNode.Items.Add(xWsNode);
                XblNode xHicpNode = new XblNode(2, 1, new byte[] { Convert.ToByte(HicpEnabled) });
                externalNode.Items.Add(xHicpNode);
                XblNode xFtpNode = new XblNode(3, 1, new byte[] { Convert.ToByte(FtpEnabled) });
                externalNode.Items.Add(xFtpNode);
                if (!IsProfinet)
                {
                    XblNode xStrictIoNode = new XblNode(7, 1, new byte[] { Convert.ToByte(!StricIOMatchEnabled) });
                    externalNode.Items.Add(xStrictIoNode);
                }
                var outputBlobNode = CreateOutputBlobXBLNode();
                if (outputBlobNode != null)
                {
                    externalNode.Items.Add(outputBlobNode);
                }
                var inputBlobNode = CreateInputBlobXBLNode();
                if (inputBlobNode != null)
                {
                    externalNode.Items.Add(inputBlobNode);
                }
                var signalsNode = CreateSignalsXBLNode();
                if (signalsNode != null)
                {
                    externalNode.Items.Add(signalsNode);
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Writes one array element per enabled object, in list order, under array tag 1 inside
        /// node tag 6. The tags are: 1 name, 2 flags, 3 data type (low byte of the enum), 4
        /// optional limits, 5 offsets for cyclic objects only, 6 external ID, 7 AdiId, and 8
        /// conversion index unless it is 255. UpdateArrayLenghtAndData runs after each element is
        /// filled, so it sees that element's final items.
        /// </summary>
        private XblNode CreateSignalsXBLNode()
        {
            XblNode signalsNodeMain = new XblNode(6, 0, null, true);
            XblArray signalsArray = new XblArray(1, 0, null, true, EnabledPRTObjects.Count);
            for (var i = 0; i < EnabledPRTObjects.Count; i++)
            {
                signalsArray.Items[i] = new List<XblElement>();
                var bName = XBLParser.ConvertStringToByteArrayNull(EnabledPRTObjects[i].Name, 32, 33);
                XblNode nameNode = new XblNode(1, (UInt32)bName.Length, bName);
                signalsArray.Items[i].Add(nameNode);
                XblNode flagsNode = GetFlagsXBLNode(EnabledPRTObjects[i]);
                signalsArray.Items[i].Add(flagsNode);
                byte[] b = new byte[] { BitConverter.GetBytes((int)EnabledPRTObjects[i].DataType)[0] };
                XblNode dataTypeNode = new XblNode(3, 1, b);
                signalsArray.Items[i].Add(dataTypeNode);
                XblNode propsNode = GetPropsXBLNode(EnabledPRTObjects[i]);
                if (propsNode != null)
                {
                    signalsArray.Items[i].Add(propsNode);
                }
                XblNode offsetsNode = GetOffsetsXBLNode(EnabledPRTObjects[i]);
                if (offsetsNode != null)
                {
                    signalsArray.Items[i].Add(offsetsNode);
                }
                b = JalvirixBinaryOps.GetExternalIdBytes(EnabledPRTObjects[i].ExternalID, EnabledPRTObjects[i].UseLinkTables);
                XblNode extIdNode = new XblNode(6, (uint) b.Length, b);

                signalsArray.Items[i].Add(extIdNode);
    
                b = new byte[2];
                // Takes the two bytes XBLParser.ReverseBytes gives for AdiId. When the first byte
                // is zero, only the second is kept, so the tag 7 payload is one or two bytes long.
                System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledPRTObjects[i].AdiId)), 0, b, 0, 2);
                if (b[0] == 0)
                {
                    b[0] = b[1];
                    Array.Resize(ref b, 1);
                }
                XblNode intIdNode = new XblNode(7, (uint) b.Length, b);

                signalsArray.Items[i].Add(intIdNode);
                if (EnabledPRTObjects[i].ConversionID != 255)
                {
                    b = new byte[] { BitConverter.GetBytes(EnabledPRTObjects[i].ConversionID)[0] };
                    XblNode conversionNode = new XblNode(8, 1, b);

                    signalsArray.Items[i].Add(conversionNode);
                }
                XBLParser.UpdateArrayLenghtAndData(ref signalsArray, i);
            }
            // Returns null when there are no enabled objects, so the caller adds no signals tag.
            if (EnabledPRTObjects.Count > 0)
            {
                signalsNodeMain.Items.Add(signalsArray);
                return signalsNodeMain;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null unless at least one Use*Value flag is set. Any limit that is not in use is
        /// replaced by the type's full range, and an unused default by 0. FLOAT gives 12 bytes
        /// (min, max, def as 4-byte floats). UINT16 gives 6 bytes. BOOL and BIT1 give 3 single
        /// bytes. Any other data type gets no props node.
        /// </summary>
        private XblNode GetPropsXBLNode(PrtObject prtObject)
        {
            if (!prtObject.UseMinValue && !prtObject.UseMaxValue && !prtObject.UseDefValue)
            {
                return null;
            }
            XblNode propsNode;
            byte[] b;
            switch (prtObject.DataType)
            {
                case AbDataType.ABP_FLOAT:
                    b = new byte[12];
                    float max = prtObject.MaxValue;
                    float fMin = prtObject.MinValue;
                    if (!prtObject.UseMinValue)
                    {
                        fMin = float.MinValue;
                    }
                    if (!prtObject.UseMaxValue)
                    {
                        max = float.MaxValue;
                    }
                    float def = prtObject.DefValue;
                    if (!prtObject.UseDefValue)
                    {
                        def = 0;
                    }
                    Buffer.BlockCopy(BitConverter.GetBytes(fMin), 0, b, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(max), 0, b, 4, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(def), 0, b, 8, 4);
                    propsNode = new XblNode(4, (UInt32)b.Length, b);
                    break;
                case AbDataType.ABP_UINT16:
                    b = new byte[6];
                    // MinValue and MaxValue are floats cast to ushort, so fractional parts are
                    // dropped. Example: MinValue 10.7 is written as 10.
                    ushort uMin = (ushort)prtObject.MinValue;
                    if (!prtObject.UseMinValue)
                    {
                        uMin = 0;
                    }
                    ushort uMax = (ushort)prtObject.MaxValue;
                    if (!prtObject.UseMaxValue)
                    {
                        uMax = 65535;
                    }
                    ushort uDef = (ushort)prtObject.DefValue;
                    if (!prtObject.UseDefValue)
                    {
                        uDef = 0;
                    }
                    Buffer.BlockCopy(BitConverter.GetBytes(uMin), 0, b, 0, 2);
                    Buffer.BlockCopy(BitConverter.GetBytes(uMax), 0, b, 2, 2);
                    Buffer.BlockCopy(BitConverter.GetBytes(uDef), 0, b, 4, 2);
                    propsNode = new XblNode(4, (UInt32)b.Length, b);
                    break;
                case AbDataType.ABP_BOOL:
                case AbDataType.ABP_BIT1:
                    b = new byte[3];
                    byte min = (byte)prtObject.MinValue;
                    if (!prtObject.UseMinValue)
                    {
                        min = 0;
                    }
                    byte boolMax = (byte)prtObject.MaxValue;
                    if (!prtObject.UseMaxValue)
                    {
                        boolMax = 1;
                    }
                    byte boolDef = (byte)prtObject.DefValue;
                    if (!prtObject.UseDefValue)
                    {
                        boolDef = 0;
                    }
                    // Only the first byte of each short's BitConverter output is copied, in the
                    // machine's byte order.
                    Buffer.BlockCopy(BitConverter.GetBytes((short)min), 0, b, 0, 1);
                    Buffer.BlockCopy(BitConverter.GetBytes((short)boolMax), 0, b, 1, 1);
                    Buffer.BlockCopy(BitConverter.GetBytes((short)boolDef), 0, b, 2, 1);
                    propsNode = new XblNode(4, (UInt32)b.Length, b);
                    break;
                default:
                    return null;
            }
            return propsNode;
        }

        /// <summary>
        /// Only cyclic objects get tag 5. The 3-byte payload is a 2-byte byte offset followed by a
        /// 1-byte bit offset. Input objects use the input offsets and all other directions use the
        /// output offsets. An offset of -1 leaves its bytes at zero.
        /// </summary>
        private XblNode GetOffsetsXBLNode(PrtObject prtObject)
        {
            if (!prtObject.IsCyclic)
            {
                return null;
            }
            byte[] b = new byte[3];
            if (prtObject.Direction == PrtDirection.INPUT)
            {
                if (prtObject.InputByteOffset != -1)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt16)prtObject.InputByteOffset), 0, b, 0, 2);
                }
                if (prtObject.InputBitOffset != -1)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((short)((byte)prtObject.InputBitOffset)), 0, b, 2, 1);
                }
            }
            else
            {
                if (prtObject.OutputByteOffset != -1)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt16)prtObject.OutputByteOffset), 0, b, 0, 2);
                }
                if (prtObject.OutputBitOffset != -1)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((short)((byte)prtObject.OutputBitOffset)), 0, b, 2, 1);
                }
            }
            return new XblNode(5, (UInt32)b.Length, b);
        }

        /// <summary>
        /// Builds a bit mask: 1 for cyclic, 2 when any min, max or default is in use, and 4 for
        /// INPUT. Example: a cyclic input object with a minimum gives 1+2+4 = 7.
        /// </summary>
        private XblNode GetFlagsXBLNode(PrtObject prtObject)
        {
            bool haveProps = (prtObject.UseMinValue || prtObject.UseMaxValue || prtObject.UseDefValue);
            byte b = 0;
            if (prtObject.IsCyclic)
            {
                b = (byte)(b + 1);
            }
            if (haveProps)
            {
                b = (byte)(b + 2);
            }
            if (prtObject.Direction == PrtDirection.INPUT)
            {
                b = (byte)(b + 4);
            }
            return new XblNode(2, 1, new byte[] { b });
        }

        /// <summary>
        /// For PROFINET, the name and size byte both come from the tag value
        /// GetValidBlobSizeTagValue gives for InputBlobSize. For EtherNet/IP, the size is in words,
        /// taken from DataSizeTo when automatic sizing is off and from InputBlobSize when it is on.
        /// Example: DataSizeTo 500 gives 250, the name "Input_Blob_250W" and size byte 250. This
        /// node is never null.
        /// </summary>
        private XblNode CreateInputBlobXBLNode()
        {
            XblNode inputBlobNode = new XblNode(5, 0, null, true);
            var blobSize = JalvirixPrt.GetValidBlobSizeTagValue(InputBlobSize);
            byte[] b;
            int valueBlob = 1;
            if (IsProfinet)
            {
                b = XBLParser.ConvertStringToByteArrayNull("Input_Blob_" + ((int)blobSize).ToString(), 32, 33);
            }
            else
            {
                if (!AutomaticIOSizes)
                {
                    valueBlob = DataSizeTo / 2;
                }
                else
                {
                    valueBlob = InputBlobSize / 2;
                }
                b = XBLParser.ConvertStringToByteArrayNull("Input_Blob_" + valueBlob.ToString() + "W", 32, 33);
            }
            XblNode nameNode = new XblNode(1, (UInt32)b.Length, b);
            inputBlobNode.Items.Add(nameNode);
            XblNode dataTypeNode = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)20483)));
            inputBlobNode.Items.Add(dataTypeNode);
            b = new byte[1];
            if (IsProfinet)
            {
                b[0] = BitConverter.GetBytes((short)blobSize)[0];
            }
            else
            {
                // Only the low byte of the word count is written.
                b[0] = BitConverter.GetBytes(valueBlob)[0];
            }
            XblNode sizeNode = new XblNode(3, (UInt32)b.Length, b);
            inputBlobNode.Items.Add(sizeNode);
            return inputBlobNode;
        }

        /// <summary>
        /// Mirrors CreateInputBlobXBLNode, but uses tag 4, OutputBlobSize and DataSizeFrom, and the
        /// output data type constant.
        /// </summary>
        private XblNode CreateOutputBlobXBLNode()
        {
            XblNode outputBlobNode = new XblNode(4, 0, null, true);
            var blobSize = JalvirixPrt.GetValidBlobSizeTagValue(OutputBlobSize);
            byte[] b;
            int valueBlob = 0;
            if (IsProfinet)
            {
                b = XBLParser.ConvertStringToByteArrayNull("Output_Blob_" + ((int)blobSize).ToString(), 32, 33);
            }
            else
            {
                if (!AutomaticIOSizes)
                {
                    valueBlob = DataSizeFrom / 2;
                }
                else
                {
                    valueBlob = OutputBlobSize / 2;
                }
                b = XBLParser.ConvertStringToByteArrayNull("Output_Blob_" + valueBlob.ToString() + "W", 32, 33);
            }
            XblNode nameNode = new XblNode(1, (UInt32)b.Length, b);
            outputBlobNode.Items.Add(nameNode);
            XblNode dataTypeNode = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)20482)));
            outputBlobNode.Items.Add(dataTypeNode);
            b = new byte[1];
            if (IsProfinet)
            {
                b[0] = BitConverter.GetBytes((short)blobSize)[0];
            }
            else
            {
                b[0] = BitConverter.GetBytes(valueBlob)[0];
            }
            XblNode sizeNode = new XblNode(3, (UInt32)b.Length, b);
            outputBlobNode.Items.Add(sizeNode);
            return outputBlobNode;
        }
        #endregion
        /// <summary>
        /// Checks the state of the multiselect column.
        /// </summary>
        /// <returns></returns>
        internal bool CheckColumnMultiselect()
        {
            // Always returns true.
            return true;
        }

        /// <summary>
        /// First records each object's current list position in AdiId, then reorders the list. LINQ
        /// ordering is stable, so the second sort keeps the first one's effect within equal keys.
        /// The result is grouped by Direction (higher enum value first), cyclic objects come first
        /// inside each group, and the original order holds after that. AdiId keeps the pre-sort
        /// position. List positions change, so signal-viewer indexes refer to the sorted order.
        /// </summary>
        internal void SortPRTArray()
        {
            foreach (var item in EnabledPRTObjects)
            {
                item.AdiId = (short)EnabledPRTObjects.IndexOf(item);
            }
            EnabledPRTObjects = EnabledPRTObjects.OrderByDescending(x => x.IsCyclic).ToList();
            EnabledPRTObjects = EnabledPRTObjects.OrderByDescending(x => x.Direction).ToList();
        }

        /// <summary>
        /// Asks for an Excel file name, then builds a ProfinetReport from this protocol and the
        /// four parallel lists of names, descriptions, types and units. Success shows a message
        /// box. A generator error is written to the session log. An exception returns false.
        /// </summary>
        internal bool GenerateProfinetConfigReport(List<string> objectNames, List<string> objectDescr, List<string> objectTypes, List<string> objectUnits)
        {
            string reportNameFull = null;
            try
            {
                string reportName = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.Excel), "Save file", "", true);
                if (!string.IsNullOrEmpty(reportName))
                {
                    reportNameFull = reportName;
                }
                if (!string.IsNullOrEmpty(reportNameFull))
                {
                    ProfinetReport report = new ProfinetReport(this, objectNames, objectDescr, objectTypes, objectUnits);
                    if (report.GenerateReport(reportNameFull, out PrtReportError result))
                    {
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_reportExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return true;
                    }
                    else
                    {
                        SessionLog.WriteError(result.ToString());
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only EtherNet/IP with manual sizes is checked. DataSizeTo must be at least InputBlobSize
        /// and DataSizeFrom at least OutputBlobSize. When both fail, the two messages are joined
        /// with a blank line.
        /// </summary>
        internal bool CheckSizeIO(out string errorMessage)
        {
            bool result = true;
            errorMessage = "";
            if (!IsProfinet)
            {
                if (!AutomaticIOSizes)
                {
                    if (DataSizeTo < InputBlobSize)
                    {
                        errorMessage = Properties.Resources.message_eip_errorSizeInput;
                        result = false;
                    }
                    if (DataSizeFrom < OutputBlobSize)
                    {
                        if(errorMessage != "")
                        {
                            errorMessage += "\n\n";
                        }
                        errorMessage += Properties.Resources.message_eip_errorSizeOutput;
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same dialog and result handling as the report export, using ProfinetTagGenerator with
        /// the object names.
        /// </summary>
        internal bool GenerateProfinetTAGFile(List<string> objectNames)
        {
            try
            {
                string tagFileName = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.Excel), "Save file", "", true);
                if (!string.IsNullOrEmpty(tagFileName))
                {
                    ProfinetTagGenerator tagGenerator = new ProfinetTagGenerator(this, objectNames);
                    if (tagGenerator.GenerateFile(tagFileName, out PrtTagGeneratorError result))
                    {
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_tagExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return true;
                    }
                    else
                    {
                        SessionLog.WriteError(result.ToString());
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same flow with the UDT filter and UdtCreator, which receives names and descriptions.
        /// </summary>
        internal bool GenerateProfinetUdtFile(List<string> objectNames, List<string> objectDescriptions)
        {
            try
            {
                var reportName = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.UDT), "Save file", "", true);
                if (!string.IsNullOrEmpty(reportName))
                {
                    UdtCreator udtReport = new UdtCreator(this, objectNames, objectDescriptions);
                    if (udtReport.GenerateFile(reportName, out PrtUdtError result))
                    {
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_udtExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return true;
                    }
                    else
                    {
                        SessionLog.WriteError(result.ToString());
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null file name from the dialog returns false. Otherwise, any old temporary GSDML
        /// folder and any existing archive are deleted, then the embedded XML text (as UTF-8) and
        /// bitmap are written to a fresh temp folder. That folder is zipped into the chosen archive
        /// and removed. Exceptions thrown during writing and zipping are logged and return false.
        /// </summary>
        internal bool GenerateProfinetGSDFile()
        {
            string archiveName = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.EDialogFilter.ZipFile, "Save file", true, "GSDML-V2.35-TORRELIO-Jalvirix_PROFINET_BACnet-20200603", new string[] { "zip" });

            if (archiveName != null)
            {
                string filesPath = Path.GetTempPath() + "GSDML\\";
                if (Directory.Exists(filesPath))
                    Directory.Delete(filesPath, true);
                if (File.Exists(archiveName))
                    File.Delete(archiveName);

                Directory.CreateDirectory(Path.GetTempPath() + "GSDML\\");

                try
                {
                    byte[] xmlBytes;

                    xmlBytes = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.GSDML_V2_35_TORRELIO_Jalvirix_PROFINET_BACnet_20200603);
                    File.WriteAllBytes(filesPath + "GSDML-V2.35-TORRELIO-Jalvirix_PROFINET_BACnet-20200603.xml", xmlBytes);

                    System.Drawing.ImageConverter converter = new System.Drawing.ImageConverter();
                    byte[] imageBytes = (byte[])converter.ConvertTo(Properties.Resources.GSDML_010C_001D_PROFINET_BACnet_Gateway, typeof(byte[]));
                    File.WriteAllBytes(filesPath + "GSDML-010C-001D-PROFINET_BACnet_Gateway.bmp", imageBytes);
                    // ZipFile.CreateFromDirectory fails if the target exists, which is why the
                    // archive is deleted first.
                    ZipFile.CreateFromDirectory(filesPath, archiveName);
                    Directory.Delete(filesPath, true);
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_gsdExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return true;
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes filter and operation references whose ConversionIndex is past the end of the
        /// current lists. Example: with 3 filters, index 3 is dropped and index 2 kept. Each loop
        /// runs backwards so RemoveAt does not shift entries that have not yet been checked. The
        /// edited copy then replaces the original in PrtObjects.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (var i = 0; i < PrtObjects.Count; i++)
            {
                PrtObject tempPrt = new PrtObject(PrtObjects[i]);
                for (var j = tempPrt.FilterIDs.Count; j > 0; j--)
                {
                    if (tempPrt.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                        tempPrt.FilterIDs.RemoveAt(j - 1);
                }
                for (var j = tempPrt.OperationIDs.Count; j > 0; j--)
                {
                    if (tempPrt.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                        tempPrt.OperationIDs.RemoveAt(j - 1);
                }
                PrtObjects[i] = tempPrt;
            }
        }

        /// <summary>
        /// Same flow as the GSDML export, with an EDS folder, the embedded EDS text, and an icon
        /// saved through a memory stream.
        /// </summary>
        internal bool GenerateEIPEDSFile()
        {
            string archiveName = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.EDialogFilter.ZipFile, "Save file", true, "EDS-V1.00-TORRELIO-Jalvirix_EthernetIp_BACnet-20200723", new string[] { "zip" });

            if (archiveName != null)
            {
                string filesPath = Path.GetTempPath() + "EDS\\";
                if (Directory.Exists(filesPath))
                    Directory.Delete(filesPath, true);
                if (File.Exists(archiveName))
                    File.Delete(archiveName);

                Directory.CreateDirectory(Path.GetTempPath() + "EDS\\");

                try
                {
                    byte[] edsBytes;
                    byte[] iocBytes;
                    edsBytes = System.Text.Encoding.UTF8.GetBytes(Properties.Resources._EDS_V1_00_TORRELIO_Jalvirix_EthernetIp_BACnet_20200723);
                    File.WriteAllBytes(filesPath + "005A000C005B0100.eds", edsBytes);


                    using (var ms = new MemoryStream())
                    {
                        // Save is a System.Drawing function, converts the Icon into a byte array
                        Properties.Resources.EDS_V1_00_TORRELIO_Jalvirix_EthernetIp_BACnet_20200723.Save(ms);
                        iocBytes = ms.ToArray();
                    }
                    File.WriteAllBytes(filesPath + "005A000C005B0100.ico", iocBytes);

                    ZipFile.CreateFromDirectory(filesPath, archiveName);

                    Directory.Delete(filesPath, true);

                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_edsExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return true;
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same dialog and result handling, using the L5X filter and L5XGenerator, which receives
        /// only this protocol.
        /// </summary>
        internal bool GenerateProfinetL5XFile()
        {
            try
            {
                string reportName = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.L5X), "Save file", "", true);
                if (!string.IsNullOrEmpty(reportName))
                {
                    L5XGenerator l5xReport = new L5XGenerator(this);
                    if (l5xReport.GenerateFile(reportName, out QuameTix.Common_classes.Enums.Specific.EipL5XError result))
                    {
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_l5xExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return true;
                    }
                    else
                    {
                        SessionLog.WriteError(result.ToString());
                    }
                }

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the index column is treated as numeric for sorting.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the type, direction and cyclic columns are validated. Every other column is
        /// accepted. Type and direction must be strings their lookup helpers recognise. Cyclic
        /// accepts a string or bool that TypeUtils.CheckBoolean can read. errorMessage is set to
        /// the invalid-value text even when the value passes.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = Properties.Resources.error_invalidValue;

            switch (columnIndex)
            {
                case _COL_TYPE:
                    {
                        if (JalvirixAb.GetIndexFromTypeString((string)value) == null)
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_DIRECTION:
                    {
                        if (JalvirixPrt.GetIndexFromDirectionString((string)value) == null)
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_CYCLIC:
                    {
                        bool b;

                        var allowedTypes = new List<Type>()
                        {
                            typeof(string),
                            typeof(bool)
                        };

                        if (!TypeUtils.CheckBoolean(value, out b, allowedTypes))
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
        /// For both directions, picks the enabled object with the largest byte offset and checks
        /// that its offset plus its byte size stays within the license limit. Example: input offset
        /// 498 with a 4-byte signal ends at 502, which exceeds 500 and fails. An empty list passes.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (EnabledPRTObjects.Count > 0)
            {
                var inputBlobSignal = EnabledPRTObjects.OrderByDescending(x => x.InputByteOffset).First();
                if ((inputBlobSignal.InputByteOffset + inputBlobSignal.GetBytesSize()) > MaxInputBlobValue)
                {
                    errorMessage = string.Format(Properties.Resources.message_license_maxInpBlob, MaxInputBlobValue);
                    return false;
                }
                var outputBlobSignal = EnabledPRTObjects.OrderByDescending(x => x.OutputByteOffset).First();
                if ((outputBlobSignal.OutputByteOffset + outputBlobSignal.GetBytesSize()) > MaxOutputBlobValue)
                {
                    errorMessage = string.Format(Properties.Resources.message_license_maxOutBlob, MaxOutputBlobValue);
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Parses a line such as "1PN:0000000A=12.5;...". The hex after the colon (10) is an index
        /// into EnabledPRTObjects, and that object's ConfigID is returned in id. The text before
        /// the first ';' is the value. "f" or an empty value part gives 255.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            string[] temp = line.Split('=');
            var idxExt = int.Parse(temp[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            id = EnabledPRTObjects[idxExt].ConfigID;
            if (temp[1].Split(';')[0] == "f" || temp[1] == "")
            {
                value = 255;
            }
            else
            {
                var valueString = temp[1].Split(';')[0];
                value = TypeUtils.ParseDoubleFromValueString(valueString);
            }
        }

        /// <summary>
        /// Builds the line from the enabled object with this ConfigID and its list index. An empty
        /// result shows the helper's message and returns "". Otherwise "1", the prefix and a colon
        /// are prepended.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            string line = JalvirixPrt.CreateSignalViewerLineNoPrefix(
                EnabledPRTObjects.Find(x => x.ConfigID == objConfigID),
                EnabledPRTObjects.FindIndex(x => x.ConfigID == objConfigID),
                value,
                out string message);

            if (line == "")
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if (line == "")
                    return "";
            line = "1" + this.GetPrefix() + ":" + line;
            return line;
        }

        /// <summary>
        /// Produces a query such as "1PN:0000000A?" for the object at index 10. When no enabled
        /// object has the ConfigID, FindIndex gives -1, which formats as "FFFFFFFF".
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            string temp = EnabledPRTObjects.FindIndex(x => x.ConfigID == objConfigID).ToString("X");
            temp = temp.PadLeft(8, '0');
            return "1" + this.GetPrefix() + ":" + temp + "?";
        }

        /// <summary>
        /// Requires the top-level output blob (tag 4), input blob (tag 5) and signals (tag 6) nodes
        /// and checks each one. A tree built with no enabled objects has no tag 6 and fails here.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4))
            {
                return false;
            }
            else if (!CheckBlobInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 4)))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5))
            {
                return false;
            }
            else if (!CheckBlobInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 5)))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6))
            {
                return false;
            }
            else if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 6)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A blob node must contain name, data type and size tags 1, 2 and 3.
        /// </summary>
        private bool CheckBlobInfoFromXBL(XblNode blobNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(blobNode.Items, 1))
            {
                return false;
            }
            else if (!JalvirixXBL.CheckElementsByTag(blobNode.Items, 2))
            {
                return false;
            }
            else if (!JalvirixXBL.CheckElementsByTag(blobNode.Items, 3))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The first item of the signals node is read as the array. An empty array fails. Each
        /// element needs tags 1, 2 and 3. Bit 0x01 of the flags byte is the cyclic bit set by
        /// GetFlagsXBLNode, and when it is set the offsets tag 5 must be present.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode signalsNode)
        {
            var signalsArray = (XblArray)signalsNode.Items[0];
            if (!signalsArray.Items.Any())
            {
                return false;
            }
            for (var i = 0; i < signalsArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, 1))
                {
                    return false;
                }
                else if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, 2))
                {
                    return false;
                }
                byte[] flagByte = new byte[1];
                System.Buffer.BlockCopy(JalvirixXBL.FindNodeByTag(signalsArray, i, 2).rawContent, 0, flagByte, 0, 1);
                bool haveProps = (flagByte[0] & 0x01) != 0;
                if (!JalvirixXBL.CheckArrayByTag(signalsArray, i, 3))
                {
                    return false;
                }
                else if (haveProps && !JalvirixXBL.CheckArrayByTag(signalsArray, i, 5))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A virtual target object is refused. Otherwise both objects are wrapped as
        /// ConversionObject and allowed only when their RwMode values are equal.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (PrtObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            var firstConv = new ConversionObject(PrtObjects[firstObjectIndex]);
            var secondConv = new ConversionObject(PrtObjects[objectIndex]);
            if (firstConv.RwMode != secondConv.RwMode)
            {
                return false;
            }
            return true;
        }
    }
}
