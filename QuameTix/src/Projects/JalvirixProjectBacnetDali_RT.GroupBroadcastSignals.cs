/*
 * Builds the paired internal BACnet objects and external DALI objects for one DALI group, or for
 * the broadcast address, on a port. CreateSignalsWithParamsGroup and
 * CreateSignalsWithParamsBroadcast each add a fixed run of internal objects through
 * CreateDALIBacNetObject. They then add an equally long run of external objects through
 * mExternal.CreateDaliObject, and each external call names the internal signal constant created at
 * the same position. With a configID, both runs start at that index; with -1, each run starts at
 * the current count of its own list. The group path asks GetInputAndInstanceIndex for a light-type
 * input instance bound to the group, and only if one is found adds one extra internal and external
 * pair.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using PeterO.Cbor;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.DALI;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.Inputs;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {




































        // LUMINARY RT 


















 
        private void CreateSignalsWithParamsGroup(int portIndex, DaliGroup group, int configID)
        {
           // Running index for the new objects, raised after each call; it is set twice, once for
           // the internal run and once for the external run.
           int idx;

            // With configID == -1 the objects are appended after the existing internal objects.
            // For example, with 40 BacObjects the mandatory group objects take indices 40 to 53,
            // the optional light-active object 54, and the three colour objects 54 to 56 without
            // an input or 55 to 57 with one. Any other configID is used as the first index as it
            // stands.
            if (configID == -1)
                idx = mInternal.BacObjects.Count;
            else
                idx = configID;
            // Both stay -1 unless a matching input instance is found; they are only used by the
            // optional external instance signal further down.
            int inputDeviceIndex, instanceIndex;
            // The lookup has to run before any object is created, because its result decides
            // whether the optional pair is inserted in the middle of both runs. That insertion
            // shifts the indices of the three colour objects that follow.
            bool existInput = GetInputAndInstanceIndex(out inputDeviceIndex, out instanceIndex,portIndex, DaliSignalType.GROUP, group.Index);
            // DALI GROUP
            DaliSignalType signalType = DaliSignalType.GROUP;
            // Fourteen mandatory group objects follow, all taking the group's index and -1 as the
            // first two arguments. Analog outputs pass 255 as the tenth argument; the binary
            // outputs pass 2, 3, 4 and 5 instead. The trailing false, false differ from the
            // broadcast method, which passes true, true.
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_ARC_POWERONOFF, portIndex, idx++, signalType, BacnetType.BO, true, -1, 2, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_STEP_UPDOWN, portIndex, idx++, signalType, BacnetType.BO, true, -1, 3, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_RECALL_MINLEVEL, portIndex, idx++, signalType, BacnetType.BO, true, -1, 4, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL, portIndex, idx++, signalType, BacnetType.BO, true, -1, 5, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_GOTO_SCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_FADETIME, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_FADERATE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_MINLVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_MAXLVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, false, false);
            // opcionales
            if (existInput)
                CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_LIGHT_ACTIVE, portIndex, idx++, signalType, BacnetType.AI, true, -1, 255, false, false);
            // The three colour objects pass false as the eighth argument, where every mandatory
            // object passes true, and -1 in the slot that the mandatory analog outputs fill with a
            // signal constant.
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_ARC_COL_LVL, portIndex, idx++, signalType, BacnetType.AO, false, -1, 255, false, false);
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_ARC_COL_WHITE_LVL, portIndex, idx++, signalType, BacnetType.AO, false, -1, 255, false, false);
            // The last call does not raise idx; the index is reassigned for the external run right
            // after, so the leftover value is never used.
            CreateDALIBacNetObject(group.Index, -1, SIG_BAC_DALI_GROUP_COL_STEP_WARM_COOL, portIndex, idx, signalType, BacnetType.BO, false, -1, 255, false, false);
            // The external run starts again from configID, or from the current DlObjects count.
            // When a configID is given, the internal and external objects of the same signal
            // therefore get the same index; with -1 the two lists can be at different positions.
            if (configID == -1)
                idx = mExternal.DlObjects.Count;
            else
                idx = configID;
            // señales externas
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_LEVEL, SIG_BAC_DALI_GROUP_ARCPOWER_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            // Each external call pairs a constant in the eleventh argument with the internal
            // signal of the same position in the run above. The order of these calls must match
            // the internal calls so that the running indices line up as well.
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_WHITE_RGBW, SIG_BAC_DALI_GROUP_ARC_POWERONOFF, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER, SIG_BAC_DALI_GROUP_STEP_UPDOWN, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL, SIG_BAC_DALI_GROUP_RECALL_MINLEVEL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW, SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON, SIG_BAC_DALI_GROUP_GOTO_SCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW, SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL, SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW, SIG_BAC_DALI_GROUP_SET_FADETIME, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MIN_RANGE, SIG_BAC_DALI_GROUP_SET_FADERATE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MAX_RANGE, SIG_BAC_DALI_GROUP_SET_MINLVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON, SIG_BAC_DALI_GROUP_SET_MAXLVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW, SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_SYSTEM_FAIL, SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            // opcionales
            if (existInput)
                mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, inputDeviceIndex, instanceIndex, false, true, true, 5, SIG_BAC_DALI_GROUP_LIGHT_ACTIVE, DaliSignalType.INSTANCE, DaliReadType.NONE);
            // Created after the optional instance signal, so their indices move up by one when an
            // input was found, just like their internal counterparts.
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_AREA_DAYLIGHT_ACTIVE, SIG_BAC_DALI_GROUP_ARC_COL_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 169, SIG_BAC_DALI_GROUP_ARC_COL_WHITE_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            // No increment here either, because nothing is created after this call.
            mExternal.CreateDaliObject(idx, portIndex, -1, group.Index, -1, -1, -1, false, true, false, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, SIG_BAC_DALI_GROUP_COL_STEP_WARM_COOL, DaliSignalType.GROUP, DaliReadType.NONE);

        }

        /// <summary>
        /// Searches the port's input devices for the first enabled instance of type LIGHT, with the
        /// application controller enabled, whose binary input is assigned to groupIndex. On a match
        /// it returns true and reports the device and instance indices through the out parameters.
        /// Any signal type other than GROUP skips the search and returns false.
        /// </summary>
        private bool GetInputAndInstanceIndex(out int inputDeviceIndex, out int instanceIndex, int portIndex, DaliSignalType daliTypeSignal, int groupIndex = -1)
        {
            // The out parameters are set to -1 first so that callers receive -1 for both whenever
            // the method returns false.
            inputDeviceIndex = -1;
            instanceIndex = -1;

            // Only group signals are matched; a broadcast caller with the default groupIndex of -1
            // still returns false here.
            if (daliTypeSignal == DaliSignalType.GROUP)
            {
                // get a input from group
                foreach (DaliInputDevice di in mExternal.PortsList[portIndex].InputDeviceList)
                {
                    // Devices and instances are scanned in list order, so when several instances
                    // match, the one that comes first wins.
                    foreach (DaliInstance ins in di.Instances)
                    {
                        // While AreaConfigEnabled is set on the port, no instance can match, so
                        // the method returns false and the group gets no light-active signal.
                        if (!mExternal.PortsList[portIndex].AreaConfigEnabled && ins.Enabled && ins.AppControllerEnabled
                            && (ins.Type == DaliInstanceType.LIGHT)
                            && (ins.BinaryInput.GroupIndex == groupIndex))
                        {
                            // Di.Idx is reported as the device index, not the position of the
                            // device in InputDeviceList.
                            inputDeviceIndex = di.Idx; // device index
                            instanceIndex = ins.Index; // instance index
                            return true;
                        }
                    }
                }
            }

            // Reached when the port has no devices, no instance satisfies every condition, or the
            // signal type is not GROUP.
            return false;

        }

        /// <summary>
        /// Creates the broadcast counterpart of the group signals for one port: seventeen internal
        /// objects, then seventeen external objects of type BDCAST, with group index -1 everywhere.
        /// There is no optional input signal here, so both runs always have the same length.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int portIndex, int configID)
        {
            // Running index shared by both runs in turn, chosen from configID or from each list's
            // count, as in the group method.
            int idx;

            // With configID == -1 the internal objects start at the current BacObjects count; for
            // example, with 60 existing objects they take indices 60 to 76.
            if (configID == -1)
                idx = mInternal.BacObjects.Count;
            else
                idx = configID;
            // INTERNAL SIGNAL

            DaliSignalType signalType = DaliSignalType.BDCAST;
            // Broadcast objects pass -1 for both leading indices and true, true as the last two
            // arguments; otherwise the values follow the same pattern as the mandatory group
            // objects, including 2 to 5 for the binary outputs.
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARCPOWER_LVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF, portIndex, idx++, signalType, BacnetType.BO, true, -1, 2, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, portIndex, idx++, signalType, BacnetType.BO, true, -1, 3, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL, portIndex, idx++, signalType, BacnetType.BO, true, -1, 4, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL, portIndex, idx++, signalType, BacnetType.BO, true, -1, 5, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_GOTO_SCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_FADETIME, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_FADERATE, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_MINLVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_MAXLVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_POWERON_LVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL, portIndex, idx++, signalType, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, 255, true, true);
            // Like the group colour objects, these three pass false as the eighth argument and -1
            // in place of a signal constant.
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARC_COL_LVL, portIndex, idx++, signalType, BacnetType.AO, false, -1, 255, true, true);
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARC_COL_WHITE_LVL, portIndex, idx++, signalType, BacnetType.AO, false, -1, 255, true, true);
            // Final internal call; idx is not raised because the next step reassigns it.
            CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_COL_STEP_WARM_COOL, portIndex, idx, signalType, BacnetType.BO, false, -1, 255, true, true);
            // Restarts the index for the external list, so that a given configID numbers the
            // external objects from the same start as the internal ones.
            if (configID == -1)
                idx = mExternal.DlObjects.Count;
            else
                idx = configID;
            // señales externas
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_LEVEL, SIG_BAC_DALI_BDCAST_ARCPOWER_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            // As in the group method, each external object names the internal broadcast signal
            // created at the same position, so the call order here has to follow the internal run
            // above.
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ARC_WHITE_RGBW, SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL, SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW, SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON, SIG_BAC_DALI_BDCAST_GOTO_SCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL, SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MIN_RANGE, SIG_BAC_DALI_BDCAST_SET_FADETIME, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW, SIG_BAC_DALI_BDCAST_SET_FADERATE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_MAX_RANGE, SIG_BAC_DALI_BDCAST_SET_MINLVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON, SIG_BAC_DALI_BDCAST_SET_MAXLVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW, SIG_BAC_DALI_BDCAST_SET_POWERON_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_COLOUR_SET_SYSTEM_FAIL, SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            // The three colour-related external objects stay at the end, matching the last three
            // internal broadcast objects.
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_AREA_DAYLIGHT_ACTIVE, SIG_BAC_DALI_BDCAST_ARC_COL_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(idx++, portIndex, -1, -1, -1, -1, -1, false, true, false, 169, SIG_BAC_DALI_BDCAST_ARC_COL_WHITE_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            // No increment on the last external call, since nothing follows it.
            mExternal.CreateDaliObject(idx, portIndex, -1, -1, -1, -1, -1, false, true, false, SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE, SIG_BAC_DALI_BDCAST_COL_STEP_WARM_COOL, DaliSignalType.BDCAST, DaliReadType.NONE);
        }
    }
}
