/*
 * Keeps the settings of an external unit protocol (serial and polling values, indoor units grouped
 * under outdoor addresses, the signals tied to them, and an optional consumption-meter function)
 * and moves them between three forms: XML in the project file, DataGridView rows in the editor,
 * and a tagged binary XBL node tree. ParseProtocolXML and GetXMLProtocol round-trip the full
 * lists. MountUnitsArray builds the enabled unit lists, and EnabledHsObjects, which the class
 * reads but never fills, must be set before the XBL builders, the conversion table or the id
 * parsers run. Positions in these enabled lists, not stored indexes, go into the binary unit
 * arrays and into the 16-bit hex ids used in request and change-of-value text lines. When
 * CsnetConfig.Enabled is set, XBL creation, the prefix and the value lines are passed to the
 * Modbus protocol held in CsnetConfig, which GenerateCsnetMbmObjects fills from the enabled
 * signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB.External;
using QuameTix.Common_classes;

using static QuameTix.Protocols.HS.JalvirixHs;

using QuameTix.JalvirixUtils;
using SelroTor;
namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// One instance holds both the full lists, which are saved to XML, and the enabled subsets,
    /// which are written to the device. Each public override answers the ExternalProtocol contract
    /// for this protocol, either directly or by passing the call to the CSNET Modbus protocol.
    /// </summary>
    public class ExternalHs : ExternalProtocol
    {
        /********************\
        *     Attributes     *
        \********************/

        #region FORM DEFINITIONS
        private const int _COL_INDEX = 0;
        /// <summary>
        /// Cell positions 0 to 5 of a signal row. They are const so CheckAllowedValue can use them
        /// as case labels, and GetVisibleColumns and SortByNumber compare or shift them by a
        /// caller's offset. The IU and OU positions are 3 and 2, not in the order the names are
        /// declared.
        /// </summary>
        private const int _COL_UNIT = 1;
        private const int _COL_OU = 2;
        private const int _COL_IU = 3;
        private const int _COL_SPECINDEX = 4;
        private const int _COL_SIGINDEX = 5;
        public const int MAX_STRING_LENGTH = 128;

        /// <summary>
        /// Read-only instance views of the private positions, for callers that hold an object
        /// rather than the type.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_UNIT { get { return _COL_UNIT; } }
        public int COL_IU { get { return _COL_IU; } }
        public int COL_OU { get { return _COL_OU; } }
        public int COL_SPECINDEX { get { return _COL_SPECINDEX; } }
        public int COL_SIGINDEX { get { return _COL_SIGINDEX; } }
        #endregion

        #region FORM RELATED ELEMENTS
        /// <summary>
        /// Null when the constructor is told not to build a form; GetMyForm sets it again on every
        /// call.
        /// </summary>
        private frmExternalHs _myForm;
        /// <summary>
        /// The four grid columns built by InitializeDataColumns and returned by GetExternalCols.
        /// There are no columns for the spec and signal index positions.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_unit;
        private DataGridViewColumn ch_iu;
        private DataGridViewColumn ch_ou;
        #endregion

        #region OBJECTS
        /// <summary>
        /// UnitList and HsObjects are the full lists that are saved to XML. GetWriteEnabled,
        /// PopulateRow, the row checks and ReorderIdxConfigs index into HsObjects directly.
        /// </summary>
        public List<HsUnit> UnitList { get; set; }
        public List<HsObject> HsObjects { get; set; }

        /// <summary>
        /// EnabledUnitList keeps UnitList order, so the unit position carried in a parsed external
        /// id is a position in this list. EnabledOUUnits holds one entry per distinct outdoor
        /// address, in order of first appearance.
        /// </summary>
        public List<HsUnit> EnabledUnitList { get; set; }
        public List<Hs_OuUnit> EnabledOUUnits { get; set; }
        /// <summary>
        /// The constructor does not create this list. It has to be assigned before
        /// CreateConversionsTable, the node builders, GenerateCsnetMbmObjects or the id parsers use
        /// it.
        /// </summary>
        public List<HsObject> EnabledHsObjects { get; set; }

        public List<HsObject> HsObjectsForRestore { get; set; }
        #endregion

        #region CONFIG_PARAMETERS
        /// <summary>
        /// Serial and timing values. ParseProtocolXML reads them, GetXMLProtocol writes them back
        /// under the same element names, and CreateExternalXBLNode emits them as tags. Apart from
        /// the baudrate, each is written to the device as a single byte.
        /// </summary>
        private bool isRS485;
        private int baudrate;
        private int dataBits;
        private int parity;
        private int checkDataPeriod;

        private int controlSystem;
        private int controlAddress;

        private int basicPollPeriodDataReqOU;
        private int checkPollPeriodDataReqOU;
        private int dataRequePollPeriod;
        private int autoAddressInterval;
        private int autoAddressTout03;
        private int autoAddressTout47;
        private int connConfirmSilenceInterval;
        private int contProcessMaxInternal;

        /// <summary>
        /// TemperatureMode decides whether the Fahrenheit tag is written and is passed to the
        /// value-line formatter. WorkingMode together with the Hitachi flag decides whether the
        /// PSC6RAD tag is written.
        /// </summary>
        public HsTemperatureMode TemperatureMode { get; set; }
        public HsConfigMode WorkingMode { get; set; }
        #endregion

        #region EXTERNAL CSNET
        /// <summary>
        /// Null until ParseProtocolXML or CheckIntegrityXBL assigns it. Most methods read
        /// CsnetConfig.Enabled without a null check, so they need one of those calls to have run
        /// first.
        /// </summary>
        public HiCsnetConfig CsnetConfig { get; set; }
        #endregion

        /// <summary>
        /// Its Assignments feed the MeterIndex of enabled units, and its Enabled flag decides
        /// whether CreateIUnitsNode writes the consumption tag.
        /// </summary>
        public ConsumptionFunction ConsumptionFunc { get; set; }

        /// <summary>
        /// Fixed at construction. It selects the prefix and tab name, the form variant, how rows
        /// are generated and the line prefix from GetHSHIPrefix, and it gates the PSC6RAD tag.
        /// </summary>
        private readonly bool _isHitachi;
        //Tab definition
        private readonly string _myTabName = "Hisense";
        /// <summary>
        /// Readonly, but the constructor may still replace it and the tab name before the object is
        /// used.
        /// </summary>
        private readonly string _myPrefix = "HS";

        /// <summary>
        /// CheckThisExcelRow value-checks this many leading cells and requires exactly two more.
        /// With the default of 4, a row needs 6 cells.
        /// </summary>
        public int ColumnsCount { get; set; } = 4;
        /// <summary>
        /// A value of -1 turns off the limit in CheckHIParams and CheckLicense. LoadFormOptions
        /// also passes it to the form.
        /// </summary>
        public int MaxUnits { get; set; } = -1;

        /********************\
        *     Constructor    *
        \********************/
        public ExternalHs(bool isHitachi, bool initializeForm=true)
        {
            // With initializeForm false no form is built here, yet GetMyForm still creates one on
            // request.
            if (initializeForm)
            {
                _myForm = new frmExternalHs(isHitachi);
            }
            // The lists start empty so later Add calls and Find lookups work. EnabledHsObjects and
            // HsObjectsForRestore are left unset.
            HsObjects = new List<HsObject>();
            UnitList = new List<HsUnit>();
            EnabledOUUnits = new List<Hs_OuUnit>();
            EnabledUnitList = new List<HsUnit>();
            ConsumptionFunc = new ConsumptionFunction(false);
            // The columns do not depend on the Hitachi flag, so they can be built before it is
            // stored.
            InitializeDataColumns();

            // The prefix and tab name keep their initializer values unless isHitachi is true, in
            // which case they become HI and the alternative tab name.
            _isHitachi = isHitachi;
            if (_isHitachi)
            {
                _myPrefix = "HI";
                _myTabName = "Hitachi";
            }
        }

        /********************\
        *      Methods       *
        \********************/
        public override Form GetMyForm()
        {
            // Makes a new form on each call, replacing any form built in the constructor.
            _myForm = new frmExternalHs(_isHitachi);
            // The caller gets the fresh instance, and any form from the constructor is no longer
            // referenced here.
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            // The same column instances are returned on every call, in the order index, unit, IU,
            // OU.
            return new List<DataGridViewColumn>()
            {
                ch_index,
                ch_unit,
                ch_iu,
                ch_ou
            };
        }
        /// <summary>
        /// Only builds the column objects; adding them to a grid is up to whoever calls
        /// GetExternalCols.
        /// </summary>
        public void InitializeDataColumns()
        {

            // One text-box cell serves as the template for all four columns; the grid clones the
            // template when it makes new cells.
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            #region Definition of columns
            // The index column is hidden, read-only and typed uint. The other three columns have
            // no ValueType, so their cells hold text that CheckAllowedValue reads as strings.
            // Names and tooltips come from resources and follow the UI language.
            ch_index = new DataGridViewColumn()
            {
                Name = Properties.Resources.sm_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_indexTooltip
            };
            ch_unit = new DataGridViewColumn()
            {
                Name = Properties.Resources.sm_unit,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_unitTooltip
            };
            ch_iu = new DataGridViewColumn()
            {
                Name = Properties.Resources.sm_iu,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_IUTooltip
            };
            ch_ou = new DataGridViewColumn()
            {
                Name = Properties.Resources.sm_ou,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Properties.Resources.sm_OUTooltip
            };
            #endregion
        }

        /// <summary>
        /// Returns ERROR for a wrong cell count or an unknown signal, the code from
        /// CheckAllowedValue for a bad cell, and OK otherwise. errorMessage is empty unless the
        /// signal lookup fails.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";

            // A row must hold ColumnsCount cells plus two extra; the extra cells aren't
            // value-checked below.
            if (tempRow.Cells.Count != ColumnsCount + 2) return RowValidation.ERROR;
            RowValidation error;
            // Cell i goes to CheckAllowedValue as column i with row index -1. With the default
            // count, cells 0 to 3 are passed, but only cells 2 (OU) and 3 (IU) are actually
            // format-checked.
            for (int i = 0; i < ColumnsCount; i++)
            {
                // A null cell value throws here instead of returning a validation result.
                string value = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, value, out errorMessage, out error)) return error;
            }

            // The row is turned into an HsObject only so its unit, signal index and spec index can
            // be compared with existing signals; nothing is added to HsObjects here.
            HsObject newObject = new HsObject(tempRow);
            // The row is only accepted when a signal with the same unit, signal index and spec
            // index already exists.
            if (!HsObjects.Any(x=>(x.UnitID==newObject.UnitID) && (x.SignalIndex==newObject.SignalIndex) && ((x.SignalSpecIndex == newObject.SignalSpecIndex))))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }
        //-------------------------------------------------------------------
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag=-1)
        {
            // Stays empty on success; only the catch block sets a message.
            messageError = "";
            // Any exception raised while building, including one from the unit node builders, is
            // logged and reported as false with a null node and a resource message.
            try
            {
                // In CSNET mode the whole binary node comes from the Modbus configuration and none
                // of the serial or unit fields below are written.
                if (CsnetConfig.Enabled)
                {
                    return CsnetConfig.MbmProtocol.CreateExternalXBLNode(out externalNode, out messageError);
                }
                // Tag order below is the order CheckIntegrityXblHs looks for them; keep both in
                // step.
                externalNode = new XblNode(JalvirixHs.FIELD_HS_MAIN_ELEMENT_TAG, 0, null, true);

                // The RS485 flag is sent as one byte, 1 for true and 0 for false.
                byte[] data = new byte[1];
                data[0] = (isRS485 == true) ? (byte)1 : (byte)0;
                XblNode rs485Node = new XblNode(JalvirixHs.FIELD_HS_ENABLE_RS485, sizeof(byte), data, false);
                externalNode.Items.Add(rs485Node);

                // Baudrate is the only 4-byte field and is byte-reversed before it is written; all
                // other settings keep only the low byte of their int, so values above 255 wrap.
                data = BitConverter.GetBytes(XBLParser.ReverseBytes((uint)baudrate));
                // The only multi-byte setting; its declared length of 4 matches the four bytes
                // from GetBytes.
                XblNode baudrateNode = new XblNode(JalvirixHs.FIELD_HS_BAUDRATE, sizeof(uint), data);
                externalNode.Items.Add(baudrateNode);

                data = new byte[1];
                // GetBytes gives the low byte first on a little-endian machine, so index 0 is the
                // low byte. For example, dataBits 8 gives 0x08 and a stored 300 (0x12C) gives
                // 0x2C.
                data[0] = BitConverter.GetBytes(dataBits)[0];
                XblNode dataBitsNode = new XblNode(JalvirixHs.FIELD_HS_BITS_DATOS, sizeof(byte), data, false);
                externalNode.Items.Add(dataBitsNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(parity)[0];
                XblNode parityNode = new XblNode(JalvirixHs.FIELD_HS_PARIDAD, sizeof(byte), data, false);
                externalNode.Items.Add(parityNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(controlSystem)[0];
                XblNode controlSystemNode = new XblNode(JalvirixHs.FIELD_HS_CONTROL_SYSTEM, sizeof(byte), data, false);
                externalNode.Items.Add(controlSystemNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(controlAddress)[0];
                XblNode controlAddressNode = new XblNode(JalvirixHs.FIELD_HS_CONTROL_ADDRESS, sizeof(byte), data, false);
                externalNode.Items.Add(controlAddressNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(checkDataPeriod)[0];
                XblNode checkDataPerioNode = new XblNode(JalvirixHs.FIELD_HS_CHECK_DATA_PERIOD, sizeof(byte), data, false);
                externalNode.Items.Add(checkDataPerioNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(dataRequePollPeriod)[0];
                XblNode disDataReqDesPerioNode = new XblNode(JalvirixHs.FIELD_HS_DATA_REQ_POLL_PERIOD, sizeof(byte), data, false);
                externalNode.Items.Add(disDataReqDesPerioNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(autoAddressInterval)[0];
                XblNode autoAddresIntervalNode = new XblNode(JalvirixHs.FIELD_HS_AUTO_ADDRESSING_INTERVAL, sizeof(byte), data, false);
                externalNode.Items.Add(autoAddresIntervalNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(autoAddressTout03)[0];
                XblNode autoAddresTo03Node = new XblNode(JalvirixHs.FIELD_HS_AUTO_ADDRESSING_TOUT_0_3, sizeof(byte), data, false);
                externalNode.Items.Add(autoAddresTo03Node);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(autoAddressTout47)[0];
                XblNode autoAddresTo47Node = new XblNode(JalvirixHs.FIELD_HS_AUTO_ADDRESSING_TOUT_4_7, sizeof(byte), data, false);
                externalNode.Items.Add(autoAddresTo47Node);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(connConfirmSilenceInterval)[0];
                XblNode connConfirmSilenceInterNode = new XblNode(JalvirixHs.FIELD_HS_CONN_CONFIRM_SILENCE_INTER, sizeof(byte), data, false);
                externalNode.Items.Add(connConfirmSilenceInterNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(contProcessMaxInternal)[0];
                XblNode contProccesMaxIntNode = new XblNode(JalvirixHs.FIELD_HS_CONTROL_PROCESS_MAX_INTERVAL, sizeof(byte), data, false);
                externalNode.Items.Add(contProccesMaxIntNode);

                // The outdoor list comes before the indoor list, and each is left out when its
                // builder returns null because it has no entries.
                XblNode ouNode = CreateOUnitsNode();
                if (ouNode != null)
                    externalNode.Items.Add(ouNode);

                XblNode iuNode = CreateIUnitsNode();
                if (iuNode != null)
                    externalNode.Items.Add(iuNode);

                // The two outdoor polling periods follow the unit lists. CheckIntegrityXblHs
                // requires both, but ParseProtocolXML supplies defaults of 20 when they are
                // missing from XML.
                data = new byte[1];
                data[0] = BitConverter.GetBytes(basicPollPeriodDataReqOU)[0];
                XblNode basicDataReqPollPeriodOUNode = new XblNode(JalvirixHs.FIELD_HS_BASIC_DATA_REQ_POLL_PERIOD_OU, sizeof(byte), data, false);
                externalNode.Items.Add(basicDataReqPollPeriodOUNode);

                data = new byte[1];
                data[0] = BitConverter.GetBytes(checkPollPeriodDataReqOU)[0];
                XblNode checkDataReqPollPeriodOUNode = new XblNode(JalvirixHs.FIELD_HS_CHECK_DATA_REQ_POLL_PERIOD_OU, sizeof(byte), data, false);
                externalNode.Items.Add(checkDataReqPollPeriodOUNode);

                // The temperature tag is only written for Fahrenheit; when it is absent the reader
                // falls back to the default mode.
                if (TemperatureMode == HsTemperatureMode.FAHRENHEIT)
                {
                    XblNode temperatureMode = new XblNode(JalvirixHs.FIELD_HS_TEMPERATURE_MODE, sizeof(byte), new byte[] { 1 }, false);
                    externalNode.Items.Add(temperatureMode);
                }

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
        /// Used for global signals in CSNET mode. It needs GenerateCsnetMbmObjects to have filled
        /// EnabledMbmObjects, because matches are looked up by the Modbus address that each enabled
        /// unit's CsnetIndex gives for this signal. conversionId is passed by ref but only read
        /// here.
        /// </summary>
        internal int CreateGlobalSignalExternalId(short configID, LinkTable mLinkTable, ref int conversionId, out bool useLinkTables)
        {
            HsObject relatedObject = HsObjects.Find(x => x.ConfigID == configID);
            useLinkTables = false;
            if (relatedObject != null)
            {
                List<MbmObject> possibleMbmObjects = new List<MbmObject>();
                foreach (HsUnit unit in EnabledUnitList)
                {
                    // One lookup per enabled unit, so at most EnabledUnitList.Count candidates are
                    // collected. A unit whose address has no Modbus object adds nothing.
                    MbmObject tmpMbm = CsnetConfig.MbmProtocol.EnabledMbmObjects.Find(x => x.Address == relatedObject.GetMbmObjectAddress(unit.CsnetIndex));
                    if (tmpMbm != null)
                    {
                        possibleMbmObjects.Add(tmpMbm);
                    }
                }

                // With a single matching Modbus object its external id is used directly, without a
                // link table.
                if (possibleMbmObjects.Count == 1)
                {
                    // The id is built from the object's position in EnabledMbmObjects and the RTU
                    // node count, so sorting or adding objects after this call changes which id
                    // the same object would get.
                    var mbmObjIndex = CsnetConfig.MbmProtocol.EnabledMbmObjects.IndexOf(possibleMbmObjects.First());
                    return IntesisMb.ConstructMBMExternalID(CsnetConfig.MbmProtocol.EnabledMbmObjects[mbmObjIndex],
                                                            mbmObjIndex, CsnetConfig.MbmProtocol.RtuNodes.Count);
                }
                // With several matches every one gets the same conversion, and a link table
                // collection bundles their ids; the caller is told via useLinkTables.
                if (possibleMbmObjects.Count > 1)
                {
                    // tmpExtIDs and tmpConversions run in parallel, with one entry per candidate
                    // in the order the units were visited.
                    List<int> tmpExtIDs = new List<int>();
                    List<int> tmpConversions = new List<int>();
                    foreach (MbmObject possibleMbm in possibleMbmObjects)
                    {
                        tmpExtIDs.Add(IntesisMb.ConstructMBMExternalID(possibleMbm,
                                                                         CsnetConfig.MbmProtocol.EnabledMbmObjects.IndexOf(possibleMbm), CsnetConfig.MbmProtocol.RtuNodes.Count));
                        tmpConversions.Add(conversionId);
                    }
                    useLinkTables = true;
                    return mLinkTable.CreateLinkTableCollection(1, tmpExtIDs, tmpConversions);
                }
                else
                {
                    // -1 means no enabled unit has a Modbus object at this signal's address.
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Sets ConversionID on every enabled object, replacing any earlier value. Objects that are
        /// only in HsObjects keep theirs. The ids are cast to short and later written as a single
        /// byte.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledHsObjects.Count; i++)
            {
                // 255 marks "no conversion" for objects without filters or operations.
                int IdxConversion = 255;
                if ((EnabledHsObjects[i].FilterIDs.Count > 0) || (EnabledHsObjects[i].OperationIDs.Count > 0))
                {
                    // Objects with filters or operations get an index from CreateConversionList,
                    // which also fills activeConversions with what it used.
                    IdxConversion = JalvirixConversion.CreateConversionList(EnabledHsObjects[i].FilterIDs, EnabledHsObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                EnabledHsObjects[i].ConversionID = (short)IdxConversion;
            }
        }

        /// <summary>
        /// mExtraBI is passed by ref, but only the meters inside it are changed. The assignment
        /// loop first gives enabled units the meter index that CreateIUnitsNode writes as the
        /// consumption tag.
        /// </summary>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            // Each meter assignment writes its meter index onto the listed units; Find returns
            // null when a unit index is not enabled, and the member access then throws.
            foreach (MeterAssignment meterAssignment in ConsumptionFunc.Assignments)
            {
                var aux = meterAssignment.MeterIndex;
                foreach (int unitIdx in meterAssignment.UnitIdxs)
                {
                    EnabledUnitList.Find(x => x.Index == unitIdx).MeterIndex = aux;
                }
            }

            // Worked example: meters enabled, disabled, enabled get ids from positions 0 and 2,
            // and the middle one gets -1. Every meter gets conversion 255.
            int iuIndex = 0;
            foreach (EnergyMeter meter in mExtraBI.EnabledEnergyMeterList)
            {
                if (meter.Enabled)
                {
                    // The low bits carry the meter's position in the list, counted over all meters
                    // including disabled ones, so positions stay stable.
                    meter.ExternalID = ConstructHsExternalID(0, iuIndex);
                    meter.ConversionID = 255;
                }
                else
                {
                    // Disabled meters get -1 but still advance the position counter.
                    meter.ExternalID = -1;
                    meter.ConversionID = 255;
                }
                iuIndex++;
            }
        }

        /// <summary>
        /// The four enabled lists are replaced with new empty lists first, so running this again
        /// does not keep earlier entries.
        /// </summary>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex=-1)
        {
            mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<MbmObject>();

            // PopulateMBMArrays must run first so MbmObjects holds the meter objects looped over
            // below.
            ConsumptionFunc.PopulateMBMArrays(mExtraMBM);
            
            // Repeats the assignment loop of InitializeExtraBIStructure, so unit meter indexes are
            // set whichever of the two structures is built.
            foreach (MeterAssignment meterAssignment in ConsumptionFunc.Assignments)
            {
                var aux = meterAssignment.MeterIndex;
                foreach (int unitIdx in meterAssignment.UnitIdxs)
                {
                    EnabledUnitList.Find(x => x.Index == unitIdx).MeterIndex = aux;
                }
            }

            foreach (MbmObject mbmObj in mExtraMBM.MbmObjects)
            {
                // The meter index found for the object also indexes ConsumptionFunc.Meters, so it
                // has to be a valid position in that list.
                var meterIndex = ConsumptionFunc.GetMeterIndexOfObject(mbmObj, mExtraMBM.TcpNodes);
                mbmObj.ExternalID = JalvirixHs.ConstructHsExternalID(1, meterIndex);
                // The inverted conversion is only added for meters read in kWh and only when the
                // caller passes a conversion index.
                if (ConsumptionFunc.Meters[meterIndex].MbUnits == QuameTix.Common_classes.Models.Consumption.MeterUnits.KWH && conversionIndex != -1)
                {
                    mbmObj.OperationIDs.Add(new ConversionId()
                    {
                        ConversionIndex = (short)conversionIndex,
                        IsInverted = true
                    });
                }

                // Every meter object is enabled, whether or not an inverted operation was added to
                // it.
                mExtraMBM.EnabledMbmObjects.Add(mbmObj);
            }
            // Device lists are rebuilt and the array sorted after all objects are added, so the
            // sort sees every meter object.
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }

        /// <summary>
        /// Modbus is initialised before the objects are appended, and the sort runs last so it
        /// orders the newly added objects as well.
        /// </summary>
        internal void GenerateCsnetXblActions()
        {
            CsnetConfig.InitializeModbus();
            GenerateCsnetMbmObjects();
            
            CsnetConfig.MbmProtocol.SortMBMArray();
        }

        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            // MaxUnits -1 means unlimited in CheckHIParams and CheckLicense, but here it makes any
            // non-empty list fail.
            if (EnabledUnitList.Count > this.MaxUnits)
            {
                messageError = "The num of HS Units for XBL creation is incorrect";
                return false;
            }
            messageError = "";
            return true;
        }
        /// <summary>
        /// The first loop maps unit and outdoor signals through one unit's CsnetIndex. The second
        /// copies global signals for every enabled unit. A signal whose UnitID and Ouid are both -1
        /// is handled only by the second loop.
        /// </summary>
        internal void GenerateCsnetMbmObjects()
        {
            foreach (HsObject obj in EnabledHsObjects)
            {
                int csnetIndex = -1;
                // Objects tied to an outdoor unit take the CSNET index of the first enabled unit
                // on that outdoor unit; Find gives null when none is enabled, and the member
                // access throws.
                if (obj.Ouid != -1)
                {
                    // Ouid is tested before UnitID, so an object that has both takes the outdoor
                    // path.
                    csnetIndex = EnabledUnitList.Find(x => x.OutdoorUnit == obj.Ouid).CsnetIndex;
                }
                else if (obj.UnitID != -1)
                {
                    csnetIndex = EnabledUnitList.Find(x => x.Index == obj.UnitID).CsnetIndex;
                }

                // A csnetIndex still at -1 means the object matched neither branch, and no Modbus
                // object is added for it.
                if (csnetIndex != -1)
                {
                    CsnetConfig.MbmProtocol.EnabledMbmObjects.Add(new MbmObject(obj.GetEquivalentMbmObject(csnetIndex)));
                }
            }

            // Global signals are copied once per enabled unit, skipping addresses already present,
            // so there are no duplicates; the copies get ConfigID -1 so they don't point at a
            // config object.
            foreach (HsObject obj in EnabledHsObjects.Where(x => ((x.Ouid == -1) && (x.UnitID == -1))))
            {
                foreach (HsUnit tmpUnit in EnabledUnitList)
                {
                    // The address depends on the unit's CsnetIndex, so each unit gets its own copy
                    // of the same global signal.
                    int targetAddress = obj.GetMbmObjectAddress(tmpUnit.CsnetIndex);
                    if (!CsnetConfig.MbmProtocol.EnabledMbmObjects.Any(x => x.Address == targetAddress))
                    {
                        CsnetConfig.MbmProtocol.EnabledMbmObjects.Add(new MbmObject(obj.GetEquivalentMbmObject(tmpUnit.CsnetIndex)));
                        CsnetConfig.MbmProtocol.EnabledMbmObjects.Last().ConfigID = -1;
                    }
                }
            }
        }
        /// <summary>
        /// Appends to the enabled lists without clearing them, so calling twice without a reset
        /// doubles the entries.
        /// </summary>
        internal void MountUnitsArray()
        {
            foreach (HsUnit unit in UnitList)
                if (unit.Enabled == true) EnabledUnitList.Add(unit);

            // Worked example: enabled units on outdoor addresses 3, 3 and 1 give EnabledOUUnits
            // [3, 1], so outdoor 3 is position 0 and outdoor 1 is position 1. Units with
            // OutdoorUnit -1 or Enabled false add nothing.
            foreach (HsUnit unit in UnitList)
            {
                // Each outdoor address is added once, in order of first appearance, and that order
                // gives the positions used in the binary node and in parsed ids.
                if ((unit.Enabled==true) && (unit.OutdoorUnit != -1) && (EnabledOUUnits.FindIndex(x => x.Address == unit.OutdoorUnit) == -1))
                {
                    Hs_OuUnit tmp = default(Hs_OuUnit);
                    tmp.Address = unit.OutdoorUnit;
                    EnabledOUUnits.Add(tmp);
                }
            }
        }

        /// <summary>
        /// Returns null for an empty outdoor list, and CreateExternalXBLNode then leaves the tag
        /// out.
        /// </summary>
        private XblNode CreateOUnitsNode()
        {
            if (EnabledOUUnits.Count == 0) return null;

            XblNode external = new XblNode(JalvirixBasicElements.FIELD_OUNITS_MAIN_ELEMENT_TAG, 0, null, true);
            // The array is sized up front and filled slot by slot. The element count passed here
            // must match the number of slots filled in the loop.
            XblArray array_units = new XblArray(JalvirixHs.FIELD_OUNITS_INFO_ITEM_TAG, 0, null, true, EnabledOUUnits.Count);
            for (int i = 0; i < EnabledOUUnits.Count; i++)
            {
                array_units.Items[i] = new List<XblElement>();

                byte[] data = new byte[1];
                // Addresses are written one higher than stored, so stored 0 goes out as 1; only
                // the low byte of the int is kept, so 255 wraps to 0.
                data[0] = BitConverter.GetBytes(EnabledOUUnits[i].Address+1)[0];
                XblNode ouAddressNode = new XblNode(FIELD_HS_OUNIT_ADDRESS, sizeof(byte), data, false);
                array_units.Items[i].Add(ouAddressNode);

                // Per outdoor unit, the address comes first, then external ids, then conversions.
                // The last two are added only when the outdoor unit has status signals, or status
                // signals with conversions.
                XblNode externalIDsNode = CreateOUExternalIDsNode(i, EnabledOUUnits);
                if (externalIDsNode != null)
                {
                    array_units.Items[i].Add(externalIDsNode);
                }

                XblNode conversionsNode = CreateOUConversionsNode(i, EnabledOUUnits);
                if (conversionsNode != null)
                {
                    array_units.Items[i].Add(conversionsNode);
                }

                // Called once per slot after its children are added, so the array's length and
                // data include that slot.
                XBLParser.UpdateArrayLenghtAndData(ref array_units, i);
            }

            external.Items.Add(array_units);
            return external;
        }
        //-------------------------------------------------------------------
        private XblNode CreateIUnitsNode()
        {
            // Unit configuration
            XblNode external = new XblNode(JalvirixBasicElements.FIELD_IUNITS_MAIN_ELEMENT_TAG, 0, null, true);

            // Filters UnitList again instead of reading EnabledUnitList. The order is still
            // UnitList order, which is the order ParseHSExternalID counts unit positions in.
            List<HsUnit> enabledUnits = UnitList.Where(x => (x.Enabled)).ToList();
            XblArray array_units = new XblArray(JalvirixHs.FIELD_HS_IUNITS_INFO_ITEM_TAG, 0, null, true, enabledUnits.Count);

            // The empty check runs after the array is built from UnitList, so it relies on
            // EnabledUnitList and the Enabled filter giving the same units; with no enabled units
            // no node is added.
            if (EnabledUnitList.Count == 0) return null;
            for (int i = 0; i < enabledUnits.Count; i++)
            {
                array_units.Items[i] = new List<XblElement>();

                byte[] data = new byte[1];
                // The unit type enum is sent as the low byte of its integer value.
                data[0] = BitConverter.GetBytes((int)enabledUnits[i].Type)[0];
                XblNode provType = new XblNode(JalvirixHs.FIELD_HS_IUNIT_TYPE, sizeof(byte), data, false);
                array_units.Items[i].Add(provType);

                // Writes the outdoor unit's position in EnabledOUUnits, not its address; an indoor
                // unit without an enabled outdoor unit gets -1, which the low byte makes 0xFF.
                int ouInUnitBlocks = EnabledOUUnits.FindIndex(x => x.Address == enabledUnits[i].OutdoorUnit);
                data = new byte[1];
                data[0] = BitConverter.GetBytes(ouInUnitBlocks)[0];
                XblNode ouUnitRelation = new XblNode(JalvirixHs.FIELD_HS_OUNIT_RELATION, sizeof(byte), data, false);
                array_units.Items[i].Add(ouUnitRelation);

                data = new byte[1];
                // Indoor address is written plus one, like the outdoor address.
                data[0] = BitConverter.GetBytes(enabledUnits[i].IndoorUnit+1)[0];
                XblNode iuAddress = new XblNode(JalvirixHs.FIELD_HS_IUNIT_UNIT_ADDRESS, sizeof(byte), data, false);
                array_units.Items[i].Add(iuAddress);

                // The per-unit child order is type, outdoor relation, address, external ids,
                // conversions, then the optional PSC6RAD and consumption tags.
                // CheckIuUnitsInfoFromXBL requires only the first three.
                XblNode externalIDsNode = CreateExternalIDsNode(i, enabledUnits);
                if (externalIDsNode != null)
                {
                    array_units.Items[i].Add(externalIDsNode);
                }

                XblNode conversionsNode = CreateConversionsNode(i, enabledUnits);
                if (conversionsNode != null)
                {
                    array_units.Items[i].Add(conversionsNode);
                }
                // The PSC6RAD flag is written only for Hitachi units in CSNET working mode.
                if ((enabledUnits[i].Psc6RadEnabled) && (WorkingMode == HsConfigMode.CSNET) && _isHitachi)
                {
                    XblNode extraConfigurations = new XblNode(JalvirixHs.FIELD_HS_IUNIT_PSC6RAD_IN_CSNET, sizeof(byte), new byte[] { 1 }, false);
                    array_units.Items[i].Add(extraConfigurations);
                }
                // MeterIndex is filled from ConsumptionFunc.Assignments by
                // InitializeExtraBIStructure or InitializeExtraMBMStructure; -1 means no meter, so
                // no tag is written.
                if (ConsumptionFunc.Enabled && (enabledUnits[i].MeterIndex != -1))
                {
                    data = new byte[1];
                    data[0] = BitConverter.GetBytes(enabledUnits[i].MeterIndex)[0];
                    XblNode gatewayFunction = new XblNode(JalvirixHs.FIELD_HS_IUNIT_USE_FOR_CONSUMPTION, sizeof(byte), data, false);
                    array_units.Items[i].Add(gatewayFunction);
                }

                XBLParser.UpdateArrayLenghtAndData(ref array_units, i);
            }

            external.Items.Add(array_units);

            return external;
        }
        //-------------------------------------------------------------------
        private XblNode CreateConversionsNode(int unitIdx, List<HsUnit> enabledUnits)
        {
            // Only status signals of this unit go in, ordered by SignalIndex; the tag comes from
            // the signal number and the first object per tag wins.
            var tmpList = EnabledHsObjects.Where(x => (x.UnitID == enabledUnits[unitIdx].Index && x.IsStatus)).ToList();
            tmpList = tmpList.OrderBy(x => x.SignalIndex).ToList();
            // The parent node is created before any children are known, and the method returns
            // null if no child was added.
            XblNode external = new XblNode(JalvirixHs.FIELD_HS_IUNIT_CONVERSIONS_IDX, 0, null, true);
            for (var i = 0; i < tmpList.Count; i++)
            {
                // 255 is the "no conversion" marker set by CreateConversionsTable and
                // CreateHIObject, so those signals write no entry.
                if (tmpList[i].ConversionID != 255)
                {
                    byte[] data = new byte[1];
                    data[0] = BitConverter.GetBytes(tmpList[i].ConversionID)[0];
                    // GetSignalNodeNumber turns a signal index into the child tag. Two status
                    // signals with the same index, for example with different spec indexes, share
                    // a tag; OrderBy is stable, so the one earlier in EnabledHsObjects is written.
                    int tagId = GetSignalNodeNumber(tmpList[i].SignalIndex);
                    bool exists = false;
                    foreach (XblElement item in external.Items)
                    {
                        if (((XblNode)item).tagId == tagId)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        XblNode hsSignal = new XblNode((uint)tagId, (uint)data.Length, data);
                        external.Items.Add(hsSignal);
                    }
                    // Length and data of the parent are recalculated after each pass so the node
                    // size stays in step with its children.
                    XBLParser.UpdateNodeLenghtAndData(ref external);
                }
            }

            if (external.Items.Count == 0) {
                return null;
            }
            return external;
        }
        //-------------------------------------------------------------------
        private XblNode CreateExternalIDsNode(int unitIdx, List<HsUnit> enabledUnits)
        {
            // Uses the same filter and order as CreateConversionsNode, so both nodes describe the
            // same signals under the same tags.
            var tmpList = EnabledHsObjects.Where(x => (x.UnitID == enabledUnits[unitIdx].Index && x.IsStatus)).ToList();
            tmpList = tmpList.OrderBy(x => x.SignalIndex).ToList();
            // Returns null without building a node when the unit has no status signals; callers
            // then leave the tag out.
            if (tmpList.Count == 0) return null;
            XblNode external = new XblNode(JalvirixHs.FIELD_HS_IUNIT_EXTERNAL_ID_INDEX, 0, null, true);
            for (var i = 0; i < tmpList.Count; i++)
            {
                // GetExternalIdBytes encodes the id together with the link-table flag, so its
                // length can vary; the child's length is taken from the returned array.
                byte[] data = JalvirixBinaryOps.GetExternalIdBytes(tmpList[i].ExternalID, tmpList[i].UseLinkTable);
                int tagId = GetSignalNodeNumber(tmpList[i].SignalIndex);
                bool exists = false;
                foreach (XblElement item in external.Items)
                {
                    if (((XblNode)item).tagId == tagId)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    XblNode hsSignal = new XblNode((uint)tagId, (uint)data.Length, data);
                    external.Items.Add(hsSignal);
                }
                XBLParser.UpdateNodeLenghtAndData(ref external);
            }

            if (external.Items.Count == 0) {
                return null;
            }
            return external;
        }
        //-------------------------------------------------------------------
        private XblNode CreateOUConversionsNode(int unitIdx, List<Hs_OuUnit> _enabledOUUnits)
        {
            // Outdoor signals are those with no indoor unit and an Ouid equal to this outdoor
            // unit's address.
            var tmpList = EnabledHsObjects.Where(x => ((x.UnitID == -1) && (x.Ouid == _enabledOUUnits[unitIdx].Address) && (x.IsStatus))).ToList();
            tmpList = tmpList.OrderBy(x => x.SignalIndex).ToList();
            // The same pattern as the indoor conversions node, with the outdoor tag and outdoor
            // numbering.
            XblNode external = new XblNode(JalvirixHs.FIELD_HS_OUNIT_CONVERSIONS_IDX, 0, null, true);
            for (var i = 0; i < tmpList.Count; i++)
            {
                if (tmpList[i].ConversionID != 255)
                {
                    byte[] data = new byte[1];
                    data[0] = BitConverter.GetBytes(tmpList[i].ConversionID)[0];
                    // isIU false picks the outdoor tag numbering for the same signal index.
                    int tagId = GetSignalNodeNumber(tmpList[i].SignalIndex, isIU: false);
                    bool exists = false;
                    foreach (XblElement item in external.Items)
                    {
                        if (((XblNode)item).tagId == tagId)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        XblNode hsSignal = new XblNode((uint)tagId, (uint)data.Length, data);
                        external.Items.Add(hsSignal);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref external);
                }
            }

            if (external.Items.Count == 0) {
                return null;
            }
            return external;
        }
        //-------------------------------------------------------------------
        private XblNode CreateOUExternalIDsNode(int unitIdx, List<Hs_OuUnit> _enabledOUUnits)
        {
            // Outdoor signals are selected the same way as in CreateOUConversionsNode, so both
            // nodes describe one set of signals.
            var tmpList = EnabledHsObjects.Where(x => ((x.UnitID == -1) && (x.Ouid == _enabledOUUnits[unitIdx].Address) && (x.IsStatus))).ToList();
            tmpList = tmpList.OrderBy(x => x.SignalIndex).ToList();
            if (tmpList.Count == 0) return null;
            XblNode external = new XblNode(JalvirixHs.FIELD_HS_OUNIT_EXTERNAL_ID_INDEX, 0, null, true);
            for (var i = 0; i < tmpList.Count; i++)
            {
                byte[] data = JalvirixBinaryOps.GetExternalIdBytes(tmpList[i].ExternalID, tmpList[i].UseLinkTable);
                // Dedup by tag works as in the indoor builder: the first signal after the stable
                // sort wins.
                int tagId = GetSignalNodeNumber(tmpList[i].SignalIndex, isIU: false);
                bool exists = false;
                foreach (XblElement item in external.Items)
                {
                    if (((XblNode)item).tagId == tagId)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    XblNode hsSignal = new XblNode((uint)tagId, (uint)data.Length, data);
                    external.Items.Add(hsSignal);
                }
                XBLParser.UpdateNodeLenghtAndData(ref external);
            }

            if (external.Items.Count == 0) {
                return null;
            }
            return external;
        }

        /// <summary>
        /// After this runs, each object's ConfigID equals its position in HsObjects, which
        /// CreateObjectNode then writes as its ID.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            // Renumbers config and external ids to match list positions, so they stay equal after
            // inserts or deletes.
            for (int i = 0; i < HsObjects.Count; i++)
            {
                HsObjects[i].ConfigID = (short)i;
                HsObjects[i].ExternalID = (short)i;
            }
        }

        internal void ParseProtocolXML(XmlNode node)
        {
            // Convert.ToBoolean accepts the "True" and "False" that GetXMLProtocol writes,
            // whatever their letter case. Each required element is read through SelectSingleNode
            // without a null check.
            isRS485 = Convert.ToBoolean(node.SelectSingleNode("RS485").InnerText);
            baudrate = Convert.ToInt32(node.SelectSingleNode("Baudrate").InnerText);
            dataBits = Convert.ToInt32(node.SelectSingleNode("DataBits").InnerText);
            parity = Convert.ToInt32(node.SelectSingleNode("Parity").InnerText);
            controlSystem = Convert.ToInt32(node.SelectSingleNode("ControlSystem").InnerText);
            controlAddress = Convert.ToInt32(node.SelectSingleNode("ControlAddress").InnerText);
            checkDataPeriod = Convert.ToInt32(node.SelectSingleNode("CheckDataPeriod").InnerText);
            dataRequePollPeriod = Convert.ToInt32(node.SelectSingleNode("DataReqPollPeriod").InnerText);
            autoAddressInterval = Convert.ToInt32(node.SelectSingleNode("AutoAddressInterval").InnerText);
            autoAddressTout03 = Convert.ToInt32(node.SelectSingleNode("Timeout03").InnerText);
            autoAddressTout47 = Convert.ToInt32(node.SelectSingleNode("Timeout47").InnerText);
            connConfirmSilenceInterval = Convert.ToInt32(node.SelectSingleNode("ConfirmSilenceInterval").InnerText);
            contProcessMaxInternal = Convert.ToInt32(node.SelectSingleNode("ControlProcessInterval").InnerText);

            // These four values fall back to defaults when the element is missing, so files
            // without them still load; the fields above have no default and must exist.
            basicPollPeriodDataReqOU = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "BasicDataReqPollPeriodOU", "20"));
            checkPollPeriodDataReqOU = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "CheckDataReqPollPeriodOU", "20"));
            TemperatureMode = (HsTemperatureMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TemperatureMode", "0"));
            // This overload takes an int default and its result is cast straight to the enum,
            // while TemperatureMode goes through Convert.ToInt32 on text.
            WorkingMode = (HsConfigMode)XmlUtils.GetInnerTextWithDefault(node, "WorkingMode", 0);

            // The CSNET settings are built from their own child element, which GetXMLProtocol
            // writes with CsnetConfig.ToXml.
            CsnetConfig = new HiCsnetConfig(node.SelectSingleNode("CsnetConfig"));

            XmlNode auxNode = node.SelectSingleNode("UnitsList");
            // UnitList is replaced, but EnabledUnitList and EnabledOUUnits are not cleared;
            // MountUnitsArray has to rebuild them on a clean instance.
            UnitList = ParseUnits(auxNode);
            
            auxNode = node.SelectSingleNode("ConsumptionFunction");
            ConsumptionFunc = new ConsumptionFunction(auxNode, false);
            
            auxNode = node.SelectSingleNode("Signals");
            // Signals are appended, because HsObjects is not cleared here; a second call on the
            // same instance adds to the earlier signals.
            ParseHIObjects(auxNode);
        }
        //---------------------------------------------------------------
        private void ParseHIObjects(XmlNode auxNode)
        {
            // A missing Signals element leaves HsObjects as it is.
            if (auxNode == null) return;
            XmlNodeList nodeList1 = auxNode.SelectNodes("Signal");
            foreach (XmlNode unitNode in nodeList1)
            {
                HsObjects.Add(new HsObject(unitNode));
            }
        }
        /// <summary>
        /// Unlike ParseHIObjects, there is no null guard, so a missing UnitsList element throws.
        /// </summary>
        private List<HsUnit> ParseUnits(XmlNode auxNode)
        {
            List<HsUnit> list = new List<HsUnit>();
            XmlNodeList nodeList = auxNode.SelectNodes("Unit");
            foreach (XmlNode unitNode in nodeList)
            {
                list.Add(new HsUnit(unitNode));
            }
            return list;
        }

        /// <summary>
        /// Writes the same element names that ParseProtocolXML reads. Lookups go by name, so the
        /// element order here does not matter for reloading. The node passed in is filled and
        /// returned.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement provElement = xDoc.CreateElement("RS485");
            provElement.InnerText = isRS485.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("Baudrate");
            provElement.InnerText = baudrate.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("DataBits");
            provElement.InnerText = dataBits.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("Parity");
            provElement.InnerText = parity.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("ControlSystem");
            provElement.InnerText = controlSystem.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("ControlAddress");
            provElement.InnerText = controlAddress.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("CheckDataPeriod");
            provElement.InnerText = checkDataPeriod.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("DataReqPollPeriod");
            provElement.InnerText = dataRequePollPeriod.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("BasicDataReqPollPeriodOU");
            provElement.InnerText = basicPollPeriodDataReqOU.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("CheckDataReqPollPeriodOU");
            provElement.InnerText = checkPollPeriodDataReqOU.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("AutoAddressInterval");
            provElement.InnerText = autoAddressInterval.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("Timeout03");
            provElement.InnerText = autoAddressTout03.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("Timeout47");
            provElement.InnerText = autoAddressTout47.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("ConfirmSilenceInterval");
            provElement.InnerText = connConfirmSilenceInterval.ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("ControlProcessInterval");
            provElement.InnerText = contProcessMaxInternal.ToString();
            node.AppendChild(provElement);

            // Both enum modes are written as integers, which ParseProtocolXML casts back.
            provElement = xDoc.CreateElement("TemperatureMode");
            provElement.InnerText = ((int)TemperatureMode).ToString();
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("WorkingMode");
            provElement.InnerText = ((int)WorkingMode).ToString();
            node.AppendChild(provElement);

            // Needs CsnetConfig to be non-null, as it is after ParseProtocolXML.
            node.AppendChild(CsnetConfig.ToXml(xDoc));

            provElement = ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("UnitsList");
            foreach (HsUnit unit in UnitList)
            {
                provElement.AppendChild(unit.ToXml(xDoc));
            }
            node.AppendChild(provElement);

            provElement = xDoc.CreateElement("Signals");
            // Signals go out in list order. Each one writes its ConfigID, which ReorderIdxConfigs
            // keeps equal to its position.
            for (int i = 0; i < HsObjects.Count; i++)
            {
                XmlElement auxElement = CreateObjectNode(i, xDoc);
                provElement.AppendChild(auxElement);
            }
            node.AppendChild(provElement);

            return node;
        }

        /// <summary>
        /// Worked example: with 3 filters, indexes 0 to 2 stay and index 3 or higher is removed.
        /// With an empty filter list, Count - 1 is -1, so every filter reference is removed.
        /// Operations are handled the same way.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < HsObjects.Count; i++)
            {
                // Loops backwards so RemoveAt doesn't shift entries still to be checked; drops
                // references to conversions whose index is past the list end.
                for (int j = HsObjects[i].FilterIDs.Count; j > 0; j--)
                {
                    if (HsObjects[i].FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        HsObjects[i].FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = HsObjects[i].OperationIDs.Count; j > 0; j--)
                {
                    if (HsObjects[i].OperationIDs[j-1].ConversionIndex > mOperations.Count-1)
                    {
                        HsObjects[i].OperationIDs.RemoveAt(j-1);
                    }
                }
            }
        }

        /// <summary>
        /// The ID attribute and idxConfig carry the same ConfigID. UnitIndex, OUIndex and the two
        /// index elements are written as plain integers, so -1 appears as "-1".
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement HIObjectNode = xDoc.CreateElement("Signal");
            HIObjectNode.SetAttribute("ID", HsObjects[i].ConfigID.ToString());

            XmlElement provElement = xDoc.CreateElement("idxConfig");
            provElement.InnerText = HsObjects[i].ConfigID.ToString();
            HIObjectNode.AppendChild(provElement);
            provElement = xDoc.CreateElement("idxExternal");
            provElement.InnerText = HsObjects[i].ExternalID.ToString();
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("IdxOperations");
            // Saved as "index,inverted" pairs joined by ';', e.g. operations 3 (inverted) and 5
            // give "3,1;5,0"; an empty list gives an empty string.
            string aux_ops = "";
            // An operation list of one entry with index 7, not inverted, gives "7,0" with no
            // separator.
            for (int i2 = 0; i2 < HsObjects[i].OperationIDs.Count; i2++)
            {
                aux_ops += HsObjects[i].OperationIDs[i2].ConversionIndex.ToString();
                if (HsObjects[i].OperationIDs[i2].IsInverted) aux_ops += ",1";
                else aux_ops += ",0";
                if (i2 != HsObjects[i].OperationIDs.Count - 1) aux_ops += ";";
            }
            provElement.InnerText = aux_ops;
            HIObjectNode.AppendChild(provElement);
            provElement = xDoc.CreateElement("IdxFilters");
            string aux_filter = "";

            for (int i2 = 0; i2 < HsObjects[i].FilterIDs.Count; i2++)
            {
                aux_filter += HsObjects[i].FilterIDs[i2].ConversionIndex.ToString();
                if (HsObjects[i].FilterIDs[i2].IsInverted) aux_filter += ",1";
                else aux_filter += ",0";
                if (i2 != HsObjects[i].FilterIDs.Count - 1) aux_filter += ";";
            }

            provElement.InnerText = aux_filter;
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("UnitIndex");
            provElement.InnerText = HsObjects[i].UnitID.ToString();
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("OUIndex");
            provElement.InnerText = HsObjects[i].Ouid.ToString();
            HIObjectNode.AppendChild(provElement);

            // LineIndex is written with the same Ouid value as OUIndex.
            provElement = xDoc.CreateElement("LineIndex");
            provElement.InnerText = HsObjects[i].Ouid.ToString();
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("Virtual");
            // Both attributes use bool.ToString, so they hold "True" or "False".
            provElement.SetAttribute("Status", HsObjects[i].IsVirtual.ToString());
            provElement.SetAttribute("Fixed", HsObjects[i].IsFixed.ToString());
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("IsStatus");
            provElement.InnerText = HsObjects[i].IsStatus.ToString();
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("SignalIndex");
            provElement.InnerText = HsObjects[i].SignalIndex.ToString();
            HIObjectNode.AppendChild(provElement);

            provElement = xDoc.CreateElement("SignalSpecIndex");
            provElement.InnerText = HsObjects[i].SignalSpecIndex.ToString();
            HIObjectNode.AppendChild(provElement);

            return HIObjectNode;
        }

        /// <summary>
        /// ConversionID starts at the 255 marker until CreateConversionsTable sets it. A
        /// conversionID of -1 adds no operation, and any other value becomes the object's only
        /// operation.
        /// </summary>
        public void CreateHIObject(int idxConfig, int idxExternal, int unitIndex, int ouIndex, bool isVirtual, bool isFixed,
            bool isStatus, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            HsObject newHIObject = new HsObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                UnitID = unitIndex,
                Ouid = ouIndex,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>(),
            };
            if (conversionID != -1)
            {
                newHIObject.OperationIDs.Add(new ConversionId()
                {
                    ConversionIndex = (short)conversionID,
                    IsInverted = conversionInverted
                });
            }
            newHIObject.ConversionID = 255;
            newHIObject.IsVirtual = isVirtual;
            newHIObject.IsFixed = isFixed;
            newHIObject.IsStatus = isStatus;
            newHIObject.SignalIndex = signalIndex;
            newHIObject.SignalSpecIndex = signalSpecIndex;
            HsObjects.Add(newHIObject);
        }
        /// <summary>
        /// i indexes HsObjects here but EnabledHsObjects in PopulateRowEnabled, and each passes the
        /// unit list that matches its object list.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            HsObjects[i].GenerateRow(row, UnitList, _isHitachi);
        }

        internal void PopulateRowEnabled(ref DataGridViewRow row, int i)
        {
            EnabledHsObjects[i].GenerateRow(row, EnabledUnitList, _isHitachi);
        }

        /// <summary>
        /// Returns the row unchanged and does not touch isCorrect.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Returns true for every object.
        /// </summary>
        internal bool IsEnabledDevice(HsObject hiObject)
        {
            return true;
        }

        /// <summary>
        /// Does nothing with the row; edits are not written back to HsObjects here.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            return;
        }

        /// <summary>
        /// index is a position in HsObjects, not a ConfigID.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            // Only status signals tied to an indoor or outdoor unit are writable; global signals
            // never are.
            if ((HsObjects[index].Ouid != -1) || (HsObjects[index].UnitID != -1))
            {
                if (HsObjects[index].IsStatus) return true;
            }

            return false;
        }

        /// <summary>
        /// Worked example: ids 0 to 4 with offset 2 and increment 1 become 0, 1, 2, 4, 5, which
        /// leaves 3 free.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment=1)
        {
            // Starts after offset, so the object at offset keeps its id; later ones move up by
            // increment and keep ExternalID equal to ConfigID.
            for (int i = offset+1; i < HsObjects.Count; i++)
            {
                int incrementedIndex = HsObjects[i].ConfigID + increment;
                HsObjects[i].ConfigID = (short)incrementedIndex;
                HsObjects[i].ExternalID = (short)incrementedIndex;
            }
        }

        /// <summary>
        /// Reads cells 1, 4 and 5 past offsetColumn. Cell 4 goes to SignalSpecIndex and cell 5 to
        /// SignalIndex, matching _COL_SPECINDEX and _COL_SIGINDEX. Filters, operations, Ouid and
        /// ConversionID are not set here.
        /// </summary>
        internal HsObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn=0, int offsetCfgId=0)
        {
            HsObject newObject = new HsObject();
            newObject.ConfigID = (short)(offsetCfgId);
            newObject.ExternalID = (short)(newObject.ConfigID);

            // The unit cell holds a group name, which GetIndexFromGroupName turns into a unit
            // index.
            newObject.UnitID = GetIndexFromGroupName(row.Cells[1+ offsetColumn].Value.ToString());
            newObject.IsFixed = true;
            newObject.IsVirtual = false;
            // "-" in the cell stands for no value and is stored as -1; any other text must parse
            // as an integer.
            if ((string)row.Cells[4 + offsetColumn].Value == "-")
            {
                newObject.SignalSpecIndex = -1;
            }
            else
            {
                newObject.SignalSpecIndex = Convert.ToInt32((string)row.Cells[4 + offsetColumn].Value);
            }
            
            if ((string)row.Cells[5 + offsetColumn].Value == "-")
            {
                newObject.SignalIndex = -1;
            }
            else
            {
                newObject.SignalIndex = Convert.ToInt32((string)row.Cells[5 + offsetColumn].Value);
            }

            return newObject;
        }

        /// <summary>
        /// Checks the enabled-unit limit first, then duplicate indoor addresses. The limit message
        /// names this protocol's tab and the limit.
        /// </summary>
        internal bool CheckHIParams(out string errorMessage)
        {
            var aux = 0;
            foreach (HsUnit unit in UnitList)
                if (unit.Enabled == true) aux++;

            // -1 disables the unit limit.
            if ((aux > MaxUnits) && (MaxUnits != -1))
            {
                errorMessage = String.Format(Resources.error_maxUnits, _myTabName, MaxUnits.ToString());
                return false;
            }

            // Looks at outdoor addresses 0..62 only; within each, two enabled units with the same
            // indoor address fail the check.
            for (int i = 0; i < 63; i++)
            {
                // Worked example: two enabled units on outdoor 5 with indoor address 0 put a
                // second element in that group, so Skip(1) yields it and the check fails.
                if (UnitList.Where(x => x.Enabled && x.OutdoorUnit==i).ToList().GroupBy(s => s.IndoorUnit).SelectMany(grp => grp.Skip(1)).ToList().Count>0)
                {
                    errorMessage = Resources.error_IUIndexUnique;
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }
        //----------------------------------------------------------------------
        internal int ParseHSExternalID(string[] aux, bool useControlStatus)
        {
            int signalIndex, unitIndex;
            bool isStatus;
            try
            {
                // Bit layout of the hex id after ':' in the first '=' part: bit 15 global flag,
                // bit 14 status flag, bit 13 set means outdoor unit, bits 6..12 unit position,
                // bits 0..5 signal index. Example: 0x4085 gives global=0, status=1, indoor, unit
                // position 2, signal 5.
                var externalId = int.Parse(aux[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
                bool isGlobalExternalId = (((externalId & 0x8000) >> 15) == 1);
                isStatus = (((externalId & 0x4000) >> 14) == 1);
                // Worked example: 0x2045 has bit 13 set, so it is an outdoor id; (0x2045 & 0x1FC0)
                // >> 6 gives position 1 and the low six bits give signal 5.
                bool isUnitObj = (((externalId & 0x2000) >> 13) == 0);
                // The 7-bit mask makes unitIndex 0..127, so the "!= -1" test below is always true;
                // the index is a position in the enabled list, not a unit Index.
                unitIndex = ((externalId & 0x1FC0) >> 6);
                signalIndex = (externalId & 0x3F);
                // Converts the position into the unit's Index only when that position exists;
                // otherwise the raw position is compared against UnitID as is.
                if (!isGlobalExternalId && (unitIndex != -1) && isUnitObj && (EnabledUnitList.Count > unitIndex))
                    unitIndex = EnabledUnitList[unitIndex].Index;
                int auxIndex;
                // Without useControlStatus the status bit is ignored and the first object with the
                // same unit and signal index wins. With it, IsStatus must also equal the bit.
                if (!useControlStatus)
                {
                    if (isGlobalExternalId)
                    {
                        // Global signals are matched by signal index among objects that have
                        // neither an indoor nor an outdoor unit.
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.UnitID == -1) && (x.Ouid == -1) && (x.SignalIndex == signalIndex));
                    }
                    else if (isUnitObj)
                    {
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.UnitID == unitIndex) && (x.SignalIndex == signalIndex));
                    }
                    else
                    {
                        // Outdoor ids index EnabledOUUnits by position; a position past its end
                        // throws and the catch returns -1.
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.Ouid == EnabledOUUnits[unitIndex].Address) && (x.SignalIndex == signalIndex));
                    }
                }
                else
                {
                    if (isGlobalExternalId)
                    {
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.UnitID == -1) && (x.Ouid == -1) && (x.SignalIndex == signalIndex) && (x.IsStatus == isStatus));
                    }
                    else if (isUnitObj)
                    {
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.UnitID == unitIndex) && (x.SignalIndex == signalIndex) && (x.IsStatus == isStatus));
                    }
                    else
                    {
                        auxIndex = EnabledHsObjects.FindIndex(x => (x.Ouid == EnabledOUUnits[unitIndex].Address) && (x.SignalIndex == signalIndex) && (x.IsStatus == isStatus));
                    }
                }
                
                if (auxIndex != -1)
                {
                    return EnabledHsObjects[auxIndex].ConfigID;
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
        /// Set in the constructor from the Hitachi flag.
        /// </summary>
        public override string GetTabName() => this._myTabName;


        /// <summary>
        /// In non-CSNET mode the line must look like "...:hexid=value", optionally followed by ";"
        /// and more text. id and value are only set on a match or by the fallback at the end.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, bool useReadDistinction = false)
        {
            if (CsnetConfig.Enabled)
            {
                CsnetConfig.MbmProtocol.ParseExternalChangeOfValue(line, ref value, ref id);
                return;
            }
            else
            {
                string[] aux = line.Split('=');

                // Uses the same hex id layout that CreateExternalAskValueLine writes.
                var extLine = int.Parse(aux[0].Split(':')[1], NumberStyles.HexNumber);

                // Same bit layout as ParseHSExternalID; the status bit is read here as "read" and
                // compared inverted against IsStatus.
                bool isGlobalExternalId = (((extLine & 0x8000) >> 15) == 1);
                bool isRead = (((extLine & 0x4000) >> 14) == 1);
                bool isUnitObj = (((extLine & 0x2000) >> 13) == 0);
                Int32 parsedUnitIndex = ((extLine & 0x1FC0) >> 6);
                int signalIndex = (extLine & 0x3F);

                if (!isGlobalExternalId && (parsedUnitIndex != -1) && isUnitObj && (EnabledUnitList.Count > parsedUnitIndex))
                    parsedUnitIndex = EnabledUnitList[parsedUnitIndex].Index;

                HsObject foundObject;
                if (isGlobalExternalId)
                {
                    // Global ids ignore the read bit and useReadDistinction.
                    foundObject = EnabledHsObjects.Find(x => (x.UnitID == -1) && (x.Ouid == -1) && (x.SignalIndex == signalIndex));
                }
                else if (isUnitObj)
                {
                    if (useReadDistinction)
                    {
                        // A set read bit selects the object whose IsStatus is false, and a clear
                        // bit selects a status object.
                        foundObject = EnabledHsObjects.Find(x => (x.UnitID == parsedUnitIndex) && (x.SignalIndex == signalIndex) && (x.IsStatus == !isRead));
                    }
                    else
                    {
                        foundObject = EnabledHsObjects.Find(x => (x.UnitID == parsedUnitIndex) && (x.SignalIndex == signalIndex));
                    }
                }
                else // OU Obj
                {
                    // Unlike the indoor branch there is no bounds check, so an outdoor position
                    // past EnabledOUUnits throws out of this method.
                    int ouIndex = EnabledOUUnits[parsedUnitIndex].Address;
                    foundObject = EnabledHsObjects.Find(x => (x.Ouid == ouIndex) && (x.SignalIndex == signalIndex));
                }

                if (foundObject != null)
                {
                    id = foundObject.ConfigID;
                    // A value text of "f" is reported as 255; any other text is parsed up
                    // to the first ';' with the invariant culture, so "21.5;x" gives 21.5.
                    if (aux[1].Split(';')[0] == "f")
                    {
                        value = 255;
                    }
                    else
                    {
                        // float.Parse with the invariant culture needs '.' as the decimal point
                        // whatever the machine's culture; the result widens to double.
                        value = float.Parse(aux[1].Split(';')[0], NumberFormatInfo.InvariantInfo);
                    }

                    return;
                }
            }

            // Reached when no object matches; id and value both -1 tell the caller nothing was
            // found.
            id = -1;
            value = -1;
        }

        /// <summary>
        /// In non-CSNET mode GetSortedObject has to find the id, because obj is dereferenced
        /// straight away. UnitID is tested first, so at most one relative index differs from -1.
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            if (CsnetConfig.Enabled)
            {
                return CsnetConfig.MbmProtocol.CreateExternalAskValueLine(objConfigID);
            }

            HsObject obj = GetSortedObject(objConfigID);
            int relative_iu_index = -1, relative_ou_index = -1;
            if (obj.UnitID != -1)
            {
                // The relative indexes are the object's positions among enabled units or outdoor
                // units, and they go into the unit bits of the id.
                relative_iu_index = GetRelativeIUIndex(obj, EnabledUnitList);
            }
            else if (obj.Ouid != -1)
            {
                relative_ou_index = GetRelativeOUIndex(obj, EnabledOUUnits);
            }
            // The id is printed as uppercase hex and left padded to 8 digits, so 0x4085 becomes
            // "00004085" in the line "1" + prefix + ":00004085?".
            var tmp = ConstructHSExternalID(obj, relative_iu_index, relative_ou_index).ToString("X");
            // Padding keeps every request the same width whatever the id's magnitude.
            tmp = tmp.PadLeft(8, '0');
            return "1" + GetHSHIPrefix(_isHitachi) + ":" + tmp + "?";
        }
        /// <summary>
        /// Builds the line that writes value to the object with ConfigID id, with the same unit
        /// resolution as the ask line.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int id)
        {
            if (CsnetConfig.Enabled)
            {
                return CsnetConfig.MbmProtocol.CreateExternalUpdateValueLine(value, id);
            }
            HsObject obj = GetSortedObject(id);
            string valueStr;
            int relative_iu_index = -1, relative_ou_index = -1;
            if (obj.UnitID != -1)
            {
                relative_iu_index = GetRelativeIUIndex(obj, EnabledUnitList);
            }
            else if (obj.Ouid != -1)
            {
                relative_ou_index = GetRelativeOUIndex(obj, EnabledOUUnits);
            }

            // TemperatureMode is passed so the formatter can encode the value for the configured
            // temperature unit.
            valueStr = CreateSignalViewerLineNoPrefix(obj, value, relative_iu_index, relative_ou_index, TemperatureMode);
            // An empty text from the signal formatter means no line can be built, so no prefix is
            // added either.
            if (valueStr == "")
            {
                return "";
            }
            return "1" + GetHSHIPrefix(_isHitachi) + ":" + valueStr;
        }

        /// <summary>
        /// Counts enabled units the same way as CheckHIParams but reports the licence message and
        /// skips the duplicate-address check.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxUnits != -1)
                if (UnitList.Where(x => x.Enabled).ToList().Count > MaxUnits)
                {
                    errorMessage = Resources.license_maxUnits;
                    return false;
                }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// In CSNET mode the prefix matches the Modbus lines that the delegated methods produce.
        /// </summary>
        public override string GetPrefix() => (CsnetConfig.Enabled) ? "MM" : _myPrefix;

        /// <summary>
        /// Only the unit, OU and IU columns are reported visible. The hidden index column and the
        /// two signal index positions are left out.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_UNIT + offset);
            visibleCols.Add(_COL_OU + offset);
            visibleCols.Add(_COL_IU + offset);
        }

        /// <summary>
        /// Every column allows multi-select.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        internal HsObject GetSortedObject(int objConfigID)
        {
            // Enabled objects are looked up first; if none match, the full list is used, and null
            // results when neither has the id.
            if (EnabledHsObjects.FindIndex(x => (x.ConfigID == objConfigID)) != -1)
                return EnabledHsObjects.Find(x => (x.ConfigID == objConfigID));
            else
                return HsObjects.Find(x => (x.ConfigID == objConfigID));
        }

        /// <summary>
        /// Data is handed to the form before the flags are raised. The CSNET config, global
        /// parameters, consumption parameters and unit table are then loaded while both flags are
        /// set.
        /// </summary>
        internal void LoadFormOptions(frmExternalHs externalForm, V6CommObject mComm)
        {
            externalForm.InitializeUnitsArray(UnitList);
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxUnits, _isHitachi);
            externalForm.InitializeConsumption(ConsumptionFunc);

            // Both flags stay set while the form is filled so the load isn't taken as user edits;
            // they are cleared at the end in the same order.
            externalForm.AutoChangeTable = true;
            externalForm.LoadingForm = true;
            externalForm.InitializeCsnetConfig(WorkingMode, CsnetConfig);
            externalForm.LoadGlobalParams(TemperatureMode);
            externalForm.LoadConsumptionParams();
            externalForm.FillUnitsTable();
            externalForm.AutoChangeTable = false;
            externalForm.LoadingForm = false;
        }

        /// <summary>
        /// Index, IU and OU sort as numbers; the unit column and any other index sort as text.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_INDEX) return true;
            if (index == _COL_IU) return true;
            if (index == _COL_OU) return true;

            return false;
        }

        /// <summary>
        /// Only the IU and OU columns are checked, and value must be a string. On failure
        /// errorMessage stays empty and ERROR_FORMAT is returned.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool success = true;

            uint result;
            switch (columnIndex)
            {
                // Worked example: "12" and "-" pass, while "70000" is above 0xFFFF and "abc" is
                // not a number, so both fail.
                case _COL_IU:
                    // Indoor and outdoor cells must be an unsigned number 0..65535 or a dash;
                    // other columns pass unchecked.
                    if (!TypeUtils.CheckUIntAndDash((string)value, out result, 0, 0xFFFF))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_OU:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out result, 0, 0xFFFF))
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
            return success;
        }

        /// <summary>
        /// When the HS tags are missing, the current CsnetConfig is replaced, so any CSNET settings
        /// held before are dropped.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            // When the Hisense/Hitachi tags are missing the node is checked again as a Modbus
            // configuration, and a new CSNET config is created to hold it.
            if (!CheckIntegrityXblHs(protocolXblNode))
            {
                CsnetConfig = new HiCsnetConfig();
                CsnetConfig.MbmProtocol = new ExternalMbm(Internal_Protocol.NOT_DEFINED, false);
                return CsnetConfig.MbmProtocol.CheckIntegrityXBL(protocolXblNode);
            }
            return true;
        }

        /// <summary>
        /// Only the direct children of the protocol node are searched. The required tags are the
        /// ones CreateExternalXBLNode always writes in non-CSNET mode; the optional Fahrenheit tag
        /// is not checked.
        /// </summary>
        private bool CheckIntegrityXblHs(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_ENABLE_RS485)) return false;                              // 1
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_BAUDRATE)) return false;                                 // 2
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_BITS_DATOS)) return false;                               // 3
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_PARIDAD)) return false;                                  // 4
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CONTROL_SYSTEM)) return false;                           // 5
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CONTROL_ADDRESS)) return false;                          // 6
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CHECK_DATA_PERIOD)) return false;                        // 7
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_DATA_REQ_POLL_PERIOD)) return false;                     // 8
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_AUTO_ADDRESSING_INTERVAL)) return false;                 // 9
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_AUTO_ADDRESSING_TOUT_0_3)) return false;                 // 10
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_AUTO_ADDRESSING_TOUT_4_7)) return false;                 // 11
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CONN_CONFIRM_SILENCE_INTER)) return false;                // 12
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CONTROL_PROCESS_MAX_INTERVAL)) return false;             // 13
            // The unit lists are optional, but when present they must hold at least one entry with
            // the required tags.
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, JalvirixBasicElements.FIELD_OUNITS_MAIN_ELEMENT_TAG))               // 14
            {
                if (!CheckOuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, JalvirixBasicElements.FIELD_OUNITS_MAIN_ELEMENT_TAG))) return false;
            }
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, JalvirixBasicElements.FIELD_IUNITS_MAIN_ELEMENT_TAG))               // 15
            {
                if (!CheckIuUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, JalvirixBasicElements.FIELD_IUNITS_MAIN_ELEMENT_TAG))) return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_BASIC_DATA_REQ_POLL_PERIOD_OU)) return false;             // 16
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, FIELD_HS_CHECK_DATA_REQ_POLL_PERIOD_OU)) return false;              // 17

            return true;
        }

        /// <summary>
        /// An outdoor list with no entries fails, even though the writer leaves out the whole node
        /// instead of writing it empty.
        /// </summary>
        private bool CheckOuUnitsInfoFromXBL(XblNode ouXblNode)
        {
            // Expects the first child to be the unit array; another element type makes the cast
            // throw.
            XblArray ouInfoArray = (XblArray)ouXblNode.Items[0];
            if (!ouInfoArray.Items.Any()) return false;
            for (int i = 0; i < ouInfoArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(ouInfoArray, i, FIELD_HS_OUNIT_ADDRESS)) return false;
            }
            return true;
        }
        //-------------------------------------------------------------------
        private bool CheckIuUnitsInfoFromXBL(XblNode cgNode)
        {
            XblArray ouInfoArray = (XblArray)cgNode.Items[0];
            if (!ouInfoArray.Items.Any()) return false;
            for (int i = 0; i < ouInfoArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(ouInfoArray, i, FIELD_HS_IUNIT_TYPE)) return false;
                if (!JalvirixXBL.CheckArrayByTag(ouInfoArray, i, FIELD_HS_OUNIT_RELATION)) return false;
                if (!JalvirixXBL.CheckArrayByTag(ouInfoArray, i, FIELD_HS_IUNIT_UNIT_ADDRESS)) return false;
            }
            return true;
        }
        /// <summary>
        /// Returns display texts for the licence choices; the platform defaults to KTS when none is
        /// given.
        /// </summary>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            if (platform == PlatformGw.KTS)
            {
                // KTS offers two licence levels; other platforms get three, including a smaller
                // one.
                return new string[] { "016 - 16 Indoor Units / 16 Outdoor Units", "064 - 64 Indoor Units / 64 Outdoor Units" };
            }

            return new string[] { "XXS - 4 Indoor Units / 16 Outdoor Units", "Small - 16 Indoor Units / 16 Outdoor Units", "Medium - 64 Indoor Units / 64 Outdoor Units" };
        }

    }
}
