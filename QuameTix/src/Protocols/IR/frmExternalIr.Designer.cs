namespace QuameTix.Protocols.IR
{
    partial class frmExternalIr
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalIr));
            this.p_gwConfig = new System.Windows.Forms.Panel();
            this.jalvirixLabel18 = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_acParams = new System.Windows.Forms.Panel();
            this.b_acParameters = new JalvirixButton();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.p_modbusTempReg = new System.Windows.Forms.Panel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.cb_tempRegister = new ComboBoxEx();
            this.p_tempScale = new System.Windows.Forms.Panel();
            this.l_tempScale = new JalvirixLabel();
            this.cb_tempScale = new ComboBoxEx();
            this.p_conversionF = new System.Windows.Forms.Panel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.cb_conversionF = new ComboBoxEx();
            this.p_modbusHumidity = new System.Windows.Forms.Panel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.cb_humiditySensor = new ComboBoxEx();
            this.b_autolearn = new JalvirixButton();
            this.label6 = new JalvirixLabel();
            this.cb_modelList = new ComboBoxEx();
            this.label5 = new JalvirixLabel();
            this.cb_brandList = new ComboBoxEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.p_status = new System.Windows.Forms.Panel();
            this.nb_setpoint = new NumericBoxEx();
            this.cb_vanelr = new ComboBoxEx();
            this.cb_vaneud = new ComboBoxEx();
            this.cb_fanspeed = new ComboBoxEx();
            this.cb_mode = new ComboBoxEx();
            this.cb_onoff = new ComboBoxEx();
            this.ch_sendStatus = new JalvirixCheckBox();
            this.jalvirixLabel8 = new JalvirixLabel();
            this.jalvirixLabel9 = new JalvirixLabel();
            this.jalvirixLabel10 = new JalvirixLabel();
            this.jalvirixLabel11 = new JalvirixLabel();
            this.jalvirixLabel12 = new JalvirixLabel();
            this.jalvirixLabel13 = new JalvirixLabel();
            this.jalvirixLabel14 = new JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.p_advConf = new System.Windows.Forms.Panel();
            this.p_ledIntensity = new System.Windows.Forms.Panel();
            this.nb_extLedIntesity = new NumericBoxEx();
            this.jalvirixLabel16 = new JalvirixLabel();
            this.nb_tempOffset = new NumericBoxEx();
            this.cb_extLed = new ComboBoxEx();
            this.jalvirixLabel15 = new JalvirixLabel();
            this.jalvirixLabel17 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.l_updateDDBBDate = new JalvirixLabel();
            this.b_updateCatalogue = new JalvirixButton();
            this.jalvirixLabel19 = new JalvirixLabel();
            this.jalvirixLabel20 = new JalvirixLabel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.jalvirixLabel21 = new JalvirixLabel();
            this.tv_gateways = new TreeViewGateways();
            this.tt_external = new MetroFramework.Components.MetroToolTip();
            this.p_gwConfig.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_acParams.SuspendLayout();
            this.p_modbusTempReg.SuspendLayout();
            this.p_tempScale.SuspendLayout();
            this.p_conversionF.SuspendLayout();
            this.p_modbusHumidity.SuspendLayout();
            this.p_status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_setpoint)).BeginInit();
            this.p_advConf.SuspendLayout();
            this.p_ledIntensity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_extLedIntesity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tempOffset)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_gwConfig
            // 
            this.p_gwConfig.Controls.Add(this.jalvirixLabel18);
            this.p_gwConfig.Controls.Add(this.panel4);
            this.p_gwConfig.Controls.Add(this.flowLayoutPanel1);
            this.p_gwConfig.Controls.Add(this.b_autolearn);
            this.p_gwConfig.Controls.Add(this.label6);
            this.p_gwConfig.Controls.Add(this.cb_modelList);
            this.p_gwConfig.Controls.Add(this.label5);
            this.p_gwConfig.Controls.Add(this.cb_brandList);
            this.p_gwConfig.Controls.Add(this.panel2);
            this.p_gwConfig.Controls.Add(this.label3);
            resources.ApplyResources(this.p_gwConfig, "p_gwConfig");
            this.p_gwConfig.Name = "p_gwConfig";
            // 
            // jalvirixLabel18
            // 
            resources.ApplyResources(this.jalvirixLabel18, "jalvirixLabel18");
            this.jalvirixLabel18.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel18.Name = "jalvirixLabel18";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.p_acParams);
            this.flowLayoutPanel1.Controls.Add(this.p_modbusTempReg);
            this.flowLayoutPanel1.Controls.Add(this.p_tempScale);
            this.flowLayoutPanel1.Controls.Add(this.p_conversionF);
            this.flowLayoutPanel1.Controls.Add(this.p_modbusHumidity);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_acParams
            // 
            this.p_acParams.Controls.Add(this.b_acParameters);
            this.p_acParams.Controls.Add(this.jalvirixLabel1);
            resources.ApplyResources(this.p_acParams, "p_acParams");
            this.p_acParams.Name = "p_acParams";
            // 
            // b_acParameters
            // 
            resources.ApplyResources(this.b_acParameters, "b_acParameters");
            this.b_acParameters.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_acParameters.Name = "b_acParameters";
            this.b_acParameters.UseVisualStyleBackColor = true;
            this.b_acParameters.Click += new System.EventHandler(this.b_acParameters_Click);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // p_modbusTempReg
            // 
            this.p_modbusTempReg.Controls.Add(this.jalvirixLabel2);
            this.p_modbusTempReg.Controls.Add(this.cb_tempRegister);
            resources.ApplyResources(this.p_modbusTempReg, "p_modbusTempReg");
            this.p_modbusTempReg.Name = "p_modbusTempReg";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // cb_tempRegister
            // 
            this.cb_tempRegister.BackColor = System.Drawing.Color.White;
            this.cb_tempRegister.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_tempRegister.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_tempRegister, "cb_tempRegister");
            this.cb_tempRegister.FormattingEnabled = true;
            this.cb_tempRegister.GreyedBackColor = false;
            this.cb_tempRegister.Name = "cb_tempRegister";
            this.cb_tempRegister.SelectedIndexChanged += new System.EventHandler(this.cb_tempRegister_SelectedIndexChanged);
            // 
            // p_tempScale
            // 
            this.p_tempScale.Controls.Add(this.l_tempScale);
            this.p_tempScale.Controls.Add(this.cb_tempScale);
            resources.ApplyResources(this.p_tempScale, "p_tempScale");
            this.p_tempScale.Name = "p_tempScale";
            // 
            // l_tempScale
            // 
            resources.ApplyResources(this.l_tempScale, "l_tempScale");
            this.l_tempScale.ForeColor = System.Drawing.Color.Black;
            this.l_tempScale.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_tempScale.Name = "l_tempScale";
            // 
            // cb_tempScale
            // 
            this.cb_tempScale.BackColor = System.Drawing.Color.White;
            this.cb_tempScale.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_tempScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_tempScale, "cb_tempScale");
            this.cb_tempScale.FormattingEnabled = true;
            this.cb_tempScale.GreyedBackColor = false;
            this.cb_tempScale.Name = "cb_tempScale";
            this.cb_tempScale.SelectedIndexChanged += new System.EventHandler(this.cb_tempScale_SelectedIndexChanged);
            // 
            // p_conversionF
            // 
            this.p_conversionF.Controls.Add(this.jalvirixLabel4);
            this.p_conversionF.Controls.Add(this.cb_conversionF);
            resources.ApplyResources(this.p_conversionF, "p_conversionF");
            this.p_conversionF.Name = "p_conversionF";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // cb_conversionF
            // 
            this.cb_conversionF.BackColor = System.Drawing.Color.White;
            this.cb_conversionF.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_conversionF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_conversionF, "cb_conversionF");
            this.cb_conversionF.FormattingEnabled = true;
            this.cb_conversionF.GreyedBackColor = false;
            this.cb_conversionF.Name = "cb_conversionF";
            this.cb_conversionF.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // p_modbusHumidity
            // 
            this.p_modbusHumidity.Controls.Add(this.jalvirixLabel5);
            this.p_modbusHumidity.Controls.Add(this.cb_humiditySensor);
            resources.ApplyResources(this.p_modbusHumidity, "p_modbusHumidity");
            this.p_modbusHumidity.Name = "p_modbusHumidity";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // cb_humiditySensor
            // 
            this.cb_humiditySensor.BackColor = System.Drawing.Color.White;
            this.cb_humiditySensor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_humiditySensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_humiditySensor, "cb_humiditySensor");
            this.cb_humiditySensor.FormattingEnabled = true;
            this.cb_humiditySensor.GreyedBackColor = false;
            this.cb_humiditySensor.Name = "cb_humiditySensor";
            this.cb_humiditySensor.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // b_autolearn
            // 
            this.b_autolearn.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_autolearn, "b_autolearn");
            this.b_autolearn.Name = "b_autolearn";
            this.b_autolearn.UseVisualStyleBackColor = true;
            this.b_autolearn.Click += new System.EventHandler(this.b_autolearn_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // cb_modelList
            // 
            this.cb_modelList.BackColor = System.Drawing.Color.White;
            this.cb_modelList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_modelList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_modelList, "cb_modelList");
            this.cb_modelList.FormattingEnabled = true;
            this.cb_modelList.GreyedBackColor = false;
            this.cb_modelList.Name = "cb_modelList";
            this.cb_modelList.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // cb_brandList
            // 
            this.cb_brandList.BackColor = System.Drawing.Color.White;
            this.cb_brandList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_brandList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_brandList, "cb_brandList");
            this.cb_brandList.FormattingEnabled = true;
            this.cb_brandList.GreyedBackColor = false;
            this.cb_brandList.Name = "cb_brandList";
            this.cb_brandList.SelectedIndexChanged += new System.EventHandler(this.cb_brandList_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // p_status
            // 
            this.p_status.Controls.Add(this.nb_setpoint);
            this.p_status.Controls.Add(this.cb_vanelr);
            this.p_status.Controls.Add(this.cb_vaneud);
            this.p_status.Controls.Add(this.cb_fanspeed);
            this.p_status.Controls.Add(this.cb_mode);
            this.p_status.Controls.Add(this.cb_onoff);
            this.p_status.Controls.Add(this.ch_sendStatus);
            this.p_status.Controls.Add(this.jalvirixLabel8);
            this.p_status.Controls.Add(this.jalvirixLabel9);
            this.p_status.Controls.Add(this.jalvirixLabel10);
            this.p_status.Controls.Add(this.jalvirixLabel11);
            this.p_status.Controls.Add(this.jalvirixLabel12);
            this.p_status.Controls.Add(this.jalvirixLabel13);
            this.p_status.Controls.Add(this.jalvirixLabel14);
            this.p_status.Controls.Add(this.panel3);
            this.p_status.Controls.Add(this.jalvirixLabel6);
            resources.ApplyResources(this.p_status, "p_status");
            this.p_status.Name = "p_status";
            // 
            // nb_setpoint
            // 
            resources.ApplyResources(this.nb_setpoint, "nb_setpoint");
            this.nb_setpoint.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_setpoint.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nb_setpoint.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.nb_setpoint.Name = "nb_setpoint";
            this.nb_setpoint.Value = new decimal(new int[] { 16, 0, 0, 0 });
            this.nb_setpoint.Validated += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_vanelr
            // 
            this.cb_vanelr.BackColor = System.Drawing.Color.White;
            this.cb_vanelr.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_vanelr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_vanelr, "cb_vanelr");
            this.cb_vanelr.FormattingEnabled = true;
            this.cb_vanelr.GreyedBackColor = false;
            this.cb_vanelr.Name = "cb_vanelr";
            this.cb_vanelr.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_vaneud
            // 
            this.cb_vaneud.BackColor = System.Drawing.Color.White;
            this.cb_vaneud.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_vaneud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_vaneud, "cb_vaneud");
            this.cb_vaneud.FormattingEnabled = true;
            this.cb_vaneud.GreyedBackColor = false;
            this.cb_vaneud.Name = "cb_vaneud";
            this.cb_vaneud.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_fanspeed
            // 
            this.cb_fanspeed.BackColor = System.Drawing.Color.White;
            this.cb_fanspeed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_fanspeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_fanspeed, "cb_fanspeed");
            this.cb_fanspeed.FormattingEnabled = true;
            this.cb_fanspeed.GreyedBackColor = false;
            this.cb_fanspeed.Name = "cb_fanspeed";
            this.cb_fanspeed.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_mode
            // 
            this.cb_mode.BackColor = System.Drawing.Color.White;
            this.cb_mode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_mode, "cb_mode");
            this.cb_mode.FormattingEnabled = true;
            this.cb_mode.GreyedBackColor = false;
            this.cb_mode.Name = "cb_mode";
            this.cb_mode.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_onoff
            // 
            this.cb_onoff.BackColor = System.Drawing.Color.White;
            this.cb_onoff.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_onoff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_onoff, "cb_onoff");
            this.cb_onoff.FormattingEnabled = true;
            this.cb_onoff.GreyedBackColor = false;
            this.cb_onoff.Name = "cb_onoff";
            this.cb_onoff.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // ch_sendStatus
            // 
            this.ch_sendStatus.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            resources.ApplyResources(this.ch_sendStatus, "ch_sendStatus");
            this.ch_sendStatus.Name = "ch_sendStatus";
            this.ch_sendStatus.UseVisualStyleBackColor = true;
            this.ch_sendStatus.CheckedChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(this.jalvirixLabel8, "jalvirixLabel8");
            this.jalvirixLabel8.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(this.jalvirixLabel9, "jalvirixLabel9");
            this.jalvirixLabel9.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // jalvirixLabel10
            // 
            resources.ApplyResources(this.jalvirixLabel10, "jalvirixLabel10");
            this.jalvirixLabel10.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel10.Name = "jalvirixLabel10";
            // 
            // jalvirixLabel11
            // 
            resources.ApplyResources(this.jalvirixLabel11, "jalvirixLabel11");
            this.jalvirixLabel11.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel11.Name = "jalvirixLabel11";
            // 
            // jalvirixLabel12
            // 
            resources.ApplyResources(this.jalvirixLabel12, "jalvirixLabel12");
            this.jalvirixLabel12.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel12.Name = "jalvirixLabel12";
            // 
            // jalvirixLabel13
            // 
            resources.ApplyResources(this.jalvirixLabel13, "jalvirixLabel13");
            this.jalvirixLabel13.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel13.Name = "jalvirixLabel13";
            // 
            // jalvirixLabel14
            // 
            resources.ApplyResources(this.jalvirixLabel14, "jalvirixLabel14");
            this.jalvirixLabel14.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel14.Name = "jalvirixLabel14";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // p_advConf
            // 
            this.p_advConf.Controls.Add(this.p_ledIntensity);
            this.p_advConf.Controls.Add(this.nb_tempOffset);
            this.p_advConf.Controls.Add(this.cb_extLed);
            this.p_advConf.Controls.Add(this.jalvirixLabel15);
            this.p_advConf.Controls.Add(this.jalvirixLabel17);
            this.p_advConf.Controls.Add(this.panel5);
            this.p_advConf.Controls.Add(this.jalvirixLabel7);
            resources.ApplyResources(this.p_advConf, "p_advConf");
            this.p_advConf.Name = "p_advConf";
            // 
            // p_ledIntensity
            // 
            this.p_ledIntensity.Controls.Add(this.nb_extLedIntesity);
            this.p_ledIntensity.Controls.Add(this.jalvirixLabel16);
            resources.ApplyResources(this.p_ledIntensity, "p_ledIntensity");
            this.p_ledIntensity.Name = "p_ledIntensity";
            // 
            // nb_extLedIntesity
            // 
            resources.ApplyResources(this.nb_extLedIntesity, "nb_extLedIntesity");
            this.nb_extLedIntesity.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_extLedIntesity.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nb_extLedIntesity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_extLedIntesity.Name = "nb_extLedIntesity";
            this.nb_extLedIntesity.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_extLedIntesity.Validated += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // jalvirixLabel16
            // 
            resources.ApplyResources(this.jalvirixLabel16, "jalvirixLabel16");
            this.jalvirixLabel16.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel16.Name = "jalvirixLabel16";
            // 
            // nb_tempOffset
            // 
            resources.ApplyResources(this.nb_tempOffset, "nb_tempOffset");
            this.nb_tempOffset.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tempOffset.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.nb_tempOffset.Minimum = new decimal(new int[] { 15, 0, 0, -2147483648 });
            this.nb_tempOffset.Name = "nb_tempOffset";
            this.nb_tempOffset.Validated += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // cb_extLed
            // 
            this.cb_extLed.BackColor = System.Drawing.Color.White;
            this.cb_extLed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_extLed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_extLed, "cb_extLed");
            this.cb_extLed.FormattingEnabled = true;
            this.cb_extLed.GreyedBackColor = false;
            this.cb_extLed.Name = "cb_extLed";
            this.cb_extLed.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // jalvirixLabel15
            // 
            resources.ApplyResources(this.jalvirixLabel15, "jalvirixLabel15");
            this.jalvirixLabel15.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel15.Name = "jalvirixLabel15";
            // 
            // jalvirixLabel17
            // 
            resources.ApplyResources(this.jalvirixLabel17, "jalvirixLabel17");
            this.jalvirixLabel17.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel17.Name = "jalvirixLabel17";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.l_updateDDBBDate);
            this.panel1.Controls.Add(this.b_updateCatalogue);
            this.panel1.Controls.Add(this.jalvirixLabel19);
            this.panel1.Controls.Add(this.jalvirixLabel20);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.jalvirixLabel21);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // l_updateDDBBDate
            // 
            resources.ApplyResources(this.l_updateDDBBDate, "l_updateDDBBDate");
            this.l_updateDDBBDate.ForeColor = System.Drawing.Color.Black;
            this.l_updateDDBBDate.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_updateDDBBDate.Name = "l_updateDDBBDate";
            // 
            // b_updateCatalogue
            // 
            this.b_updateCatalogue.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_updateCatalogue, "b_updateCatalogue");
            this.b_updateCatalogue.Name = "b_updateCatalogue";
            this.b_updateCatalogue.UseVisualStyleBackColor = true;
            this.b_updateCatalogue.Click += new System.EventHandler(this.b_updateCatalogue_Click);
            // 
            // jalvirixLabel19
            // 
            resources.ApplyResources(this.jalvirixLabel19, "jalvirixLabel19");
            this.jalvirixLabel19.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel19.Name = "jalvirixLabel19";
            // 
            // jalvirixLabel20
            // 
            resources.ApplyResources(this.jalvirixLabel20, "jalvirixLabel20");
            this.jalvirixLabel20.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel20.Name = "jalvirixLabel20";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // jalvirixLabel21
            // 
            resources.ApplyResources(this.jalvirixLabel21, "jalvirixLabel21");
            this.jalvirixLabel21.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel21.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel21.Name = "jalvirixLabel21";
            // 
            // tv_gateways
            // 
            this.tv_gateways.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_gateways.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_gateways, "tv_gateways");
            this.tv_gateways.ItemHeight = 20;
            this.tv_gateways.Name = "tv_gateways";
            this.tv_gateways.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_gateways_DrawNode);
            this.tv_gateways.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_gateways_AfterSelect);
            this.tv_gateways.Validating += new System.ComponentModel.CancelEventHandler(this.tv_gateways_Validating);
            // 
            // tt_external
            // 
            this.tt_external.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_external.StyleManager = null;
            this.tt_external.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmExternalIr
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.p_advConf);
            this.Controls.Add(this.p_status);
            this.Controls.Add(this.p_gwConfig);
            this.Controls.Add(this.tv_gateways);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalIr";
            this.Load += new System.EventHandler(this.frmExternalIr_Load);
            this.p_gwConfig.ResumeLayout(false);
            this.p_gwConfig.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_acParams.ResumeLayout(false);
            this.p_acParams.PerformLayout();
            this.p_modbusTempReg.ResumeLayout(false);
            this.p_modbusTempReg.PerformLayout();
            this.p_tempScale.ResumeLayout(false);
            this.p_tempScale.PerformLayout();
            this.p_conversionF.ResumeLayout(false);
            this.p_conversionF.PerformLayout();
            this.p_modbusHumidity.ResumeLayout(false);
            this.p_modbusHumidity.PerformLayout();
            this.p_status.ResumeLayout(false);
            this.p_status.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_setpoint)).EndInit();
            this.p_advConf.ResumeLayout(false);
            this.p_advConf.PerformLayout();
            this.p_ledIntensity.ResumeLayout(false);
            this.p_ledIntensity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_extLedIntesity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tempOffset)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public TreeViewGateways tv_gateways;
        protected internal System.Windows.Forms.Panel p_gwConfig;
        private JalvirixLabel label6;
        public ComboBoxEx cb_modelList;
        private JalvirixLabel label5;
        public ComboBoxEx cb_brandList;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label3;
        public ComboBoxEx cb_humiditySensor;
        public ComboBoxEx cb_conversionF;
        public ComboBoxEx cb_tempScale;
        public ComboBoxEx cb_tempRegister;
        private JalvirixButton b_acParameters;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel l_tempScale;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixButton b_autolearn;
        private System.Windows.Forms.Panel p_status;
        public ComboBoxEx cb_vanelr;
        public ComboBoxEx cb_vaneud;
        public ComboBoxEx cb_fanspeed;
        public ComboBoxEx cb_mode;
        public ComboBoxEx cb_onoff;
        private JalvirixCheckBox ch_sendStatus;
        private JalvirixLabel jalvirixLabel8;
        private JalvirixLabel jalvirixLabel9;
        private JalvirixLabel jalvirixLabel10;
        private JalvirixLabel jalvirixLabel11;
        private JalvirixLabel jalvirixLabel12;
        private JalvirixLabel jalvirixLabel13;
        private JalvirixLabel jalvirixLabel14;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel jalvirixLabel6;
        private System.Windows.Forms.Panel p_advConf;
        public ComboBoxEx cb_extLed;
        private JalvirixLabel jalvirixLabel15;
        private JalvirixLabel jalvirixLabel16;
        private JalvirixLabel jalvirixLabel17;
        protected internal System.Windows.Forms.Panel panel5;
        private JalvirixLabel jalvirixLabel7;
        private NumericBoxEx nb_tempOffset;
        private NumericBoxEx nb_extLedIntesity;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel p_conversionF;
        private System.Windows.Forms.Panel p_modbusHumidity;
        private NumericBoxEx nb_setpoint;
        private JalvirixLabel jalvirixLabel18;
        protected internal System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel p_modbusTempReg;
        private System.Windows.Forms.Panel p_tempScale;
        private System.Windows.Forms.Panel p_ledIntensity;
        private System.Windows.Forms.Panel p_acParams;
        private System.Windows.Forms.Panel panel1;
        private JalvirixLabel l_updateDDBBDate;
        private JalvirixButton b_updateCatalogue;
        private JalvirixLabel jalvirixLabel19;
        private JalvirixLabel jalvirixLabel20;
        protected internal System.Windows.Forms.Panel panel7;
        private JalvirixLabel jalvirixLabel21;
        protected internal MetroFramework.Components.MetroToolTip tt_external;
    }
}
