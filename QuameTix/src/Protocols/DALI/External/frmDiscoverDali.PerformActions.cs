/*
 * Runs the commissioning actions of a DALI discovery window: reading an ECG's type, starting and
 * stopping wink on ECGs and input-device instances, sending configurations, calibrating an
 * instance and addressing or unaddressing the selected rows of the scan table. Every action goes
 * through the shared _daliComm object, and _selectedPort picks the entry used in _portList,
 * _scannedECGs and _scannedInstances. Most actions send one command and then block the UI thread
 * in a Sleep and DoEvents loop that polls IsWaitingInfo until a reply arrives or a time limit
 * passes, then call InitializeFlags. The batch address handlers set _isSetAddress for the whole
 * run, and each batch loop returns early once it reads false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using MetroFramework.Controls;
using QuameTix.Properties;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroForm
    {
        #region Perform Actions
        /// <summary>
        /// Asks the selected scanned ECG for its type and waits for the reply. A failed send only
        /// shows a message; the wait loop still runs, and IsWaitingInfo decides how long it lasts.
        /// </summary>
        private void PerformGetType(int selectedIndex)
        {

            if (!_daliComm.GetECGType(_scannedECGs[_selectedPort][selectedIndex]))
            {
                MetroMessageBox.Show(this, string.Format(Properties.Resources.message_errorGetECGCfg, _scannedECGs[_selectedPort][selectedIndex].ShortAddress), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan + " - " + string.Format(Resources.discover_getType, _scannedECGs[_selectedPort][selectedIndex].ShortAddress));

            Cursor.Current = Cursors.WaitCursor;

            // The limit grows with the port's inter-frame time and is counted in 100 ms steps. For
            // example, a TimeInterFrame of 200 gives 5200 / 100 = 52 polls, about 5.2 seconds at
            // most.
            for (int i = 0, timeOut = (5000 + _portList[_selectedPort].TimeInterFrame); _daliComm.IsWaitingInfo() && i < timeOut / 100; i++)
            {
                System.Threading.Thread.Sleep(100);
                // DoEvents lets queued window messages run while the thread sleeps, so the form
                // repaints between polls. The wait cursor is set again on each pass because
                // message processing can reset it.
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                // On timeout the flags are reset before the message box, so the pending state is
                // cleared while the dialog is open. They are reset again below on both paths.
                _daliComm.InitializeFlags();
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            _daliComm.InitializeFlags();
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan);
            Application.DoEvents();
        }

        /// <summary>
        /// Starts winking a configured ECG from the port's ECG list. The identify option is used
        /// only when real-time features are enabled and the identify radio button is checked. The
        /// other controls stay disabled, and only the ECG grid is enabled again so the row's
        /// button, now showing the stop text, can be clicked. PerformStopWink is the code here that
        /// enables everything again.
        /// </summary>
        private void PerformECGWink(int selectedIndex)
        {
            bool identify = _enableRtFeatures && rb_identify.Checked;
            EnableAllForScanning(false, false, false);

            // ECG wink calls pass true and -1 here. The instance calls below pass false and an
            // instance number instead.
            if (!_daliComm.WinkShortAddress(_portList[_selectedPort].EcgList[selectedIndex].ShortAddress, true, -1, identify, true))
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            l_configuredECG.Text = Resources.discover_l_statusECG + "- (" + Comissioning.Resources.text_winkActive + " " + _portList[_selectedPort].EcgList[selectedIndex].Description + " ...)";
            dgv_ecgList[COL_ECG_WINK, selectedIndex].Value = Comissioning.Resources.row_stop;
            dgv_ecgList.Enabled = true;
        }

        /// <summary>
        /// Starts winking one instance of a configured input device. inputDeviceIdx and
        /// instanceIndex index the port's lists, while rowIndex is the grid row whose identify cell
        /// gets the stop text. Only the input device grid is enabled again afterwards.
        /// </summary>
        private void PerformInstanceWink(int inputDeviceIdx, int instanceIndex, int rowIndex)
        {
            EnableAllForScanning(false, false, false);

            DaliInputDevice inputDevice = _portList[_selectedPort].InputDeviceList[inputDeviceIdx];
            if (!_daliComm.WinkShortAddress(inputDevice.ShortAddress, false, inputDevice.Instances[instanceIndex].InstanceNumber, false, false))
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            l_configuredInst.Text = Resources.discover_l_statusInstances + " - " + string.Format(Resources.discover_winkDevice, _portList[_selectedPort].InputDeviceList[inputDeviceIdx].Description);
            Cursor.Current = Cursors.WaitCursor;

            dgv_inputDevList[COL_INST_IDENTIFY, rowIndex].Value = Comissioning.Resources.row_stop;
            dgv_inputDevList.Enabled = true;
        }

        /// <summary>
        /// Winks a row of the scan table that holds an ECG. If the ECG has no short address (-1),
        /// it first gets the lowest free address found by GetMinAddress. revertAddressWink is true
        /// only in that case.
        /// </summary>
        private void PerformWinkOnScanECG(int indexRow)
        {
            EnableAllForScanning(false, false, false);

            revertAddressWink = false;

            if (_scannedECGs[_selectedPort][indexRow].ShortAddress == -1)
            {
                int nextECGAddress;
                if (JalvirixDali.GetMinAddress(_scannedECGs[_selectedPort], out nextECGAddress, 0))
                {
                    revertAddressWink = true;
                    // The wink below reads the short address back from the scanned entry rather
                    // than using nextECGAddress.
                    PerformSetECGAddress(indexRow, nextECGAddress, false, false, false);
                }
                else
                {
                    // With no free address, the controls are enabled again and nothing is winked.
                    MetroMessageBox.Show(this, Resources.msg_cmd_errorMinAddress, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    EnableAllForScanning(true, true, true);
                    return;
                }
            }

            bool identify = _enableRtFeatures && rb_identify.Checked;
            if (!_daliComm.WinkShortAddress(_scannedECGs[_selectedPort][indexRow].ShortAddress, true, -1, identify, true))
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan + " - " + string.Format(Resources.discover_winkSA, _scannedECGs[_selectedPort][indexRow].ShortAddress));
            dgv_scanList[COL_SCAN_WINK, indexRow].Value = Comissioning.Resources.row_stop;
        }

        /// <summary>
        /// Winks a scanned instance row. The grid row is first mapped to its position in
        /// _scannedInstances, and its short address and instance number are kept as the target to
        /// wink.
        /// </summary>
        private void PerformWinkOnScanInstance(int indexRow)
        {
            EnableAllForScanning(false, false, false);

            revertAddressWink = false;

            int selectedIndex = GetInstanceIndexFromScannedRow(dgv_scanList.Rows[indexRow]);

            int saToWink = _scannedInstances[_selectedPort][selectedIndex].ShortAddress;
            int instanceToWink = _scannedInstances[_selectedPort][selectedIndex].InstanceNumber;

            // An unaddressed instance is first given the lowest free address. The target then
            // becomes that address with instance number 0, and a failed address send clears both
            // flags and enables the controls again.
            if (_scannedInstances[_selectedPort][selectedIndex].ShortAddress == -1)
            {
                int nextInstAddress;
                if (JalvirixDali.GetMinAddress(_scannedInstances[_selectedPort], out nextInstAddress, 0))
                {
                    saToWink = nextInstAddress;
                    instanceToWink = 0;
                    _isSetSAInst = true;
                    revertAddressWink = true;
                    if (!PerformSetInstanceAddress(selectedIndex, nextInstAddress))
                    {
                        _isSetSAInst = false;
                        revertAddressWink = false;
                        EnableAllForScanning(true, true, true);
                        return;
                    }
                }
                else
                {
                    MetroMessageBox.Show(this, Resources.msg_cmd_errorMinAddress, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    EnableAllForScanning(true, true, true);
                    return;
                }
            }

            // This loop has no iteration limit. It ends only when _isSetSAInst and _isGetInst are
            // both cleared by code that runs during DoEvents.
            while (_isSetSAInst || _isGetInst)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }

            EnableAllForScanning(false, false, false);

            // The entry is looked up again after the wait instead of reusing the earlier index. It
            // matches on short address and instance number first, and if that finds nothing it
            // takes the first entry with that short address.
            selectedIndex = _scannedInstances[_selectedPort].FindIndex(x => x.ShortAddress == saToWink && x.InstanceNumber == instanceToWink);
            if (selectedIndex == -1)
            {
                selectedIndex = _scannedInstances[_selectedPort].FindIndex(x => x.ShortAddress == saToWink);
            }

            if (!_daliComm.WinkShortAddress(_scannedInstances[_selectedPort][selectedIndex].ShortAddress, false, _scannedInstances[_selectedPort][selectedIndex].InstanceNumber, false, false))
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            SetTextInLabel(l_configuredScan, Resources.discover_l_statusScan + " - " + string.Format(Resources.discover_winkSA, _scannedInstances[_selectedPort][selectedIndex].ShortAddress));
            dgv_scanList[COL_SCAN_WINK, indexRow].Value = Comissioning.Resources.row_stop;
        }

        /// <summary>
        /// Stops any active wink and waits for the reply, at most 30 polls of 500 ms, which is 15
        /// seconds. This is the step that enables all scanning controls again and restores the
        /// instance and ECG status labels. The scan label is left unchanged here.
        /// </summary>
        private void PerformStopWink()
        {
            if (!_daliComm.StopWink())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            Cursor.Current = Cursors.WaitCursor;

            for (int i = 0; _daliComm.IsWaitingInfo() && i < 30; i++)
            {
                System.Threading.Thread.Sleep(500);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            EnableAllForScanning(true, true, true);
            _daliComm.InitializeFlags();
            SetTextInLabel(l_configuredInst, Resources.discover_l_statusInstances);
            SetTextInLabel(l_configuredECG, Resources.discover_l_statusECG);
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the calibration dialog for one input-device instance. It is given a new
        /// DaliInstance built from the stored one, along with the device's short address and the
        /// port's event and poll settings. Only an OK result writes calib.Instance back into the
        /// port's list and sets _needInitializeSignals; any other result leaves the stored instance
        /// unchanged.
        /// </summary>
        private void PerformInstanceCalibration(int inputDeviceIdx, int instanceIdx)
        {
            DaliInstance instance = new DaliInstance(_portList[_selectedPort].InputDeviceList[inputDeviceIdx].Instances[instanceIdx]);
            using (frmInstanceCalibration calib = new frmInstanceCalibration(_daliComm, instance, _portList[_selectedPort].InputDeviceList[inputDeviceIdx].ShortAddress, _portList[_selectedPort].EnableInstEvents, _portList[_selectedPort].EnableInstPoll))
            {
                calib.StartPosition = FormStartPosition.CenterParent;
                calib.ShowDialog();
                if (calib.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    _needInitializeSignals = true;
                    _portList[_selectedPort].InputDeviceList[inputDeviceIdx].Instances[instanceIdx] = calib.Instance;
                }
            }
        }

        /// <summary>
        /// Sends the full configuration of one configured ECG and waits for it to finish. isLast
        /// controls whether the ECG table is reloaded and the success message shown, so a batch
        /// shows one confirmation at its end.
        /// </summary>
        private void PerformSetECGConfig(int selectedIndex, bool isLast)
        {

            if (!_daliComm.SendECGConfiguration(_portList[_selectedPort].EcgList[selectedIndex], out int framesSent))
            {
                MetroMessageBox.Show(this, string.Format(Properties.Resources.message_errorSendECGCfg, _portList[_selectedPort].EcgList[selectedIndex].ShortAddress.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            l_configuredECG.Text = Resources.discover_l_statusECG + " - " + string.Format(Resources.discover_setConfig, _portList[_selectedPort].EcgList[selectedIndex].Description);

            int i;
            int timeOut;
            // The time limit is 15 seconds plus one inter-frame time for each frame sent. For
            // example, 20 frames at 100 ms give 17000 ms, which is 170 polls of 100 ms.
            for (i = 0, timeOut = (15000 + (_portList[_selectedPort].TimeInterFrame * framesSent)); _daliComm.IsWaitingInfo() && i < timeOut / 100; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The stored ECG flags are updated only when the reply arrived in time and
                // isConnected is true. On a timeout the ECG keeps its earlier IsSetted and
                // ModifiedToSend values.
                if (isLast)
                {
                    if (isConnected)
                    {
                        UpdateModifiedToSendECG(selectedIndex, true, true, false);
                    }
                    MetroMessageBox.Show(this, Resources.msg_cms_setCFGOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (isConnected)
                    {
                        UpdateModifiedToSendECG(selectedIndex, false, true, false);
                    }
                }
            }

            Cursor.Current = Cursors.WaitCursor;
            // A fixed one-second pause follows every send, whatever the outcome, before the flags
            // are reset.
            System.Threading.Thread.Sleep(1000);
            Application.DoEvents();
            _daliComm.InitializeFlags();
            l_configuredECG.Text = Resources.discover_l_statusECG;
        }

        /// <summary>
        /// Decides which dimming curve an ECG's enabled groups should use. It returns NONE when the
        /// ECG has no groups or none of them are enabled, and SET when all enabled groups share a
        /// curve. When both kinds are present, it asks the user to choose, and CANCEL means the
        /// dialog was closed without OK. groupsUpdate always comes back holding the enabled group
        /// indices, in the order of ecg.Groups.
        /// </summary>
        private CheckingDimming CheckGroupDimmingCurve(DaliEcg ecg, DaliPort daliPort, bool isLast, out List<int> groupsUpdate)
        {
            string groupLst = "";
            groupsUpdate = new List<int>();
            List<int> lsLogGroup = new List<int>();
            List<int> lsLinGroup = new List<int>();

            if (ecg.Groups.Count == 0)
            {
                return CheckingDimming.NONE;
            }

            foreach (int groupIndex in ecg.Groups)
            {
                if (daliPort.GroupList[groupIndex].Enabled)
                {
                    // Any curve other than LOGARITHMIC counts as linear here.
                    if (daliPort.GroupList[groupIndex].DimmingCurve == DALIDimmingCurve.LOGARITHMIC)
                    {
                        lsLogGroup.Add(groupIndex);
                    }
                    else
                    {
                        lsLinGroup.Add(groupIndex);
                    }
                    // The list ends with a trailing comma that is trimmed for the prompt. For
                    // example, enabled groups 1 (logarithmic) and 3 (linear) give "1,3," and the
                    // message shows "1,3".
                    groupLst += groupIndex.ToString() + ",";
                    groupsUpdate.Add(groupIndex);
                }
            }
            //If No groups detected - return
            if (groupsUpdate.Count == 0)
            {
                return CheckingDimming.NONE;
            }

            //Ask user only if groups have different dimming curves
            if ((lsLogGroup.Count > 0 && lsLinGroup.Count == 0) || (lsLogGroup.Count == 0 && lsLinGroup.Count > 0))
            {
                return CheckingDimming.SET;
            }

            using (frmSelectDimingCurve frmDimCurve = new frmSelectDimingCurve(string.Format(Resources.message_differentDimmingCurveForGroups, ecg.Index, groupLst.TrimEnd(','))))
            {
                frmDimCurve.StartPosition = FormStartPosition.CenterParent;
                if (frmDimCurve.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen curve is written to every enabled group of this ECG, then to the
                    // port and to the ECG itself. Disabled groups keep their own curve.
                    foreach (int groupIndex in ecg.Groups)
                    {
                        if (daliPort.GroupList[groupIndex].Enabled && daliPort.GroupList[groupIndex].DimmingCurve != frmDimCurve.dimCurve)
                        {
                            daliPort.GroupList[groupIndex].DimmingCurve = frmDimCurve.dimCurve;
                        }
                    }
                    daliPort.DimmingCurve = frmDimCurve.dimCurve;
                    ecg.DimmingCurve = frmDimCurve.dimCurve;
                }
                else { return CheckingDimming.CANCEL; }

            }
            return CheckingDimming.SET;
        }

        /// <summary>
        /// Records the send result on a configured ECG and clears or sets its pending flag. The ECG
        /// table is reloaded, with selectedIndex passed through, only when isLast is true, while
        /// the pending label is refreshed on every call.
        /// </summary>
        private void UpdateModifiedToSendECG(int selectedIndex, bool isLast, bool isSetted, bool modifiedToSend = false)
        {
            _portList[_selectedPort].EcgList[selectedIndex].IsSetted = isSetted;
            _portList[_selectedPort].EcgList[selectedIndex].ModifiedToSend = modifiedToSend;

            if (isLast)
            {
                LoadECGListInTable(selectedIndex);
            }
            SetVisibleLabelPending();
        }

        /// <summary>
        /// Sends the configuration of one instance of an input device and waits for it. The limit
        /// is a fixed 150 polls of 100 ms, which is 15 seconds, and does not depend on frame count.
        /// The isLast and isConnected handling and the closing one-second pause follow the same
        /// pattern as PerformSetECGConfig.
        /// </summary>
        private void PerformSetInstConfig(int inpDev, int instIndex, bool isLast = true)
        {
            if (!_daliComm.SendInstanceConfiguration(_portList[_selectedPort].InputDeviceList[inpDev], instIndex))
            {
                MetroMessageBox.Show(this, string.Format(Properties.Resources.message_errorSendECGCfg, _portList[_selectedPort].InputDeviceList[inpDev].ShortAddress.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            l_configuredInst.Text = Resources.discover_l_statusInstances + " - " + string.Format(Resources.discover_setConfigInst, _portList[_selectedPort].InputDeviceList[inpDev].ShortAddress, _portList[_selectedPort].InputDeviceList[inpDev].Instances[instIndex].InstanceNumber);

            int i;
            for (i = 0; _daliComm.IsWaitingInfo() && i < 150; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (isLast)
                {
                    if (isConnected)
                    {
                        UpdateModifiedToSendInstance(inpDev, instIndex, true, true);
                    }
                    MetroMessageBox.Show(this, Resources.msg_cms_setCFGOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (isConnected)
                    {
                        UpdateModifiedToSendInstance(inpDev, instIndex, false, true);
                    }
                }
            }

            Cursor.Current = Cursors.WaitCursor;
            System.Threading.Thread.Sleep(1000);
            Application.DoEvents();
            _daliComm.InitializeFlags();
            l_configuredInst.Text = Resources.discover_l_statusInstances;
        }

        /// <summary>
        /// Unlike the ECG version, this always clears ModifiedToSend. Its third and fourth
        /// parameters are isLast and then isSetted.
        /// </summary>
        private void UpdateModifiedToSendInstance(int inpDev, int instIndex, bool isLast, bool isSetted)
        {
            _portList[_selectedPort].InputDeviceList[inpDev].Instances[instIndex].IsSetted = isSetted;
            _portList[_selectedPort].InputDeviceList[inpDev].Instances[instIndex].ModifiedToSend = false;

            if (isLast)
            {
                LoadInputDeviceListInTable();
            }
            SetVisibleLabelPending();
        }
        #endregion

        #region EVENTS

        /// <summary>
        /// Rebuilds the scan table for the current port so it reflects the new checkbox state.
        /// </summary>
        private void cb_showAllECG_CheckedChanged(object sender, EventArgs e)
        {
            LoadScannedDevicesInTable(_selectedPort);
        }

        private void cb_channelSelector_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Selecting the port that is already selected does nothing. A real change points
            // _daliComm at the new port's channel type, resets all three status labels and the
            // title, and reloads the ECG, input-device and scan tables.
            if (cb_channelSelector.SelectedIndex != _selectedPort)
            {
                _selectedPort = cb_channelSelector.SelectedIndex;
                _daliComm.PortString = JalvirixDali.GetPortTypeString((DaliPortType)_portList[_selectedPort].ChannelID);
                l_configuredECG.Text = Resources.discover_l_statusECG;
                l_configuredInst.Text = Resources.discover_l_statusInstances;
                l_configuredScan.Text = Resources.discover_l_statusScan;
                l_channelTitle.Text = String.Format(Comissioning.Resources.text_channelCommissioning, JalvirixDali.GetPortTypeString((DaliPortType)_selectedPort).ToString());
                LoadECGListInTable();
                LoadInputDeviceListInTable();
                LoadScannedDevicesInTable(_selectedPort);
            }
        }

        #region Scan table Buttons
        /// <summary>
        /// Gives short addresses to the selected scan rows. Rows are sorted by grid index so that
        /// they are handled in table order. The whole action is refused if a selected instance
        /// already has a short address used by a configured input device.
        /// </summary>
        private void b_addrAll_Click(object sender, EventArgs e)
        {
            _isSetAddress = true;
            EnableAllForScanning(false, true, true);
            SetControlProperties(cb_hideLinkECGs, false, true);

            List<DataGridViewRow> selectedRows = dgv_scanList.SelectedRows.Cast<DataGridViewRow>().ToList();
            selectedRows = selectedRows.OrderBy(x => x.Index).ToList();

            int saAssigned = -1;
            if (!CheckSAAssigend(selectedRows, out saAssigned))
            {
                _isSetAddress = false;
                EnableAllForScanning(true, true, true);
                SetControlProperties(cb_hideLinkECGs, true, true);
                MetroMessageBox.Show(this, string.Format(Resources.msg_cms_addressUsed, saAssigned.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                List<int> raList = new List<int>();
                int numRa = 0;
                // Collects the random addresses of the selected instance rows. An instance with
                // random address 0xFFFFFF and no short address stops the whole action with a
                // scan-needed message. Duplicates and -1 are skipped.
                foreach (DataGridViewRow dgvRow in selectedRows.Where(x => !RowIsECG(x)))
                {
                    int raActual = _scannedInstances[_selectedPort][GetInstanceIndexFromScannedRow(dgvRow)].RandomAddress;
                    int saActual = _scannedInstances[_selectedPort][GetInstanceIndexFromScannedRow(dgvRow)].ShortAddress;
                    if (raActual == 0xFFFFFF && saActual == -1)
                    {
                        MetroMessageBox.Show(this, Comissioning.Resources.message_scanNeeded, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        _isSetAddress = false;
                        UpdateTables(-1, -1);
                        EnableAllForScanning(true, true, true);
                        SetControlProperties(cb_hideLinkECGs, true, true);
                        return;
                    }
                    if (!raList.Contains(raActual) && raActual != -1)
                    {
                        // Unaddressed instances are inserted at the front in table order, and
                        // addressed ones are appended. For example, rows with (random address,
                        // short address) of (10, -1), (20, 5) and (30, -1) give [10] then [10, 20]
                        // then [10, 30, 20].
                        if (saActual == -1)
                        {
                            raList.Insert(numRa, raActual);
                            numRa++;
                        }
                        else
                        {
                            raList.Add(raActual);
                        }
                    }
                }
                // The order is: unaddress the ECGs, unaddress the instances, address the ECGs,
                // address the instances. The visualization mode skips the kinds not shown. The
                // connection is checked before each step, and the shared flag means a lost
                // connection is reported only once per click.
                bool messageShowed = false;
                if (_visualizationMode != VisualitzationMode.INSTANCES && ManageConnection(ref messageShowed))
                {
                    PerformSetECGAddressNaAll();
                }
                if (_visualizationMode != VisualitzationMode.ECG && ManageConnection(ref messageShowed))
                {
                    PerformSetInstAddressNaAll();
                }
                if (_visualizationMode != VisualitzationMode.INSTANCES && ManageConnection(ref messageShowed))
                {
                    PerformSetECGAddressAll(selectedRows);
                }
                if (_visualizationMode != VisualitzationMode.ECG && ManageConnection(ref messageShowed))
                {
                    PerformSetInstAddressAll(raList);
                }

            }

            _isSetAddress = false;
            UpdateTables(-1, -1);
            EnableAllForScanning(true, true, true);
            SetControlProperties(cb_hideLinkECGs, true, true);
        }

        /// <summary>
        /// Returns whether the gateway is connected. The not-connected message is shown only if
        /// messageShowed is still false, and after a failure the flag is left true so later calls
        /// stay silent.
        /// </summary>
        private bool ManageConnection(ref bool messageShowed)
        {
            if (!_daliComm.IsConnected())
            {
                if (!messageShowed)
                {
                    MetroMessageBox.Show(this, Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                messageShowed = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only instance rows. It returns false at the first instance whose short address is
        /// already used by one of the port's input devices, and saAssigned holds that address.
        /// Unaddressed rows (-1) never conflict, and an empty or ECG-only selection returns true.
        /// </summary>
        private bool CheckSAAssigend(List<DataGridViewRow> selectedRows, out int saAssigned)
        {
            saAssigned = -1;
            foreach (DataGridViewRow dgvRow in selectedRows.Where(x => !RowIsECG(x)))
            {
                int sa = _scannedInstances[_selectedPort][GetInstanceIndexFromScannedRow(dgvRow)].ShortAddress;
                if (sa != -1 && _portList[_selectedPort].InputDeviceList.Any(x => x.ShortAddress == sa))
                {
                    saAssigned = sa;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Addresses each selected ECG row in turn, asking GetMinAddress for the lowest free
        /// address on every row rather than counting up. An address above 63, beyond the DALI short
        /// address range 0 to 63, stops the run with the maximum-count message.
        /// </summary>
        private void PerformSetECGAddressAll(List<DataGridViewRow> selectedRows)
        {
            for (int i = 0; i < selectedRows.Count; i++)
            {
                if (RowIsECG(selectedRows[i]))
                {
                    int nextECGAddress;
                    JalvirixDali.GetMinAddress(_scannedECGs[_selectedPort], out nextECGAddress, 0);

                    int selectedIndex = selectedRows[i].Index;
                    if (nextECGAddress > 63)
                    {
                        MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxECGCount, MAX_ECG_UNITS), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (i == dgv_scanList.Rows.Count - 1)
                    {
                        PerformSetECGAddress(selectedIndex, nextECGAddress, true, true);
                    }
                    else
                    {
                        PerformSetECGAddress(selectedIndex, nextECGAddress, false, true);
                    }
                    if (!_isSetAddress)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the short address, by sending -1, from each selected ECG row that currently has
        /// one. Rows that are already unaddressed are skipped. It reads the selection from the grid
        /// itself rather than taking it as a parameter.
        /// </summary>
        private void PerformSetECGAddressNaAll()
        {
            List<DataGridViewRow> selectedRows = dgv_scanList.SelectedRows.Cast<DataGridViewRow>().ToList();
            selectedRows = selectedRows.OrderBy(x => x.Index).ToList();
            foreach (DataGridViewRow row in selectedRows.Where(x => RowIsECG(x)).ToList())
            {
                int selectedIndex = row.Index;

                if (_scannedECGs[_selectedPort][selectedIndex].ShortAddress != -1)
                {
                    PerformSetECGAddress(selectedIndex, -1, false, true);
                }
                if (!_isSetAddress)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Gives each instance in raList, found by its random address, the lowest free short
        /// address at that moment. After a successful send it waits, with no limit, until the
        /// address and read flags clear; a failed send clears _isSetSAInst and moves on to the next
        /// entry.
        /// </summary>
        private void PerformSetInstAddressAll(List<int> raList)
        {
            foreach (int raActual in raList)
            {
                int nextInstAddress;
                JalvirixDali.GetMinAddress(_scannedInstances[_selectedPort], out nextInstAddress, 0);
                int selectedIndex = _scannedInstances[_selectedPort].FindIndex(x => x.RandomAddress == raActual);
                _isSetSAInst = true;
                if (!PerformSetInstanceAddress(selectedIndex, nextInstAddress))
                {
                    _isSetSAInst = false;
                }
                else
                {
                    while (_isSetSAInst || _isGetInst)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                }
                if (!_isSetAddress)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Unaddresses the selected rows after a Yes/No confirmation. The conflict check runs only
        /// when instances are shown. Controls are disabled and enabled again even when the user
        /// answers No.
        /// </summary>
        private void b_deleteAddrAll_Click(object sender, EventArgs e)
        {

            List<DataGridViewRow> selectedRows = dgv_scanList.SelectedRows.Cast<DataGridViewRow>().ToList();
            selectedRows = selectedRows.OrderBy(x => x.Index).ToList();
            int saAssigned = -1;
            if (_visualizationMode != VisualitzationMode.ECG && !CheckSAAssigend(selectedRows, out saAssigned))
            {
                MetroMessageBox.Show(this, string.Format(Resources.msg_cms_addressUsed, saAssigned.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string message = GetMessageFromVisualizationMode();
            DialogResult dr = MetroMessageBox.Show(this, message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            _isSetAddress = true;
            EnableAllForScanning(false, true, true);
            SetControlProperties(cb_hideLinkECGs, false, true);

            if (dr == System.Windows.Forms.DialogResult.Yes)
            {
                if (_visualizationMode != VisualitzationMode.INSTANCES)
                {
                    PerformSetECGAddressNaAll();
                }
                if (_visualizationMode != VisualitzationMode.ECG)
                {
                    PerformSetInstAddressNaAll();
                }
            }

            _isSetAddress = false;
            EnableAllForScanning(true, true, true);
            SetControlProperties(cb_hideLinkECGs, true, true);
        }

        /// <summary>
        /// Picks the confirmation text for the current mode, and any mode other than INSTANCES or
        /// BOTH gets the ECG text.
        /// </summary>
        private string GetMessageFromVisualizationMode()
        {
            switch (_visualizationMode)
            {
                case VisualitzationMode.INSTANCES:
                    return Resources.msg_cms_ensureUnaddressInstance;
                case VisualitzationMode.BOTH:
                    return Resources.msg_cms_ensureUnaddressBoth;
                default:
                    return Resources.msg_cms_ensureUnaddressECG;
            }
        }
        #endregion
        #endregion
    }
}
