using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC.External;

namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmNC
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNC));
            this.p_main = new System.Windows.Forms.Panel();
            this.label8 = new JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.p_nc = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nb_NCInstance = new NumericBoxEx();
            this.p_destination = new System.Windows.Forms.Panel();
            this.p_otherAddress = new System.Windows.Forms.Panel();
            this.tb_destOtherAddress = new JalvirixTextBox();
            this.metroLabel3 = new JalvirixLabel();
            this.cb_broadcastOther = new JalvirixCheckBox();
            this.p_macAddress = new System.Windows.Forms.Panel();
            this.nb_destMacAddress = new NumericBoxEx();
            this.cb_broadcastMAC = new JalvirixCheckBox();
            this.l_destAddress = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_ipPort = new System.Windows.Forms.Panel();
            this.cb_broadcastIP = new JalvirixCheckBox();
            this.l_port = new JalvirixLabel();
            this.tb_destIPPort = new JalvirixTextBox();
            this.label1 = new JalvirixLabel();
            this.nb_destPort = new NumericBoxEx();
            this.cb_transNormal = new JalvirixCheckBox();
            this.cb_transFault = new JalvirixCheckBox();
            this.cb_transOffNormal = new JalvirixCheckBox();
            this.cb_destAdvanced = new JalvirixCheckBox();
            this.p_device = new System.Windows.Forms.Panel();
            this.nb_destInstanceNumber = new NumericBoxEx();
            this.label19 = new JalvirixLabel();
            this.p_destAdvanced = new System.Windows.Forms.Panel();
            this.cb_sunday = new JalvirixCheckBox();
            this.cb_saturday = new JalvirixCheckBox();
            this.cb_friday = new JalvirixCheckBox();
            this.cb_thursday = new JalvirixCheckBox();
            this.cb_wednesday = new JalvirixCheckBox();
            this.cb_tuesday = new JalvirixCheckBox();
            this.cb_monday = new JalvirixCheckBox();
            this.cb_issueConfirmedNotifications = new JalvirixCheckBox();
            this.label11 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.tb_destValidDays = new JalvirixTextBox();
            this.dtp_toTime = new System.Windows.Forms.DateTimePicker();
            this.dtp_fromTime = new System.Windows.Forms.DateTimePicker();
            this.label12 = new JalvirixLabel();
            this.label20 = new JalvirixLabel();
            this.tb_destName = new JalvirixTextBox();
            this.label10 = new JalvirixLabel();
            this.p_netNumber = new System.Windows.Forms.Panel();
            this.cb_globalBroadcast = new JalvirixCheckBox();
            this.tb_destNetNumber = new JalvirixTextBox();
            this.label17 = new JalvirixLabel();
            this.cb_destType = new ComboBoxEx();
            this.label15 = new JalvirixLabel();
            this.tb_destTransitions = new JalvirixTextBox();
            this.b_addDestListItem = new JalvirixButton();
            this.cb_ncAdvanced = new JalvirixCheckBox();
            this.p_ncAdvanced = new System.Windows.Forms.Panel();
            this.nb_priority1 = new NumericBoxEx();
            this.lprior3 = new JalvirixLabel();
            this.lprior2 = new JalvirixLabel();
            this.nb_priority3 = new NumericBoxEx();
            this.nb_priority2 = new NumericBoxEx();
            this.lprior1 = new JalvirixLabel();
            this.cb_ncNormal = new JalvirixCheckBox();
            this.cb_ncFault = new JalvirixCheckBox();
            this.cb_ncOffNormal = new JalvirixCheckBox();
            this.label2 = new JalvirixLabel();
            this.tb_ackRequired = new JalvirixTextBox();
            this.label6 = new JalvirixLabel();
            this.b_removeDestListItem = new JalvirixButton();
            this.tb_NCName = new JalvirixTextBox();
            this.label7 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.lb_destContained = new System.Windows.Forms.ListBox();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_removeNC = new JalvirixButton();
            this.lb_ncList = new System.Windows.Forms.ListBox();
            this.b_addNC = new JalvirixButton();
            this.p_NCEmpty = new CustomPanel();
            this.label35 = new JalvirixLabel();
            this.mc_ackRequired = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.tsmi_offNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fault = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_normal = new System.Windows.Forms.ToolStripMenuItem();
            this.mc_validDays = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.tsmi_monday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_tuesday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_wednesday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_thursday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_friday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_saturday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_sunday = new System.Windows.Forms.ToolStripMenuItem();
            this.mc_transitions = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.tsmi_transOffNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_transFault = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_transNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.tt_nc = new MetroFramework.Components.MetroToolTip();
            this.p_main.SuspendLayout();
            this.p_nc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_NCInstance)).BeginInit();
            this.p_destination.SuspendLayout();
            this.p_otherAddress.SuspendLayout();
            this.p_macAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destMacAddress)).BeginInit();
            this.p_ipPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destPort)).BeginInit();
            this.p_device.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destInstanceNumber)).BeginInit();
            this.p_destAdvanced.SuspendLayout();
            this.p_netNumber.SuspendLayout();
            this.p_ncAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority2)).BeginInit();
            this.p_NCEmpty.SuspendLayout();
            this.mc_ackRequired.SuspendLayout();
            this.mc_validDays.SuspendLayout();
            this.mc_transitions.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.label8);
            this.p_main.Controls.Add(this.panel3);
            this.p_main.Controls.Add(this.p_nc);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Controls.Add(this.b_removeNC);
            this.p_main.Controls.Add(this.lb_ncList);
            this.p_main.Controls.Add(this.b_addNC);
            this.p_main.Controls.Add(this.p_NCEmpty);
            this.p_main.Name = "p_main";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.DimGray;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label8.Name = "label8";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // p_nc
            // 
            this.p_nc.Controls.Add(this.panel1);
            this.p_nc.Controls.Add(this.nb_NCInstance);
            this.p_nc.Controls.Add(this.p_destination);
            this.p_nc.Controls.Add(this.b_addDestListItem);
            this.p_nc.Controls.Add(this.cb_ncAdvanced);
            this.p_nc.Controls.Add(this.p_ncAdvanced);
            this.p_nc.Controls.Add(this.label6);
            this.p_nc.Controls.Add(this.b_removeDestListItem);
            this.p_nc.Controls.Add(this.tb_NCName);
            this.p_nc.Controls.Add(this.label7);
            this.p_nc.Controls.Add(this.label5);
            this.p_nc.Controls.Add(this.lb_destContained);
            resources.ApplyResources(this.p_nc, "p_nc");
            this.p_nc.Name = "p_nc";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // nb_NCInstance
            // 
            resources.ApplyResources(this.nb_NCInstance, "nb_NCInstance");
            this.nb_NCInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_NCInstance.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_NCInstance.Name = "nb_NCInstance";
            this.nb_NCInstance.Validating += new System.ComponentModel.CancelEventHandler(this.nb_NCInstance_Validating);
            this.nb_NCInstance.Validated += new System.EventHandler(this.nb_NCInstance_Validated);
            // 
            // p_destination
            // 
            this.p_destination.Controls.Add(this.p_otherAddress);
            this.p_destination.Controls.Add(this.p_macAddress);
            this.p_destination.Controls.Add(this.panel2);
            this.p_destination.Controls.Add(this.p_ipPort);
            this.p_destination.Controls.Add(this.cb_transNormal);
            this.p_destination.Controls.Add(this.cb_transFault);
            this.p_destination.Controls.Add(this.cb_transOffNormal);
            this.p_destination.Controls.Add(this.cb_destAdvanced);
            this.p_destination.Controls.Add(this.p_device);
            this.p_destination.Controls.Add(this.p_destAdvanced);
            this.p_destination.Controls.Add(this.label20);
            this.p_destination.Controls.Add(this.tb_destName);
            this.p_destination.Controls.Add(this.label10);
            this.p_destination.Controls.Add(this.p_netNumber);
            this.p_destination.Controls.Add(this.cb_destType);
            this.p_destination.Controls.Add(this.label15);
            this.p_destination.Controls.Add(this.tb_destTransitions);
            resources.ApplyResources(this.p_destination, "p_destination");
            this.p_destination.Name = "p_destination";
            // 
            // p_otherAddress
            // 
            this.p_otherAddress.Controls.Add(this.tb_destOtherAddress);
            this.p_otherAddress.Controls.Add(this.metroLabel3);
            this.p_otherAddress.Controls.Add(this.cb_broadcastOther);
            resources.ApplyResources(this.p_otherAddress, "p_otherAddress");
            this.p_otherAddress.Name = "p_otherAddress";
            // 
            // tb_destOtherAddress
            // 
            resources.ApplyResources(this.tb_destOtherAddress, "tb_destOtherAddress");
            this.tb_destOtherAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destOtherAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destOtherAddress.Name = "tb_destOtherAddress";
            this.tb_destOtherAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tb_destOtherAddress_Validating);
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // cb_broadcastOther
            // 
            resources.ApplyResources(this.cb_broadcastOther, "cb_broadcastOther");
            this.cb_broadcastOther.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_broadcastOther.Name = "cb_broadcastOther";
            this.cb_broadcastOther.CheckedChanged += new System.EventHandler(this.cb_broadcastOther_CheckedChanged);
            // 
            // p_macAddress
            // 
            this.p_macAddress.Controls.Add(this.nb_destMacAddress);
            this.p_macAddress.Controls.Add(this.cb_broadcastMAC);
            this.p_macAddress.Controls.Add(this.l_destAddress);
            resources.ApplyResources(this.p_macAddress, "p_macAddress");
            this.p_macAddress.Name = "p_macAddress";
            // 
            // nb_destMacAddress
            // 
            resources.ApplyResources(this.nb_destMacAddress, "nb_destMacAddress");
            this.nb_destMacAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_destMacAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_destMacAddress.Name = "nb_destMacAddress";
            // 
            // cb_broadcastMAC
            // 
            resources.ApplyResources(this.cb_broadcastMAC, "cb_broadcastMAC");
            this.cb_broadcastMAC.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_broadcastMAC.Name = "cb_broadcastMAC";
            this.cb_broadcastMAC.CheckedChanged += new System.EventHandler(this.cb_broadcast_CheckedChanged);
            // 
            // l_destAddress
            // 
            resources.ApplyResources(this.l_destAddress, "l_destAddress");
            this.l_destAddress.ForeColor = System.Drawing.Color.Black;
            this.l_destAddress.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_destAddress.Name = "l_destAddress";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            // 
            // p_ipPort
            // 
            this.p_ipPort.Controls.Add(this.cb_broadcastIP);
            this.p_ipPort.Controls.Add(this.l_port);
            this.p_ipPort.Controls.Add(this.tb_destIPPort);
            this.p_ipPort.Controls.Add(this.label1);
            this.p_ipPort.Controls.Add(this.nb_destPort);
            resources.ApplyResources(this.p_ipPort, "p_ipPort");
            this.p_ipPort.Name = "p_ipPort";
            // 
            // cb_broadcastIP
            // 
            resources.ApplyResources(this.cb_broadcastIP, "cb_broadcastIP");
            this.cb_broadcastIP.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_broadcastIP.Name = "cb_broadcastIP";
            this.cb_broadcastIP.CheckedChanged += new System.EventHandler(this.cb_broadcastIP_CheckedChanged);
            // 
            // l_port
            // 
            resources.ApplyResources(this.l_port, "l_port");
            this.l_port.ForeColor = System.Drawing.Color.Black;
            this.l_port.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_port.Name = "l_port";
            // 
            // tb_destIPPort
            // 
            resources.ApplyResources(this.tb_destIPPort, "tb_destIPPort");
            this.tb_destIPPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destIPPort.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destIPPort.Name = "tb_destIPPort";
            this.tb_destIPPort.Validating += new System.ComponentModel.CancelEventHandler(this.tb_destIPPort_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // nb_destPort
            // 
            resources.ApplyResources(this.nb_destPort, "nb_destPort");
            this.nb_destPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_destPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_destPort.Name = "nb_destPort";
            this.nb_destPort.ValueChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // cb_transNormal
            // 
            resources.ApplyResources(this.cb_transNormal, "cb_transNormal");
            this.cb_transNormal.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_transNormal.Name = "cb_transNormal";
            this.cb_transNormal.CheckedChanged += new System.EventHandler(this.TransitionChanged);
            // 
            // cb_transFault
            // 
            resources.ApplyResources(this.cb_transFault, "cb_transFault");
            this.cb_transFault.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_transFault.Name = "cb_transFault";
            this.cb_transFault.CheckedChanged += new System.EventHandler(this.TransitionChanged);
            // 
            // cb_transOffNormal
            // 
            resources.ApplyResources(this.cb_transOffNormal, "cb_transOffNormal");
            this.cb_transOffNormal.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_transOffNormal.Name = "cb_transOffNormal";
            this.cb_transOffNormal.CheckedChanged += new System.EventHandler(this.TransitionChanged);
            // 
            // cb_destAdvanced
            // 
            resources.ApplyResources(this.cb_destAdvanced, "cb_destAdvanced");
            this.cb_destAdvanced.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_destAdvanced.Name = "cb_destAdvanced";
            this.cb_destAdvanced.CheckedChanged += new System.EventHandler(this.cb_destAdvanced_CheckedChanged);
            // 
            // p_device
            // 
            this.p_device.Controls.Add(this.nb_destInstanceNumber);
            this.p_device.Controls.Add(this.label19);
            resources.ApplyResources(this.p_device, "p_device");
            this.p_device.Name = "p_device";
            // 
            // nb_destInstanceNumber
            // 
            resources.ApplyResources(this.nb_destInstanceNumber, "nb_destInstanceNumber");
            this.nb_destInstanceNumber.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_destInstanceNumber.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_destInstanceNumber.Name = "nb_destInstanceNumber";
            this.nb_destInstanceNumber.ValueChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // p_destAdvanced
            // 
            this.p_destAdvanced.Controls.Add(this.cb_sunday);
            this.p_destAdvanced.Controls.Add(this.cb_saturday);
            this.p_destAdvanced.Controls.Add(this.cb_friday);
            this.p_destAdvanced.Controls.Add(this.cb_thursday);
            this.p_destAdvanced.Controls.Add(this.cb_wednesday);
            this.p_destAdvanced.Controls.Add(this.cb_tuesday);
            this.p_destAdvanced.Controls.Add(this.cb_monday);
            this.p_destAdvanced.Controls.Add(this.cb_issueConfirmedNotifications);
            this.p_destAdvanced.Controls.Add(this.label11);
            this.p_destAdvanced.Controls.Add(this.label13);
            this.p_destAdvanced.Controls.Add(this.tb_destValidDays);
            this.p_destAdvanced.Controls.Add(this.dtp_toTime);
            this.p_destAdvanced.Controls.Add(this.dtp_fromTime);
            this.p_destAdvanced.Controls.Add(this.label12);
            resources.ApplyResources(this.p_destAdvanced, "p_destAdvanced");
            this.p_destAdvanced.Name = "p_destAdvanced";
            // 
            // cb_sunday
            // 
            resources.ApplyResources(this.cb_sunday, "cb_sunday");
            this.cb_sunday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_sunday.Name = "cb_sunday";
            this.cb_sunday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_saturday
            // 
            resources.ApplyResources(this.cb_saturday, "cb_saturday");
            this.cb_saturday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_saturday.Name = "cb_saturday";
            this.cb_saturday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_friday
            // 
            resources.ApplyResources(this.cb_friday, "cb_friday");
            this.cb_friday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_friday.Name = "cb_friday";
            this.cb_friday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_thursday
            // 
            resources.ApplyResources(this.cb_thursday, "cb_thursday");
            this.cb_thursday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_thursday.Name = "cb_thursday";
            this.cb_thursday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_wednesday
            // 
            resources.ApplyResources(this.cb_wednesday, "cb_wednesday");
            this.cb_wednesday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_wednesday.Name = "cb_wednesday";
            this.cb_wednesday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_tuesday
            // 
            resources.ApplyResources(this.cb_tuesday, "cb_tuesday");
            this.cb_tuesday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_tuesday.Name = "cb_tuesday";
            this.cb_tuesday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_monday
            // 
            resources.ApplyResources(this.cb_monday, "cb_monday");
            this.cb_monday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_monday.Name = "cb_monday";
            this.cb_monday.CheckedChanged += new System.EventHandler(this.ValidDaysChanged);
            // 
            // cb_issueConfirmedNotifications
            // 
            resources.ApplyResources(this.cb_issueConfirmedNotifications, "cb_issueConfirmedNotifications");
            this.cb_issueConfirmedNotifications.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_issueConfirmedNotifications.Name = "cb_issueConfirmedNotifications";
            this.cb_issueConfirmedNotifications.CheckedChanged += new System.EventHandler(this.cb_issueConfirmedNotifications_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // tb_destValidDays
            // 
            resources.ApplyResources(this.tb_destValidDays, "tb_destValidDays");
            this.tb_destValidDays.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destValidDays.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destValidDays.Name = "tb_destValidDays";
            this.tb_destValidDays.ReadOnly = true;
            this.tb_destValidDays.Click += new System.EventHandler(this.metroTextBox5_Click);
            this.tb_destValidDays.TextChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // dtp_toTime
            // 
            resources.ApplyResources(this.dtp_toTime, "dtp_toTime");
            this.dtp_toTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_toTime.Name = "dtp_toTime";
            this.dtp_toTime.ShowUpDown = true;
            this.dtp_toTime.ValueChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // dtp_fromTime
            // 
            resources.ApplyResources(this.dtp_fromTime, "dtp_fromTime");
            this.dtp_fromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_fromTime.Name = "dtp_fromTime";
            this.dtp_fromTime.ShowUpDown = true;
            this.dtp_fromTime.ValueChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // tb_destName
            // 
            resources.ApplyResources(this.tb_destName, "tb_destName");
            this.tb_destName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destName.Name = "tb_destName";
            this.tb_destName.TextChanged += new System.EventHandler(this.TextChangedDestination);
            this.tb_destName.Leave += new System.EventHandler(this.tb_destName_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // p_netNumber
            // 
            this.p_netNumber.Controls.Add(this.cb_globalBroadcast);
            this.p_netNumber.Controls.Add(this.tb_destNetNumber);
            this.p_netNumber.Controls.Add(this.label17);
            resources.ApplyResources(this.p_netNumber, "p_netNumber");
            this.p_netNumber.Name = "p_netNumber";
            // 
            // cb_globalBroadcast
            // 
            resources.ApplyResources(this.cb_globalBroadcast, "cb_globalBroadcast");
            this.cb_globalBroadcast.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_globalBroadcast.Name = "cb_globalBroadcast";
            this.cb_globalBroadcast.CheckedChanged += new System.EventHandler(this.cb_globalBroadcast_CheckedChanged);
            // 
            // tb_destNetNumber
            // 
            resources.ApplyResources(this.tb_destNetNumber, "tb_destNetNumber");
            this.tb_destNetNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destNetNumber.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destNetNumber.Name = "tb_destNetNumber";
            this.tb_destNetNumber.TextChanged += new System.EventHandler(this.TextChangedDestination);
            this.tb_destNetNumber.Validating += new System.ComponentModel.CancelEventHandler(this.tb_destNetNumber_Validating);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // cb_destType
            // 
            this.cb_destType.BackColor = System.Drawing.Color.White;
            this.cb_destType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_destType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_destType.DropDownWidth = 134;
            resources.ApplyResources(this.cb_destType, "cb_destType");
            this.cb_destType.FormattingEnabled = true;
            this.cb_destType.GreyedBackColor = false;
            this.cb_destType.Items.AddRange(new object[] {
            resources.GetString("cb_destType.Items"),
            resources.GetString("cb_destType.Items1"),
            resources.GetString("cb_destType.Items2"),
            resources.GetString("cb_destType.Items3")});
            this.cb_destType.Name = "cb_destType";
            this.cb_destType.SelectedIndexChanged += new System.EventHandler(this.cb_destType_SelectedIndexChanged);
            this.cb_destType.TextChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // tb_destTransitions
            // 
            resources.ApplyResources(this.tb_destTransitions, "tb_destTransitions");
            this.tb_destTransitions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destTransitions.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destTransitions.Name = "tb_destTransitions";
            this.tb_destTransitions.ReadOnly = true;
            this.tb_destTransitions.Click += new System.EventHandler(this.tb_destTransitions_Click);
            this.tb_destTransitions.TextChanged += new System.EventHandler(this.TextChangedDestination);
            // 
            // b_addDestListItem
            // 
            resources.ApplyResources(this.b_addDestListItem, "b_addDestListItem");
            this.b_addDestListItem.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addDestListItem.Name = "b_addDestListItem";
            this.b_addDestListItem.Click += new System.EventHandler(this.b_addDestListItem_Click);
            // 
            // cb_ncAdvanced
            // 
            resources.ApplyResources(this.cb_ncAdvanced, "cb_ncAdvanced");
            this.cb_ncAdvanced.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ncAdvanced.Name = "cb_ncAdvanced";
            this.cb_ncAdvanced.CheckedChanged += new System.EventHandler(this.cb_ncAdvanced_CheckedChanged);
            // 
            // p_ncAdvanced
            // 
            this.p_ncAdvanced.Controls.Add(this.nb_priority1);
            this.p_ncAdvanced.Controls.Add(this.lprior3);
            this.p_ncAdvanced.Controls.Add(this.lprior2);
            this.p_ncAdvanced.Controls.Add(this.nb_priority3);
            this.p_ncAdvanced.Controls.Add(this.nb_priority2);
            this.p_ncAdvanced.Controls.Add(this.lprior1);
            this.p_ncAdvanced.Controls.Add(this.cb_ncNormal);
            this.p_ncAdvanced.Controls.Add(this.cb_ncFault);
            this.p_ncAdvanced.Controls.Add(this.cb_ncOffNormal);
            this.p_ncAdvanced.Controls.Add(this.label2);
            this.p_ncAdvanced.Controls.Add(this.tb_ackRequired);
            resources.ApplyResources(this.p_ncAdvanced, "p_ncAdvanced");
            this.p_ncAdvanced.Name = "p_ncAdvanced";
            // 
            // nb_priority1
            // 
            resources.ApplyResources(this.nb_priority1, "nb_priority1");
            this.nb_priority1.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_priority1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_priority1.Name = "nb_priority1";
            // 
            // lprior3
            // 
            resources.ApplyResources(this.lprior3, "lprior3");
            this.lprior3.ForeColor = System.Drawing.Color.Black;
            this.lprior3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lprior3.Name = "lprior3";
            // 
            // lprior2
            // 
            resources.ApplyResources(this.lprior2, "lprior2");
            this.lprior2.ForeColor = System.Drawing.Color.Black;
            this.lprior2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lprior2.Name = "lprior2";
            // 
            // nb_priority3
            // 
            resources.ApplyResources(this.nb_priority3, "nb_priority3");
            this.nb_priority3.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_priority3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_priority3.Name = "nb_priority3";
            this.nb_priority3.ValueChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // nb_priority2
            // 
            resources.ApplyResources(this.nb_priority2, "nb_priority2");
            this.nb_priority2.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_priority2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_priority2.Name = "nb_priority2";
            this.nb_priority2.ValueChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // lprior1
            // 
            resources.ApplyResources(this.lprior1, "lprior1");
            this.lprior1.ForeColor = System.Drawing.Color.Black;
            this.lprior1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lprior1.Name = "lprior1";
            // 
            // cb_ncNormal
            // 
            resources.ApplyResources(this.cb_ncNormal, "cb_ncNormal");
            this.cb_ncNormal.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ncNormal.Name = "cb_ncNormal";
            this.cb_ncNormal.CheckedChanged += new System.EventHandler(this.AckRequiredChanged);
            // 
            // cb_ncFault
            // 
            resources.ApplyResources(this.cb_ncFault, "cb_ncFault");
            this.cb_ncFault.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ncFault.Name = "cb_ncFault";
            this.cb_ncFault.CheckedChanged += new System.EventHandler(this.AckRequiredChanged);
            // 
            // cb_ncOffNormal
            // 
            resources.ApplyResources(this.cb_ncOffNormal, "cb_ncOffNormal");
            this.cb_ncOffNormal.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ncOffNormal.Name = "cb_ncOffNormal";
            this.cb_ncOffNormal.CheckedChanged += new System.EventHandler(this.AckRequiredChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // tb_ackRequired
            // 
            resources.ApplyResources(this.tb_ackRequired, "tb_ackRequired");
            this.tb_ackRequired.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_ackRequired.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_ackRequired.Name = "tb_ackRequired";
            this.tb_ackRequired.ReadOnly = true;
            this.tb_ackRequired.Click += new System.EventHandler(this.tb_pwd_Click);
            this.tb_ackRequired.TextChanged += new System.EventHandler(this.ControlTextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // b_removeDestListItem
            // 
            resources.ApplyResources(this.b_removeDestListItem, "b_removeDestListItem");
            this.b_removeDestListItem.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_removeDestListItem.Name = "b_removeDestListItem";
            this.b_removeDestListItem.Click += new System.EventHandler(this.b_removeDestListItem_Click);
            // 
            // tb_NCName
            // 
            resources.ApplyResources(this.tb_NCName, "tb_NCName");
            this.tb_NCName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_NCName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_NCName.Name = "tb_NCName";
            this.tb_NCName.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_NCName.Leave += new System.EventHandler(this.tb_NCName_Leave);
            this.tb_NCName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_NCName_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // lb_destContained
            // 
            this.lb_destContained.AllowDrop = true;
            resources.ApplyResources(this.lb_destContained, "lb_destContained");
            this.lb_destContained.FormattingEnabled = true;
            this.lb_destContained.Name = "lb_destContained";
            this.lb_destContained.SelectedIndexChanged += new System.EventHandler(this.lb_destContained_SelectedIndexChanged);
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
            // b_removeNC
            // 
            resources.ApplyResources(this.b_removeNC, "b_removeNC");
            this.b_removeNC.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_removeNC.Name = "b_removeNC";
            this.b_removeNC.Click += new System.EventHandler(this.b_removeNC_Click);
            // 
            // lb_ncList
            // 
            resources.ApplyResources(this.lb_ncList, "lb_ncList");
            this.lb_ncList.FormattingEnabled = true;
            this.lb_ncList.Name = "lb_ncList";
            this.lb_ncList.SelectedIndexChanged += new System.EventHandler(this.lb_nc_SelectedIndexChanged);
            // 
            // b_addNC
            // 
            resources.ApplyResources(this.b_addNC, "b_addNC");
            this.b_addNC.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addNC.Name = "b_addNC";
            this.b_addNC.Click += new System.EventHandler(this.b_Add_Click);
            // 
            // p_NCEmpty
            // 
            this.p_NCEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_NCEmpty.Controls.Add(this.label35);
            resources.ApplyResources(this.p_NCEmpty, "p_NCEmpty");
            this.p_NCEmpty.Name = "p_NCEmpty";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            // 
            // mc_ackRequired
            // 
            this.mc_ackRequired.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mc_ackRequired.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_offNormal,
            this.tsmi_fault,
            this.tsmi_normal});
            this.mc_ackRequired.Name = "metroContextMenu1";
            resources.ApplyResources(this.mc_ackRequired, "mc_ackRequired");
            this.mc_ackRequired.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.mc_ackRequired_Closing);
            this.mc_ackRequired.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mc_ackRequired_ItemClicked);
            // 
            // tsmi_offNormal
            // 
            this.tsmi_offNormal.CheckOnClick = true;
            this.tsmi_offNormal.Name = "tsmi_offNormal";
            resources.ApplyResources(this.tsmi_offNormal, "tsmi_offNormal");
            // 
            // tsmi_fault
            // 
            this.tsmi_fault.CheckOnClick = true;
            this.tsmi_fault.Name = "tsmi_fault";
            resources.ApplyResources(this.tsmi_fault, "tsmi_fault");
            // 
            // tsmi_normal
            // 
            this.tsmi_normal.CheckOnClick = true;
            this.tsmi_normal.Name = "tsmi_normal";
            resources.ApplyResources(this.tsmi_normal, "tsmi_normal");
            // 
            // mc_validDays
            // 
            this.mc_validDays.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mc_validDays.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_monday,
            this.tsmi_tuesday,
            this.tsmi_wednesday,
            this.tsmi_thursday,
            this.tsmi_friday,
            this.tsmi_saturday,
            this.tsmi_sunday});
            this.mc_validDays.Name = "metroContextMenu1";
            resources.ApplyResources(this.mc_validDays, "mc_validDays");
            this.mc_validDays.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.mc_validDays_Closing);
            this.mc_validDays.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mc_validDays_ItemClicked);
            // 
            // tsmi_monday
            // 
            this.tsmi_monday.CheckOnClick = true;
            this.tsmi_monday.Name = "tsmi_monday";
            resources.ApplyResources(this.tsmi_monday, "tsmi_monday");
            // 
            // tsmi_tuesday
            // 
            this.tsmi_tuesday.CheckOnClick = true;
            this.tsmi_tuesday.Name = "tsmi_tuesday";
            resources.ApplyResources(this.tsmi_tuesday, "tsmi_tuesday");
            // 
            // tsmi_wednesday
            // 
            this.tsmi_wednesday.CheckOnClick = true;
            this.tsmi_wednesday.Name = "tsmi_wednesday";
            resources.ApplyResources(this.tsmi_wednesday, "tsmi_wednesday");
            // 
            // tsmi_thursday
            // 
            this.tsmi_thursday.CheckOnClick = true;
            this.tsmi_thursday.Name = "tsmi_thursday";
            resources.ApplyResources(this.tsmi_thursday, "tsmi_thursday");
            // 
            // tsmi_friday
            // 
            this.tsmi_friday.CheckOnClick = true;
            this.tsmi_friday.Name = "tsmi_friday";
            resources.ApplyResources(this.tsmi_friday, "tsmi_friday");
            // 
            // tsmi_saturday
            // 
            this.tsmi_saturday.CheckOnClick = true;
            this.tsmi_saturday.Name = "tsmi_saturday";
            resources.ApplyResources(this.tsmi_saturday, "tsmi_saturday");
            // 
            // tsmi_sunday
            // 
            this.tsmi_sunday.CheckOnClick = true;
            this.tsmi_sunday.Name = "tsmi_sunday";
            resources.ApplyResources(this.tsmi_sunday, "tsmi_sunday");
            // 
            // mc_transitions
            // 
            this.mc_transitions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mc_transitions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_transOffNormal,
            this.tsmi_transFault,
            this.tsmi_transNormal});
            this.mc_transitions.Name = "metroContextMenu1";
            resources.ApplyResources(this.mc_transitions, "mc_transitions");
            this.mc_transitions.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.mc_transitions_Closing);
            this.mc_transitions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mc_transitions_ItemClicked);
            // 
            // tsmi_transOffNormal
            // 
            this.tsmi_transOffNormal.CheckOnClick = true;
            this.tsmi_transOffNormal.Name = "tsmi_transOffNormal";
            resources.ApplyResources(this.tsmi_transOffNormal, "tsmi_transOffNormal");
            // 
            // tsmi_transFault
            // 
            this.tsmi_transFault.CheckOnClick = true;
            this.tsmi_transFault.Name = "tsmi_transFault";
            resources.ApplyResources(this.tsmi_transFault, "tsmi_transFault");
            // 
            // tsmi_transNormal
            // 
            this.tsmi_transNormal.CheckOnClick = true;
            this.tsmi_transNormal.Name = "tsmi_transNormal";
            resources.ApplyResources(this.tsmi_transNormal, "tsmi_transNormal");
            // 
            // tt_nc
            // 
            this.tt_nc.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_nc.StyleManager = null;
            this.tt_nc.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmNC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNC";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmNC_Load);
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.p_nc.ResumeLayout(false);
            this.p_nc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_NCInstance)).EndInit();
            this.p_destination.ResumeLayout(false);
            this.p_destination.PerformLayout();
            this.p_otherAddress.ResumeLayout(false);
            this.p_otherAddress.PerformLayout();
            this.p_macAddress.ResumeLayout(false);
            this.p_macAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destMacAddress)).EndInit();
            this.p_ipPort.ResumeLayout(false);
            this.p_ipPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destPort)).EndInit();
            this.p_device.ResumeLayout(false);
            this.p_device.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destInstanceNumber)).EndInit();
            this.p_destAdvanced.ResumeLayout(false);
            this.p_destAdvanced.PerformLayout();
            this.p_netNumber.ResumeLayout(false);
            this.p_netNumber.PerformLayout();
            this.p_ncAdvanced.ResumeLayout(false);
            this.p_ncAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_priority2)).EndInit();
            this.p_NCEmpty.ResumeLayout(false);
            this.p_NCEmpty.PerformLayout();
            this.mc_ackRequired.ResumeLayout(false);
            this.mc_validDays.ResumeLayout(false);
            this.mc_transitions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_main;
        protected internal System.Windows.Forms.ListBox lb_ncList;
        protected internal MetroFramework.Controls.MetroContextMenu mc_ackRequired;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_offNormal;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_fault;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_normal;
        protected internal System.Windows.Forms.ListBox lb_destContained;
        protected internal System.Windows.Forms.DateTimePicker dtp_toTime;
        protected internal System.Windows.Forms.DateTimePicker dtp_fromTime;
        protected internal MetroFramework.Controls.MetroContextMenu mc_validDays;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_monday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_tuesday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_wednesday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_thursday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_friday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_saturday;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_sunday;
        protected internal System.Windows.Forms.Panel p_device;
        protected internal System.Windows.Forms.Panel p_netNumber;
        public ComboBoxEx cb_destType;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private MetroFramework.Controls.MetroContextMenu mc_transitions;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_transOffNormal;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_transFault;
        protected internal System.Windows.Forms.ToolStripMenuItem tsmi_transNormal;
        private JalvirixButton b_removeDestListItem;
        protected internal System.Windows.Forms.Panel p_destination;
        protected internal System.Windows.Forms.Panel p_nc;
        protected internal MetroFramework.Components.MetroToolTip tt_nc;
        private JalvirixCheckBox cb_destAdvanced;
        protected internal System.Windows.Forms.Panel p_destAdvanced;
        private JalvirixCheckBox cb_ncAdvanced;
        protected internal System.Windows.Forms.Panel p_ncAdvanced;
        private JalvirixCheckBox cb_ncNormal;
        private JalvirixCheckBox cb_ncFault;
        private JalvirixCheckBox cb_ncOffNormal;
        private JalvirixCheckBox cb_sunday;
        private JalvirixCheckBox cb_saturday;
        private JalvirixCheckBox cb_friday;
        private JalvirixCheckBox cb_thursday;
        private JalvirixCheckBox cb_wednesday;
        private JalvirixCheckBox cb_tuesday;
        private JalvirixCheckBox cb_monday;
        private JalvirixCheckBox cb_transNormal;
        private JalvirixCheckBox cb_transFault;
        private JalvirixCheckBox cb_transOffNormal;
        private JalvirixButton b_addDestListItem;
        private NumericBoxEx nb_NCInstance;
        private NumericBoxEx nb_priority3;
        private NumericBoxEx nb_priority2;
        private NumericBoxEx nb_destPort;
        private CustomPanel p_NCEmpty;
        private JalvirixCheckBox cb_globalBroadcast;
        private JalvirixCheckBox cb_broadcastMAC;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel p_ipPort;
        private JalvirixCheckBox cb_broadcastIP;
        protected internal System.Windows.Forms.Panel p_macAddress;
        private NumericBoxEx nb_priority1;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel label8;
        protected internal System.Windows.Forms.Panel p_otherAddress;
        private JalvirixTextBox tb_destOtherAddress;
        private JalvirixLabel metroLabel3;
        private JalvirixButton b_addNC;
        private JalvirixButton b_removeNC;
        private JalvirixTextBox tb_ackRequired;
        private JalvirixTextBox tb_NCName;
        private JalvirixCheckBox cb_issueConfirmedNotifications;
        private JalvirixTextBox tb_destTransitions;
        private JalvirixTextBox tb_destValidDays;
        private JalvirixTextBox tb_destNetNumber;
        private JalvirixTextBox tb_destName;
        private JalvirixLabel label35;
        private JalvirixTextBox tb_destIPPort;
        private JalvirixLabel label6;
        private JalvirixLabel label7;
        private JalvirixLabel label2;
        private JalvirixLabel label13;
        private JalvirixLabel label12;
        private JalvirixLabel label11;
        private JalvirixLabel label10;
        private JalvirixLabel label5;
        private JalvirixLabel label15;
        private JalvirixLabel label19;
        private JalvirixLabel label17;
        private JalvirixLabel l_destAddress;
        private JalvirixLabel label20;
        private JalvirixLabel lprior3;
        private JalvirixLabel lprior2;
        private JalvirixLabel lprior1;
        private JalvirixLabel l_port;
        private JalvirixLabel label1;
        private JalvirixCheckBox cb_broadcastOther;
        private NumericBoxEx nb_destMacAddress;
        private NumericBoxEx nb_destInstanceNumber;
    }
}
