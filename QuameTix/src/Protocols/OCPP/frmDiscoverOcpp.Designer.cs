namespace QuameTix.Protocols.OCPP
{
    partial class frmDiscoverOcpp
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverOcpp));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tt_scanSM = new MetroFramework.Components.MetroToolTip();
            this.p_scan = new TransparentPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.l_chargeSelectedEx = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.l_totalChargesEx = new JalvirixLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.l_chargeSelected = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.l_totalCharges = new JalvirixLabel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.l_exploreStatus = new JalvirixLabel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.dgv_chargersEx = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.l_chargersFound = new JalvirixLabel();
            this.rb_saveAdd = new JalvirixRadioButton();
            this.rb_saveReplace = new JalvirixRadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.b_scanStart = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.label13 = new JalvirixLabel();
            this.dgv_chargers = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_scan.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargersEx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargers)).BeginInit();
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
            this.p_scan.Controls.Add(this.flowLayoutPanel2);
            this.p_scan.Controls.Add(this.flowLayoutPanel1);
            this.p_scan.Controls.Add(this.jalvirixLabel5);
            this.p_scan.Controls.Add(this.l_exploreStatus);
            this.p_scan.Controls.Add(this.jalvirixLabel6);
            this.p_scan.Controls.Add(this.dgv_chargersEx);
            this.p_scan.Controls.Add(this.l_chargersFound);
            this.p_scan.Controls.Add(this.rb_saveAdd);
            this.p_scan.Controls.Add(this.rb_saveReplace);
            this.p_scan.Controls.Add(this.panel1);
            this.p_scan.Controls.Add(this.label3);
            this.p_scan.Controls.Add(this.label10);
            this.p_scan.Controls.Add(this.b_scanStart);
            this.p_scan.Controls.Add(this.b_cancel);
            this.p_scan.Controls.Add(this.b_save);
            this.p_scan.Controls.Add(this.label13);
            this.p_scan.Controls.Add(this.dgv_chargers);
            this.p_scan.Controls.Add(this.panel3);
            this.p_scan.Controls.Add(this.label6);
            this.p_scan.Name = "p_scan";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.l_chargeSelectedEx);
            this.flowLayoutPanel2.Controls.Add(this.jalvirixLabel3);
            this.flowLayoutPanel2.Controls.Add(this.l_totalChargesEx);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // l_chargeSelectedEx
            // 
            resources.ApplyResources(this.l_chargeSelectedEx, "l_chargeSelectedEx");
            this.l_chargeSelectedEx.ForeColor = System.Drawing.Color.Black;
            this.l_chargeSelectedEx.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_chargeSelectedEx.Name = "l_chargeSelectedEx";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // l_totalChargesEx
            // 
            resources.ApplyResources(this.l_totalChargesEx, "l_totalChargesEx");
            this.l_totalChargesEx.ForeColor = System.Drawing.Color.Black;
            this.l_totalChargesEx.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_totalChargesEx.Name = "l_totalChargesEx";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.l_chargeSelected);
            this.flowLayoutPanel1.Controls.Add(this.jalvirixLabel1);
            this.flowLayoutPanel1.Controls.Add(this.l_totalCharges);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // l_chargeSelected
            // 
            resources.ApplyResources(this.l_chargeSelected, "l_chargeSelected");
            this.l_chargeSelected.ForeColor = System.Drawing.Color.Black;
            this.l_chargeSelected.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_chargeSelected.Name = "l_chargeSelected";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // l_totalCharges
            // 
            resources.ApplyResources(this.l_totalCharges, "l_totalCharges");
            this.l_totalCharges.ForeColor = System.Drawing.Color.Black;
            this.l_totalCharges.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_totalCharges.Name = "l_totalCharges";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // l_exploreStatus
            // 
            resources.ApplyResources(this.l_exploreStatus, "l_exploreStatus");
            this.l_exploreStatus.ForeColor = System.Drawing.Color.Black;
            this.l_exploreStatus.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_exploreStatus.Name = "l_exploreStatus";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // dgv_chargersEx
            // 
            this.dgv_chargersEx.AllowUserToAddRows = false;
            this.dgv_chargersEx.AllowUserToDeleteRows = false;
            this.dgv_chargersEx.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_chargersEx, "dgv_chargersEx");
            this.dgv_chargersEx.BackgroundColor = System.Drawing.Color.White;
            this.dgv_chargersEx.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_chargersEx.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_chargersEx.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_chargersEx.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_chargersEx.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_chargersEx.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(50, 100, 200);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_chargersEx.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_chargersEx.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_chargersEx.EnableHeadersVisualStyles = false;
            this.dgv_chargersEx.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_chargersEx.Name = "dgv_chargersEx";
            this.dgv_chargersEx.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_chargersEx.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_chargersEx.RowHeadersVisible = false;
            this.dgv_chargersEx.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_chargersEx.RowTemplate.Height = 25;
            this.dgv_chargersEx.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_chargersEx.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvChargersEx_CellValueChanged);
            this.dgv_chargersEx.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvChargersEx_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn2, "dataGridViewCheckBoxColumn2");
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // l_chargersFound
            // 
            resources.ApplyResources(this.l_chargersFound, "l_chargersFound");
            this.l_chargersFound.ForeColor = System.Drawing.Color.Black;
            this.l_chargersFound.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_chargersFound.Name = "l_chargersFound";
            // 
            // rb_saveAdd
            // 
            resources.ApplyResources(this.rb_saveAdd, "rb_saveAdd");
            this.rb_saveAdd.ForeColor = System.Drawing.Color.Black;
            this.rb_saveAdd.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_saveAdd.Name = "rb_saveAdd";
            // 
            // rb_saveReplace
            // 
            resources.ApplyResources(this.rb_saveReplace, "rb_saveReplace");
            this.rb_saveReplace.Checked = true;
            this.rb_saveReplace.ForeColor = System.Drawing.Color.Black;
            this.rb_saveReplace.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_saveReplace.Name = "rb_saveReplace";
            this.rb_saveReplace.TabStop = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // b_scanStart
            // 
            this.b_scanStart.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_scanStart.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanStart, "b_scanStart");
            this.b_scanStart.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanStart.Name = "b_scanStart";
            this.b_scanStart.UseVisualStyleBackColor = false;
            this.b_scanStart.Click += new System.EventHandler(this.b_scanStart_Click);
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
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // dgv_chargers
            // 
            this.dgv_chargers.AllowUserToAddRows = false;
            this.dgv_chargers.AllowUserToDeleteRows = false;
            this.dgv_chargers.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_chargers, "dgv_chargers");
            this.dgv_chargers.BackgroundColor = System.Drawing.Color.White;
            this.dgv_chargers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_chargers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_chargers.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_chargers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_chargers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_chargers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn3,
            this.Column1,
            this.dataGridViewTextBoxColumn4});
            this.dgv_chargers.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_chargers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_chargers.EnableHeadersVisualStyles = false;
            this.dgv_chargers.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_chargers.Name = "dgv_chargers";
            this.dgv_chargers.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_chargers.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_chargers.RowHeadersVisible = false;
            this.dgv_chargers.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_chargers.RowTemplate.Height = 25;
            this.dgv_chargers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_chargers.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvChargers_CellValueChanged);
            this.dgv_chargers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvChargers_CurrentCellDirtyStateChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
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
            // frmDiscoverOcpp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_scan);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDiscoverOcpp";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDiscoverOcpp_Load);
            this.Shown += new System.EventHandler(this.frmDiscoverOcpp_Shown);
            this.p_scan.ResumeLayout(false);
            this.p_scan.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargersEx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargers)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        protected internal TransparentPanel p_scan;
        protected internal System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.DataGridView dgv_chargers;
        protected internal System.Windows.Forms.Panel panel3;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal MetroFramework.Components.MetroToolTip tt_scanSM;
        private JalvirixLabel label3;
        private JalvirixLabel label10;
        private JalvirixButton b_scanStart;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label13;
        private JalvirixLabel label6;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        private JalvirixLabel l_chargersFound;
        private JalvirixLabel l_exploreStatus;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JalvirixLabel l_chargeSelected;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixLabel l_totalCharges;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private JalvirixLabel l_chargeSelectedEx;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel l_totalChargesEx;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel6;
        public System.Windows.Forms.DataGridView dgv_chargersEx;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    }
}
