/*
 * Turns group, unit, virtual and energy-meter signals into packed integer IDs and viewer text, and
 * parses gateway names and fields into the indices those IDs are built from. The name parsers give
 * zero-based GroupID, UnitID and G50ID values, and ConstructMEExternalID packs those fields of a
 * MeObject, together with a status flag and a signal index, into one integer.
 * CreateSignalViewerLineNoPrefix takes that ID and range-checks a value for the signal. It then
 * writes the ID as eight hex digits, followed by "=" and the value. GetSignalAllowedValues returns
 * the CSV remark for the same signal indices, and most of its ranges match the viewer checks. The
 * class holds only constants, so its methods share no mutable state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// A static helper that holds signal index constants and conversion routines. Each method
    /// depends only on its arguments and the constants below.
    /// </summary>
    internal static class JalvirixMe
    {
        /// <summary>
        /// Group signal indices run from 0x00 to 0x30. Group IDs keep only the low 7 bits of the
        /// signal index, and that covers this whole range. These are the SignalIndex values that
        /// CreateSignalViewerLineNoPrefix and GetSignalAllowedValues switch on when the unit ID is
        /// -1.
        /// </summary>
        public const int SIGNAL_DRIVE = 0x0000,
                         SIGNAL_MODE = 0x0001,
                         SIGNAL_FANSPEED = 0x0002,
                         SIGNAL_AIRDIRECTION = 0x0003,
                         SIGNAL_SETTEMP = 0x0004,
                         SIGNAL_INLETTEMP = 0x0005,
                         SIGNAL_VENTILATION = 0x0006,
                         SIGNAL_REMOCON = 0x0007,
                         SIGNAL_FANTIME = 0x0008,
                         SIGNAL_ERRORSIGN = 0x0009,
                         SIGNAL_ALARMCODE = 0x000A,
                         SIGNAL_ERRORSIGN_TRIGGER = 0x000B,
                         SIGNAL_MODEL = 0x000C,
                         SIGNAL_DRIVEITEM = 0x000D,
                         SIGNAL_MODELITEM = 0x000E,
                         SIGNAL_SETTEMPITEM = 0x000F,
                         SIGNAL_FILTERITEM = 0x0010,
                         SIGNAL_AIRDIRITEM = 0x0011,
                         SIGNAL_FAMSPEEDITEM = 0x0012,
                         SIGNAL_TIMERITEM = 0x0013,
                         SIGNAL_SETBACKCTRL = 0x0014,
                         SIGNAL_COOLMIN = 0x0015,
                         SIGNAL_COOLMAX = 0x0016,
                         SIGNAL_HEATMIN = 0x0017,
                         SIGNAL_HEATMAX = 0x0018,
                         SIGNAL_AUTOMIN = 0x0019,
                         SIGNAL_AUTOMAX = 0x001A,
                         SIGNAL_SETTEMP1 = 0x001B,
                         SIGNAL_SETTEMP2 = 0x001C,
                         SIGNAL_SETTEMP3 = 0x001D,
                         SIGNAL_SETTEMP4 = 0x001E,
                         SIGNAL_SETTEMP5 = 0x001F,
                         SIGNAL_ROOMHUMIDTY = 0x0020,
                         SIGNAL_BRIGHTNESS = 0x0021,
                         SIGNAL_OCCUPANCY = 0x0022,
                         SIGNAL_OUTDOORTEMP = 0x0023,
                         SIGNAL_FILTERSIGN = 0x0024,
                         SIGNAL_FILTERSIGN_TRIGGER = 0x0025,
                         SIGNAL_AUTOMODESWEX = 0x0026,
                         SIGNAL_INT_AMBTEMP = 0x0027,
                         SIGNAL_INT_SETTEMP = 0x0028,
                         SIGNAL_MODE_IC = 0x0029,
                         SIGNAL_MODE_LOSSNAY = 0x002A,
                         SIGNAL_MODE_ATW = 0x002B,
                         SIGNAL_FANSPEED_IC = 0x002C,
                         SIGNAL_FANSPEED_LOSSNAY = 0x002D,
                         SIGNAL_ONOFF_COOL = 0x002E,
                         SIGNAL_ONOFF_HEAT = 0x002F,
                         SIGNAL_FANTIME_DIGITS = 0x0030;

        /// <summary>
        /// Unit signals have their own index space, and the alarm code uses 0, the same number as
        /// SIGNAL_DRIVE. Which meaning applies is decided by the unit ID: -1 selects the group
        /// switch, and any other value selects this unit signal.
        /// </summary>
        public const int SIGNAL_IUOU_ALARMCODE = 0x0000;

        /// <summary>
        /// The consumption indices continue the group numbering from 0x31. Neither
        /// CreateSignalViewerLineNoPrefix nor GetSignalAllowedValues has a case for 0x31 to 0x39,
        /// so they give an empty string and null for them. The two energy input indices restart at
        /// 0. They are small values that the energy-meter overload of ConstructMEExternalID adds
        /// after its fixed offset.
        /// </summary>
        public const int SIGNAL_CONS_TODAY_HEAT = 0x0031,
                         SIGNAL_CONS_TODAY_COOL = 0x0032,
                         SIGNAL_CONS_TODAY = 0x0033,
                         SIGNAL_CONS_YEST_HEAT = 0x0034,
                         SIGNAL_CONS_YEST_COOL = 0x0035,
                         SIGNAL_CONS_YESTERDAY = 0x0036,
                         SIGNAL_CONS_TOTAL_HEAT = 0x0037,
                         SIGNAL_CONS_TOTAL_COOL = 0x0038,
                         SIGNAL_CONS_TOTAL = 0x0039,
                         SIGNAL_ENERGY_CONS_INPUT_INC = 0x0000,
                         SIGNAL_ENERGY_CONS_INPUT_ABS = 0x0001;

        //Returns the node number used for the signal
        public static int GetSignalNodeNumber(int signalIndex)
        {
            // Every index maps to index + 1, so node numbers start at 1; for example
            // SIGNAL_FANSPEED (2) gives node 3.
            return signalIndex == SIGNAL_DRIVE ? 1 : signalIndex + 1;
        }

        //Data compounded from using the gateway naming method and the G50 id as a reference
        public static int ConstructMEExternalID(MeObject relatedMEObject)
        {
            // Exactly one of three branches assigns this value: a non-virtual group, a non-virtual
            // indoor or outdoor unit, or a virtual object.
            int externalID;
            // Group IDs are zero-based, so 1 is added before encoding. A GroupID of -1 gives 0,
            // but that value is only used in the group branch, which excludes -1.
            int groupId = relatedMEObject.GroupID + 1;

            // Both non-virtual branches share the upper layout. G50ID starts at bit 14, a group or
            // unit number starts at bit 8, and bit 7 is set when the object is not a status
            // object. GroupID decides between the group encoding and the unit encoding.
            if (!relatedMEObject.IsVirtual)
            {
                // Only 6 bits of the group number are kept, so group numbers from 64 up wrap
                // around. For example, 64 & 0x3F is 0.
                int g50Bin = relatedMEObject.G50ID << 14,
                    groupBin = (groupId & 0x3F) << 8,
                    isStatusBin = Convert.ToInt32(!relatedMEObject.IsStatus) << 7;

                //Group
                if (relatedMEObject.GroupID != -1)
                {
                    // Masking to 7 bits keeps the signal index below bit 7, so it cannot change
                    // the status flag.
                    int signalIndexBin = (relatedMEObject.SignalIndex & 0x7F);
                    // For example, G50ID 1, GroupID 4, a status object and SIGNAL_FANSPEED give
                    // 0x4000 | 0x500 | 0 | 2 = 0x4502.
                    externalID = g50Bin | groupBin | isStatusBin | signalIndexBin;
                }

                //Indoor/Outdoor Unit

                else
                {
                    // uId holds the unit number, already shifted up to bit 8. rhBinary holds the
                    // outdoor flag at bit 5.
                    int uId, rhBinary;

                    // Unit IDs of 50 (0x32) and above are outdoor units. GetUnidIdxFromUnitName
                    // adds that same offset. They restart numbering at 1 and set the 0x20 flag.
                    if (relatedMEObject.UnitID >= 0x32)
                    {
                        // For example, UnitID 51 is what GetUnidIdxFromUnitName returns for
                        // "Outdoor Unit 2". It encodes as unit number 51 - 50 + 1 = 2, shifted to
                        // 0x200, and this flag is set.
                        rhBinary = 0x20;
                        uId = (relatedMEObject.UnitID - 0x32 + 1) << 8;
                    }
                    else
                    {
                        // Indoor units leave bit 5 clear. For example, UnitID 2 comes from "Indoor
                        // Unit 3" and encodes as unit number 3, shifted to 0x300.
                        rhBinary = 0x00;
                        uId = (relatedMEObject.UnitID + 1) << 8;
                    }

                    // Unlike the group branch, the signal index is not masked here. Any value of
                    // 0x20 or more would merge into the flag bits.
                    int signalIndexBin = relatedMEObject.SignalIndex;
                    // The 0x40 is added after the OR, so it carries into higher bits if bit 6 is
                    // already set. For example, G50ID 0, UnitID 52, a status object and signal 0
                    // give (0x300 | 0x20) + 0x40 = 0x360.
                    externalID = (g50Bin | uId | isStatusBin | rhBinary | signalIndexBin) + 0x40;
                }
            }
            else
            {
                // Virtual objects carry no group or unit bits. Only the controller, the status
                // flag and the signal index are encoded.
                int g50Bin = relatedMEObject.G50ID << 14,
                    isStatusBin = Convert.ToInt32(!relatedMEObject.IsStatus) << 7,
                    signalIndexBin = (relatedMEObject.SignalIndex & 0x7F);
                // For example, G50ID 2, a command object (IsStatus false) and SIGNAL_MODE give
                // 0x8000 | 0x80 | 1 = 0x8081.
                externalID = g50Bin | isStatusBin | signalIndexBin;
            }
            // A G50ID of 131072 (2^17) or more is shifted into the sign bit, and the ID comes out
            // negative.
            return externalID;
        }

        /// <summary>
        /// This overload is for energy meters. Parts are added, not ORed, so an oversized
        /// meterIndex or signalIndex carries into the next field. For example, line 1, meter 2 and
        /// SIGNAL_ENERGY_CONS_INPUT_ABS give 0x4000 + 0x200 + 0xD0 + 1 = 0x42D1.
        /// </summary>
        public static int ConstructMEExternalID(int line, int signalIndex, int meterIndex)
        {
            // The line number takes the same position, bit 14 and up, that G50ID takes in the
            // MeObject overload. Meter IDs therefore sit in the same per-controller range as group
            // and unit IDs.
            return (line << 14) + (meterIndex << 8) + 0xC0 + 0x10 + signalIndex;
        }

        //New method for generating ME object signals
        public static string CreateSignalViewerLineNoPrefix(MeObject meObject, string value)
        {
            // An empty result means no line was produced. That happens when the range check fails,
            // when the signal index has no case, or when an exception is caught.
            string s = "";
            // Any exception raised while encoding or checking, for example from
            // ConstructMEExternalID or TypeUtils, is logged and returned as an empty string
            // instead of reaching the caller.
            try
            {
                // Every case shares f and nValue. A case fills one of them through its range check
                // and reads it only when the check passes.
                float f;
                int nValue;

                // The ID depends only on meObject. It is computed once, before any value check, so
                // it is computed even when the value is later rejected.
                int ExternalId = ConstructMEExternalID(meObject);
                // The "X" format gives uppercase hex digits with no "0x" prefix and no leading
                // zeros. The padding below supplies the fixed width.
                string hexExternalId = ExternalId.ToString("X");
                // The ID is padded to 8 hex digits; for example, 0x4502 becomes "00004502".
                hexExternalId = hexExternalId.PadLeft(8, '0');

                //Group-specific signals
                if (meObject.UnitID == -1)
                {
                    // Each case range-checks the value through TypeUtils and then formats
                    // "ID=value". Integer signals use CheckInteger, and temperatures use
                    // CheckFloat. Both are given the minimum and then the maximum.
                    switch (meObject.SignalIndex)
                    {
                        // For example, value "1" for a status drive object with G50ID 1 and
                        // GroupID 4 has ID 0x4500 and gives "00004500=1".
                        case SIGNAL_DRIVE:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_MODE:
                        {
                            // The range 0..9 covers the ten indoor-unit modes. Group type is not
                            // looked at here, while GetSignalAllowedValues gives LC, BU and WH
                            // groups shorter lists.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 9)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_FANSPEED:
                        {
                            // The range is fixed at 0..4. It does not depend on the group type or
                            // the number of fan speeds, both of which GetSignalAllowedValues takes
                            // into account for its remark.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 4)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_AIRDIRECTION:
                        {
                            // The range 0..6 covers Auto through Swing in the air-direction
                            // remark.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 6)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_SETTEMP:
                        {
                            // The accepted range is 5..90.
                            if (!TypeUtils.CheckFloat(value, out f, 5, 90)) break;
                            // For example, "22.5" passes and gives "...=22.5" under a culture that
                            // uses a dot. "4" fails because it is below the lower bound of 5.
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_INLETTEMP:
                        {
                            // Floats are turned into text by string concatenation, so the decimal
                            // separator follows the current culture.
                            if (!TypeUtils.CheckFloat(value, out f, 0, 99.9f)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_VENTILATION:
                        {
                            // The range 0..2 matches the Off, Low and High ventilation values.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 2)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_REMOCON:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_FANTIME:
                        {
                            // Up to six digits are accepted, which matches the "0..999999" remark.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 999999)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_ERRORSIGN:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_ALARMCODE:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 9999)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_ERRORSIGN_TRIGGER:
                        {
                            // Trigger signals accept only 1, because writing the trigger is the
                            // action itself.
                            if (!TypeUtils.CheckInteger(value, out nValue, 1, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_MODEL:
                        {
                            // The accepted range 0..22 matches the 23 entries in the SIGNAL_MODEL
                            // remark.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 22)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_DRIVEITEM:
                        {
                            // The eight item permission signals, SIGNAL_DRIVEITEM through
                            // SIGNAL_SETBACKCTRL, all take 0 or 1. These are the Allow and Not
                            // allow values of their remark.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_MODELITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_SETTEMPITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_FILTERITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_AIRDIRITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_FAMSPEEDITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_TIMERITEM:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_SETBACKCTRL:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_COOLMIN:
                        {
                            // The cool, heat and auto limit signals all share 4.5..35. That is
                            // narrower than the 4.5..90 used by the five preset setpoints further
                            // down.
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_COOLMAX:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_HEATMIN:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_HEATMAX:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_AUTOMIN:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_AUTOMAX:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 35)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_SETTEMP1:
                        {
                            // The preset setpoints start at 4.5, while SIGNAL_SETTEMP starts at 5.
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_SETTEMP2:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_SETTEMP3:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_SETTEMP4:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_SETTEMP5:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_ROOMHUMIDTY:
                        {
                            // Humidity is checked as an integer percentage from 0 to 100.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 100)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_BRIGHTNESS:
                        {
                            // Brightness is a two-state value: 0 for dark and 1 for bright.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_OCCUPANCY:
                        {
                            // Occupancy is a two-state value: 0 for absence and 1 for occupancy.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_OUTDOORTEMP:
                        {
                            // Outdoor temperature has the same 0..99.9 range as inlet temperature.
                            // Because the range starts at 0, a negative reading fails the check
                            // and gives no line.
                            if (!TypeUtils.CheckFloat(value, out f, 0, 99.9f)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_FILTERSIGN:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_FILTERSIGN_TRIGGER:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 1, 1)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_AUTOMODESWEX:
                        {
                            // The range 0..2 covers disabled, auto with a single setpoint and auto
                            // with a dual setpoint.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 2)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                        case SIGNAL_INT_AMBTEMP:
                        {
                            if (!TypeUtils.CheckFloat(value, out f, 0, 99.9f)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_INT_SETTEMP:
                        {
                            // The internal setpoint uses the same 4.5..90 bounds as the five
                            // preset setpoints.
                            if (!TypeUtils.CheckFloat(value, out f, 4.5f, 90)) break;
                            s = hexExternalId + "=" + f;
                            break;
                        }

                        case SIGNAL_MODE_IC:
                        {
                            // This uses the same 0..9 range and ten-mode list as SIGNAL_MODE. Here
                            // the signal itself fixes the list, with no group-type choice.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 9)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_MODE_LOSSNAY:
                        {
                            // The three modes match the LC list shown for SIGNAL_MODE.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 2)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_MODE_ATW:
                        {
                            // The five modes match the BU and WH list shown for SIGNAL_MODE.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 4)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_FANSPEED_IC:
                        {
                            // These are the same five speeds as the default four-speed list with
                            // Auto.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 4)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_FANSPEED_LOSSNAY:
                        {
                            // The accepted range starts at 1 because this fan speed has no 0
                            // (Auto) value.
                            if (!TypeUtils.CheckInteger(value, out nValue, 1, 2)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_ONOFF_COOL:
                        {
                            // The on/off cool and on/off heat signals both take an integer from 0
                            // to 100.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 100)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_ONOFF_HEAT:
                        {
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 100)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }
                        case SIGNAL_FANTIME_DIGITS:
                        {
                            // The range 0..99 matches the "0..99" remark for this signal.
                            if (!TypeUtils.CheckInteger(value, out nValue, 0, 99)) break;
                            s = hexExternalId + "=" + nValue;
                            break;
                        }

                    }
                }
                //General unit signals
                else
                {
                    // For units, only the alarm code signal produces a line. Every other index
                    // returns an empty string.
                    if (meObject.SignalIndex == SIGNAL_IUOU_ALARMCODE &&
                        TypeUtils.CheckInteger(value, out nValue, 0, 9999))
                        s = hexExternalId + "=" + nValue;
                }
                // This line is reached for every index, including those without a case, and for
                // them s is still empty.
                return s;
            }
            catch (Exception exception)
            {
                // The partial line is logged for context. The caller still gets an empty string.
                SessionLog.WriteError("Unable to Create the Signal Viewer line. Line: " + s + ". Error: " + exception.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the position of the matching enabled group within its controller's list, or -1
        /// when there is none. G50ID must be a valid index into controllers, or the list access
        /// throws.
        /// </summary>
        internal static int GetRelativeGroupIndex(MeObject relatedMEObject, List<MeController> controllers)
        {
            //System groups do not have any group index, so the system index (G50ID) will be the one bound
            if(relatedMEObject.GroupID == -1) return controllers[relatedMEObject.G50ID].Groups.FindIndex(x => x.Enabled && x.G50Iindex == relatedMEObject.G50ID);
            // For a group object, the match compares Idx with GroupID among enabled groups only.
            // The result is a position in the list, not the group number. It can differ from
            // GroupID when groups before it are missing or disabled, and it is -1 when nothing
            // matches.
            return controllers[relatedMEObject.G50ID].Groups.FindIndex(x => x.Enabled && x.Idx == relatedMEObject.GroupID);
        }

        //Creates the list of allowed values shown as remarks in the CSV
        internal static string GetSignalAllowedValues(int signalIndex, MEGroupType type, int numFanSpeed = 4, int unitId = -1)
        {
            //Group signals
            if (unitId == -1)
            {
                // Each case returns fixed remark text. Ranges use a comma as the decimal mark, as
                // in "4,5..35", whatever the current culture is.
                switch (signalIndex)
                {
                    // The remarks mostly describe the same ranges that
                    // CreateSignalViewerLineNoPrefix accepts for the same index.
                    case SIGNAL_DRIVE:
                        return "0-Off, 1-On";

                    case SIGNAL_MODE:
                    {
                        // LC, BU and WH groups use their own mode sets. All other types get the
                        // indoor-unit list.
                        if (type == MEGroupType.LC)
                            return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                        // BU and WH share the five water modes, the same list returned for
                        // SIGNAL_MODE_ATW.
                        if (type == MEGroupType.BU || type == MEGroupType.WH)
                            return
                                "0-Hot_Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                        return
                            "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Auto Heat, 6-Auto Cool, 7-Setback, 8-Setbackheat, 9-Setbackcool";
                    }

                    case SIGNAL_FANSPEED:
                    {
                        // LC groups have no Auto fan speed, so their lists start at 1.
                        if (type == MEGroupType.LC)
                        {
                            // numFanSpeed chooses how many speeds are listed. Any value other than
                            // 2 or 3 gets the four-speed list, including the default 4 and the 0
                            // that GetFanSpeedFromString returns for "NONE".
                            if (numFanSpeed == 2)
                                return "1-Mid2, 2-High";
                            if (numFanSpeed == 3)
                                return "1-Mid2, 2-Mid1, 3-High";
                            return "1-Low, 2-Mid2, 3-Mid1, 4-High";
                        }
                        // Lists for other types put 0-Auto ahead of the speeds. For example,
                        // numFanSpeed 3 gives Auto, Mid2, Mid1 and High.
                        if (numFanSpeed == 2)
                            return "0-Auto, 1-Mid2, 2-High";
                        if (numFanSpeed == 3)
                            return "0-Auto, 1-Mid2, 2-Mid1, 3-High";
                        return "0-Auto, 1-Low, 2-Mid2, 3-Mid1, 4-High";
                    }

                    case SIGNAL_AIRDIRECTION:
                        return "0-Auto, 1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical, 6-Swing";

                    case SIGNAL_SETTEMP:
                        // The lower bound of 5 in this remark matches the CheckFloat range for
                        // SIGNAL_SETTEMP.
                        return "5..90";

                    case SIGNAL_INLETTEMP:
                        // The comma is the decimal mark, so this reads as 0 to 99.9.
                        return "0..99,9";

                    case SIGNAL_VENTILATION:
                        return "0-Off, 1-Low, 2-High";

                    case SIGNAL_REMOCON:
                        return "0-Permit, 1-Prohibit";

                    case SIGNAL_FANTIME:
                        return "0..999999";

                    case SIGNAL_ERRORSIGN:
                        return "0-No error; 1-Group error";

                    // The remark also lists -1, while the signal viewer range check accepts only
                    // 0..9999.
                    case SIGNAL_ALARMCODE:
                        return "-1: Comm Error, 0..9999: Group Error Code";

                    case SIGNAL_ERRORSIGN_TRIGGER:
                        return "1-Reset the error";

                    case SIGNAL_MODEL:
                        return
                            "0-IC, 1-KIC, 2-AIC, 3-LC, 4-FU, 5-BU, 6-WH, 7-CEh, 8-DC, 9-AHC, 10-RC, 11-ME, 12-RC, 13-URC, 14-GW, 15-TR, 16-AN, 17-GR, 18-SR, 19-ST, 20-SC, 21-??, 22-NONE";

                    // All eight item permission signals return this same remark.
                    case SIGNAL_DRIVEITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_MODELITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_SETTEMPITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_FILTERITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_AIRDIRITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_FAMSPEEDITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_TIMERITEM:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_SETBACKCTRL:
                        return "0-Allow, 1-Not allow";

                    case SIGNAL_COOLMIN:
                        return "4,5..35";

                    case SIGNAL_COOLMAX:
                        return "4,5..35";

                    case SIGNAL_HEATMIN:
                        return "4,5..35";

                    case SIGNAL_HEATMAX:
                        return "4,5..35";

                    case SIGNAL_AUTOMIN:
                        return "4,5..35";

                    case SIGNAL_AUTOMAX:
                        return "4,5..35";

                    case SIGNAL_SETTEMP1:
                        return "4,5..90";

                    case SIGNAL_SETTEMP2:
                        return "4,5..90";

                    case SIGNAL_SETTEMP3:
                        return "4,5..90";

                    case SIGNAL_SETTEMP4:
                        return "4,5..90";

                    case SIGNAL_SETTEMP5:
                        return "4,5..90";

                    case SIGNAL_ROOMHUMIDTY:
                        return "0..100";

                    case SIGNAL_BRIGHTNESS:
                        return "0: Dark, 1: Bright";

                    case SIGNAL_OCCUPANCY:
                        return "0: Absence, 1:Occupancy";

                    case SIGNAL_OUTDOORTEMP:
                        return "0..99,9";

                    case SIGNAL_FILTERSIGN:
                        return "0-Ok, 1-Dirty";

                    case SIGNAL_FILTERSIGN_TRIGGER:
                        return "1-Reset the filter";

                    case SIGNAL_AUTOMODESWEX:
                        return "0-Disable; 1-Auto with single setpoint; 2-Auto with dual setpoint";

                    case SIGNAL_INT_AMBTEMP:
                        return "0..99,9";

                    case SIGNAL_INT_SETTEMP:
                        return "4,5..90";

                    // This is the same list as the indoor-unit SIGNAL_MODE remark, without any
                    // choice by group type.
                    case SIGNAL_MODE_IC:
                        return
                            "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Auto Heat, 6-Auto Cool, 7-Setback, 8-Setbackheat, 9-Setbackcool";

                    case SIGNAL_MODE_LOSSNAY:
                        return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";

                    case SIGNAL_MODE_ATW:
                        return "0-Hot_Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";

                    case SIGNAL_FANSPEED_IC:
                        return "0-Auto, 1-Low, 2-Mid2, 3-Mid1, 4-High";

                    case SIGNAL_FANSPEED_LOSSNAY:
                        // The list starts at 1, in line with the 1..2 range the viewer accepts.
                        return "1-Low, 2-High";

                    case SIGNAL_ONOFF_COOL:
                        return "0..100";

                    case SIGNAL_ONOFF_HEAT:
                        return "0..100";

                    case SIGNAL_FANTIME_DIGITS:
                        return "0..99";

                    default:
                        // Unknown indices give null, and that includes the consumption signals
                        // 0x31 to 0x39. The viewer line builder gives an empty string for them
                        // instead.
                        return null;
                }
            }

            //Unit signals
            return signalIndex == SIGNAL_IUOU_ALARMCODE ? "0..9999 (0 = no alarm)" : null;
        }

        //Converts the network gateway's field for fan speed into a number
        internal static int GetFanSpeedFromString(string fanSpeed, string FanExLow)
        {
            // Any exception here falls back to 4, for example the one thrown by calling ToString
            // on a null fanSpeed or FanExLow.
            try
            {
                // Calling ToString on a null argument throws, which sends control to the catch and
                // its result of 4.
                string actValue = fanSpeed.ToString();
                // This check runs before the switch, so it wins even over "NONE".
                if (FanExLow.ToString() == "ENABLE") return 3;
                switch (actValue)
                {
                    // "NONE" and any unknown text both give 0. GetSignalAllowedValues treats 0
                    // like 4, because it special-cases only 2 and 3.
                    case "NONE":
                        return 0;

                    case "2STAGES":
                        return 2;

                    case "3STAGES":
                        return 3;

                    case "4STAGES":
                        return 4;

                    default:
                        return 0;
                }
            }
            catch
            {
                // This fallback equals the default numFanSpeed of GetSignalAllowedValues, so the
                // four-speed list is used either way.
                return 4;
            }
        }

        //Converts the JSON model field into an enumerated value
        internal static MEGroupType GetModelIdxFromString(string model)
        {
            // A null model matches no case and falls through to the default.
            try
            {
                switch (model)
                {
                    case "IC":
                        return MEGroupType.IC;

                    case "LC":
                        return MEGroupType.LC;

                    case "FU":
                        return MEGroupType.FU;

                    case "BU":
                        return MEGroupType.BU;

                    case "WH":
                        return MEGroupType.WH;

                    case "CEh":
                        return MEGroupType.CEH;

                    // KIC and AIC are folded into IC, so a caller can no longer tell the three
                    // apart.
                    case "KIC":
                        return MEGroupType.IC;

                    case "AIC":
                        return MEGroupType.IC;

                    // Any other text becomes SYS_COMPONENT. That includes model names such as DC
                    // or AHC that appear in the SIGNAL_MODEL remark.
                    default:
                        return MEGroupType.SYS_COMPONENT;
                }
            }
            catch
            {
                return MEGroupType.IC;
            }
        }

        /// <summary>
        /// Only the legacy 5.x mode DPT has a description. Every other DPT gives an empty string.
        /// </summary>
        internal static object GetDPTDescription(BaseDptHvac dpt)
        {
            // The return type is object, although both branches return a string.
            switch (dpt)
            {
                case BaseDptHvac.DPT_5X_LEG_ME:
                    return "Legacy 5.x - (0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto)";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Parses names such as "G12" or "G12 - Office" into a zero-based index, so both give 11.
        /// "-" and unit names give -1.
        /// </summary>
        public static short GetGroupIdFromGroupName(string value)
        {
            // The result is -1 for "-" and for unit names. ConstructMEExternalID takes GroupID -1
            // to mean a unit rather than a group.
            short idx = -1;
            // A name containing "-" must have " -" after the number. Otherwise IndexOf returns -1
            // and Substring throws.
            if (value != "-")
            {
                //Indoor/Outdoor Unit case

                if (value.StartsWith("Indoor Unit") || value.StartsWith("Outdoor Unit"))
                    return -1;
                
                //Group case

                if (!value.Contains("-"))
                    idx = (short)( Convert.ToInt16(value.Substring(1)) - 1);
                else
                    idx = (short)(Convert.ToInt16(value.Substring(1, value.IndexOf(" -") - 1)) - 1);
            }
            // For example, "G1" gives 0, which ConstructMEExternalID later encodes as group number
            // 1.
            return idx;
        }

        /// <summary>
        /// "Indoor Unit 3" gives 2 and "Outdoor Unit 2" gives 51, because outdoor units are offset
        /// by 50. This matches the 0x32 split in ConstructMEExternalID. Other names give -1.
        /// </summary>
        public static short GetUnidIdxFromUnitName(string value)
        {
            // "-" and any name without an "Indoor Unit" or "Outdoor Unit" prefix fall through to
            // -1.
            if (value != "-")
            {
                if (value.StartsWith("Indoor Unit") || value.StartsWith("Outdoor Unit"))
                {
                    // The number starts 6 characters after the first space. That covers "Unit " in
                    // both "Indoor Unit 3" and "Outdoor Unit 2".
                    short idx = Convert.ToInt16(value.Substring(value.IndexOf(" ") + 6));

                    // For example, "Outdoor Unit 2" reads 2, then 50 is added to give 52, and 51
                    // is returned.
                    if (value.Contains("Outdoor Unit"))
                        idx += 0x32; //if it's from an Outdoor Unit, then its index starts from 50

                    // The subtraction comes after the outdoor offset. Indoor numbers therefore
                    // become zero-based from 0, and outdoor numbers start at 50 (0x32).
                    return (short) (idx - 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// The result is true only for names that start with "Indoor Unit". "-", outdoor names and
        /// group names give false.
        /// </summary>
        public static bool GetIndoorFlagFromUnitName(string value)
        {
            return value != "-" && value.StartsWith("Indoor Unit");
        }

        /// <summary>
        /// Takes the second space-separated word as a one-based number; for example, "Controller 2"
        /// gives 1. A name without a second word throws, and "-" gives -1.
        /// </summary>
        public static short GetIndexFromControllerName(string value)
        {
            short idx = -1;
            if (value != "-")
            {
                // Only the second word is read, so "Controller 2 extra" also gives 1. A second
                // word that is not a number makes Convert.ToInt16 throw.
                idx = (short) (Convert.ToInt16(value.Split(' ')[1]) - 1);
            }
            return idx;
        }
    }
}
