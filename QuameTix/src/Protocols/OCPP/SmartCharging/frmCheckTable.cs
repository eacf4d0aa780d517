/*
 * Runs a modal dialog that finds OCPP chargers through a device connection and opens a
 * commissioning session with the charger the user picks. It then either reads the charger's
 * smart-charging limits and checks them against a configured profile, or uploads that profile.
 * Every step is a text command sent over _mComm, and every reply comes back through InfoReceived.
 * InfoReceived splits each reply into lines and uses a set of boolean flags to decide which stage
 * a line belongs to. The stages run in order: charger list, listening for bus scans, connecting,
 * and then either checking or the profile, schedule and period upload that ends in a status line.
 * Three worker loops repeat commands on timers (listen, info poll, keep-alive), each ended by its
 * own stop flag, while InfoReceived makes its UI changes through the Invoke helpers so they run on
 * the UI thread.
 */
using QuameTix.Properties;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Threading;
using MetroFramework.Components;
using System.Diagnostics;

namespace QuameTix.Protocols.OCPP.SmartCharging
{
    public partial class frmCheckTable : MetroForm
    {
        #region CONSTANTS

        const int MILISECONDS_LISTENINGMODE = 40 * 1000;
        /// <summary>
        /// Pause between GETCOMMISSIONCPINFO requests in GettingInfoThread, so a check polls the
        /// charger once a second until the reply is complete.
        /// </summary>
        const int MILISECONDS_CONNECTINGMODE = 1 * 1000;
        const int MILISECONDS_KEEPALIVE = 60 * 1000;

        #endregion

        #region VARIABLES

        /// <summary>
        /// Device connection: every command goes out through SendString, and its NewCommMessage and
        /// ConnectionLoss events are attached in Load and removed in b_cancel_Click.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Profile the charger's limits are checked against, and whose load commands are built for
        /// b_send.
        /// </summary>
        private ChargingProfile _configChargingProfile;
        /// <summary>
        /// Entry of ListChargerInfo at the list row the user picked; connect and info replies are
        /// parsed into it.
        /// </summary>
        private ChargingProfileInfo actualCharger;
        /// <summary>
        /// _startListening is set while the reply to STARTLISTENING is awaited, and _isListening
        /// once it was accepted, so BUSSCAN lines are only taken in that phase.
        /// </summary>
        private bool _isListening = false;
        private bool _startListening = false;
        /// <summary>
        /// Each of these flags marks one pending request; InfoReceived acts on a reply line only
        /// while the matching flag is set, then clears it or hands over to the next stage's flag.
        /// </summary>
        private bool _gettingChargers = false;
        private bool _connecting = false;
        private bool _gettingInfo = false;
        private bool _loadingProfile = false;
        private bool _loadingSchedule = false;
        private bool _loadingPeriod = false;
        /// <summary>
        /// Index of the schedule period whose load command awaits OK; reset to 0 once all periods
        /// have been sent.
        /// </summary>
        private int _idxPeriod;
        /// <summary>
        /// Set after SENDPRF until the SENDPRF:STATUS line arrives.
        /// </summary>
        private bool _waitingStatus = false;
        private bool _isChecking = false;
        /// <summary>
        /// Stop flags for the listening, info-poll and keep-alive loops, which check them between
        /// short sleeps.
        /// </summary>
        private bool _stopTimer = false;
        private bool _stopAskInfo = false;
        private bool _stopKeepAlive = false;
        private Thread threadKeepAliveMonitor;
        private Thread threadListeningMonitor;

        #endregion

        #region LISTS

        /// <summary>
        /// Replaced by a fresh list each time listening is acknowledged, and handed to
        /// ParseScannedChargers with each BUSSCAN line.
        /// </summary>
        public List<OcppCharger> ScannedChargers { get; set; }
        /// <summary>
        /// Row i of lb_chargers has to match entry i here, because a selection is resolved by
        /// index.
        /// </summary>
        public List<ChargingProfileInfo> ListChargerInfo { get; set; }

        #endregion

        #region DELEGATES

