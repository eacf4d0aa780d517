/*
 * Sends a complete project to a connected device, checks a project before sending, inserts and
 * sorts rows in the signals table, and imports a project from a USB host file. The send path first
 * saves the project to disk. It then joins the generated XBL bytes with a compressed copy of the
 * saved file and hands that buffer to _mComm, together with a URL-encoded name and description.
 * Each _mComm completion handler is removed and then added again before use, so repeated calls
 * leave only one subscription. CheckProject gates both sending and the Check button, and stops at
 * the first failed rule after showing its message and moving the user to the matching tab or row.
 * The USB import reads the chosen file several times to pull out its XBL part and its project
 * part. Depending on whether a project path is already set and on the user's answers, it then
 * loads the extracted project, saves it elsewhere or replaces the current project.
 */
using System;


using System.Linq;


using System.Windows.Forms;


using System.IO;


using System.ServiceModel;

using System.Xml.Serialization;

using Newtonsoft.Json;

using SelroTor;

using LorriVia;

using System.Net.NetworkInformation;

using System.Globalization;

using System.Drawing;

using System.Net;


using QuameTix;

using QuameTix.Forms.Controls.PsswdStrengthIndicator;


using DeviceId;
using QuameTix.Forms;
using QuameTix.Enums;
using QuameTix.Projects;
using QuameTix.JalvirixUtils;
using System.Threading;
using QuameTix.Properties;
using QuameTix.Protocols.BAC.Internal;
using Ookii.Dialogs.WinForms;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.KNX.Internal;
using static WeifenLuo.WinFormsUI.Docking.DockPanel;
using System.Linq.Expressions;
using QuameTix.Common_classes;
using CSharpAnalytics;
using Microsoft.Web.WebView2.WinForms;
using System.Timers;
using SharpColorPicker;
using MetroFramework.Components;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.VisualStyles;
namespace QuameTix
{

