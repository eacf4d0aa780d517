/*
 * Handles switching the main form to another project: an open project file, a project imported
 * from a V4Project chosen in a dialog, or a path passed in at startup. It also covers the
 * welcome-screen links (news, new project, discovery), the language selector and the editor for
 * signal column visibility. LoadProject and LoadProjectFromV4 first call SaveProject, which can
 * cancel the switch. Then they disconnect any device, open the project and, on success, replace
 * the welcome panels with the workspace controls. The members share saveProjectPath, saveFileName,
 * NeedSave, mProject, _mComm and the dgv_signals grid.
 */
namespace QuameTix
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Policy;
    using System.Threading;
    using System.Windows.Forms;
    using QuameTix.Forms;
    using QuameTix.JalvirixUtils;
    using QuameTix.Projects;
    using SelroTor;
    using MetroFramework;
    using Newtonsoft.Json;

    public partial class frmMain : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Returns true only when a project was actually opened. An empty loadFixedProject means
        /// the user picks the file in a dialog. The steps run in order: the save prompt, then
        /// choosing the path, then disconnecting, then OpenProject, then showing the workspace
        /// controls.
        /// </summary>
        private bool LoadProject(string loadFixedProject = "")
        {
            // Kept so that a failed OpenProject can put back the path of the project that was open
            // before; saveFileName is not put back.
            string previousFile = saveProjectPath;

            // False here means the user cancelled the save prompt or left the save dialog without
            // a path, so nothing else is touched.
            if (!SaveProject())
            {
                return false;
            }

            DisableWebBrowser();

            // A given path that does not exist is reported and the load stops, with
            // saveProjectPath still holding the old value.
            if (!string.IsNullOrEmpty(loadFixedProject) && !File.Exists(loadFixedProject))
            {
                MetroMessageBox.Show(this,
                    string.Format(Properties.Resources.message_fileNotExist, loadFixedProject),
                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (!string.IsNullOrEmpty(loadFixedProject))
            {
                saveProjectPath = loadFixedProject;
            }
            else
            {
                // With an extension "abc" the filter is "Project Files (*.abc)|*.abc". An extra
                // extension adds a second description/pattern pair, so the dialog offers two
                // entries.
                string filter = string.Format("Project Files (*.{0})|*.{0}", PROJECT_EXTENSION);
                if (JalvirixOem.ProjectExtraExtension != string.Empty)
                {
                    filter = filter + "|" + string.Format("Project Files (*.{0})|*.{0}", JalvirixOem.ProjectExtraExtension);
                }

                var openFileDialog = new CustomOpenFileDialog()
                {
                    FileDlgCaption = JalvirixOem.SelectFileString,
                    FileDlgInitialDirectory = IntesisPaths.PathLoadProject,
                    FileDlgDefaultViewMode = Win32Types.FolderViewMode.List,
                    FileDlgFilter = filter,
                    FileDlgFilterIndex = 0,
                };

                // On cancel, focus goes back to the main form and false is returned with
                // saveProjectPath unchanged; NeedSave was already cleared by SaveProject.
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.saveProjectPath = openFileDialog.MSDialog.FileName;
                }
                else
                {
                    this.Focus();
                    return false;
                }
            }
            // saveFileName is set from the chosen path before OpenProject runs, and it is not
            // reverted if the open fails.
            var fileInfo = new FileInfo(this.saveProjectPath);
            this.saveFileName = fileInfo.Name;

            // Any live device connection is closed before the new project replaces the current
            // one.
            if (_mComm != null && _mComm.Connected)
            {
                this.DisconnectFromDevice();
            }

            // OpenProject runs on the UI thread, so the wait cursor stays up for as long as it
            // runs.
            Cursor.Current = Cursors.WaitCursor;
            bool ret = this.OpenProject(this.saveProjectPath);
            Cursor.Current = Cursors.Default;
            // On failure the modified flag is cleared and the previous path comes back; no
            // workspace control is changed.
            if (!ret)
            {
                NeedSave = false;
                this.saveProjectPath = previousFile;
                return false;
            }

            // The same set of controls is switched in LoadProjectFromV4 and LoadProjectOnInit: the
            // welcome panels are hidden and the menu, tabs, connection area and save button
            // appear.
            this.ms_generalMenu.Visible = true;
            this.ct_mainControlTab.Visible = true;
            this.pb_logoIntesis.Visible = true;
            this.p_welcomePanel.Visible = false;
            this.p_welcomePanel2.Visible = false;
            this.l_connected.Visible = true;
            this.l_timeClock.Visible = true;
            this.b_subConnect.Visible = true;
            this.ts_save.Enabled = true;
            this.p_connected.Visible = true;

            // Clears the modified state for the selected tab, then calls the refresh click handler
            // directly, passing an empty string as sender.
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
            b_refresh_Click(string.Empty, new EventArgs());

            return true;
        }

        /// <summary>
        /// Returns false only when the user picks Cancel, or picks Yes on a never-saved project and
        /// then leaves the save dialog without a path; in those cases NeedSave stays true.
        /// Answering No, or having nothing pending, clears NeedSave and returns true without
        /// writing.
        /// </summary>
        private bool SaveProject()
        {
            if (NeedSave == true)
            {
                // The question is the resource text followed by the current path and "?".
                var saveProject = MetroMessageBox.Show(this, Properties.Resources.message_projectSave + this.saveProjectPath + "?", string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (saveProject == DialogResult.Cancel)
                {
                    return false;
                }
                else if (saveProject == DialogResult.Yes)
                {
                    // A null path marks a project that was never saved, such as a V4 import, so a
                    // destination is asked for, suggesting mProject.ConfigName as the name.
                    if (this.saveProjectPath == null)
                    {
                        string path = FileUtils.SaveFileDialog(
                            IntesisPaths.PathSaveProject,
                            FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }),
                            "Save file", mProject.ConfigName);
                        // The file name is taken before the empty check; when the dialog gives no
                        // path it is unused and the method returns false.
                        string newProjectFilename = Path.GetFileName(path);
                        if (!string.IsNullOrEmpty(path))
                        {
                            this.saveProjectPath = path;
                            this.saveFileName = newProjectFilename;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // The write goes through SaveConfiguration once saveProjectPath holds a
                    // destination.
                    SaveConfiguration(null, false);
                }
            }

            NeedSave = false;
            return true;
        }

        /// <summary>
        /// Runs the import dialog. If it returns OK, it saves or discards the current project,
        /// disconnects, empties the grid and then builds the project through OpenProjectFromV4. On
        /// success the imported project is left unsaved with no path, so the next save asks where
        /// to write it.
        /// </summary>
        private void LoadProjectFromV4()
        {
            using (frmImportV4 frm = new frmImportV4())
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    V4Project v4Proj = frm.V4Project;

                    if (!this.SaveProject())
                    {
                        return;
                    }

                    if (_mComm != null && _mComm.Connected)
                    {
                        this.DisconnectFromDevice();
                    }

                    // Rows are removed before columns, one at a time from index 0, until the grid
                    // is empty; the import rebuilds them.
                    while (dgv_signals.Rows.Count > 0)
                    {
                        dgv_signals.Rows.RemoveAt(0);
                    }

                    // Remove all columns
                    while (dgv_signals.Columns.Count > 0)
                    {
                        dgv_signals.Columns.RemoveAt(0);
                    }

                    // Stays true if the import fails; OpenProjectFromV4 sets it back to false only
                    // at the end of a successful run.
                    this.IsNewProject = true;

                    // On failure the grid stays empty and the workspace controls keep their
                    // previous state.
                    if (!OpenProjectFromV4(v4Proj))
                    {
                        return;
                    }

                    // Show tabs
                    this.ct_mainControlTab.Visible = true;
                    this.ms_generalMenu.Visible = true;
                    this.pb_logoIntesis.Visible = true;
                    this.p_welcomePanel.Visible = false;
                    this.p_welcomePanel2.Visible = false;
                    this.l_connected.Visible = true;
                    this.l_timeClock.Visible = true;
                    this.b_subConnect.Visible = true;
                    this.ts_save.Enabled = true;
                    this.p_connected.Visible = true;
                    // Unlike LoadProject, this path also sets the logo image and its size from
                    // JalvirixOem.
                    this.pb_logoIntesis.BackgroundImage = JalvirixOem.GetLogo;
                    this.pb_logoIntesis.Size = JalvirixOem.GetLogoSize;
                    // The imported project exists only in memory. NeedSave true together with a
                    // null path makes SaveProject ask the question and then open a save dialog.
                    this.NeedSave = true;
                    this.saveProjectPath = null;
                    // For ConfigName "Plant" and extension "abc" this gives "Plant.abc", and the
                    // window title becomes "Plant.abc - <application name> - <version string>".
                    this.saveFileName = $"{mProject.ConfigName}.{PROJECT_EXTENSION}";
                    this.Text = $"{saveFileName} - {JalvirixOem.ApplicationName} - {VersioningUtils.GetSWVersionString()}";
                    Invalidate();
                    this.UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
                }
            }
        }

        /// <summary>
        /// The dialog starts from the stored "Language" value in the "SW" section, defaulting to
        /// "en".
        /// </summary>
        private void OpenLanguageSelector()
        {
            using (frmLanguageSelector frm = new frmLanguageSelector(mConfig.GetConfigParam("Language", "en", "SW")))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The chosen culture is applied for a moment so the restart message is looked
                    // up in the new language. All three culture settings are then set back to the
                    // UI culture captured here.
                    System.Globalization.CultureInfo actualCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(frm.LanguageCode);
                    System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    // The saved code is what a later start of the program reads; the running
                    // session keeps its old culture.
                    mConfig.SaveConfigParam("Language", frm.LanguageCode, "SW");
                    MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_restartRequired, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    System.Threading.Thread.CurrentThread.CurrentUICulture = actualCulture;
                    System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = actualCulture;
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture = actualCulture;
                }
            }
        }
        /// <summary>
        /// Load project from project file inside of v4 folder
        /// </summary>
        /// <param name="v4Proj"></param>
        private bool OpenProjectFromV4(V4Project v4Proj)
        {
            // This instance has no handlers attached; InitializeComms replaces it after a
            // successful import.
            _mComm = new V6CommObject(true);
            mServer = new JalvirixServer();
            this.UpdateSendReceiveControlsStatus();
            this.CreateDeviceInfoTab();
            this.DisconnectFromDevice();
            _discoveredDevices = new List<DiscoveredDevice>();
            // Lets pending window messages run, for example the repaint after the device info tab
            // is built, before the import starts.
            Application.DoEvents();
            ProjectErrorV4 errorOnImport;
            if (!ImportV4Project(v4Proj, out errorOnImport))
            {
                // Signal errors get a three-part message; every other error, including an
                // unsupported protocol pair, gets the generic invalid-project message. The message
                // is owned by the first open form.
                if (errorOnImport == ProjectErrorV4.ERR_BAD_SIGNALS_VALUES || errorOnImport == ProjectErrorV4.ERR_INVALID_SIGNALS)
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_v4InvalidSignalsTitle + "\n\n" + Properties.Resources.message_v4InvalidSignals + "\n" + Properties.Resources.message_v4InvalidSignals2,
                                                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_v4Invalid, string.Empty,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return false;
            }

            // The comm object is only given its event handlers once the import has succeeded.
            InitializeComms();

            rb_connectionUSB.Visible = true;
            rb_connectionIP.Visible = true;

            InitializeProjectOptions();
            this.DisconnectFromDevice();

            if (!InitializeConfigForms())
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_v4Invalid, string.Empty,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The three lists are empty before InitializeSignalsStructure and are created empty
            // again right after it, so nothing it put in them stays in these fields.
            internalColumns = new List<XmlColumn>();
            externalColumns = new List<XmlColumn>();
            extraColumns = new List<XmlColumn>();

            InitializeSignalsStructure();
            internalColumns = new List<XmlColumn>();
            externalColumns = new List<XmlColumn>();
            extraColumns = new List<XmlColumn>();

            SetVisibleColumns();
            // These two failures return false without showing a message.
            if (!SetColumnsWidth())
            {
                return false;
            }

            if (!InitializeSendReceiveForms())
            {
                return false;
            }

            // The log goes to the system temp directory. saveFileName still holds the previous
            // project's name here, because LoadProjectFromV4 only sets it after this method
            // returns.
            mLog = new SelroTorLog(Path.GetTempPath(), saveFileName, mProject.GetInternalTabName(), mProject.GetExternalTabName());
            sendReceiveFormSingle.InitializeLog(mLog);

            // Firmware notifications are subscribed on the server object created at the start of
            // this method.
            mServer.FirmwareAvailable += new EventHandler<MyEventArgs>(FirmwareAvailable);
            mServer.FirmwareAvailableS700 += new EventHandler<MyEventArgs>(FirmwareAvailableS700);

            if (!InitializeDiagnostic())
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_v4Invalid, string.Empty,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            InitializeSignalsViewer(true);

            InitializeSignalsControls();

            // The width and license handlers are called directly, with a new empty column and an
            // empty string as arguments, so their effects apply to the freshly built grid.
            this.dgv_signals_ColumnWidthChanged(dgv_signals, new DataGridViewColumnEventArgs(new DataGridViewColumn()));
            cb_configLicense_SelectedIndexChanged(string.Empty, new EventArgs());
            IsNewProject = false;
            Thread.Sleep(100);

            // For this application ID the USB option is hidden and disabled, overriding the
            // visibility set earlier; the IP option stays.
            if (mProject.ApplicationID == AppId.IBOX_MBTCP_DALI_i)
            {
                rb_connectionUSB.Visible = false;
                rb_connectionUSB.Enabled = false;
            }

            return true;
        }

        /// <summary>
        /// Replaces _mComm with a new object and subscribes twelve handlers to it. The object it
        /// replaces is not unsubscribed here.
        /// </summary>
        private void InitializeComms()
        {
            _mComm = new V6CommObject(true);
            _mComm.NewCommMessage += new EventHandler(CommReceived);
            _mComm.ShowConsole += new EventHandler(ShowConsole);
            _mComm.ConnectionStablished += new EventHandler(CommStablishedConnection);
            _mComm.ReconnectionStablished += new EventHandler(CommStablishedReconnection);
            _mComm.ConnectionRefused += new EventHandler(CommRefusedConnection);
            _mComm.ConnectionLoss += new EventHandler(CommLossConnection);
            _mComm.ResetDevice += new EventHandler(CommResetDevice);
            _mComm.CompleteReceivedOK += new EventHandler(CompleteReceivedOK);
            _mComm.SendSponsStatus += new EventHandler(SendSponsStatus);
            _mComm.AppNameReceived += new EventHandler(AppNameReceived);
            _mComm.AppIdReceived += new EventHandler(AppIdReceived);
            _mComm.NoAppReceived += new EventHandler(NoAppReceived);
        }

        /// <summary>
        /// Load project from project file inside of v4 folder
        /// </summary>
        /// <param name="v4Proj"></param>
        private bool ImportV4Project(V4Project v4Proj, out ProjectErrorV4 projV4Error)
        {
            ProjectParserV4 jsonParserV4 = new ProjectParserV4();
            projV4Error = ProjectErrorV4.OK;
            try
            {
                SetCaptionText(string.Empty);
                Invalidate();
                if (!jsonParserV4.InitializeProjectV4(v4Proj, out projV4Error, true))
                {
                    SessionLog.WriteError(projV4Error.ToString());
                    return false;
                }

                // mProject is replaced before the protocol check, so an unsupported pair returns
                // false with the new project already assigned.
                mProject = jsonParserV4.mProject;

                // Every supported pair subscribes UpdateSignalsGridView, UpdateThisSignalGridView
                // and UpdateNeedSave. The pairs differ only in the auto-enum, stop-update and
                // column-name handlers, and only MODBUS with KNX adds UpdateColumnNameGridView.
                // The strings are compared exactly, so "BACNET" and "Bacnet" are different values.
                switch (v4Proj.IntV4Protocol)
                {
                    // Six external values are accepted with this internal protocol; any other
                    // value makes the import fail.
                    case "BACNET":
                        switch (v4Proj.ExtV4Protocol)
                        {
                            case "KNX":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumKNXColMainHandler += new EventHandler(AutoEnumKNXColMainHandler);
                                break;
                            case "Modbus":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                break;
                            case "Modbus_TCP":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                break;
                            case "MBus":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                mProject.StopUpdateSignalsGridView += new EventHandler(StopUpdateSignalsGridView);
                                break;
                            case "ASCI-INT":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.StopUpdateSignalsGridView += new EventHandler(StopUpdateSignalsGridView);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                break;
                            case "LON":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                mProject.StopUpdateSignalsGridView += new EventHandler(StopUpdateSignalsGridView);
                                break;
                            default:
                                return false;

                        }
                        break;
                    // "Modbus" and "Modbus_TCP" share one branch; "ASCII" subscribes the same five
                    // handlers.
                    case "EIB":
                        switch (v4Proj.ExtV4Protocol)
                        {
                            case "Modbus":
                            case "Modbus_TCP":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumKNXColMainHandler += new EventHandler(AutoEnumKNXColMainHandler);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                break;
                            case "ASCII":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumKNXColMainHandler += new EventHandler(AutoEnumKNXColMainHandler);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                break;
                            default:
                                return false;

                        }
                        break;
                    // Only "KNX" and "Bacnet" are accepted as external protocols here.
                    case "MODBUS":
                        switch (v4Proj.ExtV4Protocol)
                        {
                            case "KNX":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                mProject.AutoEnumKNXColMainHandler += new EventHandler(AutoEnumKNXColMainHandler);
                                mProject.UpdateColumnNameGridView += new EventHandler(UpdateColumnNameGridView);
                                break;
                            case "Bacnet":
                                mProject.UpdateSignalsGridView += new EventHandler(UpdateSignalsGridView);
                                mProject.UpdateThisSignalGridView += new EventHandler(UpdateThisSignalGridView);
                                mProject.UpdateNeedSave += new EventHandler(UpdateNeedSave);
                                mProject.StopUpdateSignalsGridView += new EventHandler(StopUpdateSignalsGridView);
                                mProject.AutoEnumColMainHandler += new EventHandler(AutoEnumColMainHandler);
                                break;
                            default:
                                return false;

                        }
                        break;
                    default:
                        return false;
                }

                // The three control steps run in order; each failure shows the invalid-project
                // message, owned by TopLevelControl, and returns false.
                if (!SetConnectionControls())
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (!SetHeaderControls())
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (!SetIBOXControls())
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable read v4 folder project and extract all v6 project parameters", ex);
                return false;
            }
        }

        /// <summary>
        /// Opens the project at a path given at startup. Unlike LoadProject there is no save
        /// prompt, existence check or disconnect, and a failed open returns silently with
        /// saveProjectPath and saveFileName already set to the new path. With autoClose the form
        /// closes once loading is done.
        /// </summary>
        private void LoadProjectOnInit(string path, bool autoClose)
        {
            this.saveProjectPath = path;
            this.saveFileName = Path.GetFileName(this.saveProjectPath);

            // The grid is emptied first, as in the V4 import.
            while (dgv_signals.Rows.Count > 0)
            {
                dgv_signals.Rows.RemoveAt(0);
            }

            // Remove all columns
            while (dgv_signals.Columns.Count > 0)
            {
                dgv_signals.Columns.RemoveAt(0);
            }

            if (!this.OpenProject(this.saveProjectPath))
            {
                return;
            }

            this.ms_generalMenu.Visible = true;
            this.ct_mainControlTab.Visible = true;
            this.pb_logoIntesis.Visible = true;
            this.p_welcomePanel.Visible = false;
            this.p_welcomePanel2.Visible = false;
            this.l_connected.Visible = true;
            this.l_timeClock.Visible = true;
            this.b_subConnect.Visible = true;
            this.ts_save.Enabled = true;
            this.p_connected.Visible = true;
            // Logged only after a successful open.
            SessionLog.WriteMessage($"Project {path} successfully Load!", ActionKinds.Open, ActionTypes.Project);

            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
            b_refresh_Click(string.Empty, new EventArgs());

            if (autoClose)
            {
                // The modified flag is cleared before the close is queued, so the form does not
                // report unsaved changes while closing.
                NeedSave = false;
                // Closed once Load has returned: Mono shows the form after Load and needs its handle.
                BeginInvoke(new Action(Close));
            }
        }

        /// <summary>
        /// Hides the wizard Next button, closes the browser and any wizard, and then opens the
        /// discovery form.
        /// </summary>
        private void link_ConfigIpSettingsClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DisableWebBrowser();
            b_wizardNext.Visible = false;
            if (_frmWizard != null)
            {
                _frmWizard.Close();
            }
            LoadDiscoverForm(false, true);
        }

        private void link_NewProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DisableWebBrowser();

            // With a forced template, the wizard is skipped and the project is built from the
            // templates folder next to the entry assembly. The path is joined with backslashes.
            if (JalvirixOem.ForcedTemplate != null)
            {
                string forcedTemplatePath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + "\\templates\\" + JalvirixOem.ForcedTemplate;
                ForceCreateNewProject(forcedTemplatePath);
            }
            else
            {
                b_wizardNext.Visible = true;
                CloseFormDiscover();
                LoadWizardForm();
            }
        }

        /// <summary>
        /// Stops the discovery form's scanning before closing it. The field is not cleared, so a
        /// later call acts on the same instance again.
        /// </summary>
        private void CloseFormDiscover()
        {
            if (_frmDiscover != null)
            {
                _frmDiscover.StopShicp();
                _frmDiscover.Close();
            }
        }

        /// <summary>
        /// The sender is a boxed bool, not a control, and the Next button's enabled state follows
        /// it. Any other sender type makes the cast throw.
        /// </summary>
        private void EnableNextButton(object sender, EventArgs e)
        {
            if ((bool)sender)
            {
                b_wizardNext.Enabled = true;
            }
            else
            {
                b_wizardNext.Enabled = false;
            }
        }

        private void link_news_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadNews();
        }

        /// <summary>
        /// Closes the wizard and discovery forms, then shows the news only if NewsURL is reachable,
        /// using the WebView2 form when Edge is installed and the older browser form otherwise. If
        /// it is unreachable, the browser is shut instead. Errors are only logged.
        /// </summary>
        private void LoadNews()
        {
            try
            {
                b_wizardNext.Visible = false;
                if (_frmWizard != null)
                {
                    _frmWizard.Close();
                }
                CloseFormDiscover();

                if (CommonUtils.CheckConnection(JalvirixOem.NewsURL))
                {
                    InitializeWebBrowser();
                    if (isEdgeInstalled)
                    {
                        _frmWebview2.LoadNews();
                    }
                    else
                    {
                        _frmWebBrowser.LoadNews();
                    }
                }
                else
                {
                    DisableWebBrowser();
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error opening news in web browser", ex);
            }
        }

        /// <summary>
        /// Only the form type chosen by isEdgeInstalled is touched. Its DisableWebBrowser is called
        /// only while it is not disposed, but Close is called whenever the field is set. Errors are
        /// only logged.
        /// </summary>
        private void DisableWebBrowser()
        {
            try
            {
                if (isEdgeInstalled)
                {
                    if (_frmWebview2 != null && !_frmWebview2.IsDisposed)
                    {
                        _frmWebview2.DisableWebBrowser();
                    }

                    if (_frmWebview2 != null)
                    {
                        _frmWebview2.Close();
                    }
                }
                else
                {
                    if (_frmWebBrowser != null && !_frmWebBrowser.IsDisposed)
                    {
                        _frmWebBrowser.DisableWebBrowser();
                    }

                    if (_frmWebBrowser != null)
                    {
                        _frmWebBrowser.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error closing news in web browser", ex);
            }
        }

        /// <summary>
        /// Relies on a fixed grid layout. Columns 0–2 are common, and internal columns run from 3
        /// up to the internal count, which includes those three. External columns follow up to
        /// internal count plus external count, and when conversions are enabled the last two
        /// columns are conversion columns. The lists go to the dialog and its visibility choices
        /// are copied back by position.
        /// </summary>
        private void EditSignalsColumns()
        {
            List<DataGridViewColumn> edColIntLst = new List<DataGridViewColumn>();
            List<DataGridViewColumn> edColCommon = new List<DataGridViewColumn>();

            edColCommon.Add(dgv_signals.Columns[0]);
            edColCommon.Add(dgv_signals.Columns[1]);
            edColCommon.Add(dgv_signals.Columns[2]);
            if (mProject.ConversionsEnabled())
            {
                // The common list order is 0, 1, 2, then the last column and the one before it, so
                // CommonCols[3] maps back to the last column and CommonCols[4] to the second last.
                edColCommon.Add(dgv_signals.Columns[dgv_signals.Columns.Count - 1]);
                edColCommon.Add(dgv_signals.Columns[dgv_signals.Columns.Count - 2]);
            }
            // Grid indices in indexToHide are left out of the dialog, so its internal list can be
            // shorter than the internal column range.
            int[] indexToHide = mProject.GetInternalIdxToHide();
            for (int i = 3; i < mProject.mInternal.GetInternalCols().Count; i++)
            {
                if (indexToHide == null || !indexToHide.Contains(i))
                {
                    edColIntLst.Add(dgv_signals.Columns[i]);
                }
            }
            List<DataGridViewColumn> edColExtLst = new List<DataGridViewColumn>();
            for (int i = mProject.mInternal.GetInternalCols().Count; i < mProject.mExternal.GetExternalCols().Count + mProject.mInternal.GetInternalCols().Count; i++)
            {
                edColExtLst.Add(dgv_signals.Columns[i]);
            } 
            frmSignalsConfiguration frm = new frmSignalsConfiguration(edColCommon.ToList(), edColIntLst.ToList(), edColExtLst.ToList(), mProject.GetInternalTabName(), mProject.GetExternalTabName(), mProject.GetInternalIdxSelectables(), mProject.GetExternalIdxSelectables(), mProject.ConversionsEnabled());
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog();

            if (frm.DialogResult == DialogResult.OK)
            {
                dgv_signals.Columns[0].Visible = frm.CommonCols[0].Visible;
                dgv_signals.Columns[1].Visible = frm.CommonCols[1].Visible;
                dgv_signals.Columns[2].Visible = frm.CommonCols[2].Visible;
                if (mProject.ConversionsEnabled())
                {
                    dgv_signals.Columns[dgv_signals.Columns.Count - 1].Visible = frm.CommonCols[3].Visible;
                    dgv_signals.Columns[dgv_signals.Columns.Count - 2].Visible = frm.CommonCols[4].Visible;
                }
                // dialogIdx moves only for columns the dialog showed, keeping the two lists
                // aligned, and left-out columns keep their visibility. Example: internal count 6
                // with indexToHide {4}: column 3 takes InternalCols[0], column 4 is skipped, and
                // column 5 takes InternalCols[1].
                int dialogIdx = 0;
                for (int i = 0; i < mProject.mInternal.GetInternalCols().Count - 3; i++)
                {
                    if (indexToHide != null)
                    {
                        if (!indexToHide.Contains(i + 3)) // If user can select this signal
                        {
                            if (frm.InternalCols[dialogIdx++].Visible)
                            {
                                dgv_signals.Columns[i + 3].Visible = true;
                            }
                            else
                            {
                                dgv_signals.Columns[i + 3].Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // With nothing left out, dialog entry i corresponds to grid column i + 3.
                        if (frm.InternalCols[i].Visible)
                        {
                            dgv_signals.Columns[i + 3].Visible = true;
                        }
                        else
                        {
                            dgv_signals.Columns[i + 3].Visible = false;
                        }
                    }
                }
                // External dialog entry i corresponds to grid column internal count + i.
                for (int i = 0; i < mProject.mExternal.GetExternalCols().Count; i++)
                {
                    if (frm.ExternalCols[i].Visible)
                    {
                        dgv_signals.Columns[mProject.mInternal.GetInternalCols().Count + i].Visible = true;
                    }
                    else
                    {
                        dgv_signals.Columns[mProject.mInternal.GetInternalCols().Count + i].Visible = false;
                    }
                }
                // The tab is marked modified only when the dialog reports a change.
                if (frm.FormModified)
                {
                    UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
                }
            }
            // The column configuration is saved whether the dialog returned OK or was cancelled.
            SaveColumnsConfiguration();
        }
    }
}
