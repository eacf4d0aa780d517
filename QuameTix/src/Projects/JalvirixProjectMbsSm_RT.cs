/*
 * Maps Modbus registers on the internal side to SM signals on the external side.
 * mInternal.MbsObjects and mExternal.SmObjects are kept as parallel lists in which list index
 * equals ConfigID. Signals are generated, not typed: 21 broadcast rows from ConfigID 0, then two
 * rows per outdoor unit in use, then one block per enabled unit. Addresses are derived in
 * GetAddressFromSignal or read back from AddressesStorer. Form events rebuild the lists through
 * InitializeUnits, InitializeBroadcastSignals and RestoreUserConfig, in that order. Before
 * download, PreXBLActions filters, sorts and cross-links the enabled objects and encodes their
 * external IDs.
 */
using QuameTix.Common;
using QuameTix.Common_classes.Models.Consumption;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Models;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.SM;
using QuameTix.Properties;

namespace QuameTix.Projects
{
    public class JalvirixProjectMbsSm_RT : IntesisProject
    {
        // MBS default signals
        private const int SIG_MBS_SM_GLOBAL_ON = 20;
        /// <summary>
        /// Together with GLOBAL_ON above, the broadcast constants take the values 20 to 39, plus 16
        /// for the OU addressing error. GetAddressFromSignal uses a broadcast constant directly as
        /// its Modbus address, so changing one of these values moves that register.
        /// </summary>
        private const int SIG_MBS_SM_GLOBAL_OFF = 21;
        private const int SIG_MBS_SM_GLOBAL_MODE_AUTO = 22;
        private const int SIG_MBS_SM_GLOBAL_MODE_HEAT = 23;
        private const int SIG_MBS_SM_GLOBAL_MODE_DRY = 24;
        private const int SIG_MBS_SM_GLOBAL_MODE_FAN = 25;
        private const int SIG_MBS_SM_GLOBAL_MODE_COOL = 26;
        private const int SIG_MBS_SM_GLOBAL_MODE_COOLSTG = 27;
        private const int SIG_MBS_SM_GLOBAL_MODE_HEATSTG = 28;
        private const int SIG_MBS_SM_GLOBAL_FAN_AUTO = 29;
        private const int SIG_MBS_SM_GLOBAL_FAN_LOW = 30;
        private const int SIG_MBS_SM_GLOBAL_FAN_MID = 31;
        private const int SIG_MBS_SM_GLOBAL_FAN_HIGH = 32;
        private const int SIG_MBS_SM_GLOBAL_VANES_ON = 33;
        private const int SIG_MBS_SM_GLOBAL_VANES_OFF = 34;
        private const int SIG_MBS_SM_GLOBAL_SETPOINT = 35;
        private const int SIG_MBS_SM_GLOBAL_VENT_ON = 36;
        private const int SIG_MBS_SM_GLOBAL_VENT_OFF = 37;
        private const int SIG_MBS_SM_GLOBAL_HOTWATER_ON = 38;
        private const int SIG_MBS_SM_GLOBAL_HOTWATER_OFF = 39;
        /// <summary>
        /// The value 16 is also used by SIG_MBS_SM_ERROR_SLAVE_CHILLER. Every switch that reads
        /// these constants first picks the broadcast, OU or unit group from UnitID and OUid, so
        /// equal values in different groups always reach different cases.
        /// </summary>
        private const int SIG_MBS_SM_GLOBAL_OU_ADDR_ERR = 16;
        /// <summary>
        /// Outdoor unit signals. Each OU gets exactly these two, which is why CreateOUSignals makes
        /// room for two rows.
        /// </summary>
        private const int SIG_MBS_SM_OU_COMMERR = 0;
        private const int SIG_MBS_SM_OU_MASTER_MODE = 1;
        /// <summary>
        /// Unit signals, numbered 0 to 57. The number is stored as SignalSpecIndex, keys the
        /// address store and picks the offset in GetAddressFromSignal, so renumbering one changes
        /// the saved identity and the address of that signal.
        /// </summary>
        private const int SIG_MBS_SM_ONOFF = 0;
        private const int SIG_MBS_SM_MODE_IUAHU = 2;
        private const int SIG_MBS_SM_MODE_HE = 3;
        private const int SIG_MBS_SM_MODE_EHSERVPLUS = 4;
        private const int SIG_MBS_SM_MODE_CHL = 5;
        private const int SIG_MBS_SM_FANSPEED = 6;
        private const int SIG_MBS_SM_VANEPOSITION = 7;
        private const int SIG_MBS_SM_TEMPSETPOINT = 8;
        private const int SIG_MBS_SM_AMBTEMP = 9;
        private const int SIG_MBS_SM_DISCH_SETPOINT_COOL_IU = 10;
        private const int SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU = 11;
        private const int SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU = 12;
        private const int SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU = 13;
        private const int SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP = 14;
        private const int SIG_MBS_SM_UNITERRORCODE = 15;
        private const int SIG_MBS_SM_ERROR_SLAVE_CHILLER = 16;
        private const int SIG_MBS_SM_SLAVE_CHILLER_INERROR = 17;
        private const int SIG_MBS_SM_FILTERALARM = 18;
        private const int SIG_MBS_SM_FILTERRESET = 19;
        private const int SIG_MBS_SM_COMMSTATUS = 20;
        private const int SIG_MBS_SM_RCDISABLEMENT = 21;
        private const int SIG_MBS_SM_BUZZERSOUND_ON = 22;
        private const int SIG_MBS_SM_BUZZERSOUND_OFF = 23;
        private const int SIG_MBS_SM_UNIT_TYPE = 24;
        private const int SIG_MBS_SM_HOTWATER_ONOFF = 25;
        private const int SIG_MBS_SM_HOTWATER_MODE_HEHT = 26;
        private const int SIG_MBS_SM_HOTWATER_MODE_EHS = 27;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_HE = 28;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_HT = 29;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_EHS = 30;
        private const int SIG_MBS_SM_HOTWATER_CURRTEMP = 31;
        private const int SIG_MBS_SM_WATERIN_TEMP = 32;
        private const int SIG_MBS_SM_WATEROUT_TEMP = 33;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_HE = 34;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_HT = 35;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_EHS = 36;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_CHILL = 37;
        private const int SIG_MBS_SM_WATEROUT_AVERAGE_TEMP = 38;
        private const int SIG_MBS_SM_VENT_ONOFF = 39;
        private const int SIG_MBS_SM_VENT_MODE = 40;
        private const int SIG_MBS_SM_VENT_FANSPEED = 41;
        private const int SIG_MBS_SM_WINDFREE = 42;
        private const int SIG_MBS_SM_AIR_CLEAN = 43;
        private const int SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION = 44;
        private const int SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP = 45;
        private const int SIG_MBS_SM_DUALSETPOINT_COOL_TEMP = 46;
        private const int SIG_MBS_SM_QUIET = 47;
        private const int SIG_MBS_SM_DISCH_TEMP_ONOFF = 48;
        private const int SIG_MBS_SM_CONS_YESTERDAY = 49;
        private const int SIG_MBS_SM_CONS_TODAY = 50;
        private const int SIG_MBS_SM_CONS_TOTAL = 51;
        private const int SIG_MBS_SM_CONS_YESTERDAY_HEAT = 52;
        private const int SIG_MBS_SM_CONS_TODAY_HEAT = 53;
        private const int SIG_MBS_SM_CONS_TOTAL_HEAT = 54;
        private const int SIG_MBS_SM_CONS_YESTERDAY_COOL = 55;
        private const int SIG_MBS_SM_CONS_TODAY_COOL = 56;
        private const int SIG_MBS_SM_CONS_TOTAL_COOL = 57;
        /// <summary>
        /// Created anew in PreXBLActions only when consumption uses binary inputs.
        /// CreateExtraXBLNode reads it, so that call depends on PreXBLActions having run first.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Same lifecycle as mExtraBI. It is created in PreXBLActions when consumption uses
        /// intermediate registers, and read by CreateConversionsTable and CreateExtraXBLNode.
        /// </summary>
        private ExternalMbm mExtraMBM;
        /// <summary>
        /// Number of broadcast rows, which occupy ConfigIDs 0 to 20. When no lower OU exists, the
        /// first OU block is inserted at this ConfigID, right after them.
        /// </summary>
        public const int GLOBAL_SIGNALS_COUNT = 21;
        /// <summary>
        /// Set by InitializeExternalComms and passed on in LoadExternalConfigOptions. Until the
        /// first InitializeExternalComms call it holds the default null.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Kept from LoadInternalForm so that unit and slave changes can redraw the gateways table.
        /// Every use checks for null, because the internal form may never have been loaded.
        /// </summary>
        private frmInternalMBS internalForm;

        /// <summary>
        /// Modbus side. Its MbsObjects list is paired index by index with mExternal.SmObjects, and
        /// both lists are re-sorted together by ConfigID after every insertion.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        /// <summary>
        /// SM side. It owns the unit list, the temperature mode, the dual setpoint flag and the
        /// consumption settings, which together decide which signals exist.
        /// </summary>
        public ExternalSM mExternal { get; set; }

        /// <summary>
        /// The handlers in this class call Invoke on these events without a null check, so the host
        /// must subscribe before any form event, rebuild or grid refresh runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID
        {
            get { return AppId.SM_ACN_MBS; }
        }

        public override PlatformGw Platform
        {
            get { return PlatformGw.RT_AIR; }
        }
        /// <summary>
        /// The internal protocol's grid events are routed through this project's own events, so the
        /// host only needs to listen to the project and never to mInternal directly.
        /// </summary>
        public JalvirixProjectMbsSm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Holds the address and enabled flag the user set for each signal identity.
            // CreateSMMBSObject reads it every time a signal is generated, so a rebuild keeps
            // those choices, and switching to FIXED mode replaces it with an empty store.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalSM(initializeForm);
            OemCodes.Add(0);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        #region IOX.XML

        /// <summary>
        /// The XML load and save methods only delegate. Each protocol object reads and writes its
        /// own node, and the project adds no XML of its own.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The ref node is not passed on; the returned element comes entirely from
        /// mInternal.GetXMLProtocol.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region XBL

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Depends on PreXBLActions, which sets ExternalExtraProtocol and creates mExtraBI or
        /// mExtraMBM to match it.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }

            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Builds the download tables from the full signal lists. The steps depend on their order:
        /// filter the enabled objects, sort them, cross-link the internal and external indexes,
        /// mount the units, build the conversions, and finally encode each external ID.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Starts from a clean state. The link table is emptied and the extra protocol is
                // reset to NONE, so nothing from an earlier download survives if consumption has
                // been switched off since.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // Binary-input meters. Each EnergyMeter's Enabled flag is recomputed here from the
                // assignments, and then a copy of the meter goes into a new ExternalBinaryInputs.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();

                    // Example: with three meters and assignments that refer only to MeterIndex 0
                    // and 2, meters 0 and 2 are enabled and meter 1 is disabled. All three copies
                    // still go into EnabledEnergyMeterList.
                    int meterIdx = 0;
                    foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // A meter is enabled only when at least one assignment refers to its
                        // position in Meters. meterIdx must therefore advance on every iteration,
                        // whether or not the meter is enabled.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }

                        // A copy of every meter is added, enabled or not, so positions in
                        // EnabledEnergyMeterList match positions in Meters.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));

                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.INTERMEDIATE_REGISTERS)
                {
                    // Intermediate registers. The same enabling rule is applied to Meters, but no
                    // copies are kept, and EnabledMbmObjects starts as an empty list.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();

                    int meterIdx = 0;
                    foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }

