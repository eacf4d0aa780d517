/*
 * Supplies the MBS-to-DALI project's signal table with the allowed-values text for each signal,
 * the register each DALI signal takes under the chosen address mode, and which signals start
 * enabled. RecreateSignals takes a copy of both object lists, rebuilds the conversions and the
 * per-port, broadcast and optional binary-input signals, and then hands the copies to
 * RestoreUserConfig. RestoreUserConfig carries each saved enabled flag over to the matching new
 * signal. mInternal.MbsObjects and mExternal.DlObjects are read with the same index for the MBS
 * side and the DALI side of one signal, so the two lists must stay the same length and in the same
 * order. Grid columns are split the same way: internal columns come first, then external ones, and
 * each check goes to the side that owns the column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;

// ReSharper disable InconsistentNaming

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        /// <summary>
        /// Gets the allowed values of the signal specification index given.
        /// Allows the failSignalMode parameter when Signal Idx 1 (Device Error Status)
        /// </summary>
        /// <param name="signalSpecIndex"></param>
        /// <param name="failSignalMode"></param>
        /// <returns></returns>
        private string GetAllowedValues(int signalSpecIndex, DaliFailSignalMode failSignalMode = DaliFailSignalMode.COMM_BALLAST)
        {
            // The lookup is keyed on the signal spec index alone, not on the DALI object type. Low
            // numbers are per-device signals, the 64xx and 68xx blocks repeat level, scene and
            // colour commands, the 69xx block describes input settings, and 25000 and up are
            // colour, energy and diagnostic values. Bitfield texts list their bits from b7 down to
            // b0.
            switch (signalSpecIndex)
            {
                // Only this case reads failSignalMode. With COMM the text offers communication
                // errors alone; the default COMM_BALLAST also counts ballast or lamp failure, so
                // leaving the argument out gives the wider text.
                case 1:
                    return failSignalMode == DaliFailSignalMode.COMM ? "[0-OK, 1-Comm. Error]" : "[0-OK, 1-Comm. Error or Ballast/Lamp Failure]";
                case 4:
                    return "[0-Update Finished, 1-Trigger Update]";
                case 5:
                    return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]"; // DEVICE
                case 6:
                    return "[0 to 100 %]";
                case 7:
                    return "[0-Fluorescent, 1-Emergency, 2 Discharge, 3-Halogen, 4-Incandescent, 5-Digital signal, 6-LED, 7-Switching, 8-Colour Control]";
                case 8:
                    return "[0 to 100 %]";
                case 9:
                    return "[0 to 100 %]";
                case 10:
                    return "[0 to 100 %]";
                case 11:
                    return "[0 to 100 %]";
                case 12:
                    return "[0 to 100 %]";
                case 13:
                    return "[0 to 15]";
                case 14:
                    return "[1 to 15]";
                case 15:
                    return "[0 to 100 %]";
                case 16:
                    return "[0-Off; 1-100 %]";
                case 17:
                    return "[0-Step Down, 1-Step Up, 2-Down, 3-Up, 4-Step Down and OFF, 5-ON and Step Up]";
                case 18:
                    return "[1-Recall Min Level]";
                case 19:
                    return "[1-Recall Max Level]";
                case 20:
                    return "[0 to 15]";
                case 21:
                    return "[0 to 15]";
                case 22:
                    return "[0 to 15]";
                case 24:
                    return "[1 to 15]";
                case 23:
                    return "[0 to 15]";
                case 25:
                    return "[0 to 100 %]";
                case 26:
                    return "[0 to 100 %]";
                case 27:
                    return "[0 to 100 %]";
                case 28:
                    return "[0 to 100 %]";
                case 29:
                    return "[0 to 15]";
                case 30:
                    return "[0 to 15]";
                case 31:
                    return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
                case 35:
                    return "[1 to 254 hours]";
                case 42:
                    return "[b7-FunctFail, b6-DurFail, b5-DurTestDelay, b4-FunctTestDelay, b3-EmLampFail, b2-BattFail, b1-BattDurFail, b0-CircFail]";
                case 43:
                    return "[b7-HardSwOn, b6-HardInhibit, b5-DurTestProg, b4-FunctTestProg, b3-ExtdEmMode, b2-EmMode, b1-NormMode, b0-RestMode]";
                case 44:
                    return "[b7-PhysicSel, b6-Ident, b5-DurTestPend, b4-FunctTestPend, b3-BattFull, b2-DurTestDone, b1-FunctTestDone, b0-InhibitMode]";
                case 45:
                    return "[0 to 100 %]";
                case 46:
                    return "[0 to 16384 hours]";
                case 47:
                    return "[0 to 16384 hours]";
                case 48:
                    return "[0-Disabled, 1 to 255 days]";
                case 49:
                    return "[0-Disabled, 1 to 97 weeks]";
                case 50:
                    return "[0 to 255 days]";
                case 51:
                    return "[0 to 127,5 minutes]";
                case 52:
                    return "[0 to 510 minutes]";
                case 53:
                    return "[0 to 1016 hours]";
                case 54:
                    return "[0 to 100 %]";
                case 55:
                    return "[0 to 100 %]";
                case 56:
                    return "[0 to 100 %]";
                case 57:
                    return "[0 to 510 minutes]";
                case 58:
                    return "[b7-RelightRestSup, b6-PhysicSelSup, b5-HardInSup, b4-AdjsEmLvl, b3-AutoTestCap, b2-SwitchMainCG, b1-MainCG, b0-IntegralEmCG]";
                case 59:
                    return "[0 to 254 hours]";
                case 60:
                    return "[1-Extinguish Lamp]";
                case 61:
                    return "[1-Start Inhibit mode]";
                case 62:
                    return "[1-Cancel Inhibit Mode]";
                case 63:
                    return "[1-Start Function Test]";
                case 64:
                    return "[1-Start Duration Test]";
                case 65:
                    return "[1-Stop Function/Duration Test]";
                case 66:
                    return "[1-Reset Function Flag]";
                case 67:
                    return "[1-Reset Duration Flag]";
                case 68:
                    return "[1-Lamp Emergency Time Reset]";
                case 69:
                    return "[0 to 255 days]";
                case 70:
                    return "[0 to 127,5 minutes]";
                case 71:
                    return "[0-Disabled, 1 to 255 days]";
                case 72:
                    return "[0-Disabled, 1 to 97 weeks]";
                case 73:
                    return "[0 to 100 %]";
                case 80:
                    return "[b7-RefMeasurFail, b6-ThermLightLvl, b5-ThermShut, b4-CurrProtAct, b3-LoadInc, b2-LoadDec, b1-OpenC, b0-ShortC]";
                case 81:
                    return "[b3-dcSuppPoss, b2-acSuppPoss, b1-LEDModInt, b0-LEDPowerSInt]";
                case 82:
                    return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case 83:
                    return "[b3-HighCurrPulMod, b2-OutCurrContr, b1-AMModePoss, b0-PWMModePoss]";
                case 84:
                    return "[b7-PhysicSelSupp, b6-LightLvlRedReq, b5-ThermShutReq, b4-CurrProtActReq, b3-LoadIncReq, b2-LoadDecReq, b1-OpenCQ, b0-ShortCQ]";
                case 85:
                    return "[0-No, 1-Yes]";
                case 86:
                    return "[0-Disabled, 1-Enabled]";
                case 87:
                    return "[b4-NonLogDimCurveAct, b3-HighCurrPulModeAct, b2-OutCurrContr, b1-AMModeAct, b0-PWMModeAct]";
                case 88:
                    return "[0 to 27]";
                case 89:
                    return "[0 to 27]";
                case 90:
                    return "[1-Trigger DALI Power Referencing]";
                case 91:
                    return "[0-Disable, 1-Enable]";
                case 93:
                    return "[0 to 27]";
                case 6400:
                    return "[0 to 100 %]";
                case 6401:
                    return "[0-Off; 1-100 %]";
                case 6402:
                    return "[0-Step Down, 1-Step Up]";
                case 6403:
                    return "[1-Recall Min Level]";
                case 6404:
                    return "[1-Recall Max Level]";
                case 6405:
                    return "[0 to 15]";
                case 6406:
                    return "[0 to 15]";
                case 6407:
                    return "[0 to 15]";
                case 6409:
                    return "[1 to 15]";
                case 6408:
                    return "[0 to 15]";
                case 6410:
                    return "[0 to 100 %]";
                case 6411:
                    return "[0 to 100 %]";
                case 6412:
                    return "[0 to 100 %]";
                case 6413:
                    return "[0 to 100 %]";
                case 6414:
                    return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
                case 6415:
                    return "[0-Inactive,1-Active]";
                case 6416:
                    return "Tc[1000-10000k]/RGB[0-251600]";
                case 6417:
                    return "W[0-255]";
                case 6418:
                    return "[0-Step Cooler, 1-Step Warmer]";
                case 6800:
                    return "[0 to 100 %]";
                case 6801:
                    return "[0-Off; 1-100 %]";
                case 6802:
                    return "[0-Step Down, 1-Step Up]";
                case 6803:
                    return "[1-Recall Min Level]";
                case 6804:
                    return "[1-Recall Max Level]";
                case 6805:
                    return "[0 to 15]";
                case 6806:
                    return "[0 to 15]";
                case 6807:
                    return "[0 to 15]";
                case 6809:
                    return "[1 to 15]";
                case 6808:
                    return "[0 to 15]";
                case 6810:
                    return "[0 to 100 %]";
                case 6811:
                    return "[0 to 100 %]";
                case 6812:
                    return "[0 to 100 %]";
                case 6813:
                    return "[0 to 100 %]";
                case 6814:
                    return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
                case 6815:
                    return "Tc[1000-10000k]/RGB[0-251600]";
                case 6816:
                    return "W[0-255]";
                case 6817:
                    return "[0-Step Cooler, 1-Step Warmer]";
                case 6900:
                    return "[0-Open, 1-Closed]";
                case 6901:
                    return "[0-Disabled, 1-Switching, 2-Dimmer]";
                case 6902:
                    return "[0-Level, 1-Scene]";
                case 6903:
                    return "[0 to 100 %]";
                case 6904:
                    return "[0 to 15]";
                case 6905:
                    return "[0-Step Down, 1-Step Up]";
                case 6906:
                    return "[500 to 2000 ms]";
                case 6907:
                    return "[0-Broadcast, 1-Group, 2-Short Address]";
                case 6908:
                    return "[0 to 15]";
                case 6909:
                    return "[0 to 63]";
                case 6910:
                    return "[0-Disabled, 1-Switching, 2-Dimmer]";
                case 6911:
                    return "[0-Level, 1-Scene]";
                case 6912:
                    return "[0 to 100 %]";
                case 6913:
                    return "[0 to 15]";
                case 6914:
                    return "[0-Step Down, 1-Step Up]";
                case 6915:
                    return "[500 to 2000 ms]";
                case 6916:
                    return "[0-Broadcast, 1-Group, 2-Short Address]";
                case 6917:
                    return "[0 to 15]";
                case 6918:
                    return "[0 to 63]";
                case 14000:
                    return "[0-Vacant+NoMove, 1-Vacant+Move, 2-Occ+NoMove, 3-Occ+Move]";
                case 14001:
                    return "[Lux]";
                case 14002:
                    return "Input Value: 0-Released, 1-Pressed / Event bitfields b0-Button released, b1-Button pressed, b2-Short press, b3-Double press, b4-Long press start, b5-Long press repeat, b6-Long press stop";
                case 14003:
                    return "Button free=0, Button stuck=1";
                case 14004:
                    return "Percent: 0…100% / Absolute value: 0…(2^resolution) -1";
                case 13992:
                    return "[0-OK, 1-Comm. Error]";
                case 6840:
                    return "[0-Vacanct, 1-Occupied, 2-Transition, 3-Unkown]";
                case 6841:
                    return "lux readings average of the sensors in the area";
                case 6842:
                    return "[0-Inactive, 1-Active]";
                case 25000:
                case 25001:
                    return "[0 to 15]";
                case 25002:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25004:
                    return "W[0-255]";
                case 25005:
                    return "[0-Step Cooler, 1-Step Warmer]";
                case 25006:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25008:
                    return "W[0-255]";
                case 25010:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25012:
                    return "W[0-255]";
                case 25014:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25016:
                    return "W[0-255]";
                case 25018:
                    return "Tc[1000-10000k]";
                case 25020:
                    return "Tc[1000-10000k]";
                case 25022:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25024:
                    return "W[0-255]";
                case 25026:
                    return "Tc[1000-10000k]/RGB[0-#FFFFFF]";
                case 25028:
                    return "W[0-255]";
                case 25030:
                    return "Tc[1000-10000k]";
                case 25032:
                    return "Tc[1000-10000k]";
                case 25034:
                    return "[0-281474976710653]";
                case 25036:
                    return "[0-4294967293]";
                case 25038:
                    return "[0-281474976710653]";
                case 25040:
                    return "[0-4294967293]";
                case 25042:
                    return "[0-281474976710653]";
                case 25044:
                    return "[0-4294967293]";
                case 25046:
                    return "[0-4294967293]";
                case 25048:
                    return "[0-16777213]";
                case 25050:
                    return "[-60 to 193]";
                case 25051:
                    return "[b0-Overal failure, b1-Ext. Supply Undervoltage, b2-Ext. Supply Overvoltage, b3-ECG Output Power Limit, b4-Thermal derating, b5-Thermal shutdown]";
                case 25052:
                    return "[0-16777213]";
                case 25054:
                    return "[0-16777213]";
                case 25056:
                    return "[0-16777213]";
                case 25058:
                    return "[0-4294967293]";
                case 25060:
                    return "[0-4294967293]";
                case 25062:
                    return "[0-4294967293]";
                case 25064:
                    return "[-60 to 193]";
                case 25065:
                    return "[b0-Overal failure, b1-Short Circuit, b2-Open Circuit, b3-Thermal Derating, b4-Thermal Shutdown]";
                case 25066:
                    return "[0-253]";
                case 25067:
                    return "[-60 to 193]";
                case 25068:
                    return "[0-65534]";
                // Spec indexes with no case return an empty string, so callers get no
                // allowed-values hint rather than an error.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Computes the register for one DALI signal from its port, object index, type and
        /// instance. A custom address stored for this exact key wins; otherwise the FIXED formulas
        /// are used, and CUSTOM without a stored entry uses them too. V4_COMP uses a compact
        /// 300-per-port layout. Unsupported types return -1, V4_COMP signals without a slot return
        /// 0, and an address mode not handled by the switch returns 0.
        /// </summary>
        private int GetRegisterFromSpecIndex(int portIndex, int signalIndex, int idx, DaliSignalType type, int instanceIndex, int bitIndex = 0, DaliTypeEcg typeEcg = DaliTypeEcg.UNKNOWN)
        {
            // Holds the fixed slot offset within a V4_COMP block. It is set only by the inner
            // switches of that mode.
            int additionalSignalU16 = 0;

            // A CUSTOM address is used only if one has been stored for this exact type, signal,
            // index, instance and port. Anything not stored falls through to the same formulas as
            // FIXED.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(type, signalIndex, idx, instanceIndex, portIndex, true))
            {
                // The last argument is true both here and in the Contains check above, so the
                // lookup and the read use the same key.
                return Convert.ToInt32(AddressesStorer.GetAddress(type, signalIndex, idx, instanceIndex, portIndex, true));
            }
            // CUSTOM shares the FIXED formulas below. Stored addresses have already returned
            // above, so only signals without a stored entry reach this point.
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                case MbsAddressMode.CUSTOM:
                    {
                        // Most FIXED formulas add a 7000-register stride per port. For example,
                        // port 2 starts at 14000 before any object or signal offset is added.
                        switch (type)
                        {
                            case DaliSignalType.ERROR:
                                // ECG (Device) signals
                                // Signals corresponding to centralized mode for Power Referencing and Thermal Protection
                                if (instanceIndex != -1)
                                {
                                    // Signals tied to an instance, where instanceIndex is not -1,
                                    // sit at their own signal index plus 4 per port. The divisor
                                    // is applied with integer division, so any remainder of idx is
                                    // dropped.
                                    return signalIndex + 4 * portIndex + (idx / SIG_DALI_ARC_POWERONOFF);
                                }
                                // When instanceIndex is -1, the register is the port stride plus
                                // the integer quotient of idx by the same constant.
                                return 7000 * portIndex + idx / SIG_DALI_ARC_POWERONOFF;

                            case DaliSignalType.ECG:
                                // ECG (Lamp) signals
                                if (typeEcg == DaliTypeEcg.COLOUR || typeEcg == DaliTypeEcg.ENERGY_REPORT ||
                                    typeEcg == DaliTypeEcg.DIAGNOSTIC)
                                {
                                    // Colour, energy-report and diagnostic ECG signals start at
                                    // their signal index (25000 and up), with the 7000-per-port
                                    // stride and 100 registers per ECG, so the 64 ECGs of a port
                                    // do not reach the next port's. Example: port 1, idx 2,
                                    // signalIndex 25000 gives 7000 + 200 + 25000 = 32200.
                                    return 7000 * portIndex + 100 * idx + signalIndex;
                                }

                                // Other ECG signals use the same layout. For example, port 0, idx
                                // 5, signalIndex 6 gives 0 + 500 + 6 = 506.
                                return 7000 * portIndex + 100 * idx + signalIndex;

                            case DaliSignalType.GROUP:
                                // Groups are spaced by the SIG_DALI_GOTO_SCENE constant per group
                                // index, added to the port stride and the signal index.
                                return 7000 * portIndex + SIG_DALI_GOTO_SCENE * idx + signalIndex;
                            case DaliSignalType.BDCAST:
                                // Broadcast signals have one copy per port and no object offset.
                                // For example, port 1 with signalIndex 6800 gives 7000 + 6800 =
                                // 13800.
                                return 7000 * portIndex + signalIndex;
                            case DaliSignalType.BININPUTS:
                                // Binary inputs step by the SIG_DALI_SET_MINLVL constant per input
                                // index, inside the same 7000-per-port stride.
                                return 7000 * portIndex + SIG_DALI_SET_MINLVL * idx + signalIndex;
                            case DaliSignalType.INSTANCE:
                                // Instance signals do not use the 7000 stride. They start from the
                                // SIG_DALI_INSTANCE_OCC_INPUTAVALUE base and add 640 per port, the
                                // SIG_DALI_MAX_LVL constant per device index, the instance index
                                // and 1280 per bit index.
                                return SIG_DALI_INSTANCE_OCC_INPUTAVALUE + portIndex * 640 + SIG_DALI_MAX_LVL * idx + instanceIndex + bitIndex * 1280;
                            case DaliSignalType.AREA:
                                // Areas step by 9 registers each, inside the port stride. For
                                // example, port 0, area 2, signalIndex 6840 gives 18 + 6840 =
                                // 6858.
                                return 7000 * portIndex + 9 * idx + signalIndex;
                            default:
                                // Only AREA and the types handled above get a register in FIXED
                                // and CUSTOM. Any other type gets -1.
                                return -1;
                        }
                    }
                // V4_COMP packs each port into 300 registers. Only a few signals get a slot in it,
                // and these are the same spec indexes that GetEnabledSignal turns on for this
                // mode.
                case MbsAddressMode.V4_COMP:
                    {
                        switch (type)
                        {
                            case DaliSignalType.ERROR: //actual ECG signal
                                // Per-device error signals take the first registers of the
                                // 300-register port block, using the integer quotient of idx.
                                return 300 * portIndex + idx / SIG_DALI_ARC_POWERONOFF;
                            case DaliSignalType.ECG:
                                // Each ECG gets 4 registers, and the signal picks one slot in
                                // them: spec index 5 → 4, 6 → 5, 15 → 6, 31 → 7. Any other ECG
                                // signal has no slot and returns 0.
                                switch (signalIndex)
                                {
                                    case 5:
                                        additionalSignalU16 = 4;
                                        break;
                                    case 6:
                                        additionalSignalU16 = 5;
                                        break;
                                    case 15:
                                        additionalSignalU16 = 6;
                                        break;
                                    case 31:
                                        additionalSignalU16 = 7;
                                        break;
                                    default:
                                        return 0;
                                }

                                // For example, port 1, idx 2, signalIndex 6 gives 300 + 8 + 5 =
                                // 313.
                                return 300 * portIndex + 4 * idx + additionalSignalU16;
                            case DaliSignalType.GROUP: //blocks per port
                                switch (signalIndex)
                                {
                                    case 6400:
                                        additionalSignalU16 = 260;
                                        break;
                                    case 6414:
                                        additionalSignalU16 = 261;
                                        break;
                                    default:
                                        return 0;
                                }

                                // Each group gets 2 registers starting at offset 260, level at 260
                                // and scene at 261. For example, port 0, group 3, signal 6414
                                // gives 0 + 6 + 261 = 267.
                                return 300 * portIndex + 2 * idx + additionalSignalU16;

                            case DaliSignalType.BDCAST: //per port
                                switch (signalIndex)
                                {
                                    case 6800:
                                        additionalSignalU16 = 292;
                                        break;
                                    case 6814:
                                        additionalSignalU16 = 293;
                                        break;
                                    default:
                                        return 0;
                                }

                                // Broadcast level and scene are fixed at offsets 292 and 293 of
                                // each port block. For example, port 2 with 6800 gives 600 + 292 =
                                // 892.
                                return 300 * portIndex + additionalSignalU16;
                            case DaliSignalType.BININPUTS:
                                // Binary inputs use the same spacing as FIXED but the 300-per-port
                                // stride.
                                return 300 * portIndex + SIG_DALI_SET_MINLVL * idx + signalIndex;
                            default:
                                return -1;
                        }
                    }
            }

            // Reached only for an address mode that neither outer switch handles.
            return 0;
        }

        /// <summary>
        /// Builds a DaliObject from the external entry at objIndex and returns the shared
        /// JalvirixDali allowed-values text for its signal and type. The local GetAllowedValues
        /// table is not used here.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            DaliObject thisDaliObject = new DaliObject(mExternal.DlObjects[objIndex]);
            return JalvirixDali.GetSignalAllowedValues(thisDaliObject.SignalIndex, thisDaliObject.Type);
        }

        /// <summary>
        /// Returns wether if the Signals must be recreated according to the version
        /// </summary>
        /// <param name="projVersion"></param>
        /// <returns></returns>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            // Recreate when new Version or different
            return projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion();
        }

        /// <summary>
        /// Recreate the signals with the latest version of IBM and saved user preferences
        /// </summary>
        /// <param name="projVersion"></param>
        public override void RecreateSignals(Version projVersion)
        {
            // Operations and remappings are rebuilt before any signal is created, so the new
            // signals see the current conversion lists.
            InitializeConversions();

            // These list copies are taken before the ports are initialised. RestoreUserConfig
            // later uses them to put each user's enabled flags back on the matching new signal.
            var mUserMBSObjects = mInternal.MbsObjects.ToList();
            var mUserDALIObjects = mExternal.DlObjects.ToList();

            /// Live signals Initialization ///
            for (int p = 0; p < mExternal.PortsList.Count; p++)
                InitializeSinglePort(mExternal.PortsList[p], new MyEventArgs(mExternal.PortsList[p].Index, true, true));

            /// Asynchronous Signals Initialization ///

            // Broadcast standard signals inits
            for (int p = 0; p < mExternal.PortsList.Count; p++)
                InitializeBroadcastSignals(mExternal.PortsList[p]);
            /// Custom Initialization DALI ///
            /// 06/03/2019: Added manual enabling/disabling of Binary Inputs
            if (JalvirixOem.DALIBinaryInputsEnabled)
                for (int b = 0; b < mExternal.PortsList.Count; b++)
                    InitializeBinaryInputs(mExternal.PortsList[b].BinaryInputs, new MyEventArgs(b));

            /// Revert user changes from the old signal configurations ///
            RestoreUserConfig(mUserMBSObjects, mUserDALIObjects);
        }

        /// <summary>
        /// Restores user changes when recreating signals
        /// </summary>
        /// <param name="mUserMBSObjects"></param>
        /// <param name="mUserDALIObjects"></param>
        private void RestoreUserConfig(List<MbsObject> mUserMBSObjects, List<DaliObject> mUserDALIObjects)
        {
            // Change enabled to false when tagged as disabled
            for (int i = 0; i < mUserMBSObjects.Count; i++)
            {
                // The DALI copy is read at the same index as the MBS copy, so both lists must be
                // at least as long as mUserMBSObjects and in the same order. A new DALI object
                // matches only when all ten identifying fields and its type are equal; with
                // duplicate keys, FindIndex returns the first match.
                var iis = mExternal.DlObjects.FindIndex(x => x.EcgIndex == mUserDALIObjects[i].EcgIndex
                                                             && x.GroupIndex == mUserDALIObjects[i].GroupIndex
                                                             && x.BiIndex == mUserDALIObjects[i].BiIndex
                                                             && x.InputDeviceIndex == mUserDALIObjects[i].InputDeviceIndex
                                                             && x.InstanceIndex == mUserDALIObjects[i].InstanceIndex
                                                             && x.PortIndex == mUserDALIObjects[i].PortIndex
                                                             && x.SignalIndex == mUserDALIObjects[i].SignalIndex
                                                             && x.SignalSpecIndex == mUserDALIObjects[i].SignalSpecIndex
                                                             && x.AreaIndex == mUserDALIObjects[i].AreaIndex
                                                             && x.Type == mUserDALIObjects[i].Type);
                // Saved signals with no match in the new list are skipped, so their user settings
                // are dropped.
                if (iis != -1)
                {
                    // The match index from DlObjects is also used on MbsObjects, which depends on
                    // the two lists sharing their order. Only IsEnabled is taken from the saved
                    // object; every other MBS setting keeps its newly created value.
                    var thisMbsObject = new MbsObject(mInternal.MbsObjects[iis]);
                    thisMbsObject.IsEnabled = mUserMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[iis] = thisMbsObject;
                }
            }
        }

        /// <summary>
        /// Resets the operations and remappings to a fixed set. Operation IDs 0 to 7 equal their
        /// list positions, and the filters list is left empty after clearing.
        /// </summary>
        public void InitializeConversions()
        {
            #region Operations
            // Clearing first means repeated calls, such as each RecreateSignals, do not add
            // duplicate entries.
            mOperations.Clear();
            mFilters.Clear();

            // The arithmetic operations multiply by 2, 0.5, 0.25 and 4, as the trailing comments
            // note.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 0, 2, 0, 0)); // x * 2
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, 0, .5f, 0, 0)); // x * 0.5
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.ARITH, 0, .25f, 0, 0)); // x * 0.25
            // The SCALE operation takes 0 and 100 and 0 and 254 as its limits, which pairs the 0
            // to 100 % texts with a 0 to 254 range.
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.SCALE, 0, 100, 0, 254)); // x * (valOut-Min)/(vaOut-vaIn)
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, 0, 4, 0, 0)); // x * 4
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LOGICAL, 0, 127, 0, 0)); // &0x007f
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LOGICAL, 0, 384, 0, 0)); // &0x0180
            // The LUT_REMAP operation has no numeric parameters of its own and relies on the
            // remapping table built below.
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            #endregion

            #region Remaps
            // The single remapping has ID 0 and pairs three input values (128, 256, 384) with
            // three outputs (0, 1, 0).
            mRemappings.Clear();
            // Factor 128: 7 bits // Factor 384: 2 bits
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 3, 0, 0, new float[] { 128, 256, 384 }, new float[] { 0, 1, 0 }));
            #endregion
        }

        /// <summary>
        /// Only draws table borders if 
        /// - Input address changes (device)
        /// - ECG ID changes
        /// - Group ID changes
        /// </summary>
        /// <param name="objIndex"></param>
        /// <param name="lastIndex"></param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // Returns true when row objIndex starts a new ECG, group or binary-input block
            // compared with row lastIndex.
            try
            {
                // An objIndex equal to the list count is one past the last row, so no border is
                // drawn there.
                if (objIndex == mExternal.DlObjects.Count) return false;
                // Instance, area and port indexes are not compared, so rows that differ only in
                // those share a block.
                return mExternal.DlObjects[objIndex].EcgIndex != mExternal.DlObjects[lastIndex].EcgIndex
                    || mExternal.DlObjects[objIndex].GroupIndex != mExternal.DlObjects[lastIndex].GroupIndex
                    || mExternal.DlObjects[objIndex].BiIndex != mExternal.DlObjects[lastIndex].BiIndex;
            }
            catch (Exception e)
            {
                // Any failure, such as lastIndex being out of range, is logged and treated as no
                // border.
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// CheckInternalRow and CheckExternalRow pass the row straight to the internal and external
        /// sides. isCorrect is set by that side's CheckThisRow.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Column indexes cover both sides, internal columns first. For example, with 10 internal
        /// columns, grid column 12 is external column 2.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // The instance rule runs first and can reject a change that the column's own range
            // check would allow.
            if (!CheckManadatoryInstanceSignal(colIndex, rowIndex, formattedValue, out errorMessage)) return false;
            // Columns below the internal count are checked against the MBS side.
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out var _);
            // External columns are shifted down by the internal column count before their range
            // check.
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out var _);
            // Columns past both sides are not checked and always pass.
            return true;
        }

        /// <summary>
        /// Checks if the signal "Enabled" has been disabled for an Instance Signal (Occupancy, lux, ...)
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="configId"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool CheckManadatoryInstanceSignal(int colIndex, int configId, object value, out string errorMessage)
        {
            // Cleared first because the out parameter must be set on every return path, including
            // those that pass.
            errorMessage = "";
            // Only column 1, the MBS enabled checkbox, is subject to this rule.
            if (colIndex != 1) return true;
            // Values that are not a string or bool, or that cannot be read as a boolean, pass here
            // and are left to the normal column check.
            if (!TypeUtils.CheckBoolean(value, out var disabled, new List<Type> { typeof(string), typeof(bool) })) return true;
            // Setting the checkbox to true is always allowed; only clearing it is checked further.
            if (disabled) return true;

            // The row index is matched against ConfigID. When that object belongs to an instance,
            // such as an occupancy or lux signal, clearing its enabled flag is refused with the
            // resource warning.
            if (JalvirixDali.ThisObjectIsFromInstance(mExternal.DlObjects.Find(x => x.ConfigID == configId)))
            {
                errorMessage = Internal_MBS.Resources.warning_dali_mandatorySignalInstance;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the default enabled state of a signal for an address mode. Any address mode other
        /// than FIXED, CUSTOM and V4_COMP gives false.
        /// </summary>
        private bool GetEnabledSignal(MbsAddressMode addressMode, int signalSpecIndex)
        {
            switch (addressMode)
            {
                case MbsAddressMode.FIXED:
                case MbsAddressMode.CUSTOM:
                    // FIXED and CUSTOM turn on per-device signals 1 and 4 to 30, the colour,
                    // energy and diagnostic range, most of the group and broadcast commands, and
                    // the instance and area signals. 6414 and 6814 are left off here.
                    switch (signalSpecIndex)
                    {
                        case 1:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 28:
                        case 29:
                        case 30:
                        case 25000:
                        case 25001:
                        case 25002:
                        case 25004:
                        case 25005:
                        case 25006:
                        case 25008:
                        case 25010:
                        case 25012:
                        case 25014:
                        case 25016:
                        case 25018:
                        case 25020:
                        case 25022:
                        case 25024:
                        case 25026:
                        case 25028:
                        case 25030:
                        case 25032:
                        case 25034:
                        case 25036:
                        case 25038:
                        case 25040:
                        case 25042:
                        case 25044:
                        case 25046:
                        case 25048:
                        case 25050:
                        case 25051:
                        case 25052:
                        case 25054:
                        case 25056:
                        case 25058:
                        case 25060:
                        case 25062:
                        case 25064:
                        case 25065:
                        case 25066:
                        case 25067:
                        case 25068:
                        case 6400:
                        case 6401:
                        case 6402:
                        case 6403:
                        case 6404:
                        case 6405:
                        case 6406:
                        case 6407:
                        case 6408:
                        case 6409:
                        case 6410:
                        case 6411:
                        case 6412:
                        case 6413:
                        case 6415:
                        case 6800:
                        case 6801:
                        case 6802:
                        case 6803:
                        case 6804:
                        case 6805:
                        case 6806:
                        case 6807:
                        case 6808:
                        case 6809:
                        case 6810:
                        case 6811:
                        case 6812:
                        case 6813:
                        case 14000:
                        case 14001:
                        case 14002:
                        case 14003:
                        case 14004:
                        case 13992:
                        case 6840:
                        case 6841:
                        case 6842:
                            return true;
                        default:
                            return false;
                    }
                case MbsAddressMode.V4_COMP:
                    // V4_COMP turns on just nine spec indexes, the ones GetRegisterFromSpecIndex
                    // gives a compact slot. Every other signal starts disabled in this mode.
                    switch (signalSpecIndex)
                    {
                        case 1:
                        case 5:
                        case 6:
                        case 15:
                        case 31:
                        case 6400:
                        case 6414:
                        case 6800:
                        case 6814:
                            return true;
                        default:
                            return false;
                    }
            }

            // Reached only for an address mode not handled above.
            return false;
        }

        /// <summary>
        /// When HideDisabledRows is set, a row shows only if its DALI device is enabled and its MBS
        /// object is enabled. Both are looked up with the same objCfgId index.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.DlObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            else
                row.Visible = true;
        }

        /// <summary>
        /// Import is always offered for this project type.
        /// </summary>
        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Reads MBS and DALI objects from each Excel row and applies only their enabled flags to
        /// the current signals. Objects are matched through RestoreUserConfig, so rows matching no
        /// current signal change nothing.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            try
            {
                var _userMBsObjects = new List<MbsObject>();
                var _userDALIObjects = new List<DaliObject>();
                // Read once before the loop, so every row is parsed with the same conversion
                // support.
                var supportConversions = ConversionsEnabled();
                for (int i = 0; i < excelRows.Count; ++i)
                {
                    // MBS fields start at column 0. The current object count and the two false
                    // flags are passed unchanged for every row.
                    _userMBsObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.MbsObjects.Count, false, false, supportConversions));
                    // DALI fields start right after the internal columns, and the row number is
                    // passed as the index. This keeps both lists in row order, as
                    // RestoreUserConfig requires.
                    _userDALIObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, i, false));
                }

                // The grid refresh below runs only after the flags have been applied.
                RestoreUserConfig(_userMBsObjects, _userDALIObjects);
                // Update signals Grid
                UpdateSignalsGridView.Invoke("", new EventArgs());

            }
            catch (Exception ex)
            {
                // Any failure while reading or applying rows is logged and returns false.
                // firstError stays -1 in that case.
                SessionLog.WriteError("ReplaceObjectsFromExcel", ex);
                return false;
            }
            return true;
        }
    }
}
