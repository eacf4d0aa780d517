namespace QuameTix.Protocols.MH
{
    partial class frmExternalMH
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMH));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.jalvirixLabel17 = new JalvirixLabel();
            this.dgv_indoorUnits = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_discoverUnits = new JalvirixButton();
            this.label2 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.LabelUnitsConfiguration = new JalvirixLabel();
            this.p_monitoringOU = new System.Windows.Forms.Panel();
            this.jalvirixLabel14 = new JalvirixLabel();
            this.cb_ou_monitoring = new JalvirixCheckBox();
            this.p_outdoorUnits = new System.Windows.Forms.Panel();
            this.jalvirixLabel16 = new JalvirixLabel();
            this.dgv_outdoorUnits = new System.Windows.Forms.DataGridView();
            this.col_unit_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_ou_address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_unit_desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label4 = new JalvirixLabel();
            this.l_availableUnits = new JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.jalvirixLabel20 = new JalvirixLabel();
            this.jalvirixLabel19 = new JalvirixLabel();
            this.jalvirixLabel18 = new JalvirixLabel();
            this.cb_temperatureResolution = new ComboBoxEx();
            this.jalvirixLabel15 = new JalvirixLabel();
            this.nb_cadence = new NumericBoxEx();
            this.nb_delay = new NumericBoxEx();
            this.nb_timeout = new NumericBoxEx();
            this.cb_temperatureUnits = new ComboBoxEx();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.rb_superlink2 = new System.Windows.Forms.RadioButton();
            this.rb_superlink1 = new System.Windows.Forms.RadioButton();
            this.labelSuperLinkSelector = new JalvirixLabel();
            this.labelGlobalParameters = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.flowLayoutpanelConsumption = new System.Windows.Forms.FlowLayoutPanel();
            this.p_consumption = new System.Windows.Forms.Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.metroLabel7 = new JalvirixLabel();
            this.p_consumptionFunc = new System.Windows.Forms.Panel();
            this.tt_mh = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_superlink = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).BeginInit();
            this.p_monitoringOU.SuspendLayout();
            this.p_outdoorUnits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).BeginInit();
            this.panel8.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_cadence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeout)).BeginInit();
            this.p_consumption.SuspendLayout();
            this.p_superlink.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Controls.Add(this.p_monitoringOU);
            this.flowLayoutPanel1.Controls.Add(this.p_outdoorUnits);
            this.flowLayoutPanel1.Controls.Add(this.panel8);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutpanelConsumption);
            this.flowLayoutPanel1.Controls.Add(this.p_consumption);
            this.flowLayoutPanel1.Controls.Add(this.p_consumptionFunc);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.jalvirixLabel17);
            this.panel1.Controls.Add(this.dgv_indoorUnits);
            this.panel1.Controls.Add(this.b_discoverUnits);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.LabelUnitsConfiguration);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // jalvirixLabel17
            // 
            resources.ApplyResources(this.jalvirixLabel17, "jalvirixLabel17");
            this.jalvirixLabel17.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel17.Name = "jalvirixLabel17";
            // 
            // dgv_indoorUnits
            // 
            this.dgv_indoorUnits.AllowUserToAddRows = false;
            this.dgv_indoorUnits.AllowUserToDeleteRows = false;
            this.dgv_indoorUnits.AllowUserToResizeRows = false;
            this.dgv_indoorUnits.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_indoorUnits.BackgroundColor = System.Drawing.Color.White;
            this.dgv_indoorUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_indoorUnits.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_indoorUnits.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_indoorUnits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_indoorUnits, "dgv_indoorUnits");
            this.dgv_indoorUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_indoorUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn14});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_indoorUnits.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_indoorUnits.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_indoorUnits.EnableHeadersVisualStyles = false;
            this.dgv_indoorUnits.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_indoorUnits.Name = "dgv_indoorUnits";
            this.dgv_indoorUnits.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_indoorUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_indoorUnits.RowHeadersVisible = false;
            this.dgv_indoorUnits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_indoorUnits.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_indoorUnits.RowTemplate.Height = 25;
            this.dgv_indoorUnits.ShowCellToolTips = false;
            this.dgv_indoorUnits.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_indoorUnits_CellMouseDown);
            this.dgv_indoorUnits.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellMouseEnter);
            this.dgv_indoorUnits.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellMouseLeave);
            this.dgv_indoorUnits.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellContentClick);
            this.dgv_indoorUnits.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellValidated);
            this.dgv_indoorUnits.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_indoorUnits_CellValidating);
            this.dgv_indoorUnits.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_indoorUnits_CurrentCellDirtyStateChanged);
            this.dgv_indoorUnits.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_indoorUnits_DataError);
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn14, "dataGridViewTextBoxColumn14");
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn14.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // LabelUnitsConfiguration
            // 
            resources.ApplyResources(this.LabelUnitsConfiguration, "LabelUnitsConfiguration");
            this.LabelUnitsConfiguration.ForeColor = System.Drawing.Color.DimGray;
            this.LabelUnitsConfiguration.JalvirixStyle = JalvirixLabelStyle.Title;
            this.LabelUnitsConfiguration.Name = "LabelUnitsConfiguration";
            // 
            // p_monitoringOU
            // 
            this.p_monitoringOU.Controls.Add(this.jalvirixLabel14);
            this.p_monitoringOU.Controls.Add(this.cb_ou_monitoring);
            resources.ApplyResources(this.p_monitoringOU, "p_monitoringOU");
            this.p_monitoringOU.Name = "p_monitoringOU";
            // 
            // jalvirixLabel14
            // 
            resources.ApplyResources(this.jalvirixLabel14, "jalvirixLabel14");
            this.jalvirixLabel14.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel14.Name = "jalvirixLabel14";
            // 
            // cb_ou_monitoring
            // 
            resources.ApplyResources(this.cb_ou_monitoring, "cb_ou_monitoring");
            this.cb_ou_monitoring.Checked = true;
            this.cb_ou_monitoring.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_ou_monitoring.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ou_monitoring.Name = "cb_ou_monitoring";
            this.cb_ou_monitoring.UseVisualStyleBackColor = true;
            this.cb_ou_monitoring.CheckedChanged += new System.EventHandler(this.cb_ou_monitoring_CheckedChanged);
            // 
            // p_outdoorUnits
            // 
            this.p_outdoorUnits.Controls.Add(this.jalvirixLabel16);
            this.p_outdoorUnits.Controls.Add(this.dgv_outdoorUnits);
            resources.ApplyResources(this.p_outdoorUnits, "p_outdoorUnits");
            this.p_outdoorUnits.Name = "p_outdoorUnits";
            // 
            // jalvirixLabel16
            // 
            resources.ApplyResources(this.jalvirixLabel16, "jalvirixLabel16");
            this.jalvirixLabel16.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel16.Name = "jalvirixLabel16";
            // 
            // dgv_outdoorUnits
            // 
            this.dgv_outdoorUnits.AllowUserToAddRows = false;
            this.dgv_outdoorUnits.AllowUserToDeleteRows = false;
            this.dgv_outdoorUnits.AllowUserToResizeRows = false;
            this.dgv_outdoorUnits.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_outdoorUnits.BackgroundColor = System.Drawing.Color.White;
            this.dgv_outdoorUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_outdoorUnits.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_outdoorUnits.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_outdoorUnits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dgv_outdoorUnits, "dgv_outdoorUnits");
            this.dgv_outdoorUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_outdoorUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_unit_id,
            this.col_ou_address,
            this.col_unit_desc});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_outdoorUnits.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_outdoorUnits.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_outdoorUnits.EnableHeadersVisualStyles = false;
            this.dgv_outdoorUnits.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_outdoorUnits.Name = "dgv_outdoorUnits";
            this.dgv_outdoorUnits.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_outdoorUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgv_outdoorUnits.RowHeadersVisible = false;
            this.dgv_outdoorUnits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_outdoorUnits.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dgv_outdoorUnits.RowTemplate.Height = 25;
            this.dgv_outdoorUnits.ShowCellToolTips = false;
            this.dgv_outdoorUnits.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_outdoorUnits_CellMouseDown);
            this.dgv_outdoorUnits.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellMouseEnter);
            this.dgv_outdoorUnits.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellMouseLeave);
            this.dgv_outdoorUnits.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellContentClick);
            this.dgv_outdoorUnits.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellValidated);
            this.dgv_outdoorUnits.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_outdoorUnits_CellValidating);
            this.dgv_outdoorUnits.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_outdoorUnits_CurrentCellDirtyStateChanged);
            this.dgv_outdoorUnits.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_outdoorUnits_DataError);
            // 
            // col_unit_id
            // 
            this.col_unit_id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unit_id, "col_unit_id");
            this.col_unit_id.Name = "col_unit_id";
            this.col_unit_id.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_unit_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_ou_address
            // 
            this.col_ou_address.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_ou_address, "col_ou_address");
            this.col_ou_address.Name = "col_ou_address";
            this.col_ou_address.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_ou_address.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unit_desc
            // 
            this.col_unit_desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_unit_desc, "col_unit_desc");
            this.col_unit_desc.Name = "col_unit_desc";
            this.col_unit_desc.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_unit_desc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label4);
            this.panel8.Controls.Add(this.l_availableUnits);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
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
            // panel3
            // 
            this.panel3.Controls.Add(this.p_superlink);
            this.panel3.Controls.Add(this.jalvirixLabel20);
            this.panel3.Controls.Add(this.jalvirixLabel19);
            this.panel3.Controls.Add(this.jalvirixLabel18);
            this.panel3.Controls.Add(this.cb_temperatureResolution);
            this.panel3.Controls.Add(this.jalvirixLabel15);
            this.panel3.Controls.Add(this.nb_cadence);
            this.panel3.Controls.Add(this.nb_delay);
            this.panel3.Controls.Add(this.nb_timeout);
            this.panel3.Controls.Add(this.cb_temperatureUnits);
            this.panel3.Controls.Add(this.jalvirixLabel4);
            this.panel3.Controls.Add(this.jalvirixLabel3);
            this.panel3.Controls.Add(this.jalvirixLabel2);
            this.panel3.Controls.Add(this.jalvirixLabel1);
            this.panel3.Controls.Add(this.labelGlobalParameters);
            this.panel3.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // jalvirixLabel20
            // 
            resources.ApplyResources(this.jalvirixLabel20, "jalvirixLabel20");
            this.jalvirixLabel20.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel20.Name = "jalvirixLabel20";
            // 
            // jalvirixLabel19
            // 
            resources.ApplyResources(this.jalvirixLabel19, "jalvirixLabel19");
            this.jalvirixLabel19.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel19.Name = "jalvirixLabel19";
            // 
            // jalvirixLabel18
            // 
            resources.ApplyResources(this.jalvirixLabel18, "jalvirixLabel18");
            this.jalvirixLabel18.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel18.Name = "jalvirixLabel18";
            // 
            // cb_temperatureResolution
            // 
            this.cb_temperatureResolution.BackColor = System.Drawing.Color.White;
            this.cb_temperatureResolution.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_temperatureResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_temperatureResolution, "cb_temperatureResolution");
            this.cb_temperatureResolution.FormattingEnabled = true;
            this.cb_temperatureResolution.GreyedBackColor = false;
            this.cb_temperatureResolution.Highlighted = false;
            this.cb_temperatureResolution.Items.AddRange(new object[] {
            resources.GetString("cb_temperatureResolution.Items"),
            resources.GetString("cb_temperatureResolution.Items1")});
            this.cb_temperatureResolution.Name = "cb_temperatureResolution";
            this.cb_temperatureResolution.SelectedIndexChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // jalvirixLabel15
            // 
            resources.ApplyResources(this.jalvirixLabel15, "jalvirixLabel15");
            this.jalvirixLabel15.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel15.Name = "jalvirixLabel15";
            // 
            // nb_cadence
            // 
            resources.ApplyResources(this.nb_cadence, "nb_cadence");
            this.nb_cadence.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_cadence.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.nb_cadence.Minimum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nb_cadence.Name = "nb_cadence";
            this.nb_cadence.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nb_cadence.ValueChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // nb_delay
            // 
            resources.ApplyResources(this.nb_delay, "nb_delay");
            this.nb_delay.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_delay.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.nb_delay.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_delay.Name = "nb_delay";
            this.nb_delay.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_delay.ValueChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // nb_timeout
            // 
            resources.ApplyResources(this.nb_timeout, "nb_timeout");
            this.nb_timeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_timeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_timeout.Minimum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nb_timeout.Name = "nb_timeout";
            this.nb_timeout.Value = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nb_timeout.ValueChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // cb_temperatureUnits
            // 
            this.cb_temperatureUnits.BackColor = System.Drawing.Color.White;
            this.cb_temperatureUnits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_temperatureUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_temperatureUnits, "cb_temperatureUnits");
            this.cb_temperatureUnits.FormattingEnabled = true;
            this.cb_temperatureUnits.GreyedBackColor = false;
            this.cb_temperatureUnits.Highlighted = false;
            this.cb_temperatureUnits.Items.AddRange(new object[] {
            resources.GetString("cb_temperatureUnits.Items"),
            resources.GetString("cb_temperatureUnits.Items1")});
            this.cb_temperatureUnits.Name = "cb_temperatureUnits";
            this.cb_temperatureUnits.SelectedIndexChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // rb_superlink2
            // 
            resources.ApplyResources(this.rb_superlink2, "rb_superlink2");
            this.rb_superlink2.Checked = true;
            this.rb_superlink2.Name = "rb_superlink2";
            this.rb_superlink2.TabStop = true;
            this.rb_superlink2.UseVisualStyleBackColor = true;
            this.rb_superlink2.CheckedChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // rb_superlink1
            // 
            resources.ApplyResources(this.rb_superlink1, "rb_superlink1");
            this.rb_superlink1.Name = "rb_superlink1";
            this.rb_superlink1.UseVisualStyleBackColor = true;
            this.rb_superlink1.CheckedChanged += new System.EventHandler(this.SaveGlobalParams);
            // 
            // labelSuperLinkSelector
            // 
            resources.ApplyResources(this.labelSuperLinkSelector, "labelSuperLinkSelector");
            this.labelSuperLinkSelector.ForeColor = System.Drawing.Color.Black;
            this.labelSuperLinkSelector.JalvirixStyle = JalvirixLabelStyle.Small;
            this.labelSuperLinkSelector.Name = "labelSuperLinkSelector";
            // 
            // labelGlobalParameters
            // 
            resources.ApplyResources(this.labelGlobalParameters, "labelGlobalParameters");
            this.labelGlobalParameters.ForeColor = System.Drawing.Color.DimGray;
            this.labelGlobalParameters.JalvirixStyle = JalvirixLabelStyle.Title;
            this.labelGlobalParameters.Name = "labelGlobalParameters";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // flowLayoutpanelConsumption
            // 
            resources.ApplyResources(this.flowLayoutpanelConsumption, "flowLayoutpanelConsumption");
            this.flowLayoutpanelConsumption.Name = "flowLayoutpanelConsumption";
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
            // p_consumptionFunc
            // 
            resources.ApplyResources(this.p_consumptionFunc, "p_consumptionFunc");
            this.p_consumptionFunc.Name = "p_consumptionFunc";
            // 
            // tt_mh
            // 
            this.tt_mh.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_mh.StyleManager = null;
            this.tt_mh.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // p_superlink
            // 
            this.p_superlink.Controls.Add(this.rb_superlink2);
            this.p_superlink.Controls.Add(this.rb_superlink1);
            this.p_superlink.Controls.Add(this.labelSuperLinkSelector);
            resources.ApplyResources(this.p_superlink, "p_superlink");
            this.p_superlink.Name = "p_superlink";
            // 
            // frmExternalMH
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmExternalMH";
            this.Load += new System.EventHandler(this.frmExternalMH_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).EndInit();
            this.p_monitoringOU.ResumeLayout(false);
            this.p_monitoringOU.PerformLayout();
            this.p_outdoorUnits.ResumeLayout(false);
            this.p_outdoorUnits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).EndInit();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_cadence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeout)).EndInit();
            this.p_consumption.ResumeLayout(false);
            this.p_consumption.PerformLayout();
            this.p_superlink.ResumeLayout(false);
            this.p_superlink.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private JalvirixLabel LabelUnitsConfiguration;
        private System.Windows.Forms.Panel panel2;
        private JalvirixLabel label2;
        private JalvirixButton b_discoverUnits;
        public System.Windows.Forms.DataGridView dgv_outdoorUnits;
        private System.Windows.Forms.Panel panel3;
        private JalvirixLabel labelGlobalParameters;
        private System.Windows.Forms.Panel panel4;
        private JalvirixLabel labelSuperLinkSelector;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private System.Windows.Forms.RadioButton rb_superlink2;
        private System.Windows.Forms.RadioButton rb_superlink1;
        public ComboBoxEx cb_temperatureUnits;
        private NumericBoxEx nb_cadence;
        private NumericBoxEx nb_delay;
        private NumericBoxEx nb_timeout;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private JalvirixLabel label4;
        private JalvirixLabel l_availableUnits;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutpanelConsumption;
        private MetroFramework.Components.MetroToolTip tt_mh;
        private JalvirixCheckBox cb_ou_monitoring;
        private JalvirixLabel jalvirixLabel14;
        private JalvirixLabel jalvirixLabel15;
        public ComboBoxEx cb_temperatureResolution;
        private JalvirixLabel jalvirixLabel17;
        public System.Windows.Forms.DataGridView dgv_indoorUnits;
        private JalvirixLabel jalvirixLabel16;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ou_address;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit_desc;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel p_outdoorUnits;
        private JalvirixLabel jalvirixLabel20;
        private JalvirixLabel jalvirixLabel19;
        private JalvirixLabel jalvirixLabel18;
        private System.Windows.Forms.Panel p_monitoringOU;
        private System.Windows.Forms.Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private System.Windows.Forms.Panel panel6;
        private JalvirixLabel metroLabel7;
        private System.Windows.Forms.Panel p_consumptionFunc;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.Panel p_superlink;
    }
}
