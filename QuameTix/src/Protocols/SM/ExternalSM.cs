/*
 * Keeps the settings of one external protocol: serial parameters, a list of units and a list of
 * signal objects. It reads and writes them as XML, checks grid rows against them, and turns the
 * enabled subset into a binary XBL tree. It also translates value-change lines into object IDs and
 * builds ask and update lines. Data flows in order: ParseProtocolXML fills UnitList,
 * ConsumptionFunc and SmObjects, and the caller assigns EnabledSMObjects. MountUnitsArray then
 * derives the enabled indoor and outdoor lists and IndexAddressError, CreateConversionsTable
 * stamps ConversionIDs, and CreateExternalXBLNode serialises the result. Positions in
 * EnabledUnitList and EnabledOUUnits act as the relative unit indexes in both XBL and message
 * lines, so both lists must stay in step.
 */
namespace QuameTix.Protocols.SM
{
    using System.Xml;
    using System.Xml.Linq;

    using QuameTix.Protocols.BI;
    using QuameTix.Protocols.MB;
    using QuameTix.Protocols.MB.External;
    using SelroTor;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System;
    using System.Linq;

    using QuameTix.Common_classes.Models.Consumption;
    using QuameTix.JalvirixUtils;
    using System.Globalization;

    /// <summary>
    /// External, samsung: general utilities.
    /// </summary>
    public class ExternalSM : ExternalProtocol
    {
        // COLUMN INDEXES
        private const int _COL_INDEX = 0;
        /// <summary>
        /// Cell positions inside a grid row for this protocol. A row has six cells, index through
        /// signal index. ColumnsCount covers only the first four, which are value-checked, and the
        /// last two hold the spec index and the signal index used to match objects.
        /// </summary>
        private const int _COL_UNIT = 1;
        private const int _COL_IU = 2;
        private const int _COL_OU = 3;
        private const int _COL_SPECINDEX = 4;
        private const int _COL_SIGINDEX = 5;

        /// <summary>
        /// Set by the constructor only when initializeForm is true, and replaced by a new form on
        /// every GetMyForm call.
        /// </summary>
        private frmExternalSM myForm;

        /// <summary>
        /// Built once by InitializeDataColumns and handed out by GetExternalCols. The spec and
        /// signal index cells have no column object here.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_unit;
        private DataGridViewColumn ch_iu;
        private DataGridViewColumn ch_ou;

        #region PROTOCOL PARAMS
        /// <summary>
        /// Written to XBL tag 1 as a single byte taken from BitConverter's encoding of the bool.
        /// </summary>
        public bool IsRs485
        {
            get;
            set;
        }

        /// <summary>
        /// Written to XBL tag 2 as four bytes after the uint cast and XBLParser.ReverseBytes.
        /// </summary>
        public int Baudrate { get; set; }

        public int DataBits { get; set; }

        public int Parity { get; set; }

        /// <summary>
        /// PollingPeriod, ToutResponse, TrackPeriod and ToutRspInCheck become 2-byte XBL tags 5 to
        /// 8. They are cast to UInt16 first, so a value above 65535 keeps only its low 16 bits; for
        /// example 70000 becomes 4464.
        /// </summary>
        public int PollingPeriod { get; set; }

        public int ToutResponse { get; set; }

        public int TrackPeriod { get; set; }

        public int ToutRspInCheck { get; set; }
        /// <summary>
        /// Sent as one byte in tag 9, so only its first BitConverter byte survives. On a
        /// little-endian host, 300 is sent as 44.
        /// </summary>
        public int MaxMissingRspPerUnit { get; set; }

        /// <summary>
        /// Set by MountUnitsArray to the ExternalID of the global object with UnitID -1, OUid -1
        /// and SignalIndex 0, or to -1. The -1 value keeps tag 10 out of the XBL tree.
        /// </summary>
        public int IndexAddressError { get; set; }

        /// <summary>
        /// Only SMTemperatureMode.FAHRENHEIT adds anything to the XBL tree (tag 13). The mode is
        /// also passed to the signal-line builder in CreateExternalUpdateValueLine.
        /// </summary>
        public SMTemperatureMode TemperatureMode { get; set; }

        /// <summary>
        /// Persisted in XML and passed to the form. It is not written to XBL by this class.
        /// </summary>
        public bool EnableDualSetpoint { get; set; }

        /// <summary>
        /// Supplies meter assignments to InitializeExtraBIStructure and
        /// InitializeExtraMBMStructure. Its Enabled flag gates the meter-index tag 7 of each indoor
        /// unit.
        /// </summary>
        public ConsumptionFunction ConsumptionFunc { get; set; }

        /// <summary>
        /// Read-only views of the private column constants so callers and subclasses can address
        /// row cells by name.
        /// </summary>
        public int COL_INDEX  => _COL_INDEX;

        public int COL_UNIT => _COL_UNIT;

        public int COL_IU => _COL_IU;

        public int COL_OU => _COL_OU;

        public int COL_SPECINDEX => _COL_SPECINDEX;

        public int COL_SIGINDEX => _COL_SIGINDEX;

        /// <summary>
        /// Every configured unit, enabled or not, in saved order. CreateIUnitsNode filters it
        /// again, in this order, to build the indoor array.
        /// </summary>
        public List<SMUnit> UnitList { get; set; }
        /// <summary>
        /// Every configured signal object. It is the list persisted to XML and edited by the grid
        /// methods; its list position doubles as the row index.
        /// </summary>
        public List<SMObject> SmObjects { get; set; }

        /// <summary>
        /// Filled by MountUnitsArray. A unit's position here is its relative indoor index in
        /// messages and must match the position CreateIUnitsNode gives it.
        /// </summary>
        public List<SMUnit> EnabledUnitList { get; set; }

        /// <summary>
        /// Filled by MountUnitsArray with one entry per distinct outdoor address. The position here
        /// is written as tag 2 of each indoor unit and used as the outdoor index in value lines.
        /// </summary>
        public List<SM_OUUnit> EnabledOUUnits { get; set; }

        /// <summary>
        /// Not created by the constructor, so a caller must assign it before MountUnitsArray,
        /// CreateConversionsTable or any XBL or line building. CreateConversionsTable writes
        /// ConversionIDs into its entries, not into SmObjects.
        /// </summary>
        public List<SMObject> EnabledSMObjects { get; set; }
        public List<SMObject> SmObjectsForRestore { get; set; }
        /// <summary>
        /// Number of leading row cells checked by CheckThisExcelRow; an imported row must have this
        /// many plus two cells.
        /// </summary>
        public int ColumnsCount { get; set; } = 4;

        private readonly string myTabName = "Samsung NASA";

        private readonly string myPrefix = "SM";

        /// <summary>
        /// -1 is the default. CheckSMParams and CheckLicense treat -1 as no limit, while
        /// CheckObjectsAfterXblActions compares against it directly.
        /// </summary>
        public int MaxObjects { get; set; } = -1;

        public int MaxUnits { get; set; } = -1;


        #endregion PROTOCOL PARAMS

        #region BASIC METHODS

        /// <summary>
        /// Constructor for Samsung external protocol.
        /// </summary>
        public ExternalSM(bool initializeForm = true)
        {
            // Passing false skips creating the form, so the protocol can be used without UI.
            if (initializeForm)
            {
                this.myForm = new frmExternalSM();
            }

            // The lists start empty so later Add calls and XML parsing work. EnabledSMObjects is
            // deliberately left for the caller. ConsumptionFunction receives false here as in
            // ParseProtocolXML.
            this.SmObjects = new List<SMObject>();
            this.UnitList = new List<SMUnit>();
            this.EnabledOUUnits = new List<SM_OUUnit>();
            this.EnabledUnitList = new List<SMUnit>();
            this.ConsumptionFunc = new ConsumptionFunction(false);
            this.InitializeDataColumns();
        }

        /// <summary>
        /// Gets protocol specific form.
        /// </summary>
        /// <returns>Returns protocol specific form.</returns>
        public override Form GetMyForm()
        {
            // Builds a fresh form each call and keeps it as myForm, dropping any earlier instance.
            myForm = new frmExternalSM();
            return myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            // Returns the four columns built by InitializeDataColumns in row order, so column i
            // here matches cell i of a row.
            return new List<DataGridViewColumn> { ch_index, ch_unit, ch_iu, ch_ou };
        }

