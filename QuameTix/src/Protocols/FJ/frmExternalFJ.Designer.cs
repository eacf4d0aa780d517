namespace QuameTix.Protocols.FJ
{
    partial class frmExternalFj
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalFj));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tt_external = new MetroFramework.Components.MetroToolTip();
            this.p_config = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.nb_sourceNumber = new NumericBoxEx();
            this.label4 = new JalvirixLabel();
            this.p_tempMode = new System.Windows.Forms.Panel();
            this.label6 = new JalvirixLabel();
            this.cb_tempMode = new ComboBoxEx();
            this.p_consumption = new System.Windows.Forms.Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.metroLabel7 = new JalvirixLabel();
            this.p_consumptionFunc = new System.Windows.Forms.Panel();
            this.p_utyUnits = new System.Windows.Forms.Panel();
            this.customPanel1 = new CustomPanel();
            this.tv_airUnits = new TriStateTreeView();
            this.p_airUnitEmpty = new CustomPanel();
            this.label8 = new JalvirixLabel();
            this.p_airUnit = new CustomPanel();
            this.b_unitAdvanced = new JalvirixButton();
            this.label7 = new JalvirixLabel();
            this.rb_typeOutdoor = new JalvirixRadioButton();
            this.rb_typeIndoor = new JalvirixRadioButton();
            this.b_applyDelete = new JalvirixButton();
            this.l_deleteUnit = new JalvirixLabel();
            this.tb_unitID = new JalvirixTextBox();
            this.label17 = new JalvirixLabel();
            this.l_devID = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.tb_unitDescription = new JalvirixTextBox();
            this.label9 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.tb_refID = new JalvirixTextBox();
            this.label2 = new JalvirixLabel();
            this.b_addUnit = new JalvirixButton();
            this.b_discoverUnits = new JalvirixButton();
            this.label3 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.tlp_main = new System.Windows.Forms.TableLayoutPanel();
            this.p_rtAirUnits = new System.Windows.Forms.Panel();
            this.jalvirixLabel16 = new JalvirixLabel();
            this.dgv_outdoorUnits = new System.Windows.Forms.DataGridView();
            this.jalvirixLabel17 = new JalvirixLabel();
            this.dgv_indoorUnits = new System.Windows.Forms.DataGridView();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.b_discoverUnitsRtAir = new JalvirixButton();
            this.jalvirixLabel2 = new JalvirixLabel();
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
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cl_refId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cl_advancedInfo = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_unit_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_ou_address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.col_unit_desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_config.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_sourceNumber)).BeginInit();
            this.p_tempMode.SuspendLayout();
            this.p_consumption.SuspendLayout();
            this.p_utyUnits.SuspendLayout();
            this.customPanel1.SuspendLayout();
            this.p_airUnitEmpty.SuspendLayout();
            this.p_airUnit.SuspendLayout();
            this.tlp_main.SuspendLayout();
            this.p_rtAirUnits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tt_external
            // 
            this.tt_external.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_external.StyleManager = null;
            this.tt_external.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_config
            // 
            this.p_config.Controls.Add(this.label1);
            this.p_config.Controls.Add(this.nb_sourceNumber);
            this.p_config.Controls.Add(this.panel1);
            this.p_config.Controls.Add(this.label4);
            resources.ApplyResources(this.p_config, "p_config");
            this.p_config.Name = "p_config";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // nb_sourceNumber
            // 
            resources.ApplyResources(this.nb_sourceNumber, "nb_sourceNumber");
            this.nb_sourceNumber.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_sourceNumber.Maximum = new decimal(new int[] {
            18,
            0,
            0,
            0});
            this.nb_sourceNumber.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nb_sourceNumber.Name = "nb_sourceNumber";
            this.nb_sourceNumber.Value = new decimal(new int[] {
            18,
            0,
            0,
            0});
            this.nb_sourceNumber.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // p_tempMode
            // 
            this.p_tempMode.Controls.Add(this.label6);
            this.p_tempMode.Controls.Add(this.cb_tempMode);
            resources.ApplyResources(this.p_tempMode, "p_tempMode");
            this.p_tempMode.Name = "p_tempMode";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // cb_tempMode
            // 
            this.cb_tempMode.BackColor = System.Drawing.Color.White;
            this.cb_tempMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_tempMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_tempMode, "cb_tempMode");
            this.cb_tempMode.FormattingEnabled = true;
            this.cb_tempMode.GreyedBackColor = false;
            this.cb_tempMode.Items.AddRange(new object[] {
            resources.GetString("cb_tempMode.Items"),
            resources.GetString("cb_tempMode.Items1")});
            this.cb_tempMode.Name = "cb_tempMode";
            this.cb_tempMode.Validated += new System.EventHandler(this.control_Leave);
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
            // p_utyUnits
            // 
            this.p_utyUnits.Controls.Add(this.customPanel1);
            this.p_utyUnits.Controls.Add(this.label2);
            this.p_utyUnits.Controls.Add(this.panel2);
            this.p_utyUnits.Controls.Add(this.b_addUnit);
            this.p_utyUnits.Controls.Add(this.b_discoverUnits);
            this.p_utyUnits.Controls.Add(this.label3);
            this.p_utyUnits.Controls.Add(this.label5);
            resources.ApplyResources(this.p_utyUnits, "p_utyUnits");
            this.p_utyUnits.Name = "p_utyUnits";
            // 
            // customPanel1
            // 
            this.customPanel1.BorderColor = System.Drawing.Color.Transparent;
            this.customPanel1.Controls.Add(this.tv_airUnits);
            this.customPanel1.Controls.Add(this.p_airUnitEmpty);
            this.customPanel1.Controls.Add(this.p_airUnit);
            resources.ApplyResources(this.customPanel1, "customPanel1");
            this.customPanel1.Name = "customPanel1";
            // 
            // tv_airUnits
            // 
            resources.ApplyResources(this.tv_airUnits, "tv_airUnits");
            this.tv_airUnits.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_airUnits.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tv_airUnits.ItemHeight = 22;
            this.tv_airUnits.Name = "tv_airUnits";
            this.tv_airUnits.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_airUnits.SelectedNodes")));
            this.tv_airUnits.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_airUnits_AfterCheck);
            this.tv_airUnits.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_airUnits_DrawNode);
            this.tv_airUnits.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_airUnits_AfterSelect);
            this.tv_airUnits.Validating += new System.ComponentModel.CancelEventHandler(this.tv_airUnits_Validating);
            // 
            // p_airUnitEmpty
            // 
            this.p_airUnitEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_airUnitEmpty.Controls.Add(this.label8);
            resources.ApplyResources(this.p_airUnitEmpty, "p_airUnitEmpty");
            this.p_airUnitEmpty.Name = "p_airUnitEmpty";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // p_airUnit
            // 
            this.p_airUnit.BorderColor = System.Drawing.Color.Transparent;
            this.p_airUnit.Controls.Add(this.b_unitAdvanced);
            this.p_airUnit.Controls.Add(this.label7);
            this.p_airUnit.Controls.Add(this.rb_typeOutdoor);
            this.p_airUnit.Controls.Add(this.rb_typeIndoor);
            this.p_airUnit.Controls.Add(this.b_applyDelete);
            this.p_airUnit.Controls.Add(this.l_deleteUnit);
            this.p_airUnit.Controls.Add(this.tb_unitID);
            this.p_airUnit.Controls.Add(this.label17);
            this.p_airUnit.Controls.Add(this.l_devID);
            this.p_airUnit.Controls.Add(this.label12);
            this.p_airUnit.Controls.Add(this.label10);
            this.p_airUnit.Controls.Add(this.tb_unitDescription);
            this.p_airUnit.Controls.Add(this.label9);
            this.p_airUnit.Controls.Add(this.label11);
            this.p_airUnit.Controls.Add(this.tb_refID);
            resources.ApplyResources(this.p_airUnit, "p_airUnit");
            this.p_airUnit.Name = "p_airUnit";
            // 
            // b_unitAdvanced
            // 
            this.b_unitAdvanced.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_unitAdvanced.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_unitAdvanced, "b_unitAdvanced");
            this.b_unitAdvanced.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_unitAdvanced.Name = "b_unitAdvanced";
            this.b_unitAdvanced.UseVisualStyleBackColor = false;
            this.b_unitAdvanced.Click += new System.EventHandler(this.b_unitAdvanced_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // rb_typeOutdoor
            // 
            resources.ApplyResources(this.rb_typeOutdoor, "rb_typeOutdoor");
            this.rb_typeOutdoor.ForeColor = System.Drawing.Color.Black;
            this.rb_typeOutdoor.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeOutdoor.Name = "rb_typeOutdoor";
            // 
            // rb_typeIndoor
            // 
            resources.ApplyResources(this.rb_typeIndoor, "rb_typeIndoor");
            this.rb_typeIndoor.ForeColor = System.Drawing.Color.Black;
            this.rb_typeIndoor.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeIndoor.Name = "rb_typeIndoor";
            // 
            // b_applyDelete
            // 
            this.b_applyDelete.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_applyDelete.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_applyDelete, "b_applyDelete");
            this.b_applyDelete.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_applyDelete.Name = "b_applyDelete";
            this.b_applyDelete.UseVisualStyleBackColor = false;
            this.b_applyDelete.Click += new System.EventHandler(this.b_applyDelete_Click);
            // 
            // l_deleteUnit
            // 
            resources.ApplyResources(this.l_deleteUnit, "l_deleteUnit");
            this.l_deleteUnit.ForeColor = System.Drawing.Color.Black;
            this.l_deleteUnit.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_deleteUnit.Name = "l_deleteUnit";
            // 
            // tb_unitID
            // 
            resources.ApplyResources(this.tb_unitID, "tb_unitID");
            this.tb_unitID.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_unitID.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_unitID.Name = "tb_unitID";
            this.tb_unitID.Validating += new System.ComponentModel.CancelEventHandler(this.tb_unitID_Validating);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // l_devID
            // 
            resources.ApplyResources(this.l_devID, "l_devID");
            this.l_devID.ForeColor = System.Drawing.Color.Black;
            this.l_devID.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_devID.Name = "l_devID";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // tb_unitDescription
            // 
            resources.ApplyResources(this.tb_unitDescription, "tb_unitDescription");
            this.tb_unitDescription.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_unitDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_unitDescription.Name = "tb_unitDescription";
            this.tb_unitDescription.Validated += new System.EventHandler(this.tb_unitDescription_Validated);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // tb_refID
            // 
            resources.ApplyResources(this.tb_refID, "tb_refID");
            this.tb_refID.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_refID.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_refID.Name = "tb_refID";
            this.tb_refID.Validating += new System.ComponentModel.CancelEventHandler(this.tb_refID_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label2.Name = "label2";
            // 
            // b_addUnit
            // 
            this.b_addUnit.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_addUnit.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addUnit, "b_addUnit");
            this.b_addUnit.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addUnit.Name = "b_addUnit";
            this.b_addUnit.UseVisualStyleBackColor = false;
            this.b_addUnit.Click += new System.EventHandler(this.b_addUnit_Click);
            // 
            // b_discoverUnits
            // 
            this.b_discoverUnits.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_discoverUnits.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_discoverUnits, "b_discoverUnits");
            this.b_discoverUnits.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_discoverUnits.Name = "b_discoverUnits";
            this.b_discoverUnits.UseVisualStyleBackColor = false;
            this.b_discoverUnits.Click += new System.EventHandler(this.b_discoverUnits_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // tlp_main
            // 
            resources.ApplyResources(this.tlp_main, "tlp_main");
            this.tlp_main.Controls.Add(this.p_utyUnits, 0, 0);
            this.tlp_main.Controls.Add(this.p_consumptionFunc, 0, 3);
            this.tlp_main.Controls.Add(this.p_consumption, 0, 2);
            this.tlp_main.Controls.Add(this.p_rtAirUnits, 0, 1);
            this.tlp_main.Name = "tlp_main";
            // 
            // p_rtAirUnits
            // 
            this.p_rtAirUnits.Controls.Add(this.jalvirixLabel16);
            this.p_rtAirUnits.Controls.Add(this.dgv_outdoorUnits);
            this.p_rtAirUnits.Controls.Add(this.jalvirixLabel17);
            this.p_rtAirUnits.Controls.Add(this.dgv_indoorUnits);
            this.p_rtAirUnits.Controls.Add(this.jalvirixLabel1);
            this.p_rtAirUnits.Controls.Add(this.panel4);
            this.p_rtAirUnits.Controls.Add(this.b_discoverUnitsRtAir);
            this.p_rtAirUnits.Controls.Add(this.jalvirixLabel2);
            resources.ApplyResources(this.p_rtAirUnits, "p_rtAirUnits");
            this.p_rtAirUnits.Name = "p_rtAirUnits";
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
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_outdoorUnits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_outdoorUnits, "dgv_outdoorUnits");
            this.dgv_outdoorUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_outdoorUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_unit_id,
            this.Column1,
            this.col_ou_address,
            this.Column2,
            this.col_unit_desc});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_outdoorUnits.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_outdoorUnits.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_outdoorUnits.EnableHeadersVisualStyles = false;
            this.dgv_outdoorUnits.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_outdoorUnits.Name = "dgv_outdoorUnits";
            this.dgv_outdoorUnits.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_outdoorUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_outdoorUnits.RowHeadersVisible = false;
            this.dgv_outdoorUnits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_outdoorUnits.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_outdoorUnits.RowTemplate.Height = 25;
            this.dgv_outdoorUnits.ShowCellToolTips = false;
            this.dgv_outdoorUnits.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellContentClick);
            this.dgv_outdoorUnits.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_outdoorUnits_CellMouseDown);
            this.dgv_outdoorUnits.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellMouseEnter);
            this.dgv_outdoorUnits.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellMouseLeave);
            this.dgv_outdoorUnits.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outdoorUnits_CellValidated);
            this.dgv_outdoorUnits.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_outdoorUnits_CellValidating);
            this.dgv_outdoorUnits.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_outdoorUnits_CurrentCellDirtyStateChanged);
            this.dgv_outdoorUnits.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_outdoorUnits_DataError);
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
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_indoorUnits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dgv_indoorUnits, "dgv_indoorUnits");
            this.dgv_indoorUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_indoorUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn11,
            this.cl_refId,
            this.dataGridViewTextBoxColumn12,
            this.cl_advancedInfo,
            this.dataGridViewTextBoxColumn14});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_indoorUnits.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_indoorUnits.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_indoorUnits.EnableHeadersVisualStyles = false;
            this.dgv_indoorUnits.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_indoorUnits.Name = "dgv_indoorUnits";
            this.dgv_indoorUnits.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_indoorUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgv_indoorUnits.RowHeadersVisible = false;
            this.dgv_indoorUnits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_indoorUnits.RowsDefaultCellStyle = dataGridViewCellStyle13;
            this.dgv_indoorUnits.RowTemplate.Height = 25;
            this.dgv_indoorUnits.ShowCellToolTips = false;
            this.dgv_indoorUnits.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellContentClick);
            this.dgv_indoorUnits.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_indoorUnits_CellMouseDown);
            this.dgv_indoorUnits.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellMouseEnter);
            this.dgv_indoorUnits.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellMouseLeave);
            this.dgv_indoorUnits.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_indoorUnits_CellValidated);
            this.dgv_indoorUnits.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_indoorUnits_CellValidating);
            this.dgv_indoorUnits.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_indoorUnits_CurrentCellDirtyStateChanged);
            this.dgv_indoorUnits.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_indoorUnits_DataError);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // b_discoverUnitsRtAir
            // 
            this.b_discoverUnitsRtAir.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_discoverUnitsRtAir.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_discoverUnitsRtAir, "b_discoverUnitsRtAir");
            this.b_discoverUnitsRtAir.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_discoverUnitsRtAir.Name = "b_discoverUnitsRtAir";
            this.b_discoverUnitsRtAir.UseVisualStyleBackColor = false;
            this.b_discoverUnitsRtAir.Click += new System.EventHandler(this.b_discoverUnitsRtAir_Click);
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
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
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn9
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cl_refId
            // 
            resources.ApplyResources(this.cl_refId, "cl_refId");
            this.cl_refId.Name = "cl_refId";
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cl_advancedInfo
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.cl_advancedInfo.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.cl_advancedInfo, "cl_advancedInfo");
            this.cl_advancedInfo.Name = "cl_advancedInfo";
            this.cl_advancedInfo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.cl_advancedInfo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.cl_advancedInfo.Text = "View";
            this.cl_advancedInfo.UseColumnTextForButtonValue = true;
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn14, "dataGridViewTextBoxColumn14");
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn14.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unit_id
            // 
            this.col_unit_id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unit_id, "col_unit_id");
            this.col_unit_id.Name = "col_unit_id";
            this.col_unit_id.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_unit_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // col_ou_address
            // 
            this.col_ou_address.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_ou_address, "col_ou_address");
            this.col_ou_address.Name = "col_ou_address";
            this.col_ou_address.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_ou_address.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.Column2.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Column2.Text = "View";
            this.Column2.UseColumnTextForButtonValue = true;
            // 
            // col_unit_desc
            // 
            this.col_unit_desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_unit_desc, "col_unit_desc");
            this.col_unit_desc.Name = "col_unit_desc";
            this.col_unit_desc.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.col_unit_desc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // frmExternalFj
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tlp_main);
            this.Controls.Add(this.p_config);
            this.Controls.Add(this.p_tempMode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalFj";
            this.Load += new System.EventHandler(this.frmExternalFJ_Load);
            this.p_config.ResumeLayout(false);
            this.p_config.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_sourceNumber)).EndInit();
            this.p_tempMode.ResumeLayout(false);
            this.p_tempMode.PerformLayout();
            this.p_consumption.ResumeLayout(false);
            this.p_consumption.PerformLayout();
            this.p_utyUnits.ResumeLayout(false);
            this.p_utyUnits.PerformLayout();
            this.customPanel1.ResumeLayout(false);
            this.p_airUnitEmpty.ResumeLayout(false);
            this.p_airUnitEmpty.PerformLayout();
            this.p_airUnit.ResumeLayout(false);
            this.p_airUnit.PerformLayout();
            this.tlp_main.ResumeLayout(false);
            this.p_rtAirUnits.ResumeLayout(false);
            this.p_rtAirUnits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outdoorUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_indoorUnits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.Panel panel2;
        public TriStateTreeView tv_airUnits;
        private CustomPanel p_airUnit;
        public ComboBoxEx cb_tempMode;
        private CustomPanel p_airUnitEmpty;

        protected internal MetroFramework.Components.MetroToolTip tt_external;

        public NumericBoxEx nb_sourceNumber;

        JalvirixLabel label1;


        JalvirixLabel label2;


        JalvirixLabel label5;
        JalvirixButton b_addUnit;


        JalvirixButton b_discoverUnits;

        JalvirixLabel label3;


        JalvirixLabel label17;
        JalvirixLabel l_devID;
        JalvirixLabel label12;
        JalvirixLabel label10;
        JalvirixTextBox tb_unitDescription;
        JalvirixLabel label9;
        JalvirixLabel label11;
        JalvirixTextBox tb_refID;
        JalvirixTextBox tb_unitID;
        JalvirixButton b_applyDelete;
        JalvirixLabel l_deleteUnit;
        JalvirixRadioButton rb_typeOutdoor;
        JalvirixRadioButton rb_typeIndoor;
        JalvirixLabel label4;
        JalvirixLabel label6;
        JalvirixLabel label8;
        JalvirixButton b_unitAdvanced;
        JalvirixLabel label7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.Panel p_config;
        private System.Windows.Forms.Panel p_tempMode;
        private System.Windows.Forms.Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private System.Windows.Forms.Panel panel6;
        private JalvirixLabel metroLabel7;
        private CustomPanel customPanel1;
        private System.Windows.Forms.Panel p_consumptionFunc;
        private System.Windows.Forms.Panel p_utyUnits;
        private System.Windows.Forms.TableLayoutPanel tlp_main;
        private System.Windows.Forms.Panel p_rtAirUnits;
        private JalvirixLabel jalvirixLabel1;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixButton b_discoverUnitsRtAir;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel17;
        public System.Windows.Forms.DataGridView dgv_indoorUnits;
        private JalvirixLabel jalvirixLabel16;
        public System.Windows.Forms.DataGridView dgv_outdoorUnits;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn cl_refId;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewButtonColumn cl_advancedInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ou_address;
        private System.Windows.Forms.DataGridViewButtonColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit_desc;
    }
}
