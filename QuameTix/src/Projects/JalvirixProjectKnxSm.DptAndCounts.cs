/*
 * Builds the default lookup-table conversions and remappings, maps signal indices to KNX datapoint
 * type labels, counts how many signals a unit will get, and rebuilds the signal lists when a
 * setting changes. InitializeConversions fills mOperations and mRemappings, which are linked by a
 * shared first argument. GetDPTString and GetSignalsToAdd are pure lookups over their arguments
 * plus mExternal.TemperatureMode. Each Update handler stores the new setting, copies
 * mInternal.KnxObjects and mExternal.SmObjects, calls InitializeUnitsConfig to clear and
 * regenerate both lists, and then hands the copies to RestoreUserConfig. The copies must be taken
 * before the rebuild, because the rebuild empties the live lists.
 */
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Enums;
using QuameTix.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using LorriVia;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        /* Initializes the default conversions */
        public void InitializeConversions()
        {
            /* Initialises the basic conversion list */
            mOperations.Clear();
            // Both lists are emptied before anything is added, so calling this method again leaves
            // 17 operations rather than appending a second set; mFilters is cleared here but
            // nothing in this method adds to it.
            mFilters.Clear();

            /* Conversions REMAP */
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            // Each CreateConversion call is paired with the CreateRemapping call below that has
            // the same first argument; the third argument counts up from 0 to 16 in the order the
            // entries are added.
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 1, 0, 0));
            // From here the first argument is a SIG_KNX_SM_IU_* constant instead of a literal; if
            // a constant equals 0 through 10, or another constant, two operations and two
            // remappings will share that first argument.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODEON_COOL, ConversionType.LUT_REMAP, 11, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_AUTO, ConversionType.LUT_REMAP, 12, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_S_MODE_AUTO, ConversionType.LUT_REMAP, 13, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_HEAT, ConversionType.LUT_REMAP, 14, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_S_MODE_HEAT, ConversionType.LUT_REMAP, 15, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_COOL, ConversionType.LUT_REMAP, 16, 0, 0, 0));

            // Remappings are cleared separately from operations, so this method as a whole resets
            // all three collections it touches; every row below has a second argument equal to the
            // length of both arrays.
            mRemappings.Clear();
            // The two arrays line up by position: 0 sits opposite 0, 1 opposite 1, 3 opposite 4, 9
            // opposite 3 and 14 opposite 2, so the first array is not sorted by the second.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 0, 1, 4, 3, 2 }));
            // A two-entry table whose arrays are reverses of each other: 1 is opposite 0 and 0 is
            // opposite 1.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 2, 0, 0, new float[] { 1, 0 }, new float[] { 0, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0, 0, new float[] { 0, 1 }, new float[] { 4, 1 }));
            // Rows 3 through 9 each hold a single pair whose first value is 1, and they differ
            // only in the second value (0, 1, 4, 3, 2, 5, 6).
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0, new float[] { 1 }, new float[] { 6 }));
            // The first array rises (48, 82, 100) while the second counts 1, 2, 3; the same layout
            // of three rising values over a short index list repeats in the rows below with
            // different breakpoints.
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 3, 0, 0, new float[] { 48, 82, 100 }, new float[] { 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODEON_COOL, 3, 0, 0, new float[] { 33, 67, 100 }, new float[] { 1, 2, 3 }));
            // A four-entry shift: each value in the first array sits opposite the value one less,
            // for example 3 opposite 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_AUTO, 4, 0, 0, new float[] { 1, 2, 3, 4 }, new float[] { 0, 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_S_MODE_AUTO, 3, 0, 0, new float[] { 1, 2, 3 }, new float[] { 0, 1, 2 }));
            // Same breakpoint layout as row 10, but the second array starts at 0, so 49 is
            // opposite 0 and 100 is opposite 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_HEAT, 3, 0, 0, new float[] { 49, 82, 100 }, new float[] { 0, 1, 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_S_MODE_HEAT, 3, 0, 0, new float[] { 33, 67, 100 }, new float[] { 0, 1, 2 }));
            // Seven entries where 0 and 4 swap places (0 opposite 4, 4 opposite 0) and 1, 2, 3, 5
            // and 6 stay opposite themselves.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_COOL, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 4, 1, 2, 3, 0, 5, 6 }));
        }

        /// <summary>
        /// Picks a KNX datapoint type label for a signal. Both indices at -1 selects the general
        /// table keyed by signalSpecIndex 0 to 10. Any ouIndex other than -1 gives the alarm label.
        /// Otherwise the indoor-unit table keyed 0 to 122 applies. iuIndex is only compared with -1
        /// and never used as a value.
        /// </summary>
        private string GetDPTString(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            string tempMode;

            // The temperature label is worked out once up front and reused by every temperature
            // case in both tables; any mode other than CELSIUS, not just Fahrenheit, gets the
            // 9.027 label.
            if (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS)
            {
                tempMode = "9.001: temperature (ºC)";
            }
            else
            {
                tempMode = "9.027: temperature (ºF)";
            }

            // This test comes before the ouIndex test, so (-1, -1) always reaches the general
            // table even though ouIndex is -1 in the indoor-unit case too.
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    // In this table index 0 is an alarm, while the same index in the indoor-unit
                    // table is a switch, so a label depends on which branch the index pair
                    // selects.
                    case 0:
                        {
                            return "1.005: alarm";
                        }
                    case 1:
                        {
                            return "1.001: switch";
                        }
                    case 2:
                        {
                            return "20.105: HVAC ContrMode";
                        }
                    case 3:
                        {
                            // Indices 3, 4 and 5 share the unsigned 8-bit label.
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 4:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 5:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 6:
                        {
                            return "1.001: switch";
                        }
                    case 7:
                        {
                            return "1.001: switch";
                        }
                    case 8:
                        {
                            // The only general signal whose label follows the temperature mode:
                            // after a Celsius/Fahrenheit change, index 8 reports 9.027 instead of
                            // 9.001.
                            return tempMode;
                        }
                    case 9:
                        {
                            return "1.001: switch";
                        }
                    case 10:
                        {
                            return "1.001: switch";
                        }
                    // Unlike the indoor-unit table, this default returns the switch label, so an
                    // index such as 11 or -5 still gets "1.001: switch" and never an empty string.
                    default:
                        {
                            return "1.001: switch";
                        }
                }
            }
            // OU Signals
            else if (ouIndex != -1)
            {
                // The signal index is ignored here: (-1, 2, 57) and (3, 2, 0) both return the
                // alarm label, because ouIndex alone decides this branch.
                return "1.005: alarm";
            }
            else
            {
                // Reached only with ouIndex == -1 and iuIndex != -1; any signalSpecIndex from 0 to
                // 122 has an entry, and anything else falls through to the empty-string return.
                switch (signalSpecIndex)
                {
                    case 0:
                        {
                            return "1.001: switch";
                        }
                    case 1:
                        {
                            return "1.001: switch";
                        }
                    case 2:
                        {
                            // Indices 2 and 3 share the HVAC control mode label.
                            return "20.105: HVAC ContrMode";
                        }
                    case 3:
                        {
                            return "20.105: HVAC ContrMode";
                        }
                    case 4:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 5:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 6:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 7:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 8:
                        {
                            // Indices 8 and 9 share the cooling/heating boolean label.
                            return "1.100: cooling/heating";
                        }
                    case 9:
                        {
                            return "1.100: cooling/heating";
                        }
                    case 10:
                        {
                            // Percentage labels appear at 10–11, 28–29 and 109–110.
                            return "5.001: percentage (0..100%)";
                        }
                    case 11:
                        {
                            return "5.001: percentage (0..100%)";
                        }
                    case 12:
                        {
                            return "1.001: switch";
                        }
                    case 13:
                        {
                            return "1.001: switch";
                        }
                    case 14:
                        {
                            return "1.001: switch";
                        }
                    case 15:
                        {
                            return "1.001: switch";
                        }
                    case 16:
                        {
                            return "1.001: switch";
                        }
                    case 17:
                        {
                            return "1.001: switch";
                        }
                    case 18:
                        {
                            return "1.001: switch";
                        }
                    case 19:
                        {
                            return "1.001: switch";
                        }
                    case 20:
                        {
                            return "1.001: switch";
                        }
                    case 21:
                        {
                            return "1.001: switch";
                        }
                    case 22:
                        {
                            return "1.001: switch";
                        }
                    case 23:
                        {
                            return "1.001: switch";
                        }
                    case 24:
                        {
                            return "1.001: switch";
                        }
                    case 25:
                        {
                            return "1.001: switch";
                        }
                    case 26:
                        {
                            // Indices 26 and 27 are the only counter-pulse entries.
                            return "5.010: counter pulses (0..255)";
                        }
                    case 27:
                        {
                            return "5.010: counter pulses (0..255)";
                        }
                    case 28:
                        {
                            return "5.001: percentage (0..100%)";
                        }
                    case 29:
                        {
                            return "5.001: percentage (0..100%)";
                        }
                    case 30:
                        {
                            return "1.001: switch";
                        }
                    case 31:
                        {
                            return "1.001: switch";
                        }
                    case 32:
                        {
                            return "1.001: switch";
                        }
                    case 33:
                        {
                            return "1.001: switch";
                        }
                    case 34:
                        {
                            return "1.001: switch";
                        }
                    case 35:
                        {
                            return "1.001: switch";
                        }
                    case 36:
                        {
                            return "1.001: switch";
                        }
                    case 37:
                        {
                            return "1.001: switch";
                        }
                    case 38:
                        {
                            return "1.001: switch";
                        }
                    case 39:
                        {
                            return "1.001: switch";
                        }
                    case 40:
                        {
                            // Indices 40 through 52 follow the temperature mode, so all thirteen
                            // switch between 9.001 and 9.027 together with
                            // mExternal.TemperatureMode.
                            return tempMode;
                        }
                    case 41:
                        {
                            return tempMode;
                        }
                    case 42:
                        {
                            return tempMode;
                        }
                    case 43:
                        {
                            return tempMode;
                        }
                    case 44:
                        {
                            return tempMode;
                        }
                    case 45:
                        {
                            return tempMode;
                        }
                    case 46:
                        {
                            return tempMode;
                        }
                    case 47:
                        {
                            return tempMode;
                        }
                    case 48:
                        {
                            return tempMode;
                        }
                    case 49:
                        {
                            return tempMode;
                        }
                    case 50:
                        {
                            return tempMode;
                        }
                    case 51:
                        {
                            return tempMode;
                        }
                    case 52:
                        {
                            return tempMode;
                        }
                    case 53:
                        {
                            // Indices 53 to 55 are the only 2-byte signed entries.
                            return "8.x: (2-byte, Signed Value)";
                        }
                    case 54:
                        {
                            return "8.x: (2-byte, Signed Value)";
                        }
                    case 55:
                        {
                            return "8.x: (2-byte, Signed Value)";
                        }
                    case 56:
                        {
                            // 56 is an alarm and 57 a reset, both 1-bit labels that differ from
                            // the plain switch.
                            return "1.005: alarm";
                        }
                    case 57:
                        {
                            return "1.015: reset";
                        }
                    case 58:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 59:
                        {
                            // 59 and 60 use the boolean label rather than the switch label.
                            return "1.002: boolean";
                        }
                    case 60:
                        {
                            return "1.002: boolean";
                        }
                    case 61:
                        {
                            return "1.001: switch";
                        }
                    case 62:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 63:
                        {
                            return "1.001: switch";
                        }
                    case 64:
                        {
                            return "1.001: switch";
                        }
                    case 65:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 66:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 67:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 68:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 69:
                        {
                            return "1.001: switch";
                        }
                    case 70:
                        {
                            return "1.001: switch";
                        }
                    case 71:
                        {
                            return "1.001: switch";
                        }
                    case 72:
                        {
                            return "1.001: switch";
                        }
                    case 73:
                        {
                            return "1.001: switch";
                        }
                    case 74:
                        {
                            return "1.001: switch";
                        }
                    case 75:
                        {
                            return "1.001: switch";
                        }
                    case 76:
                        {
                            return "1.001: switch";
                        }
                    case 77:
                        {
                            // A second temperature block, indices 77 through 94, which also
                            // follows the temperature mode.
                            return tempMode;
                        }
                    case 78:
                        {
                            return tempMode;
                        }
                    case 79:
                        {
                            return tempMode;
                        }
                    case 80:
                        {
                            return tempMode;
                        }
                    case 81:
                        {
                            return tempMode;
                        }
                    case 82:
                        {
                            return tempMode;
                        }
                    case 83:
                        {
                            return tempMode;
                        }
                    case 84:
                        {
                            return tempMode;
                        }
                    case 85:
                        {
                            return tempMode;
                        }
                    case 86:
                        {
                            return tempMode;
                        }
                    case 87:
                        {
                            return tempMode;
                        }
                    case 88:
                        {
                            return tempMode;
                        }
                    case 89:
                        {
                            return tempMode;
                        }
                    case 90:
                        {
                            return tempMode;
                        }
                    case 91:
                        {
                            return tempMode;
                        }
                    case 92:
                        {
                            return tempMode;
                        }
                    case 93:
                        {
                            return tempMode;
                        }
                    case 94:
                        {
                            return tempMode;
                        }
                    case 95:
                        {
                            return "1.001: switch";
                        }
                    case 96:
                        {
                            return "1.001: switch";
                        }
                    case 97:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 98:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 99:
                        {
                            return "1.001: switch";
                        }
                    case 100:
                        {
                            return "1.001: switch";
                        }
                    case 101:
                        {
                            return "1.001: switch";
                        }
                    case 102:
                        {
                            return "1.001: switch";
                        }
                    case 103:
                        {
                            return "1.001: switch";
                        }
                    case 104:
                        {
                            return "1.001: switch";
                        }
                    case 105:
                        {
                            return "1.001: switch";
                        }
                    case 106:
                        {
                            return "1.001: switch";
                        }
                    case 107:
                        {
                            // Indices 107, 108, 121 and 122 return the unsigned 8-bit label.
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 108:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 109:
                        {
                            return "5.001: percentage (0..100%)";
                        }
                    case 110:
                        {
                            return "5.001: percentage (0..100%)";
                        }
                    case 111:
                        {
                            return "1.001: switch";
                        }
                    case 112:
                        {
                            return "1.001: switch";
                        }
                    case 113:
                        {
                            return "1.001: switch";
                        }
                    case 114:
                        {
                            return "1.001: switch";
                        }
                    case 115:
                        {
                            return "1.001: switch";
                        }
                    case 116:
                        {
                            return "1.001: switch";
                        }
                    case 117:
                        {
                            return "1.001: switch";
                        }
                    case 118:
                        {
                            return "1.001: switch";
                        }
                    case 119:
                        {
                            return "1.001: switch";
                        }
                    case 120:
                        {
                            return "1.001: switch";
                        }
                    case 121:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    case 122:
                        {
                            return "5.x: (8-bit, Unsigned Value)";
                        }
                    default:
                        // Leaving the switch here, rather than returning, lets an index past 122
                        // or below 0 reach the shared empty-string return.
                        break;  // Signal not found
                }
            }
            // Only an unmatched index in the indoor-unit table gets here; callers must treat "" as
            // "no label known".
            return "";
        }

        /// <summary>
        /// Counts how many signals one unit will get, using only unit.Type, unit.TempSensor, the
        /// operating-mode and fan-speed flags, and knxTempSensor.Enabled. Each increment is
        /// labelled with the signal it accounts for, so a change to which signals a unit type gets
        /// means editing the matching condition here. For example, an ERV unit skips every
        /// type-specific block and reaches 7 (error code, two expansion temperatures, air, DTC and
        /// CTA temperatures, SM3 fan speed) plus the value added at the end.
        /// </summary>
        private int GetSignalsToAdd(SMUnit unit, OperatingMode opMode, FanSpeed fanSpeed, TempSensor knxTempSensor)
        {
            int numSignalsToAdd = 0;

            // ERV units get none of the on/off, mode, mode-bit or chiller signals in this block.
            if (unit.Type != SmUnitType.ERV)
            {
                numSignalsToAdd++; // IU_C_ONOFF
                numSignalsToAdd++; // IU_S_ONOFF

                // HT units get on/off but no mode status signals.
                if (unit.Type != SmUnitType.HT)
                {
                    numSignalsToAdd++; // IU_S_MODE
                    numSignalsToAdd++; // IU_S_MODE_SIGNED
                    // The two extra mode signals need both a non-HT unit and Dpt1100Enabled.
                    if (opMode.Dpt1100Enabled)
                    {
                        numSignalsToAdd++; // IU_S_MODE_AUTO_INT
                        numSignalsToAdd++; // IU_S_MODE_HEAT_INT
                    }
                }

                // A separate test from the one above, so a non-HT unit with both Dpt1100 and
                // Dpt5001 enabled counts 2 + 2 + 2 = 6 mode signals here.
                if (opMode.Dpt5001Enabled && unit.Type != SmUnitType.HT)
                {
                    numSignalsToAdd++; // IU_S_MODE_AUTO
                    numSignalsToAdd++; // IU_S_MODE_HEAT
                }

                // The if / else-if chain runs exactly one branch. With both bit options on, an IU
                // counts 2 + 4 + 4 = 10 signals; with only control or only status it counts 1 + 2
                // + 2 = 5. The two single-option branches add the same count but list different
                // signals in the last group.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // EHS and ERV_PLUS get the auto/heat bits but not the cool-storage group,
                    // which is limited to IU and AHU.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        numSignalsToAdd++; // IU_S_MODE_AUTO_INT_BIT
                        numSignalsToAdd++; // IU_S_MODE_HEAT_INT_BIT
                    }

                    // The cool, dry, fan and one-cool bits apply to every non-HT type that reaches
                    // this block.
                    if (unit.Type != SmUnitType.HT)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOL_INT_BIT
                        numSignalsToAdd++; // IU_S_MODE_DRY_INT_BIT
                        numSignalsToAdd++; // IU_S_MODE_FAN_INT_BIT
                        numSignalsToAdd++; // IU_S_ONECOOL_ONLY_INT_BIT
                    }

                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOLSTORAGE_INT_BIT
                        numSignalsToAdd++; // IU_C_MODE_COOLSTORAGE_BIT
                        numSignalsToAdd++; // IU_S_MODE_COOLSTORAGE_BIT
                        numSignalsToAdd++; // IU_C_MODE_BIT
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        numSignalsToAdd++; // IU_S_MODE_AUTO_INT_BIT
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOL_INT_BIT
                        numSignalsToAdd++; // IU_S_ONECOOL_ONLY_INT_BIT
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOLSTORAGE_INT_BIT
                        numSignalsToAdd++; // IU_C_MODE_COOLSTORAGE_BIT
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        numSignalsToAdd++; // IU_S_MODE_AUTO_INT_BIT
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOL_INT_BIT
                        numSignalsToAdd++; // IU_S_ONECOOL_ONLY_INT_BIT
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        numSignalsToAdd++; // IU_S_MODE_COOLSTORAGE_INT_BIT
                        numSignalsToAdd++; // IU_S_MODE_COOLSTORAGE_BIT
                    }
                }

                // Chiller extras sit inside the non-ERV block; ERV is already excluded, so this
                // only depends on the type being CHILLER.
                if (unit.Type == SmUnitType.CHILLER)
                {
                    numSignalsToAdd++; // IU_C_COOLSTORAGE
                    numSignalsToAdd++; // IU_S_COOLSTORAGE
                    numSignalsToAdd++; // IU_C_HEATETHANOL
                    numSignalsToAdd++; // IU_S_HEATETHANOL
                }
            }

            // Setpoint, run hours and a second setpoint are counted only for IU units.
            if (unit.Type == SmUnitType.IU) // SM2.1
            {
                numSignalsToAdd++; // IU_C_SETPOINT
                numSignalsToAdd++; // IU_S_SETPOINT
                numSignalsToAdd++; // IU_S_RUNHOURS
                numSignalsToAdd++; // IU_S_SETPOINT_2
            }
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                // Both tests compare the same field with different values, so at most one of the
                // two fan-speed pairs is counted.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    numSignalsToAdd++; // IU_C_FANSPEED
                    numSignalsToAdd++; // IU_S_FANSPEED
                }
                if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    numSignalsToAdd++; // IU_C_FANSPEED_LEVEL
                    numSignalsToAdd++; // IU_S_FANSPEED_LEVEL
                }
                // Another single-branch chain: both bit options give 6 fan-speed bits, and either
                // option alone gives 3.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    numSignalsToAdd++; // IU_C_FANSPEED_LOW_BIT
                    numSignalsToAdd++; // IU_S_FANSPEED_LOW_BIT
                    numSignalsToAdd++; // IU_C_FANSPEED_MED_BIT
                    numSignalsToAdd++; // IU_S_FANSPEED_MED_BIT
                    numSignalsToAdd++; // IU_C_FANSPEED_HIGH_BIT
                    numSignalsToAdd++; // IU_S_FANSPEED_HIGH_BIT
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    numSignalsToAdd++; // IU_C_FANSPEED_LOW_BIT
                    numSignalsToAdd++; // IU_C_FANSPEED_MED_BIT
                    numSignalsToAdd++; // IU_C_FANSPEED_HIGH_BIT
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    numSignalsToAdd++; // IU_S_FANSPEED_LOW_BIT
                    numSignalsToAdd++; // IU_S_FANSPEED_MED_BIT
                    numSignalsToAdd++; // IU_S_FANSPEED_HIGH_BIT
                }

                // The auto fan-speed pair is independent of the bit options above and adds 2 more
                // when enabled.
                if (fanSpeed.AutoEnabled)
                {
                    numSignalsToAdd++; // IU_C_FANSPEED_AUTO
                    numSignalsToAdd++; // IU_S_FANSPEED_AUTO
                }
            }
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                numSignalsToAdd++; // IU_C_VANEPOS
                numSignalsToAdd++; // IU_S_VANEPOS
            }
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                numSignalsToAdd++; // IU_C_OCCUPANCY
                numSignalsToAdd++; // IU_S_OCCUPANCY
            }
            // EHS units get the room/return/humidity group only when their own sensor setting is
            // ENABLED. The external temperature inside this block further needs the KNX sensor
            // option, so an IU counts 3 or 4 here.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU ||
                        (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                numSignalsToAdd++; // IU_S_ROOM_TEMP
                numSignalsToAdd++; // IU_S_RETURN_TEMP
                numSignalsToAdd++; // IU_S_HUMIDITY
                if (knxTempSensor.Enabled)
                {
                    numSignalsToAdd++; // IU_S_EXTERNAL_TEMP
                }
            }

            // IU and AHU get different temperature pairs, and other types get neither.
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                numSignalsToAdd++; // IU_S_FLOOR_TEMP
                numSignalsToAdd++; // IU_S_FLOOR_TEMP_PROTECT
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                numSignalsToAdd++; // IU_S_COOLING_TEMP
                numSignalsToAdd++; // IU_S_HEATING_TEMP
            }

            // Both branches add the same two signals, so IU and AHU count alike here.
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                numSignalsToAdd++; // IU_S_HEATHOURS
                numSignalsToAdd++; // IU_S_FILTER_HOURS
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                numSignalsToAdd++; // IU_S_HEATHOURS
                numSignalsToAdd++; // IU_S_FILTER_HOURS
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                numSignalsToAdd++; // IU_S_USERS_LEVEL
            }

            // Every unit type, including ERV, gets an error code signal.
            numSignalsToAdd++;  // IU_S_ERROR_CODE
            // Chillers count an external temperature here, separate from the KNX
            // external-temperature signal counted for IU, AHU and EHS above.
            if (unit.Type == SmUnitType.CHILLER)
            {
                numSignalsToAdd++; // IU_S_CONDENSING_TEMP
                numSignalsToAdd++; // IU_S_EXTERNAL_TEMP
            }
            // AHU gets the cooling expansion temperature but not the heating one below.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                numSignalsToAdd++; // IU_S_MACH_EXP_COOL_TEMP
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                numSignalsToAdd++; // IU_S_MACH_EXP_HEAT_TEMP
            }
            // These three machine temperatures and the SM3 fan speed below are counted for every
            // unit type.
            numSignalsToAdd++; // IU_S_MACH_AIR_TEMP
            numSignalsToAdd++; // IU_S_MACH_DTC_TEMP
            numSignalsToAdd++; // IU_S_MACH_CTA_TEMP
            if (unit.Type == SmUnitType.IU)  // SM2.1
            {
                numSignalsToAdd++; // IU_S_FAN_SPEED_SM2
            }
            numSignalsToAdd++; // IU_S_FAN_SPEED_SM3

            // The enthalpy and reduced-enthalpy integers apply to HE, HT and EHS.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_S_ENTHALPY_INT
                numSignalsToAdd++; // IU_S_REDUCED_ENTHALPY_C_INT
            }

            // Comfort and manual-cooling integers are limited to HE and HT; EHS gets warm-up
            // integers instead.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                numSignalsToAdd++; // IU_S_COMFORT_INT
                numSignalsToAdd++; // IU_S_MANUAL_COOLING_INT
            }

            if (unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_S_MORNING_WARMUP_INT
                numSignalsToAdd++; // IU_S_EVENING_WARMUP_INT
            }

            // Six more integer status signals are shared by HE, HT and EHS.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_S_LOWFLOOR_TEMP_INT
                numSignalsToAdd++; // IU_S_SCREED_DRYING_INT
                numSignalsToAdd++; // IU_S_HIGH_RECIRCULATION_PRESS_INT
                numSignalsToAdd++; // IU_S_FREQUENCY_OPTIMUM_INT
                numSignalsToAdd++; // IU_S_SMART_ECO_INT
                numSignalsToAdd++; // IU_S_PUMP_SPEED_INT
            }

            if (unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_S_ELECTRIC_TANK_OFF_INT
                numSignalsToAdd++; // IU_S_PUMP_SPEED_REQUEST_INT
            }

            // The else-if chain gives each of HE, HT and EHS exactly one control/status pair;
            // other types get none.
            if (unit.Type == SmUnitType.HE)
            {
                numSignalsToAdd++; // IU_C_ENTHALPY
                numSignalsToAdd++; // IU_S_ENTHALPY
            }
            else if (unit.Type == SmUnitType.HT)
            {
                numSignalsToAdd++; // IU_C_COMFORT
                numSignalsToAdd++; // IU_S_COMFORT
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_C_MORNING_WARMUP
                numSignalsToAdd++; // IU_S_MORNING_WARMUP
            }

            // Enthalpy adjust needs a control, a status and a button signal, so these three types
            // add 3 here.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_C_ENTHALPY_ADJUST
                numSignalsToAdd++; // IU_S_ENTHALPY_ADJUST
                numSignalsToAdd++; // IU_S_ENTHALPY_BUTTON
            }

            // The second else-if chain adds 2 for HE, HT or EHS and 3 for CHILLER, because
            // chillers have only control signals here.
            if (unit.Type == SmUnitType.HE)
            {
                numSignalsToAdd++; // IU_C_REDUCED_ENTHALPY
                numSignalsToAdd++; // IU_S_REDUCED_ENTHALPY
            }
            else if (unit.Type == SmUnitType.HT)
            {
                numSignalsToAdd++; // IU_C_MANUAL_COOLING
                numSignalsToAdd++; // IU_S_MANUAL_COOLING
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                numSignalsToAdd++; // IU_C_EVENING_WARMUP
                numSignalsToAdd++; // IU_S_EVENING_WARMUP
            }
            else if(unit.Type == SmUnitType.CHILLER)
            {
                numSignalsToAdd++; // IU_C_SMART_ECO
                numSignalsToAdd++; // IU_C_FREQUENCY_OPTIMUM
                numSignalsToAdd++; // IU_C_HIGH_RECIRCULATION_PRESS
            }
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // The value of SIG_KNX_SM_IU_C_MODE_COOLSTORAGE itself is added rather than 1, so
                // the ERV total depends on that constant's number.
                numSignalsToAdd += SIG_KNX_SM_IU_C_MODE_COOLSTORAGE;
            }
            return numSignalsToAdd;
        }

        /// <summary>
        /// Returns the first configuration id free after every unit numbered below selectedUnit. It
        /// takes the highest ConfigID among objects whose UnitID is smaller and adds one. For
        /// example, if units 0 and 1 own ConfigIDs up to 41, selectedUnit 2 gives 42. Objects of
        /// the selected unit and of later units are ignored.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            List<SMObject> objects = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            // With no object from any lower unit, insertion starts at 0.
            if (objects.Count == 0)
            {
                return 0;
            }
            // Descending order followed by First picks the largest ConfigID; the object is copied
            // with the SMObject constructor only to read that id.
            SMObject obj = new SMObject(objects.OrderByDescending(x => x.ConfigID).First());

            return obj.ConfigID + 1;
        }
        /// <summary>
        /// The sender is cast straight to OperatingMode, so raising this handler with any other
        /// sender type throws an InvalidCastException.
        /// </summary>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            mInternal.OperatingModeConfig = (OperatingMode)sender;

            // ToList copies both lists before InitializeUnitsConfig clears them, so
            // RestoreUserConfig still receives the signals as they were before the change.
            List<KnxComObject> OldMachineSignals = mInternal.KnxObjects.ToList();
            List<SMObject> OldUnitsSignals = mExternal.SmObjects.ToList();

            // The new setting is stored first so the regenerated signals are built with it.
            InitializeUnitsConfig();

            RestoreUserConfig(OldMachineSignals, OldUnitsSignals);
        }
        /// <summary>
        /// Same snapshot, rebuild and restore sequence as UpdateOpMode, driven by a FanSpeed
        /// sender.
        /// </summary>
        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            List<KnxComObject> OldMachineSignals = mInternal.KnxObjects.ToList();
            List<SMObject> OldUnitsSignals = mExternal.SmObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(OldMachineSignals, OldUnitsSignals);
        }

        /// <summary>
        /// Same sequence again; the sender must be a VanePosition.
        /// </summary>
        private void UpdateVanePos(object sender, EventArgs e)
        {
            mInternal.VanePositionConfig = (VanePosition)sender;
            List<KnxComObject> OldMachineSignals = mInternal.KnxObjects.ToList();
            List<SMObject> OldUnitsSignals = mExternal.SmObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(OldMachineSignals, OldUnitsSignals);
        }
        
        /// <summary>
        /// Same sequence for the KNX temperature sensor setting, whose Enabled flag decides whether
        /// GetSignalsToAdd counts the external temperature signal.
        /// </summary>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (TempSensor)sender;
            List<KnxComObject> OldMachineSignals = mInternal.KnxObjects.ToList();
            List<SMObject> OldUnitsSignals = mExternal.SmObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(OldMachineSignals, OldUnitsSignals);
        }

        /// <summary>
        /// The mode is written before the rebuild because GetDPTString reads
        /// mExternal.TemperatureMode to pick the 9.001 or 9.027 label.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (SMTemperatureMode)sender;
            List<KnxComObject> OldMachineSignals = mInternal.KnxObjects.ToList();
            List<SMObject> OldUnitsSignals = mExternal.SmObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(OldMachineSignals, OldUnitsSignals);

            // This is the only Update handler that calls UpdateNeedSave again after
            // RestoreUserConfig; InitializeUnitsConfig already called it once during the rebuild.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Discards every machine and unit signal and regenerates them. Broadcast signals are
        /// created first (with argument 0), then outdoor-unit signals, then each enabled unit in
        /// UnitList order. The grid is refreshed afterwards and the project is marked as needing a
        /// save. Any user changes not restored afterwards are lost, which is why the Update
        /// handlers take snapshots before calling this method.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            mInternal.KnxObjects.Clear();
            mExternal.SmObjects.Clear();
            CreateBroadcastSignals(0);
            InitializeOUSignals();
            for (int i = 0; i < mExternal.UnitList.Count; i++)
            {
                // Disabled units keep their place in UnitList but get no signals at all.
                if (mExternal.UnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.UnitList[i]);
                }
            }

            // The grid and save-state handlers are called directly with an empty string as sender
            // and fresh EventArgs, since no real event triggered them.
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }
    }

}
