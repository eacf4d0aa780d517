namespace QuameTix.Protocols.PRT.External
{
    partial class frmIPSettings
    {   
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIPSettings));
            this.tt_scanSM = new MetroFramework.Components.MetroToolTip();
            this.p_scan = new QuameTix.TransparentPanel();
            this.b_cancel = new JalvirixButton();
            this.p_connection1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lb_link = new JalvirixLabel();
            this.lb_info = new JalvirixLabel();
            this.cb_DHCPConfigured = new JalvirixCheckBox();
            this.intesisLabel5 = new JalvirixLabel();
            this.intesisLabel4 = new JalvirixLabel();
            this.intesisLabel3 = new JalvirixLabel();
            this.tb_hostNameConfigured = new JalvirixTextBox();
            this.tb_DnsConfigured = new JalvirixTextBox();
            this.tb_Dns2Configured = new JalvirixTextBox();
            this.tb_IPConfigured = new JalvirixTextBox();
            this.tb_GatewayConfigured = new JalvirixTextBox();
            this.tb_NetMaskConfigured = new JalvirixTextBox();
            this.tb_hostName = new JalvirixTextBox();
            this.intesisLabel2 = new JalvirixLabel();
            this.l_configDns = new JalvirixLabel();
            this.tb_Dns = new JalvirixTextBox();
            this.tb_Dns2 = new JalvirixTextBox();
            this.l_configDns2 = new JalvirixLabel();
            this.cb_DHCP = new JalvirixCheckBox();
            this.intesisLabel1 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label8 = new JalvirixLabel();
            this.tb_IP = new JalvirixTextBox();
            this.tb_Gateway = new JalvirixTextBox();
            this.tb_NetMask = new JalvirixTextBox();
            this.b_refresh = new JalvirixButton();
            this.b_apply = new JalvirixButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new JalvirixLabel();
            this.p_scan.SuspendLayout();
            this.p_connection1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tt_scanSM
            // 
            this.tt_scanSM.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_scanSM.StyleManager = null;
            this.tt_scanSM.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_scan
            // 
            resources.ApplyResources(this.p_scan, "p_scan");
            this.p_scan.Controls.Add(this.b_cancel);
            this.p_scan.Controls.Add(this.p_connection1);
            this.p_scan.Controls.Add(this.b_refresh);
            this.p_scan.Controls.Add(this.b_apply);
            this.p_scan.Controls.Add(this.panel3);
            this.p_scan.Controls.Add(this.label6);
            this.p_scan.Name = "p_scan";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.CausesValidation = false;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_close_Click);
            // 
            // p_connection1
            // 
            this.p_connection1.Controls.Add(this.flowLayoutPanel1);
            this.p_connection1.Controls.Add(this.cb_DHCPConfigured);
            this.p_connection1.Controls.Add(this.intesisLabel5);
            this.p_connection1.Controls.Add(this.intesisLabel4);
            this.p_connection1.Controls.Add(this.intesisLabel3);
            this.p_connection1.Controls.Add(this.tb_hostNameConfigured);
            this.p_connection1.Controls.Add(this.tb_DnsConfigured);
            this.p_connection1.Controls.Add(this.tb_Dns2Configured);
            this.p_connection1.Controls.Add(this.tb_IPConfigured);
            this.p_connection1.Controls.Add(this.tb_GatewayConfigured);
            this.p_connection1.Controls.Add(this.tb_NetMaskConfigured);
            this.p_connection1.Controls.Add(this.tb_hostName);
            this.p_connection1.Controls.Add(this.intesisLabel2);
            this.p_connection1.Controls.Add(this.l_configDns);
            this.p_connection1.Controls.Add(this.tb_Dns);
            this.p_connection1.Controls.Add(this.tb_Dns2);
            this.p_connection1.Controls.Add(this.l_configDns2);
            this.p_connection1.Controls.Add(this.cb_DHCP);
            this.p_connection1.Controls.Add(this.intesisLabel1);
            this.p_connection1.Controls.Add(this.label7);
            this.p_connection1.Controls.Add(this.label8);
            this.p_connection1.Controls.Add(this.tb_IP);
            this.p_connection1.Controls.Add(this.tb_Gateway);
            this.p_connection1.Controls.Add(this.tb_NetMask);
            resources.ApplyResources(this.p_connection1, "p_connection1");
            this.p_connection1.Name = "p_connection1";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lb_link);
            this.flowLayoutPanel1.Controls.Add(this.lb_info);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lb_link
            // 
            resources.ApplyResources(this.lb_link, "lb_link");
            this.lb_link.ForeColor = System.Drawing.Color.Black;
            this.lb_link.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_link.Name = "lb_link";
            // 
            // lb_info
            // 
            resources.ApplyResources(this.lb_info, "lb_info");
            this.lb_info.ForeColor = System.Drawing.Color.Black;
            this.lb_info.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_info.Name = "lb_info";
            // 
            // cb_DHCPConfigured
            // 
            resources.ApplyResources(this.cb_DHCPConfigured, "cb_DHCPConfigured");
            this.cb_DHCPConfigured.ForeColor = System.Drawing.Color.Black;
            this.cb_DHCPConfigured.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_DHCPConfigured.Name = "cb_DHCPConfigured";
            // 
            // intesisLabel5
            // 
            resources.ApplyResources(this.intesisLabel5, "intesisLabel5");
            this.intesisLabel5.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel5.JalvirixStyle = JalvirixLabelStyle.Default;
            this.intesisLabel5.Name = "intesisLabel5";
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Default;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // tb_hostNameConfigured
            // 
            resources.ApplyResources(this.tb_hostNameConfigured, "tb_hostNameConfigured");
            this.tb_hostNameConfigured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_hostNameConfigured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_hostNameConfigured.Name = "tb_hostNameConfigured";
            // 
            // tb_DnsConfigured
            // 
            resources.ApplyResources(this.tb_DnsConfigured, "tb_DnsConfigured");
            this.tb_DnsConfigured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_DnsConfigured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_DnsConfigured.Name = "tb_DnsConfigured";
            // 
            // tb_Dns2Configured
            // 
            resources.ApplyResources(this.tb_Dns2Configured, "tb_Dns2Configured");
            this.tb_Dns2Configured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_Dns2Configured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_Dns2Configured.Name = "tb_Dns2Configured";
            // 
            // tb_IPConfigured
            // 
            resources.ApplyResources(this.tb_IPConfigured, "tb_IPConfigured");
            this.tb_IPConfigured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_IPConfigured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_IPConfigured.Name = "tb_IPConfigured";
            // 
            // tb_GatewayConfigured
            // 
            resources.ApplyResources(this.tb_GatewayConfigured, "tb_GatewayConfigured");
            this.tb_GatewayConfigured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_GatewayConfigured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_GatewayConfigured.Name = "tb_GatewayConfigured";
            // 
            // tb_NetMaskConfigured
            // 
            resources.ApplyResources(this.tb_NetMaskConfigured, "tb_NetMaskConfigured");
            this.tb_NetMaskConfigured.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_NetMaskConfigured.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_NetMaskConfigured.Name = "tb_NetMaskConfigured";
            // 
            // tb_hostName
            // 
            resources.ApplyResources(this.tb_hostName, "tb_hostName");
            this.tb_hostName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_hostName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_hostName.Name = "tb_hostName";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // l_configDns
            // 
            resources.ApplyResources(this.l_configDns, "l_configDns");
            this.l_configDns.ForeColor = System.Drawing.Color.Black;
            this.l_configDns.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_configDns.Name = "l_configDns";
            // 
            // tb_Dns
            // 
            resources.ApplyResources(this.tb_Dns, "tb_Dns");
            this.tb_Dns.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_Dns.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_Dns.Name = "tb_Dns";
            this.tb_Dns.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configDns_Validating);
            // 
            // tb_Dns2
            // 
            resources.ApplyResources(this.tb_Dns2, "tb_Dns2");
            this.tb_Dns2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_Dns2.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_Dns2.Name = "tb_Dns2";
            this.tb_Dns2.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configDns_Validating);
            // 
            // l_configDns2
            // 
            resources.ApplyResources(this.l_configDns2, "l_configDns2");
            this.l_configDns2.ForeColor = System.Drawing.Color.Black;
            this.l_configDns2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_configDns2.Name = "l_configDns2";
            // 
            // cb_DHCP
            // 
            resources.ApplyResources(this.cb_DHCP, "cb_DHCP");
            this.cb_DHCP.ForeColor = System.Drawing.Color.Black;
            this.cb_DHCP.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_DHCP.Name = "cb_DHCP";
            this.cb_DHCP.CheckedChanged += new System.EventHandler(this.cb_configDHCP_CheckedChanged);
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // tb_IP
            // 
            resources.ApplyResources(this.tb_IP, "tb_IP");
            this.tb_IP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_IP.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_IP.Name = "tb_IP";
            this.tb_IP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configIP_Validating);
            // 
            // tb_Gateway
            // 
            resources.ApplyResources(this.tb_Gateway, "tb_Gateway");
            this.tb_Gateway.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_Gateway.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_Gateway.Name = "tb_Gateway";
            this.tb_Gateway.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configGateway_Validating);
            // 
            // tb_NetMask
            // 
            resources.ApplyResources(this.tb_NetMask, "tb_NetMask");
            this.tb_NetMask.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_NetMask.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_NetMask.Name = "tb_NetMask";
            this.tb_NetMask.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configNetMask_Validating);
            // 
            // b_refresh
            // 
            resources.ApplyResources(this.b_refresh, "b_refresh");
            this.b_refresh.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_refresh.Name = "b_refresh";
            this.b_refresh.Click += new System.EventHandler(this.b_refresh_Click);
            // 
            // b_apply
            // 
            resources.ApplyResources(this.b_apply, "b_apply");
            this.b_apply.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_apply.Name = "b_apply";
            this.b_apply.Click += new System.EventHandler(this.b_apply_Click);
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
            // frmIPSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_scan);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIPSettings";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.Load += new System.EventHandler(this.frmIPSettings_Load);
            this.p_scan.ResumeLayout(false);
            this.p_scan.PerformLayout();
            this.p_connection1.ResumeLayout(false);
            this.p_connection1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        protected internal TransparentPanel p_scan;
        protected internal MetroFramework.Components.MetroToolTip tt_scanSM;
        private JalvirixButton b_refresh;
        private JalvirixButton b_apply;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel label6;
        private System.Windows.Forms.Panel p_connection1;
        private JalvirixCheckBox cb_DHCP;
        private JalvirixLabel intesisLabel1;
        private JalvirixLabel label7;
        private JalvirixLabel label8;
        private JalvirixTextBox tb_IP;
        private JalvirixTextBox tb_Gateway;
        private JalvirixTextBox tb_NetMask;
        private JalvirixLabel l_configDns;
        private JalvirixTextBox tb_Dns;
        private JalvirixTextBox tb_Dns2;
        private JalvirixLabel l_configDns2;
        private JalvirixButton b_cancel;
        private JalvirixTextBox tb_hostName;
        private JalvirixLabel intesisLabel2;
        private JalvirixLabel intesisLabel5;
        private JalvirixLabel intesisLabel4;
        private JalvirixLabel lb_link;
        private JalvirixLabel intesisLabel3;
        private JalvirixTextBox tb_hostNameConfigured;
        private JalvirixTextBox tb_DnsConfigured;
        private JalvirixTextBox tb_Dns2Configured;
        private JalvirixTextBox tb_IPConfigured;
        private JalvirixTextBox tb_GatewayConfigured;
        private JalvirixTextBox tb_NetMaskConfigured;
        private JalvirixCheckBox cb_DHCPConfigured;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JalvirixLabel lb_info;
    }
}