        /// <summary>
        /// Set column headers for protocol data table.
        /// </summary>
        public void InitializeDataColumns()
        {
            // One text-box cell serves as the template for all four columns.
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // The index column is hidden and read-only, with uint values. SaveThisRow reads it as
            // a 1-based number and subtracts one.
            this.ch_index = new DataGridViewColumn
            {
                Name = Properties.Resources.sm_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_indexTooltip,
            };

            this.ch_unit = new DataGridViewColumn
            {
                Name = Properties.Resources.sm_unit,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_unitTooltip,
            };

            this.ch_iu = new DataGridViewColumn
            {
                Name = Properties.Resources.sm_iu,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_IUTooltip,
            };

            this.ch_ou = new DataGridViewColumn
            {
                Name = Properties.Resources.sm_ou,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_OUTooltip,
            };
        }

        /// <summary>
        /// Checks if air values fit samsung excel protocol.
        /// </summary>
        /// <param name="tempRow">Excel row.</param>
        /// <param name="errorMessage">Error message if row does not fit.</param>
        /// <returns>Returns true if correct, false otherwise.</returns>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            // Rejects rows whose width differs from the expected six cells before any cell is
            // read. This way the indexes below cannot run past the row. Each checked cell must
            // have a non-null Value, since ToString is called on it.
            if (tempRow.Cells.Count != this.ColumnsCount + 2)
            {
                return RowValidation.ERROR;
            }

            // rowIndex is -1 because the row is not yet in the table. The first failing column
            // ends the check with the RowValidation that CheckAllowedValue chose.
            for (int i = 0; i < this.ColumnsCount; i++)
            {
                RowValidation tempError;
                string temp = tempRow.Cells[i].Value.ToString();
                if (!this.CheckAllowedValue(i, -1, temp, out errorMessage, out tempError))
                {
                    return tempError;
                }
            }

            // Check if a signal has been defined for the unit or the ou and the signal
            SMObject newObject = new SMObject(tempRow);
            // The row is accepted only if it names a signal already configured. All four keys must
            // match: unit, outdoor unit, signal index and spec index. A row matching on unit and
            // signal but with another spec index is rejected.
            if (!this.SmObjects.Any(x => x.UnitID == newObject.UnitID
            && x.OUid == newObject.OUid
            && x.SignalIndex == newObject.SignalIndex
            && x.SignalSpecIndex == newObject.SignalSpecIndex))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }

        /// <summary>
        /// Calculate samsung XBL for the external protocol.
        /// </summary>
        /// <returns>Returns XBL node for external protocol + error message</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            byte[] data;

