/*
 * Keeps the DALI configuration held by mExternal (ports with their ECGs, groups, input devices and
 * instances) in step with the flat signal lists mInternal.KnxObjects and mExternal.DlObjects and
 * with the mOperations conversion list. Handlers receive the edited item as sender and positional
 * values in a MyEventArgs array. They store a copy of the item in mExternal.PortsList, delete the
 * matching signals in descending ConfigID order, and recreate signals only for enabled items.
 * Creating signals first shifts config IDs in both lists from a calculated insertion point, then
 * re-sorts both lists by ConfigID. Each removal from mOperations is followed by
 * DecrementConversionId, so the conversion indexes stored in signals keep pointing at the right
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        #region Delete signals methods

        /// <summary>
        /// Deletes one instance's signals along with the conversions they reference. When index is
        /// -1 it falls back to deletedInstance.Index; ModifyInstanceUpdate passes the list position
        /// explicitly instead.
        /// </summary>
        private void DeleteInstanceSignals(int portIndex, int idxInpDev, DaliInstance deletedInstance, int index = -1)
        {
            if (index == -1)
            {
                index = deletedInstance.Index;
            }

            // All four keys are required, because the same instance index can occur under other
            // input devices and ports. Descending ConfigID order, as in every deletion loop in
            // this class, deletes higher IDs before lower ones.
            var objects = mExternal.DlObjects.Where(x =>
                    (x.InstanceIndex == index && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == idxInpDev &&
                     x.PortIndex == portIndex))
                .ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in objects)
            {
                if (obj.OperationIDs.Count > 0)
                {
                    foreach (var operationId in obj.OperationIDs)
                    {
                        // RemoveAt shifts every later conversion down one slot, and
                        // DecrementConversionId then lowers the stored indexes to match. Example:
                        // removing conversion 3 of five turns stored index 4 into 3, while indexes
                        // 0 to 2 are left alone.
                        mOperations.RemoveAt(operationId.ConversionIndex);
                        DecrementConversionId(operationId.ConversionIndex);
                    }
                }

                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Scans both the KNX and the DALI objects, and only indexes strictly greater than
        /// startingId are lowered. Example with startingId 2: 5 becomes 4 and 3 becomes 2, while 2
        /// and below are unchanged.
        /// </summary>
        private void DecrementConversionId(short startingId)
        {
            foreach (var conversionId in mInternal.KnxObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (var cId in conversionId.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    cId.ConversionIndex--;
                }
            }

            foreach (var conversionId in mExternal.DlObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (var cId in conversionId.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    {
                        cId.ConversionIndex--;
                    }
                }
            }
        }

        #endregion

        #region Create projects methods

        /// <summary>
        /// The Create handlers only forward to mExternal and create no signals themselves.
        /// </summary>
        private void CreateECG(object sender, EventArgs e)
        {
            mExternal.CreateECG(sender, e);
        }

        private void CreateInputDevice(object sender, EventArgs e)
        {
            mExternal.CreateInputDevice(sender, e);
        }

        private void CreateInstance(object sender, EventArgs e)
        {
            mExternal.CreateInstance(sender, e);
        }

        #endregion

        #region Clone devices methods

        private void CloneECG(object sender, EventArgs e)
        {
            // Args order is the source ECG index, whether to refresh the UI, and the port index.
            MyEventArgs mArgs = (MyEventArgs)e;
            int clonedDeviceIndex = (int)mArgs.Args[0];
            bool updateUI = (bool)mArgs.Args[1];
            int portIndexToClone = (int)mArgs.Args[2];

            mExternal.CloneECG(sender, new MyEventArgs(new object[] { clonedDeviceIndex }));
            // The copy built from sender supplies the new ECG's Index, which is used as the target
            // for address cloning and signal creation.
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);

            AddressesStorer.CloneItems(DaliSignalType.ECG, clonedDeviceIndex, ecg.Index, portIndexToClone);

            // A disabled clone gets no signals and also skips the UI refresh, because the refresh
            // sits inside this branch.
            if (ecg.Enabled)
            {
                CloneDeviceSignals(clonedDeviceIndex, portIndexToClone, ecg);

                if (updateUI)
                {
                    UpdateNeedSave(String.Empty, e);
                    UpdateSignalsGridView(String.Empty, e);
                }
            }
        }

        private void CloneInstance(object sender, EventArgs e)
        {
            DaliInstance instance = new DaliInstance((DaliInstance)sender);
            // Args order is port, input device, UI refresh flag, and port to clone. mExternal
            // receives only the first two.
            MyEventArgs mArgs = (MyEventArgs)e;
            int portIndex = (int)mArgs.Args[0];
            int inputDeviceToClone = (int)mArgs.Args[1];
            bool updateimage = (bool)mArgs.Args[2];
            int portIndexToClone = (int)mArgs.Args[3];

            mExternal.CloneInstance(sender, new MyEventArgs(new object[] { portIndex, inputDeviceToClone }));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, instance.Index, portIndexToClone, inputDeviceToClone);

            if (instance.Enabled)
            {
                CloneInstanceSignals(portIndex, inputDeviceToClone, -1, portIndexToClone, instance);

                if (updateimage)
                {
                    UpdateNeedSave(String.Empty, e);
                    UpdateSignalsGridView(String.Empty, e);
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as CreateDeviceSignals: compute the insertion ID, apply the
        /// same IncrementIdxConfig call to both lists so their config IDs stay consistent, create
        /// the signals starting at idxConfigIntCalculated, then sort.
        /// </summary>
        private void CloneInstanceSignals(int portIndex, int inputDeviceIndex, int inputDeviceToClone, int instanceToClone, DaliInstance instance)
        {
            int idxConfigIntCalculated =
                CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int signalsToAdd = GetSignalsToAddInstance(instance.Type);

            mInternal.IncrementIdxConfig(idxConfigIntCalculated - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idxConfigIntCalculated - 1, signalsToAdd);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idxConfigIntCalculated, inputDeviceToClone, instanceToClone);

            // Restores ascending ConfigID order in both lists after the new signals have been
            // added.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CloneInputDevice(object sender, EventArgs e)
        {
            // Args order is port index, UI refresh flag, and port to clone. Only the port index is
            // forwarded to mExternal.
            DaliInputDevice refInpDev = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs mArgs = (MyEventArgs)e;
            int portIndex = (int)mArgs.Args[0];
            bool updateimage = (bool)mArgs.Args[1];
            int portIndexToClone = (int)mArgs.Args[2];

            mExternal.CloneInputDevice(sender, new MyEventArgs(new object[] { portIndex }));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, refInpDev.Idx, portIndexToClone);

            if (refInpDev.Enabled)
            {
                // Each enabled instance of the copied device gets its own insertion and signal
                // set. A disabled device gets no signals at all.
                foreach (DaliInstance instance in refInpDev.Instances)
                {
                    if (instance.Enabled)
                    {
                        CloneInstanceSignals(portIndex, refInpDev.Idx, portIndexToClone, instance.Index, instance);
                    }
                }

                if (updateimage)
                {
                    UpdateNeedSave(String.Empty, e);
                    UpdateSignalsGridView(String.Empty, e);
                }
            }
        }

        #endregion

        #region Ports methods

        /// <summary>
        /// Replaces mExternal.PortsList with a new list, and gives each port new List instances for
        /// its ECGs and groups, so later edits do not go through the sender's lists. ECG and
        /// input-device signals are then rebuilt per port, with i as the port index; group signals
        /// are not rebuilt here.
        /// </summary>
        private void InitializePorts(object sender, EventArgs e)
        {
            List<DaliPort> portList = (List<DaliPort>)sender;

            mExternal.PortsList = portList.ToList();
            for (int i = 0; i < portList.Count; i++)
            {
                DaliPort auxDaliPort = new DaliPort(portList[i]);
                auxDaliPort.EcgList = portList[i].EcgList.ToList();
                auxDaliPort.GroupList = portList[i].GroupList.ToList();
                mExternal.PortsList[i] = auxDaliPort;

                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(new object[] { i }));
                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(new object[] { i }));
                InitializeInputDevices(mExternal.PortsList[i].InputDeviceList, new MyEventArgs(new object[] { i }));
            }
        }

        /// <summary>
        /// Args are the port index and two flags. Group signals are always rebuilt, while ECG and
        /// input-device rebuilds are optional. The bool locals share the method names, which is why
        /// the calls below are written with this.
        /// </summary>
        private void InitializeSinglePort(object sender, EventArgs e)
        {
            DaliPort port = new DaliPort((DaliPort)sender);
            MyEventArgs mArgs = (MyEventArgs)e;
            int portIdx = (int)mArgs.Args[0];
            bool InitializeECGs = (bool)mArgs.Args[1];
            bool InitializeInputDevices = (bool)mArgs.Args[2];

            DaliPort auxDaliPort = new DaliPort(port);
            auxDaliPort.GroupList = port.GroupList.ToList();
            auxDaliPort.EcgList = port.EcgList.ToList();
            mExternal.PortsList[portIdx] = auxDaliPort;

            InitializeGroups(mExternal.PortsList[portIdx].GroupList, new MyEventArgs(new object[] { portIdx }));
            if(InitializeECGs)
                this.InitializeECGs(mExternal.PortsList[portIdx].EcgList, new MyEventArgs(new object[] { portIdx }));
            if(InitializeInputDevices)
                this.InitializeInputDevices(mExternal.PortsList[portIdx].InputDeviceList, new MyEventArgs(new object[] { portIdx }));
        }

        /// <summary>
        /// The ECG signals of this port (their error signal included) are deleted before the
        /// signals of the enabled ECGs are created; groups, broadcast and instances stay.
        /// </summary>
        private void InitializeECGs(object sender, MyEventArgs e)
        {
            // ToList copies the incoming list, so the port stored in mExternal does not share the
            // sender's list.
            List<DaliEcg> ecgList = ((List<DaliEcg>)sender).ToList();

            MyEventArgs mArgs = e;

            var portIndex = (int)mArgs.Args[0];
            DaliPort auxDaliPort = new DaliPort(mExternal.PortsList[portIndex]);
            auxDaliPort.EcgList = ecgList.ToList();
            mExternal.PortsList[portIndex] = auxDaliPort;

            // Every ECG and error signal on the port is removed, not only those of the ECGs that
            // changed. All enabled ECGs are then recreated.
            var mObjects = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList()
                .OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in mObjects)
            {
                DeleteObject(obj.ConfigID);
            }

            foreach (var ecg in mExternal.PortsList[portIndex].EcgList)
            {
                if (ecg.Enabled)
                {
                    // ecg.Index is passed as enabledIndex, and CreateDeviceSignals returns without
                    // changes when it is negative.
                    CreateDeviceSignals(portIndex, ecg, ecg.Index);
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The port's instance signals are deleted, and the conversions they point at are
        /// removed, before the signals of each enabled instance on each enabled input device are
        /// recreated.
        /// </summary>
        private void InitializeInputDevices(object sender, EventArgs e)
        {
            List<DaliInputDevice> inputDeviceList = ((List<DaliInputDevice>)sender).ToList();

            MyEventArgs mArgs = (MyEventArgs)e;

            int portIndex = (int)mArgs.Args[0];
            // The new port copy takes inputDeviceList, which is already a copy of the sender's
            // list.
            mExternal.PortsList[portIndex] = new DaliPort(mExternal.PortsList[portIndex])
            {
                InputDeviceList = inputDeviceList
            };

            // Every instance signal on the port goes, whichever input device it belongs to. Its
            // conversions are removed exactly as in DeleteInstanceSignals.
            List<DaliObject> daliObjectsToRemove = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE)
                .ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in daliObjectsToRemove)
            {
                if (obj.OperationIDs.Count > 0)
                {
                    foreach (ConversionId operationId in obj.OperationIDs)
                    {
                        mOperations.RemoveAt(operationId.ConversionIndex);
                        DecrementConversionId(operationId.ConversionIndex);
                    }
                }

                DeleteObject(obj.ConfigID);
            }

            foreach (DaliInputDevice input in mExternal.PortsList[portIndex].InputDeviceList)
            {
                if (input.Enabled)
                {
                    foreach (DaliInstance instance in input.Instances)
                    {
                        if (instance.Enabled)
                        {
                            CreateInstanceSignals(portIndex, input.Idx, instance);
                        }
                    }
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void InitializeGroups(object sender, EventArgs e)
        {
            // Copied with ToList so the stored port does not share the sender's list.
            List<DaliGroup> groupList = ((List<DaliGroup>)sender).ToList();
            var portIndex = (int)((MyEventArgs)e).Args[0];

            DaliPort auxDaliPort = new DaliPort(mExternal.PortsList[portIndex]);
            auxDaliPort.GroupList = groupList.ToList();
            mExternal.PortsList[portIndex] = auxDaliPort;

            // Two separate loops make sure every group's signals are deleted before any group's
            // signals are created, including groups that are disabled now.
            foreach (DaliGroup group in mExternal.PortsList[portIndex].GroupList)
            {
                DeleteGroupSignals(portIndex, group);
            }

            foreach (DaliGroup group in mExternal.PortsList[portIndex].GroupList)
            {
                if (group.Enabled)
                {
                    CreateGroupSignals(portIndex, group, group.Index);
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Used after a port rebuild. Delete-then-create means calling it twice leaves a single set
        /// of broadcast signals, provided DeleteBroadcastSignals removes what
        /// CreateBroadcastSignals adds.
        /// </summary>
        private void InitializeBroadcastSignals(DaliPort port)
        {
            DeleteBroadcastSignals(port.Index);
            CreateBroadcastSignals(port.Index);

            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        #endregion

        #region Enable methods

        private void EnableGroup(object sender, EventArgs e)
        {
            // Args order is port index, group index, and UI refresh flag. The group copy replaces
            // the entry at that position, and the enabled state decides whether signals are
            // created or deleted.
            MyEventArgs mArgs = (MyEventArgs)e;
            int portIndex = (int)mArgs.Args[0];
            int groupIndex = (int)mArgs.Args[1];

            bool updateImg = (bool)mArgs.Args[2];
            DaliGroup group = new DaliGroup((DaliGroup)sender);
            mExternal.PortsList[portIndex].GroupList[groupIndex] = group;

            if (group.Enabled)
            {
                CreateGroupSignals(portIndex, group, groupIndex);
            }
            else
            {
                DeleteGroupSignals(portIndex, group);
            }

            if (updateImg)
            {
                UpdateNeedSave(String.Empty, e);
                UpdateSignalsGridView(String.Empty, e);
            }
        }

        #endregion

        #region Update classes

        /// <summary>
        /// Args are the port index and the ECG's list position. When the type is unchanged only the
        /// stored data is replaced; signals are rebuilt only when the type changes.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, EventArgs e)
        {
            DaliEcg modifiedDevice = new DaliEcg((DaliEcg)sender);
            MyEventArgs mArgs = (MyEventArgs)e;
            int portIndex = (int)mArgs.Args[0];
            int selectedDevice = (int)mArgs.Args[1];

            if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == modifiedDevice.Type)
            {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = modifiedDevice;
            }
            else
            {
                //Update info
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = modifiedDevice;

                //Delete old signals
                List<DaliObject> daliObjectsToRemove =
                    mExternal.DlObjects.Where(x => x.EcgIndex == selectedDevice && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR) && x.PortIndex == portIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
                foreach (var obj in daliObjectsToRemove)
                {
                    DeleteObject(obj.ConfigID);
                }

                //Create new signals, if it's enabled
                if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Enabled)
                {
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[selectedDevice],
                        selectedDevice);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Only forwards to mExternal; no signals are touched here.
        /// </summary>
        private void ModifyInputDeviceUpdate(object sender, EventArgs e)
        {
            mExternal.ModifyInputDevice(sender, e);
        }
        
        /// <summary>
        /// Args are port, input device and instance positions. As with ECGs, signals are rebuilt
        /// only when the instance type changes.
        /// </summary>
        private void ModifyInstanceUpdate(object sender, EventArgs e)
        {
            MyEventArgs mArgs = (MyEventArgs)e;

            DaliInstance modifiedInstance = new DaliInstance((DaliInstance)sender);

            int portIndex = (int)mArgs.Args[0];
            int inputDevIdx = (int)mArgs.Args[1];
            int instanceIdx = (int)mArgs.Args[2];

            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type ==
                modifiedInstance.Type)
            {
                mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = modifiedInstance;
            }
            else
            {
                //Update info
                mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = modifiedInstance;

                //Delete old signals, with their conversions
                DeleteInstanceSignals(portIndex, inputDevIdx, modifiedInstance, instanceIdx);

                //Create new signals, if it's enabled
                if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Enabled)
                {
                    CreateInstanceSignals(portIndex, inputDevIdx, mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx]);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores the new mode on one port and then rebuilds the signals of every port. The full
        /// rebuild covers groups, ECGs and input devices, then broadcast signals.
        /// </summary>
        private void UpdateFailSignalMode(object sender, EventArgs e)
        {
            DaliFailSignalMode failsignalmode = (DaliFailSignalMode)sender;
            int portIndex = (int)(((MyEventArgs)e)).Args[0];
            mExternal.PortsList[portIndex].FailSignalMode = failsignalmode;
            // Both snapshots are taken before any deletion, so RestoreUserConfig receives the
            // lists as they were before the rebuild.
            List<KnxComObject> auxKnxList = mInternal.KnxObjects.ToList();
            List<DaliObject> auxDaliList = mExternal.DlObjects.ToList();

            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                //Remove the signals
                InitializeSinglePort(mExternal.PortsList[i],
                    new MyEventArgs(new object[] { mExternal.PortsList[i].Index, true, true }));
            }
            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                //Create the signals
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }

            // Runs after every port has been rebuilt, so the restore sees the final lists.
            RestoreUserConfig(auxKnxList, auxDaliList);

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// These Modify handlers forward to mExternal without changing any signals.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            mExternal.ModifyEcg(sender, e);
        }

        private void ModifyInstance(object sender, EventArgs e)
        {
            mExternal.ModifyInstance(sender, e);
        }

        private void ModifyPort(object sender, EventArgs e)
        {
            mExternal.ModifyPort(sender, e);
        }

        #endregion

        #region Create Signals

        /// <summary>
        /// Public entry point for one ECG. A negative enabledIndex leaves everything untouched.
        /// Otherwise the signal count comes from GetSignalsToAddECG, which also takes the port, and
        /// the same IncrementIdxConfig call is made on both lists before the signals are created at
        /// idxConfigIntCalculated.
        /// </summary>
        public void CreateDeviceSignals(int portIndex, DaliEcg device, int enabledIndex)
        {
            if (enabledIndex < 0)
            {
                return;
            }
            int idxConfigIntCalculated = CalculteIdToInsertECG(portIndex, device);
            int signalsToAdd = GetSignalsToAddECG(portIndex, device);

            mInternal.IncrementIdxConfig(idxConfigIntCalculated - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idxConfigIntCalculated - 1, signalsToAdd);

            CreateSignalsWithParamsECG(portIndex, device, idxConfigIntCalculated, -1);

            // Both lists are re-sorted, as in CloneInstanceSignals, so the new signals sit in
            // ConfigID order.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }
        #endregion
    }
}
