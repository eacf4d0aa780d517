namespace QuameTix.Protocols.OCPP.SmartCharging
{
    partial class frmCheckTable
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private FlickerFreeListBox lb_chargers;
        protected internal TransparentPanel p_checkTable;
        private JalvirixButton b_cancel;
        private JalvirixLabel intesisLabel5;
        private JalvirixLabel intesisLabel4;
        private JalvirixLabel intesisLabel3;
        private JalvirixLabel intesisLabel2;
        private JalvirixLabel intesisLabel1;
        private JalvirixTextBox tb_maxProfiles;
        private JalvirixTextBox tb_maxStackLvl;
        private JalvirixTextBox tb_maxSchedules;
        private JalvirixTextBox tb_allowedUnits;
        private System.Windows.Forms.Panel p_params;
        private JalvirixButton b_check;
        private JalvirixButton b_send;
        private MetroFramework.Controls.MetroProgressBar pb_commissioning;
        private MetroFramework.Components.MetroToolTip tt_cpCommissioning;
        private JalvirixLabel lb_status;
        private JalvirixLabel intesisLabel6;
        private JalvirixTextBox tb_maxConnectors;
        private JalvirixLabel intesisLabel7;
        private ComboBoxEx cb_connectorId;



        #region Windows Form Designer generated code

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


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuameTix.Protocols.OCPP.SmartCharging.frmCheckTable));
            this.p_checkTable = new TransparentPanel();
            this.lb_status = new JalvirixLabel();
            this.b_send = new JalvirixButton();
            this.b_check = new JalvirixButton();
            this.p_params = new System.Windows.Forms.Panel();
            this.cb_connectorId = new ComboBoxEx();
            this.intesisLabel7 = new JalvirixLabel();
            this.intesisLabel6 = new JalvirixLabel();
            this.tb_maxConnectors = new JalvirixTextBox();
            this.intesisLabel2 = new JalvirixLabel();
            this.tb_maxProfiles = new JalvirixTextBox();
            this.intesisLabel3 = new JalvirixLabel();
            this.tb_maxStackLvl = new JalvirixTextBox();
            this.intesisLabel4 = new JalvirixLabel();
            this.tb_maxSchedules = new JalvirixTextBox();
            this.intesisLabel5 = new JalvirixLabel();
            this.tb_allowedUnits = new JalvirixTextBox();
            this.intesisLabel1 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.lb_chargers = new FlickerFreeListBox();
            this.pb_commissioning = new MetroFramework.Controls.MetroProgressBar();
            this.tt_cpCommissioning = new MetroFramework.Components.MetroToolTip();
            this.p_checkTable.SuspendLayout();
            this.p_params.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_checkTable
            // 
            resources.ApplyResources(this.p_checkTable, "p_checkTable");
            this.p_checkTable.Controls.Add(this.lb_status);
            this.p_checkTable.Controls.Add(this.b_send);
            this.p_checkTable.Controls.Add(this.b_check);
            this.p_checkTable.Controls.Add(this.p_params);
            this.p_checkTable.Controls.Add(this.intesisLabel1);
            this.p_checkTable.Controls.Add(this.b_cancel);
            this.p_checkTable.Controls.Add(this.lb_chargers);
            this.p_checkTable.Controls.Add(this.pb_commissioning);
            this.p_checkTable.Name = "p_checkTable";
            // 
            // lb_status
            // 
            resources.ApplyResources(this.lb_status, "lb_status");
            this.lb_status.ForeColor = System.Drawing.Color.Black;
            this.lb_status.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_status.Name = "lb_status";
            // 
            // b_send
            // 
            this.b_send.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_send, "b_send");
            this.b_send.Name = "b_send";
            this.b_send.UseVisualStyleBackColor = true;
            this.b_send.Click += new System.EventHandler(this.b_send_Click);
            // 
            // b_check
            // 
            this.b_check.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_check, "b_check");
            this.b_check.Name = "b_check";
            this.b_check.UseVisualStyleBackColor = true;
            this.b_check.Click += new System.EventHandler(this.b_check_Click);
            // 
            // p_params
            // 
            this.p_params.Controls.Add(this.cb_connectorId);
            this.p_params.Controls.Add(this.intesisLabel7);
            this.p_params.Controls.Add(this.intesisLabel6);
            this.p_params.Controls.Add(this.tb_maxConnectors);
            this.p_params.Controls.Add(this.intesisLabel2);
            this.p_params.Controls.Add(this.tb_maxProfiles);
            this.p_params.Controls.Add(this.intesisLabel3);
            this.p_params.Controls.Add(this.tb_maxStackLvl);
            this.p_params.Controls.Add(this.intesisLabel4);
            this.p_params.Controls.Add(this.tb_maxSchedules);
            this.p_params.Controls.Add(this.intesisLabel5);
            this.p_params.Controls.Add(this.tb_allowedUnits);
            resources.ApplyResources(this.p_params, "p_params");
            this.p_params.Name = "p_params";
            // 
            // cb_connectorId
            // 
            this.cb_connectorId.BackColor = System.Drawing.Color.White;
            this.cb_connectorId.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_connectorId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_connectorId, "cb_connectorId");
            this.cb_connectorId.FormattingEnabled = true;
            this.cb_connectorId.GreyedBackColor = false;
            this.cb_connectorId.Highlighted = false;
            this.cb_connectorId.Items.AddRange(new object[] {
            resources.GetString("cb_connectorId.Items")});
            this.cb_connectorId.Name = "cb_connectorId";
            // 
            // intesisLabel7
            // 
            resources.ApplyResources(this.intesisLabel7, "intesisLabel7");
            this.intesisLabel7.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel7.Name = "intesisLabel7";
            // 
            // intesisLabel6
            // 
            resources.ApplyResources(this.intesisLabel6, "intesisLabel6");
            this.intesisLabel6.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel6.Name = "intesisLabel6";
            // 
            // tb_maxConnectors
            // 
            resources.ApplyResources(this.tb_maxConnectors, "tb_maxConnectors");
            this.tb_maxConnectors.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_maxConnectors.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_maxConnectors.Name = "tb_maxConnectors";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // tb_maxProfiles
            // 
            resources.ApplyResources(this.tb_maxProfiles, "tb_maxProfiles");
            this.tb_maxProfiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_maxProfiles.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_maxProfiles.Name = "tb_maxProfiles";
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // tb_maxStackLvl
            // 
            resources.ApplyResources(this.tb_maxStackLvl, "tb_maxStackLvl");
            this.tb_maxStackLvl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_maxStackLvl.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_maxStackLvl.Name = "tb_maxStackLvl";
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // tb_maxSchedules
            // 
            resources.ApplyResources(this.tb_maxSchedules, "tb_maxSchedules");
            this.tb_maxSchedules.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_maxSchedules.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_maxSchedules.Name = "tb_maxSchedules";
            // 
            // intesisLabel5
            // 
            resources.ApplyResources(this.intesisLabel5, "intesisLabel5");
            this.intesisLabel5.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel5.Name = "intesisLabel5";
            // 
            // tb_allowedUnits
            // 
            resources.ApplyResources(this.tb_allowedUnits, "tb_allowedUnits");
            this.tb_allowedUnits.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_allowedUnits.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_allowedUnits.Name = "tb_allowedUnits";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // lb_chargers
            // 
            this.lb_chargers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lb_chargers.FormattingEnabled = true;
            resources.ApplyResources(this.lb_chargers, "lb_chargers");
            this.lb_chargers.Name = "lb_chargers";
            this.lb_chargers.SelectedIndexChanged += new System.EventHandler(this.lb_chargers_SelectedIndexChanged);
            // 
            // pb_commissioning
            // 
            resources.ApplyResources(this.pb_commissioning, "pb_commissioning");
            this.pb_commissioning.MarqueeAnimationSpeed = 300;
            this.pb_commissioning.Name = "pb_commissioning";
            this.pb_commissioning.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pb_commissioning.Value = 20;
            // 
            // tt_cpCommissioning
            // 
            this.tt_cpCommissioning.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_cpCommissioning.StyleManager = null;
            this.tt_cpCommissioning.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmCheckTable
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.p_checkTable);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCheckTable";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmCheckTable_Load);
            this.p_checkTable.ResumeLayout(false);
            this.p_checkTable.PerformLayout();
            this.p_params.ResumeLayout(false);
            this.p_params.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
