namespace QuameTix
{
	partial class frmGatewaySelector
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGatewaySelector));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.p_gatewayImage = new System.Windows.Forms.Panel();
			this.img_gateway = new System.Windows.Forms.PictureBox();
			this.p_deviceModel = new System.Windows.Forms.Panel();
			this.cb_deviceModel = new ComboBoxEx();
			this.jalvirixLabel1 = new JalvirixLabel();
			this.p_gwInformation = new System.Windows.Forms.Panel();
			this.tb_gwInformation = new JalvirixTextBox();
			this.p_supportedLic = new System.Windows.Forms.Panel();
			this.jalvirixLabel2 = new JalvirixLabel();
			this.tb_supportedLic = new JalvirixTextBox();
			this.p_supportedOrderCod = new System.Windows.Forms.Panel();
			this.tb_supportedOrderCod = new System.Windows.Forms.TextBox();
			this.jalvirixLabel3 = new JalvirixLabel();
			this.p_selectTemplate = new System.Windows.Forms.Panel();
			this.tb_filter = new JalvirixTextBox();
			this.label4 = new JalvirixLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dgv_templates = new System.Windows.Forms.DataGridView();
			this.ch_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ch_external = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ch_description = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ch_compatibleDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.l_filter = new JalvirixLabel();
			this.p_selectProtocol = new System.Windows.Forms.Panel();
			this.flp_internal = new System.Windows.Forms.FlowLayoutPanel();
			this.b_internalBAC = new System.Windows.Forms.Button();
			this.b_internalKNX = new System.Windows.Forms.Button();
			this.b_internalMBS = new System.Windows.Forms.Button();
			this.b_internalASCII = new System.Windows.Forms.Button();
			this.b_internalI4B = new System.Windows.Forms.Button();
			this.b_internalWMP = new System.Windows.Forms.Button();
			this.label27 = new JalvirixLabel();
			this.panel8 = new System.Windows.Forms.Panel();
			this.label3 = new JalvirixLabel();
			this.tt_wizard = new MetroFramework.Components.MetroToolTip();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.flowLayoutPanel1.SuspendLayout();
			this.p_gatewayImage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.img_gateway)).BeginInit();
			this.p_deviceModel.SuspendLayout();
			this.p_gwInformation.SuspendLayout();
			this.p_supportedLic.SuspendLayout();
			this.p_supportedOrderCod.SuspendLayout();
			this.p_selectTemplate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).BeginInit();
			this.p_selectProtocol.SuspendLayout();
			this.flp_internal.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.p_gatewayImage);
			this.flowLayoutPanel1.Controls.Add(this.p_deviceModel);
			this.flowLayoutPanel1.Controls.Add(this.p_gwInformation);
			this.flowLayoutPanel1.Controls.Add(this.p_supportedLic);
			this.flowLayoutPanel1.Controls.Add(this.p_supportedOrderCod);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// p_gatewayImage
			// 
			this.p_gatewayImage.BackColor = System.Drawing.Color.White;
			this.p_gatewayImage.Controls.Add(this.img_gateway);
			resources.ApplyResources(this.p_gatewayImage, "p_gatewayImage");
			this.p_gatewayImage.Name = "p_gatewayImage";
			// 
			// img_gateway
			// 
			resources.ApplyResources(this.img_gateway, "img_gateway");
			this.img_gateway.Name = "img_gateway";
			this.img_gateway.TabStop = false;
			// 
			// p_deviceModel
			// 
			this.p_deviceModel.Controls.Add(this.cb_deviceModel);
			this.p_deviceModel.Controls.Add(this.jalvirixLabel1);
			resources.ApplyResources(this.p_deviceModel, "p_deviceModel");
			this.p_deviceModel.Name = "p_deviceModel";
			// 
			// cb_deviceModel
			// 
			this.cb_deviceModel.BackColor = System.Drawing.Color.White;
			this.cb_deviceModel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cb_deviceModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_deviceModel.FormattingEnabled = true;
			this.cb_deviceModel.GreyedBackColor = false;
			this.cb_deviceModel.Highlighted = false;
			this.cb_deviceModel.Items.AddRange(new object[] {
			resources.GetString("cb_deviceModel.Items"),
			resources.GetString("cb_deviceModel.Items1")});
			resources.ApplyResources(this.cb_deviceModel, "cb_deviceModel");
			this.cb_deviceModel.Name = "cb_deviceModel";
			this.cb_deviceModel.SelectedIndexChanged += new System.EventHandler(this.cb_deviceModel_SelectedIndexChanged);
			// 
			// jalvirixLabel1
			// 
			resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
			this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
			this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
			this.jalvirixLabel1.Name = "jalvirixLabel1";
			// 
			// p_gwInformation
			// 
			this.p_gwInformation.BackColor = System.Drawing.Color.White;
			this.p_gwInformation.Controls.Add(this.tb_gwInformation);
			resources.ApplyResources(this.p_gwInformation, "p_gwInformation");
			this.p_gwInformation.Name = "p_gwInformation";
			// 
			// tb_gwInformation
			// 
			resources.ApplyResources(this.tb_gwInformation, "tb_gwInformation");
			this.tb_gwInformation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.tb_gwInformation.JalvirixStyle = JalvirixTextBoxStyle.OEM;
			this.tb_gwInformation.Name = "tb_gwInformation";
			// 
			// p_supportedLic
			// 
			this.p_supportedLic.Controls.Add(this.jalvirixLabel2);
			this.p_supportedLic.Controls.Add(this.tb_supportedLic);
			resources.ApplyResources(this.p_supportedLic, "p_supportedLic");
			this.p_supportedLic.Name = "p_supportedLic";
			// 
			// jalvirixLabel2
			// 
			resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
			this.jalvirixLabel2.ForeColor = System.Drawing.Color.DimGray;
			this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Default;
			this.jalvirixLabel2.Name = "jalvirixLabel2";
			// 
			// tb_supportedLic
			// 
			this.tb_supportedLic.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.tb_supportedLic, "tb_supportedLic");
			this.tb_supportedLic.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.tb_supportedLic.JalvirixStyle = JalvirixTextBoxStyle.OEM;
			this.tb_supportedLic.Name = "tb_supportedLic";
			// 
			// p_supportedOrderCod
			// 
			this.p_supportedOrderCod.Controls.Add(this.tb_supportedOrderCod);
			this.p_supportedOrderCod.Controls.Add(this.jalvirixLabel3);
			resources.ApplyResources(this.p_supportedOrderCod, "p_supportedOrderCod");
			this.p_supportedOrderCod.Name = "p_supportedOrderCod";
			// 
			// tb_supportedOrderCod
			// 
			this.tb_supportedOrderCod.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.tb_supportedOrderCod, "tb_supportedOrderCod");
			this.tb_supportedOrderCod.Name = "tb_supportedOrderCod";
			// 
			// jalvirixLabel3
			// 
			resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
			this.jalvirixLabel3.ForeColor = System.Drawing.Color.DimGray;
			this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Default;
			this.jalvirixLabel3.Name = "jalvirixLabel3";
			// 
			// p_selectTemplate
			// 
			resources.ApplyResources(this.p_selectTemplate, "p_selectTemplate");
			this.p_selectTemplate.Controls.Add(this.tb_filter);
			this.p_selectTemplate.Controls.Add(this.flowLayoutPanel1);
			this.p_selectTemplate.Controls.Add(this.label4);
			this.p_selectTemplate.Controls.Add(this.panel1);
			this.p_selectTemplate.Controls.Add(this.dgv_templates);
			this.p_selectTemplate.Controls.Add(this.l_filter);
			this.p_selectTemplate.Name = "p_selectTemplate";
			// 
			// tb_filter
			// 
			resources.ApplyResources(this.tb_filter, "tb_filter");
			this.tb_filter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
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
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.LightGray;
			this.panel1.Name = "panel1";
			// 
			// dgv_templates
			// 
			this.dgv_templates.AllowUserToAddRows = false;
			this.dgv_templates.AllowUserToDeleteRows = false;
			this.dgv_templates.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dgv_templates, "dgv_templates");
			this.dgv_templates.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgv_templates.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.dgv_templates.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgv_templates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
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
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(17)))), ((int)(((byte)(17)))));
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_templates.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgv_templates.EnableHeadersVisualStyles = false;
			this.dgv_templates.GridColor = System.Drawing.SystemColors.ControlLight;
			this.dgv_templates.MultiSelect = false;
			this.dgv_templates.Name = "dgv_templates";
			this.dgv_templates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(170)))), ((int)(((byte)(173)))));
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_templates.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgv_templates.RowHeadersVisible = false;
			this.dgv_templates.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
			this.dgv_templates.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgv_templates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgv_templates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_templates_CellDoubleClick);
			this.dgv_templates.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgv_templates_RowStateChanged);
			this.dgv_templates.SelectionChanged += new System.EventHandler(this.dgv_templates_SelectionChanged);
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
			// l_filter
			// 
			resources.ApplyResources(this.l_filter, "l_filter");
			this.l_filter.ForeColor = System.Drawing.Color.Black;
			this.l_filter.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_filter.Name = "l_filter";
			// 
			// p_selectProtocol
			// 
			resources.ApplyResources(this.p_selectProtocol, "p_selectProtocol");
			this.p_selectProtocol.Controls.Add(this.flp_internal);
			this.p_selectProtocol.Controls.Add(this.label27);
			this.p_selectProtocol.Controls.Add(this.panel8);
			this.p_selectProtocol.Name = "p_selectProtocol";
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
			// b_internalBAC
			// 
			resources.ApplyResources(this.b_internalBAC, "b_internalBAC");
			this.b_internalBAC.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalBAC.FlatAppearance.BorderSize = 0;
			this.b_internalBAC.Name = "b_internalBAC";
			this.b_internalBAC.TabStop = false;
			this.b_internalBAC.UseVisualStyleBackColor = true;
			this.b_internalBAC.Click += new System.EventHandler(this.b_internalBAC_Click);
			// 
			// b_internalKNX
			// 
			resources.ApplyResources(this.b_internalKNX, "b_internalKNX");
			this.b_internalKNX.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalKNX.FlatAppearance.BorderSize = 0;
			this.b_internalKNX.Name = "b_internalKNX";
			this.b_internalKNX.TabStop = false;
			this.b_internalKNX.UseVisualStyleBackColor = true;
			this.b_internalKNX.Click += new System.EventHandler(this.b_internalKNX_Click);
			// 
			// b_internalMBS
			// 
			resources.ApplyResources(this.b_internalMBS, "b_internalMBS");
			this.b_internalMBS.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalMBS.FlatAppearance.BorderSize = 0;
			this.b_internalMBS.Name = "b_internalMBS";
			this.b_internalMBS.TabStop = false;
			this.b_internalMBS.UseVisualStyleBackColor = true;
			this.b_internalMBS.Click += new System.EventHandler(this.b_internalMBS_Click);
			// 
			// b_internalASCII
			// 
			this.b_internalASCII.BackgroundImage = global::QuameTix.Properties.Resources.ASCII_RGB;
			resources.ApplyResources(this.b_internalASCII, "b_internalASCII");
			this.b_internalASCII.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalASCII.FlatAppearance.BorderSize = 0;
			this.b_internalASCII.Name = "b_internalASCII";
			this.b_internalASCII.TabStop = false;
			this.b_internalASCII.UseVisualStyleBackColor = true;
			this.b_internalASCII.Click += new System.EventHandler(this.b_internalASCII_Click);
			// 
			// b_internalI4B
			// 
			resources.ApplyResources(this.b_internalI4B, "b_internalI4B");
			this.b_internalI4B.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalI4B.FlatAppearance.BorderSize = 0;
			this.b_internalI4B.Name = "b_internalI4B";
			this.b_internalI4B.TabStop = false;
			this.b_internalI4B.UseVisualStyleBackColor = true;
			this.b_internalI4B.Click += new System.EventHandler(this.b_internalI4B_Click);
			// 
			// b_internalWMP
			// 
			this.b_internalWMP.BackgroundImage = global::QuameTix.Properties.Resources.Logo_WMP;
			resources.ApplyResources(this.b_internalWMP, "b_internalWMP");
			this.b_internalWMP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
			this.b_internalWMP.FlatAppearance.BorderSize = 0;
			this.b_internalWMP.Name = "b_internalWMP";
			this.b_internalWMP.TabStop = false;
			this.b_internalWMP.UseVisualStyleBackColor = true;
			this.b_internalWMP.Click += new System.EventHandler(this.b_internalWMP_Click);
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.ForeColor = System.Drawing.Color.DimGray;
			this.label27.JalvirixStyle = JalvirixLabelStyle.Title;
			this.label27.Name = "label27";
			// 
			// panel8
			// 
			resources.ApplyResources(this.panel8, "panel8");
			this.panel8.BackColor = System.Drawing.Color.LightGray;
			this.panel8.Name = "panel8";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.ForeColor = System.Drawing.Color.DimGray;
			this.label3.JalvirixStyle = JalvirixLabelStyle.Default;
			this.label3.Name = "label3";
			// 
			// tt_wizard
			// 
			this.tt_wizard.Style = MetroFramework.MetroColorStyle.Teal;
			this.tt_wizard.StyleManager = null;
			this.tt_wizard.Theme = MetroFramework.MetroThemeStyle.Light;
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
			this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle6;
			resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			// 
			// frmGatewaySelector
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label3);
			this.Controls.Add(this.p_selectTemplate);
			this.Controls.Add(this.p_selectProtocol);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmGatewaySelector";
			this.Load += new System.EventHandler(this.frmGatewaySelector_Load);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.p_gatewayImage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.img_gateway)).EndInit();
			this.p_deviceModel.ResumeLayout(false);
			this.p_deviceModel.PerformLayout();
			this.p_gwInformation.ResumeLayout(false);
			this.p_gwInformation.PerformLayout();
			this.p_supportedLic.ResumeLayout(false);
			this.p_supportedLic.PerformLayout();
			this.p_supportedOrderCod.ResumeLayout(false);
			this.p_supportedOrderCod.PerformLayout();
			this.p_selectTemplate.ResumeLayout(false);
			this.p_selectTemplate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgv_templates)).EndInit();
			this.p_selectProtocol.ResumeLayout(false);
			this.p_selectProtocol.PerformLayout();
			this.flp_internal.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel p_selectTemplate;
		private JalvirixTextBox tb_filter;
		private JalvirixLabel label4;
		protected internal System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.DataGridView dgv_templates;
		private JalvirixLabel l_filter;
		private System.Windows.Forms.Panel p_selectProtocol;
		private System.Windows.Forms.FlowLayoutPanel flp_internal;
		protected internal System.Windows.Forms.Button b_internalBAC;
		protected internal System.Windows.Forms.Button b_internalKNX;
		protected internal System.Windows.Forms.Button b_internalMBS;
		protected internal System.Windows.Forms.Button b_internalASCII;
		protected internal System.Windows.Forms.Button b_internalI4B;
		protected internal System.Windows.Forms.Button b_internalWMP;
		private JalvirixLabel label27;
		protected internal System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.DataGridViewTextBoxColumn ch_count;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn ch_external;
		private System.Windows.Forms.DataGridViewTextBoxColumn ch_description;
		private System.Windows.Forms.DataGridViewTextBoxColumn ch_compatibleDevice;
		private System.Windows.Forms.Panel p_gatewayImage;
		private System.Windows.Forms.Panel p_deviceModel;
		private JalvirixLabel jalvirixLabel1;
		private System.Windows.Forms.Panel p_gwInformation;
		private System.Windows.Forms.Panel p_supportedLic;
		private System.Windows.Forms.Panel p_supportedOrderCod;
		private ComboBoxEx cb_deviceModel;
		private System.Windows.Forms.PictureBox img_gateway;
		private JalvirixTextBox tb_supportedLic;
		private JalvirixTextBox tb_gwInformation;
		private JalvirixLabel label3;
		private JalvirixLabel jalvirixLabel2;
		private JalvirixLabel jalvirixLabel3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private MetroFramework.Components.MetroToolTip tt_wizard;
		private System.Windows.Forms.TextBox tb_supportedOrderCod;
	}
}
