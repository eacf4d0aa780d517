/*
 * Edits a caller-supplied list of energy meters and a shared advanced Modbus timing object in a
 * dialog. The input mode given to the constructor decides which panels show: the Modbus meter and
 * timing panels, or only the binary-input panel. On load the meter selector is filled, and
 * selecting an entry copies that meter into the controls. Each control's Validated event writes
 * all control values back into the selected meter in place, so meter edits reach the caller's list
 * even if the dialog is cancelled. The timing values are copied into the advanced object only when
 * Save passes its byte-order check.
 */
using QuameTix.Common_classes.Models.Consumption;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.Protocols.MB.External;

namespace QuameTix.Forms.EnergyMeters
{
    public partial class frmEnergyMeterConf : MetroForm
    {
        /// <summary>
        /// Fixed at construction; chooses the visible panels and whether the form is shrunk.
        /// </summary>
        private MeterInputMode _inputMode;
        /// <summary>
        /// The caller's own list, not a copy, so every SaveMeterConfig call changes the caller's
        /// meter objects directly.
        /// </summary>
        private List<EnergyMeter> _meters;
        /// <summary>
        /// Filled into the timing boxes on load and written back only by SaveAdvancedConfig.
        /// </summary>
        private ConsumptionAdvanced _advancedConfig;
        public List<EnergyMeter> Meters { get { return _meters; } }
        public ConsumptionAdvanced AdvancedConfig { get { return _advancedConfig; } }
        public frmEnergyMeterConf(MeterInputMode inputMode, List<EnergyMeter> meters, ConsumptionAdvanced advancedConfig)
        {
            InitializeComponent();
            _inputMode = inputMode;
            _meters = meters;
            _advancedConfig = advancedConfig;

            // Only the binary-input panel stays visible in this mode, so the form is shrunk by
            // fixed amounts before it is first shown.
            if (inputMode == MeterInputMode.BINARY_INPUTS)
            {
                //We shrink the form to fit only the Binary Input Config
                this.Height = this.Height - 105;
                this.Width = this.Width - 322;
            }
        }
        private void LoadInitialInformation()
        {
            // Any mode other than MODBUS falls through to the binary-input layout.
            if (_inputMode == MeterInputMode.MODBUS)
            {
                p_meterConfig.Visible = true;
                p_advConfig.Visible = true;
                p_binaryConfig.Visible = false;
            }
            else
            {
                p_meterConfig.Visible = false;
                p_advConfig.Visible = false;
                p_binaryConfig.Visible = true;
            }

        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            string messageError;
            // On failure the dialog stays open with the edits kept; on success the timing values
            // are stored before the OK result closes the form.
            if (CheckEnergyMetersConfig(out messageError))
            {
                SaveAdvancedConfig();
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // The message box is owned by the application's first open form rather than by
                // this dialog.
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void SaveAdvancedConfig()
        {
            this._advancedConfig.TimeInterFrame = (int)nb_tcpTimeInterFrame.Value;
            this._advancedConfig.ToutRetry = (int)nb_tcpRetryTimeout.Value;
            this._advancedConfig.ToutConn = (int)nb_tcpConnTimeout.Value;
            this._advancedConfig.ToutRx = (int)nb_tcpRxTimeout.Value;
            this._advancedConfig.TimeSlaveChg = (int)nb_tcpTimeInterFrameSlave.Value;
        }
        /// <summary>
        /// The result is false only in Modbus mode when the selected data length parses to 16 and
        /// the byte order is at index 2 or 3. For example, length "16" with index 3 fails, while
        /// length "32" with index 3 passes.
        /// </summary>
        private bool CheckEnergyMetersConfig(out string messageError)
        {
            messageError = "";
            //Check ByteOrders and Data Length compatibility (16-bit length)
            if (_inputMode == MeterInputMode.MODBUS)
            {
                // The item text itself is parsed, so every data-length item must be plain digits
                // and an item must be selected.
                int dataLength = Int32.Parse(cb_dataLength.SelectedItem.ToString());
                if (dataLength == 16)
                {
                    if (cb_byteOrder.SelectedIndex == 2 || cb_byteOrder.SelectedIndex == 3)
                    {
                        messageError = Protocols.MB.External.Resources.error_check_invalidByteOrder16;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The order matters: panel visibility comes first, then the meter list, whose selection
        /// loads the first meter, then the timing values and finally the tooltips.
        /// </summary>
        private void frmEnergyMeterConf_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            LoadInitialInformation();
            FillEnergyMetersList();
            FillAdvancedConfigList();
            SetCustomTooltips();
        }

        private void SetCustomTooltips()
        {
            tt_meters.SetToolTip(tb_description, QuameTix.Forms.Resources.toolip_tb_description);
            tt_meters.SetToolTip(tb_ipAddress, QuameTix.Forms.Resources.toolip_tb_ipAddress);
            tt_meters.SetToolTip(nb_port, QuameTix.Forms.Resources.toolip_nb_port);
            tt_meters.SetToolTip(nb_slaveNum, QuameTix.Forms.Resources.toolip_nb_slaveNum);
            tt_meters.SetToolTip(nb_register, QuameTix.Forms.Resources.toolip_nb_register);
            tt_meters.SetToolTip(cb_units, QuameTix.Forms.Resources.toolip_cb_units);
            tt_meters.SetToolTip(cb_readFunction, QuameTix.Forms.Resources.toolip_cb_readFunction);
            tt_meters.SetToolTip(cb_dataLength, QuameTix.Forms.Resources.toolip_cb_dataLenght);
            tt_meters.SetToolTip(cb_format, QuameTix.Forms.Resources.toolip_cb_format);
            tt_meters.SetToolTip(cb_byteOrder, QuameTix.Forms.Resources.toolip_cb_byteOrder);
            tt_meters.SetToolTip(nb_tcpConnTimeout, Protocols.MB.External.Resources.tt_mbm_nb_tcpConnTimeout);
            tt_meters.SetToolTip(nb_tcpRetryTimeout, Protocols.MB.External.Resources.tt_mbm_nb_tcpRetryTimeout);
            tt_meters.SetToolTip(nb_tcpRxTimeout, Protocols.MB.External.Resources.tt_mbm_nb_tcpRxTimeout);
            tt_meters.SetToolTip(nb_tcpTimeInterFrame, Protocols.MB.External.Resources.tt_mbm_nb_tcpTimeInterFrame);
            tt_meters.SetToolTip(nb_tcpTimeInterFrameSlave, Protocols.MB.External.Resources.tt_mbm_nb_tcpTimeInterFrameSlave);
            tt_meters.SetToolTip(nb_pulseMeasurement, QuameTix.Forms.Resources.toolip_nb_pulseMeasurement);
            tt_meters.SetToolTip(nb_pulseWidth, QuameTix.Forms.Resources.toolip_nb_pulseWidth);
            tt_meters.SetToolTip(cb_trigger, QuameTix.Forms.Resources.toolip_cb_trigger);
            tt_meters.SetToolTip(nb_consRefreshTime, QuameTix.Forms.Resources.toolip_nb_consRefreshTime);
        }

        private void FillEnergyMetersList()
        {
            cb_meterSelected.Items.Clear();
            for (int i = 0; i < _meters.Count; i++)
            {
                cb_meterSelected.Items.Add("Energy Meter " + (i + 1).ToString());
            }
            // Setting index 0 raises SelectedIndexChanged and loads the first meter, so the list
            // needs at least one meter.
            cb_meterSelected.SelectedIndex = 0;
        }
        private void FillAdvancedConfigList()
        {
            // Each box has its designer range; for example, the receive timeout allows 100 to
            // 30000, so stored values should lie within it.
            nb_tcpTimeInterFrame.Value = _advancedConfig.TimeInterFrame;
            nb_tcpRetryTimeout.Value = _advancedConfig.ToutRetry;
            nb_tcpConnTimeout.Value = _advancedConfig.ToutConn;
            nb_tcpRxTimeout.Value = _advancedConfig.ToutRx;
            nb_tcpTimeInterFrameSlave.Value = _advancedConfig.TimeSlaveChg;
        }
        private void cb_meterSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo items are built one per list entry in order, so the selected index is also
            // the list index.
            LoadMeterConfig(_meters[cb_meterSelected.SelectedIndex], cb_meterSelected.SelectedIndex);
        }

        private void LoadMeterConfig(EnergyMeter meter, int idxMeter)
        {
            // The title number comes from the meter's position in the list plus one, so index 0
            // shows 1.
            l_meterTitle.Text = String.Format(QuameTix.Forms.Resources.title_metersConfig, (_meters.IndexOf(meter) + 1));
            tb_description.Text = meter.Description;
            tb_ipAddress.Text = meter.IpAddress;
            nb_port.Value = meter.IpPort;
            nb_register.Value = meter.MbRegister;
            // Enum values become combo indices directly, so each enum's order must match the order
            // of the items loaded from resources.
            cb_units.SelectedIndex = ((int)meter.MbUnits);
            cb_readFunction.SelectedIndex = (int)(meter.ReadFunction);
            cb_dataLength.SelectedIndex = (int)(meter.DataLength);
            cb_format.SelectedIndex = (int)(meter.Format);
            cb_byteOrder.SelectedIndex = (int)(meter.ByteOrder);
            nb_slaveNum.Value = meter.SlaveNumber;
            // The binary input number is derived from the list position and is never stored;
            // SaveMeterConfig does not read it back.
            tb_idxBinaryInput.Text = (idxMeter + 1).ToString();
            // The box shows four decimal places, so finer float values appear rounded.
            nb_pulseMeasurement.Value = (decimal)meter.Pulse;
            nb_pulseWidth.Value = meter.PulseWidth;
            nb_consRefreshTime.Value = meter.AcRefreshCons;
            cb_trigger.SelectedIndex = (int)meter.TriggerEdge;
        }

        private void SaveMeterConfig(EnergyMeter meter)
        {
            meter.Description = tb_description.Text;
            meter.IpAddress = tb_ipAddress.Text;
            meter.IpPort = (int)nb_port.Value;
            meter.MbRegister = (int)nb_register.Value;
            // These casts mirror LoadMeterConfig, turning combo positions back into enum values.
            meter.ReadFunction = (MeterReadFunction)cb_readFunction.SelectedIndex;
            meter.MbUnits = (MeterUnits)cb_units.SelectedIndex;
            meter.DataLength = (MeterDataLenth)cb_dataLength.SelectedIndex;
            meter.Format = (MeterFormat)cb_format.SelectedIndex;
            meter.ByteOrder = (MeterByteOrder)cb_byteOrder.SelectedIndex;
            meter.SlaveNumber = (int)nb_slaveNum.Value;
            // Converting decimal to float can lose precision on long decimal values.
            meter.Pulse = (float)nb_pulseMeasurement.Value;
            meter.PulseWidth = (int)nb_pulseWidth.Value;
            meter.AcRefreshCons = (int)nb_consRefreshTime.Value;
            meter.TriggerEdge = (TriggerEdgeMode)cb_trigger.SelectedIndex;
        }

        /// <summary>
        /// Writes every field of the selected meter, not just the one from the control that raised
        /// the event.
        /// </summary>
        private void MeterControlValidated(object sender, EventArgs e)
        {
            SaveMeterConfig(_meters[cb_meterSelected.SelectedIndex]);
        }

        private void tb_ipAddress_Validating(object sender, CancelEventArgs e)
        {
            if (!IsValidIpAddress(tb_ipAddress.Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cancelling keeps focus in the box and stops Validated, so an invalid address
                // never reaches the meter.
                e.Cancel = true;
            }
        }
        static bool IsValidIpAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }

            string[] parts = ipAddress.Split('.');
            if (parts.Length != 4)
            {
                return false;
            }

            foreach (string part in parts)
            {
                if (!byte.TryParse(part, out _))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
