/*
 * Edits the BACnet discovery settings held in a BacNetExplorerConfig through a modal dialog. The
 * constructor keeps the config and builds the controls, and the Load handler then sets the tab
 * order, assigns tooltips and copies the config values into the controls. For IP or MS/TP mode,
 * Load also hides the panel for the other transport and shrinks the form. Save writes every
 * control back into the stored config and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves the config unchanged. The two checkboxes show or hide their
 * sub-panels of MAC-range settings.
 */
using MetroFramework;
using System;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.External
{
	public partial class frmAdvDiscoverBACnet : MetroFramework.Forms.MetroForm
	{
		/// <summary>
		/// The settings object given to the constructor; SaveChanges writes into it and
		/// ExplorerConfig hands it back to the caller after the dialog closes.
		/// </summary>
		private BacNetExplorerConfig _config;
		public BacNetExplorerConfig ExplorerConfig { get { return _config; } }


		protected internal System.ComponentModel.IContainer components;

		protected internal Panel p_discover;
		protected internal Panel panel4;





		private NumericBoxEx nb_IPtimeout;
		private NumericBoxEx nb_IPstep;
		private NumericBoxEx nb_IPscanEnd;
		private NumericBoxEx nb_IPscanStart;
		private NumericBoxEx nb_mstpTout;
		private NumericBoxEx nb_mstpStep;
		private NumericBoxEx nb_mstpEnd;
		private NumericBoxEx nb_mstpStart;
		protected internal Panel panel1;

		private NumericBoxEx nb_mstpSlaveTout;
		private NumericBoxEx nb_mstpMACEnd;
		private NumericBoxEx nb_mstpMACStart;
		protected internal TableLayoutPanel tableLayoutPanel1;
		protected internal Panel p_mstp;
		protected internal Panel p_ip;

		protected internal Panel p_ipMSTPMasters;
		protected internal Panel p_mstpSlaves;








		private NumericBoxEx nb_netNumber;
		private NumericBoxEx nb_ipMACTout;
		private NumericBoxEx nb_ipMACEnd;
		private NumericBoxEx nb_ipMACStart;
		protected internal MetroFramework.Components.MetroToolTip tt_advDiscoverBACnet;
		private JalvirixButton b_cancel;
		private JalvirixButton b_save;
		private JalvirixLabel metroLabel5;

		private JalvirixLabel metroLabel8;
		private JalvirixLabel metroLabel7;
		private JalvirixLabel metroLabel4;
		private JalvirixLabel metroLabel2;
		private JalvirixLabel metroLabel3;
		private JalvirixLabel metroLabel6;
		private JalvirixLabel metroLabel9;
		private JalvirixLabel l_mstpTitle;
		private JalvirixLabel label11;
		private JalvirixLabel metroLabel12;
		private JalvirixLabel metroLabel10;
		private JalvirixLabel metroLabel11;
		private JalvirixLabel metroLabel13;


		private JalvirixCheckBox cb_mstpEnableSlaves;
		private JalvirixCheckBox cb_ipEnableMasters;
		private JalvirixLabel metroLabel14;
		private JalvirixLabel metroLabel15;
		private JalvirixLabel metroLabel16;
		private NumericBoxEx nb_mstpTries;
		private JalvirixLabel jalvirixLabel1;
		private NumericBoxEx nb_IPtries;
		private JalvirixLabel JalvirixLabel2;

		public frmAdvDiscoverBACnet(BacNetExplorerConfig explorerConfig, bool isRouter = false)
		{
			Owner = Program.GetMainForm();
			_config = explorerConfig;
			InitializeComponent();
			// This runs after InitializeComponent because that call applies the resource text to
			// l_mstpTitle and would overwrite an earlier assignment; the router title is used only
			// when the mode is MSTP and isRouter is true.
			if (_config.Mode == BacnetExplorerMode.MSTP && isRouter)
				l_mstpTitle.Text = Resources.discoverAdv_routerTitle;
			JalvirixAnalytics.TrackScreen(Name);
		}

		/// <summary>
		/// Loads the parameters into form elements
		/// </summary>
		private void LoadConfigParameters(BacNetExplorerConfig _config)
		{
			// Ip
			nb_IPscanStart.Value = _config.IpStartInstance;
			// Each box's Value is set straight from the config, so a config value outside that
			// box's Minimum/Maximum (for example a MAC start below 128) meets whatever range
			// handling NumericBoxEx has.
			nb_IPscanEnd.Value = _config.IpEndInstance;
			nb_IPstep.Value = _config.IpStep;
			nb_IPtimeout.Value = _config.IpTout;
			nb_IPtries.Value = _config.IpIterations;
			// Setting Checked to a value different from the current one raises CheckedChanged,
			// which shows or hides p_ipMSTPMasters to match.
			cb_ipEnableMasters.Checked = _config.IpScanMSTPSlaves;
			nb_netNumber.Value = _config.IpMSTPnetNumber;
			nb_ipMACStart.Value = _config.IpSlavesStartMAC;
			nb_ipMACEnd.Value = _config.IpSlavesEndMAC;
			nb_ipMACTout.Value = _config.IpSlavesTout;
			// Mstp
			nb_mstpStart.Value = _config.MstpStartInstance;
			nb_mstpEnd.Value = _config.MstpEndInstance;
			nb_mstpStep.Value = _config.MstpStep;
			nb_mstpTout.Value = _config.MstpTout;
			nb_mstpTries.Value = _config.MstpIterations;
			// As with the IP checkbox, a change here raises cb_mstpEnableSlaves_CheckedChanged,
			// which sets p_mstpSlaves visibility.
			cb_mstpEnableSlaves.Checked = _config.MstpEnableSlaves;
			nb_mstpMACStart.Value = _config.MstpSlavesStartMAC;
			nb_mstpMACEnd.Value = _config.MstpSlavesEndMAC;
			nb_mstpSlaveTout.Value = _config.MstpSlavesTout;

			// Only the panel for the active transport stays visible; any other mode value leaves
			// both panels shown at full height.
			if (_config.Mode == BacnetExplorerMode.IP)
			{ // since not mstp discover
				p_mstp.Visible = false;
				// The form is shortened by the hidden panel's height so the layout leaves no empty
				// gap where that panel was.
				this.Height -= p_mstp.Height;
			}
			else if (_config.Mode == BacnetExplorerMode.MSTP)
			{ // since not ip discover
				p_ip.Visible = false;
				this.Height -= p_ip.Height;
			}

		}

		/// <summary>
		/// These calls run on Load, after InitializeComponent, so they replace any tooltip the
		/// designer set on the same control, such as the one on b_cancel.
		/// </summary>
		private void SetCustomTooltips()
		{
			// Ip
			tt_advDiscoverBACnet.SetToolTip(nb_IPscanStart, Properties.Resources.tooltip_bacdisc_nb_IPscanStart);
			tt_advDiscoverBACnet.SetToolTip(nb_IPscanEnd, Properties.Resources.tooltip_bacdisc_nb_IPscanEnd);
			tt_advDiscoverBACnet.SetToolTip(nb_IPstep, Properties.Resources.tooltip_bacdisc_nb_IPstep);
			tt_advDiscoverBACnet.SetToolTip(nb_IPtimeout, Properties.Resources.tooltip_bacdisc_nb_IPtimeout);
			tt_advDiscoverBACnet.SetToolTip(cb_ipEnableMasters, Properties.Resources.tooltip_bacdisc_cb_ipEnableMasters);
			tt_advDiscoverBACnet.SetToolTip(nb_netNumber, Properties.Resources.tooltip_bacdisc_nb_netNumber);
			tt_advDiscoverBACnet.SetToolTip(nb_ipMACStart, Properties.Resources.tooltip_bacdisc_nb_ipMACStart);
			tt_advDiscoverBACnet.SetToolTip(nb_ipMACEnd, Properties.Resources.tooltip_bacdisc_nb_ipMACEnd);
			tt_advDiscoverBACnet.SetToolTip(nb_ipMACTout, Properties.Resources.tooltip_bacdisc_nb_ipMACTout);
			tt_advDiscoverBACnet.SetToolTip(nb_IPtries, Resources.tooltip_nb_retries);

			// Mstp
			tt_advDiscoverBACnet.SetToolTip(nb_mstpTries, Resources.tooltip_nb_retries);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpStart, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpStart);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpEnd, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpEnd);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpStep, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpStep);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpTout, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpTout);
			tt_advDiscoverBACnet.SetToolTip(cb_mstpEnableSlaves, Properties.Resources.tooltip_bacdisc_nb_IP_cb_mstpEnableSlaves);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpMACStart, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpMACStart);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpMACEnd, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpMACEnd);
			tt_advDiscoverBACnet.SetToolTip(nb_mstpSlaveTout, Properties.Resources.tooltip_bacdisc_nb_IP_nb_mstpSlaveTout);

			// Buttons
			tt_advDiscoverBACnet.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
			tt_advDiscoverBACnet.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
		}

		/// <summary>
		/// Saves parameters to the config
		/// </summary>
		private void SaveChanges()
		{
			// Ip
			_config.IpStartInstance = (int)nb_IPscanStart.Value;
			// SaveChanges writes both IP and MSTP fields even when one panel is hidden. The hidden
			// fields still hold the values loaded into them, so they go back to the config as
			// loaded. The (int) cast drops any fractional part of a box's decimal Value.
			_config.IpEndInstance = (int)nb_IPscanEnd.Value;
			_config.IpStep = (int)nb_IPstep.Value;
			_config.IpTout = (int)nb_IPtimeout.Value;
			_config.IpIterations = (int)nb_IPtries.Value;
			_config.IpScanMSTPSlaves = cb_ipEnableMasters.Checked;
			_config.IpMSTPnetNumber = (int)nb_netNumber.Value;
			_config.IpSlavesStartMAC = (int)nb_ipMACStart.Value;
			_config.IpSlavesEndMAC = (int)nb_ipMACEnd.Value;
			_config.IpSlavesTout = (int)nb_ipMACTout.Value;
			// Mstp
			_config.MstpStartInstance = (int)nb_mstpStart.Value;
			_config.MstpEndInstance = (int)nb_mstpEnd.Value;
			_config.MstpStep = (int)nb_mstpStep.Value;
			_config.MstpTout = (int)nb_mstpTout.Value;
			_config.MstpIterations = (int)nb_mstpTries.Value;
			_config.MstpEnableSlaves = cb_mstpEnableSlaves.Checked;
			_config.MstpSlavesStartMAC = (int)nb_mstpMACStart.Value;
			_config.MstpSlavesEndMAC = (int)nb_mstpMACEnd.Value;
			_config.MstpSlavesTout = (int)nb_mstpSlaveTout.Value;
		}

		// Buttons
		#region Button events
		private void b_save_Click(object sender, EventArgs e)
		{
			// The config is updated before DialogResult is set, so a caller that sees OK already
			// finds the new values in ExplorerConfig.
			SaveChanges();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void b_cancel_Click(object sender, EventArgs e)
		{
			// Nothing is written to the config here, so cancelling leaves every setting as it was
			// when the dialog opened.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		//Checkboxes
		#region Checkbox events

		private void cb_ipEnableMasters_CheckedChanged(object sender, EventArgs e)
		{
			// The visibility of p_ipMSTPMasters follows the checkbox, both when the user clicks it
			// and when LoadConfigParameters changes Checked.
			p_ipMSTPMasters.Visible = cb_ipEnableMasters.Checked;
		}
		private void cb_mstpEnableSlaves_CheckedChanged(object sender, EventArgs e)
		{
			p_mstpSlaves.Visible = cb_mstpEnableSlaves.Checked;
		}


		#endregion

		/// <summary>
		/// Tab order and tooltips are set first, and then the values are loaded. Loading runs last
		/// because it may hide a panel and change the form height.
		/// </summary>
		private void frmAdvDiscoverBACnet_Load(object sender, EventArgs e)
		{
			// TabOrderManager is built over the whole form after InitializeComponent has created
			// every control it could order.
			TabOrderManager tabOrderManager = new TabOrderManager(this);
			tabOrderManager.SetTabOrder();

			SetCustomTooltips();
			LoadConfigParameters(_config);
		}

	}
}
