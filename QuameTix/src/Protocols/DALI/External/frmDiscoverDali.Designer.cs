using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    partial class frmDiscoverDali
    {
        /// <summary>
        /// Creates the controls the form code uses, wires their handlers and nests them in their
        /// panels. Positions, sizes and texts come from the form resources through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverDali));
            this.p_discover = new TransparentPanel();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            this.dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
            this.dataGridViewButtonColumn3 = new DataGridViewButtonColumn();
            this.dataGridViewButtonColumn4 = new DataGridViewButtonColumn();
            this.tt_discoverDALI = new MetroFramework.Components.MetroToolTip();
            this.panel6 = new Panel();
            this.cb_channelSelector = new ComboBoxEx();
            this.p_top = new Panel();
            this.b_addrAll = new JalvirixButton();
            this.dgv_scanList = new DataGridView();
            this.b_deleteAddrAll = new JalvirixButton();
            this.dgv_inputDevList = new DataGridView();
            this.tlp_discoverDALI = new TableLayoutPanel();
            this.p_ecgAssigned = new Panel();
            this.dgv_ecgList = new DataGridView();
            this.p_instanceAssigned = new Panel();
            this.panel4 = new Panel();
            this.p_scanECG = new Panel();
            this.sc_split = new SplitContainer();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.p_channelSelect = new Panel();
            this.p_scanMode = new Panel();
            this.rb_scanECG = new JalvirixRadioButton();
            this.rb_scanBoth = new JalvirixRadioButton();
            this.rb_scanInstances = new JalvirixRadioButton();
            this.panel3 = new Panel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_linkECG = new JalvirixButton();
            this.b_unlinkECG = new JalvirixButton();
            this.l_configuredScan = new JalvirixLabel();
            this.l_configuredECG = new JalvirixLabel();
            this.b_scan = new JalvirixButton();
            this.b_sendECGConfig = new JalvirixButton();
            this.b_getECGConfig = new JalvirixButton();
            this.b_ECGStatus = new JalvirixButton();
            this.b_linkMultiECG = new JalvirixButton();
            this.l_countECG = new JalvirixLabel();
            this.cb_hideLinkECGs = new JalvirixCheckBox();
            this.l_countScanned = new JalvirixLabel();
            this.l_channelTitle = new JalvirixLabel();
            this.label66 = new JalvirixLabel();
            this.l_countInstances = new JalvirixLabel();
            this.l_configuredInst = new JalvirixLabel();
            this.b_linkMultiInstance = new JalvirixButton();
            this.b_unlinkInstance = new JalvirixButton();
            this.b_linkInstance = new JalvirixButton();
            this.b_addDEBUGDevices = new JalvirixButton();
            this.b_sendInstanceConfig = new JalvirixButton();
            this.b_getInstanceConfig = new JalvirixButton();
            this.b_InstanceStatus = new JalvirixButton();
            this.metroLabel1 = new JalvirixLabel();
            this.dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            this.Column8 = new DataGridViewTextBoxColumn();
            this.Column9 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new DataGridViewTextBoxColumn();
            this.Column10 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn5 = new DataGridViewButtonColumn();
            this.dataGridViewButtonColumn6 = new DataGridViewButtonColumn();
            this.dataGridViewButtonColumn7 = new DataGridViewButtonColumn();
            this.Column11 = new DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn12 = new DataGridViewTextBoxColumn();
            this.lbl_pending = new JalvirixLabel();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new DataGridViewTextBoxColumn();
            this.AdditionalTypesEcg = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewButtonColumn();
            this.Column5 = new DataGridViewButtonColumn();
            this.Column1 = new DataGridViewButtonColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.Column6 = new DataGridViewTextBoxColumn();
            this.Column7 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            this.AdditionalTypesScan = new DataGridViewTextBoxColumn();
            this.IDToReset = new DataGridViewCheckBoxColumn();
            this.Column3 = new DataGridViewButtonColumn();
            this.cb_selectionAllReset = new JalvirixCheckBox();
            this.b_resetID = new JalvirixButton();
            this.p_winkIdentify = new Panel();
            this.rb_identify = new JalvirixRadioButton();
            this.rb_wink = new JalvirixRadioButton();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.p_discover.SuspendLayout();
            this.panel6.SuspendLayout();
            this.p_top.SuspendLayout();
            this.tlp_discoverDALI.SuspendLayout();
            this.p_ecgAssigned.SuspendLayout();
            this.p_instanceAssigned.SuspendLayout();
            this.panel4.SuspendLayout();
            this.p_scanECG.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_channelSelect.SuspendLayout();
            this.p_scanMode.SuspendLayout();
            this.panel3.SuspendLayout();
            this.p_winkIdentify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_scanList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_inputDevList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ecgList)).BeginInit();
            this.SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(this.p_discover, "p_discover");
            this.p_discover.Name = "p_discover";
            this.p_discover.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_discover.Controls.Add(this.tlp_discoverDALI);
            this.p_discover.Controls.Add(this.p_top);
            this.p_discover.Controls.Add(this.panel3);
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewButtonColumn2
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // dataGridViewButtonColumn3
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn3, "dataGridViewButtonColumn3");
            this.dataGridViewButtonColumn3.Name = "dataGridViewButtonColumn3";
            // 
            // dataGridViewButtonColumn4
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn4, "dataGridViewButtonColumn4");
            this.dataGridViewButtonColumn4.Name = "dataGridViewButtonColumn4";
            // 
            // tt_discoverDALI
            // 
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Controls.Add(this.b_scan);
            this.panel6.Controls.Add(this.p_scanMode);
            this.panel6.Controls.Add(this.cb_hideLinkECGs);
            this.panel6.Controls.Add(this.b_addrAll);
            this.panel6.Controls.Add(this.b_deleteAddrAll);
            this.panel6.Controls.Add(this.b_resetID);
            this.panel6.Controls.Add(this.cb_selectionAllReset);
            this.panel6.Controls.Add(this.b_linkMultiECG);
            this.panel6.Controls.Add(this.b_linkMultiInstance);
            this.panel6.Controls.Add(this.l_countScanned);
            this.panel6.Controls.Add(this.l_configuredScan);
            this.panel6.Controls.Add(this.b_addDEBUGDevices);
            // 
            // cb_channelSelector
            // 
            resources.ApplyResources(this.cb_channelSelector, "cb_channelSelector");
            this.cb_channelSelector.Name = "cb_channelSelector";
            this.cb_channelSelector.Items.AddRange(new object[] {
            "A",
            "B"});
            this.cb_channelSelector.SelectedIndexChanged += new System.EventHandler(this.cb_channelSelector_SelectedIndexChanged);
            // 
            // p_top
            // 
            resources.ApplyResources(this.p_top, "p_top");
            this.p_top.Name = "p_top";
            this.p_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.p_top.Controls.Add(this.l_channelTitle);
            this.p_top.Controls.Add(this.p_channelSelect);
            this.p_top.Controls.Add(this.lbl_pending);
            this.p_top.Controls.Add(this.p_winkIdentify);
            // 
            // b_addrAll
            // 
            resources.ApplyResources(this.b_addrAll, "b_addrAll");
            this.b_addrAll.Name = "b_addrAll";
            this.b_addrAll.Click += new System.EventHandler(this.b_addrAll_Click);
            // 
            // dgv_scanList
            // 
            resources.ApplyResources(this.dgv_scanList, "dgv_scanList");
            this.dgv_scanList.Name = "dgv_scanList";
            this.dgv_scanList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_scanList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn6,
            this.Column6,
            this.Column7,
            this.dataGridViewTextBoxColumn7,
            this.AdditionalTypesScan,
            this.IDToReset,
            this.Column3});
            this.dgv_scanList.AllowUserToAddRows = false;
            this.dgv_scanList.AllowUserToDeleteRows = false;
            this.dgv_scanList.RowHeadersVisible = false;
            this.dgv_scanList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_scanList.MultiSelect = true;
            this.dgv_scanList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_scanList_CellContentClick);
            this.dgv_scanList.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_scanList_CellValidating);
            this.dgv_scanList.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_scanList_CellValidated);
            this.dgv_scanList.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgv_scanList_RowStateChanged);
            this.dgv_scanList.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_scanList_Scroll);
            // 
            // b_deleteAddrAll
            // 
            resources.ApplyResources(this.b_deleteAddrAll, "b_deleteAddrAll");
            this.b_deleteAddrAll.Name = "b_deleteAddrAll";
            this.b_deleteAddrAll.Click += new System.EventHandler(this.b_deleteAddrAll_Click);
            // 
            // dgv_inputDevList
            // 
            resources.ApplyResources(this.dgv_inputDevList, "dgv_inputDevList");
            this.dgv_inputDevList.Name = "dgv_inputDevList";
            this.dgv_inputDevList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_inputDevList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn8,
            this.Column8,
            this.Column9,
            this.dataGridViewTextBoxColumn10,
            this.Column10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewButtonColumn5,
            this.dataGridViewButtonColumn6,
            this.dataGridViewButtonColumn7,
            this.Column11,
            this.dataGridViewTextBoxColumn12});
            this.dgv_inputDevList.AllowUserToAddRows = false;
            this.dgv_inputDevList.AllowUserToDeleteRows = false;
            this.dgv_inputDevList.RowHeadersVisible = false;
            this.dgv_inputDevList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_inputDevList.MultiSelect = true;
            this.dgv_inputDevList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_inputDevList_CellContentClick);
            this.dgv_inputDevList.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgv_inputDevList_RowStateChanged);
            // 
            // tlp_discoverDALI
            // 
            resources.ApplyResources(this.tlp_discoverDALI, "tlp_discoverDALI");
            this.tlp_discoverDALI.Name = "tlp_discoverDALI";
            this.tlp_discoverDALI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_discoverDALI.ColumnCount = 1;
            this.tlp_discoverDALI.RowCount = 2;
            this.tlp_discoverDALI.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_discoverDALI.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_discoverDALI.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_discoverDALI.Controls.Add(this.p_scanECG);
            this.tlp_discoverDALI.Controls.Add(this.sc_split);
            // 
            // p_ecgAssigned
            // 
            resources.ApplyResources(this.p_ecgAssigned, "p_ecgAssigned");
            this.p_ecgAssigned.Name = "p_ecgAssigned";
            this.p_ecgAssigned.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_ecgAssigned.Controls.Add(this.dgv_ecgList);
            this.p_ecgAssigned.Controls.Add(this.panel4);
            // 
            // dgv_ecgList
            // 
            resources.ApplyResources(this.dgv_ecgList, "dgv_ecgList");
            this.dgv_ecgList.Name = "dgv_ecgList";
            this.dgv_ecgList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_ecgList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn9,
            this.AdditionalTypesEcg,
            this.Column4,
            this.Column5,
            this.Column1,
            this.Column2});
            this.dgv_ecgList.AllowUserToAddRows = false;
            this.dgv_ecgList.AllowUserToDeleteRows = false;
            this.dgv_ecgList.RowHeadersVisible = false;
            this.dgv_ecgList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_ecgList.MultiSelect = true;
            this.dgv_ecgList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_ecgList_CellContentClick);
            this.dgv_ecgList.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgv_ecgList_RowStateChanged);
            this.dgv_ecgList.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_ecgList_Scroll);
            // 
            // p_instanceAssigned
            // 
            resources.ApplyResources(this.p_instanceAssigned, "p_instanceAssigned");
            this.p_instanceAssigned.Name = "p_instanceAssigned";
            this.p_instanceAssigned.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_instanceAssigned.Controls.Add(this.dgv_inputDevList);
            this.p_instanceAssigned.Controls.Add(this.flowLayoutPanel1);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Controls.Add(this.b_linkECG);
            this.panel4.Controls.Add(this.b_unlinkECG);
            this.panel4.Controls.Add(this.b_getECGConfig);
            this.panel4.Controls.Add(this.b_sendECGConfig);
            this.panel4.Controls.Add(this.b_ECGStatus);
            this.panel4.Controls.Add(this.l_countECG);
            this.panel4.Controls.Add(this.l_configuredECG);
            // 
            // p_scanECG
            // 
            resources.ApplyResources(this.p_scanECG, "p_scanECG");
            this.p_scanECG.Name = "p_scanECG";
            this.p_scanECG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_scanECG.Controls.Add(this.dgv_scanList);
            this.p_scanECG.Controls.Add(this.panel6);
            // 
            // sc_split
            // 
            resources.ApplyResources(this.sc_split, "sc_split");
            this.sc_split.Name = "sc_split";
            this.sc_split.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_split.Panel1.Controls.Add(this.p_ecgAssigned);
            this.sc_split.Panel2.Controls.Add(this.p_instanceAssigned);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Controls.Add(this.b_linkInstance);
            this.flowLayoutPanel1.Controls.Add(this.b_unlinkInstance);
            this.flowLayoutPanel1.Controls.Add(this.b_getInstanceConfig);
            this.flowLayoutPanel1.Controls.Add(this.b_sendInstanceConfig);
            this.flowLayoutPanel1.Controls.Add(this.b_InstanceStatus);
            this.flowLayoutPanel1.Controls.Add(this.l_countInstances);
            this.flowLayoutPanel1.Controls.Add(this.l_configuredInst);
            this.flowLayoutPanel1.Controls.Add(this.metroLabel1);
            // 
            // p_channelSelect
            // 
            resources.ApplyResources(this.p_channelSelect, "p_channelSelect");
            this.p_channelSelect.Name = "p_channelSelect";
            this.p_channelSelect.Controls.Add(this.cb_channelSelector);
            this.p_channelSelect.Controls.Add(this.label66);
            // 
            // p_scanMode
            // 
            resources.ApplyResources(this.p_scanMode, "p_scanMode");
            this.p_scanMode.Name = "p_scanMode";
            this.p_scanMode.Controls.Add(this.rb_scanBoth);
            this.p_scanMode.Controls.Add(this.rb_scanECG);
            this.p_scanMode.Controls.Add(this.rb_scanInstances);
            // 
            // rb_scanECG
            // 
            resources.ApplyResources(this.rb_scanECG, "rb_scanECG");
            this.rb_scanECG.Name = "rb_scanECG";
            this.rb_scanECG.CheckedChanged += new System.EventHandler(this.UpdateConfigurationMode);
            // 
            // rb_scanBoth
            // 
            resources.ApplyResources(this.rb_scanBoth, "rb_scanBoth");
            this.rb_scanBoth.Name = "rb_scanBoth";
            this.rb_scanBoth.Checked = true;
            this.rb_scanBoth.CheckedChanged += new System.EventHandler(this.UpdateConfigurationMode);
            // 
            // rb_scanInstances
            // 
            resources.ApplyResources(this.rb_scanInstances, "rb_scanInstances");
            this.rb_scanInstances.Name = "rb_scanInstances";
            this.rb_scanInstances.CheckedChanged += new System.EventHandler(this.UpdateConfigurationMode);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Controls.Add(this.b_save);
            this.panel3.Controls.Add(this.b_cancel);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_linkECG
            // 
            resources.ApplyResources(this.b_linkECG, "b_linkECG");
            this.b_linkECG.Name = "b_linkECG";
            this.b_linkECG.Click += new System.EventHandler(this.b_linkECG_Click);
            // 
            // b_unlinkECG
            // 
            resources.ApplyResources(this.b_unlinkECG, "b_unlinkECG");
            this.b_unlinkECG.Name = "b_unlinkECG";
            this.b_unlinkECG.Click += new System.EventHandler(this.b_unlinkECG_Click);
            // 
            // l_configuredScan
            // 
            resources.ApplyResources(this.l_configuredScan, "l_configuredScan");
            this.l_configuredScan.Name = "l_configuredScan";
            // 
            // l_configuredECG
            // 
            resources.ApplyResources(this.l_configuredECG, "l_configuredECG");
            this.l_configuredECG.Name = "l_configuredECG";
            // 
            // b_scan
            // 
            resources.ApplyResources(this.b_scan, "b_scan");
            this.b_scan.Name = "b_scan";
            this.b_scan.Click += new System.EventHandler(this.b_refresh_Click);
            // 
            // b_sendECGConfig
            // 
            resources.ApplyResources(this.b_sendECGConfig, "b_sendECGConfig");
            this.b_sendECGConfig.Name = "b_sendECGConfig";
            this.b_sendECGConfig.Click += new System.EventHandler(this.b_sendECGConfig_Click);
            // 
            // b_getECGConfig
            // 
            resources.ApplyResources(this.b_getECGConfig, "b_getECGConfig");
            this.b_getECGConfig.Name = "b_getECGConfig";
            this.b_getECGConfig.Click += new System.EventHandler(this.b_getECGConfig_Click);
            // 
            // b_ECGStatus
            // 
            resources.ApplyResources(this.b_ECGStatus, "b_ECGStatus");
            this.b_ECGStatus.Name = "b_ECGStatus";
            this.b_ECGStatus.Click += new System.EventHandler(this.b_ECGStatus_Click);
            // 
            // b_linkMultiECG
            // 
            resources.ApplyResources(this.b_linkMultiECG, "b_linkMultiECG");
            this.b_linkMultiECG.Name = "b_linkMultiECG";
            this.b_linkMultiECG.Click += new System.EventHandler(this.b_linkMultiECG_Click);
            // 
            // l_countECG
            // 
            resources.ApplyResources(this.l_countECG, "l_countECG");
            this.l_countECG.Name = "l_countECG";
            // 
            // cb_hideLinkECGs
            // 
            resources.ApplyResources(this.cb_hideLinkECGs, "cb_hideLinkECGs");
            this.cb_hideLinkECGs.Name = "cb_hideLinkECGs";
            this.cb_hideLinkECGs.CheckedChanged += new System.EventHandler(this.cb_showAllECG_CheckedChanged);
            // 
            // l_countScanned
            // 
            resources.ApplyResources(this.l_countScanned, "l_countScanned");
            this.l_countScanned.Name = "l_countScanned";
            // 
            // l_channelTitle
            // 
            resources.ApplyResources(this.l_channelTitle, "l_channelTitle");
            this.l_channelTitle.Name = "l_channelTitle";
            // 
            // label66
            // 
            resources.ApplyResources(this.label66, "label66");
            this.label66.Name = "label66";
            // 
            // l_countInstances
            // 
            resources.ApplyResources(this.l_countInstances, "l_countInstances");
            this.l_countInstances.Name = "l_countInstances";
            // 
            // l_configuredInst
            // 
            resources.ApplyResources(this.l_configuredInst, "l_configuredInst");
            this.l_configuredInst.Name = "l_configuredInst";
            // 
            // b_linkMultiInstance
            // 
            resources.ApplyResources(this.b_linkMultiInstance, "b_linkMultiInstance");
            this.b_linkMultiInstance.Name = "b_linkMultiInstance";
            this.b_linkMultiInstance.Click += new System.EventHandler(this.b_linkMultiInstance_Click);
            // 
            // b_unlinkInstance
            // 
            resources.ApplyResources(this.b_unlinkInstance, "b_unlinkInstance");
            this.b_unlinkInstance.Name = "b_unlinkInstance";
            this.b_unlinkInstance.Click += new System.EventHandler(this.b_unlinkInstance_Click);
            // 
            // b_linkInstance
            // 
            resources.ApplyResources(this.b_linkInstance, "b_linkInstance");
            this.b_linkInstance.Name = "b_linkInstance";
            this.b_linkInstance.Click += new System.EventHandler(this.b_linkInstance_Click);
            // 
            // b_addDEBUGDevices
            // 
            resources.ApplyResources(this.b_addDEBUGDevices, "b_addDEBUGDevices");
            this.b_addDEBUGDevices.Name = "b_addDEBUGDevices";
            this.b_addDEBUGDevices.Click += new System.EventHandler(this.b_addDEBUGDevices_Click);
            // 
            // b_sendInstanceConfig
            // 
            resources.ApplyResources(this.b_sendInstanceConfig, "b_sendInstanceConfig");
            this.b_sendInstanceConfig.Name = "b_sendInstanceConfig";
            this.b_sendInstanceConfig.Click += new System.EventHandler(this.b_sendInstanceConfig_Click);
            // 
            // b_getInstanceConfig
            // 
            resources.ApplyResources(this.b_getInstanceConfig, "b_getInstanceConfig");
            this.b_getInstanceConfig.Name = "b_getInstanceConfig";
            this.b_getInstanceConfig.Click += new System.EventHandler(this.b_getInstanceConfig_Click);
            // 
            // b_InstanceStatus
            // 
            resources.ApplyResources(this.b_InstanceStatus, "b_InstanceStatus");
            this.b_InstanceStatus.Name = "b_InstanceStatus";
            this.b_InstanceStatus.Click += new System.EventHandler(this.b_InstanceStatus_Click);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.Name = "metroLabel1";
            // 
            // dataGridViewTextBoxColumn8
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // Column8
            // 
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            // 
            // Column9
            // 
            resources.ApplyResources(this.Column9, "Column9");
            this.Column9.Name = "Column9";
            // 
            // dataGridViewTextBoxColumn10
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            // 
            // Column10
            // 
            resources.ApplyResources(this.Column10, "Column10");
            this.Column10.Name = "Column10";
            // 
            // dataGridViewTextBoxColumn11
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            // 
            // dataGridViewButtonColumn5
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn5, "dataGridViewButtonColumn5");
            this.dataGridViewButtonColumn5.Name = "dataGridViewButtonColumn5";
            // 
            // dataGridViewButtonColumn6
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn6, "dataGridViewButtonColumn6");
            this.dataGridViewButtonColumn6.Name = "dataGridViewButtonColumn6";
            // 
            // dataGridViewButtonColumn7
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn7, "dataGridViewButtonColumn7");
            this.dataGridViewButtonColumn7.Name = "dataGridViewButtonColumn7";
            // 
            // Column11
            // 
            resources.ApplyResources(this.Column11, "Column11");
            this.Column11.Name = "Column11";
            // 
            // dataGridViewTextBoxColumn12
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            // 
            // lbl_pending
            // 
            resources.ApplyResources(this.lbl_pending, "lbl_pending");
            this.lbl_pending.Name = "lbl_pending";
            // 
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn9
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            // 
            // AdditionalTypesEcg
            // 
            resources.ApplyResources(this.AdditionalTypesEcg, "AdditionalTypesEcg");
            this.AdditionalTypesEcg.Name = "AdditionalTypesEcg";
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // Column5
            // 
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // Column6
            // 
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            // 
            // Column7
            // 
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // AdditionalTypesScan
            // 
            resources.ApplyResources(this.AdditionalTypesScan, "AdditionalTypesScan");
            this.AdditionalTypesScan.Name = "AdditionalTypesScan";
            // 
            // IDToReset
            // 
            resources.ApplyResources(this.IDToReset, "IDToReset");
            this.IDToReset.Name = "IDToReset";
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // cb_selectionAllReset
            // 
            resources.ApplyResources(this.cb_selectionAllReset, "cb_selectionAllReset");
            this.cb_selectionAllReset.Name = "cb_selectionAllReset";
            this.cb_selectionAllReset.CheckedChanged += new System.EventHandler(this.cb_selectionAllReset_CheckedChanged);
            // 
            // b_resetID
            // 
            resources.ApplyResources(this.b_resetID, "b_resetID");
            this.b_resetID.Name = "b_resetID";
            this.b_resetID.Click += new System.EventHandler(this.b_resetID_Click);
            // 
            // p_winkIdentify
            // 
            resources.ApplyResources(this.p_winkIdentify, "p_winkIdentify");
            this.p_winkIdentify.Name = "p_winkIdentify";
            this.p_winkIdentify.Controls.Add(this.rb_wink);
            this.p_winkIdentify.Controls.Add(this.rb_identify);
            this.p_winkIdentify.Controls.Add(this.jalvirixLabel1);
            // 
            // rb_identify
            // 
            resources.ApplyResources(this.rb_identify, "rb_identify");
            this.rb_identify.Name = "rb_identify";
            // 
            // rb_wink
            // 
            resources.ApplyResources(this.rb_wink, "rb_wink");
            this.rb_wink.Name = "rb_wink";
            this.rb_wink.Checked = true;
            this.rb_wink.CheckedChanged += new System.EventHandler(this.rb_wink_CheckedChanged);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // frmDiscoverDali
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_discover);
            this.ClientSize = new System.Drawing.Size(1200, 760);
            this.Name = "frmDiscoverDali";
            this.Load += new System.EventHandler(this.frmDiscoverDALI_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDiscoverDALI_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_scanList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_inputDevList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ecgList)).EndInit();
            this.p_winkIdentify.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.p_scanMode.ResumeLayout(false);
            this.p_channelSelect.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_scanECG.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.p_instanceAssigned.ResumeLayout(false);
            this.p_ecgAssigned.ResumeLayout(false);
            this.tlp_discoverDALI.ResumeLayout(false);
            this.p_top.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.p_discover.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
