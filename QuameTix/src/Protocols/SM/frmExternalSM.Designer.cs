namespace QuameTix.Protocols.SM
{
    partial class frmExternalSM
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalSM));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgv_units = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_port = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.col_mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nb_delayInterframe = new NumericBoxEx();
            this.nb_ansTout = new NumericBoxEx();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.p_globalParams = new System.Windows.Forms.Panel();
            this.cb_enableDsp = new JalvirixCheckBox();
            this.cb_temperatureMode = new ComboBoxEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.metroLabel6 = new JalvirixLabel();
            this.metroLabel5 = new JalvirixLabel();
            this.tt_sm = new MetroFramework.Components.MetroToolTip();
            this.p_consumption = new System.Windows.Forms.Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.metroLabel7 = new JalvirixLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new JalvirixLabel();
            this.l_availableUnits = new JalvirixLabel();
            this.lb_wmpTypes = new JalvirixLabel();
            this.p_consumptionFunc = new System.Windows.Forms.Panel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_discoverUnits = new JalvirixButton();
            this.label2 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).BeginInit();
            this.p_globalParams.SuspendLayout();
            this.p_consumption.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dgv_units
            // 
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_units, "dgv_units");
            this.dgv_units.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_units.BackgroundColor = System.Drawing.Color.White;
            this.dgv_units.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_units.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_units.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_units.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_units.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_units.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.col_port,
            this.col_mask,
            this.col_desc,
            this.Column2,
            this.col_IP});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_units.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_units.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_units.EnableHeadersVisualStyles = false;
            this.dgv_units.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_units.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_units.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_units.RowTemplate.Height = 25;
            this.dgv_units.ShowCellToolTips = false;
            this.dgv_units.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_units_CellMouseDown);
            this.dgv_units.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellMouseEnter);
            this.dgv_units.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellMouseLeave);
            this.dgv_units.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellContentClick);
            this.dgv_units.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellValidated);
            this.dgv_units.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_units_CellValidating);
            this.dgv_units.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_units_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_port
            // 
            this.col_port.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_port, "col_port");
            this.col_port.Name = "col_port";
            this.col_port.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // col_mask
            // 
            this.col_mask.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_mask, "col_mask");
            this.col_mask.Name = "col_mask";
            this.col_mask.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_mask.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_desc
            // 
            this.col_desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_desc, "col_desc");
            this.col_desc.Name = "col_desc";
            this.col_desc.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_desc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // col_IP
            // 
            this.col_IP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_IP, "col_IP");
            this.col_IP.Name = "col_IP";
            this.col_IP.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_IP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nb_delayInterframe);
            this.panel3.Controls.Add(this.nb_ansTout);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.label3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // nb_delayInterframe
            // 
            resources.ApplyResources(this.nb_delayInterframe, "nb_delayInterframe");
            this.nb_delayInterframe.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_delayInterframe.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nb_delayInterframe.Name = "nb_delayInterframe";
            this.nb_delayInterframe.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // nb_ansTout
            // 
            resources.ApplyResources(this.nb_ansTout, "nb_ansTout");
            this.nb_ansTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_ansTout.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nb_ansTout.Name = "nb_ansTout";
            this.nb_ansTout.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // p_globalParams
            // 
            this.p_globalParams.Controls.Add(this.cb_enableDsp);
            this.p_globalParams.Controls.Add(this.cb_temperatureMode);
            this.p_globalParams.Controls.Add(this.panel4);
            this.p_globalParams.Controls.Add(this.metroLabel6);
            this.p_globalParams.Controls.Add(this.metroLabel5);
            resources.ApplyResources(this.p_globalParams, "p_globalParams");
            this.p_globalParams.Name = "p_globalParams";
            // 
            // cb_enableDsp
            // 
            resources.ApplyResources(this.cb_enableDsp, "cb_enableDsp");
            this.cb_enableDsp.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_enableDsp.Name = "cb_enableDsp";
            this.cb_enableDsp.UseVisualStyleBackColor = true;
            this.cb_enableDsp.CheckedChanged += new System.EventHandler(this.cb_enableDsp_CheckedChanged);
            // 
            // cb_temperatureMode
            // 
            this.cb_temperatureMode.BackColor = System.Drawing.Color.White;
            this.cb_temperatureMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_temperatureMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_temperatureMode, "cb_temperatureMode");
            this.cb_temperatureMode.FormattingEnabled = true;
            this.cb_temperatureMode.GreyedBackColor = false;
            this.cb_temperatureMode.Items.AddRange(new object[] {
            resources.GetString("cb_temperatureMode.Items"),
            resources.GetString("cb_temperatureMode.Items1")});
            this.cb_temperatureMode.Name = "cb_temperatureMode";
            this.cb_temperatureMode.SelectedIndexChanged += new System.EventHandler(this.cb_temperatureMode_SelectedIndexChanged);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // tt_sm
            // 
            this.tt_sm.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_sm.StyleManager = null;
            this.tt_sm.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_consumption
            // 
            this.p_consumption.Controls.Add(this.cb_enableConsumption);
            this.p_consumption.Controls.Add(this.panel6);
            this.p_consumption.Controls.Add(this.metroLabel7);
            resources.ApplyResources(this.p_consumption, "p_consumption");
            this.p_consumption.Name = "p_consumption";
            // 
            // cb_enableConsumption
            // 
            resources.ApplyResources(this.cb_enableConsumption, "cb_enableConsumption");
            this.cb_enableConsumption.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_enableConsumption.Name = "cb_enableConsumption";
            this.cb_enableConsumption.CheckedChanged += new System.EventHandler(this.cb_enableConsumption_CheckedChanged);
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.Controls.Add(this.l_availableUnits);
            this.flowLayoutPanel1.Controls.Add(this.lb_wmpTypes);
            this.flowLayoutPanel1.Controls.Add(this.p_globalParams);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.Controls.Add(this.p_consumption);
            this.flowLayoutPanel1.Controls.Add(this.p_consumptionFunc);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // l_availableUnits
            // 
            resources.ApplyResources(this.l_availableUnits, "l_availableUnits");
            this.l_availableUnits.ForeColor = System.Drawing.Color.Black;
            this.l_availableUnits.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_availableUnits.Name = "l_availableUnits";
            // 
            // lb_wmpTypes
            // 
            resources.ApplyResources(this.lb_wmpTypes, "lb_wmpTypes");
            this.lb_wmpTypes.ForeColor = System.Drawing.Color.Black;
            this.lb_wmpTypes.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_wmpTypes.Name = "lb_wmpTypes";
            // 
            // p_consumptionFunc
            // 
            resources.ApplyResources(this.p_consumptionFunc, "p_consumptionFunc");
            this.p_consumptionFunc.Name = "p_consumptionFunc";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewComboBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewComboBoxColumn2, "dataGridViewComboBoxColumn2");
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // b_discoverUnits
            // 
            this.b_discoverUnits.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_discoverUnits.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_discoverUnits, "b_discoverUnits");
            this.b_discoverUnits.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_discoverUnits.Name = "b_discoverUnits";
            this.b_discoverUnits.UseVisualStyleBackColor = false;
            this.b_discoverUnits.Click += new System.EventHandler(this.b_discoverUnits_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // frmExternalSM
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.dgv_units);
            this.Controls.Add(this.b_discoverUnits);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalSM";
            this.Load += new System.EventHandler(this.frmExternalSM_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).EndInit();
            this.p_globalParams.ResumeLayout(false);
            this.p_globalParams.PerformLayout();
            this.p_consumption.ResumeLayout(false);
            this.p_consumption.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel1;
        public NumericBoxEx nb_delayInterframe;
        public NumericBoxEx nb_ansTout;
        public System.Windows.Forms.DataGridView dgv_units;
        protected internal System.Windows.Forms.Panel panel3;
        protected internal MetroFramework.Components.MetroToolTip tt_sm;
        private System.Windows.Forms.Panel p_globalParams;
        public ComboBoxEx cb_temperatureMode;
        private System.Windows.Forms.Panel panel4;
        private JalvirixLabel metroLabel6;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel label3;
        private JalvirixLabel label1;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixButton b_discoverUnits;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixLabel l_availableUnits;
        private JalvirixLabel lb_wmpTypes;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewComboBoxColumn col_port;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_desc;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_IP;
        private JalvirixCheckBox cb_enableDsp;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private System.Windows.Forms.Panel panel6;
        private JalvirixLabel metroLabel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel p_consumptionFunc;
    }
}
