/*
 * Scans an MBUS line through a V6CommObject, lists the meters that answer, then queries each meter
 * for its registers so the user can tick what to import. InfoReceived parses the device's replies
 * line by line. Each BUSSCAN:END moves to the next ticked baudrate; after the last one a DISCOVER
 * is sent for meter 0, then for the next meter on each DISCOVER:END. WaitConnection and
 * WaitDiscoverEnd run on their own threads to cover replies that never come, and they share plain
 * bool flags and the meter and register lists with the comm thread and the UI. Saving builds
 * _mbusDevices and _savedRegisters for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using SelroTor;
using System.Reflection;
using Ionic.Zip;
using MetroFramework.Controls;
using QuameTix.Projects;
using QuameTix.Properties;
using MetroFramework;

using QuameTix.Protocols.MBUS.External;

namespace QuameTix.Protocols.MBUS.External
{
    public partial class frmDiscoverMbus : MetroFramework.Forms.MetroForm
    {
        #region ATTRIBUTES
        /// <summary>
        /// Device link supplied by the caller. Commands go out through SendString, and replies
        /// arrive as NewCommMessage events whose sender carries the received text.
        /// CommLossConnection disconnects it when the link is lost.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Baudrate handed in by the caller. Only SaveChanges reads it, to warn when the enabled
        /// meters answered at another rate or at more than one.
        /// </summary>
        private int _baudrate;

        /// <summary>
        /// Baudrates ticked at the last Scan click, in ascending order from 300 to 9600. The scan
        /// walks through them by currentBaudrateIndex, and SetProgressBarValue reads the rate shown
        /// in the status label from here.
        /// </summary>
        private List<int> _selectedBaudrates;
        /// <summary>
        /// True from the device's OK to the first BUSSCAN until the last BUSSCAN:END, a stop or a
        /// cancel. InfoReceived handles BUSSCAN:TYPE and BUSSCAN:END lines only while it is set.
        /// WaitConnection stops the scan when it is still false after 500 ms.
        /// </summary>
        private bool isScanning;
        /// <summary>
        /// Set by Cancel and cleared on each Scan click. While it is set, InfoReceived does not
        /// start discovery and DiscoverThisMeter sends no further DISCOVER command.
        /// </summary>
        private bool isCancelled;

        /// <summary>
        /// Set just before the first meter's DISCOVER is sent. The next OK turns it into
        /// isDiscovering, and an ERR stops discovery.
        /// </summary>
        private bool startDiscover;
        /// <summary>
        /// True between a Scan click and the device's OK or ERR to the BUSSCAN command, so that
        /// InfoReceived reads a bare OK as the scan confirmation. WaitConnection clears it when the
        /// wait runs out.
        /// </summary>
        private bool startScan;
        /// <summary>
        /// True while meters are being discovered. StartDiscover sets it; it is cleared after the
        /// last meter or by StopDiscovering. WaitDiscoverEnd keeps waiting only while it holds, and
        /// the meter grid ignores selection changes while it holds.
        /// </summary>
        private bool isDiscovering;
        /// <summary>
        /// Busy marker for ParseScannedRegister. It is set while one register is built and added,
        /// and both the next line and the DISCOVER:END handling wait on it.
        /// </summary>
        private bool isSavingRegister;
        /// <summary>
        /// During the scan this is a position in _selectedBaudrates. During discovery
        /// SendDiscoveryStart overwrites it with the index JalvirixMbus gives for the meter's top
        /// baudrate, which ParseScannedRegister turns back into a rate. The two numbering schemes
        /// need not match.
        /// </summary>
        private int currentBaudrateIndex;
        /// <summary>
        /// Position in _scannedMeters of the meter being discovered. StartDiscover resets it to 0.
        /// InfoReceived advances it on DISCOVER:END, or WaitDiscoverEnd does on timeout, and
        /// discovery ends when it reaches the last index.
        /// </summary>
        private int currentDiscoveringMeter;
        /// <summary>
        /// Mode taken from the radio buttons at the Scan click. Discovery commands,
        /// register-to-meter matching and MbusDevice.IsPrimary on save all read this copy.
        /// </summary>
        private MbusScanMode scanMode;
        /// <summary>
        /// Running count of register lines. ParseScannedRegister adds one per line and takes it
        /// back when the line fails to parse.
        /// </summary>
        private int lineReceived;

        /// <summary>
        /// Largest number of devices SaveChanges accepts; 0 or less turns the check off.
        /// </summary>
        private int _meterLimits;
        /// <summary>
        /// Largest number of saved registers SaveChanges accepts, summed over all enabled meters; 0
        /// or less turns the check off.
        /// </summary>
        private int _regLimits;

        /// <summary>
        /// Thread running WaitConnection, created anew on each Scan click.
        /// </summary>
        private Thread scanningTimeout;

        /// <summary>
        /// Meters found by the scan, in the order they were first seen. Row Tags in dgv_mbusMeters
        /// and MeterIndex values in _tempRegisters are positions in this list, so entries are
        /// replaced in place rather than removed or reordered. Cancel sets it to null.
        /// </summary>
        public List<MbusScannedMeter> _scannedMeters;

        /// <summary>
        /// Registers from every DISCOVER:TYPE line. Each is linked to its meter by MeterIndex, or
        /// to -1 when no meter matched. The grid rows hold these same objects, so ticking a
        /// register row changes Enabled here.
        /// </summary>
        public List<MbusRegister> _tempRegisters;

        /// <summary>
        /// Copies of the enabled registers made on save, with MeterIndex renumbered to positions in
        /// _mbusDevices.
        /// </summary>
        public List<MbusRegister> _savedRegisters;

        /// <summary>
        /// Devices that SaveChanges builds from the enabled meters, one per meter, for the caller
        /// to read; null after Cancel.
        /// </summary>
        public List<MbusDevice> _mbusDevices;
        /// <summary>
        /// Save mode picked by the three save radio buttons: 0, 1 or 2, set in SaveChanges.
        /// </summary>
        public int exportMode;
        #endregion

        #region EVENTS

        /// <summary>
        /// Runs after the constructor, once the controls exist. The meter list is created here, and
        /// b_scanStart_Click relies on it. LoadScanConfig runs after the InitializeComponent
        /// defaults, so the saved mode and baudrates replace them. A change of mode radio here
        /// raises CheckedChanged, which sets whether the address range can be edited.
        /// </summary>
        private void frmDiscoverMBUS_Load(object sender, EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            // Comm events arrive off the UI thread, so every handler below updates controls
            // through Invoke.
            _mComm.NewCommMessage += InfoReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            // Removing the handlers on close keeps later messages from _mComm, which the caller
            // passed in, out of a closed form.
            FormClosed += (s, ev) =>
            {
                _mComm.NewCommMessage -= InfoReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            };
            _scannedMeters = new List<MbusScannedMeter>();
            dgv_registers.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            SetCustomTooltips();
            SetOEMResources();
            LoadScanConfig();
            ShowHideControls();
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Only stores its arguments and builds the controls; the comm handlers and the config are
        /// applied in Load. scanConfig is kept by reference, so SaveScanConfig and
        /// b_advParams_Click write into the caller's object until b_default_Click replaces it.
        /// meterLimit and regLimits feed the checks in SaveChanges.
        /// </summary>
        public frmDiscoverMbus(V6CommObject mComm, int meterLimit, int regLimits, int baudRate, IntesisProject myProject, MBUSConfigScan scanConfig, bool showAllParams)
        {
            // Owner must be set before InitializeComponent so the form is parented to the main
            // window.
            Owner = Program.GetMainForm(null);
            _mComm = mComm;
            _meterLimits = meterLimit;
            _regLimits = regLimits;
            _baudrate = baudRate;
            _myProject = myProject;
            _scanConfig = scanConfig;
            _showAllParams = showAllParams;

            InitializeComponent();

            // Register GoogleAnalytics events associated with this page
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// The selection highlight of both grids, for rows and cells alike, uses
        /// JalvirixOem.CorporativeColor.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_registers.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_registers.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_mbusMeters.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_mbusMeters.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// The three mode radio buttons share one tooltip text, and the six baudrate boxes share
        /// another.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_scanMBUS.SetToolTip(rb_primary, QuameTix.Properties.Resources.tooltip_mbusScan_rb_primary);
            tt_scanMBUS.SetToolTip(rb_secondary, QuameTix.Properties.Resources.tooltip_mbusScan_rb_primary);
            tt_scanMBUS.SetToolTip(rb_singleAddress, QuameTix.Properties.Resources.tooltip_mbusScan_rb_primary);
            tt_scanMBUS.SetToolTip(nb_startRange, QuameTix.Properties.Resources.tooltip_mbusScan_nb_startRange);
            tt_scanMBUS.SetToolTip(nb_endRange, QuameTix.Properties.Resources.tooltip_mbusScan_nb_endRange);
            tt_scanMBUS.SetToolTip(cb_baudrate300, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(cb_baudrate600, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(cb_baudrate1200, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(cb_baudrate2400, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(cb_baudrate4800, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(cb_baudrate9600, QuameTix.Properties.Resources.tooltip_mbusScan_cb_baudrate);
            tt_scanMBUS.SetToolTip(b_advParams, QuameTix.Properties.Resources.tooltip_mbusScan_b_advParams);
            tt_scanMBUS.SetToolTip(b_scanStart, QuameTix.Properties.Resources.tooltip_mbusScan_b_scanStart);
            tt_scanMBUS.SetToolTip(b_scanStop, QuameTix.Properties.Resources.tooltip_mbusScan_b_scanStop);
            tt_scanMBUS.SetToolTip(nb_discoverDelay, QuameTix.Properties.Resources.tooltip_mbusScan_nb_discoverDelay);
            tt_scanMBUS.SetToolTip(nb_maxSignalsImport, QuameTix.Properties.Resources.tooltip_mbusScan_nb_maxSignalsImport);
            tt_scanMBUS.SetToolTip(cb_addDifVif, QuameTix.Properties.Resources.tooltip_mbusScan_cb_addDifVif);
            tt_scanMBUS.SetToolTip(rb_saveReplaceSignals, QuameTix.Properties.Resources.tooltip_mbusScan_rb_saveReplaceSignals);
            tt_scanMBUS.SetToolTip(rb_saveReplace, QuameTix.Properties.Resources.tooltip_mbusScan_rb_saveReplace);
            tt_scanMBUS.SetToolTip(rb_saveAdd, QuameTix.Properties.Resources.tooltip_mbusScan_rb_saveAdd);
            tt_scanMBUS.SetToolTip(cb_scaleConv, Resources.tooltip_mbusScan_cb_scaleConv);
            tt_scanMBUS.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_scanMBUS.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Copies _scanConfig into the controls. A Mode other than PRIMARY or SECONDARY selects the
        /// single-address radio. The address boxes take StartAddress and EndAddress as they are,
        /// and InitializeComponent gives both boxes a Maximum of 250.
        /// </summary>
        private void LoadScanConfig()
        {
            if (_scanConfig.Mode == MbusScanMode.PRIMARY)
            {
                rb_primary.Checked = true;
            }
            else if (_scanConfig.Mode == MbusScanMode.SECONDARY)
            {
                rb_secondary.Checked = true;
            }
            else
            {
                rb_singleAddress.Checked = true;
            }
            nb_startRange.Value = _scanConfig.StartAddress;
            nb_endRange.Value = _scanConfig.EndAddress;
            if (_scanConfig.Baudrates.Contains(300))
            {
                cb_baudrate300.Checked = true;
            }
            if (_scanConfig.Baudrates.Contains(600))
            {
                cb_baudrate600.Checked = true;
            }
            if (_scanConfig.Baudrates.Contains(1200))
            {
                cb_baudrate1200.Checked = true;
            }
            if (_scanConfig.Baudrates.Contains(2400))
            {
                cb_baudrate2400.Checked = true;
            }
            if (_scanConfig.Baudrates.Contains(4800))
            {
                cb_baudrate4800.Checked = true;
            }
            if (_scanConfig.Baudrates.Contains(9600))
            {
                cb_baudrate9600.Checked = true;
            }
        }

        /// <summary>
        /// Shows the scale conversion option only for projects with the MBS internal protocol
        /// </summary>
        private void ShowHideControls()
        {
            // Scale conversion applies only to projects whose internal protocol is MBS.
            cb_scaleConv.Visible = (_myProject._internalProtocol == Internal_Protocol.MBS);
        }
        #endregion

        #region THREAD FUNCTIONS
        /// <summary>
        /// Callable from any thread. Off the UI thread it calls itself again through Invoke, which
        /// waits until the UI thread has run it. On the UI thread it sets the text and repaints at
        /// once with Update.
        /// </summary>
        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = SetTextInLabel;
                Invoke(d, l, text);
                return;
            }
            l.Text = text;
            l.Update();
        }

        /// <summary>
        /// Switches pb_scan to a moving bar for discovery, where no percentage arrives.
        /// StartDiscover calls it on the comm thread, so it routes through Invoke.
        /// </summary>
        public void StartMarqueeProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = StartMarqueeProgressBar;
                Invoke(d, pb);
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                // The value and speed only matter for how the bar looks. Discovery has no percent,
                // so it runs as a marquee.
                pb.Value = 20;
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;
                pb.Enabled = true;
                pb.Update();
            }
        }

        /// <summary>
        /// Called with the percentage parsed from a BUSSCAN:STATUS line. Any exception in here,
        /// such as currentBaudrateIndex falling outside _selectedBaudrates, is logged and dropped
        /// so message handling goes on.
        /// </summary>
        private void SetProgressBarValue(MetroProgressBar pb, int value)
        {
            try
            {
                if (pb.InvokeRequired)
                {
                    SetProgressBarValueCallback d = SetProgressBarValue;
                    Invoke(d, pb, value);
                }
                else
                {
                    // Uses currentBaudrateIndex from the comm thread, which sends this call
                    // through Invoke, so the label shows the baudrate being scanned.
                    l_scanInfo.Text = string.Format(Resources.text_scanning, _selectedBaudrates[currentBaudrateIndex].ToString());
                    pb.Value = value;
                    l_percentScan.Text = value.ToString() + " %";
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Sets colour, Enabled and Visible of a control from any thread. Callers pass the
        /// control's own colour or pb_scan's, so the change that shows is mostly Enabled and
        /// Visible.
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = SetControlProperties;
                Invoke(d, ctrl, backColor, enabled, visible);
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Appends a prepared row from any thread; used for meter rows as BUSSCAN:TYPE lines
        /// arrive.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d = AddRowInDataGridView;
                Invoke(d, dgv, dgvRow);
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }

        /// <summary>
        /// Selects row 0 from any thread; an empty grid is left with no selection.
        /// </summary>
        public void SelectFirstItem(DataGridView dgv)
        {
            if (dgv.InvokeRequired)
            {
                SelectFirstItemCallback d = SelectFirstItem;
                Invoke(d, dgv);
            }
            else
            {
                if (dgv.Rows.Count > 0)
                {
                    dgv.Rows[0].Selected = true;
                }
            }
        }
        #endregion

        #region SCANNING CODE
        /// <summary>
        /// Needs a live connection and otherwise only warns. It clears the previous results and
        /// grids before checking that a baudrate is ticked, so pressing Scan with none ticked still
        /// empties the lists. With at least one rate it sends BUSSCAN for the lowest ticked rate,
        /// locks the configuration and starts the 500 ms confirmation wait.
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                isCancelled = false;
                ClearControls();
                // Cleared rather than replaced; the emptied meter grid no longer holds row Tags
                // that point into it.
                _scannedMeters.Clear();
                _tempRegisters = new List<MbusRegister>();
                _selectedBaudrates = new List<int>();
                // Index 0 is the lowest ticked rate, because MountBaudratesArray adds rates in
                // ascending order.
                currentBaudrateIndex = 0;
                MountBaudratesArray();

                // Scanning mode
                if (rb_primary.Checked)
                {
                    scanMode = MbusScanMode.PRIMARY;
                }
                else if (rb_secondary.Checked)
                {
                    scanMode = MbusScanMode.SECONDARY;
                }
                else
                {
                    scanMode = MbusScanMode.TEST;
                }

                // Controls validation
                if (_selectedBaudrates.Count == 0)
                {
                    MetroMessageBox.Show(this, Resources.msg_selectBaudrate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                startScan = true;
                l_percentScan.Text = "0 %";
                l_scanInfo.Text = Resources.text_initializingScan;
                lbl_numMeters.Text = "0 / 0";
                lbl_numReg.Text = "0 / 0";
                pb_scan.Value = 0;
                // The command is sent before the controls are locked, and startScan is set before
                // it so the OK reply is recognised.
                StartScanAtBaudrate(_selectedBaudrates[currentBaudrateIndex]);
                ArrangeControls(true);

                // Started after the command is sent, so the 500 ms wait in WaitConnection counts
                // from the send. As a background thread it does not keep the process running.
                scanningTimeout = new Thread(WaitConnection);
                scanningTimeout.IsBackground = true;
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reads the radio buttons rather than scanMode. They sit in p_configuration, which
        /// ArrangeControls(true) disables during the scan, so both agree while a scan runs.
        /// </summary>
        private void StartScanAtBaudrate(int baudrate)
        {
            if (rb_primary.Checked)
            {
                SendBuscanStart(MbusScanMode.PRIMARY, baudrate);
            }
            else if (rb_secondary.Checked)
            {
                SendBuscanStart(MbusScanMode.SECONDARY, baudrate);
            }
            else if (rb_singleAddress.Checked)
            {
                SendBuscanStart(MbusScanMode.TEST, baudrate);
            }
        }

        /// <summary>
        /// Appends the ticked rates in ascending order; for example, 600 and 9600 ticked gives
        /// [600, 9600]. The scan visits them in this order.
        /// </summary>
        private void MountBaudratesArray()
        {
            // The validations of baudrates are made when clicking on the Scan button
            if (cb_baudrate300.Checked)
            {
                _selectedBaudrates.Add(300);
            }
            if (cb_baudrate600.Checked)
            {
                _selectedBaudrates.Add(600);
            }
            if (cb_baudrate1200.Checked)
            {
                _selectedBaudrates.Add(1200);
            }
            if (cb_baudrate2400.Checked)
            {
                _selectedBaudrates.Add(2400);
            }
            if (cb_baudrate4800.Checked)
            {
                _selectedBaudrates.Add(4800);
            }
            if (cb_baudrate9600.Checked)
            {
                _selectedBaudrates.Add(9600);
            }
        }

        /// <summary>
        /// Builds one BUSSCAN command and sends it. For example, primary mode with range 1 to 250
        /// at 2400 baud, a Timeouts entry of 2000 and TimeInterframe 100 gives
        /// "1MU:CMD:BUSSCAN,P,1,250,2400,2000,100". With _showAllParams, SndNke true and AppRes
        /// false, ",1,0" is added. The scanMode parameter hides the field of the same name.
        /// </summary>
        private void SendBuscanStart(MbusScanMode scanMode, int baudrate)
        {
            string message = "";
            int index = JalvirixMbus.GetBaudrateIndex(baudrate);
            string strBaudrate = baudrate.ToString();
            // Timeouts is indexed by the position of the baudrate in JalvirixMbus order, not by the
            // rate itself.
            string timeout = _scanConfig.Timeouts[index].ToString();
            string timeInterFrame = _scanConfig.TimeInterframe.ToString();
            // These flags go out as 1 or 0.
            int deepScan = _scanConfig.DeepScan ? 1 : 0;
            int sndNke = _scanConfig.SndNke ? 1 : 0;
            int appRes = _scanConfig.AppRes ? 1 : 0;

            switch (scanMode)
            {
                case MbusScanMode.PRIMARY:
                    message = "1MU:CMD:BUSSCAN,P," + nb_startRange.Value.ToString() + "," +
                        nb_endRange.Value.ToString() + "," + strBaudrate + "," + timeout + "," + timeInterFrame;
                    break;
                case MbusScanMode.SECONDARY:
                    message = "1MU:CMD:BUSSCAN,S," + strBaudrate + "," + timeout + "," + timeInterFrame + "," + deepScan.ToString();
                    break;
                case MbusScanMode.TEST:
                    message = "1MU:CMD:BUSSCAN,T," + strBaudrate + "," + timeout + "," + timeInterFrame;
                    break;
            }
            // The two extra flags are appended only when every parameter is shown, so the device
            // gets the shorter command form otherwise.
            if (_showAllParams)
            {
                message = message + "," + sndNke.ToString() + "," + appRes.ToString();
            }
            _mComm.SendString(message, true);
        }

        /// <summary>
        /// Builds and sends the DISCOVER command for one meter. Baudrates.Max needs at least one
        /// rate in the meter's list, because LINQ Max throws on an empty sequence. Version and
        /// Medium go out as uppercase hex with no padding, so Version 26 becomes "1A" and Medium 7
        /// becomes "7". This matches the hex parsing in ParseScannedRegister.
        /// </summary>
        private void SendDiscoveryStart(MbusScanMode scanMode, int meterIndex)
        {
            string message = "";
            // We get the maximum baudrate of the meter
            int baudrateMax = _scannedMeters[meterIndex].Baudrates.Max();
            int index = JalvirixMbus.GetBaudrateIndex(baudrateMax);
            string strBaudrate = baudrateMax.ToString();
            // Discovery talks to each meter at the highest baudrate it answered at.
            // currentBaudrateIndex is set to that index so the primary-mode matching in
            // ParseScannedRegister looks up the same baudrate.
            currentBaudrateIndex = index;
            string timeout = _scanConfig.Timeouts[index].ToString();
            string timeInterFrame = _scanConfig.TimeInterframe.ToString();
            int resetSubcode;
            if (!_scanConfig.ResetSubcode)
            {
                // 65535 is sent in place of a subcode when reset subcode is turned off in the
                // advanced parameters.
                resetSubcode = 65535;
            }
            else
            {
                resetSubcode = _scanConfig.ResetSubcodeValue;
            }
            // User-set pause, in seconds, before each DISCOVER command. It runs on the calling
            // thread, which can be the comm event thread or the timeout thread.
            Thread.Sleep((int)nb_discoverDelay.Value * 1000);
            switch (scanMode)
            {
                case MbusScanMode.PRIMARY:
                    message = "1MU:CMD:DISCOVER,P," + _scannedMeters[meterIndex].Address.ToString() + "," +
                        strBaudrate + "," + timeout + "," + timeInterFrame + "," + resetSubcode.ToString();
                    break;
                case MbusScanMode.SECONDARY:
                    message = "1MU:CMD:DISCOVER,S," + _scannedMeters[meterIndex].Identifier.ToString() + "," +
                        _scannedMeters[meterIndex].Man + "," + _scannedMeters[meterIndex].Version.ToString("X") + "," +
                        _scannedMeters[meterIndex].Medium.ToString("X") + "," + strBaudrate + "," +
                        timeout + "," + timeInterFrame + "," + resetSubcode.ToString();
                    break;
                // Single-address mode is discovered with the primary command, by address.
                case MbusScanMode.TEST:
                    message = "1MU:CMD:DISCOVER,P," + _scannedMeters[meterIndex].Address.ToString() + "," +
                        strBaudrate + "," + timeout + "," + timeInterFrame + "," + resetSubcode.ToString();
                    break;
                default:
                    return;
            }
            _mComm.SendString(message, true);
        }

        /// <summary>
        /// Empties both grids and disables Save. ArrangeControls enables Save again only when
        /// register rows exist.
        /// </summary>
        private void ClearControls()
        {
            dgv_registers.Rows.Clear();
            dgv_mbusMeters.Rows.Clear();
            b_save.Enabled = false;
        }

        /// <summary>
        /// Runs on a background thread. If the device has not confirmed the scan start within 500
        /// ms, the scan is stopped and the controls are restored.
        /// </summary>
        private void WaitConnection()
        {
            // Fixed wait for the device's OK to BUSSCAN; InfoReceived sets isScanning when the OK
            // arrives.
            Thread.Sleep(500);

            // When the OK came in time, isScanning is already true and nothing happens.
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
        /// Runs off the UI thread. Invoke waits until the message box is closed, so Disconnect is
        /// called only after the user dismisses it.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            // The sender carries the loss message. An empty one skips the dialog, but the link is
            // still closed.
            var message = sender.ToString();
            if (message != "")
            {
                Invoke((MethodInvoker)(() =>
                                       {
                                           MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                       }));
            }

            _mComm?.Disconnect();
        }

        /// <summary>
        /// Also called from the timeout thread. SetControlProperties sends UI changes through
        /// Invoke.
        /// </summary>
        private void StopScanning()
        {
            // isScanning is cleared before STOPBUSSCAN is sent, so InfoReceived ignores any
            // BUSSCAN lines that still come in.
            isScanning = false;
            _mComm.SendString("1MU:CMD:STOPBUSSCAN", true);
            ArrangeControls(false);
        }

        private void StopDiscovering()
        {
            isDiscovering = false;
            // Sets threadAborted as well so a waiting WaitDiscoverEnd exits without starting the
            // next meter.
            threadAborted = true;
            _mComm.SendString("1MU:CMD:STOPDISCOVER", true);
            ArrangeControls(false);
        }

        /// <summary>
        /// With true it locks the configuration and the meter grid while a scan runs. With false it
        /// unlocks them, hides the progress bar and its labels, and enables Save when register rows
        /// are shown.
        /// </summary>
        private void ArrangeControls(bool scan)
        {
            if (scan)
            {
                SetControlProperties(b_save, b_save.BackColor, false, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
                SetControlProperties(p_configuration, p_configuration.BackColor, false, true);
                SetControlProperties(dgv_mbusMeters, dgv_mbusMeters.BackColor, false, true);
                SetControlProperties(b_default, b_default.BackColor, false, true);
            }
            else
            {
                // At the end of discovery this runs before LoadMetersInDataGrid fills
                // dgv_registers, which was cleared when the scan started, so Save is enabled
                // separately there.
                if (dgv_registers.Rows.Count > 0)
                {
                    SetControlProperties(b_save, b_save.BackColor, true, true);
                }
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
                SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
                SetControlProperties(p_configuration, p_configuration.BackColor, true, true);
                SetControlProperties(dgv_mbusMeters, dgv_mbusMeters.BackColor, true, true);
                SetControlProperties(b_default, b_default.BackColor, true, true);
            }
        }

        /// <summary>
        /// Handler for NewCommMessage; sender carries the raw text. It runs on the comm thread, so
        /// every sleep, Invoke and discovery delay called from here holds up the handling of later
        /// messages.
        /// </summary>
        private void InfoReceived(object sender, EventArgs e)
        {

            // One notification can hold several CRLF-separated lines, and each one is checked
            // against every state below. startScan and startDiscover mark that an OK/ERR reply to
            // the last command is still expected.
            var lines = Regex.Split(sender.ToString(), "\r\n");
            foreach (var line in lines)
            {
                //  Scan start response
                if (startScan && line.Contains("1MU:CMD:OK"))
                {
                    StartScanning();
                    startScan = false;
                }
                else if (startScan && line.Contains("1MU:CMD:ERR"))
                {
                    // Invoke keeps the comm thread waiting until the message box is closed, and
                    // only then is STOPBUSSCAN sent.
                    Invoke((MethodInvoker)(() =>
                                           {
                                               MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_fj_scanInitFail, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                           }));
                    StopScanning();
                }
                // Scanned meter received
                if (isScanning && line.Contains("CMD:BUSSCAN:TYPE"))
                {
                    bool newMeter = false;
                    MbusScannedMeter meter;
                    // ParseScannedMeter gets the baudrate list, the current index and the meter
                    // list, and reports whether the line gave a new meter. A true result with
                    // newMeter false adds no row.
                    if (JalvirixMbus.ParseScannedMeter(line, out meter, _selectedBaudrates, _scannedMeters, currentBaudrateIndex, out newMeter))
                    {
                        if (newMeter)
                        {
                            // CreateRowFromMeter tags the row with the meter's IndexOf position in
                            // _scannedMeters, which the selection and checkbox handlers read
                            // later.
                            AddRowInDataGridView(dgv_mbusMeters, CreateRowFromMeter(meter));
                            // During the scan every row is a new meter, so found and selected are
                            // both the row count.
                            SetTextInLabel(lbl_numMeters, $"{dgv_mbusMeters.Rows.Count} / {dgv_mbusMeters.Rows.Count}");
                        }
                    }
                }
                // Scan progress received
                if (line.Contains("1MU:CMD:BUSSCAN:STATUS"))
                {
                    UpdateScanProgressBar(line);
                }
                // Scan end response
                if (isScanning && line.Contains("CMD:BUSSCAN:END"))
                {
                    // Each BUSSCAN:END moves on to the next selected baudrate. Discovery only
                    // starts after the last one ends, and only when the user has not cancelled and
                    // at least one meter was found.
                    if (currentBaudrateIndex < _selectedBaudrates.Count - 1)
                    {
                        // With 300, 2400 and 9600 ticked, the first END moves the index from 0 to
                        // 1 and sends BUSSCAN at 2400. The second END moves it to 2 for 9600, and
                        // the third takes the else branch.
                        currentBaudrateIndex++;
                        StartScanAtBaudrate(_selectedBaudrates[currentBaudrateIndex]);
                    }
                    else
                    {
                        isScanning = false;
                        startScan = false;
                        // Start discover
                        if (!isCancelled && StartDiscover())
                        {
                            // Set before the command goes out, so the device's OK is read as the
                            // discovery confirmation. Before sending, DiscoverThisMeter sleeps on
                            // this thread for 200 ms plus the delay box value.
                            startDiscover = true;
                            DiscoverThisMeter(currentDiscoveringMeter);
                        }
                        else
                        {
                            ArrangeControls(false);
                        }

                    }
                }
                // Discover start response
                if (startDiscover && line.Contains("1MU:CMD:OK"))
                {
                    // Only the first meter's discovery passes through startDiscover; for later
                    // meters isDiscovering stays true from this point.
                    startDiscover = false;
                    isDiscovering = true;
                }
                else if (startDiscover && line.Contains("1MU:CMD:ERR"))
                {
                    Invoke((MethodInvoker)(() =>
                    {
                        MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_fj_scanInitFail, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }));
                    // Also sets threadAborted, so the waiting WaitDiscoverEnd ends without moving
                    // on to the next meter.
                    StopDiscovering();
                }

                // Discovered meter received
                if (isDiscovering && line.Contains("CMD:DISCOVER:TYPE"))
                {
                    // The register is stored with its MeterIndex and shown once discovery ends.
                    ParseScannedRegister(line);
                }

                // Discover end response
                if (isDiscovering && line.Contains("CMD:DISCOVER:END"))
                {
                    // A DISCOVER:END came in while the timeout thread was still waiting.
                    // threadAborted makes it leave its loop without moving on to the next meter
                    // itself, so the same meter is not advanced twice. The 100 ms sleep gives it
                    // one loop step to notice the flag.
                    if (discoverEndTimeout != null && discoverEndTimeout.IsAlive)
                    {
                        threadAborted = true;
                        Thread.Sleep(100);
                    }

                    // Gives a register line that is still being stored time to finish before the
                    // list is sorted or the next meter starts.
                    if (isSavingRegister)
                    {
                        Thread.Sleep(100);
                    }
                    // Discover process ok
                    if (currentDiscoveringMeter == _scannedMeters.Count - 1)
                    {
                        isDiscovering = false;
                        ArrangeControls(false);
                        // The second OrderBy replaces the first, so the final order is by RegNum.
                        // Ties keep their MeterIndex order because LINQ ordering is stable.
                        _tempRegisters = _tempRegisters.OrderBy(x => x.MeterIndex).OrderBy(x => x.RegNum).ToList();
                        // LoadMetersInDataGrid clears and fills dgv_registers directly, so it must
                        // run on the UI thread.
                        Invoke((MethodInvoker)(() =>
                                               {
                                                   LoadMetersInDataGrid();
                                               }));
                        if (_scannedMeters.Count > 0)
                        {
                            SetControlProperties(b_save, b_save.BackColor, true, true);
                        }
                        SetTextInLabel(l_scanInfo, "Scan Finished");
                    }
                    else
                    {
                        // Discover next meter
                        currentDiscoveringMeter++;
                        // DiscoverThisMeter and its sleeps run on this comm thread, so the next
                        // meter's command goes out before this handler returns.
                        DiscoverThisMeter(currentDiscoveringMeter);
                    }
                }
            }
        }

        /// <summary>
        /// Parser for progress lines. A line with no '=' or with a non-numeric value throws here,
        /// and InfoReceived does not catch that exception.
        /// </summary>
        private void UpdateScanProgressBar(string line)
        {
            // The status line carries "...=NN" followed by one trailing character, which is cut
            // off before the number is parsed.
            string progress = line.Split('=')[1];
            int percent = Convert.ToInt32(progress.Substring(0, progress.Length - 1));
            SetProgressBarValue(pb_scan, percent);
        }

        /// <summary>
        /// threadAborted is cleared before the new timeout thread starts; otherwise the thread
        /// would quit at once. The thread starts before the command, so its countdown also covers
        /// the nb_discoverDelay pause. With the default 2 s, 2 of the 12.3 s in the WaitDiscoverEnd
        /// example pass before DISCOVER is sent. When cancelled, no thread starts and no command is
        /// sent.
        /// </summary>
        private void DiscoverThisMeter(int meterIndex)
        {
            if (!isCancelled)
            {
                // To wait for the possible NAK to meters which do not support RRSCI
                Thread.Sleep(200);
                threadAborted = false;
                discoverEndTimeout = new Thread(WaitDiscoverEnd);
                discoverEndTimeout.Start();
                SendDiscoveryStart(scanMode, meterIndex);
            }
        }

        /// <summary>
        /// Timeout thread for the meter under discovery, replaced for each meter. InfoReceived
        /// checks IsAlive to know whether the thread must be told to stand down.
        /// </summary>
        private Thread discoverEndTimeout;
        /// <summary>
        /// Tells the running WaitDiscoverEnd to leave its loop without advancing. StopDiscovering
        /// and the DISCOVER:END handling set it, and DiscoverThisMeter clears it before each new
        /// thread.
        /// </summary>
        private bool threadAborted;
        /// <summary>
        /// This function is used when the communicator doesn't send the message CMD:DISCOVER:END, so it continues with the
        /// following meter or sends the message which indicates that the scanning has finished.
        /// </summary>
        private void WaitDiscoverEnd()
        {
            try
            {
                // Meter index captured at the start for the log line, because the shared index can
                // move on while this thread waits.
                int numMeter = currentDiscoveringMeter;
                int baudrateIndex = JalvirixMbus.GetBaudrateIndex(_scannedMeters[numMeter].Baudrates.Max());
                // Scanning timeout
                int timeout = _scanConfig.Timeouts[baudrateIndex];
                // Timeout between frames
                int timeInterFrame = _scanConfig.TimeInterframe;
                // Bus delay in ms. This is set as a constant value, and it is aditionally added to the delays configured:
                int busDelay = 10000;
                int counter = 0; // 1 could be 0,1 seconds
                int time = timeInterFrame * 3 + timeout + busDelay;
                // Waits in 100 ms steps, so counter counts tenths of a second. For example,
                // timeInterFrame 100, timeout 2000 and the 10000 ms bus delay give time = 100*3 +
                // 2000 + 10000 = 12300, which is 123 steps, about 12.3 s. Every register line sets
                // threadReset, which starts the count again, so the wait runs from the last line
                // received.
                while (!threadAborted && isDiscovering && counter < (time / 100))
                {
                    try
                    {
                        if (Thread.CurrentThread.IsAlive && Thread.CurrentThread.ThreadState == ThreadState.Running && !threadAborted)
                        {
                            Thread.Sleep(100);
                        }
                        if (threadReset)
                        {
                            threadReset = false;
                            counter = 0;
                        }

                        counter++;
                    }
                    catch (ThreadAbortException ex)
                    {
                        SessionLog.WriteError(ex);
                        //Thread was aborted
                    }
                }

                // Reached when the wait expired with no DISCOVER:END and nothing stopped it. This
                // repeats the end-of-discovery branch of InfoReceived so the run still moves to
                // the next meter or finishes.
                if (isDiscovering && !threadAborted)
                {
                    SessionLog.WriteWarning("\"DISCOVER:END\" not recieved for meter " + numMeter.ToString() + ", continuing with the next meter (if required).", ActionTypes.Application);
                    // Discover process ok
                    if (currentDiscoveringMeter == _scannedMeters.Count - 1)
                    {
                        isDiscovering = false;
                        ArrangeControls(false);
                        _tempRegisters = _tempRegisters.OrderBy(x => x.MeterIndex).OrderBy(x => x.RegNum).ToList();
                        Invoke((MethodInvoker)(() =>
                        {
                            LoadMetersInDataGrid();
                        }));
                        if (_scannedMeters.Count > 0)
                        {
                            SetControlProperties(b_save, b_save.BackColor, true, true);
                        }
                        SetTextInLabel(l_scanInfo, "Scan Finished");
                    }
                    else
                    {
                        // Discover next meter
                        currentDiscoveringMeter++;
                        // Starts the next meter from this thread, which creates the next timeout
                        // thread; this thread then ends.
                        DiscoverThisMeter(currentDiscoveringMeter);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the thread ends without starting the next meter.
                SessionLog.WriteError("Error in WaitDiscoverEnd() method ", ex);
            }
        }

        /// <summary>
        /// Called on the device's OK to BUSSCAN. From here on, BUSSCAN:TYPE and BUSSCAN:END lines
        /// are handled, and the progress bar and its labels are shown.
        /// </summary>
        private void StartScanning()
        {
            isScanning = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
        }

        /// <summary>
        /// Returns false when the scan found no meter, so InfoReceived only unlocks the controls.
        /// Otherwise it sets isDiscovering, switches the bar to marquee and points at meter 0.
        /// </summary>
        private bool StartDiscover()
        {
            if (_scannedMeters.Count() > 0)
            {
                isDiscovering = true;
                SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
                SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
                StartMarqueeProgressBar(pb_scan);
                currentDiscoveringMeter = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns one DISCOVER:TYPE line into an MbusRegister and links it to its meter. In primary
        /// and single-address mode the link is the first meter with the line's address that
        /// answered at the baudrate now in use, so two meters sharing an address at different rates
        /// are told apart. In secondary mode it is the meter matching manufacturer, version,
        /// identifier and medium. FindIndex gives -1 when nothing matches.
        /// </summary>
        private void ParseScannedRegister(string line)
        {
            int meterAddress;
            string meterManufacturer;
            int meterVersion;
            string meterIdentifier;
            int meterMedium;
            try
            {
                // Restarts the WaitDiscoverEnd countdown, so a meter that keeps sending registers
                // is not cut off by the timeout.
                threadReset = true;
                // Counted before parsing; the catch takes the count back.
                lineReceived++;
                // Register lines can arrive from more than one thread. isSavingRegister is a
                // simple flag that makes each line wait until the previous one has been added to
                // _tempRegisters.
                while (isSavingRegister)
                {
                    Thread.Sleep(50);
                }

                // Set before the register is built and cleared after it is added, or in the catch,
                // so the flag is not left set when this method returns.
                isSavingRegister = true;
                MbusRegister reg = new MbusRegister();
                // Fields are split on ':' and the values start at index 4: address, identifier,
                // manufacturer, version (hex), medium (hex), register number, description, scale
                // and units. Lines with more than 14 fields also carry the tariff at 13 and
                // DIF/VIF at 16 and 17. A short or badly formed line throws and is only logged.
                string[] split = line.Split(':');
                meterAddress = -1;
                meterManufacturer = "";
                meterVersion = -1;
                meterIdentifier = "-1";
                meterMedium = -1;
                string tariff = "";
                string dif = "";
                string vif = "";
                meterAddress = Convert.ToInt32(TypeUtils.ParseParameter(split[4]));
                meterIdentifier = TypeUtils.ParseParameter(split[5]);
                meterManufacturer = TypeUtils.ParseParameter(split[6]);
                // Hex fields: for example, "1A" parses to 26, matching how SendDiscoveryStart
                // formats the same fields.
                meterVersion = Convert.ToInt32(TypeUtils.ParseParameter(split[7]), 16);
                meterMedium = Convert.ToInt32(TypeUtils.ParseParameter(split[8]), 16);
                // Any line of 14 or more fields takes this branch. A line of 14 to 17 fields has
                // no index 16 or 17, so it throws and the catch drops it.
                if (split.Length > 13)
                {
                    reg.HasAllParams = true;
                    tariff = TypeUtils.ParseParameter(split[13]);
                    dif = TypeUtils.ParseParameter(split[16]);
                    vif = TypeUtils.ParseParameter(split[17]);
                }
                reg.RegNum = Convert.ToInt32(TypeUtils.ParseParameter(split[9]));
                reg.Description = TypeUtils.ParseParameter(split[10]);
                reg.Scale = TypeUtils.ParseParameter(split[11]);
                // A trailing newline is trimmed from the units field before parsing.
                reg.Units = TypeUtils.ParseParameter(split[12].Trim('\n'));
                reg.Enabled = true;
                reg.Tariff = tariff;
                reg.Dif = dif;
                reg.Vif = vif;
                // IT MATCHES BASED ON ADDRESS OR ID, AS APPROPIATE, AND BAUDRATE IF IT IS PRIMARY SCAN
                if (scanMode == MbusScanMode.PRIMARY || scanMode == MbusScanMode.TEST)
                {
                    // SendDiscoveryStart set currentBaudrateIndex to the index of this meter's
                    // highest rate.
                    reg.MeterIndex = _scannedMeters.FindIndex(x => x.Address == meterAddress && (x.Baudrates.Contains(JalvirixMbus.GetBaudrateFromIndex(currentBaudrateIndex))));
                }
                else
                {
                    reg.MeterIndex = _scannedMeters.FindIndex(x => x.Man == meterManufacturer && x.Version == meterVersion && x.Identifier == meterIdentifier && x.Medium == meterMedium);
                }

                _tempRegisters.Add(reg);
                isSavingRegister = false;
            }
            catch (Exception ex)
            {
                // A malformed line is logged and skipped, and discovery goes on with the next
                // line.
                SessionLog.WriteError(ex);
                isSavingRegister = false;
                // The line is undone in the received count because no register was stored for it.
                lineReceived--;
            }

        }

        /// <summary>
        /// Set by every register line; WaitDiscoverEnd clears it and restarts its count.
        /// </summary>
        private bool threadReset;
        #endregion

        #region EDITING
        /// <summary>
        /// Asks for confirmation only while a scan or discovery runs; answering No keeps the dialog
        /// open and the run going. Otherwise it nulls the result lists and closes with Cancel.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            if (isScanning)
            {
                DialogResult result = MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    StopScanning();
                }
                else
                {
                    return;
                }
            }
            else if (isDiscovering)
            {
                DialogResult result = MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    StopDiscovering();
                }
                else
                {
                    return;
                }
            }
            // Set only after a Yes (or when nothing runs), so that a No lets the scan and the
            // discovery carry on where they were.
            isCancelled = true;
            // A caller that reads these after a Cancel gets null.
            _scannedMeters = null;
            _mbusDevices = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {

            if (SaveChanges())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns false to keep the dialog open. The steps run in order: export mode, signal limit
        /// for the shown meter, scale flag, scan config, device and register lists, then the meter
        /// and register limits. The config is written back before the last limit checks, so a save
        /// refused there still keeps the new scan settings.
        /// </summary>
        private bool SaveChanges()
        {
            _mbusDevices = new List<MbusDevice>();
            _savedRegisters = new List<MbusRegister>();
            List<int> baudrates = new List<int>();

            // Throws if no meter row is selected. numRegs is not used further in this method.
            int meterIndex = dgv_mbusMeters.SelectedRows[0].Index;
            int numRegs = _tempRegisters.Where(x => x.Enabled && x.MeterIndex == meterIndex).Count();

            // The first radio gives 0, the second gives 1, and otherwise the mode is 2.
            if (rb_saveReplaceSignals.Checked)
            {
                exportMode = 0;
            }
            else if (rb_saveReplace.Checked)
            {
                exportMode = 1;
            }
            else
            {
                exportMode = 2;
            }

            // Compares the register rows of the meter shown right now, not the total across
            // meters, with the import limit.
            if (dgv_registers.Rows.Count > nb_maxSignalsImport.Value)
            {
                // With the default limit of 25, a meter that shows 30 register rows is refused
                // here before anything is written.
                MetroMessageBox.Show(this, Resources.warning_maxSig, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Copied from the box even when ShowHideControls hides it; the box starts checked.
            IncludeScaleConv = cb_scaleConv.Checked;

            //// UPDATE SCAN CONFIG
            SaveScanConfig();

            //// SAVE SCANNED DEVICES AND REGISTERS
            for (int i = 0; i < _scannedMeters.Count; i++)
            {
                // Unticked meters produce neither a device nor registers.
                if (_scannedMeters[i].Enabled)
                {
                    MbusDevice device = new MbusDevice();
                    device.Enabled = true;
                    device.Address = _scannedMeters[i].Address;
                    device.Identifier = _scannedMeters[i].Identifier;
                    device.Manufacturer = _scannedMeters[i].Man;
                    device.SoftVersion = _scannedMeters[i].Version;
                    device.Medium = _scannedMeters[i].Medium;
                    // Named after the primary address; for example, address 5 gives "Meter_5".
                    device.Name = "Meter_" + _scannedMeters[i].Address.ToString();
                    // True for primary and single-address scans.
                    device.IsPrimary = (scanMode != MbusScanMode.SECONDARY);
                    _mbusDevices.Add(device);

                    // Gathers the distinct rates of the enabled meters; for example, meters at
                    // [2400] and [2400, 9600] give [2400, 9600].
                    foreach (int baudrate in _scannedMeters[i].Baudrates)
                    {
                        if (!baudrates.Contains(baudrate))
                        {
                            baudrates.Add(baudrate);
                        }
                    }
                    foreach (var register in _tempRegisters)
                    {
                        if (register.MeterIndex == i && register.Enabled)
                        {
                            // A copy, so that a save that fails the limit checks afterwards
                            // leaves the entry in _tempRegisters with its MeterIndex and Description.
                            var newReg = new MbusRegister { Description = register.Description, Scale = register.Scale, Units = register.Units, Exp = register.Exp, RegNum = register.RegNum, Tariff = register.Tariff, Dif = register.Dif, Vif = register.Vif, HasAllParams = register.HasAllParams, Enabled = register.Enabled };
                            // Position of the device just added. If meter 0 is unticked and meter
                            // 1 is ticked, meter 1's registers get MeterIndex 0.
                            newReg.MeterIndex = _mbusDevices.Count - 1;
                            //Add Tariff or Dif/Vif to Description if required
                            newReg.Description = UpdateDescriptionCells(newReg);
                            _savedRegisters.Add(newReg);
                        }
                    }
                }
            }

            // A limit of 0 or less means no limit. Both checks run after the lists are built, so
            // they count only enabled items.
            if (_meterLimits > 0 && _mbusDevices.Count > _meterLimits)
            {
                // For example, a limit of 10 with 12 enabled meters refuses the save.
                MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.error_maxIUAirUnits, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (_regLimits > 0 && _savedRegisters.Count > _regLimits)
            {
                MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.error_maxIUAirUnits, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Only a warning: if the meters use a different baudrate from the project, or more
            // than one, the save still goes ahead.
            if (baudrates.Count > 1 || !baudrates.TrueForAll(x => x == _baudrate))
            {
                // With _baudrate 2400, [2400] passes, while [2400, 9600] or [9600] warns. An empty
                // list passes, since TrueForAll is true on an empty list.
                MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.warning_MBUSDifferentBaudrates, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return true;
        }

        /// <summary>
        /// Saves the updated scan configuration and updates the configuration screen
        /// </summary>
        private void SaveScanConfig()
        {
            // Writes only the mode, the address range and the baudrates; b_advParams_Click writes
            // the advanced values. Baudrates is replaced by a new list.
            if (_scanConfig != null)
            {
                if (rb_primary.Checked)
                {
                    _scanConfig.Mode = MbusScanMode.PRIMARY;
                }
                else if (rb_secondary.Checked)
                {
                    _scanConfig.Mode = MbusScanMode.SECONDARY;
                }
                else if (rb_singleAddress.Checked)
                {
                    _scanConfig.Mode = MbusScanMode.TEST;
                }
                _scanConfig.StartAddress = (int)nb_startRange.Value;
                _scanConfig.EndAddress = (int)nb_endRange.Value;
                _scanConfig.Baudrates = new List<int>();
                if (cb_baudrate300.Checked)
                {
                    _scanConfig.Baudrates.Add(300);
                }
                if (cb_baudrate600.Checked)
                {
                    _scanConfig.Baudrates.Add(600);
                }
                if (cb_baudrate1200.Checked)
                {
                    _scanConfig.Baudrates.Add(1200);
                }
                if (cb_baudrate2400.Checked)
                {
                    _scanConfig.Baudrates.Add(2400);
                }
                if (cb_baudrate4800.Checked)
                {
                    _scanConfig.Baudrates.Add(4800);
                }
                if (cb_baudrate9600.Checked)
                {
                    _scanConfig.Baudrates.Add(9600);
                }
            }
        }

        /// <summary>
        /// Skipped during scan and discovery, while rows are still arriving. The row Tag is the
        /// meter's position in _scannedMeters.
        /// </summary>
        private void dgv_mbusMeters_SelectionChanged(object sender, EventArgs e)
        {
            if (!isScanning && !isDiscovering && dgv_mbusMeters.SelectedRows.Count > 0)
            {
                LoadMeterInfo((int)dgv_mbusMeters.SelectedRows[0].Tag);
            }
        }

        private void LoadMeterInfo(int selectedIndex)
        {
            dgv_registers.Rows.Clear();
            LoadRegistersInTable(selectedIndex);
        }

        /// <summary>
        /// Shows the registers whose MeterIndex equals meterIndex. The count label reads "ticked /
        /// shown", for example "4 / 6". It is updated per row and ends with the full count, and it
        /// stays unchanged for a meter with no registers.
        /// </summary>
        private void LoadRegistersInTable(int meterIndex)
        {
            List<MbusRegister> regs = _tempRegisters.Where(x => x.MeterIndex == meterIndex).ToList();
            int numSelected = _tempRegisters.Where(x => x.Enabled && x.MeterIndex == meterIndex).Count();
            foreach (MbusRegister reg in regs)
            {
                DataGridViewRow dgvRow = CreateRowFromRegister(reg);
                dgv_registers.Rows.Add(dgvRow);
                SetTextInLabel(lbl_numReg, $"{numSelected} / {dgv_registers.Rows.Count}");
            }
        }

        /// <summary>
        /// Cells follow the column order of dgv_registers: tick box, description, scale, units,
        /// tariff, DIF, VIF, register number. The row Tag is the MbusRegister object itself, and
        /// dgv_registers_CellValueChanged writes Enabled back to it.
        /// </summary>
        private DataGridViewRow CreateRowFromRegister(MbusRegister reg)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Tag = reg;
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            DataGridViewCell chkCell = new DataGridViewCheckBoxCell();
            chkCell.Value = reg.Enabled;
            row.Cells.Add(chkCell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = UpdateDescriptionCells(reg);
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = reg.Scale.ToString();
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = reg.Units.ToString();
            row.Cells.Add(cell);

            if (reg.HasAllParams)
            {
                cell = new DataGridViewTextBoxCell();
                cell.Value = reg.Tariff;
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = reg.Dif;
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = reg.Vif;
                row.Cells.Add(cell);
            }
            else
            {
                // Keeps eight cells per row, so the register number stays in the last column.
                for (int i = 0; i < 3; i++)
                {
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = "-";
                    row.Cells.Add(cell);
                }
            }

            cell = new DataGridViewTextBoxCell();
            // RegNum is zero-based, so the grid shows it plus one.
            cell.Value = (reg.RegNum + 1).ToString();
            row.Cells.Add(cell);

            return row;
        }

        /// <summary>
        /// Cells follow dgv_mbusMeters: tick box, name, address, identifier, manufacturer, version,
        /// medium and baudrates. Version is shown in decimal here, for example 26, while the
        /// commands carry it in hex.
        /// </summary>
        private DataGridViewRow CreateRowFromMeter(MbusScannedMeter meter)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Tag = _scannedMeters.IndexOf(meter);

            DataGridViewCell cell = new DataGridViewTextBoxCell();
            DataGridViewCell chkCell = new DataGridViewCheckBoxCell();
            chkCell.Value = meter.Enabled;
            row.Cells.Add(chkCell);

            cell.Value = meter.Name;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = meter.Address.ToString();
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = meter.Identifier;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = meter.Man;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = meter.Version.ToString();
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            // Medium is shown as the text that JalvirixMbus gives for the code.
            cell.Value = JalvirixMbus.GetMeterDescription(meter.Medium);
            row.Cells.Add(cell);

            string baudrates = GetStringFromBaudrates(meter.Baudrates);
            cell = new DataGridViewTextBoxCell();
            cell.Value = baudrates;
            row.Cells.Add(cell);

            return row;
        }

        /// <summary>
        /// Joins rates with '/'; for example, [300, 2400] gives "300/2400".
        /// </summary>
        private string GetStringFromBaudrates(List<int> baudrates)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int baudrate in baudrates)
            {
                sb.Append(baudrate.ToString() + "/");
            }
            // Drops the trailing "/". An empty baudrate list would make Substring throw, since the
            // length is 0.
            return sb.ToString().Substring(0, (sb.ToString().Count()) - 1);
        }

        /// <summary>
        /// Enables the meter grid and shows the registers of meter 0, whichever row is selected.
        /// </summary>
        private void LoadMetersInDataGrid()
        {
            SetControlProperties(dgv_mbusMeters, dgv_mbusMeters.BackColor, true, true);
            LoadMeterInfo(0);
        }

        private void dgvLoadData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits the checkbox straight away so CellValueChanged fires on click, not when the
            // cell is left.
            if (dgv_mbusMeters.IsCurrentCellDirty)
            {
                dgv_mbusMeters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Reacts only to checkbox cells of real rows, keeping _scannedMeters[m].Enabled in line
        /// with the tick.
        /// </summary>
        private void dgvLoadData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            if (dgv_mbusMeters[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                return;
            }

            // Each row carries its meter's position in _scannedMeters in Tag, so a sorted grid does not matter.
            var m = (int)dgv_mbusMeters.Rows[e.RowIndex].Tag;
            // The checkbox value is read from the current cell row with the edit already committed
            // by CurrentCellDirtyStateChanged. MbusScannedMeter is replaced by a copy with the new
            // Enabled value, not changed in place.
            var isChecked = Convert.ToBoolean(dgv_mbusMeters.Rows[dgv_mbusMeters.CurrentCell.RowIndex].Cells[0].Value.ToString());
            // m is -1 when IndexOf did not find the meter when the row was made.
            if (m != -1)
            {
                MbusScannedMeter scanMeter = new MbusScannedMeter(_scannedMeters[m]);
                scanMeter.Enabled = isChecked;
                _scannedMeters[m] = scanMeter;
                int numSelected = _scannedMeters.Where(x => x.Enabled).Count();
                // For example, unticking one of four meters shows "3 / 4".
                SetTextInLabel(lbl_numMeters, $"{numSelected} / {dgv_mbusMeters.Rows.Count}");
            }
        }

        /// <summary>
        /// Ends the edit on a tick-box click so CellValueChanged fires at once.
        /// </summary>
        private void dgv_registers_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                dgv_registers.EndEdit();
            }
        }

        /// <summary>
        /// Copies the tick of every shown row to its MbusRegister, then recounts for the selected
        /// meter. With no meter selected, SelectedRows[0] throws and the catch logs it.
        /// </summary>
        private void dgv_registers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 0 && e.RowIndex != -1)
                {
                    int meterIndex = (int)dgv_mbusMeters.SelectedRows[0].Tag;
                    // Each register row carries its register in Tag, so a sorted grid does not matter.
                    foreach (DataGridViewRow row in dgv_registers.Rows)
                    {
                        if (row.Cells[0].Value != null)
                            ((MbusRegister)row.Tag).Enabled = Convert.ToBoolean(row.Cells[0].Value);
                    }
                    int numSelected = _tempRegisters.Where(x => x.Enabled && x.MeterIndex == meterIndex).Count();
                    SetTextInLabel(lbl_numReg, $"{numSelected} / {dgv_registers.Rows.Count}");

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Exception raised on dgv_registers_CellValueChanged: ", ex);

            }
        }
        #endregion

        /// <summary>
        /// Stops the running phase but keeps the dialog and any results; unlike Cancel, it asks
        /// nothing.
        /// </summary>
        private void b_scanStop_Click(object sender, EventArgs e)
        {
            if (isScanning)
                StopScanning();
            else if (isDiscovering)
            {
                StopDiscovering();
            }
        }

        /// <summary>
        /// The address range is editable only in primary mode.
        /// </summary>
        private void rb_primary_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_primary.Checked)
            {
                nb_startRange.Enabled = true;
                nb_endRange.Enabled = true;
            }
            else
            {
                nb_startRange.Enabled = false;
                nb_endRange.Enabled = false;
            }
        }

        private void rb_secondary_CheckedChanged(object sender, EventArgs e)
        {
            // All three handlers test rb_primary, so the address range is editable only in primary
            // mode, whichever button raised the event.
            if (rb_primary.Checked)
            {
                nb_startRange.Enabled = true;
                nb_endRange.Enabled = true;
            }
            else
            {
                nb_startRange.Enabled = false;
                nb_endRange.Enabled = false;
            }
        }

        private void rb_singleAddress_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_primary.Checked)
            {
                nb_startRange.Enabled = true;
                nb_endRange.Enabled = true;
            }
            else
            {
                nb_startRange.Enabled = false;
                nb_endRange.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the advanced dialog modally and passes whether secondary mode is ticked. Its
        /// values are copied into _scanConfig only when it reports needSave, and the using block
        /// disposes it after it closes.
        /// </summary>
        private void b_advParams_Click(object sender, EventArgs e)
        {
            using (frmAdvDiscoverMbus form = new frmAdvDiscoverMbus(_scanConfig, _showAllParams, rb_secondary.Checked))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
                if (form.needSave)
                {
                    _scanConfig.TimeInterframe = form.TimeInterFrame;
                    _scanConfig.DeepScan = form.DeepScan;
                    _scanConfig.ResetSubcode = form.ResetSubcode;
                    _scanConfig.Timeouts = form.timeouts;
                    _scanConfig.SndNke = form.SndNke;
                    _scanConfig.AppRes = form.AppRes;
                    _scanConfig.ResetSubcodeValue = form.ResetSubCodeValue;
                }
            }
        }

        /// <summary>
        /// This function sets the scanning parameters to default values
        /// </summary>
        private void b_default_Click(object sender, EventArgs e)
        {
            if (MetroMessageBox.Show(this, Resources.msg_resetParams, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                // Resets to a fresh MBUSConfigScan. The baudrate boxes are cleared first because
                // LoadScanConfig only ever checks boxes and never unchecks them.
                _scanConfig = new MBUSConfigScan();
                cb_baudrate300.Checked = false;
                cb_baudrate600.Checked = false;
                cb_baudrate1200.Checked = false;
                cb_baudrate2400.Checked = false;
                cb_baudrate4800.Checked = false;
                cb_baudrate9600.Checked = false;
                // Only the mode, range and baudrates are reloaded into controls. The delay, signal
                // limit and description boxes keep their values, and the advanced values come from
                // the new object. From here on _scanConfig is no longer the object the constructor
                // received.
                LoadScanConfig();
            }
        }

        /// <summary>
        /// Shared by the tariff and DIF/VIF boxes; rewrites the description cell of each shown
        /// register.
        /// </summary>
        private void cb_addTariff_DifVif_CheckedChanged(object sender, EventArgs e)
        {
            if (dgv_mbusMeters.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in dgv_registers.Rows)
                {
                    row.Cells[1].Value = UpdateDescriptionCells((MbusRegister)row.Tag);
                }
            }
        }
        /// <summary>
        /// Used both for the grid and for the saved register names. With Description "Energy",
        /// tariff "1" and its box ticked gives "Energy (1)". Dif "0C" with an empty Vif and the
        /// DIF/VIF box ticked gives "Energy (0C/)". Tariff "1", Dif "0C" and Vif "13" with both
        /// boxes ticked give "Energy (1) (0C/13)".
        /// </summary>
        private string UpdateDescriptionCells(MbusRegister reg)
        {
            string description = reg.Description;
            // The tariff is appended only when its box is checked. DIF/VIF are appended when
            // either one is present, e.g. "Energy (0C/13)".
            if (!string.IsNullOrEmpty(reg.Tariff) && cb_addTariff.Checked)
            {
                description = description + " (" + reg.Tariff + ")";
            }
            if (!string.IsNullOrEmpty(reg.Dif) || !string.IsNullOrEmpty(reg.Vif))
            {
                if (cb_addDifVif.Checked)
                {
                    description = description + " (" + reg.Dif + "/" + reg.Vif + ")";
                }
            }

            return description;
        }

        #region DESIGNER CODE
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose also disposes the form's child controls; components holds the other
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverMbus));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.p_meters = new System.Windows.Forms.Panel();
            this.metroLabel2 = new QuameTix.JalvirixLabel();
            this.lbl_numMeters = new QuameTix.JalvirixLabel();
            this.dgv_mbusMeters = new System.Windows.Forms.DataGridView();
            this.Column3 = new QuameTix.DataGridViewCheckAndTextColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new QuameTix.JalvirixLabel();
            this.p_meterInfo = new System.Windows.Forms.Panel();
            this.metroLabel3 = new QuameTix.JalvirixLabel();
            this.lbl_numReg = new QuameTix.JalvirixLabel();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.dgv_registers = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tariff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DIF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vif = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tt_scanMBUS = new MetroFramework.Components.MetroToolTip();
            this.p_discover = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cb_scaleConv = new QuameTix.JalvirixCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb_saveReplaceSignals = new QuameTix.JalvirixRadioButton();
            this.rb_saveAdd = new QuameTix.JalvirixRadioButton();
            this.rb_saveReplace = new QuameTix.JalvirixRadioButton();
            this.p_configuration = new System.Windows.Forms.Panel();
            this.intesisLabel4 = new QuameTix.JalvirixLabel();
            this.nb_maxSignalsImport = new QuameTix.NumericBoxEx();
            this.nb_discoverDelay = new QuameTix.NumericBoxEx();
            this.intesisLabel3 = new QuameTix.JalvirixLabel();
            this.intesisLabel2 = new QuameTix.JalvirixLabel();
            this.intesisLabel1 = new QuameTix.JalvirixLabel();
            this.cb_addDifVif = new QuameTix.JalvirixCheckBox();
            this.cb_addTariff = new QuameTix.JalvirixCheckBox();
            this.b_default = new QuameTix.JalvirixButton();
            this.label5 = new QuameTix.JalvirixLabel();
            this.rb_primary = new QuameTix.JalvirixRadioButton();
            this.cb_baudrate9600 = new QuameTix.JalvirixCheckBox();
            this.rb_secondary = new QuameTix.JalvirixRadioButton();
            this.cb_baudrate4800 = new QuameTix.JalvirixCheckBox();
            this.label3 = new QuameTix.JalvirixLabel();
            this.cb_baudrate2400 = new QuameTix.JalvirixCheckBox();
            this.label4 = new QuameTix.JalvirixLabel();
            this.cb_baudrate1200 = new QuameTix.JalvirixCheckBox();
            this.nb_startRange = new QuameTix.NumericBoxEx();
            this.cb_baudrate600 = new QuameTix.JalvirixCheckBox();
            this.nb_endRange = new QuameTix.NumericBoxEx();
            this.cb_baudrate300 = new QuameTix.JalvirixCheckBox();
            this.label10 = new QuameTix.JalvirixLabel();
            this.rb_singleAddress = new QuameTix.JalvirixRadioButton();
            this.b_advParams = new QuameTix.JalvirixButton();
            this.label12 = new QuameTix.JalvirixLabel();
            this.label14 = new QuameTix.JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label15 = new QuameTix.JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label11 = new QuameTix.JalvirixLabel();
            this.l_scanInfo = new QuameTix.JalvirixLabel();
            this.b_scanStop = new QuameTix.JalvirixButton();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.l_percentScan = new QuameTix.JalvirixLabel();
            this.b_scanStart = new QuameTix.JalvirixButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.pb_scan = new MetroFramework.Controls.MetroProgressBar();
            this.dataGridViewCheckAndTextColumn1 = new QuameTix.DataGridViewCheckAndTextColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.p_meters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mbusMeters)).BeginInit();
            this.p_meterInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_registers)).BeginInit();
            this.p_discover.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.p_configuration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxSignalsImport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_discoverDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_endRange)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.p_meters);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.p_meterInfo);
            // 
            // p_meters
            // 
            this.p_meters.Controls.Add(this.metroLabel2);
            this.p_meters.Controls.Add(this.lbl_numMeters);
            this.p_meters.Controls.Add(this.dgv_mbusMeters);
            this.p_meters.Controls.Add(this.label2);
            resources.ApplyResources(this.p_meters, "p_meters");
            this.p_meters.Name = "p_meters";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // lbl_numMeters
            // 
            resources.ApplyResources(this.lbl_numMeters, "lbl_numMeters");
            this.lbl_numMeters.ForeColor = System.Drawing.Color.Black;
            this.lbl_numMeters.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.lbl_numMeters.Name = "lbl_numMeters";
            // 
            // dgv_mbusMeters
            // 
            this.dgv_mbusMeters.AllowUserToAddRows = false;
            this.dgv_mbusMeters.AllowUserToDeleteRows = false;
            this.dgv_mbusMeters.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_mbusMeters, "dgv_mbusMeters");
            this.dgv_mbusMeters.BackgroundColor = System.Drawing.Color.White;
            this.dgv_mbusMeters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_mbusMeters.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_mbusMeters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column10,
            this.Column4,
            this.Column9,
            this.Column5,
            this.Column6,
            this.Column7,
            this.Column8});
            this.dgv_mbusMeters.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_mbusMeters.EnableHeadersVisualStyles = false;
            this.dgv_mbusMeters.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_mbusMeters.MultiSelect = false;
            this.dgv_mbusMeters.Name = "dgv_mbusMeters";
            this.dgv_mbusMeters.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_mbusMeters.RowHeadersVisible = false;
            this.dgv_mbusMeters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_mbusMeters.RowTemplate.Height = 28;
            this.dgv_mbusMeters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_mbusMeters.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvLoadData_CurrentCellDirtyStateChanged);
            this.dgv_mbusMeters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadData_CellValueChanged);
            this.dgv_mbusMeters.SelectionChanged += new System.EventHandler(this.dgv_mbusMeters_SelectionChanged);
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column10
            // 
            this.Column10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column10, "Column10");
            this.Column10.Name = "Column10";
            this.Column10.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column9
            // 
            this.Column9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column9, "Column9");
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // Column8
            // 
            this.Column8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // p_meterInfo
            // 
            this.p_meterInfo.Controls.Add(this.metroLabel3);
            this.p_meterInfo.Controls.Add(this.lbl_numReg);
            this.p_meterInfo.Controls.Add(this.metroLabel1);
            this.p_meterInfo.Controls.Add(this.dgv_registers);
            resources.ApplyResources(this.p_meterInfo, "p_meterInfo");
            this.p_meterInfo.Name = "p_meterInfo";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // lbl_numReg
            // 
            resources.ApplyResources(this.lbl_numReg, "lbl_numReg");
            this.lbl_numReg.ForeColor = System.Drawing.Color.Black;
            this.lbl_numReg.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.lbl_numReg.Name = "lbl_numReg";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // dgv_registers
            // 
            this.dgv_registers.AllowUserToAddRows = false;
            this.dgv_registers.AllowUserToDeleteRows = false;
            this.dgv_registers.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_registers, "dgv_registers");
            this.dgv_registers.BackgroundColor = System.Drawing.Color.White;
            this.dgv_registers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_registers.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_registers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.Column1,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4,
            this.Tariff,
            this.DIF,
            this.Vif,
            this.Column2});
            this.dgv_registers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_registers.EnableHeadersVisualStyles = false;
            this.dgv_registers.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_registers.Name = "dgv_registers";
            this.dgv_registers.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_registers.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_registers.RowHeadersVisible = false;
            this.dgv_registers.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_registers.RowTemplate.Height = 25;
            this.dgv_registers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_registers.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_registers_CellMouseUp);
            this.dgv_registers.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_registers_CellValueChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // Tariff
            // 
            resources.ApplyResources(this.Tariff, "Tariff");
            this.Tariff.Name = "Tariff";
            // 
            // DIF
            // 
            resources.ApplyResources(this.DIF, "DIF");
            this.DIF.Name = "DIF";
            // 
            // Vif
            // 
            resources.ApplyResources(this.Vif, "Vif");
            this.Vif.Name = "Vif";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // tt_scanMBUS
            // 
            this.tt_scanMBUS.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_scanMBUS.StyleManager = null;
            this.tt_scanMBUS.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_discover
            // 
            resources.ApplyResources(this.p_discover, "p_discover");
            this.p_discover.Controls.Add(this.flowLayoutPanel1);
            this.p_discover.Controls.Add(this.splitContainer1);
            this.p_discover.Controls.Add(this.p_configuration);
            this.p_discover.Controls.Add(this.panel2);
            this.p_discover.Controls.Add(this.label15);
            this.p_discover.Controls.Add(this.panel4);
            this.p_discover.Controls.Add(this.label11);
            this.p_discover.Controls.Add(this.l_scanInfo);
            this.p_discover.Controls.Add(this.b_scanStop);
            this.p_discover.Controls.Add(this.b_cancel);
            this.p_discover.Controls.Add(this.b_save);
            this.p_discover.Controls.Add(this.l_percentScan);
            this.p_discover.Controls.Add(this.b_scanStart);
            this.p_discover.Controls.Add(this.panel3);
            this.p_discover.Controls.Add(this.label6);
            this.p_discover.Controls.Add(this.pb_scan);
            this.p_discover.Name = "p_discover";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cb_scaleConv);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cb_scaleConv
            // 
            resources.ApplyResources(this.cb_scaleConv, "cb_scaleConv");
            this.cb_scaleConv.Checked = true;
            this.cb_scaleConv.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_scaleConv.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_scaleConv.Name = "cb_scaleConv";
            this.cb_scaleConv.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rb_saveReplaceSignals);
            this.panel1.Controls.Add(this.rb_saveAdd);
            this.panel1.Controls.Add(this.rb_saveReplace);
            this.panel1.Name = "panel1";
            // 
            // rb_saveReplaceSignals
            // 
            resources.ApplyResources(this.rb_saveReplaceSignals, "rb_saveReplaceSignals");
            this.rb_saveReplaceSignals.Checked = true;
            this.rb_saveReplaceSignals.ForeColor = System.Drawing.Color.Black;
            this.rb_saveReplaceSignals.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_saveReplaceSignals.Name = "rb_saveReplaceSignals";
            this.rb_saveReplaceSignals.TabStop = true;
            // 
            // rb_saveAdd
            // 
            resources.ApplyResources(this.rb_saveAdd, "rb_saveAdd");
            this.rb_saveAdd.ForeColor = System.Drawing.Color.Black;
            this.rb_saveAdd.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_saveAdd.Name = "rb_saveAdd";
            // 
            // rb_saveReplace
            // 
            resources.ApplyResources(this.rb_saveReplace, "rb_saveReplace");
            this.rb_saveReplace.ForeColor = System.Drawing.Color.Black;
            this.rb_saveReplace.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_saveReplace.Name = "rb_saveReplace";
            // 
            // p_configuration
            // 
            resources.ApplyResources(this.p_configuration, "p_configuration");
            this.p_configuration.Controls.Add(this.intesisLabel4);
            this.p_configuration.Controls.Add(this.nb_maxSignalsImport);
            this.p_configuration.Controls.Add(this.nb_discoverDelay);
            this.p_configuration.Controls.Add(this.intesisLabel3);
            this.p_configuration.Controls.Add(this.intesisLabel2);
            this.p_configuration.Controls.Add(this.intesisLabel1);
            this.p_configuration.Controls.Add(this.cb_addDifVif);
            this.p_configuration.Controls.Add(this.cb_addTariff);
            this.p_configuration.Controls.Add(this.b_default);
            this.p_configuration.Controls.Add(this.label5);
            this.p_configuration.Controls.Add(this.rb_primary);
            this.p_configuration.Controls.Add(this.cb_baudrate9600);
            this.p_configuration.Controls.Add(this.rb_secondary);
            this.p_configuration.Controls.Add(this.cb_baudrate4800);
            this.p_configuration.Controls.Add(this.label3);
            this.p_configuration.Controls.Add(this.cb_baudrate2400);
            this.p_configuration.Controls.Add(this.label4);
            this.p_configuration.Controls.Add(this.cb_baudrate1200);
            this.p_configuration.Controls.Add(this.nb_startRange);
            this.p_configuration.Controls.Add(this.cb_baudrate600);
            this.p_configuration.Controls.Add(this.nb_endRange);
            this.p_configuration.Controls.Add(this.cb_baudrate300);
            this.p_configuration.Controls.Add(this.label10);
            this.p_configuration.Controls.Add(this.rb_singleAddress);
            this.p_configuration.Controls.Add(this.b_advParams);
            this.p_configuration.Controls.Add(this.label12);
            this.p_configuration.Controls.Add(this.label14);
            this.p_configuration.Name = "p_configuration";
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // nb_maxSignalsImport
            // 
            resources.ApplyResources(this.nb_maxSignalsImport, "nb_maxSignalsImport");
            this.nb_maxSignalsImport.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_maxSignalsImport.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.nb_maxSignalsImport.Name = "nb_maxSignalsImport";
            this.nb_maxSignalsImport.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // nb_discoverDelay
            // 
            resources.ApplyResources(this.nb_discoverDelay, "nb_discoverDelay");
            this.nb_discoverDelay.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_discoverDelay.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nb_discoverDelay.Name = "nb_discoverDelay";
            this.nb_discoverDelay.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // cb_addDifVif
            // 
            resources.ApplyResources(this.cb_addDifVif, "cb_addDifVif");
            this.cb_addDifVif.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_addDifVif.Name = "cb_addDifVif";
            this.cb_addDifVif.UseVisualStyleBackColor = true;
            this.cb_addDifVif.CheckedChanged += new System.EventHandler(this.cb_addTariff_DifVif_CheckedChanged);
            // 
            // cb_addTariff
            // 
            resources.ApplyResources(this.cb_addTariff, "cb_addTariff");
            this.cb_addTariff.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_addTariff.Name = "cb_addTariff";
            this.cb_addTariff.UseVisualStyleBackColor = true;
            this.cb_addTariff.CheckedChanged += new System.EventHandler(this.cb_addTariff_DifVif_CheckedChanged);
            // 
            // b_default
            // 
            resources.ApplyResources(this.b_default, "b_default");
            this.b_default.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_default.Name = "b_default";
            this.b_default.UseVisualStyleBackColor = true;
            this.b_default.Click += new System.EventHandler(this.b_default_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // rb_primary
            // 
            resources.ApplyResources(this.rb_primary, "rb_primary");
            this.rb_primary.ForeColor = System.Drawing.Color.Black;
            this.rb_primary.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_primary.Name = "rb_primary";
            this.rb_primary.CheckedChanged += new System.EventHandler(this.rb_primary_CheckedChanged);
            // 
            // cb_baudrate9600
            // 
            resources.ApplyResources(this.cb_baudrate9600, "cb_baudrate9600");
            this.cb_baudrate9600.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate9600.Name = "cb_baudrate9600";
            // 
            // rb_secondary
            // 
            resources.ApplyResources(this.rb_secondary, "rb_secondary");
            this.rb_secondary.Checked = true;
            this.rb_secondary.ForeColor = System.Drawing.Color.Black;
            this.rb_secondary.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_secondary.Name = "rb_secondary";
            this.rb_secondary.TabStop = true;
            this.rb_secondary.CheckedChanged += new System.EventHandler(this.rb_secondary_CheckedChanged);
            // 
            // cb_baudrate4800
            // 
            resources.ApplyResources(this.cb_baudrate4800, "cb_baudrate4800");
            this.cb_baudrate4800.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate4800.Name = "cb_baudrate4800";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // cb_baudrate2400
            // 
            resources.ApplyResources(this.cb_baudrate2400, "cb_baudrate2400");
            this.cb_baudrate2400.Checked = false;
            this.cb_baudrate2400.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.cb_baudrate2400.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate2400.Name = "cb_baudrate2400";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // cb_baudrate1200
            // 
            resources.ApplyResources(this.cb_baudrate1200, "cb_baudrate1200");
            this.cb_baudrate1200.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate1200.Name = "cb_baudrate1200";
            // 
            // nb_startRange
            // 
            resources.ApplyResources(this.nb_startRange, "nb_startRange");
            this.nb_startRange.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_startRange.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nb_startRange.Name = "nb_startRange";
            // 
            // cb_baudrate600
            // 
            resources.ApplyResources(this.cb_baudrate600, "cb_baudrate600");
            this.cb_baudrate600.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate600.Name = "cb_baudrate600";
            // 
            // nb_endRange
            // 
            resources.ApplyResources(this.nb_endRange, "nb_endRange");
            this.nb_endRange.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_endRange.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nb_endRange.Name = "nb_endRange";
            this.nb_endRange.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // cb_baudrate300
            // 
            resources.ApplyResources(this.cb_baudrate300, "cb_baudrate300");
            this.cb_baudrate300.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_baudrate300.Name = "cb_baudrate300";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // rb_singleAddress
            // 
            resources.ApplyResources(this.rb_singleAddress, "rb_singleAddress");
            this.rb_singleAddress.ForeColor = System.Drawing.Color.Black;
            this.rb_singleAddress.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_singleAddress.Name = "rb_singleAddress";
            this.rb_singleAddress.CheckedChanged += new System.EventHandler(this.rb_singleAddress_CheckedChanged);
            // 
            // b_advParams
            // 
            this.b_advParams.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_advParams.ForeColor = System.Drawing.Color.DimGray;
            this.b_advParams.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_advParams, "b_advParams");
            this.b_advParams.Name = "b_advParams";
            this.b_advParams.UseVisualStyleBackColor = false;
            this.b_advParams.Click += new System.EventHandler(this.b_advParams_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.DimGray;
            this.label15.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label15.Name = "label15";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DimGray;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label11.Name = "label11";
            // 
            // l_scanInfo
            // 
            resources.ApplyResources(this.l_scanInfo, "l_scanInfo");
            this.l_scanInfo.ForeColor = System.Drawing.Color.Black;
            this.l_scanInfo.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_scanInfo.Name = "l_scanInfo";
            // 
            // b_scanStop
            // 
            this.b_scanStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_scanStop, "b_scanStop");
            this.b_scanStop.ForeColor = System.Drawing.Color.DimGray;
            this.b_scanStop.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_scanStop.Name = "b_scanStop";
            this.b_scanStop.UseVisualStyleBackColor = false;
            this.b_scanStop.Click += new System.EventHandler(this.b_scanStop_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // l_percentScan
            // 
            resources.ApplyResources(this.l_percentScan, "l_percentScan");
            this.l_percentScan.ForeColor = System.Drawing.Color.Black;
            this.l_percentScan.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_percentScan.Name = "l_percentScan";
            // 
            // b_scanStart
            // 
            this.b_scanStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_scanStart.ForeColor = System.Drawing.Color.DimGray;
            this.b_scanStart.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_scanStart, "b_scanStart");
            this.b_scanStart.Name = "b_scanStart";
            this.b_scanStart.UseVisualStyleBackColor = false;
            this.b_scanStart.Click += new System.EventHandler(this.b_scanStart_Click);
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
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            // 
            // pb_scan
            // 
            resources.ApplyResources(this.pb_scan, "pb_scan");
            this.pb_scan.Name = "pb_scan";
            // 
            // dataGridViewCheckAndTextColumn1
            // 
            resources.ApplyResources(this.dataGridViewCheckAndTextColumn1, "dataGridViewCheckAndTextColumn1");
            this.dataGridViewCheckAndTextColumn1.Name = "dataGridViewCheckAndTextColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn10
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            // 
            // frmDiscoverMbus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_discover);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmDiscoverMbus";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmDiscoverMBUS_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.p_meters.ResumeLayout(false);
            this.p_meters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mbusMeters)).EndInit();
            this.p_meterInfo.ResumeLayout(false);
            this.p_meterInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_registers)).EndInit();
            this.p_discover.ResumeLayout(false);
            this.p_discover.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.p_configuration.ResumeLayout(false);
            this.p_configuration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxSignalsImport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_discoverDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_endRange)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container that Dispose releases.
        /// </summary>
        protected internal System.ComponentModel.IContainer components;
        protected internal MetroFramework.Components.MetroToolTip tt_scanMBUS;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewCheckAndTextColumn dataGridViewCheckAndTextColumn1;
        /// <summary>
        /// First column of the meter grid; its cell is read as Cells[0] for a meter's tick.
        /// </summary>
        private DataGridViewCheckAndTextColumn Column3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        /// <summary>
        /// First column of the register grid, column index 0 in the register handlers.
        /// </summary>
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn Tariff;
        private DataGridViewTextBoxColumn DIF;
        private DataGridViewTextBoxColumn Vif;
        private DataGridViewTextBoxColumn Column2;
        protected internal System.Windows.Forms.Panel p_discover;
        private System.Windows.Forms.Panel p_configuration;
        private JalvirixLabel label5;
        private JalvirixRadioButton rb_primary;
        private JalvirixCheckBox cb_baudrate9600;
        private JalvirixRadioButton rb_secondary;
        private JalvirixCheckBox cb_baudrate4800;
        private JalvirixLabel label3;
        private JalvirixCheckBox cb_baudrate2400;
        private JalvirixLabel label4;
        private JalvirixCheckBox cb_baudrate1200;
        /// <summary>
        /// Lowest primary address scanned; editable only in primary mode, with a Maximum of 250.
        /// </summary>
        private NumericBoxEx nb_startRange;
        private JalvirixCheckBox cb_baudrate600;
        /// <summary>
        /// Highest primary address scanned; starts at 250.
        /// </summary>
        private NumericBoxEx nb_endRange;
        private JalvirixCheckBox cb_baudrate300;
        private JalvirixLabel label10;
        private JalvirixRadioButton rb_singleAddress;
        private JalvirixButton b_advParams;
        private JalvirixLabel label12;
        private JalvirixLabel label14;
        protected internal System.Windows.Forms.Panel p_meters;
        /// <summary>
        /// Meter grid; each row's Tag is an int position in _scannedMeters.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_mbusMeters;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label15;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixLabel label11;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixRadioButton rb_saveReplaceSignals;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        /// <summary>
        /// Shows the baudrate being scanned, and "Scan Finished" at the end.
        /// </summary>
        private JalvirixLabel l_scanInfo;
        protected internal System.Windows.Forms.Panel p_meterInfo;
        /// <summary>
        /// Register grid; each row's Tag is the MbusRegister it shows.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_registers;
        private JalvirixButton b_scanStop;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label2;
        private JalvirixLabel l_percentScan;
        private JalvirixButton b_scanStart;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel label6;
        /// <summary>
        /// Percentage bar during the scan and moving marquee during discovery.
        /// </summary>
        private MetroProgressBar pb_scan;
        private JalvirixLabel metroLabel1;
        /// <summary>
        /// Shows the meter count as "ticked / found".
        /// </summary>
        private JalvirixLabel lbl_numMeters;
        /// <summary>
        /// Shows the register count for the selected meter as "ticked / shown".
        /// </summary>
        private JalvirixLabel lbl_numReg;

        /// <summary>
        /// Delegate types that match the helper methods above, so each helper can pass itself to
        /// Invoke.
        /// </summary>
        private delegate void SetTextInLabelCallback(Label l, string text);
        private delegate void StartMarqueeProgressBarCallback(MetroProgressBar pb);
        private delegate void SetProgressBarValueCallback(MetroProgressBar pb, int value);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void SelectFirstItemCallback(DataGridView dgv);

        /// <summary>
        /// Only its internal protocol is read, to show or hide the scale conversion box.
        /// </summary>
        private IntesisProject _myProject;
        #endregion

        /// <summary>
        /// Scan settings used to build the commands, and written back on save.
        /// </summary>
        private MBUSConfigScan _scanConfig;
        private JalvirixButton b_default;
        private JalvirixCheckBox cb_scaleConv;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// When true, BUSSCAN carries the two extra flags, and the value is passed to the advanced
        /// dialog.
        /// </summary>
        private bool _showAllParams;

        /// <summary>
        /// Set from cb_scaleConv on save, for the caller to read.
        /// </summary>
        public bool IncludeScaleConv { get; set; }

        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// When ticked, DIF/VIF is appended to register descriptions.
        /// </summary>
        private JalvirixCheckBox cb_addDifVif;
        /// <summary>
        /// When ticked, the tariff is appended to register descriptions.
        /// </summary>
        private JalvirixCheckBox cb_addTariff;
        private JalvirixLabel intesisLabel3;
        private JalvirixLabel intesisLabel2;
        private JalvirixLabel intesisLabel1;
        /// <summary>
        /// Upper bound for the register rows of the shown meter on save; starts at 25, with a
        /// Maximum of 3000.
        /// </summary>
        private NumericBoxEx nb_maxSignalsImport;
        /// <summary>
        /// Seconds to wait before each DISCOVER; starts at 2, with a Maximum of 60.
        /// </summary>
        private NumericBoxEx nb_discoverDelay;
        private JalvirixLabel intesisLabel4;
    }
}
