/*
 * Runs the communication side of the DALI commissioning form: it reacts to events raised by
 * _daliComm and runs the button jobs that read status, read and write configuration, and link or
 * unlink scanned devices against the port's lists. CreateHandlers starts comms and attaches the
 * form's handlers, and DeleteHandlers stops comms and detaches the same set, so the two must stay
 * in step. Handlers show message boxes through Invoke or BeginInvoke so the dialog runs on the
 * form's thread. The batch jobs walk grid rows, send one request per row, poll
 * _daliComm.IsWaitingInfo with Thread.Sleep and Application.DoEvents up to a bound, then call
 * InitializeFlags before the next row. _isSetGetConfig is set before a get or send loop and
 * checked after each row so the loop can stop early, and _needInitializeSignals is raised after
 * rows are processed or links change.
 */
using QuameTix.Common;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroForm
    {
        #region MFPT

        /// <summary>
        /// Resets the cursor before showing the error; Invoke is synchronous, so the thread that
        /// raised the event waits until the user closes the box.
        /// </summary>
        private void GetCfgNOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            this.Invoke(new Action(delegate ()
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.error_getConfig, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        }

        /// <summary>
        /// The sender carries the DaliCfgResult and e.Args[0] says whether messages should be
        /// shown; with it false, the method only resets the cursor.
        /// </summary>
        private void GetCfgFinish(object sender, MyEventArgs e)
        {
            DaliCfgResult res = (DaliCfgResult)sender;
            bool sendingCfg = (bool)e.Args[0];
            // Only CFG_OK and CFG_PARAMS_ERR are handled; any other result shows nothing and falls
            // through to the cursor reset.
            switch (res)
            {
                case DaliCfgResult.CFG_OK:
                    if (sendingCfg)
                    {
                        this.Invoke(new Action(delegate ()
                        {
                            MetroMessageBox.Show(this, Resources.msg_cms_getCFGOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }));
                    }
                    break;
                case DaliCfgResult.CFG_PARAMS_ERR:
                    if (sendingCfg)
                    {
                        // e.Args[1] is read only in this branch, so it need only be present for a
                        // parameter error with messages enabled.
                        string errorMessage = (string)e.Args[1];
                        this.Invoke(new Action(delegate ()
                        {
                            MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.error_getConfigParams + errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }));
                    }
                    break;
            }
            Cursor.Current = Cursors.Default;
        }

        private void SetResetIDFailed(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            this.Invoke(new Action(delegate ()
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.error_resetID, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        }

        /// <summary>
        /// The sender is a bool; when true, the user is offered a full instance configuration read.
        /// </summary>
        private void SetResetIDFinish(object sender, EventArgs e)
        {
            if ((bool)sender)
            {
                // BeginInvoke returns at once, so the cursor is reset below before the user has
                // answered the prompt.
                this.BeginInvoke(new Action(delegate ()
                {
                    if (MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.message_getAllAfterReset, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // Reuses the button handler directly; it ignores its sender and event
                        // arguments, so passing null is enough.
                        b_getInstanceConfig_Click(null, null);
                    }
                }));
            }
            Cursor.Current = Cursors.Default;
        }

        private void SetCfgNOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            this.Invoke(new Action(delegate ()
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.error_setConfig, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        }

        /// <summary>
        /// On success only the cursor is reset; no message is shown here.
        /// </summary>
        private void SetCfgOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Attached in CreateHandlers; takes no action on the event.
        /// </summary>
        private void WinkStart(object sender, EventArgs e)
        {
        }

        private void WinkFinish(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// e.Args[0] holds the short address, as an int, of the gear whose identify failed; that
        /// gear's wink cells are reset in both grids.
        /// </summary>
        private void WinkError(object sender, MyEventArgs e)
        {
            int shortAddress = (int)e.Args[0];
            // Any exception from showing the message is logged, and the grid updates below still
            // run.
            try
            {
                this.Invoke(new Action(delegate ()
                {
                    MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_cms_errorIdentify, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
            // Addresses are compared as text, so the cell's value must print as the same decimal
            // string, e.g. address 5 matches a cell holding "5". Each row's address cell must hold
            // a value, since ToString is called on it directly.
            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)row.Cells[COL_ECG_ADDRESS];
                if (cell.Value.ToString() == shortAddress.ToString())
                {
                    dgv_ecgList[COL_ECG_WINK, cell.RowIndex].Value = Inputs.Resources.cell_identify;
                    PerformStopWink();
                }
            }
            // The scan grid mixes gear and other rows, so only rows passing RowIsECG have their
            // short-address column read.
            foreach (DataGridViewRow row in dgv_scanList.Rows)
            {
                if (RowIsECG(row))
                {
                    DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)row.Cells[COL_SCAN_SA];
                    if (cell.Value.ToString() == shortAddress.ToString())
                    {
                        dgv_scanList[COL_SCAN_WINK, cell.RowIndex].Value = Inputs.Resources.cell_identify;
                        // The scan grid stops the wink per row, by row index, unlike the gateway
                        // grid's PerformStopWink.
                        PerformStopWinkOnScanECG(cell.RowIndex);
                    }
                }
            }
        }

        private void IdentifyStart(object sender, EventArgs e)
        {
        }

        private void IdentifyFinish(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Comms are initialised before any handler is attached. Calling this twice without
        /// DeleteHandlers in between attaches each handler twice, so every event would run its
        /// handler twice.
        /// </summary>
        private void CreateHandlers()
        {
            _daliComm.InitializeComms();
            _daliComm.ScanECGFinish += ScanECGFinished;
            _daliComm.ScanInstFinish += ScanInstancesFinished;
            _daliComm.ScanECGNOK += ScanFailed;
            _daliComm.ScanECGNew += ScannedECG;
            _daliComm.ScanInstNew += ScannedInstance;
            _daliComm.ScanInstSA += ScannedInputSA;
            _daliComm.SetSAECGFinish += SetSAECGFinish;
            _daliComm.SetSAInstFinish += SetSAInstFinish;
            _daliComm.SetSAFailed += SetSAFailed;
            _daliComm.SetCfgOK += SetCfgOK;
            _daliComm.SetCfgNOK += SetCfgNOK;
            _daliComm.GetECGStatusStart += GetECGStatusStart;
            _daliComm.GetECGStatusFinish += GetECGStatusFinish;
            _daliComm.GetECGStatusNOK += GetECGStatusNOK;
            _daliComm.GetInstanceStatusStart += GetInstanceStatusStart;
            _daliComm.GetInstanceStatusFinish += GetInstanceStatusFinish;
            _daliComm.GetInstanceStatusNOK += GetInstanceStatusNOK;
            _daliComm.GetTypeStart += GetTypeStart;
            _daliComm.GetTypeFinish += GetTypeFinish;
            _daliComm.GetTypeNOK += GetTypeNOK;
            _daliComm.GetCfgStart += GetCfgStart;
            _daliComm.GetCfgFinish += GetCfgFinish;
            _daliComm.GetCfgNOK += GetCfgNOK;
            _daliComm.WinkStart += WinkStart;
            _daliComm.WinkFinish += WinkFinish;
            _daliComm.WinkError += WinkError;
            _daliComm.IdentifyStart += IdentifyStart;
            _daliComm.IdentifyFinish += IdentifyFinish;
            _daliComm.SetResetIDFinish += SetResetIDFinish;
            _daliComm.SetResetIDFailed += SetResetIDFailed;
        }

        /// <summary>
        /// Comms are stopped first, then every handler attached in CreateHandlers is removed; a
        /// handler added there must also be removed here or it stays attached to _daliComm.
        /// </summary>
        private void DeleteHandlers()
        {
            _daliComm.StopComms();
            _daliComm.ScanECGFinish -= ScanECGFinished;
            _daliComm.ScanInstFinish -= ScanInstancesFinished;
            _daliComm.ScanECGNOK -= ScanFailed;
            _daliComm.ScanECGNew -= ScannedECG;
            _daliComm.ScanInstNew -= ScannedInstance;
            _daliComm.ScanInstSA -= ScannedInputSA;
            _daliComm.SetSAECGFinish -= SetSAECGFinish;
            _daliComm.SetSAInstFinish -= SetSAInstFinish;
            _daliComm.SetSAFailed -= SetSAFailed;
            _daliComm.SetCfgOK -= SetCfgOK;
            _daliComm.SetCfgNOK -= SetCfgNOK;
            _daliComm.GetECGStatusStart -= GetECGStatusStart;
            _daliComm.GetECGStatusFinish -= GetECGStatusFinish;
            _daliComm.GetECGStatusNOK -= GetECGStatusNOK;
            _daliComm.GetInstanceStatusStart -= GetInstanceStatusStart;
            _daliComm.GetInstanceStatusFinish -= GetInstanceStatusFinish;
            _daliComm.GetInstanceStatusNOK -= GetInstanceStatusNOK;
            _daliComm.GetTypeStart -= GetTypeStart;
            _daliComm.GetTypeFinish -= GetTypeFinish;
            _daliComm.GetTypeNOK -= GetTypeNOK;
            _daliComm.GetCfgStart -= GetCfgStart;
            _daliComm.GetCfgFinish -= GetCfgFinish;
            _daliComm.GetCfgNOK -= GetCfgNOK;
            _daliComm.WinkStart -= WinkStart;
            _daliComm.WinkFinish -= WinkFinish;
            _daliComm.WinkError -= WinkError;
            _daliComm.IdentifyStart -= IdentifyStart;
            _daliComm.IdentifyFinish -= IdentifyFinish;
            _daliComm.SetResetIDFinish -= SetResetIDFinish;
            _daliComm.SetResetIDFailed -= SetResetIDFailed;
        }

        #endregion MFPT

        #region COMMJOB FUNCTIONS

        /// <summary>
        /// Queries each gateway gear's status one row at a time, with each row waiting for its
        /// reply or a timeout before the next request.
        /// </summary>
        private void b_ECGStatus_Click(object sender, EventArgs e)
        {
            // The first pass sets every status cell to marquee so the whole column shows as busy
            // before any query starts.
            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                ((DataGridViewProgressCell)row.Cells[COL_ECG_STATUS]).ProgressBarStyle = ProgressBarStyle.Marquee;
            }
            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                int selectedIndex = row.Index;
                row.DefaultCellStyle.BackColor = Color.White;
                DataGridViewProgressCell statusCell = (DataGridViewProgressCell)row.Cells[COL_ECG_STATUS];
                statusCell.ProgressBarStyle = ProgressBarStyle.Marquee;
                // The row index is used directly as an index into EcgList, so the grid rows must
                // stay in the same order as the port's list.
                if (!_daliComm.GetECGStatus(_portList[_selectedPort].EcgList[selectedIndex]))
                {
                    statusCell.Style.SelectionForeColor = Color.Black;
                    statusCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    statusCell.Value = "ERR";
                    statusCell.ErrorText = "Not available";
                    continue;
                }
                // Waits at most 150 polls of 100 ms, about 15 seconds; DoEvents keeps the form
                // responsive and lets replies arrive, and the cursor is reapplied on each pass.
                for (int i = 0; _daliComm.IsWaitingInfo() && i < 150; i++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                }
                // Still waiting after the loop means a timeout; the cell shows ERR but, unlike a
                // refused request, gets no ErrorText.
                if (_daliComm.IsWaitingInfo())
                {
                    statusCell.Style.SelectionForeColor = Color.Black;
                    statusCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    statusCell.Value = "ERR";
                }
                // Called after every row, whether it was answered or timed out, before the next
                // request is made.
                _daliComm.InitializeFlags();
            }
        }

        /// <summary>
        /// Same polling scheme as b_ECGStatus_Click, but each row carries its device index and
        /// instance index in its own cells instead of matching the list order.
        /// </summary>
        private void b_InstanceStatus_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgv_inputDevList.Rows)
            {
                // Convert.ToInt32 turns a null cell into 0, so a row with empty index cells
                // addresses the first device and instance.
                int selectedDevIndex = Convert.ToInt32(row.Cells[COL_INST_IDIDX].Value);
                int selectedInstanceIndex = Convert.ToInt32(row.Cells[COL_INST_INSTIDX].Value);

                var selectedInputDevice = _portList[_selectedPort].InputDeviceList[selectedDevIndex];

                DaliInstance selectedInstance = selectedInputDevice.Instances[selectedInstanceIndex];
                row.DefaultCellStyle.BackColor = Color.White;
                DataGridViewProgressCell statusCell = (DataGridViewProgressCell)row.Cells[COL_INST_STATUS];
                statusCell.ProgressBarStyle = ProgressBarStyle.Marquee;
                if (!_daliComm.GetInstanceStatus(selectedInputDevice, selectedInstance))
                {
                    statusCell.Style.SelectionForeColor = Color.Black;
                    statusCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    statusCell.Value = "ERR";
                    statusCell.ErrorText = "Not available";
                    continue;
                }
                for (int i = 0; _daliComm.IsWaitingInfo() && i < 150; i++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                }
                if (_daliComm.IsWaitingInfo())
                {
                    statusCell.Style.SelectionForeColor = Color.Black;
                    statusCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    statusCell.Value = "ERR";
                }
                _daliComm.InitializeFlags();
            }
        }

        /// <summary>
        /// The refresh button also acts as a stop: the checks run in this order, scanning, setting
        /// addresses, then get or send of config, and a complete scan starts only when none of them
        /// is active.
        /// </summary>
        private void b_refresh_Click(object sender, EventArgs e)
        {
            if (_daliComm.IsScanning())
            {
                PerformStopScan();
            }
            else if (_isSetAddress)
            {
                PerformStopSetAddress();
            }
            else if (_isSetGetConfig)
            {
                PerformStopSetGetCfg();
            }
            else
            {
                PerformCompleteScan();
            }
        }

        /// <summary>
        /// Reads configuration for every gateway gear that has a short address; gear with
        /// ShortAddress -1 are skipped.
        /// </summary>
        private void b_getECGConfig_Click(object sender, EventArgs e)
        {
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Stops with a message when no gear in the port's list has an address other than -1.
            if (_portList[_selectedPort].EcgList.Find(x => x.ShortAddress != -1) == null)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorGetECGCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Controls are switched with false before the loop and back with true after it,
            // including when the loop breaks early.
            EnableAllForScanning(false, true, true);
            _isSetGetConfig = true;
            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                int selectedIndex = row.Index;
                if (_portList[_selectedPort].EcgList[selectedIndex].ShortAddress != -1)
                {
                    // The second argument is true only for the grid's final row, e.g. with three
                    // rows only index 2 gets true.
                    PerformGetECGConfig(selectedIndex, row.Index == dgv_ecgList.Rows.Count - 1);
                    // _isSetGetConfig is checked after each row's read; once it is false, the
                    // remaining rows are not processed.
                    if (!_isSetGetConfig)
                    {
                        break;
                    }
                }
                // Set for every row visited, including rows skipped for having no address.
                _needInitializeSignals = true;
            }
            EnableAllForScanning(true, true, true);
        }

        /// <summary>
        /// Same flow as b_getECGConfig_Click, but a row qualifies only when both its device has an
        /// address and its instance has a number other than -1.
        /// </summary>
        private void b_getInstanceConfig_Click(object sender, EventArgs e)
        {
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_portList[_selectedPort].InputDeviceList.Find(x => x.ShortAddress != -1) == null)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorGetInstCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Passes only if at least one addressed device has at least one numbered instance;
            // otherwise no row could qualify and a message is shown instead.
            bool devFound = false;
            foreach (var device in _portList[_selectedPort].InputDeviceList.Where(x => x.ShortAddress != -1))
            {
                if (device.Instances.Any(x => x.InstanceNumber != -1))
                {
                    devFound = true;
                }
            }
            if (!devFound)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorGetInstCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            EnableAllForScanning(false, true, true);
            _isSetGetConfig = true;
            foreach (DataGridViewRow row in dgv_inputDevList.Rows)
            {
                int selectedDevIndex = Convert.ToInt32(row.Cells[COL_INST_IDIDX].Value);
                int selectedInstanceIndex = Convert.ToInt32(row.Cells[COL_INST_INSTIDX].Value);

                if (_portList[_selectedPort].InputDeviceList[selectedDevIndex].ShortAddress != -1 &&
                    _portList[_selectedPort].InputDeviceList[selectedDevIndex].Instances[selectedInstanceIndex].InstanceNumber != -1)
                {
                    // The final-row flag depends on the grid position, not on whether later rows
                    // qualify.
                    if (row.Index == dgv_inputDevList.Rows.Count - 1)
                    {
                        PerformGetInstConfig(selectedDevIndex, selectedInstanceIndex, true);
                    }
                    else
                    {
                        PerformGetInstConfig(selectedDevIndex, selectedInstanceIndex, false);
                    }
                    if (!_isSetGetConfig)
                    {
                        break;
                    }
                }
                _needInitializeSignals = true;
            }
            EnableAllForScanning(true, true, true);
        }

        /// <summary>
        /// Sends each addressed gear's configuration; when _enableRtFeatures is on, each gear is
        /// also checked for dimming-curve changes on its groups.
        /// </summary>
        private void b_sendECGConfig_Click(object sender, EventArgs e)
        {
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_portList[_selectedPort].EcgList.Find(x => x.ShortAddress != -1) == null)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorSetECGCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            EnableAllForScanning(false, true, true);
            _isSetGetConfig = true;
            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                int selectedIndex = row.Index;

                if (_portList[_selectedPort].EcgList[selectedIndex].ShortAddress != -1)
                {
                    bool isLast = row.Index == dgv_ecgList.Rows.Count - 1;
                    // Without the feature, check stays NONE and the group list stays empty, so
                    // only the plain configuration is sent.
                    CheckingDimming check = CheckingDimming.NONE;
                    List<int> groupsUpdate = new List<int>();
                    if (_enableRtFeatures)
                    {
                        check = CheckDimmingCurve(selectedIndex, isLast, out groupsUpdate);
                    }
                    // The final-row flag is withheld when the curve must also be sent, so the
                    // final handling happens in PerformSetDimmingCurve after the last group
                    // instead.
                    PerformSetECGConfig(selectedIndex, isLast && check != CheckingDimming.SET);

                    if(check == CheckingDimming.SET)
                    {
                        PerformSetDimmingCurve(selectedIndex, groupsUpdate, isLast);
                    }
                    else if (check == CheckingDimming.CANCEL)
                    {
                        // On CANCEL the curve is not sent, and UpdateModifiedToSendECG is called
                        // with arguments that differ from those used after a sent curve.
                        UpdateModifiedToSendECG(selectedIndex, isLast, false, true);
                    }

                    if (!_isSetGetConfig)
                    {
                        break;
                    }
                }
            }
            EnableAllForScanning(true, true, true);
        }

        /// <summary>
        /// Passes the chosen gear and the current port to CheckGroupDimmingCurve, which returns the
        /// decision and fills the group indexes to update.
        /// </summary>
        private CheckingDimming CheckDimmingCurve(int selectedIndex, bool isLast, out List<int> groupsUpdate)
        {
            return CheckGroupDimmingCurve(_portList[_selectedPort].EcgList[selectedIndex], _portList[_selectedPort], isLast, out groupsUpdate);
        }

        /// <summary>
        /// Sends a dimming-curve update for each group index in turn; an empty list sends nothing.
        /// </summary>
        private void PerformSetDimmingCurve(int selectedIndex, List<int> groupsUpdate, bool isLast)
        {
            int i = 0;
            foreach(var grp in groupsUpdate)
            {
                // The group is looked up by its Index property, not by its position in GroupList.
                if (!_daliComm.SendGroupDimCurveConfigurationUpdate(_portList[_selectedPort].GroupList.Find(x => x.Index == grp)))
                {
                    // A refused send shows an error naming the gear's short address, but the wait
                    // and bookkeeping below still run for that group.
                    MetroMessageBox.Show(this, string.Format(QuameTix.Properties.Resources.message_errorSendECGCfg,
                    _portList[_selectedPort].EcgList[selectedIndex].ShortAddress.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                int j;
                // The limit scales with the port's inter-frame time, using integer division, e.g.
                // TimeInterFrame 500 gives (15000 + 500) / 100 = 155 polls of 100 ms, about 15.5
                // seconds.
                for (j = 0; _daliComm.IsWaitingInfo() && j < ((15000 + _portList[_selectedPort].TimeInterFrame) / 100); j++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                }
                if (_daliComm.IsWaitingInfo())
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // The success message is shown only after the last group of the final grid row; i
                // counts the groups handled so far.
                if (isLast && i == groupsUpdate.Count - 1)
                {
                    // Uses the isConnected field rather than the IsConnected call used by the
                    // button handlers.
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
                // Pauses one second between groups, then calls InitializeFlags so the next group's
                // wait starts from a fresh state.
                Cursor.Current = Cursors.WaitCursor;
                Thread.Sleep(1000);
                Application.DoEvents();
                _daliComm.InitializeFlags();
                i++;
            }
        }

        /// <summary>
        /// Same row selection as b_getInstanceConfig_Click, sending configuration instead; unlike
        /// the get job, it does not set _needInitializeSignals.
        /// </summary>
        private void b_sendInstanceConfig_Click(object sender, EventArgs e)
        {
            if (!_daliComm.IsConnected())
            {
                MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_portList[_selectedPort].InputDeviceList.Find(x => x.ShortAddress != -1) == null)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorSetInstCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            bool devFound = false;
            foreach (var device in _portList[_selectedPort].InputDeviceList.Where(x => x.ShortAddress != -1))
            {
                if (device.Instances.Any(x => x.InstanceNumber != -1))
                {
                    devFound = true;
                }
            }
            if (!devFound)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_errorSetInstCfg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            EnableAllForScanning(false, true, true);
            _isSetGetConfig = true;
            foreach (DataGridViewRow row in dgv_inputDevList.Rows)
            {
                int selectedDevIndex = Convert.ToInt32(row.Cells[COL_INST_IDIDX].Value);
                int selectedInstanceIndex = Convert.ToInt32(row.Cells[COL_INST_INSTIDX].Value);
                if (_portList[_selectedPort].InputDeviceList[selectedDevIndex].ShortAddress != -1 &&
                    _portList[_selectedPort].InputDeviceList[selectedDevIndex].Instances[selectedInstanceIndex].InstanceNumber != -1)
                {
                    if (row.Index == dgv_inputDevList.Rows.Count - 1)
                    {
                        PerformSetInstConfig(selectedDevIndex, selectedInstanceIndex, true);
                    }
                    else
                    {
                        PerformSetInstConfig(selectedDevIndex, selectedInstanceIndex, false);
                    }
                    if (!_isSetGetConfig)
                    {
                        break;
                    }
                }
            }
            EnableAllForScanning(true, true, true);
        }

        private void b_linkECG_Click(object sender, EventArgs e)
        {
            // Needs a selected gateway gear, a selected scan row, and that scan row must be a gear
            // row; otherwise nothing happens.
            if (dgv_ecgList.SelectedRows.Count != 0 &&
                dgv_scanList.SelectedRows.Count != 0 &&
                RowIsECG(dgv_scanList.SelectedRows[0]))
            {
                // Looks up the scanned gear for the current port; -1 means the row matched none,
                // and nothing is linked.
                int selectedScannedIndex = GetECGIndexFromScannedRow(_scannedECGs[_selectedPort], dgv_scanList.SelectedRows[0]);
                if (selectedScannedIndex != -1)
                {
                    // The gateway gear is identified by its grid row index, passed to LinkECG.
                    int gwECGIndex = dgv_ecgList.SelectedRows[0].Index;
                    if (!LinkECG(gwECGIndex, _scannedECGs[_selectedPort][selectedScannedIndex]))
                    {
                        SessionLog.WriteError("Unable to LinkECG");
                    }
                    else
                    {
                        // Tables are rebuilt only after a successful link, while the signal flag
                        // below is set either way.
                        UpdateTables();
                    }
                    _needInitializeSignals = true;
                }
            }
        }

        private void b_linkInstance_Click(object sender, EventArgs e)
        {
            if (dgv_inputDevList.SelectedRows.Count != 0 &&
                dgv_scanList.SelectedRows.Count != 0)
            {
                // There is no RowIsECG check here; whether the scan row maps to an instance is
                // left to GetInstanceIndexFromScannedRow, with -1 meaning no match.
                int selectedScannedIndex = GetInstanceIndexFromScannedRow(dgv_scanList.SelectedRows[0]);
                if (selectedScannedIndex != -1)
                {
                    int selectedDevIndex = Convert.ToInt32(dgv_inputDevList.SelectedRows[0].Cells[COL_INST_IDIDX].Value);
                    int selectedInstanceIndex = Convert.ToInt32(dgv_inputDevList.SelectedRows[0].Cells[COL_INST_INSTIDX].Value);
                    if (!LinkInstance(selectedDevIndex, selectedInstanceIndex, _scannedInstances[_selectedPort][selectedScannedIndex]))
                    {
                        SessionLog.WriteError("Unable to LinkECG");
                    }
                    else
                    {
                        UpdateTables();
                    }
                    _needInitializeSignals = true;
                }
            }
        }

        /// <summary>
        /// Unlinks every selected gear, logging each failure and continuing; tables are rebuilt
        /// once after the loop rather than per row.
        /// </summary>
        private void b_unlinkECG_Click(object sender, EventArgs e)
        {
            if (dgv_ecgList.SelectedRows.Count != 0)
            {
                foreach (DataGridViewRow row in dgv_ecgList.SelectedRows)
                {
                    int gwECGIndex = row.Index;
                    if (!UnlinkECG(gwECGIndex))
                    {
                        SessionLog.WriteError("Unable to UnlinkECG");
                    }
                    _needInitializeSignals = true;
                }
                UpdateTables();
            }
        }

        /// <summary>
        /// Same as b_unlinkECG_Click for instances, with each row's device and instance indexes
        /// taken from its index cells.
        /// </summary>
        private void b_unlinkInstance_Click(object sender, EventArgs e)
        {
            if (dgv_inputDevList.SelectedRows.Count != 0)
            {
                foreach (DataGridViewRow row in dgv_inputDevList.SelectedRows)
                {
                    int selectedDevIndex = Convert.ToInt32(row.Cells[COL_INST_IDIDX].Value);
                    int selectedInstanceIndex = Convert.ToInt32(row.Cells[COL_INST_INSTIDX].Value);
                    if (!UnlinkInstance(selectedDevIndex, selectedInstanceIndex))
                    {
                        SessionLog.WriteError("Unable to UnlinkECG");
                    }
                    _needInitializeSignals = true;
                }
                UpdateTables();
            }
        }

        #endregion
    }
}
