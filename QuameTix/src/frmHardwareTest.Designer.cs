namespace QuameTix
{
    partial class frmHardwareTest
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHardwareTest));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_hardwareTest = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.b_cancel = new JalvirixButton();
            this.dgv_tests = new System.Windows.Forms.DataGridView();
            this.Column2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_status = new DataGridViewProgressColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_testStart = new JalvirixButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new JalvirixLabel();
            this.tt_hwTest = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewProgressColumn2 = new DataGridViewProgressColumn();
            this.p_hardwareTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_tests)).BeginInit();
            this.SuspendLayout();
            // 
            // p_hardwareTest
            // 
            resources.ApplyResources(this.p_hardwareTest, "p_hardwareTest");
            this.p_hardwareTest.Controls.Add(this.label1);
            this.p_hardwareTest.Controls.Add(this.panel2);
            this.p_hardwareTest.Controls.Add(this.b_cancel);
            this.p_hardwareTest.Controls.Add(this.dgv_tests);
            this.p_hardwareTest.Controls.Add(this.b_testStart);
            this.p_hardwareTest.Controls.Add(this.panel3);
            this.p_hardwareTest.Controls.Add(this.label6);
            this.p_hardwareTest.Name = "p_hardwareTest";
            this.tt_hwTest.SetToolTip(this.p_hardwareTest, resources.GetString("p_hardwareTest.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_hwTest.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_hwTest.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_cancel.ForeColor = System.Drawing.Color.DimGray;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_hwTest.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.UseVisualStyleBackColor = false;
            this.b_cancel.Click += new System.EventHandler(this.b_close_Click);
            // 
            // dgv_tests
            // 
            resources.ApplyResources(this.dgv_tests, "dgv_tests");
            this.dgv_tests.AllowUserToAddRows = false;
            this.dgv_tests.AllowUserToDeleteRows = false;
            this.dgv_tests.AllowUserToResizeRows = false;
            this.dgv_tests.BackgroundColor = System.Drawing.Color.White;
            this.dgv_tests.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_tests.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_tests.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_tests.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_tests.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.dataGridViewTextBoxColumn2,
            this.col_status,
            this.Column1});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_tests.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_tests.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_tests.EnableHeadersVisualStyles = false;
            this.dgv_tests.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_tests.Name = "dgv_tests";
            this.dgv_tests.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_tests.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_tests.RowHeadersVisible = false;
            this.dgv_tests.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_tests.RowTemplate.Height = 25;
            this.tt_hwTest.SetToolTip(this.dgv_tests, resources.GetString("dgv_tests.ToolTip"));
            this.dgv_tests.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_tests_CellContentClick);
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // col_status
            // 
            this.col_status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_status, "col_status");
            this.col_status.Name = "col_status";
            this.col_status.ReadOnly = true;
            this.col_status.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.col_status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // b_testStart
            // 
            resources.ApplyResources(this.b_testStart, "b_testStart");
            this.b_testStart.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_testStart.ForeColor = System.Drawing.Color.DimGray;
            this.b_testStart.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_testStart.Name = "b_testStart";
            this.tt_hwTest.SetToolTip(this.b_testStart, resources.GetString("b_testStart.ToolTip"));
            this.b_testStart.UseVisualStyleBackColor = false;
            this.b_testStart.Click += new System.EventHandler(this.b_scanStart_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            this.tt_hwTest.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            this.tt_hwTest.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // tt_hwTest
            // 
            this.tt_hwTest.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_hwTest.StyleManager = null;
            this.tt_hwTest.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // dataGridViewButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.ReadOnly = true;
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewProgressColumn2
            // 
            this.dataGridViewProgressColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewProgressColumn2, "dataGridViewProgressColumn2");
            this.dataGridViewProgressColumn2.Name = "dataGridViewProgressColumn2";
            this.dataGridViewProgressColumn2.ReadOnly = true;
            this.dataGridViewProgressColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // frmHardwareTest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_hardwareTest);
            this.KeyPreview = true;
            this.Name = "frmHardwareTest";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tt_hwTest.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmHardwareTest_Load);
            this.p_hardwareTest.ResumeLayout(false);
            this.p_hardwareTest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_tests)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_hardwareTest;
        protected internal System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.DataGridView dgv_tests;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal DataGridViewProgressColumn dataGridViewProgressColumn1;
        protected internal MetroFramework.Components.MetroToolTip tt_hwTest;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewProgressColumn dataGridViewProgressColumn2;
        private JalvirixLabel label6;
        private JalvirixButton b_testStart;
        private JalvirixButton b_cancel;
        private JalvirixLabel label1;
        private System.Windows.Forms.DataGridViewButtonColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewProgressColumn col_status;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    }
}
