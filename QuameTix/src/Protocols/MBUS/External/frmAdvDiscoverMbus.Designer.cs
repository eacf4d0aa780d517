namespace QuameTix.Protocols.MBUS.External
{
    partial class frmAdvDiscoverMbus
    {
        protected internal System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvDiscoverMbus));
            this.p_discover = new System.Windows.Forms.Panel();
            this.flp_params = new System.Windows.Forms.FlowLayoutPanel();
            this.p_deepScan = new System.Windows.Forms.Panel();
            this.cb_deepScan = new JalvirixCheckBox();
            this.p_sndNke = new System.Windows.Forms.Panel();
            this.cb_sndNke = new JalvirixCheckBox();
            this.p_appReset = new System.Windows.Forms.Panel();
            this.cb_appRes = new JalvirixCheckBox();
            this.p_appResSubCode = new System.Windows.Forms.Panel();
            this.cb_appResetSubcode = new ComboBoxEx();
            this.cb_resetSubcode = new JalvirixCheckBox();
            this.tl_params = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.nb_9600Tout = new NumericBoxEx();
            this.nb_4800Tout = new NumericBoxEx();
            this.nb_2400Tout = new NumericBoxEx();
            this.nb_1200Tout = new NumericBoxEx();
            this.nb_600Tout = new NumericBoxEx();
            this.nb_300Tout = new NumericBoxEx();
            this.nb_timeInterframe = new NumericBoxEx();
            this.label1 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.cb_autoSelectUnits = new JalvirixCheckBox();
            this.tt_MBUSTimeouts = new MetroFramework.Components.MetroToolTip();
            this.p_discover.SuspendLayout();
            this.flp_params.SuspendLayout();
            this.p_deepScan.SuspendLayout();
            this.p_sndNke.SuspendLayout();
            this.p_appReset.SuspendLayout();
            this.p_appResSubCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300Tout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterframe)).BeginInit();
            this.SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(this.p_discover, "p_discover");
            this.p_discover.Controls.Add(this.flp_params);
            this.p_discover.Controls.Add(this.tl_params);
            this.p_discover.Controls.Add(this.panel1);
            this.p_discover.Controls.Add(this.label8);
            this.p_discover.Controls.Add(this.panel4);
            this.p_discover.Controls.Add(this.label7);
            this.p_discover.Controls.Add(this.label6);
            this.p_discover.Controls.Add(this.label5);
            this.p_discover.Controls.Add(this.label4);
            this.p_discover.Controls.Add(this.label3);
            this.p_discover.Controls.Add(this.label2);
            this.p_discover.Controls.Add(this.nb_9600Tout);
            this.p_discover.Controls.Add(this.nb_4800Tout);
            this.p_discover.Controls.Add(this.nb_2400Tout);
            this.p_discover.Controls.Add(this.nb_1200Tout);
            this.p_discover.Controls.Add(this.nb_600Tout);
            this.p_discover.Controls.Add(this.nb_300Tout);
            this.p_discover.Controls.Add(this.nb_timeInterframe);
            this.p_discover.Controls.Add(this.label1);
            this.p_discover.Controls.Add(this.b_cancel);
            this.p_discover.Controls.Add(this.b_save);
            this.p_discover.Controls.Add(this.cb_autoSelectUnits);
            this.p_discover.Name = "p_discover";
            // 
            // flp_params
            // 
            this.flp_params.Controls.Add(this.p_deepScan);
            this.flp_params.Controls.Add(this.p_sndNke);
            this.flp_params.Controls.Add(this.p_appReset);
            this.flp_params.Controls.Add(this.p_appResSubCode);
            resources.ApplyResources(this.flp_params, "flp_params");
            this.flp_params.Name = "flp_params";
            // 
            // p_deepScan
            // 
            this.p_deepScan.Controls.Add(this.cb_deepScan);
            resources.ApplyResources(this.p_deepScan, "p_deepScan");
            this.p_deepScan.Name = "p_deepScan";
            // 
            // cb_deepScan
            // 
            resources.ApplyResources(this.cb_deepScan, "cb_deepScan");
            this.cb_deepScan.Checked = true;
            this.cb_deepScan.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_deepScan.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_deepScan.Name = "cb_deepScan";
            // 
            // p_sndNke
            // 
            this.p_sndNke.Controls.Add(this.cb_sndNke);
            resources.ApplyResources(this.p_sndNke, "p_sndNke");
            this.p_sndNke.Name = "p_sndNke";
            // 
            // cb_sndNke
            // 
            resources.ApplyResources(this.cb_sndNke, "cb_sndNke");
            this.cb_sndNke.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_sndNke.Name = "cb_sndNke";
            this.cb_sndNke.UseVisualStyleBackColor = true;
            // 
            // p_appReset
            // 
            this.p_appReset.Controls.Add(this.cb_appRes);
            resources.ApplyResources(this.p_appReset, "p_appReset");
            this.p_appReset.Name = "p_appReset";
            // 
            // cb_appRes
            // 
            resources.ApplyResources(this.cb_appRes, "cb_appRes");
            this.cb_appRes.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_appRes.Name = "cb_appRes";
            this.cb_appRes.UseVisualStyleBackColor = true;
            // 
            // p_appResSubCode
            // 
            this.p_appResSubCode.Controls.Add(this.cb_appResetSubcode);
            this.p_appResSubCode.Controls.Add(this.cb_resetSubcode);
            resources.ApplyResources(this.p_appResSubCode, "p_appResSubCode");
            this.p_appResSubCode.Name = "p_appResSubCode";
            // 
            // cb_appResetSubcode
            // 
            this.cb_appResetSubcode.BackColor = System.Drawing.Color.White;
            this.cb_appResetSubcode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_appResetSubcode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_appResetSubcode, "cb_appResetSubcode");
            this.cb_appResetSubcode.FormattingEnabled = true;
            this.cb_appResetSubcode.GreyedBackColor = false;
            this.cb_appResetSubcode.Items.AddRange(new object[] {
            resources.GetString("cb_appResetSubcode.Items"),
            resources.GetString("cb_appResetSubcode.Items1"),
            resources.GetString("cb_appResetSubcode.Items2"),
            resources.GetString("cb_appResetSubcode.Items3"),
            resources.GetString("cb_appResetSubcode.Items4"),
            resources.GetString("cb_appResetSubcode.Items5"),
            resources.GetString("cb_appResetSubcode.Items6"),
            resources.GetString("cb_appResetSubcode.Items7"),
            resources.GetString("cb_appResetSubcode.Items8"),
            resources.GetString("cb_appResetSubcode.Items9"),
            resources.GetString("cb_appResetSubcode.Items10"),
            resources.GetString("cb_appResetSubcode.Items11"),
            resources.GetString("cb_appResetSubcode.Items12")});
            this.cb_appResetSubcode.Name = "cb_appResetSubcode";
            // 
            // cb_resetSubcode
            // 
            resources.ApplyResources(this.cb_resetSubcode, "cb_resetSubcode");
            this.cb_resetSubcode.Checked = true;
            this.cb_resetSubcode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_resetSubcode.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_resetSubcode.Name = "cb_resetSubcode";
            this.cb_resetSubcode.CheckedChanged += new System.EventHandler(this.cb_resetSubcode_CheckedChanged);
            // 
            // tl_params
            // 
            resources.ApplyResources(this.tl_params, "tl_params");
            this.tl_params.Name = "tl_params";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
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
            // nb_9600Tout
            // 
            resources.ApplyResources(this.nb_9600Tout, "nb_9600Tout");
            this.nb_9600Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_9600Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_9600Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_9600Tout.Name = "nb_9600Tout";
            this.nb_9600Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_4800Tout
            // 
            resources.ApplyResources(this.nb_4800Tout, "nb_4800Tout");
            this.nb_4800Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_4800Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_4800Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_4800Tout.Name = "nb_4800Tout";
            this.nb_4800Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_2400Tout
            // 
            resources.ApplyResources(this.nb_2400Tout, "nb_2400Tout");
            this.nb_2400Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_2400Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_2400Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_2400Tout.Name = "nb_2400Tout";
            this.nb_2400Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_1200Tout
            // 
            resources.ApplyResources(this.nb_1200Tout, "nb_1200Tout");
            this.nb_1200Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_1200Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_1200Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_1200Tout.Name = "nb_1200Tout";
            this.nb_1200Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_600Tout
            // 
            resources.ApplyResources(this.nb_600Tout, "nb_600Tout");
            this.nb_600Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_600Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_600Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_600Tout.Name = "nb_600Tout";
            this.nb_600Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_300Tout
            // 
            resources.ApplyResources(this.nb_300Tout, "nb_300Tout");
            this.nb_300Tout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_300Tout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_300Tout.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nb_300Tout.Name = "nb_300Tout";
            this.nb_300Tout.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // nb_timeInterframe
            // 
            resources.ApplyResources(this.nb_timeInterframe, "nb_timeInterframe");
            this.nb_timeInterframe.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_timeInterframe.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_timeInterframe.Name = "nb_timeInterframe";
            this.nb_timeInterframe.Value = new decimal(new int[] { 254, 0, 0, 0 });
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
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
            // cb_autoSelectUnits
            // 
            resources.ApplyResources(this.cb_autoSelectUnits, "cb_autoSelectUnits");
            this.cb_autoSelectUnits.Checked = true;
            this.cb_autoSelectUnits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoSelectUnits.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_autoSelectUnits.Name = "cb_autoSelectUnits";
            // 
            // tt_MBUSTimeouts
            // 
            this.tt_MBUSTimeouts.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_MBUSTimeouts.StyleManager = null;
            this.tt_MBUSTimeouts.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmAdvDiscoverMbus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_discover);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdvDiscoverMbus";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmAdvDiscoverMBUS_Load);
            this.p_discover.ResumeLayout(false);
            this.p_discover.PerformLayout();
            this.flp_params.ResumeLayout(false);
            this.p_deepScan.ResumeLayout(false);
            this.p_deepScan.PerformLayout();
            this.p_sndNke.ResumeLayout(false);
            this.p_sndNke.PerformLayout();
            this.p_appReset.ResumeLayout(false);
            this.p_appReset.PerformLayout();
            this.p_appResSubCode.ResumeLayout(false);
            this.p_appResSubCode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300Tout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterframe)).EndInit();
            this.ResumeLayout(false);
        }

        private JalvirixCheckBox cb_appRes;
        private JalvirixCheckBox cb_sndNke;
        private System.Windows.Forms.TableLayoutPanel tl_params;
        private System.Windows.Forms.FlowLayoutPanel flp_params;
        private System.Windows.Forms.Panel p_deepScan;
        private System.Windows.Forms.Panel p_sndNke;
        private System.Windows.Forms.Panel p_appReset;
        private System.Windows.Forms.Panel p_appResSubCode;
        public ComboBoxEx cb_appResetSubcode;
        protected internal System.Windows.Forms.Panel p_discover;
        private JalvirixLabel label1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixCheckBox cb_autoSelectUnits;
        private NumericBoxEx nb_timeInterframe;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel label4;
        private JalvirixLabel label3;
        private JalvirixLabel label2;
        private NumericBoxEx nb_9600Tout;
        private NumericBoxEx nb_4800Tout;
        private NumericBoxEx nb_2400Tout;
        private NumericBoxEx nb_1200Tout;
        private NumericBoxEx nb_600Tout;
        private NumericBoxEx nb_300Tout;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixLabel label8;
        protected internal MetroFramework.Components.MetroToolTip tt_MBUSTimeouts;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixCheckBox cb_deepScan;
        private JalvirixCheckBox cb_resetSubcode;
    }
}
