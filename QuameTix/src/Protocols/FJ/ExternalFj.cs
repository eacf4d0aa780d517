/*
 * Holds the configuration of one external protocol for air units: the units, their signal objects,
 * default unit parameters and an energy consumption function. It converts this data between XML
 * project files, signals-table rows, a binary XBL node tree and text value lines. ParseProtocolXML
 * reads the default parameters before the units, because each unit starts from those defaults, and
 * GetXMLProtocol writes the same elements back. Before binary output, MountUnitsArray copies
 * enabled units into the Enabled lists and remaps the AirUnitID of objects already in
 * EnabledFJObjects to positions in those lists. CreateConversionsTable then assigns conversion
 * IDs, and CreateExternalXBLNode walks the Enabled lists to build gateway, indoor and outdoor
 * nodes. At runtime, ParseFJExternalID and the Create...Line methods translate between packed
 * 16-bit IDs and object ConfigIDs, searching the Enabled lists first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BI;
using QuameTix.Properties;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB;
using SelroTor;
using QuameTix.Common_classes.Models;
using System.Data;
using System.Globalization;
using ClosedXML.Excel;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// Class <c>ExternalFj</c> models the external Fujitsu VRF
    /// info of the protocol.
    /// </summary>
    public class ExternalFj : ExternalProtocol
    {
        #region Private attributes
        /// <summary>
        /// Column positions inside this protocol's part of a signals-table row; callers add an
        /// offset for the columns that come before it. Positions 0 to 4 match the five grid columns
        /// built in InitializeDataColumns. Positions 5 and 6 (spec index and signal index) get no
        /// grid column here and are only read back by ExtractObjectInfoFromRow.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_UNITDESC = 1;
        private const int _COL_REFRIG = 2;
        private const int _COL_UNITID = 3;
        private const int _COL_UNITTYPE = 4;
        private const int _COL_SPECINDEX = 5;
        private const int _COL_SIGINDEX = 6;

        public const int MAX_STRING_LENGTH = 128;

        /// <summary>
        /// Grid columns rebuilt by InitializeDataColumns and returned, in this order, by
        /// GetExternalCols; that order has to stay aligned with the _COL_ positions above.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_unitDesc;
        private DataGridViewColumn ch_refrigerant;
        private DataGridViewColumn ch_unitID;
        private DataGridViewColumn ch_unitType;

        /// <summary>
        /// Returned unchanged by GetTabName and GetPrefix. The prefix text is separate from the
        /// "1FV:" literal that starts the value lines built further down.
        /// </summary>
        private readonly string _myTabName = "Fujitsu VRF";
        private readonly string _myPrefix = "FV";

        /// <summary>
        /// Settings form instance. The constructor may leave it null, and GetMyForm replaces it
        /// with a new instance on every call.
        /// </summary>
        frmExternalFj _myForm;

        #endregion

        #region Public properties

        /// <summary>
        /// Public read-only copies of the column positions for code outside the class; each one
        /// returns the private constant of the same name.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_UNITDESC { get { return _COL_UNITDESC; } }
        public int COL_REFRIG { get { return _COL_REFRIG; } }
        public int COL_UNITID { get { return _COL_UNITID; } }
        public int COL_UNITTYPE { get { return _COL_UNITTYPE; } }
        public int COL_SPECINDEX { get { return _COL_SPECINDEX; } }
        public int COL_SIGINDEX { get { return _COL_SIGINDEX; } }

        /// <value>
        /// The air units configured in protocol
        /// </value>
        public List<FjAirUnit> AirUnits { get; set; }
        /// <value>
        /// The FJ Objects configured in protocol
        /// </value>
        public List<FJObject> FjObjects { get; set; }
        /// <value>
        /// The default air unit parameters configured in protocol
        /// </value>
        public DefaultAirUnit DefAirUnit { get; set; }
        /// <value>
        /// The enabled Indoor units configured in protocol
        /// </value>
        public List<FjAirUnit> EnabledIndoorUnits { get; set; }
        /// <value>
        /// The enabled Outdoor units configured in protocol
        /// </value>
        public List<FjAirUnit> EnabledOutdoorUnits { get; set; }
        /// <value>
        /// The enabled FJ Objects configured in protocol
        /// </value>
        public List<FJObject> EnabledFJObjects { get; set; }
        /// <value>
        /// The FJ Objects kept for restoring
        /// </value>
        public List<FJObject> FjObjectsForRestore { get; set; }
        /// <value>
        /// Returns visible columns when protocol is active
        /// </value>
        public int ColumnsCount { get; set; } = 5;
        /// <value>
        /// Returns the source system number in protocol
        /// </value>
        public int SourceSystem { get; set; } = 200;
        /// <value>
        /// Returns the maximum objects configured in protocol 
        /// </value>
        public int MaxObjects { get; set; } = -1;
        // Activated indoor units
        /// <value>
        /// Returns the maximum indoor units configured in protocol 
        /// </value>
        public int MaxIndoorUnits { get; set; } = 128; //128 default
        /// <value>
        /// Returns the maximum outdoor units configured in protocol 
        /// </value>
        public int MaxOutdoorUnits { get; set; } = 128; //128 default
        /// <value>
        /// Returns the maximum refrigerants in protocol 
        /// </value>
        public int MaxRefrigerants { get; set; } = 32; //32 default
        /// <value>
        /// Returns the source unit number in external protocol 
        /// </value>
        public int SourceUnitNumber { get; set; }
        /// <value>
        /// Returns the temperature celsius, false if fahrenheit, in external protocol 
        /// </value>
        public bool TemperatureCelsius { get; set; }
        /// <value>
        /// Returns the energy conso function configured in Fujitsu protocol 
        /// </value>
        public ConsumptionFunction ConsumptionFunc { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor of the <c>ExternalFj</c> class
        /// </summary>
        /// <param name="initializeForm">
        /// If true FXForm is initialized, if false must be manually initialized after construction
        /// </param>
        public ExternalFj(bool initializeForm = true)
        {
            // The form is optional so the object can be built without UI. DefAirUnit and the three
            // Enabled lists are not created here: ParseDefaultAirUnit sets DefAirUnit, and the
            // Enabled lists must be assigned before MountUnitsArray or any XBL builder runs.
            if (initializeForm)
            {
                _myForm = new frmExternalFj();
            }

            AirUnits = new List<FjAirUnit>();
            FjObjects = new List<FJObject>();

            // Starts with a consumption function built with false; ParseProtocolXML later replaces
            // it with one read from the project file.
            ConsumptionFunc = new ConsumptionFunction(false);

            // Built here so GetExternalCols returns non-null columns right after construction.
            InitializeDataColumns();
        }

        /// <summary>
        /// Get the form of this protocol (when signals tab is active) to render on screen.
        /// </summary>
        /// <returns>
        /// The Form configured for this protocol
        /// </returns>
        public override Form GetMyForm()
        {
            // A new form is created on each call, so _myForm always refers to the most recent
            // instance returned and the earlier one is dropped.
            _myForm = new frmExternalFj();
            return _myForm;
        }

        /// <summary>
        /// Get the columns to be rendered on signals tab in SignalsView.
        /// </summary>
        /// <returns>
        /// The list of columns corresponding to the protocol.
        /// </returns>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            // This list order fixes the on-screen order and must follow _COL_INDEX to
            // _COL_UNITTYPE. Its five entries match the default ColumnsCount.
            return new List<DataGridViewColumn>() { ch_index, ch_unitDesc, ch_refrigerant, ch_unitID, ch_unitType };
        }
        /// <summary>
        /// Initializes the columns corresponding to this protocol.
        /// </summary>
        public void InitializeDataColumns()
        {
            // A single text-box cell instance serves as CellTemplate for all five columns.
            DataGridViewCell cell1 = new DataGridViewTextBoxCell();

            //State
            ch_index = new DataGridViewColumn();
            // The index column is the only read-only, uint-typed and hidden column. SortByNumber
            // treats its position as numeric, so it sorts as numbers rather than as text.
            ch_index.Name = Resources.fj_index;
            ch_index.ReadOnly = true;
            ch_index.Width = 55;
            ch_index.ValueType = typeof(uint);
            ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_index.Visible = false;
            ch_index.CellTemplate = cell1;
            ch_index.ToolTipText = Resources.fj_indexTooltip;

            //State
            ch_unitDesc = new DataGridViewColumn();
            // The other four columns are visible, editable and untyped; they are the ones
            // GetVisibleColumns reports.
            ch_unitDesc.Name = Resources.fj_desc;
            ch_unitDesc.Width = 95;
            ch_unitDesc.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_unitDesc.Visible = true;
            ch_unitDesc.CellTemplate = cell1;
            ch_unitDesc.ToolTipText = Resources.fj_descTooltip;

            //State
            ch_refrigerant = new DataGridViewColumn();
            ch_refrigerant.Name = Resources.fj_refrig;
            ch_refrigerant.Width = 95;
            ch_refrigerant.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_refrigerant.Visible = true;
            ch_refrigerant.CellTemplate = cell1;
            ch_refrigerant.ToolTipText = Resources.fj_refrigTooltip;

            //State
            ch_unitID = new DataGridViewColumn();
            ch_unitID.Name = Resources.fj_unitID;
            ch_unitID.Width = 95;
            ch_unitID.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_unitID.Visible = true;
            ch_unitID.CellTemplate = cell1;
            ch_unitID.ToolTipText = Resources.fj_unitIDTooltip;

            //State
            ch_unitType = new DataGridViewColumn();
            ch_unitType.Name = Resources.fj_unitType;
            ch_unitType.Width = 95;
            ch_unitType.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_unitType.Visible = true;
            ch_unitType.CellTemplate = cell1;
            ch_unitType.ToolTipText = Resources.fj_unitTypeTooltip;
        }

        /// <summary>
        /// Validates one imported spreadsheet row. The row must have exactly ColumnsCount + 2
        /// cells, which is 7 with the default 5; any other count fails at once with ERROR and an
        /// empty message. Each of the first ColumnsCount cells then goes through CheckAllowedValue,
        /// and the first failure's error code is returned. Finally the row is turned into an
        /// FJObject, which is accepted only if FjObjects already holds an object with the same
        /// AirUnitID, SignalIndex and SignalSpecIndex. Import can therefore edit existing signals
        /// but never add new ones.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            //Check it has all columns
            //We add one column for index and one for the protocol itself
            if (tempRow.Cells.Count != ColumnsCount + 2)
            {
                return RowValidation.ERROR;
            }
            else
            {
                //check:
                RowValidation checkError;
                for (int i = 0; i < ColumnsCount; i++)
                {
                    // Cells are read by position 0 to ColumnsCount - 1, and each Value must be
                    // non-null for ToString. rowIndex is passed as -1, which CheckAllowedValue
                    // does not read.
                    var value = tempRow.Cells[i].Value.ToString();
                    if (!CheckAllowedValue(i, -1, value, out errorMessage, out checkError))
                        return checkError;
                }

                FJObject newObject = new FJObject(tempRow);

                if (!FjObjects.Any(x => x.AirUnitID == newObject.AirUnitID && x.SignalIndex == newObject.SignalIndex &&
                x.SignalSpecIndex == newObject.SignalSpecIndex))
                {
                    // No signals from unit but created in table
                    errorMessage = Resources.error_noObjectsSignal;
                    return RowValidation.ERROR;
                }

                return RowValidation.OK;
            }
        }

        /// <summary>
        /// Create the XBL node portion of the protocol in external node inside the node passed as parameter
        /// </summary>
        /// <param name="externalNode">
        /// XblNode from which the external node has to be subscribed
        /// </param>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            // Builds the container with tag 5 and fills it in a fixed tag order. Tags 1, 2 and 3
            // hold the source system, source unit number and Celsius flag, one byte each. Tags 4,
            // 5 and 6 hold the gateway, indoor and outdoor nodes, added only when their builders
            // return a node. The builders read the Enabled lists, so MountUnitsArray and
            // CreateConversionsTable must run first. Any exception is logged, externalNode is set
            // to null and false is returned with a resource message.
            messageError = "";
            try
            {
                XblNode fjXBLNode = new XblNode(5, 0, null, true, 0);

                // Only the first byte from BitConverter is kept, which is the lowest byte on a
                // little-endian machine. The default 200 is written as 0xC8, while a value such as
                // 300 would come out as 44.
                byte[] array0 = { BitConverter.GetBytes(SourceSystem)[0], };
                XblNode node0 = new XblNode(1, 1, array0, false, 0);
                fjXBLNode.Items.Add(node0);

                byte[] array1 = { BitConverter.GetBytes(SourceUnitNumber)[0], };
                XblNode node1 = new XblNode(2, 1, array1, false, 0);
                fjXBLNode.Items.Add(node1);

                // Convert.ToByte turns true into 1 and false into 0.
                byte[] array2 = { Convert.ToByte(TemperatureCelsius), };
                XblNode node2 = new XblNode(3, 1, array2, false, 0);
                fjXBLNode.Items.Add(node2);

                XblNode node3 = CreateGWSignalsNode();
                if (node3 != null)
                {
                    fjXBLNode.Items.Add(node3);
                }

                XblNode node4 = CreateIUSignalsNode();
                if (node4 != null)
                {
                    fjXBLNode.Items.Add(node4);
                }

                XblNode node5 = CreateOUSignalsNode();
                if (node5 != null)
                {
                    fjXBLNode.Items.Add(node5);
                }

                // Called once all children are in place, so the recomputed length and data cover
                // every child that was added.
                XBLParser.UpdateNodeLenghtAndData(ref fjXBLNode);

                externalNode = fjXBLNode;

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = Resources.error_createExternalXBLNode;
                return false;
            }
        }
        /// <summary>
        /// Gateway-level objects are those with AirUnitID -1. Signal indexes 1, 2 and 3 map
        /// straight to child tags 1, 2 and 3. Each child holds the object's 16-bit ExternalID as
        /// two bytes, after passing through XBLParser.ReverseBytes. Only the first matching object
        /// per index is used. If none of the three exists the method returns null, and the caller
        /// leaves tag 4 out.
        /// </summary>
        private XblNode CreateGWSignalsNode()
        {
            XblNode gwSignalsNode = new XblNode(4, 0, null, true, 0);

            // 1 - Gateway ON/OFF Status signal
            var idx = EnabledFJObjects.FindIndex(x => x.SignalIndex == 1 && x.AirUnitID == -1);
            if (idx != -1)
            {
                byte[] array = new byte[sizeof(UInt16)];

                // ExternalID is cast to UInt16 before the byte reordering, so a negative short
                // becomes its two's-complement pattern; for example, -1 becomes 0xFFFF.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)EnabledFJObjects[idx].ExternalID)), 0, array, 0, 2);

                XblNode node0 = new XblNode(1, 2, array, false, 0);
                gwSignalsNode.Items.Add(node0);
            }

            //2 - Gateway ON/OFF Control signal
            idx = EnabledFJObjects.FindIndex(x => x.SignalIndex == 2 && x.AirUnitID == -1);
            if (idx != -1)
            {
                byte[] array = new byte[sizeof(UInt16)];

                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)EnabledFJObjects[idx].ExternalID)), 0, array, 0, 2);

                XblNode node0 = new XblNode(2, 2, array, false, 0);
                gwSignalsNode.Items.Add(node0);
            }

            //3 - Gateway error signal
            idx = EnabledFJObjects.FindIndex(x => x.SignalIndex == 3 && x.AirUnitID == -1);
            if (idx != -1)
            {
                byte[] array = new byte[sizeof(UInt16)];

                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)EnabledFJObjects[idx].ExternalID)), 0, array, 0, 2);

                XblNode node0 = new XblNode(3, 2, array, false, 0);
                gwSignalsNode.Items.Add(node0);
            }

            XBLParser.UpdateNodeLenghtAndData(ref gwSignalsNode);

            if (gwSignalsNode.Items.Count == 0)
                return null;


            return gwSignalsNode;
        }

        /// <summary>
        /// Builds tag 5: a node wrapping one XblArray (tag 1) with one element list per enabled
        /// indoor unit, in EnabledIndoorUnits order. Each element holds, in order: refrigerant (tag
        /// 1) and unit ID (tag 2) as single bytes, one node per status signal, extra parameters on
        /// tags 24 to 52, an optional conversions node on tag 60, and the meter index on tag 68.
        /// The meter tag appears only when consumption is enabled and the unit has a meter. With no
        /// enabled indoor units the method returns null.
        /// </summary>
        private XblNode CreateIUSignalsNode()
        {
            XblNode iuSignalsNode = new XblNode(5, 0, null, true, 0);

            XblArray iuArrNode = new XblArray(1, 0, null, true, EnabledIndoorUnits.Count);
            if (EnabledIndoorUnits.Count == 0)
                return null;

            for (int j = 0; j < EnabledIndoorUnits.Count; j++)
            {
                iuArrNode.Items[j] = new List<XblElement>();

                byte[] array0 = new byte[1];
                array0[0] = BitConverter.GetBytes(EnabledIndoorUnits[j].RefrigID)[0];

                XblNode tmp0 = new XblNode(1, 1, array0, false, 0);
                iuArrNode.Items[j].Add(tmp0);

                byte[] array1 = new byte[1];
                array1[0] = BitConverter.GetBytes(EnabledIndoorUnits[j].UnitID)[0];

                XblNode tmp1 = new XblNode(2, 1, array1, false, 0);
                iuArrNode.Items[j].Add(tmp1);

                //Get FJ Signals from the IU
                //Just status signals
                List<FJObject> tempFJObjects = EnabledFJObjects.Where(x => x.AirUnitID == EnabledIndoorUnits[j].Index
                    && x.IsStatus && x.IsIndoorSignal).ToList();

                //order the array
                tempFJObjects = tempFJObjects.OrderBy(x => x.SignalIndex).ToList();

                //Signals nodes
                for (int jj = 0; jj < tempFJObjects.Count; jj++)
                {
                    // Objects are matched on AirUnitID, which MountUnitsArray has already
                    // rewritten to the unit's position in EnabledIndoorUnits; that position equals
                    // the enabled unit's Index. The payload comes from
                    // JalvirixBinaryOps.GetExternalIdBytes and depends on UseLinkTable, so its
                    // length is taken from the array.
                    byte[] tempExternal = JalvirixBinaryOps.GetExternalIdBytes(tempFJObjects[jj].ExternalID, tempFJObjects[jj].UseLinkTable);
                    // Several signal indexes can map to the same tag, and the scan below keeps
                    // only the first. Because the list is sorted by SignalIndex, the lowest index
                    // wins: if indexes 4 and 9 both map to tag T, only the object with index 4 is
                    // written.
                    int signalTag = IntesisFj.GetSignalNodeNumber(tempFJObjects[jj].SignalIndex, EnabledIndoorUnits[j].IsIndoor);
                    var signalFoundInArray = false;
                    foreach (var obj in iuArrNode.Items[j])
                    {
                        if (((XblNode)obj).tagId == signalTag)
                        {
                            signalFoundInArray = true;
                            break;
                        }
                    }
                    if (!signalFoundInArray)
                    {
                        XblNode tmpObj = new XblNode((uint)signalTag, (uint)tempExternal.Length, tempExternal, false, 0);
                        iuArrNode.Items[j].Add(tmpObj);
                    }
                }

                //Extra parameters nodes
                for (int p = 24; p <= 52; p++)
                {
                    // Tags 24 to 52 (29 tags) read ExtraParameters[0] to [28] through p - 24; for
                    // example, tag 30 reads entry 6. Only the low byte of each value is written.
                    // Every indoor unit's ExtraParameters must hold at least 29 entries.
                    int val = EnabledIndoorUnits[j].ExtraParameters[p - 24].Value;

                    byte[] tempValueBot = { BitConverter.GetBytes(val)[0], };
                    XblNode nodeBot = new XblNode((uint)p, 1, tempValueBot, false, 0);
                    iuArrNode.Items[j].Add(nodeBot);
                }

                //Conversions
                XblNode convs = CreateConversionsNode(j, EnabledIndoorUnits, 60, true);
                // Tag 60 groups the conversion IDs of this unit's indoor status signals. It is
                // left out when none of them has a conversion.
                if (convs != null)
                {
                    iuArrNode.Items[j].Add(convs);
                }

                // MeterIndex is set by InitializeExtraBIStructure or InitializeExtraMBMStructure;
                // -1 marks a unit without a meter, and then tag 68 is left out.
                if (ConsumptionFunc.Enabled && EnabledIndoorUnits[j].MeterIndex != -1)
                {
                    byte[] tempValueBot = { BitConverter.GetBytes(EnabledIndoorUnits[j].MeterIndex)[0], };
                    XblNode tmp = new XblNode(68, 1, tempValueBot, false, 0);
                    iuArrNode.Items[j].Add(tmp);
                }

                // Recomputes the length and data of element j only. It runs after the element's
                // last child is added and before the next unit starts.
                XBLParser.UpdateArrayLenghtAndData(ref iuArrNode, j);
            }
            // The array is attached after the loop, so the returned node has exactly this one
            // child.
            iuSignalsNode.Items.Add(iuArrNode);
            
            return iuSignalsNode;
        }

        /// <summary>
        /// Compares the Enabled list sizes with the configured maxima and reports the first one
        /// exceeded. There is no -1 exemption here, unlike CheckLicense. With MaxObjects still at
        /// its default of -1, any non-empty EnabledFJObjects fails this check.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if(EnabledIndoorUnits.Count > MaxIndoorUnits)
            {
                messageError = "The num of FJ IU Devices for XBL creation is incorrect";
                return false;
            }
            if (EnabledOutdoorUnits.Count > MaxOutdoorUnits)
            {
                messageError = "The num of FJ OU Devices for XBL creation is incorrect";
                return false;
            }
            if (EnabledFJObjects.Count > MaxObjects)
            {
                messageError = "The num of FJ Objects for XBL creation is incorrect";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Collects this unit's status objects for one side (indoor or outdoor), sorted by
        /// SignalIndex. For each signal tag it writes one byte holding the object's ConversionID;
        /// 255 means no conversion and is skipped. As in the signal nodes, the first object for a
        /// tag wins. Example: objects with SignalIndex 2 (ConversionID 255) and 5 (ConversionID 3)
        /// give a single child, on the tag for index 5, with data 0x03. The method returns null
        /// when no child was added.
        /// </summary>
        private XblNode CreateConversionsNode(int unitIdx, List<FjAirUnit> units, int tag, bool isIndoor)
        {
            List<FJObject> fjObjs = EnabledFJObjects.Where(x => x.AirUnitID == units[unitIdx].Index &&
                x.IsIndoorSignal == isIndoor && x.IsStatus).ToList();
            //order the array
            fjObjs = fjObjs.OrderBy(x => x.SignalIndex).ToList();

            XblNode mainNode = new XblNode((uint)tag, 0, null, true, 0);

            for (int i = 0; i < fjObjs.Count; i++)
            {
                if (fjObjs[i].ConversionID != 255) //It has a conversion
                {
                    byte[] arrayConvIndex = { BitConverter.GetBytes(fjObjs[i].ConversionID)[0], };

                    int signalTag = IntesisFj.GetSignalNodeNumber(fjObjs[i].SignalIndex, isIndoor);
                    var signalFoundInArray = false;
                    foreach (var obj in mainNode.Items)
                    {
                        if (((XblNode)obj).tagId == signalTag)
                        {
                            signalFoundInArray = true;
                            break;
                        }
                    }
                    if (!signalFoundInArray)
                    {
                        XblNode tmpConv = new XblNode((uint)signalTag, (uint)arrayConvIndex.Length, arrayConvIndex, false, 0);
                        mainNode.Items.Add(tmpConv);
                    }


                    // The length is recomputed after every object that has a conversion, even one
                    // whose tag was already present, so the node is up to date once the loop ends.
                    XBLParser.UpdateNodeLenghtAndData(ref mainNode);
                }
            }

            if (mainNode.Items.Count == 0)
                return null;
            
            return mainNode;
        }

        /// <summary>
        /// Builds tag 6 with the same layout as the indoor builder, with these differences: the
        /// unit ID byte is UnitID + 65 (so UnitID 3 is written as 68), and only outdoor status
        /// signals are taken. Extra parameters use tags 8 to 14, conversions go under tag 15, and
        /// there is no meter tag.
        /// </summary>
        private XblNode CreateOUSignalsNode()
        {
            XblNode ouSignalsNode = new XblNode(6, 0, null, true, 0);

            XblArray ouArrNode = new XblArray(1, 0, null, true, EnabledOutdoorUnits.Count);
            if (EnabledOutdoorUnits.Count == 0)
                return null;

            for (int j = 0; j < EnabledOutdoorUnits.Count; j++)
            {
                ouArrNode.Items[j] = new List<XblElement>();

                byte[] array0 = new byte[1];
                array0[0] = BitConverter.GetBytes(EnabledOutdoorUnits[j].RefrigID)[0];

                XblNode tmp0 = new XblNode(1, 1, array0, false, 0);
                ouArrNode.Items[j].Add(tmp0);

                byte[] array1 = new byte[1];
                array1[0] = BitConverter.GetBytes(EnabledOutdoorUnits[j].UnitID + 65)[0];

                XblNode tmp1 = new XblNode(2, 1, array1, false, 0);
                ouArrNode.Items[j].Add(tmp1);

                //Get FJ Signals from the OU
                List<FJObject> tempFJObjects = EnabledFJObjects.Where(x => x.AirUnitID == EnabledOutdoorUnits[j].Index
                && x.IsStatus && !x.IsIndoorSignal).ToList();
                //order the array
                tempFJObjects = tempFJObjects.OrderBy(x => x.SignalIndex).ToList();

                //Signals nodes
                for (int jj = 0; jj < tempFJObjects.Count; jj++)
                {
                    byte[] tempExternal = JalvirixBinaryOps.GetExternalIdBytes(tempFJObjects[jj].ExternalID, tempFJObjects[jj].UseLinkTable);
                    // EnabledOutdoorUnits holds only units with IsIndoor false (see
                    // MountUnitsArray), so GetSignalNodeNumber is asked for the outdoor tag here.
                    int signalTag = IntesisFj.GetSignalNodeNumber(tempFJObjects[jj].SignalIndex, EnabledOutdoorUnits[j].IsIndoor);
                    var signalFoundInArray = false;
                    foreach (var obj in ouArrNode.Items[j])
                    {
                        if (((XblNode)obj).tagId == signalTag)
                        {
                            signalFoundInArray = true;
                            break;
                        }
                    }
                    if (!signalFoundInArray)
                    {
                        XblNode tmpObj = new XblNode((uint)signalTag, (uint)tempExternal.Length, tempExternal, false, 0);
                        ouArrNode.Items[j].Add(tmpObj);
                    }
                }


                //Extra parameters nodes
                for (int p = 8; p <= 14; p++)
                {
                    // Tags 8 to 14 read ExtraParameters[29] to [35] through p + 21, which are the
                    // entries after the 29 indoor ones; for example, tag 8 reads entry 29. Outdoor
                    // units therefore need at least 36 entries.
                    int val = EnabledOutdoorUnits[j].ExtraParameters[p + 21].Value;

                    byte[] tempValueBot = { BitConverter.GetBytes(val)[0], };
                    XblNode nodeBot = new XblNode((uint)p, 1, tempValueBot, false, 0);
                    ouArrNode.Items[j].Add(nodeBot);
                }

                XblNode convs = CreateConversionsNode(j, EnabledOutdoorUnits, 15, false);
                if (convs != null)
                {
                    ouArrNode.Items[j].Add(convs);
                }

                XBLParser.UpdateArrayLenghtAndData(ref ouArrNode, j);
            }
            ouSignalsNode.Items.Add(ouArrNode);
            
            return ouSignalsNode;
        }

        internal void UpdateFJParametersFromXBL(XblNode xBLNode)
        {
        }
        /// <summary>
        /// Reads the protocol element that GetXMLProtocol writes. SystemNumber, UnitNumber and
        /// Celsius are required: when one is missing, SelectSingleNode returns null and the
        /// InnerText read throws. DefaultParameters must be parsed before AirUnits, because
        /// ParseFJUnits seeds every unit from DefAirUnit. Swapping these calls would read
        /// DefAirUnit before it is set.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            //Parse general parameters
            SourceSystem = Convert.ToInt32(node.SelectSingleNode("SystemNumber").InnerText);
            SourceUnitNumber = Convert.ToInt32(node.SelectSingleNode("UnitNumber").InnerText);
            TemperatureCelsius = Convert.ToBoolean(node.SelectSingleNode("Celsius").InnerText);

            //Default Parameters
            XmlNode auxNode = node.SelectSingleNode("DefaultParameters");
            ParseDefaultAirUnit(auxNode);

            //AirUnits
            auxNode = node.SelectSingleNode("AirUnits");
            ParseFJUnits(auxNode);

            //End FJ Objects
            auxNode = node.SelectSingleNode("Signals");
            // ParseFJObjects appends, so FjObjects must be empty beforehand to avoid duplicates;
            // ParseFJUnits, in contrast, replaces AirUnits.
            ParseFJObjects(auxNode);

            //Consumption function
            auxNode = node.SelectSingleNode("ConsumptionFunction");
            ConsumptionFunc = new ConsumptionFunction(auxNode, true);
        }

        /// <summary>
        /// Creates an array with the enabled air units that can be used in the protocol part
        /// of the external communication
        /// </summary>
        ///
        internal void MountUnitsArray()
        {
            //Mount Enabled Signals Array
            for (int i = 0; i < AirUnits.Count; i++)
            {
                // Two passes, indoor then outdoor, copy each enabled unit into its Enabled list
                // with Index set to its new position. They also rewrite the AirUnitID of matching
                // objects from the AirUnits position i to that new position. Example: for AirUnits
                // = [IU enabled, IU disabled, IU enabled, OU enabled], the unit at 2 gets indoor
                // Index 1 and its indoor objects go from 2 to 1. The unit at 3 gets outdoor Index
                // 0 and its outdoor objects go from 3 to 0. A rewritten ID never exceeds i, so a
                // later iteration cannot match it again. Running the method twice would append the
                // units again and remap the IDs a second time.
                if (AirUnits[i].IsIndoor && AirUnits[i].Enabled == true)
                {
                    FjAirUnit tmp = new FjAirUnit(AirUnits[i]);
                    tmp.Index = EnabledIndoorUnits.Count();
                    EnabledIndoorUnits.Add(tmp);

                    for (int j = 0; j < EnabledFJObjects.Count; j++)
                    {
                        if (EnabledFJObjects[j].AirUnitID == i && EnabledFJObjects[j].IsIndoorSignal)
                        {
                            EnabledFJObjects[j].AirUnitID = EnabledIndoorUnits.Count - 1;
                        }
                    }
                }
            }

            for (int i = 0; i < AirUnits.Count; i++)
            {
                if (!AirUnits[i].IsIndoor && AirUnits[i].Enabled == true)
                {
                    FjAirUnit tmp = new FjAirUnit(AirUnits[i]);
                    tmp.Index = EnabledOutdoorUnits.Count();
                    EnabledOutdoorUnits.Add(tmp);

                    for (int j = 0; j < EnabledFJObjects.Count; j++)
                    {
                        if (EnabledFJObjects[j].AirUnitID == i && !EnabledFJObjects[j].IsIndoorSignal)
                        {
                            EnabledFJObjects[j].AirUnitID = EnabledOutdoorUnits.Count - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes children in this order: SystemNumber, UnitNumber, Celsius, DefaultParameters,
        /// ConsumptionFunction, AirUnits, Signals. ParseProtocolXML looks them up by name. Booleans
        /// are written with ToString as "True" or "False", which Convert.ToBoolean reads back. The
        /// same node is returned after the children are appended.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            //General parameters
            XmlElement tmp = xDoc.CreateElement("SystemNumber");
            tmp.InnerText = SourceSystem.ToString();
            node.AppendChild(tmp);

            tmp = xDoc.CreateElement("UnitNumber");
            tmp.InnerText = SourceUnitNumber.ToString();
            node.AppendChild(tmp);

            tmp = xDoc.CreateElement("Celsius");
            tmp.InnerText = TemperatureCelsius.ToString();
            node.AppendChild(tmp);

            //Default params
            XmlElement tmpNode = xDoc.CreateElement("DefaultParameters");
            // Default parameters are written in full, each with its IsIndoor flag, while
            // CreateAirUnitNode writes only the per-unit values that differ from them.
            foreach (FJAirUnitParam d in DefAirUnit.DefaultParamArray)
            {
                tmp = xDoc.CreateElement("Param");
                
                tmp.SetAttribute("Name", d.ParamName);
                //Set Params
                tmp.SetAttribute("Value", d.Value.ToString());
                tmp.SetAttribute("IsIndoor", d.IsIndoor.ToString());

                tmpNode.AppendChild(tmp);
            }
            node.AppendChild(tmpNode);

            //Consumption function
            tmp = ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(tmp);

            //Air units
            tmpNode = xDoc.CreateElement("AirUnits");
            // Units and objects are written from the full lists, not the Enabled ones, so disabled
            // units and their signals are kept in the file.
            for (int i = 0; i < AirUnits.Count; i++)
            {
                XmlElement unitNode = CreateAirUnitNode(i, xDoc);
                tmpNode.AppendChild(unitNode);
            }
            node.AppendChild(tmpNode);

            //FJ Objects
            tmpNode = xDoc.CreateElement("Signals");
            for (int i = 0; i < FjObjects.Count; i++)
            {
                XmlElement objNode = CreateObjectNode(i, xDoc);
                tmpNode.AppendChild(objNode);
            }
            node.AppendChild(tmpNode);

            return node;
        }

        /// <summary>
        /// Create the list of FJ Objects from the XML node passed as parameter
        /// </summary>
        /// <param name="auxNode">The XML node from which the parsing is going to be done</param>
        internal void ParseFJObjects(XmlNode auxNode)
        {
            // A missing Signals element leaves FjObjects as it is. Each Signal child is turned
            // into an FJObject by that class's XML constructor and appended in file order.
            if (auxNode == null) return;
            XmlNodeList auxNodeList = auxNode.SelectNodes("Signal");
            foreach (XmlNode eachNode in auxNodeList)
            {
                FjObjects.Add(new FJObject(eachNode));
            }
        }

        /// <summary>
        /// Create the list of FJ Units from the XML node passed as parameter
        /// </summary>
        /// <param name="auxNode">The XML node from which the parsing is going to be done</param>
        internal void ParseFJUnits(XmlNode auxNode)
        {
            if (auxNode == null) return;
            XmlNodeList auxNodeList = auxNode.SelectNodes("Unit");

            // AirUnits is replaced rather than appended to, but only when the AirUnits element
            // exists; a missing element keeps the current list.
            AirUnits = new List<FjAirUnit>();
            foreach (XmlNode eachNode in auxNodeList)
            {
                // Index falls back to the unit's position in the file when the attribute is
                // absent. IsIndoor, Refrigerant, UnitID, Description, Enabled, IsMaster and
                // MasterID are required, and reading them throws when one is missing. IsManual
                // defaults to false.
                FjAirUnit fjUnit = new FjAirUnit()
                {
                    Index = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(eachNode, "Index", AirUnits.Count.ToString())),
                    IsIndoor = Convert.ToBoolean(eachNode.Attributes["IsIndoor"].Value),
                    RefrigID = Convert.ToInt32(eachNode.Attributes["Refrigerant"].Value),
                    UnitID = Convert.ToInt32(eachNode.Attributes["UnitID"].Value),
                    Description = eachNode.Attributes["Description"].Value.ToString(),
                    Enabled = Convert.ToBoolean(eachNode.Attributes["Enabled"].Value),
                    IsMaster = Convert.ToBoolean(eachNode.Attributes["IsMaster"].Value)
                };

                if (eachNode.Attributes["IsManual"] != null)
                {
                    fjUnit.IsManual = Convert.ToBoolean(eachNode.Attributes["IsManual"].Value);
                }
                else
                {
                    fjUnit.IsManual = false;
                }

                fjUnit.MasterID = Convert.ToInt32(eachNode.Attributes["MasterID"].Value);
                //Load common params
                fjUnit.ExtraParameters = DefAirUnit.LoadDefaultParams();

                //Extra Params
                var extraParamsNode = eachNode.SelectSingleNode("ExtraParameters");
                // Each unit starts from the defaults, and each Param child then overrides the
                // entry of the same name through UpdateParamsArray. This pairs with
                // CreateAirUnitNode, which stores only non-default values.
                if ((extraParamsNode != null) && (extraParamsNode.HasChildNodes))
                {
                    foreach (XmlNode extraNode in extraParamsNode.SelectNodes("Param"))
                    {
                        string parName = extraNode.Attributes["Name"].Value;
                        var parValue = Convert.ToInt32(extraNode.Attributes["Value"].Value.ToString());

                        //Load Values in Header array
                        fjUnit.ExtraParameters = DefAirUnit.UpdateParamsArray(fjUnit.ExtraParameters, parName, parValue);
                    }
                }

                AirUnits.Add(fjUnit);
            }
        }

        /// <summary>
        /// Renumbers every object by list position (for example, ConfigIDs 0, 3, 7 become 0, 1, 2)
        /// and sets ExternalID to the same value. The cast to short limits the numbering to 32767.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < FjObjects.Count; i++)
            {
                FjObjects[i].ConfigID = (short)i;
                FjObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// DefAirUnit is recreated with an empty parameter list before the null check. A file
        /// without DefaultParameters therefore leaves an empty default set, not the previous one.
        /// Name and Value are required on each Param, and IsIndoor defaults to false when absent.
        /// </summary>
        internal void ParseDefaultAirUnit(XmlNode auxNode)
        {
            DefAirUnit = new DefaultAirUnit();
            //Default Parameters
            DefAirUnit.DefaultParamArray = new List<FJAirUnitParam>();

            if (auxNode == null) return;
            XmlNodeList auxNodeList = auxNode.SelectNodes("Param");

            foreach (XmlNode eachNode in auxNodeList)
            {
                FJAirUnitParam param = new FJAirUnitParam
                {
                    ParamName = eachNode.Attributes["Name"].Value,
                    Value = Convert.ToInt32(eachNode.Attributes["Value"].Value.ToString())
                };

                if (eachNode.Attributes["IsIndoor"] != null)
                {
                    param.IsIndoor = Convert.ToBoolean(eachNode.Attributes["IsIndoor"].Value);
                }
                else
                {
                    param.IsIndoor = false;
                }

                DefAirUnit.DefaultParamArray.Add(param);
            }
        }

        /// <summary>
        /// Writes each unit field as an attribute that ParseFJUnits reads back. The ExtraParameters
        /// child is added only when at least one parameter differs from its default according to
        /// DefAirUnit.IsNonDefaultParam, so a unit with all defaults has no such child.
        /// </summary>
        internal XmlElement CreateAirUnitNode(int i, XmlDocument xDoc)
        {
            XmlElement objectNode = xDoc.CreateElement("Unit");

            objectNode.SetAttribute("Index", AirUnits[i].Index.ToString());
            objectNode.SetAttribute("IsIndoor", AirUnits[i].IsIndoor.ToString());
            objectNode.SetAttribute("Refrigerant", AirUnits[i].RefrigID.ToString());
            objectNode.SetAttribute("UnitID", AirUnits[i].UnitID.ToString());
            objectNode.SetAttribute("Description", AirUnits[i].Description);
            objectNode.SetAttribute("Enabled", AirUnits[i].Enabled.ToString());

            objectNode.SetAttribute("IsMaster", AirUnits[i].IsMaster.ToString());
            objectNode.SetAttribute("IsManual", AirUnits[i].IsManual.ToString());
            objectNode.SetAttribute("MasterID", AirUnits[i].MasterID.ToString());

            //Check if there are custom parameters
            XmlElement tempPNode = xDoc.CreateElement("ExtraParameters");
            //Add header parameters
            foreach (FJAirUnitParam d in AirUnits[i].ExtraParameters)
            {
                if (DefAirUnit.IsNonDefaultParam(d.ParamName, d.Value))
                {
                    XmlElement auxNode = xDoc.CreateElement("Param");

                    auxNode.SetAttribute("Name", d.ParamName);
                    auxNode.SetAttribute("Value", d.Value.ToString());

                    tempPNode.AppendChild(auxNode);
                }
            }

            if (tempPNode.HasChildNodes)
            {
                objectNode.AppendChild(tempPNode);
            }

            return objectNode;
        }

        /// <summary>
        /// Removes filter and operation references that point past the end of the given lists; for
        /// example, with three filters, any FilterID with ConversionIndex 3 or more is removed. The
        /// loops run from the end, so RemoveAt does not shift entries that are still to be checked.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < FjObjects.Count; i++)
            {
                for (int j = FjObjects[i].FilterIDs.Count; j > 0; j--)
                {
                    if (FjObjects[i].FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        FjObjects[i].FilterIDs.RemoveAt(j - 1);
                    }
                }

                for (int j = FjObjects[i].OperationIDs.Count; j > 0; j--)
                {
                    if (FjObjects[i].OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        FjObjects[i].OperationIDs.RemoveAt(j - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes FjObjects[i] as one Signal element. ConfigID is written to the ID attribute,
        /// idxConfig and idxExternal. ReorderIdxConfigs and IncrementIdxConfig keep ExternalID
        /// equal to ConfigID.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement objectNode = xDoc.CreateElement("Signal");

            objectNode.SetAttribute("ID", FjObjects[i].ConfigID.ToString());

            //Id Config
            XmlElement configNode = xDoc.CreateElement("idxConfig");
            configNode.InnerText = FjObjects[i].ConfigID.ToString();
            objectNode.AppendChild(configNode);

            //Id External
            configNode = xDoc.CreateElement("idxExternal");
            configNode.InnerText = FjObjects[i].ConfigID.ToString();
            objectNode.AppendChild(configNode);

            configNode = xDoc.CreateElement("IdxOperations");
            // Operations become "index,flag" pairs joined by ";", with flag 1 for inverted. For
            // example, (4, inverted) and (7, not inverted) give "4,1;7,0", and an empty list gives
            // an empty element. Filters below use the same format.
            string myString = "";
            for (int j = 0; j < FjObjects[i].OperationIDs.Count; j++)
            {
                myString += FjObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (FjObjects[i].OperationIDs[j].IsInverted)
                {
                    myString += ",1";
                }
                else
                {
                    myString += ",0";
                }

                if (j != (FjObjects[i].OperationIDs.Count - 1))
                {
                    myString += ";";
                }
            }
            configNode.InnerText = myString;
            objectNode.AppendChild(configNode);

            configNode = xDoc.CreateElement("IdxFilters");
            myString = "";
            for (int j = 0; j < FjObjects[i].FilterIDs.Count; j++)
            {
                myString += FjObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (FjObjects[i].FilterIDs[j].IsInverted)
                {
                    myString = myString + ",1";
                }
                else
                {
                    myString += ",0";
                }

                if (j != (FjObjects[i].FilterIDs.Count - 1))
                {
                    myString += ";";
                }
            }
            configNode.InnerText = myString;
            objectNode.AppendChild(configNode);

            //Unit index
            configNode = xDoc.CreateElement("UnitIndex");
            // UnitIndex stores AirUnitID as it currently stands. IsIndoor is stored next to it to
            // tell indoor from outdoor units that share a number.
            configNode.InnerText = FjObjects[i].AirUnitID.ToString();
            objectNode.AppendChild(configNode);

            configNode = xDoc.CreateElement("IsIndoor");
            configNode.InnerText = FjObjects[i].IsIndoorSignal.ToString();
            objectNode.AppendChild(configNode);

            XmlElement tmpNode = xDoc.CreateElement("Virtual");
            tmpNode.SetAttribute("Status", FjObjects[i].IsVirtual.ToString());
            tmpNode.SetAttribute("Fixed", FjObjects[i].IsFixed.ToString());

            objectNode.AppendChild(tmpNode);

            //Read/Write
            configNode = xDoc.CreateElement("IsStatus");
            configNode.InnerText = FjObjects[i].IsStatus.ToString();
            objectNode.AppendChild(configNode);

            //Signal index
            configNode = xDoc.CreateElement("SignalIndex");
            configNode.InnerText = FjObjects[i].SignalIndex.ToString();
            objectNode.AppendChild(configNode);

            configNode = xDoc.CreateElement("SignalSpecIndex");
            configNode.InnerText = FjObjects[i].SignalSpecIndex.ToString();
            objectNode.AppendChild(configNode);

            return objectNode;
        }

        /// <summary>
        /// Creates an FJ signal in protocol
        /// </summary>
        /// <param name="idxConfig">The index configuration of the signal to create</param>
        /// <param name="idxExternal">The index external of the signal to create</param>
        /// <param name="isVirtual">Is the signal virtual or not?</param>
        /// <param name="isFixed">Is the signal fixed or not?</param>
        /// <param name="signalIndex">The index of the signal inside the FJ protocol</param>
        /// <param name="signalSpecIndex">The specific index of the signal inside the FJ protocol</param>
        /// <param name="isIndoorSignal">Is the signal of an indoor signal or not? Outdoor and system signals leave it out.</param>
        /// <param name="conversionID">The conversion ID (-1 if none)</param>
        /// <param name="conversionInverted">True if conversion inverted, false otherwise</param>
        public void CreateFJObject(int idxConfig, int idxExternal, int deviceIndex, bool isVirtual, bool isFixed, bool isStatus,
            int signalIndex, int signalSpecIndex, bool isIndoorSignal = false, int conversionID = -1, bool conversionInverted = false)
        {
            // ConfigID and ExternalID are narrowed to short. A conversionID other than -1 becomes
            // the only entry of OperationIDs, with the given inversion flag. ConversionID itself
            // is always set to 255 here, and CreateConversionsTable later derives it from the
            // filter and operation lists.
            FJObject tmp = new FJObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                AirUnitID = deviceIndex,
                IsIndoorSignal = isIndoorSignal,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>()
            };

            if (conversionID != -1)
            {
                ConversionId newConv = new ConversionId();
                newConv.ConversionIndex = (short)conversionID;
                newConv.IsInverted = conversionInverted;

                tmp.OperationIDs.Add(newConv);
            }
            tmp.ConversionID = 255;
            tmp.IsVirtual = isVirtual;
            tmp.IsFixed = isFixed;
            tmp.IsStatus = isStatus;
            tmp.SignalIndex = signalIndex;
            tmp.SignalSpecIndex = signalSpecIndex;

            //Add Fj Object
            FjObjects.Add(tmp);
        }

        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations,
            List<Conversion> activeConversions)
        {
            // Runs over the enabled objects only. It has to run before CreateExternalXBLNode,
            // because CreateConversionsNode emits a conversion only for objects whose ConversionID
            // is not 255.
            for (int i = 0; i < EnabledFJObjects.Count; i++)
            {
                int conversionID = 255;
                // Objects with no filters and no operations keep 255. Otherwise the ID comes from
                // the shared list built by JalvirixConversion.
                if ((EnabledFJObjects[i].FilterIDs.Count > 0) || (EnabledFJObjects[i].OperationIDs.Count > 0))
                {
                    conversionID = JalvirixConversion.CreateConversionList(EnabledFJObjects[i].FilterIDs,
                        EnabledFJObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }

                // The returned ID is narrowed to short, and the XBL builder later writes only its
                // low byte.
                EnabledFJObjects[i].ConversionID = (short)conversionID;
            }
        }

        /// <summary>
        /// Parse the content of the ExtraBinaryInputs object in order to correspondly redirect
        /// the relation of energy meters to FJ indoor units
        /// </summary>
        /// <param name="mExtraBI">
        /// The ExtraBinaryInputs object to modify
        /// </param>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            //Create table with information according to unified index
            foreach (MeterAssignment element in ConsumptionFunc.Assignments)
            {
                if (element.Line != -1)
                {
                    int meterIndex = element.MeterIndex;
                    List<int> unitIndexes = element.IUIndexes;

                    List<int> refrigerantsList = EnabledIndoorUnits.Where(x => x.IsIndoor && x.Enabled).Select(c => c.RefrigID).Distinct().ToList();

                    int refrigerant = refrigerantsList[element.Line];
                    foreach (int index in unitIndexes)
                    {
                        //Ok... we need the complete info (refrigerant) so searching for unitID is not enough

                        EnabledIndoorUnits.Find(x => x.UnitID == index &&
                            x.RefrigID == refrigerant).MeterIndex = meterIndex;
                    }
                }
            }

            // i counts every meter, enabled or not, so an enabled meter's ExternalID follows its
            // position in EnabledEnergyMeterList. If the meter at position 1 is disabled, the
            // meter at position 2 still gets ConstructFJExternalID(0, 2). Disabled meters get
            // ExternalID -1, and every meter gets ConversionID 255.
            int i = 0;
            foreach (EnergyMeter eachMeter in mExtraBI.EnabledEnergyMeterList)
            {
                if (eachMeter.Enabled)
                {
                    eachMeter.ExternalID = IntesisFj.ConstructFJExternalID(0, i);
                    eachMeter.ConversionID = 255;
                }
                else
                {
                    eachMeter.ExternalID = -1;
                    eachMeter.ConversionID = 255;
                }
                i++;
            }
        }

        /// <summary>
        /// Parse the content of the ExternalMbm object in order to correspondly redirect
        /// the objects inside to FJ objects
        /// </summary>
        /// <param name="mExtraMBM">
        /// The ExternalMbm object to modify
        /// </param>
        /// <param name="conversionIndex">
        /// If kWh conversions are supported, the index of the correct conversion (make filling functions boolean always return true!)
        /// </param>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex = -1)
        {
            //Start enabled lists
            mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            // The four Enabled lists are reset first, so earlier contents do not carry over.
            // ConsumptionFunc then fills the meter arrays before the assignment loop, which does
            // the same refrigerant-line lookup as InitializeExtraBIStructure.
            mExtraMBM.EnabledTCPNodes = new List<MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<MbmObject>();

            //Function to populate the meters array with objects and names
            ConsumptionFunc.PopulateMBMArrays(mExtraMBM);

            //Create table with information according to unified index
            foreach (MeterAssignment element in ConsumptionFunc.Assignments)
            {
                if (element.Line != -1)
                {
                    int meterIndex = element.MeterIndex;
                    List<int> unitIndexes = element.IUIndexes;

                    List<int> refrigerantsList = EnabledIndoorUnits.Where(x => x.IsIndoor && x.Enabled).Select(c => c.RefrigID).Distinct().ToList();

                    int refrigerant = refrigerantsList[element.Line];
                    foreach (int index in unitIndexes)
                    {
                        //Ok... we need the complete info (refrigerant) so searching for unitID is not enough

                        EnabledIndoorUnits.Find(x => x.UnitID == index &&
                            x.RefrigID == refrigerant).MeterIndex = meterIndex;
                    }
                }
            }

            // Every object in MbmObjects is added to EnabledMbmObjects without filtering. Its
            // ExternalID is built from its meter index with a first argument of 1, where the
            // binary-input meters use 0. When that meter counts in kWh and conversionIndex is
            // given, an inverted operation with that index is appended to OperationIDs. Calling
            // the method twice would append that operation again.
            foreach (MbmObject eachObject in mExtraMBM.MbmObjects)
            {
                int meterIndex = ConsumptionFunc.GetMeterIndexOfObject(eachObject, mExtraMBM.TcpNodes);

                //Assign its external value
                eachObject.ExternalID = IntesisFj.ConstructFJExternalID(1, meterIndex);

                //Check if kWh units conversion needed
                if ((ConsumptionFunc.Meters[meterIndex].MbUnits == MeterUnits.KWH) && (conversionIndex != -1))
                {
                    ConversionId newConv = new ConversionId();
                    newConv.ConversionIndex = (short)conversionIndex;
                    newConv.IsInverted = true;

                    eachObject.OperationIDs.Add(newConv);
                }

                mExtraMBM.EnabledMbmObjects.Add(eachObject);
            }

            // These run after every object is in place, so they work on the final set.
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }

        /// <summary>
        /// Rows for the full list resolve units through AirUnits; PopulateRowEnabled passes
        /// EnabledIndoorUnits instead.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            FjObjects[i].GenerateRow(row, AirUnits);
        }

        internal void PopulateRowEnabled(ref DataGridViewRow row, int i)
        {
            EnabledFJObjects[i].GenerateRow(row, EnabledIndoorUnits);
        }

        /// <summary>
        /// Method to perform different actions when for example
        /// the user has modified one cell from TableSignals
        /// </summary>
        /// <returns>
        /// The function returns the modified row
        /// </returns>
        /// <param name="tempDataRow">The row to modify</param>
        /// <param name="indexChanged">The cell within the row that has changed</param>
        /// <param name="isCorrect">Modify default isCorrect value according to row</param>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Only an AirUnitID that is a valid position in AirUnits can make this return false, and
        /// only when that unit is disabled. The value 255 and any out-of-range value, including -1
        /// for gateway signals, count as enabled.
        /// </summary>
        internal bool IsEnabledDevice(FJObject fjObject)
        {
            if (fjObject.AirUnitID == 255) //Protocol
            {
                return true;
            }
            else if ((fjObject.AirUnitID < 0) || (fjObject.AirUnitID >= AirUnits.Count))
            {
                return true;
            }

            if (AirUnits[fjObject.AirUnitID].Enabled == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to perform different actions when for example
        /// the user has modified one cell from TableSignals
        /// </summary>
        /// <param name="tempDataRow">The modified row</param>
        /// <param name="rowIndex">The modified row index</param>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            FJObject tmp = FjObjects[rowIndex];

            FjObjects[rowIndex] = tmp;
        }

        /// <summary>
        /// Method to perform different actions when the table signals
        /// is being populated
        /// </summary>
        /// <param name="index">The row that is being generated</param>
        public override bool GetWriteEnabled(int index)
        {
            // Virtual objects are never writable. Otherwise only status objects are writable, so a
            // non-virtual control object returns false.
            if (FjObjects[index].IsVirtual)
            {
                return false;
            }
            else if (FjObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shifts objects after position offset by increment; for example, offset 2 and increment 1
        /// turn ConfigIDs 3 and 4 into 4 and 5 at positions 3 and 4. The object at offset is
        /// untouched, and ExternalID gets the same new value.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            FJObject tempObj;

            for (int i = offset + 1; i < FjObjects.Count; i++)
            {
                int tempIndex = FjObjects[i].ConfigID + increment;
                tempObj = FjObjects[i];
                tempObj.ConfigID = (short)(tempIndex);
                tempObj.ExternalID = (short)(tempIndex);
                FjObjects[i] = tempObj;
            }
        }

        /// <summary>
        /// Rebuilds an object from grid cells at the _COL_ positions plus offsetColumn. The object
        /// takes offsetCfgId as both ConfigID and ExternalID, is always fixed, and is virtual only
        /// for error rows. Unit type is mapped to IsIndoorSignal first, because the
        /// description-to-AirUnitID lookup needs it. A "-" in the spec or signal index cell becomes
        /// -1; any other text must parse as an integer.
        /// </summary>
        internal FJObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            FJObject FjObj = new FJObject
            {
                ConfigID = offsetCfgId
            };

            FjObj.ExternalID = (short)FjObj.ConfigID; //Same as configID

            FjObj.IsIndoorSignal = IntesisFj.GetIsIndoorSignalFromString((string)row.Cells[_COL_UNITTYPE + offsetColumn].Value);

            FjObj.AirUnitID = IntesisFj.GetAirUnitIndexFromString(row.Cells[_COL_UNITDESC + offsetColumn].Value.ToString(), FjObj.IsIndoorSignal);

            FjObj.IsFixed = true;
            FjObj.IsVirtual = isError;

            if ((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value == "-")
            {
                FjObj.SignalSpecIndex = -1;
            }
            else
            {
                FjObj.SignalSpecIndex = Convert.ToInt32((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value);
            }

            if ((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value == "-")
            {
                FjObj.SignalIndex = -1;
            }
            else
            {
                FjObj.SignalIndex = Convert.ToInt32((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value);
            }
            return FjObj;
        }

        /// <summary>
        /// Returns the name of the virtual tab to render, when signals tab is being in use
        /// </summary>
        public override string GetTabName()
        {
            return _myTabName;
        }

        /// <summary>
        /// Returns the prefix of the protocol
        /// </summary>
        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Adds the four visible columns shifted by offset and leaves out the hidden index column;
        /// with offset 3, the list gains 4, 5, 6 and 7.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_UNITDESC + offset);
            visibleCols.Add(_COL_REFRIG + offset);
            visibleCols.Add(_COL_UNITID + offset);
            visibleCols.Add(_COL_UNITTYPE + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Looks up by ConfigID in EnabledFJObjects first, so after MountUnitsArray the enabled
        /// object with its remapped AirUnitID is returned. It falls back to FjObjects when the ID
        /// is not among the enabled objects.
        /// </summary>
        internal FJObject GetSortedObject(int objConfigID)
        {
            if (EnabledFJObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledFJObjects.Find(x => x.ConfigID == objConfigID);
            }

            return FjObjects.Find(x => x.ConfigID == objConfigID);
        }
        /// <summary>
        /// Method <c>CheckFJParams</c> checks the max units configured to
        /// prevent errors in the behavior
        /// </summary>
        /// <param name="errorMessage">
        /// The error message param (changes on error)
        /// </param>
        /// <returns>
        /// Returns true if everything is correct, false otherwise
        /// </returns>
        public bool CheckFJParams(out string errorMessage)
        {
            // Counts enabled units by side and reports the indoor limit before the outdoor one.
            // The limits are compared as they are, so a -1 limit fails on any enabled unit,
            // whereas CheckLicense skips -1.
            errorMessage = "";

            int numberOfActivatedIUs = 0;
            int numberOfActivatedOUs = 0;

            //Check activated Indoor and Outdoor Units
            foreach (FjAirUnit unit in AirUnits)
            {
                if (unit.Enabled)
                {
                    if (unit.IsIndoor)
                    {
                        numberOfActivatedIUs++;
                    }
                    else
                    {
                        numberOfActivatedOUs++;
                    }
                }
            }

            if (numberOfActivatedIUs > MaxIndoorUnits)
            {
                errorMessage = String.Format(Resources.licenseError_maxIU, MaxIndoorUnits.ToString());
                return false;
            }
            else if (numberOfActivatedOUs > MaxOutdoorUnits)
            {
                errorMessage = String.Format(Resources.licenseError_maxOU, MaxOutdoorUnits.ToString());
                return false;
            }

            return true;
        }
        internal int ParseFJExternalID(string[] aux, bool useControlStatus)
        {
            try
            {
                // aux[0] is the part of a value line before "=", and the text after its first ":"
                // is parsed as hex. The 16-bit ID packs the indoor flag in bit 15, the unit in
                // bits 6 to 14 and the signal in bits 0 to 5. Example: "8047" gives indoor true,
                // unit (0x8047 & 0x7FC0) >> 6 = 1 and signal 0x07 = 7.
                int FJExternalID = Int32.Parse(aux[0].Split(':')[1], NumberStyles.HexNumber);

                //We pass this way due Cod. Warning of Fujitsu where they said
                //Only search into the enabledList. Then..
                var is_indoor = Convert.ToBoolean((FJExternalID & 0x8000) >> 15);
                // The unit number is compared with the enabled objects' remapped AirUnitID, so
                // MountUnitsArray must have run. Unit 0x1FF, with all nine bits set, selects
                // gateway objects with AirUnitID -1 and ignores the indoor flag.
                var unitID = (FJExternalID & 0x7FC0) >> 6;
                var signalID = (FJExternalID & 0x3F);

                int index;
                if (unitID == 0x1FF)
                {
                    index = EnabledFJObjects.FindIndex(x => x.AirUnitID == -1 &&
                        x.SignalIndex == signalID);
                }
                else if (is_indoor)
                {
                    index = EnabledFJObjects.FindIndex(x => x.AirUnitID == unitID &&
                        x.SignalIndex == signalID && x.IsIndoorSignal);
                }
                else
                {
                    index = EnabledFJObjects.FindIndex(x => x.AirUnitID == unitID &&
                        x.SignalIndex == signalID && !x.IsIndoorSignal);
                }

                // When no object has that signal and useControlStatus is set,
                // IntesisFj.GetControlSignalFromStatus maps the status signal to its control
                // signal, and the same three-way search is repeated. A helper result of -1 means
                // there is no counterpart.
                if (useControlStatus && (index == -1))
                {
                    var ctrlSignal = IntesisFj.GetControlSignalFromStatus(signalID);
                    if (ctrlSignal != -1)
                    {
                        if (unitID == 0x1FF)
                        {
                            index = EnabledFJObjects.FindIndex(x => x.AirUnitID == -1 &&
                                x.SignalIndex == ctrlSignal);
                        }
                        else if (is_indoor)
                        {
                            index = EnabledFJObjects.FindIndex(x => x.AirUnitID == unitID &&
                                x.SignalIndex == ctrlSignal && x.IsIndoorSignal);
                        }
                        else
                        {
                            index = EnabledFJObjects.FindIndex(x => x.AirUnitID == unitID &&
                                x.SignalIndex == ctrlSignal && !x.IsIndoorSignal);
                        }
                    }
                }

                // Returns the matching object's ConfigID or -1. Parse errors, such as a part
                // without ":" or non-hex text, are logged and also return -1.
                if (index != -1)
                {
                    return EnabledFJObjects[index].ConfigID;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return -1;
            }
        }

        /// <summary>
        /// Method to perform different actions when for example
        /// the user has modified InfoExternal tab
        /// </summary>
        /// <param name="sender">The source of the event (NUD or combo to react on change)</param>
        /// <param name="e">The EventArgs object of the event</param>
        /// <param name="hasChanged">True if a parameter has changed, false otherwise</param>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged, Action<bool> modifyUnitsInSignals)
        {
            // Dispatches on the sender control's Name and ignores other names. hasChanged is only
            // ever set to true, never reset, so the caller can collect changes across events. The
            // temperature combo maps SelectedIndex 0 to false and any other index to true.
            // modifyUnitsInSignals is called on every such event, whether or not the value
            // changed.
            var mySender = (Control)sender;
            switch (mySender.Name)
            {
                case "nb_sourceNumber":
                    var nb = (NumericUpDown)mySender;
                    if (SourceUnitNumber != (int)nb.Value)
                    {
                        hasChanged = true;
                    }

                    SourceUnitNumber = (int)nb.Value;
                    break;
                case "cb_tempMode":
                    var cb = (ComboBox)mySender;
                    if (TemperatureCelsius != Convert.ToBoolean(cb.SelectedIndex))
                    {
                        hasChanged = true;
                    }
                    TemperatureCelsius = Convert.ToBoolean(cb.SelectedIndex);

                    modifyUnitsInSignals(TemperatureCelsius);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A limit of -1 disables that check. Otherwise enabled indoor and outdoor units are
        /// counted from the full AirUnits list, and the first limit exceeded sets the message.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxIndoorUnits != -1)
            {
                if (AirUnits.Where(x => x.IsIndoor && x.Enabled).ToList().Count > MaxIndoorUnits)
                {
                    errorMessage = Resources.license_maxIU;
                    return false;
                }
            }
            if (MaxOutdoorUnits != -1)
            {
                if (AirUnits.Where(x => !x.IsIndoor && x.Enabled).ToList().Count > MaxOutdoorUnits)
                {
                    errorMessage = Resources.license_maxOU;
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Check if the index of the column shall be sorted by numbers
        /// to avoid sorting it by string, for all external column accepted
        /// in the External protocol class.
        /// </summary>
        /// <param name="index">The index of the column</param>
        /// <returns>
        /// True if sorting by number is needed, else if not
        /// </returns>
        public override bool SortByNumber(int index)
        {
            // Only position 0, the index column, sorts as a number; every other column sorts as
            // text.
            if (index == _COL_INDEX)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Method to perform check in fe. Import process of CSV
        /// </summary>
        /// <returns>Returns if value is correct or not</returns>
        /// <param name="columnIndex">The column index where the value belongs</param>
        /// <param name="rowIndex">The row index where the value belongs</param>
        /// <param name="value">The value to check</param>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error,
            List<object> args = null)
        {
            // Refrigerant and unit ID must pass TypeUtils.CheckUIntAndDash with the range 0 to
            // 65535, and unit type must pass IntesisFj.CheckUnitTypeString. Failures return
            // ERROR_FORMAT with an empty message. Index, description and positions 5 and 6 are
            // accepted as they are. The value is cast to string, so a non-string value in a
            // checked column throws.
            errorMessage = "";
            bool isValid = true;
            switch (columnIndex)
            {
                case _COL_REFRIG:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out _, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_UNITID:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out _, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_UNITTYPE:
                    if (!IntesisFj.CheckUnitTypeString((string)value))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_INDEX:
                default:
                    break;
            }
            error = RowValidation.OK;
            return isValid;
        }
        /// <summary>
        /// Removes by list position, then closes the gap in the Index values; for example, Indexes
        /// 0, 1, 2, 3 with 1 deleted become 0, 1, 2.
        /// </summary>
        internal void RemoveUnitFromList(int idxDeleted)
        {
            AirUnits.RemoveAt(idxDeleted);

            for (int i = 0; i < AirUnits.Count; i++)
            {
                if (AirUnits[i].Index > idxDeleted)
                {
                    AirUnits[i].Index--;
                }
            }
        }

        /// <summary>
        /// Pushes the stored settings into the form in this order: source number and temperature
        /// mode, units, communications, consumption, consumption parameters, then the units table.
        /// In the non-legacy path, InitializeUnitsArray returns a merged unit list. If its size
        /// differs from AirUnits, InitializeSignalsNewAirUnit is called with both lists. The legacy
        /// path never sets unitsChanged.
        /// </summary>
        internal void LoadFormOptions(frmExternalFj externalForm, V6CommObject _mComm, bool legacy = false)
        {
            bool unitsChanged = false;
            List<FjAirUnit> unifiedArray = new List<FjAirUnit>();

            externalForm.nb_sourceNumber.Value = SourceUnitNumber;
            // SelectedIndex is 1 for Celsius and 0 otherwise, the same mapping that
            // UpdateInfoExternal reads back.
            externalForm.cb_tempMode.SelectedIndex = Convert.ToInt32(TemperatureCelsius);

            //Air Conditioners
            if (!legacy)
            {
                unifiedArray = externalForm.InitializeUnitsArray(AirUnits.ToList(), DefAirUnit);

                if (unifiedArray.Count != AirUnits.Count)
                {
                    unitsChanged = true;
                }
            }
            else
            {
                externalForm.InitializeUnitsArrayLegacy(AirUnits.ToList(), DefAirUnit);
            }

            //Communications
            externalForm.InitializeComms(_mComm);

            //Consumption forms
            externalForm.InitializeConsumption(ConsumptionFunc);

            //Moved because for loading the form, the file uses the meters of consumtion couting func
            externalForm.LoadConsumptionParams();

            if (unitsChanged)
            {
                //Tags
                externalForm.InitializeSignalsNewAirUnit(AirUnits, unifiedArray);
            }

            //FV Config node
            externalForm.LoadingForm = true;
            // The three form flags are raised before the table is filled and lowered afterwards in
            // reverse order, so they bracket only FillUnitsTable or DrawUnitsTreeView.
            externalForm.AutoChangeTable = true;
            externalForm.AutoCheckNode = true;

            if (!legacy)
            {
                //Second try for selections (previously not holding a node (not the same as missing!)
                externalForm.FillUnitsTable();
            }
            else
            {
                externalForm.DrawUnitsTreeView(-1);
            }

            externalForm.AutoCheckNode = false;
            externalForm.AutoChangeTable = false;
            externalForm.LoadingForm = false;
        }

        /// <summary>
        /// Splits a line such as "P:8047=21.5;x" at "=". The left side goes to ParseFJExternalID,
        /// and id becomes the matching ConfigID or -1. The text up to the first ";" on the right is
        /// the value: "f" becomes 255, and anything else is parsed with the invariant culture, so
        /// "21.5" is read with a dot whatever the system locale. A line without "=" throws on
        /// aux[1].
        /// </summary>
        internal void PraseExternalChangeOfValue(string line, ref double value, ref int id, bool useControlStatus)
        {
            string[] aux = line.Split(new char[] { '=' });
            id = ParseFJExternalID(aux, useControlStatus);
            if (aux[1].Split(';')[0] == "f")
            {
                //Literal value for False is 255
                value = 255;
            }
            else
            {
                value = float.Parse(aux[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat); //Normal case
            }
        }

        internal string CreateExternalUpdateValueLine(string value, int objConfigID, bool forceStatusSignal = false)
        {
            //Construct FJ ID
            var temExtId = IntesisFj.CreateSignalVieweLineNoPrefix(GetSortedObject(objConfigID), value, forceStatusSignal);
            
            // An empty result from the helper means no line can be built, and it is passed on as
            // an empty string instead of a bare prefix.
            if (temExtId == "")
            {
                return "";
            }

            return "1FV:" + temExtId;
        }

        /// <summary>
        /// The object comes from GetSortedObject, so enabled objects are preferred. Objects that
        /// are neither status nor virtual give an empty string. Otherwise the ID is written as
        /// uppercase hex padded to eight digits and followed by "?"; for example, 0x8047 gives
        /// "1FV:00008047?".
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID, bool forceStatusSignal = false)
        {
            //Construct FJ ID
            FJObject FJObj = GetSortedObject(objConfigID);
            if (((FJObj.IsStatus == false)) && (FJObj.IsVirtual == false))
            {
                return "";
            }

            string temExtId = IntesisFj.ConstructFJExternalID(FJObj, forceStatusSignal).ToString("X");
            temExtId = temExtId.PadLeft(8, '0');

            return "1FV:" + temExtId + "?";
        }

        /// <summary>
        /// Tags 1, 2 and 3 must be present. Tags 5 and 6 are optional, since the builder leaves
        /// them out when there are no enabled units, but their contents are checked when present.
        /// The gateway node on tag 4 is not checked.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            //SourceSystemAddress
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1))
            {
                return false;
            }

            //SourceUnitNumberAddress
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2))
            {
                return false;
            }

            //Celsius
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3))
            {
                return false;
            }

            //IUSignals
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5))
            {
                XblNode objectNode = JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 5);
                if (!CheckIUSignalsInfoFromXBL(objectNode))
                {
                    return false;
                }
            }

            //OUSignals
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6))
            {
                XblNode objectNode = JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 6);
                if (!CheckOUSignalsInfoFromXBL(objectNode))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The first child is taken as the unit array, and an array with no elements fails. Each
        /// element needs tags 1 and 2 plus extra-parameter tags 24 to 42 and 44 to 52; tag 43 is
        /// not required. Signal, conversion and meter tags are not checked.
        /// </summary>
        private bool CheckIUSignalsInfoFromXBL(XblNode objectNode)
        {
            XblArray arrayNodes = (XblArray)objectNode.Items[0];
            if (!arrayNodes.Items.Any())
            {
                return false;
            }
            for (int j = 0; j < arrayNodes.Items.Count(); j++)
            {
                //Refrigerant
                if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, 1))
                {
                    return false;
                }

                //UnitID
                if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, 2))
                {
                    return false;
                }

                //Extra params
                for (int p = 24; p < 43; p++)
                {
                    if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, p))
                    {
                        return false;
                    }
                }
                for (int p = 44; p < 53; p++)
                {
                    if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, p))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Runs the same checks on outdoor elements, requiring tags 1, 2 and 8 to 14, which are the
        /// tags CreateOUSignalsNode writes for every unit.
        /// </summary>
        private bool CheckOUSignalsInfoFromXBL(XblNode objectNode)
        {
            XblArray arrayNodes = (XblArray)objectNode.Items[0];
            if (!arrayNodes.Items.Any())
            {
                return false;
            }

            for (int j = 0; j < arrayNodes.Items.Count(); j++)
            {
                //Refrigerant
                if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, 1))
                {
                    return false;
                }

                //UnitID
                if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, 2))
                {
                    return false;
                }

                //Extra params
                for (int p = 8; p < 15; p++)
                {
                    if (!JalvirixXBL.CheckArrayByTag(arrayNodes, j, p))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #region Legacy file support

        /// <summary>
        /// The KTS platform gets a single option and every other platform gets the three listed;
        /// the strings are returned as they are.
        /// </summary>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            if (platform == PlatformGw.KTS)
            {
                string[] result = { "016 - 16 Indoor Units / 16 Outdoor Units" };
                return result;
            }

            string[] result2 = { "XXS - 4 Indoor Units / 12 Outdoor Units",
                    "Small - 16 Indoor Units / 12 Outdoor Units",
                    "Medium - 64 Indoor Units / 12 Outdoor Units" };
            return result2;
        }
        #endregion
        #endregion
    }
}
