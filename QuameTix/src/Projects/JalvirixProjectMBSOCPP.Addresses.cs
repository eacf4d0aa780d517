/*
 * Builds the Modbus-server objects for OCPP charger signals and answers this project's grid
 * queries. CreateOCPPMBSObject takes a signal spec index, a charger and a connector, and gets the
 * register address from GetAddressFromSignal. That method uses the single-charger layout when
 * mExternal.ChargersList holds exactly one charger and the multi-charger layout otherwise. Both
 * layouts first use an address stored in AddressesStorer when the internal address mode is CUSTOM;
 * otherwise they use a fixed table with a general block for connector -1 and per-connector blocks,
 * offset by charger as well when there are several chargers. GetSignalsToAdd sums a per-charger
 * signal total from the working mode, smart charging and the connector count, and the remaining
 * overrides delegate column, row and tooltip questions to mInternal and mExternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Protocols;
using QuameTix.Protocols.OCPP;
using QuameTix.Protocols.MB;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        // ------------------
        // ADD OBJECTS To DataBase

        // Arguments left out take the values most signals of the tables use: no bit, read/write,
        // no string length, fixed, neither virtual nor general.
        private void CreateOCPPMBSObject(int chargerIdx, int connectorIdx, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit = -1, int readWrite = (int)MbsReadWrite.READWRITE, int stringLenght = -1, bool isFixed = true, bool isVirtual = false, bool isGeneral = false, bool enabled = true, int conversionID = -1, bool conversionInverted = false)
        {
            // The active flag comes from AddressesStorer, keyed by the signal index and the
            // charger only, with enabled as the input it works from.
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, chargerIdx, -1, -1);
            // idxConfigOffset fills both of the first two arguments. The object name is the
            // register name for the connector followed by the signal name. idxSignal also serves
            // as the signal spec index for the address lookup, so an index that neither address
            // table lists gives the object an address of -1.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetRegisterName(idxSignal, connectorIdx) + GetSignalName(idxSignal), active, lenBits, format, GetAddressFromSignal(chargerIdx, connectorIdx, idxSignal), bit, readWrite, stringLenght, isFixed, isVirtual, isGeneral, conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Dispatches on the charger count. With one charger, addresses start at absolute values
        /// with no charger stride. With more than one, each charger gets its own 2000-wide span.
        /// signalSpecIndex defaults to 0, which is a general signal in both tables.
        /// </summary>
        private int GetAddressFromSignal(int idxCharger, int idxConnector, int signalSpecIndex = 0)
        {
            // Only a count of exactly one picks the single-charger layout; zero chargers falls
            // through to the multi-charger layout.
            if (mExternal.ChargersList.Count == 1)
            {
                return GetAddressFromSignalSingleCharger(idxCharger, idxConnector, signalSpecIndex);
            }
            return GetAddressFromSignalMultiCharger(idxCharger, idxConnector, signalSpecIndex);
        }

        /// <summary>
        /// Maps a signal spec index to a Modbus address when the project has a single charger.
        /// General signals (idxConnector -1) get absolute addresses, and connector signals get 1000
        /// plus a connector stride plus an offset.
        /// </summary>
        private int GetAddressFromSignalSingleCharger(int idxCharger, int idxConnector, int signalSpecIndex)
        {
            // A custom address is used only in CUSTOM address mode and only when AddressesStorer
            // holds one for this signal and charger. idxConnector is not part of the key, so the
            // stored address is returned for any connector.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, idxCharger, -1, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, idxCharger, -1, -1, true));
            }

            // Receives the offset inside a connector block and is read only after the
            // per-connector switch.
            int result;
            // Connector -1 selects the general signals, which do not depend on the connector.
            if (idxConnector == -1) //General
            {
                // Each general case returns a final address, with no base or stride added: index 7
                // gives 0, 137 gives 46, and 0 to 6 sit at 990 and 994 to 999. Indices not listed
                // here, 43 to 48 and every per-connector index among them, return -1.
                switch (signalSpecIndex)
                {
                    case 0:
                        return 990;
                    case 1:
                        return 994;
                    case 2:
                        return 995;
                    case 3:
                        return 996;
                    case 4:
                        return 997;
                    case 5:
                        return 998;
                    case 6:
                        return 999;
                    case 137:
                        return 46;
                    case 7:
                        return 0;
                    case 8:
                        return SIG_MBS_OCPP_AUTH_PROCESSED;
                    case 9:
                        return SIG_MBS_OCPP_STARTTX_RESULT;
                    case 10:
                        return SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE;
                    case 11:
                        return SIG_MBS_OCPP_ENRGY_REACT_IMP_REG;
                    case 12:
                        return SIG_MBS_OCPP_ENRGY_REACT_IMP_REG_UNITS;
                    case 13:
                        return SIG_MBS_OCPP_POWER_ACT_EXP_UNITS;
                    case 14:
                        return SIG_MBS_OCPP_POWER_ACT_IMP;
                    case 15:
                        return SIG_MBS_OCPP_RPM;
                    case 16:
                        return SIG_MBS_OCPP_SOC;
                    case 17:
                        return SIG_MBS_OCPP_VOLT_L1;
                    case 18:
                        return SIG_MBS_OCPP_VOLT_L2;
                    case 19:
                        return SIG_MBS_OCPP_VOLT_L3;
                    case 20:
                        return SIG_MBS_OCPP_PRF_KIND;
                    case 21:
                        return SIG_MBS_OCPP_PRF_VALIDFROM;
                    case 22:
                        return SIG_MBS_OCPP_PRF_VALIDTO;
                    case 23:
                        return SIG_MBS_OCPP_SCH_START;
                    case 24:
                        return SIG_MBS_OCPP_SCH_RATE_UNIT;
                    case 25:
                        return SIG_MBS_OCPP_CONNECTOR_ID;
                    case 26:
                        return SIG_MBS_OCPP_INF_SCH_ALLOW_CH_RATE_UNIT;
                    case 27:
                        return SIG_MBS_OCPP_INF_SCH_MAX_PERIOD;
                    case 28:
                        return 170;
                    case 29:
                        return 171;
                    case 30:
                        return 181;
                    case 31:
                        return 183;
                    case 32:
                        return 185;
                    case 33:
                        return 186;
                    case 34:
                        return 191;
                    case 35:
                        return 192;
                    case 36:
                        return 202;
                    case 37:
                        return 204;
                    case 38:
                        return 300;
                    case 39:
                        return 301;
                    case 40:
                        return 305;
                    case 41:
                        return 310;
                    case 42:
                        return 315;
                    case 49:
                        return 330;
                    case 50:
                        return 335;
                    case 51:
                        return 340;
                    case 52:
                        return 341;
                    case 53:
                        return 342;
                    case 54:
                        return 344;
                    case 55:
                        return 354;
                    case 56:
                        return 364;
                    case 57:
                        return 367;
                    case 58:
                        return 370;
                    case 59:
                        return 375;
                    case 60:
                        return 380;
                    case 61:
                        return 381;
                    case 62:
                        return 382;
                    case 63:
                        return 392;
                    case 64:
                        return 402;
                    case 65:
                        return 404;
                    case 66:
                        return 407;
                    case 67:
                        return 410;
                    case 68:
                        return 411;
                    case 69:
                        return 412;
                    case 70:
                        return 415;
                    case 71:
                        return 420;
                    case 72:
                        return 421;
                    case 73:
                        return 422;
                    case 74:
                        return 436;
                    case 75:
                        return 440;
                    case 76:
                        return 441;
                    case 77:
                        return 445;
                    default:
                        // A connector-only index passed with connector -1 lands here and yields
                        // -1.
                        return -1;
                }

            }
            // These cases give an offset within one connector's block, and that offset is added to
            // the base after the switch. Indices 78 to 84 map to the literal offsets 0, 1, 2, 3,
            // 4, 6 and 8. The later cases use SIG_MBS_OCPP_* constants or literals, and the same
            // constant can appear in the general switch too.
            switch (signalSpecIndex)
            {
                case 78:
                    result = 0;
                    break;
                case 79:
                    result = 1;
                    break;
                case 80:
                    result = 2;
                    break;
                case 81:
                    result = 3;
                    break;
                case 82:
                    result = 4;
                    break;
                case 83:
                    result = 6;
                    break;
                case 84:
                    result = 8;
                    break;
                case 85:
                    result = SIG_MBS_OCPP_CHARGEPOINT_MODEL;
                    break;
                case 86:
                    result = SIG_MBS_OCPP_AUTH_FLAG;
                    break;
                case 87:
                    result = SIG_MBS_OCPP_AUTH_PROCESSED;
                    break;
                case 88:
                    result = SIG_MBS_OCPP_AUTH_EXPIRATION_DATE;
                    break;
                case 89:
                    result = SIG_MBS_OCPP_STARTTX_FLAG;
                    break;
                case 90:
                    result = SIG_MBS_OCPP_STARTTX_CONNEC_ID;
                    break;
                case 91:
                    result = 20;
                    break;
                case 92:
                    result = SIG_MBS_OCPP_STARTTX_TIMESTAMP;
                    break;
                case 93:
                    result = SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG;
                    break;
                case 94:
                    result = SIG_MBS_OCPP_STARTTX_EXPIRATION_DATE;
                    break;
                case 95:
                    result = SIG_MBS_OCPP_STARTTX_TRANS_ID;
                    break;
                case 96:
                    result = SIG_MBS_OCPP_STOPTX_FLAG;
                    break;
                case 97:
                    result = SIG_MBS_OCPP_STOPTX_METER_VALUE;
                    break;
                case 98:
                    result = SIG_MBS_OCPP_STOPTX_TIMESTAMP;
                    break;
                case 99:
                    result = SIG_MBS_OCPP_STOPTX_REASON;
                    break;
                case 100:
                    result = SIG_MBS_OCPP_STOPTX_PROCESSED;
                    break;
                case 101:
                    result = SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE;
                    break;
                case 102:
                    result = SIG_MBS_OCPP_STOPTX_RESULT;
                    break;
                case 103:
                    result = SIG_MBS_OCPP_CANRES_RESERV_ID;
                    break;
                case 104:
                    result = SIG_MBS_OCPP_CANRES_RESULT;
                    break;
                case 105:
                    result = SIG_MBS_OCPP_CLRCHE_RESULT;
                    break;
                case 106:
                    result = 43;
                    break;
                case 107:
                    result = 45;
                    break;
                case 108:
                    result = 46;
                    break;
                case 109:
                    result = 48;
                    break;
                case 110:
                    result = SIG_MBS_OCPP_GETLST_FLAG;
                    break;
                case 111:
                    result = SIG_MBS_OCPP_RSVNOW_FLAG;
                    break;
                case 112:
                    result = SIG_MBS_OCPP_RSVNOW_CONNEC_ID;
                    break;
                case 113:
                    result = SIG_MBS_OCPP_RSVNOW_ID_TAG;
                    break;
                case 114:
                    result = SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG;
                    break;
                case 115:
                    result = SIG_MBS_OCPP_RSVNOW_RESULT;
                    break;
                case 116:
                    result = SIG_MBS_OCPP_RESET_FLAG;
                    break;
                case 117:
                    result = SIG_MBS_OCPP_SNDLST_FLAG;
                    break;
                case 118:
                    result = SIG_MBS_OCPP_SNDLST_OPERATION;
                    break;
                case 119:
                    result = SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG;
                    break;
                case 120:
                    result = SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE;
                    break;
                case 121:
                    result = SIG_MBS_OCPP_SNDLST_RESULT;
                    break;
                case 122:
                    result = SIG_MBS_OCPP_TRGMSG_FLAG;
                    break;
                case 123:
                    result = SIG_MBS_OCPP_TRGMSG_CONNEC_ID;
                    break;
                case 124:
                    result = SIG_MBS_OCPP_TRGMSG_STATUS;
                    break;
                case 125:
                    result = SIG_MBS_OCPP_REMSTA_CONNEC_ID;
                    break;
                case 126:
                    result = SIG_MBS_OCPP_REMSTA_ID_TAG;
                    break;
                case 127:
                    result = SIG_MBS_OCPP_REMSTP_FLAG;
                    break;
                case 128:
                    result = SIG_MBS_OCPP_REMSTP_TRANS_ID;
                    break;
                case 129:
                    result = SIG_MBS_OCPP_UNLOCK_CONNEC;
                    break;
                case 130:
                    result = SIG_MBS_OCPP_AVAILABILITY;
                    break;
                case 131:
                    result = SIG_MBS_OCPP_ERR_CODE;
                    break;
                case 132:
                    result = SIG_MBS_OCPP_CURRENT_EXP_L2;
                    break;
                case 133:
                    result = SIG_MBS_OCPP_CURRENT_EXP_UNITS;
                    break;
                case 134:
                    // Indices 134 to 136 skip the shared return and use base 2000 instead of 1000,
                    // keeping the same connector stride. For example, 134 on connector 0 gives
                    // 2000 + 0 + 1 = 2001, and on connector 1 it gives 2001 +
                    // SIG_MBS_OCPP_ENRGY_REACT_IMP_REG.
                    return 2000 + SIG_MBS_OCPP_ENRGY_REACT_IMP_REG * idxConnector + 1;
                case 135:
                    return 2000 + SIG_MBS_OCPP_ENRGY_REACT_IMP_REG * idxConnector + SIG_MBS_OCPP_AUTH_FLAG;
                case 136:
                    return 2000 + SIG_MBS_OCPP_ENRGY_REACT_IMP_REG * idxConnector + SIG_MBS_OCPP_AUTH_PROCESSED;
                default:
                    // General-only indices sent with a real connector end here with -1 and take no
                    // base or stride.
                    return -1;
            }
            // Base 1000, plus SIG_MBS_OCPP_ENRGY_REACT_IMP_REG per connector, plus the offset. For
            // example, index 80 on connector 0 gives 1000 + 0 + 2 = 1002, and on connector 2 it
            // gives 1002 + 2 × SIG_MBS_OCPP_ENRGY_REACT_IMP_REG.
            return 1000 + SIG_MBS_OCPP_ENRGY_REACT_IMP_REG * idxConnector + result;
        }

        /// <summary>
        /// Maps a signal spec index to a Modbus address when there are several chargers. Each
        /// charger's addresses are shifted by idxCharger × 2000, apart from a few general signals
        /// whose absolute addresses every charger shares.
        /// </summary>
        private int GetAddressFromSignalMultiCharger(int idxCharger, int idxConnector, int signalSpecIndex)
        {
            // Same custom-address check as the single-charger path, keyed by signal and charger
            // with the connector left out.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, idxCharger, -1, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, idxCharger, -1, -1, true));
            }

            // Holds an offset for both the general and the per-connector cases that fall through
            // to a computed return.
            int result;
            if (idxConnector == -1) //General
            {
                // This switch mixes two kinds of cases. Indices 0 to 6 return absolute addresses 0
                // to 6, and indices 138 to 166 return absolute addresses from 40100 up; neither
                // depends on the charger. Index 137 and indices 7 to 77 set an offset inside the
                // charger's general block, which the return after the switch adds to.
                switch (signalSpecIndex)
                {
                    // Index 0 returns 0 here, while the single-charger table returns 990 for it,
                    // so the same signal moves when a second charger is added.
                    case 0:
                        return 0;
                    case 1:
                        return 1;
                    case 2:
                        return 2;
                    case 3:
                        return 3;
                    case 4:
                        return 4;
                    case 5:
                        return 5;
                    case 6:
                        return 6;
                    case 137:
                        // Index 137 has offset 0, so it sits at the very start of each charger's
                        // general block.
                        result = 0;
                        break;
                    case 7:
                        result = 1;
                        break;
                    case 8:
                        result = SIG_MBS_OCPP_AUTH_PARENT_ID_TAG;
                        break;
                    case 9:
                        result = SIG_MBS_OCPP_STARTTX_TRANS_ID;
                        break;
                    case 10:
                        result = SIG_MBS_OCPP_STOPTX_RESULT;
                        break;
                    case 11:
                        result = SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE;
                        break;
                    case 12:
                        result = SIG_MBS_OCPP_SNDLST_AUTH_STATUS;
                        break;
                    case 13:
                        result = SIG_MBS_OCPP_REMSTP_STATUS;
                        break;
                    case 14:
                        result = SIG_MBS_OCPP_UNLOCK_CONNEC;
                        break;
                    case 15:
                        result = SIG_MBS_OCPP_CURRENT_IMP_L3;
                        break;
                    case 16:
                        result = SIG_MBS_OCPP_CURRENT_OFFER_L1;
                        break;
                    case 17:
                        result = SIG_MBS_OCPP_ENRGY_ACT_EXP_REG;
                        break;
                    case 18:
                        result = SIG_MBS_OCPP_ENRGY_ACT_EXP_REG_UNITS;
                        break;
                    case 19:
                        result = SIG_MBS_OCPP_ENRGY_ACT_IMP_REG;
                        break;
                    case 20:
                        result = SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL;
                        break;
                    case 21:
                        result = SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL;
                        break;
                    case 22:
                        result = SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL_UNITS;
                        break;
                    case 23:
                        result = SIG_MBS_OCPP_POWER_ACT_IMP;
                        break;
                    case 24:
                        result = SIG_MBS_OCPP_POWER_ACT_IMP_UNITS;
                        break;
                    case 25:
                        result = SIG_MBS_OCPP_RPM_UNITS;
                        break;
                    case 26:
                        result = SIG_MBS_OCPP_SOC_UNITS;
                        break;
                    case 27:
                        result = SIG_MBS_OCPP_TEMP;
                        break;
                    case 28:
                        result = SIG_MBS_OCPP_CURRENTTX_ID_TAG;
                        break;
                    case 29:
                        result = SIG_MBS_OCPP_CURRENTTX_METER_VALUEON_START;
                        break;
                    case 30:
                        result = SIG_MBS_OCPP_PRF_VALIDTO;
                        break;
                    case 31:
                        result = SIG_MBS_OCPP_PRF_CLEAR;
                        break;
                    case 32:
                        result = SIG_MBS_OCPP_SCH_DURATION;
                        break;
                    case 33:
                        result = SIG_MBS_OCPP_SCH_START;
                        break;
                    case 34:
                        result = 155;
                        break;
                    case 35:
                        result = SIG_MBS_OCPP_PERIOD_START;
                        break;
                    case 36:
                        result = SIG_MBS_OCPP_INF_OP_ERROR;
                        break;
                    case 37:
                        result = 168;
                        break;
                    case 38:
                        result = 256;
                        break;
                    case 39:
                        result = 257;
                        break;
                    case 40:
                        result = 261;
                        break;
                    case 41:
                        result = 266;
                        break;
                    case 42:
                        result = 271;
                        break;
                    case 49:
                        result = 286;
                        break;
                    case 50:
                        result = 291;
                        break;
                    case 51:
                        result = 296;
                        break;
                    case 52:
                        result = 297;
                        break;
                    case 53:
                        result = 298;
                        break;
                    case 54:
                        result = 300;
                        break;
                    case 55:
                        result = 310;
                        break;
                    case 56:
                        result = 320;
                        break;
                    case 57:
                        result = 323;
                        break;
                    case 58:
                        result = 326;
                        break;
                    case 59:
                        result = 331;
                        break;
                    case 60:
                        result = 336;
                        break;
                    case 61:
                        result = 337;
                        break;
                    case 62:
                        result = 338;
                        break;
                    case 63:
                        result = 348;
                        break;
                    case 64:
                        result = 358;
                        break;
                    case 65:
                        result = 360;
                        break;
                    case 66:
                        result = 363;
                        break;
                    case 67:
                        result = 366;
                        break;
                    case 68:
                        result = 367;
                        break;
                    case 69:
                        result = 368;
                        break;
                    case 70:
                        result = 371;
                        break;
                    case 71:
                        result = 376;
                        break;
                    case 72:
                        result = 377;
                        break;
                    case 73:
                        result = 378;
                        break;
                    case 74:
                        result = 392;
                        break;
                    case 75:
                        result = 396;
                        break;
                    case 76:
                        result = 397;
                        break;
                    case 77:
                        result = 401;
                        break;
                    // These addresses are the same for every charger and are not contiguous; for
                    // example, 144 gives 40106 and 145 gives 40108.
                    case 138:
                        return 40100;
                    case 139:
                        return 40101;
                    case 140:
                        return 40102;
                    case 141:
                        return 40103;
                    case 142:
                        return 40104;
                    case 143:
                        return 40105;
                    case 144:
                        return 40106;
                    case 145:
                        return 40108;
                    case 146:
                        return 40110;
                    case 147:
                        return 40111;
                    case 148:
                        return 40112;
                    case 149:
                        return 40113;
                    case 150:
                        return 40115;
                    case 151:
                        return 40117;
                    case 152:
                        return 40118;
                    case 153:
                        return 40119;
                    case 154:
                        return 40120;
                    case 156:
                        return 40123;
                    case 157:
                        return 40125;
                    case 158:
                        return 40127;
                    case 159:
                        return 40128;
                    case 160:
                        return 40129;
                    case 161:
                        return 40130;
                    case 162:
                        return 40131;
                    case 163:
                        return 40132;
                    case 164:
                        return 40133;
                    case 165:
                        return 40134;
                    case 166:
                        return 40135;
                    // Indices not listed here, 43 to 48 among them, return -1 before any charger
                    // offset is applied.
                    default:
                        return -1;
                }
                // The general block of each charger starts at SIG_MBS_OCPP_ENRGY_REACT_IMP_REG,
                // and each charger adds 2000. For example, charger 1 with index 7 gives
                // SIG_MBS_OCPP_ENRGY_REACT_IMP_REG + 2000 + 1, and charger 0 with index 137 gives
                // SIG_MBS_OCPP_ENRGY_REACT_IMP_REG itself.
                return SIG_MBS_OCPP_ENRGY_REACT_IMP_REG + idxCharger * 2000 + result;
            }
            // Per-connector offsets for indices 78 to 133 match the single-charger table. Indices
            // 134 to 136 differ: here they take offsets from constants and share the common
            // return, instead of switching to a 2000 base.
            switch (signalSpecIndex)
            {
                case 78:
                    result = 0;
                    break;
                case 79:
                    result = 1;
                    break;
                case 80:
                    result = 2;
                    break;
                case 81:
                    result = 3;
                    break;
                case 82:
                    result = 4;
                    break;
                case 83:
                    result = 6;
                    break;
                case 84:
                    result = 8;
                    break;
                case 85:
                    result = SIG_MBS_OCPP_CHARGEPOINT_MODEL;
                    break;
                case 86:
                    result = SIG_MBS_OCPP_AUTH_FLAG;
                    break;
                case 87:
                    result = SIG_MBS_OCPP_AUTH_PROCESSED;
                    break;
                case 88:
                    result = SIG_MBS_OCPP_AUTH_EXPIRATION_DATE;
                    break;
                case 89:
                    result = SIG_MBS_OCPP_STARTTX_FLAG;
                    break;
                case 90:
                    result = SIG_MBS_OCPP_STARTTX_CONNEC_ID;
                    break;
                case 91:
                    result = 20;
                    break;
                case 92:
                    result = SIG_MBS_OCPP_STARTTX_TIMESTAMP;
                    break;
                case 93:
                    result = SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG;
                    break;
                case 94:
                    result = SIG_MBS_OCPP_STARTTX_EXPIRATION_DATE;
                    break;
                case 95:
                    result = SIG_MBS_OCPP_STARTTX_TRANS_ID;
                    break;
                case 96:
                    result = SIG_MBS_OCPP_STOPTX_FLAG;
                    break;
                case 97:
                    result = SIG_MBS_OCPP_STOPTX_METER_VALUE;
                    break;
                case 98:
                    result = SIG_MBS_OCPP_STOPTX_TIMESTAMP;
                    break;
                case 99:
                    result = SIG_MBS_OCPP_STOPTX_REASON;
                    break;
                case 100:
                    result = SIG_MBS_OCPP_STOPTX_PROCESSED;
                    break;
                case 101:
                    result = SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE;
                    break;
                case 102:
                    result = SIG_MBS_OCPP_STOPTX_RESULT;
                    break;
                case 103:
                    result = SIG_MBS_OCPP_CANRES_RESERV_ID;
                    break;
                case 104:
                    result = SIG_MBS_OCPP_CANRES_RESULT;
                    break;
                case 105:
                    result = SIG_MBS_OCPP_CLRCHE_RESULT;
                    break;
                case 106:
                    result = 43;
                    break;
                case 107:
                    result = 45;
                    break;
                case 108:
                    result = 46;
                    break;
                case 109:
                    result = 48;
                    break;
                case 110:
                    result = SIG_MBS_OCPP_GETLST_FLAG;
                    break;
                case 111:
                    result = SIG_MBS_OCPP_RSVNOW_FLAG;
                    break;
                case 112:
                    result = SIG_MBS_OCPP_RSVNOW_CONNEC_ID;
                    break;
                case 113:
                    result = SIG_MBS_OCPP_RSVNOW_ID_TAG;
                    break;
                case 114:
                    result = SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG;
                    break;
                case 115:
                    result = SIG_MBS_OCPP_RSVNOW_RESULT;
                    break;
                case 116:
                    result = SIG_MBS_OCPP_RESET_FLAG;
                    break;
                case 117:
                    result = SIG_MBS_OCPP_SNDLST_FLAG;
                    break;
                case 118:
                    result = SIG_MBS_OCPP_SNDLST_OPERATION;
                    break;
                case 119:
                    result = SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG;
                    break;
                case 120:
                    result = SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE;
                    break;
                case 121:
                    result = SIG_MBS_OCPP_SNDLST_RESULT;
                    break;
                case 122:
                    result = SIG_MBS_OCPP_TRGMSG_FLAG;
                    break;
                case 123:
                    result = SIG_MBS_OCPP_TRGMSG_CONNEC_ID;
                    break;
                case 124:
                    result = SIG_MBS_OCPP_TRGMSG_STATUS;
                    break;
                case 125:
                    result = SIG_MBS_OCPP_REMSTA_CONNEC_ID;
                    break;
                case 126:
                    result = SIG_MBS_OCPP_REMSTA_ID_TAG;
                    break;
                case 127:
                    result = SIG_MBS_OCPP_REMSTP_FLAG;
                    break;
                case 128:
                    result = SIG_MBS_OCPP_REMSTP_TRANS_ID;
                    break;
                case 129:
                    result = SIG_MBS_OCPP_UNLOCK_CONNEC;
                    break;
                case 130:
                    result = SIG_MBS_OCPP_AVAILABILITY;
                    break;
                case 131:
                    result = SIG_MBS_OCPP_ERR_CODE;
                    break;
                case 132:
                    result = SIG_MBS_OCPP_CURRENT_EXP_L2;
                    break;
                case 133:
                    result = SIG_MBS_OCPP_CURRENT_EXP_UNITS;
                    break;
                case 134:
                    result = SIG_MBS_OCPP_CURRENT_IMP_L1;
                    break;
                case 135:
                    result = SIG_MBS_OCPP_ENRGY_ACT_IMP_REG;
                    break;
                case 136:
                    result = SIG_MBS_OCPP_ENRGY_REACT_EXP_REG;
                    break;
                case 167:
                    // Index 167 has its own area at 1500 inside the charger span, with
                    // SIG_MBS_OCPP_GETLST_VERSION as its connector stride. For example, charger 1
                    // on connector 2 gives 1500 + 2000 + 2 × SIG_MBS_OCPP_GETLST_VERSION.
                    return 1500 + idxCharger * 2000 + SIG_MBS_OCPP_GETLST_VERSION * idxConnector;
                default:
                    // Indices meant only for connector -1 return -1 when a connector is given.
                    return -1;
            }
            // Base 612, plus 2000 per charger, plus SIG_MBS_OCPP_ENRGY_REACT_IMP_REG per
            // connector, plus the offset. For example, charger 1, connector 0, index 79 gives 612
            // + 2000 + 0 + 1 = 2613, and charger 0, connector 1, index 80 gives 614 +
            // SIG_MBS_OCPP_ENRGY_REACT_IMP_REG.
            return 612 + idxCharger * 2000 + SIG_MBS_OCPP_ENRGY_REACT_IMP_REG * idxConnector + result;
        }

        /// <summary>
        /// Sums a signal total for one charger. Only charger.Connectors is read from the charger;
        /// everything else depends on mExternal.WorkingMode and enabledSmartCharging. Some amounts
        /// need central-system mode, and others need either central-system mode or external mode
        /// with smart charging, which the repeated condition below expresses.
        /// </summary>
        private int GetSignalsToAdd(OcppCharger charger, bool enabledSmartCharging) {
            // Cached so the combined condition "central system, or external with smart charging"
            // can be written inline in each test below.
            bool chargerInExternalMode = mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL;
            // Counted in every mode, including external mode without smart charging, where only
            // this base and the per-connector amount apply.
            int totalSignals = 5;

            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM)
            {
                // Central-system mode adds 6 plus the values of SIG_MBS_OCPP_AUTH_FLAG and
                // SIG_MBS_OCPP_CHARGEPOINT_MODEL, so this total moves if either constant changes.
                totalSignals += 6;
                totalSignals += SIG_MBS_OCPP_AUTH_FLAG;
                totalSignals += SIG_MBS_OCPP_CHARGEPOINT_MODEL;
            }
            // The combined condition here and at the later checks adds 3 + 7 + 4 + 3 = 17 in
            // total.
            if(mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM || (chargerInExternalMode && enabledSmartCharging)) totalSignals += 3;
            // The central-only blocks here and below add 2 + 1 + 2 + 7 + 4 = 16 in total.
            if(mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM) {
                totalSignals += 2;   
                totalSignals += 1;
            }
            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM || (chargerInExternalMode && enabledSmartCharging))
            {
                totalSignals += 7;
            }
            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM)
            {
                totalSignals += 2;   
                totalSignals += 7;
                totalSignals += 4;
            }
            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM || (chargerInExternalMode && enabledSmartCharging)) {
                totalSignals += 4;   
            }
            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM || (chargerInExternalMode && enabledSmartCharging)) totalSignals += 3;
            
            // The loop runs Connectors + 1 times because i starts at 0 and the bound is inclusive.
            // Each pass adds the value of SIG_MBS_OCPP_RESET_STATUS, plus 1 more when the combined
            // condition holds.
            for (int i = 0; i <= charger.Connectors; i++)
            {
                if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM || (chargerInExternalMode && enabledSmartCharging)) totalSignals += 1;   
                totalSignals += SIG_MBS_OCPP_RESET_STATUS; 
            }
            // Worked total for a charger with Connectors = 2. External mode without smart charging
            // gives 5 + 3 × SIG_MBS_OCPP_RESET_STATUS. Central-system mode gives 5 + 6 + 17 + 16 +
            // 3 = 47, plus SIG_MBS_OCPP_AUTH_FLAG + SIG_MBS_OCPP_CHARGEPOINT_MODEL + 3 ×
            // SIG_MBS_OCPP_RESET_STATUS.
            return totalSignals;
        }
        
        /// <summary>
        /// Grid columns run internal protocol first, then external. Each side appends its visible
        /// columns to the shared list, starting from the grid index where its own columns begin.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> result = new List<int>();
            int firstColumnToAdd = 0;
            mInternal.GetVisibleColumns(result, firstColumnToAdd);
            // External column numbers start right after the internal ones. For example, with 10
            // internal columns, the first external column is index 10.
            firstColumnToAdd += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, firstColumnToAdd);
            return result;
        }

        /// <summary>
        /// The only project-specific headers are the conversion columns.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> result = new List<DataGridViewColumn>();
            // ConversionsEnabled returns false below, so while that holds this method returns an
            // empty list.
            if (ConversionsEnabled()) result.AddRange(JalvirixConversion.GetColumnHeaders());
            return result;
        }

        /// <summary>
        /// Uses the same internal-then-external column order as GetListVisibleCols. An index past
        /// both ranges keeps the default true.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool isAllowed = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                // Internal columns are checked one by one by their index.
                isAllowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // The external check takes no column index, so every external column gets the same
                // answer.
                isAllowed = mExternal.CheckColumnMultiselect();
            }
            return isAllowed;
        }

        /// <summary>
        /// objectId is a position in mExternal.OcppObjects, so grid rows and that list must stay in
        /// the same order. A row counts as enabled when its OCPP device is enabled.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.OcppObjects[objectId])) return true;
            return false;
        }

        /// <summary>
        /// value is not used; only the internal protocol's check on the row, the first selected row
        /// and the column decides. Columns outside the internal range are handled entirely by
        /// mInternal.CheckThisValue.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) return false;
            return true;
        }

        /// <summary>
        /// Always reports fixed rows, which matches the signal set being computed from the charger
        /// setup rather than edited row by row.
        /// </summary>
        public override bool IsFixedRows() {
            return true;
        }

        /// <summary>
        /// Import is never offered for this project.
        /// </summary>
        public override bool ImportAvailable() {
            return false;
        }

        /// <summary>
        /// Keeping this false leaves out the conversion headers in GetSpecificColumnHeaders.
        /// </summary>
        public override bool ConversionsEnabled() {
            return false;
        }

        /// <summary>
        /// Returns the project's own internal protocol instance.
        /// </summary>
        public override InternalProtocol GetInternalProtocol() {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Reads the OCPP object at the row index and asks JalvirixOCPP for the allowed values
            // of its SignalIndex.
            OcppObject o = mExternal.OcppObjects[objIndex];
            return JalvirixOCPP.GetSignalAllowedValues(o.SignalIndex);
        }

        public override String GetInternalDiagnosticTooltip(int objIndex) {
            // The internal-side tooltip also reads mExternal.OcppObjects, using that object's
            // SignalSpecIndex rather than its SignalIndex. Both tooltips therefore depend on the
            // grid row index also being a valid position in the external object list.
            OcppObject o = mExternal.OcppObjects[objIndex];
            return GetAllowedValues(o.SignalSpecIndex);
        }
    }
}
