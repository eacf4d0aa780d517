/*
 * Builds the configuration objects for one DALI control gear (ECG) in two parallel lists. One list
 * holds internal MBS objects, made through CreateMBSObject and CreateDALIMBSObject; the other
 * holds external DALI objects, made through mExternal.CreateDaliObject. Both passes emit the same
 * sequence of signals in the same order: one error signal, then 28 common gear signals, then 32
 * more when the gear type is EMERGENCY or 14 more when it is LED. Each pass keeps its own running
 * index j, which starts either at the end of its own list or at configID. The k-th object created
 * in one pass therefore describes the same signal as the k-th object created in the other. Adding,
 * removing or reordering a signal in one pass without doing the same in the other breaks that
 * pairing.
 */
using QuameTix.Protocols.DALI;
using System;
using System.Linq;


namespace QuameTix.Projects
{
    /// <summary>
    /// MBS_DALI related.
    /// </summary>
    public partial class JalvirixProjectMbsDali : IntesisProject
    {

        /// <summary>
        /// Create all signals for single ECG, [external type : cloud objects, MBS type : config objects]
        /// </summary>
        /// <param name="portIndex"></param>
        /// <param name="newECG"></param>
        /// <param name="configID"></param>
        /// <param name="deviceToClone"></param>
        private void CreateSignalsWithParamsECG(int portIndex, Protocols.DALI.DaliEcg newECG, int configID, int deviceToClone = -1)
        {
            //IMPORTANT: MBS and External use different lists, hence index ( [index++] ) is different

            //MBS SIGNALS FIRST
            int j;
            // A configID of -1 appends after the objects already in mInternal.MbsObjects. Any
            // other value starts the numbering at configID instead, and the external pass below
            // then starts at the same configID, so both lists use identical numbers. Example: with
            // 50 existing MBS objects and an LED gear, the new objects take indices 50 to 92. That
            // is 43 objects: 1 error, 28 common and 14 LED. An emergency gear gives 61 objects (50
            // to 110), and any other type gives 29 (50 to 78).
            if (configID == -1)
                j = mInternal.MbsObjects.Count;
            else
                j = configID;

            //Arc ERROR - there must be just one on "device 0"
            int sigIndex = newECG.Index % SIG_DALI_ARC_POWERONOFF;
            // The bool from GetEnabledProperty is used only as the fourth argument of the
            // CreateMBSObject call below. That call passes signal number 1 and
            // DaliSignalType.ERROR to the description, allowed-values and register lookups. These
            // match the 1 and ERROR given to the first external object, which keeps the two lists'
            // first objects paired.
            bool master_device = GetEnabledProperty(portIndex, newECG.Index, -1, deviceToClone, 1, Protocols.DALI.DaliSignalType.ERROR);
            // C# evaluates arguments left to right, so j and j++ both pass the current j, as the
            // external block below gives its error signal. With j = 100, the two arguments are 100
            // and 100, and j is 101 afterwards. sigIndex is the remainder of newECG.Index by
            // SIG_DALI_ARC_POWERONOFF, so for a non-negative index it lies below that constant.
            mInternal.CreateMBSObject(j, j++, GetSignalDescriptionFromIndex(1, mExternal.PortsList[portIndex].FailSignalMode) + " " + GetAllowedValues(1, mExternal.PortsList[portIndex].FailSignalMode), master_device, SIG_DALI_ARC_POWERONOFF, 4, GetRegisterFromSpecIndex(portIndex, 1, newECG.Index, Protocols.DALI.DaliSignalType.ERROR, -1), sigIndex, 0, true, true, false, deviceToClone);

            //others
            CreateDALIMBSObject(newECG.Index, 4, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            // Each CreateDALIMBSObject call passes the gear index, a signal number, the port and
            // the current j, which is incremented after it is read. The call order alone therefore
            // fixes each object's index. The second argument must equal the signal constant that
            // the external call at the same position passes just before its signal type. This call
            // pairs with the external object for signal 5, the second common object on both sides.
            CreateDALIMBSObject(newECG.Index, 5, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, 6, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, 7, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, 8, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, 9, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            // SIG_DALI_MAX_LVL through SIG_DALI_FADERATE continue the read-side run with seventh
            // argument 0. Their external partners use DaliReadType.TRIGGER. Signals 5 and 6 above
            // pair with TRIGGER_POLL, and signals 7 to 9 pair with TRIGGER.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_MAX_LVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_POWERON_LVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SYSFAILURE_LVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_FADETIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_FADERATE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
            // From SIG_DALI_ARC_POWERLVL to the end of the common list, the seventh argument is 2,
            // except for the two recall signals, which pass 1. Every external partner of this run
            // passes false as its third bool and DaliReadType.NONE, whereas the read-side run
            // above pairs with true.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ARC_POWERLVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ARC_POWERONOFF, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_STEP_UPDOWN, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_RECALL_MINLEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_RECALL_MAXLEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_GOTO_SCENE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_STORE_CURRLEVEL_ASSCENE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_CLEARREMOVE_SCENE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            // The group add and delete signals sit between the scene signals and
            // SIG_DALI_SET_FADETIME. Their external partners take the numbers 160 and 161, while
            // the neighbouring commands take 128 to 141. Any move of these two lines must be
            // mirrored at the same positions in the external list.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ADD_GROUP, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_DEL_GROUP, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_FADETIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_FADERATE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_MINLVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_MAXLVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_POWERON_LVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_SYSFAILURE_LVL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            // SIG_DALI_V4MULTICMD closes the common list, so at this point every gear has 29 MBS
            // objects: the error object plus 28 signals. With j starting at 50, this object takes
            // index 78 and j leaves the line as 79. The type-specific blocks continue from there.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_V4MULTICMD, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);

            //EMERGENCY SIGNALS
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.EMERGENCY)
            {
                // Emergency gear adds 18 read-side signals, all with seventh argument 0, followed
                // by 14 command signals. Continuing the example, the reads take indices 79 to 96.
                // The block is chosen only by Type, so a gear typed LED skips it. The external
                // pass tests the same Type to add the matching 32 objects in the same order.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FAIL_STATUS, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_MODE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STATUS, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_BATTCHARGE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FUNCTEST_TIMING, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURTEST_TIMING, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FUNCTEST_INTERVAL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURTEST_INTERVAL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_TESTEXEC_TOUT, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_PROLONGTIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURATIONTEST_RES, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_OPERATIONTIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_LEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_MINLEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_MAXLEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RATED_DURATION, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FEATURES, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_TIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);

                // The first nine commands here, from SIG_DALI_EMG_REST to
                // SIG_DALI_EMG_RESET_LAMPTIME, pass 1 as the seventh argument. The five store
                // signals starting at SIG_DALI_EMG_STORE_TEST_TOUT pass 2. In the example these 14
                // objects take indices 97 to 110, and their external partners are created with
                // numbers 142 to 155 in the same order.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_REST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_INHIBIT, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_INHIBIT, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_START_FUNC_TEST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_START_DURATION_TEST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STOP_TEST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_FUNC_TEST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_DURATION_TEST, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_LAMPTIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_TEST_TOUT, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
                // This is the only call in the method that passes the two trailing arguments -1
                // and 0; every other CreateDALIMBSObject call omits them.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_PROLONGTIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone, -1, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_FUNCTEST_INTERVAL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_FUNCDUR_INTERVAL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_EMG_LEVEL, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            }

            //LED SIGNALS
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.LED)
            {
                // LED gear adds 10 read-side signals with seventh argument 0, then four commands.
                // In the running example starting at 79, the reads take indices 79 to 88 and the
                // commands take 89 to 92. An emergency gear skips this block, so the two type
                // blocks never add to the same gear unless Type matches both.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FAIL_STATUS, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_GEARTYPE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_DIMCURVE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_ALLOWED_OPMODES, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FEATURES, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_REFRUNNING, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_CURPROTECTOR, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_OPMODE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FAST_FADETIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_MINFAST_FADETIME, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 0, false, false, deviceToClone);

                // SIG_DALI_LED_REF_SYSPOWER passes 1 as the seventh argument, and the three
                // remaining LED commands pass 2.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_REF_SYSPOWER, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 1, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_ENABLE_DISABLE_CURRPROTECT, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_SELECT_DIMCURVE, portIndex, j++, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
                // The last LED object receives j without incrementing it. j is reassigned before
                // the external pass reads it again, so the missing increment changes no index. For
                // emergency and other gears, j has already moved past their last object, and that
                // value is overwritten in the same way.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_STORE_FASTFADETIME, portIndex, j, -1, Protocols.DALI.DaliSignalType.ECG, 2, false, false, deviceToClone);
            }

            //EXTERNAL SIGNALS NOW - MBS SIGNALS MUST BE IN THE SAME ORDER!!!
            if (configID == -1)
                j = mExternal.DlObjects.Count;
            else
                j = configID;

            //Arc ERROR - there must be just one on "device 0"
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, true, true, true, 0, 1, Protocols.DALI.DaliSignalType.ERROR, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);

            //Other objects
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 1, 4, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            // Each external call passes j, then the port and gear index, four -1 values, three
            // bools, a number, the signal constant that pairs with the MBS call at the same
            // position, the signal type, a read type and two trailing values. The error object
            // just before this one is the only object whose first bool is true. When configID is
            // -1, this pass numbers from mExternal.DlObjects.Count, which need not equal the MBS
            // count, so the pairing is by position within this method rather than by equal index.
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 2, 5, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 3, 6, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 4, 7, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 5, 8, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 6, 9, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 7, SIG_DALI_MAX_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 8, SIG_DALI_POWERON_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 9, SIG_DALI_SYSFAILURE_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            // The number before the signal constant runs 0 on the error object, then 1 to 9 over
            // the earlier reads. From this line on it is given as signal constants such as
            // SIG_DALI_MAX_LVL and SIG_DALI_POWERON_LVL instead of literals, so changing those
            // constants also changes these values.
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_MAX_LVL, SIG_DALI_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_POWERON_LVL, SIG_DALI_FADERATE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
            // From here the common commands pass false as the third bool and DaliReadType.NONE.
            // Their numbers are literals starting at 128: SIG_DALI_ARC_POWERLVL takes 128, and the
            // run continues 129, 130 and so on up to 135 before the group signals interrupt it.
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 128, SIG_DALI_ARC_POWERLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 129, SIG_DALI_ARC_POWERONOFF, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 130, SIG_DALI_STEP_UPDOWN, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 131, SIG_DALI_RECALL_MINLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 132, SIG_DALI_RECALL_MAXLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 133, SIG_DALI_GOTO_SCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 134, SIG_DALI_STORE_CURRLEVEL_ASSCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 135, SIG_DALI_CLEARREMOVE_SCENE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            // The group add and delete objects take 160 and 161, which breaks the run, and the run
            // resumes with 136 for SIG_DALI_SET_FADETIME. These objects must stay at the positions
            // the MBS list gives them, not where their numbers would sort.
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 160, SIG_DALI_ADD_GROUP, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 161, SIG_DALI_DEL_GROUP, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 136, SIG_DALI_SET_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 137, SIG_DALI_SET_FADERATE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 138, SIG_DALI_SET_MINLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 139, SIG_DALI_SET_MAXLVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 140, SIG_DALI_SET_POWERON_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 141, SIG_DALI_SET_SYSFAILURE_LVL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            // SIG_DALI_V4MULTICMD takes 162, the largest number in the common list, and closes the
            // 28 common objects. With a start of 50 it is object 78, the same index its MBS
            // partner gets when both passes start at the same value.
            mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 162, SIG_DALI_V4MULTICMD, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);

