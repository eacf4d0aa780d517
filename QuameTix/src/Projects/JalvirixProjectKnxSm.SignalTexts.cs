/*
 * Builds the KNX communication objects for SM signals and restores user settings after the signal
 * set is rebuilt. Each signal is identified by a unit index, an OU index and a signal index. A
 * unit index other than -1 selects a unit signal, an OU index other than -1 selects an OU signal,
 * and both at -1 select a general signal. CreateKNXSMObject collects the signal's name,
 * allowed-values text, DPT, sending group address and flags, taking stored per-signal settings
 * from AddressesStorer where they exist and defaults otherwise, and hands them to
 * mInternal.CreateKNXObject. Names and ranges follow mExternal.TemperatureMode when they are
 * built. When NeedRecreateSignals reports an older project, RecreateSignals takes snapshots,
 * rebuilds the units and copies the user-editable KNX fields back by matching signal keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using QuameTix.JalvirixUtils;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        //**********************************************
        //********* PRIVATE METHODS ********************
        //**********************************************
        /// <summary>
        /// Unit signal with the defaults of the unit tables: enabled, no update, neither virtual nor
        /// general, no conversion. write marks a status object, one the gateway writes to the bus.
        /// </summary>
        private void CreateKNXSMObject(int idxUnit, int ouIndex, int idxSignal, int idx, bool write = false)
        {
            // The write flag becomes isStatus in the full overload, which sets the
            // Status_/Control_ name prefix for unit signals and the default flags when nothing is
            // stored. Conversion falls to its defaults of -1 and not inverted.
            CreateKNXSMObject(idxUnit, ouIndex, idxSignal, idx, write, true, 0, false, false);
        }

        /// <summary>
        /// Collects every per-signal value from the helpers below, then makes one CreateKNXObject
        /// call. The helpers do not take their indexes in the same order: GetDPTString,
        /// GetSignalName and GetAllowedValues take (unit, OU, signal), while GetSendingGAFromSMUnit
        /// and SetFlagsFromSMUnit take (unit, signal, OU). A new call must follow each helper's own
        /// order.
        /// </summary>
        private void CreateKNXSMObject(int idxUnit, int ouIndex, int idxSignal, int idx, bool isStatus, bool enabled, int updateGA,
                                       bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The enabled argument goes into the storer lookup together with the same
            // signal/unit/OU key used by the other storer calls here. The -1 fills the fourth key
            // position in all of them.
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, idxUnit, ouIndex, -1);
            string DPTString = GetDPTString(idxUnit, ouIndex, idxSignal);
            // isStatus only affects unit signals: GetSignalName ignores it for OU and general
            // signals.
            string name = GetSignalName(idxUnit, ouIndex, idxSignal, isStatus);
            // A group address saved for this key wins; otherwise the default GA from
            // GetDefaultGAValue is used.
            string sendingGA = GetSendingGAFromSMUnit(idxUnit, idxSignal, ouIndex);
            string sendingGAExtra = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, idxUnit, ouIndex, -1, false);
            // The text depends on the current temperature mode, so a Celsius project and a
            // Fahrenheit project get different ranges for the same index.
            string AllowedValues = GetAllowedValues(idxUnit, ouIndex, idxSignal);
            bool loggingStatus;
            bool cmdStatus;
            bool cmdRi;
            bool cmdWStatus;
            bool cmdRStatus;
            // The outputs fill u, t, ri, w, r in that order, so they land in loggingStatus,
            // cmdStatus, cmdRi, cmdWStatus and cmdRStatus. Those five are then passed in the same
            // positions to CreateKNXObject, so both calls must keep the same order.
            SetFlagsFromSMUnit(isStatus, idxUnit, idxSignal, ouIndex, out loggingStatus, out cmdStatus,
                                out cmdRi, out cmdWStatus, out cmdRStatus);
            // The same idx goes into both of the first two positions. The trailing arguments pass
            // updateGA, the GA pair, the virtual/general flags, the allowed-values text and the
            // conversion settings through unchanged.
            mInternal.CreateKNXObject(idx, idx, DPTString, name, loggingStatus, cmdStatus, cmdRi, cmdWStatus,
                                      cmdRStatus, active, 3, 0, updateGA, sendingGA, sendingGAExtra, true, isVirtual, isGeneral,
                                      AllowedValues, conversionID, conversionInverted);
        }

        /// <summary>
        /// Returns the address saved in AddressesStorer for this key, or the computed default when
        /// none is saved. ouIndex defaults to -1, which means no OU, so a unit-only call can omit
        /// it.
        /// </summary>
        private string GetSendingGAFromSMUnit(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            // The Contains check comes first so that GetAddress is asked only for a key that has
            // an entry.
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, false))
            {
                return AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex, -1, false);
            }
            // Default case: no stored entry for this signal/unit/OU key.
            return GetDefaultGAValue(iuIndex, ouIndex, signalIdx);

        }

        /// <summary>
        /// Produces the five KNX flags. Stored flag text wins; otherwise defaults follow the
        /// direction of the signal. For isStatus true the defaults are u=false, t=true, ri=false,
        /// w=false, r=true. For a control signal they are t=false, w=true, r=false, with u and ri
        /// still false.
        /// </summary>
        private void SetFlagsFromSMUnit(bool isStatus, int iuIndex, int signalIdx, int ouIndex,
                                        out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            // Starts as null so that a missing entry and an entry with empty flag text both reach
            // the default branch below.
            string stringFlags = null;
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, false))
            {
                stringFlags = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, ouIndex, -1, false);
            }
            // IsNullOrEmpty covers both the missing-entry case (still null) and stored empty text.
            if (string.IsNullOrEmpty(stringFlags))
            {
                u = false;
                t = isStatus;
                ri = false;
                w = !isStatus;
                r = isStatus;
            }
            else
            {
                // Parsing the stored text is left to JalvirixKnx.GetFlagsFromString, which as an
                // out-parameter method has to assign all five outputs.
                JalvirixKnx.GetFlagsFromString(stringFlags, out u, out t, out ri, out w, out r);
            }
        }

        /// <summary>
        /// Returns the human-readable value range for a signal. The general table (both indexes -1)
        /// is tried first. Any signal index with an OU index set gets the same error text. Unit
        /// signals look up a table of indices 0..122. Anything unmatched returns the empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 &&
                ouIndex == -1)
            {
                // General signals use indices 0..10, the same numbering as the general branch of
                // GetSignalName, so a name and its range line up by index.
                switch (signalIndex)
                {
                    // General (unit)
                    case 0:
                        // Index 0 pairs with the name "Status_OU Addressing Error".
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                    case 1:
                        return "0-Off, 1-On";
                    case 2:
                        // Indices 2, 3 and 4 are all named "Operating Mode (all units)" but carry
                        // three different numberings: Cool is 3 here, 4 at index 3 and 0 at index
                        // 4.
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 3:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                    case 4:
                        return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                    case 5:
                        return "1-Low, 2-Mid, 3-High";
                    case 6:
                        return "1-Set auto fan; 0-Stop auto fan";
                    case 7:
                        return "0-Swing Off, 1-Swing On";
                    case 8:
                        // The Fahrenheit text is the Celsius range converted and written with a
                        // decimal comma. For example, 18 ºC × 9/5 + 32 = 64,4 ºF, 16 ºC gives 60,8
                        // ºF and 30 ºC gives 86 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool:18..30 ºC; Heat: 16..30 ºC" : "Cool:64,4..86 ºF; Heat:60,8..86 ºF");
                    case 9:
                        return "0-Off, 1-On";
                    case 10:
                        return "0-Off, 1-On";
                    // An unknown general index leaves the switch, and because both indexes are -1
                    // it falls past the next two tests to the empty string.
                    default:
                        break;
                }
            }
            // The OU index is tested before the unit index. GetSignalName tests the unit index
            // first, so a call with both set gets OU text here but a unit name there. The signal
            // index does not matter for OU signals.
            if (ouIndex != -1)
            {
                return "0-No error, 1-Error";
            }
            else if (iuIndex != -1)
            {
                // Unit indices usually come in pairs that share one name in GetSignalName (0 and 1
                // are both On/Off). Whether a signal is Status_ or Control_ comes from isStatus,
                // not from the index, so both entries of a pair are listed even where their text
                // is the same.
                switch (signalIndex)
                {
                    // AC
                    case 0:
                        return "0-Off, 1-On";
                    case 1:
                        return "0-Off, 1-On";
                    case 2:
                        // Indices 2/3, 4/5 and 6/7 all describe Operation mode, each pair with a
                        // different numbering of the same modes.
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 3:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                    case 5:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                    case 6:
                        return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                    case 7:
                        return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                    case 8:
                        return "0-Cool, 1-Heat";
                    case 9:
                        return "0-Cool, 1-Heat";
                    case 10:
                        // Indices 10 and 11 take a percentage: 0% turns the unit off, and any
                        // value from 1% to 100% turns it on in the named mode.
                        return "0%-Off, 1%-100%-On+Heat";
                    case 11:
                        return "0%-Off, 1%-100%-On+Cool";
                    case 12:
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
                        return "1-Set cool storage mode";
                    case 23:
                        return "1-Cool storage mode active, 0-Cool storage mode not active";
                    case 24:
                        return "1-Set heat storage mode";
                    case 25:
                        return "1-Heat storage mode active, 0-Heat storage mode not active";
                    case 26:
                        return "1-Low, 2-Mid, 3-High";
                    case 27:
                        return "1-Low, 2-Mid, 3-High";
                    case 28:
                        // Indices 28/29 and 109/110 both describe fan speed scaling. One entry
                        // gives the percent bands that map to the three speeds; the other gives
                        // the percent each speed is reported as.
                        return "Thresholds (0..49%, 50..82%, 83..100%)";
                    case 29:
                        return "Thresholds (33%, 67%, 100%)";
                    case 30:
                        return "1-Set fan speed low";
                    case 31:
                        return "1-Speed low active, 0-Speed low not active";
                    case 32:
                        return "1-Set fan speed mid";
                    case 33:
                        return "1-Speed mid active, 0-Speed mid not active";
                    case 34:
                        return "1-Set fan speed high";
                    case 35:
                        return "1-Speed high active, 0-Speed high not active";
                    case 36:
                        return "0-Manual; 1-Auto";
                    case 37:
                        return "0-Manual; 1-Auto";
                    case 38:
                        return "0-Swing Off, 1-Swing On ";
                    case 39:
                        return "0-Swing Off, 1-Swing On ";
                    case 40:
                        // Setpoint pair for unit signals. Apart from one space, the text matches
                        // general index 8.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool:18..30 ºC; Heat:16..30 ºC" : "Cool:64,4..86 ºF; Heat:60,8..86 ºF");
                    case 41:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool:18..30 ºC; Heat:16..30 ºC" : "Cool:64,4..86 ºF; Heat:60,8..86 ºF");
                    case 42:
                        // The ambient range converts at both ends: −41 × 1,8 + 32 = −41,8 ºF and
                        // 100 ºC gives 212 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "-41..100 ºC" : "-41,8..212 ºF");
                    case 43:
                        // Readings without a fixed range return only the unit symbol, here and at
                        // indices 52, 83–85 and 94.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 44:
                        // Discharge setpoint ranges follow the same conversion: 8 ºC gives 46,4
                        // ºF, 18 ºC gives 64,4 ºF and 25 ºC gives 77 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..18 ºC" : "46,4..64,4 ºF");
                    case 45:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..18 ºC" : "46,4..64,4 ºF");
                    case 46:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..25 ºC" : "46,4..77 ºF");
                    case 47:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..25 ºC" : "46,4..77 ºF");
                    case 48:
                        // 30 ºC gives 86 ºF and 43 ºC gives 109,4 ºF, which sets the heat-side
                        // discharge setpoint limits.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..43 ºC" : "86..109,4 ºF");
                    case 49:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..43 ºC" : "86..109,4 ºF");
                    case 50:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "18..43 ºC" : "64,4..109,4 ºF");
                    case 51:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "18..43 ºC" : "64,4..109,4 ºF");
                    case 52:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 53:
                        return "0-No Error, X-Error (100..999)";
                    case 54:
                        return "0-No error, X-Error (100 to 999)";
                    case 55:
                        // The value is read as a bit field: bit X set to 1 marks unit X in error,
                        // across bits b15 down to b0.
                        return "bX: 1-Error in Unit X (b15..b0)";
                    case 56:
                        return "0-Normal, 1-Alarm";
                    case 57:
                        return "0-No reset, 1-Reset";
                    case 58:
                        // Also a bit field, with four status bits from b0 to b3 rather than one
                        // enumerated value.
                        return "b0-Exist, b1-Ready, b2-Data updated, b3-Type OK";
                    case 59:
                        return "0-No disabled, 1-Disabled";
                    case 60:
                        return "0-No disabled, 1-Disabled";
                    case 61:
                        return "0-Buzzer On, 1-Buzzer Off";
                    case 62:
                        // Unit type codes skip from 8 to 13, and 13 means the type is not defined.
                        return "1-IU, 2-HE, 3-HT, 4-AHU, 5-ERV, 6-ERV+, 7-EHS, 8-CHILLER, 13:Not Defined";
                    case 63:
                        return "0-Off, 1-On";
                    case 64:
                        return "0-Off, 1-On";
                    case 65:
                        return "0-Eco; 1-Standby; 2-Power";
                    case 66:
                        return "0-Eco; 1-Standby; 2-Power";
                    case 67:
                        return "0-Eco; 1-Standby; 2-Power; 3-Force";
                    case 68:
                        return "0-Eco; 1-Standby; 2-Power; 3-Force";
                    case 69:
                        return "1-Set eco mode";
                    case 70:
                        return "1-Eco mode active, 0-Eco mode not active";
                    case 71:
                        return "1-Set standby mode";
                    case 72:
                        return "1-Standby mode active, 0-Standby mode not active";
                    case 73:
                        return "1-Set power mode";
                    case 74:
                        return "1-Power mode active, 0-Power mode not active";
                    case 75:
                        return "1-Set force mode";
                    case 76:
                        return "1-Force mode active, 0-Force mode not active";
                    case 77:
                        // Hot water setpoints: 75 ºC gives 167 ºF, 35 ºC gives 95 ºF and 70 ºC
                        // gives 158 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..75 ºC" : "86..167 ºF");
                    case 78:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..75 ºC" : "86..167 ºF");
                    case 79:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "35..75 ºC" : "95..167 ºF");
                    case 80:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "35..75 ºC" : "95..167 ºF");
                    case 81:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..70 ºC" : "86..158 ºF");
                    case 82:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..70 ºC" : "86..158 ºF");
                    case 83:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 84:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 85:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 86:
                        // Water-out setpoint texts state cool and heat ranges separately, each
                        // converted: 5 ºC gives 41 ºF and 50 ºC gives 122 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool (5..25 ºC) Heat(15..50 ºC)" : "Cool (41..77 ºF) Heat(59..122 ºF)");
                    case 87:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool (5..25 ºC) Heat(15..50 ºC)" : "Cool (41..77 ºF) Heat(59..122 ºF)");
                    case 88:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "25..80 ºC" : "77..176 ºF");
                    case 89:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "25..80 ºC" : "77..176 ºF");
                    case 90:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool(5..25 ºC) Heat(15..55 ºC)" : "Cool(41..77 ºF) Heat(59..131 ºF)");
                    case 91:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool(5..25 ºC) Heat(15..55 ºC)" : "Cool(41..77 ºF) Heat(59..131 ºF)");
                    case 92:
                        // The chiller text includes a range below zero: −10 ºC × 1,8 + 32 = 14 ºF.
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)" : "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)");
                    case 93:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)" : "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)");
                    case 94:
                        return (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF");
                    case 95:
                        return "0-Off, 1-On";
                    case 96:
                        return "0-Off, 1-On";
                    case 97:
                        return "1-Bypass, 2-HeatEx, 3-Sleep, 4-Auto";
                    case 98:
                        return "1-Bypass, 2-HeatEx, 3-Sleep, 4-Auto";
                    case 99:
                        return "1-Set Vent. Bypass mode";
                    case 100:
                        return "1-Vent. Bypass mode active, 0-Vent. Bypass mode not active";
                    case 101:
                        return "1-Set Vent. HeatEx mode";
                    case 102:
                        return "1-Vent. HeatEx mode active, 0-Vent. HeatEx mode not active";
                    case 103:
                        return "1-Set Vent. Sleep mode";
                    case 104:
                        return "1-Vent. Sleep mode active, 0-Vent. Sleep mode not active";
                    case 105:
                        return "1-Set Vent. Auto mode";
                    case 106:
                        return "1-Vent. Auto mode active, 0-Vent. Auto mode not active";
                    case 107:
                        // Ventilation fan speeds are Low, High and Turbo, unlike the Low, Mid and
                        // High of indices 26/27.
                        return "1-Low, 2-High, 3-Turbo";
                    case 108:
                        return "1-Low, 2-High, 3-Turbo";
                    case 109:
                        return "Thresholds (0..49%, 50..82%, 83..100%)";
                    case 110:
                        return "Thresholds (33%, 67%, 100%)";
                    case 111:
                        return "1-Set Vent. Fan speed low";
                    case 112:
                        return "1-Vent. Fan speed low active, 0-Vent. Fan speed low not active";
                    case 113:
                        return "1-Set Vent. Fan speed high";
                    case 114:
                        return "1-Vent. Fan speed high active, 0-Vent. Fan speed high not active";
                    case 115:
                        return "1-Set Vent. Fan speed turbo";
                    case 116:
                        return "1-Vent. Fan speed turbo active, 0-Vent. Fan speed turbo not active";
                    case 117:
                        return "0-Off,1-On";
                    case 118:
                        return "0-Off,1-On";
                    case 119:
                        return "0-Off,1-On";
                    case 120:
                        return "0-Off,1-On";
                    case 121:
                        return "0-Spot,1-Mid,2-Wide,3-Swing";
                    case 122:
                        return "0-Spot,1-Mid,2-Wide,3-Swing";
                    // Unit indices above 122 are not in the table and end with the empty string.
                    default:
                        break;
                }

            }
            // Shared fallback for every unmatched combination of indexes.
            return "";
        }

        /// <summary>
        /// Builds the display name for a signal. Branch order is unit, then OU, then general, so a
        /// unit index other than -1 decides the name even when an OU index is also given. The
        /// temperature symbol is read once here and included only in temperature-related names.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, bool isStatus)
        {
            string temperatureMode;
            if (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS)
            {
                temperatureMode = "ºC";
            }
            else
            {
                temperatureMode = "ºF";
            }
            // Unit signal names carry a Status_ or Control_ prefix from isStatus. For example,
            // index 40 with isStatus false in a Celsius project gives "Control_Temperature
            // Setpoint (ºC)".
            if (iuIndex != -1)
            {
                string types;
                if (isStatus)
                    types = "Status_";
                else
                    types = "Control_";
                switch (signalSpecIndex)
                {
                    case 0:
                        return types + "On/Off";
                    case 1:
                        return types + "On/Off";
                    case 2:
                        return types + "Operation mode";
                    case 3:
                        return types + "Operation mode";
                    case 4:
                        return types + "Operation mode";
                    case 5:
                        return types + "Operation mode";
                    case 6:
                        return types + "Operation mode";
                    case 7:
                        return types + "Operation mode";
                    case 8:
                        return types + "Mode Cool/Heat";
                    case 9:
                        return types + "Mode Cool/Heat";
                    case 10:
                        return types + "Heat mode&ON";
                    case 11:
                        return types + "Cool mode&ON";
                    case 12:
                        return types + "Auto mode";
                    case 13:
                        return types + "Auto mode";
                    case 14:
                        return types + "Heat mode";
                    case 15:
                        return types + "Heat mode";
                    case 16:
                        return types + "Cool mode";
                    case 17:
                        return types + "Cool mode";
                    case 18:
                        return types + "Fan mode";
                    case 19:
                        return types + "Fan mode";
                    case 20:
                        return types + "Dry mode";
                    case 21:
                        return types + "Dry mode";
                    case 22:
                        return types + "Cool storage mode";
                    case 23:
                        return types + "Cool storage mode";
                    case 24:
                        return types + "Heat storage mode";
                    case 25:
                        return types + "Heat storage mode";
                    case 26:
                        return types + "Fan speed enumerated";
                    case 27:
                        return types + "Fan speed enumerated";
                    case 28:
                        return types + "Fan speed scaling";
                    case 29:
                        return types + "Fan speed scaling";
                    case 30:
                        return types + "Fan speed low";
                    case 31:
                        return types + "Fan speed low";
                    case 32:
                        return types + "Fan speed mid";
                    case 33:
                        return types + "Fan speed mid";
                    case 34:
                        return types + "Fan speed high";
                    case 35:
                        return types + "Fan speed high";
                    case 36:
                        return types + "Fan speed Man/Auto";
                    case 37:
                        return types + "Fan speed Man/Auto";
                    case 38:
                        return types + "Vane position swing";
                    case 39:
                        return types + "Vane position swing";
                    case 40:
                        // The symbol is read from the current mode when the name is built, so a
                        // name made in one mode keeps that symbol until the signal is created
                        // again.
                        return types + "Temperature Setpoint (" + temperatureMode + ")";
                    case 41:
                        return types + "Temperature Setpoint (" + temperatureMode + ")";
                    case 42:
                        return types + "AC Ambient Temperature (" + temperatureMode + ")";
                    case 43:
                        return types + "KNX ambient Temperature (" + temperatureMode + ")";
                    case 44:
                        return types + "Disch.Setpoint Cool IU";
                    case 45:
                        return types + "Disch.Setpoint Cool IU";
                    case 46:
                        return types + "Disch.Setpoint Cool AHU";
                    case 47:
                        return types + "Disch.Setpoint Cool AHU";
                    case 48:
                        return types + "Disch.Setpoint Heat IU";
                    case 49:
                        return types + "Disch.Setpoint Heat IU";
                    case 50:
                        return types + "Disch.Setpoint Heat AHU";
                    case 51:
                        return types + "Disch.Setpoint Heat AHU";
                    case 52:
                        return types + "Disch. Current Temp. ";
                    case 53:
                        return types + "Unit error code";
                    case 54:
                        return types + "Error slave chiller unit";
                    case 55:
                        return types + "Slave chiller in error";
                    case 56:
                        return types + "FilterSign";
                    case 57:
                        return types + "FilterReset";
                    case 58:
                        return types + "Communication status";
                    case 59:
                        return types + "Remote control disablement";
                    case 60:
                        return types + "Remote control disablement";
                    case 61:
                        return types + "Buzzer Sound";
                    case 62:
                        return types + "Unit type";
                    case 63:
                        return types + "HotWater On/Off";
                    case 64:
                        return types + "HotWater On/Off";
                    case 65:
                        return types + "HotWater Mode HE/HT";
                    case 66:
                        return types + "HotWater Mode HE/HT";
                    case 67:
                        return types + "HotWater Mode EHS";
                    case 68:
                        return types + "HotWater Mode EHS";
                    case 69:
                        return types + "HotWater Eco Mode";
                    case 70:
                        return types + "HotWater Eco Mode";
                    case 71:
                        return types + "HotWater Standby Mode";
                    case 72:
                        return types + "HotWater Standby Mode";
                    case 73:
                        return types + "HotWater Power Mode";
                    case 74:
                        return types + "HotWater Power Mode";
                    case 75:
                        return types + "HotWater Force Mode";
                    case 76:
                        return types + "HotWater Force Mode";
                    case 77:
                        return types + "HotWater Setpoint HE";
                    case 78:
                        return types + "HotWater Setpoint HE";
                    case 79:
                        return types + "HotWater Setpoint HT";
                    case 80:
                        return types + "HotWater Setpoint HT";
                    case 81:
                        return types + "HotWater Setpoint EHS";
                    case 82:
                        return types + "HotWater Setpoint EHS";
                    case 83:
                        return types + "HotWater Current Temperature";
                    case 84:
                        return types + "WaterIn Temperature";
                    case 85:
                        return types + "WaterOut Temperature";
                    case 86:
                        return types + "WaterOut Setpoint HE";
                    case 87:
                        return types + "WaterOut Setpoint HE";
                    case 88:
                        return types + "WaterOut Setpoint HT";
                    case 89:
                        return types + "WaterOut Setpoint HT";
                    case 90:
                        return types + "WaterOut Setpoint EHS";
                    case 91:
                        return types + "WaterOut Setpoint EHS";
                    case 92:
                        return types + "WaterOut Setpoint CHILLER";
                    case 93:
                        return types + "WaterOut Setpoint CHILLER";
                    case 94:
                        return types + "Water Out Average Temp.";
                    case 95:
                        return types + "Vent. On/Off";
                    case 96:
                        return types + "Vent. On/Off";
                    case 97:
                        return types + "Vent. Operation mode";
                    case 98:
                        return types + "Vent. Operation mode";
                    case 99:
                        return types + "Vent. Bypass mode";
                    case 100:
                        return types + "Vent. Bypass mode";
                    case 101:
                        return types + "Vent. HeatEx mode";
                    case 102:
                        return types + "Vent. HeatEx mode";
                    case 103:
                        return types + "Vent. Sleep mode";
                    case 104:
                        return types + "Vent. Sleep mode";
                    case 105:
                        return types + "Vent. Auto mode";
                    case 106:
                        return types + "Vent. Auto mode";
                    case 107:
                        return types + "Vent. Fan speed enumerated";
                    case 108:
                        return types + "Vent. Fan speed enumerated";
                    case 109:
                        return types + "Vent. Fan speed scaling";
                    case 110:
                        return types + "Vent. Fan speed scaling";
                    case 111:
                        return types + "Vent. fan speed low";
                    case 112:
                        return types + "Vent. fan speed low";
                    case 113:
                        return types + "Vent. fan speed high";
                    case 114:
                        return types + "Vent. fan speed high";
                    case 115:
                        return types + "Vent. fan speed turbo";
                    case 116:
                        return types + "Vent. fan speed turbo";
                    case 117:
                        return types + "WindFree";
                    case 118:
                        return types + "WindFree";
                    case 119:
                        return types + "Air clean";
                    case 120:
                        return types + "Air clean";
                    case 121:
                        return types + "360 CST air flow direction";
                    case 122:
                        return types + "360 CST air flow direction";
                    default:
                        break;
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case 0:
                        // The OU name includes its index. For example, ouIndex 3 gives
                        // "Status_OU3_Communication Error OU". isStatus is ignored here.
                        return "Status_OU" + ouIndex.ToString() + "_Communication Error OU";
                    default:
                        break;
                }
            }
            else
            {
                // General names have no Status_/Control_ prefix. Only index 0 has a fixed
                // "Status_" in its text.
                switch (signalSpecIndex)
                {
                    case 0:
                        return "Status_OU Addressing Error";
                    case 1:
                        return "On/Off (all units)";
                    case 2:
                        return "Operating Mode (all units)";
                    case 3:
                        return "Operating Mode (all units)";
                    case 4:
                        return "Operating Mode (all units)";
                    case 5:
                        return "Fan Speed (all units)";
                    case 6:
                        return "Fan Speed AUTO (all units)";
                    case 7:
                        return "Vane position swing (all units)";
                    case 8:
                        return "Temperature Setpoint (" + temperatureMode + ") (all units)";
                    case 9:
                        return "Vent. On/Off (all units)";
                    case 10:
                        return "Hot Water On/Off (all units)";
                    default:
                        break;
                }
            }
            // Unknown indices in any branch end with an empty name.
            return "";
        }
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters: conversions are set up first, then the current objects are snapshotted,
        /// then the units are rebuilt and the snapshots are matched against the rebuilt set.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // Update object conversions.
            InitializeConversions();

            // Recreate all objects.
            var userKNXObjects = mInternal.KnxObjects.ToList();
            // ToList copies the current elements into new lists, so clearing or refilling the live
            // collections afterwards leaves these snapshots as they were.
            var userSMObjects = mExternal.SmObjects.ToList();

            // Runs between the snapshots and RestoreUserConfig. RestoreUserConfig matches against
            // whatever mExternal.SmObjects holds once this call returns.
            InitializeUnitsConfig();
            // The two snapshots must stay in the same order, because RestoreUserConfig pairs them
            // by index.
            RestoreUserConfig(userKNXObjects, userSMObjects);
        }

        /// <summary>
        /// Copies the user-editable KNX fields from the snapshot onto the rebuilt objects. Entry i
        /// of the KNX snapshot must belong to entry i of the SM snapshot, and the loop runs over
        /// the KNX count, so the SM snapshot must be at least that long. The index found in the
        /// live SM list is also used for the live KNX list, so those two lists must be parallel
        /// too.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<SMObject> _userSMObjects)
        {
            for (int objIndex = 0; objIndex < _userKNXObjects.Count; objIndex++)
            {
                // Search object before addressing update.
                int newObjIdx = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[objIndex].UnitID &&
                                                                   x.OUid == _userSMObjects[objIndex].OUid &&
                                                                   x.SignalSpecIndex == _userSMObjects[objIndex].SignalSpecIndex &&
                                                                   x.SignalIndex == _userSMObjects[objIndex].SignalIndex);
                // FindIndex returns -1 when no rebuilt signal has the same UnitID, OUid,
                // SignalSpecIndex and SignalIndex; that signal's user settings are dropped. With
                // duplicate keys the first match wins. For example, a match at index 15 sends the
                // old settings to mInternal.KnxObjects[15].
                if (newObjIdx != -1)
                {
                    // Restore configurable user elements.
                    KnxComObject tempObj = new KnxComObject(mInternal.KnxObjects[newObjIdx]);
                    // Only Enabled, SendingGA, ListeningGAList, Ri, U and T come from the user's
                    // object. DPT, name, allowed values, W, R and the other fields keep the values
                    // from the rebuild.
                    tempObj.Enabled = _userKNXObjects[objIndex].Enabled;
                    tempObj.SendingGA = _userKNXObjects[objIndex].SendingGA;
                    tempObj.ListeningGAList = _userKNXObjects[objIndex].ListeningGAList;
                    tempObj.Ri = _userKNXObjects[objIndex].Ri;
                    tempObj.U = _userKNXObjects[objIndex].U;
                    tempObj.T = _userKNXObjects[objIndex].T;
                    // The new object replaces the rebuilt one at the same position, so the SM and
                    // KNX lists stay aligned.
                    mInternal.KnxObjects[newObjIdx] = tempObj;
                }
            }
        }
    }
}
