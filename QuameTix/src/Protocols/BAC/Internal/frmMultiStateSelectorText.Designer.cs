namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmMultiStateSelectorText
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultiStateSelectorText));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv_stateText = new System.Windows.Forms.DataGridView();
            this.ch_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb_emptyLUT = new JalvirixRadioButton();
            this.label1 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tt_LUT = new MetroFramework.Components.MetroToolTip();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_stateText
            // 
            this.dgv_stateText.AllowUserToAddRows = false;
            this.dgv_stateText.AllowUserToDeleteRows = false;
            this.dgv_stateText.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_stateText, "dgv_stateText");
            this.dgv_stateText.BackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dgv_stateText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_stateText.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_stateText.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_stateText.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_stateText.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_index,
            this.ch_count});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(17, 17, 17);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(0, 114, 124);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_stateText.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_stateText.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_stateText.EnableHeadersVisualStyles = false;
            this.dgv_stateText.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_stateText.MultiSelect = false;
            this.dgv_stateText.Name = "dgv_stateText";
            this.dgv_stateText.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_stateText.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_stateText.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_stateText.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_stateText.SelectionChanged += new System.EventHandler(this.dgv_stateText_SelectionChanged);
            this.dgv_stateText.DoubleClick += new System.EventHandler(this.dgv_stateText_DoubleClick);
            // 
            // ch_index
            // 
            resources.ApplyResources(this.ch_index, "ch_index");
            this.ch_index.Name = "ch_index";
            this.ch_index.ReadOnly = true;
            this.ch_index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ch_count
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ch_count.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.ch_count, "ch_count");
            this.ch_count.Name = "ch_count";
            this.ch_count.ReadOnly = true;
            this.ch_count.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.b_save.Click += new System.EventHandler(this.b_Save_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rb_emptyLUT);
            this.panel1.Controls.Add(this.b_save);
            this.panel1.Controls.Add(this.b_cancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.dgv_stateText);
            this.panel1.Name = "panel1";
            // 
            // rb_emptyLUT
            // 
            resources.ApplyResources(this.rb_emptyLUT, "rb_emptyLUT");
            this.rb_emptyLUT.ForeColor = System.Drawing.Color.Black;
            this.rb_emptyLUT.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_emptyLUT.Name = "rb_emptyLUT";
            this.rb_emptyLUT.CheckedChanged += new System.EventHandler(this.rb_emptyLUT_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // tt_LUT
            // 
            this.tt_LUT.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_LUT.StyleManager = null;
            this.tt_LUT.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmMultiStateSelectorText
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMultiStateSelectorText";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmSelectValueLUT_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dgv_stateText;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal MetroFramework.Components.MetroToolTip tt_LUT;
        protected internal System.Windows.Forms.Panel panel5;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_index;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_count;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label1;
        private JalvirixRadioButton rb_emptyLUT;
    }
}
