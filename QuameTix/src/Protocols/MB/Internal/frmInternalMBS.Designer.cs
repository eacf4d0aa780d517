namespace QuameTix.Protocols.MB.Internal
{
    partial class frmInternalMBS
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalMBS));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_RTUConfig = new System.Windows.Forms.Panel();
            this.label10 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.cb_stopBits = new ComboBoxEx();
            this.cb_parity = new ComboBoxEx();
            this.cb_dataBits = new ComboBoxEx();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.cb_dataType = new ComboBoxEx();
            this.cb_baudrate = new ComboBoxEx();
            this.label5 = new JalvirixLabel();
            this.cb_conType = new ComboBoxEx();
            this.label3 = new JalvirixLabel();
            this.rb_multipleSlave = new JalvirixRadioButton();
            this.rb_singleSlave = new JalvirixRadioButton();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.l_slaveNumber = new JalvirixLabel();
            this.nb_slaveNumber = new NumericBoxEx();
            this.p_TCPConfig = new System.Windows.Forms.Panel();
            this.metroLabel5 = new JalvirixLabel();
            this.label14 = new JalvirixLabel();
            this.nb_keepAlive = new NumericBoxEx();
            this.label9 = new JalvirixLabel();
            this.nb_tcpPort = new NumericBoxEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label4 = new JalvirixLabel();
            this.p_notification = new System.Windows.Forms.Panel();
            this.rb_updateAlways = new JalvirixRadioButton();
            this.rb_updateCOV = new JalvirixRadioButton();
            this.label13 = new JalvirixLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_byteOrder = new System.Windows.Forms.Panel();
            this.cb_byteOrder = new ComboBoxEx();
            this.label20 = new JalvirixLabel();
            this.p_addressMode = new System.Windows.Forms.Panel();
            this.cb_addressMode = new ComboBoxEx();
            this.metroLabel1 = new JalvirixLabel();
            this.p_tempSP = new System.Windows.Forms.Panel();
            this.cb_tempSetPoint = new ComboBoxEx();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.p_commLossTout = new System.Windows.Forms.Panel();
            this.metroLabel3 = new JalvirixLabel();
            this.nb_commLossTout = new NumericBoxEx();
            this.metroLabel2 = new JalvirixLabel();
            this.p_registerBase = new System.Windows.Forms.Panel();
            this.cb_baseRegister = new ComboBoxEx();
            this.metroLabel4 = new JalvirixLabel();
            this.p_slaveAddressingMode = new System.Windows.Forms.Panel();
            this.p_slaveNumber = new System.Windows.Forms.Panel();
            this.p_mbsArraySummary = new System.Windows.Forms.Panel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.dgv_slaves = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_mbsSummary = new System.Windows.Forms.Panel();
            this.cb_analogFormat = new ComboBoxEx();
            this.b_summary = new JalvirixButton();
            this.label15 = new JalvirixLabel();
            this.label16 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label17 = new JalvirixLabel();
            this.p_tempAmbient = new System.Windows.Forms.Panel();
            this.cb_tempSensorEnabled = new JalvirixCheckBox();
            this.lbl_tempAmbient = new JalvirixLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tt_internalMBS = new MetroFramework.Components.MetroToolTip();
            this.label1 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.cb_media = new ComboBoxEx();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_RTUConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNumber)).BeginInit();
            this.p_TCPConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.p_notification.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_byteOrder.SuspendLayout();
            this.p_addressMode.SuspendLayout();
            this.p_tempSP.SuspendLayout();
            this.p_commLossTout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_commLossTout)).BeginInit();
            this.p_registerBase.SuspendLayout();
            this.p_slaveAddressingMode.SuspendLayout();
            this.p_slaveNumber.SuspendLayout();
            this.p_mbsArraySummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_slaves)).BeginInit();
            this.p_mbsSummary.SuspendLayout();
            this.p_tempAmbient.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_internalMBS.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_internalMBS.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // p_RTUConfig
            // 
            resources.ApplyResources(this.p_RTUConfig, "p_RTUConfig");
            this.p_RTUConfig.Controls.Add(this.label10);
            this.p_RTUConfig.Controls.Add(this.label11);
            this.p_RTUConfig.Controls.Add(this.label12);
            this.p_RTUConfig.Controls.Add(this.cb_stopBits);
            this.p_RTUConfig.Controls.Add(this.cb_parity);
            this.p_RTUConfig.Controls.Add(this.cb_dataBits);
            this.p_RTUConfig.Controls.Add(this.label7);
            this.p_RTUConfig.Controls.Add(this.label6);
            this.p_RTUConfig.Controls.Add(this.cb_dataType);
            this.p_RTUConfig.Controls.Add(this.cb_baudrate);
            this.p_RTUConfig.Controls.Add(this.label5);
            this.p_RTUConfig.Controls.Add(this.cb_conType);
            this.p_RTUConfig.Controls.Add(this.panel2);
            this.p_RTUConfig.Controls.Add(this.label3);
            this.p_RTUConfig.Name = "p_RTUConfig";
            this.tt_internalMBS.SetToolTip(this.p_RTUConfig, resources.GetString("p_RTUConfig.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_internalMBS.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_internalMBS.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            this.tt_internalMBS.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // cb_stopBits
            // 
            resources.ApplyResources(this.cb_stopBits, "cb_stopBits");
            this.cb_stopBits.BackColor = System.Drawing.Color.White;
            this.cb_stopBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_stopBits.FormattingEnabled = true;
            this.cb_stopBits.GreyedBackColor = false;
            this.cb_stopBits.Highlighted = false;
            this.cb_stopBits.Items.AddRange(new object[] {
            resources.GetString("cb_stopBits.Items"),
            resources.GetString("cb_stopBits.Items1")});
            this.cb_stopBits.Name = "cb_stopBits";
            this.tt_internalMBS.SetToolTip(this.cb_stopBits, resources.GetString("cb_stopBits.ToolTip"));
            this.cb_stopBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_parity
            // 
            resources.ApplyResources(this.cb_parity, "cb_parity");
            this.cb_parity.BackColor = System.Drawing.Color.White;
            this.cb_parity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_parity.FormattingEnabled = true;
            this.cb_parity.GreyedBackColor = false;
            this.cb_parity.Highlighted = false;
            this.cb_parity.Items.AddRange(new object[] {
            resources.GetString("cb_parity.Items"),
            resources.GetString("cb_parity.Items1"),
            resources.GetString("cb_parity.Items2")});
            this.cb_parity.Name = "cb_parity";
            this.tt_internalMBS.SetToolTip(this.cb_parity, resources.GetString("cb_parity.ToolTip"));
            this.cb_parity.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_dataBits
            // 
            resources.ApplyResources(this.cb_dataBits, "cb_dataBits");
            this.cb_dataBits.BackColor = System.Drawing.Color.White;
            this.cb_dataBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataBits.FormattingEnabled = true;
            this.cb_dataBits.GreyedBackColor = false;
            this.cb_dataBits.Highlighted = false;
            this.cb_dataBits.Items.AddRange(new object[] {
            resources.GetString("cb_dataBits.Items"),
            resources.GetString("cb_dataBits.Items1")});
            this.cb_dataBits.Name = "cb_dataBits";
            this.tt_internalMBS.SetToolTip(this.cb_dataBits, resources.GetString("cb_dataBits.ToolTip"));
            this.cb_dataBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_internalMBS.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_internalMBS.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // cb_dataType
            // 
            resources.ApplyResources(this.cb_dataType, "cb_dataType");
            this.cb_dataType.BackColor = System.Drawing.Color.White;
            this.cb_dataType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataType.FormattingEnabled = true;
            this.cb_dataType.GreyedBackColor = false;
            this.cb_dataType.Highlighted = false;
            this.cb_dataType.Items.AddRange(new object[] {
            resources.GetString("cb_dataType.Items"),
            resources.GetString("cb_dataType.Items1"),
            resources.GetString("cb_dataType.Items2"),
            resources.GetString("cb_dataType.Items3")});
            this.cb_dataType.Name = "cb_dataType";
            this.tt_internalMBS.SetToolTip(this.cb_dataType, resources.GetString("cb_dataType.ToolTip"));
            this.cb_dataType.SelectedIndexChanged += new System.EventHandler(this.cb_dataType_SelectedIndexChanged);
            this.cb_dataType.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_baudrate
            // 
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.BackColor = System.Drawing.Color.White;
            this.cb_baudrate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.GreyedBackColor = false;
            this.cb_baudrate.Highlighted = false;
            this.cb_baudrate.Items.AddRange(new object[] {
            resources.GetString("cb_baudrate.Items"),
            resources.GetString("cb_baudrate.Items1"),
            resources.GetString("cb_baudrate.Items2"),
            resources.GetString("cb_baudrate.Items3"),
            resources.GetString("cb_baudrate.Items4"),
            resources.GetString("cb_baudrate.Items5"),
            resources.GetString("cb_baudrate.Items6"),
            resources.GetString("cb_baudrate.Items7")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.tt_internalMBS.SetToolTip(this.cb_baudrate, resources.GetString("cb_baudrate.ToolTip"));
            this.cb_baudrate.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_internalMBS.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // cb_conType
            // 
            resources.ApplyResources(this.cb_conType, "cb_conType");
            this.cb_conType.BackColor = System.Drawing.Color.White;
            this.cb_conType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_conType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_conType.FormattingEnabled = true;
            this.cb_conType.GreyedBackColor = false;
            this.cb_conType.Highlighted = false;
            this.cb_conType.Items.AddRange(new object[] {
            resources.GetString("cb_conType.Items"),
            resources.GetString("cb_conType.Items1")});
            this.cb_conType.Name = "cb_conType";
            this.tt_internalMBS.SetToolTip(this.cb_conType, resources.GetString("cb_conType.ToolTip"));
            this.cb_conType.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            this.tt_internalMBS.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // rb_multipleSlave
            // 
            resources.ApplyResources(this.rb_multipleSlave, "rb_multipleSlave");
            this.rb_multipleSlave.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_multipleSlave.Name = "rb_multipleSlave";
            this.tt_internalMBS.SetToolTip(this.rb_multipleSlave, resources.GetString("rb_multipleSlave.ToolTip"));
            this.rb_multipleSlave.UseVisualStyleBackColor = true;
            this.rb_multipleSlave.CheckedChanged += new System.EventHandler(this.rb_multipleSlave_CheckedChanged);
            // 
            // rb_singleSlave
            // 
            resources.ApplyResources(this.rb_singleSlave, "rb_singleSlave");
            this.rb_singleSlave.Checked = true;
            this.rb_singleSlave.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_singleSlave.Name = "rb_singleSlave";
            this.rb_singleSlave.TabStop = true;
            this.tt_internalMBS.SetToolTip(this.rb_singleSlave, resources.GetString("rb_singleSlave.ToolTip"));
            this.rb_singleSlave.UseVisualStyleBackColor = true;
            this.rb_singleSlave.CheckedChanged += new System.EventHandler(this.rb_singleSlave_CheckedChanged);
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            this.tt_internalMBS.SetToolTip(this.jalvirixLabel3, resources.GetString("jalvirixLabel3.ToolTip"));
            // 
            // l_slaveNumber
            // 
            resources.ApplyResources(this.l_slaveNumber, "l_slaveNumber");
            this.l_slaveNumber.ForeColor = System.Drawing.Color.Black;
            this.l_slaveNumber.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_slaveNumber.Name = "l_slaveNumber";
            this.tt_internalMBS.SetToolTip(this.l_slaveNumber, resources.GetString("l_slaveNumber.ToolTip"));
            // 
            // nb_slaveNumber
            // 
            resources.ApplyResources(this.nb_slaveNumber, "nb_slaveNumber");
            this.nb_slaveNumber.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_slaveNumber.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_slaveNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_slaveNumber.Name = "nb_slaveNumber";
            this.tt_internalMBS.SetToolTip(this.nb_slaveNumber, resources.GetString("nb_slaveNumber.ToolTip"));
            this.nb_slaveNumber.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_slaveNumber.ValueChanged += new System.EventHandler(this.nb_slaveNumber_ValueChanged);
            this.nb_slaveNumber.Validated += new System.EventHandler(this.control_Leave);
            // 
            // p_TCPConfig
            // 
            resources.ApplyResources(this.p_TCPConfig, "p_TCPConfig");
            this.p_TCPConfig.Controls.Add(this.metroLabel5);
            this.p_TCPConfig.Controls.Add(this.label14);
            this.p_TCPConfig.Controls.Add(this.nb_keepAlive);
            this.p_TCPConfig.Controls.Add(this.label9);
            this.p_TCPConfig.Controls.Add(this.nb_tcpPort);
            this.p_TCPConfig.Controls.Add(this.panel4);
            this.p_TCPConfig.Controls.Add(this.label4);
            this.p_TCPConfig.Name = "p_TCPConfig";
            this.tt_internalMBS.SetToolTip(this.p_TCPConfig, resources.GetString("p_TCPConfig.ToolTip"));
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            this.tt_internalMBS.SetToolTip(this.metroLabel5, resources.GetString("metroLabel5.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            this.tt_internalMBS.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // nb_keepAlive
            // 
            resources.ApplyResources(this.nb_keepAlive, "nb_keepAlive");
            this.nb_keepAlive.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_keepAlive.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.nb_keepAlive.Name = "nb_keepAlive";
            this.tt_internalMBS.SetToolTip(this.nb_keepAlive, resources.GetString("nb_keepAlive.ToolTip"));
            this.nb_keepAlive.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nb_keepAlive.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_internalMBS.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_tcpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_tcpPort.Name = "nb_tcpPort";
            this.tt_internalMBS.SetToolTip(this.nb_tcpPort, resources.GetString("nb_tcpPort.ToolTip"));
            this.nb_tcpPort.Value = new decimal(new int[] {
            47808,
            0,
            0,
            0});
            this.nb_tcpPort.ValueChanged += new System.EventHandler(this.nb_tcpPort_ValueChanged);
            this.nb_tcpPort.Validated += new System.EventHandler(this.control_Leave);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            this.tt_internalMBS.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            this.tt_internalMBS.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // p_notification
            // 
            resources.ApplyResources(this.p_notification, "p_notification");
            this.p_notification.Controls.Add(this.rb_updateAlways);
            this.p_notification.Controls.Add(this.rb_updateCOV);
            this.p_notification.Controls.Add(this.label13);
            this.p_notification.Name = "p_notification";
            this.tt_internalMBS.SetToolTip(this.p_notification, resources.GetString("p_notification.ToolTip"));
            // 
            // rb_updateAlways
            // 
            resources.ApplyResources(this.rb_updateAlways, "rb_updateAlways");
            this.rb_updateAlways.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateAlways.Name = "rb_updateAlways";
            this.tt_internalMBS.SetToolTip(this.rb_updateAlways, resources.GetString("rb_updateAlways.ToolTip"));
            this.rb_updateAlways.CheckedChanged += new System.EventHandler(this.rb_updateAlways_CheckedChanged);
            // 
            // rb_updateCOV
            // 
            resources.ApplyResources(this.rb_updateCOV, "rb_updateCOV");
            this.rb_updateCOV.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateCOV.Name = "rb_updateCOV";
            this.tt_internalMBS.SetToolTip(this.rb_updateCOV, resources.GetString("rb_updateCOV.ToolTip"));
            this.rb_updateCOV.CheckedChanged += new System.EventHandler(this.rb_updateCOV_CheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            this.tt_internalMBS.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_byteOrder);
            this.flowLayoutPanel1.Controls.Add(this.p_notification);
            this.flowLayoutPanel1.Controls.Add(this.p_addressMode);
            this.flowLayoutPanel1.Controls.Add(this.p_tempSP);
            this.flowLayoutPanel1.Controls.Add(this.p_commLossTout);
            this.flowLayoutPanel1.Controls.Add(this.p_registerBase);
            this.flowLayoutPanel1.Controls.Add(this.p_TCPConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_RTUConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_slaveAddressingMode);
            this.flowLayoutPanel1.Controls.Add(this.p_slaveNumber);
            this.flowLayoutPanel1.Controls.Add(this.p_mbsArraySummary);
            this.flowLayoutPanel1.Controls.Add(this.p_mbsSummary);
            this.flowLayoutPanel1.Controls.Add(this.p_tempAmbient);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_internalMBS.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // p_byteOrder
            // 
            resources.ApplyResources(this.p_byteOrder, "p_byteOrder");
            this.p_byteOrder.Controls.Add(this.cb_byteOrder);
            this.p_byteOrder.Controls.Add(this.label20);
            this.p_byteOrder.Name = "p_byteOrder";
            this.tt_internalMBS.SetToolTip(this.p_byteOrder, resources.GetString("p_byteOrder.ToolTip"));
            // 
            // cb_byteOrder
            // 
            resources.ApplyResources(this.cb_byteOrder, "cb_byteOrder");
            this.cb_byteOrder.BackColor = System.Drawing.Color.White;
            this.cb_byteOrder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_byteOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_byteOrder.FormattingEnabled = true;
            this.cb_byteOrder.GreyedBackColor = false;
            this.cb_byteOrder.Highlighted = false;
            this.cb_byteOrder.Items.AddRange(new object[] {
            resources.GetString("cb_byteOrder.Items"),
            resources.GetString("cb_byteOrder.Items1"),
            resources.GetString("cb_byteOrder.Items2"),
            resources.GetString("cb_byteOrder.Items3")});
            this.cb_byteOrder.Name = "cb_byteOrder";
            this.tt_internalMBS.SetToolTip(this.cb_byteOrder, resources.GetString("cb_byteOrder.ToolTip"));
            this.cb_byteOrder.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            this.tt_internalMBS.SetToolTip(this.label20, resources.GetString("label20.ToolTip"));
            // 
            // p_addressMode
            // 
            resources.ApplyResources(this.p_addressMode, "p_addressMode");
            this.p_addressMode.Controls.Add(this.cb_addressMode);
            this.p_addressMode.Controls.Add(this.metroLabel1);
            this.p_addressMode.Name = "p_addressMode";
            this.tt_internalMBS.SetToolTip(this.p_addressMode, resources.GetString("p_addressMode.ToolTip"));
            // 
            // cb_addressMode
            // 
            resources.ApplyResources(this.cb_addressMode, "cb_addressMode");
            this.cb_addressMode.BackColor = System.Drawing.Color.White;
            this.cb_addressMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_addressMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_addressMode.FormattingEnabled = true;
            this.cb_addressMode.GreyedBackColor = false;
            this.cb_addressMode.Highlighted = false;
            this.cb_addressMode.Items.AddRange(new object[] {
            resources.GetString("cb_addressMode.Items"),
            resources.GetString("cb_addressMode.Items1"),
            resources.GetString("cb_addressMode.Items2")});
            this.cb_addressMode.Name = "cb_addressMode";
            this.tt_internalMBS.SetToolTip(this.cb_addressMode, resources.GetString("cb_addressMode.ToolTip"));
            this.cb_addressMode.SelectedIndexChanged += new System.EventHandler(this.cb_addressMode_SelectedIndexChanged);
            this.cb_addressMode.Validating += new System.ComponentModel.CancelEventHandler(this.cb_addressMode_Validating);
            this.cb_addressMode.Validated += new System.EventHandler(this.cb_addressMode_Validated);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_internalMBS.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // p_tempSP
            // 
            resources.ApplyResources(this.p_tempSP, "p_tempSP");
            this.p_tempSP.Controls.Add(this.cb_tempSetPoint);
            this.p_tempSP.Controls.Add(this.jalvirixLabel2);
            this.p_tempSP.Name = "p_tempSP";
            this.tt_internalMBS.SetToolTip(this.p_tempSP, resources.GetString("p_tempSP.ToolTip"));
            // 
            // cb_tempSetPoint
            // 
            resources.ApplyResources(this.cb_tempSetPoint, "cb_tempSetPoint");
            this.cb_tempSetPoint.BackColor = System.Drawing.Color.White;
            this.cb_tempSetPoint.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_tempSetPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_tempSetPoint.FormattingEnabled = true;
            this.cb_tempSetPoint.GreyedBackColor = false;
            this.cb_tempSetPoint.Highlighted = false;
            this.cb_tempSetPoint.Items.AddRange(new object[] {
            resources.GetString("cb_tempSetPoint.Items"),
            resources.GetString("cb_tempSetPoint.Items1")});
            this.cb_tempSetPoint.Name = "cb_tempSetPoint";
            this.tt_internalMBS.SetToolTip(this.cb_tempSetPoint, resources.GetString("cb_tempSetPoint.ToolTip"));
            this.cb_tempSetPoint.SelectedIndexChanged += new System.EventHandler(this.cb_tempSetPoint_SelectedIndexChanged);
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            this.tt_internalMBS.SetToolTip(this.jalvirixLabel2, resources.GetString("jalvirixLabel2.ToolTip"));
            // 
            // p_commLossTout
            // 
            resources.ApplyResources(this.p_commLossTout, "p_commLossTout");
            this.p_commLossTout.Controls.Add(this.metroLabel3);
            this.p_commLossTout.Controls.Add(this.nb_commLossTout);
            this.p_commLossTout.Controls.Add(this.metroLabel2);
            this.p_commLossTout.Name = "p_commLossTout";
            this.tt_internalMBS.SetToolTip(this.p_commLossTout, resources.GetString("p_commLossTout.ToolTip"));
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            this.tt_internalMBS.SetToolTip(this.metroLabel3, resources.GetString("metroLabel3.ToolTip"));
            // 
            // nb_commLossTout
            // 
            resources.ApplyResources(this.nb_commLossTout, "nb_commLossTout");
            this.nb_commLossTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_commLossTout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.nb_commLossTout.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nb_commLossTout.Name = "nb_commLossTout";
            this.tt_internalMBS.SetToolTip(this.nb_commLossTout, resources.GetString("nb_commLossTout.ToolTip"));
            this.nb_commLossTout.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_commLossTout.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            this.tt_internalMBS.SetToolTip(this.metroLabel2, resources.GetString("metroLabel2.ToolTip"));
            // 
            // p_registerBase
            // 
            resources.ApplyResources(this.p_registerBase, "p_registerBase");
            this.p_registerBase.Controls.Add(this.cb_baseRegister);
            this.p_registerBase.Controls.Add(this.metroLabel4);
            this.p_registerBase.Name = "p_registerBase";
            this.tt_internalMBS.SetToolTip(this.p_registerBase, resources.GetString("p_registerBase.ToolTip"));
            // 
            // cb_baseRegister
            // 
            resources.ApplyResources(this.cb_baseRegister, "cb_baseRegister");
            this.cb_baseRegister.BackColor = System.Drawing.Color.White;
            this.cb_baseRegister.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_baseRegister.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_baseRegister.FormattingEnabled = true;
            this.cb_baseRegister.GreyedBackColor = false;
            this.cb_baseRegister.Highlighted = false;
            this.cb_baseRegister.Items.AddRange(new object[] {
            resources.GetString("cb_baseRegister.Items"),
            resources.GetString("cb_baseRegister.Items1")});
            this.cb_baseRegister.Name = "cb_baseRegister";
            this.tt_internalMBS.SetToolTip(this.cb_baseRegister, resources.GetString("cb_baseRegister.ToolTip"));
            this.cb_baseRegister.SelectedIndexChanged += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            this.tt_internalMBS.SetToolTip(this.metroLabel4, resources.GetString("metroLabel4.ToolTip"));
            // 
            // p_slaveAddressingMode
            // 
            resources.ApplyResources(this.p_slaveAddressingMode, "p_slaveAddressingMode");
            this.p_slaveAddressingMode.Controls.Add(this.rb_multipleSlave);
            this.p_slaveAddressingMode.Controls.Add(this.jalvirixLabel3);
            this.p_slaveAddressingMode.Controls.Add(this.rb_singleSlave);
            this.p_slaveAddressingMode.Name = "p_slaveAddressingMode";
            this.tt_internalMBS.SetToolTip(this.p_slaveAddressingMode, resources.GetString("p_slaveAddressingMode.ToolTip"));
            // 
            // p_slaveNumber
            // 
            resources.ApplyResources(this.p_slaveNumber, "p_slaveNumber");
            this.p_slaveNumber.Controls.Add(this.nb_slaveNumber);
            this.p_slaveNumber.Controls.Add(this.l_slaveNumber);
            this.p_slaveNumber.Name = "p_slaveNumber";
            this.tt_internalMBS.SetToolTip(this.p_slaveNumber, resources.GetString("p_slaveNumber.ToolTip"));
            // 
            // p_mbsArraySummary
            // 
            resources.ApplyResources(this.p_mbsArraySummary, "p_mbsArraySummary");
            this.p_mbsArraySummary.Controls.Add(this.jalvirixLabel4);
            this.p_mbsArraySummary.Controls.Add(this.dgv_slaves);
            this.p_mbsArraySummary.Name = "p_mbsArraySummary";
            this.tt_internalMBS.SetToolTip(this.p_mbsArraySummary, resources.GetString("p_mbsArraySummary.ToolTip"));
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            this.tt_internalMBS.SetToolTip(this.jalvirixLabel4, resources.GetString("jalvirixLabel4.ToolTip"));
            // 
            // dgv_slaves
            // 
            resources.ApplyResources(this.dgv_slaves, "dgv_slaves");
            this.dgv_slaves.AllowUserToAddRows = false;
            this.dgv_slaves.AllowUserToDeleteRows = false;
            this.dgv_slaves.AllowUserToResizeRows = false;
            this.dgv_slaves.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_slaves.BackgroundColor = System.Drawing.Color.White;
            this.dgv_slaves.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_slaves.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_slaves.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_slaves.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_slaves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_slaves.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_slaves.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_slaves.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_slaves.EnableHeadersVisualStyles = false;
            this.dgv_slaves.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_slaves.Name = "dgv_slaves";
            this.dgv_slaves.ReadOnly = true;
            this.dgv_slaves.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_slaves.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_slaves.RowHeadersVisible = false;
            this.dgv_slaves.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_slaves.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_slaves.RowTemplate.Height = 25;
            this.dgv_slaves.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_slaves.ShowCellToolTips = false;
            this.tt_internalMBS.SetToolTip(this.dgv_slaves, resources.GetString("dgv_slaves.ToolTip"));
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // p_mbsSummary
            // 
            resources.ApplyResources(this.p_mbsSummary, "p_mbsSummary");
            this.p_mbsSummary.Controls.Add(this.cb_analogFormat);
            this.p_mbsSummary.Controls.Add(this.b_summary);
            this.p_mbsSummary.Controls.Add(this.label15);
            this.p_mbsSummary.Controls.Add(this.label16);
            this.p_mbsSummary.Controls.Add(this.panel5);
            this.p_mbsSummary.Controls.Add(this.label17);
            this.p_mbsSummary.Name = "p_mbsSummary";
            this.tt_internalMBS.SetToolTip(this.p_mbsSummary, resources.GetString("p_mbsSummary.ToolTip"));
            // 
            // cb_analogFormat
            // 
            resources.ApplyResources(this.cb_analogFormat, "cb_analogFormat");
            this.cb_analogFormat.BackColor = System.Drawing.Color.White;
            this.cb_analogFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_analogFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_analogFormat.FormattingEnabled = true;
            this.cb_analogFormat.GreyedBackColor = false;
            this.cb_analogFormat.Highlighted = false;
            this.cb_analogFormat.Items.AddRange(new object[] {
            resources.GetString("cb_analogFormat.Items"),
            resources.GetString("cb_analogFormat.Items1")});
            this.cb_analogFormat.Name = "cb_analogFormat";
            this.tt_internalMBS.SetToolTip(this.cb_analogFormat, resources.GetString("cb_analogFormat.ToolTip"));
            this.cb_analogFormat.Validated += new System.EventHandler(this.control_Leave);
            // 
            // b_summary
            // 
            resources.ApplyResources(this.b_summary, "b_summary");
            this.b_summary.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_summary.Name = "b_summary";
            this.tt_internalMBS.SetToolTip(this.b_summary, resources.GetString("b_summary.ToolTip"));
            this.b_summary.Click += new System.EventHandler(this.b_summary_Click);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            this.tt_internalMBS.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            this.tt_internalMBS.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            this.panel5.Name = "panel5";
            this.tt_internalMBS.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.DimGray;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label17.Name = "label17";
            this.tt_internalMBS.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // p_tempAmbient
            // 
            resources.ApplyResources(this.p_tempAmbient, "p_tempAmbient");
            this.p_tempAmbient.Controls.Add(this.cb_tempSensorEnabled);
            this.p_tempAmbient.Controls.Add(this.lbl_tempAmbient);
            this.p_tempAmbient.Controls.Add(this.panel8);
            this.p_tempAmbient.Controls.Add(this.jalvirixLabel1);
            this.p_tempAmbient.Name = "p_tempAmbient";
            this.tt_internalMBS.SetToolTip(this.p_tempAmbient, resources.GetString("p_tempAmbient.ToolTip"));
            // 
            // cb_tempSensorEnabled
            // 
            resources.ApplyResources(this.cb_tempSensorEnabled, "cb_tempSensorEnabled");
            this.cb_tempSensorEnabled.Checked = true;
            this.cb_tempSensorEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_tempSensorEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_tempSensorEnabled.Name = "cb_tempSensorEnabled";
            this.tt_internalMBS.SetToolTip(this.cb_tempSensorEnabled, resources.GetString("cb_tempSensorEnabled.ToolTip"));
            this.cb_tempSensorEnabled.CheckedChanged += new System.EventHandler(this.TempSensor_Validated);
            this.cb_tempSensorEnabled.Validated += new System.EventHandler(this.TempSensor_Validated);
            // 
            // lbl_tempAmbient
            // 
            resources.ApplyResources(this.lbl_tempAmbient, "lbl_tempAmbient");
            this.lbl_tempAmbient.ForeColor = System.Drawing.Color.Black;
            this.lbl_tempAmbient.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lbl_tempAmbient.Name = "lbl_tempAmbient";
            this.tt_internalMBS.SetToolTip(this.lbl_tempAmbient, resources.GetString("lbl_tempAmbient.ToolTip"));
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            this.panel8.Name = "panel8";
            this.tt_internalMBS.SetToolTip(this.panel8, resources.GetString("panel8.ToolTip"));
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            this.tt_internalMBS.SetToolTip(this.jalvirixLabel1, resources.GetString("jalvirixLabel1.ToolTip"));
            // 
            // tt_internalMBS
            // 
            this.tt_internalMBS.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internalMBS.StyleManager = null;
            this.tt_internalMBS.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_internalMBS.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_internalMBS.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // cb_media
            // 
            resources.ApplyResources(this.cb_media, "cb_media");
            this.cb_media.BackColor = System.Drawing.Color.White;
            this.cb_media.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_media.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_media.FormattingEnabled = true;
            this.cb_media.GreyedBackColor = false;
            this.cb_media.Highlighted = false;
            this.cb_media.Items.AddRange(new object[] {
            resources.GetString("cb_media.Items"),
            resources.GetString("cb_media.Items1"),
            resources.GetString("cb_media.Items2")});
            this.cb_media.Name = "cb_media";
            this.tt_internalMBS.SetToolTip(this.cb_media, resources.GetString("cb_media.ToolTip"));
            this.cb_media.SelectedIndexChanged += new System.EventHandler(this.cb_media_SelectedIndexChanged);
            this.cb_media.Validated += new System.EventHandler(this.control_Leave);
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // frmInternalMBS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cb_media);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalMBS";
            this.tt_internalMBS.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmInternalMBS_Load);
            this.p_RTUConfig.ResumeLayout(false);
            this.p_RTUConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNumber)).EndInit();
            this.p_TCPConfig.ResumeLayout(false);
            this.p_TCPConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.p_notification.ResumeLayout(false);
            this.p_notification.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_byteOrder.ResumeLayout(false);
            this.p_byteOrder.PerformLayout();
            this.p_addressMode.ResumeLayout(false);
            this.p_addressMode.PerformLayout();
            this.p_tempSP.ResumeLayout(false);
            this.p_tempSP.PerformLayout();
            this.p_commLossTout.ResumeLayout(false);
            this.p_commLossTout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_commLossTout)).EndInit();
            this.p_registerBase.ResumeLayout(false);
            this.p_registerBase.PerformLayout();
            this.p_slaveAddressingMode.ResumeLayout(false);
            this.p_slaveAddressingMode.PerformLayout();
            this.p_slaveNumber.ResumeLayout(false);
            this.p_slaveNumber.PerformLayout();
            this.p_mbsArraySummary.ResumeLayout(false);
            this.p_mbsArraySummary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_slaves)).EndInit();
            this.p_mbsSummary.ResumeLayout(false);
            this.p_mbsSummary.PerformLayout();
            this.p_tempAmbient.ResumeLayout(false);
            this.p_tempAmbient.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected internal System.Windows.Forms.Panel p_tempSP;
        public ComboBoxEx cb_tempSetPoint;
        private JalvirixLabel jalvirixLabel2;
        protected internal System.Windows.Forms.Panel p_mbsArraySummary;
        private JalvirixLabel jalvirixLabel4;
        public System.Windows.Forms.DataGridView dgv_slaves;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        public JalvirixRadioButton rb_multipleSlave;
        public JalvirixRadioButton rb_singleSlave;
        private JalvirixLabel jalvirixLabel3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Panel p_slaveAddressingMode;
        private System.Windows.Forms.Panel p_slaveNumber;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixLabel label1;
        public ComboBoxEx cb_byteOrder;
        private JalvirixLabel label20;
        public ComboBoxEx cb_media;
        private JalvirixLabel label2;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label3;
        protected internal System.Windows.Forms.Panel p_RTUConfig;
        public ComboBoxEx cb_conType;
        protected internal System.Windows.Forms.Panel p_TCPConfig;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixLabel label4;
        public ComboBoxEx cb_dataType;
        public ComboBoxEx cb_baudrate;
        private JalvirixLabel label5;
        public NumericBoxEx nb_slaveNumber;
        private JalvirixLabel l_slaveNumber;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        private JalvirixLabel label9;
        public NumericBoxEx nb_tcpPort;
        public ComboBoxEx cb_stopBits;
        public ComboBoxEx cb_parity;
        public ComboBoxEx cb_dataBits;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        private JalvirixLabel label13;
        protected internal MetroFramework.Components.MetroToolTip tt_internalMBS;
        private JalvirixLabel label14;
        public NumericBoxEx nb_keepAlive;
        protected internal System.Windows.Forms.Panel p_notification;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected internal System.Windows.Forms.Panel p_byteOrder;
        protected internal System.Windows.Forms.Panel p_mbsSummary;
        private JalvirixLabel label16;
        protected internal System.Windows.Forms.Panel panel5;
        private JalvirixLabel label17;
        private JalvirixButton b_summary;
        public ComboBoxEx cb_analogFormat;
        protected internal System.Windows.Forms.Panel p_addressMode;
        public ComboBoxEx cb_addressMode;
        protected internal System.Windows.Forms.Panel p_commLossTout;
        public NumericBoxEx nb_commLossTout;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel3;
        protected internal System.Windows.Forms.Panel p_registerBase;
        public ComboBoxEx cb_baseRegister;
        private JalvirixLabel metroLabel4;
        private JalvirixLabel metroLabel1;
        private JalvirixLabel label15;
        public JalvirixRadioButton rb_updateAlways;
        public JalvirixRadioButton rb_updateCOV;
        private JalvirixLabel metroLabel5;
        private System.Windows.Forms.Panel p_tempAmbient;
        public JalvirixCheckBox cb_tempSensorEnabled;
        private JalvirixLabel lbl_tempAmbient;
        protected internal System.Windows.Forms.Panel panel8;
        private JalvirixLabel jalvirixLabel1;
    }
}
