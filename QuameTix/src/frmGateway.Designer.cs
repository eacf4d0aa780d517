namespace QuameTix
{
    partial class frmGateway
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGateway));
            this.p_configGeneral = new System.Windows.Forms.Panel();
            this.p_wiringDiagram = new System.Windows.Forms.Panel();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.b_viewDiagram = new JalvirixButton();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.p_internalExtra = new System.Windows.Forms.Panel();
            this.label36 = new JalvirixLabel();
            this.b_internalExtraSummary = new JalvirixButton();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label34 = new JalvirixLabel();
            this.label35 = new JalvirixLabel();
            this.b_internalExtra = new JalvirixButton();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_generalConfig = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label20 = new JalvirixLabel();
            this.tb_projectDescription = new JalvirixTextBox();
            this.label13 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.tb_configName = new JalvirixTextBox();
            this.p_connection = new System.Windows.Forms.FlowLayoutPanel();
            this.p_connection1 = new System.Windows.Forms.Panel();
            this.label21 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cb_configDHCP = new JalvirixCheckBox();
            this.label6 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label8 = new JalvirixLabel();
            this.tb_configIP = new JalvirixTextBox();
            this.tb_configGateway = new JalvirixTextBox();
            this.tb_configNetMask = new JalvirixTextBox();
            this.p_dns = new System.Windows.Forms.Panel();
            this.l_configDns = new JalvirixLabel();
            this.tb_configDns = new JalvirixTextBox();
            this.tb_configDns2 = new JalvirixTextBox();
            this.l_configDns2 = new JalvirixLabel();
            this.p_connection2 = new System.Windows.Forms.Panel();
            this.b_changePwd = new JalvirixButton();
            this.tb_password = new QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.label12 = new JalvirixLabel();
            this.p_conversions = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label22 = new JalvirixLabel();
            this.b_configConversions = new JalvirixButton();
            this.label18 = new JalvirixLabel();
            this.p_timeConfig = new System.Windows.Forms.Panel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.metroLabel4 = new JalvirixLabel();
            this.metroLabel3 = new JalvirixLabel();
            this.metroLabel2 = new JalvirixLabel();
            this.nb_timeNtpInternal = new NumericBoxEx();
            this.cb_timeZone = new ComboBoxEx();
            this.tb_timeNtp = new JalvirixTextBox();
            this.cb_timeEnabled = new JalvirixCheckBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.metroLabel1 = new JalvirixLabel();
            this.p_usbHost = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.label33 = new JalvirixLabel();
            this.label26 = new JalvirixLabel();
            this.b_usbSettings = new JalvirixButton();
            this.p_setTime = new System.Windows.Forms.Panel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.b_setTime = new JalvirixButton();
            this.cb_setTimeDownLoad = new JalvirixCheckBox();
            this.panel14 = new System.Windows.Forms.Panel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.p_security = new System.Windows.Forms.Panel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.b_securitySettings = new JalvirixButton();
            this.panel10 = new System.Windows.Forms.Panel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.tb_compatibilityID = new JalvirixTextBox();
            this.l_configFactory = new JalvirixLabel();
            this.label16 = new JalvirixLabel();
            this.cb_configLicense = new MetroFramework.Controls.MetroComboBox();
            this.label14 = new JalvirixLabel();
            this.b_configFactory = new JalvirixButton();
            this.tb_compatibleDevice = new JalvirixTextBox();
            this.cb_configEndianness = new System.Windows.Forms.CheckBox();
            this.label10 = new JalvirixLabel();
            this.label9 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.tb_configTimeStamp = new JalvirixTextBox();
            this.tb_configCompatibility = new JalvirixTextBox();
            this.tb_configVersion = new JalvirixTextBox();
            this.tt_common = new MetroFramework.Components.MetroToolTip();
            this.p_configGeneral.SuspendLayout();
            this.p_wiringDiagram.SuspendLayout();
            this.p_internalExtra.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.p_generalConfig.SuspendLayout();
            this.p_connection.SuspendLayout();
            this.p_connection1.SuspendLayout();
            this.p_dns.SuspendLayout();
            this.p_connection2.SuspendLayout();
            this.p_conversions.SuspendLayout();
            this.p_timeConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeNtpInternal)).BeginInit();
            this.p_usbHost.SuspendLayout();
            this.p_setTime.SuspendLayout();
            this.p_security.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_configGeneral
            // 
            resources.ApplyResources(this.p_configGeneral, "p_configGeneral");
            this.p_configGeneral.Controls.Add(this.p_wiringDiagram);
            this.p_configGeneral.Controls.Add(this.p_internalExtra);
            this.p_configGeneral.Controls.Add(this.flowLayoutPanel2);
            this.p_configGeneral.Controls.Add(this.label11);
            this.p_configGeneral.Controls.Add(this.tb_compatibilityID);
            this.p_configGeneral.Controls.Add(this.l_configFactory);
            this.p_configGeneral.Controls.Add(this.label16);
            this.p_configGeneral.Controls.Add(this.cb_configLicense);
            this.p_configGeneral.Controls.Add(this.label14);
            this.p_configGeneral.Controls.Add(this.b_configFactory);
            this.p_configGeneral.Controls.Add(this.tb_compatibleDevice);
            this.p_configGeneral.Controls.Add(this.cb_configEndianness);
            this.p_configGeneral.Controls.Add(this.label10);
            this.p_configGeneral.Controls.Add(this.label9);
            this.p_configGeneral.Controls.Add(this.label4);
            this.p_configGeneral.Controls.Add(this.tb_configTimeStamp);
            this.p_configGeneral.Controls.Add(this.tb_configCompatibility);
            this.p_configGeneral.Controls.Add(this.tb_configVersion);
            this.p_configGeneral.Name = "p_configGeneral";
            // 
            // p_wiringDiagram
            // 
            this.p_wiringDiagram.Controls.Add(this.jalvirixLabel7);
            this.p_wiringDiagram.Controls.Add(this.b_viewDiagram);
            this.p_wiringDiagram.Controls.Add(this.jalvirixLabel6);
            this.p_wiringDiagram.Controls.Add(this.panel5);
            resources.ApplyResources(this.p_wiringDiagram, "p_wiringDiagram");
            this.p_wiringDiagram.Name = "p_wiringDiagram";
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // b_viewDiagram
            // 
            this.b_viewDiagram.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_viewDiagram.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_viewDiagram, "b_viewDiagram");
            this.b_viewDiagram.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_viewDiagram.Name = "b_viewDiagram";
            this.b_viewDiagram.UseVisualStyleBackColor = false;
            this.b_viewDiagram.Click += new System.EventHandler(this.b_viewDiagram_Click);
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // p_internalExtra
            // 
            this.p_internalExtra.Controls.Add(this.label36);
            this.p_internalExtra.Controls.Add(this.b_internalExtraSummary);
            this.p_internalExtra.Controls.Add(this.panel12);
            this.p_internalExtra.Controls.Add(this.label34);
            this.p_internalExtra.Controls.Add(this.label35);
            this.p_internalExtra.Controls.Add(this.b_internalExtra);
            resources.ApplyResources(this.p_internalExtra, "p_internalExtra");
            this.p_internalExtra.Name = "p_internalExtra";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.ForeColor = System.Drawing.Color.Black;
            this.label36.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label36.Name = "label36";
            // 
            // b_internalExtraSummary
            // 
            this.b_internalExtraSummary.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_internalExtraSummary.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_internalExtraSummary, "b_internalExtraSummary");
            this.b_internalExtraSummary.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_internalExtraSummary.Name = "b_internalExtraSummary";
            this.b_internalExtraSummary.UseVisualStyleBackColor = false;
            this.b_internalExtraSummary.Click += new System.EventHandler(this.b_internalExtraSummary_Click);
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.ForeColor = System.Drawing.Color.Black;
            this.label34.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label34.Name = "label34";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.DimGray;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label35.Name = "label35";
            // 
            // b_internalExtra
            // 
            this.b_internalExtra.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_internalExtra.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_internalExtra, "b_internalExtra");
            this.b_internalExtra.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_internalExtra.Name = "b_internalExtra";
            this.b_internalExtra.UseVisualStyleBackColor = false;
            this.b_internalExtra.Click += new System.EventHandler(this.b_internalExtra_Click);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.p_generalConfig);
            this.flowLayoutPanel2.Controls.Add(this.p_connection);
            this.flowLayoutPanel2.Controls.Add(this.p_conversions);
            this.flowLayoutPanel2.Controls.Add(this.p_timeConfig);
            this.flowLayoutPanel2.Controls.Add(this.p_usbHost);
            this.flowLayoutPanel2.Controls.Add(this.p_setTime);
            this.flowLayoutPanel2.Controls.Add(this.p_security);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // p_generalConfig
            // 
            this.p_generalConfig.Controls.Add(this.panel3);
            this.p_generalConfig.Controls.Add(this.label20);
            this.p_generalConfig.Controls.Add(this.tb_projectDescription);
            this.p_generalConfig.Controls.Add(this.label13);
            this.p_generalConfig.Controls.Add(this.label5);
            this.p_generalConfig.Controls.Add(this.tb_configName);
            resources.ApplyResources(this.p_generalConfig, "p_generalConfig");
            this.p_generalConfig.Name = "p_generalConfig";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.DimGray;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label20.Name = "label20";
            // 
            // tb_projectDescription
            // 
            resources.ApplyResources(this.tb_projectDescription, "tb_projectDescription");
            this.tb_projectDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_projectDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_projectDescription.Name = "tb_projectDescription";
            this.tb_projectDescription.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_projectDescription.TextChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // tb_configName
            // 
            resources.ApplyResources(this.tb_configName, "tb_configName");
            this.tb_configName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configName.Name = "tb_configName";
            this.tb_configName.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configName.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configName_Validating);
            // 
            // p_connection
            // 
            resources.ApplyResources(this.p_connection, "p_connection");
            this.p_connection.Controls.Add(this.p_connection1);
            this.p_connection.Controls.Add(this.p_dns);
            this.p_connection.Controls.Add(this.p_connection2);
            this.p_connection.Name = "p_connection";
            // 
            // p_connection1
            // 
            this.p_connection1.Controls.Add(this.label21);
            this.p_connection1.Controls.Add(this.panel2);
            this.p_connection1.Controls.Add(this.cb_configDHCP);
            this.p_connection1.Controls.Add(this.label6);
            this.p_connection1.Controls.Add(this.label7);
            this.p_connection1.Controls.Add(this.label8);
            this.p_connection1.Controls.Add(this.tb_configIP);
            this.p_connection1.Controls.Add(this.tb_configGateway);
            this.p_connection1.Controls.Add(this.tb_configNetMask);
            resources.ApplyResources(this.p_connection1, "p_connection1");
            this.p_connection1.Name = "p_connection1";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DimGray;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label21.Name = "label21";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cb_configDHCP
            // 
            resources.ApplyResources(this.cb_configDHCP, "cb_configDHCP");
            this.cb_configDHCP.ForeColor = System.Drawing.Color.Black;
            this.cb_configDHCP.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_configDHCP.Name = "cb_configDHCP";
            this.cb_configDHCP.CheckedChanged += new System.EventHandler(this.cb_configDHCP_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // tb_configIP
            // 
            resources.ApplyResources(this.tb_configIP, "tb_configIP");
            this.tb_configIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configIP.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configIP.Name = "tb_configIP";
            this.tb_configIP.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configIP.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configIP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configIP_Validating);
            this.tb_configIP.Validated += new System.EventHandler(this.tb_configIP_Validated);
            // 
            // tb_configGateway
            // 
            resources.ApplyResources(this.tb_configGateway, "tb_configGateway");
            this.tb_configGateway.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configGateway.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configGateway.Name = "tb_configGateway";
            this.tb_configGateway.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configGateway.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configGateway.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configGateway_Validating);
            this.tb_configGateway.Validated += new System.EventHandler(this.tb_configGateway_Validated);
            // 
            // tb_configNetMask
            // 
            resources.ApplyResources(this.tb_configNetMask, "tb_configNetMask");
            this.tb_configNetMask.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configNetMask.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configNetMask.Name = "tb_configNetMask";
            this.tb_configNetMask.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configNetMask.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_configNetMask.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configNetMask_Validating);
            this.tb_configNetMask.Validated += new System.EventHandler(this.tb_configNetMask_Validated);
            // 
            // p_dns
            // 
            this.p_dns.Controls.Add(this.l_configDns);
            this.p_dns.Controls.Add(this.tb_configDns);
            this.p_dns.Controls.Add(this.tb_configDns2);
            this.p_dns.Controls.Add(this.l_configDns2);
            resources.ApplyResources(this.p_dns, "p_dns");
            this.p_dns.Name = "p_dns";
            // 
            // l_configDns
            // 
            resources.ApplyResources(this.l_configDns, "l_configDns");
            this.l_configDns.ForeColor = System.Drawing.Color.Black;
            this.l_configDns.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_configDns.Name = "l_configDns";
            // 
            // tb_configDns
            // 
            resources.ApplyResources(this.tb_configDns, "tb_configDns");
            this.tb_configDns.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configDns.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configDns.Name = "tb_configDns";
            this.tb_configDns.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configDns_Validating);
            this.tb_configDns.Validated += new System.EventHandler(this.tb_configDns_Validated);
            // 
            // tb_configDns2
            // 
            resources.ApplyResources(this.tb_configDns2, "tb_configDns2");
            this.tb_configDns2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configDns2.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configDns2.Name = "tb_configDns2";
            this.tb_configDns2.Validating += new System.ComponentModel.CancelEventHandler(this.tb_configDns_Validating);
            this.tb_configDns2.Validated += new System.EventHandler(this.tb_configDns2_Validated);
            // 
            // l_configDns2
            // 
            resources.ApplyResources(this.l_configDns2, "l_configDns2");
            this.l_configDns2.ForeColor = System.Drawing.Color.Black;
            this.l_configDns2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_configDns2.Name = "l_configDns2";
            // 
            // p_connection2
            // 
            this.p_connection2.Controls.Add(this.b_changePwd);
            this.p_connection2.Controls.Add(this.tb_password);
            this.p_connection2.Controls.Add(this.label12);
            resources.ApplyResources(this.p_connection2, "p_connection2");
            this.p_connection2.Name = "p_connection2";
            // 
            // b_changePwd
            // 
            this.b_changePwd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_changePwd.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_changePwd, "b_changePwd");
            this.b_changePwd.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_changePwd.Name = "b_changePwd";
            this.b_changePwd.UseVisualStyleBackColor = false;
            this.b_changePwd.Click += new System.EventHandler(this.b_changePwd_Click);
            // 
            // tb_password
            // 
            this.tb_password.FontDescription = null;
            this.tb_password.HideIndicator = true;
            resources.ApplyResources(this.tb_password, "tb_password");
            this.tb_password.MaxLength = 16;
            this.tb_password.Name = "tb_password";
            this.tb_password.Password = "";
            this.tb_password.ReadOnly = true;
            this.tb_password.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            this.tb_password.TabStopChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_password.Validated += new System.EventHandler(this.tb_password_Validated);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // p_conversions
            // 
            this.p_conversions.Controls.Add(this.panel4);
            this.p_conversions.Controls.Add(this.label22);
            this.p_conversions.Controls.Add(this.b_configConversions);
            this.p_conversions.Controls.Add(this.label18);
            resources.ApplyResources(this.p_conversions, "p_conversions");
            this.p_conversions.Name = "p_conversions";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.DimGray;
            this.label22.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label22.Name = "label22";
            // 
            // b_configConversions
            // 
            this.b_configConversions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_configConversions.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_configConversions, "b_configConversions");
            this.b_configConversions.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_configConversions.Name = "b_configConversions";
            this.b_configConversions.UseVisualStyleBackColor = false;
            this.b_configConversions.Click += new System.EventHandler(this.b_configConversions_Click);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // p_timeConfig
            // 
            this.p_timeConfig.Controls.Add(this.jalvirixLabel1);
            this.p_timeConfig.Controls.Add(this.metroLabel4);
            this.p_timeConfig.Controls.Add(this.metroLabel3);
            this.p_timeConfig.Controls.Add(this.metroLabel2);
            this.p_timeConfig.Controls.Add(this.nb_timeNtpInternal);
            this.p_timeConfig.Controls.Add(this.cb_timeZone);
            this.p_timeConfig.Controls.Add(this.tb_timeNtp);
            this.p_timeConfig.Controls.Add(this.cb_timeEnabled);
            this.p_timeConfig.Controls.Add(this.panel13);
            this.p_timeConfig.Controls.Add(this.metroLabel1);
            resources.ApplyResources(this.p_timeConfig, "p_timeConfig");
            this.p_timeConfig.Name = "p_timeConfig";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // nb_timeNtpInternal
            // 
            resources.ApplyResources(this.nb_timeNtpInternal, "nb_timeNtpInternal");
            this.nb_timeNtpInternal.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_timeNtpInternal.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_timeNtpInternal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_timeNtpInternal.Name = "nb_timeNtpInternal";
            this.nb_timeNtpInternal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_timeNtpInternal.ValueChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // cb_timeZone
            // 
            this.cb_timeZone.BackColor = System.Drawing.Color.White;
            this.cb_timeZone.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_timeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_timeZone.DropDownWidth = 181;
            resources.ApplyResources(this.cb_timeZone, "cb_timeZone");
            this.cb_timeZone.FormattingEnabled = true;
            this.cb_timeZone.GreyedBackColor = false;
            this.cb_timeZone.Highlighted = false;
            this.cb_timeZone.Items.AddRange(new object[] {
            resources.GetString("cb_timeZone.Items"),
            resources.GetString("cb_timeZone.Items1"),
            resources.GetString("cb_timeZone.Items2")});
            this.cb_timeZone.Name = "cb_timeZone";
            this.cb_timeZone.SelectedIndexChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // tb_timeNtp
            // 
            resources.ApplyResources(this.tb_timeNtp, "tb_timeNtp");
            this.tb_timeNtp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_timeNtp.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_timeNtp.Name = "tb_timeNtp";
            this.tb_timeNtp.Validating += new System.ComponentModel.CancelEventHandler(this.tb_timeNtp_Validating);
            this.tb_timeNtp.Validated += new System.EventHandler(this.ControlTextChanged);
            // 
            // cb_timeEnabled
            // 
            resources.ApplyResources(this.cb_timeEnabled, "cb_timeEnabled");
            this.cb_timeEnabled.ForeColor = System.Drawing.Color.Black;
            this.cb_timeEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_timeEnabled.Name = "cb_timeEnabled";
            this.cb_timeEnabled.CheckedChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // p_usbHost
            // 
            this.p_usbHost.Controls.Add(this.panel11);
            this.p_usbHost.Controls.Add(this.label33);
            this.p_usbHost.Controls.Add(this.label26);
            this.p_usbHost.Controls.Add(this.b_usbSettings);
            resources.ApplyResources(this.p_usbHost, "p_usbHost");
            this.p_usbHost.Name = "p_usbHost";
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label33.Name = "label33";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.DimGray;
            this.label26.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label26.Name = "label26";
            // 
            // b_usbSettings
            // 
            this.b_usbSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_usbSettings.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_usbSettings, "b_usbSettings");
            this.b_usbSettings.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_usbSettings.Name = "b_usbSettings";
            this.b_usbSettings.UseVisualStyleBackColor = false;
            this.b_usbSettings.Click += new System.EventHandler(this.b_usbSettings_Click);
            // 
            // p_setTime
            // 
            this.p_setTime.Controls.Add(this.jalvirixLabel2);
            this.p_setTime.Controls.Add(this.b_setTime);
            this.p_setTime.Controls.Add(this.cb_setTimeDownLoad);
            this.p_setTime.Controls.Add(this.panel14);
            this.p_setTime.Controls.Add(this.jalvirixLabel3);
            resources.ApplyResources(this.p_setTime, "p_setTime");
            this.p_setTime.Name = "p_setTime";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // b_setTime
            // 
            resources.ApplyResources(this.b_setTime, "b_setTime");
            this.b_setTime.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_setTime.Name = "b_setTime";
            this.b_setTime.UseVisualStyleBackColor = true;
            this.b_setTime.Click += new System.EventHandler(this.b_setTime_Click);
            // 
            // cb_setTimeDownLoad
            // 
            resources.ApplyResources(this.cb_setTimeDownLoad, "cb_setTimeDownLoad");
            this.cb_setTimeDownLoad.ForeColor = System.Drawing.Color.Black;
            this.cb_setTimeDownLoad.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_setTimeDownLoad.Name = "cb_setTimeDownLoad";
            this.cb_setTimeDownLoad.CheckedChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // p_security
            // 
            this.p_security.Controls.Add(this.jalvirixLabel5);
            this.p_security.Controls.Add(this.b_securitySettings);
            this.p_security.Controls.Add(this.panel10);
            this.p_security.Controls.Add(this.jalvirixLabel4);
            resources.ApplyResources(this.p_security, "p_security");
            this.p_security.Name = "p_security";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // b_securitySettings
            // 
            this.b_securitySettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_securitySettings.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_securitySettings, "b_securitySettings");
            this.b_securitySettings.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_securitySettings.Name = "b_securitySettings";
            this.b_securitySettings.UseVisualStyleBackColor = false;
            this.b_securitySettings.Click += new System.EventHandler(this.b_securitySettings_Click);
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // tb_compatibilityID
            // 
            resources.ApplyResources(this.tb_compatibilityID, "tb_compatibilityID");
            this.tb_compatibilityID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_compatibilityID.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_compatibilityID.Name = "tb_compatibilityID";
            // 
            // l_configFactory
            // 
            resources.ApplyResources(this.l_configFactory, "l_configFactory");
            this.l_configFactory.ForeColor = System.Drawing.Color.Black;
            this.l_configFactory.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_configFactory.Name = "l_configFactory";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // cb_configLicense
            // 
            this.cb_configLicense.DropDownWidth = 214;
            resources.ApplyResources(this.cb_configLicense, "cb_configLicense");
            this.cb_configLicense.FormattingEnabled = true;
            this.cb_configLicense.Items.AddRange(new object[] {
            resources.GetString("cb_configLicense.Items"),
            resources.GetString("cb_configLicense.Items1"),
            resources.GetString("cb_configLicense.Items2"),
            resources.GetString("cb_configLicense.Items3")});
            this.cb_configLicense.Name = "cb_configLicense";
            this.cb_configLicense.UseSelectable = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            // 
            // b_configFactory
            // 
            this.b_configFactory.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_configFactory.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_configFactory, "b_configFactory");
            this.b_configFactory.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_configFactory.Name = "b_configFactory";
            this.b_configFactory.UseVisualStyleBackColor = false;
            // 
            // tb_compatibleDevice
            // 
            resources.ApplyResources(this.tb_compatibleDevice, "tb_compatibleDevice");
            this.tb_compatibleDevice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_compatibleDevice.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_compatibleDevice.Name = "tb_compatibleDevice";
            // 
            // cb_configEndianness
            // 
            resources.ApplyResources(this.cb_configEndianness, "cb_configEndianness");
            this.cb_configEndianness.ForeColor = System.Drawing.Color.DimGray;
            this.cb_configEndianness.Name = "cb_configEndianness";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // tb_configTimeStamp
            // 
            resources.ApplyResources(this.tb_configTimeStamp, "tb_configTimeStamp");
            this.tb_configTimeStamp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configTimeStamp.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configTimeStamp.Name = "tb_configTimeStamp";
            // 
            // tb_configCompatibility
            // 
            resources.ApplyResources(this.tb_configCompatibility, "tb_configCompatibility");
            this.tb_configCompatibility.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configCompatibility.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configCompatibility.Name = "tb_configCompatibility";
            // 
            // tb_configVersion
            // 
            resources.ApplyResources(this.tb_configVersion, "tb_configVersion");
            this.tb_configVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_configVersion.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configVersion.Name = "tb_configVersion";
            // 
            // tt_common
            // 
            this.tt_common.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_common.StyleManager = null;
            this.tt_common.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmGateway
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_configGeneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmGateway";
            this.p_configGeneral.ResumeLayout(false);
            this.p_configGeneral.PerformLayout();
            this.p_wiringDiagram.ResumeLayout(false);
            this.p_wiringDiagram.PerformLayout();
            this.p_internalExtra.ResumeLayout(false);
            this.p_internalExtra.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.p_generalConfig.ResumeLayout(false);
            this.p_generalConfig.PerformLayout();
            this.p_connection.ResumeLayout(false);
            this.p_connection1.ResumeLayout(false);
            this.p_connection1.PerformLayout();
            this.p_dns.ResumeLayout(false);
            this.p_dns.PerformLayout();
            this.p_connection2.ResumeLayout(false);
            this.p_connection2.PerformLayout();
            this.p_conversions.ResumeLayout(false);
            this.p_conversions.PerformLayout();
            this.p_timeConfig.ResumeLayout(false);
            this.p_timeConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeNtpInternal)).EndInit();
            this.p_usbHost.ResumeLayout(false);
            this.p_usbHost.PerformLayout();
            this.p_setTime.ResumeLayout(false);
            this.p_setTime.PerformLayout();
            this.p_security.ResumeLayout(false);
            this.p_security.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel p_configGeneral;
        private System.Windows.Forms.Panel p_internalExtra;
        private JalvirixLabel label36;
        private JalvirixButton b_internalExtraSummary;
        private System.Windows.Forms.Panel panel12;
        private JalvirixLabel label34;
        private JalvirixLabel label35;
        private JalvirixButton b_internalExtra;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel p_generalConfig;
        private System.Windows.Forms.Panel panel3;
        private JalvirixLabel label20;
        private JalvirixTextBox tb_projectDescription;
        private JalvirixLabel label13;
        private JalvirixLabel label5;
        private JalvirixTextBox tb_configName;
        private System.Windows.Forms.FlowLayoutPanel p_connection;
        private System.Windows.Forms.Panel p_connection1;
        private JalvirixLabel label21;
        private System.Windows.Forms.Panel panel2;
        private JalvirixCheckBox cb_configDHCP;
        private JalvirixLabel label6;
        private JalvirixLabel label7;
        private JalvirixLabel label8;
        private JalvirixTextBox tb_configIP;
        private JalvirixTextBox tb_configGateway;
        private JalvirixTextBox tb_configNetMask;
        private System.Windows.Forms.Panel p_dns;
        private JalvirixLabel l_configDns;
        private JalvirixTextBox tb_configDns;
        private JalvirixTextBox tb_configDns2;
        private JalvirixLabel l_configDns2;
        private System.Windows.Forms.Panel p_connection2;
        private JalvirixLabel label12;
        private System.Windows.Forms.Panel p_conversions;
        private System.Windows.Forms.Panel panel4;
        private JalvirixLabel label22;
        private JalvirixButton b_configConversions;
        private JalvirixLabel label18;
        private System.Windows.Forms.Panel p_timeConfig;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixLabel metroLabel4;
        private JalvirixLabel metroLabel3;
        private JalvirixLabel metroLabel2;
        private NumericBoxEx nb_timeNtpInternal;
        public ComboBoxEx cb_timeZone;
        private JalvirixTextBox tb_timeNtp;
        private System.Windows.Forms.Panel panel13;
        private JalvirixLabel metroLabel1;
        private System.Windows.Forms.Panel p_usbHost;
        private System.Windows.Forms.Panel panel11;
        private JalvirixLabel label33;
        private JalvirixLabel label26;
        private JalvirixButton b_usbSettings;
        private System.Windows.Forms.Panel p_setTime;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixButton b_setTime;
        private JalvirixCheckBox cb_setTimeDownLoad;
        private System.Windows.Forms.Panel panel14;
        private JalvirixLabel jalvirixLabel3;
        private System.Windows.Forms.Panel p_security;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixButton b_securitySettings;
        private System.Windows.Forms.Panel panel10;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel label11;
        private JalvirixTextBox tb_compatibilityID;
        private JalvirixLabel l_configFactory;
        private JalvirixLabel label16;
        private MetroFramework.Controls.MetroComboBox cb_configLicense;
        private JalvirixLabel label14;
        private JalvirixButton b_configFactory;
        private JalvirixTextBox tb_compatibleDevice;
        private System.Windows.Forms.CheckBox cb_configEndianness;
        private JalvirixLabel label10;
        private JalvirixLabel label9;
        private JalvirixLabel label4;
        private JalvirixTextBox tb_configTimeStamp;
        private JalvirixTextBox tb_configCompatibility;
        private JalvirixTextBox tb_configVersion;
        private MetroFramework.Components.MetroToolTip tt_common;
        private JalvirixCheckBox cb_timeEnabled;
        private Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_password;
        private JalvirixButton b_changePwd;
        private System.Windows.Forms.Panel p_wiringDiagram;
        private JalvirixLabel jalvirixLabel6;
        private System.Windows.Forms.Panel panel5;
        private JalvirixLabel jalvirixLabel7;
        private JalvirixButton b_viewDiagram;
    }
}
