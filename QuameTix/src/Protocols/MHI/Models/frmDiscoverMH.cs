/*
 * Runs a gateway bus scan from a dialog and turns the reported units into a user selection. The
 * Start button sends a BUSSCAN command and launches a one-second background watchdog. Gateway
 * replies then arrive through the connection's message event and are handled line by line in
 * InfoReceived, driven by two flags: startScan waits for the acknowledgement and isScanning
 * accepts unit, progress and END lines. At END the unit lists are sorted and loaded into the two
 * grids on the UI thread. Save copies the checked rows, renumbers them and checks them against the
 * limits. The Set… and Add… helpers, with the delegates at the bottom, let reply handlers on other
 * threads update controls through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using QuameTix.Protocols.MH;
using QuameTix.Protocols.MH.Models;
using SelroTor;

namespace QuameTix.Protocols.MHI.Models;

/// <summary>
/// Dialog that sends a bus-scan command to the gateway, collects the indoor (IU) and outdoor (OU)
/// units it reports, and hands the user's selection back through ScannedIuUnits, ScannedOuUnits,
/// ExportMode and saveChanges.
/// </summary>
public class frmDiscoverMH : MetroFramework.Forms.MetroForm
{
    /// <summary>
    /// Connection shared with the caller: commands go out through SendString, and its
    /// NewCommMessage and ConnectionLoss events feed this dialog from Load until the form closes.
    /// </summary>
    private V6CommObject _mComm;
    /// <summary>
    /// Set only once the gateway acknowledges the scan command; unit lines, END lines and the
    /// WaitConnection check are all gated on it.
    /// </summary>
    private bool isScanning = false;
    /// <summary>
    /// True between sending BUSSCAN and receiving the CMD:OK acknowledgement, so only that first OK
    /// starts the scan.
    /// </summary>
    private bool startScan = false;
    /// <summary>
    /// A new watchdog thread is created on each Start click; it is a background thread, so it does
    /// not keep the process alive if the app exits while it sleeps.
    /// </summary>
    private Thread scanningTimeout;
    /// <summary>
    /// Maximum number of checked indoor units SaveChanges accepts; a larger selection makes the
    /// save fail.
    /// </summary>
    private int _iuLimit;
    /// <summary>
    /// Maximum number of checked outdoor units SaveChanges accepts.
    /// </summary>
    private int _ouLimit;
    /// <summary>
    /// Serialises parsing of scanned unit lines into the two unit lists.
    /// </summary>
    private Mutex savingUnitMutex;
    /// <summary>
    /// Set to true only after SaveChanges succeeds, so the caller can tell a save from a cancel.
    /// </summary>
    internal bool saveChanges = false;
    /// <summary>
    /// Only CommProtocol is read here: it decides whether a SUPERLINK1 scan is refused, and its
    /// integer value is appended to BUSSCAN when _superLinkIEnabled is true.
    /// </summary>
    private MhiGlobalConfig _globalConfig;
    /// <summary>
    /// Selects which BUSSCAN form is sent and whether SUPERLINK1 scans are allowed.
    /// </summary>
    private bool _superLinkIEnabled;

    private System.ComponentModel.IContainer components = null;
    private TransparentPanel p_scan;
    private JalvirixLabel label6;
    protected internal Panel panel3;
    private JalvirixLabel label10;
    private JalvirixButton b_scanStart;
    private JalvirixButton b_scanStop;
    private JalvirixLabel l_percentScan;
    private JalvirixLabel l_scanInfo;
    private JalvirixLabel label3;
    protected internal Panel panel1;
    private JalvirixLabel label13;
    public DataGridView dgv_indoorUnits;
    private JalvirixLabel l_unitsFound;
    private JalvirixRadioButton rb_saveReplace;
    private JalvirixRadioButton rb_saveAdd;
    private JalvirixButton b_save;
    private JalvirixButton b_cancel;
    private MetroFramework.Controls.MetroProgressBar pb_scan;
    private MetroFramework.Components.MetroToolTip tt_scanMH;
    private JalvirixLabel jalvirixLabel1;
    public DataGridView dgv_outdoorUnits;
    private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
    private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    private NumericBoxEx nb_scanTimeout;
    private JalvirixLabel jalvirixLabel2;
    private JalvirixLabel tb_scanTimeoutSecs;
    private MetroFramework.Components.MetroToolTip tt_scanTimeoutMH;

    /// <summary>
    /// 0 means replace the project's units, 1 means add to them; set from the radio buttons in
    /// SaveChanges.
    /// </summary>
    public int ExportMode { get; set; }
    /// <summary>
    /// After a successful save this holds only the checked units, reindexed from 0; before that it
    /// holds every scanned unit in grid row order.
    /// </summary>
    public List<MhUnit> ScannedIuUnits { get; set; } 
    /// <summary>
    /// Outdoor counterpart of ScannedIuUnits, with the same before-save and after-save contents.
    /// </summary>
    public List<MhUnit> ScannedOuUnits { get; set; }


    /// <summary>
    /// Subscribing here rather than in the constructor means no gateway reply is processed before
    /// the controls exist and are styled.
    /// </summary>
    private void frmDiscoverMH_Load(object sender, EventArgs e)
    {
        TabOrderManager tom = new TabOrderManager(this);
        tom.SetTabOrder();
        SetOEMResources();
        SetCustomTooltips();

        // Gateway replies and connection loss arrive through these events, which may fire off the
        // UI thread; hence the Invoke wrappers below.
        _mComm.NewCommMessage += new EventHandler(InfoReceived);
        _mComm.ConnectionLoss += new EventHandler(CommLossConnection);
        // Each removal builds a new delegate for the same instance and method, which counts as
        // equal to the one added, so this unsubscribes this dialog's handlers.
        FormClosed += (s, e) =>
        {
            _mComm.NewCommMessage -= new EventHandler(InfoReceived);
            _mComm.ConnectionLoss -= new EventHandler(CommLossConnection);
        };
        // Placeholders shown until the first unit is parsed.
        l_unitsFound.Text = string.Format(Protocols.HS.Resources.discover_unitsCount, "-", "-");

    }

    /// <summary>
    /// Stores the connection, limits and configuration. Nothing is sent to the gateway until Start
    /// is clicked.
    /// </summary>
    public frmDiscoverMH(V6CommObject mComm, int iuLimit, int ouLimit, MhiGlobalConfig globalConfig, bool superLinkIEnabled)
    {
        // Owner is set before InitializeComponent, so the dialog belongs to the main form from the
        // start.
        Owner = Program.GetMainForm();
        _mComm = mComm;
        _iuLimit = iuLimit;
        _ouLimit = ouLimit;
        _globalConfig = globalConfig;
        _superLinkIEnabled = superLinkIEnabled;
        // Created here so the caller sees empty, non-null lists even when the dialog is cancelled
        // without scanning.
        ScannedIuUnits = new();
        ScannedOuUnits = new();

        InitializeComponent();
        JalvirixAnalytics.TrackScreen(Name);
        // Created after InitializeComponent but before any handler can use it, because
        // InfoReceived is only subscribed in Load.
        savingUnitMutex = new Mutex();
    }

    private void SetCustomTooltips()
    {
        // The window title and Start tooltip are both formatted with the name returned by
        // JalvirixMH.GetMHName.
        Text = string.Format(Properties.Resources.frmDiscoverHS_Text, JalvirixMH.GetMHName());
        tt_scanMH.SetToolTip(b_scanStart, string.Format(Properties.Resources.tooltip_hsScanStart, JalvirixMH.GetMHName()));
        tt_scanMH.SetToolTip(b_scanStop, Properties.Resources.tooltip_hsScanStop);
        tt_scanTimeoutMH.SetToolTip(nb_scanTimeout, Properties.Resources.tooltip_mhScanTimeout);
        tt_scanMH.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
        tt_scanMH.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
    }

    /// <summary>
    /// Runs from Load, after InitializeComponent, so these settings override the designer's. For
    /// example, the header WrapMode True set there becomes False.
    /// </summary>
    private void SetOEMResources()
    {
        //DataGridView visuals
        dgv_indoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_indoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_indoorUnits.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

        dgv_outdoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_outdoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        dgv_outdoorUnits.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
    }

    /// <summary>
    /// Label update that works from any thread: off the UI thread it re-enters itself through a
    /// synchronous Invoke.
    /// </summary>
    private void SetTextInLabel(Label l, string text)
    {
        // Invoke is synchronous, so a background caller waits until the UI thread has set the
        // text.
        if (l.InvokeRequired)
        {
            SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
            Invoke(d, new object[] { l, text });
        }
        else
        {
            l.Text = text;
            // Forces an immediate repaint instead of waiting for the next paint message.
            l.Update();
        }
    }

    /// <summary>
    /// Switches the bar to animated marquee mode, using the same self-marshalling pattern as
    /// SetTextInLabel.
    /// </summary>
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
            pb.Value = 20;
            pb.ProgressBarStyle = ProgressBarStyle.Marquee;
            pb.MarqueeAnimationSpeed = 300;
            pb.Enabled = true;
            pb.Update();
        }
    }

    /// <summary>
    /// A Maximum of 100 lets the gateway's percentage be assigned to Value directly.
    /// </summary>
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

    /// <summary>
    /// Receives the integer parsed by UpdateScanProgressBar and shows it both on the bar and as
    /// text.
    /// </summary>
    private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value)
    {
        if (pb.InvokeRequired)
        {
            SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
            Invoke(d, new object[] { pb, value });
        }
        else
        {
            // Every progress value also resets the status text to scanning, replacing the
            // preparing text set in StartScanning.
            SetTextInLabel(l_scanInfo, Protocols.HS.Resources.discover_status_scanning);
            pb.Value = value;
            SetTextInLabel(l_percentScan, value.ToString() + " %");
            // Pumps messages so the bar and percentage repaint while replies keep arriving.
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Sets colour, enabled state and visibility in one marshalled call. Callers pass the control's
    /// current BackColor when they only want to change the other two.
    /// </summary>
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

    /// <summary>
    /// Adds a prebuilt row from any thread.
    /// </summary>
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

    /// <summary>
    /// scan is true while a scan runs: Save and Start are disabled and Stop enabled. When false,
    /// the progress widgets are hidden and Save is enabled only if the indoor grid has rows.
    /// </summary>
    private void ArrangeControls(bool scan)
    {
        // In the scanning state Save is disabled, so a selection cannot be saved from a partly
        // filled grid.
        if (scan)
        {
            SetControlProperties(b_save, b_save.BackColor, false, true);
            SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
            SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
        }
        else
        {
            // Only the indoor grid is checked here. At scan end this runs before LoadUnitsInDGV
            // refills the grids, so in that case LoadUnitsInDGV is what enables Save.
            if (dgv_indoorUnits.Rows.Count > 0)
            {
                SetControlProperties(b_save, b_save.BackColor, true, true);
            }
            SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
            SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
            SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
            // The status labels take the progress bar's background colour while being hidden.
            SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
            SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
        }
    }

    /// <summary>
    /// Runs only from the Start click, which is already on the UI thread, so it touches controls
    /// directly.
    /// </summary>
    private void ClearControls()
    {
        dgv_indoorUnits.Rows.Clear();
        dgv_outdoorUnits.Rows.Clear();
        b_save.Enabled = false;
    }

    private void b_scanStart_Click(object sender, EventArgs e)
    {
        // Without a connection nothing is sent and no watchdog starts; only a warning is shown.
        if (_mComm.Connected)
        {
            //Reset Controls
            if (!_superLinkIEnabled && _globalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK1)
            {
                // Returning here leaves the grids, lists and flags from any earlier scan
                // untouched.
                MetroFramework.MetroMessageBox.Show(this, Protocols.MH.Resources.warning_superLink1NotSupported, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            l_unitsFound.Text = string.Format(Protocols.HS.Resources.discover_unitsCount, "-", "-");
            ClearControls();
            // Old results are dropped here, so a new scan never mixes with a previous one.
            ScannedIuUnits.Clear();
            ScannedOuUnits.Clear();
            // These resets run directly because the click handler is on the UI thread.
            l_percentScan.Text = "0 %";
            l_scanInfo.Text = Protocols.HS.Resources.discover_status_initializing;
            pb_scan.Value = 0;
            // From here the first CMD:OK line in InfoReceived starts the scan.
            startScan = true;

            // The two commands differ only in the trailing protocol number. The timeout field is
            // the text of nb_scanTimeout's decimal value, and the "1" plus prefix head is the same
            // one InfoReceived looks for in replies.
            if (_superLinkIEnabled)
            {
                _mComm.SendString("1" + JalvirixMH.GetMHPrefix() + ":CMD:BUSSCAN,0,50,0,128," + nb_scanTimeout.Value.ToString() + "," + ((int)_globalConfig.CommProtocol).ToString(), true);
            }
            else
            {
                _mComm.SendString("1" + JalvirixMH.GetMHPrefix() + ":CMD:BUSSCAN,0,50,0,128," + nb_scanTimeout.Value.ToString(), true);
            }

            // Disables Start and Save before the watchdog starts, so a second click cannot start
            // another scan while this one is pending.
            ArrangeControls(true);
            // In case of no answer for scan command. 
            scanningTimeout = new Thread(new ThreadStart(WaitConnection));
            scanningTimeout.IsBackground = true;
            scanningTimeout.Start();
        }
        else
        {
            MetroFramework.MetroMessageBox.Show(this, Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    private void b_save_Click(object sender, EventArgs e)
    {
        if (SaveChanges())
        {
            // The flag is set before Close so the caller can read it once the dialog has closed.
            saveChanges = true;
            Close();
        }
        else
        {
            // SaveChanges fails only when the checked units exceed the indoor or outdoor limit.
            MetroFramework.MetroMessageBox.Show(this, Protocols.HS.Resources.error_maxUnitsCount, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }

    /// <summary>
    /// Before the gateway acknowledges, isScanning is false and this button does nothing; the
    /// watchdog handles that window.
    /// </summary>
    private void b_scanStop_Click(object sender, EventArgs e)
    {
        if (isScanning)
        {
            if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StopScanning();
            }
        }
    }

    /// <summary>
    /// When no scan is running, the dialog closes straight away and saveChanges stays false.
    /// </summary>
    private void b_cancel_Click(object sender, EventArgs e)
    {
        if (isScanning)
        {
            if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StopScanning();
            }
            else
            {
                // Declining to stop the scan keeps the dialog open.
                return;
            }
        }
        Close();
    }

    /// <summary>
    /// Builds the checked subsets and reindexes them. Returns false and leaves the scanned lists
    /// untouched when a limit is exceeded.
    /// </summary>
    private bool SaveChanges()
    {
        // Local lists are used so the public lists change only if both limit checks pass.
        List<MhUnit> newIndoorUnits = new List<MhUnit>();
        List<MhUnit> newOutdoorUnits = new List<MhUnit>();

        //Parse Replace / Add units
        if (rb_saveReplace.Checked)
        {
            // ExportMode is set before the limit checks, so it keeps this value even when the save
            // is refused.
            ExportMode = 0;
        }
        else
        {
            ExportMode = 1;
        }

        // Each row carries its unit in Tag, set by GetRowFromUnit, so the grid order does not
        // matter. Cells[0] is the checkbox.
        foreach (DataGridViewRow row in dgv_indoorUnits.Rows)
        {
            // Convert.ToBoolean returns false for a null cell value, so an unset checkbox counts
            // as unchecked.
            if (Convert.ToBoolean(row.Cells[0].Value) == true)
            {
                newIndoorUnits.Add((MhUnit)row.Tag);
            }
        }
        foreach (DataGridViewRow row in dgv_outdoorUnits.Rows)
        {
            if (Convert.ToBoolean(row.Cells[0].Value) == true)
            {
                newOutdoorUnits.Add((MhUnit)row.Tag);
            }
        }
        // Indices follow grid order, and the grid follows the Index sort done at END.
        for (int i = 0; i < newIndoorUnits.Count; i++)
        {
            // Each unit is copied before its Index is rewritten, so the scanned entries keep their
            // original index. For example, checked rows 1, 4 and 7 become Index 0, 1 and 2.
            MhUnit newUnit = new MhUnit(newIndoorUnits[i]); //Copy old indoor unit
            newUnit.Index = i; //Add new index
            newIndoorUnits[i] = newUnit; //Override old indoor unit with updated info
        }
        for (int i = 0; i < newOutdoorUnits.Count; i++)
        {
            MhUnit newUnit = new MhUnit(newOutdoorUnits[i]); //Copy old outdoor unit
            newUnit.Index = i; //Add new index
            newOutdoorUnits[i] = newUnit; //Override old index with updated info
        }
        //Are the new unit lists consistent with the OEM program's limits?
        if (newIndoorUnits.Count > _iuLimit)
            return false;
        if (newOutdoorUnits.Count > _ouLimit)
            return false;

        ScannedIuUnits = newIndoorUnits;
        ScannedOuUnits = newOutdoorUnits;
        return true;
    }

    /// <summary>
    /// Runs on a background thread. After one second, isScanning is still false if the gateway has
    /// not acknowledged the command.
    /// </summary>
    private void WaitConnection()
    {
        // Sleeps one second, then checks whether InfoReceived has seen the CMD:OK acknowledgement.
        Thread.Sleep(1000);
        if (!isScanning)
        {
            // Clearing startScan first means a CMD:OK that arrives after the timeout no longer
            // starts the scan.
            startScan = false;
            try
            {
                // Sends STOPBUSSCAN and restores the idle controls from this background thread.
                StopScanning();
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // The dialog was closed before the timeout elapsed; there are no controls left to update.
            }
        }
    }

    /// <summary>
    /// The connection passes its error text as the sender, so the message comes from
    /// sender.ToString().
    /// </summary>
    private void CommLossConnection(object sender, EventArgs e)
    {
        string message;
        try
        {
            //Current Connection error code
            message = sender.ToString();
            // An empty error text means no message is shown, but the connection is still closed.
            if (message != "")
            {
                // The message box is shown through Invoke because this event can fire off the UI
                // thread.
                Invoke(new Action(() =>
                {
                    MetroFramework.MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                ));
            }

            if (_mComm != null)
            {
                // Disconnects whether or not a message was shown.
                _mComm.Disconnect();
            }

        }
        catch (Exception ex)
        {
            // Any failure here, including one from Invoke, is logged and not rethrown to the
            // connection object.
            SessionLog.WriteError(ex);
        }
    }

    /// <summary>
    /// Can run on the background timeout thread; ArrangeControls marshals its own control updates.
    /// </summary>
    private void StopScanning()
    {
        // The flag is cleared before anything is sent, so unit and END lines that arrive later are
        // ignored.
        isScanning = false;
        // Uses the same "1" plus prefix head as BUSSCAN.
        _mComm.SendString("1" + JalvirixMH.GetMHPrefix() + ":CMD:STOPBUSSCAN", true);
        ArrangeControls(false);
        Invoke(new MethodInvoker(() =>
        {
        }));
    }

    /// <summary>
    /// Each line is checked in order against OK, ERR, BUSSCAN:ERR, unit, percent and END. Flags set
    /// by one check affect the later checks on the same line and on the following lines.
    /// </summary>
    private void InfoReceived(object s, EventArgs e)
    {
        // A single event may carry several CRLF-separated lines, and each line is checked against
        // every pattern below.
        string[] data = Regex.Split(s.ToString(), "\r\n");

        foreach (string line in data)
        {
            if (startScan)
            {
                // Matching uses Contains, so the acknowledgement is found anywhere in the line.
                if (line.Contains("1" + JalvirixMH.GetMHPrefix() + ":CMD:OK"))
                {
                    StartScanning();
                    // Cleared after StartScanning, so only the first OK while the flag is set
                    // starts a scan.
                    startScan = false;
                }
            }
            // This check is not gated on either flag, so a CMD:ERR line at any time shows the
            // failure message and sends STOPBUSSCAN.
            if (line.Contains("1" + JalvirixMH.GetMHPrefix() + ":CMD:ERR"))
            {
                startScan = false;
                Invoke(new Action(() =>
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                ));
                StopScanning();
            }
            // A scan error after acknowledgement resets the state directly without sending
            // STOPBUSSCAN.
            if (line.Contains("1" + JalvirixMH.GetMHPrefix() + ":CMD:BUSSCAN:ERR"))
            {
                Invoke(new Action(() =>
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_sm_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
                isScanning = false;
                startScan = false;
                ArrangeControls(false);
            }

            // Unit lines before the acknowledgement or after END or Stop are dropped.
            if (isScanning)
            {
                if (line.Contains("CMD:BUSSCAN:IU") || line.Contains("CMD:BUSSCAN:OU"))
                {
                    //Save scanned unit in memory
                    savingUnitMutex.WaitOne();
                    try
                    {
                        // The parser receives the line and both lists. The found-units label is
                        // then refreshed with the current counts.
                        JalvirixMH.ParseScannedUnit(line, ScannedIuUnits, ScannedOuUnits);
                        SetTextInLabel(l_unitsFound, string.Format(Protocols.HS.Resources.discover_unitsCount, ScannedIuUnits.Count, ScannedOuUnits.Count));
                    }
                    finally
                    {
                        savingUnitMutex.ReleaseMutex();
                    }
                }
            }
            //Scanning progress%
            if (line.Contains("%"))
            {
                UpdateScanProgressBar(line);
            }

            if (isScanning)
            {
                // END clears both flags, so later unit lines are ignored until the next Start.
                if (line.Contains("CMD:BUSSCAN:END"))
                {
                    //Scanning Timed-out/Ended
                    isScanning = false;
                    startScan = false;

                    //Order Units Before Save
                    ScannedIuUnits = ScannedIuUnits.OrderBy(x => x.Index).ToList();
                    ScannedOuUnits = ScannedOuUnits.OrderBy(x => x.Index).ToList();

                    //Reset controls
                    ArrangeControls(false);
                    Invoke(new MethodInvoker(() =>
                    {
                        //Add units to datagridview control
                        LoadUnitsInDGV();
                    }));
                }            
            }
        }
    }

    /// <summary>
    /// Must run on the UI thread. Save is enabled if either grid has rows.
    /// </summary>
    private void LoadUnitsInDGV()
    {
        // Clearing first means repeated calls never duplicate rows.
        dgv_indoorUnits.Rows.Clear();
        dgv_outdoorUnits.Rows.Clear();
        foreach (MhUnit newunit in ScannedIuUnits)
        {
            // Rows are added in list order, so grid order follows the Index sort done at END.
            dgv_indoorUnits.Rows.Add(GetRowFromUnit(newunit));
        }
        foreach (MhUnit newunit in ScannedOuUnits)
        {
            dgv_outdoorUnits.Rows.Add(GetRowFromUnit(newunit));
        }
        
        if (dgv_indoorUnits.RowCount > 0 || dgv_outdoorUnits.RowCount > 0)
        {
            b_save.Enabled = true;
        }
    }

    /// <summary>
    /// Builds a three-cell row whose checkbox starts at the unit's Enabled value.
    /// </summary>
    private DataGridViewRow GetRowFromUnit(MhUnit unit)
    {
        DataGridViewRow row = new DataGridViewRow();
        // The row holds the scanned unit object itself; SaveChanges copies it before changing
        // Index.
        row.Tag = unit;
        // Cell order must match the grid columns: checkbox, address, description. SaveChanges
        // reads the checkbox at cell 0.
        row.Cells.Add(new DataGridViewCheckBoxCell() { Value = unit.Enabled });
        //If unit comes from IU it will have an IndoorUnitAddress, 
        //if not its an OU and will have only outdoorUnitAddress
        if(unit.IsIndoor)
        {
            // Pads addresses to two digits, e.g. 5 becomes "05" and 12 stays "12".
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.IndoorUnitAddress.ToString().PadLeft(2, '0') });
        }
        else
        {
            // Outdoor units show OutdoorUnitAddress, padded the same way.
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.OutdoorUnitAddress.ToString().PadLeft(2, '0') });
        }
        // Description goes in the last column, which fills the remaining grid width.
        row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.Description });

        return row;
    }

    
    /// <summary>
    /// Expects a line such as "...=45%": the text after the first '=' minus its last character, so
    /// 45. A line with no '=' throws.
    /// </summary>
    private void UpdateScanProgressBar(string line)
    {
        // Only the segment between the first and second '=' is used.
        string value = line.Split('=')[1];
        // Drops the trailing character, taken to be '%'. Text that is not numeric makes
        // Convert.ToInt32 throw, and the exception reaches InfoReceived.
        int progress = Convert.ToInt32(value.Substring(0, value.Length - 1));
        SetProgressBarValue(pb_scan, progress);
    }

    /// <summary>
    /// Called when the gateway acknowledges BUSSCAN, from the thread that raised the reply event.
    /// </summary>
    private void StartScanning()
    {
        // Set first so that later lines in the same reply batch are already accepted as unit
        // lines.
        isScanning = true;
        SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
        SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
        SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
        // The preparing text stays until the first percent line replaces it with the scanning
        // text.
        SetTextInLabel(l_scanInfo, string.Format(Protocols.HS.Resources.discover_status_preparing, "MHI"));
    }

    /// <summary>
    /// Disposes the designer component container when present, then the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. It also wires the Load and button Click handlers, caps nb_scanTimeout at 60
    /// with a default of 60, and starts with the Replace radio button checked, so ExportMode
    /// defaults to 0.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverMH));
        DataGridViewCellStyle outdoorHeaderStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle outdoorRowHeaderStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle indoorHeaderStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle indoorRowHeaderStyle = new DataGridViewCellStyle();
        this.tt_scanMH = new MetroFramework.Components.MetroToolTip();
        this.tt_scanTimeoutMH = new MetroFramework.Components.MetroToolTip();
        this.p_scan = new TransparentPanel();
        this.tb_scanTimeoutSecs = new JalvirixLabel();
        this.nb_scanTimeout = new NumericBoxEx();
        this.jalvirixLabel2 = new JalvirixLabel();
        this.jalvirixLabel1 = new JalvirixLabel();
        this.dgv_outdoorUnits = new DataGridView();
        this.dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
        this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
        this.b_cancel = new JalvirixButton();
        this.b_save = new JalvirixButton();
        this.rb_saveAdd = new JalvirixRadioButton();
        this.rb_saveReplace = new JalvirixRadioButton();
        this.l_unitsFound = new JalvirixLabel();
        this.dgv_indoorUnits = new DataGridView();
        this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
        this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
        this.label13 = new JalvirixLabel();
        this.panel1 = new Panel();
        this.label3 = new JalvirixLabel();
        this.l_scanInfo = new JalvirixLabel();
        this.l_percentScan = new JalvirixLabel();
        this.b_scanStop = new JalvirixButton();
        this.b_scanStart = new JalvirixButton();
        this.label10 = new JalvirixLabel();
        this.panel3 = new Panel();
        this.label6 = new JalvirixLabel();
        this.pb_scan = new MetroFramework.Controls.MetroProgressBar();
        this.p_scan.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nb_scanTimeout)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).BeginInit();
        this.SuspendLayout();
        // 
        // tt_scanMH
        // 
        this.tt_scanMH.Style = MetroFramework.MetroColorStyle.Teal;
        this.tt_scanMH.StyleManager = null;
        this.tt_scanMH.Theme = MetroFramework.MetroThemeStyle.Light;
        // 
        // tt_scanTimeoutMH
        // 
        this.tt_scanTimeoutMH.Style = MetroFramework.MetroColorStyle.Teal;
        this.tt_scanTimeoutMH.StyleManager = null;
        this.tt_scanTimeoutMH.Theme = MetroFramework.MetroThemeStyle.Light;
        // 
        // p_scan
        // 
        resources.ApplyResources(this.p_scan, "p_scan");
        this.p_scan.Controls.Add(this.tb_scanTimeoutSecs);
        this.p_scan.Controls.Add(this.nb_scanTimeout);
        this.p_scan.Controls.Add(this.jalvirixLabel2);
        this.p_scan.Controls.Add(this.jalvirixLabel1);
        this.p_scan.Controls.Add(this.dgv_outdoorUnits);
        this.p_scan.Controls.Add(this.b_cancel);
        this.p_scan.Controls.Add(this.b_save);
        this.p_scan.Controls.Add(this.rb_saveAdd);
        this.p_scan.Controls.Add(this.rb_saveReplace);
        this.p_scan.Controls.Add(this.l_unitsFound);
        this.p_scan.Controls.Add(this.dgv_indoorUnits);
        this.p_scan.Controls.Add(this.label13);
        this.p_scan.Controls.Add(this.panel1);
        this.p_scan.Controls.Add(this.label3);
        this.p_scan.Controls.Add(this.l_scanInfo);
        this.p_scan.Controls.Add(this.l_percentScan);
        this.p_scan.Controls.Add(this.b_scanStop);
        this.p_scan.Controls.Add(this.b_scanStart);
        this.p_scan.Controls.Add(this.label10);
        this.p_scan.Controls.Add(this.panel3);
        this.p_scan.Controls.Add(this.label6);
        this.p_scan.Controls.Add(this.pb_scan);
        this.p_scan.Name = "p_scan";
        // 
        // tb_scanTimeoutSecs
        // 
        resources.ApplyResources(this.tb_scanTimeoutSecs, "tb_scanTimeoutSecs");
        this.tb_scanTimeoutSecs.ForeColor = Color.Black;
        this.tb_scanTimeoutSecs.JalvirixStyle = JalvirixLabelStyle.Small;
        this.tb_scanTimeoutSecs.Name = "tb_scanTimeoutSecs";
        // 
        // nb_scanTimeout
        // 
        resources.ApplyResources(this.nb_scanTimeout, "nb_scanTimeout");
        this.nb_scanTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
        this.nb_scanTimeout.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
        this.nb_scanTimeout.Name = "nb_scanTimeout";
        this.nb_scanTimeout.Value = new decimal(new int[] { 60, 0, 0, 0 });
        // 
        // jalvirixLabel2
        // 
        resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
        this.jalvirixLabel2.ForeColor = Color.Black;
        this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
        this.jalvirixLabel2.Name = "jalvirixLabel2";
        // 
        // jalvirixLabel1
        // 
        resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
        this.jalvirixLabel1.ForeColor = Color.Black;
        this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
        this.jalvirixLabel1.Name = "jalvirixLabel1";
        // 
        // dgv_outdoorUnits
        // 
        this.dgv_outdoorUnits.AllowUserToAddRows = false;
        this.dgv_outdoorUnits.AllowUserToDeleteRows = false;
        this.dgv_outdoorUnits.AllowUserToResizeRows = false;
        resources.ApplyResources(this.dgv_outdoorUnits, "dgv_outdoorUnits");
        this.dgv_outdoorUnits.BackgroundColor = Color.White;
        this.dgv_outdoorUnits.BorderStyle = BorderStyle.Fixed3D;
        this.dgv_outdoorUnits.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
        this.dgv_outdoorUnits.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        outdoorHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        outdoorHeaderStyle.BackColor = SystemColors.Control;
        outdoorHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        outdoorHeaderStyle.ForeColor = SystemColors.WindowText;
        outdoorHeaderStyle.SelectionBackColor = SystemColors.Control;
        outdoorHeaderStyle.SelectionForeColor = Color.Black;
        outdoorHeaderStyle.WrapMode = DataGridViewTriState.True;
        this.dgv_outdoorUnits.ColumnHeadersDefaultCellStyle = outdoorHeaderStyle;
        this.dgv_outdoorUnits.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn5});
        this.dgv_outdoorUnits.EditMode = DataGridViewEditMode.EditOnEnter;
        this.dgv_outdoorUnits.EnableHeadersVisualStyles = false;
        this.dgv_outdoorUnits.GridColor = SystemColors.ControlLight;
        this.dgv_outdoorUnits.Name = "dgv_outdoorUnits";
        this.dgv_outdoorUnits.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        outdoorRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        outdoorRowHeaderStyle.BackColor = Color.White;
        outdoorRowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
        outdoorRowHeaderStyle.ForeColor = SystemColors.WindowText;
        outdoorRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        outdoorRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        outdoorRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        this.dgv_outdoorUnits.RowHeadersDefaultCellStyle = outdoorRowHeaderStyle;
        this.dgv_outdoorUnits.RowHeadersVisible = false;
        this.dgv_outdoorUnits.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        this.dgv_outdoorUnits.RowTemplate.Height = 25;
        this.dgv_outdoorUnits.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        // 
        // dataGridViewCheckBoxColumn2
        // 
        this.dataGridViewCheckBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resources.ApplyResources(this.dataGridViewCheckBoxColumn2, "dataGridViewCheckBoxColumn2");
        this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
        // 
        // dataGridViewTextBoxColumn1
        // 
        this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
        this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        this.dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn5
        // 
        this.dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
        this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
        this.dataGridViewTextBoxColumn5.ReadOnly = true;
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
        // rb_saveAdd
        // 
        resources.ApplyResources(this.rb_saveAdd, "rb_saveAdd");
        this.rb_saveAdd.ForeColor = Color.Black;
        this.rb_saveAdd.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
        this.rb_saveAdd.Name = "rb_saveAdd";
        // 
        // rb_saveReplace
        // 
        resources.ApplyResources(this.rb_saveReplace, "rb_saveReplace");
        this.rb_saveReplace.Checked = true;
        this.rb_saveReplace.ForeColor = Color.Black;
        this.rb_saveReplace.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
        this.rb_saveReplace.Name = "rb_saveReplace";
        this.rb_saveReplace.TabStop = true;
        // 
        // l_unitsFound
        // 
        resources.ApplyResources(this.l_unitsFound, "l_unitsFound");
        this.l_unitsFound.ForeColor = Color.Black;
        this.l_unitsFound.JalvirixStyle = JalvirixLabelStyle.Small;
        this.l_unitsFound.Name = "l_unitsFound";
        // 
        // dgv_indoorUnits
        // 
        this.dgv_indoorUnits.AllowUserToAddRows = false;
        this.dgv_indoorUnits.AllowUserToDeleteRows = false;
        this.dgv_indoorUnits.AllowUserToResizeRows = false;
        resources.ApplyResources(this.dgv_indoorUnits, "dgv_indoorUnits");
        this.dgv_indoorUnits.BackgroundColor = Color.White;
        this.dgv_indoorUnits.BorderStyle = BorderStyle.Fixed3D;
        this.dgv_indoorUnits.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
        this.dgv_indoorUnits.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        indoorHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        indoorHeaderStyle.BackColor = SystemColors.Control;
        indoorHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        indoorHeaderStyle.ForeColor = SystemColors.WindowText;
        indoorHeaderStyle.SelectionBackColor = SystemColors.Control;
        indoorHeaderStyle.SelectionForeColor = Color.Black;
        indoorHeaderStyle.WrapMode = DataGridViewTriState.True;
        this.dgv_indoorUnits.ColumnHeadersDefaultCellStyle = indoorHeaderStyle;
        this.dgv_indoorUnits.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
        this.dgv_indoorUnits.EditMode = DataGridViewEditMode.EditOnEnter;
        this.dgv_indoorUnits.EnableHeadersVisualStyles = false;
        this.dgv_indoorUnits.GridColor = SystemColors.ControlLight;
        this.dgv_indoorUnits.Name = "dgv_indoorUnits";
        this.dgv_indoorUnits.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        indoorRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        indoorRowHeaderStyle.BackColor = Color.White;
        indoorRowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
        indoorRowHeaderStyle.ForeColor = SystemColors.WindowText;
        indoorRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        indoorRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        indoorRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        this.dgv_indoorUnits.RowHeadersDefaultCellStyle = indoorRowHeaderStyle;
        this.dgv_indoorUnits.RowHeadersVisible = false;
        this.dgv_indoorUnits.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        this.dgv_indoorUnits.RowTemplate.Height = 25;
        this.dgv_indoorUnits.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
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
        // dataGridViewTextBoxColumn4
        // 
        this.dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
        this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        this.dataGridViewTextBoxColumn4.ReadOnly = true;
        // 
        // label13
        // 
        resources.ApplyResources(this.label13, "label13");
        this.label13.ForeColor = Color.Black;
        this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
        this.label13.Name = "label13";
        // 
        // panel1
        // 
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.BackColor = Color.LightGray;
        this.panel1.Name = "panel1";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.ForeColor = Color.DimGray;
        this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
        this.label3.Name = "label3";
        // 
        // l_scanInfo
        // 
        resources.ApplyResources(this.l_scanInfo, "l_scanInfo");
        this.l_scanInfo.ForeColor = Color.Black;
        this.l_scanInfo.JalvirixStyle = JalvirixLabelStyle.Small;
        this.l_scanInfo.Name = "l_scanInfo";
        // 
        // l_percentScan
        // 
        resources.ApplyResources(this.l_percentScan, "l_percentScan");
        this.l_percentScan.ForeColor = Color.Black;
        this.l_percentScan.JalvirixStyle = JalvirixLabelStyle.Small;
        this.l_percentScan.Name = "l_percentScan";
        // 
        // b_scanStop
        // 
        this.b_scanStop.BackColor = Color.FromArgb(224, 236, 224);
        resources.ApplyResources(this.b_scanStop, "b_scanStop");
        this.b_scanStop.ForeColor = Color.DimGray;
        this.b_scanStop.JalvirixStyle = JalvirixButtonStyle.OEM;
        this.b_scanStop.Name = "b_scanStop";
        this.b_scanStop.UseVisualStyleBackColor = false;
        this.b_scanStop.Click += new EventHandler(this.b_scanStop_Click);
        // 
        // b_scanStart
        // 
        this.b_scanStart.BackColor = Color.FromArgb(224, 236, 224);
        this.b_scanStart.ForeColor = Color.DimGray;
        resources.ApplyResources(this.b_scanStart, "b_scanStart");
        this.b_scanStart.JalvirixStyle = JalvirixButtonStyle.OEM;
        this.b_scanStart.Name = "b_scanStart";
        this.b_scanStart.UseVisualStyleBackColor = false;
        this.b_scanStart.Click += new EventHandler(this.b_scanStart_Click);
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.ForeColor = Color.Black;
        this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
        this.label10.Name = "label10";
        // 
        // panel3
        // 
        resources.ApplyResources(this.panel3, "panel3");
        this.panel3.BackColor = Color.LightGray;
        this.panel3.Name = "panel3";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.ForeColor = Color.DimGray;
        this.label6.JalvirixStyle = JalvirixLabelStyle.Title;
        this.label6.Name = "label6";
        // 
        // pb_scan
        // 
        resources.ApplyResources(this.pb_scan, "pb_scan");
        this.pb_scan.BackColor = Color.White;
        this.pb_scan.Name = "pb_scan";
        // 
        // frmDiscoverMH
        // 
        this.AutoScaleMode = AutoScaleMode.None;
        resources.ApplyResources(this, "$this");
        this.ControlBox = false;
        this.Controls.Add(this.p_scan);
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmDiscoverMH";
        this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
        this.ShowInTaskbar = false;
        this.Load += new EventHandler(this.frmDiscoverMH_Load);
        this.p_scan.ResumeLayout(false);
        this.p_scan.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nb_scanTimeout)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// These delegates match the helper methods' signatures, so each helper can pass itself to
    /// Invoke and re-enter on the UI thread.
    /// </summary>
    private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
    private delegate void SetContinuousProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
    private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
    private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);
    private delegate void SetTextInLabelCallback(Label l, string text);
    private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
}
