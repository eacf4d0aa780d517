/*
 * Runs an LG bus scan over a V6CommObject link in a modal dialog and lets the user choose which
 * discovered units to keep. Start checks the type checkboxes and the hex address range, sends a
 * BUSSCAN text command and starts a background timeout. Replies arrive through InfoReceived, which
 * moves two flags: startScan while the command waits for its OK, then isScanning until END, a stop
 * or an error. Unit lines are parsed into ScannedUnits, STATUS lines drive the progress bar, and
 * END fills the grid. Save puts the checked rows' units back into ScannedUnits with fresh indexes
 * and sets saveChanges; comm-thread calls reach controls through Invoke-based helpers.
 */
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix.Protocols.LG
{
    public class frmDiscoverLG : MetroForm
    {
        #region Variables

        /// <summary>
        /// Link used to send commands; while the form is open, its NewCommMessage and
        /// ConnectionLoss events feed InfoReceived and CommLossConnection.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// True from the OK reply to the scan command until END, an error reply or StopScanning. It
        /// gates unit parsing, END handling and the stop prompts.
        /// </summary>
        private bool isScanning = false;
        /// <summary>
        /// True from sending BUSSCAN until the OK or an error arrives, or until WaitConnection
        /// gives up. WaitConnection and Cancel read it to spot a scan that never started.
        /// </summary>
        private bool startScan = false;
        /// <summary>
        /// Thread running WaitConnection; it is marked as a background thread, so it does not keep
        /// the process alive.
        /// </summary>
        private Thread scanningTimeout;
        /// <summary>
        /// Set by SaveChanges: 0 when the replace radio button is checked, otherwise 1.
        /// </summary>
        public int ExportMode { get; set; }
        /// <summary>
        /// Filled during the scan in arrival order and re-sorted for display. After a successful
        /// save it holds only the checked units.
        /// </summary>
        public List<LGIUUnit> ScannedUnits { get; set; }
        /// <summary>
        /// Largest number of checked units SaveChanges accepts; more makes the save fail with a
        /// warning.
        /// </summary>
        private int _unitsLimit;
        /// <summary>
        /// Set while ParseScannedUnit adds a unit, so an overlapping call spins until the first one
        /// finishes.
        /// </summary>
        private bool isSavingUnit = false;
        /// <summary>
        /// Set only after SaveChanges succeeds, just before the form closes; it stays false on
        /// cancel.
        /// </summary>
        internal bool saveChanges = false;
        /// <summary>
        /// Rebuilt on each Start click from the type checkboxes and read by GetStringAtTypes.
        /// </summary>
        private List<LGUnitType> _selectedTypes;
        /// <summary>
        /// Extra milliseconds, on top of a fixed 500, that WaitConnection waits for the OK reply.
        /// </summary>
        private int _timeoutPolling;

        #endregion

 
        
         /// <summary>
         /// Each subscription is paired with a removal on FormClosed, so the comm object stops
         /// calling into a closed form. InitializeParameters runs last, once handlers and resources
         /// are in place.
         /// </summary>
         private void frmDiscoverLG_Load(object sender, EventArgs e)
         {
             TabOrderManager list = new TabOrderManager(this);
             list.SetTabOrder();
             
             this.SetOEMResources();
              this.SetCustomTooltips();
             _mComm.NewCommMessage += new EventHandler(InfoReceived);
             _mComm.ConnectionLoss += new EventHandler(CommLossConnection);
             FormClosed += (s, e) =>
             {
                 _mComm.NewCommMessage -= InfoReceived;
                 _mComm.ConnectionLoss -= CommLossConnection;
             };
             InitializeParameters();
         }

         /// <summary>
         /// Checking the four type boxes raises ValueChanged for each box that changes. The final
         /// UpdateLabelTime refreshes the estimate even when no box changed and no event fired.
         /// </summary>
         private void InitializeParameters()
         {
            nb_start.Hexadecimal = true;
            nb_end.Hexadecimal = true;
            p_confAdv.Visible = false;
            ch_AC.Checked = true;
            ch_VENT.Checked = true;
            ch_DX.Checked = true;
            ch_AWHP.Checked = true;
            
            UpdateLabelTime();
         }

        #region Constructors

        public frmDiscoverLG(V6CommObject mComm, int unitsMax, int timeoutPolling, LGControllerConfig slaveConfig)
        {
            // Owner is set to the main form before the controls are built. ScannedUnits starts
            // empty, so the grid and save code never see null.
            Owner = Program.GetMainForm();
            this._mComm = mComm;
            this._unitsLimit = unitsMax;
            this._timeoutPolling = timeoutPolling;
            this.ScannedUnits = new List<LGIUUnit>();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);

        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns the custom content to tooltips.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_scanLG.SetToolTip(b_scanStart, Resources.tt_b_discover);
            tt_scanLG.SetToolTip(b_scanStop, QuameTix.Properties.Resources.tooltip_hsScanStop);
            tt_scanLG.SetToolTip(cb_confAdv, Resources.tt_cb_AdvConf);
            tt_scanLG.SetToolTip(cb_fullSCAN, Resources.tt_cb_fullScan);
            tt_scanLG.SetToolTip(cb_SlavesConfig, Resources.tt_cb_slaveDevice);
            tt_scanLG.SetToolTip(l_time, Resources.tt_lbl_estimatedTime);
            tt_scanLG.SetToolTip(label10, Resources.tt_lbl_range);
            tt_scanLG.SetToolTip(metroLabel1, Resources.tt_lbl_types);
            tt_scanLG.SetToolTip(ch_AC, Resources.tt_cb_AC);
            tt_scanLG.SetToolTip(ch_VENT, Resources.tt_cb_VENT);
            tt_scanLG.SetToolTip(ch_DX, Resources.tt_cb_DX);
            tt_scanLG.SetToolTip(ch_AWHP, Resources.tt_cb_AWHP);
            tt_scanLG.SetToolTip(nb_timeout, Resources.tt_nb_timeoutAdv);

            tt_scanLG.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_scanLG.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Allows to apply <see cref="JalvirixOem"/> properties. 
        /// </summary>
        private void SetOEMResources()
        {
            // DataGridView
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }

        /// <summary>
        /// Allows to change text in a label.
        /// </summary>
        /// <param name="l">The label.</param>
        /// <param name="text">The text.</param>
        private void SetTextInLabel(Label l, string text)
        {
            // When called from the comm thread, the method calls itself again on the UI thread
            // through the matching delegate. Invoke blocks until the label is set, and Update
            // repaints it at once.
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                l.Update();
            }
        }

        public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            // Same pattern as the other helpers: off the UI thread, the method re-enters itself
            // synchronously through Invoke.
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                this.Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
                pb.Value = 20;
                pb.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;  //Speed.
                pb.Enabled = true;
                pb.Update();
            }
        }

        public void SetContinuousProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                SetContinuousProgressBarCallback d = new SetContinuousProgressBarCallback(SetContinuousProgressBar);
                this.Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Continuous;
                pb.Maximum = 100;
            }
        }

        /// <summary>
        /// Allows to change the value in a progress bar.
        /// </summary>
        /// <param name="pb">The progress bar.</param>
        /// <param name="value">The new value.</param>
        private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value)
        {
            // Besides the bar, it sets the status label to the scanning text and the percent
            // label, so every STATUS line refreshes all three. DoEvents lets pending paints run
            // before returning.
            if (pb.InvokeRequired)
            {
                SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
                this.Invoke(d, new object[] { pb, value });
            }
            else
            {
                l_scanInfo.Text = Resources.text_scanning;
                pb.Value = value;
                l_percentScan.Text = value.ToString() + " %";
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets the properties of a control, safely deleting the windows bucle if needed.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <param name="backColor">Its new back color.</param>
        /// <param name="enabled">Its new Enabled state.</param>
        /// <param name="visible">Its new Visible state.</param>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            // Applies the colour, Enabled and Visible together on the UI thread, calling itself
            // through Invoke when needed.
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Allows to add a row in a DataGridView safely deleting the windows bucle if needed.
        /// </summary>
        /// <param name="dgv">The DataGridView.</param>
        /// <param name="dgvRow">The row.</param>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow });
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }

        /// <summary>
        /// Allows to arrange enabled and visible variables of each control.
        /// </summary>
        /// <param name="scan">The state of the scanning machine. If it's scanning (true) or not (false).</param>
        private void ArrangeControls(bool scan)
        {
            // When scanning, Save, Start and the config panel are disabled and Stop is enabled.
            // Otherwise Save is re-enabled only when the grid has rows (left as it was if not),
            // and the progress bar and its two labels are hidden.
            if (scan)
            {
                SetControlProperties(b_save, b_save.BackColor, false, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
                SetControlProperties(p_config, p_config.BackColor, false, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
            }
            else
            {
                if (dgv_units.Rows.Count > 0) SetControlProperties(b_save, b_save.BackColor, true, true);
                SetControlProperties(p_config, p_config.BackColor, true, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
                SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
            }
        }

        private void ClearControls()
        {
            // Save is disabled because the grid is now empty.
            dgv_units.Rows.Clear();
            b_save.Enabled = false;
        }

        #endregion

        #region Events

        #region Form Control Click Events

        /// <summary>
        /// Starts the scan by checking if the connection is stablished.
        /// </summary>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                ClearControls();
                ScannedUnits.Clear();
                // A fresh list is needed because MountTypesUnitArray only appends; reusing the old
                // list would repeat types.
                _selectedTypes = new List<LGUnitType>();
                l_percentScan.Text = "0 %";
                l_scanInfo.Text = Resources.text_initializingScan;
                pb_scan.Value = 0;
                MountTypesUnitArray();

                // These checks run after the grid and ScannedUnits are cleared but before anything
                // is sent, so a rejected setup leaves the bus untouched.
                if (_selectedTypes.Count == 0)
                {
                    MetroMessageBox.Show(this, Resources.msg_selectType, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!VerifyRanges())
                {
                    MetroMessageBox.Show(this, Resources.msg_verifyRanges, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Set before sending, so InfoReceived recognises an OK that arrives quickly on the
                // comm thread.
                startScan = true;

                SendBusScanStart();
                ArrangeControls(true);

                // The timeout thread starts only after the command is sent. If no reply clears
                // startScan in time, it calls StopScanning.
                scanningTimeout = new Thread(WaitConnection);
                scanningTimeout.IsBackground = true;
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private bool VerifyRanges()
        {
            // Equal values are allowed and scan a single address.
            return (nb_start.Value <= nb_end.Value);
        }

        private void SendBusScanStart()
        {
            // Addresses go out as uppercase hex without padding; for example, start 16 and end 255
            // give SA[10]:EA[FF].
            string order = "1LG:CMD:BUSSCAN:"
                            + $"SA[{ ((int)nb_start.Value).ToString("X") }]:"
                            + $"EA[{ ((int)nb_end.Value).ToString("X") }]";

            // The timeout is converted from seconds to whole milliseconds, so 0.5 becomes TO[500].
            order = order + ":TO[" + ((int)((nb_timeout.Value) * 1000)).ToString() + "]" ;
           
            // The type flags from GetStringAtTypes close the command.
            order = order + $":{ GetStringAtTypes() }";
           
            _mComm.SendString(order,true);
        }

        private string GetTimeByParameters()
        {
            // Inclusive count: a range of 0 to 255 gives 256 addresses.
            decimal totalAddresses = (nb_end.Value - nb_start.Value) + 1;
            decimal timeout;
            int numOfTypes = GetNumOfTypes();
            // Returns the dash placeholder, without any arithmetic, when no type is chosen or the
            // range is inverted.
            if (numOfTypes == 0 || !VerifyRanges())
            { return string.Format(Resources.estimatedTime, "-"); }
            int coef = 1;
            if (cb_fullSCAN.Checked) coef = 2;
            timeout = nb_timeout.Value;
            // Whole minutes, truncated. Example: 256 addresses × 4 types × coef 1 × 0.5 s / 60 =
            // 8.53, shown as 8; with full scan, coef 2 gives 17. Zero shows the few-seconds text
            // and 1 uses the singular word.
            int estimatedTime = (int)(totalAddresses * numOfTypes * coef * timeout / 60);
            
            return string.Format(Resources.estimatedTime, 
                                        (estimatedTime == 1 ? estimatedTime + " " + Resources.lb_minute : 
                                        (estimatedTime == 0 ? Resources.lb_fewSeconds : estimatedTime + " " + Resources.lb_minutes)));
        }
        
        private void UpdateLabelTime()
        {
            l_time.Text = GetTimeByParameters();
        }

        private string GetStringAtTypes()
        {
             // Si se añade una nueva UnitType, modificar número en "{5}", "0");
            string typesString = "A[{1}]:V[{2}]:D[{3}]:W[{4}]:S[{5}]";
            // Each enum value except NONE fills the placeholder whose number equals its integer
            // value: 1 if selected, otherwise 0. Placeholders with no matching value stay
            // untouched here.
            foreach (LGUnitType type in Enum.GetValues(typeof(LGUnitType)))
            {
                if (type != LGUnitType.NONE)
                {
                    if (_selectedTypes.Contains(type))
                    { typesString = typesString.Replace("{" + (int)type + "}", "1");}
                    else
                    { typesString = typesString.Replace("{" + (int)type + "}", "0");}
                }
            }
            // Any {5} still present after the loop becomes 0, so the S field never goes out as a
            // raw placeholder.
            typesString = typesString.Replace("{5}", "0");
            return typesString;
        }

        /// <summary>
        /// Saves the selected units and closes the form if they don't exceed the units limit.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // On failure the form stays open and ScannedUnits keeps its earlier contents.
            if (SaveChanges())
            {
                saveChanges = true;
                Close();
            }
            else
            {
                MetroMessageBox.Show(this, string.Format(Resources.warning_maxUnits, _unitsLimit), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sends a stop command when clicking on stop button.
        /// </summary>
        private void b_scanStop_Click(object sender, EventArgs e)
        {
            // Stop acts only after the device has accepted the scan; while startScan is pending,
            // this button does nothing.
            if (isScanning)
            {
                if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning();
                }
            }
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // If the user declines the prompt, the method returns and the form stays open.
            if (isScanning)
            {
                if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StopScanning();
                }
                else return;
            }

            // The scan command was sent but not yet acknowledged. Clearing the flag keeps
            // WaitConnection from acting later, and a stop is still sent.
            if (startScan)
            {
                startScan = false;
                StopScanning();
            }

            this.Close();
        }

        #endregion

        private bool SaveChanges()
        {
            List<LGIUUnit> toSave = new List<LGIUUnit>();
            // ExportMode is set before the limit check, so it changes even when the save is
            // refused.
            if (rb_saveReplace.Checked) { ExportMode = 0;}
            else { ExportMode = 1;}
            
            foreach (DataGridViewRow row in dgv_units.Rows)
            {
                // Each row carries its unit in Tag, set by LoadUnitsInDGV, so the grid order does
                // not matter.
                if (Convert.ToBoolean(row.Cells[0].Value)) toSave.Add((LGIUUnit)row.Tag);
            }

            // Kept units are renumbered 0..n-1 in grid order; checked rows holding Index 3 and 7
            // become 0 and 1. This runs before the limit check, so Index changes even when false
            // is returned.
            for (int i = 0; i < toSave.Count; i++) { toSave[i].Index = i; }
            // Exactly _unitsLimit checked units are still accepted.
            if (toSave.Count > _unitsLimit) {return false;}
            else
            {

                ScannedUnits = toSave;
                return true;
            }
        }

        /// <summary>
        /// Waits 500 ms + _timeoutPolling after sending the scan command, if the Bus Scan doesn't start properly, it cancels it.
        /// </summary>
        private void WaitConnection()
        {
            // Runs on the background thread; for example, a _timeoutPolling of 1000 waits 1.5 s in
            // total.
            Thread.Sleep(500 + _timeoutPolling);
            // Still true means neither an OK nor an error reply arrived in time.
            if (startScan == true)
            {
                startScan = false;
                StopScanning();
            }
        }

        /// <summary>
        /// Cancels the scanning if the connection goes down. Also, sends an alert message.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            try
            {
                // The sender's text is the message to show; an empty one skips the box. The box is
                // shown on the UI thread through Invoke before the link is disconnected.
                string message = sender.ToString();
                if (message != "") Invoke(new Action(() => { MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                if (_mComm != null) _mComm.Disconnect();
            }
            catch (Exception ex)
            {
                // Any exception here is logged and not rethrown.
                SessionLog.WriteError(ex);
            }
        }

        private void MountTypesUnitArray()
        {
            // Appends in the fixed order AC, VENT, DX, AWHP to the list created by the Start
            // click.
            if (ch_AC.Checked) _selectedTypes.Add(LGUnitType.AC);
            if (ch_VENT.Checked) _selectedTypes.Add(LGUnitType.VENT);
            if (ch_DX.Checked) _selectedTypes.Add(LGUnitType.DX);
            if (ch_AWHP.Checked) _selectedTypes.Add(LGUnitType.AWHP);
        }
        
        private int GetNumOfTypes()
        {
            // Counts the checkboxes directly, so the estimate works before _selectedTypes exists.
            int num = 0;
            if (ch_AC.Checked) num++;
            if (ch_VENT.Checked) num++;
            if (ch_DX.Checked) num++;
            if (ch_AWHP.Checked) num++;
            return num;
        }

        /// <summary>
        /// Sends a cancel command to the HCAA. Restore the UI to its initial state.
        /// </summary>
        private void StopScanning()
        {
            // isScanning is cleared first, so unit and END lines that arrive afterwards are
            // ignored. The stop command is sent even if the scan never began.
            isScanning = false;
            _mComm.SendString("1LG:CMD:STOPBUSSCAN", true);
            ArrangeControls(false);

            this.Invoke(new MethodInvoker(() =>
            {
            }));
        }

        /// <summary>
        /// Receives the info sent by the HCAA. Checks each command sent and takes action in consecuence.
        /// </summary>
        private void InfoReceived(object s, EventArgs e)
        {
            // One message can carry several CRLF-separated lines. Each line is tested against
            // every section below, so a single line can trigger more than one.
            foreach (string line in System.Text.RegularExpressions.Regex.Split(s.ToString(), "\r\n"))
            {
                #region OK
                // Honoured only while a start is pending, so an OK that arrives when no scan is
                // starting does nothing.
                if (startScan && line.Contains("1LG:CMD:OK"))
                {
                    StartScanning();
                    startScan = false;
                }
                #endregion

                #region ERR
                // A generic error reply shows the failure, clears the pending start and sends a
                // stop.
                if (line.Contains("1LG:CMD:ERR"))
                {
                    startScan = false;
                    this.Invoke(new Action(() => { MetroMessageBox.Show(this, Resources.message_lg_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                    StopScanning();
                }

                // The BUSSCAN error reply resets the flags and controls without sending a stop
                // command.
                if (line.Contains("1LG:CMD:BUSSCAN:ERR"))
                {
                    this.Invoke(new Action(() => { MetroMessageBox.Show(this, Resources.message_lg_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                    isScanning = false;
                    startScan = false;
                    ArrangeControls(false);
                }
                #endregion

                #region BUSSCAN TYPE

                // Unit lines are ignored unless the device has acknowledged the scan.
                if (isScanning && line.Contains("CMD:BUSSCAN:TYPE"))
                {
                    ParseScannedUnit(line);
                }
                    
                #endregion

                #region BUSSCAN STATUS

                // Any line containing STATUS updates the progress bar, whatever the flags.
                if (line.Contains("STATUS"))
                {
                    UpdateScanProgressBar(line);
                }

                #endregion

                #region BUSSCAN END

                // END sorts by Index, which is arrival order. LoadUnitsInDGV then re-sorts by
                // IndoorUnit on the UI thread.
                if (isScanning && line.Contains("CMD:BUSSCAN:END"))
                {
                    isScanning = false;
                    startScan = false;
                    ScannedUnits = ScannedUnits.OrderBy(x => x.Index).ToList();
                    ArrangeControls(false);
                   
                        this.Invoke(new MethodInvoker(() =>
                        {
                            LoadUnitsInDGV();
                        }));
                }

                #endregion
            }
        }

        private void LoadUnitsInDGV()
        {
            //Clear the Grid View data, and refresh the scannedUnits array
            dgv_units.Rows.Clear();
            // The grid order set here is only the initial one; each row carries its unit in Tag.
            ScannedUnits = ScannedUnits.OrderBy(x => x.IndoorUnit).ToList();
            foreach (LGIUUnit unit in ScannedUnits)
            {
                // Rows.Add returns the new row's index, which is used to set Tag on that same row.
                dgv_units.Rows[dgv_units.Rows.Add(unit.GetScannedRow())].Tag = unit;
            }
            // Save is enabled only when at least one unit was found.
            if (dgv_units.RowCount > 0) b_save.Enabled = true;
        }

        private void ParseScannedUnit(string line)
        {
            // Waits in 50 ms steps while another call is adding a unit; the flag is cleared at the
            // end on both branches.
            while (isSavingUnit) { Thread.Sleep(50); }
            isSavingUnit = true;
            if (JalvirixLG.IsValidUnitFromScan(line))
            {
                // The line is split on colons, and the unit's Index is its arrival position: the
                // third valid unit gets 2.
                LGIUUnit newUnit = new LGIUUnit(line.Split(':'), ScannedUnits.Count);
                ScannedUnits.Add(newUnit);
                SetTextInLabel(l_availableUnits, $"{ScannedUnits.Count} / {ScannedUnits.Count}");
            }
            else
            {
                // Lines that fail validation are logged and skipped.
                SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_parseScannedIUUnit, line), 0);
            }
            isSavingUnit = false;
        }

        private void UpdateScanProgressBar(string line)
        {
            // Takes the text between the first '=' and the next one, or the end of the line.
            string percentageVal = line.Split('=')[1];
            // Drops the first character and the last four; a 7-character part keeps characters 1
            // and 2. The part must be at least 5 characters long, and what remains must parse as
            // an integer.
            int percentage = Convert.ToInt32(percentageVal.Substring(1, percentageVal.Length - 5));
            SetProgressBarValue(pb_scan, percentage);
        }

        /// <summary>
        /// Shows and enable the progress bar at scan mode.
        /// </summary>
        private void StartScanning()
        {
            // The flag is set before the controls are shown, so unit lines processed right
            // afterwards are accepted.
            isScanning = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
            SetTextInLabel(l_scanInfo, Resources.text_preparingScan);
        }

        #endregion

        #region Form Control Changed Events


        private void cb_confAdv_CheckedChanged(object sender, EventArgs e)
        {
            p_confAdv.Visible = cb_confAdv.Checked;
        }

        private void b_default_Click(object sender, EventArgs e)
        {
            // Changing the value raises ValueChanged, which refreshes the time estimate.
            nb_timeout.Value = 0.5M;
        }

        private void cb_fullSCAN_CheckedChanged(object sender, EventArgs e)
        {
            // Full scan hides the slave combo panel and doubles the estimate.
            p_pdi.Visible = !cb_fullSCAN.Checked;
            UpdateLabelTime();
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            // Shared by the range, timeout and type controls.
            UpdateLabelTime();
        }

  
        private void dgvLoadData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits checkbox edits at once, so CellValueChanged fires on the click rather than
            // when the cell loses focus.
            if (dgv_units.IsCurrentCellDirty)
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvLoadData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report -1 and are skipped; only checkbox cells go further.
            if (e.ColumnIndex == -1 || e.RowIndex == -1) return;
            if (dgv_units[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell)) return;
            int selectedRow = e.RowIndex;
            // The new state is read from column 0 of the current cell's row.
            bool actualEnabled = Convert.ToBoolean(dgv_units.Rows[dgv_units.CurrentCell.RowIndex].Cells[0].Value.ToString());
            
            if (selectedRow != -1)
            {
                // Uses the row index as a position in ScannedUnits, matching the order
                // LoadUnitsInDGV leaves. It builds a unit from the stored one, sets Enabled and
                // stores it back; the label then shows enabled units over grid rows.
                LGIUUnit unit = new LGIUUnit(ScannedUnits[selectedRow]);
                unit.Enabled = actualEnabled;
                ScannedUnits[selectedRow] = unit;
                int rowsEnabled = ScannedUnits.Count(x => x.Enabled == true);
                SetTextInLabel(l_availableUnits, $"{rowsEnabled} / {dgv_units.Rows.Count}");
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Each delegate matches the signature of the helper that calls itself through it on the UI
        /// thread.
        /// </summary>
        private delegate void SetTextInLabelCallback(Label l, string text);
        private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        private delegate void SetContinuousProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        #endregion

       

      

        #region Disposables
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only when it exists.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverLG));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tt_scanLG = new MetroFramework.Components.MetroToolTip();
            this.p_scan = new QuameTix.TransparentPanel();
            this.p_config = new System.Windows.Forms.Panel();
            this.p_confAdv = new System.Windows.Forms.Panel();
            this.metroLabel3 = new QuameTix.JalvirixLabel();
            this.b_default = new QuameTix.JalvirixButton();
            this.nb_timeout = new System.Windows.Forms.NumericUpDown();
            this.metroLabel6 = new QuameTix.JalvirixLabel();
            this.cb_confAdv = new QuameTix.JalvirixCheckBox();
            this.label10 = new QuameTix.JalvirixLabel();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.metroLabel5 = new QuameTix.JalvirixLabel();
            this.metroLabel4 = new QuameTix.JalvirixLabel();
            this.ch_AC = new QuameTix.JalvirixCheckBox();
            this.nb_end = new System.Windows.Forms.NumericUpDown();
            this.ch_VENT = new QuameTix.JalvirixCheckBox();
            this.nb_start = new System.Windows.Forms.NumericUpDown();
            this.ch_DX = new QuameTix.JalvirixCheckBox();
            this.ch_AWHP = new QuameTix.JalvirixCheckBox();
            this.l_availableUnits = new QuameTix.JalvirixLabel();
            this.label4 = new QuameTix.JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label15 = new QuameTix.JalvirixLabel();
            this.l_time = new QuameTix.JalvirixLabel();
            this.rb_saveAdd = new QuameTix.JalvirixRadioButton();
            this.rb_saveReplace = new QuameTix.JalvirixRadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new QuameTix.JalvirixLabel();
            this.l_scanInfo = new QuameTix.JalvirixLabel();
            this.b_scanStop = new QuameTix.JalvirixButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.p_pdi = new System.Windows.Forms.Panel();
            this.cb_SlavesConfig = new QuameTix.ComboBoxEx();
            this.cb_fullSCAN = new QuameTix.JalvirixCheckBox();
            this.metroLabel2 = new QuameTix.JalvirixLabel();
            this.l_percentScan = new QuameTix.JalvirixLabel();
            this.b_scanStart = new QuameTix.JalvirixButton();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.label13 = new QuameTix.JalvirixLabel();
            this.dgv_units = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.pb_scan = new MetroFramework.Controls.MetroProgressBar();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_scan.SuspendLayout();
            this.p_config.SuspendLayout();
            this.p_confAdv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_end)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_start)).BeginInit();
            this.panel4.SuspendLayout();
            this.p_pdi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.SuspendLayout();
            // 
            // tt_scanLG
            // 
            this.tt_scanLG.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_scanLG.StyleManager = null;
            this.tt_scanLG.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_scan
            // 
            resources.ApplyResources(this.p_scan, "p_scan");
            this.p_scan.Controls.Add(this.p_config);
            this.p_scan.Controls.Add(this.l_availableUnits);
            this.p_scan.Controls.Add(this.label4);
            this.p_scan.Controls.Add(this.panel2);
            this.p_scan.Controls.Add(this.label15);
            this.p_scan.Controls.Add(this.l_time);
            this.p_scan.Controls.Add(this.rb_saveAdd);
            this.p_scan.Controls.Add(this.rb_saveReplace);
            this.p_scan.Controls.Add(this.panel1);
            this.p_scan.Controls.Add(this.label3);
            this.p_scan.Controls.Add(this.l_scanInfo);
            this.p_scan.Controls.Add(this.b_scanStop);
            this.p_scan.Controls.Add(this.panel4);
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
            // p_config
            // 
            this.p_config.Controls.Add(this.p_confAdv);
            this.p_config.Controls.Add(this.cb_confAdv);
            this.p_config.Controls.Add(this.label10);
            this.p_config.Controls.Add(this.metroLabel1);
            this.p_config.Controls.Add(this.metroLabel5);
            this.p_config.Controls.Add(this.metroLabel4);
            this.p_config.Controls.Add(this.ch_AC);
            this.p_config.Controls.Add(this.nb_end);
            this.p_config.Controls.Add(this.ch_VENT);
            this.p_config.Controls.Add(this.nb_start);
            this.p_config.Controls.Add(this.ch_DX);
            this.p_config.Controls.Add(this.ch_AWHP);
            resources.ApplyResources(this.p_config, "p_config");
            this.p_config.Name = "p_config";
            // 
            // p_confAdv
            // 
            this.p_confAdv.Controls.Add(this.metroLabel3);
            this.p_confAdv.Controls.Add(this.b_default);
            this.p_confAdv.Controls.Add(this.nb_timeout);
            this.p_confAdv.Controls.Add(this.metroLabel6);
            resources.ApplyResources(this.p_confAdv, "p_confAdv");
            this.p_confAdv.Name = "p_confAdv";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // b_default
            // 
            this.b_default.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_default.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_default, "b_default");
            this.b_default.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_default.Name = "b_default";
            this.b_default.UseVisualStyleBackColor = false;
            this.b_default.Click += new System.EventHandler(this.b_default_Click);
            // 
            // nb_timeout
            // 
            this.nb_timeout.DecimalPlaces = 1;
            this.nb_timeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.nb_timeout, "nb_timeout");
            this.nb_timeout.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            65536});
            this.nb_timeout.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nb_timeout.Name = "nb_timeout";
            this.nb_timeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nb_timeout.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // cb_confAdv
            // 
            resources.ApplyResources(this.cb_confAdv, "cb_confAdv");
            this.cb_confAdv.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_confAdv.Name = "cb_confAdv";
            this.cb_confAdv.CheckedChanged += new System.EventHandler(this.cb_confAdv_CheckedChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // ch_AC
            // 
            resources.ApplyResources(this.ch_AC, "ch_AC");
            this.ch_AC.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_AC.Name = "ch_AC";
            this.ch_AC.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // nb_end
            // 
            resources.ApplyResources(this.nb_end, "nb_end");
            this.nb_end.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_end.Name = "nb_end";
            this.nb_end.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_end.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ch_VENT
            // 
            resources.ApplyResources(this.ch_VENT, "ch_VENT");
            this.ch_VENT.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_VENT.Name = "ch_VENT";
            this.ch_VENT.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // nb_start
            // 
            resources.ApplyResources(this.nb_start, "nb_start");
            this.nb_start.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_start.Name = "nb_start";
            this.nb_start.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ch_DX
            // 
            resources.ApplyResources(this.ch_DX, "ch_DX");
            this.ch_DX.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_DX.Name = "ch_DX";
            this.ch_DX.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ch_AWHP
            // 
            resources.ApplyResources(this.ch_AWHP, "ch_AWHP");
            this.ch_AWHP.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_AWHP.Name = "ch_AWHP";
            this.ch_AWHP.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // l_availableUnits
            // 
            resources.ApplyResources(this.l_availableUnits, "l_availableUnits");
            this.l_availableUnits.ForeColor = System.Drawing.Color.Black;
            this.l_availableUnits.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_availableUnits.Name = "l_availableUnits";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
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
            // l_time
            // 
            resources.ApplyResources(this.l_time, "l_time");
            this.l_time.ForeColor = System.Drawing.Color.Black;
            this.l_time.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_time.Name = "l_time";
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
            this.rb_saveReplace.Checked = true;
            this.rb_saveReplace.ForeColor = System.Drawing.Color.Black;
            this.rb_saveReplace.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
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
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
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
            this.b_scanStop.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            resources.ApplyResources(this.b_scanStop, "b_scanStop");
            this.b_scanStop.ForeColor = System.Drawing.Color.DimGray;
            this.b_scanStop.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_scanStop.Name = "b_scanStop";
            this.b_scanStop.UseVisualStyleBackColor = false;
            this.b_scanStop.Click += new System.EventHandler(this.b_scanStop_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.p_pdi);
            this.panel4.Controls.Add(this.cb_fullSCAN);
            this.panel4.Controls.Add(this.metroLabel2);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // p_pdi
            // 
            this.p_pdi.Controls.Add(this.cb_SlavesConfig);
            resources.ApplyResources(this.p_pdi, "p_pdi");
            this.p_pdi.Name = "p_pdi";
            // 
            // cb_SlavesConfig
            // 
            this.cb_SlavesConfig.BackColor = System.Drawing.Color.White;
            this.cb_SlavesConfig.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_SlavesConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_SlavesConfig, "cb_SlavesConfig");
            this.cb_SlavesConfig.FormattingEnabled = true;
            this.cb_SlavesConfig.GreyedBackColor = false;
            this.cb_SlavesConfig.Items.AddRange(new object[] {
            resources.GetString("cb_SlavesConfig.Items"),
            resources.GetString("cb_SlavesConfig.Items1")});
            this.cb_SlavesConfig.Name = "cb_SlavesConfig";
            // 
            // cb_fullSCAN
            // 
            resources.ApplyResources(this.cb_fullSCAN, "cb_fullSCAN");
            this.cb_fullSCAN.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_fullSCAN.Name = "cb_fullSCAN";
            this.cb_fullSCAN.CheckedChanged += new System.EventHandler(this.cb_fullSCAN_CheckedChanged);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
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
            this.b_scanStart.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_scanStart.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanStart, "b_scanStart");
            this.b_scanStart.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_scanStart.Name = "b_scanStart";
            this.b_scanStart.UseVisualStyleBackColor = false;
            this.b_scanStart.Click += new System.EventHandler(this.b_scanStart_Click);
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
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // dgv_units
            // 
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_units, "dgv_units");
            this.dgv_units.BackgroundColor = System.Drawing.Color.White;
            this.dgv_units.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_units.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_units.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_units.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn3,
            this.Column1});
            this.dgv_units.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_units.EnableHeadersVisualStyles = false;
            this.dgv_units.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_units.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_units.RowTemplate.Height = 25;
            this.dgv_units.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_units.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadData_CellValueChanged);
            this.dgv_units.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvLoadData_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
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
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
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
            // frmDiscoverLG
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_scan);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDiscoverLG";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDiscoverLG_Load);
            this.p_scan.ResumeLayout(false);
            this.p_scan.PerformLayout();
            this.p_config.ResumeLayout(false);
            this.p_config.PerformLayout();
            this.p_confAdv.ResumeLayout(false);
            this.p_confAdv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_end)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_start)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.p_pdi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        protected internal System.ComponentModel.IContainer components;
        protected internal TransparentPanel p_scan;
        protected internal System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Column 0 holds the checkboxes whose values SaveChanges and the cell-change handler read.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_units;
        protected internal System.Windows.Forms.Panel panel3;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal MetroFramework.Components.MetroToolTip tt_scanLG;
        private JalvirixLabel label3;
        private JalvirixLabel label10;
        private JalvirixLabel l_scanInfo;
        private JalvirixButton b_scanStop;
        private JalvirixLabel l_percentScan;
        private MetroFramework.Controls.MetroProgressBar pb_scan;
        private JalvirixButton b_scanStart;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label13;
        private JalvirixLabel label6;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        private JalvirixLabel metroLabel1;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel metroLabel4;
        /// <summary>
        /// Ranges from 0 to 255, starts at 255, and is shown in hex.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nb_end;
        /// <summary>
        /// Ranges from 0 to 255 and is shown in hex; it must not exceed nb_end for a scan to start.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nb_start;
        private JalvirixCheckBox ch_AWHP;
        private JalvirixCheckBox ch_DX;
        private JalvirixCheckBox ch_VENT;
        private JalvirixCheckBox ch_AC;
        private JalvirixLabel l_time;
        /// <summary>
        /// Drop-down list with two resource items, kept inside p_pdi.
        /// </summary>
        public ComboBoxEx cb_SlavesConfig;
        private JalvirixLabel metroLabel2;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label15;
        private System.Windows.Forms.Panel p_config;
        private JalvirixLabel l_availableUnits;
        private JalvirixLabel label4;
        private JalvirixCheckBox cb_fullSCAN;
        private JalvirixCheckBox cb_confAdv;
        private System.Windows.Forms.Panel p_confAdv;
        /// <summary>
        /// Timeout in seconds with one decimal place, from 0.5 to 9.9 in steps of 0.1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nb_timeout;
        private JalvirixLabel metroLabel6;
        private JalvirixButton b_default;
        /// <summary>
        /// Hidden while full scan is checked.
        /// </summary>
        private System.Windows.Forms.Panel p_pdi;
        private JalvirixLabel metroLabel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        #endregion
    }
}
