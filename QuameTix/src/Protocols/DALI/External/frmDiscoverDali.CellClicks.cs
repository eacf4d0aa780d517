/*
 * Handles the button clicks in the logical ECG grid, the input-instance grid and the scan-results
 * grid of the DALI discovery form, and holds the link, unlink, wink, scan and get-configuration
 * steps those clicks trigger. Every action works on the entries of the currently selected port in
 * _portList and on the per-port scan caches _scannedECGs and _scannedInstances. Most actions first
 * check that the gateway in _daliComm is connected and that no wink is running. They then lock the
 * form with EnableAllForScanning(false, ...), run a blocking step, and unlock it again. Waits poll
 * _daliComm.IsWaitingInfo() or WinkActive with Thread.Sleep plus Application.DoEvents so the
 * window keeps repainting, and each wait ends with _daliComm.InitializeFlags().
 */
using QuameTix.Protocols.DALI.External.Comissioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Properties;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.DALI.External.Inputs;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroForm
    {




        /// <summary>
        /// Links a scanned ECG to the logical ECG at ecgIndex on the selected port and returns true
        /// on success. Each failed check shows a warning and returns false, and the checks run in
        /// this order: a short address must be set, the address must be free, and the types must
        /// match. Any exception is logged and gives false with no message box.
        /// </summary>
        private bool LinkECG(int ecgIndex, DaliScannedECG scannedECG)
        {
            try
            {
                // Short Address is the minimum field required to link a ECG from "Scan results" to "ECG list" datagridview
                if (scannedECG.ShortAddress == -1)
                {
                    // -1 is the "no short address" marker used throughout this file, so a scanned
                    // ECG that has not been addressed yet cannot be linked.
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_setShortAddress, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Search duplicates on logical ECGs list from selected channel
                if (_portList[_selectedPort].EcgList.FindIndex(x => x.ShortAddress == scannedECG.ShortAddress) != -1)
                {
                    // The search covers the whole logical list, including the target entry itself.
                    // Linking an address that is already on the same entry is therefore rejected
                    // as a duplicate too.
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_saAssigned, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Check if the ECGs coincide with the type
                if (_portList[_selectedPort].EcgList[ecgIndex].Type != scannedECG.Type)
                {
                    // The type comparison runs after the duplicate check, so an address clash is
                    // reported before a type mismatch.
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_sameType, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Update ECG data
                var linkECG = new DaliEcg(_portList[_selectedPort].EcgList[ecgIndex]);
                // The new entry is built from the current one and only the short address and
                // additional types are changed. The list slot is then reassigned rather than the
                // existing object being edited in place.
                linkECG.ShortAddress = scannedECG.ShortAddress;
                // AdditionalTypes is rebuilt from scratch, so types left over from an earlier link
                // are dropped. Every scanned type is stored with the value true.
                linkECG.AdditionalTypes = new Dictionary<int, bool>();
                foreach (var item in scannedECG.AdditionalTypes)
                {
                    // Dictionary.Add throws on a repeated key. A type listed twice in the scan
                    // result therefore lands in the catch block and the link fails.
                    linkECG.AdditionalTypes.Add(item, true);
                }

                // Replace the ecg in the list with the updated copy.
                _portList[_selectedPort].EcgList[ecgIndex] = linkECG;

                // Only the in-memory list is updated here. Nothing is sent to the device.
                return true;
            }
            catch (Exception ex)
            {
                // Errors are only logged. Unlike the validation failures above, the user sees no
                // message box for them.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Marks the ECG at ecgIndex as unlinked by rebuilding the entry with short address -1 and
        /// putting it back in the same list slot. There is no validation or error handling, so an
        /// out-of-range index throws to the caller.
        /// </summary>
        private bool UnlinkECG(int ecgIndex)
        {
            var linkECG = new DaliEcg(_portList[_selectedPort].EcgList[ecgIndex]);
            // Only the address is reset. AdditionalTypes is kept as it was set by the last link.
            linkECG.ShortAddress = -1;
            _portList[_selectedPort].EcgList[ecgIndex] = linkECG;
            return true;
        }

        /// <summary>
        /// Unlinks one instance by setting its instance number to -1. The device-level short
        /// address is cleared only after the last linked instance of that device goes. For example,
        /// a device with linked instances 0 and 1 keeps its address when instance 0 is unlinked and
        /// loses it when instance 1 is unlinked too.
        /// </summary>
        private bool UnlinkInstance(int inputDeviceIndex, int instanceIndex)
        {
            _portList[_selectedPort].InputDeviceList[inputDeviceIndex].Instances[instanceIndex].InstanceNumber = -1;

            // Any returns false on an empty Instances list, so a device with no instances also has
            // its short address cleared.
            if (!_portList[_selectedPort].InputDeviceList[inputDeviceIndex].Instances.Any(x => x.InstanceNumber != -1))
                _portList[_selectedPort].InputDeviceList[inputDeviceIndex].ShortAddress = -1;
            return true;
        }
        /// <summary>
        /// Links a scanned input instance to the logical instance at newInstanceIdx of input device
        /// newInputDevIdx. It runs the same warn-and-return-false pattern as LinkECG, with extra
        /// checks for a supported type and a set instance number.
        /// </summary>
        private bool LinkInstance(int newInputDevIdx, int newInstanceIdx, DaliScannedInstance scannedInstance)
        {
            try
            {
                // Short Address is the minimum field required to link a Input from "Scan results" to "Input list" datagridview
                if (scannedInstance.ShortAddress == -1)
                {
                    MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.warning_setShortAddress, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // An instance whose type the scan marked as unsupported is refused before any
                // comparison with the logical list.
                if (!scannedInstance.IsTypeSupported)
                {
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_instanceTypeNotSupported, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Check if the ECGs coincide with the type
                if (_portList[_selectedPort].InputDeviceList[newInputDevIdx].Instances[newInstanceIdx].Type != scannedInstance.Type)
                {
                    // The type check runs before the duplicate search, so a mismatched type is
                    // reported even when the address is also taken.
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_sameType, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Search duplicates on logical device list
                if (ScannedInstanceLinked(scannedInstance))
                {
                    // Here the duplicate test is handed to ScannedInstanceLinked instead of a
                    // local FindIndex, because an input is identified by its short address
                    // together with its instance number.
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_saAssigned, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // The instance number is checked last, after the address and type checks, so a
                // scan row with no instance number gets only this warning once everything else is
                // valid.
                if (scannedInstance.InstanceNumber == -1)
                {
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_setInstanceNumber, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                // Update Input data in List
                _portList[_selectedPort].InputDeviceList[newInputDevIdx].ShortAddress = scannedInstance.ShortAddress;
                // The short address is stored on the input device, so every instance of that
                // device shares it. Instance number and resolution are stored per instance.
                _portList[_selectedPort].InputDeviceList[newInputDevIdx].Instances[newInstanceIdx].InstanceNumber = scannedInstance.InstanceNumber;
                _portList[_selectedPort].InputDeviceList[newInputDevIdx].Instances[newInstanceIdx].Resolution = scannedInstance.Resolution;
                // Like LinkECG, this only changes the in-memory model. Sending the configuration
                // is a separate step.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions, such as an out-of-range device or instance index, are logged and
                // reported as a failed link.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Dispatches button clicks in the logical ECG grid by column: wink/identify, get
        /// configuration, or send configuration. The grid row index is used directly as the index
        /// into the selected port's EcgList, so the grid rows must stay in list order.
        /// </summary>
        private void dgv_ecgList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignore clicks that are not on button cells
            if (!DeviceUtils.IsANonHeaderLinkCell(e) || !(dgv_ecgList[e.ColumnIndex, e.RowIndex] is DataGridViewButtonCell) || e.RowIndex < 0) return;
            // The || chain stops at the first true condition, so the cell-type test only runs on
            // cells that DeviceUtils accepted.
            var selectedIndex = e.RowIndex;

            switch (e.ColumnIndex)
            {
                case COL_ECG_WINK: // Wink ECG
                    // The connection check comes first for wink. A disconnected gateway is
                    // reported whether or not a wink is active.
                    if (!_daliComm.IsConnected())
                    {
                        MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }

                    if (!_daliComm.WinkActive)
                    {
                        // A wink is not started while _daliComm is still waiting for an answer
                        // from an earlier request, such as a running bus scan.
                        if (!_daliComm.IsWaitingInfo())
                        {
                            PerformECGWink(selectedIndex);
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Resources.msg_cms_errorWINKforBusscan, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else // Lanch Identify (Wink)
                    {
                        // Only the wink on this row's ECG can be stopped from here. The check
                        // compares the gateway's winking address with this row's short address.
                        if (_daliComm.WinkSA == _portList[_selectedPort].EcgList[selectedIndex].ShortAddress)
                        {
                            PerformStopWink();
                            // This picks the button text after stopping. Without real-time
                            // features the text is always text_wink. With them, the rb_wink radio
                            // button chooses between text_wink and the identify caption.
                            var enableRtFeatures = true;
                            if (_enableRtFeatures)
                            {
                                enableRtFeatures = rb_wink.Checked;
                            }
                            dgv_ecgList[e.ColumnIndex, e.RowIndex].Value = enableRtFeatures ? Comissioning.Resources.text_wink : Inputs.Resources.cell_identify;
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    break;

                case COL_ECG_GET: // Get ECG configuration link
                    // Reading configuration is refused while a wink is active, because both use
                    // the same gateway connection.
                    if (!_daliComm.WinkActive)
                    {
                        if (!_daliComm.IsConnected())
                        {
                            MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // break leaves before the controls are locked, so no re-enable is
                            // needed on this path.
                            break;
                        }

                        // Controls are locked for the blocking read and unlocked afterwards. The
                        // scan button stays enabled because stopAvailable is true.
                        EnableAllForScanning(false, true, true);
                        // isLast is passed as true because this is a single-row request, not part
                        // of a batch.
                        PerformGetECGConfig(selectedIndex, true);
                        EnableAllForScanning(true, true, true);
                    }
                    else
                    {
                        MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    break;

                case COL_ECG_SET: // Link logic ECG
                    if (!_daliComm.WinkActive)
                    {
                        if (!_daliComm.IsConnected())
                        {
                            MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            EnableAllForScanning(false, true, true);
                            // Without real-time features, resultCheck stays NONE and idxLevels
                            // stays empty, so only the plain configuration is sent.
                            CheckingDimming resultCheck = CheckingDimming.NONE;
                            List<int> idxLevels = new List<int>();
                            if (_enableRtFeatures)
                            {
                                resultCheck = CheckDimmingCurve(selectedIndex, true, out idxLevels);
                            }

                            // The second argument is true unless a dimming curve is going to be
                            // sent next. With SET, the curve is sent by PerformSetDimmingCurve
                            // right after, and that call is the one passed true.
                            PerformSetECGConfig(selectedIndex, resultCheck != CheckingDimming.SET);
                            if (resultCheck == CheckingDimming.SET)
                            {
                                PerformSetDimmingCurve(selectedIndex, idxLevels, true);
                            }
                            else if (resultCheck == CheckingDimming.CANCEL)
                            {
                                // After CANCEL, the row's modified state is updated without
                                // sending a curve.
                                UpdateModifiedToSendECG(selectedIndex, true, false, true);
                            }
                        }
                        // This unlock runs on both the connected and disconnected paths. On the
                        // disconnected path nothing was locked, so it only restores the enabled
                        // state.
                        EnableAllForScanning(true, true, true);
                    }
                    else
                    {
                        MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    break;
            }
        }

        /// <summary>
        /// Dispatches button clicks in the input-instance grid by column: get configuration, send
        /// configuration, identify, or calibration. Each grid row stands for one instance.
        /// </summary>
        private void dgv_inputDevList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignore clicks that are not on button cells
            if (!DeviceUtils.IsANonHeaderLinkCell(e) || !(dgv_inputDevList[e.ColumnIndex, e.RowIndex] is DataGridViewButtonCell) || e.RowIndex < 0) return;
            // The device and instance indexes come from the hidden index columns of the row, not
            // from the row position. Rows can list several instances of one device, so row n is
            // not device n.
            int newInputDevIdx = Convert.ToInt32(dgv_inputDevList.Rows[e.RowIndex].Cells[COL_INST_IDIDX].Value);
            int newInstanceIdx = Convert.ToInt32(dgv_inputDevList.Rows[e.RowIndex].Cells[COL_INST_INSTIDX].Value);

            switch (e.ColumnIndex)
            {
                case COL_INST_GET: // Get INPUT configuration link
                    {
                        if (!_daliComm.WinkActive)
                        {
                            if (!_daliComm.IsConnected())
                            {
                                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // This pairs with the unconditional unlock at the end of the
                                // branch. When not connected, the unlock runs without a prior
                                // lock.
                                EnableAllForScanning(false, true, true);
                                PerformGetInstConfig(newInputDevIdx, newInstanceIdx, true);
                            }

                            EnableAllForScanning(true, true, true);
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        break;
                    }
                case COL_INST_SET: // link instance
                    {
                        if (!_daliComm.WinkActive)
                        {
                            if (!_daliComm.IsConnected())
                            {
                                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // If performSetInputDevConfig returns false, the error has been manage inside the function
                                EnableAllForScanning(false, true, true);
                                // Failures are reported inside PerformSetInstConfig, so the
                                // handler ignores its outcome and always unlocks.
                                PerformSetInstConfig(newInputDevIdx, newInstanceIdx, true);
                            }
                            EnableAllForScanning(true, true, true);
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        break;
                    }
                case COL_INST_IDENTIFY: // Identify instance
                    {
                        if (!_daliComm.IsConnected())
                        {
                            MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                        }

                        // The identify action checks the connection before the wink state.
                        // Disconnected clicks never reach the stop-wink path.
                        if (!_daliComm.WinkActive)
                        {
                            // Get button instances index (to fet the instance we want to identify)

                            if (!_daliComm.IsWaitingInfo())
                            {
                                // The row index is passed along so the wink routine can update
                                // this row's button text.
                                PerformInstanceWink(newInputDevIdx, newInstanceIdx, e.RowIndex);
                            }
                            else
                            {
                                MetroMessageBox.Show(this, Resources.msg_cms_errorWINKforBusscan, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else // Lanch Identify (Wink)
                        {
                            // Stopping is allowed only when both the winking short address and the
                            // winking instance number match this row. Other instances of the same
                            // device can't stop it.
                            if (_daliComm.WinkSA == _portList[_selectedPort].InputDeviceList[newInputDevIdx].ShortAddress &&
                                _daliComm.WinkInstance == _portList[_selectedPort].InputDeviceList[newInputDevIdx].Instances[newInstanceIdx].InstanceNumber)
                            {
                                PerformStopWink();
                                // Unlike the ECG grid, the caption here is always reset to
                                // text_identify, whatever the real-time settings.
                                dgv_inputDevList[e.ColumnIndex, e.RowIndex].Value = Comissioning.Resources.text_identify;
                            }
                            else
                                MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        }
                        break;
                    }
                case COL_INST_CALIBRATION: // Instance Calibration
                    {
                        if (!_daliComm.IsConnected())
                        {
                            MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                        }

                        // Get button instances index
                        if (!_daliComm.WinkActive)
                        {
                            // Calibration needs a connection and no active wink. It does not check
                            // IsWaitingInfo and does not lock the form here.
                            PerformInstanceCalibration(newInputDevIdx, newInstanceIdx);
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles the wink button in the scan-results grid. It toggles between starting a wink on
        /// the clicked row and stopping the running one.
        /// </summary>
        private void dgv_scanList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The connection is checked before the click is filtered. Any click on the scan grid
            // while disconnected, even on a plain cell, shows the not-connected message.
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Ignore clicks that are not on button cells
            if (!DeviceUtils.IsANonHeaderLinkCell(e) || !(dgv_scanList[e.ColumnIndex, e.RowIndex] is DataGridViewButtonCell)) return;
            // Only the wink column is handled in this grid. Every other button column is ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != COL_SCAN_WINK) return;

            // While any wink is active a click means "stop". StopWinkOnScanRow refuses the stop if
            // the row is not the one being winked.
            if (_daliComm.WinkActive)
            {
                // Stop the active wink
                StopWinkOnScanRow(e.RowIndex);
                return;
            }
            LaunchWinkOnScanRow(e.RowIndex);
        }

        /// <summary>
        /// Starts a wink for a scan row once the gateway has no pending answer. The grid is
        /// disabled while the wink is started so a second click can't start another one.
        /// </summary>
        private void LaunchWinkOnScanRow(int rowIndex)
        {
            if (!_daliComm.IsWaitingInfo())
            {
                dgv_scanList.Enabled = false;
                // RowIsECG decides which path to take. ECG rows and instance rows need different
                // addressing, and the instance path also uses an instance number.
                if (RowIsECG(dgv_scanList.Rows[rowIndex]))
                    PerformWinkOnScanECG(rowIndex);
                else
                    PerformWinkOnScanInstance(rowIndex);

                dgv_scanList.Enabled = true;
            }
            else
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINKforBusscan, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Stops the wink on a scan row only if that row is the device being winked. The button
        /// text is restored afterwards.
        /// </summary>
        private void StopWinkOnScanRow(int rowIndex)
        {
            // Stop wink Device
            if (RowIsECG(dgv_scanList.Rows[rowIndex]))
            {
                // ECG rows are looked up in _scannedECGs by their grid row index. Instance rows
                // use GetInstanceIndexFromScannedRow because their position in the grid is not
                // their position in _scannedInstances.
                var sa = _scannedECGs[_selectedPort][rowIndex].ShortAddress;
                if (_daliComm.WinkSA == sa)
                {
                    var enableRtFeatures = true;
                    if (_enableRtFeatures)
                    {
                        enableRtFeatures = rb_wink.Checked;
                    }
                    PerformStopWinkOnScanECG(rowIndex);
                    // The same rule as in the ECG grid applies: with real-time features, rb_wink
                    // chooses between the wink and identify captions. Otherwise the caption is
                    // always the wink one.
                    dgv_scanList[COL_SCAN_WINK, rowIndex].Value = enableRtFeatures ? QuameTix.Protocols.DALI.External.ECG.Resources.cell_wink : Comissioning.Resources.text_identify;
                }
                else
                    MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else // the row is an instance
            {
                int indexInstance = GetInstanceIndexFromScannedRow(dgv_scanList.Rows[rowIndex]);
                if ((_daliComm.WinkSA == _scannedInstances[_selectedPort][indexInstance].ShortAddress) &&
                    (_daliComm.WinkInstance == _scannedInstances[_selectedPort][indexInstance].InstanceNumber))
                {
                    PerformStopWinkOnScanInstance(indexInstance);
                    dgv_scanList[COL_SCAN_WINK, rowIndex].Value = Comissioning.Resources.text_identify;
                }
                else
                    MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }

        /// <summary>
        /// Sends the stop-wink command and waits for the gateway to drop WinkActive. It then
        /// restores the scan label, undoes a temporary address, resets the flags and unlocks the
        /// form.
        /// </summary>
        private void PerformStopWinkOnScanECG(int selectedIndex)
        {
            // A failed StopWink only shows a message. The wait and the cleanup below still run.
            if (!_daliComm.StopWink())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            Cursor.Current = Cursors.WaitCursor;
            // Wait DALI message for 15" seconds
            for (int idx = 0; _daliComm.WinkActive && idx < 30; idx++)
            {
                Thread.Sleep(500);
                Application.DoEvents();
            }

            // The timeout is judged from IsWaitingInfo rather than WinkActive, so a wink that ends
            // late without a pending request shows no timeout message.
            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan);
            Application.DoEvents();
            // If do a wink without scan (user has introduced manually the SA) revert to initial address (255):
            if (this.revertAddressWink)
            {
                // If revertAddressWink is set, the device is given address -1 again after the
                // wink. The three false flags are passed to PerformSetECGAddress unchanged.
                PerformSetECGAddress(selectedIndex, -1, false, false, false);
            }
            // The flags are reset only after the optional address revert, so that step still sees
            // the wink-related state.
            _daliComm.InitializeFlags();
            EnableAllForScanning(true, true, true);
        }

        /// <summary>
        /// The instance counterpart of PerformStopWinkOnScanECG: the same stop command, 15 s wait,
        /// timeout check and address revert, keyed by the index in _scannedInstances.
        /// </summary>
        private void PerformStopWinkOnScanInstance(int indexInstance)
        {
            if (!_daliComm.StopWink())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            Cursor.Current = Cursors.WaitCursor;
            // Wait DALI message for 15" seconds
            for (int idx = 0; _daliComm.WinkActive && idx < 30; idx++)
            {
                Thread.Sleep(500);
                Application.DoEvents();
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // Here the label is set directly rather than through SetTextInLabel as in the ECG
            // variant.
            l_configuredScan.Text = Resources.discover_l_statusScan;
            Application.DoEvents();
            // If do a wink without scan (user has introduced manually the SA) revert to initial address (255):
            if (this.revertAddressWink)
            {
                // The revert uses the index in _scannedInstances, not the grid row, because
                // PerformSetInstanceAddress is given that index.
                PerformSetInstanceAddress(indexInstance, -1);
            }
            _daliComm.InitializeFlags();
            EnableAllForScanning(true, true, true);
        }

        /// <summary>
        /// Starts a bus scan on the selected port after clearing the scan grid and that port's
        /// cached scan results. Results are not collected here. On a successful start the controls
        /// stay locked when this method returns.
        /// </summary>
        private void PerformCompleteScan()
        {
            // Check communications available for scan
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            EnableAllForScanning(false, true, true);
            // Old rows and caches are cleared before the scan starts, so results from an earlier
            // scan can't mix with the new ones.
            ClearDataGridViewRows(dgv_scanList);
            cb_selectionAllReset.Checked = false;

            _scannedECGs[_selectedPort].Clear();
            _scannedInstances[_selectedPort].Clear();
            // The ECG, instance and input-address caches are all cleared. Only the selected port's
            // caches are touched.
            _scannedInputSA[_selectedPort].Clear();
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan + " - " + Resources.discover_statusScanning);
            // Every mode except INSTANCES starts an ECG scan. Only the instances-only mode uses
            // StartScanInstance.
            if (_visualizationMode != VisualitzationMode.INSTANCES)
            {
                // The port's ChannelID is cast to DaliPortType to pick the bus. Only the selected
                // port is scanned.
                if (!_daliComm.StartScanECG((DaliPortType)_portList[_selectedPort].ChannelID))
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_unableStartSCAN, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Only a failed start unlocks the form again. After a successful start the
                    // form stays in scanning mode.
                    EnableAllForScanning(true, true, true);
                }
            }
            else // Only instances
            {
                if (!_daliComm.StartScanInstance((DaliPortType)_portList[_selectedPort].ChannelID))
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_unableStartSCAN, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    EnableAllForScanning(true, true, true);
                }
            }
            // Application.DoEvents lets the cleared grid and the new label repaint before the
            // handler returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Aborts a scan and returns the form to idle, clearing the scan grid and this port's
        /// cached ECG scan results.
        /// </summary>
        private void PerformStopScan()
        {
            _daliComm.StopScan();
            EnableAllForScanning(true, true, true);
            ClearDataGridViewRows(dgv_scanList);
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan);
            _scannedECGs[_selectedPort].Clear();
        }

        /// <summary>
        /// Leaves set-address mode by unlocking the form, restoring the scan label and clearing
        /// _isSetAddress.
        /// </summary>
        private void PerformStopSetAddress()
        {
            EnableAllForScanning(true, true, true);
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan);
            _isSetAddress = false;
        }

        /// <summary>
        /// Leaves set/get-configuration mode the same way and clears _isSetGetConfig.
        /// </summary>
        private void PerformStopSetGetCfg()
        {
            EnableAllForScanning(true, true, true);
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan);
            _isSetGetConfig = false;
        }

        /// <summary>
        /// Switches the whole form between idle (enable true) and busy (enable false). The scan
        /// button follows stopAvailable instead, so it can act as a Stop button while everything
        /// else is locked.
        /// </summary>
        private void EnableAllForScanning(bool enable, bool stopAvailable = true, bool chgText = true)
        {
            SetControlProperties(dgv_ecgList, enable);
            SetControlProperties(dgv_inputDevList, enable);
            SetControlProperties(b_ECGStatus, enable);
            SetControlProperties(b_InstanceStatus, enable);
            SetControlProperties(b_sendInstanceConfig, enable);
            SetControlProperties(b_getInstanceConfig, enable);
            SetControlProperties(b_linkMultiECG, enable);
            SetControlProperties(b_linkMultiInstance, enable);
            SetControlProperties(b_linkECG, enable);
            SetControlProperties(b_linkInstance, enable);
            SetControlProperties(b_unlinkECG, enable);
            SetControlProperties(b_unlinkInstance, enable);
            SetControlProperties(b_save, enable);
            SetControlProperties(cb_channelSelector, enable);
            SetControlProperties(b_addrAll, enable);
            SetControlProperties(b_deleteAddrAll, enable);
            SetControlProperties(b_getECGConfig, enable);
            SetControlProperties(b_getInstanceConfig, enable);
            SetControlProperties(b_sendECGConfig, enable);
            SetControlProperties(b_sendInstanceConfig, enable);
            SetControlProperties(rb_scanECG, enable);
            SetControlProperties(rb_scanInstances, enable);
            SetControlProperties(rb_scanBoth, enable);
            SetControlProperties(cb_hideLinkECGs, enable);
            // The extra _enableRtFeatures argument is passed to the wink/identify panel, the
            // reset-ID button and the select-all box. These three controls belong to the real-time
            // feature set.
            SetControlProperties(p_winkIdentify, enable, _enableRtFeatures);
            SetControlProperties(b_scan, stopAvailable);
            SetControlProperties(b_resetID, enable, _enableRtFeatures);
            SetControlProperties(cb_selectionAllReset, enable, _enableRtFeatures);

            // The scan grid's columns get the opposite of enable, so they are switched on while
            // the rest of the form is busy.
            SetColumnProperties(dgv_scanList, !enable);
            if ((dgv_scanList.RowCount > 0) && (enable))
            {
                SetControlProperties(b_linkMultiECG, true);
                SetControlProperties(b_addrAll, true);
                SetControlProperties(b_deleteAddrAll, true);
                SetControlProperties(b_resetID, true, _enableRtFeatures);
                SetControlProperties(cb_selectionAllReset, true, _enableRtFeatures);
            }

            // When chgText is true the scan button reads "Stop" while the form is busy and "Scan"
            // when it is idle. Every call in this file passes true.
            if (chgText)
            {
                if (enable)
                {
                    SetTextInLabel(b_scan, "Scan");
                }
                else
                {
                    SetTextInLabel(b_scan, "Stop");
                }
            }
        }

        /// <summary>
        /// Get the phisical ECG configuration.
        /// </summary>
        private void PerformGetECGConfig(int selectedIndex, bool isLast = true)
        {
            // readAnswers is filled in by GetECGConfiguration and extends the wait below by one
            // inter-frame time per expected answer.
            int readAnswers;
            if (!_daliComm.GetECGConfiguration(_portList[_selectedPort].EcgList[selectedIndex], out readAnswers, isLast))
            {
                // Even when the request fails, the method still waits and resets the flags below.
                // A failure is not an early exit.
                MetroMessageBox.Show(this, String.Format(Properties.Resources.message_errorGetECGCfg, _portList[_selectedPort].EcgList[selectedIndex].Description), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            l_configuredECG.Text = Resources.discover_l_statusECG + " - " + string.Format(Resources.discover_getConfig, _portList[_selectedPort].EcgList[selectedIndex].Description);
            Cursor.Current = Cursors.WaitCursor;

            // The limit is max / 100 polls of 100 ms, so max is roughly the wait in milliseconds.
            // For example, TimeInterFrame 50 and readAnswers 20 give max 16000, which is 160
            // polls, about 16 s. With 0 answers the wait is 150 polls.
            for (int i = 0, max = (15000 + _portList[_selectedPort].TimeInterFrame * readAnswers); _daliComm.IsWaitingInfo() && i < max / 100; i++)
            {
                Thread.Sleep(100);
                // To avoid applicacion blocking error message
                Application.DoEvents();
                // The wait cursor is set again on each poll because DoEvents can reset it.
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (isConnected)
            {
                UpdateModifiedToSendECG(selectedIndex, true, false, false);
            }
            // The flags are reset on the success path and on the timeout path alike, so the next
            // request starts clean.
            _daliComm.InitializeFlags();
            l_configuredECG.Text = Resources.discover_l_statusECG;
            Application.DoEvents();
        }

        /// <summary>
        /// Reads the configuration of one instance of input device inpDev. It uses the same
        /// request-then-poll pattern as PerformGetECGConfig, but with a fixed wait.
        /// </summary>
        private void PerformGetInstConfig(int inpDev, int instIndex, bool isLast = true)
        {
            if (!_daliComm.GetInstanceConfiguration(_portList[_selectedPort].InputDeviceList[inpDev], instIndex, isLast))
            {
                MetroMessageBox.Show(this, String.Format(Properties.Resources.message_errorGetECGCfg, _portList[_selectedPort].InputDeviceList[inpDev].Description), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // The status label shows the device's short address and the instance number of the
            // instance being read.
            l_configuredInst.Text = Resources.discover_l_statusInstances + " - " + string.Format(Resources.discover_getConfigInst, _portList[_selectedPort].InputDeviceList[inpDev].ShortAddress, _portList[_selectedPort].InputDeviceList[inpDev].Instances[instIndex].InstanceNumber);
            Cursor.Current = Cursors.WaitCursor;
            // The wait is fixed at 150 polls of 100 ms, about 15 s, and does not depend on the
            // number of answers.
            for (int i = 0; _daliComm.IsWaitingInfo() && i < 150; i++)
            {
                Thread.Sleep(100);
                // To avoid applicacion blocking error message
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (isConnected)
            {
                // isLast is passed through to UpdateModifiedToSendInstance, unlike the ECG
                // variant, which always passes true.
                UpdateModifiedToSendInstance(inpDev, instIndex, isLast, false);
            }
            _daliComm.InitializeFlags();

            l_configuredInst.Text = Resources.discover_l_statusInstances;
            Application.DoEvents();
        }
    }
}
