namespace QuameTix.Forms.EnergyMeters
{
    partial class frmEnergyMeterConf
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEnergyMeterConf));
            this.p_energyMetersConf = new System.Windows.Forms.Panel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.p_meterConfig = new System.Windows.Forms.Panel();
            this.metroLabel4 = new JalvirixLabel();
            this.cb_readFunction = new ComboBoxEx();
            this.nb_port = new NumericBoxEx();
            this.nb_register = new NumericBoxEx();
            this.metroLabel14 = new JalvirixLabel();
            this.nb_slaveNum = new NumericBoxEx();
            this.cb_byteOrder = new ComboBoxEx();
            this.metroLabel13 = new JalvirixLabel();
            this.metroLabel12 = new JalvirixLabel();
            this.cb_format = new ComboBoxEx();
            this.metroLabel11 = new JalvirixLabel();
            this.cb_dataLength = new ComboBoxEx();
            this.metroLabel10 = new JalvirixLabel();
            this.metroLabel9 = new JalvirixLabel();
            this.metroLabel7 = new JalvirixLabel();
            this.metroLabel2 = new JalvirixLabel();
            this.tb_ipAddress = new JalvirixTextBox();
            this.cb_units = new ComboBoxEx();
            this.p_advConfig = new System.Windows.Forms.Panel();
            this.label29 = new JalvirixLabel();
            this.nb_tcpRxTimeout = new NumericBoxEx();
            this.label30 = new JalvirixLabel();
            this.nb_tcpConnTimeout = new NumericBoxEx();
            this.nb_tcpTimeInterFrame = new NumericBoxEx();
            this.nb_tcpRetryTimeout = new NumericBoxEx();
            this.label28 = new JalvirixLabel();
            this.label22 = new JalvirixLabel();
            this.l_tcpRxTimeout = new JalvirixLabel();
            this.label19 = new JalvirixLabel();
            this.label26 = new JalvirixLabel();
            this.nb_tcpTimeInterFrameSlave = new NumericBoxEx();
            this.label27 = new JalvirixLabel();
            this.label25 = new JalvirixLabel();
            this.label24 = new JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.metroLabel3 = new JalvirixLabel();
            this.p_binaryConfig = new System.Windows.Forms.Panel();
            this.nb_consRefreshTime = new NumericBoxEx();
            this.nb_pulseWidth = new NumericBoxEx();
            this.nb_pulseMeasurement = new NumericBoxEx();
            this.jalvirixLabel9 = new JalvirixLabel();
            this.jalvirixLabel8 = new JalvirixLabel();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.cb_trigger = new ComboBoxEx();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.tb_idxBinaryInput = new JalvirixTextBox();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cb_meterSelected = new ComboBoxEx();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.l_meterTitle = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label10 = new JalvirixLabel();
            this.tb_description = new JalvirixTextBox();
            this.tt_meters = new MetroFramework.Components.MetroToolTip();
            this.p_energyMetersConf.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.p_meterConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_register)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNum)).BeginInit();
            this.p_advConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).BeginInit();
            this.p_binaryConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_consRefreshTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pulseWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pulseMeasurement)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_energyMetersConf
            // 
            resources.ApplyResources(this.p_energyMetersConf, "p_energyMetersConf");
            this.p_energyMetersConf.Controls.Add(this.b_cancel);
            this.p_energyMetersConf.Controls.Add(this.b_save);
            this.p_energyMetersConf.Controls.Add(this.tableLayoutPanel1);
            this.p_energyMetersConf.Controls.Add(this.panel1);
            this.p_energyMetersConf.Controls.Add(this.l_meterTitle);
            this.p_energyMetersConf.Controls.Add(this.panel4);
            this.p_energyMetersConf.Controls.Add(this.label10);
            this.p_energyMetersConf.Controls.Add(this.tb_description);
            this.p_energyMetersConf.Name = "p_energyMetersConf";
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
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.p_advConfig, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.p_binaryConfig, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.p_meterConfig, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // p_meterConfig
            // 
            this.p_meterConfig.Controls.Add(this.metroLabel4);
            this.p_meterConfig.Controls.Add(this.cb_readFunction);
            this.p_meterConfig.Controls.Add(this.nb_port);
            this.p_meterConfig.Controls.Add(this.nb_register);
            this.p_meterConfig.Controls.Add(this.metroLabel14);
            this.p_meterConfig.Controls.Add(this.nb_slaveNum);
            this.p_meterConfig.Controls.Add(this.cb_byteOrder);
            this.p_meterConfig.Controls.Add(this.metroLabel13);
            this.p_meterConfig.Controls.Add(this.metroLabel12);
            this.p_meterConfig.Controls.Add(this.cb_format);
            this.p_meterConfig.Controls.Add(this.metroLabel11);
            this.p_meterConfig.Controls.Add(this.cb_dataLength);
            this.p_meterConfig.Controls.Add(this.metroLabel10);
            this.p_meterConfig.Controls.Add(this.metroLabel9);
            this.p_meterConfig.Controls.Add(this.metroLabel7);
            this.p_meterConfig.Controls.Add(this.metroLabel2);
            this.p_meterConfig.Controls.Add(this.tb_ipAddress);
            this.p_meterConfig.Controls.Add(this.cb_units);
            resources.ApplyResources(this.p_meterConfig, "p_meterConfig");
            this.p_meterConfig.Name = "p_meterConfig";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // cb_readFunction
            // 
            this.cb_readFunction.BackColor = System.Drawing.Color.White;
            this.cb_readFunction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_readFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_readFunction, "cb_readFunction");
            this.cb_readFunction.FormattingEnabled = true;
            this.cb_readFunction.GreyedBackColor = false;
            this.cb_readFunction.Items.AddRange(new object[] {
            resources.GetString("cb_readFunction.Items"),
            resources.GetString("cb_readFunction.Items1")});
            this.cb_readFunction.Name = "cb_readFunction";
            this.cb_readFunction.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // nb_port
            // 
            resources.ApplyResources(this.nb_port, "nb_port");
            this.nb_port.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_port.Name = "nb_port";
            this.nb_port.Value = new decimal(new int[] {
            502,
            0,
            0,
            0});
            this.nb_port.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // nb_register
            // 
            resources.ApplyResources(this.nb_register, "nb_register");
            this.nb_register.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_register.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_register.Name = "nb_register";
            this.nb_register.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nb_register.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // metroLabel14
            // 
            resources.ApplyResources(this.metroLabel14, "metroLabel14");
            this.metroLabel14.ForeColor = System.Drawing.Color.Black;
            this.metroLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel14.Name = "metroLabel14";
            // 
            // nb_slaveNum
            // 
            resources.ApplyResources(this.nb_slaveNum, "nb_slaveNum");
            this.nb_slaveNum.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_slaveNum.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.nb_slaveNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_slaveNum.Name = "nb_slaveNum";
            this.nb_slaveNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_slaveNum.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // cb_byteOrder
            // 
            this.cb_byteOrder.BackColor = System.Drawing.Color.White;
            this.cb_byteOrder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_byteOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_byteOrder, "cb_byteOrder");
            this.cb_byteOrder.FormattingEnabled = true;
            this.cb_byteOrder.GreyedBackColor = false;
            this.cb_byteOrder.Items.AddRange(new object[] {
            resources.GetString("cb_byteOrder.Items"),
            resources.GetString("cb_byteOrder.Items1"),
            resources.GetString("cb_byteOrder.Items2"),
            resources.GetString("cb_byteOrder.Items3")});
            this.cb_byteOrder.Name = "cb_byteOrder";
            this.cb_byteOrder.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // metroLabel13
            // 
            resources.ApplyResources(this.metroLabel13, "metroLabel13");
            this.metroLabel13.ForeColor = System.Drawing.Color.Black;
            this.metroLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel13.Name = "metroLabel13";
            // 
            // metroLabel12
            // 
            resources.ApplyResources(this.metroLabel12, "metroLabel12");
            this.metroLabel12.ForeColor = System.Drawing.Color.Black;
            this.metroLabel12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel12.Name = "metroLabel12";
            // 
            // cb_format
            // 
            this.cb_format.BackColor = System.Drawing.Color.White;
            this.cb_format.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_format, "cb_format");
            this.cb_format.FormattingEnabled = true;
            this.cb_format.GreyedBackColor = false;
            this.cb_format.Items.AddRange(new object[] {
            resources.GetString("cb_format.Items"),
            resources.GetString("cb_format.Items1"),
            resources.GetString("cb_format.Items2"),
            resources.GetString("cb_format.Items3")});
            this.cb_format.Name = "cb_format";
            this.cb_format.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // metroLabel11
            // 
            resources.ApplyResources(this.metroLabel11, "metroLabel11");
            this.metroLabel11.ForeColor = System.Drawing.Color.Black;
            this.metroLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel11.Name = "metroLabel11";
            // 
            // cb_dataLength
            // 
            this.cb_dataLength.BackColor = System.Drawing.Color.White;
            this.cb_dataLength.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_dataLength, "cb_dataLength");
            this.cb_dataLength.FormattingEnabled = true;
            this.cb_dataLength.GreyedBackColor = false;
            this.cb_dataLength.Items.AddRange(new object[] {
            resources.GetString("cb_dataLength.Items"),
            resources.GetString("cb_dataLength.Items1"),
            resources.GetString("cb_dataLength.Items2")});
            this.cb_dataLength.Name = "cb_dataLength";
            this.cb_dataLength.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // metroLabel10
            // 
            resources.ApplyResources(this.metroLabel10, "metroLabel10");
            this.metroLabel10.ForeColor = System.Drawing.Color.Black;
            this.metroLabel10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel10.Name = "metroLabel10";
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.ForeColor = System.Drawing.Color.Black;
            this.metroLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel9.Name = "metroLabel9";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.Black;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // tb_ipAddress
            // 
            resources.ApplyResources(this.tb_ipAddress, "tb_ipAddress");
            this.tb_ipAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_ipAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_ipAddress.Name = "tb_ipAddress";
            this.tb_ipAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tb_ipAddress_Validating);
            this.tb_ipAddress.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // cb_units
            // 
            this.cb_units.BackColor = System.Drawing.Color.White;
            this.cb_units.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_units.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_units, "cb_units");
            this.cb_units.FormattingEnabled = true;
            this.cb_units.GreyedBackColor = false;
            this.cb_units.Items.AddRange(new object[] {
            resources.GetString("cb_units.Items"),
            resources.GetString("cb_units.Items1")});
            this.cb_units.Name = "cb_units";
            this.cb_units.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // p_advConfig
            // 
            this.p_advConfig.Controls.Add(this.label29);
            this.p_advConfig.Controls.Add(this.nb_tcpRxTimeout);
            this.p_advConfig.Controls.Add(this.label30);
            this.p_advConfig.Controls.Add(this.nb_tcpConnTimeout);
            this.p_advConfig.Controls.Add(this.nb_tcpTimeInterFrame);
            this.p_advConfig.Controls.Add(this.nb_tcpRetryTimeout);
            this.p_advConfig.Controls.Add(this.label28);
            this.p_advConfig.Controls.Add(this.label22);
            this.p_advConfig.Controls.Add(this.l_tcpRxTimeout);
            this.p_advConfig.Controls.Add(this.label19);
            this.p_advConfig.Controls.Add(this.label26);
            this.p_advConfig.Controls.Add(this.nb_tcpTimeInterFrameSlave);
            this.p_advConfig.Controls.Add(this.label27);
            this.p_advConfig.Controls.Add(this.label25);
            this.p_advConfig.Controls.Add(this.label24);
            this.p_advConfig.Controls.Add(this.panel3);
            this.p_advConfig.Controls.Add(this.metroLabel3);
            resources.ApplyResources(this.p_advConfig, "p_advConfig");
            this.p_advConfig.Name = "p_advConfig";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.Black;
            this.label29.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // nb_tcpRxTimeout
            // 
            resources.ApplyResources(this.nb_tcpRxTimeout, "nb_tcpRxTimeout");
            this.nb_tcpRxTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRxTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpRxTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpRxTimeout.Name = "nb_tcpRxTimeout";
            this.nb_tcpRxTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.ForeColor = System.Drawing.Color.Black;
            this.label30.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label30.Name = "label30";
            // 
            // nb_tcpConnTimeout
            // 
            resources.ApplyResources(this.nb_tcpConnTimeout, "nb_tcpConnTimeout");
            this.nb_tcpConnTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpConnTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpConnTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpConnTimeout.Name = "nb_tcpConnTimeout";
            this.nb_tcpConnTimeout.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            // 
            // nb_tcpTimeInterFrame
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrame, "nb_tcpTimeInterFrame");
            this.nb_tcpTimeInterFrame.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrame.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrame.Name = "nb_tcpTimeInterFrame";
            this.nb_tcpTimeInterFrame.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // nb_tcpRetryTimeout
            // 
            resources.ApplyResources(this.nb_tcpRetryTimeout, "nb_tcpRetryTimeout");
            this.nb_tcpRetryTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRetryTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpRetryTimeout.Name = "nb_tcpRetryTimeout";
            this.nb_tcpRetryTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label22.Name = "label22";
            // 
            // l_tcpRxTimeout
            // 
            resources.ApplyResources(this.l_tcpRxTimeout, "l_tcpRxTimeout");
            this.l_tcpRxTimeout.ForeColor = System.Drawing.Color.Black;
            this.l_tcpRxTimeout.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_tcpRxTimeout.Name = "l_tcpRxTimeout";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // nb_tcpTimeInterFrameSlave
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrameSlave, "nb_tcpTimeInterFrameSlave");
            this.nb_tcpTimeInterFrameSlave.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrameSlave.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrameSlave.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrameSlave.Name = "nb_tcpTimeInterFrameSlave";
            this.nb_tcpTimeInterFrameSlave.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // p_binaryConfig
            // 
            this.p_binaryConfig.Controls.Add(this.nb_consRefreshTime);
            this.p_binaryConfig.Controls.Add(this.nb_pulseWidth);
            this.p_binaryConfig.Controls.Add(this.nb_pulseMeasurement);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel9);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel8);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel7);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel6);
            this.p_binaryConfig.Controls.Add(this.cb_trigger);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel5);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel4);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel3);
            this.p_binaryConfig.Controls.Add(this.tb_idxBinaryInput);
            this.p_binaryConfig.Controls.Add(this.jalvirixLabel2);
            resources.ApplyResources(this.p_binaryConfig, "p_binaryConfig");
            this.p_binaryConfig.Name = "p_binaryConfig";
            // 
            // nb_consRefreshTime
            // 
            resources.ApplyResources(this.nb_consRefreshTime, "nb_consRefreshTime");
            this.nb_consRefreshTime.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_consRefreshTime.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_consRefreshTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_consRefreshTime.Name = "nb_consRefreshTime";
            this.nb_consRefreshTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_consRefreshTime.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // nb_pulseWidth
            // 
            resources.ApplyResources(this.nb_pulseWidth, "nb_pulseWidth");
            this.nb_pulseWidth.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_pulseWidth.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_pulseWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_pulseWidth.Name = "nb_pulseWidth";
            this.nb_pulseWidth.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nb_pulseWidth.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // nb_pulseMeasurement
            // 
            this.nb_pulseMeasurement.DecimalPlaces = 4;
            resources.ApplyResources(this.nb_pulseMeasurement, "nb_pulseMeasurement");
            this.nb_pulseMeasurement.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_pulseMeasurement.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nb_pulseMeasurement.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nb_pulseMeasurement.Name = "nb_pulseMeasurement";
            this.nb_pulseMeasurement.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_pulseMeasurement.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(this.jalvirixLabel9, "jalvirixLabel9");
            this.jalvirixLabel9.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(this.jalvirixLabel8, "jalvirixLabel8");
            this.jalvirixLabel8.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // cb_trigger
            // 
            this.cb_trigger.BackColor = System.Drawing.Color.White;
            this.cb_trigger.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_trigger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_trigger, "cb_trigger");
            this.cb_trigger.FormattingEnabled = true;
            this.cb_trigger.GreyedBackColor = false;
            this.cb_trigger.Items.AddRange(new object[] {
            resources.GetString("cb_trigger.Items"),
            resources.GetString("cb_trigger.Items1")});
            this.cb_trigger.Name = "cb_trigger";
            this.cb_trigger.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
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
            // tb_idxBinaryInput
            // 
            resources.ApplyResources(this.tb_idxBinaryInput, "tb_idxBinaryInput");
            this.tb_idxBinaryInput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_idxBinaryInput.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_idxBinaryInput.Name = "tb_idxBinaryInput";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cb_meterSelected);
            this.panel1.Controls.Add(this.jalvirixLabel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cb_meterSelected
            // 
            this.cb_meterSelected.BackColor = System.Drawing.Color.White;
            this.cb_meterSelected.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_meterSelected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_meterSelected.FormattingEnabled = true;
            this.cb_meterSelected.GreyedBackColor = false;
            resources.ApplyResources(this.cb_meterSelected, "cb_meterSelected");
            this.cb_meterSelected.Name = "cb_meterSelected";
            this.cb_meterSelected.SelectedIndexChanged += new System.EventHandler(this.cb_meterSelected_SelectedIndexChanged);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // l_meterTitle
            // 
            resources.ApplyResources(this.l_meterTitle, "l_meterTitle");
            this.l_meterTitle.ForeColor = System.Drawing.Color.DimGray;
            this.l_meterTitle.JalvirixStyle = JalvirixLabelStyle.Title;
            this.l_meterTitle.Name = "l_meterTitle";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // tb_description
            // 
            resources.ApplyResources(this.tb_description, "tb_description");
            this.tb_description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_description.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_description.Name = "tb_description";
            this.tb_description.Validated += new System.EventHandler(this.MeterControlValidated);
            // 
            // tt_meters
            // 
            this.tt_meters.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_meters.StyleManager = null;
            this.tt_meters.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmEnergyMeterConf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_energyMetersConf);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmEnergyMeterConf";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmEnergyMeterConf_Load);
            this.p_energyMetersConf.ResumeLayout(false);
            this.p_energyMetersConf.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.p_meterConfig.ResumeLayout(false);
            this.p_meterConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_register)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNum)).EndInit();
            this.p_advConfig.ResumeLayout(false);
            this.p_advConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).EndInit();
            this.p_binaryConfig.ResumeLayout(false);
            this.p_binaryConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_consRefreshTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pulseWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pulseMeasurement)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel p_energyMetersConf;
        private System.Windows.Forms.Panel panel1;
        private JalvirixLabel jalvirixLabel1;
        private ComboBoxEx cb_meterSelected;
        protected internal System.Windows.Forms.Panel p_advConfig;
        protected internal JalvirixLabel label29;
        private NumericBoxEx nb_tcpRxTimeout;
        protected internal JalvirixLabel label30;
        private NumericBoxEx nb_tcpConnTimeout;
        private NumericBoxEx nb_tcpTimeInterFrame;
        private NumericBoxEx nb_tcpRetryTimeout;
        protected internal JalvirixLabel label28;
        protected internal JalvirixLabel label22;
        protected internal JalvirixLabel l_tcpRxTimeout;
        protected internal JalvirixLabel label19;
        protected internal JalvirixLabel label26;
        private NumericBoxEx nb_tcpTimeInterFrameSlave;
        protected internal JalvirixLabel label27;
        protected internal JalvirixLabel label25;
        protected internal JalvirixLabel label24;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel metroLabel3;
        protected internal System.Windows.Forms.Panel p_meterConfig;
        protected internal JalvirixLabel metroLabel4;
        public ComboBoxEx cb_readFunction;
        private NumericBoxEx nb_port;
        private NumericBoxEx nb_register;
        protected internal JalvirixLabel metroLabel14;
        private NumericBoxEx nb_slaveNum;
        public ComboBoxEx cb_byteOrder;
        protected internal JalvirixLabel metroLabel13;
        protected internal JalvirixLabel metroLabel12;
        public ComboBoxEx cb_format;
        protected internal JalvirixLabel metroLabel11;
        public ComboBoxEx cb_dataLength;
        protected internal JalvirixLabel metroLabel10;
        protected internal JalvirixLabel metroLabel9;
        protected internal JalvirixLabel metroLabel7;
        protected internal JalvirixLabel metroLabel2;
        public JalvirixTextBox tb_ipAddress;
        protected internal JalvirixLabel label10;
        public JalvirixTextBox tb_description;
        public ComboBoxEx cb_units;
        private JalvirixLabel l_meterTitle;
        private System.Windows.Forms.Panel p_binaryConfig;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixTextBox tb_idxBinaryInput;
        private JalvirixLabel jalvirixLabel2;
        protected internal System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private MetroFramework.Components.MetroToolTip tt_meters;
        private NumericBoxEx nb_consRefreshTime;
        private NumericBoxEx nb_pulseWidth;
        private NumericBoxEx nb_pulseMeasurement;
        protected internal JalvirixLabel jalvirixLabel9;
        protected internal JalvirixLabel jalvirixLabel8;
        protected internal JalvirixLabel jalvirixLabel7;
        private JalvirixLabel jalvirixLabel6;
        public ComboBoxEx cb_trigger;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel4;
        protected internal JalvirixButton b_cancel;
        protected internal JalvirixButton b_save;
    }
}
