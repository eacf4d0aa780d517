/*
 * Builds the fixed signal sets for one DALI group, for broadcast, and for one binary input on a
 * port. Each set goes into two parallel lists: internal objects through CreateDALIMBSObject and
 * external objects through mExternal.CreateDaliObject. Each method fills both lists in the same
 * signal order. Indices are consecutive, starting either at the current count of the target list
 * or at a caller-supplied configID. Both lists start from that same configID when one is given, so
 * the Nth internal object and the Nth external object of a set share an index and a signal
 * constant.
 */
using System;
using SelroTor;
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;

namespace QuameTix.Projects
{
    /************************
     * DALI2 MBS generation *
     ************************/
    public partial class JalvirixProjectMbsDali : IntesisProject
    {
       

        #region Signals helpers
        /// <summary>
        /// Emits 15 internal and 15 external objects for group.Index on portIndex, with
        /// DaliSignalType.GROUP throughout. A null group throws at the first group.Index read,
        /// before either list gets an object. configID defaults to -1, meaning "append"; any other
        /// value, including another negative, is used unchanged as the first index.
        /// </summary>
        private void CreateSignalsWithParamsGroup(int portIndex, DaliGroup group, int configID = -1)
        {
            // Running index cursor. It is reused for the external list after being reset, so its
            // value after the internal block is discarded.
            int i;
            // -1 is the only sentinel; for example, configID 0 starts both lists at 0 rather than
            // appending.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mInternal.MbsObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region InternalObjects
            // Each call takes the current index and then advances it. With an empty internal list
            // the indices run 0 through 14; with 40 existing objects they run 40 through 54.
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_ARCPOWER_LVL, portIndex, i++, 
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_ARC_POWERONOFF, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_STEP_UPDOWN, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            // The two recall signals, here and on the next call, pass one value fewer than
            // DALI_GROUP_NUM_VALUES. Every other group signal passes the full count.
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_RECALL_MINLEVEL, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES-1); 
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_RECALL_MAXLEVEL, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES-1);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_GOTO_SCENE, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_CLEARREMOVE_SCENE, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_FADETIME, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_FADERATE, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_MINLVL, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_MAXLVL, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_POWERON_LVLTIME, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_SYSFAILURE_LVL, portIndex, i++,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            // The last call passes i without incrementing it, so i ends at the last index used.
            // Nothing reads that value before the reset below.
            CreateDALIMBSObject(group.Index, SIG_DALI_GROUP_SET_V4MULTICMD, portIndex, i,
                signalType: DaliSignalType.GROUP, numberOfValues: DALI_GROUP_NUM_VALUES);
            #endregion

