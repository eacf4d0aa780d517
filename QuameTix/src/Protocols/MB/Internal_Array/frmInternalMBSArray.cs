using QuameTix.Common_classes;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace QuameTix.Protocols.MB.Internal_Array
{
    public partial class frmInternalMBSArray : Form
    {
        #region Custom Fields

        private bool isLoadingInfo;
        private List<IsIrGateway> gateways;
        private List<NodeTreeView> nodes;

        #endregion

        #region Custom Events

        public event EventHandler GatewayModifiedCallback;
        public event EventHandler GatewaySelectedCallback;

        #endregion

        public frmInternalMBSArray()
        {
            // Empty lists let the tree be initialized before the host supplies any data.
            this.gateways = new List<IsIrGateway>();
            this.nodes = new List<NodeTreeView>();
            InitializeComponent();
        }

        #region Custom Methods

        #region User Methods

        #region Public Methods

        /// <summary>
        /// Updates the local library with the current project's list of gateways configuration.
        /// </summary>
        /// <param name="gateways">List of gateways of the current project</param>
        internal void InitializeGateways(List<IsIrGateway> gateways)
        {
            // The caller's list is kept by reference, so configs replaced in GatewayConfigChanged
            // are visible to the host.
            this.gateways = gateways;
            UpdateGatewaysControl();
        }

        /// <summary>
        /// Updates the list of nodes that are located in the project
        /// </summary>
        /// <param name="nodeList">List of nodes of the current project</param>
        internal void InitializeNodes(List<NodeTreeView> nodeList)
        {
            // This only stores the list and does not redraw the tree. Call it before
            // InitializeGateways so the tree is built with these nodes.
            this.nodes = nodeList;
        }

        /// <summary>
        /// Updates the control that shows the tree with all the project's gateways and nodes
        /// </summary>
        internal void UpdateGatewaysControl()
        {
            this.tv_gateways.Initialize(gateways, nodes);
        }

        /// <summary>
        /// Selects the gateway that corresponds to the tag passed by parameter
        /// </summary>
        /// <param name="selectedTag">Tag of the gateway to be selected</param>
        internal void UpdateSelectedGatewayControl(string selectedTag)
        {
            this.tv_gateways.SelectByTag(selectedTag, this.tv_gateways.Nodes);
            // Only nodes with image key "3" are treated as gateways and have a config to load.
            // selectedTag must match a node in the tree and, for such a node, a gateway Id, or
            // this throws.
            if (this.tv_gateways.SelectedNode.ImageKey == "3")
            { 
                LoadGatewayInfo(this.gateways.First(x => x.Id == selectedTag).MbsConfig);
            }
        }

        #endregion

        #region Private Methods

        #region Control and Info

        /// <summary>
        /// Loads the current selected gateway's configuration
        /// </summary>
        private void LoadGatewayInfo(IsIrMBSConfiguration mbsConfig)
        {
            // Set before any control is assigned. Each assignment below raises
            // SelectedIndexChanged or ValueChanged, and GatewayConfigChanged ignores those while
            // this flag is true. Without it, a half-loaded form would be written back to the
            // gateway.
            isLoadingInfo = true;

            cb_conType.SelectedIndex = mbsConfig.ConnectionType;
            cb_baudrate.Text = mbsConfig.BaudRate.ToString();
            cb_dataBits.Text = mbsConfig.DataBits.ToString();
            cb_parity.SelectedIndex = mbsConfig.Parity;
            cb_stopBits.Text = mbsConfig.StopBits.ToString();
            nb_slaveNumber.Value = mbsConfig.SlaveNumber;

            // Index order must match the items of cb_dataType and the index that
            // GatewayConfigChanged passes to UpdateFromDataType. All four formats use 8 data bits:
            // 0 is parity 0 with 1 stop bit, 1 is parity 2, 2 is parity 1, and 3 is parity 0 with
            // 2 stop bits.
            if (mbsConfig.DataBits == 8 && mbsConfig.Parity == 0 && mbsConfig.StopBits == 1)
            {
                cb_dataType.SelectedIndex = 0;
            }
            else if (mbsConfig.DataBits == 8 && mbsConfig.Parity == 2 && mbsConfig.StopBits == 1)
            {
                cb_dataType.SelectedIndex = 1;
            }
            else if (mbsConfig.DataBits == 8 && mbsConfig.Parity == 1 && mbsConfig.StopBits == 1)
            {
                cb_dataType.SelectedIndex = 2;
            }
            else if (mbsConfig.DataBits == 8 && mbsConfig.Parity == 0 && mbsConfig.StopBits == 2)
            {
                cb_dataType.SelectedIndex = 3;
            }
            else
            {
                // Any other combination is shown as index 0, even though the stored values differ.
                cb_dataType.SelectedIndex = 0;
            }

            isLoadingInfo = false;
        }

        /// <summary>
        /// Sets the visibility of the configuration panel of the current node
        /// </summary>
        /// <param name="visible">True to make visible - False to hide out</param>
        private void SetVisibility(bool visible)
        {
            this.p_gwConfig.Visible = visible;
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Intern events handling

        #region Form

        private void frmInternalMBSArray_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            SetCustomToolTips();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Sets all custom controls tooltips
        /// </summary>
        private void SetCustomToolTips()
        {
            this.tt_internal.SetToolTip(cb_conType, Properties.Resources.tooltip_cb_conType);
            this.tt_internal.SetToolTip(cb_dataType, Properties.Resources.tooltip_cb_dataType);
            this.tt_internal.SetToolTip(cb_baudrate, Properties.Resources.tooltip_cb_baudrate);
            this.tt_internal.SetToolTip(nb_slaveNumber, Properties.Resources.tooltip_nb_slaveNumber);
            this.tt_internal.SetToolTip(cb_dataBits, Properties.Resources.tooltip_cb_dataBits);
            this.tt_internal.SetToolTip(cb_parity, Properties.Resources.tooltip_cb_parity);
            this.tt_internal.SetToolTip(cb_stopBits, Properties.Resources.tootlip_cb_stopBits);
        }

        #endregion

        #region Gw Config

        #region Controls

        #region TreeView

        /// <summary>
        /// Manages the change of selected gateway
        /// </summary>
        private void tv_gateways_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (this.tv_gateways.SelectedNode.ImageKey == "3")
                {
                    SetVisibility(true);
                    // First throws if no gateway has this Id. The catch below logs it.
                    LoadGatewayInfo(this.gateways.First(x => x.Id == (string)this.tv_gateways.SelectedNode.Tag).MbsConfig);
                }
                else
                {
                    SetVisibility(false);
                }

                // Raised for every selection, not only gateways. The sender is the node's Tag, not
                // the form.
                this.GatewaySelectedCallback?.Invoke(this.tv_gateways.SelectedNode.Tag, new EventArgs());

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Loading ECG params", ex);
            }
        }

        /// <summary>
        /// Draws the nodes with the default rendering
        /// </summary>
        private void tv_gateways_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The designer sets OwnerDrawAll, so without this no node would be painted.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Keeps the selected node highlighted when the tree is validated
        /// </summary>
        private void tv_gateways_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.tv_gateways != null && this.tv_gateways.SelectedNode != null)
            {
                this.tv_gateways.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                this.tv_gateways.SelectedNode.ForeColor = Color.White;
            }
        }

        #endregion

        /// <summary>
        /// Manages the parameters' change of the selected gateway
        /// </summary>
        private void GatewayConfigChanged(object sender, EventArgs e)
        {
            if (tv_gateways.SelectedNode != null && !isLoadingInfo)
            {
                // A new config is built from the controls so it can be compared with the stored
                // one. The host is notified only on a real difference.
                IsIrMBSConfiguration mbsConfig = new IsIrMBSConfiguration();

                // The baud rate combo is a drop-down list, so its text must be one of its numeric
                // items.
                mbsConfig.BaudRate = (Convert.ToInt32(cb_baudrate.Text));
                mbsConfig.ConnectionType = (short)cb_conType.SelectedIndex;
                // The designer limits this box to 1..255, so the cast keeps the value.
                mbsConfig.SlaveNumber = (int)nb_slaveNumber.Value;
                mbsConfig.UpdateFromDataType(cb_dataType.SelectedIndex);

                IsIrGateway cgw = this.gateways.Find(x => ((string)tv_gateways.SelectedNode.Tag) == x.Id);
                if (!cgw.MbsConfig.IsEqual(mbsConfig, out bool isActiveHasChanged))
                {
                    cgw.MbsConfig = mbsConfig;
                    // The sender is the boxed isActiveHasChanged flag.
                    this.GatewayModifiedCallback?.Invoke(isActiveHasChanged, new EventArgs());
                }
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
