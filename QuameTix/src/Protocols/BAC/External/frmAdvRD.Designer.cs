namespace QuameTix.Protocols.BAC.External
{
    partial class frmAdvRD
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvRD));
            this.p_advancedRD = new System.Windows.Forms.Panel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.p_config = new System.Windows.Forms.Panel();
            this.cb_devReadProperty = new QuameTix.ComboBoxEx();
            this.lb_note = new JalvirixLabel();
            this.p_enableRdPvSpecs = new System.Windows.Forms.Panel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.cb_devEnabledRDPVSpec = new JalvirixCheckBox();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tt_advRelDef = new MetroFramework.Components.MetroToolTip();
            this.p_advancedRD.SuspendLayout();
            this.p_config.SuspendLayout();
            this.p_enableRdPvSpecs.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_advancedRD
            // 
            resources.ApplyResources(this.p_advancedRD, "p_advancedRD");
            this.p_advancedRD.Controls.Add(this.b_cancel);
            this.p_advancedRD.Controls.Add(this.b_save);
            this.p_advancedRD.Controls.Add(this.p_config);
            this.p_advancedRD.Name = "p_advancedRD";
            this.tt_advRelDef.SetToolTip(this.p_advancedRD, resources.GetString("p_advancedRD.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_advRelDef.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_advRelDef.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // p_config
            // 
            resources.ApplyResources(this.p_config, "p_config");
            this.p_config.Controls.Add(this.cb_devReadProperty);
            this.p_config.Controls.Add(this.lb_note);
            this.p_config.Controls.Add(this.p_enableRdPvSpecs);
            this.p_config.Controls.Add(this.jalvirixLabel1);
            this.p_config.Name = "p_config";
            this.tt_advRelDef.SetToolTip(this.p_config, resources.GetString("p_config.ToolTip"));
            // 
            // cb_devReadProperty
            // 
            resources.ApplyResources(this.cb_devReadProperty, "cb_devReadProperty");
            this.cb_devReadProperty.BackColor = System.Drawing.Color.White;
            this.cb_devReadProperty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_devReadProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_devReadProperty.DropDownWidth = 134;
            this.cb_devReadProperty.FormattingEnabled = true;
            this.cb_devReadProperty.GreyedBackColor = false;
            this.cb_devReadProperty.Items.AddRange(new object[] {
            resources.GetString("cb_devReadProperty.Items"),
            resources.GetString("cb_devReadProperty.Items1")});
            this.cb_devReadProperty.Name = "cb_devReadProperty";
            this.tt_advRelDef.SetToolTip(this.cb_devReadProperty, resources.GetString("cb_devReadProperty.ToolTip"));
            // 
            // lb_note
            // 
            resources.ApplyResources(this.lb_note, "lb_note");
            this.lb_note.ForeColor = System.Drawing.Color.Black;
            this.lb_note.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_note.Name = "lb_note";
            this.tt_advRelDef.SetToolTip(this.lb_note, resources.GetString("lb_note.ToolTip"));
            // 
            // p_enableRdPvSpecs
            // 
            resources.ApplyResources(this.p_enableRdPvSpecs, "p_enableRdPvSpecs");
            this.p_enableRdPvSpecs.Controls.Add(this.jalvirixLabel4);
            this.p_enableRdPvSpecs.Controls.Add(this.cb_devEnabledRDPVSpec);
            this.p_enableRdPvSpecs.Controls.Add(this.jalvirixLabel2);
            this.p_enableRdPvSpecs.Name = "p_enableRdPvSpecs";
            this.tt_advRelDef.SetToolTip(this.p_enableRdPvSpecs, resources.GetString("p_enableRdPvSpecs.ToolTip"));
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            this.tt_advRelDef.SetToolTip(this.jalvirixLabel4, resources.GetString("jalvirixLabel4.ToolTip"));
            // 
            // cb_devEnabledRDPVSpec
            // 
            resources.ApplyResources(this.cb_devEnabledRDPVSpec, "cb_devEnabledRDPVSpec");
            this.cb_devEnabledRDPVSpec.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_devEnabledRDPVSpec.Name = "cb_devEnabledRDPVSpec";
            this.tt_advRelDef.SetToolTip(this.cb_devEnabledRDPVSpec, resources.GetString("cb_devEnabledRDPVSpec.ToolTip"));
            this.cb_devEnabledRDPVSpec.UseVisualStyleBackColor = true;
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            this.tt_advRelDef.SetToolTip(this.jalvirixLabel2, resources.GetString("jalvirixLabel2.ToolTip"));
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            this.tt_advRelDef.SetToolTip(this.jalvirixLabel1, resources.GetString("jalvirixLabel1.ToolTip"));
            // 
            // tt_advRelDef
            // 
            this.tt_advRelDef.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_advRelDef.StyleManager = null;
            this.tt_advRelDef.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmAdvRD
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_advancedRD);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdvRD";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tt_advRelDef.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmAdvDiscoverBACnet_Load);
            this.p_advancedRD.ResumeLayout(false);
            this.p_config.ResumeLayout(false);
            this.p_config.PerformLayout();
            this.p_enableRdPvSpecs.ResumeLayout(false);
            this.p_enableRdPvSpecs.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_advancedRD;
        protected internal MetroFramework.Components.MetroToolTip tt_advRelDef;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        protected internal System.Windows.Forms.Panel p_config;
        private JalvirixLabel jalvirixLabel1;
        public QuameTix.ComboBoxEx cb_devReadProperty;
        protected internal System.Windows.Forms.Panel p_enableRdPvSpecs;
        private JalvirixCheckBox cb_devEnabledRDPVSpec;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel lb_note;
        private JalvirixLabel jalvirixLabel4;
    }
}
