/*
 * Assigns and clears short addresses on scanned DALI control gear (ECG) and input-device
 * instances, and drives the discovery form's grids, buttons and closing around those changes. Each
 * bus action is sent through _daliComm and then polled with IsWaitingInfo, using Thread.Sleep and
 * Application.DoEvents so the UI keeps repainting while the call blocks. Scanned devices live in
 * per-port lists indexed by _selectedPort, and scan-grid rows are split into ECG rows and instance
 * rows by RowIsECG. Form fields such as _newSA, _oldChgECG, _oldChgInstance, _isSetSAInst and
 * automaticChecking pass state between these methods and the grid event handlers.
 */
using QuameTix.Protocols.DALI.External.Comissioning;
using QuameTix.Protocols.DALI.External.ECG;
using QuameTix.Protocols.DALI.External.Inputs;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Properties;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DaliScannedInstance = QuameTix.Protocols.DALI.Inputs.DaliScannedInstance;
using DaliInputScanSA = QuameTix.Protocols.DALI.Inputs.DaliInputScanSA;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroFramework.Forms.MetroForm
    {
        private void PerformSetInstAddressNaAll()
        {
            // Sorting by grid index makes the instances get processed in on-screen order, whatever
            // order the user selected them in.
            var selectedRows = dgv_scanList.SelectedRows.Cast<DataGridViewRow>().ToList().OrderBy(x => x.Index).ToList();

            // Collects the distinct short addresses of the selected instance rows. Unaddressed
            // instances (-1) are skipped, and several instances on one address yield a single
            // entry, because clearing is done once per address.
            List<int> sasChanged = new List<int>();
            foreach (var row in selectedRows.Where(x => !RowIsECG(x)))
            {
                var index = GetInstanceIndexFromScannedRow(row);
                var sa = _scannedInstances[_selectedPort][index].ShortAddress;
                if (!sasChanged.Contains(sa) && sa != -1)
                    sasChanged.Add(sa);
            }

            foreach (var sa in sasChanged)
            {
                // The first scanned instance with that address is used; passing -1 to
                // PerformSetInstanceAddress sends 255, which removes the address.
                var indexInst = _scannedInstances[_selectedPort].FindIndex(x => x.ShortAddress == sa);
                // The flag is raised before the call and dropped only if the call returns false,
                // so the wait below runs only after a command was actually sent.
                _isSetSAInst = true;
                if (!PerformSetInstanceAddress(indexInst, -1))
                    _isSetSAInst = false;

                // This loop has no iteration limit: it pumps UI messages every 100 ms and ends
                // only once _isSetSAInst becomes false.
                while (_isSetSAInst)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }

                // Once _isSetAddress is false, the remaining addresses in the list are not
                // processed.
                if (!_isSetAddress)
                    break;
            }
        }

        /// <summary>
        /// Sends a new short address to the scanned ECG at ecgIndex on the current port, waits up
        /// to about ten seconds (100 polls of 100 ms) for the bus to finish, then re-reads the ECG
        /// type. newAddr runs from -1 to MAX_ECG_UNITS - 1, where -1 removes the address. Returns
        /// true only when the reply came in time and isLast is set, so in a batch the earlier items
        /// return false even when they succeed, and only the last one shows the success box.
        /// </summary>
        private bool PerformSetECGAddress(int ecgIndex, int newAddr, bool isLast, bool getType = true,
            bool checkAvailable = false)
        {
            // The range check comes before the -1 mapping, so -1 passes while, for example, -2 or
            // MAX_ECG_UNITS is rejected with a message.
            if (newAddr < -1 || newAddr > MAX_ECG_UNITS - 1)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_invalidAddress, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // -1 goes out on the bus as 255; _newSA maps it back to -1 further down.
            if (newAddr == -1)
            {
                newAddr = 255;
            }

            // With checkAvailable set, the method returns false before anything is sent.
            if (checkAvailable)
            {
                return false;
            }

            // A second command is not queued while one is pending; the caller gets false and no
            // message is shown.
            if (_daliComm.IsWaitingInfo())
            {
                // The protocol is already processing a command
                return false;
            }

            if (!_daliComm.IsConnected())
            {
                return false;
            }

            // The scanned ECG object itself is handed to the send call, while the error text is
            // formatted with its index.
            if (!_daliComm.SetECGAddress(newAddr, _scannedECGs[_selectedPort][ecgIndex], false))
            {
                MetroFramework.MetroMessageBox.Show(this,
                    string.Format(QuameTix.Properties.Resources.message_errorGetECGCfg,
                        ecgIndex)
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Records the ECG being changed and its target address (-1 when removed) in form
            // fields, for use after this method returns.
            _oldChgECG = _scannedECGs[_selectedPort][ecgIndex];
            if (newAddr == 255)
            {
                _newSA = -1;
            }
            else
            {
                _newSA = newAddr;
            }

            // The status text shows the address actually sent, so a removal appears as 255 rather
            // than -1.
            l_configuredScan.Text = Resources.discover_l_statusScan + " - " +
                                    string.Format(Resources.discover_setAddress, newAddr, ecgIndex);

            Application.DoEvents();

            // Polls up to 100 times at 100 ms. The wait cursor is set again after each DoEvents
            // because message pumping can restore the normal cursor.
            bool ret = false;
            Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; _daliComm.IsWaitingInfo() && i < 100; i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            // Still waiting after the loop counts as a timeout and ret stays false. On success
            // with isLast false, ret also stays false.
            if (_daliComm.IsWaitingInfo())
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                ret = false;
            }
            else if (isLast)
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_setAddressOK, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                ret = true;
            }
            //Forcing data update
            _daliComm.InitializeFlags();

            l_configuredScan.Text = Resources.discover_l_statusScan;

            Application.DoEvents();
            // The type is re-read only when an address was assigned rather than removed, getType
            // is true and the link is still up.
            if (newAddr != 255 && getType && _daliComm.IsConnected())
            {
                PerformGetType(ecgIndex);
            }

            l_configuredECG.Text = Resources.discover_l_statusECG;
            // Flags are reset a second time so the type query does not leave a pending state
            // behind.
            _daliComm.InitializeFlags();
            Application.DoEvents();

            return ret;
        }

        /// <summary>
        /// Same flow as PerformSetECGAddress, but for an input-device instance: range check from -1
        /// to MAX_ECG_UNITS - 1, -1 sent as 255, then a poll of up to 100 × 100 ms. Unlike the ECG
        /// version, it returns true whenever the reply arrives in time, shows no success box and
        /// does not re-read a type.
        /// </summary>
        private bool PerformSetInstanceAddress(int instanceIndex, int newAddr)
        {
            if (newAddr < -1 || newAddr > MAX_ECG_UNITS - 1)
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_invalidAddress, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (newAddr == -1)
            {
                newAddr = 255;
            }

            if (_daliComm.IsWaitingInfo())
            {
                // The protocol is already processing a command
                return false;
            }

            if (!_daliComm.IsConnected())
            {
                return false;
            }

            if (!_daliComm.SetInstanceAddress(newAddr, _scannedInstances[_selectedPort][instanceIndex]))
            {
                MetroFramework.MetroMessageBox.Show(this,
                    string.Format(QuameTix.Properties.Resources.message_errorGetECGCfg, instanceIndex)
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Keeps a DaliScannedInstance built from the current list entry as the instance being
            // changed, alongside _newSA.
            _oldChgInstance = new DaliScannedInstance(_scannedInstances[_selectedPort][instanceIndex]);
            if (newAddr == 255)
            {
                _newSA = -1;
            }
            else
            {
                _newSA = newAddr;
            }
            l_configuredScan.Text = Resources.discover_l_statusScan + " - " +
                                    string.Format(Resources.discover_setAddress, newAddr, instanceIndex);

            Application.DoEvents();

            bool setResult = false;
            Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; _daliComm.IsWaitingInfo() && i < 100; ++i)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            // On timeout the flags are reset here before the message. On success they are left as
            // they are.
            if (_daliComm.IsWaitingInfo())
            {
                _daliComm.InitializeFlags();
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                setResult = false;
            }
            else
            {
                setResult = true;
            }

            l_configuredScan.Text = Resources.discover_l_statusScan;
            Application.DoEvents();

            // Both status labels return to their idle text whatever the result.
            l_configuredInst.Text = Resources.discover_l_statusInstances;
            Application.DoEvents();
            return setResult;
        }

        /// <summary>
        /// Asks _daliComm for the instances at short address sa, raising _isGetInst first. When the
        /// request call returns false, its error text is written to the session log and false is
        /// returned.
        /// </summary>
        private bool PerformGetInstancesOnSA(int sa)
        {
            _isGetInst = true;
            string errorDesc;
            if (!(_daliComm.GetInstancesOnSA(sa, out errorDesc)))
            {
                SessionLog.WriteError(errorDesc);
                return false;
            }

            return true;
        }

        #region DGV_DataGridView Control
        /// <summary>
        /// Handles edits to two scan-grid columns. In the SA column it rejects edits while a bus
        /// command is pending, validates the typed address and sends it. In the reset column it
        /// copies the checkbox onto the other instances that share the row's address, then syncs
        /// the select-all box.
        /// </summary>
        private void dgv_scanList_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            //This method manage two events, cell validation for SAInstance and cb_selectionAllReset checked CellValueChange for the other cbs.
            if (e.ColumnIndex == COL_SCAN_SA) // SA column
            {
                // While a command is in flight the edit is cancelled, so the cell stays in edit
                // mode, and the message is shown through Invoke.
                if (dgv_scanList.IsCurrentCellInEditMode && (_daliComm.IsWaitingInfo()))
                {
                    e.Cancel = true;
                    try
                    {
                        Invoke(new Action(() =>
                        {
                            MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_errorSAforBusscan, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }));
                    }
                    catch (Exception ex)
                    {
                        // If showing the message fails, the error is only logged; e.Cancel is
                        // already set.
                        SessionLog.WriteError(ex);
                    }

                    return;
                }
                else if (dgv_scanList.IsCurrentCellInEditMode && !(_daliComm.IsWaitingInfo()))
                {
                    if (RowIsECG(dgv_scanList.Rows[e.RowIndex])) //ECG
                    {
                        //Check value format
                        int newSAValue;
                        string error;
                        // Validation turns the typed text into newSAValue or produces error text.
                        // On an invalid value the edit is cancelled, so the user stays in the
                        // cell.
                        if (!(JalvirixDali.CheckIfValidECGAddress(_scannedECGs[_selectedPort], e.FormattedValue.ToString(), e.RowIndex,
                            out newSAValue, out error)))
                        {
                            MetroFramework.MetroMessageBox.Show(this, error, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }
                        // The new value is compared as a string with the stored cell value, so
                        // retyping the same address sends nothing.
                        string oldValue = dgv_scanList[e.ColumnIndex, e.RowIndex].Value.ToString();
                        if (oldValue != newSAValue.ToString())
                        {
                            // ECG rows are addressed by their grid row index into _scannedECGs.
                            // The address is set synchronously, and a failed or non-confirmed set
                            // cancels the edit.
                            e.Cancel = !(PerformSetECGAddress(e.RowIndex, newSAValue, true));
                        }
                    }
                    else //INSTANCE
                    {
                        var oldSAValue = dgv_scanList[e.ColumnIndex, e.RowIndex].Value.ToString();

                        //Check value format
                        int newSAValue;
                        string error;
                        // Instance validation also receives the port's configured input device
                        // list and the old cell text.
                        if (!(JalvirixDali.CheckIfValidInstanceAddress(_scannedInstances[_selectedPort], _portList[_selectedPort].InputDeviceList,
                            oldSAValue, e.FormattedValue.ToString(), e.RowIndex, out newSAValue, out error)))
                        {
                            MetroFramework.MetroMessageBox.Show(this, error, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }
                        var instRandom = dgv_scanList[COL_SCAN_RA, e.RowIndex].Value.ToString();
                        // Giving an address to an unaddressed ("na") instance whose random-address
                        // cell reads FFFFFF is refused, with a message asking for a scan.
                        if (oldSAValue == "na" && e.FormattedValue.ToString() != "na" && instRandom == "FFFFFF")
                        {
                            MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.message_scanNeeded, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }
                        // The change is queued with BeginInvoke so it runs after validation has
                        // finished; newSAValue is captured, and the row is resolved to an instance
                        // index only when the delegate runs.
                        if (oldSAValue != e.FormattedValue.ToString())
                        {
                            BeginInvoke((MethodInvoker)delegate
                            {
                                PerformSetInstanceAddress(GetInstanceIndexFromScannedRow(dgv_scanList.Rows[e.RowIndex]),
                                    newSAValue);
                            }); //Needed because it wants to change datasources of any controls
                        }
                    }
                }
            }
            else if (e.ColumnIndex == COL_SCAN_RESET && dgv_scanList.IsCurrentCellInEditMode)
            {
                // For an addressed instance row, the new checkbox value is copied to every other
                // instance row with the same SA text, matching b_resetID_Click, which resets by
                // short address. Rows reading "na" return early, before the select-all box is
                // touched.
                if (!RowIsECG(dgv_scanList.Rows[e.RowIndex]))
                {
                    var rowSA = dgv_scanList[COL_SCAN_SA, e.RowIndex].Value.ToString();
                    if (rowSA != "na")
                    {
                        for (int i = 0; i < dgv_scanList.Rows.Count; i++)
                        {
                            if (!(RowIsECG(dgv_scanList.Rows[i])) && (i != e.RowIndex))
                            {
                                if (dgv_scanList[COL_SCAN_SA, i].Value.ToString() == rowSA)
                                {
                                    dgv_scanList[COL_SCAN_RESET, (i)].Value = (bool)e.FormattedValue;
                                }
                            }

                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // automaticChecking stops cb_selectionAllReset_CheckedChanged from rewriting every
                // row while the box is set from code.
                automaticChecking = true;
                // The edited row is skipped in the check because its new value is not committed to
                // the cell yet.
                cb_selectionAllReset.Checked = CheckAllSelectedRows(e.RowIndex);
                automaticChecking = false;
            }
        }

        /// <summary>
        /// After validation, the reset checkbox is forced off on an instance row whose SA cell
        /// reads "na", whether the reset cell or the SA cell was the one edited.
        /// </summary>
        private void dgv_scanList_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == COL_SCAN_RESET) // RESET checkbox
            {
                if ((dgv_scanList.IsCurrentCellInEditMode) && !(RowIsECG(dgv_scanList.Rows[e.RowIndex])) &&
                    (dgv_scanList[COL_SCAN_SA, e.RowIndex].Value.ToString() == "na"))
                {
                    dgv_scanList[COL_SCAN_RESET, e.RowIndex].Value = false;
                }
            }
            else if (e.ColumnIndex == COL_SCAN_SA)
            {
                if ((dgv_scanList.IsCurrentCellInEditMode) && !(RowIsECG(dgv_scanList.Rows[e.RowIndex])))
                {
                    // Needed to clean selection for ghost instances
                    var instRandom = dgv_scanList[COL_SCAN_RA, e.RowIndex].Value.ToString();
                    if (dgv_scanList[COL_SCAN_SA, e.RowIndex].Value.ToString() == "na")
                    {
                        dgv_scanList[COL_SCAN_RESET, e.RowIndex].Value = false;
                    }
                }
            }
        }

        /// <summary>
        /// This method checks if cb_selectionReset is checked or not checking all selectes rows reset
        /// </summary>
        /// <param name="actualRow">Row actually modified</param>
        /// <returns>True if all rows are checked</returns>
        private bool CheckAllSelectedRows(int actualRow)
        {
            // Walks all instance rows except actualRow and returns false at the first one whose
            // reset value is unchecked; ECG rows are ignored. For example, with instance rows 0, 1
            // and 2, row 1 being edited and rows 0 and 2 checked, the result is true. With no
            // other instance rows it is also true.
            for (var i = 0; i < dgv_scanList.Rows.Count; ++i)
            {
                if (!RowIsECG(dgv_scanList.Rows[i]))
                {
                    if (i != actualRow) // Ignoring modified row
                    {
                        if (!((bool)dgv_scanList[COL_SCAN_RESET, i].Value) && (dgv_scanList[COL_SCAN_RESET, i].Value.ToString() != "na"))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Enables the ECG link button only while exactly one row is selected. Non-selection state
        /// changes and rows at or beyond the port's EcgList count are ignored.
        /// </summary>
        private void dgv_ecgList_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }

            var i = e.Row.Index;

            if (_portList[_selectedPort].EcgList.Count <= i)
            {
                return;
            }

            if (dgv_ecgList.SelectedRows.Count == 1)
            {
                SetControlProperties(b_linkECG, true, true);
            }
            else
            {
                SetControlProperties(b_linkECG, false, true);
            }
        }

        /// <summary>
        /// The same rule for the input-device grid, where the row bound comes from
        /// GetInstancesCount over the port's input device list.
        /// </summary>
        private void dgv_inputDevList_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }

            var i = e.Row.Index;

            if (GetInstancesCount(_portList[_selectedPort].InputDeviceList) <= i)
            {
                return;
            }

            if (dgv_inputDevList.SelectedRows.Count == 1)
            {
                SetControlProperties(b_linkInstance, true, true);
            }
            else
            {
                SetControlProperties(b_linkInstance, false, true);
            }
        }

        /// <summary>
        /// Deselects scanned rows that are already linked, then recomputes the action buttons. An
        /// ECG counts as linked when it has an address that also appears in the port's EcgList; an
        /// instance counts as linked when ScannedInstanceLinked says so.
        /// </summary>
        private void dgv_scanList_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }

            var scanIndex = e.Row.Index;

            if (RowIsECG(e.Row)) //ECG
            {
                if (_scannedECGs[_selectedPort].Count <= scanIndex)
                {
                    return;
                }

                if (_scannedECGs[_selectedPort][scanIndex].ShortAddress != -1 &&
                _portList[_selectedPort].EcgList.FindIndex(x => x.ShortAddress == _scannedECGs[_selectedPort][scanIndex].ShortAddress) != -1)
                {
                    e.Row.Selected = false;
                }
            }
            else //INPUT DEVICE
            {
                // GetInstanceIndexFromScannedRow can return -1, in which case the linked check is
                // skipped.
                int indexInst = GetInstanceIndexFromScannedRow(e.Row);

                if (indexInst != -1 && ScannedInstanceLinked(_scannedInstances[_selectedPort][indexInst]))
                {
                    e.Row.Selected = false;
                }
            }

            // While a command is pending, every action button is disabled. The wink panel always
            // gets _enableRtFeatures as its second argument.
            if (_daliComm.IsWaitingInfo())
            {
                SetControlProperties(b_linkECG, false, true);
                SetControlProperties(b_linkInstance, false, true);
                SetControlProperties(b_linkMultiECG, false, true);
                SetControlProperties(b_linkMultiInstance, false, true);
                SetControlProperties(b_deleteAddrAll, false, true);
                SetControlProperties(b_addrAll, false, true);
                SetControlProperties(p_winkIdentify, false, _enableRtFeatures);
            }
            else
            {
                if (dgv_scanList.SelectedRows.Count == 0)
                {
                    SetControlProperties(b_linkECG, false, true);
                    SetControlProperties(b_linkInstance, false, true);
                    SetControlProperties(b_linkMultiECG, false, true);
                    SetControlProperties(b_linkMultiInstance, false, true);
                    SetControlProperties(b_deleteAddrAll, false, true);
                    SetControlProperties(b_addrAll, false, true);
                    SetControlProperties(p_winkIdentify, false, _enableRtFeatures);
                }
                else
                {
                    // The multi-link, clear-all and address-all buttons and the wink panel are
                    // enabled for any non-empty selection.
                    SetControlProperties(b_linkMultiECG, true, true);
                    SetControlProperties(b_linkMultiInstance, true, true);

                    SetControlProperties(b_deleteAddrAll, true, true);

                    SetControlProperties(b_addrAll, true, true);
                    SetControlProperties(p_winkIdentify, true, _enableRtFeatures);

                    // With a single selected row, only the link button that matches the row's type
                    // is enabled.
                    if (dgv_scanList.SelectedRows.Count == 1)
                    {
                        var isECG = RowIsECG(dgv_scanList.SelectedRows[0]);
                        SetControlProperties(b_linkECG, isECG, true);
                        SetControlProperties(b_linkInstance, !isECG, true);
                    }
                    else
                    {
                        SetControlProperties(b_linkECG, false, true);
                        SetControlProperties(b_linkInstance, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// A row is an ECG when its type matches the ECG type text resource; every other row is
        /// handled as an instance.
        /// </summary>
        private bool RowIsECG(DataGridViewRow row)
        {
            return JalvirixDali.DiscoverRowIsExpectedType(row, Resources.discover_scannedType_ECG);
        }
        #endregion DGV_DataGridView Control

        #region DGV_Scroll_event
        /// <summary>
        /// While _isSetAddress is true, scrolling appends a warning to the scan status. Otherwise a
        /// previously shown warning is removed, and any other status text is left alone.
        /// </summary>
        private void dgv_scanList_Scroll(object sender, ScrollEventArgs e)
        {
            if (_isSetAddress)
            {
                l_configuredScan.Text = Resources.discover_l_statusScan + " - " + Resources.discover_scrollWarning;
            }
            else if (l_configuredScan.Text == Resources.discover_l_statusScan + " - " + Resources.discover_scrollWarning)
            {
                l_configuredScan.Text = Resources.discover_l_statusScan;
            }
        }

        /// <summary>
        /// The same behaviour for the ECG grid, keyed on _isSetGetConfig.
        /// </summary>
        private void dgv_ecgList_Scroll(object sender, ScrollEventArgs e)
        {
            if (_isSetGetConfig)
            {
                l_configuredECG.Text = Resources.discover_l_statusECG + " - " + Resources.discover_scrollWarning;
            }
            else if (l_configuredECG.Text == Resources.discover_l_statusECG + " - " + Resources.discover_scrollWarning)
            {
                l_configuredECG.Text = Resources.discover_l_statusECG;
            }
        }
        #endregion DGV_Scroll_event

        #region Buttons
        /// <summary>
        /// Saving is refused while a wink is running. Otherwise IsSetted is cleared everywhere and
        /// the form closes with OK.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (_daliComm.WinkActive)
            {
                MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }
            RemoveIsSettedProperty();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clears IsSetted on every instance of every input device and on every ECG, across all
        /// ports.
        /// </summary>
        private void RemoveIsSettedProperty()
        {
            //Modifying scanned instance configuration
            for (int i = 0; i < _portList.Count; i++)
            {
                for (int k = 0; k < _portList[i].InputDeviceList.Count; k++)
                {
                    for (int s = 0; s < _portList[i].InputDeviceList[k].Instances.Count; s++)
                    {
                        _portList[i].InputDeviceList[k].Instances[s].IsSetted = false;
                    }
                }

                for (int t = 0; t < _portList[i].EcgList.Count; t++)
                {
                    _portList[i].EcgList[t].IsSetted = false;
                }
            }
        }

        /// <summary>
        /// Cancel is also refused during a wink, and it leaves the IsSetted flags as they are.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            if (_daliComm.WinkActive)
            {
                MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Before closing, any scan is stopped and any running wink is stopped. If the stop request
        /// fails, or a command is still pending after the wait, the close is cancelled. Otherwise
        /// the handlers are removed and communication is disabled.
        /// </summary>
        private void frmDiscoverDALI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_daliComm.IsScanning())
            {
                PerformStopScan();
            }
            if (_daliComm.WinkActive)
            {
                if (!(_daliComm.StopWink()))
                {
                    MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_errorWINK, "", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                // Waits up to 30 × 500 ms (15 seconds) for WinkActive to drop.
                for (int i = 0; _daliComm.WinkActive && i < 30; i++)
                {
                    Thread.Sleep(500);
                    Application.DoEvents();
                }

                if (_daliComm.IsWaitingInfo())
                {
                    MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    return;
                }
            }

            DeleteHandlers();
            EnableDisableComms(false);
        }

        /// <summary>
        /// Feeds generated entries through the same handlers a real scan uses. First come ECGs with
        /// short and random addresses 1 to 63, all of type EMERGENCY; then, for 16 short addresses,
        /// instance and address replies are parsed from text that carries the address in two-digit
        /// hex.
        /// </summary>
        private void b_addDEBUGDevices_Click(object sender, EventArgs e)
        {
            //ECG Section
            for (int i = 1; i < 64; i++)
            {
                DaliScannedECG ecg = new DaliScannedECG();
                ecg.ShortAddress = i;
                ecg.RandomAddress = i;
                ecg.Type = DaliTypeEcg.EMERGENCY;
                ScannedECG(ecg, new EventArgs());
            }

            //Instances Section
            for (int i = 0; i < 16; i++)
            {
                System.Random rnd = new System.Random();

                // For example, i = 10 gives "0A". ra is four hex digits taken from a random value
                // between 1 and 65534.
                string sa = i.ToString("X2");
                int raAux = rnd.Next(1, 65535);
                string ra = raAux.ToString("X4");

                DaliScannedInstance instanceParsed;
                // Addresses 1, 3 and 4 each get two instances, 5 and 6 get one each, and the rest
                // get none.
                switch (i)
                {
                    case 0x01:
                    case 0x03:
                    case 0x04:
                        _daliComm.ParseScannedInstance("1DL:CMD:A:IBUSSCAN:SA[" + sa + "];IN[10];IT[03];RES[00]", out instanceParsed);
                        ScannedInstance(instanceParsed, new MyEventArgs(new object[] { true }));
                        Thread.Sleep(50);
                        _daliComm.ParseScannedInstance("1DL:CMD:A:IBUSSCAN:SA[" + sa + "];IN[11];IT[04];RES[00]", out instanceParsed);
                        ScannedInstance(instanceParsed, new MyEventArgs(new object[] { true }));
                        break;

                    case 0x05:
                        _daliComm.ParseScannedInstance("1DL:CMD:A:IBUSSCAN:SA[" + sa + "];IN[12];IT[01];RES[00]", out instanceParsed);
                        ScannedInstance(instanceParsed, new MyEventArgs(new object[] { true }));
                        break;

                    case 0x06:
                        _daliComm.ParseScannedInstance("1DL:CMD:A:IBUSSCAN:SA[" + sa + "];IN[13];IT[02];RES[00]", out instanceParsed);
                        ScannedInstance(instanceParsed, new MyEventArgs(new object[] { true }));
                        break;
                }

                // For i = 0 the address reply uses SA[FF] instead of "00".
                if (i == 0) //Test broadcast
                {
                    int fromIBUS;
                    int randAddr;
                    _daliComm.ParseScannedInputDeviceSA("1DL:CMD:A:IBUSSCAN:SA[FF];RA[" + ra + "]", out fromIBUS, out randAddr);
                    ScannedInputSA(new DaliInputScanSA() { ShortAddress = fromIBUS, RandomAddress = randAddr }, new EventArgs());
                    Thread.Sleep(50);
                }
                else
                {
                    int fromIBUS, randAddr;
                    _daliComm.ParseScannedInputDeviceSA("1DL:CMD:A:IBUSSCAN:SA[" + sa + "];RA[" + ra + "]", out fromIBUS, out randAddr);
                    ScannedInputSA(new DaliInputScanSA() { ShortAddress = fromIBUS, RandomAddress = randAddr }, new EventArgs());
                    Thread.Sleep(50);
                }
            }
        }

        #endregion Buttons

        #region RadioButton

        /// <summary>
        /// Shared handler for the three mode radio buttons: it stores the mode, retitles the hide
        /// checkbox and its tooltip, and applies the mode.
        /// </summary>
        private void UpdateConfigurationMode(object sender, EventArgs e)
        {
            if (rb_scanECG.Checked)
            {
                _visualizationMode = VisualitzationMode.ECG;
                tt_discoverDALI.SetToolTip(cb_hideLinkECGs, Resources.tooltip_cb_hideLinkECGs);
                cb_hideLinkECGs.Text = Resources.cb_hideECGs;
            }
            else if (rb_scanInstances.Checked)
            {
                _visualizationMode = VisualitzationMode.INSTANCES;
                tt_discoverDALI.SetToolTip(cb_hideLinkECGs, Resources.tooltip_cb_hideLinkInstances);
                cb_hideLinkECGs.Text = Resources.cb_hideInstances;
            }
            else if (rb_scanBoth.Checked)
            {
                _visualizationMode = VisualitzationMode.BOTH;
                tt_discoverDALI.SetToolTip(cb_hideLinkECGs, QuameTix.Properties.Resources.tooltip_dl_cb_hideLinkECGs);
                cb_hideLinkECGs.Text = Resources.cb_hideBoth;
            }
            ApplyVisualizationMode(_visualizationMode);
        }

        private void ApplyVisualizationMode(VisualitzationMode mode)
        {
            // ECG mode collapses the instance panel and instance mode collapses the ECG panel;
            // BOTH shows both panels.
            sc_split.Panel1Collapsed = mode == VisualitzationMode.INSTANCES;
            sc_split.Panel2Collapsed = mode == VisualitzationMode.ECG;

            //Filtering by Mode

            foreach (DataGridViewRow row in dgv_scanList.Rows)
            {
                // && binds tighter than ||, so a row is hidden when it is an ECG row in INSTANCES
                // mode or an instance row in ECG mode.
                if (RowIsECG(row) && mode == VisualitzationMode.INSTANCES || (!RowIsECG(row) && mode == VisualitzationMode.ECG))
                {
                    row.Visible = false;
                }
                else
                {
                    row.Visible = true;
                }
            }
        }
        private void rb_wink_CheckedChanged(object sender, EventArgs e)
        {
            ChangeWinkVisualization(rb_wink.Checked);
        }

        /// <summary>
        /// Switches the wink column between two texts: the wink text when legacyWink is true, the
        /// identify text otherwise. ECG grid rows whose address reads "na" keep their cell value,
        /// and in the scan grid only ECG rows change.
        /// </summary>
        private void ChangeWinkVisualization(bool legacyWink)
        {
            dgv_ecgList.Columns[COL_ECG_WINK].HeaderText = legacyWink ? ECG.Resources.cell_wink : Inputs.Resources.cell_identify;

            foreach (DataGridViewRow row in dgv_ecgList.Rows)
            {
                if (row.Cells[COL_ECG_ADDRESS].Value.ToString() != "na")
                {
                    row.Cells[COL_ECG_WINK].Value = (legacyWink) ? ECG.Resources.cell_wink : Inputs.Resources.cell_identify;
                }
            }

            foreach (DataGridViewRow row in dgv_scanList.Rows)
            {
                if (RowIsECG(row))
                {
                    row.Cells[COL_SCAN_WINK].Value = (legacyWink) ? ECG.Resources.cell_wink : Inputs.Resources.cell_identify;
                }
            }
        }


        #endregion RadioButton

        /// <summary>
        /// Resets the checked instances by short address after a Yes confirmation. It is blocked
        /// while a wink is running, and nothing happens when no addressed instance is checked.
        /// </summary>
        private void b_resetID_Click(object sender, EventArgs e) 
        {
            if (!_daliComm.WinkActive)
            {
                var lastInstSA = "";
                List<int> instToResetList = new List<int>();
                for (int i = 0; i < dgv_scanList.Rows.Count; i++)
                {
                    if (!(RowIsECG(dgv_scanList.Rows[i])) && (bool)dgv_scanList[COL_SCAN_RESET, i].Value) // If is an instance and was selected
                    {
                        // Each SA is compared only with the last one added, so adjacent rows that
                        // share an address add it once. Rows reading "na" are skipped, and the SA
                        // text is parsed as a decimal int.
                        if (lastInstSA != dgv_scanList[COL_SCAN_SA, i].Value.ToString() && lastInstSA != "na" &&
                            dgv_scanList[COL_SCAN_SA, i].Value.ToString() != "na")
                        {
                            lastInstSA = dgv_scanList[COL_SCAN_SA, i].Value.ToString();
                            instToResetList.Add(int.Parse(lastInstSA));
                        }
                    }
                }

                if (instToResetList.Count > 0)
                {
                    if (MetroMessageBox.Show(this, Comissioning.Resources.warning_resetID, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        // Controls stay disabled for the whole batch and are re-enabled
                        // afterwards.
                        EnableAllForScanning(false, true, true);

                        foreach (var inst in instToResetList)
                        {
                            // isLast is true for the address whose IndexOf position is the final
                            // one in the list.
                            PerformResetInputDevice(inst, instToResetList.IndexOf(inst) == instToResetList.Count - 1);
                        }

                        EnableAllForScanning(true, true, true);
                    }


                }
            }
            else
            {
                MetroMessageBox.Show(this, Comissioning.Resources.stopWinkDevice, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// A user toggle of select-all copies its state to the reset cell of every addressed
        /// instance row. It is skipped while automaticChecking is set by CellValidating.
        /// </summary>
        private void cb_selectionAllReset_CheckedChanged(object sender, EventArgs e)
        {
            if (!automaticChecking)
            {
                for (int i = 0; i < dgv_scanList.Rows.Count; i++)
                {
                    if (!RowIsECG(dgv_scanList.Rows[i]))
                    {
                        if (dgv_scanList[COL_SCAN_SA, i].Value.ToString() != "na")
                        {
                            dgv_scanList[COL_SCAN_RESET, i].Value = cb_selectionAllReset.Checked;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Sends a reset for input device sa, then waits up to 50 × 100 ms (5 seconds). When the
        /// reply arrives in time, SetRandomAddressAfterReset(sa) runs; a timeout only shows a
        /// message. The wait also runs after a failed send, which has already shown its error.
        /// </summary>
        private void PerformResetInputDevice(int sa, bool isLast = true)
        {
            if (!(_daliComm.SetResetInputDevice(sa, isLast)))
            {
                MetroFramework.MetroMessageBox.Show(this, string.Format(Comissioning.Resources.error_performResetID, sa), "", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
            }

            Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; _daliComm.IsWaitingInfo() && i < 50; ++i)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }

            if (_daliComm.IsWaitingInfo())
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_timeout, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            else
            {
                SetRandomAddressAfterReset(sa);
            }

            //Forcing data update
            _daliComm.InitializeFlags();
            Application.DoEvents();
        }

    }
}