            // The external start index is chosen independently from mExternal.DlObjects.Count. If
            // the two lists hold different numbers of objects, the internal and external indices
            // of the same signal differ when appending. With an explicit configID they are equal.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mExternal.DlObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region ExternalObjects
            // Only the fourth position carries group.Index; the other address positions are -1.
            // The numeric argument rises by one per signal, 128 through 141, in the same order as
            // the internal block. The list must stay aligned signal for signal, because pairing
            // depends on position in each list.
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 128, SIG_DALI_GROUP_ARCPOWER_LVL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 129, SIG_DALI_GROUP_ARC_POWERONOFF,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 130, SIG_DALI_GROUP_STEP_UPDOWN,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 131, SIG_DALI_GROUP_RECALL_MINLEVEL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 132, SIG_DALI_GROUP_RECALL_MAXLEVEL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 133, SIG_DALI_GROUP_GOTO_SCENE,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 134, SIG_DALI_GROUP_STORE_CURRLEVAN_ASSCENE,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 135, SIG_DALI_GROUP_CLEARREMOVE_SCENE,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 136, SIG_DALI_GROUP_SET_FADETIME,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 137, SIG_DALI_GROUP_SET_FADERATE,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 138, SIG_DALI_GROUP_SET_MINLVL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 139, SIG_DALI_GROUP_SET_MAXLVL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 140, SIG_DALI_GROUP_SET_POWERON_LVLTIME,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 141, SIG_DALI_GROUP_SET_SYSFAILURE_LVL,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            // The final external group object takes 162 instead of continuing at 142 and, like its
            // internal twin, does not advance i.
            mExternal.CreateDaliObject(i, portIndex, -1, group.Index, -1, -1, -1, false, true,
                    false, 162, SIG_DALI_GROUP_SET_V4MULTICMD,
                    DaliSignalType.GROUP, DaliReadType.NONE);
            #endregion
        }

        /// <summary>
        /// Same shape as the group builder, but with no target index: the first argument to
        /// CreateDALIMBSObject is -1, and the signal type is DaliSignalType.BDCAST. Unlike the
        /// group method, every internal broadcast object is created with sendTC and sendDA set to
        /// true. It creates 15 internal and 15 external objects.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int portIndex, int configID = -1)
        {
            int i;
            // Same start-index rule as the other two builders: -1 appends at the internal list's
            // current count, and anything else is taken as the start.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mInternal.MbsObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region InternalObjects
            // A -1 target index is passed because a broadcast object has no group or device; the
            // signal constant alone distinguishes these 15 objects.
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_ARCPOWER_LVL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_ARC_POWER_ONOFF, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_STEP_UPDOWN, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            // As in the group set, both recall signals use DALI_BRDCAST_NUM_VALUES-1 while the
            // rest use the full count.
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_RECALL_MINLEVEL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES-1,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_RECALL_MAXLEVEL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES-1,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_GOTO_SCENE, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_STORE_CURRLVL_ASSCENE, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_CLEARREMOVE_SCENE, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_FADETIME, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_FADERATE, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_MINLVL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_MAXLEVEL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_POWERON_LVL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_SYSFAILURE_LVL, portIndex, i++,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            // The last internal broadcast object uses i without incrementing; with an empty list
            // and no configID it lands on index 14.
            CreateDALIMBSObject(-1, SIG_DALI_BDCAST_SET_V4MULTICMD, portIndex, i,
                signalType: DaliSignalType.BDCAST, numberOfValues: DALI_BRDCAST_NUM_VALUES,
                sendTC: true, sendDA: true);
            #endregion

            // The external cursor is reset from mExternal.DlObjects.Count, not from the internal
            // cursor.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mExternal.DlObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region ExternalObjects
            // Every address position is -1, including the one that holds group.Index in the group
            // builder. Apart from that and the signal type, the numeric sequence matches the group
            // set: 128 through 141, then 162 on the last object.
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 128, SIG_DALI_BDCAST_ARCPOWER_LVL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 129, SIG_DALI_BDCAST_ARC_POWER_ONOFF,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 130, SIG_DALI_BDCAST_STEP_UPDOWN,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 131, SIG_DALI_BDCAST_RECALL_MINLEVEL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 132, SIG_DALI_BDCAST_RECALL_MAXLEVEL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 133, SIG_DALI_BDCAST_GOTO_SCENE,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 134, SIG_DALI_BDCAST_STORE_CURRLVL_ASSCENE,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 135, SIG_DALI_BDCAST_CLEARREMOVE_SCENE,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 136, SIG_DALI_BDCAST_SET_FADETIME,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 137, SIG_DALI_BDCAST_SET_FADERATE,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 138, SIG_DALI_BDCAST_SET_MINLVL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 139, SIG_DALI_BDCAST_SET_MAXLEVEL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 140, SIG_DALI_BDCAST_SET_POWERON_LVL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 141, SIG_DALI_BDCAST_SET_SYSFAILURE_LVL,
                    DaliSignalType.BDCAST, DaliReadType.NONE);
            // Closing external broadcast object; the external index is not advanced, matching the
            // internal block.
            mExternal.CreateDaliObject(i, portIndex, -1, -1, -1, -1, -1, false, true,
                    false, 162, SIG_DALI_BDCAST_SET_V4MULTICMD,
                    DaliSignalType.BDCAST, DaliReadType.NONE);

            #endregion 
        }

 
        /// <summary>
        /// Emits 19 internal and 19 external objects for one binary input, keyed by bi.Index, all
        /// with DaliSignalType.BININPUTS. The first ten signals are status/configuration values and
        /// the last nine are their SET_ counterparts, in the same order in both lists. A null bi
        /// throws at the first bi.Index read, before any object is created.
        /// </summary>
        private void CreateSignalsWithParamsBI(int portIndex, DaliBinaryInput bi, int configID = -1)
        {
            int i;
            // -1 appends at the current internal count, and any other value is the fixed start.
            // With 100 existing internal objects, the 19 objects take indices 100 through 118.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mInternal.MbsObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region InternalObjects
            // The ten non-SET signals, from STATUS to TARGET_SA, are created with numberOfValues
            // 0, while still sending TC and DA like the SET ones.
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_STATUS, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_MODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_CONFIG, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_LEVEL, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_SCENE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_DIMMER_STEPMODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_DIMMER_STEPTIME, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_MODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_GROUP, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_SA, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 0,
                sendTC: true, sendDA: true);
            // From here on the nine SET_ signals pass numberOfValues 2 instead of 0. There is no
            // SET_ variant of STATUS, which is why there are nine rather than ten.
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_MODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true); 
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_CONFIG, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_LEVEL, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_SCENE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_DIMMER_STEPMODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_DIMMER_STEPTIME, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_MODE, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_GROUP, portIndex, i++,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            // The last binary-input internal object does not advance i; its index is the start
            // plus 18.
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_SA, portIndex, i,
                signalType: DaliSignalType.BININPUTS, numberOfValues: 2,
                sendTC: true, sendDA: true);
            #endregion

            // The external binary-input cursor restarts from mExternal.DlObjects.Count or from
            // configID, independently of the 19 internal indices just used.
            if (configID == -1)
            {
                // If no pre-defined order then use the next index
                i = mExternal.DlObjects.Count;
            }
            else
            {
                i = configID;
            }
            #region ExternalObjects
            // bi.Index sits in the fifth position, where the group builder puts -1. The group
            // index slot here is -1. For the first ten external objects the tenth argument is
            // true; for the nine SET_ objects it is false, as in the group and broadcast sets.
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, SIG_DALI_POWERON_LVL, SIG_DALI_BI_STATUS,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            // The numeric argument for MODE through TARGET_GROUP is 0, 1, 2, 3, 6, 7, 8, 9,
            // skipping 4 and 5. Keep these values paired with their signal constants when
            // reordering.
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 0, SIG_DALI_BI_MODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 1, SIG_DALI_BI_SWITCH_CONFIG,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 2, SIG_DALI_BI_SWITCH_LEVEL,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 3, SIG_DALI_BI_SWITCH_SCENE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 6, SIG_DALI_BI_DIMMER_STEPMODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 7, SIG_DALI_BI_DIMMER_STEPTIME,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 8, SIG_DALI_BI_TARGET_MODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, 9, SIG_DALI_BI_TARGET_GROUP,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    true, SIG_DALI_MAX_LVL, SIG_DALI_BI_TARGET_SA,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            // The SET_ external objects use 128, 129, 130, 131, then 134 through 138, skipping 132
            // and 133. They follow the same signal order as the internal SET_ block.
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 128, SIG_DALI_BI_SET_MODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 129, SIG_DALI_BI_SET_SWITCH_CONFIG,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 130, SIG_DALI_BI_SET_SWITCH_LEVEL,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 131, SIG_DALI_BI_SET_SWITCH_SCENE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 134, SIG_DALI_BI_SET_DIMMER_STEPMODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 135, SIG_DALI_BI_SET_DIMMER_STEPTIME,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 136, SIG_DALI_BI_SET_TARGET_MODE,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            mExternal.CreateDaliObject(i++, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 137, SIG_DALI_BI_SET_TARGET_GROUP,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            // Final external binary-input object; i is not advanced, so its index is the start
            // plus 18, matching the count of 19 internal objects when both start from the same
            // configID.
            mExternal.CreateDaliObject(i, portIndex, -1, -1, bi.Index, -1, -1, false, true,
                    false, 138, SIG_DALI_BI_SET_TARGET_SA,
                    DaliSignalType.BININPUTS, DaliReadType.NONE);
            #endregion
        }
        #endregion
    }
}
