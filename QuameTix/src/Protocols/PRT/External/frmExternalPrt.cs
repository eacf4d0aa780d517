using System;
using System.Windows.Forms;

using SelroTor;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.PRT.External
{
    /// <summary>
    /// Options page of the PROFINET and EtherNet/IP external protocol: the gateway's server and
    /// alignment options, the IP settings, and the files exported for the PLC tools. The project
    /// reads the options through UpdateInfo, whose sender is the control that changed.
    /// </summary>
    public partial class frmExternalPrt : Form
    {
        #region Variables

        private readonly bool _isProfinet;
        private V6CommObject _mComm;

        #endregion Variables

        #region Events

        public event EventHandler UpdateInfo;

        public event EventHandler GenerateProfinetReportFile;

        public event EventHandler GenerateProfinetTAGFile;

        public event EventHandler GenerateProfinetUdtFile;

        public event EventHandler GenerateProfinetGSDFile;

        public event EventHandler GenerateEIPL5XFile;

        public event EventHandler GenerateEIPEDSFile;

        public event EventHandler DisconnectFromDeviceEvent;

        /// <summary>
        /// Sender is the size in the box (decimal); Args[0] is true for the input size.
        /// </summary>
        public event EventHandler<MyEventArgs> CheckIOSizesConfigured;

        #endregion Events

        #region Methods

        /// <summary>
        /// PROFINET shows the GSD, tag and UDT exports; EtherNet/IP shows the L5X and EDS exports
        /// and the IO data sizes. Both have the report.
        /// </summary>
        public frmExternalPrt(bool isProfinet)
        {
            _isProfinet = isProfinet;
            InitializeComponent();

            l_title.Text = isProfinet ? "PROFINET" : "EtherNet/IP";
            b_exportGSD.Visible = isProfinet;
            b_exportTAG.Visible = isProfinet;
            b_exportUDT.Visible = isProfinet;
            b_exportLSX.Visible = !isProfinet;
            b_exportESD.Visible = !isProfinet;
            p_dataSizes.Visible = !isProfinet;

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void frmExternalPrt_Load(object sender, EventArgs e)
        {
            // Necessary workaround for automatic TabOrder of WinForms is crashing, causing blank forms
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            SetCustomToolTips();
        }

        private void SetCustomToolTips()
        {
            tt_prt.SetToolTip(cb_alignment, _isProfinet ? Resources.tooltip_cb_alignment : Resources.tooltip_cb_alignment_eip);
            tt_prt.SetToolTip(cb_wsEnabled, Resources.tooltip_cb_wsEnabled);
            tt_prt.SetToolTip(cb_hicpEnabled, Resources.tooltip_cb_hicpEnabled);
            tt_prt.SetToolTip(cb_ftpEnabled, Resources.tooltip_cb_ftpEnabled);
            tt_prt.SetToolTip(cb_strictIOEnabled, Resources.tooltip_cb_strictIOEnabled);
            tt_prt.SetToolTip(nb_dataSizeFrom, Resources.tooltip_nb_dataSizeFrom);
            tt_prt.SetToolTip(nb_dataSizeTo, Resources.tooltip_nb_dataSizeTo);
            tt_prt.SetToolTip(b_ipSettings, Resources.tooltip_b_ipSettings);
            tt_prt.SetToolTip(b_exportReport, _isProfinet ? Resources.tooltip_b_exportReport : Resources.tooltip_b_exportReportEIP);
            tt_prt.SetToolTip(b_exportGSD, Resources.tooltip_b_exportGSD);
            tt_prt.SetToolTip(b_exportTAG, Resources.tooltip_b_exportTAG);
            tt_prt.SetToolTip(b_exportUDT, Resources.tooltip_b_exportUDT);
            tt_prt.SetToolTip(b_exportLSX, Resources.tooltip_b_exportLSX);
            tt_prt.SetToolTip(b_exportESD, Resources.tooltip_b_exportESD);
        }

        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        /// <summary>
        /// Every option control reports here; the project compares the value with the one it
        /// holds, so setting the controls from the project raises no change.
        /// </summary>
        private void OptionChanged(object sender, EventArgs e)
        {
            UpdateInfo?.Invoke(sender, e);
        }

        /// <summary>
        /// The size check runs when the user leaves the box, so loading the options shows no
        /// message.
        /// </summary>
        private void nb_dataSize_Validated(object sender, EventArgs e)
        {
            NumericBoxEx box = (NumericBoxEx)sender;
            CheckIOSizesConfigured?.Invoke(box.Value, new MyEventArgs(box == nb_dataSizeFrom));
        }

        /// <summary>
        /// The IP settings dialog talks to the gateway itself. After an apply over TCP it closes
        /// with ResetDevice set and leaves the restart to the owner: the connection is then
        /// closed.
        /// </summary>
        private void b_ipSettings_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                return;
            }

            bool resetDevice;
            using (frmIPSettings frm = new frmIPSettings(_mComm, _isProfinet))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                resetDevice = frm.ResetDevice;
            }

            if (resetDevice)
            {
                DisconnectFromDeviceEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void b_exportReport_Click(object sender, EventArgs e)
        {
            GenerateProfinetReportFile?.Invoke(this, e);
        }

        private void b_exportGSD_Click(object sender, EventArgs e)
        {
            GenerateProfinetGSDFile?.Invoke(this, e);
        }

        private void b_exportTAG_Click(object sender, EventArgs e)
        {
            GenerateProfinetTAGFile?.Invoke(this, e);
        }

        private void b_exportUDT_Click(object sender, EventArgs e)
        {
            GenerateProfinetUdtFile?.Invoke(this, e);
        }

        private void b_exportLSX_Click(object sender, EventArgs e)
        {
            GenerateEIPL5XFile?.Invoke(this, e);
        }

        private void b_exportESD_Click(object sender, EventArgs e)
        {
            GenerateEIPEDSFile?.Invoke(this, e);
        }

        #endregion Methods
    }
}
