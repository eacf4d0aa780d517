/*
 * Runs a dialog that asks a device, over a shared comm object, for OCPP chargers and lets the user
 * pick which ones to keep. A scan first sends GETCONFIGCP and fills the second grid from the
 * replies. On OK or ERR it sends STARTLISTENING and, once that is acknowledged, fills the first
 * grid from BUSSCAN lines while a background thread repeats STARTLISTENING every 40 seconds.
 * InfoReceived drives these phases through three flags and updates controls through InvokeRequired
 * helpers. Each row's Tag holds its index into ScannedChargers or ListChargerInfo, and saving
 * validates the checked entries before replacing ScannedChargers with them.
 */
using QuameTix.Protocols.OCPP.SmartCharging;
using SelroTor;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// Exploration screen for OCPP chargers
    /// </summary>
    public partial class frmDiscoverOcpp : MetroForm
    {
        #region Attributes

        /// <summary>
        /// Interval in milliseconds between repeated STARTLISTENING commands sent by
        /// ListeningThread, so 40000 is 40 seconds.
        /// </summary>
        private const int MILISECONDS_LISTENINGMODE = 40000;
        private V6CommObject _mComm;
        /// <summary>
        /// Upper bound on the total charger count after saving, checked by ValidateChargers; taken
        /// from the unitsMax constructor argument.
        /// </summary>
        private int _chargersLimit;
        /// <summary>
        /// Connector count given to exported chargers whose ExistsInDevice is false; chargers
        /// already in the device keep their own value.
        /// </summary>
        private ushort _connectors;

        /// <summary>
        /// Flag for saving changes
        /// </summary>
        internal bool saveChanges;

        /// <summary>
        /// Current mode of the device OCPP
        /// </summary>
        private bool _isListening;

        /// <summary>
        /// True after STARTLISTENING has been sent and before the device answers with OK or ERR.
        /// </summary>
        private bool _startListening;
        /// <summary>
        /// True from the scan click until the GETCONFIGCP phase ends with OK or ERR; while set,
        /// GETCONFIGCP lines fill ListChargerInfo.
        /// </summary>
        private bool _gettingChargers;
        /// <summary>
        /// Stop flag polled by ListeningThread; it is only checked when the thread wakes, so a stop
        /// can take up to 40 seconds to end the thread.
        /// </summary>
        private bool _stopTimer;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="mComm">Communication bus</param>
        /// <param name="unitsMax"></param>
        /// <param name="connectors"></param>
        public frmDiscoverOcpp(V6CommObject mComm, int unitsMax, ushort connectors, int chargersEnabled, bool multiChargers)
        {
            // Sets the owner before InitializeComponent so the dialog is tied to the main window.
            Owner = Program.GetMainForm();
            _mComm = mComm;
            _chargersLimit = unitsMax;
            _connectors = connectors;
            ChargersEnabled = chargersEnabled;
            MultiChargers = multiChargers;
            // Both lists are created here so that the Load handler and the first scan never see
            // them as null.
            ScannedChargers = new List<OcppCharger>();
            ListChargerInfo = new List<ChargingProfileInfo>();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Type of export selected
        /// </summary>
        public int ExportMode { get; set; }

        /// <summary>
        /// List of scanned chargers
        /// </summary>
        public List<OcppCharger> ScannedChargers { get; set; }

        /// <summary>
        /// List of scanned chargers extension
        /// </summary>
        public List<ChargingProfileInfo> ListChargerInfo { get; set; }

        /// <summary>
        /// Scanned chargers
        /// </summary>
        public List<OcppCharger> DiscoveredChargers => ScannedChargers;
        public int ChargersEnabled { get; set; }
        public bool MultiChargers { get; set; }

        #endregion Properties

        #region UITree

        /// <summary>
        /// Load main form properties and events
        /// </summary>
        private void frmDiscoverOcpp_Load(object sender, EventArgs e)
        {
            // Tab order is rebuilt from the finished control tree, so it must run after
            // InitializeComponent.
            var tab = new TabOrderManager(this);
            tab.SetTabOrder();

            SetOEMResources();
            SetCustomTooltips();
            // The add and replace choice is shown only for multi-charger setups; rb_saveReplace
            // starts checked, so a hidden pair always saves in replace mode (ExportMode 0).
            rb_saveReplace.Visible = MultiChargers;
            rb_saveAdd.Visible = MultiChargers;

            // Start comm events
            _mComm.NewCommMessage += InfoReceived;
            // The comm object outlives this form, so both handlers are removed in FormClosed;
            // otherwise replies arriving after close would still reach this closed form.
            _mComm.ConnectionLoss += CommLossConnection;
            FormClosed += (s, ev) =>
            {
                _mComm.NewCommMessage -= InfoReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            };
        }

        /// <summary>
        /// Set up custom tooltips
        /// </summary>
        private void SetCustomTooltips()
        {
            // Some tooltip texts come from the local Resources class and others from
            // Properties.Resources.
            tt_scanSM.SetToolTip(b_scanStart, Resources.tooltip_b_scanStart);
            tt_scanSM.SetToolTip(rb_saveAdd, Resources.tooltip_rb_saveAdd);
            tt_scanSM.SetToolTip(rb_saveReplace, Resources.tooltip_rb_saveReplace);
            tt_scanSM.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_scanSM.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Set up OEM resources
        /// </summary>
        private void SetOEMResources()
        {
            // Both grids get the OEM selection colour and single-line column headers, overriding
            // the designer values.
            dgv_chargers.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_chargers.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_chargers.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

            dgv_chargersEx.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_chargersEx.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_chargersEx.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }

        #region DataGridView Chargers

        #region Delegates

        /// <summary>
        /// Edit ctrl text
        /// </summary>
        private delegate void SetTextInLabelCallback(Control ctrl, string text);

        /// <summary>
        /// Start progress bar
        /// </summary>
        /// <param name="pb"></param>
        private delegate void StartMarqueeProgressBarCallback(MetroProgressBar pb);

        /// <summary>
        /// Set progress
        /// </summary>
        /// <param name="pb"></param>
        private delegate void SetContinuousProgressBarCallback(MetroProgressBar pb);

        /// <summary>
        /// Set control properties
        /// </summary>
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);

        /// <summary>
        /// Add row in DataGridView
        /// </summary>
        /// <param name="dgv">DataGridView currect entity</param>
        /// <param name="dgvRow">DataGridView row </param>
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);

        #endregion Delegates

        #region Events

        /// <summary>
        /// Set new text in ctrl
        /// </summary>
        private void SetTextInLabel(Control ctrl, string text)
        {
            // Called from InfoReceived, which may run off the UI thread; in that case the call is
            // re-sent through Invoke and blocks until the UI thread has applied the text.
            if (ctrl.InvokeRequired)
            {
                var d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, ctrl, text);
            }
            else
            {
                ctrl.Text = text;
                // Update repaints at once so the new text shows even while the UI thread is busy.
                ctrl.Update();
            }
        }

        /// <summary>
        /// Change progress bar mode
        /// </summary>
        /// <param name="pb"></param>
        public void StartMarqueeProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                var d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                Invoke(d, pb);
            }
            else
            {
                // Marquee mode is set before and after the value change; speed 300 is the
                // animation delay for the indeterminate bar.
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.Value = 20;
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;
                pb.Enabled = true;
                pb.Update();
            }
        }

        /// <summary>
        /// Progress bar in use, other progress is stable
        /// </summary>
        /// <param name="pb"></param>
        public void SetContinuousProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                var d = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
                Invoke(d, pb);
            }
            else
            {
                // Switches the bar back to a determinate 0 to 100 range.
                pb.ProgressBarStyle = ProgressBarStyle.Continuous;
                pb.Maximum = 100;
            }
        }

        /// <summary>
        /// Set new properties in ctrl
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            // Same marshalling pattern as SetTextInLabel; ArrangeControls and InfoReceived pass
            // the control's current BackColor so only Enabled and Visible change.
            if (ctrl.InvokeRequired)
            {
                var d = new SetControlPropertiesCallback(SetControlProperties);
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
        /// Add row in corresponding dgv
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="dgvRow"></param>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                var d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                Invoke(d, dgv, dgvRow);
            }
            else
            {
                // Rows are added only on the UI thread, which the DataGridView requires.
                dgv.Rows.Add(dgvRow);
            }
        }

        #endregion Events

        #endregion DataGridView Chargers

        /// <summary>
        /// Hide and show scanning controls
        /// </summary>
        private void ArrangeControls(bool scan)
        {
            // With scan true, Save is disabled and the scan button is relabelled to stop;
            // InfoReceived re-enables Save once a grid has at least one row.
            if (scan)
            {
                SetControlProperties(b_save, b_save.BackColor, false, true);
                SetTextInLabel(b_scanStart, Resources.text_scanStop);
                SetTextInLabel(l_exploreStatus, Resources.text_exploring);
            }
            else
            {
                // Restores the explore label, which b_scanStart_Click compares against to decide
                // whether the next click starts a scan.
                SetTextInLabel(b_scanStart, Resources.text_scanExplore);
                SetTextInLabel(l_exploreStatus, string.Empty);
            }
        }

        /// <summary>
        /// Clear all controls before to Scan
        /// </summary>
        private void ClearControls()
        {
            // Rows hold list indexes in their Tag, so they are cleared together with the lists in
            // b_scanStart_Click to keep the indexes valid.
            dgv_chargers.Rows.Clear();
            dgv_chargersEx.Rows.Clear();
            b_save.Enabled = false;
        }

        #endregion UITree

        #region Buttons method

        /// <summary>
        /// Method call when clic event on Scanning button
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            // Nothing is sent when the comm object is disconnected; a warning is shown instead.
            if (_mComm.Connected)
            {
                // The button text tells the mode: the explore text starts a scan, any other text
                // means a scan is running.
                if (b_scanStart.Text == Resources.text_scanExplore)
                {
                    l_chargeSelected.Text = "-";
                    l_totalCharges.Text = "-";
                    l_chargeSelectedEx.Text = "-";
                    l_totalChargesEx.Text = "-";
                    ClearControls();
                    ScannedChargers.Clear();
                    ListChargerInfo.Clear();
                    // Starts the first phase; the replies are handled in InfoReceived while
                    // _gettingChargers is set.
                    _mComm.SendString("1OC:CMD:GETCONFIGCP", true);
                    _gettingChargers = true;
                    ArrangeControls(true);
                }
                else
                {
                    // A stop is offered only once listening has been acknowledged; clicks during
                    // the GETCONFIGCP phase or while waiting for the STARTLISTENING reply do
                    // nothing.
                    if (_isListening)
                    {
                        if (MetroMessageBox.Show(this, Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            StopScanning();
                    }
                }
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Method call when clic event on Save button
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // SaveChanges fills ExportMode and, only on OK, replaces ScannedChargers with the
            // chargers to export.
            var result = SaveChanges();

            switch (result)
            {
                case OcppValidations.OK:
                    // Listening is stopped before closing so the device gets STOPLISTENING and the
                    // resend thread is told to end.
                    if (_isListening)
                    {
                        StopScanning();
                    }

                    // Read by the caller after the dialog closes to know that the result should be
                    // applied.
                    saveChanges = true;

                    Close();
                    break;

                case OcppValidations.VERSION:
                    // Save failed, so ScannedChargers still holds the scan results with Enabled
                    // flags from the checkboxes; the first enabled charger without ocpp1.6
                    // supplies the version shown in the message.
                    var charger = ScannedChargers.Where(x => !x.ProtocolVersions.Exists(y => y.Equals("ocpp1.6")) && x.Enabled).FirstOrDefault();
                    var versions = string.Empty;
                    // With no such charger the message is formatted with an empty version string.
                    if (charger != null)
                    {
                        versions = charger.ProtocolVersions[0];
                    }
                    MetroMessageBox.Show(this, string.Format(Resources.error_versions, versions), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;

                case OcppValidations.LICENSE:
                    MetroMessageBox.Show(this, Resources.error_maxChargers, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;

                case OcppValidations.IDENTIFIER:
                    MetroMessageBox.Show(this, Resources.error_identifier, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
            }
        }

        /// <summary>
        /// Method call when clic event on Cancel button
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Without this the device would keep listening and the resend thread would keep
            // sending STARTLISTENING after the dialog has gone.
            if (_isListening)
            {
                StopScanning();
            }

            // Lets pending messages be handled before the dialog closes.
            Application.DoEvents();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion Buttons method

        #region Save

        private OcppValidations SaveChanges()
        {
            List<OcppCharger> exportCharger = new List<OcppCharger>();

            // ExportMode 0 means replace the device's chargers and 1 means add to those already
            // enabled; ValidateChargers counts them differently.
            if (rb_saveReplace.Checked)
            {
                ExportMode = 0;
            }
            else
            {
                ExportMode = 1;
            }
            // Each row carries its list index in Tag, set by InfoReceived, so the grid order does
            // not matter.
            foreach (DataGridViewRow row in dgv_chargers.Rows)
            {
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    // Tags are set from IndexOf when rows are added, so each checked row maps to
                    // its own list entry.
                    exportCharger.Add(ScannedChargers[(int)row.Tag]);
                }
            }
            foreach (DataGridViewRow row in dgv_chargersEx.Rows)
            {
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    // Chargers from the configuration grid are converted to OcppCharger so both
                    // sources export as one list.
                    exportCharger.Add(new OcppCharger(ListChargerInfo[(int)row.Tag]));
                }
            }
            // Each entry is copied before it is changed, so the objects in ScannedChargers and
            // ListChargerInfo are not modified if validation fails.
            for (int i = 0; i < exportCharger.Count; i++)
            {
                OcppCharger ocppCharger = new OcppCharger(exportCharger[i]);
                // Index is renumbered from 0 in export order: scan-grid rows first, then
                // configuration-grid rows.
                ocppCharger.Index = i;
                ocppCharger.Enabled = true;
                ocppCharger.Description = string.Empty;
                // For example, with _connectors 2, a new charger gets 2 connectors, while one that
                // ExistsInDevice keeps its stored count.
                ocppCharger.Connectors = ocppCharger.ExistsInDevice ? ocppCharger.Connectors : _connectors;
                exportCharger[i] = ocppCharger;
            }

            OcppValidations result = ValidateChargers(exportCharger);

            if (result == OcppValidations.OK)
            {
                // Only a valid selection replaces the list, so after a failed save the scan
                // results stay available for another attempt.
                ScannedChargers = exportCharger.ToList();
            }

            return result;
        }

        private OcppValidations ValidateChargers(List<OcppCharger> exportCharger)
        {
            OcppValidations result = OcppValidations.OK;

            // Example: with a limit of 8 and 5 chargers checked, replace mode gives 5 and passes,
            // while add mode with ChargersEnabled 4 gives 9 and fails with LICENSE.
            int totalChargersNum = ExportMode == 0 ?
                exportCharger.Count :
                exportCharger.Count + ChargersEnabled;

            if (totalChargersNum > _chargersLimit)
            {
                result = OcppValidations.LICENSE;
            }

            // A charger passes the version check if it lists ocpp1.6 or already exists in the
            // device.
            if (!exportCharger.TrueForAll(x => x.ProtocolVersions.Exists(y => y.Equals("ocpp1.6")) || x.ExistsInDevice))
            {
                result = OcppValidations.VERSION;
            }

            // Checks run in order and each failure overwrites the last, so IDENTIFIER wins over
            // VERSION, which wins over LICENSE, and only one message is shown.
            if (!exportCharger.TrueForAll(x => !string.IsNullOrEmpty(x.Identifier)))
            {
                result = OcppValidations.IDENTIFIER;
            }

            return result;
        }

        #endregion Save

        #region Scanning

        private void CommLossConnection(object sender, EventArgs e)
        {
            try
            {
                // The sender's string form is used as the message text; an empty string skips the
                // message but still disconnects.
                var result = sender.ToString();

                if (result != "")
                {
                    // The event may arrive off the UI thread, so the message box is shown through
                    // Invoke.
                    Invoke((Action)delegate { MetroMessageBox.Show(this, result, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk); });
                }

                _mComm?.Disconnect();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown so the comm event source is not
                // disturbed.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Stop the scanning in module and stop main button
        /// </summary>
        private void StopScanning()
        {
            // The device is told to stop first, then the local flags, so BUSSCAN lines arriving
            // afterwards are ignored by InfoReceived.
            _mComm.SendString("1OC:CMD:STOPLISTENING", true);
            _isListening = false;
            DisableListeningThread();

            ArrangeControls(false);
            // Invoke with an empty delegate blocks until the UI thread has processed it, after the
            // control updates queued by ArrangeControls.
            Invoke((MethodInvoker)delegate { return; });
        }

        /// <summary>
        /// Receive information from module
        /// </summary>
        private void InfoReceived(object s, EventArgs e)
        {
            // One message may carry several CRLF-separated lines, and each is checked against
            // every phase.
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                // This check comes before the _gettingChargers block, so the OK that ends the
                // GETCONFIGCP phase is not also taken as the reply to STARTLISTENING in the same
                // pass.
                if (_startListening && line.Contains("1OC:CMD:OK"))
                {
                    _isListening = true;
                    _startListening = false;
                    // A new list replaces the old one when listening starts, so BUSSCAN indexes
                    // start from zero.
                    ScannedChargers = new List<OcppCharger>();
                    EnableListeningThread();
                }
                else if (_startListening && line.Contains("1OC:CMD:ERR"))
                {
                    // ERR to STARTLISTENING ends the scan without starting the resend thread and
                    // resets the buttons.
                    _isListening = false;
                    _startListening = false;
                    DisableListeningThread();
                    ArrangeControls(false);
                    Invoke((MethodInvoker)delegate { return; });
                }

                if (_gettingChargers && line.Contains("1OC:CMD:GETCONFIGCP"))
                {
                    // The parser updates ListChargerInfo and reports, through
                    // updateDiscoveredChargers, whether a new entry should appear in the grid.
                    JalvirixOCPP.ParseGetConfigCharger(line, ListChargerInfo, out ChargingProfileInfo ledPattern, out bool updateDiscoveredChargers);
                    if (updateDiscoveredChargers)
                    {
                        DataGridViewRow newRow = ledPattern.GetDiscoverRow();
                        // The row keeps the list index so checkbox changes and SaveChanges can
                        // find the entry later.
                        newRow.Tag = ListChargerInfo.IndexOf(ledPattern);
                        AddRowInDataGridView(dgv_chargersEx, newRow);
                        SetTextInLabel(l_totalChargesEx, dgv_chargersEx.Rows.Count.ToString());
                        if (dgv_chargersEx.Rows.Count > 0)
                        {
                            SetControlProperties(b_save, b_save.BackColor, true, true);
                        }
                    }
                }

                // OK and ERR both end the configuration phase and start listening, so a failed
                // GETCONFIGCP does not stop the bus scan.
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

                if (_isListening && line.Contains("1OC:CMD:BUSSCAN"))
                {
                    // A false result only logs the line; the loop goes on with the rest of the
                    // message.
                    bool result = JalvirixOCPP.ParseScannedChargers(line, ScannedChargers, out bool updateDiscoveredChargers, out OcppCharger foundCharger);
                    if (!result)
                    {
                        SessionLog.WriteError(string.Format("SCANNING OCPP - Incorrect format in line: {0} ", line), 0);
                    }

                    if (updateDiscoveredChargers)
                    {
                        DataGridViewRow newRow = foundCharger.GetDiscoverRow();
                        // IndexOf gives -1 when the entry is not in the list, and the checkbox
                        // handler ignores rows tagged -1.
                        newRow.Tag = ScannedChargers.IndexOf(foundCharger);
                        AddRowInDataGridView(dgv_chargers, newRow);
                        SetTextInLabel(l_totalCharges, dgv_chargers.Rows.Count.ToString());
                        if (dgv_chargers.Rows.Count > 0)
                        {
                            SetControlProperties(b_save, b_save.BackColor, true, true);
                        }
                    }
                }
            }
        }

        #region Timer

        private void EnableListeningThread()
        {
            // The flag is cleared before the thread starts, so a stop left over from an earlier
            // scan does not end it at once.
            _stopTimer = false;
            // Each call starts a new thread; DisableListeningThread only sets the shared flag that
            // ends the loop.
            Thread timer = new Thread(ListeningThread);
            timer.Start();
        }

        private void DisableListeningThread()
        {
            _stopTimer = true;
        }

        private void ListeningThread()
        {
            while (!_stopTimer)
            {
                Thread.Sleep(MILISECONDS_LISTENINGMODE);
                // The flag is checked again after sleeping, so a stop during the 40-second wait
                // sends nothing more.
                if (!_stopTimer)
                {
                    // The loop ends on its own when the comm object is gone or disconnected.
                    if (!(_mComm != null && _mComm.Connected))
                    {
                        break;
                    }
                    else
                    {
                        _mComm.SendString("1OC:CMD:STARTLISTENING", true);
                    }
                }
            }
        }

        #endregion Timer

        #endregion Scanning

        #region Checkboxes DataGridView

        private void dgvChargers_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing at once makes a checkbox click raise CellValueChanged right away instead
            // of when the cell loses focus.
            if (dgv_chargers.IsCurrentCellDirty)
            {
                dgv_chargers.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvChargers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 marks a header cell, which carries no charger.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            if (dgv_chargers[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                return;
            }

            // The Tag gives the list index, which stays correct even if rows are re-sorted.
            var row = (int)dgv_chargers.Rows[e.RowIndex].Tag;
            // The value is read from the current cell's row, the row the user just clicked.
            var selected = Convert.ToBoolean(dgv_chargers.Rows[dgv_chargers.CurrentCell.RowIndex].Cells[0].Value.ToString());

            if (row != -1)
            {
                // The list entry is replaced by a copy with the new Enabled value instead of being
                // changed in place.
                OcppCharger tmpCharger = new OcppCharger(ScannedChargers[row])
                {
                    Enabled = selected
                };
                ScannedChargers[row] = tmpCharger;
                // The label shows how many list entries are enabled, counted after the change.
                var selectedChargers = ScannedChargers.Count(x => x.Enabled);
                SetTextInLabel(l_chargeSelected, selectedChargers.ToString());
            }
        }

        private void dgvChargersEx_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgv_chargersEx.IsCurrentCellDirty)
            {
                dgv_chargersEx.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvChargersEx_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            // Same handling as the scan grid, but for ListChargerInfo and its own selected-count
            // label.
            if (dgv_chargersEx[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                return;
            }

            var row = (int)dgv_chargersEx.Rows[e.RowIndex].Tag;
            var selected = Convert.ToBoolean(dgv_chargersEx.Rows[dgv_chargersEx.CurrentCell.RowIndex].Cells[0].Value.ToString());

            if (row != -1)
            {
                ChargingProfileInfo tmpCharger = new ChargingProfileInfo(ListChargerInfo[row])
                {
                    Enabled = selected
                };
                ListChargerInfo[row] = tmpCharger;
                var selectedChargers = ListChargerInfo.Count(x => x.Enabled);
                SetTextInLabel(l_chargeSelectedEx, selectedChargers.ToString());
            }
        }

        #endregion Checkboxes DataGridView

        /// <summary>
        /// Method executes when the form is shown
        /// </summary>
        private void frmDiscoverOcpp_Shown(object sender, EventArgs e)
        {
            // Shows an informational message each time the dialog opens, before any scan is
            // started.
            MetroMessageBox.Show(this, Resources.messageOpening, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
