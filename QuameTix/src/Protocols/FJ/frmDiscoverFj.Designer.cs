using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using SelroTor;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Properties;
using System.Text.RegularExpressions;

namespace QuameTix.Protocols.FJ
{
    public class frmDiscoverFj : MetroForm
    {
        V6CommObject _mComm;

        private bool isScanning = false;
        private bool startingScan = false;
        private bool busScanEndRecieved = false;

        private Thread scanningTimeout;
        private Thread busScanEndTimeout;
        private Thread busScanEndCancelTimeout;

        protected internal System.ComponentModel.IContainer components = null;
        protected internal TransparentPanel p_discover;
        public System.Windows.Forms.DataGridView dgv_airUnits;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel3;
        private NumericBoxEx nb_endRange;
        private NumericBoxEx nb_startRange;
        protected internal MetroFramework.Components.MetroToolTip tt_scanFJ;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private JalvirixButton b_scanStart;
        private JalvirixLabel label5;
        private JalvirixLabel l_percentSent;
        private MetroFramework.Controls.MetroProgressBar pb_scan;
        private JalvirixLabel label1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label4;
        private JalvirixLabel label3;
        private JalvirixButton b_scanStop;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        private JalvirixLabel label2;
        private JalvirixCheckBox cb_priority;
        private JalvirixLabel l_selectedIU;
        private JalvirixLabel l_selectedOU;
        private JalvirixLabel label9;
        private JalvirixLabel label8;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        int iuLimit, ouLimit;
        int unitAddress = 18;
        public int ExportMode { get; set; }
        public List<ScannedVrfDevice> DiscoveredUnits { get; set; }
        public List<FjAirUnit> AirUnits { get; set; }
        public DefaultAirUnit DefUnit { get; set; }
        #region Events from dataGridView instance

        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void UpdateRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow, int index);
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);

        #endregion

        #region constructor (with parameters)

        private void frmDiscoverFJ_Load(object sender, EventArgs e)
        {
            // Set the tab ordering
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            this._mComm.NewCommMessage += new System.EventHandler(InfoReceived);
            this._mComm.ConnectionLoss += new System.EventHandler(CommLossConnection);
            this.FormClosed += (s, ev) =>
            {
                this._mComm.NewCommMessage -= new System.EventHandler(InfoReceived);
                this._mComm.ConnectionLoss -= new System.EventHandler(CommLossConnection);
            };
            DiscoveredUnits = new List<ScannedVrfDevice>();
            this.dgv_airUnits.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

            SetCustomTooltips();
            SetOEMResources();
        }

        private void SetOEMResources() 
        {
            this.dgv_airUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_airUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        public frmDiscoverFj(V6CommObject mComm, DefaultAirUnit defUnit, int _iuLimit, int _ouLimit, decimal _unitAddress = 18)
        {
            //para que no aparezca splashcreen
            Owner = Program.GetMainForm();

            this._mComm = mComm;
            this.DefUnit = defUnit;
            this.iuLimit = _iuLimit;
            this.ouLimit = _ouLimit;
            this.unitAddress = (int)_unitAddress;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }
        #endregion
        private void SetCustomTooltips()
        {
            this.tt_scanFJ.SetToolTip(this.cb_priority, Resources.tooltip_cb_priority);
            this.tt_scanFJ.SetToolTip(this.nb_startRange, Resources.tooltip_nb_startRange);
            this.tt_scanFJ.SetToolTip(this.nb_endRange, Resources.tooltip_nb_endRange);
            this.tt_scanFJ.SetToolTip(this.b_scanStart, Resources.tooltip_b_scanStart);
            this.tt_scanFJ.SetToolTip(this.b_scanStop, Resources.tooltip_b_scanStop);
            this.tt_scanFJ.SetToolTip(this.rb_saveAdd, Resources.tooltip_rb_saveAdd);
            this.tt_scanFJ.SetToolTip(this.rb_saveReplace, Resources.tooltip_rb_saveReplace);
            this.tt_scanFJ.SetToolTip(this.b_save, Resources.tooltip_b_save);
            this.tt_scanFJ.SetToolTip(this.b_cancel, Resources.tooltip_b_cancel);
        }

        #region DataGridView Events from thread

        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                AddRowInDataGridViewCallback d =
                    new AddRowInDataGridViewCallback(AddRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow });
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }

        public void UpdateRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow, int rowIndex)
        {
            if (dgv.InvokeRequired)
            {
                UpdateRowInDataGridViewCallback d =
                    new UpdateRowInDataGridViewCallback(UpdateRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow, rowIndex });
            }
            else
            {
                dgv.Rows.RemoveAt(rowIndex);
                dgv.Rows.Insert(rowIndex, dgvRow);
            }
        }
        #endregion

        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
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

        private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value)
        {
            if (pb.InvokeRequired)
            {
                SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
                this.Invoke(d, new object[] { pb, value });
            }
            else
            {
                pb.Value = value;
                l_percentSent.Text = value.ToString() + " %";
            }
        }

        private void b_scanStop_Click(object sender, EventArgs e)
        {
            l_percentSent.Text = "Stopping scan...";
            pb_scan.Visible = false;
            b_scanStop.Enabled = false;
            b_cancel.Enabled = false;
            StopScanning();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            if (SaveChanges())
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
            //else, show maxed AU dialog on SaveChangesMethod
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            if (isScanning) // If already scanning, stop scanning and close
            {
                DialogResult mr = MetroMessageBox.Show(this, Resources.message_questionStopScan, String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (mr == DialogResult.Yes)
                {
                    pb_scan.Visible = false;
                    l_percentSent.Text = "Stopping scan...";
                    b_cancel.Enabled = false;
                    b_scanStop.Enabled = false;
                    StopScanning();
                }
                else
                {
                    return;
                }
                busScanEndCancelTimeout = new Thread(WaitBusScanEndCancel)
                {
                    IsBackground = true
                };
                busScanEndCancelTimeout.Start();
            }
            else
            {
                DiscoveredUnits = null;
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void WaitBusScanEndCancel()
        {
            while (!busScanEndRecieved)
            {
                Thread.Sleep(1000);
            }
            DiscoveredUnits = null;
            DialogResult = DialogResult.Cancel;
            try
            {
                Invoke((MethodInvoker)delegate 
                {
                    this.Close();
                });
            }catch(Exception)
            {

            } 
}

        private void b_scan_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                dgv_airUnits.Rows.Clear();
                DiscoveredUnits.Clear();
                l_percentSent.Text = "0 %";
                l_selectedIU.Text = "-";
                l_selectedOU.Text = "-";
                pb_scan.Value = 0;

                if (nb_startRange.Value < 0 || nb_endRange.Value > 99 || nb_endRange.Value < nb_startRange.Value) // FJ units can only be numbered from 00 to 99
                {
                    MetroMessageBox.Show(this, Resources.message_fj_range, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                startingScan = true;
                busScanEndRecieved = false;
                if (cb_priority.Checked)
                    _mComm.SendString("1FV:CMD:BUSSCAN,1," + nb_startRange.Text + "," + nb_endRange.Text + "," + unitAddress.ToString(), true);
                else
                    _mComm.SendString("1FV:CMD:BUSSCAN,0," + nb_startRange.Text + "," + nb_endRange.Text + "," + unitAddress.ToString(), true);
                ArrangeControls(true);
                scanningTimeout = new Thread(WaitConnection)
                {
                    IsBackground = true
                };
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, Resources.warning_startScanNotConnected, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void dgv_airUnits_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1) //Checkbox value changed for specific row
            {
                bool selected = (bool)dgv_airUnits[e.ColumnIndex, e.RowIndex].Value;
                int index = (int)dgv_airUnits.Rows[e.RowIndex].Tag; // The row's position in DiscoveredUnits, so a sorted grid does not matter
                ScannedVrfDevice unit = DiscoveredUnits[index];

                unit.Enabled = selected;
                DiscoveredUnits[index] = unit;

                UpdateLabelCounters();
            }

        }

        private void UpdateLabelCounters()
        {
            int ius = 0;
            int ous = 0;
            foreach (DataGridViewRow r in dgv_airUnits.Rows)
            {
                if ((bool)r.Cells[0].Value == true)
                {
                    if (r.Cells[3].Value.ToString() == "IU")
                        ius++;
                    else
                        ous++;
                }
            }
            l_selectedIU.Text = ius.ToString();
            l_selectedOU.Text = ous.ToString();

        }

        private void dgv_airUnits_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1) //Checkbox value changed for specific row
                dgv_airUnits.EndEdit();
        }

        #region Private Methods

        /// <summary>
        /// Called when the discovery works so fast that the bus scan has already finished when the 'Start scan' button is clicked (it is used while connecting through UART)
        /// </summary>
        private void WaitConnection()
        {
            Thread.Sleep(500);
            if (!isScanning)
            {
                startingScan = false;
                try
                {
                    StopScanning(true);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The dialog was closed before the timeout elapsed; there are no controls left to update.
                }
            }
        }

        /// <summary>
        /// Called when a connection loss occurs.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            string exceptionMsg = sender.ToString();
            //Method called when NetComm receives ConnectionLoss event
            if (exceptionMsg != "")
                Invoke(new Action(() =>
                {
                    MetroMessageBox.Show(this, exceptionMsg, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));

            if (_mComm != null)
                _mComm.Disconnect();
        }

        /// <summary>
        /// Sets if the controls will be enabled or disabled depending on the status of the job queue worker.
        /// </summary>
        /// <param name="scan">If the controls are for scanning (true) or not (false)</param>
        private void ArrangeControls(bool scan)
        {
            if (scan)
            {
                SetControlProperties(b_save, b_save.BackColor, false, true);
                SetControlProperties(b_scanStart, b_scanStart.BackColor, false, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, true, true);
                SetControlProperties(cb_priority, cb_priority.BackColor, false, true);
                SetControlProperties(nb_startRange, nb_startRange.BackColor, false, true);
                SetControlProperties(nb_endRange, nb_endRange.BackColor, false, true);
            }
            else
            {
                if (dgv_airUnits.Rows.Count > 0)
                {
                    SetControlProperties(b_save, b_save.BackColor, true, true);
                }
                SetControlProperties(b_scanStart, b_scanStart.BackColor, true, true);
                SetControlProperties(b_scanStop, b_scanStop.BackColor, false, true);

                SetControlProperties(pb_scan, pb_scan.BackColor, false, false);
                SetControlProperties(l_percentSent, pb_scan.BackColor, false, false);

                SetControlProperties(cb_priority, cb_priority.BackColor, true, true);
                SetControlProperties(nb_startRange, nb_startRange.BackColor, true, true);
                SetControlProperties(nb_endRange, nb_endRange.BackColor, true, true);
                SetControlProperties(b_cancel, b_cancel.BackColor, true, true);
            }
        }

        /// <summary>
        /// Treats the received information from the gateway with FJ AC Protocol
        /// </summary>
        /// <param name="s">the information to be processed</param>
        /// <param name="e">the EventArgs object</param>
        private void InfoReceived(object s, EventArgs e)
        {
            string[] rxLines;
            if (s != null)
            {
                rxLines = Regex.Split(s.ToString(), "\r\n");
                foreach (string line in rxLines)
                {
                    if (startingScan && line.Contains("1FV:CMD:OK"))
                    {
                        StartScanning();
                        startingScan = false;
                    }
                    else if (startingScan && line.Contains("CMD:BUSSCAN:ERR"))
                    {
                        Invoke(new Action(() =>
                        {
                            MetroMessageBox.Show(this, Resources.message_fj_scanInitFail, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }));
                        StopScanning(true);
                    }
                    if (isScanning)
                    {
                        if (line.Contains("1FV:CMD:BUSSCAN:REFR")) // Found new unit in scan
                            ParseDiscoveredUnit(line);
                        if (line.Contains("1FV:CMD:BUSSCAN:STATUS")) // Status of the scan in progress
                            UpdateScanProgressBar(line);
                        if (isScanning) // If the calls above have not triggered 'StopScanning', continue working
                        {
                            if(line.Contains("1FV:CMD:BUSSCAN:END")) // Scan ended because all units have been processed or scan timeout has expired in UART
                            {
                                busScanEndRecieved = true;
                                //The units were scanned correctly
                                SessionLog.WriteMessage(line + " message received. Discover VRF Units ends", ActionKinds.Undefined, ActionTypes.Application);

                                BeginInvoke((Action)(() =>
                                {
                                    string msg = Resources.message_fj_scanFinished;
                                    MetroMessageBox.Show(this, msg, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }));
                                CheckScanUnits();
                                SessionLog.WriteMessage("Placing discovered VRF units in DGV", ActionKinds.Undefined, ActionTypes.Application);
                                foreach (ScannedVrfDevice dev in DiscoveredUnits)
                                {
                                    DataGridViewRow row = CreateAirUnitRowFromDevice(dev);
                                    row.Tag = DiscoveredUnits.IndexOf(dev);
                                    AddRowInDataGridView(dgv_airUnits, row);

                                    if (!dev.IsIndoor && DefUnit.GetParamValue(dev.ExtraParameters, "POWER_MONITOR") == 1 && //When the power_monitor is detected the ENERGY_SAVING_SUPPORT must be 0
                                        DefUnit.GetParamValue(dev.ExtraParameters, "ENERGY_SAVING_SUPPORT") == 0 ) 
                                    {
                                        SessionLog.WriteMessage("Invalid FW for VRF unit REF:"+ dev.RefrigerantID.ToString() + ", ID=" + dev.UnitID.ToString(), ActionKinds.Undefined, ActionTypes.Application);
                                        Invoke(new Action(() =>
                                        {
                                            MetroMessageBox.Show(this, Resources.message_fj_updateFWrequired + " " + dev.RefrigerantID.ToString("00") + "_" + dev.UnitID.ToString("00"), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }));
                                    }
                                }
                                StopScanning(forced: true);
                                Invoke(new Action(() =>
                                {
                                    UpdateLabelCounters();

                                }));

                            }
                            if (isScanning && line.Contains("1FV:CMD:BUSSCAN:ERR"))
                            {
                                Invoke(new Action(() =>
                                {
                                    MetroMessageBox.Show(this, Resources.message_fj_scanError, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }));
                                StopScanning(true);
                                
                            }
                            
                        }
                    }
                    else
                    {
                        if (line.Contains("1FV:CMD:BUSSCAN:END"))
                        {
                            busScanEndRecieved = true;
                            ArrangeControls(false);
                        }
                        
                    }
                }
            }
        }

        private void CheckScanUnits()
        {
            SessionLog.WriteMessage("Check VRF scanned units...", ActionKinds.Undefined, ActionTypes.Application);

            List<int> toDelete = new List<int>();
            for(int i=0; i<DiscoveredUnits.Count; i++)
            {
                if (CheckHasOUMaster(DiscoveredUnits[i].RefrigerantID)){
                    if (CheckHasIU(DiscoveredUnits[i].RefrigerantID))
                    {
                        continue;
                    }
                }
                toDelete.Add(i);
            }
            //Remove in order from higher value
            toDelete = toDelete.OrderByDescending(x => x).ToList();
            for (int i = 0; i < toDelete.Count; i++)
            {
                SessionLog.WriteMessage("Deleting VRF unit "+ toDelete[i].ToString(), ActionKinds.Undefined, ActionTypes.Application);

                DiscoveredUnits.RemoveAt(toDelete[i]);
            }

        }

        private bool CheckHasIU(int refrigerantID)
        {
            List<ScannedVrfDevice> devRefGroup = DiscoveredUnits.Where(x => x.RefrigerantID == refrigerantID).ToList();
            foreach (ScannedVrfDevice dev in devRefGroup)
            {
                if (dev.IsIndoor)
                {
                    return true;
                }
            }
            return false;
        }

        private bool CheckHasOUMaster(int refrigerantID)
        {
            List<ScannedVrfDevice> devRefGroup = DiscoveredUnits.Where(x => x.RefrigerantID == refrigerantID).ToList();
            foreach (ScannedVrfDevice dev in devRefGroup)
            {
                if (!dev.IsIndoor && dev.IsMaster)
                {
                    return true;
                }
            }
            return false;
            
                
        }

        /// <summary>
        /// Treats one line that belongs to an active bus scan
        /// </summary>
        /// <param name="line">line sent by the gateway corresponding to a command related to a scan in progress</param>
        private void ParseDiscoveredUnit(string line)
        {
            ScannedVrfDevice newDevice = new ScannedVrfDevice();
           //Inicializamos dispositivo con parámetros por defecto
            newDevice.ExtraParameters = this.DefUnit.LoadDefaultParams();
            //rellenamos nuevas características en función de linea con info

            string[] infoLine = line.Split(':');

            newDevice.RefrigerantID = -1;
            newDevice.UnitID = -1;
            newDevice.Enabled = true; // Default value
            int indexDevReg = -1;

            //En cada grupo de parámetros actualizaremos/añadiremos info al dispositivo
            foreach (string group in infoLine)
            {
                //Comprobamos si para el refrigerante e IU/OU ya existe registro de algun otro grupo anterior
                indexDevReg = DiscoveredUnits.FindIndex(x => x.UnitID == newDevice.UnitID && x.IsIndoor == newDevice.IsIndoor && x.RefrigerantID == newDevice.RefrigerantID);
                if(indexDevReg != -1)
                {
                    //Si ya hay registro recuperamos la info actual
                    newDevice = DiscoveredUnits[indexDevReg];
                    newDevice.ExtraParameters = DiscoveredUnits[indexDevReg].ExtraParameters;
                }
                if (group.StartsWith("REFR["))
                {
                    //REFR[], minimum 0 maximum 15
                    newDevice.RefrigerantID = Convert.ToInt32(ParseAirUnitParameter("REFR", group)); 
                }
                else if (group.StartsWith("IU["))
                {
                    //IU[], minimum 401, maximum 465
                    newDevice.UnitID = Convert.ToInt32(ParseAirUnitParameter("IU", group));
                    newDevice.IsIndoor = true;
                }
                else if (group.StartsWith("OU["))
                {
                    //OU[], minimum 1, maximum 15
                    int ouIDGroup = Convert.ToInt32(ParseAirUnitParameter("OU", group));
                    newDevice.UnitID = ouIDGroup - 65;
                    newDevice.IsIndoor = false;
                }
                else if (group.StartsWith("M/S["))
                {
                    //M/S[], values possible: "MASTER" or "SLAVE"
                    newDevice.MasterSlave = ParseAirUnitParameter("M/S", group);
                    newDevice = UpdateRefrigerantMasterStatus(newDevice, DiscoveredUnits);
                    newDevice.ExtraParameters = DefUnit.UpdateParamsArray(newDevice.ExtraParameters, "MASTER_REFR", newDevice.RefrigerantID);
                    newDevice.ExtraParameters = DefUnit.UpdateParamsArray(newDevice.ExtraParameters, "MASTER_UNIT_NO", newDevice.MasterID);

                }
                //parámetros solo para indoor
                else if (group.StartsWith("SYSTEM_TYPE["))
                {
                    newDevice.SystemType = ParseAirUnitParameter("SYSTEM_TYPE", group);
                }
                else if (group.StartsWith("DISPLAY_ICON["))
                {
                    newDevice.DisplayIcon = ParseAirUnitParameter("DISPLAY_ICON", group);
                }
                else if (group.StartsWith("CAPACITY["))
                {
                    newDevice.CapacityIu = ParseAirUnitParameter("CAPACITY", group);
                }
                else if (group.StartsWith("RB_GA["))
                {
                    newDevice.RbGa = ParseAirUnitParameter("RB_GA", group);
                }
                else if (group.Contains("["))
                {
                    //RCG_REFR[], RCG_UNIT[], value can only be between -1 and 64
                    string name = group.Split('[')[0];
                    int value = Convert.ToInt32(group.Split('[')[1].Substring(0, group.Split('[')[1].Length - 1));
                    newDevice.ExtraParameters = DefUnit.UpdateParamsArray(newDevice.ExtraParameters, name, value);
                }

                if (indexDevReg != -1) // Device was already registered
                {
                    DiscoveredUnits[indexDevReg] = newDevice;
                }
            }
            if(indexDevReg == -1)
                DiscoveredUnits.Add(newDevice);

        }

        private ScannedVrfDevice UpdateRefrigerantMasterStatus(ScannedVrfDevice newDevice, List<ScannedVrfDevice> discoveredUnits)
        {
            if (newDevice.MasterSlave == "MASTER")
            {
                //If a new master has been detected we updata master status and masterID for all matching devices
                newDevice.IsMaster = true; //first update new device that raises the flag
                List<ScannedVrfDevice> matching = discoveredUnits.Where(x => x.RefrigerantID == newDevice.RefrigerantID).ToList();
                for (int i = 0; i < matching.Count; i++)
                {
                    ScannedVrfDevice dev = matching[i];
                    dev.MasterID = newDevice.UnitID;
                    matching[i] = dev;
                }
            }
            else
            {
                newDevice.IsMaster = false;
                //If a matching master is found, we update MasterId to match masterUnitNo of this master unit
                ScannedVrfDevice master = discoveredUnits.Find(x => (x.RefrigerantID == newDevice.RefrigerantID && x.IsMaster == true));
                newDevice.MasterID = master.UnitID;
            }
            return newDevice;
        }

        private DataGridViewRow CreateAirUnitRowFromDevice(ScannedVrfDevice newDevice)
        {
            DataGridViewRow dgvrow = new DataGridViewRow();

            // Checkbox cell
            DataGridViewCell chkCell = new DataGridViewCheckBoxCell();
            chkCell.Value = newDevice.Enabled;
            dgvrow.Cells.Add(chkCell);

            // Refrigerant address cell
            DataGridViewCell refrCell = new DataGridViewTextBoxCell();
            refrCell.Value = newDevice.RefrigerantID.ToString();
            dgvrow.Cells.Add(refrCell);

            // Unit address cell
            DataGridViewCell unitCell = new DataGridViewTextBoxCell();
            unitCell.Value = newDevice.UnitID.ToString();
            dgvrow.Cells.Add(unitCell);

            // Unit cell
            DataGridViewCell typeCell = new DataGridViewTextBoxCell();
            typeCell.Value = newDevice.IsIndoor ? "IU" : "OU";
            dgvrow.Cells.Add(typeCell);

            // RCGR cell
            DataGridViewCell rcgrCell = new DataGridViewTextBoxCell();
            if (DefUnit.GetParamValue(newDevice.ExtraParameters,"RCG_REFR") == -1)
            {
                rcgrCell.Value = "-";
            }
            else
            {
                rcgrCell.Value = DefUnit.GetParamValue(newDevice.ExtraParameters, "RCG_REFR");
            }
            dgvrow.Cells.Add(rcgrCell);

            //RCGU cell
            DataGridViewCell rcgu = new DataGridViewTextBoxCell();
            if (DefUnit.GetParamValue(newDevice.ExtraParameters, "RCG_UNIT") == -1)
            {
                rcgu.Value = "-";
            }
            else
            {
                rcgu.Value = DefUnit.GetParamValue(newDevice.ExtraParameters, "RCG_UNIT");
            }
            dgvrow.Cells.Add(rcgu);

            return dgvrow;
        }

        private string ParseAirUnitParameter(string key, string line)
        {
            int openBracketIndex = line.IndexOf('[') + 1;
            int length = line.Length - openBracketIndex - 1;
            return line.Substring(openBracketIndex, length);
        }

        private void UpdateScanProgressBar(string line)
        {
            string scanPercent = line.Split('=')[1]; //Example '52 %'
            int scanPercentVal = Convert.ToInt32(scanPercent.Substring(0, scanPercent.Length - 1)); //Quitamos el simbolo % al final y lo convertimos a int
            SetProgressBarValue(pb_scan, scanPercentVal);
        }

        private void StopScanning(bool forced = false)
        {
            isScanning = false;
            _mComm.SendString("1FV:CMD:STOPBUSSCAN", true);
            if (forced)
            {
                ArrangeControls(false); // Reinstantiate form
            }
            else
            {
                if (forced == false)
                {
                    busScanEndTimeout = new Thread(WaitBusScanEnd)
                    {
                        IsBackground = true
                    };
                    busScanEndTimeout.Start();
                }
            }
        }

        private void WaitBusScanEnd()
        {
            Thread.Sleep(15000);
            if (!isScanning)
            {
                if (!busScanEndRecieved)
                {
                    ArrangeControls(false);
                }
                busScanEndRecieved = true; //Forzamos que las líneas restantes para recibir todo el bloque del comando del BUSSCAN:END, no vuelva a mostrar el MetroMessageBox
            }
                
        }

        private void StartScanning()
        {
            isScanning = true;
            SetControlProperties(pb_scan, pb_scan.BackColor, true, true);
            SetControlProperties(l_percentSent, pb_scan.BackColor, true, true);
        }

        private bool SaveChanges()
        {
            AirUnits = new List<FjAirUnit>();
            List<ScannedVrfDevice> sortedList = DiscoveredUnits.ToList();
            sortedList = sortedList.OrderByDescending(x => x.IsIndoor).ThenBy(x => x.RefrigerantID).ThenBy(x => x.UnitID).ToList();

            if (this.rb_saveReplace.Checked)
                ExportMode = 0;
            else
                ExportMode = 1;

            //Create the airUnits from the scanned DGV info
            for (int i = 0; i < sortedList.Count; i++)
            {
                if (sortedList[i].Enabled) //For every enabled ScannedDevice, we create a FJ Air unit
                {
                    FjAirUnit au = new FjAirUnit();
                    au.Index = AirUnits.Count;
                    au.Enabled = true; // Default value
                    au.RefrigID = sortedList[i].RefrigerantID;
                    au.Description = sortedList[i].UnitID.ToString();
                    au.IsIndoor = sortedList[i].IsIndoor;
                    au.UnitID = sortedList[i].UnitID;
                    au.ExtraParameters = sortedList[i].ExtraParameters;
                    au.IsMaster = sortedList[i].IsMaster;
                    au.MasterID = sortedList[i].MasterID;
                    AirUnits.Add(au);
                }
            }
            //Check that new AirUnits don't exceed the maximum quantity of AirUnits supported for that gateway
            List<FjAirUnit> iUnits = AirUnits.Where(x => x.IsIndoor == true).ToList();
            List<FjAirUnit> oUnits = AirUnits.Where(x => x.IsIndoor == false).ToList();

            if (iUnits.Count > iuLimit)
            {
                MetroMessageBox.Show(TopLevelControl, Resources.error_maxIUAirUnits, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ( oUnits.Count > ouLimit)
            {
                MetroMessageBox.Show(TopLevelControl, Resources.error_maxOUAirUnits, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverFj));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tt_scanFJ = new MetroFramework.Components.MetroToolTip();
            this.p_discover = new QuameTix.TransparentPanel();
            this.l_selectedIU = new JalvirixLabel();
            this.l_selectedOU = new JalvirixLabel();
            this.label9 = new JalvirixLabel();
            this.label8 = new JalvirixLabel();
            this.nb_endRange = new NumericBoxEx();
            this.nb_startRange = new NumericBoxEx();
            this.cb_priority = new JalvirixCheckBox();
            this.label7 = new JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new JalvirixLabel();
            this.rb_saveAdd = new JalvirixRadioButton();
            this.rb_saveReplace = new JalvirixRadioButton();
            this.b_scanStop = new JalvirixButton();
            this.label4 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.l_percentSent = new JalvirixLabel();
            this.dgv_airUnits = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label5 = new JalvirixLabel();
            this.b_scanStart = new JalvirixButton();
            this.pb_scan = new MetroFramework.Controls.MetroProgressBar();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_discover.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_endRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_airUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // tt_scanFJ
            // 
            this.tt_scanFJ.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_scanFJ.StyleManager = null;
            this.tt_scanFJ.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_discover
            // 
            resources.ApplyResources(this.p_discover, "p_discover");
            this.p_discover.Controls.Add(this.l_selectedIU);
            this.p_discover.Controls.Add(this.l_selectedOU);
            this.p_discover.Controls.Add(this.label9);
            this.p_discover.Controls.Add(this.label8);
            this.p_discover.Controls.Add(this.nb_endRange);
            this.p_discover.Controls.Add(this.nb_startRange);
            this.p_discover.Controls.Add(this.cb_priority);
            this.p_discover.Controls.Add(this.label7);
            this.p_discover.Controls.Add(this.panel3);
            this.p_discover.Controls.Add(this.label6);
            this.p_discover.Controls.Add(this.rb_saveAdd);
            this.p_discover.Controls.Add(this.rb_saveReplace);
            this.p_discover.Controls.Add(this.b_scanStop);
            this.p_discover.Controls.Add(this.label4);
            this.p_discover.Controls.Add(this.label3);
            this.p_discover.Controls.Add(this.label2);
            this.p_discover.Controls.Add(this.b_cancel);
            this.p_discover.Controls.Add(this.b_save);
            this.p_discover.Controls.Add(this.panel2);
            this.p_discover.Controls.Add(this.label1);
            this.p_discover.Controls.Add(this.l_percentSent);
            this.p_discover.Controls.Add(this.dgv_airUnits);
            this.p_discover.Controls.Add(this.label5);
            this.p_discover.Controls.Add(this.b_scanStart);
            this.p_discover.Controls.Add(this.pb_scan);
            this.p_discover.Name = "p_discover";
            // 
            // l_selectedIU
            // 
            resources.ApplyResources(this.l_selectedIU, "l_selectedIU");
            this.l_selectedIU.ForeColor = System.Drawing.Color.Black;
            this.l_selectedIU.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_selectedIU.Name = "l_selectedIU";
            // 
            // l_selectedOU
            // 
            resources.ApplyResources(this.l_selectedOU, "l_selectedOU");
            this.l_selectedOU.ForeColor = System.Drawing.Color.Black;
            this.l_selectedOU.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_selectedOU.Name = "l_selectedOU";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // nb_endRange
            // 
            resources.ApplyResources(this.nb_endRange, "nb_endRange");
            this.nb_endRange.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_endRange.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nb_endRange.Name = "nb_endRange";
            this.nb_endRange.Value = new decimal(new int[] {
            99,
            0,
            0,
            0});
            // 
            // nb_startRange
            // 
            resources.ApplyResources(this.nb_startRange, "nb_startRange");
            this.nb_startRange.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_startRange.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nb_startRange.Name = "nb_startRange";
            // 
            // cb_priority
            // 
            resources.ApplyResources(this.cb_priority, "cb_priority");
            this.cb_priority.Checked = true;
            this.cb_priority.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_priority.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_priority.Name = "cb_priority";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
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
            // b_scanStop
            // 
            this.b_scanStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_scanStop, "b_scanStop");
            this.b_scanStop.ForeColor = System.Drawing.Color.DimGray;
            this.b_scanStop.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanStop.Name = "b_scanStop";
            this.b_scanStop.UseVisualStyleBackColor = false;
            this.b_scanStop.Click += new System.EventHandler(this.b_scanStop_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // l_percentSent
            // 
            resources.ApplyResources(this.l_percentSent, "l_percentSent");
            this.l_percentSent.ForeColor = System.Drawing.Color.Black;
            this.l_percentSent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_percentSent.Name = "l_percentSent";
            // 
            // dgv_airUnits
            // 
            this.dgv_airUnits.AllowUserToAddRows = false;
            this.dgv_airUnits.AllowUserToDeleteRows = false;
            this.dgv_airUnits.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_airUnits, "dgv_airUnits");
            this.dgv_airUnits.BackgroundColor = System.Drawing.Color.White;
            this.dgv_airUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_airUnits.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_airUnits.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_airUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4,
            this.Column1,
            this.Column2});
            this.dgv_airUnits.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_airUnits.EnableHeadersVisualStyles = false;
            this.dgv_airUnits.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_airUnits.Name = "dgv_airUnits";
            this.dgv_airUnits.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_airUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_airUnits.RowHeadersVisible = false;
            this.dgv_airUnits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_airUnits.RowTemplate.Height = 25;
            this.dgv_airUnits.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_airUnits_CellMouseUp);
            this.dgv_airUnits.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_airUnits_CellValueChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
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
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // b_scanStart
            // 
            this.b_scanStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_scanStart.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanStart, "b_scanStart");
            this.b_scanStart.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanStart.Name = "b_scanStart";
            this.b_scanStart.UseVisualStyleBackColor = false;
            this.b_scanStart.Click += new System.EventHandler(this.b_scan_Click);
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
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // frmDiscoverFj
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_discover);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDiscoverFj";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDiscoverFJ_Load);
            this.p_discover.ResumeLayout(false);
            this.p_discover.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_endRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_airUnits)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
