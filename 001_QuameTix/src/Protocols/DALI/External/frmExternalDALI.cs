using QuameTix.Protocols.DALI.External.Helpers;
using QuameTix.Protocols.DALI.External.Wizards;
using QuameTix.UI.MetroControls;
using QuameTix.UI.Parent_Info;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelroTor;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {

        private List<DaliPort> _portList;

        private List<DaliArea> _areaList;

        private List<NodeTreeView> _nodeList;

        private V6CommObject _mComm;

        private DaliComm _daliComm;

        private int portsCount;

        /// <summary>
        /// Progress counters for device and instance updates.
        /// </summary>
        int updateDevCounter = 0;

        int updateInstanceCounter = 0;

        /// <summary>
        /// Set while the code itself is checking tree nodes, so that check handlers can tell those
        /// changes apart from user clicks.
        /// </summary>
        private bool automaticCheckingNode = false;

        /// <summary>
        /// Index constants for tree nodes: port A is 0 and port B is 1. Under a port, the ECG
        /// branch is 0 and the input-device branch is 1.
        /// </summary>
        private const int NODE_PORT_A = 0;
        private const int NODE_PORT_B = 1;
        private const int NODE_ECG = 0;
        private const int NODE_INPUTDEV = 1;
        /// <summary>
        /// Upper bounds per port: 64 ECGs and 64 input devices.
        /// </summary>
        private const int MAX_ECG = 64;
        private const int MAX_INPUTDEV = 64;
        /// <summary>
        /// Upper bound of instances per input device.
        /// </summary>
        private const int MAX_INSTANCES = 10;


        private Internal_Protocol _internalProtocol;
        /// <summary>
        /// True while an input device's values are being loaded into the controls, so that change
        /// handlers can skip treating them as user edits.
        /// </summary>
        private bool _loadingInputDevice;
        System.Windows.Forms.TreeNode topNode;

        /// <summary>
        /// Guard flags for tree collapse and for interrupting a load in progress.
        /// </summary>
        private bool collapsing;
        private bool stopLoading;
        /// <summary>
        /// Holds the previously selected radio button, so a selection can be compared with or
        /// restored to the earlier one.
        /// </summary>
        private int previousRadioButton;

        protected internal Panel panel2;
        private CustomPanel p_device;
        private NumericBoxEx nb_ecgSysFail;
        private NumericBoxEx nb_ecgPowerLevel;
        private NumericBoxEx nb_ecgMaxLevel;
        private NumericBoxEx nb_ecgMinLevel;
        private CustomPanel p_fluorescent;
        private NumericBoxEx nb_ecgBurnTime;
        private CustomPanel p_emergLights;
        private NumericBoxEx nb_ecgEmergLevel;
        private NumericBoxEx nb_ecgTestExecutionTout;
        private NumericBoxEx nb_ecgFunctionTest;
        private NumericBoxEx nb_ecgDurationTest;
        private NumericBoxEx nb_ecgProlongTime;
        private CustomPanel p_ledModules;
        public ComboBoxEx cb_ecgType;
        public ComboBoxEx cb_ecgFadeTime;
        public ComboBoxEx cb_ecgFadeRate;
        public ComboBoxEx cb_ecgDimmingCurve;
        protected internal Panel p_group;
        public DataGridView dgv_groupContained;
        public DataGridView dgv_groupNonContained;
        public TriStateTreeView tv_devices;
        protected internal DataGridViewTextBoxColumn ch_id2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected internal Panel p_emgTest;
        protected internal DataGridViewTextBoxColumn ch_id;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        protected internal DataGridViewTextBoxColumn Column1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        protected internal Panel panel4;
        protected internal Panel panel3;
        protected internal Panel panel7;
        protected internal Panel panel8;
        protected internal Panel panel6;
        protected internal Panel panel9;
        private NumericBoxEx nb_ecgToAdd;
        protected internal MetroFramework.Components.MetroToolTip tt_externalDALI;
        protected internal Panel p_port;
        protected internal Panel panel11;
        protected internal Panel panel12;
        protected internal Panel p_binaryInputs;
        private IntesisButton b_manageBI;
        private IntesisLabel metroLabel2;
        protected internal Panel panel5;
        private IntesisLabel metroLabel1;
        private IntesisLabel metroLabel3;
        protected internal Panel p_devParams;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        protected internal Panel p_failSafeOperation;
        private NumericBoxEx nb_failsafeLevel;
        protected internal Panel panel13;
        private IntesisLabel metroLabel5;
        private IntesisLabel metroLabel8;
        public ComboBoxEx cb_failSignalMode;
        protected internal Panel p_ecgSummary;
        protected internal Panel panel19;
        protected internal Panel p_inputDeviceSummary;
        private NumericBoxEx nb_inputDeviceToAdd;
        protected internal Panel panel14;
        private CustomPanel p_inputDevice;
        protected internal Panel panel16;
        protected internal Panel panel10;
        protected internal Panel panel1;
        private NumericBoxEx nb_instancesToAdd;
        protected internal Panel p_instanceOccupancy;
        protected internal Panel panel18;
        protected internal Panel panel15;
        protected internal Panel panel25;
        protected internal Panel panel24;
        protected internal Panel panel22;
        protected internal Panel panel21;
        protected internal Panel panel17;
        private FlowLayoutPanel flowLayoutPanel2;
        protected internal Panel panel26;
        private NumericBoxEx nb_instOccDeadtime;
        private NumericBoxEx nb_instOccReporttime;
        private NumericBoxEx nb_instOccHoldtime;
        protected internal Panel p_instanceLight;
        private FlowLayoutPanel flowLayoutPanel3;
        protected internal Panel panel28;
        protected internal Panel panel33;
        private NumericBoxEx nb_instLightHys;
        private NumericBoxEx nb_instLightHysMin;
        private NumericBoxEx nb_instLightDeadtime;
        private NumericBoxEx nb_instLightReporttime;
        protected internal Panel panel34;
        private Panel p_delete;
        protected internal Panel panel27;
        private FlowLayoutPanel flowLayoutPanel5;
        protected internal Panel panel29;
        protected internal Panel panel31;
        private IntesisLabel label11;
        private IntesisLabel label6;
        private IntesisLabel label5;
        private IntesisLabel label4;
        private IntesisLabel label3;
        private IntesisLabel label2;
        private IntesisLabel label1;
        private IntesisLabel label21;
        private IntesisLabel label15;
        private IntesisTextBox tb_ecgName;
        private IntesisLabel label8;
        private IntesisLabel label7;
        private IntesisRadioButton rb_autoBurnInOFF;
        private IntesisRadioButton rb_autoBurnInON;
        private IntesisRadioButton rb_ecgAutoTestDisabled;
        private IntesisRadioButton rb_ecgAutoTestEnabled;
        private IntesisLabel label19;
        private IntesisLabel label18;
        private IntesisLabel label17;
        private IntesisLabel label13;
        private IntesisLabel label12;
        private IntesisLabel label10;
        private IntesisLabel label9;
        private IntesisLabel label20;
        private IntesisLabel label14;
        private IntesisLabel label23;
        private IntesisLabel label24;
        private IntesisLabel label25;
        private IntesisLabel label26;
        private IntesisLabel label27;
        private IntesisLabel label28;
        private IntesisCheckBox cb_updateOnInit;
        private IntesisButton b_addECG;
        private IntesisButton b_scanDALI;
        private IntesisLabel label35;
        private IntesisButton b_ecgDelete;
        private IntesisLabel label38;
        private IntesisTextBox tb_groupName;
        private IntesisLabel label37;
        private IntesisLabel label36;
        private IntesisButton b_groupRemoveECG;
        private IntesisButton b_groupAddECG;
        private IntesisButton metroButton2;
        private IntesisLabel label39;
        private IntesisButton b_ecgGroups;
        private IntesisButton b_manageScenes;
        private IntesisLabel label41;
        private IntesisButton b_ecgScenes;
        private IntesisLabel label43;
        private IntesisLabel label44;
        private IntesisLabel l_shrtAddress;
        private IntesisCheckBox cb_failLvlDisabled;
        private IntesisCheckBox cb_pwrOnDisabled;
        private IntesisRadioButton rb_emgLevelNo;
        private IntesisRadioButton rb_emgLevelYes;
        private IntesisLabel label30;
        private IntesisLabel lbl_warningCommissioning;
        private IntesisButton b_manageGroups;
        private IntesisLabel label32;
        private IntesisLabel label33;
        private IntesisTextBox tb_ecgPhysMinLvl;
        private IntesisLabel label34;
        private IntesisLabel label45;
        private IntesisLabel label40;
        private IntesisTextBox tb_ecgMaxEmgLvl;
        private IntesisTextBox tb_ecgMinEmgLvl;
        private IntesisTextBox tb_ecgMinFastFadeTime;
        private IntesisLabel label46;
        private IntesisLabel label47;
        private IntesisLabel label48;
        private IntesisLabel label55;
        private IntesisLabel label54;
        private IntesisLabel label53;
        private IntesisLabel label52;
        private IntesisLabel label51;
        private IntesisLabel label50;
        private IntesisLabel label49;
        private IntesisLabel label63;
        private IntesisLabel label62;
        private IntesisLabel label61;
        private IntesisLabel label58;
        private IntesisLabel label57;
        private IntesisLabel label60;
        private IntesisLabel label59;
        private IntesisLabel label56;
        private IntesisLabel label68;
        private IntesisLabel l_dalicomissioning;
        private IntesisLabel l_portDescription;
        private IntesisLabel label42;
        private IntesisCheckBox cb_powerBus;
        private IntesisLabel metroLabel6;
        private IntesisLabel metroLabel4;
        private IntesisCheckBox cb_enableFailsafe;
        private IntesisLabel metroLabel7;
        private IntesisButton b_ecgClone;
        private IntesisLabel metroLabel9;
        private IntesisLabel metroLabel23;
        private IntesisLabel metroLabel10;
        private IntesisLabel metroLabel11;
        private IntesisButton b_addInputDevice;
        private IntesisButton b_inputDeviceClone;
        private IntesisLabel metroLabel12;
        private IntesisLabel l_inputDeviceSA;
        private IntesisLabel metroLabel53;
        private IntesisLabel metroLabel17;
        private IntesisLabel metroLabel60;
        private IntesisLabel metroLabel61;
        private IntesisTextBox tb_inputDeviceDescription;
        private IntesisButton b_inputDeviceDelete;
        private IntesisLabel metroLabel14;
        private IntesisLabel metroLabel13;
        private IntesisButton b_addInstance;
        private IntesisLabel metroLabel27;
        private IntesisButton b_instanceClone;
        private IntesisLabel metroLabel38;
        private IntesisLabel metroLabel39;
        private IntesisButton b_instanceDelete;
        private IntesisRadioButton rb_instActiveNo;
        private IntesisRadioButton rb_instActiveYes;
        private IntesisRadioButton rb_instOccEvOccupiedNo;
        private IntesisRadioButton rb_instOccEvOccupiedYes;
        private IntesisLabel metroLabel15;
        private IntesisLabel metroLabel20;
        private IntesisRadioButton rb_instOccEvNoMovNo;
        private IntesisRadioButton rb_instOccEvNoMovYes;
        private IntesisLabel metroLabel19;
        private IntesisRadioButton rb_instOccEvMovNo;
        private IntesisRadioButton rb_instOccEvMovYes;
        private IntesisLabel metroLabel18;
        private IntesisRadioButton rb_instOccEvRepeatNo;
        private IntesisRadioButton rb_instOccEvRepeatYes;
        private IntesisLabel metroLabel16;
        private IntesisRadioButton rb_instOccEvVacantNo;
        private IntesisRadioButton rb_instOccEvVacantYes;
        private IntesisLabel metroLabel25;
        private IntesisLabel metroLabel24;
        private IntesisLabel metroLabel22;
        private IntesisLabel metroLabel21;
        private IntesisRadioButton rb_instLightEvIllumNo;
        private IntesisRadioButton rb_instLightEvIllumYes;
        private IntesisLabel metroLabel26;
        private IntesisLabel metroLabel31;
        private IntesisLabel metroLabel32;
        private IntesisLabel metroLabel33;
        private IntesisLabel metroLabel34;
        private IntesisLabel metroLabel29;
        private IntesisLabel metroLabel42;
        private IntesisRadioButton rb_instModeBoth;
        private IntesisRadioButton rb_instModePolling;
        private IntesisRadioButton rb_instModeEvent;
        private IntesisLabel metroLabel30;
        public ComboBoxEx cb_ecgFastFadeTRange;
        private IntesisLabel l_instanceResolution;
        private IntesisLabel metroLabel40;
        private IntesisCheckBox cb_instOccReporttimeDis;
        private IntesisCheckBox cb_instOccHoldtimeDis;
        private IntesisLabel metroLabel43;
        private IntesisLabel metroLabel41;
        private IntesisLabel metroLabel37;
        private IntesisCheckBox cb_instLightReporttimeDis;
        private IntesisLabel metroLabel45;
        private IntesisLabel metroLabel44;
        private IntesisLabel metroLabel47;
        private FlowLayoutPanel flowLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel7;
        private IntesisLabel metroLabel46;
        private IntesisButton b_instLightCalibration;
        private NumericBoxEx nb_timeInterFrame;
        private IntesisLabel metroLabel48;
        private IntesisLabel metroLabel49;
        private Panel p_applicationController;
        protected internal Panel panel32;
        private IntesisLabel lbl_appController;
        private IntesisButton b_applicationController;
        private IntesisLabel lbl_titleAppController;
        private Panel p_instanceAbsInput;
        protected internal Panel panel37;
        private IntesisLabel intesisLabel2;
        private Panel p_instancePushButton;
        protected internal Panel panel35;
        private IntesisLabel intesisLabel1;
        private FlowLayoutPanel flowLayoutPanel8;
        private Panel p_bmsPushButton;
        private IntesisRadioButton rb_eventBitfield;
        private IntesisRadioButton rb_inputValue;
        private IntesisLabel intesisLabel3;
        private Panel p_bmsAbsInput;
        private IntesisRadioButton rb_absValue;
        private IntesisLabel intesisLabel4;
        private IntesisRadioButton rb_percentage;
        private Panel p_bmsBitEvent;
        private IntesisLabel intesisLabel5;
        private IntesisLabel intesisLabel6;
        private NumericBoxEx nb_eventTime;
        private IntesisLabel intesisLabel10;
        private IntesisLabel intesisLabel11;
        private NumericBoxEx nb_instAbsDeadTime;
        private IntesisLabel intesisLabel8;
        private IntesisLabel intesisLabel9;
        private NumericBoxEx nb_instAbsReportTime;
        private IntesisLabel intesisLabel7;
        private IntesisRadioButton rb_instAbsEvPosNo;
        private IntesisRadioButton rb_instAbsEvPosYes;
        private FlowLayoutPanel flowLayoutPanel9;
        protected internal Panel panel30;
        private IntesisLabel intesisLabel12;
        private IntesisRadioButton rb_instPushEvButRelNo;
        private IntesisRadioButton rb_instPushEvButRelYes;
        protected internal Panel panel36;
        private IntesisLabel intesisLabel13;
        private IntesisRadioButton rb_instPushEvButPressNo;
        private IntesisRadioButton rb_instPushEvButPressYes;
        protected internal Panel panel38;
        private IntesisLabel intesisLabel14;
        private IntesisRadioButton rb_instPushEvShortPressNo;
        private IntesisRadioButton rb_instPushEvShortPressYes;
        protected internal Panel panel39;
        private IntesisLabel intesisLabel15;
        private IntesisRadioButton rb_instPushEvDblPressNo;
        private IntesisRadioButton rb_instPushEvDblPressYes;
        protected internal Panel panel40;
        private IntesisLabel intesisLabel16;
        private IntesisRadioButton rb_instPushEvLngPressStartNo;
        private IntesisRadioButton rb_instPushEvLngPressStartYes;
        protected internal Panel panel41;
        private IntesisLabel intesisLabel17;
        private IntesisRadioButton rb_instPushEvLngPressRptNo;
        private IntesisRadioButton rb_instPushEvLngPressRptYes;
        protected internal Panel panel42;
        private IntesisLabel intesisLabel18;
        private IntesisRadioButton rb_instPushEvPressStopNo;
        private IntesisRadioButton rb_instPushEvPressStopYes;
        protected internal Panel panel43;
        private IntesisLabel intesisLabel19;
        private IntesisRadioButton rb_instPushEvStuckNo;
        private IntesisRadioButton rb_instPushEvStuckYes;
        private Panel panel44;
        private IntesisLabel intesisLabel20;
        private IntesisLabel intesisLabel21;
        private NumericBoxEx nb_shortTime;
        private Panel panel45;
        private IntesisLabel intesisLabel22;
        private IntesisLabel intesisLabel23;
        private NumericBoxEx nb_doubleTime;
        private Panel panel46;
        private IntesisLabel intesisLabel24;
        private IntesisLabel intesisLabel25;
        private NumericBoxEx nb_repeatTime;
        private Panel panel47;
        private IntesisLabel intesisLabel26;
        private IntesisLabel intesisLabel27;
        private NumericBoxEx nb_stuckTime;
        private Panel p_inputDevLocalConfig;
        protected internal Panel panel49;
        private IntesisLabel intesisLabel28;
        private IntesisButton b_appControllerAll;
        private IntesisLabel intesisLabel29;
        private Panel panel50;
        private IntesisLabel intesisLabel30;
        private IntesisLabel intesisLabel31;
        private Panel panel51;
        private IntesisLabel intesisLabel32;
        private IntesisLabel intesisLabel33;
        private FlowLayoutPanel p_instance;
        private Panel panel52;
        private IntesisLabel l_instanceNumber;
        private IntesisLabel metroLabel58;
        protected internal Panel panel20;
        private IntesisLabel metroLabel28;
        private IntesisLabel metroLabel36;
        public ComboBoxEx cb_instanceType;
        private IntesisLabel lb_shortTimeMin;
        private IntesisLabel lb_doubleTimeMin;
        private IntesisLabel intesisLabel34;
        private IntesisTextBox tb_instanceName;
        private IntesisButton b_inputDeviceCopy;
        private IntesisLabel intesisLabel35;
        private IntesisLabel intesisLabel36;
        private IntesisButton b_instanceCopy;
        private IntesisLabel intesisLabel39;
        private IntesisLabel intesisLabel38;
        protected internal Panel panel48;
        private IntesisLabel intesisLabel37;
        private TextBox tb_systemFailColour;
        private TextBox tb_colourPowerOn;
        private PictureBox pb_powerOnColour;
        private IntesisLabel intesisLabel47;
        private IntesisLabel intesisLabel46;
        private IntesisLabel intesisLabel52;
        private IntesisLabel intesisLabel53;
        private IntesisLabel intesisLabel58;
        private IntesisLabel intesisLabel57;
        private IntesisLabel intesisLabel56;
        private IntesisLabel intesisLabel55;
        private NumericBoxEx nb_maxColourRange;
        private NumericBoxEx nb_MinColourRange;
        private NumericBoxEx nb_systemFailColour;
        private NumericBoxEx nb_powerOnColour;
        private PictureBox pb_systemFailColour;
        private Panel p_dimmingCurve;
        private ComboBoxEx cb_dimmCurve;
        private Panel p_colorType;
        private IntesisLabel intesisLabel69;
        public ComboBoxEx cb_colorType;
        private TableLayoutPanel p_ecgColour;
        private Panel panel23;
        private Panel p_colourRGB;
        private Panel p_colorTemp;
        private IntesisLabel intesisLabel48;
        private IntesisLabel intesisLabel49;
        private NumericBoxEx nb_transitionTime;
        private Panel p_colorCommon;
        private Panel panel53;
        private IntesisRadioButton rb_powerOnColour;
        private IntesisRadioButton rb_powerOnLastValueColour;
        private IntesisLabel intesisLabel43;
        private Panel panel54;
        private IntesisRadioButton rb_transactionsInactiveColour;
        private IntesisRadioButton rb_transactionsActiveColour;
        private IntesisLabel intesisLabel44;
        private IntesisButton b_areaConfig;
        private IntesisRadioButton rb_groupConfig;
        private IntesisRadioButton rb_areaConfig;
        private IntesisRadioButton rb_managedByBMS;
        private IntesisRadioButton rb_localManagement;
        private IntesisLabel intesisLabel42;
        private IntesisLabel intesisLabel41;
        private IntesisLabel intesisLabel40;
        private Panel p_localConfig;
        private Panel p_deviceControl;
        private IntesisLabel intesisLabel45;
        private Panel p_AdditionalDevices;
        private IntesisLabel intesisLabel50;
        private IntesisButton b_additionalDevices;
        private IntesisLabel l_additionalTypesSupported;
        private Panel p_configArea;
        private IntesisLabel intesisLabel54;
        private NumericBoxEx nb_timeBetweenPollCycles;
        private IntesisLabel intesisLabel51;
        private IntesisButton b_fastFadeInfo;
        private IntesisCheckBox cb_instAbsReportTimeDis;
        private Panel p_pollingCycles;

        /// <summary>
        /// The form raises these events for each user action on ECGs, input devices, instances,
        /// groups, areas and ports. Subscribers do the actual work.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyECGUpdate;
        public event EventHandler<MyEventArgs> CreateECG;
        public event EventHandler<MyEventArgs> RemoveECG;
        public event EventHandler<MyEventArgs> EnableECG;
        public event EventHandler<MyEventArgs> CloneECG;
        public event EventHandler<MyEventArgs> ModifyInputDeviceUpdate;
        public event EventHandler<MyEventArgs> CreateInputDevice;
        public event EventHandler<MyEventArgs> RemoveInputDevice;
        public event EventHandler<MyEventArgs> EnableInputDevice;
        public event EventHandler<MyEventArgs> CloneInputDevice;
        public event EventHandler<MyEventArgs> CreateInstance;
        public event EventHandler<MyEventArgs> EnableInstance;
        public event EventHandler<MyEventArgs> RemoveInstance;
        public event EventHandler<MyEventArgs> ModifyInstanceUpdate;
        public event EventHandler<MyEventArgs> CloneInstance;
        public event EventHandler<MyEventArgs> InitializeAreas;
        public event EventHandler<MyEventArgs> EnableGroup;
        public event EventHandler InitializePorts;
        public event EventHandler UpdatePorts;
        public event EventHandler<MyEventArgs> InitializeSinglePort;
        public event EventHandler<MyEventArgs> FailSignalModeChanged;
        public event EventHandler<MyEventArgs> ModifyECG;
        public event EventHandler<MyEventArgs> ModifyInstance;
        public event EventHandler<MyEventArgs> ModifyPort;
        public event EventHandler<MyEventArgs> StopUpdate;

        public bool AutoCheckNode { get; set; }

        /// <summary>
        /// When true, handlers can skip raising the modify events while controls are being filled
        /// programmatically.
        /// </summary>
        public bool SkipEvents { get; set; }

        public bool Enable301_302 { get; set; }
        public bool EnableRtFeatures { get; set; }

        /// <summary>
        /// Runs once, when the form is first shown. Visibility decisions made here are not
        /// revisited if the feature flags change afterwards.
        /// </summary>
        private void frmExternalDALI_Load(object sender, EventArgs e)
        {
           
            // The fluorescent, emergency and LED panels are moved onto the same spot, so they
            // overlap. Only their Visible state decides which one the user sees.
            p_fluorescent.Location = p_ledModules.Location;
            p_emergLights.Location = p_ledModules.Location;
            // Tab order is computed after the panels are repositioned, so it follows their final
            // positions.
            TabOrderManager setTabOrder = new TabOrderManager(this);
            setTabOrder.SetTabOrder();

            IntesisAnalytics.TrackScreen(Name);

            SetCustomTooltips();
            SetOEMResources();

            // Binary inputs are hidden purely by the OEM setting, independent of the protocol
            // feature flags below.
            if (!IntesisOem.DALIBinaryInputsEnabled)
            {
                p_binaryInputs.Visible = false;
            }

            // Called on every load regardless of EnableRtFeatures; any re-showing of those
            // controls has to happen elsewhere.
            HideRtFeaturesControls();
            // The 301/302 controls stay visible only when Enable301_302 was true before the form
            // loaded. It is false by default.
            if (!Enable301_302)
            {
                Hide301_302Controls();
            }

        }

        /// <summary>
        /// Applies the OEM corporate colour as the selection colour of both group grids.
        /// </summary>
        private void SetOEMResources()
        {
            // In Windows Forms, RowsDefaultCellStyle takes precedence over DefaultCellStyle for
            // row cells. Setting both keeps the selection colour the same whichever style a cell
            // resolves to.
            dgv_groupContained.RowsDefaultCellStyle.SelectionBackColor = IntesisOem.CorporativeColor;
            dgv_groupContained.DefaultCellStyle.SelectionBackColor = IntesisOem.CorporativeColor;
            dgv_groupNonContained.RowsDefaultCellStyle.SelectionBackColor = IntesisOem.CorporativeColor;
            dgv_groupNonContained.DefaultCellStyle.SelectionBackColor = IntesisOem.CorporativeColor;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this reads the OEM colour at
        /// construction time. It does not follow later changes to CorporativeColor.
        /// </summary>
        private Color intesisGreen = IntesisOem.CorporativeColor;

        /// <summary>
        /// Builds the communication helper before InitializeComponent, so it exists before any
        /// designer-wired handler can run. Enable301_302 and EnableRtFeatures are still at their
        /// default of false here, because nothing has set them yet. Later values reach the helper
        /// only through SetEnable301_302 and SetEnableRtFeatures.
        /// </summary>
        public frmExternalDali(int portsCount)
        {
            this.portsCount = portsCount;
            // _mComm is passed as it stands when the form is constructed; nothing in this class
            // assigns it before this call.
            this._daliComm = new DaliComm(_mComm, DaliPortType.A, Enable301_302, EnableRtFeatures);
            InitializeComponent();
        }

        /// <summary>
        /// Use this rather than setting Enable301_302 directly. The property setter alone changes
        /// the form's flag but does not reach _daliComm, so the two would disagree.
        /// </summary>
        public void SetEnable301_302(bool enable)
        {
            // Takes effect on the visible controls only if set before Load runs. Load is the only
            // place here that hides the 301/302 controls, and it checks this flag once.
            Enable301_302 = enable;
             _daliComm.SetEnable301_302(enable);
        }

        /// <summary>
        /// Use this rather than setting EnableRtFeatures directly, so the form flag and _daliComm
        /// stay in step.
        /// </summary>
        public void SetEnableRtFeatures(bool enable)
        {
            EnableRtFeatures = enable;
            _daliComm.SetEnableRtFeatures(enable);
        }

        /// <summary>
        /// Shows or hides the whole fail-safe panel. Its child controls keep their values while
        /// hidden.
        /// </summary>
        internal void SetFailsafeEnabled(bool enabled)
        {
            p_failSafeOperation.Visible = enabled;
        }
    }
}
