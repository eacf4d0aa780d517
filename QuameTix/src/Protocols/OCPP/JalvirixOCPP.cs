/*
 * Turns a signal value for an OCPP charger into a register line made of an eight-digit hex ID, an
 * equals sign and a value, but only after a range or length check chosen by the signal number. It
 * also parses the colon-separated reply lines a gateway sends back. ConstructOcppExternalID builds
 * the register ID, picking a single-charger or a multi-charger bit layout from the charger count.
 * In the multi-charger layout the caller supplies the charger's position, which
 * GetRelativeChargerIndex finds in the list of enabled chargers. GetRegisterName,
 * IsGlobalChargerSignal and GetSignalAllowedValues read the same signal numbers to group, classify
 * and describe registers for display. ParseScannedChargers and ParseGetConfigCharger add to or
 * refresh lists the caller owns, and those lists are the only state these static methods change.
 */
using System;
using System.Collections.Generic;
using QuameTix.JalvirixUtils;
using System.Linq;
using System.Net;
using QuameTix.Protocols.OCPP.SmartCharging;

namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// This class holds the signal numbering, register-line building, register grouping and
    /// descriptions, and parsing and checking of gateway replies for OCPP chargers. All members are
    /// static and keep no state.
    /// </summary>
    public static class JalvirixOCPP
    {
        /// <summary>
        /// These texts are the group headings returned by GetRegisterName and are shown as they
        /// are. Callers comparing headings must use the constants, not copies of the text.
        /// </summary>
        public const string STRING_BMS_COMMUNICATION = "BMS Communication & Time sync";
        /// <summary>
        /// Heading that GetRegisterName returns for the chargebox serial, chargepoint serial,
        /// vendor and model signals (1 to 4) and also for SIGNAL_COMM_ERROR (143).
        /// </summary>
        public const string STRING_CHARGER_INFORMATION = "Charger information";
        /// <summary>
        /// Heading for the authorization signals 5 to 10. The constant's name is spelled as it
        /// stands, so references must use that exact identifier.
        /// </summary>
        public const string STRING_AUTHORITZATION = "Authorization Registers";
        /// <summary>
        /// Heading for the eleven start-transaction signals, numbers 11 to 21.
        /// </summary>
        public const string STRING_START_TRANSACTION = "Start Transaction Registers";
        /// <summary>
        /// Heading for the eleven stop-transaction signals, numbers 22 to 32.
        /// </summary>
        public const string STRING_STOP_TRANSACTION = "Stop Transaction Registers";
        /// <summary>
        /// Heading for the three cancel-reservation signals, numbers 33 to 35.
        /// </summary>
        public const string STRING_CANCEL_RESERVATION = "Cancel Reservation Registers";
        /// <summary>
        /// Heading for signals 36 and 37. The text holds a non-ASCII accented letter, so any output
        /// or comparison must use an encoding that keeps that character.
        /// </summary>
        public const string STRING_CLEAR_CACHE = "Clear Caché Registers";
        public const string STRING_CLEAR_CHARGING = "Clear Charging Profile Registers";
        /// <summary>
        /// Heading for signals 44 and 45, the first group after the unnumbered gap 38 to 43.
        /// </summary>
        public const string STRING_GET_LOCAL_LIST = "Get Local List Version";
        /// <summary>
        /// Heading for the reserve-now signals 46 to 52. The identifier is spelled as it stands.
        /// </summary>
        public const string STRING_RESERVE_NOU = "Reserve Now Registers";
        /// <summary>
        /// Heading for the reset flag and reset status, numbers 53 and 54.
        /// </summary>
        public const string STRING_RESET = "Reset Registers";
        /// <summary>
        /// Heading for the send-local-list signals 55 to 61.
        /// </summary>
        public const string STRING_SEND_LOCAL_LIST = "Send Local List registers";
        /// <summary>
        /// Heading for the trigger-message signals 62 to 65.
        /// </summary>
        public const string STRING_TRIGGER_MESSAGE = "Trigger Message Registers";
        /// <summary>
        /// Heading for the remote-start signals 66 to 69.
        /// </summary>
        public const string STRING_REMOTE_START = "Remote Start registers";        
        /// <summary>
        /// Heading for the remote-stop signals 70 to 72. Signal 72 is also the upper end of the
        /// second range in IsGlobalChargerSignal.
        /// </summary>
        public const string STRING_REMOTE_STOP = "Remote Stop Registers";

        /// <summary>
        /// Heading shared by every connector-level signal GetRegisterName knows: 73 to 135 without
        /// 77, 82, 87 and 128, plus signal 173. It is the only heading that groups signals from two
        /// separate number blocks.
        /// </summary>
        public const string STRING_CONNECTORS = "Connector";

        /// <summary>
        /// The working modes under the names the register colouring reads them: Local is the
        /// gateway acting as the central system itself.
        /// </summary>
        public static class OcppMode
        {
            /// <summary>
            /// Because this is a const of an enum type, the value is fixed when the code is
            /// compiled. Reading OcppMode.Local gives exactly OCPPWorkingMode.STANDALONE.
            /// </summary>
            public const OCPPWorkingMode Local = OCPPWorkingMode.STANDALONE;
        }

        /// <summary>
        /// Each signal number becomes the low byte of the register ID from ConstructOcppExternalID,
        /// so numbers must stay below 256. The numeric order also decides IsGlobalChargerSignal,
        /// which checks ranges instead of listing signals.
        /// </summary>
        public const Int32 SIGNAL_CHARGEBOX_SN = 1;
        /// <summary>
        /// Like signal 1, this is a string register with the 26-character limit. The two serial
        /// registers get IDs that differ only in the lowest byte, 0x01 against 0x02.
        /// </summary>
        public const Int32 SIGNAL_CHARGEPOINT_SN = 2;
        /// <summary>
        /// Vendor and model are string registers limited to 20 characters. Their allowed-value
        /// texts are empty because they hold free text, not codes.
        /// </summary>
        public const Int32 SIGNAL_CHARGEPOINT_VENDOR = 3;
        public const Int32 SIGNAL_CHARGEPOINT_MODEL = 4;
        /// <summary>
        /// Start of the authorization group 5 to 10. It lies inside the first global range, so
        /// IsGlobalChargerSignal reports it as charger-level.
        /// </summary>
        public const Int32 SIGNAL_AUTH_FLAG = 5;
        public const Int32 SIGNAL_AUTH_ID_TAG = 6;
        public const Int32 SIGNAL_AUTH_PROCESSED = 7;
        public const Int32 SIGNAL_AUTH_PARENT_ID_TAG = 8;
        public const Int32 SIGNAL_AUTH_EXPIRATION_DATE = 9;
        public const Int32 SIGNAL_AUTH_RESULT = 10;
        /// <summary>
        /// Start of the start-transaction group. Number 20 of this group also serves as the length
        /// limit for id-tag, vendor and model strings in CreateSignalViewerLineNoPrefix.
        /// </summary>
        public const Int32 SIGNAL_STARTTX_FLAG = 11;
        public const Int32 SIGNAL_STARTTX_CONNEC_ID = 12;
        public const Int32 SIGNAL_STARTTX_ID_TAG = 13;
        public const Int32 SIGNAL_STARTTX_METER_VALUE = 14;
        public const Int32 SIGNAL_STARTTX_RESERV_ID = 15;
        public const Int32 SIGNAL_STARTTX_TIMESTAMP = 16;
        public const Int32 SIGNAL_STARTTX_PROCESSED = 17;
        public const Int32 SIGNAL_STARTTX_PARENT_ID_TAG = 18;
        public const Int32 SIGNAL_STARTTX_EXPIRATION_DATE = 19;
        public const Int32 SIGNAL_STARTTX_RESULT = 20;
        public const Int32 SIGNAL_STARTTX_TRANS_ID = 21;
        /// <summary>
        /// Start of the stop-transaction group 22 to 32. Number 26 of this group doubles as the
        /// length limit for the two serial-number strings.
        /// </summary>
        public const Int32 SIGNAL_STOPTX_FLAG = 22;
        public const Int32 SIGNAL_STOPTX_ID_TAG = 23;
        public const Int32 SIGNAL_STOPTX_METER_VALUE = 24;
        public const Int32 SIGNAL_STOPTX_RESERV_ID = 25;
        public const Int32 SIGNAL_STOPTX_TIMESTAMP = 26;
        public const Int32 SIGNAL_STOPTX_TRANS_ID = 27;
        public const Int32 SIGNAL_STOPTX_REASON = 28;
        public const Int32 SIGNAL_STOPTX_PROCESSED = 29;
        public const Int32 SIGNAL_STOPTX_PARENT_ID_TAG = 30;
        public const Int32 SIGNAL_STOPTX_EXPIRATION_DATE = 31;
        public const Int32 SIGNAL_STOPTX_RESULT = 32;
        /// <summary>
        /// Start of the three cancel-reservation signals, 33 to 35.
        /// </summary>
        public const Int32 SIGNAL_CANRES_FLAG = 33;
        public const Int32 SIGNAL_CANRES_RESERV_ID = 34;
        public const Int32 SIGNAL_CANRES_RESULT = 35;
        /// <summary>
        /// Clear cache uses 36 and 37. Number 37 is the upper end of the first global range in
        /// IsGlobalChargerSignal.
        /// </summary>
        public const Int32 SIGNAL_CLRCHE_FLAG = 36;
        public const Int32 SIGNAL_CLRCHE_RESULT = 37;
        /// <summary>
        /// The numbering jumps from 37 to 44. Numbers 38 to 43 have no constant, and
        /// IsGlobalChargerSignal keeps them outside its ranges.
        /// </summary>
        public const Int32 SIGNAL_GETLST_FLAG = 44;
        public const Int32 SIGNAL_GETLST_VERSION = 45;
        /// <summary>
        /// Start of the reserve-now group 46 to 52. Its result text lists non-contiguous codes 0,
        /// 1, 8 and 9.
        /// </summary>
        public const Int32 SIGNAL_RSVNOW_FLAG = 46;
        public const Int32 SIGNAL_RSVNOW_CONNEC_ID = 47;
        public const Int32 SIGNAL_RSVNOW_EXPIRATION_DATE = 48;
        public const Int32 SIGNAL_RSVNOW_ID_TAG = 49;
        public const Int32 SIGNAL_RSVNOW_PARENT_ID_TAG = 50;
        public const Int32 SIGNAL_RSVNOW_RESERV_ID = 51;
        public const Int32 SIGNAL_RSVNOW_RESULT = 52;
        /// <summary>
        /// Reset uses two numbers: 53 for the pending flag and 54 for the status.
        /// </summary>
        public const Int32 SIGNAL_RESET_FLAG = 53;
        public const Int32 SIGNAL_RESET_STATUS = 54;
        /// <summary>
        /// Start of the send-local-list group 55 to 61. The operation register in it is the only
        /// one in this group whose codes start at 1.
        /// </summary>
        public const Int32 SIGNAL_SNDLST_FLAG = 55;
        public const Int32 SIGNAL_SNDLST_OPERATION = 56;
        public const Int32 SIGNAL_SNDLST_ID_TAG = 57;
        public const Int32 SIGNAL_SNDLST_PARENT_ID_TAG = 58;
        public const Int32 SIGNAL_SNDLST_EXPIRATION_DATE = 59;
        public const Int32 SIGNAL_SNDLST_AUTH_STATUS = 60;
        public const Int32 SIGNAL_SNDLST_RESULT = 61;
        /// <summary>
        /// Start of the trigger-message group 62 to 65.
        /// </summary>
        public const Int32 SIGNAL_TRGMSG_FLAG = 62;
        public const Int32 SIGNAL_TRGMSG_MESSAGE = 63;
        public const Int32 SIGNAL_TRGMSG_CONNEC_ID = 64;
        public const Int32 SIGNAL_TRGMSG_STATUS = 65;
        /// <summary>
        /// Start of the remote-start group 66 to 69.
        /// </summary>
        public const Int32 SIGNAL_REMSTA_FLAG = 66;
        public const Int32 SIGNAL_REMSTA_CONNEC_ID = 67;
        public const Int32 SIGNAL_REMSTA_ID_TAG = 68;
        public const Int32 SIGNAL_REMSTA_RESULT = 69;
        /// <summary>
        /// Start of the remote-stop group 70 to 72.
        /// </summary>
        public const Int32 SIGNAL_REMSTP_FLAG = 70;
        public const Int32 SIGNAL_REMSTP_TRANS_ID = 71;
        public const Int32 SIGNAL_REMSTP_STATUS = 72;
        /// <summary>
        /// First connector-level number: from 73 upward, IsGlobalChargerSignal returns false except
        /// for 143.
        /// </summary>
        public const Int32 SIGNAL_UNLOCK_CONNEC = 73;
        public const Int32 SIGNAL_AVAILABILITY = 74;
        public const Int32 SIGNAL_STATUS = 75;
        public const Int32 SIGNAL_ERR_CODE = 76;
        /// <summary>
        /// Number 77 has no case in any switch of this class. It gives an empty register line, a
        /// null heading and a null allowed-value text, while 78 to 80 each have full handling.
        /// </summary>
        public const Int32 SIGNAL_CURRENT_EXP = 77;
        public const Int32 SIGNAL_CURRENT_EXP_L1 = 78;
        public const Int32 SIGNAL_CURRENT_EXP_L2 = 79;
        public const Int32 SIGNAL_CURRENT_EXP_L3 = 80;
        public const Int32 SIGNAL_CURRENT_EXP_UNITS = 81;
        /// <summary>
        /// Like 77, number 82 has no case in CreateSignalViewerLineNoPrefix, GetRegisterName or
        /// GetSignalAllowedValues.
        /// </summary>
        public const Int32 SIGNAL_CURRENT_IMP = 82;
        public const Int32 SIGNAL_CURRENT_IMP_L1 = 83;
        public const Int32 SIGNAL_CURRENT_IMP_L2 = 84;
        public const Int32 SIGNAL_CURRENT_IMP_L3 = 85;
        public const Int32 SIGNAL_CURRENT_IMP_UNITS = 86;
        /// <summary>
        /// Like 77 and 82, number 87 has no case in the three switches. The per-line numbers 88 to
        /// 90 and the units number 91 do.
        /// </summary>
        public const Int32 SIGNAL_CURRENT_OFFER = 87;
        public const Int32 SIGNAL_CURRENT_OFFER_L1 = 88;
        public const Int32 SIGNAL_CURRENT_OFFER_L2 = 89;
        public const Int32 SIGNAL_CURRENT_OFFER_L3 = 90;
        public const Int32 SIGNAL_CURRENT_OFFER_UNITS = 91;
        /// <summary>
        /// Energy registers come in value and units pairs: each even number from 92 to 106 is a
        /// float reading, and the odd number after it is an integer units code.
        /// </summary>
        public const Int32 SIGNAL_ENRGY_ACT_EXP_REG = 92;
        public const Int32 SIGNAL_ENRGY_ACT_EXP_REG_UNITS = 93;
        public const Int32 SIGNAL_ENRGY_ACT_IMP_REG = 94;
        public const Int32 SIGNAL_ENRGY_ACT_IMP_REG_UNITS = 95;
        public const Int32 SIGNAL_ENRGY_REACT_EXP_REG = 96;
        public const Int32 SIGNAL_ENRGY_REACT_EXP_REG_UNITS = 97;
        public const Int32 SIGNAL_ENRGY_REACT_IMP_REG = 98;
        public const Int32 SIGNAL_ENRGY_REACT_IMP_REG_UNITS = 99;
        public const Int32 SIGNAL_ENRGY_ACT_EXP_INTRVAL = 100;
        public const Int32 SIGNAL_ENRGY_ACT_EXP_INTRVAL_UNITS = 101;
        public const Int32 SIGNAL_ENRGY_ACT_IMP_INTRVAL = 102;
        public const Int32 SIGNAL_ENRGY_ACT_IMP_INTRVAL_UNITS = 103;
        public const Int32 SIGNAL_ENRGY_REACT_EXP_INTRVAL = 104;
        public const Int32 SIGNAL_ENRGY_REACT_EXP_INTRVAL_UNITS = 105;
        public const Int32 SIGNAL_ENRGY_REACT_IMP_INTRVAL = 106;
        public const Int32 SIGNAL_ENRGY_REACT_IMP_INTRVAL_UNITS = 107;
        /// <summary>
        /// Frequency and the measurement pairs after it follow the same value and units pattern up
        /// to 127.
        /// </summary>
        public const Int32 SIGNAL_FREQUENCY = 108;
        public const Int32 SIGNAL_FREQUENCY_UNITS = 109;
        public const Int32 SIGNAL_POWER_ACT_EXP = 110;
        public const Int32 SIGNAL_POWER_ACT_EXP_UNITS = 111;
        public const Int32 SIGNAL_POWER_ACT_IMP = 112;
        public const Int32 SIGNAL_POWER_ACT_IMP_UNITS = 113;
        public const Int32 SIGNAL_POWER_FACTOR = 114;
        public const Int32 SIGNAL_POWER_FACTOR_UNITS = 115;
        public const Int32 SIGNAL_POWER_OFFER = 116;
        public const Int32 SIGNAL_POWER_OFFER_UNITS = 117;
        public const Int32 SIGNAL_POWER_REACT_EXP = 118;
        public const Int32 SIGNAL_POWER_REACT_EXP_UNITS = 119;
        public const Int32 SIGNAL_POWER_REACT_IMP = 120;
        public const Int32 SIGNAL_POWER_REACT_IMP_UNITS = 121;
        public const Int32 SIGNAL_RPM = 122;
        public const Int32 SIGNAL_RPM_UNITS = 123;
        /// <summary>
        /// State of charge uses the same float range of 0 to 65535 as the other readings. No 0 to
        /// 100 limit is applied to it.
        /// </summary>
        public const Int32 SIGNAL_SOC = 124;
        public const Int32 SIGNAL_SOC_UNITS = 125;
        public const Int32 SIGNAL_TEMP = 126;
        public const Int32 SIGNAL_TEMP_UNITS = 127;
        /// <summary>
        /// Like 77, number 128 has no case in any switch. The three per-line voltages 129 to 131
        /// and the units number 132 do.
        /// </summary>
        public const Int32 SIGNAL_VOLT = 128;
        public const Int32 SIGNAL_VOLT_L1 = 129;
        public const Int32 SIGNAL_VOLT_L2 = 130;
        public const Int32 SIGNAL_VOLT_L3 = 131;
        public const Int32 SIGNAL_VOLT_UNITS = 132;
        /// <summary>
        /// Signals 133 to 135 describe the running transaction per connector. They sit under the
        /// Connector heading, unlike the id tags in the start and stop groups.
        /// </summary>
        public const Int32 SIGNAL_CURRENTTX_ID_TAG = 133;
        public const Int32 SIGNAL_CURRENTTX_METER_VALUEON_START = 134;
        public const Int32 SIGNAL_CURRENTTX_TIMESTAMP = 135;
        /// <summary>
        /// Signals 136 to 142 form the BMS communication and time-sync group in GetRegisterName.
        /// </summary>
        public const Int32 SIGNAL_BMS_HEARTBEAT = 136;
        /// <summary>
        /// The six time-sync signals 137 to 142 are checked one component at a time. Each has its
        /// own bounds, and the allowed-value texts show the same bounds.
        /// </summary>
        public const Int32 SIGNAL_TIME_SYNC_SECOND = 137;
        public const Int32 SIGNAL_TIME_SYNC_MINUTE = 138;
        public const Int32 SIGNAL_TIME_SYNC_HOUR = 139;
        public const Int32 SIGNAL_TIME_SYNC_DAY = 140;
        public const Int32 SIGNAL_TIME_SYNC_MONTH = 141;
        public const Int32 SIGNAL_TIME_SYNC_YEAR = 142;
        /// <summary>
        /// 143 is charger-level even though it sits after the connector and BMS numbers.
        /// IsGlobalChargerSignal names it on its own for this reason.
        /// </summary>
        public const Int32 SIGNAL_COMM_ERROR = 143;
        /// <summary>
        /// Signals 144 to 172 have line rules in CreateSignalViewerLineNoPrefix and texts in
        /// GetSignalAllowedValues, but GetRegisterName gives them no group.
        /// </summary>
        public const Int32 SIGNAL_PRF_ID = 144;
        /// <summary>
        /// The profile, schedule, period and info signals 145 to 172 all have line rules and
        /// allowed-value texts. IsGlobalChargerSignal returns false for every one of them.
        /// </summary>
        public const Int32 SIGNAL_PRF_TRANS_ID = 145;
        public const Int32 SIGNAL_PRF_STACK_LVL = 146;
        public const Int32 SIGNAL_PRF_PURPOSE = 147;
        public const Int32 SIGNAL_PRF_KIND = 148;
        public const Int32 SIGNAL_PRF_RECURR_KIND = 149;
        public const Int32 SIGNAL_PRF_VALIDFROM = 150;
        public const Int32 SIGNAL_PRF_VALIDTO = 151;
        /// <summary>
        /// Profile set and profile clear accept 0 or 1, unlike the schedule and period set
        /// registers, which accept only 1.
        /// </summary>
        public const Int32 SIGNAL_PRF_SET = 152;
        public const Int32 SIGNAL_PRF_CLEAR = 153;
        /// <summary>
        /// Schedule signals run from 154 to 159. Signal 157 is the rate unit, which has only the
        /// two codes 1 and 2.
        /// </summary>
        public const Int32 SIGNAL_SCH_ID = 154;
        public const Int32 SIGNAL_SCH_DURATION = 155;
        public const Int32 SIGNAL_SCH_START = 156;
        public const Int32 SIGNAL_SCH_RATE_UNIT = 157;
        public const Int32 SIGNAL_SCH_RATE_MIN = 158;
        public const Int32 SIGNAL_SCH_SET = 159;
        /// <summary>
        /// Period signals run from 160 to 165. Signal 164 is the number of phases, 1 to 3, and 165
        /// is the trigger.
        /// </summary>
        public const Int32 SIGNAL_PERIOD_IDX = 160;
        public const Int32 SIGNAL_PERIOD_CHARGE_SCH = 161;
        public const Int32 SIGNAL_PERIOD_START = 162;
        public const Int32 SIGNAL_PERIOD_LIMIT = 163;
        public const Int32 SIGNAL_PERIOD_NUM_PHASES = 164;
        public const Int32 SIGNAL_PERIOD_SET = 165;
        /// <summary>
        /// The charger and connector ID registers have narrow ranges, 1 to 20 and 0 to 7. These are
        /// the only range texts in GetSignalAllowedValues that use the "a .. b" form.
        /// </summary>
        public const Int32 SIGNAL_CHARGER_ID = 166;
        public const Int32 SIGNAL_CONNECTOR_ID = 167;
        /// <summary>
        /// The info signals 168 to 172 take integers of 0 to 65535, except the operation error at
        /// 172, which stops at 11.
        /// </summary>
        public const Int32 SIGNAL_INF_MAX_STACK_LVL = 168;
        public const Int32 SIGNAL_INF_SCH_ALLOW_CH_RATE_UNIT = 169;
        public const Int32 SIGNAL_INF_SCH_MAX_PERIOD = 170;
        public const Int32 SIGNAL_INF_MAX_CHARGE_PRF_INSTALL = 171;
        public const Int32 SIGNAL_INF_OP_ERROR = 172;
        /// <summary>
        /// 173 is the highest signal number, 0xAD, and still fits the one-byte signal field of both
        /// ID layouts. It shares the timestamp case through stacked labels and sits under the
        /// Connector heading.
        /// </summary>
        public const Int32 SIGNAL_CURRENTTX_LAST_TRANSACTION_ID = 173;

        /// <summary>
        /// The trailing space is part of the constant's value, so text appended directly after it
        /// comes out separated by one space.
        /// </summary>
        public const string NAME_UNIT = "Unit ";

        /// <summary>
        /// Creates the signal message.
        /// </summary>
        /// <param name="relatedOcppObject">The related OCPP object.</param>
        /// <param name="valueString">The value string.</param>
        /// <returns></returns>
        public static string CreateSignalViewerLineNoPrefix(OcppObject relatedOcppObject, string valueString, Int32 chargersCount, Int32 sortedChargerIndex)
        {
            // Any exception, including one from a null relatedOcppObject inside
            // ConstructOcppExternalID, is turned into the same empty string that rejected values
            // produce. Callers cannot tell an error from invalid input.
            try
            {
                // The line stays empty unless the value passes the check for its signal. An empty
                // result means no register line should be written.
                String ocppLine = "";
                // floatResult, intResult and uintResult are shared by all cases. Each check
                // overwrites its out value, and a case only reads the value after its check
                // succeeds, so the starting 0 never reaches a line.
                float floatResult = 0;
                Int32 intResult = 0;
                UInt32 uintResult = 0;
                // The ID depends on how many chargers exist, so the same OcppObject gets a
                // different register when the charger count moves between 1 and more than 1.
                int externalIdInt = JalvirixOCPP.ConstructOcppExternalID(relatedOcppObject, chargersCount, sortedChargerIndex);
                // The ID is written as uppercase hex and padded to eight digits. For example,
                // 0x214B gives "0000214B" and 0xFF8F gives "0000FF8F". Both layouts stay within 16
                // bits, so the padding is always at least four zeros.
                string externalId = externalIdInt.ToString("X");
                // An Int32 printed with the "X" format is at most eight hex digits, so after
                // padding every ID is exactly eight characters wide. A negative value would print
                // as its two's complement.
                externalId = externalId.PadLeft(8, '0');

                // Every case follows one pattern: validate valueString against the rule for that
                // register, then return "ID=value". String registers use "ID=[converted]" and
                // numbers use the parsed value written back with ToString, so leading zeros or
                // spaces in the input are dropped.
                switch (relatedOcppObject.SignalIndex)
                {
                    // Signal 1 is charger-level. When its OcppObject has ConnectorIndex -1, the
                    // connector field becomes 15 in the single-charger layout and 7 in the
                    // multi-charger layout.
                    case SIGNAL_CHARGEBOX_SN:
                        // The length limit passed here is the numeric value of
                        // SIGNAL_STOPTX_TIMESTAMP, which is 26. Renumbering that constant changes
                        // how long a chargebox or chargepoint serial may be.
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STOPTX_TIMESTAMP))
                        {
                            // Only string registers are converted and wrapped in brackets. The
                            // brackets set them apart from the plain numbers written by the other
                            // cases.
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            // Example: with one charger, ChargerIndex 1, ConnectorIndex -1 and
                            // this signal, the ID is 0x1F01. The line starts "00001F01=[", then
                            // comes the converted text and a closing bracket.
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        // Reached when the length check fails. ocppLine still holds the empty
                        // string set at the top, which tells the caller to skip this register.
                        return ocppLine;
                    // Same rule and same 26-character limit as the chargebox serial. Only the
                    // signal byte of the ID differs.
                    case SIGNAL_CHARGEPOINT_SN:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STOPTX_TIMESTAMP))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Vendor and model share the charger information heading with the serials.
                    // Only their length limit differs from the serial cases.
                    case SIGNAL_CHARGEPOINT_VENDOR:
                        // The length limit here, and in every id-tag, vendor and model case below,
                        // is the numeric value of SIGNAL_STARTTX_RESULT, which is 20. Renumbering
                        // that constant changes all of these limits together.
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // The model register uses the same 20-character limit and hex conversion as
                    // the vendor register.
                    case SIGNAL_CHARGEPOINT_MODEL:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Worked case: in the multi-charger layout at position 0 with ConnectorIndex
                    // -1, the ID is 0x0700 + 0x05 = 0x0705. Value "1" then gives "00000705=1", and
                    // value "2" fails the check and gives an empty line.
                    case SIGNAL_AUTH_FLAG:
                        // Flag and processed registers take only 0 or 1, matching the "No
                        // operation pending / Operation pending" and "Not processed / Processed"
                        // texts in GetSignalAllowedValues. Any other number gives an empty line.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The length check runs on the text before conversion. The register receives
                    // the converted form inside brackets, so a 20-character tag passes even though
                    // its converted text is longer.
                    case SIGNAL_AUTH_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Processed registers share the 0 or 1 rule with the flags. Their
                    // allowed-value text reads "Not processed / Processed".
                    case SIGNAL_AUTH_PROCESSED:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The parent id tag uses the same 20-character limit and bracketed hex form as
                    // the id tag above.
                    case SIGNAL_AUTH_PARENT_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // The expiration-date cases are the only ones that fill uintResult. Because
                    // the value is written back through ToString, "007" becomes "7".
                    case SIGNAL_AUTH_EXPIRATION_DATE:
                        // The bounds cover the whole UInt32 range. The check therefore only
                        // rejects text that is not an unsigned 32-bit number, such as negatives or
                        // values above 4294967295. The same holds for every expiration-date case.
                        if (TypeUtils.CheckUInt32(valueString, out uintResult, Convert.ToUInt32(0), Convert.ToUInt32(UInt32.MaxValue)))
                        {
                            ocppLine = externalId + "=" + uintResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_AUTH_RESULT:
                        // 0 to 4 matches the five result names (Accepted to ConcurrentTransaction)
                        // listed for this signal.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 4))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // First signal of the start-transaction group. All eleven of its signals lie
                    // inside the first global range of IsGlobalChargerSignal.
                    case SIGNAL_STARTTX_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Example: "0042" parses to 42, and the line ends "=42". "70000" is above
                    // 65535 and gives an empty line.
                    case SIGNAL_STARTTX_CONNEC_ID:
                        // Connector numbers here are accepted across 0 to 65535, unlike
                        // SIGNAL_CONNECTOR_ID, which is limited to 0 to 7.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Start-transaction id tag: up to 20 characters, converted to hex and
                    // bracketed.
                    case SIGNAL_STARTTX_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_STARTTX_METER_VALUE:
                        // Meter and measurement registers are floats between 0 and 65535, so
                        // negative readings give an empty line. The parsed float is written back
                        // through ToString, not the original text.
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reservation IDs accept 0 to 65535. The same bound is used for every
                    // reservation-ID register in this switch.
                    case SIGNAL_STARTTX_RESERV_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_STARTTX_TIMESTAMP:
                        // Timestamp registers are stored as integers from 0 to 65535, so a larger
                        // value gives an empty line.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Start-transaction processed register: 0 or 1 only, with the same text as the
                    // authorization processed register.
                    case SIGNAL_STARTTX_PROCESSED:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Parent id tag of the start transaction, with the same 20-character rule.
                    case SIGNAL_STARTTX_PARENT_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Same full UInt32 range as the authorization expiration date, so only
                    // non-numbers, negatives and overflows are rejected.
                    case SIGNAL_STARTTX_EXPIRATION_DATE:
                        if (TypeUtils.CheckUInt32(valueString, out uintResult, Convert.ToUInt32(0), Convert.ToUInt32(UInt32.MaxValue)))
                        {
                            ocppLine = externalId + "=" + uintResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The start-transaction result uses the same five-code text as the
                    // authorization result. Its 0 to 4 range mirrors that list.
                    case SIGNAL_STARTTX_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 4))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Transaction IDs are capped at 65535. A larger integer, even if otherwise
                    // well-formed, gives an empty line.
                    case SIGNAL_STARTTX_TRANS_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // First signal of the stop-transaction group 22 to 32. Like the start group,
                    // it is charger-level by IsGlobalChargerSignal.
                    case SIGNAL_STOPTX_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop-transaction id tag, limited to 20 characters before hex conversion.
                    case SIGNAL_STOPTX_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop meter value follows the float rule of the start meter value. "12.5"
                    // passes here, while the integer meter register 134 rejects it.
                    case SIGNAL_STOPTX_METER_VALUE:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reservation ID of the stop transaction, 0 to 65535.
                    case SIGNAL_STOPTX_RESERV_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop timestamp uses the integer range 0 to 65535, the same as the start
                    // timestamp.
                    case SIGNAL_STOPTX_TIMESTAMP:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Transaction ID of the stop transaction, with the same 65535 cap as the start
                    // one.
                    case SIGNAL_STOPTX_TRANS_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_STOPTX_REASON:
                        // 0 to 10 matches the eleven stop reasons, DeAuthorized to UnlockCommand,
                        // listed in GetSignalAllowedValues.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 10))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop-transaction processed register: 0 or 1.
                    case SIGNAL_STOPTX_PROCESSED:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Parent id tag of the stop transaction, with the same 20-character rule.
                    case SIGNAL_STOPTX_PARENT_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop expiration date: any unsigned 32-bit integer.
                    case SIGNAL_STOPTX_EXPIRATION_DATE:
                        if (TypeUtils.CheckUInt32(valueString, out uintResult, Convert.ToUInt32(0), Convert.ToUInt32(UInt32.MaxValue)))
                        {
                            ocppLine = externalId + "=" + uintResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stop result uses the 0 to 4 range, the same as the start and authorization
                    // results.
                    case SIGNAL_STOPTX_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 4))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Cancel-reservation flag: 0 or 1, in the charger-level range.
                    case SIGNAL_CANRES_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reservation to cancel: an integer from 0 to 65535.
                    case SIGNAL_CANRES_RESERV_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The text lists only 0 and 1 for this result, but the check accepts any
                    // integer up to 65535. A code such as 5 therefore still produces a line.
                    case SIGNAL_CANRES_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Clear-cache flag, the second-to-last signal of the first global range.
                    case SIGNAL_CLRCHE_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Like the cancel-reservation result, the text lists 0 and 1 while the check
                    // allows up to 65535.
                    case SIGNAL_CLRCHE_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // First signal after the gap 38 to 43, and the lower end of the second global
                    // range.
                    case SIGNAL_GETLST_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The local list version is an integer from 0 to 65535. Its allowed-value text
                    // is empty.
                    case SIGNAL_GETLST_VERSION:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reserve-now flag: 0 or 1.
                    case SIGNAL_RSVNOW_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reserve-now connector: 0 to 65535, the wide connector range also used by the
                    // start transaction.
                    case SIGNAL_RSVNOW_CONNEC_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reserve-now expiration date: any unsigned 32-bit integer.
                    case SIGNAL_RSVNOW_EXPIRATION_DATE:
                        if (TypeUtils.CheckUInt32(valueString, out uintResult, Convert.ToUInt32(0), Convert.ToUInt32(UInt32.MaxValue)))
                        {
                            ocppLine = externalId + "=" + uintResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reserve-now id tag: up to 20 characters, bracketed hex.
                    case SIGNAL_RSVNOW_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reserve-now parent id tag, with the same 20-character rule.
                    case SIGNAL_RSVNOW_PARENT_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reservation ID to create: 0 to 65535.
                    case SIGNAL_RSVNOW_RESERV_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The 0 to 65535 range covers the codes 0, 1, 8 and 9 listed for this result.
                    // Those codes are not contiguous, so a narrower range would cut some of them
                    // off.
                    case SIGNAL_RSVNOW_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reset flag: 0 or 1.
                    case SIGNAL_RESET_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reset status has an empty allowed-value text and accepts any integer from 0
                    // to 65535.
                    case SIGNAL_RESET_STATUS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Send-local-list flag: 0 or 1.
                    case SIGNAL_SNDLST_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_SNDLST_OPERATION:
                        // Operation codes start at 1 (add, delete, modify), so 0 is rejected here,
                        // unlike the flag registers.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 3))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Id tag of the list entry: up to 20 characters, bracketed hex.
                    case SIGNAL_SNDLST_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Parent id tag of the list entry, with the same 20-character rule.
                    case SIGNAL_SNDLST_PARENT_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Entry expiration date: any unsigned 32-bit integer.
                    case SIGNAL_SNDLST_EXPIRATION_DATE:
                        if (TypeUtils.CheckUInt32(valueString, out uintResult, Convert.ToUInt32(0), Convert.ToUInt32(UInt32.MaxValue)))
                        {
                            ocppLine = externalId + "=" + uintResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The text lists the same codes 0 to 4 as the authorization result, but this
                    // register accepts up to 65535, while SIGNAL_AUTH_RESULT stops at 4.
                    case SIGNAL_SNDLST_AUTH_STATUS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The codes listed for this result go up to 12 (VersionMismatch), which is
                    // within the accepted range.
                    case SIGNAL_SNDLST_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Trigger-message flag: 0 or 1.
                    case SIGNAL_TRGMSG_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The message codes in the text run from 0 to 5, and the check allows up to
                    // 65535.
                    case SIGNAL_TRGMSG_MESSAGE:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Connector to trigger for: 0 to 65535.
                    case SIGNAL_TRGMSG_CONNEC_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The listed status codes include 11 (NotImplemented), which is within the
                    // accepted range.
                    case SIGNAL_TRGMSG_STATUS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-start flag: 0 or 1.
                    case SIGNAL_REMSTA_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-start connector: 0 to 65535.
                    case SIGNAL_REMSTA_CONNEC_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-start id tag: up to 20 characters, bracketed hex.
                    case SIGNAL_REMSTA_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-start result: the text lists 0 and 1, and the check allows up to
                    // 65535.
                    case SIGNAL_REMSTA_RESULT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-stop flag: 0 or 1.
                    case SIGNAL_REMSTP_FLAG:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Transaction to stop: 0 to 65535.
                    case SIGNAL_REMSTP_TRANS_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Remote-stop status is the last charger-level signal of the second global
                    // range.
                    case SIGNAL_REMSTP_STATUS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // First connector-level signal. 73 is outside both global ranges, so
                    // IsGlobalChargerSignal returns false and GetRegisterName files it under the
                    // Connector heading.
                    case SIGNAL_UNLOCK_CONNEC:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Availability is only 0 (Inoperative) or 1 (Operative).
                    case SIGNAL_AVAILABILITY:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The status text lists nine codes, 0 to 8, while the check accepts any
                    // integer up to 65535.
                    case SIGNAL_STATUS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The error-code text lists sixteen codes, 0 to 15, while the check accepts
                    // any integer up to 65535.
                    case SIGNAL_ERR_CODE:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Multi-charger example: position 1, connector 2 and signal 78 give 0x800 +
                    // 0x200 + 0x4E = 0xA4E, so the line starts "00000A4E=".
                    case SIGNAL_CURRENT_EXP_L1:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_EXP_L2:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_EXP_L3:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Units registers are integers from 0 to 65535, although the unit table in
                    // GetSignalAllowedValues lists only 0 to 15.
                    case SIGNAL_CURRENT_EXP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The import current per line follows the same float rule as the export
                    // current per line.
                    case SIGNAL_CURRENT_IMP_L1:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_IMP_L2:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_IMP_L3:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Import current units: an integer code.
                    case SIGNAL_CURRENT_IMP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Offered current per line: a float from 0 to 65535.
                    case SIGNAL_CURRENT_OFFER_L1:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_OFFER_L2:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENT_OFFER_L3:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Offered current units: an integer code.
                    case SIGNAL_CURRENT_OFFER_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // floatResult.ToString() uses the current culture, so the decimal separator in
                    // the written line follows the machine's culture settings.
                    case SIGNAL_ENRGY_ACT_EXP_REG:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Each energy units register takes an integer and uses the shared unit table
                    // text.
                    case SIGNAL_ENRGY_ACT_EXP_REG_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_ACT_IMP_REG:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_ACT_IMP_REG_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_EXP_REG:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_EXP_REG_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_IMP_REG:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_IMP_REG_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The interval energy registers repeat the pattern of the register readings
                    // above: a float value followed by its integer units code.
                    case SIGNAL_ENRGY_ACT_EXP_INTRVAL:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_ACT_EXP_INTRVAL_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_ACT_IMP_INTRVAL:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_ACT_IMP_INTRVAL_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_EXP_INTRVAL:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_EXP_INTRVAL_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_IMP_INTRVAL:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_ENRGY_REACT_IMP_INTRVAL_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Frequency is a float from 0 to 65535.
                    case SIGNAL_FREQUENCY:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Frequency units use the shared unit table, an integer from 0 to 65535.
                    case SIGNAL_FREQUENCY_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Active power export is a float with the usual 0 to 65535 range.
                    case SIGNAL_POWER_ACT_EXP:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_ACT_EXP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_ACT_IMP:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_ACT_IMP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Power factor takes the same float range, so both 0.95 and 950 pass.
                    case SIGNAL_POWER_FACTOR:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_FACTOR_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Offered power: a float from 0 to 65535.
                    case SIGNAL_POWER_OFFER:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_OFFER_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Reactive power export: a float from 0 to 65535.
                    case SIGNAL_POWER_REACT_EXP:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_REACT_EXP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_REACT_IMP:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_POWER_REACT_IMP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // RPM is a float and is not rounded, so "1500.5" passes.
                    case SIGNAL_RPM:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_RPM_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // State of charge is checked only against 0 to 65535, so a value such as 150
                    // still passes.
                    case SIGNAL_SOC:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_SOC_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // A temperature below zero gives an empty line, because every float register
                    // here has a lower bound of 0.
                    case SIGNAL_TEMP:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_TEMP_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Signal 129, a per-line voltage. The base voltage signal 128 has no case and
                    // ends in the default branch.
                    case SIGNAL_VOLT_L1:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_VOLT_L2:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_VOLT_L3:
                        if (TypeUtils.CheckFloat(valueString, out floatResult, (float)0.0, 65535))
                        {
                            ocppLine = externalId + "=" + floatResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Voltage units: an integer code from 0 to 65535.
                    case SIGNAL_VOLT_UNITS:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // This id tag is connector-level, unlike the id tags of the transaction
                    // groups. The same 20-character limit applies.
                    case SIGNAL_CURRENTTX_ID_TAG:
                        if (TypeUtils.CheckStringLength(valueString, SIGNAL_STARTTX_RESULT))
                        {
                            valueString = TypeUtils.ConvertStringToHexString(valueString);
                            ocppLine = externalId + "=[" + valueString + "]";
                            return ocppLine;
                        }
                        return ocppLine;
                    // The meter value at start is checked as an integer, so "12.5" gives an empty
                    // line here, while the float meter registers 14 and 24 accept it.
                    case SIGNAL_CURRENTTX_METER_VALUEON_START:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CURRENTTX_TIMESTAMP:
                    // SIGNAL_CURRENTTX_LAST_TRANSACTION_ID shares the timestamp rule through the
                    // stacked case labels. Putting another case between these two labels would
                    // separate them.
                    case SIGNAL_CURRENTTX_LAST_TRANSACTION_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The heartbeat takes only 0 or 1. Per the text in GetSignalAllowedValues, the
                    // BMS writes 1 and the gateway clears it to 0.
                    case SIGNAL_BMS_HEARTBEAT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_TIME_SYNC_SECOND:
                        // Each time-sync component is checked alone. Day 31 with month 2 passes
                        // both checks and produces two lines.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 59))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Minute: 0 to 59.
                    case SIGNAL_TIME_SYNC_MINUTE:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 59))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Hour: 0 to 23, with no 24.
                    case SIGNAL_TIME_SYNC_HOUR:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 23))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Day of month: 1 to 31, so 0 gives an empty line.
                    case SIGNAL_TIME_SYNC_DAY:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 31))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Month: 1 to 12.
                    case SIGNAL_TIME_SYNC_MONTH:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 12))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_TIME_SYNC_YEAR:
                        // The year must be written in full: 2000 to 2099. A two-digit year is
                        // rejected.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 2000, 2099))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // 0 means OK and 1 means a communication error, per the text in
                    // GetSignalAllowedValues. Any other number gives an empty line.
                    case SIGNAL_COMM_ERROR:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // From 144 upward, IsGlobalChargerSignal returns false and GetRegisterName
                    // returns null. These profile registers are connector-level by that test and
                    // have no heading.
                    case SIGNAL_PRF_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Transaction the profile belongs to: 0 to 65535.
                    case SIGNAL_PRF_TRANS_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Stack level: 0 to 65535, while SIGNAL_INF_MAX_STACK_LVL reports the
                    // charger's upper limit separately.
                    case SIGNAL_PRF_STACK_LVL:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Purpose and kind codes start at 1, so 0 gives an empty line.
                    case SIGNAL_PRF_PURPOSE:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 3))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_PRF_KIND:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 3))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Recurrency kind is only 1 (Daily) or 2 (Weekly).
                    case SIGNAL_PRF_RECURR_KIND:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 2))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Valid-from and valid-to use the integer range 0 to 65535, not the UInt32
                    // range of the expiration dates.
                    case SIGNAL_PRF_VALIDFROM:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_PRF_VALIDTO:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Unlike the schedule and period triggers, which accept only 1, the profile
                    // set and clear registers also accept 0.
                    case SIGNAL_PRF_SET:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Profile clear: 0 or 1.
                    case SIGNAL_PRF_CLEAR:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Schedule ID: 0 to 65535.
                    case SIGNAL_SCH_ID:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Schedule duration: 0 to 65535.
                    case SIGNAL_SCH_DURATION:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Schedule start: 0 to 65535.
                    case SIGNAL_SCH_START:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_SCH_RATE_UNIT:
                        // Rate unit is only 1 (W) or 2 (A).
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 2))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Minimum charging rate is an integer, so a fractional value such as 6.5 gives
                    // an empty line.
                    case SIGNAL_SCH_RATE_MIN:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_SCH_SET:
                        // This register is a trigger and accepts only 1. Writing 0 gives no line
                        // at all.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Period index: 0 to 65535.
                    case SIGNAL_PERIOD_IDX:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Schedule the period belongs to: 0 to 65535.
                    case SIGNAL_PERIOD_CHARGE_SCH:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Period start: 0 to 65535.
                    case SIGNAL_PERIOD_START:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // The period limit is also parsed as an integer, so a fractional limit gives
                    // an empty line.
                    case SIGNAL_PERIOD_LIMIT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_PERIOD_NUM_PHASES:
                        // The number of phases is 1 to 3. 0 is rejected.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 3))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_PERIOD_SET:
                        // Like the schedule trigger, the period trigger accepts only 1.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 1))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CHARGER_ID:
                        // 1 to 20 is the same charger-ID range that ValidateChargerInfoStringLine
                        // enforces on field 5.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 1, 20))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_CONNECTOR_ID:
                        // Connector IDs here are limited to 0 to 7.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 7))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Maximum stack level reported for the charger: 0 to 65535.
                    case SIGNAL_INF_MAX_STACK_LVL:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Allowed rate units: an integer up to 65535. GetAllowedUnits names only 0 to
                    // 3.
                    case SIGNAL_INF_SCH_ALLOW_CH_RATE_UNIT:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Maximum number of schedule periods: 0 to 65535.
                    case SIGNAL_INF_SCH_MAX_PERIOD:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Maximum number of installable profiles: 0 to 65535.
                    case SIGNAL_INF_MAX_CHARGE_PRF_INSTALL:
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 65535))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    case SIGNAL_INF_OP_ERROR:
                        // 0 to 11 covers the listed codes 0, 1, 3, 4 and 11.
                        if (TypeUtils.CheckInteger(valueString, out intResult, 0, 11))
                        {
                            ocppLine = externalId + "=" + intResult.ToString();
                            return ocppLine;
                        }
                        return ocppLine;
                    // Signals without a case above, such as 77, 82, 87 and 128, and any unknown
                    // number, give an empty line, just like a rejected value.
                    default:
                        return ocppLine;
                }
            }
            catch
            {
                // This is the catch-all for everything in the switch and in
                // ConstructOcppExternalID.
                return "";
            }
        }

        /// <summary>
        /// Parses the check conn response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="errorCode">The error code.</param>
        /// <returns></returns>
        internal static OcppCheckStatus ParseCheckConnResponse(String response, out String errorCode)
        {
            // errorCode stays empty for every outcome except FAIL_ERRORCODE.
            errorCode = "";
            // A null response throws here and is not caught. The expected forms are
            // "1OC:CMD:CHECKCONNECTION:OK" with four colon fields, or
            // "1OC:CMD:CHECKCONNECTION:FAIL:code" with five.
            if (response.StartsWith("1OC:CMD:CHECKCONNECTION"))
            {
                // Field counts must match exactly. An error code that contains a colon gives six
                // fields and falls through to FAIL_UNABLEPARSE. A trailing colon after OK does the
                // same.
                if ((response.Split(new char[] { ':' }).Length == 4) &&
                    (response.Split(new char[] { ':' })[3] == "OK"))
                    return OcppCheckStatus.SUCCESS;
                else if ((response.Split(new char[] { ':' }).Length == 5) &&
                    (response.Split(new char[] { ':' })[3] == "FAIL"))
                {
                    // The error code is handed back as raw text, with no parsing or range check.
                    errorCode = response.Split(new char[] { ':' })[4];
                    // Example: "1OC:CMD:CHECKCONNECTION:FAIL:17" splits into five fields, field 3
                    // is FAIL, and errorCode becomes "17".
                    return OcppCheckStatus.FAIL_ERRORCODE;
                }
            }
            // Reached for a different prefix, a different keyword in field 3, or a field count
            // that is neither four nor five.
            return OcppCheckStatus.FAIL_UNABLEPARSE;
        }

        /// <summary>
        /// This method tells whether a signal belongs to the charger as a whole rather than to one
        /// connector. It relies on the numeric order of the constants: 1 to 37, 44 to 72, and 143.
        /// A new constant numbered inside those ranges becomes global without any change here.
        /// </summary>
        internal static Boolean IsGlobalChargerSignal(int signalIndex)
        {
            // Inclusive range 1 to 37, from charger information through clear cache. For example,
            // 12 returns true here.
            if ((signalIndex >= JalvirixOCPP.SIGNAL_CHARGEBOX_SN) && (signalIndex <= JalvirixOCPP.SIGNAL_CLRCHE_RESULT))
                return true;
            // Inclusive range 44 to 72, from get local list through remote stop. Numbers 38 to 43
            // fall between the two ranges and go on to the later checks.
            if ((signalIndex >= JalvirixOCPP.SIGNAL_GETLST_FLAG) && (signalIndex <= JalvirixOCPP.SIGNAL_REMSTP_STATUS))
                return true;
            // SIGNAL_COMM_ERROR sits among the connector and BMS numbers but is charger-level.
            // GetRegisterName also files it under charger information.
            if (signalIndex == JalvirixOCPP.SIGNAL_COMM_ERROR)
                return true;
            // Every other number returns false, including 73 to 142, 144 to 173, and 0 or below.
            // For example, both 75 and 166 count as per-connector by this test.
            return false;
        }

        /// <summary>
        /// This method gives the group heading for a signal. It returns null for any signal not
        /// listed, including the charging-profile, schedule, period and info signals 144 to 172,
        /// and 77, 82, 87 and 128, so callers must handle null.
        /// </summary>
        internal static string GetRegisterName(int signalIndex)
        {
            // Stacked labels share one return. Signals with no label, including the undefined 38
            // to 43, fall to default.
            switch (signalIndex)
            {
                case JalvirixOCPP.SIGNAL_CHARGEBOX_SN:
                case JalvirixOCPP.SIGNAL_CHARGEPOINT_SN:
                case JalvirixOCPP.SIGNAL_CHARGEPOINT_VENDOR:
                case JalvirixOCPP.SIGNAL_CHARGEPOINT_MODEL:
                case JalvirixOCPP.SIGNAL_COMM_ERROR:                    
                    return JalvirixOCPP.STRING_CHARGER_INFORMATION;
                    
                case JalvirixOCPP.SIGNAL_AUTH_FLAG:
                case JalvirixOCPP.SIGNAL_AUTH_ID_TAG:
                case JalvirixOCPP.SIGNAL_AUTH_PROCESSED:
                case JalvirixOCPP.SIGNAL_AUTH_PARENT_ID_TAG:
                case JalvirixOCPP.SIGNAL_AUTH_EXPIRATION_DATE:
                case JalvirixOCPP.SIGNAL_AUTH_RESULT:                    
                    return JalvirixOCPP.STRING_AUTHORITZATION;
                    
                // All eleven start-transaction numbers 11 to 21 are listed. Adding a signal to
                // this group needs a new label here, or it falls to null.
                case JalvirixOCPP.SIGNAL_STARTTX_FLAG:
                case JalvirixOCPP.SIGNAL_STARTTX_CONNEC_ID:
                case JalvirixOCPP.SIGNAL_STARTTX_ID_TAG:
                case JalvirixOCPP.SIGNAL_STARTTX_METER_VALUE:
                case JalvirixOCPP.SIGNAL_STARTTX_RESERV_ID:
                case JalvirixOCPP.SIGNAL_STARTTX_TIMESTAMP:
                case JalvirixOCPP.SIGNAL_STARTTX_PROCESSED:
                case JalvirixOCPP.SIGNAL_STARTTX_PARENT_ID_TAG:
                case JalvirixOCPP.SIGNAL_STARTTX_EXPIRATION_DATE:
                case JalvirixOCPP.SIGNAL_STARTTX_RESULT:
                case JalvirixOCPP.SIGNAL_STARTTX_TRANS_ID:                    
                    return JalvirixOCPP.STRING_START_TRANSACTION;
                    
                case JalvirixOCPP.SIGNAL_STOPTX_FLAG:
                case JalvirixOCPP.SIGNAL_STOPTX_ID_TAG:
                case JalvirixOCPP.SIGNAL_STOPTX_METER_VALUE:
                case JalvirixOCPP.SIGNAL_STOPTX_RESERV_ID:
                case JalvirixOCPP.SIGNAL_STOPTX_TIMESTAMP:
                case JalvirixOCPP.SIGNAL_STOPTX_TRANS_ID:
                case JalvirixOCPP.SIGNAL_STOPTX_REASON:
                case JalvirixOCPP.SIGNAL_STOPTX_PROCESSED:
                case JalvirixOCPP.SIGNAL_STOPTX_PARENT_ID_TAG:
                case JalvirixOCPP.SIGNAL_STOPTX_EXPIRATION_DATE:
                case JalvirixOCPP.SIGNAL_STOPTX_RESULT:
                    return JalvirixOCPP.STRING_STOP_TRANSACTION;
                    
                // Cancel reservation has three labels, 33 to 35.
                case JalvirixOCPP.SIGNAL_CANRES_FLAG:
                case JalvirixOCPP.SIGNAL_CANRES_RESERV_ID:
                case JalvirixOCPP.SIGNAL_CANRES_RESULT:
                    return JalvirixOCPP.STRING_CANCEL_RESERVATION;
                    
                case JalvirixOCPP.SIGNAL_CLRCHE_FLAG:
                case JalvirixOCPP.SIGNAL_CLRCHE_RESULT:
                    return JalvirixOCPP.STRING_CLEAR_CACHE;
                          
                // Get local list starts after the gap at 38 to 43, with 44 and 45.
                case JalvirixOCPP.SIGNAL_GETLST_FLAG:
                case JalvirixOCPP.SIGNAL_GETLST_VERSION:
                    return JalvirixOCPP.STRING_GET_LOCAL_LIST;
                    
                case JalvirixOCPP.SIGNAL_RSVNOW_FLAG:
                case JalvirixOCPP.SIGNAL_RSVNOW_CONNEC_ID:
                case JalvirixOCPP.SIGNAL_RSVNOW_EXPIRATION_DATE:
                case JalvirixOCPP.SIGNAL_RSVNOW_ID_TAG:
                case JalvirixOCPP.SIGNAL_RSVNOW_PARENT_ID_TAG:
                case JalvirixOCPP.SIGNAL_RSVNOW_RESERV_ID:
                case JalvirixOCPP.SIGNAL_RSVNOW_RESULT:
                    return JalvirixOCPP.STRING_RESERVE_NOU;
                    
                case JalvirixOCPP.SIGNAL_RESET_FLAG:
                case JalvirixOCPP.SIGNAL_RESET_STATUS:
                    return JalvirixOCPP.STRING_RESET;

                case JalvirixOCPP.SIGNAL_SNDLST_FLAG:
                case JalvirixOCPP.SIGNAL_SNDLST_OPERATION:
                case JalvirixOCPP.SIGNAL_SNDLST_ID_TAG:
                case JalvirixOCPP.SIGNAL_SNDLST_PARENT_ID_TAG:
                case JalvirixOCPP.SIGNAL_SNDLST_EXPIRATION_DATE:
                case JalvirixOCPP.SIGNAL_SNDLST_AUTH_STATUS:
                case JalvirixOCPP.SIGNAL_SNDLST_RESULT:
                    return JalvirixOCPP.STRING_SEND_LOCAL_LIST;
                   
                case JalvirixOCPP.SIGNAL_TRGMSG_FLAG:
                case JalvirixOCPP.SIGNAL_TRGMSG_MESSAGE:
                case JalvirixOCPP.SIGNAL_TRGMSG_CONNEC_ID:
                case JalvirixOCPP.SIGNAL_TRGMSG_STATUS:
                    return JalvirixOCPP.STRING_TRIGGER_MESSAGE;
                    
                case JalvirixOCPP.SIGNAL_REMSTA_FLAG:
                case JalvirixOCPP.SIGNAL_REMSTA_CONNEC_ID:
                case JalvirixOCPP.SIGNAL_REMSTA_ID_TAG:
                case JalvirixOCPP.SIGNAL_REMSTA_RESULT:
                    return JalvirixOCPP.STRING_REMOTE_START;
                    
                case JalvirixOCPP.SIGNAL_REMSTP_FLAG:
                case JalvirixOCPP.SIGNAL_REMSTP_TRANS_ID:
                case JalvirixOCPP.SIGNAL_REMSTP_STATUS:
                    return JalvirixOCPP.STRING_REMOTE_STOP;
                    
                // This block covers 73 to 135 except 77, 82, 87 and 128, and ends with 173.
                case JalvirixOCPP.SIGNAL_UNLOCK_CONNEC:
                case JalvirixOCPP.SIGNAL_AVAILABILITY:
                case JalvirixOCPP.SIGNAL_STATUS:
                case JalvirixOCPP.SIGNAL_ERR_CODE:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L3:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_UNITS:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L3:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_UNITS:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L3:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_REG_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_REG_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_REG_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_REG_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_INTRVAL_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_INTRVAL_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_INTRVAL_UNITS:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_INTRVAL_UNITS:
                case JalvirixOCPP.SIGNAL_FREQUENCY:
                case JalvirixOCPP.SIGNAL_FREQUENCY_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_ACT_EXP:
                case JalvirixOCPP.SIGNAL_POWER_ACT_EXP_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_ACT_IMP:
                case JalvirixOCPP.SIGNAL_POWER_ACT_IMP_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_FACTOR:
                case JalvirixOCPP.SIGNAL_POWER_FACTOR_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_OFFER:
                case JalvirixOCPP.SIGNAL_POWER_OFFER_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_REACT_EXP:
                case JalvirixOCPP.SIGNAL_POWER_REACT_EXP_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_REACT_IMP:
                case JalvirixOCPP.SIGNAL_POWER_REACT_IMP_UNITS:
                case JalvirixOCPP.SIGNAL_RPM:
                case JalvirixOCPP.SIGNAL_RPM_UNITS:
                case JalvirixOCPP.SIGNAL_SOC:
                case JalvirixOCPP.SIGNAL_SOC_UNITS:
                case JalvirixOCPP.SIGNAL_TEMP:
                case JalvirixOCPP.SIGNAL_TEMP_UNITS:
                case JalvirixOCPP.SIGNAL_VOLT_L1:
                case JalvirixOCPP.SIGNAL_VOLT_L2:
                case JalvirixOCPP.SIGNAL_VOLT_L3:
                case JalvirixOCPP.SIGNAL_VOLT_UNITS:
                case JalvirixOCPP.SIGNAL_CURRENTTX_ID_TAG:
                case JalvirixOCPP.SIGNAL_CURRENTTX_METER_VALUEON_START:
                case JalvirixOCPP.SIGNAL_CURRENTTX_TIMESTAMP:
                case JalvirixOCPP.SIGNAL_CURRENTTX_LAST_TRANSACTION_ID:                    
                    // SIGNAL_CURRENTTX_LAST_TRANSACTION_ID (173) is numbered after the info
                    // signals but is grouped here with the other current-transaction signals.
                    return JalvirixOCPP.STRING_CONNECTORS;
                    
                // The BMS and time-sync signals 136 to 142 get their own heading, although
                // IsGlobalChargerSignal returns false for all of them.
                case JalvirixOCPP.SIGNAL_BMS_HEARTBEAT:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_SECOND:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_MINUTE:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_HOUR:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_DAY:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_MONTH:
                case JalvirixOCPP.SIGNAL_TIME_SYNC_YEAR:                
                    return JalvirixOCPP.STRING_BMS_COMMUNICATION;

                default:
                    // Null covers 77, 82, 87, 128, 144 to 172, and any number that is not defined.
                    return null;
            }
        }

        /// <summary>
        /// Constructs the ocpp external ID.
        /// </summary>
        /// <param name="relatedOcppObject">The related OCPP object.</param>
        /// <param name="chargersCount">The chargers count.</param>
        /// <param name="sortedChargerIndex">Index of the sorted charger.</param>
        /// <returns></returns>
        public static int ConstructOcppExternalID(OcppObject relatedOcppObject, Int32 chargersCount, Int32 sortedChargerIndex = -1)
        {
            // Exactly one charger selects the single-charger layout. Zero or more chargers select
            // the multi-charger layout, which ignores ChargerIndex and needs sortedChargerIndex.
            // With the default -1, the multi-charger layout always gives the global block whatever
            // ChargerIndex holds.
            if (chargersCount == 1)
                return GetExternalIDSingleCharger(relatedOcppObject);
            else
                return GetExternalIDMultipleChargers(relatedOcppObject, sortedChargerIndex);
        }

        /// <summary>
        /// Gets the external ID with one charger.
        /// </summary>
        /// <param name="relatedOcppObject">The related ocpp object.</param>
        /// <returns></returns>
        private static int GetExternalIDSingleCharger(OcppObject relatedOcppObject)
        {
            
            // Single-charger layout of the register ID: bits 12 and up hold ChargerIndex, bits 8
            // to 11 hold the connector, and bits 0 to 7 hold the signal. For example, charger 2,
            // connector 1 and signal 75 give 0x2000 + 0x100 + 0x4B = 0x214B, which is written as
            // "0000214B".
            Int32 externalId = 0;
            // ChargerIndex -1 marks a signal that belongs to no charger. It maps to the fixed
            // block 0x7F00 (7 << 12 plus 15 << 8), so signal 143 becomes 0x7F00 + 0x8F = 0x7F8F.
            if (relatedOcppObject.ChargerIndex == -1)
            {
                // Inside the no-charger block ConnectorIndex is ignored, so every such signal
                // lands in 0x7F00 to 0x7FFF whatever its connector.
                externalId += 7 << 12;
                externalId += 15 << 8;                
            }
            else
            {
                // ChargerIndex is shifted without a mask: ChargerIndex 2 adds 0x2000, while
                // ChargerIndex 16 adds 0x10000 and pushes the ID past four hex digits.
                externalId += relatedOcppObject.ChargerIndex << 12;
                // Connector -1 marks a charger-level signal and fills the connector nibble with
                // 15, so charger 1 with signal 5 gives 0x1F05. A connector value of 15 would look
                // the same as this marker, and values above 15 carry into the charger bits.
                if (relatedOcppObject.ConnectorIndex == -1)
                {
                    externalId += 15 << 8;
                }
                else
                {
                    // Connector 3 adds 0x300. With charger 2 and signal 12 the ID is 0x2000 +
                    // 0x300 + 0xC = 0x230C.
                    externalId += relatedOcppObject.ConnectorIndex << 8;
                }
            }
            // SignalIndex is added without a mask, so it must stay below 256 to keep out of the
            // connector bits. The highest defined signal, 173 (0xAD), fits.
            externalId += relatedOcppObject.SignalIndex;
            return externalId;
        }

        /// <summary>
        /// Gets the external ID multiple chargers.
        /// </summary>
        /// <param name="relatedOcppObject">The related OCPP object.</param>
        /// <param name="sortedChargerIndex">Index of the sorted charger.</param>
        /// <returns></returns>
        private static int GetExternalIDMultipleChargers(OcppObject relatedOcppObject, int sortedChargerIndex)
        {
            // Multi-charger layout, packed tighter: bits 11 and up hold sortedChargerIndex (a
            // position, not ChargerIndex), bits 8 to 10 hold the connector, and bits 0 to 7 hold
            // the signal. For example, position 3, connector 2 and signal 75 give 0x1800 + 0x200 +
            // 0x4B = 0x1A4B.
            Int32 externalId = 0;
            // A position of -1 selects the global block: 31 << 11 plus 7 << 8 = 0xF800 + 0x700 =
            // 0xFF00. Positions 0 to 30 stay below it.
            if (sortedChargerIndex == -1)
            {
                // 31 << 11 is 0xF800, the value 31 in the position bits. ConnectorIndex is ignored
                // inside this block.
                externalId += 31 << 11;
                externalId += 7 << 8;
            }
            else
            {
                // This layout uses the charger's position, not its ChargerIndex. Changing the
                // order or membership of the charger list therefore changes every ID after the
                // changed position, even for chargers that did not change.
                externalId += (sortedChargerIndex << 11);
                // Only three bits are left for the connector. 7 is the charger-level marker, and
                // values above 7 carry into the position bits.
                if (relatedOcppObject.ConnectorIndex == -1)
                {
                    externalId += 7 << 8;
                }
                else
                {
                    // Connector 2 at position 1 adds 0x200 to 0x800. With signal 12 the ID is
                    // 0xA0C, written "00000A0C".
                    externalId += relatedOcppObject.ConnectorIndex << 8;
                }
            }
            // The signal byte follows the same rule as in the single-charger layout.
            externalId += relatedOcppObject.SignalIndex;
            return externalId;
        }

        /// <summary>
        /// Gets the signal allowed values.
        /// </summary>
        /// <param name="signalIndex">Index of the signal.</param>
        /// <returns></returns>
        internal static string GetSignalAllowedValues(int signalIndex)
        {
            // An empty string means a known signal whose value has no listed codes. Null means the
            // signal is not known. These texts are for display only:
            // CreateSignalViewerLineNoPrefix applies its own ranges, so changing a text here does
            // not change what is accepted.
            switch (signalIndex)
            {
                // The only text that uses " - " instead of " = " between code and meaning.
                case JalvirixOCPP.SIGNAL_COMM_ERROR:
                    return "0 - OK; 1 - Comm Error";
                
                // The four charger-information strings are free text, so their texts are empty
                // rather than null.
                case JalvirixOCPP.SIGNAL_CHARGEBOX_SN:
                    return "";

                case JalvirixOCPP.SIGNAL_CHARGEPOINT_SN:
                    return "";

                case JalvirixOCPP.SIGNAL_CHARGEPOINT_VENDOR:
                    return "";

                case JalvirixOCPP.SIGNAL_CHARGEPOINT_MODEL:
                    return "";

                // The pending-flag text is repeated word for word for every flag signal of the
                // charger-level groups.
                case JalvirixOCPP.SIGNAL_AUTH_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_AUTH_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_AUTH_PROCESSED:
                    return "0 = Not processed; 1 = Processed";

                case JalvirixOCPP.SIGNAL_AUTH_PARENT_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_AUTH_EXPIRATION_DATE:
                    return "";

                // Five result names, 0 to 4, shared with the start and stop results.
                case JalvirixOCPP.SIGNAL_AUTH_RESULT:
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";

                case JalvirixOCPP.SIGNAL_STARTTX_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_STARTTX_CONNEC_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_METER_VALUE:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_RESERV_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_TIMESTAMP:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_PROCESSED:
                    return "0 = Not processed; 1 = Processed";

                case JalvirixOCPP.SIGNAL_STARTTX_PARENT_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_EXPIRATION_DATE:
                    return "";

                case JalvirixOCPP.SIGNAL_STARTTX_RESULT:
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";

                case JalvirixOCPP.SIGNAL_STARTTX_TRANS_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_STOPTX_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_METER_VALUE:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_RESERV_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_TIMESTAMP:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_TRANS_ID:
                    return "";

                // Eleven reasons, 0 to 10, matching the stop reason range in
                // CreateSignalViewerLineNoPrefix.
                case JalvirixOCPP.SIGNAL_STOPTX_REASON:
                    return "0 = DeAuthorized; 1 = EmergencyStop; 2 = EVDisconnected; 3 = HardReset; 4 = Local; 5 = Other; 6 = PowerLoss; 7 = Reboot; 8 = Remove; 9 = SoftReset; 10 = UnlockCommand";

                case JalvirixOCPP.SIGNAL_STOPTX_PROCESSED:
                    return "0 = Not processed; 1 = Processed";

                case JalvirixOCPP.SIGNAL_STOPTX_PARENT_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_EXPIRATION_DATE:
                    return "";

                case JalvirixOCPP.SIGNAL_STOPTX_RESULT:
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";

                case JalvirixOCPP.SIGNAL_CANRES_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";
                case JalvirixOCPP.SIGNAL_CANRES_RESERV_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_CANRES_RESULT:
                    // Cancel reservation lists only Accepted and Rejected.
                    return "0 = Accepted; 1 = Rejected";

                case JalvirixOCPP.SIGNAL_CLRCHE_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_CLRCHE_RESULT:
                    return "0 = Accepted; 1 = Rejected";

                case JalvirixOCPP.SIGNAL_GETLST_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_GETLST_VERSION:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_RSVNOW_CONNEC_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_EXPIRATION_DATE:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_PARENT_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_RESERV_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_RSVNOW_RESULT:
                    // Result codes are not in numeric order, and the numbers skip. Each code keeps
                    // the number shown, not its position in the list.
                    return "0 = Accepted; 8 = Faulted; 9 = Occupied; 1 = Rejected";

                case JalvirixOCPP.SIGNAL_RESET_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_RESET_STATUS:
                    return "";

                case JalvirixOCPP.SIGNAL_SNDLST_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_SNDLST_OPERATION:
                    return "1 = Add new entry; 2 = Delete entry; 3 = Modify entry";

                case JalvirixOCPP.SIGNAL_SNDLST_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_SNDLST_PARENT_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_SNDLST_EXPIRATION_DATE:
                    return "";

                case JalvirixOCPP.SIGNAL_SNDLST_AUTH_STATUS:
                    // Authorization status of a list entry reuses the five result names of the
                    // authorization result.
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";

                case JalvirixOCPP.SIGNAL_SNDLST_RESULT:
                    // Codes are listed out of numeric order and with gaps, so each number must be
                    // read as shown.
                    return "0 = Accepted; 8 = Faulted; 3 = NotSupported; 12 = VersionMismatch";

                case JalvirixOCPP.SIGNAL_TRGMSG_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_TRGMSG_MESSAGE:
                    // Six message kinds, 0 to 5.
                    return "0 = BootNotification; 1 = DiagnosticStatusNotification; 2 = FirmwareStatusNotification; 3 = Heartbeat; 4 = MeterValues; 5 = StatusNotification";

                case JalvirixOCPP.SIGNAL_TRGMSG_CONNEC_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_TRGMSG_STATUS:
                    // Code 11 follows 0 and 1 with no codes in between.
                    return "0 = Accepted; 1 = Rejected; 11 = NotImplemented";

                case JalvirixOCPP.SIGNAL_REMSTA_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_REMSTA_CONNEC_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_REMSTA_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_REMSTA_RESULT:
                    return "0 = Accepted; 1 = Rejected";

                case JalvirixOCPP.SIGNAL_REMSTP_FLAG:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_REMSTP_TRANS_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_REMSTP_STATUS:
                    return "0 = Accepted; 1 = Rejected";

                case JalvirixOCPP.SIGNAL_UNLOCK_CONNEC:
                    return "";

                case JalvirixOCPP.SIGNAL_AVAILABILITY:
                    // The two availability codes, matching the 0 or 1 check.
                    return "0 = Inoperative; 1 = Operative";

                case JalvirixOCPP.SIGNAL_STATUS:
                    // Nine connector status codes, 0 to 8.
                    return "0 = Available; 1 = Preparing; 2 = Charging; 3 = SuspendedEVSE; 4 = Suspended EV; 5 = Finishing; 6 = Reserved; 7 = Unavailable; 8 = Faulted";

                case JalvirixOCPP.SIGNAL_ERR_CODE:
                    // Sixteen error codes, 0 to 15.
                    return "0 = ConnectorLockFailure; 1 = EVCommunicationError; 2 = GroundFailure; 3 = HighTemperature; 4 = InternalError; 5 = LocalListConflict; 6 = NoError; 7 = OtherError; 8 = OverCurrentFailure; 9 = OverVoltage; 10 = PowerMeterFailure; 11 = PowerSwitchFailure; 12 = ReaderFailure; 13 = ResetFailure; 14 = UnderVoltage; 15 = WeakSignal";

                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_EXP_L3:
                    return "";

                case JalvirixOCPP.SIGNAL_CURRENT_EXP_UNITS:
                    // The same sixteen-entry unit table, codes 0 to 15, is repeated for every
                    // units signal. A change to the table must be made in each copy.
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_IMP_L3:
                    return "";

                case JalvirixOCPP.SIGNAL_CURRENT_IMP_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L1:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L2:
                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_L3:
                    return "";

                case JalvirixOCPP.SIGNAL_CURRENT_OFFER_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_REG:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_REG:
                    return "";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_REG_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_REG_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_REG_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_REG_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_INTRVAL:
                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_INTRVAL:
                    return "";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_EXP_INTRVAL_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_ACT_IMP_INTRVAL_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_REACT_EXP_INTRVAL_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_ENRGY_REACT_IMP_INTRVAL_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_FREQUENCY:
                    return "";

                case JalvirixOCPP.SIGNAL_FREQUENCY_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_POWER_ACT_EXP:
                case JalvirixOCPP.SIGNAL_POWER_ACT_IMP:
                case JalvirixOCPP.SIGNAL_POWER_FACTOR:
                    return "";

                // Several units signals share this one return through stacked labels. Adding a
                // units signal here needs only a new label.
                case JalvirixOCPP.SIGNAL_POWER_ACT_EXP_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_OFFER_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_REACT_EXP_UNITS:
                case JalvirixOCPP.SIGNAL_POWER_REACT_IMP_UNITS:
                case JalvirixOCPP.SIGNAL_RPM_UNITS:
                case JalvirixOCPP.SIGNAL_SOC_UNITS:
                case JalvirixOCPP.SIGNAL_TEMP_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                // The active power import units keep their own copy of the table instead of a
                // stacked label.
                case JalvirixOCPP.SIGNAL_POWER_ACT_IMP_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                // Power factor units also keep a separate copy of the unit table.
                case JalvirixOCPP.SIGNAL_POWER_FACTOR_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                // These readings have no codes, so their text is empty.
                case JalvirixOCPP.SIGNAL_POWER_OFFER:
                case JalvirixOCPP.SIGNAL_POWER_REACT_EXP:
                case JalvirixOCPP.SIGNAL_POWER_REACT_IMP:
                case JalvirixOCPP.SIGNAL_RPM:
                case JalvirixOCPP.SIGNAL_SOC:
                case JalvirixOCPP.SIGNAL_TEMP:
                case JalvirixOCPP.SIGNAL_VOLT_L1:
                case JalvirixOCPP.SIGNAL_VOLT_L2:
                case JalvirixOCPP.SIGNAL_VOLT_L3:
                    return "";

                // Voltage units text, the same sixteen-entry table.
                case JalvirixOCPP.SIGNAL_VOLT_UNITS:
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = °C; 13 = °F; 14 = °K; 15 = %";

                case JalvirixOCPP.SIGNAL_CURRENTTX_ID_TAG:
                    return "";

                case JalvirixOCPP.SIGNAL_CURRENTTX_METER_VALUEON_START:
                case JalvirixOCPP.SIGNAL_CURRENTTX_TIMESTAMP:
                case JalvirixOCPP.SIGNAL_CURRENTTX_LAST_TRANSACTION_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_BMS_HEARTBEAT:
                    // This text describes the heartbeat handshake: the BMS sets 1, and the gateway
                    // resets it to 0.
                    return "BMS should set to 1 periodically and gateway will set to 0 to check communication is open";
                
                // Each time-sync text gives the range first, then the component it sets.
                case JalvirixOCPP.SIGNAL_TIME_SYNC_SECOND:
                    return "0..59 (Change system date/time) Seconds component";
                
                case JalvirixOCPP.SIGNAL_TIME_SYNC_MINUTE:
                    return "0..59 (Change system date/time) Minute component";

                case JalvirixOCPP.SIGNAL_TIME_SYNC_HOUR:
                    return "0..23 (Change system date/time) Hour component";

                case JalvirixOCPP.SIGNAL_TIME_SYNC_DAY:
                    return "1..31 (Change system date/time) Day of month component";

                case JalvirixOCPP.SIGNAL_TIME_SYNC_MONTH:
                    return "1..12 (Change system date/time) Month component";

                case JalvirixOCPP.SIGNAL_TIME_SYNC_YEAR:
                    // The year text shows four-digit bounds, matching the 2000 to 2099 check.
                    return "2000..2099 (Change system date/time) Year component";

                case JalvirixOCPP.SIGNAL_PRF_ID:
                    return "";
                
                case JalvirixOCPP.SIGNAL_PRF_TRANS_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_PRF_STACK_LVL:
                    return "";


                case JalvirixOCPP.SIGNAL_PRF_PURPOSE:
                    // Purpose codes 1 to 3, matching the 1 to 3 check.
                    return "1 = ChargePointMaxProfile; 2 = TxDefaultProfile; 3 = TxProfile";

                case JalvirixOCPP.SIGNAL_PRF_KIND:
                    // Kind codes 1 to 3.
                    return "1 = Absolute; 2 = Recurring; 3 = Relative";

                case JalvirixOCPP.SIGNAL_PRF_RECURR_KIND:
                    return "1 = Daily; 2 = Weekly";

                case JalvirixOCPP.SIGNAL_PRF_VALIDFROM:
                    return "";

                case JalvirixOCPP.SIGNAL_PRF_VALIDTO:
                    return "";

                case JalvirixOCPP.SIGNAL_PRF_SET:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_PRF_CLEAR:
                    return "0 = No operation pending; 1 = Operation pending";

                case JalvirixOCPP.SIGNAL_SCH_ID:
                    return "";

                case JalvirixOCPP.SIGNAL_SCH_DURATION:                    
                    return "";

                case JalvirixOCPP.SIGNAL_SCH_START:                    
                    return "";

                case JalvirixOCPP.SIGNAL_SCH_RATE_UNIT:
                    // Rate unit codes 1 and 2.
                    return "1 = W Watts (power); 2 = A Amperes (current)";

                case JalvirixOCPP.SIGNAL_SCH_RATE_MIN:
                    return "";

                case JalvirixOCPP.SIGNAL_SCH_SET:
                    // The trigger text lists only 1, which is also the only value the check
                    // accepts.
                    return "1 = Trigger to set";

                case JalvirixOCPP.SIGNAL_PERIOD_IDX:
                    return "";

                case JalvirixOCPP.SIGNAL_PERIOD_CHARGE_SCH:
                    return "";

                case JalvirixOCPP.SIGNAL_PERIOD_START:
                    return "";

                case JalvirixOCPP.SIGNAL_PERIOD_LIMIT:
                    return "";

                case JalvirixOCPP.SIGNAL_PERIOD_NUM_PHASES:
                    // Phases 1 to 3.
                    return "1 .. 3";

                case JalvirixOCPP.SIGNAL_PERIOD_SET:
                    return "1 = Trigger to set";

                case JalvirixOCPP.SIGNAL_CHARGER_ID:
                    // Charger ID 1 to 20, the same range ValidateChargerInfoStringLine uses on
                    // field 5.
                    return "1 .. 20";

                case JalvirixOCPP.SIGNAL_CONNECTOR_ID:
                    // Connector ID 0 to 7.
                    return "0 .. 7";

                case JalvirixOCPP.SIGNAL_INF_MAX_STACK_LVL:
                    return "";

                case JalvirixOCPP.SIGNAL_INF_SCH_ALLOW_CH_RATE_UNIT:
                    return "";

                case JalvirixOCPP.SIGNAL_INF_SCH_MAX_PERIOD:
                    return "";

                case JalvirixOCPP.SIGNAL_INF_MAX_CHARGE_PRF_INSTALL:
                    return "";
                
                case JalvirixOCPP.SIGNAL_INF_OP_ERROR:
                    // Five operation-error codes with gaps, up to 11.
                    return "0 = Accepted; 1 = Rejected; 3 = Not Supported; 4 = Unkown; 11 = NotImplemented";

                default:
                    // Null marks an unknown signal and must be told apart from an empty text.
                    return null;
            }
        }

        /// <summary>
        /// Gets the signal node number.
        /// </summary>
        /// <param name="signalIndex">Index of the signal.</param>
        /// <returns></returns>
        internal static int GetSignalNodeNumber(Int32 signalIndex)
        {
            // The node number is the signal index itself. Anything that stores node numbers
            // depends on the signal constants keeping their values.
            return signalIndex;
        }

        /// <summary>
        /// OCPPs the charger equal.
        /// </summary>
        /// <param name="charger1">The charger1.</param>
        /// <param name="charger2">The charger2.</param>
        /// <returns></returns>
        internal static bool OCPPChargerEqual(OcppCharger charger1, OcppCharger charger2)
        {
            // Only these five properties are compared. IP and ProtocolVersions, which a rescan
            // refreshes, take no part, so a charger whose address changed still compares equal.
            // Either argument being null throws.
            if (charger1.Enabled != charger2.Enabled)
                return false;
            // The checks stop at the first mismatch. Their order does not change the result, only
            // how many properties are read.
            if (charger1.Description != charger2.Description)
                return false;
            if (charger1.Index != charger2.Index)
                return false;
            if (charger1.Identifier != charger2.Identifier)
                return false;
            if (charger1.Connectors != charger2.Connectors)
                return false;
            return true;
        }

        /// <summary>
        /// Gets the index of the relative charger.
        /// </summary>
        /// <param name="relatedOcppObject">The related ocpp object.</param>
        /// <param name="_enabledChargers">The _enabled chargers.</param>
        /// <returns></returns>
        internal static int GetRelativeChargerIndex(OcppObject relatedOcppObject, List<OcppCharger> _enabledChargers)
        {
            // FindIndex returns -1 when no enabled charger has this ChargerIndex. If the result is
            // passed to ConstructOcppExternalID as sortedChargerIndex, -1 selects the global
            // block. Otherwise the result is the charger's position in _enabledChargers, so that
            // list's order decides the position.
            return _enabledChargers.FindIndex(x => x.Index == relatedOcppObject.ChargerIndex);
        }

        /// <summary>
        /// Converts the type of the data to string.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        internal static string ConvertDataTypeToString(OcppObjectType type)
        {
            return "";
        }

        /// <summary>
        /// Parses the scanned chargers.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="scannedChargers">The scanned chargers.</param>
        /// <returns></returns>
        public static bool ParseScannedChargers(string line, List<OcppCharger> scannedChargers, out bool addCharge, out OcppCharger newCharger)
        {
            // Both out values are set first, so every return path leaves them defined. A rejected
            // line gives false, addCharge false and newCharger null.
            addCharge = false;
            newCharger = null;
            // Lines with fewer than six colon fields are logged and rejected, and newCharger stays
            // null.
            if (ValidateScanStringLine(line) == false)
            {
                // The whole rejected line is put into the resource message, so the log shows
                // exactly what arrived.
                SessionLog.WriteError(string.Format(Resources.error_parseScannedCharger, line), 0);
                return false;
            }
            // The new charger takes the current list count as its index, so indexes follow scan
            // order. For a duplicate, this object is only returned through newCharger and never
            // added, so the count and the next index stay the same.
            newCharger = new OcppCharger(line, scannedChargers.Count);

            // Matching uses the Identifier that the OcppCharger constructor takes from the line.
            var currentIdentifier = newCharger.Identifier;
            // Identifiers are matched with string.Equals, which is ordinal and case-sensitive. On
            // a match, the stored entry keeps its own index and other properties, and only IP and
            // ProtocolVersions are copied from the new line.
            if (scannedChargers.Exists(x => x.Identifier.Equals(currentIdentifier)))
            {
                // Find returns the first entry with this identifier. If the caller's list already
                // held two such entries, only the first would be refreshed.
                OcppCharger charger = scannedChargers.Find(x => x.Identifier.Equals(currentIdentifier));
                // The stored object is changed in place, so any other code holding that reference
                // sees the new IP at once.
                charger.IP = newCharger.IP;
                charger.ProtocolVersions = newCharger.ProtocolVersions;
            }
            else
            {
                // Example: with an empty list, the first valid line gets index 0 and a second
                // distinct identifier gets index 1. A third line repeating the first identifier
                // adds nothing, and the next new charger still gets index 2.
                scannedChargers.Add(newCharger);
                // addCharge is true only when the list actually grew. A refreshed duplicate still
                // returns true, with addCharge false.
                addCharge = true;
            }

            // True means the line was valid, whether it added a charger or refreshed one.
            return true;
        }

        /// <summary>
        /// Gets the protocol versions.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static List<string> GetProtocolVersions(string value)
        {
            // No trimming or filtering is done. "1.6, 2.0" gives "1.6" and " 2.0" with a leading
            // space, an empty string gives a list with one empty entry, and a null value throws.
            return value.Split(new char[] { ',' }).ToList();
        }

        /// <summary>
        /// Validates the scan string line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        private static bool ValidateScanStringLine(string line)
        {
            try
            {
                if (string.IsNullOrEmpty(line))
                    return false;
                // At least six fields are required and extra fields are allowed, unlike the other
                // validators below, which require exact counts.
                if (line.Split(new char[] { ':' }).Count() < 6)
                    return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the get configuration charger.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="listChargers">The list chargers.</param>
        /// <param name="chargerInfo">The charger information.</param>
        /// <param name="addCharger">if set to <c>true</c> [add charger].</param>
        /// <returns></returns>
        public static bool ParseGetConfigCharger(string line, List<ChargingProfileInfo> listChargers, out ChargingProfileInfo chargerInfo, out bool addCharger)
        {
            // Both out values are set before validation, so a rejected line leaves chargerInfo
            // null and addCharger false.
            addCharger = false;
            chargerInfo = null;
            if (ValidateChargerInfoStringLine(line) == false)
            {
                // The rejected line goes into the logged message, as in ParseScannedChargers.
                SessionLog.WriteError(string.Format(Resources.error_parseChargerInfo, line), 0);
                return false;
            }
            // The list is not checked for duplicates. Parsing the same line twice adds two entries
            // with the same content.
            chargerInfo = new ChargingProfileInfo(line);

            // The new entry is appended at the end, so list order follows the order in which lines
            // are parsed.
            listChargers.Add(chargerInfo);
            addCharger = true;
            // On this path addCharger is always true, because every valid line is added.
            return true;
        }

        /// <summary>
        /// Validates the charger information string line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        private static bool ValidateChargerInfoStringLine(string line)
        {
            try
            {
                // Null and empty lines return false before splitting, so Split never sees null.
                if (string.IsNullOrEmpty(line))
                    return false;
                // Fields are split on every colon, so a colon inside a value adds a field and
                // fails the count check.
                var lineSplit = line.Split(new char[] { ':' });
                // Exactly six colon fields are required. Fields 0 to 2 are not checked.
                if (lineSplit.Count() != 6)
                    return false;
                // intResult only receives the parsed values. Nothing reads it after the checks.
                int intResult;
                // Field 3 must be 0 to 65535, field 4 must be non-empty after ParseParameter, and
                // field 5 must be 1 to 20, the same range as SIGNAL_CHARGER_ID.
                if (!TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[3]), out intResult, 0, 65535))
                    return false;
                // Field 4 only has to be non-empty after ParseParameter. Its content is not
                // checked any further.
                if (string.IsNullOrEmpty(TypeUtils.ParseParameter(lineSplit[4])))
                    return false;
                if (!TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[5]), out intResult, 1, 20))
                    return false;
            }
            catch (Exception e)
            {
                // Any exception is logged and the line is rejected, so callers only ever see true
                // or false.
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the profile information string line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        public static bool ValidateProfileInfoStringLine(string line)
        {
            // Null and empty lines are rejected before splitting.
            try
            {
                if (string.IsNullOrEmpty(line))
                    return false;
                var lineSplit = line.Split(new char[] { ':' });
                // Exactly nine colon fields are required.
                if (lineSplit.Count() != 9)
                    return false;
                int intResult;

                // Fields 3 to 6 may hold the placeholder "INVLD", which skips their range check.
                // Otherwise field 4 must be 0 to 3, and fields 3, 5 and 6 must be 0 to 65535.
                if (!IsInvalidStringValue(lineSplit[3]) && !TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[3]), out intResult, 0, 65535))
                    return false;
                // Field 4 has the narrow range 0 to 3 unless it is the placeholder.
                if (!IsInvalidStringValue(lineSplit[4]) && !TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[4]), out intResult, 0, 3))
                    return false;
                if (!IsInvalidStringValue(lineSplit[5]) && !TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[5]), out intResult, 0, 65535))
                    return false;
                if (!IsInvalidStringValue(lineSplit[6]) && !TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[6]), out intResult, 0, 65535))
                    return false;
                // Fields 7 and 8 have no "INVLD" allowance and must be 0 or 1.
                if (!TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[7]), out intResult, 0, 1))
                    return false;
                // Field 8, like field 7, has to be 0 or 1.
                if (!TypeUtils.CheckInteger(TypeUtils.ParseParameter(lineSplit[8]), out intResult, 0, 1))
                    return false;
            }
            catch (Exception e)
            {
                // Exceptions are logged and turned into false.
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the connected information string line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        public static bool ValidateConnectedInfoStringLine(string line)
        {
            try
            {
                if (string.IsNullOrEmpty(line))
                    return false;

                // The split is on colons, so an address written with colons adds fields. Only
                // colon-free address text can sit whole in field 4.
                var lineSplit = line.Split(new char[] { ':' });
                // Exactly five colon fields are required.
                if (lineSplit.Count() != 5)
                    return false;

                IPAddress ipResult;
                // IPAddress.TryParse also accepts IPv6 text and short IPv4 forms such as "10.1",
                // so these pass as well.
                if (!IPAddress.TryParse(TypeUtils.ParseParameter(lineSplit[4]), out ipResult))
                    return false;
            }
            catch (Exception e)
            {
                // Exceptions are logged and turned into false.
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether [is invalid string value] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if [is invalid string value] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInvalidStringValue(string value)
        {
            // The comparison is exact and case-sensitive after ParseParameter, so "invld" does not
            // count as the placeholder.
            return TypeUtils.ParseParameter(value) == "INVLD";
        }

        /// <summary>
        /// Gets the message from status line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        internal static string GetMessageFromStatusLine(string line)
        {
            // The line needs at least four colon fields. Fewer throw IndexOutOfRangeException, and
            // a null line throws NullReferenceException. Neither is caught here.
            switch (GetStatusFromCode(TypeUtils.ParseParameter(line.Split(new char[] { ':' })[3])))
            {
                // Only ACCEPTED reports success. Every other code, including values with no named
                // member, shows the unknown error.
                case SetPofileStatus.ACCEPTED:
                    // ACCEPTED is the only code that gives the success text.
                    return "Setting Charging Profile has been successful!";
                case SetPofileStatus.REJECTED:
                    // REJECTED has its own error text.
                    return "Error - Rejected";
                case SetPofileStatus.UNKNOWN:
                default:
                    // Both UNKNOWN and unnamed numeric values end here.
                    return "Error - Unknown";
            }
        }

        /// <summary>
        /// Gets the status from code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        private static SetPofileStatus GetStatusFromCode(string code)
        {
            Int32 value;
            // Any integer from 0 to 12 is cast directly to SetPofileStatus. The cast does not fail
            // for numbers with no named member; those reach the default branch of the caller's
            // switch. Non-numeric text or values outside 0 to 12 give UNKNOWN.
            if (!TypeUtils.CheckInteger(code, out value, 0, 12))
                return SetPofileStatus.UNKNOWN;
            // Example: "13" and "abc" both give UNKNOWN, while any number from 0 to 12 is cast as
            // it is.
            return (SetPofileStatus)value;
        }

        /// <summary>
        /// Gets the allowed units.
        /// </summary>
        /// <param name="allowedUnits">The allowed units.</param>
        /// <returns></returns>
        internal static string GetAllowedUnits(Int32 allowedUnits)
        {
            // 3 stands for power and current together, the combination of 1 and 2. Any other
            // number gives "Unknown".
            switch (allowedUnits)
            {
                case 0:
                    // 0 means no units are allowed.
                    return "0 = None";
                case 1:
                    return "1 = Power";
                case 2:
                    return "2 = Current";
                case 3:
                    // 3 is the combined value.
                    return "3 = Power and Current";
                default:
                    // Negative numbers and anything above 3 end here.
                    return "Unknown";
            }
        }
    }
}
