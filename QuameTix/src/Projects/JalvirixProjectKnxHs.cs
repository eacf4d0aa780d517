/*
 * Turns the unit list and the KNX options of the forms into a fixed table of signal rows, where
 * each row is a KNX object paired with an HS object, and prepares that table for the XBL file.
 * Form events store the new setting and call RebuildAndRestore. That method snapshots both object
 * lists, rebuilds every block under UpdateSignalsMutex through CreateBlock and CreateKNXHSObject,
 * and then copies the user's addresses and flags back, matching each row by unit and signal.
 * Before a file is written, PreXBLActions copies the enabled rows, builds conversions and status
 * link tables, and points each KNX copy at its HS partner. InitializeConversions has to fill the
 * operation and remapping lists before objects use their indexes. AddressesStorer is shared by the
 * grid edits and the rebuilds, so addresses the user typed survive any regeneration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project that pairs the KNX HVAC internal protocol with the Hisense/Hitachi external protocol
    /// (HS_AC_KNX / HI_AC_KNX) on the KTS platform. mInternal.KnxObjects and mExternal.HsObjects
    /// are parallel lists: position i in one describes the same signal as position i in the other,
    /// and each object's ConfigID equals its position. The list is built in blocks: the signals
    /// for all units first, then one block per outdoor unit in use, then one block per enabled
    /// indoor unit. The KNX options of the internal form (operating mode, fan speed, vane and
    /// temperature sensor objects) decide which objects an indoor unit block has.
    /// The RT_AIR variant of the same pair (JalvirixProjectKnxHs_RT) derives from this class and
    /// switches on the platform-specific parts through the protected members below.
    /// </summary>
    public class JalvirixProjectKnxHs : IntesisProject
    {
        #region CONSTANTS
        // Signals for all units (UnitID and Ouid -1). Only one of the two operating mode objects
        // exists, chosen by the operating mode DPT of the internal form.
        protected const int SIG_KNX_HS_ALL_ONOFF = 0;
        /// <summary>
        /// GetDefaultGAValue gives these objects 0/0/(index + 1). The HVAC mode object therefore
        /// sits at 0/0/2 and the enumerated one at 0/0/3, even though only one of them exists at a
        /// time.
        /// </summary>
        protected const int SIG_KNX_HS_ALL_OPMODE_HVAC = 1;
        protected const int SIG_KNX_HS_ALL_OPMODE_ENUM = 2;
        protected const int SIG_KNX_HS_ALL_FANSPEED = 3;
        protected const int SIG_KNX_HS_ALL_VANEPOS = 4;
        protected const int SIG_KNX_HS_ALL_SETPOINT = 5;

        // Signals of each outdoor unit (Ouid is the outdoor address). In HLINK mode an outdoor
        // unit has all eight; in any other mode only the compressor frequency.
        protected const int SIG_KNX_HS_OU_AIRTEMP = 0;
        protected const int SIG_KNX_HS_OU_TOPTEMP = 1;
        protected const int SIG_KNX_HS_OU_REALFREQ = 2;
        protected const int SIG_KNX_HS_OU_CURRENT = 3;
        protected const int SIG_KNX_HS_OU_VALVEOPEN = 4;
        protected const int SIG_KNX_HS_OU_DISCHPRESS = 5;
        protected const int SIG_KNX_HS_OU_SUCTPRESS = 6;
        /// <summary>
        /// This is the highest outdoor index. GetDefaultGAValue gives each outdoor unit eight
        /// last-level slots, (o % 32) * 8 + index, so index 7 is the last one inside a unit's
        /// range. For example, outdoor unit 1 with index 7 gets 0/1/15, and outdoor unit 2 starts
        /// at 0/1/16.
        /// </summary>
        protected const int SIG_KNX_HS_OU_COMMSTATUS = 7;

        // Signals of each indoor unit. The values are the signal spec indexes kept in the HS
        // objects: they pick name, DPT, allowed values and default group address of the object.
        protected const int SIG_KNX_HS_IU_C_ONOFF = 0;
        /// <summary>
        /// A status object sits at its control index + 1, which is the layout AddPair builds on.
        /// Every control index passed to AddPair here is even.
        /// </summary>
        protected const int SIG_KNX_HS_IU_S_ONOFF = 1;
        protected const int SIG_KNX_HS_IU_C_MODE_HVAC = 2;
        protected const int SIG_KNX_HS_IU_S_MODE_HVAC = 3;
        protected const int SIG_KNX_HS_IU_C_MODE_ENUM = 4;
        protected const int SIG_KNX_HS_IU_S_MODE_ENUM = 5;
        protected const int SIG_KNX_HS_IU_C_MODE_COOLHEAT = 6;
        protected const int SIG_KNX_HS_IU_S_MODE_COOLHEAT = 7;
        /// <summary>
        /// Indexes 8 and 9 are control objects with no status partner, so GetUnitSignals adds them
        /// one by one rather than through AddPair.
        /// </summary>
        protected const int SIG_KNX_HS_IU_C_HEATMODE_ON = 8;
        protected const int SIG_KNX_HS_IU_C_COOLMODE_ON = 9;
        // 1-bit mode objects: control at 10 + 2k, status at 11 + 2k, k in MODE_BITS order.
        protected const int SIG_KNX_HS_IU_C_MODE_BIT = 10;
        /// <summary>
        /// With five mode bits, the last status index is 11 + 2 * 4 = 19, just below the fan speed
        /// enum at 20. GetSignalTexts treats the range [10, 20) as mode bits.
        /// </summary>
        protected const int SIG_KNX_HS_IU_S_MODE_BIT = 11;
        protected const int SIG_KNX_HS_IU_C_FANSPEED_ENUM = 20;
        protected const int SIG_KNX_HS_IU_S_FANSPEED_ENUM = 21;
        protected const int SIG_KNX_HS_IU_C_FANSPEED_SCALE = 22;
        protected const int SIG_KNX_HS_IU_S_FANSPEED_SCALE = 23;
        // 1-bit fan speed objects: control at 24 + 2k, status at 25 + 2k, k = 0 Low, 1 Mid, 2 High.
        protected const int SIG_KNX_HS_IU_C_FANSPEED_BIT = 24;
        /// <summary>
        /// Three fan bits end at 25 + 2 * 2 = 29. The range [24, 30) is what GetSignalTexts reads
        /// as fan speed bits.
        /// </summary>
        protected const int SIG_KNX_HS_IU_S_FANSPEED_BIT = 25;
        protected const int SIG_KNX_HS_IU_C_VANEPOS_ENUM = 30;
        protected const int SIG_KNX_HS_IU_S_VANEPOS_ENUM = 31;
        protected const int SIG_KNX_HS_IU_C_VANEPOS_SCALE = 32;
        protected const int SIG_KNX_HS_IU_S_VANEPOS_SCALE = 33;
        // 1-bit air louver objects: control at 34 + 2k, status at 35 + 2k, k = position 1..7 minus 1.
        protected const int SIG_KNX_HS_IU_C_VANEPOS_BIT = 34;
        /// <summary>
        /// Seven positions end at 35 + 2 * 6 = 47, so the auto pair starts at 48. GetSignalTexts
        /// uses [34, 48) as the air louver bit range.
        /// </summary>
        protected const int SIG_KNX_HS_IU_S_VANEPOS_BIT = 35;
        protected const int SIG_KNX_HS_IU_C_VANEPOS_AUTO = 48;
        protected const int SIG_KNX_HS_IU_S_VANEPOS_AUTO = 49;
        /// <summary>
        /// Indoor default addresses use index + 1 as their last level, so unit 0's setpoint control
        /// defaults to 1/3/51 and its status to 1/3/52.
        /// </summary>
        protected const int SIG_KNX_HS_IU_C_SETPOINT = 50;
        protected const int SIG_KNX_HS_IU_S_SETPOINT = 51;
        protected const int SIG_KNX_HS_IU_C_REFTEMP = 52;
        protected const int SIG_KNX_HS_IU_S_REMOTETEMP = 53;
        protected const int SIG_KNX_HS_IU_S_INLETTEMP = 54;
        protected const int SIG_KNX_HS_IU_S_OUTLETTEMP = 55;
        protected const int SIG_KNX_HS_IU_S_GASPIPE = 56;
        protected const int SIG_KNX_HS_IU_S_LIQUIDPIPE = 57;
        protected const int SIG_KNX_HS_IU_S_ERRORCODE = 58;
        protected const int SIG_KNX_HS_IU_S_FILTERSIGN = 59;
        protected const int SIG_KNX_HS_IU_C_FILTERRESET = 60;
        protected const int SIG_KNX_HS_IU_S_COMMSTATUS = 61;
        /// <summary>
        /// The four allow pairs share one layout: control at an even index, status at the next one.
        /// Their texts describe 0 as allowed and 1 as not allowed.
        /// </summary>
        protected const int SIG_KNX_HS_IU_C_ALLOW_ONOFF = 62;
        protected const int SIG_KNX_HS_IU_S_ALLOW_ONOFF = 63;
        protected const int SIG_KNX_HS_IU_C_ALLOW_MODE = 64;
        protected const int SIG_KNX_HS_IU_S_ALLOW_MODE = 65;
        protected const int SIG_KNX_HS_IU_C_ALLOW_SETPOINT = 66;
        protected const int SIG_KNX_HS_IU_S_ALLOW_SETPOINT = 67;
        protected const int SIG_KNX_HS_IU_C_ALLOW_FAN = 68;
        protected const int SIG_KNX_HS_IU_S_ALLOW_FAN = 69;
        protected const int SIG_KNX_HS_IU_S_TYPE = 70;
        protected const int SIG_KNX_HS_IU_S_ADDRESS = 71;
        protected const int SIG_KNX_HS_IU_S_SYSADDRESS = 72;
        protected const int SIG_KNX_HS_IU_S_DEHUM = 73;
        protected const int SIG_KNX_HS_IU_C_DEHUM_CORRECT = 74;
        protected const int SIG_KNX_HS_IU_S_DEHUM_CORRECT = 75;
        protected const int SIG_KNX_HS_IU_S_COMP_STOPCAUSE = 76;
        protected const int SIG_KNX_HS_IU_S_VALVE_OPEN = 77;
        protected const int SIG_KNX_HS_IU_S_OPCONDITION = 78;
        protected const int SIG_KNX_HS_IU_S_SW_TEMP = 79;
        protected const int SIG_KNX_HS_IU_S_SW_CONFIG = 80;
        // Consumption signals, created only where the consumption function is available (RT_AIR).
        protected const int SIG_KNX_HS_IU_S_CONSUM_TOTAL = 81;
        protected const int SIG_KNX_HS_IU_S_CONSUM_TODAY = 82;
        protected const int SIG_KNX_HS_IU_S_CONSUM_YESTERDAY = 83;
        protected const int SIG_KNX_HS_IU_S_CONSUM_TOTAL_HEAT = 84;
        protected const int SIG_KNX_HS_IU_S_CONSUM_TODAY_HEAT = 85;
        protected const int SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_HEAT = 86;
        protected const int SIG_KNX_HS_IU_S_CONSUM_TOTAL_COOL = 87;
        protected const int SIG_KNX_HS_IU_S_CONSUM_TODAY_COOL = 88;
        protected const int SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_COOL = 89;
        /// <summary>
        /// Number of indoor signal spec indexes; an indoor unit never has more objects than this,
        /// so it sizes the object limit in UpdateProjectLicense.
        /// </summary>
        protected const int COUNT_MAX_IU_SIGNALS = 90;

        /// <summary>
        /// HS operating mode values (HLINK numbering: 0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto) of the
        /// 1-bit mode objects, in the order Auto, Heat, Cool, Fan, Dry.
        /// </summary>
        private static readonly int[] MODE_BITS = { 4, 3, 0, 2, 1 };
        /// <summary>
        /// This array is read in parallel with MODE_BITS: entry k names the 1-bit object whose LUT
        /// sends MODE_BITS[k]. For example, k = 1 is Heat, at specs 12 and 13, and sends HS value
        /// 3.
        /// </summary>
        private static readonly string[] MODE_BIT_NAMES = { "Auto", "Heat", "Cool", "Fan", "Dry" };
        /// <summary>
        /// Entry k names fan bit k and also gives, through CONV_FANSPEED_BIT + k, the HS fan speed
        /// it sends: 0 Low, 1 Mid, 2 High.
        /// </summary>
        private static readonly string[] FAN_BIT_NAMES = { "Low", "Mid", "High" };
        /// <summary>
        /// This is the count of air louver 1-bit pairs and their LUTs. Bit k sends HS value k,
        /// which is position k + 1.
        /// </summary>
        private const int VANE_POSITIONS = 7;

        // Operations built by InitializeConversions. Each LUT operation points at the remapping
        // table with the same index. A control KNX object carries the operation as it is; the HS
        // status object paired with a status KNX object carries it inverted.
        protected const int CONV_MODE_HVAC = 0;
        protected const int CONV_MODE_ENUM = 1;
        protected const int CONV_MODE_COOLHEAT = 2;
        protected const int CONV_MODE_BIT = 3;        // 3..7, one per entry of MODE_BITS
        protected const int CONV_FANSPEED_ENUM = 8;
        protected const int CONV_FANSPEED_SCALE = 9;
        protected const int CONV_FANSPEED_BIT = 10;   // 10..12, Low, Mid, High
        protected const int CONV_VANEPOS_ENUM = 13;
        protected const int CONV_VANEPOS_SCALE = 14;
        protected const int CONV_VANEPOS_BIT = 15;    // 15..21, positions 1..7
        protected const int CONV_VANEPOS_AUTO = 22;
        /// <summary>
        /// The mode objects for all units have their own tables, because the HS numbering of that
        /// signal differs from the indoor one. Fan speed and air louver for all units reuse the
        /// indoor enum tables.
        /// </summary>
        protected const int CONV_ALL_MODE_HVAC = 23;
        protected const int CONV_ALL_MODE_ENUM = 24;
        // Arithmetic operations of the consumption function: kWh signals and kWh Modbus meters.
        protected const int CONV_CONSUM_KWH = 25;
        /// <summary>
        /// This index is handed to InitializeExtraMBMStructure, so the Modbus energy meters refer
        /// to the second arithmetic operation made in InitializeConversions.
        /// </summary>
        protected const int CONV_METER_KWH = 26;

        /// <summary>
        /// These are the fixed DPT texts shown in the grid. The temperature and energy DPTs are
        /// built in GetSignalTexts instead, because they follow the temperature mode and the meter
        /// units.
        /// </summary>
        private const string DPT_SWITCH = "1.001: switch";
        private const string DPT_BOOLEAN = "1.002: boolean";
        private const string DPT_ALARM = "1.005: alarm";
        private const string DPT_RESET = "1.015: reset";
        private const string DPT_COOLHEAT = "1.100: cooling/heating";
        private const string DPT_UNSIGNED = "5.x: (8-bit, Unsigned Value)";
        private const string DPT_PERCENTAGE = "5.001: percentage (0..100%)";
        private const string DPT_FLOAT = "9.x: (2-byte, Float Value)";
        private const string DPT_HVAC_MODE = "20.105: HVAC ContrMode";
        #endregion CONSTANTS

        #region VARIABLES
        /// <summary>
        /// Both object lists are indexed by ConfigID. The rebuild and DeleteObject change them
        /// together so that they stay the same length.
        /// </summary>
        public InternalKnx_Hvac mInternal { get; set; }
        public ExternalHs mExternal { get; set; }

        // Energy meters of the consumption function, built by PreXBLActions.
        protected ExternalBinaryInputs mExtraBI;
        protected ExternalMbm mExtraMBM;

        /// <summary>
        /// InitializeExternalComms sets this field and LoadExternalConfigOptions hands it on. Until
        /// the first call it is null.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Set once in the constructor from the external protocol. It selects the AppId, the
        /// licence init on the form and the order codes.
        /// </summary>
        protected readonly bool _isHitachi;

        /// <summary>
        /// The handlers below raise these events, most of them with an empty string as sender and
        /// the original event args.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// For example, a project made for External_Protocol.HITACHI reports HI_AC_KNX, and any
        /// other external protocol reports HS_AC_KNX.
        /// </summary>
        public override AppId ApplicationID => _isHitachi ? AppId.HI_AC_KNX : AppId.HS_AC_KNX;

        /// <summary>
        /// Whether the HS consumption function (energy meters and consumption signals) is offered.
        /// It is a feature of the RT_AIR gateways only.
        /// </summary>
        protected virtual bool ConsumptionAvailable => false;
        #endregion VARIABLES

        #region MAIN_FUNCTIONS
        public JalvirixProjectKnxHs(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The address storer is created before anything can rebuild, because CreateKNXHSObject
            // reads it and StoreUserAddress writes it.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            // The internal protocol's grid events are routed to private handlers, which re-raise
            // them as this project's own events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;
            // The flag is passed to the ExternalHs constructor, so it is set first.
            _isHitachi = _external == External_Protocol.HITACHI;
            mExternal = new ExternalHs(_isHitachi, initializeForm);
            // Only OEM code 0 is registered.
            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => true;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, false);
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
                // When the binary inputs protocol was chosen, its node is written. Any other value
                // takes the Modbus meter branch, which PrepareConsumptionMeters built when it
                // chose MBM.
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
        }

        /// <summary>
        /// Builds the enabled lists the XBL file is written from. Both enabled lists keep the
        /// order of the signal table, so an HS status object points at its KNX object by its
        /// position. Status objects of one unit that read the same HS signal (for example the
        /// 20.105 mode and the 1-bit mode objects) are grouped in a link table, because the HS
        /// side keeps a single destination per signal.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // A new link table is made on every run, so groups from an earlier run are not
                // kept.
                ProjectLinkTable = new LinkTable();
                // This comes first so that InitializeConsumptionStructures and
                // CreateConversionsTable see the extra protocol chosen in this run.
                PrepareConsumptionMeters();
                // Working mode selection (CSNET) is not offered by this project, so the CSNET
                // Modbus configuration never replaces the HS node.
                if (mExternal.CsnetConfig == null)
                {
                    mExternal.CsnetConfig = new HiCsnetConfig();
                }
                mExternal.CsnetConfig.Enabled = false;

                // The enabled lists are always rebuilt from the full lists on each run and never
                // edited in place.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    // A row reaches the XBL only when both its KNX object and its HS device are
                    // enabled. GetActiveSignals and CheckLicense apply the same test, so their
                    // counts agree with this list.
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                    {
                        // Until the last loop, ExternalID of both copies is their position in the
                        // enabled lists.
                        mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = mInternal.EnabledKnxObjects.Count });
                        // Copies are added rather than the stored objects. The ExternalID and link
                        // table changes made below therefore never reach the signal table shown in
                        // the grid.
                        mExternal.EnabledHsObjects.Add(new HsObject(mExternal.HsObjects[i]) { ExternalID = (short)mExternal.EnabledHsObjects.Count });
                    }
                }
                // EnabledUnitList and EnabledOUUnits start empty above and are searched by the
                // relative index lookups below, so this call has to sit between the two.
                mExternal.MountUnitsArray();
                InitializeConsumptionStructures();
                // Conversion indexes are set before the link tables are made, because a link
                // table keeps the conversion of each of its objects.
                CreateConversionsTable();
                // After this call, an HS status object in a group carries a link table index
                // instead of its position in the enabled list.
                CreateStatusLinkTables();

                // This second pass replaces each KNX copy's ExternalID, which is still its own
                // position, with the address of its HS partner at the same position.
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    // A fresh copy is written back into the list, so the object from the first
                    // pass is not changed.
                    KnxComObject knxObject = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    HsObject hsObject = mExternal.EnabledHsObjects[i];
                    int iuIndex = -1;
                    int ouIndex = -1;
                    // Indoor objects are located by unit and outdoor objects by outdoor unit. For
                    // signals for all units, both indexes stay -1.
                    if (hsObject.UnitID != -1)
                    {
                        iuIndex = JalvirixHs.GetRelativeIUIndex(hsObject, mExternal.EnabledUnitList);
                    }
                    else if (hsObject.Ouid != -1)
                    {
                        ouIndex = JalvirixHs.GetRelativeOUIndex(hsObject, mExternal.EnabledOUUnits);
                    }
                    knxObject.ExternalID = JalvirixHs.ConstructHSExternalID(hsObject, iuIndex, ouIndex, false);
                    mInternal.EnabledKnxObjects[i] = knxObject;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // Any exception in the steps above ends the run. The details go to the session
                // log, and the caller gets only the general message and false.
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Groups the enabled status HS objects of one indoor or outdoor unit that read the same HS
        /// signal. A group of two or more becomes a link table; its objects then carry the link
        /// table index as ExternalID and leave their conversion to the table.
        /// </summary>
        private void CreateStatusLinkTables()
        {
            // Signals for all units are left out. The grouping key is unit, outdoor unit and HS
            // signal. For example, the 20.105 status, the Cool/Heat status and the Heat bit status
            // of one unit all read SIGNAL_OPMODE and form one group of three.
            var groups = mExternal.EnabledHsObjects
                .Where(x => x.IsStatus && (x.UnitID != -1 || x.Ouid != -1))
                .GroupBy(x => new { x.UnitID, x.Ouid, x.SignalIndex })
                .Where(g => g.Count() > 1)
                .ToList();
            foreach (var group in groups)
            {
                // At this point ExternalID is still the position in the enabled lists, which is
                // also the position of the paired KNX object. The link table therefore lists KNX
                // positions.
                List<int> objects = group.Select(x => (int)x.ExternalID).ToList();
                // Conversions are taken in the same order as the objects, so entry n of each list
                // belongs to the same object.
                List<int> converters = group.Select(x => x.ConversionID).ToList();
                int linkTableIndex = ProjectLinkTable.CreateLinkTableCollection((int)LinkTable.LinkType.DEFAULT, objects, converters);
                foreach (HsObject hsObject in group)
                {
                    // After this loop, each grouped HS object points at the table, with its own
                    // conversion index replaced by 255. Objects that were not grouped keep their
                    // position and conversion.
                    hsObject.UseLinkTable = true;
                    hsObject.ExternalID = (short)linkTableIndex;
                    hsObject.ConversionID = 255;
                }
            }
        }

        /// <summary>
        /// Chooses the extra protocol of the energy meters. A meter is used only when at least one
        /// assignment points at its position in the meter list.
        /// </summary>
        protected void PrepareConsumptionMeters()
        {
            // This is reset on every call, so a project whose function is off writes no extra
            // node, even if an earlier run chose one.
            ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
            // ConsumptionAvailable is false in this class, so here the method always returns at
            // this point. Only a derived class that overrides it goes further.
            if (!ConsumptionAvailable || !mExternal.ConsumptionFunc.Enabled)
            {
                return;
            }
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
                mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            }
            int meterIdx = 0;
            // For example, with three meters and assignments pointing at MeterIndex 0 and 2, the
            // meters end up enabled, disabled and enabled.
            foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
            {
                // The stored meter itself is changed, so its Enabled flag always reflects the
                // assignments of the latest run.
                meter.Enabled = mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx);
                if (binaryInputs)
                {
                    // Every meter, enabled or not, gets a copy in the BI list, so positions in
                    // that list keep matching MeterIndex.
                    mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                }
                meterIdx++;
            }
        }

        /// <summary>
        /// Runs after MountUnitsArray, because the meter assignment is written onto the enabled
        /// units.
        /// </summary>
        protected void InitializeConsumptionStructures()
        {
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                mExternal.InitializeExtraBIStructure(ref mExtraBI);
            }
            else if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
            {
                // CONV_METER_KWH is passed so that the Modbus meters are tied to the kWh operation
                // made in InitializeConversions.
                mExternal.InitializeExtraMBMStructure(ref mExtraMBM, CONV_METER_KWH);
            }
        }

        private void CreateConversionsTable()
        {
            try
            {
                // A new list is made on each run. Internal, external and meter conversions are
                // appended in that order, so an entry's position depends on this order.
                ActiveConversions = new List<Conversion>();
                // The remapping list is assigned by reference, so ActiveMappings and mRemappings
                // are the same list object.
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. PreXBLActions goes on to the link tables with whatever
                // conversions were made before the exception.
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
            // The KNX objects are checked first. The HS check runs only when they pass, and its
            // message is the one returned.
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
            // Examples: "64" and "-1" give 64 units, "16" or any other number gives 16, and a
            // non-numeric text gives 64.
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
            ApplyObjectLimit();
        }

        /// <summary>
        /// The KNX object limit follows the unit limit: every unit, plus one block for the
        /// signals of all units and the outdoor units, may use all indoor signals.
        /// </summary>
        protected void ApplyObjectLimit()
        {
            // For example, 16 units give (16 + 1) * 90 = 1530 objects, and 64 units give 65 * 90 =
            // 5850.
            mInternal.MaxObjects = (mExternal.MaxUnits + 1) * COUNT_MAX_IU_SIGNALS;
            // This runs after MaxObjects is set, so the internal protocol works with the new
            // limit.
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return 64;
        }

        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            // The filter is the same as in PreXBLActions, so the count is the number of rows the
            // XBL would carry.
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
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
            // Examples: "16" gives "Indoor Units: 16", while "32", "-1" and non-numeric text all
            // give "-".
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
            // The sender is replaced by an empty string, and only the event args are passed
            // through.
            UpdateSignalsGridView?.Invoke("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal protocol sends the changed cell's model as sender. A sender of any
            // other type throws at this cast.
            CellModificationModel cellData = (CellModificationModel)sender;
            UpdateThisSignalGridView?.Invoke(cellData, e);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler?.Invoke(sender, e);
        }

        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            // The default group addresses of this project are computed (GetDefaultGAValue), so a
            // stored DefaultGA node has nothing to add.
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Column 0 shows ConfigID + 1, so a row showing 5 is object 4 in both lists.
            int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Status objects are read and transmitted; control objects are written.
            if (mExternal.HsObjects[objectIndex].IsStatus)
            {
                // Status rows clear W and U and show R and T. Control rows clear R and T and show
                // W, and their U cell keeps whatever the row already had.
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            // Texts, DPT and the W and R flags are fixed by the signal. Among these cells, only
            // the sending and listening cells stay editable.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            // HS cells follow the KNX cells in the row, so their index is offset by the internal
            // column count.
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
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    // The colors are computed once per row and then applied to every cell.
                    Color backColor = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // The general color wins over the virtual one. Objects for all units are
                        // both general and virtual, so in practice the virtual color marks the
                        // outdoor unit rows, and indoor rows use the computed back color.
                        if (mInternal.KnxObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.KnxObjects[i].IsVirtual)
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
                    // This hides the row when hiding is on and then sets the flag texts and
                    // read-only cells, using the row's index in the new list.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, newRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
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
            // The grid row is split into the internal cells first and then the external cells.
            DataGridViewRow internalRow = new DataGridViewRow();
            // Each cell is cloned and its value is set explicitly, so the saved rows do not share
            // cell objects with the grid row.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(internalRow, idxConfig);
            DataGridViewRow externalRow = new DataGridViewRow();
            // External cells start right after the internal ones. For example, with 10 internal
            // and 4 external columns, this copies cells 10 to 13.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(externalRow, idxConfig);
            // This runs after both saves, so the storer receives the edited address, flags and
            // enabled state.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Keeps the user's group addresses, flags and enabled state by signal, unit and outdoor
        /// unit, so that a rebuild of the signals gives them back.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            KnxComObject knxObject = mInternal.KnxObjects[idxConfig];
            // The key fields are the ones CreateKNXHSObject looks up: spec index, unit, outdoor
            // unit and port -1. That shared key is how a stored address reaches a rebuilt object.
            HvacCharacter userSignal = new HvacCharacter()
            {
                Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID,
                OuIndex = mExternal.HsObjects[idxConfig].Ouid,
                PortIndex = -1
            };
            // The listening addresses and flags are stored as strings. CreateKNXHSObject turns the
            // flags string back into five flags with GetFlagsFromString.
            AddressesStorer.AddItem(userSignal, knxObject.SendingGA.AddressString, knxObject.Enabled, false,
                JalvirixKnx.GetListeningGAString(knxObject.ListeningGAList), JalvirixKnx.GetFlagsStringFromObject(knxObject));
        }

        public override void DeleteObject(int index)
        {
            // Both lists lose the same index so that they stay parallel. The reorder calls then
            // renumber the ConfigIDs to match the positions again.
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.HsObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // No row can be removed from the grid. The table changes only through a rebuild.
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.KnxObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.KnxObjects[index].IsGeneral;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows of a disabled device show the disabled color whatever the KNX object's own
            // Enabled flag says.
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
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            // Only this step and CheckLicense set a message. A NO_SIGNALS failure returns with the
            // message still empty.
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
            // A firstError other than -1 after the object checks marks a signal error, and the
            // text returned by CheckObjects goes with it.
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        private string CheckObjects(ref int firstError)
        {
            // The loop stops at the first enabled object whose check does not return "0". That
            // text becomes the error message.
            foreach (KnxComObject knxObject in mInternal.KnxObjects.Where(x => x.Enabled))
            {
                string status = mInternal.CheckProjectObjects(knxObject, ref firstError);
                if (status != "0")
                {
                    return status;
                }
            }
            return "0";
        }

        /// <summary>
        /// The enabled lists are filled only for the licence checks; they are cleared when both
        /// pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = mInternal.EnabledKnxObjects.Count });
                    // The HS objects are added as they are, while the KNX side gets copies with
                    // ExternalID set to their position.
                    mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                }
            }
            // When either check fails, the method returns with both lists still filled.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledHsObjects.Clear();
            errorMessage = "";
            return true;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            // Each option event below replaces one KNX configuration and rebuilds the whole table
            // through InitializeAndRestore.
            frmInternalKNX_HVAC internalForm = (frmInternalKNX_HVAC)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.UpdateOpMode += UpdateOpMode;
            internalForm.UpdateFanSpeed += UpdateFanSpeed;
            internalForm.UpdateVanePos += UpdateVanePos;
            internalForm.UpdateTempSensor += UpdateTempSensor;
            // The form is hosted as a docked child control rather than a top-level window.
            internalForm.TopLevel = false;
            internalForm.AutoScroll = true;
            internalForm.Dock = DockStyle.Fill;
            // Air louver positions are offered with an Auto choice, matching the VANEPOS_AUTO pair
            // that GetUnitSignals may add.
            internalForm.SetVanesPosition(true);
            internalForm.SetVanesPositionText(KnxVanePositionTextMode.AIRLOUVER_AUTO);
            // The HS units have no automatic fan speed in HLINK mode.
            internalForm.SetFanSpeedAutoEnabled(false);
            return internalForm;
        }

        public override Form LoadExternalForm()
        {
            frmExternalHs externalForm = (frmExternalHs)GetExternalForm();
            // ModifyUnitNoUpdate only stores the unit. ModifyUnit and AddRemoveUnit may rebuild,
            // and InitializeUnits always rebuilds.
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
            // The consumption controls follow ConsumptionAvailable, so they stay off unless a
            // derived class turns the function on.
            externalForm.SetConsumptionEnabled(ConsumptionAvailable);
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;
            // autocheckNode keeps these programmatic changes from being reported as user edits.
            form.autocheckNode = true;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
            // Setback is not offered, so its checkbox and label are hidden, although the checkbox
            // is still loaded from the configuration below.
            form.cb_opModeSetback.Visible = false;
            form.label20.Visible = false;
            // Index 0 means 20.105 and 1 means any other base DPT. This is the same split that
            // GetBroadcastSignals and GetUnitSignals use to choose the mode objects.
            form.cb_opModeBaseDPT.SelectedIndex = mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105 ? 0 : 1;
            form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;
            form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;
            // The fan speed and air louver DPT enums are used directly as combo box indexes, so
            // their order must match the combo items.
            form.cb_fanSpeedDPT.SelectedIndex = Convert.ToInt32(mInternal.FanSpeedConfig.DptValue);
            form.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            form.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            form.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;
            form.cb_vanePositionDPT.SelectedIndex = Convert.ToInt32(mInternal.VanePositionConfig.DptValue);
            form.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            form.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            form.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;
            // This is cleared last, so later user edits are reported again.
            form.autocheckNode = false;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            mExternal.LoadFormOptions((frmExternalHs)_form, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalHs externalForm = (frmExternalHs)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            // The licence choices on the form depend on MaxUnits and on whether the project is
            // Hitachi.
            externalForm.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are removed ("\r\n").
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // A line ending in "\r\n" loses both characters over the two checks. A third
                    // trailing line break would remain.
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // Lines starting with "0" come from the KNX side, all others from the HS side.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // When parsing throws, id and value are both set to -1. optParam and stringValue
                // are never changed by this method.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                // Column 1 is the KNX value column; any other column goes to the HS side.
                if (columnIndex == 1)
                {
                    // Only the KNX side receives the row index.
                    return mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                return mExternal.CreateExternalUpdateValueLine(value, cfgId);
            }
            catch (Exception ex)
            {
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
            Control control = (Control)sender;
            bool changed = false;
            // Only the physical address and extended address controls are handled. Any other
            // control name leaves changed false and raises nothing.
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    // For example, entering the address that is already set assigns it again, but
                    // changed stays false, so no save is requested.
                    int newAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    changed = mInternal.PhysicalAddress != newAddress;
                    mInternal.PhysicalAddress = newAddress;
                    break;
                case "cb_useExtAddresses":
                    bool useExtended = ((CheckBox)control).Checked;
                    changed = mInternal.UseExtendedAddresses != useExtended;
                    mInternal.UseExtendedAddresses = useExtended;
                    break;
            }
            if (changed)
            {
                UpdateNeedSave?.Invoke(sender, e);
            }
        }

        private void UpdateOpMode(object sender, EventArgs e)
        {
            // The form sends the whole new configuration as sender, and it replaces the old one
            // before the rebuild reads it.
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            InitializeAndRestore();
        }

        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            InitializeAndRestore();
        }

        private void UpdateVanePos(object sender, EventArgs e)
        {
            mInternal.VanePositionConfig = (VanePosition)sender;
            InitializeAndRestore();
        }

        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (Common_classes.Functionallity.Specific.TempSensor)sender;
            InitializeAndRestore();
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
            // The stored unit is a new HsUnit built from the sender.
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];
            bool needSave = (bool)args.Args[2];
            // An unchanged unit stores nothing. The grid refresh and save request are raised only
            // when both flags ask for them.
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                if (updateSignals && needSave)
                {
                    UpdateSignalsGridView?.Invoke("", e);
                    UpdateNeedSave?.Invoke("", e);
                }
                return;
            }
            // This is compared before the list entry is overwritten. Only a change in Enabled
            // rebuilds here; any other field change is stored without a rebuild.
            bool enabledChanged = changedUnit.Enabled != mExternal.UnitList[unitIndex].Enabled;
            mExternal.UnitList[unitIndex] = changedUnit;
            if (enabledChanged)
            {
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
        /// reaches the outdoor blocks and the unit columns. Args: unit index, refresh wanted.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];
            // An unchanged unit returns without raising any event.
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            mExternal.UnitList[unitIndex] = changedUnit;
            // A disabled unit has no block. Its change is stored, but there is no rebuild and no
            // save request.
            if (!changedUnit.Enabled)
            {
                return;
            }
            RebuildAndRestore();
            if (updateSignals)
            {
                UpdateSignalsGridView?.Invoke("", e);
            }
            // The save request is raised whether or not a grid refresh was asked for.
            UpdateNeedSave?.Invoke("", e);
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)args.Args[0];
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            // The unit is stored without a rebuild or grid refresh, and only a save is requested.
            mExternal.UnitList[unitIndex] = changedUnit;
            UpdateNeedSave?.Invoke("", e);
        }

        /// <summary>
        /// A new unit list (scan or file): units are copied and every signal is rebuilt.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // Each unit becomes a new HsUnit, so the project's list is a different list from the
            // sender's.
            mExternal.UnitList = ((List<HsUnit>)sender).Select(x => new HsUnit(x)).ToList();
            InitializeAndRestore();
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (HsTemperatureMode)sender;
            // The temperature objects change DPT with the mode.
            InitializeAndRestore();
        }

        /// <summary>
        /// Signals are rebuilt only when the enabled flag, the signal mode or the units change,
        /// because those decide which consumption objects exist.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction newFunction = (ConsumptionFunction)sender;
            // For example, changing only the meter assignments keeps sameSignals true, so the
            // table stays as it is and only a save is requested. Switching kWh to Wh rebuilds the
            // table, because the DPT and conversion of the consumption objects change.
            bool sameSignals = mExternal.ConsumptionFunc.Enabled == newFunction.Enabled
                && mExternal.ConsumptionFunc.SignalMode == newFunction.SignalMode
                && mExternal.ConsumptionFunc.Units == newFunction.Units;
            // A new object built from the sender is stored in every case, before any rebuild reads
            // it.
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
        /// One row of the signal table: the KNX object and the HS object made together, at the same
        /// ConfigID.
        /// </summary>
        protected struct KnxHsSignal
        {
            /// <summary>
            /// SpecIndex picks the texts, default address and storer key. IsStatus picks the flags
            /// and which side carries the conversion. HsSignal is the HS signal that is read or
            /// written. Conversion is an operation index, or -1 for none.
            /// </summary>
            public int SpecIndex;
            public bool IsStatus;
            public int HsSignal;
            public int Conversion;

            /// <summary>
            /// conversion defaults to -1, which is used for values passed through unchanged.
            /// </summary>
            public KnxHsSignal(int specIndex, bool isStatus, int hsSignal, int conversion = -1)
            {
                SpecIndex = specIndex;
                IsStatus = isStatus;
                HsSignal = hsSignal;
                Conversion = conversion;
            }
        }

        /// <summary>
        /// Rebuilds every signal, then gives back the user's settings of the signals that still
        /// exist, and refreshes the grid.
        /// </summary>
        private void InitializeAndRestore()
        {
            // The grid refresh and save request come only after the rebuild has finished and
            // released the mutex.
            RebuildAndRestore();
            UpdateSignalsGridView?.Invoke("", new EventArgs());
            UpdateNeedSave?.Invoke("", new EventArgs());
        }

        private void RebuildAndRestore()
        {
            // ToList makes new lists holding the same objects, so the Clear calls in
            // InitializeUnitsConfig do not empty this snapshot.
            List<KnxComObject> userKnxObjects = mInternal.KnxObjects.ToList();
            List<HsObject> userHsObjects = mExternal.HsObjects.ToList();
            InitializeUnitsConfig();
            // Restoring runs after the whole table exists, because it searches the new lists by
            // key.
            RestoreUserConfig(userKnxObjects, userHsObjects);
        }

        /// <summary>
        /// Builds the whole table: signals for all units, one block per outdoor unit used by an
        /// enabled indoor unit (ascending address) and one block per enabled indoor unit
        /// (ascending index).
        /// </summary>
        private void InitializeUnitsConfig()
        {
            // The mutex is held for the whole rebuild so the grid never reads half-built lists.
            // The finally block releases it even if a block throws.
            UpdateSignalsMutex.WaitOne();
            try
            {
                // Both lists are cleared together, and each block then appends to both, which
                // keeps them parallel.
                mInternal.KnxObjects.Clear();
                mExternal.HsObjects.Clear();
                CreateBlock(null, -1, GetBroadcastSignals());
                // For example, enabled units on outdoor units 2, 0 and 2 give one outdoor block
                // for 0 and then one for 2. Disabled units add none.
                foreach (int ouIndex in mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().OrderBy(x => x))
                {
                    CreateBlock(null, ouIndex, GetOUSignals());
                }
                // Indoor blocks follow in ascending unit Index, whatever order the unit list has.
                foreach (HsUnit unit in mExternal.UnitList.Where(x => x.Enabled).OrderBy(x => x.Index))
                {
                    CreateBlock(unit, -1, GetUnitSignals());
                }
            }
            finally
            {
                UpdateSignalsMutex.ReleaseMutex();
            }
        }

        private void CreateBlock(HsUnit unit, int ouIndex, List<KnxHsSignal> signals)
        {
            foreach (KnxHsSignal signal in signals)
            {
                // The current count is the next ConfigID, which keeps each ConfigID equal to its
                // position.
                CreateKNXHSObject(unit, ouIndex, signal, mInternal.KnxObjects.Count);
            }
        }

        private List<KnxHsSignal> GetBroadcastSignals()
        {
            // There are always five objects, all control only: on/off, one operating mode object,
            // fan speed, air louver and setpoint.
            List<KnxHsSignal> signals = new List<KnxHsSignal>
            {
                new KnxHsSignal(SIG_KNX_HS_ALL_ONOFF, false, JalvirixHs.SIGNAL_ALL_ONOFF)
            };
            // The mode object for all units uses the tables for all units. Fan speed and air
            // louver below use the indoor enum tables.
            if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                signals.Add(new KnxHsSignal(SIG_KNX_HS_ALL_OPMODE_HVAC, false, JalvirixHs.SIGNAL_ALL_OPMODE, CONV_ALL_MODE_HVAC));
            }
            else
            {
                signals.Add(new KnxHsSignal(SIG_KNX_HS_ALL_OPMODE_ENUM, false, JalvirixHs.SIGNAL_ALL_OPMODE, CONV_ALL_MODE_ENUM));
            }
            signals.Add(new KnxHsSignal(SIG_KNX_HS_ALL_FANSPEED, false, JalvirixHs.SIGNAL_ALL_FANSPEED, CONV_FANSPEED_ENUM));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_ALL_VANEPOS, false, JalvirixHs.SIGNAL_ALL_VANEPOSITION, CONV_VANEPOS_ENUM));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_ALL_SETPOINT, false, JalvirixHs.SIGNAL_ALL_SETPOINT));
            return signals;
        }

        private List<KnxHsSignal> GetOUSignals()
        {
            List<KnxHsSignal> signals = new List<KnxHsSignal>();
            // For example, HLINK gives eight objects in index order 0 to 7, while any other mode
            // gives only the frequency object at index 2.
            bool hlink = mExternal.WorkingMode == HsConfigMode.HLINK;
            if (hlink)
            {
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_AIRTEMP, true, JalvirixHs.SIGNAL_OU_AIRTEMP));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_TOPTEMP, true, JalvirixHs.SIGNAL_OU_COMPTEMP));
            }
            signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_REALFREQ, true, JalvirixHs.SIGNAL_OU_FREQ));
            if (hlink)
            {
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_CURRENT, true, JalvirixHs.SIGNAL_OU_CURR));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_VALVEOPEN, true, JalvirixHs.SIGNAL_OU_EXPVALVE));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_DISCHPRESS, true, JalvirixHs.SIGNAL_OU_DISCHPRESS));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_SUCTPRESS, true, JalvirixHs.SIGNAL_OU_SUCTPRESS));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_OU_COMMSTATUS, true, JalvirixHs.SIGNAL_OU_COMMERROR));
            }
            return signals;
        }

        /// <summary>
        /// Objects of one indoor unit, driven by the KNX options. Control objects come before their
        /// status objects.
        /// </summary>
        protected List<KnxHsSignal> GetUnitSignals()
        {
            OperatingMode opMode = mInternal.OperatingModeConfig;
            FanSpeed fanSpeed = mInternal.FanSpeedConfig;
            VanePosition vanePos = mInternal.VanePositionConfig;
            List<KnxHsSignal> signals = new List<KnxHsSignal>();

            // With every option off, a unit gets 38 objects. With all options on, including
            // consumption in cool/heat mode, it gets 81, which stays below COUNT_MAX_IU_SIGNALS.
            AddPair(signals, SIG_KNX_HS_IU_C_ONOFF, JalvirixHs.SIGNAL_ONOFF);
            // Exactly one mode value pair: 20.105, or the enumerated 5.x for any other selection.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                AddPair(signals, SIG_KNX_HS_IU_C_MODE_HVAC, JalvirixHs.SIGNAL_OPMODE, CONV_MODE_HVAC);
            }
            else
            {
                AddPair(signals, SIG_KNX_HS_IU_C_MODE_ENUM, JalvirixHs.SIGNAL_OPMODE, CONV_MODE_ENUM);
            }
            // Cool/Heat reads and writes the same HS mode signal as the main mode pair, using its
            // own two-value table.
            if (opMode.Dpt1100Enabled)
            {
                AddPair(signals, SIG_KNX_HS_IU_C_MODE_COOLHEAT, JalvirixHs.SIGNAL_OPMODE, CONV_MODE_COOLHEAT);
            }
            if (opMode.Dpt5001Enabled)
            {
                // Percentage controls that switch the unit on in heating or cooling mode; the HS
                // side takes them as they are.
                signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_C_HEATMODE_ON, false, JalvirixHs.SIGNAL_HEATMODE_AND_ON));
                signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_C_COOLMODE_ON, false, JalvirixHs.SIGNAL_COOLMODE_AND_ON));
            }
            // k runs in MODE_BITS order, so spec 10 + 2k, conversion 3 + k and MODE_BIT_NAMES[k]
            // stay aligned. For example, k = 2 (Cool) gives specs 14 and 15 and conversion 5.
            for (int k = 0; k < MODE_BITS.Length; k++)
            {
                AddBits(signals, opMode.BitControlEnabled, opMode.BitStatusEnabled, SIG_KNX_HS_IU_C_MODE_BIT + 2 * k, JalvirixHs.SIGNAL_OPMODE, CONV_MODE_BIT + k);
            }

            // DPT_VALUE1 gives the enumerated 1 to 3 pair, and any other fan DPT gives the
            // percentage pair.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                AddPair(signals, SIG_KNX_HS_IU_C_FANSPEED_ENUM, JalvirixHs.SIGNAL_FANSPEED, CONV_FANSPEED_ENUM);
            }
            else
            {
                AddPair(signals, SIG_KNX_HS_IU_C_FANSPEED_SCALE, JalvirixHs.SIGNAL_FANSPEED, CONV_FANSPEED_SCALE);
            }
            for (int k = 0; k < FAN_BIT_NAMES.Length; k++)
            {
                AddBits(signals, fanSpeed.BitControlEnabled, fanSpeed.BitStatusEnabled, SIG_KNX_HS_IU_C_FANSPEED_BIT + 2 * k, JalvirixHs.SIGNAL_FANSPEED, CONV_FANSPEED_BIT + k);
            }

            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                AddPair(signals, SIG_KNX_HS_IU_C_VANEPOS_ENUM, JalvirixHs.SIGNAL_VANEPOSITION, CONV_VANEPOS_ENUM);
            }
            else
            {
                AddPair(signals, SIG_KNX_HS_IU_C_VANEPOS_SCALE, JalvirixHs.SIGNAL_VANEPOSITION, CONV_VANEPOS_SCALE);
            }
            for (int k = 0; k < VANE_POSITIONS; k++)
            {
                AddBits(signals, vanePos.BitControlEnabled, vanePos.BitStatusEnabled, SIG_KNX_HS_IU_C_VANEPOS_BIT + 2 * k, JalvirixHs.SIGNAL_VANEPOSITION, CONV_VANEPOS_BIT + k);
            }
            // Auto is a separate pair on the same HS signal and sends value 7 through
            // CONV_VANEPOS_AUTO.
            if (vanePos.AutoEnabled)
            {
                AddPair(signals, SIG_KNX_HS_IU_C_VANEPOS_AUTO, JalvirixHs.SIGNAL_VANEPOSITION, CONV_VANEPOS_AUTO);
            }

            AddPair(signals, SIG_KNX_HS_IU_C_SETPOINT, JalvirixHs.SIGNAL_SETTEMP);
            if (mInternal.TempSensorConfig.Enabled)
            {
                // The KNX temperature sensor is sent to the unit as its reference temperature.
                signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_C_REFTEMP, false, JalvirixHs.SIGNAL_REF_TEMP));
            }
            // From here on every object is status only, except the filter reset control and the
            // allow and dehumidification correction pairs.
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_REMOTETEMP, true, JalvirixHs.SIGNAL_REMOTETEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_INLETTEMP, true, JalvirixHs.SIGNAL_INLET_TEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_OUTLETTEMP, true, JalvirixHs.SIGNAL_OUTLET_TEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_GASPIPE, true, JalvirixHs.SIGNAL_GASPIPE_TEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_LIQUIDPIPE, true, JalvirixHs.SIGNAL_LIQUIDPIPE_TEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_ERRORCODE, true, JalvirixHs.SIGNAL_ERRORCODE));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_FILTERSIGN, true, JalvirixHs.SIGNAL_FILTERALARM));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_C_FILTERRESET, false, JalvirixHs.SIGNAL_FILTERALARM_RST));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_COMMSTATUS, true, JalvirixHs.SIGNAL_COMMSTATUS));
            AddPair(signals, SIG_KNX_HS_IU_C_ALLOW_ONOFF, JalvirixHs.SIGNAL_ALLOW_ONOFF);
            AddPair(signals, SIG_KNX_HS_IU_C_ALLOW_MODE, JalvirixHs.SIGNAL_ALLOW_MODE);
            AddPair(signals, SIG_KNX_HS_IU_C_ALLOW_SETPOINT, JalvirixHs.SIGNAL_ALLOW_SETPOINT);
            AddPair(signals, SIG_KNX_HS_IU_C_ALLOW_FAN, JalvirixHs.SIGNAL_ALLOW_FAN);
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_TYPE, true, JalvirixHs.SIGNAL_TYPE));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_ADDRESS, true, JalvirixHs.SIGNAL_ADDRESS));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_SYSADDRESS, true, JalvirixHs.SIGNAL_SYSADDRESS));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_DEHUM, true, JalvirixHs.SIGNAL_DEHUM));
            AddPair(signals, SIG_KNX_HS_IU_C_DEHUM_CORRECT, JalvirixHs.SIGNAL_DEHUM_CORRECT);
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_COMP_STOPCAUSE, true, JalvirixHs.SIGNAL_COMP_STOPCAUSE));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_VALVE_OPEN, true, JalvirixHs.SIGNAL_EXP_VALVEOPEN));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_OPCONDITION, true, JalvirixHs.SIGNAL_OPCONDITION));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_SW_TEMP, true, JalvirixHs.SIGNAL_RC_SW_TEMP));
            signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_SW_CONFIG, true, JalvirixHs.SIGNAL_RC_SW_CONFIG));

            // kWh signals get CONV_CONSUM_KWH, and Wh signals pass unconverted with -1.
            if (ConsumptionAvailable && mExternal.ConsumptionFunc.Enabled)
            {
                int conversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? CONV_CONSUM_KWH : -1;
                // ALL_MODES adds three objects and COOL_HEAT_MODES adds six. Any other signal mode
                // adds none.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES)
                {
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TOTAL, true, JalvirixHs.SIGNAL_CONSUM_TOTAL, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TODAY, true, JalvirixHs.SIGNAL_CONSUM_TODAY, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_YESTERDAY, true, JalvirixHs.SIGNAL_CONSUM_YESTERDAY, conversion));
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TOTAL_HEAT, true, JalvirixHs.SIGNAL_CONSUM_TOTAL_HEAT, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TODAY_HEAT, true, JalvirixHs.SIGNAL_CONSUM_TODAY_HEAT, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_HEAT, true, JalvirixHs.SIGNAL_CONSUM_YESTERDAY_HEAT, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TOTAL_COOL, true, JalvirixHs.SIGNAL_CONSUM_TOTAL_COOL, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_TODAY_COOL, true, JalvirixHs.SIGNAL_CONSUM_TODAY_COOL, conversion));
                    signals.Add(new KnxHsSignal(SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_COOL, true, JalvirixHs.SIGNAL_CONSUM_YESTERDAY_COOL, conversion));
                }
            }
            return signals;
        }

        /// <summary>
        /// Control object at controlSpec and its status object at controlSpec + 1.
        /// </summary>
        private static void AddPair(List<KnxHsSignal> signals, int controlSpec, int hsSignal, int conversion = -1)
        {
            // For example, AddPair(signals, 50, SIGNAL_SETTEMP) adds control 50 and status 51,
            // both with the same conversion index.
            signals.Add(new KnxHsSignal(controlSpec, false, hsSignal, conversion));
            signals.Add(new KnxHsSignal(controlSpec + 1, true, hsSignal, conversion));
        }

        private static void AddBits(List<KnxHsSignal> signals, bool control, bool status, int controlSpec, int hsSignal, int conversion)
        {
            // Either object, both or neither may be added. With status only, controlSpec + 1 is
            // added on its own.
            if (control)
            {
                signals.Add(new KnxHsSignal(controlSpec, false, hsSignal, conversion));
            }
            if (status)
            {
                signals.Add(new KnxHsSignal(controlSpec + 1, true, hsSignal, conversion));
            }
        }

        /// <summary>
        /// Makes the KNX object and the HS object of one signal at ConfigID cfgID. The user's
        /// stored enabled state, group addresses and flags take priority over the defaults. The
        /// conversion goes on the KNX control object, and inverted on the HS status object.
        /// </summary>
        private void CreateKNXHSObject(HsUnit unit, int ouIndex, KnxHsSignal signal, int cfgID)
        {
            // A null unit marks a signal for all units or an outdoor signal, and ouIndex tells
            // which one it is.
            int unitIndex = unit != null ? unit.Index : -1;
            // Outdoor objects are virtual but not general, while signals for all units are both.
            bool isGeneral = unitIndex == -1 && ouIndex == -1;
            bool isVirtual = unitIndex == -1;
            GetSignalTexts(unitIndex, ouIndex, signal.SpecIndex, out string name, out string dpt, out string allowedValues);
            // Every lookup uses the key that StoreUserAddress writes: spec index, unit, outdoor
            // unit and port -1.
            bool enabled = AddressesStorer.GetActiveFromUnit(true, signal.SpecIndex, unitIndex, ouIndex, -1);
            // A stored sending address wins. Otherwise the computed default is used.
            string sendingGA = AddressesStorer.Contains(signal.SpecIndex, unitIndex, ouIndex, -1, false)
                ? AddressesStorer.GetAddress(signal.SpecIndex, unitIndex, ouIndex, -1, false)
                : GetDefaultGAValue(unitIndex, ouIndex, signal.SpecIndex);
            string listeningGA = AddressesStorer.GetAddressExtraFromUnit("", signal.SpecIndex, unitIndex, ouIndex, -1, false);
            string flags = AddressesStorer.GetAddressFlagsFromUnit("", signal.SpecIndex, unitIndex, ouIndex, -1, false);
            // By default, a status object gets T and R and a control object gets W. Stored flags,
            // when present, replace all five.
            bool u = false, t = signal.IsStatus, ri = false, w = !signal.IsStatus, r = signal.IsStatus;
            if (!string.IsNullOrEmpty(flags))
            {
                JalvirixKnx.GetFlagsFromString(flags, out u, out t, out ri, out w, out r);
            }
            mInternal.CreateKNXObject(cfgID, cfgID, dpt, name, u, t, ri, w, r, enabled, 3, 0, 0, sendingGA, listeningGA, true, isVirtual, isGeneral, allowedValues,
                signal.IsStatus ? -1 : signal.Conversion, false);
            mExternal.CreateHIObject(cfgID, cfgID, unitIndex, ouIndex, isVirtual, true, signal.IsStatus, signal.HsSignal, signal.SpecIndex,
                signal.IsStatus ? signal.Conversion : -1, true);
        }

        /// <summary>
        /// Default group addresses. Signals for all units take 0/0/(spec + 1), outdoor unit o takes
        /// 0/(1 + o / 32)/((o % 32) * 8 + spec), and indoor unit n takes
        /// (n % 31 + 1)/(3 + n / 31)/(spec + 1).
        /// </summary>
        private string GetDefaultGAValue(int unitIndex, int ouIndex, int specIndex)
        {
            ushort address;
            // For example, spec 3 gives the raw address 4, which three-level text shows as 0/0/4.
            if (unitIndex == -1 && ouIndex == -1)
            {
                address = (ushort)(specIndex + 1);
            }
            else if (unitIndex == -1)
            {
                // For example, outdoor unit 33 with spec 2 gives 0/2/10.
                JalvirixKnx.ConvertStringToKNXAddress("0/" + (1 + ouIndex / 32) + "/" + ((ouIndex % 32) * 8 + specIndex), out address);
            }
            else
            {
                // For example, unit 40 with spec 51 gives 10/4/52. Units 0 to 30 use middle level
                // 3, and units 31 to 61 use level 4.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex % 31 + 1) + "/" + (3 + unitIndex / 31) + "/" + (specIndex + 1), out address);
            }
            // The address is shown as three-level text, extended or not according to the project
            // setting.
            return JalvirixKnx.ConvertKNXAddressToString(address, 3, mInternal.UseExtendedAddresses);
        }

        /// <summary>
        /// Gives back name, DPT and allowed values of a signal. Both indexes -1 is a signal for
        /// all units, an outdoor index other than -1 an outdoor unit signal, anything else an
        /// indoor unit signal.
        /// </summary>
        private void GetSignalTexts(int unitIndex, int ouIndex, int specIndex, out string name, out string dpt, out string allowedValues)
        {
            // Any mode other than FAHRENHEIT shows the Celsius texts and ranges.
            bool celsius = mExternal.TemperatureMode != HsTemperatureMode.FAHRENHEIT;
            string dptTemp = celsius ? "9.001: temperature (ºC)" : "9.027: temperature (ºF)";
            string unitTemp = celsius ? "ºC" : "ºF";
            string setpointRange = celsius ? "Cool:19..30 ºC; Heat:17..30 ºC" : "Cool:66..86 ºF; Heat:63..86 ºF";
            string sensorRange = celsius ? "-63..63 ºC" : "-81..145 ºF";
            // An unknown spec index leaves an empty name and empty allowed values, with DPT 1.001.
            name = "";
            dpt = DPT_SWITCH;
            allowedValues = "";
            if (unitIndex == -1 && ouIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_KNX_HS_ALL_ONOFF: name = "On/Off (all units)"; allowedValues = "0-Off, 1-On"; break;
                    case SIG_KNX_HS_ALL_OPMODE_HVAC: name = "Operating mode (all units)"; dpt = DPT_HVAC_MODE; allowedValues = "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry"; break;
                    case SIG_KNX_HS_ALL_OPMODE_ENUM: name = "Operating mode (all units)"; dpt = DPT_UNSIGNED; allowedValues = "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool"; break;
                    case SIG_KNX_HS_ALL_FANSPEED: name = "Fan speed (all units)"; dpt = DPT_UNSIGNED; allowedValues = "1-Low, 2-Mid, 3-High"; break;
                    case SIG_KNX_HS_ALL_VANEPOS: name = "Air louver position (all units)"; dpt = DPT_UNSIGNED; allowedValues = "1-Pos1, 2-Pos2 .. 7-Pos7"; break;
                    case SIG_KNX_HS_ALL_SETPOINT: name = "Temperature setpoint (" + unitTemp + ") (all units)"; dpt = dptTemp; allowedValues = setpointRange; break;
                }
                return;
            }
            if (unitIndex == -1)
            {
                switch (specIndex)
                {
                    case SIG_KNX_HS_OU_AIRTEMP: name = "Status_Outdoor air temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = celsius ? "-50..99 ºC" : "-58..210 ºF"; break;
                    case SIG_KNX_HS_OU_TOPTEMP: name = "Status_Compressor top temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = celsius ? "0..200 ºC" : "32..392 ºF"; break;
                    case SIG_KNX_HS_OU_REALFREQ: name = "Status_Total real compressor frequency"; dpt = DPT_UNSIGNED; allowedValues = "0..255 Hz"; break;
                    case SIG_KNX_HS_OU_CURRENT: name = "Status_Total compressor current"; dpt = DPT_UNSIGNED; allowedValues = "0..255 A"; break;
                    case SIG_KNX_HS_OU_VALVEOPEN: name = "Status_Outdoor expansion valve 1 opening"; dpt = DPT_PERCENTAGE; allowedValues = "0..100 %"; break;
                    case SIG_KNX_HS_OU_DISCHPRESS: name = "Status_Discharge pressure"; dpt = DPT_FLOAT; allowedValues = "-5.0..9.9 MPa"; break;
                    case SIG_KNX_HS_OU_SUCTPRESS: name = "Status_Suction pressure"; dpt = DPT_FLOAT; allowedValues = "-5.0..9.9 MPa"; break;
                    case SIG_KNX_HS_OU_COMMSTATUS: name = "Status_Communication status"; dpt = DPT_BOOLEAN; allowedValues = "0-Not exist, 1-Exist"; break;
                }
                return;
            }
            // The bit ranges are checked before the switch. For example, spec 13 gives offset 3
            // and name index 1, which produces Status_Heat mode.
            if (specIndex >= SIG_KNX_HS_IU_C_MODE_BIT && specIndex < SIG_KNX_HS_IU_C_FANSPEED_ENUM)
            {
                GetBitTexts(specIndex - SIG_KNX_HS_IU_C_MODE_BIT, MODE_BIT_NAMES[(specIndex - SIG_KNX_HS_IU_C_MODE_BIT) / 2] + " mode", out name, out allowedValues);
                return;
            }
            // For example, spec 26 is offset 2, name index 1 (Mid), and even, so it becomes
            // Control_Fan speed Mid.
            if (specIndex >= SIG_KNX_HS_IU_C_FANSPEED_BIT && specIndex < SIG_KNX_HS_IU_C_VANEPOS_ENUM)
            {
                GetBitTexts(specIndex - SIG_KNX_HS_IU_C_FANSPEED_BIT, "Fan speed " + FAN_BIT_NAMES[(specIndex - SIG_KNX_HS_IU_C_FANSPEED_BIT) / 2], out name, out allowedValues);
                return;
            }
            // For example, spec 41 is offset 7, position 7 / 2 + 1 = 4, and odd, so it becomes
            // Status_Air louver Pos4.
            if (specIndex >= SIG_KNX_HS_IU_C_VANEPOS_BIT && specIndex < SIG_KNX_HS_IU_C_VANEPOS_AUTO)
            {
                GetBitTexts(specIndex - SIG_KNX_HS_IU_C_VANEPOS_BIT, "Air louver Pos" + ((specIndex - SIG_KNX_HS_IU_C_VANEPOS_BIT) / 2 + 1), out name, out allowedValues);
                return;
            }
            switch (specIndex)
            {
                case SIG_KNX_HS_IU_C_ONOFF: name = "Control_On/Off"; allowedValues = "0-Off, 1-On"; break;
                case SIG_KNX_HS_IU_S_ONOFF: name = "Status_On/Off"; allowedValues = "0-Off, 1-On"; break;
                case SIG_KNX_HS_IU_C_MODE_HVAC: name = "Control_Operating mode"; dpt = DPT_HVAC_MODE; allowedValues = "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry"; break;
                case SIG_KNX_HS_IU_S_MODE_HVAC: name = "Status_Operating mode"; dpt = DPT_HVAC_MODE; allowedValues = "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry"; break;
                case SIG_KNX_HS_IU_C_MODE_ENUM: name = "Control_Operating mode"; dpt = DPT_UNSIGNED; allowedValues = "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool"; break;
                case SIG_KNX_HS_IU_S_MODE_ENUM: name = "Status_Operating mode"; dpt = DPT_UNSIGNED; allowedValues = "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool"; break;
                case SIG_KNX_HS_IU_C_MODE_COOLHEAT: name = "Control_Mode Cool/Heat"; dpt = DPT_COOLHEAT; allowedValues = "0-Cool, 1-Heat"; break;
                case SIG_KNX_HS_IU_S_MODE_COOLHEAT: name = "Status_Mode Cool/Heat"; dpt = DPT_COOLHEAT; allowedValues = "0-Cool, 1-Heat"; break;
                case SIG_KNX_HS_IU_C_HEATMODE_ON: name = "Control_Heat mode&ON"; dpt = DPT_PERCENTAGE; allowedValues = "0%-Off, 1..100%-On and Heat mode"; break;
                case SIG_KNX_HS_IU_C_COOLMODE_ON: name = "Control_Cool mode&ON"; dpt = DPT_PERCENTAGE; allowedValues = "0%-Off, 1..100%-On and Cool mode"; break;
                case SIG_KNX_HS_IU_C_FANSPEED_ENUM: name = "Control_Fan speed"; dpt = DPT_UNSIGNED; allowedValues = "1-Low, 2-Mid, 3-High"; break;
                case SIG_KNX_HS_IU_S_FANSPEED_ENUM: name = "Status_Fan speed"; dpt = DPT_UNSIGNED; allowedValues = "1-Low, 2-Mid, 3-High"; break;
                case SIG_KNX_HS_IU_C_FANSPEED_SCALE: name = "Control_Fan speed"; dpt = DPT_PERCENTAGE; allowedValues = "0..33%-Low, 34..67%-Mid, 68..100%-High"; break;
                case SIG_KNX_HS_IU_S_FANSPEED_SCALE: name = "Status_Fan speed"; dpt = DPT_PERCENTAGE; allowedValues = "33%-Low, 67%-Mid, 100%-High"; break;
                case SIG_KNX_HS_IU_C_VANEPOS_ENUM: name = "Control_Air louver position"; dpt = DPT_UNSIGNED; allowedValues = "1-Pos1, 2-Pos2 .. 7-Pos7"; break;
                case SIG_KNX_HS_IU_S_VANEPOS_ENUM: name = "Status_Air louver position"; dpt = DPT_UNSIGNED; allowedValues = "1-Pos1, 2-Pos2 .. 7-Pos7"; break;
                case SIG_KNX_HS_IU_C_VANEPOS_SCALE: name = "Control_Air louver position"; dpt = DPT_PERCENTAGE; allowedValues = "14%-Pos1, 28%-Pos2, 42%-Pos3, 57%-Pos4, 71%-Pos5, 85%-Pos6, 100%-Pos7"; break;
                case SIG_KNX_HS_IU_S_VANEPOS_SCALE: name = "Status_Air louver position"; dpt = DPT_PERCENTAGE; allowedValues = "14%-Pos1, 28%-Pos2, 42%-Pos3, 57%-Pos4, 71%-Pos5, 85%-Pos6, 100%-Pos7"; break;
                case SIG_KNX_HS_IU_C_VANEPOS_AUTO: name = "Control_Air louver Auto"; allowedValues = "1-Auto"; break;
                case SIG_KNX_HS_IU_S_VANEPOS_AUTO: name = "Status_Air louver Auto"; allowedValues = "0-Position, 1-Auto"; break;
                case SIG_KNX_HS_IU_C_SETPOINT: name = "Control_Temperature setpoint (" + unitTemp + ")"; dpt = dptTemp; allowedValues = setpointRange; break;
                case SIG_KNX_HS_IU_S_SETPOINT: name = "Status_Temperature setpoint (" + unitTemp + ")"; dpt = dptTemp; allowedValues = setpointRange; break;
                case SIG_KNX_HS_IU_C_REFTEMP: name = "Control_Reference temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = celsius ? "17..30 ºC" : "63..86 ºF"; break;
                case SIG_KNX_HS_IU_S_REMOTETEMP: name = "Status_Remote sensor temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_INLETTEMP: name = "Status_Inlet temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_OUTLETTEMP: name = "Status_Outlet temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_GASPIPE: name = "Status_Gas pipe temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_LIQUIDPIPE: name = "Status_Liquid pipe temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_ERRORCODE: name = "Status_Error code"; dpt = DPT_UNSIGNED; allowedValues = "0-No error, 1..255-Error code"; break;
                case SIG_KNX_HS_IU_S_FILTERSIGN: name = "Status_Filter sign"; dpt = DPT_ALARM; allowedValues = "0-Normal, 1-Alarm"; break;
                case SIG_KNX_HS_IU_C_FILTERRESET: name = "Control_Filter reset"; dpt = DPT_RESET; allowedValues = "1-Reset"; break;
                case SIG_KNX_HS_IU_S_COMMSTATUS: name = "Status_Communication status"; dpt = DPT_BOOLEAN; allowedValues = "0-Not exist, 1-Exist"; break;
                case SIG_KNX_HS_IU_C_ALLOW_ONOFF: name = "Control_Allow On/Off from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_S_ALLOW_ONOFF: name = "Status_Allow On/Off from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_C_ALLOW_MODE: name = "Control_Allow mode from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_S_ALLOW_MODE: name = "Status_Allow mode from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_C_ALLOW_SETPOINT: name = "Control_Allow setpoint from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_S_ALLOW_SETPOINT: name = "Status_Allow setpoint from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_C_ALLOW_FAN: name = "Control_Allow fan speed from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_S_ALLOW_FAN: name = "Status_Allow fan speed from RC"; dpt = DPT_BOOLEAN; allowedValues = "0-Allowed, 1-Not allowed"; break;
                case SIG_KNX_HS_IU_S_TYPE: name = "Status_Unit type"; dpt = DPT_UNSIGNED; allowedValues = "0-Not Defined, 1-SS, 2-FC, 3-VRF, 4-IU, 5-ES"; break;
                case SIG_KNX_HS_IU_S_ADDRESS: name = "Status_Unit address"; dpt = DPT_UNSIGNED; allowedValues = "1..64"; break;
                case SIG_KNX_HS_IU_S_SYSADDRESS: name = "Status_System address"; dpt = DPT_UNSIGNED; allowedValues = "1..64"; break;
                case SIG_KNX_HS_IU_S_DEHUM: name = "Status_Dehumidification"; dpt = DPT_BOOLEAN; allowedValues = "0-Disabled, 1-Enabled"; break;
                case SIG_KNX_HS_IU_C_DEHUM_CORRECT: name = "Control_Dehumidification correction"; dpt = DPT_UNSIGNED; allowedValues = "0-Standard, 1-Correction -1 ºC, 2-Correction -2 ºC"; break;
                case SIG_KNX_HS_IU_S_DEHUM_CORRECT: name = "Status_Dehumidification correction"; dpt = DPT_UNSIGNED; allowedValues = "0-Standard, 1-Correction -1 ºC, 2-Correction -2 ºC"; break;
                case SIG_KNX_HS_IU_S_COMP_STOPCAUSE: name = "Status_Compressor stop cause"; dpt = DPT_UNSIGNED; allowedValues = "255-Operation Off, Other-See manual"; break;
                case SIG_KNX_HS_IU_S_VALVE_OPEN: name = "Status_Indoor expansion valve opening"; dpt = DPT_PERCENTAGE; allowedValues = "0..100 %"; break;
                case SIG_KNX_HS_IU_S_OPCONDITION: name = "Status_Operating condition"; dpt = DPT_UNSIGNED; allowedValues = "0-Off, 1-Thermo Off, 2-Thermo On, 3-Alarm"; break;
                case SIG_KNX_HS_IU_S_SW_TEMP: name = "Status_RC switch temperature (" + unitTemp + ")"; dpt = dptTemp; allowedValues = sensorRange; break;
                case SIG_KNX_HS_IU_S_SW_CONFIG: name = "Status_RC switch configuration"; dpt = DPT_BOOLEAN; allowedValues = "0-Without RCS, 1-With RCS"; break;
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL:
                case SIG_KNX_HS_IU_S_CONSUM_TODAY:
                case SIG_KNX_HS_IU_S_CONSUM_YESTERDAY:
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL_HEAT:
                case SIG_KNX_HS_IU_S_CONSUM_TODAY_HEAT:
                case SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_HEAT:
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL_COOL:
                case SIG_KNX_HS_IU_S_CONSUM_TODAY_COOL:
                case SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_COOL:
                    // The energy DPT follows the unit setting: 13.013 for kWh and 13.010 for Wh.
                    // This is the same switch that picks CONV_CONSUM_KWH in GetUnitSignals.
                    bool kwh = mExternal.ConsumptionFunc.Units == MeterUnits.KWH;
                    name = "Status_" + GetConsumptionName(specIndex);
                    dpt = kwh ? "13.013: active energy (kWh)" : "13.010: active energy (Wh)";
                    allowedValues = kwh ? "kWh" : "Wh";
                    break;
            }
        }

        private static string GetConsumptionName(int specIndex)
        {
            switch (specIndex)
            {
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL: return "Consumption total";
                case SIG_KNX_HS_IU_S_CONSUM_TODAY: return "Consumption today";
                case SIG_KNX_HS_IU_S_CONSUM_YESTERDAY: return "Consumption yesterday";
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL_HEAT: return "Consumption total heat";
                case SIG_KNX_HS_IU_S_CONSUM_TODAY_HEAT: return "Consumption today heat";
                case SIG_KNX_HS_IU_S_CONSUM_YESTERDAY_HEAT: return "Consumption yesterday heat";
                case SIG_KNX_HS_IU_S_CONSUM_TOTAL_COOL: return "Consumption total cool";
                case SIG_KNX_HS_IU_S_CONSUM_TODAY_COOL: return "Consumption today cool";
                // The default also catches any index outside the consumption range.
                default: return "Consumption yesterday cool";
            }
        }

        /// <summary>
        /// Texts of a 1-bit object; an even offset is the control, an odd one its status.
        /// </summary>
        private static void GetBitTexts(int offset, string function, out string name, out string allowedValues)
        {
            // For example, offset 2 with "Heat mode" gives Control_Heat mode with "1-Set Heat
            // mode", and offset 3 gives the matching status with active and not active values.
            if (offset % 2 == 0)
            {
                name = "Control_" + function;
                allowedValues = "1-Set " + function;
            }
            else
            {
                name = "Status_" + function;
                allowedValues = "0-" + function + " not active, 1-" + function + " active";
            }
        }

        private string GetAllowedValues(int unitIndex, int ouIndex, int specIndex)
        {
            // The name and DPT are computed and then discarded.
            GetSignalTexts(unitIndex, ouIndex, specIndex, out _, out _, out string allowedValues);
            return allowedValues;
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            return projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion();
        }

        public override void RecreateSignals(Version projVersion)
        {
            // The objects reference the conversions by index, so they are rebuilt first.
            InitializeConversions();
            RebuildAndRestore();
        }

        /// <summary>
        /// Copies the user's enabled state, group addresses and updatable flags onto the rebuilt
        /// objects. A saved signal is matched by unit, outdoor unit, signal spec and HS signal; one
        /// that no longer exists is dropped.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> userKnxObjects, List<HsObject> userHsObjects)
        {
            // Pairs beyond the end of the shorter list are skipped.
            for (int i = 0; i < userKnxObjects.Count && i < userHsObjects.Count; i++)
            {
                HsObject userHsObject = userHsObjects[i];
                // For example, after the mode DPT is switched to 5.x, the old 20.105 objects
                // (specs 2 and 3) find no match and are dropped, while on/off and setpoint keep
                // their addresses.
                int index = mExternal.HsObjects.FindIndex(x => x.UnitID == userHsObject.UnitID && x.Ouid == userHsObject.Ouid
                    && x.SignalSpecIndex == userHsObject.SignalSpecIndex && x.SignalIndex == userHsObject.SignalIndex);
                if (index != -1)
                {
                    // The rebuilt object is copied and only these fields are overwritten. W and R
                    // keep the values the rebuild gave.
                    mInternal.KnxObjects[index] = new KnxComObject(mInternal.KnxObjects[index])
                    {
                        Enabled = userKnxObjects[i].Enabled,
                        SendingGA = userKnxObjects[i].SendingGA,
                        ListeningGAList = userKnxObjects[i].ListeningGAList,
                        Ri = userKnxObjects[i].Ri,
                        U = userKnxObjects[i].U,
                        T = userKnxObjects[i].T
                    };
                }
            }
        }

        /// <summary>
        /// Operations and remapping tables of the signal table. A LUT operation points at the
        /// remapping with its own index; the second parameter is 0 for a value table, 1 for a
        /// table of upper limits and 4 for a single-value table (1-bit objects).
        /// KNX side values: 20.105 mode 0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry; enumerated mode
        /// 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool. HS side values: indoor mode 0-Cool, 1-Dry, 2-Fan,
        /// 3-Heat, 4-Auto; mode for all units 0-Heat, 1-Dry, 2-Fan, 3-Cool, 4-Auto; fan speed
        /// 0-Low, 1-Mid, 2-High; air louver 0..6 Pos1..Pos7, 7-Auto.
        /// </summary>
        public void InitializeConversions()
        {
            // All three lists are cleared, so the add order below makes each operation's and
            // remapping's position equal to its CONV_ index. Reordering the calls would shift
            // those positions.
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();
            // For example, KNX 9 (Fan) is sent as HS 2 (Fan). A status object uses the inverse,
            // turning HS 0 (Cool) back into KNX 3.
            AddLut(CONV_MODE_HVAC, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 4, 3, 0, 2, 1 });
            AddLut(CONV_MODE_ENUM, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 3, 1, 2, 0 });
            // For Cool/Heat, KNX 0 sends HS 0 (Cool) and KNX 1 sends HS 3 (Heat).
            AddLut(CONV_MODE_COOLHEAT, 0, new float[] { 0, 1 }, new float[] { 0, 3 });
            for (int k = 0; k < MODE_BITS.Length; k++)
            {
                // Each mode bit gets a single-value table in which KNX 1 sends MODE_BITS[k]. For
                // example, the Heat bit sends 3.
                AddLut(CONV_MODE_BIT + k, 4, new float[] { 1 }, new float[] { MODE_BITS[k] });
            }
            AddLut(CONV_FANSPEED_ENUM, 0, new float[] { 1, 2, 3 }, new float[] { 0, 1, 2 });
            // This is a table of upper limits. For example, 50% is above 33 and not above 67, so
            // it sends 1 (Mid).
            AddLut(CONV_FANSPEED_SCALE, 1, new float[] { 33, 67, 100 }, new float[] { 0, 1, 2 });
            for (int k = 0; k < FAN_BIT_NAMES.Length; k++)
            {
                AddLut(CONV_FANSPEED_BIT + k, 4, new float[] { 1 }, new float[] { k });
            }
            AddLut(CONV_VANEPOS_ENUM, 0, new float[] { 1, 2, 3, 4, 5, 6, 7 }, new float[] { 0, 1, 2, 3, 4, 5, 6 });
            // The same rule applies to the air louver. For example, 30% falls in (28, 42] and
            // sends 2 (Pos3).
            AddLut(CONV_VANEPOS_SCALE, 1, new float[] { 14, 28, 42, 57, 71, 85, 100 }, new float[] { 0, 1, 2, 3, 4, 5, 6 });
            for (int k = 0; k < VANE_POSITIONS; k++)
            {
                AddLut(CONV_VANEPOS_BIT + k, 4, new float[] { 1 }, new float[] { k });
            }
            AddLut(CONV_VANEPOS_AUTO, 4, new float[] { 1 }, new float[] { 7 });
            // The mode for all units uses the other HS numbering. KNX 1 (Heat) sends 0 and KNX 3
            // (Cool) sends 3.
            AddLut(CONV_ALL_MODE_HVAC, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 4, 0, 3, 2, 1 });
            AddLut(CONV_ALL_MODE_ENUM, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 0, 1, 2, 3 });
            // Consumption: the arithmetic pair of the HS consumption siblings (kWh signals and kWh
            // Modbus meters).
            mOperations.Add(JalvirixConversion.CreateConversion(CONV_CONSUM_KWH, ConversionType.ARITH, 3, 1, 0, 0));
            // The two arithmetic operations add no remapping, so the remapping list ends at
            // CONV_ALL_MODE_ENUM while the operations go on to 26.
            mOperations.Add(JalvirixConversion.CreateConversion(CONV_METER_KWH, ConversionType.ARITH, -3, 1, 0, 0));
        }

        private void AddLut(int index, int mode, float[] received, float[] sent)
        {
            // The operation's own index is passed as its remapping index, so a LUT operation
            // always points at the remapping added with it.
            mOperations.Add(JalvirixConversion.CreateConversion(index, ConversionType.LUT_REMAP, index, mode, 0, 0));
            // The table size is the length of received.
            mRemappings.Add(JalvirixConversion.CreateRemapping(index, received.Length, 0, 0, received, sent));
        }
        #endregion SIGNALS

        #region GRID_AND_RULES
        public override List<int> GetListVisibleCols()
        {
            // Internal columns start at 0, and external ones start at the internal column count.
            List<int> visibleCols = new List<int>();
            mInternal.GetVisibleColumns(visibleCols, 0);
            mExternal.GetVisibleColumns(visibleCols, mInternal.ColumnsCount);
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            // ConversionsEnabled always returns false here, so no conversion columns are added.
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columns;
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // Only internal flag columns cycle to a next value. Every other column gets two
            // spaces.
            if (columnIndex < mInternal.ColumnsCount)
            {
                return mInternal.GetNextFlagValue((string)value, columnIndex);
            }
            return "  ";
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
            // The BACnet naming and instance controls are hidden, and only KNX auto-enumeration is
            // hooked up.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct autoEnum = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            // Nothing is stored unless the enumeration succeeds. Each selected cell's row is then
            // stored through its ConfigID, so a later rebuild keeps the new addresses.
            if (mInternal.AutoEnumGroupAddresses(autoEnum.StartAddress, autoEnum.Increment, autoEnum.Level, cells, mInternal.ColumnsCount))
            {
                foreach (DataGridViewCell cell in cells)
                {
                    StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
                }
                UpdateNeedSave?.Invoke(sender, e);
            }
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            if (columnIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckColumnMultiselect(columnIndex);
            }
            if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckColumnMultiselect(columnIndex);
            }
            // Columns beyond both protocols allow multi-change.
            return true;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // An object counts as enabled when its HS device is, regardless of the KNX object's
            // own flag.
            return mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]);
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the KNX side checks values here. HS columns are not passed to any check.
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
            // This KNX-side tooltip shows the allowed values that GetSignalTexts gives for the
            // object's spec index.
            return GetAllowedValues(hsObject.UnitID, hsObject.Ouid, hsObject.SignalSpecIndex);
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            HsObject hsObject = mExternal.HsObjects[objIndex];
            // The HS-side tooltip is keyed by the HS signal index instead, and it also depends on
            // the temperature and working modes.
            return JalvirixHs.GetSignalAllowedValues(hsObject.SignalIndex, hsObject.Ouid, hsObject.UnitID, mExternal.TemperatureMode, mExternal.WorkingMode, hsObject.IsStatus);
        }

        /// <summary>
        /// A border separates rows of different units or outdoor units.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index one past the end has no row to compare against.
                if (objIndex == mExternal.HsObjects.Count)
                {
                    return false;
                }
                // For example, going from the last outdoor row to the first indoor row changes
                // both UnitID and Ouid, so a border is drawn.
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
            // With hiding on, a row shows only when its unit is enabled and its object is enabled.
            row.Visible = !HideDisabledRows || (mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled);
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // Two extra Excel values are written per row, in the same order as the headers from
            // AddSpecificExcelColumnValues.
            values = new List<string>
            {
                mExternal.HsObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.HsObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string> { "Sig Specific Index", "Sig Internal Index" };
            return true;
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
            // Only the licences of the KTS platform are offered.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The two brands differ only in their order code.
            return _isHitachi ? new string[] { "INKNXHITxxxOvoo" } : new string[] { "INKNXHISxxxOvoo" };
        }
        #endregion WELCOME_SCREEN
    }
}
