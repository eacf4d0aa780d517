/*
 * Holds the state and designer controls of a Windows Forms dialog for external DALI configuration.
 * That state covers port, area and tree-node lists, ECG, input-device, instance, group and colour
 * controls, and a DaliComm helper that the constructor builds for port type A. Use it in this
 * order: construct it with the port count, call SetEnable301_302 and SetEnableRtFeatures so the
 * form's flags and _daliComm agree, then show it. Load reads Enable301_302 once, and it also
 * stacks the three ECG-type panels, computes tab order and applies OEM colours. After
 * construction, SetFailsafeEnabled can toggle the fail-safe panel at any time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelroTor;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {

        /// <summary>
        /// It has no initializer and the constructor does not create it, so it stays null until
        /// some other code assigns it. Code that walks this list must not assume it exists just
        /// because the form was constructed.
        /// </summary>
        private List<DaliPort> _portList;

        /// <summary>
        /// Like _portList, it has no initializer and the constructor does not assign it, so its
        /// value is null until it is set after construction.
        /// </summary>
        private List<DaliArea> _areaList;

        /// <summary>
        /// Also left null by the constructor, so it has to be assigned before anything enumerates
        /// it.
        /// </summary>
        private List<NodeTreeView> _nodeList;

        /// <summary>
        /// The constructor passes this reference to DaliComm once. Assigning a different object to
        /// this field later does not change the object _daliComm already received, because C#
        /// passes the reference by value at that call.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// It is created once in the constructor, before InitializeComponent, and it is fixed to
        /// DaliPortType.A. SetEnable301_302 and SetEnableRtFeatures forward their flags to it.
        /// Assigning the form's properties directly does not.
        /// </summary>
        private DaliComm _daliComm;

        /// <summary>
        /// It is copied from the constructor argument without any range check. A value of zero or a
        /// negative value is stored as given.
        /// </summary>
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
        /// <summary>
        /// For example, port B's input-device branch sits at index path 1 then 1, and port A's ECG
        /// branch sits at 0 then 0.
        /// </summary>
        private const int NODE_PORT_B = 1;
        private const int NODE_ECG = 0;
        private const int NODE_INPUTDEV = 1;
        /// <summary>
        /// Upper bounds per port: 64 ECGs and 64 input devices.
        /// </summary>
        private const int MAX_ECG = 64;
        /// <summary>
        /// Both limits are 64 because a DALI bus gives control gear and control devices each their
        /// own short-address space, numbered 0 to 63.
        /// </summary>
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
        /// <summary>
        /// Load places this panel, p_emergLights and p_ledModules on the same spot. If more than
        /// one of them is Visible at once, the control higher in z-order covers the others. Code
        /// that switches between them must therefore hide the two that are not wanted.
        /// </summary>
        private CustomPanel p_fluorescent;
        private NumericBoxEx nb_ecgBurnTime;
        private CustomPanel p_emergLights;
        private NumericBoxEx nb_ecgEmergLevel;
        private NumericBoxEx nb_ecgTestExecutionTout;
        private NumericBoxEx nb_ecgFunctionTest;
        private NumericBoxEx nb_ecgDurationTest;
        private NumericBoxEx nb_ecgProlongTime;
        /// <summary>
        /// This panel keeps its designer position, and the other two ECG-type panels are moved onto
        /// it in Load. Moving this panel in the designer therefore moves all three.
        /// </summary>
        private CustomPanel p_ledModules;
        /// <summary>
        /// Public fields such as this combo box can be read or reassigned from outside the form.
        /// Reassigning the field does not replace the control instance that is already in the
        /// form's Controls collection.
        /// </summary>
        public ComboBoxEx cb_ecgType;
        public ComboBoxEx cb_ecgFadeTime;
        public ComboBoxEx cb_ecgFadeRate;
        public ComboBoxEx cb_ecgDimmingCurve;
        protected internal Panel p_group;
        /// <summary>
        /// SetOEMResources overwrites the selection background of both group grids during Load. A
        /// selection colour set for them in the designer therefore does not survive the first
        /// showing.
        /// </summary>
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
        /// <summary>
        /// Load can set this panel to hidden but never sets it to visible. When the OEM flag allows
        /// binary inputs, the panel keeps whatever Visible value the designer gave it.
        /// </summary>
        protected internal Panel p_binaryInputs;
        private JalvirixButton b_manageBI;
        private JalvirixLabel metroLabel2;
        protected internal Panel panel5;
        private JalvirixLabel metroLabel1;
        private JalvirixLabel metroLabel3;
        protected internal Panel p_devParams;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// SetFailsafeEnabled shows or hides this panel. Load leaves it untouched, so the panel
        /// starts with its designer visibility.
        /// </summary>
        protected internal Panel p_failSafeOperation;
        private NumericBoxEx nb_failsafeLevel;
        protected internal Panel panel13;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel metroLabel8;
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
        private JalvirixLabel label11;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel label4;
        private JalvirixLabel label3;
        private JalvirixLabel label2;
        private JalvirixLabel label1;
        private JalvirixLabel label21;
        private JalvirixLabel label15;
        private JalvirixTextBox tb_ecgName;
        private JalvirixLabel label8;
        private JalvirixLabel label7;
        private JalvirixRadioButton rb_autoBurnInOFF;
        private JalvirixRadioButton rb_autoBurnInON;
        private JalvirixRadioButton rb_ecgAutoTestDisabled;
        private JalvirixRadioButton rb_ecgAutoTestEnabled;
        private JalvirixLabel label19;
        private JalvirixLabel label18;
        private JalvirixLabel label17;
        private JalvirixLabel label13;
        private JalvirixLabel label12;
        private JalvirixLabel label10;
        private JalvirixLabel label9;
        private JalvirixLabel label20;
        private JalvirixLabel label14;
        private JalvirixLabel label23;
        private JalvirixLabel label24;
        private JalvirixLabel label25;
        private JalvirixLabel label26;
        private JalvirixLabel label27;
        private JalvirixLabel label28;
        private JalvirixCheckBox cb_updateOnInit;
        private JalvirixButton b_addECG;
        private JalvirixButton b_scanDALI;
        private JalvirixLabel label35;
        private JalvirixButton b_ecgDelete;
        private JalvirixLabel label38;
        private JalvirixTextBox tb_groupName;
        private JalvirixLabel label37;
        private JalvirixLabel label36;
        private JalvirixButton b_groupRemoveECG;
        private JalvirixButton b_groupAddECG;
        private JalvirixButton metroButton2;
        private JalvirixLabel label39;
        private JalvirixButton b_ecgGroups;
        private JalvirixButton b_manageScenes;
        private JalvirixLabel label41;
        private JalvirixButton b_ecgScenes;
        private JalvirixLabel label43;
        private JalvirixLabel label44;
        private JalvirixLabel l_shrtAddress;
        private JalvirixCheckBox cb_failLvlDisabled;
        private JalvirixCheckBox cb_pwrOnDisabled;
        private JalvirixRadioButton rb_emgLevelNo;
        private JalvirixRadioButton rb_emgLevelYes;
        private JalvirixLabel label30;
        private JalvirixLabel lbl_warningCommissioning;
        private JalvirixButton b_manageGroups;
        private JalvirixLabel label32;
        private JalvirixLabel label33;
        private JalvirixTextBox tb_ecgPhysMinLvl;
        private JalvirixLabel label34;
        private JalvirixLabel label45;
        private JalvirixLabel label40;
        private JalvirixTextBox tb_ecgMaxEmgLvl;
        private JalvirixTextBox tb_ecgMinEmgLvl;
        private JalvirixTextBox tb_ecgMinFastFadeTime;
        private JalvirixLabel label46;
        private JalvirixLabel label47;
        private JalvirixLabel label48;
        private JalvirixLabel label55;
        private JalvirixLabel label54;
        private JalvirixLabel label53;
        private JalvirixLabel label52;
        private JalvirixLabel label51;
        private JalvirixLabel label50;
        private JalvirixLabel label49;
        private JalvirixLabel label63;
        private JalvirixLabel label62;
        private JalvirixLabel label61;
        private JalvirixLabel label58;
        private JalvirixLabel label57;
        private JalvirixLabel label60;
        private JalvirixLabel label59;
        private JalvirixLabel label56;
        private JalvirixLabel label68;
        private JalvirixLabel l_dalicomissioning;
        private JalvirixLabel l_portDescription;
        private JalvirixLabel label42;
        private JalvirixCheckBox cb_powerBus;
        private JalvirixLabel metroLabel6;
        private JalvirixLabel metroLabel4;
        private JalvirixCheckBox cb_enableFailsafe;
        private JalvirixLabel metroLabel7;
        private JalvirixButton b_ecgClone;
        private JalvirixLabel metroLabel9;
        private JalvirixLabel metroLabel23;
        private JalvirixLabel metroLabel10;
        private JalvirixLabel metroLabel11;
        private JalvirixButton b_addInputDevice;
        private JalvirixButton b_inputDeviceClone;
        private JalvirixLabel metroLabel12;
        private JalvirixLabel l_inputDeviceSA;
        private JalvirixLabel metroLabel53;
        private JalvirixLabel metroLabel17;
        private JalvirixLabel metroLabel60;
        private JalvirixLabel metroLabel61;
        private JalvirixTextBox tb_inputDeviceDescription;
        private JalvirixButton b_inputDeviceDelete;
        private JalvirixLabel metroLabel14;
        private JalvirixLabel metroLabel13;
        private JalvirixButton b_addInstance;
        private JalvirixLabel metroLabel27;
        private JalvirixButton b_instanceClone;
        private JalvirixLabel metroLabel38;
        private JalvirixLabel metroLabel39;
        private JalvirixButton b_instanceDelete;
        private JalvirixRadioButton rb_instActiveNo;
        private JalvirixRadioButton rb_instActiveYes;
        private JalvirixRadioButton rb_instOccEvOccupiedNo;
        private JalvirixRadioButton rb_instOccEvOccupiedYes;
        private JalvirixLabel metroLabel15;
        private JalvirixLabel metroLabel20;
        private JalvirixRadioButton rb_instOccEvNoMovNo;
        private JalvirixRadioButton rb_instOccEvNoMovYes;
        private JalvirixLabel metroLabel19;
        private JalvirixRadioButton rb_instOccEvMovNo;
        private JalvirixRadioButton rb_instOccEvMovYes;
        private JalvirixLabel metroLabel18;
        private JalvirixRadioButton rb_instOccEvRepeatNo;
        private JalvirixRadioButton rb_instOccEvRepeatYes;
        private JalvirixLabel metroLabel16;
        private JalvirixRadioButton rb_instOccEvVacantNo;
        private JalvirixRadioButton rb_instOccEvVacantYes;
        private JalvirixLabel metroLabel25;
        private JalvirixLabel metroLabel24;
        private JalvirixLabel metroLabel22;
        private JalvirixLabel metroLabel21;
        private JalvirixRadioButton rb_instLightEvIllumNo;
        private JalvirixRadioButton rb_instLightEvIllumYes;
        private JalvirixLabel metroLabel26;
        private JalvirixLabel metroLabel31;
        private JalvirixLabel metroLabel32;
        private JalvirixLabel metroLabel33;
        private JalvirixLabel metroLabel34;
        private JalvirixLabel metroLabel29;
        private JalvirixLabel metroLabel42;
        private JalvirixRadioButton rb_instModeBoth;
        private JalvirixRadioButton rb_instModePolling;
        private JalvirixRadioButton rb_instModeEvent;
        private JalvirixLabel metroLabel30;
        public ComboBoxEx cb_ecgFastFadeTRange;
        private JalvirixLabel l_instanceResolution;
        private JalvirixLabel metroLabel40;
        private JalvirixCheckBox cb_instOccReporttimeDis;
        private JalvirixCheckBox cb_instOccHoldtimeDis;
        private JalvirixLabel metroLabel43;
        private JalvirixLabel metroLabel41;
        private JalvirixLabel metroLabel37;
        private JalvirixCheckBox cb_instLightReporttimeDis;
        private JalvirixLabel metroLabel45;
        private JalvirixLabel metroLabel44;
        private JalvirixLabel metroLabel47;
        private FlowLayoutPanel flowLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel7;
        private JalvirixLabel metroLabel46;
        private JalvirixButton b_instLightCalibration;
        private NumericBoxEx nb_timeInterFrame;
        private JalvirixLabel metroLabel48;
        private JalvirixLabel metroLabel49;
        private Panel p_applicationController;
        protected internal Panel panel32;
        private JalvirixLabel lbl_appController;
        private JalvirixButton b_applicationController;
        private JalvirixLabel lbl_titleAppController;
        private Panel p_instanceAbsInput;
        protected internal Panel panel37;
        private JalvirixLabel intesisLabel2;
        private Panel p_instancePushButton;
        protected internal Panel panel35;
        private JalvirixLabel intesisLabel1;
        private FlowLayoutPanel flowLayoutPanel8;
        private Panel p_bmsPushButton;
        private JalvirixRadioButton rb_eventBitfield;
        private JalvirixRadioButton rb_inputValue;
        private JalvirixLabel intesisLabel3;
        private Panel p_bmsAbsInput;
        private JalvirixRadioButton rb_absValue;
        private JalvirixLabel intesisLabel4;
        private JalvirixRadioButton rb_percentage;
        private Panel p_bmsBitEvent;
        private JalvirixLabel intesisLabel5;
        private JalvirixLabel intesisLabel6;
        private NumericBoxEx nb_eventTime;
        private JalvirixLabel intesisLabel10;
        private JalvirixLabel intesisLabel11;
        private NumericBoxEx nb_instAbsDeadTime;
        private JalvirixLabel intesisLabel8;
        private JalvirixLabel intesisLabel9;
        private NumericBoxEx nb_instAbsReportTime;
        private JalvirixLabel intesisLabel7;
        private JalvirixRadioButton rb_instAbsEvPosNo;
        private JalvirixRadioButton rb_instAbsEvPosYes;
        private FlowLayoutPanel flowLayoutPanel9;
        protected internal Panel panel30;
        private JalvirixLabel intesisLabel12;
        private JalvirixRadioButton rb_instPushEvButRelNo;
        private JalvirixRadioButton rb_instPushEvButRelYes;
        protected internal Panel panel36;
        private JalvirixLabel intesisLabel13;
        private JalvirixRadioButton rb_instPushEvButPressNo;
        private JalvirixRadioButton rb_instPushEvButPressYes;
        protected internal Panel panel38;
        private JalvirixLabel intesisLabel14;
        private JalvirixRadioButton rb_instPushEvShortPressNo;
        private JalvirixRadioButton rb_instPushEvShortPressYes;
        protected internal Panel panel39;
        private JalvirixLabel intesisLabel15;
        private JalvirixRadioButton rb_instPushEvDblPressNo;
        private JalvirixRadioButton rb_instPushEvDblPressYes;
        protected internal Panel panel40;
        private JalvirixLabel intesisLabel16;
        private JalvirixRadioButton rb_instPushEvLngPressStartNo;
        private JalvirixRadioButton rb_instPushEvLngPressStartYes;
        protected internal Panel panel41;
        private JalvirixLabel intesisLabel17;
        private JalvirixRadioButton rb_instPushEvLngPressRptNo;
        private JalvirixRadioButton rb_instPushEvLngPressRptYes;
        protected internal Panel panel42;
        private JalvirixLabel intesisLabel18;
        private JalvirixRadioButton rb_instPushEvPressStopNo;
        private JalvirixRadioButton rb_instPushEvPressStopYes;
        protected internal Panel panel43;
        private JalvirixLabel intesisLabel19;
        private JalvirixRadioButton rb_instPushEvStuckNo;
        private JalvirixRadioButton rb_instPushEvStuckYes;
        private Panel panel44;
        private JalvirixLabel intesisLabel20;
        private JalvirixLabel intesisLabel21;
        private NumericBoxEx nb_shortTime;
        private Panel panel45;
        private JalvirixLabel intesisLabel22;
        private JalvirixLabel intesisLabel23;
        private NumericBoxEx nb_doubleTime;
        private Panel panel46;
        private JalvirixLabel intesisLabel24;
        private JalvirixLabel intesisLabel25;
        private NumericBoxEx nb_repeatTime;
        private Panel panel47;
        private JalvirixLabel intesisLabel26;
        private JalvirixLabel intesisLabel27;
        private NumericBoxEx nb_stuckTime;
        private Panel p_inputDevLocalConfig;
        protected internal Panel panel49;
        private JalvirixLabel intesisLabel28;
        private JalvirixButton b_appControllerAll;
        private JalvirixLabel intesisLabel29;
        private Panel panel50;
        private JalvirixLabel intesisLabel30;
        private JalvirixLabel intesisLabel31;
        private Panel panel51;
        private JalvirixLabel intesisLabel32;
        private JalvirixLabel intesisLabel33;
        private FlowLayoutPanel p_instance;
        private Panel panel52;
        private JalvirixLabel l_instanceNumber;
        private JalvirixLabel metroLabel58;
        protected internal Panel panel20;
        private JalvirixLabel metroLabel28;
        private JalvirixLabel metroLabel36;
        public ComboBoxEx cb_instanceType;
        private JalvirixLabel lb_shortTimeMin;
        private JalvirixLabel lb_doubleTimeMin;
        private JalvirixLabel intesisLabel34;
        private JalvirixTextBox tb_instanceName;
        private JalvirixButton b_inputDeviceCopy;
        private JalvirixLabel intesisLabel35;
        private JalvirixLabel intesisLabel36;
        private JalvirixButton b_instanceCopy;
        private JalvirixLabel intesisLabel39;
        private JalvirixLabel intesisLabel38;
        protected internal Panel panel48;
        private JalvirixLabel intesisLabel37;
        private TextBox tb_systemFailColour;
        private TextBox tb_colourPowerOn;
        private PictureBox pb_powerOnColour;
        private JalvirixLabel intesisLabel47;
        private JalvirixLabel intesisLabel46;
        private JalvirixLabel intesisLabel52;
        private JalvirixLabel intesisLabel53;
        private JalvirixLabel intesisLabel58;
        private JalvirixLabel intesisLabel57;
        private JalvirixLabel intesisLabel56;
        private JalvirixLabel intesisLabel55;
        private NumericBoxEx nb_maxColourRange;
        private NumericBoxEx nb_MinColourRange;
        private NumericBoxEx nb_systemFailColour;
        private NumericBoxEx nb_powerOnColour;
        private PictureBox pb_systemFailColour;
        private Panel p_dimmingCurve;
        private ComboBoxEx cb_dimmCurve;
        private Panel p_colorType;
        private JalvirixLabel intesisLabel69;
        public ComboBoxEx cb_colorType;
        private TableLayoutPanel p_ecgColour;
        private Panel panel23;
        private Panel p_colourRGB;
        private Panel p_colorTemp;
        private JalvirixLabel intesisLabel48;
        private JalvirixLabel intesisLabel49;
        private NumericBoxEx nb_transitionTime;
        private Panel p_colorCommon;
        private Panel panel53;
        private JalvirixRadioButton rb_powerOnColour;
        private JalvirixRadioButton rb_powerOnLastValueColour;
        private JalvirixLabel intesisLabel43;
        private Panel panel54;
        private JalvirixRadioButton rb_transactionsInactiveColour;
        private JalvirixRadioButton rb_transactionsActiveColour;
        private JalvirixLabel intesisLabel44;
        private JalvirixButton b_areaConfig;
        private JalvirixRadioButton rb_groupConfig;
        private JalvirixRadioButton rb_areaConfig;
        private JalvirixRadioButton rb_managedByBMS;
        private JalvirixRadioButton rb_localManagement;
        private JalvirixLabel intesisLabel42;
        private JalvirixLabel intesisLabel41;
        private JalvirixLabel intesisLabel40;
        private Panel p_localConfig;
        private Panel p_deviceControl;
        private JalvirixLabel intesisLabel45;
        private Panel p_AdditionalDevices;
        private JalvirixLabel intesisLabel50;
        private JalvirixButton b_additionalDevices;
        private JalvirixLabel l_additionalTypesSupported;
        private Panel p_configArea;
        private JalvirixLabel intesisLabel54;
        private NumericBoxEx nb_timeBetweenPollCycles;
        private JalvirixLabel intesisLabel51;
        private JalvirixButton b_fastFadeInfo;
        private JalvirixCheckBox cb_instAbsReportTimeDis;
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
        /// <summary>
        /// InitializePorts and UpdatePorts use plain EventHandler, so subscribers receive no
        /// MyEventArgs payload and cannot tell which port or item triggered them. Every other event
        /// here carries MyEventArgs.
        /// </summary>
        public event EventHandler InitializePorts;
        public event EventHandler UpdatePorts;
        public event EventHandler<MyEventArgs> InitializeSinglePort;
        public event EventHandler<MyEventArgs> FailSignalModeChanged;
        public event EventHandler<MyEventArgs> ModifyECG;
        public event EventHandler<MyEventArgs> ModifyInstance;
        public event EventHandler<MyEventArgs> ModifyPort;
        public event EventHandler<MyEventArgs> StopUpdate;

        /// <summary>
        /// This public auto-property is a separate member from the private automaticCheckingNode
        /// field. Setting one does not change the other, and both start false.
        /// </summary>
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
            // The panels are moved at run time rather than in the designer. At design time they
            // still appear side by side, but on screen they share p_ledModules' position.
            p_emergLights.Location = p_ledModules.Location;
            // Tab order is computed after the panels are repositioned, so it follows their final
            // positions.
            TabOrderManager setTabOrder = new TabOrderManager(this);
            // SetTabOrder is called once here. Controls that are shown, hidden or moved after Load
            // are not re-ordered by this call.
            setTabOrder.SetTabOrder();

            // This reports the form's Name property, not its type. Changing the form's Name in the
            // designer changes the screen name that analytics records.
            JalvirixAnalytics.TrackScreen(Name);

            SetCustomTooltips();
            SetOEMResources();

            // Binary inputs are hidden purely by the OEM setting, independent of the protocol
            // feature flags below.
            if (!JalvirixOem.DALIBinaryInputsEnabled)
            {
                // Only the panel's Visible flag is changed here. Its child controls keep their
                // values and stay reachable through their fields.
                p_binaryInputs.Visible = false;
            }

            // Called on every load regardless of EnableRtFeatures; any re-showing of those
            // controls has to happen elsewhere.
            HideRtFeaturesControls();
            // The 301/302 controls stay visible only when Enable301_302 was true before the form
            // loaded. It is false by default.
            if (!Enable301_302)
            {
                // Because this check runs once inside Load, calling SetEnable301_302 with true
                // after the form has loaded does not bring back controls that were already hidden
                // here.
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
            dgv_groupContained.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_groupContained.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_groupNonContained.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            // For example, if CorporativeColor is a given green, all four style objects get that
            // same green. A selected row looks identical in either grid, whichever of the two
            // styles the cell takes its colour from.
            dgv_groupNonContained.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this reads the OEM colour at
        /// construction time. It does not follow later changes to CorporativeColor.
        /// </summary>
        private Color intesisGreen = JalvirixOem.CorporativeColor;

        /// <summary>
        /// Builds the communication helper before InitializeComponent, so it exists before any
        /// designer-wired handler can run. Enable301_302 and EnableRtFeatures are still at their
        /// default of false here, because nothing has set them yet. Later values reach the helper
        /// only through SetEnable301_302 and SetEnableRtFeatures.
        /// </summary>
        public frmExternalDali(int portsCount)
        {
            // The count is stored before DaliComm is created and before InitializeComponent runs,
            // so it is already set when any designer-wired handler fires.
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
             // The form's flag is written first and the helper second. If the helper call throws,
             // the form keeps the new value while _daliComm keeps the old one, and the two flags
             // then disagree.
             _daliComm.SetEnable301_302(enable);
        }

        /// <summary>
        /// Use this rather than setting EnableRtFeatures directly, so the form flag and _daliComm
        /// stay in step.
        /// </summary>
        public void SetEnableRtFeatures(bool enable)
        {
            EnableRtFeatures = enable;
            // This follows the same order as SetEnable301_302: form flag first, then _daliComm. An
            // exception in the second call leaves the two out of step.
            _daliComm.SetEnableRtFeatures(enable);
        }

        /// <summary>
        /// Shows or hides the whole fail-safe panel. Its child controls keep their values while
        /// hidden.
        /// </summary>
        internal void SetFailsafeEnabled(bool enabled)
        {
            // This only sets Visible, so calling it again with the same value has no further
            // effect. Anything inside the panel, such as nb_failsafeLevel, cb_enableFailsafe and
            // cb_failSignalMode, keeps its current value either way.
            p_failSafeOperation.Visible = enabled;
        }
    }
}
