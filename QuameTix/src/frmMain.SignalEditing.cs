/*
 * Handles the signals grid of the main form: it saves and restores column widths and visibility,
 * moves the selected signal rows, validates edits and copies one edited value to every selected
 * cell, and shows the unsaved-changes markers. It also switches a compressed header layout and the
 * grid font size, runs device discovery on a background thread, and resets the form when a project
 * is created from a template. Column 0 of each grid row holds a one-based object number, and the
 * code subtracts one to get the project index. Edits go through mProject for validation, row
 * checks and post actions, and accepted changes end in UpdateNeedSaveStatus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using ClosedXML.Excel;
using DeviceId;
using FileDialogExtenders;
using QuameTix.Forms;
using QuameTix.Projects;
using QuameTix.Protocols;
using SelroTor;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Ookii.Dialogs.WinForms;
using RestSharp;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        /// <summary>
        /// Copies the grid's current column widths and visibility into three lists, one each for
        /// internal, external and extra columns. A column's position in the grid decides which list
        /// it belongs to. The lists are then handed to the project. A column that has no entry in
        /// its list yet gets a new entry appended, so a later SetColumnsWidth can find it by name.
        /// </summary>
        private void SaveColumnsConfiguration()
        {            
            foreach (DataGridViewColumn col in dgv_signals.Columns)
            {
                // The grid holds the internal columns first, then the external columns, then any
                // extra columns. For example, with 5 internal and 3 external columns, indexes 0–4
                // are internal, 5–7 are external and 8 onward are extra.
                if (col.Index < mProject.mInternal.GetInternalCols().Count)
                {
                    int indexFound = -1;
                    
                    // For the MBS protocol, a grid column whose name contains the mbm_address
                    // resource is matched to any stored entry whose name appears inside it. Every
                    // other column needs an exact name match.
                    if (mProject._internalProtocol.Equals(Internal_Protocol.MBS))
                    {
                        if (col.Name.Contains(QuameTix.Properties.Resources.mbm_address))
                            indexFound = internalColumns.FindIndex(x => col.Name.Contains(x.colName));
                        else
                            indexFound = internalColumns.FindIndex(x => x.colName == col.Name);
                    }
                    else
                        indexFound = internalColumns.FindIndex(x => x.colName == col.Name);

                    if (indexFound != -1)
                    {
                        // The entry is read, changed and written back at the same index. Writing
                        // it back keeps the update in the list even if XmlColumn is a value type.
                        XmlColumn xmlC = internalColumns[indexFound];
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;
                        internalColumns[indexFound] = xmlC;
                    }
                    else
                    {
                        XmlColumn xmlC = new XmlColumn();
                        xmlC.colName = col.Name;
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;

                        internalColumns.Add(xmlC);
                    }

                }
                //EXTERNAL COLUMNS
                else if (mProject.mInternal.GetInternalCols().Count <= col.Index && col.Index < mProject.mInternal.GetInternalCols().Count + mProject.mExternal.GetExternalCols().Count)
                {
                    // External columns are always matched by exact name, whatever the protocol.
                    int indexFound = externalColumns.FindIndex(x => x.colName == col.Name);
                    if (indexFound != -1)
                    {
                        XmlColumn xmlC = externalColumns[indexFound];
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;
                        externalColumns[indexFound] = xmlC;
                    }
                    else
                    {
                        XmlColumn xmlC = new XmlColumn();
                        xmlC.colName = col.Name;
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;

                        externalColumns.Add(xmlC);
                    }
                }
                else
                {
                    // Any column past the internal and external ranges goes to extraColumns.
                    int indexFound = extraColumns.FindIndex(x => x.colName == col.Name);
                    if (indexFound != -1)
                    {
                        XmlColumn xmlC = extraColumns[indexFound];
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;
                        extraColumns[indexFound] = xmlC;
                    }
                    else
                    {
                        XmlColumn xmlC = new XmlColumn();
                        xmlC.colName = col.Name;
                        xmlC.Width = col.Width;
                        xmlC.signalsEnabled = col.Visible;

                        extraColumns.Add(xmlC);
                    }
                }
            }

            // The three lists are handed to the project only after every grid column has been
            // processed.
            if (mProject != null)
            {
                mProject.InternalColumns = internalColumns;
                mProject.ExternalColumns = externalColumns;
                mProject.ExtraColumns = extraColumns;
            }
        }

        /// <summary>
        /// Applies the stored widths to the grid columns by name, internal entries first and then
        /// external entries. Visibility is not restored here, and extra columns are not resized.
        /// Returns false if anything throws: the error is logged and an invalid-project message is
        /// shown. Returns true otherwise.
        /// </summary>
        private bool SetColumnsWidth()
        {
            try
            {
                for (int i = 0; i < internalColumns.Count; i++)
                {
                    for (int j = 0; j < dgv_signals.Columns.Count; j++)
                    {
                        if (mProject._internalProtocol.Equals(Internal_Protocol.MBS))
                        {
                            // This is the same MBS rule that SaveColumnsConfiguration uses: the
                            // grid name must contain both the mbm_address resource and the stored
                            // name. Otherwise an exact name match is used.
                            if (dgv_signals.Columns[j].Name.Contains(QuameTix.Properties.Resources.mbm_address) && dgv_signals.Columns[j].Name.Contains(internalColumns[i].colName))
                                dgv_signals.Columns[j].Width = internalColumns[i].Width;
                            else if (internalColumns[i].colName == dgv_signals.Columns[j].Name)
                                dgv_signals.Columns[j].Width = internalColumns[i].Width;
                        }
                        else if (internalColumns[i].colName == dgv_signals.Columns[j].Name)
                            dgv_signals.Columns[j].Width = internalColumns[i].Width;
                        
                       
                    }
                }
                for (int i = 0; i < externalColumns.Count; i++)
                {
                    for (int j = 0; j < dgv_signals.Columns.Count; j++)
                    {
                        if (externalColumns[i].colName == dgv_signals.Columns[j].Name)
                            dgv_signals.Columns[j].Width = externalColumns[i].Width;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Setting cols width", ex);
                MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        #region DGV_SIGNALS

        #region MOVE SIGNALS ROWS
        private void b_moveDown_Click(object sender, EventArgs e)
        {
            MoveSignalsRow(SignalsMove.MOVE_DOWN);
        }

        private void b_moveUp_Click(object sender, EventArgs e)
        {
            MoveSignalsRow(SignalsMove.MOVE_UP);
        }

        /// <summary>
        /// Moves every selected row one logical step up or down. The project and the grid are
        /// changed together. The move is refused while disabled rows are hidden, when nothing is
        /// selected, or when column 0 is not numbered 1..n in order.
        /// </summary>
        private void MoveSignalsRow(SignalsMove move)
        {
            if (mProject.HideDisabledRows)
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_hiddenNotAvailable, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
           
            if (dgv_signals.SelectedRows.Count > 0)
            {
                if (!CheckObjectsSorted())
                    return;
                // Rows are handled starting from the edge nearest the direction of the move: the
                // bottom row first when moving down, the top row first when moving up. This way
                // each row steps into a slot that has just been freed instead of the slot of
                // another selected row.
                List<DataGridViewRow> orderedRows = dgv_signals.SelectedRows.Cast<DataGridViewRow>().ToList();
                if (move == SignalsMove.MOVE_DOWN)
                    orderedRows = orderedRows.OrderByDescending(x => x.Index).ToList();
                else
                    orderedRows = orderedRows.OrderBy(x => x.Index).ToList();

                // selIndex is the edge row. If that row is already the last row (moving down) or
                // the first row (moving up), nothing moves at all.
                int selIndex = orderedRows[0].Index;
                if (move == SignalsMove.MOVE_DOWN && selIndex == dgv_signals.Rows.Count - 1)
                    return;
                if (move == SignalsMove.MOVE_UP && selIndex == 0)
                    return;
                // The flag stays set while the rows are rearranged and is cleared at the end of
                // the method.
                isLoading = true;
                DataGridViewRow currRow;
                int shiftMove = 0;
                for (int j = 0; j < orderedRows.Count; j++)
                {
                    // The project reorders its objects and returns shiftMove, the number of grid
                    // positions the row travels. The inner loop performs one swap with a neighbour
                    // per position.
                    shiftMove = mProject.ModifyObjectsPosition(orderedRows[j].Index, move);
                    if (move == SignalsMove.MOVE_DOWN)
                    {
                        //MOVE_DOWN
                        for (int i = 0; i < shiftMove; i++)
                        {
                            // The j-th selected row is taken to be j places from selIndex. The row
                            // below it is lifted out and reinserted above it. Example: rows 3 and
                            // 4 selected, shiftMove 1. For j=0, row 5 is inserted at 4. For j=1,
                            // that row is inserted at 3. The order becomes 0,1,2,5,3,4.
                            currRow = dgv_signals.Rows[selIndex + 1 - j + i];
                            // The project is told which two rows trade places before the grid is
                            // changed.
                            mProject.ModifyMoveRow(dgv_signals.Rows[selIndex - j + i], currRow);
                            dgv_signals.Rows.Remove(currRow);
                            dgv_signals.Rows.Insert(selIndex - j + i, currRow);
                        }
                    }
                    else
                    {
                        //MOVE_UP
                        for (int i = 0; i < shiftMove; i++)
                        {
                            // This mirrors the move down: the row above the j-th selected row is
                            // lifted out and reinserted below it.
                            currRow = dgv_signals.Rows[selIndex - 1 + j - i];
                            mProject.ModifyMoveRow(dgv_signals.Rows[selIndex + j - i], currRow);
                            dgv_signals.Rows.Remove(currRow);
                            dgv_signals.Rows.Insert(selIndex + j - i, currRow);
                        }
                    }
                }
                // Removing and inserting rows leaves the selection in the wrong places, so it is
                // cleared and rebuilt further down.
                dgv_signals.ClearSelection();

                string message;
                if (mProject.RowModificationPostActions(out message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                {
                    MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Each moved row is reselected at its new index, using the shiftMove from the last
                // call. Example: moving down from selIndex 4 with shift 1 selects rows 5 and 4.
                for (int j = 0; j < orderedRows.Count; j++)
                {
                    if (move == SignalsMove.MOVE_DOWN)
                        dgv_signals.Rows[selIndex - j + shiftMove].Selected = true;
                    else
                        dgv_signals.Rows[selIndex + j - shiftMove].Selected = true;
                }
                isLoading = false;
                UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            }
        }

        /// <summary>
        /// Returns true only if column 0 reads 1, 2, 3, … down the grid. At the first row that
        /// breaks the sequence, a message asks for the table to be sorted and the method returns
        /// false. Example: 1,2,4 fails at the third row. An empty grid passes.
        /// </summary>
        private bool CheckObjectsSorted()
        {
            int counter = 1;
            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                if (Convert.ToInt32(row.Cells[0].Value) == counter)
                    counter++;
                else
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], QuameTix.Properties.Resources.message_sortTableConfigId, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }
        #endregion

        private void b_deleteRow_Click(object sender, EventArgs e)
        {
            // Deletion needs at least one selected cell and a project whose row set is not fixed.
            if (dgv_signals.SelectedCells.Count > 0 && !mProject.IsFixedRows())
            {
                DeleteSelectedRows();
            }
        }

        #endregion

        #region COMPRESS MAIN TAB CONTROL
        /// <summary>
        /// Switches between the normal and the compressed header. Compressing hides the menu and
        /// the logo, moves the tab control up by 30 px, makes it 30 px taller and makes its tab
        /// items 30 px shorter. Expanding reverses the move and resize and sets the item size back
        /// to a fixed 150×90.
        /// </summary>
        private void b_shrink_Click(object sender, EventArgs e)
        {
            if (Compressed == true)
            {
                b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_up_invert;
                b_shrink.BackgroundImageLayout = ImageLayout.Stretch; ct_mainControlTab.compressedMode = false;
                ms_generalMenu.Visible = true;
                pb_logoIntesis.Visible = true;
                ct_mainControlTab.Location = new Point(ct_mainControlTab.Location.X, ct_mainControlTab.Location.Y + 30);
                ct_mainControlTab.Size = new Size(ct_mainControlTab.Size.Width, ct_mainControlTab.Size.Height - 30);
                ct_mainControlTab.ItemSize = new Size(150, 90);
                Compressed = false;
            }
            else
            {
                // The header is compressed only while the tab control is visible. Otherwise the
                // state stays as it is.
                if (ct_mainControlTab.Visible == true)
                {
                    b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_down_invert;
                    b_shrink.BackgroundImageLayout = ImageLayout.Stretch;
                    ct_mainControlTab.compressedMode = true;
                    ms_generalMenu.Visible = false;
                    pb_logoIntesis.Visible = false;
                    ct_mainControlTab.Location = new Point(ct_mainControlTab.Location.X, ct_mainControlTab.Location.Y - 30);
                    ct_mainControlTab.Size = new Size(ct_mainControlTab.Size.Width, ct_mainControlTab.Size.Height + 30);
                    ct_mainControlTab.ItemSize = new Size(ct_mainControlTab.ItemSize.Width, ct_mainControlTab.ItemSize.Height - 30);
                    Compressed = true;
                }
            }

            this.Update();
        }
        #endregion

        #region SIGNALS TAB TABCONTROL
        /// <summary>
        /// Switches the grid between 9 pt and 8 pt Segoe UI and sets every row to 22 px or 18 px to
        /// match. Any other font size is left unchanged.
        /// </summary>
        private void b_signalsFontSize_Click(object sender, EventArgs e)
        {
            if (dgv_signals.Font.Size == 9)
            {
                dgv_signals.Font = new Font("Segoe UI", 8);
                foreach (DataGridViewRow row in dgv_signals.Rows)
                    row.Height = 18;
            }
            else if (dgv_signals.Font.Size == 8)
            {
                dgv_signals.Font = new Font("Segoe UI", 9);
                foreach (DataGridViewRow row in dgv_signals.Rows)
                    row.Height = 22;
            }
        }
        #endregion

        #region DISCOVER DEVICES
        /// <summary>
        /// Starts discovery on a new background thread unless one is already running. The
        /// IP-settings and identify buttons are hidden, and deviceInfo and the stop flag are reset
        /// before the thread starts.
        /// </summary>
        void DiscoverDevices()
        {
            if (discoverThread != null && discoverThread.IsAlive)
                return;

            b_editConfigIpSettings.Visible = false;
            b_identifyHICP.Visible = false;
            deviceInfo = "";
            StopDiscover = false;
            discoverThread = new Thread(DiscoverDevicesThread);
            discoverThread.Start();
        }

        /// <summary>
        /// Runs on the discovery thread. It lists IP devices found within a 500 ms window, sorts
        /// them by gateway name, then searches for serial SHICP devices, and finally disconnects.
        /// </summary>
        private void DiscoverDevicesThread()
        {
            try
            {
                //If the device is connected, disconnect temporally to avoid protocol packets collision.
                if (_mComm.Connected == true)
                    DisconnectFromDevice(true, false, false);

                //Discover all of the devices (Only IP Protocol)
                _discoveredDevices.Clear();
                // Discovery runs for 500 ms and is then stopped. Devices reported in that window
                // end up in _discoveredDevices, which is sorted before display.
                _mComm.Discover("23");
                Thread.Sleep(500);
                _mComm.StopDiscover();
                _discoveredDevices = _discoveredDevices.OrderBy(x => x.GatewayName).ToList();
                // If the stop flag was raised while discovery ran, the sorted list is not shown.
                if (!StopDiscover)
                    AddItemInListBox(lb_devices, _discoveredDevices);

                //Discover serial devices (SHICP)
                try
                {
                    // Errors from SHICP discovery are caught separately so that the IP results
                    // already shown stay in the list.
                    DiscoverSHICPDevices();
                    Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                }
                DisconnectFromDevice(true, false, false);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable start the discover device thread", ex);
            }
        }

        /// <summary>
        /// The stop flag is raised before the thread is aborted. If the thread is still running, it
        /// skips filling the list box.
        /// </summary>
        private void KillDiscoverThread()
        {
            StopDiscover = true;
            discoverThread.Abort();
        }

        #endregion

        /// <summary>
        /// While the mouse is over the shrink button, it turns white and shows the inverted icon
        /// for the current compressed state.
        /// </summary>
        private void b_shrink_MouseEnter(object sender, EventArgs e)
        {
            b_shrink.BackColor = System.Drawing.Color.White;
            if (!Compressed)
                b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_up_invert;
            else
                b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_down_invert;
            b_shrink.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_shrink_MouseLeave(object sender, EventArgs e)
        {
            // On leaving, the corporate colour and the normal icon for the current state come
            // back.
            b_shrink.BackColor = JalvirixOem.CorporativeColor;
            if (!Compressed)
                b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_up;
            else
                b_shrink.BackgroundImage = QuameTix.Properties.Resources.compress_down;
            b_shrink.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void link_donwloadProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // Both links close the wizard and open the discover form. The only difference is the
            // first argument: false here, true for the firmware link.
            DisableWebBrowser();
            b_wizardNext.Visible = false;
            if (_frmWizard != null)
                _frmWizard.Close();

            LoadDiscoverForm(false, false);
        }

        private void link_UpdateFirmware_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DisableWebBrowser();
            b_wizardNext.Visible = false;
            if (_frmWizard != null)
                _frmWizard.Close();

            LoadDiscoverForm(true, false);
        }

        /// <summary>
        /// Replaces the current project with one opened from templateProjectPath. If SaveProject
        /// returns false, nothing changes. Otherwise any live connection is dropped, the grid is
        /// emptied, the template is opened and the main UI is shown. At the end the project counts
        /// as unmodified.
        /// </summary>
        private void ForceCreateNewProject(string templateProjectPath, PlatformGw platform = PlatformGw.NONE)
        {
            if (!SaveProject())
            {
                return;
            }

            if (_mComm != null && _mComm.Connected == true)
                DisconnectFromDevice(true, false, false);

            this.saveProjectPath = null;
            // All rows are removed before any column, so that no remaining row refers to a removed
            // column.
            while (dgv_signals.Rows.Count > 0)
            {
                dgv_signals.Rows.RemoveAt(0);
            }
            while (dgv_signals.Columns.Count > 0)
            {
                dgv_signals.Columns.RemoveAt(0);
            }
            // IsNewProject is set before OpenProject is called. If opening fails, the method
            // returns with the grid already empty and the UI unchanged.
            IsNewProject = true;
            if (!OpenProject(templateProjectPath, platform))
                return;
            ct_mainControlTab.Visible = true;
            ms_generalMenu.Visible = true;
            pb_logoIntesis.Visible = true;
            p_welcomePanel.Visible = false;
            p_welcomePanel2.Visible = false;
            l_connected.Visible = true;
            l_timeClock.Visible = true;
            b_subConnect.Visible = true;
            ts_save.Enabled = true;
            p_connected.Visible = true;
            NeedSave = true;

            // The caption is built from the project's ConfigName plus the project extension,
            // because there is no saved path yet.
            saveFileName = mProject.ConfigName + "." + PROJECT_EXTENSION;
            SetCaptionText(saveFileName);
            this.Invalidate();

            b_refresh_Click("", new EventArgs());

            // NeedSave was set to true above, but this call clears the tab asterisks and sets it
            // back to false. The freshly created project therefore starts unmodified.
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
            if (_frmWizard != null)
                _frmWizard.IsCreating = false;
        }

        /// <summary>
        /// Checks a finished cell edit and copies an accepted value to every selected cell. Column
        /// 0 of the edited row, minus one, gives the project object index; for example, ID 7 maps
        /// to index 6. The edit is rejected or ignored if the selection spans several columns, if
        /// the value is unchanged, or if Ctrl is held.
        /// </summary>
        private void dgv_signals_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dgv_signals.SelectedCells.Count == 0)
                return;

            object formattedValue = e.FormattedValue;
            string message;
            int selectedRowIndex = Convert.ToInt32(dgv_signals.Rows[e.RowIndex].Cells[0].Value) - 1;//Number of objects -1

            if (!mProject.ValidateCell(e.ColumnIndex, selectedRowIndex, formattedValue, out message))
            {
                // The edit is cancelled with the validation too: Mono ends the edit in CancelEdit
                // and then stores the rejected value in the cell unless the validation fails, so
                // the grid showed a value the project did not take.
                e.Cancel = true;
                // While the welcome panel is visible, an invalid value is discarded without
                // showing a message.
                if (p_welcomePanel.Visible)
                {
                    dgv_signals.CancelEdit();
                    return;
                }
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                dgv_signals.CancelEdit();
                return;
            }

            int colIndex = dgv_signals.SelectedCells[0].ColumnIndex;


            // A single value can be applied only when every selected cell is in one column. A
            // selection across columns makes the edit be dropped.
            if (dgv_signals.SelectedCells.Cast<DataGridViewCell>().ToList().Exists(x => x.ColumnIndex != colIndex))
            {
                dgv_signals.CancelEdit();
                return;
            }



            DataGridViewOptionsButtonCell cellBtn = dgv_signals.Rows[e.RowIndex].Cells[colIndex] as DataGridViewOptionsButtonCell;
            if (cellBtn != null)
            {
                // A true Tag on an options button cell means this validation should be skipped
                // once. The tag is reset so that the next edit is checked normally.
                if (cellBtn.Tag != null && ((bool)cellBtn.Tag) == true)
                {
                    cellBtn.Tag = false;
                    return;
                }
            }
            else if (dgv_signals.Rows[e.RowIndex].Cells[colIndex] is QuameTix.Forms.Controls.GroupedComboBoxCell)
            {
                // For grouped combo cells, the full text the user sees is converted to a units
                // index, and that index is what gets stored in the selected cells.
                formattedValue = QuameTix.Protocols.BAC.JalvirixBACnet.GetIndexUnitsFromFull(e.FormattedValue.ToString());

            }

            // Nothing is done when the old and new displayed text are the same, including when
            // both are null.
            if (dgv_signals.Rows[e.RowIndex].Cells[colIndex].FormattedValue == null && e.FormattedValue == null)
                return;
            if (dgv_signals.Rows[e.RowIndex].Cells[colIndex].FormattedValue != null
                && dgv_signals.Rows[e.RowIndex].Cells[colIndex].FormattedValue.ToString() == e.FormattedValue.ToString())
                return;
            if ((Control.ModifierKeys & Keys.Control) != 0)
                return;


            // The value is validated again, this time against the first selected cell's column
            // rather than e.ColumnIndex, because that column receives the value.
            if (!mProject.ValidateCell(colIndex, selectedRowIndex, e.FormattedValue, out message))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }

            List<DataGridViewCell> selCells = new List<DataGridViewCell>();

            foreach (DataGridViewCell cell in dgv_signals.SelectedCells)
            {
                selCells.Add(cell);
            }
            ApplyChangesToSelectedRows(selCells, formattedValue);

            if (mProject.RowModificationPostActions(out message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // While disabled rows are hidden, a checkbox change redraws the whole grid. Other
            // edits re-apply the hiding and then give the grid a current cell, because the hiding
            // may have left it without one.
            if (mProject.HideDisabledRows)
            {
                if (dgv_signals.Rows[e.RowIndex].Cells[colIndex] is DataGridViewCheckBoxCell)
                {
                    UpdateSignalsGridView("", e);
                }
                else
                {
                    ApplyHideDisabledSignals();
                    if (dgv_signals.CurrentCell == null)
                    {
                        if (dgv_signals.FirstDisplayedCell != null)
                            dgv_signals.CurrentCell = dgv_signals.FirstDisplayedCell;
                        else
                            UpdateSignalsGridView("", e);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one value into each selected cell, re-checks each row through the project, and
        /// colours the row by the result. Row IDs in column 0 map cells to project objects. If more
        /// than 200 cells are selected, a wait cursor is shown and pending messages are processed
        /// first so that the cursor appears.
        /// </summary>
        private void ApplyChangesToSelectedRows(List<DataGridViewCell> selectedCells, object formattedValue)
        {
            if (selectedCells.Count > 200)
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
            }


            foreach (DataGridViewCell cell in selectedCells)
            {
                // If the column does not accept changes to several cells at once, the whole loop
                // stops here. The project is marked modified, and cells handled earlier keep their
                // new value.
                if (!mProject.ColumnAllowMultiChange(cell.ColumnIndex))
                {
                    UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                    return;
                }

                bool result = true;
                int rowIndex = Convert.ToInt32(dgv_signals.Rows[cell.RowIndex].Cells[0].Value) - 1;
                int firstSelIndex = Convert.ToInt32(dgv_signals.Rows[selectedCells[0].RowIndex].Cells[0].Value) - 1;

                bool doRowCheck = true;
                // CheckThisValue compares the first selected row with this row and decides whether
                // this cell gets the value.
                if (mProject.CheckThisValue(firstSelIndex, rowIndex, cell.ColumnIndex, formattedValue))
                {
                    cell.Value = formattedValue;

                    if (mProject.IsConversionColumn(cell.ColumnIndex))
                    {
                        // A conversion column depends on the column to its left. That neighbour is
                        // copied from the first selected cell's neighbour. If it already holds
                        // that value, the row check is skipped.
                        if (dgv_signals[cell.ColumnIndex - 1, cell.RowIndex].Value == dgv_signals[selectedCells[0].ColumnIndex - 1, selectedCells[0].RowIndex].Value)
                        {
                            doRowCheck = false;
                        }
                        else
                            dgv_signals[cell.ColumnIndex - 1, cell.RowIndex].Value = dgv_signals[selectedCells[0].ColumnIndex - 1, selectedCells[0].RowIndex].Value;
                    }
                }

                if (doRowCheck)
                {
                    DataGridViewRow newRow = null;
                    try
                    {
                        // An exception from CheckThisRow is logged, and the row is then treated as
                        // failed because newRow stays null.
                        newRow = mProject.CheckThisRow(dgv_signals.Rows[cell.RowIndex], ref result, cell.ColumnIndex);
                    }
                    catch (Exception ex)
                    {
                        SessionLog.WriteError(ex);
                    }

                    if (result == false || newRow == null)
                    {
                        foreach (DataGridViewCell cellValue in dgv_signals.Rows[cell.RowIndex].Cells)
                        {
                            // A failed row is painted orange on every cell. The project objects
                            // are not updated from it, and the loop continues with the next cell.
                            cellValue.Style.BackColor = Color.FromArgb(255, 163, 110);
                        }
                        this.UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);

                        continue;
                    }

                    // The project object is updated from the accepted row, and only then are the
                    // colours read back from the project, so they reflect the new values.
                    mProject.UpdateObjectsFromRowInfo(dgv_signals.Rows[cell.RowIndex], rowIndex);

                    Color color = mProject.GetRowBackColor(rowIndex);
                    foreach (DataGridViewCell cellValue in dgv_signals.Rows[cell.RowIndex].Cells)
                    {
                        cellValue.Style.BackColor = color;
                    }
                    Color foreColor = mProject.GetRowForeColor(rowIndex);
                    foreach (DataGridViewCell cellValue in dgv_signals.Rows[cell.RowIndex].Cells)
                    {
                        cellValue.Style.ForeColor = foreColor;
                    }

                    UpdateSignalsCounter();

                    List<int> colsToEnable;
                    // If the change requires more columns, they are made visible and the column
                    // layout is saved again so that the new visibility is kept.
                    if (mProject.RequireEnableColumns(cell.ColumnIndex, out colsToEnable))
                    {
                        foreach (int colToEnable in colsToEnable)
                        {
                            dgv_signals.Columns[colToEnable].Visible = true;
                        }
                        SaveColumnsConfiguration();
                    }
                    UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                }
            }

            // Post actions run once after the loop, and only if the specific-controls panel has a
            // child to pass in. With no selected cells, only the counter is refreshed.
            if (selectedCells.Count > 0)
            {
                string message;
                if (fl_specific_controls != null && fl_specific_controls.Controls.Count > 0
                    && mProject.RowModificationPostActions(out message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
                UpdateSignalsCounter();

            Cursor.Current = Cursors.Default;
            Application.DoEvents();
        }

        /// <summary>
        /// With true, adds " *" to the tab once and, the first time the project changes, inserts "
        /// *" before " - " and the app name in the window title. With false, removes the marker
        /// from every tab, rebuilds the caption from saveFileName or an empty string, and clears
        /// NeedSave.
        /// </summary>
        private void UpdateNeedSaveStatus(TabPage tab, bool saveStatus = true)
        {
            if (saveStatus == true)
            {
                if (!tab.Text.Contains("*"))
                {
                    tab.Text += " *";
                }
                if (NeedSave == false)
                {
                    // NeedSave ensures the title gets its asterisk only on the first change. Later
                    // calls only mark tabs.
                    this.Text = this.Text.Replace(" - " + JalvirixOem.ApplicationName, " * - " + JalvirixOem.ApplicationName);
                    this.Invalidate();
                    this.Update();
                    NeedSave = true;
                }
            }
            else
            {
                foreach (TabPage tabP in ct_mainControlTab.TabPages)
                {
                    if (tabP.Text.Contains("*"))
                        tabP.Text = tabP.Text.Substring(0, tabP.Text.Length - 2);
                }

                if (saveFileName != null)
                    SetCaptionText(saveFileName);
                else
                    SetCaptionText("");
                this.Invalidate();
                NeedSave = false;
            }
        }

        /// <summary>
        /// The grid reuses its editing controls, so each handler is removed before it is added.
        /// This keeps a handler from being attached once per edit.
        /// </summary>
        private void dgv_signals_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox cb = e.Control as ComboBox;
            if (cb != null)
            {
                cb.SelectedIndexChanged -= new EventHandler(DataGridComboBox_SelectedIndexChanged);
                cb.SelectedIndexChanged += new EventHandler(DataGridComboBox_SelectedIndexChanged);

                // Columns chosen by the project get owner-drawn items through
                // DataGridComboBox_DrawItem. Grouped combo boxes use variable owner drawing
                // without that handler. All other combo boxes use normal drawing.
                if (mProject.EnableCustomDGVComboBoxDrawItem(this.dgv_signals.CurrentCell.ColumnIndex))
                {
                    cb.DrawMode = DrawMode.OwnerDrawFixed;
                    cb.DrawItem -= new DrawItemEventHandler(this.DataGridComboBox_DrawItem);
                    cb.DrawItem += new DrawItemEventHandler(this.DataGridComboBox_DrawItem);
                }
                else if (cb.GetType() == typeof(QuameTix.Forms.Controls.GroupedComboBoxEditingControl))
                {
                    cb.DrawMode = DrawMode.OwnerDrawVariable;
                    cb.DrawItem -= new DrawItemEventHandler(this.DataGridComboBox_DrawItem);
                }    
                else
                {   
                    cb.DrawMode = DrawMode.Normal;
                    cb.DrawItem -= new DrawItemEventHandler(this.DataGridComboBox_DrawItem);
                }       
            }
        }

        private void DataGridComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The items are taken from the current row's "DPT" cell. The method draws nothing when
            // the combo box being edited is in a different column.
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dgv_signals.CurrentRow.Cells["DPT"];
            if (this.dgv_signals.CurrentCell.ColumnIndex != cell.ColumnIndex)
                return;


            e.DrawBackground();

            // The background is drawn before the index check, so an empty slot (index -1) still
            // gets a cleared background.
            if (e.Index < 0)
                return;

            string itemData = cell.Items[e.Index].ToString();
            if (itemData != null)
            {
                Brush drawBrush;

                // Determine if the item is selected and set the brush accordingly.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    drawBrush = SystemBrushes.HighlightText;
                else
                    drawBrush = SystemBrushes.WindowText;
                // Items whose text contains ".x" are drawn flush left. All other items are
                // indented by three spaces, which sets them apart in the list.
                if (itemData.Contains(".x"))
                    e.Graphics.DrawString(itemData, dgv_signals.Font, drawBrush, e.Bounds);
                else
                    e.Graphics.DrawString("   " + itemData, dgv_signals.Font, drawBrush, e.Bounds);
            }
        }
    }
}
