/*
 * Builds the KNX communication objects for PA signals, and rebuilds the signal lists without
 * losing what the user edited. CreateKNXPAObject gathers, for one signal, its active state, DPT,
 * display name, sending group address, extra address data, allowed-values text and five flags,
 * then passes them all to mInternal.CreateKNXObject. GetSignalName and GetAllowedValues pick one
 * of three lookup tables the same way: an IU index other than -1 wins, then an OU index other than
 * -1, otherwise the global table. RecreateSignals and InitializeAndRestore snapshot the current
 * KNX and PA lists, regenerate the signals and copy user settings back through RestoreUserConfig,
 * which needs both lists index-aligned. InitializeConversions refills the conversion, filter and
 * remapping lists from scratch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System;
using QuameTix.Common_classes.Models;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.JalvirixUtils;
using QuameTix.Enums;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using ListViewGroup = System.Windows.Forms.ListViewGroup;
using System.Windows.Forms;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {
        #region Methods


        /// <summary>
        /// Unit or outdoor-unit signal, neither virtual nor general, with no conversion.
        /// </summary>
        private void CreateKNXPAObject(int lineIdx, int unitIdx, int ouIndex, int signalIndex, int idxConfigOffset,
                                       bool isStatus, bool enabled, int updateGA)
        {
            // Forwards with isVirtual and isGeneral set to false, and lets conversionID stay -1
            // and conversionInverted false through their defaults.
            CreateKNXPAObject(lineIdx, unitIdx, ouIndex, signalIndex, idxConfigOffset, isStatus, enabled, updateGA, false, false);
        }

        /// <summary>
        /// Looks up each attribute of the signal from its line, unit, OU and signal indexes and
        /// from the temperature and consumption settings of mExternal; conversionID -1 is the value
        /// used when the caller gives no conversion.
        /// </summary>
        private void CreateKNXPAObject(int lineIdx, int unitIdx, int ouIndex, int signalIndex,
                                       int idxConfigOffset,
                                       bool isStatus,
                                       bool enabled,
                                       int updateGA,
                                       bool isVirtual,
                                       bool isGeneral,
                                       int conversionID = -1,
                                       bool conversionInverted = false)
        {
            // Active comes from AddressesStorer for this signal position, with the caller's
            // enabled value passed in alongside it.
            bool Active = AddressesStorer.GetActiveFromUnit(enabled, signalIndex, unitIdx, ouIndex, lineIdx);
            string DPTString = GetDPTString(unitIdx, ouIndex, signalIndex);
            // The name and the allowed-values text both read mExternal.TemperatureMode at this
            // point, so they reflect the mode that is current when the object is created.
            string Name = GetSignalName(unitIdx, ouIndex, signalIndex, isStatus);
            // A stored address for this position takes priority; otherwise the default group
            // address is generated.
            string SendingGA = GetSendingGAFromPAUnit(unitIdx, signalIndex, ouIndex, lineIdx);
            string AddressExtra = AddressesStorer.GetAddressExtraFromUnit("", signalIndex, unitIdx, ouIndex, lineIdx, true);
            string AllowedValues = GetAllowedValues(unitIdx, ouIndex, signalIndex);
            bool U, T, Ri, W, R;

            // The flags come back in the order U, T, Ri, W, R and are handed to CreateKNXObject in
            // that same order; since all five are bools, swapping any pair would compile and
            // silently put a flag in the wrong slot.
            this.SetFlagsFromPAUnit(isStatus, signalIndex, unitIdx, ouIndex, lineIdx, out U, out T, out Ri, out W, out R);

            // idxConfigOffset fills both of the first two parameters; the trailing isVirtual,
            // isGeneral, AllowedValues and conversion arguments come straight from the caller or
            // from the lookups above.
            mInternal.CreateKNXObject(idxConfigOffset, idxConfigOffset,
                                              DPTString, Name, U, T, Ri, W, R,
                                              Active, 3,
                                              0, updateGA,
                                              SendingGA, AddressExtra,
                                              true,
                                              isVirtual, isGeneral, AllowedValues, conversionID, conversionInverted);
        }

        /// <summary>
        /// Returns the stored sending group address when AddressesStorer holds one for this
        /// position, otherwise the default from GetDefaultGAValue; the existence check here passes
        /// false as its last argument, while SetFlagsFromPAUnit passes true.
        /// </summary>
        private string GetSendingGAFromPAUnit(int unitIndex, int signalIdx, int ouIndex, int lineIndex)
        {
            // GetDefaultGAValue takes the line index first, unlike the store methods, which take
            // the signal index first, so keep each call's argument order when editing.
            if (AddressesStorer.Contains(signalIdx, unitIndex, ouIndex, lineIndex, false))
                return AddressesStorer.GetAddress(signalIdx, unitIndex, ouIndex, lineIndex);
            else
                return GetDefaultGAValue(lineIndex, unitIndex, ouIndex, signalIdx);
        }
        /// <summary>
        /// Fills the five flags either by parsing a stored flag string with
        /// JalvirixKnx.GetFlagsFromString or from defaults that depend only on isStatus. Default
        /// example: a status signal gets U=false, T=true, Ri=false, W=false, R=true; a control
        /// signal gets U=false, T=false, Ri=false, W=true, R=false.
        /// </summary>
        private void SetFlagsFromPAUnit(bool isStatus, int signalIndex, int unitIndex, int ouIndex, int lineIndex, out bool U, out bool T, out bool Ri, out bool W, out bool R)
        {
            // Starts as null so that a position with no stored entry falls into the default branch
            // below.
            string addressFlags = null;
            if (AddressesStorer.Contains(signalIndex, unitIndex, ouIndex, lineIndex, true))
                addressFlags = AddressesStorer.GetAddressFlags(signalIndex, unitIndex, ouIndex, lineIndex);
            // A missing entry and a stored empty flag string both lead to the defaults, so an
            // empty stored value never reaches the parser.
            if (string.IsNullOrEmpty(addressFlags))
            {
                U = false;
                T = isStatus;
                Ri = false;
                W = !isStatus;
                R = isStatus;
            }
            else
                JalvirixKnx.GetFlagsFromString(addressFlags, out U, out T, out Ri, out W, out R);

        }

        /// <summary>
        /// Returns the human-readable list or range of valid values for a signal. The IU table
        /// covers 0 to 90 without 42 and 43, the OU table 0 to 7, and the global table 0 to 9
        /// without 7; any index not listed returns an empty string. Temperature entries follow
        /// mExternal.TemperatureMode and consumption entries follow
        /// mExternal.ConsumptionFunction.Units, so the text depends on those settings at call time.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            // The IU check comes first, so a call with both an IU and an OU index set is answered
            // from the IU table; the global table is used only when both are -1.
            if (iuIndex != -1) //IU signal
            {
                // In several ranges an even index is a control signal and the next odd index its
                // status, but 10 to 15 and 28 to 35 break that pattern, so check GetSignalName for
                // an index rather than relying on parity.
                switch (signalIndex)
                {
                    case 0:
                        return "0-Off,1-On";
                    case 1:
                        return "0-Off,1-On";
                    case 2:
                        // Indexes 2/3, 4/5 and 6/7 are three alternative operating-mode encodings
                        // with different numeric codes; 5 and 7 add AutoHeat and AutoCool as codes
                        // 5 and 6.
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 3:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case 5:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-AutoHeat, 6-AutoCool";
                    case 6:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case 7:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto, 5-AutoHeat, 6-AutoCool";
                    case 8:
                        return "0-Cool, 1-Heat";
                    case 9:
                        return "0-Cool, 1-Heat";
                    case 10:
                        // For these scaling signals 0% means Off and any value from 1% to 100%
                        // means On together with the named mode.
                        return "0%-Off, 1%-100%-On+Heat";
                    case 11:
                        return "0%-Off, 1%-100%-On+Cool";
                    case 12:
                        return "1-Set auto mode";
                    case 13:
                        return "1-Auto mode active, 0-Auto mode not active";
                    case 14:
                        return "1-AutoHeat mode active, 0-AutoHeat mode not active";
                    case 15:
                        return "1-AutoCool mode active, 0-AutoCool mode not active";
                    case 16:
                        return "1-Set heat mode";
                    case 17:
                        return "1-Heat mode active, 0-Heat mode not active";
                    case 18:
                        return "1-Set cool mode";
                    case 19:
                        return "1-Cool mode active, 0-Cool mode not active";
                    case 20:
                        return "1-Set fan mode";
                    case 21:
                        return "1-Fan mode active, 0-Fan mode not active";
                    case 22:
                        return "1-Set dry mode";
                    case 23:
                        return "1-Dry mode active, 0-Dry mode not active";
                    case 24:
                        return "1-Low, 2-Med, 3-High";
                    case 25:
                        return "1-Low,2-Low+,3-Med,4-Med+,5-High";
                    case 26:
                        // The band edges 49, 82 and 100 are the same values used as input points
                        // of remapping table 15 in InitializeConversions.
                        return "Thresholds (0%..49%; 50%..82%; 83%..100%)";
                    case 27:
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    case 28:
                        return "1-Set fan speed low";
                    case 29:
                        return "1-Speed low active, 0-Speed low not active";
                    case 30:
                        return "1-Speed low+ active, 0-Speed low+ not active";
                    case 31:
                        return "1-Set fan speed med";
                    case 32:
                        return "1-Speed med active, 0-Speed med not active";
                    case 33:
                        return "1-Speed med+ active, 0-Speed med+ not active";
                    case 34:
                        return "1-Set fan speed high";
                    case 35:
                        return "1-Speed high active, 0-Speed high not active";
                    case 36:
                        return "0-Manual; 1-Auto";
                    case 37:
                        return "0-Manual; 1-Auto";
                    case 38:
                        return "1-Position 1..5-Position 5";
                    case 39:
                        return "1-Position 1..5-Position 5";
                    case 40:
                        return "Thresholds (0..29%; 30..49%; 50..69%; 70..89%; 90..100%)";
                    case 41:
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    // No case exists for 42 and 43 here or in GetSignalName, so both indexes fall
                    // through to the default and get empty text and an empty name.
                    case 44:
                        return "1-Set position-1 vanes";
                    case 45:
                        return "1-Vanes position-1 active, 0-Vanes position-1 not active";
                    case 46:
                        return "1-Set position-2 vanes";
                    case 47:
                        return "1-Vanes position-2 active, 0-Vanes position-2 not active";
                    case 48:
                        return "1-Set position-3 vanes";
                    case 49:
                        return "1-Vanes position-3 active, 0-Vanes position-3 not active";
                    case 50:
                        return "1-Set position-4 vanes";
                    case 51:
                        return "1-Vanes position-4 active, 0-Vanes position-4 not active";
                    case 52:
                        return "1-Set position-5 vanes";
                    case 53:
                        return "1-Vanes position-5 active, 0-Vanes position-5 not active";
                    case 54:
                        return "1-Set stop vanes";
                    case 55:
                        return "1-Vanes stop active, 0-Vanes stop not active";
                    case 56:
                        return "0-Swing off; 1-Swing on";
                    case 57:
                        return "0-Swing off; 1-Swing on";
                    case 58:
                        // Any TemperatureMode other than CELSIUS yields the Fahrenheit text.
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "ºC" : "ºF"; ;
                    case 59:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "ºC" : "ºF"; ;
                    case 60:
                        // The Fahrenheit range is the Celsius range converted as F = C × 1.8 + 32:
                        // -35 ºC gives -31 ºF and 92.5 ºC gives 198.5 ºF; the strings use a comma
                        // as the decimal separator.
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-35..92,5 ºC" : "-31..198,5 ºF";
                    case 61:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "ºC" : "ºF"; ;
                    case 62:
                        return "0-Body sensor,1-Remote control sensor";
                    case 63:
                        return "0-Body sensor,1-Remote control sensor";
                    case 64:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-10..10 ºC" : "14..50 ºF"; //Min./max. value of setpoint offset.
                    case 65:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-10..10 ºC" : "14..50 ºF";
                    case 66:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-10..10 ºC" : "14..50 ºF";
                    case 67:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-10..10 ºC" : "14..50 ºF";
                    case 68:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-35..92,5 ºC" : "-31..198,5 ºF";
                    case 69:
                        // Same conversion as above: -1 ºC gives 30.2 ºF and 26 ºC gives 78.8 ºF.
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "-1..26 ºC" : "30,2..78,8 ºF";
                    case 70:
                        return "0-No error, 1-Error";
                    case 71:
                        return "0-No Error, X-Error (0..255)";
                    case 72:
                        return "0-Normal, 1-Alarm";
                    case 73:
                        return "0-No reset, 1-Reset";
                    case 74:
                        return "0-Not exist, 1-Exist";
                    case 75:
                        return "0-No disabled, 1-Disabled";
                    case 76:
                        return "0-No disabled, 1-Disabled";
                    case 77:
                        return "0-No disabled, 1-Disabled";
                    case 78:
                        return "0-No disabled, 1-Disabled";
                    case 79:
                        return "0-No disabled, 1-Disabled";
                    case 80:
                        return "0-No disabled, 1-Disabled";
                    case 81:
                        return "1-Not Defined, 2-TBD, 3-GHP, 4-PAC, 5-VRF";
                    case 82:
                        // Indexes 82 to 90 are consumption values whose unit text follows
                        // mExternal.ConsumptionFunction.Units; any unit other than KWH is shown as
                        // Wh.
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 83:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 84:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 85:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 86:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 87:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 88:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 89:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    case 90:
                        return this.mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? "kWh" : "Wh";
                    default:
                        return "";

                }
            }
            else if (ouIndex != -1) //OU signal
            {
                // Case 7 is listed next to 1 because both share the demand-limit ratio text; the
                // order of cases in a switch has no effect on the result.
                switch (signalIndex)
                {
                    case 0:
                        return "0-No error, 1-Error";
                    case 1:
                        // 255 is the one value outside the 0..200 range and means no limit.
                        return "0..200 % (255-No limit)";
                    case 7:
                        return "0..200 % (255-No limit)";
                    case 2:
                        return "Pa";
                    case 3:
                        return "Pa";
                    case 4:
                        // 16777215 is 2^24 − 1, the largest value an unsigned 24-bit integer can
                        // hold; indexes 4, 5 and 6 share this range.
                        return "0..16777215 hours";
                    case 5:
                        return "0..16777215 hours";
                    case 6:
                        return "0..16777215 hours";
                    default:
                        return "";
                }
            }
            else //global signal
            {
                // Global signals address all units at once; this table has no index 7, which
                // returns an empty string.
                switch (signalIndex)
                {
                    case 0:
                        return "0-Off, 1-On";
                    case 1:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 2:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case 3:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case 4:
                        return "1-Low, 2-Med, 3-High";
                    case 5:
                        return "1-Set auto fan; 0-Stop auto fan";
                    case 6:
                        return "1-Position 1..5-Position 5";
                    case 8:
                        return "1-Set swing vanes; 0-Stop swing vanes";
                    case 9:
                        return mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS ? "ºC" : "ºF"; ;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Builds the display name for a signal, choosing the IU, OU or global table by the same
        /// precedence as GetAllowedValues. A new signal index needs matching entries in both
        /// methods, or the object ends up with a name but no allowed-values text, or the reverse.
        /// Temperature names end with the unit in brackets, for example "Control_Temperature
        /// setpoint (ºC)" in Celsius mode.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, bool isStatus)
        {
            // Resolved once before the switch because several IU names and one global name
            // interpolate it.
            String TemperatureString;
            if (mExternal.TemperatureMode == Protocols.PA.PATemperatureMode.CELSIUS)
                TemperatureString = "ºC";
            else
                TemperatureString = "ºF";
            if (iuIndex != -1) //IU signal
            {
                switch (signalSpecIndex)
                {
                    case 0:
                        return "Control_On/Off";
                    case 1:
                        return "Status_On/Off";
                    case 2:
                        return "Control_Operation mode";
                    case 3:
                        return "Status_Operation mode";
                    // Indexes 2, 4 and 6 share one name, as do 3, 5 and 7; only their
                    // allowed-values text tells the three mode encodings apart.
                    case 4:
                        return "Control_Operation mode";
                    case 5:
                        return "Status_Operation mode";
                    case 6:
                        return "Control_Operation mode";
                    case 7:
                        return "Status_Operation mode";
                    case 8:
                        return "Control_Mode Cool/Heat";
                    case 9:
                        return "Status_Mode Cool/Heat";
                    case 10:
                        return "Control_Heat mode&ON";
                    case 11:
                        return "Control_Cool mode&ON";
                    case 12:
                        return "Control_Auto mode";
                    case 13:
                        return "Status_Auto mode";
                    case 14:
                        return "Status_AutoHeat mode";
                    case 15:
                        return "Status_AutoCool mode";
                    case 16:
                        return "Control_Heat mode";
                    case 17:
                        return "Status_Heat mode";
                    case 18:
                        return "Control_Cool mode";
                    case 19:
                        return "Status_Cool mode";
                    case 20:
                        return "Control_Fan mode";
                    case 21:
                        return "Status_Fan mode";
                    case 22:
                        return "Control_Dry mode";
                    case 23:
                        return "Status_Dry mode";
                    case 24:
                        return "Control_Fan speed enumerated";
                    case 25:
                        return "Status_Fan speed enumerated";
                    case 26:
                        return "Control_Fan speed scaling";
                    case 27:
                        return "Status_Fan speed scaling";
                    case 28:
                        return "Control_Fan speed low";
                    case 29:
                        return "Status_Fan speed low";
                    case 30:
                        // Low+ and med+ exist only as status signals; no control index sets them.
                        return "Status_Fan speed low+";
                    case 31:
                        return "Control_Fan speed med";
                    case 32:
                        return "Status_Fan speed med";
                    case 33:
                        return "Status_Fan speed med+";
                    case 34:
                        return "Control_Fan speed high";
                    case 35:
                        return "Status_Fan speed high";
                    case 36:
                        return "Control_Fan speed Man/Auto";
                    case 37:
                        return "Status_Fan speed Man/Auto";
                    case 38:
                        return "Control_Vanes position enumerated";
                    case 39:
                        return "Status_Vanes position enumerated";
                    case 40:
                        return "Control_Vanes position scaling";
                    case 41:
                        return "Status_Vanes position scaling";
                    case 44:
                        return "Control_Vanes position-1";
                    case 45:
                        return "Status_Vanes position-1";
                    case 46:
                        return "Control_Vanes position-2";
                    case 47:
                        return "Status_Vanes position-2";
                    case 48:
                        return "Control_Vanes position-3";
                    case 49:
                        return "Status_Vanes position-3";
                    case 50:
                        return "Control_Vanes position-4";
                    case 51:
                        return "Status_Vanes position-4";
                    case 52:
                        return "Control_Vanes position-5";
                    case 53:
                        return "Status_Vanes position-5";
                    case 54:
                        return "Control_Vanes position stop";
                    case 55:
                        return "Status_Vanes position stop";
                    case 56:
                        return "Control_Vanes position swing";
                    case 57:
                        return "Status_Vanes position swing";
                    case 58:
                        return $"Control_Temperature setpoint ({TemperatureString})";
                    case 59:
                        return $"Status_Temperature setpoint ({TemperatureString})";
                    case 60:
                        return $"Status_AC ambient temperature ({TemperatureString})";
                    case 61:
                        return $"Control_KNX ambient temperature ({TemperatureString})";
                    case 62:
                        return "Control_Wired remote controller";
                    case 63:
                        return "Status_Wired remote controller";
                    case 64:
                        return $"Control_Disch. setpoint cool ({TemperatureString})";
                    case 65:
                        return $"Status_Disch. setpoint cool ({TemperatureString})";
                    case 66:
                        return $"Control_Disch. setpoint heat ({TemperatureString})";
                    case 67:
                        return $"Status_Disch. setpoint heat ({TemperatureString})";
                    case 68:
                        return $"Status_Disch. current temperature ({TemperatureString})";
                    case 69:
                        return $"Status_Heat exchanger temperature ({TemperatureString})";
                    case 70:
                        return "Status_Unit error";
                    case 71:
                        return "Status_Unit error code";
                    case 72:
                        return "Status_FilterSign";
                    case 73:
                        return "Control_FilterReset";
                    case 74:
                        return "Status_Communication status with IU";
                    case 75:
                        return "Control_On/Off Remote control disablement";
                    case 76:
                        return "Status_On/Off Remote control disablement";
                    case 77:
                        return "Control_Mode Remote control disablement";
                    case 78:
                        return "Status_Mode Remote control disablement";
                    case 79:
                        return "Control_Setpoint Remote control disablement";
                    case 80:
                        return "Status_Setpoint Remote control disablement";
                    case 81:
                        return "Status_Unit type";
                    case 82:
                        return "Status_Consumption Yesterday";
                    case 83:
                        return "Status_Consumption Today";
                    case 84:
                        return "Status_Consumption Total";
                    case 85:
                        return "Status_Consumption Yesterday_Heat";
                    case 86:
                        return "Status_Consumption Today_Heat";
                    case 87:
                        return "Status_Consumption Total_Heat";
                    case 88:
                        return "Status_Consumption Yesterday_Cool";
                    case 89:
                        return "Status_Consumption Today_Cool";
                    case 90:
                        return "Status_Consumption Total_Cool";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1) //OU signal
            {
                switch (signalSpecIndex)
                {
                    case 0:
                        return "Status_Communication Error OU";
                    case 1:
                        return "Status_Demand Limit. Ratio";
                    // Status (index 1) and control (index 7) of the demand-limit ratio are
                    // separate indexes with their own names.
                    case 7:
                        return "Control_Demand Limit. Ratio";
                    case 2:
                        return "Status_High Pressure Sensor";
                    case 3:
                        return "Status_Low Pressure Sensor";
                    case 4:
                        return "Status_Compressor 1 operation time";
                    case 5:
                        return "Status_Compressor 2 operation time";
                    case 6:
                        return "Status_Compressor 3 operation time";
                    default:
                        return "";
                }
            }
            else //global signal
            {
                // Global names carry no Control_ or Status_ prefix and end in "(all units)";
                // indexes 1 to 3 share one name for the three mode encodings.
                switch (signalSpecIndex)
                {
                    case 0:
                        return "On/Off (all units)";
                    case 1:
                        return "Operating Mode (all units)";
                    case 2:
                        return "Operating Mode (all units)";
                    case 3:
                        return "Operating Mode (all units)";
                    case 4:
                        return "Fan Speed (all units)";
                    case 5:
                        return "Fan Speed AUTO (all units)";
                    case 6:
                        return "Vanes position (all units)";
                    case 8:
                        return "Vanes position Swing (all units)";
                    case 9:
                        return $"Temperature Setpoint ({TemperatureString}) (all units)";
                    default:
                        return "";
                }
            }
        }


        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
                return true;
            return false;
        }

        /// <summary>
        /// Rebuilds every signal while keeping the user's edits. Conversions are reset first, then
        /// the current KNX and PA lists are copied with ToList so the previous entries stay
        /// reachable after InitializeSignals runs, and RestoreUserConfig copies user settings onto
        /// the new objects.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<KnxComObject> _userKNXObjects = this.mInternal.KnxObjects.ToList();
            List<QuameTix.Protocols.PA.PAObject> _userPAObjects = this.mExternal.PaObjects.ToList();
            // InitializeSignals is called in the shape of an event handler, with the line list as
            // sender and a fresh EventArgs.
            this.InitializeSignals(this.mExternal.LinesList, new System.EventArgs());
            RestoreUserConfig(_userKNXObjects, _userPAObjects);
        }

        /// <summary>
        /// Same snapshot, regenerate and restore sequence as RecreateSignals, but without calling
        /// InitializeConversions, so the current conversion and remapping tables are kept.
        /// </summary>
        public void InitializeAndRestore()
        {
            List<KnxComObject> _userKNXObjects = this.mInternal.KnxObjects.ToList();
            List<QuameTix.Protocols.PA.PAObject> _userPAObjects = this.mExternal.PaObjects.ToList();
            this.InitializeSignals(this.mExternal.LinesList, new System.EventArgs());
            RestoreUserConfig(_userKNXObjects, _userPAObjects);

        }

        /// <summary>
        /// Copies user-editable settings from the old KNX objects onto the freshly built ones. It
        /// relies on two alignments: old KNX object i belongs to old PA object i, and a match found
        /// at position n in the new PA list is applied to position n of the new KNX list. The loop
        /// runs over the old KNX count, so the old PA list must be at least that long.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<QuameTix.Protocols.PA.PAObject> _userPAObjects)
        {
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                int foundIndex = this.mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex &&
                                    x.UnitID == _userPAObjects[i].UnitID &&
                                    x.OuID == _userPAObjects[i].OuID &&
                                    x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex &&
                                    x.SignalIndex == _userPAObjects[i].SignalIndex); //Search the object that restore the user configuration
                // Old signals with no counterpart in the new list are dropped without notice, and
                // new signals with no old counterpart keep their generated settings.
                if (foundIndex != -1) //If there is object that must to restore:
                {
                    // Fields not assigned below keep what the object built from the generated one
                    // holds, so W, R and the DPT are never carried over from the old
                    // configuration.
                    QuameTix.Protocols.KNX.KnxComObject newObj = new QuameTix.Protocols.KNX.KnxComObject(this.mInternal.KnxObjects[foundIndex]); //The system creates a new one with default configuration
                    newObj.Enabled = _userKNXObjects[i].Enabled; //Restore enabled (KNX_Active) 
                    newObj.SendingGA = _userKNXObjects[i].SendingGA; //Restore sendingGA (KNX_Send2)
                    newObj.ListeningGAList = _userKNXObjects[i].ListeningGAList; //Restore all listeningGAs (KNX_Receive_X)
                    newObj.Ri = _userKNXObjects[i].Ri; //Restore readInitialization flag (KNX_Ri)
                    newObj.U = _userKNXObjects[i].U; //Restore transmitOnConstantly flag (KNX_U)
                    newObj.T = _userKNXObjects[i].T; //Restore broadcast definition flag (KNX_T)
                    // Writing back by index replaces the generated object in place, keeping
                    // KnxObjects aligned with PaObjects.
                    this.mInternal.KnxObjects[foundIndex] = newObj; //The project will use this new object
                }

            }

        }
        #endregion

        /// <summary>
        /// This method is used to initialize the conversion and filter list.
        /// </summary>
        public void InitializeConversions()
        {
            // Clear 
            this.mOperations.Clear();
            // Both lists are cleared first so that calling this more than once rebuilds them
            // rather than appending duplicates; mRemappings is cleared the same way before its
            // tables are added.
            this.mFilters.Clear();

            // Populate the conversions
            this.mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0.0f));
            // Every LUT_REMAP entry carries a float from 0 to 20 that equals the ID of one
            // remapping table added below, and each value from 0 to 20 appears in exactly one such
            // entry; keep the two lists in step when adding or removing a table.
            this.mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODEON_HEAT, ConversionType.LUT_REMAP, 10.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODEON_COOL, ConversionType.LUT_REMAP, 11.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_AUTO, ConversionType.LUT_REMAP, 12.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTO, ConversionType.LUT_REMAP, 13.0f, 4));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTOHEAT, ConversionType.LUT_REMAP, 14.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTOCOOL, ConversionType.LUT_REMAP, 15.0f, 1));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_HEAT, ConversionType.LUT_REMAP, 16.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_HEAT, ConversionType.LUT_REMAP, 17.0f, 1));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_COOL, ConversionType.LUT_REMAP, 18.0f));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_COOL, ConversionType.LUT_REMAP, 19.0f));
            // ARITH entries carry a plain number (-5, 3 or -3) rather than a remapping table ID,
            // so the literal 20 as this entry's first argument does not line up with remapping
            // table 20.
            this.mOperations.Add(JalvirixConversion.CreateConversion(20, ConversionType.ARITH, -5.0f, 1));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_FAN, ConversionType.ARITH, 3f, 1));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_DRY, ConversionType.ARITH, -3f, 1));
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_DRY, ConversionType.LUT_REMAP, 20.0f));


            // Each remapping takes an ID, a point count, two zero floats and two arrays; in every
            // entry the count equals the length of both arrays, so keep them equal when editing a
            // table.
            this.mRemappings.Clear();
            // Read position by position, table 0 pairs the codes of the
            // 0-Auto/1-Heat/3-Cool/9-Fan/14-Dry encoding with those of the
            // 0-Auto/1-Heat/2-Dry/3-Fan/4-Cool one: Cool 3 pairs with 4, Fan 9 with 3 and Dry 14
            // with 2, while Auto and Heat keep 0 and 1.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0.0f, 0.0f, new float[] { 0, 1, 3, 9, 14 }, new float[] { 0, 1, 4, 3, 2 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0.0f, 0.0f, new float[] { 1, 2, 3, 4, 5 }, new float[] { 4, 1, 3, 2, 0 }));
            // Table 2 pairs the three-step fan speeds with the five-step ones: Low 1 with 1, Med 2
            // with 3 and High 3 with 5.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(2, 3, 0.0f, 0.0f, new float[] { 1, 2, 3 }, new float[] { 1, 3, 5 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 0 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(4, 5, 0.0f, 0.0f, new float[] { 1, 2, 3, 4, 5 }, new float[] { 2, 3, 4, 5, 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 1 }));
            // Table 6 pairs the 0-Cool/1-Heat/2-Fan/3-Dry/4-Auto/5-AutoHeat/6-AutoCool encoding
            // with the 0-Auto/1-Heat/2-Dry/3-Fan/4-Cool one: Cool 0 pairs with 4, Fan 2 with 3,
            // Dry 3 with 2 and Auto 4 with 0, while Heat, AutoHeat and AutoCool keep 1, 5 and 6.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(6, 7, 0.0f, 0.0f, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 4, 1, 3, 2, 0, 5, 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(7, 2, 0.0f, 0.0f, new float[] { 0, 1 }, new float[] { 4, 1 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 0 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 5 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(11, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 4 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(12, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 3 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(13, 1, 0.0f, 0.0f, new float[] { 1 }, new float[] { 2 }));
            // Table 14 is an identity on 1 to 5; table 19 below shifts 1..5 down to 0..4, and
            // tables 4 and 18 produce outputs 2..6.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(14, 5, 0.0f, 0.0f, new float[] { 1, 2, 3, 4, 5 }, new float[] { 1, 2, 3, 4, 5 }));
            // Input points 49, 82 and 100 are the upper edges of the three fan-speed scaling bands
            // in the text for IU index 26, paired with outputs 1, 3 and 5.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(15, 3, 0.0f, 0.0f, new float[] { 49, 82, 100 }, new float[] { 1, 3, 5 }));
            // The points 20 to 100 in steps of 20 match the thresholds text of IU indexes 27 and
            // 41; table 18 uses the same points with outputs 2..6.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(16, 5, 0.0f, 0.0f, new float[] { 20, 40, 60, 80, 100 }, new float[] { 1, 2, 3, 4, 5 }));
            // Points 29, 49, 69, 89 and 100 are the upper band edges in the vanes scaling text of
            // IU index 40.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(17, 5, 0.0f, 0.0f, new float[] { 29, 49, 69, 89, 100 }, new float[] { 2, 3, 4, 5, 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(18, 5, 0.0f, 0.0f, new float[] { 20, 40, 60, 80, 100 }, new float[] { 2, 3, 4, 5, 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(19, 5, 0.0f, 0.0f, new float[] { 1, 2, 3, 4, 5 }, new float[] { 0, 1, 2, 3, 4 }));
            // Table 20 swaps 0 and 1, turning one into the other in either direction.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(20, 2, 0.0f, 0.0f, new float[] { 0, 1 }, new float[] { 1, 0 }));
        }
    }
}
