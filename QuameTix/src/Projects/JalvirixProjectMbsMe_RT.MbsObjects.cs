/*
 * Creates the internal (MBS) objects for error codes, groups and controller-wide signals, builds
 * their descriptions, allowed-value text, active flags and register addresses, and answers the
 * grid, form, tooltip and version queries of the project base class. Error-code objects for each
 * unit are created in matching runs in the internal list and in the external ME list, with IDs
 * rising by one. Each internal object passes through CreateMEMBSObject. That method takes its text
 * from GetSignalDescription and GetAllowedValues and its register from GetAddressFromSignal, which
 * chooses a stored custom address, the V4-compatible layout or the default layout based on the
 * internal address mode. Internal columns come before external ones, so column indexes and
 * visible-column IDs for the external side are offset by the internal column count.
 */
using QuameTix.Common_classes.Models;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.ME;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {




        /// <summary>
        /// Adds an error-code object for each indoor and outdoor unit number of controller g50 to
        /// both the internal and the external list. With configID -1, each list's run starts at
        /// that list's current count, so the objects are appended. With any other value, both runs
        /// start at configID, so the first internal and the first external object get the same ID.
        /// Each object takes the next ID in its own list, so the runs stay contiguous.
        /// </summary>
        private void CreateErrorSignalsWithParams(MeController g50, int configID = -1)
        {
            // Running ID for the next object to be created. It is reset before the external runs
            // so that each list is numbered on its own.
            int idxConfigOffset;
            if (configID == -1) { idxConfigOffset = mInternal.MbsObjects.Count; }
            else { idxConfigOffset = configID; }
            // Stays -1 unless the internal protocol is in MULTIPLE slave address mode. With -1,
            // every object below is created without a slave index.
            int slaveIndex = -1;
            if(mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // Only in MULTIPLE mode does the controller get a slave index. The same value is
                // handed to every internal object this method creates.
                slaveIndex = GetSlaveIndex(g50.Index);
            }
            //UNITS
            //INDOOR
            for (int i = 1; i <= SIG_MBS_ME_FANSPEED_V4; ++i)
            {
                // The eleventh argument is a bool, so this call binds to the unit overload of
                // CreateMEMBSObject, not the group one. The slave index goes to that overload's
                // own slaveIndex parameter, not to its conversion.
                CreateMEMBSObject(g50.Index, i, SIG_MBS_ME_IU_ERRORCODE, idxConfigOffset, 16, 1, 255, 0, true, false, true, -1, false, slaveIndex);
                // The indoor run starts at unit 1 and includes SIG_MBS_ME_FANSPEED_V4, so it
                // creates SIG_MBS_ME_FANSPEED_V4 objects, each with its own ID.
                ++idxConfigOffset;
            }
            //OUTDOOR
            for (int i = SIG_MBS_ME_VANEPOS_V4; i <= 100; ++i)
            {
                // isIndoor is false here. The description therefore subtracts
                // SIG_MBS_ME_FANSPEED_V4 from the unit number, and the active flag is looked up
                // with the unit in the outdoor position. This run starts at SIG_MBS_ME_VANEPOS_V4
                // and includes 100.
                CreateMEMBSObject(g50.Index, i, SIG_MBS_ME_OU_ERRORCODE, idxConfigOffset, 16, 1, 255, 0, true, false, false, -1, false, slaveIndex);
                ++idxConfigOffset;
            }

            //------------------------------------------------------------
            //EXTERNAL
            if (configID == -1) { idxConfigOffset = mExternal.MeObjects.Count; }
            else { idxConfigOffset = configID; }
            //INDOOR
            for (int i = 0; i < SIG_MBS_ME_FANSPEED_V4; ++i)
            {
                // Both ID arguments get the same value, because C# evaluates arguments left to
                // right and the post-increment returns the old value. For example, with
                // idxConfigOffset 7 both receive 7 and the variable becomes 8. The external indoor
                // run numbers units from 0 to SIG_MBS_ME_FANSPEED_V4 - 1, so its k-th object
                // matches internal unit k + 1 by position.
                mExternal.CreateMEObject(idxConfigOffset, idxConfigOffset++, -1, g50.Index, i, true, false, true, true, 0, SIG_MBS_ME_IU_ERRORCODE);
            }
            //OUTDOOR
            for (int i = SIG_MBS_ME_FANSPEED_V4; i < 100; ++i)
            {
                // The external outdoor run starts at SIG_MBS_ME_FANSPEED_V4 and ends at 99. The
                // same post-increment pattern gives both ID arguments one shared value per object.
                mExternal.CreateMEObject(idxConfigOffset, idxConfigOffset++, -1, g50.Index, i, false, false, true, true, 0, SIG_MBS_ME_OU_ERRORCODE);
            }
        }

        #region "MBS_Tab handling"

        #region "Creating MBS Objects"
        /// <summary>
        /// Creates one internal object for a unit's error code. unitIdx is passed to
        /// GetAllowedValues as both groupId and unitSignal, so any unitIdx other than -1 gets the
        /// "[0..9999]" text. The address is requested with group -1, which sends
        /// GetAddressFromSignal to its unit-error formula; that formula does not depend on
        /// slaveIndex. slaveIndex itself reaches only CreateMBSObject.
        /// </summary>
        private void CreateMEMBSObject(int g50Index, int unitIdx, int signalIdx, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isIndoor, int conversionID = -1, bool conversionInverted = false, int slaveIndex = -1)
        {
            // The unit branch of GetSignalDescription gives for example "AlarmCode Indoor unit 5",
            // and this line appends a space and the allowed-value text.
            string description = GetSignalDescription(signalIdx, false, unitIdx, isIndoor) + " " + GetAllowedValues(g50Index, signalIdx, unitIdx, unitIdx);
            // Indoor units pass their number in the third argument with -1 in the fourth. Outdoor
            // units swap the two, so each kind is looked up under its own key in AddressesStorer.
            bool active = AddressesStorer.GetActiveFromUnit(true, signalIdx, (isIndoor?unitIdx:-1), (isIndoor ? -1:unitIdx), g50Index);
            
            // The ID is used twice. In the position where the group overload passes genFunc, this
            // overload passes false, so unit objects are never created as controller-wide signals.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, description, active, lenBits, format, GetAddressFromSignal(g50Index, -1, signalIdx, unitIdx), bit, readWrite, isFixed, isVirtual, false, conversionID, conversionInverted, slaveIndex);
        }

        /// <summary>
        /// Creates one internal object for a group signal or, when groupIdx is -1, for a
        /// controller-wide signal. Unlike the unit overload, slaveIndex is required and sits
        /// eleventh, and it is also forwarded to GetAddressFromSignal. In the default layout it
        /// decides whether the controller and group offsets are added to the address.
        /// </summary>
        private void CreateMEMBSObject(int g50Index, int groupIdx, int signalIdx, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, int slaveIndex, int conversionID = -1, bool conversionInverted = false)
        {
            // groupIdx -1 makes the signal controller-wide. It selects the general branches of
            // both text helpers and is passed on to CreateMBSObject.
            bool genFunc = groupIdx == -1; //if group -1, means general
            // For a real group, GetAllowedValues reads
            // mExternal.G50List[g50Index].Groups[groupIdx], so that group must already exist in
            // the external configuration before its internal objects are created.
            string description = GetSignalDescription(signalIdx, groupIdx == -1, -1, false) + " " + GetAllowedValues(g50Index, signalIdx, groupIdx);
            // Group objects look up their active state with the group index and -1 for the unit.
            // Controller-wide objects use group -1.
            bool active = AddressesStorer.GetActiveFromUnit(true, signalIdx, groupIdx, -1, g50Index);
            // The address comes from the selected address mode. With a slave index in the default
            // layout it is a bare offset rather than a controller/group block address.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, description, active, lenBits, format, GetAddressFromSignal(g50Index, groupIdx, signalIdx, -1, slaveIndex), bit, readWrite, isFixed, isVirtual, genFunc, conversionID, conversionInverted, slaveIndex);
        }

        #endregion

        #region "Custom Signals handling"

        /// <summary>
        /// Returns the label for a signal by choosing one of three branches: controller-wide
        /// signals when isGeneralSignal is true, unit error codes when unitSignal is not -1, and
        /// group signals otherwise. isGeneralSignal is tested first, so a general call ignores
        /// unitSignal. An unknown signal index returns an empty string, which leaves the caller's
        /// description as a space followed by the allowed values.
        /// </summary>
        private string GetSignalDescription(int signalSpecIndex, bool isGeneralSignal = false, int unitSignal = -1, bool isIndoor = false)
        {
            if (isGeneralSignal)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ALL_COMERR:
                        return "Centralized controller communication error " ;
                    case SIG_MBS_ME_ALL_W_RESET:
                        return "Reset errors for all the groups ";
                    case SIG_MBS_ME_ALL_W_ON:
                        return "On (all the groups) ";
                    case SIG_MBS_ME_ALL_W_OFF:
                        return "Off (all the groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_AUTO:
                        return "Operation Mode Auto (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_HEAT:
                        return "Operation Mode Heat (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_DRY:
                        return "Operation Mode Dry (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_FAN:
                        return "Operation Mode Fan (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_COOL:
                        return "Operation Mode Cool (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_SETBACK:
                        return "Operation Mode Setback (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO:
                        return "Operation Mode LC_Auto (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_HEATREC:
                        return "Operation Mode Heat Recovery (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_BYPASS:
                        return "Operation Mode Bypass (all the LOSSNAY groups) ";
                    // All five IC fan-speed commands, and likewise the four LOSSNAY ones below,
                    // share one label. GetAllowedValues supplies the text that tells the specific
                    // speeds apart.
                    case SIG_MBS_ME_ALL_W_FS_IC_AUTO:
                        return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_LOW:
                        return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID1:
                        return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID2:
                        return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_HIGH:
                        return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_LOW:
                        return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID1:
                        return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID2:
                        return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_HIGH:
                        return "Fan Speed (all the LOSSNAY groups) ";
                    // The seven vane commands also share a single label. Only their allowed-value
                    // text differs.
                    case SIG_MBS_ME_ALL_W_VANES_AUTO:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_HORIZ:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS2:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS3:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS4:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_VERT:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_SWING:
                        return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_SETPOINT:
                        // The x1 scale label is used only when V4-compatible address mode, an
                        // enabled setpoint option and TempSetpoint equal to 0 all hold together.
                        // Any other combination keeps the x10 label. The group setpoint below uses
                        // the same test.
                        if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled == true && mInternal.TempSetpoint == 0)
                        {
                            return "Individual Temperature Setpoint (x1ºC) (all the groups) ";
                        }
                        else
                        {
                            return "Individual Temperature Setpoint (x10ºC) (all the groups) ";
                        }
                    default:
                        // Unknown controller-wide signals get an empty label rather than an error.
                        return "";
                }
                
            }
            else if (unitSignal != -1)
            {
                // Indoor labels use the unit number as it is, e.g. unit 5 gives "AlarmCode Indoor
                // unit 5". Outdoor labels subtract SIG_MBS_ME_FANSPEED_V4, so unit number
                // SIG_MBS_ME_FANSPEED_V4 + 3 gives "AlarmCode Outdoor unit 3".
                if (isIndoor)
                {
                    return "AlarmCode Indoor unit " + unitSignal.ToString() ;
                }
                else
                {
                    //Error code for outdoor units. Return ID with first indoor deleted
                    return "AlarmCode Outdoor unit " + (unitSignal - SIG_MBS_ME_FANSPEED_V4).ToString() ;
                }
            }
            else
            {
                // Group-level signals. Most labels end in a space, while the V4 operation-mode and
                // consumption labels do not, which only changes the spacing before the caller's
                // separator.
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ONOFF:
                        return "On/Off ";
                    case SIG_MBS_ME_OPMODE_IC:
                        return "Operation Mode IC ";
                    case SIG_MBS_ME_OPMODE_LOSS:
                        return "Operation Mode LOSSNAY ";
                    case SIG_MBS_ME_OPMODE_ATW:
                        return "Operation Mode ATW & HWHP ";
                    case SIG_MBS_ME_OPMODE_IC_V4:
                        return "Operation Mode IC";
                    case SIG_MBS_ME_OPMODE_LOSS_V4:
                        return "Operation Mode LC & LOSSNAY";
                    case SIG_MBS_ME_OPMODE_ATW_V4:
                        return "Operation Mode ATW & HWHP";
                    case SIG_MBS_ME_FANSPEED_IC:
                        return "Fan Speed IC ";
                    case SIG_MBS_ME_FANSPEED_LOSS:
                        return "Fan Speed LOSSNAY ";
                    case SIG_MBS_ME_FANSPEED_V4:
                        return "Fan Speed IC & LOSSNAY ";
                    case SIG_MBS_ME_VANEPOS:
                        return "Vane position ";
                    case SIG_MBS_ME_VANEPOS_V4:
                        return "Vane position ";
                    // The two setpoint signals share one label and pick the x1 or x10 scale with
                    // the same three-part test as the controller-wide setpoint.
                    case SIG_MBS_ME_SETPOINT_FU:
                    case SIG_MBS_ME_SETPOINT_OTHER:
                        if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled == true && mInternal.TempSetpoint == 0)
                        {
                            return "Temperature Setpoint (x1ºC) ";
                        }
                        else
                        {
                            return "Temperature Setpoint (x10ºC) ";
                        }
                    // Ambient temperature and the restriction and dual setpoints below always
                    // report an x10 scale in their labels, whatever the address mode.
                    case SIG_MBS_ME_AMBTEMP:
                        return "Ambient Temperature (x10ºC) ";
                    case SIG_MBS_ME_OPSTATUS_LOSS:
                        return "Operational Status for Lossnay or OA ";
                    case SIG_MBS_ME_OPTIME_X100:
                        return "Group operation time (x100 hours) ";
                    case SIG_MBS_ME_OPTIME_100:
                        return "Group operation time (%100 hours) ";
                    case SIG_MBS_ME_ERRORSTATUS:
                        return "Group error status ";
                    case SIG_MBS_ME_ERRORCODE:
                        return "Group error code ";
                    case SIG_MBS_ME_ERRORRESET:
                        return "Group error reset ";
                    case SIG_MBS_ME_MODEL:
                        return "Group model ";
                    case SIG_MBS_ME_DRIVEITEM:
                        return "Allow ON/OFF control from the local panel ";
                    case SIG_MBS_ME_MODEITEM:
                        return "Allow operation mode control from the local panel ";
                    case SIG_MBS_ME_SETTEMPITEM:
                        return "Allow set point control from the local panel ";
                    case SIG_MBS_ME_FILTERITEM:
                        return "Allow filter reset control from the local panel ";
                    case SIG_MBS_ME_AIRDIRITEM:
                        return "Allow air direction control from the local panel ";
                    case SIG_MBS_ME_FANSPEEDITEM:
                        return "Allow fan speed control from the local panel ";
                    case SIG_MBS_ME_TIMERITEM:
                        return "Allow timer control from the local panel ";
                    case SIG_MBS_ME_SETBACKCTRL:
                        return "Setback control ";
                    case SIG_MBS_ME_COOLMIN:
                        return "Minimum cool setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_COOLMAX:
                        return "Maximum cool setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_HEATMIN:
                        return "Minimum heat setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_HEATMAX:
                        return "Maximum heat setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_AUTOMIN:
                        return "Minimum auto setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_AUTOMAX:
                        return "Maximum auto setpoint restriction (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP1:
                        return "Cool/dry/auto(upper) dual temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP1_ATW:
                        return "Heating ATW & HWHP temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP2:
                        return "Heat/auto(lower) dual temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP2_ATW:
                        return "Heating ECO ATW temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP3:
                        return "Auto single temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP3_ATW:
                        return "Hot water ATW & HWHP temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP4:
                        return "Setback upper temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP4_ATW:
                        return "Anti-Freeze ATW temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP5:
                        return "Setback lower temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_SETTEMP5_ATW:
                        return "Cooling ATW temperature setpoint (x10ºC) ";
                    case SIG_MBS_ME_ROOMHUMIDTY:
                        return "Room Humidity ";
                    case SIG_MBS_ME_BRIGHTNESS:
                        return "Brightness status ";
                    case SIG_MBS_ME_OCCUPANCY:
                        return "Occupancy ";
                    case SIG_MBS_ME_OUTDOORTEMP:
                        return "Outdoor temperature ";
                    case SIG_MBS_ME_FILTERSIGN:
                        return "Filter status ";
                    case SIG_MBS_ME_FILTERSIGN_TGR:
                        return "Dirty filter indication reset ";
                    // Consumption labels carry no unit. The kWh or Wh unit comes from
                    // GetAllowedValues, based on the external consumption settings.
                    case SIG_MBS_ME_CONS_YESTERDAY:
                        return "Consumption Yesterday";
                    case SIG_MBS_ME_CONS_TODAY:
                        return "Consumption Today";
                    case SIG_MBS_ME_CONS_TOTAL:
                        return "Consumption Total";
                    case SIG_MBS_ME_CONS_YESTERDAY_HEAT:
                        return "Consumption Yesterday Heat";
                    case SIG_MBS_ME_CONS_TODAY_HEAT:
                        return "Consumption Today Heat";
                    case SIG_MBS_ME_CONS_TOTAL_HEAT:
                        return "Consumption Total Heat";
                    case SIG_MBS_ME_CONS_YESTERDAY_COOL:
                        return "Consumption Yesterday Cool";
                    case SIG_MBS_ME_CONS_TODAY_COOL:
                        return "Consumption Today Cool";
                    case SIG_MBS_ME_CONS_TOTAL_COOL:
                        return "Consumption Total Cool";
                    default:
                        return "";
                }
            }
            
        }

        /// <summary>
        /// Returns the bracketed value list that is appended to a signal's description. groupId -1
        /// is tested before unitSignal, so a call with group -1 gets the controller-wide list even
        /// when a unit number is given. Otherwise, a unit number other than -1 returns "[0..9999]"
        /// without looking at signalSpecIndex. Only the group path reads g50id and the configured
        /// group. Unknown signals return an empty string.
        /// </summary>
        private string GetAllowedValues(int g50id, int signalSpecIndex, int groupId, int unitSignal = -1)
        {
            if (groupId == -1)
            {
                // All controller-wide signals except the communication-error status and the
                // setpoint list only the value 1, i.e. writing 1 triggers the command.
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ALL_COMERR:
                        return "[0-Ok, 1-Communication error]";
                    case SIG_MBS_ME_ALL_W_RESET:
                        return "[1-Reset the errors]";
                    case SIG_MBS_ME_ALL_W_ON:
                        return "[1-Set the groups On]";
                    case SIG_MBS_ME_ALL_W_OFF:
                        return "[1-Set the groups Off]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_AUTO:
                        return "[1-Set Auto Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_HEAT:
                        return "[1-Set Heat Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_DRY:
                        return "[1-Set Dry Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_FAN:
                        return "[1-Set Fan Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_COOL:
                        return "[1-Set Cool Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_SETBACK:
                        return "[1-Set Setback Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO:
                        return "[1-Set LC_Auto Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_HEATREC:
                        return "[1-Set Heat Recovery Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_BYPASS:
                        return "[1-Set Bypass Mode]";
                    case SIG_MBS_ME_ALL_W_FS_IC_AUTO:
                        return "[1-Set Fan Speed Auto]";
                    case SIG_MBS_ME_ALL_W_FS_IC_LOW:
                        return "[1-Set Fan Speed Low]";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID1:
                        return "[1-Set Fan Speed Mid-1]";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID2:
                        return "[1-Set Fan Speed Mid-2]";
                    case SIG_MBS_ME_ALL_W_FS_IC_HIGH:
                        return "[1-Set Fan Speed High]";
                    case SIG_MBS_ME_ALL_W_FS_LC_LOW:
                        return "[1-Set Fan Speed Low]";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID1:
                        return "[1-Set Fan Speed Mid-1]";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID2:
                        return "[1-Set Fan Speed Mid-2]";
                    case SIG_MBS_ME_ALL_W_FS_LC_HIGH:
                        return "[1-Set Fan Speed High]";
                    case SIG_MBS_ME_ALL_W_VANES_AUTO:
                        return "[1-Set Vanes Auto]";
                    case SIG_MBS_ME_ALL_W_VANES_HORIZ:
                        return "[1-Set Vanes Horizontal]";
                    case SIG_MBS_ME_ALL_W_VANES_POS2:
                        return "[1-Set Vanes Position-2]";
                    case SIG_MBS_ME_ALL_W_VANES_POS3:
                        return "[1-Set Vanes Position-3]";
                    case SIG_MBS_ME_ALL_W_VANES_POS4:
                        return "[1-Set Vanes Position-4]";
                    case SIG_MBS_ME_ALL_W_VANES_VERT:
                        return "[1-Set Vanes Vertical]";
                    case SIG_MBS_ME_ALL_W_VANES_SWING:
                        return "[1-Set Vanes Swing]";
                    case SIG_MBS_ME_ALL_W_SETPOINT:
                        return "[5..90 ºC]";
                    default:
                        return "";
                }

            }
            else if (unitSignal != -1)
            {
                // Unit error codes share one numeric range, so the signal index is not consulted
                // here.
                return "[0..9999]";
            }
            else
            {
                // Requires the controller and group to exist in the external configuration. The
                // group's FanSpeed setting chooses between the fan-speed lists below.
                MeGroup mg = mExternal.G50List[g50id].Groups[groupId];
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ONOFF:
                        return "[0-Off, 1-On]";
                    case SIG_MBS_ME_OPMODE_IC:
                        // The legacy IC mode list numbers the modes differently from the V4 list
                        // below. For example, Heat is 1 here and 3 in the V4 list, so the list
                        // must match the address mode of the signal.
                        return "[0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Auto Heat, 6-Auto Cool, 7-Setback, 8-Setbackheat, 9-Setbackcool]";
                    case SIG_MBS_ME_OPMODE_LOSS:
                        return "[0-LC_Auto, 1-Heat Recovery, 2-Bypass]";
                    case SIG_MBS_ME_OPMODE_ATW:
                        return "[0-Hot_Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling]";
                    case SIG_MBS_ME_OPMODE_IC_V4:
                        return "[0-Cool,1-Dry,2-Fan,3-Heat,4-Auto,5-AutoHeat,6-AutoCool,7-SetBack,8-SetbackHeat,9-SetbackCool]";
                    case SIG_MBS_ME_OPMODE_LOSS_V4:
                        return "[7-HeatRecovery, 8-LcAuto, 9-Bypass]";
                    case SIG_MBS_ME_OPMODE_ATW_V4:
                        return "[0-Cooling,1-AntiFreeze,2-HeatingEco,3-Heating,4-HotWater]";
                    case SIG_MBS_ME_FANSPEED_IC:
                        // FanSpeed 2 gives three entries and 3 gives four. Any other value,
                        // including 4 or 0, gives the five-entry list.
                        if (mg.FanSpeed == 2)
                        {
                            return "[0-Auto, 1-Low, 2-High]";
                        }
                        else if (mg.FanSpeed == 3)
                        {
                            return "[0-Auto, 1-Low, 2-Mid1, 3-High]";
                        }
                        else
                        {
                            return "[0-Auto, 1-Low, 2-Mid2, 3-Mid1, 4-High]";
                        }
                    // The LOSSNAY lists follow the same FanSpeed rule but have no 0-Auto entry.
                    case SIG_MBS_ME_FANSPEED_LOSS:
                        if (mg.FanSpeed == 2)
                        {
                            return "[1-Low, 2-High]";
                        }
                        else if (mg.FanSpeed == 3)
                        {
                            return "[1-Low, 2-Mid1, 3-High]";
                        }
                        else
                        {
                            return "[1-Low, 2-Mid2, 3-Mid1, 4-High]";
                        }
                    // The V4 fan-speed and vane lists are fixed and do not depend on the group's
                    // FanSpeed.
                    case SIG_MBS_ME_FANSPEED_V4:
                        return "[0-Low, 1-MedL, 2-MedH, 3-High, 4-Auto]";
                    case SIG_MBS_ME_VANEPOS:
                        return "[0-Auto, 1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical, 6-Swing]";
                    case SIG_MBS_ME_VANEPOS_V4:
                        return "[0-Horizontal, 1-Mid1, 2-Mid2, 3-Vertical, 4-Swing, 5-Auto, 6-Mid3]";
                    case SIG_MBS_ME_SETPOINT_FU:
                        return "[Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC]";
                    case SIG_MBS_ME_SETPOINT_OTHER:
                        return "[5..90 ºC]";
                    case SIG_MBS_ME_AMBTEMP:
                        return "[0.0..99.9]";
                    case SIG_MBS_ME_OPSTATUS_LOSS:
                        return "[0-Off, 1-Low, 2-High]";
                    case SIG_MBS_ME_OPTIME_X100:
                        return "[0..9999]";
                    case SIG_MBS_ME_OPTIME_100:
                        return "[0..99]";
                    case SIG_MBS_ME_ERRORSTATUS:
                        return "[0-No error; 1-Group error]";
                    case SIG_MBS_ME_ERRORCODE:
                        return "[Number of the error code (XXXX)]";
                    case SIG_MBS_ME_ERRORRESET:
                        return "[1-Reset the error]";
                    case SIG_MBS_ME_MODEL:
                        return "[Model of units connected to group ]";
                    case SIG_MBS_ME_DRIVEITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_MODEITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_SETTEMPITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_FILTERITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_AIRDIRITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_FANSPEEDITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_TIMERITEM:
                        return "[0-Allow, 1-Not allow]";
                    case SIG_MBS_ME_SETBACKCTRL:
                        return "[0-Disable, 1-Enable]";
                    case SIG_MBS_ME_COOLMIN:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_COOLMAX:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_HEATMIN:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_HEATMAX:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_AUTOMIN:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_AUTOMAX:
                        return "[4.5..35ºC]";
                    case SIG_MBS_ME_SETTEMP1:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP1_ATW:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP2:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP2_ATW:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP3:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP3_ATW:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP4:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP4_ATW:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP5:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_SETTEMP5_ATW:
                        return "[4.5..90ºC]";
                    case SIG_MBS_ME_ROOMHUMIDTY:
                        return "[0..100%]";
                    case SIG_MBS_ME_BRIGHTNESS:
                        return "[0: Dark, 1: Bright]";
                    case SIG_MBS_ME_OCCUPANCY:
                        return "[0: Absence, 1:Occupancy]";
                    case SIG_MBS_ME_OUTDOORTEMP:
                        return "[0.0..99.9]";
                    case SIG_MBS_ME_FILTERSIGN:
                        return "[0-Ok, 1-Dirty]";
                    case SIG_MBS_ME_FILTERSIGN_TGR:
                        return "[1: Reset the filter]";
                    case SIG_MBS_ME_CONS_YESTERDAY:
                    case SIG_MBS_ME_CONS_TODAY:
                    case SIG_MBS_ME_CONS_TOTAL:
                    case SIG_MBS_ME_CONS_YESTERDAY_HEAT:
                    case SIG_MBS_ME_CONS_TODAY_HEAT:
                    case SIG_MBS_ME_CONS_TOTAL_HEAT:
                    case SIG_MBS_ME_CONS_YESTERDAY_COOL:
                    case SIG_MBS_ME_CONS_TODAY_COOL:
                    case SIG_MBS_ME_CONS_TOTAL_COOL:
                        // Any meter unit other than KWH is reported as Wh. All nine consumption
                        // signals share this result.
                        if (mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH) { return "[kWh]"; }
                        else { return "[Wh]"; }
                    default:
                        return "";
                }
            }
            
        }
        #endregion

        #region "Addresses"
        /// <summary>
        /// Resolves a signal to its register address by trying three sources in order: a stored
        /// custom address (only in CUSTOM mode and only when AddressesStorer has an entry), the
        /// V4-compatible layout (V4_COMP mode), and the default layout below. A CUSTOM signal
        /// without a stored entry therefore falls through to the default layout. slaveIndex affects
        /// only the default layout; the V4 branch does not receive it.
        /// </summary>
        private int GetAddressFromSignal(int g50Idx, int groupIdx, int signalSpecIndex, int unitIdx = -1, int slaveIndex = -1)
        {
            //MBS_CUSTOM
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, groupIdx, unitIdx, g50Idx, true))
            {
                // The custom lookup passes the unit index, so each unit signal has its own
                // custom entry.
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, groupIdx, unitIdx, g50Idx, true));
            }
            //MBS_V4_COMP
            if (mInternal.AddressMode == MbsAddressMode.V4_COMP)
            {
                // The V4 layout uses its own offsets and formulas, and it ignores slaveIndex.
                return GetAddressFromSignalV4(g50Idx, groupIdx, unitIdx, signalSpecIndex);
            }

            // groupIdx -1 covers both controller-wide signals (unitIdx -1) and unit error codes
            // (unitIdx set).
            if (groupIdx == -1) //Error address for controls and units
            {
                if (unitIdx == -1)
                {
                    if(slaveIndex == -1)
                    {
                        // Without a slave index, controller-wide signals are spaced per controller
                        // by the numeric value of SIG_MBS_ME_AUTOMAX: the address is g50Idx *
                        // SIG_MBS_ME_AUTOMAX + signalSpecIndex. Controller 0 therefore gets the
                        // signal index itself.
                        return (g50Idx * SIG_MBS_ME_AUTOMAX) + signalSpecIndex;
                    }
                    else
                    {
                        // With a slave index, the controller offset is dropped and the address is
                        // the signal index alone.
                        return signalSpecIndex;
                    }

                }
                else
                {
                    const int SIG_MULT_ME = 1000; //Each G50 has a multiple of 1000 destined to it.
                    const int UNIT_ERR_OFFSET = 20000; //For signals above 1000
                    // Example: controller 0, unit 5 gives (0 + 1) * 1000 + 20000 + 5 = 21005, and
                    // controller 2, unit 5 gives 23005. Unit numbers must stay below 1000 to keep
                    // controllers apart, and slaveIndex is not consulted here.
                    return ((g50Idx + 1) * SIG_MULT_ME) + UNIT_ERR_OFFSET + unitIdx;
                }
            }

            // Maps signal indices to register offsets inside a group's block. Several signals
            // share one offset, for example all three operation modes use 1. In the offsets
            // assigned, the SIG_MBS_ME_* constants are used only for their numeric values (30 to
            // 54), not for the meaning of their names.
            int signalIdx;
            switch (signalSpecIndex)
            {
                case SIG_MBS_ME_ONOFF:
                    signalIdx = 0; // On/Off
                    break;
                case SIG_MBS_ME_OPMODE_IC:
                    signalIdx = 1; // Operation Mode IC
                    break;
                case SIG_MBS_ME_OPMODE_LOSS:
                    signalIdx = 1; // Operation Mode LOSSNAY
                    break;
                case SIG_MBS_ME_OPMODE_ATW:
                    signalIdx = 1; // Operation Mode ATW & HWHP
                    break;
                case SIG_MBS_ME_FANSPEED_IC:
                    signalIdx = 2; // Fan Speed IC
                    break;
                case SIG_MBS_ME_FANSPEED_LOSS:
                    signalIdx = 2; // Fan Speed LOSSNAY
                    break;
                case SIG_MBS_ME_VANEPOS:
                    signalIdx = 3; // Vane position
                    break;
                case SIG_MBS_ME_SETPOINT_FU:
                    signalIdx = 4; // Temperature Setpoint
                    break;
                case SIG_MBS_ME_SETPOINT_OTHER:
                    signalIdx = 4; // Temperature Setpoint
                    break;
                case SIG_MBS_ME_AMBTEMP:
                    signalIdx = 5; // Ambient Temperature
                    break;
                case SIG_MBS_ME_OPSTATUS_LOSS:
                    signalIdx = 6; // Operational Status for Lossnay or OA
                    break;
                case SIG_MBS_ME_OPTIME_X100:
                    signalIdx = 7; // Group operation time (x100 hours)
                    break;
                case SIG_MBS_ME_OPTIME_100:
                    signalIdx = 8; // Group operation time (%100 hours)
                    break;
                case SIG_MBS_ME_ERRORSTATUS:
                    signalIdx = 9; // Group error status
                    break;
                case SIG_MBS_ME_ERRORCODE:
                    signalIdx = 10; // Group error code
                    break;
                case SIG_MBS_ME_ERRORRESET:
                    signalIdx = 11; // Group error reset
                    break;
                case SIG_MBS_ME_MODEL:
                    signalIdx = 12; // Group model
                    break;
                case SIG_MBS_ME_DRIVEITEM:
                    signalIdx = 13; // Allow ON/OFF control from the local panel
                    break;
                case SIG_MBS_ME_MODEITEM:
                    signalIdx = 14; // Allow operation mode control from the local panel
                    break;
                case SIG_MBS_ME_SETTEMPITEM:
                    signalIdx = 15; // Allow set point control from the local panel
                    break;
                case SIG_MBS_ME_FILTERITEM:
                    signalIdx = 16; // Allow filter reset control from the local panel
                    break;
                case SIG_MBS_ME_AIRDIRITEM:
                    signalIdx = 17; // Allow air direction control from the local panel
                    break;
                case SIG_MBS_ME_FANSPEEDITEM:
                    signalIdx = 18; // Allow fan speed control from the local panel
                    break;
                case SIG_MBS_ME_TIMERITEM:
                    signalIdx = 19; // Allow timer control from the local panel
                    break;
                case SIG_MBS_ME_SETBACKCTRL:
                    signalIdx = 20; // Setback control
                    break;
                case SIG_MBS_ME_COOLMIN:
                    signalIdx = 21; // Minimum cool setpoint restriction
                    break;
                case SIG_MBS_ME_COOLMAX:
                    signalIdx = 22; // Maximum cool setpoint restriction
                    break;
                case SIG_MBS_ME_HEATMIN:
                    signalIdx = 23; // Minimum heat setpoint restriction
                    break;
                case SIG_MBS_ME_HEATMAX:
                    signalIdx = 24; // Maximum heat setpoint restriction
                    break;
                case SIG_MBS_ME_AUTOMIN:
                    signalIdx = 25; // Minimum auto setpoint restriction
                    break;
                case SIG_MBS_ME_AUTOMAX:
                    signalIdx = 26; // Maximum auto setpoint restriction
                    break;
                case SIG_MBS_ME_SETTEMP1:
                    signalIdx = 27; // Cool/dry/auto(upper) dual temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP1_ATW:
                    signalIdx = 27; // Heating ATW & HWHP temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP2:
                    signalIdx = 28; // Heat/auto(lower) dual temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP2_ATW:
                    signalIdx = 28; // Heating ECO ATW temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP3:
                    signalIdx = 29; 
                    break;
                case SIG_MBS_ME_SETTEMP3_ATW:
                    signalIdx = 29; 
                    break;
                case SIG_MBS_ME_SETTEMP4:
                    signalIdx = SIG_MBS_ME_AUTOMAX; // Setback upper temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP4_ATW:
                    signalIdx = SIG_MBS_ME_AUTOMAX; // Anti-Freeze ATW temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP5:
                    signalIdx = SIG_MBS_ME_SETTEMP1; // Setback lower temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP5_ATW:
                    signalIdx = SIG_MBS_ME_SETTEMP1; // Cooling ATW temperature setpoint
                    break;
                case SIG_MBS_ME_ROOMHUMIDTY:
                    signalIdx = SIG_MBS_ME_SETTEMP1_ATW; // Room Humidity
                    break;
                case SIG_MBS_ME_BRIGHTNESS:
                    signalIdx = SIG_MBS_ME_SETTEMP2; // Brightness status
                    break;
                case SIG_MBS_ME_OCCUPANCY:
                    signalIdx = SIG_MBS_ME_SETTEMP2_ATW; // Occupancy
                    break;
                case SIG_MBS_ME_OUTDOORTEMP:
                    signalIdx = SIG_MBS_ME_SETTEMP3; 
                    break;
                case SIG_MBS_ME_FILTERSIGN:
                    signalIdx = SIG_MBS_ME_SETTEMP3_ATW; 
                    break;
                case SIG_MBS_ME_FILTERSIGN_TGR:
                    signalIdx = SIG_MBS_ME_SETTEMP4;
                    break;
                case SIG_MBS_ME_CONS_YESTERDAY:
                    signalIdx = SIG_MBS_ME_SETTEMP4_ATW; 
                    break;
                case SIG_MBS_ME_CONS_TODAY:
                    signalIdx = SIG_MBS_ME_SETTEMP5_ATW; 
                    break;
                case SIG_MBS_ME_CONS_TOTAL:
                    signalIdx = SIG_MBS_ME_BRIGHTNESS; 
                    break;
                case SIG_MBS_ME_CONS_YESTERDAY_HEAT:
                    signalIdx = SIG_MBS_ME_OUTDOORTEMP; 
                    break;
                case SIG_MBS_ME_CONS_TODAY_HEAT:
                    signalIdx = SIG_MBS_ME_FILTERSIGN_TGR; 
                    break;
                case SIG_MBS_ME_CONS_TOTAL_HEAT:
                    signalIdx = SIG_MBS_ME_OPMODE_LOSS_V4; 
                    break;
                case SIG_MBS_ME_CONS_YESTERDAY_COOL:
                    signalIdx = SIG_MBS_ME_FANSPEED_V4; 
                    break;
                case SIG_MBS_ME_CONS_TODAY_COOL:
                    signalIdx = SIG_MBS_ME_CONS_YESTERDAY;
                    break;
                case SIG_MBS_ME_CONS_TOTAL_COOL:
                    signalIdx = SIG_MBS_ME_CONS_TOTAL;
                    break;
                default:
                    // An unmapped signal keeps offset -1, so its address falls one below its
                    // group's block base, e.g. 99 for group 0 on controller 0.
                    signalIdx = -1;
                    break;
            }

            if(slaveIndex == -1)
            {
                // Each group owns a block of 100 addresses numbered g50Idx *
                // SIG_MBS_ME_FANSPEED_V4 + groupIdx + 1. On controller 0, group 0 starts at 100,
                // and group 2's Fan Speed IC (offset 2) lands at 302. An offset of 100 or more
                // would run into the next group's block.
                return ((g50Idx * SIG_MBS_ME_FANSPEED_V4) + (groupIdx + 1)) * 100 + signalIdx;
            }
            else
            {
                // With a slave index, the block base is dropped and only the offset is returned,
                // so the result no longer depends on g50Idx or groupIdx.
                return signalIdx;
            }
   
        }

        /// <summary>
        /// Computes the V4-compatible address. It has the same three cases as the default layout,
        /// with different formulas and offsets, and slaveIndex plays no part.
        /// </summary>
        private int GetAddressFromSignalV4(int g50Idx, int groupIdx, int unitIdx, int signalSpecIndex)
        {
            if (groupIdx == -1) //Error address for controls and units
            {
                if (unitIdx == -1)
                {
                    // Controller-wide signals sit one above their default-layout address:
                    // controller 0 with signal index s gives s + 1.
                    return ((g50Idx * SIG_MBS_ME_AUTOMAX) + signalSpecIndex) + 1;
                }
                else
                {
                    const int SIG_MULT_ME = 1000; //Each G50 has a multiple of 1000 destined to it.
                    const int UNIT_ERR_OFFSET = 20000; //For signals above 1000
                    // Unlike the default layout, the controller index is not incremented first.
                    // Controller 0, unit 5 gives 20005 here, against 21005 in the default layout.
                    return (g50Idx * SIG_MULT_ME) + UNIT_ERR_OFFSET + unitIdx;
                }
            }

            int signalIdx;
            switch (signalSpecIndex)
            {
                case SIG_MBS_ME_ONOFF:
                    signalIdx = 1; // On/Off
                    break;
                case SIG_MBS_ME_OPMODE_IC:
                    // The legacy operation-mode, fan-speed and vane signals get -1 in this layout,
                    // so their address is one below the group's block base.
                    signalIdx = -1; // Operation Mode IC
                    break;
                case SIG_MBS_ME_OPMODE_LOSS:
                    signalIdx = -1; // Operation Mode LOSSNAY
                    break;
                case SIG_MBS_ME_OPMODE_ATW:
                    signalIdx = -1; // Operation Mode ATW & HWHP
                    break;
                case SIG_MBS_ME_OPMODE_IC_V4:
                    // The IC, LOSSNAY and ATW V4 operation-mode variants share offset 2. A group
                    // carries only one of them, so they do not collide in practice.
                    signalIdx = 2; // Operation Mode IC 
                    break;
                case SIG_MBS_ME_OPMODE_LOSS_V4:
                    signalIdx = 2; // Operation Mode LOSSNAY 
                    break;
                case SIG_MBS_ME_OPMODE_ATW_V4:
                    signalIdx = 2; // Operation Mode ATW & HWHP 
                    break;
                case SIG_MBS_ME_FANSPEED_IC:
                    signalIdx = -1; // Fan Speed IC
                    break;
                case SIG_MBS_ME_FANSPEED_LOSS:
                    signalIdx = -1; // Fan Speed LOSSNAY
                    break;
                case SIG_MBS_ME_FANSPEED_V4:
                    signalIdx = 5; // Fan Speed IC & LOSSNAY
                    break;
                case SIG_MBS_ME_VANEPOS:
                    signalIdx = -1; // Vane position
                    break;
                case SIG_MBS_ME_VANEPOS_V4:
                    signalIdx = 4; // Vane position
                    break;
                case SIG_MBS_ME_SETPOINT_FU:
                    signalIdx = 3; // Temperature Setpoint
                    break;
                case SIG_MBS_ME_SETPOINT_OTHER:
                    signalIdx = 3; // Temperature Setpoint
                    break;
                case SIG_MBS_ME_AMBTEMP:
                    signalIdx = 14; // Ambient Temperature
                    break;
                case SIG_MBS_ME_OPSTATUS_LOSS:
                    signalIdx = 11; // Operational Status for Lossnay or OA
                    break;
                case SIG_MBS_ME_OPTIME_X100:
                    signalIdx = 24; // Group operation time (x100 hours)
                    break;
                case SIG_MBS_ME_OPTIME_100:
                    signalIdx = 25; // Group operation time (%100 hours)
                    break;
                case SIG_MBS_ME_ERRORSTATUS:
                    signalIdx = 17; // Group error status
                    break;
                case SIG_MBS_ME_ERRORCODE:
                    signalIdx = 26; // Group error code
                    break;
                case SIG_MBS_ME_ERRORRESET:
                    signalIdx = 16; // Group error reset
                    break;
                case SIG_MBS_ME_MODEL:
                    signalIdx = 27; // Group model
                    break;
                case SIG_MBS_ME_DRIVEITEM:
                    signalIdx = 7; // Allow ON/OFF control from the local panel
                    break;
                case SIG_MBS_ME_MODEITEM:
                    signalIdx = 8; // Allow operation mode control from the local panel
                    break;
                case SIG_MBS_ME_SETTEMPITEM:
                    signalIdx = 9; // Allow set point control from the local panel
                    break;
                case SIG_MBS_ME_FILTERITEM:
                    signalIdx = 10; // Allow filter reset control from the local panel
                    break;
                case SIG_MBS_ME_AIRDIRITEM:
                    signalIdx = 28; // Allow air direction control from the local panel
                    break;
                case SIG_MBS_ME_FANSPEEDITEM:
                    signalIdx = 29; // Allow fan speed control from the local panel
                    break;
                case SIG_MBS_ME_TIMERITEM:
                    signalIdx = SIG_MBS_ME_AUTOMAX; // Allow timer control from the local panel
                    break;
                case SIG_MBS_ME_SETBACKCTRL:
                    signalIdx = SIG_MBS_ME_SETTEMP1; // Setback control
                    break;
                case SIG_MBS_ME_COOLMIN:
                    signalIdx = SIG_MBS_ME_SETTEMP1_ATW; // Minimum cool setpoint restriction
                    break;
                case SIG_MBS_ME_COOLMAX:
                    signalIdx = SIG_MBS_ME_SETTEMP2; // Maximum cool setpoint restriction
                    break;
                case SIG_MBS_ME_HEATMIN:
                    signalIdx = SIG_MBS_ME_SETTEMP2_ATW; // Minimum heat setpoint restriction
                    break;
                case SIG_MBS_ME_HEATMAX:
                    signalIdx = SIG_MBS_ME_SETTEMP3; // Maximum heat setpoint restriction
                    break;
                case SIG_MBS_ME_AUTOMIN:
                    signalIdx = SIG_MBS_ME_SETTEMP3_ATW; // Minimum auto setpoint restriction
                    break;
                case SIG_MBS_ME_AUTOMAX:
                    signalIdx = SIG_MBS_ME_SETTEMP4; // Maximum auto setpoint restriction
                    break;
                case SIG_MBS_ME_SETTEMP1:
                    signalIdx = 19; // Cool/dry/auto dual temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP1_ATW:
                    signalIdx = SIG_MBS_ME_SETTEMP4_ATW; // Heating ATW & HWHP temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP2:
                    signalIdx = 20; // Heat/auto dual temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP2_ATW:
                    signalIdx = SIG_MBS_ME_SETTEMP5; 
                    break;
                case SIG_MBS_ME_SETTEMP3:
                    signalIdx = SIG_MBS_ME_SETTEMP5_ATW; 
                    break;
                case SIG_MBS_ME_SETTEMP3_ATW:
                    signalIdx = SIG_MBS_ME_ROOMHUMIDTY; 
                    break;
                case SIG_MBS_ME_SETTEMP4:
                    signalIdx = SIG_MBS_ME_BRIGHTNESS; // Setback upper temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP4_ATW:
                    signalIdx = SIG_MBS_ME_OCCUPANCY; // Anti-Freeze ATW temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP5:
                    signalIdx = SIG_MBS_ME_OUTDOORTEMP; // Setback lower temperature setpoint
                    break;
                case SIG_MBS_ME_SETTEMP5_ATW:
                    signalIdx = SIG_MBS_ME_FILTERSIGN; // Cooling ATW temperature setpoint
                    break;
                case SIG_MBS_ME_ROOMHUMIDTY:
                    signalIdx = SIG_MBS_ME_FILTERSIGN_TGR; // Room Humidity
                    break;
                case SIG_MBS_ME_BRIGHTNESS:
                    signalIdx = SIG_MBS_ME_OPMODE_IC_V4; // Brightness status
                    break;
                case SIG_MBS_ME_OCCUPANCY:
                    signalIdx = SIG_MBS_ME_OPMODE_LOSS_V4; // Occupancy
                    break;
                case SIG_MBS_ME_OUTDOORTEMP:
                    signalIdx = SIG_MBS_ME_OPMODE_ATW_V4; // Outdoor temperature
                    break;
                case SIG_MBS_ME_FILTERSIGN:
                    signalIdx = 12; // Filter status
                    break;
                case SIG_MBS_ME_FILTERSIGN_TGR:
                    signalIdx = 15; // Dirty filter indication reset
                    break;
                // The plain and Heat consumption signals resolve to the same offsets pairwise
                // (yesterday, today, total), so in this layout each pair shares one address.
                case SIG_MBS_ME_CONS_YESTERDAY:
                    signalIdx = SIG_MBS_ME_FANSPEED_V4;
                    break;
                case SIG_MBS_ME_CONS_TODAY:
                    signalIdx = SIG_MBS_ME_VANEPOS_V4;
                    break;
                case SIG_MBS_ME_CONS_TOTAL:
                    signalIdx = SIG_MBS_ME_CONS_YESTERDAY;
                    break;
                case SIG_MBS_ME_CONS_YESTERDAY_HEAT:
                    signalIdx = SIG_MBS_ME_FANSPEED_V4;
                    break;
                case SIG_MBS_ME_CONS_TODAY_HEAT:
                    signalIdx = SIG_MBS_ME_VANEPOS_V4;
                    break;
                case SIG_MBS_ME_CONS_TOTAL_HEAT:
                    signalIdx = SIG_MBS_ME_CONS_YESTERDAY;
                    break;
                case SIG_MBS_ME_CONS_YESTERDAY_COOL:
                    signalIdx = SIG_MBS_ME_CONS_TODAY;
                    break;
                case SIG_MBS_ME_CONS_TODAY_COOL:
                    signalIdx = SIG_MBS_ME_CONS_TOTAL;
                    break;
                case SIG_MBS_ME_CONS_TOTAL_COOL:
                    signalIdx = SIG_MBS_ME_CONS_YESTERDAY_HEAT;
                    break;
                default:
                    // As in the default layout, an unmapped signal ends up one below its group's
                    // block base.
                    signalIdx = -1;
                    break;
            }

            // Same block arithmetic as the default layout: controller 0, group 0, On/Off (offset
            // 1) gives 101.
            return ((g50Idx * SIG_MBS_ME_FANSPEED_V4) + (groupIdx + 1)) * 100 + signalIdx;

        }

        #endregion
        #endregion

        #region "Visible Columns handling"
        /// <summary>
        /// Builds one list of visible column IDs with internal IDs first, starting at 0, and
        /// external IDs after them. For example, with 12 internal columns the external IDs start at
        /// 12.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> intVC = new List<int>();
            int baseIDIndex = 0;
            mInternal.GetVisibleColumns(intVC, baseIDIndex);
            // The offset must be added before the external call, or external IDs would overlap the
            // internal ones.
            baseIDIndex += mInternal.ColumnsCount; //ID has the offset
            mExternal.GetVisibleColumns(intVC, baseIDIndex);
            return intVC;
        }

        #endregion
        #region "Specific Columns handling"
        /// <summary>
        /// Returns extra column headers. With ConversionsEnabled returning false, the list comes
        /// back empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> intC = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                intC.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return intC;
        }

        #endregion
        #region "Configuration Options"
        public override void LoadInternalConfigOptions(Control _form)
        {
            // The explicit cast throws InvalidCastException if the control is not a
            // frmInternalMBS.
            frmInternalMBS _f = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(_f);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMe _f = (frmExternalMe)_form;

            // Passes whatever _mComm currently holds. It is set in InitializeExternalComms, so
            // calling this first hands over the field's earlier value.
            mExternal.LoadFormOptions(_f, _mComm);
        }

        #endregion
        #region "External ME/HMS_RT Configuration"

        /// <summary>
        /// Stores the communication object before the form uses it, then initializes the form's
        /// license limits from the external protocol's maximum controllers and groups.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMe _frmExternalMe = (frmExternalMe)frmExternal;
            _mComm = commObject;
            _frmExternalMe.InitializeComms(_mComm);
            _frmExternalMe.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
        }

        #endregion
        #region "Write enabled"
        public override bool CheckWriteEnabledInternal(int index)
        {
            // The row index is passed straight through. Internal and external write checks use
            // their own lists.
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion
        #region "Specific Tab Controls"
        /// <summary>
        /// Hides cb_autoBacName and b_autoEnumBacInstance and subscribes AutoEnumRegister. Each
        /// call adds another subscription, so calling it twice on the same control runs the handler
        /// twice per event.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            return stuControl;
        }

        /// <summary>
        /// Numbers the selected register cells from the start value and increment held in sender,
        /// then records each affected row as a user-set address and asks for a save.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            Common.AutoEnumStruct aux = (Common.AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // If the internal protocol rejects the enumeration, nothing is stored and no save is
            // requested.
            if (!mInternal.AutoEnumRegisters(aux.StartIndex, aux.Increment, cells, 0))
            {
                return;
            }
            else
            {
                foreach (DataGridViewCell dgvC in cells)
                {
                    // The first column holds a 1-based object ID, turned here into a 0-based
                    // index; ID 12 becomes 11. Several selected cells on one row store that row
                    // more than once.
                    StoreUserAddress(Convert.ToInt32(dgvC.OwningRow.Cells[0].Value) - 1);
                }
            }
            //Request for store.
            UpdateNeedSave(sender, e);
        }

        #endregion
        #region "Check if column of signals DataGridView allow multichanging"
        /// <summary>
        /// Routes the column to the protocol that owns it. For example, with 10 internal and 8
        /// external columns, column 4 goes to the internal check, column 12 to the external check,
        /// and column 20 returns true.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool cMulti = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                cMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // The external check receives the combined grid index, not one rebased to 0.
                cMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return cMulti;
        }
        #endregion

        #region "Informs that object is enabled in purchased license"

        /// <summary>
        /// Every object ID counts as licensed.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }
        #endregion

        #region "Special checks for values"
        /// <summary>
        /// Only the internal protocol's check decides the result; the external side is not
        /// consulted.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region "Row Numbers Fixed"
        /// <summary>
        /// Rows are fixed in number for this project, so the grid must not add or remove them.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }
        #endregion

        #region "Check Project Button used"
        public override bool AllowCheckProject()
        {
            return true;
        }
        #endregion

        #region "Conversions"
        /// <summary>
        /// Returning false keeps GetSpecificColumnHeaders from adding conversion columns.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        #endregion

        #region "Get Protocols"
        public override QuameTix.Protocols.InternalProtocol GetInternalProtocol()
        {
            return this.mInternal;
        }

        #endregion

        #region "Tooltip text gen"
        /// <summary>
        /// Builds the tooltip for an external object from its signal index, the group type,
        /// fan-speed setting and unit ID.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            MeObject metObj = new MeObject(mExternal.MeObjects[objIndex]);
            int _fanSpeed;
            MEGroupType _type;
            if (metObj.GroupID != -1)
            {
                // Requires G50ID and GroupID to name an existing controller and group in the
                // external configuration.
                _type = mExternal.G50List[metObj.G50ID].Groups[metObj.GroupID].Type;
                _fanSpeed = mExternal.G50List[metObj.G50ID].Groups[metObj.GroupID].FanSpeed;
            }
            else
            {
                // Objects with no group use the IC type and fan-speed setting 4 as defaults.
                _type = MEGroupType.IC;
                _fanSpeed = 4;
            }
            return JalvirixMe.GetSignalAllowedValues(metObj.SignalIndex, _type, _fanSpeed, metObj.UnitID);
        }

        /// <summary>
        /// Reads the external object list at the internal row index, so this relies on the internal
        /// and external objects at one index describing the same signal. A GroupID of -1 returns
        /// the controller-wide list even when UnitID is set.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            MeObject metObj = new MeObject(mExternal.MeObjects[objIndex]);
            return GetAllowedValues(metObj.G50ID, metObj.SignalSpecIndex, metObj.GroupID, metObj.UnitID);
        }
        #endregion

        #region "Project recreate signals"
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if(projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
