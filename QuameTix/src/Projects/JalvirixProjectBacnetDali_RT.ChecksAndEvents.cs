/*
 * Handles the license and compatibility checks against a discovered or connected device, the grid
 * validation hooks, and the event handlers that keep DALI ports, ECGs, input devices and instances
 * in step with their generated signals. The check methods read the device's app name and license
 * and pass them to JalvirixLicense, sizing the license as the port count times
 * SIG_BAC_DALI_LED_REFRUNNING. The handlers take their target from sender and their indexes from
 * positional MyEventArgs.Args. They store a new model object in mExternal.PortsList, then create,
 * delete or clone signals and update AddressesStorer. When updateAutomated is set, a handler ends
 * by marking the project as needing save and refreshing the signals grid.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        public override bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, SelroTor.Enums.ConnMode connMode, string connectDevice)
        {
            try
            {
                string appName = "";
                int appLicense = -1;
                // The license size this project needs is one block of SIG_BAC_DALI_LED_REFRUNNING
                // signals per port, so 2 ports need twice that constant; GetProjectLicense
                // computes the same value.
                int LicenseNumSignals = mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;

                switch (connMode)
                {
                    // Over USB the first discovered device is taken as the connected one. With an
                    // empty list, appName stays empty and appLicense stays -1, and both still go
                    // to the license check.
                    case SelroTor.Enums.ConnMode.USB:
                        if (discoveredDevices.Any())
                        {
                            appName = discoveredDevices[0].AppName;
                            appLicense = Convert.ToInt32(discoveredDevices[0].AppLicense);
                        }
                        break;
                    case SelroTor.Enums.ConnMode.IP:
                        // connectDevice may carry a port after a colon; only the text before the
                        // first colon is compared with the device Ip, so host:port matches host.
                        var ip = connectDevice.Split(':')[0];
                        var device = discoveredDevices.Find(x => x.Ip == ip);
                        if (device != null)
                        {
                            appName = device.AppName;
                            appLicense = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == ip).AppLicense);
                        }
                        else
                        {
                            // An IP connection with no matching discovered device is accepted
                            // without any license check.
                            return true;
                        }
                        break;
                }
                // Any other connection mode reaches here with an empty name and a license of -1.
                return JalvirixLicense.CheckDeviceAppname(ApplicationID, appName, appLicense, LicenseNumSignals);
            }
            catch (Exception e)
            {
                // Any exception, such as a non-numeric AppLicense in Convert.ToInt32, is logged
                // and the device is accepted.
                SessionLog.WriteError(e);
                return true;
            }
        }

        /// <summary>
        /// Runs the same device lookup and license check as CheckDeviceMatches, then adds app-id,
        /// PCB and platform rules that can reject a licensed device and explain why in message.
        /// message is empty unless one of those rules fires.
        /// </summary>
        public override bool CheckDeviceMatchesBraretix(List<DiscoveredDevice> discoveredDevices, SelroTor.Enums.ConnMode connMode, string connectDevice, string appId, string platform, string pcbId, out string message)
        {
            message = "";
            try
            {
                string appName = "";
                int appLicense = -1;
                int LicenseNumSignals = mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;

                switch (connMode)
                {
                    case SelroTor.Enums.ConnMode.USB:
                        if (discoveredDevices.Any())
                        {
                            appName = discoveredDevices[0].AppName;
                            appLicense = Convert.ToInt32(discoveredDevices[0].AppLicense);
                        }
                        break;
                    case SelroTor.Enums.ConnMode.IP:
                        var ip = connectDevice.Split(':')[0];
                        var device = discoveredDevices.Find(x => x.Ip == ip);
                        if (device != null)
                        {
                            appName = device.AppName;
                            appLicense = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == ip).AppLicense);
                        }
                        else
                        {
                            return true;
                        }
                        break;
                }
                if (JalvirixLicense.CheckDeviceAppname(ApplicationID, appName, appLicense, LicenseNumSignals))
                {
                    // appId and pcbId must parse as integers; otherwise the device is rejected
                    // even though the license matched, and message stays empty.
                    if (!int.TryParse(appId, out var newAppId))
                        return false;
                    if (!int.TryParse(pcbId, out var pcbVersion))
                        return false;
                    var newAppEnum = (AppId)newAppId;
                    // SCY_1DALI on a PCB version equal to SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE is
                    // always rejected. Only the voltage suffixes in the message depend on whether
                    // platform equals the literal compared below.
                    if (newAppEnum == AppId.SCY_1DALI && pcbVersion == SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE)
                    {
                        if (platform != "700 Series")
                        {
                            // The format arguments are the project's current template, the
                            // device's app name and the device's template, with underscores turned
                            // into hyphens in both templates.
                            message = string.Format(Properties.Resources.message_appnameChanged,
                                JalvirixLicense.GetTemplateByAppId(((int)ApplicationID).ToString(), GetProjectLicense().ToString(), UseSameAppId, null).Replace('_', '-') + " (24V)",
                                appName + " (240V AC)",
                                JalvirixLicense.GetTemplateAppname(appName, appLicense.ToString()).Replace('_', '-') + " (240V AC)");
                        }
                        else
                        {
                            message = string.Format(Properties.Resources.message_appnameChanged,
                                JalvirixLicense.GetTemplateByAppId(((int)ApplicationID).ToString(), GetProjectLicense().ToString(), UseSameAppId, null).Replace('_', '-') + " (24V-v1)",
                                appName + " (24V-v2)",
                                JalvirixLicense.GetTemplateAppname(appName, appLicense.ToString()).Replace('_', '-') + " (24V-v2)");
                        }
                        return false;
                    }
                    else if (newAppEnum == AppId.SCY_2DALI && platform != "700 Series")
                    {
                        message = Properties.Resources.message_v6projectNecessarySolstyce;
                        return false;
                    }
                    return true;
                }
                else
                {
                    // A failed license check rejects the device and leaves message empty.
                    return false;
                } 
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return true;
            }
        }

        /// <summary>
        /// Must stay equal to the LicenseNumSignals value computed in the two check methods above.
        /// </summary>
        internal override int GetProjectLicense()
        {
            return mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;
        }

        /// <summary>
        /// Column indexes cover the internal columns first and the external ones after them. The
        /// external check gets the same overall index, not an offset one, and an index past both
        /// ranges allows multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool res = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                res = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                res = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return res;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // objectId is used directly as a position in DlObjects, so it must be a valid list
            // index.
            if (mExternal.IsValidDevice(mExternal.DlObjects[objectId]))
                return true;
            else return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal protocol validates the value. Note that its argument order is
            // value before columnIndex, with both trailing flags false.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
                return false;
            return true;
        }

        public override bool IsFixedRows() { return true; }

        public override bool ConversionsEnabled() { return false; }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The BBMD address is updated on every call, and the change is always reported as
            // handled.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            //As we need to define lower limitation using applicationId, if connectedDevice is null, we will return false always because we can't verify the app Id
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == SIG_BAC_DALI_EMG_OPERATIONTIME)
            {
                // A missing Media setting gives the media message first; the PCB and
                // advanced-functionality test is reached only when Media is set.
                if (!mInternal.Media)
                {
                    message = Properties.Resources.message_low_bacip_media;
                    return true;
                }
                else if (int.TryParse(connectedDevice.PcbID, out int pcbId) && pcbId == SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE && mInternal.HasAdvancedFunctioanlity())
                {
                    message = Properties.Resources.message_low_bacip_advanced;
                    return true;
                }
            }
            // A null or disconnected device, or any other app id, gives no limitation and leaves
            // message unchanged.
            return false;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // new Version throws on a null or malformed AppVersion; the catch below then logs
                // and reports the device as compatible.
                Version powerOnVersion = new Version(connectedDevice.AppVersion);
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_BAC_DALI:
                        if (powerOnVersion < new Version("1.1.2.0"))
                            return false;
                        break;
                    case AppId.IBOX_BACIP_DALI:
                        if (powerOnVersion < new Version("1.0.2.0"))
                            return false;
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
            }
        }

        private void StopUpdate(object sender, EventArgs e) { StopUpdateSignalsGridView(string.Empty, e); }

        /// <summary>
        /// Args holds the port index, the ECG position in EcgList and the updateAutomated flag, in
        /// that order.
        /// </summary>
        void EnableECG(object sender, EventArgs e)
        {
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            int ecgIndex = (int)ee.Args[1];
            bool updateAutomated = (bool)ee.Args[2];
            DaliEcg dimmer = (DaliEcg)sender;
            // The list slot gets a new DaliEcg built from the sender, not the sender object
            // itself.
            DaliEcg selectedEcg = new DaliEcg(dimmer);
            mExternal.PortsList[portIndex].EcgList[ecgIndex] = selectedEcg;

            // Enabling creates the ECG's signals and disabling deletes them, so toggling the same
            // ECG twice leaves its signals as before.
            if (selectedEcg.Enabled)
            {
                CreateDeviceSignals(portIndex, selectedEcg, ecgIndex);
            }
            else
            {
                DeleteECGSignals(portIndex, selectedEcg);
            }

            if (updateAutomated)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        void EnableInputDevice(object sender, EventArgs e)
        {
            mExternal.EnableInputDevice(sender, e);
        }

        /// <summary>
        /// Args holds the port index, the input device position, the instance position and
        /// updateAutomated, in that order.
        /// </summary>
        void EnableInstance(object sender, EventArgs e)
        {
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            int inputDeviceIndex = (int)ee.Args[1];
            int instanceIndex = (int)ee.Args[2];
            bool updateAutomated = (bool)ee.Args[3];
            DaliInstance editedInstance = (DaliInstance)sender;
            DaliInstance selectedInstance = new DaliInstance(editedInstance);
            mExternal.PortsList[portIndex].InputDeviceList[inputDeviceIndex].Instances[instanceIndex] = selectedInstance;
            if (selectedInstance.Enabled)
            {
                //First delete the error if it exits
                DeletePreviousErrorSignal(portIndex, inputDeviceIndex, selectedInstance);
                //Now create device signals
                CreateInstanceSignals(portIndex, inputDeviceIndex, selectedInstance);
            }
            else
            {
                // After the instance's signals are gone, the port's input devices are initialized
                // again.
                DeleteInstanceSignals(portIndex, inputDeviceIndex, selectedInstance);
                InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));
            }
            if (updateAutomated)
            {
                // Groups are initialized again only on automated updates; the input-device path
                // above runs whether or not the flag is set.
                InitializeGroups(mExternal.PortsList[portIndex].GroupList, new MyEventArgs(portIndex));
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Order matters here: the signals are deleted while the ECG is still stored, then the ECG
        /// is removed, then its addresses are removed and the later ones renumbered.
        /// </summary>
        void RemoveECG(object sender, MyEventArgs e)
        {
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);
            MyEventArgs ee = e;
            int portIndex = (int)ee.Args[0];
            bool updateAutomated = (bool)ee.Args[1];

            //Delete the signals corresponding to the deleted ECG
            DeleteECGSignals(portIndex, ecg);

            //Delete the stored ECG
            mExternal.DeleteECG(portIndex, ecg);

            //Now update the addresses
            RemoveSignalsFromAddressesStorer(DaliSignalType.ECG, portIndex, ecg.Index, -1, -1);

            //We need to update all devices after the deleted one
            for (int i = 0; i < mExternal.PortsList[portIndex].EcgList.Count; i++)
            {
                // Each enabled ECG at or after the removed index has its signals rebuilt. The old
                // signals are looked up under Index + 1, the index they carried before the
                // removal. For example, after removing ECG 3, the ECG now at 3 loses its signals
                // stored under 4 and gets new ones at position i.
                if (mExternal.PortsList[portIndex].EcgList[i].Index >= ecg.Index && mExternal.PortsList[portIndex].EcgList[i].Enabled)
                {
                    //First delete old signals
                    DeleteECGSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], mExternal.PortsList[portIndex].EcgList[i].Index + 1);
                    //And now create the new ones
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], i);
                }
            }
            if (updateAutomated)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }
        /// <summary>
        /// Removal runs before ReorderItemsByUnit so the reorder closes the gap left by the removed
        /// items. Callers pass -1 for an index that does not apply.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
        }

        /// <summary>
        /// This overload addresses a whole input device rather than a single ECG or instance.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Args holds the port index and updateAutomated. Signals are deleted before the device is
        /// removed from the model, then its addresses are dropped.
        /// </summary>
        void RemoveInputDevice(object sender, MyEventArgs e)
        {
            DaliInputDevice inputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs ee = e;
            int portIndex = (int)ee.Args[0];
            bool updateAutomated = (bool)ee.Args[1];

            //Delete previous signals
            DeleteInputDeviceSignals(portIndex, inputDevice);

            //Delete the stored sensor
            mExternal.DeleteInputDevice(portIndex, inputDevice);

            //Now update the addresses
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, inputDevice.Idx);

            //Input Devices ordering does not affect anything, so there is no need to reorder all instances

            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            if (updateAutomated)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Args holds the port index, the input device index and updateAutomated. The ECG index is
        /// passed as -1 because instance addresses are keyed by input device and instance.
        /// </summary>
        void RemoveInstance(object sender, MyEventArgs e)
        {
            DaliInstance instance = new DaliInstance((DaliInstance)sender);
            MyEventArgs ee = e;
            int portIndex = (int)ee.Args[0];
            int inputDeviceIndex = (int)ee.Args[1];
            bool updateAutomated = (bool)ee.Args[2];

            //Delete the signals corresponding to the deleted instance
            DeleteInstanceSignals(portIndex, inputDeviceIndex, instance);

            //Delete the stored instance
            mExternal.DeleteInstance(portIndex, inputDeviceIndex, instance);

            //Now update the addresses
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, -1, instance.Index, inputDeviceIndex);

            //Input Devices ordering does not affect anything, so there is no need to reorder all instances

            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            if (updateAutomated)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        void DeleteInputDeviceSignals(int portIndex, DaliInputDevice newinputDevice, int index = -1)
        {
            // With the default -1, the device's own Idx is used. A caller can pass another index
            // to delete signals still stored under an older index.
            if (index == -1)
                index = newinputDevice.Idx;
            // The matches are copied into a list before deleting, so DeleteObject can change
            // DlObjects without breaking the enumeration.
            List<DaliObject> validDaliObjects = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == index).ToList();
            foreach (var item in validDaliObjects.ToList().OrderByDescending(x => x.ConfigID).ToList()) //This way we force the deletion of COVs before absolute variables
            {
                DeleteObject(item.ConfigID);
            }
        }

        void DeleteInstanceSignals(int portIndex, int idxInpDev, DaliInstance deletedInstance, int index = -1)
        {
            if (index == -1)
                index = deletedInstance.Index;

            List<DaliObject> validDaliObjects = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.InputDeviceIndex == idxInpDev && x.Type == DaliSignalType.INSTANCE && x.InstanceIndex == index).ToList();
            foreach (var item in validDaliObjects.ToList().OrderByDescending(x => x.ConfigID).ToList()) //This way we force the deletion of COVs before absolute variables
            {
                if (item.OperationIDs.Count != 0) //Remove conversion from list
                {
                    foreach (var oId in item.OperationIDs)
                    {
                        // Conversions at or below SIG_BAC_DALI_ARC_POWERONOFF are kept. Each
                        // conversion above it is removed from mOperations, and every later
                        // conversion reference is shifted down so it still points at the same
                        // entry.
                        if (oId.ConversionIndex > SIG_BAC_DALI_ARC_POWERONOFF) //If it's a default one, we do not remove it
                        {
                            mOperations.RemoveAt(oId.ConversionIndex);

                            //Not only remove from list, but update all items above
                            DecrementConversionId(oId.ConversionIndex);
                        }
                    }
                }
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Shifts down by one every conversion reference above startingId, in both the internal and
        /// external object lists. For example, after removing entry 7, references to 8 become 7 and
        /// references to 9 become 8. A reference equal to startingId is left unchanged.
        /// </summary>
        void DecrementConversionId(short startingId)
        {
            foreach(var item in mInternal.BacObjects.Where(x => x.OperationIDs.Count > 0)) 
            {
                foreach(var opId in item.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    opId.ConversionIndex--;
                }
            }
            foreach (var item in mExternal.DlObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (var opId in item.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    opId.ConversionIndex--;
                }
            }
        }

        void CreateECG(object sender, EventArgs e)
        {
            mExternal.CreateECG(sender, e);
        }

        void CreateInputDevice(object sender, EventArgs e)
        {
            mExternal.CreateInputDevice(sender, e);
        }

        void CreateInstance(object sender, EventArgs e)
        {
            mExternal.CreateInstance(sender, e);
        }

        void CloneECG(object sender, EventArgs e)
        {
            // Args holds the port index, updateAutomated and the index the clone will take.
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            bool updateAutomated = (bool)ee.Args[1];
            int newIndex = (int)ee.Args[2];

            mExternal.CloneECG(sender, new MyEventArgs(portIndex));
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);
            // Addresses are copied from the source ECG's index to newIndex whether or not the ECG
            // is enabled.
            AddressesStorer.CloneItems(DaliSignalType.ECG, portIndex, ecg.Index, newIndex, -1);
            // For a disabled ECG no signals are cloned, and neither save nor grid refresh runs
            // even when updateAutomated is set.
            if (ecg.Enabled)
            {
                CloneDeviceSignals(portIndex, newIndex, ecg);
                if (updateAutomated)
                {
                    UpdateNeedSave(string.Empty, e);
                    UpdateSignalsGridView(string.Empty, e);
                }
            }
        }

        void CloneInstance(object sender, EventArgs e)
        {
            DaliInstance instance = new DaliInstance((DaliInstance)sender);
            // Args holds the port index, the input device index, updateAutomated and the clone's
            // new index.
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            int inputDeviceIndex = (int)ee.Args[1];
            bool updateAutomated = (bool)ee.Args[2];
            int newIndex = (int)ee.Args[3];

            mExternal.CloneInstance(sender, new MyEventArgs(portIndex, inputDeviceIndex));
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, instance.Index, newIndex, inputDeviceIndex);
            if (instance.Enabled)
            {
                // -1 is passed as the input device to clone, and newIndex as the instance to
                // clone.
                CloneInstanceSignals(portIndex, inputDeviceIndex, -1, newIndex, instance);
                if (updateAutomated)
                {
                    UpdateNeedSave(string.Empty, e);
                    UpdateSignalsGridView(string.Empty, e);
                }
            }
        }

        void CloneInstanceSignals(int portIndex, int inputDeviceIndex, int inputDeviceToClone, int instanceToClone, DaliInstance instance)
        {
            //Calculate the ID at which we need to add the signals
            int beforeIdToInsert = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);

            //Calculate how many signals need to add
            int signalsToAdd = GetSignalsToAddInstance(portIndex, inputDeviceIndex, instance);

            //Increment signals up to that id
            mInternal.IncrementIdxConfig(beforeIdToInsert - 1, signalsToAdd);
            // Both protocols get the same IncrementIdxConfig call so their config ids stay aligned
            // with each other.
            mExternal.IncrementIdxConfig(beforeIdToInsert - 1, signalsToAdd);

            //Create the signals
            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, beforeIdToInsert, inputDeviceToClone, instanceToClone);

            // Both lists are sorted again by ConfigID after the new signals are created, so later
            // passes see them in config order.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        void CloneInputDevice(object sender, EventArgs e)
        {
            DaliInputDevice inputDevice = new DaliInputDevice((DaliInputDevice)sender);
            // Args holds the port index, updateAutomated and the index the cloned device will
            // take.
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            bool updateAutomated = (bool)ee.Args[1];
            int newIndex = (int)ee.Args[2];

            mExternal.CloneInputDevice(sender, new MyEventArgs(portIndex));
            // Instance addresses are copied from the source device's Idx to newIndex; -1 fills the
            // unused instance slot.
            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, inputDevice.Idx, newIndex, -1);
            if (inputDevice.Enabled)
            {
                // Each enabled instance of an enabled device has its signals cloned, with the
                // source device's Idx as the target device and newIndex as the device to clone.
                foreach (var instance in inputDevice.Instances)
                {
                    if (instance.Enabled)
                    {
                        CloneInstanceSignals(portIndex, inputDevice.Idx, newIndex, instance.Index, instance);
                    }
                }
                if (updateAutomated)
                {
                    UpdateNeedSave(string.Empty, e);
                    UpdateSignalsGridView(string.Empty, e);
                }
            }
        }

        /// <summary>
        /// Replaces every port with a new DaliPort that holds its own copies of the ECG and group
        /// lists, then initializes each port's ECGs and input devices. Groups are not initialized
        /// here.
        /// </summary>
        void InitializePorts(object sender, EventArgs e)
        {
            List<DaliPort> inputList = (List<DaliPort>)sender;
            // The list copy sets the port count; each slot is replaced in the loop below.
            mExternal.PortsList = inputList.ToList();
            for (int i = 0; i < inputList.Count; i++)
            {
                DaliPort tempPort = new DaliPort(inputList[i]);
                tempPort.EcgList = inputList[i].EcgList.ToList();
                tempPort.GroupList = inputList[i].GroupList.ToList();
                mExternal.PortsList[i] = new DaliPort(tempPort);
                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(i));
                InitializeInputDevices(mExternal.PortsList[i].InputDeviceList, new MyEventArgs(i));
            }
        }

        /// <summary>
        /// Copies the ports the same way as InitializePorts but runs no ECG or input-device
        /// initialization.
        /// </summary>
        void UpdatePorts(object sender, EventArgs e)
        {
            List<DaliPort> inputList = (List<DaliPort>)sender;
            mExternal.PortsList = inputList.ToList();
            for (int i = 0; i < inputList.Count; i++)
            {
                DaliPort tempPort = new DaliPort(inputList[i]);
                tempPort.EcgList = inputList[i].EcgList.ToList();
                tempPort.GroupList = inputList[i].GroupList.ToList();
                mExternal.PortsList[i] = tempPort;
            }
        }

        void InitializeSinglePort(object sender, EventArgs e)
        {
            DaliPort port = new DaliPort((DaliPort)sender);
            // Args holds the port index and two flags that choose whether ECGs and input devices
            // are initialized again.
            MyEventArgs ee = (MyEventArgs)e;
            int portIndex = (int)ee.Args[0];
            bool updateECG = (bool)ee.Args[1];
            bool updateInputDevices = (bool)ee.Args[2];
            DaliPort selectedPort = new DaliPort(port)
            {
                GroupList = port.GroupList.ToList(),
                EcgList = port.EcgList.ToList()
            };
            mExternal.PortsList[portIndex] = selectedPort;

            // Groups of the port are always initialized again; ECGs and input devices only when
            // their flags are set.
            InitializeGroups(mExternal.PortsList[portIndex].GroupList, new MyEventArgs(portIndex));
            if (updateECG)
            {
                InitializeECGs(mExternal.PortsList[portIndex].EcgList, new MyEventArgs(portIndex));
            }
            if (updateInputDevices)
            {
                InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));
            }
        }
    }
}
