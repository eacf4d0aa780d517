/*
 * Fills the main window's tabs and answers the events raised by the forms embedded in them. The
 * send/receive and configuration tabs are rebuilt the same way: the old content is cleared, a
 * docked panel is added, and a child form is placed inside it as a non-top-level control, with its
 * callback events wired to handlers here. Those handlers act on the shared mProject, the _mComm
 * link and the diagnostic forms to save, check, send or reconfigure. The file also rebuilds the
 * signals grid from the project's columns and rows, shows or hides the external and extra
 * configuration tabs, reads and writes live values during diagnostics, and runs find and replace
 * over the signals grid. Several handlers rely on layout set up elsewhere in the file:
 * InitializeGatewaysArray needs sendReceiveFormMultipe to exist, and InternalExtraVisible expects
 * the gateway form as the first child of tabPage2's panel.
 */
using DeviceId;
using QuameTix.Forms;
using QuameTix.Forms.FindAndReplace;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;
using LorriVia;
using Ionic.Zip;
using Ookii.Dialogs.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmMain : MetroFramework.Forms.MetroForm
    {
        #region Send/Receive TAB

        /// <summary>
        /// Rebuilds the send/receive tab for a multi-gateway project, replacing whatever single or
        /// multi form it held before.
        /// </summary>
        private void SetMultiGatewaySendReceive()
        {

            tp_uploadDownload.Text = Properties.Resources.tabSendReceive_commissioning;

            // Clearing first leaves the new panel at Controls[0], which is the index the next
            // lines use to host the form.
            tp_uploadDownload.Controls.Clear();
            tp_uploadDownload.Controls.Add(new Panel() { Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right), Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204) } );

            // TopLevel must be false before a Form can be added to another control's collection;
            // WinForms throws on a top-level form.
            sendReceiveFormMultipe = new Forms.frmSendMulti(mProject, _mComm, ConnectedDevice, mServer) { TopLevel = false };

            tp_uploadDownload.Controls[0].Controls.Add(sendReceiveFormMultipe);
            
            sendReceiveFormMultipe.Dock = DockStyle.Fill;

            // Removing each handler before adding it keeps one subscription if the same instance
            // is wired again; on a new instance the removal does nothing.
            sendReceiveFormMultipe.SaveProjectCallback -= SaveProjectCallback;
            sendReceiveFormMultipe.SaveProjectCallback += SaveProjectCallback;

            sendReceiveFormMultipe.DisconnectCallback -= DisconnectFromDevice;
            sendReceiveFormMultipe.DisconnectCallback += DisconnectFromDevice;

            sendReceiveFormMultipe.InitDiagnosticCallback -= InitDiagnosticCallback;
            sendReceiveFormMultipe.InitDiagnosticCallback += InitDiagnosticCallback;
            
            // An embedded form stays hidden until Show is called, even when docked inside the
            // panel.
            sendReceiveFormMultipe.Show();
        }

        /// <summary>
        /// Rebuilds the send/receive tab for a single gateway. This form also gets the log, and it
        /// raises more callbacks than the multi form because sends, receives and project checks are
        /// routed back here.
        /// </summary>
        private void SetSingleGatewaySendReceive()
        {

            tp_uploadDownload.Text = Properties.Resources.tabSendReceive_send;

            tp_uploadDownload.Controls.Clear();
            tp_uploadDownload.Controls.Add(new Panel() { Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right), Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204) });

            
            // The field now points to the new form. The single-gateway paths of
            // SaveProjectCallback and frmMain_KeyDown reach the embedded form through this field.
            sendReceiveFormSingle = new Forms.frmSendSingle(mProject, _mComm, ConnectedDevice, mServer, mLog) { TopLevel = false };
            
            tp_uploadDownload.Controls[0].Controls.Add(sendReceiveFormSingle);
            
            sendReceiveFormSingle.Dock = DockStyle.Fill;
            
            sendReceiveFormSingle.SendStringCallback -= SendStringCallback;
            sendReceiveFormSingle.SendStringCallback += SendStringCallback;

            sendReceiveFormSingle.SendCompleteCallback -= SendCompleteCallback;
            sendReceiveFormSingle.SendCompleteCallback += SendCompleteCallback;

            sendReceiveFormSingle.ReceiveCompleteCallback -= ReceiveCompleteCallback;
            sendReceiveFormSingle.ReceiveCompleteCallback += ReceiveCompleteCallback;
            
            sendReceiveFormSingle.CheckProjectCallback -= CheckProjectCallback;
            sendReceiveFormSingle.CheckProjectCallback += CheckProjectCallback;

            sendReceiveFormSingle.CheckProjectUpdatedCallback -= CheckProjectUpdatedCallback;
            sendReceiveFormSingle.CheckProjectUpdatedCallback += CheckProjectUpdatedCallback;

            sendReceiveFormSingle.EnableDisableToolboxCallback -= EnableDisableToolboxCallback;
            sendReceiveFormSingle.EnableDisableToolboxCallback += EnableDisableToolboxCallback;

            sendReceiveFormSingle.ForceStopRefreshCallback -= ForceStopRefreshCallback;
            sendReceiveFormSingle.ForceStopRefreshCallback += ForceStopRefreshCallback;

            sendReceiveFormSingle.SaveProjectCallback -= SaveProjectCallback;
            sendReceiveFormSingle.SaveProjectCallback += SaveProjectCallback;

            sendReceiveFormSingle.Show();

        }

        /// <summary>
        /// Raised by either send form when the project must be saved first. With no save path yet,
        /// the user is asked for one. Cancelling the dialog blocks receiving and refreshes the
        /// controls without saving; otherwise the configuration is written and the selected tab
        /// loses its need-save mark.
        /// </summary>
        private void SaveProjectCallback(object sender, EventArgs e)
        {
            if (saveProjectPath == null)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_needSave, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The dialog opens in the saved-projects folder, filtered to the project
                // extension, with the configuration name proposed as the file name.
                string fileName = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }), "Save file", mProject.ConfigName, true);
                if (!string.IsNullOrEmpty(fileName))
                {
                    saveProjectPath = fileName;
                    // The chosen folder is stored so the next save dialog opens there.
                    SetSaveProjectPath(Path.GetDirectoryName(saveProjectPath));
                }
                else
                {
                    // The null check is needed because the multi-gateway form raises this callback
                    // too, and sendReceiveFormSingle may never have been created.
                    if (sendReceiveFormSingle!=null)
                        sendReceiveFormSingle.CanReceive = false;

                    UpdateSendReceiveControlsStatus();
                    return;
                }

            }

            string configName = Path.GetFileName(saveProjectPath);
            SaveConfiguration(null, false);
            // The need-save mark is cleared for whichever main tab is selected, not for a fixed
            // tab.
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);

            // If no file exists at the path after saving, the send/receive controls are refreshed
            // so they reflect a project that is still not on disk.
            if (!File.Exists(saveProjectPath))
            {

                UpdateSendReceiveControlsStatus();

            }
        }

        /// <summary>
        /// Stops the diagnostic grid's refresh only when that form exists and the link is still
        /// connected; otherwise nothing is done.
        /// </summary>
        private void ForceStopRefreshCallback(object sender, EventArgs e)
        {
            if (_frmDiagnosticSignals != null)
            {
                if (_mComm.Connected)
                {
                    _frmDiagnosticSignals.ForceStopRefreshValues();
                }
            }
        }

        /// <summary>
        /// The send form passes the wanted state as a boxed bool in sender, not as the control. Any
        /// other sender type makes the cast throw.
        /// </summary>
        private void EnableDisableToolboxCallback(object sender, EventArgs e)
        {
            if (_frmDiagnosticBox == null)
                return;

            if ((bool)sender)
            {
                _frmDiagnosticBox.EnableBar();
            }
            else
            {
                _frmDiagnosticBox.DisableBar();
            }
        }

        /// <summary>
        /// The send form passes a CheckEventArgs. Setting Cancel tells it to stop because the
        /// project check failed.
        /// </summary>
        private void CheckProjectCallback(object sender, EventArgs e)
        {
            if (!CheckProject(true))
            {
                ((Forms.frmSendSingle.CheckEventArgs)e).Cancel = true;
            }
        }

        /// <summary>
        /// Here the cancel is set when the project is already up to date, which is the opposite of
        /// CheckProjectCallback.
        /// </summary>
        private void CheckProjectUpdatedCallback(object sender, EventArgs e)
        {
            if (CheckProjectIsUpToDate())
            {
                ((Forms.frmSendSingle.CheckEventArgs)e).Cancel = true;
            }
        }
        /// <summary>
        /// sender is a two-element bool array. Element 0 asks for the time to be set and element 1
        /// for the consumption to be reset. Each of the four combinations picks one completion
        /// routine; for example {true, false} runs SetTimeAndSendComplete.
        /// </summary>
        private void SendCompleteCallback(object sender, EventArgs e)
        {
            bool[] result = (bool[])sender;

            if (result[0] && result[1])
            {
                SetTimeResetConsumptionAndSendComplete();
            }
            else if(!result[0] && result[1])
            {
                ResetConsumptionAndSendComplete();
            }
            else if (result[0] && !result[1])
            {
                SetTimeAndSendComplete();
            }
            else if (!result[0] && !result[1])
            {
                SendComplete();
            }
        }

        private void ReceiveCompleteCallback(object sender, EventArgs e)
        {
            ReceiveComplete();
        }

        /// <summary>
        /// The string to send travels in sender and is forwarded unchanged.
        /// </summary>
        private void SendStringCallback(object sender, EventArgs e)
        {
            SendStringToDevice((string)sender);
        }
       

        #endregion

        #region Config Tab

         

        /// <summary>
        /// Rebuilds the configuration tab with the single-gateway form. frmGateway ends up at
        /// tabPage2.Controls[0].Controls[0], the place InternalExtraVisible casts from.
        /// </summary>
        private void SetSingleGatewayConfig()
        {
            tabPage2.Controls.Clear();
            tabPage2.Controls.Add(new Panel() { Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right), Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204) });

            frmGateway frmSingleGateway = new frmGateway(mProject) { TopLevel = false };
            tabPage2.Controls[0].Controls.Add(frmSingleGateway);

            frmSingleGateway.Dock = DockStyle.Fill;

            frmSingleGateway.ChangeMadeCallback -= UpdateConfigSingleGatewayConfig;
            frmSingleGateway.ChangeMadeCallback += UpdateConfigSingleGatewayConfig;

            frmSingleGateway.UsbHostConfigCallback -= UsbHostConfig;
            frmSingleGateway.UsbHostConfigCallback += UsbHostConfig;

            frmSingleGateway.TimeConfigCallback -= TimeConfig;
            frmSingleGateway.TimeConfigCallback += TimeConfig;

            frmSingleGateway.SecurityConfigCallback -= SecurityConfigl;
            frmSingleGateway.SecurityConfigCallback += SecurityConfigl;

            frmSingleGateway.InternalExtraCallback -= InternalExtraConfig;
            frmSingleGateway.InternalExtraCallback += InternalExtraConfig;

            frmSingleGateway.InternalSummaryCallback -= InternalExtraSummary;
            frmSingleGateway.InternalSummaryCallback += InternalExtraSummary;

            frmSingleGateway.IpChangedCallback -= ConfigIpChanged;
            frmSingleGateway.IpChangedCallback += ConfigIpChanged;

            frmSingleGateway.WiringDiagramCallback -= WiringDiagram;
            frmSingleGateway.WiringDiagramCallback += WiringDiagram;

            frmSingleGateway.Show();
        }

        /// <summary>
        /// When the gateway's IP changes, both option panels are reloaded. The internal panel must
        /// hold a child, because Controls[0] throws on an empty collection; the external panel is
        /// optional.
        /// </summary>
        private void ConfigIpChanged(object sender, EventArgs e)
        {
            mProject.LoadInternalConfigOptions(p_configInternal.Controls[0]);
            if (p_configExternal.Controls.Count > 0)
            {
                mProject.LoadExternalConfigOptions(p_configExternal.Controls[0]);
            }
        }

        /// <summary>
        /// sender carries an optional bool. Null means the signals are kept, and true means they
        /// are rebuilt. Either way the selected tab is marked as needing a save.
        /// </summary>
        private void UpdateConfigSingleGatewayConfig(object sender, EventArgs e)
        {
            Boolean recreateSignals = false;
            if (sender != null)
            {
                recreateSignals = (bool)sender;
            }
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            
            
            if(recreateSignals)
            {
                // UpdateSignalsGridView is called directly with an empty string as sender, passing
                // the original event args through.
                new System.EventHandler(UpdateSignalsGridView).Invoke("", e);
            }
        }

        /// <summary>
        /// Runs after a gateway is added or deleted. The gateway arrays behind the internal and, if
        /// present, external panels are rebuilt first, then the send table, then the project's
        /// gateways. sendReceiveFormMultipe must already exist, or this throws.
        /// </summary>
        private void InitializeGatewaysArray(object sender, EventArgs e)
        {
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            mProject.InitializeInternalGatewaysArray(p_configInternal.Controls[0]);
            if (p_configExternal.Controls.Count > 0)
            {
                mProject.InitializeExternalGatewaysArray(p_configExternal.Controls[0]);
            }
            sendReceiveFormMultipe.InitializeGatewaysTable();
            mProject.InitializeGateways();
        }

        /// <summary>
        /// Does the same as UpdateConfigSingleGatewayConfig, for edits made in the multi-gateway
        /// form.
        /// </summary>
        private void UpdateConfigMultiGatewayConfig(object sender, EventArgs e)
        {
            Boolean recreateSignals = false;
            if (sender != null)
            {
                recreateSignals = (bool)sender;
            }
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            if(recreateSignals)
            {
                new System.EventHandler(UpdateSignalsGridView).Invoke("", e);
            }
        }

        /// <summary>
        /// sender is the selected gateway's name, which is pushed to the internal panel and, when
        /// one is loaded, to the external panel.
        /// </summary>
        private void SelectedMultiGatewayConfig(object sender, EventArgs e)
        {
            string selectedGatewayName = (string)sender;
            mProject.UpdateInternalSelectedGateway(p_configInternal.Controls[0], selectedGatewayName);
            if (p_configExternal.Controls.Count > 0)
            {
                mProject.UpdateExternalSelectedGateway(p_configExternal.Controls[0], selectedGatewayName);
            }
        }

        /// <summary>
        /// Rebuilds the configuration tab with the multi-gateway form. Adding and deleting a
        /// gateway both go to the same re-initialisation handler.
        /// </summary>
        private void SetMultiGatewayConfig()
        {
            tabPage2.Controls.Clear();
            tabPage2.Controls.Add(new Panel() { Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right), Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204) });

            frmMultiGateway frmMultiGateway = new frmMultiGateway(mProject) { TopLevel = false };
            tabPage2.Controls[0].Controls.Add(frmMultiGateway);

            frmMultiGateway.Dock = DockStyle.Fill;

            frmMultiGateway.GatewayModifiedCallback -= UpdateConfigMultiGatewayConfig;
            frmMultiGateway.GatewayModifiedCallback += UpdateConfigMultiGatewayConfig;

            frmMultiGateway.GatewayAddedCallback -= InitializeGatewaysArray;
            frmMultiGateway.GatewayAddedCallback += InitializeGatewaysArray;

            frmMultiGateway.GatewayDeletedCallback -= InitializeGatewaysArray;
            frmMultiGateway.GatewayDeletedCallback += InitializeGatewaysArray;

            frmMultiGateway.GatewaySelectedCallback -= SelectedMultiGatewayConfig;
            frmMultiGateway.GatewaySelectedCallback += SelectedMultiGatewayConfig;

            frmMultiGateway.Show();
        }

        /// <summary>
        /// The external tab is expected at index 2. With the DUMMY protocol it is removed, but only
        /// if it actually sits there. Otherwise it is appended when just two pages remain, which
        /// puts it back at index 2. For example, pages {A, B, external} become {A, B} under DUMMY.
        /// </summary>
        private void ManageDummyProtocol()
        {
            if (mProject._externalProtocol == External_Protocol.DUMMY)
            {
                if (ct_configControlTab.TabPages.Count > 2 && ct_configControlTab.TabPages[2] == externalTabPage)
                {
                    ct_configControlTab.TabPages.RemoveAt(2);
                }
            }
            else
            {
                if (ct_configControlTab.TabPages.Count == 2)
                {
                    ct_configControlTab.TabPages.Add(externalTabPage);
                }
            }
        }

        /// <summary>
        /// Syncs the extra-protocol UI with the project. The extra tab is appended only when
        /// exactly three pages exist, so it lands at index 3 and gets the project's tab name. Once
        /// extra is disabled, it is removed whenever three or more pages exist. When the protocol
        /// is not offered at all, the tab and the internal extra controls are hidden.
        /// </summary>
        private void ManageExtraProtocol()
        {
            if (JalvirixOem.ExtraProtocoAvailable)
            {
                
                if (mProject.InternalExtraProtocol == InternalExtra_Protocol.NONE)
                {
                    InternalExtraVisible(false);
                }
                else
                {
                    InternalExtraVisible(true);
                }

                // After ManageDummyProtocol has removed the external tab only two pages remain, so
                // this branch does not add the extra tab.
                if (mProject.ExtraEnabled() && ct_configControlTab.TabPages.Count == 3)
                {
                    ct_configControlTab.TabPages.Add(extraTabPage);
                    ct_configControlTab.TabPages[3].Text = mProject.GetExtraTabName();

                }
                else if (!mProject.ExtraEnabled() && ct_configControlTab.TabPages.Count >= 3)
                {
                    
                    ct_configControlTab.TabPages.Remove(extraTabPage);

                }

                if (mProject.ExtraEnabled())
                {
                    // While extra is enabled, the extra panel is refilled on every call with a
                    // freshly loaded form. That form is shown before its options are loaded into
                    // it.
                    p_configExtra.Controls.Clear();
                    p_configExtra.Controls.Add(mProject.LoadExtraMBSForm());
                    p_configExtra.Controls[0].Show();
                    mProject.LoadExtraConfigOptions(p_configExtra.Controls[0]);

                }
            }
            else
            {
                InternalExtraVisible(false);
                ct_configControlTab.TabPages.Remove(extraTabPage);
            }

        }

        /// <summary>
        /// Only the single-gateway form has internal extra controls; in multi-gateway mode this
        /// does nothing.
        /// </summary>
        private void InternalExtraVisible(Boolean visible)
        {
            if (!mProject.MultiGateway())
            {
                ((frmGateway)tabPage2.Controls[0].Controls[0]).SetInternalExtraVisible(visible);
            }
        }

        #endregion

        #region Options/tools

        /// <summary>
        /// Sets which signal-tab tools are visible. Import follows ImportAvailable. Projects with
        /// fixed rows hide every tool that adds, removes or reorders rows, including the row-count
        /// box.
        /// </summary>
        private void InitializeProjectOptions()
        {

            fl_signals.Visible = true;

            if (mProject.ImportAvailable())
                b_import.Visible = true;
            else
                b_import.Visible = false;



            b_Check.Visible = true;
            b_moveDown.Visible = !mProject.IsFixedRows();
            b_moveUp.Visible = !mProject.IsFixedRows();
            b_deleteRow.Visible = !mProject.IsFixedRows();
            b_insertMultipleRows.Visible = !mProject.IsFixedRows();
            b_insertRow.Visible = !mProject.IsFixedRows();
            n_rowsAdd.Visible = !mProject.IsFixedRows();

            ManageOptionUpdateToS700(mProject.HasS700ProjectAvailable);
        }

        /// <summary>
        /// Acts only when the wanted state differs from the Enabled flag of ts_updateProject. The
        /// update entry and its two separators are always hidden or shown together.
        /// </summary>
        private void ManageOptionUpdateToS700(Boolean optionEnabled)
        {
            if(!optionEnabled && projectToolStripMenuItem.DropDownItems["ts_updateProject"].Enabled)
            {
                HideDropDownItem("ts_updateProject");
                HideDropDownItem("ts_separator1");
                HideDropDownItem("ts_separator2");
            }
            else if(optionEnabled && !projectToolStripMenuItem.DropDownItems["ts_updateProject"].Enabled)
            {
                ShowDropDownItem("ts_updateProject");
                ShowDropDownItem("ts_separator1");
                ShowDropDownItem("ts_separator2");
            }
        }
        


        #endregion

        #region Signals TAB

        /// <summary>
        /// Returns false after logging and showing an invalid-project message if the rows cannot be
        /// built or anything throws. The finally block re-arms isReadyForUpdate on every path,
        /// including the early false return.
        /// </summary>
        private Boolean InitializeSignalsStructure()
        {
            // A refresh of the grid (LoadSignals) waits while the rows are built here: a project
            // that rebuilds its signals below (OCPP) starts one, and the window runs its calls
            // while it adds the rows, which mixed the two loads' rows and failed the open with
            // "Collection was modified".
            isReadyForUpdate = false;
            try
            {

                dgv_signals.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                dgv_signals.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;

                // The edit of the project shown before is dropped and no cell stays current:
                // Mono moves a current cell along as each row is removed and fails on the rows
                // already gone, which failed the open with "Invalid project."
                dgv_signals.CancelEdit();
                dgv_signals.CurrentCell = null;

                //Clear columns and rows
                while (dgv_signals.Rows.Count > 0)
                {
                    // Rows are removed one at a time from the front before the columns, so no row
                    // is left without its columns.
                    dgv_signals.Rows.RemoveAt(0);
                }
                while (dgv_signals.Columns.Count > 0)
                {
                    dgv_signals.Columns.RemoveAt(0);
                }

                // Columns are built before any row is added so that each new row has matching
                // cells.
                CreateColumnsStructure();

                // Signals are recreated for the stored header version before the grid is
                // populated, so the rows come from the updated signals.
                if (mProject.NeedRecreateSignals(mProject.HeaderVersion))
                {
                    mProject.RecreateSignals(mProject.HeaderVersion);
                }

                //Add rows data
                List<DataGridViewRow> newRows;

                string errorMessage = "";

                // The project builds the rows outside the grid and reports failure through its
                // return value and errorMessage. The rows are then added one by one.
                if (mProject.PopulateSignalsGridView(out newRows, out errorMessage))
                {
                    foreach (DataGridViewRow row in newRows)
                    {
                        dgv_signals.Rows.Add(row);
                    }
                }
                else
                {
                    SessionLog.WriteError("Error loading Signals: " + errorMessage,0);
                    // The first open form is used as the owner of the message box.
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error loading signal structure", e);
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                isReadyForUpdate = true;
            }
            return true;
        }

        /// <summary>
        /// Adds the internal columns, then the external ones, then the project-specific ones when
        /// conversions are on. Internal and external columns already in the grid are skipped, but
        /// specific columns are added without that check. Errors are logged and not rethrown, so
        /// the grid can be left partly built while the caller carries on.
        /// </summary>
        private void CreateColumnsStructure()
        {

            dgv_signals.ShowCellToolTips = false;

            try
            {
                foreach (DataGridViewColumn dgvcolumn in mProject.GetInternalColumnHeaders())
                {

                    dgvcolumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;

                    if (dgvcolumn.ContextMenuStrip != null)
                    {
                        // A column's context menu writes the clicked item's text into the selected
                        // cells through ContextMenuItemClicked.
                        dgvcolumn.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuItemClicked);
                    }

                    if(!dgv_signals.Columns.Contains(dgvcolumn))
                        dgv_signals.Columns.Add(dgvcolumn);
                }

                foreach (DataGridViewColumn dgvcolumn in mProject.GetExternalColumnHeaders())
                {
                    dgvcolumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;

                    if (dgvcolumn.ContextMenuStrip != null)
                    {
                        dgvcolumn.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuItemClicked);
                    }

                    if (!dgv_signals.Columns.Contains(dgvcolumn))
                        dgv_signals.Columns.Add(dgvcolumn);
                }

                if (mProject.ConversionsEnabled())
                {

                    foreach (DataGridViewColumn dgvColumn in mProject.GetSpecificColumnHeaders())
                    {
                        dgv_signals.Columns.Add(dgvColumn);
                        dgvColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
                    }

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error when creating columns structure dynamically", ex);
            }
        }

        /// <summary>
        /// Needs at least one selected cell, because SelectedCells[0] throws otherwise. If the
        /// selection spans more than one column, for example columns 3 and 4, no cell is changed.
        /// </summary>
        private void ContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int colIndex = dgv_signals.SelectedCells[0].ColumnIndex;

            if (dgv_signals.SelectedCells.Cast<DataGridViewCell>().ToList().Exists(x => x.ColumnIndex != colIndex))
            {
                //We don't want to paste on selections with different column indexes
                return;
            }

            foreach (DataGridViewCell cell in dgv_signals.SelectedCells)
            {
                cell.Value = e.ClickedItem.Text;
            }
        }

        #endregion

        #region signals diagnostic

        /// <summary>
        /// Writes one value to the device while the link is up. The row's number comes from column
        /// 0 of the diagnostic grid, which is one-based: a 5 there gives project index 4. When
        /// sender has the form "a;b", a is the value and b the last argument; with no semicolon,
        /// "16" is passed instead.
        /// </summary>
        private void ModifyValueRequest(object s, EventArgs eArgs)
        {

            DataGridViewCellEventArgs e = (DataGridViewCellEventArgs)eArgs;

            if (_mComm.Connected)
            {

                string completeString = (string)s;
                string line = "";

                int uaNum;


                uaNum = Convert.ToInt32(_frmDiagnosticSignals.dgv_signals.Rows[e.RowIndex].Cells[0].Value);
                int index = (uaNum - 1);

                

                // Only the first two parts of the split are used; any text after a second
                // semicolon is ignored.
                if (completeString.Contains(";"))
                    line = mProject.CreateUpdateValueLine(completeString.Split(';')[0], e.RowIndex, e.ColumnIndex, index, completeString.Split(';')[1]);
                else
                    line = mProject.CreateUpdateValueLine(completeString, e.RowIndex, e.ColumnIndex, index, "16");
                
                // An empty line means the project built nothing to send, so nothing is written.
                if (line != "")
                {
                    // The first character chooses which viewer echoes the line. "0" goes to the
                    // internal viewer and "1" to the external one. "2" goes to the external viewer
                    // only when the extra viewer is in use; without it the line is still sent,
                    // just not echoed.
                    if (line.StartsWith("0"))
                    {
                        _frmDiagnosticInternal.WriteInformation("< " + line, true);
                    }
                    else if(line.StartsWith("1"))
                    {
                        _frmDiagnosticExternal.WriteInformation("< " + line, true);
                    }
                    else if (line.StartsWith("2") && mProject.UseExtraProtocolViewer)
                    {
                        _frmDiagnosticExternal.WriteInformation("< " + line, true);
                    }
                    

                    _mComm.SendString(line, false);
                }
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_unableModify, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        /// <summary>
        /// Runs only while connected and while the diagnostic form is in updating mode. sender is
        /// the grid's row collection. The rows are read on a new thread, so the waits in
        /// UpdateDiagnosticValues do not block the window.
        /// </summary>
        private void UpdateAllValuesRequest(object s, EventArgs eArgs)
        {
            if (_mComm.Connected)
            {
                if (_frmDiagnosticSignals.IsUpdating)
                {
                    DataGridViewRowCollection allRows = (DataGridViewRowCollection)s;
                    var t = new Thread(() =>
                    {
                        UpdateDiagnosticValues(allRows);
                    });
                    t.Start();

                }
            }
        }

        /// <summary>
        /// For each row, the ask lines for its zero-based signal index are built and sent. Before
        /// each send it waits up to five times 50 ms, 250 ms in all, for sendMutex to become true.
        /// Once that wait ends it sends anyway and sets the flag to false to mark a send in
        /// progress.
        /// </summary>
        private void UpdateDiagnosticValues(DataGridViewRowCollection allRows)
        {
            //Show information
            foreach (DataGridViewRow line in allRows)
            {
                int uaNum;


                uaNum = Convert.ToInt32(line.Cells[0].Value);
                int index = (uaNum - 1);

                //Get lines to ask
                string[] askLines = mProject.CreateAskValueLines(index);

                foreach (string sendLine in askLines)
                {
                    if (sendLine != "")
                    {


                        int counter = 0;

                        while (!sendMutex && counter < 5)
                        {             //this mutex is to wait until sending other message to go on.
                            Thread.Sleep(50);
                            counter++;
                        }

                        // If updating is switched off during the wait, it returns at once. The
                        // final reset of the updating state is then skipped.
                        if (!_frmDiagnosticSignals.IsUpdating)
                        {
                            return;
                        }

                        sendMutex = false;

                        if (sendLine.StartsWith("0"))
                        {
                            _frmDiagnosticInternal.WriteInformation("< " + sendLine, true);
                        }
                        else if (sendLine.StartsWith("1"))
                        {
                            _frmDiagnosticExternal.WriteInformation("< " + sendLine, true);
                        }
                        else if (sendLine.StartsWith("2") && mProject.UseExtraProtocolViewer)
                        {
                            _frmDiagnosticExternal.WriteInformation("< " + sendLine, true);
                        }

                        _mComm.SendString(sendLine, false);
                    }
                }
            }

            // Reached only after every row has been sent; the diagnostic form then leaves updating
            // mode.
            _frmDiagnosticSignals.IsUpdating = false;
            _frmDiagnosticSignals.SetNotUpdating();
        }


        #endregion

        

        #region diagnostic information

        /// <summary>
        /// Column 1 of each row gets the value DeviceUtils returns for that row's index and the
        /// device.
        /// </summary>
        private void FillDeviceInformationDataGrid(DiscoveredDevice device)
        {
            // The gateway's lines come on the link's thread: the grid is filled on the window's
            // thread (written from the link's, it failed with "Collection was modified" while the
            // window drew it).
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => FillDeviceInformationDataGrid(device)));
                return;
            }
            for (int index = 0; index < dgv_deviceInfo.Rows.Count; index++ )
            {
                dgv_deviceInfo.Rows[index].Cells[1].Value = DeviceUtils.ReturnCellValue(dgv_deviceInfo.Rows[index].Index, device);
            }
            dgv_deviceInfo.ClearSelection();
        }

        /// <summary>
        /// Every value is reset to "-" when no device information is available.
        /// </summary>
        private void FillDeviceInformationDataGridWithDefault()
        {
            for (int index = 0; index < dgv_deviceInfo.Rows.Count; index++)
            {
                dgv_deviceInfo.Rows[index].Cells[1].Value = "-";
            }

            dgv_deviceInfo.ClearSelection();
        }

        #endregion

        #region mainForm events
        /// <summary>
        /// With a project open, Ctrl+Alt+D toggles debug mode and Ctrl+F opens the search form.
        /// Because the first test includes Alt, Ctrl+Alt+F also reaches the search branch.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt && e.KeyCode == Keys.D && mProject!=null)
            {
                isDebugMode = !isDebugMode;
                ManageOptionLogFldr();
                ManageAllLanguages();
                // In single-gateway mode sendReceiveFormSingle must already exist, or this call
                // throws.
                if (!mProject.MultiGateway())
                    sendReceiveFormSingle.EnableDisableSaveXbl(sender, e);

                // For these two application IDs, the USB connection option flips between shown and
                // hidden, based on whether it is currently enabled.
                if(mProject.ApplicationID == AppId.IBOX_MBTCP_DALI_i || mProject.ApplicationID == AppId.SCY_1DALI)
                {
                    if(!rb_connectionUSB.Enabled)
                    {
                        rb_connectionUSB.Visible = true;
                        rb_connectionUSB.Enabled = true;
                    }
                    else
                    {
                        rb_connectionUSB.Visible = false;
                        rb_connectionUSB.Enabled = false;
                    }
                }

                // Each panel gets the support-mode flag only if it has a loaded child form.
                if(p_configInternal.Controls.Count >0)
                    mProject.ActiveInternalSupportMode(p_configInternal.Controls[0], isDebugMode);
                if (p_configExternal.Controls.Count > 0)
                    mProject.ActiveSupportMode(p_configExternal.Controls[0], isDebugMode);
            }
            else if(e.Control && e.KeyCode == Keys.F && mProject != null)
            {
                LoadSearchForm();
            }
        }

        /// <summary>
        /// Only one search form exists at a time: a new one is created only when none exists or the
        /// last was disposed, and a live one is left as it is. Its position is worked out from the
        /// main window's size alone. For example, a 1000×700 window and a 400×200 form give (300,
        /// 400).
        /// </summary>
        private void LoadSearchForm()
        {
            if (_frmSearch == null || _frmSearch.IsDisposed)
            {
                _frmSearch = new frmSearch();
                _frmSearch.FindNextCallback += new EventHandler<MyEventArgs>(FindNextCallback);
                _frmSearch.FindAllCallback += new EventHandler<MyEventArgs>(FindAllCallback);
                _frmSearch.ResetFilters += new EventHandler<MyEventArgs>(ResetFilterCallback);
                _frmSearch.ReplaceAllCallback += new EventHandler<MyEventArgs>(ReplaceAllCallback);
                _frmSearch.ReplaceCallback += new EventHandler<MyEventArgs>(ReplaceCallback);


                _frmSearch.StartPosition = FormStartPosition.Manual;
                _frmSearch.SetTab(ct_mainControlTab.SelectedIndex);

                int xmainpos = this.Size.Width / 2 - _frmSearch.Size.Width / 2;
                int ymainpos = this.Size.Height / 2 - _frmSearch.Size.Height / 2 + 150;
                _frmSearch.Location = new Point(xmainpos, ymainpos);

                _frmSearch.Show(this);

                // The list of highlighted controls starts empty with each new search form.
                highlightedControls = new List<Control>();


            }
        }

        /// <summary>
        /// sender is the search text, Args[0] the replacement and Args[1] the case flag. All
        /// matches are validated first, so one invalid result changes nothing. After that, every
        /// writable match in a visible column other than 0 and 1 is replaced and coloured yellow.
        /// Matches in read-only cells only produce a message.
        /// </summary>
        private void ReplaceAllCallback(object sender, MyEventArgs e)
        {
            string searchText = (string)sender;
            string replaceText = (string)e.Args[0];
            bool caseSensitive = (bool)e.Args[1];

            if (string.IsNullOrEmpty(searchText))
                return;

            string errorMessage;
            int totalElements;

            if (!CheckValidValues(searchText, replaceText, caseSensitive, out errorMessage, out totalElements))
            {
                _frmSearch.SetReplaceInformation(errorMessage, true);
                return;
            }

            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                DataGridViewCell replaced = null;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    int colIndex = cell.ColumnIndex;

                    // Columns 0 and 1 are never searched or replaced; column 0 holds the row's
                    // one-based signal number.
                    if (colIndex != 0 && colIndex != 1 && cell.Visible)
                    {

                        Boolean found = false;
                        if (caseSensitive)
                        {
                            if (cell.Value != null && cell.Value.ToString().Contains(searchText))
                                found = true;
                        }
                        else
                        {
                            // Without case sensitivity, both sides are upper-cased before
                            // Contains, so "temp" matches "TEMP_1".
                            if (cell.Value != null && cell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                                found = true;
                        }

                        if (found)
                        {
                            if (!cell.ReadOnly)
                            {
                                cell.Value = ReplaceText(cell.Value.ToString(), searchText, replaceText, caseSensitive);
                                cell.Style.BackColor = Color.Yellow;
                                replaced = cell;
                            }
                            else
                            {
                                _frmSearch.SetReplaceInformation(Forms.FindAndReplace.Resources.msg_readOnly, false);
                            }
                        }


                    }
                }

                // Once a row's cells are replaced (the project's check of the row renews them).
                if (replaced != null)
                    UpdateProjectFromCell(replaced);
            }

            // The count shown is the number of writable matches counted during validation, not the
            // number of rows.
            _frmSearch.SetReplaceInformation(string.Format(Forms.FindAndReplace.Resources.msg_elementsModified, totalElements.ToString()), false);
            UpdateNeedSave(null, e);


        }

        /// <summary>
        /// A value written into a cell by the find and replace form reaches the project as an edit
        /// in the grid does: the row is checked and its signal updated from it.
        /// </summary>
        private void UpdateProjectFromCell(DataGridViewCell cell)
        {
            bool correct = true;
            if (mProject.CheckThisRow(cell.OwningRow, ref correct, cell.ColumnIndex) != null && correct)
                mProject.UpdateObjectsFromRowInfo(cell.OwningRow, Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
        }

        /// <summary>
        /// The case-sensitive path uses string.Replace. The other path escapes the search text so
        /// characters such as "." match literally, and doubles "$" so the replacement is inserted
        /// as typed. A null replacement becomes empty. For example, "Temp.A" with "temp." and "X"
        /// gives "XA".
        /// </summary>
        private static string ReplaceText(string value, string searchText, string replaceText, bool caseSensitive)
        {
            if (caseSensitive)
                return value.Replace(searchText, replaceText);

            return Regex.Replace(value, Regex.Escape(searchText), (replaceText ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Uses the same matching as ReplaceAllCallback. Writable matches are counted, and each
        /// match's replaced value, read-only cells included, is checked by the project for its
        /// column and index. The first failure makes that cell current and returns false with the
        /// project's message, leaving totalElements counted only up to that point.
        /// </summary>
        private Boolean CheckValidValues(string searchText, string replaceText, bool caseSensitive, out string errorMessage, out int totalElements)
        {
            errorMessage = "";
            totalElements = 0;
            foreach (DataGridViewRow row in dgv_signals.Rows)
            {

                // The row number in column 0 is one-based and becomes the project's zero-based
                // index; a 1 there gives index 0.
                int uaNum = Convert.ToInt32(dgv_signals.Rows[row.Index].Cells[0].Value);
                int index = (uaNum - 1);

                foreach (DataGridViewCell cell in row.Cells)
                {
                    int colIndex = cell.ColumnIndex;

                    if (colIndex != 0 && colIndex != 1 && cell.Visible)
                    {

                        Boolean found = false;
                        if (caseSensitive)
                        {
                            if (cell.Value != null && cell.Value.ToString().Contains(searchText))
                                found = true;
                        }
                        else
                        {
                            if (cell.Value != null && cell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                                found = true;
                        }

                        if (found)
                        {
                            if (!cell.ReadOnly)
                            {
                                totalElements++;
                            }
                            string newValue = ReplaceText(cell.Value.ToString(), searchText, replaceText, caseSensitive);
                            if (!mProject.ValidateCell(colIndex, index, newValue, out errorMessage))
                            {
                                dgv_signals.CurrentCell = cell;
                                return false;
                            }
                        }


                    }
                }

            }

            return true;

        }

        #endregion
    }
}
