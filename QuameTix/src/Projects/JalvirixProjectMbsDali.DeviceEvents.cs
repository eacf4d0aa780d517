using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects {
    public partial class JalvirixProjectMbsDali : IntesisProject {
        /// <summary>
        /// Remove an input device and update the global list that represents the protocol (<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Object which invoked this event.</param>
        /// <param name="e">
        /// Parameter to get a list of arguments, each argument separated by commas, it is used for pass more than one argument between forms.
        /// 1 - A valid port index
        /// 2 - NeedSave, this boolean is used to update the project status and signal grid.
        /// </param>
        private void RemoveInputDevice(object sender, MyEventArgs e) {
            // A copy of the sender is used, so the caller's instance is not aliased into the
            // project. Args must hold an int port at position 0 and a bool at position 1, or the
            // casts throw.
            DaliInputDevice inputDev = new DaliInputDevice((DaliInputDevice) sender);
            var arguments = e.Args;
            int port = (int) arguments[0];
            bool updateForm = (bool) arguments[1];

            // The signals are deleted while the device is still in the port's list. Only after
            // that is the device removed from the protocol and from the address storer.
            DeleteInputDeviceSignals(port, inputDev, -1);
            mExternal.DeleteInputDevice(port, inputDev);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, port, inputDev.Idx);
            //Reassign the input devices configIDs
            InitializeInputDevices(mExternal.PortsList[port].InputDeviceList, new MyEventArgs(port));
            // When updateForm is false, the project is not flagged as changed and the grid is not
            // refreshed. The caller is then responsible for doing both.
            if (updateForm) {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// Remove an instance and update the global list that represents the protocol (<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Object which invoked this event.</param>
        /// <param name="e">
        /// Parameter to get a list of arguments, each argument separated by commas, it is used for pass more than one argument between forms.
        /// 1 - A valid port index
        /// 2 - A valid Input device index
        /// 3 - NeedSave, this boolean is used to update the project status and signal grid.
        /// </param>
        private void RemoveInstance(object sender, MyEventArgs e) {
            DaliInstance instance = new DaliInstance((DaliInstance)sender);
            var arguments = e.Args;
            int port = (int)arguments[0];
            int inputDevIdx = (int)arguments[1];
            bool updateForm = (bool)arguments[2];

            // The order matters. Signals are removed first, then the instance, then its stored
            // addresses, and finally every input device on the port is re-initialized.
            DeleteInstanceSignals(port, inputDevIdx, instance, -1);
            mExternal.DeleteInstance(port, inputDevIdx, instance);
            // The -1 is passed in the input device position, and the input device index is given
            // through the last argument instead.
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, port, -1, instance.Index, inputDevIdx);

            //Reassign the input devices configIDs
            InitializeInputDevices(mExternal.PortsList[port].InputDeviceList, new MyEventArgs(port));

            if (updateForm) {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// Handle the new creation of DALI device in the list of devices of initial configuration.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of ECGs to add</param>
        /// <param name="e">EventArgs parameter with the <see cref="MyEventArgs"/> containing the port number.</param>
        private void CreateECG(object sender, EventArgs e) {
            mExternal.CreateECG(sender, e);
        }
        /// <summary>
        /// Handle the new creation of a devices into the initial configuration of the DALI driver.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Device to add</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number</param>
        private void CreateInputDevice(object sender, EventArgs e) {
            mExternal.CreateInputDevice(sender, e);
        }
        /// <summary>
        /// Handle the new creation of a instance into the initial configuration of the DALI driver.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Instance to add</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number and device index number</param>
        private void CreateInstance(object sender, EventArgs e) {
            mExternal.CreateInstance(sender, e);
        }
        /// <summary>
        /// Handle the clone of a device into the initial configuration of the DALI driver.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Device to clone</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number, if updates need save and the copies number</param>
        private void CloneECG(object sender, EventArgs e) {
            MyEventArgs arguments = (MyEventArgs)e;
            int port = (int)arguments.Args[0];
            bool updateNeedSave = (bool)arguments.Args[1];
            int copiesNumber = (int)arguments.Args[2];

            // The protocol list receives only the port. The copies count is applied to the address
            // storer and to the signals.
            mExternal.CloneECG(sender, new MyEventArgs(port));
            DaliEcg deviceClone = new DaliEcg((DaliEcg)sender);
            AddressesStorer.CloneItems(DaliSignalType.ECG, port, deviceClone.Index, copiesNumber, -1);

            // A disabled ECG is cloned into the protocol and the address storer but gets no
            // signals. In that case the project is not flagged even when updateNeedSave is true.
            if (deviceClone.Enabled) {
                CloneDeviceSignals(port, copiesNumber, deviceClone);
                if (updateNeedSave) {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }
        /// <summary>
        /// Handle the clone of a instance into the initial configuration of the DALI driver.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Instance to clone</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number, the new input device index, the new instance index, if updates need save and the copies number</param>
        private void CloneInstance(object sender, EventArgs e) {
            DaliInstance instanceClone = new DaliInstance((DaliInstance)sender);
            MyEventArgs arguments = (MyEventArgs)e;
            int portIndex = (int)arguments.Args[0];
            int inputDevIdx = (int)arguments.Args[1];
            bool updateNeedSave = (bool)arguments.Args[2];
            int copiesNumber = (int)arguments.Args[3];

            mExternal.CloneInstance(sender, new MyEventArgs(portIndex, inputDevIdx));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, instanceClone.Index, copiesNumber, idxInputDev:inputDevIdx);

            // A disabled instance is still cloned in the protocol and the address storer, but it
            // gets no signals and no save flag.
            if (instanceClone.Enabled) {
                CloneInstanceSignals(portIndex, inputDevIdx, -1, copiesNumber, instanceClone);
                if (updateNeedSave) {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }
        /// <summary>
        /// Handle the clone of a input device into the initial configuration of the DALI driver.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">InputDevice to clone</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number, if updates need save and the copies number</param>
        private void CloneInputDevice(object sender, EventArgs e) {
            DaliInputDevice deviceClone = new DaliInputDevice((DaliInputDevice) sender);
            MyEventArgs arguments = (MyEventArgs) e;
            int port = (int)arguments.Args[0];
            bool updateNeedSave = (bool)arguments.Args[1];
            int copiesNumber = (int)arguments.Args[2];
            int inputDevIdx = deviceClone.Idx;
            mExternal.CloneInputDevice(sender, new MyEventArgs(port));
            // The input device addresses are stored under the INSTANCE signal type, keyed by the
            // device index.
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, port, deviceClone.Idx, copiesNumber, -1);

            if (deviceClone.Enabled) {
                foreach (DaliInstance instance in deviceClone.Instances) {
                    if (instance.Enabled) {
                        // Argument order differs from CloneInstance. Here copiesNumber is passed
                        // in the third position and the instance index in the fourth, whereas
                        // CloneInstance passes -1 and copiesNumber.
                        CloneInstanceSignals(port, inputDevIdx, copiesNumber, instance.Index, instance);
                    }
                }
                if (updateNeedSave) {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }
        /// <summary>
        /// Handles the new ports list to create in the initial configuration.
        /// After it executed all the current ECG and input device configurations will be updated.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of ports</param>
        /// <param name="e">EventArgs parameter</param>
        private void InitializePorts(object sender, EventArgs e) {
            List<DaliPort> newDaliPortsList = (List<DaliPort>) sender;
            // The port list is replaced wholesale, so any port beyond the new count is dropped.
            // Each entry is then swapped for a copy with its own ECG and group lists.
            mExternal.PortsList = newDaliPortsList.ToList();
            for (int i = 0; i < newDaliPortsList.Count; i++) {
                DaliPort updatePort = new DaliPort(newDaliPortsList[i]);
                updatePort.EcgList = newDaliPortsList[i].EcgList.ToList();
                updatePort.GroupList = newDaliPortsList[i].GroupList.ToList();
                mExternal.PortsList[i] = updatePort;

                // Each port has its ECG signals and then its input device signals rebuilt. Because
                // each initializer deletes every object on the port first, the input devices are
                // the only ones left with signals afterwards.
                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(i));
                InitializeInputDevices(mExternal.PortsList[i].InputDeviceList, new MyEventArgs(i));
            }
        }
        /// <summary>
        /// Update the global DALI object list with the updated ports
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of ports</param>
        /// <param name="e">EventArgs parameter</param>
        private void UpdatePorts(object sender, EventArgs e) {
            List<DaliPort> updatedPorts = (List<DaliPort>)sender;
            // Unlike InitializePorts, this only copies the ports and does not rebuild any signals.
            mExternal.PortsList = updatedPorts.ToList();
            for (int i = 0; i < updatedPorts.Count; i++) {
                DaliPort updatePort = new DaliPort(updatedPorts[i]);
                updatePort.EcgList = updatedPorts[i].EcgList.ToList();
                updatePort.GroupList = updatedPorts[i].GroupList.ToList();
                mExternal.PortsList[i] = updatePort;
            }
        }

        /// <summary>
        /// Configure a single port with the DALI port provided
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">New port configuration</param>
        /// <param name="e">EventArgs parameter containing the <see cref="MyEventArgs"/> containing the port number and two booleans that indicate if the ECGs and the input devices must be initialized</param>
        private void InitializeSinglePort(object sender, EventArgs e) {
            DaliPort newDaliPort = new DaliPort((DaliPort)sender);
            MyEventArgs arguments = (MyEventArgs)e;
            int port = (int)arguments.Args[0];
            bool daliNeedSave = (bool)arguments.Args[1];
            bool needSave = (bool)arguments.Args[2];

            DaliPort updatePort = new DaliPort(newDaliPort);
            // The group list must be in place before the ECG list, because deleting an ECG
            // triggers a group delete that re-initializes the ECGs against the groups currently
            // stored on the port.
            updatePort.GroupList = newDaliPort.GroupList; //We need to update the Groups first because, when we delete an ECg the Group delete will call an initialize ECGs with the current groups in the DALI object
            updatePort.EcgList = newDaliPort.EcgList;
            // updatePort shares the Group and ECG list instances with the sender, since they are
            // assigned directly rather than copied.
            mExternal.PortsList[port] = updatePort;
            InitializeGroups(mExternal.PortsList[port].GroupList, new MyEventArgs(port));
            // Groups are always re-initialized. ECGs are rebuilt only when the first flag is set,
            // and input devices only when the second flag is set.
            if (daliNeedSave) {
                InitializeECGs(mExternal.PortsList[port].EcgList, new MyEventArgs(port));
            }
            if (needSave) {
                InitializeInputDevices(mExternal.PortsList[port].InputDeviceList, new MyEventArgs(port));
            }
        }
        /// <summary>
        /// Initialize the ECGs of the DALI configuration.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of devices</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number</param>
        private void InitializeECGs(object sender, EventArgs e) {
            // A copy of the incoming list is taken, so later changes made by the caller do not
            // reach the stored port.
            List<DaliEcg> ECGsToCreate = ((List<DaliEcg>)sender).ToList();
            MyEventArgs arguments = (MyEventArgs)e;
            int portIndex = (int)arguments.Args[0];
 
            DaliPort updatePort = new DaliPort(mExternal.PortsList[portIndex]);
            updatePort.EcgList = ECGsToCreate.ToList();
            mExternal.PortsList[portIndex] = updatePort;

            // Objects are deleted in descending ConfigID order so that removing one does not shift
            // the ConfigIDs of the objects still waiting to be deleted. Only the ECG signals of the
            // port (their error signal included) go; groups, broadcast and instances stay.
            foreach (DaliObject device in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                DeleteObject(device.ConfigID);
            }

            foreach (DaliEcg ecg in mExternal.PortsList[portIndex].EcgList) {
                if (ecg.Enabled) {
                    CreateDeviceSignals(portIndex, ecg, ecg.Index);
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// Initialize the input devices of the DALI configuration.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of devices</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number</param>
        private void InitializeInputDevices(object sender, EventArgs e) {
            List<DaliInputDevice> inputDevicesToCreate = ((List<DaliInputDevice>)sender).ToList();
            MyEventArgs arguments = (MyEventArgs)e;
            int portIndex = (int)arguments.Args[0];


            // The port is copied with the new input device list, which keeps the other lists of
            // the port.
            mExternal.PortsList[portIndex] = new DaliPort(mExternal.PortsList[portIndex]) { InputDeviceList = inputDevicesToCreate };

            // Deletion runs from the highest ConfigID down so that earlier deletions never
            // renumber the objects still left in this list. Only the instance signals of the port
            // are removed here; the other signals of the port keep their own initializers.
            foreach (DaliObject device in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                if (device.OperationIDs.Count != 0) {
                    foreach (ConversionId conversionObject in device.OperationIDs) {
                        // Only conversion indexes above 7 are removed from mOperations and
                        // renumbered; indexes 0 to 7 are left in place.
                        if (conversionObject.ConversionIndex > 7) {
                            // RemoveAt uses the conversion index as a list position, so
                            // mOperations must stay aligned with the conversion ids or the wrong
                            // operation is removed.
                            mOperations.RemoveAt(conversionObject.ConversionIndex); //Stored calibration operations in internal manager
                            DecrementConversionId(conversionObject.ConversionIndex); //Action to decrement id of the mInternal.mIdxConversion
                        }
                    }
                }
                DeleteObject(device.ConfigID);
            }

            foreach (DaliInputDevice inputDev in mExternal.PortsList[portIndex].InputDeviceList) {
                if (inputDev.Enabled) {
                    foreach (DaliInstance instance in inputDev.Instances) {
                        if (instance.Enabled) {
                            CreateInstanceSignals(portIndex, inputDev.Idx, instance);
                        }
                    }
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// Initialize the Groups of a spaceline with the DALI configuration provided.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">List of groups</param>
        /// <param name="e">EventArgs parameter adding the <see cref="MyEventArgs"/> containing the port number</param>
        private void InitializeGroups(object sender, EventArgs e) {
            List<DaliGroup> groupList = ((List<DaliGroup>)sender).ToList();
            MyEventArgs arguments = (MyEventArgs)e;
            int port = (int) arguments.Args[0];
            
            DaliPort updatePort = new DaliPort(mExternal.PortsList[port]);
            updatePort.GroupList = groupList.ToList();
            mExternal.PortsList[port] = updatePort;

            // Every group in the new list has its signals deleted first, then only the enabled
            // groups are recreated. This avoids duplicate signals when a group was already
            // present.
            foreach (DaliGroup group in mExternal.PortsList[port].GroupList) {
                DeleteGroupSignals(port, group);
            }

            foreach (DaliGroup group in mExternal.PortsList[port].GroupList) {
                if (group.Enabled) {
                   CreateGroupSignals(port, group);
                }
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Inititalize the broadcast signals wrapper to manage the creation and delete of that signals.
        /// </summary>
        /// <param name="port">Port of spaceline to manage</param>
        private void InitializeBroadcastSignals(DaliPort port) {
            // The old broadcast signals are deleted before new ones are created, so calling this
            // again does not duplicate the block.
            DeleteBroadcastSignals(port.Index);
            CreateBroadcastSignals(port.Index);

            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }
        /// <summary>
        /// Create the signals of the broadcast on the spaceline.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="portIndex">Port of the spaceline to manage</param>
        public void CreateBroadcastSignals(int portIndex) {
           
            int configIdInsert = CalculteIdToInsertBroadcast(portIndex);
            // The count is the single constant SIG_DALI_ARC_POWERLVL, whatever the port contains.
            int signalsToAdd = GetSignalsToAddBroadcast(); //Calculate the quantity of signals to add counting the signals to add and the Conversion IDS
            // Shifting starts at configIdInsert - 1 so that the object already sitting at the
            // insert position is moved as well. Both the internal and the external lists must be
            // shifted by the same amount, or their ConfigIDs fall out of step.
            mInternal.IncrementIdxConfig(configIdInsert - 1, signalsToAdd); //ConfigIdInsert-1 , the object on idInsert must update too
            mExternal.IncrementIdxConfig(configIdInsert - 1, signalsToAdd);
            CreateSignalsWithParamsBroadcast(portIndex, configIdInsert);
            // Both lists are re-sorted by ConfigID after the insert, because the new broadcast
            // objects are added out of order. Later deletes rely on ConfigID order.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();

        }
        /// <summary>
        /// Calculate the ConfigID to insert the broadcast signals in the internal configuration.
        /// </summary>
        /// <param name="portIndex">Port of the spaceline to manage</param>
        /// <returns>The broadcast first available position to insert the signals broadcast</returns>
        private int CalculteIdToInsertBroadcast(int portIndex) {
            // This takes every object on this port or a lower port, so the broadcast block goes
            // right after the last object of those ports. For example, if the highest matching
            // ConfigID is 41, the insert position is 42.
            List<DaliObject> lastObject = mExternal.DlObjects.Where(x => x.PortIndex <= portIndex).ToList();
            if (lastObject.Count == 0) {
                // With no objects on this port or any lower port, the block starts at ConfigID 0.
                return 0; //Insert in position 0 because the port does not exists and not have any broadcast, input device, armstrong or Arc
            }
            return lastObject.OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }
        /// <summary>
        /// Get the signals to add in the Broadcast including all the signals of the Armstrongs, Arch and Power levels of Arch blocks.
        /// </summary>
        /// <returns>The number of signals to add in the broadcast block</returns>
        private int GetSignalsToAddBroadcast() {
            return SIG_DALI_ARC_POWERLVL;
        }
        /// <summary>
        /// Delete the current broadcast signals of the provided portIndex.
        /// </summary>
        /// <param name="portIndex">Port of the spaceline to manage</param>
        private void DeleteBroadcastSignals(int portIndex) {
            // This deletes the broadcast objects of the port in descending ConfigID order, so
            // renumbering after each delete does not affect the objects still pending.
            foreach (DaliObject device in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                DeleteObject(device.ConfigID);
            }
        }

        /// <summary>
        /// Initialize the new Binary inputs list on the provided portIndex.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">New list of Binary inputs to initialize</param>
        /// <param name="e">EventArgs to get the port number</param>
        private void InitializeBinaryInputs(object sender, EventArgs e) {
            List<DaliBinaryInput> bisToCreate = ((List<DaliBinaryInput>)sender).ToList();
            MyEventArgs arguments = (MyEventArgs) e;
            int port = (int)arguments.Args[0];

            DaliPort updatePort = new DaliPort(mExternal.PortsList[port]);
            updatePort.BinaryInputs = bisToCreate.ToList();
            mExternal.PortsList[port] = updatePort;

            // All binary inputs are deleted and then recreated without any Enabled check, so every
            // binary input in the list gets signals.
            foreach (DaliBinaryInput bi in mExternal.PortsList[port].BinaryInputs) {
                DeleteBISignals(port, bi);
            }

            foreach (DaliBinaryInput bi in mExternal.PortsList[port].BinaryInputs) {
                CreateBISignals(port, bi);
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// Method for enable or disable a group in an specific port and index and update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Object which invoked this event.</param>
        /// <param name="e">
        /// Parameter to get a list of arguments, each argument separated by commas, it is used for pass more than one argument between forms.
        /// 1 - A valid port index
        /// 2 - A valid Group index
        /// 3 - NeedSave, this boolean is used to update the project status and signal grid.
        /// </param>
        private void EnableGroup(object sender, EventArgs e) {
            MyEventArgs arguments = (MyEventArgs)e;
            int port = (int)arguments.Args[0];
            int indexGroup = (int)arguments.Args[1];
            bool updateNeedSave = (bool)arguments.Args[2];

            DaliGroup evtGroup = new DaliGroup((DaliGroup)sender);
            // The group is replaced in place by index. An index outside the list throws.
            mExternal.PortsList[port].GroupList[indexGroup] = evtGroup;

            // Enabling creates the group's signals without deleting them first, so the caller must
            // only enable a group that has no signals yet.
            if (evtGroup.Enabled) {
                CreateGroupSignals(port, evtGroup);
            } else {
                DeleteGroupSignals(port, evtGroup);
            }

            if (updateNeedSave) {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// Update the device provided and update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Object which invoked this event.</param>
        /// <param name="e">
        /// Parameter to get a list of arguments, each argument separated by commas, it is used for pass more than one argument between forms.
        /// 1 - A valid port index
        /// 2 - A valid ECG of spaceline selected to update the configuration
        /// </param>
        private void ModifyDeviceUpdate(Object sender, EventArgs e) {
            MyEventArgs arguments = (MyEventArgs)e;
            DaliEcg newDaliEcg = new DaliEcg((DaliEcg)sender);
            int portIndex = (int)arguments.Args[0];
            int selectedDevice = (int)arguments.Args[1];

            // If the type is unchanged, only the stored ECG is replaced and no signals are
            // touched.
            if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Type == newDaliEcg.Type) {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDaliEcg;
            } else {
                mExternal.PortsList[portIndex].EcgList[selectedDevice] = newDaliEcg;
                // A type change deletes this ECG's signals (its error signal included) and
                // recreates them while it is enabled.
                foreach (DaliObject device in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.EcgIndex == selectedDevice && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                    DeleteObject(device.ConfigID);
                }
                if (mExternal.PortsList[portIndex].EcgList[selectedDevice].Enabled) {
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[selectedDevice], selectedDevice);
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Updates the Input device provided and the signals of her instances to create them with the new configuration.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Input device to modify</param>
        /// <param name="e">EventArgs parameter to get from the <see cref="MyEventArgs"/> the port</param>
        private void ModifyInputDeviceUpdate(Object sender, EventArgs e) {
            mExternal.ModifyInputDevice(sender, e);
        }
        /// <summary>
        /// Updates the Instance provided and the signals of her to create them with the new configuration.
        /// If the instance changes the type of configuration, or the BMS signal of an absolute ID instance changes, the signals of the port are recreated.
        /// Update the global list that represents the protocol(<see cref="mExternal"/>).
        /// </summary>
        /// <param name="sender">Instance to modify</param>
        /// <param name="e">EventArgs parameter to get from the <see cref="MyEventArgs"/> the port, the input device index and the new Instance index</param>
        private void ModifyInstanceUpdate(Object sender, EventArgs e) {
            MyEventArgs arguments = (MyEventArgs)e;
            DaliInstance newInstance = new DaliInstance((DaliInstance)sender);
            int portIndex = (int)arguments.Args[0];
            int inputDevIdx = (int)arguments.Args[1];
            int instanceIdx = (int)arguments.Args[2];

            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type == newInstance.Type) {
                // For an absolute ID instance whose BMS signal changed, the signals are rebuilt
                // even though the type is the same.
                if (newInstance.Type == DaliInstanceType.ABSOLUTE_ID && newInstance.AbsolutConfig.BmsSignal != mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].AbsolutConfig.BmsSignal) {
                    ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
                } else {
                     mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
                }
            } else {
                ModifyInstanceUpdate(newInstance, portIndex, inputDevIdx, instanceIdx);
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The new instance is stored first. Its old signals are deleted, and new ones are made
        /// only while it is enabled.
        /// </summary>
        private void ModifyInstanceUpdate(DaliInstance newInstance, int portIndex, int inputDevIdx, int instanceIdx) {
            mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx] = newInstance;
            // This instance's objects are deleted in descending ConfigID order and then recreated.
            foreach (DaliObject device in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.InputDeviceIndex == inputDevIdx && x.InstanceIndex == instanceIdx).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                // The conversions of the deleted objects go too, as in DeleteInstanceSignals; the
                // fixed ones at 0 to 7 stay.
                foreach (ConversionId opID in device.OperationIDs) {
                    if (opID.ConversionIndex > 7) {
                        mOperations.RemoveAt(opID.ConversionIndex);
                        DecrementConversionId(opID.ConversionIndex);
                    }
                }
                DeleteObject(device.ConfigID);
            }

            if (mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx].Enabled) {
                CreateInstanceSignals(portIndex, inputDevIdx, mExternal.PortsList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx]);
            }
        }
    }
}
