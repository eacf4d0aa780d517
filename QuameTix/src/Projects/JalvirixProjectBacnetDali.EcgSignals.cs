/*
 * Builds every configuration entry for one DALI control gear on a port. It makes two runs: first
 * BACnet objects through CreateDALIBacNetObject, then external DALI objects through
 * mExternal.CreateDaliObject. One local counter numbers both runs, and each run follows the same
 * order. Every device gets 28 shared entries, then 32 more for an EMERGENCY device or 14 more for
 * an LED device. Each external entry passes, as its last number, the signal identifier its BACnet
 * counterpart was created with. So when both runs start from the same id, the nth entries of each
 * run describe the same signal and share an id.
 */
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.DALI;
using MetroFramework.Forms;
using System;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        #region configuration_creator

        /// <summary>
        /// Method that creates the object using the new DaliEcg device and port index following certain rules
        /// </summary>
        /// <param name="portIndex">Port index where the new signals will be created</param>
        /// <param name="newECG">An instantiation of the new device</param>
        /// <param name="configID">Configuration ID of the device if its "initialized"</param>
        /// <param name="deviceToClone">Device to clone if the device its "new"</param>
        private void CreateSignalsWithParamsECG(int portIndex, DaliEcg newECG, int configID = -1, int deviceToClone = -1)
        {
            // Running id for every entry this method creates. Each call takes the current value
            // and almost every call post-increments it, so ids are consecutive within a run. The
            // same variable is reset and reused for the external run further down.
            int internalConfigID;

            // -1 is the parameter's default and means no id was supplied. In that case numbering
            // continues after the objects already held; otherwise the caller's id is the base.
            if (configID == -1)
            {
                // Example: with 40 BACnet objects already present, the ERROR input gets id 40 and
                // the ECG binary value gets 41. The last of the 28 shared entries gets 67, leaving
                // the counter at 68 for the EMERGENCY or LED block.
                internalConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                // A supplied id is used as the base unchanged. With configID = 100, the shared
                // entries take 100 to 127. An EMERGENCY device's extra entries then take 128 to
                // 159, and an LED device's take 128 to 141.
                internalConfigID = configID;
            }



            // Only the first BACnet object is created with ERROR. The variable switches to ECG
            // right after it and stays ECG for every later BACnet call, including both
            // type-specific blocks.
            DaliSignalType signalType = DaliSignalType.ERROR;


            // Entry 0 is a binary input for signal 0. It is the only BACnet call whose eleventh
            // argument is true. It is paired with the first external entry below, the only one
            // tagged ERROR and the only one whose first flag is true.
            CreateDALIBacNetObject(newECG.Index, -1, 0, portIndex, internalConfigID++, signalType, BacnetType.BI, true, -1, 0, true, false, deviceToClone);
            // Every remaining BACnet call reuses this value, so the tag only needs setting once
            // here.
            signalType = DaliSignalType.ECG;
            // Entry 1 is a binary value for signal 1. Binary objects pass -1 where analog objects
            // pass a SIG_BAC_DALI_ constant, and a small per-object number where analog objects
            // pass 255. Across the shared block the binaries take 0, 1, 2, 3, 4 and 5 in order.
            // The eighth argument is true for all 28 shared entries and false in both
            // type-specific blocks.
            CreateDALIBacNetObject(newECG.Index, -1, 1, portIndex, internalConfigID++, signalType, BacnetType.BV, true, -1, 1, false, false, deviceToClone);

            // Signals 2 to 9 are analog inputs. Each passes 255 beside one of two
            // SIG_BAC_DALI_BDCAST_ constants: signals 2 and 4 take STORE_CURRLVL_ASSCENE, and
            // signals 3 and 5 to 9 take SET_FADETIME. Their external counterparts use TRIGGER_POLL
            // for 2 and 3 and TRIGGER for 4 onward.
            CreateDALIBacNetObject(newECG.Index, -1, 2, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);

            CreateDALIBacNetObject(newECG.Index, -1, 3, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 4, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);

            // Signals 5 to 9 differ only in the signal number and the id they take. With base 40
            // they get ids 45 to 49.
            CreateDALIBacNetObject(newECG.Index, -1, 5, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 6, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 7, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 8, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 9, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            // From here on, signal numbers come from SIG_BAC_DALI_ constants or bare literals. The
            // external entry at the same position passes the same value as its last number
            // argument. Fade time and fade rate are analog inputs and, like signals 2 and 4, pass
            // STORE_CURRLVL_ASSCENE beside 255.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_FADETIME, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_FADERATE, portIndex, internalConfigID++, signalType, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            // First output. Its external counterpart is the first entry with read type NONE and
            // its third flag false, carrying 128 as its first number. Outputs are not polled,
            // while the inputs above are read with TRIGGER or TRIGGER_POLL.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ARC_POWERLVL, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            // The four binary outputs continue the binary numbering with 2, 3, 4 and 5. Like every
            // binary here, they pass -1 instead of a constant in the slot before that number.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ARC_POWERONOFF, portIndex, internalConfigID++, signalType, BacnetType.BO, true, -1, 2, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_STEP_UPDOWN, portIndex, internalConfigID++, signalType, BacnetType.BO, true, -1, 3, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_RECALL_MINLEVEL, portIndex, internalConfigID++, signalType, BacnetType.BO, true, -1, 4, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_RECALL_MAXLEVEL, portIndex, internalConfigID++, signalType, BacnetType.BO, true, -1, 0x05, false, false, deviceToClone);
            // Scene, group and level outputs follow as analog outputs. Scene and group outputs
            // pass STORE_CURRLVL_ASSCENE beside 255, while the min, max, literal 24 and
            // system-failure-level outputs pass SET_FADETIME.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_GOTO_SCENE, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_CLEARREMOVE_SCENE, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            // The add-to-group and remove-from-group outputs sit between the scene outputs and
            // signal 20. Their external entries carry 160 and 161 instead of continuing the
            // 128-based run, which resumes at 136 for signal 20.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_ADDTOGROUP, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_REMOVEFROMGROUP, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            // Signals 20 and 24 are passed as bare literals among the named constants. The
            // external run repeats the same literals at the same positions.
            CreateDALIBacNetObject(newECG.Index, -1, 20, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_FADERATE, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_MINLVL, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_MAXLVL, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            CreateDALIBacNetObject(newECG.Index, -1, 24, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            // Last of the 28 shared entries. With base 40 it takes id 67, and the counter is left
            // at 68 for whichever type-specific block runs.
            CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_SET_SYSFAILURE_LVL, portIndex, internalConfigID++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
            // The EMERGENCY and LED checks are two independent ifs. A gear type equal to neither
            // gets only the 28 shared entries. An EMERGENCY device adds 32: 18 analog inputs, 9
            // binary outputs and 5 analog outputs, all with the eighth argument false.
            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                #region EMERGENCY
                // The first three status inputs pass STORE_CURRLVL_ASSCENE beside 255. Together
                // with the next three, their external counterparts are the only emergency entries
                // read with TRIGGER_POLL.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FAIL_STATUS, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_MODE, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STATUS, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);

                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_BATTCHARGE, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
                // From here, some analog inputs pass SIG_BAC_DALI_LED_ constants where the shared
                // block passed only BDCAST constants. The 255 beside them is unchanged.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FUNCTEST_TIMING, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_SELECT_DIMCURVE, 255, false, false, deviceToClone);
                // Signal number 32 is a bare literal. Its external counterpart passes 32 as its
                // last number, followed by the extra pair 4 and true.
                CreateDALIBacNetObject(newECG.Index, -1, 32, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_SELECT_DIMCURVE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_DURTEST_INTERVAL, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_REF_SYSPOWER, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_TESTEXEC_TOUT, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_PROLONGTIME, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_DURATIONTEST_RES, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_OPERATIONTIME, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_SELECT_DIMCURVE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_LEVEL, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RATED_DURATION, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_FEATURES, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_EMERGENCY_TIME, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_LED_SELECT_DIMCURVE, 255, false, false, deviceToClone);
                // Emergency binary outputs continue the binary numbering from 6 through 9. After
                // 9, the next five values are given by SIG_BAC_DALI_ constants, the same constants
                // the shared block used as signal numbers.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_REST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, 6, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_INHIBIT, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, 7, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_INHIBIT, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, 8, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_START_FUNC_TEST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, 9, false, false, deviceToClone);
                // The constants in the number slot here are passed only as values. The same names
                // pick signals elsewhere in this method, so renaming or renumbering them changes
                // both uses.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_START_DURATION_TEST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_FADETIME, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STOP_TEST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_FADERATE, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_FUNC_TEST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_ARC_POWERLVL, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_DURATION_TEST, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_ARC_POWERONOFF, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_RESET_LAMPTIME, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_STEP_UPDOWN, false, false, deviceToClone);

                // Five analog outputs close the EMERGENCY block. The counter is still
                // post-incremented on the last of them, so with base 40 the block ends at id 99
                // and leaves 100.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_TEST_TOUT, portIndex, internalConfigID++, signalType, BacnetType.AO, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                // The only BACnet call that passes three arguments after deviceToClone: -1, -1 and
                // 0. Every other call stops at deviceToClone.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_PROLONGTIME, portIndex, internalConfigID++, signalType, BacnetType.AO, false, SIG_BAC_DALI_LED_STORE_FASTFADETIME, 255, false, false, deviceToClone, -1, -1, 0);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL, portIndex, internalConfigID++, signalType, BacnetType.AO, false, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL, portIndex, internalConfigID++, signalType, BacnetType.AO, false, SIG_BAC_DALI_LED_REF_SYSPOWER, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_EMG_STORE_EMG_LEVEL, portIndex, internalConfigID++, signalType, BacnetType.AO, false, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, false, false, deviceToClone);
                #endregion
            }
            // An LED device adds 14 entries: 7 analog inputs, 3 binary inputs, 3 binary outputs
            // and 1 analog output. With base 40 they take ids 68 to 81.
            if (newECG.Type == DaliTypeEcg.LED)
            {
                #region LED
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FAIL_STATUS, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_GEARTYPE, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                // LED binaries pass SIG_BAC_DALI_RECALL_MINLEVEL, RECALL_MAXLEVEL, GOTO_SCENE or
                // STORE_CURRLEVEL_ASSCENE in the slot where the shared binaries passed 0 to 5.
                // RECALL_MINLEVEL and GOTO_SCENE each appear twice in this block.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_DIMCURVE, portIndex, internalConfigID++, signalType, BacnetType.BI, false, -1, SIG_BAC_DALI_RECALL_MINLEVEL, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_ALLOWED_OPMODES, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FEATURES, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_REFRUNNING, portIndex, internalConfigID++, signalType, BacnetType.BI, false, -1, SIG_BAC_DALI_RECALL_MAXLEVEL, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_CURPROTECTOR, portIndex, internalConfigID++, signalType, BacnetType.BI, false, -1, SIG_BAC_DALI_GOTO_SCENE, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_OPMODE, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_FAST_FADETIME, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_MINFAST_FADETIME, portIndex, internalConfigID++, signalType, BacnetType.AI, false, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, false, false, deviceToClone);
                // The three LED binary outputs match the last three LED commands created
                // externally, numbered 156 to 158.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_REF_SYSPOWER, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_GOTO_SCENE, false, false, deviceToClone);
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_SELECT_DIMCURVE, portIndex, internalConfigID++, signalType, BacnetType.BO, false, -1, SIG_BAC_DALI_RECALL_MINLEVEL, false, false, deviceToClone);
                // This is the only analog object that passes -1 before the 255. With base 40 it
                // takes id 81, the last id used in the BACnet run for an LED device.
                CreateDALIBacNetObject(newECG.Index, -1, SIG_BAC_DALI_LED_STORE_FASTFADETIME, portIndex, internalConfigID, signalType, BacnetType.AO, false, -1, 255, false, false, deviceToClone);//last element doesn't internalConfigID++ to match signals and external objects correctly
                #endregion
            }

            //External Objects
            if (configID == -1)
            {
                // The external run takes its base from the external collection's own count, not
                // from where the BACnet run stopped. With configID at -1, the nth entries of the
                // two runs share an id only when the two counts read here and above are equal.
                internalConfigID = mExternal.DlObjects.Count;
            }
            else
            {
                // The supplied id is reused, so both runs start at the same value. With configID =
                // 100, the external ERROR entry gets 100, the same id as the BACnet ERROR input.
                internalConfigID = configID;
            }

            // External entry 0 pairs with the ERROR binary input. It is tagged ERROR, read with
            // TRIGGER_POLL, and its first flag is true, unlike every later call. The four -1
            // arguments after the device index are the same in every external call.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, true, true, true,
                                        0, 0,
                                        DaliSignalType.ERROR, DaliReadType.TRIGGER_POLL);

            // Pairs with the ECG binary value. It is the only entry with its third flag true that
            // is read with NONE. Every other NONE entry is a command with that flag false.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        1, 1,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            // In the shared status entries, the two number arguments are equal: 2 and 2 here,
            // through SIG_BAC_DALI_FADERATE twice. Signals 2 and 3 are read with TRIGGER_POLL and
            // the rest with TRIGGER.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        2, 2,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        3, 3,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

            // From signal 4 on, the read type is TRIGGER instead of TRIGGER_POLL. The same holds
            // for the fade time and fade rate entries that follow.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        4, 4,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        5, 5,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        6, 6,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        7, 7,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        8, 8,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        9, 9,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        SIG_BAC_DALI_FADETIME, SIG_BAC_DALI_FADETIME,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, true,
                                        SIG_BAC_DALI_FADERATE, SIG_BAC_DALI_FADERATE,
                                        DaliSignalType.ECG, DaliReadType.TRIGGER);

            // Command entries start here. Each has its third flag false and read type NONE. The
            // first number comes from a run starting at 128, and the second is the signal constant
            // its matching BACnet output was created with.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        128, SIG_BAC_DALI_ARC_POWERLVL,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        129, SIG_BAC_DALI_ARC_POWERONOFF,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        130, SIG_BAC_DALI_STEP_UPDOWN,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        131, SIG_BAC_DALI_RECALL_MINLEVEL,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        132, SIG_BAC_DALI_RECALL_MAXLEVEL,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        133, SIG_BAC_DALI_GOTO_SCENE,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        134, SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        135, SIG_BAC_DALI_CLEARREMOVE_SCENE,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            // The group commands take 160 and 161, out of sequence with the surrounding 128-based
            // run. The first numbers of the shared commands are therefore 128 to 135, 160, 161,
            // then 136 to 141.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        160, SIG_BAC_DALI_ADDTOGROUP,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        161, SIG_BAC_DALI_REMOVEFROMGROUP,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            // The 128-based run resumes at 136 for literal signal 20. It continues to 141 for the
            // system-failure-level command, the last shared entry.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        136, 20,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        137, SIG_BAC_DALI_SET_FADERATE,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        138, SIG_BAC_DALI_SET_MINLVL,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        139, SIG_BAC_DALI_SET_MAXLVL,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        140, 24,
                                        DaliSignalType.ECG, DaliReadType.NONE);

            // Closes the 28 shared external entries. The counter then stands at base plus 28,
            // which is 128 for configID = 100.
            mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                        -1, -1, false, true, false,
                                        141, SIG_BAC_DALI_SET_SYSFAILURE_LVL,
                                        DaliSignalType.ECG, DaliReadType.NONE);
            // EMERGENCY externals follow the EMERGENCY BACnet block entry by entry, 32 in all. The
            // first 18 are status entries with the third flag true. The last 14 are commands with
            // that flag false and read type NONE.
            if (newECG.Type == DaliTypeEcg.EMERGENCY)
            {
                #region EMERGENCY
                // In this block the two numbers differ. The first takes values in the order the
                // shared block used them as signal numbers, without the two group constants, then
                // adds BURNINTIME_PERIOD and the first three SIG_BAC_DALI_EMG_ constants. The
                // second names the emergency signal.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_ARC_POWERLVL, SIG_BAC_DALI_EMG_FAIL_STATUS,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_ARC_POWERONOFF, SIG_BAC_DALI_EMG_MODE,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_STEP_UPDOWN, SIG_BAC_DALI_EMG_STATUS,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

                // An extra number and true are passed only on some emergency status entries. The
                // numbers are 3, 4 and 4 on these three, 0, 1 and 2 on the prolong,
                // duration-result and operation-time entries, and 1 on rated duration. All other
                // calls omit the pair.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_RECALL_MINLEVEL, SIG_BAC_DALI_EMG_BATTCHARGE,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 3, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_RECALL_MAXLEVEL, SIG_BAC_DALI_EMG_FUNCTEST_TIMING,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_GOTO_SCENE, 32,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL, 4, true);

                // From the seventh emergency status entry on, the read type is TRIGGER.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_CLEARREMOVE_SCENE, SIG_BAC_DALI_EMG_DURTEST_INTERVAL,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            20, SIG_BAC_DALI_EMG_TESTEXEC_TOUT,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // Carries the extra pair 0 and true. The next two entries carry 1 and 2 with true.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_SET_FADERATE, SIG_BAC_DALI_EMG_PROLONGTIME,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER, 0, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_SET_MINLVL, SIG_BAC_DALI_EMG_DURATIONTEST_RES,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_SET_MAXLVL, SIG_BAC_DALI_EMG_OPERATIONTIME,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER, 2, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            24, SIG_BAC_DALI_EMG_EMERGENCY_LEVEL,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_SET_SYSFAILURE_LVL, SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // SIG_BAC_DALI_BURNINTIME_PERIOD appears in this method only here, as a first
                // number.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_BURNINTIME_PERIOD, SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // The rated-duration entry carries the extra pair 1 and true, the last use of that
                // pair.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_FAIL_STATUS, SIG_BAC_DALI_EMG_RATED_DURATION,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER, 1, true);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_MODE, SIG_BAC_DALI_EMG_FEATURES,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_STATUS, SIG_BAC_DALI_EMG_EMERGENCY_TIME,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // EMERGENCY commands continue the 128-based numbering from 142 to 155, one per
                // output in the BACnet block's order. The first nine match the binary outputs and
                // the last five match the analog outputs.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            142, SIG_BAC_DALI_EMG_REST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            143, SIG_BAC_DALI_EMG_INHIBIT,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            144, SIG_BAC_DALI_EMG_RESET_INHIBIT,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            145, SIG_BAC_DALI_EMG_START_FUNC_TEST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            146, SIG_BAC_DALI_EMG_START_DURATION_TEST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            147, SIG_BAC_DALI_EMG_STOP_TEST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            148, SIG_BAC_DALI_EMG_RESET_FUNC_TEST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            149, SIG_BAC_DALI_EMG_RESET_DURATION_TEST,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            150, SIG_BAC_DALI_EMG_RESET_LAMPTIME,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            151, SIG_BAC_DALI_EMG_STORE_TEST_TOUT,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            152, SIG_BAC_DALI_EMG_STORE_PROLONGTIME,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            153, SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            154, SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                // Last EMERGENCY entry. The counter is still advanced, so with configID = 100 this
                // entry takes 159.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            155, SIG_BAC_DALI_EMG_STORE_EMG_LEVEL,
                                            DaliSignalType.ECG, DaliReadType.NONE);


                #endregion
            }
            // LED externals are 14 entries: 10 status entries matching the LED inputs, then 4
            // commands numbered 156 to 159 matching the LED outputs.
            if (newECG.Type == DaliTypeEcg.LED)
            {
                #region LED
                // Only this first LED status entry is read with TRIGGER_POLL. The first numbers
                // here pick up the EMERGENCY BACnet signal order at SIG_BAC_DALI_EMG_BATTCHARGE,
                // the signal right after the last one used as a first number in the EMERGENCY
                // status entries.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_BATTCHARGE, SIG_BAC_DALI_LED_FAIL_STATUS,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER_POLL);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_FUNCTEST_TIMING, SIG_BAC_DALI_LED_GEARTYPE,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // Literal 32 is the first number here, while the second names the dim-curve
                // signal.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            32, SIG_BAC_DALI_LED_DIMCURVE,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL, SIG_BAC_DALI_LED_ALLOWED_OPMODES,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_DURTEST_INTERVAL, SIG_BAC_DALI_LED_FEATURES,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_TESTEXEC_TOUT, SIG_BAC_DALI_LED_REFRUNNING,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_PROLONGTIME, SIG_BAC_DALI_LED_CURPROTECTOR,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_DURATIONTEST_RES, SIG_BAC_DALI_LED_OPMODE,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_OPERATIONTIME, SIG_BAC_DALI_LED_FAST_FADETIME,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, true,
                                            SIG_BAC_DALI_EMG_EMERGENCY_LEVEL, SIG_BAC_DALI_LED_MINFAST_FADETIME,
                                            DaliSignalType.ECG, DaliReadType.TRIGGER);

                // LED commands take 156 to 159, continuing the 128-based command numbering after
                // the EMERGENCY range. For an LED device, numbers 142 to 155 are never used.
                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            156, SIG_BAC_DALI_LED_REF_SYSPOWER,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            157, SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                mExternal.CreateDaliObject(internalConfigID++, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            158, SIG_BAC_DALI_LED_SELECT_DIMCURVE,
                                            DaliSignalType.ECG, DaliReadType.NONE);

                // Like the last BACnet LED call, this takes the counter without advancing it. With
                // configID = 100, both final LED entries get id 141.
                mExternal.CreateDaliObject(internalConfigID, portIndex, newECG.Index, -1, -1,
                                            -1, -1, false, true, false,
                                            159, SIG_BAC_DALI_LED_STORE_FASTFADETIME,
                                            DaliSignalType.ECG, DaliReadType.NONE);
                #endregion
            }
        }
        #endregion
    }
}
