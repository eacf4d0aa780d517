/*
 * Builds the full set of signal objects for one DALI ECG on a given port, in two passes: first the
 * KNX-side objects through CreateDALIKNXObject, then the DALI-side objects through
 * mExternal.CreateDaliObject. Both passes follow the same block order. A shared base set comes
 * first, then an emergency-only or LED-only extension chosen from the gear's Type. Because of
 * this, the n-th DALI object created carries, as its signal id, the same value that the n-th KNX
 * object was created with. Each pass starts either at the end of its own collection or at a
 * position given by the caller, and every object is tagged with the port and the gear's Index.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        /// <summary>
        /// Creates the KNX and DALI objects for newECG on port portIndex. With configID left at -1,
        /// each collection is appended to from its current count; otherwise both passes start
        /// writing at configID, so one value positions both sides. deviceToClone is forwarded to
        /// every KNX-side call but to none of the DALI-side calls. Per side this yields 28 objects
        /// for the base set, plus 32 for an EMERGENCY gear or 14 for an LED gear; an LED gear, for
        /// example, gets 42 KNX and 42 DALI objects.
        /// </summary>
        private void CreateSignalsWithParamsECG(int portIndex, Protocols.DALI.DaliEcg newECG, int configID = -1, int deviceToClone = -1)
        {
            // Running position for the next object. Every call post-increments it, so consecutive
            // objects land in consecutive slots.
            int idx;

            // -1 is the append sentinel: the first new object takes the position equal to the
            // current count, just past the last existing KNX object.
            if (configID == -1)
            {
                // Example: with 40 KNX objects already present, a plain gear's 28 objects take
                // positions 40 through 67, and an emergency gear's 60 objects take 40 through 99.
                idx = mInternal.KnxObjects.Count;
            }
            else
            {
                idx = configID;         //Create new object at the desired offset position
            }

            // Base status group: signals 0 and 4 through 9, then five named signals. The signal-0
            // object is the only one in this method with its seventh flag set, and its DALI
            // counterpart is the ERROR-typed object created first in the second pass.
            CreateDALIKNXObject(newECG.Index, -1, -1, 0, portIndex, idx++, true, false, true, false, false, true, true, false, deviceToClone);
            // Signal 4 departs from its group's pattern: it also sets the second and fifth flags,
            // as the command group below does, while keeping the third flag of the status entries.
            // Its DALI counterpart is likewise the only base status entry with read type NONE.
            CreateDALIKNXObject(newECG.Index, -1, -1, 4, portIndex, idx++, true, true, true, false, true, false, false, false, deviceToClone);
            // Signals 5 to 9 and the five named status signals after them share one flag pattern:
            // first, third and sixth set, all others cleared.
            CreateDALIKNXObject(newECG.Index, -1, -1, 5, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, 6, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, 7, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, 8, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, 9, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);

            // The order of these five named signals is mirrored in the DALI pass, where the same
            // constants appear as the last signal-id argument in the same sequence.
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_MAX_LVL, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_POWERON_LVL, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SYSFAILURE_LVL, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_FADETIME, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_FADERATE, portIndex, idx++, true, false, true, false, false, true, false, false, deviceToClone);

            // Base command group: sixteen signals, each with the first, second and fifth flags set
            // and the third and sixth cleared. This is the opposite of the status entries in every
            // flag except the first.
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_ARC_POWERLVL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_ARC_POWERONOFF, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_STEP_UPDOWN, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_RECALL_MINLEVEL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_RECALL_MAXLEVEL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_GOTO_SCENE, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_STORE_CURRLEVEL_ASSCENE, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_CLEARREMOVE_SCENE, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_ADD_GROUP, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_DEL_GROUP, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_FADETIME, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_FADERATE, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_MINLVL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_MAXLVL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_POWERON_LVL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);
            CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_SET_SYSFAILURE_LVL, portIndex, idx++, true, true, false, false, true, false, false, false, deviceToClone);

            // Type-specific extensions. Each branch tests for one enum value, so at most one of
            // them runs. Any other Type ends the KNX pass after the 28 base objects.
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.EMERGENCY)
            {
                // Emergency status group: eighteen signals. Like every type-specific entry in this
                // method, they have the first flag cleared, which distinguishes them from the base
                // set.
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_FAIL_STATUS, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_MODE, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STATUS, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_BATTCHARGE, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_FUNCTEST_TIMING, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_DURTEST_TIMING, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_FUNCTEST_INTERVAL, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_DURTEST_INTERVAL, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_TESTEXEC_TOUT, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_PROLONGTIME, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_DURATIONTEST_RES, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_OPERATIONTIME, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_EMERGENCY_LEVEL, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_EMERGENCY_MINLEVEL, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_EMERGENCY_MAXLEVEL, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_RATED_DURATION, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_FEATURES, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_EMERGENCY_TIME, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);

                // Emergency command group: fourteen signals with the second and fifth flags set.
                // In the DALI pass they pair with the entries numbered 142 through 155.
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_REST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_INHIBIT, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_RESET_INHIBIT, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_START_FUNC_TEST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_START_DURATION_TEST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STOP_TEST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_RESET_FUNC_TEST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_RESET_DURATION_TEST, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_RESET_LAMPTIME, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STORE_TEST_TOUT, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STORE_PROLONGTIME, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STORE_FUNCTEST_INTERVAL, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STORE_FUNCDUR_INTERVAL, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_EMG_STORE_EMG_LEVEL, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
            }

            // LED extension: ten status signals and four commands. They are appended directly
            // after the base set, at the same position the emergency block would have started.
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.LED)
            {
                // LED status entries use the same flag pattern as the emergency status entries
                // above.
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_FAIL_STATUS, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_GEARTYPE, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_DIMCURVE, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_ALLOWED_OPMODES, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_FEATURES, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_REFRUNNING, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_CURPROTECTOR, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_OPMODE, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_FAST_FADETIME, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_MINFAST_FADETIME, portIndex, idx++, false, false, true, false, false, true, false, false, deviceToClone);

                // LED command group. These four pair with the DALI entries numbered 156 to 159 in
                // the second pass.
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_REF_SYSPOWER, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_ENABLE_DISABLE_CURRPROTECT, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_SELECT_DIMCURVE, portIndex, idx++, false, true, false, false, true, false, false, false, deviceToClone);
                // The last LED object passes idx without incrementing. idx is overwritten right
                // after this block, so its value after this call is never read.
                CreateDALIKNXObject(newECG.Index, -1, -1, SIG_KNX_DALI_LED_STORE_FASTFADETIME, portIndex, idx, false, true, false, false, true, false, false, false, deviceToClone);
            }

            // The second pass resets the position for the DALI collection. With -1 it starts from
            // mExternal.DlObjects.Count, which need not equal the KNX count, so the two sides can
            // begin at different positions. With a configID, both sides begin at the same value.
            if (configID == -1)
            {
                idx = mExternal.DlObjects.Count;
            }
            else
            {
                idx = configID;         //Create new object at the desired offset position
            }

            // DALI pass, base set, in exactly the KNX order. In each call, the first of the two
            // numbers after the three flags follows its own numbering, and the second repeats the
            // KNX signal id at the same position; here 0 pairs with KNX signal 0. This object
            // alone is typed ERROR and has its first flag set.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, true, true, true, 0, 0, Protocols.DALI.DaliSignalType.ERROR, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
            // Pairs with KNX signal 4 and uses read type NONE; every other base status entry uses
            // TRIGGER_POLL or TRIGGER.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 1, 4, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            // Signals 5 and 6 use TRIGGER_POLL, as signal 0 does; from signal 7 onward, the status
            // entries switch to TRIGGER.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 2, 5, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 3, 6, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 4, 7, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 5, 8, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 6, 9, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);

            // The first numbers continue the run 7, 8 and 9 for the first three named status
            // signals.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 7, SIG_KNX_DALI_MAX_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 8, SIG_KNX_DALI_POWERON_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 9, SIG_KNX_DALI_SYSFAILURE_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            // Here SIG_KNX_DALI_MAX_LVL and SIG_KNX_DALI_POWERON_LVL fill the first-number slot,
            // while the entries pair with the KNX FADETIME and FADERATE signals. The same constant
            // can therefore appear in both numeric positions with different roles.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_MAX_LVL, SIG_KNX_DALI_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_POWERON_LVL, SIG_KNX_DALI_FADERATE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);

            // Base command entries: third flag cleared and read type NONE. Their first numbers run
            // 128 through 135 across the next eight calls.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 128, SIG_KNX_DALI_ARC_POWERLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 129, SIG_KNX_DALI_ARC_POWERONOFF, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 130, SIG_KNX_DALI_STEP_UPDOWN, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 131, SIG_KNX_DALI_RECALL_MINLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 132, SIG_KNX_DALI_RECALL_MAXLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 133, SIG_KNX_DALI_GOTO_SCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 134, SIG_KNX_DALI_STORE_CURRLEVEL_ASSCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 135, SIG_KNX_DALI_CLEARREMOVE_SCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            // The two group commands take 160 and 161, outside the run, and the entries after them
            // resume at 136 through 141. The order follows the KNX command group, not the numbers.
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 160, SIG_KNX_DALI_ADD_GROUP, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 161, SIG_KNX_DALI_DEL_GROUP, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 136, SIG_KNX_DALI_SET_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 137, SIG_KNX_DALI_SET_FADERATE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 138, SIG_KNX_DALI_SET_MINLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 139, SIG_KNX_DALI_SET_MAXLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 140, SIG_KNX_DALI_SET_POWERON_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 141, SIG_KNX_DALI_SET_SYSFAILURE_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);

            // Emergency extension in the DALI pass, built in the same order as the KNX emergency
            // block so that each entry carries the matching KNX signal id.
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.EMERGENCY)
            {
                // Status entries here take named constants as their first number. These constants
                // follow the base set's KNX signal order from SYSFAILURE_LVL through
                // SET_POWERON_LVL, one per entry, across all eighteen calls.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SYSFAILURE_LVL, SIG_KNX_DALI_EMG_FAIL_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_FADETIME, SIG_KNX_DALI_EMG_MODE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_FADERATE, SIG_KNX_DALI_EMG_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
                // These three add the optional trailing arguments: an integer (3, 4, 4) followed
                // by true. Like the three entries before them, they use TRIGGER_POLL.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_ARC_POWERLVL, SIG_KNX_DALI_EMG_BATTCHARGE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 3, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_ARC_POWERONOFF, SIG_KNX_DALI_EMG_FUNCTEST_TIMING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 4, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_STEP_UPDOWN, SIG_KNX_DALI_EMG_DURTEST_TIMING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 4, true);
                // From this entry onward, the emergency status entries use TRIGGER instead of
                // TRIGGER_POLL.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_RECALL_MINLEVEL, SIG_KNX_DALI_EMG_FUNCTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_RECALL_MAXLEVEL, SIG_KNX_DALI_EMG_DURTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_GOTO_SCENE, SIG_KNX_DALI_EMG_TESTEXEC_TOUT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                // These three pass 0, 1 and 2 with true in the trailing arguments. The other
                // TRIGGER entries in this group keep -1 and omit the flag, except RATED_DURATION
                // below.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_STORE_CURRLEVEL_ASSCENE, SIG_KNX_DALI_EMG_PROLONGTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 0, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_CLEARREMOVE_SCENE, SIG_KNX_DALI_EMG_DURATIONTEST_RES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_ADD_GROUP, SIG_KNX_DALI_EMG_OPERATIONTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 2, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_DEL_GROUP, SIG_KNX_DALI_EMG_EMERGENCY_LEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_FADETIME, SIG_KNX_DALI_EMG_EMERGENCY_MINLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_FADERATE, SIG_KNX_DALI_EMG_EMERGENCY_MAXLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                // RATED_DURATION passes 1 and true, the same trailing values as DURATIONTEST_RES
                // above.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_MINLVL, SIG_KNX_DALI_EMG_RATED_DURATION, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_MAXLVL, SIG_KNX_DALI_EMG_FEATURES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_POWERON_LVL, SIG_KNX_DALI_EMG_EMERGENCY_TIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);


                // Emergency commands take numbers 142 through 155, continuing directly after the
                // base commands' 141, with read type NONE.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 142, SIG_KNX_DALI_EMG_REST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 143, SIG_KNX_DALI_EMG_INHIBIT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 144, SIG_KNX_DALI_EMG_RESET_INHIBIT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 145, SIG_KNX_DALI_EMG_START_FUNC_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 146, SIG_KNX_DALI_EMG_START_DURATION_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 147, SIG_KNX_DALI_EMG_STOP_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 148, SIG_KNX_DALI_EMG_RESET_FUNC_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 149, SIG_KNX_DALI_EMG_RESET_DURATION_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 150, SIG_KNX_DALI_EMG_RESET_LAMPTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 151, SIG_KNX_DALI_EMG_STORE_TEST_TOUT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 152, SIG_KNX_DALI_EMG_STORE_PROLONGTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 153, SIG_KNX_DALI_EMG_STORE_FUNCTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 154, SIG_KNX_DALI_EMG_STORE_FUNCDUR_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 155, SIG_KNX_DALI_EMG_STORE_EMG_LEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            }

            // LED extension, mirroring the KNX LED block; as in the first pass, it and the
            // emergency branch exclude each other.
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.LED)
            {
                // The fail-status entry takes SIG_KNX_DALI_SET_SYSFAILURE_LVL as its first number,
                // continuing the constant sequence used by the emergency block. It is the only LED
                // entry read with TRIGGER_POLL.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_SET_SYSFAILURE_LVL, SIG_KNX_DALI_LED_FAIL_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1);
                // The remaining LED status entries use 31 to 39 as their first numbers, except the
                // fifth, which uses the named constant SIG_KNX_DALI_BURNINTIME_PERIOD.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 31, SIG_KNX_DALI_LED_GEARTYPE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 32, SIG_KNX_DALI_LED_DIMCURVE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 33, SIG_KNX_DALI_LED_ALLOWED_OPMODES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 34, SIG_KNX_DALI_LED_FEATURES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_KNX_DALI_BURNINTIME_PERIOD, SIG_KNX_DALI_LED_REFRUNNING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 36, SIG_KNX_DALI_LED_CURPROTECTOR, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 37, SIG_KNX_DALI_LED_OPMODE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 38, SIG_KNX_DALI_LED_FAST_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 39, SIG_KNX_DALI_LED_MINFAST_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1);

                // LED commands take 156 to 159, continuing after the emergency commands' 155.
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 156, SIG_KNX_DALI_LED_REF_SYSPOWER, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 157, SIG_KNX_DALI_LED_ENABLE_DISABLE_CURRPROTECT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                mExternal.CreateDaliObject(idx++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 158, SIG_KNX_DALI_LED_SELECT_DIMCURVE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
                // Last object of the pass. idx is a local that is not read again, so no increment
                // is needed.
                mExternal.CreateDaliObject(idx, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 159, SIG_KNX_DALI_LED_STORE_FASTFADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1);
            }
        }
    }
}
