using QuameTix.Common_classes;

namespace QuameTix.Protocols.BAC.Internal_Array
{
    partial class frmInternalBacArray
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalBacArray));
            this.p_gwConfig = new System.Windows.Forms.Panel();
            this.cb_baudrate = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tt_internal = new MetroFramework.Components.MetroToolTip();
            this.tv_gateways = new TreeViewGateways();
            this.cb_noPassword = new JalvirixCheckBox();
            this.tb_pwd = new QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.b_changePwd = new JalvirixButton();
            this.nb_instance = new NumericBoxEx();
            this.nb_macAddress = new NumericBoxEx();
            this.nb_maxFrames = new NumericBoxEx();
            this.nb_maxMasters = new NumericBoxEx();
            this.label10 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.p_gwConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).BeginInit();
            this.SuspendLayout();
            // 
            // p_gwConfig
            // 
            this.p_gwConfig.Controls.Add(this.cb_noPassword);
            this.p_gwConfig.Controls.Add(this.tb_pwd);
            this.p_gwConfig.Controls.Add(this.b_changePwd);
            this.p_gwConfig.Controls.Add(this.nb_instance);
            this.p_gwConfig.Controls.Add(this.nb_macAddress);
            this.p_gwConfig.Controls.Add(this.nb_maxFrames);
            this.p_gwConfig.Controls.Add(this.nb_maxMasters);
            this.p_gwConfig.Controls.Add(this.cb_baudrate);
            this.p_gwConfig.Controls.Add(this.label10);
            this.p_gwConfig.Controls.Add(this.label13);
            this.p_gwConfig.Controls.Add(this.label11);
            this.p_gwConfig.Controls.Add(this.label12);
            this.p_gwConfig.Controls.Add(this.label2);
            this.p_gwConfig.Controls.Add(this.label7);
            this.p_gwConfig.Controls.Add(this.panel2);
            this.p_gwConfig.Controls.Add(this.label3);
            resources.ApplyResources(this.p_gwConfig, "p_gwConfig");
            this.p_gwConfig.Name = "p_gwConfig";
            // 
            // cb_baudrate
            // 
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.ForeColor = System.Drawing.Color.Black;
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.Items.AddRange(new object[] {
            resources.GetString("cb_baudrate.Items"),
            resources.GetString("cb_baudrate.Items1"),
            resources.GetString("cb_baudrate.Items2"),
            resources.GetString("cb_baudrate.Items3"),
            resources.GetString("cb_baudrate.Items4"),
            resources.GetString("cb_baudrate.Items5"),
            resources.GetString("cb_baudrate.Items6")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tt_internal
            // 
            this.tt_internal.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internal.StyleManager = null;
            this.tt_internal.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // tv_gateways
            // 
            this.tv_gateways.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_gateways.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_gateways, "tv_gateways");
            this.tv_gateways.ItemHeight = 20;
            this.tv_gateways.Name = "tv_gateways";
            this.tv_gateways.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_gateways_DrawNode);
            this.tv_gateways.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_gateways_AfterSelect);
            this.tv_gateways.Validating += new System.ComponentModel.CancelEventHandler(this.tv_gateways_Validating);
            // 
            // cb_noPassword
            // 
            resources.ApplyResources(this.cb_noPassword, "cb_noPassword");
            this.cb_noPassword.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_noPassword.Name = "cb_noPassword";
            this.cb_noPassword.UseVisualStyleBackColor = true;
            this.cb_noPassword.CheckedChanged += new System.EventHandler(this.cb_noPassword_CheckedChanged);
            // 
            // tb_pwd
            // 
            this.tb_pwd.FontDescription = null;
            this.tb_pwd.HideIndicator = true;
            resources.ApplyResources(this.tb_pwd, "tb_pwd");
            this.tb_pwd.MaxLength = 16;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Password = "";
            this.tb_pwd.ReadOnly = true;
            this.tb_pwd.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            this.tb_pwd.Validated += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // b_changePwd
            // 
            resources.ApplyResources(this.b_changePwd, "b_changePwd");
            this.b_changePwd.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_changePwd.Name = "b_changePwd";
            this.b_changePwd.Click += new System.EventHandler(this.b_changePwd_Click);
            // 
            // nb_instance
            // 
            resources.ApplyResources(this.nb_instance, "nb_instance");
            this.nb_instance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_instance.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_instance.Name = "nb_instance";
            this.nb_instance.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_instance.ValueChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // nb_macAddress
            // 
            resources.ApplyResources(this.nb_macAddress, "nb_macAddress");
            this.nb_macAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_macAddress.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_macAddress.Name = "nb_macAddress";
            this.nb_macAddress.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_macAddress.ValueChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // nb_maxFrames
            // 
            resources.ApplyResources(this.nb_maxFrames, "nb_maxFrames");
            this.nb_maxFrames.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxFrames.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_maxFrames.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_maxFrames.Name = "nb_maxFrames";
            this.nb_maxFrames.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_maxFrames.ValueChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // nb_maxMasters
            // 
            resources.ApplyResources(this.nb_maxMasters, "nb_maxMasters");
            this.nb_maxMasters.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxMasters.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_maxMasters.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_maxMasters.Name = "nb_maxMasters";
            this.nb_maxMasters.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_maxMasters.ValueChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // frmInternalBacArray
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tv_gateways);
            this.Controls.Add(this.p_gwConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalBacArray";
            this.Load += new System.EventHandler(this.frmInternalBacArray_Load);
            this.p_gwConfig.ResumeLayout(false);
            this.p_gwConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).EndInit();
            this.ResumeLayout(false);
        }

        protected internal System.Windows.Forms.Panel p_gwConfig;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label3;
        private TreeViewGateways tv_gateways;
        private JalvirixLabel label2;
        private JalvirixLabel label7;
        public NumericBoxEx nb_macAddress;
        public NumericBoxEx nb_maxFrames;
        public NumericBoxEx nb_maxMasters;
        public System.Windows.Forms.ComboBox cb_baudrate;
        private JalvirixLabel label10;
        private JalvirixLabel label13;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        public NumericBoxEx nb_instance;
        protected internal MetroFramework.Components.MetroToolTip tt_internal;
        public QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_pwd;
        private JalvirixButton b_changePwd;
        public JalvirixCheckBox cb_noPassword;
    }
}