        /// <summary>
        /// Adds the item's text, not the object, as a row; when called off the UI thread it
        /// re-enters itself through the form's Invoke, which waits until the UI thread has added
        /// the row.
        /// </summary>
        public void AddRowInListBox(ListBox lb, object item)
        {
            if (lb.InvokeRequired)
            {
                AddRowInListBoxCallback cBack = new AddRowInListBoxCallback(AddRowInListBox);
                Invoke(cBack, new object[] { lb, item });
                return;
            }

            lb.Items.Add(item.ToString());
        }
        /// <summary>
        /// Same marshalling pattern as AddRowInListBox, applied to a text box's Text.
        /// </summary>
        public void SetTextInItem(TextBox tb, string text)
        {
            if (tb.InvokeRequired)
            {
                SetTextInItemCallback cBack = new SetTextInItemCallback(SetTextInItem);
                Invoke(cBack, new object[] { tb, text });
                return;
            }

            tb.Text = text;
        }
        public void SetTextInLabel(JalvirixLabel lbl, string text)
        {
            if (lbl.InvokeRequired)
            {
                SetTextInLableCallback cBack = new SetTextInLableCallback(SetTextInLabel);
                Invoke(cBack, new object[] { lbl, text });
                return;
            }

            lbl.Text = text;
        }
        /// <summary>
        /// Sets color, enabled and visible state in one marshalled call; callers pass the control's
        /// current BackColor to leave the color unchanged.
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback cBack = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(cBack, new object[] { ctrl, backColor, enabled, visible });
                return;
            }

