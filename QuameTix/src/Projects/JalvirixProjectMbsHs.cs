/*
 * Builds and keeps a gateway signal table that pairs each Modbus slave register with an HS unit
 * signal, and turns it into the enabled lists, conversions and XBL nodes that the gateway
 * configuration is written from. Unit changes from the external form, address and slave changes
 * from the internal form, and version updates all lead to RebuildAndRestore. RebuildAndRestore
 * snapshots the two parallel lists, regenerates every row block by block and copies the user's
 * enabled flags back by signal identity. Custom registers survive rebuilds through
 * AddressesStorer, which StoreUserAddress fills and GetAddressFromSignal reads. PreXBLActions must
 * run before the XBL node methods, and UpdateSignalsMutex guards table rebuilds and grid reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project that pairs the Modbus slave internal protocol with the Hisense/Hitachi external
    /// protocol (HS_AC_MBS / HI_AC_MBS) on the KTS platform. mInternal.MbsObjects and
    /// mExternal.HsObjects are parallel lists: position i in one describes the same signal as
    /// position i in the other, and each object's ConfigID equals its position. The table is built
    /// in blocks: the registers for all units, one block per outdoor unit in use and one block per
    /// enabled indoor unit. A read/write register is paired with one HS status object, which both
    /// reads the unit value into the register and is written from it.
    /// Register map (FIXED address mode, single slave): signals for all units at 0..4, indoor
    /// unit n at (n + 1) * 100 + signal, outdoor unit o at 10000 + o * 10 + signal. With
    /// multiple slaves (RT_AIR variant, JalvirixProjectMbsHs_RT) each unit has its own slave and
    /// its registers start at 0.
    /// </summary>
    public class JalvirixProjectMbsHs : IntesisProject
    {
        #region CONSTANTS
        // Registers for all units, write only.
        protected const int SIG_MBS_HS_ALL_ONOFF = 0;
        protected const int SIG_MBS_HS_ALL_MODE = 1;
        protected const int SIG_MBS_HS_ALL_FANSPEED = 2;
        protected const int SIG_MBS_HS_ALL_VANEPOS = 3;
        protected const int SIG_MBS_HS_ALL_SETPOINT = 4;

        // Registers of each outdoor unit, read only. In HLINK mode an outdoor unit has all eight;
        // in any other mode only the compressor frequency.
        protected const int SIG_MBS_HS_OU_AIRTEMP = 0;
        protected const int SIG_MBS_HS_OU_TOPTEMP = 1;
        protected const int SIG_MBS_HS_OU_REALFREQ = 2;
        protected const int SIG_MBS_HS_OU_CURRENT = 3;
        protected const int SIG_MBS_HS_OU_VALVEOPEN = 4;
        protected const int SIG_MBS_HS_OU_DISCHPRESS = 5;
        protected const int SIG_MBS_HS_OU_SUCTPRESS = 6;
        protected const int SIG_MBS_HS_OU_COMMSTATUS = 7;

        // Registers of each indoor unit; the value is also the offset of the register in the unit
        // block, except the 32-bit consumption registers (see GetAddressFromSignal).
        protected const int SIG_MBS_HS_IU_ONOFF = 0;
        protected const int SIG_MBS_HS_IU_MODE = 1;
        protected const int SIG_MBS_HS_IU_FANSPEED = 2;
        protected const int SIG_MBS_HS_IU_VANEPOS = 3;
        protected const int SIG_MBS_HS_IU_SETPOINT = 4;
        protected const int SIG_MBS_HS_IU_REMOTETEMP = 5;
        protected const int SIG_MBS_HS_IU_INLETTEMP = 6;
        protected const int SIG_MBS_HS_IU_OUTLETTEMP = 7;
        protected const int SIG_MBS_HS_IU_GASPIPE = 8;
        protected const int SIG_MBS_HS_IU_LIQUIDPIPE = 9;
        protected const int SIG_MBS_HS_IU_ERRORCODE = 10;
        protected const int SIG_MBS_HS_IU_FILTERSIGN = 11;
        protected const int SIG_MBS_HS_IU_FILTERRESET = 12;
        protected const int SIG_MBS_HS_IU_COMMSTATUS = 13;
        protected const int SIG_MBS_HS_IU_ALLOW_ONOFF = 14;
        protected const int SIG_MBS_HS_IU_ALLOW_MODE = 15;
        protected const int SIG_MBS_HS_IU_ALLOW_SETPOINT = 16;
        protected const int SIG_MBS_HS_IU_ALLOW_FAN = 17;
        protected const int SIG_MBS_HS_IU_TYPE = 18;
        protected const int SIG_MBS_HS_IU_ADDRESS = 19;
        protected const int SIG_MBS_HS_IU_SYSADDRESS = 20;
        protected const int SIG_MBS_HS_IU_DEHUM = 21;
        protected const int SIG_MBS_HS_IU_DEHUM_CORRECT = 22;
        protected const int SIG_MBS_HS_IU_COMP_STOPCAUSE = 23;
        protected const int SIG_MBS_HS_IU_VALVE_OPEN = 24;
        protected const int SIG_MBS_HS_IU_OPCONDITION = 25;
        protected const int SIG_MBS_HS_IU_SW_TEMP = 26;
        protected const int SIG_MBS_HS_IU_SW_CONFIG = 27;
        protected const int SIG_MBS_HS_IU_REFTEMP = 28;
        // Consumption registers, created only where the consumption function is available.
        protected const int SIG_MBS_HS_IU_CONSUM_TOTAL = 29;
        protected const int SIG_MBS_HS_IU_CONSUM_TODAY = 30;
        protected const int SIG_MBS_HS_IU_CONSUM_YESTERDAY = 31;
        protected const int SIG_MBS_HS_IU_CONSUM_TOTAL_HEAT = 32;
        protected const int SIG_MBS_HS_IU_CONSUM_TODAY_HEAT = 33;
        protected const int SIG_MBS_HS_IU_CONSUM_YESTERDAY_HEAT = 34;
        protected const int SIG_MBS_HS_IU_CONSUM_TOTAL_COOL = 35;
        protected const int SIG_MBS_HS_IU_CONSUM_TODAY_COOL = 36;
        protected const int SIG_MBS_HS_IU_CONSUM_YESTERDAY_COOL = 37;
        /// <summary>
        /// Number of indoor signals; it sizes the object limit in UpdateProjectLicense.
        /// </summary>
        protected const int COUNT_MAX_IU_SIGNALS = 38;

        // Operations built by InitializeConversions. A register that is written carries the
        // operation as it is; an HS status object carries it inverted (unit value to register).
        protected const int CONV_MODE = 0;
        protected const int CONV_FANSPEED = 1;
        protected const int CONV_VANEPOS = 2;
        protected const int CONV_X10 = 3;
        protected const int CONV_ALL_MODE = 4;
        protected const int CONV_CONSUM_KWH = 5;
        protected const int CONV_METER_KWH = 6;

        /// <summary>
        /// Register format codes passed to CreateMBSObject. SIGNED is used for every tenths value
        /// (temperatures, pressures, setpoints), so negative readings such as -630 keep their sign;
        /// all other registers are unsigned.
        /// </summary>
        private const int FORMAT_UNSIGNED = (int)MbmObjectType.UNSIGNED;
        private const int FORMAT_SIGNED = (int)MbmObjectType.SIGNED_C2;
        #endregion CONSTANTS

        #region VARIABLES
        /// <summary>
        /// Register side of the table. Its MbsObjects list stays index-aligned with
        /// mExternal.HsObjects, and every rebuild, delete and row save addresses both lists with
        /// the same index.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        /// <summary>
        /// HS side of the table. It also holds the unit list, the working and temperature modes and
        /// the consumption function, which together decide which rows InitializeUnitsConfig
        /// creates.
        /// </summary>
        public ExternalHs mExternal { get; set; }

        // Energy meters of the consumption function, built by PreXBLActions.
        protected ExternalBinaryInputs mExtraBI;
        protected ExternalMbm mExtraMBM;

        /// <summary>
        /// Communication object handed over by InitializeExternalComms and passed on to the
        /// external form in LoadExternalConfigOptions; it is null until the comms have been
        /// initialised.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Kept from LoadInternalForm so that slave rebuilds can refresh the gateways table. It
        /// stays null until that form is loaded, which is why every use goes through the ?.
        /// operator.
        /// </summary>
        private frmInternalMBS _internalForm;

        /// <summary>
        /// Set once in the constructor from the external protocol. It selects the AppId, the
        /// licence init on the form and the order codes.
        /// </summary>
        protected readonly bool _isHitachi;

        /// <summary>
        /// Notifications raised toward the signals grid: full refresh, one cell, the save flag,
        /// auto-enumeration, stopping refreshes and renaming the address column.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// Chosen only by _isHitachi; both variants otherwise share the same table, conversions and
        /// register map.
        /// </summary>
        public override AppId ApplicationID => _isHitachi ? AppId.HI_AC_MBS : AppId.HS_AC_MBS;

        /// <summary>
        /// Whether the HS consumption function (energy meters and consumption registers) is
        /// offered. It is a feature of the RT_AIR gateways only.
        /// </summary>
        protected virtual bool ConsumptionAvailable => false;

        /// <summary>
        /// Whether the gateway may answer as one Modbus slave per unit. RT_AIR gateways only.
        /// </summary>
        protected virtual bool MultipleSlavesAvailable => false;
        #endregion VARIABLES

        #region MAIN_FUNCTIONS
        public JalvirixProjectMbsHs(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The store is created before any table is built, because CreateMBSHSObject and
            // GetAddressFromSignal read it for every row.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            // The Modbus side's grid events are relayed through UpdateSignals, UpdateThisSignal
            // and AutoEnumRegistersHandler to this project's own events, so the grid only needs to
            // subscribe to the project.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            // The flag is passed to the ExternalHs constructor, so it is set first.
            _isHitachi = _external == External_Protocol.HITACHI;
            mExternal = new ExternalHs(_isHitachi, initializeForm);
            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => true;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Project XML is split by side: register settings go to and from mInternal, units and HS
        /// settings to and from mExternal. The signal table itself is not rebuilt by these calls.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // Only called when PreXBLActions chose an extra protocol for the energy meters.
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
        }

        /// <summary>
        /// Builds the enabled lists the XBL file is written from. The enabled registers are sorted
        /// by slave, address and bit; each HS object then records the sorted position of its
        /// register, and each register the HS external ID of its object.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                ProjectLinkTable.ClearTable();
                // Meters are prepared first because ExternalExtraProtocol, which this call sets,
                // later decides which structure InitializeConsumptionStructures fills and whether
                // CreateConversionsTable adds meter conversions.
                PrepareConsumptionMeters();
                // Working mode selection (CSNET) is not offered by this project, so the CSNET
                // Modbus configuration never replaces the HS node.
                if (mExternal.CsnetConfig == null)
                {
                    mExternal.CsnetConfig = new HiCsnetConfig();
                }
                // Disabled on every export, even when a loaded project had it switched on.
                mExternal.CsnetConfig.Enabled = false;

                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                // Only rows whose register is enabled and whose HS device is enabled are exported.
                // GetActiveSignals and CheckLicense use the same test, so their counts agree with
                // what is written.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                    {
                        // Until the sort, ExternalID of the register is the position of its HS
                        // object in the enabled list.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                        // The HS copy is appended in the same step, so each register's temporary
                        // ExternalID equals the list position of its HS object.
                        mExternal.EnabledHsObjects.Add(new HsObject(mExternal.HsObjects[i]));
                    }
                }
                // In single-slave mode every SlaveIndex is -1, so this is the address-then-bit
                // order; with multiple slaves each slave's registers stay together, as the first
                // and last indexes of a slave require.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.SlaveIndex).ThenBy(x => x.Address).ThenBy(x => x.Bit).ToList();
                // Example: registers A (address 101) and B (address 100) are enabled with
                // temporary ExternalIDs 0 and 1. After sorting, the list is [B, A], so HS object 1
                // gets ExternalID 0 and HS object 0 gets ExternalID 1. The registers keep their
                // temporary IDs until the last loop.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    mExternal.EnabledHsObjects[mInternal.EnabledMbsObjects[i].ExternalID].ExternalID = (short)i;
                }
                // SetIndexFirstLast is given the sorted list, so it must run after the sort.
                if (mInternal.MbSlavesArray != null)
                {
                    for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                    {
                        mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                    }
                }
                // These three calls run once the enabled HS list is complete. The loop below then
                // looks units up in EnabledUnitList and EnabledOUUnits, which this method reset to
                // empty lists above.
                mExternal.MountUnitsArray();
                InitializeConsumptionStructures();
                CreateConversionsTable();

                // This loop must come last. It reads each register's temporary ExternalID to find
                // its HS object and then overwrites that ID with the HS external ID, so running
                // the loop a second time would look up the wrong objects.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject mbsObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    HsObject hsObject = mExternal.EnabledHsObjects[mbsObject.ExternalID];
                    // Broadcast rows keep both indexes at -1. An indoor row sets only the IU index
                    // and an outdoor row only the OU index, each relative to the enabled lists
                    // rather than the unit's own address.
                    int iuIndex = -1;
                    int ouIndex = -1;
                    if (hsObject.UnitID != -1)
                    {
                        iuIndex = JalvirixHs.GetRelativeIUIndex(hsObject, mExternal.EnabledUnitList);
                    }
                    else if (hsObject.Ouid != -1)
                    {
                        ouIndex = JalvirixHs.GetRelativeOUIndex(hsObject, mExternal.EnabledOUUnits);
                    }
                    // A read/write register both reads and writes the unit signal.
                    mbsObject.ExternalID = JalvirixHs.ConstructHSExternalID(hsObject, iuIndex, ouIndex, mbsObject.ReadWrite == MbsReadWrite.READWRITE);
                    // The enabled entry is replaced by a new MbsObject rather than changed in
                    // place.
                    mInternal.EnabledMbsObjects[i] = mbsObject;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported with a resource message; the enabled lists
                // may then be left partly filled.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the extra protocol of the energy meters. A meter is used only when at least one
        /// assignment points at its position in the meter list.
        /// </summary>
        private void PrepareConsumptionMeters()
        {
            // Reset first, so a project whose consumption function was switched off, or whose
            // variant lacks it, exports no extra node left over from an earlier run.
            ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
            if (!ConsumptionAvailable || !mExternal.ConsumptionFunc.Enabled)
            {
                return;
            }
            // The input mode picks exactly one extra protocol, binary inputs or Modbus meters, and
            // only that one is created.
            bool binaryInputs = mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS;
            if (binaryInputs)
            {
                ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                mExtraBI = new ExternalBinaryInputs();
                mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
            }
            else
            {
                ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            }
            // Example: meters M0, M1 and M2 with assignments pointing at indexes 0 and 2 leave M0
            // and M2 enabled and M1 disabled. In binary-input mode all three copies, including the
            // disabled one, go into EnabledEnergyMeterList, so a meter keeps its index from
            // Meters.
            int meterIdx = 0;
            foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
            {
                // Any runs immediately, so the lambda sees the current value of meterIdx.
                meter.Enabled = mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx);
                if (binaryInputs)
                {
                    mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                }
                meterIdx++;
            }
        }

        private void InitializeConsumptionStructures()
        {
            // Nothing is built when ExternalExtraProtocol is NONE. The MBM structure receives
            // CONV_METER_KWH, the operation InitializeConversions creates for the meters.
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                mExternal.InitializeExtraBIStructure(ref mExtraBI);
            }
            else if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
            {
                mExternal.InitializeExtraMBMStructure(ref mExtraMBM, CONV_METER_KWH);
            }
        }

        private void CreateConversionsTable()
        {
            try
            {
                // A new conversions list is built on every export. ActiveMappings is the same list
                // object as mRemappings, not a copy, so later changes to mRemappings show through
                // it.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                // Internal, external and meter conversions are appended to one list in that order.
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the caller carries on with whatever
                // conversions were added before it.
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The Modbus side is checked first and its message is returned as soon as it fails;
            // the HS check runs only when it passes.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }
            return mExternal.CheckObjectsAfterXblActions(out messageError);
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// KTS licences, as the other Hisense/Hitachi gateways of this platform: 16 or 64 indoor
        /// units. -1 and a licence that is not a number (floating licence) give the maximum.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Examples: "-1" or "64" give 64 units; "16" or any other number, such as "32", gives
            // 16; text that is not a number gives 64.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                    case 64:
                        mExternal.MaxUnits = 64;
                        break;
                    default:
                        mExternal.MaxUnits = 16;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }
            // The object limit is recomputed from the new unit count every time the licence
            // changes.
            ApplyObjectLimit();
        }

        /// <summary>
        /// Every unit, plus one block for the registers of all units and the outdoor units, may
        /// use all indoor registers.
        /// </summary>
        protected void ApplyObjectLimit()
        {
            // Example: 64 units give (64 + 1) * 38 = 2470 registers and 16 units give 17 * 38 =
            // 646. An indoor block holds at most 35 registers (29 plus six consumption ones),
            // below the 38 reserved per unit.
            mInternal.MaxObjects = (mExternal.MaxUnits + 1) * COUNT_MAX_IU_SIGNALS;
        }

        public override int GetMaxLicense()
        {
            return 64;
        }

        public override int GetActiveSignals()
        {
            // Counts exactly the rows PreXBLActions would export: an enabled register on an
            // enabled HS device.
            int activeSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Only the two KTS licences have a text; any other number and a non-numeric licence show
        /// "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            // Example: "64" gives "Indoor Units: 64", while "-1", which UpdateProjectLicense
            // treats as 64 units, shows "-".
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 16:
                        return "Indoor Units: 16";
                    case 64:
                        return "Indoor Units: 64";
                    default:
                        return "-";
                }
            }
            return "-";
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView?.Invoke("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender carries the column, row and new value of the changed cell and is passed
            // on unchanged as the event sender.
            CellModificationModel cellData = (CellModificationModel)sender;
            UpdateThisSignalGridView?.Invoke(cellData, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler?.Invoke(sender, e);
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // These columns come from the signal table; the address is edited only in CUSTOM mode.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            // Only CUSTOM mode lets the address be typed, because in FIXED mode
            // GetAddressFromSignal ignores stored registers and every rebuild recomputes them.
            dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = mInternal.AddressMode == MbsAddressMode.FIXED;
            // HS columns sit after all register columns, so their indexes are offset by
            // mInternal.ColumnsCount.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Released on every path out of this method.
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> newRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // Both sides fill the same row for index i, register cells first and HS cells
                    // after them, matching the column offset used elsewhere.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    Color backColor = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background precedence: broadcast rows (IsGeneral) first, then the
                        // remaining virtual rows created for outdoor blocks, then the project's
                        // own back colour. The fore colour always comes from GetRowForeColor.
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else
                        {
                            cell.Style.BackColor = backColor;
                        }
                        cell.Style.ForeColor = foreColor;
                    }
                    newRows.Add(row);
                    // The row is added before its visibility and read-only flags are set, and its
                    // position in newRows is passed as the row index.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, newRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // On failure no rows are returned, and the mutex is released before leaving, just
                // as on the success path.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = newRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Column 0 holds the 1-based ConfigID; the row is split at the internal column count.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            DataGridViewRow internalRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value set on the clone explicitly, so the split rows
                // are built without taking cells from the grid row.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(internalRow, idxConfig);
            DataGridViewRow externalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(externalRow, idxConfig);
            // The user's register is stored after both sides are saved, so AddressesStorer holds
            // the values just written.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Keeps the user's register and enabled state by signal, unit and outdoor unit, so that a
        /// rebuild of the signals gives them back (the register only in CUSTOM address mode).
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // The key is the HS signal spec index plus the unit and the outdoor unit; PortIndex is
            // always -1 in this project.
            HvacCharacter userSignal = new HvacCharacter()
            {
                Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID,
                OuIndex = mExternal.HsObjects[idxConfig].Ouid,
                PortIndex = -1
            };
            // The address is always stored, but it is flagged as custom only in CUSTOM mode;
            // AddressModeChanged drops custom items when switching to FIXED.
            AddressesStorer.AddItem(userSignal, mInternal.MbsObjects[idxConfig].Address.ToString(),
                mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        public override void DeleteObject(int index)
        {
            // Both lists lose the same index and are renumbered, so each ConfigID still equals its
            // position.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.HsObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.MbsObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.MbsObjects[index].IsGeneral;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows of disabled HS devices are greyed out whatever the register's own enabled
            // state.
            if (!mExternal.IsEnabledDevice(mExternal.HsObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks from cheapest to most specific; the first failure decides the error kind.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // Example: a project with every register disabled stops at NO_SIGNALS before its
            // parameters or licence are looked at.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mExternal.CheckHIParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            // Only enabled registers on enabled devices are checked. firstError receives the first
            // failing row, and any value other than -1 means failure.
            errorMessage = mInternal.CheckProjectObjects(mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList(), ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// The enabled lists are filled only for the licence checks; they are cleared when both
        /// pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // The lists are rebuilt with the same filter as PreXBLActions, so both licence checks
            // count exactly what would be exported.
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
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
            mExternal.EnabledHsObjects.Clear();
            errorMessage = "";
            return true;
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their conversion indexes from the same operation and filter
            // lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            frmInternalMBS internalForm = (frmInternalMBS)GetInternalForm();
            _internalForm = internalForm;
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.AddressModeChanged += AddressModeChanged;
            internalForm.SlaveNumberChangedCallback += SlaveNumberChangedCallback;
            // Byte order, update mode and register base are fixed for this project, so their
            // selectors are disabled. Multiple-slave addressing is offered only where
            // MultipleSlavesAvailable is true.
            internalForm.SetByteOrderEnabled(false);
            internalForm.SetUpdateModeEnabled(false);
            internalForm.SetAddressModeEnabled(true, false);
            internalForm.SetRegisterBaseEnabled(false);
            internalForm.SetSlaveAddressModeEnabled(MultipleSlavesAvailable);
            // The register map is 0-based, so the base selector is off.
            mInternal.RegisterBase = ModbusBase.BASE_0;
            return internalForm;
        }

        public override Form LoadExternalForm()
        {
            frmExternalHs externalForm = (frmExternalHs)GetExternalForm();
            // Each form event has its own rebuild scope. ModifyUnitNoUpdate only stores the unit,
            // AddRemoveUnit rebuilds on enable changes, and ModifyUnit rebuilds for enabled units.
            // Unit lists and temperature changes always rebuild; consumption changes rebuild only
            // when they change the rows.
            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.StopUpdate += StopUpdate;
            externalForm.UpdateTemperatureMode += UpdateTemperatureMode;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            // Working mode (CSNET) is only offered on the BACnet gateways; here the units are
            // always read through H-LINK.
            externalForm.SetWorkingModeEnabled(false, HsConfigMode.HLINK);
            externalForm.SetTemperatureModeVisible(true);
            externalForm.SetInternalProtocol(_internalProtocol);
            // The consumption page is shown only where ConsumptionAvailable is true; the base
            // project returns false.
            externalForm.SetConsumptionEnabled(ConsumptionAvailable);
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS internalForm = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(internalForm);
            // The gateways table is filled only for variants with multiple slaves that already
            // have a slave list.
            if (MultipleSlavesAvailable && mInternal.MbSlavesArray != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            // _mComm is null here unless InitializeExternalComms ran first.
            mExternal.LoadFormOptions((frmExternalHs)_form, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalHs externalForm = (frmExternalHs)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            // The licence shown on the form reflects mExternal.MaxUnits as set by the last
            // UpdateProjectLicense call.
            externalForm.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are removed ("\r\n").
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Example: a line ending in "\r\n" loses "\n" and then "\r"; a line ending in
                    // "\n\n\n" keeps one break.
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // Lines starting with "0" come from the Modbus side, all others from the HS side.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On any parse error the caller receives id -1 and value -1; the other out values
                // keep what they had.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                // Column 1 is the Modbus value column; any other column goes to the HS side.
                if (columnIndex == 1)
                {
                    return mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                return mExternal.CreateExternalUpdateValueLine(value, cfgId);
            }
            catch (Exception ex)
            {
                // Errors return an empty line instead of throwing.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                if (columnIndex == 1)
                {
                    return mInternal.CreateInternalAskValueLine(objConfigID);
                }
                return mExternal.CreateExternalAskValueLine(objConfigID);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Both lines are built together; if either throws both come back empty.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return new string[] { "", "" };
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }
        #endregion MAIN_FUNCTIONS

        #region INTERNAL_PROTOCOL_EVENTS
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool updateSignals = false;
            bool updateColumnName = false;
            // The slave mode is read before the form values are applied, so a change of mode can
            // be detected afterwards.
            SlaveAddressMode slaveMode = mInternal.SlaveAddressMode;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateSignals, ref updateColumnName);
            if (slaveMode != mInternal.SlaveAddressMode)
            {
                // Registers of a unit move to its own slave (or back), so the table is rebuilt.
                RebuildAndRestore();
            }
            if (needSave)
            {
                UpdateNeedSave?.Invoke(sender, e);
            }
            if (updateSignals)
            {
                UpdateSignalsGridView?.Invoke("", e);
            }
            if (updateColumnName)
            {
                // The address column header is renamed to match the register base that mInternal
                // reports.
                UpdateColumnNameGridView?.Invoke(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        /// <summary>
        /// Going to FIXED drops the user's registers and computes every register again; going to
        /// CUSTOM keeps the current ones.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new mode as an MbsAddressMode.
            mInternal.AddressMode = (MbsAddressMode)sender;
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                // Custom registers are removed from the store first, so a later switch back to
                // CUSTOM starts from the fixed registers.
                AddressesStorer.RemoveCustomItems();
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    HsObject hsObject = mExternal.HsObjects[i];
                    // Example: in single-slave FIXED mode the setpoint of indoor unit 2 becomes (2
                    // + 1) * 100 + 4 = 304; with its own slave it becomes 4. Each new value is
                    // pushed to its grid cell by ConfigID.
                    mInternal.MbsObjects[i].Address = GetAddressFromSignal(hsObject.SignalSpecIndex, hsObject.UnitID, hsObject.Ouid, mInternal.MbsObjects[i].SlaveIndex);
                    UpdateThisSignalGridView?.Invoke(new CellModificationModel()
                    {
                        ColIndex = mInternal.COL_ADDRESS,
                        NewValue = mInternal.MbsObjects[i].Address.ToString(),
                        ObjIndex = -1,
                        RowIndex = mInternal.MbsObjects[i].ConfigID
                    }, new EventArgs());
                }
            }
            // Both events fire in either mode, so switching to CUSTOM only refreshes the grid and
            // marks the project as changed.
            UpdateSignalsGridView?.Invoke("", e);
            UpdateNeedSave?.Invoke(sender, e);
        }

        /// <summary>
        /// The sender is the new slave number; every slave address moves by the difference, and
        /// Args[0] says whether the signals must be rebuilt too.
        /// </summary>
        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            int newSlaveNumber = (int)sender;
            bool update = (bool)e.Args[0];
            if (mInternal.MbSlavesArray != null)
            {
                // Example: if mInternal.SlaveNumber is 1 when the callback runs and the new number
                // is 10, slaves at 1, 2 and 3 move to 10, 11 and 12, keeping their spacing.
                int diff = newSlaveNumber - mInternal.SlaveNumber;
                foreach (MBSlave slave in mInternal.MbSlavesArray)
                {
                    slave.Address += diff;
                }
                _internalForm?.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (update)
            {
                // The table is rebuilt only when the form asked for it; the save flag is raised
                // either way.
                InitializeAndRestore();
            }
            UpdateNeedSave?.Invoke("", e);
        }
        #endregion INTERNAL_PROTOCOL_EVENTS

        #region EXTERNAL_PROTOCOL_EVENTS
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView?.Invoke("", e);
        }

        /// <summary>
        /// Enabling or disabling a unit rebuilds the signals; a unit that stays enabled and changes
        /// other fields keeps them. Args: unit index, refresh wanted, save wanted.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            // A new HsUnit is built from the sender and stored instead of the sender itself.
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];
            bool needSave = (bool)args.Args[2];
            // An unchanged unit only refreshes the grid, and only when both a refresh and a save
            // are wanted.
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                if (updateSignals && needSave)
                {
                    UpdateSignalsGridView?.Invoke("", e);
                    UpdateNeedSave?.Invoke("", e);
                }
                return;
            }
            // Enabled is compared before the old unit is replaced, because the comparison needs
            // the old value.
            bool enabledChanged = changedUnit.Enabled != mExternal.UnitList[unitIndex].Enabled;
            mExternal.UnitList[unitIndex] = changedUnit;
            if (enabledChanged)
            {
                // Only a change of Enabled adds or removes the unit's block; other field changes
                // are stored without a rebuild here.
                RebuildAndRestore();
            }
            if (updateSignals)
            {
                UpdateSignalsGridView?.Invoke("", e);
                UpdateNeedSave?.Invoke("", e);
            }
        }

        /// <summary>
        /// A changed enabled unit gets its signals rebuilt, so a new outdoor or indoor address
        /// reaches the outdoor blocks, the registers and the slaves. Args: unit index, refresh
        /// wanted.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            mExternal.UnitList[unitIndex] = changedUnit;
            // A disabled unit has no block, so its new fields are stored without a rebuild and no
            // save event is raised.
            if (!changedUnit.Enabled)
            {
                return;
            }
            // Example: moving an enabled unit to another outdoor unit changes ouIndexes, so the
            // rebuild can add or drop an outdoor block and shift the slave numbers of later
            // blocks.
            RebuildAndRestore();
            if (updateSignals)
            {
                UpdateSignalsGridView?.Invoke("", e);
            }
            UpdateNeedSave?.Invoke("", e);
        }

        /// <summary>
        /// Stores a changed unit without touching the signal table; only the save flag is raised.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            mExternal.UnitList[unitIndex] = changedUnit;
            UpdateNeedSave?.Invoke("", e);
        }

        /// <summary>
        /// A new unit list (scan or file): units are copied and every signal is rebuilt.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // Every unit is rebuilt as a new HsUnit, so the project's list is separate from the
            // sender's list.
            mExternal.UnitList = ((List<HsUnit>)sender).Select(x => new HsUnit(x)).ToList();
            InitializeAndRestore();
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (HsTemperatureMode)sender;
            // The descriptions of the temperature registers name the unit.
            InitializeAndRestore();
        }

        /// <summary>
        /// Signals are rebuilt only when the enabled flag, the signal mode or the units change,
        /// because those decide which consumption registers exist.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction newFunction = (ConsumptionFunction)sender;
            // Example: changing only the meter list or its assignments keeps the same registers,
            // so only the save flag is raised. Switching Units between kWh and Wh rebuilds,
            // because the conversion and the allowed-values text both change.
            bool sameSignals = mExternal.ConsumptionFunc.Enabled == newFunction.Enabled
                && mExternal.ConsumptionFunc.SignalMode == newFunction.SignalMode
                && mExternal.ConsumptionFunc.Units == newFunction.Units;
            mExternal.ConsumptionFunc = new ConsumptionFunction(newFunction);
            if (!sameSignals)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave?.Invoke("", e);
        }
        #endregion EXTERNAL_PROTOCOL_EVENTS

        #region SIGNALS
        /// <summary>
        /// One row of the signal table: the register and the HS object made together, at the same
        /// ConfigID. A register that is only written pairs with an HS control object; any other
        /// with an HS status object.
        /// </summary>
        protected struct MbsHsSignal
        {
            /// <summary>
            /// SpecIndex is the project signal constant, which also gives the FIXED-mode register
            /// offset; HsSignal is the HS signal it is paired with.
            /// </summary>
            public int SpecIndex;
            public int HsSignal;
            /// <summary>
            /// ReadWrite decides both the kind of HS object and the side that carries the
            /// conversion (see CreateMBSHSObject).
            /// </summary>
            public MbsReadWrite ReadWrite;
            public int Format;
            public int Length;
            /// <summary>
            /// -1 means no conversion.
            /// </summary>
            public int Conversion;

            /// <summary>
            /// The defaults give an unsigned 16-bit register with no conversion; only the
            /// consumption registers pass a length of 32.
            /// </summary>
            public MbsHsSignal(int specIndex, int hsSignal, MbsReadWrite readWrite, int format = FORMAT_UNSIGNED, int conversion = -1, int length = 16)
            {
                SpecIndex = specIndex;
                HsSignal = hsSignal;
                ReadWrite = readWrite;
                Format = format;
                Conversion = conversion;
                Length = length;
            }
        }

        private void InitializeAndRestore()
        {
            // Rebuilds the table, then tells the grid to refresh and the project to save;
            // RebuildAndRestore alone raises neither event.
            RebuildAndRestore();
            UpdateSignalsGridView?.Invoke("", new EventArgs());
            UpdateNeedSave?.Invoke("", new EventArgs());
        }

        private void RebuildAndRestore()
        {
            // The snapshots are new lists holding the old objects, taken before
            // InitializeUnitsConfig clears MbsObjects and HsObjects; without them
            // RestoreUserConfig would see empty lists.
            List<MbsObject> userMbsObjects = mInternal.MbsObjects.ToList();
            List<HsObject> userHsObjects = mExternal.HsObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(userMbsObjects, userHsObjects);
        }

        /// <summary>
        /// Builds the whole table: registers for all units, one block per outdoor unit used by an
        /// enabled indoor unit (ascending address) and one block per enabled indoor unit
        /// (ascending index). With multiple slaves, the slaves follow the same order: the general
        /// one, the outdoor units, then the indoor units.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            // The mutex keeps PopulateSignalsGridView from reading the lists while they are
            // cleared and refilled; the finally block releases it even if a block fails.
            UpdateSignalsMutex.WaitOne();
            try
            {
                mInternal.MbsObjects.Clear();
                mExternal.HsObjects.Clear();
                // Example: enabled units with index 5 on outdoor unit 2, index 1 on outdoor unit 0
                // and index 3 on outdoor unit 2 give ouIndexes [0, 2] and enabledUnits [1, 3, 5].
                // An outdoor unit used only by disabled units gets no block.
                List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().OrderBy(x => x).ToList();
                List<HsUnit> enabledUnits = mExternal.UnitList.Where(x => x.Enabled).OrderBy(x => x.Index).ToList();
                // Slave numbers are used only when the variant offers multiple slaves and the user
                // chose that mode; otherwise every row gets slave index -1.
                bool multipleSlaves = MultipleSlavesAvailable && mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE;
                if (MultipleSlavesAvailable)
                {
                    // The slave list is rebuilt whenever the variant offers multiple slaves, even
                    // in single mode, so it matches the current units if the user switches mode.
                    InitializeMbSlaves(ouIndexes, enabledUnits);
                    _internalForm?.InitializeGatewaysTable(mInternal.MbSlavesArray);
                }
                // slaveIndex advances per block in both modes, so it stays in step with the slave
                // list. In the example above, the blocks get slaves 0, 1, 2, 3, 4 and 5.
                int slaveIndex = 0;
                CreateBlock(null, -1, GetBroadcastSignals(), multipleSlaves ? slaveIndex : -1);
                foreach (int ouIndex in ouIndexes)
                {
                    slaveIndex++;
                    CreateBlock(null, ouIndex, GetOUSignals(), multipleSlaves ? slaveIndex : -1);
                }
                foreach (HsUnit unit in enabledUnits)
                {
                    slaveIndex++;
                    CreateBlock(unit, -1, GetUnitSignals(), multipleSlaves ? slaveIndex : -1);
                }
            }
            finally
            {
                UpdateSignalsMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Slave i answers at SlaveNumber + i: 0 for the registers of all units, then one per
        /// outdoor unit in use and one per enabled indoor unit.
        /// </summary>
        private void InitializeMbSlaves(List<int> ouIndexes, List<HsUnit> enabledUnits)
        {
            mInternal.MbSlavesArray = new List<MBSlave>();
            int index = 0;
            // Slave names follow their blocks: General, then OU plus the outdoor address, then IU
            // plus the unit index, for example OU2 and IU5.
            mInternal.CreateMbSlave(index++, "General");
            foreach (int ouIndex in ouIndexes)
            {
                mInternal.CreateMbSlave(index++, "OU" + ouIndex);
            }
            foreach (HsUnit unit in enabledUnits)
            {
                mInternal.CreateMbSlave(index++, "IU" + unit.Index);
            }
        }

        private void CreateBlock(HsUnit unit, int ouIndex, List<MbsHsSignal> signals, int slaveIndex)
        {
            // unit is null for broadcast and outdoor blocks, and ouIndex is -1 for broadcast and
            // indoor blocks.
            foreach (MbsHsSignal signal in signals)
            {
                // The next ConfigID is the current register count, so ConfigID equals list
                // position as long as each object creation appends one register.
                CreateMBSHSObject(unit, ouIndex, signal, mInternal.MbsObjects.Count, slaveIndex);
            }
        }

        private List<MbsHsSignal> GetBroadcastSignals()
        {
            // All broadcast rows are TRIGGER, so they pair with HS control objects and carry their
            // conversion only on the register; the setpoint is signed tenths.
            return new List<MbsHsSignal>
            {
                new MbsHsSignal(SIG_MBS_HS_ALL_ONOFF, JalvirixHs.SIGNAL_ALL_ONOFF, MbsReadWrite.TRIGGER),
                new MbsHsSignal(SIG_MBS_HS_ALL_MODE, JalvirixHs.SIGNAL_ALL_OPMODE, MbsReadWrite.TRIGGER, FORMAT_UNSIGNED, CONV_ALL_MODE),
                new MbsHsSignal(SIG_MBS_HS_ALL_FANSPEED, JalvirixHs.SIGNAL_ALL_FANSPEED, MbsReadWrite.TRIGGER, FORMAT_UNSIGNED, CONV_FANSPEED),
                new MbsHsSignal(SIG_MBS_HS_ALL_VANEPOS, JalvirixHs.SIGNAL_ALL_VANEPOSITION, MbsReadWrite.TRIGGER, FORMAT_UNSIGNED, CONV_VANEPOS),
                new MbsHsSignal(SIG_MBS_HS_ALL_SETPOINT, JalvirixHs.SIGNAL_ALL_SETPOINT, MbsReadWrite.TRIGGER, FORMAT_SIGNED, CONV_X10)
            };
        }

        private List<MbsHsSignal> GetOUSignals()
        {
            List<MbsHsSignal> signals = new List<MbsHsSignal>();
            // Example: outside HLINK mode an outdoor block holds only the frequency, and its
            // register stays at offset 2 (10000 + o * 10 + 2) instead of moving to 0.
            bool hlink = mExternal.WorkingMode == HsConfigMode.HLINK;
            if (hlink)
            {
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_AIRTEMP, JalvirixHs.SIGNAL_OU_AIRTEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10));
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_TOPTEMP, JalvirixHs.SIGNAL_OU_COMPTEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10));
            }
            signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_REALFREQ, JalvirixHs.SIGNAL_OU_FREQ, MbsReadWrite.READ));
            if (hlink)
            {
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_CURRENT, JalvirixHs.SIGNAL_OU_CURR, MbsReadWrite.READ));
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_VALVEOPEN, JalvirixHs.SIGNAL_OU_EXPVALVE, MbsReadWrite.READ));
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_DISCHPRESS, JalvirixHs.SIGNAL_OU_DISCHPRESS, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10));
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_SUCTPRESS, JalvirixHs.SIGNAL_OU_SUCTPRESS, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10));
                signals.Add(new MbsHsSignal(SIG_MBS_HS_OU_COMMSTATUS, JalvirixHs.SIGNAL_OU_COMMERROR, MbsReadWrite.READ));
            }
            return signals;
        }

        protected List<MbsHsSignal> GetUnitSignals()
        {
            // Holds 29 fixed indoor signals, plus three consumption registers in ALL_MODES or six
            // in COOL_HEAT_MODES when consumption is offered and enabled. The order here is the
            // row order inside each unit block.
            List<MbsHsSignal> signals = new List<MbsHsSignal>
            {
                new MbsHsSignal(SIG_MBS_HS_IU_ONOFF, JalvirixHs.SIGNAL_ONOFF, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_MODE, JalvirixHs.SIGNAL_OPMODE, MbsReadWrite.READWRITE, FORMAT_UNSIGNED, CONV_MODE),
                new MbsHsSignal(SIG_MBS_HS_IU_FANSPEED, JalvirixHs.SIGNAL_FANSPEED, MbsReadWrite.READWRITE, FORMAT_UNSIGNED, CONV_FANSPEED),
                new MbsHsSignal(SIG_MBS_HS_IU_VANEPOS, JalvirixHs.SIGNAL_VANEPOSITION, MbsReadWrite.READWRITE, FORMAT_UNSIGNED, CONV_VANEPOS),
                new MbsHsSignal(SIG_MBS_HS_IU_SETPOINT, JalvirixHs.SIGNAL_SETTEMP, MbsReadWrite.READWRITE, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_REMOTETEMP, JalvirixHs.SIGNAL_REMOTETEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_INLETTEMP, JalvirixHs.SIGNAL_INLET_TEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_OUTLETTEMP, JalvirixHs.SIGNAL_OUTLET_TEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_GASPIPE, JalvirixHs.SIGNAL_GASPIPE_TEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_LIQUIDPIPE, JalvirixHs.SIGNAL_LIQUIDPIPE_TEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_ERRORCODE, JalvirixHs.SIGNAL_ERRORCODE, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_FILTERSIGN, JalvirixHs.SIGNAL_FILTERALARM, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_FILTERRESET, JalvirixHs.SIGNAL_FILTERALARM_RST, MbsReadWrite.TRIGGER),
                new MbsHsSignal(SIG_MBS_HS_IU_COMMSTATUS, JalvirixHs.SIGNAL_COMMSTATUS, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_ALLOW_ONOFF, JalvirixHs.SIGNAL_ALLOW_ONOFF, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_ALLOW_MODE, JalvirixHs.SIGNAL_ALLOW_MODE, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_ALLOW_SETPOINT, JalvirixHs.SIGNAL_ALLOW_SETPOINT, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_ALLOW_FAN, JalvirixHs.SIGNAL_ALLOW_FAN, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_TYPE, JalvirixHs.SIGNAL_TYPE, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_ADDRESS, JalvirixHs.SIGNAL_ADDRESS, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_SYSADDRESS, JalvirixHs.SIGNAL_SYSADDRESS, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_DEHUM, JalvirixHs.SIGNAL_DEHUM, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_DEHUM_CORRECT, JalvirixHs.SIGNAL_DEHUM_CORRECT, MbsReadWrite.READWRITE),
                new MbsHsSignal(SIG_MBS_HS_IU_COMP_STOPCAUSE, JalvirixHs.SIGNAL_COMP_STOPCAUSE, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_VALVE_OPEN, JalvirixHs.SIGNAL_EXP_VALVEOPEN, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_OPCONDITION, JalvirixHs.SIGNAL_OPCONDITION, MbsReadWrite.READ),
                new MbsHsSignal(SIG_MBS_HS_IU_SW_TEMP, JalvirixHs.SIGNAL_RC_SW_TEMP, MbsReadWrite.READ, FORMAT_SIGNED, CONV_X10),
                new MbsHsSignal(SIG_MBS_HS_IU_SW_CONFIG, JalvirixHs.SIGNAL_RC_SW_CONFIG, MbsReadWrite.READ),
                // The Modbus master writes its own room temperature as the unit's reference.
                new MbsHsSignal(SIG_MBS_HS_IU_REFTEMP, JalvirixHs.SIGNAL_REF_TEMP, MbsReadWrite.TRIGGER, FORMAT_SIGNED, CONV_X10)
            };
            if (ConsumptionAvailable && mExternal.ConsumptionFunc.Enabled)
            {
                // Consumption in kWh gets CONV_CONSUM_KWH; otherwise the registers carry the HS
                // value without conversion and are labelled Wh.
                int conversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? CONV_CONSUM_KWH : -1;
                // Only one of the two sets is created; any other SignalMode adds no consumption
                // rows.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES)
                {
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TOTAL, JalvirixHs.SIGNAL_CONSUM_TOTAL, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TODAY, JalvirixHs.SIGNAL_CONSUM_TODAY, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_YESTERDAY, JalvirixHs.SIGNAL_CONSUM_YESTERDAY, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TOTAL_HEAT, JalvirixHs.SIGNAL_CONSUM_TOTAL_HEAT, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TODAY_HEAT, JalvirixHs.SIGNAL_CONSUM_TODAY_HEAT, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_YESTERDAY_HEAT, JalvirixHs.SIGNAL_CONSUM_YESTERDAY_HEAT, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TOTAL_COOL, JalvirixHs.SIGNAL_CONSUM_TOTAL_COOL, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_TODAY_COOL, JalvirixHs.SIGNAL_CONSUM_TODAY_COOL, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                    signals.Add(new MbsHsSignal(SIG_MBS_HS_IU_CONSUM_YESTERDAY_COOL, JalvirixHs.SIGNAL_CONSUM_YESTERDAY_COOL, MbsReadWrite.READ, FORMAT_UNSIGNED, conversion, 32));
                }
            }
            return signals;
        }

        /// <summary>
        /// Makes the register and the HS object of one signal at ConfigID cfgID. The conversion
        /// goes on a register that is written, and inverted on the HS status object.
        /// </summary>
        private void CreateMBSHSObject(HsUnit unit, int ouIndex, MbsHsSignal signal, int cfgID, int slaveIndex)
        {
            // Broadcast rows have unit and outdoor index -1; outdoor rows have only an outdoor
            // index. Both count as virtual, but only broadcast rows are general.
            int unitIndex = unit != null ? unit.Index : -1;
            bool isGeneral = unitIndex == -1 && ouIndex == -1;
            bool isVirtual = unitIndex == -1;
            // TRIGGER registers pair with HS control objects; READ and READWRITE registers pair
            // with status objects. Example: the indoor setpoint (READWRITE, CONV_X10) gets the
            // conversion on both sides, an outdoor temperature (READ) only on the HS object, and
            // the broadcast mode (TRIGGER) only on the register.
            bool isStatus = signal.ReadWrite != MbsReadWrite.TRIGGER;
            // The enabled state is taken from AddressesStorer for this signal, unit and outdoor
            // unit; RestoreUserConfig can override it after a rebuild.
            bool enabled = AddressesStorer.GetActiveFromUnit(true, signal.SpecIndex, unitIndex, ouIndex, -1);
            // Example description: "Temperature setpoint (Cool:190..300, Heat:170..300 (x10 ºC))".
            string description = GetSignalName(unitIndex, ouIndex, signal.SpecIndex) + " (" + GetAllowedValues(unitIndex, ouIndex, signal.SpecIndex) + ")";
            mInternal.CreateMBSObject(cfgID, cfgID, description, enabled, signal.Length, signal.Format,
                GetAddressFromSignal(signal.SpecIndex, unitIndex, ouIndex, slaveIndex), byte.MaxValue, (int)signal.ReadWrite, true, isVirtual, isGeneral,
                signal.ReadWrite != MbsReadWrite.READ ? signal.Conversion : -1, false, slaveIndex);
            mExternal.CreateHIObject(cfgID, cfgID, unitIndex, ouIndex, isVirtual, true, isStatus, signal.HsSignal, signal.SpecIndex,
                isStatus ? signal.Conversion : -1, true);
        }

        /// <summary>
        /// Register of a signal. In CUSTOM mode a register the user stored for the signal wins.
        /// Indoor registers take (unit index + 1) * 100 + signal and outdoor ones 10000 + outdoor
        /// address * 10 + signal; with a slave of their own they start at 0 instead. The 32-bit
        /// consumption registers take two registers each from offset 30.
        /// </summary>
        protected int GetAddressFromSignal(int specIndex, int unitIndex, int ouIndex, int slaveIndex)
        {
            // A stored register wins only when the store has one for this exact key; otherwise the
            // fixed formula applies, even in CUSTOM mode.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(specIndex, unitIndex, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(specIndex, unitIndex, ouIndex, -1, true));
            }
            if (unitIndex != -1)
            {
                // Example: consumption today (30) gets offset 30 + 2 * 1 = 32, so unit 0 uses
                // registers 132 and 133. Yesterday cool (37) gets 46. Offset 29 stays free, and no
                // indoor offset reaches 100, so unit blocks do not overlap.
                int offset = specIndex < SIG_MBS_HS_IU_CONSUM_TOTAL ? specIndex : 30 + 2 * (specIndex - SIG_MBS_HS_IU_CONSUM_TOTAL);
                // Example: the setpoint of unit 2 is 304 with a single slave, and 4 when unit 2
                // has its own slave.
                return (slaveIndex == -1 ? (unitIndex + 1) * 100 : 0) + offset;
            }
            if (ouIndex != -1)
            {
                // Example: discharge pressure (5) of outdoor unit 3 is 10000 + 30 + 5 = 10035.
                return (slaveIndex == -1 ? 10000 + ouIndex * 10 : 0) + specIndex;
            }
            // Broadcast registers are 0..4 in every mode; slaveIndex is not used for them.
            return specIndex;
        }

        private string GetSignalName(int unitIndex, int ouIndex, int specIndex)
        {
            // Names are chosen by the same unit/outdoor test as GetAllowedValues; a spec index not
            // listed gives an empty name.
            if (unitIndex == -1 && ouIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_MBS_HS_ALL_ONOFF: return "On/Off (all units)";
                    case SIG_MBS_HS_ALL_MODE: return "Operating mode (all units)";
                    case SIG_MBS_HS_ALL_FANSPEED: return "Fan speed (all units)";
                    case SIG_MBS_HS_ALL_VANEPOS: return "Air louver position (all units)";
                    case SIG_MBS_HS_ALL_SETPOINT: return "Temperature setpoint (all units)";
                    default: return "";
                }
            }
            if (unitIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_MBS_HS_OU_AIRTEMP: return "Outdoor air temperature";
                    case SIG_MBS_HS_OU_TOPTEMP: return "Compressor top temperature";
                    case SIG_MBS_HS_OU_REALFREQ: return "Total real compressor frequency";
                    case SIG_MBS_HS_OU_CURRENT: return "Total compressor current";
                    case SIG_MBS_HS_OU_VALVEOPEN: return "Outdoor expansion valve 1 opening";
                    case SIG_MBS_HS_OU_DISCHPRESS: return "Discharge pressure";
                    case SIG_MBS_HS_OU_SUCTPRESS: return "Suction pressure";
                    case SIG_MBS_HS_OU_COMMSTATUS: return "Communication status";
                    default: return "";
                }
            }
            switch (specIndex)
            {
                case SIG_MBS_HS_IU_ONOFF: return "On/Off";
                case SIG_MBS_HS_IU_MODE: return "Operating mode";
                case SIG_MBS_HS_IU_FANSPEED: return "Fan speed";
                case SIG_MBS_HS_IU_VANEPOS: return "Air louver position";
                case SIG_MBS_HS_IU_SETPOINT: return "Temperature setpoint";
                case SIG_MBS_HS_IU_REMOTETEMP: return "Remote sensor temperature";
                case SIG_MBS_HS_IU_INLETTEMP: return "Inlet temperature";
                case SIG_MBS_HS_IU_OUTLETTEMP: return "Outlet temperature";
                case SIG_MBS_HS_IU_GASPIPE: return "Gas pipe temperature";
                case SIG_MBS_HS_IU_LIQUIDPIPE: return "Liquid pipe temperature";
                case SIG_MBS_HS_IU_ERRORCODE: return "Error code";
                case SIG_MBS_HS_IU_FILTERSIGN: return "Filter sign";
                case SIG_MBS_HS_IU_FILTERRESET: return "Filter reset";
                case SIG_MBS_HS_IU_COMMSTATUS: return "Communication status";
                case SIG_MBS_HS_IU_ALLOW_ONOFF: return "Allow On/Off from RC";
                case SIG_MBS_HS_IU_ALLOW_MODE: return "Allow mode from RC";
                case SIG_MBS_HS_IU_ALLOW_SETPOINT: return "Allow setpoint from RC";
                case SIG_MBS_HS_IU_ALLOW_FAN: return "Allow fan speed from RC";
                case SIG_MBS_HS_IU_TYPE: return "Unit type";
                case SIG_MBS_HS_IU_ADDRESS: return "Unit address";
                case SIG_MBS_HS_IU_SYSADDRESS: return "System address";
                case SIG_MBS_HS_IU_DEHUM: return "Dehumidification";
                case SIG_MBS_HS_IU_DEHUM_CORRECT: return "Dehumidification correction";
                case SIG_MBS_HS_IU_COMP_STOPCAUSE: return "Compressor stop cause";
                case SIG_MBS_HS_IU_VALVE_OPEN: return "Indoor expansion valve opening";
                case SIG_MBS_HS_IU_OPCONDITION: return "Operating condition";
                case SIG_MBS_HS_IU_SW_TEMP: return "RC switch temperature";
                case SIG_MBS_HS_IU_SW_CONFIG: return "RC switch configuration";
                case SIG_MBS_HS_IU_REFTEMP: return "Reference temperature";
                case SIG_MBS_HS_IU_CONSUM_TOTAL: return "Consumption total";
                case SIG_MBS_HS_IU_CONSUM_TODAY: return "Consumption today";
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY: return "Consumption yesterday";
                case SIG_MBS_HS_IU_CONSUM_TOTAL_HEAT: return "Consumption total heat";
                case SIG_MBS_HS_IU_CONSUM_TODAY_HEAT: return "Consumption today heat";
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY_HEAT: return "Consumption yesterday heat";
                case SIG_MBS_HS_IU_CONSUM_TOTAL_COOL: return "Consumption total cool";
                case SIG_MBS_HS_IU_CONSUM_TODAY_COOL: return "Consumption today cool";
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY_COOL: return "Consumption yesterday cool";
                default: return "";
            }
        }

        /// <summary>
        /// Register values. Temperatures and pressures are tenths (x10).
        /// </summary>
        private string GetAllowedValues(int unitIndex, int ouIndex, int specIndex)
        {
            // Any temperature mode other than FAHRENHEIT uses the Celsius texts. Example: a
            // setpoint register of 215 in Celsius mode means 21.5 ºC.
            bool celsius = mExternal.TemperatureMode != HsTemperatureMode.FAHRENHEIT;
            string setpointRange = celsius ? "Cool:190..300, Heat:170..300 (x10 ºC)" : "Cool:660..860, Heat:630..860 (x10 ºF)";
            string sensorRange = celsius ? "-630..630 (x10 ºC)" : "-810..1450 (x10 ºF)";
            if (unitIndex == -1 && ouIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_MBS_HS_ALL_ONOFF: return "0-Off, 1-On";
                    case SIG_MBS_HS_ALL_MODE: return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_MBS_HS_ALL_FANSPEED: return "1-Low, 2-Mid, 3-High";
                    case SIG_MBS_HS_ALL_VANEPOS: return "0-Auto, 1-Pos1 .. 7-Pos7";
                    case SIG_MBS_HS_ALL_SETPOINT: return setpointRange;
                    default: return "";
                }
            }
            if (unitIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_MBS_HS_OU_AIRTEMP: return celsius ? "-500..990 (x10 ºC)" : "-580..2100 (x10 ºF)";
                    case SIG_MBS_HS_OU_TOPTEMP: return celsius ? "0..2000 (x10 ºC)" : "320..3920 (x10 ºF)";
                    case SIG_MBS_HS_OU_REALFREQ: return "0..255 Hz";
                    case SIG_MBS_HS_OU_CURRENT: return "0..255 A";
                    case SIG_MBS_HS_OU_VALVEOPEN: return "0..100 %";
                    case SIG_MBS_HS_OU_DISCHPRESS:
                    case SIG_MBS_HS_OU_SUCTPRESS: return "-50..99 (x10 MPa)";
                    case SIG_MBS_HS_OU_COMMSTATUS: return "0-Not exist, 1-Exist";
                    default: return "";
                }
            }
            switch (specIndex)
            {
                case SIG_MBS_HS_IU_ONOFF: return "0-Off, 1-On";
                case SIG_MBS_HS_IU_MODE: return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                case SIG_MBS_HS_IU_FANSPEED: return "1-Low, 2-Mid, 3-High";
                case SIG_MBS_HS_IU_VANEPOS: return "0-Auto, 1-Pos1 .. 7-Pos7";
                case SIG_MBS_HS_IU_SETPOINT: return setpointRange;
                case SIG_MBS_HS_IU_REMOTETEMP:
                case SIG_MBS_HS_IU_INLETTEMP:
                case SIG_MBS_HS_IU_OUTLETTEMP:
                case SIG_MBS_HS_IU_GASPIPE:
                case SIG_MBS_HS_IU_LIQUIDPIPE:
                case SIG_MBS_HS_IU_SW_TEMP: return sensorRange;
                case SIG_MBS_HS_IU_ERRORCODE: return "0-No error, 1..255-Error code";
                case SIG_MBS_HS_IU_FILTERSIGN: return "0-Normal, 1-Alarm";
                case SIG_MBS_HS_IU_FILTERRESET: return "1-Reset";
                case SIG_MBS_HS_IU_COMMSTATUS: return "0-Not exist, 1-Exist";
                case SIG_MBS_HS_IU_ALLOW_ONOFF:
                case SIG_MBS_HS_IU_ALLOW_MODE:
                case SIG_MBS_HS_IU_ALLOW_SETPOINT:
                case SIG_MBS_HS_IU_ALLOW_FAN: return "0-Allowed, 1-Not allowed";
                case SIG_MBS_HS_IU_TYPE: return "0-Not Defined, 1-SS, 2-FC, 3-VRF, 4-IU, 5-ES";
                case SIG_MBS_HS_IU_ADDRESS:
                case SIG_MBS_HS_IU_SYSADDRESS: return "1..64";
                case SIG_MBS_HS_IU_DEHUM: return "0-Disabled, 1-Enabled";
                case SIG_MBS_HS_IU_DEHUM_CORRECT: return "0-Standard, 1-Correction -1 ºC, 2-Correction -2 ºC";
                case SIG_MBS_HS_IU_COMP_STOPCAUSE: return "255-Operation Off, Other-See manual";
                case SIG_MBS_HS_IU_VALVE_OPEN: return "0..100 %";
                case SIG_MBS_HS_IU_OPCONDITION: return "0-Off, 1-Thermo Off, 2-Thermo On, 3-Alarm";
                case SIG_MBS_HS_IU_SW_CONFIG: return "0-Without RCS, 1-With RCS";
                case SIG_MBS_HS_IU_REFTEMP: return celsius ? "170..300 (x10 ºC)" : "630..860 (x10 ºF)";
                case SIG_MBS_HS_IU_CONSUM_TOTAL:
                case SIG_MBS_HS_IU_CONSUM_TODAY:
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY:
                case SIG_MBS_HS_IU_CONSUM_TOTAL_HEAT:
                case SIG_MBS_HS_IU_CONSUM_TODAY_HEAT:
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY_HEAT:
                case SIG_MBS_HS_IU_CONSUM_TOTAL_COOL:
                case SIG_MBS_HS_IU_CONSUM_TODAY_COOL:
                // The unit text follows the consumption units, matching the conversion chosen in
                // GetUnitSignals.
                case SIG_MBS_HS_IU_CONSUM_YESTERDAY_COOL: return mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "kWh" : "Wh";
                default: return "";
            }
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            return projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion();
        }

        public override void RecreateSignals(Version projVersion)
        {
            // The registers reference the conversions by index, so they are rebuilt first.
            InitializeConversions();
            // RebuildAndRestore keeps the user's enabled flags, and AddressesStorer keeps custom
            // registers, across the recreation.
            RebuildAndRestore();
        }

        /// <summary>
        /// Copies the user's enabled state onto the rebuilt registers (custom registers come back
        /// through the stored addresses). A saved signal is matched by unit, outdoor unit, signal
        /// spec and HS signal; one that no longer exists is dropped.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> userMbsObjects, List<HsObject> userHsObjects)
        {
            // Snapshot positions are walked in step. Each saved row is found in the new table by
            // identity, not by position, because rows shift when units are added or removed.
            for (int i = 0; i < userMbsObjects.Count && i < userHsObjects.Count; i++)
            {
                HsObject userHsObject = userHsObjects[i];
                int index = mExternal.HsObjects.FindIndex(x => x.UnitID == userHsObject.UnitID && x.Ouid == userHsObject.Ouid
                    && x.SignalSpecIndex == userHsObject.SignalSpecIndex && x.SignalIndex == userHsObject.SignalIndex);
                if (index != -1)
                {
                    // A new MbsObject with the saved enabled flag replaces the rebuilt one; its
                    // address and other fields stay as rebuilt.
                    mInternal.MbsObjects[index] = new MbsObject(mInternal.MbsObjects[index]) { IsEnabled = userMbsObjects[i].IsEnabled };
                }
            }
        }

        /// <summary>
        /// Operations and remapping tables. A LUT operation points at the remapping with its own
        /// index. Register values: mode 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool; fan speed 1-Low,
        /// 2-Mid, 3-High; air louver 0-Auto, 1..7 Pos1..Pos7. HS values: indoor mode 0-Cool,
        /// 1-Dry, 2-Fan, 3-Heat, 4-Auto; mode for all units 0-Heat, 1-Dry, 2-Fan, 3-Cool, 4-Auto;
        /// fan speed 0-Low, 1-Mid, 2-High; air louver 0..6 Pos1..Pos7, 7-Auto. Temperatures and
        /// pressures are tenths in the registers.
        /// </summary>
        public void InitializeConversions()
        {
            // All three lists are cleared first, so repeated calls do not add duplicate
            // operations.
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();
            // Operations are added in CONV_ constant order 0 to 6, so each operation's position in
            // mOperations equals its index. Example for CONV_MODE: register 1 (Heat) maps to HS 3
            // and register 4 (Cool) to HS 0.
            AddLut(CONV_MODE, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 3, 1, 2, 0 });
            AddLut(CONV_FANSPEED, new float[] { 1, 2, 3 }, new float[] { 0, 1, 2 });
            // Example: register 0 (Auto) maps to HS 7, and register 1 (Pos1) to HS 0.
            AddLut(CONV_VANEPOS, new float[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new float[] { 7, 0, 1, 2, 3, 4, 5, 6 });
            mOperations.Add(JalvirixConversion.CreateConversion(CONV_X10, ConversionType.ARITH, -1, 1, 0, 0));
            // The broadcast mode has its own table: register 1 (Heat) maps to HS 0 and register 4
            // (Cool) to HS 3.
            AddLut(CONV_ALL_MODE, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 0, 1, 2, 3 });
            // Consumption: the arithmetic pair of the HS consumption siblings (kWh registers and
            // kWh Modbus meters).
            mOperations.Add(JalvirixConversion.CreateConversion(CONV_CONSUM_KWH, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(CONV_METER_KWH, ConversionType.ARITH, -3, 1, 0, 0));
        }

        private void AddLut(int index, float[] received, float[] sent)
        {
            // The operation passes its own index as the remapping it uses, which ties each LUT to
            // the remapping with the same index. The remapping length is taken from received, and
            // both arrays are given with equal length here.
            mOperations.Add(JalvirixConversion.CreateConversion(index, ConversionType.LUT_REMAP, index, 0, 0, 0));
            mRemappings.Add(JalvirixConversion.CreateRemapping(index, received.Length, 0, 0, received, sent));
        }
        #endregion SIGNALS

        #region GRID_AND_RULES
        public override List<int> GetListVisibleCols()
        {
            // Register columns are listed from 0 and HS columns from mInternal.ColumnsCount, the
            // same offset used for the grid cells.
            List<int> visibleCols = new List<int>();
            mInternal.GetVisibleColumns(visibleCols, 0);
            mExternal.GetVisibleColumns(visibleCols, mInternal.ColumnsCount);
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            // ConversionsEnabled returns false in this project, so no conversion columns are
            // added.
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columns;
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The BACnet naming and instance controls are hidden; only register auto-numbering is
            // wired.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// Numbers the selected registers and keeps them as the user's registers.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            // Nothing is stored and no save is flagged when the numbering fails.
            if (!mInternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, cells))
            {
                return;
            }
            foreach (DataGridViewCell cell in cells)
            {
                // Each selected cell's row is stored by the 1-based ConfigID in its first cell;
                // several cells in one row store the same key again.
                StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave?.Invoke(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Indexes below the register column count go to mInternal, indexes in the HS range go
            // to mExternal as given, and any index beyond both allows multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckColumnMultiselect(columnIndex);
            }
            if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckColumnMultiselect(columnIndex);
            }
            return true;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // objectId is used directly as a position in HsObjects, relying on ConfigID being
            // equal to position.
            return mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]);
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            return mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex);
        }

        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Hitachi projects need gateway application versions above 1.0.3.0, as on the other
        /// Hitachi gateways. A version that cannot be parsed counts as compatible.
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                return !(_isHitachi && new Version(connectedDevice.AppVersion) <= new Version("1.0.3.0"));
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            HsObject hsObject = mExternal.HsObjects[objIndex];
            // The Modbus tooltip reuses the register's allowed-values text, found through the HS
            // object at the same index.
            return GetAllowedValues(hsObject.UnitID, hsObject.Ouid, hsObject.SignalSpecIndex);
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            HsObject hsObject = mExternal.HsObjects[objIndex];
            // The HS tooltip uses the current temperature and working modes, so it changes when
            // either mode changes.
            return JalvirixHs.GetSignalAllowedValues(hsObject.SignalIndex, hsObject.Ouid, hsObject.UnitID, mExternal.TemperatureMode, mExternal.WorkingMode, hsObject.IsStatus);
        }

        /// <summary>
        /// A border separates rows of different units or outdoor units.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // The position after the last row gets no border; any index out of range is caught
                // and also gives no border.
                if (objIndex == mExternal.HsObjects.Count)
                {
                    return false;
                }
                // Example: the last register of unit 1 followed by the first register of unit 3
                // differ in UnitID, so a border is drawn between them.
                return mExternal.HsObjects[objIndex].UnitID != mExternal.HsObjects[lastIndex].UnitID
                    || mExternal.HsObjects[objIndex].Ouid != mExternal.HsObjects[lastIndex].Ouid;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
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
            if (colIndex < mInternal.ColumnsCount)
            {
                // Register cells are validated with the absolute column index.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _);
            }
            if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // External validation takes a column index relative to the HS columns.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _);
            }
            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With hiding on, a row shows only when its unit is enabled and its register is enabled.
            row.Visible = !HideDisabledRows || (mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled);
        }

        /// <summary>
        /// The string length column; no register of this project is a string.
        /// </summary>
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { mInternal.COL_STRINGLENGTH };
        }
        #endregion GRID_AND_RULES

        #region WELCOME_SCREEN
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The licence list comes from mExternal for the platform given here;
            // UpdateProjectLicense maps any other number to 16 units.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // Only _isHitachi chooses between the two order codes.
            return _isHitachi ? new string[] { "INMBSHITxxxOvoo" } : new string[] { "INMBSHISxxxOvoo" };
        }
        #endregion WELCOME_SCREEN
    }
}
