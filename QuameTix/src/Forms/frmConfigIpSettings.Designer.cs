namespace QuameTix.Forms
{
    partial class frmConfigIpSettings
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgv_deviceInfo = new System.Windows.Forms.DataGridView();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_cancel = new JalvirixButton();
            this.b_apply = new JalvirixButton();
            this.tb_password = new QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tt_configIpSettings = new MetroFramework.Components.MetroToolTip();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgv_deviceInfo);
            this.panel1.Location = new System.Drawing.Point(-3, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(554, 151);
            this.panel1.TabIndex = 0;
            // 
            // dgv_deviceInfo
            // 
            this.dgv_deviceInfo.AllowUserToAddRows = false;
            this.dgv_deviceInfo.AllowUserToDeleteRows = false;
            this.dgv_deviceInfo.AllowUserToResizeRows = false;
            this.dgv_deviceInfo.BackgroundColor = System.Drawing.Color.White;
            this.dgv_deviceInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_deviceInfo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_deviceInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_deviceInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_deviceInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_deviceInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Description,
            this.Value});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(50, 100, 200);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_deviceInfo.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_deviceInfo.EnableHeadersVisualStyles = false;
            this.dgv_deviceInfo.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_deviceInfo.Location = new System.Drawing.Point(12, 12);
            this.dgv_deviceInfo.MultiSelect = false;
            this.dgv_deviceInfo.Name = "dgv_deviceInfo";
            this.dgv_deviceInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_deviceInfo.RowHeadersVisible = false;
            this.dgv_deviceInfo.RowHeadersWidth = 20;
            this.dgv_deviceInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_deviceInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_deviceInfo.Size = new System.Drawing.Size(489, 148);
            this.dgv_deviceInfo.TabIndex = 0;
            this.dgv_deviceInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgv_deviceInfo_MouseDown);
            // 
            // Description
            // 
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Description.Width = 240;
            // 
            // Value
            // 
            this.Value.HeaderText = "Value";
            this.Value.Name = "Value";
            this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Value.Width = 240;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Description";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 240;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 240;
            // 
            // b_cancel
            // 
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Location = new System.Drawing.Point(412, 215);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(75, 23);
            this.b_cancel.TabIndex = 2;
            this.b_cancel.Text = "Cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_apply
            // 
            this.b_apply.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_apply.Location = new System.Drawing.Point(331, 215);
            this.b_apply.Name = "b_apply";
            this.b_apply.Size = new System.Drawing.Size(75, 23);
            this.b_apply.TabIndex = 1;
            this.b_apply.Text = "Apply";
            this.b_apply.UseVisualStyleBackColor = true;
            this.b_apply.Click += new System.EventHandler(this.b_apply_Click);
            // 
            // tb_password
            // 
            this.tb_password.FontDescription = null;
            this.tb_password.HideIndicator = true;
            this.tb_password.Location = new System.Drawing.Point(69, 215);
            this.tb_password.MaxLength = 16;
            this.tb_password.Name = "tb_password";
            this.tb_password.Password = "";
            this.tb_password.ReadOnly = false;
            this.tb_password.Size = new System.Drawing.Size(143, 37);
            this.tb_password.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            this.tb_password.TabIndex = 3;
            this.tb_password.Validated += new System.EventHandler(this.tb_password_Validated);
            // 
            // jalvirixLabel1
            // 
            this.jalvirixLabel1.AutoSize = true;
            this.jalvirixLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Location = new System.Drawing.Point(6, 219);
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            this.jalvirixLabel1.Size = new System.Drawing.Size(57, 15);
            this.jalvirixLabel1.TabIndex = 4;
            this.jalvirixLabel1.Text = "Password";
            // 
            // tt_configIpSettings
            // 
            this.tt_configIpSettings.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_configIpSettings.StyleManager = null;
            this.tt_configIpSettings.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmConfigIpSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(508, 250);
            this.ControlBox = false;
            this.Controls.Add(this.jalvirixLabel1);
            this.Controls.Add(this.tb_password);
            this.Controls.Add(this.b_cancel);
            this.Controls.Add(this.b_apply);
            this.Controls.Add(this.panel1);
            this.Name = "frmConfigIpSettings";
            this.Resizable = false;
            this.Text = "Config IP settings";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private JalvirixButton b_apply;
        private JalvirixButton b_cancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_password;
        private JalvirixLabel jalvirixLabel1;
        public System.Windows.Forms.DataGridView dgv_deviceInfo;
        private MetroFramework.Components.MetroToolTip tt_configIpSettings;
    }
}
