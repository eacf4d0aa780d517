/*
 * Runs a bus scan on a connected device, lists the units it finds in a grid, and hands the units
 * the user checks back to the caller through ScannedUnits and ExportMode. Start sends the scan
 * command, sets startScan and launches a background thread that stops everything if no OK reply
 * arrives within 500 ms. Device messages reach InfoReceived, which splits them into lines: an OK
 * after the command begins scanning, MODEL lines become units, percent lines move the progress
 * bar, END fills the grid, and ERR lines end the scan. The flags isScanning and startScan are read
 * and written by the message handler, the timeout thread and the buttons, so UI changes from other
 * threads go through the Invoke-based helpers. Save copies the checked units with fresh indexes,
 * sets NeedSaveChanges and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Controls;
using MetroFramework.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.SM {

public class frmDiscoverSM : MetroForm {
    /// <summary>
    /// Busy flag for ParseScannedUnit: a call sleeps in 50 ms steps while it is set, so units are
    /// built and added one call at a time.
    /// </summary>
    private bool isSavingUnit;
    private readonly SelroTor.V6CommObject mComm;
    /// <summary>
    /// True from the device's OK reply (StartScanning) until END, an error or a stop; MODEL and END
    /// lines are handled, and Stop and Cancel ask for confirmation, only while it is set.
    /// </summary>
    private bool isScanning = false;
    /// <summary>
    /// Set when the scan command is sent; an OK line starts the scan only while this is true, and
    /// OK, ERR, END or the 500 ms timeout clear it.
    /// </summary>
    private bool startScan = false;
    private Thread scanningTimeout;

    /// <summary>
    /// Becomes true only after a successful save, just before the form closes.
    /// </summary>
    public bool NeedSaveChanges { get; set; }
    /// <summary>
    /// Collects parsed units while scanning; a save replaces it with renumbered copies of the
    /// checked rows only.
    /// </summary>
    public List<SMUnit> ScannedUnits { get; set; }
    /// <summary>
    /// Set only by SaveChanges: 0 when the replace option is checked, otherwise 1.
    /// </summary>
    public int ExportMode { get; set; }

    public frmDiscoverSM(SelroTor.V6CommObject mComm) {
        this.Owner = Program.GetMainForm();
        this.mComm = mComm;
        ScannedUnits = new List<SMUnit>();
        InitializeComponent();
        JalvirixAnalytics.TrackScreen(this.Name);
    }

    #region Events and methods

    private void frmDiscoverSM_Load(object sender, EventArgs e) {
        var tabOrderManager = new TabOrderManager(this);
        tabOrderManager.SetTabOrder();
        SetOEMResources();
        SetCustomTooltips();
        // Handlers are attached here and detached when the form closes, so a closed dialog stops
        // receiving messages and connection-loss events from the shared comm object.
        mComm.NewCommMessage += InfoReceived;
        mComm.ConnectionLoss += CommLossConnection;
        FormClosed += (s, e) => {
            mComm.NewCommMessage -= InfoReceived;
            mComm.ConnectionLoss -= CommLossConnection;
        };
    }

    private void SetCustomTooltips() {
        this.tt_scanSM.SetToolTip(b_scanStart, QuameTix.Properties.Resources.tooltip_smScan_b_start);
        this.tt_scanSM.SetToolTip(b_scanStop, QuameTix.Properties.Resources.tooltip_smScan_b_stop);
        this.tt_scanSM.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
        this.tt_scanSM.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
    }

    private void SetOEMResources() {
        dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_units.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
    }

    #endregion

    #region Thread safe GUI functions

    /// <summary>
    /// Called off the UI thread, it re-invokes itself through Invoke, which waits for the UI
    /// thread, and the else branch then runs there; Update repaints at once.
    /// </summary>
    private void SetTextInLabel(Label l, string text) {
        if (l.InvokeRequired) {
            var workerData = new SetTextInLabelCallback(SetTextInLabel);
            Invoke(workerData, new object[] {
                l,
                text
            });
        } else {
            l.Text = text;
            l.Update();
        }
    }

    public void StartMarqueeProgressBar(MetroProgressBar pb) {
        if (pb.InvokeRequired) {
            var workerData = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
            Invoke(workerData, new object[] { pb });
        } else {
            pb.ProgressBarStyle = ProgressBarStyle.Marquee;
            pb.Value = 20;
            pb.ProgressBarStyle = ProgressBarStyle.Marquee;
            pb.MarqueeAnimationSpeed = 300;
            pb.Enabled = true;
            pb.Update();
        }
    }

    public void SetContinuousProgressBar(MetroProgressBar pb) {
        if (pb.InvokeRequired) {
            var workerData = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
            Invoke(workerData, new object[] { pb });
        } else {
            pb.ProgressBarStyle = ProgressBarStyle.Continuous;
            pb.Maximum = 100;
        }
    }

    /// <summary>
    /// Besides the bar, it resets the info label to the scanning text and writes the percentage
    /// label, so a value of 3 shows "3 %"; DoEvents lets the UI repaint during the scan.
    /// </summary>
    private void SetProgressBarValue(MetroProgressBar pb, int value) {
        if (pb.InvokeRequired) {
            var workerData = new SetProgressBarValueCallback(SetProgressBarValue);
            Invoke(workerData, new object[] {
                pb,
                value
            });
        } else {
            l_scanInfo.Text = Resources.text_scanning;
            pb.Value = value;
            l_percentScan.Text = value + " %";
            Application.DoEvents();
        }
    }

    private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible) {
        if (ctrl.InvokeRequired) {
            var workerData = new SetControlPropertiesCallback(SetControlProperties);
            Invoke(workerData, new object[] {
                ctrl,
                backColor,
                enabled,
                visible
            });
        } else {
            ctrl.BackColor = backColor;
            ctrl.Enabled = enabled;
            ctrl.Visible = visible;
        }
    }

    public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow) {

        if (dgv.InvokeRequired) {
            var workerData = new AddRowInDataGridViewCallback(AddRowInDataGridView);
            Invoke(workerData, new object[] {
                dgv,
                dgvRow
            });
        } else {
            dgv.Rows.Add(dgvRow);
        }

    }

    private delegate void SetTextInLabelCallback(Label l, string text);
    private delegate void StartMarqueeProgressBarCallback(MetroProgressBar pb);
    private delegate void SetContinuousProgressBarCallback(MetroProgressBar pb);
    private delegate void SetProgressBarValueCallback(MetroProgressBar pb, int value);
    private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
    private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
    #endregion

    /// <summary>
    /// With scan true, Save and Start are disabled and Stop enabled. With false, Start is
    /// re-enabled, Stop disabled, and the progress bar and both labels hidden. Save is enabled only
    /// if the grid has rows and is never disabled here.
    /// </summary>
    private void ArrangeControls(bool scan) {

        if (scan) {
            SetControlProperties(b_save, b_save.BackColor, false, true);
            SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
            SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
        } else {

            if (dgv_units.Rows.Count > 0) {
                SetControlProperties(b_save, b_save.BackColor, true, true);
            }
            SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
            SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
            SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
            SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
            SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
        }
    }

    private void ClearControls() {
        dgv_units.Rows.Clear();
        b_save.Enabled = false;
    }

    #region Form buttons' actions

    /// <summary>
    /// startScan is set before the command is sent, so an OK reply that arrives at once is still
    /// recognised. The grid and ScannedUnits are emptied first, so a new scan never mixes with an
    /// earlier one.
    /// </summary>
    private void b_scanStart_Click(object sender, EventArgs e) {
        if (mComm.Connected) {
            ClearControls();
            ScannedUnits.Clear();
            l_percentScan.Text = "0 %";
            l_scanInfo.Text = Resources.text_initScan;
            pb_scan.Value = 0;
            startScan = true;
            mComm.SendString("1SM:CMD:BUSSCAN", true);
            ArrangeControls(scan: true);

            // A background thread does not keep the process alive if the dialog closes while it
            // sleeps.
            scanningTimeout = new Thread(WaitConnection);
            scanningTimeout.IsBackground = true;
            scanningTimeout.Start();
        } else {
            MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void b_save_Click(object sender, EventArgs e) {
        if (SaveChanges()) {
            NeedSaveChanges = true;
            Close();
        }
    }

    private void b_scanStop_Click(object sender, EventArgs e) {
        if (isScanning) {
            if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                StopScanning();
            }
        }
    }

    /// <summary>
    /// During a scan, answering No leaves the dialog open; otherwise the scan is stopped and the
    /// form closes.
    /// </summary>
    private void b_cancel_Click(object sender, EventArgs e) {
        if (isScanning) {
            if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                StopScanning();
            } else {
                return;
            }
        }
        Close();
    }
    #endregion

    /// <summary>
    /// The result comes from the grid rows, not from ScannedUnits, so only checked rows are kept,
    /// in grid order. It always returns true.
    /// </summary>
    private bool SaveChanges() {
        var unitList = new List<SMUnit>();
        if (rb_saveReplace.Checked) {
            ExportMode = 0;
        } else {
            ExportMode = 1;
        }
        foreach (DataGridViewRow row in dgv_units.Rows) {
            // Column 0 is the check box; Convert.ToBoolean turns a null cell value into false.
            var enabled = Convert.ToBoolean(row.Cells[0].Value);
            if (enabled) {
                // Each row carries its unit in Tag, set by GetRowFromUnit, so the grid order does
                // not matter.
                unitList.Add((SMUnit)row.Tag);
            }
        }

        //Now we create a copy of "selected" units to save but we *renumber* the indexes so the unit
        //will map in the site (especially when doing an "add" operation)

        for (int i = 0; i < unitList.Count; i++) {
            // Copies are renumbered so the grid's Tag objects keep their scan indexes; checked
            // units with indexes 3 and 7 become 0 and 1.
            var u = new SMUnit(unitList[i]);
            u.Index = i;
            unitList[i] = u;
        }
        // and finally we overwrite the scanned units with this list
        ScannedUnits = unitList;

        return true;
    }

    /// <summary>
    /// Runs on the timeout thread. If no OK reply has set isScanning within 500 ms, the pending
    /// start is dropped and a stop command is sent.
    /// </summary>
    private void WaitConnection() {
        //we wait for a period of time to let the device send OK
        Thread.Sleep(500);
        if (isScanning == false) {
            startScan = false;
            try {
                StopScanning();
            } catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException) {
                // The dialog was closed before the timeout elapsed; there are no controls left to update.
            }
        }
    }

    /// <summary>
    /// The sender's text is the message to show; an empty string shows nothing. The connection is
    /// then closed, and any exception is logged, not thrown.
    /// </summary>
    private void CommLossConnection(object sender, EventArgs e) {

        try {
            if (sender.ToString() != "") {
                this.Invoke(new Action(() => {
                    MetroMessageBox.Show(this, sender.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
            }

            if (mComm != null) {
                mComm.Disconnect();
            }

        } catch (Exception ex) {
            SessionLog.WriteError(ex);
        }

    }

    /// <summary>
    /// isScanning is cleared first, so MODEL and END lines still on their way are ignored. The
    /// empty Invoke needs a live window handle and throws once the form is disposed, which
    /// WaitConnection catches.
    /// </summary>
    private void StopScanning() {
        isScanning = false;
        mComm.SendString("1SM:CMD:STOPBUSSCAN", true);
        ArrangeControls(scan: false);
        this.Invoke(new MethodInvoker(() => {
        }));
    }
    /// <summary>
    /// A message may hold several CRLF-separated lines, and every check runs on each line, so one
    /// line can trigger more than one branch.
    /// </summary>
    private void InfoReceived(object s, EventArgs e) {
        string[] lines = Regex.Split(s.ToString(), "\r\n");

        foreach (string line in lines) {
            // startScan is cleared after the OK line, so a second OK does not restart the scan.
            if (startScan && line.Contains("1SM:CMD:OK")) {
                StartScanning();
                startScan = false;
            }

            if (line.Contains("1SM:CMD:ERR")) {
                startScan = false;
                this.Invoke(new Action(() => {
                    MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
                StopScanning();
            }

            // Unlike the plain ERR branch, this one resets the flags and controls directly and
            // sends no stop command.
            if (line.Contains("1SM:CMD:BUSSCAN:ERR")) {
                this.Invoke(new Action(() => {
                    MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
                isScanning = false;
                startScan = false;
                ArrangeControls(scan: false);
            }

            if (isScanning && line.Contains("CMD:BUSSCAN:MODEL")) {
                ParseScannedUnit(line);

            }

            // Any line containing '%' is treated as progress, so it must also contain '=' or
            // UpdateScanProgressBar throws.
            if (line.Contains("%")) {
                UpdateScanProgressBar(line);
            }

            if (isScanning && line.Contains("CMD:BUSSCAN:END")) {
                isScanning = false;
                startScan = false;
                ScannedUnits = ScannedUnits.OrderBy(x => x.Index).ToList();

                ArrangeControls(scan: false);

                // The grid is filled on the UI thread; Invoke waits for it before the next line is
                // handled.
                this.Invoke(new MethodInvoker(() => {
                    LoadUnitsInDGV();
                }));
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid from ScannedUnits and enables Save only when at least one row was added.
    /// </summary>
    private void LoadUnitsInDGV() {
        dgv_units.Rows.Clear();
        // Sorting by indoor then outdoor unit fixes the initial row order.
        ScannedUnits = ScannedUnits.OrderBy(x => x.IndoorUnit).ThenBy(x => x.OutdoorUnit).ToList();
        foreach (var unit in ScannedUnits) {
            dgv_units.Rows.Add(GetRowFromUnit(unit));
        }
        if (dgv_units.RowCount > 0) {
            b_save.Enabled = true;
        }
    }

    /// <summary>
    /// Cells are added in column order: check box, outdoor index, indoor index, type, temperature
    /// sensor. Indexes are padded to two digits, so 5 becomes "05" while 12 stays "12".
    /// </summary>
    private DataGridViewRow GetRowFromUnit(SMUnit unit) {
        var row = new DataGridViewRow();
        // SaveChanges reads the unit back from this Tag, so every row must carry it.
        row.Tag = unit;
        DataGridViewCell cell;

        //Enable/Disable
        var cellCheck = new DataGridViewCheckBoxCell();
        cellCheck.Value = unit.Enabled;
        row.Cells.Add(cellCheck);

        //OU Index
        cell = new DataGridViewTextBoxCell();
        cell.Value = unit.OutdoorUnit.ToString().PadLeft(2, '0');
        row.Cells.Add(cell);

        // IU Index
        cell = new DataGridViewTextBoxCell();
        cell.Value = unit.IndoorUnit.ToString().PadLeft(2, '0');
        row.Cells.Add(cell);

        // Type
        cell = new DataGridViewTextBoxCell();
        cell.Value = JalvirixSM.GetTypeTextFromIndex(unit.Type);
        row.Cells.Add(cell);

        // Temp Sensor
        cell = new DataGridViewTextBoxCell();
        cell.Value = JalvirixSM.GetTempSensorTextFromIndex(unit.TempSensor);
        row.Cells.Add(cell);

        return row;
    }
    /// <summary>
    /// Colon-separated fields are read by position: 3 type, 4 outdoor index, 5 indoor index, 6
    /// optional settings. A line with fewer than six fields, or a non-numeric index, throws.
    /// </summary>
    private void ParseScannedUnit(string line) {
        var sp = line.Split(':');
        while (isSavingUnit) {
            Thread.Sleep(50);
        }
        isSavingUnit = true;
        var u = new SMUnit();
        // Index is the count before adding, so it follows arrival order among non-OU units only,
        // since OU lines are never added.
        u.Index = ScannedUnits.Count;
        u.Type = JalvirixSM.GetTypeFromText(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(sp[3]));
        u.OutdoorUnit = Convert.ToInt32(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(sp[4]));
        u.IndoorUnit = Convert.ToInt32(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(sp[5]));
        // Only EHS units with a seventh field get a sensor state; every other unit shows NA.
        if ((sp.Length > 6) && (u.Type == SmUnitType.EHS)) {
            u.TempSensor = PraseTemperatureSensor(sp[6]);
        } else {
            u.TempSensor = SmTempSensor.NA;
        }
        u.Description = "";
        u.Enabled = true;
        // we don't add OUs into the scanned units, that avoids problems
        // with the "save" action later (repeated IU/OU units with
        // descriptions

        if (u.Type != SmUnitType.OU) {
            ScannedUnits.Add(u);
        }
        isSavingUnit = false;
    }

    /// <summary>
    /// Any settings text that contains "RoomTS" counts as enabled; anything else, even empty,
    /// counts as disabled.
    /// </summary>
    private SmTempSensor PraseTemperatureSensor(string optionalParams) {
        if (optionalParams.Contains("RoomTS")) {
            return SmTempSensor.ENABLED;
        } else {
            return SmTempSensor.DISABLED;
        }
    }
    private void UpdateScanProgressBar(string line) {
        //1SM:CMD:BUSSCAN=3%
        string percent = line.Split('=')[1];
        // For "1SM:CMD:BUSSCAN=3%", the part after '=' is "3%", and dropping its last character
        // leaves 3.
        var v = Convert.ToInt32(percent.Substring(0, percent.Length - 1));
        SetProgressBarValue(pb_scan, v);
    }

    /// <summary>
    /// Called from InfoReceived on the OK reply. isScanning is set before the controls change, so
    /// MODEL lines in the same message are already handled.
    /// </summary>
    private void StartScanning() {
        isScanning = true;
        SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
        SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
        SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
        SetTextInLabel(l_scanInfo, Resources.text_preparingScan);
    }

    #region Designer

    protected internal System.ComponentModel.IContainer components = null;
    protected internal TransparentPanel p_scan;
    protected internal Panel panel1;
    public DataGridView dgv_units;
    protected internal Panel panel3;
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
    private DataGridViewTextBoxColumn Column2;

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and reads their layout and text from the form's resources. The five grid
    /// columns must match the cell order in GetRowFromUnit. The replace option starts checked, so
    /// ExportMode is 0 unless the user picks add.
    /// </summary>
    private void InitializeComponent() {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverSM));
        var rowHeadersCellStyle = new DataGridViewCellStyle();
        p_scan = new TransparentPanel();
        panel1 = new Panel();
        dgv_units = new DataGridView();
        panel3 = new Panel();
        pb_scan = new MetroProgressBar();
        tt_scanSM = new MetroToolTip();
        rb_saveAdd = new JalvirixRadioButton();
        rb_saveReplace = new JalvirixRadioButton();
        label3 = new JalvirixLabel();
        label10 = new JalvirixLabel();
        l_scanInfo = new JalvirixLabel();
        b_scanStop = new JalvirixButton();
        l_percentScan = new JalvirixLabel();
        b_scanStart = new JalvirixButton();
        b_cancel = new JalvirixButton();
        b_save = new JalvirixButton();
        label13 = new JalvirixLabel();
        label6 = new JalvirixLabel();
        dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
        dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
        Column1 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
        Column2 = new DataGridViewTextBoxColumn();
        p_scan.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgv_units).BeginInit();
        SuspendLayout();
        //
        // p_scan
        //
        resources.ApplyResources(p_scan, "p_scan");
        p_scan.Controls.Add(rb_saveAdd);
        p_scan.Controls.Add(rb_saveReplace);
        p_scan.Controls.Add(panel1);
        p_scan.Controls.Add(label3);
        p_scan.Controls.Add(label10);
        p_scan.Controls.Add(l_scanInfo);
        p_scan.Controls.Add(b_scanStop);
        p_scan.Controls.Add(l_percentScan);
        p_scan.Controls.Add(b_scanStart);
        p_scan.Controls.Add(b_cancel);
        p_scan.Controls.Add(b_save);
        p_scan.Controls.Add(label13);
        p_scan.Controls.Add(dgv_units);
        p_scan.Controls.Add(panel3);
        p_scan.Controls.Add(label6);
        p_scan.Controls.Add(pb_scan);
        p_scan.Name = "p_scan";
        //
        // panel1
        //
        resources.ApplyResources(panel1, "panel1");
        panel1.BackColor = Color.LightGray;
        panel1.Name = "panel1";
        //
        // dgv_units
        //
        dgv_units.AllowUserToAddRows = false;
        dgv_units.AllowUserToDeleteRows = false;
        dgv_units.AllowUserToResizeRows = false;
        resources.ApplyResources(dgv_units, "dgv_units");
        dgv_units.BackgroundColor = Color.White;
        dgv_units.BorderStyle = BorderStyle.None;
        dgv_units.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
        dgv_units.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        dgv_units.Columns.AddRange(new DataGridViewColumn[] {
            dataGridViewCheckBoxColumn1,
            dataGridViewTextBoxColumn3,
            Column1,
            dataGridViewTextBoxColumn4,
            Column2
        });
        dgv_units.EditMode = DataGridViewEditMode.EditOnEnter;
        dgv_units.EnableHeadersVisualStyles = false;
        dgv_units.GridColor = SystemColors.ControlLight;
        dgv_units.Name = "dgv_units";
        dgv_units.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeadersCellStyle.BackColor = Color.White;
        rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
        rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
        rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
        rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
        dgv_units.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
        dgv_units.RowHeadersVisible = false;
        dgv_units.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        dgv_units.RowTemplate.Height = 25;
        dgv_units.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        //
        // panel3
        //
        resources.ApplyResources(panel3, "panel3");
        panel3.BackColor = Color.LightGray;
        panel3.Name = "panel3";
        //
        // pb_scan
        //
        resources.ApplyResources(pb_scan, "pb_scan");
        pb_scan.Name = "pb_scan";
        //
        // tt_scanSM
        //
        tt_scanSM.Style = MetroColorStyle.Teal;
        tt_scanSM.StyleManager = null;
        tt_scanSM.Theme = MetroThemeStyle.Light;
        //
        // rb_saveAdd
        //
        resources.ApplyResources(rb_saveAdd, "rb_saveAdd");
        rb_saveAdd.ForeColor = Color.Black;
        rb_saveAdd.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
        rb_saveAdd.Name = "rb_saveAdd";
        //
        // rb_saveReplace
        //
        resources.ApplyResources(rb_saveReplace, "rb_saveReplace");
        rb_saveReplace.Checked = true;
        rb_saveReplace.ForeColor = Color.Black;
        rb_saveReplace.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
        rb_saveReplace.Name = "rb_saveReplace";
        rb_saveReplace.TabStop = true;
        //
        // label3
        //
        resources.ApplyResources(label3, "label3");
        label3.ForeColor = Color.DimGray;
        label3.JalvirixStyle = JalvirixLabelStyle.Title;
        label3.Name = "label3";
        //
        // label10
        //
        resources.ApplyResources(label10, "label10");
        label10.ForeColor = Color.Black;
        label10.JalvirixStyle = JalvirixLabelStyle.Small;
        label10.Name = "label10";
        //
        // l_scanInfo
        //
        resources.ApplyResources(l_scanInfo, "l_scanInfo");
        l_scanInfo.ForeColor = Color.Black;
        l_scanInfo.JalvirixStyle = JalvirixLabelStyle.Small;
        l_scanInfo.Name = "l_scanInfo";
        //
        // b_scanStop
        //
        b_scanStop.BackColor = Color.FromArgb(224, 236, 224);
        resources.ApplyResources(b_scanStop, "b_scanStop");
        b_scanStop.ForeColor = Color.DimGray;
        b_scanStop.JalvirixStyle = JalvirixButtonStyle.OEM;
        b_scanStop.Name = "b_scanStop";
        b_scanStop.UseVisualStyleBackColor = false;
        b_scanStop.Click += b_scanStop_Click;
        //
        // l_percentScan
        //
        resources.ApplyResources(l_percentScan, "l_percentScan");
        l_percentScan.ForeColor = Color.Black;
        l_percentScan.JalvirixStyle = JalvirixLabelStyle.Small;
        l_percentScan.Name = "l_percentScan";
        //
        // b_scanStart
        //
        b_scanStart.BackColor = Color.FromArgb(224, 236, 224);
        b_scanStart.ForeColor = Color.DimGray;
        resources.ApplyResources(b_scanStart, "b_scanStart");
        b_scanStart.JalvirixStyle = JalvirixButtonStyle.OEM;
        b_scanStart.Name = "b_scanStart";
        b_scanStart.UseVisualStyleBackColor = false;
        b_scanStart.Click += b_scanStart_Click;
        //
        // b_cancel
        //
        resources.ApplyResources(b_cancel, "b_cancel");
        b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
        b_cancel.Name = "b_cancel";
        b_cancel.Click += b_cancel_Click;
        //
        // b_save
        //
        resources.ApplyResources(b_save, "b_save");
        b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
        b_save.Name = "b_save";
        b_save.Click += b_save_Click;
        //
        // label13
        //
        resources.ApplyResources(label13, "label13");
        label13.ForeColor = Color.Black;
        label13.JalvirixStyle = JalvirixLabelStyle.Small;
        label13.Name = "label13";
        //
        // label6
        //
        resources.ApplyResources(label6, "label6");
        label6.ForeColor = Color.DimGray;
        label6.JalvirixStyle = JalvirixLabelStyle.Title;
        label6.Name = "label6";
        //
        // dataGridViewCheckBoxColumn1
        //
        dataGridViewCheckBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resources.ApplyResources(dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
        dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
        //
        // dataGridViewTextBoxColumn3
        //
        dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
        dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        dataGridViewTextBoxColumn3.ReadOnly = true;
        //
        // Column1
        //
        resources.ApplyResources(Column1, "Column1");
        Column1.Name = "Column1";
        Column1.ReadOnly = true;
        //
        // dataGridViewTextBoxColumn4
        //
        dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
        dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        dataGridViewTextBoxColumn4.ReadOnly = true;
        //
        // Column2
        //
        Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(Column2, "Column2");
        Column2.Name = "Column2";
        //
        // frmDiscoverSM
        //
        AutoScaleMode = AutoScaleMode.None;
        resources.ApplyResources(this, "$this");
        ControlBox = false;
        Controls.Add(p_scan);
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmDiscoverSM";
        ShadowType = MetroFormShadowType.AeroShadow;
        ShowInTaskbar = false;
        Load += frmDiscoverSM_Load;
        p_scan.ResumeLayout(false);
        p_scan.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dgv_units).EndInit();
        ResumeLayout(false);
    }

    #endregion
}

}