                        meterIdx++;
                    }
                }

                // The four enabled lists are rebuilt from empty on every call, so repeated
                // downloads never accumulate objects from an earlier run.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                mExternal.EnabledSMObjects = new List<SMObject>();
                // Walks both full lists with the same index i. This pairing holds only because
                // MbsObjects and SmObjects are kept in the same ConfigID order.
                for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
                {
                    // Only the internal IsEnabled flag selects the pair here. The external object
                    // at the same index is taken whatever its own device state.
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // A new MbsObject is built from the original, so setting ExternalID here
                        // and the encoded ID later leaves the object in mInternal.MbsObjects,
                        // which the grid shows, unchanged.
                        MbsObject tmpObj = new MbsObject(mInternal.MbsObjects[i]);
                        // At this point ExternalID is only the object's position among the enabled
                        // objects. It is used after sorting to find the matching external object.
                        tmpObj.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(tmpObj);
                        mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                    }
                }

                //Sort them by Bit and Address to optimize reading.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // OrderBy is a stable sort, so after this second call the list is ordered by
                // Address, and objects that share an address stay in Bit order. Example: (address
                // 5, bit 1), (address 2, bit 0), (address 5, bit 0) ends as (2, 0), (5, 0), (5,
                // 1).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // The slave ranges are computed over the sorted list because each slave's first
                // and last index point into EnabledMbsObjects.
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                { 
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; ++i)
                {
                    // x is the pre-sort enabled position, which is also the index of the matching
                    // external object. That external object now receives the internal object's
                    // post-sort position.
                    int x = mInternal.EnabledMbsObjects[i].ExternalID;
                    // Example: enabled objects A (address 5, ExternalID 0) and B (address 2,
                    // ExternalID 1) sort to [B, A]. At i = 0, x is 1, so EnabledSMObjects[1] gets
                    // ExternalID 0. At i = 1, x is 0, so EnabledSMObjects[0] gets ExternalID 1.
                    // Each external object now points at its partner's sorted position.
                    if (x != -1)
                    {
                        // The entry is replaced by a new SMObject rather than edited, so the
                        // object in mExternal.SmObjects that the enabled list was filled from
                        // keeps its own ExternalID.
                        SMObject tmpObj = new SMObject(mExternal.EnabledSMObjects[x]);
                        tmpObj.ExternalID = (short)i;
                        mExternal.EnabledSMObjects[x] = tmpObj;
                    }
                }

                // Recomputed after the external objects have been relinked, so the slave ranges
                // reflect the final list.
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                // Runs once every external object carries its final internal position, and before
                // the extra structures, the conversions and the ID encoding that follow.
                mExternal.MountUnitsArray();

                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // mExtraBI is passed by ref, so the external protocol may replace the instance
                    // built at the top of this method.
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.INTERMEDIATE_REGISTERS)
                {
                    // The MBM extra structure is initialized only when the input mode is
                    // intermediate registers. The BI structure is set up in the branch above.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 9);
                }

                // Runs after the extra structures exist, because CreateConversionsTable also asks
                // the MBM extra structure for its conversions.
                CreateConversionsTable();

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // A new MbsObject is written back at the same position i, so the sorted order
                    // is kept. Only ExternalID changes, from the pre-sort enabled position to the
                    // encoded ID.
                    MbsObject interObj = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    // The ExternalID read here is still the pre-sort enabled position. It is
                    // replaced below by the encoded ID, so this loop must run after the relinking
                    // loop.
                    SMObject exterObj = new SMObject(mExternal.EnabledSMObjects[interObj.ExternalID]);
                    int sIUIndex = -1;
                    int sOUIndex = -1;

                    // Indoor-unit signals are encoded with their index relative to the enabled
                    // units, and OU signals with their index relative to the enabled OUs.
                    // Broadcast signals pass -1 for both.
                    if (exterObj.UnitID != -1)
                    {
                        sIUIndex = JalvirixSM.GetRelativeIUIndex(exterObj, mExternal.EnabledUnitList);
                    }
                    else if (exterObj.OUid != -1)
                    {
                        sOUIndex = JalvirixSM.GetRelativeOUIndex(exterObj, mExternal.EnabledOUUnits);
                    }
                    // Only READWRITE objects pass true as the last argument. READ and TRIGGER
                    // objects pass false.
                    interObj.ExternalID = JalvirixSM.ConstructSMExternalID(exterObj, sIUIndex, sOUIndex, interObj.ReadWrite == MbsReadWrite.READWRITE);
                    mInternal.EnabledMbsObjects[i] = interObj;
                }
            }
            catch (Exception e)
            {
                // Any failure in the steps above is logged and reported with the generic resource
                // message, and the caller gets false. Lists already rebuilt at that point are left
                // as they stand.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions in a fixed order: internal first, external second and the MBM
        /// extra protocol last, each appending to the same list. ActiveMappings takes the remap
        /// tables made by InitializeConversions.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                // Only the MBM extra protocol adds conversions. The BI structure contributes none
                // here.
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }

            }
            catch (Exception e)
            {
                // Errors are only logged. PreXBLActions then goes on to encode IDs with whatever
                // conversions were added before the failure.
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Nothing has to happen after the XBL is built, so this always reports success with an
        /// empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The external check runs only if the internal one passes, so messageError holds the
        /// message of whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            //New conversions may have been created
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true always, no parameters in the project header
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// An unparseable licence or -1 allows 64 units, and any other unknown part number falls
        /// back to 4. The object limit is 100 per unit, so a Small licence (16 units) allows 1600
        /// objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Example: the Medium part number gives 64 units, so 6400 objects on each side. The
            // XXSmall part number gives 4 units and 400 objects.
            if (Int32.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        break;
                    case (int)PartnumbersSM.MBS_Indoor_Unit_XXSmall:
                        mExternal.MaxUnits = 4;
                        break;
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Small:
                        mExternal.MaxUnits = 16;
                        break;
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Medium:
                        mExternal.MaxUnits = 64;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }

            // The internal and external limits come from the same unit count and are set after
            // MaxUnits, so both sides always agree on the object limit.
            mInternal.MaxObjects = 100 * mExternal.MaxUnits;
            mExternal.MaxObjects = 100 * mExternal.MaxUnits;
        }

        public override int GetMaxLicense()
        {
            // Returns the largest licence so that a configuration generated with a bigger licence
            // can still be read back.
            return (int)PartnumbersSM.MBS_Indoor_Unit_Medium; //64 IUs, to be able to retreive an XBL generated with new license and down grade it
        }

        /// <summary>
        /// Runs over the full lists, so virtual broadcast and OU rows are counted like any other
        /// row once both sides report them enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int signals = 0;

            for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
            {
                //Signals enabled in both protocols are the ones taken into account
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    signals++;
                }
            }

            return signals;
        }

        /// <summary>
        /// This is the internal limit set by UpdateProjectLicense, 100 objects per licensed unit.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// The unknown-part fallback returns "4 Indoor Units", consistent with the 4-unit default
        /// in UpdateProjectLicense. Text that is not a number returns "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int license))
            {
                // The three part numbers map to the same unit counts that UpdateProjectLicense
                // sets for them.
                switch (license)
                {
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Small:
                        return "16 Indoor Units";
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Medium:
                        return "64 Indoor Units";
                    case (int)PartnumbersSM.MBS_Indoor_Unit_XXSmall:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            else
            {
                return "-";
            }
        }

        #region FormEvents

        /// <summary>
        /// Forwards internal grid refresh requests with an empty string as sender, so listeners
        /// cannot rely on the original sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel, because the explicit cast throws
        /// InvalidCastException for any other type. ChangeObjectAddresses raises the outgoing event
        /// with the same type.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel tmpInfo = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(tmpInfo, e);
        }

        /// <summary>
        /// Passes the sender and arguments through unchanged to the host's auto-enumeration
        /// handler.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }

        #endregion

        #region DataGridProtocol

        /// <summary>
        /// Locks every cell whose value is fixed by the generated signals. External cells are
        /// reached by adding mInternal.ColumnsCount to the external column index, because the
        /// external columns follow the internal ones in every row.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            // In FIXED mode, addresses come from GetAddressFromSignal, so editing one is blocked.
            // In CUSTOM mode, an edited address is recorded by StoreUserAddress and survives
            // rebuilds.
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per internal object in list order, which is ConfigID order. Each row gets
        /// the internal cells, then the external cells, then the conversion cells when
        /// ConversionsEnabled is true, so the layout matches GetSpecificColumnHeaders.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    // Colours are decided per object. A disabled device gets the disabled fore
                    // colour, and broadcast, virtual and unit rows each get their own back colour.
                    Color foreColor = GetRowForeColor(i);
                    Color backColor = GetRowBackColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                    }
                    dataGridRows.Add(row);
                    // Visibility and read-only flags are set after the row has been added to the
                    // list. It is the same row object, so the changes still show.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception e)
            {
                // On failure no partial list is returned. rows is null, and the message carries
                // the exception text after the resource prefix.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }
            rows = dataGridRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds the conversion text cell and the button cell. The button handler reads the object
        /// index from the row's first cell at click time, not from the captured i, because rows can
        /// be moved after creation. That cell is 1-based, so 1 is subtracted.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            #region Conversions
            // The text cell shows the conversion string, and the button cell shows the enabled
            // text or "-". The click handler depends on this left-to-right order.
            DataGridViewTextBoxCell tbCell0 = new DataGridViewTextBoxCell();
            tbCell0.Value = "";
            DataGridViewTextButtonCell tbCell1 = new DataGridViewTextButtonCell();
            tbCell1.ButtonClickHandler += new EventHandler<TextButton.TextButtonEventArgs>(delegate (object o, TextButton.TextButtonEventArgs args)
            {
                Control ctr = (Control)o;
                // The button control's parent's parent is taken as the grid, so the handler
                // depends on this nesting of controls.
                var tmpDGV = ((DataGridView)ctr.Parent.Parent);

                // The first selected cell is taken as the clicked button cell, and its row and
                // column locate both the object and the text cell.
                DataGridViewCell cell = tmpDGV.SelectedCells[0];
                // Assigning i here changes the captured parameter only when the button is clicked,
                // long after this method has returned, so the IsVirtual test below still sees the
                // original index. Example: a row whose ID cell reads 12 gives i = 11.
                i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                // The text cell that shows the conversion string sits directly to the left of the
                // button cell.
                DataGridViewCell cell1 = tmpDGV.Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                // Both objects are wrapped for the dialog. The lists themselves are only changed
                // if the user saves.
                ConversionObject intObj = new ConversionObject(mInternal.MbsObjects[i]);
                ConversionObject extObj = new ConversionObject(mExternal.SmObjects[i]);

                using (frmSelectConversion selectConversion = new frmSelectConversion(mFilters, mOperations, intObj, extObj, Internal_Protocol.MBS, External_Protocol.SM))
                {
                    selectConversion.StartPosition = FormStartPosition.CenterParent;
                    selectConversion.ShowDialog();
                    // When the dialog is closed without saving, nothing is written and no save
                    // flag is raised.
                    if (selectConversion.SaveResults)
                    {
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], selectConversion.InternalObject);
                        mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], selectConversion.ExternalObject);

                        //If there are some change
                        if (selectConversion.InternalObject.FilterIDs.Count != 0 || selectConversion.InternalObject.OperationIDs.Count != 0 ||
                            selectConversion.ExternalObject.FilterIDs.Count != 0 || selectConversion.ExternalObject.OperationIDs.Count != 0)
                        {
                            cell1.Value = JalvirixConversion.CreateStringFromConversions(selectConversion.InternalObject.FilterIDs,
                                                        selectConversion.InternalObject.OperationIDs,
                                                        selectConversion.ExternalObject.FilterIDs,
                                                        selectConversion.ExternalObject.OperationIDs);
                            args.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cell1.Value = "";
                            args.Text = "-";
                        }

                        // The save flag is raised whenever the user saves, even when all
                        // conversions have been removed.
                        UpdateNeedSave.Invoke("", args);
                    }
                }
                // The click is marked handled whether or not the dialog saved anything.
                args.Handled = true;
            });

            //If there are some conversions defined
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                mExternal.SmObjects[i].FilterIDs.Count != 0 || mExternal.SmObjects[i].OperationIDs.Count != 0)
            {
                tbCell0.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                                                                            mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs);
                tbCell1.Value = Properties.Resources.text_enabled;
            }
            else
            {
                tbCell1.Value = "-";
            }

            row.Cells.Add(tbCell0);
            row.Cells.Add(tbCell1);

            // Virtual rows get no editable conversion button.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                tbCell1.ReadOnly = true;
            }
            #endregion 
        }

        /// <summary>
        /// Splits the grid row into its internal and external column ranges and saves each one to
        /// its own protocol. The first cell is the 1-based object ID, so 1 is subtracted. The
        /// address is then recorded so that it survives a later rebuild.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow newDataRow = new DataGridViewRow();
            // Example: a row whose first cell reads 7 updates the objects at index 6 of both
            // lists.
            int objCfgID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; ++i)
            {
                // Each cell is cloned, because a grid cell can belong to only one row at a time,
                // and its value is then copied onto the clone.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(cell);
            }

            // StoreUserAddress runs only after both saves, so it records the address and enabled
            // flag as they stand once the row has been applied.
            mInternal.SaveThisRow(newDataRow, objCfgID);

            newDataRow = new DataGridViewRow();
            // Example: with 10 internal and 6 external columns, cells 10 to 15 form the external
            // row. Any conversion cells after them are not passed to either protocol.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; ++i)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(newDataRow, objCfgID);
            StoreUserAddress(objCfgID);
        }

        /// <summary>
        /// Stores the address under the signal's unit, OU and signal identity. A rebuild in CUSTOM
        /// mode reads it back in GetAddressFromSignal.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // PortIndex is always -1 here, which matches the -1 passed for the same slot in
            // GetActiveFromUnit, Contains and GetAddress.
            HvacCharacter character = new HvacCharacter
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            // The stored flags are the current enabled state and whether the mode is CUSTOM. The
            // address is stored as text and read back with Convert.ToInt32 in
            // GetAddressFromSignal.
            AddressesStorer.AddItem(character, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Both lists are removed at the same index and then renumbered, keeping internal and
        /// external objects paired by ConfigID.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // index is both the list position and the ConfigID. Callers pass obj.ConfigID, which
            // is valid only while both lists stay sorted by ConfigID with no gaps.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Every signal this class generates is created with isFixed true, so generated rows
            // can never be removed.
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            else //Not fixed
            {
                return true;
            }
        }

        public override bool IsVirtualRow(int index)
        {
            // Broadcast and OU signals are created virtual. Unit signals are not.
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            else // Not virtual
            {
                return false;
            }
        }

        /// <summary>
        /// General rows are the broadcast signals, which belong to neither a unit nor an OU.
        /// </summary>
        public override bool IsGeneralRow(int index)
        {
            if (mExternal.SmObjects[index].UnitID == -1 && mExternal.SmObjects[index].OUid == -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Return the row foreground color -- based on rules
        /// </summary>
        ///
        /// <param name="objectIndex">
        /// The row's index
        /// </param>
        ///
        /// <returns>
        /// The color
        /// </returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            //Disabled
            if (!mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]))
            {
                // Only the external device state is checked, so an object whose internal IsEnabled
                // is false still gets black text.
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Return the row background colour -- based on rules
        /// </summary>
        ///
        /// <param name="objectIndex">
        /// The row's index
        /// </param>
        ///
        /// <returns>
        /// The color
        /// </returns>
        public override Color GetRowBackColor(int objectIndex)
        {
            // General is tested before virtual, because broadcast rows are both. So a broadcast
            // row gets BACK_CELL_GENERAL, an OU row (virtual but not general) gets
            // BACK_CELL_VIRTUAL, and a unit row gets the base colour.
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            else
            {
                return JalvirixColors.GetBaseColor(6, false);
            }
        }

        #endregion

        #region CheckEnableSave

        /// <summary>
        /// Checks if Gateway's project is correct
        /// </summary>
        /// <param name="firstError">Masters index of the first error object</param>
        /// <param name="isDHCP">if devices is configurated in DHCP</param>
        /// <returns>
        /// True if project is valid
        /// False in other cases
        /// </returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The checks run in a fixed order, and the first failure decides the error: at least
            // one enabled object, internal parameters, SM parameters, licence, then the per-object
            // checks. The NO_SIGNALS exit leaves errorMessage empty.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!mExternal.CheckSMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // When firstError is still -1 after CheckObjects, every object passed. Any other value
            // marks the failing object and gives a SIGNAL error.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// The string "0" means no error. Any other string is the message from the internal
        /// protocol's object check, returned as it is.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            // ConfigID is used as the index into SmObjects, so only objects enabled on both sides
            // reach the check.
            List<MbsObject> tmpEnabledObject = mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            string result = mInternal.CheckProjectObjects(tmpEnabledObject, ref firstError);
            if (result != "0")
            {
                return result;
            }

            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Fills the enabled lists temporarily so that the protocol licence checks can count
        /// objects, and clears them again when both checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // PreXBLActions rebuilds these lists from empty, so anything left here by a failed
            // check is replaced there.
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();
            for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    // ExternalID is set to the enabled position, as in PreXBLActions, but here
                    // both sides must be enabled for a pair to count toward the licence.
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledSMObjects.Clear();

            errorMessage = "";
            return true;
        }

        #endregion

        #region AutoEnum

        /// <summary>
        /// Hides the two auto-enum controls this project does not use, and hooks register
        /// auto-numbering to AutoEnumRegister.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);

            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender carries the start value and increment, and Args[0] must be the selected
            // cells. When AutoEnumRegisters returns false, nothing is stored and no save is
            // flagged.
            AutoEnumStruct info = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumRegisters(info.StartIndex, info.Increment, cells))
            {
                return;
            }

            foreach (var cell in cells)
            {
                // Each selected cell's row is stored by its 1-based ID, so a CUSTOM rebuild keeps
                // the numbered addresses. Example: cells in rows with IDs 3 and 4 store the
                // addresses of objects 2 and 3.
                StoreUserAddress(Convert.ToInt32(((DataGridViewCell)cell).OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave.Invoke(sender, e);
        }

        #endregion

        /// <summary>
        /// Swaps the 1-based IDs of the two rows in both the internal ID column (0) and the first
        /// external column, so that both halves keep pointing at the same object.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Example: moving the row with ID 5 above the row with ID 4 leaves the moved row
            // showing 4 and the other row showing 5, in both the internal and the external ID
            // columns.
            int tmpId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = tmpId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tmpId.ToString();
        }


        #region ProjectEvents

        public override Form LoadInternalForm()
        {
            // The form is kept in internalForm, and its events are wired before any option is set,
            // so later changes reach this project.
            frmInternalMBS form = (frmInternalMBS)GetInternalForm();
            internalForm = form;
            form.UpdateInfo += new EventHandler(UpdateInfoInternal);
            form.AddressModeChanged += AddressModeChanged;
            form.SlaveNumberChangedCallback += SlaveNumberChangedCallback;

            // Byte order, update mode, register base and connection type are locked for this
            // project. Address mode and slave address mode stay enabled.
            form.SetByteOrderEnabled(false);
            form.SetUpdateModeEnabled(false);
            form.SetRegisterBaseEnabled(false);
            form.SetAddressModeEnabled(true, false);
            form.SetConnectionTypeEnabled(false);
            form.SetSlaveAddressModeEnabled(true);

            // The register base is set to base 0 every time the form loads, whatever value the
            // project held before.
            mInternal.RegisterBase = ModbusBase.BASE_0;
            return form;
        }

        public override Form LoadExternalForm()
        {
            // Every unit, temperature, dual setpoint and consumption change made in the SM form
            // reaches one of the handlers in the ProjectFunctions region.
            frmExternalSM form = (frmExternalSM)GetExternalForm();
            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            form.AddRemoveUnit += AddRemoveUnit;
            form.ModifyUnit += ModifyUnit;
            form.InitializeUnits += InitializeUnits;
            form.UpdateTemperatureMode += UpdateTemperatureMode;
            form.UpdateEnableDualSetpoint += UpdateEnableDualSetpoint;
            form.UpdateConsumptionFunction += UpdateConsumptionFunction;
            form.EnableDualSetpoint(true);
            form.SetInternalProtocol(_internalProtocol);
            form.SetConsumptionEnabled(true);

            // With TopLevel false, the form can be hosted inside another control, where it fills
            // the space and scrolls.
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS form = (frmInternalMBS)_form;

            mInternal.LoadFormOptions(form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalSM form = (frmExternalSM)_form;

            // _mComm is still null here if InitializeExternalComms has not run yet.
            mExternal.LoadFormOptions(form, _mComm);
        }
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // Stores the communication object for later LoadExternalConfigOptions calls. The form
            // receives whatever MaxUnits holds at this point, as set by UpdateProjectLicense.
            frmExternalSM externalForm = (frmExternalSM)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            externalForm.InitializeLicense(mExternal.MaxUnits);
        }

        #endregion

        #region Change of value

        /// <summary>
        /// Strips up to two trailing line-ending characters, so both "\n" and "\r\n" are removed.
        /// Lines starting with "0" belong to the internal protocol, and everything else to the
        /// external one. On any parse failure, id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                //Delete the final /n or /r
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Both parsers take value and id in the same order. The external one gets false in
                // place of stringValue, so stringValue is only ever set for internal lines.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception e)
            {
                // On failure, stringValue and optParam are left untouched and only id and value
                // are reset.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// cfgId identifies the object on either side. A failure is logged and an empty line is
        /// returned, so callers get "" when there is nothing to send.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string deviceChange = "";
            try
            {
                // Column index 1 is the internal side, and any other value goes to the external
                // protocol.
                if (columnIndex == 1)
                {
                    deviceChange = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    deviceChange = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return deviceChange;
            }
            catch (Exception e)
            {
                // The error is logged, and an empty line is returned instead of throwing.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Same routing as CreateUpdateValueLine: column 1 asks the internal protocol, and any
        /// other column asks the external one.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string deviceChange = "";
                if (columnIndex == 1)
                {
                    deviceChange = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    deviceChange = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return deviceChange;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line first and the external line second. If either call throws,
        /// both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] messages = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return messages;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region ProjectFunctions

        /// <summary>
        /// Handles the changes made in the internal protocol form
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool hasChanged = false;
            bool needUpdateSignals = false;
            bool needUpdateColumn = false;
            // The internal protocol decides which of the three actions are needed. The project
            // only raises the matching events, in the order save flag, full refresh, column
            // rename.
            mInternal.UpdateInfoInternal(sender, e, ref hasChanged, ref needUpdateSignals, ref needUpdateColumn);
            if (hasChanged)
            {
                UpdateNeedSave.Invoke(sender, e);
            }
            if (needUpdateSignals)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
            if (needUpdateColumn)
            {
                // The sender is the address column index, and the arguments carry the header text
                // that matches the current register base.
                EventHandler handler = UpdateColumnNameGridView;
                MyEventArgs meArgs = new MyEventArgs { Args = mInternal.GetNameColumnByBase() };
                handler.Invoke(mInternal.COL_ADDRESS, meArgs);
            }
        }

        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender is the new mode. It is stored before UpdateSignalsWithReadMode runs,
            // because that method switches on it.
            mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave.Invoke(sender, e);
        }

        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            // Args[0] tells whether the numbering really changed, and the sender is the new slave
            // number. Slave addresses are shifted in either case.
            bool changed = (bool)e.Args[0];
            // Must run while mInternal.SlaveNumber still holds the old number, because the shift
            // is the difference between the two numbers.
            UpdateMBArrayNewSlaveNum((int)sender);
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            // When the slave numbering changes, all signals are rebuilt, and the user's enabled
            // flags are copied from snapshots taken beforehand.
            if (changed)
            {
                List<MbsObject> tmpMBSObjects = mInternal.MbsObjects.ToList();
                List<SMObject> tmpSMObjects = mExternal.SmObjects.ToList();
                // Units and OUs are rebuilt first, then the broadcast block. Every new signal gets
                // its slave index and address from the new numbering before RestoreUserConfig
                // copies the enabled flags back.
                InitializeUnits(mExternal.UnitList, new EventArgs());
                InitializeBroadcastSignals();
                RestoreUserConfig(tmpMBSObjects, tmpSMObjects);
                UpdateNeedSave.Invoke("", e);
            }
        }

        /// <summary>
        /// Shifts every slave address by the difference between the new and the current base. For
        /// example, going from 1 to 10 adds 9 to every slave. mInternal.SlaveNumber must still hold
        /// the old value when this runs.
        /// </summary>
        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            int relativeSlaves = newSlaveNum - mInternal.SlaveNumber;
            foreach (MBSlave slave in mInternal.MbSlavesArray)
            {
                slave.Address += relativeSlaves;
            }
        }

        /// <summary>
        /// Switching to FIXED discards the stored user addresses and recomputes every address from
        /// the signal. CUSTOM keeps the stored addresses.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    // An empty store drops every stored address and enabled flag, so
                    // ChangeObjectAddresses below derives all addresses again.
                    AddressesStorer =  new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case MbsAddressMode.CUSTOM:
                   //Nothing to do, addresses are retreived in InitializeSignals
                   break;
            }
            // The grid is refreshed in both modes.
            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            // Example in single-slave mode: the ambient temperature of unit index 0 gets 105, the
            // broadcast setpoint gets 35, and OU 3's master-mode signal gets 53, whatever was
            // typed before.
            for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
            {
                MbsObject tmpInternal = new MbsObject(mInternal.MbsObjects[i]);
                SMObject tmpExternal = new SMObject(mExternal.SmObjects[i]);
                tmpInternal.Address = GetAddressFromSignal(tmpExternal.SignalSpecIndex, tmpExternal.UnitID, tmpExternal.OUid, tmpInternal.SlaveIndex);
                mInternal.MbsObjects[i] = tmpInternal;
                // Each new address is pushed to its grid cell. RowIndex is the ConfigID, which
                // equals the row position while the lists stay in ConfigID order.
                UpdateThisSignalGridView.Invoke(new CellModificationModel { ColIndex = mInternal.COL_ADDRESS, NewValue = tmpInternal.Address.ToString(), ObjIndex = -1, RowIndex = tmpInternal.ConfigID }, new EventArgs());
            }

        }

        /// <summary>
        /// Signals are rebuilt only when the unit really changed. Disabling removes the unit's
        /// signals. Enabling creates them only on a disabled-to-enabled transition, and a change to
        /// an already enabled unit leaves its signals as they are.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args[0] is the unit's position in UnitList, Args[1] says whether the grid view is
            // affected, and Args[2] says whether a refresh is wanted even if nothing changed.
            MyEventArgs eAux = (MyEventArgs)e;
            SMUnit tempUnit = new SMUnit((SMUnit)sender);
            int index = (int)eAux.Args[0];
            bool affectObjectView = (bool)eAux.Args[1];
            bool update = (bool)eAux.Args[2];
            // The old OU and enabled state are read before the list entry is replaced, because
            // UpdateOUSignals and the enable test need both the old and the new values.
            int oldOU = mExternal.UnitList[index].OutdoorUnit;
            int newOU = tempUnit.OutdoorUnit;
            bool oldStatusEnabled = mExternal.UnitList[index].Enabled;
            bool newStatusEnabled = tempUnit.Enabled;

            if (!JalvirixSM.SMUnitsEqual(tempUnit, mExternal.UnitList[index]))
            {
                mExternal.UnitList[index] = tempUnit;
                //Update slaves MBS array maintaining user addressing if possible
                InitializeMbSlaves();
                if (!mExternal.UnitList[index].Enabled)
                {
                    // The unit's own rows are deleted first. UpdateOUSignals then sees the unit as
                    // disabled, so it can only remove the old OU block and never adds one.
                    DeleteUnitSignals(mExternal.UnitList[index]);
                    UpdateOUSignals(oldOU, newOU, index);
                }
                else
                {
                    if (newStatusEnabled && !oldStatusEnabled)
                    {
                        // The slave list was rebuilt above, so in MULTIPLE mode GetSlaveIndex
                        // finds this unit's slave while its signals are created. The OU block is
                        // created first, and CalculteIdToInsert then places the unit rows after
                        // it.
                        UpdateOUSignals(oldOU, newOU, index);
                        CreateUnitSignals(mExternal.UnitList[index]);
                    }
                }

                // Runs after signals are deleted and created, so the slave indexes follow the
                // final set of OUs and units.
                ReorderSlaveIndex();

                if (internalForm != null)
                {
                    internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
                }

                if (affectObjectView)
                {
                    UpdateSignalsGridView.Invoke("", e);
                }

                UpdateNeedSave.Invoke("", e);
            }
            else
            {
                // Nothing changed. The grid is refreshed and the save flag raised only when both
                // flags ask for it.
                if (affectObjectView && update)
                {
                    UpdateSignalsGridView.Invoke("", e);
                    UpdateNeedSave.Invoke("", e);
                }
            }
        }

        /// <summary>
        /// If the unit is now disabled, the change is stored and the method returns without
        /// touching its signals.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs eAux = (MyEventArgs)e;
            SMUnit tempUnit = new SMUnit((SMUnit)sender);
            // Args[0] is the unit's position in UnitList, and Args[1] says whether the grid should
            // be refreshed.
            int index = (int)eAux.Args[0];
            bool update = (bool)eAux.Args[1];
            int oldOU = mExternal.UnitList[index].OutdoorUnit;
            int newOU = tempUnit.OutdoorUnit;

            //No changes
            if (JalvirixSM.SMUnitsEqual(tempUnit, mExternal.UnitList[index]))
            {
                return;
            }

            // The new unit replaces the old one before the disabled test, so a disabled unit's
            // settings are still kept, but that path raises no save flag.
            mExternal.UnitList[index] = tempUnit;
            //Devision disabled
            if (!tempUnit.Enabled)
            {
                return;
            }

            InitializeMbSlaves();
            // An enabled unit is always rebuilt in full: its rows are deleted, the OU blocks are
            // adjusted and the rows are created again. Example: moving from OU 0 to OU 1 removes
            // OU 0's block if no other enabled unit uses it, and adds OU 1's block if no other
            // enabled unit brings it.
            DeleteUnitSignals(mExternal.UnitList[index]);
            UpdateOUSignals(oldOU, newOU, index);
            CreateUnitSignals(mExternal.UnitList[index]);

            ReorderSlaveIndex();

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            if (update)
            {
                UpdateSignalsGridView.Invoke("", e);
            }

            UpdateNeedSave.Invoke("", e);
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The sender is the new mode. It is stored before the rebuild, because signal names
            // and allowed values are generated from TemperatureMode.
            mExternal.TemperatureMode = (SMTemperatureMode) sender;
            // Same snapshot, rebuild and restore sequence as InitializeAndRestore, followed by a
            // save flag.
            List<MbsObject> tmpMBSObjects = mInternal.MbsObjects.ToList();
            List<SMObject> tmpSMObjects = mExternal.SmObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(tmpMBSObjects, tmpSMObjects);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Snapshots both lists before the rebuild so that RestoreUserConfig can copy the enabled
        /// flags back by signal identity. ToList makes new lists, so deleting from the live lists
        /// does not empty the snapshots.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<MbsObject> tmpMBSObjects = mInternal.MbsObjects.ToList();
            List<SMObject> tmpSMObjects = mExternal.SmObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(tmpMBSObjects, tmpSMObjects);
        }

        private void UpdateEnableDualSetpoint(object sender, EventArgs e)
        {
            // Stored before the rebuild, because GetSignalsToAdd and CreateSignalsWithParams both
            // read it to add or drop the two dual setpoint signals of each IU.
            mExternal.EnableDualSetpoint = (bool)sender;
            List<MbsObject> tmpMBSObjects = mInternal.MbsObjects.ToList();
            List<SMObject> tmpSMObjects = mExternal.SmObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(tmpMBSObjects, tmpSMObjects);           
            UpdateNeedSave.Invoke("", e);

        }

        /// <summary>
        /// Recreates the signals of the units from the list of units
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // The sender must be a List<SMUnit>. Callers in this class pass mExternal.UnitList
            // itself.
            List<SMUnit> unitList = (List<SMUnit>)sender;

            // ToList stores a new list, so later changes to the list object passed in do not alter
            // UnitList.
            mExternal.UnitList = unitList.ToList();

            //Delete all the signals from units and outdoor units
            List<SMObject> unitObjects = mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList();
            // Deletes in descending ConfigID order. DeleteObject renumbers the ConfigIDs that
            // follow, so deleting in ascending order would shift the IDs still waiting in this
            // list.
            foreach (SMObject obj in unitObjects.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            // OU blocks are created before any unit, so every unit block is inserted after all OU
            // rows.
            InitializeOUSignals();

            //Create new signals for the units
            foreach (SMUnit unit in mExternal.UnitList)
            {
                // Disabled units keep their settings in UnitList but get no signals.
                if (unit.Enabled)
                    CreateUnitSignals(unit);
            }

            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        private void InitializeBroadcastSignals()
        {
            // The old block is deleted before the new one is created, so the block never appears
            // twice. CreateBroadcastSignals shifts every other row up by 21 to make room.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();

            //Update the gridview, because signals may have changed.
            UpdateNeedSave.Invoke("", new EventArgs());
            UpdateSignalsGridView.Invoke("", new EventArgs());
        }

        public void CreateBroadcastSignals()
        {
            // Broadcast signals always go at ConfigID 0, ahead of the OU and unit signals.
            // Existing objects at or after that position are first moved up by 21.
            int pos = CalculteIdToInsertBroadcast();

            int signals = GetSignalsToAddBroadcast();
            // IncrementIdxConfig takes pos - 1, so objects after that ConfigID are shifted. For
            // position 0 this means every existing object moves up by the number of new signals.
            mInternal.IncrementIdxConfig(pos - 1, signals);
            mExternal.IncrementIdxConfig(pos - 1, signals);
            // Example: after the old block is deleted, OU rows sitting at ConfigIDs 0 and 1 are
            // moved to 21 and 22 by IncrementIdxConfig(-1, 21), and the new broadcast rows take 0
            // to 20.
            CreateSignalsWithParamsBroadcast(pos);
            // The new objects are appended with their ConfigIDs already set, so both lists are
            // re-sorted to keep list index equal to ConfigID.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Must equal the 21 objects created by CreateSignalsWithParamsBroadcast and
        /// GLOBAL_SIGNALS_COUNT.
        /// </summary>
        private int GetSignalsToAddBroadcast()
        {
            return 21;
        }

        private int CalculteIdToInsertBroadcast()
        {
            return 0;
        }

        private void DeleteBroadcastSignals()
        {
            // Broadcast rows are the ones with neither a unit nor an OU. Deleting them in
            // descending order keeps the remaining ConfigIDs valid while the loop runs.
            foreach (SMObject obj in mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == -1).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Signals are rebuilt only when Enabled, SignalMode or Units change, because those decide
        /// which consumption signals exist and what conversion they carry. Other settings are just
        /// copied.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction con = (ConsumptionFunction)sender;
            // Example: toggling only EnableRestartConsumption leaves Enabled, SignalMode and Units
            // equal, so initialize is false and only the copy below is stored.
            bool initialize = !(mExternal.ConsumptionFunc.Enabled == con.Enabled && mExternal.ConsumptionFunc.SignalMode == con.SignalMode && mExternal.ConsumptionFunc.Units == con.Units);

            // A new ConsumptionFunction is built from the form's object and stored before any
            // rebuild, so the rebuild reads the new settings.
            mExternal.ConsumptionFunc = new ConsumptionFunction(con);
            if (initialize)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave.Invoke("", e);
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Stores a changed unit without touching signals, slaves or the grid, and only raises
            // the save flag. Args[0] is the unit's position in UnitList.
            MyEventArgs eAux = (MyEventArgs)e;
            SMUnit tempUnit = new SMUnit((SMUnit)sender);
            int index = (int)eAux.Args[0];

            //Does not do any change
            if (JalvirixSM.SMUnitsEqual(tempUnit, mExternal.UnitList[index]))
            {
                return;
            }

            mExternal.UnitList[index] = tempUnit;
            UpdateNeedSave.Invoke("", e);
        }

        ///<summary>
        /// Delete all the signals of the IU not necessary anymore
        /// </summary>
        private void DeleteUnitSignals(SMUnit unit)
        {
            // Rows are matched by UnitID only, so OU rows brought by the unit's OU are left for
            // UpdateOUSignals.
            List<SMObject> unitObjects = mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList();

            // Descending ConfigID order is required because each DeleteObject renumbers the later
            // ConfigIDs.
            foreach (SMObject obj in unitObjects.OrderByDescending(x => x.ConfigID).ToList())
            {
                // Example: for ConfigIDs 30 and 31, deleting 31 first leaves 30 in place. Deleting
                // 30 first would turn 31 into 30, and the next call would remove the wrong row.
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Creates the signals of a unit
        /// </summary>
        public void CreateUnitSignals(SMUnit unit)
        {
            // The insertion point is just after the last object whose UnitID is lower than this
            // unit's. Broadcast and OU rows have UnitID -1, so they always stay in front of the
            // units.
            int pos = CalculteIdToInsert(unit.Index);

            // Example: with broadcast rows 0 to 20, an OU block at 21 and 22, and unit 0 at 23 to
            // 45, adding unit 1 gives pos 46. IncrementIdxConfig(45, n) moves any later units up
            // by n, and the new rows take 46 onward.
            int signals = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(pos - 1, signals);
            mExternal.IncrementIdxConfig(pos - 1, signals);
            CreateSignalsWithParams(unit, pos);
            // The sort moves the appended rows into place, so list index equals ConfigID again on
            // both sides.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the internal (Modbus) objects first and the external objects second, both
        /// starting at the same ConfigID. Row i of one list must describe the same signal as row i
        /// of the other, so both blocks must keep the same order and the same conditions.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            int opIdx;
            // configID -1 appends at the end of the list. CreateUnitSignals never passes -1,
            // because CalculteIdToInsert returns 0 or a ConfigID plus one.
            if (configID == -1)
            {
                opIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                opIdx = configID;
            }

            //Special case: slave address mode is multiple
            int idxSlave = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // In single-slave mode, idxSlave stays -1, which tells GetAddressFromSignal to add
                // the unit's base of (unit + 1) * 100.
                idxSlave = GetSlaveIndex(unit.Index);
            }

            // S_ACN_MBS_SM_OBJECT_REGISTER SM-AIR (General)

            if (unit.Type != SmUnitType.ERV)
            {
                // After the ConfigID, the arguments are length in bits, format, bit, access,
                // fixed, virtual, slave and an optional conversion. Unit signals are fixed but
                // never virtual.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_ONOFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                // Each non-ERV type has at most one mode signal. HT passes every branch and gets
                // none, here and in GetSignalsToAdd.
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_IUAHU, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_HE, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_EHSERVPLUS, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_CHL, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                }
            }

            // Only IU has the fan speed and vane position signals.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FANSPEED, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VANEPOSITION, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }

            // && binds tighter than ||. IU and AHU always get setpoint and ambient temperature,
            // and EHS gets them only when its temperature sensor is enabled. GetSignalsToAdd and
            // the external block below use the same test.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                // The setpoint carries conversion 7. The read-only ambient temperature has no
                // conversion.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_TEMPSETPOINT, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_AMBTEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            // Each IU or AHU gets one cool and one heat discharge setpoint, with a separate signal
            // constant, and so a separate address, for each type.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_COOL_IU, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }

            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            // Every unit type gets the error code, whatever its type.
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_UNITERRORCODE, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            // Only the chiller gets the two slave chiller signals.
            if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_ERROR_SLAVE_CHILLER, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_SLAVE_CHILLER_INERROR, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FILTERALARM, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // Filter reset is a TRIGGER object with conversion 1. Remap table 1 from
                // InitializeConversions turns an input of 1 into 1.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FILTERRESET, opIdx++, 16, 0, 255, MbsReadWrite.TRIGGER, true, false, idxSlave, 1);
            }

            // S_ACN_MBS_SM_STATUS_UNIT Communication Status(RO) | RC Disablement | Buzzer Sound (RW) | Type (RO)
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_COMMSTATUS, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, false, idxSlave);
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_RCDISABLEMENT, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_BUZZERSOUND_ON, opIdx++, 16, 0, 255, MbsReadWrite.TRIGGER, true, false, idxSlave, 0);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_BUZZERSOUND_OFF, opIdx++, 16, 0, 255, MbsReadWrite.TRIGGER, true, false, idxSlave, 1);
            }

            // Every unit type gets the unit type signal.
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_UNIT_TYPE, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, false, idxSlave);

            //Hot water signals
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Hot water signals exist only for HE, HT and EHS. The mode and setpoint signals
                // use a separate constant per type, so each type has its own address.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_ONOFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_MODE_HEHT, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_MODE_EHS, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.HE)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_HE, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_HT, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_EHS, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_CURRTEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATERIN_TEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_TEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.HE)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_HE, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_HT, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_EHS, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                // The chiller's water-out block has both the setpoint and the average temperature,
                // so two rows where other types have one.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_CHILL, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_AVERAGE_TEMP, opIdx++, 16, 1, 255, MbsReadWrite.READ, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // ERV and ERV_PLUS get the three ventilation signals.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_ONOFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_MODE, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_FANSPEED, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }

            if (unit.Type == SmUnitType.IU)
            {
                // These are IU-only extras. The dual setpoint pair exists only while
                // EnableDualSetpoint is on, and UpdateEnableDualSetpoint switches it and then
                // rebuilds.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WINDFREE, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_AIR_CLEAN, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                if (mExternal.EnableDualSetpoint)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DUALSETPOINT_COOL_TEMP, opIdx++, 16, 1, 255, MbsReadWrite.READWRITE, true, false, idxSlave, 7);
                }

                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_QUIET, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_TEMP_ONOFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, false, idxSlave);
            }

            // Chillers never get consumption signals, in this block, in the external block or in
            // GetSignalsToAdd.
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                // When the meter unit is kWh, conversion 8 is attached to every consumption
                // signal. Otherwise no conversion (-1) is applied and the values stay in Wh, as
                // GetAllowedValues reports.
                int conversionID = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 8 : -1;
                // Example: with SINGLE_SIGNAL, unit index 0 in single-slave mode gets yesterday,
                // today and total at addresses 145, 147 and 149.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_SIGNAL)
                {
                    // Consumption values are 32 bit, so each one spans two registers.
                    // GetAddressFromSignal spaces these signals two addresses apart for that
                    // reason.
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_YESTERDAY, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TODAY, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TOTAL, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                }
                else //HEAT_COOL
                {
                    // HEAT_COOL creates six rows, the three heat values first and the three cool
                    // values second, at offsets 51 to 61.
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_YESTERDAY_HEAT, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TODAY_HEAT, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TOTAL_HEAT, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);

                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_YESTERDAY_COOL, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TODAY_COOL, opIdx++, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                    // The last object uses opIdx without incrementing, because no object follows
                    // it.
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_CONS_TOTAL_COOL, opIdx, 32, 0, 255, MbsReadWrite.READ, true, false, idxSlave, conversionID);
                }
            }

            // SM_ACN_MBS_SM_OBJECT_Unit
            if (configID == -1)
            {
                // The external block restarts from the same ConfigID, so the first external object
                // pairs with the first internal one created above.
                opIdx = mExternal.SmObjects.Count;
            }
            else
            {
                opIdx = configID;
            }

            if (unit.Type != SmUnitType.ERV)
            {
                // The first two arguments both take opIdx, which keeps each external object's
                // index equal to the ConfigID of its internal partner.
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 0, SIG_MBS_SM_ONOFF);
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_IUAHU);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_HE);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_EHSERVPLUS);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_CHL);
                }
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 3, SIG_MBS_SM_FANSPEED);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 4, SIG_MBS_SM_VANEPOSITION);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 2, SIG_MBS_SM_TEMPSETPOINT, -1, 7, true);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 5, SIG_MBS_SM_AMBTEMP, -1, 7, true);
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 6, SIG_MBS_SM_DISCH_SETPOINT_COOL_IU, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 6, SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU, -1, 7, true);
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 7, SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 7, SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU, -1, 7, true);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 8, SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP, -1, 7, true);
            }

            mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 9, SIG_MBS_SM_UNITERRORCODE);
            if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DISCH_SETPOINT_COOL_IU, SIG_MBS_SM_ERROR_SLAVE_CHILLER);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU, SIG_MBS_SM_SLAVE_CHILLER_INERROR);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU, SIG_MBS_SM_FILTERALARM);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, false, SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU, SIG_MBS_SM_FILTERRESET, -1, 1, true);
            }

            // S_ACN_MBS_SM_OBJECT_SMUNIT_STATUS Communication Status(RO) | RC Disablement | Buzzer Sound (RW) | Type (RO)
            mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP, SIG_MBS_SM_COMMSTATUS);
            mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_UNITERRORCODE, SIG_MBS_SM_RCDISABLEMENT);
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, false, 16, SIG_MBS_SM_BUZZERSOUND_ON);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, false, 16, SIG_MBS_SM_BUZZERSOUND_OFF);
            }

            mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_SLAVE_CHILLER_INERROR, SIG_MBS_SM_UNIT_TYPE);

            //External hotwater signals
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_FILTERALARM, SIG_MBS_SM_HOTWATER_ONOFF);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_FILTERRESET, SIG_MBS_SM_HOTWATER_MODE_HEHT);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_FILTERRESET, SIG_MBS_SM_HOTWATER_MODE_EHS);
            }

            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_HE, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_HT, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_EHS, -1, 7, true);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 21, SIG_MBS_SM_HOTWATER_CURRTEMP, -1, 7, true);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 22, SIG_MBS_SM_WATERIN_TEMP, -1, 7, true);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 23, SIG_MBS_SM_WATEROUT_TEMP, -1, 7, true);
            }

            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_HE, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_HT, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_EHS, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_CHILL, -1, 7, true);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 25, SIG_MBS_SM_WATEROUT_AVERAGE_TEMP, -1, 7, true);
            }

            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 26, SIG_MBS_SM_VENT_ONOFF);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 27, SIG_MBS_SM_VENT_MODE);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 28, SIG_MBS_SM_VENT_FANSPEED);
            }

            //External fresh air signals
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 33, SIG_MBS_SM_WINDFREE);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 32, SIG_MBS_SM_AIR_CLEAN);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 34, SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION);

                if (mExternal.EnableDualSetpoint)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 36, SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP, -1, 7, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 37, SIG_MBS_SM_DUALSETPOINT_COOL_TEMP, -1, 7, true);
                }

                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 38, SIG_MBS_SM_QUIET);
                mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, 39, SIG_MBS_SM_DISCH_TEMP_ONOFF);
            }

            // Uses the same conversion choice as the internal consumption rows, so both halves of
            // each pair carry the same conversion ID.
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                int conversionID = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 8 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_SIGNAL)
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DISCH_TEMP_ONOFF, SIG_MBS_SM_CONS_YESTERDAY, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_QUIET, SIG_MBS_SM_CONS_TODAY, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DUALSETPOINT_COOL_TEMP, SIG_MBS_SM_CONS_TOTAL, -1, conversionID, true);
                }
                else //HEAT_COOL
                {
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_WINDFREE, SIG_MBS_SM_CONS_YESTERDAY_HEAT, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_VENT_FANSPEED, SIG_MBS_SM_CONS_TODAY_HEAT, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_VENT_MODE, SIG_MBS_SM_CONS_TOTAL_HEAT, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP, SIG_MBS_SM_CONS_YESTERDAY_COOL, -1, conversionID, true);
                    mExternal.CreateSMObject(opIdx, opIdx++, unit.Index, false, true, true, SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION, SIG_MBS_SM_CONS_TODAY_COOL, -1, conversionID, true);
                    // The last row passes opIdx twice without incrementing, matching the last
                    // internal consumption row.
                    mExternal.CreateSMObject(opIdx, opIdx, unit.Index, false, true, true, SIG_MBS_SM_AIR_CLEAN, SIG_MBS_SM_CONS_TOTAL_COOL, -1, conversionID, true);
                }
            }
        }

        private void CreateSignalsWithParamsBroadcast(int position)
        {
            int opIdx;
            // position -1 appends at the end. CreateBroadcastSignals passes 0.
            if (position == -1)
            {
                opIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                opIdx = position;
            }

            //Special case: slave address mode is multiple
            int idxSlave = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // GetSlaveIndex(-1) always returns 0, the General slave.
                idxSlave = GetSlaveIndex(-1);
            }

            // S_ACN_MBS_SM_OBJECT_REGISTER

            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_ON, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            // Each broadcast command uses a remap so that writing 1 sends a fixed value.
            // GLOBAL_OFF uses conversion 0, whose table turns 1 into 0, the Off value of the unit
            // On/Off signal, and GLOBAL_ON above uses table 1 for On.
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_OFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_AUTO, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_HEAT, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_DRY, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 2);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_FAN, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 3);
            // Example: GLOBAL_MODE_COOL uses conversion 4, and remap table 4 turns 1 into 4, the
            // value the unit mode signal lists for Cool.
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_COOL, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 4);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_COOLSTG, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 5);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_HEATSTG, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 6);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_AUTO, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_LOW, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_MID, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 2);
            // Fan commands follow the same scheme: GLOBAL_FAN_HIGH uses conversion 3, so writing 1
            // sends 3, which is listed as High for the unit fan speed.
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_HIGH, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 3);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VANES_ON, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VANES_OFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            // The setpoint is the only broadcast value written through conversion 7 instead of a
            // remap table.
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_SETPOINT, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 7);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VENT_ON, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VENT_OFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_HOTWATER_ON, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_HOTWATER_OFF, opIdx++, 16, 0, 255, MbsReadWrite.READWRITE, true, true, idxSlave, 0);
            // The addressing error is the only read-only broadcast row and has no conversion. It
            // uses opIdx without incrementing because it is the last of the 21.
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_OU_ADDR_ERR, opIdx, 16, 0, 255, MbsReadWrite.READ, true, true, idxSlave);

            // S_ACN_IX_SM_OBJECT_SMUNIT
            if (position == -1)
            {
                opIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                opIdx = position;
            }

            // The external broadcast objects start at the same position as the internal ones so
            // that both lists stay paired by ConfigID.
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 1, SIG_MBS_SM_GLOBAL_ON);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 1, SIG_MBS_SM_GLOBAL_OFF);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_AUTO);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_HEAT);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_DRY);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_FAN);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_COOL);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_COOLSTG);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_HEATSTG);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_AUTO);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_LOW);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_MID);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_HIGH);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 4, SIG_MBS_SM_GLOBAL_VANES_ON);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 4, SIG_MBS_SM_GLOBAL_VANES_OFF);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 5, SIG_MBS_SM_GLOBAL_SETPOINT);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 6, SIG_MBS_SM_GLOBAL_VENT_ON);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 6, SIG_MBS_SM_GLOBAL_VENT_OFF);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 7, SIG_MBS_SM_GLOBAL_HOTWATER_ON);
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, false, 7, SIG_MBS_SM_GLOBAL_HOTWATER_OFF);
            // The last external row also uses opIdx twice, so the external block spans exactly the
            // same 21 ConfigIDs as the internal one.
            mExternal.CreateSMObject(opIdx, opIdx, -1, true, true, true, 0, SIG_MBS_SM_GLOBAL_OU_ADDR_ERR);
        }

        /// <summary>
        /// Creates one signal in Internal and External
        /// </summary>
        private void CreateSMMBSObject(int unitIdx, int OUIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, MbsReadWrite readWrite, bool isFixed,
                                       bool isVirtual, int slaveIndex, int conversionID = -1, bool conversionInverted = false)
        {
            // A signal starts enabled unless the address store records the user disabling it. The
            // name includes the allowed values in brackets so they appear in the description
            // column.
            bool isEnabled = AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, OUIndex, -1);

            // The ConfigID is passed twice, as the object index and as its ConfigID. The
            // description becomes the name followed by the allowed values, for example "On/Off
            // (On/Off: 0-Off, 1-On)".
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset,
                                      GetSignalName(unitIdx, OUIndex, idxSignal, mExternal.TemperatureMode) + " (" + GetAllowedValues(unitIdx, OUIndex, idxSignal, mExternal.TemperatureMode) + ")",
                                      isEnabled, lenBits, format, GetAddressFromSignal(idxSignal, unitIdx, OUIndex, slaveIndex), bit, (int)readWrite, isFixed, isVirtual, false, conversionID, conversionInverted, slaveIndex);
        }

        /// <summary>
        /// In CUSTOM mode, a stored user address wins. Otherwise the address is derived. For a unit
        /// in single-slave mode it is (unit + 1) * 100 + offset, so unit index 2 with its
        /// temperature setpoint gives 300 + 4 = 304. In multiple-slave mode each unit has its own
        /// slave, so only the offset is used, which gives 4.
        /// </summary>
        private int GetAddressFromSignal(int signalIndex, int unitIdx, int ouIndex, int slaveIndex)
        {
            int addr = 0;
            // The stored text is converted with Convert.ToInt32. StoreUserAddress writes it from
            // an int, so it parses back to the same number.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalIndex, unitIdx, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIdx, ouIndex, -1, true));
            }

            if (unitIdx != -1)
            {
                // In multiple-slave mode, slaveIndex is not -1, so no per-unit base is added and
                // every unit reuses offsets 0..62 on its own slave.
                if (slaveIndex == -1)
                {
                    addr = (unitIdx + 1) * 100;
                }
                // A signal not listed below keeps only the unit base, or 0 in multiple-slave mode.
                switch (signalIndex)
                {

                    case SIG_MBS_SM_ONOFF:
                        addr += 0;
                        break;
                    // All four mode signals share offset 1, and a unit only ever has one of them.
                    case SIG_MBS_SM_MODE_IUAHU:
                        addr += 1;
                        break;
                    case SIG_MBS_SM_MODE_HE:
                        addr += 1;
                        break;
                    case SIG_MBS_SM_MODE_EHSERVPLUS:
                        addr += 1;
                        break;
                    case SIG_MBS_SM_MODE_CHL:
                        addr += 1;
                        break;
                    case SIG_MBS_SM_FANSPEED:
                        addr += 2;
                        break;
                    case SIG_MBS_SM_VANEPOSITION:
                        addr += 3;
                        break;
                    case SIG_MBS_SM_TEMPSETPOINT:
                        addr += 4;
                        break;
                    case SIG_MBS_SM_AMBTEMP:
                        addr += 5;
                        break;
                    // The IU and AHU variants of each discharge setpoint have their own offsets,
                    // so the two types never share an address.
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU:
                        addr += 6;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU:
                        addr += 7;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU:
                        addr += 8;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU:
                        addr += 9;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP:
                        addr += 10;
                        break;
                    case SIG_MBS_SM_UNITERRORCODE:
                        addr += 11;
                        break;
                    case SIG_MBS_SM_ERROR_SLAVE_CHILLER:
                        addr += 12;
                        break;
                    case SIG_MBS_SM_SLAVE_CHILLER_INERROR:
                        addr += 13;
                        break;
                    case SIG_MBS_SM_FILTERALARM:
                        addr += 14;
                        break;
                    case SIG_MBS_SM_FILTERRESET:
                        addr += 15;
                        break;
                    case SIG_MBS_SM_COMMSTATUS:
                        addr += 16;
                        break;
                    case SIG_MBS_SM_RCDISABLEMENT:
                        addr += 17;
                        break;
                    case SIG_MBS_SM_BUZZERSOUND_ON:
                        addr += 18;
                        break;
                    case SIG_MBS_SM_BUZZERSOUND_OFF:
                        addr += 19;
                        break;
                    case SIG_MBS_SM_UNIT_TYPE:
                        addr += 20;
                        break;
                    case SIG_MBS_SM_HOTWATER_ONOFF:
                        addr += 21;
                        break;
                    case SIG_MBS_SM_HOTWATER_MODE_HEHT:
                        addr += 22;
                        break;
                    case SIG_MBS_SM_HOTWATER_MODE_EHS:
                        addr += 23;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HE:
                        addr += 24;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HT:
                        addr += 25;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_EHS:
                        addr += 26;
                        break;
                    case SIG_MBS_SM_HOTWATER_CURRTEMP:
                        addr += 27;
                        break;
                    case SIG_MBS_SM_WATERIN_TEMP:
                        addr += 28;
                        break;
                    case SIG_MBS_SM_WATEROUT_TEMP:
                        addr += 29;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HE:
                        addr += 30;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HT:
                        addr += 31;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_EHS:
                        addr += 32;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL:
                        addr += 33;
                        break;
                    case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP:
                        addr += 34;
                        break;
                    case SIG_MBS_SM_VENT_ONOFF:
                        addr += 35;
                        break;
                    case SIG_MBS_SM_VENT_MODE:
                        addr += 36;
                        break;
                    case SIG_MBS_SM_VENT_FANSPEED:
                        addr += 37;
                        break;
                    case SIG_MBS_SM_WINDFREE:
                        addr += 38;
                        break;
                    case SIG_MBS_SM_AIR_CLEAN:
                        addr += 39;
                        break;
                    case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                        addr += 40;
                        break;
                    case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                        addr += 41;
                        break;
                    case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                        addr += 42;
                        break;
                    case SIG_MBS_SM_QUIET:
                        addr += 43;
                        break;
                    case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                        addr += 44;
                        break;
                    // From here on, the offsets step by 2 because each consumption value is 32 bit
                    // and takes two registers: 45-46, 47-48, and so on up to 61-62.
                    case SIG_MBS_SM_CONS_YESTERDAY:
                        addr += 45;
                        break;
                    case SIG_MBS_SM_CONS_TODAY:
                        // Example: CONS_TODAY of unit index 1 in single-slave mode is 200 + 47 =
                        // 247, covering registers 247 and 248.
                        addr += 47;
                        break;
                    case SIG_MBS_SM_CONS_TOTAL:
                        addr += 49;
                        break;
                    case SIG_MBS_SM_CONS_YESTERDAY_HEAT:
                        addr += 51;
                        break;
                    case SIG_MBS_SM_CONS_TODAY_HEAT:
                        addr += 53;
                        break;
                    case SIG_MBS_SM_CONS_TOTAL_HEAT:
                        addr += 55;
                        break;
                    case SIG_MBS_SM_CONS_YESTERDAY_COOL:
                        addr += 57;
                        break;
                    case SIG_MBS_SM_CONS_TODAY_COOL:
                        addr += 59;
                        break;
                    case SIG_MBS_SM_CONS_TOTAL_COOL:
                        addr += 61;
                        break;
                    default:
                        break;
                }
            }

            else if (ouIndex != -1)
            {
                // Outdoor unit addresses are the OU index itself, plus 50 for the master-mode
                // signal. For example, OU 3 gives 3 and 53. In multiple-slave mode only 0 and 50
                // are used.
                if (slaveIndex == -1)
                {
                    addr = ouIndex;
                }
                switch (signalIndex)
                {
                    case SIG_MBS_SM_OU_COMMERR:
                        addr += 0;
                        break;
                    case SIG_MBS_SM_OU_MASTER_MODE:
                        addr += 50;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Broadcast signals use their own signal index as their address, so GLOBAL_ON sits
                // at 20 and GLOBAL_OU_ADDR_ERR at 16.
                addr = signalIndex;
            }

            // In CUSTOM mode with no stored entry, the derived address is returned, exactly as in
            // FIXED mode.
            return addr;
        }

        /// <summary>
        /// Counts the signals CreateSignalsWithParams will create for this unit, so that room can
        /// be made in the ConfigID sequence beforehand. For example, an IU without dual setpoint or
        /// consumption gives 23 (25 with dual setpoint, plus 3 or 6 more with consumption).
        /// </summary>
        private int GetSignalsToAdd(SMUnit unit)
        {
            // Example: an ERV counts error code, filter alarm, filter reset, the two status rows,
            // unit type and three ventilation rows, which gives 9. A chiller gives 10. Consumption
            // adds 3 or 6 for every type except chillers.
            int op = 0;
            // S_ACN_MBS_SM_OBJECT_Unit
            if (unit.Type != SmUnitType.ERV)
            {
                op++;
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    op++;
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    op++;
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    op++;
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    op++;
                }
            }

            if (unit.Type == SmUnitType.IU)
            {
                op++;
                op++;
            }

            // && binds tighter than ||, so IU and AHU always count these two signals, while EHS
            // counts them only with its temperature sensor enabled. This must mirror the same test
            // in CreateSignalsWithParams.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                op++;
                op++;
            }

            if (unit.Type == SmUnitType.IU)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                op++;
            }

            if (unit.Type == SmUnitType.IU)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                op++;
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                op++;
            }

            op++;
            if (unit.Type == SmUnitType.CHILLER)
            {
                op++;
                op++;
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                op++;
            }

            // S_ACN_MBS_SM_OBJECT_SMUNIT_Status Communication Status(RO) | RC Disablement | Buzzer Sound (RW) | Type (RO)

            op++;
            op++;
            if (unit.Type == SmUnitType.IU)
            {
                op++;
                op++;
            }

            // Unit type, counted for every type.
            op++;

            //Hot water signals
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.HE)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                op++;
            }

            // Every branch here must add exactly as many signals as CreateSignalsWithParams
            // creates for the same unit type and options. IncrementIdxConfig shifts the existing
            // ConfigIDs by this count, so a mismatch leaves gaps or duplicate ConfigIDs.
            if (unit.Type == SmUnitType.HE)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                op++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                op++;
                op++;
            }

            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                op++;
                op++;
                op++;
            }

            //External fresh air signals
            if (unit.Type == SmUnitType.IU)
            {
                // The IU extras are WindFree, Air Clean and air flow direction, the optional dual
                // setpoint pair, then Quiet and discharge temperature control.
                op++;
                op++;
                op++;
                if (mExternal.EnableDualSetpoint)
                {
                    op++;
                    op++;
                }

                op++;
                op++;
            }

            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_SIGNAL)
                {
                    op = op + 3;
                }
                else //HEAT_COOL
                {
                    op = op + 6;
                }
            }
            return op;
        }

        /// <summary>
        /// Calculates the place in the objects list where the signals will be created
        /// </summary>
        /// <param name="selectedUnit">The new unit's index</param>
        /// <returns>The place in the list where the objects should be inserted</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Includes the UnitID -1 rows (broadcast and OU), so the first unit is inserted after
            // them. The result is 0 only when the list is empty.
            List<SMObject> mEnabledObjects = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();

            if (mEnabledObjects.Count == 0)
            {
                return 0;
            }
            else
            {
                // Example: with units 0 and 3 present, adding unit 2 selects the broadcast, OU and
                // unit 0 rows. The result is one past unit 0's last ConfigID, and unit 3's rows
                // move up when IncrementIdxConfig makes room.
                SMObject lastDevice = new SMObject(mEnabledObjects.OrderByDescending(x => x.ConfigID).First());
                return lastDevice.ConfigID + 1;
            }
        }

        /// <summary>
        /// Removes the old OU's signals when no other enabled unit still uses it. Adds the new OU's
        /// signals when the current unit is enabled and no other enabled unit already brings that
        /// OU.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {

            // removeOU governs deleting the old OU's block, and removeUnit governs adding the new
            // OU's block.
            bool removeOU = true;
            bool removeUnit = true;

            //Select the devision that we have to update and the IU we are modifying
            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                // A disabled unit never brings its OU in.
                removeUnit = false;
            }

            //Select the other Indoor Units to see if there is any device that we can keep
            foreach (SMUnit tmpUnit in mExternal.UnitList)
            {
                // Only other enabled units count. The current unit's own rows never keep an OU.
                if (tmpUnit.Index != currentUnit && tmpUnit.Enabled)
                {
                    if (tmpUnit.OutdoorUnit == oldOUIndex)
                    {
                        removeOU = false;
                    }
                    if (tmpUnit.OutdoorUnit == newOUIndex)
                    {
                        removeUnit = false;
                    }
                }
            }
            //Proceed to remove OU signals
            if (removeOU)
            {
                // Example: unit 4 moves from OU 0 to OU 1, and no other enabled unit uses OU 0, so
                // OU 0's two rows are deleted. If another enabled unit already uses OU 1, no OU 1
                // rows are added.
                List<SMObject> ouObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList();

                //Delete all the signals of the OU not necessary anymore
                foreach (SMObject obj in ouObjects.OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }
            //Proceed to add OU signals
            if (removeUnit)
            {
                // The new OU's signals go right after the last signal of any OU with a lower index
                // than the new one, which keeps the OU block ordered.
                List<SMObject> ouObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();

                // When the old and new OU are the same and no other enabled unit uses it, its
                // block is deleted above and created again here.
                if (ouObjects.Count > 0)
                {
                    //SORT BY IDXCONFIG
                    SMObject ouObject = new SMObject(ouObjects.OrderByDescending(x => x.ConfigID).First());
                    // Example: with blocks for OUs 0 and 2 present, adding OU 1 inserts it after
                    // OU 0's last row, and OU 2's block is shifted up by two.
                    CreateOUSignals(newOUIndex, ouObject.ConfigID + 1);
                }
                else
                {
                    // With no earlier OU rows present, the OU block starts at ConfigID 21, right
                    // after the 21 broadcast signals.
                    CreateOUSignals(newOUIndex, 21);
                }
            }
        }

        /// <summary>
        /// Reorders de Slave's index taking into account the outdoor unit
        /// </summary>
        private void ReorderSlaveIndex()
        {
            // Only in multiple-slave mode. Slave index 0 stays with the broadcast signals, each OU
            // gets the next index in ascending OU order, and then each enabled unit gets one in
            // list order.
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                int actualIdx = 1;
                foreach (int ou in mExternal.UnitList.Where(x => x.Enabled && x.OutdoorUnit != -1).OrderBy(x => x.OutdoorUnit).Select(x => x.OutdoorUnit).Distinct().ToList())
                {
                    foreach (SMObject obj in mExternal.SmObjects.Where(x => x.OUid == ou && x.UnitID == -1).ToList())
                    {
                        // Every external ConfigID must exist on the internal side. Find returns
                        // null otherwise, and setting SlaveIndex then throws.
                        mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = actualIdx;
                    }
                    actualIdx++;
                }

                // Units are numbered in UnitList order, not by their Index. Example: with two OUs,
                // the first enabled unit gets slave index 3.
                foreach (SMUnit unit in mExternal.UnitList.Where(x => x.Enabled).ToList())
                {
                    foreach (SMObject obj in mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList())
                    {
                        mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = actualIdx;
                    }
                    actualIdx++;
                }
            }
        }

        /// <summary>
        /// Adds an Outdoor Unit, specified in the parameter, in the current project.
        /// It initializes all the signals.
        /// </summary>
        /// <param name="ouIndex">The Outdoor's index in the unit list (devision)</param>
        /// <param name="configIDOffset">Index to begin storing the new Outdoor Unit</param>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            // Each OU has two signals, communication error and master mode, matching
            // CreateThisOUSignals.
            int signals = 2;
            // IncrementIdxConfig(configIDOffset - 1, 2) moves the rows from configIDOffset onward
            // up by two, leaving configIDOffset and the next ID free. Example: inserting at 21
            // moves a row with ConfigID 21 to 23.
            mInternal.IncrementIdxConfig(configIDOffset - 1, signals);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signals);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Adds the Outdoor Unit signals at the beginning of the devisions configurated
        /// </summary>
        private void InitializeOUSignals()
        {
            // OUs are taken in the order their enabled units appear in UnitList, but each block is
            // placed after lower OU indexes, so the final block order follows the OU index.
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; ++i)
            {

                // OU blocks are inserted after the last signal of an OU with a lower index. The
                // first block goes right after the broadcast block.
                List<SMObject> ouObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < ouIndexes[i]).ToList();

                if (ouObjects.Count > 0)
                {
                    //SORT BY IDXCONFIG
                    SMObject ouObject = new SMObject(ouObjects.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(ouIndexes[i], ouObject.ConfigID + 1);
                }
                else
                {
                    // GLOBAL_SIGNALS_COUNT is 21, the same start that UpdateOUSignals uses as a
                    // literal.
                    CreateOUSignals(ouIndexes[i], GLOBAL_SIGNALS_COUNT);
                }
            }
        }

        /// <summary>
        /// Adds the Outdoor Unit signals to a device (unit)
        /// </summary>
        /// <param name="ouIndex">The Outdoor's index in the unit list (devision)</param>
        /// <param name="configID">The index to insert the Outdoor Unit</param>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int opIdx;
            if (configID == -1)
            {
                opIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                opIdx = configID;
            }

            //Special case: slave address mode is multiple
            int idxSlave = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // false marks ouIndex as an OU, so GetSlaveIndex looks it up among the distinct
                // OUs.
                idxSlave = GetSlaveIndex(ouIndex, false);
            }

            //S_ACN_MBS_SM_OBJECT_REGISTER_OU
            CreateSMMBSObject(-1, ouIndex, SIG_MBS_SM_OU_COMMERR, opIdx++, 16, 0, 255, MbsReadWrite.READ, true, true, idxSlave);
            CreateSMMBSObject(-1, ouIndex, SIG_MBS_SM_OU_MASTER_MODE, opIdx, 16, 0, 255, MbsReadWrite.READ, true, true, idxSlave);

            //S_ACN_MBS_SM_OBJECT_OUUNIT
            if (configID == -1)
            {
                opIdx = mExternal.SmObjects.Count;
            }
            else
            {
                opIdx = configID;
            }
            // The external rows restart at the same ConfigID, so each one pairs with the internal
            // row created above.
            mExternal.CreateSMObject(opIdx, opIdx++, -1, true, true, true, 0, SIG_MBS_SM_OU_COMMERR, ouIndex);
            mExternal.CreateSMObject(opIdx, opIdx, -1, true, true, true, 1, SIG_MBS_SM_OU_MASTER_MODE, ouIndex);


        }

        /// <summary>
        /// Returns the slave index
        /// </summary>
        /// <param name="unitIdx">Index of the unit</param>
        private int GetSlaveIndex(int unitIdx, bool isIndoor = true)
        {
            // Slave addresses run General, then the enabled OUs, then the enabled IUs, offset by
            // SlaveNumber + 1. For example, with SlaveNumber 1, two OUs and the second enabled IU:
            // 1 + 2 + 1 + 1 = 5. The method returns that slave's position in MbSlavesArray, or -1
            // when none has that address.
            if (unitIdx != -1)
            {
                int slaveAddress;
                List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList();
                if (!isIndoor)
                {
                    // For an OU, this is its position among the distinct OUs of enabled units in
                    // UnitList order. FindIndex gives -1 when the OU is absent.
                    slaveAddress = ouIndexes.FindIndex(x => x == unitIdx);
                }
                else
                {
                    // For a unit, this is its position among the enabled units in UnitList order,
                    // placed after all OUs.
                    slaveAddress = mExternal.UnitList.Where(x => x.Enabled).ToList().FindIndex(x => x.Index == unitIdx);
                    slaveAddress += ouIndexes.Count;
                }
                slaveAddress += 1;
                slaveAddress += mInternal.SlaveNumber;
                // The computed address is looked up in MbSlavesArray, so InitializeMbSlaves must
                // already have built the array for the current units.
                return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
            }
            else
            {
                // Broadcast signals (-1) always belong to slave 0, the "General" slave.
                return 0;
            }
        }

        public override List<int> GetListVisibleCols()
        {
            // Internal columns are numbered from 0, and external ones continue after
            // mInternal.ColumnsCount, the same layout CheckThisRowSpecific and ValidateCell use.
            List<int> visibleColumns = new List<int>();

            int startIndex = 0; //Index from 0
            mInternal.GetVisibleColumns(visibleColumns, startIndex);
            startIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColumns, startIndex);

            return visibleColumns;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            // Uses the same ConversionsEnabled test as PopulateSignalsGridView, so conversion
            // headers and conversion cells always appear together.
            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return cols;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns beyond both protocols, such as the conversion columns, allow multi-change.
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return result;
        }

        /// <summary>
        /// Indicates if the object is counted in the license
        /// </summary>
        /// <param name="objectId">Id of the object</param>
        /// <returns></returns>
        public override bool IsEnabledObject(int objectId)
        {
            // Only the external device state counts here. CheckObjects combines it with the
            // internal IsEnabled flag.
            if (mExternal.IsEnabledDevice(mExternal.SmObjects[objectId]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if row is correct.
        /// It updates the errors only in the set cell
        /// </summary>
        /// <param name="firstRowIndex">
        /// Index of the first row shown in the GridView
        /// </param>
        /// <param name="rowIndex">
        /// Index of the changed cell
        /// </param>
        /// <param name="columnIndex">
        /// Index of the column
        /// </param>
        /// <param name="value">
        /// Value of the cell
        /// </param>
        /// <returns>
        /// False if the value is wrong
        /// True in other cases
        /// </returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal protocol validates this change. External cells are checked through
            // CheckExternalRow and ValidateCell.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Do not allow to add / remove signals
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            // Because this returns false, the grid is built without the conversion columns and
            // cells.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The external tooltip is keyed by SignalIndex, while the internal tooltip below uses
            // SignalSpecIndex.
            SMObject obj = new SMObject(mExternal.SmObjects[objIndex]);
            return JalvirixSM.GetSignalAllowedValues(obj.SignalIndex, obj.OUid, obj.UnitID, mExternal.TemperatureMode);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The paired external object supplies the unit, OU and signal identity, so the tooltip
            // shows the same allowed values as the description.
            SMObject obj = new SMObject(mExternal.SmObjects[objIndex]);
            return GetAllowedValues(obj.UnitID, obj.OUid, obj.SignalSpecIndex, mExternal.TemperatureMode);

        }

        /// <summary>
        /// Picks the group first: no unit and no OU means broadcast, an OU index means OU, and
        /// anything else is a unit signal. For a temperature signal, a mode other than Celsius or
        /// Fahrenheit breaks out of the inner switch and reaches the final empty return.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_GLOBAL_ON:
                        return "1-Set the units On";
                    case SIG_MBS_SM_GLOBAL_OFF:
                        return "1-Set the units Off";
                    case SIG_MBS_SM_GLOBAL_MODE_AUTO:
                        return "1-Set Auto Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_HEAT:
                        return "1-Set Heat Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_DRY:
                        return "1-Set Dry Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_FAN:
                        return "1-Set Fan Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_COOL:
                        return "1-Set Cool Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_COOLSTG:
                        return "1-Set Cool Storage Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_HEATSTG:
                        return "1-Set Heat Storage Mode";
                    case SIG_MBS_SM_GLOBAL_FAN_AUTO:
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_SM_GLOBAL_FAN_LOW:
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_SM_GLOBAL_FAN_MID:
                        return "1-Set Fan Speed Mid ";
                    case SIG_MBS_SM_GLOBAL_FAN_HIGH:
                        return "1-Set Fan Speed High";
                    case SIG_MBS_SM_GLOBAL_VANES_ON:
                        return "1-Set Swing On ";
                    case SIG_MBS_SM_GLOBAL_VANES_OFF:
                        return "1-Set Swing Off";
                    case SIG_MBS_SM_GLOBAL_SETPOINT:
                        switch (tempMode)
                        {
                            // Fahrenheit ranges are written with decimal commas, so 64,4 means
                            // 64.4.
                            case SMTemperatureMode.CELSIUS:
                                return "Cool:18..30 ºC; Heat:16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                        }
                        break;
                    case SIG_MBS_SM_GLOBAL_VENT_ON:
                        return "1-Set Vent. On";
                    case SIG_MBS_SM_GLOBAL_VENT_OFF:
                        return "1-Set Vent. Off";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_ON:
                        return "1-Set Hot Water On";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_OFF:
                        return "1-Set Hot Water Off";
                    case SIG_MBS_SM_GLOBAL_OU_ADDR_ERR:
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                    default: break;
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_OU_COMMERR:
                        return "0-No error,1-Error";
                    case SIG_MBS_SM_OU_MASTER_MODE:
                        return "IU:XX";
                    default: break;
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_ONOFF:
                        return "On/Off: 0-Off, 1-On";
                    case SIG_MBS_SM_MODE_IUAHU:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_MBS_SM_MODE_HE:
                        return "1-Heat, 4-Cool";
                    case SIG_MBS_SM_MODE_EHSERVPLUS:
                        return "0-Auto, 1-Heat, 4-Cool";
                    case SIG_MBS_SM_MODE_CHL:
                        return "1-Heat, 4-Cool, 5-Cool Storage, 6-Hot Water";
                    case SIG_MBS_SM_WINDFREE:
                        return "0-Disable, 1-Enable";
                    case SIG_MBS_SM_AIR_CLEAN:
                        return "0-Disable, 1-Enable";
                    case SIG_MBS_SM_FANSPEED:
                        return "0-Auto, 1-Low, 2-Mid 3-High";
                    case SIG_MBS_SM_VANEPOSITION:
                        return "0-Swing Off, 1-Swing On ";
                    case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                        return "0-Spot, 1-Mid, 2-Wide, 3-Swing";
                    case SIG_MBS_SM_TEMPSETPOINT:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool:18..30 ºC; Heat:16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                        }
                        break;
                    case SIG_MBS_SM_AMBTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "-41..100 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "-41,8..212 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "8..18 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "46,4..64,4 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "8..25 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "46,4..77 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "30..43 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "86..109,4 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "18..43 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "64,4..109,4 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "ºF";
                        }
                        break;
                    case SIG_MBS_SM_UNITERRORCODE:
                        return "0-No Error, X-Error (100..999)";
                    case SIG_MBS_SM_ERROR_SLAVE_CHILLER:
                        return "0-No error, X-Error (100 to 999)";
                    case SIG_MBS_SM_SLAVE_CHILLER_INERROR:
                        return "b0: 1-Error in Unit 0, ... b7: 1-Error in Unit 7; b8: 1-Error in Unit 8, ... b15: 1-Error in Unit 15";
                    case SIG_MBS_SM_FILTERALARM:
                        return "0-Normal, 1-Alarm";
                    case SIG_MBS_SM_FILTERRESET:
                        return "0-No reset, 1-Reset";
                    case SIG_MBS_SM_COMMSTATUS:
                        return "b0-Exist, b1-Ready, b2-Data updated, b3-Type OK";
                    case SIG_MBS_SM_RCDISABLEMENT:
                        return "0-No disabled, 1-Disabled";
                    case SIG_MBS_SM_BUZZERSOUND_ON:
                        return "1-Set buzzer sound On";
                    case SIG_MBS_SM_BUZZERSOUND_OFF:
                        return "1-Set buzzer sound Off";
                    case SIG_MBS_SM_UNIT_TYPE:
                        return "0-Not Defined, 1-IU, 2-HE, 3-HT, 4-AHU, 5-ERV, 6-ERV+, 7-EHS, 8-MASTER CHILLER";
                    case SIG_MBS_SM_HOTWATER_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_SM_HOTWATER_MODE_HEHT:
                        return "0-Eco; 1-Standby; 2-Power";
                    case SIG_MBS_SM_HOTWATER_MODE_EHS:
                        return "0-Eco; 1-Standby; 2-Power; 3-Force";
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HE:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "30..75 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "86..167 ºF";
                        }
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HT:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "35..75 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "35..167 ºF";
                        }
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_EHS:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "30..70 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "86..158 ºF";
                        }
                        break;
                    case SIG_MBS_SM_HOTWATER_CURRTEMP:
                    case SIG_MBS_SM_WATERIN_TEMP:
                    case SIG_MBS_SM_WATEROUT_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "ºF";
                        }
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HE:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool (5..25 ºC) Heat(15..50 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool (41..77 ºF) Heat(59..122 ºF)";
                        }
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HT:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "25..80 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "77..176 ºF";
                        }
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_EHS:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool(5..25 ºC) Heat(15..55 ºC) ";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool(41..77 ºF) Heat(59..131 ºF) ";
                        }
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)";
                        }
                        break;
                    case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "ºF";
                        }
                        break;
                    case SIG_MBS_SM_VENT_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_SM_VENT_MODE:
                        return "0-Bypass, 1-HeatEx, 2-Sleep, 3-Auto";
                    case SIG_MBS_SM_VENT_FANSPEED:
                        return "0-Low, 1-High, 2-Turbo";

                    case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "60,8..86 ºF";
                        }
                        break;
                    case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "18..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "64,4..86 ºF";
                        }
                        break;
                    case SIG_MBS_SM_QUIET:
                        return "0-Off, 1-On";
                    case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                        return "0-Off, 1-On";

                    case SIG_MBS_SM_CONS_YESTERDAY:
                    case SIG_MBS_SM_CONS_TODAY:
                    case SIG_MBS_SM_CONS_TOTAL:
                    case SIG_MBS_SM_CONS_YESTERDAY_HEAT:
                    case SIG_MBS_SM_CONS_TODAY_HEAT:
                    case SIG_MBS_SM_CONS_TOTAL_HEAT:
                    case SIG_MBS_SM_CONS_YESTERDAY_COOL:
                    case SIG_MBS_SM_CONS_TODAY_COOL:
                    case SIG_MBS_SM_CONS_TOTAL_COOL:
                        // Uses the same kWh test that picks conversion 8 for these signals in
                        // CreateSignalsWithParams.
                        if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                        {
                            return "kWh";
                        }
                        else
                            return "Wh";
                    default:
                        return "";
                }
            }

            return "";
        }

        /// <summary>
        /// Uses the same three-way grouping as GetAllowedValues. An unknown signal returns an empty
        /// name, so CreateSMMBSObject builds a description made only of the bracketed allowed
        /// values.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            string tempUnits = "C";
            if (tempMode == SMTemperatureMode.FAHRENHEIT)
            {
                tempUnits = "F";
            }

            // Temperature signal names say x10, so a value of 22.5 degrees is carried as 225.
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_GLOBAL_ON:
                        return "On (all the units)";
                    case SIG_MBS_SM_GLOBAL_OFF:
                        return "Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_AUTO:
                        return "Operation Mode Auto (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_HEAT:
                        return "Operation Mode Heat (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_DRY:
                        return "Operation Mode Dry (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_FAN:
                        return "Operation Mode Fan (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_COOL:
                        return "Operation Mode Cool (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_COOLSTG:
                        return "Operation Mode Cool Storage (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_HEATSTG:
                        return "Operation Mode Heat Storage (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_AUTO:
                        return "Fan Speed Auto (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_LOW:
                        return "Fan Speed Low (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_MID:
                        return "Fan Speed Mid (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_HIGH:
                        return "Fan Speed High (all the units)";
                    case SIG_MBS_SM_GLOBAL_VANES_ON:
                        return "Vane Position Swing On (all the units)";
                    case SIG_MBS_SM_GLOBAL_VANES_OFF:
                        return "Vane Position Swing Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_SETPOINT:
                        return String.Format($"Temperature Setpoint (all the units) (x10º{tempUnits})");
                    case SIG_MBS_SM_GLOBAL_VENT_ON:
                        return "Vent. On (all the units)";
                    case SIG_MBS_SM_GLOBAL_VENT_OFF:
                        return "Vent. Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_ON:
                        return "Hot Water On (all the units)";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_OFF:
                        return "Hot Water Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_OU_ADDR_ERR:
                        return "OU Addressing Error";
                    default: break;
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_OU_COMMERR:
                        // Example: OU 3 gives "O03_Communication Error OU" and "OU_03_IU Master of
                        // mode".
                        return "O" + ouIndex.ToString("00") + "_Communication Error OU";
                    case SIG_MBS_SM_OU_MASTER_MODE:
                        return "OU_" + ouIndex.ToString("00") + "_IU Master of mode";
                    default: break;
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_ONOFF:
                        return "On/Off";
                    case SIG_MBS_SM_MODE_IUAHU:
                        return "Operation Mode IU/AHU ";
                    case SIG_MBS_SM_MODE_HE:
                        return "Operation Mode HE";
                    case SIG_MBS_SM_MODE_EHSERVPLUS:
                        return "Operation Mode EHS/ERV+";
                    case SIG_MBS_SM_MODE_CHL:
                        return "Operation Mode CHILLER";
                    case SIG_MBS_SM_WINDFREE:
                        return "WindFree";
                    case SIG_MBS_SM_AIR_CLEAN:
                        return "Air Clean";
                    case SIG_MBS_SM_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_SM_VANEPOSITION:
                        return "Vane position swing";
                    case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                        return "360 CST Air Flow Direction";
                    case SIG_MBS_SM_TEMPSETPOINT:
                        return String.Format($"Temperature Setpoint (x10º{tempUnits})");
                    case SIG_MBS_SM_AMBTEMP:
                        return String.Format($"Ambient Temperature (x10º{tempUnits})");
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU:
                        return String.Format($"Discharge Setpoint Temp. Cool IU (x10º{tempUnits})");
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU:
                        return String.Format($"Discharge Setpoint Temp.. Cool AHU (x10º{tempUnits})");
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU:
                        return String.Format($"Discharge Setpoint Temp. Heat IU (x10º{tempUnits})");
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU:
                        return String.Format($"Discharge Setpoint Temp. Heat AHU (x10º{tempUnits})");
                    case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP:
                        return String.Format($"Discharge Current Temp. (x10º{tempUnits})");
                    case SIG_MBS_SM_UNITERRORCODE:
                        return "Unit Error code";
                    case SIG_MBS_SM_ERROR_SLAVE_CHILLER:
                        return "Error of Slave Chiller Unit";
                    case SIG_MBS_SM_SLAVE_CHILLER_INERROR:
                        return "Slave Chiller Unit in Error";
                    case SIG_MBS_SM_FILTERALARM:
                        return "Filter Alarm";
                    case SIG_MBS_SM_FILTERRESET:
                        return "Filter Alarm Reset";
                    case SIG_MBS_SM_COMMSTATUS:
                        return "Communication Status";
                    case SIG_MBS_SM_RCDISABLEMENT:
                        return "Remote control disablement";
                    case SIG_MBS_SM_BUZZERSOUND_ON:
                        return "Buzzer Sound On";
                    case SIG_MBS_SM_BUZZERSOUND_OFF:
                        return "Buzzer Sound Off";
                    case SIG_MBS_SM_UNIT_TYPE:
                        return "Unit type";
                    case SIG_MBS_SM_HOTWATER_ONOFF:
                        return "Hot Water On/Off";
                    case SIG_MBS_SM_HOTWATER_MODE_HEHT:
                        return "Hot Water Mode HE/HT";
                    case SIG_MBS_SM_HOTWATER_MODE_EHS:
                        return "Hot Water Mode EHS";
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HE:
                        return String.Format($"Hot Water Setpoint Temp. HE (x10º{tempUnits})");
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HT:
                        return String.Format($"Hot Water Setpoint Temp. HT (x10º{tempUnits})");
                    case SIG_MBS_SM_HOTWATER_SETPOINT_EHS:
                        return String.Format($"Hot Water Setpoint Temp. EHS (x10º{tempUnits})");
                    case SIG_MBS_SM_HOTWATER_CURRTEMP:
                        return String.Format($"Hot Water Current Temp. (x10º{tempUnits})");
                    case SIG_MBS_SM_WATERIN_TEMP:
                        return String.Format($"Water In Temp (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_TEMP:
                        return String.Format($"Water Out Temp (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HE:
                        return String.Format($"Water Out Setpoint Temp. HE (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HT:
                        return String.Format($"Water Out Setpoint Temp. HT (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_SETPOINT_EHS:
                        return String.Format($"Water Out Setpoint Temp. EHS (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL:
                        return String.Format($"Water Out Setpoint Temp. CHILLER (x10º{tempUnits})");
                    case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP:
                        return String.Format($"Water Out Average Temp. (x10º{tempUnits})");
                    case SIG_MBS_SM_VENT_ONOFF:
                        return "Vent. On/Off";
                    case SIG_MBS_SM_VENT_MODE:
                        return "Vent. Operating Mode";
                    case SIG_MBS_SM_VENT_FANSPEED:
                        return "Vent. Fan Speed";
                    case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                        return "Dualsetpoint Heat temperature";
                    case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                        return "Dualsetpoint Cool temperature";
                    case SIG_MBS_SM_QUIET:
                        return "Quiet";
                    case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                        return "Discharge temperature control On/Off";
                    case SIG_MBS_SM_CONS_YESTERDAY:
                        return "Consumption Yesterday";
                    case SIG_MBS_SM_CONS_TODAY:
                        return "Consumption Today";
                    case SIG_MBS_SM_CONS_TOTAL:
                        return "Consumption Total";
                    case SIG_MBS_SM_CONS_YESTERDAY_HEAT:
                        return "Consumption Yesterday Heat";
                    case SIG_MBS_SM_CONS_TODAY_HEAT:
                        return "Consumption Today Heat";
                    case SIG_MBS_SM_CONS_TOTAL_HEAT:
                        return "Consumption Total Heat";
                    case SIG_MBS_SM_CONS_YESTERDAY_COOL:
                        return "Consumption Yesterday Cool";
                    case SIG_MBS_SM_CONS_TODAY_COOL:
                        return "Consumption Today Cool";
                    case SIG_MBS_SM_CONS_TOTAL_COOL:
                        return "Consumption Total Cool";

                    default:
                        return "";
                }
            }

            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if(projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Conversions and slaves are created before the signals, because new signals refer to
        /// conversion IDs and slave indexes.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            // The snapshots are taken before anything is rebuilt, so RestoreUserConfig sees the
            // enabled flags of the loaded project.
            List<MbsObject> tmpMBSObjects = mInternal.MbsObjects.ToList();
            List<SMObject> tmpSMObjects = mExternal.SmObjects.ToList();

            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(tmpMBSObjects, tmpSMObjects);
        }

        /// <summary>
        /// Matches old and new objects by unit, OU and signal indexes, because rebuilding changes
        /// ConfigIDs. Only IsEnabled is restored, and signals that no longer exist are skipped. The
        /// two snapshot lists are read in parallel, so they must have the same length and order.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<SMObject> _userSMObjects)
        {
            //Restore active signals of the user
            for (int i = 0; i < _userMBSObjects.Count; ++i)
            {
                // SignalIndex is compared as well, so a row whose external signal index changed
                // counts as a new signal and keeps its default flag.
                int idx = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[i].UnitID && x.OUid == _userSMObjects[i].OUid && x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex && x.SignalIndex == _userSMObjects[i].SignalIndex);
                if (idx != -1)
                {
                    // idx comes from the external list and is used on the internal list, relying
                    // on both lists being paired by index.
                    MbsObject tmpInternal = new MbsObject(mInternal.MbsObjects[idx]);
                    tmpInternal.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idx] = tmpInternal;
                }
            }
        }

        /// <summary>
        /// The creation order (General, then OUs, then enabled IUs) must match the address
        /// arithmetic in GetSlaveIndex.
        /// </summary>
        private void InitializeMbSlaves()
        {
            mInternal.MbSlavesArray = new List<MBSlave>();
            mInternal.CreateMbSlave(0, "General");
            int actualIdx = 1;
            //Add outdoor units
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList();
            foreach (int ou in ouIndexes)
            {
                int index = ouIndexes.IndexOf(ou);
                // OU slaves are named by their order (OU1, OU2 and so on), not by OU index. IU
                // slaves use the unit index plus one, so unit index 0 becomes "IU1".
                mInternal.CreateMbSlave(actualIdx, "OU" + (index + 1).ToString());
                actualIdx++;
            }

            //Add indoor units
            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    mInternal.CreateMbSlave(actualIdx, "IU" + (unit.Index + 1).ToString());
                    actualIdx++;
                }
            }
        }

        /// <summary>
        /// Operations 0..6 are LUT remaps that refer to remap tables 0..6. Each table turns an
        /// input of 1 into the value n, and broadcast commands use them to write a single fixed
        /// value. Operations 7..9 are arithmetic conversions, referenced by ID elsewhere in this
        /// class.
        /// </summary>
        public void InitializeConversions()
        {
            // Both lists are cleared before adding, so repeated calls do not duplicate entries.
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.ARITH, -3, 1, 0, 0));

            mRemappings.Clear();
            // Table 0 maps 1 to the default array content (0), which gives the off and auto
            // values.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new Single[] { 1 }, new Single[1]));
            // Example: table 3 turns 1 into 3, and conversion 3 uses it for both GLOBAL_MODE_FAN
            // and GLOBAL_FAN_HIGH.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new Single[] { 1 }, new Single[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new Single[] { 1 }, new Single[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new Single[] { 1 }, new Single[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new Single[] { 1 }, new Single[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new Single[] { 1 }, new Single[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new Single[] { 1 }, new Single[] { 6 }));
        }

        /// <summary>
        /// Compares objects to include or not a border
        /// </summary>
        /// <param name="objIndex">Index of the actual object</param>
        /// <param name="lastIndex">Index to compare with</param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.SmObjects.Count)
                {
                    return false;
                }

                // A border is drawn wherever the unit or OU changes between two rows. The index
                // equal to Count is the position after the last row and gets no border.
                if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID
                    || mExternal.SmObjects[objIndex].OUid != mExternal.SmObjects[lastIndex].OUid)
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                // An index out of range is logged and treated as no border.
                SessionLog.WriteError(e);
            }

            return false;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // External columns follow the internal ones, so the column index is shifted back
                // by the internal column count.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else
            {
                // Columns past both protocols, such as conversion columns, are accepted without a
                // check.
                return true;
            }
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // objCfgId indexes both lists. With HideDisabledRows set, a row stays visible only
                // when both sides are enabled.
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        public override int[] GetInternalIdxToHide()
        {
            return new[] { 8 };
        }

        internal override bool GetEnabledResetConsumptions()
        {
            // Reset is offered only when consumption is on and restart is enabled.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// Get available licenses of Jalvirix. [small, medium]
        /// </summary>
        /// <returns>
        /// An array of string containing available licenses.
        /// </returns>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
            {
                "IN770AIRXXSO000",
                "IN770AIR00SO000",
                "IN770AIR00MO000",
                "IN770SAMXXSO000",
                "IN770SAM00SO000",
                "IN770SAM00MO000"
            };
        }

        internal static string GetLicenseString(string appLicense)
        {
            // Unknown part numbers and text that is not a number are both returned unchanged.
            // Example: "-1" returns "-1".
            if (Int32.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Small:
                        return "Small";
                    case (int)PartnumbersSM.MBS_Indoor_Unit_Medium:
                        return "Medium";
                    case (int)PartnumbersSM.MBS_Indoor_Unit_XXSmall:
                        return "XXS";
                    default:
                        return appLicense;
                }
            }
            else
            {
                return appLicense;
            }
        }

        #endregion
    }
}
