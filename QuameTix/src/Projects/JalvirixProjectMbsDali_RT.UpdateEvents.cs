/*
 * Handles configuration change events for the DALI ports and keeps the two signal lists,
 * mInternal.MbsObjects and mExternal.DlObjects, in step with them. Each handler casts the sender
 * to the changed item, reads port and item indexes from the MyEventArgs array and stores a copy of
 * the item in mExternal.PortsList. It then either leaves the signals alone or deletes the item's
 * signals and creates them anew. Every Create...Signals method follows the same order: find the
 * first ConfigID for the new signals and their count, pass both to IncrementIdxConfig on both
 * lists, create the signals at that ID, and sort both lists by ConfigID again. Changes that touch
 * every port copy both lists first, reinitialize all ports, and then hand the copies to
 * RestoreUserConfig.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {

        #region event funcs

        /// <summary>
        /// Gives the ConfigID just past the highest one among signals on this port or any
        /// lower-numbered port, or 0 when there are none. For example, with IDs 0 to 9 on port 0
        /// and 10 to 14 on port 1, port 1 gets 15 and port 0 gets 10.
        /// </summary>
        private int CalculteIdToInsertBroadcast(int portIndex)
        {
            List<DaliObject> list = mExternal.DlObjects.Where(x => x.PortIndex <= portIndex).ToList();
            if (list.Count == 0)
            {
                return 0;
            }
            else
            {
                return list.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }

        /// <summary>
        /// The count is the constant SIG_DALI_RECALL_MINLEVEL for every port; portIndex does not
        /// change it.
        /// </summary>
        private int GetSignalsToAddBroadcast(int portIndex)
        {
            return SIG_DALI_RECALL_MINLEVEL;
        }

        private void DeleteBroadcastSignals(int portIndex)
        {
            // Only broadcast signals of this port are deleted, highest ConfigID first. The matches
            // are copied with ToList before the loop, so DeleteObject can change DlObjects without
            // breaking the enumeration.
            foreach (DaliObject obj in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        private void InitializeBinaryInputs(object sender, EventArgs e)
        {
            // The sender is the new list of binary inputs and Args[0] the port index.
            // UpdateFailSignalMode also calls this for each port, passing that port's current list
            // and only the index in Args.
            List<DaliBinaryInput> binaryInputs = ((List<DaliBinaryInput>)sender).ToList();
            MyEventArgs args = (MyEventArgs)e;
            int portIndex = (int)args.Args[0];
            // The port is replaced by a copy that carries the new list, rather than being changed
            // in place.
            DaliPort newPort = new DaliPort(mExternal.PortsList[portIndex]);
            newPort.BinaryInputs = binaryInputs.ToList();

            mExternal.PortsList[portIndex] = newPort;
            // All inputs' old signals are deleted in one pass before a second pass creates any, so
            // every input's old signals are gone before the first new ones are placed.
            foreach (DaliBinaryInput binaryInput in mExternal.PortsList[portIndex].BinaryInputs)
            {
                DeleteBISignals(portIndex, binaryInput);
            }
            foreach (DaliBinaryInput binaryInput in mExternal.PortsList[portIndex].BinaryInputs)
            {
                CreateBISignals(portIndex, binaryInput);
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void EnableGroup(object sender, EventArgs e)
        {
            // Args holds the port index, the group's index in GroupList, and a flag; the save flag
            // and signal grid are refreshed only when that flag is true.
            MyEventArgs args = (MyEventArgs)e;
            int portIndex = (int)args.Args[0];
            int selectedDevice = (int)args.Args[1];
            bool load = (bool)args.Args[2];

            DaliGroup newGroup = new DaliGroup((DaliGroup)sender);
            mExternal.PortsList[portIndex].GroupList[selectedDevice] = newGroup;
            // Enabling a group creates its signals and disabling deletes them; both calls receive
            // the copy just stored in GroupList.
            if (newGroup.Enabled)
            {
                CreateGroupSignals(portIndex, newGroup);
            }
            else
            {
                DeleteGroupSignals(portIndex, newGroup);
            }
            if (load)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void ModifyDeviceUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            DaliEcg newDevice = new DaliEcg((DaliEcg)sender);
            int portIndex = (int)args.Args[0];
            int selectedDevice = (int)args.Args[1];

            // A non-colour device that keeps its type and additional types only has its stored
            // copy replaced, and its signals stay. Additional types are compared in order with
            // SequenceEqual, so the same types in another order count as a change.
            if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Type != DaliTypeEcg.COLOUR &&
                mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == newDevice.Type &&
                mExternal.PortsList[portIndex].EcgList[selectedDevice].AdditionalTypes.SequenceEqual(newDevice.AdditionalTypes))
            {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDevice;
            }
            else if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == DaliTypeEcg.COLOUR &&
                     mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == newDevice.Type &&
                     mExternal.PortsList[portIndex].EcgList[selectedDevice].ColourType == newDevice.ColourType &&
                     mExternal.PortsList[portIndex].EcgList[selectedDevice].AdditionalTypes.SequenceEqual(newDevice.AdditionalTypes))
            {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDevice;
            }
            else
            {
                // Any other change, such as a new type, colour type or set of additional types,
                // rebuilds the device's signals.
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDevice;
                // Only this device's signals on this port (its error signal included) are removed,
                // highest ConfigID first, and then, while it is enabled, they are recreated from
                // the new settings.
                foreach (DaliObject obj in mExternal.DlObjects.Where(x => x.PortIndex == portIndex).ToList().Where(x => (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR) && x.EcgIndex == selectedDevice).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
                if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Enabled)
                {
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[selectedDevice], selectedDevice);
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private void ModifyInputDeviceUpdate(object sender, EventArgs e)
        {
            // Forwards unchanged to mExternal.ModifyInputDevice; no signals are rebuilt here.
            mExternal.ModifyInputDevice(sender, e);
        }

        private void ModifyInstanceUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;


            // The sender is the edited instance. Args are the port, input device and instance
            // indexes, with an optional fourth flag.
            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            int portIndex = (int)args.Args[0];
            int inputDevIdx = (int)args.Args[1];
            int instanceIdx = (int)args.Args[2];

            // Signals are rebuilt through the overload below when the instance type changes, or
            // when an ABSOLUTE_ID or PUSH_BUTTONS instance gets a different BmsSignal. Any other
            // edit only replaces the stored instance.
            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type == newInstance.Type)
            {
                if (newInstance.Type == DaliInstanceType.ABSOLUTE_ID)
                {
                    if (newInstance.AbsolutConfig.BmsSignal !=
                        mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].AbsolutConfig.BmsSignal)
                    {
                        ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                    }
                    else
                    {
                        mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
                    }
                }
                else if (newInstance.Type == DaliInstanceType.PUSH_BUTTONS)
                {
                    if (newInstance.PushConfig.BmsSignal !=
                        mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].
                            Instances[instanceIdx].PushConfig.BmsSignal)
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
                    mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
                }
            }
            else
            {
                ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
            }

            // With the fourth flag set, both signal lists are copied, every port is reinitialized
            // with both flags false, and the copies go to RestoreUserConfig. The Count check lets
            // callers send only three arguments.
            if (args.Args.Count() > 3 && (bool)args.Args[3])
            {
                List<MbsObject> MbsObjects = mInternal.MbsObjects.ToList();
                List<DaliObject> DrObjects = mExternal.DlObjects.ToList();

                for (int i = 0; i < mExternal.PortsList.Count; i++)
                {
                    InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(new object[] { mExternal.PortsList[i].Index, false, false }));
                }

                RestoreUserConfig(MbsObjects, DrObjects);
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The new instance is stored before the delete and create steps, so CreateInstanceSignals
        /// reads the new settings from PortsList. Its signals are matched by port, input device and
        /// instance index, and deleted highest ConfigID first.
        /// </summary>
        private void ModifyInstanceUpdate(DaliInstance newInstance, int portIndex, int inputDevIdx, int instanceIdx)
        {
            mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] =
                newInstance;

            foreach (DaliObject obj in mExternal.DlObjects.Where(x => x.PortIndex == portIndex).ToList().
                Where(x => x.InputDeviceIndex == inputDevIdx && x.InstanceIndex == instanceIdx).ToList()
                .OrderByDescending(x => x.ConfigID).ToList())
            {
                // The conversions of the deleted objects go too, as in DeleteInstanceSignals; the
                // fixed ones at 0 to 7 stay.
                foreach (ConversionId id in obj.OperationIDs)
                {
                    if (id.ConversionIndex > 7)
                    {
                        mOperations.RemoveAt(id.ConversionIndex);
                        DecrementConversionId(id.ConversionIndex);
                    }
                }
                DeleteObject(obj.ConfigID);
            }
            // A disabled instance gets no new signals.
            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].
                Instances[instanceIdx].Enabled)
            {
                CreateInstanceSignals(portIndex, inputDevIdx,
                    mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].
                        Instances[instanceIdx]);
            }
        }

        private void UpdateFailSignalMode(object sender, EventArgs e)
        {
            // The sender is the new fail signal mode and Args[0] the port. After it is stored, the
            // signals of every port are rebuilt, not only this port's.
            DaliFailSignalMode failSignalMode = (DaliFailSignalMode)sender;
            MyEventArgs args = (MyEventArgs)e;
            int portIndex = (int)args.Args[0];

            mExternal.PortsList[portIndex].FailSignalMode = failSignalMode;

            // Both lists are copied before any port is reinitialized, and the copies are handed to
            // RestoreUserConfig at the end.
            List<MbsObject> MbsObjects = mInternal.MbsObjects.ToList();
            List<DaliObject> DrObjects = mExternal.DlObjects.ToList();

            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                // Ports are reinitialized with both flags true here, unlike the false, false used
                // after instance and port edits.
                InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(new object[] { mExternal.PortsList[i].Index, true, true }));
            }
            // Broadcast signals are added in a second loop, only after every port has been
            // reinitialized, and binary inputs in a third.
            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }

            if (JalvirixOem.DALIBinaryInputsEnabled)
            {
                for (int i = 0; i < mExternal.PortsList.Count; i++)
                {
                    // Each port's own BinaryInputs list is passed back as sender, so
                    // InitializeBinaryInputs deletes and recreates those inputs' signals with
                    // unchanged settings, refreshing the save flag and grid for each port.
                    InitializeBinaryInputs(mExternal.PortsList[i].BinaryInputs, new MyEventArgs(new object[] { i }));
                }
            }
            // RestoreUserConfig runs last, after all three passes.
            RestoreUserConfig(MbsObjects, DrObjects);
            UpdateNeedSave("", e);
        }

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
            MyEventArgs args = (MyEventArgs)e;
            int setting = (int)args.Args[0];

            // mExternal.ModifyPort applies the change itself. When Args[1] is present and true,
            // every port's signals are then rebuilt with the user's settings restored, as in
            // ModifyInstanceUpdate.
            mExternal.ModifyPort(sender, e);
            if (args.Args.Count() > 1 && (bool)args.Args[1])
            {
                List<MbsObject> MbsObjects = mInternal.MbsObjects.ToList();
                List<DaliObject> DrObjects = mExternal.DlObjects.ToList();

                for (int i = 0; i < mExternal.PortsList.Count; i++)
                {
                    InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(new object[] { mExternal.PortsList[i].Index, false, false }));
                }

                RestoreUserConfig(MbsObjects, DrObjects);
            }
        }

        #endregion

        #region signal creation

        public void CreateDeviceSignals(int portIndex, DaliEcg device, int enabledIndex)
        {
            // A negative enabledIndex returns before any ID is shifted.
            if (enabledIndex < 0)
            {
                return;
            }

            int idToInsert = CalculteIdToInsertECG(portIndex, device);
            int toAdd = GetSignalsToAddECG(portIndex, device);
            // Both lists are shifted with the same arguments, so their ConfigIDs stay in step.
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            // Where CloneDeviceSignals passes the index of the device to clone, this passes -1.
            CreateSignalsWithParamsECG(portIndex, device, idToInsert, -1);

            // Both lists are replaced by copies sorted by ConfigID, so they are in ID order again
            // after the new signals are added.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Follows the same steps as CreateDeviceSignals, without the check on a negative index,
        /// and passes deviceToClone on to CreateSignalsWithParamsECG.
        /// </summary>
        public void CloneDeviceSignals(int portIndex, int deviceToClone, DaliEcg newDevice)
        {
            int idToInsert = CalculteIdToInsertECG(portIndex, newDevice);
            int toAdd = GetSignalsToAddECG(portIndex, newDevice);
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            CreateSignalsWithParamsECG(portIndex, newDevice, idToInsert, deviceToClone);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// EnableGroup calls this when a group is enabled. Note that GetSignalsToAddGroup takes the
        /// group before the port.
        /// </summary>
        private void CreateGroupSignals(int portIndex, DaliGroup newGroup)
        {
            int idToInsert = CalculteIdToInsertGroup(portIndex, newGroup);
            int toAdd = GetSignalsToAddGroup(newGroup, portIndex);
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            CreateSignalsWithParamsGroup(portIndex, newGroup, idToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// InitializeBinaryInputs calls this for each input after all old binary-input signals of
        /// the port have been deleted.
        /// </summary>
        private void CreateBISignals(int portIndex, DaliBinaryInput binaryInput)
        {
            int idToInsert = CalculteIdToInsertBI(portIndex, binaryInput);
            int toAdd = GetSignalsToAddBI(binaryInput);
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            CreateSignalsWithParamsBI(portIndex, binaryInput, idToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }


        /// <summary>
        /// Deletes the first signal, in list order, on this port and input device whose instance
        /// index is above the given instance's and whose SignalIndex is 4. At most one object is
        /// deleted per call, even if several match, and nothing happens when none does.
        /// </summary>
        private void DeletePreviousErrorSignal(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            if (mExternal.DlObjects.Exists(x => x.InputDeviceIndex == inputDeviceIndex &&
                    x.InstanceIndex > instance.Index && x.PortIndex == portIndex &&
                    x.SignalIndex == 4))
            {
                DaliObject objToDelete = mExternal.DlObjects.Find(x =>
                    x.InputDeviceIndex == inputDeviceIndex &&
                    x.InstanceIndex > instance.Index && x.PortIndex == portIndex &&
                    x.SignalIndex == 4);
                DeleteObject(objToDelete.ConfigID);
            }
        }

        /// <summary>
        /// Passes -1 for both trailing arguments of CreateSignalsWithParamsInstance. The
        /// ModifyInstanceUpdate overload calls this only for an enabled instance.
        /// </summary>
        private void CreateInstanceSignals(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            int idToInsert = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int toAdd = GetSignalsToAddInstance(portIndex, inputDeviceIndex, instance);
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idToInsert, -1, -1);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateAreaSignals(DaliArea area)
        {
            int idToInsert = CalculteIdToInsertArea(area.PortIndex, area);
            // Every area takes a fixed three signals, and its port comes from area.PortIndex
            // rather than from a parameter.
            int toAdd = 3;
            mInternal.IncrementIdxConfig(idToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, toAdd);

            CreateSignalsWithParamsArea(area.PortIndex, area, idToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        #endregion
    }
}
