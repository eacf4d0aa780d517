/*
 * Connects a KNX-facing HVAC object set (mInternal) to an SM-side unit and signal set (mExternal)
 * within one gateway project, and can add a binary-input or Modbus-master block for energy meters.
 * The constructor forwards events from mInternal to this class's own events, so grids and the main
 * form are told of changes. PreXBLActions must run before the XBL configuration nodes are built.
 * It rebuilds the enabled object lists, joins repeated status signals into link tables, and
 * allocates the extra meter protocol. It then builds the conversions and rewrites each enabled KNX
 * object's external ID. UpdateProjectLicense sets the unit and object limits that GetMaxSignals
 * reports.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.SM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT : IntesisProject
    {
        // Signals of Outdoor units
        private const int SIG_KNX_SM_OU_COMM_ERROR = 0;
        private const int SIG_KNX_SM_OU_ADDRESSING_ERROR = 0; // OU Error code

        // Signals of ALL units
        private const int SIG_KNX_SM_ALL_ONOFF = 1;
        /// <summary>
        /// Signals shared by all units take indices 1 to 10, directly after the outdoor-unit index
        /// 0.
        /// </summary>
        private const int SIG_KNX_SM_ALL_OPMODE_HVAC = 2;
        private const int SIG_KNX_SM_ALL_OPMODE_1BYTE = 3;
        private const int SIG_KNX_SM_ALL_OPMODE_LEGACY = 4;
        private const int SIG_KNX_SM_ALL_FANSPEED = 5;
        private const int SIG_KNX_SM_ALL_FANSPEED_AUTO = 6;
        private const int SIG_KNX_SM_ALL_VANEPOSITION = 7;
        private const int SIG_KNX_SM_ALL_SETPOINT = 8;
        private const int SIG_KNX_SM_ALL_VENT_ONOFF = 9;
        private const int SIG_KNX_SM_ALL_HOTWATER_ONOFF = 10;

        // Command
        private const int SIG_KNX_SM_IU_C_ONOFF = 0;
        /// <summary>
        /// Most indoor-unit commands take even indices, and the matching status takes the next odd
        /// one. For example, on/off has command 0 and status 1. Indices 10 and 11 are both
        /// commands.
        /// </summary>
        private const int SIG_KNX_SM_IU_C_OPMODE_HVAC = 2;
        private const int SIG_KNX_SM_IU_C_OPMODE_1BYTE = 4;
        private const int SIG_KNX_SM_IU_C_OPMODE_LEGACY = 6;
        private const int SIG_KNX_SM_IU_C_MODE_COOLHEAT = 8;
        private const int SIG_KNX_SM_IU_C_MODEON_HEAT = 10;
        private const int SIG_KNX_SM_IU_C_MODEON_COOL = 11;
        private const int SIG_KNX_SM_IU_C_MODE_AUTO = 12;
        private const int SIG_KNX_SM_IU_C_MODE_HEAT = 14;
        private const int SIG_KNX_SM_IU_C_MODE_COOL = 16;
        private const int SIG_KNX_SM_IU_C_MODE_FAN = 18;
        private const int SIG_KNX_SM_IU_C_MODE_DRY = 20;
        private const int SIG_KNX_SM_IU_C_MODE_COOLSTORAGE = 22;
        private const int SIG_KNX_SM_IU_C_MODE_HEATSTORAGE = 24;
        private const int SIG_KNX_SM_IU_C_FANSPEED_ENUM = 26;
        private const int SIG_KNX_SM_IU_C_FANSPEED_SCALE = 28;
        private const int SIG_KNX_SM_IU_C_FANSPEED_LOW = 30;
        private const int SIG_KNX_SM_IU_C_FANSPEED_MID = 32;
        private const int SIG_KNX_SM_IU_C_FANSPEED_HIGH = 34;
        private const int SIG_KNX_SM_IU_C_FANSPEED_MANAUTO = 36;
        private const int SIG_KNX_SM_IU_C_VANES_SWING = 38;
        private const int SIG_KNX_SM_IU_C_SETPOINT = 40;
        // Status
        private const int SIG_KNX_SM_IU_S_ONOFF = 1;
        private const int SIG_KNX_SM_IU_S_OPMODE_HVAC = 3;
        private const int SIG_KNX_SM_IU_S_OPMODE_1BYTE = 5;
        private const int SIG_KNX_SM_IU_S_OPMODE_LEGACY = 7;
        private const int SIG_KNX_SM_IU_S_MODE_COOLHEAT = 9;
        private const int SIG_KNX_SM_IU_S_MODE_AUTO = 13;
        private const int SIG_KNX_SM_IU_S_MODE_HEAT = 15;
        private const int SIG_KNX_SM_IU_S_MODE_COOL = 17;
        private const int SIG_KNX_SM_IU_S_MODE_FAN = 19;
        private const int SIG_KNX_SM_IU_S_MODE_DRY = 21;
        private const int SIG_KNX_SM_IU_S_MODE_COOLSTORAGE = 23;
        private const int SIG_KNX_SM_IU_S_MODE_HEATSTORAGE = 25;
        private const int SIG_KNX_SM_IU_S_FANSPEED_ENUM = 27;
        private const int SIG_KNX_SM_IU_S_FANSPEED_SCALE = 29;
        private const int SIG_KNX_SM_IU_S_FANSPEED_LOW = 31;
        private const int SIG_KNX_SM_IU_S_FANSPEED_MID = 33;
        private const int SIG_KNX_SM_IU_S_FANSPEED_HIGH = 35;
        private const int SIG_KNX_SM_IU_S_FANSPEED_MANAUTO = 37;
        private const int SIG_KNX_SM_IU_S_VANES_SWING = 39;
        private const int SIG_KNX_SM_IU_S_SETPOINT = 41;
        // Command / Status
        private const int SIG_KNX_SM_IU_S_AC_TEMP = 42;
        /// <summary>
        /// From 42 onward, command and status constants interleave one by one instead of in
        /// separate blocks.
        /// </summary>
        private const int SIG_KNX_SM_IU_C_KNX_TEMP = 43;
        private const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU = 44;
        private const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU = 45;
        private const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU = 46;
        private const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU = 47;
        private const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU = 48;
        private const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU = 49;
        private const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU = 50;
        private const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU = 51;
        private const int SIG_KNX_SM_IU_S_DISCH_CURRTEMP = 52;
        private const int SIG_KNX_SM_IU_S_ERROR_CODE = 53;
        private const int SIG_KNX_SM_IU_S_ERROR_CHILLERERROR = 54;
        private const int SIG_KNX_SM_IU_S_ERROR_CHILLERNUM = 55;
        private const int SIG_KNX_SM_IU_S_FILTER_SIGN = 56;
        private const int SIG_KNX_SM_IU_C_FILTER_RESET = 57;
        private const int SIG_KNX_SM_IU_S_COMM_STATUS = 58;
        private const int SIG_KNX_SM_IU_C_RC_DISABLED = 59;
        private const int SIG_KNX_SM_IU_S_RC_DISABLED = 60;
        private const int SIG_KNX_SM_IU_C_BUZZERSOUND = 61;
        private const int SIG_KNX_SM_IU_S_TYPE = 62;
        private const int SIG_KNX_SM_IU_C_HW_ONOFF = 63;
        private const int SIG_KNX_SM_IU_S_HW_ONOFF = 64;
        private const int SIG_KNX_SM_IU_C_HW_MODE_HEHT = 65;
        private const int SIG_KNX_SM_IU_S_HW_MODE_HEHT = 66;
        private const int SIG_KNX_SM_IU_C_HW_MODE_EHS = 67;
        private const int SIG_KNX_SM_IU_S_HW_MODE_EHS = 68;
        private const int SIG_KNX_SM_IU_C_HW_ECOMODE = 69;
        private const int SIG_KNX_SM_IU_S_HW_ECOMODE = 70;
        private const int SIG_KNX_SM_IU_C_HW_STANDBYMODE = 71;
        private const int SIG_KNX_SM_IU_S_HW_STANDBYMODE = 72;
        private const int SIG_KNX_SM_IU_C_HW_POWERMODE = 73;
        private const int SIG_KNX_SM_IU_S_HW_POWERMODE = 74;
        private const int SIG_KNX_SM_IU_C_HW_FORCEMODE = 75;
        private const int SIG_KNX_SM_IU_S_HW_FORCEMODE = 76;
        private const int SIG_KNX_SM_IU_C_HW_SETPOINT_HE = 77;
        private const int SIG_KNX_SM_IU_S_HW_SETPOINT_HE = 78;
        private const int SIG_KNX_SM_IU_C_HW_SETPOINT_HT = 79;
        private const int SIG_KNX_SM_IU_S_HW_SETPOINT_HT = 80;
        private const int SIG_KNX_SM_IU_C_HW_SETPOINT_EHS = 81;
        private const int SIG_KNX_SM_IU_S_HW_SETPOINT_EHS = 82;
        private const int SIG_KNX_SM_IU_S_HW_CURRTEMP = 83;
        private const int SIG_KNX_SM_IU_S_WI_TEMP = 84;
        private const int SIG_KNX_SM_IU_S_WO_TEMP = 85;
        private const int SIG_KNX_SM_IU_C_WO_SETPOINT_HE = 86;
        private const int SIG_KNX_SM_IU_S_WO_SETPOINT_HE = 87;
        private const int SIG_KNX_SM_IU_C_WO_SETPOINT_HT = 88;
        private const int SIG_KNX_SM_IU_S_WO_SETPOINT_HT = 89;
        private const int SIG_KNX_SM_IU_C_WO_SETPOINT_EHS = 90;
        private const int SIG_KNX_SM_IU_S_WO_SETPOINT_EHS = 91;
        private const int SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER = 92;
        private const int SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER = 93;
        private const int SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP = 94;
        private const int SIG_KNX_SM_IU_C_VENT_ONOFF = 95;
        private const int SIG_KNX_SM_IU_S_VENT_ONOFF = 96;
        private const int SIG_KNX_SM_IU_C_VENT_OPMODE = 97;
        private const int SIG_KNX_SM_IU_S_VENT_OPMODE = 98;
        private const int SIG_KNX_SM_IU_C_VENT_BYPASSMODE = 99;
        private const int SIG_KNX_SM_IU_S_VENT_BYPASSMODE = 100;
        private const int SIG_KNX_SM_IU_C_VENT_HEATEXMODE = 101;
        private const int SIG_KNX_SM_IU_S_VENT_HEATEXMODE = 102;
        private const int SIG_KNX_SM_IU_C_VENT_SLEEPMODE = 103;
        private const int SIG_KNX_SM_IU_S_VENT_SLEEPMODE = 104;
        private const int SIG_KNX_SM_IU_C_VENT_AUTOMODE = 105;
        private const int SIG_KNX_SM_IU_S_VENT_AUTOMODE = 106;
        private const int SIG_KNX_SM_IU_C_VENT_FS_ENUM = 107;
        private const int SIG_KNX_SM_IU_S_VENT_FS_ENUM = 108;
        private const int SIG_KNX_SM_IU_C_VENT_FS_SCALING = 109;
        private const int SIG_KNX_SM_IU_S_VENT_FS_SCALING = 110;
        private const int SIG_KNX_SM_IU_C_VENT_FS_LOW = 111;
        private const int SIG_KNX_SM_IU_S_VENT_FS_LOW = 112;
        private const int SIG_KNX_SM_IU_C_VENT_FS_HIGH = 113;
        private const int SIG_KNX_SM_IU_S_VENT_FS_HIGH = 114;
        private const int SIG_KNX_SM_IU_C_VENT_FS_TURBO = 115;
        private const int SIG_KNX_SM_IU_S_VENT_FS_TURBO = 116;
        private const int SIG_KNX_SM_IU_C_WINDFREE = 117;
        private const int SIG_KNX_SM_IU_S_WINDFREE = 118;
        private const int SIG_KNX_SM_IU_C_AIRCLEAN = 119;
        private const int SIG_KNX_SM_IU_S_AIRCLEAN = 120;
        private const int SIG_KNX_SM_IU_C_360CST = 121;
        private const int SIG_KNX_SM_IU_S_360CST = 122;

        // Consumption signals (Indoor units)
        private const int SIG_KNX_SM_CONS_YESTERDAY = 123;
        /// <summary>
        /// Consumption indices come in threes of yesterday, today and total: overall at 123 to 125,
        /// heat at 126 to 128 and cool at 129 to 131.
        /// </summary>
        private const int SIG_KNX_SM_CONS_TODAY = 124;
        private const int SIG_KNX_SM_CONS_TOTAL = 125;
        private const int SIG_KNX_SM_CONS_YESTERDAY_HEAT = 126;
        private const int SIG_KNX_SM_CONS_TODAY_HEAT = 127;
        private const int SIG_KNX_SM_CONS_TOTAL_HEAT = 128;
        private const int SIG_KNX_SM_CONS_YESTERDAY_COOL = 129;
        private const int SIG_KNX_SM_CONS_TODAY_COOL = 130;
        private const int SIG_KNX_SM_CONS_TOTAL_COOL = 131;

        // Object memory
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Allocated only by PreXBLActions when consumption uses a Modbus master, and null until
        /// then.
        /// </summary>
        private ExternalMbm mExtraMBM;
        private SelroTor.V6CommObject _mComm;
        // Internal protocol
        #region Internal

        public InternalKnx_Hvac mInternal{ get; set; }

        #endregion

        // External protocol
        #region External

        public ExternalSM mExternal{ get; set; }

        #endregion

        /// <summary>
        /// These events are raised by the private relay handlers at the end of the class, which
        /// forward notifications coming from mInternal.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;

        /// <summary>
        /// Builds the address store, the KNX HVAC side with the COMMON data-point selection, and
        /// the SM side. Handlers are attached to mInternal right after it is created, so its grid
        /// updates, auto-enumeration requests and default-address parsing reach this project.
        /// </summary>
        public JalvirixProjectKnxSm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
                        : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
			mInternal.AutoEnumKNXGroupAddress += new EventHandler(AutoEnumKNXGroupAddress);
			mInternal.ParseDefaultGANode += new EventHandler(ParseDefaultGANode);
			mExternal = new ExternalSM(initializeForm);
            // Registers OEM code 0 in the base project's list.
            OemCodes.Add(0);
        }

        /// <summary>
        /// Passes the original sender and arguments through, so the main form sees the object that
        /// asked for enumeration.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // Invoke callback to main form
            AutoEnumKNXColMainHandler(sender, e);
        }

        private void ParseDefaultGANode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a default three-level KNX group address for a signal. unitIndex -1 selects
        /// outdoor units. Other unitIndex values fall into bands of 15 units, using the constants
        /// as thresholds 15, 30, 45 and 60.
        /// </summary>
        private string GetDefaultGAValue(int unitIndex, int ou, int signalIdx)
        {
            // Makes the signal number 1-based, so signal 0 maps to sub-address 1.
            signalIdx++;

            ushort addr;

            if (unitIndex == -1)
            {
                // Outdoor units
                if (ou == -1) // Requesting index is the first in sequence
                {
                    // With no outdoor unit given, the 1-based signal number is used directly as
                    // the raw 16-bit address.
                    addr = (ushort)signalIdx;
                }
                else
                {
                    // Outdoor units signals belong main group 0, and middle group 1...
                    JalvirixKnx.ConvertStringToKNXAddress("0" + "/1/" + (ou + 1).ToString(), out addr);
                }
            }
            else
            {
                // Indoor units
                if (unitIndex < SIG_KNX_SM_IU_S_MODE_HEAT)
                {
                    // Units 0 to 14 use middle group 1 and main group unitIndex+1. For example,
                    // unitIndex 3 with signalIdx 4 gives "4/1/5".
                    JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1).ToString() + "/1/" + signalIdx.ToString(), out addr);
                }
                else if (unitIndex < SIG_KNX_SM_IU_C_FANSPEED_LOW)
                {
                    // Units 15 to 29 restart the main group at 1 under middle group 2, so
                    // unitIndex 15 gives "1/2/…".
                    JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_MODE_HEAT).ToString() + "/2/" + signalIdx.ToString(), out addr);
                }
                else if (unitIndex < SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU)
                {
                    // Units 30 to 44 use middle group 3 with main group unitIndex-29.
                    JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_C_FANSPEED_LOW).ToString() + "/3/" + signalIdx.ToString(), out addr);
                }
                else if (unitIndex < SIG_KNX_SM_IU_S_RC_DISABLED)
                {
                    // Units 45 to 59 use middle group 4 with main group unitIndex-44.
                    JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU).ToString() + "/4/" + signalIdx.ToString(), out addr);
                }
                else
                {
                    // Units 60 and above use middle group 5 with main group unitIndex-59. No upper
                    // bound is checked here.
                    JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_RC_DISABLED).ToString() + "/5/" + signalIdx.ToString(), out addr);
                }
            }

            // Formats the numeric address back as a three-level string, honouring the internal
            // protocol's extended-address setting.
            return JalvirixKnx.ConvertKNXAddressToString(addr, 3, mInternal.UseExtendedAddresses);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override AppId ApplicationID
        {
            get { return AppId.SM_ACN_KNX; }
        }

        public override PlatformGw Platform
        {
            get { return PlatformGw.RT_AIR; }
        }

        // Parse internal protocol
        public override void ParseInternalProtocol(XmlNode node)
        {
            // KNX has specific treatment for parsing internal protocol
            mInternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// The node argument is passed straight on. The returned element comes from the KNX side.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        // Parse external protocol
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        // Create configuration node for internal protocol
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        // Create configuration node for external protocol
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // The final -1 argument is passed unchanged to the SM side's builder.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // ExternalExtraProtocol is set by PreXBLActions. Any value other than BI takes the
            // mExtraMBM branch, and mExtraMBM is allocated only in PreXBLActions' Modbus-master
            // case. So this call expects PreXBLActions to have run with that consumption
            // configuration.
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
            else
            {
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: meters, enabled lists, link tables, units array, extra
        /// structure, conversions, then final external IDs. Later steps read what earlier ones
        /// produced. Any exception stops the sequence and returns false.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Allocate new Lookup Table
                ProjectLinkTable = new LinkTable();
                // Reset first, so a project without consumption metering ends with NONE.
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // A meter is enabled only if some assignment points at its position. For example,
                // with three meters and assignments to indices 0 and 2, meters 0 and 2 are enabled
                // and meter 1 is disabled.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // Allocate memory
                    mExtraBI = new ExternalBinaryInputs();

                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    // Load meters
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    var meterIdx = 0;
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
                        // Every meter is copied, enabled or not, so list positions match the meter
                        // indices used by the assignments.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == (int)MeterInputMode.MODBUS_MASTER)
                {
                    // Allocate memory
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);

                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    // Load meters
                    mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
                    // This branch only sets each meter's Enabled flag and leaves EnabledMbmObjects
                    // empty.
                    var meterIdx = 0;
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

                // Load KNX objects and their external mapping
                mInternal.EnabledKnxObjects = new List<KnxComObject>();

                // Load Units
                mExternal.EnabledUnitList = new List<SMUnit>();

                // Load OU Units
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();

                // Load SM objects
                mExternal.EnabledSMObjects = new List<SMObject>();
                // Load enabled objects first
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    // KnxObjects and SmObjects are read in parallel, so the i-th KNX object pairs
                    // with the i-th SM object. Both copies take their position in the enabled
                    // lists as external ID. For example, if objects 0, 3 and 5 are enabled, they
                    // become 0, 1 and 2 on both sides.
                    if (mInternal.KnxObjects[i].Enabled)
                    {
                        KnxComObject aux = new KnxComObject(mInternal.KnxObjects[i]);
                        // Adjust the external ID
                        aux.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(aux);

                        SMObject aux2 = new SMObject(mExternal.SmObjects[i]);
                        // Adjust the external ID
                        aux2.ExternalID = (short)mExternal.EnabledSMObjects.Count;
                        mExternal.EnabledSMObjects.Add(aux2);
                    }
                }

                // Search same index status in different devices and group them in
                // a linktable
                foreach (SMUnit unit in mExternal.UnitList)
                {
                    List<SMObject> grouppedObjects;
                    List<SMObject> smObjects = mExternal.EnabledSMObjects.Where(x => x.IsStatus && x.UnitID == unit.Index).ToList();
                    // Search repeated indexes (no commands and doesn't have uk signals)
                    foreach (int signalIndex in smObjects.Select(x => x.SignalIndex).Distinct().ToList())
                    {
                        // Objects with signal index -1 are never grouped, even when several share
                        // that value.
                        grouppedObjects = smObjects.Where(x => x.SignalIndex == signalIndex &&
                                                                x.IsStatus &&
                                                                x.SignalIndex != -1).ToList();
                        if (grouppedObjects.Count > 1)
                        {
                            // Create link table.
                            List<int> objects = new List<int>();
                            List<int> converters = new List<int>();
                            int i;
                            int linkTableIndex;
                            foreach (SMObject obj in grouppedObjects)
                            {
                                objects.Add(obj.ExternalID);
                                converters.Add(obj.ConversionID);
                            }
                            // The returned index is what the redirected objects store as their
                            // external ID.
                            linkTableIndex = ProjectLinkTable.CreateLinkTableCollection((int)LinkTable.LinkType.DEFAULT, objects, converters);
                            // Overwrite all the objects with this link table
                            for (i = 0; i < grouppedObjects.Count; i++)
                            {
                                if (grouppedObjects[i].SignalIndex == signalIndex)
                                {
                                    // Update enabled items
                                    int index = mExternal.EnabledSMObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                    if (index != -1)
                                    {
                                        // A modified copy replaces the list entry, and the entry
                                        // is not changed in place. The link-table flag, the table
                                        // index and conversion ID 255 are set together.
                                        var obj = new SMObject(mExternal.EnabledSMObjects[index]);
                                        obj.UseLinkTable = true;
                                        obj.ExternalID = (short)linkTableIndex;
                                        obj.ConversionID = 255;
                                        mExternal.EnabledSMObjects[index] = obj;
                                    }
                                }
                            }
                        }
                    }
                }
                // Fill the units array
                mExternal.MountUnitsArray();

                // Initialize memory Structure
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // Initialize memory object
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == (int)MeterInputMode.MODBUS_MASTER)
                {
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, SIG_KNX_SM_IU_C_MODE_FAN);
                }

                // Configure conversions
                CreateConversionsTable();

                // Create final mapping of external addresses for KNX
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    // At this point the KNX external ID still holds the enabled-list position set
                    // earlier. It is used to find the paired SM object before it is overwritten
                    // below.
                    KnxComObject enabledInternal = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    SMObject enabledExternal = new SMObject(mExternal.EnabledSMObjects[enabledInternal.ExternalID]);
                    // Both indices stay -1 when the SM object belongs to neither an indoor nor an
                    // outdoor unit.
                    int unitIndex = -1;
                    int ouIndex = -1;
                    if (enabledExternal.UnitID != -1)
                    {
                        // Indoor unit
                        unitIndex = JalvirixSM.GetRelativeIUIndex(enabledExternal, mExternal.EnabledUnitList);
                    }
                    else if (enabledExternal.OUid != -1)
                    {
                        // Outdoor unit
                        ouIndex = JalvirixSM.GetRelativeOUIndex(enabledExternal, mExternal.EnabledOUUnits);
                    }
                    // Create External ID
                    enabledInternal.ExternalID = (short)JalvirixSM.ConstructSMExternalID(enabledExternal, unitIndex, ouIndex, false);
                    // The copy with the final external ID replaces the list entry.
                    mInternal.EnabledKnxObjects[i] = enabledInternal;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and a generic message is returned. Lists built so far are
                // left as they are.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts from an empty conversion list, then lets the KNX side, the SM side and, if
        /// active, the Modbus-master side each append their entries using the shared filters and
        /// operations.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // First clear the conversions
                ActiveConversions = new List<Conversion>();
                // The active mappings become mRemappings, assigned directly.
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
                // Exceptions are only logged here, so PreXBLActions carries on even if conversions
                // fail.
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
            // The KNX side is checked first, and the first failure returns false with that side's
            // message.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
                return false;
            if (!mExternal.CheckObjectsAfterXblActions(out messageError))
                return false;
            return true;
        }

        /// <summary>
        /// Accepts any XBL element list without reading it.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        // Updates project license 
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            // Try to parse
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = 64; // 64 max indoor units
                        break;
                    case 1:
                        mExternal.MaxUnits = 16; // 16 max indoor units
                        break;
                    case 2:
                        mExternal.MaxUnits = 64; // 64 max indoor units
                        break;
                    case 4:
                        mExternal.MaxUnits = 4; // 4 max indoor units
                        break;
                    default:
                        mExternal.MaxUnits = 4; // 4 max indoor units
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64; // 64 max indoor units
            }
            // Both sides get the same object limit of (MaxUnits + 1) × 70. For example, 16 units
            // give 17 × 70 = 1190, and 64 units give 65 × 70 = 4550.
            mInternal.MaxObjects = (mExternal.MaxUnits + 1) * SIG_KNX_SM_IU_S_HW_ECOMODE; // 70 signals per unit
            mExternal.MaxObjects = (mExternal.MaxUnits + 1) * SIG_KNX_SM_IU_S_HW_ECOMODE; // 70 signals per unit
            // Runs after both limits are set, so the KNX side works with the new MaxObjects.
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            // License code 2 is the one that UpdateProjectLicense maps to 64 indoor units.
            return 2;
        }

        /// <summary>
        /// Counts enabled objects in the full KnxObjects list, not EnabledKnxObjects, so the result
        /// does not depend on PreXBLActions having run.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            foreach (KnxComObject obj in mInternal.KnxObjects)
            {
                if (obj.Enabled)
                    activeSignals++;
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Text for the same license codes. Unlike UpdateProjectLicense, -1 has no case here and
        /// falls to the default. Input that is not an integer returns "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int license;
            // Try to parse
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 1:
                        return "16 Indoor Units";
                    case 2:
                        return "64 Indoor Units";
                    case 4:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            return "-";
        }

        // Callback invokers
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Sends an empty string as the sender, not the original one.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, or the cast throws InvalidCastException.
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView(model, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Like UpdateSignals, it replaces the sender with an empty string.
            UpdateNeedSave("", e);
        }
    }
}
