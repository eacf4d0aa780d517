/*
 * Runs a gateway bus scan from a WinForms dialog. The Start click sends BUSSCAN and starts a 500
 * ms watchdog thread. InfoReceived, fed by the connection's NewCommMessage event, passes each
 * reply line through a small state machine held in startScan and isScanning. Model lines are
 * parsed into ScannedUnits under a mutex, and progress lines move the bar. The END line fills the
 * grid, with each row holding its unit in Tag. On Save, the ticked units are renumbered and
 * checked against the limit before ScannedUnits is replaced and the dialog closes.
 */
using QuameTix.Properties;
using SelroTor;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// Dialog that runs a bus scan through the gateway connection, lists the units it reports and
    /// hands the ticked ones back in ScannedUnits, with ExportMode telling the caller to replace or
    /// extend.
    /// </summary>
    public class frmDiscoverHs : MetroForm
    {
        /// <summary>
        /// Connection shared with the caller. Its events are attached in Load and detached on
        /// FormClosed. Every scan command goes out through its SendString.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// True from the first CMD:OK (set in StartScanning) until a stop, an error or the END
        /// line. Only while it is true are MODEL and END lines acted on.
        /// </summary>
        private bool isScanning;
        /// <summary>
        /// True only between sending BUSSCAN and the first CMD:OK, a command error or the watchdog
        /// timeout. While it is set, an OK line starts the scan.
        /// </summary>
        private bool startScan;
        /// <summary>
        /// Watchdog thread started by each Start click. The field is not joined or cancelled
        /// anywhere, so the thread simply ends after its single check.
        /// </summary>
        private Thread scanningTimeout;
        /// <summary>
        /// Upper bound on how many ticked units SaveChanges accepts. The value is fixed for the
        /// dialog's lifetime by the constructor.
        /// </summary>
        private int _unitsLimit;

        /// <summary>
        /// Guards the parse-then-count sequence on ScannedUnits in InfoReceived. WaitOne and
        /// ReleaseMutex run on the same thread inside try/finally, as a Mutex requires.
        /// </summary>
        private readonly System.Threading.Mutex savingUnitMutex;

        /// <summary>
        /// Set to true only in b_save_Click, after SaveChanges succeeds and just before Close. A
        /// caller can read it to tell Save from Cancel.
        /// </summary>
        internal bool saveChanges = false;
        /// <summary>
        /// Chooses the command prefix and the name shown in the title and tooltips. It also sets
        /// whether grid numbers are shown with a +1 offset.
        /// </summary>
        bool _isHitachi;

        protected internal System.ComponentModel.IContainer components = null;
        protected internal TransparentPanel p_scan;
        protected internal Panel panel1;
        public DataGridView dgv_units;
        protected internal Panel panel3;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal MetroToolTip tt_scanSM;
        private JalvirixLabel label3;
        private JalvirixLabel label10;
        private JalvirixLabel l_scanInfo;
        private JalvirixButton b_scanStop;
        private JalvirixLabel l_percentScan;
        private MetroProgressBar pb_scan;
        private JalvirixButton b_scanStart;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label13;
        private JalvirixLabel label6;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private JalvirixLabel l_unitsFound;

        public int ExportMode { get; set; }


        /// <summary>
        /// Holds the units parsed during a scan, then only the ticked and renumbered units after a
        /// successful save. It is reassigned, not edited in place, by the sorts and by SaveChanges.
        /// </summary>
        public List<HsUnit> ScannedUnits { get; set; }

        /// <summary>
        /// Tab order and styling are applied before the event hookup. The unit counter starts with
        /// "-" placeholders until the first model line arrives.
        /// </summary>
        private void frmDiscoverHS_Load(object sender, EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            SetOEMResources();

            SetCustomTooltips();

            // Subscribed on Load rather than in the constructor, so replies only arrive once the
            // controls exist.
            _mComm.NewCommMessage += InfoReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            FormClosed += (s, ev) =>
            {
                _mComm.NewCommMessage -= InfoReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            };
            l_unitsFound.Text = string.Format(Resources.discover_unitsCount, "-", "-");
        }

        #region Constructor Methods
        /// <summary>
        /// unitsMax is the most units SaveChanges will accept. isHitachi selects the command
        /// prefix, the title text and the numbering offset.
        /// </summary>
        public frmDiscoverHs(V6CommObject mComm, int unitsMax, bool isHitachi)
        {
            // Owner is set before the controls are built, so the dialog is tied to the main form.
            Owner = Program.GetMainForm();
            _mComm = mComm;
            _unitsLimit = unitsMax;
            _isHitachi = isHitachi;
            ScannedUnits = new List<HsUnit>();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            // The mutex is created in the constructor, so it already exists when Load attaches
            // InfoReceived.
            savingUnitMutex = new Mutex();
        }
        #endregion

        #region GUI Methods
        /// <summary>
        /// The title and the Start tooltip insert the name from GetHSHIName, so both follow
        /// _isHitachi. The other three tooltips use fixed resource strings.
        /// </summary>
        private void SetCustomTooltips()
        {
            Text = string.Format(Properties.Resources.frmDiscoverHS_Text, JalvirixHs.GetHSHIName(_isHitachi));
            //tt_scanSM
            tt_scanSM.SetToolTip(b_scanStart, string.Format(Properties.Resources.tooltip_hsScanStart, JalvirixHs.GetHSHIName(_isHitachi)));
            tt_scanSM.SetToolTip(b_scanStop, Properties.Resources.tooltip_hsScanStop);
            tt_scanSM.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_scanSM.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }
        /// <summary>
        /// Row selection uses the OEM colour. Header text is kept on one line.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }
        /// <summary>
        /// Each setter below re-enters itself through Invoke when it is called off the UI thread.
        /// The actual change always runs on the thread that owns the control.
        /// </summary>
        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                var d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                l.Update();
            }
        }
        /// <summary>
        /// Switches the bar to an animated marquee at speed 300. It uses the same Invoke re-entry
        /// pattern as the other setters.
        /// </summary>
        public void StartMarqueeProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                var d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.Value = 20;
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;
                pb.Enabled = true;
                pb.Update();
            }
        }
        /// <summary>
        /// Returns the bar to continuous mode with Maximum 100, the range of the percentages taken
        /// from progress lines.
        /// </summary>
        public void SetContinuousProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                var d = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Continuous;
                pb.Maximum = 100;
            }
        }
        /// <summary>
        /// Besides moving the bar, each call sets the status text to "scanning" and shows the value
        /// with a percent sign. A reading of 45 shows "45 %".
        /// </summary>
        private void SetProgressBarValue(MetroProgressBar pb, int value)
        {
            if (pb.InvokeRequired)
            {
                var d = new SetProgressBarValueCallback(SetProgressBarValue);
                Invoke(d, new object[] { pb, value });
            }
            else
            {
                l_scanInfo.Text = Resources.discover_status_scanning;
                pb.Value = value;
                l_percentScan.Text = value.ToString() + " %";
                // DoEvents lets the bar and the label repaint while progress lines keep arriving.
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Sets colour, Enabled and Visible together. Callers pass the control's own BackColor when
        /// only the state should change.
        /// </summary>
        private void SetControlProperties(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                var d = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }
        /// <summary>
        /// Adds a prepared row on the thread that owns the grid.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                var d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                Invoke(d, new object[] { dgv, dgvRow });
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }
        /// <summary>
        /// In scan mode Save and Start are disabled and Stop is enabled. The progress bar and its
        /// labels are left as they are, because StartScanning shows them when the scan begins.
        /// </summary>
        private void ArrangeControls(bool scan)
        {
            if (scan)
            {
                SetControlProperties(b_save, b_save.BackColor, false, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
            }
            else
            {
                // Save is re-enabled only when the grid has rows. Otherwise it keeps the disabled
                // state set by ClearControls or by the scan.
                if (dgv_units.Rows.Count > 0)
                    SetControlProperties(b_save, b_save.BackColor, true, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                // The label and info text take the progress bar's back colour, so all three hide
                // with a matching background.
                SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
                SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
            }
        }
        /// <summary>
        /// Works on the controls directly with no Invoke, so it must be called from the UI thread,
        /// as the Start click does.
        /// </summary>
        private void ClearControls()
        {
            dgv_units.Rows.Clear();
            b_save.Enabled = false;
        }
        #endregion

        #region Form Control Events
        /// <summary>
        /// Starting needs a live connection. Otherwise only a warning is shown and no command or
        /// watchdog is started.
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                l_unitsFound.Text = string.Format(Resources.discover_unitsCount, "-", "-");
                // Rows and ScannedUnits are cleared together, because SaveChanges pairs them by
                // index.
                ClearControls();
                ScannedUnits.Clear();
                l_percentScan.Text = "0 %";
                l_scanInfo.Text = Resources.discover_status_initializing;
                // The bar is reset here, but it stays hidden until StartScanning shows it on the
                // gateway's OK.
                pb_scan.Value = 0;
                // The flag is set before the command is sent, so an OK that arrives right away is
                // already matched by InfoReceived.
                startScan = true;
                // Commands carry a "1" and a brand prefix. Replies are matched in InfoReceived
                // against that same prefix.
                _mComm.SendString("1" + JalvirixHs.GetHSHIPrefix(_isHitachi) + ":CMD:BUSSCAN", true);

                ArrangeControls(true);
                // The background thread lets the watchdog run without blocking the click handler.
                // As a background thread, it also won't keep the process alive.
                scanningTimeout = new Thread(WaitConnection);
                scanningTimeout.IsBackground = true;
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// On failure the dialog stays open and the ticks are kept, so the user can untick units
        /// and save again.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            var success = SaveChanges();
            if (success)
            {
                saveChanges = true;
                Close();
            }
            else
            {
                MetroMessageBox.Show(this, Resources.error_maxUnitsCount, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Before the first OK, isScanning is false and Stop does nothing. The watchdog covers that
        /// window.
        /// </summary>
        private void b_scanStop_Click(object sender, EventArgs e)
        {
            if (isScanning)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    StopScanning();
            }
        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Closing during a scan needs confirmation. Answering No keeps the dialog open and the
            // scan running.
            if (isScanning)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    StopScanning();
                else return;
            }
            Close();
        }
        #endregion


        #region Internal Methods

        /// <summary>
        /// Returns false when more units are ticked than the limit allows. Otherwise it replaces
        /// ScannedUnits and returns true. It also always sets ExportMode from the radio buttons.
        /// </summary>
        private bool SaveChanges()
        {
            var newList = new List<HsUnit>();

            // 0 means replace the current configuration and 1 means add to it. The caller reads
            // ExportMode only after a successful save.
            if (rb_saveReplace.Checked)
                ExportMode = 0;
            else
                ExportMode = 1;

            // Cell 0 is the checkbox column, first filled from unit.Enabled. Convert.ToBoolean
            // turns a null cell value into false, so an unset box counts as unticked.
            foreach (DataGridViewRow item in dgv_units.Rows)
                if (Convert.ToBoolean(item.Cells[0].Value))
                {
                    // Each row carries its unit in Tag, set by GetRowFromUnit, so the grid order
                    // does not matter.
                    var unitAux = (HsUnit)item.Tag;
                    newList.Add(unitAux);
                }

            // Each kept unit is copied and renumbered 0..n-1 in row order. For example, ticking
            // rows 1 and 4 of five gives two units with Index 0 and 1.
            for (int i = 0; i < newList.Count; i++)
            {
                // A new HsUnit is built from each selected one, and Index is set on the new
                // object. Only the returned list gets the renumbered units.
                HsUnit unitAux = new HsUnit(newList[i]);
                unitAux.Index = i;
                newList[i] = unitAux;
            }

            // The limit is checked after selection, so only the ticked count matters. When it
            // fails, ScannedUnits is left unchanged and the caller shows the max-units message.
            if (newList.Count > _unitsLimit)
            {
                return false;
            }
            // Only here does ScannedUnits become the selection handed to the caller.
            ScannedUnits = newList;
            return true;
        }
        /// <summary>
        /// Scan watchdog. If the gateway has not answered BUSSCAN with CMD:OK within 500 ms,
        /// StartScanning has not set isScanning and the scan is stopped.
        /// </summary>
        private void WaitConnection()
        {
            // Fixed wait. Within it, InfoReceived must see CMD:OK and call StartScanning.
            Thread.Sleep(500);

            // If OK arrived in time, isScanning is already true and the thread just ends. A later
            // error or END is then handled by InfoReceived.
            if (!isScanning)
            {
                startScan = false;
                try
                {
                    StopScanning();
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The dialog was closed before the timeout elapsed; there are no controls left to update.
                }
            }
        }

        /// <summary>
        /// Handles the connection's loss event. The message box is marshalled with Invoke because
        /// the handler may run on another thread.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            try
            {
                // The sender carries the loss message, and an empty text suppresses the popup.
                // Errors are logged instead of thrown because this runs from the connection event.
                string excMessage = sender.ToString();
                if (excMessage != "")
                {
                    Invoke(new Action(() => MetroMessageBox.Show(this, excMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                }
                if (_mComm != null)
                {
                    // Disconnect is called even when no message was shown. Any exception from it,
                    // or from the popup, goes to the session log.
                    _mComm.Disconnect();
                }
            }
            catch (Exception exc)
            {
                SessionLog.WriteError(exc);
            }
        }

        /// <summary>
        /// Called from the button handlers, the watchdog thread and InfoReceived. isScanning is
        /// cleared first, so MODEL and END lines that still arrive are ignored.
        /// </summary>
        private void StopScanning()
        {
            isScanning = false;
            // The stop command is sent whether or not the gateway had begun scanning, for example
            // when the watchdog fires.
            _mComm.SendString("1" + JalvirixHs.GetHSHIPrefix(_isHitachi) + ":CMD:STOPBUSSCAN", true);
            ArrangeControls(false);
            // Invoke blocks until the UI thread runs this empty delegate, so the control updates
            // queued above have been handled before returning.
            Invoke(new MethodInvoker(() => { }));
        }
        #endregion

        #region Processing Methods
        /// <summary>
        /// A message can hold several CRLF-separated lines. Each line passes through every check in
        /// turn, so their order matters.
        /// </summary>
        private void InfoReceived(object s, EventArgs e)
        {
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                // The scan is treated as started only on the first CMD:OK after BUSSCAN was sent.
                // startScan is then cleared so that later OK lines are ignored.
                if (startScan)
                {
                    // An OK line starts the scan only while startScan is set. Once it is cleared,
                    // later OK replies to other commands have no effect here.
                    if (line.Contains("1" + JalvirixHs.GetHSHIPrefix(_isHitachi) + ":CMD:OK"))
                    {
                        StartScanning();
                        startScan = false;
                    }
                }
                // A generic command error aborts the pending start. It also sends STOPBUSSCAN, so
                // the gateway is told to stop even if the scan had begun.
                if (line.Contains("1" + JalvirixHs.GetHSHIPrefix(_isHitachi) + ":CMD:ERR"))
                {
                    startScan = false;
                    Invoke(new Action(() => MetroMessageBox.Show(this, Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                    StopScanning();
                }
                // A bus-scan error only resets the UI. Unlike the plain CMD:ERR branch, it does
                // not send STOPBUSSCAN.
                if (line.Contains("1" + JalvirixHs.GetHSHIPrefix(_isHitachi) + ":CMD:BUSSCAN:ERR"))
                {
                    Invoke(new Action(() => MetroMessageBox.Show(this, Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                    isScanning = false;
                    startScan = false;
                    ArrangeControls(false);
                }
                // Because the OK branch sets isScanning earlier in this loop, model lines that
                // follow the OK in the same message are already parsed.
                if (isScanning)
                {
                    // ParseScannedUnit adds to ScannedUnits from the model line. The counter is
                    // then rebuilt from the whole list rather than counted up by one.
                    if (line.Contains("CMD:BUSSCAN:MODEL"))
                    {
                        // Unit parsing and counting run under the mutex, so ScannedUnits is not
                        // changed while the count is being read.
                        savingUnitMutex.WaitOne();
                        try
                        {
                            JalvirixHs.ParseScannedUnit(line, ScannedUnits);
                            // Outdoor units are counted as distinct OutdoorUnit values, so several
                            // indoor units on one outdoor unit count once.
                            List<int> outdoorAux = ScannedUnits.Select(x => x.OutdoorUnit).Distinct().ToList();

                            // The label takes both counts. Units on outdoor units 0, 0 and 1 give
                            // 3 units and 2 outdoor units.
                            SetTextInLabel(l_unitsFound, string.Format(Resources.discover_unitsCount, ScannedUnits.Count, outdoorAux.Count));
                        }
                        finally
                        {
                            savingUnitMutex.ReleaseMutex();
                        }
                    }
                }
                // Progress lines are handled whatever the scan state. Any line containing '%' goes
                // through UpdateScanProgressBar.
                if (line.Contains("%"))
                {
                    UpdateScanProgressBar(line);
                }
                if (isScanning)
                {
                    // END is handled only while scanning, so an END after a stop leaves the grid
                    // as it was.
                    if (line.Contains("CMD:BUSSCAN:END"))
                    {
                        isScanning = false;
                        startScan = false;
                        // The list is sorted by Index here, but LoadUnitsInDGV sorts it again by
                        // indoor and then outdoor unit. That later order is what the grid and
                        // SaveChanges rely on.
                        this.ScannedUnits = this.ScannedUnits.OrderBy(x => x.Index).ToList();
                        ArrangeControls(false);
                        // Grid rows must be created on the UI thread. This handler can be reached
                        // through the Invoke-marshalled helpers, so the load is marshalled too.
                        Invoke(new MethodInvoker(() =>
                        {
                            // The grid is filled only once, at the END line. Model lines before it
                            // only update the counter.
                            LoadUnitsInDGV();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Rows are built in the order of the sorted ScannedUnits, and each row carries its own
        /// unit. Save becomes enabled only if at least one unit was found.
        /// </summary>
        private void LoadUnitsInDGV()
        {
            dgv_units.Rows.Clear();
            // Example: units (indoor 1, outdoor 0), (indoor 0, outdoor 1) and (indoor 0, outdoor
            // 0) are listed as 0/0, 0/1, 1/0.
            ScannedUnits = ScannedUnits.OrderBy(x => x.IndoorUnit).ThenBy(x => x.OutdoorUnit).ToList();
            foreach (HsUnit unit in ScannedUnits)
            {
                dgv_units.Rows.Add(GetRowFromUnit(unit));
            }

            if (dgv_units.RowCount > 0)
                b_save.Enabled = true;
        }

        /// <summary>
        /// Cells are added in the column order set in InitializeComponent: tick box, outdoor
        /// number, indoor number, type text. SaveChanges reads the tick from cell 0.
        /// </summary>
        DataGridViewRow GetRowFromUnit(HsUnit unit)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Tag = unit;
            // For non-Hitachi units the numbers are shown one-based, so OutdoorUnit 0 appears as
            // "01". Hitachi numbers are shown as stored, so 0 appears as "00". PadLeft only fills
            // to two digits.
            int extraForHitachi = 1;
            if (_isHitachi)
            {
                extraForHitachi = 0;
            }
            // The tick box starts from the unit's Enabled value, so units already marked enabled
            // are preselected for Save.
            row.Cells.Add(new DataGridViewCheckBoxCell { Value = unit.Enabled });
            row.Cells.Add(new DataGridViewTextBoxCell { Value = (unit.OutdoorUnit + extraForHitachi).ToString().PadLeft(2, '0') });
            row.Cells.Add(new DataGridViewTextBoxCell { Value = (unit.IndoorUnit + extraForHitachi).ToString().PadLeft(2, '0') });
            // The type column shows text from GetTypeTextFromIndex, not the raw Type value.
            row.Cells.Add(new DataGridViewTextBoxCell { Value = JalvirixHs.GetTypeTextFromIndex(unit.Type) });
            return row;
        }

        private void UpdateScanProgressBar(string line)
        {
            // A progress line is expected in the form "...=45%". The text after the first '=' has
            // its last character (the '%') dropped, which gives 45. A line containing '%' but no
            // '=' would throw here.
            string percentage = line.Split('=')[1];
            // Convert.ToInt32 throws FormatException if the remaining text is not a whole number,
            // for example "45.5". Nothing in this method catches it.
            int intPercentage = Convert.ToInt32(percentage.Substring(0, percentage.Length - 1));
            SetProgressBarValue(pb_scan, intPercentage);
        }

        /// <summary>
        /// Called from InfoReceived on the first OK. It shows the bar and both labels that
        /// ArrangeControls(false) hid, and sets the status to "preparing". The first progress line
        /// then replaces that text.
        /// </summary>
        private void StartScanning()
        {
            isScanning = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            // The percent label takes the bar's background, matching how ArrangeControls hides it.
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
            if (_isHitachi)
            {
                SetTextInLabel(l_scanInfo, string.Format(Resources.discover_status_preparing, "Hitachi"));
            }
            else
            {
                SetTextInLabel(l_scanInfo, string.Format(Resources.discover_status_preparing, "Hisense"));
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposes the designer container when disposing. The connection object is not disposed
        /// here, because it belongs to the caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. Replace is checked by default, so ExportMode is 0 unless Add is
        /// chosen. ControlBox is off, so the dialog closes only through Cancel, Save or code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverHs));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.tt_scanSM = new MetroToolTip();
            this.p_scan = new TransparentPanel();
            this.l_unitsFound = new JalvirixLabel();
            this.rb_saveAdd = new JalvirixRadioButton();
            this.rb_saveReplace = new JalvirixRadioButton();
            this.panel1 = new Panel();
            this.label3 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.l_scanInfo = new JalvirixLabel();
            this.b_scanStop = new JalvirixButton();
            this.l_percentScan = new JalvirixLabel();
            this.b_scanStart = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.label13 = new JalvirixLabel();
            this.dgv_units = new DataGridView();
            this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.panel3 = new Panel();
            this.label6 = new JalvirixLabel();
            this.pb_scan = new MetroProgressBar();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.p_scan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.SuspendLayout();
            // 
            // tt_scanSM
            // 
            this.tt_scanSM.Style = MetroColorStyle.Teal;
            this.tt_scanSM.StyleManager = null;
            this.tt_scanSM.Theme = MetroThemeStyle.Light;
            // 
            // p_scan
            // 
            resources.ApplyResources(this.p_scan, "p_scan");
            this.p_scan.Controls.Add(this.l_unitsFound);
            this.p_scan.Controls.Add(this.rb_saveAdd);
            this.p_scan.Controls.Add(this.rb_saveReplace);
            this.p_scan.Controls.Add(this.panel1);
            this.p_scan.Controls.Add(this.label3);
            this.p_scan.Controls.Add(this.label10);
            this.p_scan.Controls.Add(this.l_scanInfo);
            this.p_scan.Controls.Add(this.b_scanStop);
            this.p_scan.Controls.Add(this.l_percentScan);
            this.p_scan.Controls.Add(this.b_scanStart);
            this.p_scan.Controls.Add(this.b_cancel);
            this.p_scan.Controls.Add(this.b_save);
            this.p_scan.Controls.Add(this.label13);
            this.p_scan.Controls.Add(this.dgv_units);
            this.p_scan.Controls.Add(this.panel3);
            this.p_scan.Controls.Add(this.label6);
            this.p_scan.Controls.Add(this.pb_scan);
            this.p_scan.Name = "p_scan";
            // 
            // l_unitsFound
            // 
            resources.ApplyResources(this.l_unitsFound, "l_unitsFound");
            this.l_unitsFound.ForeColor = System.Drawing.Color.Black;
            this.l_unitsFound.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_unitsFound.Name = "l_unitsFound";
            // 
            // rb_saveAdd
            // 
            resources.ApplyResources(this.rb_saveAdd, "rb_saveAdd");
            this.rb_saveAdd.ForeColor = System.Drawing.Color.Black;
            this.rb_saveAdd.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_saveAdd.Name = "rb_saveAdd";
            // 
            // rb_saveReplace
            // 
            resources.ApplyResources(this.rb_saveReplace, "rb_saveReplace");
            this.rb_saveReplace.Checked = true;
            this.rb_saveReplace.ForeColor = System.Drawing.Color.Black;
            this.rb_saveReplace.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_saveReplace.Name = "rb_saveReplace";
            this.rb_saveReplace.TabStop = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // l_scanInfo
            // 
            resources.ApplyResources(this.l_scanInfo, "l_scanInfo");
            this.l_scanInfo.ForeColor = System.Drawing.Color.Black;
            this.l_scanInfo.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_scanInfo.Name = "l_scanInfo";
            // 
            // b_scanStop
            // 
            this.b_scanStop.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            resources.ApplyResources(this.b_scanStop, "b_scanStop");
            this.b_scanStop.ForeColor = System.Drawing.Color.DimGray;
            this.b_scanStop.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanStop.Name = "b_scanStop";
            this.b_scanStop.UseVisualStyleBackColor = false;
            this.b_scanStop.Click += new EventHandler(this.b_scanStop_Click);
            // 
            // l_percentScan
            // 
            resources.ApplyResources(this.l_percentScan, "l_percentScan");
            this.l_percentScan.ForeColor = System.Drawing.Color.Black;
            this.l_percentScan.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_percentScan.Name = "l_percentScan";
            // 
            // b_scanStart
            // 
            this.b_scanStart.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_scanStart.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanStart, "b_scanStart");
            this.b_scanStart.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanStart.Name = "b_scanStart";
            this.b_scanStart.UseVisualStyleBackColor = false;
            this.b_scanStart.Click += new EventHandler(this.b_scanStart_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // dgv_units
            // 
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_units, "dgv_units");
            this.dgv_units.BackgroundColor = System.Drawing.Color.White;
            this.dgv_units.BorderStyle = BorderStyle.Fixed3D;
            this.dgv_units.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_units.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_units.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn3,
            this.Column1,
            this.dataGridViewTextBoxColumn4});
            this.dgv_units.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_units.EnableHeadersVisualStyles = false;
            this.dgv_units.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgv_units.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_units.RowTemplate.Height = 25;
            this.dgv_units.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            // 
            // pb_scan
            // 
            resources.ApplyResources(this.pb_scan, "pb_scan");
            this.pb_scan.Name = "pb_scan";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // frmDiscoverHs
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_scan);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDiscoverHs";
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmDiscoverHS_Load);
            this.p_scan.ResumeLayout(false);
            this.p_scan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Each delegate matches the signature of its setter, so Invoke can call the same method
        /// again on the UI thread.
        /// </summary>
        private delegate void SetTextInLabelCallback(Label l, string text);
        private delegate void StartMarqueeProgressBarCallback(MetroProgressBar pb);
        private delegate void SetContinuousProgressBarCallback(MetroProgressBar pb);
        private delegate void SetProgressBarValueCallback(MetroProgressBar pb, int value);
        private delegate void SetControlPropertiesCallback(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible);
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgrRow);
        #endregion
    }
}
