using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    partial class frmExternalDali
    {
        /// <summary>
        /// Creates the controls the form code uses, wires their handlers and nests them in their
        /// panels. Positions, sizes and texts come from the form resources through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalDali));
            this.panel2 = new Panel();
            this.p_device = new CustomPanel();
            this.nb_ecgSysFail = new NumericBoxEx();
            this.nb_ecgPowerLevel = new NumericBoxEx();
            this.nb_ecgMaxLevel = new NumericBoxEx();
            this.nb_ecgMinLevel = new NumericBoxEx();
            this.p_fluorescent = new CustomPanel();
            this.nb_ecgBurnTime = new NumericBoxEx();
            this.p_emergLights = new CustomPanel();
            this.nb_ecgEmergLevel = new NumericBoxEx();
            this.nb_ecgTestExecutionTout = new NumericBoxEx();
            this.nb_ecgFunctionTest = new NumericBoxEx();
            this.nb_ecgDurationTest = new NumericBoxEx();
            this.nb_ecgProlongTime = new NumericBoxEx();
            this.p_ledModules = new CustomPanel();
            this.cb_ecgType = new ComboBoxEx();
            this.cb_ecgFadeTime = new ComboBoxEx();
            this.cb_ecgFadeRate = new ComboBoxEx();
            this.cb_ecgDimmingCurve = new ComboBoxEx();
            this.p_group = new Panel();
            this.dgv_groupContained = new DataGridView();
            this.dgv_groupNonContained = new DataGridView();
            this.tv_devices = new TriStateTreeView();
            this.ch_id2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.p_emgTest = new Panel();
            this.ch_id = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            this.panel4 = new Panel();
            this.panel3 = new Panel();
            this.panel7 = new Panel();
            this.panel8 = new Panel();
            this.panel6 = new Panel();
            this.panel9 = new Panel();
            this.nb_ecgToAdd = new NumericBoxEx();
            this.tt_externalDALI = new MetroFramework.Components.MetroToolTip();
            this.p_port = new Panel();
            this.panel11 = new Panel();
            this.panel12 = new Panel();
            this.p_binaryInputs = new Panel();
            this.b_manageBI = new JalvirixButton();
            this.metroLabel2 = new JalvirixLabel();
            this.panel5 = new Panel();
            this.metroLabel1 = new JalvirixLabel();
            this.metroLabel3 = new JalvirixLabel();
            this.p_devParams = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.p_failSafeOperation = new Panel();
            this.nb_failsafeLevel = new NumericBoxEx();
            this.panel13 = new Panel();
            this.metroLabel5 = new JalvirixLabel();
            this.metroLabel8 = new JalvirixLabel();
            this.cb_failSignalMode = new ComboBoxEx();
            this.p_ecgSummary = new Panel();
            this.panel19 = new Panel();
            this.p_inputDeviceSummary = new Panel();
            this.nb_inputDeviceToAdd = new NumericBoxEx();
            this.panel14 = new Panel();
            this.p_inputDevice = new CustomPanel();
            this.panel16 = new Panel();
            this.panel10 = new Panel();
            this.panel1 = new Panel();
            this.nb_instancesToAdd = new NumericBoxEx();
            this.p_instanceOccupancy = new Panel();
            this.panel18 = new Panel();
            this.panel15 = new Panel();
            this.panel25 = new Panel();
            this.panel24 = new Panel();
            this.panel22 = new Panel();
            this.panel21 = new Panel();
            this.panel17 = new Panel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.panel26 = new Panel();
            this.nb_instOccDeadtime = new NumericBoxEx();
            this.nb_instOccReporttime = new NumericBoxEx();
            this.nb_instOccHoldtime = new NumericBoxEx();
            this.p_instanceLight = new Panel();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.panel28 = new Panel();
            this.panel33 = new Panel();
            this.nb_instLightHys = new NumericBoxEx();
            this.nb_instLightHysMin = new NumericBoxEx();
            this.nb_instLightDeadtime = new NumericBoxEx();
            this.nb_instLightReporttime = new NumericBoxEx();
            this.panel34 = new Panel();
            this.p_delete = new Panel();
            this.panel27 = new Panel();
            this.flowLayoutPanel5 = new FlowLayoutPanel();
            this.panel29 = new Panel();
            this.panel31 = new Panel();
            this.label11 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.label21 = new JalvirixLabel();
            this.label15 = new JalvirixLabel();
            this.tb_ecgName = new JalvirixTextBox();
            this.label8 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.rb_autoBurnInOFF = new JalvirixRadioButton();
            this.rb_autoBurnInON = new JalvirixRadioButton();
            this.rb_ecgAutoTestDisabled = new JalvirixRadioButton();
            this.rb_ecgAutoTestEnabled = new JalvirixRadioButton();
            this.label19 = new JalvirixLabel();
            this.label18 = new JalvirixLabel();
            this.label17 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.label9 = new JalvirixLabel();
            this.label20 = new JalvirixLabel();
            this.label14 = new JalvirixLabel();
            this.label23 = new JalvirixLabel();
            this.label24 = new JalvirixLabel();
            this.label25 = new JalvirixLabel();
            this.label26 = new JalvirixLabel();
            this.label27 = new JalvirixLabel();
            this.label28 = new JalvirixLabel();
            this.cb_updateOnInit = new JalvirixCheckBox();
            this.b_addECG = new JalvirixButton();
            this.b_scanDALI = new JalvirixButton();
            this.label35 = new JalvirixLabel();
            this.b_ecgDelete = new JalvirixButton();
            this.label38 = new JalvirixLabel();
            this.tb_groupName = new JalvirixTextBox();
            this.label37 = new JalvirixLabel();
            this.label36 = new JalvirixLabel();
            this.b_groupRemoveECG = new JalvirixButton();
            this.b_groupAddECG = new JalvirixButton();
            this.metroButton2 = new JalvirixButton();
            this.label39 = new JalvirixLabel();
            this.b_ecgGroups = new JalvirixButton();
            this.b_manageScenes = new JalvirixButton();
            this.label41 = new JalvirixLabel();
            this.b_ecgScenes = new JalvirixButton();
            this.label43 = new JalvirixLabel();
            this.label44 = new JalvirixLabel();
            this.l_shrtAddress = new JalvirixLabel();
            this.cb_failLvlDisabled = new JalvirixCheckBox();
            this.cb_pwrOnDisabled = new JalvirixCheckBox();
            this.rb_emgLevelNo = new JalvirixRadioButton();
            this.rb_emgLevelYes = new JalvirixRadioButton();
            this.label30 = new JalvirixLabel();
            this.lbl_warningCommissioning = new JalvirixLabel();
            this.b_manageGroups = new JalvirixButton();
            this.label32 = new JalvirixLabel();
            this.label33 = new JalvirixLabel();
            this.tb_ecgPhysMinLvl = new JalvirixTextBox();
            this.label34 = new JalvirixLabel();
            this.label45 = new JalvirixLabel();
            this.label40 = new JalvirixLabel();
            this.tb_ecgMaxEmgLvl = new JalvirixTextBox();
            this.tb_ecgMinEmgLvl = new JalvirixTextBox();
            this.tb_ecgMinFastFadeTime = new JalvirixTextBox();
            this.label46 = new JalvirixLabel();
            this.label47 = new JalvirixLabel();
            this.label48 = new JalvirixLabel();
            this.label55 = new JalvirixLabel();
            this.label54 = new JalvirixLabel();
            this.label53 = new JalvirixLabel();
            this.label52 = new JalvirixLabel();
            this.label51 = new JalvirixLabel();
            this.label50 = new JalvirixLabel();
            this.label49 = new JalvirixLabel();
            this.label63 = new JalvirixLabel();
            this.label62 = new JalvirixLabel();
            this.label61 = new JalvirixLabel();
            this.label58 = new JalvirixLabel();
            this.label57 = new JalvirixLabel();
            this.label60 = new JalvirixLabel();
            this.label59 = new JalvirixLabel();
            this.label56 = new JalvirixLabel();
            this.label68 = new JalvirixLabel();
            this.l_dalicomissioning = new JalvirixLabel();
            this.l_portDescription = new JalvirixLabel();
            this.label42 = new JalvirixLabel();
            this.cb_powerBus = new JalvirixCheckBox();
            this.metroLabel6 = new JalvirixLabel();
            this.metroLabel4 = new JalvirixLabel();
            this.cb_enableFailsafe = new JalvirixCheckBox();
            this.metroLabel7 = new JalvirixLabel();
            this.b_ecgClone = new JalvirixButton();
            this.metroLabel9 = new JalvirixLabel();
            this.metroLabel23 = new JalvirixLabel();
            this.metroLabel10 = new JalvirixLabel();
            this.metroLabel11 = new JalvirixLabel();
            this.b_addInputDevice = new JalvirixButton();
            this.b_inputDeviceClone = new JalvirixButton();
            this.metroLabel12 = new JalvirixLabel();
            this.l_inputDeviceSA = new JalvirixLabel();
            this.metroLabel53 = new JalvirixLabel();
            this.metroLabel17 = new JalvirixLabel();
            this.metroLabel60 = new JalvirixLabel();
            this.metroLabel61 = new JalvirixLabel();
            this.tb_inputDeviceDescription = new JalvirixTextBox();
            this.b_inputDeviceDelete = new JalvirixButton();
            this.metroLabel14 = new JalvirixLabel();
            this.metroLabel13 = new JalvirixLabel();
            this.b_addInstance = new JalvirixButton();
            this.metroLabel27 = new JalvirixLabel();
            this.b_instanceClone = new JalvirixButton();
            this.metroLabel38 = new JalvirixLabel();
            this.metroLabel39 = new JalvirixLabel();
            this.b_instanceDelete = new JalvirixButton();
            this.rb_instActiveNo = new JalvirixRadioButton();
            this.rb_instActiveYes = new JalvirixRadioButton();
            this.rb_instOccEvOccupiedNo = new JalvirixRadioButton();
            this.rb_instOccEvOccupiedYes = new JalvirixRadioButton();
            this.metroLabel15 = new JalvirixLabel();
            this.metroLabel20 = new JalvirixLabel();
            this.rb_instOccEvNoMovNo = new JalvirixRadioButton();
            this.rb_instOccEvNoMovYes = new JalvirixRadioButton();
            this.metroLabel19 = new JalvirixLabel();
            this.rb_instOccEvMovNo = new JalvirixRadioButton();
            this.rb_instOccEvMovYes = new JalvirixRadioButton();
            this.metroLabel18 = new JalvirixLabel();
            this.rb_instOccEvRepeatNo = new JalvirixRadioButton();
            this.rb_instOccEvRepeatYes = new JalvirixRadioButton();
            this.metroLabel16 = new JalvirixLabel();
            this.rb_instOccEvVacantNo = new JalvirixRadioButton();
            this.rb_instOccEvVacantYes = new JalvirixRadioButton();
            this.metroLabel25 = new JalvirixLabel();
            this.metroLabel24 = new JalvirixLabel();
            this.metroLabel22 = new JalvirixLabel();
            this.metroLabel21 = new JalvirixLabel();
            this.rb_instLightEvIllumNo = new JalvirixRadioButton();
            this.rb_instLightEvIllumYes = new JalvirixRadioButton();
            this.metroLabel26 = new JalvirixLabel();
            this.metroLabel31 = new JalvirixLabel();
            this.metroLabel32 = new JalvirixLabel();
            this.metroLabel33 = new JalvirixLabel();
            this.metroLabel34 = new JalvirixLabel();
            this.metroLabel29 = new JalvirixLabel();
            this.metroLabel42 = new JalvirixLabel();
            this.rb_instModeBoth = new JalvirixRadioButton();
            this.rb_instModePolling = new JalvirixRadioButton();
            this.rb_instModeEvent = new JalvirixRadioButton();
            this.metroLabel30 = new JalvirixLabel();
            this.cb_ecgFastFadeTRange = new ComboBoxEx();
            this.l_instanceResolution = new JalvirixLabel();
            this.metroLabel40 = new JalvirixLabel();
            this.cb_instOccReporttimeDis = new JalvirixCheckBox();
            this.cb_instOccHoldtimeDis = new JalvirixCheckBox();
            this.metroLabel43 = new JalvirixLabel();
            this.metroLabel41 = new JalvirixLabel();
            this.metroLabel37 = new JalvirixLabel();
            this.cb_instLightReporttimeDis = new JalvirixCheckBox();
            this.metroLabel45 = new JalvirixLabel();
            this.metroLabel44 = new JalvirixLabel();
            this.metroLabel47 = new JalvirixLabel();
            this.flowLayoutPanel6 = new FlowLayoutPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel7 = new FlowLayoutPanel();
            this.metroLabel46 = new JalvirixLabel();
            this.b_instLightCalibration = new JalvirixButton();
            this.nb_timeInterFrame = new NumericBoxEx();
            this.metroLabel48 = new JalvirixLabel();
            this.metroLabel49 = new JalvirixLabel();
            this.p_applicationController = new Panel();
            this.panel32 = new Panel();
            this.lbl_appController = new JalvirixLabel();
            this.b_applicationController = new JalvirixButton();
            this.lbl_titleAppController = new JalvirixLabel();
            this.p_instanceAbsInput = new Panel();
            this.panel37 = new Panel();
            this.intesisLabel2 = new JalvirixLabel();
            this.p_instancePushButton = new Panel();
            this.panel35 = new Panel();
            this.intesisLabel1 = new JalvirixLabel();
            this.flowLayoutPanel8 = new FlowLayoutPanel();
            this.p_bmsPushButton = new Panel();
            this.rb_eventBitfield = new JalvirixRadioButton();
            this.rb_inputValue = new JalvirixRadioButton();
            this.intesisLabel3 = new JalvirixLabel();
            this.p_bmsAbsInput = new Panel();
            this.rb_absValue = new JalvirixRadioButton();
            this.intesisLabel4 = new JalvirixLabel();
            this.rb_percentage = new JalvirixRadioButton();
            this.p_bmsBitEvent = new Panel();
            this.intesisLabel5 = new JalvirixLabel();
            this.intesisLabel6 = new JalvirixLabel();
            this.nb_eventTime = new NumericBoxEx();
            this.intesisLabel10 = new JalvirixLabel();
            this.intesisLabel11 = new JalvirixLabel();
            this.nb_instAbsDeadTime = new NumericBoxEx();
            this.intesisLabel8 = new JalvirixLabel();
            this.intesisLabel9 = new JalvirixLabel();
            this.nb_instAbsReportTime = new NumericBoxEx();
            this.intesisLabel7 = new JalvirixLabel();
            this.rb_instAbsEvPosNo = new JalvirixRadioButton();
            this.rb_instAbsEvPosYes = new JalvirixRadioButton();
            this.flowLayoutPanel9 = new FlowLayoutPanel();
            this.panel30 = new Panel();
            this.intesisLabel12 = new JalvirixLabel();
            this.rb_instPushEvButRelNo = new JalvirixRadioButton();
            this.rb_instPushEvButRelYes = new JalvirixRadioButton();
            this.panel36 = new Panel();
            this.intesisLabel13 = new JalvirixLabel();
            this.rb_instPushEvButPressNo = new JalvirixRadioButton();
            this.rb_instPushEvButPressYes = new JalvirixRadioButton();
            this.panel38 = new Panel();
            this.intesisLabel14 = new JalvirixLabel();
            this.rb_instPushEvShortPressNo = new JalvirixRadioButton();
            this.rb_instPushEvShortPressYes = new JalvirixRadioButton();
            this.panel39 = new Panel();
            this.intesisLabel15 = new JalvirixLabel();
            this.rb_instPushEvDblPressNo = new JalvirixRadioButton();
            this.rb_instPushEvDblPressYes = new JalvirixRadioButton();
            this.panel40 = new Panel();
            this.intesisLabel16 = new JalvirixLabel();
            this.rb_instPushEvLngPressStartNo = new JalvirixRadioButton();
            this.rb_instPushEvLngPressStartYes = new JalvirixRadioButton();
            this.panel41 = new Panel();
            this.intesisLabel17 = new JalvirixLabel();
            this.rb_instPushEvLngPressRptNo = new JalvirixRadioButton();
            this.rb_instPushEvLngPressRptYes = new JalvirixRadioButton();
            this.panel42 = new Panel();
            this.intesisLabel18 = new JalvirixLabel();
            this.rb_instPushEvPressStopNo = new JalvirixRadioButton();
            this.rb_instPushEvPressStopYes = new JalvirixRadioButton();
            this.panel43 = new Panel();
            this.intesisLabel19 = new JalvirixLabel();
            this.rb_instPushEvStuckNo = new JalvirixRadioButton();
            this.rb_instPushEvStuckYes = new JalvirixRadioButton();
            this.panel44 = new Panel();
            this.intesisLabel20 = new JalvirixLabel();
            this.intesisLabel21 = new JalvirixLabel();
            this.nb_shortTime = new NumericBoxEx();
            this.panel45 = new Panel();
            this.intesisLabel22 = new JalvirixLabel();
            this.intesisLabel23 = new JalvirixLabel();
            this.nb_doubleTime = new NumericBoxEx();
            this.panel46 = new Panel();
            this.intesisLabel24 = new JalvirixLabel();
            this.intesisLabel25 = new JalvirixLabel();
            this.nb_repeatTime = new NumericBoxEx();
            this.panel47 = new Panel();
            this.intesisLabel26 = new JalvirixLabel();
            this.intesisLabel27 = new JalvirixLabel();
            this.nb_stuckTime = new NumericBoxEx();
            this.p_inputDevLocalConfig = new Panel();
            this.panel49 = new Panel();
            this.intesisLabel28 = new JalvirixLabel();
            this.b_appControllerAll = new JalvirixButton();
            this.intesisLabel29 = new JalvirixLabel();
            this.panel50 = new Panel();
            this.intesisLabel30 = new JalvirixLabel();
            this.intesisLabel31 = new JalvirixLabel();
            this.panel51 = new Panel();
            this.intesisLabel32 = new JalvirixLabel();
            this.intesisLabel33 = new JalvirixLabel();
            this.p_instance = new FlowLayoutPanel();
            this.panel52 = new Panel();
            this.l_instanceNumber = new JalvirixLabel();
            this.metroLabel58 = new JalvirixLabel();
            this.panel20 = new Panel();
            this.metroLabel28 = new JalvirixLabel();
            this.metroLabel36 = new JalvirixLabel();
            this.cb_instanceType = new ComboBoxEx();
            this.lb_shortTimeMin = new JalvirixLabel();
            this.lb_doubleTimeMin = new JalvirixLabel();
            this.intesisLabel34 = new JalvirixLabel();
            this.tb_instanceName = new JalvirixTextBox();
            this.b_inputDeviceCopy = new JalvirixButton();
            this.intesisLabel35 = new JalvirixLabel();
            this.intesisLabel36 = new JalvirixLabel();
            this.b_instanceCopy = new JalvirixButton();
            this.intesisLabel39 = new JalvirixLabel();
            this.intesisLabel38 = new JalvirixLabel();
            this.panel48 = new Panel();
            this.intesisLabel37 = new JalvirixLabel();
            this.tb_systemFailColour = new TextBox();
            this.tb_colourPowerOn = new TextBox();
            this.pb_powerOnColour = new PictureBox();
            this.intesisLabel47 = new JalvirixLabel();
            this.intesisLabel46 = new JalvirixLabel();
            this.intesisLabel52 = new JalvirixLabel();
            this.intesisLabel53 = new JalvirixLabel();
            this.intesisLabel58 = new JalvirixLabel();
            this.intesisLabel57 = new JalvirixLabel();
            this.intesisLabel56 = new JalvirixLabel();
            this.intesisLabel55 = new JalvirixLabel();
            this.nb_maxColourRange = new NumericBoxEx();
            this.nb_MinColourRange = new NumericBoxEx();
            this.nb_systemFailColour = new NumericBoxEx();
            this.nb_powerOnColour = new NumericBoxEx();
            this.pb_systemFailColour = new PictureBox();
            this.p_dimmingCurve = new Panel();
            this.cb_dimmCurve = new ComboBoxEx();
            this.p_colorType = new Panel();
            this.intesisLabel69 = new JalvirixLabel();
            this.cb_colorType = new ComboBoxEx();
            this.p_ecgColour = new TableLayoutPanel();
            this.panel23 = new Panel();
            this.p_colourRGB = new Panel();
            this.p_colorTemp = new Panel();
            this.intesisLabel48 = new JalvirixLabel();
            this.intesisLabel49 = new JalvirixLabel();
            this.nb_transitionTime = new NumericBoxEx();
            this.p_colorCommon = new Panel();
            this.panel53 = new Panel();
            this.rb_powerOnColour = new JalvirixRadioButton();
            this.rb_powerOnLastValueColour = new JalvirixRadioButton();
            this.intesisLabel43 = new JalvirixLabel();
            this.panel54 = new Panel();
            this.rb_transactionsInactiveColour = new JalvirixRadioButton();
            this.rb_transactionsActiveColour = new JalvirixRadioButton();
            this.intesisLabel44 = new JalvirixLabel();
            this.b_areaConfig = new JalvirixButton();
            this.rb_groupConfig = new JalvirixRadioButton();
            this.rb_areaConfig = new JalvirixRadioButton();
            this.rb_managedByBMS = new JalvirixRadioButton();
            this.rb_localManagement = new JalvirixRadioButton();
            this.intesisLabel42 = new JalvirixLabel();
            this.intesisLabel41 = new JalvirixLabel();
            this.intesisLabel40 = new JalvirixLabel();
            this.p_localConfig = new Panel();
            this.p_deviceControl = new Panel();
            this.intesisLabel45 = new JalvirixLabel();
            this.p_AdditionalDevices = new Panel();
            this.intesisLabel50 = new JalvirixLabel();
            this.b_additionalDevices = new JalvirixButton();
            this.l_additionalTypesSupported = new JalvirixLabel();
            this.p_configArea = new Panel();
            this.intesisLabel54 = new JalvirixLabel();
            this.nb_timeBetweenPollCycles = new NumericBoxEx();
            this.intesisLabel51 = new JalvirixLabel();
            this.b_fastFadeInfo = new JalvirixButton();
            this.cb_instAbsReportTimeDis = new JalvirixCheckBox();
            this.p_pollingCycles = new Panel();
            this.panel2.SuspendLayout();
            this.p_device.SuspendLayout();
            this.p_fluorescent.SuspendLayout();
            this.p_emergLights.SuspendLayout();
            this.p_ledModules.SuspendLayout();
            this.p_group.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.p_port.SuspendLayout();
            this.panel12.SuspendLayout();
            this.p_binaryInputs.SuspendLayout();
            this.p_devParams.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_failSafeOperation.SuspendLayout();
            this.panel13.SuspendLayout();
            this.p_ecgSummary.SuspendLayout();
            this.p_inputDeviceSummary.SuspendLayout();
            this.p_inputDevice.SuspendLayout();
            this.p_instanceOccupancy.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel25.SuspendLayout();
            this.panel24.SuspendLayout();
            this.panel22.SuspendLayout();
            this.panel21.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel26.SuspendLayout();
            this.p_instanceLight.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.panel28.SuspendLayout();
            this.panel33.SuspendLayout();
            this.p_delete.SuspendLayout();
            this.p_applicationController.SuspendLayout();
            this.panel32.SuspendLayout();
            this.p_instanceAbsInput.SuspendLayout();
            this.panel37.SuspendLayout();
            this.p_instancePushButton.SuspendLayout();
            this.p_bmsPushButton.SuspendLayout();
            this.p_bmsAbsInput.SuspendLayout();
            this.p_bmsBitEvent.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.panel30.SuspendLayout();
            this.panel36.SuspendLayout();
            this.panel38.SuspendLayout();
            this.panel39.SuspendLayout();
            this.panel40.SuspendLayout();
            this.panel41.SuspendLayout();
            this.panel42.SuspendLayout();
            this.panel43.SuspendLayout();
            this.panel44.SuspendLayout();
            this.panel45.SuspendLayout();
            this.panel46.SuspendLayout();
            this.panel47.SuspendLayout();
            this.p_inputDevLocalConfig.SuspendLayout();
            this.panel49.SuspendLayout();
            this.p_instance.SuspendLayout();
            this.panel52.SuspendLayout();
            this.panel20.SuspendLayout();
            this.p_dimmingCurve.SuspendLayout();
            this.p_colorType.SuspendLayout();
            this.p_ecgColour.SuspendLayout();
            this.p_colourRGB.SuspendLayout();
            this.p_colorTemp.SuspendLayout();
            this.p_colorCommon.SuspendLayout();
            this.panel53.SuspendLayout();
            this.panel54.SuspendLayout();
            this.p_localConfig.SuspendLayout();
            this.p_AdditionalDevices.SuspendLayout();
            this.p_configArea.SuspendLayout();
            this.p_pollingCycles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgSysFail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgPowerLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgMaxLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgMinLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgBurnTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgEmergLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgTestExecutionTout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgFunctionTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgDurationTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgProlongTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groupContained)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groupNonContained)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgToAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_failsafeLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_inputDeviceToAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instancesToAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccDeadtime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccReporttime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccHoldtime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightHys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightHysMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightDeadtime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightReporttime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_eventTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instAbsDeadTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instAbsReportTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_shortTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_doubleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_repeatTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_stuckTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxColourRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_MinColourRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_systemFailColour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_powerOnColour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeBetweenPollCycles)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Controls.Add(this.flowLayoutPanel1);
            // 
            // p_device
            // 
            resources.ApplyResources(this.p_device, "p_device");
            this.p_device.Name = "p_device";
            this.p_device.Controls.Add(this.tb_ecgName);
            this.p_device.Controls.Add(this.l_shrtAddress);
            this.p_device.Controls.Add(this.cb_ecgType);
            this.p_device.Controls.Add(this.cb_ecgFadeTime);
            this.p_device.Controls.Add(this.cb_ecgFadeRate);
            this.p_device.Controls.Add(this.nb_ecgMinLevel);
            this.p_device.Controls.Add(this.nb_ecgMaxLevel);
            this.p_device.Controls.Add(this.tb_ecgPhysMinLvl);
            this.p_device.Controls.Add(this.nb_ecgPowerLevel);
            this.p_device.Controls.Add(this.cb_pwrOnDisabled);
            this.p_device.Controls.Add(this.nb_ecgSysFail);
            this.p_device.Controls.Add(this.cb_failLvlDisabled);
            this.p_device.Controls.Add(this.b_ecgGroups);
            this.p_device.Controls.Add(this.b_ecgScenes);
            this.p_device.Controls.Add(this.b_ecgClone);
            this.p_device.Controls.Add(this.b_ecgDelete);
            this.p_device.Controls.Add(this.p_fluorescent);
            this.p_device.Controls.Add(this.p_emergLights);
            this.p_device.Controls.Add(this.p_ledModules);
            this.p_device.Controls.Add(this.p_colorType);
            this.p_device.Controls.Add(this.p_ecgColour);
            this.p_device.Controls.Add(this.p_AdditionalDevices);
            this.p_device.Controls.Add(this.label1);
            this.p_device.Controls.Add(this.label2);
            this.p_device.Controls.Add(this.label3);
            this.p_device.Controls.Add(this.label4);
            this.p_device.Controls.Add(this.label5);
            this.p_device.Controls.Add(this.label6);
            this.p_device.Controls.Add(this.label7);
            this.p_device.Controls.Add(this.label8);
            this.p_device.Controls.Add(this.metroLabel1);
            this.p_device.Controls.Add(this.label26);
            this.p_device.MouseClick += new System.Windows.Forms.MouseEventHandler(this.p_device_MouseClick);
            // 
            // nb_ecgSysFail
            // 
            resources.ApplyResources(this.nb_ecgSysFail, "nb_ecgSysFail");
            this.nb_ecgSysFail.Name = "nb_ecgSysFail";
            this.nb_ecgSysFail.Minimum = new decimal(0);
            this.nb_ecgSysFail.Maximum = new decimal(100);
            this.nb_ecgSysFail.DecimalPlaces = 1;
            this.nb_ecgSysFail.Value = new decimal(100);
            this.nb_ecgSysFail.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgPowerLevel
            // 
            resources.ApplyResources(this.nb_ecgPowerLevel, "nb_ecgPowerLevel");
            this.nb_ecgPowerLevel.Name = "nb_ecgPowerLevel";
            this.nb_ecgPowerLevel.Minimum = new decimal(0);
            this.nb_ecgPowerLevel.Maximum = new decimal(100);
            this.nb_ecgPowerLevel.DecimalPlaces = 1;
            this.nb_ecgPowerLevel.Value = new decimal(100);
            this.nb_ecgPowerLevel.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgMaxLevel
            // 
            resources.ApplyResources(this.nb_ecgMaxLevel, "nb_ecgMaxLevel");
            this.nb_ecgMaxLevel.Name = "nb_ecgMaxLevel";
            this.nb_ecgMaxLevel.Minimum = new decimal(0);
            this.nb_ecgMaxLevel.Maximum = new decimal(100);
            this.nb_ecgMaxLevel.DecimalPlaces = 1;
            this.nb_ecgMaxLevel.Value = new decimal(100);
            this.nb_ecgMaxLevel.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgMinLevel
            // 
            resources.ApplyResources(this.nb_ecgMinLevel, "nb_ecgMinLevel");
            this.nb_ecgMinLevel.Name = "nb_ecgMinLevel";
            this.nb_ecgMinLevel.Minimum = new decimal(0);
            this.nb_ecgMinLevel.Maximum = new decimal(100);
            this.nb_ecgMinLevel.DecimalPlaces = 1;
            this.nb_ecgMinLevel.Value = new decimal(0);
            this.nb_ecgMinLevel.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // p_fluorescent
            // 
            resources.ApplyResources(this.p_fluorescent, "p_fluorescent");
            this.p_fluorescent.Name = "p_fluorescent";
            this.p_fluorescent.Controls.Add(this.nb_ecgBurnTime);
            this.p_fluorescent.Controls.Add(this.panel4);
            this.p_fluorescent.Controls.Add(this.label11);
            this.p_fluorescent.Controls.Add(this.label21);
            // 
            // nb_ecgBurnTime
            // 
            resources.ApplyResources(this.nb_ecgBurnTime, "nb_ecgBurnTime");
            this.nb_ecgBurnTime.Name = "nb_ecgBurnTime";
            this.nb_ecgBurnTime.Minimum = new decimal(0);
            this.nb_ecgBurnTime.Maximum = new decimal(255);
            this.nb_ecgBurnTime.Value = new decimal(0);
            this.nb_ecgBurnTime.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // p_emergLights
            // 
            resources.ApplyResources(this.p_emergLights, "p_emergLights");
            this.p_emergLights.Name = "p_emergLights";
            this.p_emergLights.Controls.Add(this.nb_ecgEmergLevel);
            this.p_emergLights.Controls.Add(this.nb_ecgTestExecutionTout);
            this.p_emergLights.Controls.Add(this.nb_ecgFunctionTest);
            this.p_emergLights.Controls.Add(this.nb_ecgDurationTest);
            this.p_emergLights.Controls.Add(this.nb_ecgProlongTime);
            this.p_emergLights.Controls.Add(this.tb_ecgMaxEmgLvl);
            this.p_emergLights.Controls.Add(this.tb_ecgMinEmgLvl);
            this.p_emergLights.Controls.Add(this.panel3);
            this.p_emergLights.Controls.Add(this.panel7);
            this.p_emergLights.Controls.Add(this.p_emgTest);
            this.p_emergLights.Controls.Add(this.label15);
            this.p_emergLights.Controls.Add(this.label18);
            this.p_emergLights.Controls.Add(this.label17);
            this.p_emergLights.Controls.Add(this.label13);
            this.p_emergLights.Controls.Add(this.label12);
            this.p_emergLights.Controls.Add(this.label10);
            this.p_emergLights.Controls.Add(this.label40);
            this.p_emergLights.Controls.Add(this.label46);
            // 
            // nb_ecgEmergLevel
            // 
            resources.ApplyResources(this.nb_ecgEmergLevel, "nb_ecgEmergLevel");
            this.nb_ecgEmergLevel.Name = "nb_ecgEmergLevel";
            this.nb_ecgEmergLevel.Minimum = new decimal(0);
            this.nb_ecgEmergLevel.Maximum = new decimal(100);
            this.nb_ecgEmergLevel.DecimalPlaces = 1;
            this.nb_ecgEmergLevel.Value = new decimal(100);
            this.nb_ecgEmergLevel.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgTestExecutionTout
            // 
            resources.ApplyResources(this.nb_ecgTestExecutionTout, "nb_ecgTestExecutionTout");
            this.nb_ecgTestExecutionTout.Name = "nb_ecgTestExecutionTout";
            this.nb_ecgTestExecutionTout.Minimum = new decimal(0);
            this.nb_ecgTestExecutionTout.Maximum = new decimal(255);
            this.nb_ecgTestExecutionTout.Value = new decimal(0);
            this.nb_ecgTestExecutionTout.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgFunctionTest
            // 
            resources.ApplyResources(this.nb_ecgFunctionTest, "nb_ecgFunctionTest");
            this.nb_ecgFunctionTest.Name = "nb_ecgFunctionTest";
            this.nb_ecgFunctionTest.Minimum = new decimal(0);
            this.nb_ecgFunctionTest.Maximum = new decimal(255);
            this.nb_ecgFunctionTest.Value = new decimal(0);
            this.nb_ecgFunctionTest.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgDurationTest
            // 
            resources.ApplyResources(this.nb_ecgDurationTest, "nb_ecgDurationTest");
            this.nb_ecgDurationTest.Name = "nb_ecgDurationTest";
            this.nb_ecgDurationTest.Minimum = new decimal(0);
            this.nb_ecgDurationTest.Maximum = new decimal(97);
            this.nb_ecgDurationTest.Value = new decimal(0);
            this.nb_ecgDurationTest.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_ecgProlongTime
            // 
            resources.ApplyResources(this.nb_ecgProlongTime, "nb_ecgProlongTime");
            this.nb_ecgProlongTime.Name = "nb_ecgProlongTime";
            this.nb_ecgProlongTime.Minimum = new decimal(0);
            this.nb_ecgProlongTime.Maximum = new decimal(127);
            this.nb_ecgProlongTime.Value = new decimal(0);
            this.nb_ecgProlongTime.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // p_ledModules
            // 
            resources.ApplyResources(this.p_ledModules, "p_ledModules");
            this.p_ledModules.Name = "p_ledModules";
            this.p_ledModules.Controls.Add(this.cb_ecgDimmingCurve);
            this.p_ledModules.Controls.Add(this.cb_ecgFastFadeTRange);
            this.p_ledModules.Controls.Add(this.tb_ecgMinFastFadeTime);
            this.p_ledModules.Controls.Add(this.b_fastFadeInfo);
            this.p_ledModules.Controls.Add(this.label14);
            this.p_ledModules.Controls.Add(this.label23);
            this.p_ledModules.Controls.Add(this.metroLabel43);
            this.p_ledModules.Controls.Add(this.label47);
            // 
            // cb_ecgType
            // 
            resources.ApplyResources(this.cb_ecgType, "cb_ecgType");
            this.cb_ecgType.Name = "cb_ecgType";
            this.cb_ecgType.Items.AddRange(new object[] {
            "Fluorescent",
            "LED",
            "Other",
            "Emergency",
            "Colour"});
            this.cb_ecgType.SelectedIndexChanged += new System.EventHandler(this.cb_ecgType_SelectedIndexChanged);
            this.cb_ecgType.Validated += new System.EventHandler(this.cb_ecgType_Validated);
            // 
            // cb_ecgFadeTime
            // 
            resources.ApplyResources(this.cb_ecgFadeTime, "cb_ecgFadeTime");
            this.cb_ecgFadeTime.Name = "cb_ecgFadeTime";
            this.cb_ecgFadeTime.Items.AddRange(new object[] {
            "0.7 s",
            "1.4 s",
            "2 s",
            "2.8 s",
            "4 s",
            "5.7 s",
            "8 s",
            "11.3 s",
            "16 s",
            "22.6 s",
            "32 s",
            "45.3 s",
            "64 s",
            "90.5 s"});
            this.cb_ecgFadeTime.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // cb_ecgFadeRate
            // 
            resources.ApplyResources(this.cb_ecgFadeRate, "cb_ecgFadeRate");
            this.cb_ecgFadeRate.Name = "cb_ecgFadeRate";
            this.cb_ecgFadeRate.Items.AddRange(new object[] {
            "358 steps/s",
            "179 steps/s",
            "127 steps/s",
            "89.4 steps/s",
            "63.3 steps/s",
            "44.7 steps/s",
            "31.6 steps/s",
            "22.4 steps/s",
            "15.8 steps/s",
            "11.2 steps/s",
            "7.9 steps/s",
            "5.6 steps/s",
            "4 steps/s",
            "2.8 steps/s"});
            this.cb_ecgFadeRate.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // cb_ecgDimmingCurve
            // 
            resources.ApplyResources(this.cb_ecgDimmingCurve, "cb_ecgDimmingCurve");
            this.cb_ecgDimmingCurve.Name = "cb_ecgDimmingCurve";
            this.cb_ecgDimmingCurve.Items.AddRange(new object[] {
            "Logarithmic",
            "Linear"});
            this.cb_ecgDimmingCurve.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // p_group
            // 
            resources.ApplyResources(this.p_group, "p_group");
            this.p_group.Name = "p_group";
            this.p_group.Controls.Add(this.tb_groupName);
            this.p_group.Controls.Add(this.dgv_groupContained);
            this.p_group.Controls.Add(this.dgv_groupNonContained);
            this.p_group.Controls.Add(this.b_groupAddECG);
            this.p_group.Controls.Add(this.b_groupRemoveECG);
            this.p_group.Controls.Add(this.label36);
            this.p_group.Controls.Add(this.label37);
            this.p_group.Controls.Add(this.label38);
            // 
            // dgv_groupContained
            // 
            resources.ApplyResources(this.dgv_groupContained, "dgv_groupContained");
            this.dgv_groupContained.Name = "dgv_groupContained";
            this.dgv_groupContained.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_id2,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            // 
            // dgv_groupNonContained
            // 
            resources.ApplyResources(this.dgv_groupNonContained, "dgv_groupNonContained");
            this.dgv_groupNonContained.Name = "dgv_groupNonContained";
            this.dgv_groupNonContained.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_id,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.Column1});
            // 
            // tv_devices
            // 
            resources.ApplyResources(this.tv_devices, "tv_devices");
            this.tv_devices.Name = "tv_devices";
            this.tv_devices.Dock = System.Windows.Forms.DockStyle.Left;
            // One root node per DALI channel; FillPortTreeView names them and fills them.
            this.tv_devices.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("DALI channel A"),
            new System.Windows.Forms.TreeNode("DALI channel B")});
            this.tv_devices.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_devices_DrawNode);
            this.tv_devices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterSelect);
            this.tv_devices.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeExpand);
            this.tv_devices.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterExpand);
            this.tv_devices.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeCollapse);
            this.tv_devices.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCollapse);
            this.tv_devices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeSelect);
            this.tv_devices.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tv_devices_MouseUp);
            this.tv_devices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCheck);
            this.tv_devices.Validating += new System.ComponentModel.CancelEventHandler(this.tv_devices_Validating);
            // 
            // ch_id2
            // 
            resources.ApplyResources(this.ch_id2, "ch_id2");
            this.ch_id2.Name = "ch_id2";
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
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // p_emgTest
            // 
            resources.ApplyResources(this.p_emgTest, "p_emgTest");
            this.p_emgTest.Name = "p_emgTest";
            this.p_emgTest.Controls.Add(this.label20);
            // 
            // ch_id
            // 
            resources.ApplyResources(this.ch_id, "ch_id");
            this.ch_id.Name = "ch_id";
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            this.panel4.Controls.Add(this.rb_autoBurnInON);
            this.panel4.Controls.Add(this.rb_autoBurnInOFF);
            this.panel4.Controls.Add(this.label19);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            this.panel3.Controls.Add(this.rb_ecgAutoTestEnabled);
            this.panel3.Controls.Add(this.rb_ecgAutoTestDisabled);
            this.panel3.Controls.Add(this.label9);
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            this.panel7.Controls.Add(this.rb_emgLevelYes);
            this.panel7.Controls.Add(this.rb_emgLevelNo);
            this.panel7.Controls.Add(this.label30);
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // nb_ecgToAdd
            // 
            resources.ApplyResources(this.nb_ecgToAdd, "nb_ecgToAdd");
            this.nb_ecgToAdd.Name = "nb_ecgToAdd";
            this.nb_ecgToAdd.Minimum = new decimal(1);
            this.nb_ecgToAdd.Maximum = new decimal(64);
            this.nb_ecgToAdd.Value = new decimal(1);
            // 
            // tt_externalDALI
            // 
            // 
            // p_port
            // 
            resources.ApplyResources(this.p_port, "p_port");
            this.p_port.Name = "p_port";
            this.p_port.Controls.Add(this.l_portDescription);
            this.p_port.Controls.Add(this.l_dalicomissioning);
            this.p_port.Controls.Add(this.lbl_warningCommissioning);
            this.p_port.Controls.Add(this.b_scanDALI);
            this.p_port.Controls.Add(this.p_devParams);
            this.p_port.Controls.Add(this.p_dimmingCurve);
            this.p_port.Controls.Add(this.p_pollingCycles);
            this.p_port.Controls.Add(this.p_binaryInputs);
            // 
            // panel11
            // 
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // panel12
            // 
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            this.panel12.Controls.Add(this.rb_instModeEvent);
            this.panel12.Controls.Add(this.rb_instModePolling);
            this.panel12.Controls.Add(this.rb_instModeBoth);
            this.panel12.Controls.Add(this.metroLabel42);
            // 
            // p_binaryInputs
            // 
            resources.ApplyResources(this.p_binaryInputs, "p_binaryInputs");
            this.p_binaryInputs.Name = "p_binaryInputs";
            this.p_binaryInputs.Controls.Add(this.b_manageBI);
            this.p_binaryInputs.Controls.Add(this.metroLabel2);
            // 
            // b_manageBI
            // 
            resources.ApplyResources(this.b_manageBI, "b_manageBI");
            this.b_manageBI.Name = "b_manageBI";
            this.b_manageBI.Click += new System.EventHandler(this.b_manageBI_Click);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.Name = "metroLabel2";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.Name = "metroLabel1";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.Name = "metroLabel3";
            // 
            // p_devParams
            // 
            resources.ApplyResources(this.p_devParams, "p_devParams");
            this.p_devParams.Name = "p_devParams";
            this.p_devParams.Controls.Add(this.cb_powerBus);
            this.p_devParams.Controls.Add(this.nb_timeInterFrame);
            this.p_devParams.Controls.Add(this.metroLabel48);
            this.p_devParams.Controls.Add(this.metroLabel49);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.p_port);
            this.flowLayoutPanel1.Controls.Add(this.p_ecgSummary);
            this.flowLayoutPanel1.Controls.Add(this.p_inputDeviceSummary);
            this.flowLayoutPanel1.Controls.Add(this.p_device);
            this.flowLayoutPanel1.Controls.Add(this.p_group);
            this.flowLayoutPanel1.Controls.Add(this.p_inputDevice);
            this.flowLayoutPanel1.Controls.Add(this.p_instance);
            // 
            // p_failSafeOperation
            // 
            resources.ApplyResources(this.p_failSafeOperation, "p_failSafeOperation");
            this.p_failSafeOperation.Name = "p_failSafeOperation";
            this.p_failSafeOperation.Controls.Add(this.cb_enableFailsafe);
            this.p_failSafeOperation.Controls.Add(this.panel13);
            this.p_failSafeOperation.Controls.Add(this.metroLabel4);
            // 
            // nb_failsafeLevel
            // 
            resources.ApplyResources(this.nb_failsafeLevel, "nb_failsafeLevel");
            this.nb_failsafeLevel.Name = "nb_failsafeLevel";
            this.nb_failsafeLevel.Minimum = new decimal(0);
            this.nb_failsafeLevel.Maximum = new decimal(100);
            this.nb_failsafeLevel.Value = new decimal(100);
            this.nb_failsafeLevel.Validated += new System.EventHandler(this.EcgGeneralConfigurationChanged);
            // 
            // panel13
            // 
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            this.panel13.Controls.Add(this.nb_failsafeLevel);
            this.panel13.Controls.Add(this.metroLabel5);
            this.panel13.Controls.Add(this.metroLabel8);
            this.panel13.Controls.Add(this.cb_failSignalMode);
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.Name = "metroLabel5";
            // 
            // metroLabel8
            // 
            resources.ApplyResources(this.metroLabel8, "metroLabel8");
            this.metroLabel8.Name = "metroLabel8";
            // 
            // cb_failSignalMode
            // 
            resources.ApplyResources(this.cb_failSignalMode, "cb_failSignalMode");
            this.cb_failSignalMode.Name = "cb_failSignalMode";
            this.cb_failSignalMode.Items.AddRange(new object[] {
            "Comm. error, ballast/lamp failure",
            "Comm. error"});
            this.cb_failSignalMode.Validated += new System.EventHandler(this.cb_enableFailsafe_Validated);
            // 
            // p_ecgSummary
            // 
            resources.ApplyResources(this.p_ecgSummary, "p_ecgSummary");
            this.p_ecgSummary.Name = "p_ecgSummary";
            this.p_ecgSummary.Controls.Add(this.nb_ecgToAdd);
            this.p_ecgSummary.Controls.Add(this.b_addECG);
            this.p_ecgSummary.Controls.Add(this.b_manageGroups);
            this.p_ecgSummary.Controls.Add(this.b_manageScenes);
            this.p_ecgSummary.Controls.Add(this.label35);
            this.p_ecgSummary.Controls.Add(this.label39);
            // The general ECG settings of the channel: LoadECGSummary fills them and their
            // handlers take the channel from a level 1 node.
            this.p_ecgSummary.Controls.Add(this.cb_updateOnInit);
            this.p_ecgSummary.Controls.Add(this.p_failSafeOperation);
            // 
            // panel19
            // 
            resources.ApplyResources(this.panel19, "panel19");
            this.panel19.Name = "panel19";
            // 
            // p_inputDeviceSummary
            // 
            resources.ApplyResources(this.p_inputDeviceSummary, "p_inputDeviceSummary");
            this.p_inputDeviceSummary.Name = "p_inputDeviceSummary";
            this.p_inputDeviceSummary.Controls.Add(this.nb_inputDeviceToAdd);
            this.p_inputDeviceSummary.Controls.Add(this.b_addInputDevice);
            this.p_inputDeviceSummary.Controls.Add(this.metroLabel10);
            this.p_inputDeviceSummary.Controls.Add(this.metroLabel3);
            // The input device settings of the channel: LoadInputDeviceSummary fills them and
            // their handlers take the channel from a level 1 node.
            this.p_inputDeviceSummary.Controls.Add(this.panel12);
            this.p_inputDeviceSummary.Controls.Add(this.p_configArea);
            this.p_inputDeviceSummary.Controls.Add(this.p_localConfig);
            this.p_inputDeviceSummary.Controls.Add(this.p_inputDevLocalConfig);
            // 
            // nb_inputDeviceToAdd
            // 
            resources.ApplyResources(this.nb_inputDeviceToAdd, "nb_inputDeviceToAdd");
            this.nb_inputDeviceToAdd.Name = "nb_inputDeviceToAdd";
            this.nb_inputDeviceToAdd.Minimum = new decimal(1);
            this.nb_inputDeviceToAdd.Maximum = new decimal(64);
            this.nb_inputDeviceToAdd.Value = new decimal(1);
            // 
            // panel14
            // 
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // p_inputDevice
            // 
            resources.ApplyResources(this.p_inputDevice, "p_inputDevice");
            this.p_inputDevice.Name = "p_inputDevice";
            this.p_inputDevice.Controls.Add(this.tb_inputDeviceDescription);
            this.p_inputDevice.Controls.Add(this.l_inputDeviceSA);
            this.p_inputDevice.Controls.Add(this.nb_instancesToAdd);
            this.p_inputDevice.Controls.Add(this.b_addInstance);
            this.p_inputDevice.Controls.Add(this.b_inputDeviceClone);
            this.p_inputDevice.Controls.Add(this.b_inputDeviceCopy);
            this.p_inputDevice.Controls.Add(this.b_inputDeviceDelete);
            this.p_inputDevice.Controls.Add(this.metroLabel12);
            this.p_inputDevice.Controls.Add(this.metroLabel13);
            this.p_inputDevice.Controls.Add(this.metroLabel14);
            // 
            // panel16
            // 
            resources.ApplyResources(this.panel16, "panel16");
            this.panel16.Name = "panel16";
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // nb_instancesToAdd
            // 
            resources.ApplyResources(this.nb_instancesToAdd, "nb_instancesToAdd");
            this.nb_instancesToAdd.Name = "nb_instancesToAdd";
            this.nb_instancesToAdd.Minimum = new decimal(1);
            this.nb_instancesToAdd.Maximum = new decimal(10);
            this.nb_instancesToAdd.Value = new decimal(1);
            // 
            // p_instanceOccupancy
            // 
            resources.ApplyResources(this.p_instanceOccupancy, "p_instanceOccupancy");
            this.p_instanceOccupancy.Name = "p_instanceOccupancy";
            this.p_instanceOccupancy.Controls.Add(this.flowLayoutPanel2);
            this.p_instanceOccupancy.Controls.Add(this.label24);
            // 
            // panel18
            // 
            resources.ApplyResources(this.panel18, "panel18");
            this.panel18.Name = "panel18";
            this.panel18.Controls.Add(this.rb_instActiveYes);
            this.panel18.Controls.Add(this.rb_instActiveNo);
            this.panel18.Controls.Add(this.metroLabel27);
            // 
            // panel15
            // 
            resources.ApplyResources(this.panel15, "panel15");
            this.panel15.Name = "panel15";
            this.panel15.Controls.Add(this.rb_instOccEvOccupiedYes);
            this.panel15.Controls.Add(this.rb_instOccEvOccupiedNo);
            this.panel15.Controls.Add(this.metroLabel15);
            // 
            // panel25
            // 
            resources.ApplyResources(this.panel25, "panel25");
            this.panel25.Name = "panel25";
            this.panel25.Controls.Add(this.rb_instOccEvNoMovYes);
            this.panel25.Controls.Add(this.rb_instOccEvNoMovNo);
            this.panel25.Controls.Add(this.metroLabel20);
            // 
            // panel24
            // 
            resources.ApplyResources(this.panel24, "panel24");
            this.panel24.Name = "panel24";
            this.panel24.Controls.Add(this.rb_instOccEvMovYes);
            this.panel24.Controls.Add(this.rb_instOccEvMovNo);
            this.panel24.Controls.Add(this.metroLabel19);
            // 
            // panel22
            // 
            resources.ApplyResources(this.panel22, "panel22");
            this.panel22.Name = "panel22";
            this.panel22.Controls.Add(this.rb_instOccEvRepeatYes);
            this.panel22.Controls.Add(this.rb_instOccEvRepeatNo);
            this.panel22.Controls.Add(this.metroLabel18);
            // 
            // panel21
            // 
            resources.ApplyResources(this.panel21, "panel21");
            this.panel21.Name = "panel21";
            this.panel21.Controls.Add(this.rb_instOccEvVacantYes);
            this.panel21.Controls.Add(this.rb_instOccEvVacantNo);
            this.panel21.Controls.Add(this.metroLabel16);
            // 
            // panel17
            // 
            resources.ApplyResources(this.panel17, "panel17");
            this.panel17.Name = "panel17";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.WrapContents = false;
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.Controls.Add(this.panel15);
            this.flowLayoutPanel2.Controls.Add(this.panel21);
            this.flowLayoutPanel2.Controls.Add(this.panel22);
            this.flowLayoutPanel2.Controls.Add(this.panel24);
            this.flowLayoutPanel2.Controls.Add(this.panel25);
            this.flowLayoutPanel2.Controls.Add(this.panel26);
            // 
            // panel26
            // 
            resources.ApplyResources(this.panel26, "panel26");
            this.panel26.Name = "panel26";
            this.panel26.Controls.Add(this.nb_instOccHoldtime);
            this.panel26.Controls.Add(this.cb_instOccHoldtimeDis);
            this.panel26.Controls.Add(this.nb_instOccReporttime);
            this.panel26.Controls.Add(this.cb_instOccReporttimeDis);
            this.panel26.Controls.Add(this.nb_instOccDeadtime);
            this.panel26.Controls.Add(this.nb_transitionTime);
            this.panel26.Controls.Add(this.metroLabel21);
            this.panel26.Controls.Add(this.metroLabel22);
            this.panel26.Controls.Add(this.metroLabel24);
            this.panel26.Controls.Add(this.metroLabel25);
            // 
            // nb_instOccDeadtime
            // 
            resources.ApplyResources(this.nb_instOccDeadtime, "nb_instOccDeadtime");
            this.nb_instOccDeadtime.Name = "nb_instOccDeadtime";
            this.nb_instOccDeadtime.Minimum = new decimal(0);
            this.nb_instOccDeadtime.Maximum = new decimal(12750);
            this.nb_instOccDeadtime.Increment = new decimal(50);
            this.nb_instOccDeadtime.Value = new decimal(0);
            this.nb_instOccDeadtime.Validated += new System.EventHandler(this.InstanceControlValidated);
            this.nb_instOccDeadtime.ValueChanged += new System.EventHandler(this.DeadTimeValueChanged);
            // 
            // nb_instOccReporttime
            // 
            resources.ApplyResources(this.nb_instOccReporttime, "nb_instOccReporttime");
            this.nb_instOccReporttime.Name = "nb_instOccReporttime";
            this.nb_instOccReporttime.Minimum = new decimal(0);
            this.nb_instOccReporttime.Maximum = new decimal(255);
            this.nb_instOccReporttime.Value = new decimal(20);
            this.nb_instOccReporttime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // nb_instOccHoldtime
            // 
            resources.ApplyResources(this.nb_instOccHoldtime, "nb_instOccHoldtime");
            this.nb_instOccHoldtime.Name = "nb_instOccHoldtime";
            this.nb_instOccHoldtime.Minimum = new decimal(1);
            this.nb_instOccHoldtime.Maximum = new decimal(2540);
            this.nb_instOccHoldtime.Increment = new decimal(10);
            this.nb_instOccHoldtime.Value = new decimal(900);
            this.nb_instOccHoldtime.Validated += new System.EventHandler(this.InstanceControlValidated);
            this.nb_instOccHoldtime.ValueChanged += new System.EventHandler(this.HoldTimeValueChanged);
            // 
            // p_instanceLight
            // 
            resources.ApplyResources(this.p_instanceLight, "p_instanceLight");
            this.p_instanceLight.Name = "p_instanceLight";
            this.p_instanceLight.Controls.Add(this.flowLayoutPanel3);
            this.p_instanceLight.Controls.Add(this.label25);
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.WrapContents = false;
            this.flowLayoutPanel3.AutoScroll = true;
            this.flowLayoutPanel3.Controls.Add(this.panel28);
            this.flowLayoutPanel3.Controls.Add(this.panel33);
            // 
            // panel28
            // 
            resources.ApplyResources(this.panel28, "panel28");
            this.panel28.Name = "panel28";
            this.panel28.Controls.Add(this.rb_instLightEvIllumYes);
            this.panel28.Controls.Add(this.rb_instLightEvIllumNo);
            this.panel28.Controls.Add(this.metroLabel26);
            // 
            // panel33
            // 
            resources.ApplyResources(this.panel33, "panel33");
            this.panel33.Name = "panel33";
            this.panel33.Controls.Add(this.nb_instLightReporttime);
            this.panel33.Controls.Add(this.cb_instLightReporttimeDis);
            this.panel33.Controls.Add(this.nb_instLightDeadtime);
            this.panel33.Controls.Add(this.nb_instLightHysMin);
            this.panel33.Controls.Add(this.nb_instLightHys);
            this.panel33.Controls.Add(this.b_instLightCalibration);
            this.panel33.Controls.Add(this.metroLabel31);
            this.panel33.Controls.Add(this.metroLabel32);
            this.panel33.Controls.Add(this.metroLabel33);
            this.panel33.Controls.Add(this.metroLabel34);
            // 
            // nb_instLightHys
            // 
            resources.ApplyResources(this.nb_instLightHys, "nb_instLightHys");
            this.nb_instLightHys.Name = "nb_instLightHys";
            this.nb_instLightHys.Minimum = new decimal(0);
            this.nb_instLightHys.Maximum = new decimal(25);
            this.nb_instLightHys.Value = new decimal(5);
            this.nb_instLightHys.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // nb_instLightHysMin
            // 
            resources.ApplyResources(this.nb_instLightHysMin, "nb_instLightHysMin");
            this.nb_instLightHysMin.Name = "nb_instLightHysMin";
            this.nb_instLightHysMin.Minimum = new decimal(0);
            this.nb_instLightHysMin.Maximum = new decimal(255);
            this.nb_instLightHysMin.Value = new decimal(1);
            this.nb_instLightHysMin.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // nb_instLightDeadtime
            // 
            resources.ApplyResources(this.nb_instLightDeadtime, "nb_instLightDeadtime");
            this.nb_instLightDeadtime.Name = "nb_instLightDeadtime";
            this.nb_instLightDeadtime.Minimum = new decimal(0);
            this.nb_instLightDeadtime.Maximum = new decimal(12750);
            this.nb_instLightDeadtime.Increment = new decimal(50);
            this.nb_instLightDeadtime.Value = new decimal(0);
            this.nb_instLightDeadtime.Validated += new System.EventHandler(this.InstanceControlValidated);
            this.nb_instLightDeadtime.ValueChanged += new System.EventHandler(this.DeadTimeValueChanged);
            // 
            // nb_instLightReporttime
            // 
            resources.ApplyResources(this.nb_instLightReporttime, "nb_instLightReporttime");
            this.nb_instLightReporttime.Name = "nb_instLightReporttime";
            this.nb_instLightReporttime.Minimum = new decimal(0);
            this.nb_instLightReporttime.Maximum = new decimal(255);
            this.nb_instLightReporttime.Value = new decimal(30);
            this.nb_instLightReporttime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel34
            // 
            resources.ApplyResources(this.panel34, "panel34");
            this.panel34.Name = "panel34";
            // 
            // p_delete
            // 
            resources.ApplyResources(this.p_delete, "p_delete");
            this.p_delete.Name = "p_delete";
            this.p_delete.Controls.Add(this.b_instanceClone);
            this.p_delete.Controls.Add(this.b_instanceCopy);
            this.p_delete.Controls.Add(this.b_instanceDelete);
            this.p_delete.Controls.Add(this.metroLabel29);
            this.p_delete.Controls.Add(this.metroLabel30);
            // 
            // panel27
            // 
            resources.ApplyResources(this.panel27, "panel27");
            this.panel27.Name = "panel27";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // panel29
            // 
            resources.ApplyResources(this.panel29, "panel29");
            this.panel29.Name = "panel29";
            // 
            // panel31
            // 
            resources.ApplyResources(this.panel31, "panel31");
            this.panel31.Name = "panel31";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tb_ecgName
            // 
            resources.ApplyResources(this.tb_ecgName, "tb_ecgName");
            this.tb_ecgName.Name = "tb_ecgName";
            this.tb_ecgName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_ecgName_Validating);
            this.tb_ecgName.Validated += new System.EventHandler(this.tb_ecgName_Validated);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // rb_autoBurnInOFF
            // 
            resources.ApplyResources(this.rb_autoBurnInOFF, "rb_autoBurnInOFF");
            this.rb_autoBurnInOFF.Name = "rb_autoBurnInOFF";
            this.rb_autoBurnInOFF.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_autoBurnInON
            // 
            resources.ApplyResources(this.rb_autoBurnInON, "rb_autoBurnInON");
            this.rb_autoBurnInON.Name = "rb_autoBurnInON";
            this.rb_autoBurnInON.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_ecgAutoTestDisabled
            // 
            resources.ApplyResources(this.rb_ecgAutoTestDisabled, "rb_ecgAutoTestDisabled");
            this.rb_ecgAutoTestDisabled.Name = "rb_ecgAutoTestDisabled";
            this.rb_ecgAutoTestDisabled.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_ecgAutoTestEnabled
            // 
            resources.ApplyResources(this.rb_ecgAutoTestEnabled, "rb_ecgAutoTestEnabled");
            this.rb_ecgAutoTestEnabled.Name = "rb_ecgAutoTestEnabled";
            this.rb_ecgAutoTestEnabled.CheckedChanged += new System.EventHandler(this.rb_ecgAutoTestEnabled_CheckedChanged);
            this.rb_ecgAutoTestEnabled.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // cb_updateOnInit
            // 
            resources.ApplyResources(this.cb_updateOnInit, "cb_updateOnInit");
            this.cb_updateOnInit.Name = "cb_updateOnInit";
            this.cb_updateOnInit.Validated += new System.EventHandler(this.EcgGeneralConfigurationChanged);
            // 
            // b_addECG
            // 
            resources.ApplyResources(this.b_addECG, "b_addECG");
            this.b_addECG.Name = "b_addECG";
            this.b_addECG.Click += new System.EventHandler(this.b_addECG_Click);
            // 
            // b_scanDALI
            // 
            resources.ApplyResources(this.b_scanDALI, "b_scanDALI");
            this.b_scanDALI.Name = "b_scanDALI";
            this.b_scanDALI.Click += new System.EventHandler(this.b_scanDALI_Click);
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // b_ecgDelete
            // 
            resources.ApplyResources(this.b_ecgDelete, "b_ecgDelete");
            this.b_ecgDelete.Name = "b_ecgDelete";
            this.b_ecgDelete.Click += new System.EventHandler(this.b_deleteECG_Click);
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // tb_groupName
            // 
            resources.ApplyResources(this.tb_groupName, "tb_groupName");
            this.tb_groupName.Name = "tb_groupName";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // b_groupRemoveECG
            // 
            resources.ApplyResources(this.b_groupRemoveECG, "b_groupRemoveECG");
            this.b_groupRemoveECG.Name = "b_groupRemoveECG";
            // 
            // b_groupAddECG
            // 
            resources.ApplyResources(this.b_groupAddECG, "b_groupAddECG");
            this.b_groupAddECG.Name = "b_groupAddECG";
            // 
            // metroButton2
            // 
            resources.ApplyResources(this.metroButton2, "metroButton2");
            this.metroButton2.Name = "metroButton2";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // b_ecgGroups
            // 
            resources.ApplyResources(this.b_ecgGroups, "b_ecgGroups");
            this.b_ecgGroups.Name = "b_ecgGroups";
            this.b_ecgGroups.Click += new System.EventHandler(this.b_ecgGroups_Click);
            // 
            // b_manageScenes
            // 
            resources.ApplyResources(this.b_manageScenes, "b_manageScenes");
            this.b_manageScenes.Name = "b_manageScenes";
            this.b_manageScenes.Click += new System.EventHandler(this.b_manageScenes_Click);
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // b_ecgScenes
            // 
            resources.ApplyResources(this.b_ecgScenes, "b_ecgScenes");
            this.b_ecgScenes.Name = "b_ecgScenes";
            this.b_ecgScenes.Click += new System.EventHandler(this.b_ecgScenes_Click);
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // l_shrtAddress
            // 
            resources.ApplyResources(this.l_shrtAddress, "l_shrtAddress");
            this.l_shrtAddress.Name = "l_shrtAddress";
            // 
            // cb_failLvlDisabled
            // 
            resources.ApplyResources(this.cb_failLvlDisabled, "cb_failLvlDisabled");
            this.cb_failLvlDisabled.Name = "cb_failLvlDisabled";
            this.cb_failLvlDisabled.CheckedChanged += new System.EventHandler(this.cb_failLvlDisabled_CheckedChanged);
            this.cb_failLvlDisabled.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // cb_pwrOnDisabled
            // 
            resources.ApplyResources(this.cb_pwrOnDisabled, "cb_pwrOnDisabled");
            this.cb_pwrOnDisabled.Name = "cb_pwrOnDisabled";
            this.cb_pwrOnDisabled.CheckedChanged += new System.EventHandler(this.cb_pwrOnDisabled_CheckedChanged);
            this.cb_pwrOnDisabled.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_emgLevelNo
            // 
            resources.ApplyResources(this.rb_emgLevelNo, "rb_emgLevelNo");
            this.rb_emgLevelNo.Name = "rb_emgLevelNo";
            this.rb_emgLevelNo.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_emgLevelYes
            // 
            resources.ApplyResources(this.rb_emgLevelYes, "rb_emgLevelYes");
            this.rb_emgLevelYes.Name = "rb_emgLevelYes";
            this.rb_emgLevelYes.CheckedChanged += new System.EventHandler(this.rb_emgLevelYes_CheckedChanged);
            this.rb_emgLevelYes.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // lbl_warningCommissioning
            // 
            resources.ApplyResources(this.lbl_warningCommissioning, "lbl_warningCommissioning");
            this.lbl_warningCommissioning.Name = "lbl_warningCommissioning";
            // 
            // b_manageGroups
            // 
            resources.ApplyResources(this.b_manageGroups, "b_manageGroups");
            this.b_manageGroups.Name = "b_manageGroups";
            this.b_manageGroups.Click += new System.EventHandler(this.b_manageGroups_Click);
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // tb_ecgPhysMinLvl
            // 
            resources.ApplyResources(this.tb_ecgPhysMinLvl, "tb_ecgPhysMinLvl");
            this.tb_ecgPhysMinLvl.Name = "tb_ecgPhysMinLvl";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // tb_ecgMaxEmgLvl
            // 
            resources.ApplyResources(this.tb_ecgMaxEmgLvl, "tb_ecgMaxEmgLvl");
            this.tb_ecgMaxEmgLvl.Name = "tb_ecgMaxEmgLvl";
            // 
            // tb_ecgMinEmgLvl
            // 
            resources.ApplyResources(this.tb_ecgMinEmgLvl, "tb_ecgMinEmgLvl");
            this.tb_ecgMinEmgLvl.Name = "tb_ecgMinEmgLvl";
            // 
            // tb_ecgMinFastFadeTime
            // 
            resources.ApplyResources(this.tb_ecgMinFastFadeTime, "tb_ecgMinFastFadeTime");
            this.tb_ecgMinFastFadeTime.Name = "tb_ecgMinFastFadeTime";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // label63
            // 
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";
            // 
            // label62
            // 
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // label68
            // 
            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";
            // 
            // l_dalicomissioning
            // 
            resources.ApplyResources(this.l_dalicomissioning, "l_dalicomissioning");
            this.l_dalicomissioning.Name = "l_dalicomissioning";
            // 
            // l_portDescription
            // 
            resources.ApplyResources(this.l_portDescription, "l_portDescription");
            this.l_portDescription.Name = "l_portDescription";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // cb_powerBus
            // 
            resources.ApplyResources(this.cb_powerBus, "cb_powerBus");
            this.cb_powerBus.Name = "cb_powerBus";
            this.cb_powerBus.Validated += new System.EventHandler(this.PortConfigurationChanged);
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.Name = "metroLabel6";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.Name = "metroLabel4";
            // 
            // cb_enableFailsafe
            // 
            resources.ApplyResources(this.cb_enableFailsafe, "cb_enableFailsafe");
            this.cb_enableFailsafe.Name = "cb_enableFailsafe";
            this.cb_enableFailsafe.Validated += new System.EventHandler(this.cb_enableFailsafe_Validated);
            this.cb_enableFailsafe.CheckedChanged += new System.EventHandler(this.cb_enableFailsafe_CheckedChanged);
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.Name = "metroLabel7";
            // 
            // b_ecgClone
            // 
            resources.ApplyResources(this.b_ecgClone, "b_ecgClone");
            this.b_ecgClone.Name = "b_ecgClone";
            this.b_ecgClone.Click += new System.EventHandler(this.b_ecgClone_Click);
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.Name = "metroLabel9";
            // 
            // metroLabel23
            // 
            resources.ApplyResources(this.metroLabel23, "metroLabel23");
            this.metroLabel23.Name = "metroLabel23";
            // 
            // metroLabel10
            // 
            resources.ApplyResources(this.metroLabel10, "metroLabel10");
            this.metroLabel10.Name = "metroLabel10";
            // 
            // metroLabel11
            // 
            resources.ApplyResources(this.metroLabel11, "metroLabel11");
            this.metroLabel11.Name = "metroLabel11";
            // 
            // b_addInputDevice
            // 
            resources.ApplyResources(this.b_addInputDevice, "b_addInputDevice");
            this.b_addInputDevice.Name = "b_addInputDevice";
            this.b_addInputDevice.Click += new System.EventHandler(this.b_addInputDevice_Click);
            // 
            // b_inputDeviceClone
            // 
            resources.ApplyResources(this.b_inputDeviceClone, "b_inputDeviceClone");
            this.b_inputDeviceClone.Name = "b_inputDeviceClone";
            this.b_inputDeviceClone.Click += new System.EventHandler(this.b_inputDeviceClone_Click);
            // 
            // metroLabel12
            // 
            resources.ApplyResources(this.metroLabel12, "metroLabel12");
            this.metroLabel12.Name = "metroLabel12";
            // 
            // l_inputDeviceSA
            // 
            resources.ApplyResources(this.l_inputDeviceSA, "l_inputDeviceSA");
            this.l_inputDeviceSA.Name = "l_inputDeviceSA";
            // 
            // metroLabel53
            // 
            resources.ApplyResources(this.metroLabel53, "metroLabel53");
            this.metroLabel53.Name = "metroLabel53";
            // 
            // metroLabel17
            // 
            resources.ApplyResources(this.metroLabel17, "metroLabel17");
            this.metroLabel17.Name = "metroLabel17";
            // 
            // metroLabel60
            // 
            resources.ApplyResources(this.metroLabel60, "metroLabel60");
            this.metroLabel60.Name = "metroLabel60";
            // 
            // metroLabel61
            // 
            resources.ApplyResources(this.metroLabel61, "metroLabel61");
            this.metroLabel61.Name = "metroLabel61";
            // 
            // tb_inputDeviceDescription
            // 
            resources.ApplyResources(this.tb_inputDeviceDescription, "tb_inputDeviceDescription");
            this.tb_inputDeviceDescription.Name = "tb_inputDeviceDescription";
            this.tb_inputDeviceDescription.Validating += new System.ComponentModel.CancelEventHandler(this.tb_inputDeviceDescription_Validating);
            this.tb_inputDeviceDescription.Validated += new System.EventHandler(this.tb_inputDeviceDescription_Validated);
            // 
            // b_inputDeviceDelete
            // 
            resources.ApplyResources(this.b_inputDeviceDelete, "b_inputDeviceDelete");
            this.b_inputDeviceDelete.Name = "b_inputDeviceDelete";
            this.b_inputDeviceDelete.Click += new System.EventHandler(this.b_inputDeviceDelete_Click);
            // 
            // metroLabel14
            // 
            resources.ApplyResources(this.metroLabel14, "metroLabel14");
            this.metroLabel14.Name = "metroLabel14";
            // 
            // metroLabel13
            // 
            resources.ApplyResources(this.metroLabel13, "metroLabel13");
            this.metroLabel13.Name = "metroLabel13";
            // 
            // b_addInstance
            // 
            resources.ApplyResources(this.b_addInstance, "b_addInstance");
            this.b_addInstance.Name = "b_addInstance";
            this.b_addInstance.Click += new System.EventHandler(this.b_addInstance_Click);
            // 
            // metroLabel27
            // 
            resources.ApplyResources(this.metroLabel27, "metroLabel27");
            this.metroLabel27.Name = "metroLabel27";
            // 
            // b_instanceClone
            // 
            resources.ApplyResources(this.b_instanceClone, "b_instanceClone");
            this.b_instanceClone.Name = "b_instanceClone";
            this.b_instanceClone.Click += new System.EventHandler(this.b_instanceClone_Click);
            // 
            // metroLabel38
            // 
            resources.ApplyResources(this.metroLabel38, "metroLabel38");
            this.metroLabel38.Name = "metroLabel38";
            // 
            // metroLabel39
            // 
            resources.ApplyResources(this.metroLabel39, "metroLabel39");
            this.metroLabel39.Name = "metroLabel39";
            // 
            // b_instanceDelete
            // 
            resources.ApplyResources(this.b_instanceDelete, "b_instanceDelete");
            this.b_instanceDelete.Name = "b_instanceDelete";
            this.b_instanceDelete.Click += new System.EventHandler(this.b_instanceDelete_Click);
            // 
            // rb_instActiveNo
            // 
            resources.ApplyResources(this.rb_instActiveNo, "rb_instActiveNo");
            this.rb_instActiveNo.Name = "rb_instActiveNo";
            this.rb_instActiveNo.CheckedChanged += new System.EventHandler(this.rb_instActiveNo_CheckedChanged);
            this.rb_instActiveNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instActiveYes
            // 
            resources.ApplyResources(this.rb_instActiveYes, "rb_instActiveYes");
            this.rb_instActiveYes.Name = "rb_instActiveYes";
            this.rb_instActiveYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvOccupiedNo
            // 
            resources.ApplyResources(this.rb_instOccEvOccupiedNo, "rb_instOccEvOccupiedNo");
            this.rb_instOccEvOccupiedNo.Name = "rb_instOccEvOccupiedNo";
            this.rb_instOccEvOccupiedNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvOccupiedYes
            // 
            resources.ApplyResources(this.rb_instOccEvOccupiedYes, "rb_instOccEvOccupiedYes");
            this.rb_instOccEvOccupiedYes.Name = "rb_instOccEvOccupiedYes";
            this.rb_instOccEvOccupiedYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel15
            // 
            resources.ApplyResources(this.metroLabel15, "metroLabel15");
            this.metroLabel15.Name = "metroLabel15";
            // 
            // metroLabel20
            // 
            resources.ApplyResources(this.metroLabel20, "metroLabel20");
            this.metroLabel20.Name = "metroLabel20";
            // 
            // rb_instOccEvNoMovNo
            // 
            resources.ApplyResources(this.rb_instOccEvNoMovNo, "rb_instOccEvNoMovNo");
            this.rb_instOccEvNoMovNo.Name = "rb_instOccEvNoMovNo";
            this.rb_instOccEvNoMovNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvNoMovYes
            // 
            resources.ApplyResources(this.rb_instOccEvNoMovYes, "rb_instOccEvNoMovYes");
            this.rb_instOccEvNoMovYes.Name = "rb_instOccEvNoMovYes";
            this.rb_instOccEvNoMovYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel19
            // 
            resources.ApplyResources(this.metroLabel19, "metroLabel19");
            this.metroLabel19.Name = "metroLabel19";
            // 
            // rb_instOccEvMovNo
            // 
            resources.ApplyResources(this.rb_instOccEvMovNo, "rb_instOccEvMovNo");
            this.rb_instOccEvMovNo.Name = "rb_instOccEvMovNo";
            this.rb_instOccEvMovNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvMovYes
            // 
            resources.ApplyResources(this.rb_instOccEvMovYes, "rb_instOccEvMovYes");
            this.rb_instOccEvMovYes.Name = "rb_instOccEvMovYes";
            this.rb_instOccEvMovYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel18
            // 
            resources.ApplyResources(this.metroLabel18, "metroLabel18");
            this.metroLabel18.Name = "metroLabel18";
            // 
            // rb_instOccEvRepeatNo
            // 
            resources.ApplyResources(this.rb_instOccEvRepeatNo, "rb_instOccEvRepeatNo");
            this.rb_instOccEvRepeatNo.Name = "rb_instOccEvRepeatNo";
            this.rb_instOccEvRepeatNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvRepeatYes
            // 
            resources.ApplyResources(this.rb_instOccEvRepeatYes, "rb_instOccEvRepeatYes");
            this.rb_instOccEvRepeatYes.Name = "rb_instOccEvRepeatYes";
            this.rb_instOccEvRepeatYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel16
            // 
            resources.ApplyResources(this.metroLabel16, "metroLabel16");
            this.metroLabel16.Name = "metroLabel16";
            // 
            // rb_instOccEvVacantNo
            // 
            resources.ApplyResources(this.rb_instOccEvVacantNo, "rb_instOccEvVacantNo");
            this.rb_instOccEvVacantNo.Name = "rb_instOccEvVacantNo";
            this.rb_instOccEvVacantNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instOccEvVacantYes
            // 
            resources.ApplyResources(this.rb_instOccEvVacantYes, "rb_instOccEvVacantYes");
            this.rb_instOccEvVacantYes.Name = "rb_instOccEvVacantYes";
            this.rb_instOccEvVacantYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel25
            // 
            resources.ApplyResources(this.metroLabel25, "metroLabel25");
            this.metroLabel25.Name = "metroLabel25";
            // 
            // metroLabel24
            // 
            resources.ApplyResources(this.metroLabel24, "metroLabel24");
            this.metroLabel24.Name = "metroLabel24";
            // 
            // metroLabel22
            // 
            resources.ApplyResources(this.metroLabel22, "metroLabel22");
            this.metroLabel22.Name = "metroLabel22";
            // 
            // metroLabel21
            // 
            resources.ApplyResources(this.metroLabel21, "metroLabel21");
            this.metroLabel21.Name = "metroLabel21";
            // 
            // rb_instLightEvIllumNo
            // 
            resources.ApplyResources(this.rb_instLightEvIllumNo, "rb_instLightEvIllumNo");
            this.rb_instLightEvIllumNo.Name = "rb_instLightEvIllumNo";
            this.rb_instLightEvIllumNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instLightEvIllumYes
            // 
            resources.ApplyResources(this.rb_instLightEvIllumYes, "rb_instLightEvIllumYes");
            this.rb_instLightEvIllumYes.Name = "rb_instLightEvIllumYes";
            this.rb_instLightEvIllumYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel26
            // 
            resources.ApplyResources(this.metroLabel26, "metroLabel26");
            this.metroLabel26.Name = "metroLabel26";
            // 
            // metroLabel31
            // 
            resources.ApplyResources(this.metroLabel31, "metroLabel31");
            this.metroLabel31.Name = "metroLabel31";
            // 
            // metroLabel32
            // 
            resources.ApplyResources(this.metroLabel32, "metroLabel32");
            this.metroLabel32.Name = "metroLabel32";
            // 
            // metroLabel33
            // 
            resources.ApplyResources(this.metroLabel33, "metroLabel33");
            this.metroLabel33.Name = "metroLabel33";
            // 
            // metroLabel34
            // 
            resources.ApplyResources(this.metroLabel34, "metroLabel34");
            this.metroLabel34.Name = "metroLabel34";
            // 
            // metroLabel29
            // 
            resources.ApplyResources(this.metroLabel29, "metroLabel29");
            this.metroLabel29.Name = "metroLabel29";
            // 
            // metroLabel42
            // 
            resources.ApplyResources(this.metroLabel42, "metroLabel42");
            this.metroLabel42.Name = "metroLabel42";
            // 
            // rb_instModeBoth
            // 
            resources.ApplyResources(this.rb_instModeBoth, "rb_instModeBoth");
            this.rb_instModeBoth.Name = "rb_instModeBoth";
            this.rb_instModeBoth.CheckedChanged += new System.EventHandler(this.rb_instModeBoth_CheckedChanged);
            this.rb_instModeBoth.Validated += new System.EventHandler(this.InstanceMode_Validated);
            // 
            // rb_instModePolling
            // 
            resources.ApplyResources(this.rb_instModePolling, "rb_instModePolling");
            this.rb_instModePolling.Name = "rb_instModePolling";
            this.rb_instModePolling.CheckedChanged += new System.EventHandler(this.rb_instModePolling_CheckedChanged);
            this.rb_instModePolling.Validated += new System.EventHandler(this.InstanceMode_Validated);
            // 
            // rb_instModeEvent
            // 
            resources.ApplyResources(this.rb_instModeEvent, "rb_instModeEvent");
            this.rb_instModeEvent.Name = "rb_instModeEvent";
            this.rb_instModeEvent.CheckedChanged += new System.EventHandler(this.rb_instModeEvent_CheckedChanged);
            this.rb_instModeEvent.Validated += new System.EventHandler(this.InstanceMode_Validated);
            // 
            // metroLabel30
            // 
            resources.ApplyResources(this.metroLabel30, "metroLabel30");
            this.metroLabel30.Name = "metroLabel30";
            // 
            // cb_ecgFastFadeTRange
            // 
            resources.ApplyResources(this.cb_ecgFastFadeTRange, "cb_ecgFastFadeTRange");
            this.cb_ecgFastFadeTRange.Name = "cb_ecgFastFadeTRange";
            this.cb_ecgFastFadeTRange.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27"});
            this.cb_ecgFastFadeTRange.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // l_instanceResolution
            // 
            resources.ApplyResources(this.l_instanceResolution, "l_instanceResolution");
            this.l_instanceResolution.Name = "l_instanceResolution";
            // 
            // metroLabel40
            // 
            resources.ApplyResources(this.metroLabel40, "metroLabel40");
            this.metroLabel40.Name = "metroLabel40";
            // 
            // cb_instOccReporttimeDis
            // 
            resources.ApplyResources(this.cb_instOccReporttimeDis, "cb_instOccReporttimeDis");
            this.cb_instOccReporttimeDis.Name = "cb_instOccReporttimeDis";
            this.cb_instOccReporttimeDis.CheckedChanged += new System.EventHandler(this.cb_instOccReporttimeDis_CheckedChanged);
            this.cb_instOccReporttimeDis.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // cb_instOccHoldtimeDis
            // 
            resources.ApplyResources(this.cb_instOccHoldtimeDis, "cb_instOccHoldtimeDis");
            this.cb_instOccHoldtimeDis.Name = "cb_instOccHoldtimeDis";
            this.cb_instOccHoldtimeDis.CheckedChanged += new System.EventHandler(this.cb_instOccHoldtimeDis_CheckedChanged);
            this.cb_instOccHoldtimeDis.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel43
            // 
            resources.ApplyResources(this.metroLabel43, "metroLabel43");
            this.metroLabel43.Name = "metroLabel43";
            // 
            // metroLabel41
            // 
            resources.ApplyResources(this.metroLabel41, "metroLabel41");
            this.metroLabel41.Name = "metroLabel41";
            // 
            // metroLabel37
            // 
            resources.ApplyResources(this.metroLabel37, "metroLabel37");
            this.metroLabel37.Name = "metroLabel37";
            // 
            // cb_instLightReporttimeDis
            // 
            resources.ApplyResources(this.cb_instLightReporttimeDis, "cb_instLightReporttimeDis");
            this.cb_instLightReporttimeDis.Name = "cb_instLightReporttimeDis";
            this.cb_instLightReporttimeDis.CheckedChanged += new System.EventHandler(this.cb_instLightReporttimeDis_CheckedChanged);
            this.cb_instLightReporttimeDis.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // metroLabel45
            // 
            resources.ApplyResources(this.metroLabel45, "metroLabel45");
            this.metroLabel45.Name = "metroLabel45";
            // 
            // metroLabel44
            // 
            resources.ApplyResources(this.metroLabel44, "metroLabel44");
            this.metroLabel44.Name = "metroLabel44";
            // 
            // metroLabel47
            // 
            resources.ApplyResources(this.metroLabel47, "metroLabel47");
            this.metroLabel47.Name = "metroLabel47";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // metroLabel46
            // 
            resources.ApplyResources(this.metroLabel46, "metroLabel46");
            this.metroLabel46.Name = "metroLabel46";
            // 
            // b_instLightCalibration
            // 
            resources.ApplyResources(this.b_instLightCalibration, "b_instLightCalibration");
            this.b_instLightCalibration.Name = "b_instLightCalibration";
            this.b_instLightCalibration.Click += new System.EventHandler(this.b_instLightCalibration_Click);
            // 
            // nb_timeInterFrame
            // 
            resources.ApplyResources(this.nb_timeInterFrame, "nb_timeInterFrame");
            this.nb_timeInterFrame.Name = "nb_timeInterFrame";
            this.nb_timeInterFrame.Minimum = new decimal(0);
            this.nb_timeInterFrame.Maximum = new decimal(65535);
            this.nb_timeInterFrame.Value = new decimal(30);
            this.nb_timeInterFrame.Validated += new System.EventHandler(this.PortConfigurationChanged);
            // 
            // metroLabel48
            // 
            resources.ApplyResources(this.metroLabel48, "metroLabel48");
            this.metroLabel48.Name = "metroLabel48";
            // 
            // metroLabel49
            // 
            resources.ApplyResources(this.metroLabel49, "metroLabel49");
            this.metroLabel49.Name = "metroLabel49";
            // 
            // p_applicationController
            // 
            resources.ApplyResources(this.p_applicationController, "p_applicationController");
            this.p_applicationController.Name = "p_applicationController";
            this.p_applicationController.Controls.Add(this.panel32);
            this.p_applicationController.Controls.Add(this.metroLabel47);
            // 
            // panel32
            // 
            resources.ApplyResources(this.panel32, "panel32");
            this.panel32.Name = "panel32";
            this.panel32.Controls.Add(this.b_applicationController);
            this.panel32.Controls.Add(this.lbl_appController);
            this.panel32.Controls.Add(this.lbl_titleAppController);
            this.panel32.Controls.Add(this.metroLabel44);
            // 
            // lbl_appController
            // 
            resources.ApplyResources(this.lbl_appController, "lbl_appController");
            this.lbl_appController.Name = "lbl_appController";
            // 
            // b_applicationController
            // 
            resources.ApplyResources(this.b_applicationController, "b_applicationController");
            this.b_applicationController.Name = "b_applicationController";
            this.b_applicationController.Click += new System.EventHandler(this.b_applicationController_Click);
            // 
            // lbl_titleAppController
            // 
            resources.ApplyResources(this.lbl_titleAppController, "lbl_titleAppController");
            this.lbl_titleAppController.Name = "lbl_titleAppController";
            // 
            // p_instanceAbsInput
            // 
            resources.ApplyResources(this.p_instanceAbsInput, "p_instanceAbsInput");
            this.p_instanceAbsInput.Name = "p_instanceAbsInput";
            this.p_instanceAbsInput.Controls.Add(this.panel37);
            this.p_instanceAbsInput.Controls.Add(this.intesisLabel1);
            // 
            // panel37
            // 
            resources.ApplyResources(this.panel37, "panel37");
            this.panel37.Name = "panel37";
            this.panel37.Controls.Add(this.rb_instAbsEvPosYes);
            this.panel37.Controls.Add(this.rb_instAbsEvPosNo);
            this.panel37.Controls.Add(this.nb_instAbsReportTime);
            this.panel37.Controls.Add(this.cb_instAbsReportTimeDis);
            this.panel37.Controls.Add(this.nb_instAbsDeadTime);
            this.panel37.Controls.Add(this.intesisLabel2);
            this.panel37.Controls.Add(this.intesisLabel7);
            this.panel37.Controls.Add(this.intesisLabel8);
            this.panel37.Controls.Add(this.intesisLabel9);
            this.panel37.Controls.Add(this.intesisLabel10);
            this.panel37.Controls.Add(this.intesisLabel11);
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // p_instancePushButton
            // 
            resources.ApplyResources(this.p_instancePushButton, "p_instancePushButton");
            this.p_instancePushButton.Name = "p_instancePushButton";
            this.p_instancePushButton.Controls.Add(this.flowLayoutPanel9);
            this.p_instancePushButton.Controls.Add(this.metroLabel46);
            // 
            // panel35
            // 
            resources.ApplyResources(this.panel35, "panel35");
            this.panel35.Name = "panel35";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // p_bmsPushButton
            // 
            resources.ApplyResources(this.p_bmsPushButton, "p_bmsPushButton");
            this.p_bmsPushButton.Name = "p_bmsPushButton";
            this.p_bmsPushButton.Controls.Add(this.rb_inputValue);
            this.p_bmsPushButton.Controls.Add(this.rb_eventBitfield);
            this.p_bmsPushButton.Controls.Add(this.intesisLabel3);
            // 
            // rb_eventBitfield
            // 
            resources.ApplyResources(this.rb_eventBitfield, "rb_eventBitfield");
            this.rb_eventBitfield.Name = "rb_eventBitfield";
            this.rb_eventBitfield.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_inputValue
            // 
            resources.ApplyResources(this.rb_inputValue, "rb_inputValue");
            this.rb_inputValue.Name = "rb_inputValue";
            this.rb_inputValue.CheckedChanged += new System.EventHandler(this.rb_inputValue_CheckedChanged);
            this.rb_inputValue.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // p_bmsAbsInput
            // 
            resources.ApplyResources(this.p_bmsAbsInput, "p_bmsAbsInput");
            this.p_bmsAbsInput.Name = "p_bmsAbsInput";
            this.p_bmsAbsInput.Controls.Add(this.rb_percentage);
            this.p_bmsAbsInput.Controls.Add(this.rb_absValue);
            this.p_bmsAbsInput.Controls.Add(this.intesisLabel4);
            // 
            // rb_absValue
            // 
            resources.ApplyResources(this.rb_absValue, "rb_absValue");
            this.rb_absValue.Name = "rb_absValue";
            this.rb_absValue.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // rb_percentage
            // 
            resources.ApplyResources(this.rb_percentage, "rb_percentage");
            this.rb_percentage.Name = "rb_percentage";
            this.rb_percentage.Validated += new System.EventHandler(this.rb_percentage_Validated);
            // 
            // p_bmsBitEvent
            // 
            resources.ApplyResources(this.p_bmsBitEvent, "p_bmsBitEvent");
            this.p_bmsBitEvent.Name = "p_bmsBitEvent";
            this.p_bmsBitEvent.Controls.Add(this.nb_eventTime);
            this.p_bmsBitEvent.Controls.Add(this.intesisLabel5);
            this.p_bmsBitEvent.Controls.Add(this.intesisLabel6);
            // 
            // intesisLabel5
            // 
            resources.ApplyResources(this.intesisLabel5, "intesisLabel5");
            this.intesisLabel5.Name = "intesisLabel5";
            // 
            // intesisLabel6
            // 
            resources.ApplyResources(this.intesisLabel6, "intesisLabel6");
            this.intesisLabel6.Name = "intesisLabel6";
            // 
            // nb_eventTime
            // 
            resources.ApplyResources(this.nb_eventTime, "nb_eventTime");
            this.nb_eventTime.Name = "nb_eventTime";
            this.nb_eventTime.Minimum = new decimal(0);
            this.nb_eventTime.Maximum = new decimal(65535);
            this.nb_eventTime.Value = new decimal(500);
            this.nb_eventTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // intesisLabel10
            // 
            resources.ApplyResources(this.intesisLabel10, "intesisLabel10");
            this.intesisLabel10.Name = "intesisLabel10";
            // 
            // intesisLabel11
            // 
            resources.ApplyResources(this.intesisLabel11, "intesisLabel11");
            this.intesisLabel11.Name = "intesisLabel11";
            // 
            // nb_instAbsDeadTime
            // 
            resources.ApplyResources(this.nb_instAbsDeadTime, "nb_instAbsDeadTime");
            this.nb_instAbsDeadTime.Name = "nb_instAbsDeadTime";
            this.nb_instAbsDeadTime.Minimum = new decimal(0);
            this.nb_instAbsDeadTime.Maximum = new decimal(12750);
            this.nb_instAbsDeadTime.Increment = new decimal(50);
            this.nb_instAbsDeadTime.Value = new decimal(100);
            this.nb_instAbsDeadTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            this.nb_instAbsDeadTime.ValueChanged += new System.EventHandler(this.DeadTimeValueChanged);
            // 
            // intesisLabel8
            // 
            resources.ApplyResources(this.intesisLabel8, "intesisLabel8");
            this.intesisLabel8.Name = "intesisLabel8";
            // 
            // intesisLabel9
            // 
            resources.ApplyResources(this.intesisLabel9, "intesisLabel9");
            this.intesisLabel9.Name = "intesisLabel9";
            // 
            // nb_instAbsReportTime
            // 
            resources.ApplyResources(this.nb_instAbsReportTime, "nb_instAbsReportTime");
            this.nb_instAbsReportTime.Name = "nb_instAbsReportTime";
            this.nb_instAbsReportTime.Minimum = new decimal(0);
            this.nb_instAbsReportTime.Maximum = new decimal(255);
            this.nb_instAbsReportTime.Value = new decimal(30);
            this.nb_instAbsReportTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // intesisLabel7
            // 
            resources.ApplyResources(this.intesisLabel7, "intesisLabel7");
            this.intesisLabel7.Name = "intesisLabel7";
            // 
            // rb_instAbsEvPosNo
            // 
            resources.ApplyResources(this.rb_instAbsEvPosNo, "rb_instAbsEvPosNo");
            this.rb_instAbsEvPosNo.Name = "rb_instAbsEvPosNo";
            this.rb_instAbsEvPosNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instAbsEvPosYes
            // 
            resources.ApplyResources(this.rb_instAbsEvPosYes, "rb_instAbsEvPosYes");
            this.rb_instAbsEvPosYes.Name = "rb_instAbsEvPosYes";
            this.rb_instAbsEvPosYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel9.WrapContents = false;
            this.flowLayoutPanel9.AutoScroll = true;
            this.flowLayoutPanel9.Controls.Add(this.panel30);
            this.flowLayoutPanel9.Controls.Add(this.panel36);
            this.flowLayoutPanel9.Controls.Add(this.panel38);
            this.flowLayoutPanel9.Controls.Add(this.panel39);
            this.flowLayoutPanel9.Controls.Add(this.panel40);
            this.flowLayoutPanel9.Controls.Add(this.panel41);
            this.flowLayoutPanel9.Controls.Add(this.panel42);
            this.flowLayoutPanel9.Controls.Add(this.panel43);
            this.flowLayoutPanel9.Controls.Add(this.panel44);
            this.flowLayoutPanel9.Controls.Add(this.panel45);
            this.flowLayoutPanel9.Controls.Add(this.panel46);
            this.flowLayoutPanel9.Controls.Add(this.panel47);
            // 
            // panel30
            // 
            resources.ApplyResources(this.panel30, "panel30");
            this.panel30.Name = "panel30";
            this.panel30.Controls.Add(this.rb_instPushEvButRelYes);
            this.panel30.Controls.Add(this.rb_instPushEvButRelNo);
            this.panel30.Controls.Add(this.intesisLabel12);
            // 
            // intesisLabel12
            // 
            resources.ApplyResources(this.intesisLabel12, "intesisLabel12");
            this.intesisLabel12.Name = "intesisLabel12";
            // 
            // rb_instPushEvButRelNo
            // 
            resources.ApplyResources(this.rb_instPushEvButRelNo, "rb_instPushEvButRelNo");
            this.rb_instPushEvButRelNo.Name = "rb_instPushEvButRelNo";
            this.rb_instPushEvButRelNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvButRelYes
            // 
            resources.ApplyResources(this.rb_instPushEvButRelYes, "rb_instPushEvButRelYes");
            this.rb_instPushEvButRelYes.Name = "rb_instPushEvButRelYes";
            this.rb_instPushEvButRelYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel36
            // 
            resources.ApplyResources(this.panel36, "panel36");
            this.panel36.Name = "panel36";
            this.panel36.Controls.Add(this.rb_instPushEvButPressYes);
            this.panel36.Controls.Add(this.rb_instPushEvButPressNo);
            this.panel36.Controls.Add(this.intesisLabel13);
            // 
            // intesisLabel13
            // 
            resources.ApplyResources(this.intesisLabel13, "intesisLabel13");
            this.intesisLabel13.Name = "intesisLabel13";
            // 
            // rb_instPushEvButPressNo
            // 
            resources.ApplyResources(this.rb_instPushEvButPressNo, "rb_instPushEvButPressNo");
            this.rb_instPushEvButPressNo.Name = "rb_instPushEvButPressNo";
            this.rb_instPushEvButPressNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvButPressYes
            // 
            resources.ApplyResources(this.rb_instPushEvButPressYes, "rb_instPushEvButPressYes");
            this.rb_instPushEvButPressYes.Name = "rb_instPushEvButPressYes";
            this.rb_instPushEvButPressYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel38
            // 
            resources.ApplyResources(this.panel38, "panel38");
            this.panel38.Name = "panel38";
            this.panel38.Controls.Add(this.rb_instPushEvShortPressYes);
            this.panel38.Controls.Add(this.rb_instPushEvShortPressNo);
            this.panel38.Controls.Add(this.intesisLabel14);
            // 
            // intesisLabel14
            // 
            resources.ApplyResources(this.intesisLabel14, "intesisLabel14");
            this.intesisLabel14.Name = "intesisLabel14";
            // 
            // rb_instPushEvShortPressNo
            // 
            resources.ApplyResources(this.rb_instPushEvShortPressNo, "rb_instPushEvShortPressNo");
            this.rb_instPushEvShortPressNo.Name = "rb_instPushEvShortPressNo";
            this.rb_instPushEvShortPressNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvShortPressYes
            // 
            resources.ApplyResources(this.rb_instPushEvShortPressYes, "rb_instPushEvShortPressYes");
            this.rb_instPushEvShortPressYes.Name = "rb_instPushEvShortPressYes";
            this.rb_instPushEvShortPressYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel39
            // 
            resources.ApplyResources(this.panel39, "panel39");
            this.panel39.Name = "panel39";
            this.panel39.Controls.Add(this.rb_instPushEvDblPressYes);
            this.panel39.Controls.Add(this.rb_instPushEvDblPressNo);
            this.panel39.Controls.Add(this.intesisLabel15);
            // 
            // intesisLabel15
            // 
            resources.ApplyResources(this.intesisLabel15, "intesisLabel15");
            this.intesisLabel15.Name = "intesisLabel15";
            // 
            // rb_instPushEvDblPressNo
            // 
            resources.ApplyResources(this.rb_instPushEvDblPressNo, "rb_instPushEvDblPressNo");
            this.rb_instPushEvDblPressNo.Name = "rb_instPushEvDblPressNo";
            this.rb_instPushEvDblPressNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvDblPressYes
            // 
            resources.ApplyResources(this.rb_instPushEvDblPressYes, "rb_instPushEvDblPressYes");
            this.rb_instPushEvDblPressYes.Name = "rb_instPushEvDblPressYes";
            this.rb_instPushEvDblPressYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel40
            // 
            resources.ApplyResources(this.panel40, "panel40");
            this.panel40.Name = "panel40";
            this.panel40.Controls.Add(this.rb_instPushEvLngPressStartYes);
            this.panel40.Controls.Add(this.rb_instPushEvLngPressStartNo);
            this.panel40.Controls.Add(this.intesisLabel16);
            // 
            // intesisLabel16
            // 
            resources.ApplyResources(this.intesisLabel16, "intesisLabel16");
            this.intesisLabel16.Name = "intesisLabel16";
            // 
            // rb_instPushEvLngPressStartNo
            // 
            resources.ApplyResources(this.rb_instPushEvLngPressStartNo, "rb_instPushEvLngPressStartNo");
            this.rb_instPushEvLngPressStartNo.Name = "rb_instPushEvLngPressStartNo";
            this.rb_instPushEvLngPressStartNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvLngPressStartYes
            // 
            resources.ApplyResources(this.rb_instPushEvLngPressStartYes, "rb_instPushEvLngPressStartYes");
            this.rb_instPushEvLngPressStartYes.Name = "rb_instPushEvLngPressStartYes";
            this.rb_instPushEvLngPressStartYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel41
            // 
            resources.ApplyResources(this.panel41, "panel41");
            this.panel41.Name = "panel41";
            this.panel41.Controls.Add(this.rb_instPushEvLngPressRptYes);
            this.panel41.Controls.Add(this.rb_instPushEvLngPressRptNo);
            this.panel41.Controls.Add(this.intesisLabel17);
            // 
            // intesisLabel17
            // 
            resources.ApplyResources(this.intesisLabel17, "intesisLabel17");
            this.intesisLabel17.Name = "intesisLabel17";
            // 
            // rb_instPushEvLngPressRptNo
            // 
            resources.ApplyResources(this.rb_instPushEvLngPressRptNo, "rb_instPushEvLngPressRptNo");
            this.rb_instPushEvLngPressRptNo.Name = "rb_instPushEvLngPressRptNo";
            this.rb_instPushEvLngPressRptNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvLngPressRptYes
            // 
            resources.ApplyResources(this.rb_instPushEvLngPressRptYes, "rb_instPushEvLngPressRptYes");
            this.rb_instPushEvLngPressRptYes.Name = "rb_instPushEvLngPressRptYes";
            this.rb_instPushEvLngPressRptYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel42
            // 
            resources.ApplyResources(this.panel42, "panel42");
            this.panel42.Name = "panel42";
            this.panel42.Controls.Add(this.rb_instPushEvPressStopYes);
            this.panel42.Controls.Add(this.rb_instPushEvPressStopNo);
            this.panel42.Controls.Add(this.intesisLabel18);
            // 
            // intesisLabel18
            // 
            resources.ApplyResources(this.intesisLabel18, "intesisLabel18");
            this.intesisLabel18.Name = "intesisLabel18";
            // 
            // rb_instPushEvPressStopNo
            // 
            resources.ApplyResources(this.rb_instPushEvPressStopNo, "rb_instPushEvPressStopNo");
            this.rb_instPushEvPressStopNo.Name = "rb_instPushEvPressStopNo";
            this.rb_instPushEvPressStopNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvPressStopYes
            // 
            resources.ApplyResources(this.rb_instPushEvPressStopYes, "rb_instPushEvPressStopYes");
            this.rb_instPushEvPressStopYes.Name = "rb_instPushEvPressStopYes";
            this.rb_instPushEvPressStopYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel43
            // 
            resources.ApplyResources(this.panel43, "panel43");
            this.panel43.Name = "panel43";
            this.panel43.Controls.Add(this.rb_instPushEvStuckYes);
            this.panel43.Controls.Add(this.rb_instPushEvStuckNo);
            this.panel43.Controls.Add(this.intesisLabel19);
            // 
            // intesisLabel19
            // 
            resources.ApplyResources(this.intesisLabel19, "intesisLabel19");
            this.intesisLabel19.Name = "intesisLabel19";
            // 
            // rb_instPushEvStuckNo
            // 
            resources.ApplyResources(this.rb_instPushEvStuckNo, "rb_instPushEvStuckNo");
            this.rb_instPushEvStuckNo.Name = "rb_instPushEvStuckNo";
            this.rb_instPushEvStuckNo.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // rb_instPushEvStuckYes
            // 
            resources.ApplyResources(this.rb_instPushEvStuckYes, "rb_instPushEvStuckYes");
            this.rb_instPushEvStuckYes.Name = "rb_instPushEvStuckYes";
            this.rb_instPushEvStuckYes.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel44
            // 
            resources.ApplyResources(this.panel44, "panel44");
            this.panel44.Name = "panel44";
            this.panel44.Controls.Add(this.nb_shortTime);
            this.panel44.Controls.Add(this.lb_shortTimeMin);
            this.panel44.Controls.Add(this.intesisLabel20);
            this.panel44.Controls.Add(this.intesisLabel21);
            // 
            // intesisLabel20
            // 
            resources.ApplyResources(this.intesisLabel20, "intesisLabel20");
            this.intesisLabel20.Name = "intesisLabel20";
            // 
            // intesisLabel21
            // 
            resources.ApplyResources(this.intesisLabel21, "intesisLabel21");
            this.intesisLabel21.Name = "intesisLabel21";
            // 
            // nb_shortTime
            // 
            resources.ApplyResources(this.nb_shortTime, "nb_shortTime");
            this.nb_shortTime.Name = "nb_shortTime";
            this.nb_shortTime.Minimum = new decimal(0);
            this.nb_shortTime.Maximum = new decimal(5100);
            this.nb_shortTime.Increment = new decimal(20);
            this.nb_shortTime.Value = new decimal(500);
            this.nb_shortTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel45
            // 
            resources.ApplyResources(this.panel45, "panel45");
            this.panel45.Name = "panel45";
            this.panel45.Controls.Add(this.nb_doubleTime);
            this.panel45.Controls.Add(this.lb_doubleTimeMin);
            this.panel45.Controls.Add(this.intesisLabel22);
            this.panel45.Controls.Add(this.intesisLabel23);
            // 
            // intesisLabel22
            // 
            resources.ApplyResources(this.intesisLabel22, "intesisLabel22");
            this.intesisLabel22.Name = "intesisLabel22";
            // 
            // intesisLabel23
            // 
            resources.ApplyResources(this.intesisLabel23, "intesisLabel23");
            this.intesisLabel23.Name = "intesisLabel23";
            // 
            // nb_doubleTime
            // 
            resources.ApplyResources(this.nb_doubleTime, "nb_doubleTime");
            this.nb_doubleTime.Name = "nb_doubleTime";
            this.nb_doubleTime.Minimum = new decimal(0);
            this.nb_doubleTime.Maximum = new decimal(5100);
            this.nb_doubleTime.Increment = new decimal(20);
            this.nb_doubleTime.Value = new decimal(0);
            this.nb_doubleTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel46
            // 
            resources.ApplyResources(this.panel46, "panel46");
            this.panel46.Name = "panel46";
            this.panel46.Controls.Add(this.nb_repeatTime);
            this.panel46.Controls.Add(this.intesisLabel24);
            this.panel46.Controls.Add(this.intesisLabel25);
            // 
            // intesisLabel24
            // 
            resources.ApplyResources(this.intesisLabel24, "intesisLabel24");
            this.intesisLabel24.Name = "intesisLabel24";
            // 
            // intesisLabel25
            // 
            resources.ApplyResources(this.intesisLabel25, "intesisLabel25");
            this.intesisLabel25.Name = "intesisLabel25";
            // 
            // nb_repeatTime
            // 
            resources.ApplyResources(this.nb_repeatTime, "nb_repeatTime");
            this.nb_repeatTime.Name = "nb_repeatTime";
            this.nb_repeatTime.Minimum = new decimal(0);
            this.nb_repeatTime.Maximum = new decimal(5100);
            this.nb_repeatTime.Increment = new decimal(20);
            this.nb_repeatTime.Value = new decimal(160);
            this.nb_repeatTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // panel47
            // 
            resources.ApplyResources(this.panel47, "panel47");
            this.panel47.Name = "panel47";
            this.panel47.Controls.Add(this.nb_stuckTime);
            this.panel47.Controls.Add(this.intesisLabel26);
            this.panel47.Controls.Add(this.intesisLabel27);
            // 
            // intesisLabel26
            // 
            resources.ApplyResources(this.intesisLabel26, "intesisLabel26");
            this.intesisLabel26.Name = "intesisLabel26";
            // 
            // intesisLabel27
            // 
            resources.ApplyResources(this.intesisLabel27, "intesisLabel27");
            this.intesisLabel27.Name = "intesisLabel27";
            // 
            // nb_stuckTime
            // 
            resources.ApplyResources(this.nb_stuckTime, "nb_stuckTime");
            this.nb_stuckTime.Name = "nb_stuckTime";
            this.nb_stuckTime.Minimum = new decimal(0);
            this.nb_stuckTime.Maximum = new decimal(255);
            this.nb_stuckTime.Value = new decimal(20);
            this.nb_stuckTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // p_inputDevLocalConfig
            // 
            resources.ApplyResources(this.p_inputDevLocalConfig, "p_inputDevLocalConfig");
            this.p_inputDevLocalConfig.Name = "p_inputDevLocalConfig";
            this.p_inputDevLocalConfig.Controls.Add(this.panel49);
            this.p_inputDevLocalConfig.Controls.Add(this.intesisLabel30);
            // 
            // panel49
            // 
            resources.ApplyResources(this.panel49, "panel49");
            this.panel49.Name = "panel49";
            this.panel49.Controls.Add(this.b_appControllerAll);
            this.panel49.Controls.Add(this.intesisLabel28);
            this.panel49.Controls.Add(this.intesisLabel29);
            // 
            // intesisLabel28
            // 
            resources.ApplyResources(this.intesisLabel28, "intesisLabel28");
            this.intesisLabel28.Name = "intesisLabel28";
            // 
            // b_appControllerAll
            // 
            resources.ApplyResources(this.b_appControllerAll, "b_appControllerAll");
            this.b_appControllerAll.Name = "b_appControllerAll";
            this.b_appControllerAll.Click += new System.EventHandler(this.b_appControllerAll_Click);
            // 
            // intesisLabel29
            // 
            resources.ApplyResources(this.intesisLabel29, "intesisLabel29");
            this.intesisLabel29.Name = "intesisLabel29";
            // 
            // panel50
            // 
            resources.ApplyResources(this.panel50, "panel50");
            this.panel50.Name = "panel50";
            // 
            // intesisLabel30
            // 
            resources.ApplyResources(this.intesisLabel30, "intesisLabel30");
            this.intesisLabel30.Name = "intesisLabel30";
            // 
            // intesisLabel31
            // 
            resources.ApplyResources(this.intesisLabel31, "intesisLabel31");
            this.intesisLabel31.Name = "intesisLabel31";
            // 
            // panel51
            // 
            resources.ApplyResources(this.panel51, "panel51");
            this.panel51.Name = "panel51";
            // 
            // intesisLabel32
            // 
            resources.ApplyResources(this.intesisLabel32, "intesisLabel32");
            this.intesisLabel32.Name = "intesisLabel32";
            // 
            // intesisLabel33
            // 
            resources.ApplyResources(this.intesisLabel33, "intesisLabel33");
            this.intesisLabel33.Name = "intesisLabel33";
            // 
            // p_instance
            // 
            resources.ApplyResources(this.p_instance, "p_instance");
            this.p_instance.Name = "p_instance";
            this.p_instance.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.p_instance.WrapContents = false;
            this.p_instance.AutoScroll = true;
            this.p_instance.Controls.Add(this.panel52);
            this.p_instance.Controls.Add(this.panel20);
            this.p_instance.Controls.Add(this.panel18);
            this.p_instance.Controls.Add(this.p_bmsPushButton);
            this.p_instance.Controls.Add(this.p_bmsBitEvent);
            this.p_instance.Controls.Add(this.p_bmsAbsInput);
            this.p_instance.Controls.Add(this.p_instanceOccupancy);
            this.p_instance.Controls.Add(this.p_instanceLight);
            this.p_instance.Controls.Add(this.p_instanceAbsInput);
            this.p_instance.Controls.Add(this.p_instancePushButton);
            this.p_instance.Controls.Add(this.p_applicationController);
            this.p_instance.Controls.Add(this.p_delete);
            // 
            // panel52
            // 
            resources.ApplyResources(this.panel52, "panel52");
            this.panel52.Name = "panel52";
            this.panel52.Controls.Add(this.l_instanceNumber);
            this.panel52.Controls.Add(this.metroLabel58);
            this.panel52.Controls.Add(this.l_instanceResolution);
            this.panel52.Controls.Add(this.metroLabel40);
            // 
            // l_instanceNumber
            // 
            resources.ApplyResources(this.l_instanceNumber, "l_instanceNumber");
            this.l_instanceNumber.Name = "l_instanceNumber";
            // 
            // metroLabel58
            // 
            resources.ApplyResources(this.metroLabel58, "metroLabel58");
            this.metroLabel58.Name = "metroLabel58";
            // 
            // panel20
            // 
            resources.ApplyResources(this.panel20, "panel20");
            this.panel20.Name = "panel20";
            this.panel20.Controls.Add(this.tb_instanceName);
            this.panel20.Controls.Add(this.cb_instanceType);
            this.panel20.Controls.Add(this.metroLabel28);
            this.panel20.Controls.Add(this.metroLabel36);
            this.panel20.Controls.Add(this.intesisLabel34);
            // 
            // metroLabel28
            // 
            resources.ApplyResources(this.metroLabel28, "metroLabel28");
            this.metroLabel28.Name = "metroLabel28";
            // 
            // metroLabel36
            // 
            resources.ApplyResources(this.metroLabel36, "metroLabel36");
            this.metroLabel36.Name = "metroLabel36";
            // 
            // cb_instanceType
            // 
            resources.ApplyResources(this.cb_instanceType, "cb_instanceType");
            this.cb_instanceType.Name = "cb_instanceType";
            this.cb_instanceType.Items.AddRange(new object[] {
            "Push buttons",
            "Absolute input",
            "Occupancy",
            "Light",
            "Unknown"});
            this.cb_instanceType.SelectedIndexChanged += new System.EventHandler(this.cb_instanceType_SelectedIndexChanged);
            this.cb_instanceType.Validated += new System.EventHandler(this.cb_instanceType_Validated);
            // 
            // lb_shortTimeMin
            // 
            resources.ApplyResources(this.lb_shortTimeMin, "lb_shortTimeMin");
            this.lb_shortTimeMin.Name = "lb_shortTimeMin";
            // 
            // lb_doubleTimeMin
            // 
            resources.ApplyResources(this.lb_doubleTimeMin, "lb_doubleTimeMin");
            this.lb_doubleTimeMin.Name = "lb_doubleTimeMin";
            // 
            // intesisLabel34
            // 
            resources.ApplyResources(this.intesisLabel34, "intesisLabel34");
            this.intesisLabel34.Name = "intesisLabel34";
            // 
            // tb_instanceName
            // 
            resources.ApplyResources(this.tb_instanceName, "tb_instanceName");
            this.tb_instanceName.Name = "tb_instanceName";
            this.tb_instanceName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_instanceName_Validating);
            this.tb_instanceName.Validated += new System.EventHandler(this.tb_instanceName_Validated);
            // 
            // b_inputDeviceCopy
            // 
            resources.ApplyResources(this.b_inputDeviceCopy, "b_inputDeviceCopy");
            this.b_inputDeviceCopy.Name = "b_inputDeviceCopy";
            this.b_inputDeviceCopy.Click += new System.EventHandler(this.b_inputDeviceCopy_Click);
            // 
            // intesisLabel35
            // 
            resources.ApplyResources(this.intesisLabel35, "intesisLabel35");
            this.intesisLabel35.Name = "intesisLabel35";
            // 
            // intesisLabel36
            // 
            resources.ApplyResources(this.intesisLabel36, "intesisLabel36");
            this.intesisLabel36.Name = "intesisLabel36";
            // 
            // b_instanceCopy
            // 
            resources.ApplyResources(this.b_instanceCopy, "b_instanceCopy");
            this.b_instanceCopy.Name = "b_instanceCopy";
            this.b_instanceCopy.Click += new System.EventHandler(this.b_instanceCopy_Click);
            // 
            // intesisLabel39
            // 
            resources.ApplyResources(this.intesisLabel39, "intesisLabel39");
            this.intesisLabel39.Name = "intesisLabel39";
            // 
            // intesisLabel38
            // 
            resources.ApplyResources(this.intesisLabel38, "intesisLabel38");
            this.intesisLabel38.Name = "intesisLabel38";
            // 
            // panel48
            // 
            resources.ApplyResources(this.panel48, "panel48");
            this.panel48.Name = "panel48";
            // 
            // intesisLabel37
            // 
            resources.ApplyResources(this.intesisLabel37, "intesisLabel37");
            this.intesisLabel37.Name = "intesisLabel37";
            // 
            // tb_systemFailColour
            // 
            resources.ApplyResources(this.tb_systemFailColour, "tb_systemFailColour");
            this.tb_systemFailColour.Name = "tb_systemFailColour";
            this.tb_systemFailColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // tb_colourPowerOn
            // 
            resources.ApplyResources(this.tb_colourPowerOn, "tb_colourPowerOn");
            this.tb_colourPowerOn.Name = "tb_colourPowerOn";
            this.tb_colourPowerOn.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // pb_powerOnColour
            // 
            resources.ApplyResources(this.pb_powerOnColour, "pb_powerOnColour");
            this.pb_powerOnColour.Name = "pb_powerOnColour";
            this.pb_powerOnColour.Click += new System.EventHandler(this.b_colorPickerClick);
            // 
            // intesisLabel47
            // 
            resources.ApplyResources(this.intesisLabel47, "intesisLabel47");
            this.intesisLabel47.Name = "intesisLabel47";
            // 
            // intesisLabel46
            // 
            resources.ApplyResources(this.intesisLabel46, "intesisLabel46");
            this.intesisLabel46.Name = "intesisLabel46";
            // 
            // intesisLabel52
            // 
            resources.ApplyResources(this.intesisLabel52, "intesisLabel52");
            this.intesisLabel52.Name = "intesisLabel52";
            // 
            // intesisLabel53
            // 
            resources.ApplyResources(this.intesisLabel53, "intesisLabel53");
            this.intesisLabel53.Name = "intesisLabel53";
            // 
            // intesisLabel58
            // 
            resources.ApplyResources(this.intesisLabel58, "intesisLabel58");
            this.intesisLabel58.Name = "intesisLabel58";
            // 
            // intesisLabel57
            // 
            resources.ApplyResources(this.intesisLabel57, "intesisLabel57");
            this.intesisLabel57.Name = "intesisLabel57";
            // 
            // intesisLabel56
            // 
            resources.ApplyResources(this.intesisLabel56, "intesisLabel56");
            this.intesisLabel56.Name = "intesisLabel56";
            // 
            // intesisLabel55
            // 
            resources.ApplyResources(this.intesisLabel55, "intesisLabel55");
            this.intesisLabel55.Name = "intesisLabel55";
            // 
            // nb_maxColourRange
            // 
            resources.ApplyResources(this.nb_maxColourRange, "nb_maxColourRange");
            this.nb_maxColourRange.Name = "nb_maxColourRange";
            this.nb_maxColourRange.Minimum = new decimal(0);
            this.nb_maxColourRange.Maximum = new decimal(65535);
            this.nb_maxColourRange.Value = new decimal(4500);
            this.nb_maxColourRange.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_MinColourRange
            // 
            resources.ApplyResources(this.nb_MinColourRange, "nb_MinColourRange");
            this.nb_MinColourRange.Name = "nb_MinColourRange";
            this.nb_MinColourRange.Minimum = new decimal(0);
            this.nb_MinColourRange.Maximum = new decimal(65535);
            this.nb_MinColourRange.Value = new decimal(2000);
            this.nb_MinColourRange.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_systemFailColour
            // 
            resources.ApplyResources(this.nb_systemFailColour, "nb_systemFailColour");
            this.nb_systemFailColour.Name = "nb_systemFailColour";
            this.nb_systemFailColour.Minimum = new decimal(0);
            this.nb_systemFailColour.Maximum = new decimal(65535);
            this.nb_systemFailColour.Value = new decimal(3000);
            this.nb_systemFailColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // nb_powerOnColour
            // 
            resources.ApplyResources(this.nb_powerOnColour, "nb_powerOnColour");
            this.nb_powerOnColour.Name = "nb_powerOnColour";
            this.nb_powerOnColour.Minimum = new decimal(0);
            this.nb_powerOnColour.Maximum = new decimal(65535);
            this.nb_powerOnColour.Value = new decimal(3000);
            this.nb_powerOnColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // pb_systemFailColour
            // 
            resources.ApplyResources(this.pb_systemFailColour, "pb_systemFailColour");
            this.pb_systemFailColour.Name = "pb_systemFailColour";
            this.pb_systemFailColour.Click += new System.EventHandler(this.b_colorPickerClick);
            // 
            // p_dimmingCurve
            // 
            resources.ApplyResources(this.p_dimmingCurve, "p_dimmingCurve");
            this.p_dimmingCurve.Name = "p_dimmingCurve";
            this.p_dimmingCurve.Controls.Add(this.cb_dimmCurve);
            this.p_dimmingCurve.Controls.Add(this.intesisLabel55);
            this.p_dimmingCurve.Controls.Add(this.intesisLabel56);
            // 
            // cb_dimmCurve
            // 
            resources.ApplyResources(this.cb_dimmCurve, "cb_dimmCurve");
            this.cb_dimmCurve.Name = "cb_dimmCurve";
            this.cb_dimmCurve.Items.AddRange(new object[] {
            "Logarithmic",
            "Linear"});
            this.cb_dimmCurve.Validated += new System.EventHandler(this.PortConfigurationChanged);
            // 
            // p_colorType
            // 
            resources.ApplyResources(this.p_colorType, "p_colorType");
            this.p_colorType.Name = "p_colorType";
            this.p_colorType.Controls.Add(this.cb_colorType);
            this.p_colorType.Controls.Add(this.intesisLabel69);
            this.p_colorType.Controls.Add(this.intesisLabel48);
            // 
            // intesisLabel69
            // 
            resources.ApplyResources(this.intesisLabel69, "intesisLabel69");
            this.intesisLabel69.Name = "intesisLabel69";
            // 
            // cb_colorType
            // 
            resources.ApplyResources(this.cb_colorType, "cb_colorType");
            this.cb_colorType.Name = "cb_colorType";
            this.cb_colorType.Items.AddRange(new object[] {
            "Tunable white",
            "RGB",
            "RGBW"});
            this.cb_colorType.SelectedIndexChanged += new System.EventHandler(this.cb_colorType_SelectedIndexChanged);
            this.cb_colorType.Validated += new System.EventHandler(this.cb_colorType_Validated);
            // 
            // p_ecgColour
            // 
            resources.ApplyResources(this.p_ecgColour, "p_ecgColour");
            this.p_ecgColour.Name = "p_ecgColour";
            this.p_ecgColour.Controls.Add(this.p_colourRGB);
            this.p_ecgColour.Controls.Add(this.p_colorTemp);
            this.p_ecgColour.Controls.Add(this.p_colorCommon);
            this.p_ecgColour.Controls.Add(this.intesisLabel49);
            // 
            // panel23
            // 
            resources.ApplyResources(this.panel23, "panel23");
            this.panel23.Name = "panel23";
            // 
            // p_colourRGB
            // 
            resources.ApplyResources(this.p_colourRGB, "p_colourRGB");
            this.p_colourRGB.Name = "p_colourRGB";
            this.p_colourRGB.Controls.Add(this.tb_colourPowerOn);
            this.p_colourRGB.Controls.Add(this.pb_powerOnColour);
            this.p_colourRGB.Controls.Add(this.tb_systemFailColour);
            this.p_colourRGB.Controls.Add(this.pb_systemFailColour);
            this.p_colourRGB.Controls.Add(this.intesisLabel37);
            this.p_colourRGB.Controls.Add(this.intesisLabel47);
            this.p_colourRGB.Controls.Add(this.intesisLabel46);
            this.p_colourRGB.Controls.Add(this.intesisLabel38);
            this.p_colourRGB.Controls.Add(this.intesisLabel57);
            // 
            // p_colorTemp
            // 
            resources.ApplyResources(this.p_colorTemp, "p_colorTemp");
            this.p_colorTemp.Name = "p_colorTemp";
            this.p_colorTemp.Controls.Add(this.nb_powerOnColour);
            this.p_colorTemp.Controls.Add(this.nb_systemFailColour);
            this.p_colorTemp.Controls.Add(this.nb_MinColourRange);
            this.p_colorTemp.Controls.Add(this.nb_maxColourRange);
            this.p_colorTemp.Controls.Add(this.intesisLabel58);
            this.p_colorTemp.Controls.Add(this.intesisLabel53);
            this.p_colorTemp.Controls.Add(this.intesisLabel52);
            this.p_colorTemp.Controls.Add(this.intesisLabel39);
            this.p_colorTemp.Controls.Add(this.intesisLabel36);
            // 
            // intesisLabel48
            // 
            resources.ApplyResources(this.intesisLabel48, "intesisLabel48");
            this.intesisLabel48.Name = "intesisLabel48";
            // 
            // intesisLabel49
            // 
            resources.ApplyResources(this.intesisLabel49, "intesisLabel49");
            this.intesisLabel49.Name = "intesisLabel49";
            // 
            // nb_transitionTime
            // 
            resources.ApplyResources(this.nb_transitionTime, "nb_transitionTime");
            this.nb_transitionTime.Name = "nb_transitionTime";
            this.nb_transitionTime.Minimum = new decimal(0);
            this.nb_transitionTime.Maximum = new decimal(65535);
            this.nb_transitionTime.Value = new decimal(30);
            this.nb_transitionTime.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // p_colorCommon
            // 
            resources.ApplyResources(this.p_colorCommon, "p_colorCommon");
            this.p_colorCommon.Name = "p_colorCommon";
            this.p_colorCommon.Controls.Add(this.panel53);
            this.p_colorCommon.Controls.Add(this.panel54);
            this.p_colorCommon.Controls.Add(this.intesisLabel42);
            // 
            // panel53
            // 
            resources.ApplyResources(this.panel53, "panel53");
            this.panel53.Name = "panel53";
            this.panel53.Controls.Add(this.rb_powerOnColour);
            this.panel53.Controls.Add(this.rb_powerOnLastValueColour);
            this.panel53.Controls.Add(this.intesisLabel43);
            // 
            // rb_powerOnColour
            // 
            resources.ApplyResources(this.rb_powerOnColour, "rb_powerOnColour");
            this.rb_powerOnColour.Name = "rb_powerOnColour";
            this.rb_powerOnColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_powerOnLastValueColour
            // 
            resources.ApplyResources(this.rb_powerOnLastValueColour, "rb_powerOnLastValueColour");
            this.rb_powerOnLastValueColour.Name = "rb_powerOnLastValueColour";
            this.rb_powerOnLastValueColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // intesisLabel43
            // 
            resources.ApplyResources(this.intesisLabel43, "intesisLabel43");
            this.intesisLabel43.Name = "intesisLabel43";
            // 
            // panel54
            // 
            resources.ApplyResources(this.panel54, "panel54");
            this.panel54.Name = "panel54";
            this.panel54.Controls.Add(this.rb_transactionsActiveColour);
            this.panel54.Controls.Add(this.rb_transactionsInactiveColour);
            this.panel54.Controls.Add(this.intesisLabel44);
            // 
            // rb_transactionsInactiveColour
            // 
            resources.ApplyResources(this.rb_transactionsInactiveColour, "rb_transactionsInactiveColour");
            this.rb_transactionsInactiveColour.Name = "rb_transactionsInactiveColour";
            this.rb_transactionsInactiveColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // rb_transactionsActiveColour
            // 
            resources.ApplyResources(this.rb_transactionsActiveColour, "rb_transactionsActiveColour");
            this.rb_transactionsActiveColour.Name = "rb_transactionsActiveColour";
            this.rb_transactionsActiveColour.Validated += new System.EventHandler(this.EcgControlValidated);
            // 
            // intesisLabel44
            // 
            resources.ApplyResources(this.intesisLabel44, "intesisLabel44");
            this.intesisLabel44.Name = "intesisLabel44";
            // 
            // b_areaConfig
            // 
            resources.ApplyResources(this.b_areaConfig, "b_areaConfig");
            this.b_areaConfig.Name = "b_areaConfig";
            this.b_areaConfig.Click += new System.EventHandler(this.b_areaConfig_Click);
            // 
            // rb_groupConfig
            // 
            resources.ApplyResources(this.rb_groupConfig, "rb_groupConfig");
            this.rb_groupConfig.Name = "rb_groupConfig";
            this.rb_groupConfig.CheckedChanged += new System.EventHandler(this.rb_groupConfig_CheckedChanged);
            this.rb_groupConfig.Validated += new System.EventHandler(this.LocalConfiguration_Validated);
            // 
            // rb_areaConfig
            // 
            resources.ApplyResources(this.rb_areaConfig, "rb_areaConfig");
            this.rb_areaConfig.Name = "rb_areaConfig";
            this.rb_areaConfig.CheckedChanged += new System.EventHandler(this.rb_areaConfig_CheckedChanged);
            this.rb_areaConfig.Validated += new System.EventHandler(this.LocalConfiguration_Validated);
            // 
            // rb_managedByBMS
            // 
            resources.ApplyResources(this.rb_managedByBMS, "rb_managedByBMS");
            this.rb_managedByBMS.Name = "rb_managedByBMS";
            this.rb_managedByBMS.CheckedChanged += new System.EventHandler(this.rb_managedByBMS_CheckedChanged);
            this.rb_managedByBMS.Validated += new System.EventHandler(this.LocalConfiguration_Validated);
            // 
            // rb_localManagement
            // 
            resources.ApplyResources(this.rb_localManagement, "rb_localManagement");
            this.rb_localManagement.Name = "rb_localManagement";
            this.rb_localManagement.CheckedChanged += new System.EventHandler(this.rb_localManagement_CheckedChanged);
            this.rb_localManagement.Validated += new System.EventHandler(this.LocalConfiguration_Validated);
            // 
            // intesisLabel42
            // 
            resources.ApplyResources(this.intesisLabel42, "intesisLabel42");
            this.intesisLabel42.Name = "intesisLabel42";
            // 
            // intesisLabel41
            // 
            resources.ApplyResources(this.intesisLabel41, "intesisLabel41");
            this.intesisLabel41.Name = "intesisLabel41";
            // 
            // intesisLabel40
            // 
            resources.ApplyResources(this.intesisLabel40, "intesisLabel40");
            this.intesisLabel40.Name = "intesisLabel40";
            // 
            // p_localConfig
            // 
            resources.ApplyResources(this.p_localConfig, "p_localConfig");
            this.p_localConfig.Name = "p_localConfig";
            this.p_localConfig.Controls.Add(this.rb_localManagement);
            this.p_localConfig.Controls.Add(this.rb_managedByBMS);
            this.p_localConfig.Controls.Add(this.intesisLabel40);
            // 
            // p_deviceControl
            // 
            resources.ApplyResources(this.p_deviceControl, "p_deviceControl");
            this.p_deviceControl.Name = "p_deviceControl";
            // 
            // intesisLabel45
            // 
            resources.ApplyResources(this.intesisLabel45, "intesisLabel45");
            this.intesisLabel45.Name = "intesisLabel45";
            // 
            // p_AdditionalDevices
            // 
            resources.ApplyResources(this.p_AdditionalDevices, "p_AdditionalDevices");
            this.p_AdditionalDevices.Name = "p_AdditionalDevices";
            this.p_AdditionalDevices.Controls.Add(this.b_additionalDevices);
            this.p_AdditionalDevices.Controls.Add(this.l_additionalTypesSupported);
            this.p_AdditionalDevices.Controls.Add(this.intesisLabel50);
            // 
            // intesisLabel50
            // 
            resources.ApplyResources(this.intesisLabel50, "intesisLabel50");
            this.intesisLabel50.Name = "intesisLabel50";
            // 
            // b_additionalDevices
            // 
            resources.ApplyResources(this.b_additionalDevices, "b_additionalDevices");
            this.b_additionalDevices.Name = "b_additionalDevices";
            this.b_additionalDevices.Click += new System.EventHandler(this.b_additionalDevices_Click);
            // 
            // l_additionalTypesSupported
            // 
            resources.ApplyResources(this.l_additionalTypesSupported, "l_additionalTypesSupported");
            this.l_additionalTypesSupported.Name = "l_additionalTypesSupported";
            // 
            // p_configArea
            // 
            resources.ApplyResources(this.p_configArea, "p_configArea");
            this.p_configArea.Name = "p_configArea";
            this.p_configArea.Controls.Add(this.rb_groupConfig);
            this.p_configArea.Controls.Add(this.rb_areaConfig);
            this.p_configArea.Controls.Add(this.b_areaConfig);
            this.p_configArea.Controls.Add(this.intesisLabel54);
            // 
            // intesisLabel54
            // 
            resources.ApplyResources(this.intesisLabel54, "intesisLabel54");
            this.intesisLabel54.Name = "intesisLabel54";
            // 
            // nb_timeBetweenPollCycles
            // 
            resources.ApplyResources(this.nb_timeBetweenPollCycles, "nb_timeBetweenPollCycles");
            this.nb_timeBetweenPollCycles.Name = "nb_timeBetweenPollCycles";
            this.nb_timeBetweenPollCycles.Minimum = new decimal(0);
            this.nb_timeBetweenPollCycles.Maximum = new decimal(65535);
            this.nb_timeBetweenPollCycles.Value = new decimal(250);
            this.nb_timeBetweenPollCycles.Validated += new System.EventHandler(this.PortConfigurationChanged);
            // 
            // intesisLabel51
            // 
            resources.ApplyResources(this.intesisLabel51, "intesisLabel51");
            this.intesisLabel51.Name = "intesisLabel51";
            // 
            // b_fastFadeInfo
            // 
            resources.ApplyResources(this.b_fastFadeInfo, "b_fastFadeInfo");
            this.b_fastFadeInfo.Name = "b_fastFadeInfo";
            this.b_fastFadeInfo.Click += new System.EventHandler(this.b_fastFadeInfo_Click);
            // 
            // cb_instAbsReportTimeDis
            // 
            resources.ApplyResources(this.cb_instAbsReportTimeDis, "cb_instAbsReportTimeDis");
            this.cb_instAbsReportTimeDis.Name = "cb_instAbsReportTimeDis";
            this.cb_instAbsReportTimeDis.CheckedChanged += new System.EventHandler(this.cb_instAbsReportTimeDis_CheckedChanged);
            this.cb_instAbsReportTimeDis.Validated += new System.EventHandler(this.InstanceControlValidated);
            // 
            // p_pollingCycles
            // 
            resources.ApplyResources(this.p_pollingCycles, "p_pollingCycles");
            this.p_pollingCycles.Name = "p_pollingCycles";
            this.p_pollingCycles.Controls.Add(this.nb_timeBetweenPollCycles);
            this.p_pollingCycles.Controls.Add(this.intesisLabel51);
            this.p_pollingCycles.Controls.Add(this.intesisLabel45);
            // 
            // frmExternalDali
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.tv_devices);
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalDali";
            this.Load += new System.EventHandler(this.frmExternalDALI_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmExternalDALI_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgSysFail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgPowerLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgMaxLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgMinLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgBurnTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgEmergLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgTestExecutionTout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgFunctionTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgDurationTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgProlongTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groupContained)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groupNonContained)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ecgToAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_failsafeLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_inputDeviceToAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instancesToAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccDeadtime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccReporttime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instOccHoldtime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightHys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightHysMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightDeadtime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instLightReporttime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_eventTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instAbsDeadTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_instAbsReportTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_shortTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_doubleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_repeatTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_stuckTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxColourRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_MinColourRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_systemFailColour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_powerOnColour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transitionTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeBetweenPollCycles)).EndInit();
            this.p_pollingCycles.ResumeLayout(false);
            this.p_configArea.ResumeLayout(false);
            this.p_AdditionalDevices.ResumeLayout(false);
            this.p_localConfig.ResumeLayout(false);
            this.panel54.ResumeLayout(false);
            this.panel53.ResumeLayout(false);
            this.p_colorCommon.ResumeLayout(false);
            this.p_colorTemp.ResumeLayout(false);
            this.p_colourRGB.ResumeLayout(false);
            this.p_ecgColour.ResumeLayout(false);
            this.p_colorType.ResumeLayout(false);
            this.p_dimmingCurve.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            this.panel52.ResumeLayout(false);
            this.p_instance.ResumeLayout(false);
            this.panel49.ResumeLayout(false);
            this.p_inputDevLocalConfig.ResumeLayout(false);
            this.panel47.ResumeLayout(false);
            this.panel46.ResumeLayout(false);
            this.panel45.ResumeLayout(false);
            this.panel44.ResumeLayout(false);
            this.panel43.ResumeLayout(false);
            this.panel42.ResumeLayout(false);
            this.panel41.ResumeLayout(false);
            this.panel40.ResumeLayout(false);
            this.panel39.ResumeLayout(false);
            this.panel38.ResumeLayout(false);
            this.panel36.ResumeLayout(false);
            this.panel30.ResumeLayout(false);
            this.flowLayoutPanel9.ResumeLayout(false);
            this.p_bmsBitEvent.ResumeLayout(false);
            this.p_bmsAbsInput.ResumeLayout(false);
            this.p_bmsPushButton.ResumeLayout(false);
            this.p_instancePushButton.ResumeLayout(false);
            this.panel37.ResumeLayout(false);
            this.p_instanceAbsInput.ResumeLayout(false);
            this.panel32.ResumeLayout(false);
            this.p_applicationController.ResumeLayout(false);
            this.p_delete.ResumeLayout(false);
            this.panel33.ResumeLayout(false);
            this.panel28.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.p_instanceLight.ResumeLayout(false);
            this.panel26.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel21.ResumeLayout(false);
            this.panel22.ResumeLayout(false);
            this.panel24.ResumeLayout(false);
            this.panel25.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.p_instanceOccupancy.ResumeLayout(false);
            this.p_inputDevice.ResumeLayout(false);
            this.p_inputDeviceSummary.ResumeLayout(false);
            this.p_ecgSummary.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.p_failSafeOperation.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_devParams.ResumeLayout(false);
            this.p_binaryInputs.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.p_port.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.p_group.ResumeLayout(false);
            this.p_ledModules.ResumeLayout(false);
            this.p_emergLights.ResumeLayout(false);
            this.p_fluorescent.ResumeLayout(false);
            this.p_device.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
