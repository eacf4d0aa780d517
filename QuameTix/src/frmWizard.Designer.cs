namespace QuameTix
{
    partial class frmWizard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWizard));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.b_internalI4B = new System.Windows.Forms.Button();
            this.b_internalASCII = new System.Windows.Forms.Button();
            this.b_internalBAC = new System.Windows.Forms.Button();
            this.b_internalKNX = new System.Windows.Forms.Button();
            this.b_internalMBS = new System.Windows.Forms.Button();
            this.dgv_templates = new System.Windows.Forms.DataGridView();
            this.ch_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_external = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_compatibleDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flp_internal = new System.Windows.Forms.FlowLayoutPanel();
            this.b_internalWMP = new System.Windows.Forms.Button();
            this.p_selectProtocol = new System.Windows.Forms.Panel();
            this.label27 = new JalvirixLabel();
            this.p_selectTemplate = new System.Windows.Forms.Panel();
            this.tb_filter = new JalvirixTextBox();
            this.label4 = new JalvirixLabel();
            this.l_filter = new JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new JalvirixLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).BeginInit();
            this.flp_internal.SuspendLayout();
            this.p_selectProtocol.SuspendLayout();
            this.p_selectTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // b_internalI4B
            // 
            resources.ApplyResources(this.b_internalI4B, "b_internalI4B");
            this.b_internalI4B.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalI4B.FlatAppearance.BorderSize = 0;
            this.b_internalI4B.Name = "b_internalI4B";
            this.b_internalI4B.TabStop = false;
            this.b_internalI4B.UseVisualStyleBackColor = true;
            this.b_internalI4B.Click += new System.EventHandler(this.b_internalI4B_Click);
            // 
            // b_internalASCII
            // 
            resources.ApplyResources(this.b_internalASCII, "b_internalASCII");
            this.b_internalASCII.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalASCII.FlatAppearance.BorderSize = 0;
            this.b_internalASCII.Name = "b_internalASCII";
            this.b_internalASCII.TabStop = false;
            this.b_internalASCII.UseVisualStyleBackColor = true;
            this.b_internalASCII.Click += new System.EventHandler(this.b_internalASCII_Click);
            // 
            // b_internalBAC
            // 
            resources.ApplyResources(this.b_internalBAC, "b_internalBAC");
            this.b_internalBAC.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalBAC.FlatAppearance.BorderSize = 0;
            this.b_internalBAC.Name = "b_internalBAC";
            this.b_internalBAC.TabStop = false;
            this.b_internalBAC.UseVisualStyleBackColor = true;
            this.b_internalBAC.Click += new System.EventHandler(this.b_internalBAC_Click);
            // 
            // b_internalKNX
            // 
            resources.ApplyResources(this.b_internalKNX, "b_internalKNX");
            this.b_internalKNX.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalKNX.FlatAppearance.BorderSize = 0;
            this.b_internalKNX.Name = "b_internalKNX";
            this.b_internalKNX.TabStop = false;
            this.b_internalKNX.UseVisualStyleBackColor = true;
            this.b_internalKNX.Click += new System.EventHandler(this.b_internalKNX_Click);
            // 
            // b_internalMBS
            // 
            resources.ApplyResources(this.b_internalMBS, "b_internalMBS");
            this.b_internalMBS.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalMBS.FlatAppearance.BorderSize = 0;
            this.b_internalMBS.Name = "b_internalMBS";
            this.b_internalMBS.TabStop = false;
            this.b_internalMBS.UseVisualStyleBackColor = true;
            this.b_internalMBS.Click += new System.EventHandler(this.b_internalMBS_Click);
            // 
            // dgv_templates
            // 
            this.dgv_templates.AllowUserToAddRows = false;
            this.dgv_templates.AllowUserToDeleteRows = false;
            this.dgv_templates.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_templates, "dgv_templates");
            this.dgv_templates.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_templates.BackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dgv_templates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_templates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_templates.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_templates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_templates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_count,
            this.Column1,
            this.ch_external,
            this.ch_description,
            this.ch_compatibleDevice});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(17, 17, 17);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_templates.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_templates.EnableHeadersVisualStyles = false;
            this.dgv_templates.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_templates.MultiSelect = false;
            this.dgv_templates.Name = "dgv_templates";
            this.dgv_templates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(0, 170, 173);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_templates.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_templates.RowHeadersVisible = false;
            this.dgv_templates.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            this.dgv_templates.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_templates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_templates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_templates_CellDoubleClick);
            this.dgv_templates.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgv_templates_RowStateChanged);
            // 
            // ch_count
            // 
            resources.ApplyResources(this.ch_count, "ch_count");
            this.ch_count.Name = "ch_count";
            this.ch_count.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // ch_external
            // 
            resources.ApplyResources(this.ch_external, "ch_external");
            this.ch_external.Name = "ch_external";
            this.ch_external.ReadOnly = true;
            // 
            // ch_description
            // 
            resources.ApplyResources(this.ch_description, "ch_description");
            this.ch_description.Name = "ch_description";
            this.ch_description.ReadOnly = true;
            // 
            // ch_compatibleDevice
            // 
            this.ch_compatibleDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ch_compatibleDevice.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.ch_compatibleDevice, "ch_compatibleDevice");
            this.ch_compatibleDevice.Name = "ch_compatibleDevice";
            this.ch_compatibleDevice.ReadOnly = true;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flp_internal
            // 
            this.flp_internal.Controls.Add(this.b_internalBAC);
            this.flp_internal.Controls.Add(this.b_internalKNX);
            this.flp_internal.Controls.Add(this.b_internalMBS);
            this.flp_internal.Controls.Add(this.b_internalASCII);
            this.flp_internal.Controls.Add(this.b_internalI4B);
            this.flp_internal.Controls.Add(this.b_internalWMP);
            resources.ApplyResources(this.flp_internal, "flp_internal");
            this.flp_internal.Name = "flp_internal";
            // 
            // b_internalWMP
            // 
            this.b_internalWMP.BackgroundImage = global::QuameTix.Properties.Resources.Logo_WMP;
            resources.ApplyResources(this.b_internalWMP, "b_internalWMP");
            this.b_internalWMP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_internalWMP.FlatAppearance.BorderSize = 0;
            this.b_internalWMP.Name = "b_internalWMP";
            this.b_internalWMP.TabStop = false;
            this.b_internalWMP.UseVisualStyleBackColor = true;
            this.b_internalWMP.Click += new System.EventHandler(this.b_internalWMP_Click);
            // 
            // p_selectProtocol
            // 
            this.p_selectProtocol.Controls.Add(this.flp_internal);
            this.p_selectProtocol.Controls.Add(this.label27);
            this.p_selectProtocol.Controls.Add(this.panel8);
            resources.ApplyResources(this.p_selectProtocol, "p_selectProtocol");
            this.p_selectProtocol.Name = "p_selectProtocol";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.DimGray;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label27.Name = "label27";
            // 
            // p_selectTemplate
            // 
            resources.ApplyResources(this.p_selectTemplate, "p_selectTemplate");
            this.p_selectTemplate.Controls.Add(this.tb_filter);
            this.p_selectTemplate.Controls.Add(this.label4);
            this.p_selectTemplate.Controls.Add(this.panel1);
            this.p_selectTemplate.Controls.Add(this.dgv_templates);
            this.p_selectTemplate.Controls.Add(this.l_filter);
            this.p_selectTemplate.Name = "p_selectTemplate";
            // 
            // tb_filter
            // 
            resources.ApplyResources(this.tb_filter, "tb_filter");
            this.tb_filter.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_filter.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_filter.Name = "tb_filter";
            this.tb_filter.TextChanged += new System.EventHandler(this.tb_filter_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            // 
            // l_filter
            // 
            resources.ApplyResources(this.l_filter, "l_filter");
            this.l_filter.ForeColor = System.Drawing.Color.Black;
            this.l_filter.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_filter.Name = "l_filter";
            // 
            // dataGridViewTextBoxColumn1
            // 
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
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "ExternalProtocol";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Default;
            this.label3.Name = "label3";
            // 
            // frmWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.p_selectTemplate);
            this.Controls.Add(this.p_selectProtocol);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmWizard";
            this.Load += new System.EventHandler(this.frmWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).EndInit();
            this.flp_internal.ResumeLayout(false);
            this.p_selectProtocol.ResumeLayout(false);
            this.p_selectProtocol.PerformLayout();
            this.p_selectTemplate.ResumeLayout(false);
            this.p_selectTemplate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected internal System.Windows.Forms.Button b_internalBAC;
        protected internal System.Windows.Forms.Button b_internalKNX;
        protected internal System.Windows.Forms.Button b_internalMBS;
        public System.Windows.Forms.DataGridView dgv_templates;
        protected internal System.Windows.Forms.Panel panel8;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.Button b_internalASCII;
        protected internal System.Windows.Forms.Button b_internalI4B;
        private JalvirixTextBox tb_filter;
        private JalvirixLabel label3;
        private JalvirixLabel label27;
        private JalvirixLabel label4;
        private JalvirixLabel l_filter;
        private System.Windows.Forms.FlowLayoutPanel flp_internal;
        private System.Windows.Forms.DataGridViewTextBoxColumn ch_count;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ch_external;
        private System.Windows.Forms.DataGridViewTextBoxColumn ch_description;
        private System.Windows.Forms.DataGridViewTextBoxColumn ch_compatibleDevice;
        protected internal System.Windows.Forms.Button b_internalWMP;
        private System.Windows.Forms.Panel p_selectProtocol;
        private System.Windows.Forms.Panel p_selectTemplate;
    }
}
