/*
 * Handles configuration events for DALI ports and keeps two signal lists in step: DALI-side
 * objects in mExternal.DlObjects and BACnet-side objects in mInternal.BacObjects, which are
 * shifted, created and sorted by the same ConfigID. Each handler reads its port index and flags
 * from MyEventArgs.Args and stores the new ECGs, input devices, groups, areas or fail mode in
 * mExternal.PortsList. It then deletes the affected signals and recreates them for enabled items.
 * Before new objects are inserted, IncrementIdxConfig is called on both sides at the insert
 * position, and both lists are re-sorted by ConfigID afterwards. Most handlers end by raising
 * UpdateNeedSave and UpdateSignalsGridView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        /// <summary>
        /// Rebuilds the ECG signals of one port from the device list in sender; Args[0] of e is the
        /// port index.
        /// </summary>
        private void InitializeECGs(object sender, MyEventArgs e)
        {
            List<DaliEcg> devices = ((List<DaliEcg>)sender).ToList();
            int portIndex = (int)e.Args[0];

            // A new DaliPort is built from the stored one and given the new ECG list, and another
            // new DaliPort built from that is what goes back into PortsList.
            DaliPort currentPort = new DaliPort(mExternal.PortsList[portIndex]);
            currentPort.EcgList = devices.ToList();
            mExternal.PortsList[portIndex] = new DaliPort(currentPort);

            // Both ECG and ERROR signals of this port are collected, highest ConfigID first, so
            // that if DeleteObject shifts the IDs above a removed object, no ConfigID still
            // waiting in this list has moved.
            List<DaliObject> devicesObjects = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject d in devicesObjects.ToList())
            {
                DeleteObject(d.ConfigID);
            }

            foreach (DaliEcg e1 in mExternal.PortsList[portIndex].EcgList)
            {
                if (e1.Enabled)
                {
                    // The device's own Index is passed rather than its position in EcgList.
                    CreateDeviceSignals(portIndex, e1, e1.Index);
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Rebuilds the instance signals of one port; sender holds the input device list and e must
        /// be a MyEventArgs with the port index in Args[0].
        /// </summary>
        private void InitializeInputDevices(object sender, EventArgs e)
        {
            List<DaliInputDevice> inputDevices = ((List<DaliInputDevice>)sender).ToList();
            MyEventArgs args = (MyEventArgs)e;
            int portIndex = (int)args.Args[0];

            // The object initializer yields a new port built from the stored one, with only
            // InputDeviceList replaced.
            mExternal.PortsList[portIndex] = new DaliPort(mExternal.PortsList[portIndex]) { InputDeviceList = inputDevices };

            // Only INSTANCE signals of this port are removed here; ECG, group and area signals are
            // left alone.
            List<DaliObject> devicesObjects = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (DaliObject d in devicesObjects.ToList())
            {
                if (d.OperationIDs.Count != 0)
                {
                    foreach (ConversionId operation in d.OperationIDs)
                    {
                        // Operations whose ConversionIndex lies above SIG_BAC_DALI_ARC_POWERONOFF
                        // are removed from mOperations and their index is passed to
                        // DecrementConversionId; those at or below it stay.
                        if(operation.ConversionIndex > SIG_BAC_DALI_ARC_POWERONOFF)
                        {
                            mOperations.RemoveAt(operation.ConversionIndex);
                            DecrementConversionId(operation.ConversionIndex);
                        }
                    }
                }

                DeleteObject(d.ConfigID);
            }

            // Signals come back only for enabled instances inside enabled devices, so a disabled
            // device suppresses all of its instances even when they are enabled.
            foreach (DaliInputDevice d in mExternal.PortsList[portIndex].InputDeviceList)
            {
                if (d.Enabled)
                {
                    foreach (DaliInstance i in d.Instances)
                    {
                        if (i.Enabled)
                        {
                            CreateInstanceSignals(portIndex, d.Idx, i);
                        }
                    }
                }
            }


            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Unlike ECGs and input devices, the group list is assigned directly into the existing
        /// port object instead of replacing the port.
        /// </summary>
        private void InitializeGroups(object sender, EventArgs e)
        {
            List<DaliGroup> devices = ((List<DaliGroup>)sender).ToList();
            int portIndex = (int)((MyEventArgs)e).Args[0];

            mExternal.PortsList[portIndex].GroupList = devices.ToList();

            // Deletion runs over every group in the new list, enabled or not, and finishes before
            // any creation starts.
            foreach (DaliGroup d in mExternal.PortsList[portIndex].GroupList)
            {
                DeleteGroupSignals(portIndex, d);
            }

            foreach (DaliGroup d2 in mExternal.PortsList[portIndex].GroupList)
            {
                if (d2.Enabled)
                {
                    CreateGroupSignals(portIndex, d2);
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Removes one SignalIndex 4 object of the same port and input device whose InstanceIndex
        /// is above the given instance's Index; with several matches Find returns the first in
        /// DlObjects order, and only that one is deleted.
        /// </summary>
        private void DeletePreviousErrorSignal(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            if(mExternal.DlObjects.Exists(x => x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex > instance.Index && x.PortIndex == portIndex && x.SignalIndex == 4))
            {
                DaliObject d = mExternal.DlObjects.Find(x => x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex > instance.Index && x.PortIndex == portIndex && x.SignalIndex == 4);
                DeleteObject(d.ConfigID);
            }
        }

        /// <summary>
        /// Inserts one instance's signals at its ordered place. Example: if
        /// CalculteIdToInsertInstance returns 20 and GetSignalsToAddInstance returns 4, both sides
        /// get IncrementIdxConfig(19, 4) before CreateSignalsWithParamsInstance receives 20.
        /// </summary>
        private void CreateInstanceSignals(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            int configID = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int sigInstanceToAdd = GetSignalsToAddInstance(portIndex, inputDeviceIndex, instance);

            this.mInternal.IncrementIdxConfig(configID - 1, sigInstanceToAdd);
            this.mExternal.IncrementIdxConfig(configID - 1, sigInstanceToAdd);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, configID);

            // Re-sorting makes list order match ConfigID order again after the insert.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }


        /// <summary>
        /// Deletes and recreates one port's broadcast signals and raises both events with a plain
        /// EventArgs, which carries no port index.
        /// </summary>
        private void InitializeBroadcastSignals(DaliPort port)
        {
            DeleteBroadcastSignals(port.Index);
            CreateBroadcastSignals(port.Index);

            // UpdateFailSignalMode calls this once per port, so both events fire once per port
            // there.
            UpdateNeedSave.Invoke("", new EventArgs());
            UpdateSignalsGridView.Invoke("", new EventArgs());
        }

        /// <summary>
        /// Args: [0] port index, [1] position in GroupList, [2] whether to raise the save and grid
        /// events; a new DaliGroup built from sender is stored.
        /// </summary>
        void EnableGroup(object sender, EventArgs e)
        {
            object[] sentParams = ((MyEventArgs)e).Args;
            int portIndex = (int)sentParams[0];
            int groupIdx = (int)sentParams[1];
            bool updateSignals = (bool)sentParams[2];

            DaliGroup newGroup = new DaliGroup((DaliGroup)sender);

            mExternal.PortsList[portIndex].GroupList[groupIdx] = newGroup;

            // The stored group's Enabled flag decides whether its signals are created or deleted.
            if (newGroup.Enabled)
            {
                CreateGroupSignals(portIndex, newGroup);
            }
            else
            {
                DeleteGroupSignals(portIndex, newGroup);
            }

            if (updateSignals)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// sender is the edited ECG, Args[0] the port and Args[1] its position in EcgList; a new
        /// DaliEcg built from sender is stored.
        /// </summary>
        void ModifyDeviceUpdate(object sender, EventArgs e)
        {
            DaliEcg newDevice = new DaliEcg((DaliEcg)sender);
            MyEventArgs operArgs = (MyEventArgs)e;

            int portIndex = (int)operArgs.Args[0];
            int selectedDevice = (int)operArgs.Args[1];

            // When Type and the AdditionalTypes sequence both match (same items in the same
            // order), only the stored device is replaced and its signals stay; any difference,
            // even a reordering, rebuilds them.
            if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == newDevice.Type
                && mExternal.PortsList[portIndex].EcgList[selectedDevice].AdditionalTypes.SequenceEqual(newDevice.AdditionalTypes))
            {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDevice;
            }
            else
            {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDevice;

                // Only ECG and ERROR signals whose EcgIndex equals this list position are removed,
                // highest ConfigID first.
                foreach (DaliObject dlObj in mExternal.DlObjects.Where(x => x.EcgIndex == selectedDevice && x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(dlObj.ConfigID);
                }

                // A disabled device gets no new signals.
                if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Enabled)
                {
                    // The list position serves as the device index for the new signals.
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[selectedDevice], selectedDevice);
                }
            }

            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);

        }

        /// <summary>
        /// Forwards the event unchanged to mExternal.
        /// </summary>
        void ModifyInputDeviceUpdate(object sender, EventArgs e)
        {
            mExternal.ModifyInputDevice(sender, e);
        }

        /// <summary>
        /// sender is the edited instance; Args: [0] port, [1] input device position, [2] instance
        /// position, optional [3] full rebuild flag.
        /// </summary>
        void ModifyInstanceUpdate(object sender, EventArgs e)
        {

            MyEventArgs operArgs = (MyEventArgs)e;

            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            int portIndex = (int)operArgs.Args[0];
            int inputDevIdx = (int)operArgs.Args[1];
            int instanceIdx = (int)operArgs.Args[2];

            // Signals are rebuilt when the type changes, or when it stays ABSOLUTE_ID or
            // PUSH_BUTTONS and that type's BmsSignal differs. Example: a PUSH_BUTTONS instance
            // with the same BmsSignal but other settings changed is only replaced in the list.
            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type == newInstance.Type)
            {
                if (newInstance.Type == DaliInstanceType.ABSOLUTE_ID && newInstance.AbsolutConfig.BmsSignal != mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].AbsolutConfig.BmsSignal)
                {
                    ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                }
                else if (newInstance.Type == DaliInstanceType.PUSH_BUTTONS && newInstance.PushConfig.BmsSignal != mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].PushConfig.BmsSignal)
                {
                    ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                }
                else
                {
                    mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
                }
            }
            else
            {
                ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
            }

            // The Count() > 3 check makes the fourth argument optional; without it no full rebuild
            // happens.
            if (operArgs.Args.Count() > 3 && (bool)operArgs.Args[3])
            {
                // New lists holding the current objects are taken before any port is reinitialized
                // and handed to RestoreUserConfig afterwards.
                List<BACNetSrvObject> prevBac = mInternal.BacObjects.ToList();
                List<DaliObject> prevDl = mExternal.DlObjects.ToList();

                for (int i = 0; i < mExternal.PortsList.Count; i++)
                {
                    // Each port is reinitialized with its Index and two false flags;
                    // UpdateFailSignalMode passes true for both.
                    InitializeSinglePort(mExternal.PortsList[i],new MyEventArgs(mExternal.PortsList[i].Index, false, false));
                }

                RestoreUserConfig(prevBac, prevDl);
            }
            
            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }


        /// <summary>
        /// Stores the instance first, so DeleteInstanceSignals and the Enabled check below both
        /// work on the new instance.
        /// </summary>
        private void ModifyInstanceUpdate(DaliInstance newInstance, int portIndex, int inputDevIdx, int instanceIdx)
        {
            mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;

            DeleteInstanceSignals(portIndex, inputDevIdx, newInstance, instanceIdx);

            // Only an enabled instance gets its signals recreated.
            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Enabled)
            {
                CreateInstanceSignals(portIndex, inputDevIdx, mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx]);
            }
        }


        /// <summary>
        /// sender is the new fail mode for the port in Args[0], yet every port is rebuilt, not only
        /// that one.
        /// </summary>
        void UpdateFailSignalMode(object sender, EventArgs e)
        {
            DaliFailSignalMode newSignalMode = (DaliFailSignalMode)sender;

            int portIndex = (int)((MyEventArgs)e).Args[0];

            mExternal.PortsList[portIndex].FailSignalMode = newSignalMode;

            
            List<BACNetSrvObject> prevBac = mInternal.BacObjects.ToList();
            List<DaliObject> prevDl = mExternal.DlObjects.ToList();

            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                // All ports are reinitialized before any broadcast signals are rebuilt in the
                // second loop.
                InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, true, true));
            }

            for(int i = 0; i<mExternal.PortsList.Count; i++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }
            
            // RestoreUserConfig receives the lists captured before any port was rebuilt.
            RestoreUserConfig(prevBac, prevDl);
            

            // Only UpdateNeedSave is raised here; grid refreshes already came from
            // InitializeBroadcastSignals, once per port.
            UpdateNeedSave.Invoke("", e);
        }


        /// <summary>
        /// sender is the area list, Args[0] the tree nodes and Args[1] the full port list; all
        /// three replace the stored lists, ports included.
        /// </summary>
        private void InitializeAreas(object sender, MyEventArgs e)
        {
            List<DaliArea> devices = (List<DaliArea>)sender;

            MyEventArgs args = e;
            List<NodeTreeView> nodesList = (List<NodeTreeView>)args.Args[0];
            List<DaliPort> portsList = (List<DaliPort>)args.Args[1];

            mExternal.PortsList = portsList.ToList();
            mExternal.AreasList = devices.ToList();
            mExternal.NodesList = nodesList.ToList();

            // Area signals of every port with AreaIndex other than -1 are deleted; AREA objects
            // with AreaIndex -1 remain.
            DeleteAreaSignals();

            // Areas are created one at a time in list order, and each insert position is computed
            // against the area signals that earlier iterations already created.
            for (int i = 0; i < devices.Count; i++)
            {
                // A new DaliArea built from the incoming one is both stored and used for signal
                // creation.
                DaliArea newArea = new DaliArea(devices[i]);
                mExternal.AreasList[i] = newArea;
                CreateAreaSignals(newArea);
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        private void DeleteAreaSignals()
        {
            foreach (DaliObject d in mExternal.DlObjects.Where(x => x.Type == DaliSignalType.AREA && x.AreaIndex != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(d.ConfigID);
            }
        }

       
        private void CreateAreaSignals(DaliArea area)
        {
            int configID = CalculteIdToInsertArea(area.PortIndex, area);
            // Three matches the three BACnet and three DALI objects created per area. Example:
            // configID 10 gives IncrementIdxConfig(9, 3) on both sides, and the new objects take
            // ConfigIDs 10, 11 and 12.
            int contSig = 3;

            this.mInternal.IncrementIdxConfig(configID - 1, contSig);
            this.mExternal.IncrementIdxConfig(configID - 1, contSig);

            CreateSignalsWithParamsArea(area.PortIndex, area, configID);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateSignalsWithParamsArea(int portIndex, DaliArea area, int configID)
        {
            int contConfigID;
            // configID -1 means append: BACnet numbering starts at BacObjects.Count and DALI
            // numbering at DlObjects.Count, each list counted on its own; otherwise both start at
            // configID.
            if (configID == -1)
            {
                contConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                contConfigID = configID;
            }

            // The three BACnet objects come in a fixed order: MI occupancy state, AI light
            // average, BI daylight active.
            CreateDALIBacNetObject(area.Index, -1, SIG_BAC_AREA_OCC_STATE, portIndex, contConfigID++, DaliSignalType.AREA, BacnetType.MI, true, -1, 1, false, false, -1, -1, -1, -1, false,0);
            CreateDALIBacNetObject(area.Index, -1, SIG_BAC_AREA_LIGHT_AVARAGE, portIndex, contConfigID++, DaliSignalType.AREA, BacnetType.AI, true, SIG_BAC_DALI_EMG_DURATIONTEST_RES, 255, false, false, -1, -1, -1, -1, false, 0);
            CreateDALIBacNetObject(area.Index, -1, SIG_BAC_AREA_DAYLIGHT_ACTIVE, portIndex, contConfigID++, DaliSignalType.AREA, BacnetType.BI, true, -1, SIG_BAC_DALI_EMG_MODE, false, false, -1, -1, -1, -1, false, 0);

            if (configID == -1)
            {
                contConfigID = mExternal.DlObjects.Count;
            }
            else
            {
                contConfigID = configID;
            }

            // The DALI objects follow the same order with sub-indexes 0, 1 and 2, so with a given
            // configID each pairs with the BACnet object of the same ConfigID.
            mExternal.CreateDaliObject(contConfigID++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 0, SIG_BAC_AREA_OCC_STATE, DaliSignalType.AREA, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(contConfigID++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 1, SIG_BAC_AREA_LIGHT_AVARAGE, DaliSignalType.AREA, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(contConfigID++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 2, SIG_BAC_AREA_DAYLIGHT_ACTIVE, DaliSignalType.AREA, DaliReadType.NONE, -1, false);
        }


        private int CalculteIdToInsertArea(int portIndex, DaliArea area)
        {
            // Counts every object on a lower-numbered port, but on the same port only area signals
            // with a lower area index; other types on this port are ignored. Example: port 1, area
            // 2, highest such ConfigID 41 gives 42; no match gives 0.
            List<DaliObject> prevDliObjectsList = mExternal.DlObjects.Where(x => x.PortIndex < portIndex || (x.PortIndex == portIndex && (x.Type == DaliSignalType.AREA && x.AreaIndex < area.Index))).ToList();

            if (prevDliObjectsList.Count == 0)
            {
                return 0;
            }

            return prevDliObjectsList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }




        /// <summary>
        /// Forwards unchanged to mExternal, as ModifyInstance below does too.
        /// </summary>
        void ModifyEcg(object sender, EventArgs e)
        {
            mExternal.ModifyEcg(sender, e);
        }

        private void ModifyInstance(object sender, EventArgs e)
        {
            mExternal.ModifyInstance(sender, e);
        }






    }

}
