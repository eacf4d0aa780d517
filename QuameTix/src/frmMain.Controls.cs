/*
 * Holds the main window's control glue: thread-safe label and combo box updates, tab hover and
 * selection tracking, language choice, OEM branding, the clock, tooltips, close handling and
 * project loading. InitializeProject is the central path: it parses a project file, stores the
 * result in mProject, fills the connection controls and then wires the project's events to the
 * grid and auto-enumeration handlers here. The isLoadingIboxConfig flag is raised for the length
 * of a load and lowered on each return. SendStringToDevice sends text through _mComm and echoes it
 * to one of the diagnostic viewers. BeforeCloseActions runs the shutdown steps in a fixed order
 * and can veto the close.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ClosedXML.Excel;

using SelroTor;

using QuameTix.Common;
using QuameTix.Forms;
using QuameTix.Forms.FindAndReplace;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using QuameTix.Properties;

using MetroFramework;
using MetroFramework.Forms;


namespace QuameTix
{
    /// <summary>
    /// Main form of the application
    /// </summary>
    public partial class frmMain : MetroForm
    {

        /// <summary>
        /// Delegate matching SetLabelProperties, so the call can be re-posted to the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, string text, Color col, Color backColor);
        /// <summary>
        /// Delegate matching SetElementInComboBox, used the same way for combo box updates from
        /// worker threads.
        /// </summary>
        private delegate void SetElementInComboBoxCallback(ComboBox cb, object s);

        #region metro controls


        /// <summary>
        /// Sets text and colours on a label from any thread; off the UI thread it re-enters itself
        /// through Invoke, which blocks the caller until the UI thread has applied the change.
        /// </summary>
        private void SetLabelProperties(Label l, string text, Color col, Color backColor)
        {
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(SetLabelProperties);
                Invoke(d, new object[] { l, text, col, backColor });
            }
            else
            {
                l.Text = text;
                l.ForeColor = col;
                l.BackColor = backColor;
            }
        }


        /// <summary>
        /// Adds the string form of s to a combo box from any thread, going through Invoke when
        /// needed.
        /// </summary>
        private void SetElementInComboBox(ComboBox cb, object s)
        {
            if (cb.InvokeRequired)
            {
                SetElementInComboBoxCallback d = new SetElementInComboBoxCallback(SetElementInComboBox);
                Invoke(d, new object[] { cb, s });
            }
            else
            {
                cb.Items.Add(s.ToString());
                // After the Add the count is at least 1, so this is true only for the first item:
                // adding "COM3" to an empty box also shows it as the text, while later items leave
                // the shown text alone.
                if (cb.Items.Count <= 1)
                {
                    cb.Text = s.ToString();
                }
            }
        }


        /// <summary>
        /// Marks the hovered tab by testing a 1x1 rectangle at the pointer against each tab's
        /// bounds; the first tab it falls in becomes MouseOverTab. If the pointer is over no tab,
        /// the previous value stays.
        /// </summary>
        private void customControlTabTop1_MouseEnter(object sender, MouseEventArgs e)
        {
            Rectangle r = new Rectangle(e.X, e.Y, 1, 1);
            for (int i = 0; i < ct_mainControlTab.TabCount; i++)
            {
                if (ct_mainControlTab.GetTabRect(i).IntersectsWith(r))
                {
                    ct_mainControlTab.MouseOverTab = i;
                    ct_mainControlTab.Refresh();
                    break;
                }
            }
        }


        /// <summary>
        /// Reports the chosen main tab to JalvirixAnalytics and keeps the search window on the same
        /// tab.
        /// </summary>
        private void ct_mainControlTab_SelectedIndexChange(object sender, EventArgs e)
        {
            string tab = null;
            // Only indices 0 to 4 have a name; any other index leaves tab null, so nothing is
            // tracked for it.
            switch (ct_mainControlTab.SelectedIndex)
            {
                case 0:
                    tab = "CONNECTION";
                    break;
                case 1:
                    tab = "CONFIGURATION";
                    break;
                case 2:
                    tab = "SIGNALS";
                    break;
                case 3:
                    tab = "SEND/RECEIVE";
                    break;
                case 4:
                    tab = "DIAGNOSTIC";
                    break;
            }

            if (!string.IsNullOrEmpty(tab))
            {
                JalvirixAnalytics.TrackTabClicked(tab);
            }

            // The search window is synced even when no analytics name was found; a closed window
            // is skipped through the IsDisposed check.
            if (_frmSearch != null && !_frmSearch.IsDisposed)
            {
                _frmSearch.SetTab(ct_mainControlTab.SelectedIndex);
            }
        }


        private void customControlTabTop1_MouseLeave(object sender, EventArgs e)
        {
            // -1 clears the hover mark set in customControlTabTop1_MouseEnter, and Refresh
            // repaints the tabs without it.
            ct_mainControlTab.MouseOverTab = -1;
            ct_mainControlTab.Refresh();
        }


        /// <summary>
        /// Repaints the config tab control when the pointer is over one of its tabs; unlike the
        /// main tab control, no hover index is stored here.
        /// </summary>
        private void customTabControlLeft1_MouseEnter(object sender, MouseEventArgs e)
        {
            Rectangle r = new Rectangle(e.X, e.Y, 1, 1);
            for (int i = 0; i < ct_configControlTab.TabCount; i++)
            {
                if (ct_configControlTab.GetTabRect(i).IntersectsWith(r))
                {
                    ct_configControlTab.Refresh();
                    break;
                }
            }
        }

        private void ct_configControlTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes made while no project is loaded are not reported to analytics.
            if (mProject == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(ct_configControlTab.SelectedTab.Text))
            {
                JalvirixAnalytics.TrackTabClicked(ct_configControlTab.SelectedTab.Text);
            }
        }


        private void customTabControlLeft1_MouseLeave(object sender, EventArgs e)
        {
            ct_configControlTab.Refresh();
        }

        #endregion metro controls

        #region other controls

        #region language submenu

        /// <summary>
        /// Reveals language menu entries listed in JalvirixOem.LanguagesSupported, a ';'-separated
        /// list of menu indexes; for example "0;3" makes DropDownItems[0] and [3] visible. Entries
        /// not listed keep their current visibility.
        /// </summary>
        private void SetLanguages()
        {
            foreach (var lang in JalvirixOem.LanguagesSupported.Split(';'))
            {
                // Each part must be an integer; an empty or non-numeric part makes Convert.ToInt32
                // throw FormatException, and an index past the item count throws from the indexer.
                // Neither is caught here.
                var numLang = Convert.ToInt32(lang);
                languageToolStripMenuItem.DropDownItems[numLang].Visible = true;
            }
        }

        /// <summary>
        /// Puts the OEM-adjusted check image on the menu entry for the given language code. Other
        /// entries are not cleared, so this is meant for marking the single active language.
        /// </summary>
        private void SetLanguageCheck(string language)
        {
            switch (language)
            {
                case "es":
                    españolToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "en":
                    englishToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "zh":
                    chineseToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "ru":
                    rusoToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "de":
                    alemanToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "fr":
                    francesToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "pl":
                    polacoToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "ar":
                    arabBoolStripMenuItem1.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "ja":
                    japaneseToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                case "it":
                    italianoToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
                // Any code not listed, including null, marks English, which matches the fallback
                // culture used by ChangeLanguage and LoadLanguageOnInit.
                default:
                    englishToolStripMenuItem.Image = IntesisImages.ConvertImageByOem(Properties.Resources.check_INTESIS, true);
                    break;
            }
        }


        /// <summary>
        /// Updates language data
        /// </summary>
        /// <param name="language">language to update</param>
        private void ChangeLanguage(string language)
        {
            try
            {
                // Nothing happens when the requested code equals the saved one, with "en" as the
                // default if none is saved.
                if (language != mConfig.GetConfigParam("Language", "en", "SW"))
                {
                    // The UI culture is switched only for the length of the restart message.
                    // ResourceManager lookups follow CurrentUICulture, so message_restartRequired
                    // is read in the newly chosen language. The previous culture is restored
                    // afterwards, so the running window stays in the old language until restart.
                    CultureInfo prevCulture = Thread.CurrentThread.CurrentUICulture;
                    switch (language)
                    {
                        case "es":
                        case "en":
                        case "zh":
                        case "ru":
                        case "de":
                        case "fr":
                        case "pl":
                        case "ar":
                        case "ja":
                        case "it":
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                            break;
                        default:
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                            break;
                    }
                    CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentUICulture;
                    // The raw code is saved, even one that is not supported. For example, "pt" is
                    // stored as "pt", and on the next start LoadLanguageOnInit falls back to "en"
                    // for it.
                    mConfig.SaveConfigParam("Language", language, "SW");
                    MetroMessageBox.Show(this, Properties.Resources.message_restartRequired, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Thread.CurrentThread.CurrentUICulture = prevCulture;
                    CultureInfo.DefaultThreadCurrentUICulture = prevCulture;
                    CultureInfo.DefaultThreadCurrentCulture = prevCulture;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to change language", ex);
            }
        }

        /// <summary>
        /// Loads the language from config file when app opens. If error, loads english.
        /// </summary>
        private void LoadLanguageOnInit()
        {
            try
            {
                // Applies the saved language at startup to the current thread and as the default
                // for threads created later; unknown codes fall back to "en".
                string language = mConfig.GetConfigParam("Language", "en", "SW");
                switch (language)
                {
                    case "es":
                    case "en":
                    case "de":
                    case "fr":
                    case "zh":
                    case "ru":
                    case "pl":
                    case "ar":
                    case "ja":
                    case "it":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                        break;
                    default:
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                        break;
                }
                // Both the default UI culture and the default formatting culture are set from the
                // UI culture, so new threads use the same language and number and date formats.
                CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentUICulture;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to change language", ex);
                // On failure only the current thread's UI culture is reset to "en"; the default
                // cultures for new threads are left as they were.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }

        }

        #endregion language submenu

        /// <summary>
        /// Sends the string "s" to the gateway
        /// </summary>
        /// <param name="s">string to send</param>
        private void SendStringToDevice(string s)
        {
            try
            {
                // The text goes to the device first, so a send that throws skips the viewer echo
                // and is only logged.
                _mComm.SendString(s, false);

                // Outgoing text is prefixed with "< " before it is shown in a viewer.
                string data = "< " + s;

                // The viewer is picked by the first character. "0..." goes to the internal viewer
                // and "1..." to the external one. "2..." goes to the external viewer only when the
                // project's UseExtraProtocolViewer is set, so "2AB" lands in the console when it
                // is off. Anything else also goes to the console.
                if (s.StartsWith("0"))
                {
                    _frmDiagnosticInternal.WriteInformation(data, true);
                }
                else if (s.StartsWith("1"))
                {
                    _frmDiagnosticExternal.WriteInformation(data, true);
                }
                else if (s.StartsWith("2") && mProject.UseExtraProtocolViewer)
                {
                    _frmDiagnosticExternal.WriteInformation(data, true);
                }
                else
                {
                    _frmDiagnosticConsole.WriteInformation(data, true);
                }
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("Unable to send string '" + s + "' to device", ex);
            }
        }

        #endregion other controls

        #region resources

        /// <summary>
        /// Applies the OEM corporate colour to the menu, the shrink button and the selection
        /// colours of both grids, then sets the OEM icon and the label of the update-project item.
        /// </summary>
        private void SetOEMResources()
        {
            ms_generalMenu.BackColor = JalvirixOem.CorporativeColor;
            b_shrink.BackColor = JalvirixOem.CorporativeColor;
            dgv_signals.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_signals.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_deviceInfo.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_deviceInfo.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.Icon = JalvirixOem.Icon;
            ts_updateProject.Text = JalvirixOem.UpdateProjectText;
        }

        private void SetOEMProperties()
        {
            // Each call moves the three start-page panels 70 pixels up. The shift adds up, so a
            // second call would move them 140 pixels in total.
            p_moduleStart.Location = new Point(p_moduleStart.Location.X, p_moduleStart.Location.Y - 70);
            p_moduleRecent.Location = new Point(p_moduleRecent.Location.X, p_moduleRecent.Location.Y - 70);
            p_moduleImport.Location = new Point(p_moduleImport.Location.X, p_moduleImport.Location.Y - 70);
            
            if (!JalvirixOem.ImportAvailable)
            {
                p_moduleImport.Visible = false;
            }

            if (!JalvirixOem.CheckForUpdateAvailable)
            {
                checkForUpdatesToolStripMenuItem.Visible = false;
            }

            // News visibility is set directly from the flag, while the other features here are
            // only hidden when their flag is off and never re-shown.
            p_moduleNews.Visible = JalvirixOem.NewsAvailable;

            if (!JalvirixOem.ImportUSBHostAvailable)
            {
                link_ImportUSB.Visible = false;

                // The import and export entries are hidden together with the USB import link when
                // USB host import is not offered.
                HideDropDownItem("ts_import");
                HideDropDownItem("ts_export");
            }

            if (!JalvirixOem.SelectorLenguageAvailable)
            {
                link_language.Visible = false;
                intesisLabel1.Visible = false;
            }

            #region IE modifications
            QuameTix.JalvirixUtils.CommonUtils.ModifyIERegistry();
            #endregion

            // Runs after the layout and registry changes, as the last step of OEM setup.
            LoadNews();
        }

        /// <summary>
        /// Hides and disables a Project menu entry by name and shrinks the drop-down by that
        /// entry's height. Calls must pair with ShowDropDownItem: hiding the same item twice
        /// shrinks the menu twice. A name not in the collection gives a null item and throws
        /// NullReferenceException.
        /// </summary>
        private void HideDropDownItem(string item)
        {
            projectToolStripMenuItem.DropDownItems[item].Visible = false;
            projectToolStripMenuItem.DropDownItems[item].Enabled = false;
            projectToolStripMenuItem.DropDown.Height -= projectToolStripMenuItem.DropDownItems[item].Height;
        }

        /// <summary>
        /// Undoes HideDropDownItem, re-enabling the entry and growing the drop-down by its height;
        /// the same pairing rule applies.
        /// </summary>
        private void ShowDropDownItem(string item)
        {
            projectToolStripMenuItem.DropDownItems[item].Visible = true;
            projectToolStripMenuItem.DropDownItems[item].Enabled = true;
            projectToolStripMenuItem.DropDown.Height += projectToolStripMenuItem.DropDownItems[item].Height;
        }

        #endregion resources

        #region timer

        /// <summary>
        /// Starts a one-second tick that refreshes the clock label. The handler is added on each
        /// call, so calling this twice would run t_Tick twice per tick.
        /// </summary>
        private void StartTimer()
        {
            t_clock.Interval = 1000;
            t_clock.Tick += new System.EventHandler(t_Tick);
            t_clock.Enabled = true;
        }

        private void t_Tick(Object sender, EventArgs e)
        {
            // Shows local time with a 24-hour clock, for example "2024/03/05 14:07:09" for 2:07:09
            // PM.
            l_timeClock.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        #endregion timer

        /// <summary>
        /// Creates a fresh tt_signals tooltip, replacing any earlier instance, and assigns the
        /// localized resource text to each button and text box through tt_common.
        /// </summary>
        private void SetCustomToolTips()
        {
            // tt_signals is created here but gets no tooltip text in this method.
            tt_signals = new MetroFramework.Components.MetroToolTip();

            tt_common.SetToolTip(b_subConnect, Properties.Resources.tooltip_b_connect);
            tt_common.SetToolTip(b_connect, Properties.Resources.tooltip_b_connect);
            tt_common.SetToolTip(b_moveDown, Properties.Resources.tooltip_b_moveDown);
            tt_common.SetToolTip(b_moveUp, Properties.Resources.tooltip_b_moveUp);
            tt_common.SetToolTip(b_Check, Properties.Resources.tooltip_b_check);
            tt_common.SetToolTip(b_insertMultipleRows, Properties.Resources.tooltip_b_insertMultipleRows);
            tt_common.SetToolTip(b_insertRow, Properties.Resources.tooltip_b_inertRow);
            tt_common.SetToolTip(b_deleteRow, Properties.Resources.tooltip_b_deleteRow);
            tt_common.SetToolTip(b_import, Properties.Resources.tooltip_b_import);
            tt_common.SetToolTip(b_export, Properties.Resources.tooltip_b_export);
            tt_common.SetToolTip(b_signalsConfig, Properties.Resources.tooltip_b_signalsConfig);
            tt_common.SetToolTip(b_signalsFontSize, Properties.Resources.tooltip_b_signalsFontSize);
            tt_common.SetToolTip(tb_projectName, Properties.Resources.tooltip_tb_projectName);
            tt_common.SetToolTip(tb_connectionPwd, Properties.Resources.tooltip_tb_connectionPwd);
            tt_common.SetToolTip(b_disconnect, Properties.Resources.tooltip_b_disconnect);
            tt_common.SetToolTip(b_refresh, Properties.Resources.tooltip_b_refresh);
            tt_common.SetToolTip(b_identifyHICP, Properties.Resources.tt_b_identifyHICP);
            tt_common.SetToolTip(b_editConfigIpSettings, Properties.Resources.tt_b_editConfigIpSettings);
        }

        /// <summary>
        /// FormClosing handler: the close is cancelled whenever BeforeCloseActions returns false.
        /// </summary>
        private void OnFormMainClose(object sender, FormClosingEventArgs e)
        {
            if (!BeforeCloseActions())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Actions to take before closing
        /// </summary>
        private bool BeforeCloseActions()
        {
            if (_mComm != null && _mComm.IsTransfering())
            {
                DialogResult r = MetroMessageBox.Show(this, Properties.Resources.message_transferInProgress, "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Cancel and No both keep the app open with the transfer still running; only Yes
                // goes on.
                if (r == DialogResult.Cancel || r == DialogResult.No)
                {
                    return false;
                }

                if (r == DialogResult.Yes)
                {
                    // The handler is detached before the forced stop, so stopping the transfer
                    // cannot reach CommLossConnection on this form.
                    _mComm.ConnectionLoss -= CommLossConnection;
                    _mComm.ForceStopTransfering();
                }
            }

            // If saving fails or the user backs out, the close stops here, before the log is
            // stopped or the device is disconnected.
            if (!SaveProject())
            {
                return false;
            }

            // Auto-log data is saved and the log thread and diagnostics timer are stopped before
            // the disconnect below.
            if (mLog != null && mLog.IsAutoLogMode)
            {
                mLog.SaveAutoLogInformation();
                mLog.StopLogThread = true;
                StopDiagsTimer();
            }
            DisconnectFromDevice(true, false, false);

            StoreLocationAndSize();

            return true;
        }

        /// <summary>
        /// Shows the hardware test as a modal dialog over this window, using the current connection
        /// and both protocols of the project. An Abort result is reported with a warning.
        /// </summary>
        private void SaveHWTestInformation()
        {
            Form f = new frmHardwareTest(_mComm, mProject._internalProtocol, mProject._externalProtocol, false, true);
            f.StartPosition = FormStartPosition.CenterParent;
            var frmRes = f.ShowDialog();
            if (frmRes == DialogResult.Abort)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_HWTestAborted, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region control methods

        /// <summary>
        /// Sets the app name shown in the title, with OEM name and software version, and the form
        /// text. The form text falls back from the argument to saveFileName. A blank name ends up
        /// as " ", and since only names longer than one character are used, the text then becomes
        /// empty.
        /// </summary>
        private void SetCaptionText(string projectFilename = "")
        {
            this.IsMainForm = true;
            this.AppName = string.Format("{0} - {1}", JalvirixOem.ApplicationName, VersioningUtils.GetSWVersionString());
            if (string.IsNullOrEmpty(projectFilename))
            {
                projectFilename = saveFileName;
            }

            if (string.IsNullOrEmpty(projectFilename))
            {
                projectFilename = " ";
            }

            string filename = "";
            if (projectFilename.Length > 1)
            {
                filename = projectFilename;
            }

            this.Text = filename;
        }

        /// <summary>
        /// Loads a project file for the given platform and fills the window from it. Returns false
        /// after showing a message on any failure. The steps run in order: parse, store mProject,
        /// name and caption, logo, event wiring, connection controls, header controls, specific
        /// controls, and finally the globals.
        /// </summary>
        private bool InitializeProject(string filename, PlatformGw platform)
        {
            isLoadingIboxConfig = true;

            ProjectParser pp = new ProjectParser();
            ProjectError error;
            // ProjectParser reports failure through the out error value, which picks the message
            // and the owner window below.
            if (!pp.InitializeProject(filename, out error, false, platform))
            {
                string message = "";
                IWin32Window own = null;
                MessageBoxButtons msBoxButton = MessageBoxButtons.OK;
                Action actionOnYes = null;
                switch (error)
                {
                    case ProjectError.INVALID_PROJECT:
                        own = TopLevelControl;
                        message = Properties.Resources.message_errorInvalidProject;
                        break;
                    case ProjectError.NOT_RELEASE:
                        own = TopLevelControl;
                        message = Properties.Resources.message_projectNotInRelease;
                        break;
                    // Only the OEM rejection message is owned by this form; the others use
                    // TopLevelControl.
                    case ProjectError.OEM_REJECT:
                        own = this;
                        message = Properties.Resources.message_OEM_reject;
                        break;
                    // A version error offers an update only when the OEM allows updates: the box
                    // then has Yes/No buttons, and Yes starts IntesisUpdater with the OEM update
                    // URL. Otherwise a plain notice is shown.
                    case ProjectError.VERSION:
                        own = TopLevelControl;
                        if (JalvirixOem.UpdateAvailable)
                        {
                            message = string.Format(Properties.Resources.message_newerMapsVersion, JalvirixOem.ApplicationName);
                            msBoxButton = MessageBoxButtons.YesNo;
                            actionOnYes = () =>
                            {
                                IntesisUpdater.Start(JalvirixOem.UpdateURL, true);
                            };
                        }
                        else
                        {
                            message = string.Format(Properties.Resources.message_OemCannotUpdateConfigurationTool, JalvirixOem.ApplicationName);
                            msBoxButton = MessageBoxButtons.OK;
                        }
                        break;
                }

                // An error value not handled above shows an empty message with no owner.
                // actionOnYes is set only in the update case, so Yes does nothing elsewhere.
                if (MetroMessageBox.Show(own, message, "", msBoxButton, MessageBoxIcon.Information) == DialogResult.Yes && actionOnYes != null)
                {
                    actionOnYes();
                }

                isLoadingIboxConfig = false;
                return false;
            }

            mProject = pp.Project;

            if (tb_projectName != null)
            {
                // Loading may run off the UI thread, so the name box and logo are updated through
                // Invoke when needed.
                if (tb_projectName.InvokeRequired)
                {
                    Invoke(new Action(() => { tb_projectName.Text = mProject.ProjectName; }));
                }
                else
                {
                    tb_projectName.Text = mProject.ProjectName;
                }
            }

            SetCaptionText();

            #region logo
            if (pb_logoIntesis != null)
            {
                if (pb_logoIntesis.InvokeRequired)
                {
                    Invoke(new Action(() => { pb_logoIntesis.BackgroundImage = JalvirixOem.GetLogo; pb_logoIntesis.Size = JalvirixOem.GetLogoSize; }));
                }
                else
                {
                    pb_logoIntesis.BackgroundImage = JalvirixOem.GetLogo;
                    pb_logoIntesis.Size = JalvirixOem.GetLogoSize;
                }
            }

            Invalidate();
            #endregion

            #region handlers
            // The project's events are bound to this form's handlers before the control steps
            // below, so grid, save-state, auto-enumeration and disconnect requests from the
            // project reach this window.
            mProject.UpdateSignalsGridView += UpdateSignalsGridView;
            mProject.UpdateColumnNameGridView += UpdateColumnNameGridView;
            mProject.UpdateThisSignalGridView += UpdateThisSignalGridView;
            mProject.UpdateNeedSave += UpdateNeedSave;
            mProject.AutoEnumKNXColMainHandler += AutoEnumKNXColMainHandler;
            mProject.AutoEnumColMainHandler += AutoEnumColMainHandler;
            mProject.StopUpdateSignalsGridView += StopUpdateSignalsGridView;
            mProject.AutoEnumASCIIColMainHandler += AutoEnumASCIIColMainHandler;
            mProject.DisconnectFromDeviceEvent += DisconnectFromDevice;
            #endregion

            #region connection
            bool r_c = false;
            // An exception in a step counts as failure: the flag stays false and the
            // invalid-project message is shown.
            try
            {
                r_c = SetConnectionControls();
            }
            catch
            {
            }
            if (r_c == false)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isLoadingIboxConfig = false;
                return false;
            }
            GC.Collect(4, GCCollectionMode.Optimized);
            #endregion

            #region header
            bool r_h = false;
            try
            {
                r_h = SetHeaderControls();
            }
            catch
            {
            }
            if (r_h == false)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isLoadingIboxConfig = false;
                return false;
            }
            #endregion

            #region specific
            bool r_s = false;
            try
            {
                r_s = SetIBOXControls();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to open project", ex);
            }
            if (r_s == false)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isLoadingIboxConfig = false;
                return false;
            }
            #endregion

            #region set globals
            bool ret = false;
            try
            {
                // The app returns to IDLE, the current tab is marked as not needing a save, and
                // the column sets from the parser are kept for later use.
                appMode = AppMode.IDLE;
                UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, false);
                internalColumns = pp.InternalColumns;
                externalColumns = pp.ExternalColumns;
                extraColumns = pp.ExtraColumns;

                ret = true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to open project", ex);
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // If this last step fails, mProject is cleared so no half-loaded project stays
                // active.
                mProject = null;
                ret = false;
            }
            #endregion

            isLoadingIboxConfig = false;
            return ret;
        }

        /// <summary>
        /// Copies the project's password and connection type into the connection controls. USB
        /// shows the device name as stored. IP combines the address and port through
        /// TypeUtils.ConvertIPPortToString, passing 23 as its third argument. An empty device
        /// leaves the box blank. Always returns true.
        /// </summary>
        private bool SetConnectionControls()
        {
            tb_connectionPwd.Password = mProject.ConnectionPwd;

            if (mProject.ConnectionUSB)
            {
                rb_connectionIP.Checked = false;
                rb_connectionUSB.Checked = true;
                tb_connectionDevice.Text = mProject.ConnectionDevice;
            }
            else
            {
                rb_connectionIP.Checked = true;
                rb_connectionUSB.Checked = false;
                if (!string.IsNullOrEmpty(mProject.ConnectionDevice))
                {
                    tb_connectionDevice.Text = TypeUtils.ConvertIPPortToString(mProject.ConnectionDevice, mProject.ConnectionPort, 23);
                }
                else
                {
                    tb_connectionDevice.Text = "";
                }
            }

            return true;
        }

        private bool SetIBOXControls()
        {
            isLoadingIboxConfig = true;

            isLoadingIboxConfig = false;
            return true;
        }

        /// <summary>
        /// Project event handler: any change reported by the project marks the current main tab as
        /// needing a save.
        /// </summary>
        private void UpdateNeedSave(object sender, EventArgs e)
        {
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
        }

        /// <summary>
        /// Forwards an auto-enumeration request to the first Signals_Tab_Utils in the
        /// specific-controls panel. The sender must be an AutoEnumStruct, otherwise the cast
        /// throws. If no such control is present, nothing happens.
        /// </summary>
        private void AutoEnumColMainHandler(object sender, EventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            foreach (Control v in fl_specific_controls.Controls)
            {
                Signals_Tab_Utils st = v as Signals_Tab_Utils;
                if (st != null)
                {
                    // ObjectCount is set to the number of selected grid cells, so the enumeration
                    // covers the current selection.
                    aes.ObjectCount = dgv_signals.SelectedCells.Count;
                    st.ApplyAutoEnum(aes);
                    break;
                }
            }
        }

        /// <summary>
        /// Same lookup as AutoEnumColMainHandler, but calls the KNX enumeration with the selected
        /// cell count; the sender is not used.
        /// </summary>
        private void AutoEnumKNXColMainHandler(object sender, EventArgs e)
        {
            foreach (Control v in fl_specific_controls.Controls)
            {
                Signals_Tab_Utils st = v as Signals_Tab_Utils;
                if (st != null)
                {
                    st.ApplyKnxEnum(dgv_signals.SelectedCells.Count);
                    break;
                }
            }
        }

        /// <summary>
        /// Same lookup again for ASCII enumeration, which takes no count from the grid.
        /// </summary>
        private void AutoEnumASCIIColMainHandler(object sender, EventArgs e)
        {
            foreach (Control v in fl_specific_controls.Controls)
            {
                Signals_Tab_Utils st = v as Signals_Tab_Utils;
                if (st != null)
                {
                    st.ApplyAutoEnumASCII();
                    break;
                }
            }
        }

        private bool SetHeaderControls()
        {
            isLoadingIboxConfig = true;
            isLoadingIboxConfig = false;
            return true;
        }

        #endregion control methods
    }
}
