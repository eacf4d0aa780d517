/*
 * Keeps the project's DALI-side objects (mExternal.DlObjects) and BACnet objects
 * (mInternal.BacObjects) in step when DALI ports, devices, groups, broadcast and input instances
 * are changed, cloned or added. UI handlers unpack the port, device and instance indexes from
 * MyEventArgs, change the model, rebuild the affected signals, then refresh the grid and flag the
 * project as needing a save. Every creation method follows the same order: find the insertion
 * ConfigID, shift the existing ConfigIDs on both sides by the new signal count, create the
 * signals, then re-sort both lists by ConfigID. A new BACnet object's Active value comes from
 * AddressesStorer first, then from the device being cloned, and otherwise from the given default.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;

using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        #region Functions Inputs View
        /// <summary>
        /// Handles an edited input instance sent as the sender; Args carries the port, input device
        /// and instance indexes in that order.
        /// </summary>
        private void ModifyInstanceUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            // The incoming instance is copied, so the stored instance is not the object the editor
            // still holds.
            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            int portIndex = (int)args.Args[0];
            int inputDevIdx = (int)args.Args[1];
            int instanceIdx = (int)args.Args[2];
            // Signals are rebuilt only when the instance type changes, or when the type stays
            // ABSOLUTE_ID or PUSH_BUTTONS and its BmsSignal changes; any other edit just replaces
            // the stored instance and keeps its existing signals.
            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type == newInstance.Type)
            {
                if (newInstance.Type == DaliInstanceType.ABSOLUTE_ID && newInstance.AbsolutConfig.BmsSignal != mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].AbsolutConfig.BmsSignal)
                    ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                else if (newInstance.Type == DaliInstanceType.PUSH_BUTTONS && newInstance.PushConfig.BmsSignal != mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].PushConfig.BmsSignal)
                    ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                else
                    mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
            }
            else
                ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores the instance and rebuilds its signals.
        /// </summary>
        private void ModifyInstanceUpdate(DaliInstance newInstance, int portIndex, int inputDevIdx, int instanceIdx)
        {
            mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;

            // The old signals go with their conversions, before the new ones are made; its points
            // are only rebuilt while it is enabled.
            DeleteInstanceSignals(portIndex, inputDevIdx, newInstance, instanceIdx);

            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Enabled)
                CreateInstanceSignals(portIndex, inputDevIdx, mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx]);
        }
        #endregion

        #region Functions Failure Mode View
        /// <summary>
        /// The sender is the new fail-signal mode for the port at Args[0]; since object names and
        /// allowed values depend on this mode, signals are regenerated.
        /// </summary>
        private void UpdateFailSignalMode(object sender, EventArgs e)
        {
            DaliFailSignalMode args = (DaliFailSignalMode)sender;
            int portIndex = (int)((MyEventArgs)e).Args[0];
            mExternal.PortsList[portIndex].FailSignalMode = args;
            // The lists are copied before the ports are rebuilt, so RestoreUserConfig can reapply
            // the user's earlier settings to the regenerated objects.
            List<Protocols.BAC.BACNetSrvObject> cloneBacObjects = mInternal.BacObjects.ToList();
            List<DaliObject> cloneDlObjects = mExternal.DlObjects.ToList();

            // Every port is reinitialised, not only the one whose mode changed, and all ports are
            // done before any broadcast signals are added in the next loop.
            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, true, true));
            }

            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }

            RestoreUserConfig(cloneBacObjects, cloneDlObjects);

            UpdateNeedSave("", e);
        }
        #endregion

        #region Fuctions DALI View
        /// <summary>
        /// Edits to ECGs, instances and ports are handed to mExternal unchanged.
        /// </summary>
        private void ModifyEcg(object sender, EventArgs e)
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

        #region Functions Add Objects into Arrays
        /// <summary>
        /// A negative enabledIndex makes this a no-op, so no signals are created for that device.
        /// </summary>
        public void CreateDeviceSignals(int portIndex, DaliEcg device, int enabledIndex)
        {
            if (enabledIndex < 0)
                return;

            int idxIntToInsert = CalculteIdToInsertECG(portIndex, device);

            int numSignalsToAdd = GetSignalsToAddECG(portIndex, device);

            // Both sides are shifted from the same point by the same count, which keeps each
            // DaliObject paired with the BACnet object that shares its ConfigID.
            mInternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);
            mExternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);

            // Passing -1 means no device is cloned, so Active values come from AddressesStorer or
            // the defaults.
            CreateSignalsWithParamsECG(portIndex, device, idxIntToInsert, -1);
            // The new objects are added with IDs in the middle of the range, so sorting restores
            // ConfigID order in both lists.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Works like CreateDeviceSignals, but has no enabledIndex guard and passes deviceToClone
        /// so the new signals copy that device's Active values.
        /// </summary>
        public void CloneDeviceSignals(int portIndex, int deviceToClone, DaliEcg newDevice)
        {
            int idxIntToInsert = CalculteIdToInsertECG(portIndex, newDevice);

            int numSignalsToAdd = GetSignalsToAddECG(portIndex, newDevice);

            mInternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);
            mExternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);

            CreateSignalsWithParamsECG(portIndex, newDevice, idxIntToInsert, deviceToClone);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Broadcast signals use the same count as a group, taken from GetSignalsToAddGroup.
        /// </summary>
        public void CreateBroadcastSignals(int portIndex)
        {
            int idxIntToInsert = CalculteIdToInsertBroadcast(portIndex);

            int numSignalsToAdd = GetSignalsToAddGroup();

            mInternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);
            mExternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);

            CreateSignalsWithParamsBroadcast(portIndex, idxIntToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateGroupSignals(int portIndex, DaliGroup newGroup)
        {
            int idxIntToInsert = CalculteIdToInsertGroup(portIndex, newGroup);

            int numSignalsToAdd = GetSignalsToAddGroup();

            mInternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);
            mExternal.IncrementIdxConfig(idxIntToInsert - 1, numSignalsToAdd);

            CreateSignalsWithParamsGroup(portIndex, newGroup, idxIntToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// idxConfigOffset is used both as the ConfigID and as the next argument, and idxPort is
        /// cast to DaliPortType to build the name; allowed values depend on the signal index and
        /// the port's fail-signal mode.
        /// </summary>
        private void CreateDALIBacNetObject(int idxECG, int idxInstance, int idxSignal, int idxPort, int idxConfigOffset, DaliSignalType signalType, Protocols.BAC.BacnetType type, bool active, int units, int stateIndex, bool isVirtual, bool isGeneral, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int numOfStates = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            bool activeConvertedToProperty = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone, active);

            mInternal.CreateBacNetObject(GetBACNameFromIndex(idxECG, idxSignal, (DaliPortType)idxPort, signalType, mExternal.PortsList[idxPort].FailSignalMode, idxInstance), type, activeConvertedToProperty, units, stateIndex, -1, -1, idxConfigOffset, idxConfigOffset, isVirtual, true, GetBACInstanceFromUnit(idxPort, idxECG, idxSignal, signalType, idxInstance, bitIndex), numOfStates, isGeneral, GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), conversionID, conversionInverted);
        }

        private bool GetEnabledProperty(int idxPort, int idxECG, int idxInstance, int idxDeviceToClone, int idxSignal, DaliSignalType signalType, int idxInputDeviceToClone, bool active)
        {
            bool activeConverted = active;
            // A stored address entry overrides everything else; if there is none, a clone source
            // supplies the value; otherwise the caller's active is returned unchanged.
            if (AddressesStorer.Contains(signalType, idxSignal, idxECG, idxInstance, idxPort, false))
            {
                activeConverted = AddressesStorer.GetActiveFromUnit(activeConverted, signalType, idxSignal, idxECG, idxInstance, idxPort);
            }
            else if (idxDeviceToClone != -1)
            {
                activeConverted = GetActiveSignalFromDeviceCloned(idxPort, idxECG, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            }
            return activeConverted;
        }

        /// <summary>
        /// The caller passes its ECG index as idxInputDev and the device to clone as idxUnit. The
        /// value is found by locating the source DaliObject, then the BACnet object with the same
        /// ConfigID.
        /// </summary>
        private bool GetActiveSignalFromDeviceCloned(int idxPort, int idxInputDev, int idxUnit, int idxSignal, DaliSignalType signalType, int idxInputDevToClone)
        {
            bool activeConverted;
            if (signalType == DaliSignalType.INSTANCE)
            {
                // With no separate input device to clone, the source is searched for on the same
                // input device, at instance idxUnit.
                if (idxInputDevToClone == -1)
                {
                    // Both Finds must match; if either finds nothing, List.Find returns null and
                    // reading ConfigID or Active throws.
                    activeConverted = mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDev && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active;
                }
                else
                {
                    activeConverted = mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDevToClone && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active;
                }
            }
            else
            {
                // For signals that are not instance signals, the source is matched by ECG index,
                // port and signal spec alone.
                activeConverted = mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.EcgIndex == idxUnit && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active;
            }
            return activeConverted;
        }
        #endregion
    }
}
