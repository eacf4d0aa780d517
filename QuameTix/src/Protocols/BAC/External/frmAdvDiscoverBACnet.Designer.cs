namespace QuameTix.Protocols.BAC.External
{
	partial class frmAdvDiscoverBACnet
	{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvDiscoverBACnet));
			this.p_discover = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.p_mstp = new System.Windows.Forms.Panel();
			this.nb_mstpTries = new QuameTix.NumericBoxEx();
			this.jalvirixLabel1 = new QuameTix.JalvirixLabel();
			this.p_mstpSlaves = new System.Windows.Forms.Panel();
			this.nb_mstpSlaveTout = new QuameTix.NumericBoxEx();
			this.metroLabel12 = new QuameTix.JalvirixLabel();
			this.metroLabel10 = new QuameTix.JalvirixLabel();
			this.nb_mstpMACEnd = new QuameTix.NumericBoxEx();
			this.nb_mstpMACStart = new QuameTix.NumericBoxEx();
			this.metroLabel11 = new QuameTix.JalvirixLabel();
			this.cb_mstpEnableSlaves = new QuameTix.JalvirixCheckBox();
			this.nb_mstpTout = new QuameTix.NumericBoxEx();
			this.metroLabel2 = new QuameTix.JalvirixLabel();
			this.metroLabel3 = new QuameTix.JalvirixLabel();
			this.nb_mstpStep = new QuameTix.NumericBoxEx();
			this.metroLabel6 = new QuameTix.JalvirixLabel();
			this.nb_mstpEnd = new QuameTix.NumericBoxEx();
			this.nb_mstpStart = new QuameTix.NumericBoxEx();
			this.metroLabel9 = new QuameTix.JalvirixLabel();
			this.l_mstpTitle = new QuameTix.JalvirixLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.b_save = new QuameTix.JalvirixButton();
			this.p_ip = new System.Windows.Forms.Panel();
			this.nb_IPtries = new QuameTix.NumericBoxEx();
			this.JalvirixLabel2 = new QuameTix.JalvirixLabel();
			this.p_ipMSTPMasters = new System.Windows.Forms.Panel();
			this.nb_netNumber = new QuameTix.NumericBoxEx();
			this.nb_ipMACTout = new QuameTix.NumericBoxEx();
			this.metroLabel14 = new QuameTix.JalvirixLabel();
			this.metroLabel15 = new QuameTix.JalvirixLabel();
			this.nb_ipMACEnd = new QuameTix.NumericBoxEx();
			this.nb_ipMACStart = new QuameTix.NumericBoxEx();
			this.metroLabel16 = new QuameTix.JalvirixLabel();
			this.metroLabel13 = new QuameTix.JalvirixLabel();
			this.cb_ipEnableMasters = new QuameTix.JalvirixCheckBox();
			this.label11 = new QuameTix.JalvirixLabel();
			this.nb_IPtimeout = new QuameTix.NumericBoxEx();
			this.metroLabel5 = new QuameTix.JalvirixLabel();
			this.metroLabel8 = new QuameTix.JalvirixLabel();
			this.nb_IPstep = new QuameTix.NumericBoxEx();
			this.metroLabel7 = new QuameTix.JalvirixLabel();
			this.nb_IPscanEnd = new QuameTix.NumericBoxEx();
			this.nb_IPscanStart = new QuameTix.NumericBoxEx();
			this.metroLabel4 = new QuameTix.JalvirixLabel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.b_cancel = new QuameTix.JalvirixButton();
			this.tt_advDiscoverBACnet = new MetroFramework.Components.MetroToolTip();
			this.p_discover.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.p_mstp.SuspendLayout();
			this.p_mstpSlaves.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpSlaveTout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpMACEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpMACStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpTout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpStart)).BeginInit();
			this.p_ip.SuspendLayout();
			this.p_ipMSTPMasters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nb_netNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACTout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPtimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPstep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPscanEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPscanStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPtries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpTries)).BeginInit();
			this.SuspendLayout();
			// 
			// p_discover
			// 
			resources.ApplyResources(this.p_discover, "p_discover");
			this.p_discover.Controls.Add(this.tableLayoutPanel1);
			this.p_discover.Name = "p_discover";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.p_mstp, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.b_save, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.p_ip, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.b_cancel, 2, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// p_mstp
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.p_mstp, 3);
			this.p_mstp.Controls.Add(this.nb_mstpTries);
			this.p_mstp.Controls.Add(this.jalvirixLabel1);
			this.p_mstp.Controls.Add(this.p_mstpSlaves);
			this.p_mstp.Controls.Add(this.cb_mstpEnableSlaves);
			this.p_mstp.Controls.Add(this.nb_mstpTout);
			this.p_mstp.Controls.Add(this.metroLabel2);
			this.p_mstp.Controls.Add(this.metroLabel3);
			this.p_mstp.Controls.Add(this.nb_mstpStep);
			this.p_mstp.Controls.Add(this.metroLabel6);
			this.p_mstp.Controls.Add(this.nb_mstpEnd);
			this.p_mstp.Controls.Add(this.nb_mstpStart);
			this.p_mstp.Controls.Add(this.metroLabel9);
			this.p_mstp.Controls.Add(this.l_mstpTitle);
			this.p_mstp.Controls.Add(this.panel1);
			resources.ApplyResources(this.p_mstp, "p_mstp");
			this.p_mstp.Name = "p_mstp";
			// 
			// p_mstpSlaves
			// 
			this.p_mstpSlaves.Controls.Add(this.nb_mstpSlaveTout);
			this.p_mstpSlaves.Controls.Add(this.metroLabel12);
			this.p_mstpSlaves.Controls.Add(this.metroLabel10);
			this.p_mstpSlaves.Controls.Add(this.nb_mstpMACEnd);
			this.p_mstpSlaves.Controls.Add(this.nb_mstpMACStart);
			this.p_mstpSlaves.Controls.Add(this.metroLabel11);
			resources.ApplyResources(this.p_mstpSlaves, "p_mstpSlaves");
			this.p_mstpSlaves.Name = "p_mstpSlaves";
			// 
			// nb_mstpSlaveTout
			// 
			resources.ApplyResources(this.nb_mstpSlaveTout, "nb_mstpSlaveTout");
			this.nb_mstpSlaveTout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpSlaveTout.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nb_mstpSlaveTout.Name = "nb_mstpSlaveTout";
			this.nb_mstpSlaveTout.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
			// 
			// metroLabel12
			// 
			resources.ApplyResources(this.metroLabel12, "metroLabel12");
			this.metroLabel12.ForeColor = System.Drawing.Color.Black;
			this.metroLabel12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel12.Name = "metroLabel12";
			// 
			// metroLabel10
			// 
			resources.ApplyResources(this.metroLabel10, "metroLabel10");
			this.metroLabel10.ForeColor = System.Drawing.Color.Black;
			this.metroLabel10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel10.Name = "metroLabel10";
			// 
			// nb_mstpMACEnd
			// 
			resources.ApplyResources(this.nb_mstpMACEnd, "nb_mstpMACEnd");
			this.nb_mstpMACEnd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpMACEnd.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
			this.nb_mstpMACEnd.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.nb_mstpMACEnd.Name = "nb_mstpMACEnd";
			this.nb_mstpMACEnd.Value = new decimal(new int[] {
            254,
            0,
            0,
            0});
			// 
			// nb_mstpMACStart
			// 
			resources.ApplyResources(this.nb_mstpMACStart, "nb_mstpMACStart");
			this.nb_mstpMACStart.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpMACStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nb_mstpMACStart.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.nb_mstpMACStart.Name = "nb_mstpMACStart";
			this.nb_mstpMACStart.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
			// 
			// metroLabel11
			// 
			resources.ApplyResources(this.metroLabel11, "metroLabel11");
			this.metroLabel11.ForeColor = System.Drawing.Color.Black;
			this.metroLabel11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel11.Name = "metroLabel11";
			// 
			// cb_mstpEnableSlaves
			// 
			resources.ApplyResources(this.cb_mstpEnableSlaves, "cb_mstpEnableSlaves");
			this.cb_mstpEnableSlaves.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
			this.cb_mstpEnableSlaves.Name = "cb_mstpEnableSlaves";
			this.cb_mstpEnableSlaves.CheckedChanged += new System.EventHandler(this.cb_mstpEnableSlaves_CheckedChanged);
			// 
			// nb_mstpTout
			// 
			resources.ApplyResources(this.nb_mstpTout, "nb_mstpTout");
			this.nb_mstpTout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpTout.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nb_mstpTout.Name = "nb_mstpTout";
			this.nb_mstpTout.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
			// 
			// metroLabel2
			// 
			resources.ApplyResources(this.metroLabel2, "metroLabel2");
			this.metroLabel2.ForeColor = System.Drawing.Color.Black;
			this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel2.Name = "metroLabel2";
			// 
			// metroLabel3
			// 
			resources.ApplyResources(this.metroLabel3, "metroLabel3");
			this.metroLabel3.ForeColor = System.Drawing.Color.Black;
			this.metroLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel3.Name = "metroLabel3";
			// 
			// nb_mstpStep
			// 
			resources.ApplyResources(this.nb_mstpStep, "nb_mstpStep");
			this.nb_mstpStep.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpStep.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
			this.nb_mstpStep.Name = "nb_mstpStep";
			this.nb_mstpStep.Value = new decimal(new int[] {
            65536,
            0,
            0,
            0});
			// 
			// metroLabel6
			// 
			resources.ApplyResources(this.metroLabel6, "metroLabel6");
			this.metroLabel6.ForeColor = System.Drawing.Color.Black;
			this.metroLabel6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel6.Name = "metroLabel6";
			// 
			// nb_mstpEnd
			// 
			resources.ApplyResources(this.nb_mstpEnd, "nb_mstpEnd");
			this.nb_mstpEnd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpEnd.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nb_mstpEnd.Name = "nb_mstpEnd";
			this.nb_mstpEnd.Value = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			// 
			// nb_mstpStart
			// 
			resources.ApplyResources(this.nb_mstpStart, "nb_mstpStart");
			this.nb_mstpStart.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpStart.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nb_mstpStart.Name = "nb_mstpStart";
			// 
			// metroLabel9
			// 
			resources.ApplyResources(this.metroLabel9, "metroLabel9");
			this.metroLabel9.ForeColor = System.Drawing.Color.Black;
			this.metroLabel9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel9.Name = "metroLabel9";
			// 
			// l_mstpTitle
			// 
			resources.ApplyResources(this.l_mstpTitle, "l_mstpTitle");
			this.l_mstpTitle.ForeColor = System.Drawing.Color.DimGray;
			this.l_mstpTitle.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
			this.l_mstpTitle.Name = "l_mstpTitle";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.LightGray;
			this.panel1.Name = "panel1";
			this.tt_advDiscoverBACnet.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
			// 
			// b_save
			// 
			this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_save, "b_save");
			this.b_save.Name = "b_save";
			this.b_save.Click += new System.EventHandler(this.b_save_Click);
			// 
			// p_ip
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.p_ip, 3);
			this.p_ip.Controls.Add(this.nb_IPtries);
			this.p_ip.Controls.Add(this.JalvirixLabel2);
			this.p_ip.Controls.Add(this.p_ipMSTPMasters);
			this.p_ip.Controls.Add(this.cb_ipEnableMasters);
			this.p_ip.Controls.Add(this.label11);
			this.p_ip.Controls.Add(this.nb_IPtimeout);
			this.p_ip.Controls.Add(this.metroLabel5);
			this.p_ip.Controls.Add(this.metroLabel8);
			this.p_ip.Controls.Add(this.nb_IPstep);
			this.p_ip.Controls.Add(this.metroLabel7);
			this.p_ip.Controls.Add(this.nb_IPscanEnd);
			this.p_ip.Controls.Add(this.nb_IPscanStart);
			this.p_ip.Controls.Add(this.metroLabel4);
			this.p_ip.Controls.Add(this.panel4);
			resources.ApplyResources(this.p_ip, "p_ip");
			this.p_ip.Name = "p_ip";
			// 
			// p_ipMSTPMasters
			// 
			this.p_ipMSTPMasters.Controls.Add(this.nb_netNumber);
			this.p_ipMSTPMasters.Controls.Add(this.nb_ipMACTout);
			this.p_ipMSTPMasters.Controls.Add(this.metroLabel14);
			this.p_ipMSTPMasters.Controls.Add(this.metroLabel15);
			this.p_ipMSTPMasters.Controls.Add(this.nb_ipMACEnd);
			this.p_ipMSTPMasters.Controls.Add(this.nb_ipMACStart);
			this.p_ipMSTPMasters.Controls.Add(this.metroLabel16);
			this.p_ipMSTPMasters.Controls.Add(this.metroLabel13);
			resources.ApplyResources(this.p_ipMSTPMasters, "p_ipMSTPMasters");
			this.p_ipMSTPMasters.Name = "p_ipMSTPMasters";
			// 
			// nb_netNumber
			// 
			resources.ApplyResources(this.nb_netNumber, "nb_netNumber");
			this.nb_netNumber.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_netNumber.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
			this.nb_netNumber.Name = "nb_netNumber";
			// 
			// nb_ipMACTout
			// 
			resources.ApplyResources(this.nb_ipMACTout, "nb_ipMACTout");
			this.nb_ipMACTout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_ipMACTout.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nb_ipMACTout.Name = "nb_ipMACTout";
			this.nb_ipMACTout.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
			// 
			// metroLabel14
			// 
			resources.ApplyResources(this.metroLabel14, "metroLabel14");
			this.metroLabel14.ForeColor = System.Drawing.Color.Black;
			this.metroLabel14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel14.Name = "metroLabel14";
			// 
			// metroLabel15
			// 
			resources.ApplyResources(this.metroLabel15, "metroLabel15");
			this.metroLabel15.ForeColor = System.Drawing.Color.Black;
			this.metroLabel15.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel15.Name = "metroLabel15";
			// 
			// nb_ipMACEnd
			// 
			resources.ApplyResources(this.nb_ipMACEnd, "nb_ipMACEnd");
			this.nb_ipMACEnd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_ipMACEnd.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
			this.nb_ipMACEnd.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.nb_ipMACEnd.Name = "nb_ipMACEnd";
			this.nb_ipMACEnd.Value = new decimal(new int[] {
            254,
            0,
            0,
            0});
			// 
			// nb_ipMACStart
			// 
			resources.ApplyResources(this.nb_ipMACStart, "nb_ipMACStart");
			this.nb_ipMACStart.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_ipMACStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nb_ipMACStart.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.nb_ipMACStart.Name = "nb_ipMACStart";
			this.nb_ipMACStart.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
			// 
			// metroLabel16
			// 
			resources.ApplyResources(this.metroLabel16, "metroLabel16");
			this.metroLabel16.ForeColor = System.Drawing.Color.Black;
			this.metroLabel16.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel16.Name = "metroLabel16";
			// 
			// metroLabel13
			// 
			resources.ApplyResources(this.metroLabel13, "metroLabel13");
			this.metroLabel13.ForeColor = System.Drawing.Color.Black;
			this.metroLabel13.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel13.Name = "metroLabel13";
			// 
			// cb_ipEnableMasters
			// 
			resources.ApplyResources(this.cb_ipEnableMasters, "cb_ipEnableMasters");
			this.cb_ipEnableMasters.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
			this.cb_ipEnableMasters.Name = "cb_ipEnableMasters";
			this.cb_ipEnableMasters.CheckedChanged += new System.EventHandler(this.cb_ipEnableMasters_CheckedChanged);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.ForeColor = System.Drawing.Color.DimGray;
			this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
			this.label11.Name = "label11";
			// 
			// nb_IPtimeout
			// 
			resources.ApplyResources(this.nb_IPtimeout, "nb_IPtimeout");
			this.nb_IPtimeout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_IPtimeout.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nb_IPtimeout.Name = "nb_IPtimeout";
			this.nb_IPtimeout.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
			// 
			// metroLabel5
			// 
			resources.ApplyResources(this.metroLabel5, "metroLabel5");
			this.metroLabel5.ForeColor = System.Drawing.Color.Black;
			this.metroLabel5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel5.Name = "metroLabel5";
			// 
			// metroLabel8
			// 
			resources.ApplyResources(this.metroLabel8, "metroLabel8");
			this.metroLabel8.ForeColor = System.Drawing.Color.Black;
			this.metroLabel8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel8.Name = "metroLabel8";
			// 
			// nb_IPstep
			// 
			resources.ApplyResources(this.nb_IPstep, "nb_IPstep");
			this.nb_IPstep.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_IPstep.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
			this.nb_IPstep.Name = "nb_IPstep";
			this.nb_IPstep.Value = new decimal(new int[] {
            65536,
            0,
            0,
            0});
			// 
			// metroLabel7
			// 
			resources.ApplyResources(this.metroLabel7, "metroLabel7");
			this.metroLabel7.ForeColor = System.Drawing.Color.Black;
			this.metroLabel7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel7.Name = "metroLabel7";
			// 
			// nb_IPscanEnd
			// 
			resources.ApplyResources(this.nb_IPscanEnd, "nb_IPscanEnd");
			this.nb_IPscanEnd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_IPscanEnd.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nb_IPscanEnd.Name = "nb_IPscanEnd";
			this.nb_IPscanEnd.Value = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			// 
			// nb_IPscanStart
			// 
			resources.ApplyResources(this.nb_IPscanStart, "nb_IPscanStart");
			this.nb_IPscanStart.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_IPscanStart.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nb_IPscanStart.Name = "nb_IPscanStart";
			// 
			// metroLabel4
			// 
			resources.ApplyResources(this.metroLabel4, "metroLabel4");
			this.metroLabel4.ForeColor = System.Drawing.Color.Black;
			this.metroLabel4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.metroLabel4.Name = "metroLabel4";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.BackColor = System.Drawing.Color.LightGray;
			this.panel4.Name = "panel4";
			// 
			// b_cancel
			// 
			this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_cancel, "b_cancel");
			this.b_cancel.Name = "b_cancel";
			this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
			resources.ApplyResources(this.b_cancel, "b_cancel");
			this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
			this.b_cancel.Name = "b_cancel";
			this.tt_advDiscoverBACnet.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
			this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
			// 
			// tt_advDiscoverBACnet
			// 
			this.tt_advDiscoverBACnet.Style = MetroFramework.MetroColorStyle.Teal;
			this.tt_advDiscoverBACnet.StyleManager = null;
			this.tt_advDiscoverBACnet.Theme = MetroFramework.MetroThemeStyle.Light;
			// 
			// nb_IPtries
			// 
			resources.ApplyResources(this.nb_IPtries, "nb_IPtries");
			this.nb_IPtries.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_IPtries.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nb_IPtries.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nb_IPtries.Name = "nb_IPtries";
			this.nb_IPtries.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			// 
			// JalvirixLabel2
			// 
			resources.ApplyResources(this.JalvirixLabel2, "JalvirixLabel2");
			this.JalvirixLabel2.ForeColor = System.Drawing.Color.Black;
			this.JalvirixLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.JalvirixLabel2.Name = "JalvirixLabel2";
			// 
			// nb_mstpTries
			// 
			resources.ApplyResources(this.nb_mstpTries, "nb_mstpTries");
			this.nb_mstpTries.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
			this.nb_mstpTries.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nb_mstpTries.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nb_mstpTries.Name = "nb_mstpTries";
			this.nb_mstpTries.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			// 
			// jalvirixLabel1
			// 
			resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
			this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
			this.jalvirixLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.jalvirixLabel1.Name = "jalvirixLabel1";
			// 
			// frmAdvDiscoverBACnet
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.p_discover);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAdvDiscoverBACnet";
			this.Resizable = false;
			this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmAdvDiscoverBACnet_Load);
			this.p_discover.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.p_mstp.ResumeLayout(false);
			this.p_mstp.PerformLayout();
			this.p_mstpSlaves.ResumeLayout(false);
			this.p_mstpSlaves.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpSlaveTout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpMACEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpMACStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpTout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpStart)).EndInit();
			this.p_ip.ResumeLayout(false);
			this.p_ip.PerformLayout();
			this.p_ipMSTPMasters.ResumeLayout(false);
			this.p_ipMSTPMasters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nb_netNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACTout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_ipMACStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPtimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPstep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPscanEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPscanStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_IPtries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nb_mstpTries)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