    public partial class frmMain : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Toggles between the project view and the welcome panels, and does nothing if the active
        /// control fails validation. The project view comes back only when saveProjectPath is
        /// non-empty, so an unsaved project stays on the welcome screen.
        /// </summary>
        private void lINKBOXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ValidateActiveControl())
            {
                return;
            }

            // While the project view is shown, this hides the tabs, logo and main menu and shows
            // both welcome panels and the back button.
            if (ct_mainControlTab.Visible)
            {
                ct_mainControlTab.Visible = false;
                pb_logoIntesis.Visible = false;
                p_welcomePanel.Visible = true;
                p_welcomePanel2.Visible = true;
                b_back.Visible = true;
                l_started.Visible = false;
                ms_generalMenu.Visible = false;
            }
            else if (saveProjectPath != "")
            {
                ct_mainControlTab.Visible = true;
                // The logo is only shown when the form is wider than 1000 pixels, so narrow
                // windows keep the space free.
                if (this.Width > 1000)
                {
                    pb_logoIntesis.Visible = true;
                }
                p_welcomePanel.Visible = false;
                p_welcomePanel2.Visible = false;
                l_connected.Visible = true;
                l_timeClock.Visible = true;
                b_subConnect.Visible = true;
                ts_save.Enabled = true;
                p_connected.Visible = true;
            }
            // Runs after either branch: a discovery scan that is still running is stopped whenever
            // the user switches view.
            if (shicpDiscover is object && !shicpDiscover.ScannedFinished) shicpDiscover.StopScan();
        }

        private void ConnectionControlTextChanged(object sender, EventArgs e)
        {
            // isLoadingIboxConfig suppresses the write-back while controls are being filled from a
            // loaded configuration, so the values are not copied into the project partway through
            // loading.
            if(!isLoadingIboxConfig) SaveConnectionParams();
        }

        private void SaveConnectionParams()
        {
            // Copies the current connection controls into mProject: the password, the USB radio
            // choice and the device text.
            mProject.ConnectionPwd = tb_connectionPwd.Password;
            mProject.ConnectionUSB = rb_connectionUSB.Checked;
            mProject.ConnectionDevice = tb_connectionDevice.Text;
        }

        private void SetTimeResetConsumptionAndSendComplete()
        {
            // Removing the handler before adding it keeps a single TimeSent subscription however
            // often this runs; without the removal each call would add one more and one event
            // would run the handler several times.
            _mComm.TimeSent -= TimeSent;
            _mComm.TimeSent += TimeSent;
            // The time update and the consumption reset are started back to back; what follows
            // each one is left to the TimeSent and ResetConsumptionAndCompleteSent handlers.
            SetTimeToDevice(false, false);

            _mComm.ResetConsumptionAndCompleteSent -= ResetConsumptionAndCompleteSent;
            _mComm.ResetConsumptionAndCompleteSent += ResetConsumptionAndCompleteSent;
            ResetConsumptionToDevice();
        }

        private void ResetConsumptionAndSendComplete()
        {
            // Same remove-then-add pattern as above, but only the consumption reset is started,
            // with no time update.
            _mComm.ResetConsumptionAndCompleteSent -= ResetConsumptionAndCompleteSent;
            _mComm.ResetConsumptionAndCompleteSent += ResetConsumptionAndCompleteSent;
            ResetConsumptionToDevice();
        }

        private void SetTimeAndSendComplete()
        {
            // Uses the separate TimeSentAndCompleteSent event and passes true for both flags,
            // unlike SetTimeResetConsumptionAndSendComplete, which passes false, false.
            _mComm.TimeSentAndCompleteSent -= TimeSentAndCompleteSent;
            _mComm.TimeSentAndCompleteSent += TimeSentAndCompleteSent;
            SetTimeToDevice(true, true);
        }

        private void SendComplete()
        {
            // Builds and sends the complete file. The project must be saved first, because the
            // compressed part is read back from the file at saveProjectPath. Every early exit
            // calls UpdateSendReceiveControlsStatus so the send/receive form is reset.
            if (sendReceiveFormSingle != null) sendReceiveFormSingle.UpdateSendReceiveStatus(Common_classes.Enums.SendStatusEnum.GENERATE_FILE_START);

            string path = "";
            // The save dialog only appears when no save path is known yet; otherwise path stays
            // empty and the existing saveProjectPath is reused.
            if (string.IsNullOrEmpty(saveProjectPath))
            {
                path = FileUtils.SaveFileDialog(
                    IntesisPaths.PathSaveProject,
                    FileUtils.EDialogFilter.XblFiles,
                    "Save file", true, mProject.ConfigName, new string[] { PROJECT_EXTENSION });
            }

            if (!string.IsNullOrEmpty(path))
            {
                // A path chosen in the dialog becomes the project path, and its folder is passed
                // to SetSaveProjectPath.
                saveProjectPath = path;

                SetSaveProjectPath(Path.GetDirectoryName(saveProjectPath));
            }

            // Reached when the user cancelled the dialog and still no path exists; nothing is
            // sent.
            if (string.IsNullOrEmpty(saveProjectPath))
            {
                UpdateSendReceiveControlsStatus();
                return;
            }

            saveFileName = Path.GetFileName(saveProjectPath);
            SaveConfiguration(null, false);

            // If SaveConfiguration did not leave a file at the path, there is nothing to compress,
            // so the send stops here.
            if (!File.Exists(saveProjectPath))
            {
                UpdateSendReceiveControlsStatus();
                return;
            }

            // The project was just written to disk, so the selected tab no longer needs saving.
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);

            // Built from the in-memory project and the connected device; a null or empty result is
            // treated as a failed generation.
            byte[] projectData = JalvirixXBL.GenerateXBLFile(mProject, ConnectedDevice);

            if (projectData == null || projectData.Length == 0)
            {
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_unableGenerateXBL, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                UpdateSendReceiveControlsStatus();
                return;
            }

            byte[] zipedData = JalvirixXBL.CompressProjectFile(saveProjectPath, saveFileName);

            // The compressed saved file is limited to MAX_ZIPLENGHT bytes; the log entry records
            // both the limit and the actual length.
            if (zipedData.Length > MAX_ZIPLENGHT)
            {
                SessionLog.WriteWarning(string.Format("Zip Lenght is bigger than {0}. ZipLenght = {1}",
                    MAX_ZIPLENGHT, zipedData.Length.ToString()),
                    ActionTypes.Zip);
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_maxFileBytes, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                UpdateSendReceiveControlsStatus();
                return;
            }

            // The buffer holds the XBL bytes first and the compressed project right after them.
            // For example, 1,000 XBL bytes and 4,000 zip bytes give a 5,000-byte buffer with the
            // zip part starting at offset 1,000. TotalBytesSend receives the 5,000 for progress,
            // and the zip length is passed separately to SendCompleteFile.
            byte[] resultData = new byte[projectData.Length + zipedData.Length];
            if (sendReceiveFormSingle != null) sendReceiveFormSingle.TotalBytesSend = resultData.Length;
            System.Buffer.BlockCopy(projectData, 0, resultData, 0, projectData.Length);
            System.Buffer.BlockCopy(zipedData, 0, resultData, projectData.Length, zipedData.Length);

            if (sendReceiveFormSingle != null) sendReceiveFormSingle.UpdateSendReceiveStatus(Common_classes.Enums.SendStatusEnum.GENERATE_FILE_END);
            if (sendReceiveFormSingle != null) sendReceiveFormSingle.UpdateSendReceiveStatus(Common_classes.Enums.SendStatusEnum.SENDING_START);

            // Keep-alive is stopped before the transfer starts, and both completion handlers are
            // re-subscribed with the remove-then-add pattern.
            _mComm.StopKeepAlive();
            _mComm.CompleteSentOK -= CompleteSentOK;
            _mComm.CompleteSentNOK -= CompleteSentNOK;
            _mComm.CompleteSentOK += CompleteSentOK;
            _mComm.CompleteSentNOK += CompleteSentNOK;

            string projectDescription = mProject.ProjectDescription;
            string fileName = Path.GetFileNameWithoutExtension(saveFileName);

            // The name without its extension is cut to 63 characters and the description to 255.
            // The encoded text is then passed through TruncateString with the same limits, because
            // URL encoding can lengthen text: 'é' becomes "%C3%A9", six characters, so a
            // 63-character name of such letters grows to 378 before the second cut.
            int FilenameMaxLength = 63;
            int DescriptionMaxLength = 255;
            if (projectDescription.Length > DescriptionMaxLength)
                projectDescription = projectDescription.Substring(0, DescriptionMaxLength);
            if (fileName.Length > FilenameMaxLength)
                fileName = fileName.Substring(0, FilenameMaxLength);

            string filenameEncoded = TypeUtils.TruncateString(WebUtility.UrlEncode(fileName), FilenameMaxLength);
            string descriptionEncoded = TypeUtils.TruncateString(WebUtility.UrlEncode(projectDescription), DescriptionMaxLength);
            _mComm.SendCompleteFile(resultData, filenameEncoded, descriptionEncoded, zipedData.Length);
            // After the file has been handed to _mComm, the signals viewer is reinitialised with
            // false.
            InitializeSignalsViewer(false);
        }       

        private void UpdateSendReceiveControlsStatus()
        {
            // Resets the send/receive UI after an aborted send: the buttons follow
            // _mComm.Connected, the multi-gateway table is rebuilt, and the status panel is
            // hidden.
            if (sendReceiveFormSingle != null) sendReceiveFormSingle.SetSendReceiveButtonsConnected(_mComm.Connected);
            if (sendReceiveFormMultipe != null) sendReceiveFormMultipe.InitializeGatewaysTable();
            if (sendReceiveFormSingle != null) sendReceiveFormSingle.SetStatusPanelVisible(false);
        }

        private bool CheckProjectIsUpToDate()
        {
            // Returns true when no project file has been saved (saveFileName is null). It returns
            // false when the device's CfgFileDate differs from the saved file's last write time,
            // or when the device reports ExternalChanged as "Y". Any exception, including a date
            // that fits none of the formats, is logged and counts as not up to date.
            try
            {
                if (saveFileName is null)
                {
                    return true;
                }

                // The FileInfo is built from the full saved project path.
                FileInfo fInfo = new FileInfo(saveProjectPath);

                // Accepts day-first or year-first dates with '/' or '.' separators and a 24-hour
                // time; any other layout throws and goes to the catch block.
                DateTime iBoxCfgDate = DateTime.ParseExact(ConnectedDevice.CfgFileDate, (new[]
                {
                    "dd/MM/yyyy HH:mm:ss",
                    "dd.MM.yyyy HH:mm:ss",
                    "yyyy/MM/dd HH:mm:ss",
                    "yyyy.MM.dd HH:mm:ss",
                }),
                CultureInfo.InvariantCulture,
                DateTimeStyles.None);

                // Both times are compared through their default ToString text, so they only need
                // to match to the second; fractional seconds in LastWriteTime are ignored.
                if (iBoxCfgDate.ToString() != fInfo.LastWriteTime.ToString())
                {
                    return false;
                }

                if (ConnectedDevice.ExternalChanged == "Y")
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to get the CONFIGFILE date.", ex);
                return false;
            }
        }

        private void ReceiveComplete()
        {
            // sendReceiveFormSingle is used without a null check here, so it must exist before a
            // receive starts. Handlers are subscribed once each, and the request is sent only
            // after that.
            sendReceiveFormSingle.UpdateReceptionStatus(_mComm.totalReceptionBytes);

            _mComm.CompleteReceivedOK -= CompleteReceivedOK;
            _mComm.CompleteReceivedNOK -= CompleteReceivedNOK;
            _mComm.CompleteReceivedOK += CompleteReceivedOK;
            _mComm.CompleteReceivedNOK += CompleteReceivedNOK;

            _mComm.ReceiveCMPLTFile();
        }

        private void n_rowsAdd_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the row-count box behaves like clicking the insert-rows button.
            if(e.KeyCode == Keys.Return)
            {
                EventArgs eArg = new EventArgs();
                b_insertMultipleRows_Click(this, eArg);
            }
        }

        private void b_insertMultipleRows_Click(object sender, EventArgs e)
        {
            // Inserting is refused while disabled rows are hidden, because row positions in the
            // grid would not match the project's rows.
            if (mProject.HideDisabledRows)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_hiddenNotAvailable, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // isLoading is the flag ShowLoadingForm waits on; it is raised here before any row
            // work.
            isLoading = true;
            // A count of zero or less inserts nothing. The current row count plus the requested
            // count must not exceed MAX_SIGNALS_TABLE, and a request that would pass the limit is
            // refused whole rather than partly filled.
            if (n_rowsAdd.Value <= decimal.Zero) return;
            if (dgv_signals.Rows.Count + n_rowsAdd.Value > MAX_SIGNALS_TABLE)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxSignalsTable, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            UpdateSignalsStart();
            // When a cell is selected, mProject creates the rows at that cell's row index and the
            // grid refreshes from that index. The originally selected position, senderPos, is
            // selected again afterwards.
            if (dgv_signals.SelectedCells.Count > 0)
            {
                int senderPos = dgv_signals.SelectedCells[0].RowIndex;
                mProject.CreateRows(Convert.ToInt32(n_rowsAdd.Value), dgv_signals.SelectedCells[0].RowIndex);
                new EventHandler(UpdateSignalsGridView).Invoke(dgv_signals.SelectedCells[0].RowIndex.ToString(), e);
                dgv_signals.ClearSelection();
                // The first control in fl_specific_controls must be a Signals_Tab_Utils, or the
                // cast throws; a true result means there is a message to show the user.
                if (mProject.RowModificationPostActions(out string additionalMessage, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                {
                    MetroFramework.MetroMessageBox.Show(
                        System.Windows.Forms.Application.OpenForms[0],
                        additionalMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                dgv_signals.Rows[senderPos].Selected = true;
            }
            else
            {
                // With no selection, each new row is created with -1 and appended at the end, then
                // the grid is refreshed from row "0".
                for (int i = 0; i < n_rowsAdd.Value; i++)
                {
                    DataGridViewRow newRow = mProject.CreateNewRow(-1);
                    dgv_signals.Rows.Add(newRow);
                }
                new EventHandler(UpdateSignalsGridView).Invoke("0", e);
            }
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            dgv_signals.Focus();
        }

        private void ShowLoadingForm()
        {
            // Suspends grid layout and places the spinner 60 pixels left of the centre of the
            // narrower of the panel and the grid; an 800-pixel grid puts it at x = 340. The method
            // blocks the calling thread until isLoading is false, so that flag has to be cleared
            // from another thread.
            SetSuspendLayout(dgv_signals);

            if (p_signals.Width > dgv_signals.Width)
                SetControlLocation(mps_loading, new Point(dgv_signals.Width / 2 - 60,
                    mps_loading.Location.Y));
            else
                SetControlLocation(mps_loading, new Point(p_signals.Width / 2 - 60,
                    mps_loading.Location.Y));

            // Because of this half-second wait, the spinner never appears if loading ends within
            // 500 ms; otherwise it is shown again every 100 ms until isLoading drops.
            Thread.Sleep(500);

            while (isLoading)
            {
                SetControlVisible(mps_loading, true);
                Thread.Sleep(100);
            }

            SetControlVisible(mps_loading, false);
            SetResumeLayout(dgv_signals);
        }

        private bool CheckProject(bool sendProject)
        {
            // Stops at the first failure and returns false after showing a message and moving the
            // user to the cause; it returns true only when every step passes. sendProject adds
            // checks against the connected device and turns warnings into OK/Cancel choices. Here,
            // a row whose first cell has the (255, 163, 110) background is treated as an error
            // row, and the message shows its 1-based number.
            foreach (DataGridViewRow dataGridViewRow in dgv_signals.Rows)
            {
                if (dataGridViewRow.Cells[0].Style.BackColor == Color.FromArgb(255, 163, 110))
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_tableErrorObject + (dataGridViewRow.Index + 1), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    dgv_signals.ClearSelection();
                    dataGridViewRow.Selected = true;
                    return false;
                }
            }

            if (mProject.PasswordNeeded)
            {
                // If the project password fails TypeUtils.CheckPasswordIntegrity, this opens the
                // configuration tab. For single-gateway projects it also opens the gateway form's
                // change-password dialog.
                if (!TypeUtils.CheckPasswordIntegrity(mProject.ConfigPwd))
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_projectPwdNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ct_mainControlTab.SelectedTab = ct_mainControlTab.TabPages[1];
                    ct_configControlTab.SelectedTab = ct_configControlTab.TabPages[0];
                    if (!mProject.MultiGateway())
                        ((frmGateway)tabPage2.Controls[0].Controls[0]).b_changePwd_Click(null, null);
                    return false;
                }
            }

            int rowError = -1;
            // When the description restriction fails, the description dialog only opens if the
            // internal protocol is BACNET; for other protocols just the message and tab change
            // happen.
            if (!mProject.CheckBACDescriptionRestriction(ConnectedDevice, out string error, true) )
            {
                MetroFramework.MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ct_mainControlTab.SelectedTab = ct_mainControlTab.TabPages[1];
                ct_configControlTab.SelectedTab = ct_configControlTab.TabPages[1];
                if ((int)mProject._internalProtocol == (int)Internal_Protocol.BACNET)
                    ((frmInternalBacnet)p_configInternal.Controls[0]).b_bacDescription_Click(null, null);
                return false;
            }

            ErrorCheckProject CheckResult;


            // Short-circuit order means the Yes/No question only appears when both DALI checks
            // succeed. Answering No does not fail the check; the project simply keeps its current
            // signals.
            if (mProject.CheckCreateColourSingalsGroupBroadcastDALI(out var removingBroadcast, out var colorsToAdd) &&
                mProject.CheckGroupBroadcastColourSignals(removingBroadcast, colorsToAdd)&&
                MetroFramework.MetroMessageBox.Show(
                Application.OpenForms[0], Properties.Resources.updateBroadcastGroupSignalsDali,
                "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                mProject.CreateColourSingalsGroupBroadcastDALI(removingBroadcast, colorsToAdd);
            }

            // rowError comes back as a 0-based row index; the switch picks the message and the tab
            // or row to show for each error kind.
            if (!mProject.CheckProject(ref rowError, mProject.ConfigDHCP, out CheckResult, out error, out bool showWarning, out string warnigMessage))
            {
                switch (CheckResult)
                {
                    case ErrorCheckProject.GENERAL:
                    case ErrorCheckProject.LICENSE:
                        MetroFramework.MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case ErrorCheckProject.INTERNAL:
                        MetroFramework.MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ct_mainControlTab.SelectedTab = ct_mainControlTab.TabPages[1];
                        ct_configControlTab.SelectedTab = ct_configControlTab.TabPages[1];
                        // A password error opens the change-password dialog on the internal BACnet
                        // or BACnet router form, matching the internal protocol in use.
                        if (error == Protocols.BAC.Resources.error_check_Pwd && mProject._internalProtocol == Internal_Protocol.BACNET)
                        {
                            ((frmInternalBacnet)p_configInternal.Controls[0]).b_changePwd_Click(null, null);
                        }
                        else if (error == Protocols.BAC.Resources.error_check_Pwd && mProject._internalProtocol == Internal_Protocol.BACNETROUTER)
                        {
                            ((frmInternalBacnetRouter)p_configInternal.Controls[0]).b_changePwd_Click(null, null);
                        }
                            break;
                    case ErrorCheckProject.EXTERNAL:
                        MetroFramework.MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ct_mainControlTab.SelectedTab = ct_mainControlTab.TabPages[1];
                        ct_configControlTab.SelectedTab = ct_configControlTab.TabPages[2];

                        if (error == Protocols.BAC.Resources.error_check_Pwd && mProject._externalProtocol == External_Protocol.BACNET)
                        {
                            ((frmExternalBacnet)p_configExternal.Controls[0]).b_changePwd_Click(null, null);
                        }
                        break;
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_projectNoSignals, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    // For rowError 41 the message says object 42, and the loop selects the row
                    // whose first cell holds 42, since that column stores 1-based numbers. If 20
                    // rows are visible from index 0, then 41 lies outside 0..20, so the grid
                    // scrolls to index 41, as long as that row is visible.
                    case ErrorCheckProject.SIGNAL:
                        MetroFramework.MetroMessageBox.Show(this,
                            Properties.Resources.message_projectNOK + " " + error + ". " + Properties.Resources.message_CheckObject + " " + ((rowError) + 1),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        dgv_signals.ClearSelection();
                        foreach (DataGridViewRow row in dgv_signals.Rows)
                        {
                            if (Convert.ToInt32(row.Cells[0].Value) == (rowError) + 1)
                            {
                                int visibleRows = dgv_signals.DisplayedRowCount(true);
                                int firstRow = dgv_signals.FirstDisplayedScrollingRowIndex;
                                if (rowError < firstRow || rowError > (firstRow + visibleRows))
                                {
                                    if (dgv_signals.Rows[rowError].Visible)
                                        dgv_signals.FirstDisplayedScrollingRowIndex = (rowError);
                                }
                                row.Selected = true;
                            }
                        }
                        if (sendProject) ct_mainControlTab.SelectedTab = ct_mainControlTab.TabPages[2];
                        break;
                }
                return false;
            }
            else
            {
                // A warning alone does not fail a plain check: it is shown for information. When
                // sending, Cancel aborts the send.
                if (showWarning)
                {
                    if (!sendProject)
                    {
                        MetroFramework.MetroMessageBox.Show(this, warnigMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (MetroFramework.MetroMessageBox.Show(this.TopLevelControl, warnigMessage + Properties.Resources.message_continue,
                            "", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
                            != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
                if (sendProject)
                {
                    // Send-only checks against the connected device follow. Firmware
                    // incompatibility can be overridden with Yes. A true result from
                    // CheckLowLimitations blocks the send outright, and the security warning
                    // applies only when TCP or UDP is disabled and its message is non-empty.
                    if (!mProject.CheckBWCompatibility(ConnectedDevice))
                    {
                        if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_fwCompError, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return false;
                    }

                    warnigMessage = "";
                    if (mProject.CheckLowLimitations(ConnectedDevice, ref warnigMessage))
                    {
                        MetroFramework.MetroMessageBox.Show(this, warnigMessage, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    if (mProject.SecurityConfig.TcpDisabled || mProject.SecurityConfig.UdpDisabled)
                    {
                        warnigMessage = mProject.SecurityConfig.GetWarningMessage();
                        if (warnigMessage != "")
                        {
                            if (MetroFramework.MetroMessageBox.Show(this,warnigMessage,
                            "",MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                            {
                                return false;
                            }
                        }
                    }
                }
                // The LED behaviour warning is informational only and never changes the result.
                if (mProject.GetLedBehaviourWarning(out var led_warning))
                {
                    MetroFramework.MetroMessageBox.Show(this, led_warning, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return true;
            }
        }

        private void b_Check_Click(object sender, EventArgs e)
        {
            if (CheckProject(false))
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_ProjectOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Focus moves to the font-size button after the check, whatever the result.
            b_signalsFontSize.Focus();
        }

        private void dgv_signals_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Both values are compared as integers when both parse, so 9 sorts before 10;
            // otherwise string.Compare is used, which would put "10" before "9".
            int number = 0;
            if (int.TryParse(e.CellValue1.ToString(), out number) && int.TryParse(e.CellValue2.ToString(), out number))
            {
                int cell1 = int.Parse(e.CellValue1.ToString());
                int cell2 = int.Parse(e.CellValue2.ToString());
                e.SortResult = cell1.CompareTo(cell2);
            }
            else
            {
                e.SortResult = string.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            }
            // On ties in any column other than the first, rows are ordered by the integer in the
            // first column, so equal values keep a stable ID order.
            if (e.SortResult == 0 && e.Column.Name != dgv_signals.Columns[0].Name)
            {
                int id1 = int.Parse(dgv_signals.Rows[e.RowIndex1].Cells[dgv_signals.Columns[0].Name].Value.ToString());
                int id2 = int.Parse(dgv_signals.Rows[e.RowIndex2].Cells[dgv_signals.Columns[0].Name].Value.ToString());
                e.SortResult = id1.CompareTo(id2);
            }
            // Setting Handled makes the grid use this SortResult instead of its own comparison.
            e.Handled = true;
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Calls LoadProject with an empty path.
            LoadProject("");
        }

        public void StartUpdateEvent()
        {
            // The API manager is only started when apiManagerFinishedThread is set.
            if (apiManagerFinishedThread)
            {
                StartApiManager();
            }
        }

        private void link_Import_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadProjectFromV4();
        }

        private void link_language_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenLanguageSelector();
        }

        private void link_ImportUSB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadProjectFromUSBHost();
        }

        private static void SetUsbHostPath(string directoryInfo)
        {
            // A missing folder leaves the previous USB host default unchanged.
            if (Directory.Exists(directoryInfo))
            {
                IntesisPaths.PathUsbHost = directoryInfo;
            }
        }

        private void LoadProjectFromUSBHost()
        {
            // Shows the import error only when one was set; cancelled or declined imports leave
            // errorMessage empty and show nothing.
            LoadProjectFromUSBHost(out var errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MetroFramework.MetroMessageBox.Show(this, errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void LoadProjectFromUSBHost(out string errorMessage)
        {
            // Every path out of the method leaves errorMessage set, either empty or holding the
            // import-failure text; the caller reads it after the call returns.
            errorMessage = "";
            try
            {
                // A cancelled dialog gives a path File.Exists rejects, so the method returns
                // without a message.
                string importPath = FileUtils.OpenFileDialog("", FileUtils.EDialogFilter.UsbMapsProject, "Open file");

                if (File.Exists(importPath))
                {
                    // The 100-byte array is overwritten by GetXBLDataBytes on success and passed
                    // on to ReplaceCurrentProject later.
                    byte[] xblData = new byte[100];
                    if (!GetXBLDataBytes(importPath, ref xblData))
                    {
                        errorMessage = Properties.Resources.message_unableImportProject;
                        return;
                    }
                    // Only confirms the whole file can be read; its bytes are not used.
                    if(!GetHeaderDataBytes(importPath))
                    {
                        errorMessage = Properties.Resources.message_unableImportProject;
                        return;
                    }

                    byte[] projectData = new byte[100];
                    if (!GetProjectDataBytes(importPath, ref projectData))
                    {
                        errorMessage = Properties.Resources.message_unableImportProject;
                        return;
                    }

                    string projectFilePath = "";
                    // The extracted project bytes are written to a file whose path comes back in
                    // projectFilePath; a failure ends the import without a message.
                    if (!ProjectUtils.SaveProjectFileData(projectData, ref projectFilePath))
                    {
                        return;
                    }

                    // With no current project path, the user picks a target file. The extracted
                    // file is moved there and loaded, and its folder becomes the USB host default.
                    if (saveProjectPath == null)
                    {
                        string saveProjectFilePath = "";
                        var saveFilePath = FileUtils.SaveFileDialog(
                            IntesisPaths.PathUsbHost, 
                            FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }),
                            "Save file", 
                            mProject != null ? mProject.ConfigName : "", true);
                        if (!string.IsNullOrEmpty(saveFilePath))
                        {
                            saveProjectFilePath = saveFilePath;
                        }
                        else
                        {
                            return;
                        }

                        SetUsbHostPath(Path.GetDirectoryName(saveProjectFilePath));
                        // File.Move throws if the destination exists, so an existing file at the
                        // chosen path is deleted first.
                        if (File.Exists(saveProjectFilePath)) { File.Delete(saveProjectFilePath); };
                        File.Move(projectFilePath, saveProjectFilePath);
                        LoadProject(saveProjectFilePath);
                    }
                    else
                    {
                        DialogResult res = DialogResult.Cancel;
                        // Invoke shows the question on the form's own thread; res stays Cancel if
                        // the box is closed without Yes or No.
                        Invoke(new Action(() =>
                        {
                            res = MetroFramework.MetroMessageBox.Show(
                               this, Properties.Resources.message_downloadOKAsk,
                               "",
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Question);
                        }));

                        // Yes saves the downloaded project to a chosen file without loading it, so
                        // the open project stays as it is.
                        if (res == DialogResult.Yes)
                        {
                            string saveProjectFilePath;
                            var saveFilePath = FileUtils.SaveFileDialog(
                            IntesisPaths.PathUsbHost,
                            FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }),
                            "Save file", 
                            mProject.ConfigName, true);
                            if (!string.IsNullOrEmpty(saveFilePath))
                            {
                                saveProjectFilePath = saveFilePath;
                                SetUsbHostPath(Path.GetDirectoryName(saveFilePath));
                            }
                            else
                            {
                                return;
                            }
                            if (File.Exists(saveProjectFilePath)) { File.Delete(saveProjectFilePath); };
                            File.Move(projectFilePath, saveProjectFilePath);
                        }
                        else if (res == DialogResult.No)
                        {
                            // No leads to a second question: Yes replaces the current project with
                            // the extracted file and its XBL bytes, and anything else ends the
                            // import.
                            DialogResult res2 = DialogResult.Cancel;
                            Invoke(new Action(() =>
                            {
                                res2 = MetroFramework.MetroMessageBox.Show(
                                   this, Properties.Resources.message_replaceProject,
                                   "",
                                   MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Question);
                            }));
                            if (res2 == DialogResult.Yes)
                            {
                                importPath = projectFilePath;
                            }
                            else
                            {
                                return;
                            }

                            ReplaceCurrentProject(importPath, xblData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including failures in File.Move or the dialogs, is logged and
                // reported through errorMessage.
                errorMessage = Properties.Resources.message_unableImportProject;
                SessionLog.WriteError(Properties.Resources.message_unableImportProject, ex);
                return;
            }
        }

        private bool GetHeaderDataBytes(string importPath)
        {
            // Returns true if the whole file can be read; read errors are logged under the
            // GetXBLDataBytes label and give false.
            try
            {
                var binData = File.ReadAllBytes(importPath);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetXBLDataBytes: ", ex);
                return false;
            }
        }

        private bool GetXBLDataBytes(string importPath, ref byte[] xblData)
        {
            // Any exception from reading the file or from ProjectUtils.ExtractXBLDataFromComplete
            // makes this return false, leaving xblData unchanged.
            try
            {
                var binData = File.ReadAllBytes(importPath);
                xblData = ProjectUtils.ExtractXBLDataFromComplete(binData);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetXBLDataBytes: ", ex);
                return false;
            }
        }

        private bool GetProjectDataBytes(string importPath, ref byte[] projectData)
        {
            try
            {
                // The file bytes and this 362-byte length are both passed to
                // ProjectUtils.ExtractProjectData; any exception leaves projectData unchanged and
                // returns false.
                const int IBOX_CFG_HL_LENGTH = 362;
                var binData = File.ReadAllBytes(importPath);
                projectData = ProjectUtils.ExtractProjectData(binData, IBOX_CFG_HL_LENGTH);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetProjectDataBytes: ", ex);
                return false;
            }
        }
    }
}
