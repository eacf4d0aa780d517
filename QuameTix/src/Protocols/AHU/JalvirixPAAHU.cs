/*
 * Defines the signal index tables for the IU, OU, configuration and control groups, plus helpers
 * that turn those indices and addresses into raw values and text. An IU/OU address is packed into
 * one integer: 2048, plus the OU index shifted left by 6, plus the IU index in bits 0-5. That
 * packed form is produced as two bytes, parsed from "OU-IU" text and printed back to it.
 * ConstructPAAHUExternalID packs an object's type, write flag and signal index into a single ID.
 * CreateSignalViewerLineNoPrefix prints that ID in hex next to a value checked against the
 * signal's allowed band. The helpers keep no state and can be called in any order.
 */
using QuameTix.JalvirixUtils;
using System;


namespace QuameTix.Protocols.AHU
{
    public static class JalvirixPAAHU
    {

        /// <summary>
        /// IU signal indices run 0 to 8 because each constant is the previous one plus one, so
        /// inserting a constant shifts every later index. The OU, configuration and control groups
        /// each restart at 0, and an object's PAAHUObjectType decides which group its SignalIndex
        /// belongs to.
        /// </summary>
        public const int SIGNAL_IU_UNIT_RUN = 0;
        public const int SIGNAL_IU_RUN_MODE = SIGNAL_IU_UNIT_RUN + 1;

        public const int SIGNAL_IU_FANSPEED = SIGNAL_IU_RUN_MODE + 1;

        public const int SIGNAL_IU_REF_LIQ_TEMP = SIGNAL_IU_FANSPEED + 1;
        public const int SIGNAL_IU_HEAT_EXCH_TEMP = SIGNAL_IU_REF_LIQ_TEMP + 1;
        public const int SIGNAL_IU_REF_GAS_TEMP = SIGNAL_IU_HEAT_EXCH_TEMP + 1;
        public const int SIGNAL_IU_AIR_BLOW_TEMP = SIGNAL_IU_REF_GAS_TEMP + 1;
        public const int SIGNAL_IU_AIR_ROOM_TEMP = SIGNAL_IU_AIR_BLOW_TEMP + 1;
        public const int SIGNAL_IU_AIR_DELTA_BLOW = SIGNAL_IU_AIR_ROOM_TEMP + 1;

        /// <summary>
        /// OU indices 0 to 18, ending at SIGNAL_OU_DEFROST_TEMP = 18; the chain resumes at
        /// SIGNAL_OU_IDUPR = 19 after the two error constants.
        /// </summary>
        public const int SIGNAL_OU_MEC_VALVE_POS = 0;
        public const int SIGNAL_OU_COMPRESSOR = SIGNAL_OU_MEC_VALVE_POS + 1;
        public const int SIGNAL_OU_HIGH_LOAD = SIGNAL_OU_COMPRESSOR + 1;
        public const int SIGNAL_OU_DEFROST = SIGNAL_OU_HIGH_LOAD + 1;
        public const int SIGNAL_OU_FREEZE = SIGNAL_OU_DEFROST + 1;
        public const int SIGNAL_OU_SOLE_VALVE_EP = SIGNAL_OU_FREEZE + 1;
        public const int SIGNAL_OU_SOLE_VALVE_BAL = SIGNAL_OU_SOLE_VALVE_EP + 1;
        public const int SIGNAL_OU_SOLE_VALVE_SUC = SIGNAL_OU_SOLE_VALVE_BAL + 1;
        public const int SIGNAL_OU_SOLE_VALVE_DISCH = SIGNAL_OU_SOLE_VALVE_SUC + 1;
        public const int SIGNAL_OU_OU_3WAY = SIGNAL_OU_SOLE_VALVE_DISCH + 1;
        public const int SIGNAL_OU_OUT_AMB_TEMP = SIGNAL_OU_OU_3WAY + 1;
        public const int SIGNAL_OU_DN_INV1_TARG_HZ = SIGNAL_OU_OUT_AMB_TEMP + 1;
        public const int SIGNAL_OU_DN_INV1_CURR_HZ = SIGNAL_OU_DN_INV1_TARG_HZ + 1;
        public const int SIGNAL_OU_COMPR_DISCH_TEMP = SIGNAL_OU_DN_INV1_CURR_HZ + 1;
        public const int SIGNAL_OU_4WAY_VALVE = SIGNAL_OU_COMPR_DISCH_TEMP + 1;
        public const int SIGNAL_OU_2WAY_VALVE_BYPAS = SIGNAL_OU_4WAY_VALVE + 1;
        public const int SIGNAL_OU_EXP_VALVE_STEPS = SIGNAL_OU_2WAY_VALVE_BYPAS + 1;
        public const int SIGNAL_OU_FAN_STEPS = SIGNAL_OU_EXP_VALVE_STEPS + 1;
        public const int SIGNAL_OU_DEFROST_TEMP = SIGNAL_OU_FAN_STEPS + 1;

