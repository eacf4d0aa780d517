/*
 * Shows one discovered device's network settings in a two-column grid and turns the user's edits
 * into parsed IP values on the form's public properties. The constructor stores the device, fills
 * five fixed grid rows (MAC, IP, netmask, gateway, DHCP checkbox) and sets tooltips. Every later
 * method reads cells by those row indexes, so the row order is a contract they all share. Apply
 * validates first and then parses, closing with OK only when both succeed, while Cancel closes
 * with Cancel. Each mouse press on the grid reapplies read-only and colour rules from the DHCP
 * checkbox, and the password is captured when its box validates.
 */
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using MetroFramework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using static QuameTix.JalvirixUtils.CommonUtils;

namespace QuameTix.Forms
{
    public partial class frmConfigIpSettings : MetroFramework.Forms.MetroForm
    {
        #region Properties
        /// <summary>
        /// IsDHCP, IpAddress, GatewayIpAddress and Netmask are written only by SaveDeviceInfo, so
        /// they hold parsed values only after a successful Apply; before that they keep their
        /// defaults (false or null).
        /// </summary>
        private bool _isDHCP;
        public bool IsDHCP
        {
            get { return _isDHCP; }
            set { _isDHCP = value; }
        }

        /// <summary>
        /// Updated from tb_password only in its Validated handler, so it reflects the box as of its
        /// last validation and stays null until then.
        /// </summary>
        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private IPAddress _ipAddress;
        public IPAddress IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        private IPAddress _gatewayIpAddress;
        public IPAddress GatewayIpAddress
        {
            get { return _gatewayIpAddress; }
            set { _gatewayIpAddress = value; }
        }

        private IPAddress _netmask;
        public IPAddress Netmask
        {
            get { return _netmask; }
            set { _netmask = value; }
        }

        /// <summary>
        /// Set by the constructor and read by LoadDeviceSelected; assigning this property later
        /// does not rebuild the grid.
        /// </summary>
        private DiscoveredDevice _discoveredDevice;

        public DiscoveredDevice DiscoveredDevice
        {
            get { return _discoveredDevice; }
            set { _discoveredDevice = value; }
        }
        #endregion
        /// <summary>
        /// InitializeComponent must run first so the grid exists before LoadDeviceSelected adds
        /// rows to it.
        /// </summary>
        public frmConfigIpSettings(DiscoveredDevice selectedItem)
        {
            InitializeComponent();
            _discoveredDevice = selectedItem;
            LoadDeviceSelected();
            SetCustomTooltips();
        }

