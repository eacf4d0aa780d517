using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;

namespace QuameTix.Protocols.DALI.External
{
    partial class frmDaliInstances
    {
        protected internal Panel p_manageGroups;
        protected internal MetroToolTip tt_daliBI;
        protected internal Panel p_target;
        protected internal Panel panel8;
        private JalvirixLabel metroLabel7;
        protected internal Panel p_dimmerConfig;
        private JalvirixLabel metroLabel4;
        protected internal Panel panel6;
        private JalvirixLabel metroLabel5;
        protected internal Panel p_intConfig;
        protected internal Panel panel3;
        private JalvirixLabel metroLabel3;
        protected internal Panel p_biConfig;
        protected internal Panel panel4;
        private JalvirixLabel label44;
        private JalvirixLabel lb_mode;
        public ComboBoxEx cb_mode;
        protected internal FlowLayoutPanel flp_binaryInputs;
        public ComboBoxEx cb_intScene;
        private NumericBoxEx nb_intLevel;
        private NumericBoxEx nb_dimmerTime;
        private JalvirixLabel metroLabel1;
        private JalvirixRadioButton rb_broadcast;
        private JalvirixRadioButton rb_group;
        private JalvirixRadioButton rb_ecg;
        private JalvirixRadioButton rb_scene;
        private JalvirixRadioButton rb_level;
        private JalvirixRadioButton rb_dimmerDown;
        private JalvirixRadioButton rb_dimmerUp;
        public ComboBoxEx cb_group;
        private NumericBoxEx nb_shortAddress;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel8;
        private JalvirixLabel label15;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private FlowLayoutPanel flowLayoutPanel1;
        private TriStateTreeView tv_inputDevices;
        private System.ComponentModel.IContainer components;
        private Panel p_toggleConfig;
        private JalvirixLabel jalvirixLabel1;
        private Panel p_commands;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixRadioButton rb_commands;
        private JalvirixRadioButton rb_onOff;
        protected internal Panel panel1;
        private Panel p_multiConfig;
        private Panel panel5;
        private JalvirixLabel jalvirixLabel11;
        private JalvirixLabel jalvirixLabel6;
        private JalvirixLabel jalvirixLabel7;
        private JalvirixLabel jalvirixLabel8;
        private JalvirixLabel jalvirixLabel9;
        protected internal Panel panel7;
        private JalvirixLabel jalvirixLabel10;
        private DaliAction da_state1;
        private DaliAction da_doublePress;
        private DaliAction da_longPress;
        private DaliAction da_shortPress;
        private DaliAction da_state2;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel p_channel;
        private JalvirixLabel jalvirixLabel12;
        private ComboBoxEx cb_channel;
        private FlowLayoutPanel flowLayoutPanel2;
        private Panel p_targetOthers;
        private Panel p_occupancyConf;
        protected internal Panel panel12;
        private JalvirixLabel jalvirixLabel15;
        private Panel p_transitionOccupancy;
        private ComboBoxEx cb_sceneTransitionConfiguration;
        private JalvirixLabel jalvirixLabel18;
        private NumericBoxEx nb_transitionConfiguration;
        private JalvirixRadioButton rb_scenelTransitionOccupancy;
        private JalvirixRadioButton rb_levelTransitionOccupancy;
        private Panel p_occupiedOccupancy;
        private ComboBoxEx cb_sceneOccupiedConfiguration;
        private JalvirixLabel jalvirixLabel17;
        private NumericBoxEx nb_occupiedConfiguration;
        private JalvirixRadioButton rb_scenelOccupiedOccupancy;
        private JalvirixRadioButton rb_levelOccupiedOccupancy;
        private Panel p_vacantOccupancy;
        private ComboBoxEx cb_sceneVacantConfiguration;
        private JalvirixLabel jalvirixLabel16;
        private NumericBoxEx nb_vacantConfiguration;
        private JalvirixRadioButton rb_scenelVacantOccupancy;
        private JalvirixRadioButton rb_levelVacantOccupancy;
        private JalvirixTextBox tb_noteSeveralSensors;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel p_upDown;
        private JalvirixRadioButton rb_dimmDown;
        private JalvirixRadioButton rb_dimmUp;
        private JalvirixLabel jalvirixLabel19;
        private Panel p_stepUpDown;
        private JalvirixRadioButton rb_dimmerOn;
        private JalvirixRadioButton rb_dimmerOff;
        private Panel p_onOff;
        private JalvirixLabel l_transition;
        private JalvirixLabel l_occupied;
        private JalvirixLabel l_vacant;
        private Panel p_targetLight;
        private ComboBoxEx cb_sceneLight;
        private ComboBoxEx cb_groupLight;
        private JalvirixLabel jalvirixLabel21;
        private JalvirixLabel jalvirixLabel20;
        private JalvirixLabel jalvirixLabel13;
        private NumericBoxEx nb_startLevel;
        private Panel p_lightSensor;
        private JalvirixRadioButton rb_ligthWaitReActivation;
        private JalvirixRadioButton rb_lightContinueActive;
        private JalvirixLabel jalvirixLabel24;
        private NumericBoxEx nb_luxLevel;
        private JalvirixLabel jalvirixLabel23;
        protected internal Panel panel9;
        private JalvirixLabel jalvirixLabel22;
        private JalvirixLabel jalvirixLabel14;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaliInstances));
            p_manageGroups = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            tv_inputDevices = new TriStateTreeView();
            p_target = new Panel();
            flowLayoutPanel2 = new FlowLayoutPanel();
            tb_noteSeveralSensors = new JalvirixTextBox();
            p_channel = new Panel();
            jalvirixLabel12 = new JalvirixLabel();
            cb_channel = new ComboBoxEx();
            p_targetOthers = new Panel();
            nb_shortAddress = new NumericBoxEx();
            rb_broadcast = new JalvirixRadioButton();
            cb_group = new ComboBoxEx();
            rb_ecg = new JalvirixRadioButton();
            rb_group = new JalvirixRadioButton();
            p_targetLight = new Panel();
            jalvirixLabel14 = new JalvirixLabel();
            cb_sceneLight = new ComboBoxEx();
            cb_groupLight = new ComboBoxEx();
            jalvirixLabel21 = new JalvirixLabel();
            jalvirixLabel20 = new JalvirixLabel();
            jalvirixLabel13 = new JalvirixLabel();
            nb_startLevel = new NumericBoxEx();
            panel8 = new Panel();
            metroLabel7 = new JalvirixLabel();
            flp_binaryInputs = new FlowLayoutPanel();
            p_biConfig = new Panel();
            cb_mode = new ComboBoxEx();
            lb_mode = new JalvirixLabel();
            panel4 = new Panel();
            label44 = new JalvirixLabel();
            p_intConfig = new Panel();
            metroLabel2 = new JalvirixLabel();
            cb_intScene = new ComboBoxEx();
            nb_intLevel = new NumericBoxEx();
            rb_scene = new JalvirixRadioButton();
            panel3 = new Panel();
            rb_level = new JalvirixRadioButton();
            metroLabel3 = new JalvirixLabel();
            p_dimmerConfig = new Panel();
            tableLayoutPanel2 = new TableLayoutPanel();
            p_upDown = new Panel();
            rb_dimmDown = new JalvirixRadioButton();
            rb_dimmUp = new JalvirixRadioButton();
            jalvirixLabel19 = new JalvirixLabel();
            p_stepUpDown = new Panel();
            p_onOff = new Panel();
            rb_dimmerOn = new JalvirixRadioButton();
            rb_dimmerOff = new JalvirixRadioButton();
            metroLabel4 = new JalvirixLabel();
            metroLabel8 = new JalvirixLabel();
            rb_dimmerUp = new JalvirixRadioButton();
            nb_dimmerTime = new NumericBoxEx();
            rb_dimmerDown = new JalvirixRadioButton();
            metroLabel1 = new JalvirixLabel();
            panel6 = new Panel();
            metroLabel5 = new JalvirixLabel();
            p_toggleConfig = new Panel();
            p_commands = new Panel();
            da_state2 = new DaliAction();
            da_state1 = new DaliAction();
            jalvirixLabel5 = new JalvirixLabel();
            jalvirixLabel4 = new JalvirixLabel();
            jalvirixLabel3 = new JalvirixLabel();
            jalvirixLabel2 = new JalvirixLabel();
            rb_commands = new JalvirixRadioButton();
            rb_onOff = new JalvirixRadioButton();
            panel1 = new Panel();
            jalvirixLabel1 = new JalvirixLabel();
            p_multiConfig = new Panel();
            panel5 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            da_doublePress = new DaliAction();
            jalvirixLabel8 = new JalvirixLabel();
            da_longPress = new DaliAction();
            jalvirixLabel11 = new JalvirixLabel();
            jalvirixLabel6 = new JalvirixLabel();
            da_shortPress = new DaliAction();
            jalvirixLabel7 = new JalvirixLabel();
            jalvirixLabel9 = new JalvirixLabel();
            panel7 = new Panel();
            jalvirixLabel10 = new JalvirixLabel();
            p_occupancyConf = new Panel();
            p_transitionOccupancy = new Panel();
            l_transition = new JalvirixLabel();
            cb_sceneTransitionConfiguration = new ComboBoxEx();
            jalvirixLabel18 = new JalvirixLabel();
            nb_transitionConfiguration = new NumericBoxEx();
            rb_scenelTransitionOccupancy = new JalvirixRadioButton();
            rb_levelTransitionOccupancy = new JalvirixRadioButton();
            p_occupiedOccupancy = new Panel();
            cb_sceneOccupiedConfiguration = new ComboBoxEx();
            l_occupied = new JalvirixLabel();
            jalvirixLabel17 = new JalvirixLabel();
            nb_occupiedConfiguration = new NumericBoxEx();
            rb_scenelOccupiedOccupancy = new JalvirixRadioButton();
            rb_levelOccupiedOccupancy = new JalvirixRadioButton();
            p_vacantOccupancy = new Panel();
            cb_sceneVacantConfiguration = new ComboBoxEx();
            jalvirixLabel16 = new JalvirixLabel();
            l_vacant = new JalvirixLabel();
            nb_vacantConfiguration = new NumericBoxEx();
            rb_scenelVacantOccupancy = new JalvirixRadioButton();
            rb_levelVacantOccupancy = new JalvirixRadioButton();
            panel12 = new Panel();
            jalvirixLabel15 = new JalvirixLabel();
            p_lightSensor = new Panel();
            rb_ligthWaitReActivation = new JalvirixRadioButton();
            rb_lightContinueActive = new JalvirixRadioButton();
            jalvirixLabel24 = new JalvirixLabel();
            nb_luxLevel = new NumericBoxEx();
            jalvirixLabel23 = new JalvirixLabel();
            panel9 = new Panel();
            jalvirixLabel22 = new JalvirixLabel();
            label15 = new JalvirixLabel();
            b_save = new JalvirixButton();
            b_cancel = new JalvirixButton();
            tt_daliBI = new MetroToolTip();
            p_manageGroups.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            p_target.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            p_channel.SuspendLayout();
            p_targetOthers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_shortAddress).BeginInit();
            p_targetLight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_startLevel).BeginInit();
            flp_binaryInputs.SuspendLayout();
            p_biConfig.SuspendLayout();
            p_intConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_intLevel).BeginInit();
            p_dimmerConfig.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            p_upDown.SuspendLayout();
            p_stepUpDown.SuspendLayout();
            p_onOff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_dimmerTime).BeginInit();
            p_toggleConfig.SuspendLayout();
            p_commands.SuspendLayout();
            p_multiConfig.SuspendLayout();
            panel5.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            p_occupancyConf.SuspendLayout();
            p_transitionOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_transitionConfiguration).BeginInit();
            p_occupiedOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_occupiedConfiguration).BeginInit();
            p_vacantOccupancy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_vacantConfiguration).BeginInit();
            p_lightSensor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_luxLevel).BeginInit();
            SuspendLayout();
            // 
            // p_manageGroups
            // 
            resources.ApplyResources(p_manageGroups, "p_manageGroups");
            p_manageGroups.Controls.Add(flowLayoutPanel1);
            p_manageGroups.Controls.Add(p_target);
            p_manageGroups.Controls.Add(flp_binaryInputs);
            p_manageGroups.Controls.Add(label15);
            p_manageGroups.Controls.Add(b_save);
            p_manageGroups.Controls.Add(b_cancel);
            p_manageGroups.Name = "p_manageGroups";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(tv_inputDevices);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tv_inputDevices
            // 
            resources.ApplyResources(tv_inputDevices, "tv_inputDevices");
            tv_inputDevices.Name = "tv_inputDevices";
            tv_inputDevices.SelectedNodes = (List<TreeNode>)resources.GetObject("tv_inputDevices.SelectedNodes");
            tv_inputDevices.BeforeCheck += new TreeViewCancelEventHandler(tv_inputDevices_BeforeCheck);
            tv_inputDevices.AfterCheck += new TreeViewEventHandler(tv_inputDevices_AfterCheck);
            tv_inputDevices.BeforeCollapse += new TreeViewCancelEventHandler(tv_inputDevices_BeforeCollapse);
            tv_inputDevices.AfterCollapse += new TreeViewEventHandler(tv_inputDevices_AfterCollapse);
            tv_inputDevices.BeforeExpand += new TreeViewCancelEventHandler(tv_inputDevices_BeforeExpand);
            tv_inputDevices.AfterExpand += new TreeViewEventHandler(tv_inputDevices_AfterExpand);
            tv_inputDevices.DrawNode += new DrawTreeNodeEventHandler(tv_inputDevices_DrawNode);
            tv_inputDevices.BeforeSelect += new TreeViewCancelEventHandler(tv_inputDevices_BeforeSelect);
            tv_inputDevices.AfterSelect += new TreeViewEventHandler(tv_inputDevices_AfterSelect);
            tv_inputDevices.MouseUp += new MouseEventHandler(tv_inputDevices_MouseUp);
            tv_inputDevices.Validating += new System.ComponentModel.CancelEventHandler(tv_inputDevices_Validating);
            // 
            // p_target
            // 
            p_target.Controls.Add(flowLayoutPanel2);
            p_target.Controls.Add(panel8);
            p_target.Controls.Add(metroLabel7);
            resources.ApplyResources(p_target, "p_target");
            p_target.Name = "p_target";
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Controls.Add(tb_noteSeveralSensors);
            flowLayoutPanel2.Controls.Add(p_channel);
            flowLayoutPanel2.Controls.Add(p_targetOthers);
            flowLayoutPanel2.Controls.Add(p_targetLight);
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tb_noteSeveralSensors
            // 
            tb_noteSeveralSensors.BorderStyle = BorderStyle.None;
            resources.ApplyResources(tb_noteSeveralSensors, "tb_noteSeveralSensors");
            tb_noteSeveralSensors.ForeColor = Color.FromArgb(0, 0, 0);
            tb_noteSeveralSensors.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_noteSeveralSensors.Name = "tb_noteSeveralSensors";
            // 
            // p_channel
            // 
            p_channel.Controls.Add(jalvirixLabel12);
            p_channel.Controls.Add(cb_channel);
            resources.ApplyResources(p_channel, "p_channel");
            p_channel.Name = "p_channel";
            // 
            // jalvirixLabel12
            // 
            resources.ApplyResources(jalvirixLabel12, "jalvirixLabel12");
            jalvirixLabel12.ForeColor = Color.Black;
            jalvirixLabel12.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel12.Name = "jalvirixLabel12";
            // 
            // cb_channel
            // 
            cb_channel.BackColor = Color.White;
            cb_channel.DrawMode = DrawMode.OwnerDrawFixed;
            cb_channel.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_channel, "cb_channel");
            cb_channel.FormattingEnabled = true;
            cb_channel.GreyedBackColor = false;
            cb_channel.Highlighted = false;
            cb_channel.Items.AddRange(new object[] {
                resources.GetString("cb_channel.Items"),
                resources.GetString("cb_channel.Items1")});
            cb_channel.Name = "cb_channel";
            cb_channel.Validated += new System.EventHandler(SaveInfo);
            // 
            // p_targetOthers
            // 
            p_targetOthers.Controls.Add(nb_shortAddress);
            p_targetOthers.Controls.Add(rb_broadcast);
            p_targetOthers.Controls.Add(cb_group);
            p_targetOthers.Controls.Add(rb_ecg);
            p_targetOthers.Controls.Add(rb_group);
            resources.ApplyResources(p_targetOthers, "p_targetOthers");
            p_targetOthers.Name = "p_targetOthers";
            // 
            // nb_shortAddress
            // 
            resources.ApplyResources(nb_shortAddress, "nb_shortAddress");
            nb_shortAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_shortAddress.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            nb_shortAddress.Name = "nb_shortAddress";
            nb_shortAddress.Value = new decimal(new int[] { 2, 0, 0, 0 });
            nb_shortAddress.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_broadcast
            // 
            resources.ApplyResources(rb_broadcast, "rb_broadcast");
            rb_broadcast.ForeColor = Color.Black;
            rb_broadcast.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_broadcast.Name = "rb_broadcast";
            rb_broadcast.CheckedChanged += new System.EventHandler(rb_broadcast_CheckedChanged);
            rb_broadcast.Validated += new System.EventHandler(SaveInfo);
            // 
            // cb_group
            // 
            cb_group.BackColor = Color.White;
            cb_group.DrawMode = DrawMode.OwnerDrawFixed;
            cb_group.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_group, "cb_group");
            cb_group.FormattingEnabled = true;
            cb_group.GreyedBackColor = false;
            cb_group.Highlighted = false;
            cb_group.Name = "cb_group";
            cb_group.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_ecg
            // 
            resources.ApplyResources(rb_ecg, "rb_ecg");
            rb_ecg.ForeColor = Color.Black;
            rb_ecg.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_ecg.Name = "rb_ecg";
            rb_ecg.CheckedChanged += new System.EventHandler(rb_ecg_CheckedChanged);
            rb_ecg.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_group
            // 
            resources.ApplyResources(rb_group, "rb_group");
            rb_group.ForeColor = Color.Black;
            rb_group.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_group.Name = "rb_group";
            rb_group.CheckedChanged += new System.EventHandler(rb_group_CheckedChanged);
            rb_group.Validated += new System.EventHandler(SaveInfo);
            // 
            // p_targetLight
            // 
            p_targetLight.Controls.Add(jalvirixLabel14);
            p_targetLight.Controls.Add(cb_sceneLight);
            p_targetLight.Controls.Add(cb_groupLight);
            p_targetLight.Controls.Add(jalvirixLabel21);
            p_targetLight.Controls.Add(jalvirixLabel20);
            p_targetLight.Controls.Add(jalvirixLabel13);
            p_targetLight.Controls.Add(nb_startLevel);
            resources.ApplyResources(p_targetLight, "p_targetLight");
            p_targetLight.Name = "p_targetLight";
            // 
            // jalvirixLabel14
            // 
            resources.ApplyResources(jalvirixLabel14, "jalvirixLabel14");
            jalvirixLabel14.ForeColor = Color.Black;
            jalvirixLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel14.Name = "jalvirixLabel14";
            // 
            // cb_sceneLight
            // 
            cb_sceneLight.BackColor = Color.White;
            cb_sceneLight.DrawMode = DrawMode.OwnerDrawFixed;
            cb_sceneLight.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_sceneLight, "cb_sceneLight");
            cb_sceneLight.FormattingEnabled = true;
            cb_sceneLight.GreyedBackColor = false;
            cb_sceneLight.Highlighted = false;
            cb_sceneLight.Items.AddRange(new object[] {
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
            cb_sceneLight.Name = "cb_sceneLight";
            cb_sceneLight.Validated += new System.EventHandler(SaveInfo);
            // 
            // cb_groupLight
            // 
            cb_groupLight.BackColor = Color.White;
            cb_groupLight.DrawMode = DrawMode.OwnerDrawFixed;
            cb_groupLight.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_groupLight, "cb_groupLight");
            cb_groupLight.FormattingEnabled = true;
            cb_groupLight.GreyedBackColor = false;
            cb_groupLight.Highlighted = false;
            cb_groupLight.Name = "cb_groupLight";
            cb_groupLight.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel21
            // 
            resources.ApplyResources(jalvirixLabel21, "jalvirixLabel21");
            jalvirixLabel21.ForeColor = Color.Black;
            jalvirixLabel21.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel21.Name = "jalvirixLabel21";
            // 
            // jalvirixLabel20
            // 
            resources.ApplyResources(jalvirixLabel20, "jalvirixLabel20");
            jalvirixLabel20.ForeColor = Color.Black;
            jalvirixLabel20.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel20.Name = "jalvirixLabel20";
            // 
            // jalvirixLabel13
            // 
            resources.ApplyResources(jalvirixLabel13, "jalvirixLabel13");
            jalvirixLabel13.ForeColor = Color.Black;
            jalvirixLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel13.Name = "jalvirixLabel13";
            // 
            // nb_startLevel
            // 
            resources.ApplyResources(nb_startLevel, "nb_startLevel");
            nb_startLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_startLevel.Name = "nb_startLevel";
            nb_startLevel.Value = new decimal(new int[] { 75, 0, 0, 0 });
            nb_startLevel.Validated += new System.EventHandler(SaveInfo);
            // 
            // panel8
            // 
            resources.ApplyResources(panel8, "panel8");
            panel8.BackColor = Color.LightGray;
            panel8.Name = "panel8";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(metroLabel7, "metroLabel7");
            metroLabel7.ForeColor = Color.DimGray;
            metroLabel7.JalvirixStyle = JalvirixLabelStyle.Title;
            metroLabel7.Name = "metroLabel7";
            // 
            // flp_binaryInputs
            // 
            resources.ApplyResources(flp_binaryInputs, "flp_binaryInputs");
            flp_binaryInputs.Controls.Add(p_biConfig);
            flp_binaryInputs.Controls.Add(p_intConfig);
            flp_binaryInputs.Controls.Add(p_dimmerConfig);
            flp_binaryInputs.Controls.Add(p_toggleConfig);
            flp_binaryInputs.Controls.Add(p_multiConfig);
            flp_binaryInputs.Controls.Add(p_occupancyConf);
            flp_binaryInputs.Controls.Add(p_lightSensor);
            flp_binaryInputs.Name = "flp_binaryInputs";
            // 
            // p_biConfig
            // 
            p_biConfig.Controls.Add(cb_mode);
            p_biConfig.Controls.Add(lb_mode);
            p_biConfig.Controls.Add(panel4);
            p_biConfig.Controls.Add(label44);
            resources.ApplyResources(p_biConfig, "p_biConfig");
            p_biConfig.Name = "p_biConfig";
            // 
            // cb_mode
            // 
            cb_mode.BackColor = Color.White;
            cb_mode.DrawMode = DrawMode.OwnerDrawFixed;
            cb_mode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_mode, "cb_mode");
            cb_mode.FormattingEnabled = true;
            cb_mode.GreyedBackColor = false;
            cb_mode.Highlighted = false;
            cb_mode.Name = "cb_mode";
            cb_mode.SelectedIndexChanged += new System.EventHandler(cb_mode_SelectedIndexChanged);
            cb_mode.Validated += new System.EventHandler(cb_mode_Validated);
            // 
            // lb_mode
            // 
            resources.ApplyResources(lb_mode, "lb_mode");
            lb_mode.ForeColor = Color.Black;
            lb_mode.JalvirixStyle = JalvirixLabelStyle.Small;
            lb_mode.Name = "lb_mode";
            // 
            // panel4
            // 
            resources.ApplyResources(panel4, "panel4");
            panel4.BackColor = Color.LightGray;
            panel4.Name = "panel4";
            // 
            // label44
            // 
            resources.ApplyResources(label44, "label44");
            label44.ForeColor = Color.DimGray;
            label44.JalvirixStyle = JalvirixLabelStyle.Title;
            label44.Name = "label44";
            // 
            // p_intConfig
            // 
            p_intConfig.Controls.Add(metroLabel2);
            p_intConfig.Controls.Add(cb_intScene);
            p_intConfig.Controls.Add(nb_intLevel);
            p_intConfig.Controls.Add(rb_scene);
            p_intConfig.Controls.Add(panel3);
            p_intConfig.Controls.Add(rb_level);
            p_intConfig.Controls.Add(metroLabel3);
            resources.ApplyResources(p_intConfig, "p_intConfig");
            p_intConfig.Name = "p_intConfig";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(metroLabel2, "metroLabel2");
            metroLabel2.ForeColor = Color.Black;
            metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel2.Name = "metroLabel2";
            // 
            // cb_intScene
            // 
            cb_intScene.BackColor = Color.White;
            cb_intScene.DrawMode = DrawMode.OwnerDrawFixed;
            cb_intScene.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cb_intScene, "cb_intScene");
            cb_intScene.FormattingEnabled = true;
            cb_intScene.GreyedBackColor = false;
            cb_intScene.Highlighted = false;
            cb_intScene.Items.AddRange(new object[] {
                resources.GetString("cb_intScene.Items"),
                resources.GetString("cb_intScene.Items1"),
                resources.GetString("cb_intScene.Items2"),
                resources.GetString("cb_intScene.Items3"),
                resources.GetString("cb_intScene.Items4"),
                resources.GetString("cb_intScene.Items5"),
                resources.GetString("cb_intScene.Items6"),
                resources.GetString("cb_intScene.Items7"),
                resources.GetString("cb_intScene.Items8"),
                resources.GetString("cb_intScene.Items9"),
                resources.GetString("cb_intScene.Items10"),
                resources.GetString("cb_intScene.Items11"),
                resources.GetString("cb_intScene.Items12"),
                resources.GetString("cb_intScene.Items13"),
                resources.GetString("cb_intScene.Items14"),
                resources.GetString("cb_intScene.Items15")});
            cb_intScene.Name = "cb_intScene";
            cb_intScene.Validated += new System.EventHandler(SaveInfo);
            // 
            // nb_intLevel
            // 
            nb_intLevel.DecimalPlaces = 2;
            resources.ApplyResources(nb_intLevel, "nb_intLevel");
            nb_intLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_intLevel.Name = "nb_intLevel";
            nb_intLevel.Value = new decimal(new int[] { 2, 0, 0, 0 });
            nb_intLevel.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_scene
            // 
            resources.ApplyResources(rb_scene, "rb_scene");
            rb_scene.ForeColor = Color.Black;
            rb_scene.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_scene.Name = "rb_scene";
            rb_scene.CheckedChanged += new System.EventHandler(rb_scene_CheckedChanged);
            rb_scene.Validated += new System.EventHandler(SaveInfo);
            // 
            // panel3
            // 
            resources.ApplyResources(panel3, "panel3");
            panel3.BackColor = Color.LightGray;
            panel3.Name = "panel3";
            // 
            // rb_level
            // 
            resources.ApplyResources(rb_level, "rb_level");
            rb_level.ForeColor = Color.Black;
            rb_level.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_level.Name = "rb_level";
            rb_level.CheckedChanged += new System.EventHandler(rb_level_CheckedChanged);
            rb_level.Validated += new System.EventHandler(SaveInfo);
            // 
            // metroLabel3
            // 
            resources.ApplyResources(metroLabel3, "metroLabel3");
            metroLabel3.ForeColor = Color.DimGray;
            metroLabel3.JalvirixStyle = JalvirixLabelStyle.Title;
            metroLabel3.Name = "metroLabel3";
            // 
            // p_dimmerConfig
            // 
            p_dimmerConfig.Controls.Add(tableLayoutPanel2);
            p_dimmerConfig.Controls.Add(panel6);
            p_dimmerConfig.Controls.Add(metroLabel5);
            resources.ApplyResources(p_dimmerConfig, "p_dimmerConfig");
            p_dimmerConfig.Name = "p_dimmerConfig";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(p_upDown, 0, 0);
            tableLayoutPanel2.Controls.Add(p_stepUpDown, 0, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // p_upDown
            // 
            p_upDown.Controls.Add(rb_dimmDown);
            p_upDown.Controls.Add(rb_dimmUp);
            p_upDown.Controls.Add(jalvirixLabel19);
            resources.ApplyResources(p_upDown, "p_upDown");
            p_upDown.Name = "p_upDown";
            // 
            // rb_dimmDown
            // 
            resources.ApplyResources(rb_dimmDown, "rb_dimmDown");
            rb_dimmDown.ForeColor = Color.Black;
            rb_dimmDown.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmDown.Name = "rb_dimmDown";
            rb_dimmDown.CheckedChanged += new System.EventHandler(rb_dimmDown_CheckedChanged);
            rb_dimmDown.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_dimmUp
            // 
            resources.ApplyResources(rb_dimmUp, "rb_dimmUp");
            rb_dimmUp.ForeColor = Color.Black;
            rb_dimmUp.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmUp.Name = "rb_dimmUp";
            rb_dimmUp.CheckedChanged += new System.EventHandler(rb_dimmUp_CheckedChanged);
            rb_dimmUp.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel19
            // 
            resources.ApplyResources(jalvirixLabel19, "jalvirixLabel19");
            jalvirixLabel19.ForeColor = Color.Black;
            jalvirixLabel19.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel19.Name = "jalvirixLabel19";
            // 
            // p_stepUpDown
            // 
            p_stepUpDown.Controls.Add(p_onOff);
            p_stepUpDown.Controls.Add(metroLabel4);
            p_stepUpDown.Controls.Add(metroLabel8);
            p_stepUpDown.Controls.Add(rb_dimmerUp);
            p_stepUpDown.Controls.Add(nb_dimmerTime);
            p_stepUpDown.Controls.Add(rb_dimmerDown);
            p_stepUpDown.Controls.Add(metroLabel1);
            resources.ApplyResources(p_stepUpDown, "p_stepUpDown");
            p_stepUpDown.Name = "p_stepUpDown";
            // 
            // p_onOff
            // 
            p_onOff.Controls.Add(rb_dimmerOn);
            p_onOff.Controls.Add(rb_dimmerOff);
            resources.ApplyResources(p_onOff, "p_onOff");
            p_onOff.Name = "p_onOff";
            // 
            // rb_dimmerOn
            // 
            resources.ApplyResources(rb_dimmerOn, "rb_dimmerOn");
            rb_dimmerOn.ForeColor = Color.Black;
            rb_dimmerOn.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmerOn.Name = "rb_dimmerOn";
            rb_dimmerOn.CheckedChanged += new System.EventHandler(rb_dimmerOn_CheckedChanged);
            rb_dimmerOn.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_dimmerOff
            // 
            resources.ApplyResources(rb_dimmerOff, "rb_dimmerOff");
            rb_dimmerOff.ForeColor = Color.Black;
            rb_dimmerOff.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmerOff.Name = "rb_dimmerOff";
            rb_dimmerOff.CheckedChanged += new System.EventHandler(rb_dimmerOff_CheckedChanged);
            rb_dimmerOff.Validated += new System.EventHandler(SaveInfo);
            // 
            // metroLabel4
            // 
            resources.ApplyResources(metroLabel4, "metroLabel4");
            metroLabel4.ForeColor = Color.Black;
            metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel4.Name = "metroLabel4";
            // 
            // metroLabel8
            // 
            resources.ApplyResources(metroLabel8, "metroLabel8");
            metroLabel8.ForeColor = Color.Black;
            metroLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel8.Name = "metroLabel8";
            // 
            // rb_dimmerUp
            // 
            resources.ApplyResources(rb_dimmerUp, "rb_dimmerUp");
            rb_dimmerUp.ForeColor = Color.Black;
            rb_dimmerUp.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmerUp.Name = "rb_dimmerUp";
            rb_dimmerUp.CheckedChanged += new System.EventHandler(rb_dimmerUp_CheckedChanged);
            rb_dimmerUp.Validated += new System.EventHandler(SaveInfo);
            // 
            // nb_dimmerTime
            // 
            resources.ApplyResources(nb_dimmerTime, "nb_dimmerTime");
            nb_dimmerTime.Increment = new decimal(new int[] { 20, 0, 0, 0 });
            nb_dimmerTime.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_dimmerTime.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            nb_dimmerTime.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            nb_dimmerTime.Name = "nb_dimmerTime";
            nb_dimmerTime.Value = new decimal(new int[] { 500, 0, 0, 0 });
            nb_dimmerTime.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_dimmerDown
            // 
            resources.ApplyResources(rb_dimmerDown, "rb_dimmerDown");
            rb_dimmerDown.ForeColor = Color.Black;
            rb_dimmerDown.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_dimmerDown.Name = "rb_dimmerDown";
            rb_dimmerDown.CheckedChanged += new System.EventHandler(rb_dimmerDown_CheckedChanged);
            rb_dimmerDown.Validated += new System.EventHandler(SaveInfo);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(metroLabel1, "metroLabel1");
            metroLabel1.ForeColor = Color.Black;
            metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel1.Name = "metroLabel1";
            // 
            // panel6
            // 
            resources.ApplyResources(panel6, "panel6");
            panel6.BackColor = Color.LightGray;
            panel6.Name = "panel6";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(metroLabel5, "metroLabel5");
            metroLabel5.ForeColor = Color.DimGray;
            metroLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            metroLabel5.Name = "metroLabel5";
            // 
            // p_toggleConfig
            // 
            p_toggleConfig.Controls.Add(p_commands);
            p_toggleConfig.Controls.Add(rb_commands);
            p_toggleConfig.Controls.Add(rb_onOff);
            p_toggleConfig.Controls.Add(panel1);
            p_toggleConfig.Controls.Add(jalvirixLabel1);
            resources.ApplyResources(p_toggleConfig, "p_toggleConfig");
            p_toggleConfig.Name = "p_toggleConfig";
            // 
            // p_commands
            // 
            p_commands.Controls.Add(da_state2);
            p_commands.Controls.Add(da_state1);
            p_commands.Controls.Add(jalvirixLabel5);
            p_commands.Controls.Add(jalvirixLabel4);
            p_commands.Controls.Add(jalvirixLabel3);
            p_commands.Controls.Add(jalvirixLabel2);
            resources.ApplyResources(p_commands, "p_commands");
            p_commands.Name = "p_commands";
            // 
            // da_state2
            // 
            resources.ApplyResources(da_state2, "da_state2");
            da_state2.HasUpDown = false;
            da_state2.IsLongPress = false;
            da_state2.Name = "da_state2";
            da_state2.Type = DaliActionType.NONE;
            da_state2.Validated += new System.EventHandler(SaveInfo);
            // 
            // da_state1
            // 
            resources.ApplyResources(da_state1, "da_state1");
            da_state1.HasUpDown = false;
            da_state1.IsLongPress = false;
            da_state1.Name = "da_state1";
            da_state1.Type = DaliActionType.NONE;
            da_state1.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(jalvirixLabel5, "jalvirixLabel5");
            jalvirixLabel5.ForeColor = Color.Black;
            jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(jalvirixLabel4, "jalvirixLabel4");
            jalvirixLabel4.ForeColor = Color.Black;
            jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(jalvirixLabel3, "jalvirixLabel3");
            jalvirixLabel3.ForeColor = Color.Black;
            jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(jalvirixLabel2, "jalvirixLabel2");
            jalvirixLabel2.ForeColor = Color.Black;
            jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // rb_commands
            // 
            resources.ApplyResources(rb_commands, "rb_commands");
            rb_commands.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_commands.Name = "rb_commands";
            rb_commands.TabStop = true;
            rb_commands.UseVisualStyleBackColor = true;
            rb_commands.CheckedChanged += new System.EventHandler(rb_onOff_CheckedChanged);
            rb_commands.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_onOff
            // 
            resources.ApplyResources(rb_onOff, "rb_onOff");
            rb_onOff.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_onOff.Name = "rb_onOff";
            rb_onOff.TabStop = true;
            rb_onOff.UseVisualStyleBackColor = true;
            rb_onOff.CheckedChanged += new System.EventHandler(rb_onOff_CheckedChanged);
            rb_onOff.Validated += new System.EventHandler(SaveInfo);
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.LightGray;
            panel1.Name = "panel1";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(jalvirixLabel1, "jalvirixLabel1");
            jalvirixLabel1.ForeColor = Color.DimGray;
            jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // p_multiConfig
            // 
            p_multiConfig.Controls.Add(panel5);
            p_multiConfig.Controls.Add(panel7);
            p_multiConfig.Controls.Add(jalvirixLabel10);
            resources.ApplyResources(p_multiConfig, "p_multiConfig");
            p_multiConfig.Name = "p_multiConfig";
            // 
            // panel5
            // 
            panel5.Controls.Add(tableLayoutPanel1);
            panel5.Controls.Add(jalvirixLabel6);
            panel5.Controls.Add(da_shortPress);
            panel5.Controls.Add(jalvirixLabel7);
            panel5.Controls.Add(jalvirixLabel9);
            resources.ApplyResources(panel5, "panel5");
            panel5.Name = "panel5";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(da_doublePress, 1, 1);
            tableLayoutPanel1.Controls.Add(jalvirixLabel8, 0, 0);
            tableLayoutPanel1.Controls.Add(da_longPress, 1, 0);
            tableLayoutPanel1.Controls.Add(jalvirixLabel11, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // da_doublePress
            // 
            resources.ApplyResources(da_doublePress, "da_doublePress");
            da_doublePress.HasUpDown = false;
            da_doublePress.IsLongPress = false;
            da_doublePress.Name = "da_doublePress";
            da_doublePress.Type = DaliActionType.NONE;
            da_doublePress.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(jalvirixLabel8, "jalvirixLabel8");
            jalvirixLabel8.ForeColor = Color.Black;
            jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // da_longPress
            // 
            resources.ApplyResources(da_longPress, "da_longPress");
            da_longPress.HasUpDown = false;
            da_longPress.IsLongPress = true;
            da_longPress.Name = "da_longPress";
            da_longPress.Type = DaliActionType.NONE;
            da_longPress.ChangeSizeControl += new System.EventHandler(da_longPress_ChangeSizeControl);
            da_longPress.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel11
            // 
            resources.ApplyResources(jalvirixLabel11, "jalvirixLabel11");
            jalvirixLabel11.ForeColor = Color.Black;
            jalvirixLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel11.Name = "jalvirixLabel11";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(jalvirixLabel6, "jalvirixLabel6");
            jalvirixLabel6.ForeColor = Color.Black;
            jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // da_shortPress
            // 
            resources.ApplyResources(da_shortPress, "da_shortPress");
            da_shortPress.HasUpDown = false;
            da_shortPress.IsLongPress = false;
            da_shortPress.Name = "da_shortPress";
            da_shortPress.Type = DaliActionType.NONE;
            da_shortPress.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(jalvirixLabel7, "jalvirixLabel7");
            jalvirixLabel7.ForeColor = Color.Black;
            jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(jalvirixLabel9, "jalvirixLabel9");
            jalvirixLabel9.ForeColor = Color.Black;
            jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // panel7
            // 
            resources.ApplyResources(panel7, "panel7");
            panel7.BackColor = Color.LightGray;
            panel7.Name = "panel7";
            // 
            // jalvirixLabel10
            // 
            resources.ApplyResources(jalvirixLabel10, "jalvirixLabel10");
            jalvirixLabel10.ForeColor = Color.DimGray;
            jalvirixLabel10.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel10.Name = "jalvirixLabel10";
            // 
            // p_occupancyConf
            // 
            p_occupancyConf.Controls.Add(p_transitionOccupancy);
            p_occupancyConf.Controls.Add(p_occupiedOccupancy);
            p_occupancyConf.Controls.Add(p_vacantOccupancy);
            p_occupancyConf.Controls.Add(panel12);
            p_occupancyConf.Controls.Add(jalvirixLabel15);
            resources.ApplyResources(p_occupancyConf, "p_occupancyConf");
            p_occupancyConf.Name = "p_occupancyConf";
            // 
            // p_transitionOccupancy
            // 
            p_transitionOccupancy.Controls.Add(l_transition);
            p_transitionOccupancy.Controls.Add(cb_sceneTransitionConfiguration);
            p_transitionOccupancy.Controls.Add(jalvirixLabel18);
            p_transitionOccupancy.Controls.Add(nb_transitionConfiguration);
            p_transitionOccupancy.Controls.Add(rb_scenelTransitionOccupancy);
            p_transitionOccupancy.Controls.Add(rb_levelTransitionOccupancy);
            resources.ApplyResources(p_transitionOccupancy, "p_transitionOccupancy");
            p_transitionOccupancy.Name = "p_transitionOccupancy";
            // 
            // l_transition
            // 
            resources.ApplyResources(l_transition, "l_transition");
            l_transition.ForeColor = Color.Black;
            l_transition.JalvirixStyle = JalvirixLabelStyle.Small;
            l_transition.Name = "l_transition";
            // 
            // cb_sceneTransitionConfiguration
            // 
            resources.ApplyResources(cb_sceneTransitionConfiguration, "cb_sceneTransitionConfiguration");
            cb_sceneTransitionConfiguration.BackColor = Color.White;
            cb_sceneTransitionConfiguration.DrawMode = DrawMode.OwnerDrawFixed;
            cb_sceneTransitionConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_sceneTransitionConfiguration.FormattingEnabled = true;
            cb_sceneTransitionConfiguration.GreyedBackColor = false;
            cb_sceneTransitionConfiguration.Highlighted = false;
            cb_sceneTransitionConfiguration.Items.AddRange(new object[] {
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
            cb_sceneTransitionConfiguration.Name = "cb_sceneTransitionConfiguration";
            cb_sceneTransitionConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel18
            // 
            resources.ApplyResources(jalvirixLabel18, "jalvirixLabel18");
            jalvirixLabel18.ForeColor = Color.Black;
            jalvirixLabel18.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel18.Name = "jalvirixLabel18";
            // 
            // nb_transitionConfiguration
            // 
            resources.ApplyResources(nb_transitionConfiguration, "nb_transitionConfiguration");
            nb_transitionConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_transitionConfiguration.Name = "nb_transitionConfiguration";
            nb_transitionConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_scenelTransitionOccupancy
            // 
            resources.ApplyResources(rb_scenelTransitionOccupancy, "rb_scenelTransitionOccupancy");
            rb_scenelTransitionOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_scenelTransitionOccupancy.Name = "rb_scenelTransitionOccupancy";
            rb_scenelTransitionOccupancy.UseVisualStyleBackColor = true;
            rb_scenelTransitionOccupancy.CheckedChanged += new System.EventHandler(rb_panelTransitionChanged);
            rb_scenelTransitionOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_levelTransitionOccupancy
            // 
            resources.ApplyResources(rb_levelTransitionOccupancy, "rb_levelTransitionOccupancy");
            rb_levelTransitionOccupancy.Checked = true;
            rb_levelTransitionOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_levelTransitionOccupancy.Name = "rb_levelTransitionOccupancy";
            rb_levelTransitionOccupancy.TabStop = true;
            rb_levelTransitionOccupancy.UseVisualStyleBackColor = true;
            rb_levelTransitionOccupancy.CheckedChanged += new System.EventHandler(rb_panelTransitionChanged);
            rb_levelTransitionOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // p_occupiedOccupancy
            // 
            p_occupiedOccupancy.Controls.Add(cb_sceneOccupiedConfiguration);
            p_occupiedOccupancy.Controls.Add(l_occupied);
            p_occupiedOccupancy.Controls.Add(jalvirixLabel17);
            p_occupiedOccupancy.Controls.Add(nb_occupiedConfiguration);
            p_occupiedOccupancy.Controls.Add(rb_scenelOccupiedOccupancy);
            p_occupiedOccupancy.Controls.Add(rb_levelOccupiedOccupancy);
            resources.ApplyResources(p_occupiedOccupancy, "p_occupiedOccupancy");
            p_occupiedOccupancy.Name = "p_occupiedOccupancy";
            // 
            // cb_sceneOccupiedConfiguration
            // 
            resources.ApplyResources(cb_sceneOccupiedConfiguration, "cb_sceneOccupiedConfiguration");
            cb_sceneOccupiedConfiguration.BackColor = Color.White;
            cb_sceneOccupiedConfiguration.DrawMode = DrawMode.OwnerDrawFixed;
            cb_sceneOccupiedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_sceneOccupiedConfiguration.FormattingEnabled = true;
            cb_sceneOccupiedConfiguration.GreyedBackColor = false;
            cb_sceneOccupiedConfiguration.Highlighted = false;
            cb_sceneOccupiedConfiguration.Items.AddRange(new object[] {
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
            cb_sceneOccupiedConfiguration.Name = "cb_sceneOccupiedConfiguration";
            cb_sceneOccupiedConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // l_occupied
            // 
            resources.ApplyResources(l_occupied, "l_occupied");
            l_occupied.ForeColor = Color.Black;
            l_occupied.JalvirixStyle = JalvirixLabelStyle.Small;
            l_occupied.Name = "l_occupied";
            // 
            // jalvirixLabel17
            // 
            resources.ApplyResources(jalvirixLabel17, "jalvirixLabel17");
            jalvirixLabel17.ForeColor = Color.Black;
            jalvirixLabel17.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel17.Name = "jalvirixLabel17";
            // 
            // nb_occupiedConfiguration
            // 
            resources.ApplyResources(nb_occupiedConfiguration, "nb_occupiedConfiguration");
            nb_occupiedConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_occupiedConfiguration.Name = "nb_occupiedConfiguration";
            nb_occupiedConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_scenelOccupiedOccupancy
            // 
            resources.ApplyResources(rb_scenelOccupiedOccupancy, "rb_scenelOccupiedOccupancy");
            rb_scenelOccupiedOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_scenelOccupiedOccupancy.Name = "rb_scenelOccupiedOccupancy";
            rb_scenelOccupiedOccupancy.UseVisualStyleBackColor = true;
            rb_scenelOccupiedOccupancy.CheckedChanged += new System.EventHandler(rb_panelOccupiedChanged);
            rb_scenelOccupiedOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_levelOccupiedOccupancy
            // 
            resources.ApplyResources(rb_levelOccupiedOccupancy, "rb_levelOccupiedOccupancy");
            rb_levelOccupiedOccupancy.Checked = true;
            rb_levelOccupiedOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_levelOccupiedOccupancy.Name = "rb_levelOccupiedOccupancy";
            rb_levelOccupiedOccupancy.TabStop = true;
            rb_levelOccupiedOccupancy.UseVisualStyleBackColor = true;
            rb_levelOccupiedOccupancy.CheckedChanged += new System.EventHandler(rb_panelOccupiedChanged);
            rb_levelOccupiedOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // p_vacantOccupancy
            // 
            p_vacantOccupancy.Controls.Add(cb_sceneVacantConfiguration);
            p_vacantOccupancy.Controls.Add(jalvirixLabel16);
            p_vacantOccupancy.Controls.Add(l_vacant);
            p_vacantOccupancy.Controls.Add(nb_vacantConfiguration);
            p_vacantOccupancy.Controls.Add(rb_scenelVacantOccupancy);
            p_vacantOccupancy.Controls.Add(rb_levelVacantOccupancy);
            resources.ApplyResources(p_vacantOccupancy, "p_vacantOccupancy");
            p_vacantOccupancy.Name = "p_vacantOccupancy";
            // 
            // cb_sceneVacantConfiguration
            // 
            resources.ApplyResources(cb_sceneVacantConfiguration, "cb_sceneVacantConfiguration");
            cb_sceneVacantConfiguration.BackColor = Color.White;
            cb_sceneVacantConfiguration.DrawMode = DrawMode.OwnerDrawFixed;
            cb_sceneVacantConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_sceneVacantConfiguration.FormattingEnabled = true;
            cb_sceneVacantConfiguration.GreyedBackColor = false;
            cb_sceneVacantConfiguration.Highlighted = false;
            cb_sceneVacantConfiguration.Items.AddRange(new object[] {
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
            cb_sceneVacantConfiguration.Name = "cb_sceneVacantConfiguration";
            cb_sceneVacantConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel16
            // 
            resources.ApplyResources(jalvirixLabel16, "jalvirixLabel16");
            jalvirixLabel16.ForeColor = Color.Black;
            jalvirixLabel16.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel16.Name = "jalvirixLabel16";
            // 
            // l_vacant
            // 
            resources.ApplyResources(l_vacant, "l_vacant");
            l_vacant.ForeColor = Color.Black;
            l_vacant.JalvirixStyle = JalvirixLabelStyle.Small;
            l_vacant.Name = "l_vacant";
            // 
            // nb_vacantConfiguration
            // 
            resources.ApplyResources(nb_vacantConfiguration, "nb_vacantConfiguration");
            nb_vacantConfiguration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_vacantConfiguration.Name = "nb_vacantConfiguration";
            nb_vacantConfiguration.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_scenelVacantOccupancy
            // 
            resources.ApplyResources(rb_scenelVacantOccupancy, "rb_scenelVacantOccupancy");
            rb_scenelVacantOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_scenelVacantOccupancy.Name = "rb_scenelVacantOccupancy";
            rb_scenelVacantOccupancy.UseVisualStyleBackColor = true;
            rb_scenelVacantOccupancy.CheckedChanged += new System.EventHandler(rb_panelVacantChanged);
            rb_scenelVacantOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_levelVacantOccupancy
            // 
            resources.ApplyResources(rb_levelVacantOccupancy, "rb_levelVacantOccupancy");
            rb_levelVacantOccupancy.Checked = true;
            rb_levelVacantOccupancy.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_levelVacantOccupancy.Name = "rb_levelVacantOccupancy";
            rb_levelVacantOccupancy.TabStop = true;
            rb_levelVacantOccupancy.UseVisualStyleBackColor = true;
            rb_levelVacantOccupancy.CheckedChanged += new System.EventHandler(rb_panelVacantChanged);
            rb_levelVacantOccupancy.Validated += new System.EventHandler(SaveInfo);
            // 
            // panel12
            // 
            resources.ApplyResources(panel12, "panel12");
            panel12.BackColor = Color.LightGray;
            panel12.Name = "panel12";
            // 
            // jalvirixLabel15
            // 
            resources.ApplyResources(jalvirixLabel15, "jalvirixLabel15");
            jalvirixLabel15.ForeColor = Color.DimGray;
            jalvirixLabel15.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel15.Name = "jalvirixLabel15";
            // 
            // p_lightSensor
            // 
            p_lightSensor.Controls.Add(rb_ligthWaitReActivation);
            p_lightSensor.Controls.Add(rb_lightContinueActive);
            p_lightSensor.Controls.Add(jalvirixLabel24);
            p_lightSensor.Controls.Add(nb_luxLevel);
            p_lightSensor.Controls.Add(jalvirixLabel23);
            p_lightSensor.Controls.Add(panel9);
            p_lightSensor.Controls.Add(jalvirixLabel22);
            resources.ApplyResources(p_lightSensor, "p_lightSensor");
            p_lightSensor.Name = "p_lightSensor";
            // 
            // rb_ligthWaitReActivation
            // 
            resources.ApplyResources(rb_ligthWaitReActivation, "rb_ligthWaitReActivation");
            rb_ligthWaitReActivation.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_ligthWaitReActivation.Name = "rb_ligthWaitReActivation";
            rb_ligthWaitReActivation.TabStop = true;
            rb_ligthWaitReActivation.UseVisualStyleBackColor = true;
            rb_ligthWaitReActivation.Validated += new System.EventHandler(SaveInfo);
            // 
            // rb_lightContinueActive
            // 
            resources.ApplyResources(rb_lightContinueActive, "rb_lightContinueActive");
            rb_lightContinueActive.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_lightContinueActive.Name = "rb_lightContinueActive";
            rb_lightContinueActive.TabStop = true;
            rb_lightContinueActive.UseVisualStyleBackColor = true;
            rb_lightContinueActive.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel24
            // 
            resources.ApplyResources(jalvirixLabel24, "jalvirixLabel24");
            jalvirixLabel24.ForeColor = Color.Black;
            jalvirixLabel24.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel24.Name = "jalvirixLabel24";
            // 
            // nb_luxLevel
            // 
            resources.ApplyResources(nb_luxLevel, "nb_luxLevel");
            nb_luxLevel.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_luxLevel.Maximum = new decimal(new int[] { 1023, 0, 0, 0 });
            nb_luxLevel.Name = "nb_luxLevel";
            nb_luxLevel.Value = new decimal(new int[] { 400, 0, 0, 0 });
            nb_luxLevel.Validated += new System.EventHandler(SaveInfo);
            // 
            // jalvirixLabel23
            // 
            resources.ApplyResources(jalvirixLabel23, "jalvirixLabel23");
            jalvirixLabel23.ForeColor = Color.Black;
            jalvirixLabel23.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel23.Name = "jalvirixLabel23";
            // 
            // panel9
            // 
            resources.ApplyResources(panel9, "panel9");
            panel9.BackColor = Color.LightGray;
            panel9.Name = "panel9";
            // 
            // jalvirixLabel22
            // 
            resources.ApplyResources(jalvirixLabel22, "jalvirixLabel22");
            jalvirixLabel22.ForeColor = Color.DimGray;
            jalvirixLabel22.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel22.Name = "jalvirixLabel22";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.ForeColor = Color.Black;
            label15.JalvirixStyle = JalvirixLabelStyle.Small;
            label15.Name = "label15";
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += new System.EventHandler(b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += new System.EventHandler(b_cancel_Click);
            // 
            // tt_daliBI
            // 
            tt_daliBI.Style = MetroColorStyle.Teal;
            tt_daliBI.StyleManager = null;
            tt_daliBI.Theme = MetroThemeStyle.Light;
            // 
            // frmDaliInstances
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_manageGroups);
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmDaliInstances";
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += new System.EventHandler(frmDALIBinaryInputs_Load);
            p_manageGroups.ResumeLayout(false);
            p_manageGroups.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            p_target.ResumeLayout(false);
            p_target.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            p_channel.ResumeLayout(false);
            p_channel.PerformLayout();
            p_targetOthers.ResumeLayout(false);
            p_targetOthers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_shortAddress).EndInit();
            p_targetLight.ResumeLayout(false);
            p_targetLight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_startLevel).EndInit();
            flp_binaryInputs.ResumeLayout(false);
            p_biConfig.ResumeLayout(false);
            p_biConfig.PerformLayout();
            p_intConfig.ResumeLayout(false);
            p_intConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_intLevel).EndInit();
            p_dimmerConfig.ResumeLayout(false);
            p_dimmerConfig.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            p_upDown.ResumeLayout(false);
            p_upDown.PerformLayout();
            p_stepUpDown.ResumeLayout(false);
            p_stepUpDown.PerformLayout();
            p_onOff.ResumeLayout(false);
            p_onOff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_dimmerTime).EndInit();
            p_toggleConfig.ResumeLayout(false);
            p_toggleConfig.PerformLayout();
            p_commands.ResumeLayout(false);
            p_commands.PerformLayout();
            p_multiConfig.ResumeLayout(false);
            p_multiConfig.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            p_occupancyConf.ResumeLayout(false);
            p_occupancyConf.PerformLayout();
            p_transitionOccupancy.ResumeLayout(false);
            p_transitionOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_transitionConfiguration).EndInit();
            p_occupiedOccupancy.ResumeLayout(false);
            p_occupiedOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_occupiedConfiguration).EndInit();
            p_vacantOccupancy.ResumeLayout(false);
            p_vacantOccupancy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_vacantConfiguration).EndInit();
            p_lightSensor.ResumeLayout(false);
            p_lightSensor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_luxLevel).EndInit();
            ResumeLayout(false);
        }
    }
}
