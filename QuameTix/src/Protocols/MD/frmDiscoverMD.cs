/*
 * Runs a bus scan for one line over a V6CommObject and lets the user choose which discovered units
 * to keep. StartIUBusscan sends the scan command and sets startScan_IU. DataReceived, which
 * marshals UI work through Invoke and so can run off the UI thread, reacts to the replies: an OK
 * begins the scan, MODEL lines are parsed into _scannedUnits, STATUS lines move the progress bar,
 * and END fills the grid. If no OK has arrived after 500 ms, a background thread stops the scan.
 * On save, the checked rows become ScannedUnits, limited to _maxUnits, and ExportMode records
 * whether they replace or add to the existing units.
 */
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.MD
{
    public partial class frmDiscoverMD : MetroFramework.Forms.MetroForm
    {
        #region Private declarations
        /// <summary>
        /// Comm link that sends the scan commands; the constructor subscribes to its message and
        /// connection-loss events.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// True from the device's OK until END, an error or a stop; while it is false, MODEL, END
        /// and scanning-text updates are ignored.
        /// </summary>
        private bool isScanning_IU = false;
        /// <summary>
        /// True between sending the BUSSCAN command and its OK or ERR reply; only while it is set
        /// does an OK reply start the scan.
        /// </summary>
        private bool startScan_IU = false;
        /// <summary>
        /// Background thread created anew for each scan to run WaitConnection_IU.
        /// </summary>
        private Thread scanningTimeout;
        /// <summary>
        /// Upper bound on how many checked units SaveChanges accepts.
        /// </summary>
        private int _maxUnits;
        private bool _isIxdalin;
        private bool _isCarrier;
        /// <summary>
        /// Filled by parsing during a scan, reordered on END and again in LoadUnitsInDGV, and
        /// replaced by the checked units on a successful save.
        /// </summary>
        private List<MdUnit> _scannedUnits;
        /// <summary>
        /// Serialises additions to _scannedUnits while a MODEL line is parsed into it.
        /// </summary>
        Mutex savingUnitMutex;
        private int _lineIdx;
        /// <summary>
        /// Snapshot taken at mouse-down of the selected cells when they all lie in one column,
        /// otherwise null; read by the dirty-state handler to set every selected checkbox at once.
        /// </summary>
        DataGridViewSelectedCellCollection selected;
        #endregion

        #region Delegates
        /// <summary>
        /// Each delegate lets the matching setter below re-invoke itself on the UI thread.
        /// </summary>
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void SetContinuousProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);
        private delegate void SetTextInLabelCallback(Label l, string text);
        private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        #endregion

        #region Public properties
        /// <summary>
        /// 0 when "replace" is chosen and 1 when "add" is chosen; SaveChanges sets it.
        /// </summary>
        public int ExportMode { get; set; }

        public List<MdUnit> ScannedUnits
        {
            get { return _scannedUnits; }
            set { _scannedUnits = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The fields are stored before InitializeComponent, and the controls exist before
        /// SetOEMResources and SetCustomTooltips touch them.
        /// </summary>
        public frmDiscoverMD(V6CommObject mComm, int maxUnits, int lineIdx, bool isIxdalin, bool isCarrier)
        {
            _mComm = mComm;
            _maxUnits = maxUnits;
            _lineIdx = lineIdx;
            _isIxdalin = isIxdalin;
            _isCarrier = isCarrier;
            _scannedUnits = new List<MdUnit>();

            InitializeComponent();

            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            SetOEMResources();
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(Name);

            _mComm.NewCommMessage += DataReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            // Removing both handlers when the form closes stops the comm object from calling into
            // a closed form.
            FormClosed += (s, e) =>
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            };

            savingUnitMutex = new Mutex();
        }
        #endregion

        #region Private methods  
        private void SetCustomTooltips()
        {
            // The title and three tooltips are formatted with the name GetMDACAName returns for
            // the two flags.
            this.Text = String.Format(Properties.Resources.frmDiscoverHS_Text, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier));
            tt_scanMD.SetToolTip(b_scanStart, String.Format(Resources.tt_disc_b_scanStart, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier)));
            tt_scanMD.SetToolTip(b_scanStop, Resources.tt_disc_b_scanStop);
            tt_scanMD.SetToolTip(rb_saveAdd, String.Format(Resources.tt_disc_rb_saveAdd, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier)));
            tt_scanMD.SetToolTip(rb_saveReplace, String.Format(Resources.tt_disc_rb_saveReplace, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier)));
            tt_scanMD.SetToolTip(b_save, Resources.tt_disc_b_save);
            tt_scanMD.SetToolTip(b_cancel, Resources.tt_disc_b_cancel);
        }

        private void SetOEMResources()
        {
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }

        #region Thread-Safe Controls

        /// <summary>
        /// Each setter in this region checks InvokeRequired and, if it is set, calls itself again
        /// on the UI thread with the same arguments; otherwise it changes the control directly.
        /// </summary>
        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                l.Update();
            }
        }

        public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.Value = 20; //This value (20) is important to switch to Marquee style. It doesn't work if you try to set a higher value here.
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;
                pb.Enabled = true;
                pb.Update();
            }
        }

        public void SetContinuousProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                SetContinuousProgressBarCallback d = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Continuous;
                pb.Maximum = 100;
            }
        }

        private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value)
        {
            if (pb.InvokeRequired)
            {
                SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
                Invoke(d, new object[] { pb, value });
            }
            else
            {
                // While scanning, the first STATUS update replaces the "preparing" text set by
                // StartScanning_IU with the scanning text.
                if (isScanning_IU)
                {
                    l_scanInfo.Text = Resources.text_scanning;
                }
                
                pb.Value = value;
                l_percentScan.Text = value.ToString() + " %";
                // DoEvents processes pending window messages so the bar and label repaint while
                // updates keep arriving.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                Invoke(d, new object[] { dgv, dgvRow });
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }

        #endregion

        /// <summary>
        /// True disables save and start and enables stop; false enables start, disables stop and
        /// hides the bar and both labels. Save is turned on only when the grid has rows and is
        /// otherwise left as it was.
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
        /// Empties the grid and disables save, so a new scan cannot save rows from an earlier one.
        /// </summary>
        private void ClearControls()
        {
            dgv_units.Rows.Clear();
            b_save.Enabled = false;
        }
        #endregion

        #region Events   
        /// <summary>
        /// A scan starts only while the comm link reports a connection; otherwise only a warning is
        /// shown.
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                StartIUBusscan(_lineIdx);
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The grid, unit list and progress are reset first. For linkID 2 the command sent is
        /// "1MD:CMD:BUSSCAN:LNK:2".
        /// </summary>
        private void StartIUBusscan(int linkID)
        {
            ClearControls();
            ScannedUnits.Clear();
            l_percentScan.Text = "0 %";
            l_scanInfo.Text = Resources.text_initScan;
            pb_scan.Value = 0;

            // Set before SendString so an OK that arrives straight away finds the pending flag.
            startScan_IU = true;

            string cmd = "1MD:CMD:BUSSCAN:LNK:" + linkID;
            _mComm.SendString(cmd, true);

            ArrangeControls(true);

            // Timeout thread; marking it as a background thread means it does not keep the process
            // alive.
            scanningTimeout = new Thread(new ThreadStart(WaitConnection_IU));
            scanningTimeout.IsBackground = true;
            scanningTimeout.Start();
        }

        /// <summary>
        /// The dialog closes with OK only when SaveChanges accepts the count; otherwise it shows
        /// the limit message and stays open.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (SaveChanges())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.error_maxUnitsCount, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// During a scan, answering No keeps the form open; Yes sends the stop command before the
        /// form closes with Cancel.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            if (isScanning_IU)
            {
                if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    StopScanning_IU();
                }
                else
                {
                    return;
                }
            }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_scanStop_Click(object sender, EventArgs e)
        {
            if (isScanning_IU)
            {
                if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    StopScanning_IU();
                }
            }
        }
        #endregion
        /// <summary>
        /// Collects the Tag units of checked rows in grid order and renumbers their Index from 0,
        /// so three checked rows get 0, 1 and 2. The renumbering happens before the count check, so
        /// a rejected save still leaves those unit objects renumbered while _scannedUnits stays as
        /// it was.
        /// </summary>
        private bool SaveChanges()
        {
            List<MdUnit> units = new List<MdUnit>();

            if (rb_saveReplace.Checked)
            {
                ExportMode = 0;
            }
            else
            {
                ExportMode = 1;
            }

            foreach (DataGridViewRow row in dgv_units.Rows)
            {
                // Convert.ToBoolean treats a checkbox cell that was never set, with a null value,
                // as false, so such rows are skipped.
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    // Each row carries its unit in Tag, set by LoadUnitsInDGV, so the grid order
                    // does not matter.
                    units.Add((MdUnit)row.Tag);
                }
            }

            //ReIndex
            foreach (MdUnit unit in units)
            {
                unit.Index = units.IndexOf(unit);
            }

            if (units.Count > _maxUnits)
            {
                return false;
            }
            else
            {
                _scannedUnits = units;
                return true;
            }
        }

        /// <summary>
        /// Runs on the timeout thread. If the OK has already set isScanning_IU after 500 ms, it
        /// does nothing; otherwise it cancels the pending start and stops the scan.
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
        /// The sender's text is the message to show; an empty one shows nothing, and the link is
        /// disconnected either way. Any exception is logged rather than thrown.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            try
            {
                string msg = sender.ToString();
                if (msg != "")
                {
                    this.Invoke(new Action(() =>
                    {
                        MetroFramework.MetroMessageBox.Show(this, msg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }));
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
        /// Sends the stop command and restores the idle layout. The final empty Invoke returns only
        /// after the UI thread has run it.
        /// </summary>
        private void StopScanning_IU()
        {
            isScanning_IU = false;

            string cmd = "1MD:CMD:STOPBUSSCAN";
            _mComm.SendString(cmd, true);

            ArrangeControls(false);
            this.Invoke((MethodInvoker)(() => { }));
        }

        /// <summary>
        /// A message can hold several CRLF-separated lines. Each line is tested against every
        /// branch independently, so one line can trigger more than one.
        /// </summary>
        private void DataReceived(object s, EventArgs e)
        {
            string[] datos = Regex.Split(s.ToString(), "\r\n");
            foreach (string recData in datos)
            {
                // The pending flag is cleared after starting, so later OK replies do not start the
                // scan again.
                if (startScan_IU && recData.Contains("1MD:CMD:OK"))
                {
                    StartScanning_IU();
                    startScan_IU = false;
                }

                // An ERR line at any time cancels a pending start, tells the user and sends the
                // stop command.
                if (recData.Contains("1MD:CMD:ERR"))
                {
                    startScan_IU = false;
                    this.Invoke(new Action(() =>
                    {
                        MetroFramework.MetroMessageBox.Show(this, Resources.message_unableStartScan, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }));
                    StopScanning_IU();
                }

                // Only unit-description lines seen during an active scan are parsed into the list.
                if (isScanning_IU && recData.Contains("CMD:BUSSCAN:LNK") && recData.Contains("MODEL"))
                {
                    //Mutual exclusive access to scanned units list
                    savingUnitMutex.WaitOne();
                    try
                    {
                        JalvirixMD.ParseScannedIUUnit(recData, _scannedUnits);
                    }
                    finally
                    {
                        //Release mutex
                        savingUnitMutex.ReleaseMutex();
                    }
                }

                if (isScanning_IU && recData.Contains("CMD:BUSSCAN:END"))
                {
                    isScanning_IU = false;
                    startScan_IU = false;

                    // Sorted by Index here, then LoadUnitsInDGV sorts again by IUAddress on the UI
                    // thread.
                    _scannedUnits = _scannedUnits.OrderBy(x => x.Index).ToList();
                    ArrangeControls(false);
                    this.Invoke((MethodInvoker)(() =>
                    {
                        LoadUnitsInDGV();
                    }));
                }

                // A scan-level error clears both flags and restores the idle layout without
                // sending the stop command.
                if (recData.Contains("1MD:CMD:BUSSCAN:ERR"))
                {
                    this.Invoke(new Action(() =>
                    {
                        MetroFramework.MetroMessageBox.Show(this, Resources.message_unableStartScan, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }));
                    isScanning_IU = false;
                    startScan_IU = false;
                    ArrangeControls(false);
                }

                // STATUS lines update the bar whether or not a scan is active.
                if (recData.Contains("STATUS"))
                {
                    UpdateScanProgressBar(recData);
                }
            }
        }
        #region Nuevo ScanIU

        /// <summary>
        /// Rebuilds the grid from _scannedUnits sorted by IUAddress. Each row comes from
        /// GetDiscoverRow and carries its unit in Tag, which SaveChanges reads back.
        /// </summary>
        private void LoadUnitsInDGV()
        {
            dgv_units.Rows.Clear();

            //Sorted by IUAddress
            _scannedUnits = _scannedUnits.OrderBy(x => x.IUAddress).ToList();

            foreach (MdUnit unit in _scannedUnits)
            {
                dgv_units.Rows[dgv_units.Rows.Add(unit.GetDiscoverRow())].Tag = unit;
            }

            if (dgv_units.RowCount > 0)
            {
                b_save.Enabled = true;
            }
        }
        /// <summary>
        /// Takes the fourth colon-separated field, keeps the text after '=' and drops its last
        /// character. For "A:B:C:D=45%" that gives "45%", then "45", then 45. A line with fewer
        /// fields or no '=' throws here, and the exception is not caught.
        /// </summary>
        private void UpdateScanProgressBar(string line)
        {
            string percent = line.Split(new[] { ':' })[3].Split(new[] { '=' })[1];
            int unitCount = Convert.ToInt32(percent.Substring(0, percent.Length - 1));
            SetProgressBarValue(pb_scan, unitCount);
        }

        /// <summary>
        /// Called on the OK reply. It sets the scanning flag, then shows the bar and both labels
        /// with the preparing text.
        /// </summary>
        private void StartScanning_IU()
        {
            isScanning_IU = true;

            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
            SetTextInLabel(l_scanInfo, string.Format(Resources.text_preparingScan, JalvirixMD.GetMDACAName(_isIxdalin, _isCarrier)));
        }
        #endregion

        #region DataGridView Editing     
        /// <summary>
        /// Applies a checkbox toggle to every selected cell, but only when several cells of column
        /// 0 were selected and the current cell is in that column. Each cell gets the negation of
        /// the current cell's stored value. The snapshot is then cleared so the change is applied
        /// once.
        /// </summary>
        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (selected != null)
            {
                if (selected.Count <= 1)
                {
                    return;
                }
                else if (selected[0].ColumnIndex != dgv_units.CurrentCell.ColumnIndex)
                {
                    return;
                }
                else
                {
                    object value = null;
                    if (selected[0].ColumnIndex == 0)
                    {
                        if (Convert.ToBoolean(dgv_units.CurrentCell.Value))
                            value = false;
                        else
                            value = true;
                    }
                    else
                    {
                        return;
                    }

                    for (int i = 0; i < selected.Count; i++)
                    {
                        selected[i].Value = value;
                    }
                    selected = null;
                }
            }
        }

        /// <summary>
        /// Keeps the selection only when every selected cell shares one column. Cells all in column
        /// 0 are kept, while a mix of columns 0 and 1 sets selected to null.
        /// </summary>
        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_units.SelectedCells.Count > 0)
            {
                int type = dgv_units.SelectedCells[0].ColumnIndex;

                foreach (DataGridViewCell cell in dgv_units.SelectedCells)
                {
                    if (type != cell.ColumnIndex)
                    {
                        type = -1;
                        break;
                    }
                }

                selected = (type != -1) ? dgv_units.SelectedCells : null;
            }
            else
            {
                selected = null;
            }
        }

        #endregion
    }
}
