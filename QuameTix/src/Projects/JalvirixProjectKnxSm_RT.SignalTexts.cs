/*
 * Turns signal indexes into KNX communication objects for indoor units, outdoor units and
 * system-wide signals, and rebuilds those objects for projects saved by older software.
 * CreateKNXSMObject gathers one signal's data point, display name, sending group address, extra
 * text, allowed values and flags, and passes them to mInternal.CreateKNXObject. The address and
 * flags come from AddressesStorer when an entry exists, and from computed defaults otherwise.
 * GetSignalName and GetAllowedValues are switch tables keyed by KnxSmSignalSpec or
 * KnxSmGeneralSignal, and they take temperature and energy units from mExternal settings.
 * NeedRecreateSignals decides from the project version whether a rebuild is due. RecreateSignals
 * and InitializeAndRestore snapshot mInternal.KnxObjects and mExternal.SmObjects, rebuild them
 * with InitializeUnitsConfig, and then hand the snapshots to RestoreUserConfig, which depends on
 * both lists staying index-aligned.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT : IntesisProject
    {
        /// <summary>
        /// Builds one KNX object for a signal. Index convention: idxUnit and ouIndex both -1 means
        /// a system-wide signal; ouIndex other than -1 means an outdoor unit; otherwise it is an
        /// indoor unit. Stored user values for the signal, looked up by (idxSignal, idxUnit,
        /// ouIndex), take priority over defaults.
        /// </summary>
        /// <summary>
        /// Unit signal: no update, neither virtual nor general. _sm_binary_pos is the operation
        /// that converts the signal (the position of its table in the conversions list), -1 for
        /// none.
        /// </summary>
        private void CreateKNXSMObject(int idxUnit, int ouIndex, int idxSignal, int idx, bool isStatus, bool enabled,
            int _sm_binary_pos = -1)
        {
            // Forwards to the full overload with updateGA 0, isVirtual false and isGeneral false.
            // _sm_binary_pos goes into the conversionID slot, and conversionInverted keeps its
            // default of false. A call with six or seven arguments binds here, because the full
            // overload needs at least nine.
            CreateKNXSMObject(idxUnit, ouIndex, idxSignal, idx, isStatus, enabled, 0, false, false, _sm_binary_pos);
        }

        /// <summary>
        /// Only idx, isStatus, updateGA, isVirtual, isGeneral, conversionID and conversionInverted
        /// reach CreateKNXObject directly. Everything else is resolved from the three indexes by
        /// helpers that do not all take them in the same order, so check each helper's parameter
        /// order before changing a call.
        /// </summary>
        private void CreateKNXSMObject(
            int idxUnit,
            int ouIndex,
            int idxSignal,
            int idx,
            bool isStatus,
            bool enabled,
            int updateGA,
            bool isVirtual,
            bool isGeneral,
            int conversionID = -1,
            bool conversionInverted = false)
        {
            // enabled is not used directly. It goes to the storage lookup together with the
            // signal, unit and outdoor-unit indexes, and the value that comes back becomes the
            // object's initial active state.
            bool activeInit = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, idxUnit, ouIndex, -1);
            // Name, allowed values, address and flags are all looked up by the same (unit, outdoor
            // unit, signal) triple, so that every part of the object describes one signal.
            string sDataPoint = GetDPTString(idxUnit, ouIndex, idxSignal);
            // isStatus only chooses the Control_ or Status_ prefix, and only for indoor-unit
            // names. Outdoor-unit and general names do not read it.
            string sName = GetSignalName(idxUnit, ouIndex, idxSignal, isStatus);
            // This helper takes (unit, signal, outdoor unit), while GetDPTString, GetSignalName
            // and GetAllowedValues take (unit, outdoor unit, signal). All three parameters are
            // int, so a swapped pair still compiles and silently looks up the wrong signal.
            string sendingGA = GetSendingGAFromSMUnit(idxUnit, idxSignal, ouIndex);
            // The storage calls use a third order: signal first, then unit, then outdoor unit.
            // This matches the Contains and GetAddress calls in GetSendingGAFromSMUnit.
            string extraInfo = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, idxUnit, ouIndex, -1, true);
            // GetAllowedValues reads only the indexes, TemperatureMode and the consumption meter
            // unit. An index it does not list comes back as "", and the object is still created
            // with that empty text.
            string allowedValues = GetAllowedValues(idxUnit, ouIndex, idxSignal);

            // Flags are resolved before the object is created, because CreateKNXObject takes them
            // as separate arguments and not as a string.
            SetFlagsFromSMUnit(isStatus, idxUnit, idxSignal, ouIndex, out bool config, out bool transm, out bool ri, out bool write, out bool read);

            // idx is passed twice, in both of the first two positions.
            mInternal.CreateKNXObject(
                idx,
                idx,
                sDataPoint,
                sName,
                config,
                transm,
                ri,
                write,
                read,
                activeInit,
                3,
                0,
                updateGA,
                sendingGA,
                extraInfo,
                true,
                isVirtual,
                isGeneral,
                allowedValues,
                conversionID,
                conversionInverted);
        }

        /// <summary>
        /// A stored address for the signal takes priority over the computed default. Contains is
        /// checked first, so GetAddress is only called for keys that exist. ouIndex defaults to -1,
        /// which means no outdoor unit.
        /// </summary>
        private string GetSendingGAFromSMUnit(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            // With no stored entry, GetDefaultGAValue computes the address from (unit, outdoor
            // unit, signal), while the storage calls put the signal first. When an entry exists,
            // its stored text is returned as is, even if the computed default would now be
            // different.
            return AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true) ?
                AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex) :
                GetDefaultGAValue(iuIndex, ouIndex, signalIdx);
        }

        /// <summary>
        /// Flags come from storage only when an entry exists and its flag string is non-empty.
        /// Otherwise they are derived from isStatus alone.
        /// </summary>
        private void SetFlagsFromSMUnit(
            bool isStatus, int iuIndex, int signalIdx, int ouIndex,
            out bool config, out bool transm, out bool ri, out bool write, out bool read)
        {
            // flags stays null when there is no entry. The null-or-empty check below treats that
            // the same as an entry whose flag string is empty.
            string flags = null;
            {
                // This is the same Contains call, with the same arguments, that
                // GetSendingGAFromSMUnit makes, so a signal's stored address and stored flags are
                // found under one key.
                if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true))
                {
                    flags = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, ouIndex);
                }
            }
            // A stored entry with a null or empty flag string falls back to defaults, the same as
            // having no entry at all.
            if (string.IsNullOrEmpty(flags))
            {
                // Default flags: a status object gets transmit and read but not write; a control
                // object gets write only. Config and ri are never set by default.
                config = false;
                // On this path transm and read always equal isStatus, and write is its negation.
                // By default read and write are never both true, and config and ri stay false for
                // every object.
                transm = isStatus ? true : false;
                ri = false;
                write = isStatus ? false : true;
                read = isStatus ? true : false;
            }
            else
            {
                // The stored string is parsed into all five flags, so none of the defaults above
                // apply on this path.
                JalvirixKnx.GetFlagsFromString(flags, out config, out transm, out ri, out write, out read);
            }
        }

        /// <summary>
        /// Returns the allowed-values text shown for a signal, or "" for an index not listed.
        /// Dispatch order: both indexes -1 means a general signal; ouIndex set means outdoor unit;
        /// anything else is indoor unit. Because of this order, a call with both indexes set is
        /// treated as an outdoor unit here.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            // General signals are numbered by KnxSmGeneralSignal, a separate enum from
            // KnxSmSignalSpec used below. The same integer can mean different signals in the two
            // switches, so which branch is taken decides which enum the index is read as.
            if ((iuIndex == -1) && (ouIndex == -1)) //GENERAL
            {
                // A general index with no case returns "", which is also what an unknown indoor
                // signal returns. The empty string therefore does not tell a signal with no text
                // apart from an index that is not listed.
                switch (signalIndex)
                {
                    // The general texts go with the objects that GetSignalName names "(all
                    // units)". The texts list the same values as their indoor counterparts, so the
                    // same number means the same setting in both places.
                    case (int)KnxSmGeneralSignal.OUAddressingError:
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                    case (int)KnxSmGeneralSignal.MultiOnOff:
                        // MultiOnOff, MultiVentOnOff and MultiHotWaterOnOff all use the plain 0/1
                        // on/off text that the indoor on/off pairs use.
                        return "0-Off, 1-On";
                    case (int)KnxSmGeneralSignal.MultiOperationMode:
                        // The numbering differs between sets. The standard set uses 0, 1, 3, 9,
                        // 14. The "2" set runs 0..6. The new-priority set swaps Cool and Auto,
                        // giving 0 = Cool and 4 = Auto.
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case (int)KnxSmGeneralSignal.MultiOperationMode2:
                        // Example: writing 2 means Dry with this list, while the standard
                        // MultiOperationMode list has no 2 at all and puts Dry at 14.
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                    case (int)KnxSmGeneralSignal.ModeWithNewPriority:
                        return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                    case (int)KnxSmGeneralSignal.MultiFanSpeed:
                        // Fan speeds start at 1, and no 0 value is listed. The indoor FanSpeedEnum
                        // pair uses the same 1..3 numbering.
                        return "1-Low, 2-Mid, 3-High";
                    case (int)KnxSmGeneralSignal.FanSpeedAuto:
                        // Here the 1 value is listed first: 1 starts auto fan and 0 stops it, so 1
                        // is the active value, as it is for the on/off signals.
                        return "1-Set auto fan; 0-Stop auto fan";
                    case (int)KnxSmGeneralSignal.VaneSwing:
                        return "0-Swing Off, 1-Swing On";
                    // Every temperature text in this method checks only for CELSIUS, so any other
                    // TemperatureMode value gets the Fahrenheit text.
                    case (int)KnxSmGeneralSignal.MultiTemperatureSetpoint:
                        // The Fahrenheit text uses comma decimals and follows from the Celsius
                        // limits: 18 ºC is 18 × 9/5 + 32 = 64,4 ºF, 30 ºC is 86 ºF, and 16 ºC is
                        // 60,8 ºF. Keep both strings in step when a limit changes.
                        return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ?
                            "Cool:18..30 ºC; Heat: 16..30 ºC"
                            :
                            "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                    case (int)KnxSmGeneralSignal.MultiVentOnOff:
                        return "0-Off, 1-On";
                    case (int)KnxSmGeneralSignal.MultiHotWaterOnOff:
                        return "0-Off, 1-On";
                    // The default gives "" rather than throwing, so CreateKNXSMObject can still
                    // build a general object whose index has no text here.
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1) //OU
            {
                // Every outdoor-unit signal gets the same error text, whatever signalIndex is.
                return "0-No error, 1-Error";
            }
            //UI
            switch (signalIndex)
            {
                // The cases come in pairs, usually a Control member beside its Status or Std
                // counterpart. Adding a new pair means adding both members here and in
                // GetSignalName; otherwise the missing one falls to the default "".
                case (int)KnxSmSignalSpec.OnOff:
                    return "0-Off, 1-On";
                case (int)KnxSmSignalSpec.OnOffControl:
                    return "0-Off, 1-On";
                // The Std and Control members of a pair share one text; only the name prefix set
                // in GetSignalName tells them apart.
                case (int)KnxSmSignalSpec.OperationModeEnumStd:
                    return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                case (int)KnxSmSignalSpec.OperationModeEnumControl:
                    return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                // Unlike the standard list, this one runs without gaps from 0 to 6, and it adds
                // the two storage modes at 5 and 6.
                case (int)KnxSmSignalSpec.OperationModeEnumStd5state:
                    return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                case (int)KnxSmSignalSpec.OperationModeEnumControl5State:
                    return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Cool Storage, 6-Heat Storage";
                // This pair has the same seven modes, but Cool is 0 and Auto is 4. A value of 0
                // means Auto for the 5-state pair and Cool for this one.
                case (int)KnxSmSignalSpec.OperationModeEnumStdNewPriority:
                    return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                case (int)KnxSmSignalSpec.OperationModeEnumControlNewPriority:
                    return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage";
                // In this two-value mode 0 means Cool, while in the standard enumerated list 0
                // means Auto and Cool is 3.
                case (int)KnxSmSignalSpec.ModeCoolHeat:
                    return "0-Cool, 1-Heat";
                case (int)KnxSmSignalSpec.ModeCoolHeatBasic:
                    return "0-Cool, 1-Heat";
                case (int)KnxSmSignalSpec.ModeHeatOn:
                    // These two are percentage values: 0% means off, and any value from 1% to 100%
                    // means on in that mode.
                    return "0%-Off, 1%-100%-On+Heat";
                case (int)KnxSmSignalSpec.ModeCoolOn:
                    return "0%-Off, 1%-100%-On+Cool";
                // Single-mode Control members list only the value 1, which sets the mode, and
                // their Status members list both 1 and 0.
                case (int)KnxSmSignalSpec.AutoModeControl:
                    return "1-Set auto mode";
                case (int)KnxSmSignalSpec.AutoModeStatus:
                    return "1-Auto mode active, 0-Auto mode not active";
                case (int)KnxSmSignalSpec.HeatModeControl:
                    return "1-Set heat mode";
                case (int)KnxSmSignalSpec.HeatModeStatus:
                    return "1-Heat mode active, 0-Heat mode not active";
                case (int)KnxSmSignalSpec.CoolModeControl:
                    return "1-Set cool mode";
                case (int)KnxSmSignalSpec.CoolModeStatus:
                    return "1-Cool mode active, 0-Cool mode not active";
                case (int)KnxSmSignalSpec.FanModeControl:
                    return "1-Set fan mode";
                case (int)KnxSmSignalSpec.FanModeStatus:
                    return "1-Fan mode active, 0-Fan mode not active";
                case (int)KnxSmSignalSpec.DryModeControl:
                    return "1-Set dry mode";
                case (int)KnxSmSignalSpec.DryModeStatus:
                    return "1-Dry mode active, 0-Dry mode not active";
                case (int)KnxSmSignalSpec.CoolStorageModeControl:
                    return "1-Set cool storage mode";
                case (int)KnxSmSignalSpec.CoolStorageModeStatus:
                    return "1-Cool storage mode active, 0-Cool storage mode not active";
                case (int)KnxSmSignalSpec.HeatStorageModeControl:
                    return "1-Set heat storage mode";
                case (int)KnxSmSignalSpec.HeatStorageModeStatus:
                    return "1-Heat storage mode active, 0-Heat storage mode not active";
                // Value 2 means Mid for this pair. The ventilation fan pair further down uses the
                // same 2 for High.
                case (int)KnxSmSignalSpec.FanSpeedEnumStd:
                    return "1-Low, 2-Mid, 3-High";
                case (int)KnxSmSignalSpec.FanSpeedEnumControl:
                    return "1-Low, 2-Mid, 3-High";
                case (int)KnxSmSignalSpec.FanSpeedScalingStd:
                    // The status thresholds are ranges, while the control text lists the fixed
                    // values that get written: 33%, 67% and 100%.
                    return "Thresholds (0..49%, 50..82%, 83..100%)";
                // Each written value falls inside one status range: 33% in 0..49%, 67% in 50..82%
                // and 100% in 83..100%. A value just written therefore reads back as the same
                // speed.
                case (int)KnxSmSignalSpec.FanSpeedScalingControl:
                    return "Thresholds (33%, 67%, 100%)";
                case (int)KnxSmSignalSpec.FanSpeedLowControl:
                    return "1-Set fan speed low";
                case (int)KnxSmSignalSpec.FanSpeedLowStatus:
                    return "1-Speed low active, 0-Speed low not active";
                case (int)KnxSmSignalSpec.FanSpeedMidControl:
                    return "1-Set fan speed mid";
                case (int)KnxSmSignalSpec.FanSpeedMidStatus:
                    return "1-Speed mid active, 0-Speed mid not active";
                case (int)KnxSmSignalSpec.FanSpeedHighControl:
                    return "1-Set fan speed high";
                case (int)KnxSmSignalSpec.FanSpeedHighStatus:
                    return "1-Speed high active, 0-Speed high not active";
                case (int)KnxSmSignalSpec.FanSpeedAutoStd:
                    return "0-Manual; 1-Auto";
                case (int)KnxSmSignalSpec.FanSpeedAutoControl:
                    return "0-Manual; 1-Auto";
                case (int)KnxSmSignalSpec.VaneSwingStd:
                    return "0-Swing Off, 1-Swing On ";
                case (int)KnxSmSignalSpec.VaneSwingControl:
                    return "0-Swing Off, 1-Swing On ";
                // Both setpoint members share one return by falling through, and GetSignalName
                // gives them the same name too, apart from the isStatus prefix.
                case (int)KnxSmSignalSpec.TemperatureSetpointControl:
                case (int)KnxSmSignalSpec.TemperatureSetpointStd:
                    // The setpoint ranges match the general MultiTemperatureSetpoint text, apart
                    // from spacing.
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool:18..30 ºC; Heat:16..30 ºC" : "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                case (int)KnxSmSignalSpec.TemperatureAmbReading:
                    // Example: -41 ºC is -41 × 9/5 + 32 = -41,8 ºF, and 100 ºC is 212 ºF.
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "-41..100 ºC" : "-41,8..212 ºF";
                case (int)KnxSmSignalSpec.FanSpeedReading:
                    // FanSpeedReading gets a temperature unit here and is named "KNX ambient
                    // Temperature" in GetSignalName; keep the two in step.
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                // Discharge setpoints have their own range for each unit kind. For the IU cooling
                // range, 8 × 9/5 + 32 = 46,4 ºF and 18 × 9/5 + 32 = 64,4 ºF.
                case (int)KnxSmSignalSpec.DischSetpointCoolIU:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..18 ºC" : "46,4..64,4 ºF";
                case (int)KnxSmSignalSpec.DischSetpointCoolIUStatus:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..18 ºC" : "46,4..64,4 ºF";
                // AHU cooling allows a higher top than IU cooling: 25 ºC, and 25 × 9/5 + 32 = 77
                // ºF.
                case (int)KnxSmSignalSpec.DischSetpointCoolAHU:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..25 ºC" : "46,4..77 ºF";
                case (int)KnxSmSignalSpec.DischSetpointCoolAHUStatus:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "8..25 ºC" : "46,4..77 ºF";
                // For IU heating, 30 ºC is 86 ºF and 43 × 9/5 + 32 = 109,4 ºF.
                case (int)KnxSmSignalSpec.DischSetpointHeatIU:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..43 ºC" : "86..109,4 ºF";
                case (int)KnxSmSignalSpec.DischSetpointHeatIUStatus:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..43 ºC" : "86..109,4 ºF";
                // The AHU heating floor of 18 ºC (64,4 ºF) is lower than the 30 ºC floor for the
                // indoor unit, while both share the 43 ºC top.
                case (int)KnxSmSignalSpec.DischSetpointHeatAHU:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "18..43 ºC" : "64,4..109,4 ºF";
                case (int)KnxSmSignalSpec.DischSetpointHeatAHUStatus:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "18..43 ºC" : "64,4..109,4 ºF";
                // Reading signals give only the unit symbol, with no range.
                case (int)KnxSmSignalSpec.DischCurrentTemperature:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                // The text presents the value as the code itself: 0 for no error, otherwise a
                // number from 100 to 999.
                case (int)KnxSmSignalSpec.UnitErrorCode:
                    return "0-No Error, X-Error (100..999)";
                case (int)KnxSmSignalSpec.SlaveChillerErrorCode:
                    return "0-No error, X-Error (100 to 999)";
                case (int)KnxSmSignalSpec.SlaveChillerInError:
                    // A bit field: bit X set means slave unit X is in error, covering bits b15
                    // down to b0.
                    return "bX: 1-Error in Unit X (b15..b0)";
                case (int)KnxSmSignalSpec.FilterSign:
                    return "0-Normal, 1-Alarm";
                // FilterReset lists 1 as the value that resets and 0 as no reset.
                case (int)KnxSmSignalSpec.FilterReset:
                    return "0-No reset, 1-Reset";
                case (int)KnxSmSignalSpec.CommunicationStatus:
                    // A bit field with four independent status bits, b0 to b3.
                    return "b0-Exist, b1-Ready, b2-Data updated, b3-Type OK";
                // The write and read members share this text, and in both 1 means remote control
                // is disabled.
                case (int)KnxSmSignalSpec.RemoteControlDisablementWrite:
                    return "0-No disabled, 1-Disabled";
                case (int)KnxSmSignalSpec.RemoteControlDisablementRead:
                    return "0-No disabled, 1-Disabled";
                case (int)KnxSmSignalSpec.BuzzerSound:
                    // The polarity here is reversed compared with the other on/off signals: 0
                    // means the buzzer is on.
                    return "0-Buzzer On, 1-Buzzer Off";
                case (int)KnxSmSignalSpec.UnitType:
                    // The codes are not contiguous; 13 stands for an undefined type.
                    return "1-IU, 2-HE, 3-HT, 4-AHU, 5-ERV, 6-ERV+, 7-EHS, 8-CHILLER, 13:Not Defined";
                // HotWaterOnOff and HotWaterModeONDestinations share the plain on/off text, and
                // GetSignalName names both "HotWater On/Off".
                case (int)KnxSmSignalSpec.HotWaterOnOff:
                    return "0-Off, 1-On";
                case (int)KnxSmSignalSpec.HotWaterModeONDestinations:
                    return "0-Off, 1-On";
                // The HE/HT hot-water modes run from 0 to 2. The EHS members below add 3 for
                // Force.
                case (int)KnxSmSignalSpec.HotWaterMode:
                    return "0-Eco; 1-Standby; 2-Power";
                case (int)KnxSmSignalSpec.HotWaterModeON:
                    return "0-Eco; 1-Standby; 2-Power";
                case (int)KnxSmSignalSpec.HotWaterModeDestinations:
                    return "0-Eco; 1-Standby; 2-Power; 3-Force";
                case (int)KnxSmSignalSpec.HotWaterModeONDestinationsExtended:
                    return "0-Eco; 1-Standby; 2-Power; 3-Force";
                // The hot-water single-mode pairs follow the same rule as the air-conditioning
                // ones: Control lists only 1, and Status lists 1 and 0.
                case (int)KnxSmSignalSpec.HotWaterEcoModeControl:
                    return "1-Set eco mode";
                case (int)KnxSmSignalSpec.HotWaterEcoModeStatus:
                    return "1-Eco mode active, 0-Eco mode not active";
                case (int)KnxSmSignalSpec.HotWaterStandbyModeControl:
                    return "1-Set standby mode";
                case (int)KnxSmSignalSpec.HotWaterStandbyModeStatus:
                    return "1-Standby mode active, 0-Standby mode not active";
                case (int)KnxSmSignalSpec.HotWaterPowerModeControl:
                    return "1-Set power mode";
                case (int)KnxSmSignalSpec.HotWaterPowerModeStatus:
                    return "1-Power mode active, 0-Power mode not active";
                case (int)KnxSmSignalSpec.HotWaterForceModeControl:
                    return "1-Set force mode";
                case (int)KnxSmSignalSpec.HotWaterForceModeStatus:
                    return "1-Force mode active, 0-Force mode not active";
                case (int)KnxSmSignalSpec.HotWaterTempSetpointControlHE:
                    // The range depends on the unit kind in the member name (HE, HT or EHS). For
                    // example, HE is 30..75 ºC, which is 86..167 ºF.
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..75 ºC" : "86..167 ºF";
                case (int)KnxSmSignalSpec.HotWaterTempSetpointStatusHE:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..75 ºC" : "86..167 ºF";
                // For the HT range, 35 × 9/5 + 32 = 95 ºF and 75 ºC is 167 ºF.
                case (int)KnxSmSignalSpec.HotWaterTempSetpointControlHT:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "35..75 ºC" : "95..167 ºF";
                case (int)KnxSmSignalSpec.HotWaterTempSetpointControlStatusHT:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "35..75 ºC" : "95..167 ºF";
                // The EHS range tops out at 70 ºC, and 70 × 9/5 + 32 = 158 ºF.
                case (int)KnxSmSignalSpec.HotWaterTempSetpointControlEHS:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..70 ºC" : "86..158 ºF";
                case (int)KnxSmSignalSpec.HotWaterTempSetpointControlStatusEHS:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "30..70 ºC" : "86..158 ºF";
                // The three hot-water readings give only the unit symbol, with no range.
                case (int)KnxSmSignalSpec.HotWaterCurrentTemperatureReadingHW:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                case (int)KnxSmSignalSpec.HotWaterInletTemperatureReadingHW:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureReadingHW:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                // Outlet setpoints for HE list separate cool and heat ranges. For example, 5 ºC is
                // 41 ºF and 50 × 9/5 + 32 = 122 ºF.
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlHE:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool (5..25 ºC) Heat(15..50 ºC)" : "Cool (41..77 ºF) Heat(59..122 ºF)";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusHE:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool (5..25 ºC) Heat(15..50 ºC)" : "Cool (41..77 ºF) Heat(59..122 ºF)";
                // HT has a single range with no cool side: 25..80 ºC, and 80 × 9/5 + 32 = 176 ºF.
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlHT:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "25..80 ºC" : "77..176 ºF";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusHT:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "25..80 ºC" : "77..176 ºF";
                // EHS heating reaches 55 ºC (55 × 9/5 + 32 = 131 ºF), five degrees higher than the
                // 50 ºC heating top for HE.
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlEHS:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool(5..25 ºC) Heat(15..55 ºC)" : "Cool(41..77 ºF) Heat(59..131 ºF)";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusEHS:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "Cool(5..25 ºC) Heat(15..55 ºC)" : "Cool(41..77 ºF) Heat(59..131 ºF)";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlChiller:
                    // The chiller range switches with the mode: -10 ºC (14 ºF) to 25 ºC (77 ºF)
                    // for cooling, and 25 ºC to 55 ºC (131 ºF) for heating.
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)" : "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)";
                case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusChiller:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)" : "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)";
                case (int)KnxSmSignalSpec.HotWaterWaterOutAverageTempReading:
                    return mExternal.TemperatureMode == SMTemperatureMode.CELSIUS ? "ºC" : "ºF";
                // Ventilation signals mirror the air-conditioning pairs but have their own value
                // lists. Their on/off text is the same 0/1 text.
                case (int)KnxSmSignalSpec.VentOnOff:
                    return "0-Off, 1-On";
                case (int)KnxSmSignalSpec.VentOnOffControl:
                    return "0-Off, 1-On";
                // Ventilation modes start at 1, and no 0 value is listed.
                case (int)KnxSmSignalSpec.VentOperationModeControlStd:
                    return "1-Bypass, 2-HeatEx, 3-Sleep, 4-Auto";
                case (int)KnxSmSignalSpec.VentOperationModeControl:
                    return "1-Bypass, 2-HeatEx, 3-Sleep, 4-Auto";
                case (int)KnxSmSignalSpec.VentBypassModeControl:
                    return "1-Set Vent. Bypass mode";
                case (int)KnxSmSignalSpec.VentBypassModeStatus:
                    return "1-Vent. Bypass mode active, 0-Vent. Bypass mode not active";
                case (int)KnxSmSignalSpec.VentHeatExModeControl:
                    return "1-Set Vent. HeatEx mode";
                case (int)KnxSmSignalSpec.VentHeatExModeStatus:
                    return "1-Vent. HeatEx mode active, 0-Vent. HeatEx mode not active";
                case (int)KnxSmSignalSpec.VentSleepModeControl:
                    return "1-Set Vent. Sleep mode";
                case (int)KnxSmSignalSpec.VentSleepModeStatus:
                    return "1-Vent. Sleep mode active, 0-Vent. Sleep mode not active";
                case (int)KnxSmSignalSpec.VentAutoModeControl:
                    return "1-Set Vent. Auto mode";
                case (int)KnxSmSignalSpec.VentAutoModeStatus:
                    return "1-Vent. Auto mode active, 0-Vent. Auto mode not active";
                // Ventilation speeds are 1-Low, 2-High and 3-Turbo, so value 3 means Turbo here
                // but High for the FanSpeedEnum pair.
                case (int)KnxSmSignalSpec.VentFanSpeedStd:
                    return "1-Low, 2-High, 3-Turbo";
                case (int)KnxSmSignalSpec.VentFanSpeedControl:
                    return "1-Low, 2-High, 3-Turbo";
                // Both ventilation scaling texts match the fan-speed scaling texts exactly, with
                // the same ranges and written percentages.
                case (int)KnxSmSignalSpec.VentFanSpeedScalingStd:
                    return "Thresholds (0..49%, 50..82%, 83..100%)";
                case (int)KnxSmSignalSpec.VentFanSpeedScalingControl:
                    return "Thresholds (33%, 67%, 100%)";
                case (int)KnxSmSignalSpec.VentFanSpeedLowControl:
                    return "1-Set Vent. Fan speed low";
                case (int)KnxSmSignalSpec.VentFanSpeedLowStatus:
                    return "1-Vent. Fan speed low active, 0-Vent. Fan speed low not active";
                case (int)KnxSmSignalSpec.VentFanSpeedHighControl:
                    return "1-Set Vent. Fan speed high";
                case (int)KnxSmSignalSpec.VentFanSpeedHighStatus:
                    return "1-Vent. Fan speed high active, 0-Vent. Fan speed high not active";
                case (int)KnxSmSignalSpec.VentFanSpeedTurboControl:
                    return "1-Set Vent. Fan speed turbo";
                case (int)KnxSmSignalSpec.VentFanSpeedTurboStatus:
                    return "1-Vent. Fan speed turbo active, 0-Vent. Fan speed turbo not active";
                // The WindFree and Air clean toggles use one 0/1 text for both control and status.
                case (int)KnxSmSignalSpec.WindFreeControl:
                    return "0-Off,1-On";
                case (int)KnxSmSignalSpec.WindFreeStatus:
                    return "0-Off,1-On";
                case (int)KnxSmSignalSpec.AircleanControl:
                    return "0-Off,1-On";
                case (int)KnxSmSignalSpec.AircleanStatus:
                    return "0-Off,1-On";
                // There are four air-flow positions, 0 to 3, and 3 is swing rather than a fixed
                // direction. Both members share the text.
                case (int)KnxSmSignalSpec.VaneDirection:
                    return "0-Spot,1-Mid,2-Wide,3-Swing";
                case (int)KnxSmSignalSpec.SwingDirectionStatus:
                    return "0-Spot,1-Mid,2-Wide,3-Swing";
                case (int)KnxSmSignalSpec.ConsumptionYesterday:
                case (int)KnxSmSignalSpec.ConsumptionToday:
                case (int)KnxSmSignalSpec.ConsumptionTotal:
                case (int)KnxSmSignalSpec.ConsumptionYesterdayHeat:
                case (int)KnxSmSignalSpec.ConsumptionTodayHeat:
                case (int)KnxSmSignalSpec.ConsumptionTotalHeat:
                case (int)KnxSmSignalSpec.ConsumptionYesterdayCool:
                case (int)KnxSmSignalSpec.ConsumptionTodayCool:
                case (int)KnxSmSignalSpec.ConsumptionTotalCool:
                    // All nine consumption signals share one unit label, taken from the meter
                    // setting: kWh when the meter is set to KWH, Wh for anything else.
                    return mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? "kWh" : "Wh";
                // Any KnxSmSignalSpec member without a case, including OULinkStatus when it
                // reaches this switch, returns "".
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds the display name. Unlike GetAllowedValues, the indoor-unit check comes first
        /// here: any iuIndex other than -1 is treated as an indoor unit, whatever ouIndex is.
        /// Unknown indexes give "".
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, bool isStatus)
        {
            // Any TemperatureMode other than CELSIUS yields ºF, the same test GetAllowedValues
            // uses, so a name's unit and its allowed-values unit always agree.
            string sTemperatureReading;
            {
                // Only names that carry a temperature include the unit; the choice follows the
                // project's TemperatureMode.
                if (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS)
                {
                    sTemperatureReading = "ºC";
                }
                else
                {
                    sTemperatureReading = "ºF";
                }
            }

            // Example: iuIndex 0 with ouIndex 1 and OnOff is named "Control_On/Off" or
            // "Status_On/Off" here, but GetAllowedValues gives the same arguments the outdoor text
            // "0-No error, 1-Error".
            if (iuIndex != -1) //UI
            {
                string sControlStatus;
                {
                    // The prefix comes from isStatus, not from the enum member. For example,
                    // AutoModeStatus created with isStatus false is named "Control_Auto mode".
                    // With Celsius and isStatus true, TemperatureSetpointStd becomes
                    // "Status_Temperature Setpoint (ºC)".
                    if (isStatus)
                    {
                        sControlStatus = "Status_";
                    }
                    else
                    {
                        sControlStatus = "Control_";
                    }
                }
                // Indoor names do not contain the unit index, so every indoor unit's object for
                // the same signal and isStatus gets the same name. Only the outdoor branch puts an
                // index into the name.
                switch (signalSpecIndex)
                {
                    // Example: OnOff with isStatus true gives "Status_On/Off", and OnOffControl
                    // with isStatus false gives "Control_On/Off".
                    case (int)KnxSmSignalSpec.OnOff:
                        return sControlStatus + "On/Off";
                    case (int)KnxSmSignalSpec.OnOffControl:
                        return sControlStatus + "On/Off";
                    // All six operation-mode members (standard, 5-state and new-priority) share
                    // one name. Only their allowed-values lists tell them apart.
                    case (int)KnxSmSignalSpec.OperationModeEnumStd:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.OperationModeEnumControl:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.OperationModeEnumStd5state:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.OperationModeEnumControl5State:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.OperationModeEnumStdNewPriority:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.OperationModeEnumControlNewPriority:
                        return sControlStatus + "Operation mode";
                    case (int)KnxSmSignalSpec.ModeCoolHeat:
                        return sControlStatus + "Mode Cool/Heat";
                    case (int)KnxSmSignalSpec.ModeCoolHeatBasic:
                        return sControlStatus + "Mode Cool/Heat";
                    // The ampersand is part of the name, so ModeHeatOn with isStatus true gives
                    // "Status_Heat mode&ON".
                    case (int)KnxSmSignalSpec.ModeHeatOn:
                        return sControlStatus + "Heat mode&ON";
                    case (int)KnxSmSignalSpec.ModeCoolOn:
                        return sControlStatus + "Cool mode&ON";
                    case (int)KnxSmSignalSpec.AutoModeControl:
                        return sControlStatus + "Auto mode";
                    case (int)KnxSmSignalSpec.AutoModeStatus:
                        return sControlStatus + "Auto mode";
                    case (int)KnxSmSignalSpec.HeatModeControl:
                        return sControlStatus + "Heat mode";
                    case (int)KnxSmSignalSpec.HeatModeStatus:
                        return sControlStatus + "Heat mode";
                    case (int)KnxSmSignalSpec.CoolModeControl:
                        return sControlStatus + "Cool mode";
                    case (int)KnxSmSignalSpec.CoolModeStatus:
                        return sControlStatus + "Cool mode";
                    case (int)KnxSmSignalSpec.FanModeControl:
                        return sControlStatus + "Fan mode";
                    case (int)KnxSmSignalSpec.FanModeStatus:
                        return sControlStatus + "Fan mode";
                    case (int)KnxSmSignalSpec.DryModeControl:
                        return sControlStatus + "Dry mode";
                    case (int)KnxSmSignalSpec.DryModeStatus:
                        return sControlStatus + "Dry mode";
                    case (int)KnxSmSignalSpec.CoolStorageModeControl:
                        return sControlStatus + "Cool storage mode";
                    case (int)KnxSmSignalSpec.CoolStorageModeStatus:
                        return sControlStatus + "Cool storage mode";
                    case (int)KnxSmSignalSpec.HeatStorageModeControl:
                        return sControlStatus + "Heat storage mode";
                    case (int)KnxSmSignalSpec.HeatStorageModeStatus:
                        return sControlStatus + "Heat storage mode";
                    case (int)KnxSmSignalSpec.FanSpeedEnumStd:
                        return sControlStatus + "Fan speed enumerated";
                    case (int)KnxSmSignalSpec.FanSpeedEnumControl:
                        return sControlStatus + "Fan speed enumerated";
                    case (int)KnxSmSignalSpec.FanSpeedScalingStd:
                        return sControlStatus + "Fan speed scaling";
                    case (int)KnxSmSignalSpec.FanSpeedScalingControl:
                        return sControlStatus + "Fan speed scaling";
                    case (int)KnxSmSignalSpec.FanSpeedLowControl:
                        return sControlStatus + "Fan speed low";
                    case (int)KnxSmSignalSpec.FanSpeedLowStatus:
                        return sControlStatus + "Fan speed low";
                    case (int)KnxSmSignalSpec.FanSpeedMidControl:
                        return sControlStatus + "Fan speed mid";
                    case (int)KnxSmSignalSpec.FanSpeedMidStatus:
                        return sControlStatus + "Fan speed mid";
                    case (int)KnxSmSignalSpec.FanSpeedHighControl:
                        return sControlStatus + "Fan speed high";
                    case (int)KnxSmSignalSpec.FanSpeedHighStatus:
                        return sControlStatus + "Fan speed high";
                    case (int)KnxSmSignalSpec.FanSpeedAutoStd:
                        return sControlStatus + "Fan speed Man/Auto";
                    case (int)KnxSmSignalSpec.FanSpeedAutoControl:
                        return sControlStatus + "Fan speed Man/Auto";
                    case (int)KnxSmSignalSpec.VaneSwingStd:
                        return sControlStatus + "Vane position swing";
                    case (int)KnxSmSignalSpec.VaneSwingControl:
                        return sControlStatus + "Vane position swing";
                    // Example: Fahrenheit with isStatus false gives "Control_Temperature Setpoint
                    // (ºF)".
                    case (int)KnxSmSignalSpec.TemperatureSetpointControl:
                        return sControlStatus + "Temperature Setpoint (" + sTemperatureReading + ")";
                    case (int)KnxSmSignalSpec.TemperatureSetpointStd:
                        return sControlStatus + "Temperature Setpoint (" + sTemperatureReading + ")";
                    case (int)KnxSmSignalSpec.TemperatureAmbReading:
                        return sControlStatus + "AC Ambient Temperature (" + sTemperatureReading + ")";
                    case (int)KnxSmSignalSpec.FanSpeedReading:
                        return sControlStatus + "KNX ambient Temperature (" + sTemperatureReading + ")";
                    // Discharge setpoint names carry no temperature unit, although their
                    // allowed-values texts do.
                    case (int)KnxSmSignalSpec.DischSetpointCoolIU:
                        return sControlStatus + "Disch.Setpoint Cool IU";
                    case (int)KnxSmSignalSpec.DischSetpointCoolIUStatus:
                        return sControlStatus + "Disch.Setpoint Cool IU";
                    case (int)KnxSmSignalSpec.DischSetpointCoolAHU:
                        return sControlStatus + "Disch.Setpoint Cool AHU";
                    case (int)KnxSmSignalSpec.DischSetpointCoolAHUStatus:
                        return sControlStatus + "Disch.Setpoint Cool AHU";
                    case (int)KnxSmSignalSpec.DischSetpointHeatIU:
                        return sControlStatus + "Disch.Setpoint Heat IU";
                    case (int)KnxSmSignalSpec.DischSetpointHeatIUStatus:
                        return sControlStatus + "Disch.Setpoint Heat IU";
                    case (int)KnxSmSignalSpec.DischSetpointHeatAHU:
                        return sControlStatus + "Disch.Setpoint Heat AHU";
                    case (int)KnxSmSignalSpec.DischSetpointHeatAHUStatus:
                        return sControlStatus + "Disch.Setpoint Heat AHU";
                    case (int)KnxSmSignalSpec.DischCurrentTemperature:
                        return sControlStatus + "Disch. Current Temp. ";
                    case (int)KnxSmSignalSpec.UnitErrorCode:
                        return sControlStatus + "Unit error code";
                    case (int)KnxSmSignalSpec.SlaveChillerErrorCode:
                        return sControlStatus + "Error slave chiller unit";
                    case (int)KnxSmSignalSpec.SlaveChillerInError:
                        return sControlStatus + "Slave chiller in error";
                    case (int)KnxSmSignalSpec.FilterSign:
                        return sControlStatus + "FilterSign";
                    case (int)KnxSmSignalSpec.FilterReset:
                        return sControlStatus + "FilterReset";
                    case (int)KnxSmSignalSpec.CommunicationStatus:
                        return sControlStatus + "Communication status";
                    case (int)KnxSmSignalSpec.RemoteControlDisablementWrite:
                        return sControlStatus + "Remote control disablement";
                    case (int)KnxSmSignalSpec.RemoteControlDisablementRead:
                        return sControlStatus + "Remote control disablement";
                    case (int)KnxSmSignalSpec.BuzzerSound:
                        return sControlStatus + "Buzzer Sound";
                    case (int)KnxSmSignalSpec.UnitType:
                        return sControlStatus + "Unit type";
                    // Both on/off hot-water members share "HotWater On/Off". The mode members are
                    // split only by unit kind: HE/HT in one name and EHS in the other.
                    case (int)KnxSmSignalSpec.HotWaterOnOff:
                        return sControlStatus + "HotWater On/Off";
                    case (int)KnxSmSignalSpec.HotWaterModeONDestinations:
                        return sControlStatus + "HotWater On/Off";
                    case (int)KnxSmSignalSpec.HotWaterMode:
                        return sControlStatus + "HotWater Mode HE/HT";
                    case (int)KnxSmSignalSpec.HotWaterModeON:
                        return sControlStatus + "HotWater Mode HE/HT";
                    case (int)KnxSmSignalSpec.HotWaterModeDestinations:
                        return sControlStatus + "HotWater Mode EHS";
                    case (int)KnxSmSignalSpec.HotWaterModeONDestinationsExtended:
                        return sControlStatus + "HotWater Mode EHS";
                    case (int)KnxSmSignalSpec.HotWaterEcoModeControl:
                        return sControlStatus + "HotWater Eco Mode";
                    case (int)KnxSmSignalSpec.HotWaterEcoModeStatus:
                        return sControlStatus + "HotWater Eco Mode";
                    case (int)KnxSmSignalSpec.HotWaterStandbyModeControl:
                        return sControlStatus + "HotWater Standby Mode";
                    case (int)KnxSmSignalSpec.HotWaterStandbyModeStatus:
                        return sControlStatus + "HotWater Standby Mode";
                    case (int)KnxSmSignalSpec.HotWaterPowerModeControl:
                        return sControlStatus + "HotWater Power Mode";
                    case (int)KnxSmSignalSpec.HotWaterPowerModeStatus:
                        return sControlStatus + "HotWater Power Mode";
                    case (int)KnxSmSignalSpec.HotWaterForceModeControl:
                        return sControlStatus + "HotWater Force Mode";
                    case (int)KnxSmSignalSpec.HotWaterForceModeStatus:
                        return sControlStatus + "HotWater Force Mode";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointControlHE:
                        return sControlStatus + "HotWater Setpoint HE";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointStatusHE:
                        return sControlStatus + "HotWater Setpoint HE";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointControlHT:
                        return sControlStatus + "HotWater Setpoint HT";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointControlStatusHT:
                        return sControlStatus + "HotWater Setpoint HT";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointControlEHS:
                        return sControlStatus + "HotWater Setpoint EHS";
                    case (int)KnxSmSignalSpec.HotWaterTempSetpointControlStatusEHS:
                        return sControlStatus + "HotWater Setpoint EHS";
                    case (int)KnxSmSignalSpec.HotWaterCurrentTemperatureReadingHW:
                        return sControlStatus + "HotWater Current Temperature";
                    case (int)KnxSmSignalSpec.HotWaterInletTemperatureReadingHW:
                        return sControlStatus + "WaterIn Temperature";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureReadingHW:
                        return sControlStatus + "WaterOut Temperature";
                    // WaterOut setpoint names give the unit kind (HE, HT, EHS or CHILLER) but no
                    // temperature unit, which appears only in the allowed values.
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlHE:
                        return sControlStatus + "WaterOut Setpoint HE";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusHE:
                        return sControlStatus + "WaterOut Setpoint HE";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlHT:
                        return sControlStatus + "WaterOut Setpoint HT";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusHT:
                        return sControlStatus + "WaterOut Setpoint HT";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlEHS:
                        return sControlStatus + "WaterOut Setpoint EHS";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusEHS:
                        return sControlStatus + "WaterOut Setpoint EHS";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointControlChiller:
                        return sControlStatus + "WaterOut Setpoint CHILLER";
                    case (int)KnxSmSignalSpec.HotWaterOutletTemperatureSetpointStatusChiller:
                        return sControlStatus + "WaterOut Setpoint CHILLER";
                    case (int)KnxSmSignalSpec.HotWaterWaterOutAverageTempReading:
                        return sControlStatus + "Water Out Average Temp.";
                    // Every ventilation name starts with "Vent.", which keeps it apart from the
                    // air-conditioning name with the same wording.
                    case (int)KnxSmSignalSpec.VentOnOff:
                        return sControlStatus + "Vent. On/Off";
                    case (int)KnxSmSignalSpec.VentOnOffControl:
                        return sControlStatus + "Vent. On/Off";
                    case (int)KnxSmSignalSpec.VentOperationModeControlStd:
                        return sControlStatus + "Vent. Operation mode";
                    case (int)KnxSmSignalSpec.VentOperationModeControl:
                        return sControlStatus + "Vent. Operation mode";
                    case (int)KnxSmSignalSpec.VentBypassModeControl:
                        return sControlStatus + "Vent. Bypass mode";
                    case (int)KnxSmSignalSpec.VentBypassModeStatus:
                        return sControlStatus + "Vent. Bypass mode";
                    case (int)KnxSmSignalSpec.VentHeatExModeControl:
                        return sControlStatus + "Vent. HeatEx mode";
                    case (int)KnxSmSignalSpec.VentHeatExModeStatus:
                        return sControlStatus + "Vent. HeatEx mode";
                    case (int)KnxSmSignalSpec.VentSleepModeControl:
                        return sControlStatus + "Vent. Sleep mode";
                    case (int)KnxSmSignalSpec.VentSleepModeStatus:
                        return sControlStatus + "Vent. Sleep mode";
                    case (int)KnxSmSignalSpec.VentAutoModeControl:
                        return sControlStatus + "Vent. Auto mode";
                    case (int)KnxSmSignalSpec.VentAutoModeStatus:
                        return sControlStatus + "Vent. Auto mode";
                    case (int)KnxSmSignalSpec.VentFanSpeedStd:
                        return sControlStatus + "Vent. Fan speed enumerated";
                    case (int)KnxSmSignalSpec.VentFanSpeedControl:
                        return sControlStatus + "Vent. Fan speed enumerated";
                    case (int)KnxSmSignalSpec.VentFanSpeedScalingStd:
                        return sControlStatus + "Vent. Fan speed scaling";
                    case (int)KnxSmSignalSpec.VentFanSpeedScalingControl:
                        return sControlStatus + "Vent. Fan speed scaling";
                    case (int)KnxSmSignalSpec.VentFanSpeedLowControl:
                        return sControlStatus + "Vent. fan speed low";
                    case (int)KnxSmSignalSpec.VentFanSpeedLowStatus:
                        return sControlStatus + "Vent. fan speed low";
                    case (int)KnxSmSignalSpec.VentFanSpeedHighControl:
                        return sControlStatus + "Vent. fan speed high";
                    case (int)KnxSmSignalSpec.VentFanSpeedHighStatus:
                        return sControlStatus + "Vent. fan speed high";
                    case (int)KnxSmSignalSpec.VentFanSpeedTurboControl:
                        return sControlStatus + "Vent. fan speed turbo";
                    case (int)KnxSmSignalSpec.VentFanSpeedTurboStatus:
                        return sControlStatus + "Vent. fan speed turbo";
                    case (int)KnxSmSignalSpec.WindFreeControl:
                        return sControlStatus + "WindFree";
                    case (int)KnxSmSignalSpec.WindFreeStatus:
                        return sControlStatus + "WindFree";
                    case (int)KnxSmSignalSpec.AircleanControl:
                        return sControlStatus + "Air clean";
                    case (int)KnxSmSignalSpec.AircleanStatus:
                        return sControlStatus + "Air clean";
                    // VaneDirection and SwingDirectionStatus share the air-flow direction name,
                    // just as they share one value list.
                    case (int)KnxSmSignalSpec.VaneDirection:
                        return sControlStatus + "360 CST air flow direction";
                    case (int)KnxSmSignalSpec.SwingDirectionStatus:
                        return sControlStatus + "360 CST air flow direction";
                    // Consumption names carry no energy unit. kWh or Wh is given only by
                    // GetAllowedValues, from the meter setting.
                    case (int)KnxSmSignalSpec.ConsumptionYesterday:
                        return sControlStatus + "Consumption Yesterday";
                    case (int)KnxSmSignalSpec.ConsumptionToday:
                        return sControlStatus + "Consumption Today";
                    case (int)KnxSmSignalSpec.ConsumptionTotal:
                        return sControlStatus + "Consumption Total";
                    case (int)KnxSmSignalSpec.ConsumptionYesterdayHeat:
                        return sControlStatus + "Consumption Yesterday Heat";
                    case (int)KnxSmSignalSpec.ConsumptionTodayHeat:
                        return sControlStatus + "Consumption Today Heat";
                    case (int)KnxSmSignalSpec.ConsumptionTotalHeat:
                        return sControlStatus + "Consumption Total Heat";
                    case (int)KnxSmSignalSpec.ConsumptionYesterdayCool:
                        return sControlStatus + "Consumption Yesterday Cool";
                    case (int)KnxSmSignalSpec.ConsumptionTodayCool:
                        return sControlStatus + "Consumption Today Cool";
                    case (int)KnxSmSignalSpec.ConsumptionTotalCool:
                        return sControlStatus + "Consumption Total Cool";
                    // An unknown indoor index returns "" here, so it never reaches the outdoor or
                    // general code below.
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1) //OU
            {
                // Only OULinkStatus gets a name; any other outdoor-unit signal gets "". For
                // example, ouIndex 2 gives "Status_OU2_Communication Error OU".
                if (signalSpecIndex == (int)KnxSmSignalSpec.OULinkStatus)
                {
                    // ouIndex is added as a raw integer, so the number in the name is the index
                    // exactly as the caller passed it.
                    return "Status_OU" + ouIndex + "_Communication Error OU";
                }
                else
                {
                    return "";
                }
            }
            //GENERAL
            switch (signalSpecIndex)
            {
                // General names carry no Control_/Status_ prefix, except the addressing error,
                // which has "Status_" written into its text.
                case (int)KnxSmGeneralSignal.OUAddressingError:
                    return "Status_OU Addressing Error";
                case (int)KnxSmGeneralSignal.MultiOnOff:
                    return "On/Off (all units)";
                // All three operation-mode variants share one name; their value lists differ in
                // GetAllowedValues.
                case (int)KnxSmGeneralSignal.MultiOperationMode:
                    return "Operating Mode (all units)";
                case (int)KnxSmGeneralSignal.MultiOperationMode2:
                    return "Operating Mode (all units)";
                case (int)KnxSmGeneralSignal.ModeWithNewPriority:
                    return "Operating Mode (all units)";
                case (int)KnxSmGeneralSignal.MultiFanSpeed:
                    return "Fan Speed (all units)";
                case (int)KnxSmGeneralSignal.FanSpeedAuto:
                    return "Fan Speed AUTO (all units)";
                case (int)KnxSmGeneralSignal.VaneSwing:
                    return "Vane position swing (all units)";
                case (int)KnxSmGeneralSignal.MultiTemperatureSetpoint:
                    // Example: Celsius gives "Temperature Setpoint (ºC) (all units)". The unit
                    // comes before the "(all units)" suffix.
                    return "Temperature Setpoint (" + sTemperatureReading + ") (all units)";
                case (int)KnxSmGeneralSignal.MultiVentOnOff:
                    return "Vent. On/Off (all units)";
                case (int)KnxSmGeneralSignal.MultiHotWaterOnOff:
                    return "Hot Water On/Off (all units)";
                default:
                    // break leaves the switch, so unknown general indexes end at the shared return
                    // of "" below.
                    break;
            }
            // This return is reached only for a general index with no case. The indoor and outdoor
            // branches have already returned.
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion()) //update
            {
                return true;
            }
            return false;
        }

        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are set up before the units are built, because CreateKNXSMObject passes
            // a conversionID into each KNX object.
            InitializeConversions();

            // Take the snapshot before InitializeUnitsConfig rebuilds the collections; taken
            // afterwards, there would be no user settings left to restore. ToList copies the list
            // itself but not the objects in it.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            // The SM snapshot is taken at the same point as the KNX one, because RestoreUserConfig
            // reads both with the same index and needs them to describe the same state.
            List<SMObject> _userSMObjects = mExternal.SmObjects.ToList();

            // After this call the two collections hold default objects. The snapshots are separate
            // lists, so they still hold the previous entries.
            InitializeUnitsConfig();

            // Restore has to run last, once the new objects exist, so that the user's addresses
            // and flags overwrite the defaults.
            RestoreUserConfig(_userKNXObjects, _userSMObjects);
        }

        /// <summary>
        /// Same snapshot, rebuild and restore sequence as RecreateSignals, without resetting
        /// conversions.
        /// </summary>
        private void InitializeAndRestore()
        {
            // The snapshot must come before InitializeUnitsConfig, for the same reason as in
            // RecreateSignals.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            // As in RecreateSignals, both snapshots must come from the same state, because
            // RestoreUserConfig pairs them by index.
            List<SMObject> _userSMObjects = mExternal.SmObjects.ToList();

            InitializeUnitsConfig();

            // Without this step the rebuilt objects keep their defaults, and the user's enabled
            // states, addresses and Ri, U and T values are lost.
            RestoreUserConfig(_userKNXObjects, _userSMObjects);
        }

        /// <summary>
        /// Copies the user's edits from the snapshot onto the freshly built objects. The two
        /// snapshot lists must be the same length and index-aligned, so that _userKNXObjects[i] and
        /// _userSMObjects[i] describe the same signal. A shorter _userSMObjects throws on the
        /// index.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<SMObject> _userSMObjects)
        {
            // The loop runs over the KNX snapshot count. _userSMObjects[i] is read only inside the
            // predicate, once for each new SM object checked, so an empty mExternal.SmObjects
            // gives -1 for every i without indexing the SM snapshot.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // A signal is matched on four fields together: UnitID, OUid, SignalSpecIndex and
                // SignalIndex. FindIndex returns only the first hit, so if two new SM objects
                // share all four fields, only the first one gets the user's settings. A snapshot
                // entry with no match is dropped, and a new object with no match keeps its
                // defaults.
                int matchingIndex = mExternal.SmObjects.FindIndex(x =>
                    x.UnitID == _userSMObjects[i].UnitID &&
                    x.OUid == _userSMObjects[i].OUid &&
                    x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex &&
                    x.SignalIndex == _userSMObjects[i].SignalIndex
                );

                // Two snapshot entries that match the same new object both write to one slot, and
                // the later one wins. For example, if entries 3 and 7 both match position 5, entry
                // 7's values remain. Reading mInternal.KnxObjects[matchingIndex] throws
                // ArgumentOutOfRangeException if the KNX list is shorter than the SM list.
                if (matchingIndex != -1)
                {
                    // The position found in mExternal.SmObjects is used directly as a position in
                    // mInternal.KnxObjects. This relies on the rebuild keeping both lists
                    // index-aligned. The copy starts from the new object, so name, data point,
                    // allowed values, write, read and config come from the rebuild. Only Enabled,
                    // SendingGA, ListeningGAList, Ri, U and T are taken from the user's version.
                    KnxComObject newKNXObj = new KnxComObject(mInternal.KnxObjects[matchingIndex])
                    {
                        Enabled = _userKNXObjects[i].Enabled,
                        SendingGA = _userKNXObjects[i].SendingGA,
                        ListeningGAList = _userKNXObjects[i].ListeningGAList,
                        Ri = _userKNXObjects[i].Ri,
                        U = _userKNXObjects[i].U,
                        T = _userKNXObjects[i].T
                    };

                    // The slot is replaced with a new instance rather than edited in place, so the
                    // snapshot objects are never modified.
                    mInternal.KnxObjects[matchingIndex] = newKNXObj;
                }
            }
        }
    }
}