            ctrl.BackColor = backColor;
            ctrl.Enabled = enabled;
            ctrl.Visible = visible;
        }

        /// <summary>
        /// Delegate types used only to pass the helpers above to Invoke with their arguments boxed
        /// in an array.
        /// </summary>
        private delegate void AddRowInListBoxCallback(ListBox lb, object item);
        private delegate void SetTextInItemCallback(TextBox tb, string text);
        private delegate void SetTextInLableCallback(JalvirixLabel lbl, string text);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);

        #endregion

        #region INITIAL_FUNCTIONS

        /// <summary>
        /// Only stores the connection and profile; the event handlers are attached in Load, not
        /// here.
        /// </summary>
        public frmCheckTable(SelroTor.V6CommObject mComm, ChargingProfile configChargingProfile)
        {
            _mComm = mComm;
            _configChargingProfile = configChargingProfile;

            InitializeComponent();
        }
        private void frmCheckTable_Load(object sender, EventArgs e)
        {
            // Placeholders and button states are set before the first command goes out.
            LoadControls();

            // Handlers are attached before FillChargersInListBox sends GETCONFIGCP, so its reply
            // lines are not missed.
            _mComm.NewCommMessage += InfoReceived;
            _mComm.ConnectionLoss += CommLossConnection;

            FillChargersInListBox();

            SetCustomTooltips();
        }

        private void SetCustomTooltips()
        {
            tt_cpCommissioning.SetToolTip(lb_chargers, Resources.tooltip_lb_chargers);

            tt_cpCommissioning.SetToolTip(tb_maxStackLvl, Resources.tooltip_tb_maxStackLvl);
            tt_cpCommissioning.SetToolTip(tb_allowedUnits, Resources.tooltip_tb_allowedUnits);
            tt_cpCommissioning.SetToolTip(tb_maxSchedules, Resources.tooltip_tb_maxSchedules);
            tt_cpCommissioning.SetToolTip(tb_maxProfiles, Resources.tooltip_tb_maxProfiles);

            tt_cpCommissioning.SetToolTip(b_check, Resources.tooltip_b_check);
            tt_cpCommissioning.SetToolTip(b_send, Resources.tooltip_b_send);
            tt_cpCommissioning.SetToolTip(b_cancel, Resources.tooltip_b_cancelComm);

            tt_cpCommissioning.SetToolTip(cb_connectorId, Resources.tooltip_cb_connectorId);
            tt_cpCommissioning.SetToolTip(tb_maxConnectors, Resources.tooltip_tb_maxConnectors);
        }

        /// <summary>
        /// Starts discovery. The flag is set before sending, so InfoReceived reads the reply lines
        /// as charger entries, and the closing OK or ERR moves on to listening.
        /// </summary>
        private void FillChargersInListBox()
        {
            ListChargerInfo = new List<ChargingProfileInfo>();
            _gettingChargers = true;
            _mComm.SendString("1OC:CMD:GETCONFIGCP", true);

            SetControlProperties(lb_status, lb_status.BackColor, true, true);
            SetTextInLabel(lb_status, Resources.msg_statusFinding);
            SetControlProperties(pb_commissioning, pb_commissioning.BackColor, true, true);
        }
        /// <summary>
        /// "-" is the same placeholder FillInfoToControls shows for a value of -1; index 0 selects
        /// the single item the designer loads into cb_connectorId.
        /// </summary>
        private void LoadControls()
        {
            tb_allowedUnits.Text = "-";
            tb_maxProfiles.Text = "-";
            tb_maxSchedules.Text = "-";
            tb_maxStackLvl.Text = "-";
            tb_maxConnectors.Text = "-";

            b_send.Enabled = false;
            b_check.Enabled = false;

            cb_connectorId.SelectedIndex = 0;
        }

        #endregion

        #region FORM_FUNCTIONS
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // The info-poll thread is stopped first; otherwise it would keep sending requests
            // after the form closes.
            if (_gettingInfo)
            {
                DisableGettingInfoThread();
            }
            // Still listening means no charger was picked, so only scanning is stopped; otherwise
            // the commissioning session is ended.
            if (_isListening)
            {
                StopScanning();

            }
            else
            {
                StopCommissioning();
            }
            // Lets pending UI messages, such as Invoke calls queued by InfoReceived, run before
            // the handlers are detached.
            Application.DoEvents();
            _mComm.NewCommMessage -= new EventHandler(InfoReceived);
            _mComm.ConnectionLoss -= CommLossConnection;
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Tells the device to end the session, then ends the keep-alive loop so no more
        /// COMMISSIONKEEPALIVE is sent.
        /// </summary>
        private void StopCommissioning()
        {
            _mComm.SendString("1OC:CMD:STOPCOMMISSIONCP", true);
            StopKeepAlive();
        }
        private void lb_chargers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared, and nothing is sent in that case.
            if (lb_chargers.SelectedIndex != -1)
            {
                // Listening is ended before connecting, and _startListening is cleared too so a
                // late OK or ERR is not read as a listening reply.
                _mComm.SendString("1OC:CMD:STOPLISTENING", true);
                _isListening = false;
                _startListening = false;
                StopListening();
                // Set before COMMISSIONCP is sent so that the CONNECTED or ERR reply is caught.
                _connecting = true;

                actualCharger = ListChargerInfo[lb_chargers.SelectedIndex];

                // The combo index equals the connector id: item 0 is the whole charger, followed
                // by 1..NumConnectors. With 2 connectors the items are "0 (Whole charger)", 1 and
                // 2, so index 2 means connector 2. A charger not flagged IsInDevice gets only item
                // 0.
                cb_connectorId.Items.Clear();
                cb_connectorId.Items.Add("0 (Whole charger)");
                if (actualCharger.IsInDevice)
                {
                    SetTextInItem(tb_maxConnectors, actualCharger.NumConnectors.ToString());
                    for (int i = 1; i <= actualCharger.NumConnectors; i++)
                    {
                        cb_connectorId.Items.Add(i);
                    }
                    cb_connectorId.SelectedIndex = 0;
                }
                else
                {
                    SetTextInItem(tb_maxConnectors, "-");
                    cb_connectorId.SelectedIndex = 0;
                }

                _mComm.SendString(GetCommandCommissioncp(), true);
                SetControlProperties(lb_status, lb_status.BackColor, true, true);
                SetTextInLabel(lb_status, Resources.msg_statusConnecting);
                SetControlProperties(pb_commissioning, pb_commissioning.BackColor, true, true);
            }
        }
        private void b_check_Click(object sender, EventArgs e)
        {

            // Both buttons stay disabled until a GETCOMMISSIONCPINFO reply re-enables them.
            SetControlProperties(b_check, b_check.BackColor, false, true);
            SetControlProperties(b_send, b_send.BackColor, false, true);

            SetControlProperties(pb_commissioning, pb_commissioning.BackColor, true, true);
            SetControlProperties(lb_status, lb_status.BackColor, true, true);
            SetTextInLabel(lb_status, Resources.msg_statusGetting);

            // One request goes out now, and the poll thread repeats it each second until a reply
            // marks the charger Queried.
            _isChecking = true;
            _gettingInfo = true;
            _mComm.SendString(GetCommandCommissioncpinfo(), true);
            EnableGettingInfoThread();
        }
        private void b_send_Click(object sender, EventArgs e)
        {
            SetControlProperties(b_check, b_check.BackColor, false, true);
            SetControlProperties(b_send, b_send.BackColor, false, true);

            SetControlProperties(pb_commissioning, pb_commissioning.BackColor, true, true);
            SetControlProperties(lb_status, lb_status.BackColor, true, true);
            SetTextInLabel(lb_status, Resources.msg_statusSending);

            // Starts the upload chain in InfoReceived, where each OK advances from profile to
            // schedule to each period, then to SENDPRF and its status line; the combo index is
            // passed as the connector id.
            _isChecking = false;
            _loadingProfile = true;
            _mComm.SendString(_configChargingProfile.GetLoadProfileCommand(cb_connectorId.SelectedIndex), true);
        }
        #endregion

        #region GETTING_INFORMATION

        /// <summary>
        /// With the identifier turned into hex text by ConvertStringToHexString and NumConnectors
        /// 2, the result is "1OC:CMD:COMMISSIONCP,ID[&lt;hex&gt;]:CN[2]".
        /// </summary>
        private string GetCommandCommissioncp()
        {
            return string.Format("1OC:CMD:COMMISSIONCP,ID[{0}]:CN[{1}]",
                                 QuameTix.JalvirixUtils.TypeUtils.ConvertStringToHexString(actualCharger.Identifier),
                                 actualCharger.NumConnectors);
        }
        private string GetCommandCommissioncpinfo()
        {
            return "1OC:CMD:GETCOMMISSIONCPINFO";
        }

        #endregion

        #region FUNCTIONS_SCANNING

        /// <summary>
        /// The first pass sends nothing because STARTLISTENING was just acknowledged; later passes
        /// resend it. Each wait is 100 sleeps of 400 ms, 40 s in all, with the stop flag checked
        /// every 400 ms. The loop also ends when the connection is gone, and exceptions are logged.
        /// </summary>
        private void ListeningThread()
        {
            try
            {
                Boolean first = true;
                while (!_stopTimer)
                {
                    if (!_stopTimer)
                        if (!first)
                        {
                            _mComm.SendString("1OC:CMD:STARTLISTENING", true);
                        }
                    first = false;

                    for (int i = 0; i < 100; i++)
                    {
                        if (_stopTimer)
                            break;
                        Thread.Sleep(400);
                    }
                    if ((_stopTimer == true) || (_mComm == null) || (_mComm.Connected == false))
                    {
                        break;
                    }
                }
                // Cleared on exit so the flag is ready for the next start.
                _stopTimer = false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }
        /// <summary>
        /// Sets the stop flag and blocks the caller until any earlier listening thread has ended,
        /// so the old loop finishes before a new one starts. Once the old thread is dead the state
        /// check passes, and a new background thread is started that does not keep the process
        /// alive.
        /// </summary>
        public void StartListening()
        {
            _stopTimer = true;
            while ((threadListeningMonitor != null) && (threadListeningMonitor.IsAlive == true))
            {
                Thread.Sleep(10);
            }

            _stopTimer = false;

            if ((threadListeningMonitor == null) || ((threadListeningMonitor.ThreadState != System.Threading.ThreadState.Background) && (threadListeningMonitor.ThreadState != System.Threading.ThreadState.WaitSleepJoin)))
            {
                threadListeningMonitor = new Thread(ListeningThread);
                threadListeningMonitor.IsBackground = true;
                threadListeningMonitor.Start();
            }
        }
        /// <summary>
        /// Returns after 100 ms without waiting for the thread, which ends at its next check,
        /// within about 400 ms.
        /// </summary>
        public void StopListening()
        {
            _stopTimer = true;
            Thread.Sleep(100);
        }
        /// <summary>
        /// The empty Invoke returns only after the UI thread has run it, so UI calls queued before
        /// it have been processed; on the UI thread itself it runs at once.
        /// </summary>
        private void StopScanning()
        {
            _mComm.SendString("1OC:CMD:STOPLISTENING", true);
            _isListening = false;
            StopListening();
            Invoke((MethodInvoker)(() => { }));
        }

        #endregion

        #region FUNCTIONS_GETTINGINFO

        /// <summary>
        /// Sends GETCOMMISSIONCPINFO once a second until _stopAskInfo is set or the connection
        /// drops; the flag is checked again after each sleep, so a stop during the sleep sends
        /// nothing more.
        /// </summary>
        private void GettingInfoThread()
        {
            while (_stopAskInfo == false)
            {
                Thread.Sleep(MILISECONDS_CONNECTINGMODE);
                if (_stopAskInfo == false)
                {
                    if ((_mComm == null) || (_mComm.Connected == false))
                    {
                        break;
                    }
                    else
                    {
                        _mComm.SendString(GetCommandCommissioncpinfo(), true);
                    }
                }
            }
        }
        /// <summary>
        /// Starts a new thread for each check; it is not marked background, so it ends only through
        /// the flag or a lost connection.
        /// </summary>
        private void EnableGettingInfoThread()
        {
            _stopAskInfo = false;
            Thread thread = new Thread(GettingInfoThread);
            thread.Start();
        }
        private void DisableGettingInfoThread()
        {
            _stopAskInfo = true;
        }

        /// <summary>
        /// A value of -1 means the charger reported nothing and is shown as "-"; allowed units are
        /// turned into text by GetAllowedUnits.
        /// </summary>
        private void FillInfoToControls()
        {
            SetControlProperties(p_params, p_params.BackColor, true, true);
            SetTextInItem(tb_allowedUnits, actualCharger.AllowedUnits == -1 ? "-" : JalvirixOCPP.GetAllowedUnits(actualCharger.AllowedUnits));
            SetTextInItem(tb_maxProfiles, actualCharger.MaxProfiles == -1 ? "-" : actualCharger.MaxProfiles.ToString());
            SetTextInItem(tb_maxSchedules, actualCharger.MaxSchedules == -1 ? "-" : actualCharger.MaxSchedules.ToString());
            SetTextInItem(tb_maxStackLvl, actualCharger.MaxStackLevel == -1 ? "-" : actualCharger.MaxStackLevel.ToString());
        }
        /// <summary>
        /// Both outcomes show the status text from CheckParameters in the same information box;
        /// Invoke puts the box on the UI thread, because this runs from InfoReceived.
        /// </summary>
        private void CheckParameters()
        {
            String msgStatus;

            if(!_configChargingProfile.CheckParameters(actualCharger, out msgStatus))
            {
                Invoke(() =>
                {
                    MetroMessageBox.Show(this, msgStatus, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                });
            }
            else
            {
                Invoke(() =>
                {
                    MetroMessageBox.Show(this, msgStatus, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                });
            }
        }
        #endregion

        #region COMMUNICATION_FUNCTIONS

        /// <summary>
        /// The sender's text is the message to show, and an empty string shows nothing; the
        /// connection is closed afterwards either way.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            string msg = sender.ToString();
            if (msg != "")
            {
                Invoke(() =>
                {
                    MetroMessageBox.Show(this, msg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                });
            }
            if (_mComm != null)
            {
                _mComm.Disconnect();
            }
        }

        /// <summary>
        /// Function called when there is a new message from the device.
        /// </summary>
        /// <param name="s">Object containing the data.</param>
        /// <param name="e">Not used.</param>
        private void InfoReceived(object s, EventArgs e)
        {
            // One event can carry several CRLF-separated lines. Each line is tested against every
            // stage below, so a single line can match more than one branch.
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                // Reply to STARTLISTENING: OK starts listening with an empty scan list and starts
                // the resend thread, while ERR ends the attempt.
                if (_startListening && line.Contains("1OC:CMD:OK"))
                {
                    _isListening = true;
                    _startListening = false;
                    ScannedChargers = new List<OcppCharger>();
                    StartListening();
                }
                else if (_startListening && line.Contains("1OC:CMD:ERR"))
                {
                    _isListening = false;
                    _startListening = false;
                    StopListening();
                    Invoke((MethodInvoker)(() => { }));
                }

                // Charger entries from GETCONFIGCP; only those that ParseGetConfigCharger reports
                // as new get a list row.
                if (_gettingChargers && line.Contains("1OC:CMD:GETCONFIGCP"))
                {
                    ChargingProfileInfo newInfo;
                    bool isNew;
                    JalvirixOCPP.ParseGetConfigCharger(line, ListChargerInfo, out newInfo, out isNew);
                    if (isNew)
                    {
                        AddRowInListBox(lb_chargers, newInfo.Identifier);
                    }
                }
                // OK or ERR closes the charger list and asks for listening either way. The
                // _startListening test above has already run for this line, so the same OK is not
                // taken as the listening reply.
                if (_gettingChargers && line.Contains("1OC:CMD:OK"))
                {
                    _gettingChargers = false;
                    _startListening = true;
                    _mComm.SendString("1OC:CMD:STARTLISTENING", true);
                }
                if (_gettingChargers && line.Contains("1OC:CMD:ERR"))
                {
                    _gettingChargers = false;
                    _startListening = true;
                    _mComm.SendString("1OC:CMD:STARTLISTENING", true);
                }

                // A line that fails to parse is logged, and isNew is still checked afterwards.
                if (_isListening && line.Contains("1OC:CMD:BUSSCAN"))
                {
                    OcppCharger newOcppCharger;
                    bool isNew;
                    if (!JalvirixOCPP.ParseScannedChargers(line, ScannedChargers, out isNew, out newOcppCharger))
                    {
                        SessionLog.WriteError(String.Format("SCANNING OCPP - Incorrect format in line: {0} ", line), 0);
                    }
                    if (isNew)
                    {
                        // The new entry gets ListChargerInfo.Count, its own index: with two
                        // entries already present it gets 2, matching the third list row.
                        ListChargerInfo.Add(new ChargingProfileInfo(newOcppCharger, ListChargerInfo.Count));
                        AddRowInListBox(lb_chargers, newOcppCharger.Identifier);
                    }
                }

                // Session open: connection details are parsed into actualCharger, the progress bar
                // and status are hidden, both buttons are enabled, and keep-alive starts.
                if (_connecting && line.Contains("1OC:CMD:COMMISSIONCP:CONNECTED"))
                {
                    if (!actualCharger.ParseConnectedInfo(line))
                    {
                        SessionLog.WriteMessage("Error parsing line received to connect: " + line, ActionKinds.Undefined, ActionTypes.Application);
                    }
                    SetControlProperties(pb_commissioning, pb_commissioning.BackColor, false, false);
                    SetControlProperties(lb_status, lb_status.BackColor, true, false);

                    SetControlProperties(b_check, b_check.BackColor, true, true);
                    SetControlProperties(b_send, b_send.BackColor, true, true);

                    _connecting = false;
                    StartKeepAlive();
                }
                else if(_connecting && line.Contains("1OC:CMD:ERR"))
                {
                    // An ERR while connecting leaves both buttons disabled and tells the user that
                    // commissioning failed.
                    SessionLog.WriteMessage("Error in Check Table with line received: " + line, ActionKinds.Undefined, ActionTypes.Application);
                    SetControlProperties(pb_commissioning, pb_commissioning.BackColor, false, false);
                    SetControlProperties(lb_status, lb_status.BackColor, true, false);

                    SetControlProperties(b_check, b_check.BackColor, false, true);
                    SetControlProperties(b_send, b_send.BackColor, false, true);

                    _connecting = false;
                    Invoke(() =>
                    {
                        MetroMessageBox.Show(this, Resources.error_commissioning, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                }

                // The upload stages are tested in reverse order of progress. A branch that sets
                // the next flag comes after that flag's own test for this line, so one OK advances
                // only one stage. With 3 periods, the schedule OK sends period 0, and the next two
                // OKs raise _idxPeriod to 1 and 2 and send those periods. The third OK makes it 3,
                // equal to the count, so SENDPRF is sent and the index is reset.
                if((_loadingPeriod) && (line.Contains("1OC:CMD:OK")))
                {
                    _idxPeriod++;

                    if (_configChargingProfile.SchedulePeriods.Count == _idxPeriod)
                    {
                        _loadingPeriod = false;
                        _waitingStatus = true;
                        _mComm.SendString("1OC:CMD:SENDPRF", true);
                        _idxPeriod = 0;
                    }
                    else
                    {
                        _mComm.SendString(_configChargingProfile.GetLoadPeriodCommand(_idxPeriod), true);
                    }
                }
                // Schedule OK starts the periods at index 0.
                if(_loadingSchedule && line.Contains("1OC:CMD:OK"))
                {
                    _loadingSchedule = false;
                    _loadingPeriod = true;
                    _mComm.SendString(_configChargingProfile.GetLoadPeriodCommand(0), true);
                }
                // Profile OK moves on to loading the schedule.
                if (_loadingProfile && line.Contains("1OC:CMD:OK"))
                {
                    _loadingProfile = false;
                    _loadingSchedule = true;
                    _mComm.SendString(_configChargingProfile.GetLoadScheduleCommand(), true);
                }
                // Final status of the upload: both buttons are re-enabled and the decoded message
                // is shown.
                if (_waitingStatus && line.Contains("1OC:CMD:SENDPRF:STATUS"))
                {
                    _waitingStatus = false;

                    SetControlProperties(pb_commissioning, pb_commissioning.BackColor, false, false);
                    SetControlProperties(lb_status, lb_status.BackColor, true, false);

                    SetControlProperties(b_check, b_check.BackColor, true, true);
                    SetControlProperties(b_send, b_send.BackColor, true, true);

                    String msgStatus = JalvirixOCPP.GetMessageFromStatusLine(line);

                    Invoke(() =>
                    {
                        MetroMessageBox.Show(this, msgStatus, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                }
                // A polled info reply is parsed into actualCharger. Polling stops, and the values
                // are shown and checked, only once Queried is set. Both buttons are re-enabled on
                // every such line, including failed parses.
                if (_gettingInfo && line.Contains("1OC:CMD:GETCOMMISSIONCPINFO"))
                {
                    if(!actualCharger.ParseChargingProfileInfo(line))
                    {
                        SessionLog.WriteMessage("Error in Check Table with line received: " + line, ActionKinds.Undefined, ActionTypes.Application);
                    }
                    else if(actualCharger.Queried)
                    {
                        _gettingInfo = false;

                        SetControlProperties(pb_commissioning, pb_commissioning.BackColor, false, false);
                        SetControlProperties(lb_status, lb_status.BackColor, true, false);
                        DisableGettingInfoThread();
                        FillInfoToControls();
                        CheckParameters();
                    }

                     SetControlProperties(b_check, b_check.BackColor, true, true);
                     SetControlProperties(b_send, b_send.BackColor, true, true);
                }
            }
        }

        #endregion

        #region KEEP_ALIVE

        /// <summary>
        /// Same loop shape as ListeningThread: the first pass skips the command because the session
        /// was just opened, and afterwards COMMISSIONKEEPALIVE is sent after each wait of 100
        /// sleeps of 600 ms, 60 s in all. Unlike listening, the loop does not check the connection
        /// and ends only on its stop flag.
        /// </summary>
        private void MonitorKeepAlive()
        {
            try
            {
                Boolean first = true;
                while (!_stopKeepAlive)
                {
                    if (!_stopKeepAlive)
                        if (!first)
                        {
                            _mComm.SendString("1OC:CMD:COMMISSIONKEEPALIVE", true);
                        }
                    first = false;
                    for (int i = 0; i < 100; i++)
                    {
                        if (_stopKeepAlive)
                            break;
                        Thread.Sleep(600);
                    }
                    if (_stopKeepAlive == true)
                    {
                        break;
                    }
                }
                // Cleared on exit so the flag is ready for the next start.
                _stopKeepAlive = false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }
        /// <summary>
        /// Waits for any earlier keep-alive thread to end before starting a new background one, so
        /// a later CONNECTED reply restarts the loop instead of doubling it.
        /// </summary>
        public void StartKeepAlive()
        {
            _stopKeepAlive = true;
            while ((threadKeepAliveMonitor != null) && (threadKeepAliveMonitor.IsAlive == true))
            {
                Thread.Sleep(10);
            }

            _stopKeepAlive = false;

            if ((threadKeepAliveMonitor == null) || ((threadKeepAliveMonitor.ThreadState != System.Threading.ThreadState.Background) && (threadKeepAliveMonitor.ThreadState != System.Threading.ThreadState.WaitSleepJoin)))
            {
                threadKeepAliveMonitor = new Thread(MonitorKeepAlive);
                threadKeepAliveMonitor.IsBackground = true;
                threadKeepAliveMonitor.Start();
            }
        }
        /// <summary>
        /// Returns after 100 ms; the thread ends within one 600 ms sleep.
        /// </summary>
        public void StopKeepAlive()
        {
            _stopKeepAlive = true;
            Thread.Sleep(100);
        }

        #endregion

    }
}