        /// <summary>
        /// These two values sit far above every chained index, so they never collide with one.
        /// CreateSignalViewerLineNoPrefix matches them inside its OU branch, not its IU branch.
        /// </summary>
        public const int SIGNAL_IU_ERRORSIGNAL = 99991;
        public const int SIGNAL_IU_ERRORCODE = 99992;

        /// <summary>
        /// Continues the OU chain from IDUPR = 19 through DISP = 70. SIGNAL_OU_THERMOTIME (31) and
        /// SIGNAL_OU_BLOWOUT_TEMPERATURE (63) double as limits and bit masks in the address
        /// helpers. Adding or removing a constant ahead of them changes how many OU and IU index
        /// values those helpers accept.
        /// </summary>
        public const int SIGNAL_OU_IDUPR = SIGNAL_OU_DEFROST_TEMP + 1;
        public const int SIGNAL_OU_GRSET = SIGNAL_OU_IDUPR + 1;
        public const int SIGNAL_OU_GROUP_SETTING = SIGNAL_OU_GRSET + 1;
        public const int SIGNAL_OU_RCPROBPOS = SIGNAL_OU_GROUP_SETTING + 1;
        public const int SIGNAL_OU_RCPROBECON = SIGNAL_OU_RCPROBPOS + 1;
        public const int SIGNAL_OU_ODUEEVCON = SIGNAL_OU_RCPROBECON + 1;
        public const int SIGNAL_OU_EXCTINPUT = SIGNAL_OU_ODUEEVCON + 1;
        public const int SIGNAL_OU_EXTINP = SIGNAL_OU_EXCTINPUT + 1;
        public const int SIGNAL_OU_FANSPCURA = SIGNAL_OU_EXTINP + 1;
        public const int SIGNAL_OU_FAN5STEPCUR = SIGNAL_OU_FANSPCURA + 1;
        public const int SIGNAL_OU_FAN5STEPSET = SIGNAL_OU_FAN5STEPCUR + 1;
        public const int SIGNAL_OU_THERMOST = SIGNAL_OU_FAN5STEPSET + 1;
        /// <summary>
        /// Value 31 (binary 11111); ConvertRowIUAddrToVal clamps the OU index to it, and
        /// ConvertValToRowIUAddr uses it as the 5-bit OU mask.
        /// </summary>
        public const int SIGNAL_OU_THERMOTIME = SIGNAL_OU_THERMOST + 1;
        public const int SIGNAL_OU_DEMAND = SIGNAL_OU_THERMOTIME + 1;
        public const int SIGNAL_OU_STBY = SIGNAL_OU_DEMAND + 1;
        public const int SIGNAL_OU_INSPECT = SIGNAL_OU_STBY + 1;
        public const int SIGNAL_OU_OILALARM = SIGNAL_OU_INSPECT + 1;
        public const int SIGNAL_OU_IDUALARM = SIGNAL_OU_OILALARM + 1;
        public const int SIGNAL_OU_ODUALARM = SIGNAL_OU_IDUALARM + 1;
        public const int SIGNAL_OU_SUC = SIGNAL_OU_ODUALARM + 1;
        public const int SIGNAL_OU_THERMOFO1 = SIGNAL_OU_SUC + 1;
        public const int SIGNAL_OU_THERMOFO0 = SIGNAL_OU_THERMOFO1 + 1;
        public const int SIGNAL_OU_FORCETESTR = SIGNAL_OU_THERMOFO0 + 1;
        public const int SIGNAL_OU_TESTRUN = SIGNAL_OU_FORCETESTR + 1;
        public const int SIGNAL_OU_UNDOPER = SIGNAL_OU_TESTRUN + 1;
        public const int SIGNAL_OU_OPMOSETAUTMODE = SIGNAL_OU_UNDOPER + 1;
        public const int SIGNAL_OU_REEXTPOSPROH = SIGNAL_OU_OPMOSETAUTMODE + 1;
        public const int SIGNAL_OU_IDUFAN = SIGNAL_OU_REEXTPOSPROH + 1;
        public const int SIGNAL_OU_EXTINPUT = SIGNAL_OU_IDUFAN + 1;
        public const int SIGNAL_OU_FLAPPOSITION = SIGNAL_OU_EXTINPUT + 1;
        public const int SIGNAL_OU_MODECOM = SIGNAL_OU_FLAPPOSITION + 1;
        public const int SIGNAL_OU_MODEAUTOCOM = SIGNAL_OU_MODECOM + 1;
        public const int SIGNAL_OU_MODEFIX = SIGNAL_OU_MODEAUTOCOM + 1;
        public const int SIGNAL_OU_FANSPEFORCE1 = SIGNAL_OU_MODEFIX + 1;
        public const int SIGNAL_OU_FANSPEFORCE2 = SIGNAL_OU_FANSPEFORCE1 + 1;
        public const int SIGNAL_OU_THERMO = SIGNAL_OU_FANSPEFORCE2 + 1;
        public const int SIGNAL_OU_IDUOFF = SIGNAL_OU_THERMO + 1;
        public const int SIGNAL_OU_BANFAN = SIGNAL_OU_IDUOFF + 1;
        public const int SIGNAL_OU_MEC_VALVE_POS_R = SIGNAL_OU_BANFAN + 1;
        public const int SIGNAL_OU_DEMAND_LIMIT_RATIO = SIGNAL_OU_MEC_VALVE_POS_R + 1;
        public const int SIGNAL_OU_ODUCAPAI = SIGNAL_OU_DEMAND_LIMIT_RATIO + 1;
        public const int SIGNAL_OU_ODUMODEL = SIGNAL_OU_ODUCAPAI + 1;
        public const int SIGNAL_OU_ODUTYPE = SIGNAL_OU_ODUMODEL + 1;
        public const int SIGNAL_OU_EEV_OPERABLE = SIGNAL_OU_ODUTYPE + 1;
        /// <summary>
        /// Value 63 (binary 111111); the address helpers use it as the upper clamp and 6-bit mask
        /// for the IU index.
        /// </summary>
        public const int SIGNAL_OU_BLOWOUT_TEMPERATURE = SIGNAL_OU_EEV_OPERABLE + 1;
        public const int SIGNAL_OU_RAP_VALVE = SIGNAL_OU_BLOWOUT_TEMPERATURE + 1;
        public const int SIGNAL_OU_ROMTYPE = SIGNAL_OU_RAP_VALVE + 1;
        public const int SIGNAL_OU_ENERGYSAV = SIGNAL_OU_ROMTYPE + 1;
        public const int SIGNAL_OU_R32R410A = SIGNAL_OU_ENERGYSAV + 1;
        public const int SIGNAL_OU_EEVCONT = SIGNAL_OU_R32R410A + 1;
        public const int SIGNAL_OU_LOWCAPIDU = SIGNAL_OU_EEVCONT + 1;
        public const int SIGNAL_OU_DISP = SIGNAL_OU_LOWCAPIDU + 1;

