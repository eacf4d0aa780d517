/*
 * Sets up and runs the application's main window: fields for the connection, project, discovery,
 * diagnostics and firmware-list state, the start-up sequence, and helpers that move control
 * updates onto the UI thread. The constructor can show a splash form on its own thread, reads the
 * config and language, picks a browser control from a registry check and a trial WebView2 form,
 * and builds and styles the controls. It defers any command-line project open to the Load event,
 * waits for the splash thread to close, refreshes NPS registry values, and starts a foreground
 * thread that fetches firmware data. Two flag pairs are shared across threads:
 * closeLoadingThread/closedLoadingThread form a request-and-confirm handshake with the splash
 * thread, and apiManagerFinishedThread reports that the API thread has ended, whatever the
 * outcome. Worker code changes controls through the cross-thread helpers, each of which re-invokes
 * itself on the UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Forms;
using QuameTix.Forms.FindAndReplace;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using QuameTix.Properties;
using SelroTor;
using LorriVia;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using Microsoft.Win32;
using Ookii.Dialogs.WinForms;
using WeifenLuo.WinFormsUI.Docking;
using Timer = System.Timers.Timer;

namespace QuameTix;

/// <summary>
/// Main form of the application
/// </summary>
public partial class frmMain : MetroForm
{
    private const int ELAPSED_TIME_DIAGS = 30000;

    /// <summary>
    /// Created, shown, pumped and closed only on the thread LoadingFormThread runs on; nothing on
    /// the UI thread touches it.
    /// </summary>
    private frmLoadingStart waitForm;

    #region forms

    /// <summary>
    /// Frmae of Send/Receive of SingleFile, depends on stys
    /// </summary>
    private frmSendSingle sendReceiveFormSingle;

    /// <summary>
    /// Frmae of Send/Receive of MULTIPLE File, depends on stys
    /// </summary>
    private frmSendMulti sendReceiveFormMultipe;

    #endregion

    /// <summary>
    /// Used only when isEdgeInstalled is false; InitializeWebBrowser embeds it in
    /// splitContainerMain.Panel2.
    /// </summary>
    private frmWebBrowser _frmWebBrowser;

    /// <summary>
    /// Used only when isEdgeInstalled is true; embedded in splitContainerMain.Panel2 in place of
    /// the classic browser form.
    /// </summary>
    private frmWebView2 _frmWebview2;

    private frmWiringDiagrams _frmWiringDiagrams;

    private bool isDebugMode;

    /// <summary>
    /// True only when the EdgeUpdate clients registry key exists and constructing a trial
    /// frmWebView2 did not throw; InitializeWebBrowser uses it to choose which browser form to
    /// embed.
    /// </summary>
    private bool isEdgeInstalled;

    /// <summary>
    /// Static pass-through to the native helper; the constructor calls it once, after the tab
    /// images are set.
    /// </summary>
    public static void DisableProcessWindowsGhosting()
    {
        NativeMethods._disableProcessWindowsGhosting();
    }

    #region Global Vars used as flags

    /// <summary>
    ///     Set to true when the current project needs to be saved.
    /// </summary>
    public bool NeedSave { get; set; }

    /// <summary>
    ///     True if the current project is new and has not been saved.
    /// </summary>
    public bool IsNewProject { get; set; }

    /// <summary>
    ///     the maximum size of the file, depends on the
    /// </summary>
    private const int MAX_ZIPLENGHT = 4194304;

    /// <summary>
    ///     If the project is being compresed on Export menu option to app version 4
    /// </summary>
    public bool Compressed { get; set; }

    /// <summary>
    ///     the bytes counter are being updated while send o received server
    /// </summary>
    [DefaultValue(0)]
    public int TotalBytesForSend { get; set; }

    /// <summary>
    ///     the bytes counter are being updated while send or received server
    /// </summary>
    [DefaultValue(0)]
    public int TotalBytesRec { get; set; }

    /// <summary>
    ///     To stop filling the list of discovered devices
    /// </summary>
    public bool StopDiscover { get; set; }

    /// <summary>
    ///     If the current project is password protected.
    /// </summary>
    public bool ProjectProtected { get; set; }

    /// <summary>
    ///     If the project is password protected, this is the password.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    ///     To dedect server data is updating with actual indice on symbol
    /// </summary>
    public bool IsSwapping { get; set; }
    #endregion

    #region Member vars

    /// <summary>
    /// 12000 ms is 12 s, six times the 2 s allowed on a serial link.
    /// </summary>
    private const int CONNECTION_TIMEOUT_TCP = 12000; //ms
                                                      // If you get out of buffer sequence errors increase this value a bit.
    private const int CONNECTION_TIMEOUT_SERIAL = 2000; //ms


    private const int MAX_SIGNALS_TABLE = 5000;

    // For connection, communication and file loading/saving
    private const int BAUDRATE_V6 = 115200;
    private const int BAUDRATE_RT = 460800;
    private const string CONNECT_STRING = "INFO:END"; //Wait for this string until connected

    private string deviceInfo = "";

    private JalvirixAnalytics4 _jalvirixAnalytics4;

    private List<PasswordBlock> listDevicesToBlock = new List<PasswordBlock>();

    private SHICP shicpDiscover = new SHICP();
    /// <summary>
    /// Set to AppMode.IDLE in the constructor before any control is created.
    /// </summary>
    private AppMode appMode;
    private SelroTor.V6CommObject _mComm;
    private JalvirixServer mServer;
    private SelroTorLog mLog;
    private JalvirixConfig mConfig;
    private IntesisProject mProject;
    private string templateProjectPath;
    private string saveProjectPath;
    private string saveFileName;
    private List<DiscoveredDevice> _discoveredDevices;
    #endregion
    #region Threads

    private Thread connectionTimeout;

    private Thread discoverThread;

    #endregion

    #region Diags panels

    private frmDiagnosticConsole _frmDiagnosticConsole;
    private frmDiagnosticInternal _frmDiagnosticInternal;
    private frmDiagnosticExternal _frmDiagnosticExternal;
    private frmDiagnosticSignals _frmDiagnosticSignals;
    private frmDiagnosticBox _frmDiagnosticBox;

    #endregion

    #region tabpages refs to OEM/MAPS ver

    private TabPage extraTabPage;
    private TabPage externalTabPage;

    private frmGatewaySelector _frmWizard;

    private QuameTix.Forms.FindAndReplace.frmSearch _frmSearch;
    private frmDiscover _frmDiscover;
    /// <summary>
    /// The alias makes this a System.Timers.Timer, whose Elapsed event runs on a thread-pool thread
    /// unless a SynchronizingObject is set, so any control change it makes needs the cross-thread
    /// helpers.
    /// </summary>
    private Timer diagsTimer;
    private bool isLoading = true;
    private bool isReadyForUpdate = true;
    private Mutex connectMutex = new Mutex();
    private bool connectBool = true; //Thread needs a trick to sync
    private DiscoveredDevice ConnectedDevice;
    private bool sendMutex;

    private bool isLoadingIboxConfig;

    private List<XmlColumn> internalColumns;
    private List<XmlColumn> externalColumns;
    private List<XmlColumn> extraColumns;
    private bool forceStopUpdate;
    private int _threadsWaiting;
    /// <summary>
    /// Created in the constructor rather than here, next to the other objects built at start-up.
    /// </summary>
    private Mutex _loadSignalsMutex;

    private int currentRowIndex = -1;
    private int currentColIndex = -1;

    private bool _hideDisabledSignals;

    #endregion

    #region GW API Manager

    /// <summary>
    /// Created at the end of the constructor, just before StartApiManager, because the API thread
    /// calls it as soon as it starts.
    /// </summary>
    private GwManager gwApiManager;
    private Thread gwApiThread;
    /// <summary>
    /// Cleared just before the API thread starts and set in that thread's finally block, so it
    /// turns true on success, on a false result and on an exception alike.
    /// </summary>
    private bool apiManagerFinishedThread;

    #endregion

    #region Loading logo

    /// <summary>
    /// Runs LoadingFormThread; started by LaunchLoadingForm, and its end is awaited by
    /// StopLoadingForm.
    /// </summary>
    private Thread loadingThread;
    /// <summary>
    /// Written by the UI thread in StopLoadingForm and polled every 10 ms by the splash thread as
    /// its request to close.
    /// </summary>
    private bool closeLoadingThread;
    /// <summary>
    /// Written by the splash thread only after the splash form's Close returns; StopLoadingForm
    /// spins until it turns true.
    /// </summary>
    private bool closedLoadingThread;

    #endregion

    #region timer for subconnect

    /// <summary>
    /// Also a System.Timers.Timer through the alias, so its Elapsed handler runs off the UI thread
    /// unless a SynchronizingObject is set.
    /// </summary>
    private Timer subConnectTimer;

    #endregion

    #region List to manage colors on error

    private List<Control> highlightedControls;
    private DataGridViewSelectedCellCollection selected;

    /// <summary>
    /// Resolved once per form instance through reflection on a non-public instance method;
    /// GetMethod returns null if Control has no such method.
    /// </summary>
    private readonly MethodInfo onValidating =
        typeof(Control).GetMethod("NotifyValidating", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Same lookup for the non-public OnValidated; it holds null if the method cannot be found.
    /// </summary>
    private readonly MethodInfo onValidated =
        typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic);

    #endregion

    #region Designer's components

    private CustomControlTabTop ct_mainControlTab;
    private TabPage tp_mainTab;
    private TabPage tp_configTab;
    private TabPage tp_diagnosticTab;

    protected internal ImageList imageList1;
    protected internal PictureBox pictureBox5;

    private DockPanel p_diagnostic;
    private CustomTabControlLeft ct_configControlTab;
    protected internal TabPage tabPage3;
    protected internal TabPage tabPage7;

    private MyMenuStrip ms_generalMenu;
    private ToolStripMenuItem lINKBOXToolStripMenuItem;
    private ToolStripMenuItem projectToolStripMenuItem;
    private ToolStripMenuItem optionsToolStripMenuItem;
    private ToolStripMenuItem helpToolStripMenuItem;

    private PictureBox pictureBox6;
    private ToolStripMenuItem ts_newProject;
    private ToolStripMenuItem ts_load;
    private ToolStripMenuItem ts_save;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private ToolStripMenuItem userGuideToolStripMenuItem;
    private JalvirixRadioButton rb_connectionUSB;
    private JalvirixRadioButton rb_connectionIP;
    private JalvirixButton b_connect;
    private JalvirixButton b_disconnect;
    private TabPage tp_uploadDownload;
    public Panel p_configInternal;
    public Panel p_configExternal;
    private PictureBox pb_logoIntesis;
    private TransparentPanel p_welcomePanel;
    private LinkLabel link_LoadProject;
    private LinkLabel link_NewProject;
    private LinkLabel link_ConfigIpSettings;
    private SplitContainer splitContainerMain;
    private LinkLabel link_news;
    private LinkLabel link_donwloadProject;
    private TabPage tp_signalsTab;
    private JalvirixButton b_Check;
    private NumericBoxEx n_rowsAdd;
    private JalvirixButton b_insertMultipleRows;
    private JalvirixButton b_insertRow;
    private JalvirixButton b_deleteRow;
    private DataGridView dgv_signals;
    private TransparentPanel p_connected;
    private ToolStripMenuItem ts_saveAs;
    public MetroToolTip tt_common;
    public DataGridView dgv_deviceInfo;
    private SignalsPanel p_signals;
    private JalvirixButton b_wizardNext;
    private Button b_back;
    private MetroToolTip tt_signals;
    private TabPage tabPage2;
    private JalvirixButton b_moveDown;
    private JalvirixButton b_moveUp;
    private MetroFramework.Controls.MetroProgressSpinner mps_loading;
    private TransparentPanel p_welcomePanel2;
    private System.Windows.Forms.Timer t_clock;
    private IContainer components;
    private JalvirixLabel l_connected;
    private JalvirixLabel l_connectionPwd;
    private JalvirixLabel l_timeClock;
    private JalvirixLabel label3;
    private JalvirixLabel l_connectDevice;

    private JalvirixLabel label29;
    private JalvirixLabel label1;
    private JalvirixLabel l_subExternalName;
    private JalvirixLabel l_subInternalName;
    private MetroFramework.Controls.MetroProgressBar mpb_loadProject;
    private ToolStripMenuItem ts_projFolder;
    private ToolStripMenuItem ts_openLogFldr;
    private JalvirixCheckBox cb_signalsHideDisabled;
    private LinkLabel link_UpdateFirmware;
    private QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_connectionPwd;
    private ToolStripMenuItem arabBoolStripMenuItem1;
    private ToolStripMenuItem japaneseToolStripMenuItem;
    private ToolStripMenuItem italianoToolStripMenuItem;
    private ToolStripMenuItem ts_import;
    private ToolStripMenuItem ts_export;
    private JalvirixButton b_import;
    private ToolStripMenuItem languageToolStripMenuItem;
    private ToolStripMenuItem englishToolStripMenuItem;
    private ToolStripMenuItem españolToolStripMenuItem;
    private JalvirixButton b_export;
    private ToolStripMenuItem ts_close;
    private PictureBox b_shrink;
    private ToolStripMenuItem ts_firmware;
    private PictureBox b_signalsFontSize;
    private PictureBox b_subConnect;
    private FlickerFreeListBox lb_devices;
    private JalvirixButton b_refresh;
    private LinkLabel link_ImportV4;
    private Panel panel8;
    private JalvirixTextBox tb_connectionDevice;
    private LinkLabel link_recent5;
    private LinkLabel link_recent4;
    private LinkLabel link_recent3;
    private LinkLabel link_recent2;
    private LinkLabel link_recent1;
    private Panel panel2;
    private JalvirixLabel intesisLabel1;
    private LinkLabel link_language;
    private JalvirixButton b_signalsConfig;
    private ToolStripSeparator ts_separator1;
    private ToolStripMenuItem ts_updateProject;
    private ToolStripSeparator ts_separator2;
    private ToolStripMenuItem ts_findReplace;
    private DataGridViewTextBoxColumn ch_description;
    private DataGridViewTextBoxColumn ch_value;
    private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
    private ToolStripMenuItem chineseToolStripMenuItem;
    private ToolStripMenuItem rusoToolStripMenuItem;
    private ToolStripMenuItem francesToolStripMenuItem;
    private ToolStripMenuItem alemanToolStripMenuItem;
    private ToolStripMenuItem polacoToolStripMenuItem;
    private Splitter splitter2;
    private FlowLayoutPanel flowLayoutPanel1;
    private LinkLabel link_ImportUSB;
    private Panel panel5;
    private Panel panel9;
    private FlowLayoutPanel flp_startMenu;
    private FlowLayoutPanel fl_signals;
    private FlowLayoutPanel fl_specific_controls;
    private Panel p_moduleImport;
    private Panel p_moduleRecent;
    private Panel p_moduleStart;
    private Panel p_moduleNews;
    private TabPage tabPage5;
    public Panel p_configExtra;
    private JalvirixButton b_editConfigIpSettings;
    private JalvirixButton b_identifyHICP;
    private TableLayoutPanel tableLayoutPanel1;
    private JalvirixLabel l_started;
    private JalvirixLabel label19;
    private JalvirixLabel l_signalsCounter;
    private JalvirixLabel label27;
    private JalvirixLabel label31;
    private JalvirixLabel label28;
    private JalvirixLabel label32;
    private Panel p_configGeneral;
    private Panel panel1;
    private TableLayoutPanel tlp_connection;
    private JalvirixTextBox tb_projectName;
    private ToolStripMenuItem viewToolStripMenuItem;

    #endregion

    //
    // Form constructor
    //
    public frmMain(string[] args)
    {
        // The splash form starts on its own thread before anything else, so it can appear and
        // repaint while the rest of this constructor runs on the UI thread.
        if (JalvirixOem.LoadingFormAvailable)
        {
            LaunchLoadingForm();
        }

        SessionLog.WriteStartInfoToLog();
        // Pumps the messages queued on this thread so far before the long set-up below.
        Application.DoEvents();

        // Do a check first for the configuration file because if we don't do that,
        // the program will throw exceptions everywhere if the file doesn't exist.
        ProjectUtils.CheckConfigFile();

        // Initialize objects
        appMode = AppMode.IDLE;
        _loadSignalsMutex = new Mutex();
        ConnectedDevice = new DiscoveredDevice();

        // mConfig has to exist before the language load and before every later config read in this
        // constructor, such as the language check and the analytics settings.
        mConfig = new JalvirixConfig();
        LoadLanguageOnInit(); // all language setups on config file
        // Edge is assumed present only if the EdgeUpdate clients key exists; the trial
        // construction below can still clear the flag.
        isEdgeInstalled =
            CommonUtils.CheckIfRegistryExists(@"Software\Microsoft\EdgeUpdate\Clients");

        try
        {
            // The throwaway frmWebView2 is built only as a probe: if construction throws, the flag
            // is cleared and InitializeWebBrowser falls back to frmWebBrowser. The instance is not
            // kept.
            if (isEdgeInstalled)
            {
                frmWebView2 f = new frmWebView2();
            }
        }
        catch (Exception ex)
        {
            isEdgeInstalled = false;
            SessionLog.WriteError("WebView 2 is not installed:", ex);
        }

        // InitializeComponent has to run before InitializeWebBrowser, which sizes the browser form
        // from splitContainerMain.Panel2 and adds it to that panel.
        InitializeComponent();
        InitializeWebBrowser();

        internalColumns = new List<XmlColumn>();
        externalColumns = new List<XmlColumn>();
        extraColumns = new List<XmlColumn>();

        // Get the extra and external tab pages to modify their order.
        extraTabPage = ct_configControlTab.TabPages[3];
        // Relies on the designer order of the config tabs: index 2 is external and index 3 is
        // extra. With fewer than four pages the indexer throws.
        externalTabPage = ct_configControlTab.TabPages[2];

        // The OEM resources and properties are applied before the title is built, since the title
        // uses JalvirixOem.ApplicationName.
        SetOEMResources();
        SetOEMProperties();

        // Produces a title made of the application name, " - ", and the software version string.
        Text = JalvirixOem.ApplicationName + @" - " + VersioningUtils.GetSWVersionString(); //from OEM properties
        BorderStyle = MetroFormBorderStyle.None;
        ApplyBorderStyle();

        // Initialize Analytics
        InitializeAnalytics();
        // Set the custom renderer for the menu
        ms_generalMenu.Renderer = new MyToolStripProfessionalRenderer();
        // The log-folder entry is hidden by its control name.
        HideDropDownItem("ts_openLogFldr");

        // Fixes second level drop down menu to far away on project menu
        projectToolStripMenuItem.DropDown.AutoSize = false;

        //set languages menu

        SetLanguages();
        // Runs after SetLanguages; passes the Language key from the SW config section, with "en"
        // also passed in, so the menu check follows the stored setting.
        SetLanguageCheck(mConfig.GetConfigParam(@"Language", @"en", @"SW"));


        // DoubleBuffered is a protected property of Control, so it is set through reflection; with
        // double buffering the large grids repaint with less flicker. If the property were not
        // found, GetProperty would return null and SetValue would throw.
        dgv_signals.GetType()
            .GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(dgv_signals, true, null);
        dgv_deviceInfo.GetType()
            .GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(dgv_deviceInfo, true, null);

        isMaximized = 2; // set the windows to be maximized
        WindowState = FormWindowState.Maximized;

        SetCustomToolTips();
        // Starts the form's timer during construction; t_clock is the designer timer field, and
        // the start happens before the window is shown.
        StartTimer();

        // The general menu starts hidden.
        ms_generalMenu.Visible = false;
        // The numbers index the tab control's image list and do not follow tab order: main 0,
        // upload/download 1, config 2, diagnostic 3, signals 4.
        tp_mainTab.ImageIndex = 0;
        tp_configTab.ImageIndex = 2;
        tp_signalsTab.ImageIndex = 4;
        tp_uploadDownload.ImageIndex = 1;
        tp_diagnosticTab.ImageIndex = 3;
        DisableProcessWindowsGhosting();

        // Resizing is disabled first so that automatic sizing cannot undo the doubled height; for
        // example, a 20 px header becomes 40 px, with text drawn at the bottom.
        dgv_signals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dgv_signals.ColumnHeadersHeight = dgv_signals.ColumnHeadersHeight * 2;
        dgv_signals.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        //
        // Load a project if one is specified by the command line arguments
        //
        if (args.Length != 0)
        {
            // args[1] goes through Convert.ToBoolean, which accepts "true" or "false" in any case
            // and throws FormatException for anything else; nothing here catches that, so it
            // leaves the constructor.
            var close = false;
            if (args.Length > 1)
            {
                close = Convert.ToBoolean(args[1]);
            }

            // Both tests must pass: the file exists, and its lowercased path ends with
            // PROJECT_EXTENSION, so "C:\P\A.EXT" matches a lowercase extension.
            if (File.Exists(args[0]) && args[0].ToString().ToLower().EndsWith(PROJECT_EXTENSION))
            {
                // Opened once the window has its handle: opening a project invokes on the form.
                Load += (sender, e) => LoadProjectOnInit(args[0], close);
            }
            else
            {
                // On an unopenable argument only a warning is logged; the close flag is still
                // honoured below.
                SessionLog.WriteWarning(string.Format("Failed to open {0}", args[0]), ActionTypes.Project);
                if (close)
                {
                    // NeedSave is cleared first, so anything that checks it while the form closes
                    // finds nothing to save.
                    NeedSave = false;
                    // Closed once Load has returned, as an opened project is: closed here, the
                    // form was disposed before Application.Run showed it.
                    Load += (sender, e) => BeginInvoke(new Action(Close));
                }
            }
        }

        //Load user enabled analytics
        JalvirixAnalytics.LoadUserEnabledAnalytics(mConfig);


        //Set the users TabOrder for all controls
        TabOrderManager tom = new TabOrderManager(this);
        // Tab order is applied here and again in frmMain_Load.
        tom.SetTabOrder();

        if (JalvirixOem.LoadingFormAvailable)
        {
            // Blocks until the splash thread confirms the splash form is closed, then brings this
            // window forward.
            StopLoadingForm();
        }

        // Runs after the splash form is gone.
        LoadConfigParams();

        if (JalvirixOem.NpsAvailable)
        {
            // The NPS registry refresh runs only when the OEM settings enable it, and it runs
            // synchronously on the UI thread.
            SetSoftwareId();
        }

        // Created before StartApiManager because ApiManagerThread calls GetFirmwaresFromApi on it
        // immediately.
        gwApiManager = new GwManager();
        StartApiManager();
    }

    /// <summary>
    /// Writes the NPS registry values under HKCU when no software id is stored yet or when the
    /// stored version differs from the running assembly's version.
    /// </summary>
    private void SetSoftwareId()
    {
        // The software record is fetched before the early-return test, so the fetch happens even
        // when the registry is left as it is.
        SwApiListModel software = JalvirixNps.GetSoftwareFromServer();
        string idSoftware = JalvirixNps.GetValueFromRegistry("idsoftware");
        string registryVersion = JalvirixNps.GetValueFromRegistry("version");
        // The running version comes from the entry assembly, so it is the executable's version and
        // not that of a library.
        Version currentVersion = Assembly.GetEntryAssembly().GetName().Version;

        // Only refresh the registry values the first time or when the version changes
        if (idSoftware != "" && currentVersion.ToString() == registryVersion)
        {
            return;
        }

        // CreateSubKey opens the key, or creates it if missing, with write access.
        RegistryKey key = Registry.CurrentUser.CreateSubKey(JalvirixRegistry.GetRegistryLocation("NPS"));
        if (key != null)
        {
            // RegistryKey.SetValue stores a Version object as a string through ToString, which is
            // the same form the early-return test compares against.
            key.SetValue("version", currentVersion);
            // The "nevershowagain" and "times" counters are reset to 0, stored as DWORDs, whenever
            // the values are rewritten.
            key.SetValue("nevershowagain", 0);
            // When no software record comes back, the id is stored blank; a blank id fails the
            // early-return test, so the values are rewritten on the next start.
            key.SetValue("idsoftware", software != null ? software.Id : "");
            key.SetValue("times", 0);
            key.Close();
        }
    }

    /// <summary>
    /// The thread is left as a foreground thread (IsBackground defaults to false), so the process
    /// does not exit until ApiManagerThread returns.
    /// </summary>
    private void StartApiManager()
    {
        // Cleared before Start so that no poller sees true left over from an earlier run.
        apiManagerFinishedThread = false;
        gwApiThread = new Thread(ApiManagerThread) { Priority = ThreadPriority.Highest };
        gwApiThread.Start();
    }

    private void ApiManagerThread()
    {
        try
        {
            SessionLog.WriteMessage($"  <STARTING> API Manager process", ActionKinds.Update, ActionTypes.Application);
            // A false result is logged but not thrown; if Program.ProgramClosed is already true,
            // the message says the program closed while the process was running.
            if (!gwApiManager.GetFirmwaresFromApi())
            {
                var msg = $"Error trying to initialize GW API Manager";

                if (Program.ProgramClosed == true)
                {
                    msg = $"MAPS closed while API Manager process was running";
                }

                SessionLog.WriteError($"{msg}");
            }
        }
        catch (Exception ex)
        {
            // An exception is logged twice: once as an error with its details, and once as a
            // failure entry in the session log.
            SessionLog.WriteError($"Error during GW API Manager initialization", ex);
            SessionLog.WriteMessage($"  <ERROR> API Manager process", ActionKinds.Fail, ActionTypes.Application);
        }
        finally
        {
            apiManagerFinishedThread = true;
        }
    }

    /// <summary>
    /// Embeds whichever browser form isEdgeInstalled selects as a child of
    /// splitContainerMain.Panel2, sized to the panel and anchored on all sides so it follows
    /// splitter and window resizes. A form is created only when the field is null or disposed, so
    /// repeated calls reuse the existing one. Errors are logged and not rethrown.
    /// </summary>
    private void InitializeWebBrowser()
    {
        try
        {
            if (isEdgeInstalled)
            {
                if (_frmWebview2 == null || _frmWebview2.IsDisposed)
                {
                    // TopLevel must be false before a Form can be added to another control's
                    // Controls collection; adding a top-level form throws ArgumentException.
                    _frmWebview2 = new frmWebView2 { TopLevel = false };
                    _frmWebview2.Size = new Size(splitContainerMain.Panel2.Size.Width, splitContainerMain.Panel2.Size.Height);
                    _frmWebview2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    splitContainerMain.Panel2.Controls.Add(_frmWebview2);
                    _frmWebview2.Show();
                }

            }
            else
            {
                if (_frmWebBrowser == null || _frmWebBrowser.IsDisposed)
                {
                    _frmWebBrowser = new frmWebBrowser { TopLevel = false };
                    _frmWebBrowser.Size = new Size(splitContainerMain.Panel2.Size.Width, splitContainerMain.Panel2.Size.Height);
                    _frmWebBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    splitContainerMain.Panel2.Controls.Add(_frmWebBrowser);
                    _frmWebBrowser.Show();
                }
            }


        }
        catch (Exception e)
        {
            SessionLog.WriteError("Error showing news in web browser", e);
        }
    }

    /// <summary>
    /// Starts the splash thread at highest priority; this thread creates and owns the splash form.
    /// </summary>
    private void LaunchLoadingForm()
    {
        loadingThread = new Thread(LoadingFormThread);
        loadingThread.Priority = ThreadPriority.Highest;
        loadingThread.Start();
    }

    /// <summary>
    /// Raises the close request and sleeps in 10 ms steps until the splash thread confirms it has
    /// closed. Both call sites are guarded by the same OEM flag, since without a splash thread
    /// closedLoadingThread would never turn true.
    /// </summary>
    private void StopLoadingForm()
    {
        closeLoadingThread = true;
        while (!closedLoadingThread)
        {
            Thread.Sleep(10);
        }

        SetFormTopLevel();
    }

    /// <summary>
    /// Setting TopMost to true and then back to false lifts the window to the top of the z-order
    /// without leaving it topmost; each DoEvents lets that change take effect before the next step.
    /// </summary>
    private void SetFormTopLevel()
    {
        TopMost = true;
        Application.DoEvents();
        TopMost = false;
        Application.DoEvents();
    }

    /// <summary>
    /// The splash form belongs to the thread that created it, so this loop of DoEvents and 10 ms
    /// sleeps acts as its message loop until closeLoadingThread is set; Close is called on the same
    /// thread.
    /// </summary>
    private void LoadingFormThread()
    {
        //Call constructor
        waitForm = new frmLoadingStart() { Icon = JalvirixOem.Icon };
        waitForm.Show();

        Application.DoEvents();
        while (!closeLoadingThread)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }


        waitForm.Close();
        // Set only after Close returns, so StopLoadingForm resumes once the splash form is gone.
        closedLoadingThread = true;
    }

    private void frmMain_Load(object sender, EventArgs e)
    {
        // Hidden here, not in the designer: Mono lays out no hidden anchored control, so a tab
        // control hidden from the start would keep its designed size when the window grows.
        ct_mainControlTab.Visible = false;

        //Set the users TabOrder for all controls
        TabOrderManager tom = new TabOrderManager(this);
        tom.SetTabOrder();

        // Adjusts the IE-related registry settings before the form finishes loading.
        CommonUtils.ModifyIERegistry();

        // The recent-projects panel stays visible only when LoadRecentProjectList reports true.
        if (!LoadRecentProjectList())
        {
            p_moduleRecent.Visible = false;
        }


        // Update paints the invalidated areas at once, before BringToFront raises the window.
        Update();
        BringToFront();
    }

    #region cross-thread form modifiers

    //
    // The following functions are used when we modify gui controls 
    // that are not in the same thread
    //
    // The ones the signals load uses ask the form, not the control, whether the call came from
    // another thread: under Mono a control without a handle yet answers no, so a worker thread
    // would create its handle and every later call from the form's thread would invoke itself
    // again without end.

    private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

    /// <summary>
    /// Like every helper below, when a marshal is needed it wraps itself in a delegate and calls
    /// Invoke, which blocks the calling thread until the same method has run again on the UI
    /// thread, where the else branch executes. This one tests pb.InvokeRequired, but calls Invoke
    /// on the form.
    /// </summary>
    public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb)
    {
        if (pb.InvokeRequired)
        {
            StartMarqueeProgressBarCallback d = StartMarqueeProgressBar;
            Invoke(d, new object[] { pb });
        }
        else
        {
            // Value is set before the style switches to marquee; the bar is then enabled and
            // repainted at once.
            pb.Value = 20;
            pb.ProgressBarStyle = ProgressBarStyle.Marquee;
            pb.MarqueeAnimationSpeed = 300;
            pb.Enabled = true;
            pb.Update();
        }
    }

    private delegate void ResumeLayoutCallback(Control ctrl);

    /// <summary>
    /// Despite the names, SetResumeLayout and SetSuspendLayout call the drawing helpers, not
    /// Control.ResumeLayout or Control.SuspendLayout.
    /// </summary>
    public void SetResumeLayout(Control ctrl)
    {
        if (InvokeRequired)
        {
            ResumeLayoutCallback d = SetResumeLayout;
            Invoke(d, new object[] { ctrl });
        }
        else
        {
            DrawingControlNativeMethods.ResumeDrawing(ctrl);
        }
    }

    private delegate void SuspendLayoutCallback(Control ctrl);

    public void SetSuspendLayout(Control ctrl)
    {
        if (InvokeRequired)
        {
            SuspendLayoutCallback d = SetSuspendLayout;
            Invoke(d, new object[] { ctrl });
        }
        else
        {
            DrawingControlNativeMethods.SuspendDrawing(ctrl);
        }
    }

    private delegate void UpdateControlCallback(Control ctrl);

    /// <summary>
    /// Control.Update paints the control's invalid region synchronously and does not invalidate it
    /// first.
    /// </summary>
    public void UpdateControl(Control ctrl)
    {
        if (ctrl.InvokeRequired)
        {
            UpdateControlCallback d = UpdateControl;
            Invoke(d, new object[] { ctrl });
        }
        else
        {
            ctrl.Update();
        }
    }

    private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

    /// <summary>
    /// Advances the bar by its own Step; for example, with Step 1 and Maximum 50, fifty calls fill
    /// it.
    /// </summary>
    public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb)
    {
        if (pb.InvokeRequired)
        {
            IncrementProgressBarCallback d = IncrementProgressBar;
            Invoke(d, new object[] { pb });
        }
        else
        {
            pb.Increment(pb.Step);
            pb.Update();
        }
    }

    private delegate void AddItemInListBoxCallback(ListBox lb, List<DiscoveredDevice> devices);

    /// <summary>
    /// Appends each device's GatewayName without clearing the list first. StopDiscover is checked
    /// per item, so a stop partway through keeps the names already added. Any exception, including
    /// one from a null list, ends the loop silently.
    /// </summary>
    public void AddItemInListBox(ListBox lb, List<DiscoveredDevice> devices)
    {
        if (lb.InvokeRequired)
        {
            AddItemInListBoxCallback d = AddItemInListBox;
            Invoke(d, new object[] { lb, devices });
        }
        else
        {
            try
            {
                foreach (var device in devices)
                {
                    if (!StopDiscover)
                    {
                        lb.Items.Add(device.GatewayName);
                    }
                }
            }
            catch
            {
            }
        }
    }

    private delegate void SetSelectedIndexCallback(DataGridView dgv, int index);

    /// <summary>
    /// The row is selected in the dgv passed in, while the clearing and scrolling act on
    /// dgv_signals. index must lie in 0..Rows.Count-1, or the Rows indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void SetSelectedIndex(DataGridView dgv, int index)
    {
        if (InvokeRequired)
        {
            SetSelectedIndexCallback d = SetSelectedIndex;
            Invoke(d, new object[] { dgv, index });
        }
        else
        {
            dgv_signals.ClearSelection();

            dgv.Rows[index].Selected = true;
            // Scrolls so that the selected row is the first one displayed.
            dgv_signals.FirstDisplayedScrollingRowIndex = index;
        }
    }

    private delegate void SetControlLocationCallback(Control ctrl, Point location);

    public void SetControlLocation(Control ctrl, Point location)
    {
        if (InvokeRequired)
        {
            SetControlLocationCallback d = SetControlLocation;
            Invoke(d, new object[] { ctrl, location });
        }
        else
        {
            ctrl.Location = location;
        }
    }


    private delegate void SetControlVisibleCallback(Control ctrl, bool visible);

    public void SetControlVisible(Control ctrl, bool visible)
    {
        if (InvokeRequired)
        {
            SetControlVisibleCallback d = SetControlVisible;
            Invoke(d, new object[] { ctrl, visible });
        }
        else
        {
            ctrl.Visible = visible;
        }
    }

    private delegate void ShowMessageBoxCallback(Form form, string message);

    /// <summary>
    /// Tests form.InvokeRequired, but invokes on this form; because Invoke blocks, a worker calling
    /// this waits until the user dismisses the modal box.
    /// </summary>
    public void ShowMessageBox(Form form, string message)
    {
        if (form.InvokeRequired)
        {
            ShowMessageBoxCallback d = ShowMessageBox;
            Invoke(d, new object[] { form, message });
        }
        else
        {
            MetroMessageBox.Show(form, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private delegate int GetSelectedTabCallback();

    /// <summary>
    /// When called from a worker thread, the index is read on the UI thread and returned.
    /// </summary>
    public int GetSelectedTab()
    {
        if (ct_mainControlTab.InvokeRequired)
        {
            GetSelectedTabCallback d = GetSelectedTab;
            // Invoke returns the index boxed as object, so the cast unboxes it for the worker.
            return (int)Invoke(d, new object[] { });
        }

        return ct_mainControlTab.SelectedIndex;
    }

    private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);

    /// <summary>
    /// Rows.Add throws InvalidOperationException if dgvRow already belongs to a grid, so each row
    /// may be added only once.
    /// </summary>
    public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
    {
        if (InvokeRequired)
        {
            AddRowInDataGridViewCallback d = AddRowInDataGridView;
            Invoke(d, new object[] { dgv, dgvRow });
        }
        else
        {
            dgv.Rows.Add(dgvRow);
        }
    }

    private delegate void ClearRowsCallback(DataGridView dgv);

    /// <summary>
    /// Clears the grid on the UI thread, whatever thread the call comes from.
    /// </summary>
    public void ClearRows(DataGridView dgv)
    {
        if (InvokeRequired)
        {
            ClearRowsCallback d = ClearRows;
            Invoke(d, new object[] { dgv });
        }
        else
        {
            dgv.Rows.Clear();
        }
    }

    //Changes Send button enabled property
    private delegate void EnablebuttonCallback(Button b, bool enabled);

    /// <summary>
    /// Tests the button's own InvokeRequired and marshals through the form.
    /// </summary>
    private void Enablebutton(Button b, bool enabled)
    {
        if (b.InvokeRequired)
        {
            EnablebuttonCallback d = Enablebutton;
            Invoke(d, new object[] { b, enabled });
        }
        else
        {
            b.Enabled = enabled;
        }
    }

    private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);

    /// <summary>
    /// Applies back colour, then Enabled, then Visible, all in one UI-thread call, so a worker
    /// changes the three together.
    /// </summary>
    private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
    {
        if (InvokeRequired)
        {
            SetControlPropertiesCallback d = SetControlProperties;
            Invoke(d, new object[] { ctrl, backColor, enabled, visible });
        }
        else
        {
            ctrl.BackColor = backColor;
            ctrl.Enabled = enabled;
            ctrl.Visible = visible;
        }
    }

    private delegate void SetControlImageCallback(Control ctrl, Image image);

    /// <summary>
    /// Sets BackgroundImage, not a foreground image, so it also suits PictureBox-based buttons such
    /// as b_subConnect.
    /// </summary>
    private void SetControlImage(Control ctrl, Image image)
    {
        if (ctrl.InvokeRequired)
        {
            SetControlImageCallback d = SetControlImage;
            Invoke(d, new object[] { ctrl, image });
        }
        else
        {
            ctrl.BackgroundImage = image;
        }
    }

    private delegate void SetControlTooltipCallback(Control ctrl, string message);

    /// <summary>
    /// Uses the shared tt_common tooltip, so a later call replaces the earlier text for that
    /// control.
    /// </summary>
    private void SetControlTooltip(Control ctrl, string message)
    {
        if (ctrl.InvokeRequired)
        {
            SetControlTooltipCallback d = SetControlTooltip;
            Invoke(d, new object[] { ctrl, message });
        }
        else
        {
            tt_common.SetToolTip(ctrl, message);
        }
    }

    private delegate void SetTextInLabelCallback(Control ctrl, string text, Font f, Color c);

    /// <summary>
    /// The font is applied before the text, and Update repaints at once, so the label shows the new
    /// text without waiting for the next paint cycle.
    /// </summary>
    private void SetTextInLabel(Control ctrl, string text, Font f, Color c)
    {
        if (InvokeRequired)
        {
            SetTextInLabelCallback d = SetTextInLabel;
            Invoke(d, new object[] { ctrl, text, f, c });
        }
        else
        {
            ctrl.Font = f;
            ctrl.Text = text;
            ctrl.Update();
        }
    }

    #endregion
}
