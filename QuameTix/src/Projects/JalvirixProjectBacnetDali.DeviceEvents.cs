/*
 * Keeps the DALI configuration held in mExternal (ports, ECGs, groups, input devices and their
 * instances) in step with the signal objects derived from it, as devices are removed, cloned,
 * initialized or modified. Most handlers read positional values from MyEventArgs.Args, copy the
 * sender, update mExternal, and then delete or regenerate the matching DaliObjects and adjust
 * AddressesStorer. When a deleted signal owns a conversion operation above
 * SIG_BAC_DALI_ARC_POWERONOFF, that entry is removed from mOperations and every later
 * ConversionIndex in both BAC and DALI objects is shifted down. Inserting signals shifts existing
 * ConfigIDs and then re-sorts both object lists by ConfigID. The save flag and signal grid are
 * refreshed last, and batch handlers refresh them only when the caller marks the last device.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.DALI;

namespace QuameTix.Projects
{
    /// <summary>
    /// Bacnet DALI project class
    /// </summary>
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        #region FUNCTIONS
        /// <summary>
        /// Removes the stored addresses for one ECG or instance and then reorders the remaining
        /// items, so the reorder runs on the list without the removed entries.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Same remove-then-reorder sequence, keyed only by port and input device, for dropping a
        /// whole input device's entries.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Args holds [0] the port index and [1] whether this is the last device of a batch. The
        /// device's signals are deleted before the device itself is removed from mExternal.
        /// InitializeInputDevices then rebuilds every INSTANCE signal of the port from the updated
        /// device list.
        /// </summary>
        private void RemoveInputDevice(object sender, MyEventArgs e)
        {
            DaliInputDevice newInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs eArgs = e;

            int portIndex = (int)eArgs.Args[0];
            bool isLastDevice = (bool)eArgs.Args[1];

            this.DeleteInputDeviceSignals(portIndex, newInputDevice);

            mExternal.DeleteInputDevice(portIndex, newInputDevice);

            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, newInputDevice.Idx);
            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            // The save flag and grid are refreshed once per batch, not once per removed device.
            if (isLastDevice)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Args holds [0] the port index, [1] the owning input device index and [2] the
        /// last-of-batch flag. The steps follow RemoveInputDevice, and -1 is passed as the ECG
        /// index because instances have none.
        /// </summary>
        private void RemoveInstance(object sender, MyEventArgs e)
        {
            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            MyEventArgs eArgs = e;

            int portIndex = (int)eArgs.Args[0];
            int idxInputDevice = (int)eArgs.Args[1];
            bool isLastDevice = (bool)eArgs.Args[2];

            this.DeleteInstanceSignals(portIndex, idxInputDevice, newInstance);

            mExternal.DeleteInstance(portIndex, idxInputDevice, newInstance);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, -1, newInstance.Index, idxInputDevice);
            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            if (isLastDevice)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Passing -1 for index (the default) selects the device's own Idx. Any other value selects
        /// the INSTANCE signals of a different input device index on the same port.
        /// </summary>
        private void DeleteInputDeviceSignals(int portIndex, DaliInputDevice newinputDevice, int index = -1)
        {
            if (index == -1) { index = newinputDevice.Idx;}

            // Sorting by ConfigID descending means each object is deleted while every ConfigID
            // still pending is lower than it.
            List<DaliObject> objectsToDelete = mExternal.DlObjects.Where(item => item.PortIndex == portIndex && item.Type == DaliSignalType.INSTANCE && item.InputDeviceIndex == index).ToList().OrderByDescending(item => item.ConfigID).ToList();

            foreach (var objectToDelete in objectsToDelete)
            {
                foreach (ConversionId conversionId in objectToDelete.OperationIDs)
                {
                    // Conversion entries at or below SIG_BAC_DALI_ARC_POWERONOFF are left in
                    // mOperations, and only later entries are removed together with the signal.
                    if (conversionId.ConversionIndex > SIG_BAC_DALI_ARC_POWERONOFF)
                    {
                        // RemoveAt shifts every later operation down one slot.
                        // DecrementConversionId realigns all references with that shift, and the
                        // object being deleted is also still in DlObjects at this point. Its own
                        // higher ConversionIds are therefore shifted before the loop reaches them,
                        // so each RemoveAt removes the intended entry.
                        mOperations.RemoveAt(conversionId.ConversionIndex);
                        this.DecrementConversionId(conversionId.ConversionIndex);
                    }
                }

                this.DeleteObject(objectToDelete.ConfigID);
            }
        }

        /// <summary>
        /// Selects one instance's signals by port, input device and instance index. Passing -1 for
        /// index uses deletedInstance.Index. Conversions are removed under the same rule as
        /// DeleteInputDeviceSignals.
        /// </summary>
        private void DeleteInstanceSignals(int portIndex, int idxInpDev, DaliInstance deletedInstance, int index = -1)
        {
            if (index == -1) { index = deletedInstance.Index; }

            var objectsToDelete = mExternal.DlObjects.Where(item => item.PortIndex == portIndex && item.Type == DaliSignalType.INSTANCE && item.InputDeviceIndex == idxInpDev && item.InstanceIndex == index).ToList().OrderByDescending(item => item.ConfigID).ToList<DaliObject>();

            foreach (var objectToDelete in objectsToDelete)
            {
                if (objectToDelete.OperationIDs.Count > 0)
                {
                    foreach (ConversionId conversionId in objectToDelete.OperationIDs)
                    {
                        if (conversionId.ConversionIndex > SIG_BAC_DALI_ARC_POWERONOFF)
                        {
                            mOperations.RemoveAt(conversionId.ConversionIndex);
                            this.DecrementConversionId(conversionId.ConversionIndex);
                        }
                    }
                }

                this.DeleteObject(objectToDelete.ConfigID);
            }
        }

        /// <summary>
        /// Lowers every ConversionIndex strictly greater than startingId by one in both the BAC and
        /// DALI object lists. For example, after the operation at 12 is removed, references to 15
        /// become 14, while a reference to 12 itself is left unchanged.
        /// </summary>
        private void DecrementConversionId(short startingId)
        {
            foreach (var bObj in mInternal.BacObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (var convId in bObj.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    convId.ConversionIndex--;
                }
            }

            foreach (var dObj in mExternal.DlObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (var convId in dObj.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    convId.ConversionIndex--;
                }
            }
        }

        /// <summary>
        /// ECG, input device and instance creation are passed straight to mExternal, and no signals
        /// are generated here.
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

        /// <summary>
        /// Args holds [0] the port index, [1] the last-of-batch flag and [2] lastDeviceIndex, which
        /// is passed both to AddressesStorer.CloneItems and to CloneDeviceSignals. mExternal
        /// receives only the port index.
        /// </summary>
        private void CloneECG(object sender, EventArgs e)
        {
            MyEventArgs eArgs = e as MyEventArgs;
            int portIndex = (int)eArgs.Args[0];
            bool isLastDevice = (bool)eArgs.Args[1];
            int lastDeviceIndex = (int)eArgs.Args[2];

            mExternal.CloneECG(sender, new MyEventArgs(portIndex));

            DaliEcg newEcg = new DaliEcg((DaliEcg)sender);

            AddressesStorer.CloneItems(DaliSignalType.ECG, portIndex, newEcg.Index, lastDeviceIndex, -1);

            // Signals are cloned only for an enabled ECG. The refresh sits inside this branch, so
            // a disabled last ECG triggers no refresh.
            if (newEcg.Enabled)
            {
                CloneDeviceSignals(portIndex, lastDeviceIndex, newEcg);

                if (isLastDevice)
                {
                    UpdateNeedSave.Invoke("", e);
                    UpdateSignalsGridView.Invoke("", e);
                }
            }
        }

        /// <summary>
        /// Args holds [0] the port index, [1] the input device index, [2] the last-of-batch flag
        /// and [3] lastDeviceIndex. lastDeviceIndex becomes instanceToClone, while
        /// inputDeviceToClone is -1.
        /// </summary>
        private void CloneInstance(object sender, EventArgs e)
        {
            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            MyEventArgs eArgs = e as MyEventArgs;
            int portIndex = (int)eArgs.Args[0];
            int inputDeviceIndex = (int)eArgs.Args[1];
            bool isLastDevice = (bool)eArgs.Args[2];
            int lastDeviceIndex = (int)eArgs.Args[3];

            mExternal.CloneInstance(sender, new MyEventArgs(portIndex, inputDeviceIndex));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, newInstance.Index, lastDeviceIndex, inputDeviceIndex);

            if (newInstance.Enabled)
            {
                CloneInstanceSignals(portIndex, inputDeviceIndex, -1, lastDeviceIndex, newInstance);

                if (isLastDevice)
                {
                    UpdateNeedSave.Invoke("", e);
                    UpdateSignalsGridView.Invoke("", e);
                }
            }
        }

        /// <summary>
        /// Computes the ConfigID at which the instance's signals belong and how many signals its
        /// type needs. It shifts existing ConfigIDs in both lists by that count, with idxConfig - 1
        /// as the boundary, and then creates the signals starting at idxConfig. The clone source
        /// indexes are passed through to CreateSignalsWithParamsInstance.
        /// </summary>
        private void CloneInstanceSignals(int portIndex, int inputDeviceIndex, int inputDeviceToClone, int instanceToClone, DaliInstance instance)
        {
            int idxConfig = this.CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int numberSignals = GetSignalsToAddInstance(instance.Type);

            mInternal.IncrementIdxConfig(idxConfig - 1, numberSignals);
            mExternal.IncrementIdxConfig(idxConfig - 1, numberSignals);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idxConfig, inputDeviceToClone, instanceToClone);
            // Both lists are re-sorted by ConfigID, so later code that searches them sees the new
            // signals in ConfigID order.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Args holds [0] the port index, [1] the last-of-batch flag and [2] lastDeviceIndex.
        /// Addresses are cloned under the INSTANCE type, keyed by the device's Idx.
        /// </summary>
        private void CloneInputDevice(object sender, EventArgs e)
        {
            DaliInputDevice newInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs eArgs = e as MyEventArgs;

            int portIndex = (int)eArgs.Args[0];
            bool isLastDevice = (bool)eArgs.Args[1];
            int lastDeviceIndex = (int)eArgs.Args[2];

            mExternal.CloneInputDevice(sender, new MyEventArgs(portIndex));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, newInputDevice.Idx, lastDeviceIndex, -1);

            if (newInputDevice.Enabled)
            {
                // Only enabled instances of an enabled device get signals. Each one is cloned from
                // the same instance index of device lastDeviceIndex.
                foreach (var instance in newInputDevice.Instances)
                {
                    if (instance.Enabled)
                    {
                        CloneInstanceSignals(portIndex, newInputDevice.Idx, lastDeviceIndex, instance.Index, instance);
                    }
                }

                if (isLastDevice)
                {
                    UpdateNeedSave.Invoke("", e);
                    UpdateSignalsGridView.Invoke("", e);
                }
            }
        }

        //INITIALIZATIONS
        private void InitializePorts(object sender, EventArgs e)
        {
            // The sender list is copied, and each port is then replaced by a new DaliPort whose
            // ECG and group lists are fresh List copies. The stored port therefore does not share
            // those list objects with the sender.
            List<DaliPort> newPorts = (List<DaliPort>)sender;
            mExternal.PortsList = newPorts.ToList();

            for (int i = 0; i < newPorts.Count; i++)
            {
                DaliPort newPort = new DaliPort(newPorts[i]);
                newPort.EcgList = newPorts[i].EcgList.ToList();
                newPort.GroupList = newPorts[i].GroupList.ToList();
                mExternal.PortsList[i] = new DaliPort(newPort);

                // ECG and input device signals are rebuilt for every port here, but groups are not
                // initialized in this method.
                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(i));
                InitializeInputDevices(mExternal.PortsList[i].InputDeviceList, new MyEventArgs(i));
            }
        }

        /// <summary>
        /// Performs the same port and list copying as InitializePorts, but regenerates no signals
        /// and raises no refresh.
        /// </summary>
        private void UpdatePorts(object sender, EventArgs e)
        {
            List<DaliPort> newPorts = (List<DaliPort>)sender;
            mExternal.PortsList = newPorts.ToList();

            for (int i = 0; i < newPorts.Count; i++)
            {
                DaliPort newPort = new DaliPort(newPorts[i]);
                newPort.EcgList = newPorts[i].EcgList.ToList();
                newPort.GroupList = newPorts[i].GroupList.ToList();
                mExternal.PortsList[i] = newPort;
            }
        }

        /// <summary>
        /// Args holds [0] the port index, [1] whether to rebuild ECG signals and [2] whether to
        /// rebuild input device signals. Group signals are always rebuilt.
        /// </summary>
        private void InitializeSinglePort(object sender, EventArgs e)
        {
            DaliPort newPort = new DaliPort((DaliPort)sender);
            MyEventArgs eArgs = e as MyEventArgs;

            int index = (int)eArgs.Args[0];
            bool initEcgs = (bool)eArgs.Args[1];
            bool initDevices = (bool)eArgs.Args[2];

            DaliPort result = new DaliPort(newPort)
            {
                GroupList = newPort.GroupList.ToList(),
                EcgList = newPort.EcgList.ToList()
            };

            mExternal.PortsList[index] = result;

            InitializeGroups(mExternal.PortsList[index].GroupList, new MyEventArgs(index));

            if (initEcgs)
            {
                InitializeECGs(mExternal.PortsList[index].EcgList, new MyEventArgs(index));
            }

            if (initDevices)
            {
                InitializeInputDevices(mExternal.PortsList[index].InputDeviceList, new MyEventArgs(index));
            }
        }

        /// <summary>
        /// Args[0] is the port index. The port is replaced by a copy that carries the new ECG list.
        /// All of the port's ECG, error and broadcast signals are dropped, and signals are then
        /// created for each enabled ECG at its own index.
        /// </summary>
        private void InitializeECGs(object sender, MyEventArgs e)
        {
            List<DaliEcg> newEcg = ((List<DaliEcg>)sender).ToList();
            MyEventArgs eArgs = e;

            int index = (int)eArgs.Args[0];

            DaliPort port = new DaliPort(mExternal.PortsList[index]);
            port.EcgList = newEcg.ToList<DaliEcg>();
            mExternal.PortsList[index] = new DaliPort(port);

            // The port's ECG objects (with their error objects) and its broadcast objects are
            // removed together, because both are rebuilt from the new ECG list.
            List<DaliObject> objectsToDelete = mExternal.DlObjects.Where(item => item.PortIndex == index && (item.Type == DaliSignalType.ECG || item.Type == DaliSignalType.ERROR || item.Type == DaliSignalType.BDCAST)).ToList().OrderByDescending(item => item.ConfigID).ToList<DaliObject>();

            foreach (var objectToDelete in objectsToDelete)
            {
                DeleteObject(objectToDelete.ConfigID);
            }

            foreach (var ecg in mExternal.PortsList[index].EcgList)
            {
                if (ecg.Enabled)
                {
                    CreateDeviceSignals(index, ecg, ecg.Index);
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Args[0] is the port index. The input device list is replaced, all INSTANCE signals of
        /// the port are deleted along with their conversions above SIG_BAC_DALI_ARC_POWERONOFF, and
        /// signals are then created for every enabled instance of every enabled device. The save
        /// flag and grid are always refreshed.
        /// </summary>
        private void InitializeInputDevices(object sender, EventArgs e)
        {
            List<DaliInputDevice> inputDevices = ((List<DaliInputDevice>)sender).ToList();
            MyEventArgs eArgs = e as MyEventArgs;

            int portIndex = (int)eArgs.Args[0];
            mExternal.PortsList[portIndex] = new DaliPort(mExternal.PortsList[portIndex]) { InputDeviceList = inputDevices };

            // Objects are deleted highest ConfigID first, as in DeleteInputDeviceSignals.
            List<DaliObject> objectsToDelete = mExternal.DlObjects.Where(item => item.PortIndex == portIndex && item.Type == DaliSignalType.INSTANCE).ToList().OrderByDescending(item => item.ConfigID).ToList<DaliObject>();

            foreach (var objectToDelete in objectsToDelete)
            {
                if (objectToDelete.OperationIDs.Count > 0)
                {
                    foreach (ConversionId conversionId in objectToDelete.OperationIDs)
                    {
                        if (conversionId.ConversionIndex > SIG_BAC_DALI_ARC_POWERONOFF)
                        {
                            mOperations.RemoveAt(conversionId.ConversionIndex);
                            this.DecrementConversionId(conversionId.ConversionIndex);
                        }
                    }
                }

                DeleteObject(objectToDelete.ConfigID);
            }

            foreach (var inputDevice in mExternal.PortsList[portIndex].InputDeviceList)
            {
                if (inputDevice.Enabled)
                {
                    foreach (var instance in inputDevice.Instances)
                    {
                        if (instance.Enabled)
                        {
                            CreateInstanceSignals(portIndex, inputDevice.Idx, instance);
                        }
                    }
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Args[0] is the port index. Unlike the ECG and input device handlers, this assigns
        /// GroupList on the existing port object instead of replacing the port.
        /// </summary>
        private void InitializeGroups(object sender, EventArgs e)
        {
            List<DaliGroup> newGroup = ((List<DaliGroup>)sender).ToList();
            MyEventArgs eArgs = e as MyEventArgs;
            int index = (int)eArgs.Args[0];

            mExternal.PortsList[index].GroupList = newGroup.ToList();

            //DELETE SIGNALS
            foreach (var group in mExternal.PortsList[index].GroupList)
            {
                DeleteGroupSignals(index, group);
            }

            //CREATE SIGNALS
            foreach (var group in mExternal.PortsList[index].GroupList)
            {
                if (group.Enabled)
                {
                    CreateGroupSignals(index, group);
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Follows CloneInstanceSignals with no clone source (-1, -1), so the instance's signals
        /// are created fresh at their computed ConfigIDs.
        /// </summary>
        private void CreateInstanceSignals(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            int idxConfig = this.CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int numberSignals = GetSignalsToAddInstance(instance.Type);

            mInternal.IncrementIdxConfig(idxConfig - 1, numberSignals);
            mExternal.IncrementIdxConfig(idxConfig - 1, numberSignals);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idxConfig, -1, -1);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Broadcast signals for the port are deleted and then recreated, followed by the refresh
        /// with a plain EventArgs.
        /// </summary>
        private void InitializeBroadcastSignals(DaliPort port)
        {
            DeleteBroadcastSignals(port.Index);
            CreateBroadcastSignals(port.Index);

            UpdateNeedSave.Invoke("", new EventArgs());
            UpdateSignalsGridView.Invoke("", new EventArgs());
        }

        /// <summary>
        /// Args holds [0] the port index, [1] the group index and [2] whether to refresh the save
        /// flag and grid. The stored group is replaced by a copy, and its signals are then created
        /// or deleted depending on Enabled.
        /// </summary>
        private void EnableGroup(object sender, EventArgs e)
        {
            MyEventArgs eArgs = e as MyEventArgs;
            int portIndex = (int)eArgs.Args[0];
            int groupIndex = (int)eArgs.Args[1];
            bool updateSQLResults = (bool)eArgs.Args[2];

            DaliGroup newGroup = new DaliGroup((DaliGroup)sender);
            mExternal.PortsList[portIndex].GroupList[groupIndex] = newGroup;

            if (newGroup.Enabled)
            {
                CreateGroupSignals(portIndex, newGroup);
            }
            else
            {
                DeleteGroupSignals(portIndex, newGroup);
            }

            if (updateSQLResults)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Args holds [0] the port index and [1] the ECG index, and the stored ECG is compared with
        /// the sender's copy by Type.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, EventArgs e)
        {
            DaliEcg newEcg = new DaliEcg((DaliEcg)sender);
            MyEventArgs eArgs = e as MyEventArgs;
            int groupIndex = (int)eArgs.Args[0];

            int selectedDevice = (int)eArgs.Args[1];

            // If the type is unchanged, only the stored ECG is replaced and its signals stay as
            // they are. A type change deletes its signals and, while the new ECG is enabled,
            // recreates them.
            if (mExternal.PortsList[groupIndex].EcgList[selectedDevice].Type == newEcg.Type)
            {
                mExternal.PortsList[groupIndex].EcgList[selectedDevice] = newEcg;
            }
            else
            {
                mExternal.PortsList[groupIndex].EcgList[selectedDevice] = newEcg;

                // Here the first Arg serves as the port index, and its signals are matched by
                // EcgIndex == selectedDevice.
                List<DaliObject> objectsToDelete = mExternal.DlObjects.Where(item => item.PortIndex == groupIndex && (item.Type == DaliSignalType.ECG || item.Type == DaliSignalType.ERROR) && item.EcgIndex == selectedDevice).ToList().OrderByDescending(item => item.ConfigID).ToList<DaliObject>();
              
                foreach (var objectToDelete in objectsToDelete)
                {
                    DeleteObject(objectToDelete.ConfigID);
                }

                // The new ECG's signals are created at selectedDevice only when it is enabled, so
                // a disabled ECG of a new type ends up with no signals.
                if (mExternal.PortsList[groupIndex].EcgList[selectedDevice].Enabled) CreateDeviceSignals(groupIndex, mExternal.PortsList[groupIndex].EcgList[selectedDevice], selectedDevice);
            }

            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Modifying an input device is passed straight to mExternal, with no signal changes and no
        /// refresh here.
        /// </summary>
        private void ModifyInputDeviceUpdate(object sender, EventArgs e)
        {
            mExternal.ModifyInputDevice(sender, e);
        }
        #endregion FUNCTIONS
    }
}