        /// <summary>
        /// Configuration indices 0 to 5, matched when the object type is CFG.
        /// </summary>
        public const int SIGNAL_CONF_TYPE = 0;
        public const int SIGNAL_CONF_FORMAT = SIGNAL_CONF_TYPE + 1;
        public const int SIGNAL_CONF_CAPACITY = SIGNAL_CONF_FORMAT + 1;
        public const int SIGNAL_CONF_INDOOR_ADDR = SIGNAL_CONF_CAPACITY + 1;
        public const int SIGNAL_CONF_SYS_ADDR = SIGNAL_CONF_INDOOR_ADDR + 1;
        public const int SIGNAL_CONF_CENTRAL_ADDR = SIGNAL_CONF_SYS_ADDR + 1;

        /// <summary>
        /// Configuration entries outside the chained range; the viewer accepts 0 to 65535 for both.
        /// </summary>
        public const int SIGNAL_CONF_BLOW_TEMP_C = 99993;
        public const int SIGNAL_CONF_RAP_PRESENT = 99994;

        /// <summary>
        /// Control indices 0 to 20 (SIGNAL_CONTR_EXT_HEAT_COL_REL). The viewer accepts these, plus
        /// the two heartbeat values, only for objects of type DUMMY.
        /// </summary>
        public const int SIGNAL_CONTR_AIR_INLET = 0;
        public const int SIGNAL_CONTR_AIR_OUTLET = SIGNAL_CONTR_AIR_INLET + 1;
        public const int SIGNAL_CONTR_AIR_OUTLET2 = SIGNAL_CONTR_AIR_OUTLET + 1;
        public const int SIGNAL_CONTR_CO2_SENSOR_QUALITY = SIGNAL_CONTR_AIR_OUTLET2 + 1;
        public const int SIGNAL_CONTR_HUMIDITY_SENSOR = SIGNAL_CONTR_CO2_SENSOR_QUALITY + 1;
        public const int SIGNAL_CONTR_AIR_FILTER_DIFF = SIGNAL_CONTR_HUMIDITY_SENSOR + 1;
        public const int SIGNAL_CONTR_FRESH_AIR_FAN_DIFF = SIGNAL_CONTR_AIR_FILTER_DIFF + 1;
        public const int SIGNAL_CONTR_EXHOUST_AIR_DIFF = SIGNAL_CONTR_FRESH_AIR_FAN_DIFF + 1;
        public const int SIGNAL_CONTR_EXT_ERROR1 = SIGNAL_CONTR_EXHOUST_AIR_DIFF + 1;
        public const int SIGNAL_CONTR_EXT_ERROR2 = SIGNAL_CONTR_EXT_ERROR1 + 1;
        public const int SIGNAL_CONTR_INLET_FAN = SIGNAL_CONTR_EXT_ERROR2 + 1;
        public const int SIGNAL_CONTR_EXHOUST_FAN = SIGNAL_CONTR_INLET_FAN + 1;
        public const int SIGNAL_CONTR_HEAT_RECOVERY = SIGNAL_CONTR_EXHOUST_FAN + 1;
        public const int SIGNAL_CONTR_EXT_HEAT_COOL = SIGNAL_CONTR_HEAT_RECOVERY + 1;
        public const int SIGNAL_CONTR_INLET_FAN_ONOFF = SIGNAL_CONTR_EXT_HEAT_COOL + 1;
        public const int SIGNAL_CONTR_EXHOUST_FAN_ONOFF = SIGNAL_CONTR_INLET_FAN_ONOFF + 1;
        public const int SIGNAL_CONTR_HEAT_RECOVERY_REC = SIGNAL_CONTR_EXHOUST_FAN_ONOFF + 1;
        public const int SIGNAL_CONTR_DA1 = SIGNAL_CONTR_HEAT_RECOVERY_REC + 1;
        public const int SIGNAL_CONTR_DA2 = SIGNAL_CONTR_DA1 + 1;
        public const int SIGNAL_CONTR_HF_ONOFF = SIGNAL_CONTR_DA2 + 1;
        public const int SIGNAL_CONTR_EXT_HEAT_COL_REL = SIGNAL_CONTR_HF_ONOFF + 1;

