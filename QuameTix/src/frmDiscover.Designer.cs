namespace QuameTix
{
    public partial class frmDiscover
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.DataGridView dgv_deviceInfo;
        protected internal System.Windows.Forms.ListBox lb_devices;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_description;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_value;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.TableLayoutPanel tlp_connection;
        protected internal System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JalvirixButton b_getProject;
        private MetroFramework.Controls.MetroProgressBar pb_transferXBL;
        private JalvirixLabel l_percentSent;
        private JalvirixLabel label1;
        private JalvirixRadioButton rb_USB;
        private JalvirixRadioButton rb_IP;
        private JalvirixLabel label15;
        private JalvirixLabel l_receivingProject;
        private JalvirixLabel l_pwd;
        private JalvirixButton b_refresh;
        private JalvirixButton b_updateFw;
        private Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_connectionPwd;
        private JalvirixButton b_editConfigIpSettings;
        private JalvirixButton b_identifySHICP;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscover));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv_deviceInfo = new System.Windows.Forms.DataGridView();
            this.ch_description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lb_devices = new System.Windows.Forms.ListBox();
            this.l_percentSent = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.pb_transferXBL = new MetroFramework.Controls.MetroProgressBar();
            this.b_getProject = new JalvirixButton();
            this.rb_USB = new JalvirixRadioButton();
            this.rb_IP = new JalvirixRadioButton();
            this.label15 = new JalvirixLabel();
            this.l_receivingProject = new JalvirixLabel();
            this.l_pwd = new JalvirixLabel();
            this.tlp_connection = new System.Windows.Forms.TableLayoutPanel();
            this.tb_connectionPwd = new Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.b_updateFw = new JalvirixButton();
            this.panel8 = new System.Windows.Forms.Panel();
            this.b_refresh = new JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_editConfigIpSettings = new JalvirixButton();
            this.b_identifySHICP = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).BeginInit();
            this.tlp_connection.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_deviceInfo
            // 
            this.dgv_deviceInfo.AllowUserToAddRows = false;
            this.dgv_deviceInfo.AllowUserToResizeRows = false;
            this.dgv_deviceInfo.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.dgv_deviceInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_deviceInfo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_deviceInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            resources.ApplyResources(this.dgv_deviceInfo, "dgv_deviceInfo");
            this.dgv_deviceInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_deviceInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_description,
            this.ch_value});
            this.tlp_connection.SetColumnSpan(this.dgv_deviceInfo, 5);
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_deviceInfo.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_deviceInfo.EnableHeadersVisualStyles = false;
            this.dgv_deviceInfo.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_deviceInfo.Name = "dgv_deviceInfo";
            this.dgv_deviceInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(170)))), ((int)(((byte)(173)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_deviceInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_deviceInfo.RowHeadersVisible = false;
            this.dgv_deviceInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_deviceInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ch_description
            // 
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            this.ch_description.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.ch_description, "ch_description");
            this.ch_description.Name = "ch_description";
            this.ch_description.ReadOnly = true;
            // 
            // ch_value
            // 
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            this.ch_value.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.ch_value, "ch_value");
            this.ch_value.Name = "ch_value";
            this.ch_value.ReadOnly = true;
            // 
            // lb_devices
            // 
            resources.ApplyResources(this.lb_devices, "lb_devices");
            this.lb_devices.FormattingEnabled = true;
            this.lb_devices.Name = "lb_devices";
            this.lb_devices.Click += new System.EventHandler(this.lb_devices_SelectedIndexChanged);
            this.lb_devices.SelectedIndexChanged += new System.EventHandler(this.lb_devices_SelectedIndexChanged);
            // 
            // l_percentSent
            // 
            resources.ApplyResources(this.l_percentSent, "l_percentSent");
            this.l_percentSent.ForeColor = System.Drawing.Color.Black;
            this.l_percentSent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_percentSent.Name = "l_percentSent";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // pb_transferXBL
            // 
            resources.ApplyResources(this.pb_transferXBL, "pb_transferXBL");
            this.pb_transferXBL.Name = "pb_transferXBL";
            // 
            // b_getProject
            // 
            resources.ApplyResources(this.b_getProject, "b_getProject");
            this.b_getProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_getProject.ForeColor = System.Drawing.Color.DimGray;
            this.b_getProject.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_getProject.Name = "b_getProject";
            this.b_getProject.UseVisualStyleBackColor = false;
            this.b_getProject.Click += new System.EventHandler(this.b_getProject_Click);
            // 
            // rb_USB
            // 
            resources.ApplyResources(this.rb_USB, "rb_USB");
            this.rb_USB.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_USB.Name = "rb_USB";
            this.rb_USB.CheckedChanged += new System.EventHandler(this.rb_USB_CheckedChanged);
            // 
            // rb_IP
            // 
            resources.ApplyResources(this.rb_IP, "rb_IP");
            this.rb_IP.Checked = true;
            this.rb_IP.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_IP.Name = "rb_IP";
            this.rb_IP.TabStop = true;
            this.rb_IP.CheckedChanged += new System.EventHandler(this.rb_IP_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // l_receivingProject
            // 
            resources.ApplyResources(this.l_receivingProject, "l_receivingProject");
            this.l_receivingProject.ForeColor = System.Drawing.Color.Black;
            this.l_receivingProject.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_receivingProject.Name = "l_receivingProject";
            // 
            // l_pwd
            // 
            resources.ApplyResources(this.l_pwd, "l_pwd");
            this.l_pwd.ForeColor = System.Drawing.Color.Black;
            this.l_pwd.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_pwd.Name = "l_pwd";
            // 
            // tlp_connection
            // 
            resources.ApplyResources(this.tlp_connection, "tlp_connection");
            this.tlp_connection.Controls.Add(this.tb_connectionPwd, 4, 5);
            this.tlp_connection.Controls.Add(this.flowLayoutPanel1, 5, 5);
            this.tlp_connection.Controls.Add(this.panel8, 0, 4);
            this.tlp_connection.Controls.Add(this.label15, 0, 0);
            this.tlp_connection.Controls.Add(this.rb_USB, 0, 2);
            this.tlp_connection.Controls.Add(this.rb_IP, 0, 1);
            this.tlp_connection.Controls.Add(this.lb_devices, 0, 3);
            this.tlp_connection.Controls.Add(this.dgv_deviceInfo, 1, 3);
            this.tlp_connection.Controls.Add(this.b_refresh, 0, 5);
            this.tlp_connection.Controls.Add(this.l_pwd, 3, 5);
            this.tlp_connection.Name = "tlp_connection";
            // 
            // tb_connectionPwd
            // 
            resources.ApplyResources(this.tb_connectionPwd, "tb_connectionPwd");
            this.tb_connectionPwd.FontDescription = null;
            this.tb_connectionPwd.HideIndicator = true;
            this.tb_connectionPwd.MaxLength = 16;
            this.tb_connectionPwd.Name = "tb_connectionPwd";
            this.tb_connectionPwd.Password = "";
            this.tb_connectionPwd.ReadOnly = false;
            this.tb_connectionPwd.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.b_updateFw);
            this.flowLayoutPanel1.Controls.Add(this.b_getProject);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // b_updateFw
            // 
            resources.ApplyResources(this.b_updateFw, "b_updateFw");
            this.b_updateFw.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_updateFw.ForeColor = System.Drawing.Color.DimGray;
            this.b_updateFw.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_updateFw.Name = "b_updateFw";
            this.b_updateFw.UseVisualStyleBackColor = false;
            this.b_updateFw.Click += new System.EventHandler(this.b_updateFw_Click);
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            this.tlp_connection.SetColumnSpan(this.panel8, 6);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // b_refresh
            // 
            this.b_refresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_refresh.ForeColor = System.Drawing.Color.DimGray;
            this.b_refresh.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_refresh, "b_refresh");
            this.b_refresh.Name = "b_refresh";
            this.b_refresh.UseVisualStyleBackColor = false;
            this.b_refresh.Click += new System.EventHandler(this.b_refresh_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // b_editConfigIpSettings
            // 
            this.b_editConfigIpSettings.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_editConfigIpSettings, "b_editConfigIpSettings");
            this.b_editConfigIpSettings.Name = "b_editConfigIpSettings";
            this.b_editConfigIpSettings.UseVisualStyleBackColor = true;
            this.b_editConfigIpSettings.Click += new System.EventHandler(this.b_editConfigIpSettings_Click);
            // 
            // b_identifySHICP
            // 
            resources.ApplyResources(this.b_identifySHICP, "b_identifySHICP");
            this.b_identifySHICP.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_identifySHICP.Name = "b_identifySHICP";
            this.b_identifySHICP.UseVisualStyleBackColor = true;
            this.b_identifySHICP.Click += new System.EventHandler(this.b_identifySHICP_Click);
            //
            // frmDiscover
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.b_identifySHICP);
            this.Controls.Add(this.b_editConfigIpSettings);
            this.Controls.Add(this.tlp_connection);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.l_percentSent);
            this.Controls.Add(this.pb_transferXBL);
            this.Controls.Add(this.l_receivingProject);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmDiscover";
            this.Load += new System.EventHandler(this.frmDiscover_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).EndInit();
            this.tlp_connection.ResumeLayout(false);
            this.tlp_connection.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
