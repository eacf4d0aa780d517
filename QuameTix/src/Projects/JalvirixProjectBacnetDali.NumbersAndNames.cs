/*
 * Turns DALI signals of a port, unit, group, instance or broadcast into BACnet object numbers and
 * names, and creates the paired BACnet and DALI objects for one group. GetBACInstanceFromUnit adds
 * a base picked by the signal type to an offset picked by the DaliObjects value.
 * GetBACNameFromIndex joins a prefix picked by the signal type to a text picked by the same kind
 * of DaliObjects value, so both methods read the same pair of inputs. CreateSignalsWithParamsGroup
 * creates the BACnet objects through CreateDALIBacNetObject and the DALI objects through
 * mExternal.CreateDaliObject, one of each per group command and in the same order. Its start slots
 * come from the counts of mInternal.BacObjects and mExternal.DlObjects, or from configID when one
 * is given.
 */
using QuameTix.Forms;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.KNX.External;
using System;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        /// <summary>
        /// Builds a BACnet instance number in two steps: a base from the signal type, port and
        /// unit, plus a fixed offset for the signal. Both switches must change together, or objects
        /// of one unit will run into those of the next unit or port.
        /// </summary>
        private int GetBACInstanceFromUnit(int idxPort,int idxUnit, int idxSignal, DaliSignalType signalType, int instanceIdx, int bitIdx = 0)
        {
            // Every branch of the first switch sets instanceIndex, the default included, and the
            // second switch only adds to it. The base range and the offset range together decide
            // whether two objects end up with the same number.
            int instanceIndex;
       
            // The signal type picks the base. Unit, group and broadcast bases sit inside a block
            // of 7000 per port, so port 0 starts at 0, port 1 at 7000 and port 2 at 14000. The
            // instance base is counted from 14000 upward.
            switch (signalType)
            {
                // ECG and ERROR use a stride of 100 per unit. Example: port 1, unit 3 gives 7000 +
                // 300 = 7300, and the unit offset below is added to that. Offsets of 32 or less
                // keep the result under 7400, where the next unit starts.
                case DaliSignalType.ECG:
                case DaliSignalType.ERROR:
                    //Index of first objects of the port + (100*unitIndex + unit Signal offset)
                    instanceIndex = (7000 * idxPort) + (100 * idxUnit);
                    break;
                case DaliSignalType.GROUP:

                    // Groups use a stride of 20 inside the port block, and their signal offsets
                    // (6400 to 6409) lift them above the unit range. Example: port 0, group 2, arc
                    // power level gives 40 + 6400 = 6440. Group index 20 would reach 6800, where
                    // the broadcast signals of the same port start.
                    instanceIndex = (7000 * idxPort) + 20*idxUnit;
                    break;
                // The instance base adds 640 per port, 10 per unit, 1 per instanceIdx and 1280 per
                // bitIdx. instanceIdx and bitIdx are read only in this branch, and every other
                // type ignores them. Example: port 1, unit 2, instanceIdx 3 and bitIdx 0 give
                // 14000 + 640 + 20 + 3 = 14663, and INSTANCE_INHIBIT then adds 10, for 14673.
                case DaliSignalType.INSTANCE:
                    instanceIndex = 14000; //Instances start after port&unit signals
                    //Index of objects of the port + index of port
                    instanceIndex += (640 * idxPort) + 10 * idxUnit + instanceIdx + (1280 * bitIdx);
                    break;
                case DaliSignalType.BDCAST:
                    // Broadcast has a single base per port. Its offsets of 6800 to 6809 put it
                    // above every group of that port.
                    instanceIndex = 7000 * idxPort;
                    break;
                default:
                    // An unknown signal type starts from 0, so the result is just the signal
                    // offset and can equal numbers used by port 0.
                    instanceIndex = 0;
                    break;
            }
            //We apply the offset of each sala signal
            switch (idxSignal)
            {
                // Several signals share an offset, for example COMMERR, ECGSTATUS and ACTUALLVL
                // all use 0. For the same unit they get the same instance number, so they can only
                // sit side by side when BACnet tells them apart by object type.
                case (int)DaliObjects.COMMERR:
                    instanceIndex += 0; break;
                case (int)DaliObjects.ECGSTATUS:
                    instanceIndex += 0; break;
                case (int)DaliObjects.ACTUALLVL:
                    instanceIndex += 0; break;
                case (int)DaliObjects.ECG_STATUS:
                    // ECG_STATUS to ECG_FADERATE take offsets 1 to 9, one each. Example: port 0,
                    // unit 4 and ECG_FADETIME give 400 + 8 = 408.
                    instanceIndex += 1; break;
                case (int)DaliObjects.ECG_TYPE:
                    instanceIndex += 2; break;
                case (int)DaliObjects.ECG_PHYSICAL_MINLVL:
                    instanceIndex += 3; break;
                case (int)DaliObjects.ECG_MIN_LVL:
                    instanceIndex += 4; break;
                case (int)DaliObjects.ECG_MAX_LVL:
                    instanceIndex += 5; break;
                case (int)DaliObjects.ECG_PON_LVL:
                    instanceIndex += 6; break;
                case (int)DaliObjects.ECG_SFAIL_LVL:
                    instanceIndex += 7; break;
                case (int)DaliObjects.ECG_FADETIME:
                    instanceIndex += 8; break;
                case (int)DaliObjects.ECG_FADERATE:
                    instanceIndex += 9; break;
                // The command signals restart from 0, so their numbers overlap the status signals
                // above for the same unit.
                case (int)DaliObjects.ECG_ARC_POWERLVL:
                    instanceIndex += 0; break;
                case (int)DaliObjects.ECG_ARC_POWERONOFF:
                    instanceIndex += 0; break;
                case (int)DaliObjects.ECG_STEP:
                    // ECG_STEP shares offset 1 with ECG_GOTO_SCENE. The two recall commands share
                    // 2 and 3 with the store and clear scene commands, so for one unit each of
                    // these pairs gets the same number.
                    instanceIndex += 1; break;
                case (int)DaliObjects.ECG_RECALL_MINLEVEL:
                    instanceIndex += 2; break;
                case (int)DaliObjects.ECG_RECALL_MAXLEVEL:
                    instanceIndex += 3; break;
                case (int)DaliObjects.ECG_GOTO_SCENE:
                    instanceIndex += 1; break;
                case (int)DaliObjects.ECG_STORE_CURRLVL_ASSCENE:
                    instanceIndex += 2; break;
                case (int)DaliObjects.ECG_CLEARREMOVE_SCENE:
                    instanceIndex += 3; break;
                case (int)DaliObjects.ECG_ADD_TODALIGROUP:
                    // The group membership commands take 10 and 11, above the setter offsets 4 to
                    // 9 that follow.
                    instanceIndex += 10; break;
                case (int)DaliObjects.ECG_REMOVE_FROMDALIGROUP:
                    instanceIndex += 11; break;
                case (int)DaliObjects.ECG_SET_FADETIME:
                    instanceIndex += 4; break;
                case (int)DaliObjects.ECG_SET_FADERATE:
                    instanceIndex += 5; break;
                case (int)DaliObjects.ECG_SET_MINLVL:
                    instanceIndex += 6; break;
                case (int)DaliObjects.ECG_SET_MAXLVL:
                    instanceIndex += 7; break;
                case (int)DaliObjects.ECG_SET_POWERONLVL:
                    instanceIndex += 8; break;
                case (int)DaliObjects.ECG_SET_SFAIL_LVL:
                    instanceIndex += 9; break;
                case (int)DaliObjects.ECG_BURNINTIME_PERIOD:
                    // ECG_BURNINTIME_PERIOD and ECG_EMG_FAIL_STATUS both add 15. The emergency
                    // signals then run from 15 to 32, so port 0, unit 1 and ECG_EMG_EMERGENCY_TIME
                    // give 100 + 32 = 132.
                    instanceIndex += 15; break;
                case (int)DaliObjects.ECG_EMG_FAIL_STATUS:
                    instanceIndex += 15; break;
                case (int)DaliObjects.ECG_EMG_MODE:
                    instanceIndex += 16; break;
                case (int)DaliObjects.ECG_EMG_STATUS:
                    instanceIndex += 17; break;
                case (int)DaliObjects.ECG_EMG_BATTCHARGE:
                    instanceIndex += 18; break;
                case (int)DaliObjects.ECG_EMG_FUNCTEST_TIMING:
                    instanceIndex += 19; break;
                case (int)DaliObjects.ECG_EMG_FUNCTEST_INTERVAL:
                    instanceIndex += 20; break;
                case (int)DaliObjects.ECG_EMG_DURATIONTEST_INTERVAL:
                    instanceIndex += 21; break;
                case (int)DaliObjects.ECG_EMG_TESTEXE_TIMEOUT:
                    // ECG_EMG_TESTEXE_TIMEOUT adds 22 and ECG_EMG_PROLONGTIME adds 23. The
                    // emergency offsets keep rising by one up to ECG_EMG_EMERGENCY_TIME at 32.
                    instanceIndex += 22;
                    break;
                case (int)DaliObjects.ECG_EMG_PROLONGTIME:
                    instanceIndex += 23;  break;
                case (int)DaliObjects.ECG_EMG_DURATIONTEST_RESULT:
                    instanceIndex += 24; break;
                case (int)DaliObjects.ECG_EMG_LAMPOPERATIONTIME:
                    instanceIndex += 25; break;
                case (int)DaliObjects.ECG_EMG_LAMPEMERGENCYTIME:
                    instanceIndex += 26; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_LEVEL:
                    instanceIndex += 27; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_MINLEVEL:
                    instanceIndex += 28; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_MAXLEVEL:
                    instanceIndex += 29; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_DURATION:
                    instanceIndex += 30; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_FEATURES:
                    instanceIndex += 31; break;
                case (int)DaliObjects.ECG_EMG_EMERGENCY_TIME:
                    instanceIndex += 32; break;
                case (int)DaliObjects.ECG_EMG_FADERATE:
                    // ECG_EMG_FADERATE adds 9, the same as ECG_FADERATE and ECG_SET_SFAIL_LVL, so
                    // these three get the same number for one unit.
                    instanceIndex += 9; break;
                case (int)DaliObjects.INSTANCE_INHIBIT:
                    // The instance commands add 10 to 17 and then 21 to 25 to the instance base.
                    // No instance case uses 18 to 20. Example: port 0, unit 1, instanceIdx 0,
                    // bitIdx 0 and INSTANCE_STOP_TEST give 14000 + 10 + 14 = 14024.
                    instanceIndex += 10; break;
                case (int)DaliObjects.INSTANCE_RE_LIGHT_RESET_INHIBIT:
                    instanceIndex += 11; break; 
                case (int)DaliObjects.INSTANCE_START_FUNCTEST:
                    instanceIndex += 12; break;
                case (int)DaliObjects.INSTANCE_START_DURATIONTEST:
                    instanceIndex += 13; break;
                case (int)DaliObjects.INSTANCE_STOP_TEST:
                    instanceIndex += 14; break;
                case (int)DaliObjects.INSTANCE_TEST_FUNCTEST_DONEFLAG:
                    instanceIndex += 15; break;
                case (int)DaliObjects.INSTANCE_RESET_TEST_DURATIONTEST_DONEFLAG:
                    instanceIndex += 16; break;
                case (int)DaliObjects.INSTANCE_RESET_LAMP_HOUR_OPERATING_TIME:
                    instanceIndex += 17; break;
                case (int)DaliObjects.INSTANCE_STORE_TEST_EXECUTION_TIMEOUT:
                    instanceIndex += 21; break;
                case (int)DaliObjects.INSTANCE_STORE_PROLONG_TIME:
                    instanceIndex += 22; break;
                case (int)DaliObjects.INSTANCE_STORE_FUNCTION_INTERVAL:
                    instanceIndex += 23; break;
                case (int)DaliObjects.INSTANCE_STORE_DURATION_INTERVAL:
                    instanceIndex += 24; break;
                case (int)DaliObjects.INSTANCE_STORE_EMERGENCY_LEVEL:
                    instanceIndex += 25; break;
                // Instance offsets are not in order, and some, such as 1, 2, 3 and 23 to 25,
                // repeat numbers used by other instance signals. Check the whole list before
                // adding or moving one.
                case (int)DaliObjects.INSTANCE_EMG_FAIL_STATUS:
                    instanceIndex += 38; break;
                case (int)DaliObjects.INSTANCE_EMG_MODE:
                    instanceIndex += 39; break;
                case (int)DaliObjects.INSTANCE_EMG_STATUS:
                    // INSTANCE_EMG_STATUS adds 1, and the next duration test and function test
                    // interval cases below add 2 and 3. These are the only instance offsets under
                    // the command range that starts at 10.
                    instanceIndex += 1; break;
                case (int)DaliObjects.INSTANCE_EMG_BATTERYCHARGE:
                    instanceIndex += 40; break;
                case (int)DaliObjects.INSTANCE_EMG_NEXT_FUNCTION_TEST:
                    instanceIndex += 41; break;
                case (int)DaliObjects.INSTANCE_EMG_NEXT_DURATION_TEST:
                    instanceIndex += 2; break;
                case (int)DaliObjects.INSTANCE_EMG_FUNCTION_TEST_INTERVAL:
                    instanceIndex += 3; break;
                case (int)DaliObjects.INSTANCE_EMG_DURATION_TEST_INTERVAL:
                    instanceIndex += 42; break;
                case (int)DaliObjects.INSTANCE_EMG_TEST_EXECUTION_TIMEOUT:
                    instanceIndex += 43; break;
                case (int)DaliObjects.INSTANCE_EMG_PROLONG_TIME:
                    // INSTANCE_EMG_PROLONG_TIME adds 44, the largest instance offset in this
                    // switch.
                    instanceIndex += 44; break;
                case (int)DaliObjects.INSTANCE_EMG_DURATION_TEST_RESULT:
                    // The duration test result, total operation time and emergency load level
                    // cases add 23 to 25. These are the same offsets as
                    // INSTANCE_STORE_FUNCTION_INTERVAL, INSTANCE_STORE_DURATION_INTERVAL and
                    // INSTANCE_STORE_EMERGENCY_LEVEL.
                    instanceIndex += 23; break;
                case (int)DaliObjects.INSTANCE_EMG_TOTAL_OPERATION_TIME:
                    instanceIndex += 24; break;
                case (int)DaliObjects.INSTANCE_EMGLOAD_EMERGENCYLEVEL:
                    instanceIndex += 25; break;
                case (int)DaliObjects.INSTANCE_EMGLOAD_MINLEVEL:
                    instanceIndex += 31; break;
                
                //GROUP SIGNALS
                case (int)DaliObjects.GROUP_ARC_POWER_LVL:
                    // Group offsets are added to the group base. Example: port 1, group 0 and
                    // GROUP_SYSFAILURE_LEVEL give 7000 + 0 + 6409 = 13409.
                    instanceIndex += 6400; break;              
                case (int)DaliObjects.GROUP_ARC_POWERONOFF:
                    instanceIndex += 6400; break;
                case (int)DaliObjects.GROUP_STEP:
                    instanceIndex += 6401; break;
                case (int)DaliObjects.GROUP_RECALL_MINLEVEL:
                    instanceIndex += 6402; break;
                case (int)DaliObjects.GROUP_RECALL_MAXLEVEL:
                    instanceIndex += 6403; break;
                case (int)DaliObjects.GROUP_GOTO_SCENE:
                    // GROUP_GOTO_SCENE and the two scene cases after it reuse 6401 to 6403 from
                    // the step and recall cases above.
                    instanceIndex += 6401; break;
                case (int)DaliObjects.GROUP_STORE_CURRLEVEL_ASSCENE:
                    instanceIndex += 6402; break;
                case (int)DaliObjects.GROUP_CLEARREMOVE_SCENE:
                    instanceIndex += 6403; break;
                case (int)DaliObjects.GROUP_FADETIME:
                    instanceIndex += 6404; break;
                case (int)DaliObjects.GROUP_FADERATE:
                    instanceIndex += 6405; break;
                case (int)DaliObjects.GROUP_MINLVL:
                    instanceIndex += 6406; break;
                case (int)DaliObjects.GROUP_MAXLVL:
                    instanceIndex += 6407; break;
                case (int)DaliObjects.GROUP_POWERON_LVLTIME:
                    instanceIndex += 6408; break;
                case (int)DaliObjects.GROUP_SYSFAILURE_LEVEL:
                    instanceIndex += 6409; break;
                case (int)DaliObjects.GROUP_EMERGENCYSTATUS:
                    // GROUP_EMERGENCYSTATUS reuses 6400. GROUP_EMG_EMERGENCY_TIME below reuses
                    // 6404 from GROUP_FADETIME.
                    instanceIndex += 6400; break;

                // This is the last group case. With offsets of 6409 or less and a stride of 20,
                // group 19 ends at 380 + 6409 = 6789, which is still under the broadcast offsets.
                case (int)DaliObjects.GROUP_EMG_EMERGENCY_TIME:
                    instanceIndex += 6404; break;


                //BROADCAST SIGNALS
                case (int)DaliObjects.BDCAST_ARC_POWER_LVL:
                    // Broadcast offsets repeat the group layout 400 higher. Example: port 1 and
                    // BDCAST_MAXLVL give 7000 + 6807 = 13807, below 14000, where port 2 begins.
                    instanceIndex += 6800; break;               
                case (int)DaliObjects.BDCAST_ARC_POWERONOFF:
                    instanceIndex += 6800; break;
                case (int)DaliObjects.BDCAST_STEP:
                    instanceIndex += 6801; break;
                case (int)DaliObjects.BDCAST_RECALL_MINLEVEL:
                    instanceIndex += 6802; break;
                case (int)DaliObjects.BDCAST_RECALL_MAXLEVEL:
                    instanceIndex += 6803; break;
                case (int)DaliObjects.BDCAST_GOTO_SCENE:
                    instanceIndex += 6801; break;
                case (int)DaliObjects.BDCAST_STORE_CURRLEVEL_ASSCENE:
                    instanceIndex += 6802; break;
                case (int)DaliObjects.BDCAST_CLEARREMOVE_SCENE:
                    instanceIndex += 6803; break;
                case (int)DaliObjects.BDCAST_FADETIME:
                    instanceIndex += 6804; break;
                case (int)DaliObjects.BDCAST_FADERATE:
                    instanceIndex += 6805; break;
                case (int)DaliObjects.BDCAST_MINLVL:
                    instanceIndex += 6806; break;
                case (int)DaliObjects.BDCAST_MAXLVL:
                    instanceIndex += 6807; break;
                case (int)DaliObjects.BDCAST_POWERON_LVLTIME:
                    instanceIndex += 6808; break;
                case (int)DaliObjects.BDCAST_SYSFAILURE_LEVEL:
                    instanceIndex += 6809; break;
                case (int)DaliObjects.BDCAST_EMERGENCYSTATUS:
                    instanceIndex += 6800; break;
                case (int)DaliObjects.BDCAST_EMG_EMERGENCY_TIME:
                    // The switch has no default case. A signal that matches none of the cases adds
                    // nothing, so the result is the base from the first switch alone.
                    instanceIndex += 6804; break;

            }
            // The result is not checked against any range. Large port, unit or instance indexes
            // give numbers past the blocks described above.
            return instanceIndex;
        }

        /// <summary>
        /// Builds the BACnet object name as a prefix that marks the type, port and index, followed
        /// by a fixed text for the signal. Example: unit 5 on a port whose string is "A" gives
        /// "UA05_Max Level".
        /// </summary>
        private string GetBACNameFromIndex(int idx,int signalSpecIndex, DaliPortType port, DaliSignalType signalType,  DaliFailSignalMode mode = DaliFailSignalMode.COMM_BALLAST, int instanceIdx = -1)
        {
            // Every branch of the first switch sets this prefix. It reaches the result only when a
            // case of the second switch matches.
            string signalpreffix;
            //(Ej: U[PORT]XX_[NAME]) 
            switch (signalType)
            {
                // ECG and ERROR share the U prefix, so an error signal and an ECG signal of one
                // unit differ only by the text after it.
                case DaliSignalType.ECG:
                case DaliSignalType.ERROR:
                    // PadLeft only adds zeros and never cuts digits, so index 7 becomes "07" but
                    // 123 stays "123".
                    signalpreffix = "U" + JalvirixDali.GetPortTypeString(port) + idx.ToString().PadLeft(2, '0') + "_";
                    break;
                case DaliSignalType.GROUP:
                    // Groups use G with the same two-digit padding. Group 3 on a port whose string
                    // is "A" gives "GA03_".
                    signalpreffix = "G" + JalvirixDali.GetPortTypeString(port) + idx.ToString().PadLeft(2, '0') + "_";
                    break;
                case DaliSignalType.INSTANCE:
                    // Instance names carry both the unit and the instance index. With the default
                    // instanceIdx of -1, the text "-1" is used as it stands, because it is already
                    // two characters long.
                    signalpreffix = "I" + JalvirixDali.GetPortTypeString(port) + idx.ToString().PadLeft(2, '0') + "_" + instanceIdx.ToString().PadLeft(2, '0') + "_";
                    break;
                case DaliSignalType.BDCAST:
                    // Broadcast names have no index, so every broadcast signal on a port differs
                    // only by the text that follows.
                    signalpreffix = "B" + JalvirixDali.GetPortTypeString(port) + "_";
                    break;
                default:
                    // An unknown signal type gives no prefix, so the name is only the signal text.
                    signalpreffix = "";
                    break;
            }
            // Each case returns at once, so the signal text is always the end of the name.
            // signalSpecIndex holds the same kind of DaliObjects value that GetBACInstanceFromUnit
            // takes as idxSignal, and the two switches list mostly the same cases.
            switch (signalSpecIndex)
            {
                case (int)DaliObjects.COMMERR:
                    // Only the COMM mode gives the short text. Every other mode, including the
                    // default COMM_BALLAST, gives the combined text.
                    return signalpreffix + ((mode == DaliFailSignalMode.COMM) ? "Comm. Error" : "CommErr, Ballast/Lamp Fail");
                case (int)DaliObjects.ECGSTATUS:
                    return signalpreffix + "Update All ECG Status";
                case (int)DaliObjects.ACTUALLVL:
                    return signalpreffix + "Ballast Status";
                case (int)DaliObjects.ECG_STATUS:
                    return signalpreffix + "Actual Level";
                case (int)DaliObjects.ECG_TYPE:
                    return signalpreffix + "Device Type";
                case (int)DaliObjects.ECG_PHYSICAL_MINLVL:
                    return signalpreffix + "Physical Minimum Level";              
                case (int)DaliObjects.ECG_MIN_LVL:
                    return signalpreffix + "Min Level"; 
                case (int)DaliObjects.ECG_MAX_LVL:
                    return signalpreffix + "Max Level";
                case (int)DaliObjects.ECG_PON_LVL:
                    return signalpreffix + "Power On Level";
                case (int)DaliObjects.ECG_SFAIL_LVL:
                    return signalpreffix + "System Failure Level";
                case (int)DaliObjects.ECG_FADETIME:
                    return signalpreffix + "Fade Time";
                case (int)DaliObjects.ECG_FADERATE:
                    return signalpreffix + "Fade Rate";
                // The same text appears for unit, group and broadcast commands, so only the prefix
                // tells the names apart. ECG_ARC_POWERLVL for unit 2 and GROUP_ARC_POWER_LVL for
                // group 2 on port "A" give "UA02_Arc Power Level" and "GA02_Arc Power Level".
                case (int)DaliObjects.ECG_ARC_POWERLVL:
                    return signalpreffix + "Arc Power Level";
                case (int)DaliObjects.ECG_ARC_POWERONOFF:
                    return signalpreffix + "Arc Power Off / On";  
                case (int)DaliObjects.ECG_STEP:
                    return signalpreffix + "Step Down / Up";
                case (int)DaliObjects.ECG_RECALL_MINLEVEL:
                    return signalpreffix + "Recall Min Level";
                case (int)DaliObjects.ECG_RECALL_MAXLEVEL:
                    return signalpreffix + "Recall Max Level";
                case (int)DaliObjects.ECG_GOTO_SCENE:
                    return signalpreffix + "Go to Scene";
                case (int)DaliObjects.ECG_STORE_CURRLVL_ASSCENE:
                    return signalpreffix + "Store Current Lvl as Scene";
                case (int)DaliObjects.ECG_CLEARREMOVE_SCENE:
                    return signalpreffix + "Clear/Remove Scene"; 
                case (int)DaliObjects.ECG_ADD_TODALIGROUP:
                    return signalpreffix + "Add to DALI Group";
                case (int)DaliObjects.ECG_REMOVE_FROMDALIGROUP:
                    return signalpreffix + "Remove from DALI Group";
                case (int)DaliObjects.ECG_SET_FADETIME:
                    return signalpreffix + "Set Fade Time";
                case (int)DaliObjects.ECG_SET_FADERATE:
                    return signalpreffix + "Set Fade Rate";
                case (int)DaliObjects.ECG_SET_MINLVL:
                    return signalpreffix + "Set Min Level";               
                case (int)DaliObjects.ECG_SET_MAXLVL:
                    return signalpreffix + "Set Max Level";
                case (int)DaliObjects.ECG_SET_POWERONLVL:
                    return signalpreffix + "Set Power-on Level";
                case (int)DaliObjects.ECG_SET_SFAIL_LVL:
                    return signalpreffix + "Set System-failure Level";             
                case (int)DaliObjects.ECG_BURNINTIME_PERIOD:
                    return signalpreffix + "Burn-in time period";
                case (int)DaliObjects.ECG_EMG_FAIL_STATUS:
                    return signalpreffix + "Failure Status";
                case (int)DaliObjects.ECG_EMG_MODE:
                    return signalpreffix + "Emergency Mode";
                case (int)DaliObjects.ECG_EMG_STATUS:
                    return signalpreffix + "Emergency Status";
                case (int)DaliObjects.ECG_EMG_BATTCHARGE:
                    return signalpreffix + "Emergency Battery Charge";
                case (int)DaliObjects.ECG_EMG_FUNCTEST_TIMING:
                    return signalpreffix + "Next Function Test";
                case (int)DaliObjects.ECG_EMG_FUNCTEST_INTERVAL:
                    return signalpreffix + "Next Duration Test";
                case (int)DaliObjects.ECG_EMG_DURATIONTEST_INTERVAL:
                    return signalpreffix + "Function Test Interval";
                case (int)DaliObjects.ECG_EMG_TESTEXE_TIMEOUT:
                    return signalpreffix + "Duration Test Interval";
                case (int)DaliObjects.ECG_EMG_PROLONGTIME:
                    return signalpreffix + "Test Execution Timeout";
                case (int)DaliObjects.ECG_EMG_DURATIONTEST_RESULT:
                    return signalpreffix + "Prolong Time";
                case (int)DaliObjects.ECG_EMG_LAMPOPERATIONTIME:
                    return signalpreffix + "Duration Test Result";
                case (int)DaliObjects.ECG_EMG_LAMPEMERGENCYTIME:
                    return signalpreffix + "Lamp Total Operation Time";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_LEVEL:
                    return signalpreffix + "Emergency Level";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_MINLEVEL:
                    return signalpreffix + "Emergency Min Level";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_MAXLEVEL:
                    return signalpreffix + "Emergency Max Level";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_DURATION:
                    return signalpreffix + "Rated Duration";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_FEATURES:
                    return signalpreffix + "Features";
                case (int)DaliObjects.ECG_EMG_EMERGENCY_TIME:
                    return signalpreffix + "Lamp Emergency Time";
                case (int)DaliObjects.ECG_EMG_FADERATE:
                    return signalpreffix + "Rest";               
                
                case (int)DaliObjects.INSTANCE_INHIBIT:
                    return signalpreffix + "Inhibit";               
                case (int)DaliObjects.INSTANCE_RE_LIGHT_RESET_INHIBIT:
                    return signalpreffix + "Re-Light/Reset Inhibit";
                case (int)DaliObjects.INSTANCE_START_FUNCTEST:
                    return signalpreffix + "Start Function Test";
                case (int)DaliObjects.INSTANCE_START_DURATIONTEST:
                    return signalpreffix + "Start Duration Test";
                case (int)DaliObjects.INSTANCE_STOP_TEST:
                    return signalpreffix + "Stop Test";
                case (int)DaliObjects.INSTANCE_TEST_FUNCTEST_DONEFLAG:
                    return signalpreffix + "Reset Function T. Done Fl.";
                case (int)DaliObjects.INSTANCE_RESET_TEST_DURATIONTEST_DONEFLAG:
                    return signalpreffix + "Reset Duration T. Done Fl.";
                case (int)DaliObjects.INSTANCE_RESET_LAMP_HOUR_OPERATING_TIME:
                    return signalpreffix + "Reset Lamp Time";
                case (int)DaliObjects.INSTANCE_STORE_TEST_EXECUTION_TIMEOUT:
                    return signalpreffix + "Store T. Execution Timeout";               
                case (int)DaliObjects.INSTANCE_STORE_PROLONG_TIME:
                    return signalpreffix + "Store Prolong Time";                
                case (int)DaliObjects.INSTANCE_STORE_FUNCTION_INTERVAL:
                    return signalpreffix + "Store Function T. Interval";
                case (int)DaliObjects.INSTANCE_STORE_DURATION_INTERVAL:
                    return signalpreffix + "Store Duration T. Interval";
                case (int)DaliObjects.INSTANCE_STORE_EMERGENCY_LEVEL:
                    return signalpreffix + "Store Emergency Level";
                case (int)DaliObjects.INSTANCE_EMG_FAIL_STATUS:
                    return signalpreffix + "Failure Status";
                case (int)DaliObjects.INSTANCE_EMG_MODE:
                    return signalpreffix + "Gear Type";
                case (int)DaliObjects.INSTANCE_EMG_STATUS:
                    return signalpreffix + "Dimming Curve";
                case (int)DaliObjects.INSTANCE_EMG_BATTERYCHARGE:
                    return signalpreffix + "Possible Operating Modes";
                case (int)DaliObjects.INSTANCE_EMG_NEXT_FUNCTION_TEST:
                    return signalpreffix + "Features";
                case (int)DaliObjects.INSTANCE_EMG_NEXT_DURATION_TEST:
                    return signalpreffix + "Reference Running";
                case (int)DaliObjects.INSTANCE_EMG_FUNCTION_TEST_INTERVAL:
                    return signalpreffix + "Current Protector";
                case (int)DaliObjects.INSTANCE_EMG_DURATION_TEST_INTERVAL:
                    return signalpreffix + "Operating Mode";
                case (int)DaliObjects.INSTANCE_EMG_TEST_EXECUTION_TIMEOUT:
                    return signalpreffix + "Fast Fade Time";
                case (int)DaliObjects.INSTANCE_EMG_PROLONG_TIME:
                    return signalpreffix + "Min Fast Fade Time";                   
                case (int)DaliObjects.INSTANCE_EMG_DURATION_TEST_RESULT:
                    return signalpreffix + "Reference System Power";
                case (int)DaliObjects.INSTANCE_EMG_TOTAL_OPERATION_TIME:
                    return signalpreffix + "Enable/Disable Curr. Prot.";
                case (int)DaliObjects.INSTANCE_EMGLOAD_EMERGENCYLEVEL:
                    return signalpreffix + "Select Dimming Curve";
                case (int)DaliObjects.INSTANCE_EMGLOAD_MINLEVEL:
                    return signalpreffix + "Store Fast Fade Time";
                // Group commands reuse the unit texts for arc power, step, recall and scenes. The
                // group fade, level and failure signals take the "Set ..." texts of the unit
                // setters.
                case (int)DaliObjects.GROUP_ARC_POWER_LVL:
                    return signalpreffix + "Arc Power Level";
                case (int)DaliObjects.GROUP_ARC_POWERONOFF:
                    return signalpreffix + "Arc Power Off / On";
                case (int)DaliObjects.GROUP_STEP:
                    return signalpreffix + "Step Down / Up";
                case (int)DaliObjects.GROUP_RECALL_MINLEVEL:
                    return signalpreffix + "Recall Min Level";
                case (int)DaliObjects.GROUP_RECALL_MAXLEVEL:
                    return signalpreffix + "Recall Max Level";
                case (int)DaliObjects.GROUP_GOTO_SCENE:
                    return signalpreffix + "Go to Scene";
                case (int)DaliObjects.GROUP_STORE_CURRLEVEL_ASSCENE:
                    return signalpreffix + "Store Current Lvl as Scene";
                case (int)DaliObjects.GROUP_CLEARREMOVE_SCENE:
                    return signalpreffix + "Clear/Remove Scene";
                case (int)DaliObjects.GROUP_FADETIME:
                    return signalpreffix + "Set Fade Time";
                case (int)DaliObjects.GROUP_FADERATE:
                    return signalpreffix + "Set Fade Rate";
                case (int)DaliObjects.GROUP_MINLVL:
                    return signalpreffix + "Set Min Level";
                case (int)DaliObjects.GROUP_MAXLVL:
                    return signalpreffix + "Set Max Level";
                case (int)DaliObjects.GROUP_POWERON_LVLTIME:
                    return signalpreffix + "Set Power-on Level";
                case (int)DaliObjects.GROUP_SYSFAILURE_LEVEL:
                    return signalpreffix + "Set System-failure Level";
                case (int)DaliObjects.GROUP_EMERGENCYSTATUS:
                    return signalpreffix + "Burn-in time Status";

                case (int)DaliObjects.GROUP_EMG_EMERGENCY_TIME:
                    return signalpreffix + "Burn-in time";

                // Broadcast names carry no index. Example: BDCAST_MINLVL on port "A" gives "BA_Set
                // Min Level".
                case (int)DaliObjects.BDCAST_ARC_POWER_LVL:
                    return signalpreffix + "Arc Power Level";
                case (int)DaliObjects.BDCAST_ARC_POWERONOFF:
                    return signalpreffix + "Arc Power Off / On";
                // This case and the store-as-scene case below word their text differently from the
                // unit and group cases, as "Step Up / Down" and "Store Current Level as Scene".
                case (int)DaliObjects.BDCAST_STEP:
                    return signalpreffix + "Step Up / Down";
                case (int)DaliObjects.BDCAST_RECALL_MINLEVEL:
                    return signalpreffix + "Recall Min Level";
                case (int)DaliObjects.BDCAST_RECALL_MAXLEVEL:
                    return signalpreffix + "Recall Max Level";
                case (int)DaliObjects.BDCAST_GOTO_SCENE:
                    return signalpreffix + "Go to Scene";
                case (int)DaliObjects.BDCAST_STORE_CURRLEVEL_ASSCENE:
                    return signalpreffix + "Store Current Level as Scene";
                case (int)DaliObjects.BDCAST_CLEARREMOVE_SCENE:
                    return signalpreffix + "Clear/Remove Scene";
                case (int)DaliObjects.BDCAST_FADETIME:
                    return signalpreffix + "Set Fade Time";
                case (int)DaliObjects.BDCAST_FADERATE:
                    return signalpreffix + "Set Fade Rate";
                case (int)DaliObjects.BDCAST_MINLVL:
                    return signalpreffix + "Set Min Level";
                case (int)DaliObjects.BDCAST_MAXLVL:
                    return signalpreffix + "Set Max Level";
                case (int)DaliObjects.BDCAST_POWERON_LVLTIME:
                    return signalpreffix + "Set Power-on Level";
                case (int)DaliObjects.BDCAST_SYSFAILURE_LEVEL:
                    return signalpreffix + "Set System-failure Level";
                case (int)DaliObjects.BDCAST_EMERGENCYSTATUS:
                    return signalpreffix + "Burn-in time Status";
                case (int)DaliObjects.BDCAST_EMG_EMERGENCY_TIME:
                    return signalpreffix + "Burn-in time";

                // These input signals have names but no offset case in GetBACInstanceFromUnit, so
                // their instance number is the bare base.
                case (int)DaliObjects.INSTANCE_OCCUPANCY:
                    return signalpreffix + "Occupancy InputValue";
                case (int)DaliObjects.INSTANCE_LIGHT:
                    return signalpreffix + "Light InputValue";
                case (int)DaliObjects.INSTANCE_PUSH_PRESS_RELEASE:
                    return signalpreffix + "Push button Input Value-Release";
                case (int)DaliObjects.INSTANCE_PUSH_PRESS_DOWN:
                    return signalpreffix + "Push button Input Value-Pressed";
                   
                case (int)DaliObjects.INSTANCE_PUSH_SHORT_PRESS:
                    return signalpreffix + "Push button Input Value-Short Press";
                case (int)DaliObjects.INSTANCE_PUSH_DOUBLE_PRESS:
                    return signalpreffix + "Push button Input Value-Double Press";
                case (int)DaliObjects.INSTANCE_PUSH_LONG_PRESS_START:
                    return signalpreffix + "Push button Input Value-Long press Start";
                case (int)DaliObjects.INSTANCE_PUSH_LONG_PRESS_REPEAT:
                    return signalpreffix + "Push button Input Value-Long press Repeat";
                case (int)DaliObjects.INSTANCE_PUSH_LONG_PRESS_STOP:
                    return signalpreffix + "Push button Input Value-Long Press Stop";
                case (int)DaliObjects.INSTANCE_PUSH_BUTTON_STUCK:
                    return signalpreffix + "Push button Input Value-Button stuck";
                case (int)DaliObjects.INSTANCE_ABSOLUTE_INPUT:
                    return signalpreffix + "Absolute input";

                // An unknown signal returns an empty string, even when a prefix was built. Callers
                // get no name rather than a name made of the prefix alone.
                default:
                    return ""; 

            }
        }
      
        /// <summary>
        /// Create signals to external server
        /// </summary>
        /// <param name="portIndex"></param>
        /// <param name="group"></param>
        /// <param name="configID"></param>

        private void CreateSignalsWithParamsGroup(int portIndex, DaliGroup group, int configID)
        {
            // Creates the 14 BACnet command objects for one group, then the 14 matching objects on
            // the DALI side, in the same signal order.
            int idxConf;
            // All 28 objects created here carry the GROUP type and group.Index. portIndex is
            // passed unchanged to both sides.
            DaliSignalType signalType = DaliSignalType.GROUP;

            // A configID of -1 appends the objects after the existing ones. Any other value writes
            // them starting at that slot.
            if (configID == -1)
                idxConf = mInternal.BacObjects.Count;
            else
                idxConf = configID;

            //Group signals

            CreateDALIBacNetObject(group.Index,
                       -1, 
                       SIG_BAC_DALI_GROUP_ARCPOWER_LVL, //73
                       portIndex, 
                       idxConf++, 
                       signalType, 
                       BacnetType.AO, 
                       true,
                       SIG_BAC_DALI_BDCAST_SET_FADETIME,
                       0xFF,
                       false, 
                       false);

            // The on/off, step and recall commands are binary outputs. Level, scene and setter
            // commands are analog outputs and pass 0xFF instead of a per-command value.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_ARC_POWERONOFF, //74
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.BO,
                       true,
                       -1,
                       0x02,
                       false, 
                       false);
            // Each call passes group.Index, -1, a signal constant, the port and the next slot from
            // idxConf++, so slots follow the order of the calls. Example: with 10 BACnet objects
            // already present and configID -1, arc power level takes slot 10, on/off takes 11 and
            // this step command takes 12.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_STEP_UPDOWN, //75
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.BO,
                       true,
                       -1,
                       0x03,
                       false, 
                       false);
            // The four binary outputs each pass -1 as the ninth argument and their own value, from
            // 0x02 to 0x05, as the tenth. The last two arguments are false for every object in
            // this method.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_RECALL_MINLEVEL, //76
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.BO,
                       true,
                       -1,
                       0x04,
                       false, 
                       false);
            // Moving or removing a call shifts the slot of every object after it. The DALI calls
            // at the end must then change the same way to keep the two lists in step.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL, //77
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.BO,
                       true,
                       -1,
                       0x05,
                       false, 
                       false);

            // The three scene commands pass the same ninth argument,
            // SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, together with 0xFF.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_GOTO_SCENE, //78
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO, 
                       true,
                       SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                       0xFF,
                       false, 
                       false);

            // In the example that starts at slot 10, go to scene took slot 15 and this store
            // command takes 16.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, //79
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO, 
                       true,
                       SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                       0xFF,
                       false, 
                       false);

            // With the same start, clear/remove scene takes slot 17 and is the last command before
            // the setters.
            CreateDALIBacNetObject(group.Index,
                       -1,                       
                       SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE, //80
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO, 
                       true,
                       SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                       0xFF,
                       false, 
                       false);
            //Setter group

            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_FADETIME, //81
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                       0xFF,
                       false, 
                       false);
            // The two fade setters take slots 18 and 19 in the example that starts at 10. Like the
            // scene commands, they pass the scene constant as the ninth argument.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_FADERATE, //82
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                       0xFF,
                       false, 
                       false);
            // From here on, the ninth argument goes back to SIG_BAC_DALI_BDCAST_SET_FADETIME, as
            // in the arc power level call at the top.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_MINLVL, //83
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_SET_FADETIME,
                       0xFF,
                       false, 
                       false);
            // The max level setter follows min level at the next slot, 21 in the example that
            // starts at 10.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_MAXLVL, //84
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_SET_FADETIME,
                       0xFF,
                       false, 
                       false);
            // In the example that starts at 10, this is slot 22. The system-failure setter after
            // it takes 23, which is 10 + 13.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME, //85
                       portIndex,
                       idxConf++,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_SET_FADETIME,
                       0xFF,
                       false,
                       false);
            // This is the last object, so idxConf is not incremented here. The objects take the
            // slots idxConf to idxConf + 13.
            CreateDALIBacNetObject(group.Index,
                       -1,
                       SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL, //86
                       portIndex,
                       idxConf,
                       signalType,
                       BacnetType.AO,
                       true,
                       SIG_BAC_DALI_BDCAST_SET_FADETIME,
                       0xFF,
                       false, 
                       false);
            // The index restarts for the DALI-side list, which has its own count. When a configID
            // is given, both lists start at the same slot.
            if (configID == -1)
                idxConf = mExternal.DlObjects.Count;
            else
                idxConf = configID;
            // The codes from 128 to 141 run in step with the BACnet objects above. A code and its
            // signal constant must stay on the same line, and the order must match the BACnet
            // calls.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 128, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // Each DALI call passes the slot, portIndex, group.Index in fourth place, a code, the
            // matching SIG_BAC_DALI_GROUP constant, the GROUP type and DaliReadType.NONE. The
            // other arguments are the same on every line. Example: on/off gets code 129 and, with
            // 20 DALI objects already present, slot 21.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 129, SIG_BAC_DALI_GROUP_ARC_POWERONOFF, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // With configID -1, the DALI slots start from mExternal.DlObjects.Count, which may
            // differ from the BACnet count. A BACnet object and its DALI partner can then sit at
            // different slots, while the signal constant is the same on both sides.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 130, SIG_BAC_DALI_GROUP_STEP_UPDOWN, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 131, SIG_BAC_DALI_GROUP_RECALL_MINLEVEL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // Codes rise by one per call, in the same order as the BACnet objects, so code minus
            // 128 gives the position inside the group. Code 132 is the fifth command, recall max
            // level.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 132, SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 133, SIG_BAC_DALI_GROUP_GOTO_SCENE, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // This line passes SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, the same constant as
            // the BACnet store call, under code 134.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 134, SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 135, SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // The setter codes 136 to 141 follow the scene codes without a gap.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 136, SIG_BAC_DALI_GROUP_SET_FADETIME, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 137, SIG_BAC_DALI_GROUP_SET_FADERATE, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // With a configID of 40, this min level setter writes slot 50 on the DALI side, the
            // same slot its BACnet partner got, since both sides start at configID.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 138, SIG_BAC_DALI_GROUP_SET_MINLVL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 139, SIG_BAC_DALI_GROUP_SET_MAXLVL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // Power-on level uses code 140, and the system-failure setter on the next call ends
            // the group at code 141.
            mExternal.CreateDaliObject(idxConf++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 140, SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
            // As on the BACnet side, the last call uses idxConf without incrementing it.
            mExternal.CreateDaliObject(idxConf, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 141, SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL, DaliSignalType.GROUP, DaliReadType.NONE, -1, false);
        }
    }
}