        public const int SIGNAL_CONTR_HEARTBEAT = 99995;
        public const int SIGNAL_CONTR_HEARTBEAT_TOUT = 99996;

       

        /// <summary>
        /// Puts a zero-based IU index in bits 0-5, the OU index from bit 6 up, and sets bit 11
        /// (2048). BitConverter returns the 16-bit result as two bytes in the machine's byte order.
        /// The indices are OR-ed without masking, so callers must keep iuIndex within 0-63 or it
        /// overlaps the OU bits.
        /// </summary>
        internal static byte[] ConvertIUOUIndexesToRaw(int iuIndex, int ouIndex)
        {
            try
            {
                // Example: iuIndex 4 and ouIndex 1 give 4 | 64 | 2048 = 2116 (0x0844), returned as
                // {0x44, 0x08} on a little-endian machine.
                return BitConverter.GetBytes((short)(iuIndex | (ouIndex << 6) | 2048));
            }
            catch
            {
                // Returned only if the packing above throws.
                return new byte[] { 8, 0 };
            }
        }
        /// <summary>
        /// Reads text of the form "OU-IU", both numbers 1-based, into the layout
        /// ConvertIUOUIndexesToRaw builds. Each number is reduced by one and clamped, IU to 0..63
        /// and OU to 0..31, and the result is IU + (OU &lt;&lt; 6) + 2048. Unreadable text gives
        /// 2048, which ConvertValToRowIUAddr prints as "1-1".
        /// </summary>
        public static int ConvertRowIUAddrToVal(string rowVal)
        {
            /* Raw = 2048 + ((OUIndex - 1) << 6) + ((IUIndex - 1) << 0)*/

            int idx = rowVal.IndexOf('-');
            // Text without a dash cannot be split, so it maps to 2048. The dash search runs before
            // the try, so a null string throws instead of returning 2048.
            if(idx< 0) return 2048;
            try
            {
                // Text before the first dash is the OU number and text after it is the IU number.
                // A non-numeric part makes Int32.Parse throw, and the catch returns 2048.
                string sOU = rowVal.Substring(0,idx);
                int iIU = Int32.Parse(rowVal.Substring(idx + 1)) - 1;
                int iOU = Int32.Parse(sOU) - 1;
                // Out-of-range numbers are clamped, not rejected. "0-70" gives OU 0 and IU 63;
                // "40-1" gives OU 31 and IU 0.
                if (iIU < 0) iIU = 0;
                else if (iIU > JalvirixPAAHU.SIGNAL_OU_BLOWOUT_TEMPERATURE) iIU = JalvirixPAAHU.SIGNAL_OU_BLOWOUT_TEMPERATURE;
                if (iOU < 0) iOU = 0;
                else if (iOU > JalvirixPAAHU.SIGNAL_OU_THERMOTIME) iOU = JalvirixPAAHU.SIGNAL_OU_THERMOTIME;
                // Example: "2-5" gives iOU 1 and iIU 4, so 4 + 64 + 2048 = 2116.
                return iIU + (iOU << 6) + 2048;
            }
            catch { return 2048; }
        }
        /// <summary>
        /// Inverse of ConvertRowIUAddrToVal: takes the OU index from bits 6-10 and the IU index
        /// from bits 0-5, then prints both 1-based as "OU-IU".
        /// </summary>
        public static string ConvertValToRowIUAddr(int val)
        {
            // Masking with 31 keeps only bits 6-10 of the input. The 2048 flag lands on bit 5
            // after the shift and drops out, as do all higher bits.
            int iOU = (val >> 6) & JalvirixPAAHU.SIGNAL_OU_THERMOTIME;
            int iIU = (val >> 0) & JalvirixPAAHU.SIGNAL_OU_BLOWOUT_TEMPERATURE;

            // Example: 2116 >> 6 = 33 and 33 & 31 = 1; 2116 & 63 = 4; the result is "2-5", the
            // same text the parse example started from.
            return (iOU + 1).ToString() + "-" + (iIU + 1).ToString(); 
        }


