namespace QuameTix
{
    partial class frmUSBSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUSBSettings));
            this.p_usb = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_logAdvanced = new System.Windows.Forms.Panel();
            this.label8 = new JalvirixLabel();
            this.nb_debugLevel = new NumericBoxEx();
            this.label6 = new JalvirixLabel();
            this.cb_commsEnabled = new JalvirixCheckBox();
            this.label5 = new JalvirixLabel();
            this.cb_sponsEnabled = new JalvirixCheckBox();
            this.p_verbose = new System.Windows.Forms.Panel();
            this.label7 = new JalvirixLabel();
            this.nb_verboseLevel = new NumericBoxEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.cb_getProjEnabled = new JalvirixCheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cb_saveFirmEnabled = new JalvirixCheckBox();
            this.cb_saveProjEnabled = new JalvirixCheckBox();
            this.label3 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.label15 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label11 = new JalvirixLabel();
            this.cb_getLogsEnabled = new JalvirixCheckBox();
            this.label33 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.tt_usbHost = new MetroFramework.Components.MetroToolTip();
            this.p_usb.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_logAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_debugLevel)).BeginInit();
            this.p_verbose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_verboseLevel)).BeginInit();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_usb
            // 
            resources.ApplyResources(this.p_usb, "p_usb");
            this.p_usb.Controls.Add(this.flowLayoutPanel1);
            this.p_usb.Controls.Add(this.panel3);
            this.p_usb.Controls.Add(this.cb_saveFirmEnabled);
            this.p_usb.Controls.Add(this.cb_saveProjEnabled);
            this.p_usb.Controls.Add(this.label3);
            this.p_usb.Controls.Add(this.label4);
            this.p_usb.Controls.Add(this.label15);
            this.p_usb.Controls.Add(this.panel1);
            this.p_usb.Controls.Add(this.label2);
            this.p_usb.Controls.Add(this.panel2);
            this.p_usb.Controls.Add(this.label11);
            this.p_usb.Controls.Add(this.cb_getLogsEnabled);
            this.p_usb.Controls.Add(this.label33);
            this.p_usb.Controls.Add(this.b_cancel);
            this.p_usb.Controls.Add(this.b_save);
            this.p_usb.Name = "p_usb";
            this.tt_usbHost.SetToolTip(this.p_usb, resources.GetString("p_usb.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_logAdvanced);
            this.flowLayoutPanel1.Controls.Add(this.p_verbose);
            this.flowLayoutPanel1.Controls.Add(this.panel4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_usbHost.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // p_logAdvanced
            // 
            resources.ApplyResources(this.p_logAdvanced, "p_logAdvanced");
            this.p_logAdvanced.Controls.Add(this.label8);
            this.p_logAdvanced.Controls.Add(this.nb_debugLevel);
            this.p_logAdvanced.Controls.Add(this.label6);
            this.p_logAdvanced.Controls.Add(this.cb_commsEnabled);
            this.p_logAdvanced.Controls.Add(this.label5);
            this.p_logAdvanced.Controls.Add(this.cb_sponsEnabled);
            this.p_logAdvanced.Name = "p_logAdvanced";
            this.tt_usbHost.SetToolTip(this.p_logAdvanced, resources.GetString("p_logAdvanced.ToolTip"));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_usbHost.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // nb_debugLevel
            // 
            resources.ApplyResources(this.nb_debugLevel, "nb_debugLevel");
            this.nb_debugLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_debugLevel.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_debugLevel.Name = "nb_debugLevel";
            this.tt_usbHost.SetToolTip(this.nb_debugLevel, resources.GetString("nb_debugLevel.ToolTip"));
            this.nb_debugLevel.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_usbHost.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // cb_commsEnabled
            // 
            resources.ApplyResources(this.cb_commsEnabled, "cb_commsEnabled");
            this.cb_commsEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_commsEnabled.Name = "cb_commsEnabled";
            this.tt_usbHost.SetToolTip(this.cb_commsEnabled, resources.GetString("cb_commsEnabled.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_usbHost.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // cb_sponsEnabled
            // 
            resources.ApplyResources(this.cb_sponsEnabled, "cb_sponsEnabled");
            this.cb_sponsEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_sponsEnabled.Name = "cb_sponsEnabled";
            this.tt_usbHost.SetToolTip(this.cb_sponsEnabled, resources.GetString("cb_sponsEnabled.ToolTip"));
            // 
            // p_verbose
            // 
            resources.ApplyResources(this.p_verbose, "p_verbose");
            this.p_verbose.Controls.Add(this.label7);
            this.p_verbose.Controls.Add(this.nb_verboseLevel);
            this.p_verbose.Name = "p_verbose";
            this.tt_usbHost.SetToolTip(this.p_verbose, resources.GetString("p_verbose.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_usbHost.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // nb_verboseLevel
            // 
            resources.ApplyResources(this.nb_verboseLevel, "nb_verboseLevel");
            this.nb_verboseLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_verboseLevel.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_verboseLevel.Name = "nb_verboseLevel";
            this.tt_usbHost.SetToolTip(this.nb_verboseLevel, resources.GetString("nb_verboseLevel.ToolTip"));
            this.nb_verboseLevel.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.cb_getProjEnabled);
            this.panel4.Name = "panel4";
            this.tt_usbHost.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_usbHost.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // cb_getProjEnabled
            // 
            resources.ApplyResources(this.cb_getProjEnabled, "cb_getProjEnabled");
            this.cb_getProjEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_getProjEnabled.Name = "cb_getProjEnabled";
            this.tt_usbHost.SetToolTip(this.cb_getProjEnabled, resources.GetString("cb_getProjEnabled.ToolTip"));
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            this.tt_usbHost.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // cb_saveFirmEnabled
            // 
            resources.ApplyResources(this.cb_saveFirmEnabled, "cb_saveFirmEnabled");
            this.cb_saveFirmEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_saveFirmEnabled.Name = "cb_saveFirmEnabled";
            this.tt_usbHost.SetToolTip(this.cb_saveFirmEnabled, resources.GetString("cb_saveFirmEnabled.ToolTip"));
            // 
            // cb_saveProjEnabled
            // 
            resources.ApplyResources(this.cb_saveProjEnabled, "cb_saveProjEnabled");
            this.cb_saveProjEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_saveProjEnabled.Name = "cb_saveProjEnabled";
            this.tt_usbHost.SetToolTip(this.cb_saveProjEnabled, resources.GetString("cb_saveProjEnabled.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            this.tt_usbHost.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_usbHost.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            this.tt_usbHost.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_usbHost.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label2.Name = "label2";
            this.tt_usbHost.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_usbHost.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DimGray;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label11.Name = "label11";
            this.tt_usbHost.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // cb_getLogsEnabled
            // 
            resources.ApplyResources(this.cb_getLogsEnabled, "cb_getLogsEnabled");
            this.cb_getLogsEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_getLogsEnabled.Name = "cb_getLogsEnabled";
            this.tt_usbHost.SetToolTip(this.cb_getLogsEnabled, resources.GetString("cb_getLogsEnabled.ToolTip"));
            this.cb_getLogsEnabled.CheckedChanged += new System.EventHandler(this.cb_getLogsEnabled_CheckedChanged);
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label33.Name = "label33";
            this.tt_usbHost.SetToolTip(this.label33, resources.GetString("label33.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_usbHost.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_usbHost.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // tt_usbHost
            // 
            this.tt_usbHost.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_usbHost.StyleManager = null;
            this.tt_usbHost.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmUSBSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_usb);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUSBSettings";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tt_usbHost.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmUSBSettings_Load);
            this.p_usb.ResumeLayout(false);
            this.p_usb.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_logAdvanced.ResumeLayout(false);
            this.p_logAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_debugLevel)).EndInit();
            this.p_verbose.ResumeLayout(false);
            this.p_verbose.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_verboseLevel)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_usb;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel3;
        private NumericBoxEx nb_verboseLevel;
        private NumericBoxEx nb_debugLevel;
        protected internal System.Windows.Forms.Panel p_logAdvanced;
        protected internal System.Windows.Forms.Panel p_verbose;
        protected internal MetroFramework.Components.MetroToolTip tt_usbHost;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label33;
        private JalvirixCheckBox cb_getProjEnabled;
        private JalvirixCheckBox cb_getLogsEnabled;
        private JalvirixLabel label2;
        private JalvirixLabel label11;
        private JalvirixCheckBox cb_saveFirmEnabled;
        private JalvirixCheckBox cb_saveProjEnabled;
        private JalvirixLabel label3;
        private JalvirixLabel label4;
        private JalvirixLabel label1;
        private JalvirixLabel label15;
        private JalvirixLabel label6;
        private JalvirixCheckBox cb_commsEnabled;
        private JalvirixLabel label5;
        private JalvirixCheckBox cb_sponsEnabled;
        private JalvirixLabel label8;
        private JalvirixLabel label7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel4;
    }
}
