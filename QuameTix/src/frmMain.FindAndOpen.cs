/*
 * Implements search and replace over the signals grid and over the main tab's controls, and the
 * staged opening of a project on the main form. Find-next and replace share a cursor in
 * currentRowIndex and currentColIndex, so replace acts on the selected cell and then asks
 * find-next to move past it. Highlighting and clearing share the highlightedControls list. Grid
 * searches skip columns 0 and 1; column 0 holds a one-based signal number that is mapped to a
 * project index. OpenProject chains the initialisation steps and creates the server before
 * subscribing the firmware-available prompts, which run as modal dialogs on the UI thread.
 */
using QuameTix.Forms;
using QuameTix.Forms.FindAndReplace;
using QuameTix.Projects;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using ZipFile = Ionic.Zip.ZipFile;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        #region [FIND AND REPLACE]
        /// <summary>
        /// Handles a Replace request from the search form: sender carries the search text, Args[0]
        /// the replacement and Args[1] the case flag. Only the selected cell is changed, and only
        /// after mProject.ValidateCell accepts the new value. The cursor then moves to the next
        /// match, so pressing Replace on a cell without a match just moves the selection to the
        /// next one.
        /// </summary>
        private void ReplaceCallback(object sender, MyEventArgs e)
        {
            var searchText = (string)sender;
            var replacedText = (string)e.Args[0];
            var caseSensitive = (bool)e.Args[1];

            if (string.IsNullOrEmpty(searchText))
                return;

            var containsText = false;

            // With no selected cell the cursor is reset to the top-left and the first match is
            // selected instead of replacing anything.
            if (dgv_signals.CurrentCell == null)
            {
                currentRowIndex = 0;
                currentColIndex = 0;
                FindNextCallback(searchText, new MyEventArgs(caseSensitive));
                return;
            }
            else
            {
                currentRowIndex = dgv_signals.CurrentCell.RowIndex;
                currentColIndex = dgv_signals.CurrentCell.ColumnIndex;
            }

            // Column 0 holds a one-based signal number, and subtracting one gives the project
            // index passed to ValidateCell. Example: a row showing 12 is validated against signal
            // index 11.
            var index = Convert.ToInt32(dgv_signals.Rows[currentRowIndex].Cells[0].Value) - 1;

            if (caseSensitive)
            {
                // CurrentCell is always set here, because the null case moved on to the next
                // match above, so a replace only takes effect with a selected cell.
                if (dgv_signals.CurrentCell.Value != null && dgv_signals.CurrentCell.Value.ToString().Contains(searchText))
                    containsText = true;
            }
            else
            {
                if (dgv_signals.CurrentCell.Value != null && dgv_signals.CurrentCell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                    containsText = true;
            }

            if (containsText)
            {
                if (!dgv_signals.CurrentCell.ReadOnly)
                {
                    string message;
                    // In case-insensitive mode the replacement ignores case as the match above
                    // does. Example: searching "abc" in "ABC" matches and replaces "ABC".
                    string newValue = ReplaceText(dgv_signals.CurrentCell.Value.ToString(), searchText, replacedText, caseSensitive);
                    // On rejection the cell keeps its old text and the search form shows the
                    // validation message with the flag set to true, but the search still moves on
                    // below.
                    if (!mProject.ValidateCell(currentColIndex, index, newValue, out message))
                    {
                        _frmSearch.SetReplaceInformation(message, true);
                    }
                    else
                    {
                        // The cell's edit is ended first: the grid edits the cell it enters, and
                        // the end of that edit wrote the old text back over the replaced one.
                        dgv_signals.EndEdit();
                        dgv_signals.CurrentCell.Value = newValue;
                        // After the grid value is written, the project model is updated from the
                        // cell and the unsaved-changes state is refreshed.
                        UpdateProjectFromCell(dgv_signals.CurrentCell);
                        _frmSearch.SetReplaceInformation("", false);
                        UpdateNeedSave(null, e);
                    }
                }
                else
                {
                    // Read-only cells get a message with the flag set to false, unlike a
                    // validation failure, and are then passed over by the following find-next.
                    _frmSearch.SetReplaceInformation(QuameTix.Forms.FindAndReplace.Resources.msg_readOnly, false);
                }

                // Whether or not the replacement was applied, the selection advances past this
                // cell, because currentColIndex now holds its column.
                FindNextCallback(searchText, new MyEventArgs(caseSensitive));
            }
            else
            {
                FindNextCallback(searchText, new MyEventArgs(caseSensitive));
            }
        }

        /// <summary>
        /// sender is a bool that chooses the target: true restores the signals grid colours, false
        /// clears the highlights on the form controls.
        /// </summary>
        private void ResetFilterCallback(object sender, MyEventArgs e)
        {
            if ((bool)sender)
            {
                ResetBackColorSignals();
            }
            else
            {
                ResetBackColorControls();
            }
        }

        private void ResetBackColorControls()
        {
            ClearHighlightedControls();
        }

        /// <summary>
        /// Every cell of a row gets the project's colour for that row's signal index (column 0
        /// value minus one), which undoes the yellow from FindAllSignals.
        /// </summary>
        private void ResetBackColorSignals()
        {
            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                var index = Convert.ToInt32(dgv_signals.Rows[row.Index].Cells[0].Value) - 1;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.BackColor = mProject.GetRowBackColor(index);
                }
            }
        }

        /// <summary>
        /// The search text arrives as sender and the case-sensitivity flag in Args[0].
        /// </summary>
        private void FindNextCallback(object sender, MyEventArgs e)
        {
            var searchText = (string)sender;
            var caseSensitive = (bool)e.Args[0];

            FindNextSignals(searchText, caseSensitive);
        }

        /// <summary>
        /// Selects the next matching cell after the cursor, scanning row by row and left to right,
        /// and wraps to the top once when the end is reached. Columns 0 and 1 and hidden cells are
        /// never searched. The match total on the search form is refreshed first, even for empty
        /// text.
        /// </summary>
        private void FindNextSignals(string searchText, bool caseSensitive)
        {
            GetSearchElements(searchText, caseSensitive);

            if (string.IsNullOrEmpty(searchText))
                return;

            var containsText = false;
            int firstRow;
            // A missing selection and a cursor of -1 both mean the scan starts from the first row.
            if (dgv_signals.CurrentCell == null)
                currentRowIndex = -1;
            if (currentRowIndex == -1)
            {
                firstRow = 0;
            }
            else
            {
                currentRowIndex = dgv_signals.CurrentCell.RowIndex;
                firstRow = currentRowIndex;
            }

            for (var rowIndex = firstRow; rowIndex < dgv_signals.Rows.Count; rowIndex++)
            {
                var row = dgv_signals.Rows[rowIndex];

                // Only the starting row keeps the column cursor; each later row is scanned from
                // its first searchable column. Example: after a match at row 3, column 4, the next
                // call scans row 3 from column 5 and then row 4 from column 2.
                if (currentRowIndex < rowIndex)
                    currentColIndex = 0;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    var colindex = cell.ColumnIndex;

                    // The colindex <= currentColIndex test skips the cell already matched, so
                    // repeated calls step forward instead of reselecting it.
                    if (colindex == 0 || colindex == 1 || colindex <= currentColIndex || !cell.Visible)
                        continue;

                    if (caseSensitive)
                    {
                        if (cell.Value != null && cell.Value.ToString().Contains(searchText))
                            containsText = true;
                    }
                    else
                    {
                        if (cell.Value != null && cell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                            containsText = true;
                    }

                    if (!containsText)
                        continue;

                    // Setting CurrentCell moves the grid selection, and the cursor fields remember
                    // it for the next call and for ReplaceCallback.
                    dgv_signals.CurrentCell = cell;
                    currentRowIndex = rowIndex;
                    currentColIndex = colindex;
                    return;
                }
            }

            // Reaching the end without a match from a non-start position retries once from row 0.
            // The retry starts with the cursor at -1, so it cannot recurse again and simply stops
            // when nothing matches at all.
            if (!containsText && currentRowIndex != -1)
            {
                currentRowIndex = -1;
                FindNextSignals(searchText, caseSensitive);
            }
        }

        /// <summary>
        /// Args[0] is the case flag, and Args[1] chooses the signals grid (true) or the controls of
        /// the main tab (false).
        /// </summary>
        private void FindAllCallback(object sender, MyEventArgs e)
        {
            var searchText = (string)sender;
            var caseSensitive = (bool)e.Args[0];

            if ((bool)e.Args[1])
                FindAllSignals(searchText, caseSensitive);
            else
                FindAllControls(searchText, caseSensitive);
        }

        /// <summary>
        /// Recolours every searchable cell in one pass: matches turn yellow and all other cells get
        /// their row colour back, so highlights from an earlier search text are replaced rather
        /// than accumulated. Empty text only resets the counter to zero and leaves the colours as
        /// they were.
        /// </summary>
        private void FindAllSignals(string searchText, bool caseSensitive)
        {
            GetSearchElements(searchText, caseSensitive);

            if (string.IsNullOrEmpty(searchText))
                return;

            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                var index = Convert.ToInt32(dgv_signals.Rows[row.Index].Cells[0].Value) - 1;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    var colindex = cell.ColumnIndex;

                    if (colindex == 0 || colindex == 1 || !cell.Visible)
                        continue;

                    var containstext = false;
                    if (caseSensitive)
                    {
                        if (cell.Value != null && cell.Value.ToString().Contains(searchText))
                            containstext = true;
                    }
                    else
                    {
                        if (cell.Value != null && cell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                            containstext = true;
                    }

                    if (containstext)
                        cell.Style.BackColor = Color.Yellow;
                    else
                        cell.Style.BackColor = mProject.GetRowBackColor(index);
                }
            }
        }

        /// <summary>
        /// Earlier control highlights are cleared before the new search, so an empty search text
        /// leaves nothing highlighted.
        /// </summary>
        private void FindAllControls(string searchText, bool caseSensitive)
        {
            ClearHighlightedControls();

            if (string.IsNullOrEmpty(searchText))
                return;

            FindAllControls(ct_mainControlTab, searchText, caseSensitive);
        }

        /// <summary>
        /// Walks the control tree depth first from the given root, testing each control and then
        /// each of its children, so a matching control and its matching descendants are all
        /// highlighted.
        /// </summary>
        private void FindAllControls(Control control, string searchText, bool caseSensitive)
        {
            if (control == null)
                return;

            if (ControlContainsText(control, searchText, caseSensitive))
            {
                HighlightControl(control);
            }

            foreach (Control c in control.Controls)
            {
                FindAllControls(c, searchText, caseSensitive);
            }
        }

        /// <summary>
        /// Matches by substring on the Text of the listed control types only; any other type
        /// returns false. In case-insensitive mode both sides are upper-cased before the
        /// comparison.
        /// </summary>
        private bool ControlContainsText(Control control, string searchText, bool caseSensitive)
        {
            if (control is JalvirixTextBox)
            {
                var c = (JalvirixTextBox)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is JalvirixLabel)
            {
                var c = (JalvirixLabel)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is JalvirixRadioButton)
            {
                var c = (JalvirixRadioButton)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is JalvirixButton)
            {
                var c = (JalvirixButton)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is JalvirixCheckBox)
            {
                var c = (JalvirixCheckBox)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is NumericBoxEx)
            {
                var c = (NumericBoxEx)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }
            else if (control is ComboBoxEx)
            {
                var c = (ComboBoxEx)control;
                if (caseSensitive)
                    return c.Text.Contains(searchText);
                else
                    return c.Text.ToUpper().Contains(searchText.ToUpper());
            }

            return false;
        }

        /// <summary>
        /// A ComboBoxEx uses its own Highlighted flag. Other controls store their current BackColor
        /// in Tag so ClearHighlightedControls can restore it, which overwrites whatever Tag held
        /// before. A control is added to highlightedControls only when no exception occurred first.
        /// </summary>
        private void HighlightControl(Control control)
        {
            try
            {
                if (control is ComboBoxEx)
                {
                    (control as ComboBoxEx).Highlighted = true;
                }
                else
                {
                    control.Tag = control.BackColor;
                    control.BackColor = Color.Yellow;
                }
                highlightedControls.Add(control);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Restores each highlighted control: combo boxes drop the flag, and other controls get
        /// back the colour saved in Tag, falling back to white when Tag is empty or not a Color.
        /// Tag is then set to null, and the list is emptied so the next search starts fresh.
        /// </summary>
        private void ClearHighlightedControls()
        {
            foreach (var c in highlightedControls)
            {
                if (c is ComboBoxEx)
                {
                    (c as ComboBoxEx).Highlighted = false;
                }
                else
                {
                    if (c.Tag != null)
                    {
                        try
                        {
                            c.BackColor = (Color)c.Tag;
                        }
                        catch (Exception ex)
                        {
                            SessionLog.WriteError(ex);
                            c.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        c.BackColor = Color.White;
                    }
                }
                c.Tag = null;
            }

            highlightedControls.Clear();
        }

        /// <summary>
        /// Counts matching cells, not occurrences, using the same column and visibility rules as
        /// FindAllSignals, and passes the total to the search form. Example: a cell holding "ABAB"
        /// searched for "ab" without case sensitivity counts once.
        /// </summary>
        private void GetSearchElements(string searchText, bool caseSensitive)
        {
            var total = 0;
            if (string.IsNullOrEmpty(searchText))
            {
                _frmSearch.SetTotalElements(total);
                return;
            }

            foreach (DataGridViewRow row in dgv_signals.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    var colindex = cell.ColumnIndex;

                    if (colindex == 0 || colindex == 1 || !cell.Visible)
                        continue;

                    if (caseSensitive)
                    {
                        if (cell.Value != null && cell.Value.ToString().Contains(searchText))
                            total++;
                    }
                    else
                    {
                        if (cell.Value != null && cell.Value.ToString().ToUpper().Contains(searchText.ToUpper()))
                            total++;
                    }
                }
            }

            _frmSearch.SetTotalElements(total);
        }

        #endregion [FIND AND REPLACE]

        #region [SET UP INITIAL COMPONENTS STATUS]

        /// <summary>
        /// In debug mode every language menu entry is shown; otherwise all entries are hidden first
        /// and SetLanguages handles the rest.
        /// </summary>
        private void ManageAllLanguages()
        {
            if (this.isDebugMode)
            {
                //Active languages
                foreach (var item in (languageToolStripMenuItem.DropDownItems))
                {
                    ((ToolStripItem)item).Visible = true;
                }
            }
            else
            {
                //Hide languages
                foreach (var item in languageToolStripMenuItem.DropDownItems)
                {
                    ((ToolStripItem)item).Visible = false;
                }

                SetLanguages();
            }
        }

        /// <summary>
        /// Toggles the log-folder menu entry by its current Enabled state: a disabled entry is
        /// shown and an enabled one is hidden.
        /// </summary>
        private void ManageOptionLogFldr()
        {
            if (!projectToolStripMenuItem.DropDownItems["ts_openLogFldr"].Enabled)
                ShowDropDownItem("ts_openLogFldr");
            else
                HideDropDownItem("ts_openLogFldr");
        }
        #endregion [SET UP INITIAL COMPONENTS STATUS]

        #region [MENU]
        // Insert a row of the current signal grid to cursor position
        private void b_insertRow_Click(object sender, EventArgs e)
        {
            // With a selection, the new row is inserted at the row of the first selected cell, the
            // grid is rebuilt through UpdateSignalsGridView with that index passed as a string,
            // and the new row is then selected. isLoading is set before the rebuild.
            if (dgv_signals.SelectedCells.Count > 0)
            {
                isLoading = true;
                int indexRow = dgv_signals.SelectedCells[0].RowIndex;

                mProject.CreateNewRow(indexRow);
                new EventHandler(UpdateSignalsGridView).Invoke(indexRow.ToString(), e);

                dgv_signals.ClearSelection();
                dgv_signals.Rows[indexRow].Selected = true;
            }
            else
            {
                // Without a selection, the project creates a row with -1 as its position and the
                // returned row is appended to the end of the grid.
                DataGridViewRow dr = mProject.CreateNewRow(-1);
                dgv_signals.Rows.Add(dr);
            }

        }

        /// <summary>
        /// The load starts only once ValidateActiveControl accepts the control being edited;
        /// otherwise nothing happens.
        /// </summary>
        private void ts_load_Click(object sender, EventArgs e)
        {
            if (!ValidateActiveControl())
                return;

            LoadProject("");
        }
        #endregion [MENU]
        /// <summary>
        /// Creates the log in the system temp folder, named from saveFileName and the project's tab
        /// names, and hands it to the single send/receive form when that form exists. Any exception
        /// yields false, which makes OpenProject stop.
        /// </summary>
        private bool InitializeLog()
        {
            bool result = false;
            try
            {
                mLog = new SelroTorLog(System.IO.Path.GetTempPath(), saveFileName, mProject.GetInternalTabName(), mProject.GetExternalTabName());

                if (this.sendReceiveFormSingle != null)
                    this.sendReceiveFormSingle.InitializeLog(mLog);

                result = true;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Subscribes the firmware prompts on the server created in OpenProject, so that server
        /// must exist before this call. Returns false only if subscribing throws.
        /// </summary>
        private bool InitializeServer()
        {
            bool result = false;
            try
            {
                mServer.FirmwareAvailable += FirmwareAvailable;
                mServer.FirmwareAvailableS700 += FirmwareAvailableS700;
                result = true;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Opens a project through a fixed order of stages that must each succeed. The first
        /// failing stage hides the progress bar and returns false, leaving the later stages undone.
        /// Stages after InitializeProject read the loaded project, such as its ApplicationID and
        /// protocols.
        /// </summary>
        public bool OpenProject(string pathProject, PlatformGw platform = PlatformGw.NONE)
        {

            UpdateSendReceiveControlsStatus();//Always comms
            _discoveredDevices = new List<DiscoveredDevice>();

            // The progress bar is centred horizontally on the form and advanced in steps of ten as
            // stages complete.
            mpb_loadProject.Location = new Point(Size.Width / 2 - mpb_loadProject.Size.Width / 2, mpb_loadProject.Location.Y);
            mpb_loadProject.Visible = true;
            mpb_loadProject.Step = 10;
            mpb_loadProject.Maximum = 70;
            mpb_loadProject.ProgressBarStyle = ProgressBarStyle.Continuous;
            mpb_loadProject.Value = 0;

            cb_signalsHideDisabled.Checked = false;

            try
            {
                // A project file that checks as a zip archive is treated as password protected,
                // and the user is asked for the password; cancelling aborts the open. If the check
                // throws, the project is treated as unprotected and any stored password is
                // dropped.
                if (ZipFile.CheckZip(saveProjectPath))
                {
                    ProjectProtected = true;
                    var Form = new Forms.Security.frmEnterPassword();
                    Form.StartPosition = FormStartPosition.CenterParent;
                    var res = Form.ShowDialog(this);
                    if (res == DialogResult.OK)
                    {
                        Password = Form.Password;
                    }
                    else
                    {
                        mpb_loadProject.Visible = false;
                        return false;
                    }
                }
            }
            catch
            {
                ProjectProtected = false;
                Password = null;
            }

            // The device-information tab is filled in the background even when InitializeProject
            // fails.
            bool result = InitializeProject(pathProject, platform);

            CreateDeviceInfoTabAsync();

            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            InitializeComms();
            // A new server is created for each open, before InitializeServer subscribes to its
            // firmware events.
            mServer = new JalvirixServer();

            mpb_loadProject.Increment(10);


            rb_connectionUSB.Visible = true;
            rb_connectionIP.Visible = true;

            // These application types are limited to USB: the USB option is checked and locked.
            if (mProject.ApplicationID == AppId.IS_IR_MNB || mProject.ApplicationID == AppId.IS_IR_MNB_4TH_GEN)
            {
                rb_connectionUSB.Checked = true;
                rb_connectionUSB.Enabled = false;
            }

            InitializeProjectOptions();

            DisconnectFromDevice(true, false, false);

            result = InitializeSignalsStructure();

            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            result = InitializeSendReceiveForms();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            result = InitializeConfigForms();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            SetVisibleColumns();

            result = SetColumnsWidth();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            result = InitializeLog();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            result = InitializeServer();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);
            result = InitializeDiagnostic();
            if (!result)
            {
                mpb_loadProject.Visible = false;
                return false;
            }

            mpb_loadProject.Increment(10);

            Cursor.Current = Cursors.WaitCursor;
            InitializeSignalsViewer(true);

            #region [SIGNALS COMPONENTS LOAD]
            Cursor.Current = Cursors.WaitCursor;
            InitializeSignalsControls();
            Cursor.Current = Cursors.WaitCursor;
            // The column-width handler is run once by hand, with a placeholder column argument, so
            // its effect applies to the freshly built grid.
            dgv_signals_ColumnWidthChanged(dgv_signals, new DataGridViewColumnEventArgs(new DataGridViewColumn()));
            #endregion [SIGNALS COMPONENTS LOAD]

            #region[CONFIG COMPONENTS INITIAL LOAD]
            // The licence selection handler is run once with an empty sender so the config tab
            // reflects the loaded project.
            cb_configLicense_SelectedIndexChanged("", new EventArgs());
            #endregion [CONFIG COMPONENTS INITIAL LOAD]

            IsNewProject = false;

            // The short pause runs on the UI thread, before the progress bar is hidden.
            System.Threading.Thread.Sleep(100);
            mpb_loadProject.Visible = false;
            mpb_loadProject.Increment(10);

            // Enum.GetName yields null for a value outside the enum, and string.Format writes that
            // as empty text.
            SessionLog.WriteAction(ActionKinds.Open, ActionTypes.Project,
                new string[] { string.Format("project: {0}", mProject.ProjectName),
                                    string.Format("internal: {0}", Enum.GetName(typeof(Internal_Protocol), mProject._internalProtocol)),
                                    string.Format("external: {0}", Enum.GetName(typeof(External_Protocol), mProject._externalProtocol)),
                                    string.Format("extra: {0}", Enum.GetName(typeof(InternalExtra_Protocol), mProject.InternalExtraProtocol))}
                , Environment.NewLine);

            return true;
        }

        /// <summary>
        /// Raised by the server with the available version as sender and the Firmware in Args[0].
        /// Invoke runs the prompt on the UI thread and blocks the raising thread until the dialog
        /// closes. Declining the update, or a failed download, sets CancelFWUpdate on the server.
        /// ConnectedDevice.AppVersion must parse as a Version, because the Version constructor
        /// throws otherwise.
        /// </summary>
        private void FirmwareAvailable(object sender, MyEventArgs e)
        {
            var serverVersion = (Version)sender;
            var diagres = DialogResult.Cancel;
            var eventArgs = e;
            var firmResult = (Firmware)eventArgs.Args[0];
            Invoke(new Action(
                () =>
                {
                    diagres = new QuameTix.Forms.Modals.frmFirmwareUpdate(firmResult.Description, serverVersion.ToString(), mProject.GetWarningMessageFwUpdate(serverVersion, new Version(ConnectedDevice.AppVersion))).ShowDialog();
                    if (diagres == DialogResult.OK)
                    {
                        if (!mServer.DownloadFirmwareFromServer(serverVersion, firmResult))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_fwUpdateError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            mServer.CancelFWUpdate = true;
                        }
                    }
                    else
                    {
                        mServer.CancelFWUpdate = true;
                    }
                }
                ));
        }

        /// <summary>
        /// Same flow as FirmwareAvailable, except that an accepted update is downloaded through
        /// DownloadFirmwareS700FromServer.
        /// </summary>
        private void FirmwareAvailableS700(object sender, MyEventArgs e)
        {
            var serverVersion = (Version)sender;
            var diagres = DialogResult.Cancel;
            var eventArgs = e;
            var firmResult = (Firmware)eventArgs.Args[0];
            Invoke(new Action(
                () =>
                {
                    diagres = new QuameTix.Forms.Modals.frmFirmwareUpdate(firmResult.Description, serverVersion.ToString(), mProject.GetWarningMessageFwUpdate(serverVersion, new Version(ConnectedDevice.AppVersion))).ShowDialog();
                    if (diagres == DialogResult.OK)
                    {
                        if (!mServer.DownloadFirmwareS700FromServer(serverVersion, firmResult))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_fwUpdateError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            mServer.CancelFWUpdate = true;
                        }
                    }
                    else
                    {
                        mServer.CancelFWUpdate = true;
                    }
                }
                ));
        }

        /// <summary>
        /// Keeps one project-specific panel at the front of fl_specific_controls. When more than
        /// two controls are present, the panel added at index 0 by an earlier open is removed
        /// before the new one is inserted there.
        /// </summary>
        private void InitializeSignalsControls()
        {
            if (fl_specific_controls.Controls.Count > 2) // Prevent 1st and 2nd controls
                fl_specific_controls.Controls.RemoveAt(0);

            Signals_Tab_Utils mSignals_Tab_Utils = new Signals_Tab_Utils(dgv_signals);
            // The project may return a different panel or null, and null means no new panel is
            // added.
            mSignals_Tab_Utils = mProject.GetSpecificSignalsHandlers(mSignals_Tab_Utils);

            if (mSignals_Tab_Utils != null)
            {
                fl_specific_controls.Controls.Add(mSignals_Tab_Utils);
                fl_specific_controls.Controls.SetChildIndex(mSignals_Tab_Utils, 0);
            }
            string strMessage;
            // Post actions run only when the first control is such a panel; a true result means
            // strMessage is shown to the user.
            if ((fl_specific_controls.Controls[0] as Signals_Tab_Utils) != null)
            {
                if (mProject.RowModificationPostActions(out strMessage, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                    MetroMessageBox.Show(Application.OpenForms[0], strMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The grid columns lie in three consecutive groups: internal columns first, then external,
        /// then extra. Each settings entry is matched by name only within its own group, and its
        /// signalsEnabled sets the column's visibility. Example: with 5 internal and 3 external
        /// columns, external entries are matched against columns 5 to 7 and extra entries from
        /// column 8 on.
        /// </summary>
        private void SetVisibleColumns()
        {
            int[] indexToHide = mProject.GetInternalIdxToHide();
            for (int icol = 0; icol < internalColumns.Count; icol++)
            {
                for (int jcol = 0; jcol < mProject.mInternal.GetInternalCols().Count; jcol++)
                {
                    if (mProject._internalProtocol == Internal_Protocol.MBS)
                    {
                        // For MBS, address columns are matched by substring on both names, and
                        // their visibility still follows the setting.
                        if (dgv_signals.Columns[jcol].Name.Contains(Properties.Resources.mbm_address)) // Address col is needed and can not be manageable for user
                        {
                            if (dgv_signals.Columns[jcol].Name.Contains(internalColumns[icol].colName))
                                dgv_signals.Columns[jcol].Visible = internalColumns[icol].signalsEnabled;
                        }
                        else if (indexToHide != null) // To avoid hide testper cols
                        {
                            // Columns listed by GetInternalIdxToHide are forced hidden even when
                            // their setting is enabled.
                            if (internalColumns[icol].colName == dgv_signals.Columns[jcol].Name && indexToHide.Contains(jcol))
                                dgv_signals.Columns[jcol].Visible = false;
                            else if (internalColumns[icol].colName == dgv_signals.Columns[jcol].Name)
                                dgv_signals.Columns[jcol].Visible = internalColumns[icol].signalsEnabled;
                        }
                        else if (internalColumns[icol].colName == dgv_signals.Columns[jcol].Name)
                        {
                            dgv_signals.Columns[jcol].Visible = internalColumns[icol].signalsEnabled;
                        }
                    }
                    else
                    {
                        if (internalColumns[icol].colName == dgv_signals.Columns[jcol].Name)
                            dgv_signals.Columns[jcol].Visible = internalColumns[icol].signalsEnabled;
                    }
                }
            }

            for (int iextcol = 0; iextcol < externalColumns.Count; iextcol++)
            {
                for (int jextcol = mProject.mInternal.GetInternalCols().Count; jextcol < mProject.mInternal.GetInternalCols().Count + mProject.mExternal.GetExternalCols().Count; jextcol++)
                {
                    if (externalColumns[iextcol].colName == dgv_signals.Columns[jextcol].Name)
                        dgv_signals.Columns[jextcol].Visible = externalColumns[iextcol].signalsEnabled;
                }
            }

            for (int iextracol = 0; iextracol < extraColumns.Count; iextracol++)
            {
                for (int jextracol = mProject.mInternal.GetInternalCols().Count + mProject.mExternal.GetExternalCols().Count; jextracol < dgv_signals.Columns.Count; jextracol++)
                {
                    if (extraColumns[iextracol].colName == dgv_signals.Columns[jextracol].Name)
                        dgv_signals.Columns[jextracol].Visible = extraColumns[iextracol].signalsEnabled;
                }
            }
        }

        /// <summary>
        /// Rebuilds the diagnostic signals viewer, whose grid stays hidden while columns and rows
        /// are created and is shown only after a successful populate. Errors are logged rather than
        /// thrown, so on failure the viewer grid stays hidden.
        /// </summary>
        private void InitializeSignalsViewer(bool mountEnabledArrays)
        {
            try
            {
                _frmDiagnosticSignals.SetDataGridVisible(false);
                _frmDiagnosticSignals.CreateColumns(mProject.GetInternalColumnHeaders(), mProject.GetExternalColumnHeaders(), mProject.GetSpecificColumnHeaders(), mProject.GetListVisibleCols(), mProject._internalProtocol, mProject._externalProtocol, internalColumns, externalColumns, extraColumns);
                string message;
                // PreXBLActions runs only when mountEnabledArrays is set; its failure is logged
                // and the build continues.
                if (mountEnabledArrays && !mProject.PreXBLActions(out message))
                    SessionLog.WriteError(message);

                var actualIter = 0;
                if (mProject.PopulateSignalsGridView(out var rows, out var errMessage))
                {
                    foreach (DataGridViewRow row in rows)
                    {
                        bool wrEnableInternal = false;
                        bool wrEnableExternal = false;

                        // A row is added to the viewer only when column 1 holds true and the
                        // project reports its signal (column 0 minus one) as enabled. Column 1
                        // must hold text that Convert.ToBoolean accepts, such as True or False.
                        if (System.Convert.ToBoolean(row.Cells[1].Value.ToString()) && mProject.IsEnabledObject(Convert.ToInt32(row.Cells[0].Value.ToString()) - 1))
                        {
                            int indexSignal = Convert.ToInt32(row.Cells[0].Value) - 1;
                            if (Convert.ToInt32(row.Cells[0].Value) > -1)
                            {
                                wrEnableInternal = mProject.CheckWriteEnabledInternal(indexSignal);
                                wrEnableExternal = mProject.CheckWriteEnabledExternal(indexSignal);
                                // actualIter holds the index of the previously added signal (0
                                // before the first), and together with the current index it
                                // decides whether a table border is drawn.
                                _frmDiagnosticSignals.CreateRow(row, wrEnableInternal, wrEnableExternal, mProject.IncludeTableBorder(indexSignal, actualIter), mProject.GetInternalDiagnosticTooltip(indexSignal), mProject.GetExternalDiagnosticTooltip(indexSignal));
                            }
                            else
                            {
                                // A row whose signal number is negative gets write access enabled
                                // on both sides and no border or tooltips.
                                _frmDiagnosticSignals.CreateRow(row, true, true, false, null, null);
                            }

                            actualIter = indexSignal;
                        }
                    }

                    // CheckLastRow runs after all rows are added and before the grid becomes
                    // visible.
                    _frmDiagnosticSignals.CheckLastRow();
                    _frmDiagnosticSignals.SetDataGridVisible(true);
                }
                else
                {
                    SessionLog.WriteError("Error populateingSignals: " + errMessage);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error initializing diagnostic viewer", ex);
            }
        }

        /// <summary>
        /// Starts a new BackgroundWorker on each call: DoWork runs on a pool thread, while the
        /// progress and completion handlers run on the UI thread when the worker is started from
        /// it. The device-info grid is cleared on the UI thread first, so rows from an earlier run
        /// are gone before the worker starts.
        /// </summary>
        private void CreateDeviceInfoTabAsync()
        {
            BackgroundWorker bgw = new BackgroundWorker()
            {
                WorkerReportsProgress = true
            };
            bgw.ProgressChanged += createDeviceInfoTabAsync_Progress;
            bgw.RunWorkerCompleted += createDeviceInfoTabAsync_Completed;
            bgw.DoWork += createDeviceInfoTabAsync_Run;
            dgv_deviceInfo.Rows.Clear();
            bgw.RunWorkerAsync();
        }
    }
}
