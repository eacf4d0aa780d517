/*
 * Runs a dialog that asks a device on a V6CommObject link to scan one bus line, then lets the user
 * choose which reported units to keep. Start sends a scan command and starts a 500 ms watchdog
 * thread. DataReceived runs off the UI thread and reads reply lines: OK enters the scanning state,
 * unit lines go to the JalvirixPA parsers, STATUS lines move the bar, and the end line fills the
 * grid. A deep scan first runs an OU scan, then an IU scan limited to OUs that are both in the
 * chosen range and reported. Save copies the checked rows into ScannedUnits and sets ExportMode.
 */
using QuameTix.Properties;
using SelroTor;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.PA
{
    public partial class frmDiscoverPA : MetroForm
    {
        #region Members
        private V6CommObject _mComm;
        /// <summary>
        /// Set when OK arrives for an IU scan and cleared on stop, error or end. While it is true,
        /// unit and end lines for that scan are accepted.
        /// </summary>
        private bool isScanning_IU;
        /// <summary>
        /// Set once an IU scan command is sent and cleared by OK, an error or the watchdog. Only
        /// while it is true does an OK line start the IU scanning state.
        /// </summary>
        private bool startScan_IU;
        /// <summary>
        /// OU counterpart of isScanning_IU. It is set by StartScanning_OU and cleared on stop,
        /// error or the OU end line.
        /// </summary>
        private bool isScanning_OU;
        /// <summary>
        /// OU counterpart of startScan_IU. It marks an OU command that is waiting for its OK.
        /// </summary>
        private bool startScan_OU;
        /// <summary>
        /// Watchdog from the most recent start. It is a background thread, so it does not keep the
        /// process alive during its 500 ms wait.
        /// </summary>
        private Thread scanningTimeout;
        /// <summary>
        /// Filled through the OU parser during an OU scan and emptied at each OU scan start.
        /// </summary>
        private List<int> _scannedOUUnits;
        /// <summary>
        /// OU numbers taken from the range boxes. Only a deep scan start sets it, and it is
        /// intersected with _scannedOUUnits when the OU scan ends.
        /// </summary>
        private List<int> selectedOUUnits;
        /// <summary>
        /// Sent as the LNK value in every scan command.
        /// </summary>
        private int _lineIdx;
        #endregion
        #region Properties
        /// <summary>
        /// Upper limit on how many checked units SaveChanges accepts.
        /// </summary>
        private int _maxUnits;
        /// <summary>
        /// SaveChanges sets this to 0 when the replace option is checked and to 1 otherwise.
        /// </summary>
        public int ExportMode { get; set; }
        /// <summary>
        /// Holds parsed units during a scan. After a successful save it holds only the checked
        /// units, reindexed from 0.
        /// </summary>
        public List<PAUnit> ScannedUnits { get; set; }

        /// <summary>
        /// Held around each parser call so that appends into the shared result lists do not
        /// interleave.
        /// </summary>
        Mutex savingUnitMutex;
        #endregion
        #region Constructor
        /// <summary>
        /// Keeps the link, limit and line index, builds the controls, then subscribes to the link's
        /// message and connection-loss events.
        /// </summary>
        public frmDiscoverPA(V6CommObject mComm, int maxUnits, int lineIdx, string line)
        {
            _mComm = mComm;
            _maxUnits = maxUnits;
            _lineIdx = lineIdx;
            ScannedUnits = new List<PAUnit>();
            _scannedOUUnits = new List<int>();

            // Must run before the lines below touch any control, because it creates them.
            InitializeComponent();

            //Label line
            metroLabel2.Text = line;

            //TabOrder
            TabOrderManager TOM = new TabOrderManager(this);
            TOM.SetTabOrder();

            //Resources
            SetOEMResources();
            SetCustomTooltips();

            // Tracking
            JalvirixAnalytics.TrackScreen(this.Name);

            // These handlers stay attached until the form closes. Messages arrive on a thread other
            // than the UI thread, which is why the invoke helpers are used.
            _mComm.NewCommMessage += DataReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            // Removing both handlers on close means later link events no longer reach this form or
            // its controls.
            this.FormClosed += (s, e) =>
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            };

            savingUnitMutex = new Mutex();
        }
        #endregion
        #region Init methods
        /// <summary>
        /// Attaches resource tooltip text to the deep-scan option, range boxes, save-mode options
        /// and every button.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_scanPA.SetToolTip(cb_enableDeepScan, Resources.tt_disc_cb_enableDeepScan);
            tt_scanPA.SetToolTip(nb_startOU, Resources.tt_disc_nb_startOU);
            tt_scanPA.SetToolTip(nb_endOU, Resources.tt_disc_nb_endOU);

            tt_scanPA.SetToolTip(b_scanStart, Resources.tt_disc_b_scanStart);
            tt_scanPA.SetToolTip(b_scanStop, Resources.tt_disc_b_scanStop);
            tt_scanPA.SetToolTip(rb_saveAdd, Resources.tt_disc_rb_saveAdd);
            tt_scanPA.SetToolTip(rb_saveReplace, Resources.tt_disc_rb_saveReplace);
            tt_scanPA.SetToolTip(b_save, Resources.tt_disc_b_save);
            tt_scanPA.SetToolTip(b_cancel, Resources.tt_disc_b_cancel);
        }
        /// <summary>
        /// Gives selected grid rows the OEM corporate colour.
        /// </summary>
        private void SetOEMResources()
        {
            // Selección de fila
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            // Wordwrap en las cabeceras de las columnas
            dgv_units.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;


        }
        #endregion

        #region Threads-Invoke methods
        /// <summary>
        /// Delegate types matching each helper's signature. In the helpers below, a call made off
        /// the UI thread reposts itself through this.Invoke, which blocks the caller until the UI
        /// thread has run it.
        /// </summary>
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void SetContinuousProgressBarCallback(MetroProgressBar pb);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        private delegate void SetProgressBarValueCallback(MetroProgressBar pb, int value);
        private delegate void SetTextInLabelCallback(Label l, string text);
        private delegate void StartMarqueeProgressBarCallback(MetroProgressBar pb);

        private void SetTextInLabel(Label l, string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                // Update repaints at once, so the text shows even while the UI thread stays busy.
                l.Update();
            }
        }

        /// <summary>
        /// Puts the bar into marquee mode with a fixed value and animation speed, always on the UI
        /// thread.
        /// </summary>
        public void StartMarqueeProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback pbProgress = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                this.Invoke(pbProgress, new object[] { pb });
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
        /// Returns the bar to continuous mode with a maximum of 100, matching the percent shown in
        /// l_percentScan.
        /// </summary>
        public void SetContinuousProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                SetContinuousProgressBarCallback pbProgress = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
                this.Invoke(pbProgress, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Continuous;
                pb.Maximum = 100;
            }
        }
        /// <summary>
        /// Shows a STATUS percentage. The info label names whichever scan is active, the bar takes
        /// the value, and the percent label shows it; for example 45 becomes "45 %".
        /// </summary>
        private void SetProgressBarValue(MetroProgressBar pb, int value)
        {
            if (pb.InvokeRequired)
            {
                SetProgressBarValueCallback pbProgress = new SetProgressBarValueCallback(SetProgressBarValue);
                this.Invoke(pbProgress, new object[] { pb, value });
            }
            else
            {
                if(isScanning_IU)
                    l_scanInfo.Text = Resources.text_scanningIU;
                else if(isScanning_OU)
                    l_scanInfo.Text = Resources.text_scanningOU;

                pb.Value = value;
                l_percentScan.Text = value.ToString() + " %";
                // DoEvents lets pending paint messages run so the bar moves while lines keep
                // arriving.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets colour, enabled state and visibility together. Callers pass the control's current
        /// BackColor when only the other two should change.
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, backColor, enabled, visible});
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Adds an already built row to the grid on the UI thread.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow});
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }

        #endregion
        #region Activate/Deactivate controls
        /// <summary>
        /// With scan true it locks Save and Start and enables Stop; StartScanning_IU or _OU shows
        /// the progress widgets later. With scan false it enables Start, disables Stop, hides the
        /// progress widgets, and enables Save only if the grid has rows. An empty grid keeps the
        /// disabled Save that ClearControls set.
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
                if (dgv_units.Rows.Count > 0)
                {
                    SetControlProperties(b_save, b_save.BackColor, true, true);
                }
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
                SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);

            }
        }

        /// <summary>
        /// Empties the grid and disables Save, because nothing can be saved until LoadUnitsInDGV
        /// adds rows.
        /// </summary>
        private void ClearControls()
        {
            dgv_units.Rows.Clear();
            b_save.Enabled = false;
        }
        #endregion
        #region Controls action methods
        /// <summary>
        /// Starts a scan only while the link reports connected. A deep scan shows a warning, builds
        /// the OU range and runs the OU scan first; otherwise an IU scan starts directly.
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            //Check connection status
            if (_mComm.Connected)
            {
                //Run busscan
                bool deepScan = cb_enableDeepScan.Checked;
                if (deepScan)
                {
                    //Warning before proceed with deep scan
                    MetroMessageBox.Show(this, Resources.warning_deepScan, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    selectedOUUnits = new List<int>();
                    // The range includes both ends: start 3 and end 5 give [3, 4, 5]. A start
                    // above the end gives an empty list, so the later intersection is empty as
                    // well.
                    for (int i = (int)nb_startOU.Value; i <= nb_endOU.Value; i++)
                    {
                        selectedOUUnits.Add(i);
                    }

                    StartOUBusscan(_lineIdx);
                }
                else
                {
                    // This local list hides the field. With deepScan false the array is not put
                    // into the command, so the list only has to pass the empty-array check in
                    // StartIUBusscan.
                    List<int> selectedOUUnits = new List<int>() { 0, 1 };
                    StartIUBusscan(_lineIdx, selectedOUUnits, deepScan);
                }
            }
            else
            {
                //Show message
                MetroMessageBox.Show(this, Properties.Resources.warning_startScanNotConnected, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Resets the grid, results and progress display, marks an IU start as pending, and sends
        /// BUSSCAN with the OU array for a deep scan or CABUSSCAN otherwise. It then locks the
        /// buttons and starts the watchdog. If the helper returns an empty array string, none of
        /// this happens and no command is sent.
        /// </summary>
        private void StartIUBusscan(int linkID, List<int> ouList, bool deepScan = false)
        {
            string arr = JalvirixPA.GetOUArrayForScan(ouList);
            if (arr != "")
            {
                ClearControls();
                ScannedUnits.Clear();

                l_percentScan.Text = "0 %";
                l_scanInfo.Text = Resources.text_initScan;
                pb_scan.Value = 0;

                // Set before the send so that a fast OK reply is recognised by DataReceived.
                startScan_IU = true;

                if (deepScan)
                    _mComm.SendString("1PA:CMD:BUSSCAN:LNK:" + linkID.ToString() + ":" + arr, true);
                else
                    _mComm.SendString("1PA:CMD:CABUSSCAN:LNK:" + linkID.ToString(), true);

                ArrangeControls(true);

                // If no OK has turned on isScanning_IU within 500 ms, the watchdog stops the scan.
                scanningTimeout = new Thread(this.WaitConnection_IU);
                scanningTimeout.IsBackground = true;
                scanningTimeout.Start();
            }
        }
        /// <summary>
        /// Same sequence as the IU start, but it also empties the reported OU list and sends
        /// OUBUSSCAN, which carries no OU array.
        /// </summary>
        private void StartOUBusscan(int linkID)
        {
            ClearControls();
            ScannedUnits.Clear();
            _scannedOUUnits.Clear();

            l_percentScan.Text = "0 %";
            l_scanInfo.Text = Resources.text_initOUScan;
            pb_scan.Value = 0;

            startScan_OU = true;

            _mComm.SendString("1PA:CMD:OUBUSSCAN:LNK:" + linkID.ToString(), true);

            ArrangeControls(true);

            scanningTimeout = new Thread(this.WaitConnection_OU);
            scanningTimeout.IsBackground = true;
            scanningTimeout.Start();
        }
        /// <summary>
        /// On a valid selection it records success in saveChanges and closes. Otherwise it shows
        /// the reason SaveChanges gave and keeps the dialog open.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            string messageError;
            if (SaveChanges(out messageError))
            {
                saveChanges = true;
                this.Close();
            }
            else
            {
                MetroMessageBox.Show(this, messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Stops whichever scan is running once the user confirms. With no scan running, the click
        /// does nothing.
        /// </summary>
        private void b_scanStop_Click(object sender, EventArgs e)
        {
            if (isScanning_IU)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning_IU();
                }
            }
            else if (isScanning_OU)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning_OU();
                }
            }
        }
        /// <summary>
        /// Asks before stopping a running scan. Answering No returns without closing; answering Yes
        /// stops the scan and then closes.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            if (isScanning_IU)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning_IU();
                }
                else
                    return;
            }
            else if (isScanning_OU)
            {
                if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning_OU();
                }
                else
                    return;
            }

            this.Close();
        }
        /// <summary>
        /// Set only by a successful save, so it stays false when the dialog is cancelled.
        /// </summary>
        internal bool saveChanges;
        /// <summary>
        /// Collects units from checked rows and renumbers them. It rejects the set if it exceeds
        /// _maxUnits or holds a master whose CC address is not allowed. ScannedUnits is replaced
        /// only when both checks pass, while ExportMode is set either way.
        /// </summary>
        private bool SaveChanges(out string messageError)
        {
            messageError = "";
            List<PAUnit> newList = new List<PAUnit>();

            if (rb_saveReplace.Checked)
                ExportMode = 0;
            else
                ExportMode = 1;

            //Select row
            foreach (DataGridViewRow row in dgv_units.Rows)
            {
                // Convert.ToBoolean turns a null cell value into false, so unset rows are skipped.
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    // Each row carries its unit in Tag, set by GetRowFromUnit, so the grid order
                    // does not matter.
                    newList.Add((PAUnit)row.Tag);
                }
            }

            //Reindexing
            for (int i = 0; i < newList.Count; i++)
            {
                // Indexes follow grid order, so three checked rows get 0, 1 and 2. Writing the
                // element back keeps the change even if PAUnit is a value type.
                PAUnit unit = newList[i];
                unit.Index = i;
                newList[i] = unit;
            }

            // For example, with a limit of 8, nine checked rows fail here with the count error.
            if (newList.Count > _maxUnits)
            {
                messageError = Resources.error_maxUnitsCount;
                return false;
            }
            else if (newList.Any(x => (x.CCAddressAllowed == false) && x.IsMaster == true))
            {
                messageError = Resources.error_CCAddressNotAllowed;
                return false;
            }
            else
                ScannedUnits = newList;

            return true;
        }
        #endregion
        #region Stop scanning by timeout
        /// <summary>
        /// Runs on the watchdog thread. After 500 ms, an IU scan that no OK has started is
        /// abandoned: the pending flag is cleared and the stop path runs. A later OK then finds the
        /// pending flag cleared and is ignored.
        /// </summary>
        private void WaitConnection_IU()
        {
            Thread.Sleep(500);
            if (!isScanning_IU)
            {
                startScan_IU = false;
                try
                {
                    StopScanning_IU();
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The dialog was closed before the timeout elapsed; there are no controls left to update.
                }
            }
        }

        /// <summary>
        /// OU counterpart of the watchdog above. It checks isScanning_OU and clears startScan_OU.
        /// </summary>
        private void WaitConnection_OU()
        {
            Thread.Sleep(500);
            if (!isScanning_OU)
            {
                startScan_OU = false;
                try
                {
                    StopScanning_IU();
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The dialog was closed before the timeout elapsed; there are no controls left to update.
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Shows the text carried in sender, if it is not empty, on the UI thread, then disconnects
        /// the link. Any exception is logged, not passed back to the caller.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            //Show Warning
            string message;

            try
            {

                message = sender.ToString();
                if (message != "")
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    });
                }

                if (_mComm != null)
                    _mComm.Disconnect();


            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Clears the IU scanning state, sends the stop command and restores the idle button
        /// layout.
        /// </summary>
        private void StopScanning_IU()
        {
            isScanning_IU = false;
            _mComm.SendString("1PA:CMD:STOPBUSSCAN", true);

            ArrangeControls(false);

            this.Invoke((MethodInvoker)delegate
            {
            });
        }

        /// <summary>
        /// Clears the OU scanning state, sends the same stop command and restores the idle layout.
        /// </summary>
        private void StopScanning_OU()
        {
            isScanning_OU = false;
            _mComm.SendString("1PA:CMD:STOPBUSSCAN", true);

            ArrangeControls(false);

            this.Invoke((MethodInvoker)delegate
            {
            });
        }


        /// <summary>
        /// Each CRLF-separated line is tested against every check below, so one line can trigger
        /// several branches. Reply order drives the scan: an OK while a start is pending enters the
        /// scanning state, LNK lines add results, END finishes, and STATUS lines move the bar.
        /// </summary>
        private void DataReceived(object s, EventArgs e)
        {
            foreach (string line in Regex.Split(s.ToString(), "\r\n"))
            {
                if (startScan_IU && line.Contains("1PA:CMD:OK"))
                {
                    StartScanning_IU();

                    startScan_IU = false;
                }
                // An error reply clears the pending IU start and stops it. The same line also
                // reaches the OU error branch further down, so both stop paths run.
                if (line.Contains("1PA:CMD:ERR"))
                {
                    startScan_IU = false;

                    this.Invoke((MethodInvoker)delegate
                    {
                        MetroMessageBox.Show(this, Resources.message_unableStartScan, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    });
                    StopScanning_IU();
                }
                if (isScanning_IU && line.Contains("CMD:BUSSCAN:LNK"))
                {
                    // Parsing runs on the comm thread. Results collect in ScannedUnits and reach
                    // the grid only at the end line.
                    savingUnitMutex.WaitOne();
                    JalvirixPA.ParseScannedIUUnit(line, ScannedUnits);
                    savingUnitMutex.ReleaseMutex();
                }
                if (isScanning_IU && line.Contains("CMD:BUSSCAN:END"))
                {
                    // Both flags are cleared first, so any unit lines after the end are ignored.
                    isScanning_IU = false;
                    startScan_IU = false;

                    //Reorder
                    ScannedUnits = ScannedUnits.OrderBy(x => x.Index).ToList();

                    ArrangeControls(false);
                    // The grid is filled on the UI thread because this handler runs on the comm
                    // thread.
                    this.Invoke((MethodInvoker)delegate
                    {
                        LoadUnitsInDGV();
                    });
                }

                if (startScan_OU && line.Contains("1PA:CMD:OK"))
                {
                    StartScanning_OU();

                    startScan_OU = false;
                }
                if (line.Contains("1PA:CMD:ERR"))
                {
                    startScan_OU = false;

                    this.Invoke((MethodInvoker)delegate
                    {
                        MetroMessageBox.Show(this, Resources.message_unableStartScan, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    });
                    StopScanning_OU();
                }

                // Each OU line goes to the parser with _scannedOUUnits as its target list.
                if (isScanning_OU && line.Contains("CMD:OUBUSSCAN:LNK"))
                {
                    savingUnitMutex.WaitOne();
                    JalvirixPA.ParseScannedOUUnit(line, _scannedOUUnits);
                    savingUnitMutex.ReleaseMutex();
                }
                if (isScanning_OU && line.Contains("CMD:OUBUSSCAN:END"))
                {
                    isScanning_OU = false;
                    startScan_OU = false;

                    ArrangeControls(false);
                    // Example: a range of 1 to 5 and reported OUs [2, 4, 7] give [2, 4], and the
                    // IU deep scan starts with those. Its ArrangeControls(true) undoes the
                    // ArrangeControls(false) above, unless the array string comes back empty.
                    this.Invoke((MethodInvoker)delegate
                    {
                        //Intersect
                        List<int> unitsToScan = selectedOUUnits.Intersect(_scannedOUUnits).ToList();
                        StartIUBusscan(_lineIdx, unitsToScan, true);
                    });
                }

                // A bus scan error ends both scan kinds at once. Both flag pairs are cleared and
                // the idle layout returns, without sending a stop command.
                if (line.Contains("1PA:CMD:BUSSCAN:ERR"))
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        MetroMessageBox.Show(this, Resources.message_unableStartScan, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    });
                    isScanning_IU = false;
                    startScan_IU = false;

                    isScanning_OU = false;
                    startScan_OU = false;

                    ArrangeControls(false);
                }
                // Any line containing STATUS is read as a progress report in the format
                // UpdateScanProgressBar expects.
                if (line.Contains("STATUS"))
                {
                    UpdateScanProgressBar(line);
                }

            }
        }

        /// <summary>
        /// Rebuilds the grid from ScannedUnits and enables Save when rows exist.
        /// </summary>
        private void LoadUnitsInDGV()
        {
            dgv_units.Rows.Clear();
            // This order fixes the initial row order.
            ScannedUnits = ScannedUnits.OrderBy(x => x.IndoorUnit).ThenBy(x => x.OutdoorUnit).ToList();
            // Example: units with IndoorUnit/OutdoorUnit (1,0), (0,3) and (0,1) are listed as
            // (0,1), (0,3), (1,0).
            foreach (PAUnit unit in ScannedUnits)
            {
                dgv_units.Rows.Add(GetRowFromUnit(unit));
            }

            if (dgv_units.RowCount > 0)
                b_save.Enabled = true;
        }

        /// <summary>
        /// Builds one grid row per unit and keeps the unit in Tag for SaveChanges. Numbers are
        /// shown one-based and padded to two digits, so OutdoorUnit 0 shows as "01" and 9 as "10".
        /// The check box starts from the unit's Enabled value.
        /// </summary>
        private DataGridViewRow GetRowFromUnit(PAUnit unit)
        {
            return new DataGridViewRow()
            {
                Tag = unit,
                Cells =
                {
                    new DataGridViewCheckBoxCell{Value = unit.Enabled},
                    new DataGridViewTextBoxCell{Value = (unit.OutdoorUnit + 1).ToString().PadLeft(2, '0')},
                    new DataGridViewTextBoxCell{Value = (unit.IndoorUnit + 1).ToString().PadLeft(2, '0')},
                    new DataGridViewTextBoxCell{Value = JalvirixPA.GetTypeTextFromIndex(unit.Type)},
                    new DataGridViewTextBoxCell{Value = JalvirixPA.GetMasterSlaveText(unit.IsMaster)},
                    new DataGridViewTextBoxCell{Value = JalvirixPA.GetCCAddressTextScan(unit)}
                }
            };
        }

        /// <summary>
        /// Takes the fourth colon-separated field, keeps the part after its '=', and drops the last
        /// character: "a:b:c:d=45%" gives "45%" and then 45. A line with fewer fields, no '=' or a
        /// non-numeric value throws here.
        /// </summary>
        private void UpdateScanProgressBar(string line)
        {
            String pct = line.Split(':')[3].Split('=')[1];
            int pct_int = Convert.ToInt32(pct.Substring(0, pct.Length - 1));
            SetProgressBarValue(pb_scan, pct_int);
        }

        /// <summary>
        /// Called when OK arrives. It enters the IU scanning state and shows the bar, percent label
        /// and info label with the preparing text, all through the UI-thread helpers.
        /// </summary>
        private void StartScanning_IU()
        {
            isScanning_IU = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
            SetTextInLabel(l_scanInfo, Resources.text_preparingIUScan);
        }

        /// <summary>
        /// OU version of StartScanning_IU, showing the OU preparing text.
        /// </summary>
        private void StartScanning_OU()
        {
            isScanning_OU = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
            SetTextInLabel(l_scanInfo, Resources.text_preparingOUScan);
        }
        #endregion

        private void cb_enableDeepScan_CheckedChanged(object sender, EventArgs e)
        {
            // The OU range boxes are visible only while deep scan is checked, since only a deep
            // scan reads them.
            p_OURange.Visible = cb_enableDeepScan.Checked;
        }
    }
}
