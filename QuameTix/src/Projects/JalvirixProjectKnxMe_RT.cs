using QuameTix.Common_classes;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {
        #region "Signal definition (Management)"
        /// <summary>
        /// These indices form their own range, 0..14, separate from the per-signal range that
        /// starts below.
        /// </summary>
        public const int SIG_KNX_ME_ALL_COMMERR = 0;        // Controller: Controller com.error
        public const int SIG_KNX_ME_ALL_RESET = 1;          // Controller: Controller reset
        public const int SIG_KNX_ME_ALL_ONOFF = 2;          // Controller: On/Off command
        public const int SIG_KNX_ME_ALL_OPMODE_IC = 3;      // Controller: Operation mode ENUM(HEAT, COOL, FAN, AUTO, DRY)
        public const int SIG_KNX_ME_ALL_OPMODE_IC2 = 4;     // Controller: Operation mode ENUM(HEAT, COOL, AUTO, DRY)
        public const int SIG_KNX_ME_ALL_OPMODE_ICLEG = 5;   // Controller: Operation mode ENUM(HEAT, COOL, AUTO, DRY)
        public const int SIG_KNX_ME_ALL_OPMODE_LS = 6;      // Light study: Operation mode ENUM(HEAT, ENTHALPIC, BYPASS)
        public const int SIG_KNX_ME_ALL_OPMODE_ATW = 7;     // AtW: Operation mode ENUM(HEAT, HWATER, COOL, ECO, FREEZE)
        public const int SIG_KNX_ME_ALL_FS_IC = 8;          // Controller: Fan speeds ENUM
        public const int SIG_KNX_ME_ALL_FS_LS = 9;          // Light study: Fan speeds ENUM
        public const int SIG_KNX_ME_ALL_FS_AUTO = 10;       // Controller: Fan speeds auto/Enthalpic
        public const int SIG_KNX_ME_ALL_VP = 11;            // Controller: Vane positions
        public const int SIG_KNX_ME_ALL_VP_AUTO = 12;       // Controller: Vane positions Auto/Swing
        public const int SIG_KNX_ME_ALL_VP_SWING = 13;      // Controller: Vane positions Swing/Swirl(HEAT)
        public const int SIG_KNX_ME_ALL_SETPOINT = 14;      // Controller: Setpoints

        /// <summary>
        /// Per-signal indices run without gaps from 0 to 142 across the regions below. They also
        /// serve as numeric bounds in GetDefaultGAValue, so renumbering them changes the default
        /// addresses.
        /// </summary>
        public const int SIG_KNX_ME_C_ONOFF = 0;            // Controller: On/Off
        public const int SIG_KNX_ME_S_ONOFF = 1;            // Controller: On/Off status
        public const int SIG_KNX_ME_C_MODE_IC_HVAC = 2;     // Controller: Operation mode: HVAC
        public const int SIG_KNX_ME_S_MODE_IC_HVAC = 3;     // Controller: Operation mode status: HVAC
        public const int SIG_KNX_ME_C_MODE_IC_ENUM = 4;     // Controller: Operation mode
        public const int SIG_KNX_ME_S_MODE_IC_ENUM = 5;     // Controller: Operation mode status ENUM(AUTO, HEAT, DRY, FAN_ONLY, COOL)
        public const int SIG_KNX_ME_C_MODE_IC_LEGACY = 6;   // Controller: Operation mode: LEGACY
        public const int SIG_KNX_ME_S_MODE_IC_LEGACY = 7;   // Controller: Operation mode status: LEGACY
        public const int SIG_KNX_ME_C_HCMODE_IC = 8;        // Controller: Heat/Cool Mode
        public const int SIG_KNX_ME_S_HCMODE_IC = 9;        // Controller: Heat/Cool Mode status
        public const int SIG_KNX_ME_C_HEAT_MODEON_IC = 10;  // Controller: Heat Mode
        public const int SIG_KNX_ME_C_COOL_MODEON_IC = 11;  // Controller: Cool Mode
        public const int SIG_KNX_ME_C_AUTO_MODE_IC = 12;    // Controller: Auto Mode
        public const int SIG_KNX_ME_S_AUTO_MODE_IC = 13;    // Controller: Auto Mode status
        public const int SIG_KNX_ME_C_HEATMODE_IC = 14;     // Controller: Heat Mode
        public const int SIG_KNX_ME_S_HEATMODE_IC = 15;     // Controller: Heat Mode status
        public const int SIG_KNX_ME_C_COOLMODE_IC = 16;     // Controller: Cool Mode
        public const int SIG_KNX_ME_S_COOLMODE_IC = 17;     // Controller: Cool Mode status
        public const int SIG_KNX_ME_C_FANMODE_IC = 18;      // Controller: Fan Mode
        public const int SIG_KNX_ME_S_FANMODE_IC = 19;      // Controller: Fan Mode status
        public const int SIG_KNX_ME_C_DRYMODE_IC = 20;      // Controller: Dry Mode
        public const int SIG_KNX_ME_S_DRYMODE_IC = 21;      // Controller: Dry Mode status
        public const int SIG_KNX_ME_S_AUTOHEATMODE_IC = 22; // Controller: Auto Heat Mode status
        public const int SIG_KNX_ME_S_AUTOCOOLMODE_IC = 23; // Controller: Auto Cool Mode status
        public const int SIG_KNX_ME_C_SBACKMODE_IC = 24;    // Controller: StandBy Mode
        public const int SIG_KNX_ME_S_SBACKMODE_IC = 25;    // Controller: StandBy Mode status
        public const int SIG_KNX_ME_S_SBACK_HEATMODE_IC = 26; // Controller: StandBy Heat Mode
        public const int SIG_KNX_ME_S_SBACK_COOLMODE_IC = 27; // Controller: StandBy Cool Mode
        public const int SIG_KNX_ME_C_MODE_LS = 28;         // Light study: Operation mode
        public const int SIG_KNX_ME_S_MODE_LS = 29;         // Light study: Operation mode status ENUM(AUTO, HEAT, ENTHALPIC, BYPASS)
        public const int SIG_KNX_ME_C_AUTOMODE_LS = 30;     // Light study: Auto Mode
        public const int SIG_KNX_ME_S_AUTOMODE_LS = 31;     // Light study: Auto Mode status
        public const int SIG_KNX_ME_C_RECOVMODE_LS = 32;    // Light study: Heat Mode
        public const int SIG_KNX_ME_S_RECOVMODE_LS = 33;    // Light study: Heat Mode status
        public const int SIG_KNX_ME_C_BYPASSMODE_LS = 34;   // Light study: Cool Mode
        public const int SIG_KNX_ME_S_BYPASSMODE_LS = 35;   // Light study: Cool Mode status
        public const int SIG_KNX_ME_C_MODE_ATW = 36;        // AtW: Operation mode
        public const int SIG_KNX_ME_S_MODE_ATW = 37;        // AtW: Operation mode status
        public const int SIG_KNX_ME_C_HWATERMODE_ATW = 38;  // AtW: Heat Mode Water
        public const int SIG_KNX_ME_S_HWATERMODE_ATW = 39;  // AtW: Heat Mode Water
        public const int SIG_KNX_ME_C_HEATMODE_ATW = 40;    // AtW: Heat Mode
        public const int SIG_KNX_ME_S_HEATMODE_ATW = 41;    // AtW: Heat Mode status
        public const int SIG_KNX_ME_C_COOLMODE_ATW = 42;    // AtW: Cool Mode
        public const int SIG_KNX_ME_S_COOLMODE_ATW = 43;    // AtW: Cool Mode status
        public const int SIG_KNX_ME_C_ECOMODE_ATW = 44;     // AtW: Eco Mode
        public const int SIG_KNX_ME_S_ECOMODE_ATW = 45;     // AtW: Eco Mode status
        public const int SIG_KNX_ME_C_FREEZEMODE_ATW = 46;  // AtW: Freeze Mode
        public const int SIG_KNX_ME_S_FREEZEMODE_ATW = 47;  // AtW: Freeze Mode status
        public const int SIG_KNX_ME_C_FANSPEED_ENUM4 = 48;  // Controller: Fan Speed ENUM: (1, 2, 3, 4)
        public const int SIG_KNX_ME_S_FANSPEED_ENUM4 = 49;  // Controller: Fan Speed ENUM status: (1, 2, 3, 4)
        public const int SIG_KNX_ME_C_FANSPEED_ENUM3 = 50;  // Controller: Fan Speed ENUM: (1, 2, 3, auto)
        public const int SIG_KNX_ME_S_FANSPEED_ENUM3 = 51;  // Controller: Fan Speed ENUM status: (1, 2, 3, auto)
        public const int SIG_KNX_ME_C_FANSPEED_ENUM2 = 52;  // Controller: Fan Speed ENUM: (2, 3, 4)
        public const int SIG_KNX_ME_S_FANSPEED_ENUM2 = 53;  // Controller: Fan Speed ENUM status: (2, 3, 4)
        public const int SIG_KNX_ME_C_FANSPEED_SCALE4 = 54; // Controller: Fan Speed Scale: (1, 2, 3, 4)
        public const int SIG_KNX_ME_S_FANSPEED_SCALE4 = 55; // Controller: Fan Speed Scale status: (1, 2, 3, 4)
        public const int SIG_KNX_ME_C_FANSPEED_SCALE3 = 56; // Controller: Fan Speed Scale: (1, 2, 3, auto)
        public const int SIG_KNX_ME_S_FANSPEED_SCALE3 = 57; // Controller: Fan Speed Scale status: (1, 2, 3, auto)
        public const int SIG_KNX_ME_C_FANSPEED_SCALE2 = 58; // Controller: Fan Speed Scale: (2, 3, 4)
        public const int SIG_KNX_ME_S_FANSPEED_SCALE2 = 59; // Controller: Fan Speed Scale status: (2, 3, 4)
        public const int SIG_KNX_ME_C_FANSPEED_1 = 60;      // Controller: Fan Speed 1
        public const int SIG_KNX_ME_S_FANSPEED_1 = 61;      // Controller: Fan Speed 1 status
        public const int SIG_KNX_ME_C_FANSPEED_2 = 62;      // Controller: Fan Speed 2
        public const int SIG_KNX_ME_S_FANSPEED_2 = 63;      // Controller: Fan Speed 2 status
        public const int SIG_KNX_ME_C_FANSPEED_3 = 64;      // Controller: Fan Speed 3
        public const int SIG_KNX_ME_S_FANSPEED_3 = 65;      // Controller: Fan Speed 3 status
        public const int SIG_KNX_ME_C_FANSPEED_4 = 66;      // Controller: Fan Speed 4
        public const int SIG_KNX_ME_S_FANSPEED_4 = 67;      // Controller: Fan Speed 4 status
        public const int SIG_KNX_ME_C_FANSPEED_AUTO = 68;   // Controller: Fan speed auto
        public const int SIG_KNX_ME_S_FANSPEED_AUTO = 69;   // Controller: Fan speed auto status
        public const int SIG_KNX_ME_C_VANEPOS_ENUM = 70;    // Controller: Vane Positions
        public const int SIG_KNX_ME_S_VANEPOS_ENUM = 71;    // Controller: Vane Positions status
        public const int SIG_KNX_ME_C_VANEPOS_SCALE = 72;   // Controller: Vane Positions Scale
        public const int SIG_KNX_ME_S_VANEPOS_SCALE = 73;   // Controller: Vane Positions Scale status
        public const int SIG_KNX_ME_C_VANEPOS_AUTO = 74;    // Controller: Vane Position Auto
        public const int SIG_KNX_ME_S_VANEPOS_AUTO = 75;    // Controller: Vane Position Auto status
        public const int SIG_KNX_ME_C_VANEPOS_HORIZ = 76;   // Controller: Vane Position horizontal
        public const int SIG_KNX_ME_S_VANEPOS_HORIZ = 77;   // Controller: Vane Position horizontal status
        public const int SIG_KNX_ME_C_VANEPOS_POS2 = 78;    // Controller: Vane Position 2
        public const int SIG_KNX_ME_S_VANEPOS_POS2 = 79;    // Controller: Vane Position 2 status
        public const int SIG_KNX_ME_C_VANEPOS_POS3 = 80;    // Controller: Vane Position 3
        public const int SIG_KNX_ME_S_VANEPOS_POS3 = 81;    // Controller: Vane Position 3 status
        public const int SIG_KNX_ME_C_VANEPOS_POS4 = 82;    // Controller: Vane Position 4
        public const int SIG_KNX_ME_S_VANEPOS_POS4 = 83;    // Controller: Vane Position 4 status
        public const int SIG_KNX_ME_C_VANEPOS_VERT = 84;    // Controller: Vane Position Vertical
        public const int SIG_KNX_ME_S_VANEPOS_VERT = 85;    // Controller: Vane Position Vertical status
        public const int SIG_KNX_ME_C_VANEPOS_SWING = 86;   // Controller: Vane Position Swing
        public const int SIG_KNX_ME_S_VANEPOS_SWING = 87;   // Controller: Vane Position Swing status
        public const int SIG_KNX_ME_C_SETPOINT_IC = 88;     // Controller: Setpoint Room Temperature (IC)
        public const int SIG_KNX_ME_S_SETPOINT_IC = 89;     // Controller: Setpoint Room Temperature status (IC)
        public const int SIG_KNX_ME_C_SETPOINT = 90;        // Controller: Setpoint
        public const int SIG_KNX_ME_S_SETPOINT = 91;        // Controller: Setpoint status
        public const int SIG_KNX_ME_S_AMBTEMP = 92;         // Controller: Ambient Temperature status
        #endregion

        #region "Signal definition (Light study)"
        public const int SIG_KNX_ME_C_AMBTEMP = 93; // Light Study: Ambient Temperature status
        public const int SIG_KNX_ME_C_OPSTATUS_LS = 94;     // Light Study: Operation status control
        public const int SIG_KNX_ME_S_OPSTATUS_LS = 95;     // Light Study: Operation status
        #endregion

        #region "Signal definition (Alarms)"
        public const int SIG_KNX_ME_C_ONOFF_DIS = 96;       // Alarm: On/Off command disable
        public const int SIG_KNX_ME_S_ONOFF_DIS = 97;       // Alarm: On/Off alarm
        public const int SIG_KNX_ME_C_OPMODE_DIS = 98;      // Alarm: Operation mode disable
        public const int SIG_KNX_ME_S_OPMODE_DIS = 99;      // Alarm: Operation mode alarm
        public const int SIG_KNX_ME_C_SPOINT_DIS = 100;     // Alarm: Setpoint disable
        public const int SIG_KNX_ME_S_SPOINT_DIS = 101;     // Alarm: Setpoint alarm
        public const int SIG_KNX_ME_C_FILTER_DIS = 102;     // Alarm: Filter status disable
        public const int SIG_KNX_ME_S_FILTER_DIS = 103;     // Alarm: Filter status alarm
        public const int SIG_KNX_ME_S_OPTIME = 104;         // Alarm: Operation time alarm
        public const int SIG_KNX_ME_S_GROUPERR = 105;       // Alarm: G50 Error code alarm
        public const int SIG_KNX_ME_S_GROUPERRCODE = 106;   // Alarm: Error code received from G50
        public const int SIG_KNX_ME_C_GROUPERRRST = 107;    // Alarm: Reset G50 Error code (control)
        public const int SIG_KNX_ME_S_MODEL = 108;          // Controller: Model number

        public const int SIG_KNX_ME_C_SBACK = 109;           // Controller: StandBy setpoint
        public const int SIG_KNX_ME_S_SBACK = 110;           // Controller: StandBy setpoint status
        public const int SIG_KNX_ME_C_SPOINT_DUAL_UPPER = 111; // Controller: Setpoint Dual Auto Upper (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_DUAL_UPPER = 112; // Controller: Setpoint Dual Auto Upper status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_HEAT_ATW = 113; // Controller: Setpoint Heat (ATW) (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_HEAT_ATW = 114; // Controller: Setpoint Heat (ATW) status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_DUAL_LOWER = 115; // Controller: Setpoint Dual Auto Lower (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_DUAL_LOWER = 116; // Controller: Setpoint Dual Auto Lower status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_ECO = 117; // Controller: Setpoint Eco (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_ECO = 118; // Controller: Setpoint Eco status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_AUTO = 119; // Controller: Setpoint Auto (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_AUTO = 120; // Controller: Setpoint Auto status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_HWATER = 121; // Controller: Setpoint Heat (Water) (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_HWATER = 122; // Controller: Setpoint Heat (Water) status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_SBACKU = 123; // Controller: Setpoint StandBy/Unoccupied (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_SBACKU = 124; // Controller: Setpoint StandBy/Unoccupied status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_FREEZE = 125; // Controller: Setpoint Freeze (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_FREEZE = 126; // Controller: Setpoint Freeze status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_SBACKL = 127; // Controller: Setpoint Back Light/Lighting only (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_SBACKL = 128; // Controller: Setpoint Back Light/Lighting only status (x10 value)
        public const int SIG_KNX_ME_C_SPOINT_COOLATW = 129; // Controller: Setpoint Cool (ATW) (x10 value)
        public const int SIG_KNX_ME_S_SPOINT_COOLATW = 130; // Controller: Setpoint Cool (ATW) status (x10 value)
        public const int SIG_KNX_ME_S_OUTDOOR_TEMP = 131;   // Controller: Outdoor temperature status
        public const int SIG_KNX_ME_S_FILTER = 132; // Alarm: Filter status (reset + status)
        public const int SIG_KNX_ME_S_FILTER_RST = 133; // Controller: Reset Filter status alarm
        private const int SIG_KNX_ME_CONS_YESTERDAY = 134; // Consumption: Yesterday energy consumption (Wh)
        private const int SIG_KNX_ME_CONS_TODAY = 135; // Consumption: Today energy consumption (Wh)
        private const int SIG_KNX_ME_CONS_TOTAL = 136; // Consumption: Total energy consumption (Wh)
        private const int SIG_KNX_ME_CONS_YESTERDAY_HEAT = 137; // Consumption: Yesterday energy consumption heat (Wh)
        private const int SIG_KNX_ME_CONS_TODAY_HEAT = 138; // Consumption: Today energy consumption heat (Wh)
        private const int SIG_KNX_ME_CONS_TOTAL_HEAT = 139; // Consumption: Total energy consumption heat (Wh)
        private const int SIG_KNX_ME_CONS_YESTERDAY_COOL = 140; // Consumption: Yesterday energy consumption cool (Wh)
        private const int SIG_KNX_ME_CONS_TODAY_COOL = 141; // Consumption: Today energy consumption cool (Wh)
        private const int SIG_KNX_ME_CONS_TOTAL_COOL = 142; // Consumption: Total energy consumption cool (Wh)

        #endregion

        #region "Internal object definition"
        public InternalKnx_Hvac mInternal { get; set; }
        /// <summary>
        /// Definition of Melvirix Electric AIR protocol structure
        /// </summary>
        public ExternalME mExternal { get; set; }
        #endregion

        #region "ME MBM functionality"
        /// <summary>
        /// Both Modbus error-code signals use index 0.
        /// </summary>
        public const int SIG_MBS_ME_IU_ERRORCODE = 0;
        public const int SIG_MBS_ME_OU_ERRORCODE = 0;
        private ExternalBinaryInputs mExtraBI;
        private ExternalMbm mExtraMBM;
        #endregion

        public const int COUNT_CONTROLLER_SIGNALS = 13;
        private V6CommObject _mComm;

        /// <summary>
        /// Constructor
        /// </summary>
        public JalvirixProjectKnxMe_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The internal protocol events are wired before the external protocol is created.
            // Events raised during this constructor would reach handlers that use members not yet
            // assigned.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += mInternal_AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += mInternal_ParseDefaultGANode;
            mExternal = new ExternalME(initializeForm);
            // The list starts empty, never null, so GetInternalXMLNode can test Count before any
            // default has been parsed.
            defaultGAList = new List<UserGroupAddress>();
            OemCodes.Add(0);
            enableGroupsMutex = new Mutex();
        }

        private void mInternal_AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        private void mInternal_ParseDefaultGANode(object sender, EventArgs e)
        {
            // The list is replaced, not merged, so a parsed node fully overrides earlier defaults.
            // A missing attribute or a non-numeric index throws here.
            defaultGAList = new List<UserGroupAddress>();
            // The sender is expected to be the DefaultGA XmlNode itself; each child is one
            // DefaultGAElement.
            var xmlNodes = (XmlNode)sender;
            foreach (XmlNode node in xmlNodes)
            {
                UserGroupAddress newUserGA = new UserGroupAddress();
                newUserGA.controllerIdx = Convert.ToInt32(node.Attributes["ControllerIdx"].Value);
                newUserGA.groupIdx = Convert.ToInt32(node.Attributes["GroupIdx"].Value);
                newUserGA.signalIdx = Convert.ToInt32(node.Attributes["SignalIdx"].Value);
                newUserGA.groupAddress = node.Attributes["GA"].Value;
                defaultGAList.Add(newUserGA);
            }
        }

        /// <summary>
        /// Builds the default KNX group address for one signal. Without a group (groupIdx -1) it is
        /// a controller-level or unit-signal address; with a group, the group's range picks the
        /// main and middle levels. The constants used as bounds below act only as plain numbers:
        /// 15, 30 and 45.
        /// </summary>
        private string GetDefaultGAValue(int controllerIdx, int signalIdx, int groupIdx, int unitSignal = -1, bool isIndoor = false)
        {
            // Sub-addresses start at 1, so signal 0 maps to sub-address 1 and the next lines never
            // produce sub-address 0.
            signalIdx++;
            ushort value;
            // This method will return KNX addresses based on certain signal's logic
            if (groupIdx == -1)
            {
                // A controller-level signal is stored as a raw 16-bit value rather than parsed
                // from a three-level string. For controller 1 it is shifted up by 15, so signal 0
                // becomes value 16 instead of 1.
                if (unitSignal == -1)
                {
                    value = (ushort)signalIdx;
                    if (controllerIdx == 1) // Light Study
                    {
                        value += SIG_KNX_ME_S_HEATMODE_IC;
                    }
                }
                else // grp 6/3-7/Y GA - Group Address - Group of addresses for unit signals
                {
                    // Unit signals go to main group 6. The middle group is 3 for controller 0 and
                    // 7 for any other controller, and the sub-address is unitSignal as given,
                    // without the +1 applied to signalIdx.
                    JalvirixKnx.ConvertStringToKNXAddress("6/" + (controllerIdx == 0 ? 3 : 7).ToString() + "/" + unitSignal.ToString(), out value);
                }
            }
            else // Logic L1
            {
                if (controllerIdx == 1) // IC, IC2, IC_Legacy all use same second level group address
                {
                    controllerIdx = 4; // Light Study
                }
                // Groups 0..14 use the main group groupIdx+1 and the controller as the middle
                // group. For example, controller 0, group 0, signal 0 gives "1/0/1".
                if (groupIdx < SIG_KNX_ME_S_HEATMODE_IC)
                {
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1).ToString() + "/" + (controllerIdx).ToString() + "/" + signalIdx.ToString(), out value);
                }
                else if (groupIdx < SIG_KNX_ME_C_AUTOMODE_LS)
                {
                    // Groups 15..29 restart the main group at 1 and move the middle group up by
                    // one. For example, controller 0, group 20, signal 4 gives "6/1/5".
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_S_HEATMODE_IC).ToString() + "/" + (controllerIdx + 1).ToString() + "/" + signalIdx.ToString(), out value);
                }
                else if (groupIdx < SIG_KNX_ME_S_ECOMODE_ATW)
                {
                    // Groups 30..44 restart again, with the middle group at controller+2. For
                    // example, group 30 on controller 0 gives main group 1 and middle group 2.
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_C_AUTOMODE_LS).ToString() + "/" + (controllerIdx + 2).ToString() + "/" + signalIdx.ToString(), out value);
                }
                else
                {
                    // Groups 45 and above use the middle group controller+3. No upper bound is
                    // enforced, so a high groupIdx keeps raising the main group number.
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_S_ECOMODE_ATW).ToString() + "/" + (controllerIdx + 3).ToString() + "/" + signalIdx.ToString(), out value);
                }
            }
            // The value is always rendered as a three-level address. Whether the extended range is
            // allowed follows the internal protocol's setting.
            return JalvirixKnx.ConvertKNXAddressToString(value, 3, mInternal.UseExtendedAddresses);
        }

        /// <summary>
        /// Checks if the protocol has Serie 700 options
        /// </summary>
        /// <returns>True if Protocol has Serie 700 options</returns>
        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// Checks if the protocol allows Wiring Diagram options
        /// </summary>
        /// <returns>True if protocol allows Wiring Diagram options</returns>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Return the right application id
        /// </summary>
        public override AppId ApplicationID
        {
            get { return AppId.ME_AC_KNX; }
        }

        /// <summary>
        /// Parser for Interface section.
        /// </summary>
        /// <param name="node">XmlNode section</param>
        /// <returns></returns>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// Parser for Interface section.
        /// </summary>
        /// <param name="node">XmlNode section</param>
        /// <returns></returns>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// GetXmlNode for interface section
        /// </summary>
        /// <param name="node">interface node</param>
        /// <param name="xDoc">Xml Document to do SetAttribute</param>
        /// <returns>XmlElement with object info</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement rtNode = mInternal.GetXMLProtocol(node, xDoc);
            // The DefaultGA element is written only when the list has entries. It is added to the
            // node passed in, not to the returned element. Its attribute names must match those
            // read in mInternal_ParseDefaultGANode.
            if (defaultGAList.Count > 0) // Parse new node containing all default GA values
            {
                XmlElement node_defaultGAList = xDoc.CreateElement("DefaultGA");
                foreach (UserGroupAddress newUserGA in defaultGAList)
                {
                    XmlElement node_newUserGA = xDoc.CreateElement("DefaultGAElement");
                    node_newUserGA.SetAttribute("ControllerIdx", newUserGA.controllerIdx.ToString());
                    node_newUserGA.SetAttribute("GroupIdx", newUserGA.groupIdx.ToString());
                    node_newUserGA.SetAttribute("SignalIdx", newUserGA.signalIdx.ToString());
                    node_newUserGA.SetAttribute("GA", newUserGA.groupAddress);
                    node_defaultGAList.AppendChild(node_newUserGA);
                }
                node.AppendChild(node_defaultGAList);
            }
            return rtNode;
        }

        /// <summary>
        /// GetXmlNode for external OEM section
        /// </summary>
        /// <param name="node">external OEM node</param>
        /// <param name="xDoc">Xml Document to do SetAttribute</param>
        /// <returns>XmlElement with object info</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Get Interface node
        /// </summary>
        /// <param name="internalNode"></param>
        /// <param name="messageError"></param>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Get External node
        /// </summary>
        /// <param name="externalNode"></param>
        /// <param name="messageError"></param>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // This depends on ExternalExtraProtocol as set by the last PreXBLActions run. Any
            // value other than BI, NONE included, goes to the Modbus structure.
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
        /// PreXBLActions
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Any exception in the block below returns false with this generic resource message.
            // Fields assigned before the failure keep their new values.
            messageError = string.Empty;
            try
            {
                // A new link table is created on every run, so link entries from an earlier export
                // are never reused.
                ProjectLinkTable = new LinkTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // Energy-meter input comes either from binary inputs or from Modbus master. When
                // consumption is disabled, ExternalExtraProtocol stays NONE.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    var meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // meterIdx follows the meter's position in Meters, and assignments refer
                        // to meters by that position. A meter is enabled only when at least one
                        // assignment for it lists a unit. Meters with no assignment, or with an
                        // empty unit list, are disabled.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        // Every meter is copied into the binary-input list, including disabled
                        // ones, so list positions still match meter indices.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTER)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false); // Factory type is not important here
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // In Modbus mode only the Enabled flags are set here. The Modbus objects
                        // are filled later by InitializeExtraMBMStructure.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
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
                // Enable objects
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledMEObjects = new List<MeObject>();

                // KnxObjects[i] and MeObjects[i] are treated as one pair. Both lists must have the
                // same order and at least the same length, or the wrong ME object is enabled or an
                // index exception is thrown.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled)
                    {
                        var intObj = new KnxComObject(mInternal.KnxObjects[i]);
                        // ExternalID is set to the object's position in the enabled list. The KNX
                        // and ME copies get the same number, which is the key the final loop uses
                        // to find the matching ME object.
                        intObj.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(intObj);
                        var extObj = new MeObject(mExternal.MeObjects[i]);
                        extObj.ExternalID = (short)mExternal.EnabledMEObjects.Count;
                        mExternal.EnabledMEObjects.Add(extObj);
                    }
                }
                // This runs only after the enabled lists are built, so the extra structures are
                // initialized against the final set of enabled ME objects.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTER)
                {
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, SIG_KNX_ME_C_BYPASSMODE_LS);
                }

                // Conversions must exist before the link table is built, because linked objects
                // collect the ConversionID of each member.
                CreateConversionsTable();

                foreach (MeController cont in mExternal.G50List)
                {
                    foreach (MeGroup group in cont.Groups)
                    {
                        // Link entries are built per controller and group, and only from status
                        // objects.
                        List<MeObject> groupOnlyObjects = mExternal.EnabledMEObjects.Where(x => x.IsStatus && x.G50ID == cont.Index && x.GroupID == group.Idx).ToList();
                        List<int> distinctAssociatedSignalIndexes = groupOnlyObjects.Select(x => x.SignalIndex).Distinct().ToList();
                        foreach (int signalIndex in distinctAssociatedSignalIndexes)
                        {
                            List<MeObject> grouppedObjects = groupOnlyObjects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                            // A link entry is created only when more than one status object in the
                            // same group shares a signal index. Objects with no signal (-1) are
                            // left out of the count.
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> externalIDs = new List<int>();
                                List<int> conversionIDs = new List<int>();
                                foreach (MeObject item in grouppedObjects)
                                {
                                    externalIDs.Add(item.ExternalID);
                                    conversionIDs.Add(item.ConversionID);
                                }
                                // The member IDs and conversions are gathered before any object is
                                // replaced, so the entry records each object's own ExternalID and
                                // ConversionID.
                                var newLinkItem = ProjectLinkTable.CreateLinkTableCollection(0, externalIDs, conversionIDs);
                                for (int i = 0; i < grouppedObjects.Count; i++)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // The object is located by ConfigID and replaced in place,
                                        // so its position in EnabledMEObjects, and the KNX
                                        // ExternalID pointing at it, stay valid.
                                        var idx = mExternal.EnabledMEObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                        if (idx != -1)
                                        {
                                            var newObj = new MeObject(mExternal.EnabledMEObjects[idx]);
                                            newObj.UseLinkTable = true;
                                            // For a linked object, ExternalID holds the link-table
                                            // entry, and ConversionID 255 stands in for its own
                                            // conversion, since each member's conversion is
                                            // already in the entry.
                                            newObj.ExternalID = (short)newLinkItem;
                                            newObj.ConversionID = 255;
                                            mExternal.EnabledMEObjects[idx] = newObj;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Update G50CommError signals of older protocol versions
                mExternal.UpdateG50CommError();

                // Set external ID to their respective value
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    // KNX
                    var newObj = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    // AIR
                    var newObj2 = new MeObject(mExternal.EnabledMEObjects[newObj.ExternalID]);
                    // The KNX ExternalID is still the position given during enabling, so it picks
                    // the paired ME object, which by now may be the linked copy. The ID sent to
                    // the device is then rebuilt from that ME object.
                    newObj.ExternalID = (short)JalvirixMe.ConstructMEExternalID(newObj2);
                    // Save enabled KNX objects
                    mInternal.EnabledKnxObjects[i] = newObj;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private void CreateConversionsTable()
        {
            try
            {
                // Internal, external and then Modbus conversions are appended to one shared list,
                // so conversion IDs depend on this order.
                ActiveConversions = new List<Conversion>();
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
                // Errors are logged here and passed on, so PreXBLActions stops and reports
                // the failure.
                SessionLog.WriteError(ex);
                throw;
            }
        }

        /// <summary>
        /// PostXBLActions
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = string.Empty;
            // No work is done after XBL generation.
            return true;
        }

        /// <summary>
        /// CheckProjectAfterXblActions
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only if the internal check passes, so messageError comes
            // from whichever check ran last.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        /// <summary>
        /// Method to sync current configuration of the project with the local options of the object.
        /// Needed when copying a project or changing the dropdown in the main view
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // The project keeps no options that depend on the XBL, so there is nothing to sync.
            return true;
        }

        /// <summary>
        /// Signals DataGridView ChangedEvent
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// UpdateThisSignal DataGridView ChangedEvent
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// UpdateNeedSave DataGridView ChangedEvent
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumKNXColMainHandler;

        public override event EventHandler StopUpdateSignalsGridView;

        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT_AIR;
            }
        }

        /// <summary>
        /// Declared readonly and created only in the constructor.
        /// </summary>
        readonly Mutex enableGroupsMutex;
        List<UserGroupAddress> defaultGAList;
    }
}
