/*
 * Builds every signal for one DALI control gear on one port. The first pass creates the
 * building-automation objects through CreateDALIBacNetObject, and the second creates the matching
 * bus rows through mExternal.CreateDaliObject. Both passes create a fixed common set, then add
 * emergency, LED, colour, energy and diagnostic sets depending on Type, AdditionalTypes and
 * ColourType. In each block, the nth object on one side and the nth row on the other carry the
 * same signal constant, as sub-id and as second numeric argument. An entry added or removed on one
 * side therefore needs its counterpart on the other to keep the blocks in step.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QuameTix.Forms;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.DALI;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {

        /// <summary>
        /// Creates the building-automation objects and the matching DALI bus objects for one
        /// control gear on one port. Each call takes the next id from lCreateObj, so the order of
        /// the calls fixes every object id. Inserting, removing or reordering a call shifts the ids
        /// of all the calls after it in the same pass.
        /// </summary>
        private void CreateSignalsWithParamsECG(int portIndex, DaliEcg newECG, int configID = -1, int deviceToClone = -1)
        {
            // Running id for the building-automation side. It is reset at the start of the
            // bus-side pass, so the two sides are numbered independently.
            int lCreateObj = 0;
            // With configID at -1, numbering continues after the objects already in
            // mInternal.BacObjects. For example, 40 existing objects give this gear ids 40, 41, 42
            // and so on. Any other configID starts the numbering at that value, so both passes
            // start at the same id.
            if (configID == -1) lCreateObj = mInternal.BacObjects.Count;
            else lCreateObj = configID;

            // BINARY INPUTS
            var lCurrentSignalType = DaliSignalType.ERROR;


            // The first object is the only one created with DaliSignalType.ERROR. Every later
            // object of this gear uses DaliSignalType.ECG.
            CreateDALIBacNetObject(newECG.Index, -1, 0, portIndex, lCreateObj++, lCurrentSignalType, BacnetType.BI, true, -1, 0, true, false, deviceToClone);

            // BINARY VALUES
            lCurrentSignalType = DaliSignalType.ECG;

            // lCurrentSignalType is set to ECG once above and is not changed again in this method,
            // so all the remaining calls share it.
            CreateDALIBacNetObject(newECG.Index, -1, 1, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.BV, true, -1, 1, false, false, deviceToClone);

            // ANALOGUE INPUTS                     
            CreateDALIBacNetObject(newECG.Index, -1, 2, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // The ten analogue inputs (sub-ids 2 to 9, then fade time and fade rate) correspond,
            // in the same order, to the first bus-side rows that use the same number twice.
            CreateDALIBacNetObject(newECG.Index, -1, 3, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // Sub-ids 2 and 4 pass the step up/down broadcast constant in the ninth position,
            // while sub-ids 3 and 5 to 9 pass the goto-scene broadcast constant. Changing that
            // argument does not move the object, because its id still comes only from lCreateObj.
            CreateDALIBacNetObject(newECG.Index, -1, 4, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // Each call consumes exactly one id. Call the first id of the pass "start". With a
            // start of 40, the error input takes 40, the binary value 41 and this sub-id 5 object
            // 45. Sub-ids 0 to 9 therefore sit at start plus their own value.
            CreateDALIBacNetObject(newECG.Index, -1, 5, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 6, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // With a start of 40, sub-id 7 gets id 47. The bus row that passes 7 twice is the
            // eighth bus row, so it also gets 47 when DlObjects held 40 entries as well.
            CreateDALIBacNetObject(newECG.Index, -1, 7, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 8, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // Sub-id 9 is the last plain numeric sub-id. With a start of 40 it lands on id 49, and
            // the fade-time and fade-rate entries that follow take 50 and 51.
            CreateDALIBacNetObject(newECG.Index, -1, 9, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);

            // Fade time and fade rate are passed as sub-ids in sequence after 9, so they follow
            // the numeric ids 2 to 9 directly.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_FADETIME, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // Fade rate is the twelfth common object, at start plus 11. The bus row that passes
            // SIG_BAC_DALI_FADERATE twice is also the twelfth, so with equal starting counts both
            // receive the same id.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_FADERATE, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);

            // ANALOGUE VALUES
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ARC_POWERLVL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // For the binary objects the value after -1 (here 2, then 3, 4, 5) increases by one
            // per object. The analogue objects pass 255 in that position instead.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ARC_POWERONOFF, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.BO, true, -1, 2, false, false, deviceToClone);
            // The binary outputs pass -1 in the ninth position, whereas every analogue object of
            // the common block passes one of the two broadcast constants there.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_STEP_UPDOWN, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.BO, true, -1, 3, false, false, deviceToClone);
            // Recall minimum level is the sixteenth common object, at start plus 15. Its bus
            // counterpart is the row whose second argument is SIG_BAC_DALI_RECALL_MINLEVEL, which
            // sits at the same offset.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_RECALL_MINLEVEL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.BO, true, -1, 4, false, false, deviceToClone);
            // Recall maximum level passes 5 in the tenth position, the last value of the common
            // binary sequence. The emergency binary outputs resume that sequence at 6.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_RECALL_MAXLEVEL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.BO, true, -1, 5, false, false, deviceToClone);
            // From goto scene through set fade rate, the analogue outputs pass the step up/down
            // broadcast constant in the ninth position. Set minimum level, set maximum level, the
            // literal 24 entry and system-failure level switch to the goto-scene broadcast
            // constant, as arc power level does.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_GOTO_SCENE, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_CLEARREMOVE_SCENE, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // Add to group and remove from group sit at start plus 20 and 21. Their bus rows take
            // SIG_BAC_DIAG_LIGHT_ON_TIME and SIG_BAC_DIAG_LIGHT_TEMP as first argument, the only
            // diagnostic constants among the common bus rows.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ADDTOGROUP, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_REMOVEFROMGROUP, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // The literals 20 and 24 sit where named constants are used on the neighbouring lines.
            // The same literals reappear as bus-side arguments further down, so any change must
            // keep both sides matching.
            CreateDALIBacNetObject(newECG.Index, -1, 20, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            // Set fade rate is at start plus 23. With a start of 40 that is id 63, and the bus row
            // with SIG_BAC_DALI_SET_FADERATE as second argument also gets 63 when the bus count
            // was 40.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_FADERATE, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_MINLVL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_MAXLVL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // The literal 24 entry sits at start plus 26, between set maximum level and
            // system-failure level.
            CreateDALIBacNetObject(newECG.Index, -1, 24, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            // System-failure level is the 28th and last object created for every gear. A gear with
            // no extra types therefore uses 28 ids on this side (40 to 67 for a start of 40), and
            // the first optional block begins at start plus 28.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_SYSFAILURE_LVL, portIndex, lCreateObj++,
                lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);

            //EMG

            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                // Emergency objects are created only when Type itself is EMERGENCY. Unlike the
                // LED, colour, energy and diagnostic blocks, this block does not consult
                // AdditionalTypes.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FAIL_STATUS, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // An emergency gear adds 32 objects here: 18 analogue inputs, nine binary outputs
                // and five analogue outputs. They occupy start plus 28 to start plus 59. All of
                // them pass false in the first boolean position, where the common objects pass
                // true.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_MODE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // Fail status, mode and status pass the step up/down broadcast constant in the
                // ninth position. Battery charge and the three emergency level inputs pass the
                // goto-scene broadcast constant instead.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STATUS, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_BATTCHARGE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
                // The literal 71 is passed here and on several other emergency rows in the
                // position where named constants appear elsewhere.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FUNCTEST_TIMING, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 71, 255, false, false, deviceToClone);
                // Sub-id 32 is the sixth emergency object. With 28 common objects and five
                // emergency objects before it, it lands at start plus 33.
                CreateDALIBacNetObject(newECG.Index, -1, 32, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 71, 255, false, false, deviceToClone);
                // Functional-test interval, duration-test interval and test-execution timeout pass
                // LED-block constants in the ninth position. The same constants are LED sub-ids
                // further down, so renumbering those LED constants also changes these emergency
                // arguments.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                // Duration-test interval passes SIG_BAC_DALI_LED_REF_SYSPOWER, while the entries
                // on either side of it pass SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_DURTEST_INTERVAL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_REF_SYSPOWER, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_TESTEXEC_TOUT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                // Prolong time, duration-test result and rated duration pass
                // SIG_BAC_DALI_LED_STORE_FASTFADETIME in the ninth position. The analogue output
                // that stores the prolong time passes the same constant.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_PROLONGTIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_DURATIONTEST_RES, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                // Operation time is the twelfth emergency input, at start plus 39.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_OPERATIONTIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 71, 255, false, false, deviceToClone);
                // The emergency level, minimum level and maximum level inputs are at start plus
                // 40, 41 and 42. With a start of 40 they get ids 80, 81 and 82.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_LEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RATED_DURATION, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FEATURES, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // Emergency time is the eighteenth and last emergency input, at start plus 45, so
                // the binary outputs begin at start plus 46.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_TIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 71, 255, false, false, deviceToClone);

                // The binary outputs continue the increasing sequence from 6 upward. From 10 on,
                // named constants stand in that position, so renumbering those constants changes
                // these values.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_REST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, 6, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_INHIBIT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, 7, false, false, deviceToClone);
                // Reset inhibit is the third emergency binary output, at start plus 48. With a
                // start of 40 it gets id 88.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_INHIBIT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, 8, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_START_FUNC_TEST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, 9, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_START_DURATION_TEST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_FADETIME, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STOP_TEST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_FADERATE, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_FUNC_TEST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_ARC_POWERLVL, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_DURATION_TEST, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_ARC_POWERONOFF, false, false, deviceToClone);
                // Reset lamp time is the ninth and last emergency binary output, at start plus 54.
                // The binary LED objects continue the tenth-position sequence from the
                // recall-minimum-level constant.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_LAMPTIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_STEP_UPDOWN, false, false, deviceToClone);

                // The five emergency analogue outputs occupy start plus 55 to 59 and pass 255 in
                // the tenth position. In the ninth position, each passes the same constant as the
                // input it stores: the timeout and functional-interval stores use the
                // current-protection constant, the duration-interval store uses the system-power
                // constant, the prolong store uses the fast-fade constant, and the level store
                // uses goto scene.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_TEST_TOUT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                // This is the only call in the method with the three extra trailing arguments -1,
                // -1, 0.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_PROLONGTIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone, -1, -1, 0);
                // These calls end with the deviceToClone argument.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, false, SIG_BAC_DALI_LED_REF_SYSPOWER, 255, false, false, deviceToClone);
                // Storing the emergency level is the last emergency object, at start plus 59. A
                // gear that is both emergency and LED therefore starts its LED objects at start
                // plus 60, which is id 100 for a start of 40.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_EMG_LEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, false, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false, deviceToClone);
            }

            //LED CONFIG
            if (newECG.Type == DaliTypeEcg.LED || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.LED.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.LED.GetEcgTypeXblValue()])
            {

                // The block condition groups as "Type equals LED", or else "the LED key is present
                // in AdditionalTypes with value true", because && binds tighter than ||. A key
                // mapped to false is treated like a missing key. The block adds 13 objects, ten
                // inputs followed by three outputs, all passing false in the first boolean
                // position.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FAIL_STATUS, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // Gear type is the second LED object, at start plus 29 for a non-emergency gear or
                // start plus 61 for an emergency gear.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_GEARTYPE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // Dim curve, reference running and current protector are binary inputs. They pass
                // -1 in the ninth position and a named constant in the tenth, as the binary
                // outputs do, while the LED analogue inputs pass the step up/down broadcast
                // constant and 255.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_DIMCURVE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BI, false, -1, SIG_BAC_DALI_RECALL_MINLEVEL, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_ALLOWED_OPMODES, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FEATURES, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_REFRUNNING, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BI, false, -1, SIG_BAC_DALI_RECALL_MAXLEVEL, false, false, deviceToClone);
                // The current protector is a binary input at LED offset 6. The three LED binary
                // inputs, at offsets 2, 5 and 6, are interleaved with the analogue inputs rather
                // than grouped together.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_CURPROTECTOR, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BI, false, -1, SIG_BAC_DALI_GOTO_SCENE, false, false, deviceToClone);
                // For a non-emergency gear with a start of 40, the LED block runs from 68 to 80,
                // and operating mode lands on 75.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_OPMODE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FAST_FADETIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_MINFAST_FADETIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, deviceToClone);
                // Reference system power and the current-protection switch are binary outputs, the
                // eleventh and twelfth LED objects. Their bus rows are the first two LED rows with
                // read type NONE.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_REF_SYSPOWER, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, false, false, deviceToClone);
                // Enable/disable current protection is the twelfth LED object, directly before the
                // analogue output that stores the fast fade time.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.BO, false, -1, SIG_BAC_DALI_GOTO_SCENE, false, false, deviceToClone);
                // The last LED object passes -1 where the other analogue outputs in this block
                // pass a named constant.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_STORE_FASTFADETIME, portIndex,
                    lCreateObj++, lCurrentSignalType, BacnetType.AO, false, -1, 255, false, false, deviceToClone);
            }

            //COLOUR CONFIG
            if (newECG.Type == DaliTypeEcg.COLOUR || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.COLOUR.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.COLOUR.GetEcgTypeXblValue()])
            {

                // The colour block adds 8 objects for a plain colour gear, 14 for RGBW and 13 for
                // tuneable white. Unlike the common, emergency and LED calls, every colour call
                // passes DaliTypeEcg.COLOUR directly before deviceToClone and true in the first
                // boolean position.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_STORE_AS_SCENE, portIndex, lCreateObj++, lCurrentSignalType,
                    BacnetType.AO, true, -1, 255,
                    false, false, DaliTypeEcg.COLOUR, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_CLEAR_FROM_SCENE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);
                // Arc level is the third colour object for every colour type. The type-specific
                // objects are interleaved after it, so the offset of every later colour object
                // depends on ColourType.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_ARC_LEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, true, -1, 255, false, false,
                    DaliTypeEcg.COLOUR, deviceToClone);

                // RGBW and TC gear each add their own extra objects to the colour block. The id
                // count of this block therefore depends on ColourType. For example, RGBW adds 6
                // objects, TC adds 5 (one step object plus two ranges and two set-ranges), and any
                // other colour type adds none.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_ARC_WHITE_RGBW, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.AO, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // ColourType holds a single value, so the RGBW and tuneable-white branches never
                // both run for one gear. This step object is the only binary output in the method
                // that passes 255 in the tenth position.
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.BO, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // Actual colour level lands at colour offset 4 for RGBW and tuneable white, each
                // of which has inserted one object after arc level, and at offset 3 for other
                // colour types.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, -1, 255,
                    false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // For an RGBW gear, the white actual level takes colour offset 5, directly after
                // the main actual level.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.AI, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // Power-on is at colour offset 6 for RGBW, 5 for tuneable white and 4 for other
                // colour types.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_POWER_ON, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, -1, 255,
                    false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // Each RGBW white-channel object directly follows its main-channel counterpart.
                // The bus side keeps the same pairs in the same order, so each white object and
                // its bus row share an offset.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.AI, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                    // This call is not inside the RGBW condition above it, so it runs for every
                    // colour gear.
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SYSTEM_FAIL, portIndex, lCreateObj++,
                        lCurrentSignalType, BacnetType.AI, true, -1, 255,
                        false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // The white system-failure input is the last RGBW input, at colour offset 9. The
                // analogue outputs follow it.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.AI, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // Both the minimum and maximum range objects exist only for TC gear.
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // The four range objects are the only colour objects that pass a constant,
                    // SIG_BAC_DALI_LED_FEATURES, in the ninth position. All other colour objects
                    // pass -1 there.
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_MIN_RANGE, portIndex, lCreateObj++, lCurrentSignalType,
                        BacnetType.AI, true, SIG_BAC_DALI_LED_FEATURES, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_MAX_RANGE, portIndex, lCreateObj++, lCurrentSignalType,
                        BacnetType.AI, true, SIG_BAC_DALI_LED_FEATURES, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);
                }

                // Set power-on lands at colour offset 10 for RGBW, 9 for tuneable white (after the
                // two range inputs) and 6 for other colour types.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_POWER_ON, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, true,
                    -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW, portIndex,
                        lCreateObj++, lCurrentSignalType, BacnetType.AO, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_SYSTEM_FAIL, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, true, -1, 255,
                    false, false, DaliTypeEcg.COLOUR, deviceToClone);

                // The white set-system-failure output is the last RGBW object, at colour offset
                // 13, which gives 14 colour objects in all.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_SYSTEM_FAIL_WHITE_RGBW, portIndex, lCreateObj++, lCurrentSignalType,
                        BacnetType.AO, true, -1, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);

                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // The set-range outputs end the tuneable-white list at colour offsets 11 and
                    // 12, for 13 objects in all. With a start of 40 and no emergency or LED block,
                    // they get ids 79 and 80.
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_MIN_RANGE, portIndex, lCreateObj++, lCurrentSignalType,
                        BacnetType.AO, true, SIG_BAC_DALI_LED_FEATURES, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);
                    CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_COLOUR_SET_MAX_RANGE, portIndex, lCreateObj++, lCurrentSignalType,
                        BacnetType.AO, true, SIG_BAC_DALI_LED_FEATURES, 255, false, false, DaliTypeEcg.COLOUR, deviceToClone);
                }
            }
            //ENERGY CONFIG

            if (newECG.Type == DaliTypeEcg.ENERGY_REPORT || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.ENERGY_REPORT.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.ENERGY_REPORT.GetEcgTypeXblValue()])
            {

                // The energy block has no branches inside, so it always adds exactly six objects.
                // Each call passes DaliTypeEcg.ENERGY_REPORT directly before deviceToClone.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_ACTIVE, portIndex, lCreateObj++, lCurrentSignalType,
                    BacnetType.AI, true, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, 255,
                    false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_ACTIVE_POWER, portIndex, lCreateObj++, lCurrentSignalType,
                    BacnetType.AI, true, SIG_BAC_DALI_EMG_RESET_INHIBIT, 255, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);
                // From here on, the energy inputs pass false where the first two pass true.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_APPARENT, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 239, 255, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);
                // The apparent pair passes the literals 239 and 8 in the ninth position, where the
                // active pairs pass named constants.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_APPARENT_POWER, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, 8, 255, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);

                // The load-side pair repeats the ninth-position constants of the first pair: the
                // store-current-level constant for energy and the reset-inhibit constant for
                // power.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_ACTIVE_LOADSIDE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, 255, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_ENERGY_ACTIVE_POWER_LOADSIDE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_EMG_RESET_INHIBIT, 255, false, false, DaliTypeEcg.ENERGY_REPORT, deviceToClone);
            }

            //DIAG CONFIG

            if (newECG.Type == DaliTypeEcg.DIAGNOSTIC || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.DIAGNOSTIC.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.DIAGNOSTIC.GetEcgTypeXblValue()])
            {

                // Diagnostic objects pass DaliTypeEcg.DIAGNOSTIC directly before deviceToClone. In
                // the ninth position, time values pass SIG_BAC_DALI_GROUP_ARCPOWER_LVL, counters
                // and failures pass the step up/down broadcast constant, temperatures pass
                // SIG_BAC_DALI_LED_ALLOWED_OPMODES, and the two rated values pass -1. The block
                // adds 15 objects.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_CTRL_GEAR_OP_TIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, 255,
                    false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                // Start counter is the second diagnostic object. With a start of 40 and no other
                // optional block, it gets id 69.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_CTRL_GEAR_START_COUNTER, portIndex,
                    lCreateObj++, lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_CTRL_GEAR_TEMP, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_LED_ALLOWED_OPMODES, 255,
                    false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_CTRL_GEAR_FAILURE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);

                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_START_COUNTER_RESETTABLE, portIndex,
                    lCreateObj++, lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                // The two set-resettable entries are analogue outputs, each placed directly after
                // the resettable input of the same name. Every other diagnostic entry is an
                // analogue input.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE, portIndex,
                    lCreateObj++, lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_START_COUNTER, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);

                // The three on-time entries all pass SIG_BAC_DALI_GROUP_ARCPOWER_LVL in the ninth
                // position, the same as the control-gear operating time.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_ON_TIME_RESETTABLE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_SET_ON_TIME_RESETTABLE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AO, true, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_ON_TIME, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, 255,
                    false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);

                // In this block the temperature, lifetime and reference entries pass false in the
                // fourth flag position. The counters and on-time entries pass true.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LIGHT_TEMP, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ALLOWED_OPMODES, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                // Lamp failure sits among the later entries but passes true in the first boolean
                // position, as the counters do.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_LAMP_FAILURE, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, portIndex,
                    lCreateObj++, lCurrentSignalType, BacnetType.AI, false, -1, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                // Reference temperature is the fourteenth diagnostic object. The fifteenth
                // receives the current counter value unchanged, and because lCreateObj is
                // reassigned right after this block, the bus-side numbering is not affected.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_INT_CTRL_FEAR_REF_TEMP, portIndex, lCreateObj++,
                    lCurrentSignalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ALLOWED_OPMODES, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
                // This call passes lCreateObj without incrementing it.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS, portIndex, lCreateObj, lCurrentSignalType,
                    BacnetType.AI, false, -1, 255, false, false, DaliTypeEcg.DIAGNOSTIC, deviceToClone);
            }

            // The bus-side pass restarts numbering. With configID at -1 it continues after the
            // objects already in mExternal.DlObjects. Otherwise it starts at configID, the same
            // start used by the building-automation side.
            if (configID == -1) lCreateObj = mExternal.DlObjects.Count;
            else lCreateObj = configID;

            //ALL ECGs BACNET SIDE
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, true, true, true, 0, 0, DaliSignalType.ERROR, DaliReadType.TRIGGER_POLL);
            // The first row is the only one with true in the first flag position and an ERROR
            // signal type. The remaining common rows pass false there.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 1, 1, DaliSignalType.ECG, DaliReadType.NONE);
            // In these common rows the two numeric arguments are equal: 1 to 9, then fade time and
            // fade rate. The read type changes from TRIGGER_POLL for 2 and 3 to TRIGGER from 4
            // upward.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 2, 2, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
            // This row is the fourth bus row, at start plus 3, the same offset as
            // building-automation sub-id 3. With equal counts on both sides, the two share an id.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 3, 3, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 4, 4, DaliSignalType.ECG, DaliReadType.TRIGGER);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 5, 5, DaliSignalType.ECG, DaliReadType.TRIGGER);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 6, 6, DaliSignalType.ECG, DaliReadType.TRIGGER);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 7, 7, DaliSignalType.ECG, DaliReadType.TRIGGER);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 8, 8, DaliSignalType.ECG, DaliReadType.TRIGGER);
            // The row passing 9 twice sits at start plus 9. The fade-time and fade-rate rows
            // follow at start plus 10 and 11, the same offsets as their building-automation
            // objects.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 9, 9, DaliSignalType.ECG, DaliReadType.TRIGGER);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_FADETIME, SIG_BAC_DALI_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER);
            // The fade-rate row ends the twelve common rows whose two numeric arguments are equal.
            // Every later row passes different values in those two positions.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_FADERATE, SIG_BAC_DALI_FADERATE, DaliSignalType.ECG, DaliReadType.TRIGGER);

            // From here the two numeric arguments differ. The second one follows the
            // building-automation constants in the order used above, starting at arc power level.
            // These rows pass false in the third flag position and use read type NONE.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_LEVEL, SIG_BAC_DALI_ARC_POWERLVL, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_WHITE_RGBW, SIG_BAC_DALI_ARC_POWERONOFF, DaliSignalType.ECG, DaliReadType.NONE);
            // Step up/down is the fifteenth row, at start plus 14. Its first argument is the
            // tuneable-white step constant.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER, SIG_BAC_DALI_STEP_UPDOWN, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL, SIG_BAC_DALI_RECALL_MINLEVEL, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW, SIG_BAC_DALI_RECALL_MAXLEVEL, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON, SIG_BAC_DALI_GOTO_SCENE, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL, SIG_BAC_DALI_CLEARREMOVE_SCENE, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_ON_TIME, SIG_BAC_DALI_ADDTOGROUP, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_TEMP, SIG_BAC_DALI_REMOVEFROMGROUP, DaliSignalType.ECG, DaliReadType.NONE);
            // The literals 20 and 24 in the second position on this line and line 376 match the
            // literal sub-ids used on the building-automation side.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW, 20, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MIN_RANGE, SIG_BAC_DALI_SET_FADERATE, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MAX_RANGE, SIG_BAC_DALI_SET_MINLVL, DaliSignalType.ECG, DaliReadType.NONE);
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON, SIG_BAC_DALI_SET_MAXLVL, DaliSignalType.ECG, DaliReadType.NONE);
            // The literal 24 row is the 27th common row, at start plus 26, the same offset as its
            // building-automation object.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW, 24, DaliSignalType.ECG, DaliReadType.NONE);
            // Every row up to this point is created for each gear regardless of type.
            mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_SYSTEM_FAIL, SIG_BAC_DALI_SET_SYSFAILURE_LVL, DaliSignalType.ECG, DaliReadType.NONE);

            //EMG CONFIG

            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                // The second argument on each row matches, in order, the emergency constants
                // created on the building-automation side. The first argument reuses constants
                // from other signal groups.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_ARC_POWERLVL, SIG_BAC_DALI_EMG_FAIL_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_ARC_POWERONOFF, SIG_BAC_DALI_EMG_MODE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_STEP_UPDOWN, SIG_BAC_DALI_EMG_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
                // Some rows add a trailing number and true. The number is 3 here, 4 on the two
                // rows that follow, and on later rows 0, 1, 2 and 1.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_RECALL_MINLEVEL, SIG_BAC_DALI_EMG_BATTCHARGE, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 3, true);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_RECALL_MAXLEVEL, SIG_BAC_DALI_EMG_FUNCTEST_TIMING, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);
                // The literal 32 matches the literal sub-id 32 used in the emergency block on the
                // building-automation side.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_GOTO_SCENE, 32, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);
                // From the functional-test interval row onward, the emergency inputs use read type
                // TRIGGER. Only the first six emergency rows use TRIGGER_POLL.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_CLEARREMOVE_SCENE, SIG_BAC_DALI_EMG_DURTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // The literal 20 here, and the literal 24 a few rows below, appear as first
                // arguments and equal the literal sub-ids 20 and 24 of the common block.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 20, SIG_BAC_DALI_EMG_TESTEXEC_TOUT, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_SET_FADERATE, SIG_BAC_DALI_EMG_PROLONGTIME, DaliSignalType.ECG, DaliReadType.TRIGGER, 0, true);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_SET_MINLVL, SIG_BAC_DALI_EMG_DURATIONTEST_RES, DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_SET_MAXLVL, SIG_BAC_DALI_EMG_OPERATIONTIME, DaliSignalType.ECG, DaliReadType.TRIGGER, 2, true);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 24, SIG_BAC_DALI_EMG_EMERGENCY_LEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_SET_SYSFAILURE_LVL, SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // SIG_BAC_DALI_BURNINTIME_PERIOD is the only first argument in this block that no
                // building-automation call in this method passes.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_BURNINTIME_PERIOD, SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // From the rated-duration row on, the first arguments are the emergency
                // fail-status, mode and status constants themselves, the first three emergency
                // sub-ids.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_FAIL_STATUS, SIG_BAC_DALI_EMG_RATED_DURATION, DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_MODE, SIG_BAC_DALI_EMG_FEATURES, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // Emergency time is the eighteenth and last emergency input row, at start plus 45,
                // matching its building-automation object.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_STATUS, SIG_BAC_DALI_EMG_EMERGENCY_TIME, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // Rows from here to the end of the block are the emergency outputs. They pass
                // false in the third flag position and use read type NONE.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_SYSTEM_FAIL_WHITE_RGBW, SIG_BAC_DALI_EMG_REST, DaliSignalType.ECG, DaliReadType.NONE);
                // The first argument of the output rows continues from the white
                // set-system-failure constant through the two set ranges. It then takes the six
                // energy constants and the first five diagnostic constants, each in its own
                // block's order.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_MIN_RANGE, SIG_BAC_DALI_EMG_INHIBIT, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_MAX_RANGE, SIG_BAC_DALI_EMG_RESET_INHIBIT, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_ACTIVE, SIG_BAC_DALI_EMG_START_FUNC_TEST, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_ACTIVE_POWER, SIG_BAC_DALI_EMG_START_DURATION_TEST, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_APPARENT, SIG_BAC_DALI_EMG_STOP_TEST, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_APPARENT_POWER, SIG_BAC_DALI_EMG_RESET_FUNC_TEST, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_ACTIVE_LOADSIDE, SIG_BAC_DALI_EMG_RESET_DURATION_TEST, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_ENERGY_ACTIVE_POWER_LOADSIDE, SIG_BAC_DALI_EMG_RESET_LAMPTIME, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_CTRL_GEAR_OP_TIME, SIG_BAC_DALI_EMG_STORE_TEST_TOUT, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_CTRL_GEAR_START_COUNTER, SIG_BAC_DALI_EMG_STORE_PROLONGTIME, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_CTRL_GEAR_TEMP, SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_CTRL_GEAR_FAILURE, SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL, DaliSignalType.ECG, DaliReadType.NONE);
                // Storing the emergency level is the last emergency row, at start plus 59. For an
                // emergency gear, the LED rows therefore begin at start plus 60, as on the
                // building-automation side.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_START_COUNTER_RESETTABLE, SIG_BAC_DALI_EMG_STORE_EMG_LEVEL, DaliSignalType.ECG, DaliReadType.NONE);
            }

            //LED CONFIG

            if (newECG.Type == DaliTypeEcg.LED || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.LED.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.LED.GetEcgTypeXblValue()])
            {

                // This uses the same condition as the building-automation LED block, so the 13 LED
                // rows line up with its 13 objects. The input first arguments pick up the
                // emergency constants where the emergency input rows stopped: they run from
                // battery charge through emergency level.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_BATTCHARGE, SIG_BAC_DALI_LED_FAIL_STATUS, DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);
                // Only the fail-status row above uses TRIGGER_POLL. The other nine LED inputs use
                // TRIGGER.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_FUNCTEST_TIMING, SIG_BAC_DALI_LED_GEARTYPE, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, 32, SIG_BAC_DALI_LED_DIMCURVE, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL, SIG_BAC_DALI_LED_ALLOWED_OPMODES, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_DURTEST_INTERVAL, SIG_BAC_DALI_LED_FEATURES, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_TESTEXEC_TOUT, SIG_BAC_DALI_LED_REFRUNNING, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_PROLONGTIME, SIG_BAC_DALI_LED_CURPROTECTOR, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_DURATIONTEST_RES, SIG_BAC_DALI_LED_OPMODE, DaliSignalType.ECG, DaliReadType.TRIGGER);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_OPERATIONTIME, SIG_BAC_DALI_LED_FAST_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // Minimum fast fade time is the tenth and last LED input row, at LED offset 9,
                // matching its building-automation object.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true, SIG_BAC_DALI_EMG_EMERGENCY_LEVEL, SIG_BAC_DALI_LED_MINFAST_FADETIME, DaliSignalType.ECG, DaliReadType.TRIGGER);
                // The last three LED rows are the outputs. They pass false in the third flag
                // position and use read type NONE.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE, SIG_BAC_DALI_LED_REF_SYSPOWER, DaliSignalType.ECG, DaliReadType.NONE);
                // These output first arguments continue the diagnostic constants after the last
                // one used by the emergency outputs, skipping on-time resettable.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_START_COUNTER, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, DaliSignalType.ECG, DaliReadType.NONE);
                // Storing the fast fade time is the thirteenth LED row, matching the last LED
                // object. With a start of 40 and no emergency block, it gets id 80.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_LIGHT_SET_ON_TIME_RESETTABLE, SIG_BAC_DALI_LED_STORE_FASTFADETIME, DaliSignalType.ECG, DaliReadType.NONE);
            }
            //COLOUR CONFIG

            if (newECG.Type == DaliTypeEcg.COLOUR || newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.COLOUR.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.COLOUR.GetEcgTypeXblValue()])
            {

                // This uses the same condition as the building-automation colour block. Every
                // colour row uses read type NONE, and the three rows created for every colour type
                // take area constants as first argument.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    SIG_BAC_AREA_OCC_STATE, SIG_BAC_COLOUR_STORE_AS_SCENE, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    SIG_BAC_AREA_LIGHT_AVARAGE, SIG_BAC_COLOUR_CLEAR_FROM_SCENE, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    SIG_BAC_AREA_DAYLIGHT_ACTIVE, SIG_BAC_COLOUR_ARC_LEVEL, DaliSignalType.ECG, DaliReadType.NONE);

                // The first numeric argument is a literal on this row and on the four rows after
                // line 485. Named constants are used everywhere else.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        169, SIG_BAC_COLOUR_ARC_WHITE_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                // The ColourType branches here match those of the building-automation colour block
                // one for one, so each colour type yields the same 8, 14 or 13 entries on both
                // sides.
                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER, DaliSignalType.ECG, DaliReadType.NONE);

                // The actual-level, power-on and system-fail inputs pass true in the third flag
                // position. The arc and set rows pass false.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_EMERGENCY_TIME, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                        SIG_BAC_DALI_EMG_REST, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                // The input first arguments continue the emergency constants in order: actual
                // level takes emergency time, and the following input rows take rest, inhibit,
                // reset inhibit and the two start-test constants in turn.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_INHIBIT, SIG_BAC_COLOUR_POWER_ON, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                        SIG_BAC_DALI_EMG_RESET_INHIBIT, SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_START_FUNC_TEST, SIG_BAC_COLOUR_SYSTEM_FAIL, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                        SIG_BAC_DALI_EMG_START_DURATION_TEST, SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                        SIG_BAC_DALI_EMG_FEATURES, SIG_BAC_COLOUR_MIN_RANGE, DaliSignalType.ECG, DaliReadType.NONE);
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                        SIG_BAC_DALI_EMG_RATED_DURATION, SIG_BAC_COLOUR_MAX_RANGE, DaliSignalType.ECG, DaliReadType.NONE);
                }

                // Set power-on and set system failure take the literals 170 and 171 as first
                // argument, and their RGBW white counterparts take 172 and 173. For an RGBW gear,
                // the rows therefore carry 170, 172, 171, 173 in that order.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    170, SIG_BAC_COLOUR_SET_POWER_ON, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        172, SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    171, SIG_BAC_COLOUR_SET_SYSTEM_FAIL, DaliSignalType.ECG, DaliReadType.NONE);

                // The white set-system-failure row is the last RGBW colour row, at colour offset
                // 13.
                if (newECG.ColourType == DaliTypeColor.RGBW)
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        173, SIG_BAC_COLOUR_SET_SYSTEM_FAIL_WHITE_RGBW, DaliSignalType.ECG, DaliReadType.NONE);

                if (newECG.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    // The set-range rows end the tuneable-white list. With a start of 40 and no
                    // emergency or LED rows, they get ids 79 and 80, matching the set-range
                    // objects.
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS, SIG_BAC_COLOUR_SET_MIN_RANGE, DaliSignalType.ECG, DaliReadType.NONE);
                    mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                        SIG_BAC_DIAG_INT_CTRL_FEAR_REF_TEMP, SIG_BAC_COLOUR_SET_MAX_RANGE, DaliSignalType.ECG, DaliReadType.NONE);
                }

            }

            // This check reads only AdditionalTypes and does not test Type, unlike the energy
            // block on the building-automation side.
            if (newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.ENERGY_REPORT.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.ENERGY_REPORT.GetEcgTypeXblValue()])
            {

                // The energy rows pass true in the third flag position and use read type NONE
                // throughout.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_RESET_DURATION_TEST, SIG_BAC_ENERGY_ACTIVE, DaliSignalType.ECG, DaliReadType.NONE);
                // The energy first arguments are six consecutive emergency constants, from reset
                // duration test to storing the duration-test interval, in the emergency block's
                // order.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_RESET_LAMPTIME, SIG_BAC_ENERGY_ACTIVE_POWER, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_STORE_TEST_TOUT, SIG_BAC_ENERGY_APPARENT, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_STORE_PROLONGTIME, SIG_BAC_ENERGY_APPARENT_POWER, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL, SIG_BAC_ENERGY_ACTIVE_LOADSIDE, DaliSignalType.ECG, DaliReadType.NONE);
                // Load-side active power is the sixth and last energy row, matching the six energy
                // objects of the building-automation block.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL, SIG_BAC_ENERGY_ACTIVE_POWER_LOADSIDE, DaliSignalType.ECG, DaliReadType.NONE);
            }
            //DIAG CONFIG


            if (newECG.AdditionalTypes.ContainsKey(DaliTypeEcg.DIAGNOSTIC.GetEcgTypeXblValue()) && newECG.AdditionalTypes[DaliTypeEcg.DIAGNOSTIC.GetEcgTypeXblValue()])
            {
                // These rows are created only when DIAGNOSTIC has a true entry in AdditionalTypes.
                // The block adds 15 rows, the same count as the building-automation diagnostic
                // objects. Its first arguments start from storing the emergency level and then
                // follow the LED constants in the LED block's order, with two literals inserted.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_EMG_STORE_EMG_LEVEL, SIG_BAC_DIAG_CTRL_GEAR_OP_TIME, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_FAIL_STATUS, SIG_BAC_DIAG_CTRL_GEAR_START_COUNTER, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_GEARTYPE, SIG_BAC_DIAG_CTRL_GEAR_TEMP, DaliSignalType.ECG, DaliReadType.NONE);
                // Control-gear failure is the fourth diagnostic row. Its first argument is the LED
                // dim-curve constant.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_DIMCURVE, SIG_BAC_DIAG_CTRL_GEAR_FAILURE, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_ALLOWED_OPMODES, SIG_BAC_DIAG_LIGHT_START_COUNTER_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE);
                // The two set-resettable rows use the literals 178 and 179 and pass false in the
                // third flag position. The other diagnostic rows pass true.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    178, SIG_BAC_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE);
                // Light start counter is the seventh diagnostic row, matching the seventh
                // diagnostic object on the building-automation side.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_FEATURES, SIG_BAC_DIAG_LIGHT_START_COUNTER, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_REFRUNNING, SIG_BAC_DIAG_LIGHT_ON_TIME_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE);
                // Set on-time resettable is the ninth diagnostic row and takes the literal 179,
                // one more than the 178 used three rows earlier.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, false,
                    179, SIG_BAC_DIAG_LIGHT_SET_ON_TIME_RESETTABLE, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_CURPROTECTOR, SIG_BAC_DIAG_LIGHT_ON_TIME, DaliSignalType.ECG, DaliReadType.NONE);
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_OPMODE, SIG_BAC_DIAG_LIGHT_TEMP, DaliSignalType.ECG, DaliReadType.NONE);
                // Lamp failure is the twelfth diagnostic row. The rated-life,
                // reference-temperature and rated-starts rows follow it.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_FAST_FADETIME, SIG_BAC_DIAG_LAMP_FAILURE, DaliSignalType.ECG, DaliReadType.NONE);
                // This row and the last row add one trailing argument: a step up/down constant
                // here and a recall-min-level constant on the last row.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_MINFAST_FADETIME, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, DaliSignalType.ECG, DaliReadType.NONE, SIG_BAC_DALI_STEP_UPDOWN);
                // The reference-temperature row has no trailing argument, unlike the two rated
                // rows on either side of it.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_REF_SYSPOWER, SIG_BAC_DIAG_INT_CTRL_FEAR_REF_TEMP, DaliSignalType.ECG, DaliReadType.NONE);
                // Rated light-source starts is the fifteenth and last diagnostic row and the last
                // row created for this gear. With a start of 40 and only the common and diagnostic
                // blocks, it takes id 82.
                mExternal.CreateDaliObject(lCreateObj++, portIndex, newECG.Index, -1, -1, -1, -1, false, true, true,
                    SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS, DaliSignalType.ECG, DaliReadType.NONE, SIG_BAC_DALI_RECALL_MINLEVEL);
            }
        }
    }
}
