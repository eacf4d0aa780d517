/*
 * Handles the DALI discovery form's bus callbacks: scan results for input-device short addresses
 * and instances, short-address change results, ECG and instance status replies, and ECG type
 * replies. Per-port state lives in _scannedInputSA, _scannedInstances and _scannedECGs, indexed by
 * _selectedPort. Each instance carries a RowIndex that must match its row in dgv_scanList, so
 * every insert or delete shifts the RowIndex of later entries. Address scans (ScannedInputSA) add
 * placeholder instances with InstanceNumber -1, which instance scans (ScannedInstance) later fill
 * in or extend, and random addresses are copied between the two lists by short address.
 * Short-address changes end in SetSAECGFinish or SetSAInstFinish, which marshal to the UI thread
 * through Invoke, or in SetSAFailed.
 */
namespace QuameTix.Protocols.DALI.External
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows.Forms;
    using Comissioning;
    using QuameTix.Protocols.DALI.External.Inputs;
    using QuameTix.Protocols.DALI.Inputs;
    using MetroFramework.Forms;

    /// <summary>
    /// frmDiscoverDali class
    /// </summary>
    /// <seealso cref="MetroFramework.Forms.MetroForm" />
    public partial class frmDiscoverDali : MetroForm
    {
        /// <summary>
        /// Handles one instance reported by a scan; sender is copied into a new DaliScannedInstance
        /// and e.Args[0] selects the path. When true, the instance is appended as a new row at the
        /// end of dgv_scanList. When false, it is merged with instances already listed under the
        /// same short address, either filling a placeholder or being inserted after them.
        /// </summary>
        private void ScannedInstance(object sender, MyEventArgs e)
        {
            DaliScannedInstance newInstance = new DaliScannedInstance((DaliScannedInstance)sender);
            if ((bool)e.Args[0])
            {
                // Appended rows take the current row count as their index, e.g. 12 rows already
                // shown gives RowIndex 12.
                newInstance.RowIndex = this.dgv_scanList.RowCount;
                // The random address is not in the instance report; it is borrowed from an earlier
                // address-scan result with the same short address, and stays at its default if no
                // such result has arrived yet.
                int randomAddress = this._scannedInputSA[this._selectedPort].FindIndex(x => x.ShortAddress == newInstance.ShortAddress);
                if (randomAddress != -1)
                {
                    newInstance.RandomAddress = this._scannedInputSA[this._selectedPort][randomAddress].RandomAddress;
                }
                this._scannedInstances[this._selectedPort].Add(newInstance);
                DataGridViewRow row;
                // The true flag marks a short address that already belongs to a device in the
                // selected port's InputDeviceList; -1 (no short address) always gets false.
                if (!this._portList[this._selectedPort].InputDeviceList.Any(x => x.ShortAddress == newInstance.ShortAddress) || newInstance.ShortAddress == -1)
                {
                    row = newInstance.GetScanDiscoverRow(false, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                }
                else
                {
                    row = newInstance.GetScanDiscoverRow(true, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                }
                this.AddRowInDataGridView(this.dgv_scanList, row);
            }
            else
            {
                // Every instance already listed for this short address, placeholders included.
                List<DaliScannedInstance> instancesWithSA = this._scannedInstances[this._selectedPort].Where(x => x.ShortAddress == newInstance.ShortAddress).ToList();
                // With nothing to merge into, an error is shown and the method returns before the
                // count label is refreshed.
                if (instancesWithSA.Count == 0)
                {
                    MessageBox.Show(QuameTix.Protocols.DALI.External.Comissioning.Resources.message_error);
                    return;
                }
                else if (instancesWithSA.Count == 1 && instancesWithSA[0].InstanceNumber == -1)
                {
                    DaliScannedInstance dummyInstance = instancesWithSA[0];
                    dummyInstance.InstanceNumber = newInstance.InstanceNumber;
                    dummyInstance.Resolution = newInstance.Resolution;
                    dummyInstance.Type = newInstance.Type;
                    // The old grid row is removed and a rebuilt row is inserted at the same
                    // RowIndex, so the placeholder's position and RowIndex stay unchanged.
                    _ = this.BeginInvoke(() =>
                    {
                        this.dgv_scanList.Rows.RemoveAt(dummyInstance.RowIndex);
                    });
                    this.InsertRowInDataGridView(this.dgv_scanList, this.GetScannedInstanceRow(dummyInstance), dummyInstance.RowIndex);
                }
                else
                {
                    // Ordering by InstanceNumber makes Last() the instance with the highest
                    // number; the new row goes directly under its row, e.g. a last row of 4 gives
                    // the new instance RowIndex 5.
                    instancesWithSA = instancesWithSA.OrderBy(x => x.InstanceNumber).ToList();
                    int newRowIndex = instancesWithSA.Last().RowIndex + 1;
                    newInstance.RowIndex = newRowIndex;
                    newInstance.RandomAddress = instancesWithSA.Last().RandomAddress;
                    // Shifting runs before the new instance enters the list, so only entries
                    // already at or below the insertion row move down by one and the new instance
                    // keeps its index.
                    foreach (DaliScannedInstance item in this._scannedInstances[this._selectedPort].Where(x => x.RowIndex >= newRowIndex))
                    {
                        item.RowIndex++;
                    }
                    // Inserted in the list right after the same anchor instance, keeping list
                    // order in step with grid order.
                    this._scannedInstances[this._selectedPort].Insert(this._scannedInstances[this._selectedPort].LastIndexOf(instancesWithSA.Last()) + 1, newInstance);
                    DataGridViewRow newInstanceRow = this.GetScannedInstanceRow(newInstance);
                    this.InsertRowInDataGridView(this.dgv_scanList, newInstanceRow, newInstance.RowIndex);
                }
            }

            // Refreshes the scanned-count label from both the ECG and the instance lists of the
            // port.
            this.SetTextInLabel(this.l_countScanned, this.GetScannedCountString(this._scannedECGs[this._selectedPort], this._scannedInstances[this._selectedPort]));
            // Pumps pending UI messages so the grid and label repaint while scan events keep
            // arriving.
            Application.DoEvents();
        }

        /// <summary>
        /// Builds the grid row with the same rule the other handlers use: the flag is true only
        /// when the short address is set and already used by a device in the port's
        /// InputDeviceList.
        /// </summary>
        private DataGridViewRow GetScannedInstanceRow(DaliScannedInstance scannedInstance)
        {
            if (!this._portList[this._selectedPort].InputDeviceList.Any(x => x.ShortAddress == scannedInstance.ShortAddress) || scannedInstance.ShortAddress == -1)
            {
                return scannedInstance.GetScanDiscoverRow(false, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
            }
            else
            {
                return scannedInstance.GetScanDiscoverRow(true, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
            }

        }

        /// <summary>
        /// Handles one address-scan result. Each result is stored in _scannedInputSA, which
        /// ScannedInstance later reads for random addresses. A known short address either updates
        /// instances already listed or adds a placeholder; a result without a short address always
        /// adds a placeholder row.
        /// </summary>
        private void ScannedInputSA(object sender, EventArgs e)
        {
            DaliInputScanSA newSA = (DaliInputScanSA)sender;
            this._scannedInputSA[this._selectedPort].Add(newSA);

            if (newSA.ShortAddress != -1)
            {
                // Only real instances (InstanceNumber not -1) count here; a short address that has
                // only placeholders falls to the else branch and gains another placeholder.
                if (this._scannedInstances[this._selectedPort].Any(x => x.ShortAddress == newSA.ShortAddress && x.InstanceNumber != -1))
                {
                    foreach (DaliScannedInstance inst in this._scannedInstances[this._selectedPort].Where(x => x.ShortAddress == newSA.ShortAddress))
                    {
                        inst.RandomAddress = newSA.RandomAddress;
                        // Column 1 of dgv_scanList shows the random address; each instance row is
                        // updated at its own RowIndex.
                        this.UpdateCellWithValue(this.dgv_scanList, inst.RowIndex, 1, JalvirixDali.GetStringFromRndAddress(newSA.RandomAddress));
                    }
                }
                else
                {
                    // Placeholder with InstanceNumber -1 and UNKNOWN type, appended at the grid's
                    // end; ScannedInstance fills it in when the matching instance report arrives.
                    this._scannedInstances[this._selectedPort].Add(new DaliScannedInstance()
                    {
                        RandomAddress = newSA.RandomAddress,
                        ShortAddress = newSA.ShortAddress,
                        InstanceNumber = -1,
                        Type = DaliInstanceType.UNKNOWN,
                        RowIndex = this.dgv_scanList.RowCount
                    });
                    DataGridViewRow row;
                    // Last() is the placeholder just added.
                    if (!this._portList[this._selectedPort].InputDeviceList.Any(x => x.ShortAddress == this._scannedInstances[this._selectedPort].Last().ShortAddress) || this._scannedInstances[this._selectedPort].Last().ShortAddress == -1)
                    {
                        row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(false, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                    }
                    else
                    {
                        row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(true, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                    }
                    this.AddRowInDataGridView(this.dgv_scanList, row);
                    this.SetTextInLabel(this.l_countScanned, this.GetScannedCountString(this._scannedECGs[this._selectedPort], this._scannedInstances[this._selectedPort]));
                }
            }
            else
            {
                // Devices without a short address get a placeholder with ShortAddress -1, so their
                // row is always built with the false flag.
                this._scannedInstances[this._selectedPort].Add(new DaliScannedInstance()
                {
                    RandomAddress = newSA.RandomAddress,
                    ShortAddress = -1,
                    InstanceNumber = -1,
                    Type = DaliInstanceType.UNKNOWN,
                    RowIndex = this.dgv_scanList.RowCount
                });
                DataGridViewRow row;
                if (!this._portList[this._selectedPort].InputDeviceList.Any(x => x.ShortAddress == this._scannedInstances[this._selectedPort].Last().ShortAddress) || this._scannedInstances[this._selectedPort].Last().ShortAddress == -1)
                {
                    row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(false, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                }
                else
                {
                    row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(true, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                }
                this.AddRowInDataGridView(this.dgv_scanList, row);
                this.SetTextInLabel(this.l_countScanned, this.GetScannedCountString(this._scannedECGs[this._selectedPort], this._scannedInstances[this._selectedPort]));
            }


            Application.DoEvents();
        }

        /// <summary>
        /// Runs when an ECG short-address change completes. Invoke runs the list and grid update
        /// synchronously on the UI thread, using the _oldChgECG and _newSA fields.
        /// </summary>
        private void SetSAECGFinish(object sender, EventArgs e)
        {
            _ = this.Invoke(() => this.UpdateScannedECGArray(this._oldChgECG, this._newSA));
        }

        /// <summary>
        /// Completion of an instance short-address change: the update runs on the UI thread through
        /// Invoke, and _isSetSAInst is cleared only after that update has returned.
        /// </summary>
        private void SetSAInstFinish(object sender, EventArgs e)
        {
            _ = this.Invoke(() => this.UpdateScannedInstanceArray(this._oldChgInstance, this._newSA));
            this._isSetSAInst = false;
        }

        /// <summary>
        /// The parameters share names with the fields and are the values used here. The ECG entry
        /// is located by random address; if none matches, nothing changes.
        /// </summary>
        private void UpdateScannedECGArray(DaliScannedECG _oldChgECG, int _newSA)
        {
            int index = this._scannedECGs[this._selectedPort].FindIndex(x => x.RandomAddress == _oldChgECG.RandomAddress);
            if (index != -1)
            {
                // SA asignada - UNASSIGNED
                if (_newSA == -1)
                {
                    // All equal SA:
                    for (int i = 0; i < this._scannedECGs[this._selectedPort].Count; i++)
                    {
                        // Unassigning clears every ECG that shared the old short address, not just
                        // the one located above, and resets their type to UNKNOWN.
                        if (this._scannedECGs[this._selectedPort][i].ShortAddress == _oldChgECG.ShortAddress)
                        {
                            // Each entry is replaced by an edited copy written back to its list
                            // slot rather than changed in place.
                            var item = new DaliScannedECG(this._scannedECGs[this._selectedPort][i]);
                            item.ShortAddress = _newSA;
                            item.Type = DaliTypeEcg.UNKNOWN;
                            this._scannedECGs[this._selectedPort][i] = item;

                            // The list index i is used as the dgv_scanList row; column 0 shows the
                            // short address and column 3 the type.
                            this.UpdateCellWithValue(this.dgv_scanList, i, 0, JalvirixDali.GetStringFromShortAddress(item.ShortAddress));
                            this.UpdateCellWithValue(this.dgv_scanList, i, 3, JalvirixDali.GetStringFromECGType(item.Type));
                        }
                    }

                }
                else
                {
                    // Only update SA:
                    var item = new DaliScannedECG(this._scannedECGs[this._selectedPort][index]);
                    // Assigning a new address changes only the located entry, e.g. an ECG moving
                    // from 3 to 7 leaves any other ECG still at 3 untouched.
                    item.ShortAddress = _newSA;
                    this._scannedECGs[this._selectedPort][index] = item;

                    this.UpdateCellWithValue(this.dgv_scanList, index, 0, JalvirixDali.GetStringFromShortAddress(item.ShortAddress));
                }
            }
        }

        /// <summary>
        /// The instance is located by the RowIndex of the _oldChgInstance field, while the unassign
        /// path matches on the parameter's random and short address. Unassigning collapses all rows
        /// of that device into one placeholder; assigning rewrites the short address of all of
        /// them.
        /// </summary>
        private void UpdateScannedInstanceArray(DaliScannedInstance _changedInstance, int _newSA)
        {
            int index = this._scannedInstances[this._selectedPort].FindIndex(x => x.RowIndex == this._oldChgInstance.RowIndex);
            if (index != -1)
            {
                if (_newSA == -1) //SA asignada - UNASSIGNED
                {

                    // All instances of the same device (same random and short address), sorted by
                    // descending RowIndex so that removing one never moves the rows of those still
                    // waiting to be removed.
                    List<DaliScannedInstance> toDeleteInstances = this._scannedInstances[this._selectedPort].Where(x => x.RandomAddress == _changedInstance.RandomAddress && x.ShortAddress == _changedInstance.ShortAddress).ToList().OrderByDescending(x => x.RowIndex).ToList();

                    int j = 0;
                    foreach (DaliScannedInstance toDeleteInstance in toDeleteInstances)
                    {
                        int removableIndex = toDeleteInstance.RowIndex;
                        // Every entry below the removed row moves up by one, keeping RowIndex
                        // aligned with the grid.
                        foreach (DaliScannedInstance item in this._scannedInstances[this._selectedPort].Where(x => x.RowIndex > toDeleteInstance.RowIndex))
                        {
                            item.RowIndex--;
                        }
                        _ = this._scannedInstances[this._selectedPort].Remove(toDeleteInstance);
                        this.RemoveThisRowIndex(this.dgv_scanList, removableIndex);
                        // j counts removed rows for the placeholder's RowIndex.
                        j++;
                    }

                    // Add only 1 to not duplicate nodes
                    this._scannedInstances[this._selectedPort].Add(new DaliScannedInstance()
                    {
                        RandomAddress = _changedInstance.RandomAddress,
                        ShortAddress = -1,
                        InstanceNumber = -1,
                        Type = DaliInstanceType.UNKNOWN,
                        RowIndex = this.dgv_scanList.RowCount - j
                    });


                    // The single placeholder added above gets RowIndex equal to the row count less
                    // the j removals, e.g. 10 rows read with 3 removed gives 7, the slot after the
                    // 7 remaining rows. Its short address is -1, so the row is built with the
                    // false flag.
                    DataGridViewRow row;
                    if (!this._portList[this._selectedPort].InputDeviceList.Any(x => x.ShortAddress == this._scannedInstances[this._selectedPort].Last().ShortAddress) || this._scannedInstances[this._selectedPort].Last().ShortAddress == -1)
                    {
                        row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(false, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                    }
                    else
                    {
                        row = this._scannedInstances[this._selectedPort].Last().GetScanDiscoverRow(true, this.cb_hideLinkECGs.Checked, (uint)this._visualizationMode != 0);
                    }
                    this.AddRowInDataGridView(this.dgv_scanList, row);
                    this.SetTextInLabel(this.l_countScanned, this.GetScannedCountString(this._scannedECGs[this._selectedPort], this._scannedInstances[this._selectedPort]));

                    // The new placeholder row is left as the only selected row.
                    this.DiselectAllRows(this.dgv_scanList);
                    this.SelectRowInDataGridView(row);
                }
                else
                {
                    // Only update SA:
                    foreach (DaliScannedInstance item in this._scannedInstances[this._selectedPort].Where(x => x.RandomAddress == this._oldChgInstance.RandomAddress && x.ShortAddress == this._oldChgInstance.ShortAddress))
                    {
                        // Every instance of the device, matched by the old instance's random and
                        // short address, takes the new address and has its column 0 cell
                        // rewritten.
                        item.ShortAddress = _newSA;
                        this.UpdateCellWithValue(this.dgv_scanList, item.RowIndex, 0, JalvirixDali.GetStringFromShortAddress(item.ShortAddress));
                    }

                    // If the changed row was a placeholder (no short address or no instance number
                    // yet), its instances are not listed, so PerformGetInstancesOnSA is called for
                    // the new address.
                    if (this._oldChgInstance.ShortAddress == -1 || this._oldChgInstance.InstanceNumber == -1)
                    {
                        this.PerformGetInstancesOnSA(_newSA);
                    }
                }
            }
        }

        /// <summary>
        /// Clears _isSetSAInst as SetSAInstFinish does, so the flag is also reset on failure, then
        /// shows the change-address error.
        /// </summary>
        private void SetSAFailed(object sender, EventArgs e)
        {
            this._isSetSAInst = false;
            _ = MetroFramework.MetroMessageBox.Show(this, QuameTix.Protocols.DALI.External.Comissioning.Resources.error_changeAddress, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The Start and NOK handlers for status, type and configuration requests only restore the
        /// default cursor.
        /// </summary>
        private void GetECGStatusStart(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void GetInstanceStatusStart(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void GetECGStatusNOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void GetInstanceStatusNOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// sender is the short address and e.Args[0] the status. Every dgv_ecgList row whose
        /// address cell text equals the address is updated, and a status outside the listed cases
        /// leaves the cell value unchanged but still sets the style.
        /// </summary>
        private void GetECGStatusFinish(object sender, MyEventArgs e)
        {
            int shortAdress = (int)sender;
            DaliStatusCode response = (DaliStatusCode)e.Args[0];
            for (int i = 0; i < this.dgv_ecgList.Rows.Count; i++)
            {
                // Compared as text, e.g. address 5 matches a cell holding "5".
                if (this.dgv_ecgList.Rows[i].Cells[COL_ECG_ADDRESS].Value.ToString() == shortAdress.ToString())
                {
                    DataGridViewProgressCell progressCell;
                    progressCell = (DataGridViewProgressCell)this.dgv_ecgList.Rows[i].Cells[COL_ECG_STATUS];
                    switch (response)
                    {
                        case DaliStatusCode.OK:
                            progressCell.Value = "OK";
                            progressCell.ErrorText = "OK";
                            break;
                        case DaliStatusCode.NOT_AVAILABLE:
                            progressCell.Value = "ERR";
                            progressCell.ErrorText = "Not available";
                            break;
                        case DaliStatusCode.ALL_FAIL:
                            progressCell.Value = "ERR";
                            progressCell.ErrorText = "Ballast / Lamp fail";
                            break;
                        case DaliStatusCode.BALLAST_FAIL:
                            progressCell.Value = "ERR";
                            progressCell.ErrorText = "Ballast Fail";
                            break;
                        case DaliStatusCode.LAMP_FAIL:
                            progressCell.Value = "ERR";
                            progressCell.ErrorText = "Lamp Fail";
                            break;
                    }

                    // A continuous bar with black selected text is applied to each matched cell.
                    progressCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    progressCell.Style.SelectionForeColor = Color.Black;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Here sender is the status, and e.Args holds the short address, then the instance number.
        /// A grid row matches when its device-index cell equals the device's position in the port's
        /// InputDeviceList and its instance-index cell equals the instance's position in that
        /// device's Instances.
        /// </summary>
        private void GetInstanceStatusFinish(object sender, MyEventArgs e)
        {
            MyEventArgs args = e;
            DaliInstanceStatusCode response = (DaliInstanceStatusCode)sender;
            int sa = (int)args.Args[0];
            int instanceNum = (int)args.Args[1];

            for (int i = 0; i < this.dgv_inputDevList.Rows.Count; i++)
            {
                // Both positions depend only on the event, not on i, so they are the same on each
                // pass; e.g. a device at position 2 whose instance number 3 sits first in
                // Instances matches the row holding "2" and "0".
                int row = this._portList[this._selectedPort].InputDeviceList.FindIndex(x => x.ShortAddress == sa);
                int instanceIndexRow = this._portList[this._selectedPort].InputDeviceList[row].Instances.FindIndex(x => x.InstanceNumber == instanceNum);
                if (this.dgv_inputDevList.Rows[i].Cells[COL_INST_IDIDX].Value.ToString() == row.ToString() && this.dgv_inputDevList.Rows[i].Cells[COL_INST_INSTIDX].Value.ToString() == instanceIndexRow.ToString())
                {
                    DataGridViewProgressCell progressCell = (DataGridViewProgressCell)this.dgv_inputDevList.Rows[i].Cells[COL_INST_STATUS];
                    switch (response)
                    {
                        case DaliInstanceStatusCode.ERROR_ACTIVE:
                            progressCell.Value = "Error / Active";
                            progressCell.ErrorText = "Error / Active";
                            break;
                        case DaliInstanceStatusCode.ERROR_INACTIVE:
                            progressCell.Value = "Error / Inactive";
                            progressCell.ErrorText = "Error / Inactive";
                            break;
                        case DaliInstanceStatusCode.NOERROR_ACTIVE:
                            progressCell.Value = "OK / Active";
                            progressCell.ErrorText = "OK / Active";
                            break;
                        case DaliInstanceStatusCode.NOERROR_INACTIVE:
                            progressCell.Value = "OK / Inactive";
                            progressCell.ErrorText = "OK / Inactive";
                            break;
                        case DaliInstanceStatusCode.UNKNOWN:
                            progressCell.Value = "Unknown";
                            progressCell.ErrorText = "Unknown";
                            break;
                    }

                    progressCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                    progressCell.Style.SelectionForeColor = Color.Black;
                }
            }

            Cursor.Current = Cursors.Default;
        }

        private void GetTypeStart(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void GetTypeNOK(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// sender is the short address and e.Args[0] the ECG type; only the first ECG with that
        /// address is updated, and an unknown address changes nothing.
        /// </summary>
        private void GetTypeFinish(object sender, MyEventArgs e)
        {
            int shortAdress = (int)sender;
            DaliTypeEcg typeEcg = (DaliTypeEcg)e.Args[0];
            int ecgIndex = this._scannedECGs[this._selectedPort].FindIndex(x => x.ShortAddress == shortAdress);
            if (ecgIndex != -1)
            {
                var item = new DaliScannedECG(this._scannedECGs[this._selectedPort][ecgIndex]);
                item.Type = typeEcg;
                this._scannedECGs[this._selectedPort][ecgIndex] = item;

                var typeString = JalvirixDali.GetStringFromECGType(typeEcg);
                // As in UpdateScannedECGArray, the list index doubles as the dgv_scanList row, and
                // column 3 holds the type.
                this.UpdateCellWithValue(this.dgv_scanList, ecgIndex, 3, typeString);
            }
        }

        /// <summary>
        /// Like the other Start handlers, only resets the cursor.
        /// </summary>
        private void GetCfgStart(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