        public void SetCustomTooltips()
        {
            tt_configIpSettings.SetToolTip(b_apply,
                Resources.tt_b_apply);
            tt_configIpSettings.SetToolTip(b_cancel,
                Resources.tt_b_cancel);
        }
        /// <summary>
        /// Builds rows at fixed indexes: 0 MAC, 1 IP, 2 NetMask, 3 Gateway, 4 DHCP. CheckNewConfig,
        /// SaveDeviceInfo and the MouseDown handler address cells by these numbers.
        /// </summary>
        private void LoadDeviceSelected()
        {
            dgv_deviceInfo.Rows.Clear();

            DataGridViewRow dr = new DataGridViewRow();
            DataGridViewCell c1 = new DataGridViewTextBoxCell();
            DataGridViewCell c2 = new DataGridViewTextBoxCell();
            c1.Value = "Mac Address";
            c2.Value = _discoveredDevice.MacAddress;
            dr.Cells.Add(c1);
            dr.Cells.Add(c2);
            // Only the MAC value cell is locked here; the IP, mask and gateway cells stay editable
            // until the first mouse press on the grid applies the DHCP rule.
            c2.ReadOnly = true;
            dgv_deviceInfo.Rows.Add(dr);

            dr = new DataGridViewRow();
            c1 = new DataGridViewTextBoxCell();
            c2 = new DataGridViewTextBoxCell();
            c1.Value = "IP Address";
            c2.Value = _discoveredDevice.Ip;
            dr.Cells.Add(c1);
            dr.Cells.Add(c2);
            dgv_deviceInfo.Rows.Add(dr);

            dr = new DataGridViewRow();
            c1 = new DataGridViewTextBoxCell();
            c2 = new DataGridViewTextBoxCell();
            c1.Value = "NetMask";
            c2.Value = _discoveredDevice.NetMask;
            dr.Cells.Add(c1);
            dr.Cells.Add(c2);
            dgv_deviceInfo.Rows.Add(dr);

            dr = new DataGridViewRow();
            c1 = new DataGridViewTextBoxCell();
            c2 = new DataGridViewTextBoxCell();
            c1.Value = "Gateway";
            c2.Value = _discoveredDevice.NetGateway;
            dr.Cells.Add(c1);
            dr.Cells.Add(c2);
            dgv_deviceInfo.Rows.Add(dr);

            dr = new DataGridViewRow();
            c1 = new DataGridViewTextBoxCell();
            DataGridViewCheckBoxCell c3 = new DataGridViewCheckBoxCell();
            c1.Value = "Is DHCP";
            // The comparison is exact and case-sensitive: "ON" gives a checked box, while "on" or
            // "OFF" gives an unchecked one.
            c3.Value = _discoveredDevice.Dhcp.Equals("ON");
            dr.Cells.Add(c1);
            dr.Cells.Add(c3);
            dgv_deviceInfo.Rows.Add(dr);

            // With DHCP "ON" the four value cells start light gray, otherwise white; the MAC cell
            // may start white here but turns gray after the first mouse press.
            dgv_deviceInfo.Rows[0].Cells[1].Style.BackColor = _discoveredDevice.Dhcp.Equals("ON") ? Color.LightGray : Color.White;
            dgv_deviceInfo.Rows[1].Cells[1].Style.BackColor = _discoveredDevice.Dhcp.Equals("ON") ? Color.LightGray : Color.White;
            dgv_deviceInfo.Rows[2].Cells[1].Style.BackColor = _discoveredDevice.Dhcp.Equals("ON") ? Color.LightGray : Color.White;
            dgv_deviceInfo.Rows[3].Cells[1].Style.BackColor = _discoveredDevice.Dhcp.Equals("ON") ? Color.LightGray : Color.White;
            // Puts initial focus on the password box.
            tb_password.Select();
        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_apply_Click(object sender, EventArgs e)
        {
            // && short-circuits, so SaveDeviceInfo parses only after CheckNewConfig has returned
            // true.
            if (CheckNewConfig(out var Accept, out var Cancel) && SaveDeviceInfo())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // Cancel set means the user declined the zero-gateway prompt, so no error is
                // shown; both flags false means validation failed or threw.
                if (!Accept && !Cancel)
                {
                    Invoke(new Action(() =>
                    {
                        MetroMessageBox.Show(this, Resources.message_errorValidateIpConfig, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }));
                    SessionLog.WriteMessage(Resources.message_errorValidateIpConfig, ActionKinds.Undefined, ActionTypes.Application);
                }
            }
        }

        private bool CheckNewConfig(out bool accept, out bool cancel)
        {
            DialogResult res;
            accept = false;
            cancel = false;
            try
            {
                // All three strings must pass ValidateIp; a cell whose value is not a string
                // throws on the cast and ends in the catch, returning false.
                if (ValidateIp((string)dgv_deviceInfo.Rows[1].Cells[1].Value) && ValidateIp((string)dgv_deviceInfo.Rows[2].Cells[1].Value) && ValidateIp((string)dgv_deviceInfo.Rows[3].Cells[1].Value)) return true;

                else if (ValidateIp((string)dgv_deviceInfo.Rows[1].Cells[1].Value) && ValidateIp((string)dgv_deviceInfo.Rows[2].Cells[1].Value) && (string)dgv_deviceInfo.Rows[3].Cells[1].Value =="0.0.0.0")
                {
                    res = DialogResult.Cancel;
                    Invoke(new Action(() =>
                    {
                        res = MetroMessageBox.Show(this, Resources.message_cannotConnectIP, "",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                    }));
                    // OK sets accept and lets Apply proceed; any other result sets cancel and
                    // returns false.
                    if (res == DialogResult.OK)
                    {
                        accept = true;
                        return true;
                    }
                    else
                    {
                        cancel = true;
                        return false;
                    }
                    
                }
                else return false;
            }
            catch (Exception)
            {
                // Any exception from reading, casting or validating the cells counts as invalid
                // input, with neither flag set.
                return false;
            }

        }

        private bool SaveDeviceInfo()
        {
            IpAddress = IPAddress.Parse((string)dgv_deviceInfo.Rows[1].Cells[1].Value);
            Netmask = IPAddress.Parse((string)dgv_deviceInfo.Rows[2].Cells[1].Value);
            GatewayIpAddress = IPAddress.Parse((string)dgv_deviceInfo.Rows[3].Cells[1].Value);
            // The checkbox cell holds the bool set in LoadDeviceSelected, so a direct cast reads
            // it.
            IsDHCP = (bool)dgv_deviceInfo.Rows[4].Cells[1].Value ;
            return true;
        }

        private void tb_password_Validated(object sender, EventArgs e)
        {
            _password = tb_password.Password;
        }

        /// <summary>
        /// Runs on every mouse press on the grid and re-derives editability from the DHCP checkbox.
        /// Checked (text "True") makes IP, mask and gateway read-only and gray; unchecked makes
        /// them editable and white. The MAC cell is set read-only and gray either way.
        /// </summary>
        private void dgv_deviceInfo_MouseDown(object sender, MouseEventArgs e)
        {
            dgv_deviceInfo.Rows[0].Cells[1].ReadOnly = true;
            dgv_deviceInfo.Rows[1].Cells[1].ReadOnly = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? true : false;
            dgv_deviceInfo.Rows[2].Cells[1].ReadOnly = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? true : false;
            dgv_deviceInfo.Rows[3].Cells[1].ReadOnly = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? true : false;

            dgv_deviceInfo.Rows[0].Cells[1].Style.BackColor = Color.LightGray;
            dgv_deviceInfo.Rows[1].Cells[1].Style.BackColor = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? Color.LightGray :Color.White;
            dgv_deviceInfo.Rows[2].Cells[1].Style.BackColor = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? Color.LightGray : Color.White;
            dgv_deviceInfo.Rows[3].Cells[1].Style.BackColor = bool.Parse(dgv_deviceInfo.Rows[4].Cells[1].Value.ToString()).Equals(true) ? Color.LightGray : Color.White;

            // Forces a repaint so the new background colours show.
            dgv_deviceInfo.Invalidate();
        }
    }
}
