/*
 * Lets the user edit a SecurityConfig and a CertUpdateConfig passed in by the caller, changing
 * those same objects rather than copies. Load copies their values into the controls and then locks
 * parts of the form according to isLow and showCertificates. Save compares every control with the
 * stored values, sets FormModified, writes the controls back and closes with OK. Cancel closes
 * without Save, so the caller should read DialogResult and FormModified after the dialog closes.
 */
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Projects;
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmSecuritySettings : MetroFramework.Forms.MetroForm
    {

        private bool isLow;
        private bool showCertificates;
        public SecurityConfig SecurityConfig { get; set; }
        public CertUpdateConfig CertificatesConfig { get; set; }
        /// <summary>
        /// Whether Save changed any of the settings.
        /// </summary>
        public bool FormModified { get; private set; }

        public frmSecuritySettings(SecurityConfig security, CertUpdateConfig certConfig, bool isLow, bool showCertificates, bool customPortAvailable)
        {
            Owner = Program.GetMainForm(null);
            SecurityConfig = security;
            this.CertificatesConfig = certConfig;
            this.isLow = isLow;
            this.showCertificates = showCertificates;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            // InitializeComponent must run first, because it is what creates p_customPort.
            p_customPort.Visible = customPortAvailable;
        }

        private void frmSecuritySettings_Load(object sender, EventArgs e)
        {
            var tom = new TabOrderManager(this);
            tom.SetTabOrder();

            cb_tcpDisable.Checked = SecurityConfig.TcpDisabled;
            cb_udpDisable.Checked = SecurityConfig.UdpDisabled;
            ch_customPort.Checked = SecurityConfig.CustomPort ;
            nb_port.Enabled = SecurityConfig.CustomPort;
            nb_port.Value = Convert.ToDecimal(SecurityConfig.Port);

            cb_certUpdateDisable.Checked = CertificatesConfig.CAUpdateDisabled;
            // The designer limits this box to 1 through 255, so a stored interval is expected to
            // fall in that range.
            nb_certUpdateInterval.Value = CertificatesConfig.CAUpdateInterval;
            nb_certUpdateInterval.Enabled = !cb_certUpdateDisable.Checked;

            // The TCP box is forced on, and TcpDisabled is written straight into SecurityConfig
            // here, so the object changes even if the user then cancels.
            if (isLow)
            {
                cb_tcpDisable.Checked = false;
                cb_tcpDisable.Enabled = false;
                SecurityConfig.TcpDisabled = false;
            }

            // The box is checked, so Save stores CAUpdateDisabled as true; if the config held
            // false, FormModified comes out true.
            if (!showCertificates)
            {
                cb_certUpdateDisable.Checked = true;
                cb_certUpdateDisable.Enabled = false;
                nb_certUpdateInterval.Enabled = false;
            }

            SetCustomTooltips();                
        }
        
        private void SetCustomTooltips()
        {
            tt_security.SetToolTip(cb_tcpDisable, "");
            tt_security.SetToolTip(cb_udpDisable, "");
            tt_security.SetToolTip(ch_customPort, "");
            tt_security.SetToolTip(nb_port, "1025-65535");            
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            SaveChanges();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        void SaveChanges()
        {
            // This must run before the assignments below, because once they are done every
            // comparison would be equal and give false. For example, a stored Port of 8080 with
            // 8081 in the box gives true.
            FormModified = SecurityConfig.TcpDisabled != cb_tcpDisable.Checked || SecurityConfig.UdpDisabled != cb_udpDisable.Checked
                || SecurityConfig.CustomPort != ch_customPort.Checked || SecurityConfig.Port != (int)nb_port.Value
                || CertificatesConfig.CAUpdateDisabled != cb_certUpdateDisable.Checked || CertificatesConfig.CAUpdateInterval != (int)nb_certUpdateInterval.Value;
            this.SecurityConfig.TcpDisabled = cb_tcpDisable.Checked;
            this.SecurityConfig.UdpDisabled = cb_udpDisable.Checked;
            this.SecurityConfig.CustomPort = ch_customPort.Checked;
            this.SecurityConfig.Port = (int)nb_port.Value;

            CertificatesConfig.CAUpdateDisabled = cb_certUpdateDisable.Checked;
            CertificatesConfig.CAUpdateInterval = (int)nb_certUpdateInterval.Value;
        }

        private void cb_certUpdateDisable_CheckedChanged(object sender, EventArgs e)
        {
            nb_certUpdateInterval.Enabled = !cb_certUpdateDisable.Checked;
        }

        private void frmSecuritySettings_Shown(object sender, EventArgs e)
        {
            // Puts focus on a label once the form is visible, so no input control starts out
            // focused.
            label11.Focus();
        }

        private void ch_customPort_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the same rule Load uses: the port box is editable only while the custom-port
            // box is checked.
            nb_port.Enabled = ch_customPort.Checked;
        }
    }
}
