/*
 * Holds the configuration of a protocol built from lines that carry indoor and outdoor units. That
 * configuration covers the lines, their units, the signal objects, occupancy setpoints and a
 * consumption function, and the code moves it between XML project files, grid rows, XBL binary
 * nodes and text value lines. ParseProtocolXML reads the XML sections in the same order that
 * GetXMLProtocol writes them. Before XBL output, MountUnitsArray must rebuild each line's enabled
 * indoor and outdoor lists, and EnabledPAObjects must be assigned, because the node builders,
 * meter linking and value-line helpers all index into them. Lookups by ID treat ConfigID as a
 * position in PaObjects, which ReorderIdxConfigs sets up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using QuameTix.Protocols.BI;
using QuameTix.Properties;
using System.Xml;
using SelroTor;
using QuameTix.Protocols.PA.Models;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Common_classes;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using System.Globalization;

namespace QuameTix.Protocols.PA
{
    /// <summary>
    /// External Panasonic class
    /// </summary>
    public class ExternalPA : ExternalProtocol
    {
        /// <summary>
        /// Editor form. The constructor creates it only when initializeForm is true, and GetMyForm
        /// replaces it on every call, so DisableRtuPortB needs one of those to have run first.
        /// </summary>
        private frmExternalPA _myForm;

        /// <summary>
        /// Mirrors the XML "Lines" element in both directions. ParseProtocolXML raises it from 1 to
        /// 2 when it appends a forced second line.
        /// </summary>
        public int LinesCount { get; set; }
        public int ObjectsCount { get; set; } //Signals count

        /// <summary>
        /// Returned unchanged by GetTabName and GetPrefix.
        /// </summary>
        private string _myTabName = "Panasonic";
        private string _myPrefix = "PA";
        /// <summary>
        /// Number of visible protocol columns, positions 0 to 4. The spec-index and signal-index
        /// columns at 5 and 6 lie beyond it, which is why CheckThisExcelRow expects ColumnsCount +
        /// 2 cells, 7 with the default.
        /// </summary>
        public int ColumnsCount { get; set; } = 5;
        //col order
        private const int _COL_INDEX = 0;
        private const int _COL_UNIT = 1;
        private const int _COL_IU = 2;
        private const int _COL_OU = 3;
        private const int _COL_LINE = 4;
        /// <summary>
        /// Columns 5 and 6 have no DataGridViewColumn in GetExternalCols. ExtractObjectInfoFromRow
        /// reads them as text, where "-" stands for -1.
        /// </summary>
        private const int _COL_SPECINDEX = 5;
        private const int _COL_SIGINDEX = 6;

        //OU units XBL tags
        private const uint _OU_UNITS_ARRAY_TAG = 1;
        /// <summary>
        /// These two raw tags are the outdoor unit array tag and the tag of the optional meter
        /// index byte, both written by CreateOUnitsXBLNode.
        /// </summary>
        private const uint _OU_METER_INDEX_TAG = 4;

        /// <summary>
        /// These accessors expose the private constants so callers can add a column offset, as
        /// ExtractObjectInfoFromRow does with offsetColumn.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_UNIT { get { return _COL_UNIT; } }
        public int COL_IU { get { return _COL_IU; } }
        public int COL_OU { get { return _COL_OU; } }
        public int COL_LINE { get { return _COL_LINE; } }
        public int COL_SPECINDEX { get { return _COL_SPECINDEX; } }
        public int COL_SIGINDEX { get { return _COL_SIGINDEX; } }

        //license
        public int MaxObjects { get; set; } = -1;

        /// <summary>
        /// The license limits start at -1. CheckPAParams and CheckLicense skip the unit checks when
        /// MaxUnits is -1. CheckObjectsAfterXblActions compares against the limits directly, so
        /// they must hold real license values before it is called.
        /// </summary>
        public int MaxUnits { get; set; } = -1;

        public int MaxLines { get; set; } = -1;

        public PAOccupancyConfig OccupConfig { get; set; }

        public ConsumptionFunction ConsumptionFunction { get; set; }

        /// <summary>
        /// The occupancy setpoints are kept in the unit chosen here. CreateOccConfigXBLNode
        /// converts them to Celsius for XBL when the mode is Fahrenheit, and CreateExternalXBLNode
        /// adds a flag node only in that mode.
        /// </summary>
        public PATemperatureMode TemperatureMode { get; set; }

        /// <summary>
        /// Every signal object of the project. XML output, grid rows, ID insertion and renumbering
        /// all work on this list.
        /// </summary>
        public List<PAObject> PaObjects { get; set; }

        public List<PALine> LinesList { get; set; }

        /// <summary>
        /// The subset used for XBL and value lines. The constructor does not create it, so it must
        /// be assigned before CreateExternalXBLNode, CreateConversionsTable or
        /// ParseExternalChangeOfValue runs. CreateConversionsTable replaces its items with copies
        /// that carry a ConversionID.
        /// </summary>
        public List<PAObject> EnabledPAObjects { get; set; }

        public List<PAObject> PAObjectsForRestore { get; set; }

        public const int MAX_STRING_LENGTH = 128;

        //protocol columns
        private System.Windows.Forms.DataGridViewColumn ch_index;
        /// <summary>
        /// InitializeDataColumns builds these column objects and GetExternalCols returns the same
        /// instances, so a rebuild gives new columns.
        /// </summary>
        private System.Windows.Forms.DataGridViewColumn ch_unit;
        private System.Windows.Forms.DataGridViewColumn ch_iu;
        private System.Windows.Forms.DataGridViewColumn ch_ou;

        private System.Windows.Forms.DataGridViewColumn ch_line;

        /// <summary>
        /// Passing false skips creating the form. InitializeDataColumns runs either way, so
        /// GetExternalCols never returns null columns. EnabledPAObjects stays null here.
        /// </summary>
        public ExternalPA(bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalPA();
            }

            PaObjects = new List<PAObject>();
            LinesList = new List<PALine>();

            OccupConfig = new PAOccupancyConfig();
            ConsumptionFunction = new ConsumptionFunction(false);

            //columns to latest config
            InitializeDataColumns();
        }

        /// <summary>
        /// Creates a new form on every call and stores it, so DisableRtuPortB later acts on the
        /// latest one.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalPA();
            return _myForm;
        }

        /// <summary>
        /// Infomration to latest column list
        /// </summary>
        /// <returns></returns>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            // The column order matches the _COL_ constants 0 to 4. Grid cell positions therefore
            // line up with CheckAllowedValue, CheckThisExcelRow and ExtractObjectInfoFromRow.
            List<DataGridViewColumn> res = new List<DataGridViewColumn>();
            res.Add(ch_index);
            res.Add(ch_unit);
            res.Add(ch_iu);
            res.Add(ch_ou);
            res.Add(ch_line);
            return res;
        }

        /// <summary>
        /// Initialize protocol template columns
        /// </summary>
        public void InitializeDataColumns()
        {
            //Text template
            DataGridViewCell ctb = new DataGridViewTextBoxCell();

            //_index - HIDDEN
            ch_index = new DataGridViewColumn();
            // All five columns share the single ctb instance as their CellTemplate. The index
            // column is hidden, read-only and typed UInt32, so it can still sort numerically while
            // the user never sees or edits it.
            this.ch_index.Name = Resources.ch_index;
            this.ch_index.ReadOnly = true;
            this.ch_index.Width = 55;
            this.ch_index.ValueType = typeof(UInt32);
            this.ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_index.Visible = false;
            this.ch_index.CellTemplate = ctb;
            this.ch_index.ToolTipText = Resources.ch_index_tooltip;

            //_unit - OU
            ch_unit = new DataGridViewColumn();
            this.ch_unit.Name = Resources.ch_unit;
            this.ch_unit.Width = 95;
            this.ch_unit.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_unit.Visible = true;
            this.ch_unit.CellTemplate = ctb;
            this.ch_unit.ToolTipText = Resources.ch_unit_tooltip;

            //Indoor Unit
            ch_iu = new DataGridViewColumn();
            this.ch_iu.Name = Resources.ch_iu;
            this.ch_iu.Width = 95;
            this.ch_iu.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_iu.Visible = true;
            this.ch_iu.CellTemplate = ctb;
            this.ch_iu.ToolTipText = Resources.ch_iu_tooltip;

            //Outdoor Unit
            ch_ou = new DataGridViewColumn();
            this.ch_ou.Name = Resources.ch_ou;
            this.ch_ou.Width = 95;
            this.ch_ou.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_ou.Visible = true;
            this.ch_ou.CellTemplate = ctb;
            this.ch_ou.ToolTipText = Resources.ch_ou_tooltip;

            //Line
            ch_line = new DataGridViewColumn();
            this.ch_line.Name = Resources.ch_line;
            this.ch_line.Width = 95;
            this.ch_line.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_line.Visible = true;
            this.ch_line.CellTemplate = ctb;
            this.ch_line.ToolTipText = Resources.ch_line_tooltip;
        }

        /// <summary>
        /// Row/signal check
        /// </summary>
        /// <param name="tempRow">Signal row info</param>
        /// <param name="errorMessage">Error message</param>
        /// <returns></returns>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            // The row must carry the five protocol columns plus the spec and signal index columns,
            // 7 cells with the default ColumnsCount. Any other count fails with an empty message.
            if (tempRow.Cells.Count != this.ColumnsCount + 2)
            {
                return RowValidation.ERROR;
            } else
            {
                for (int i = 0; i < this.ColumnsCount; i++)
                {
                    // Only columns 0 to 4 are format-checked. CheckAllowedValue hands back the
                    // failure level, which is ERROR_FORMAT for bad IU, OU or line text.
                    string value = tempRow.Cells[i].Value.ToString();
                    if (!CheckAllowedValue(i, -1, value, out errorMessage, out RowValidation valError))
                    {
                        return valError;
                    }
                }
                // An imported row may only describe a signal that already exists in PaObjects. It
                // matches when unit, line, OU, signal and spec index are all equal; otherwise the
                // row is rejected with the no-signal message.
                PAObject newObject = new PAObject(tempRow);
                if (!PaObjects.Any(x => x.UnitID == newObject.UnitID && x.LineIndex == newObject.LineIndex &&
                                        x.OuID == newObject.OuID && x.SignalIndex == newObject.SignalIndex &&
                                        x.SignalSpecIndex == newObject.SignalSpecIndex))
                {
                    errorMessage = Properties.Resources.error_noObjectsSignal;
                    return RowValidation.ERROR;
                }
            }
            return RowValidation.OK;
        }

        /// <summary>
        /// XBL structure
        /// </summary>
        /// <param name="externalNode">External XBL node resulting</param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // The children are added in a fixed order: the lines node, then the occupancy
                // node, then the temperature-mode flag. The flag is written only in Fahrenheit
                // mode, as one byte of 1, so Celsius is signalled by its absence.
                externalNode = new XblNode((uint)ApplicationDataTags.EXTERNAL_CONFIG, JalvirixBinaryOps.COLLECTION, null, true);
                externalNode.Items.Add(CreateLinesXBLNode());
                externalNode.Items.Add(CreateOccConfigXBLNode());
                if(this.TemperatureMode == PATemperatureMode.FAHRENHEIT)
                {
                    XblNode node = new XblNode((uint)ExtPATags.TemperatureMode, JalvirixBinaryOps.BOOL, new byte[] { 1 }, false);
                    externalNode.Items.Add(node);
                }
                return true;
            } catch (Exception ex)
            {
                // Any exception while building, for example from an unassigned EnabledPAObjects,
                // is logged here. The caller gets false, a null node and a resource message
                // instead of the exception.
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Creates the occupancy config XBL node.
        /// </summary>
        /// <returns></returns>
        private XblElement CreateOccConfigXBLNode()
        {
            XblNode occNode = new XblNode((uint)ExtPATags.OccCfg, JalvirixBinaryOps.COLLECTION, null, true);
            float occCool = this.OccupConfig.Occ_coolSetpoint;
            float occHeat = this.OccupConfig.Occ_heatSetpoint;
            float unOccCool = this.OccupConfig.Unocc_coolSetpoint;
            float unOccHeat = this.OccupConfig.Unocc_heatSetpoint;

            // The setpoints are converted before encoding, so the XBL floats are Celsius whatever
            // mode the user edits in.
            if(this.TemperatureMode == PATemperatureMode.FAHRENHEIT)
            {
                occCool = (float)JalvirixPA.ConvertFahrenheitToCelsius(occCool);
                occHeat = (float)JalvirixPA.ConvertFahrenheitToCelsius(occHeat);
                unOccCool = (float)JalvirixPA.ConvertFahrenheitToCelsius(unOccCool);
                unOccHeat = (float)JalvirixPA.ConvertFahrenheitToCelsius(unOccHeat);
            }

            //Occ Cool Setpoint
            byte[] data = BitConverter.GetBytes(occCool);
            // BitConverter emits host byte order, and reversing it gives big-endian on a
            // little-endian host. The same reversal is applied to each of the four setpoints.
            Array.Reverse(data);
            XblNode aux = new XblNode((uint)ExtOccCfgTags.OccCoolSetp, JalvirixBinaryOps.FLOAT, data, false);
            occNode.Items.Add(aux);

            //Occ Heat Setpoint
            data = BitConverter.GetBytes(occHeat);
            Array.Reverse(data);
            aux = new XblNode((uint)ExtOccCfgTags.OccHeatSetp, JalvirixBinaryOps.FLOAT, data, false);
            occNode.Items.Add(aux);

            //NonOcc Cool Setpoint
            data = BitConverter.GetBytes(unOccCool);
            Array.Reverse(data);
            aux = new XblNode((uint)ExtOccCfgTags.UnOccCoolSetp, JalvirixBinaryOps.FLOAT, data, false);
            occNode.Items.Add(aux);

            //NonOcc Heat Setpoint
            data = BitConverter.GetBytes(unOccHeat);
            Array.Reverse(data);
            aux = new XblNode((uint)ExtOccCfgTags.UnOccHeatSetp, JalvirixBinaryOps.FLOAT, data, false);
            occNode.Items.Add(aux);

            //Contact check
            XblNode auxUInt = new XblNode((uint)ExtOccCfgTags.ContCheck, JalvirixBinaryOps.BOOL, BitConverter.GetBytes(this.OccupConfig.ContCheck), false);
            occNode.Items.Add(auxUInt);

            //Standby in Unoccupied
            auxUInt = new XblNode((uint)ExtOccCfgTags.StandbyUnoc, JalvirixBinaryOps.BOOL, BitConverter.GetBytes(this.OccupConfig.StandbyUnoc), false);
            occNode.Items.Add(auxUInt);

            //Force startup
            auxUInt = new XblNode((uint)ExtOccCfgTags.ForceStartup, JalvirixBinaryOps.BOOL, BitConverter.GetBytes(this.OccupConfig.ForceStartup), false);
            occNode.Items.Add(auxUInt);

            //external ID's of objects connected to Occupancy
            XblNode externalIDsNode = CreateOccupancyExternalIDsXBLNode();
            if (externalIDsNode != null)
            {
                occNode.Items.Add(externalIDsNode);
            }


            //Conversions enabled to Occupancy (this is a very special case, but we need to add it)
            XblNode conversionsNode = CreateOccupancyConversionsXBLNode();
            if (conversionsNode != null)
            {
                occNode.Items.Add(conversionsNode);
            }
            return occNode;
        }

        /// <summary>
        /// For PA objects connected to Occupancy, creates a node in external xbl node data
        /// </summary>
        /// <returns></returns>
        private XblNode CreateOccupancyExternalIDsXBLNode()
        {
            //we only need the ones with line=-1
            List<PAObject> externalObjs = EnabledPAObjects.Where(x => x.LineIndex == -1 && x.IsStatus).ToList();
            // Objects with LineIndex -1 belong to no line, and only the status ones are listed.
            // Sorting by signal index makes the child order follow signal order.
            externalObjs = externalObjs.OrderBy(x => x.SignalIndex).ToList();
            if (externalObjs.Count == 0)
            {
                return null;
            }
            //Lets create 
            XblNode occupExternalIdsNode = new XblNode((uint)ExtOccCfgTags.ExtIDs, JalvirixBinaryOps.COLLECTION, null, true);
            for (int i = 0; i < externalObjs.Count; i++)
            {
                // The external ID is encoded together with its link-table flag, so a link-table
                // index and a direct ID produce different bytes.
                byte[] aux = JalvirixBinaryOps.GetExternalIdBytes(externalObjs[i].ExternalID, externalObjs[i].UseLinkTable);
                // Each child is tagged with the number GetSignalNodeNumber gives for the signal.
                // The true argument is the same one the indoor-unit builders use; outdoor units
                // pass false.
                int auxSigIndex = JalvirixPA.GetSignalNodeNumber(externalObjs[i].SignalIndex, true);

                //check if node already exists as all node of same signal have same pa signal index
                bool alreadyCreatedNode = false;
                // Several objects can share a signal index, for example with different spec
                // indexes. Only the first one in sorted order gets a node, and the later ones add
                // nothing.
                foreach(var item in occupExternalIdsNode.Items)
                {
                    if(((XblNode)item).tagId == auxSigIndex)
                    {
                        alreadyCreatedNode = true;
                        break;
                    }
                }
                if (!alreadyCreatedNode)
                {
                    // The child length is the byte count of the encoded ID. After each pass, the
                    // parent's length and data are recalculated so the collection stays consistent
                    // as children are added one by one.
                    XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)aux.Length, aux, false);
                    occupExternalIdsNode.Items.Add(auxIDNode);
                }
                
                //update nodelength cause of the order we add things
                XBLParser.UpdateNodeLenghtAndData(ref occupExternalIdsNode);
            }
            if (occupExternalIdsNode.Items.Count == 0)
                return null;

            return occupExternalIdsNode;
        }

        /// <summary>
        /// For PA objects connected to Occupancy, creates a node in external xbl node data
        /// </summary>
        /// <returns></returns>
        private XblNode CreateOccupancyConversionsXBLNode()
        {
            //we only need the ones with line=-1
            List<PAObject> externalObjs = EnabledPAObjects.Where(x => x.LineIndex == -1 && x.IsStatus).ToList();
            // The same selection and ordering as the external-ID node, so both nodes list the same
            // signals in the same order.
            externalObjs = externalObjs.OrderBy(x => x.SignalIndex).ToList();
            if (externalObjs.Count == 0)
            {
                return null;
            }
            //Lets create 
            XblNode occupConversionsNode = new XblNode((uint)ExtOccCfgTags.Conversions, JalvirixBinaryOps.COLLECTION, null, true);
            for (int i = 0; i < externalObjs.Count; i++)
            {
                // 255 is the ConversionID that CreateConversionsTable and CreatePAObject give to
                // objects without filters or operations, so those objects get no entry.
                if(externalObjs[i].ConversionID != 255)
                {
                    // Only the first byte of the value is stored, which on a little-endian host is
                    // the low byte; for example, a ConversionID of 3 gives {0x03}.
                    byte[] conversionIndex = new byte[1] { System.BitConverter.GetBytes(externalObjs[i].ConversionID)[0] };
                    int auxSigIndex = JalvirixPA.GetSignalNodeNumber(externalObjs[i].SignalIndex, true);

                    //check if node already exists as all node of same signal have same pa signal index
                    bool alreadyCreatedNode = false;
                    foreach (var item in occupConversionsNode.Items)
                    {
                        if (((XblNode)item).tagId == auxSigIndex)
                        {
                            alreadyCreatedNode = true;
                            break;
                        }
                    }
                    if (!alreadyCreatedNode)
                    {
                        XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)conversionIndex.Length, conversionIndex, false);
                        occupConversionsNode.Items.Add(auxIDNode);
                    }

                    //update nodelength cause of the order we add things
                    XBLParser.UpdateNodeLenghtAndData(ref occupConversionsNode);
                }
            }
            // Unlike the external-ID node, this one can end up empty when every object has
            // ConversionID 255, and null is returned then so the caller omits it.
            if (occupConversionsNode.Items.Count == 0)
                return null;

            return occupConversionsNode;
        }

        /// <summary>
        /// Create the Lines XBL Node
        /// </summary>
        /// <returns></returns>
        private XblElement CreateLinesXBLNode()
        {
            XblNode linesNode = new XblNode((uint)ExtPATags.Lines, JalvirixBinaryOps.COLLECTION, null, true);
            //take only the line in which a unit is enabled
            List<PALine> actualLines = LinesList.Where(x => x.EnabledUnitList.Any(o => o.Enabled) || x.EnabledOuUnits.Count > 0).ToList();
            XblArray newArr = new XblArray((uint)ExtPATags.idLine, JalvirixBinaryOps.COLLECTION, null, true, actualLines.Count);
            for (int lineIndex = 0; lineIndex < actualLines.Count; lineIndex++)
            {
                newArr.Items[lineIndex] = new List<XblElement>();
                // The gateway address node is left out when the helper returns null for this line.
                byte[] gwaddress = JalvirixPA.GetGWAddressByte(actualLines[lineIndex].GatewayLine);
                if (gwaddress != null)
                {
                    XblNode gwNode = new XblNode((uint)ExtLineTags.GWAddress, JalvirixBinaryOps.INT_16, gwaddress, false);
                    newArr.Items[lineIndex].Add(gwNode);
                }
                //Outdoor Units
                XblNode ouNode = CreateOUnitsXBLNode(actualLines[lineIndex]);
                // Outdoor units come before indoor units in each line item. After both are added,
                // the array's length fields are recalculated for this item.
                if (ouNode != null)
                {
                    newArr.Items[lineIndex].Add(ouNode);
                }
                //Indoor units
                XblNode iuNode = CreateIUnitsXBLNode(actualLines[lineIndex]);
                if (iuNode != null)
                {
                    newArr.Items[lineIndex].Add(iuNode);
                }

                //update arrayLenght in last Array items positions
                XBLParser.UpdateArrayLenghtAndData(ref newArr, lineIndex);
                
            }
            linesNode.Items.Add(newArr);
            return linesNode;
        }

        /// <summary>
        /// Create the IndoorUnits XBLNode
        /// </summary>
        /// <returns></returns>
        private XblNode CreateIUnitsXBLNode(PALine paLine)
        {

            XblNode newNode = new XblNode((uint)ExtLineTags.IUUnits, JalvirixBinaryOps.COLLECTION, null, true);
            // The array holds one item per enabled indoor unit, in EnabledUnitList order. That
            // position is the relative index that value lines use.
            XblArray newArr = new XblArray((uint)ExtLineIUCfgTags.IUUnitsCfgCol, JalvirixBinaryOps.COLLECTION, null, true, paLine.EnabledUnitList.Count);
            for (int iniIU = 0; iniIU < paLine.EnabledUnitList.Count; iniIU++)
            {
                newArr.Items[iniIU] = new List<XblElement>();
                //IU type                
                byte[] type = new byte[1] { System.BitConverter.GetBytes((int)paLine.EnabledUnitList[iniIU].Type)[0] };
                // The type enum is cast to int and only its first byte is kept.
                XblNode typeElem = new XblNode((uint)ExtIUUnitCfgTags.type, JalvirixBinaryOps.BYTE, type, false);
                newArr.Items[iniIU].Add(typeElem);

                //Outdoor unit number
                int ouIndex = paLine.EnabledOuUnits.FindIndex(x => x.Address == paLine.EnabledUnitList[iniIU].OutdoorUnit);
                // The outdoor field stores the position of the unit's OU address in
                // EnabledOuUnits, not the address itself. MountUnitsArray adds an OU for every
                // enabled unit whose OutdoorUnit isn't -1, so a miss happens only for -1. In that
                // case FindIndex gives -1 and the byte becomes 0xFF.
                byte[] outdoor = new byte[1] { System.BitConverter.GetBytes(ouIndex)[0] };
                XblNode outdoorElem = new XblNode((uint)ExtIUUnitCfgTags.outdoor, JalvirixBinaryOps.BYTE, outdoor, false);
                newArr.Items[iniIU].Add(outdoorElem);

                //IU and OU index
                XblNode portsNode = new XblNode((uint)ExtIUUnitCfgTags.indoor, JalvirixBinaryOps.INT_16, JalvirixPA.ConvertIUOUIndexesToRaw(paLine.EnabledUnitList[iniIU].IndoorUnit, paLine.EnabledUnitList[iniIU].OutdoorUnit), false);
                // ConvertIUOUIndexesToRaw packs the indoor and outdoor addresses together into the
                // INT_16 payload.
                newArr.Items[iniIU].Add(portsNode);

                //Reserved -default value                
                XblNode reservedElem = new XblNode((uint)ExtIUUnitCfgTags.reservedByte, JalvirixBinaryOps.BYTE, new byte[1], false);
                // The reserved byte is always zero, because new byte[1] is zero-filled.
                newArr.Items[iniIU].Add(reservedElem);

                // The external-ID and conversion children are optional; each builder returns null
                // when it has nothing to write.
                XblNode eidsNode = CreateIUExternalIDsXBLNode(paLine.Index, iniIU, paLine.EnabledUnitList);
                if (eidsNode != null)
                {
                    newArr.Items[iniIU].Add(eidsNode);
                }
                //Conversions
                XblNode conversionsNode = CreateIUConversionsXBLNode(paLine.Index, iniIU, paLine.EnabledUnitList);
                if (conversionsNode != null)
                {
                    newArr.Items[iniIU].Add(conversionsNode);
                }
                //update arrayLenght in last Array items positions
                XBLParser.UpdateArrayLenghtAndData(ref newArr, iniIU);
            }
            newNode.Items.Add(newArr);
            return newNode;
        }

        /// <summary>
        /// Create the conversions table for enabled objects
        /// </summary>
        /// <param name="mFilters"></param>
        /// <param name="mOperations"></param>
        /// <param name="activeConversions"></param>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            // Each enabled object gets a conversion list index from JalvirixConversion, or 255
            // when it has neither filters nor operations. The list item is replaced by a modified
            // copy rather than edited in place. This must run before the XBL builders read
            // ConversionID.
            for (int i = 0; i < EnabledPAObjects.Count; i++)
            {
                int conversionIndex = 255;
                if (EnabledPAObjects[i].FilterIDs.Count > 0 || EnabledPAObjects[i].OperationIDs.Count > 0)
                {
                    conversionIndex = JalvirixConversion.CreateConversionList(EnabledPAObjects[i].FilterIDs, EnabledPAObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                PAObject auxObj = new PAObject(EnabledPAObjects[i]);
                auxObj.ConversionID = (short)conversionIndex;
                EnabledPAObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Links the energy meters of the extra binary inputs to the assigned outdoor units
        /// </summary>
        /// <param name="mLinkTable">Link table</param>
        /// <param name="mExtraBI">Extra binary inputs</param>
        /// <returns></returns>
        internal LinkTable InitializeExtraBIStructure(LinkTable mLinkTable, ref ExternalBinaryInputs mExtraBI)
        {
            // Assignments link meter indexes to a line and an outdoor unit address, and one meter
            // may have several of them.
            List<MeterAssignment> assignments = ConsumptionFunction.Assignments;
            // meterIdx counts every meter in EnabledEnergyMeterList, disabled ones included, so
            // the count stays aligned with the positions that MeterAssignment.MeterIndex refers
            // to.
            int meterIdx = 0;
            foreach (EnergyMeter meter in mExtraBI.EnabledEnergyMeterList)
            {
                if (meter.Enabled)
                {
                    List<MeterAssignment> specificAssignments = assignments.Where(x => x.MeterIndex == meterIdx).ToList();
                    // With exactly one assignment, the meter points directly at that outdoor
                    // unit's external ID and gets no conversion (255). With no assignment, the
                    // meter is left untouched.
                    if (specificAssignments.Count == 1)
                    {
                        // The assignment stores the OU address, but the external ID needs the OU's
                        // position in the line's EnabledOuUnits, so MountUnitsArray must have run
                        // first.
                        int ouIndex = LinesList[specificAssignments[0].Line].EnabledOuUnits.FindIndex(x => x.Address == specificAssignments[0].OUIndex);
                        meter.ExternalID = JalvirixPA.ConstructPAOUExternalID(specificAssignments[0].Line, ouIndex, 8);
                        meter.ConversionID = 255;
                    }
                    else if (specificAssignments.Count > 1)
                    {
                        // With several assignments, the meter fans out through link table items.
                        // The ID of the first item created becomes the meter's ExternalID, and the
                        // later items are created with their last argument set to true.
                        meter.UseLinkTables = true;
                        for (int i = 0; i < specificAssignments.Count; i++)
                        {
                            int ouIndex = LinesList[specificAssignments[i].Line].EnabledOuUnits.FindIndex(x => x.Address == specificAssignments[i].OUIndex);
                            int externalId = JalvirixPA.ConstructPAOUExternalID(specificAssignments[i].Line, ouIndex, 8);
                            if (i == 0)
                            {
                                meter.ExternalID = mLinkTable.CreateNewLinkItem(1, externalId, 255, false);
                            }
                            else if (i == specificAssignments.Count)
                            {
                                mLinkTable.CreateNewLinkItem(1, externalId, 255, false);
                            }
                            else
                            {
                                mLinkTable.CreateNewLinkItem(1, externalId, 255, true);
                            }
                        }
                    }
                }
                meterIdx++;
            }
            return mLinkTable;
        }

        /// <summary>
        /// Links the modbus meter objects to the assigned outdoor units
        /// </summary>
        /// <param name="mLinkTable">Link table</param>
        /// <param name="mExtraMBM">Extra modbus master</param>
        /// <param name="conversionIndex">Conversion for kWh meters</param>
        /// <returns></returns>
        internal LinkTable InitializeExtraMBMStructure(LinkTable mLinkTable, ref ExternalMbm mExtraMBM, int conversionIndex = -1)
        {
            // The four enabled lists are recreated before PopulateMBMArrays, so entries from an
            // earlier call don't remain.
            mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<MbmObject>();
            ConsumptionFunction.PopulateMBMArrays(mExtraMBM);
            List<MeterAssignment> assignments = ConsumptionFunction.Assignments;
            foreach (MbmObject mbmObj in mExtraMBM.MbmObjects)
            {
                // Finds which consumption meter this object belongs to. Its assignments decide
                // whether the object gets a direct ID, a link table chain, or nothing.
                int meterIndex = ConsumptionFunction.GetMeterIndexOfObject(mbmObj, mExtraMBM.TcpNodes);
                List<MeterAssignment> specificAssignments = assignments.Where(x => x.MeterIndex == meterIndex).ToList();
                if (specificAssignments.Count == 1)
                {
                    int ouIndex = LinesList[specificAssignments[0].Line].EnabledOuUnits.FindIndex(x => x.Address == specificAssignments[0].OUIndex);
                    mbmObj.ExternalID = JalvirixPA.ConstructPAOUExternalID(specificAssignments[0].Line, ouIndex, 7);
                    // kWh meters get an inverted operation using conversionIndex when one is
                    // supplied; -1 means no conversion is added.
                    if (ConsumptionFunction.Meters[meterIndex].MbUnits == MeterUnits.KWH && conversionIndex != -1)
                    {
                        ConversionId arange = new ConversionId();
                        arange.ConversionIndex = (short)conversionIndex;
                        arange.IsInverted = true;
                        mbmObj.OperationIDs.Add(arange);
                    }
                }
                else if (specificAssignments.Count > 1)
                {
                    mbmObj.UseLinkTables = true;
                    for (int i = 0; i < specificAssignments.Count; i++)
                    {
                        int ouIndex = LinesList[specificAssignments[i].Line].EnabledOuUnits.FindIndex(x => x.Address == specificAssignments[i].OUIndex);
                        int externalId = JalvirixPA.ConstructPAOUExternalID(specificAssignments[i].Line, ouIndex, 7);
                        // In the link-table case, the conversion is put on each link item instead
                        // of on the object. It is 255 when the meter isn't kWh or no conversion
                        // was supplied.
                        int linkConversion = 255;
                        if (ConsumptionFunction.Meters[meterIndex].MbUnits == MeterUnits.KWH && conversionIndex != -1)
                        {
                            linkConversion = conversionIndex;
                        }
                        if (i == 0)
                        {
                            mbmObj.ExternalID = mLinkTable.CreateNewLinkItem(1, externalId, linkConversion, false);
                        }
                        else if (i == specificAssignments.Count)
                        {
                            mLinkTable.CreateNewLinkItem(1, externalId, linkConversion, false);
                        }
                        else
                        {
                            mLinkTable.CreateNewLinkItem(1, externalId, linkConversion, true);
                        }
                    }
                }
                // Every object is added to the enabled list, including objects with no assignment,
                // which keep their existing IDs.
                mExtraMBM.EnabledMbmObjects.Add(mbmObj);
            }
            // The device list is built and the array sorted only after all objects are added, so
            // both see the complete list.
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
            return mLinkTable;
        }

        /// <summary>
        /// Check objects, lines and units against license after XBL actions
        /// </summary>
        /// <param name="messageError">Error message</param>
        /// <returns></returns>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            // The three limits are compared as they are, with no exception for -1, so they must
            // hold the license values.
            if (EnabledPAObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of PA objects exceeded";
                return false;
            }
            if (LinesList.Count > MaxLines)
            {
                messageError = "Maximum number of PA Lines exceeded";
                return false;
            }
            // Units are counted per line from the enabled list, so MountUnitsArray must have
            // rebuilt it.
            foreach (PALine line in LinesList)
            {
                if (line.EnabledUnitList.Count > MaxUnits)
                {
                    messageError = "Maximum number of PA Units exceeded";
                    return false;
                }
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Create the OutdoorUnits XBLNode
        /// </summary>
        /// <returns></returns>
        private XblNode CreateOUnitsXBLNode(PALine paLine)
        {
            XblNode newNode = new XblNode((uint)ExtLineTags.OUUnits, JalvirixBinaryOps.COLLECTION, null, true);
            // The array has one item per enabled OU, in EnabledOuUnits order, which is the index
            // that the indoor unit's outdoor byte refers to.
            XblArray newArr = new XblArray(_OU_UNITS_ARRAY_TAG, JalvirixBinaryOps.COLLECTION, null, true, paLine.EnabledOuUnits.Count);
            for (int iniOU = 0; iniOU < paLine.EnabledOuUnits.Count; iniOU++)
            {
                newArr.Items[iniOU] = new List<XblElement>();
                //OU address
                XblNode addressElem = new XblNode((uint)ExtLineOUCfgTags.Address, JalvirixBinaryOps.BYTE, JalvirixPA.GetOUXBLAddress(paLine.EnabledOuUnits[iniOU].Address), false);
                // The address is converted by GetOUXBLAddress before it is written.
                newArr.Items[iniOU].Add(addressElem);

                XblNode eidsNode = CreateOUExternalIDsXBLNode(paLine.Index, iniOU, paLine.EnabledOuUnits);
                if (eidsNode != null)
                {
                    newArr.Items[iniOU].Add(eidsNode);
                }
                //Conversions
                XblNode conversionsNode = CreateOUConversionsXBLNode(paLine.Index, iniOU, paLine.EnabledOuUnits);
                if (conversionsNode != null)
                {
                    newArr.Items[iniOU].Add(conversionsNode);
                }
                //Meter index
                if (ConsumptionFunction.Enabled && paLine.EnabledOuUnits[iniOU].MeterIndex != -1)
                {
                    // The meter byte is written only when consumption is enabled and the OU has a
                    // meter index other than -1. Like the conversion bytes, it keeps only the
                    // first byte of the int.
                    byte[] meter = new byte[1] { System.BitConverter.GetBytes(paLine.EnabledOuUnits[iniOU].MeterIndex)[0] };
                    XblNode meterElem = new XblNode(_OU_METER_INDEX_TAG, JalvirixBinaryOps.BYTE, meter, false);
                    newArr.Items[iniOU].Add(meterElem);
                }
                //update arrayLenght in last Array items positions
                XBLParser.UpdateArrayLenghtAndData(ref newArr, iniOU);
            }
            newNode.Items.Add(newArr);
            return newNode;
        }

        /// <summary>
        /// Save IU conversions
        /// </summary>
        /// <param name="lineIdx"></param>
        /// <param name="unitIdx"></param>
        /// <param name="_enabledUnitList"></param>
        /// <returns></returns>
        private XblNode CreateIUConversionsXBLNode(int lineIdx, int unitIdx, List<PAUnit> _enabledUnitList)
        {
            // Selects the status objects whose UnitID equals this unit's global Index, sorted by
            // signal index.
            List<PAObject> statusConnectedSig = EnabledPAObjects.Where(x => x.UnitID == _enabledUnitList[unitIdx].Index && x.IsStatus).ToList();
            statusConnectedSig = statusConnectedSig.OrderBy(x => x.SignalIndex).ToList();

            //check if we save conversions            
            XblNode conversionsNode = new XblNode((uint)ExtLineIUCfgTags.UnitConversion, JalvirixBinaryOps.COLLECTION, null, true);
            // Each child is tagged with the indoor signal number and carries one byte, the
            // conversion list index. Objects with 255 are skipped, and when a signal appears twice
            // the first object's value wins.
            for (int i = 0; i < statusConnectedSig.Count; i++)
            {
                if (statusConnectedSig[i].ConversionID != 255)
                {
                    //range reference
                    byte[] conversionIndex = new byte[1] { System.BitConverter.GetBytes(statusConnectedSig[i].ConversionID)[0] };
                    int auxSigIndex = JalvirixPA.GetSignalNodeNumber(statusConnectedSig[i].SignalIndex, true);

                    //check if node already exists as all node of same signal have same pa signal index
                    bool alreadyCreatedNode = false;
                    foreach (var item in conversionsNode.Items)
                    {
                        if (((XblNode)item).tagId == auxSigIndex)
                        {
                            alreadyCreatedNode = true;
                            break;
                        }
                    }
                    if (!alreadyCreatedNode)
                    {
                        XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)conversionIndex.Length, conversionIndex, false);
                        conversionsNode.Items.Add(auxIDNode);
                    }

                    //update nodelength cause of the order we add things
                    XBLParser.UpdateNodeLenghtAndData(ref conversionsNode);
                }
            }
            // Returns null when no object has a conversion, so CreateIUnitsXBLNode omits the node.
            if (conversionsNode.Items.Count == 0)
                return null;
            return conversionsNode;
        }

        /// <summary>
        /// Save OU conversions
        /// </summary>
        /// <param name="lineIdx"></param>
        /// <param name="unitIdx"></param>
        /// <param name="_enabledOUUnits"></param>
        /// <returns></returns>
        private XblNode CreateOUConversionsXBLNode(int lineIdx, int unitIdx, List<PA_OUUnit> _enabledOUUnits)
        {
            // OU objects are those on this line with UnitID -1 whose OuID equals the OU's address.
            List<PAObject> statusConnectedSig = EnabledPAObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == _enabledOUUnits[unitIdx].Address && x.IsStatus).ToList();
            statusConnectedSig = statusConnectedSig.OrderBy(x => x.SignalIndex).ToList();
            //check if we save conversions
            
            XblNode conversionsNode = new XblNode((uint)ExtLineOUCfgTags.OUCfgConversions, JalvirixBinaryOps.COLLECTION, null, true);
            for (int i = 0; i < statusConnectedSig.Count; i++)
            {
                if (statusConnectedSig[i].ConversionID != 255)
                {
                    //range reference
                    byte[] conversionIndex = new byte[1] { System.BitConverter.GetBytes(statusConnectedSig[i].ConversionID)[0] };
                    // false selects the outdoor-unit signal numbering, as opposed to the true used
                    // for indoor units.
                    int auxSigIndex = JalvirixPA.GetSignalNodeNumber(statusConnectedSig[i].SignalIndex, false);

                    //check if node already exists as all node of same signal have same pa signal index
                    bool alreadyCreatedNode = false;
                    foreach (var item in conversionsNode.Items)
                    {
                        if (((XblNode)item).tagId == auxSigIndex)
                        {
                            alreadyCreatedNode = true;
                            break;
                        }
                    }
                    if (!alreadyCreatedNode)
                    {
                        XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)conversionIndex.Length, conversionIndex, false);
                        conversionsNode.Items.Add(auxIDNode);
                    }

                    //update nodelength cause of the order we add things
                    XBLParser.UpdateNodeLenghtAndData(ref conversionsNode);
                }
            }
            if (conversionsNode.Items.Count == 0)
                return null;
            return conversionsNode;
        }

        /// <summary>
        /// Save Indoor units external id's
        /// </summary>
        /// <param name="unitIdx"></param>
        /// <param name="_enabledUnitList"></param>
        /// <returns></returns>
        private XblNode CreateIUExternalIDsXBLNode(int lineIdx, int unitIdx, List<PAUnit> _enabledUnitList)
        {
            // The unit is matched by its global Index, which is what UnitID holds, not by its
            // position in the enabled list, and also by line.
            List<PAObject> statusConnectedSig = EnabledPAObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == _enabledUnitList[unitIdx].Index && x.IsStatus).ToList();
            statusConnectedSig = statusConnectedSig.OrderBy(x => x.SignalIndex).ToList();
            // A unit without status objects gets no external-ID node.
            if (statusConnectedSig.Count == 0)
            {
                return null;
            }

            XblNode externalIDsNode = new XblNode((uint)ExtLineIUCfgTags.UnitExtIDs, JalvirixBinaryOps.COLLECTION, null, true);
            for (int i = 0; i < statusConnectedSig.Count; i++)
            {
                byte[] aux = JalvirixBinaryOps.GetExternalIdBytes(statusConnectedSig[i].ExternalID, statusConnectedSig[i].UseLinkTable);
                int auxSigIndex = JalvirixPA.GetSignalNodeNumber(statusConnectedSig[i].SignalIndex, true);

                //check if node already exists as all node of same signal have same pa signal index
                bool alreadyCreatedNode = false;
                foreach (var item in externalIDsNode.Items)
                {
                    if (((XblNode)item).tagId == auxSigIndex)
                    {
                        alreadyCreatedNode = true;
                        break;
                    }
                }
                if (!alreadyCreatedNode)
                {
                    XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)aux.Length, aux, false);
                    externalIDsNode.Items.Add(auxIDNode);
                }

                //update nodelength cause of the order we add things
                XBLParser.UpdateNodeLenghtAndData(ref externalIDsNode);
            }
            if (externalIDsNode.Items.Count == 0)
                return null;
            return externalIDsNode;
        }

        /// <summary>
        /// Save Outdoor units external id's
        /// </summary>
        /// <param name="unitIdx"></param>
        /// <param name="_enabledOUUnits"></param>
        /// <returns></returns>
        private XblNode CreateOUExternalIDsXBLNode(int lineIdx, int unitIdx, List<PA_OUUnit> _enabledOUUnits)
        {
            
            // Same rule as the conversions node: OU objects have UnitID -1 and OuID equal to the
            // address, on this line.
            List<PAObject> statusConnectedSig = EnabledPAObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == _enabledOUUnits[unitIdx].Address && x.IsStatus).ToList();
            statusConnectedSig = statusConnectedSig.OrderBy(x => x.SignalIndex).ToList();
            if (statusConnectedSig.Count == 0)
            {
                return null;
            }

            XblNode externalIDsNode = new XblNode((uint)ExtLineOUCfgTags.OUExternalIDs, JalvirixBinaryOps.COLLECTION, null, true);
            for (int i = 0; i < statusConnectedSig.Count; i++)
            {
                byte[] aux = JalvirixBinaryOps.GetExternalIdBytes(statusConnectedSig[i].ExternalID, statusConnectedSig[i].UseLinkTable);
                int auxSigIndex = JalvirixPA.GetSignalNodeNumber(statusConnectedSig[i].SignalIndex, false);

                //check if node already exists as all node of same signal have same pa signal index
                bool alreadyCreatedNode = false;
                foreach (var item in externalIDsNode.Items)
                {
                    if (((XblNode)item).tagId == auxSigIndex)
                    {
                        alreadyCreatedNode = true;
                        break;
                    }
                }
                if (!alreadyCreatedNode)
                {
                    XblNode auxIDNode = new XblNode((uint)auxSigIndex, (uint)aux.Length, aux, false);
                    externalIDsNode.Items.Add(auxIDNode);
                }

                //update nodelength cause of the order we add things
                XBLParser.UpdateNodeLenghtAndData(ref externalIDsNode);
            }
            if (externalIDsNode.Items.Count == 0)
                return null;
            return externalIDsNode;
        }

        /// <summary>
        /// Parses protocol XmlNode received
        /// They should follow in the order {"Lines", "LinesList", "OccupancyConfig", "Signals"}
        /// </summary>
        /// <param name="node"></param>
        internal void ParseProtocolXML(XmlNode node, bool forceCreationTwoLines = false)
        {
            // The Lines element must exist, because SelectSingleNode returns null otherwise and
            // reading InnerText throws. TemperatureMode is optional and defaults to 0.
            this.LinesCount = Convert.ToInt32(node.SelectSingleNode("Lines").InnerText);
            this.TemperatureMode = (PATemperatureMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TemperatureMode", "0"));
            
            XmlNode auxNode = node.SelectSingleNode("LinesList");
            this.LinesList = ParseLinesFromXML(auxNode);
            // With forceCreationTwoLines, a one-line project gets an extra line with index 1, so
            // later code that reads LinesList[1] finds one.
            if(this.LinesCount == 1 & forceCreationTwoLines)
            {
                this.LinesList.Add(new PALine(1));
                this.LinesCount = 2;
            }

            auxNode = node.SelectSingleNode("OccupancyConfig");
            // The occupancy and consumption sections each replace the object the constructor
            // created.
            this.OccupConfig = new PAOccupancyConfig(auxNode);

            auxNode = node.SelectSingleNode("ConsumptionFunction");
            this.ConsumptionFunction = new ConsumptionFunction(auxNode, false);
            
            auxNode = node.SelectSingleNode("Signals");
            // Signals are appended to whatever PaObjects already holds, since nothing here clears
            // the list.
            ParsePAObjectsFromXML(auxNode);

        }

        private void ParsePAObjectsFromXML(XmlNode auxNode)
        {
            // A missing Signals element just leaves PaObjects as it was.
            if (auxNode == null)
                return;

            foreach (XmlNode tempNode in auxNode.SelectNodes("Signal"))
            {
                this.PaObjects.Add(new PAObject(tempNode));
            }
        }

        /// <summary>
        /// Reorder configs index
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            // Sets ConfigID and ExternalID to the list position; for example, after a removal,
            // objects at 0, 1 and 3 become 0, 1 and 2. GetSortedObject and
            // CreateExternalAskValueLine index PaObjects by ID and rely on this.
            for(int i = 0; i < PaObjects.Count; i++)
            {
                PAObject auxObj = new PAObject(PaObjects[i]);
                auxObj.ConfigID = (short)i;
                auxObj.ExternalID = (short)i;
                this.PaObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Parses Lines when read from xml file
        /// </summary>
        /// <param name="auxNode"></param>
        private List<PALine> ParseLinesFromXML(XmlNode auxNode)
        {
            List<PALine> tempList = new List<PALine>();
            // Creates one PALine per Line child. A missing LinesList element gives a null node,
            // and this call then throws.
            foreach (XmlNode tempNode in auxNode.SelectNodes("Line"))
            {
                tempList.Add(new PALine(tempNode));
            }
            return tempList;
        }

        /// <summary>
        /// Creates the new filtered array from the whole internal array
        /// </summary>
        internal void MountUnitsArray()
        {
            // Generate enabled unit list from Unit List in IUConfig
            foreach (PALine line in LinesList)
            {
                // Both enabled lists are replaced rather than appended to, so this can be rerun
                // after edits. It must run before the XBL builders, the meter linking and the
                // value lines, which all read these lists.
                line.EnabledUnitList = new List<PAUnit>();
                line.EnabledOuUnits = new List<PA_OUUnit>();
                foreach (PAUnit unit in line.UnitsList)
                {
                    if (unit.Enabled)
                    {
                        line.EnabledUnitList.Add(unit);
                    }
                }
                //enable units to add also to external
                foreach (PAUnit unit in line.UnitsList)
                {
                    // Outdoor units are not configured separately. One is created for each
                    // distinct OutdoorUnit address among enabled units, in order of first
                    // appearance. For example, enabled units on OU 2, 0 and 2 give EnabledOuUnits
                    // [2, 0], so OU position 0 means address 2.
                    if (unit.Enabled && unit.OutdoorUnit != -1 && line.EnabledOuUnits.FindIndex(x => x.Address == unit.OutdoorUnit) == -1)
                    {
                        PA_OUUnit ou = new PA_OUUnit();
                        ou.Address = unit.OutdoorUnit;
                        // Each new OU takes its meter index from the consumption assignments for
                        // this line.
                        ou.UpdateMeterIndex(ConsumptionFunction, line.Index);
                        line.EnabledOuUnits.Add(ou);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the protocol configuration into the XML node
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {            
            // Elements are written in the order ParseProtocolXML reads them. Each line, the
            // occupancy config, the consumption function and every object in PaObjects writes its
            // own XML.
            XmlElement auxNode = xDoc.CreateElement("Lines");
            auxNode.InnerText = this.LinesCount.ToString();
            node.AppendChild(auxNode);
            
            auxNode = xDoc.CreateElement("TemperatureMode");
            auxNode.InnerText = ((int)this.TemperatureMode).ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("LinesList");
            foreach (PALine line in LinesList)
            {
                auxNode.AppendChild(line.ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = OccupConfig.ToXML(xDoc);
            node.AppendChild(auxNode);

            auxNode = ConsumptionFunction.ToXML(xDoc);
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Signals");
            foreach (PAObject pa in PaObjects)
            {
                auxNode.AppendChild(pa.ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            return node;

        }

        /// <summary>
        /// Create PAObject
        /// </summary>
        public void CreatePAObject(int idxConfig, int idxExternal, int lineIdx, int unitIndex, int ouIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex,
            int conversionID = -1, bool conversionInverted = false)
        {
            // Shorthand for objects whose control flag is simply the opposite of their status
            // flag.
            CreatePAObject(idxConfig, idxExternal, lineIdx, unitIndex, ouIndex, isVirtual, isFixed, isStatus, !isStatus, signalIndex, signalSpecIndex, conversionID, conversionInverted);
        }

        /// <summary>
        /// Create PAObject
        /// </summary>
        public void CreatePAObject(int idxConfig, int idxExternal, int lineIdx, int unitIndex, int ouIndex, bool isVirtual, bool isFixed, bool isStatus, bool isControl, int signalIndex, int signalSpecIndex,
            int conversionID = -1, bool conversionInverted = false)
        {
            PAObject newObj = new PAObject();
            newObj.ConfigID = (short)idxConfig;
            newObj.ExternalID = (short)idxExternal;
            newObj.UnitID = unitIndex;
            newObj.LineIndex = lineIdx;
            newObj.OuID = ouIndex;
            newObj.FilterIDs = new List<ConversionId>();
            newObj.OperationIDs = new List<ConversionId>();
            // An optional operation conversion is attached here when conversionID isn't -1.
            // ConversionID itself starts at 255 until CreateConversionsTable assigns the real list
            // index.
            if (conversionID != -1)
            {
                ConversionId arange = new ConversionId();
                arange.ConversionIndex = (short)conversionID;
                arange.IsInverted = conversionInverted;
                newObj.OperationIDs.Add(arange);
            }

            newObj.ConversionID = 255;
            newObj.IsVirtual = isVirtual;
            newObj.IsFixed = isFixed;
            newObj.IsStatus = isStatus;
            newObj.IsControl = isControl;
            newObj.SignalIndex = signalIndex;
            newObj.SignalSpecIndex = signalSpecIndex;

            // The object is appended at the end without renumbering the others, so its ConfigID
            // should match its position if ID lookups are to find it.
            this.PaObjects.Add(newObj);

        }

        /// <summary>
        /// Update conversion indexes to fit changes on conversion list
        /// </summary>
        /// <param name="mFilters"></param>
        /// <param name="mOperations"></param>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < this.PaObjects.Count; i++)
            {
                PAObject newObj = new PAObject(this.PaObjects[i]);
                // The loop walks backwards so RemoveAt doesn't shift items not yet checked.
                // References past the end of the new list are dropped: with 3 filters, indexes 0
                // to 2 stay and 3 goes. With no filters, Count - 1 is -1 and every filter
                // reference is removed.
                for (int j = newObj.FilterIDs.Count; j > 0; j--)
                {
                    if (newObj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        newObj.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = newObj.OperationIDs.Count; j > 0; j--)
                {
                    if (newObj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        newObj.OperationIDs.RemoveAt(j - 1);
                    }
                }
                this.PaObjects[i] = newObj;
            }
        }

        /// <summary>
        /// Create DataGridViewRow from PAObject
        /// </summary>
        /// <param name="row">Datagridviewrow to fill</param>
        /// <param name="i"></param>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            // i is a position in PaObjects, not in EnabledPAObjects.
            this.PaObjects[i].GenerateRow(row, this.LinesList);
        }

        /// <summary>
        /// Row check when values are changed on grid; no checks are needed for this protocol
        /// </summary>
        /// <param name="dataGridViewRow">Row to check</param>
        /// <param name="indexChanged">Changed column</param>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // Returns the row unchanged and leaves isCorrect as the caller set it.
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(PAObject hiObject)
        {
            //no considerations -> always true
            return true;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            //Not used
        }

        /// <summary>
        /// Check if WriteValue is enabled for that object
        /// </summary>
        /// <param name="index">Index of object</param>
        public override bool GetWriteEnabled(int index)
        {
            bool res;
            PAObject obj = PaObjects[index];
            //is OU object if unit is -1 & ou is different for -1
            bool isOuObject = (obj.UnitID == -1 && (obj.OuID != -1));
            // Non-status objects are never writable. An OU object is one with UnitID -1 and an
            // OuID set; for those, signal 4 is excluded. For every other object, local ones
            // included, signal 26 is excluded. Every remaining status signal is writable.
            if(!PaObjects[index].IsStatus)
            {
                res = false;
            } 
            else if(isOuObject)
            {
                if(PaObjects[index].SignalIndex == 4)
                {
                    res = false;
                } else
                {
                    res = true;
                }
            }
            else if(PaObjects[index].SignalIndex == 26)
            {
                res = false;
            } else
            {
                res = true;
            }
            return res;
        }
        /// <summary>
        /// Shifts the objects after position offset to make room for inserted ones. With offset 2
        /// and increment 1, objects at positions 3 and up get ConfigID + 1, and ExternalID follows;
        /// the object at offset itself is unchanged.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            //work with PA objects
            for (int i = offset + 1; i < PaObjects.Count; i++)
            {
                int newIndex = PaObjects[i].ConfigID + increment;
                PAObject auxObj = new PAObject(PaObjects[i]);
                auxObj.ConfigID = (short)newIndex;
                auxObj.ExternalID = (short)newIndex;
                PaObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Extract PAObject info from a grid row
        /// </summary>
        /// <param name="row">Row with the object info</param>
        /// <param name="offsetColumn">Column offset</param>
        /// <param name="offsetCfgId">Config index to set</param>
        /// <param name="isError">Object is virtual</param>
        /// <returns></returns>
        internal PAObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            PAObject newObj = new PAObject();
            // ConfigID comes from the caller and ExternalID copies it, the same convention
            // ReorderIdxConfigs uses.
            newObj.ConfigID = offsetCfgId;
            newObj.ExternalID = (short)newObj.ConfigID;
            // The IU text is parsed with -1 as its fallback, and the OU parse then gets that
            // result as its own fallback.
            newObj.UnitID = JalvirixPA.GetIndexFromIDString(row.Cells[COL_IU + offsetColumn].Value.ToString(), -1);
            newObj.OuID = JalvirixPA.GetIndexFromIDString(row.Cells[COL_OU + offsetColumn].Value.ToString(), newObj.UnitID);
            // An object has either a unit or an OU. A parsed OU clears UnitID, which is how
            // GetWriteEnabled and the OU XBL filters recognise OU objects.
            if (newObj.OuID != -1)
            {
                newObj.UnitID = -1;
            }
            newObj.LineIndex = JalvirixPA.GetIndexFromLineDescription(row.Cells[COL_LINE + offsetColumn].Value.ToString());
            newObj.IsFixed = true;
            newObj.IsVirtual = isError;
            // The spec and signal columns hold text. "-" maps to -1; anything else goes through
            // Convert.ToInt32 and throws on non-numeric text.
            if ((string)row.Cells[COL_SPECINDEX + offsetColumn].Value == "-")
            {
                newObj.SignalSpecIndex = -1;
            }
            else
            {
                newObj.SignalSpecIndex = Convert.ToInt32((string)row.Cells[COL_SPECINDEX + offsetColumn].Value);
            }
            if ((string)row.Cells[COL_SIGINDEX + offsetColumn].Value == "-")
            {
                newObj.SignalIndex = -1;
            }
            else
            {
                newObj.SignalIndex = Convert.ToInt32((string)row.Cells[COL_SIGINDEX + offsetColumn].Value);
            }
            return newObj;
        }

        /// <summary>
        /// Check protocol params: license, unique unit indexes and consumption assignments
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <param name="isRT">Is RT platform</param>
        /// <param name="isConnected">Is connected</param>
        /// <returns></returns>
        internal bool CheckPAParams(out string errorMessage, bool isRT = false, bool isConnected = false)
        {
            //LINE
            if (!isRT && this.MaxLines == 1 && LinesList.Count > 1 && LinesList[1].Enabled)
            {
                errorMessage = Resources.license_maxLines;
                return false;
            }
            // Only the second line's Enabled flag matters when MaxLines is 1. Outside RT this is a
            // license error; on a connected RT it gets its own message, and on an unconnected RT
            // it passes.
            if (isRT & isConnected && this.MaxLines == 1 && LinesList.Count > 1 && LinesList[1].Enabled)
            {
                errorMessage = Properties.Resources.message_twoPanasonicLinesNotSupported;
                return false;
            }
            // Units line 1
            if (this.LinesList[0].UnitsList.Count(x => x.Enabled) > this.MaxUnits && this.MaxUnits != -1)
            {
                errorMessage = string.Format(Resources.license_maxUnits, MaxUnits);
                return false;
            }
            // Units per line
            foreach (PALine line in LinesList)
            {
                if (line.UnitsList.Where(x => x.Enabled).Count() > this.MaxUnits && this.MaxUnits != -1)
                {
                    errorMessage = string.Format(Resources.error_maxUnits, MaxUnits.ToString());
                    return false;
                }
            }
            // Unique indoor unit index for each outdoor unit
            foreach (PALine line in LinesList)
            {
                // Covers outdoor addresses 0 to 62. Enabled units on one OU are grouped by
                // IndoorUnit, and Skip(1) keeps only the extra members of each group. For example,
                // two enabled units on OU 3 both with indoor 5 leave one unit, which fails the
                // check.
                for (int i = 0; i < 63; i++)
                {
                    List<PAUnit> repeatedUnits = line.UnitsList.Where(x => x.Enabled && x.OutdoorUnit == i).ToList()
                        .GroupBy(s => s.IndoorUnit)
                        .SelectMany(grp => grp.Skip(1)).ToList();
                    if (repeatedUnits.Count > 0)
                    {
                        errorMessage = Resources.error_indexUnique;
                        return false;
                    }
                }
            }
            // Consumption
            if (ConsumptionFunction.Enabled)
            {
                // With consumption enabled, at least one assignment must point at a meter, meaning
                // a MeterIndex other than -1.
                if (!ConsumptionFunction.Assignments.Where(x => x.MeterIndex != -1).Any())
                {
                    errorMessage = Resources.error_consumptionNotAssigned;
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

        /// <summary>
        /// Check visible columns based on signal
        /// </summary>
        /// <returns></returns>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            // Only the unit column is reported as visible for this protocol, shifted by the
            // caller's offset.
            visibleCols.Add(_COL_UNIT + offset);
        }

        /// <summary>
        /// Check multiselection for this protocol
        /// </summary>
        /// <param name="columnIndex">Column index</param>
        /// <returns></returns>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Checks if object that is being allocated to that ID is from PaObjects or EnabledPaObjects
        /// </summary>
        /// <returns></returns>
        internal PAObject GetSortedObject(int objConfigID)
        {
            // Prefers the enabled copy, which may carry a ConversionID from
            // CreateConversionsTable. Otherwise the ID is treated as a position in PaObjects,
            // which relies on ReorderIdxConfigs, and an ID past the end throws.
            return (this.EnabledPAObjects.FindIndex(x => x.ConfigID == objConfigID) != -1) ? this.EnabledPAObjects.Find(x => x.ConfigID == objConfigID) : this.PaObjects[objConfigID];
        }

        /// <summary>
        /// Load form content
        /// </summary>
        /// <param name="externalForm">External form</param>
        /// <param name="mComm">Coms</param>
        internal void LoadFormOptions(frmExternalPA externalForm, V6CommObject mComm)
        {
            // ToList gives the form a new list holding the same PALine objects. Adding or removing
            // lines there doesn't change LinesList, but edits to a line do.
            externalForm.InitializeLinesArray(this.LinesList.ToList());
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(this.MaxLines, this.MaxUnits);
            externalForm.InitializeOccConfig(this.OccupConfig);
            externalForm.InitializeConsumption(this.ConsumptionFunction);
            externalForm.AutoChangeTable = true;

            // The form's Fill and Load calls run with LoadingForm and AutoChangeTable both true,
            // and both flags are reset to false afterwards.
            externalForm.LoadingForm = true;
            externalForm.FillLinesTreeView();
            externalForm.LoadOccupancyParams();
            externalForm.LoadGlobalParams(this.TemperatureMode);
            externalForm.LoadConsumptionParams();
            externalForm.LoadingForm = false;
            externalForm.AutoChangeTable = false;
        }

        /// <summary>
        /// Check if sort by number is enabled for some column
        /// </summary>
        /// <param name="index">Column index</param>
        public override bool SortByNumber(int index)
        {
            // Index, IU and OU columns sort as numbers; the unit and line columns sort as text.
            switch (index)
            {
                case _COL_INDEX:
                case _COL_IU:
                case _COL_OU:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if value is correct for that cell at coordenates (column, row)
        /// </summary>
        /// <param name="columnIndex">Column</param>
        /// <param name="rowIndex">Row</param>
        /// <param name="value">Desired value</param>
        /// <param name="errorMessage">Error message, if there is an error</param>
        /// <param name="error">Edit error level</param>
        /// <returns></returns>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool isCorrect = true;
            uint auxUint;
            switch (columnIndex)
            {
                // The IU and OU columns accept what TypeUtils.CheckUIntAndDash allows with the
                // range 0 to 65535. Failures return ERROR_FORMAT with an empty message, and
                // columns without a case always pass.
                case _COL_IU:
                    if (QuameTix.JalvirixUtils.TypeUtils.CheckUIntAndDash((string)value, out auxUint, 0, 65535))
                    {
                        break;
                    } else
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_OU:
                    if (QuameTix.JalvirixUtils.TypeUtils.CheckUIntAndDash((string)value, out auxUint, 0, 65535))
                    {
                        break;
                    }
                    else
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_LINE:
                    if (CheckLineDescription((string)value))
                    {
                        break;
                    }
                    else
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                default:
                    break;
            }
            error = RowValidation.OK;
            return isCorrect;
        }

        /// <summary>
        /// Check line descruption on object load
        /// </summary>
        /// <param name="lineString">The line to be checked</param>
        /// <returns></returns>
        private bool CheckLineDescription(string lineString)
        {
            // "-" is accepted for objects that belong to no line.
            if (lineString.Equals("-")) return true; //General for the protocol

            if (lineString.Length < 6) return false;
            lineString = lineString.Substring(5, 1);
            uint auxId;
            return UInt32.TryParse(lineString, out auxId);
        }

        /// <summary>
        /// Creates an external ask value line for a certain signal of a unit of this protocol
        /// </summary>
        /// <param name="objConfigID"></param>
        /// <returns></returns>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // objConfigID is a position in PaObjects. Its ConfigID selects the enabled copy when
            // there is one, while the line index is read from the PaObjects entry.
            PAObject obj = GetSortedObject(this.PaObjects[objConfigID].ConfigID);
            
            int auxIUIndex = -1;
            int auxOUIndex = -1;
            int linkIndex = this.PaObjects[objConfigID].LineIndex;
            if (obj.UnitID != -1)
            {
                // The relative indexes are positions among the line's enabled units, the same
                // order as the XBL arrays. An object with both unit and OU at -1 passes -1 for
                // both.
                auxIUIndex = JalvirixPA.GetRelativeIUIndex(obj, this.LinesList[linkIndex].EnabledUnitList);
            } else if (obj.OuID != -1)
            {
                auxOUIndex = JalvirixPA.GetRelativeOUIndex(obj, this.LinesList[linkIndex].EnabledOuUnits);
            }
            // The ID is written as hex and padded to 8 digits; for example, an ID of 0x1045 gives
            // "1PA:00001045?".
            string valueLine = JalvirixPA.ConstructPAExternalID(obj, auxIUIndex, auxOUIndex, false).ToString("X");
            valueLine = valueLine.PadLeft(8, '0');
            return "1PA:" + valueLine + "?";
        }

        /// <summary>
        /// Create external update value line
        /// </summary>
        /// <param name="value">Value to update</param>
        /// <param name="objConfigID">Config index and ID</param>
        /// <returns></returns>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID, PlatformGw platform = PlatformGw.KTS)
        {
            string cmd;
            // Here objConfigID goes to GetSortedObject directly, and the line index comes from the
            // object found.
            PAObject obj = GetSortedObject(objConfigID);
            
            int auxIUIndex = -1;
            int auxOUIndex = -1;
            int linkNumber = obj.LineIndex;

            if (obj.UnitID != -1)
            {
                auxIUIndex = JalvirixPA.GetRelativeIUIndex(obj, this.LinesList[linkNumber].EnabledUnitList);
            }
            else if (obj.OuID != -1)
            {
                auxOUIndex = JalvirixPA.GetRelativeOUIndex(obj, this.LinesList[linkNumber].EnabledOuUnits);
            }

            cmd = JalvirixPA.CreateSignalViewerLineNoPrefix(obj, value, auxIUIndex, auxOUIndex, platform);
            // An empty command from the helper means there is nothing to send, so no prefix is
            // added.
            if (cmd == "")
                return "";
            return "1PA:" + cmd;
        }

        /// <summary>
        /// Parse Panasonic line
        /// </summary>
        /// <param name="line">Panasonic external line</param>
        /// <param name="value">Parsed value</param>
        /// <param name="id">Parsed id</param>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            //line=value; 
            string[] splittedArray = line.Split('=');
            // Expects text like "x:HEX=value;...", where the part after ':' and before '=' is the
            // hex ID.
            int hexID = Int32.Parse((splittedArray[0].Split(':')[1]), System.Globalization.NumberStyles.HexNumber);

            bool isLocal = (((hexID & 0x8000) >> 15) == 1); //local?
            bool isReadNotController = (((hexID & 0x4000) >> 14) == 1); //control / read?
            bool isStatusTypeNotSignal = (((hexID & 0x2000) >> 13) == 0); //status / signals

            int linkNumber = (hexID & 0x1000) >> 12;
            int unitIndex = (hexID & 0x0fc0) >> 6; //LKNO000+IUOUNO should be
            int signalIndex = hexID & 0x003f;
            // For indoor status IDs, the unit field is a position in EnabledUnitList and is turned
            // into the unit's global Index, which is what UnitID holds. A position past the list
            // is left untranslated.
            if (!isLocal && unitIndex != -1 && isStatusTypeNotSignal)
            {
                if (LinesList[linkNumber].EnabledUnitList.Count > unitIndex)
                {
                    //translate from real index to global index
                    unitIndex = LinesList[linkNumber].EnabledUnitList[unitIndex].Index;
                }
            }

            PAObject obj;
            if (isLocal)
            {
                // Local objects have neither unit nor OU, so only the signal index identifies
                // them.
                obj = EnabledPAObjects.Find(x => (x.UnitID == -1 && //local
                                            x.OuID == -1 && //local
                                            x.SignalIndex == signalIndex));
            }
            else if (isStatusTypeNotSignal)
            {
                // With bit 14 clear, an object matches if it isn't a control object or is a status
                // object. With bit 14 set, it matches if it is a control object or isn't a status
                // object.
                obj = EnabledPAObjects.Find(x => (x.LineIndex == linkNumber && //correct line
                                            x.UnitID == unitIndex && //correct unit
                                            x.SignalIndex == signalIndex && //correct signal
                                            (x.IsControl == isReadNotController || x.IsStatus == !isReadNotController))); //correct
            }
            else
            {
                // For the other kind, the unit field is a position in EnabledOuUnits and is mapped
                // to the OU address stored in OuID.
                int ouIndex = LinesList[linkNumber].EnabledOuUnits[unitIndex].Address;
                obj = EnabledPAObjects.Find(x => (x.LineIndex == linkNumber && //correct line
                                            x.OuID == ouIndex && //correct ou
                                            x.SignalIndex == signalIndex && //correct signal
                                            (x.IsControl == isReadNotController || x.IsStatus == !isReadNotController))); //correct
            }
            // Find returns null when nothing matches, so an ID with no matching enabled object
            // throws here.
            id = obj.ConfigID;

            // A value of "f" is reported as 255 rather than parsed.
            if (splittedArray[1].Split(';')[0] == "f")
            {
                value = 255;
                return;
            }
            // The value is parsed with the invariant culture, so "21.5" reads the same under any
            // locale, and text after ';' is ignored.
            value = float.Parse(splittedArray[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            
        }

        /// <summary>
        /// For ordering A, OU1, iu1, iu2, OU2 , iu3, iu4
        /// </summary>
        /// <param name="iuIndex"></param>
        /// <param name="ouIndex"></param>
        /// <param name="lineIdx"></param>
        /// <returns></returns>
        internal int GetIdToInsert(int iuIndex, int ouIndex, int lineIdx)
        {
            // Returns the ConfigID at which a new object should go. Objects without a line go
            // first, at 0, and a call with neither IU nor OU returns -1.
            if (lineIdx == -1)
                return 0;
            // An OU goes after the highest ConfigID among objects on earlier lines, including line
            // -1, and among same-line OU objects with a lower address.
            if(ouIndex != -1)
            {
                var ouAbove = PaObjects.Where(x => x.LineIndex < lineIdx || (x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID < ouIndex)).ToList();
                if(ouAbove.Count > 0)
                {
                    var orderedObjs = ouAbove.OrderByDescending(x => x.ConfigID);
                    var idAbove = orderedObjs.First();
                    return idAbove.ConfigID + 1;
                }
                return 0;
            }
            if(iuIndex != -1)
            {
                var iuAbove = PaObjects.Where(x => x.LineIndex < lineIdx || (x.LineIndex == lineIdx && x.UnitID < iuIndex)).ToList();
                if (iuAbove.Count > 0)
                {
                    var orderedObjs = iuAbove.OrderByDescending(x => x.ConfigID);
                    var idAbove = orderedObjs.First();
                    return idAbove.ConfigID + 1;
                }
                return 0;
            }
            return -1;
            
        }

        /// <summary>
        /// Check license when line is changed on import
        /// </summary>
        /// <param name="isRt"></param>
        /// <returns></returns>
        internal bool CheckLicense(out string errorMessage, bool isRt = false)
        {
            //LINE
            if (!isRt && this.MaxLines == 1 && LinesList.Count > 1 && LinesList[1].Enabled)
            {
                errorMessage = Resources.license_maxLines;
                return false;
            }
            // Units line 1
            if (this.LinesList[0].UnitsList.Where(x => x.Enabled).Count() > this.MaxUnits && this.MaxUnits != -1)
            {
                errorMessage = string.Format(Resources.license_maxUnits, MaxUnits);
                return false;
            }

            // The second line's units are checked only when the license allows two lines. The
            // first-line check needs LinesList[0] to exist.
            if (this.MaxLines == 2 && LinesList.Count > 1)
            {
                // Units line 2
                if (this.LinesList[1].UnitsList.Where(x => x.Enabled).Count() > this.MaxUnits && this.MaxUnits != -1)
                {
                    errorMessage = string.Format(Resources.license_maxUnits, MaxUnits);
                    return false;
                }
            }
            
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Check if XBL is valid: verifies all data has a tagID that is correct and correct node length
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            //Lines
            if(!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, (int)ExtPATags.Lines, null))
            {
                return false;
            }
            // The Lines node is mandatory. The occupancy node is optional, but when it is present
            // all seven fields must be there.
            if(!CheckPortsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, (int)ExtPATags.Lines)))
            {
                return false;
            }

            //OccCfg
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, (int)ExtPATags.OccCfg, null))
            {
                if (!CheckOccupancyInfoFromXbl(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, (int)ExtPATags.OccCfg)))
                {
                    return false;
                } 
            }
            return true;
        }

        /// <summary>
        /// Verifies is all elements in PAOccupancy node are correct
        /// </summary>
        /// <returns></returns>
        private bool CheckOccupancyInfoFromXbl(XblNode occNode)
        {
            if(!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.OccCoolSetp, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.OccHeatSetp, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.UnOccCoolSetp, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.UnOccHeatSetp, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.ContCheck, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.StandbyUnoc, null))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(occNode.Items, (int)ExtOccCfgTags.ForceStartup, null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies if saved external line (and it's OU and IU's) nodes have valid data.
        /// </summary>
        /// <param name="portsNode">The lines node.</param>
        /// <returns></returns>
        private bool CheckPortsInfoFromXBL(XblNode portsNode)
        {
            // The first item of the lines node must be the line array. Each line item needs a
            // gateway address, while its OU and IU nodes are checked only when present.
            XblArray linesArr = (XblArray)portsNode.Items[0];
            for (int iL = 0; iL < linesArr.Items.Count(); iL++)
            {
                if (!JalvirixXBL.CheckArrayByTag(linesArr, iL, (int)ExtLineTags.GWAddress, null))
                {
                    return false;
                }
                if (JalvirixXBL.CheckArrayByTag(linesArr, iL, (int)ExtLineTags.OUUnits, null))
                {
                    if (!CheckOuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(linesArr, iL, (int)ExtLineTags.OUUnits)))
                    {
                        return false;
                    }
                }
                if (JalvirixXBL.CheckArrayByTag(linesArr, iL, (int)ExtLineTags.IUUnits, null))
                {
                    if (!CheckIuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(linesArr, iL, (int)ExtLineTags.IUUnits)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Check Outdoor unit data
        /// </summary>
        /// <param name="cgNode">The lines node.</param>
        /// <returns></returns>
        private bool CheckOuUnitsInfoFromXBL(XblNode cgNode)
        {
            XblArray OUUnitArray = (XblArray)cgNode.Items[0];
            // An OU node with an empty array fails, and every OU item needs an address.
            if (!OUUnitArray.Items.Any())
                return false;
            for (int iOU = 0; iOU < OUUnitArray.Items.Count(); iOU++)
            {
                if (!JalvirixXBL.CheckArrayByTag(OUUnitArray, iOU, (int)ExtLineOUCfgTags.Address))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check Indoor Unit data
        /// </summary>
        /// <param name="cgNode">The lines node.</param>
        /// <returns></returns>
        private bool CheckIuUnitsInfoFromXBL(XblNode cgNode)
        {
            XblArray line2UnitArray = (XblArray)cgNode.Items[0];
            if (!line2UnitArray.Items.Any())
                return false;
            for (int iC = 0; iC < line2UnitArray.Items.Count(); iC++)
            {
                // Each IU item needs type, indoor and outdoor fields. The reserved byte, external
                // IDs and conversions are not checked.
                if (!JalvirixXBL.CheckArrayByTag(line2UnitArray, iC, (int)ExtIUUnitCfgTags.type))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(line2UnitArray, iC, (int)ExtIUUnitCfgTags.indoor))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(line2UnitArray, iC, (int)ExtIUUnitCfgTags.outdoor))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Disable the IU and ou that are on Line B because RTU cant be on that line
        /// </summary>
        internal void DisableRtuPortB()
        {
            // Needs a second line and a form. Only the units' Enabled flags change here;
            // EnabledUnitList keeps its contents until MountUnitsArray runs again.
            foreach (PAUnit unit in LinesList[1].UnitsList)
            {
                unit.Enabled = false;
            }
            _myForm.DisableRtuPortB();
        }

        /// <summary>
        /// Get license to view (and select)
        /// </summary>
        /// <returns></returns>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            // The KTS platform gets three options and any other platform gets four. Each text
            // starts with its code before " - ".
            if(platform == PlatformGw.KTS)
            {
                return new string[] { "016 - 16 Indoor Units / 16 Outdoor Units",
                    "064 - 64 Indoor Units / 32 Outdoor Units",
                    "128 - 128 Indoor Units / 32 Outdoor Units" };
            }
            return new string[] {
                "XXS - 4 Indoor Units / 16 Outdoor Units",
                "Small - 16 Indoor Units / 16 Outdoor Units",
                "Medium - 64 Indoor Units / 32 Outdoor Units",
                "Large - 128 Indoor Units / 32 Outdoor Units"};
        }
    }
}
