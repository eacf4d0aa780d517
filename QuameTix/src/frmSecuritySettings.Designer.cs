namespace QuameTix
{
    partial class frmSecuritySettings
    {
        protected internal System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSecuritySettings));
            this.p_usb = new System.Windows.Forms.Panel();
            this.p_customPort = new System.Windows.Forms.Panel();
            this.nb_port = new NumericBoxEx();
            this.ch_customPort = new JalvirixCheckBox();
            this.intesisLabel7 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.intesisLabel6 = new JalvirixLabel();
            this.intesisLabel5 = new JalvirixLabel();
            this.metroLabel4 = new JalvirixLabel();
            this.nb_certUpdateInterval = new NumericBoxEx();
            this.intesisLabel4 = new JalvirixLabel();
            this.cb_certUpdateDisable = new JalvirixCheckBox();
            this.intesisLabel3 = new JalvirixLabel();
            this.intesisLabel2 = new JalvirixLabel();
            this.intesisLabel1 = new JalvirixLabel();
            this.cb_udpDisable = new JalvirixCheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label11 = new JalvirixLabel();
            this.cb_tcpDisable = new JalvirixCheckBox();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.tt_security = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.p_usb.SuspendLayout();
            this.p_customPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_certUpdateInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // p_usb
            // 
            resources.ApplyResources(this.p_usb, "p_usb");
            this.p_usb.Controls.Add(this.p_customPort);
            this.p_usb.Controls.Add(this.panel1);
            this.p_usb.Controls.Add(this.intesisLabel6);
            this.p_usb.Controls.Add(this.intesisLabel5);
            this.p_usb.Controls.Add(this.metroLabel4);
            this.p_usb.Controls.Add(this.nb_certUpdateInterval);
            this.p_usb.Controls.Add(this.intesisLabel4);
            this.p_usb.Controls.Add(this.cb_certUpdateDisable);
            this.p_usb.Controls.Add(this.intesisLabel3);
            this.p_usb.Controls.Add(this.intesisLabel2);
            this.p_usb.Controls.Add(this.intesisLabel1);
            this.p_usb.Controls.Add(this.cb_udpDisable);
            this.p_usb.Controls.Add(this.panel2);
            this.p_usb.Controls.Add(this.label11);
            this.p_usb.Controls.Add(this.cb_tcpDisable);
            this.p_usb.Controls.Add(this.b_cancel);
            this.p_usb.Controls.Add(this.b_save);
            this.p_usb.Name = "p_usb";
            // 
            // p_customPort
            // 
            this.p_customPort.Controls.Add(this.nb_port);
            this.p_customPort.Controls.Add(this.ch_customPort);
            this.p_customPort.Controls.Add(this.intesisLabel7);
            resources.ApplyResources(this.p_customPort, "p_customPort");
            this.p_customPort.Name = "p_customPort";
            // 
            // nb_port
            // 
            resources.ApplyResources(this.nb_port, "nb_port");
            this.nb_port.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_port.Name = "nb_port";
            // 
            // ch_customPort
            // 
            resources.ApplyResources(this.ch_customPort, "ch_customPort");
            this.ch_customPort.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.ch_customPort.Name = "ch_customPort";
            this.ch_customPort.UseVisualStyleBackColor = true;
            this.ch_customPort.CheckedChanged += new System.EventHandler(this.ch_customPort_CheckedChanged);
            // 
            // intesisLabel7
            // 
            resources.ApplyResources(this.intesisLabel7, "intesisLabel7");
            this.intesisLabel7.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel7.Name = "intesisLabel7";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // intesisLabel6
            // 
            resources.ApplyResources(this.intesisLabel6, "intesisLabel6");
            this.intesisLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel6.Name = "intesisLabel6";
            // 
            // intesisLabel5
            // 
            resources.ApplyResources(this.intesisLabel5, "intesisLabel5");
            this.intesisLabel5.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel5.Name = "intesisLabel5";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // nb_certUpdateInterval
            // 
            resources.ApplyResources(this.nb_certUpdateInterval, "nb_certUpdateInterval");
            this.nb_certUpdateInterval.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_certUpdateInterval.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_certUpdateInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_certUpdateInterval.Name = "nb_certUpdateInterval";
            this.nb_certUpdateInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Default;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // cb_certUpdateDisable
            // 
            resources.ApplyResources(this.cb_certUpdateDisable, "cb_certUpdateDisable");
            this.cb_certUpdateDisable.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_certUpdateDisable.Name = "cb_certUpdateDisable";
            this.cb_certUpdateDisable.CheckedChanged += new System.EventHandler(this.cb_certUpdateDisable_CheckedChanged);
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel3.JalvirixStyle = JalvirixLabelStyle.Default;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Default;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // cb_udpDisable
            // 
            resources.ApplyResources(this.cb_udpDisable, "cb_udpDisable");
            this.cb_udpDisable.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_udpDisable.Name = "cb_udpDisable";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DimGray;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label11.Name = "label11";
            // 
            // cb_tcpDisable
            // 
            resources.ApplyResources(this.cb_tcpDisable, "cb_tcpDisable");
            this.cb_tcpDisable.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_tcpDisable.Name = "cb_tcpDisable";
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
            // tt_security
            // 
            this.tt_security.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_security.StyleManager = null;
            this.tt_security.Theme = MetroFramework.MetroThemeStyle.Light;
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
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmSecuritySettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_usb);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSecuritySettings";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmSecuritySettings_Load);
            this.Shown += new System.EventHandler(this.frmSecuritySettings_Shown);
            this.p_usb.ResumeLayout(false);
            this.p_usb.PerformLayout();
            this.p_customPort.ResumeLayout(false);
            this.p_customPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_certUpdateInterval)).EndInit();
            this.ResumeLayout(false);
        }

        protected internal System.Windows.Forms.Panel p_usb;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal MetroFramework.Components.MetroToolTip tt_security;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixCheckBox cb_tcpDisable;
        private JalvirixLabel label11;
        private JalvirixCheckBox cb_udpDisable;
        private JalvirixLabel intesisLabel3;
        private JalvirixLabel intesisLabel2;
        private JalvirixLabel intesisLabel1;
        private JalvirixLabel intesisLabel4;
        private JalvirixLabel intesisLabel7;
        private JalvirixCheckBox ch_customPort;
        private NumericBoxEx nb_port;
        private System.Windows.Forms.Panel p_customPort;
        private JalvirixCheckBox cb_certUpdateDisable;
        private JalvirixLabel intesisLabel5;
        private JalvirixLabel metroLabel4;
        private NumericBoxEx nb_certUpdateInterval;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixLabel intesisLabel6;
    }
}
