using QuameTix.JalvirixUtils;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    partial class frmDaliAreas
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaliAreas));
            this.p_areas = new TransparentPanel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.p_target = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cb_sensorsChannel = new ComboBoxEx();
            this.lb_channelSensor = new JalvirixLabel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.tv_sensors = new TriStateTreeView();
            this.tv_groups = new TriStateTreeView();
            this.cb_groupChannel = new ComboBoxEx();
            this.lb_channelGroup = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.p_config = new System.Windows.Forms.FlowLayoutPanel();
            this.p_occupancySensor = new System.Windows.Forms.Panel();
            this.p_occupancyConf = new System.Windows.Forms.Panel();
            this.p_transitionOccupancy = new System.Windows.Forms.Panel();
            this.jalvirixLabel48 = new JalvirixLabel();
            this.jalvirixLabel49 = new JalvirixLabel();
            this.nb_transitionTime = new NumericBoxEx();
            this.l_transition = new JalvirixLabel();
            this.cb_sceneTransitionConfiguration = new ComboBoxEx();
            this.jalvirixLabel18 = new JalvirixLabel();
            this.nb_transitionConfiguration = new NumericBoxEx();
            this.rb_scenelTransitionOccupancy = new JalvirixRadioButton();
            this.rb_levelTransitionOccupancy = new JalvirixRadioButton();
            this.p_occupiedOccupancy = new System.Windows.Forms.Panel();
            this.cb_sceneOccupiedConfiguration = new ComboBoxEx();
            this.l_occupied = new JalvirixLabel();
            this.jalvirixLabel17 = new JalvirixLabel();
            this.nb_occupiedConfiguration = new NumericBoxEx();
            this.rb_scenelOccupiedOccupancy = new JalvirixRadioButton();
            this.rb_levelOccupiedOccupancy = new JalvirixRadioButton();
            this.p_vacantOccupancy = new System.Windows.Forms.Panel();
            this.cb_sceneVacantConfiguration = new ComboBoxEx();
            this.jalvirixLabel16 = new JalvirixLabel();
            this.l_vacant = new JalvirixLabel();
            this.nb_vacantConfiguration = new NumericBoxEx();
            this.rb_scenelVacantOccupancy = new JalvirixRadioButton();
            this.rb_levelVacantOccupancy = new JalvirixRadioButton();
            this.panel12 = new System.Windows.Forms.Panel();
            this.jalvirixLabel15 = new JalvirixLabel();
            this.p_biConfig = new System.Windows.Forms.Panel();
            this.cb_mode = new ComboBoxEx();
            this.lb_mode = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label44 = new JalvirixLabel();
            this.p_lightSensor = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.jalvirixLabel14 = new JalvirixLabel();
            this.cb_sceneLight = new ComboBoxEx();
            this.jalvirixLabel21 = new JalvirixLabel();
            this.jalvirixLabel20 = new JalvirixLabel();
            this.nb_startLevel = new NumericBoxEx();
            this.rb_ligthWaitReActivation = new JalvirixRadioButton();
            this.rb_lightContinueActive = new JalvirixRadioButton();
            this.jalvirixLabel24 = new JalvirixLabel();
            this.nb_luxLevel = new NumericBoxEx();
            this.jalvirixLabel23 = new JalvirixLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.jalvirixLabel22 = new JalvirixLabel();
            this.p_configBuilding = new System.Windows.Forms.Panel();
            this.b_deleteRoom = new JalvirixButton();
            this.p_add = new System.Windows.Forms.Panel();
            this.b_add = new JalvirixButton();
            this.nb_add = new NumericBoxEx();
            this.lb_add = new JalvirixLabel();
            this.tb_name = new JalvirixTextBox();
            this.lb_room = new JalvirixLabel();
            this.p_treeView = new System.Windows.Forms.Panel();
            this.tv_building = new TreeViewGateways();
            this.rb_light = new JalvirixRadioButton();
            this.rb_occupancy = new JalvirixRadioButton();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tt_sensorAndAreas = new MetroFramework.Components.MetroToolTip();
            this.p_areas.SuspendLayout();
            this.p_target.SuspendLayout();
            this.p_config.SuspendLayout();
            this.p_occupancySensor.SuspendLayout();
            this.p_occupancyConf.SuspendLayout();
            this.p_transitionOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionConfiguration)).BeginInit();
            this.p_occupiedOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_occupiedConfiguration)).BeginInit();
            this.p_vacantOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_vacantConfiguration)).BeginInit();
            this.p_biConfig.SuspendLayout();
            this.p_lightSensor.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_luxLevel)).BeginInit();
            this.p_configBuilding.SuspendLayout();
            this.p_add.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_add)).BeginInit();
            this.p_treeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_areas
            // 
            resources.ApplyResources(this.p_areas, "p_areas");
            this.p_areas.Controls.Add(this.b_save);
            this.p_areas.Controls.Add(this.b_cancel);
            this.p_areas.Controls.Add(this.p_target);
            this.p_areas.Controls.Add(this.p_config);
            this.p_areas.Controls.Add(this.p_configBuilding);
            this.p_areas.Controls.Add(this.p_treeView);
            this.p_areas.Controls.Add(this.jalvirixLabel1);
            this.p_areas.Name = "p_areas";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // p_target
            // 
            this.p_target.Controls.Add(this.panel3);
            this.p_target.Controls.Add(this.panel2);
            this.p_target.Controls.Add(this.cb_sensorsChannel);
            this.p_target.Controls.Add(this.lb_channelSensor);
            this.p_target.Controls.Add(this.jalvirixLabel5);
            this.p_target.Controls.Add(this.tv_sensors);
            this.p_target.Controls.Add(this.tv_groups);
            this.p_target.Controls.Add(this.cb_groupChannel);
            this.p_target.Controls.Add(this.lb_channelGroup);
            this.p_target.Controls.Add(this.jalvirixLabel2);
            resources.ApplyResources(this.p_target, "p_target");
            this.p_target.Name = "p_target";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            // 
            // cb_sensorsChannel
            // 
            this.cb_sensorsChannel.BackColor = System.Drawing.Color.White;
            this.cb_sensorsChannel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_sensorsChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_sensorsChannel.FormattingEnabled = true;
            this.cb_sensorsChannel.GreyedBackColor = false;
            this.cb_sensorsChannel.Highlighted = false;
            this.cb_sensorsChannel.Items.AddRange(new object[] {
            resources.GetString("cb_sensorsChannel.Items"),
            resources.GetString("cb_sensorsChannel.Items1")});
            resources.ApplyResources(this.cb_sensorsChannel, "cb_sensorsChannel");
            this.cb_sensorsChannel.Name = "cb_sensorsChannel";
            this.cb_sensorsChannel.SelectedIndexChanged += new System.EventHandler(this.cb_sensorsChannel_SelectedIndexChanged);
            // 
            // lb_channelSensor
            // 
            resources.ApplyResources(this.lb_channelSensor, "lb_channelSensor");
            this.lb_channelSensor.ForeColor = System.Drawing.Color.Black;
            this.lb_channelSensor.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_channelSensor.Name = "lb_channelSensor";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // tv_sensors
            // 
            resources.ApplyResources(this.tv_sensors, "tv_sensors");
            this.tv_sensors.ItemHeight = 22;
            this.tv_sensors.Name = "tv_sensors";
            this.tv_sensors.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_sensors.Nodes")))});
            this.tv_sensors.SelectedNodes = ((List<TreeNode>)(resources.GetObject("tv_sensors.SelectedNodes")));
            this.tv_sensors.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_sensors_BeforeCheck);
            this.tv_sensors.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_sensors_AfterCheck);
            this.tv_sensors.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_sensors_BeforeCollapse);
            this.tv_sensors.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tv_sensors_AfterCollapse);
            this.tv_sensors.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_sensors_BeforeExpand);
            this.tv_sensors.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tv_sensors_AfterExpand);
            this.tv_sensors.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_sensors_DrawNode);
            this.tv_sensors.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_sensors_BeforeSelect);
            this.tv_sensors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tv_sensors_MouseUp);
            this.tv_sensors.Validating += new System.ComponentModel.CancelEventHandler(this.tv_sensors_Validating);
            // 
            // tv_groups
            // 
            resources.ApplyResources(this.tv_groups, "tv_groups");
            this.tv_groups.ItemHeight = 22;
            this.tv_groups.Name = "tv_groups";
            this.tv_groups.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_groups.Nodes")))});
            this.tv_groups.SelectedNodes = ((List<TreeNode>)(resources.GetObject("tv_groups.SelectedNodes")));
            this.tv_groups.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_groups_BeforeCheck);
            this.tv_groups.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_groups_AfterCheck);
            this.tv_groups.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_groups_BeforeCollapse);
            this.tv_groups.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tv_groups_AfterCollapse);
            this.tv_groups.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_groups_BeforeExpand);
            this.tv_groups.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tv_groups_AfterExpand);
            this.tv_groups.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_groups_DrawNode);
            this.tv_groups.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_groups_BeforeSelect);
            this.tv_groups.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tv_groups_MouseUp);
            this.tv_groups.Validating += new System.ComponentModel.CancelEventHandler(this.tv_groups_Validating);
            // 
            // cb_groupChannel
            // 
            this.cb_groupChannel.BackColor = System.Drawing.Color.White;
            this.cb_groupChannel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_groupChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_groupChannel.FormattingEnabled = true;
            this.cb_groupChannel.GreyedBackColor = false;
            this.cb_groupChannel.Highlighted = false;
            this.cb_groupChannel.Items.AddRange(new object[] {
            resources.GetString("cb_groupChannel.Items"),
            resources.GetString("cb_groupChannel.Items1")});
            resources.ApplyResources(this.cb_groupChannel, "cb_groupChannel");
            this.cb_groupChannel.Name = "cb_groupChannel";
            this.cb_groupChannel.SelectedIndexChanged += new System.EventHandler(this.cb_groupChannel_SelectedIndexChanged);
            this.cb_groupChannel.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // lb_channelGroup
            // 
            resources.ApplyResources(this.lb_channelGroup, "lb_channelGroup");
            this.lb_channelGroup.ForeColor = System.Drawing.Color.Black;
            this.lb_channelGroup.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_channelGroup.Name = "lb_channelGroup";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // p_config
            // 
            this.p_config.Controls.Add(this.p_occupancySensor);
            this.p_config.Controls.Add(this.p_lightSensor);
            resources.ApplyResources(this.p_config, "p_config");
            this.p_config.Name = "p_config";
            // 
            // p_occupancySensor
            // 
            this.p_occupancySensor.Controls.Add(this.p_occupancyConf);
            this.p_occupancySensor.Controls.Add(this.p_biConfig);
            resources.ApplyResources(this.p_occupancySensor, "p_occupancySensor");
            this.p_occupancySensor.Name = "p_occupancySensor";
            // 
            // p_occupancyConf
            // 
            this.p_occupancyConf.Controls.Add(this.p_transitionOccupancy);
            this.p_occupancyConf.Controls.Add(this.p_occupiedOccupancy);
            this.p_occupancyConf.Controls.Add(this.p_vacantOccupancy);
            this.p_occupancyConf.Controls.Add(this.panel12);
            this.p_occupancyConf.Controls.Add(this.jalvirixLabel15);
            resources.ApplyResources(this.p_occupancyConf, "p_occupancyConf");
            this.p_occupancyConf.Name = "p_occupancyConf";
            // 
            // p_transitionOccupancy
            // 
            this.p_transitionOccupancy.Controls.Add(this.jalvirixLabel48);
            this.p_transitionOccupancy.Controls.Add(this.jalvirixLabel49);
            this.p_transitionOccupancy.Controls.Add(this.nb_transitionTime);
            this.p_transitionOccupancy.Controls.Add(this.l_transition);
            this.p_transitionOccupancy.Controls.Add(this.cb_sceneTransitionConfiguration);
            this.p_transitionOccupancy.Controls.Add(this.jalvirixLabel18);
            this.p_transitionOccupancy.Controls.Add(this.nb_transitionConfiguration);
            this.p_transitionOccupancy.Controls.Add(this.rb_scenelTransitionOccupancy);
            this.p_transitionOccupancy.Controls.Add(this.rb_levelTransitionOccupancy);
            resources.ApplyResources(this.p_transitionOccupancy, "p_transitionOccupancy");
            this.p_transitionOccupancy.Name = "p_transitionOccupancy";
            // 
            // jalvirixLabel48
            // 
            resources.ApplyResources(this.jalvirixLabel48, "jalvirixLabel48");
            this.jalvirixLabel48.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel48.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel48.Name = "jalvirixLabel48";
            // 
            // jalvirixLabel49
            // 
            resources.ApplyResources(this.jalvirixLabel49, "jalvirixLabel49");
            this.jalvirixLabel49.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel49.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel49.Name = "jalvirixLabel49";
            // 
            // nb_transitionTime
            // 
            resources.ApplyResources(this.nb_transitionTime, "nb_transitionTime");
            this.nb_transitionTime.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_transitionTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_transitionTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_transitionTime.Name = "nb_transitionTime";
            this.nb_transitionTime.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_transitionTime.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // l_transition
            // 
            resources.ApplyResources(this.l_transition, "l_transition");
            this.l_transition.ForeColor = System.Drawing.Color.Black;
            this.l_transition.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_transition.Name = "l_transition";
            // 
            // cb_sceneTransitionConfiguration
            // 
            resources.ApplyResources(this.cb_sceneTransitionConfiguration, "cb_sceneTransitionConfiguration");
            this.cb_sceneTransitionConfiguration.BackColor = System.Drawing.Color.White;
            this.cb_sceneTransitionConfiguration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_sceneTransitionConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_sceneTransitionConfiguration.FormattingEnabled = true;
            this.cb_sceneTransitionConfiguration.GreyedBackColor = false;
            this.cb_sceneTransitionConfiguration.Highlighted = false;
            this.cb_sceneTransitionConfiguration.Items.AddRange(new object[] {
            resources.GetString("cb_sceneTransitionConfiguration.Items"),
            resources.GetString("cb_sceneTransitionConfiguration.Items1"),
            resources.GetString("cb_sceneTransitionConfiguration.Items2"),
            resources.GetString("cb_sceneTransitionConfiguration.Items3"),
            resources.GetString("cb_sceneTransitionConfiguration.Items4"),
            resources.GetString("cb_sceneTransitionConfiguration.Items5"),
            resources.GetString("cb_sceneTransitionConfiguration.Items6"),
            resources.GetString("cb_sceneTransitionConfiguration.Items7"),
            resources.GetString("cb_sceneTransitionConfiguration.Items8"),
            resources.GetString("cb_sceneTransitionConfiguration.Items9"),
            resources.GetString("cb_sceneTransitionConfiguration.Items10"),
            resources.GetString("cb_sceneTransitionConfiguration.Items11"),
            resources.GetString("cb_sceneTransitionConfiguration.Items12"),
            resources.GetString("cb_sceneTransitionConfiguration.Items13"),
            resources.GetString("cb_sceneTransitionConfiguration.Items14"),
            resources.GetString("cb_sceneTransitionConfiguration.Items15")});
            this.cb_sceneTransitionConfiguration.Name = "cb_sceneTransitionConfiguration";
            this.cb_sceneTransitionConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // jalvirixLabel18
            // 
            resources.ApplyResources(this.jalvirixLabel18, "jalvirixLabel18");
            this.jalvirixLabel18.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel18.Name = "jalvirixLabel18";
            // 
            // nb_transitionConfiguration
            // 
            resources.ApplyResources(this.nb_transitionConfiguration, "nb_transitionConfiguration");
            this.nb_transitionConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_transitionConfiguration.Name = "nb_transitionConfiguration";
            this.nb_transitionConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_scenelTransitionOccupancy
            // 
            resources.ApplyResources(this.rb_scenelTransitionOccupancy, "rb_scenelTransitionOccupancy");
            this.rb_scenelTransitionOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_scenelTransitionOccupancy.Name = "rb_scenelTransitionOccupancy";
            this.rb_scenelTransitionOccupancy.UseVisualStyleBackColor = true;
            this.rb_scenelTransitionOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelTransitionChanged);
            this.rb_scenelTransitionOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_levelTransitionOccupancy
            // 
            resources.ApplyResources(this.rb_levelTransitionOccupancy, "rb_levelTransitionOccupancy");
            this.rb_levelTransitionOccupancy.Checked = true;
            this.rb_levelTransitionOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_levelTransitionOccupancy.Name = "rb_levelTransitionOccupancy";
            this.rb_levelTransitionOccupancy.TabStop = true;
            this.rb_levelTransitionOccupancy.UseVisualStyleBackColor = true;
            this.rb_levelTransitionOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelTransitionChanged);
            this.rb_levelTransitionOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // p_occupiedOccupancy
            // 
            this.p_occupiedOccupancy.Controls.Add(this.cb_sceneOccupiedConfiguration);
            this.p_occupiedOccupancy.Controls.Add(this.l_occupied);
            this.p_occupiedOccupancy.Controls.Add(this.jalvirixLabel17);
            this.p_occupiedOccupancy.Controls.Add(this.nb_occupiedConfiguration);
            this.p_occupiedOccupancy.Controls.Add(this.rb_scenelOccupiedOccupancy);
            this.p_occupiedOccupancy.Controls.Add(this.rb_levelOccupiedOccupancy);
            resources.ApplyResources(this.p_occupiedOccupancy, "p_occupiedOccupancy");
            this.p_occupiedOccupancy.Name = "p_occupiedOccupancy";
            // 
            // cb_sceneOccupiedConfiguration
            // 
            resources.ApplyResources(this.cb_sceneOccupiedConfiguration, "cb_sceneOccupiedConfiguration");
            this.cb_sceneOccupiedConfiguration.BackColor = System.Drawing.Color.White;
            this.cb_sceneOccupiedConfiguration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_sceneOccupiedConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_sceneOccupiedConfiguration.FormattingEnabled = true;
            this.cb_sceneOccupiedConfiguration.GreyedBackColor = false;
            this.cb_sceneOccupiedConfiguration.Highlighted = false;
            this.cb_sceneOccupiedConfiguration.Items.AddRange(new object[] {
            resources.GetString("cb_sceneOccupiedConfiguration.Items"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items1"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items2"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items3"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items4"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items5"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items6"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items7"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items8"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items9"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items10"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items11"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items12"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items13"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items14"),
            resources.GetString("cb_sceneOccupiedConfiguration.Items15")});
            this.cb_sceneOccupiedConfiguration.Name = "cb_sceneOccupiedConfiguration";
            this.cb_sceneOccupiedConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // l_occupied
            // 
            resources.ApplyResources(this.l_occupied, "l_occupied");
            this.l_occupied.ForeColor = System.Drawing.Color.Black;
            this.l_occupied.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_occupied.Name = "l_occupied";
            // 
            // jalvirixLabel17
            // 
            resources.ApplyResources(this.jalvirixLabel17, "jalvirixLabel17");
            this.jalvirixLabel17.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel17.Name = "jalvirixLabel17";
            // 
            // nb_occupiedConfiguration
            // 
            resources.ApplyResources(this.nb_occupiedConfiguration, "nb_occupiedConfiguration");
            this.nb_occupiedConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_occupiedConfiguration.Name = "nb_occupiedConfiguration";
            this.nb_occupiedConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_scenelOccupiedOccupancy
            // 
            resources.ApplyResources(this.rb_scenelOccupiedOccupancy, "rb_scenelOccupiedOccupancy");
            this.rb_scenelOccupiedOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_scenelOccupiedOccupancy.Name = "rb_scenelOccupiedOccupancy";
            this.rb_scenelOccupiedOccupancy.UseVisualStyleBackColor = true;
            this.rb_scenelOccupiedOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelOccupiedChanged);
            this.rb_scenelOccupiedOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_levelOccupiedOccupancy
            // 
            resources.ApplyResources(this.rb_levelOccupiedOccupancy, "rb_levelOccupiedOccupancy");
            this.rb_levelOccupiedOccupancy.Checked = true;
            this.rb_levelOccupiedOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_levelOccupiedOccupancy.Name = "rb_levelOccupiedOccupancy";
            this.rb_levelOccupiedOccupancy.TabStop = true;
            this.rb_levelOccupiedOccupancy.UseVisualStyleBackColor = true;
            this.rb_levelOccupiedOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelOccupiedChanged);
            this.rb_levelOccupiedOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // p_vacantOccupancy
            // 
            this.p_vacantOccupancy.Controls.Add(this.cb_sceneVacantConfiguration);
            this.p_vacantOccupancy.Controls.Add(this.jalvirixLabel16);
            this.p_vacantOccupancy.Controls.Add(this.l_vacant);
            this.p_vacantOccupancy.Controls.Add(this.nb_vacantConfiguration);
            this.p_vacantOccupancy.Controls.Add(this.rb_scenelVacantOccupancy);
            this.p_vacantOccupancy.Controls.Add(this.rb_levelVacantOccupancy);
            resources.ApplyResources(this.p_vacantOccupancy, "p_vacantOccupancy");
            this.p_vacantOccupancy.Name = "p_vacantOccupancy";
            // 
            // cb_sceneVacantConfiguration
            // 
            resources.ApplyResources(this.cb_sceneVacantConfiguration, "cb_sceneVacantConfiguration");
            this.cb_sceneVacantConfiguration.BackColor = System.Drawing.Color.White;
            this.cb_sceneVacantConfiguration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_sceneVacantConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_sceneVacantConfiguration.FormattingEnabled = true;
            this.cb_sceneVacantConfiguration.GreyedBackColor = false;
            this.cb_sceneVacantConfiguration.Highlighted = false;
            this.cb_sceneVacantConfiguration.Items.AddRange(new object[] {
            resources.GetString("cb_sceneVacantConfiguration.Items"),
            resources.GetString("cb_sceneVacantConfiguration.Items1"),
            resources.GetString("cb_sceneVacantConfiguration.Items2"),
            resources.GetString("cb_sceneVacantConfiguration.Items3"),
            resources.GetString("cb_sceneVacantConfiguration.Items4"),
            resources.GetString("cb_sceneVacantConfiguration.Items5"),
            resources.GetString("cb_sceneVacantConfiguration.Items6"),
            resources.GetString("cb_sceneVacantConfiguration.Items7"),
            resources.GetString("cb_sceneVacantConfiguration.Items8"),
            resources.GetString("cb_sceneVacantConfiguration.Items9"),
            resources.GetString("cb_sceneVacantConfiguration.Items10"),
            resources.GetString("cb_sceneVacantConfiguration.Items11"),
            resources.GetString("cb_sceneVacantConfiguration.Items12"),
            resources.GetString("cb_sceneVacantConfiguration.Items13"),
            resources.GetString("cb_sceneVacantConfiguration.Items14"),
            resources.GetString("cb_sceneVacantConfiguration.Items15")});
            this.cb_sceneVacantConfiguration.Name = "cb_sceneVacantConfiguration";
            this.cb_sceneVacantConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // jalvirixLabel16
            // 
            resources.ApplyResources(this.jalvirixLabel16, "jalvirixLabel16");
            this.jalvirixLabel16.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel16.Name = "jalvirixLabel16";
            // 
            // l_vacant
            // 
            resources.ApplyResources(this.l_vacant, "l_vacant");
            this.l_vacant.ForeColor = System.Drawing.Color.Black;
            this.l_vacant.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_vacant.Name = "l_vacant";
            // 
            // nb_vacantConfiguration
            // 
            resources.ApplyResources(this.nb_vacantConfiguration, "nb_vacantConfiguration");
            this.nb_vacantConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_vacantConfiguration.Name = "nb_vacantConfiguration";
            this.nb_vacantConfiguration.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_scenelVacantOccupancy
            // 
            resources.ApplyResources(this.rb_scenelVacantOccupancy, "rb_scenelVacantOccupancy");
            this.rb_scenelVacantOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_scenelVacantOccupancy.Name = "rb_scenelVacantOccupancy";
            this.rb_scenelVacantOccupancy.UseVisualStyleBackColor = true;
            this.rb_scenelVacantOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelVacantChanged);
            this.rb_scenelVacantOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_levelVacantOccupancy
            // 
            resources.ApplyResources(this.rb_levelVacantOccupancy, "rb_levelVacantOccupancy");
            this.rb_levelVacantOccupancy.Checked = true;
            this.rb_levelVacantOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_levelVacantOccupancy.Name = "rb_levelVacantOccupancy";
            this.rb_levelVacantOccupancy.TabStop = true;
            this.rb_levelVacantOccupancy.UseVisualStyleBackColor = true;
            this.rb_levelVacantOccupancy.CheckedChanged += new System.EventHandler(this.rb_panelVacantChanged);
            this.rb_levelVacantOccupancy.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // panel12
            // 
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.BackColor = System.Drawing.Color.LightGray;
            this.panel12.Name = "panel12";
            // 
            // jalvirixLabel15
            // 
            resources.ApplyResources(this.jalvirixLabel15, "jalvirixLabel15");
            this.jalvirixLabel15.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel15.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel15.Name = "jalvirixLabel15";
            // 
            // p_biConfig
            // 
            this.p_biConfig.Controls.Add(this.cb_mode);
            this.p_biConfig.Controls.Add(this.lb_mode);
            this.p_biConfig.Controls.Add(this.panel4);
            this.p_biConfig.Controls.Add(this.label44);
            resources.ApplyResources(this.p_biConfig, "p_biConfig");
            this.p_biConfig.Name = "p_biConfig";
            // 
            // cb_mode
            // 
            this.cb_mode.BackColor = System.Drawing.Color.White;
            this.cb_mode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_mode, "cb_mode");
            this.cb_mode.FormattingEnabled = true;
            this.cb_mode.GreyedBackColor = false;
            this.cb_mode.Highlighted = false;
            this.cb_mode.Name = "cb_mode";
            this.cb_mode.SelectedIndexChanged += new System.EventHandler(this.cb_mode_SelectedIndexChanged);
            this.cb_mode.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // lb_mode
            // 
            resources.ApplyResources(this.lb_mode, "lb_mode");
            this.lb_mode.ForeColor = System.Drawing.Color.Black;
            this.lb_mode.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_mode.Name = "lb_mode";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.ForeColor = System.Drawing.Color.DimGray;
            this.label44.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label44.Name = "label44";
            // 
            // p_lightSensor
            // 
            this.p_lightSensor.Controls.Add(this.panel1);
            resources.ApplyResources(this.p_lightSensor, "p_lightSensor");
            this.p_lightSensor.Name = "p_lightSensor";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.jalvirixLabel14);
            this.panel1.Controls.Add(this.cb_sceneLight);
            this.panel1.Controls.Add(this.jalvirixLabel21);
            this.panel1.Controls.Add(this.jalvirixLabel20);
            this.panel1.Controls.Add(this.nb_startLevel);
            this.panel1.Controls.Add(this.rb_ligthWaitReActivation);
            this.panel1.Controls.Add(this.rb_lightContinueActive);
            this.panel1.Controls.Add(this.jalvirixLabel24);
            this.panel1.Controls.Add(this.nb_luxLevel);
            this.panel1.Controls.Add(this.jalvirixLabel23);
            this.panel1.Controls.Add(this.panel9);
            this.panel1.Controls.Add(this.jalvirixLabel22);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // jalvirixLabel14
            // 
            resources.ApplyResources(this.jalvirixLabel14, "jalvirixLabel14");
            this.jalvirixLabel14.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel14.Name = "jalvirixLabel14";
            // 
            // cb_sceneLight
            // 
            this.cb_sceneLight.BackColor = System.Drawing.Color.White;
            this.cb_sceneLight.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_sceneLight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_sceneLight, "cb_sceneLight");
            this.cb_sceneLight.FormattingEnabled = true;
            this.cb_sceneLight.GreyedBackColor = false;
            this.cb_sceneLight.Highlighted = false;
            this.cb_sceneLight.Items.AddRange(new object[] {
            resources.GetString("cb_sceneLight.Items"),
            resources.GetString("cb_sceneLight.Items1"),
            resources.GetString("cb_sceneLight.Items2"),
            resources.GetString("cb_sceneLight.Items3"),
            resources.GetString("cb_sceneLight.Items4"),
            resources.GetString("cb_sceneLight.Items5"),
            resources.GetString("cb_sceneLight.Items6"),
            resources.GetString("cb_sceneLight.Items7"),
            resources.GetString("cb_sceneLight.Items8"),
            resources.GetString("cb_sceneLight.Items9"),
            resources.GetString("cb_sceneLight.Items10"),
            resources.GetString("cb_sceneLight.Items11"),
            resources.GetString("cb_sceneLight.Items12"),
            resources.GetString("cb_sceneLight.Items13"),
            resources.GetString("cb_sceneLight.Items14"),
            resources.GetString("cb_sceneLight.Items15")});
            this.cb_sceneLight.Name = "cb_sceneLight";
            this.cb_sceneLight.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // jalvirixLabel21
            // 
            resources.ApplyResources(this.jalvirixLabel21, "jalvirixLabel21");
            this.jalvirixLabel21.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel21.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel21.Name = "jalvirixLabel21";
            // 
            // jalvirixLabel20
            // 
            resources.ApplyResources(this.jalvirixLabel20, "jalvirixLabel20");
            this.jalvirixLabel20.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel20.Name = "jalvirixLabel20";
            // 
            // nb_startLevel
            // 
            resources.ApplyResources(this.nb_startLevel, "nb_startLevel");
            this.nb_startLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_startLevel.Name = "nb_startLevel";
            this.nb_startLevel.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.nb_startLevel.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_ligthWaitReActivation
            // 
            resources.ApplyResources(this.rb_ligthWaitReActivation, "rb_ligthWaitReActivation");
            this.rb_ligthWaitReActivation.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_ligthWaitReActivation.Name = "rb_ligthWaitReActivation";
            this.rb_ligthWaitReActivation.TabStop = true;
            this.rb_ligthWaitReActivation.UseVisualStyleBackColor = true;
            this.rb_ligthWaitReActivation.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // rb_lightContinueActive
            // 
            resources.ApplyResources(this.rb_lightContinueActive, "rb_lightContinueActive");
            this.rb_lightContinueActive.Checked = true;
            this.rb_lightContinueActive.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_lightContinueActive.Name = "rb_lightContinueActive";
            this.rb_lightContinueActive.TabStop = true;
            this.rb_lightContinueActive.UseVisualStyleBackColor = true;
            this.rb_lightContinueActive.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // jalvirixLabel24
            // 
            resources.ApplyResources(this.jalvirixLabel24, "jalvirixLabel24");
            this.jalvirixLabel24.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel24.Name = "jalvirixLabel24";
            // 
            // nb_luxLevel
            // 
            resources.ApplyResources(this.nb_luxLevel, "nb_luxLevel");
            this.nb_luxLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_luxLevel.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.nb_luxLevel.Name = "nb_luxLevel";
            this.nb_luxLevel.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nb_luxLevel.Validated += new System.EventHandler(this.AreaConfigChanged);
            // 
            // jalvirixLabel23
            // 
            resources.ApplyResources(this.jalvirixLabel23, "jalvirixLabel23");
            this.jalvirixLabel23.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel23.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel23.Name = "jalvirixLabel23";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.BackColor = System.Drawing.Color.LightGray;
            this.panel9.Name = "panel9";
            // 
            // jalvirixLabel22
            // 
            resources.ApplyResources(this.jalvirixLabel22, "jalvirixLabel22");
            this.jalvirixLabel22.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel22.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel22.Name = "jalvirixLabel22";
            // 
            // p_configBuilding
            // 
            this.p_configBuilding.Controls.Add(this.b_deleteRoom);
            this.p_configBuilding.Controls.Add(this.p_add);
            this.p_configBuilding.Controls.Add(this.tb_name);
            this.p_configBuilding.Controls.Add(this.lb_room);
            resources.ApplyResources(this.p_configBuilding, "p_configBuilding");
            this.p_configBuilding.Name = "p_configBuilding";
            // 
            // b_deleteRoom
            // 
            this.b_deleteRoom.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_deleteRoom, "b_deleteRoom");
            this.b_deleteRoom.Name = "b_deleteRoom";
            this.b_deleteRoom.UseVisualStyleBackColor = true;
            this.b_deleteRoom.Click += new System.EventHandler(this.b_delete_Click);
            // 
            // p_add
            // 
            this.p_add.Controls.Add(this.b_add);
            this.p_add.Controls.Add(this.nb_add);
            this.p_add.Controls.Add(this.lb_add);
            resources.ApplyResources(this.p_add, "p_add");
            this.p_add.Name = "p_add";
            // 
            // b_add
            // 
            this.b_add.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_add, "b_add");
            this.b_add.Name = "b_add";
            this.b_add.UseVisualStyleBackColor = true;
            this.b_add.Click += new System.EventHandler(this.b_add_Click);
            // 
            // nb_add
            // 
            resources.ApplyResources(this.nb_add, "nb_add");
            this.nb_add.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_add.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nb_add.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_add.Name = "nb_add";
            this.nb_add.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lb_add
            // 
            resources.ApplyResources(this.lb_add, "lb_add");
            this.lb_add.ForeColor = System.Drawing.Color.Black;
            this.lb_add.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_add.Name = "lb_add";
            // 
            // tb_name
            // 
            resources.ApplyResources(this.tb_name, "tb_name");
            this.tb_name.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_name.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_name.Name = "tb_name";
            this.tb_name.Validated += new System.EventHandler(this.tb_name_Validated);
            // 
            // lb_room
            // 
            resources.ApplyResources(this.lb_room, "lb_room");
            this.lb_room.ForeColor = System.Drawing.Color.Black;
            this.lb_room.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_room.Name = "lb_room";
            // 
            // p_treeView
            // 
            this.p_treeView.Controls.Add(this.tv_building);
            this.p_treeView.Controls.Add(this.rb_light);
            this.p_treeView.Controls.Add(this.rb_occupancy);
            resources.ApplyResources(this.p_treeView, "p_treeView");
            this.p_treeView.Name = "p_treeView";
            // 
            // tv_building
            // 
            this.tv_building.ItemHeight = 20;
            resources.ApplyResources(this.tv_building, "tv_building");
            this.tv_building.Name = "tv_building";
            this.tv_building.Type = TreeViewType.DALI;
            this.tv_building.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_building_DrawNode);
            this.tv_building.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_building_AfterSelect);
            this.tv_building.Validating += new System.ComponentModel.CancelEventHandler(this.tv_building_Validating);
            // 
            // rb_light
            // 
            resources.ApplyResources(this.rb_light, "rb_light");
            this.rb_light.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_light.Name = "rb_light";
            this.rb_light.UseVisualStyleBackColor = true;
            this.rb_light.CheckedChanged += new System.EventHandler(this.rb_light_CheckedChanged);
            // 
            // rb_occupancy
            // 
            resources.ApplyResources(this.rb_occupancy, "rb_occupancy");
            this.rb_occupancy.Checked = true;
            this.rb_occupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_occupancy.Name = "rb_occupancy";
            this.rb_occupancy.TabStop = true;
            this.rb_occupancy.UseVisualStyleBackColor = true;
            this.rb_occupancy.CheckedChanged += new System.EventHandler(this.rb_occupancy_CheckedChanged);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // tt_sensorAndAreas
            // 
            this.tt_sensorAndAreas.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_sensorAndAreas.StyleManager = null;
            this.tt_sensorAndAreas.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmDaliAreas
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_areas);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDaliAreas";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDaliAreas_Load);
            this.p_areas.ResumeLayout(false);
            this.p_areas.PerformLayout();
            this.p_target.ResumeLayout(false);
            this.p_target.PerformLayout();
            this.p_config.ResumeLayout(false);
            this.p_occupancySensor.ResumeLayout(false);
            this.p_occupancyConf.ResumeLayout(false);
            this.p_occupancyConf.PerformLayout();
            this.p_transitionOccupancy.ResumeLayout(false);
            this.p_transitionOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionConfiguration)).EndInit();
            this.p_occupiedOccupancy.ResumeLayout(false);
            this.p_occupiedOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_occupiedConfiguration)).EndInit();
            this.p_vacantOccupancy.ResumeLayout(false);
            this.p_vacantOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_vacantConfiguration)).EndInit();
            this.p_biConfig.ResumeLayout(false);
            this.p_biConfig.PerformLayout();
            this.p_lightSensor.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_luxLevel)).EndInit();
            this.p_configBuilding.ResumeLayout(false);
            this.p_configBuilding.PerformLayout();
            this.p_add.ResumeLayout(false);
            this.p_add.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_add)).EndInit();
            this.p_treeView.ResumeLayout(false);
            this.p_treeView.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TransparentPanel p_areas;
        private JalvirixLabel jalvirixLabel1;
        private System.Windows.Forms.Panel p_treeView;
        private JalvirixRadioButton rb_occupancy;
        private JalvirixRadioButton rb_light;
        private TreeViewGateways tv_building;
        private System.Windows.Forms.Panel p_target;
        private TriStateTreeView tv_groups;
        private ComboBoxEx cb_groupChannel;
        private JalvirixLabel lb_channelGroup;
        private JalvirixLabel jalvirixLabel2;
        private System.Windows.Forms.FlowLayoutPanel p_config;
        private System.Windows.Forms.Panel p_occupancySensor;
        private System.Windows.Forms.Panel p_lightSensor;
        private System.Windows.Forms.Panel p_configBuilding;
        private JalvirixButton b_add;
        private NumericBoxEx nb_add;
        private JalvirixLabel lb_add;
        private JalvirixTextBox tb_name;
        private JalvirixLabel lb_room;
        private ComboBoxEx cb_sensorsChannel;
        private JalvirixLabel lb_channelSensor;
        private JalvirixLabel jalvirixLabel5;
        private TriStateTreeView tv_sensors;
        private System.Windows.Forms.Panel p_occupancyConf;
        private System.Windows.Forms.Panel p_transitionOccupancy;
        private JalvirixLabel l_transition;
        private ComboBoxEx cb_sceneTransitionConfiguration;
        private JalvirixLabel jalvirixLabel18;
        private NumericBoxEx nb_transitionConfiguration;
        private JalvirixRadioButton rb_scenelTransitionOccupancy;
        private JalvirixRadioButton rb_levelTransitionOccupancy;
        private System.Windows.Forms.Panel p_occupiedOccupancy;
        private ComboBoxEx cb_sceneOccupiedConfiguration;
        private JalvirixLabel l_occupied;
        private JalvirixLabel jalvirixLabel17;
        private NumericBoxEx nb_occupiedConfiguration;
        private JalvirixRadioButton rb_scenelOccupiedOccupancy;
        private JalvirixRadioButton rb_levelOccupiedOccupancy;
        private System.Windows.Forms.Panel p_vacantOccupancy;
        private ComboBoxEx cb_sceneVacantConfiguration;
        private JalvirixLabel jalvirixLabel16;
        private JalvirixLabel l_vacant;
        private NumericBoxEx nb_vacantConfiguration;
        private JalvirixRadioButton rb_scenelVacantOccupancy;
        private JalvirixRadioButton rb_levelVacantOccupancy;
        protected internal System.Windows.Forms.Panel panel12;
        private JalvirixLabel jalvirixLabel15;
        private System.Windows.Forms.Panel panel1;
        private JalvirixRadioButton rb_ligthWaitReActivation;
        private JalvirixRadioButton rb_lightContinueActive;
        private JalvirixLabel jalvirixLabel24;
        private NumericBoxEx nb_luxLevel;
        private JalvirixLabel jalvirixLabel23;
        protected internal System.Windows.Forms.Panel panel9;
        private JalvirixLabel jalvirixLabel22;
        private JalvirixLabel jalvirixLabel14;
        private ComboBoxEx cb_sceneLight;
        private JalvirixLabel jalvirixLabel21;
        private JalvirixLabel jalvirixLabel20;
        private NumericBoxEx nb_startLevel;
        protected internal System.Windows.Forms.Panel panel3;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel p_biConfig;
        public ComboBoxEx cb_mode;
        private JalvirixLabel lb_mode;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixLabel label44;
        private System.Windows.Forms.Panel p_add;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel jalvirixLabel48;
        private JalvirixLabel jalvirixLabel49;
        private NumericBoxEx nb_transitionTime;
        private JalvirixButton b_deleteRoom;
        private MetroFramework.Components.MetroToolTip tt_sensorAndAreas;
    }
}
