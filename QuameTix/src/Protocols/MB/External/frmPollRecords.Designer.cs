namespace QuameTix.Protocols.MB.External
{
    partial class frmPollRecords
    {
        /// <summary>
        /// Variable necesaria del diseñador.
        /// </summary>
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        protected internal System.ComponentModel.IContainer components;
        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPollRecords));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_pollRecords = new System.Windows.Forms.Panel();
            this.l_maxPollRecords = new QuameTix.JalvirixLabel();
            this.nb_max_data = new QuameTix.NumericBoxEx();
            this.dgv_pollRecords = new System.Windows.Forms.DataGridView();
            this.col_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_dev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_func = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_regStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_regCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_idxFirst = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_idxLast = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_misspoll = new QuameTix.JalvirixLabel();
            this.cb_missRegEnabled = new QuameTix.JalvirixCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.tt_pollRecords = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_pollRecords.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_max_data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_pollRecords)).BeginInit();
            this.SuspendLayout();
            // 
            // p_pollRecords
            // 
            resources.ApplyResources(this.p_pollRecords, "p_pollRecords");
            this.p_pollRecords.Controls.Add(this.l_maxPollRecords);
            this.p_pollRecords.Controls.Add(this.nb_max_data);
            this.p_pollRecords.Controls.Add(this.dgv_pollRecords);
            this.p_pollRecords.Controls.Add(this.p_misspoll);
            this.p_pollRecords.Controls.Add(this.cb_missRegEnabled);
            this.p_pollRecords.Controls.Add(this.panel1);
            this.p_pollRecords.Controls.Add(this.label1);
            this.p_pollRecords.Controls.Add(this.b_cancel);
            this.p_pollRecords.Controls.Add(this.b_save);
            this.p_pollRecords.Controls.Add(this.panel3);
            this.p_pollRecords.Controls.Add(this.label6);
            this.p_pollRecords.Name = "p_pollRecords";
            this.tt_pollRecords.SetToolTip(this.p_pollRecords, resources.GetString("p_pollRecords.ToolTip"));
            this.p_pollRecords.Paint += new System.Windows.Forms.PaintEventHandler(this.p_pollRecords_Paint);
            // 
            // l_maxPollRecords
            // 
            resources.ApplyResources(this.l_maxPollRecords, "l_maxPollRecords");
            this.l_maxPollRecords.ForeColor = System.Drawing.Color.Black;
            this.l_maxPollRecords.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_maxPollRecords.Name = "l_maxPollRecords";
            this.tt_pollRecords.SetToolTip(this.l_maxPollRecords, resources.GetString("l_maxPollRecords.ToolTip"));
            // 
            // nb_max_data
            // 
            resources.ApplyResources(this.nb_max_data, "nb_max_data");
            this.nb_max_data.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_max_data.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_max_data.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_max_data.Name = "nb_max_data";
            this.tt_pollRecords.SetToolTip(this.nb_max_data, resources.GetString("nb_max_data.ToolTip"));
            this.nb_max_data.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_max_data.ValueChanged += new System.EventHandler(this.nb_max_data_ValueChanged);
            // 
            // dgv_pollRecords
            // 
            resources.ApplyResources(this.dgv_pollRecords, "dgv_pollRecords");
            this.dgv_pollRecords.AllowUserToAddRows = false;
            this.dgv_pollRecords.AllowUserToDeleteRows = false;
            this.dgv_pollRecords.AllowUserToResizeRows = false;
            this.dgv_pollRecords.BackgroundColor = System.Drawing.Color.White;
            this.dgv_pollRecords.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_pollRecords.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_pollRecords.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_pollRecords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_pollRecords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_index,
            this.col_dev,
            this.col_func,
            this.col_regStart,
            this.col_regCount,
            this.col_idxFirst,
            this.col_idxLast});
            this.dgv_pollRecords.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_pollRecords.EnableHeadersVisualStyles = false;
            this.dgv_pollRecords.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_pollRecords.Name = "dgv_pollRecords";
            this.dgv_pollRecords.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_pollRecords.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_pollRecords.RowHeadersVisible = false;
            this.dgv_pollRecords.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_pollRecords.RowTemplate.Height = 25;
            this.tt_pollRecords.SetToolTip(this.dgv_pollRecords, resources.GetString("dgv_pollRecords.ToolTip"));
            // 
            // col_index
            // 
            resources.ApplyResources(this.col_index, "col_index");
            this.col_index.Name = "col_index";
            this.col_index.ReadOnly = true;
            // 
            // col_dev
            // 
            resources.ApplyResources(this.col_dev, "col_dev");
            this.col_dev.Name = "col_dev";
            this.col_dev.ReadOnly = true;
            // 
            // col_func
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.col_func.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.col_func, "col_func");
            this.col_func.Name = "col_func";
            this.col_func.ReadOnly = true;
            // 
            // col_regStart
            // 
            resources.ApplyResources(this.col_regStart, "col_regStart");
            this.col_regStart.Name = "col_regStart";
            this.col_regStart.ReadOnly = true;
            // 
            // col_regCount
            // 
            this.col_regCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_regCount, "col_regCount");
            this.col_regCount.Name = "col_regCount";
            this.col_regCount.ReadOnly = true;
            // 
            // col_idxFirst
            // 
            resources.ApplyResources(this.col_idxFirst, "col_idxFirst");
            this.col_idxFirst.Name = "col_idxFirst";
            this.col_idxFirst.ReadOnly = true;
            // 
            // col_idxLast
            // 
            resources.ApplyResources(this.col_idxLast, "col_idxLast");
            this.col_idxLast.Name = "col_idxLast";
            this.col_idxLast.ReadOnly = true;
            // 
            // p_misspoll
            // 
            resources.ApplyResources(this.p_misspoll, "p_misspoll");
            this.p_misspoll.ForeColor = System.Drawing.Color.Black;
            this.p_misspoll.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.p_misspoll.Name = "p_misspoll";
            this.tt_pollRecords.SetToolTip(this.p_misspoll, resources.GetString("p_misspoll.ToolTip"));
            // 
            // cb_missRegEnabled
            // 
            resources.ApplyResources(this.cb_missRegEnabled, "cb_missRegEnabled");
            this.cb_missRegEnabled.Checked = true;
            this.cb_missRegEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_missRegEnabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_missRegEnabled.Name = "cb_missRegEnabled";
            this.tt_pollRecords.SetToolTip(this.cb_missRegEnabled, resources.GetString("cb_missRegEnabled.ToolTip"));
            this.cb_missRegEnabled.CheckedChanged += new System.EventHandler(this.cb_missRegEnabled_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_pollRecords.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_pollRecords.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_pollRecords.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_pollRecords.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            this.tt_pollRecords.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            this.tt_pollRecords.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // tt_pollRecords
            // 
            this.tt_pollRecords.Style = MetroFramework.MetroColorStyle.Orange;
            this.tt_pollRecords.StyleManager = null;
            this.tt_pollRecords.Theme = MetroFramework.MetroThemeStyle.Light;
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
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // frmPollRecords
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_pollRecords);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmPollRecords";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.tt_pollRecords.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmPollRecords_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPollRecords_KeyDown);
            this.p_pollRecords.ResumeLayout(false);
            this.p_pollRecords.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_max_data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_pollRecords)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Código generado por el Diseñador de Windows Forms

        protected internal System.Windows.Forms.Panel p_pollRecords;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel label6;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label1;
        private JalvirixCheckBox cb_missRegEnabled;
        private JalvirixLabel p_misspoll;
        public System.Windows.Forms.DataGridView dgv_pollRecords;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_index;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_dev;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_func;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_regStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_regCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_idxFirst;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_idxLast;
        protected internal MetroFramework.Components.MetroToolTip tt_pollRecords;
        private JalvirixLabel l_maxPollRecords;
        private NumericBoxEx nb_max_data;
    }
}
