/*
 * Builds all signals for one DALI ECG on one port as two parallel runs: MBS objects in mInternal,
 * then DL objects in mExternal, both placed by one local index cursor. Each run starts at the end
 * of its own list when configID is -1, or at configID otherwise. Each run then opens with the
 * control gear failure entry and a fixed common block. Optional segments follow, chosen by the
 * ECG's Type, its AdditionalTypes flags and, for colour gear, its ColourType. Both runs test the
 * same conditions in the same order and create equal counts per segment, so the k-th MBS object
 * and the k-th DL object describe one signal.
 */
using System;
using System.Linq;
using QuameTix.Protocols.DALI;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        /// <summary>
        /// Create signals and DL Objects for an ECG (DALI)
        /// </summary>
        /// <param name="portIndex">index of the port</param>
        /// <param name="newECG">newly loaded ECG DALI</param>
        /// <param name="configID">proposed index for creating signals. If -1 is provided, will create new signal in the end of mbobject list</param>
        private void CreateSignalsWithParamsECG(int portIndex, DaliEcg newECG, int configID, int deviceToClone = -1)
        {
            // One cursor serves the whole method. It first walks the MBS object positions and is
            // later reset before the DL objects are created. Every creation call post-increments
            // it, so after any call it holds the position for the next entry.
            int index;
            // A configID of -1 appends after the existing MBS objects, and any other value is used
            // as given, with no range check here. The same test is repeated before the DL run.
            // With an explicit configID both runs begin at the same position. With -1 each run
            // begins at the current count of its own list, and the two start positions can differ.
            if (configID == -1)
            {
                index = mInternal.MbsObjects.Count;  // first signal index
            }
            else
            {
                index = configID;
            }

            // Remainder of the ECG index by SIG_DALI_ARC_POWERONOFF, passed only to the failure
            // signal. For a non-negative Index the result lies from 0 up to one less than that
            // constant, so an Index smaller than the constant comes through unchanged. The C#
            // remainder takes the sign of the dividend, so a negative Index would give a value of
            // zero or below.
            int register = newECG.Index % SIG_DALI_ARC_POWERONOFF;
            // This enabled state, looked up for this port and ECG with DaliSignalType.ERROR and
            // the deviceToClone value, is used for the failure signal only. The ECG signals
            // created afterwards do not receive this flag from here; each gets deviceToClone
            // directly in its own creation call.
            bool signalEnabled = GetEnabledProperty(portIndex, newECG.Index, -1, deviceToClone, 1, DaliSignalType.ERROR, -1);
            // Arguments are evaluated left to right, so both take the current index, as the
            // external block gives its failure signal. With index 10 the call gets 10 and 10, and
            // index is left at 11. The failure signal is therefore always one before the first ECG
            // signal created below.
            mInternal.CreateMBSObject(index, index++, GetSignalDescriptionFromIndex(1, mExternal.PortsList[portIndex].FailSignalMode) + " " + GetAllowedValues(1, mExternal.PortsList[portIndex].FailSignalMode),
                signalEnabled, SIG_DALI_ARC_POWERONOFF, 4, GetRegisterFromSpecIndex(portIndex, 1, newECG.Index, DaliSignalType.ERROR, -1, 0, DaliTypeEcg.UNKNOWN), register, 0, true, true, false, deviceToClone, false, -1);

            // Common block: 28 ECG signals created for every gear type, starting one index after
            // the failure signal. The second argument is the signal id: this call uses the literal
            // 4, the next five use 5 to 9, and then SIG_ constants take over. In every segment of
            // this method the seventh argument splits the entries. 0 marks entries whose DL twin
            // is read with TRIGGER or TRIGGER_POLL, while 1 and 2 mark entries whose DL twin has
            // DaliReadType.NONE.
            CreateDALIMBSObject(newECG.Index, 4, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            // Signals 5 to 9 pass 0. In the DL run the rows for 5 and 6 are read with TRIGGER_POLL
            // and the rows for 7, 8 and 9 with TRIGGER.
            CreateDALIMBSObject(newECG.Index, 5, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, 6, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, 7, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, 8, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, 9, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            // From here the signal id is a named SIG_ constant rather than a literal. The same
            // constants are reused later as plain numbers in the DL rows, so changing one of their
            // values moves both a signal id and every DL row that borrows it.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_MAX_LVL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_POWERON_LVL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SYSFAILURE_LVL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_FADETIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_FADERATE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
            // ARC_POWERLVL opens the commands of the common block. From here to the end of the
            // block every entry passes 1 or 2, and each DL twin is created with DaliReadType.NONE
            // and a third flag of false.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ARC_POWERLVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ARC_POWERONOFF, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_STEP_UPDOWN, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            // RECALL_MINLEVEL and RECALL_MAXLEVEL are the only common entries that pass 1; every
            // other entry in this command range passes 2.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_RECALL_MINLEVEL, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_RECALL_MAXLEVEL, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_GOTO_SCENE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_STORE_CURRLEVEL_ASSCENE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_CLEARREMOVE_SCENE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_ADD_GROUP, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_DEL_GROUP, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_FADETIME, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_FADERATE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_MINLVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_MAXLVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_POWERON_LVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            CreateDALIMBSObject(newECG.Index, SIG_DALI_SET_SYSFAILURE_LVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            // Last common entry. Worked count: with configID -1 and 100 existing MBS objects, the
            // failure signal sits at 100, the common block fills 101 to 128, and index is 129 when
            // the optional segments start. The DL run mirrors this with 29 rows before its own
            // optional segments.
            CreateDALIMBSObject(newECG.Index, SIG_DALI_V4MULTICMD, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);

            // Emergency
            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                // Emergency entries depend only on Type; unlike the LED and colour tests, this one
                // does not consult AdditionalTypes. The segment adds 32 entries: 18 that pass 0,
                // then 9 that pass 1 starting at SIG_DALI_EMG_REST, then 5 that pass 2 starting at
                // SIG_DALI_EMG_STORE_TEST_TOUT.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FAIL_STATUS, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_MODE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STATUS, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_BATTCHARGE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FUNCTEST_TIMING, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURTEST_TIMING, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FUNCTEST_INTERVAL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURTEST_INTERVAL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_TESTEXEC_TOUT, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_PROLONGTIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_DURATIONTEST_RES, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_OPERATIONTIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_LEVEL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_MINLEVEL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_MAXLEVEL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RATED_DURATION, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_FEATURES, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_EMERGENCY_TIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                // First of the nine emergency entries that pass 1. The five entries after them
                // pass 2, and all fourteen have DL twins with DaliReadType.NONE.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_REST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_INHIBIT, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_INHIBIT, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_START_FUNC_TEST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_START_DURATION_TEST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STOP_TEST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_FUNC_TEST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_DURATION_TEST, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_RESET_LAMPTIME, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_TEST_TOUT, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_PROLONGTIME, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, 0, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_FUNCTEST_INTERVAL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_FUNCDUR_INTERVAL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
                // End of the emergency segment. A gear of Type EMERGENCY leaves index 32 higher
                // here than a gear without it.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_EMG_STORE_EMG_LEVEL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            }

            // LED
            if (newECG.Type == DaliTypeEcg.LED || newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED)])
            {
                // This segment runs when Type is LED, or when AdditionalTypes holds the LED key
                // with a true value. Because && binds tighter than ||, the map is only consulted
                // when Type is not LED. ContainsKey runs before the lookup, so an absent key
                // simply skips the segment. Thirteen entries follow: ten that pass 0, one that
                // passes 1 and two that pass 2.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FAIL_STATUS, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_GEARTYPE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_DIMCURVE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_ALLOWED_OPMODES, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FEATURES, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_REFRUNNING, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_CURPROTECTOR, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_OPMODE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_FAST_FADETIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_MINFAST_FADETIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, deviceToClone, -1, -1, false, 0);
                // SIG_DALI_LED_REF_SYSPOWER is the only LED entry that passes 1. Its DL twin takes
                // the literal 156, and the two entries after it take 157 and 159.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_REF_SYSPOWER, portIndex, index++, -1, DaliSignalType.ECG, 1, false, false, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_ENABLE_DISABLE_CURRPROTECT, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
                // Last LED entry. The LED test is repeated word for word before the LED DL rows,
                // and the two tests must stay identical for the runs to line up.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_LED_STORE_FASTFADETIME, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, deviceToClone, -1, -1, false, 0);
            }

            // Colour
            if (newECG.Type == DaliTypeEcg.COLOUR || newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR)])
            {
                // Colour entries pass an extra DaliTypeEcg.COLOUR argument before deviceToClone;
                // the energy and diagnostic segments do the same with their own type. The segment
                // size depends on ColourType: 8 entries for any value other than RGBW or
                // TUNEABLE_WHITE, 14 for RGBW and 13 for TUNEABLE_WHITE.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_STORE_AS_SCENE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_CLEAR_FROM_SCENE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_ARC_LEVEL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                // The RGBW and TUNEABLE_WHITE tests are interleaved with the shared entries rather
                // than grouped, and the DL colour segment repeats the same tests at the same
                // points. Moving one test here without moving its counterpart there shifts every
                // later pair.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_ARC_WHITE_LEVEL_RGBW, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                // TUNEABLE_WHITE adds this command entry and, further down, two range entries and
                // two setter entries, five in total. RGBW adds six white entries spread across the
                // segment.
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_TC_STEP_WARMER_COOLER, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                // The part of the colour segment that passes 0 holds one actual level, one
                // power-on and one system-failure entry. Each of these is followed by its white
                // variant for RGBW.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_ACTUAL_COL_LVL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_ACTUAL_COL_WHITE_LVL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_POWER_ON, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_POWER_ON_WHITE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SYS_FAIL, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SYS_FAIL_WHITE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // Tuneable white gear gets a minimum and then a maximum colour range entry
                    // after the system-failure entries. Two DL rows match them in the same order.
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_MIN_COL_RANGE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_MAX_COL_RANGE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }

                // The segment returns to entries that pass 2: set power-on and set system-failure,
                // each followed by its white variant for RGBW. The tuneable-white minimum and
                // maximum setters come last.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_POWER_ON, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_POWER_ON_WHITE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_SYS_FAIL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_SYS_FAIL_WHITE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_MIN_COL_LVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                    CreateDALIMBSObject(newECG.Index, SIG_DALI_COLOUR_SET_MAX_COL_LVL, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.COLOUR, deviceToClone, -1, -1, false, 0);
                }
            }

            // ENERGY_REPORT
            if (newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT)])
            {
                // Energy entries ignore Type and depend only on the AdditionalTypes flag, passing
                // DaliTypeEcg.ENERGY_REPORT as the extra argument; all six pass 0. This test, and
                // the diagnostic test after it, always dereference AdditionalTypes. A null map
                // therefore throws a NullReferenceException here, even when Type alone decided the
                // LED and colour tests.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_ACTIVE_ENERGY, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_ACTIVE_POWER, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_APPARENT_ENERGY, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_APPARENT_POWER, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_ACTIVE_ENERGY_LOADSIDE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
                // Last energy entry. Six are added whenever the flag is set, whatever the Type.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_ENERGY_ACTIVE_POWER_LOADSIDE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone, -1, -1, false, 0);
            }

            // DIAGNOSTIC
            if (newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC)])
            {
                // Diagnostic entries also depend only on the AdditionalTypes flag. Of the 15, only
                // the two SET entries pass 2 and the other 13 pass 0. Each resettable reader is
                // followed by its setter, and this order must match the diagnostic DL rows one for
                // one.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_CTRL_GEAR_OP_TIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_CTRL_GEAR_START_COUNTER, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_CTRL_GEAR_TEMP, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_CTRL_GEAR_FAILURE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_START_COUNTER_RESETTABLE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_START_COUNTER, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_ON_TIME_RESETTABLE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_SET_ON_TIME_RESETTABLE, portIndex, index++, -1, DaliSignalType.ECG, 2, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_ON_TIME, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LIGHT_TEMP, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_LAMP_FAILURE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_INT_CTRL_FEAR_REF_TEMP, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
                // Last MBS entry. Worked total: a gear of Type COLOUR with ColourType RGBW and
                // both the energy and diagnostic flags set gets 29 + 14 + 6 + 15 = 64 entries.
                // From a start of 100, index ends at 164 before it is reset for the DL run.
                CreateDALIMBSObject(newECG.Index, SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS, portIndex, index++, -1, DaliSignalType.ECG, 0, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone, -1, -1, false, 0);
            }

            // create DL Objects
            if (configID == -1)
            {
                // At this point index still points one past the last MBS entry, so it must be
                // reset before any DL row is created. With -1 the DL run starts at
                // DlObjects.Count, which need not equal the MBS start.
                index = mExternal.DlObjects.Count;  // first signal index
            }
            else
            {
                // With an explicit configID both runs begin at the same number. Each segment
                // creates as many DL rows as MBS entries, so the k-th DL object then shares its
                // index with the k-th MBS object.
                index = configID;
            }

            // Control gear failure
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, true, true, true, 0, 1, DaliSignalType.ERROR, DaliReadType.TRIGGER_POLL, -1, false);

            // DALI specific commands
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 1, 4, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            // Argument layout of each DL row, as these calls use it. The first flag is true only
            // on the failure row, and the second is true on every row. The third is true on rows
            // read with TRIGGER or TRIGGER_POLL, and also on the row for signal 4, which uses
            // NONE. Then come a number slot, the signal id matching the MBS entry at the same
            // position, the signal type and the read type.
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 2, 5, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 3, 6, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
            // From signal 7 the readable rows of the common block switch from TRIGGER_POLL to
            // TRIGGER. The number slot keeps rising by one per row, 4 to 9 here.
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 4, 7, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 5, 8, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 6, 9, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 7, SIG_DALI_MAX_LVL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 8, SIG_DALI_POWERON_LVL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 9, SIG_DALI_SYSFAILURE_LVL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            // Past 9 the number slot continues with SIG_DALI_MAX_LVL and SIG_DALI_POWERON_LVL, the
            // same constants used above as signal ids. Here they serve only as numbers; the signal
            // id is the next argument.
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_MAX_LVL, SIG_DALI_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_POWERON_LVL, SIG_DALI_FADERATE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
            // Command rows have a third flag of false, DaliReadType.NONE, and a literal from 128
            // to 141 or 160 to 162 in the number slot. Rows follow the MBS order, not the literal
            // order, so ADD_GROUP and DEL_GROUP, with 160 and 161, sit between the rows with 135
            // and 136.
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 128, SIG_DALI_ARC_POWERLVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 129, SIG_DALI_ARC_POWERONOFF, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 130, SIG_DALI_STEP_UPDOWN, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 131, SIG_DALI_RECALL_MINLEVEL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 132, SIG_DALI_RECALL_MAXLEVEL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 133, SIG_DALI_GOTO_SCENE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 134, SIG_DALI_STORE_CURRLEVEL_ASSCENE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 135, SIG_DALI_CLEARREMOVE_SCENE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 160, SIG_DALI_ADD_GROUP, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 161, SIG_DALI_DEL_GROUP, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 136, SIG_DALI_SET_FADETIME, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 137, SIG_DALI_SET_FADERATE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 138, SIG_DALI_SET_MINLVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 139, SIG_DALI_SET_MAXLVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 140, SIG_DALI_SET_POWERON_LVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 141, SIG_DALI_SET_SYSFAILURE_LVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            // The V4MULTICMD row takes 162 and closes the common DL block: 29 rows including the
            // failure row, matching the 29 MBS entries.
            mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 162, SIG_DALI_V4MULTICMD, DaliSignalType.ECG, DaliReadType.NONE, -1, false);

            // EMG Semgent
            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                // Emergency rows reuse SIG_ constants from the common block in the number slot,
                // starting at SIG_DALI_SYSFAILURE_LVL. As in the MBS run, this segment depends
                // only on Type. It yields 18 readable rows followed by 14 command rows.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SYSFAILURE_LVL, SIG_DALI_EMG_FAIL_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_FADETIME, SIG_DALI_EMG_MODE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_FADERATE, SIG_DALI_EMG_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                // The last two arguments are normally -1 and false. Seven rows pass a non-negative
                // number with true instead: battery charge, function-test timing, duration-test
                // timing, prolong time, duration-test result, operation time and rated duration.
                // In this method a non-negative number there never appears without true.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ARC_POWERLVL, SIG_DALI_EMG_BATTCHARGE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 3, true);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ARC_POWERONOFF, SIG_DALI_EMG_FUNCTEST_TIMING, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_STEP_UPDOWN, SIG_DALI_EMG_DURTEST_TIMING, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);
                // The readable emergency rows switch from TRIGGER_POLL to TRIGGER here; only the
                // first six are polled.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_RECALL_MINLEVEL, SIG_DALI_EMG_FUNCTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_RECALL_MAXLEVEL, SIG_DALI_EMG_DURTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_GOTO_SCENE, SIG_DALI_EMG_TESTEXEC_TOUT, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_STORE_CURRLEVEL_ASSCENE, SIG_DALI_EMG_PROLONGTIME, DaliSignalType.ECG, DaliReadType.TRIGGER, 0, true);
                // The register sent for SIG_DALI_EMG_DURATIONTEST_RES request
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_CLEARREMOVE_SCENE, SIG_DALI_EMG_DURATIONTEST_RES, DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);
                // The register sent for SIG_DALI_EMG_OPERATIONTIME request
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_FADETIME, SIG_DALI_EMG_OPERATIONTIME, DaliSignalType.ECG, DaliReadType.TRIGGER, 2, true);
                // The emergency level, minimum level and maximum level rows take SET_FADERATE,
                // SET_MINLVL and SET_MAXLVL in the number slot, and they keep the default -1 and
                // false.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_FADERATE, SIG_DALI_EMG_EMERGENCY_LEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_MINLVL, SIG_DALI_EMG_EMERGENCY_MINLEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_MAXLVL, SIG_DALI_EMG_EMERGENCY_MAXLEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                // Rated duration is the only row after the operation-time row that passes a
                // non-negative value with true. It passes 1, the same value as the duration-test
                // result row.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_POWERON_LVL, SIG_DALI_EMG_RATED_DURATION, DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_SET_SYSFAILURE_LVL, SIG_DALI_EMG_FEATURES, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_ADD_GROUP, SIG_DALI_EMG_EMERGENCY_TIME, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                // These signals can not be read since they doesn't have register for reply
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 142, SIG_DALI_EMG_REST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                // The literals 142 to 155 run consecutively over the 14 command rows, in the same
                // order as the MBS emergency entries that pass 1 or 2.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 143, SIG_DALI_EMG_INHIBIT, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 144, SIG_DALI_EMG_RESET_INHIBIT, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 145, SIG_DALI_EMG_START_FUNC_TEST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 146, SIG_DALI_EMG_START_DURATION_TEST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 147, SIG_DALI_EMG_STOP_TEST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 148, SIG_DALI_EMG_RESET_FUNC_TEST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 149, SIG_DALI_EMG_RESET_DURATION_TEST, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 150, SIG_DALI_EMG_RESET_LAMPTIME, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 151, SIG_DALI_EMG_STORE_TEST_TOUT, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 152, SIG_DALI_EMG_STORE_PROLONGTIME, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 153, SIG_DALI_EMG_STORE_FUNCTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 154, SIG_DALI_EMG_STORE_FUNCDUR_INTERVAL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                // Last emergency row. An emergency gear adds 32 DL rows, the same count as its MBS
                // entries.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 155, SIG_DALI_EMG_STORE_EMG_LEVEL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            }

            // LED segment
            if (newECG.Type == DaliTypeEcg.LED || newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED)])
            {
                // LED rows use the same condition as the LED MBS entries. The first row reuses
                // SIG_DALI_DEL_GROUP in the number slot and the second reuses SIG_DALI_V4MULTICMD.
                // Only the first row is polled.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_DEL_GROUP, SIG_DALI_LED_FAIL_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_V4MULTICMD, SIG_DALI_LED_GEARTYPE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                // Literal numbers resume here, 32 to 39, with SIG_DALI_BURNINTIME_PERIOD in the
                // row between 34 and 36. That constant names no MBS entry in this method and
                // appears only in the number slot.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 32, SIG_DALI_LED_DIMCURVE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 33, SIG_DALI_LED_ALLOWED_OPMODES, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 34, SIG_DALI_LED_FEATURES, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_BURNINTIME_PERIOD, SIG_DALI_LED_REFRUNNING, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 36, SIG_DALI_LED_CURPROTECTOR, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 37, SIG_DALI_LED_OPMODE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 38, SIG_DALI_LED_FAST_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 39, SIG_DALI_LED_MINFAST_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                // LED command rows take 156, 157 and 159 with read type NONE. They pair with the
                // one LED MBS entry that passes 1 and the two that pass 2.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 156, SIG_DALI_LED_REF_SYSPOWER, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 157, SIG_DALI_LED_ENABLE_DISABLE_CURRPROTECT, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 159, SIG_DALI_LED_STORE_FASTFADETIME, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
            }

            // Colour segment
            if (newECG.Type == DaliTypeEcg.COLOUR || newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR)])
            {
                // Colour rows open with three command literals, 166 to 168. The RGBW and
                // TUNEABLE_WHITE rows are inserted at the same points as in the MBS colour
                // segment. An RGBW gear therefore gets 14 rows, a tuneable-white gear 13, and any
                // other colour type 8.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 166, SIG_DALI_COLOUR_STORE_AS_SCENE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 167, SIG_DALI_COLOUR_CLEAR_FROM_SCENE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 168, SIG_DALI_COLOUR_ARC_LEVEL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 169, SIG_DALI_COLOUR_ARC_WHITE_LEVEL_RGBW, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                }
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 163, SIG_DALI_COLOUR_TC_STEP_WARMER_COOLER, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                }
                // Readable colour rows borrow emergency SIG_ constants for the number slot. Only
                // the actual level row and its RGBW white variant are polled; the rest use
                // TRIGGER.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_STATUS, SIG_DALI_COLOUR_ACTUAL_COL_LVL, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_BATTCHARGE, SIG_DALI_COLOUR_ACTUAL_COL_WHITE_LVL, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                }
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_FUNCTEST_TIMING, SIG_DALI_COLOUR_POWER_ON, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_DURTEST_TIMING, SIG_DALI_COLOUR_POWER_ON_WHITE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                }
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_FUNCTEST_INTERVAL, SIG_DALI_COLOUR_SYS_FAIL, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_DURTEST_INTERVAL, SIG_DALI_COLOUR_SYS_FAIL_WHITE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                }
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // The tuneable-white range rows take SIG_DALI_EMG_MODE and then
                    // SIG_DALI_EMG_FAIL_STATUS in the number slot, for the minimum and then the
                    // maximum.
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_MODE, SIG_DALI_COLOUR_MIN_COL_RANGE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_FAIL_STATUS, SIG_DALI_COLOUR_MAX_COL_RANGE, DaliSignalType.ECG, DaliReadType.TRIGGER, -1, false);
                }
                // Setter rows use 170 to 173 out of numeric order: power-on 170, its white variant
                // 172, system failure 171, its white variant 173. The row order follows the MBS
                // entries.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 170, SIG_DALI_COLOUR_SET_POWER_ON, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 172, SIG_DALI_COLOUR_SET_POWER_ON_WHITE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                }
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 171, SIG_DALI_COLOUR_SET_SYS_FAIL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                if (newECG.ColourType == DaliTypeColor.RGBW)
                {
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 173, SIG_DALI_COLOUR_SET_SYS_FAIL_WHITE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                }
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // The tuneable-white minimum setter takes 165 and the maximum takes 164, again
                    // in MBS order rather than numeric order.
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 165, SIG_DALI_COLOUR_SET_MIN_COL_LVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                    mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 164, SIG_DALI_COLOUR_SET_MAX_COL_LVL, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                }
            }

            // ENERGÉ_REPORT segment
            if (newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT)])
            {
                // Energy rows depend only on the AdditionalTypes flag, like their MBS twins, and
                // all six are polled. Their number slots reuse the emergency SIG_ constants from
                // the duration-test result through the rated duration.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_DURATIONTEST_RES, SIG_DALI_ENERGY_ACTIVE_ENERGY, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_OPERATIONTIME, SIG_DALI_ENERGY_ACTIVE_POWER, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_EMERGENCY_LEVEL, SIG_DALI_ENERGY_APPARENT_ENERGY, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_EMERGENCY_MINLEVEL, SIG_DALI_ENERGY_APPARENT_POWER, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_EMERGENCY_MAXLEVEL, SIG_DALI_ENERGY_ACTIVE_ENERGY_LOADSIDE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_RATED_DURATION, SIG_DALI_ENERGY_ACTIVE_POWER_LOADSIDE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
            }

            // DIAGNOSTIC segment
            if (newECG.AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC)) && newECG.AdditionalTypes[JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC)])
            {
                // Diagnostic rows consist of 13 polled readers that reuse emergency SIG_ constants
                // in the number slot and two setters with the literals 178 and 179. Each setter
                // sits right after the resettable reader it follows in the MBS segment.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_FEATURES, SIG_DALI_DIAG_CTRL_GEAR_OP_TIME, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_EMERGENCY_TIME, SIG_DALI_DIAG_CTRL_GEAR_START_COUNTER, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_REST, SIG_DALI_DIAG_CTRL_GEAR_TEMP, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_INHIBIT, SIG_DALI_DIAG_CTRL_GEAR_FAILURE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_RESET_INHIBIT, SIG_DALI_DIAG_LIGHT_START_COUNTER_RESETTABLE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 178, SIG_DALI_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_START_FUNC_TEST, SIG_DALI_DIAG_LIGHT_START_COUNTER, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_START_DURATION_TEST, SIG_DALI_DIAG_LIGHT_ON_TIME_RESETTABLE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, 179, SIG_DALI_DIAG_LIGHT_SET_ON_TIME_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_STOP_TEST, SIG_DALI_DIAG_LIGHT_ON_TIME, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_RESET_FUNC_TEST, SIG_DALI_DIAG_LIGHT_TEMP, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_RESET_DURATION_TEST, SIG_DALI_DIAG_LAMP_FAILURE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_RESET_LAMPTIME, SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_STORE_TEST_TOUT, SIG_DALI_DIAG_INT_CTRL_FEAR_REF_TEMP, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
                // Final row. index is not read after it, and the method returns nothing, so its
                // only effect is through the creation calls on mInternal and mExternal.
                mExternal.CreateDaliObject(index++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_DALI_EMG_STORE_PROLONGTIME, SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, -1, false);
            }
        }
    }
}