        /// <summary>
        /// Gets the index of the port depending on the unit type
        /// </summary>
        /// <param name="port">The port to get the index from</param>
        /// <returns>The index of teh selected port</returns>
        internal static int GetIndexFromPort(PAAHUPort port)
        {
            // Maps each port to its position in PAAHUPort (PLINK 0, MD 1); a value outside the
            // enum falls back to 0, the PLINK index.
            switch (port)
            {
                case PAAHUPort.PLINK:
                    return 0;
                case PAAHUPort.MD:
                    return 1;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// Gets the index of the unit type from the unit type enum
        /// </summary>
        /// <param name="type">The unit type</param>
        /// <returns>The index of the selected unit type</returns>
        internal static int GetIndexFromType(PAAHUUnitType type)
        {
            // Follows the PAAHUUnitType declaration order (TBD 0, GHP 1, PAC 2, VRF 3); an
            // undefined value falls back to 0, the TBD index.
            switch (type)
            {
                case PAAHUUnitType.TBD:
                    return 0;
                case PAAHUUnitType.GHP:
                    return 1;
                case PAAHUUnitType.PAC:
                    return 2;
                case PAAHUUnitType.VRF:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the node number in selected signal type
        /// </summary>
        /// <param name="signalIndex">The signal index in type</param>
        /// <returns>The node number</returns>
        internal static int GetSignalNodeNumber(int signalIndex)
        {
            // Signal indices are zero-based while node numbers start at 1, so index 0 is node 1.
            return signalIndex + 1;
        }

        /// <summary>
        /// Creates the external id of the PAAHU Object specified
        /// </summary>
        /// <param name="relatedPAAHUObject">The object from where to create the external id</param>
        /// <returns>The external Id from the selected object</returns>
        internal static int ConstructPAAHUExternalID(PAAHUObject relatedPAAHUObject, bool forceWrite = false)
        {
            // ID layout: the PAAHUObjectType value from bit 13 up, a write flag in bit 12, and
            // SignalIndex added into the low bits. Example: type value 1, IsStatus false, index 5
            // gives 8192 + 4096 + 5 = 12293, hex 3005.
            int id = (int)relatedPAAHUObject.Type<<13;
            // forceWrite sets bit 12 whatever the status and control flags are.
            if (forceWrite) id += 1<<12;
            else
            {
                // Without forceWrite, both branches set bit 12 exactly when IsStatus is false. The
                // first branch runs only when IsStatus is false, and the second adds !IsStatus, so
                // IsControl on its own never changes the ID.
                if (relatedPAAHUObject.IsControl && !relatedPAAHUObject.IsStatus) id += Convert.ToInt32(relatedPAAHUObject.IsControl) << 12;
                else id += Convert.ToInt32(!relatedPAAHUObject.IsStatus) << 12;
            }
            // SignalIndex is added rather than OR-ed, so it stays within bits 0-11 only while it
            // is below 4096.
            id += relatedPAAHUObject.SignalIndex;
            
            return id;
        }

        /// <summary>
        /// Creates the line for the signal viewer without the sing (+/-) or result (=) 
        /// </summary>
        /// <param name="paObject">The PAAHU object of the signal</param>
        /// <param name="value">The signal value</param>
        /// <returns>The formatted string with the signal info</returns>
        public static string CreateSignalViewerLineNoPrefix(PAAHUObject paObject, string value)
        {
            // Builds a line "ID=value": the external ID (built without forceWrite) as eight-digit
            // uppercase hex, then the value once TypeUtils.CheckInteger or CheckFloat accepts it
            // for that signal's band. The printed value is the parsed number, not the original
            // text. The line is empty when the type or index has no case, when the check fails, or
            // when anything throws.
            try
            {
                int t;

                string response = "";
                float fTmp = 0;
                int val = 0;
                string sID;
                t = ConstructPAAHUExternalID(paObject);
                // "X" gives uppercase hex with no leading zeros, and PadLeft widens it to eight
                // characters, e.g. 12293 becomes 00003005.
                sID = t.ToString("X");
                sID = sID.PadLeft(8, '0');

                // Each type has its own switch because indices repeat across groups: SignalIndex 2
                // is FANSPEED under IU, HIGH_LOAD under OU and CAPACITY under CFG.
                switch (paObject.Type)
                {
                    case PAAHUObjectType.IU:

                        switch (paObject.SignalIndex)
                        {
                            // Run state accepts only 0 or 1.
                            case SIGNAL_IU_UNIT_RUN:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            // Run mode accepts 1 to 3 and fan speed accepts 3 to 6; values outside
                            // these bands leave the line empty.
                            case SIGNAL_IU_RUN_MODE:
                                if (TypeUtils.CheckInteger(value, out val, 1, 3))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_IU_FANSPEED:
                                if (TypeUtils.CheckInteger(value, out val, 3, 6))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            // The five temperature signals share the band -35 to 92.5 and are
                            // printed with float.ToString, which uses the current culture's
                            // decimal separator.
                            case SIGNAL_IU_REF_LIQ_TEMP:
                            case SIGNAL_IU_HEAT_EXCH_TEMP:
                            case SIGNAL_IU_REF_GAS_TEMP:
                            case SIGNAL_IU_AIR_BLOW_TEMP:
                            case SIGNAL_IU_AIR_ROOM_TEMP:
                                if (TypeUtils.CheckFloat(value, out fTmp, -35f, 92.5f))
                                {
                                    response = sID + "=" + fTmp.ToString();
                                }
                                break;
                            // The blow delta has its own narrower band, -3.5 to 11.5.
                            case SIGNAL_IU_AIR_DELTA_BLOW:
                                if (TypeUtils.CheckFloat(value, out fTmp, -3.5f, 11.5f))
                                {
                                    response = sID + "=" + fTmp.ToString();
                                }
                                break;
                        }
                        break;
                    case PAAHUObjectType.OU:

                        // t is reused for the signal index; the ID is no longer needed in numeric
                        // form because sID already holds its hex text.
                        t = paObject.SignalIndex;
                        switch (t)
                        {
                            // The four OU constants with no case here, SIGNAL_OU_ODUCAPAI,
                            // SIGNAL_OU_ODUMODEL, SIGNAL_OU_ODUTYPE and SIGNAL_OU_ROMTYPE, land
                            // here and give an empty line.
                            default:
                                break;
                            case SIGNAL_OU_SOLE_VALVE_EP:
                            case SIGNAL_OU_SOLE_VALVE_BAL:
                            case SIGNAL_OU_SOLE_VALVE_SUC:
                            case SIGNAL_OU_SOLE_VALVE_DISCH:
                            case SIGNAL_OU_MEC_VALVE_POS_R:
                            // The two IU error constants are matched under the OU type, alongside
                            // the SOLE_VALVE signals and MEC_VALVE_POS_R; all of them accept 0 to
                            // 65535.
                            case SIGNAL_IU_ERRORSIGNAL:
                            case SIGNAL_IU_ERRORCODE:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            // MEC_VALVE_POS and EXP_VALVE_STEPS share the band 0 to 480.
                            case SIGNAL_OU_MEC_VALVE_POS:
                            case SIGNAL_OU_EXP_VALVE_STEPS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 480))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            // Every signal in this group accepts only 0 or 1.
                            case SIGNAL_OU_COMPRESSOR:
                            case SIGNAL_OU_HIGH_LOAD:
                            case SIGNAL_OU_DEFROST:
                            case SIGNAL_OU_FREEZE:
                            case SIGNAL_OU_OU_3WAY:
                            case SIGNAL_OU_4WAY_VALVE:
                            case SIGNAL_OU_2WAY_VALVE_BYPAS:
                            case SIGNAL_OU_IDUPR:
                            case SIGNAL_OU_GRSET:
                            case SIGNAL_OU_RCPROBPOS:
                            case SIGNAL_OU_RCPROBECON:
                            case SIGNAL_OU_ODUEEVCON:
                            case SIGNAL_OU_EXCTINPUT:
                            case SIGNAL_OU_EXTINP:
                            case SIGNAL_OU_FAN5STEPCUR:
                            case SIGNAL_OU_FAN5STEPSET:
                            case SIGNAL_OU_THERMOST:
                            case SIGNAL_OU_THERMOTIME:
                            case SIGNAL_OU_DEMAND:
                            case SIGNAL_OU_STBY:
                            case SIGNAL_OU_INSPECT:
                            case SIGNAL_OU_OILALARM:
                            case SIGNAL_OU_THERMOFO1:
                            case SIGNAL_OU_THERMOFO0:
                            case SIGNAL_OU_FORCETESTR:
                            case SIGNAL_OU_TESTRUN:
                            case SIGNAL_OU_UNDOPER:
                            case SIGNAL_OU_OPMOSETAUTMODE:
                            case SIGNAL_OU_REEXTPOSPROH:
                            case SIGNAL_OU_IDUFAN:
                            case SIGNAL_OU_EXTINPUT:
                            case SIGNAL_OU_MODECOM:
                            case SIGNAL_OU_MODEAUTOCOM:
                            case SIGNAL_OU_THERMO:
                            case SIGNAL_OU_IDUOFF:
                            case SIGNAL_OU_BANFAN:
                            case SIGNAL_OU_EEV_OPERABLE:
                            case SIGNAL_OU_BLOWOUT_TEMPERATURE:
                            case SIGNAL_OU_RAP_VALVE:
                            case SIGNAL_OU_ENERGYSAV:
                            case SIGNAL_OU_R32R410A:
                            case SIGNAL_OU_EEVCONT:
                            case SIGNAL_OU_LOWCAPIDU:
                            case SIGNAL_OU_DISP:
                                // Returning here gives the same empty result as a break, since
                                // response has not been assigned yet.
                                if (!TypeUtils.CheckInteger(value, out val, 0, 1)) return response;

                                response = sID + "=" + val.ToString();
                                break;
                            case SIGNAL_OU_OUT_AMB_TEMP:
                            case SIGNAL_OU_COMPR_DISCH_TEMP:
                            case SIGNAL_OU_DEFROST_TEMP:
                                // OUT_AMB, COMPR_DISCH and DEFROST temperatures share the band -46
                                // to 130.
                                if (TypeUtils.CheckFloat(value, out fTmp, -46, 130))
                                {
                                    response = sID + "=" + fTmp.ToString();
                                }
                                break;
                            case SIGNAL_OU_DN_INV1_TARG_HZ:
                            case SIGNAL_OU_DN_INV1_CURR_HZ:
                                if (TypeUtils.CheckInteger(value, out val, 0, 110))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_OU_FAN_STEPS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 16))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_OU_FANSPCURA:
                                if (TypeUtils.CheckInteger(value, out val, 0, 6))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_OU_IDUALARM:
                            case SIGNAL_OU_ODUALARM:
                            case SIGNAL_OU_DEMAND_LIMIT_RATIO:
                                if (TypeUtils.CheckInteger(value, out val, 0, 255))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            // SUC is read as a float within -3.5 to 12.
                            case SIGNAL_OU_SUC:
                                if (TypeUtils.CheckFloat(value, out fTmp, -3.5f, 12f))
                                {
                                    response = sID + "=" + fTmp.ToString();
                                }
                                break;

                            case SIGNAL_OU_FLAPPOSITION:
                                if (TypeUtils.CheckInteger(value, out val, 0, 7))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;

                            case SIGNAL_OU_MODEFIX:
                                if (TypeUtils.CheckInteger(value, out val, 0, 3))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_OU_FANSPEFORCE1:
                            case SIGNAL_OU_FANSPEFORCE2:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case  SIGNAL_OU_GROUP_SETTING:
                                if (TypeUtils.CheckInteger(value, out val, 0, 2))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                        }
                        break;
                    // Capacity accepts 0 to 38, the indoor and central addresses 1 to 64, and the
                    // system address 1 to 30. The other configuration entries accept 0 to 65535.
                    case PAAHUObjectType.CFG:

                        switch (paObject.SignalIndex)
                        {
                            case SIGNAL_CONF_TYPE:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_FORMAT:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_CAPACITY:
                                if (TypeUtils.CheckInteger(value, out val, 0, 38))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_INDOOR_ADDR:
                                if (TypeUtils.CheckInteger(value, out val, 1, 64))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_SYS_ADDR:
                                if (TypeUtils.CheckInteger(value, out val, 1, 30))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_CENTRAL_ADDR:
                                if (TypeUtils.CheckInteger(value, out val, 1, 64))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_BLOW_TEMP_C:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                            case SIGNAL_CONF_RAP_PRESENT:
                                if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                                {
                                    response = sID + "=" + val.ToString();
                                }
                                break;
                        }
                        break;
                    // Control signals arrive under the DUMMY type, and every listed index accepts
                    // 0 to 65535.
                    case PAAHUObjectType.DUMMY:

                        // && binds tighter than ||, so this reads as index 0..20 or 99995..99996;
                        // indices 21 to 99994 give an empty line.
                        if ((paObject.SignalIndex >= SIGNAL_CONTR_AIR_INLET && paObject.SignalIndex <= SIGNAL_CONTR_EXT_HEAT_COL_REL) ||
                            paObject.SignalIndex >= SIGNAL_CONTR_HEARTBEAT && paObject.SignalIndex <= SIGNAL_CONTR_HEARTBEAT_TOUT)
                        {
                            if (TypeUtils.CheckInteger(value, out val, 0, UInt16.MaxValue))
                            {
                                response = sID + "=" + val.ToString();
                            }
                        }
                        break;
                }
                return response;
            }
            catch
            {
                // Any exception, such as a null paObject reaching ConstructPAAHUExternalID, ends
                // as an empty line instead of propagating.
                return "";
            }
        }
    }
}
