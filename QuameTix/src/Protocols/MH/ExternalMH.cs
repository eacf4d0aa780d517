/*
 * Builds the configuration, the grid columns and the signal lines for one external
 * air-conditioning protocol whose signals belong to indoor units, outdoor units or neither.
 * Configuration is read from XML by ParseProtocolXML and written back by GetXMLProtocol in the
 * same element order, with signals held in MhiObjects. Before an XBL node is built, callers must
 * supply EnabledMhiObjects, fill EnabledIUList and EnabledOUList through MountUnitsArray, and
 * assign ConversionID values through CreateConversionsTable. CreateExternalXBLNode then nests unit
 * arrays, per-signal external IDs and conversion indexes under one container node. At run time,
 * ParseExternalChangeOfValue and the Create…Line methods turn positions in the enabled unit lists
 * back into unit indexes, and unit indexes into positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Xml;
using System.Globalization;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MH;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB.External;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.HS;
using QuameTix.Common_classes.Models;
using QuameTix.Properties;

namespace QuameTix.Protocols.MH
{
    /// <summary>
    /// Protocol adapter that keeps unit lists, signal objects, global parameters and consumption
    /// settings as shared state for the grid, XML and XBL paths below.
    /// </summary>
    public class ExternalMH : ExternalProtocol
    {
        private readonly string _myTabName = "Mitsubishi Heavy Industries";
        private frmExternalMH _myForm;
        private readonly string _myPrefix = "MH";
        /// <summary>
        /// Grid column positions. Columns 0 to 3 are built by InitializeDataColumns. Columns 4 and
        /// 5 hold the signal spec index and the signal index that ExtractObjectInfoFromRow reads.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_UNIT = 1;
        private const int _COL_IU = 2;
        private const int _COL_OU = 3;
        private const int _COL_SPECINDEX = 4;
        private const int _COL_SIGINDEX = 5;
        /// <summary>
        /// Besides its name, CheckLicense compares this value against MaxIUUnits to choose when the
        /// extra indoor-unit cap applies.
        /// </summary>
        public const int MAX_STRING_LENGTH=128;

        public int ColumnsCount { get; set; } = 4;
        /// <summary>
        /// CheckThisExcelRow expects exactly this many cells plus two (6 with the default of 4),
        /// and validates only the first this-many cells.
        /// </summary>
        public int ColumnsUnitsCount { get; set; } = 4;
        public int ColumnsConsumptionCount { get; set; } = 2;
        public int ColumnsEmCount { get; set; } = 4;
        /// <summary>
        /// A value of -1 means no limit in CheckLicense, and these start at -1 until a license sets
        /// them.
        /// </summary>
        public int MaxIUUnits { get; set; } = -1;
        public int MaxOUUnits { get; set; } = -1;
        /// <summary>
        /// When false, CreateExternalXBLNode leaves out tag 10 entirely instead of writing a 0
        /// byte.
        /// </summary>
        public bool SuperLinkIEnabled { get; set; }

        /// <summary>
        /// Read-only views of the column constants, so callers can compare grid indexes without the
        /// private names. SortByNumber uses them.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; }}
        public int COL_UNIT { get {return _COL_UNIT;}}
        public int COL_IU { get {return _COL_IU;}}
        public int COL_OU { get {return _COL_OU;}}
        public int COL_SPECINDEX { get { return _COL_SPECINDEX; } }
        public int COL_SIGINDEX { get { return _COL_SIGINDEX; } }
        public Models.MhiGlobalConfig GlobalConfig { get; set; }

        /// <summary>
        /// The constructor does not set this, so it starts at 0. Tag 4 is written for every value
        /// except -1.
        /// </summary>
        public int IdxCommErr { get; set; }
        public List<MhUnit> IndoorUnitList { get; set; }
        public List<MhUnit> OutdoorUnitList { get; set; }
        public List<MhObject> MhiObjects { get; set; }
        /// <summary>
        /// Filled by MountUnitsArray. A unit's position in these lists is the relative index used
        /// in device lines, and ParseExternalChangeOfValue maps it back to MhUnit.Index.
        /// </summary>
        public List<MhUnit> EnabledIUList { get; set; }
        public List<MhUnit> EnabledOUList { get; set; }
        /// <summary>
        /// The constructor leaves this null. It must be assigned before the XBL builders,
        /// CreateConversionsTable, MountUnitsArray or GetSortedObject run.
        /// </summary>
        public List<MhObject> EnabledMhiObjects { get; set; }

        public List<MhObject> MhiObjectsForRestore { get; set; }

        public ConsumptionFunction ConsumptionFunc { get; set; }

        //Constructors
        public ExternalMH(bool initializeForm = true)
        {
            // Passing false skips creating the form. GetMyForm creates a fresh one on request
            // anyway.
            if (initializeForm)
            {
                _myForm = new frmExternalMH();
            }
            MhiObjects = new List<MhObject>();
            IndoorUnitList = new List<MhUnit>();
            OutdoorUnitList = new List<MhUnit>();
            EnabledOUList = new List<MhUnit>();
            EnabledIUList = new List<MhUnit>();
            GlobalConfig = new Models.MhiGlobalConfig();
            ConsumptionFunc = new ConsumptionFunction(true);

            // The columns must exist before GetExternalCols is called, because that method returns
            // these fields as they are.
            InitializeDataColumns();

        }

        //Publics
        public override Form GetMyForm()
        {
            // Each call replaces any form made earlier, so a caller holding an older form instance
            // keeps a different object.
            _myForm = new frmExternalMH();

             return _myForm;
        }

        /// <summary>
        /// Returns the same four column instances on every call, in grid order index, unit, IU, OU,
        /// matching the COL_ constants 0 to 3.
        /// </summary>
        public override List<System.Windows.Forms.DataGridViewColumn> GetExternalCols()
        {
            List<System.Windows.Forms.DataGridViewColumn> cols = new List<System.Windows.Forms.DataGridViewColumn>();
            cols.Add(ch_index);
            cols.Add(ch_unit);
            cols.Add(ch_iu);
            cols.Add(ch_ou);
            return cols;
        }

        private System.Windows.Forms.DataGridViewColumn ch_index;
        private System.Windows.Forms.DataGridViewColumn ch_unit;
        private System.Windows.Forms.DataGridViewColumn ch_iu;
        private System.Windows.Forms.DataGridViewColumn ch_ou;

        public void InitializeDataColumns()
        {
            // One text-box cell serves as CellTemplate for all four columns. The DataGridView
            // clones the template for each new cell, so sharing it does not link cell values.
            System.Windows.Forms.DataGridViewCell cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            ch_index = new System.Windows.Forms.DataGridViewColumn();
            this.ch_index.Name = Properties.Resources.sm_index;
            this.ch_index.ReadOnly = true;
            this.ch_index.Width = 55;
            this.ch_index.ValueType = typeof(UInt32);
            this.ch_index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // The index column is read-only and hidden. It holds the row index as UInt32 for
            // sorting, not data the user edits.
            this.ch_index.Visible = false;
            this.ch_index.CellTemplate = cell;
            this.ch_index.ToolTipText = Properties.Resources.sm_indexTooltip;
            ch_unit = new System.Windows.Forms.DataGridViewColumn();
            this.ch_unit.Name = Protocols.MH.Resources.ch_index;
            this.ch_unit.Width = 95;
            this.ch_unit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_unit.Visible = true;
            this.ch_unit.CellTemplate = cell;
            this.ch_unit.ToolTipText = Properties.Resources.sm_unitTooltip;
            ch_iu = new System.Windows.Forms.DataGridViewColumn();
            this.ch_iu.Name = Protocols.MH.Resources.ch_iu;
            this.ch_iu.Width = 95;
            this.ch_iu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_iu.Visible = true;
            this.ch_iu.CellTemplate = cell;
            this.ch_iu.ToolTipText = Properties.Resources.sm_IUTooltip;
            ch_ou = new System.Windows.Forms.DataGridViewColumn();
            this.ch_ou.Name = Protocols.MH.Resources.ch_ou;
            this.ch_ou.Width = 95;
            this.ch_ou.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_ou.Visible = true;
            this.ch_ou.CellTemplate = cell;
            this.ch_ou.ToolTipText = Properties.Resources.sm_OUTooltip;
        }

        /// <summary>
        /// Validates an imported spreadsheet row. It checks the cell count first, then each unit
        /// column through CheckAllowedValue with row index -1. Finally it requires that a signal
        /// already exists with the same IU index, OU index, signal index and spec index. An import
        /// can therefore only refer to known signals, not create new ones.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            // With ColumnsUnitsCount at 4, a row must have exactly 6 cells. Both a short row and a
            // longer row return ERROR with an empty message.
            if (tempRow.Cells.Count != ColumnsUnitsCount + 2)
            {
                return RowValidation.ERROR;
            }
            else
            {
                RowValidation error;
                for (int col = 0; col < ColumnsUnitsCount; col++)
                {
                    string newValue = tempRow.Cells[col].Value.ToString();
                    // Stops at the first failing column and returns the specific RowValidation
                    // that CheckAllowedValue reported, such as ERROR_FORMAT for an IU or OU
                    // column.
                    if (!CheckAllowedValue(col, -1, newValue, out errorMessage, out error))
                    {
                        return error;
                    }
                }
            }
            MhObject newObject = new MhObject(tempRow);
            // All four indexes must match the same object. A row with the right unit but another
            // signal index still fails with error_noObjectsSignal.
            if (!MhiObjects.Any(x => x.IUIndex == newObject.IUIndex && x.OUIndex == newObject.OUIndex && x.SignalIndex == newObject.SignalIndex && x.SignalSpecIndex == newObject.SignalSpecIndex))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }

       
        /// <summary>
        /// Assembles the protocol container, tag 27, in a fixed child order: timing values 1 to 3,
        /// optional comm-error ID 4, optional outdoor units 5, optional indoor units 6, temperature
        /// unit 7, resolution 8 and optional protocol flag 10. forcedTag is not used here, and the
        /// method returns true with an empty message for every configuration.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            externalNode = new XblNode(27, 0, null, true);
            // Tags 1 to 3 cast each timing value to UInt16 before XBLParser.ReverseBytes and
            // BitConverter make two bytes. A setting of 70000 would wrap to 4464.
            byte[] nodeData;


            //response timeout
            XblNode node1 = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(((UInt16)GlobalConfig.TimeoutResponse))), false);
            externalNode.Items.Add(node1);
            //delay interframe
            XblNode node2 = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(((UInt16)GlobalConfig.DelayInterframe))), false);
            externalNode.Items.Add(node2);
            //monitoring watch cadence
            XblNode node3 = new XblNode(3, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(((UInt16)GlobalConfig.MonitoringCadence))), false);
            externalNode.Items.Add(node3);
            //idx externalid commerr

            if (IdxCommErr != -1)
            {
                // The second argument false is the link-table flag of GetExternalIdBytes. Signal
                // IDs in CreateExternalIDsNode pass each object's UseLinkTable instead.
                nodeData = JalvirixBinaryOps.GetExternalIdBytes(IdxCommErr,false);
                XblNode nodeErr = new XblNode(4, (uint)nodeData.Length, nodeData, false);
                externalNode.Items.Add(nodeErr);
            }

            //buid OUnits
            if (GlobalConfig.MonitoringOU)
            {
                // Outdoor units are only written when OU monitoring is on. Even then,
                // CreateOUnitsNode returns null and adds nothing when EnabledOUList is empty.
                XblNode nodeOU = CreateOUnitsNode();
                if (nodeOU != null)
                {
                    externalNode.Items.Add(nodeOU);
                }
            }



            //build IU units
            XblNode nodeIU;
            // The indoor node does not depend on a monitoring flag. It is dropped only when
            // CreateIUnitsNode returns null.
            nodeIU = CreateIUnitsNode();
            if (nodeIU != null)
            {
                externalNode.Items.Add(nodeIU);
            }

            XblNode nodeTemp;
            // Tag 7 is the temperature unit (1 = Fahrenheit, 0 otherwise) and tag 8 the resolution
            // (1 = one degree, 0 = half a degree). Both are always written, and CheckIntegrityXblMh requires
            // them.
            if (GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.FAHRENHEITs)
            {
                nodeTemp = new XblNode(7, 1, new byte[] { 1 }, false);
            }
            else
            {
                nodeTemp = new XblNode(7, 1, new byte[] { 0 }, false);
            }
            externalNode.Items.Add(nodeTemp);
            //temp resolution
            nodeData = new byte[1];
            XblNode nodeTempRes;
            if (GlobalConfig.MHITemperatureResolution == JalvirixMH.MHITemperatureResolution.ONE_DEGREES_C)
            {
                nodeTempRes = new XblNode(8, 1, new byte[] { 1 }, false);
            }
            else
            {
                nodeTempRes = new XblNode(8, 1, new byte[] { 0 }, false);
            }
            externalNode.Items.Add(nodeTempRes);

            //SuperLink Protocol
            if (SuperLinkIEnabled)
            {
                // Tag 10 holds 1 only for SUPERLINK1. Every other CommProtocol value writes 0.
                XblNode nodeTempRes2;
                if (GlobalConfig.CommProtocol == Models.MhiCommunicationProtocol.SUPERLINK1)
                {
                    nodeTempRes2 = new XblNode(10, 1, new byte[] { 1 }, false);
                }
                else
                {
                    nodeTempRes2 = new XblNode(10, 1, new byte[] { 0 }, false);
                }
                externalNode.Items.Add(nodeTempRes2);
            }

            messageError = "";
            return true;
        }

        /// <summary>
        /// Gives each enabled signal a ConversionID. 0xFF (255) marks a signal with no filters and
        /// no operations. Otherwise JalvirixConversion.CreateConversionList returns an index into
        /// activeConversions. The CreateConversionsNode methods skip the 255 signals, so this must
        /// run before the XBL unit nodes are built.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledMhiObjects.Count; i++)
            {
                int newConversion = 0xFF;
                if (EnabledMhiObjects[i].FilterIDs.Count > 0 || EnabledMhiObjects[i].OperationIDs.Count > 0)
                {
                    newConversion = JalvirixConversion.CreateConversionList(EnabledMhiObjects[i].FilterIDs, EnabledMhiObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                // The int result is stored as short, so the 255 marker stays 255 and is compared
                // against 255 later.
                EnabledMhiObjects[i].ConversionID = (short)(newConversion);
            }
        }

        /// <summary>
        /// Fails when more enabled indoor or outdoor units were mounted than the license maxima
        /// allow. The indoor count is checked first, so only its message appears when both are
        /// over.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledIUList.Count > MaxIUUnits)
            {
                messageError = "The num of MH Indoor Units for XBL creation is incorrect";
                return false;
            }
            if (EnabledOUList.Count > MaxOUUnits)
            {
                messageError = "The num of MH Outdoor Units for XBL creation is incorrect";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Prepares extra energy-meter inputs. It copies each consumption meter assignment onto the
        /// MeterIndex of the indoor units listed in it, which CreateIUnitsNode later writes as tag
        /// 4. Then it gives the energy meters positional external IDs. Every index in UnitIdxs must
        /// match an IndoorUnitList entry, because the result of Find is used without a check.
        /// </summary>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            foreach (MeterAssignment meter in ConsumptionFunc.Assignments)
            {
                int meterIndex = meter.MeterIndex;
                foreach (int unitIndex in meter.UnitIdxs)
                {
                    IndoorUnitList.Find(x => x.Index == unitIndex).MeterIndex = meterIndex;
                }
            }

            // The position counter advances for disabled meters too, so IDs follow list position.
            // For meters [enabled, disabled, enabled], the IDs come from ConstructMhExternalID(0,
            // 0), then -1, then ConstructMhExternalID(0, 2).
            int ebiIndex = 0;
            foreach (EnergyMeter em in mExtraBI.EnabledEnergyMeterList)
            {
                if (em.Enabled)
                {
                    em.ExternalID = JalvirixMH.ConstructMhExternalID(0, ebiIndex);

                    // Both branches set ConversionID to 255, the same no-conversion marker that
                    // CreateConversionsTable uses.
                    em.ConversionID = 255;
                }
                else
                {
                    em.ExternalID = -1;
                    em.ConversionID = 255;

                }
                ebiIndex++;
            }
        }
        
        /// <summary>
        /// Rebuilds the Modbus-master side of the consumption function. It resets the four enabled
        /// lists, lets ConsumptionFunc fill the arrays, copies meter assignments onto indoor units,
        /// and gives each Modbus object an external ID built from group 1 and its meter index. The
        /// enabled-device list and sort run last, after all objects have been added.
        /// </summary>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex=-1)
        {
            mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<Protocols.MB.MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<Protocols.MB.MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<Protocols.MB.MbmObject>();
            ConsumptionFunc.PopulateMBMArrays(mExtraMBM);

            foreach (MeterAssignment meter in ConsumptionFunc.Assignments)
            {
                int meterIndex = meter.MeterIndex;
                foreach(int unitIndex in meter.UnitIdxs)
                {
                    IndoorUnitList.Find(x => x.Index == unitIndex).MeterIndex = meterIndex;
                }
            }

            foreach (Protocols.MB.MbmObject mbmObject in mExtraMBM.MbmObjects)
            {
                // The meter index comes from the object's place among the TCP nodes. It is used
                // both in the external ID and to index ConsumptionFunc.Meters, so it must be a
                // valid index into Meters.
                int meter = ConsumptionFunc.GetMeterIndexOfObject(mbmObject, mExtraMBM.TcpNodes);
                mbmObject.ExternalID = JalvirixMH.ConstructMhExternalID(1, meter);
                // For kWh meters, an inverted operation with the given conversion index is
                // appended, but only when conversionIndex is not -1. Calling this method again
                // appends another copy to the same object.
                if (ConsumptionFunc.Meters[meter].MbUnits == MeterUnits.KWH && conversionIndex != -1)
                {
                    ConversionId convInvert = new ConversionId();
                    convInvert.ConversionIndex = (short)conversionIndex;
                    convInvert.IsInverted = true;
                    mbmObject.OperationIDs.Add(convInvert);
                }
                mExtraMBM.EnabledMbmObjects.Add(mbmObject);
            }
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }

        /// <summary>
        /// Appends every enabled unit that owns at least one enabled signal whose ConfigID is in
        /// configIds. The lists are not cleared first, so they must be empty when it runs, or units
        /// are listed twice. The order of IndoorUnitList and OutdoorUnitList becomes the relative
        /// index order used by the XBL arrays and device lines.
        /// </summary>
        internal void MountUnitsArray(List<int> configIds)
        {
            foreach(MhUnit unit in IndoorUnitList)
            {
                // An indoor signal counts only with OUIndex -1, and an outdoor signal only with
                // IUIndex -1. Signals with both indexes set mount neither unit.
                if(unit.Enabled && EnabledMhiObjects.Any(x=>configIds.Exists(y=>y==x.ConfigID) && x.IUIndex==unit.Index && x.OUIndex==-1))
                {
                    EnabledIUList.Add(unit);
                }
            }

            foreach (MhUnit unit in OutdoorUnitList)
            {
                if (unit.Enabled && EnabledMhiObjects.Any(x => configIds.Exists(y => y == x.ConfigID) && x.IUIndex == -1 && x.OUIndex == unit.Index))
                {
                    EnabledOUList.Add(unit);
                }
            }
        }

        /// <summary>
        /// Builds tag 5 with one array entry per mounted outdoor unit, in EnabledOUList order. Each
        /// entry holds tag 1 with the address byte, tag 2 with the signal external IDs when there
        /// are any, and tag 3 with the conversions when there are any. After each entry,
        /// XBLParser.UpdateArrayLenghtAndData refreshes that entry's length and data before the
        /// next one.
        /// </summary>
        private XblNode CreateOUnitsNode()
        {
            if (EnabledOUList.Count == 0)
            {
                return null;
            }
            XblNode mhNodes = new XblNode(5, 0, null, true);
            XblArray Array = new XblArray(1, 0, null, true, EnabledOUList.Count);
            for (int i = 0; i < EnabledOUList.Count; i++)
            {
                Array.Items[i] = new List<XblElement>();
                byte[] nodeData = new byte[1]; //8 bits
                // Only the first byte from BitConverter.GetBytes is kept. On the little-endian
                // hosts that WinForms runs on, this is the low byte, so only addresses up to 255
                // survive as they are.
                nodeData[0] = (BitConverter.GetBytes(EnabledOUList[i].OutdoorUnitAddress)[0]);
                XblNode indexNode = new XblNode(1, 1, nodeData, false);
                Array.Items[i].Add(indexNode);
                //Create External ID node
                XblNode nodeExternalIndex = CreateOUExternalIDsNode(i, EnabledOUList);
                if (nodeExternalIndex != null)
                {
                    Array.Items[i].Add(nodeExternalIndex);
                }

                XblNode nodeConversionIndex = CreateOUConversionsNode(i, EnabledOUList);
                if (nodeConversionIndex != null)
                {
                    Array.Items[i].Add(nodeConversionIndex);
                }
                XBLParser.UpdateArrayLenghtAndData(ref Array, i);
            }
            mhNodes.Items.Add(Array);
            return mhNodes;
        }

        /// <summary>
        /// Collects the status signals of one outdoor unit, ordered by SignalIndex, and writes a
        /// one-byte conversion index under the tag from GetSignalNodeNumber for each signal with
        /// ConversionID other than 255. When two signals map to the same tag, only the one with the
        /// lower SignalIndex is kept. If no signal has a conversion, it returns null so the caller
        /// adds nothing.
        /// </summary>
        private XblNode CreateOUConversionsNode(int unitIdx, List<MhUnit> _enabledOUUnits)
        {
            List<MhObject> ObjectList = EnabledMhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == _enabledOUUnits[unitIdx].Index && x.IsStatus).ToList();
            ObjectList = ObjectList.OrderBy(x => x.SignalIndex).ToList();
            XblNode mhNode = new XblNode(3, 0, null, true);



            for (int i = 0; i < ObjectList.Count; i++)
            {
                if (ObjectList[i].ConversionID != 255) //No conversion should be added
                {
                    byte[] nodeData = new byte[1]; //8 bits
                    // The short ConversionID is reduced to its first byte, so valid indexes must
                    // lie in 0 to 254.
                    nodeData[0] = BitConverter.GetBytes(ObjectList[i].ConversionID)[0];
                    int tagInt = JalvirixMH.GetSignalNodeNumber(ObjectList[i].SignalIndex);
                    bool nodeExist = false;
                    foreach (XblNode signalNode in mhNode.Items)
                    {
                        if (signalNode.tagId == (uint)tagInt)
                        {
                            nodeExist = true;
                            break;
                        }
                    }
                    if (!nodeExist)
                    {
                        XblNode signalNode = new XblNode((uint)tagInt, (uint)nodeData.Length, nodeData, false);
                        mhNode.Items.Add(signalNode);
                    }
                    // The parent's length and data are refreshed after every conversion signal, so
                    // the node stays consistent even when the loop writes nothing new.
                    XBLParser.UpdateNodeLenghtAndData(ref mhNode); // Update Node Data
                }
            }
            if (mhNode.Items.Count == 0)
            {
                return null;
            }
            return mhNode;
        }

        /// <summary>
        /// Builds tag 6 with one array entry per enabled indoor unit in IndoorUnitList order. Each
        /// entry holds the address byte under tag 1, the optional external IDs under tag 2 and the
        /// optional conversions under tag 3. When consumption is enabled and the unit has a meter,
        /// tag 4 carries the meter index byte. It returns null when EnabledIUList is empty.
        /// </summary>
        private XblNode CreateIUnitsNode()
        {
            XblNode mhNodes = new XblNode(6, 0, null, true);
            List<MhUnit> _enabledUnits = IndoorUnitList.Where(x => x.Enabled).ToList();
            // The array is sized from IndoorUnitList units with Enabled set, not from
            // EnabledIUList, and the loop below walks the same filtered list.
            XblArray Array = new XblArray(1, 0, null, true, _enabledUnits.Count);

            if (EnabledIUList.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < _enabledUnits.Count; i++)
            {
                Array.Items[i] = new List<XblElement>();
                byte[] nodeData = new byte[1]; //8 bits
                nodeData[0] = (BitConverter.GetBytes(_enabledUnits[i].IndoorUnitAddress)[0]);
                XblNode indexNode = new XblNode(1, 1, nodeData, false);
                Array.Items[i].Add(indexNode);
                //Create External ID node
                XblNode nodeExternalIndex = CreateExternalIDsNode(i, _enabledUnits);
                if (nodeExternalIndex != null)
                {
                    Array.Items[i].Add(nodeExternalIndex);
                }

                //Create Conversion INDEX node
                XblNode nodeConversionIndex = CreateConversionsNode(i, _enabledUnits);
                if (nodeConversionIndex != null)
                {
                    Array.Items[i].Add(nodeConversionIndex);
                }

                // MeterIndex is set by InitializeExtraBIStructure or InitializeExtraMBMStructure,
                // so one of them must run first for tag 4 to appear. A unit without an assignment
                // keeps -1 and gets no tag 4.
                if (ConsumptionFunc.Enabled && _enabledUnits[i].MeterIndex != -1)
                {
                    byte[] meterIdx = new byte[1]; //8 bits
                    meterIdx[0] = (BitConverter.GetBytes(_enabledUnits[i].MeterIndex)[0]);
                    XblNode nodeMeterIndex = new XblNode(4, 1, meterIdx, false);
                    Array.Items[i].Add(nodeMeterIndex);
                }

                XBLParser.UpdateArrayLenghtAndData(ref Array, i);
            }
            mhNodes.Items.Add(Array);
            return mhNodes;
        }

        /// <summary>
        /// Writes the external ID of each status signal of one indoor unit under its signal tag,
        /// ordered by SignalIndex, with bytes from GetExternalIdBytes using the signal's
        /// UseLinkTable flag. When two signals share a tag, the one with the lower SignalIndex
        /// wins. It returns null when the unit has no status signals.
        /// </summary>
        private XblNode CreateExternalIDsNode(int unitIdx, List<MhUnit> enabledUnits)
        {
            // The filter tests only IUIndex, so a status signal with this IUIndex is included
            // whatever its OUIndex is.
            List<MhObject> ObjectList = EnabledMhiObjects.Where(x => x.IUIndex == enabledUnits[unitIdx].Index && x.IsStatus).ToList();
            ObjectList = ObjectList.OrderBy(x => x.SignalIndex).ToList();
            if (ObjectList.Count == 0)
            {
                return null;
            }
            XblNode mhNode = new XblNode(2, 0, null, true);
            for (int i = 0; i < ObjectList.Count; i++)
            {
                byte[] externalIdBytes = JalvirixBinaryOps.GetExternalIdBytes(ObjectList[i].ExternalID, ObjectList[i].UseLinkTable);
                int tagInt = JalvirixMH.GetSignalNodeNumber(ObjectList[i].SignalIndex);
                bool nodeExist = false;
                foreach (XblNode signalNode in mhNode.Items)
                {
                    if (signalNode.tagId == (uint)tagInt)
                    {
                        nodeExist = true;
                        break;
                    }
                }
                if (!nodeExist)
                {
                    XblNode signalNode = new XblNode((uint)tagInt, (uint)externalIdBytes.Length, externalIdBytes, false);
                    mhNode.Items.Add(signalNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref mhNode); // Update Node Data
            }
            if (mhNode.Items.Count == 0)
            {
                return null;
            }
            return mhNode;
        }

        /// <summary>
        /// The indoor counterpart of CreateOUConversionsNode. It writes one byte under the signal
        /// tag for each status signal of the unit that has a conversion, with the lower SignalIndex
        /// winning on a shared tag. It returns null when none of them has a conversion.
        /// </summary>
        private XblNode CreateConversionsNode(int unitIdx, List<MhUnit> enabledUnits)
        {
            List<MhObject> ObjectList = EnabledMhiObjects.Where(x => x.IUIndex == enabledUnits[unitIdx].Index && x.IsStatus).ToList();
            ObjectList = ObjectList.OrderBy(x => x.SignalIndex).ToList();
            XblNode mhNode = new XblNode(3, 0, null, true);



            for (int i = 0; i < ObjectList.Count; i++)
            {
                if (ObjectList[i].ConversionID != 255) //No conversion should be added
                {
                    byte[] nodeData = new byte[1]; //8 bits
                    nodeData[0] = BitConverter.GetBytes(ObjectList[i].ConversionID)[0];
                    int tagInt = JalvirixMH.GetSignalNodeNumber(ObjectList[i].SignalIndex);
                    bool nodeExist = false;
                    foreach (XblNode signalNode in mhNode.Items)
                    {
                        if (signalNode.tagId == (uint)tagInt)
                        {
                            nodeExist = true;
                            break;
                        }
                    }
                    if (!nodeExist)
                    {
                        XblNode signalNode = new XblNode((uint)tagInt, (uint)nodeData.Length, nodeData, false);
                        mhNode.Items.Add(signalNode);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref mhNode); // Update Node Data
                }
            }
            if (mhNode.Items.Count == 0)
            {
                return null;
            }
            return mhNode;
        }

        /// <summary>
        /// The outdoor counterpart of CreateExternalIDsNode. It selects status signals with IUIndex
        /// -1 and this unit's OUIndex, writes their external ID bytes under signal tags, and
        /// returns null when there are none.
        /// </summary>
        private XblNode CreateOUExternalIDsNode(int unitIdx, List<MhUnit> _enabledOUUnits)
        {
            List<MhObject> ObjectList = EnabledMhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == _enabledOUUnits[unitIdx].Index && x.IsStatus).ToList();
            ObjectList = ObjectList.OrderBy(x => x.SignalIndex).ToList();
            if (ObjectList.Count == 0)
            {
                return null;
            }
            XblNode mhNode = new XblNode(2, 0, null, true);
            for (int i = 0; i < ObjectList.Count; i++)
            {
                byte[] externalIdBytes = JalvirixBinaryOps.GetExternalIdBytes(ObjectList[i].ExternalID, ObjectList[i].UseLinkTable);
                int tagInt = JalvirixMH.GetSignalNodeNumber(ObjectList[i].SignalIndex);
                bool nodeExist = false;
                foreach (XblNode signalNode in mhNode.Items)
                {
                    if (signalNode.tagId == (uint)tagInt)
                    {
                        nodeExist = true;
                        break;
                    }
                }
                if (!nodeExist)
                {
                    XblNode signalNode = new XblNode((uint)tagInt, (uint)externalIdBytes.Length, externalIdBytes, false);
                    mhNode.Items.Add(signalNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref mhNode); // Update Node Data
            }
            if (mhNode.Items.Count == 0)
            {
                return null;
            }
            return mhNode;
        }

        /// <summary>
        /// Renumbers every signal so that ConfigID and ExternalID both equal its list position.
        /// Three signals get 0, 1 and 2 in order. Both values are stored as short.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < MhiObjects.Count; i++)
            {
                MhiObjects[i].ConfigID = (short)i;
                MhiObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// Reads the sections in the same order GetXMLProtocol writes them. The unit lists are
        /// replaced, but signals are appended to MhiObjects, so loading into an object that already
        /// holds signals keeps the old ones. A missing UnitsList element fails inside ParseIUOU,
        /// while a missing Signals element only skips the signals.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            XmlNode auxNode = node.SelectSingleNode("GlobalParameters");
            GlobalConfig = new Models.MhiGlobalConfig(auxNode);
            auxNode = node.SelectSingleNode("ConsumptionFunction");
            // The consumption function is rebuilt from the XML, replacing the default made in the
            // constructor.
            ConsumptionFunc = new ConsumptionFunction(auxNode, true);
            auxNode = node.SelectSingleNode("UnitsList");
            ParseIUOU(auxNode);
            auxNode = node.SelectSingleNode("Signals");
            ParseMHIObjects(auxNode);
        }
        private void ParseMHIObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode ObjectNode in auxNode.SelectNodes("Signal"))
            {
                MhiObjects.Add(new MhObject(ObjectNode));
            }
        }
        /// <summary>
        /// Expects both IndoorUnits and OutdoorUnits under UnitsList. ParseUnits calls SelectNodes
        /// on whatever it receives, so each section must be present.
        /// </summary>
        private void ParseIUOU(XmlNode auxNode)
        {
            //Units
            XmlNode auxNode2;
            auxNode2 = auxNode.SelectSingleNode("IndoorUnits");
            IndoorUnitList = ParseUnits(auxNode2, true);
            auxNode2 = auxNode.SelectSingleNode("OutdoorUnits");
            OutdoorUnitList = ParseUnits(auxNode2, false);
        }

        private List<MhUnit> ParseUnits(XmlNode auxNode, bool isIndoor)
        {
            List<MhUnit> _UList = new List<MhUnit>();
            foreach (XmlNode UNode in auxNode.SelectNodes("Unit"))
            {
                // The flag tells MhUnit whether the node is an indoor or an outdoor unit, matching
                // the flag passed to ToXml when saving.
                _UList.Add(new MhUnit(UNode, isIndoor));
            }
            return _UList;
        }

        /// <summary>
        /// Appends to node, in order, the global parameters, the consumption function, a UnitsList
        /// with IndoorUnits and OutdoorUnits, and a Signals element with one Signal per MhiObjects
        /// entry. These are the element names ParseProtocolXML reads back. It returns the same node
        /// it was given.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNode, auxNode2;
            node.AppendChild(GlobalConfig.ToXml(xDoc));
            auxNode = ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("UnitsList");
            auxNode2 = xDoc.CreateElement("IndoorUnits");
            foreach (MhUnit u in IndoorUnitList)
            {
                auxNode2.AppendChild(u.ToXml(xDoc, true));
            }
            auxNode.AppendChild(auxNode2);
            auxNode2 = xDoc.CreateElement("OutdoorUnits");
            foreach (MhUnit u in OutdoorUnitList)
            {
                auxNode2.AppendChild(u.ToXml(xDoc, false));
            }
            auxNode.AppendChild(auxNode2);
            node.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("Signals");
            for (int i = 0; i < MhiObjects.Count; i++)
            {
                auxNode2 = CreateObjectNode(i, xDoc);
                auxNode.AppendChild(auxNode2);
            }
            node.AppendChild(auxNode);
            return node;
        }

        /// <summary>
        /// Removes filter and operation references whose ConversionIndex is past the end of the
        /// matching list. The loops run backwards so that RemoveAt does not shift entries that are
        /// still to be visited. With three filters, index 3 is dropped and index 2 is kept.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int j = 0; j < MhiObjects.Count; j++)
            {
                for (var i = MhiObjects[j].FilterIDs.Count; i > 0; i--)
                {
                    if (MhiObjects[j].FilterIDs[i - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        MhiObjects[j].FilterIDs.RemoveAt(i - 1);
                        continue;
                    }
                }

                for (var i = MhiObjects[j].OperationIDs.Count; i > 0; i--)
                {
                    if (MhiObjects[j].OperationIDs[i - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        MhiObjects[j].OperationIDs.RemoveAt(i - 1);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Serializes signal i. ConfigID goes both into the ID attribute and into idxConfig. Each
        /// conversion list is written as index,inverted pairs joined by ';', so operations (2,
        /// inverted) and (5, not inverted) become "2,1;5,0", and an empty list becomes empty text.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement signalNode = xDoc.CreateElement("Signal");
            signalNode.SetAttribute("ID", MhiObjects[i].ConfigID.ToString());

            XmlElement _auxNode = xDoc.CreateElement("idxConfig");
            _auxNode.InnerText = MhiObjects[i].ConfigID.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("idxExternal");
            _auxNode.InnerText = MhiObjects[i].ExternalID.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("IdxOperations");
            string _auxString = "";
            for (int conversions = 0; conversions < MhiObjects[i].OperationIDs.Count; conversions++)
            {
                _auxString += MhiObjects[i].OperationIDs[conversions].ConversionIndex.ToString();
                if (MhiObjects[i].OperationIDs[conversions].IsInverted)
                {
                    _auxString += ",1";
                }
                else
                {
                    _auxString += ",0";
                }
                if (conversions != MhiObjects[i].OperationIDs.Count - 1)
                {
                    _auxString += ";";
                }
            }
            _auxNode.InnerText = _auxString;
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("IdxFilters");
            _auxString = "";
            for (int conversions = 0; conversions < MhiObjects[i].FilterIDs.Count; conversions++)
            {
                _auxString += MhiObjects[i].FilterIDs[conversions].ConversionIndex.ToString();
                if (MhiObjects[i].FilterIDs[conversions].IsInverted)
                {
                    _auxString += ",1";
                }
                else
                {
                    _auxString += ",0";
                }
                if (conversions != MhiObjects[i].FilterIDs.Count - 1)
                {
                    _auxString += ";";
                }
            }
            _auxNode.InnerText = _auxString;
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("IUIndex");
            _auxNode.InnerText = MhiObjects[i].IUIndex.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("OUIndex");
            _auxNode.InnerText = MhiObjects[i].OUIndex.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("Virtual");
            // Boolean values are written with ToString, so they appear as True or False in the
            // XML.
            _auxNode.SetAttribute("Status", MhiObjects[i].IsVirtual.ToString());
            _auxNode.SetAttribute("Fixed", MhiObjects[i].IsFixed.ToString());
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("IsStatus");
            _auxNode.InnerText = MhiObjects[i].IsStatus.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("SignalIndex");
            _auxNode.InnerText = MhiObjects[i].SignalIndex.ToString();
            signalNode.AppendChild(_auxNode);
            _auxNode = xDoc.CreateElement("SignalSpecIndex");
            _auxNode.InnerText = MhiObjects[i].SignalSpecIndex.ToString();
            signalNode.AppendChild(_auxNode);
            return signalNode;
        }

        /// <summary>
        /// Appends a new signal. IsIndoorSignal is true exactly when iuIndex is not -1. A
        /// conversionID other than -1 adds one operation with the given inversion. ConversionID
        /// stays at the 255 marker until CreateConversionsTable runs. Both indexes are stored as
        /// short.
        /// </summary>
        public void CreateMhiObject(int idxConfig, int idxExternal, int iuIndex, int ouIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {

            MhObject newObject = new MhObject();
            newObject.ConfigID = (short)idxConfig;
            newObject.ExternalID = (short)idxExternal;
            newObject.IUIndex = iuIndex;
            newObject.OUIndex = ouIndex;
            if (iuIndex == -1)
            {
                newObject.IsIndoorSignal = false;
            }
            else
            {
                newObject.IsIndoorSignal = true;
            }

            newObject.FilterIDs = new List<ConversionId>();
            newObject.OperationIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId conv = new ConversionId();
                conv.ConversionIndex = (short)conversionID;
                conv.IsInverted = conversionInverted;
                newObject.OperationIDs.Add(conv);
            }
            newObject.ConversionID = 255;
            newObject.IsVirtual = isVirtual;
            newObject.IsFixed = isFixed;
            newObject.IsStatus = isStatus;
            newObject.SignalIndex = signalIndex;
            newObject.SignalSpecIndex = signalSpecIndex;

            MhiObjects.Add(newObject);
        }

        /// <summary>
        /// Fills the row from the full unit lists, so it works before MountUnitsArray.
        /// PopulateRowEnabled below uses only the mounted units.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            MhiObjects[i].GenerateRow(row, IndoorUnitList, OutdoorUnitList);
        }

        internal void PopulateRowEnabled(ref DataGridViewRow row, int i)
        {
            MhiObjects[i].GenerateRow(row, EnabledIUList, EnabledOUList);
        }

        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(MhObject hiObject)
        {
            return true;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            return;
        }

        /// <summary>
        /// A signal is writable only when it is tied to an indoor or an outdoor unit and IsStatus
        /// is set. Signals with both indexes at -1 are never writable.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (MhiObjects[index].IUIndex != -1 || MhiObjects[index].OUIndex != -1)
            {
                if (MhiObjects[index].IsStatus)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shifts the numbering of every signal after position offset. ExternalID is set equal to
        /// the new ConfigID, not shifted on its own. With offset 2 and increment 1, a signal at
        /// position 3 with ConfigID 3 gets 4 for both values.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < MhiObjects.Count; i++)
            {
                int newIdxConfig = MhiObjects[i].ConfigID + increment;
                MhiObjects[i].ConfigID = (short)newIdxConfig;
                MhiObjects[i].ExternalID = (short)newIdxConfig;
            }
        }

        /// <summary>
        /// Builds a signal from grid cells counted from offsetColumn. The cell at +1 is the unit
        /// name, and a "-" in the IU cell at +2 marks an outdoor signal. Cells +4 and +5 hold the
        /// spec index and the signal index, where "-" means -1. The caller gives the ConfigID
        /// through offsetCfgId, and ExternalID copies it.
        /// </summary>
        internal MhObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0)
        {
            MhObject newObject = new MhObject();
            newObject.ConfigID = (short)offsetCfgId;
            newObject.ExternalID = (short)newObject.ConfigID;
            if (row.Cells[2 + offsetColumn].Value.ToString() != "-")
            {
                newObject.IUIndex = JalvirixMH.GetIndexFromGroupName(row.Cells[1 + offsetColumn].Value.ToString());
                newObject.OUIndex = -1;
            }
            else
            {
                newObject.IUIndex = -1;
                newObject.OUIndex = JalvirixMH.GetIndexFromGroupName(row.Cells[1 + offsetColumn].Value.ToString());
            }
            newObject.IsFixed = true;
            newObject.IsVirtual = false;
            if ((string)row.Cells[0 + offsetColumn + 4].Value == "-")
            {
                newObject.SignalSpecIndex = -1;
            }
            else
            {
                // Convert.ToInt32 throws FormatException for text that is neither "-" nor an
                // integer. These cells are cast to string, so they must hold strings.
                newObject.SignalSpecIndex = Convert.ToInt32((string)row.Cells[0 + offsetColumn + 4].Value);
            }
            if ((string)row.Cells[0 + offsetColumn + 5].Value == "-")
            {
                newObject.SignalIndex = -1;
            }
            else
            {
                newObject.SignalIndex = Convert.ToInt32((string)row.Cells[0 + offsetColumn + 5].Value);
            }
            return newObject;
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        /// <summary>
        /// Parses one change-of-value line: the hex ID sits after ':' before '=', and the value
        /// sits before the first ';' after '='. The ID holds an authorization flag in bit 15, the
        /// outdoor flag in bit 14, a 7-bit unit position in bits 7 to 13, and the signal in bits 0
        /// to 6. For an ID of 4085, bit 14 is set, so the signal is outdoor, at unit position 1,
        /// with signal 5. A value of "f" gives 255. When no enabled signal matches, both id and
        /// value are set to -1.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, bool useReadDistinction = false)
        {
            string[] parts = line.Split('=');
            int hexId = int.Parse(parts[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            bool isAuthorization = ((hexId & 0x8000) >> 15) == 1 ? true : false;
            bool anyIndoor = ((hexId & 0x4000) >> 14) == 0 ? true : false;
            int unitIndex = (hexId & 0x3F80) >> 7;
            int signalIndex = hexId & 0x7F;
            
            //Distinction READ
            if (useReadDistinction)
            {
                // With read distinction on, the listed variables are matched to the signal whose
                // index is one higher than the received one.
                if (signalIndex == (int)JalvirixMH.Variables.RUN_MODE || signalIndex == (int)JalvirixMH.Variables.ROOM_TEMP || signalIndex == (int)JalvirixMH.Variables.FAN_SPEED
               || signalIndex == (int)JalvirixMH.Variables.FAN_STATUS_EHS || signalIndex == (int)JalvirixMH.Variables.VANE_INDIVIDUAL || signalIndex == (int)JalvirixMH.Variables.TARGET_TEMP_COOL_HEAT)
                {
                    signalIndex += 1;
                }
            }
            //--
            if (!isAuthorization && unitIndex != -1 && anyIndoor)
            {
                // A unit position beyond the mounted list is left as it is rather than translated,
                // and is then matched directly against IUIndex or OUIndex.
                if (EnabledIUList.Count > unitIndex)
                {
                   unitIndex =  EnabledIUList[unitIndex].Index;
                }
            }
            else if (!isAuthorization && unitIndex != -1 && !anyIndoor)
            {
                if(EnabledOUList.Count > unitIndex)
                {
                    unitIndex = EnabledOUList[unitIndex].Index;
                }
            }


            MhObject mhObj;
            if (isAuthorization)
            {
                // Authorization lines match only signals tied to no unit, so the unit position is
                // ignored for them.
                mhObj = EnabledMhiObjects.Find(x => x.IUIndex == -1 && x.OUIndex == -1 && x.SignalIndex == signalIndex);
            }
            else if (anyIndoor)
            {
                mhObj = EnabledMhiObjects.Find(x => x.IUIndex == unitIndex && x.OUIndex == -1 && x.SignalIndex == signalIndex);
            }
            else
            {
                mhObj = EnabledMhiObjects.Find(x => x.OUIndex == unitIndex && x.IUIndex == -1 && x.SignalIndex == signalIndex);
            }

            if (mhObj != null)
            {
                id = mhObj.ConfigID;
                if (parts[1].Split(';')[0] == "f") //Invalid
                {
                    value = 255;
                }
                else
                {
                    // The value is parsed with the invariant culture, so a decimal point is
                    // expected whatever the user's regional settings are.
                    value = float.Parse(parts[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            else
            {
                id = -1;
                value = -1;
            }
        }


        /// <summary>
        /// Builds a request for a signal's current value: "1", the protocol prefix, ':', the
        /// external ID as hex padded to 8 digits, and '?'. An ID of 4085 is written as 00004085.
        /// Unit indexes are first turned into positions in the mounted lists, because the device
        /// addresses units by that position.
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            MhObject sortedObject = GetSortedObject(objConfigID);
            int iuIndex = -1;
            int ouIndex = -1;

            if (sortedObject.IUIndex != -1)
            {
                iuIndex = JalvirixMH.GetRelativeIUIndex(sortedObject, EnabledIUList);
            }
            else if (sortedObject.OUIndex != -1)
            {
                ouIndex = JalvirixMH.GetRelativeOUIndex(sortedObject, EnabledOUList);
            }
            string hexID = JalvirixMH.ConstructMHExternalID(sortedObject, iuIndex, ouIndex, false).ToString("X");
            hexID = hexID.PadLeft(8, '0');
            return "1" + JalvirixMH.GetMHPrefix() + ":" + hexID + "?";
        }

        /// <summary>
        /// Builds the line that writes a value to a signal. It uses the same relative unit
        /// positions as CreateExternalAskValueLine and passes the configured temperature unit to
        /// the line builder. An empty result from CreateSignalViewerLineNoPrefix stays empty, with
        /// no prefix added.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int id, bool needControl= false)
        {
            MhObject _auxObject = GetSortedObject(id);
            int iuIndex = -1;
            int ouIndex = -1;

            if (_auxObject.IUIndex != -1)
            {
                iuIndex = JalvirixMH.GetRelativeIUIndex(_auxObject, EnabledIUList);
            }
            else if (_auxObject.OUIndex != -1)
            {
                ouIndex = JalvirixMH.GetRelativeOUIndex(_auxObject, EnabledOUList);
            }

            string line = JalvirixMH.CreateSignalViewerLineNoPrefix(_auxObject, value, iuIndex, ouIndex, GlobalConfig.MhTemperatureUnits, needControl);
            if (line == "")
            {
                return "";
            }
            return "1" + JalvirixMH.GetMHPrefix() + ":" + line;
        }

        /// <summary>
        /// Counts enabled units and checks them against the license maxima, where -1 means no
        /// limit. The outdoor limit applies only when OU monitoring is on.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            int numIU = IndoorUnitList.Where(x => x.Enabled).ToList().Count;
            int numOU = OutdoorUnitList.Where(x => x.Enabled).ToList().Count;
            if (MaxIUUnits != -1 && numIU > MaxIUUnits)
            {
                errorMessage = string.Format(Resources.error_maxIU, MaxIUUnits.ToString());
                return false;
            }
            if (MaxOUUnits != -1 && GlobalConfig.MonitoringOU && numOU > MaxOUUnits)
            {
                errorMessage = string.Format(Resources.error_maxOU, MaxOUUnits.ToString());
                return false;
            }
            // An extra rule: when MaxIUUnits equals 128 and OU monitoring has at least one enabled
            // outdoor unit, indoor units are capped at 80. For example, 90 indoor units pass the
            // 128 limit above but fail here.
            if(MaxIUUnits == MAX_STRING_LENGTH && GlobalConfig.MonitoringOU && numOU > 0 && numIU >80)
            {
                errorMessage = string.Format(Resources.error_maxIU, "80");
                return false;
            }
            errorMessage = "";
            return true;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Marks the unit, IU and OU columns as visible, shifted by offset. With offset 2, it adds
        /// 3, 4 and 5.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(1 + offset);
            visibleCols.Add(2 + offset);
            visibleCols.Add(3 + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Looks among the enabled signals first, then falls back to all signals. It returns null
        /// when neither has the ConfigID, and both line builders above use the result without a
        /// null check.
        /// </summary>
        internal MhObject GetSortedObject(int objConfigID)
        {
            if(EnabledMhiObjects.FindIndex(x=>x.ConfigID==objConfigID)!=-1)
            {
                return EnabledMhiObjects.Find(x => x.ConfigID == objConfigID);
            }
            else
            {
                return MhiObjects.Find(x => x.ConfigID == objConfigID);
            }
        }

        /// <summary>
        /// The form first receives the unit lists, comms, license limits and consumption function.
        /// The AutoChangeTable and LoadingForm flags then stay on while parameters and tables load,
        /// and are cleared only after the last load call.
        /// </summary>
        internal void LoadFormOptions(frmExternalMH externalForm, SelroTor.V6CommObject mComm)
        {
            externalForm.InitializeUnitsArray(IndoorUnitList, OutdoorUnitList);
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxIUUnits, MaxOUUnits);

            externalForm.InitializeConsumption(ConsumptionFunc);

            externalForm.AutoChangeTable = true;
            externalForm.LoadingForm = true;
            externalForm.LoadGlobalParams(GlobalConfig);
            externalForm.FillUnitsTable();
            externalForm.LoadConsumptionParams();
            externalForm.AutoChangeTable = false;
            externalForm.LoadingForm = false;
        }

        /// <summary>
        /// The unit, IU and OU columns are sorted as numbers, and every other column is not.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_UNIT)
            {
                return true;
            }
            else if (index == COL_IU)
            {
                return true;
            }
            else if (index == COL_OU)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the IU and OU columns are checked: TypeUtils.CheckUIntAndDash is called with bounds
        /// 0 and 65535, and a failure returns ERROR_FORMAT with an empty message. Every other
        /// column, including the index, is accepted as given.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool isOk = true;
            UInt32 result;
            switch (columnIndex)
            {
                case _COL_IU:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out result, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_OU:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out result, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_INDEX:
                {
                    break;
                }
                default:
                    {
                        break;
                    }
            }
            error = RowValidation.OK;
            return isOk;
        }

        /// <summary>
        /// Rejects duplicate addresses among enabled units. Grouping by address and skipping the
        /// first unit of each group leaves only the extras, so addresses 3, 3 and 5 leave one extra
        /// and fail. Disabled units are ignored, so they may share an address. Indoor units are
        /// checked before outdoor units.
        /// </summary>
        internal bool CheckMhiParams(out string errorMessage)
        {
            var itemsToValidate = IndoorUnitList.Where(x => x.Enabled).ToList();
            var filteredItems = itemsToValidate
                    .GroupBy(s => s.IndoorUnitAddress) // First group by keySelector
                    .SelectMany(
                        grp => grp.Skip(1));
            if (filteredItems.ToList().Count > 0)
            {
                errorMessage = HS.Resources.error_IUIndexUnique;
                return false;
            }
            var itemsToValidate2 = OutdoorUnitList.Where(x => x.Enabled).ToList();
            var filteredItems2 = itemsToValidate2
                    .GroupBy(s => s.OutdoorUnitAddress) // First group by keySelector
                    .SelectMany(
                        grp => grp.Skip(1));
            if (filteredItems2.ToList().Count > 0)
            {
                errorMessage = Resources.error_OUIndexUnique;
                return false;
            }
            errorMessage = "";
            return true;
        }

        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            if (!CheckIntegrityXblMh(protocolXblNode))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires tags 1, 2, 3, 7 and 8, which CreateExternalXBLNode always writes. The unit
        /// nodes 5 and 6 are optional, but when one is present, its array must be valid.
        /// </summary>
        private bool CheckIntegrityXblMh(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1, null, -1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2, null, -1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3, null, -1))
            {
                return false;
            }
            // When unit nodes 5 or 6 exist, the arrays are looked up under tags 5 and 6. A
            // failed lookup would hand a null node to the array checks.
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5, null, -1))
            {
                XblNode ouXblNode = JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 5,null,-1);
                if (!CheckOuUnitsInfoFromXBL(ouXblNode))
                {
                    return false;
                }
            }
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6, null, -1))
            {
                var cgNode = JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 6, null, -1);
                if (!CheckIuUnitsInfoFromXBL(cgNode))
                {
                    return false;
                }
            }

            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 7, null, -1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 8, null, -1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expects the array as the first child, as CreateOUnitsNode builds it. The array must have
        /// at least one entry, and every entry must contain the address under tag 1.
        /// </summary>
        private bool CheckOuUnitsInfoFromXBL(XblNode ouXblNode)
        {
            XblArray ouArray = (XblArray)ouXblNode.Items[0];
            if (!ouArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < ouArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(ouArray, i, 1, null, -1))
                {
                    return false;
                }
            }
            return true;
        }
       
        /// <summary>
        /// The indoor version of the check above. It expects the tag 6 array as the first child,
        /// with at least one entry, and tag 1 in every entry.
        /// </summary>
        private bool CheckIuUnitsInfoFromXBL(XblNode cgNode)
        {
            XblArray cgArray = (XblArray)cgNode.Items[0];
            if (!cgArray.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < cgArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(cgArray, i, 1, null, -1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a new array of four license descriptions on every read.
        /// </summary>
        public string[] GetAvailableLicense
        {
            get
            {
                return new string[] { "XXS - 4 Indoor Units / 12 Outdoor Units", "Small - 16 Indoor Units / 12 Outdoor Units", "Medium - 64 Indoor Units / 12 Outdoor Units", "Large - 128 Indoor Units / 12 Outdoor Units" };
            }
        }

        /// <summary>
        /// Builds a new array of four order codes on every read, the same count as
        /// GetAvailableLicense.
        /// </summary>
        public string[] GetAvailableOrderCode
        {
            get
            {
                return new string[] { "IN776MHIXXSO000", "IN776MHI00SO000", "IN776MHI00MO000" , "IN776MHI00LO000" };
            }
        }
    }
}
