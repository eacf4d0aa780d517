using MetroFramework;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using SelroTor;
using QuameTix.JalvirixUtils;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Threading;

namespace QuameTix.Protocols.ME
{
    public partial class frmDiscoverMe : MetroFramework.Forms.MetroForm
    {
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);

        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);

        private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);

        private delegate void SetTextInLabelCallback(Label l, string text);

        private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

        private readonly System.Threading.Mutex savingGroupMutex = new System.Threading.Mutex();

        internal bool saveChanges;

        private bool isScanning;

        // Flag that indicates that the scanning process is starting 
        // This avoids starting a new scanning process if the controller is already in a scan
        private bool startScan;

        // Communication with the MAPS
        private SelroTor.V6CommObject _mComm;

        //Thread for checking the connection in scanning process
        private System.Threading.Thread scanningTimeout;

        // Attribute which contians the information about the controller (IP, port, name...)
        private MeController controller;

        /// <summary>
        /// Reference to the configuration of the Mitsubishi Electric controller.
        /// </summary>
        public MeController NewController { get; set; }

        /// <summary>
        /// List with all the information about the groups scanned in the Mitsubishi Electric controler.
        /// </summary>
        public List<ScannedGroup> ScannedGroups { get; set; }

        /// <summary>
        /// Selects whether the scan results are saved in a file or into the JalvirixBoX.
        /// </summary>
        public int ExportMode { get; set; }

        ///<summary>
        ///Int variable that indicates how many groups are allowed to discover in order 
        ///to launch a message when the discover finished.
        ///</summary>
        private int groupLimits;

        /// <summary>
        /// Creates an instance of frmDiscoverME
        /// </summary>
        ///<param name="mComm">Object which manages the communication with Maps.</param>
        ///<param name="controller">Current controller.</param>
        ///<param name="groupLimits"> number of groups of th emodel. </param>
        ///<param name="initializeForm">Boolean, if it is true, the form is initialized.</param>
        public frmDiscoverMe(SelroTor.V6CommObject mComm, MeController controller, int groupLimits, bool initializeForm = true) : base()
        {
            // With initializeForm false, no Owner is set and InitializeComponent is skipped. All
            // controls stay null, so only the non-UI members such as ParseScannedGroup and
            // GenerateGroupFromRow can be used.
            if (initializeForm)
                Owner = Program.GetMainForm(null);

            _mComm = mComm;
            this.groupLimits = groupLimits;
            // These subscriptions are removed when the form closes.
            _mComm.NewCommMessage += new EventHandler(InfoReceived);
            _mComm.ConnectionLoss += new EventHandler(CommLossConnection);
            FormClosed += (s, e) =>
            {
                _mComm.NewCommMessage -= new EventHandler(InfoReceived);
                _mComm.ConnectionLoss -= new EventHandler(CommLossConnection);
            };
            ScannedGroups = new List<ScannedGroup>();
            this.controller = controller;

            if (initializeForm)
            {
                InitializeComponent();
                JalvirixAnalytics.TrackScreen(this.Name);
            }
        }

        /// <summary>
        /// Set styles defined by the customer.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_groups.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_groups.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void SetCustomTooltips()
        {
            tt_meScan.SetToolTip(b_scanStart, QuameTix.Properties.Resources.tooltip_meScan_b_scanStart);
            tt_meScan.SetToolTip(b_scanStop, QuameTix.Properties.Resources.tooltip_meScan_b_scanStop);
            tt_meScan.SetToolTip(b_exportConfig, QuameTix.Properties.Resources.tooltip_meScan_b_exportConfig);
            tt_meScan.SetToolTip(this.b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_meScan.SetToolTip(this.b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Each setter re-invokes itself on the form's thread when called from another thread, then
        /// returns so the change is not applied twice.
        /// </summary>
        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(d, new object[] { l, text });
                return;
            }
            l.Text=text;

            l.Update();
        }

        public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                this.Invoke(d, new object[] { pb });
                return;
            }
            else
            {
                // The value is set while in marquee style, so it only matters if the style is
                // later switched back.
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.Value = 20;
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb.MarqueeAnimationSpeed = 300;
                pb.Enabled = true;
            }
            pb.Update();
        }

        private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value)
        {
            if (pb.InvokeRequired)
            {
                SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
                this.Invoke(d, new object[] { pb, value });
                return;
            }
            l_scanInfo.Text = Resources.text_scanning;
            pb.Value = value;
            l_percentScan.Text = value.ToString() + " %";
        }

        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, backColor, enabled, visible });
                return;
            }
            ctrl.BackColor = backColor;
            ctrl.Enabled = enabled;
            ctrl.Visible = visible;

        }
        public void AddRowInDataGridView(DataGridView dgv, System.Windows.Forms.DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow });
                return;
            }

            dgv.Rows.Add(dgvRow);
        }

        /// <summary>
        /// Event input when the start scan button is clicked.
        /// It checks if there is comms with the Maps then starts the scanning process.
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                //Arrange controls to the scanning
                ClearControls();
                ScannedGroups.Clear();
                l_percentScan.Text = "0 %";
                l_scanInfo.Text = Resources.text_initScan;
                pb_scan.Value = 0;
                // Set before sending, so the OK reply is recognised even if it arrives at once.
                startScan = true;
                // Command format: "1ME:CMD:BUSSCAN,<TypeIndex>,<Ip>:<Port>".
                _mComm.SendString("1ME:CMD:BUSSCAN," + controller.TypeIndex.ToString() + "," + controller.Ip + ":" + controller.Port.ToString(), true);
                ArrangeControls(true);

                //Wait for connection in a solid thread
                scanningTimeout = new Thread(WaitConnection);
                scanningTimeout.IsBackground = true;
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_startScanNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return;
        }

        private void ArrangeControls(bool scan)
        {
            if (scan)
            {
                SetControlProperties(b_save, this.b_save.BackColor, false, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
            }
            else
            {
                // Save is enabled only if there are rows, but it is never disabled here;
                // ClearControls does that before a new scan.
                if (dgv_groups.Rows.Count > 0)
                {
                    SetControlProperties(b_save, this.b_save.BackColor, true, true);
                }
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);
                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                SetControlProperties(l_percentScan, pb_scan.BackColor, false, false);
                SetControlProperties(l_scanInfo, pb_scan.BackColor, false, false);
            }
        }

        private void ClearControls()
        {
            dgv_groups.Rows.Clear();
            b_save.Enabled = false;
        }

        /// <summary>
        /// Event input when the save button is clicked.
        /// Generates a new configuration. 
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (SaveChanges())
            {
                saveChanges = true;
                Close();
            }
            return;
        }

        /// <summary>
        /// Creates an ME configurator adding all the scanned groups. 
        /// </summary>
        ///<returns>true if there is no problem, false if something failed.</returns>
        private bool SaveChanges()
        {
            // Builds a fresh group list on NewController from the rows now in the grid, not from
            // ScannedGroups. Always returns true, so the save button always closes the form.
            MeGroup cGroup = null;
            this.NewController = this.controller;
            this.NewController.Groups = new List<MeGroup>();

            // Always fills exactly 50 slots in order, so Groups[i].Idx == i afterwards. Slots with
            // no matching row, or whose row fails to convert, get a disabled default group.
            for (int i = 0; i < 50; i++)
            {
                bool found = false;

                //Check if the group is in the array of detected groups
                for (int j = 0; j < dgv_groups.RowCount; j++)
                {
                    //Extract the group number from the string that indicates it in the dataGridView
                    if (Convert.ToInt32(dgv_groups.Rows[j].Cells[1].Value.ToString().Substring(1)) - 1 == i)
                    {
                        //Generating group from the row of the dataGridView
                        if (GenerateGroupFromRow(dgv_groups.Rows[j], i, out cGroup))
                        {
                            NewController.Groups.Add(cGroup);
                        }
                        //If the group is one of the wrong detected --> Detault group
                        else
                        {
                            GenerateDefaultGroup(i);
                        }

                        found = true;
                        // Only the first row with a given group number is used for that slot.
                        break;
                    }
                }
                //If the group was not discovered, generates a default group
                if (!found)
                {
                    GenerateDefaultGroup(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Placeholder for an unscanned slot: disabled, M-NET address equal to the slot index, fan
        /// speed 4.
        /// </summary>
        private void GenerateDefaultGroup(int idx)
        {
            NewController.Groups.Add(new MeGroup()
            {
                Idx = idx,
                Type = MEGroupType.IC,
                FanSpeed = 4,
                MnetAddr = idx,
                Enabled = false,
                Description = ""
            });
        }

        /// <summary>
        /// Reads cells by position: 0 enabled, 1 group, 3 model, 4 fan speed, 6 fan ext low, 7
        /// wireless. This must stay in step with GetRowFromGroup. Missing text cells are logged and
        /// replaced by defaults.
        /// </summary>
        public bool GenerateGroupFromRow(DataGridViewRow row, int groupIdx, out MeGroup newGroup)
        {
            try
            {
                newGroup = new MeGroup();
                string modelTxt = "";
                string fsTxt = "";
                string fexlowTxt = "";
                string urcTxt = "";

                if (row == null || groupIdx < 0)
                {
                    return false;
                }

                newGroup.Idx = groupIdx;

                //Model
                if (row.Cells[3].Value != null)
                {
                    modelTxt = row.Cells[3].Value.ToString();
                }
                else
                {
                    SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_discoverME_column, "Model", groupIdx));
                    modelTxt = "IC";
                }
                newGroup.Type = JalvirixMe.GetModelIdxFromString(modelTxt);

                //FanSpeed
                if (row.Cells[4].Value != null)
                {
                    fsTxt = row.Cells[4].Value.ToString();
                }
                else
                {
                    SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_discoverME_column, "Fan Speed", groupIdx));
                    fsTxt = "4STAGES";
                }

                if (row.Cells[6].Value != null)
                {
                    fexlowTxt = row.Cells[6].Value.ToString();
                }
                else
                {
                    SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_discoverME_column, "Fan Exlow", groupIdx));
                    fexlowTxt = "";
                }

                newGroup.FanSpeed = JalvirixMe.GetFanSpeedFromString(fsTxt, fexlowTxt);

                //Wireless
                if (row.Cells[7].Value != null)
                {
                    urcTxt = row.Cells[7].Value.ToString();
                }
                else
                {
                    SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_discoverME_column, "URC", groupIdx));
                    urcTxt = "";
                }
                newGroup.Urc = GetURCFromCell(urcTxt);

                if (newGroup.Type == MEGroupType.SYS_COMPONENT)
                {
                    newGroup.Description = "Mitsubishi Electric System Component";
                }
                else
                {
                    newGroup.Description = "";
                }

                // Enabled
                if ((bool)row.Cells[0].Value == true)
                {
                    newGroup.Enabled = true;
                }
                else
                {
                    newGroup.Enabled = false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_generateGroupFromRow, groupIdx));
                newGroup = new MeGroup();
                return false;
            }
        }
        private bool GetURCFromCell(string value)
        {
            // Matches the exact text GetRowFromGroup writes for a wireless group; any other value
            // means false.
            if (value == "Enabled")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives the gateway 500 ms to answer BUSSCAN with OK. If isScanning is still false by
        /// then, the scan is cancelled and the controls are restored.
        /// </summary>
        private void WaitConnection()
        {
            System.Threading.Thread.Sleep(500);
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
        /// The sender's text is the message to show; an empty text skips the dialog but still
        /// disconnects.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            string lossConnection_msg = sender.ToString();
            if (lossConnection_msg != "")
            {
                Invoke(() =>
                {
                    MetroMessageBox.Show(this, lossConnection_msg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                });
            }
            if (_mComm != null)
            {
                _mComm.Disconnect();
            }
        }

        private void StopScanning()
        {
            isScanning = false;
            _mComm.SendString("1ME:CMD:STOPBUSSCAN", true);
            ArrangeControls(false);
            Invoke((MethodInvoker)(() =>
            {
            }));         
        }
        private void InfoReceived(object s, System.EventArgs e)
        {
            // One message can hold several CRLF-separated replies, and each is checked against
            // every pattern below.
            string[] lines = System.Text.RegularExpressions.Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                //Start scannig if status is corrects
                if ((startScan) && line.Contains("1ME:CMD:OK"))
                {
                    StartScanning();
                    startScan = false;
                }
                //Failed answer, stop Scanning
                if (line.Contains("1ME:CMD:ERR"))
                {
                    // Message boxes and grid updates go through Invoke because they touch controls
                    // owned by the form's thread.
                    Invoke(() =>
                    {

                        MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_me_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                    StopScanning();
                }
                if (line.Contains("1ME:CMD:BUSSCAN:ERR"))
                {
                    Invoke(() =>
                    {
                        MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_me_scanFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                    isScanning = false;
                    startScan = false;
                    ArrangeControls(false);
                }
                // Legal info
                if (isScanning && line.Contains("CMD:BUSSCAN:GROUP"))
                {
                    int scannedGroupIdx;
                    ScannedGroup newGroup;
                    if (ParseScannedGroup(line, out newGroup, out scannedGroupIdx))
                    {
                        if (scannedGroupIdx == -1) // New group
                            ScannedGroups.Add(newGroup);
                        else
                            ScannedGroups[scannedGroupIdx] = newGroup;
                    }
                }

                //Update Scanning Progress Bar
                if (line.Contains("%"))
                {
                    UpdateScanProgressBar(line);
                }

                // Flags are cleared before loading the grid so no further group lines are merged
                // into ScannedGroups while it is read.
                if (isScanning && line.Contains("CMD:BUSSCAN:END"))
                {
                    isScanning = false;
                    startScan = false;
                    ArrangeControls(false);
                    Invoke((MethodInvoker)(() =>
                    {
                        LoadGroupsInDGV();
                    }));
                    
                }
            }
        }

        /// <summary>
        /// Parse the scanned group.
        /// </summary>
        ///<param name="line">The string with the scanned group.</param>
        ///<param name="newGroup">The group scanned, returns the scanned group.</param>
        ///<param name="index">The index of the array of scanned groups, returns -1 if the group is new.</param>
        ///<returns>true if there is no problem, false if something failed.</returns>
        public bool ParseScannedGroup(string line, out ScannedGroup newGroup, out int index)
        {
            // Every exit path, including the early returns and the catch, must release
            // savingGroupMutex. An added return that skips ReleaseMutex would leave it held.
            try
            {
                savingGroupMutex.WaitOne();
                if (!ValidateScannedLine(line))
                {
                    SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_parseScannedGroup, line));
                    newGroup = new ScannedGroup();
                    index = -1;
                    savingGroupMutex.ReleaseMutex();
                    return false;
                }

                string[] splitter = line.Split(':');
                // Field 3 of the colon-split line is the group number. ValidateScannedLine already
                // checked that it parses and that at least five fields exist.
                int mnetIndex = Convert.ToInt32(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(splitter[3]));
                // Repeated lines for the same group ID are merged into one entry. Index -1 tells
                // the caller to append; otherwise it replaces the entry in place.
                index = ScannedGroups.FindIndex(x => x.GroupID == mnetIndex);

                //If this is a new group, creates a new group, if not selects the old group
                if (index == -1)
                {
                    newGroup = new ScannedGroup();
                    newGroup.Addresses = new List<int>();
                }
                else
                {
                    newGroup = ScannedGroups[index];
                }

                newGroup.GroupID = mnetIndex;

                //If the groupID is different to 0 --> Enable true
                if (mnetIndex > 0)
                {
                    newGroup.Enabled = true;
                }

                // Set once any address above 50 is seen on this line. A later MODEL field then has
                // to be "URC", which only flags the group as wireless. Any other model rejects the
                // whole line, so ADDRESS fields must come before MODEL for this to apply.
                bool comma = false;

                //for received data{ADDRESS x MODEL:FANSWTICH:FANAUTOSWITCH:FANEXLOW}
                foreach (string s in splitter)
                {
                    // Address
                    if (s.StartsWith("ADDRESS["))
                    {
                        int address;
                        if (!int.TryParse(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s), out address))
                        {
                            SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_parseScannedGroup, line));
                            newGroup = new ScannedGroup();
                            index = -1;
                            savingGroupMutex.ReleaseMutex();
                            return false;
                        }
                        if (address > 50)
                        {
                            comma = true;
                        }
                        // Wide address, 1 extra address (first byte 0), example: 40,9 (address 40 byte 0 address 9)
                        if (!newGroup.Addresses.Exists(x => x == address))
                        {
                            newGroup.Addresses.Add(address);
                        }
                    }
                    // Model type
                    else if (s.StartsWith("MODEL["))
                    {
                        if (comma && QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s) == "URC")
                        {
                            newGroup.Urc = true;
                        }
                        else
                        {
                            if (comma)
                            {
                                // This return leaves newGroup unchanged for an existing entry, and
                                // the caller ignores it because false is returned.
                                SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.warning_SGNotAdded, line));
                                savingGroupMutex.ReleaseMutex();
                                return false;
                            }
                            newGroup.Model = QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s);
                        }
                    }
                    // Fan Speed
                    else if (s.StartsWith("FANSPEEDSW["))
                    {
                        newGroup.FanSpeed = QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s);
                    }
                    // Fan Auto
                    else if (s.StartsWith("FANAUTOSW["))
                    {
                        newGroup.FanAuto = QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s);
                    }
                    // Fan Ext Low
                    else if (s.StartsWith("FANEXLOWSW["))
                    {
                        newGroup.FanExlow = QuameTix.JalvirixUtils.TypeUtils.ParseParameter(s);
                    }   
                }
                savingGroupMutex.ReleaseMutex();
                return true;
            }
            catch (System.Exception ex)
            {
                SessionLog.WriteError(string.Format(QuameTix.Properties.Resources.error_parseScannedGroup, line));
                SessionLog.WriteError(ex);
                newGroup = new ScannedGroup();
                index = -1;
                savingGroupMutex.ReleaseMutex();
                return false;
            }
        }
        private bool ValidateScannedLine(string line)
        {
            bool ret = true;

            if (line == null)
            { return false; }

            //  CMD:BUSSCAN:GROUP:G:
            string[] splitter = line.Split(':');

            // Needs at least five colon-separated fields, because the parser reads field 3 and the
            // lines carry trailing parameter fields.
            if (splitter.Count() < 5)
            { return false; }

            //  Group Idx
            int groupID;
            if (!int.TryParse(QuameTix.JalvirixUtils.TypeUtils.ParseParameter(splitter[3]), out groupID))
            { ret = false; }

            //  Check group id scanned
            if (line.Contains("GROUP["))
            {
                // Should contain more data
                if (!line.Contains("ADDRESS[") && !line.Contains("FANSPEEDSW["))
                {
                    ret = false;
                }
            }
            else
            {
                // Other command result which shouldn't be processed
                ret = false;
            }
            return ret;            
        }
        private void UpdateScanProgressBar(string line)
        {
            //Message Parsing Progress %
            string[] bar = line.Split('=');
            string pbString = bar[1];

            //take away extra characters
            int value = Convert.ToInt32(pbString.Substring(0, pbString.Length - 1));
            SetProgressBarValue(pb_scan, value);
        }
        private void StartScanning()
        {
            // Called on the gateway's OK. From here on, group, progress and end lines are
            // accepted.
            isScanning = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentScan, pb_scan.BackColor, true, true);
            SetControlProperties(l_scanInfo, l_scanInfo.BackColor, true, true);
        }
        /// <summary>
        /// Event input when the stop scan button is clicked.
        /// If the question yes the scanning is stopped. 
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void b_scanStop_Click(object sender, EventArgs e)
        {
            // The stop question appears only while the gateway is actually scanning.
            if (isScanning)
            {
                if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    StopScanning();
                }
            }
            return;
        }

        /// <summary>
        /// Event input when the cancel button is clicked.
        /// If the question yes the configuration is restored,but the changes are not saved 
        /// and close the frmDiscoverME. 
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void b_cancel_Click(object sender, EventArgs e)
        {

            if (isScanning)
            {
                if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_questionStopScan, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    StopScanning();
                }   
                else
                {
                    // Declining the stop question keeps the scan running and the form open.
                    return;
                }
            }
            // Clearing ScannedGroups tells the caller nothing was kept.
            ScannedGroups = null;
            this.Close();
        }

        /// <summary>
        /// Event input when the frmDiscoverME is loaded.
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void frmDiscoverME_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetOEMResources();
            SetCustomTooltips();
            dgv_groups.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False; // No text wrap for the column's header

            tb_ip.Text = controller.Ip;
            tb_port.Text = controller.Port.ToString();
            tb_type.Text = GetControllerTypeString(controller.TypeIndex);
        }

        /// <summary>
        /// Parse the index of the controller in a string.
        /// </summary>
        ///<param name="type">Controller index (MAX 4 controllers).</param>
        ///<returns>A string with the controller index.</returns>
        private string GetControllerTypeString(int type)
        {
            // Index 0 is the directly connected controller and 1 to 3 are expansion controllers;
            // anything else shows "Unknown".
            switch(type)
            {
                case 0: return "Controller Direct Connection";
                case 1: return "Expansion Controller 1";
                case 2: return "Expansion Controller 2";
                case 3: return "Expansion Controller 3";
                default : return "Unknown";
            }
        }

        /// <summary>
        /// Load all the scanned groups in the dataGridView.
        /// </summary>
        private void LoadGroupsInDGV()
        {
            dgv_groups.Rows.Clear();
            // Sorting scanned gorups increasing order
            ScannedGroups = ScannedGroups.OrderBy(x => x.GroupID).ToList();
            foreach (ScannedGroup group in ScannedGroups)
            {
                dgv_groups.Rows.Add(GetRowFromGroup(group));
            }

            // Save and export become available only when at least one group was found.
            if (dgv_groups.RowCount > 0)
            {
                b_save.Enabled = true;
                b_exportConfig.Enabled = true;
            }
        }

        /// <summary>
        /// Generate a DataGridViewRow from a ScannedGroup.
        /// </summary>
        /// <param name="group">ScannedGroup which contains the information about the group (status,index, model, fanSpeed...)</param> 
        private DataGridViewRow GetRowFromGroup(ScannedGroup group)
        {
            // Cell order must match the grid's column order and the indexes read by
            // GenerateGroupFromRow.
            DataGridViewRow ret = new DataGridViewRow();
            DataGridViewCell cell;
            // Enabled
            DataGridViewCell chBCell = new DataGridViewCheckBoxCell();
            chBCell.Value = group.Enabled;
            ret.Cells.Add(chBCell);

            // Idx
            cell = new DataGridViewTextBoxCell();
            // Pads to two digits, so 5 becomes "G05" and 12 stays "G12". SaveChanges relies on the
            // "G" prefix.
            cell.Value = "G" + group.GroupID.ToString().PadLeft(2, '0');
            ret.Cells.Add(cell);

            // Addresses
            string addresses = String.Join(",", group.Addresses);
            cell = new DataGridViewTextBoxCell();
            cell.Value = addresses;
            ret.Cells.Add(cell);

            // Model Type
            cell = new DataGridViewTextBoxCell();
            cell.Value = group.Model;
            ret.Cells.Add(cell);

            // FanSpeed
            cell = new DataGridViewTextBoxCell();
            cell.Value = group.FanSpeed;
            ret.Cells.Add(cell);

            // FanAuto
            cell = new DataGridViewTextBoxCell();
            cell.Value = group.FanAuto;
            ret.Cells.Add(cell);

            // Fan Exlow
            cell = new DataGridViewTextBoxCell();
            cell.Value = group.FanExlow;
            ret.Cells.Add(cell);

            // Wireless Adapter
            cell = new DataGridViewTextBoxCell();
            if (group.Urc)
            {
                cell.Value = "Enabled";
            }
            else
            {
                cell.Value = "-";
            }
            ret.Cells.Add(cell);

            return ret;
        }

        /// <summary>
        /// Export configuration file with the scanned groups
        /// according to the WGW format for ME adapters.
        /// Allows to the user selecting the destiny file.
        /// </summary>
        ///<param name="sender">The object sender.</param>
        ///<param name="e">An EventArgs that contains the event data.</param>
        private void b_exportConfig_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "Mitsubishi Controller file (*.txt)|*.txt| All Files (*.*)|*.*";
            fileDialog.FileName = "Controller";
            string filePath;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = fileDialog.FileName;
            }
            else
            {
                return;
            }
            // The controller line is written before the group lines.
            CreateControllerFileLine(filePath);
            CreateGroupFileLines(filePath);
        }
        private void CreateControllerFileLine(string filePath)
        {
            string firstLine = controller.Description + ';' + controller.Ip.ToString() + ';' + controller.Model.ToString();
            // AppendAllLines adds to an existing file rather than replacing it, so exporting to
            // the same file twice keeps both sets.
            System.IO.File.AppendAllLines(filePath, new[] { firstLine });
        }
        private void CreateGroupFileLines(string filePath)
        {
            string[] allLines = new string[ScannedGroups.Count];
            for (int i = 0; i < ScannedGroups.Count; i++)
            {
                // The group ID is written unpadded here, e.g. "G5;<model>;<fan speed>", unlike the
                // grid's "G05".
                string line = "G" + ScannedGroups[i].GroupID.ToString() + ';' + ScannedGroups[i].Model + ';' + ScannedGroups[i].FanSpeed;
                allLines[i] = line;
            }
            System.IO.File.AppendAllLines(filePath, allLines);
        }
    }
}
