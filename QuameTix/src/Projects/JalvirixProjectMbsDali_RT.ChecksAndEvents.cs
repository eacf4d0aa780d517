/*
 * Keeps the project's DALI configuration (ports, ECGs, input devices, instances, groups and areas)
 * in step with its signal list, and answers host queries about licensing, firmware compatibility
 * and grid editing. Most DALI handlers take the edited object as sender and positional values in
 * MyEventArgs.Args. They store a new copy in mExternal.PortsList or AreasList, then delete and
 * recreate the matching objects in mExternal.DlObjects. Removal and cloning also keep
 * AddressesStorer entries aligned. A boolean argument lets callers skip the closing UpdateNeedSave
 * and UpdateSignalsGridView calls when they batch several changes.
 */
using QuameTix.Common;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using MetroFramework.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        #region Automatc Enumeration
        /// <summary>
        /// Hides the automatic name checkbox and the instance auto-enumeration button on the shared
        /// signals tab, and routes the tab's register auto-enumeration to AutoEnumRegister. Each
        /// call adds one more subscription, so calling it twice on the same control would run the
        /// handler twice per event.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// Expects an AutoEnumStruct as sender, carrying the start index and increment, and the
        /// grid's selected cells in Args[0]. mInternal writes the registers with column offset 0.
        /// If it returns false, the method stops: no user addresses are stored and the project is
        /// not marked as changed.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct aeStruct = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (mInternal.AutoEnumRegisters(aeStruct.StartIndex, aeStruct.Increment, selectedCells, 0) == false)
            {
                return;
            }

            foreach (DataGridViewCell cell in selectedCells)
            {
                // Column 0 holds a 1-based row number, so subtracting 1 gives the zero-based
                // signal index. For example, a row showing 5 stores the address of signal 4. A
                // non-numeric cell makes Convert.ToInt32 throw.
                StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave(sender, e);
        }
        #endregion Automatc Enumeration
        /// <summary>
        /// Returns true, meaning the device is accepted, when the target can't be identified: an IP
        /// target missing from the discovered list, or any exception. Otherwise JalvirixLicense
        /// decides. The required count is the port count multiplied by
        /// SIG_DALI_EMG_START_DURATION_TEST, the same product GetProjectLicense returns.
        /// </summary>
        public override bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, SelroTor.Enums.ConnMode connMode, string connectDevice)
        {
            try
            {
                string appName = "";
                int license = -1;
                int portsCount = mExternal.PortsList.Count * SIG_DALI_EMG_START_DURATION_TEST;

                // Over USB only the first discovered device is considered. With an empty list,
                // appName stays empty and license stays -1, and those values still go to the
                // license check. Any other mode also reaches the check with these defaults.
                switch (connMode)
                {
                    case SelroTor.Enums.ConnMode.USB:
                        if (discoveredDevices.Any() == true)
                        {
                            appName = discoveredDevices[0].AppName;
                            license = Convert.ToInt32(discoveredDevices[0].AppLicense);
                        }
                        break;

                    case SelroTor.Enums.ConnMode.IP:
                        // connectDevice may be host:port or a bare host. Only the text before the
                        // first colon is compared with DiscoveredDevice.Ip.
                        string connectIP = connectDevice.Split(':')[0];
                        DiscoveredDevice device = discoveredDevices.Find(x => x.Ip == connectIP);
                        if (device != null)
                        {
                            appName = device.AppName;
                            license = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == connectIP).AppLicense);
                        }
                        else
                            return true;
                        break;
                }
                return JalvirixLicense.CheckDeviceAppname(ApplicationID, appName, license, portsCount);
            }
            catch (Exception ex)
            {
                // A failure such as a non-numeric AppLicense rejected by Convert.ToInt32 is
                // logged, and the device is still accepted.
                SessionLog.WriteError(ex);
                return true;
            }
        }

        internal override int GetProjectLicense()
        {
            // Must give the same figure as portsCount in CheckDeviceMatches, which computes the
            // same product.
            return mExternal.PortsList.Count * SIG_DALI_EMG_START_DURATION_TEST;
        }

        #region Methods for Map Fields
        /// <summary>
        /// Grid columns put mInternal's columns first and mExternal's after them. For example, with
        /// 10 internal and 5 external columns, index 3 is checked by mInternal and index 12 by
        /// mExternal, which still receives the absolute index 12. Index 20 falls past both ranges
        /// and allows multi-edit.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMulti = true;

            // depeding on the column range, check column multiselect of MBS or BAC
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMulti;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // objectId is used directly as a position in mExternal.DlObjects, so it must be a
            // valid index of that list.
            if (mExternal.IsValidDevice(mExternal.DlObjects[objectId]) == true)
                return true;
            else
                return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only mInternal validates the edited cell, and its verdict is returned unchanged.
            if (mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex) == false)
                return false;

            return true;
        }
        #endregion Methods for Map Fields

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version connectedVersion = new Version(connectedDevice.AppVersion);

                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_MBS_DALI:
                        if (connectedVersion < new Version("1.1.1.0"))
                            return false;
                        break;

                    case AppId.IBOX_MBTCP_DALI:
                        if (connectedVersion < new Version("1.0.2.0"))
                            return false;
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// The host reads these two flags as fixed signal rows and conversions turned off.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        #region DALI Interface

        private void StopUpdate(object sender, EventArgs e)
        {
            // Passes an empty string as sender, the same convention the other handlers use for the
            // save and grid calls.
            StopUpdateSignalsGridView("", e);
        }

        #region Creation

        /// <summary>
        /// Args are [portIndex, ecgIndex, updateDataGridView], and the sender is the edited
        /// DaliEcg. A new DaliEcg built from the sender replaces the entry at ecgIndex. Signals are
        /// then created if the ECG is enabled, or deleted if it is disabled.
        /// </summary>
        private void EnableECG(object sender, EventArgs e)
        {
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            int ecgIndex = (int)eArgs.Args[1];
            bool updateDataGridView = (bool)eArgs.Args[2];

            DaliEcg daliEcg = new DaliEcg((DaliEcg)sender);
            mExternal.PortsList[portIndex].EcgList[ecgIndex] = daliEcg;

            if (daliEcg.Enabled == true)
            {
                // Create Port ECG Signals
                CreateDeviceSignals(portIndex, daliEcg, ecgIndex);
            }
            else
            {
                //Delete Port Signals
                DeleteECGSignals(portIndex, daliEcg, -1);
            }

            // Passing false lets a caller apply several enable changes and refresh only once at
            // the end.
            if (updateDataGridView == true)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Input-device enabling is left entirely to mExternal; no signals are created or deleted
        /// here.
        /// </summary>
        private void EnableInputDevice(object sender, EventArgs e)
        {
            mExternal.EnableInputDevice(sender, e);
        }

        /// <summary>
        /// Args are [portIndex, inputDeviceIndex, instanceIndex, updateDataGridView]. When the
        /// instance is enabled, a previous error-read signal for its device is removed before the
        /// instance signals are created. When it is disabled, its signals are deleted and the
        /// port's whole input-device list is rebuilt. That rebuild removes every INSTANCE object of
        /// the port and recreates the signals of each enabled instance on each enabled device.
        /// </summary>
        private void EnableInstance(object sender, EventArgs e)
        {
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            int inputDeviceIndex = (int)eArgs.Args[1];
            int instanceIndex = (int)eArgs.Args[2];
            bool updateDataGridView = (bool)eArgs.Args[3];

            DaliInstance daliInstance = new DaliInstance((DaliInstance)sender);
            // Two separate objects are built: daliInstance drives the signal work below, and a
            // second new DaliInstance is stored in the list.
            mExternal.PortsList[portIndex].InputDeviceList[inputDeviceIndex].Instances[instanceIndex] = new DaliInstance(daliInstance);

            if (daliInstance.Enabled == true)
            {
                // Delete error read signals for this input device
                DeletePreviousErrorSignal(portIndex, inputDeviceIndex, daliInstance);
                // Create New Signals for this Port
                CreateInstanceSignals(portIndex, inputDeviceIndex, daliInstance);
            }
            else
            {
                //Delete Port Signals
                DeleteInstanceSignals(portIndex, inputDeviceIndex, daliInstance, -1);
                // If this instance is disabled, maybe all instances for this device are also disabled, so should delete the next error signal read, if exists
                InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));
            }

            if (updateDataGridView == true)
            {
                // The port's groups are rebuilt only on this refresh path, just before the save
                // flag and the grid update.
                InitializeGroups(mExternal.PortsList[portIndex].GroupList, new MyEventArgs(portIndex));
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args are [portIndex, updateDataGridview]. Signals are deleted while the ECG is still in
        /// the port's list. mExternal then drops the ECG itself, and AddressesStorer removes its
        /// stored addresses and reorders the rest.
        /// </summary>
        private void RemoveECG(object sender, MyEventArgs e)
        {
            DaliEcg daliEcg = new DaliEcg((DaliEcg)sender);
            MyEventArgs eArgs = e;
            int portIndex = (int)eArgs.Args[0];
            bool updateDataGridview = (bool)eArgs.Args[1];

            //Delete Port Signals
            DeleteECGSignals(portIndex, daliEcg, -1);
            mExternal.DeleteECG(portIndex, daliEcg);
            RemoveSignalsFromAddressesStorer(DaliSignalType.ECG, portIndex, daliEcg.Index, -1, -1);

            //Update the configID of the next Ports signals
            for (int i = 0; i < mExternal.PortsList[portIndex].EcgList.Count; i++)
            {
                // Each enabled ECG whose Index is at or above the removed one has its signals
                // deleted and recreated at list position i. For example, after removing Index 3,
                // ECGs with Index 3 or more are rebuilt and those below 3 are left as they are.
                if (mExternal.PortsList[portIndex].EcgList[i].Index >= daliEcg.Index && mExternal.PortsList[portIndex].EcgList[i].Enabled == true)
                {
                    // Delete Port Signals
                    DeleteECGSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], mExternal.PortsList[portIndex].EcgList[i].Index + 1);
                    // Create New Signals for this Port
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], i);
                }
            }

            if (updateDataGridview == true)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Removes the stored user addresses of one unit and then reorders the items left. Callers
        /// here pass -1 for the indexes that do not belong to the unit being removed.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Whole-input-device form: removes and reorders every stored address tied to that device
        /// on the port.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Args are [portIndex, updateDataGridview]. Deletes the device's signals, removes the
        /// device and its stored addresses, then rebuilds the port's input devices. The rebuild
        /// recreates the remaining instance signals from the updated list.
        /// </summary>
        private void RemoveInputDevice(object sender, MyEventArgs e)
        {
            DaliInputDevice daliInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs eArgs = e;
            int portIndex = (int)eArgs.Args[0];
            bool updateDataGridview = (bool)eArgs.Args[1];

            //Delete Port Signals
            DeleteInputDeviceSignals(portIndex, daliInputDevice, -1);
            mExternal.DeleteInputDevice(portIndex, daliInputDevice);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, daliInputDevice.Idx);

            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            if (updateDataGridview == true)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args are [portIndex, inputDeviceIndex, updateDataGridview]. The ECG index is passed as
        /// -1 to the address store because instances are keyed by device and instance index. The
        /// input-device rebuild afterwards recreates the port's instance signals from the updated
        /// list.
        /// </summary>
        private void RemoveInstance(object sender, MyEventArgs e)
        {
            DaliInstance daliInstance = new DaliInstance((DaliInstance)sender);
            MyEventArgs eArgs = e;
            int portIndex = (int)eArgs.Args[0];
            int inputDeviceIndex = (int)eArgs.Args[1];
            bool updateDataGridview = (bool)eArgs.Args[2];

            //Delete Port Signals
            DeleteInstanceSignals(portIndex, inputDeviceIndex, daliInstance, -1);
            mExternal.DeleteInstance(portIndex, inputDeviceIndex, daliInstance);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, -1, daliInstance.Index, inputDeviceIndex);

            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));

            if (updateDataGridview == true)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// These three creation handlers only forward to mExternal. They neither touch the signal
        /// list nor refresh the grid here.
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

        #region Cloning
        /// <summary>
        /// Args are [portIndex, updateUI, newECGIndex], and mExternal receives only the port index.
        /// Stored addresses are copied from the source ECG's Index to newECGIndex. Signals are
        /// cloned, and the grid refreshed, only when the source ECG is enabled; cloning a disabled
        /// one skips UpdateNeedSave here.
        /// </summary>
        private void CloneECG(object sender, EventArgs e)
        {
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            bool updateUI = (bool)eArgs.Args[1];
            int newECGIndex = (int)eArgs.Args[2];

            mExternal.CloneECG(sender, new MyEventArgs(portIndex));
            DaliEcg cloneEcg = new DaliEcg((DaliEcg)sender);

            AddressesStorer.CloneItems(DaliSignalType.ECG, portIndex, cloneEcg.Index, newECGIndex, -1);

            if (cloneEcg.Enabled == true)
            {
                CloneDeviceSignals(portIndex, newECGIndex, cloneEcg);
                if (updateUI == true)
                {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }

        /// <summary>
        /// Args are [portIndex, inputDeviceIndex, updateUI, newInstanceIndex]. The clone stays in
        /// the same input device, so -1 is passed as the target device index to
        /// CloneInstanceSignals. Signals are cloned and the grid refreshed only when the source
        /// instance is enabled.
        /// </summary>
        private void CloneInstance(object sender, EventArgs e)
        {
            DaliInstance cloneInstance = new DaliInstance((DaliInstance)sender);
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            int inputDeviceIndex = (int)eArgs.Args[1];
            bool updateUI = (bool)eArgs.Args[2];
            int newInstanceIndex = (int)eArgs.Args[3];

            mExternal.CloneInstance(sender, new MyEventArgs(portIndex, inputDeviceIndex));

            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, cloneInstance.Index, newInstanceIndex, inputDeviceIndex);

            if (cloneInstance.Enabled == true)
            {
                CloneInstanceSignals(portIndex, inputDeviceIndex, -1, newInstanceIndex, cloneInstance);
                if (updateUI == true)
                {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }

        /// <summary>
        /// Args are [portIndex, updateUI, newInputDeviceIndex]. Addresses are cloned under the
        /// INSTANCE type, keyed by the device's Idx. Signals are cloned for each enabled instance
        /// of an enabled source device into newInputDeviceIndex; disabled instances get none.
        /// </summary>
        private void CloneInputDevice(object sender, EventArgs e)
        {
            DaliInputDevice cloneInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            bool updateUI = (bool)eArgs.Args[1];
            int newInputDeviceIndex = (int)eArgs.Args[2];

            mExternal.CloneInputDevice(sender, new MyEventArgs(portIndex));

            AddressesStorer.CloneItems(DaliSignalType.INSTANCE, portIndex, cloneInputDevice.Idx, newInputDeviceIndex, -1);

            if (cloneInputDevice.Enabled == true)
            {
                foreach (DaliInstance instance in cloneInputDevice.Instances)
                {
                    if (instance.Enabled == true)
                    {
                        CloneInstanceSignals(portIndex, cloneInputDevice.Idx, newInputDeviceIndex, instance.Index, instance);
                    }
                }
                if (updateUI == true)
                {
                    UpdateNeedSave("", e);
                    UpdateSignalsGridView("", e);
                }
            }
        }

        #endregion Cloning

        #region Update
        /// <summary>
        /// Rebuilds every port. Each entry becomes a new DaliPort with new ECG and group lists that
        /// hold the same items. All ECG and instance signals of that port are then deleted and
        /// recreated. Because ToList gives mExternal its own list, replacing entries leaves the
        /// caller's list unchanged.
        /// </summary>
        private void InitializePorts(object sender, EventArgs e)
        {
            // -------------------------------------------------------------------------------------
            // When you update Port configuration we have to recreate all signals due to the Port data change.
            // -------------------------------------------------------------------------------------
            List<DaliPort> portList = (List<DaliPort>)sender;
            mExternal.PortsList = portList.ToList();

            for (int i = 0; i < portList.Count; i++)
            {
                DaliPort newPort = new DaliPort(portList[i]);
                newPort.EcgList = portList[i].EcgList.ToList();
                newPort.GroupList = portList[i].GroupList.ToList();
                mExternal.PortsList[i] = newPort;
                // -------------------------------------------------------------------------------------
                // Enable or disable each device
                // -------------------------------------------------------------------------------------
                InitializeECGs(mExternal.PortsList[i].EcgList, new MyEventArgs(i));
                // Uses the InputDeviceList carried over by the DaliPort constructor, since only
                // the ECG and group lists were reassigned above.
                InitializeInputDevices(mExternal.PortsList[i].InputDeviceList, new MyEventArgs(i));
            }
        }

        /// <summary>
        /// The sender is the area list, and Args are [nodes, ports]. Ports, areas and nodes are
        /// replaced together. Every area signal is deleted before any is created, so area objects
        /// are rebuilt in list order.
        /// </summary>
        private void InitializeAreas(object sender, MyEventArgs e)
        {
            MyEventArgs eArgs = e;
            List<DaliArea> areaList = (List<DaliArea>)sender;
            List<NodeTreeView> nodesList = (List<NodeTreeView>)eArgs.Args[0];
            List<DaliPort> portList = (List<DaliPort>)eArgs.Args[1];

            mExternal.PortsList = portList.ToList();
            mExternal.AreasList = areaList.ToList();
            mExternal.NodesList = nodesList.ToList();

            DeleteAreaSignals();
            for (int i = 0; i < areaList.Count; i++)
            {
                DaliArea newArea = new DaliArea(areaList[i]);
                mExternal.AreasList[i] = newArea;
                CreateAreaSignals(newArea);
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void DeleteAreaSignals()
        {
            // Only AREA objects whose AreaIndex is not -1 are removed, working from the highest
            // ConfigID down. The query is copied to a list first, so the loop does not enumerate
            // DlObjects while DeleteObject runs.
            foreach (DaliObject area in mExternal.DlObjects.Where(x => x.Type == DaliSignalType.AREA && x.AreaIndex != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(area.ConfigID);
            }
        }

        /// <summary>
        /// Same port copy as InitializePorts, but no signals are deleted or created and neither
        /// UpdateNeedSave nor UpdateSignalsGridView is called.
        /// </summary>
        private void UpdatePorts(object sender, EventArgs e)
        {
            // -------------------------------------------------------------------------------------
            // Update WITHOUT changes any device. Used to update Port parameters for example
            // -------------------------------------------------------------------------------------
            List<DaliPort> portList = (List<DaliPort>)sender;
            mExternal.PortsList = portList.ToList();

            for (int i = 0; i < portList.Count; i++)
            {
                DaliPort newPort = new DaliPort(portList[i]);
                newPort.EcgList = portList[i].EcgList.ToList();
                newPort.GroupList = portList[i].GroupList.ToList();
                mExternal.PortsList[i] = newPort;
            }
        }

        /// <summary>
        /// Args are [portIndex, updateEcgList, updateIputDList]. The ECG and group lists are
        /// assigned directly, without the ToList copies used in InitializePorts. Groups are always
        /// rebuilt, while ECG and input-device rebuilds are opt-in. Each rebuild that runs
        /// refreshes the grid, so one call can refresh it up to three times.
        /// </summary>
        private void InitializeSinglePort(object sender, EventArgs e)
        {
            // -------------------------------------------------------------------------------------
            // Update ONE SINGLE Port in the list
            // -------------------------------------------------------------------------------------
            DaliPort port = new DaliPort((DaliPort)sender);
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];
            bool updateEcgList = (bool)eArgs.Args[1];
            bool updateIputDList = (bool)eArgs.Args[2];

            DaliPort newPort = new DaliPort(port);
            newPort.GroupList = port.GroupList;
            newPort.EcgList = port.EcgList;
            mExternal.PortsList[portIndex] = newPort;
            // enable or disable each device
            InitializeGroups(mExternal.PortsList[portIndex].GroupList, new MyEventArgs(portIndex));
            if (updateEcgList == true)
            {
                InitializeECGs(mExternal.PortsList[portIndex].EcgList, new MyEventArgs(portIndex));
            }

            if (updateIputDList == true)
            {
                InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(portIndex));
            }

        }

        /// <summary>
        /// Stores a copy of the given list in a new DaliPort at portIndex and clears the port's ECG
        /// and ERROR objects. It then creates signals for each enabled ECG using that ECG's own
        /// Index rather than its list position.
        /// </summary>
        private void InitializeECGs(object sender, EventArgs e)
        {
            List<DaliEcg> ecgList = ((List<DaliEcg>)sender).ToList();
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];

            DaliPort port = new DaliPort(mExternal.PortsList[portIndex]);
            port.EcgList = ecgList.ToList();
            mExternal.PortsList[portIndex] = port;

            // Delete all ECG objects of the port (their error signal included); they are rebuilt
            // below from the new ECG list
            foreach (DaliObject devObj in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(devObj.ConfigID);
            }

            //Create all Port signals for each port and reset all links
            foreach (DaliEcg daliEcg in mExternal.PortsList[portIndex].EcgList)
            {
                if (daliEcg.Enabled == true)
                {
                    CreateDeviceSignals(portIndex, daliEcg, daliEcg.Index);
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Stores the copied list in a new DaliPort and deletes every INSTANCE object of the port
        /// from the highest ConfigID down. It then creates signals for each enabled instance of
        /// each enabled input device, so a disabled device suppresses all of its instances.
        /// </summary>
        private void InitializeInputDevices(object sender, EventArgs e)
        {
            List<DaliInputDevice> inputDeviceList = ((List<DaliInputDevice>)sender).ToList();
            MyEventArgs eArgs = (MyEventArgs)e;
            int portIndex = (int)eArgs.Args[0];

            mExternal.PortsList[portIndex] = new DaliPort(mExternal.PortsList[portIndex])
            {
                InputDeviceList = inputDeviceList
            };

            foreach (DaliObject devObj in mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                // Search for objects related with this object VB8
                if (devObj.OperationIDs.Count > 0)
                {
                    foreach (ConversionId convId in devObj.OperationIDs)
                    {
                        // Only conversions with ConversionIndex above 7 are removed along with the
                        // object; lower indexes are kept.
                        if (convId.ConversionIndex > 7)
                        {

                            //Delete Conversion 
                            if (mOperations.FindIndex(x => x.Index == convId.ConversionIndex) != -1)
                            {
                                mOperations.RemoveAt(convId.ConversionIndex);
                            }
                            // Runs even when no operation with that Index was found in
                            // mOperations.
                            DecrementConversionId(convId.ConversionIndex);

                        }
                    }
                }

                DeleteObject(devObj.ConfigID);
            }

            foreach (DaliInputDevice inputDevice in mExternal.PortsList[portIndex].InputDeviceList)
            {
                if (inputDevice.Enabled == true)
                {
                    foreach (DaliInstance instance in inputDevice.Instances)
                    {
                        if (instance.Enabled == true)
                            CreateInstanceSignals(portIndex, inputDevice.Idx, instance);
                    }

                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Deletes the signals of every group in the new list before creating any, then creates
        /// signals only for enabled groups. The closing save and grid calls run on every call.
        /// </summary>
        private void InitializeGroups(object sender, EventArgs e)
        {
            List<DaliGroup> groupList = ((List<DaliGroup>)sender).ToList();
            int portIndex = (int)((MyEventArgs)e).Args[0];

            DaliPort port = new DaliPort(mExternal.PortsList[portIndex]);
            port.GroupList = groupList.ToList();
            mExternal.PortsList[portIndex] = port;

            foreach (DaliGroup deviceGrp in mExternal.PortsList[portIndex].GroupList)
                DeleteGroupSignals(portIndex, deviceGrp);

            foreach (DaliGroup deviceGrp in mExternal.PortsList[portIndex].GroupList)
            {
                if (deviceGrp.Enabled == true)
                    CreateGroupSignals(portIndex, deviceGrp);
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Deletes and recreates the port's broadcast signals, then refreshes, using an empty
        /// EventArgs because there is no triggering event.
        /// </summary>
        private void InitializeBroadcastSignals(DaliPort port)
        {
            //BROADCAST SIGNALS
            DeleteBroadcastSignals(port.Index);
            CreateBroadcastSignals(port.Index);
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// configId is where the broadcast block starts, and signalsToAppend is its size. Both
        /// mInternal and mExternal shift their config indexes by that count, with configId - 1 as
        /// the reference, before the signals are created at configId. For example, configId 40 with
        /// 6 signals calls IncrementIdxConfig(39, 6) on both.
        /// </summary>
        public void CreateBroadcastSignals(int portIndex)
        {
            int configId = CalculteIdToInsertBroadcast(portIndex);
            int signalsToAppend = GetSignalsToAddBroadcast(portIndex);

            mInternal.IncrementIdxConfig(configId - 1, signalsToAppend);
            mExternal.IncrementIdxConfig(configId - 1, signalsToAppend);

            CreateSignalsWithParamsBroadcast(portIndex, configId);

            // Re-sorting keeps both object lists in ConfigID order wherever the creation step
            // placed the new objects.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }
        #endregion Update
        #endregion DALI Interface
    }
}
