/*
 * Handles the main form's events for the signals grid, form startup, toolbar actions and SHICP
 * network discovery of devices. A checkbox click in the signals grid copies the clicked value to
 * every cell in the stored `selected` field, checks each row again through mProject, recolors it,
 * marks the tab as needing save and then clears `selected`. Toolbar handlers send time and
 * reset-consumption commands through _mComm and echo each one to the diagnostic console. They also
 * open the security settings and convert a project by saving it, reopening it as RT and saving
 * again. SHICP discovery merges detected modules into _discoveredDevices by MAC and appends new
 * ones to lb_devices, and the edit and wink actions use lb_devices.SelectedIndex directly as an
 * index into _discoveredDevices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using JalvirixUtils = QuameTix.JalvirixUtils;
using System.Text.RegularExpressions;
using System.ComponentModel;
using QuameTix.Projects;
using QuameTix.Forms;
using System.Diagnostics;
using QuameTix.JalvirixUtils;
using System.Threading;
using QuameTix.Forms.Security;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
    #region EVENTS

        /// <summary>
        /// Spreads a checkbox edit across the multi-cell selection kept in `selected`, then checks
        /// each affected row again, recolors it and runs the project's post-modification actions.
        /// </summary>
        private void dgv_signals_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a row or column header gives an index of -1, and such clicks are ignored.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            // Only checkbox cells go on, so clicks on any other cell type leave the selection
            // untouched.
            if (dgv_signals[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                return;
            }

            DataGridView dgv_representation = (DataGridView)sender;

            // The grid's CurrentCell is used from here on, not the event's indexes.
            DataGridViewCell selectedCell = dgv_representation.CurrentCell;

            if (selectedCell.RowIndex >= 0 && selected != null)
            {
                // If the actual clicked cell is not in selected cells.. stop...
                bool iFoundSelected = false;
                // Returns as soon as any selected cell lies in a column other than the current
                // cell's. For example, rows 2–4 of column 5 go on, but adding one cell from column
                // 6 stops the whole edit.
                foreach (DataGridViewCell cell in selected)
                {
                    if (cell == selectedCell)
                    {
                        iFoundSelected = true;
                    }
                    if (cell.ColumnIndex != selectedCell.ColumnIndex)
                    {
                        return;
                    }
                }
                // The clicked cell must itself be part of the stored selection, or nothing is
                // applied.
                if (!iFoundSelected)
                    return;

                // Set Value
                bool bSelectedValue = false;
                // EditedFormattedValue holds the checkbox state before it is committed, so it is
                // the new state. Any value other than a boxed true, including null, counts as
                // unchecked.
                if (dgv_representation.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex].EditedFormattedValue != null && dgv_representation.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex].EditedFormattedValue.Equals(true))
                    bSelectedValue = true;

                // Change cursor when multiple editions
                if (selected.Count > 200)
                {
                    // For selections over 200 cells, the wait cursor is shown and DoEvents lets it
                    // repaint before the long loop.
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                }

                // Update colors 
                foreach (DataGridViewCell cell in selected)
                {
                    // Check row signal with properties
                    bool checkREsult = true;
                    if (cell.ColumnIndex == selectedCell.ColumnIndex)
                        cell.Value = bSelectedValue;
                    // Column 0 holds a 1-based row number, so subtracting 1 gives the project's
                    // data index: a cell showing 5 maps to index 4.
                    int iSelected = Convert.ToInt32(dgv_signals.Rows[cell.RowIndex].Cells[0].Value) - 1;
                    DataGridViewRow dgvrNew = null;
                    // An exception from CheckThisRow is swallowed and leaves dgvrNew null, which
                    // the next test treats the same as a failed check.
                    try
                    {
                        dgvrNew = mProject.CheckThisRow(dgv_signals.Rows[cell.RowIndex], ref checkREsult, cell.ColumnIndex);
                    }
                    catch { }
                    if (!checkREsult || dgvrNew == null)
                    {
                        // Incorrect signal
                        foreach (DataGridViewCell dgvCell in dgv_signals.Rows[cell.RowIndex].Cells)
                        {
                            // A row that fails the check gets a fixed warning back color on every
                            // cell. The tab is still marked as needing save, so the invalid edit
                            // stays pending.
                            dgvCell.Style.BackColor = Color.FromArgb(255, 163, 110);
                        }
                        UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                    }
                    else
                    {
                        // Correct signal
                        Color newBackColor = mProject.GetRowBackColor(iSelected);
                        // A valid row takes its back and fore colors from the project by data
                        // index, and then UpdateObjectsFromRowInfo pushes the row's values into
                        // the project objects.
                        foreach (DataGridViewCell dgvCell in dgv_signals.Rows[cell.RowIndex].Cells)
                        {
                            dgvCell.Style.BackColor = newBackColor;
                        }
                        Color newForeColor = mProject.GetRowForeColor(iSelected);
                        foreach (DataGridViewCell dgvCell in dgv_signals.Rows[cell.RowIndex].Cells)
                        {
                            dgvCell.Style.ForeColor = newForeColor;
                        }

                        mProject.UpdateObjectsFromRowInfo(dgv_signals.Rows[cell.RowIndex], cell.RowIndex);
                        UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                    }
                }
                // The counter is refreshed before the post actions and again after them, since
                // those actions can change rows too.
                UpdateSignalsCounter();

                // Post actions run only when the first control in fl_specific_controls is a
                // Signals_Tab_Utils. A true result carries a message to show the user.
                if (selected != null && fl_specific_controls.Controls[0] is Signals_Tab_Utils &&
                mProject.RowModificationPostActions(out string message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                {
                    MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK,
                           MessageBoxIcon.Asterisk);
                }

                UpdateSignalsCounter();

                // Restores the normal cursor whether or not the wait cursor was set above.
                Cursor.Current = Cursors.Default;
                Application.DoEvents();

                // When disabled rows are hidden, visibility is applied again because the edit may
                // have disabled the current row.
                if (mProject.HideDisabledRows)
                {
                    ApplyHideDisabledSignals();
                    // Deactivate, in case of active, because can't save new signals...
                    if (dgv_signals.CurrentCell == null)
                    {
                        // If hiding removed the current cell, the first displayed cell takes its
                        // place. If none is left, the grid is rebuilt with an empty filter.
                        dgv_signals.CurrentCell = dgv_signals.FirstDisplayedCell;
                        if (dgv_signals.CurrentCell == null)
                            UpdateSignalsGridView("", e);
                    }
                }

                // Clearing `selected` means a later click needs a newly stored selection before it
                // spreads to several cells.
                selected = null;
                return;
            }

            // Bulk edit of column index 7. It needs more than one stored cell, and every stored
            // cell must be in that column.
            if (selectedCell.ColumnIndex == 7 && selected != null && selected.Count > 1)
            {
                // Check if some error
                foreach (DataGridViewCell cell in selected)
                {
                    if (cell.ColumnIndex != 7)
                    {
                        return;
                    }
                }

                // Apply data to all rows...
                List<DataGridViewCell> cells = new List<DataGridViewCell>();
                // Collects the grid's current SelectedCells, not `selected`, and applies the
                // clicked cell's edited value to all of their rows.
                foreach (DataGridViewCell cell in this.dgv_signals.SelectedCells)
                {
                    cells.Add(cell);
                }
                ApplyChangesToSelectedRows(cells, dgv_representation.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex].EditedFormattedValue);

                if (mProject.RowModificationPostActions(out string message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                {
                    MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK,
                               MessageBoxIcon.Asterisk);
                }

                selected = null;
            }
        }

        private void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectDiagnosticView();
        }

        #region FORM

        /// <summary>
        /// On first show, official builds start the updater and NPS according to the OEM flags, and
        /// any other build shows the modal test-version dialog.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            if (VersioningUtils.IsOfficialVersion(VersioningUtils.GetSWVersionString(), true))
            {
                if (JalvirixOem.UpdateAvailable)
                {
                    IntesisUpdater.Start(JalvirixOem.UpdateURL, false);
                }
                if (JalvirixOem.NpsAvailable)
                {

                    JalvirixNps.Start();
                }
            }
            else
            {
                frmTestVersion f1 = new frmTestVersion(VersioningUtils.IsReleaseCandidate) { Icon = this.Icon, ShowInTaskbar = true, StartPosition = FormStartPosition.CenterParent };
                // Offsets the dialog from the form's top-left by half the dialog's size. A form at
                // (100,50) with a 400x300 dialog puts it at (300,200).
                int x = this.Location.X + (f1.Size.Width / 2);
                int y = this.Location.Y + (f1.Size.Height / 2);
                f1.Location = new System.Drawing.Point(x, y);
                f1.Focus();
                f1.BringToFront();
                f1.StartPosition = FormStartPosition.CenterParent;

                f1.ShowDialog();
                // Runs after the test-version dialog has closed, because ShowDialog blocks until
                // then.
                SetFormTopLevel();
            }

        }
        #endregion

        private void ts_openLogFldr_Click(object sender, EventArgs e)
        {
            try
            {
                // GetTempPath ends with a separator, so GetDirectoryName returns the temp folder
                // itself. For example, "C:\Temp\" becomes "C:\Temp". It is handed to the shell as
                // the project's folder is (Process.Start on a folder fails under Mono). Failures
                // are logged, never shown.
                Process.Start("explorer.exe", "\"" + Path.GetDirectoryName(Path.GetTempPath()) + "\"");
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }


        /// <summary>
        /// Hide/Show disabled signals
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_signalsHideDisabled_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is stored first because ApplyHideDisabledSignals reads _hideDisabledSignals
            // rather than the checkbox.
            _hideDisabledSignals = cb_signalsHideDisabled.Checked;
            ApplyHideDisabledSignals();
        }

        #region DEVICE SETTINGS CONFIGURATION
        /// <summary>
        /// Apply hide/show or bakground color for unused disabled signals...
        /// </summary>
        private void ApplyHideDisabledSignals()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The project gets the hide setting before the loop so that ApplyRowVisualization uses
            // the new value for every row.
            mProject.SetHideRows(_hideDisabledSignals);
            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                // Column 0 holds the 1-based row number, so "1" maps to data index 0.
                int indexData = Convert.ToInt32(row.Cells[0].Value.ToString()) - 1;
                mProject.ApplyRowVisualization(row, indexData);
            }
            Cursor.Current = Cursors.Default;
        }
        #endregion
        #region TOOLBAR
        /// <summary>
        /// Send time to device
        /// </summary>
        /// <param name="sendComplete"></param>
        /// <param name="showMessage"></param>
        private void SetTimeToDevice(bool sendComplete, bool showMessage = true)
        {
            // The time string is built by TimeConfiguration, not from the date the user was shown.
            // It is echoed with a "< " prefix to mark it as outgoing before _mComm sends it.
            string timeString = TimeConfiguration.ConstructSetTimeString();
            _frmDiagnosticConsole.WriteInformation("< " + timeString, true);
            _mComm.SetTime(timeString, sendComplete, showMessage);
        }

        /// <summary>
        /// Send cmd to device
        /// </summary>
        private void ResetConsumptionToDevice()
        {
            // The command joins "1", the project's external prefix and ":CMD:RESETCONSUM". With
            // the prefix "AB" it becomes "1AB:CMD:RESETCONSUM".
            string cmd = "1" + mProject.GetExternalPrefix() + ":CMD:RESETCONSUM";
            _frmDiagnosticConsole.WriteInformation("< " + cmd, true);
            _mComm.SetResetConsumption(cmd);
        }

        /// <summary>
        /// Send time to device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeConfig(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                // This local timestamp is only for the confirmation text. The value actually sent
                // is built later in SetTimeToDevice and can differ by the time the dialog stays
                // open.
                string dateDevice = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                if (MetroMessageBox.Show(this, Properties.Resources.message_setTimeDevice +
                    "\n" + dateDevice, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Removing the handler before adding it keeps TimeSent subscribed once,
                    // however often the user repeats the command.
                    _mComm.TimeSent -= TimeSent;
                    _mComm.TimeSent += TimeSent;
                    SetTimeToDevice(false, true);
                }
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.message_unableSetTime, "", MessageBoxButtons.OK,
                         MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Disconnect from the device
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void DisconnectFromDevice(object s, EventArgs e)
        {
            DisconnectFromDevice(true, false, false);
        }
        #endregion

        /// <summary>
        /// Initialize the signals viewer
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void InitDiagnosticCallback(object s, EventArgs e)
        {
            InitializeSignalsViewer(true);
        }

        /// <summary>
        /// Security configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SecurityConfigl(object sender, EventArgs e)
        {
            // Without a connected device the project counts as not low. The "700 Series" platform
            // is checked by AppId through IsLowProjectRt, and any other platform by AppName
            // through IsLowProject.
            bool isLowPjt = false;
            if (ConnectedDevice != null && ConnectedDevice.Platform != "700 Series")
            {
                isLowPjt = JalvirixLicense.IsLowProject(mProject.ApplicationID, ConnectedDevice.AppName);
            }
            else if (ConnectedDevice != null)
            {
                isLowPjt = JalvirixLicense.IsLowProjectRt(mProject.ApplicationID, ConnectedDevice.AppId);
            }

            using (frmSecuritySettings frmSettings = new frmSecuritySettings(mProject.SecurityConfig, mProject.CertificatesConfig, isLowPjt,
                mProject.UsesCloudConection(), JalvirixLicense.CustomPortAvailable(mProject.ApplicationID)))
            {
                frmSettings.StartPosition = FormStartPosition.CenterParent;
                frmSettings.ShowDialog();

                // Settings are copied back only on OK, and the tab is flagged as needing save only
                // when the dialog reports a change.
                if (frmSettings.DialogResult == DialogResult.OK)
                {
                    mProject.SecurityConfig = frmSettings.SecurityConfig;
                    mProject.CertificatesConfig = frmSettings.CertificatesConfig;
                    if (frmSettings.FormModified)
                        UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                }
        }
        }

        /// <summary>
        /// Open the RT selection window for an S700, and create a new project based on the related APK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_updateProject_Click(object sender, EventArgs e)
        {
            // Conversion starts only if the active control passes validation.
            if (!ValidateActiveControl())
                return;

            ConvertV6ProjectToS700();
        }

        /// <summary>
        /// Saves the project, reopens the saved file as an RT project and saves it again. With an
        /// existing path, Yes first writes a backup copy, No skips it and Cancel aborts. With no
        /// path, the user must choose one, and a cancelled file dialog aborts the conversion.
        /// </summary>
        private void ConvertV6ProjectToS700()
        {
            if (saveProjectPath != null)
            {
                DialogResult result = MetroMessageBox.Show(this, Properties.Resources.message_updateS700Project,
                       "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // SaveConfiguration writes to saveProjectPath and saveFileName, so they are
                    // swapped for the backup path and restored afterwards. The backup then leaves
                    // the project's own location unchanged.
                    string tempSavePath = saveProjectPath;
                    string tempSaveName = saveFileName;
                    // The backup's default file name is the configuration name followed by "_V6".
                    string defaultFileName = mProject.ConfigName + "_V6";
                    string path = JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, JalvirixUtils.FileUtils.GetFilter(JalvirixUtils.FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }), "Save file", defaultFileName, true);
                    if (!string.IsNullOrEmpty(path))
                    {
                        saveProjectPath = path;
                        saveFileName = Path.GetFileName(saveProjectPath);
                        SaveConfiguration(null, false);
                        saveProjectPath = tempSavePath;
                        saveFileName = tempSaveName;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                // No project selected. Open a SaveFileDialog to save the current project as software700 RT
                String path = "";
                // With no current path, the chosen file becomes the project's path and its folder
                // becomes the default save folder.
                path = JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, JalvirixUtils.FileUtils.EDialogFilter.ProjectFile, "Save file", true, mProject.ConfigName, new[] { PROJECT_EXTENSION });
                if (!string.IsNullOrEmpty(path))
                {
                    saveProjectPath = path;
                    saveFileName = Path.GetFileName(saveProjectPath);
                    SetSaveProjectPath(Path.GetDirectoryName(saveProjectPath));
                    SaveConfiguration(null, false);
                }
                else
                {
                    return;
                }
            }

            // Open the converted v6 project
            OpenProject(saveProjectPath, PlatformGw.RT);

            // Project saved in the related RT version. Save as a V6 project
            SaveConfiguration(null, false);
        }

        #region HICP NETWORK SETTINGS
        /// <summary>
        /// Sends the edited IP settings to the selected device over SHICP and then restarts
        /// discovery so the list shows the device's new state.
        /// </summary>
        private void b_editConfigIpSettings_Click(object sender, EventArgs e)
        {
            if (lb_devices.SelectedIndex >= 0)
            {
                using (Forms.frmConfigIpSettings f = new Forms.frmConfigIpSettings(_discoveredDevices[lb_devices.SelectedIndex]))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowDialog(this);
                    if (f.DialogResult == DialogResult.OK)
                    {
                        // The colon-separated MAC is parsed pair by pair as hex, so
                        // "00:1A:2B:3C:4D:5E" becomes six bytes for PhysicalAddress.
                        byte[] actualMAC = _discoveredDevices[lb_devices.SelectedIndex].MacAddress.Split(':').Select(x => Convert.ToByte(x, 16)).ToArray();

                        shicpDiscover.SendDeviceUpdate(f.IpAddress, f.Netmask, f.GatewayIpAddress, f.IsDHCP, new PhysicalAddress(actualMAC), f.Password);

                        // Pauses the UI thread one second before stopping the scan and one second
                        // after, and only then clears the list and discovers again.
                        Thread.Sleep(1000);
                        shicpDiscover.StopScan();
                        Thread.Sleep(1000);
                        lb_devices.Items.Clear();
                        DiscoverDevices();
                    }
                }
            }
        }
        #endregion

        #region SHICP tool (SAIA)
        /// <summary>
        /// Searches all the ethernet adapters of the computer. For each one, sends a SHICP mesage to
        /// detect the modules listening.
        /// </summary>
        private void DiscoverSHICPDevices()
        {
            // Loads SHICP, subscribes the detection handler once by removing it before adding it,
            // and starts an asynchronous scan whose results arrive in SHICPModuleDetected.
            shicpDiscover.LoadSHICP();

            shicpDiscover.ModuleDetected -= SHICPModuleDetected;
            shicpDiscover.ModuleDetected += SHICPModuleDetected;

            shicpDiscover.DetectSHICPModulesAsync();

        }

        /// <summary>
        /// Event when shicp module is detected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SHICPModuleDetected(object sender, EventArgs e)
        {

            // Each event walks the whole detectedModules collection, so modules seen before are
            // visited again. A MAC that is already known only has HicpEnabled set, so no duplicate
            // entry is added.
            try
            {
                foreach (Hms.Net.Module.IModule module in shicpDiscover.detectedModules)
                {
                    LorriVia.LorriViaModuleInfo discoverDevice = shicpDiscover.GetDiscoveredDeviceInfo(module);
                    // Stored MACs keep colons, so they are stripped before comparing them with the
                    // module's Mac string.
                    if (_discoveredDevices.Any(x => x.MacAddress.Replace(":", string.Empty).Equals(discoverDevice.Mac.ToString())))
                    {
                        int indexDevice = _discoveredDevices.FindIndex(x => x.MacAddress.Replace(":", string.Empty).Equals(discoverDevice.Mac.ToString()));
                        _discoveredDevices[indexDevice].HicpEnabled = true;
                    }
                    else
                    {

                        // Add new one, analyze contents og record response...
                        DiscoveredDevice crntDevice = new DiscoveredDevice();

                        crntDevice.Ip = discoverDevice.IpAddress.ToString();
                        crntDevice.NetGateway = discoverDevice.GatewayIpAddress.ToString();
                        crntDevice.NetMask = discoverDevice.Netmask.ToString();
                        // Inserts a colon after every two characters of the first twelve.
                        // "001A2B3C4D5E" becomes "00:1A:2B:3C:4D:5E", the same form used when MACs
                        // are parsed back to bytes.
                        string pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
                        string replacement = "$1:$2:$3:$4:$5:$6";
                        string mac = Regex.Replace(discoverDevice.Mac.ToString(), pattern, replacement);

                        crntDevice.MacAddress = mac;

                        crntDevice.Dhcp = discoverDevice.IsDHCP.ToString();
                        crntDevice.Platform = "-";
                        crntDevice.DiscoveredByIP = false;

                        //El dispositivo no conteste mandando su APP y el gateway asociado,no es posible configurarlo y de hecho produciria errores
                        //por lo que lo descartamos.
                        if (discoverDevice.Description != null && discoverDevice.Description != "")
                        {
                            string[] description = discoverDevice.Description.Split(new string[] { "\u0001" }, StringSplitOptions.None);
                            if (description.Length == 3)
                            {
                                crntDevice.AppName = description[0];
                                crntDevice.GatewayName = description[1];
                                crntDevice.SerialNumber = description[2];

                                crntDevice.HicpEnabled = true; // Device answers HICP and uses SHICP

                                // The device is added to _discoveredDevices before the list box,
                                // so the list box index of the new entry lines up with its list
                                // position only if the two lists were kept in step.
                                _discoveredDevices.Add(crntDevice);
                                AddNewDiscoverDeviceSHICP(crntDevice);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the rest of this pass over the modules and is only logged.
                SessionLog.WriteError("Error searching for SHICP devices. ", ex);
            }
        }


        /// <summary>
        ///  Delegate's function for invoking to UIThread
        /// </summary>
        /// <param name="newDevice"></param>
        private delegate void AddNewDiscoverDeviceSHICPCallback(DiscoveredDevice newDevice);

        /// <summary>
        /// Add device to list view
        /// </summary>
        /// <param name="newDevice"></param>
        private void AddNewDiscoverDeviceSHICP(DiscoveredDevice newDevice)
        {
            // Detection events may arrive off the UI thread, so the call is sent back through
            // Invoke, which waits until the list box has been updated.
            if (lb_devices.InvokeRequired)
            {
                AddNewDiscoverDeviceSHICPCallback invoked = new AddNewDiscoverDeviceSHICPCallback(AddNewDiscoverDeviceSHICP);
                Invoke(invoked, new object[] { newDevice });
            }
            else
            {
                lb_devices.Items.Add(newDevice.GatewayName);
            }
        }

        private bool SuportSHICP(DiscoveredDevice discoveredDevice)
        {
            // Returns true for any device passed in.
            return true;
        }

        /// <summary>
        /// Identify HICP Device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_identifyHICP_Click(object sender, EventArgs e)
        {
            // Makes the selected device wink after asking for a password. Devices that the SHICP
            // layer does not report as winkable get a warning instead.
            if (lb_devices.SelectedIndex >= 0)
            {
                PhysicalAddress macAddress = new PhysicalAddress(_discoveredDevices[lb_devices.SelectedIndex].MacAddress.Split(':').Select(x => Convert.ToByte(x, 16)).ToArray());

                using (Forms.Security.frmEnterPassword frmPassword = new Forms.Security.frmEnterPassword())
                {
                    frmPassword.StartPosition = FormStartPosition.CenterParent;
                    frmPassword.ShowDialog();
                    if (frmPassword.DialogResult == DialogResult.OK)
                    {
                        if (shicpDiscover.IsWinkable(macAddress))
                        {
                            shicpDiscover.SendWink(macAddress, frmPassword.Password);
                        }
                        else
                        {
                            MetroMessageBox.Show(this, Properties.Resources.warning_winkNotSupported, "", MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
        }
        #endregion

        private string GetFullMethodName()
        {
            // Reflects over the method currently running and joins its declaring type's full name
            // with its name and "()". If DeclaringType is null, the ?. operator drops the type
            // part and the result starts with ".".
            MethodBase mb = MethodBase.GetCurrentMethod();
            return mb.DeclaringType?.FullName + "." + mb.Name + "()";
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and may be null. base.Dispose runs in
            // every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
#endregion
    }
}
