/*
 * Builds a fixed set of DALI group and broadcast signals for one port. Each signal is registered
 * twice: once as an internal MBS object and once as an external DALI object paired with a numeric
 * code. Both creation methods take their start index from either the current size of the matching
 * collection or a config ID supplied by the caller. They then hand out consecutive indices in a
 * fixed signal order. For a group, GetInputAndInstanceIndex first checks whether a light instance
 * on the port's input devices points at that group; if one does, an extra signal is inserted into
 * both lists, linked to that input device and instance.
 */
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Linq;
using static QuameTix.Protocols.MB.Internal.InternalMbs;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        #region SIGNALS



        #endregion
        /// <summary>
        /// Creates the internal and external objects for one DALI group on a port: 18 signals per
        /// side, or 19 when a matching light instance exists. A configID of -1 appends the objects
        /// after the existing ones; any other value is used as the first index.
        /// </summary>
        private void CreateSignalsWithParamsGroup(int portIndex, DaliGroup group, int configID)
        {
            int sigInternalIndex;
            // With configID -1 the internal numbering follows the existing internal objects, e.g.
            // when 40 objects already exist the first group signal gets index 40.
            if (configID == -1)
            {
                sigInternalIndex = mInternal.MbsObjects.Count;
            }
            else
            {
                sigInternalIndex = configID;
            }
            // This must run before any object is created, because its result decides whether the
            // extra signal is inserted and supplies the device and instance indices used by the
            // external object further down.
            bool isLightException = GetInputAndInstanceIndex(out int inputDeviceIndex, out int instanceIndex, portIndex, DaliSignalType.GROUP, group.Index);

            // Each call post-increments the index, so the fifteen fixed signals take consecutive
            // indices; starting from 40 they occupy 40 to 54. The last argument is 2 for most
            // signals and 1 for the two recall signals.
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_ARCPOWER_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_ARC_POWERONOFF, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_STEP_UPDOWN, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_RECALL_MINLEVEL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 1);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_RECALL_MAXLEVEL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 1);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_GOTO_SCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_CLEARREMOVE_SCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_FADETIME, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_FADERATE, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_MINLVL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_MAXLVL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_POWERON_LVLTIME, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_SYSFAILURE_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_V4MULTICMD, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            // The extra signal is inserted only when a light instance targets the group, and it
            // shifts every later index by one: starting from 40, the final signal lands on 58
            // instead of 57.
            if (isLightException)
            {
                CreateDALIMBSObject(group.Index, 6415, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 0);
            }
            CreateDALIMBSObject(group.Index, 6416, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_ARC_COL_WHITE_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.GROUP, 2);
            // The last call does not increment, because the index is reassigned right below before
            // it is used again.
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_COL_STEP_WARM_COOL, portIndex, sigInternalIndex, -1, DaliSignalType.GROUP, 2);

            // External numbering starts over on its own: from the external object count when
            // appending, or from the same configID otherwise. So with a config ID, both sides use
            // the same index range.
            if (configID == -1)
            {
                sigInternalIndex = mExternal.DlObjects.Count;
            }
            else
            {
                sigInternalIndex = configID;
            }

            // The group index goes in the fourth argument, with device and instance left at -1.
            // The fifteen fixed signals use codes 128 to 141 in order and then 162, in the same
            // order as the internal calls above.
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 128, SIG_DALI_GROUP_ARCPOWER_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 129, SIG_DALI_GROUP_ARC_POWERONOFF, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 130, SIG_DALI_GROUP_STEP_UPDOWN, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 131, SIG_DALI_GROUP_RECALL_MINLEVEL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 132, SIG_DALI_GROUP_RECALL_MAXLEVEL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 133, SIG_DALI_GROUP_GOTO_SCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 134, SIG_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 135, SIG_DALI_GROUP_CLEARREMOVE_SCENE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 136, SIG_DALI_GROUP_SET_FADETIME, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 137, SIG_DALI_GROUP_SET_FADERATE, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 138, SIG_DALI_GROUP_SET_MINLVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 139, SIG_DALI_GROUP_SET_MAXLVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 140, SIG_DALI_GROUP_SET_POWERON_LVLTIME, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 141, SIG_DALI_GROUP_SET_SYSFAILURE_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 162, SIG_DALI_GROUP_SET_V4MULTICMD, DaliSignalType.GROUP, DaliReadType.NONE);
            if (isLightException)
            {
                // Unlike the others, this object is typed INSTANCE, carries the input device and
                // instance found earlier, sets the third flag to true and uses code 5. It still
                // records the group index.
                mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, inputDeviceIndex, instanceIndex, false, true, true, 5, 6415, DaliSignalType.INSTANCE, DaliReadType.NONE);
            }
            // The last three codes are 168, 169 and 163, so the codes are not ascending at the end
            // of the list.
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 168, 6416, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 169, SIG_DALI_GROUP_ARC_COL_WHITE_LVL, DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 163, SIG_DALI_GROUP_COL_STEP_WARM_COOL, DaliSignalType.GROUP, DaliReadType.NONE);

        }

        /// <summary>
        /// Finds the first enabled light instance on the port whose binary input belongs to the
        /// given group. It returns true with that device's Idx and that instance's Index, or false
        /// with both outputs at -1. Only the GROUP signal type searches; any other type returns
        /// false at once.
        /// </summary>
        private bool GetInputAndInstanceIndex(out int inputDeviceIndex, out int instanceIndex, int portIndex, DaliSignalType daliTypeSignal, int groupIndex = -1)
        {
            // The outputs are set up front so that every false path leaves both at -1.
            inputDeviceIndex = -1;
            instanceIndex = -1;

            if (daliTypeSignal == DaliSignalType.GROUP)
            {
                // Walks every input device on the port and every instance on each device, in list
                // order. The first match wins, so if several lights point at the same group, only
                // the earliest one is reported.
                foreach (DaliInputDevice input in mExternal.PortsList[portIndex].InputDeviceList)
                {
                    foreach (DaliInstance instance in input.Instances)
                    {
                        // When area configuration is enabled on the port, no instance can pass
                        // this check, so the method returns false for that port.
                        if (!mExternal.PortsList[portIndex].AreaConfigEnabled)
                        {
                            // A match needs an instance that is enabled, has its application
                            // controller enabled, is of LIGHT type and has a binary-input group
                            // equal to groupIndex. With the default groupIndex of -1, only
                            // instances whose group index is -1 can match.
                            if (instance.Enabled && instance.AppControllerEnabled)
                            {
                                if (instance.Type == DaliInstanceType.LIGHT)
                                {
                                    if (instance.BinaryInput.GroupIndex == groupIndex)
                                    {
                                        // These values are returned as found; the group method
                                        // uses them only for the extra external object.
                                        inputDeviceIndex = input.Idx;
                                        instanceIndex = instance.Index;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no instance qualified, including when the device or instance lists are
            // empty.
            return false;
        }

        /// <summary>
        /// Broadcast counterpart of the group method: the same sequence of signals with group index
        /// -1 and no light-instance check, so the count is always 18 per side.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int portIndex, int configID)
        {
            int sigInternalIndex; ;
            // Uses the same start-index rule as the group method: append after the existing
            // internal objects when configID is -1, otherwise start at configID.
            if (configID == -1)
            {
                sigInternalIndex = mInternal.MbsObjects.Count;
            }
            else
            {
                sigInternalIndex = configID;
            }

            // Group index -1 marks these objects as broadcast. The two extra true arguments are
            // passed to every broadcast signal and to none of the group signals.
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_ARCPOWER_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_ARC_POWER_ONOFF, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_STEP_UPDOWN, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_RECALL_MINLEVEL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 1, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_RECALL_MAXLEVEL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 1, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_GOTO_SCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_STORE_CURRLVL_ASSCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_CLEARREMOVE_SCENE, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_FADETIME, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_FADERATE, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_MINLVL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_MAXLEVEL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_POWERON_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_SYSFAILURE_LVL, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_V4MULTICMD, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            // 6815 and 6816 take the positions that 6416 and the white-level signal hold in the
            // group list; their external codes below are 168 and 169.
            CreateDALIMBSObject(-1, 6815, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, 6816, portIndex, sigInternalIndex++, -1, DaliSignalType.BDCAST, 2, true, true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_COL_STEP_WARM_COOL, portIndex, sigInternalIndex, -1, DaliSignalType.BDCAST, 2, true, true);

            // The external side starts over here, mirroring the group method, so with a config ID
            // both sides again share indices.
            if (configID == -1)
            {
                sigInternalIndex = mExternal.DlObjects.Count;
            }
            else
            {
                sigInternalIndex = configID;
            }

            // Uses the same code sequence as the group signals (128 to 141, then 162, 168, 169 and
            // 163), but the group, device and instance arguments are all -1.
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 128, SIG_DALI_BDCAST_ARCPOWER_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 129, SIG_DALI_BDCAST_ARC_POWER_ONOFF, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 130, SIG_DALI_BDCAST_STEP_UPDOWN, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 131, SIG_DALI_BDCAST_RECALL_MINLEVEL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 132, SIG_DALI_BDCAST_RECALL_MAXLEVEL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 133, SIG_DALI_BDCAST_GOTO_SCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 134, SIG_DALI_BDCAST_STORE_CURRLVL_ASSCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 135, SIG_DALI_BDCAST_CLEARREMOVE_SCENE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 136, SIG_DALI_BDCAST_SET_FADETIME, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 137, SIG_DALI_BDCAST_SET_FADERATE, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 138, SIG_DALI_BDCAST_SET_MINLVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 139, SIG_DALI_BDCAST_SET_MAXLEVEL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 140, SIG_DALI_BDCAST_SET_POWERON_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 141, SIG_DALI_BDCAST_SET_SYSFAILURE_LVL, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 162, SIG_DALI_BDCAST_SET_V4MULTICMD, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 168, 6815, DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(sigInternalIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 169, 6816, DaliSignalType.BDCAST, DaliReadType.NONE);
            // As in the group method, the last call leaves the index unincremented.
            mExternal.CreateDaliObject(sigInternalIndex, portIndex, -1, -1, -1, -1, -1, false, true, false, 163, SIG_DALI_BDCAST_COL_STEP_WARM_COOL, DaliSignalType.BDCAST, DaliReadType.NONE);
        }
    }
}
