/*
 * Supplies the readable text for each signal of the project and regenerates signal definitions
 * when a saved project is older than the running software. GetSignalName and GetAllowedValues use
 * the same signal spec index numbering, so one index yields both a signal's name and its value
 * hint. Each method keeps one table for signals that act on all groups and another for per-group
 * signals. NeedRecreateSignals decides from the project version whether RecreateSignals must run.
 * RecreateSignals snapshots the current KNX and ME object lists, rebuilds the configuration, then
 * passes both snapshots to RestoreUserConfig. RestoreUserConfig copies the user's KNX settings
 * onto rebuilt objects whose ME identity fields match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuameTix.JalvirixUtils;
using QuameTix.Common_classes.Models;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {
        /// <summary>
        /// For some specific signals returns the allowed values (contained in the unit hint)
        /// </summary>
        /// <param name="groupId"> -1 for All groups.</param>
        /// <param name="signalSpecIndex">Index of signal specification</param>
        /// <returns></returns>
        private string GetAllowedValues(int groupId, int signalSpecIndex, bool isErrorCode = false)
        {
            // The error-code flag is tested before groupId, so it wins for general and per-group
            // signals alike and signalSpecIndex is ignored; the returned text is the same one
            // per-group index 106 gives.
            if (isErrorCode)
            {
                return "Number of the error code (XXXX)";
            }

            // Only -1 selects the general table; any other groupId, including 0 or another
            // negative number, uses the per-group table. The same index therefore means different
            // signals in the two branches, e.g. index 2 is an On/Off hint here but an operation
            // mode hint below.
            if (groupId == -1)
            {
                switch (signalSpecIndex)
                {
                    // General Signals
                    case 0:
                        // General indices 0..14 line up with the names GetSignalName returns when
                        // isGeneral is true, e.g. index 0 pairs with the centralized controller
                        // communication error name.
                        return "0-Ok, 1-Communication error";
                    case 1:
                        return "1-Reset the errors";
                    case 2:
                        return "0-Off, 1-On";
                    case 3:
                        // Indices 3, 4 and 5 all carry the IC operation mode name in GetSignalName
                        // but use three different numeric codings: Heat is 1 in indices 3 and 4
                        // but 3 in index 5, and Cool is 3, 4 and 0 respectively.
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                    case 5:
                        return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                    case 6:
                        return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                    case 7:
                        return "0-Hot Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                    case 8:
                        // Indices 8 and 9 share the same four-speed hint; GetSignalName names
                        // index 8 for IC groups and index 9 for LOSSNAY groups.
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 9:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 10:
                        // The set value is 1 and the stop value is 0, the reverse of the order
                        // used for the 0/1 hints above.
                        return "1-Set auto fan; 0-Stop auto fan";
                    case 11:
                        return "1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical";
                    case 12:
                        return "1-Set auto vane; 0-Stop auto vane";
                    case 13:
                        return "1-Set swing vane; 0-Stop swing vane";
                    case 14:
                        // Index 14 is the only general signal with a numeric range instead of an
                        // enumeration; per-group indices 90 and 91 use the same range.
                        return "5..90 ºC";
                    default:
                        // Any index outside 0..14, negative ones included, yields an empty string
                        // rather than an error.
                        return "";
                }
            }
            else
            {
                // Per-group indices mostly come in Control/Status pairs, an even index for the
                // control object and the next odd index for its status, and both members of a pair
                // usually share one hint; GetSignalName follows the same numbering.
                switch (signalSpecIndex)
                {
                    // IC/AC Signals
                    case 0:
                        return "0-Off, 1-On";
                    case 1:
                        return "0-Off, 1-On";
                    case 2:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 3:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                    case 5:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                    case 6:
                        return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                    case 7:
                        return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                    case 8:
                        return "0-Cool, 1-Heat";
                    case 9:
                        return "0-Cool, 1-Heat";
                    case 10:
                        // Indices 10 and 11 are both control signals (heat mode and ON, cool mode
                        // and ON in GetSignalName), so they break the even-control, odd-status
                        // pattern. Per the hint, 0% means off and any value from 1% to 100% means
                        // on in the named mode.
                        return "0%-Off, 1%-100%-On+Heat";
                    case 11:
                        return "0%-Off, 1%-100%-On+Cool";
                    case 12:
                        // From 12 to 27 each mode has a one-bit set signal and a one-bit active
                        // status; the set hints list only the value 1, while the status hints list
                        // both 1 and 0.
                        return "1-Set auto mode";
                    case 13:
                        return "1-Auto mode active, 0-Auto mode not active";
                    case 14:
                        return "1-Set heat mode";
                    case 15:
                        return "1-Heat mode active, 0-Heat mode not active";
                    case 16:
                        return "1-Set cool mode";
                    case 17:
                        return "1-Cool mode active, 0-Cool mode not active";
                    case 18:
                        return "1-Set fan mode";
                    case 19:
                        return "1-Fan mode active, 0-Fan mode not active";
                    case 20:
                        return "1-Set dry mode";
                    case 21:
                        return "1-Dry mode active, 0-Dry mode not active";
                    case 22:
                        return "1-Auto heat mode active, 0-Auto heat mode not active";
                    case 23:
                        return "1-Auto cool mode active, 0-Auto cool mode not active";
                    case 24:
                        return "1-Set setback mode";
                    case 25:
                        return "1-Setback mode active, 0-Setback mode not active";
                    case 26:
                        return "1-Setbackheat mode active, 0-Setbackheat mode not active";
                    case 27:
                        return "1-Setbackcool mode active, 0-Setbackcool mode not active";
                    // AOH
                    case 28:
                        // Indices 28..35 form the LOSSNAY block; 28 and 29 use the same 0..2
                        // coding as general index 6.
                        return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                    case 29:
                        return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                    case 30:
                        return "1-Set LC_auto mode";
                    case 31:
                        return "1-LC_auto mode active, 0-LC_auto mode not active";
                    case 32:
                        return "1-Set heat recovery mode";
                    case 33:
                        return "1-Heat recovery mode active, 0-Heat recovery mode not active";
                    case 34:
                        return "1-Set bypass mode";
                    case 35:
                        return "1-Bypass mode active, 0-Bypass mode not active";
                    // ATW
                    case 36:
                        // Indices 36..47 form the ATW and HWHP block; 36 and 37 use the same 0..4
                        // coding as general index 7.
                        return "0-Hot Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                    case 37:
                        return "0-Hot Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                    case 38:
                        return "1-Set hot water mode";
                    case 39:
                        return "1-Hot water mode active, 0-Hot water mode not active";
                    case 40:
                        return "1-Set heating mode";
                    case 41:
                        return "1-Heating mode active, 0-Heating mode not active";
                    case 42:
                        return "1-Set cooling mode";
                    case 43:
                        return "1-Cooling mode active, 0-Cooling mode not active";
                    case 44:
                        return "1-Set heating_eco mode";
                    case 45:
                        return "1-Heating_Eco mode active, 0-Heating_Eco mode not active";
                    case 46:
                        return "1-Set anti_freeze mode";
                    case 47:
                        return "1-Anti_Freeze mode active, 0-Anti_Freeze mode not active";
                    // FAN Stages (COMMON)
                    case 48:
                        // Enumerated fan speeds use 48/49 for four stages, 50/51 for three and
                        // 52/53 for two; the speed values start at 1 and none of them lists 0.
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 49:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 50:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3";
                    case 51:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3";
                    case 52:
                        return "1-Speed 1, 2-Speed 2";
                    case 53:
                        return "1-Speed 1, 2-Speed 2";
                    case 54:
                        // For scaling, the control side accepts a percentage range per stage while
                        // the status side reports one fixed percentage per stage. For example, a
                        // control value of 45% lies in the second range (38..62%), and the second
                        // value in the index 55 list is 50%.
                        return "Threshold (0..37%, 38..62%, 63..87%, 88..100%)";
                    case 55:
                        return "Threshold (25%, 50%, 75%, 100%)";
                    case 56:
                        // For three stages, a control value of 60% lies in the second range
                        // (50..82%), and the matching second value in the index 57 list is 67%.
                        return "Threshold (0..49%, 50..82%, 83..100%)";
                    case 57:
                        return "Threshold (33%, 67%, 100%)";
                    case 58:
                        // For two stages, anything from 0% to 74% falls in the first range and 75%
                        // to 100% in the second; status index 59 then reports 50% or 100%.
                        return "Threshold (0..74%, 75..100%)";
                    case 59:
                        return "Threshold (50%, 100%)";
                    case 60:
                        // Indices 60..67 are one bit per individual fan speed: the set signals
                        // list only 1, while the status signals list 1 and 0.
                        return "1-Set fan speed 1";
                    case 61:
                        return "1-Speed 1 active, 0-Speed 1 not active";
                    case 62:
                        return "1-Set fan speed 2";
                    case 63:
                        return "1-Speed 2 active, 0-Speed 2 not active";
                    case 64:
                        return "1-Set fan speed 3";
                    case 65:
                        return "1-Speed 3 active, 0-Speed 3 not active";
                    case 66:
                        return "1-Set fan speed 4";
                    case 67:
                        return "1-Speed 4 active, 0-Speed 4 not active";
                    case 68:
                        // Indices 68 and 69 use 0 for Manual and 1 for Auto, unlike general index
                        // 10, which uses 1 to set auto fan and 0 to stop it.
                        return "0-Manual; 1-Auto";
                    case 69:
                        return "0-Manual; 1-Auto";
                    // VANE
                    case 70:
                        // The enumerated vane positions for 70 and 71 use the same 1..5 coding as
                        // general index 11.
                        return "1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical";
                    case 71:
                        return "1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical";
                    case 72:
                        // For vane scaling, a control value of 55% lies in the third range
                        // (51..70%), and the third value in the index 73 list is 60%.
                        return "Threshold (0..30%, 31..50%, 51..70%, 71..90%, 91..100%)";
                    case 73:
                        return "Threshold (20%, 40%, 60%, 80%, 100%)";
                    case 74:
                        // Among the vane control hints from 74 to 86, only 74 (auto) and 86
                        // (swing) list 0 as a stop value; the position control hints list only 1.
                        return "1-Set auto vane, 0-Stop auto vane";
                    case 75:
                        return "1-Vane auto active, 0-Vane auto not active";
                    case 76:
                        return "1-Set horizontal vane";
                    case 77:
                        return "1-Vane horizontal active, 0-Vane horizontal not active";
                    case 78:
                        return "1-Set position-2 vane";
                    case 79:
                        return "1-Vane position-2 active, 0-Vane position-2 not active";
                    case 80:
                        return "1-Set position-3 vane";
                    case 81:
                        return "1-Vane position-3 active, 0-Vane position-3 not active";
                    case 82:
                        return "1-Set position-4 vane";
                    case 83:
                        return "1-Vane position-4 active, 0-Vane position-4 not active";
                    case 84:
                        return "1-Set vertical vane";
                    case 85:
                        return "1-Vane vertical active, 0-Vane vertical not active";
                    case 86:
                        return "1-Set swing vane; 0-Stop swing vane";
                    case 87:
                        return "1-Vane swing active, 0-Vane swing not active";
                    // TEMPERATURE
                    case 88:
                        // The allowed setpoint range for 88 and 89 depends on the mode: 19..30 ºC
                        // for cool or dry, 17..28 ºC for heat or auto. Indices 90 and 91 below
                        // carry the same names in GetSignalName but the wider 5..90 ºC range.
                        return "Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC";
                    case 89:
                        return "Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC";
                    case 90:
                        return "5..90 ºC";
                    case 91:
                        return "5..90 ºC";
                    case 92:
                        // Indices 92 and 93 are the ambient temperatures named in GetSignalName,
                        // with one decimal place.
                        return "0.0..99.9";
                    case 93:
                        return "0.0..99.9";
                    // OAI
                    case 94:
                        // Indices 94 and 95 use the same three-value coding for control and
                        // status.
                        return "0-Off, 1-Low, 2-High";
                    case 95:
                        return "0-Off, 1-Low, 2-High";
                    // DES
                    case 96:
                        // For the disablement signals 96..103, 0 means Enabled and 1 means
                        // Disabled. This is the reverse of the 1-Enable, 0-Disable coding used by
                        // setback indices 109 and 110.
                        return "0-Enabled, 1-Disabled";
                    case 97:
                        return "0-Enabled, 1-Disabled";
                    case 98:
                        return "0-Enabled, 1-Disabled";
                    case 99:
                        return "0-Enabled, 1-Disabled";
                    case 100:
                        return "0-Enabled, 1-Disabled";
                    case 101:
                        return "0-Enabled, 1-Disabled";
                    case 102:
                        return "0-Enabled, 1-Disabled";
                    case 103:
                        return "0-Enabled, 1-Disabled";
                    // GERR
                    case 104:
                        // Index 104 is the group operation time in seconds according to
                        // GetSignalName, so its hint is a plain numeric range rather than an
                        // enumeration.
                        return "0..9999999999";
                    case 105:
                        return "0-No error; 1-Group error";
                    case 106:
                        // This is the same text the isErrorCode shortcut returns at the top of the
                        // method.
                        return "Number of the error code (XXXX)";
                    case 107:
                        return "1-Reset the error";
                    // Case labels are matched by value, not by position, so 133 sitting among the
                    // error labels behaves like any other case. It pairs with the dirty filter
                    // indication reset name, while 132 below reports the filter state.
                    case 133:
                        return "1: Reset the filter";
                    case 108:
                        // Index 108 reports the group model as a code from 0 to 7.
                        return "0-IC, 1-KIC, 2-AIC, 3-LC, 4-FU, 5-BU, 6-WH, 7-CEh";
                    // Setback
                    case 109:
                        // Setback control and status, 109 and 110, use 1 for enable and 0 for
                        // disable.
                        return "1-Enable, 0-Disable";
                    case 110:
                        return "1-Enable, 0-Disable";
                    case 111:
                        // Indices 111..130 all share the 4.5..90 ºC hint, whether GetSignalName
                        // names them IC dual setpoints, setback setpoints or ATW setpoints.
                        return "4.5..90ºC";
                    case 112:
                        return "4.5..90ºC";
                    case 113:
                        return "4.5..90ºC";
                    case 114:
                        return "4.5..90ºC";
                    case 115:
                        return "4.5..90ºC";
                    case 116:
                        return "4.5..90ºC";
                    case 117:
                        return "4.5..90ºC";
                    case 118:
                        return "4.5..90ºC";
                    case 119:
                        return "4.5..90ºC";
                    case 120:
                        return "4.5..90ºC";
                    case 121:
                        return "4.5..90ºC";
                    case 122:
                        return "4.5..90ºC";
                    case 123:
                        return "4.5..90ºC";
                    case 124:
                        return "4.5..90ºC";
                    case 125:
                        return "4.5..90ºC";
                    case 126:
                        return "4.5..90ºC";
                    case 127:
                        return "4.5..90ºC";
                    case 128:
                        return "4.5..90ºC";
                    case 129:
                        return "4.5..90ºC";
                    case 130:
                        return "4.5..90ºC";
                    // AMBIENT
                    case 131:
                        // Index 131 is the outdoor temperature in GetSignalName and uses the same
                        // one-decimal format as 92 and 93.
                        return "0.0..99.9";
                    case 132:
                        // Index 132 is the filter status that control index 133 resets.
                        return "0-Ok, 1-Dirty";
                    // Consumption
                    case 134:
                    // Labels 134..142 are stacked onto one body, so all nine consumption status
                    // signals (yesterday, today and total, each overall, for heat and for cool)
                    // get the same unit hint.
                    case 135:
                    case 136:
                    case 137:
                    case 138:
                    case 139:
                    case 140:
                    case 141:
                    case 142:
                        // The unit is read from mExternal.ConsumptionFunc on every call, so the
                        // hint follows the current meter setting. Any Units value other than
                        // MeterUnits.KWH, not just a Wh setting, produces "Wh".
                        if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                        {
                            return "KWh";
                        }
                        else
                        {
                            return "Wh";
                        }
                    default:
                        // Indices that are not listed, such as 143 or any negative value, return
                        // an empty string.
                        return "";
                }
            }
        }

        /// <summary>
        /// Gets a string that describes the signal with the provided index
        /// </summary>
        /// <param name="signalSpecIndex">The specIndex of the signal</param>
        /// <param name="isGeneral">General signals flag</param>
        /// <returns></returns>
        private string GetSignalName(int signalSpecIndex, bool isGeneral = false, int unitSignal = -1, bool isIndoor = false)
        {
            // isGeneral is tested first, so unitSignal and isIndoor are ignored for general
            // signals.
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    // General
                    case 0:
                        // General names 0..14 match the general hints GetAllowedValues returns for
                        // groupId -1.
                        return "Centralized controller communication error ";
                    case 1:
                        return "Reset errors for all the groups";
                    case 2:
                        return "On/Off (all the groups)";
                    case 3:
                        // Indices 3, 4 and 5 return the identical name; only the hint from
                        // GetAllowedValues tells their codings apart.
                        return "Operation Mode (all the IC groups)";//IC
                    case 4:
                        return "Operation Mode (all the IC groups)";//IC
                    case 5:
                        return "Operation Mode (all the IC groups)";//IC
                    case 6:
                        return "Operation Mode (all the LOSSNAY groups)";//LOSSNAY
                    case 7:
                        return "Operation Mode (all the ATW & HWHP groups)"; //ATW
                    case 8:
                        return "Fan Speed (all the IC groups)";//IC
                    case 9:
                        return "Fan Speed (all the LOSSNAY groups)";//LOSSNAY
                    case 10:
                        return "Fan Speed AUTO (all the IC groups)";//IC
                    case 11:
                        return "Vane position (all the groups)";
                    case 12:
                        return "Vane position AUTO (all the groups)";
                    case 13:
                        return "Vane position Swing (all the groups)";
                    case 14:
                        return "Individual Temperature Setpoint (ºC) (all the groups)";
                    default:
                        return "";
                }
            }
            else
            {
                // Any unitSignal other than -1 produces a unit error code name, and
                // signalSpecIndex is not consulted at all.
                if (unitSignal != -1)
                {
                    if (isIndoor)
                    {
                        // Indoor units are numbered by unitSignal directly, so a unitSignal of 3
                        // gives "Status_Indoor Unit 3 error code".
                        return string.Format("Status_Indoor Unit {0} error code", unitSignal);
                    }
                    else
                    {
                        // Outdoor numbering is unitSignal minus SIG_KNX_ME_C_FANSPEED_ENUM3, so a
                        // unitSignal equal to that constant plus 2 gives "Status_Outdoor Unit 2
                        // error code". A value below the constant would produce a negative unit
                        // number in the text.
                        return string.Format("Status_Outdoor Unit {0} error code", unitSignal - SIG_KNX_ME_C_FANSPEED_ENUM3);
                    }
                }

                switch (signalSpecIndex)
                {
                    // IC
                    case 0:
                        // Per-group names start with Control_ or Status_ to show the direction of
                        // the object, and in most cases an even index is Control_ and the next odd
                        // index is Status_.
                        return "Control_On/Off";
                    case 1:
                        return "Status_On/Off";
                    case 2:
                        // Indices 2, 4 and 6 share one name, and so do 3, 5 and 7;
                        // GetAllowedValues tells them apart by their three different mode codings.
                        return "Control_Operation mode IC";//IC
                    case 3:
                        return "Status_Operation mode IC";//IC
                    case 4:
                        return "Control_Operation mode IC";//IC
                    case 5:
                        return "Status_Operation mode IC";//IC
                    case 6:
                        return "Control_Operation mode IC";//IC
                    case 7:
                        return "Status_Operation mode IC";//IC
                    case 8:
                        return "Control_Mode Cool/Heat IC";
                    case 9:
                        return "Status_Mode Cool/Heat IC";
                    case 10:
                        // Indices 10 and 11 are both Control_ names, matching the
                        // percentage-driven heat-and-on and cool-and-on hints.
                        return "Control_Heat mode&ON IC";
                    case 11:
                        return "Control_Cool mode&ON IC";
                    case 12:
                        return "Control_Auto mode IC";
                    case 13:
                        return "Status_Auto mode IC";
                    case 14:
                        return "Control_Heat mode IC";
                    case 15:
                        return "Status_Heat mode IC";
                    case 16:
                        return "Control_Cool mode IC";
                    case 17:
                        return "Status_Cool mode IC";
                    case 18:
                        return "Control_Fan mode IC";
                    case 19:
                        return "Status_Fan mode IC";
                    case 20:
                        return "Control_Dry mode IC";
                    case 21:
                        return "Status_Dry mode IC";
                    case 22:
                        return "Status_Auto heat mode IC";
                    case 23:
                        return "Status_Auto cool mode IC";
                    case 24:
                        return "Control_Setback mode IC";
                    case 25:
                        return "Status_Setback mode IC";
                    case 26:
                        return "Status_Setbackheat mode IC";
                    case 27:
                        return "Status_Setbackcool mode IC";
                    // AOH
                    case 28:
                        // LOSSNAY names 28..35 pair with the hints of the same indices, one set
                        // and one active bit per ventilation mode after the enumerated pair.
                        return "Control_Operation mode LOSSNAY";
                    case 29:
                        return "Status_Operation mode LOSSNAY";
                    case 30:
                        return "Control_LC_auto mode LOSSNAY";
                    case 31:
                        return "Status_LC_auto mode LOSSNAY";
                    case 32:
                        return "Control_Heat recovery mode LOSSNAY";
                    case 33:
                        return "Status_Heat recovery mode LOSSNAY";
                    case 34:
                        return "Control_Bypass mode LOSSNAY";
                    case 35:
                        return "Status_Bypass mode LOSSNAY";
                    // ATW
                    case 36:
                        return "Control_Operation mode ATW & HWHP";
                    case 37:
                        return "Status_Operation mode ATW & HWHP";
                    case 38:
                        return "Control_Hot water mode ATW & HWHP";
                    case 39:
                        return "Status_Hot water mode ATW & HWHP";
                    case 40:
                        return "Control_Heating mode ATW & HWHP";
                    case 41:
                        return "Status_Heating mode ATW & HWHP";
                    case 42:
                        return "Control_Cooling mode ATW & HWHP";
                    case 43:
                        return "Status_Cooling mode ATW & HWHP";
                    case 44:
                        return "Control_Heating_Eco mode ATW & HWHP";
                    case 45:
                        return "Status_Heating_Eco mode ATW & HWHP";
                    case 46:
                        return "Control_Anti_Freeze mode ATW & HWHP";
                    case 47:
                        return "Status_Anti_Freeze mode ATW & HWHP";
                    //FAN Stages
                    case 48:
                        // The stage count in each fan speed name matches the number of entries or
                        // ranges in the hint for the same index.
                        return "Control_Fan Speed enumerated (4stages)";
                    case 49:
                        return "Status_Fan Speed enumerated (4stages)";
                    case 50:
                        return "Control_Fan Speed enumerated (3stages)";
                    case 51:
                        return "Status_Fan Speed enumerated (3stages)";
                    case 52:
                        return "Control_Fan Speed enumerated (2stages)";
                    case 53:
                        return "Status_Fan Speed enumerated (2stages)";
                    case 54:
                        return "Control_Fan Speed scaling (4stages)";
                    case 55:
                        return "Status_Fan Speed scaling (4stages)";
                    case 56:
                        return "Control_Fan Speed scaling (3stages)";
                    case 57:
                        return "Status_Fan Speed scaling (3stages)";
                    case 58:
                        return "Control_Fan Speed scaling (2stages)";
                    case 59:
                        return "Status_Fan Speed scaling (2stages)";
                    case 60:
                        return "Control_Fan speed 1";
                    case 61:
                        return "Status_Fan speed 1";
                    case 62:
                        return "Control_Fan speed 2";
                    case 63:
                        return "Status_Fan speed 2";
                    case 64:
                        return "Control_Fan speed 3";
                    case 65:
                        return "Status_Fan speed 3";
                    case 66:
                        return "Control_Fan speed 4";
                    case 67:
                        return "Status_Fan speed 4";
                    case 68:
                        return "Control_Fan speed Man/Auto";
                    case 69:
                        return "Status_Fan speed Man/Auto";
                    // VANE
                    case 70:
                        return "Control_Vane position enumerated";
                    case 71:
                        return "Status_Vane position enumerated";
                    case 72:
                        return "Control_Vane position scaling";
                    case 73:
                        return "Status_Vane position scaling";
                    case 74:
                        return "Control_Vane position auto";
                    case 75:
                        return "Status_Vane position auto";
                    case 76:
                        return "Control_Vane position horizontal";
                    case 77:
                        return "Status_Vane position horizontal";
                    case 78:
                        return "Control_Vane position-2";
                    case 79:
                        return "Status_Vane position-2";
                    case 80:
                        return "Control_Vane position-3";
                    case 81:
                        return "Status_Vane position-3";
                    case 82:
                        return "Control_Vane position-4";
                    case 83:
                        return "Status_Vane position-4";
                    case 84:
                        return "Control_Vane position vertical";
                    case 85:
                        return "Status_Vane position vertical";
                    case 86:
                        return "Control_Vane position swing";
                    case 87:
                        return "Status_Vane position swing";
                    // TEMPERATURE
                    case 88:
                        // Indices 88 and 90 return identical names, and so do 89 and 91; only the
                        // setpoint range in GetAllowedValues separates them.
                        return "Control_Temperature Setpoint (ºC)";
                    case 89:
                        return "Status_Temperature Setpoint (ºC)";
                    case 90:
                        return "Control_Temperature Setpoint (ºC)";
                    case 91:
                        return "Status_Temperature Setpoint (ºC)";
                    case 92:
                        // The order is reversed here: 92 is the status and 93 is the control,
                        // unlike the usual even-control pattern.
                        return "Status_AC Ambient Temperature (ºC)";
                    case 93:
                        return "Control_KNX ambient Temperature (ºC)";
                    // OAI
                    case 94:
                        return "Control_Operational Status for Lossnay or OA";
                    case 95:
                        return "Status_Operational Status for Lossnay or OA";
                    // DES
                    case 96:
                        return "Control_On/Off control disablement";
                    case 97:
                        return "Status_On/Off control disablement";
                    case 98:
                        return "Control_operating mode control disablement";
                    case 99:
                        return "Status_operating mode control disablement";
                    case 100:
                        return "Control_set point control disablement";
                    case 101:
                        return "Status_set point control disablement";
                    case 102:
                        return "Control_filter reset control disablement";
                    case 103:
                        return "Status_filter reset control disablement";
                    // GERR
                    case 104:
                        // The operation time is reported in seconds, matching the plain numeric
                        // range in the hint for 104.
                        return "Status_Group operation time (secs)";
                    case 105:
                        return "Status_group error";
                    case 106:
                        return "Status_group error code";
                    case 107:
                        return "Control_group error reset";
                    case 108:
                        return "Status_group model";
                    // SetBack (IC + LOSSNAY)
                    case 109:// IC
                        // From 111 to 130 the Control/Status pairs alternate between IC or setback
                        // setpoints and ATW setpoints, pair by pair.
                        return "Control_Setback";
                    case 110://IC
                        return "Status_Setback";
                    case 111:
                        return "Control_Cool/dry/auto(upper) dual temperature setpoint (ºC)";//IC
                    case 112:
                        return "Status_Cool/dry/auto(upper) dual temperature setpoint (ºC)";//IC
                    case 113:
                        return "Control_Heating ATW temperature setpoint (ºC)";
                    case 114:
                        return "Status_Heating ATW temperature setpoint (ºC)";
                    case 115:
                        return "Control_Heat/auto(lower) dual temperature setpoint (ºC)";//IC
                    case 116:
                        return "Status_Heat/auto(lower) dual temperature setpoint (ºC)";
                    case 117:
                        return "Control_Heating ECO ATW temperature setpoint (ºC)";
                    case 118:
                        return "Status_Heating ECO ATW temperature setpoint (ºC)";
                    case 119:
                        return "Control_Auto single temperature setpoint (ºC)";
                    case 120:
                        return "Status_Auto single temperature setpoint (ºC)";
                    case 121:
                        return "Control_Hot water ATW temperature setpoint (ºC)";
                    case 122:
                        return "Status_Hot water ATW temperature setpoint (ºC)";
                    case 123:
                        return "Control_Setback upper temperature setpoint (ºC)";
                    case 124:
                        return "Status_Setback upper temperature setpoint (ºC)";
                    case 125:
                        return "Control_Anti-Freeze ATW temperature setpoint (ºC)";
                    case 126:
                        return "Status_Anti-Freeze ATW temperature setpoint (ºC)";
                    case 127:
                        return "Control_Setback lower temperature setpoint (ºC)";
                    case 128:
                        return "Status_Setback lower temperature setpoint (ºC)";
                    case 129:
                        return "Control_Cooling ATW temperature setpoint  (ºC)";
                    case 130:
                        return "Status_Cooling ATW temperature setpoint  (ºC)";
                    case 131:
                        // Indices 131..133 do not follow the Control/Status pairing: two are
                        // status signals and 133 is a lone control.
                        return "Status_Outdoor temperature";
                    case 132:
                        return "Status_Filter";
                    case 133:
                        return "Control_Dirty filter indication reset";
                    case 134:
                        // Consumption names come in groups of three per time window (overall,
                        // heat, cool); their unit comes from the meter setting read in
                        // GetAllowedValues.
                        return "Status_Consumption Yesterday";
                    case 135:
                        return "Status_Consumption Today";
                    case 136:
                        return "Status_Consumption Total";
                    case 137:
                        return "Status_Consumption Yesterday Heat";
                    case 138:
                        return "Status_Consumption Today Heat";
                    case 139:
                        return "Status_Consumption Total Heat";
                    case 140:
                        return "Status_Consumption Yesterday Cool";
                    case 141:
                        return "Status_Consumption Today Cool";
                    case 142:
                        return "Status_Consumption Total Cool";
                    default:
                        // Unlisted indices give an empty name, the same fallback GetAllowedValues
                        // uses.
                        return "";
                }
            }
        }

        /// <summary>
        /// Decides whether a loaded project's signals must be regenerated by RecreateSignals, by
        /// comparing the stored project version with the running software version.
        /// </summary>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates signals with the actual new version in the XML provided
        /// </summary>
        /// <param name="projVersion">XML document version</param>
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are initialized first, before any signal is created by the rebuild
            // below.
            InitializeConversions();

            // ToList builds new lists holding the current objects in their current order, so the
            // snapshot keeps the objects from before the rebuild. RestoreUserConfig pairs the
            // objects by these positions.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            // The ME snapshot supplies the identity fields (GroupID, SignalIndex, SignalSpecIndex,
            // G50ID) used to find each object's position after the rebuild.
            List<MeObject> _userMEObjects = mExternal.MeObjects.ToList();

            // Create signals & Apply defaults & Apply overwritten configuration if applicable
            InitializeControllersConfig();

            // Restore user configuration
            RestoreUserConfig(_userKNXObjects, _userMEObjects);            
        }

        /// <summary>
        /// Moves user-edited KNX settings from the pre-rebuild snapshots onto the rebuilt objects.
        /// The i-th KNX object is paired with the i-th ME object, and the ME object's identity is
        /// looked up in the rebuilt ME list.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<MeObject> _userMEObjects)
        {
            // The loop is bounded by the KNX snapshot but also indexes the ME snapshot with i, so
            // both snapshots must be aligned and the ME snapshot must have at least as many
            // entries.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // FindIndex returns the first rebuilt ME object matching all four identity fields,
                // or -1 if none does. If several match, only the first one receives the settings.
                int index = mExternal.MeObjects.FindIndex(x => (x.GroupID == _userMEObjects[i].GroupID) && (x.SignalIndex == _userMEObjects[i].SignalIndex) 
                                                            && (x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex) && (x.G50ID == _userMEObjects[i].G50ID)
                                                            );
                // When nothing matches, the old settings are dropped and the rebuilt object keeps
                // the defaults it was created with.
                if (index != -1)
                {
                    //Deep copy
                    KnxComObject kMod = new KnxComObject(mInternal.KnxObjects[index])
                    {
                        Enabled = _userKNXObjects[i].Enabled,
                        SendingGA = _userKNXObjects[i].SendingGA,
                        ListeningGAList = _userKNXObjects[i].ListeningGAList,
                        Ri = _userKNXObjects[i].Ri,
                        U = _userKNXObjects[i].U,
                        T = _userKNXObjects[i].T
                    };

                    // The ME index is reused on mInternal.KnxObjects, which relies on the rebuilt
                    // KNX and ME lists being aligned the same way. The slot gets a new object
                    // built from the rebuilt one, with Enabled, SendingGA, ListeningGAList, Ri, U
                    // and T taken from the user's object; all other fields come from the rebuild.
                    mInternal.KnxObjects[index] =  kMod;
                }
            }
        }
    }
}
