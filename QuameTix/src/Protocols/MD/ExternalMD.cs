/*
 * Holds the line, unit and signal configuration for the MD external protocol and moves it between
 * the project XML, the binary XBL tree, the editing form and grid rows. ParseProtocolXML and
 * GetXMLProtocol read and write the same named nodes, while CreateExternalXBLNode builds the
 * binary tree from LinesList, EnabledMDObjects and ConsumptionFunc. Signal objects live in
 * MdObjects with ConfigID and ExternalID set together, and ReorderIdxConfigs and
 * IncrementIdxConfig keep those ids in step with list positions. Limit checks compare lines and
 * enabled units against MaxLines, MaxUnits and MaxObjects. Read, write and change-of-value text
 * lines for a signal viewer are built from, or parsed into, object ids using a packed hexadecimal
 * signal id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.BI;
using QuameTix.Properties;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MD.Models;
using SelroTor;
using System.Data;

namespace QuameTix.Protocols.MD
{
    public class ExternalMD : ExternalProtocol
    {
        /// <summary>
        /// Column positions within this protocol's block of grid columns; callers add their own
        /// offset, as GetVisibleColumns does with COL_UNIT.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_UNIT = 1;
        private const int _COL_IU = 2;
        private const int _COL_LINE = 3;
        private const int _COL_TYPE = 4;
        public const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Read-only instance views of the private column constants, so code holding an instance
        /// can reach them.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_UNIT { get { return _COL_UNIT; } }
        public int COL_IU { get { return _COL_IU; } }
        public int COL_LINE { get { return _COL_LINE; } }
        public int COL_TYPE { get { return _COL_TYPE; } }
        /// <summary>
        /// Created by the constructor only when initializeForm is true, and replaced by a new form
        /// on each GetMyForm call.
        /// </summary>
        private frmExternalMD _myForm;
        /// <summary>
        /// Matches the five columns built in InitializeDataColumns.
        /// </summary>
        public int ColumnsCount { get; set; } = 5;

        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_unit;
        private DataGridViewColumn ch_type;
        private DataGridViewColumn ch_iu;
        private DataGridViewColumn ch_line;

        /// <summary>
        /// Licence limits start at -1; CheckMDParams and CheckLicense treat a MaxUnits of -1 as no
        /// unit limit.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxUnits { get; set; } = -1;
        public int MaxLines { get; set; } = -1;
        /// <summary>
        /// Set once in the constructor; together they choose the tab name, the form variant, the
        /// tooltip wording and the licence list.
        /// </summary>
        private readonly bool _isIxdalin;
        private readonly bool _isCarrier;

        public List<MdObject> MdObjects { get; set; }
        public List<MdLine> LinesList { get; set; }
        /// <summary>
        /// Line count stored in the XML Lines node; it is read and written as stored and is not
        /// recomputed from LinesList.
        /// </summary>
        public int LinesCount { get; set; }
        /// <summary>
        /// Nothing in this class assigns this list, yet the conversion table, XBL lines, signal
        /// lookups and change-of-value parsing all read it, so it has to be filled before they run.
        /// </summary>
        public List<MdObject> EnabledMDObjects { get; set; }
        public List<MdObject> MdObjectsForRestore { get; set; }
        public MdTemperatureMode TemperatureMode { get; set; }

        public ConsumptionFunction ConsumptionFunc { get; set; }
        private string _myTabName = "Midea";
        private string _myPrefix = "MD";

        /// <summary>
        /// Lists start empty and ConsumptionFunc gets a fresh default. When both flags are true the
        /// first flag decides the tab name; with neither set the initial tab name stays.
        /// </summary>
        public ExternalMD(bool isIxdalin, bool isCarrier, bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalMD(isIxdalin, isCarrier);
            }
            MdObjects = new List<MdObject>();
            LinesList = new List<MdLine>();
            _isIxdalin = isIxdalin;
            _isCarrier = isCarrier;
            InitializeDataColumns();

            ConsumptionFunc = new ConsumptionFunction(true);
            if (_isIxdalin)
            {
                _myTabName = "AC and VRF";
            }
            else if (_isCarrier)
            {
                _myTabName = "Carrier";
            }
        }

        /// <summary>
        /// Builds a new form on every call and keeps it in _myForm, replacing any form made before.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalMD(_isIxdalin, _isCarrier);
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            // Columns are returned in index, unit, type, IU, line order.
            return new List<DataGridViewColumn> { ch_index, ch_unit, ch_type, ch_iu, ch_line};
        }

        /// <summary>
        /// All five columns share one text-box cell template; only the index column is hidden,
        /// read-only and typed as uint, and the type and line tooltips are formatted with the name
        /// returned for the two constructor flags.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell defaultCellTemplate = new DataGridViewTextBoxCell();
            ch_index = new DataGridViewColumn
            {
                Name = Resources.ch_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = defaultCellTemplate
            };
            ch_unit = new DataGridViewColumn
            {
                Name = Resources.ch_unit,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = defaultCellTemplate,
                ToolTipText = Resources.ch_unit_tooltip
            };
            ch_type = new DataGridViewColumn
            {
                Name = Resources.ch_type,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = defaultCellTemplate,
                ToolTipText = string.Format(Resources.ch_type_tooltip, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier))
            };
            ch_iu = new DataGridViewColumn
            {
                Name = Resources.ch_iu,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = defaultCellTemplate,
                ToolTipText = Resources.ch_iu_tooltip
            };
            ch_line = new DataGridViewColumn
            {
                Name = Resources.ch_line,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = defaultCellTemplate,
                ToolTipText = string.Format(Resources.ch_line_tooltip, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier))
            };
        }

        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            return RowValidation.OK;
        }

        /// <summary>
        /// Create the MD information node
        /// </summary>
        /// <param name="externalNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // The lines subtree is always the first child; the one-byte child with tag 3 is
                // appended only in Fahrenheit mode, so any other mode writes no temperature child.
                // Any exception is logged and turned into a null node, the resource message and
                // false.
                externalNode = new XblNode(21, 0, null, true);
                externalNode.Items.Add(CreateLinesXBLNode());
                if (TemperatureMode == MdTemperatureMode.FAHRENHEIT)
                {
                    XblNode fahrenheitNode = new XblNode(3, 1, new byte[] { 1 }, false);
                    externalNode.Items.Add(fahrenheitNode);
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = QuameTix.Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Writes only lines with at least one enabled unit, so the array length is that filtered
        /// count, not LinesList.Count. Example: lines A (two enabled units), B (none) and C (one)
        /// give an array of two items, A then C.
        /// </summary>
        private XblElement CreateLinesXBLNode()
        {
            XblNode linesNodeInfo = new XblNode(1, 0, null, true);
            List<MdLine> linesToWrite = LinesList.Where(x => x.EnabledUnitList.Any(o => o.Enabled)).ToList();
            XblArray linesNode = new XblArray(1, 0, null, true, linesToWrite.Count);
            for (int i = 0; i < linesToWrite.Count; i++)
            {
                // Each line serialises itself against the shared EnabledMDObjects and the
                // consumption flag, and UpdateArrayLenghtAndData is called after each element with
                // that element's index.
                linesNode.Items[i] = linesToWrite[i].ToXBLNodeItem(EnabledMDObjects, ConsumptionFunc.Enabled);
                XBLParser.UpdateArrayLenghtAndData(ref linesNode, i);
            }
            linesNodeInfo.Items.Add(linesNode);
            return linesNodeInfo;
        }

        /// <summary>
        /// LinesList is replaced but Signal entries are appended to MdObjects, so an instance that
        /// already holds objects keeps them. The Lines and LinesList nodes must exist, since their
        /// contents are read directly; TemperatureMode is read with "0" as its default, and a
        /// missing Signals node leaves MdObjects as it was.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node, bool forceCreationAllUnits = false)
        {
            LinesCount = Convert.ToInt32(node.SelectSingleNode("Lines").InnerText);
            TemperatureMode = (MdTemperatureMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TemperatureMode", "0"));
            XmlNode auxNode = node.SelectSingleNode("LinesList");
            LinesList = ParseLinesFromXML(auxNode, forceCreationAllUnits);
            auxNode = node.SelectSingleNode("ConsumptionFunction");
            // Rebuilds ConsumptionFunc from the node, replacing the default made in the
            // constructor.
            ConsumptionFunc = new ConsumptionFunction(auxNode, true);
            auxNode = node.SelectSingleNode("Signals");
            ParseMDObjectsFromXML(auxNode);
        }

        private void ParseMDObjectsFromXML(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode lineXmlNode in auxNode.SelectNodes("Signal"))
            {
                MdObjects.Add(new MdObject(lineXmlNode));
            }
        }

        /// <summary>
        /// Each Line child becomes an MdLine in document order, with forceCreationAllUnits passed
        /// through unchanged; the node must not be null because SelectNodes is called on it.
        /// </summary>
        private List<MdLine> ParseLinesFromXML(XmlNode auxNode, bool forceCreationAllUnits)
        {
            List<MdLine> tempLinesList = new List<MdLine>();
            foreach (XmlNode lineXmlNode in auxNode.SelectNodes("Line"))
            {
                tempLinesList.Add(new MdLine(lineXmlNode, forceCreationAllUnits));
            }
            return tempLinesList;
        }

        /// <summary>
        /// Asks each line, in list order, to build its units array.
        /// </summary>
        internal void MountLinesUnitsArray()
        {
            foreach (MdLine line in LinesList)
            {
                line.MountUnitsArray();
            }
        }

        /// <summary>
        /// Gives each enabled object a conversion index: 0xFF stays when it has neither filters nor
        /// operations, otherwise it takes the index returned by CreateConversionList, which also
        /// receives the shared filter, operation and active lists. The int is cast to short when
        /// stored.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledMDObjects.Count; i++)
            {
                int conversionId = 0xFF;
                if (EnabledMDObjects[i].FilterIDs.Count > 0 || EnabledMDObjects[i].OperationIDs.Count > 0)
                {
                    conversionId = JalvirixConversion.CreateConversionList(EnabledMDObjects[i].FilterIDs, EnabledMDObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                EnabledMDObjects[i].ConversionID = (short)conversionId;
            }
        }

        /// <summary>
        /// First writes each assignment's meter index into the unit with the assigned Index in
        /// every line's enabled unit list, then gives the energy meters their external ids.
        /// </summary>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            foreach (var meterAssignment in ConsumptionFunc.Assignments)
            { 
                int index = meterAssignment.MeterIndex;
                foreach (var unitIdx in meterAssignment.UnitIdxs)
                {
                    foreach (var line in LinesList)
                    {
                        line.EnabledUnitList.Find(x => x.Index == unitIdx).MeterIndex = index;
                    }
                }
            }
            // The counter also advances for disabled meters, so ids follow list positions: meters
            // enabled, disabled, enabled get ids built from (0,0), -1 and (0,2). Every meter gets
            // conversion 0xFF either way.
            int auxMetersNumber = 0;
            foreach (var energyMeter in mExtraBI.EnabledEnergyMeterList)
            {
                if (energyMeter.Enabled)
                {
                    energyMeter.ExternalID = JalvirixMD.ConstructMDExternalID(0, auxMetersNumber);
                    energyMeter.ConversionID = 0xFF;
                }
                else
                {
                    energyMeter.ExternalID = -1;
                    energyMeter.ConversionID = 0xFF;
                }
                auxMetersNumber++;
            }
        }

        /// <summary>
        /// The four enabled lists are replaced with new empty lists before ConsumptionFunc fills
        /// the arrays, so entries from an earlier call are dropped.
        /// </summary>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex = -1)
        {
            mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<Protocols.MB.MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<Protocols.MB.MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<Protocols.MB.MbmObject>();
            ConsumptionFunc.PopulateMBMArrays(mExtraMBM);
            // Same meter-index stamping as InitializeExtraBIStructure, done after the arrays are
            // populated.
            foreach (var meterAssignment in ConsumptionFunc.Assignments)
            {
                int index = meterAssignment.MeterIndex;
                foreach (var unitIdx in meterAssignment.UnitIdxs)
                {
                    foreach (var line in LinesList)
                    {
                        line.EnabledUnitList.Find(x => x.Index == unitIdx).MeterIndex = index;
                    }
                }
            }
            // Each object gets an external id built from 1 and its meter index. A meter in kWh
            // also gets an inverted operation pointing at conversionIndex, but only when an index
            // is passed; with the default -1 nothing is added. Objects are put in the enabled list
            // before the device list is built and the array sorted.
            foreach (var mbmObject in mExtraMBM.MbmObjects)
            {
                int meterIndex = ConsumptionFunc.GetMeterIndexOfObject(mbmObject, mExtraMBM.TcpNodes);
                mbmObject.ExternalID = JalvirixMD.ConstructMDExternalID(1, meterIndex);
                if(ConsumptionFunc.Meters[meterIndex].MbUnits == MeterUnits.KWH && conversionIndex != -1)
                {
                    ConversionId conversionId = new ConversionId();
                    conversionId.ConversionIndex = (short)conversionIndex;
                    conversionId.IsInverted = true;
                    mbmObject.OperationIDs.Add(conversionId);
                }
                mExtraMBM.EnabledMbmObjects.Add(mbmObject);
            }
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }
        /// <summary>
        /// Writes Lines, TemperatureMode as its integer value, the consumption node, LinesList and
        /// Signals under the given node, using the names ParseProtocolXML selects, and returns that
        /// same node.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNode = xDoc.CreateElement("Lines");
            auxNode.InnerText = LinesCount.ToString();
            node.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("TemperatureMode");
            auxNode.InnerText = ((int)TemperatureMode).ToString();
            node.AppendChild(auxNode);

            auxNode = ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("LinesList");
            foreach (var line in LinesList)
            {
                auxNode.AppendChild(line.ToXML(xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Signals");
            foreach (var mdObject in MdObjects)
            {
                auxNode.AppendChild(mdObject.ToXML(xDoc));
            }
            node.AppendChild(auxNode);

            return node;
        }

        /// <summary>
        /// Appends the object at the end of MdObjects. ConversionID starts at 255, and a
        /// conversionID other than -1 is added as an operation entry with the given inversion
        /// rather than written to ConversionID. Both ids are cast to short.
        /// </summary>
        public void CreateMDObject(int idxConfig, int idxExternal, int lineIdx, int unitIndex, bool isVirtual,
            bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            MdObject mdObject = new MdObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                UnitIndex = unitIndex,
                LineIndex = lineIdx,
                ConversionID = 255,
                IsVirtual = isVirtual,
                IsFixed = isFixed,
                IsStatus = isStatus,
                SignalIndex = signalIndex,
                SignalSpecIndex = signalSpecIndex
            };

            if (conversionID != -1)
            {
                ConversionId conversionIdObj = new ConversionId()
                {
                    ConversionIndex = (short)conversionID,
                    IsInverted = conversionInverted
                };
                mdObject.OperationIDs.Add(conversionIdObj);
            }

            MdObjects.Add(mdObject);
        }

        /// <summary>
        /// Checks object count, then line count, then units per line, and reports the first limit
        /// exceeded.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledMDObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of MD objects exceeded";
                return false;
            }
            if (LinesList.Count > MaxLines)
            {
                messageError = "Maximum number of MDLines exceeded";
                return false;
            }
            foreach (var linia in LinesList)
            {
                if (linia.EnabledUnitList.Count > MaxUnits)
                {
                    messageError = "Maximum number of MD Units exceeded";
                    return false;
                }
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Passes the object's unit to GenerateRow only when both indices are set and the unit
        /// index lies inside that line's UnitsList; otherwise the row is generated with null.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int objectIndex)
        {
            int lineIdx = MdObjects[objectIndex].LineIndex;
            int unitIdx = MdObjects[objectIndex].UnitIndex;
            if (lineIdx != -1 && unitIdx != -1 && LinesList[lineIdx].UnitsList.Count > unitIdx)
            {
                MdObjects[objectIndex].GenerateRow(row, LinesList[lineIdx].UnitsList[unitIdx]);
            }
            else
            {
                MdObjects[objectIndex].GenerateRow(row, null);
            }
        }

        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(MdObject mdObject)
        {
            return true;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            return;
        }
        /// <summary>
        /// Writability is decided by the object at that list position.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            return (MdObjects[index].IsWriteable());
        }

        /// <summary>
        /// Adds increment to ConfigID and ExternalID of every object after position offset.
        /// Example: offset 2, increment 1 and ids 0..5 keep 0, 1, 2 and turn 3, 4, 5 into 4, 5, 6.
        /// Values are cast to short.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < MdObjects.Count; i++)
            {
                int newValue = MdObjects[i].ConfigID + increment;
                MdObjects[i].ConfigID = (short)newValue;
                MdObjects[i].ExternalID = (short)newValue;
            }
        }

        /// <summary>
        /// Filter and operation lists are parsed from the second-to-last cell's text, differing
        /// only in the second flag passed to ConvertStringToConversion; both ids are set to
        /// offsetCfgId.
        /// </summary>
        internal MdObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            return new MdObject
            {
                ConfigID = offsetCfgId,
                ExternalID = (short)offsetCfgId,
                FilterIDs = JalvirixConversion.ConvertStringToConversion(false,true,row.Cells[row.Cells.Count-2].Value.ToString()),
                OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString())
        };
        }

        /// <summary>
        /// Runs four checks in order and reports the first failure; the last one rejects a repeated
        /// IUAddress among enabled units of a line. LinesList must hold at least one line, since
        /// the first line is indexed directly.
        /// </summary>
        internal bool CheckMDParams(out string errorMessage)
        {
            // Checks if maxLines is 1, the line that we have added is line 2
            if (MaxLines == 1 && LinesList.Count > 1 && LinesList[1].Enabled)
            {
                errorMessage = string.Format(Resources.license_maxLines, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
                return false;
            }

            // Checks the MaxUnits of the first line
            if (LinesList[0].UnitsList.Count(x => x.Enabled) > MaxUnits && MaxUnits != -1)
            {
                errorMessage = string.Format(Resources.license_maxUnits, MaxUnits, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
                return false;
            }

            // Checks if the number of enabled units is greater than the limit
            var numberOfEnabledUnits = 0;
            foreach (var linia in LinesList)
            {
                foreach (var unit in linia.UnitsList)
                {
                    if (unit.Enabled)
                    {
                        numberOfEnabledUnits += 1;
                    }
                }
            }
            if (numberOfEnabledUnits > MaxUnits && MaxUnits != -1)
            {
                errorMessage = string.Format(Resources.error_maxUnits, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier)) + MaxUnits.ToString();
                return false;
            }

            foreach(var line in LinesList) {
                // Grouping by IUAddress and skipping the first of each group leaves only the
                // duplicates: enabled addresses 1, 2, 2 leave one entry, so the check fails.
                var enabledIUIndexs = line.UnitsList.Where(x => x.Enabled).ToList().GroupBy(s  => s.IUAddress).SelectMany(grp => grp.Skip(1)).ToList();
                if (enabledIUIndexs.Count > 0)
                {
                    errorMessage = Resources.error_IUIdxUnique;
                    return false;
                }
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

        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            // Only the unit column is reported visible, shifted by the caller's offset; e.g.
            // offset 10 adds 11.
            visibleCols.Add(COL_UNIT + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Prefers the enabled object with this ConfigID; when none matches, it falls back to
        /// MdObjects at the position equal to the id, which relies on ids matching list positions
        /// as ReorderIdxConfigs sets them.
        /// </summary>
        internal MdObject GetSortedObject(int objConfigID)
        {
            if (EnabledMDObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledMDObjects.Find(x => x.ConfigID == objConfigID);
            }
            return MdObjects[objConfigID];
        }

        /// <summary>
        /// Lines, comms, licence limits and consumption are handed over before the consumption
        /// parameters load. Both flags are set only while the tree and global parameters are filled
        /// and cleared afterwards. The form gets a new list holding the same line objects.
        /// </summary>
        internal void LoadFormOptions(frmExternalMD externalForm, V6CommObject mComm)
        {
            externalForm.InitializeLinesArray(LinesList.ToList());
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxLines, MaxUnits, _isIxdalin, _isCarrier);
            externalForm.InitializeConsumption(ConsumptionFunc);
            externalForm.LoadConsumptionParams();
            externalForm.AutoChangeTable = true;
            externalForm.LoadingForm = true;
            externalForm.FillLinesTreeView();
            externalForm.LoadGlobalParams(TemperatureMode);
            externalForm.LoadingForm = false;
            externalForm.AutoChangeTable = false;
        }

        public override bool SortByNumber(int index)
        {
            // Index and IU columns are reported as numeric for sorting; every other column is not.
            if (index == _COL_INDEX || index == _COL_IU)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fuction to control the unallowed values in the cells
        /// </summary>
        /// <param name="columnIndex">Cell modified column index</param>
        /// <param name="rowIndex">Row index: -1 for column headertext</param>
        /// <param name="value">Value to check</param>
        /// <param name="errorMessage">Error message for the disallowed value</param>
        /// <param name="error">What kind of error is. If (OK) accept change  else  show errorMessage</param>
        /// <param name="args">Different arguments depending on case.</param>
        /// <returns>If value is allowed or not</returns>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<Object> args = null)
        {
            errorMessage = "";
            bool isCorrect = true;
            error = RowValidation.OK;
            
            return isCorrect;
        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // Builds a read request: the external id made from the sorted object and its relative
            // IU index (left at -1 when the object has no unit) is written as uppercase hex,
            // padded to eight digits, then wrapped as "1", prefix, ":", id and "?". Example: id
            // 0x20C5 gives "1MD:000020C5?".
            MdObject sortedObject = GetSortedObject(MdObjects[objConfigID].ConfigID);
            int iuIndex = -1;
            int lineIdx = MdObjects[objConfigID].LineIndex; ;
            if (sortedObject.UnitIndex != -1) 
            {
                iuIndex = JalvirixMD.GetRelativeIUIndex(sortedObject, LinesList[lineIdx].EnabledUnitList);
            }
            string idExternal = JalvirixMD.ConstructMDExternalID(sortedObject, iuIndex, false).ToString("X");

            idExternal = idExternal.PadLeft(8, '0');
            return "1" + _myPrefix + ":" + idExternal + "?";
        }

        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            // Without both a line and a unit the type stays V4_UNKNOWNIU. The unit type is mapped
            // to an MdType, and the builder's text is prefixed like the read line, while an empty
            // result is returned empty.
            string decodedLine;
            MdObject sortedObject = GetSortedObject(objConfigID);
            int iuIndex = -1;
            int lineIdx = sortedObject.LineIndex;
            if (sortedObject.UnitIndex != -1)
            {
                iuIndex = JalvirixMD.GetRelativeIUIndex(sortedObject, LinesList[lineIdx].EnabledUnitList);
            }
            MdUnitType type = MdUnitType.V4_UNKNOWNIU;
            if (sortedObject.LineIndex != -1 && sortedObject.UnitIndex != -1)
            {
                type = LinesList[sortedObject.LineIndex].UnitsList[sortedObject.UnitIndex].Type;
            }
            MdType mdType = JalvirixMD.GetTypeByUnitType(type);
            decodedLine = JalvirixMD.CreateSignalViewerLineNoPrefix(sortedObject, value, mdType, TemperatureMode, iuIndex);
            if (decodedLine == "")
            {
                return "";
            }
            else
            {
                return "1" + _myPrefix + ":" + decodedLine;
            }
        }

        internal void ParseExternalChangeOfValue(string line, 
            ref double value, ref int id, bool useReadDistinction = false)
        {
            // Expects text shaped like prefix:HEXID=value;... and returns the matched object's
            // ConfigID and the parsed value through the ref parameters.
            string[] actualValue = line.Split('=');
            int objValor = int.Parse(actualValue[0].Split(':')[1], NumberStyles.HexNumber);
            //Determine if there is a global signal
            bool globalSignal = (objValor & (1 << 15)) >> 15 == 1 ? true : false;
            bool isRead = (objValor & (1 << 14)) >> 14 == 1 ? true : false;
            bool isStatus = (objValor & (1 << 13)) >> 13 == 0 ? true : false;
            int linkNumber = (objValor & (1 << 12)) >> 12;
            int unitIndex = (objValor & (63 << 6)) >> 6;
            int signalIndex = (objValor & (63 << 0)) >> 0;

            // For non-global status signals the unit field is a position in the line's enabled
            // units and is replaced by that unit's Index when in range; other signals use the
            // field as the unit index directly.
            if (!globalSignal && unitIndex != -1 && isStatus && LinesList[linkNumber].EnabledUnitList.Count > unitIndex)
            {
                unitIndex = LinesList[linkNumber].EnabledUnitList[unitIndex].Index;
            }
            MdObject tempObject;
            // Global signals match on signal index with no unit; others match on line, unit and
            // signal, and with useReadDistinction also require IsStatus to be the opposite of the
            // read bit.
            if (globalSignal)
            {
                tempObject = EnabledMDObjects.Find(x => x.UnitIndex == -1 && x.SignalIndex == signalIndex);
            }
            else
            {
                if (useReadDistinction)
                {
                    tempObject = EnabledMDObjects.Find(x => x.LineIndex == linkNumber && x.UnitIndex == unitIndex
                    && x.SignalIndex == signalIndex && x.IsStatus == !isRead);
                }
                else
                {
                    tempObject = EnabledMDObjects.Find(x => x.LineIndex == linkNumber && x.UnitIndex == unitIndex
                  && x.SignalIndex == signalIndex);
                }
            }
            id = tempObject.ConfigID;
            // The value is the text before the first ';'. Anything other than "f" is parsed with
            // the invariant culture, so "21.5" reads as 21.5 whatever the local settings.
            if (actualValue[1].Split(';')[0] == "f")
            {
                //Valor Fallo de conexion
                value = 255;
            }
            else
            {
                value = Single.Parse(actualValue[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Sets every object's ConfigID and ExternalID to its list position, e.g. ids 0, 2, 5
        /// become 0, 1, 2.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < MdObjects.Count; i++)
            {
                MdObjects[i].ConfigID = (short)i;
                MdObjects[i].ExternalID = (short)i;
            }
        }

        internal int GetIdToInsert(int iuIndex, int lineIdx)
        {
            if (lineIdx == -1)
            {
                // No hay ninguna linea seleccionada
                return 0;
            }
            if (iuIndex != -1)
            {
                var AUX_LIST = MdObjects.Where(x => x.LineIndex < lineIdx || (x.LineIndex == lineIdx && x.UnitIndex < iuIndex)).ToList();
                if (AUX_LIST.Count > 0)
                {
                    return AUX_LIST.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
                }
                return 0;
            }
            else
            {
                 return -1;
            }
        }

        /// <summary>
        /// Shares the first two checks with CheckMDParams and adds the per-line unit limit for the
        /// second line; it does not sum units across lines or look at IU addresses.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            // Checks if maxLines is 1, the line that we have added is line 2
            if (MaxLines == 1 && LinesList.Count > 1 && LinesList[1].Enabled)
            {
                errorMessage = string.Format(Resources.license_maxLines, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
                return false;
            }

            // Checks the MaxUnits of the first line
            if (LinesList[0].UnitsList.Count(x => x.Enabled) > MaxUnits && MaxUnits != -1)
            {
                errorMessage = string.Format(Resources.license_maxUnits, MaxUnits, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
                return false;
            }
            // Checks the MaxUnits of the second line
            if (LinesList.Count > 1)
            {
                if (LinesList[1].UnitsList.Count(x => x.Enabled) > MaxUnits && MaxUnits != -1)
                {
                    errorMessage = string.Format(Resources.license_maxUnits, MaxUnits, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            // Requires a tag 1 element among the protocol items, then validates the node found
            // under that tag as the ports array.
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1))
            {
                return false;
            }
            if (!CheckPortsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 1)))
            {
                return false;
            }
            return true;
        }

        private bool CheckOccupancyInfoFromXbl(XblNode occNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 2))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 3))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 4))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 5))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 6))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, 7))
            {
                return false;
            }
            return true;
        }

        private bool CheckPortsInfoFromXBL(XblNode portsNode)
        {
            // The first item must be an XblArray. For each element, tag 1 and tag 2 sub-nodes are
            // optional, but any that is present must pass the OU or IU unit check.
            XblArray portArrayAux = (XblArray)portsNode.Items[0];
            for (int i = 0; i < portArrayAux.Items.Count(); i++)
            {
                if (JalvirixXBL.CheckArrayByTag(portArrayAux, i, 1))
                {
                    if (!CheckOuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(portArrayAux, i, 1)))
                        return false;
                }
                if (JalvirixXBL.CheckArrayByTag(portArrayAux, i, 2))
                {
                    if (!CheckIuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(portArrayAux, i, 2)))
                        return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Drops filter and operation references whose index is past the end of the current lists;
        /// with three filters, index 3 is removed and 0 to 2 kept. Walking backwards keeps RemoveAt
        /// from shifting entries not yet checked, and the rebuilt copy replaces the list entry.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int j = 0; j < MdObjects.Count; j++)
            {
                MdObject tmp = new MdObject(MdObjects[j]);
                for (int i = tmp.FilterIDs.Count; i > 0; i--)
                {
                    if (tmp.FilterIDs[i-1].ConversionIndex > mFilters.Count - 1)
                    {
                        tmp.FilterIDs.RemoveAt(i-1);
                    }
                }
                for (int i = tmp.OperationIDs.Count; i > 0; i--)
                {
                    if (tmp.OperationIDs[i-1].ConversionIndex > mOperations.Count - 1)
                    {
                        tmp.OperationIDs.RemoveAt(i-1);
                    }
                }
                MdObjects[j] = tmp;
            }
        }

        private bool CheckOuUnitsInfoFromXBL(XblNode cgNode)
        {
            // An empty array fails; otherwise every element must hold a tag 1 entry.
            XblArray cgArray = (XblArray)cgNode.Items[0];
            if (!cgArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < cgArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(cgArray, i, 1))
                    return false;
            }
            return true;
        }

        private bool CheckIuUnitsInfoFromXBL(XblNode cgNode)
        {
            // Like the OU check, but every element needs both a tag 1 and a tag 3 entry.
            XblArray cgArray = (XblArray)cgNode.Items[0];
            if (!cgArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < cgArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(cgArray, i, 1))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(cgArray, i, 3))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Function that returns the available values of licenses
        /// </summary>
        /// <param name="platform"></param>
        /// <returns></returns>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            string[] availableLicenseArray;
            // The default platform offers one entry; other platforms offer one entry when the
            // second constructor flag is set and three otherwise. A new array is built on each
            // call.
            if (platform == PlatformGw.KTS)
            {
                availableLicenseArray = new string[]
                {
                    "004 - 4 Indoor Units",
                };
            }
            else
            {
                if(_isCarrier)
                {
                    availableLicenseArray = new string[]
                    {
                    "XXS - 4 Indoor Units",
                    };
                }
                else
                {
                    availableLicenseArray = new string[]
                    {
                    "XXS - 4 Indoor Units",
                    "Small - 16 Indoor Units",
                    "Medium - 64 Indoor Units",
                    };
                }
            }    
            return availableLicenseArray;
        }
    }
}