            // This test and the LED test below repeat the MBS pass's type tests, so the
            // type-specific objects land at the same positions in both lists.
            if (newECG.Type == Protocols.DALI.DaliTypeEcg.EMERGENCY)
            {
                // For the 18 emergency reads, the number before the signal constant reuses
                // common-signal constants from SIG_DALI_SYSFAILURE_LVL to SIG_DALI_ADD_GROUP as
                // values, and the third bool is true. The first six reads use TRIGGER_POLL, and
                // the remaining twelve use TRIGGER.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SYSFAILURE_LVL, SIG_DALI_EMG_FAIL_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_FADETIME, SIG_DALI_EMG_MODE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_FADERATE, SIG_DALI_EMG_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
                // On this and a few later reads, the last two arguments change from -1 and false
                // to a number and true. The values are 3 here and 4 on the next two. They are then
                // 0, 1 and 2 on the prolong-time, duration-result and operation-time objects, and
                // 1 on the rated-duration object. The remaining emergency reads keep -1 and false.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ARC_POWERLVL, SIG_DALI_EMG_BATTCHARGE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 3, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ARC_POWERONOFF, SIG_DALI_EMG_FUNCTEST_TIMING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 4, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_STEP_UPDOWN, SIG_DALI_EMG_DURTEST_TIMING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, 4, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_RECALL_MINLEVEL, SIG_DALI_EMG_FUNCTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_RECALL_MAXLEVEL, SIG_DALI_EMG_DURTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_GOTO_SCENE, SIG_DALI_EMG_TESTEXEC_TOUT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_STORE_CURRLEVEL_ASSCENE, SIG_DALI_EMG_PROLONGTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 0, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_CLEARREMOVE_SCENE, SIG_DALI_EMG_DURATIONTEST_RES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_FADETIME, SIG_DALI_EMG_OPERATIONTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 2, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_FADERATE, SIG_DALI_EMG_EMERGENCY_LEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_MINLVL, SIG_DALI_EMG_EMERGENCY_MINLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_MAXLVL, SIG_DALI_EMG_EMERGENCY_MAXLEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_POWERON_LVL, SIG_DALI_EMG_RATED_DURATION, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_SYSFAILURE_LVL, SIG_DALI_EMG_FEATURES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ADD_GROUP, SIG_DALI_EMG_EMERGENCY_TIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);

                // The 14 emergency commands pass false and DaliReadType.NONE with numbers 142 to
                // 155 in order. This is the same order as the 14 MBS commands from
                // SIG_DALI_EMG_REST to SIG_DALI_EMG_STORE_EMG_LEVEL, so position k in one block
                // pairs with position k in the other.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 142, SIG_DALI_EMG_REST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 143, SIG_DALI_EMG_INHIBIT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 144, SIG_DALI_EMG_RESET_INHIBIT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 145, SIG_DALI_EMG_START_FUNC_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 146, SIG_DALI_EMG_START_DURATION_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 147, SIG_DALI_EMG_STOP_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 148, SIG_DALI_EMG_RESET_FUNC_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 149, SIG_DALI_EMG_RESET_DURATION_TEST, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 150, SIG_DALI_EMG_RESET_LAMPTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 151, SIG_DALI_EMG_STORE_TEST_TOUT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 152, SIG_DALI_EMG_STORE_PROLONGTIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 153, SIG_DALI_EMG_STORE_FUNCTEST_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 154, SIG_DALI_EMG_STORE_FUNCDUR_INTERVAL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 155, SIG_DALI_EMG_STORE_EMG_LEVEL, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
            }