            messageError = "";
            try
            {
                // Tag 10 container whose children are added in tag order. CheckIntegrityXBL
                // requires tags 1 to 9 in it and checks 11 and 12 when present.
                externalNode = new XblNode(10u, 0u, null, true);

                //// PROTOCOL PARAMETERS NODES
                // OPTIONAL PARAMETER RS485
                data = new byte[1] { BitConverter.GetBytes(this.IsRs485)[0] };
                // Tag 1, one byte.
                XblNode rs485Node = new XblNode(1u, 1u, data, false);
                externalNode.Items.Add(rs485Node);

                // SAMSUNG BAUDRATE
                XblNode baudrateNode = new XblNode(
                    2u,
                    4u,
                    BitConverter.GetBytes(XBLParser.ReverseBytes((uint)this.Baudrate)),
                    false);
                externalNode.Items.Add(baudrateNode);

                // SAMSUNG DATABITS
                data = new byte[1] { BitConverter.GetBytes(this.DataBits)[0] };
                // Data bits and parity (tags 3 and 4) each keep only the first byte BitConverter
                // yields for the int, the low byte on a little-endian host.
                XblNode databitsNode = new XblNode(
                    3u,
                    1u,
                    data,
                    false);
                externalNode.Items.Add(databitsNode);

                // SAMSUNG PARITY
                data = new byte[1] { BitConverter.GetBytes(this.Parity)[0] };
                XblNode parityNode = new XblNode(
                    4u,
                    1u,
                    data,
                    false);
                externalNode.Items.Add(parityNode);

                // SAMSUNG POLLING PERIOD
                XblNode pollingNode = new XblNode(
                    5u,
                    2u,
                    BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.PollingPeriod)),
                    false);
                // Each 2-byte field is built the same way: cast to UInt16, pass through
                // XBLParser.ReverseBytes, then take all bytes of BitConverter's output.
                externalNode.Items.Add(pollingNode);

                // SAMSUNG TOUT RESPONSE
                XblNode touResponseNode = new XblNode(
                    6u,
                    2u,
                    BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.ToutResponse)),
                    false);
                externalNode.Items.Add(touResponseNode);

                // SAMSUNG TRACK PERIOD
                XblNode trackPeriodNode = new XblNode(
                    7u,
                    2u,
                    BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.TrackPeriod)),
                    false);
                externalNode.Items.Add(trackPeriodNode);

                // SAMSUNG TOUT RESPONSE ON INIT OR CHECK
                XblNode toutRspInitOrCheckNode = new XblNode(
                    8u,
                    2u,
                    BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.ToutRspInCheck)),
                    false);
                externalNode.Items.Add(toutRspInitOrCheckNode);

                // SAMSUNG MAX RESPONSE ERROR WHEN TRACKING
                data = new byte[1] { BitConverter.GetBytes(this.MaxMissingRspPerUnit)[0] };
                // Tag 9, one byte, same truncation as data bits.
                XblNode maxRspErrorNode = new XblNode(
                    9u,
                    1u,
                    data,
                    false);
                externalNode.Items.Add(maxRspErrorNode);

                // Tag 10 is added only when MountUnitsArray found a global communication-error
                // object. MountUnitsArray must therefore run before this method, or a stale or
                // default value is used.
                if (this.IndexAddressError != -1)
                {
                    // The ushort form is copied into two bytes. When the first byte is zero the
                    // node keeps only the second, so {0x00, 0x2A} is sent as {0x2A} with length 1,
                    // while {0x01, 0x2A} stays two bytes. The node length follows data.Length.
                    data = new byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.IndexAddressError)), 0, data, 0, 2);

                    if (data[0] == 0)
                    {
                        data[0] = data[1];
                        Array.Resize(ref data, 1);
                    }

                    XblNode idxErrorNode = new XblNode(10u, (uint)data.Length, data, false);
                    externalNode.Items.Add(idxErrorNode);
                }

                // The outdoor units (tag 11) must be added before the indoor units (tag 12).
                // Indoor entries refer to outdoor units by their position in EnabledOUUnits.
                XblNode ouUnits = this.CreateOUnitsNode();
                if (ouUnits != null)
                {
                    externalNode.Items.Add(ouUnits);
                }

                XblNode iUnits = this.CreateIUnitsNode();
                if (iUnits != null)
                {
                    externalNode.Items.Add(iUnits);
                }

                // Celsius, or any mode other than FAHRENHEIT, sends no tag 13. The value 1 in the
                // byte marks Fahrenheit.
                if (this.TemperatureMode == SMTemperatureMode.FAHRENHEIT)
                {
                    XblNode tempModeNode = new XblNode(
                        13u,
                        1u,
                        new byte[1] { 1 },
                        false);
                    externalNode.Items.Add(tempModeNode);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception during building is logged and turned into a false result with a
                // null node and a resource error text. Nothing is rethrown.
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Mount samsung arrays.
        /// </summary>
        internal void MountUnitsArray()
        {
            // Appends to EnabledUnitList and EnabledOUUnits without clearing them. A second call
            // adds the enabled units again, while outdoor units are skipped when their address is
            // already present. Needs EnabledSMObjects to be set.
            foreach (SMUnit unit in this.UnitList)
            {
                if (unit.Enabled)
                {
                    this.EnabledUnitList.Add(unit);
                }
            }

            // A second pass collects outdoor units, so each distinct OutdoorUnit address of an
            // enabled unit is added once, in the order first met. For units on addresses 3, 1, 3,
            // EnabledOUUnits holds 3 then 1. Units with OutdoorUnit -1 add nothing.
            foreach (SMUnit unit in this.UnitList)
            {
                // check if ou is already array
                if (unit.Enabled && unit.OutdoorUnit != -1
                    && this.EnabledOUUnits.FindIndex(x => x.Address == unit.OutdoorUnit) == -1)
                {
                    SM_OUUnit newOu = new SM_OUUnit();
                    newOu.Address = unit.OutdoorUnit;
                    // The communication-error signal of an outdoor unit is the object with no
                    // indoor unit, that outdoor address and SignalIndex 0. Its ExternalID becomes
                    // IdxCommErr, or -1 when there is none.
                    int index = this.EnabledSMObjects.FindIndex(x => x.UnitID == -1 && x.OUid == unit.OutdoorUnit && x.SignalIndex == 0);
                    if (index != -1)
                    {
                        newOu.IdxCommErr = this.EnabledSMObjects[index].ExternalID;
                    }
                    else
                    {
                        newOu.IdxCommErr = -1;
                    }

                    this.EnabledOUUnits.Add(newOu);
                }
            }

            // The same lookup with OUid -1 finds the global communication-error signal that
            // CreateExternalXBLNode writes as tag 10.
            int idx = this.EnabledSMObjects.FindIndex(x => x.UnitID == -1 && x.SignalIndex == 0 && x.OUid == -1);
            if (idx != -1)
            {
                this.IndexAddressError = this.EnabledSMObjects[idx].ExternalID;
            }
            else
            {
                this.IndexAddressError = -1;
            }
        }
        #endregion BASIC METHODS

        #region aux fcns xbl
        /// <summary>
        /// Create samsung OU XBL Structure.
        /// </summary>
        /// <returns>Returns OU Xblnode.</returns>
        private XblNode CreateOUnitsNode()
        {
            // Tag 11 holds one array (tag 1) with an entry per enabled outdoor unit, in
            // EnabledOUUnits order. The node is returned even when the array is empty.
            XblNode node = new XblNode(11u, 0u, null, true);

            // The array is sized up front, so each slot must get its own list before elements are
            // added.
            XblArray ouArray = new XblArray(1u, 0u, null, true, this.EnabledOUUnits.Count);

            for (int i = 0; i < this.EnabledOUUnits.Count; i++)
            {
                ouArray.Items[i] = new List<XblElement>();

                // Tag 1 of each entry is the address's first BitConverter byte. On a little-endian
                // host, address 260 is sent as 4.
                byte[] temp = new byte[1] { BitConverter.GetBytes(this.EnabledOUUnits[i].Address)[0] };
                XblNode element = new XblNode(1u, 1u, temp, false);
                ouArray.Items[i].Add(element);

                // Tag 2 appears only when the unit has a communication-error signal. It uses the
                // same drop-the-leading-zero-byte rule as tag 10 of the container.
                if (this.EnabledOUUnits[i].IdxCommErr != -1)
                {
                    temp = new byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.EnabledOUUnits[i].IdxCommErr)), 0, temp, 0, 2);

                    if (temp[0] == 0)
                    {
                        temp[0] = temp[1];
                        Array.Resize(ref temp, 1);
                    }

                    XblNode element2 = new XblNode(2u, (uint)temp.Length, temp, false);
                    ouArray.Items[i].Add(element2);
                }

                // External IDs (tag 3) and conversions (tag 4) come from the OU overloads, which
                // skip SignalIndex 0 because that signal is already sent as tag 2.
                XblNode element3 = this.CreateExternalIDsNode(i, this.EnabledOUUnits);
                if (element3 != null)
                {
                    ouArray.Items[i].Add(element3);
                }

                XblNode element4 = this.CreateConversionsNode(i, this.EnabledOUUnits);
                if (element4 != null)
                {
                    ouArray.Items[i].Add(element4);
                }

                // Called once per finished entry, after all of its elements are added.
                XBLParser.UpdateArrayLenghtAndData(ref ouArray, i);
            }

            node.Items.Add(ouArray);

            return node;
        }

        /// <summary>
        /// Gives every enabled object a ConversionID, replacing the 255 placeholder set at load
        /// time. CreateConversionsNode and the OU variant skip objects still holding 255, so this
        /// must run before XBL building to send any conversions.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < this.EnabledSMObjects.Count; i++)
            {
                // 255 marks "no conversion" and is kept for objects with neither filters nor
                // operations. Otherwise JalvirixConversion.CreateConversionList returns the index,
                // with activeConversions passed along to it.
                int convId = 255;
                if (this.EnabledSMObjects[i].FilterIDs.Count > 0
                    || this.EnabledSMObjects[i].OperationIDs.Count > 0)
                {
                    convId = JalvirixConversion.CreateConversionList(
                        this.EnabledSMObjects[i].FilterIDs,
                        this.EnabledSMObjects[i].OperationIDs,
                        mFilters,
                        mOperations,
                        activeConversions);
                }

                // The changed object is built as a copy and stored back into the same slot instead
                // of being changed through the indexer.
                SMObject temp = new SMObject(this.EnabledSMObjects[i]);
                temp.ConversionID = (short)convId;
                this.EnabledSMObjects[i] = temp;
            }
        }

        /// <summary>
        /// Copies the meter index of each assignment onto the units it lists, then gives each
        /// energy meter an external ID. Every unit index in an assignment must be present in
        /// EnabledUnitList, because Find's result is used without a check; so MountUnitsArray must
        /// run first.
        /// </summary>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            foreach (MeterAssignment assignment in this.ConsumptionFunc.Assignments)
            {
                int meterIdx = assignment.MeterIndex;
                foreach (int idx in assignment.UnitIdxs)
                {
                    this.EnabledUnitList.Find(x => x.Index == idx).MeterIndex = meterIdx;
                }
            }

            // iIdx counts every meter, enabled or not, so an enabled meter's ID reflects its list
            // position. For meters [enabled, disabled, enabled], IDs are built from 0 and 2, and
            // the disabled one gets -1. All meters get ConversionID 255.
            int iIdx = 0;
            foreach (EnergyMeter eMeter in mExtraBI.EnabledEnergyMeterList)
            {
                if (eMeter.Enabled)
                {
                    eMeter.ExternalID = JalvirixSM.ConstructSMExternalID((int)SM_FIELD_TYPE.ENERGY_METER, iIdx);
                    eMeter.ConversionID = 255;
                }
                else
                {
                    eMeter.ExternalID = -1;
                    eMeter.ConversionID = 255;
                }

                iIdx++;
            }
        }

        /// <summary>
        /// Rebuilds the enabled collections of mExtraMBM from ConsumptionFunc. It assigns meter
        /// indexes to units, then gives each meter object an external ID of type MBM_TO_DIVIDE
        /// keyed by its meter index.
        /// </summary>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex = -1)
        {
            // The four enabled lists are replaced with empty ones before PopulateMBMArrays. Only
            // the objects added below, plus what PopulateMBMArrays and CreateEnabledDevicesList
            // add, end up in them.
            mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<MbmObject>();
            this.ConsumptionFunc.PopulateMBMArrays(mExtraMBM);

            // Same unit-to-meter mapping as InitializeExtraBIStructure, with the same requirement
            // that each listed unit index exists in EnabledUnitList.
            foreach (MeterAssignment assignment in this.ConsumptionFunc.Assignments)
            {
                int meterIdx = assignment.MeterIndex;
                foreach (int idx in assignment.UnitIdxs)
                {
                    this.EnabledUnitList.Find(x => x.Index == idx).MeterIndex = meterIdx;
                }
            }

            foreach (MbmObject tempObj in mExtraMBM.MbmObjects)
            {
                // The meter index found for the object also selects Meters[mIdx] below, so it must
                // be a valid position in ConsumptionFunc.Meters.
                int mIdx = this.ConsumptionFunc.GetMeterIndexOfObject(tempObj, mExtraMBM.TcpNodes);
                tempObj.ExternalID = (JalvirixSM.ConstructSMExternalID((int)SM_FIELD_TYPE.MBM_TO_DIVIDE, mIdx));
                // For meters in KWH, and only when the caller passes a conversion index, an
                // inverted operation with that index is appended to the object's operations. With
                // conversionIndex -1 nothing is added.
                if ((this.ConsumptionFunc.Meters[mIdx].MbUnits == MeterUnits.KWH) && (conversionIndex != -1))
                {
                    // Add the inverted operation for kWh meters
                    ConversionId operation = new ConversionId();
                    operation.ConversionIndex = (short)conversionIndex;
                    operation.IsInverted = true;
                    tempObj.OperationIDs.Add(operation);
                }

                mExtraMBM.EnabledMbmObjects.Add(tempObj);
            }

            // The enabled devices list is built after all objects are added, and the array is
            // sorted last.
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }

        /// <summary>
        /// Create samsung IU XBL Structure.
        /// </summary>
        /// <returns>Returns IU Xblnode.</returns>
        private XblNode CreateIUnitsNode()
        {
            // xml tag creation
            XblNode node = new XblNode(12u, 0u, null, true);

            // create enabled devices array for unit creation
            List<SMUnit> enabledUnits = this.UnitList.Where(x => x.Enabled).ToList();

            // Tag 12 holds one array with an entry per enabled unit in UnitList order. This
            // matches EnabledUnitList order when MountUnitsArray was called once.
            XblArray iuArray = new XblArray(1u, 0u, null, true, enabledUnits.Count);

            for (int i = 0; i < enabledUnits.Count; i++)
            {
                iuArray.Items[i] = new List<XblElement>();

                // Tag 1 is the unit type, tag 3 the indoor unit number, each reduced to the first
                // BitConverter byte of the int.
                byte[] temp = new byte[1] { BitConverter.GetBytes((int)enabledUnits[i].Type)[0] };
                XblNode element = new XblNode(1u, 1u, temp, false);
                iuArray.Items[i].Add(element);

                // Tag 2 is the unit's position in EnabledOUUnits, not its address. A unit whose
                // OutdoorUnit is not in that list gets -1, whose first byte is 0xFF. With outdoor
                // addresses [3, 1], a unit on address 1 sends 1.
                int ouidx = this.EnabledOUUnits.FindIndex(x => x.Address == enabledUnits[i].OutdoorUnit);
                temp = new byte[1] { BitConverter.GetBytes(ouidx)[0] };
                XblNode element2 = new XblNode(2u, 1u, temp, false);
                iuArray.Items[i].Add(element2);

                temp = new byte[1] { BitConverter.GetBytes(enabledUnits[i].IndoorUnit)[0] };
                XblNode element3 = new XblNode(3u, 1u, temp, false);
                iuArray.Items[i].Add(element3);

                // External IDs (tag 4) and conversions (tag 5) are optional and left out when the
                // unit has no matching status objects.
                XblNode element4 = this.CreateExternalIDsNode(i, enabledUnits);
                if (element4 != null)
                {
                    iuArray.Items[i].Add(element4);
                }

                XblNode element5 = this.CreateConversionsNode(i, enabledUnits);
                if (element5 != null)
                {
                    iuArray.Items[i].Add(element5);
                }

                // Tag 6 exists only for EHS units with the temperature sensor enabled.
                XblNode element6 = this.CreateOptFlagsNode(enabledUnits[i]);
                if (element6 != null)
                {
                    iuArray.Items[i].Add(element6);
                }

                // Tag 7 carries the meter index set by the Initialize*Structure methods. It is
                // written only while consumption is enabled and a meter was assigned, so units
                // without a meter send nothing.
                if (this.ConsumptionFunc.Enabled && enabledUnits[i].MeterIndex != -1)
                {
                    temp = new byte[1] { BitConverter.GetBytes(enabledUnits[i].MeterIndex)[0] };
                    XblNode invDState = new XblNode(7u, 1u, temp, false);
                    iuArray.Items[i].Add(invDState);
                }

                XBLParser.UpdateArrayLenghtAndData(ref iuArray, i);
            }

            node.Items.Add(iuArray);

            return node;
        }

        /// <summary>
        /// Builds the two-byte flag word of tag 6. For every other unit it returns null and the tag
        /// is left out.
        /// </summary>
        private XblNode CreateOptFlagsNode(SMUnit unit)
        {
            byte[] data = new byte[2];

            // The sensor flag is set in data[0] and then the array is reversed, so the node
            // carries {0x00, 0x01}.
            if (unit.TempSensor == SmTempSensor.ENABLED && unit.Type == SmUnitType.EHS)
            {
                data[0] = 1;
            }
            else
            {
                return null;
            }

            Array.Reverse(data);
            return new XblNode(6u, (uint)data.Length, data, false);
        }

        /// <summary>
        /// Creates the Conversions XBL node.
        /// </summary>
        /// <param name="unitIdx">Index of the unit.</param>
        /// <param name="enabledUnits">An array with enabled devices.</param>
        /// <returns>Conversions XBL node.</returns>
        private XblNode CreateConversionsNode(int unitIdx, List<SMUnit> enabledUnits)
        {
            // Takes the status objects of one indoor unit, matched by the unit's Index, sorted by
            // SignalIndex. Each gives one child tagged with the node number of its signal, holding
            // the one-byte ConversionID.
            List<SMObject> externalIdList = this.EnabledSMObjects.Where(
                x => x.UnitID == enabledUnits[unitIdx].Index && x.IsStatus).ToList();

            externalIdList = externalIdList.OrderBy(x => x.SignalIndex).ToList();

            XblNode node = new XblNode(5u, 0u, null, true);

            for (int i = 0; i < externalIdList.Count; i++)
            {
                // Objects without a conversion are skipped, and so is the length update at the end
                // of the loop body.
                if (externalIdList[i].ConversionID == 255)
                {
                    continue;
                }

                byte[] temp = new byte[1] { BitConverter.GetBytes(externalIdList[i].ConversionID)[0] };
                // Different signal indexes can map to the same node number. When that happens,
                // only the first object, in SignalIndex order, keeps the tag and the later ones
                // are dropped.
                int value = JalvirixSM.GetSignalNodeNumber(externalIdList[i].SignalIndex);

                bool inList = false;
                foreach (XblElement xblE in node.Items)
                {
                    if (((XblNode)xblE).tagId == value)
                    {
                        inList = true;
                        break;
                    }
                }

                if (!inList)
                {
                    XblNode element = new XblNode((uint)value, (uint)temp.Length, temp, false);
                    node.Items.Add(element);
                }

                XBLParser.UpdateNodeLenghtAndData(ref node);
            }

            // Returns null when every object was skipped, so the caller leaves tag 5 out.
            if (node.Items.Count == 0)
            {
                return null;
            }
            else
            {
                return node;
            }
        }

        /// <summary>
        /// Creates the ExternalIDs XBL node.
        /// </summary>
        /// <param name="i">Index of the i unit.</param>
        /// <param name="enabledUnits">An array with enabled devices.</param>
        /// <returns>ExternalIDs XBL node.</returns>
        private XblNode CreateExternalIDsNode(int i, List<SMUnit> enabledUnits)
        {
            // Same selection and ordering as the indoor conversions node. Each child holds the
            // bytes GetExternalIdBytes gives for the object's ExternalID and UseLinkTable flag,
            // tagged by signal node number. The first object wins on a repeated tag.
            List<SMObject> ExternalIdList = this.EnabledSMObjects.Where(
                x => x.UnitID == enabledUnits[i].Index && x.IsStatus).ToList();

            ExternalIdList = ExternalIdList.OrderBy(x => x.SignalIndex).ToList();

            // A unit with no status objects returns null at once, and tag 4 is left out of its
            // entry.
            if (ExternalIdList.Count == 0)
            {
                return null;
            }

            XblNode node = new XblNode(4u, 0u, null, true);

            for (int j = 0; j < ExternalIdList.Count; j++)
            {
                byte[] temp = JalvirixBinaryOps.GetExternalIdBytes(ExternalIdList[j].ExternalID, ExternalIdList[j].UseLinkTable);
                int value = JalvirixSM.GetSignalNodeNumber(ExternalIdList[j].SignalIndex);

                bool inList = false;
                foreach (XblElement xblE in node.Items)
                {
                    if (((XblNode)xblE).tagId == value)
                    {
                        inList = true;
                        break;
                    }
                }

                if (!inList)
                {
                    XblNode element = new XblNode((uint)value, (uint)temp.Length, temp, false);
                    node.Items.Add(element);
                }

                XBLParser.UpdateNodeLenghtAndData(ref node);
            }

            if (node.Items.Count == 0)
            {
                return null;
            }
            else
            {
                return node;
            }
        }

        /// <summary>
        /// Creates the Conversions XBL node.
        /// </summary>
        /// <param name="i">Index of the i unit.</param>
        /// <param name="enabledOutdoorUnits">An array with enabled OU devices.</param>
        /// <returns>Conversions XBL node.</returns>
        private XblNode CreateConversionsNode(int i, List<SM_OUUnit> enabledOutdoorUnits)
        {
            // Outdoor variant: objects are matched by OUid against the outdoor address.
            // SignalIndex 0 is excluded because it is the communication-error signal sent as tag
            // 2. The result goes into tag 4 of the OU entry.
            List<SMObject> conversionList = this.EnabledSMObjects.Where(
                x => x.OUid == enabledOutdoorUnits[i].Address && x.IsStatus && x.SignalIndex != 0).ToList();

            conversionList = conversionList.OrderBy(x => x.SignalIndex).ToList();

            // ConversionID 255 is skipped as on the indoor side, and a null result means no tag 4
            // for this outdoor unit.
            XblNode node = new XblNode(4u, 0u, null, true);

            for (int j = 0; j < conversionList.Count; j++)
            {
                if (conversionList[j].ConversionID == 255)
                {
                    continue;
                }
                //// VALUES
                byte[] temp = new byte[1] { BitConverter.GetBytes(conversionList[j].ConversionID)[0] };
                // Outdoor signal indexes are shifted down by one before lookup, since index 0 is
                // used by the error signal; SignalIndex 1 maps through node number 0.
                int value = JalvirixSM.GetSignalNodeNumber(conversionList[j].SignalIndex - 1);

                bool inList = false;
                foreach (XblElement xblE in node.Items)
                {
                    if (((XblNode)xblE).tagId == value)
                    {
                        inList = true;
                        break;
                    }
                }

                if (!inList)
                {
                    XblNode element = new XblNode((uint)value, (uint)temp.Length, temp, false);
                    node.Items.Add(element);
                }

                XBLParser.UpdateNodeLenghtAndData(ref node);
            }

            if (node.Items.Count == 0)
            {
                return null;
            }
            else
            {
                return node;
            }
        }

        /// <summary>
        /// Creates the ExternalIDs XBL node.
        /// </summary>
        /// <param name="i">Index of the i unit.</param>
        /// <param name="enabledOutdoorUnits">An array with enabled OU devices.</param>
        /// <returns>ExternalIDs XBL node.</returns>
        private XblNode CreateExternalIDsNode(int i, List<SM_OUUnit> enabledOutdoorUnits)
        {
            // Outdoor external IDs use tag 3 with the same selection as the outdoor conversions:
            // OUid match, status only, SignalIndex 0 excluded, sorted by SignalIndex.
            List<SMObject> ExternalIdList = this.EnabledSMObjects.Where(
                x => x.OUid == enabledOutdoorUnits[i].Address && x.IsStatus && x.SignalIndex != 0).ToList();

            ExternalIdList = ExternalIdList.OrderBy(x => x.SignalIndex).ToList();

            if (ExternalIdList.Count == 0)
            {
                return null;
            }

            XblNode node = new XblNode(3u, 0u, null, true);

            for (int j = 0; j < ExternalIdList.Count; j++)
            {
                byte[] temp = JalvirixBinaryOps.GetExternalIdBytes(ExternalIdList[j].ExternalID, ExternalIdList[j].UseLinkTable);
                // Shifted by one as in the outdoor conversions, so both tags for one outdoor
                // signal use the same child tag number.
                int value = JalvirixSM.GetSignalNodeNumber(ExternalIdList[j].SignalIndex - 1);

                bool inList = false;
                foreach (XblElement xblE in node.Items)
                {
                    if (((XblNode)xblE).tagId == value)
                    {
                        inList = true;
                        break;
                    }
                }

                if (!inList)
                {
                    XblNode element = new XblNode((uint)value, (uint)temp.Length, temp, false);
                    node.Items.Add(element);
                }

                XBLParser.UpdateNodeLenghtAndData(ref node);
            }

            if (node.Items.Count == 0)
            {
                return null;
            }
            else
            {
                return node;
            }
        }
        #endregion AUX FCNS XBL

        #region XML methods

            /// <summary>
            /// Loads protocol external params from XML node.
            /// </summary>
            /// <param name="node">Protocol xml node.</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            // Each serial parameter element must exist, because SelectSingleNode's result is used
            // directly. TemperatureMode and EnableDualSetpoint fall back to 0 and false when
            // absent. The element names match those written by GetXMLProtocol.
            this.IsRs485 = Convert.ToBoolean(node.SelectSingleNode("RS485").InnerText);

            this.Baudrate = Convert.ToInt32(node.SelectSingleNode("Baudrate").InnerText);

            this.DataBits = Convert.ToInt32(node.SelectSingleNode("DataBits").InnerText);

            this.Parity = Convert.ToInt32(node.SelectSingleNode("Parity").InnerText);

            this.PollingPeriod = Convert.ToInt32(node.SelectSingleNode("PollPeriod").InnerText);

            this.ToutResponse = Convert.ToInt32(node.SelectSingleNode("TimeoutResponse").InnerText);

            this.TrackPeriod = Convert.ToInt32(node.SelectSingleNode("TrackPeriod").InnerText);

            this.ToutRspInCheck = Convert.ToInt32(node.SelectSingleNode("TimeoutRspInCheck").InnerText);

            this.MaxMissingRspPerUnit = Convert.ToInt32(node.SelectSingleNode("MaxMissingRspPerUnit").InnerText);

            // The stored integer is cast to SMTemperatureMode without a range check.
            this.TemperatureMode = (SMTemperatureMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TemperatureMode", "0"));

            this.EnableDualSetpoint = XmlUtils.GetInnerTextWithDefault(node, "EnableDualSetpoint", false);

            // UnitList is replaced by the parsed list, while SmObjects is appended to by
            // ParseSMObjects. Loading into an object that already holds signals keeps the old
            // ones.
            XmlNode auxNode = node.SelectSingleNode("UnitsList");
            this.UnitList = this.ParseUnits(auxNode);

            auxNode = node.SelectSingleNode("ConsumptionFunction");
            this.ConsumptionFunc = new ConsumptionFunction(auxNode, false);

            auxNode = node.SelectSingleNode("Signals");
            this.ParseSMObjects(auxNode);
        }

        /// <summary>
        /// Loads Aircon Objects from XML node.
        /// </summary>
        /// <param name="auxNode">Aircon Objects XML node.</param>
        private void ParseSMObjects(XmlNode auxNode)
        {
            // A missing Signals node leaves SmObjects as it is. Inside each Signal every listed
            // child except Virtual is required.
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList nodeList = auxNode.SelectNodes("Signal");
            foreach (XmlNode node in nodeList)
            {
                SMObject tempObject = new SMObject();
                tempObject.ConfigID = Convert.ToInt16(node.SelectSingleNode("idxConfig").InnerText);
                tempObject.ExternalID = Convert.ToInt16(node.SelectSingleNode("idxExternal").InnerText);
                tempObject.FilterIDs = JalvirixConversion.ParseConversionIDs(node.SelectSingleNode("IdxFilters").InnerText);
                tempObject.OperationIDs = JalvirixConversion.ParseConversionIDs(node.SelectSingleNode("IdxOperations").InnerText);
                // ConversionID starts at the 255 placeholder; CreateConversionsTable assigns the
                // real value later.
                tempObject.ConversionID = 255;
                tempObject.UnitID = Convert.ToInt16(node.SelectSingleNode("UnitIndex").InnerText);
                tempObject.OUid = Convert.ToInt16(node.SelectSingleNode("OUIndex").InnerText);

                tempObject.IsStatus = Convert.ToBoolean(node.SelectSingleNode("IsStatus").InnerText);
                tempObject.SignalIndex = Convert.ToInt32(node.SelectSingleNode("SignalIndex").InnerText);
                tempObject.SignalSpecIndex = Convert.ToInt32(node.SelectSingleNode("SignalSpecIndex").InnerText);

                // Virtual is optional, and both its flags default to false. When it is present,
                // both the Status and Fixed attributes must exist.
                XmlNode virtualNode = node.SelectSingleNode("Virtual");
                if (virtualNode != null)
                {
                    tempObject.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                    tempObject.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
                }
                else
                {
                    tempObject.IsVirtual = false;
                    tempObject.IsFixed = false;
                }

                this.SmObjects.Add(tempObject);
            }
        }

        /// <summary>
        /// Compares counts with MaxObjects and MaxUnits directly. Unlike CheckSMParams, -1 is not
        /// treated as unlimited here, so both limits must be set before this check.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (this.EnabledSMObjects.Count > this.MaxObjects)
            {
                messageError = "The num of SM Objects for XBL creation is incorrect";
                return false;
            }

            if (this.EnabledUnitList.Count > this.MaxUnits)
            {
                messageError = "The num of SM Units for XBL creation is incorrect";
                return false;
            }

            messageError = "";
            return true;
        }

        /// <summary>
        /// Loads aircon units from XML node.
        /// </summary>
        /// <param name="auxNode">Aircon unit XML node.</param>
        /// <returns>Returns a list of units.</returns>
        private List<SMUnit> ParseUnits(XmlNode auxNode)
        {
            // The UnitsList node must exist. Every attribute except TempSensor is required; a
            // missing TempSensor reads as 0.
            List<SMUnit> unitList = new List<SMUnit>();

            XmlNodeList nodeList = auxNode.SelectNodes("Unit");
            foreach (XmlNode node in nodeList)
            {
                SMUnit temp = new SMUnit();
                temp.Index = Convert.ToInt32(node.Attributes["Index"].Value);
                temp.Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);
                temp.Description = node.Attributes["Description"].Value;
                temp.Type = (SmUnitType)Convert.ToInt32(node.Attributes["Type"].Value);
                temp.IndoorUnit = Convert.ToInt32(node.Attributes["IndoorUnit"].Value);
                temp.OutdoorUnit = Convert.ToInt32(node.Attributes["OutdoorUnit"].Value);
                temp.TempSensor = (SmTempSensor)Convert.ToInt32(
                    node.Attributes["TempSensor"] == null ? "0" : node.Attributes["TempSensor"].Value);
                unitList.Add(temp);
            }

            return unitList;
        }

        /// <summary>
        /// Gets protocol xml node to save.
        /// </summary>
        /// <param name="node">Destination node.</param>
        /// <param name="xDoc">XMl document node.</param>
        /// <returns>Returns xml node with all protocol params.</returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            // Writes the same element names ParseProtocolXML reads, so a saved node loads back to
            // the same values. Booleans are written in their ToString form and enums as their
            // integer value.
            XmlElement temp = xDoc.CreateElement("RS485");
            temp.InnerText = this.IsRs485.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("Baudrate");
            temp.InnerText = this.Baudrate.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("DataBits");
            temp.InnerText = this.DataBits.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("Parity");
            temp.InnerText = this.Parity.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("PollPeriod");
            temp.InnerText = this.PollingPeriod.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("TimeoutResponse");
            temp.InnerText = this.ToutResponse.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("TrackPeriod");
            temp.InnerText = this.TrackPeriod.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("TimeoutRspInCheck");
            temp.InnerText = this.ToutRspInCheck.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("MaxMissingRspPerUnit");
            temp.InnerText = this.MaxMissingRspPerUnit.ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("TemperatureMode");
            temp.InnerText = ((int)this.TemperatureMode).ToString();
            node.AppendChild(temp);

            temp = xDoc.CreateElement("EnableDualSetpoint");
            temp.InnerText = this.EnableDualSetpoint.ToString();
            node.AppendChild(temp);

            // The consumption element is written where ParseProtocolXML looks for
            // "ConsumptionFunction", between the global parameters and the unit list.
            temp = this.ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(temp);

            // Units and signals are written in list order, so their order is kept across a save
            // and load.
            temp = xDoc.CreateElement("UnitsList");
            for (int dev = 0; dev < this.UnitList.Count; dev++)
            {
                XmlElement UnitNode = this.CreateUnitsNode(dev, xDoc);
                temp.AppendChild(UnitNode);
            }

            node.AppendChild(temp);

            temp = xDoc.CreateElement("Signals");
            for (int dev = 0; dev < this.SmObjects.Count; dev++)
            {
                XmlElement ObjectNode = this.CreateObjectNode(dev, xDoc);
                temp.AppendChild(ObjectNode);
            }

            node.AppendChild(temp);

            return node;
        }

        /// <summary>
        /// Creates an XML Node for units.
        /// </summary>
        /// <param name="i">Index of the unit.</param>
        /// <param name="xDoc">XML document.</param>
        /// <returns>Returns an XML Node.</returns>
        private XmlElement CreateUnitsNode(int i, XmlDocument xDoc)
        {
            // Writes all seven attributes ParseUnits reads, including TempSensor as an integer.
            // Description must be non-null because ToString is called on it.
            XmlElement temp = xDoc.CreateElement("Unit");
            temp.SetAttribute("Index", this.UnitList[i].Index.ToString());
            temp.SetAttribute("Enabled", this.UnitList[i].Enabled.ToString());
            temp.SetAttribute("Description", this.UnitList[i].Description.ToString());
            temp.SetAttribute("Type", ((int)this.UnitList[i].Type).ToString());
            temp.SetAttribute("IndoorUnit", this.UnitList[i].IndoorUnit.ToString());
            temp.SetAttribute("OutdoorUnit", this.UnitList[i].OutdoorUnit.ToString());
            temp.SetAttribute("TempSensor", ((int)this.UnitList[i].TempSensor).ToString());
            return temp;
        }

        /// <summary>
        /// Creates an XML Node for Air Conditioner Objects.
        /// </summary>
        /// <param name="i">Index of the AC Object</param>
        /// <param name="xDoc">XML document.</param>
        /// <returns>Returns an XML Node.</returns>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            // The ID attribute repeats idxConfig; ParseSMObjects reads only the child element.
            XmlElement ItemNode = xDoc.CreateElement("Signal");
            ItemNode.SetAttribute("ID", this.SmObjects[i].ConfigID.ToString());

            XmlElement element = xDoc.CreateElement("idxConfig");
            element.InnerText = this.SmObjects[i].ConfigID.ToString();
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("idxExternal");
            element.InnerText = this.SmObjects[i].ExternalID.ToString();
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("IdxOperations");
            // Conversion references are written as "index,flag" pairs joined by ";", with flag 1
            // for inverted. Operations [(3, inverted), (5, not inverted)] give "3,1;5,0", and an
            // empty list gives an empty string.
            string convList = "";
            for (int j = 0; j < this.SmObjects[i].OperationIDs.Count; j++)
            {
                convList += this.SmObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (this.SmObjects[i].OperationIDs[j].IsInverted)
                {
                    convList += ",1";
                }
                else
                {
                    convList += ",0";
                }

                if (j != this.SmObjects[i].OperationIDs.Count - 1)
                {
                    convList += ";";
                }
            }

            element.InnerText = convList;
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("IdxFilters");
            convList = "";
            for (int j = 0; j < this.SmObjects[i].FilterIDs.Count; j++)
            {
                convList += this.SmObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (this.SmObjects[i].FilterIDs[j].IsInverted)
                {
                    convList += ",1";
                }
                else
                {
                    convList += ",0";
                }

                if (j != this.SmObjects[i].FilterIDs.Count - 1)
                {
                    convList += ";";
                }
            }

            element.InnerText = convList;
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("UnitIndex");
            element.InnerText = this.SmObjects[i].UnitID.ToString();
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("OUIndex");
            element.InnerText = this.SmObjects[i].OUid.ToString();
            ItemNode.AppendChild(element);

            // Virtual is always written, so saved files always carry both flags.
            element = xDoc.CreateElement("Virtual");
            element.SetAttribute("Status", this.SmObjects[i].IsVirtual.ToString());
            element.SetAttribute("Fixed", this.SmObjects[i].IsFixed.ToString());
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("IsStatus");
            element.InnerText = this.SmObjects[i].IsStatus.ToString();
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("SignalIndex");
            element.InnerText = this.SmObjects[i].SignalIndex.ToString();
            ItemNode.AppendChild(element);

            element = xDoc.CreateElement("SignalSpecIndex");
            element.InnerText = this.SmObjects[i].SignalSpecIndex.ToString();
            ItemNode.AppendChild(element);

            return ItemNode;
        }
        #endregion XML methods

        /// <summary>
        /// Renumbers every object so that ConfigID and ExternalID equal its list position, both
        /// cast to short.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < this.SmObjects.Count; i++)
            {
                SMObject temp = new SMObject(this.SmObjects[i]);
                temp.ConfigID = (short)i;
                temp.ExternalID = (short)i;
                this.SmObjects[i] = temp;
            }
        }

        /// <summary>
        /// Appends a new object whose ConversionID is the 255 placeholder. An optional operation is
        /// attached only when conversionID is not -1, and ouIndex defaults to -1 for objects tied
        /// to no outdoor unit.
        /// </summary>
        public void CreateSMObject(int idxConfig, int idxExternal, int unitIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, int ouIndex = -1, int conversionID = -1, bool conversionInverted = false)
        {
            SMObject temp = new SMObject();
            temp.ConfigID = (short)idxConfig;
            temp.ExternalID = (short)idxExternal;
            temp.UnitID = unitIndex;
            temp.OUid = ouIndex;

            temp.FilterIDs = new List<ConversionId>();
            temp.OperationIDs = new List<ConversionId>();

            if (conversionID != -1)
            {
                ConversionId operation = new ConversionId();
                operation.ConversionIndex = (short)conversionID;
                operation.IsInverted = conversionInverted;
                temp.OperationIDs.Add(operation);
            }

            temp.ConversionID = 255;
            temp.IsVirtual = isVirtual;
            temp.IsFixed = isFixed;
            temp.IsStatus = isStatus;
            temp.SignalIndex = signalIndex;
            temp.SignalSpecIndex = signalSpecIndex;
            this.SmObjects.Add(temp);
        }

        /// <summary>
        /// Fills the row from the object at position i, with UnitList passed along to GenerateRow.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            this.SmObjects[i].GenerateRow(row, this.UnitList);
        }

        /// <summary>
        /// Performs no checks and returns the row unchanged; isCorrect is not touched.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Drops filter and operation references that point past the end of the current conversion
        /// lists. For three filters, FilterIDs with indexes [1, 4, 2] become [1, 2].
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < this.SmObjects.Count; i++)
            {
                SMObject temp = new SMObject(this.SmObjects[i]);
                // Walking backwards means RemoveAt never shifts an entry that has not been checked
                // yet.
                for (int fIdx = temp.FilterIDs.Count; fIdx > 0; fIdx--)
                {
                    if (temp.FilterIDs[fIdx - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        temp.FilterIDs.RemoveAt(fIdx - 1);
                    }
                }

                for (int oIdx = temp.OperationIDs.Count; oIdx > 0; oIdx--)
                {
                    if (temp.OperationIDs[oIdx - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        temp.OperationIDs.RemoveAt(oIdx - 1);
                    }
                }

                this.SmObjects[i] = temp;
            }
        }

        internal bool IsEnabledDevice(SMObject smObject)
        {
            return true;
        }

        /// <summary>
        /// Saves only the index and unit cells of the row. The object is marked fixed and not
        /// virtual, and all other fields are kept from the current object.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            SMObject temp = new SMObject(this.SmObjects[rowIndex]);
            // The grid shows a 1-based index, so a cell value of 7 is stored as ConfigID 6.
            temp.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1);
            temp.UnitID = JalvirixSM.GetIndexFromGroupName(tempDataRow.Cells[COL_UNIT].Value.ToString());
            temp.IsFixed = true;
            temp.IsVirtual = false;
            this.SmObjects[rowIndex] = temp;
        }

        /// <summary>
        /// Only non-virtual status objects are writable.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (!this.SmObjects[index].IsVirtual && this.SmObjects[index].IsStatus)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shifts the ConfigID of every object after position offset by increment and sets
        /// ExternalID to the same value. With offset 2 and increment 1, objects from position 3
        /// onward move up by one, and those at 0 to 2 stay.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int idk = offset + 1; idk < this.SmObjects.Count; idk++)
            {
                int idxConfig = this.SmObjects[idk].ConfigID + increment;
                SMObject temp = new SMObject(this.SmObjects[idk]);
                temp.ConfigID = (short)idxConfig;
                temp.ExternalID = (short)idxConfig;
                this.SmObjects[idk] = temp;
            }
        }

        /// <summary>
        /// Builds an object from a row without looking up SmObjects. offsetColumn moves every cell
        /// index, for rows where this protocol's cells do not start at cell 0. The spec, signal and
        /// OU cells must hold strings, since they are cast to string.
        /// </summary>
        internal SMObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            SMObject temp = new SMObject();
            temp.ConfigID = offsetCfgId;
            temp.ExternalID = (short)temp.ConfigID;
            temp.UnitID = JalvirixSM.GetIndexFromGroupName(row.Cells[COL_UNIT + offsetColumn].Value.ToString());

            // The OU cell is read only for objects with no indoor unit; when the unit cell names a
            // unit, OUid stays -1 whatever the OU cell holds.
            if ((string)row.Cells[COL_OU + offsetColumn].Value != "-" && temp.UnitID == -1)
            {
                temp.OUid = Convert.ToInt32((string)row.Cells[COL_OU + offsetColumn].Value);
            }
            else
            {
                temp.OUid = -1;
            }

            temp.IsFixed = true;
            temp.IsVirtual = false;
            // A dash means "not set" and becomes -1; any other text must parse as an integer.
            if ((string)row.Cells[COL_SPECINDEX + offsetColumn].Value == "-")
            {
                temp.SignalSpecIndex = -1;
            }
            else
            {
                temp.SignalSpecIndex = Convert.ToInt32((string)row.Cells[COL_SPECINDEX + offsetColumn].Value);
            }

            if ((string)row.Cells[COL_SIGINDEX + offsetColumn].Value == "-")
            {
                temp.SignalIndex = -1;
            }
            else
            {
                temp.SignalIndex = Convert.ToInt32((string)row.Cells[COL_SIGINDEX + offsetColumn].Value);
            }
            return temp;
        }

        /// <summary>
        /// Counts enabled units against MaxUnits, with -1 meaning no limit. The error text ends
        /// with the limit's value.
        /// </summary>
        internal bool CheckSMParams(out string errorMessage)
        {
            int enabledUnits = 0;
            foreach (SMUnit unit in this.UnitList)
            {
                if (unit.Enabled)
                {
                    enabledUnits++;
                }
            }

            if (enabledUnits > this.MaxUnits && this.MaxUnits != -1)
            {
                errorMessage = Properties.Resources.error_maxUnits + this.MaxUnits.ToString();
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Gets the external protocol's tab name.
        /// </summary>
        /// <returns>External protocol's tab name.</returns>
        public override string GetTabName()
        {
            return this.myTabName;
        }

        public override string GetPrefix()
        {
            return this.myPrefix;
        }

        /// <summary>
        /// Adds the unit, IU and OU cell positions shifted by offset; the index column stays
        /// hidden.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_UNIT + offset);
            visibleCols.Add(COL_IU + offset);
            visibleCols.Add(COL_OU + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Prefers the object in EnabledSMObjects, which carries the ConversionID from
        /// CreateConversionsTable, and falls back to SmObjects. Both line builders read the result
        /// without a null check, so objConfigID must exist in one of the lists.
        /// </summary>
        internal SMObject GetSortedObject(int objConfigID)
        {
            if (this.EnabledSMObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return this.EnabledSMObjects.Find(x => x.ConfigID == objConfigID);
            }

            return this.SmObjects.Find(x => x.ConfigID == objConfigID);
        }

        /// <summary>
        /// The unit list is copied with ToList before being handed to the form.
        /// </summary>
        internal void LoadFormOptions(frmExternalSM externalForm, V6CommObject mComm)
        {
            externalForm.InitializeUnitsArray(this.UnitList.ToList());
            externalForm.InitializeComms(mComm);

            externalForm.InitializeLicense(this.MaxUnits);
            externalForm.InitializeConsumption(this.ConsumptionFunc);
            // Both form flags are true while parameters are loaded and the table is filled, and
            // are cleared only after FillUnitsTable.
            externalForm.AutoChangeTable = true;
            externalForm.LoadingForm = true;
            externalForm.LoadGlobalParams(this.TemperatureMode, this.EnableDualSetpoint);
            externalForm.LoadConsumptionParams();
            externalForm.FillUnitsTable();
            externalForm.LoadingForm = false;
            externalForm.AutoChangeTable = false;
        }

        /// <summary>
        /// The index, IU and OU columns sort numerically; the unit column and all others do not.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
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
        /// Only the IU and OU columns are checked. Each must pass TypeUtils.CheckUIntAndDash, and a
        /// failure returns ERROR_FORMAT with an empty message. Other columns are accepted as they
        /// are.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool ret = true;

            switch (columnIndex)
            {
                case _COL_INDEX:
                    break;

                case _COL_IU:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out _))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }

                    break;

                case _COL_OU:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out _))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }

                    break;
                default:
                    break;
            }

            error = RowValidation.OK;
            return ret;
        }

        /// <summary>
        /// Expects a line of the form prefix:HEXID=value;... . The hex ID holds bit flags and
        /// indexes, which are used to find the enabled object; id receives its ConfigID and value
        /// the parsed number.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, bool useReadDistinction = false)
        {
            string[] temp = line.Split('=');
            // The ID is hexadecimal after the first colon of the part before '='.
            int intID = int.Parse(temp[0].Split(':')[1], NumberStyles.HexNumber);
            // Bit 15 marks a global signal, bit 14 a read, and a clear bit 13 an indoor unit. Bits
            // 6 to 12 hold the unit position and bits 0 to 5 the signal. For ID 4085: bit 14 is
            // set, bit 13 clear, unit position (0x4085 & 0x1FC0) >> 6 = 2, and signal 0x05 = 5.
            bool isGlobal = ((intID & (1 << 15)) >> 15) == 1;
            bool isRead = ((intID & (1 << 14)) >> 14) == 1;
            bool isIU = ((intID & (1 << 13)) >> 13) == 0;
            int unitIndex = (intID & (127 << 6)) >> 6;
            int signalIndex = intID & 63;

            // For indoor units the decoded value is a position in EnabledUnitList and is turned
            // into the unit's Index here. When the position is past the end of the list, the raw
            // value is kept.
            if (!isGlobal && unitIndex != -1 && isIU && this.EnabledUnitList.Count > unitIndex)
            {
                unitIndex = this.EnabledUnitList[unitIndex].Index;
            }

            SMObject lookfor;
            // Global signals match on UnitID and OUid both -1.
            if (isGlobal)
            {
                lookfor = this.EnabledSMObjects.Find(x => x.UnitID == -1 && x.OUid == -1 && x.SignalIndex == signalIndex);
            }
            else if (isIU)
            {
                // With useReadDistinction, a read ID matches only non-status objects and any other
                // ID only status objects.
                if (useReadDistinction)
                {
                    lookfor = this.EnabledSMObjects.Find(x => x.UnitID == unitIndex
                        && x.SignalIndex == signalIndex && x.IsStatus == !isRead);
                }
                else
                {
                    lookfor = this.EnabledSMObjects.Find(x => x.UnitID == unitIndex && x.SignalIndex == signalIndex);
                }
            }
            else
            {
                // For outdoor signals the decoded position indexes EnabledOUUnits directly, so it
                // must be within that list, and the match uses the outdoor address.
                int outdoorUnitAddress = this.EnabledOUUnits[unitIndex].Address;
                lookfor = this.EnabledSMObjects.Find(x => x.OUid == outdoorUnitAddress && x.SignalIndex == signalIndex);
            }

            // A matching object must exist, since its ConfigID is read without a check.
            id = lookfor.ConfigID;
            // A value field of "f" is reported as 255.0. Anything else is parsed with the
            // invariant culture, so "21.5" reads as 21.5 on every locale.
            if (temp[1].Split(';')[0] == "f")
            {
                value = (double)255.0;
            }
            else
            {
                value = float.Parse(temp[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Builds an update line for one object from its relative indoor or outdoor position. The
        /// "1SM:" prefix is added only when JalvirixSM returns a non-empty line.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            string line;
            SMObject tempObject = this.GetSortedObject(objConfigID);
            int relIuIdx = -1;
            int relOuIdx = -1;
            // An object tied to an indoor unit uses only the indoor position. The outdoor position
            // is looked up only when there is no indoor unit, and global objects keep both at -1.
            if (tempObject.UnitID != -1)
            {
                relIuIdx = JalvirixSM.GetRelativeIUIndex(tempObject, this.EnabledUnitList);
            }
            else if (tempObject.OUid != -1)
            {
                relOuIdx = JalvirixSM.GetRelativeOUIndex(tempObject, this.EnabledOUUnits);
            }

            line = JalvirixSM.CreateSignalViewerLineNoPrefix(tempObject, value, relIuIdx, relOuIdx, this.TemperatureMode);

            if (line == "")
            {
                line = "";
            }
            else
            {
                line = "1SM:" + line;
            }

            return line;
        }

        /// <summary>
        /// Builds a query line for a status object; non-status objects get an empty string.
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            SMObject tempObject = this.GetSortedObject(objConfigID);
            if (!tempObject.IsStatus)
            {
                return "";
            }

            int relIuIdx = -1;
            int relOuIdx = -1;
            if (tempObject.UnitID != -1)
            {
                relIuIdx = JalvirixSM.GetRelativeIUIndex(tempObject, this.EnabledUnitList);
            }
            else if (tempObject.OUid != -1)
            {
                relOuIdx = JalvirixSM.GetRelativeOUIndex(tempObject, this.EnabledOUUnits);
            }

            // The ID is written as uppercase hex padded to eight digits, so ID 0x4085 gives
            // "1SM:00004085?".
            string value = JalvirixSM.ConstructSMExternalID(tempObject, relIuIdx, relOuIdx, false).ToString("X");
            value = value.PadLeft(8, '0');
            return "1SM:" + value + "?";
        }

        /// <summary>
        /// Same enabled-unit limit as CheckSMParams with -1 meaning no limit, but it reports the
        /// license resource text.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (this.MaxUnits != -1)
            {
                if (this.UnitList.Where(x => x.Enabled).ToList().Count > this.MaxUnits)
                {
                    errorMessage = Properties.Resources.license_maxUnits;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Tags 1 to 9 must all be present. Tags 11 and 12 are optional, but when found their
        /// entries are checked by CheckOuInfoFromXBL and CheckIuInfoFromXBL. Tags 10 and 13 are not
        /// checked.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            // RS485
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1, null, -1))
            {
                return false;
            }

            // Baudrate
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2, null, -1))
            {
                return false;
            }

            // Data bits
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3, null, -1))
            {
                return false;
            }

            // Parity
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4, null, -1))
            {
                return false;
            }

            // Polling period
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5, null, -1))
            {
                return false;
            }

            // Timeout response
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6, null, -1))
            {
                return false;
            }

            // Track period
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 7, null, -1))
            {
                return false;
            }

            // Timeout response on init or check
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 8, null, -1))
            {
                return false;
            }

            // Max response errors
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 9, null, -1))
            {
                return false;
            }

            // Outdoor units
            if ((JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 11, null, -1)) &&
                (!this.CheckOuInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 11, null, -1))))
            {
                return false;
            }

            // Indoor units
            if ((JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 12, null, -1)) &&
                (!this.CheckIuInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 12, null, -1))))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each outdoor entry must contain tag 1, the address.
        /// </summary>
        private bool CheckOuInfoFromXBL(XblNode portsNode)
        {
            // The first child is taken as the unit array, as CreateOUnitsNode builds it with the
            // array as the only child.
            XblArray itemsArray = (XblArray)portsNode.Items[0];

            for (int outdoorunit = 0; outdoorunit < itemsArray.Items.Count(); outdoorunit++)
            {
                if (!JalvirixXBL.CheckArrayByTag(itemsArray, outdoorunit, 1, null, -1))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each indoor entry must contain tags 1 to 3: the type, the outdoor position and the
        /// indoor unit number. The optional tags 4 to 7 are not checked.
        /// </summary>
        private bool CheckIuInfoFromXBL(XblNode portsNode)
        {
            XblArray itemsArray = (XblArray)portsNode.Items[0];

            for (int indoorunit = 0; indoorunit < itemsArray.Items.Count(); indoorunit++)
            {
                if (!JalvirixXBL.CheckArrayByTag(itemsArray, indoorunit, 1, null, -1))
                {
                    return false;
                }

                if (!JalvirixXBL.CheckArrayByTag(itemsArray, indoorunit, 2, null, -1))
                {
                    return false;
                }

                if (!JalvirixXBL.CheckArrayByTag(itemsArray, indoorunit, 3, null, -1))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Return software licenses depending on HW platform.
        /// </summary>
        /// <param name="platform">PlatformGW Type.</param>
        /// <returns>License bounds depending on the platform.</returns>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            // KTS, the default, gets its own four-entry list; every other platform gets the
            // three-entry list.
            if (platform == PlatformGw.KTS)
            {
                return new string[] { "004 - 4 Indoor Units / 4 Outdoor Units",
                                     "008 - 8 Indoor Units / 4 Outdoor Units",
                                     "016 - 16 Indoor Units / 16 Outdoor Units",
                                     "064 - 64 Indoor Units / 64 Outdoor Units" };
            }
            else
            {
                return new string[] { "XXS - 4 Indoor Units / 16 Outdoor Units",
                                     "Small - 16 Indoor Units / 16 Outdoor Units",
                                     "Medium - 64 Indoor Units / 16 Outdoor Units" };
            }
        }
    }
}
