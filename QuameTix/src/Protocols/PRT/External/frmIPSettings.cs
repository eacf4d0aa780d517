/*
 * Reads and writes a device's network settings over a V6CommObject link, using text commands
 * prefixed with "1PN" for Profinet or "1EI" otherwise. Loading or refreshing sends GETNETSTS, and
 * each reply handled in InfoReceived sends the next request, GETCFGIP and then GETIP, filling the
 * link label, then the *Configured controls, then the editable controls. Apply sends one SETIP
 * command built from the editable controls; on success it asks the user, then closes the form over
 * IP or sends RESET! otherwise. Each request starts a background WaitConnection thread that gives
 * up after 2 s. The request flags and waitingResponse are shared by InfoReceived, that thread and
 * the button handlers, and the Set*In* helpers move UI writes onto the form's thread.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using SelroTor.Enums;
using MetroFramework;
using MetroFramework.Forms;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix.Protocols.PRT.External
{
    public partial class frmIPSettings : MetroForm
    {
        /// <summary>
        /// Delegate types the helpers below use to call themselves again on the UI thread through
        /// Invoke when they are called from another thread.
        /// </summary>
        private delegate void SetPropertiesInControlCallback(Control l, string text, System.Drawing.Color color, bool enable);

        private delegate void SetTextInLabelCallback(Label l, string text);

        private delegate void SetTextInTextBoxCallback(Control l, string text);
        private delegate void SetControlPropertiesCallback(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible);
        private delegate void SetEnabledInCheckBoxCallback(System.Windows.Forms.CheckBox l, bool enabled);
        /// <summary>
        /// SettingValues marks a pending SETIP, and the three Getting flags mark the three steps of
        /// the read chain. InfoReceived clears each flag when its reply arrives, so a repeated line
        /// is not handled twice.
        /// </summary>
        private bool SettingValues { get; set; }
        private bool GettingValues { get; set; }
        private bool GettingValuesConfig { get; set; }
        private bool GettingNetStatus { get; set; }
        private SelroTor.V6CommObject _mComm;
        private string Prefix { get; set; }
        /// <summary>
        /// Set true when the user confirms a reset after SETIP:OK; over USB the next INFO:END line
        /// clears it and reloads the values.
        /// </summary>
        public bool ResetDevice { get; set; }
        /// <summary>
        /// Stays true from a request until a final reply (GETIP data, SETIP OK or ERR, or a GET
        /// error) or the timeout clears it; WaitConnection only warns while it is still true.
        /// </summary>
        bool waitingResponse;
        /// <summary>
        /// Set by OnFormClosed so a running timeout thread does not Invoke on the closed form.
        /// </summary>
        bool formClosed = false;
        /// <summary>
        /// The current timeout thread; the button handlers abort it before a new request so a stale
        /// timeout cannot clear the new request's flags.
        /// </summary>
        private System.Threading.Thread scanningTimeout;
        private bool HasLink { get; set; }

        /// <summary>
        /// Sets text, colour and Enabled on any control. Off the UI thread it calls itself again
        /// through Invoke, which blocks the caller until the change is applied. Update repaints at
        /// once, so the change shows even while the UI thread stays busy.
        /// </summary>
        private void SetPropertiesInControl(Control ctrl, string text, System.Drawing.Color color, bool enable)
        {
            if (ctrl.InvokeRequired)
            {
                var d = new SetPropertiesInControlCallback(SetPropertiesInControl);
                Invoke(d, new object[] { ctrl, text, color, enable });
            }
            else
            {
                ctrl.Text = text;
                ctrl.ForeColor = color;
                ctrl.Enabled = enable;
                ctrl.Update();
            }

        }
        /// <summary>
        /// Same Invoke pattern as SetPropertiesInControl, changing only Text.
        /// </summary>
        private void SetTextInTextBox(Control ctrl, string text)
        {
            if (ctrl.InvokeRequired)
            {
                var d = new SetTextInTextBoxCallback(SetTextInTextBox);
                Invoke(d, new object[] { ctrl, text });
            }
            else
            {
                ctrl.Text = text;
                ctrl.Update();
            }

        }
        /// <summary>
        /// Sets Checked, not Enabled. Setting cb_DHCP this way also raises its CheckedChanged
        /// handler, which enables or disables the address boxes.
        /// </summary>
        private void SetEnabledInCheckBox(System.Windows.Forms.CheckBox ctrl, bool enabled)
        {
            if (ctrl.InvokeRequired)
            {
                var d = new SetEnabledInCheckBoxCallback(SetEnabledInCheckBox);
                Invoke(d, new object[] { ctrl, enabled });
            }
            else
            {
                ctrl.Checked = enabled;
                ctrl.Update();
            }

        }
        /// <summary>
        /// The comm handlers attached here are detached in OnFormClosed. Without a connection the
        /// inputs and buttons are disabled and no request is sent.
        /// </summary>
        private void frmIPSettings_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetCustomTooltips();

            _mComm.NewCommMessage += InfoReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            if (_mComm.Connected)
            {
                GetValues();
            }
            else
            {
                DisableControls();
            }
        }
        /// <summary>
        /// Starts the read chain. All three Getting flags are set together, but InfoReceived clears
        /// them one step at a time: the GETNETSTS reply sends GETCFGIP, its reply sends GETIP, and
        /// that reply ends the wait. With Prefix "PN" the first command is "1PN:CMD:GETNETSTS".
        /// </summary>
        private void GetValues()
        {
            GettingNetStatus = true;
            GettingValues = true;
            GettingValuesConfig = true;
            waitingResponse = true;

            _mComm.SendString("1" + Prefix + ":CMD:GETNETSTS", true);
            // A background thread, so it does not keep the process alive after the form closes.
            scanningTimeout = new Thread(WaitConnection) { IsBackground = true };
            scanningTimeout.Start();
        }

        /// <summary>
        /// b_cancel is left enabled so the form can still be closed.
        /// </summary>
        private void DisableControls()
        {
            cb_DHCP.Enabled = false;
            tb_IP.Enabled = false;
            tb_NetMask.Enabled = false;
            tb_Gateway.Enabled = false;
            tb_Dns.Enabled = false;
            tb_Dns2.Enabled = false;
            tb_hostName.Enabled = false;
            b_apply.Enabled = false;
            b_refresh.Enabled = false;
        }

        /// <summary>
        /// Prefix is "PN" when isProfinet is true and "EI" otherwise. It goes into every command
        /// sent and every reply matched in InfoReceived.
        /// </summary>
        public frmIPSettings(SelroTor.V6CommObject mComm, bool isProfinet)
        {
            Owner = Program.GetMainForm();

            _mComm = mComm;

            if (isProfinet)
            {
                Prefix = "PN";
            }
            else
            {
                Prefix = "EI";
            }

            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void SetCustomTooltips()
        {
            tt_scanSM.SetToolTip(b_refresh, Properties.Resources.tooltip_b_refresh);
            tt_scanSM.SetToolTip(b_apply, Properties.Resources.tooltip_b_apply);
            tt_scanSM.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_scanSM.SetToolTip(cb_DHCP, Properties.Resources.tooltip_cb_configDHCP);
            tt_scanSM.SetToolTip(tb_IP, Properties.Resources.tooltip_tb_configIP);
            tt_scanSM.SetToolTip(tb_NetMask, Properties.Resources.tooltip_tb_configNetMask);
            tt_scanSM.SetToolTip(tb_Gateway, Properties.Resources.tooltip_tb_configGateway);
            tt_scanSM.SetToolTip(tb_Dns, Properties.Resources.tooltip_tb_configDns);
            tt_scanSM.SetToolTip(tb_Dns2, Properties.Resources.tooltip_tb_configDns2);
            tt_scanSM.SetToolTip(tb_hostName, Properties.Resources.tooltip_tb_hostName);
        }

        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                var d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                l.Update();
            }

        }

        /// <summary>
        /// Invoke pattern like SetPropertiesInControl, but with no Update call, so the repaint
        /// waits for the UI thread.
        /// </summary>
        private void SetControlProperties(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                var d = new SetControlPropertiesCallback(SetControlProperties);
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
        /// Adds the row on the grid's own thread, re-invoking itself when needed.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                var d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                Invoke(d, new object[] { dgv, dgvRow });
            }
            else
            {
                dgv.Rows.Add(dgvRow);
            }
        }


        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        /// <summary>
        /// The buttons stay disabled until the GETIP reply, a read error or the timeout re-enables
        /// them.
        /// </summary>
        private void b_refresh_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                if (scanningTimeout != null && scanningTimeout.IsAlive)
                {
                    scanningTimeout.Abort();
                }
                EnableControls(false);
                GetValues();
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.warning_getIPSettingsNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Unlike refresh, this leaves the buttons enabled while waiting. SettingValues ensures
        /// InfoReceived accepts SETIP:OK only while this request is pending.
        /// </summary>
        private void b_apply_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                if (scanningTimeout != null && scanningTimeout.IsAlive)
                {
                    scanningTimeout.Abort();
                }
                waitingResponse = true;
                SettingValues = true;

                string commandString = ConstructCommandIpSettings();
                _mComm.SendString(commandString, true);

                scanningTimeout = new Thread(WaitConnection) { IsBackground = true };
                scanningTimeout.Start();
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.warning_setIPSettingsNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private string ConstructCommandIpSettings()
        {
            var dhcp = cb_DHCP.Checked;
            var ip = GetIpAddress(tb_IP.Text);
            var netMask = GetIpAddress(tb_NetMask.Text);
            var gw = GetIpAddress(tb_Gateway.Text);
            var dns1 = GetIpAddress(tb_Dns.Text);
            var dns2 = GetIpAddress(tb_Dns2.Text);
            var name = tb_hostName.Text;

            return string.Format("1" + Prefix + ":CMD:SETIP:DHCP[{0}]:IP[{1}]:MASK[{2}]:GW[{3}]:DNS1[{4}]:DNS2[{5}]:HOST[{6}]", dhcp ? "1" : "0", ip, netMask, gw, dns1, dns2, name);
        }

        /// <summary>
        /// Turns dotted text into the hex form used in SETIP. Empty or null text gives "0".
        /// IPAddress.Parse throws FormatException for text it cannot parse.
        /// </summary>
        private string GetIpAddress(string value)
        {
            if (value == null || value == "")
            {
                return "0";
            }
            var ip = IPAddress.Parse(value);
            byte[] ipBytes = ip.GetAddressBytes();
            if (ip.Equals(IPAddress.Parse("0")))
            {
                return "0";
            }
            else
            {
                string hex = BitConverter.ToString(ipBytes).Replace("-", "");
                string ret = hex;
                int n = 0;
                foreach (char c in hex)
                {
                    if (c != '0')
                    {
                        break;
                    }
                    ret = hex.Remove(n, 1);
                }
                return ret;
            }
        }

        /// <summary>
        /// OnFormClosed sets formClosed, so a pending timeout does not touch this closed form, and
        /// detaches the handlers.
        /// </summary>
        private void b_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// _mComm comes from the caller, so without detaching, its events would keep calling this
        /// closed form's handlers.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            formClosed = true;
            _mComm.NewCommMessage -= InfoReceived;
            _mComm.ConnectionLoss -= CommLossConnection;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Timeout for any request. After 2 s, if no final reply has cleared waitingResponse, all
        /// pending flags are dropped and the buttons are re-enabled. This happens even if a partial
        /// chain already filled some fields. The check is skipped once the form has been closed.
        /// </summary>
        private void WaitConnection()
        {
            Thread.Sleep(2000);

            if (waitingResponse && !formClosed)
            {
                waitingResponse = false;
                GettingValues = false;
                GettingValuesConfig = false;
                SettingValues = false;
                GettingNetStatus = false;
                EnableControls(true);
                // Invoke blocks this background thread until the user dismisses the warning.
                Invoke(new System.Action(() => { MetroMessageBox.Show(this, Properties.Resources.warning_gwInitializing, "", MessageBoxButtons.OK, MessageBoxIcon.Warning); }));
            }
        }

        /// <summary>
        /// The sender's text is the message shown, and an empty one shows nothing. The link is then
        /// disconnected, and any exception on the way is logged rather than thrown.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            string message;
            try
            {
                message = sender.ToString();
                if (message != "")
                {
                    Invoke(new System.Action(() => { MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                }
                if (_mComm != null)
                {
                    _mComm.Disconnect();
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// One message may hold several CRLF-separated lines. Each line is checked against every
        /// case in turn, and the flags decide which cases apply, so a reply is only acted on while
        /// its request is pending. "GETIP:DHCP" does not occur inside "GETCFGIP:DHCP", so the two
        /// data replies are not confused.
        /// </summary>
        private void InfoReceived(object s, EventArgs e)
        {
            var commandReceived = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in commandReceived)
            {
                // This Sleep runs on the UI thread through Invoke, so the form does not respond
                // for those 10 s before the buttons return and the values are read again.
                if (ResetDevice && line.Contains("INFO:END") && (_mComm.ConnectionMode == ConnMode.USB))
                {
                    ResetDevice = false;
                    Invoke(new System.Action(() =>
                    {
                        Thread.Sleep(10000);
                    }));
                    EnableControls(true);
                    SetPropertiesInControl(lb_info, "", lb_info.ForeColor, true);
                    GetValues();
                }

                // Over IP, answering Yes only sets ResetDevice and closes the form. Otherwise it
                // sends RESET! with false as the second argument, unlike the prefixed commands,
                // marks the link as down, shows the initializing text and disables the buttons
                // until INFO:END.
                if (waitingResponse && SettingValues && line.Contains("1" + Prefix + ":CMD:SETIP:OK"))
                {
                    waitingResponse = false;
                    SettingValues = false;

                    Invoke(new System.Action(() =>
                    {
                        if (MetroMessageBox.Show(this, Properties.Resources.message_apply, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            ResetDevice = true;
                            if (_mComm.ConnectionMode == ConnMode.IP)
                            {
                                b_close_Click(null, null);
                            }
                            else
                            {
                                _mComm.SendString("RESET!", false);
                                SetPropertiesInControl(lb_link, Properties.Resources.text_noLink, System.Drawing.Color.Red, true);

                                SetPropertiesInControl(lb_info, Properties.Resources.text_initializing, lb_info.ForeColor, true);
                                EnableControls(false);
                            }

                        }
                    }));
                }

                // Matched whenever any request is pending, without checking SettingValues.
                if (waitingResponse && (line.Contains("1" + Prefix + ":CMD:SETIP:ERR")))
                {
                    waitingResponse = false;
                    SettingValues = false;
                    Invoke(new System.Action(() => { MetroMessageBox.Show(this, Properties.Resources.error_sendIpSettings, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                }

                // A read error ends the whole chain: both data flags are cleared so a late data
                // reply is ignored, and the buttons return.
                if (waitingResponse && (line.Contains("1" + Prefix + ":CMD:GETIP:ERR")))
                {
                    waitingResponse = false;
                    GettingValues = false;
                    GettingValuesConfig = false;
                    EnableControls(true);

                    Invoke(new System.Action(() => { MetroMessageBox.Show(this, Properties.Resources.error_recieveCurrentValues, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                }


                // Same handling as the GETIP error, with its own message.
                if (waitingResponse && (line.Contains("1" + Prefix + ":CMD:GETCFGIP:ERR")))
                {
                    waitingResponse = false;
                    GettingValuesConfig = false;
                    GettingValues = false;
                    EnableControls(true);

                    Invoke(new System.Action(() => { MetroMessageBox.Show(this, Properties.Resources.error_recieveConfigValues, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }));
                }

                // Final step of the read chain. Clearing waitingResponse keeps WaitConnection
                // silent. The 1 s Sleep also runs on the UI thread through Invoke.
                if (GettingValues && line.Contains("1" + Prefix + ":CMD:GETIP:DHCP"))
                {
                    GettingValues = false;
                    waitingResponse = false;
                    ParseScannedIPSettings(line, true);
                    Invoke(new System.Action(() =>
                    {
                        Thread.Sleep(1000);
                    }));
                    EnableControls(true);
                }
                
                // Second step: fills the *Configured controls, then requests the current values.
                // waitingResponse stays true, so the timeout still covers the GETIP step.
                if (GettingValuesConfig && (line.Contains("1" + Prefix + ":CMD:GETCFGIP:DHCP")))
                {
                    GettingValuesConfig = false;
                    ParseScannedIPSettings(line, false);
                    _mComm.SendString("1" + Prefix + ":CMD:GETIP", true);
                }
                
                // First step: the GETNETSTS reply sets the link label, then asks for the
                // configured values.
                if (GettingNetStatus && (line.Contains("1" + Prefix + ":CMD:GETNETSTS")))
                {
                    GettingNetStatus = false;
                    ParseScannedLink(line);
                    _mComm.SendString("1" + Prefix + ":CMD:GETCFGIP", true);
                }
            }
        }

        /// <summary>
        /// Only the two action buttons change; their text and colour are passed back as they are,
        /// so only Enabled changes.
        /// </summary>
        private void EnableControls(bool enable)
        {
            SetPropertiesInControl(b_apply, b_apply.Text, b_apply.ForeColor, enable);
            SetPropertiesInControl(b_refresh, b_refresh.Text, b_refresh.ForeColor, enable);
        }

        /// <summary>
        /// Field 3 of the colon-split reply, after ParseParameter, is read as hex, and only bit 0
        /// is used: "3" gives 0x3 &amp; 1 = 1, shown as link; "2" gives 0, shown as no link.
        /// </summary>
        private void ParseScannedLink(string line)
        {
            bool Link = Convert.ToBoolean(uint.Parse(TypeUtils.ParseParameter(line.Split(':')[3]), System.Globalization.NumberStyles.AllowHexSpecifier) & 0x01);
            if (Link)
            {
                SetPropertiesInControl(lb_link, Properties.Resources.text_link, System.Drawing.Color.Green, true);
            }
            else
            {
                SetPropertiesInControl(lb_link, Properties.Resources.text_noLink, System.Drawing.Color.Red, true);
            }
            HasLink = Link;
        }

        /// <summary>
        /// Fields 3 to 9 of the colon-split reply hold DHCP, IP, mask, gateway, DNS1, DNS2 and host
        /// name, the same order SETIP sends. isGetIP true fills the editable controls from a GETIP
        /// reply; false fills the *Configured controls from a GETCFGIP reply. DHCP is read as
        /// decimal, the addresses as hex.
        /// </summary>
        private void ParseScannedIPSettings(string line, bool isGetIP)
        {
            string[] ss = line.Split(':');
            if (isGetIP)
            {
                SetEnabledInCheckBox(cb_DHCP, Convert.ToBoolean(int.Parse(TypeUtils.ParseParameter(ss[3]))));
                SetTextInTextBox(tb_IP, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[4])));
                SetTextInTextBox(tb_NetMask, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[5])));
                SetTextInTextBox(tb_Gateway, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[6])));
                SetTextInTextBox(tb_Dns, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[7])));
                SetTextInTextBox(tb_Dns2, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[8])));
                SetTextInTextBox(tb_hostName, TypeUtils.ParseParameter(ss[9]));
            }
            else
            {
                SetEnabledInCheckBox(cb_DHCPConfigured, Convert.ToBoolean(int.Parse(TypeUtils.ParseParameter(ss[3]))));
                SetTextInTextBox(tb_IPConfigured, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[4])));
                SetTextInTextBox(tb_NetMaskConfigured, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[5])));
                SetTextInTextBox(tb_GatewayConfigured, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[6])));
                SetTextInTextBox(tb_DnsConfigured, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[7])));
                SetTextInTextBox(tb_Dns2Configured, GetStringIpFromHexIp(TypeUtils.ParseParameter(ss[8])));
                SetTextInTextBox(tb_hostNameConfigured, TypeUtils.ParseParameter(ss[9]));
            }



        }

        private string GetStringIpFromHexIp(string value)
        {
            return IPAddress.Parse(uint.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier).ToString()).ToString();
        }

        /// <summary>
        /// The host name stays editable either way. This also fires when a GETIP reply sets
        /// Checked, so the boxes follow the device's DHCP state.
        /// </summary>
        private void cb_configDHCP_CheckedChanged(object sender, EventArgs e)
        {
            tb_IP.Enabled = !cb_DHCP.Checked;
            tb_NetMask.Enabled = !cb_DHCP.Checked;
            tb_Gateway.Enabled = !cb_DHCP.Checked;
            tb_Dns.Enabled = !cb_DHCP.Checked;
            tb_Dns2.Enabled = !cb_DHCP.Checked;
        }

        private void tb_configIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (t.Text != "" && t.Text != "0.0.0.0")
            {
                if (!QuameTix.JalvirixUtils.CommonUtils.ValidateIp(t.Text))
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Same rule as tb_configIP_Validating, applied to the net mask box.
        /// </summary>
        private void tb_configNetMask_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (t.Text != "" && t.Text != "0.0.0.0")
            {
                if (!QuameTix.JalvirixUtils.CommonUtils.ValidateIp(t.Text))
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Same rule as tb_configIP_Validating, applied to the gateway box.
        /// </summary>
        private void tb_configGateway_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (t.Text != "" && t.Text != "0.0.0.0")
            {
                if (!QuameTix.JalvirixUtils.CommonUtils.ValidateIp(t.Text))
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Shared by tb_Dns and tb_Dns2, with the same rule as tb_configIP_Validating.
        /// </summary>
        private void tb_configDns_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (t.Text != "" && t.Text != "0.0.0.0")
            {
                if (!QuameTix.JalvirixUtils.CommonUtils.ValidateIp(t.Text))
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                }
            }

        }
    }
}
