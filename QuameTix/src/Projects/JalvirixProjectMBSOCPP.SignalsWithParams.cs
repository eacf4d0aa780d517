/*
 * Fills two object lists for one charger in lockstep: a Modbus pass calls CreateOCPPMBSObject once
 * per signal, then a protocol pass calls mExternal.CreateOcppObject once per signal in the same
 * order. Each pass creates the generic and internal entries, then the operation groups chosen by
 * mExternal.WorkingMode and enabledSmartCharging, then one block per connector, including a
 * charger-level block. A local id counter is set before each pass, from configID or from the size
 * of that pass's own list, and grows by one per object. Nothing is returned, and the pairing rests
 * only on both passes making the same calls in the same order under the same tests.
 */
using System;
using Ookii.Dialogs.WinForms;
using Newtonsoft.Json.Linq;
using ClosedXML.Excel;
using Newtonsoft.Json;
using System.Windows.Forms;
using QuameTix.Protocols.OCPP;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        /// <summary>
        /// Builds every Modbus register object and its matching charger-protocol object for one
        /// charger, plus its connectors. The Modbus list is filled first and the protocol list
        /// second. Both walk the same groups in the same order under the same mode tests, so each
        /// group adds the same number of entries to both lists. A group added, dropped or regated
        /// on one side only shifts every later id on that side out of step with the other.
        /// </summary>
        private void CreateSignalsWithParams(Protocols.OCPP.OcppCharger charger, bool enabledSmartCharging, int configID = -1)
        {
            // The first id comes from configID when one is given, otherwise from the current size
            // of the Modbus object list. Each create call then takes the next number, so ids in
            // this call are contiguous and follow call order.
            int id;
            // -1 is the default and means "append after existing objects". Any other value is used
            // as given as the starting id for both lists.
            if (configID == -1)
                id = mInternal.MbsObjects.Count;
            else
                id = configID;
            // chargerID is narrowed to short when passed to the protocol objects, so it must stay
            // within short range to keep its value there.
            int chargerID = charger.Index;
            // Narrowed to short for the per-connector protocol objects. A connector count above
            // 32767 would wrap here and change how many passes the loops make.
            short connectors = (short)charger.Connectors;

            //OUTPUTS

            //GENERIC MBS
            CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_COMM_ERROR, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, true, false, true);

            //Internal inputs
            CreateOCPPMBSObject(chargerID, -1, 7, id++, -1, 5, -1, 0, SIG_MBS_OCPP_STARTTX_RESULT, true, false, false, true);
            // The internal inputs take four consecutive ids right after the single generic entry,
            // so in every mode the first five ids of each pass are fixed. With configID = 100 the
            // generic object is 100, the first internal input is 101 and this one is 102.
            CreateOCPPMBSObject(chargerID, -1, 8, id++, -1, 5, -1, 0, SIG_MBS_OCPP_STARTTX_RESULT, true, false, false, true);
            // The signal is the third argument here, and the protocol call at the same position
            // later passes the same value as its last integer, so each pair carries one signal.
            // For example, 9 here pairs with 9 in the fourth internal protocol object.
            CreateOCPPMBSObject(chargerID, -1, 9, id++, -1, 5, -1, 0, 20, true, false, false, true);
            // This is the last entry created in every mode before the mode tests, so the running
            // id after it is always the start value plus 5, for example 105 when configID is 100.
            CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CHARGEPOINT_MODEL, id++, -1, 5, -1, 0, 20, true, false, false, true);

            // STANDALONE-only groups: authorization, start-transaction and stop-transaction. In
            // any other mode these ids are not used, and every later object moves down by this
            // group's size of 27 on both sides.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // Within each operation, entries with 0 in the position after the unit argument
                // and entries with 1 there alternate as blocks, for example the request fields
                // before the processed/result fields. The protocol section below keeps the same
                // order.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                // Some calls end after the 20 and leave the trailing boolean to the method's
                // default, while others, such as the start and stop parent id tags, pass true
                // explicitly. The argument lists are written out per signal, so each call must be
                // checked on its own when it is edited.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_ID_TAG, id++, -1, 5, -1, 0, 20);

                // Authorization contributes 2 request entries and 4 processed/result entries, 6 in
                // all. The protocol block repeats the same 2 + 4 split in the same order.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_PROCESSED, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                // The parent id tag uses the string form (-1, 5, ..., 20), the same form as the id
                // tag above. Every Modbus call in that form pairs with an OcppObjectType.STRING
                // protocol object at the same position.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_PARENT_ID_TAG, id++, -1, 5, -1, 1, 20);
                // The expiration date uses the numeric form with 32 and 0, like the timestamps,
                // and pairs with a NUMERIC protocol object.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_EXPIRATION_DATE, id++, 32, 0, -1, 1, -1, true);
                // SIG_MBS_OCPP_AUTH_RESULT appears here both as the signal and as the fifth
                // argument. Elsewhere it appears only in the fifth argument of the status-style
                // entries, so changing its value changes every such entry at once.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_AUTH_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);

                // The start-transaction request block has six entries with 0, from the flag to the
                // timestamp. They pair in order with the protocol entries created with true as the
                // third boolean.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                // In STANDALONE with a start of 100, authorization holds ids 105 to 110, so the
                // flag above is 111 and this connector id is 112.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_CONNEC_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_ID_TAG, id++, -1, 5, -1, 0, 20);
                // Signal 20 is passed as a bare number rather than a named constant. The protocol
                // call at the same position also passes 20 as its last integer, so the two must
                // change together.
                CreateOCPPMBSObject(chargerID, -1, 20, id++, 32, 3, -1, 0);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_RESERV_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                // The timestamp passes -1 after the 0 and then stops, leaving every later argument
                // to its default.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_TIMESTAMP, id++, 32, 0, -1, 0, -1);

                // The start-transaction processed/result block has five entries, one more than
                // authorization's four, because it also carries the transaction id. The protocol
                // side mirrors these five with false as the third boolean.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_PROCESSED, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                // Unlike the authorization parent id tag, this string entry passes a trailing
                // true. In every other argument the two are created alike.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG, id++, -1, 5, -1, 1, 20, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_EXPIRATION_DATE, id++, 32, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                // The transaction id closes start-transaction. In STANDALONE with a start of 100
                // the start-transaction entries run from 111 to 121, so this one takes 121 and the
                // stop-transaction group begins at 122.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STARTTX_TRANS_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);

                // Stop-transaction has six request entries and four processed/result entries.
                // Together with the two groups above they make up the 27 ids from 105 to 131 when
                // the start is 100.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_ID_TAG, id++, -1, 5, -1, 0, 20);
                // The meter value uses the numeric form with 32 and 3, the same form as the
                // connector measurements, and omits the trailing boolean.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_METER_VALUE, id++, 32, 3, -1, 0);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_TIMESTAMP, id++, 32, 0, -1, 0);
                // Signal 32 is given as a bare number, and the protocol call at the matching
                // position passes the same 32 as its signal. The literal 32 in the fifth position
                // of other calls is a separate use of the same number.
                CreateOCPPMBSObject(chargerID, -1, 32, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_REASON, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);

                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_PROCESSED, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_PARENT_ID_TAG, id++, -1, 5, -1, 1, 20, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE, id++, 32, 0, -1, 1, -1, true);
                // This is the last STANDALONE-only entry before the shared groups. With a start of
                // 100 it is id 131, so in STANDALONE the next group starts at 132, while in any
                // other mode the next id is still 105.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_STOPTX_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
            }

            // These groups are created in STANDALONE, or in EXTERNAL with smart charging on:
            // cancel-reservation here, and later reserve-now, remote start and remote stop. In
            // EXTERNAL without smart charging, or in any other mode, they are skipped. The same
            // test is repeated in the protocol section and must stay identical there.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // The flags of the operation groups carry 2 in the position after the unit
                // argument. On the protocol side both 0 and 2 pair with a true third boolean and
                // only 1 pairs with false, so the cancel-reservation values 2, 1, 0 pair with
                // true, false, true.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CANRES_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                // In STANDALONE with a start of 100 this group takes ids 132 to 134. In EXTERNAL
                // with smart charging it takes 105 to 107, because the 27 STANDALONE ids before it
                // are absent.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CANRES_RESERV_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CANRES_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
            }
            // The clear-cache and get-list group is STANDALONE only. It sits between two
            // smart-charging groups, so its presence alone moves the ids of the reserve-now group
            // that follows.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // These are the clear-cache flag and result, then the get-list flag. Get-list has
                // no further fields here, so the three entries map to three protocol entries in
                // the same order, ids 135 to 137 in STANDALONE with a start of 100.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CLRCHE_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_CLRCHE_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_GETLST_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
            }
            // This test and its copies on the protocol side are written out separately each time.
            // A change to the smart-charging condition must be made in every copy, Modbus and
            // protocol, or the two lists lose their pairing from the first differing group on.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Reserve-now has 7 entries. They start at id 138 in STANDALONE with a start of
                // 100, or at 108 in EXTERNAL with smart charging.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_CONNEC_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_EXPIRATION_DATE, id++, 32, 0, -1, 1, -1, true);
                // The id tag and parent id tag are the two string entries of this group, and both
                // omit the trailing boolean.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_ID_TAG, id++, -1, 5, -1, 1, 20);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG, id++, -1, 5, -1, 1, 20);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_RESERV_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                // The result closes reserve-now with 0 after five entries with 1. This matches the
                // true, five false, true pattern of the protocol group.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RSVNOW_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
            }
            // The reset, send-list and trigger-message group is STANDALONE only. It has 13
            // entries, matching the STANDALONE protocol group further down.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // Reset holds two entries, send-list seven and trigger-message four, 13 in total.
                // With a start of 100 in STANDALONE they take ids 145 to 157.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RESET_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_RESET_STATUS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                // Send-list's operation and the fields after it, up to the auth status, carry 1,
                // so each pairs with false on the protocol side. The send-list result that closes
                // it carries 0.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_OPERATION, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_ID_TAG, id++, -1, 5, -1, 1, 20);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG, id++, -1, 5, -1, 1, 20);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE, id++, 32, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_AUTH_STATUS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_SNDLST_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                // Trigger-message follows the other operation groups: the flag carries 2, the
                // message and connector id carry 1, and the status carries 0.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_TRGMSG_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_TRGMSG_MESSAGE, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_TRGMSG_CONNEC_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_TRGMSG_STATUS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
            }
            // Remote start and remote stop sit in two separately tested blocks under the same
            // condition. Together they add 7 entries when the condition holds.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Remote start takes ids 158 to 161 in STANDALONE with a start of 100, and 115 to
                // 118 in EXTERNAL with smart charging.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTA_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTA_CONNEC_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                // The remote-start id tag is the only string entry in this group. It pairs with
                // the only STRING protocol object of the remote-start block.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTA_ID_TAG, id++, -1, 5, -1, 1, 20);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTA_RESULT, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
            }
            // This is a second copy of the same condition. It is tested again instead of being
            // merged with the block above, so both copies need the same edits.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Remote stop takes ids 162 to 164 in STANDALONE with a start of 100, and 119 to
                // 121 in EXTERNAL with smart charging. The connector loop therefore starts at 165
                // or 122, and at 105 in any other case.
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTP_FLAG, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTP_TRANS_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1, -1, true);
                CreateOCPPMBSObject(chargerID, -1, SIG_MBS_OCPP_REMSTP_STATUS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
            }

            // The bound is inclusive, so a charger with N connectors gets N + 1 passes. Pass 0
            // stands for the charger as a whole, and passes 1..N are the connectors. With N = 0
            // only the charger-level pass runs.
            for (int i = 0; i <= connectors; i++)
            {
                // The last flag passed to the per-connector measurement and unlock objects is
                // false on pass 0 and true on every real connector. The generic block and the
                // availability, status and error-code objects do not take this flag.
                bool enabledSubcharger = true;
                if (i == 0) enabledSubcharger = false;

                //Output signals
                if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
                {
                    // Unlock is the only conditional object inside the loop, and its second
                    // argument is the pass number i where the groups above pass -1. Each pass
                    // therefore adds one more entry in STANDALONE, or in EXTERNAL with smart
                    // charging, than in the other cases.
                    CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_UNLOCK_CONNEC, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true, false, false, enabledSubcharger);
                }
                // Availability carries 2 like the operation flags, and status and error code carry
                // 0, so all three protocol partners are created with true.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_AVAILABILITY, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 2, -1, true);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_STATUS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ERR_CODE, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true);
                // Numeric measurements are created with 32 and 3 in these positions. Each
                // measurement is followed by its matching *_UNITS object, which is created like
                // the status-style entries. The protocol loop keeps the same pairing.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_EXP_L1, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                // With a start of 100 in STANDALONE, pass 0 opens with unlock at 165 and
                // availability, status and error code at 166 to 168. Current L1 is then 169 and
                // this L2 entry is 170.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_EXP_L2, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_EXP_L3, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                // The units objects use the status-style arguments, SIG_MBS_OCPP_AUTH_RESULT and
                // 0, instead of 32 and 3. They still take enabledSubcharger, as their measurements
                // do.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_EXP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Imported current repeats the four-entry layout of exported current: three
                // phases, then units.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_IMP_L1, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_IMP_L2, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_IMP_L3, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_IMP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Offered current completes the three current blocks, which hold 12 entries in
                // all, from exported L1 to offered units.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_OFFER_L1, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_OFFER_L2, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_OFFER_L3, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENT_OFFER_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Energy signals come as single value/units pairs, not per phase: four register
                // readings, then four interval readings, 16 entries in all. With a start of 100 in
                // STANDALONE on pass 0 this first one is id 181, after the 12 current entries at
                // 169 to 180.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // The interval readings begin here, at id 189 on pass 0 in the same example, and
                // keep the same value-then-units order as the register readings.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Frequency, the power signals, rpm, state of charge and temperature each add one
                // value entry and one units entry. In the running example frequency is id 197.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_FREQUENCY, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_FREQUENCY_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Active exported power is id 199 on pass 0 in the running example. The five power
                // signals after it take 199 to 208 as value/units pairs.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_ACT_EXP, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_ACT_EXP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_ACT_IMP, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_ACT_IMP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_FACTOR, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_FACTOR_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_OFFER, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_OFFER_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_REACT_EXP, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_REACT_EXP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_REACT_IMP, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_POWER_REACT_IMP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Rpm, state of charge and temperature follow in the same value/units pairing, ids
                // 211 to 216 in the running example.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_RPM, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_RPM_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_SOC, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_SOC_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_TEMP, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_TEMP_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // Voltage returns to the per-phase layout of the current blocks, three phases and
                // then one units entry.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_VOLT_L1, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_VOLT_L2, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_VOLT_L3, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                // This is the last measurement entry, id 220 on pass 0 with a start of 100 in
                // STANDALONE.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_VOLT_UNITS, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // The current-transaction id tag is the only string entry in the connector pass.
                // It uses the same string-style arguments as the other ID_TAG objects, and its
                // protocol counterpart is the only STRING object in the loop.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENTTX_ID_TAG, id++, -1, 5, -1, 0, 20, true, false, false, enabledSubcharger);
                // The meter value on start uses 32 and 3, the same form as the measurements.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENTTX_METER_VALUEON_START, id++, 32, 3, -1, 0, -1, true, false, false, enabledSubcharger);
                // The timestamp uses 32 and 0, the form used for every timestamp and expiration
                // date in this method.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENTTX_TIMESTAMP, id++, 32, 0, -1, 0, -1, true, false, false, enabledSubcharger);
                // This is the last entry of each pass. With a start of 100 in STANDALONE, pass 0
                // ends at 224, so each pass takes 60 ids and a two-connector charger ends the
                // Modbus list at 344 after three passes.
                CreateOCPPMBSObject(chargerID, i, SIG_MBS_OCPP_CURRENTTX_LAST_TRANSACTION_ID, id++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0, -1, true, false, false, enabledSubcharger);
            }

            //OCPP
            if (configID == -1)
                id = mExternal.OcppObjects.Count;
            else
                id = configID;

            // When configID is given, the protocol ids restart from the same value the Modbus ids
            // started from. Without it they start from the protocol list's own size, which need
            // not equal the Modbus list's size.
            mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, true, true, true, SIG_MBS_OCPP_PRF_RECURR_KIND, SIG_MBS_OCPP_COMM_ERROR, OcppObjectType.NUMERIC);

            //Internal inputs
            mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 1, 7, OcppObjectType.STRING);
            // Both id arguments get the same value. C# evaluates arguments left to right, so the
            // first receives id, the post-increment hands that same value to the second, and only
            // then does id grow. With id at 102, both arguments are 102 and id becomes 103.
            mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 2, 8, OcppObjectType.STRING);
            // From the internal inputs on, the first boolean is false. Only the single generic
            // object passes true there, and its Modbus partner is likewise the only one that
            // passes true as the second of its trailing booleans.
            mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 3, 9, OcppObjectType.STRING);
            // The integer before the signal is a plain literal in these four calls. From the
            // authorization group on it is often written with a SIG_MBS_OCPP_ constant of an
            // earlier entry, so changing such a constant's value also changes this argument
            // wherever it is used.
            mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 4, SIG_MBS_OCPP_CHARGEPOINT_MODEL, OcppObjectType.STRING);

            // This mirrors the STANDALONE Modbus group: auth 6, start-transaction 11,
            // stop-transaction 10, 27 entries in total and in the same order. The third boolean is
            // true for request fields and false for processed/result fields.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // The last integer of each protocol call is the signal passed third to the Modbus
                // call at the same position. Here it is SIG_MBS_OCPP_AUTH_FLAG, as in the first
                // STANDALONE Modbus entry.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 5, SIG_MBS_OCPP_AUTH_FLAG, OcppObjectType.NUMERIC);
                // This is STRING because its Modbus partner uses the string form with 5 and 20.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 6, SIG_MBS_OCPP_AUTH_ID_TAG, OcppObjectType.STRING);
                // From here the processed/result fields of an operation pass false as the third
                // boolean, matching the block marked with 1 on the Modbus side.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 7, SIG_MBS_OCPP_AUTH_PROCESSED, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 8, SIG_MBS_OCPP_AUTH_PARENT_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 9, SIG_MBS_OCPP_AUTH_EXPIRATION_DATE, OcppObjectType.NUMERIC);
                // The integer before the signal is written as SIG_MBS_OCPP_CHARGEPOINT_MODEL, a
                // constant that is also the signal of the last internal input. In this call it is
                // only an argument value.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_CHARGEPOINT_MODEL, SIG_MBS_OCPP_AUTH_RESULT, OcppObjectType.NUMERIC);

                // The start-transaction request fields take ids 111 to 116 when configID is 100,
                // the same ids as their Modbus partners, and pass true as the third boolean.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_FLAG, SIG_MBS_OCPP_STARTTX_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_ID_TAG, SIG_MBS_OCPP_STARTTX_CONNEC_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_PROCESSED, SIG_MBS_OCPP_STARTTX_ID_TAG, OcppObjectType.STRING);
                // Signal 20 appears as a bare literal, matching the bare 20 on the Modbus side,
                // while the argument before it is a SIG_MBS_OCPP_ constant.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_PARENT_ID_TAG, 20, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_EXPIRATION_DATE, SIG_MBS_OCPP_STARTTX_RESERV_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_AUTH_RESULT, SIG_MBS_OCPP_STARTTX_TIMESTAMP, OcppObjectType.NUMERIC);

                // The processed/result fields of start-transaction are five entries with false,
                // ids 117 to 121 when configID is 100.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STARTTX_FLAG, SIG_MBS_OCPP_STARTTX_PROCESSED, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STARTTX_CONNEC_ID, SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STARTTX_ID_TAG, SIG_MBS_OCPP_STARTTX_EXPIRATION_DATE, OcppObjectType.NUMERIC);
                // Here the bare 20 sits in the position before the signal, and the signal is
                // SIG_MBS_OCPP_STARTTX_RESULT.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 20, SIG_MBS_OCPP_STARTTX_RESULT, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STARTTX_RESERV_ID, SIG_MBS_OCPP_STARTTX_TRANS_ID, OcppObjectType.NUMERIC);

                // The stop-transaction request fields are six entries. The fifth passes 32 as its
                // signal, matching the bare 32 on the Modbus side.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STARTTX_TIMESTAMP, SIG_MBS_OCPP_STOPTX_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STARTTX_PROCESSED, SIG_MBS_OCPP_STOPTX_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG, SIG_MBS_OCPP_STOPTX_METER_VALUE, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STARTTX_RESULT, SIG_MBS_OCPP_STOPTX_TIMESTAMP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STARTTX_TRANS_ID, 32, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STOPTX_FLAG, SIG_MBS_OCPP_STOPTX_REASON, OcppObjectType.NUMERIC);

                // The stop-transaction processed/result fields are four entries with false. With
                // configID 100 the last is id 131, so the STANDALONE protocol group spans 105 to
                // 131, as on the Modbus side.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STOPTX_ID_TAG, SIG_MBS_OCPP_STOPTX_PROCESSED, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STOPTX_METER_VALUE, SIG_MBS_OCPP_STOPTX_PARENT_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STOPTX_TIMESTAMP, SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 32, SIG_MBS_OCPP_STOPTX_RESULT, OcppObjectType.NUMERIC);
            }

            // This is the protocol side of cancel-reservation, under the same condition as its
            // Modbus group so that both lists grow by 3 together.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {

                // The third booleans true, false, true follow the Modbus values 2, 1, 0 of the
                // same three entries, where only 1 maps to false.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STOPTX_REASON, SIG_MBS_OCPP_CANRES_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_STOPTX_PROCESSED, SIG_MBS_OCPP_CANRES_RESERV_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STOPTX_PARENT_ID_TAG, SIG_MBS_OCPP_CANRES_RESULT, OcppObjectType.NUMERIC);
            }
            // This is the protocol side of clear-cache and get-list, STANDALONE only, 3 entries.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // These follow the Modbus order: clear-cache flag, clear-cache result, get-list
                // flag. All three pass true because their Modbus values are 2, 0 and 2.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE, SIG_MBS_OCPP_CLRCHE_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_STOPTX_RESULT, SIG_MBS_OCPP_CLRCHE_RESULT, OcppObjectType.NUMERIC);
                // Here the integer before the signal is the bare literal 44, while its neighbours
                // use constants. It is passed as written.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 44, SIG_MBS_OCPP_GETLST_FLAG, OcppObjectType.NUMERIC);
            }
            // This is the protocol side of reserve-now, 7 entries, under the smart-charging
            // condition. The id tag and parent id tag are STRING objects, as on the Modbus side.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Reserve-now opens with the literals 46, 47 and 48 before the signal and then
                // switches to constants. Only the flag and the result pass true, and the five
                // fields between them pass false.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, 46, SIG_MBS_OCPP_RSVNOW_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 47, SIG_MBS_OCPP_RSVNOW_CONNEC_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, 48, SIG_MBS_OCPP_RSVNOW_EXPIRATION_DATE, OcppObjectType.NUMERIC);
                // This is STRING, paired with the Modbus reserve-now id tag in the string form,
                // and the parent id tag that follows is STRING too.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_GETLST_FLAG, SIG_MBS_OCPP_RSVNOW_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_GETLST_VERSION, SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_RSVNOW_FLAG, SIG_MBS_OCPP_RSVNOW_RESERV_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_RSVNOW_CONNEC_ID, SIG_MBS_OCPP_RSVNOW_RESULT, OcppObjectType.NUMERIC);
            }
            // This is the protocol side of reset, send-list and trigger-message, STANDALONE only,
            // 13 entries.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE)
            {
                // Reset, send-list and trigger-message follow the Modbus order. With configID 100
                // in STANDALONE they take ids 145 to 157 on both sides.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_RSVNOW_EXPIRATION_DATE, SIG_MBS_OCPP_RESET_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_RSVNOW_ID_TAG, SIG_MBS_OCPP_RESET_STATUS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG, SIG_MBS_OCPP_SNDLST_FLAG, OcppObjectType.NUMERIC);
                // Send-list's operation through its auth status pass false, five entries matching
                // the five Modbus entries with 1.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_RSVNOW_RESERV_ID, SIG_MBS_OCPP_SNDLST_OPERATION, OcppObjectType.NUMERIC);
                // The send-list id tag and parent id tag are the only STRING objects in this
                // 13-entry group.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_RSVNOW_RESULT, SIG_MBS_OCPP_SNDLST_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_RESET_FLAG, SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_RESET_STATUS, SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_SNDLST_FLAG, SIG_MBS_OCPP_SNDLST_AUTH_STATUS, OcppObjectType.NUMERIC);
                // The send-list result and the trigger-message flag pass true, their Modbus values
                // being 0 and 2.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_SNDLST_OPERATION, SIG_MBS_OCPP_SNDLST_RESULT, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_SNDLST_ID_TAG, SIG_MBS_OCPP_TRGMSG_FLAG, OcppObjectType.NUMERIC);
                // The message and connector id of trigger-message pass false, and the status after
                // them passes true and closes the group.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG, SIG_MBS_OCPP_TRGMSG_MESSAGE, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE, SIG_MBS_OCPP_TRGMSG_CONNEC_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_SNDLST_AUTH_STATUS, SIG_MBS_OCPP_TRGMSG_STATUS, OcppObjectType.NUMERIC);
            }
            // This is the protocol side of remote start, 4 entries. Its condition must match the
            // Modbus remote-start block.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Remote start passes true, false, false, true, matching the Modbus values 2, 1,
                // 1, 0, with the id tag as its STRING object.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_SNDLST_RESULT, SIG_MBS_OCPP_REMSTA_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_TRGMSG_FLAG, SIG_MBS_OCPP_REMSTA_CONNEC_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_TRGMSG_MESSAGE, SIG_MBS_OCPP_REMSTA_ID_TAG, OcppObjectType.STRING);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_TRGMSG_CONNEC_ID, SIG_MBS_OCPP_REMSTA_RESULT, OcppObjectType.NUMERIC);
            }
            // This is the protocol side of remote stop, 3 entries, under the same condition.
            if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
            {
                // Remote stop passes true, false, true for the Modbus values 2, 1, 0. With
                // configID 100 these are ids 162 to 164 in STANDALONE, so the protocol connector
                // loop starts at 165, the same id as the Modbus loop.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_TRGMSG_STATUS, SIG_MBS_OCPP_REMSTP_FLAG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, false, SIG_MBS_OCPP_REMSTA_FLAG, SIG_MBS_OCPP_REMSTP_TRANS_ID, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, -1, false, true, true, SIG_MBS_OCPP_REMSTA_CONNEC_ID, SIG_MBS_OCPP_REMSTP_STATUS, OcppObjectType.NUMERIC);
            }
            // This loop has the same inclusive bound as the Modbus connector loop above: connector
            // 0 is the charger level and 1..N are the connectors. The two loops must produce the
            // same entries per pass for the ids to stay paired.
            for (int connector = 0; connector <= connectors; connector++)
            {
                // The unlock object is created only under the same condition as the Modbus unlock
                // object, so each connector pass adds the same number of entries to both lists.
                if (mExternal.WorkingMode == OCPPWorkingMode.STANDALONE || (mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && enabledSmartCharging))
                {
                    // Connector objects pass the connector number where the charger-wide objects
                    // above pass -1. That -1 is how charger-level objects differ from
                    // per-connector ones.
                    mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_REMSTA_ID_TAG, SIG_MBS_OCPP_UNLOCK_CONNEC, OcppObjectType.NUMERIC);
                }
                // The remaining per-connector objects are created in every mode. They are 58
                // entries per pass, matching the unconditional Modbus entries in the connector
                // loop.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_REMSTA_RESULT, SIG_MBS_OCPP_AVAILABILITY, OcppObjectType.NUMERIC);
                // Status and error code, like availability before them, pass true, since their
                // Modbus partners carry 0 or 2.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_REMSTP_FLAG, SIG_MBS_OCPP_STATUS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_REMSTP_TRANS_ID, SIG_MBS_OCPP_ERR_CODE, OcppObjectType.NUMERIC);
                // This is the first measurement of the pass. Its last integer is
                // SIG_MBS_OCPP_CURRENT_EXP_L1, matching the first measurement in the Modbus loop,
                // and every measurement and units object in the loop is NUMERIC.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_UNLOCK_CONNEC, SIG_MBS_OCPP_CURRENT_EXP_L1, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_AVAILABILITY, SIG_MBS_OCPP_CURRENT_EXP_L2, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_STATUS, SIG_MBS_OCPP_CURRENT_EXP_L3, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ERR_CODE, SIG_MBS_OCPP_CURRENT_EXP_UNITS, OcppObjectType.NUMERIC);
                // Imported current, from L1 to units, takes four entries as on the Modbus side.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_EXP_L2, SIG_MBS_OCPP_CURRENT_IMP_L1, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_EXP_L3, SIG_MBS_OCPP_CURRENT_IMP_L2, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_EXP_UNITS, SIG_MBS_OCPP_CURRENT_IMP_L3, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_IMP_L1, SIG_MBS_OCPP_CURRENT_IMP_UNITS, OcppObjectType.NUMERIC);
                // Offered current completes the 12 current entries, ids 169 to 180 on pass 0 with
                // configID 100 in STANDALONE.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_IMP_L3, SIG_MBS_OCPP_CURRENT_OFFER_L1, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_IMP_UNITS, SIG_MBS_OCPP_CURRENT_OFFER_L2, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_OFFER_L1, SIG_MBS_OCPP_CURRENT_OFFER_L3, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_OFFER_L2, SIG_MBS_OCPP_CURRENT_OFFER_UNITS, OcppObjectType.NUMERIC);
                // This first energy entry gets id 181 in the running example, the same id as its
                // Modbus partner, provided every earlier group matched on both sides.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_OFFER_L3, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENT_OFFER_UNITS, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_EXP_REG_UNITS, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_IMP_REG_UNITS, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_EXP_REG_UNITS, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG_UNITS, OcppObjectType.NUMERIC);
                // The energy interval readings start here, at id 189 in the running example, in
                // the same value-then-units order as on the Modbus side.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_IMP_REG_UNITS, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL_UNITS, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL_UNITS, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL_UNITS, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL_UNITS, OcppObjectType.NUMERIC);
                // Frequency and its units come next, ids 197 and 198 in the running example,
                // followed by the power value/units pairs.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL, SIG_MBS_OCPP_FREQUENCY, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL_UNITS, SIG_MBS_OCPP_FREQUENCY_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_FREQUENCY, SIG_MBS_OCPP_POWER_ACT_EXP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_FREQUENCY_UNITS, SIG_MBS_OCPP_POWER_ACT_EXP_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_ACT_EXP, SIG_MBS_OCPP_POWER_ACT_IMP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_ACT_EXP_UNITS, SIG_MBS_OCPP_POWER_ACT_IMP_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_ACT_IMP, SIG_MBS_OCPP_POWER_FACTOR, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_ACT_IMP_UNITS, SIG_MBS_OCPP_POWER_FACTOR_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_FACTOR, SIG_MBS_OCPP_POWER_OFFER, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_FACTOR_UNITS, SIG_MBS_OCPP_POWER_OFFER_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_OFFER, SIG_MBS_OCPP_POWER_REACT_EXP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_OFFER_UNITS, SIG_MBS_OCPP_POWER_REACT_EXP_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_REACT_EXP, SIG_MBS_OCPP_POWER_REACT_IMP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_REACT_EXP_UNITS, SIG_MBS_OCPP_POWER_REACT_IMP_UNITS, OcppObjectType.NUMERIC);
                // Rpm, state of charge and temperature follow as value/units pairs, ids 211 to 216
                // in the running example.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_REACT_IMP, SIG_MBS_OCPP_RPM, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_POWER_REACT_IMP_UNITS, SIG_MBS_OCPP_RPM_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_RPM, SIG_MBS_OCPP_SOC, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_RPM_UNITS, SIG_MBS_OCPP_SOC_UNITS, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_SOC, SIG_MBS_OCPP_TEMP, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_SOC_UNITS, SIG_MBS_OCPP_TEMP_UNITS, OcppObjectType.NUMERIC);
                // Voltage is per phase, L1 to L3 and then units, ids 217 to 220 in the running
                // example.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_TEMP_UNITS, SIG_MBS_OCPP_VOLT_L1, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_VOLT_L1, SIG_MBS_OCPP_VOLT_L2, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_VOLT_L2, SIG_MBS_OCPP_VOLT_L3, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_VOLT_L3, SIG_MBS_OCPP_VOLT_UNITS, OcppObjectType.NUMERIC);
                // STRING, because the paired Modbus object holds the current transaction's id tag
                // as text.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_VOLT_UNITS, SIG_MBS_OCPP_CURRENTTX_ID_TAG, OcppObjectType.STRING);
                // The meter value on start is NUMERIC, as are the timestamp and the last
                // transaction id after it.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENTTX_ID_TAG, SIG_MBS_OCPP_CURRENTTX_METER_VALUEON_START, OcppObjectType.NUMERIC);
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, SIG_MBS_OCPP_CURRENTTX_METER_VALUEON_START, SIG_MBS_OCPP_CURRENTTX_TIMESTAMP, OcppObjectType.NUMERIC);
                // The literal 173 before the last signal is passed as written. This is the last
                // object of the pass, so with configID 100, STANDALONE and one connector, pass 1
                // ends at id 284 and the protocol list reaches the same id as the Modbus list.
                mExternal.CreateOcppObject(id, id++, (short)chargerID, (short)connector, false, true, true, 173, SIG_MBS_OCPP_CURRENTTX_LAST_TRANSACTION_ID, OcppObjectType.NUMERIC);
            }
        }
    }
}
