namespace QuameTix
{
    partial class frmTemplateExplorer
    {
        protected internal System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTemplateExplorer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tt_mbmTemplates = new MetroFramework.Components.MetroToolTip();
            this.p_templates = new TransparentPanel();
            this.b_exportToFile = new JalvirixButton();
            this.tb_modelName = new JalvirixTextBox();
            this.metroLabel1 = new JalvirixLabel();
            this.cb_manufacturers = new ComboBoxEx();
            this.l_exploreTemplate = new JalvirixLabel();
            this.dgv_templates = new System.Windows.Forms.DataGridView();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_templates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).BeginInit();
            this.SuspendLayout();
            // 
            // tt_mbmTemplates
            // 
            this.tt_mbmTemplates.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_mbmTemplates.StyleManager = null;
            this.tt_mbmTemplates.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_templates
            // 
            resources.ApplyResources(this.p_templates, "p_templates");
            this.p_templates.Controls.Add(this.b_exportToFile);
            this.p_templates.Controls.Add(this.tb_modelName);
            this.p_templates.Controls.Add(this.metroLabel1);
            this.p_templates.Controls.Add(this.cb_manufacturers);
            this.p_templates.Controls.Add(this.l_exploreTemplate);
            this.p_templates.Controls.Add(this.dgv_templates);
            this.p_templates.Controls.Add(this.b_cancel);
            this.p_templates.Controls.Add(this.b_save);
            this.p_templates.Name = "p_templates";
            // 
            // b_exportToFile
            // 
            resources.ApplyResources(this.b_exportToFile, "b_exportToFile");
            this.b_exportToFile.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportToFile.Name = "b_exportToFile";
            this.b_exportToFile.Click += new System.EventHandler(this.b_exportToFile_Click);
            // 
            // tb_modelName
            // 
            resources.ApplyResources(this.tb_modelName, "tb_modelName");
            this.tb_modelName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_modelName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_modelName.Name = "tb_modelName";
            this.tb_modelName.TextChanged += new System.EventHandler(this.tb_modelName_TextChanged);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // cb_manufacturers
            // 
            this.cb_manufacturers.BackColor = System.Drawing.Color.White;
            this.cb_manufacturers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_manufacturers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_manufacturers, "cb_manufacturers");
            this.cb_manufacturers.FormattingEnabled = true;
            this.cb_manufacturers.GreyedBackColor = false;
            this.cb_manufacturers.Highlighted = false;
            this.cb_manufacturers.Items.AddRange(new object[] {
            resources.GetString("cb_manufacturers.Items")});
            this.cb_manufacturers.Name = "cb_manufacturers";
            this.cb_manufacturers.SelectedIndexChanged += new System.EventHandler(this.cb_manufacturers_SelectedIndexChanged);
            // 
            // l_exploreTemplate
            // 
            resources.ApplyResources(this.l_exploreTemplate, "l_exploreTemplate");
            this.l_exploreTemplate.ForeColor = System.Drawing.Color.Black;
            this.l_exploreTemplate.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_exploreTemplate.Name = "l_exploreTemplate";
            // 
            // dgv_templates
            // 
            this.dgv_templates.AllowUserToAddRows = false;
            this.dgv_templates.AllowUserToDeleteRows = false;
            this.dgv_templates.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_templates, "dgv_templates");
            this.dgv_templates.BackgroundColor = System.Drawing.Color.White;
            this.dgv_templates.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_templates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_templates.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_templates.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_templates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_templates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.index,
            this.Column1,
            this.Column2,
            this.Column3});
            this.dgv_templates.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_templates.EnableHeadersVisualStyles = false;
            this.dgv_templates.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_templates.MultiSelect = false;
            this.dgv_templates.Name = "dgv_templates";
            this.dgv_templates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_templates.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_templates.RowHeadersVisible = false;
            this.dgv_templates.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_templates.RowTemplate.Height = 25;
            this.dgv_templates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // index
            // 
            resources.ApplyResources(this.index, "index");
            this.index.Name = "index";
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // frmTemplateExplorer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_templates);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmTemplateExplorer";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmTemplateExplorer_Load);
            this.p_templates.ResumeLayout(false);
            this.p_templates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).EndInit();
            this.ResumeLayout(false);
        }

        private TransparentPanel p_templates;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal MetroFramework.Components.MetroToolTip tt_mbmTemplates;
        protected internal System.Windows.Forms.DataGridView dgv_templates;
        private JalvirixLabel l_exploreTemplate;
        private JalvirixLabel metroLabel1;
        public ComboBoxEx cb_manufacturers;
        private JalvirixTextBox tb_modelName;
        private System.Windows.Forms.DataGridViewTextBoxColumn index;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        protected internal JalvirixButton b_exportToFile;
    }
}
