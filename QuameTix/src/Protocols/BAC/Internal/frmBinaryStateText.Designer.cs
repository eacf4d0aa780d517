namespace QuameTix.Protocols.BAC.Internal
{
    using System;
    using System.Windows.Forms;
    using MetroFramework.Forms;
    using Properties;

    public partial class frmBinaryStateText : MetroForm
    {
        protected internal System.ComponentModel.IContainer components = null;
        public DataGridView dgv_stateText;
        protected internal Panel panel1;
        protected internal MetroFramework.Components.MetroToolTip tt_LUT;
        protected internal Panel panel5;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label1;
        private JalvirixLabel l_stateManagerDescription;
        private JalvirixButton b_addStateTextRow;
        private JalvirixButton b_deleteStateTextRow;
        private DataGridViewTextBoxColumn ch_index;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;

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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBinaryStateText));
			this.dgv_stateText = new System.Windows.Forms.DataGridView();
			this.ch_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.b_cancel = new JalvirixButton();
			this.b_save = new JalvirixButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.b_addStateTextRow = new JalvirixButton();
			this.b_deleteStateTextRow = new JalvirixButton();
			this.label1 = new JalvirixLabel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.l_stateManagerDescription = new JalvirixLabel();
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
			this.dgv_stateText.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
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
            this.Column1,
            this.Column2});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.LightGray;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(17)))), ((int)(((byte)(17)))));
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(124)))));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_stateText.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgv_stateText.EnableHeadersVisualStyles = false;
			resources.ApplyResources(this.dgv_stateText, "dgv_stateText");
			this.dgv_stateText.GridColor = System.Drawing.SystemColors.ControlLight;
			this.dgv_stateText.MultiSelect = false;
			this.dgv_stateText.Name = "dgv_stateText";
			this.dgv_stateText.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_stateText.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgv_stateText.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgv_stateText.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_selectLUT_CellEndEdit);
			this.dgv_stateText.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgv_selectLUT_ColumnWidthChanged);
			this.dgv_stateText.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_selectLUT_Scroll);
			this.dgv_stateText.Paint += new System.Windows.Forms.PaintEventHandler(this.dgv_selectLUT_Paint);
			// 
			// ch_index
			// 
			resources.ApplyResources(this.ch_index, "ch_index");
			this.ch_index.Name = "ch_index";
			this.ch_index.ReadOnly = true;
			this.ch_index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column1
			// 
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			resources.ApplyResources(this.Column2, "Column2");
			this.Column2.Name = "Column2";
			// 
			// b_cancel
			// 
			this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_cancel, "b_cancel");
			this.b_cancel.Name = "b_cancel";
			this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
			// 
			// b_save
			// 
			this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_save, "b_save");
			this.b_save.Name = "b_save";
			this.b_save.Click += new System.EventHandler(this.b_Save_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.b_save);
			this.panel1.Controls.Add(this.b_cancel);
			this.panel1.Controls.Add(this.b_addStateTextRow);
			this.panel1.Controls.Add(this.b_deleteStateTextRow);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.panel5);
			this.panel1.Controls.Add(this.dgv_stateText);
			this.panel1.Controls.Add(this.l_stateManagerDescription);
			this.panel1.Name = "panel1";
			// 
			// b_addStateTextRow
			// 
			this.b_addStateTextRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
			this.b_addStateTextRow.ForeColor = System.Drawing.Color.DimGray;
			this.b_addStateTextRow.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_addStateTextRow, "b_addStateTextRow");
			this.b_addStateTextRow.Name = "b_addStateTextRow";
			this.b_addStateTextRow.UseVisualStyleBackColor = false;
			this.b_addStateTextRow.Click += new System.EventHandler(this.b_addStateTextRow_Click);
			// 
			// b_deleteStateTextRow
			// 
			this.b_deleteStateTextRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
			this.b_deleteStateTextRow.ForeColor = System.Drawing.Color.DimGray;
			this.b_deleteStateTextRow.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_deleteStateTextRow, "b_deleteStateTextRow");
			this.b_deleteStateTextRow.Name = "b_deleteStateTextRow";
			this.b_deleteStateTextRow.UseVisualStyleBackColor = false;
			this.b_deleteStateTextRow.Click += new System.EventHandler(this.b_deleteStateTextRow_Click);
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
			// l_stateManagerDescription
			// 
			resources.ApplyResources(this.l_stateManagerDescription, "l_stateManagerDescription");
			this.l_stateManagerDescription.ForeColor = System.Drawing.Color.Black;
			this.l_stateManagerDescription.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_stateManagerDescription.Name = "l_stateManagerDescription";
			// 
			// tt_LUT
			// 
			this.tt_LUT.Style = MetroFramework.MetroColorStyle.Teal;
			this.tt_LUT.StyleManager = null;
			this.tt_LUT.Theme = MetroFramework.MetroThemeStyle.Light;
			// 
			// frmBinaryStateText
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBinaryStateText";
			this.Resizable = false;
			this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.frmSelectValueLUT_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSelectValueLUT_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