            if (newECG.Type == Protocols.DALI.DaliTypeEcg.LED)
            {
                // Of the 10 LED reads, only the fail status uses TRIGGER_POLL; the other nine use
                // TRIGGER. Their numbers are SIG_DALI_DEL_GROUP and SIG_DALI_V4MULTICMD used as
                // values, then the literals 32 to 34, SIG_DALI_BURNINTIME_PERIOD, and 36 to 39.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_DEL_GROUP, SIG_DALI_LED_FAIL_STATUS, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_V4MULTICMD, SIG_DALI_LED_GEARTYPE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 32, SIG_DALI_LED_DIMCURVE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 33, SIG_DALI_LED_ALLOWED_OPMODES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 34, SIG_DALI_LED_FEATURES, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                // SIG_DALI_BURNINTIME_PERIOD appears here only as the number argument, not as one
                // of the signals this method creates. The pairing signal for this object is
                // SIG_DALI_LED_REFRUNNING, and it matches the sixth MBS LED read.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_BURNINTIME_PERIOD, SIG_DALI_LED_REFRUNNING, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 36, SIG_DALI_LED_CURPROTECTOR, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 37, SIG_DALI_LED_OPMODE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 38, SIG_DALI_LED_FAST_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 39, SIG_DALI_LED_MINFAST_FADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.TRIGGER, -1, false);
                // The four LED commands take 156 to 159 with false and NONE. They match the MBS
                // order from SIG_DALI_LED_REF_SYSPOWER to SIG_DALI_LED_STORE_FASTFADETIME.
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 156, SIG_DALI_LED_REF_SYSPOWER, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 157, SIG_DALI_LED_ENABLE_DISABLE_CURRPROTECT, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(j++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 158, SIG_DALI_LED_SELECT_DIMCURVE, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);
                // As on the MBS side, the final object uses j without incrementing it. The method
                // returns right after this call, so j's final value is never read.
                mExternal.CreateDaliObject(j, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 159, SIG_DALI_LED_STORE_FASTFADETIME, Protocols.DALI.DaliSignalType.ECG, Protocols.DALI.DaliReadType.NONE, -1, false);

            }

        }
    }
}
