/*
 * Diagnostics and saving for the main form. It fills the device-info grid with one placeholder row
 * per device field, either on a BackgroundWorker or directly on the UI thread. It builds the
 * docked diagnostic windows and wires their events to the form, then restores a per-project dock
 * layout or falls back to the default one. Saving validates the active control and asks for a path
 * when none is known. It then writes the project XML, the dock layout and a recent-projects list
 * sorted by date. The same saveFileName keys both the layout file and the recent-list entry.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;
using LorriVia;
using Ionic.Zip;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        #region FORM EVENTS

        #region CREATE DEVICE INFO TAB

        /// <summary>
        /// DoWork handler that sends 15 label/value rows to the UI one at a time through
        /// ReportProgress, passing each row as UserState. The worker must have
        /// WorkerReportsProgress enabled, otherwise ReportProgress throws
        /// InvalidOperationException. The percentages run from 5 to 70 and are only progress hints;
        /// the order of the calls sets the order of the grid rows.
        /// </summary>
        private void createDeviceInfoTabAsync_Run(object sender, DoWorkEventArgs e)
        {
            // Each row gets two text cells, the field label and its value. The value starts as "-"
            // until real device data replaces it.
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell cell = new DataGridViewTextBoxCell(), cellv = new DataGridViewTextBoxCell();

            // The sender is the BackgroundWorker that raised DoWork, so rows can be reported back
            // through it.
            BackgroundWorker worker = (BackgroundWorker)sender;

            cell.Value = Properties.Resources.cell_gwName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            // The row is handed to the Progress handler, which adds it to dgv_deviceInfo on the UI
            // thread. This method never touches the grid directly.
            worker.ReportProgress(5, row);

            // A new row and new cells are made for every field, because a DataGridViewRow that has
            // already been reported is added to the grid and cannot be reused.
            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_serialNumber;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(10, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_appName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(15, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_license;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(20, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_platform;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(25, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_appVersion;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(30, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_cfgFileName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(30, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_cfgFileDate;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(35, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_macAddress;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(40, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            // The tenth row's label depends on the project. With a project loaded that is not
            // multi-gateway it reads as IP address. In every other case, including when mProject
            // is null, it reads as COM port.
            cell.Value = mProject != null && !mProject.MultiGateway() ? Properties.Resources.cell_IPAddress : Properties.Resources.cell_comPort;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(45, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_netMask;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(50, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_gateway;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(55, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_dhcp;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(60, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_dateTime;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(65, row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_upTime;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);

            worker.ReportProgress(70, row);

            // The Result is always true; the Completed handler does not read it.
            e.Result = true;
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call and appends the reported row. A null
        /// UserState is skipped, so a progress report without a row adds nothing.
        /// </summary>
        private void createDeviceInfoTabAsync_Progress(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                DataGridViewRow row = (DataGridViewRow)e.UserState;
                dgv_deviceInfo.Rows.Add(row);
            }
        }

        /// <summary>
        /// Once all rows are in, it clears the selection the grid makes by default. This handler
        /// does not clear old rows, so running the worker twice would duplicate them.
        /// </summary>
        private void createDeviceInfoTabAsync_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            dgv_deviceInfo.ClearSelection();
        }

        #endregion //CREATE DEVICE INFO TAB

        #region MODIFY DIAGNOSTIC WINDOWS

        /// <summary>
        /// Synchronous form of the async builder. It first empties the grid, then adds the same
        /// fields in the same order, each with a "-" value.
        /// </summary>
        private void CreateDeviceInfoTab()
        {
            this.dgv_deviceInfo.Rows.Clear();
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell cell = new DataGridViewTextBoxCell(), cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_gwName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_serialNumber;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_appName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_license;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_platform;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_appVersion;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_cfgFileName;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_cfgFileDate;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_macAddress;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            // This version always uses the IP address label for the tenth row, unlike the async
            // builder, which can choose the COM port label.
            cell.Value = Properties.Resources.cell_IPAddress;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_netMask;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_gateway;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_dhcp;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_dateTime;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            row = new DataGridViewRow();
            cell = new DataGridViewTextBoxCell();
            cellv = new DataGridViewTextBoxCell();

            cell.Value = Properties.Resources.cell_upTime;
            cellv.Value = "-";

            row.Cells.Add(cell);
            row.Cells.Add(cellv);
            this.dgv_deviceInfo.Rows.Add(row);

            // Clears the default selection so that no row shows as highlighted after the rebuild.
            dgv_deviceInfo.ClearSelection();
        }

        /// <summary>
        /// Rebuilds all five diagnostic windows from scratch. It reads mProject without a null
        /// check, so a project must already be loaded. Because every window is new, each handler
        /// below is attached exactly once per window instance.
        /// </summary>
        private void InitializeDiagnosticForms()
        {
            // It switches to the configuration tab before the diagnostic windows are torn down, so
            // the diagnostic page is not showing while they are disposed.
            ct_mainControlTab.SelectedTab = tp_configTab;

            // The console is closed rather than disposed, while the other four windows are
            // disposed directly.
            if (_frmDiagnosticConsole != null) _frmDiagnosticConsole.Close();

            if (_frmDiagnosticExternal != null) _frmDiagnosticExternal.Dispose();
            if (_frmDiagnosticInternal != null) _frmDiagnosticInternal.Dispose();
            if (_frmDiagnosticSignals != null) _frmDiagnosticSignals.Dispose();

            // The wait cursor is set before the slower teardown and the construction of the new
            // windows.
            Cursor.Current = Cursors.WaitCursor;
            if (_frmDiagnosticBox != null) _frmDiagnosticBox.Dispose();

            Cursor.Current = Cursors.WaitCursor;

            // The console is created as a top-level window. It gets the shared mLog and scrolls
            // automatically to new output.
            _frmDiagnosticConsole = new frmDiagnosticConsole(mLog)
            {
                AutomaticScroll = true,
                TopLevel = true,
                ShadowType = MetroFormShadowType.None
            };

            // The internal and external viewers have TopLevel set to false so that they can be
            // hosted as child content inside the p_diagnostic dock panel. Each gets its debug
            // level and caption from the matching project section.
            _frmDiagnosticInternal = new frmDiagnosticInternal(mLog, mProject.mInternal.DebugLevel)
            {
                AutoScroll = true,
                TopLevel = false,
                Text = mProject.GetDiagnosticInternalName() + Properties.Resources.text_viewer,
                ShadowType = MetroFormShadowType.None

            };

            _frmDiagnosticExternal = new frmDiagnosticExternal(mLog, mProject.mExternal.DebugLevel)
            {
                AutoScroll = true,
                TopLevel = false,
                Text = mProject.GetDiagnosticExternalName() + Properties.Resources.text_viewer,
                ShadowType = MetroFormShadowType.None
            };

            _frmDiagnosticSignals = new frmDiagnosticSignals()
            {
                AutoScroll = true,
                TopLevel = false,
                ShadowType = MetroFormShadowType.None
            };

            // The toolbox window has no log. It is the source of the mode, layout and
            // hardware-test requests wired below.
            _frmDiagnosticBox = new frmDiagnosticBox()
            {
                TopLevel = false,
                Text = QuameTix.Properties.Resources.text_toolbox,
                ShadowType = MetroFormShadowType.None
            };

            // The project's multi-gateway state is passed straight to DisableHwTest on the
            // toolbox.
            _frmDiagnosticBox.DisableHwTest(mProject.MultiGateway());

            // Requests raised by the windows are routed back to handlers on this form. Both the
            // console and the toolbox send their commands to ConsoleCommandRequest.
            _frmDiagnosticConsole.SendInfoCallback += ConsoleCommandRequest;
            _frmDiagnosticInternal.SendCommandRequestWithPrefix += InternalCommandRequestWithPrefix;
            _frmDiagnosticExternal.SendCommandRequestWithPrefix += ExternalCommandRequestWithPrefix;
            _frmDiagnosticSignals.SendUpdateValue += ModifyValueRequest;
            _frmDiagnosticSignals.SendAskingValues += UpdateAllValuesRequest;
            _frmDiagnosticSignals.SendSingleAskingValue += UpdateSingleValueRequest;
            _frmDiagnosticSignals.UpdateVisibleDiagCols += UpdateVisibleDiagCols;

            _frmDiagnosticBox.EnableConsoleLogs += EnableConsoleLogs;
            _frmDiagnosticBox.DisableConsoleLogs += DisableConsoleLogs;
            _frmDiagnosticBox.EnableDisableAdminMode += AdminModeRequest;
            _frmDiagnosticBox.EnableSupportMode += SupportModeRequest;
            _frmDiagnosticBox.SendCommandRequest += ConsoleCommandRequest;
            _frmDiagnosticBox.SetDiagnosticLayout += SetDiagnosticLayout;
            _frmDiagnosticBox.PerformHardwareTest += PerformHardwareTest;
        }

        /// <summary>
        /// Builds the windows and places them in the dock panel. It tries the saved per-project
        /// layout first and falls back to the default layout if that fails. It returns false, after
        /// logging and showing an invalid-project message, when neither layout loads or any step
        /// throws.
        /// </summary>
        private bool InitializeDiagnostic()
        {
            try
            {
                InitializeDiagnosticForms();

                p_diagnostic.Theme = new VS2012LightTheme();

                // The deserializer callback maps each persisted content entry in the layout XML to
                // one of the windows just created.
                DeserializeDockContent m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);

                // When the custom layout is missing, or the project is new, the panel is cleared
                // before the default layout is tried. LoadDefaultLayout builds the windows again
                // before it loads its layout.
                if (!LoadCustomLayout(m_deserializeDockContent, saveFileName))
                {
                    CloseAllDocuments();

                    if (!LoadDefaultLayout())
                    {
                        SessionLog.WriteError("Error initializing diagnostic forms");
                        MetroMessageBox.Show(this, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }

                // These two settings are applied only after one of the layouts has loaded
                // successfully.
                _frmDiagnosticConsole.RightToLeftLayout = true;
                p_diagnostic.ResumeLayout(true, true);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error initializing diagnostic forms", ex);
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Reset and reload diagnostic forms with default layout
        /// </summary>
        private bool LoadDefaultLayout()
        {
            // Any failure while rebuilding or loading is logged, and the method returns false for
            // the caller to handle; it shows no message itself.
            try
            {
                // The windows are recreated here, so any windows left over from a failed
                // custom-layout attempt are not reused.
                InitializeDiagnosticForms();

                p_diagnostic.Theme = new VS2012LightTheme();

                DeserializeDockContent m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);

                // The default layout is layouts\layout.xml in the folder of the entry assembly,
                // the executable's install folder, not a per-user path.
                String layoutPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\layouts\\layout.xml";

                p_diagnostic.LoadFromXml(layoutPath, m_deserializeDockContent);

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable reload diagnostic forms with default layout", ex);
                return false;
            }
        }

        /// <summary>
        /// Initializing diagnostic forms with a last saved layout
        /// </summary>
        private bool LoadCustomLayout(DeserializeDockContent m_deserializeDockContent, string saveFileName)
        {
            try
            {
                // The layout path has the form
                // ApplicationData\<ApplicationName>\DockConfig.<saveFileName>.xml. It must stay
                // identical to the path built in SaveDiagnosticPanelConfiguration, or saved
                // layouts will never be found again.
                String xdoc = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + JalvirixOem.ApplicationName + "\\DockConfig." + saveFileName + ".xml";

                // A stored layout is ignored for a new project, even when a file with that name
                // exists. Returning false sends the caller to the default layout.
                if (File.Exists(xdoc) && !IsNewProject)
                {
                    p_diagnostic.LoadFromXml(xdoc, m_deserializeDockContent);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        #endregion //MODIFY DIAGNOSTIC WINDOWS

        #region DIAGNOSTIC MANAGMENT

        /// <summary>
        /// Handles a single-value request coming from the signals grid; the sender is the grid cell
        /// that was clicked. Nothing is sent, and nothing is logged, unless the link is connected
        /// and currently allows sending.
        /// </summary>
        private void UpdateSingleValueRequest(object sender, EventArgs e)
        {
            DataGridViewCell cell = (DataGridViewCell)sender;

            if (_mComm.Connected && _mComm.AllowSend)
            {
                // Column 0 of the row holds a 1-based signal number, which is turned into a
                // 0-based index. For example, a row showing 7 gives signalIndex 6. The cell's
                // column index picks which value to ask for.
                var signalIndex = Convert.ToInt32(_frmDiagnosticSignals.dgv_signals.Rows[cell.RowIndex].Cells[0].Value) - 1;
                string line = mProject.CreateAskValueLine(cell.ColumnIndex, signalIndex);

                // An empty line from CreateAskValueLine is logged instead of being sent, so no
                // blank command ever reaches the link.
                if (!string.IsNullOrEmpty(line))
                    _mComm.SendString(line, true);
                else
                    SessionLog.WriteMessage("Trying to send blank line", ActionKinds.Undefined, ActionTypes.Application);
            }
        }

        /// <summary>
        /// Stores the column lists chosen in the signals window into the form's internal, external
        /// and extra column fields.
        /// </summary>
        private void UpdateVisibleDiagCols(object sender, EventArgs e)
        {
            // The event carries four arguments by position: three List<XmlColumn> values and a
            // bool. A different order or type would make the casts below throw
            // InvalidCastException.
            var args = (MyEventArgs)e;

            internalColumns = (List<XmlColumn>)args.Args[0];
            externalColumns = (List<XmlColumn>)args.Args[1];
            extraColumns = (List<XmlColumn>)args.Args[2];

            // The fourth argument decides whether the column change also marks the project as
            // unsaved.
            if ((bool)args.Args[3])
                UpdateNeedSave(null, e);
        }

        #endregion DIAGNOSTIC MANAGMENT

        #region FILE MENU EVENTS

        /// <summary>
        /// Save command. A control that fails validation aborts the save. The path dialog appears
        /// only when the project has never been saved; later saves overwrite the same file
        /// silently.
        /// </summary>
        private void ts_save_Click(object sender, EventArgs e)
        {
            if (!ValidateActiveControl())
                return;

            // A cancelled dialog returns an empty path, which ends the save with nothing written.
            // The chosen folder is remembered as the starting folder for the next save dialog.
            if (saveProjectPath == null)
            {
                string path = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }), "Save file", mProject.ConfigName, true);
                if (!string.IsNullOrEmpty(path))
                {
                    saveProjectPath = path;
                    IntesisPaths.PathSaveProject = Path.GetDirectoryName(saveProjectPath);
                }
                else
                    return;
            }

            // saveFileName keeps the extension here, for example site.ext. It then keys the dock
            // layout file (DockConfig.site.ext.xml) and the recent-list entry.
            saveFileName = Path.GetFileName(saveProjectPath);

            SaveConfiguration();

            // The unsaved state is cleared only after SaveConfiguration returns, even though its
            // write steps report failures only by message box.
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
        }

        /// <summary>
        /// Save As command. It always shows the dialog and switches saveProjectPath to the new
        /// file, so later plain saves go there.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ValidateActiveControl())
                return;

            // When a path is known, the dialog is pre-filled with the current name without its
            // extension. Otherwise the current saveFileName is used as it stands.
            if (saveProjectPath != null)
                saveFileName = Path.GetFileNameWithoutExtension(saveProjectPath);

            string path = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }), "Save file", saveFileName, true);
            if (!string.IsNullOrEmpty(path))
            {
                IntesisPaths.PathSaveProject = Path.GetDirectoryName(path);
                saveProjectPath = path;
            }
            else
                return;

            // As in ts_save_Click, the file name with its extension becomes the key for the layout
            // and recent-list files.
            saveFileName = Path.GetFileName(saveProjectPath);

            SaveConfiguration();

            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
        }

        /// <summary>
        /// Opens Explorer on the folder of the current project file. It does nothing before the
        /// first save, and a launch failure is only logged.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (saveProjectPath != null)
            {
                try
                {
                    // The folder is wrapped in quotes so that a path containing spaces reaches
                    // Explorer as a single argument.
                    Process.Start("explorer.exe", "\"" + Path.GetDirectoryName(saveProjectPath) + "\"");
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Unable open the current projet folder", ex);
                }
            }
        }

        #endregion //FILE MENU EVENTS

        #region SAVE EVENTS

        /// <summary>
        /// Serializes the project and writes it to saveProjectPath. It needs saveFileName and
        /// saveProjectPath to be set first, as both save commands do. The password is used only
        /// when projectProtected is true.
        /// </summary>
        private void SaveConfiguration(string password = null, bool projectProtected = false)
        {
            XmlDocument xDoc = new XmlDocument();

            // The column configuration is saved before mProject builds the XML document.
            SaveColumnsConfiguration();

            // mProject fills xDoc through the ref parameter and returns false when it cannot. In
            // that case nothing is written and an error box is shown.
            if (mProject.SaveConfiguration(saveFileName, ref xDoc))
            {
                if (projectProtected)
                    SaveProjectToFile(xDoc, true, password);
                else
                    SaveProjectToFile(xDoc);
            }
            else
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.warning_saveProject, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The write steps run in a fixed order: project XML, dock layout, recent list, then
        /// refreshing the recent panel. If the project file cannot be written, the layout and
        /// recent list are left untouched.
        /// </summary>
        private void SaveProjectToFile(XmlDocument xDoc, bool protectedProject = false, string password = "")
        {
            if (!XmlUtils.SaveXMLToFile(xDoc, saveProjectPath, false, protectedProject, password))
            {
                MetroMessageBox.Show(Application.OpenForms[0], string.Format(Properties.Resources.warning_accesDenied, saveProjectPath), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // A failure to write the layout only shows its own message inside
            // SaveDiagnosticPanelConfiguration, and the remaining steps still run.
            SaveDiagnosticPanelConfiguration(saveFileName);

            if (!SaveRecentProjectList())
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.warning_accesDeniedRecentFiles, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The recent panel is made visible only when the freshly written list loads back
            // successfully.
            if (LoadRecentProjectList() && !p_moduleRecent.Visible)
                p_moduleRecent.Visible = true;
        }

        /// <summary>
        /// Rebuilds the recent-projects file. It keeps existing entries whose file still exists and
        /// whose path is not the current project, adds the current project with the current time,
        /// and sorts newest first. For example, A at 01/02 10:00, the current path, and C with a
        /// missing file become [current(now), A].
        /// </summary>
        private bool SaveRecentProjectList()
        {
            // This path must match the one written by SaveRecentProjectsInXML; both are built the
            // same way.
            string recentProjectPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\{JalvirixOem.ApplicationName}\\{JalvirixOem.RecentFilesCode}.recent.xml";
            List<RecentProject> newProjectList = new List<RecentProject>();

            // With no existing file, the list holds only the current project, so no sorting is
            // needed.
            if (File.Exists(recentProjectPath))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // Errors while loading or reading this file are logged and reported as false.
                    doc.Load(recentProjectPath);

                    // A missing RecentList root makes recentList null. The resulting exception is
                    // caught below, and the whole update returns false without writing anything.
                    XmlNode recentList = doc.SelectSingleNode("RecentList");
                    XmlNodeList recList = recentList.SelectNodes("RecentFile");

                    foreach (XmlNode nod in recList)
                    {
                        RecentProject actual = new RecentProject();

                        // A RecentFile element without ProjectName or ProjectPath also throws.
                        // That rejects the entire list, not just the one entry.
                        actual.Name = nod.Attributes["ProjectName"].Value;
                        actual.Path = nod.Attributes["ProjectPath"].Value;

                        if (File.Exists(actual.Path))
                        {
                            // The current time is the fallback date. An entry whose date cannot be
                            // parsed therefore sorts near the top rather than being dropped.
                            actual.Date = DateTime.Now;

                            try
                            {
                                // The four accepted formats include the dd/MM/yyyy form that this
                                // class writes. With the invariant culture, "/" and "." are
                                // matched literally, so day-first and year-first dates with either
                                // separator are read.
                                DateTime date = DateTime.ParseExact(nod.Attributes["ModificationDate"].Value.ToString(), new string[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                                actual.Date = date;
                            }
                            catch (Exception ex)
                            {
                                SessionLog.WriteError("Unable to parse the Modification date", ex);
                            }

                            // The entry for the project being saved is skipped here and added
                            // again below with a fresh date, so each path appears only once.
                            if (actual.Path != saveProjectPath)
                                newProjectList.Add(actual);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any read failure stops the update with false. The caller then shows the
                    // access-denied message for recent files.
                    SessionLog.WriteError("Unable to read the recent project list", ex);
                    return false;
                }

                RecentProject nuevo = new RecentProject();
                nuevo.Name = saveFileName;
                nuevo.Path = saveProjectPath;
                nuevo.Date = DateTime.Now;

                newProjectList.Add(nuevo);

                // Sorting by descending date puts the project just saved first, unless an older
                // entry's fallback date is a few moments later.
                newProjectList = newProjectList.OrderByDescending(x => x.Date).ToList();
            }
            else
            {
                RecentProject nuevo = new RecentProject();
                nuevo.Name = saveFileName;
                nuevo.Path = saveProjectPath;
                nuevo.Date = DateTime.Now;

                newProjectList.Add(nuevo);
            }

            if (!SaveRecentProjectsInXML(newProjectList))
                return false;

            return true;
        }

        /// <summary>
        /// Writes the given list as RecentFile elements under a RecentList root, in list order,
        /// with attributes matching what SaveRecentProjectList reads back. It returns false when
        /// the write reports failure or anything throws.
        /// </summary>
        private bool SaveRecentProjectsInXML(List<RecentProject> allProjs)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The declaration is created with one encoding, then its Encoding property is set
                // on the next line, so the declaration written to the document is UTF-8.
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
                dec.Encoding = "UTF-8"; // Nos aseguramos del encoding en los documentos.
                doc.AppendChild(dec);

                XmlElement rootElem = doc.CreateElement("RecentList");

                for (int i = 0; i < allProjs.Count; i++)
                {
                    XmlElement actualNode = doc.CreateElement("RecentFile");

                    actualNode.SetAttribute("ProjectName", allProjs[i].Name);
                    actualNode.SetAttribute("ProjectPath", allProjs[i].Path);
                    // Dates are written in dd/MM/yyyy HH:mm:ss with the invariant culture, the
                    // first format the reader accepts. This keeps the file readable whatever the
                    // user's regional settings are.
                    actualNode.SetAttribute("ModificationDate", allProjs[i].Date.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));

                    rootElem.AppendChild(actualNode);
                }

                doc.AppendChild(rootElem);

                // This must stay the same path that SaveRecentProjectList reads from.
                string path = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\{JalvirixOem.ApplicationName}\\{JalvirixOem.RecentFilesCode}.recent.xml";

                if (XmlUtils.SaveXMLToFile(doc, path, false))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to save recent project in XML.", ex);
                return false;
            }
        }

        /// <summary>
        /// Stores the current dock arrangement under the project name. On failure it logs the error
        /// and shows an error box, but does not throw, so the save continues.
        /// </summary>
        private void SaveDiagnosticPanelConfiguration(string projectName)
        {
            try
            {
                // The layout file name is built exactly as in LoadCustomLayout, so the same name
                // restores this layout when the project is opened again.
                String xdoc = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + JalvirixOem.ApplicationName + "\\DockConfig." + projectName + ".xml";
                p_diagnostic.SaveAsXml(xdoc);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable save diagnostic panel in a XMLNode", ex);
                MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.message_errorDockPanel, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion //SAVE EVENTS

        #region HIDDEN METHODS

        /// <summary>
        /// Runs the validation pair for one control by invoking onValidating and onValidated with
        /// the control as the target.
        /// </summary>
        private bool ValidateSingleControl(Control control)
        {
            // When the onValidating call returns true, the method returns false and onValidated is
            // never invoked.
            if ((bool)onValidating.Invoke(control, null))
            {
                return false;
            }
            // onValidated runs only after onValidating has returned false, receiving
            // EventArgs.Empty; the control then counts as valid.
            onValidated.Invoke(control, new object[] { EventArgs.Empty });
            return true;
        }

        #endregion //HIDDEN METHODS

        #endregion //FORM EVENTS

    }
}
