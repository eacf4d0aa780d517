/*
 * Keeps a fixed table of 107 signal rows, each tying a Modbus register to a data point on the
 * air-handling-unit side, and serves that table to a grid editor, a validator, a command-line
 * builder and an export step. Rows are built by InitializeSignals, which empties both lists and
 * calls CreateUnitSignals and then CreateSignalsWithParams. That step asks GetSignalName,
 * GetAllowedValues and GetAddressFromSignal for each row's text and register, and asks
 * AddressesStorer for any remembered address and enabled flag. Grid edits come back through
 * UpdateObjectsFromRowInfo, which splits a row by column counts and records the address. Any
 * rebuild must snapshot both lists first and call RestoreUserConfig afterwards, or the enabled
 * flags are lost. PreXBLActions creates the enabled-only, address-sorted copies and their
 * conversion table.
 */
using SelroTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.AHU;
using Resources = QuameTix.Properties.Resources;
using Internal = QuameTix.Protocols.MB.Internal;
using MBS = QuameTix.Protocols.MB;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using System.Drawing;
using QuameTix.Common;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for the Modbus gateway to an air-handling unit. It keeps two parallel lists,
    /// mInternal.MbsObjects and mExternal.PaAhuObjects, where index n in one belongs to index n in
    /// the other, and most methods here rely on that pairing.
    /// </summary>
    public class JalvirixProjectMBSPAAHU : IntesisProject
    {
        //Signals Specific value definition
        // Status(E type)
        private const int SIG_MBS_PAAHU_UNIT_UNIT_RUN = 0;
        /// <summary>
        /// Each constant is a spec index, the key shared by GetSignalName, GetAllowedValues,
        /// GetAddressFromSignal and AddressesStorer. Values 0 to 106 follow the order in which
        /// CreateSignalsWithParams creates the Modbus rows, so with a start of 0 each row's config
        /// ID equals its own constant. Several constants are also used as plain numbers elsewhere,
        /// as counters in the external creation calls and as default addresses. Changing a value
        /// therefore changes more than a lookup key.
        /// </summary>
        private const int SIG_MBS_PAAHU_UNIT_RUN_MODE = 1;
        private const int SIG_MBS_PAAHU_UNIT_FANSPEED = 2;
        private const int SIG_MBS_PAAHU_UNIT_REF_LIQ_TEMP = 3;
        private const int SIG_MBS_PAAHU_UNIT_HEAT_EXCH_TEMP = 4;
        private const int SIG_MBS_PAAHU_UNIT_REF_GAS_TEMP = 5;
        private const int SIG_MBS_PAAHU_UNIT_AIR_BLOW_TEMP = 6;
        private const int SIG_MBS_PAAHU_UNIT_AIR_ROOM_TEMP = 7;
        private const int SIG_MBS_PAAHU_UNIT_AIR_DELTA_BLOW = 8;
        private const int SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS = 9;
        private const int SIG_MBS_PAAHU_UNIT_COMPRESSOR = 10;
        private const int SIG_MBS_PAAHU_UNIT_HIGH_LOAD = 11;
        private const int SIG_MBS_PAAHU_UNIT_DEFROST = 12;
        private const int SIG_MBS_PAAHU_UNIT_FREEZE = 13;
        private const int SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP = 14;
        private const int SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL = 15;
        private const int SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC = 16;
        private const int SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH = 17;
        private const int SIG_MBS_PAAHU_UNIT_OU_3WAY = 18;
        private const int SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP = 19;
        private const int SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ = 20;
        private const int SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ = 21;
        private const int SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP = 22;
        private const int SIG_MBS_PAAHU_UNIT_4WAY_VALVE = 23;
        private const int SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS = 24;
        private const int SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS = 25;
        private const int SIG_MBS_PAAHU_UNIT_FAN_STEPS = 26;
        private const int SIG_MBS_PAAHU_UNIT_DEFROST_TEMP = 27;
        /// <summary>
        /// The values from 99991 upwards are never passed to CreatePAMBSObject, so no row carries
        /// them. They appear only as cases in the name, allowed-value and address tables, and their
        /// address case returns the constant itself.
        /// </summary>
        private const int SIG_MBS_PAAHU_UNIT_ERRORSIGNAL = 99991;
        private const int SIG_MBS_PAAHU_UNIT_ERRORCODE = 99992;
        // DIAGNOSTIC (D type)
        private const int SIG_MBS_PAAHU_UNIT_IDUPR = 28;
        /// <summary>
        /// The diagnostic indexes continue the status numbering without a gap. This keeps each
        /// created row's config ID equal to its constant when creation starts at 0.
        /// </summary>
        private const int SIG_MBS_PAAHU_UNIT_GRSET = 29;
        private const int SIG_MBS_PAAHU_UNIT_GROUP_SETTING = 30;
        private const int SIG_MBS_PAAHU_UNIT_RCPROBPOS = 31;
        private const int SIG_MBS_PAAHU_UNIT_RCPROBECON = 32;
        private const int SIG_MBS_PAAHU_UNIT_ODUEEVCON = 33;
        private const int SIG_MBS_PAAHU_UNIT_EXCTINPUT = 34;
        private const int SIG_MBS_PAAHU_UNIT_EXTINP = 35;
        private const int SIG_MBS_PAAHU_UNIT_FANSPCURA = 36;
        private const int SIG_MBS_PAAHU_UNIT_FAN5STEPCUR = 37;
        private const int SIG_MBS_PAAHU_UNIT_FAN5STEPSET = 38;
        private const int SIG_MBS_PAAHU_UNIT_THERMOST = 39;
        private const int SIG_MBS_PAAHU_UNIT_THERMOTIME = 40;
        private const int SIG_MBS_PAAHU_UNIT_DEMAND = 41;
        private const int SIG_MBS_PAAHU_UNIT_STBY = 42;
        private const int SIG_MBS_PAAHU_UNIT_INSPECT = 43;
        private const int SIG_MBS_PAAHU_UNIT_OILALARM = 44;
        private const int SIG_MBS_PAAHU_UNIT_IDUALARM = 45;
        private const int SIG_MBS_PAAHU_UNIT_ODUALARM = 46;
        private const int SIG_MBS_PAAHU_UNIT_SUC = 47;
        private const int SIG_MBS_PAAHU_UNIT_THERMOFO1 = 48;
        private const int SIG_MBS_PAAHU_UNIT_THERMOFO0 = 49;
        private const int SIG_MBS_PAAHU_UNIT_FORCETESTR = 50;
        private const int SIG_MBS_PAAHU_UNIT_TESTRUN = 51;
        private const int SIG_MBS_PAAHU_UNIT_UNDOPER = 52;
        private const int SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE = 53;
        private const int SIG_MBS_PAAHU_UNIT_REEXTPOSPROH = 54;
        private const int SIG_MBS_PAAHU_UNIT_IDUFAN = 55;
        private const int SIG_MBS_PAAHU_UNIT_EXTINPUT = 56;
        private const int SIG_MBS_PAAHU_UNIT_FLAPPOSITION = 57;
        private const int SIG_MBS_PAAHU_UNIT_MODECOM = 58;
        private const int SIG_MBS_PAAHU_UNIT_MODEAUTOCOM = 59;
        private const int SIG_MBS_PAAHU_UNIT_MODEFIX = 60;
        private const int SIG_MBS_PAAHU_UNIT_FANSPEFORCE1 = 61;
        private const int SIG_MBS_PAAHU_UNIT_FANSPEFORCE2 = 62;
        private const int SIG_MBS_PAAHU_UNIT_THERMO = 63;
        private const int SIG_MBS_PAAHU_UNIT_IDUOFF = 64;
        private const int SIG_MBS_PAAHU_UNIT_BANFAN = 65;
        private const int SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R = 66;
        private const int SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO = 67;
        private const int SIG_MBS_PAAHU_UNIT_ODUCAPAI = 68;
        private const int SIG_MBS_PAAHU_UNIT_ODUMODEL = 69;
        private const int SIG_MBS_PAAHU_UNIT_ODUTYPE = 70;
        private const int SIG_MBS_PAAHU_UNIT_EEV_OPERABLE = 71;
        private const int SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE = 72;
        private const int SIG_MBS_PAAHU_UNIT_RAP_VALVE = 73;
        private const int SIG_MBS_PAAHU_UNIT_ROMTYPE = 74;
        private const int SIG_MBS_PAAHU_UNIT_ENERGYSAV = 75;
        private const int SIG_MBS_PAAHU_UNIT_R32R410A = 76;
        private const int SIG_MBS_PAAHU_UNIT_EEVCONT = 77;
        private const int SIG_MBS_PAAHU_UNIT_LOWCAPIDU = 78;
        private const int SIG_MBS_PAAHU_UNIT_DISP = 79;
        // Configuration
        private const int SIG_MBS_PAAHU_CONF_TYPE = 80;
        /// <summary>
        /// Configuration indexes 80 to 85 become rows. The two higher values in this group are
        /// lookup-only, like the other values from 99991 upwards.
        /// </summary>
        private const int SIG_MBS_PAAHU_CONF_FORMAT = 81;
        private const int SIG_MBS_PAAHU_CONF_CAPACITY = 82;
        private const int SIG_MBS_PAAHU_CONF_INDOOR_ADDR = 83;
        private const int SIG_MBS_PAAHU_CONF_SYS_ADDR = 84;
        private const int SIG_MBS_PAAHU_CONF_CENTRAL_ADDR = 85;
        private const int SIG_MBS_PAAHU_CONF_BLOWTEMPCONTROL = 99993;
        private const int SIG_MBS_PAAHU_CONF_RAPPRESENT = 99994;
        // Control
        private const int SIG_MBS_PAAHU_CONTR_AIR_INLET = 86;
        /// <summary>
        /// Control indexes run on to 106, the last row CreateSignalsWithParams creates. The total
        /// of 107 rows in each list follows from the range 0 to 106.
        /// </summary>
        private const int SIG_MBS_PAAHU_CONTR_AIR_OUTLET = 87;
        private const int SIG_MBS_PAAHU_CONTR_AIR_OUTLET2 = 88;
        private const int SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY = 89;
        private const int SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR = 90;
        private const int SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF = 91;
        private const int SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF = 92;
        private const int SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF = 93;
        private const int SIG_MBS_PAAHU_CONTR_EXT_ERROR1 = 94;
        private const int SIG_MBS_PAAHU_CONTR_EXT_ERROR2 = 95;
        private const int SIG_MBS_PAAHU_CONTR_INLET_FAN = 96;
        private const int SIG_MBS_PAAHU_CONTR_EXHOUST_FAN = 97;
        private const int SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY = 98;
        private const int SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL = 99;
        private const int SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF = 100;
        private const int SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF = 101;
        private const int SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC = 102;
        private const int SIG_MBS_PAAHU_CONTR_DA1 = 103;
        private const int SIG_MBS_PAAHU_CONTR_DA2 = 104;
        private const int SIG_MBS_PAAHU_CONTR_HF_ONOFF = 105;
        private const int SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL = 106;
        private const int SIG_MBS_PAAHU_CONTR_HEARTBEAT = 99995;
        private const int SIG_MBS_PAAHU_CONTR_HEARTBEAT_TOUT = 99996;

        /// <summary>
        /// This is the Modbus side. CreateUnitSignals replaces its MbsObjects list with a newly
        /// sorted list, so a reference to the old list taken before a rebuild no longer points at
        /// the rows in use afterwards.
        /// </summary>
        public Internal.InternalMbs mInternal;
        /// <summary>
        /// This is the external side. Its Unit property is the input of every signal rebuild, and
        /// CreateUnitSignals replaces its PaAhuObjects list in the same way as the Modbus list.
        /// </summary>
        public ExternalPA_AHU mExternal;

        /// <summary>
        /// The communication object handed in by InitializeExternalComms. It stays null until that
        /// call, and LoadExternalConfigOptions passes whatever it holds at that moment.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Most paths raise these events with a plain call, for example UpdateSignalsGridView in
        /// UpdateSignals and InitializeSignals and UpdateNeedSave in many handlers. The host
        /// therefore has to subscribe before those paths run. UnitModifiedCallback is the one place
        /// that raises UpdateNeedSave through a null-conditional call.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// A fixed identifier; every instance of this class reports the same value.
        /// </summary>
        public override AppId ApplicationID { get { return AppId.PA_AHU_MBS; } }

        /// <summary>
        /// No password step is used for this project.
        /// </summary>
        public override bool PasswordNeeded { get { return false; } }

        /// <summary>
        /// Stored addresses start empty. Only OEM code 0 is registered for this project.
        /// </summary>
        public JalvirixProjectMBSPAAHU(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The store starts with no remembered addresses or enabled flags. The first build
            // therefore uses the default address table, and CreatePAMBSObject receives whatever
            // GetActiveFromUnit answers for a signal with no stored entry.
            AddressesStorer = new StoredHvacAddresses();
            // The same initializeForm value goes to the base constructor, the Modbus side and the
            // external side, so all three receive one setting. defaultParams is passed as false.
            mInternal = new Internal.InternalMbs(
                defaultParams: false,
                initializeForm: initializeForm);
            // The internal form's refresh, single-cell and auto-enumerate events are forwarded to
            // this project's grid events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            // Built with the same initializeForm value as the Modbus side. Its Unit later becomes
            // the sender that InitializeSignals copies whenever the signals are rebuilt.
            mExternal = new ExternalPA_AHU(initializeForm);

            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => false;

        /// <summary>
        /// Wiring diagrams are always allowed for this project, whatever the project state.
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// The license string is ignored, and nothing is stored or recomputed when it changes.
        /// </summary>
        public override void UpdateProjectLicense(String appLicense){}

        /// <summary>
        /// Maps the numeric license to a label. For example, "128" gives "Line 1/2: 64 Units",
        /// while any other number or non-numeric text gives "-".
        /// </summary>
        internal static string GetLicenseComment(String appLicense)
        {
            int app_lic;
            // TryParse returns false for null, empty or non-integer text such as "16.0", and those
            // inputs take the else branch and give "-".
            if (int.TryParse(appLicense, out app_lic))
            {
                // Only the three exact values below give a label. For example, "32" parses to an
                // integer but reaches the default case, which also gives "-".
                switch (app_lic)
                {
                    case 16:
                        return "Line 1: 16 Units";
                    case 64:
                        return "Line 1: 64 Units";
                    case 128:
                        return "Line 1/2: 64 Units";
                    default:
                        return "-";
                }
            }
            else
                return "-";
        }

        /// <summary>
        /// 128 is the largest value GetLicenseComment recognises.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 128;
        }

        /// <summary>
        /// Counts the enabled Modbus rows. Disabled rows stay in the grid but are not counted.
        /// </summary>
        public override int GetActiveSignals()
        {
            // The count starts at 0, so a project whose rows are all disabled reports 0 active
            // signals.
            int activeSignals = 0;

            foreach (MBS.MbsObject mSignal in mInternal.MbsObjects)
            {
                if (mSignal.IsEnabled)
                {
                    activeSignals++;
                }
            }

            return activeSignals;
        }
        public override int GetMaxSignals()
        {
            // The limit is owned by the Modbus side; this project adds no cap of its own.
            return mInternal.MaxObjects;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            // The list stays empty while ConversionsEnabled returns false. When conversions are
            // on, these headers have to line up with the two cells that PopulateExtraParameters
            // appends at the end of each row.
            List<DataGridViewColumn> nameColumns = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                nameColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return nameColumns;
        }

        /// <summary>
        /// Visible column indexes are global across the grid. The internal columns come first, and
        /// external columns are offset by mInternal.ColumnsCount; for example, with 10 internal
        /// columns, external column 2 is reported as 12.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> lstCols = new List<int>();
            int idxFirst = 0;

            mInternal.GetVisibleColumns(lstCols, idxFirst);
            // The external side numbers its columns from idxFirst. Adding ColumnsCount before that
            // call is what turns its local indexes into grid indexes. Conversion columns, when
            // present, are not included in this list.
            idxFirst += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(lstCols, idxFirst);

            return lstCols;
        }


        /// <summary>
        /// Byte order, update mode, register base and temperature sensor are locked for this unit.
        /// Register base is forced to 0 regardless of what was loaded.
        /// </summary>
        public override Form LoadInternalForm()
        {
            // The cast requires GetInternalForm to return a frmInternalMBS; any other form type
            // makes it throw InvalidCastException.
            Internal.frmInternalMBS frmInternal = (Internal.frmInternalMBS)GetInternalForm();
            // Form edits reach this project through two channels: UpdateInfo, handled by
            // UpdateInfoInternal, and AddressModeChanged, which triggers a signal rebuild.
            frmInternal.UpdateInfo += UpdateInfoInternal;
            frmInternal.AddressModeChanged += AddressModeChanged;
            frmInternal.SetByteOrderEnabled(false);
            frmInternal.SetUpdateModeEnabled(false);
            // Address mode stays selectable, so the user can switch between fixed and custom
            // addresses.
            frmInternal.SetAddressModeEnabled(true, false);
            frmInternal.SetRegisterBaseEnabled(false);
            frmInternal.SetOnlyRtuModeEnabled(0, true);
            frmInternal.SetTemperatureSensorEnabled(false);
            // These two lines change the model itself, not only the disabled controls. Exports and
            // checks made after the form loads therefore see base 0 and no temperature sensor,
            // whatever the project held before.
            mInternal.RegisterBase = ModbusBase.BASE_0;
            mInternal.TempSensorEnabled = false;
            return frmInternal;
        }

        public override Form LoadExternalForm()
        {
            // The same cast rule applies here: GetExternalForm must return a frmExternalPA_AHU.
            frmExternalPA_AHU frmExternal = (frmExternalPA_AHU)GetExternalForm();
            // UnitModifiedCallback is the route by which edits to the unit in this form reach
            // mExternal.Unit and, when asked, the signal list.
            frmExternal.UnitModifiedCallback += UnitModifiedCallback;
            // With TopLevel false, the form can be hosted inside another control. Dock Fill makes
            // it take the host's whole area, and AutoScroll adds scroll bars when it does not fit.
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            return frmExternal;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            Internal.frmInternalMBS frmInternal = (Internal.frmInternalMBS)_form;
            // Fills the given form from the Modbus side's current settings. The control must be a
            // frmInternalMBS, or the cast above throws.
            mInternal.LoadFormOptions(frmInternal);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalPA_AHU frmExternal = (frmExternalPA_AHU)_form;
            // _mComm may still be null here if InitializeExternalComms has not run yet. It is
            // passed through as is.
            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalPA_AHU frmExternalSS = (frmExternalPA_AHU)frmExternal;
            // Stored before InitializeComms is called, so later calls to LoadExternalConfigOptions
            // hand the same object to the external side.
            _mComm = commObject;

            frmExternalSS.InitializeComms(_mComm);
        }

        /// <summary>
        /// Security, time setting and connection options are all switched off for this project.
        /// Each method returns a constant.
        /// </summary>
        public override bool SecurityEnabled()
        {
            return false;
        }

        public override bool TimeSetEnabled()
        {
            return false;
        }

        public override bool ConnectionEnabled()
        {
            return false;
        }

        /// <summary>
        /// Rows come from the fixed table, so their count and order are set by
        /// CreateSignalsWithParams and not by the user.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        /// <summary>
        /// Import is not offered for this project.
        /// </summary>
        public override bool ImportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Returning false keeps PopulateSignalsGridView from calling PopulateExtraParameters and
        /// keeps GetSpecificColumnHeaders empty, so no conversion columns appear.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returns the Modbus object held in mInternal itself, so changes made through it affect
        /// this project directly.
        /// </summary>
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            //Needs recreate?
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Snapshots both lists before the rebuild so each signal's enabled flag can be copied back
        /// afterwards.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // RestoreUserConfig copies only IsEnabled back. Per-row filter and operation choices
            // are therefore not carried across this rebuild, and the conversion tables restart
            // from the single default entry.
            InitializeConversions();
            // ToList makes copies of the lists, so the snapshots survive the DeleteObject calls
            // inside InitializeSignals.
            List<MBS.MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            // The external snapshot is needed because RestoreUserConfig finds each new row by the
            // old row's external SignalSpecIndex and SignalIndex.
            List<PAAHUObject> userPAAHUObjects = mExternal.PaAhuObjects.ToList();

            // mExternal.Unit is passed as the sender; InitializeSignals casts it to PAAHUUnit and
            // builds a new unit from it.
            InitializeSignals(mExternal.Unit, new EventArgs());
            // This must run after InitializeSignals, because it writes enabled flags into the
            // freshly built lists by position.
            RestoreUserConfig(userMBSObjects, userPAAHUObjects);
        }

        /// <summary>
        /// Same rebuild as RecreateSignals, without resetting conversions. It runs after every
        /// signal refresh.
        /// </summary>
        private void InitializeAndRestore()
        {
            // Called from UpdateSignals, which runs for internal-side refreshes, address-mode
            // changes and unit changes that ask for a rebuild.
            List<MBS.MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<PAAHUObject> userPAAHUObjects = mExternal.PaAhuObjects.ToList();

            // InitializeSignals raises UpdateSignalsGridView and UpdateNeedSave. Every refresh
            // through this path therefore also marks the project as needing a save.
            InitializeSignals(mExternal.Unit, new EventArgs());
            // Enabled flags are restored after InitializeSignals has already raised its grid
            // event. UpdateSignals raises the grid event again afterwards, so the grid ends up
            // showing the restored flags.
            RestoreUserConfig(userMBSObjects, userPAAHUObjects);
        }

        /// <summary>
        /// Restores availability
        /// </summary>
        /// <param name="_userMBSObjects"></param>
        /// <param name="_userPAAHUObjects"></param>
        private void RestoreUserConfig(List<MBS.MbsObject> _userMBSObjects, List<PAAHUObject> _userPAAHUObjects)
        {
            // Walks the old lists by a shared index, which assumes the old internal and external
            // lists had the same length and order. Each old row is matched to the new one by
            // SignalSpecIndex plus SignalIndex, and only IsEnabled is carried over; every other
            // field keeps the freshly built default. Old rows with no match are dropped silently.
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // For example, if the old row's pair is found at position 5 of the new external
                // list, the Modbus row at position 5 receives the old enabled flag.
                int idx = mExternal.PaAhuObjects.FindIndex(x => x.SignalSpecIndex == _userPAAHUObjects[i].SignalSpecIndex && x.SignalIndex == _userPAAHUObjects[i].SignalIndex);
                if (idx != -1)
                {
                    // The external index is used to address the internal list, which is valid only
                    // because both lists are kept index-aligned.
                    MBS.MbsObject newMBSObject = new MBS.MbsObject(mInternal.MbsObjects[idx]);
                    newMBSObject.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idx] = newMBSObject;
                }
            }
        }

        /// <summary>
        /// Initialize Conversion Lists
        /// </summary>
        public void InitializeConversions()
        {
            // After these calls mFilters is empty, mRemappings is empty, and mOperations holds
            // exactly one entry, at index 0.
            mOperations.Clear();
            mFilters.Clear();
            // The default operation is created with fixed arguments that are passed through
            // unchanged. It is the only entry in mOperations until the user adds more.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));
            mRemappings.Clear();
        }

        /// <summary>
        /// Any internal-side change rebuilds the whole fixed list while keeping enabled flags, then
        /// asks the grid to redraw.
        /// </summary>
        private void UpdateSignals(object sender, System.EventArgs e)
        {
            InitializeAndRestore();
            // The empty string is passed as the sender, so handlers cannot use the sender to
            // identify this project.
            UpdateSignalsGridView(@"", e);
        }

        private void UpdateThisSignal(object sender, System.EventArgs e)
        {
            // The internal side raises this event with a CellModificationModel as the sender; any
            // other sender type makes the cast throw InvalidCastException.
            CellModificationModel mModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(mModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, System.EventArgs e)
        {
            // Forwards the sender and arguments unchanged to the project-level event.
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Splits an edited grid row back into its internal part (the first GetInternalCols().Count
        /// cells) and its external part (the next GetExternalCols().Count cells). Cell 0 holds a
        /// 1-based ID, so 1 is subtracted to get the list index; for example, an ID of 5 saves into
        /// index 4.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalRow = new DataGridViewRow();
            // Convert.ToInt32 accepts the cell value as a number or as numeric text. A null value
            // converts to 0, which gives a configID of -1.
            int configID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Both loops rely on the grid holding all internal cells first and then all external
            // cells, the order PopulateSignalsGridView builds. The column counts are read again on
            // each loop test.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Clone does not carry the cell's value over, so the value is copied explicitly.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            // Saved under configID, not rowIndex. A grid that has been sorted or had rows moved
            // therefore still writes to the right list entry.
            mInternal.SaveThisRow(internalRow, configID);

            DataGridViewRow externalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(cell);
            }
            // The external half is saved to the same index as the internal half, which keeps the
            // two lists paired.
            mExternal.SaveThisRow(externalRow, configID);
            //Saves address
            StoreUserAddress(configID);
        }

        /// <summary>
        /// Every signal's definition is fixed, so description, length, format, bit, access and
        /// string length can never be edited. The address is editable only while the address mode
        /// is CUSTOM.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            // In FIXED mode, every rebuild takes the address from GetAddressFromSignal's default
            // table, so an edit to this cell would not survive. CUSTOM mode is the one where a
            // stored address is used.
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }

            // External cells are addressed by offsetting with the internal column count.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per Modbus object. Each row takes the internal cells first, then the
        /// external cells, then the conversion cells when conversions are enabled. Any exception
        /// aborts the whole fill and returns rows = null with the message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowList = new List<DataGridViewRow>();

            try
            {
                // The external side is indexed with the same i as the Modbus side, which relies on
                // the two lists having the same length and order.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // Internal cells must come first. Elsewhere, code reaches external cells by
                    // adding mInternal.ColumnsCount, and ValidateCell and UpdateObjectsFromRowInfo
                    // split rows at that boundary.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    //Conversions
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    // Computed once per row and applied to every cell below; in this project it is
                    // always black.
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Back colour priority is general, then virtual, then cell 1 being true; a
                        // row matching none keeps its default style.
                        if (mInternal.MbsObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.MbsObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        // The fore colour is set on every cell, including cells that keep their
                        // default back colour because none of the three conditions matched.
                        cell.Style.ForeColor = foreColor;
                    }

                    // The row is added before ApplyRowVisualization and CheckThisRowSpecific run.
                    // Because the list holds a reference to the same row object, those later
                    // changes still appear in the returned rows.
                    rowList.Add(row);
                    ApplyRowVisualization(row, i);
                    // Read-only flags are applied last, so later visual changes cannot make fixed
                    // cells editable.
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                // The message is the resource text followed by the exception message. Rows built
                // before the failure are discarded, since rows is set to null.
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowList;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells: a hidden text cell holding the conversion string, and a button cell
        /// showing "-" or the enabled text. The click handler reads the text cell as the column
        /// just left of the button, so the two must stay adjacent and in this order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Starts empty and is filled only when the row has at least one filter or operation on
            // either side.
            DataGridViewTextBoxCell conversionCell = new DataGridViewTextBoxCell();
            conversionCell.Value = "";

            DataGridViewTextButtonCell conversions = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control senderObj = (Control)o;
                    // The button lives inside an editing control, so its grandparent is the grid.
                    // The selected cell is taken to be the button cell.
                    DataGridViewCell mDataGridViewCell = ((DataGridView)senderObj.Parent.Parent).SelectedCells[0];
                    // As in UpdateObjectsFromRowInfo, column 0 holds the 1-based ID. For example,
                    // an ID of 3 edits list index 2 on both sides.
                    int configID = Convert.ToInt32(mDataGridViewCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell textBoxCell = ((DataGridView)senderObj.Parent.Parent).Rows[mDataGridViewCell.RowIndex].Cells[mDataGridViewCell.ColumnIndex - 1];

                    // Both halves of the row are wrapped so the dialog can edit them together. The
                    // dialog's results come back through InternalObject and ExternalObject.
                    ConversionObject conversionObject = new ConversionObject(mInternal.MbsObjects[configID]);
                    ConversionObject conversionObjectExt = new ConversionObject(mExternal.PaAhuObjects[configID]);
                    // The using block disposes the dialog when the handler leaves it, after the
                    // results have already been copied into the lists.
                    using (frmSelectConversion conversionForm = new frmSelectConversion(mFilters, mOperations, conversionObject, conversionObjectExt, Internal_Protocol.MBS, External_Protocol.PA))
                    {
                        conversionForm.StartPosition = FormStartPosition.CenterParent;
                        conversionForm.ShowDialog();
                        // A cancelled dialog changes nothing and raises no save flag, but the
                        // click is still marked handled below.
                        if (conversionForm.SaveResults == true)
                        {
                            // Both lists are written at the same configID, which keeps the pair
                            // aligned after the edit.
                            mInternal.MbsObjects[configID] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[configID], conversionForm.InternalObject);
                            mExternal.PaAhuObjects[configID] = JalvirixConversion.ReplaceConversions(mExternal.PaAhuObjects[configID], conversionForm.ExternalObject);

                            // When no filters or operations are left on either side, the stored
                            // string is cleared and the button shows "-".
                            if (conversionForm.InternalObject.FilterIDs.Count == 0 && conversionForm.InternalObject.OperationIDs.Count == 0 &&
                                conversionForm.ExternalObject.FilterIDs.Count == 0 && conversionForm.ExternalObject.OperationIDs.Count == 0)
                            {
                                textBoxCell.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                // This uses the same four-list call as the initial drawing further
                                // down, so reopening the grid shows the same stored text for this
                                // row.
                                textBoxCell.Value = JalvirixConversion.CreateStringFromConversions(conversionForm.InternalObject.FilterIDs, conversionForm.InternalObject.OperationIDs, conversionForm.ExternalObject.FilterIDs, conversionForm.ExternalObject.OperationIDs, -1);
                                e.Text = Resources.text_enabled;
                            }
                            // Raised whenever the dialog saves, even if the chosen conversions
                            // match the previous ones.
                            UpdateNeedSave(@"", e);
                        }
                    }
                    // Marked handled whether the dialog was saved or cancelled.
                    e.Handled = true;
                }
            };

            // This test mirrors the one in the click handler. With no conversions on either side,
            // the hidden text cell stays empty and the button shows "-".
            if (mInternal.MbsObjects[i].FilterIDs.Count == 0 && mInternal.MbsObjects[i].OperationIDs.Count == 0 &&
                mExternal.PaAhuObjects[i].FilterIDs.Count == 0 && mExternal.PaAhuObjects[i].OperationIDs.Count == 0)
            {
                conversions.Value = "-";
            }
            else
            {
                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.PaAhuObjects[i].FilterIDs, mExternal.PaAhuObjects[i].OperationIDs, -1);
                conversions.Value = Resources.text_enabled;
            }
            // These two cells come after every internal and external cell. That placement is why
            // ValidateCell lets column indexes past both ranges pass without a check.
            row.Cells.Add(conversionCell);
            row.Cells.Add(conversions);
            // Virtual rows show their conversion state but the button cannot be used on them.
            if (mInternal.MbsObjects[i].IsVirtual)
                conversions.ReadOnly = true;
        }

        /// <summary>
        /// Removes the same index from both lists, then renumbers ConfigID and ExternalID to match
        /// list positions. For example, after deleting index 3 from 10 rows, the old row 4 becomes
        /// ConfigID 3, so IDs always equal positions.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // Both removals happen before any renumbering, so index refers to the same position in
            // each list.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.PaAhuObjects.RemoveAt(index);

            // Each Modbus object is rebuilt through the MbsObject constructor before its IDs
            // change, and the new object is written back into the list.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MBS.MbsObject obj = new MBS.MbsObject(mInternal.MbsObjects[i]);
                obj.ConfigID = (short)i;
                obj.ExternalID = (short)i;
                mInternal.MbsObjects[i] = obj;
            }
            for (int i = 0; i < mExternal.PaAhuObjects.Count; i++)
            {
                // The external object is read, changed and written back to the list. This works
                // whether PAAHUObject is a class or a struct.
                PAAHUObject obj = mExternal.PaAhuObjects[i];
                obj.ConfigID = (short)i;
                obj.ExternalID = (short)i;
                mExternal.PaAhuObjects[i] = obj;
            }
        }

        /// <summary>
        /// Fixed rows cannot be removed. All rows built by CreateSignalsWithParams pass isFixed =
        /// true.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        public override bool IsVirtualRow(int index)
        {
            // Every CreatePAMBSObject call in this file passes isVirtual and isGeneral as false.
            // For the rows this project builds, this method and IsGeneralRow therefore return
            // false.
            if (mInternal.MbsObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
                return true;
            else
                return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // All rows use black text whatever the index; PopulateSignalsGridView applies this
            // colour to every cell of the row.
            return Color.Black;
        }

        /// <summary>
        /// Checks run in this order: at least one enabled signal, internal parameters, license
        /// (which always passes here), then the per-object checks. The first failure sets the error
        /// kind and returns false.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The no-signals and license branches return without filling errorMessage, so callers
            // get an empty message in those cases. Only the parameter check and the per-row check
            // set it.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // This check runs first. A project with every row disabled therefore reports
            // NO_SIGNALS even when its Modbus parameters are also wrong.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            //Check Internal parameters before continue
            if (!mInternal.CheckMBSParams)
            {
                // A false CheckMBSParams stops the check before the license and per-row tests, and
                // the error is reported as GENERAL.
                error = ErrorCheckProject.GENERAL;
                errorMessage = Internal.Resources.error_params;
                return false;
            }

            //Check Machines Used
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // firstError is passed by reference so the per-row check can report the first failing
            // row back to the caller.
            errorMessage = CheckObjects(ref firstError);
            // CheckProjectObjects leaves firstError at -1 when nothing failed. Otherwise,
            // errorMessage carries its result.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                // On a per-row failure, errorMessage holds the text from CheckProjectObjects, and
                // firstError stays set so the caller can point at that row.
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// Only enabled rows are checked. "0" is the success marker returned when no error is
        /// found.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MBS.MbsObject> enabledMbsObjects = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();//Extracts the objects enabled
            string checkObjectsResult = mInternal.CheckProjectObjects(enabledMbsObjects, ref firstError);//checks if there is anyerror in config
            // Any result other than "0" is error text and is passed back unchanged. CheckProject
            // decides success from firstError, not from this text.
            if (checkObjectsResult != "0")
                return checkObjectsResult;

            return "0";
        }

        /// <summary>
        /// Drops conversion references whose index is past the end of the current filter or
        /// operation tables, for example after a table entry was removed. The loops run backwards
        /// so RemoveAt does not shift unvisited entries.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // For example, with 2 filters, a row whose FilterIDs hold indexes 0, 1 and 2 keeps 0
            // and 1 and drops 2, because 2 is greater than 2 - 1.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                // The object is rebuilt from the list entry, trimmed, and then written back in
                // place of the old entry.
                MBS.MbsObject obj = new MBS.MbsObject(mInternal.MbsObjects[i]);
                for (int j = obj.FilterIDs.Count; j > 0; j--)
                {
                    // With mFilters empty, the limit is -1, so every filter reference on the row
                    // is removed.
                    if (obj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        obj.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = obj.OperationIDs.Count; j > 0; j--)
                {
                    if (obj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        obj.OperationIDs.RemoveAt(j - 1);
                    }
                }
                mInternal.MbsObjects[i] = obj;
            }
            // External rows are trimmed by the same rule and against the same shared filter and
            // operation tables as the Modbus rows.
            for (int i = 0; i < mExternal.PaAhuObjects.Count; i++)
            {
                PAAHUObject obj = new PAAHUObject(mExternal.PaAhuObjects[i]);
                for (int j = obj.FilterIDs.Count; j > 0; j--)
                {
                    if (obj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        obj.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = obj.OperationIDs.Count; j > 0; j--)
                {
                    if (obj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        obj.OperationIDs.RemoveAt(j - 1);
                    }
                }
                mExternal.PaAhuObjects[i] = obj;
            }
        }

        /// <summary>
        /// No license limit is checked for this project, so this always succeeds with an empty
        /// message.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // errorMessage is set to an empty string before returning, so a caller always receives
            // a defined value from this method.
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// BACnet naming and instance auto-enumeration are hidden. Only register auto-enumeration
        /// is wired up.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            // AutoEnumRegister renumbers the selected registers and then records each new address
            // through StoreUserAddress.
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// After the registers are renumbered, each selected row's new address is stored, so custom
        /// addresses survive a rebuild. If enumeration is refused, nothing is stored and no save is
        /// flagged.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender must be an AutoEnumStruct carrying StartIndex and Increment, and Args[0]
            // must hold the selected cells; other types make these casts throw.
            AutoEnumStruct autoEnumObject = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection dataGridCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // StartIndex and Increment are passed to the Modbus side as given; this method does
            // not check them itself.
            if (!mInternal.AutoEnumRegisters(autoEnumObject.StartIndex, autoEnumObject.Increment, dataGridCells))
            {
                return;
            }

            foreach (DataGridViewCell mDataGridViewCell in dataGridCells)
            {
                // Each selected cell's row ID is read from column 0 and reduced by one. For
                // example, ID 8 stores the address of list index 7.
                StoreUserAddress(Convert.ToInt32(mDataGridViewCell.OwningRow.Cells[0].Value) - 1);
            }
            // The save flag is raised with the enumeration's own sender and arguments.
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Addresses are keyed only by SignalSpecIndex. The unit, outdoor unit and port indexes are
        /// -1 because this gateway has a single unit. isCustom records whether the address was set
        /// in CUSTOM mode.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            //Save Row Address
            HvacCharacter character = new HvacCharacter()
            {
                Signal = mExternal.PaAhuObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = -1,
                OuIndex = -1,
                PortIndex = -1
            };
            // The address is stored as text from Address.ToString(), together with the row's
            // enabled flag. In CUSTOM mode, GetAddressFromSignal reads the stored text back with
            // Convert.ToInt32. CreatePAMBSObject reads enabled state from this same store through
            // GetActiveFromUnit.
            AddressesStorer.AddItem(
                character,
                mInternal.MbsObjects[idxConfig].Address.ToString(),
                mInternal.MbsObjects[idxConfig].IsEnabled,
                mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Swaps the displayed IDs of two rows being moved. Column 0 and the first external column
        /// (index ColumnsCount) hold the same ID, so both are swapped together.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // For example, if a row with ID 5 moves above a row with ID 4, the moved row then
            // shows 4 in both ID cells and the other row shows "5". The moved row receives the
            // other row's raw value, while the other row receives a string.
            int idFile = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = idFile.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = idFile.ToString();
        }

        /// <summary>
        /// Lines starting with "0" belong to the internal protocol; all others go to the external
        /// one. On any parse exception, id and value are set to -1 and the error is logged.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Two checks remove at most two trailing characters. A "\r\n" ending is therefore
            // stripped completely, for example "abc\r\n" becomes "abc", while a line without such
            // an ending is left as is.
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);
            try
            {
                // Only the first character is tested. Any line beginning with the digit 0 is
                // internal, and everything else, including an empty line, goes to the external
                // parser.
                if (line.StartsWith("0"))
                {
                    // The internal parser also receives stringValue. For external lines,
                    // stringValue keeps the value it came in with.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                // The error is logged, not rethrown. Callers detect the failure by id coming back
                // as -1.
                SessionLog.WriteError("Error Parsing console COV. Error: " + e.Message, 0);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 targets the internal side and every other column targets the external side. On
        /// failure an empty line is returned and the error is logged.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 is the only index routed to the Modbus side; every other value,
                // including 0, goes to the external side.
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                // On failure the caller receives an empty string instead of an exception.
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine: column 1 goes to the Modbus side and
        /// everything else to the external side.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line first, then the external line. If either fails, both come back
        /// empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // The internal line is at index 0 and the external line at index 1. If the
                // internal call throws, the external call is never made.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                // The fallback array keeps two entries, so callers that read index 0 and index 1
                // stay in range.
                string[] lines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return lines;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            // The index is passed straight to the Modbus side; this project adds no write rule of
            // its own.
            return mInternal.GetWriteEnabled(index);
        }
        
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            // Loading is split by protocol: each side reads only the node it is given.
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The node is passed by reference, but only its current value is forwarded. The
            // returned element comes from the Modbus side.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Each side builds its own XBL node and error message; this project only forwards the
            // call.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }
        
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        
        /// <summary>
        /// Prepares export copies of the enabled rows only. The order of steps matters: collect,
        /// sort, relink the external rows, build conversions, then replace ExternalID with the
        /// final external key.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                ProjectLinkTable.ClearTable();
                
                // Fresh lists, so a repeated export never appends to an earlier one.
                mInternal.EnabledMbsObjects = new List<MBS.MbsObject>();
                mExternal.EnabledPaAhuObjects = new List<PAAHUObject>();
                // Rows are visited in grid order. Before the sort, Modbus copy k and external copy
                // k therefore come from the same grid row.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // A new object is built from each enabled row, and only the new one is
                        // edited, so the row shown in the grid keeps its own IDs.
                        MBS.MbsObject obj = new MBS.MbsObject(mInternal.MbsObjects[i]);
                        // For now, ExternalID temporarily holds the row's position in
                        // EnabledPaAhuObjects, so the partner can still be found after sorting.
                        obj.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(obj);
                        mExternal.EnabledPaAhuObjects.Add(new PAAHUObject(mExternal.PaAhuObjects[i]));
                    }
                }
                //Ordering by Function
                //Bits should be stored ordered by address and bit (align with sorting with SD Card
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // OrderBy is stable, so sorting by Address after sorting by Bit leaves rows that
                // share an address in bit order. For example, (10, 3), (5, 1), (10, 0) become (10,
                // 0), (5, 1), (10, 3) after the Bit sort, and (5, 1), (10, 0), (10, 3) after this
                // one.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                //For writable signals we must order them in the same way as Visible Signals
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Here ExternalID still holds the pre-sort position, which is the index of the
                    // partner in EnabledPaAhuObjects.
                    int objectIDExternal = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (objectIDExternal != -1)
                    {
                        //PABAC Table is stored with the config ID of the external protocol, but is exported to the object with isEnabled = true
                        PAAHUObject obj = mExternal.EnabledPaAhuObjects[objectIDExternal];
                        // For example, if the third enabled row (temporary ExternalID 2) sorts to
                        // position 0, then EnabledPaAhuObjects[2].ExternalID becomes 0. The
                        // external copies are not reordered; only their IDs now point at the
                        // sorted Modbus positions.
                        obj.ExternalID = (short)i;
                        mExternal.EnabledPaAhuObjects[objectIDExternal] = obj;
                    }
                }

                // This runs after sorting and relinking, so each ConversionID is set on the final
                // copies in both enabled lists.
                CreateConversionsTable();
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MBS.MbsObject mObject = new MBS.MbsObject(mInternal.EnabledMbsObjects[i]);
                    // This still uses the temporary ExternalID, because it is overwritten only on
                    // the next line.
                    PAAHUObject mObjectExt = mExternal.EnabledPaAhuObjects[mObject.ExternalID];

                    // ConstructPAAHUExternalID builds the value from the partner external copy.
                    // After this line, the Modbus copy no longer holds the pre-sort position, so
                    // any lookup by that position must happen before it.
                    mObject.ExternalID = (short)JalvirixPAAHU.ConstructPAAHUExternalID(mObjectExt, true);
                    mInternal.EnabledMbsObjects[i] = mObject;
                }
            }
            catch (Exception e)
            {
                // The full exception goes to the session log, while the caller receives only the
                // generic resource message.
                SessionLog.WriteError(e);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Assigns each enabled row an entry in ActiveConversions. 255 is stored when a row has
        /// neither filters nor operations.
        /// </summary>
        private void CreateConversionsTable()
        {
            // A new list is made on every call, so conversions collected by an earlier export are
            // not kept.
            ActiveConversions = new List<Conversion>();
            ActiveMappings = mRemappings;

            //Internal
            for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
            {
                // 255 is kept for rows with no filters and no operations, and it fits the short
                // cast below.
                int conversionIndex = 255;
                if (mInternal.EnabledMbsObjects[i].FilterIDs.Count > 0 || mInternal.EnabledMbsObjects[i].OperationIDs.Count > 0)
                {
                    // Only rows with at least one filter or operation reach this call, and the
                    // returned index becomes the row's ConversionID. Both loops pass the same
                    // ActiveConversions list, and all Modbus rows are handled before any external
                    // row.
                    conversionIndex = JalvirixConversion.CreateConversionList(mInternal.EnabledMbsObjects[i].FilterIDs, mInternal.EnabledMbsObjects[i].OperationIDs, mFilters, mOperations, ActiveConversions);
                }


                MBS.MbsObject mObject = new MBS.MbsObject(mInternal.EnabledMbsObjects[i]);
                mObject.ConversionID = (short)conversionIndex;
                mInternal.EnabledMbsObjects[i] = mObject;
            }

            //External
            for (int i = 0; i < mExternal.EnabledPaAhuObjects.Count; i++)
            {
                int conversionIndex = 255;
                if (mExternal.EnabledPaAhuObjects[i].FilterIDs.Count > 0 || mExternal.EnabledPaAhuObjects[i].OperationIDs.Count > 0)
                {
                    conversionIndex = JalvirixConversion.CreateConversionList(mExternal.EnabledPaAhuObjects[i].FilterIDs, mExternal.EnabledPaAhuObjects[i].OperationIDs, mFilters, mOperations, ActiveConversions);
                }
                // The external copy is read, given its ConversionID and written back to the list.
                PAAHUObject mObject = mExternal.EnabledPaAhuObjects[i];
                mObject.ConversionID = (short)conversionIndex;
                mExternal.EnabledPaAhuObjects[i] = mObject;
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            // There is nothing to do after export; this always succeeds with an empty message.
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Short-circuit: if the internal check fails, the external check does not run, and
            // messageError holds the internal message.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The XBL data is not read here, and the method always reports success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checks are done by the side that owns the row; this project adds no rule of its
            // own.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Routes validation by global column: internal columns first, then external columns
        /// shifted back by the internal count. Columns past both, such as the conversion cells,
        /// always pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowCorrect;
            // For example, with 12 internal and 6 external columns, column 14 is checked by the
            // external side as its column 2. Column 18 or higher passes without a check.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowCorrect);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowCorrect);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The internal form reports what changed. A general change flags a save, a refresh redraws
        /// the grid, and an address-base change renames the address column.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool generalChange = false, needRefresh = false, addressbaseChanged = false;
            // The three flags start false and are set by reference by the Modbus side. Each true
            // flag triggers one action below, in the order save, redraw, rename.
            mInternal.UpdateInfoInternal(sender, e, ref generalChange, ref needRefresh, ref addressbaseChanged);
            if (generalChange)
            {
                UpdateNeedSave(sender, e);
            }
            if (needRefresh)
            {
                UpdateSignalsGridView(@"", e);
            }
            if (addressbaseChanged)
            {
                // The address column index is sent as the sender and the new header text in Args,
                // as returned by GetNameColumnByBase for the current base.
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        /// <summary>
        /// The sender carries the new mode. Signals are rebuilt so that addresses and read-only
        /// flags follow it.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The form raises this event with the new MbsAddressMode as the sender; any other
            // sender makes the unboxing cast throw.
            mInternal.AddressMode = (MbsAddressMode)sender;
            // The mode is stored before the rebuild, because GetAddressFromSignal reads it for
            // every row it creates.
            UpdateSignalsWithReadMode();
            // The rebuild has already raised UpdateNeedSave once through InitializeSignals, so
            // this is a second notification for the same change.
            UpdateNeedSave(sender, e);
        }
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                // Switching to FIXED discards every stored user address, so the rebuild uses
                // default addresses. CUSTOM keeps the stored ones.
                case MbsAddressMode.FIXED://Clear user stored writes
                    // The new empty store also forgets stored enabled flags. The rebuild still
                    // keeps them, because InitializeAndRestore copies IsEnabled back from its
                    // snapshot.
                    AddressesStorer = new StoredHvacAddresses();
                    break;
                case MbsAddressMode.CUSTOM:
                    break;
            }
            // Passing a null sender is enough here: UpdateSignals rebuilds with the current mode
            // and then redraws the grid.
            UpdateSignals(null, new System.EventArgs());
        }

        /// <summary>
        /// Deletes every external row, and through DeleteObject the matching internal row too, then
        /// recreates the full fixed list for a copy of the unit.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            // A new PAAHUUnit is built from the sender; the cast throws if the sender is not a
            // PAAHUUnit.
            PAAHUUnit unit = new PAAHUUnit((PAAHUUnit)sender);

            // Deleting in descending ConfigID order keeps the remaining indexes valid, because
            // DeleteObject renumbers the rows after the one removed.
            List<PAAHUObject> mPAAHUObjects = mExternal.PaAhuObjects.ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (PAAHUObject mObject in mPAAHUObjects)
            {
                // For example, with 107 rows the calls run from ConfigID 106 down to 0, and each
                // call removes the current last row of both lists.
                DeleteObject(mObject.ConfigID);
            }

            // After the loop both lists are empty, so the new rows begin at config ID 0.
            CreateUnitSignals(unit);

            UpdateSignalsGridView(@"", e);
            // Raised on every rebuild, so loading a project that needs recreation also marks it as
            // needing a save.
            UpdateNeedSave(@"", e);
        }

        /// <summary>
        /// Builds the fixed list from config ID 0. Existing IDs are shifted by GetSignalsToAdd (95)
        /// before creation, and both lists are then sorted by ConfigID.
        /// </summary>
        public void CreateUnitSignals(PAAHUUnit unit)
        {

            // startID 0 means the new rows take config IDs 0 to 106.
            int startID = 0;
            int idxToAdd = GetSignalsToAdd();
            // When this is called from InitializeSignals, both lists are already empty at this
            // point, so the shift has no rows to move.
            mInternal.IncrementIdxConfig(startID - 1, idxToAdd);
            mExternal.IncrementIdxConfig(startID - 1, idxToAdd);

            // Modbus rows are created first and external rows second, both starting from startID.
            CreateSignalsWithParams(unit, startID);

            // Sorting places the new rows, IDs 0 to 106, ahead of any rows that were shifted
            // upwards. It also assigns new list objects to both fields.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaAhuObjects = mExternal.PaAhuObjects.OrderBy(x => x.ConfigID).ToList();

        }

        /// <summary>
        /// Creates Signals with parameters required
        /// </summary>
        private void CreateSignalsWithParams(PAAHUUnit unit, int configID = -1)
        {
            // Each @0xNN note below matches the config ID the row receives when creation starts at
            // 0; for example, @0x1C is 28 for IDUPR. The Modbus rows built with format 1 and a
            // trailing conversion ID of 0 (spec indexes 3 to 8, 19, 22, 27, 47 and 86 to 88) are
            // the same ones whose external calls end with 0, true.
            int i;
            // -1 appends after the existing rows; any other value starts at that config ID.
            if (configID == -1)
            {
                // Appending starts after the current last Modbus row. For example, with 5 rows the
                // first new row gets ID 5.
                i = mInternal.MbsObjects.Count;
            }
            else
            {
                // From here, i advances once per CreatePAMBSObject call through i++. The 107 calls
                // therefore leave it at configID + 107.
                i = configID;
            }


            // STATUS
            //@0x00 - unit_run;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_UNIT_RUN, i++, 16, 0, -1, 2, true, false, false);
            //@0x01 - run_mode;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_RUN_MODE, i++, 16, 0, -1, 2, true, false, false);
            //@0x02 - fan_speed;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FANSPEED, i++, 16, 0, -1, 2, true, false, false);
            //@0x03 - ref_liq_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_REF_LIQ_TEMP, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x04 - heat_exch_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_HEAT_EXCH_TEMP, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x05 - ref_gas_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_REF_GAS_TEMP, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x06 - air_blow_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_AIR_BLOW_TEMP, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x07 - air_room_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_AIR_ROOM_TEMP, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x08 - air_delta_blow;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_AIR_DELTA_BLOW, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x09 - mec_valve_pos;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS, i++, 16, 0, -1, 2, true, false, false);
            //@0x0A - compressor;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_COMPRESSOR, i++, 16, 0, -1, 0, true, false, false);
            //@0x0B - high_load;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_HIGH_LOAD, i++, 16, 0, -1, 0, true, false, false);
            //@0x0C - defrost;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DEFROST, i++, 16, 0, -1, 0, true, false, false);
            //@0x0D - freeze;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FREEZE, i++, 16, 0, -1, 0, true, false, false);
            //@0x0E - sole_valve{EP};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP, i++, 16, 0, -1, 0, true, false, false);
            //@0x0F - sole_valve{Bal};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL, i++, 16, 0, -1, 0, true, false, false);
            //@0x10 - sole_valve{Suction};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC, i++, 16, 0, -1, 0, true, false, false);
            //@0x11 - sole_valve{Discharge};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH, i++, 16, 0, -1, 0, true, false, false);
            //@0x12 - ou_3way;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_OU_3WAY, i++, 16, 0, -1, 0, true, false, false);
            //@0x13 - out_amb_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP, i++, 16, 1, -1, 0, true, false, false, 0);
            //@0x14 - dn_inv1_targ_hz;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ, i++, 16, 0, -1, 0, true, false, false);
            //@0x15 - dn_inv1_curr_hz;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ, i++, 16, 0, -1, 0, true, false, false);
            //@0x16 - compr_disch_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP, i++, 16, 1, -1, 0, true, false, false, 0);
            //@0x17 - 4way_valve;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_4WAY_VALVE, i++, 16, 0, -1, 0, true, false, false);
            //@0x18 - 2way_valve(Bypas);
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS, i++, 16, 0, -1, 0, true, false, false);
            //@0x19 - exp_valve_steps;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS, i++, 16, 0, -1, 0, true, false, false);
            //@0x1A - fan_steps;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FAN_STEPS, i++, 16, 0, -1, 0, true, false, false);
            //@0x1B - defrost_temp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DEFROST_TEMP, i++, 16, 1, -1, 0, true, false, false, 0);
            // DIAGNOSTIC
            //@0x1C - iduPr;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_IDUPR, i++, 16, 0, -1, 2, true, false, false);
            //@0x1D - GrSet;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_GRSET, i++, 16, 0, -1, 0, true, false, false);
            //@0x1E - group_setting;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_GROUP_SETTING, i++, 16, 0, -1, 0, true, false, false);
            //@0x1F - rcProbPos;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_RCPROBPOS, i++, 16, 0, -1, 2, true, false, false);
            //@0x20 - rcProbeCon;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_RCPROBECON, i++, 16, 0, -1, 2, true, false, false);
            //@0x21 - odue_ev_con;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ODUEEVCON, i++, 16, 0, -1, 0, true, false, false);
            //@0x22 - exct_input;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EXCTINPUT, i++, 16, 0, -1, 2, true, false, false);
            //@0x23 - extInp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EXTINP, i++, 16, 0, -1, 2, true, false, false);
            //@0x24 - fan_speedCurA;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FANSPCURA, i++, 16, 0, -1, 2, true, false, false);
            //@0x25 - fan_5StepSetCur;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FAN5STEPCUR, i++, 16, 0, -1, 2, true, false, false);
            //@0x26 - fan_5StepSet;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FAN5STEPSET, i++, 16, 0, -1, 2, true, false, false);
            //@0x27 - thermost;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_THERMOST, i++, 16, 0, -1, 2, true, false, false);
            //@0x28 - thermoTime;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_THERMOTIME, i++, 16, 0, -1, 2, true, false, false);
            //@0x29 - demand;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DEMAND, i++, 16, 0, -1, 2, true, false, false);
            //@0x2A - stby;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_STBY, i++, 16, 0, -1, 0, true, false, false);
            //@0x2B - inspect;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_INSPECT, i++, 16, 0, -1, 0, true, false, false);
            //@0x2C - oilAlarm;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_OILALARM, i++, 16, 0, -1, 0, true, false, false);
            //@0x2D - idu_alarm;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_IDUALARM, i++, 16, 0, -1, 2, true, false, false);
            //@0x2E - odu_alarm;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ODUALARM, i++, 16, 0, -1, 0, true, false, false);
            //@0x2F - dsbe[DSBE];
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_SUC, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x30 - thermofo1;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_THERMOFO1, i++, 16, 0, -1, 0, true, false, false);
            //@0x31 - thermofo0;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_THERMOFO0, i++, 16, 0, -1, 0, true, false, false);
            //@0x32 - forceTestR;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FORCETESTR, i++, 16, 0, -1, 0, true, false, false);
            //@0x33 - TestRun;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_TESTRUN, i++, 16, 0, -1, 0, true, false, false);
            //@0x34 - undoper;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_UNDOPER, i++, 16, 0, -1, 0, true, false, false);
            //@0x35 - opMOsetautMode{Auto_operation_mode};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE, i++, 16, 0, -1, 0, true, false, false);
            //@0x36 - reExtPosProh{BAN_TO_EXTRACT_POSITION};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_REEXTPOSPROH, i++, 16, 0, -1, 0, true, false, false);
            //@0x37 - idu_fan{Stop_Prohibition_of_IDU_FANMOTOR;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_IDUFAN, i++, 16, 0, -1, 0, true, false, false);
            //@0x38 - externalInput;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EXTINPUT, i++, 16, 0, -1, 0, true, false, false);
            //@0x39 - flap_position;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FLAPPOSITION, i++, 16, 0, -1, 0, true, false, false);
            //@0x3A - mode_com;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_MODECOM, i++, 16, 0, -1, 0, true, false, false);
            //@0x3B - modeAuto_Valid{Auto_Operation_mode_available};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_MODEAUTOCOM, i++, 16, 0, -1, 0, true, false, false);
            //@0x3C - modeFix;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_MODEFIX, i++, 16, 0, -1, 0, true, false, false);
            //@0x3D - fan_speForce1;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FANSPEFORCE1, i++, 16, 0, -1, 0, true, false, false);
            //@0x3E - fan_speForce2;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_FANSPEFORCE2, i++, 16, 0, -1, 0, true, false, false);
            //@0x3F - thermo;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_THERMO, i++, 16, 0, -1, 0, true, false, false);
            //@0x40 - iduoff;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_IDUOFF, i++, 16, 0, -1, 0, true, false, false);
            //@0x41 - banfan;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_BANFAN, i++, 16, 0, -1, 0, true, false, false);
            //@0x42 - mec_valve_posR;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R, i++, 16, 0, -1, 0, true, false, false);
            //@0x43 - demand_limit_ratio;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO, i++, 16, 0, -1, 2, true, false, false);
            //@0x44 - odu_capai;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ODUCAPAI, i++, 16, 0, -1, 0, true, false, false);
            //@0x45 - odu_model;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ODUMODEL, i++, 16, 0, -1, 0, true, false, false);
            //@0x46 - odu_type;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ODUTYPE, i++, 16, 0, -1, 0, true, false, false);
            //@0x47 - eev_operable;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EEV_OPERABLE, i++, 16, 0, -1, 2, true, false, false);
            //@0x48 - blow_out_temperature;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE, i++, 16, 0, -1, 2, true, false, false);
            //@0x49 - rap_valve{With_gas_pipe};
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_RAP_VALVE, i++, 16, 0, -1, 2, true, false, false);
            //@0x4A - rom_type;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ROMTYPE, i++, 16, 0, -1, 2, true, false, false);
            //@0x4B - energy_saving;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_ENERGYSAV, i++, 16, 0, -1, 0, true, false, false);
            //@0x4C - r32R410_a_;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_R32R410A, i++, 16, 0, -1, 2, true, false, false);
            //@0x4D - eev_cont;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_EEVCONT, i++, 16, 0, -1, 2, true, false, false);
            //@0x4E - low_cap_idu;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_LOWCAPIDU, i++, 16, 0, -1, 0, true, false, false);
            //@0x4F - disp;
            CreatePAMBSObject(SIG_MBS_PAAHU_UNIT_DISP, i++, 16, 0, -1, 2, true, false, false);
            //@0x50 - CONF_type;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_TYPE, i++, 16, 0, -1, 2, true, false, false);
            //@0x51 - CONF_format;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_FORMAT, i++, 16, 0, -1, 2, true, false, false);
            //@0x52 - CONF_capacity;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_CAPACITY, i++, 16, 0, -1, 2, true, false, false);
            //@0x53 - CONF_indoor_addr;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_INDOOR_ADDR, i++, 16, 0, -1, 2, true, false, false);
            //@0x54 - CONF_sys_addr;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_SYS_ADDR, i++, 16, 0, -1, 2, true, false, false);
            //@0x55 - CONF_central_addr;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONF_CENTRAL_ADDR, i++, 16, 0, -1, 2, true, false, false);

            // CONTROL
            //@0x56 - Air_Inlet{Processed_Fresh_Air_room_inlet};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_AIR_INLET, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x57 - Air_outlet{Exhoust_Air_room_outlet};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_AIR_OUTLET, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x58 - Air_outlet{Exhoust_Air_heat_recovery_outlet};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_AIR_OUTLET2, i++, 16, 1, -1, 2, true, false, false, 0);
            //@0x59 - CO2_Sensor_air_Quality_S1;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY, i++, 16, 0, -1, 2, true, false, false);
            //@0x5A - Humidity_Sensor_S2;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR, i++, 16, 0, -1, 2, true, false, false);
            //@0x5B - air_filter_diff;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x5C - fresh_air_fan_diff;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x5D - exhoust_air_diff;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x5E - ext_error1{e.g.FAN_1_/_2};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXT_ERROR1, i++, 16, 0, -1, 2, true, false, false);
            //@0x5F - ext_error2{e.g.External_Heater,_};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXT_ERROR2, i++, 16, 0, -1, 2, true, false, false);
            //@0x60 - inlet_fan{0_-_10V;_4_-_20_mA};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_INLET_FAN, i++, 16, 0, -1, 2, true, false, false);
            //@0x61 - exhoust_fan{0_-_10V;_4_-_20mA};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXHOUST_FAN, i++, 16, 0, -1, 2, true, false, false);
            //@0x62 - heat_recovery{0_-_10V;_4_-_20mA_REC};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY, i++, 16, 0, -1, 2, true, false, false);
            //@0x63 - ext_heat_cool{0_-_10V;_4_-_20mA_e.g.water_valv};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL, i++, 16, 0, -1, 2, true, false, false);
            //@0x64 - inlet_fan{ON/_OFF};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x65 - exhoust_fan{ON/_OFF};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x66 - heat_recovery_rec;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC, i++, 16, 0, -1, 2, true, false, false);
            //@0x67 - Damper{Fresh_Air_/_Exhoust_Air}_da1;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_DA1, i++, 16, 0, -1, 2, true, false, false);
            //@0x68 - Damper{Bypass_free_cooling}_da2;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_DA2, i++, 16, 0, -1, 2, true, false, false);
            //@0x69 - humidifier{ON/_OFF}_HF;
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_HF_ONOFF, i++, 16, 0, -1, 2, true, false, false);
            //@0x6A - ext_heat_cool_rel{External_Heater_/};
            CreatePAMBSObject(SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL, i++, 16, 0, -1, 2, true, false, false);


            // The counter is reset so the first external row gets the same config ID as the first
            // internal row.
            if (configID == -1)
            {
                // With -1, the external count is read now, and the Modbus rows just added do not
                // change it. Both sides then start from their own list lengths, which agree when
                // the two lists had the same length before.
                i = mExternal.PaAhuObjects.Count;
            }
            else
            {
                i = configID;
            }

            //CREATE PAABC OBJECT UNIT UNIT
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 0, 0
            );
            // Arguments are evaluated left to right, so i and i++ both pass the current value
            // before i goes up by one. With i at 1, this call passes 1 and 1, and i becomes 2.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 1, 1
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 2, 2
            );
            // This call and the next five end with 0, true, matching their Modbus partners that
            // were created with format 1 and conversion ID 0.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 3, 3, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 4, 4, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 5, 5, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 6, 6, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 7, 7, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.IU, i, i++, false, true, true, true, 8, 8, 0, true
            );

            //CREATE PAABC OBJECT UNIT DIAGNOSTIC
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, 0, 9
            );
            // In this block, the eighth argument counts from 0 within the type. Past 9, the count
            // continues through signal constants used as numbers; here
            // SIG_MBS_PAAHU_UNIT_COMPRESSOR stands for 10. The seventh flag differs between rows
            // and is passed through unchanged.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 1, SIG_MBS_PAAHU_UNIT_COMPRESSOR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 2, SIG_MBS_PAAHU_UNIT_HIGH_LOAD
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 3, SIG_MBS_PAAHU_UNIT_DEFROST
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 4, SIG_MBS_PAAHU_UNIT_FREEZE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 5, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 6, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 7, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 8, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, 9, SIG_MBS_PAAHU_UNIT_OU_3WAY
            );
            // Here SIG_MBS_PAAHU_UNIT_COMPRESSOR supplies only the number 10 in the eighth slot,
            // while the spec index is SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP. Renumbering the constants
            // would change these counters too.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_COMPRESSOR, SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_HIGH_LOAD, SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_DEFROST, SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_FREEZE, SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP, SIG_MBS_PAAHU_UNIT_4WAY_VALVE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL, SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC, SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH, SIG_MBS_PAAHU_UNIT_FAN_STEPS
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_OU_3WAY, SIG_MBS_PAAHU_UNIT_DEFROST_TEMP, 0, true
            );
            // Throughout this block, the eighth argument equals the spec index minus 9; here the
            // values are 19 and 28.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP, SIG_MBS_PAAHU_UNIT_IDUPR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ, SIG_MBS_PAAHU_UNIT_GRSET
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ, SIG_MBS_PAAHU_UNIT_GROUP_SETTING
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP, SIG_MBS_PAAHU_UNIT_RCPROBPOS
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_4WAY_VALVE, SIG_MBS_PAAHU_UNIT_RCPROBECON
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS, SIG_MBS_PAAHU_UNIT_ODUEEVCON
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS, SIG_MBS_PAAHU_UNIT_EXCTINPUT
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_FAN_STEPS, SIG_MBS_PAAHU_UNIT_EXTINP
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_DEFROST_TEMP, SIG_MBS_PAAHU_UNIT_FANSPCURA
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_IDUPR, SIG_MBS_PAAHU_UNIT_FAN5STEPCUR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_GRSET, SIG_MBS_PAAHU_UNIT_FAN5STEPSET
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_GROUP_SETTING, SIG_MBS_PAAHU_UNIT_THERMOST
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_RCPROBPOS, SIG_MBS_PAAHU_UNIT_THERMOTIME
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_RCPROBECON, SIG_MBS_PAAHU_UNIT_DEMAND
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_ODUEEVCON, SIG_MBS_PAAHU_UNIT_STBY
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_EXCTINPUT, SIG_MBS_PAAHU_UNIT_INSPECT
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_EXTINP, SIG_MBS_PAAHU_UNIT_OILALARM
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_FANSPCURA, SIG_MBS_PAAHU_UNIT_IDUALARM
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_FAN5STEPCUR, SIG_MBS_PAAHU_UNIT_ODUALARM
            );
            // The SUC row ends with 0, true, matching its Modbus row, which was created with
            // format 1 and conversion ID 0.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_FAN5STEPSET, SIG_MBS_PAAHU_UNIT_SUC, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_THERMOST, SIG_MBS_PAAHU_UNIT_THERMOFO1
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_THERMOTIME, SIG_MBS_PAAHU_UNIT_THERMOFO0
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_DEMAND, SIG_MBS_PAAHU_UNIT_FORCETESTR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_STBY, SIG_MBS_PAAHU_UNIT_TESTRUN
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_INSPECT, SIG_MBS_PAAHU_UNIT_UNDOPER
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_OILALARM, SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_IDUALARM, SIG_MBS_PAAHU_UNIT_REEXTPOSPROH
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_ODUALARM, SIG_MBS_PAAHU_UNIT_IDUFAN
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_SUC, SIG_MBS_PAAHU_UNIT_EXTINPUT
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_THERMOFO1, SIG_MBS_PAAHU_UNIT_FLAPPOSITION
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_THERMOFO0, SIG_MBS_PAAHU_UNIT_MODECOM
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_FORCETESTR, SIG_MBS_PAAHU_UNIT_MODEAUTOCOM
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_TESTRUN, SIG_MBS_PAAHU_UNIT_MODEFIX
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_UNDOPER, SIG_MBS_PAAHU_UNIT_FANSPEFORCE1
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE, SIG_MBS_PAAHU_UNIT_FANSPEFORCE2
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_REEXTPOSPROH, SIG_MBS_PAAHU_UNIT_THERMO
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_IDUFAN, SIG_MBS_PAAHU_UNIT_IDUOFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_EXTINPUT, SIG_MBS_PAAHU_UNIT_BANFAN
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_FLAPPOSITION, SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_MODECOM, SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_MODEAUTOCOM, SIG_MBS_PAAHU_UNIT_ODUCAPAI
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_MODEFIX, SIG_MBS_PAAHU_UNIT_ODUMODEL
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_FANSPEFORCE1, SIG_MBS_PAAHU_UNIT_ODUTYPE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_FANSPEFORCE2, SIG_MBS_PAAHU_UNIT_EEV_OPERABLE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_THERMO, SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_IDUOFF, SIG_MBS_PAAHU_UNIT_RAP_VALVE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_BANFAN, SIG_MBS_PAAHU_UNIT_ROMTYPE
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R, SIG_MBS_PAAHU_UNIT_ENERGYSAV
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO, SIG_MBS_PAAHU_UNIT_R32R410A
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_ODUCAPAI, SIG_MBS_PAAHU_UNIT_EEVCONT
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, false, SIG_MBS_PAAHU_UNIT_ODUMODEL, SIG_MBS_PAAHU_UNIT_LOWCAPIDU
            );
            // This is the last row of the block: the eighth argument is 70 and the spec index is
            // 79, giving 71 rows of this type.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.OU, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_ODUTYPE, SIG_MBS_PAAHU_UNIT_DISP
            );

            //CREATE PAABC OBJECT UNIT CONFIGURATION
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 0, SIG_MBS_PAAHU_CONF_TYPE
            );
            // In this block, the eighth argument runs from 0 to 5 and the spec index from 80 to
            // 85, an offset of 80.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 1, SIG_MBS_PAAHU_CONF_FORMAT
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 2, SIG_MBS_PAAHU_CONF_CAPACITY
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 3, SIG_MBS_PAAHU_CONF_INDOOR_ADDR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 4, SIG_MBS_PAAHU_CONF_SYS_ADDR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.CFG, i, i++, false, true, true, true, 5, SIG_MBS_PAAHU_CONF_CENTRAL_ADDR
            );

            //CREATE PAABC OBJECT UNIT CONTRIOL
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 0, SIG_MBS_PAAHU_CONTR_AIR_INLET, 0, true
            );
            // Here the offset is 86: the numbers 0 to 20 pair with spec indexes 86 to 106. The
            // first three rows end with 0, true, like the other format-1 rows.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 1, SIG_MBS_PAAHU_CONTR_AIR_OUTLET, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 2, SIG_MBS_PAAHU_CONTR_AIR_OUTLET2, 0, true
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 3, SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 4, SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 5, SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 6, SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 7, SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 8, SIG_MBS_PAAHU_CONTR_EXT_ERROR1
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, 9, SIG_MBS_PAAHU_CONTR_EXT_ERROR2
            );
            // SIG_MBS_PAAHU_UNIT_COMPRESSOR again stands for the number 10, the eleventh number in
            // this block, paired with spec index 96.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_COMPRESSOR, SIG_MBS_PAAHU_CONTR_INLET_FAN
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_HIGH_LOAD, SIG_MBS_PAAHU_CONTR_EXHOUST_FAN
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_DEFROST, SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_FREEZE, SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP, SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL, SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC, SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH, SIG_MBS_PAAHU_CONTR_DA1
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_OU_3WAY, SIG_MBS_PAAHU_CONTR_DA2
            );
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP, SIG_MBS_PAAHU_CONTR_HF_ONOFF
            );
            // After this call, i is the start plus 107, and each list has gained 107 rows with
            // matching config IDs.
            mExternal.CreatePAAHUObject(
                PAAHUObjectType.DUMMY, i, i++, false, true, true, true, SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ, SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL
            );
        }

        /// <summary>
        /// Adds one fixed Modbus row. Its description is the name plus the bracketed allowed
        /// values, for example "Unit Run (0-Off; 1-On)". The enabled state comes from stored user
        /// choices, and the address is the custom one when available.
        /// </summary>
        private void CreatePAMBSObject(int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The lookup uses -1 for the unit, outdoor unit and port indexes, the same values
            // StoreUserAddress writes. A flag stored for this spec index therefore uses the same
            // key.
            bool activeState = AddressesStorer.GetActiveFromUnit(true, idxSignal, -1, -1, -1);
            // Config ID and external ID both take idxConfigOffset, which pairs this row with the
            // external row created at the same counter value. The address is -1 when
            // GetAddressFromSignal has no case for the index.
            mInternal.CreateMBSObject(
                idxConfigOffset,
                idxConfigOffset,
                GetSignalName(idxSignal) + GetAllowedValues(idxSignal, true),
                activeState,
                lenBits,
                format,
                GetAddressFromSignal(idxSignal),
                bit,
                readWrite,
                isFixed,
                isVirtual,
                isGeneral,
                conversionID,
                conversionInverted);
        }

        /// <summary>
        /// Display names keyed by spec index. Unknown indexes give "", and both valve position
        /// signals share one name.
        /// </summary>
        private string GetSignalName(int signalSpecIndex)
        {
            switch (signalSpecIndex)
            {
                // STATUS 
                case SIG_MBS_PAAHU_UNIT_UNIT_RUN:
                    return "Unit Run";
                case SIG_MBS_PAAHU_UNIT_RUN_MODE:
                    return "Run Mode";
                case SIG_MBS_PAAHU_UNIT_FANSPEED:
                    return "FanSpeed";
                case SIG_MBS_PAAHU_UNIT_REF_LIQ_TEMP:
                    return "Refrigerant Liquid Temperature";
                case SIG_MBS_PAAHU_UNIT_HEAT_EXCH_TEMP:
                    return "Heat Exchanger Mid sensor Temperature";
                case SIG_MBS_PAAHU_UNIT_REF_GAS_TEMP:
                    return "Refrigerant Gas Temperature";
                case SIG_MBS_PAAHU_UNIT_AIR_BLOW_TEMP:
                    return "Air Blow Temperature";
                case SIG_MBS_PAAHU_UNIT_AIR_ROOM_TEMP:
                    return "Air Room Temperature";
                case SIG_MBS_PAAHU_UNIT_AIR_DELTA_BLOW:
                    return "Air Delta blow";
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS:
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R:
                    return "Mechanical Valve Position(MV)";
                case SIG_MBS_PAAHU_UNIT_COMPRESSOR:
                    return "Compressor 1 DV_INV_1 ON/ OFF";
                case SIG_MBS_PAAHU_UNIT_HIGH_LOAD:
                    return "High Load(Koufuka)";
                case SIG_MBS_PAAHU_UNIT_DEFROST:
                    return "Defrost";
                case SIG_MBS_PAAHU_UNIT_FREEZE:
                    return "Freeze";
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP:
                    return "Solenoid Valve EP";
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL:
                    return "Solenoid Valve Balance";
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC:
                    return "Solenoid Valve Suction";
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH:
                    return "Solenoid Valve Discharge";
                case SIG_MBS_PAAHU_UNIT_OU_3WAY:
                    return "Outdoor Unit 3 - Way";
                case SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP:
                    return "Outdoor ambient temperature";
                case SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ:
                    return "DN_INV1_TargetHz";
                case SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ:
                    return "DN_INV1_CurrentHz";
                case SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP:
                    return "Compressor 1 Discharge Temperature";
                case SIG_MBS_PAAHU_UNIT_4WAY_VALVE:
                    return "4 - Way valve";
                case SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS:
                    return "2 - Way Valve Bypass (SAVE)";
                case SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS:
                    return "Expansion Valve steps (MOV1)";
                case SIG_MBS_PAAHU_UNIT_FAN_STEPS:
                    return "FAN steps (FAN)";
                case SIG_MBS_PAAHU_UNIT_DEFROST_TEMP:
                    return "Defrost Temperture Thermistor";
                // Error signal and error code have names even though no row is created for them;
                // only a lookup with one of those indexes reaches these cases.
                case SIG_MBS_PAAHU_UNIT_ERRORSIGNAL:
                    return "Error Signal";
                case SIG_MBS_PAAHU_UNIT_ERRORCODE:
                    return "Error Code";
                // CONFIGURATION
                case SIG_MBS_PAAHU_CONF_TYPE:
                    return "Type";
                case SIG_MBS_PAAHU_CONF_FORMAT:
                    return "Format";
                case SIG_MBS_PAAHU_CONF_CAPACITY:
                    return "Capacity";
                case SIG_MBS_PAAHU_CONF_INDOOR_ADDR:
                    return "Indoor Address";
                case SIG_MBS_PAAHU_CONF_SYS_ADDR:
                    return "System Address";
                case SIG_MBS_PAAHU_CONF_CENTRAL_ADDR:
                    return "Central Address";
                case SIG_MBS_PAAHU_CONF_BLOWTEMPCONTROL:
                    return "Blow-Out Temperature Control";
                case SIG_MBS_PAAHU_CONF_RAPPRESENT:
                    return "RAP Valve Present";
                // CONTROL
                case SIG_MBS_PAAHU_CONTR_AIR_INLET:
                    return "Air Inlet[Processed Fresh Air room inlet]";
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET:
                    return "Air outlet[Exhoust Air room outlet]";
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET2:
                    return "Air outlet[Exhoust Air heat recovery outlet]";
                case SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY:
                    return "CO2 Sensor air Quality S1";
                case SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR:
                    return "Humidity Sensor S2";
                case SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF:
                    return "Air Filter differential switch";
                case SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF:
                    return "Fresh Air Fan differential switch";
                case SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF:
                    return "Exhoust Air differential switch";
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR1:
                    return "External Error 1 e.g.FAN 1 / 2";
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR2:
                    return "External Error 2 e.g.External Heater,..";
                case SIG_MBS_PAAHU_CONTR_INLET_FAN:
                    return "Inlet Fan 0 - 10V; 4 - 20 mA";
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN:
                    return "Exhoust Fan 0 - 10V; 4 - 20mA";
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY:
                    return "Heat Recovery 0 - 10V; 4 - 20mA REC";
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL:
                    return "External Heater/ Cooler 0 - 10V; 4 - 20mA e.g.water valve";
                case SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF:
                    return "Inlet Fan ON / OFF";
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF:
                    return "Exhoust Fan ON / OFF";
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC:
                    return "Heat recovery REC";
                case SIG_MBS_PAAHU_CONTR_DA1:
                    return "Damper(Fresh Air / Exhoust Air) DA1";
                case SIG_MBS_PAAHU_CONTR_DA2:
                    return "Damper(Bypass free cooling) DA2";
                case SIG_MBS_PAAHU_CONTR_HF_ONOFF:
                    return "Humidifier ON / OFF HF";
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL:
                    return "External Heater / Cooler(release)";
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT:
                    return "Heartbeat";
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT_TOUT:
                    return "Heartbeat Timeout";
                // DIAGNOSTIC
                case SIG_MBS_PAAHU_UNIT_IDUPR:
                    return "Prior Indoor Unit";
                case SIG_MBS_PAAHU_UNIT_GRSET:
                    return "Main/Sub Indoor Unit";
                case SIG_MBS_PAAHU_UNIT_GROUP_SETTING:
                    return "Group Setting";
                case SIG_MBS_PAAHU_UNIT_RCPROBPOS:
                    return "Room Temperature";
                case SIG_MBS_PAAHU_UNIT_RCPROBECON:
                    return "RC Thermo";
                case SIG_MBS_PAAHU_UNIT_ODUEEVCON:
                    return "Ban to extract position prohibition of positioning (EEV)";
                case SIG_MBS_PAAHU_UNIT_EXCTINPUT:
                    return "O2Alarm";
                case SIG_MBS_PAAHU_UNIT_EXTINP:
                    return "External Input";
                case SIG_MBS_PAAHU_UNIT_FANSPCURA:
                    return "FM Current fan speed";
                case SIG_MBS_PAAHU_UNIT_FAN5STEPCUR:
                    return "Current Fan Speed of 5 Steps Making current fan speed 5 levels step";
                case SIG_MBS_PAAHU_UNIT_FAN5STEPSET:
                    return "Set Fan Speed of 5 Steps Making set fan speed 5 levels step";
                case SIG_MBS_PAAHU_UNIT_THERMOST:
                    return "Thermostat Actual Status";
                case SIG_MBS_PAAHU_UNIT_THERMOTIME:
                    return "Thermostat Forced ON Time";
                case SIG_MBS_PAAHU_UNIT_DEMAND:
                    return "Demand";
                case SIG_MBS_PAAHU_UNIT_STBY:
                    return "Stand by Operation";
                case SIG_MBS_PAAHU_UNIT_INSPECT:
                    return "RC inspection";
                case SIG_MBS_PAAHU_UNIT_OILALARM:
                    return "Oil alarm";
                case SIG_MBS_PAAHU_UNIT_IDUALARM:
                    return "Indoor Unit Alarm Code";
                case SIG_MBS_PAAHU_UNIT_ODUALARM:
                    return "Outdoor Unit Alarm Code";
                case SIG_MBS_PAAHU_UNIT_SUC:
                    return "DSBE Differantial SuctionTemp (Suction unit control)";
                case SIG_MBS_PAAHU_UNIT_THERMOFO1:
                    return "Force ON";
                case SIG_MBS_PAAHU_UNIT_THERMOFO0:
                    return "Force OFF";
                case SIG_MBS_PAAHU_UNIT_FORCETESTR:
                    return "Force test run";
                case SIG_MBS_PAAHU_UNIT_TESTRUN:
                    return "Test run mode is activ when b3 is = 1";
                case SIG_MBS_PAAHU_UNIT_UNDOPER:
                    return "Under operating; In Operation";
                case SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE:
                    return "Operation Mode Settable Auto Mode";
                case SIG_MBS_PAAHU_UNIT_REEXTPOSPROH:
                    return "Request to extract position Positioning prohibited";
                case SIG_MBS_PAAHU_UNIT_IDUFAN:
                    return "IDU FAN";
                case SIG_MBS_PAAHU_UNIT_EXTINPUT:
                    return "External input";
                case SIG_MBS_PAAHU_UNIT_FLAPPOSITION:
                    return "Force flap; Forced Flap Position";
                case SIG_MBS_PAAHU_UNIT_MODECOM:
                    return "Cooling/ Heating mode";
                case SIG_MBS_PAAHU_UNIT_MODEAUTOCOM:
                    return "Mode available Auto Mode Validity";
                case SIG_MBS_PAAHU_UNIT_MODEFIX:
                    return "Operation mode fixed";
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE1:
                    return "Force fan speed 1";
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE2:
                    return "Force fan speed 2";
                case SIG_MBS_PAAHU_UNIT_THERMO:
                    return "Thermo";
                case SIG_MBS_PAAHU_UNIT_IDUOFF:
                    return "Force OFF Indoor Unit Forced Stop";
                case SIG_MBS_PAAHU_UNIT_BANFAN:
                    return "Ban to stop FM Stop Prohibition of Indoor Unit Fan Motor";
                case SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO:
                    return "Demand Limit Ratio";
                case SIG_MBS_PAAHU_UNIT_ODUCAPAI:
                    return "Outdoor unit capacity";
                case SIG_MBS_PAAHU_UNIT_ODUMODEL:
                    return "Model";
                case SIG_MBS_PAAHU_UNIT_ODUTYPE:
                    // ODUTYPE and CONF_TYPE both display as "Type". Their allowed-value suffixes
                    // differ, so the two grid descriptions still differ.
                    return "Type";
                case SIG_MBS_PAAHU_UNIT_EEV_OPERABLE:
                    return "Electronic expansion valve operable";
                case SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE:
                    return "Blow-out temperature";
                case SIG_MBS_PAAHU_UNIT_RAP_VALVE:
                    return "With gas pipe valve (RAP valve)";
                case SIG_MBS_PAAHU_UNIT_ROMTYPE:
                    return "Rom type";
                case SIG_MBS_PAAHU_UNIT_ENERGYSAV:
                    return "Energy saving Yes";
                case SIG_MBS_PAAHU_UNIT_R32R410A:
                    return "R32 - R410A Can be shared";
                case SIG_MBS_PAAHU_UNIT_EEVCONT:
                    // This name is the same as the one for EEV_OPERABLE. The allowed-value suffix
                    // tells the two rows apart in the grid.
                    return "Electronic expansion valve operable";
                case SIG_MBS_PAAHU_UNIT_LOWCAPIDU:
                    return "1.5kW Correspon-dence";
                case SIG_MBS_PAAHU_UNIT_DISP:
                    return "DS (DISP)";
            }
            // Any index without a case gets "". The row description is then only the bracketed
            // allowed values, or empty if those are empty too.
            return "";
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The external row is looked up by list position and then by its SignalSpecIndex.
            // Bracket is false, so the tooltip is the bare text, for example "0-Off; 1-On" for
            // Unit Run.
            PAAHUObject currentPA_ABCObject = mExternal.PaAhuObjects[objIndex];
            return GetAllowedValues(currentPA_ABCObject.SignalSpecIndex, false);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Modbus rows have no tooltip; this always returns "".
            return "";
        }

        /// <summary>
        /// Allowed-value text keyed by spec index. Unknown or empty entries return "". With bracket
        /// set, non-empty text is wrapped as " (text)" for appending to a name.
        /// </summary>
        private string GetAllowedValues(int signalSpecIndex, bool bracket)
        {
            string allowedValue;
            switch (signalSpecIndex)
            {
                // Status
                case SIG_MBS_PAAHU_UNIT_UNIT_RUN:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_UNIT_RUN_MODE:
                    allowedValue = "1-Heat; 2-Cool; 3-Fan";
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEED:
                    allowedValue = "3-HH; 4-H; 5-L; 6-LL";
                    break;
                case SIG_MBS_PAAHU_UNIT_REF_LIQ_TEMP:
                    allowedValue = "-35°C to +92.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_HEAT_EXCH_TEMP:
                    allowedValue = "-35°C to +92.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_REF_GAS_TEMP:
                    allowedValue = "-35°C to +92.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_BLOW_TEMP:
                    allowedValue = "-35°C to +92.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_ROOM_TEMP:
                    allowedValue = "-35°C to +92.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_DELTA_BLOW:
                    allowedValue = "-3.5°C to +11.5°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS:
                    allowedValue = "0 to 480";
                    break;
                case SIG_MBS_PAAHU_UNIT_COMPRESSOR:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_UNIT_HIGH_LOAD:
                    allowedValue = "0-No; 1-Yes";
                    break;
                case SIG_MBS_PAAHU_UNIT_DEFROST:
                    allowedValue = "0-No; 1-Yes";
                    break;
                case SIG_MBS_PAAHU_UNIT_FREEZE:
                    allowedValue = "0-No; 1-Yes";
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP:
                    allowedValue = "0-Off (Close); 1-On (Open)";
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL:
                    allowedValue = "0-Off (Close); 1-On (Open)";
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC:
                    allowedValue = "0-Off (Close); 1-On (Open)";
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH:
                    allowedValue = "0-Off (Close); 1-On (Open)";
                    break;
                case SIG_MBS_PAAHU_UNIT_OU_3WAY:
                    allowedValue = "0-2WAY; 1-3WAY";
                    break;
                case SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP:
                    allowedValue = "-46°C to +130°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ:
                    allowedValue = "0 to 110Hz";
                    break;
                case SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ:
                    allowedValue = "0 to 110Hz";
                    break;
                case SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP:
                    allowedValue = "-46°C to +130°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_4WAY_VALVE:
                    allowedValue = "0-Off (Cool); 1-On (Heat)";
                    break;
                case SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS:
                    allowedValue = "0-Off (Close); 1-On (Open)";
                    break;
                case SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS:
                    allowedValue = "0 to 480";
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN_STEPS:
                    allowedValue = "0-Off; 1-W0 .. 16-WF";
                    break;
                case SIG_MBS_PAAHU_UNIT_DEFROST_TEMP:
                    allowedValue = "-46°C to +130°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_ERRORSIGNAL:
                    // Entries with empty text give no bracket, so they add nothing to a row
                    // description.
                    allowedValue = "";
                    break;
                case SIG_MBS_PAAHU_UNIT_ERRORCODE:
                    allowedValue = "";
                    break;
                // Diagnostics
                case SIG_MBS_PAAHU_UNIT_IDUPR:
                    allowedValue = "0-Ordianry; 1-Prior";
                    break;
                case SIG_MBS_PAAHU_UNIT_GRSET:
                    allowedValue = "0-Sub Unit; 1-Main Unit";
                    break;
                case SIG_MBS_PAAHU_UNIT_GROUP_SETTING:
                    allowedValue = "0-Individual; 1-Master; 2-Slave units";
                    break;
                case SIG_MBS_PAAHU_UNIT_RCPROBPOS:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_RCPROBECON:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUEEVCON:
                    allowedValue = "0-Control by IDU; 1-NO Control by IDU";
                    break;
                case SIG_MBS_PAAHU_UNIT_EXCTINPUT:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_EXTINP:
                    allowedValue = "0-NO External Input; 1-Have External Input";
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPCURA:
                    allowedValue = "1-Stop; 2-Auto; 3-HH; 4-H; 5-L; 6-LL";
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN5STEPCUR:
                    allowedValue = "0-Same as wind speed setting, 1-Halfway up or down from wind speed setting";
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN5STEPSET:
                    allowedValue = "0-Same as wind speed setting, 1-Halfway up or down from wind speed setting";
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOST:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOTIME:
                    allowedValue = "0-5min;  1-4min";
                    break;
                case SIG_MBS_PAAHU_UNIT_DEMAND:
                    allowedValue = "0-Thermostate is not forced OFF for Demand; 1-Thermostate is forced OFF for Demand";
                    break;
                case SIG_MBS_PAAHU_UNIT_STBY:
                    allowedValue = "0-OFF (Not in Operation Standby); 1-ON (In Operation Standby)";
                    break;
                case SIG_MBS_PAAHU_UNIT_INSPECT:
                    allowedValue = "0-OFF (NO inspection); 1-ON (inspection)";
                    break;
                case SIG_MBS_PAAHU_UNIT_OILALARM:
                    allowedValue = "0-OFF (No inspaction); 1-ON (Inspection)";
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUALARM:
                    allowedValue = "0 to 255";
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUALARM:
                    allowedValue = "0 to 255";
                    break;
                case SIG_MBS_PAAHU_UNIT_SUC:
                    allowedValue = "-3.5°C to +12°C";
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOFO1:
                    allowedValue = "0-OFF (Normal); 1 = ON (Forced ON)";
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOFO0:
                    allowedValue = "0-OFF (Normal); 1 = ON (Forced OFF)";
                    break;
                case SIG_MBS_PAAHU_UNIT_FORCETESTR:
                    allowedValue = "0-OFF (No test run); 1-ON (Test run is active) Forced Test Run";
                    break;
                case SIG_MBS_PAAHU_UNIT_TESTRUN:
                    allowedValue = "0-OFF (Cooling Mode); 1-ON (Heating Mode)";
                    break;
                case SIG_MBS_PAAHU_UNIT_UNDOPER:
                    allowedValue = "0-OFF (Not in Operation); 1-ON (In Operation)";
                    break;
                case SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE:
                    allowedValue = "0-OFF (Auto is NOT possible); 1-ON (Auto is possible)";
                    break;
                case SIG_MBS_PAAHU_UNIT_REEXTPOSPROH:
                    allowedValue = "0-OFF (NO Control by IDU); 1-ON Control by IDU";
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUFAN:
                    allowedValue = "0-OFF (Forced Fan Speed is Valid); 1-ON (Forced Fan Speed is NOT Valid)";
                    break;
                case SIG_MBS_PAAHU_UNIT_EXTINPUT:
                    allowedValue = "0-OFF (NO External Input); 1-ON (Have External Input) Send 1 when fixing operation mode by ODU external input";
                    break;
                case SIG_MBS_PAAHU_UNIT_FLAPPOSITION:
                    allowedValue = "1-Swing; 2-F1; 3-F2; 4-F3; 5-F4; 6-F5 (Position); 7-Stop";
                    break;
                case SIG_MBS_PAAHU_UNIT_MODECOM:
                    allowedValue = "0-OFF (Cooling); 1-ON (Heating)";
                    break;
                case SIG_MBS_PAAHU_UNIT_MODEAUTOCOM:
                    allowedValue = "0-OFF (Auto Mode Invalid); 1-ON (Auto Mode Valid)";
                    break;
                case SIG_MBS_PAAHU_UNIT_MODEFIX:
                    allowedValue = "0-OFF (No fixed mode); 1-ON (Cooling with drying prohibited); 2-(Heating prohibited) 3-(Only fan control is OK)";
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE1:
                    allowedValue = "0-Not fixed, 1-IDU fan stop, 2-Not use, 7-Not use, 3-HH Level, 4-H Level, 5-L level, 6-LL level";
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE2:
                    allowedValue = "When Force fan speed 1 is 3, 4, 5 or 6, adds an offset to ODU fanSpeed: 0-0, 1–3, 2–2, 3–1, 4-0, 5-+1, 6-+2, 7-+3";
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMO:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUOFF:
                    allowedValue = "0-OFF (Indoor Unit is NOT Forced Stop); 1-ON (Indoor Unit is Forced Stop)";
                    break;
                case SIG_MBS_PAAHU_UNIT_BANFAN:
                    allowedValue = "0-OFF (NOT Prohibited); 1-ON (Prohibited) Set the value to 1 when stopping the indoor fan motor is prohibited.";
                    break;
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R:
                    allowedValue = "0 to 480, 65535 means invalid";
                    break;
                case SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO:
                    allowedValue = "0 to 200, 255 means no limit";
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUCAPAI:
                    allowedValue = "0-Undecided; 1-22.4kW; 2-28.0kW; 3-35.5kW; 4-45.0kW; 5-50.0kW; 6-56.0kW; 80-8kW";
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUMODEL:
                    allowedValue = "1-PACi; 2-Perform multi control; 3-Multi-control (used in individual twins); 4-GHP; 5-Control absorption mulch; 7-Almighty";
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUTYPE:
                    allowedValue = "0-R410A VRF; 2-R410A PACi; 4-R32 VRF; 6-R32 PACi; 8-R32 R410A VRF";
                    break;
                case SIG_MBS_PAAHU_UNIT_EEV_OPERABLE:
                    allowedValue = "0-Not operable; 1-Is operable";
                    break;
                case SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE:
                    allowedValue = "0-OFF; 1-ON";
                    break;
                case SIG_MBS_PAAHU_UNIT_RAP_VALVE:
                    allowedValue = "0-Without RAP valve; 1-RAP valve is installed";
                    break;
                case SIG_MBS_PAAHU_UNIT_ROMTYPE:
                    allowedValue = "0-U-shaped room; 1-A type room; 2-B type room (3 for E type and later)";
                    break;
                case SIG_MBS_PAAHU_UNIT_ENERGYSAV:
                    allowedValue = "0-Not with energy saving; 1-With energy saving";
                    break;
                case SIG_MBS_PAAHU_UNIT_R32R410A:
                    allowedValue = "0-Can not be shared; 1-It can be shared";
                    break;
                case SIG_MBS_PAAHU_UNIT_EEVCONT:
                    allowedValue = "0-Is operable by ODU; 1-Is not operable by ODU";
                    break;
                case SIG_MBS_PAAHU_UNIT_LOWCAPIDU:
                    allowedValue = "0-Not correspondece; 1-1,5 kW can be connected";
                    break;
                case SIG_MBS_PAAHU_UNIT_DISP:
                    allowedValue = "0-Normal; 1-DISP";
                    break;
                // CONFIGURATION
                case SIG_MBS_PAAHU_CONF_TYPE:
                    allowedValue = "0=R410A VRF; 1=not used; 2=R410A PACi; 3=not used; 4=R32 VRF; 5=not used; 6=32 PACi; 8=32 R410A VRF";
                    break;
                case SIG_MBS_PAAHU_CONF_FORMAT:
                    allowedValue = "0-34 (31 (ATW)   33 (AHU))";
                    break;
                case SIG_MBS_PAAHU_CONF_CAPACITY:
                    allowedValue = "0-Invalid; 1-2.2kW; 2-2.5kW; 3-2.8kW; 4-3.2kW; 5-3.6kW; 6-4.0kW; 7-4.5kW; 8-5.0kW; 9-5.6kW; 10-6.3kW; 11-7.1kW; 12-8.0kW; 13-9.0kW; 14-10.0kW; 15-11.2kW; 16-12.5kW; 17-14.0kW; 18-16.0kW; 19-18.0kW; 20-20.0kW; 21-22.4kW; 22-25.0kW; 23-28.0kW; 24-34.0kW; 25-35.5kW; 26-45.0kW; 27-50kW; 28-56Kw; 29-60kW; 30-63kW; 31-67kW; 32-71kW; 33-80kW; 34-84kW; 35-84kW; 36-1.0kW; 37-1.2kW; 38-1.5kW";
                    break;
                case SIG_MBS_PAAHU_CONF_INDOOR_ADDR:
                    allowedValue = "EEPROM @0x4D (1 .. 64; 99 not set)";
                    break;
                case SIG_MBS_PAAHU_CONF_SYS_ADDR:
                    allowedValue = "EEPROM @0x4C (1 .. 30; 31Local adppter; 99 not set)";
                    break;
                case SIG_MBS_PAAHU_CONF_CENTRAL_ADDR:
                    allowedValue = "EEPROM @0x51 (1 .. 64; 99 not set)";
                    break;
                case SIG_MBS_PAAHU_CONF_BLOWTEMPCONTROL:
                    allowedValue = "";
                    break;
                case SIG_MBS_PAAHU_CONF_RAPPRESENT:
                    allowedValue = "";
                    break;
                // CONTROL
                case SIG_MBS_PAAHU_CONTR_AIR_INLET:
                    allowedValue = "-35°C to +92°C";
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET:
                    allowedValue = "-35°C to +92°C";
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET2:
                    allowedValue = "-35°C to +92°C";
                    break;
                case SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY:
                    allowedValue = "ppm 0 - 999999";
                    break;
                case SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR:
                    allowedValue = "rh% 0-100";
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF:
                    allowedValue = "0-Open; 1-Close";
                    break;
                case SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF:
                    allowedValue = "0-Error; 1-Okay";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF:
                    allowedValue = "0-Error; 1-Okay";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR1:
                    allowedValue = "0-Error; 1-Okay";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR2:
                    allowedValue = "0-Error; 1-Okay";
                    break;
                case SIG_MBS_PAAHU_CONTR_INLET_FAN:
                    allowedValue = "0-10V; 4-20 mA";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN:
                    allowedValue = "0-10V; 4-20 mA";
                    break;
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY:
                    allowedValue = "0-10V; 4-20 mA";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL:
                    allowedValue = "0-10V; 4-20 mA";
                    break;
                case SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_CONTR_DA1:
                    allowedValue = "0-Open; 1-Close";
                    break;
                case SIG_MBS_PAAHU_CONTR_DA2:
                    allowedValue = "0-Open; 1-Close";
                    break;
                case SIG_MBS_PAAHU_CONTR_HF_ONOFF:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL:
                    allowedValue = "0-Off; 1-On";
                    break;
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT:
                    allowedValue = "";
                    break;
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT_TOUT:
                    allowedValue = "";
                    break;
                default:
                    // Returns early and skips the bracket step; the result is the same empty
                    // string as for an empty entry.
                    return  "";
            }
            // & is evaluated on two bools here, so both sides are checked. The result is the same
            // as with &&.
            if ((allowedValue != "") & bracket)
            {
                // For example, "0-Off; 1-On" becomes " (0-Off; 1-On)", whose leading space
                // separates it from the name.
                allowedValue = " (" + allowedValue + ")";
            }

            return allowedValue;
        }

        /// <summary>
        /// In CUSTOM mode, a stored address wins. Otherwise the default table below is used, and
        /// unknown spec indexes return -1.
        /// </summary>
        private int GetAddressFromSignal(int signalSpecIndex = 0)
        {
            // The store is checked first, so a CUSTOM project with no stored entry for this index
            // still falls through to the default table below. In FIXED mode the store is never
            // consulted.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, -1, -1, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, -1, -1, -1, true));
            }

            int originalAddress;

            switch (signalSpecIndex)
            {
                case SIG_MBS_PAAHU_UNIT_UNIT_RUN:
                    // The defaults are given through other signals' constants. For example, this
                    // one is SIG_MBS_PAAHU_UNIT_FANSPEFORCE2, which is 62, so Unit Run defaults to
                    // address 62.
                    originalAddress = SIG_MBS_PAAHU_UNIT_FANSPEFORCE2;
                    break;
                case SIG_MBS_PAAHU_UNIT_RUN_MODE:
                    // IDUOFF is 64, so Run Mode defaults to address 64.
                    originalAddress = SIG_MBS_PAAHU_UNIT_IDUOFF;
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEED:
                    // MEC_VALVE_POS_R is 66, so Fan Speed defaults to address 66.
                    originalAddress = SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R;
                    break;
                // 0x3E8
                case SIG_MBS_PAAHU_UNIT_REF_LIQ_TEMP:
                    originalAddress = 1000;
                    break;
                case SIG_MBS_PAAHU_UNIT_HEAT_EXCH_TEMP:
                    originalAddress = 1001;
                    break;
                case SIG_MBS_PAAHU_UNIT_REF_GAS_TEMP:
                    originalAddress = 1002;
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_BLOW_TEMP:
                    originalAddress = 1003;
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_ROOM_TEMP:
                    originalAddress = 1004;
                    break;
                case SIG_MBS_PAAHU_UNIT_AIR_DELTA_BLOW:
                    originalAddress = 1005;
                    break;
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS:
                    originalAddress = 1008;
                    break;
                // 0x7D0
                case SIG_MBS_PAAHU_UNIT_COMPRESSOR:
                    originalAddress = 2000;
                    break;
                case SIG_MBS_PAAHU_UNIT_HIGH_LOAD:
                    originalAddress = 3002;
                    break;
                case SIG_MBS_PAAHU_UNIT_DEFROST:
                    // This is SIG_MBS_PAAHU_UNIT_REEXTPOSPROH, which is 54.
                    originalAddress = SIG_MBS_PAAHU_UNIT_REEXTPOSPROH;
                    break;
                case SIG_MBS_PAAHU_UNIT_FREEZE:
                    originalAddress = 3001;
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_EP:
                    originalAddress = 3012;
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_BAL:
                    originalAddress = 3013;
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_SUC:
                    originalAddress = 3014;
                    break;
                case SIG_MBS_PAAHU_UNIT_SOLE_VALVE_DISCH:
                    originalAddress = 3015;
                    break;
                case SIG_MBS_PAAHU_UNIT_OU_3WAY:
                    // This is SIG_MBS_PAAHU_UNIT_DEFROST_TEMP, which is 27.
                    originalAddress = SIG_MBS_PAAHU_UNIT_DEFROST_TEMP;
                    break;
                case SIG_MBS_PAAHU_UNIT_OUT_AMB_TEMP:
                    originalAddress = 2034;
                    break;
                case SIG_MBS_PAAHU_UNIT_DN_INV1_TARG_HZ:
                    originalAddress = 2002;
                    break;
                case SIG_MBS_PAAHU_UNIT_DN_INV1_CURR_HZ:
                    originalAddress = 2003;
                    break;
                case SIG_MBS_PAAHU_UNIT_COMPR_DISCH_TEMP:
                    originalAddress = 2015;
                    break;
                case SIG_MBS_PAAHU_UNIT_4WAY_VALVE:
                    originalAddress = 2048;
                    break;
                case SIG_MBS_PAAHU_UNIT_2WAY_VALVE_BYPAS:
                    originalAddress = 2069;
                    break;
                case SIG_MBS_PAAHU_UNIT_EXP_VALVE_STEPS:
                    originalAddress = 2086;
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN_STEPS:
                    originalAddress = 2098;
                    break;
                case SIG_MBS_PAAHU_UNIT_DEFROST_TEMP:
                    originalAddress = 2025;
                    break;
                case SIG_MBS_PAAHU_UNIT_ERRORSIGNAL:
                    // Spec indexes without a real register map to their own number, for example
                    // 99991.
                    originalAddress = SIG_MBS_PAAHU_UNIT_ERRORSIGNAL;
                    break;
                case SIG_MBS_PAAHU_UNIT_ERRORCODE:
                    originalAddress = SIG_MBS_PAAHU_UNIT_ERRORCODE;
                    break;
                // Diagnostic
                case SIG_MBS_PAAHU_UNIT_IDUPR:
                    // This is SIG_MBS_PAAHU_UNIT_RCPROBECON, which is 32.
                    originalAddress = SIG_MBS_PAAHU_UNIT_RCPROBECON;
                    break;
                case SIG_MBS_PAAHU_UNIT_GRSET:
                    // ODUEEVCON is 33, so this signal defaults to address 33.
                    originalAddress = SIG_MBS_PAAHU_UNIT_ODUEEVCON;
                    break;
                case SIG_MBS_PAAHU_UNIT_GROUP_SETTING:
                    // EXCTINPUT is 34, so Group Setting defaults to address 34.
                    originalAddress = SIG_MBS_PAAHU_UNIT_EXCTINPUT;
                    break;
                case SIG_MBS_PAAHU_UNIT_RCPROBPOS:
                    originalAddress = 44;
                    break;
                case SIG_MBS_PAAHU_UNIT_RCPROBECON:
                    originalAddress = 45;
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUEEVCON:
                    originalAddress = 51;
                    break;
                case SIG_MBS_PAAHU_UNIT_EXCTINPUT:
                    originalAddress = 56;
                    break;
                case SIG_MBS_PAAHU_UNIT_EXTINP:
                    originalAddress = 61;
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPCURA:
                    originalAddress = 67;
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN5STEPCUR:
                    originalAddress = 68;
                    break;
                case SIG_MBS_PAAHU_UNIT_FAN5STEPSET:
                    originalAddress = 69;
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOST:
                    originalAddress = 70;
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOTIME:
                    originalAddress = 72;
                    break;
                case SIG_MBS_PAAHU_UNIT_DEMAND:
                    originalAddress = 73;
                    break;
                case SIG_MBS_PAAHU_UNIT_STBY:
                    originalAddress = 74;
                    break;
                case SIG_MBS_PAAHU_UNIT_INSPECT:
                    originalAddress = 75;
                    break;
                case SIG_MBS_PAAHU_UNIT_OILALARM:
                    originalAddress = 76;
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUALARM:
                    originalAddress = 78;
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUALARM:
                    originalAddress = 80;
                    break;
                case SIG_MBS_PAAHU_UNIT_SUC:
                    // SUC takes 1006, inside the 1000 group next to the temperature rows, although
                    // its constant lies in the diagnostic range.
                    originalAddress = 1006;
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOFO1:
                    originalAddress = 2111;
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMOFO0:
                    originalAddress = 2112;
                    break;
                case SIG_MBS_PAAHU_UNIT_FORCETESTR:
                    originalAddress = 2113;
                    break;
                case SIG_MBS_PAAHU_UNIT_TESTRUN:
                    originalAddress = 2114;
                    break;
                case SIG_MBS_PAAHU_UNIT_UNDOPER:
                    originalAddress = 2115;
                    break;
                case SIG_MBS_PAAHU_UNIT_OPMOSETAUTMODE:
                    originalAddress = 3000;
                    break;
                case SIG_MBS_PAAHU_UNIT_REEXTPOSPROH:
                    originalAddress = 3003;
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUFAN:
                    originalAddress = 3004;
                    break;
                case SIG_MBS_PAAHU_UNIT_EXTINPUT:
                    originalAddress = 3005;
                    break;
                case SIG_MBS_PAAHU_UNIT_FLAPPOSITION:
                    originalAddress = 3006;
                    break;
                case SIG_MBS_PAAHU_UNIT_MODECOM:
                    originalAddress = 3007;
                    break;
                case SIG_MBS_PAAHU_UNIT_MODEAUTOCOM:
                    originalAddress = 3008;
                    break;
                case SIG_MBS_PAAHU_UNIT_MODEFIX:
                    originalAddress = 3009;
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE1:
                    originalAddress = 3010;
                    break;
                case SIG_MBS_PAAHU_UNIT_FANSPEFORCE2:
                    originalAddress = 3011;
                    break;
                case SIG_MBS_PAAHU_UNIT_THERMO:
                    originalAddress = 3016;
                    break;
                case SIG_MBS_PAAHU_UNIT_IDUOFF:
                    originalAddress = 3017;
                    break;
                case SIG_MBS_PAAHU_UNIT_BANFAN:
                    originalAddress = 3018;
                    break;
                case SIG_MBS_PAAHU_UNIT_MEC_VALVE_POS_R:
                    // MEC_VALVE_POS_R and DEMAND_LIMIT_RATIO take 1009 and 1010, directly after
                    // MEC_VALVE_POS at 1008.
                    originalAddress = 1009;
                    break;
                case SIG_MBS_PAAHU_UNIT_DEMAND_LIMIT_RATIO:
                    originalAddress = 1010;
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUCAPAI:
                    originalAddress = 14;
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUMODEL:
                    originalAddress = 23;
                    break;
                case SIG_MBS_PAAHU_UNIT_ODUTYPE:
                    originalAddress = 24;
                    break;
                case SIG_MBS_PAAHU_UNIT_EEV_OPERABLE:
                    originalAddress = 38;
                    break;
                case SIG_MBS_PAAHU_UNIT_BLOWOUT_TEMPERATURE:
                    originalAddress = 39;
                    break;
                case SIG_MBS_PAAHU_UNIT_RAP_VALVE:
                    originalAddress = 40;
                    break;
                case SIG_MBS_PAAHU_UNIT_ROMTYPE:
                    originalAddress = 42;
                    break;
                case SIG_MBS_PAAHU_UNIT_ENERGYSAV:
                    originalAddress = 49;
                    break;
                case SIG_MBS_PAAHU_UNIT_R32R410A:
                    originalAddress = 50;
                    break;
                case SIG_MBS_PAAHU_UNIT_EEVCONT:
                    originalAddress = 53;
                    break;
                case SIG_MBS_PAAHU_UNIT_LOWCAPIDU:
                    originalAddress = 55;
                    break;
                case SIG_MBS_PAAHU_UNIT_DISP:
                    originalAddress = 57;
                    break;
                // Configuration
                case SIG_MBS_PAAHU_CONF_TYPE:
                    // Configuration defaults are low register numbers, 2 to 13, unlike the signal
                    // constants 80 to 85 that select them.
                    originalAddress = 8;
                    break;
                case SIG_MBS_PAAHU_CONF_FORMAT:
                    originalAddress = 2;
                    break;
                case SIG_MBS_PAAHU_CONF_CAPACITY:
                    originalAddress = 6;
                    break;
                case SIG_MBS_PAAHU_CONF_INDOOR_ADDR:
                    originalAddress = 10;
                    break;
                case SIG_MBS_PAAHU_CONF_SYS_ADDR:
                    originalAddress = 11;
                    break;
                case SIG_MBS_PAAHU_CONF_CENTRAL_ADDR:
                    originalAddress = 13;
                    break;
                case SIG_MBS_PAAHU_CONF_BLOWTEMPCONTROL:
                    originalAddress = SIG_MBS_PAAHU_CONF_BLOWTEMPCONTROL;
                    break;
                case SIG_MBS_PAAHU_CONF_RAPPRESENT:
                    originalAddress = SIG_MBS_PAAHU_CONF_RAPPRESENT;
                    break;
                    // Control
                case SIG_MBS_PAAHU_CONTR_AIR_INLET:
                    // Control defaults start at 5001. The numbers 5006, 5012 and 5017 are not
                    // assigned to any signal in this table.
                    originalAddress = 5001;
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET:
                    originalAddress = 5002;
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_OUTLET2:
                    originalAddress = 5003;
                    break;
                case SIG_MBS_PAAHU_CONTR_CO2_SENSOR_QUALITY:
                    originalAddress = 5004;
                    break;
                case SIG_MBS_PAAHU_CONTR_HUMIDITY_SENSOR:
                    originalAddress = 5005;
                    break;
                case SIG_MBS_PAAHU_CONTR_AIR_FILTER_DIFF:
                    originalAddress = 5007;
                    break;
                case SIG_MBS_PAAHU_CONTR_FRESH_AIR_FAN_DIFF:
                    originalAddress = 5008;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_AIR_DIFF:
                    originalAddress = 5009;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR1:
                    originalAddress = 5010;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_ERROR2:
                    originalAddress = 5011;
                    break;
                case SIG_MBS_PAAHU_CONTR_INLET_FAN:
                    originalAddress = 5013;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN:
                    originalAddress = 5014;
                    break;
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY:
                    originalAddress = 5015;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COOL:
                    originalAddress = 5016;
                    break;
                case SIG_MBS_PAAHU_CONTR_INLET_FAN_ONOFF:
                    originalAddress = 5018;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXHOUST_FAN_ONOFF:
                    originalAddress = 5019;
                    break;
                case SIG_MBS_PAAHU_CONTR_HEAT_RECOVERY_REC:
                    originalAddress = 5020;
                    break;
                case SIG_MBS_PAAHU_CONTR_DA1:
                    originalAddress = 5021;
                    break;
                case SIG_MBS_PAAHU_CONTR_DA2:
                    originalAddress = 5022;
                    break;
                case SIG_MBS_PAAHU_CONTR_HF_ONOFF:
                    originalAddress = 5023;
                    break;
                case SIG_MBS_PAAHU_CONTR_EXT_HEAT_COL_REL:
                    originalAddress = 5024;
                    break;
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT:
                    originalAddress = SIG_MBS_PAAHU_CONTR_HEARTBEAT;
                    break;
                case SIG_MBS_PAAHU_CONTR_HEARTBEAT_TOUT:
                    originalAddress = SIG_MBS_PAAHU_CONTR_HEARTBEAT_TOUT;
                    break;
                default:
                    // Every spec index that CreateSignalsWithParams creates has a case above, so
                    // -1 is returned only for other indexes.
                    return -1;
            }

            return originalAddress;
        }

        /// <summary>
        /// Number of config slots reserved before the fixed signals are created. It is given as
        /// SIG_MBS_PAAHU_CONTR_EXT_ERROR2, which is 95.
        /// </summary>
        private int GetSignalsToAdd()
        {
            return SIG_MBS_PAAHU_CONTR_EXT_ERROR2;
        }

        /// <summary>
        /// Args[0] says whether the unit change needs the signal list rebuilt. The unit is always
        /// copied and a save flagged, but the rebuild is done only when requested.
        /// </summary>
        private void UnitModifiedCallback(object sender, MyEventArgs args)
        {
            PAAHUUnit _mPaAhuUnit = (PAAHUUnit)sender;
            // Args[0] must hold a boxed bool; any other value makes the cast throw.
            bool recreateSignals = (bool)args.Args[0];

            // Stored before the rebuild below, because InitializeAndRestore builds the signals
            // from mExternal.Unit.
            mExternal.Unit = new PAAHUUnit(_mPaAhuUnit);
            // Null-conditional, so the save flag is skipped when no handler is attached.
            UpdateNeedSave?.Invoke(null, new EventArgs());

            if (recreateSignals)
            {
                // UpdateSignals rebuilds the signals while keeping enabled flags, then redraws the
                // grid.
                UpdateSignals(null, new EventArgs());
            }
        }

        public override bool HasGatewayImage { get { return true; } }

        public override bool HasModelSelector { get { return false; } }

        public override bool HasGatewayInformation { get { return false; } }

        /// <summary>
        /// Licenses and order codes are shown, each taken from a one-entry list further down.
        /// </summary>
        public override bool HasSupportedLicenses { get { return true; } }

        public override bool HasSupportedOrderCodes { get { return true; } }

        public override String GetImagePath { get { return null; } }

        /// <summary>
        /// Returns an array holding one empty string, not an empty array.
        /// </summary>
        public override String[] GetInformationGateway { get { return new String[] { "" }; } }

        /// <summary>
        /// This project offers one license and one order code.
        /// </summary>
        public override String[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Only one license is offered, whatever isDualTemplate says.
            return new String[] { "001 - 1 Indoor Unit" };
        }

        public override String[] GetOrderCodes(bool isDualTemplate = false)
        {
            // Only one order code is offered, whatever isDualTemplate says.
            return new String[] { "INMBSPAN001O105" };
        }
    }
}
