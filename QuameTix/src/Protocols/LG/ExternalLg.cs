/*
 * Manages the LG side of an external protocol: it holds the configured indoor units and signal
 * objects, loads and saves them as XML, builds the XBL configuration tree, and converts between
 * objects and the text lines exchanged with a device. ParseProtocolXML fills UnitList and
 * LgObjects. The enabled subsets are EnabledUnitList, filled by MountUnitsArray, and
 * EnabledLGObjects, assigned from outside. Both must be ready before CreateExternalXBLNode,
 * CreateConversionsTable, ParseLGExternalID, ParseExternalChangeOfValue or the line builders run,
 * because those methods search the enabled lists and treat enabled-unit order as the relative unit
 * index. The other members supply grid columns, row checks and unit limits to the editor form.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SelroTor;

namespace QuameTix.Protocols.LG
{
    public class ExternalLg : ExternalProtocol
    {
        //      Variables
        private const int _COL_INDEX = 0;
        private const int _COL_UNIT = 1;
        private const int _COL_TYPE = 2;
        private const int _COL_IU = 3;
        /// <summary>
        /// Positions of cells in a grid row. Only the first ColumnsCount (default 4) are shown as
        /// columns, while imported rows also carry the spec-index and signal-index cells at
        /// positions 4 and 5.
        /// </summary>
        private const int _COL_SPECINDEX = 4;
        private const int _COL_SIGINDEX = 5;

        public int COL_INDEX => _COL_INDEX;
        public int COL_UNIT => _COL_UNIT;
        public int COL_TYPE => _COL_TYPE;
        public int COL_IU => _COL_IU;
        public int COL_SPECINDEX => _COL_SPECINDEX;
        public int COL_SIGINDEX => _COL_SIGINDEX;
        public const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Number of cells CheckThisExcelRow validates. A row must hold exactly this many plus two,
        /// which is 6 by default.
        /// </summary>
        public int ColumnsCount { get; set; } = 4;
        /// <summary>
        /// A value of -1 means no limit for MaxUnits in CheckLGParams and CheckLicense.
        /// CheckObjectsAfterXblActions compares counts against both MaxObjects and MaxUnits as they
        /// stand.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxUnits { get; set; } = -1;

        //Form variables
        private frmExternalLG _myForm;

        //Form data variables
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_unit;
        private DataGridViewColumn ch_type;
        private DataGridViewColumn ch_iu;

        public List<LGIUUnit> UnitList { get; set; } //List of Units in table
        public List<LGObject> LgObjects { get; set; } //List of Objects in table
        public List<LGIUUnit> EnabledUnitList { get; set; } //List of Enabled Units
        /// <summary>
        /// The constructor does not create this list. It must be assigned before any method that
        /// searches it or builds from it is called.
        /// </summary>
        public List<LGObject> EnabledLGObjects { get; set; } // List of Enabled Objects
        public List<LGObject> LgObjectsForRestore { get; set; }

        //LG Extra Variables
        public LGControllerConfig SlavesConfig { get; set; }
        public LgTemperatureMode TemperatureMode { get; set; }
        public int TimeoutPolling { get; set; } //Timeout Polling Field
        public int TimeoutInterframe { get; set; } //InterFrame Timeout
        public int PDIPeriodicity { get; set; } //PDI PERIODICITY
        public bool VirtualTemp { get; set; } //Indicates if extra virtual temperature is created
        public bool PdiEnabled { get; set; } // PDI enabled

        private string _myTabName = "LG";
        private string _myPrefix = "LG";

        /// <summary>
        /// Passing false skips creating the form. The data lists and grid columns are set up in
        /// either case.
        /// </summary>
        public ExternalLg(bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalLG();
            }

            LgObjects = new List<LGObject>();
            UnitList = new List<LGIUUnit>();
            EnabledUnitList = new List<LGIUUnit>();

            InitializeDataColumns();
        }

        /// <summary>
        /// Creates a new form on each call and replaces any form made by the constructor.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalLG();
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>
            {
                ch_index,
                ch_unit,
                ch_type,
                ch_iu
            };
        }

        /// <summary>
        /// All four columns share one DataGridViewTextBoxCell template. The index column is hidden,
        /// read-only, typed as uint and used for numeric sorting (see SortByNumber).
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell cellTemplate = new DataGridViewTextBoxCell();

            ch_index = new DataGridViewColumn();
            ch_index.Name = Properties.Resources.sm_index;
            ch_index.ReadOnly = true;
            ch_index.Width = 55;
            ch_index.ValueType = typeof(uint);
            ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_index.Visible = false;
            ch_index.CellTemplate = cellTemplate;
            ch_index.ToolTipText = Properties.Resources.sm_indexTooltip;

            ch_unit = new DataGridViewColumn();
            ch_unit.Name = Properties.Resources.sm_unit;
            ch_unit.Width = 95;
            ch_unit.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_unit.Visible = true;
            ch_unit.CellTemplate = cellTemplate;
            ch_unit.ToolTipText = Properties.Resources.sm_unitTooltip;

            ch_type = new DataGridViewColumn();
            ch_type.Name = Resources.col_type;
            ch_type.Width = 95;
            ch_type.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_type.Visible = true;
            ch_type.CellTemplate = cellTemplate;
            ch_type.ToolTipText = Properties.Resources.sm_typeTooltip;

            ch_iu = new DataGridViewColumn();
            ch_iu.Name = Properties.Resources.sm_iu;
            ch_iu.Width = 95;
            ch_iu.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_iu.Visible = true;
            ch_iu.CellTemplate = cellTemplate;
            ch_iu.ToolTipText = Properties.Resources.sm_IUTooltip;
        }

        #region XML_Operations

        /// <summary>
        /// Builds a fixed, non-virtual object from a grid row whose cells begin at offsetColumn.
        /// ConfigID and ExternalID both take offsetCfgId. The unit cell text is turned into an IU
        /// index by JalvirixLG.GetIndexFromGroupName. A "-" in the spec-index or signal-index cell
        /// becomes -1; any other text is parsed as a decimal int, so "12" gives 12.
        /// </summary>
        internal LGObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0)
        {
            
            LGObject newObject = new LGObject();

            newObject.ConfigID = (short) offsetCfgId;
            newObject.ExternalID = (short)newObject.ConfigID;

            newObject.IUIndex = JalvirixLG.GetIndexFromGroupName(row.Cells[COL_UNIT + offsetColumn].Value.ToString());
            newObject.IsFixed = true;

            newObject.IsVirtual = false;
            if ((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value == "-")
            {
                newObject.SignalSpecIndex = -1;
            }
            else
            {
                newObject.SignalSpecIndex = Convert.ToInt32((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value);
            }
            if ((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value == "-")
            {
                newObject.SignalIndex = -1;
            }
            else
            {
                newObject.SignalIndex = Convert.ToInt32((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value);
            }
            return newObject;
        }

        /// <summary>
        /// Checks an imported row in three steps: the cell count must be exactly ColumnsCount + 2,
        /// each of the first ColumnsCount cells must pass CheckAllowedValue, and an object with the
        /// same IU index, signal index and spec index must already exist in LgObjects. A row
        /// therefore can only match a known signal and never adds a new one.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";

            //Check this row has the right number of columns
            if (tempRow.Cells.Count != ColumnsCount + 2) return RowValidation.ERROR;

            RowValidation validEntry;
            for (int j = 0; j < ColumnsCount; j++)
            {
                string value = tempRow.Cells[j].Value.ToString();
                // Returns as soon as one cell fails, with the RowValidation code and message from
                // CheckAllowedValue.
                if (!CheckAllowedValue(j, -1, value, out errorMessage, out validEntry)) return validEntry;
            }

            LGObject newObject = new LGObject(tempRow);
            if (!LgObjects.Any(x => x.IUIndex == newObject.IUIndex && x.SignalIndex == newObject.SignalIndex && x.SignalSpecIndex == newObject.SignalSpecIndex))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }

        /// <summary>
        /// Builds the protocol container in a fixed child order: polling timeout (tag 1),
        /// interframe timeout (tag 2), optional Fahrenheit flag (tag 5), slave config (tag 6),
        /// optional PDI flag (tag 10), optional virtual temperature flag (tag 8), and the units
        /// container (tag 9) when any unit is enabled. Any exception is logged, the node is set to
        /// null and false is returned.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // Create External XBL Node with tag 22 - it is a Container - that have other nodes
                externalNode = new XblNode(22, 0, null, true);

                //Create XBL Node Polling Timeout
                XblNode timeoutNodePolling = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort) TimeoutPolling)), false);
                // Both timeouts are cast to ushort and stored as 2-byte values. In the default
                // unchecked context an int above 65535 wraps, so 70000 is stored as 4464.
                externalNode.Items.Add(timeoutNodePolling);

                //Create XBL Node TimeoutInterframe
                XblNode timeoutNodeInterframe = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)TimeoutInterframe)), false);
                externalNode.Items.Add(timeoutNodeInterframe);

                //If temperature is Fahrenheit, we add the node
                if (TemperatureMode == LgTemperatureMode.FAHRENHEIT)
                {
                    XblNode temperatureModeNode = new XblNode(5, 1, new byte[]{0x01}, false);
                    externalNode.Items.Add(temperatureModeNode);
                }

                //Create XBL Node for LG Config in table
                XblNode stablishConfigNode = new XblNode(6, 1, new[] {BitConverter.GetBytes((int)SlavesConfig)[0]}, false);
                externalNode.Items.Add(stablishConfigNode);

                //PdiEnabled XBL Node
                if (PdiEnabled)
                {
                    // This branch runs only when PdiEnabled is true, and
                    // BitConverter.GetBytes(true) yields the single byte 1, so the node's value is
                    // always 0x01.
                    XblNode PDINode = new XblNode(10, 1, new[] { BitConverter.GetBytes(PdiEnabled)[0] }, false);
                    externalNode.Items.Add(PDINode);
                }

                //If a virtual temperature is created an XBL with tag 08 is created
                if (VirtualTemp)
                {
                    XblNode virtualTempNode = new XblNode(8, 1, new[] { (byte)0x01 }, false);
                    externalNode.Items.Add(virtualTempNode);
                }

                //Add all Units' configs
                XblNode unitsNode = CreateIUnitsNode();
                // CreateIUnitsNode returns null when no unit is enabled. In that case tag 9 is
                // left out of the container rather than sent empty.
                if(unitsNode!=null) externalNode.Items.Add(unitsNode);

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Appends each enabled unit of UnitList to EnabledUnitList in UnitList order. The position
        /// a unit gets here is the relative unit index decoded in ParseLGExternalID and
        /// ParseExternalChangeOfValue.
        /// </summary>
        internal void MountUnitsArray()
        {
            foreach (LGIUUnit unit in UnitList)
            {
                if (unit.Enabled)
                {
                    EnabledUnitList.Add(unit);
                }
            }
        }

        /// <summary>
        /// Reads the Enabled flag from UnitList directly instead of using EnabledUnitList. Each
        /// enabled unit becomes one element of a tag 1 array, built from EnabledLGObjects, and
        /// XBLParser.UpdateArrayLenghtAndData is called after each element is stored.
        /// </summary>
        private XblNode CreateIUnitsNode()
        {
            // Create External XBL Node with tag 09 - it is a Container - that have other nodes
            XblNode externalNode = new XblNode(9, 0, null, true);

            var enabledUnits = UnitList.Where(x => x.Enabled).ToList();
            if (enabledUnits.Count == 0)
            {
                return null;
            }

            XblArray unitArray = new XblArray(1, 0, null, true, enabledUnits.Count);

            for (int j = 0; j < enabledUnits.Count; j++)
            {
                unitArray.Items[j] = enabledUnits[j].ToXBLNodeItem(EnabledLGObjects);
                XBLParser.UpdateArrayLenghtAndData(ref unitArray, j);
            }

            externalNode.Items.Add(unitArray);

            return externalNode;
        }

        #endregion

        /// <summary>
        /// Reads the protocol settings with defaults for missing elements: PdiEnabled false,
        /// SlaveConfig 0, TimeoutPolling 2000, TimeoutInterframe 0, TemperatureMode 0 and
        /// PDIPeriodicity 20. Units and signals are appended to the existing lists, not replacing
        /// their contents.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            PdiEnabled = XmlUtils.GetInnerTextWithDefault(node, "PdiEnabled", false);
            SlavesConfig = (LGControllerConfig)XmlUtils.GetInnerTextWithDefault(node, "SlaveConfig", 0);

            //Migration from existing version: encrypted config will be converted to external control as a slave
            if (SlavesConfig == LGControllerConfig.ENCRYPTED)
            {
                // The conversion happens before the remaining settings are read. A stored
                // SlaveConfig of ENCRYPTED therefore always loads as SLAVE with PdiEnabled set to
                // true.
                SlavesConfig = LGControllerConfig.SLAVE;
                PdiEnabled = true;
            }

            TimeoutPolling = XmlUtils.GetInnerTextWithDefault(node, "TimeoutPolling", 2000);
            TimeoutInterframe = XmlUtils.GetInnerTextWithDefault(node, "TimeoutInterframe", 0);
            TemperatureMode = (LgTemperatureMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TemperatureMode", "0"));
            PDIPeriodicity = XmlUtils.GetInnerTextWithDefault(node, "PDIPeriodicity", 20);

            XmlNode unitNodes = node.SelectSingleNode("UnitsList");
            foreach (XmlNode auxNode in unitNodes.SelectNodes("Unit"))
            {
                UnitList.Add(new LGIUUnit(auxNode));
            }

            //Parse LG Objects Signals
            XmlNode signalNodes = node.SelectSingleNode("Signals");
            ParseLGObjects(signalNodes);
        }

        /// <summary>
        /// A missing Signals element leaves LgObjects unchanged.
        /// </summary>
        private void ParseLGObjects(XmlNode auxNode)
        {
            if (auxNode == null){return;}
            foreach (XmlNode node in auxNode.SelectNodes("Signal"))
            {
                LgObjects.Add(new LGObject(node));
            }
        }

        /// <summary>
        /// Writes the settings and the full UnitList and LgObjects, including disabled entries, as
        /// child elements of the given node and returns that same node. PdiEnabled is written as
        /// bool.ToString(), which gives "True" or "False".
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement child = xDoc.CreateElement("TimeoutPolling");
            child.InnerText = TimeoutPolling.ToString();
            node.AppendChild(child);

            child = xDoc.CreateElement("TimeoutInterframe");
            child.InnerText = TimeoutInterframe.ToString();
            node.AppendChild(child);

            child = xDoc.CreateElement("TemperatureMode");
            child.InnerText = ((int)TemperatureMode).ToString();
            node.AppendChild(child);

            child = xDoc.CreateElement("SlaveConfig");
            child.InnerText = ((int)SlavesConfig).ToString();
            node.AppendChild(child);

            child = xDoc.CreateElement("PdiEnabled");
            child.InnerText = PdiEnabled.ToString();
            node.AppendChild(child);

            child = xDoc.CreateElement("UnitsList");
            foreach (LGIUUnit unit in UnitList)
            {
                child.AppendChild(unit.ToXml(xDoc));
            }
            node.AppendChild(child);

            child = xDoc.CreateElement("Signals");
            foreach (LGObject lgObj in LgObjects)
            {
                child.AppendChild(lgObj.ToXml(xDoc));
            }
            node.AppendChild(child);

            return node;
        }

        /// <summary>
        /// Appends a new object to LgObjects with empty filter and operation lists. Exactly one
        /// operation is added when conversionID is not -1; for example, conversionID 3 with
        /// conversionInverted true adds operation 3, inverted.
        /// </summary>
        public void CreateLGObject(int idxConfig, int idxExternal, int unitIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex,int conversionID=-1, bool conversionInverted=false)
        {
            LGObject newLGObject = new LGObject();
            newLGObject.ConfigID = (short) idxConfig;
            newLGObject.ExternalID = (short) idxExternal;
            newLGObject.IUIndex = unitIndex;
            newLGObject.FilterIDs = new List<ConversionId>();
            newLGObject.OperationIDs = new List<ConversionId>();

            //Add an operation if an operation is specified
            if (conversionID != -1)
            {
                ConversionId op = new ConversionId();
                op.ConversionIndex = (short) conversionID;
                op.IsInverted = conversionInverted;
                newLGObject.OperationIDs.Add(op);
            }

            newLGObject.ConversionID = 255; //No conversion by default

            newLGObject.IsVirtual = isVirtual;
            newLGObject.IsFixed = isFixed;
            newLGObject.IsStatus = isStatus;

            newLGObject.SignalIndex = signalIndex;
            newLGObject.SignalSpecIndex = signalSpecIndex;

            LgObjects.Add(newLGObject);
        }

        /// <summary>
        /// Gives each enabled object a conversion index. Objects with no filters and no operations
        /// keep 255. All others get the index returned by JalvirixConversion.CreateConversionList,
        /// which receives the shared activeConversions list.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int j = 0; j < EnabledLGObjects.Count; j++)
            {
                int conversionID = 255;
                if (EnabledLGObjects[j].FilterIDs.Count+EnabledLGObjects[j].OperationIDs.Count> 0)
                {
                    conversionID= JalvirixConversion.CreateConversionList(EnabledLGObjects[j].FilterIDs, EnabledLGObjects[j].OperationIDs, mFilters, mOperations, activeConversions);
                }


                LGObject myObject = EnabledLGObjects[j];
                myObject.ConversionID = (short) conversionID;
                EnabledLGObjects[j] = myObject;
            }
        }

        /// <summary>
        /// Fills the row from the object at position i in LgObjects. The unit list is passed so the
        /// row can show unit information.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            LgObjects[i].GenerateRow(ref row, UnitList);
        }

        /// <summary>
        /// Returns the row unchanged and does not modify isCorrect.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(LGObject lgObject)
        {
            return true;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            return;
        }

        /// <summary>
        /// Only status objects tied to a unit are writable. Global objects, with IUIndex -1, and
        /// non-status objects always return false.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (LgObjects[index].IUIndex != -1 && LgObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shifts the IDs of every object after position offset by increment and leaves the object
        /// at offset untouched. For example, offset 2 and increment 1 turn ConfigIDs 3, 4 into 4,
        /// 5, and ExternalID is set to the same value.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < LgObjects.Count; i++)
            {
                int idx = LgObjects[i].ConfigID + increment;
                LgObjects[i].ConfigID = (short)idx;
                LgObjects[i].ExternalID = (short)idx;
            }
        }

        /// <summary>
        /// Fails if more units are enabled than MaxUnits, unless MaxUnits is -1. It then checks,
        /// for each unit type, that no two enabled units share an IndoorUnit value.
        /// </summary>
        internal bool CheckLGParams(out string errorMessage)
        {
            //Check maximum units
            if (MaxUnits != -1 && UnitList.Where(x=>x.Enabled).ToList().Count > MaxUnits)
            {
                errorMessage = Resources.error_maxUnits + MaxUnits.ToString();
                return false;
            }

            //Check Indoor Unit IDX unique - by Unit Type
            foreach (LGUnitType t in Enum.GetValues(typeof(LGUnitType)))
            {
                // Grouping by IndoorUnit and skipping the first member of each group leaves only
                // the duplicates. Two enabled units of one type with IndoorUnit 5 leave one entry,
                // so the check fails, while the same value under two different types passes.
                if (UnitList.Where(x=>x.Enabled && x.Type==t).ToList().GroupBy(s => s.IndoorUnit).Select(grp => grp.Skip(1)).SelectMany(x => x).ToList().Count > 0)
                {
                    errorMessage = Resources.error_IUIdxUnique;
                    return false;
                }

            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Decodes the hex ID that follows the first ':' in aux[0] and returns the ConfigID of the
        /// matching enabled object. It returns -1 when nothing matches or when parsing throws; the
        /// exception is logged.
        /// </summary>
        internal int ParseLGExternalID(string[] aux, bool useControlStatus)
        {
            try
            {
                int l_Id = int.Parse(aux[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);

                
                // Bit 15 marks a global object, bit 14 marks a read, bits 7 to 13 hold the unit
                // index and bits 0 to 6 hold the signal index. For example, 0x4185 decodes to not
                // global, read, unit 3, signal 5.
                bool isGlobalGS = (l_Id & 0x8000) >> 15 == 1;
                bool isRead = (l_Id & 0x4000) >> 14 == 1;
                int myUnitIdx = (l_Id & 0x3F80) >> 7;
                int mySignalIdx = l_Id & 0x7F;

                //if it's not global GS then IU Index is relative to enabled units not real index
                if (!isGlobalGS && myUnitIdx != -1 && (EnabledUnitList.Count > myUnitIdx))
                {
                    myUnitIdx = EnabledUnitList[myUnitIdx].Index;
                }
                int idx;

                if (!useControlStatus)
                {
                    if (isGlobalGS)
                    {
                        idx = EnabledLGObjects.FindIndex(x => x.IUIndex == -1 && x.SignalIndex == mySignalIdx); //Global GS Has Different Rules
                    }
                    else
                    {
                        idx = EnabledLGObjects.FindIndex(x => x.IUIndex == myUnitIdx && x.SignalIndex == mySignalIdx);
                    }
                }
                else
                {
                    // With useControlStatus set, the read bit must match a non-status object and a
                    // clear read bit must match a status object. This rule applies to both global
                    // and unit objects.
                    if (isGlobalGS)
                    {
                        idx = EnabledLGObjects.FindIndex(x => x.IUIndex == -1 && x.SignalIndex == mySignalIdx && x.IsStatus == !isRead); //Global GS Has Different Rules
                    }
                    else
                    {
                        idx = EnabledLGObjects.FindIndex(x => x.IUIndex == myUnitIdx && x.SignalIndex == mySignalIdx && x.IsStatus == !isRead);
                    }
                }

                if (idx != -1)
                {
                    return EnabledLGObjects[idx].ConfigID;
                }

                return -1;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return -1;
            }
        }

        /// <summary>
        /// The error texts here are fixed English strings, not resources.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledLGObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of LG objects exceeded";
                return false;
            }

            if (EnabledUnitList.Count > MaxUnits)
            {
                messageError = "Maximum number of LG Units exceeded";
                return false;
            }

            messageError = "";
            return true;
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        /// <summary>
        /// Parses a change-of-value line split at '='. The left part is decoded exactly as in
        /// ParseLGExternalID. The matching enabled object's ConfigID is returned in id and the
        /// parsed number in value; when no object matches, both are set to -1.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, bool useReadDistinction = false)
        {
            string[] aux = line.Split('=');


            int l_Id = int.Parse(aux[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);

            bool isGlobalGS = (l_Id & 0x8000) >> 15 == 1;
            bool isRead = (l_Id & 0x4000) >> 14 == 1;
            int myUnitIdx = (l_Id & 0x3F80) >> 7;
            int mySignalIdx = l_Id & 0x7F;

            //if it's not global GS then IU Index is relative to enabled units not real index
            if (!isGlobalGS && myUnitIdx != -1 && (EnabledUnitList.Count > myUnitIdx))
            {
                myUnitIdx = EnabledUnitList[myUnitIdx].Index;
            }

            LGObject lGObject;
            // Unlike ParseLGExternalID, the read/status distinction is never applied to global
            // objects here. useReadDistinction affects only unit objects.
            if (isGlobalGS)
            {
                lGObject = EnabledLGObjects.Find(x => x.IUIndex == -1 && x.SignalIndex == mySignalIdx); //Global GS Has Different Rules
            }
            else
            {
                if (useReadDistinction) 
                    lGObject = EnabledLGObjects.Find(x => x.IUIndex == myUnitIdx && x.SignalIndex == mySignalIdx && x.IsStatus == !isRead);
                else
                    lGObject = EnabledLGObjects.Find(x => x.IUIndex == myUnitIdx && x.SignalIndex == mySignalIdx);
            }

            if (lGObject != null)
            {
                id = lGObject.ConfigID;
                // A value of "f" means invalid and is reported as 255. Otherwise only the
                // text before the first ';' is parsed, with the invariant culture, so "21.5;x"
                // gives 21.5.
                if (aux[1].Split(';')[0] == "f")
                {
                    //Invalid Value
                    value = 255;
                }
                else
                {
                    value = float.Parse(aux[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            else
            {
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Renumbers every object so that ConfigID and ExternalID equal its position in LgObjects,
        /// for example 0, 1, 2 for three objects.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < LgObjects.Count; i++)
            {
                LGObject auxObj = LgObjects[i];
                auxObj.ConfigID = (short)i;
                auxObj.ExternalID = (short) i;
                LgObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Takes the object at position objConfigID in LgObjects, looks up its ConfigID through
        /// GetSortedObject, and builds a request line. The unit order is -1 for global objects and
        /// the object's position among enabled units otherwise. The ID is written in hex padded to
        /// 8 digits, so an ID of 0x4185 gives "1LG:00004185?".
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            LGObject auxObj = GetSortedObject(LgObjects[objConfigID].ConfigID);

            int unitOrder = -1;
            if (auxObj.IUIndex != -1)
            {
                unitOrder = JalvirixLG.GetRelativeIUIndex(auxObj, EnabledUnitList);
            }
            string LG_ShortIdentifier = JalvirixLG.ConstructLgExternalID(auxObj, unitOrder, false).ToString("X");
            LG_ShortIdentifier = LG_ShortIdentifier.PadLeft(8, '0');
            return "1" + _myPrefix + ":" + LG_ShortIdentifier + "?";
        }

        internal string CreateExternalUpdateValueLine(string value, int id)
        {
            // Here id is treated as a ConfigID, not as a position in the list.
            LGObject auxObj = GetSortedObject(id);
            string l_Info;

            int unitOrder = -1;
            if (auxObj.IUIndex != -1)
            {
                unitOrder = JalvirixLG.GetRelativeIUIndex(auxObj, EnabledUnitList);
            }
            l_Info = JalvirixLG.CreateSignalViewerLineNoPrefix(auxObj, value, unitOrder, TemperatureMode);

            // An empty string from the helper is passed back as is, without a prefix, so callers
            // can skip the line.
            if (l_Info == "")
            {
                return "";
            }

            return "1" + _myPrefix + ":" + l_Info;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Adds the unit, type and IU column positions shifted by offset. For example, offset 2
        /// adds 3, 4 and 5; the hidden index column is never added.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_UNIT + offset);
            visibleCols.Add(_COL_TYPE + offset);
            visibleCols.Add(_COL_IU + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Prefers the enabled copy of an object with this ConfigID and falls back to LgObjects. It
        /// returns null when neither list contains one.
        /// </summary>
        internal LGObject GetSortedObject(int objConfigID)
        {
            if (EnabledLGObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledLGObjects.Find(x => x.ConfigID == objConfigID);
            }
            return LgObjects.Find(x => x.ConfigID == objConfigID);
        }

        /// <summary>
        /// Units, comms and the unit limit are passed to the form before the table is filled.
        /// AutoChangeTable is set to true only while the global parameters are loaded and the units
        /// table is filled.
        /// </summary>
        internal void LoadFormOptions(frmExternalLG externalForm, V6CommObject mComm)
        {
            externalForm.InitializeUnitsArray(UnitList.ToList());
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxUnits);

            externalForm.AutoChangeTable = true;
            externalForm.LoadGlobalParams(TemperatureMode, TimeoutInterframe, TimeoutPolling, SlavesConfig, PdiEnabled);
            externalForm.FillUnitsTable();
            externalForm.AutoChangeTable = false;
        }

        /// <summary>
        /// Only the index column sorts numerically.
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
        /// Only the IU column is validated. It must be hex or a dash within 0 to 0xFFFF, and a
        /// failure returns ERROR_FORMAT with an empty message. Every other column index is accepted
        /// as OK.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage,
            out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool isValid = true;
            switch (columnIndex)
            {
                case _COL_IU: //IU Index Hex or Dash
                    {
                        if (!TypeUtils.CheckHexAndDash((string)value, out _, 0, 0xFFFF)){ //Check if Hex is between 0000 and FFFF
                            errorMessage = "";
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        break;
                    }
                case _COL_INDEX:
                case _COL_TYPE:
                default:
                    error = RowValidation.OK;
                    return isValid;
            }
           
            error = RowValidation.OK;
            return isValid;
        }

        /// <summary>
        /// Same unit-count rule as the first check in CheckLGParams, reported with the license
        /// message. A MaxUnits of -1 always passes.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (this.MaxUnits != -1)
            {
                if (UnitList.Where(x => x.Enabled).ToList().Count > this.MaxUnits)
                {
                    errorMessage = Resources.license_maxUnits;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// A protocol node without a tag 9 child passes. When tag 9 is present, its unit array must
        /// be non-empty and each element must carry tags 1 and 2.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            //Some of the items may be missing if it's not been configured
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 9, null))
            {
                if (!CheckIUDevicesInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 9)))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckIUDevicesInfoFromXBL(XblNode unitsNode)
        {
            // Expects the first child of the units node to be the unit array.
            XblArray unitArray = (XblArray)unitsNode.Items[0];

            if (!unitArray.Items.Any())
            {
                return false;
            }

            //Check all units have device model and name
            for (int i = 0; i < unitArray.Items.Count(); i++)
            {
                //Check the unit name
                if (!JalvirixXBL.CheckArrayByTag(unitArray, i, 1))
                {
                    return false;
                }

                //Check the device model
                if (!JalvirixXBL.CheckArrayByTag(unitArray, i, 2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes any filter or operation reference whose index is past the end of the current
        /// lists. For example, with three filters, references 0, 4, 2 become 0, 2. The loops run
        /// backwards so that RemoveAt does not shift entries that have not been checked yet.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            //Correction for indexes if conversion has been removed
            for (int j = 0; j < LgObjects.Count; j++)
            {
                LGObject devUpdate = LgObjects[j];

                //Filter
                for (int i = devUpdate.FilterIDs.Count; i > 0; i--)
                {
                    if (devUpdate.FilterIDs[i-1].ConversionIndex > mFilters.Count - 1)
                    {
                        devUpdate.FilterIDs.RemoveAt(i-1);
                    }
                }

                //Operation
                for (int i = devUpdate.OperationIDs.Count; i > 0; i--)
                {
                    if (devUpdate.OperationIDs[i-1].ConversionIndex > mOperations.Count - 1)
                    {
                        devUpdate.OperationIDs.RemoveAt(i-1);
                    }
                }

                LgObjects[j] = devUpdate;
            }
        }
    }
}
