
namespace QuameTix
{
    using System;
    using LorriVia;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using QuameTix.Common_classes;
    using QuameTix.Common_classes.Functionallity;
    using System.Management;
    using System.Security.AccessControl;

    public partial class frmMain : MetroFramework.Forms.MetroForm
    {
        #region Initialice

        /// <summary>
        /// Initialize and load all components of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle29 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle30 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle32 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle33 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle34 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle35 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle36 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.flp_startMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.b_back = new System.Windows.Forms.Button();
            this.l_started = new QuameTix.JalvirixLabel();
            this.p_moduleNews = new System.Windows.Forms.Panel();
            this.label32 = new QuameTix.JalvirixLabel();
            this.link_news = new System.Windows.Forms.LinkLabel();
            this.p_moduleStart = new System.Windows.Forms.Panel();
            this.link_UpdateFirmware = new System.Windows.Forms.LinkLabel();
            this.label28 = new QuameTix.JalvirixLabel();
            this.link_donwloadProject = new System.Windows.Forms.LinkLabel();
            this.link_ImportUSB = new System.Windows.Forms.LinkLabel();
            this.link_NewProject = new System.Windows.Forms.LinkLabel();
            this.link_ConfigIpSettings = new System.Windows.Forms.LinkLabel();
            this.link_LoadProject = new System.Windows.Forms.LinkLabel();
            this.p_moduleRecent = new System.Windows.Forms.Panel();
            this.link_recent5 = new System.Windows.Forms.LinkLabel();
            this.link_recent4 = new System.Windows.Forms.LinkLabel();
            this.link_recent3 = new System.Windows.Forms.LinkLabel();
            this.link_recent2 = new System.Windows.Forms.LinkLabel();
            this.link_recent1 = new System.Windows.Forms.LinkLabel();
            this.label19 = new QuameTix.JalvirixLabel();
            this.p_moduleImport = new System.Windows.Forms.Panel();
            this.label31 = new QuameTix.JalvirixLabel();
            this.link_ImportV4 = new System.Windows.Forms.LinkLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.intesisLabel1 = new QuameTix.JalvirixLabel();
            this.link_language = new System.Windows.Forms.LinkLabel();
            this.b_wizardNext = new QuameTix.JalvirixButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.l_connected = new QuameTix.JalvirixLabel();
            this.ms_generalMenu = new QuameTix.MyMenuStrip();
            this.lINKBOXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_newProject = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_load = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_save = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_saveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_projFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_updateProject = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_openLogFldr = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_import = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_export = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_close = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.españolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chineseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rusoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.francesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alemanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.polacoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arabBoolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.japaneseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.italianoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_firmware = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_findReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.p_welcomePanel = new QuameTix.TransparentPanel();
            this.p_connected = new QuameTix.TransparentPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.l_timeClock = new QuameTix.JalvirixLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.l_subExternalName = new QuameTix.JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.l_subInternalName = new QuameTix.JalvirixLabel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.b_subConnect = new System.Windows.Forms.PictureBox();
            this.mpb_loadProject = new MetroFramework.Controls.MetroProgressBar();
            this.tt_common = new MetroFramework.Components.MetroToolTip();
            this.b_connect = new QuameTix.JalvirixButton();
            this.b_disconnect = new QuameTix.JalvirixButton();
            this.b_Check = new QuameTix.JalvirixButton();
            this.b_insertMultipleRows = new QuameTix.JalvirixButton();
            this.b_insertRow = new QuameTix.JalvirixButton();
            this.b_deleteRow = new QuameTix.JalvirixButton();
            this.ct_mainControlTab = new QuameTix.CustomControlTabTop();
            this.tp_mainTab = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.b_identifyHICP = new QuameTix.JalvirixButton();
            this.b_editConfigIpSettings = new QuameTix.JalvirixButton();
            this.tb_projectName = new QuameTix.JalvirixTextBox();
            this.tlp_connection = new System.Windows.Forms.TableLayoutPanel();
            this.tb_connectionPwd = new QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.rb_connectionUSB = new QuameTix.JalvirixRadioButton();
            this.l_connectDevice = new QuameTix.JalvirixLabel();
            this.b_refresh = new QuameTix.JalvirixButton();
            this.tb_connectionDevice = new QuameTix.JalvirixTextBox();
            this.rb_connectionIP = new QuameTix.JalvirixRadioButton();
            this.label1 = new QuameTix.JalvirixLabel();
            this.label29 = new QuameTix.JalvirixLabel();
            this.dgv_deviceInfo = new System.Windows.Forms.DataGridView();
            this.ch_description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lb_devices = new QuameTix.FlickerFreeListBox();
            this.l_connectionPwd = new QuameTix.JalvirixLabel();
            this.label27 = new QuameTix.JalvirixLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tp_configTab = new System.Windows.Forms.TabPage();
            this.ct_configControlTab = new QuameTix.CustomTabControlLeft();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.p_configGeneral = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.p_configInternal = new System.Windows.Forms.Panel();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.p_configExternal = new System.Windows.Forms.Panel();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.p_configExtra = new System.Windows.Forms.Panel();
            this.tp_signalsTab = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.p_signals = new QuameTix.SignalsPanel();
            this.mps_loading = new MetroFramework.Controls.MetroProgressSpinner();
            this.dgv_signals = new System.Windows.Forms.DataGridView();
            this.fl_specific_controls = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new QuameTix.JalvirixLabel();
            this.l_signalsCounter = new QuameTix.JalvirixLabel();
            this.fl_signals = new System.Windows.Forms.FlowLayoutPanel();
            this.n_rowsAdd = new QuameTix.NumericBoxEx();
            this.b_moveDown = new QuameTix.JalvirixButton();
            this.b_moveUp = new QuameTix.JalvirixButton();
            this.b_signalsFontSize = new System.Windows.Forms.PictureBox();
            this.b_export = new QuameTix.JalvirixButton();
            this.b_import = new QuameTix.JalvirixButton();
            this.b_signalsConfig = new QuameTix.JalvirixButton();
            this.cb_signalsHideDisabled = new QuameTix.JalvirixCheckBox();
            this.tp_uploadDownload = new System.Windows.Forms.TabPage();
            this.tp_diagnosticTab = new System.Windows.Forms.TabPage();
            this.p_diagnostic = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.pb_logoIntesis = new System.Windows.Forms.PictureBox();
            this.p_welcomePanel2 = new QuameTix.TransparentPanel();
            this.b_shrink = new System.Windows.Forms.PictureBox();
            this.tt_signals = new MetroFramework.Components.MetroToolTip();
            this.t_clock = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.flp_startMenu.SuspendLayout();
            this.p_moduleNews.SuspendLayout();
            this.p_moduleStart.SuspendLayout();
            this.p_moduleRecent.SuspendLayout();
            this.p_moduleImport.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ms_generalMenu.SuspendLayout();
            this.p_welcomePanel.SuspendLayout();
            this.p_connected.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.b_subConnect)).BeginInit();
            this.ct_mainControlTab.SuspendLayout();
            this.tp_mainTab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tlp_connection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.tp_configTab.SuspendLayout();
            this.ct_configControlTab.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tp_signalsTab.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.p_signals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_signals)).BeginInit();
            this.fl_specific_controls.SuspendLayout();
            this.fl_signals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.n_rowsAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.b_signalsFontSize)).BeginInit();
            this.tp_diagnosticTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoIntesis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.b_shrink)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.splitContainerMain.Panel1.Controls.Add(this.flp_startMenu);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.AllowDrop = true;
            this.splitContainerMain.Panel2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.splitContainerMain.Panel2, "splitContainerMain.Panel2");
            this.splitContainerMain.Panel2.Controls.Add(this.b_wizardNext);
            // 
            // flp_startMenu
            // 
            resources.ApplyResources(this.flp_startMenu, "flp_startMenu");
            this.flp_startMenu.Controls.Add(this.b_back);
            this.flp_startMenu.Controls.Add(this.l_started);
            this.flp_startMenu.Controls.Add(this.p_moduleNews);
            this.flp_startMenu.Controls.Add(this.p_moduleStart);
            this.flp_startMenu.Controls.Add(this.p_moduleRecent);
            this.flp_startMenu.Controls.Add(this.p_moduleImport);
            this.flp_startMenu.Controls.Add(this.panel2);
            this.flp_startMenu.Name = "flp_startMenu";
            // 
            // b_back
            // 
            this.b_back.BackgroundImage = global::QuameTix.Properties.Resources.left;
            resources.ApplyResources(this.b_back, "b_back");
            this.b_back.FlatAppearance.BorderSize = 0;
            this.b_back.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.b_back.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.b_back.Name = "b_back";
            this.b_back.Click += new System.EventHandler(this.b_back_Click);
            this.b_back.MouseEnter += new System.EventHandler(this.b_back_MouseEnter);
            this.b_back.MouseLeave += new System.EventHandler(this.b_back_MouseLeave);
            // 
            // l_started
            // 
            resources.ApplyResources(this.l_started, "l_started");
            this.l_started.ForeColor = System.Drawing.Color.DimGray;
            this.l_started.JalvirixStyle = QuameTix.JalvirixLabelStyle.Default;
            this.l_started.Name = "l_started";
            // 
            // p_moduleNews
            // 
            this.p_moduleNews.Controls.Add(this.label32);
            this.p_moduleNews.Controls.Add(this.link_news);
            resources.ApplyResources(this.p_moduleNews, "p_moduleNews");
            this.p_moduleNews.Name = "p_moduleNews";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.ForeColor = System.Drawing.Color.DimGray;
            this.label32.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label32.Name = "label32";
            // 
            // link_news
            // 
            this.link_news.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_news, "link_news");
            this.link_news.LinkColor = System.Drawing.Color.DimGray;
            this.link_news.Name = "link_news";
            this.link_news.TabStop = true;
            this.link_news.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_news_LinkClicked);
            // 
            // p_moduleStart
            // 
            this.p_moduleStart.Controls.Add(this.link_UpdateFirmware);
            this.p_moduleStart.Controls.Add(this.label28);
            this.p_moduleStart.Controls.Add(this.link_donwloadProject);
            this.p_moduleStart.Controls.Add(this.link_ImportUSB);
            this.p_moduleStart.Controls.Add(this.link_NewProject);
            this.p_moduleStart.Controls.Add(this.link_ConfigIpSettings);
            this.p_moduleStart.Controls.Add(this.link_LoadProject);
            resources.ApplyResources(this.p_moduleStart, "p_moduleStart");
            this.p_moduleStart.Name = "p_moduleStart";
            // 
            // link_UpdateFirmware
            // 
            this.link_UpdateFirmware.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_UpdateFirmware, "link_UpdateFirmware");
            this.link_UpdateFirmware.LinkColor = System.Drawing.Color.DimGray;
            this.link_UpdateFirmware.Name = "link_UpdateFirmware";
            this.link_UpdateFirmware.TabStop = true;
            this.link_UpdateFirmware.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_UpdateFirmware_LinkClicked);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.DimGray;
            this.label28.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label28.Name = "label28";
            // 
            // link_donwloadProject
            // 
            this.link_donwloadProject.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_donwloadProject, "link_donwloadProject");
            this.link_donwloadProject.LinkColor = System.Drawing.Color.DimGray;
            this.link_donwloadProject.Name = "link_donwloadProject";
            this.link_donwloadProject.TabStop = true;
            this.link_donwloadProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_donwloadProject_LinkClicked);
            // 
            // link_ImportUSB
            // 
            this.link_ImportUSB.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_ImportUSB, "link_ImportUSB");
            this.link_ImportUSB.LinkColor = System.Drawing.Color.DimGray;
            this.link_ImportUSB.Name = "link_ImportUSB";
            this.link_ImportUSB.TabStop = true;
            this.link_ImportUSB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_ImportUSB_LinkClicked);
            // 
            // link_NewProject
            // 
            this.link_NewProject.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_NewProject, "link_NewProject");
            this.link_NewProject.LinkColor = System.Drawing.Color.DimGray;
            this.link_NewProject.Name = "link_NewProject";
            this.link_NewProject.TabStop = true;
            this.link_NewProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_NewProject_LinkClicked);
            // 
            // link_ConfigIpSettings
            // 
            this.link_ConfigIpSettings.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_ConfigIpSettings, "link_ConfigIpSettings");
            this.link_ConfigIpSettings.LinkColor = System.Drawing.Color.DimGray;
            this.link_ConfigIpSettings.Name = "link_ConfigIpSettings";
            this.link_ConfigIpSettings.TabStop = true;
            this.link_ConfigIpSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_ConfigIpSettingsClicked);
            // 
            // link_LoadProject
            // 
            this.link_LoadProject.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_LoadProject, "link_LoadProject");
            this.link_LoadProject.LinkColor = System.Drawing.Color.DimGray;
            this.link_LoadProject.Name = "link_LoadProject";
            this.link_LoadProject.TabStop = true;
            this.link_LoadProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // p_moduleRecent
            // 
            this.p_moduleRecent.Controls.Add(this.link_recent5);
            this.p_moduleRecent.Controls.Add(this.link_recent4);
            this.p_moduleRecent.Controls.Add(this.link_recent3);
            this.p_moduleRecent.Controls.Add(this.link_recent2);
            this.p_moduleRecent.Controls.Add(this.link_recent1);
            this.p_moduleRecent.Controls.Add(this.label19);
            resources.ApplyResources(this.p_moduleRecent, "p_moduleRecent");
            this.p_moduleRecent.Name = "p_moduleRecent";
            // 
            // link_recent5
            // 
            this.link_recent5.ActiveLinkColor = System.Drawing.Color.Black;
            this.link_recent5.AutoEllipsis = true;
            resources.ApplyResources(this.link_recent5, "link_recent5");
            this.link_recent5.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_recent5.LinkColor = System.Drawing.Color.DimGray;
            this.link_recent5.Name = "link_recent5";
            this.link_recent5.TabStop = true;
            this.link_recent5.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked_OpenRecent);
            // 
            // link_recent4
            // 
            this.link_recent4.ActiveLinkColor = System.Drawing.Color.Black;
            this.link_recent4.AutoEllipsis = true;
            resources.ApplyResources(this.link_recent4, "link_recent4");
            this.link_recent4.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_recent4.LinkColor = System.Drawing.Color.DimGray;
            this.link_recent4.Name = "link_recent4";
            this.link_recent4.TabStop = true;
            this.link_recent4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked_OpenRecent);
            // 
            // link_recent3
            // 
            this.link_recent3.ActiveLinkColor = System.Drawing.Color.Black;
            this.link_recent3.AutoEllipsis = true;
            resources.ApplyResources(this.link_recent3, "link_recent3");
            this.link_recent3.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_recent3.LinkColor = System.Drawing.Color.DimGray;
            this.link_recent3.Name = "link_recent3";
            this.link_recent3.TabStop = true;
            this.link_recent3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked_OpenRecent);
            // 
            // link_recent2
            // 
            this.link_recent2.ActiveLinkColor = System.Drawing.Color.Black;
            this.link_recent2.AutoEllipsis = true;
            resources.ApplyResources(this.link_recent2, "link_recent2");
            this.link_recent2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_recent2.LinkColor = System.Drawing.Color.DimGray;
            this.link_recent2.Name = "link_recent2";
            this.link_recent2.TabStop = true;
            this.link_recent2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked_OpenRecent);
            // 
            // link_recent1
            // 
            this.link_recent1.ActiveLinkColor = System.Drawing.Color.Black;
            this.link_recent1.AutoEllipsis = true;
            resources.ApplyResources(this.link_recent1, "link_recent1");
            this.link_recent1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_recent1.LinkColor = System.Drawing.Color.DimGray;
            this.link_recent1.Name = "link_recent1";
            this.link_recent1.TabStop = true;
            this.link_recent1.VisitedLinkColor = System.Drawing.Color.DimGray;
            this.link_recent1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked_OpenRecent);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.DimGray;
            this.label19.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label19.Name = "label19";
            // 
            // p_moduleImport
            // 
            this.p_moduleImport.Controls.Add(this.label31);
            this.p_moduleImport.Controls.Add(this.link_ImportV4);
            resources.ApplyResources(this.p_moduleImport, "p_moduleImport");
            this.p_moduleImport.Name = "p_moduleImport";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.ForeColor = System.Drawing.Color.DimGray;
            this.label31.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label31.Name = "label31";
            // 
            // link_ImportV4
            // 
            this.link_ImportV4.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_ImportV4, "link_ImportV4");
            this.link_ImportV4.LinkColor = System.Drawing.Color.DimGray;
            this.link_ImportV4.Name = "link_ImportV4";
            this.link_ImportV4.TabStop = true;
            this.link_ImportV4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_Import_LinkClicked);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.intesisLabel1);
            this.panel2.Controls.Add(this.link_language);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // link_language
            // 
            this.link_language.ActiveLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.link_language, "link_language");
            this.link_language.LinkColor = System.Drawing.Color.DimGray;
            this.link_language.Name = "link_language";
            this.link_language.TabStop = true;
            this.link_language.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_language_LinkClicked);
            // 
            // b_wizardNext
            // 
            resources.ApplyResources(this.b_wizardNext, "b_wizardNext");
            this.b_wizardNext.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_wizardNext.Name = "b_wizardNext";
            this.b_wizardNext.Click += new System.EventHandler(this.b_wizardNext_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // l_connected
            // 
            resources.ApplyResources(this.l_connected, "l_connected");
            this.l_connected.BackColor = System.Drawing.Color.Transparent;
            this.l_connected.ForeColor = System.Drawing.Color.Black;
            this.l_connected.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_connected.Name = "l_connected";
            // 
            // ms_generalMenu
            // 
            this.ms_generalMenu.BackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            resources.ApplyResources(this.ms_generalMenu, "ms_generalMenu");
            this.ms_generalMenu.GripMargin = new System.Windows.Forms.Padding(2);
            this.ms_generalMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ms_generalMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lINKBOXToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.ms_generalMenu.Name = "ms_generalMenu";
            // 
            // lINKBOXToolStripMenuItem
            // 
            resources.ApplyResources(this.lINKBOXToolStripMenuItem, "lINKBOXToolStripMenuItem");
            this.lINKBOXToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.lINKBOXToolStripMenuItem.Name = "lINKBOXToolStripMenuItem";
            this.lINKBOXToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.lINKBOXToolStripMenuItem.Click += new System.EventHandler(this.lINKBOXToolStripMenuItem_Click);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_newProject,
            this.ts_load,
            this.ts_save,
            this.ts_saveAs,
            this.ts_projFolder,
            this.ts_separator1,
            this.ts_updateProject,
            this.ts_separator2,
            this.ts_openLogFldr,
            this.ts_import,
            this.ts_export,
            this.ts_close});
            resources.ApplyResources(this.projectToolStripMenuItem, "projectToolStripMenuItem");
            this.projectToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            // 
            // ts_newProject
            // 
            this.ts_newProject.BackColor = System.Drawing.Color.White;
            this.ts_newProject.ForeColor = System.Drawing.Color.Black;
            this.ts_newProject.Name = "ts_newProject";
            resources.ApplyResources(this.ts_newProject, "ts_newProject");
            this.ts_newProject.Click += new System.EventHandler(this.ts_newProject_Click);
            // 
            // ts_load
            // 
            this.ts_load.BackColor = System.Drawing.Color.White;
            this.ts_load.ForeColor = System.Drawing.Color.Black;
            this.ts_load.Name = "ts_load";
            resources.ApplyResources(this.ts_load, "ts_load");
            this.ts_load.Click += new System.EventHandler(this.ts_load_Click);
            // 
            // ts_save
            // 
            this.ts_save.BackColor = System.Drawing.Color.White;
            this.ts_save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ts_save.Enabled = false;
            resources.ApplyResources(this.ts_save, "ts_save");
            this.ts_save.ForeColor = System.Drawing.Color.Black;
            this.ts_save.Name = "ts_save";
            this.ts_save.Click += new System.EventHandler(this.ts_save_Click);
            // 
            // ts_saveAs
            // 
            this.ts_saveAs.BackColor = System.Drawing.Color.White;
            this.ts_saveAs.ForeColor = System.Drawing.Color.Black;
            this.ts_saveAs.Name = "ts_saveAs";
            resources.ApplyResources(this.ts_saveAs, "ts_saveAs");
            this.ts_saveAs.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // ts_projFolder
            // 
            this.ts_projFolder.BackColor = System.Drawing.Color.White;
            this.ts_projFolder.ForeColor = System.Drawing.Color.Black;
            this.ts_projFolder.Name = "ts_projFolder";
            resources.ApplyResources(this.ts_projFolder, "ts_projFolder");
            this.ts_projFolder.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // ts_separator1
            // 
            this.ts_separator1.Name = "ts_separator1";
            resources.ApplyResources(this.ts_separator1, "ts_separator1");
            // 
            // ts_updateProject
            // 
            this.ts_updateProject.Name = "ts_updateProject";
            resources.ApplyResources(this.ts_updateProject, "ts_updateProject");
            this.ts_updateProject.Click += new System.EventHandler(this.ts_updateProject_Click);
            // 
            // ts_separator2
            // 
            this.ts_separator2.Name = "ts_separator2";
            resources.ApplyResources(this.ts_separator2, "ts_separator2");
            // 
            // ts_openLogFldr
            // 
            this.ts_openLogFldr.BackColor = System.Drawing.Color.White;
            this.ts_openLogFldr.Name = "ts_openLogFldr";
            resources.ApplyResources(this.ts_openLogFldr, "ts_openLogFldr");
            this.ts_openLogFldr.Click += new System.EventHandler(this.ts_openLogFldr_Click);
            // 
            // ts_import
            // 
            this.ts_import.BackColor = System.Drawing.Color.White;
            this.ts_import.Name = "ts_import";
            resources.ApplyResources(this.ts_import, "ts_import");
            this.ts_import.Click += new System.EventHandler(this.ts_import_Click);
            // 
            // ts_export
            // 
            this.ts_export.BackColor = System.Drawing.Color.White;
            this.ts_export.Name = "ts_export";
            resources.ApplyResources(this.ts_export, "ts_export");
            this.ts_export.Click += new System.EventHandler(this.ts_exportUSBHost_Click);
            // 
            // ts_close
            // 
            this.ts_close.BackColor = System.Drawing.Color.White;
            this.ts_close.Name = "ts_close";
            resources.ApplyResources(this.ts_close, "ts_close");
            this.ts_close.Click += new System.EventHandler(this.ts_close_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.ts_firmware,
            this.ts_findReplace});
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.españolToolStripMenuItem,
            this.chineseToolStripMenuItem,
            this.rusoToolStripMenuItem,
            this.francesToolStripMenuItem,
            this.alemanToolStripMenuItem,
            this.polacoToolStripMenuItem,
            this.arabBoolStripMenuItem1,
            this.japaneseToolStripMenuItem,
            this.italianoToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // españolToolStripMenuItem
            // 
            this.españolToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.españolToolStripMenuItem.Name = "españolToolStripMenuItem";
            resources.ApplyResources(this.españolToolStripMenuItem, "españolToolStripMenuItem");
            this.españolToolStripMenuItem.Click += new System.EventHandler(this.españolToolStripMenuItem_Click);
            // 
            // chineseToolStripMenuItem
            // 
            this.chineseToolStripMenuItem.Name = "chineseToolStripMenuItem";
            resources.ApplyResources(this.chineseToolStripMenuItem, "chineseToolStripMenuItem");
            this.chineseToolStripMenuItem.Click += new System.EventHandler(this.chineseToolStripMenuItem_Click);
            // 
            // rusoToolStripMenuItem
            // 
            this.rusoToolStripMenuItem.Name = "rusoToolStripMenuItem";
            resources.ApplyResources(this.rusoToolStripMenuItem, "rusoToolStripMenuItem");
            this.rusoToolStripMenuItem.Click += new System.EventHandler(this.rusoToolStripMenuItem_Click);
            // 
            // francesToolStripMenuItem
            // 
            this.francesToolStripMenuItem.Name = "francesToolStripMenuItem";
            resources.ApplyResources(this.francesToolStripMenuItem, "francesToolStripMenuItem");
            this.francesToolStripMenuItem.Click += new System.EventHandler(this.francesToolStripMenuItem_Click);
            // 
            // alemanToolStripMenuItem
            // 
            this.alemanToolStripMenuItem.Name = "alemanToolStripMenuItem";
            resources.ApplyResources(this.alemanToolStripMenuItem, "alemanToolStripMenuItem");
            this.alemanToolStripMenuItem.Click += new System.EventHandler(this.alemanToolStripMenuItem_Click);
            // 
            // polacoToolStripMenuItem
            // 
            this.polacoToolStripMenuItem.Name = "polacoToolStripMenuItem";
            resources.ApplyResources(this.polacoToolStripMenuItem, "polacoToolStripMenuItem");
            this.polacoToolStripMenuItem.Click += new System.EventHandler(this.polacoToolStripMenuItem_Click);
            // 
            // arabBoolStripMenuItem1
            // 
            this.arabBoolStripMenuItem1.Name = "arabBoolStripMenuItem1";
            resources.ApplyResources(this.arabBoolStripMenuItem1, "arabBoolStripMenuItem1");
            this.arabBoolStripMenuItem1.Click += new System.EventHandler(this.arabBoolStripMenuItem1_Click);
            // 
            // japaneseToolStripMenuItem
            // 
            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            resources.ApplyResources(this.japaneseToolStripMenuItem, "japaneseToolStripMenuItem");
            this.japaneseToolStripMenuItem.Click += new System.EventHandler(this.japaneseToolStripMenuItem_Click);
            // 
            // italianoToolStripMenuItem
            // 
            this.italianoToolStripMenuItem.Name = "italianoToolStripMenuItem";
            resources.ApplyResources(this.italianoToolStripMenuItem, "italianoToolStripMenuItem");
            this.italianoToolStripMenuItem.Click += new System.EventHandler(this.italianoToolStripMenuItem_Click);
            // 
            // ts_firmware
            // 
            this.ts_firmware.BackColor = System.Drawing.Color.White;
            this.ts_firmware.Name = "ts_firmware";
            resources.ApplyResources(this.ts_firmware, "ts_firmware");
            this.ts_firmware.Click += new System.EventHandler(this.firmwareToolStripMenuItem_Click);
            // 
            // ts_findReplace
            // 
            this.ts_findReplace.Name = "ts_findReplace";
            resources.ApplyResources(this.ts_findReplace, "ts_findReplace");
            this.ts_findReplace.Click += new System.EventHandler(this.ts_findReplace_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.Click += new System.EventHandler(this.viewToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userGuideToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.checkForUpdatesToolStripMenuItem});
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // userGuideToolStripMenuItem
            // 
            this.userGuideToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.userGuideToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
            resources.ApplyResources(this.userGuideToolStripMenuItem, "userGuideToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.aboutToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.checkForUpdatesToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            resources.ApplyResources(this.checkForUpdatesToolStripMenuItem, "checkForUpdatesToolStripMenuItem");
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // p_welcomePanel
            // 
            resources.ApplyResources(this.p_welcomePanel, "p_welcomePanel");
            this.p_welcomePanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.p_welcomePanel.Controls.Add(this.splitContainerMain);
            this.p_welcomePanel.Name = "p_welcomePanel";
            // 
            // p_connected
            // 
            this.p_connected.BackColor = System.Drawing.Color.Brown;
            this.p_connected.Controls.Add(this.flowLayoutPanel1);
            this.p_connected.Controls.Add(this.splitter2);
            this.p_connected.Controls.Add(this.b_subConnect);
            this.p_connected.Controls.Add(this.l_connected);
            resources.ApplyResources(this.p_connected, "p_connected");
            this.p_connected.Name = "p_connected";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.l_timeClock);
            this.flowLayoutPanel1.Controls.Add(this.panel9);
            this.flowLayoutPanel1.Controls.Add(this.l_subExternalName);
            this.flowLayoutPanel1.Controls.Add(this.panel5);
            this.flowLayoutPanel1.Controls.Add(this.l_subInternalName);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // l_timeClock
            // 
            resources.ApplyResources(this.l_timeClock, "l_timeClock");
            this.l_timeClock.BackColor = System.Drawing.Color.Transparent;
            this.l_timeClock.ForeColor = System.Drawing.Color.White;
            this.l_timeClock.JalvirixStyle = QuameTix.JalvirixLabelStyle.Default;
            this.l_timeClock.Name = "l_timeClock";
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // l_subExternalName
            // 
            resources.ApplyResources(this.l_subExternalName, "l_subExternalName");
            this.l_subExternalName.BackColor = System.Drawing.Color.Transparent;
            this.l_subExternalName.ForeColor = System.Drawing.Color.White;
            this.l_subExternalName.JalvirixStyle = QuameTix.JalvirixLabelStyle.Default;
            this.l_subExternalName.Name = "l_subExternalName";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // l_subInternalName
            // 
            resources.ApplyResources(this.l_subInternalName, "l_subInternalName");
            this.l_subInternalName.BackColor = System.Drawing.Color.Transparent;
            this.l_subInternalName.ForeColor = System.Drawing.Color.White;
            this.l_subInternalName.JalvirixStyle = QuameTix.JalvirixLabelStyle.Default;
            this.l_subInternalName.Name = "l_subInternalName";
            // 
            // splitter2
            // 
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // b_subConnect
            // 
            this.b_subConnect.BackColor = System.Drawing.Color.Brown;
            this.b_subConnect.BackgroundImage = global::QuameTix.Properties.Resources.disabled_white;
            resources.ApplyResources(this.b_subConnect, "b_subConnect");
            this.b_subConnect.Name = "b_subConnect";
            this.b_subConnect.TabStop = false;
            this.b_subConnect.Click += new System.EventHandler(this.b_subConnect_Click);
            this.b_subConnect.MouseEnter += new System.EventHandler(this.b_subConnect_MouseEnter);
            this.b_subConnect.MouseLeave += new System.EventHandler(this.b_subConnect_MouseLeave);
            // 
            // mpb_loadProject
            // 
            resources.ApplyResources(this.mpb_loadProject, "mpb_loadProject");
            this.mpb_loadProject.Name = "mpb_loadProject";
            // 
            // tt_common
            // 
            this.tt_common.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_common.StyleManager = null;
            this.tt_common.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // b_connect
            // 
            this.b_connect.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_connect.ForeColor = System.Drawing.Color.DimGray;
            this.b_connect.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_connect, "b_connect");
            this.b_connect.Name = "b_connect";
            this.b_connect.UseVisualStyleBackColor = false;
            this.b_connect.Click += new System.EventHandler(this.b_connect_Click);
            // 
            // b_disconnect
            // 
            this.b_disconnect.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            resources.ApplyResources(this.b_disconnect, "b_disconnect");
            this.b_disconnect.ForeColor = System.Drawing.Color.DimGray;
            this.b_disconnect.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_disconnect.Name = "b_disconnect";
            this.b_disconnect.UseVisualStyleBackColor = false;
            this.b_disconnect.Click += new System.EventHandler(this.b_disconnect_Click);
            // 
            // b_Check
            // 
            resources.ApplyResources(this.b_Check, "b_Check");
            this.b_Check.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_Check.ForeColor = System.Drawing.Color.DimGray;
            this.b_Check.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_Check.Name = "b_Check";
            this.b_Check.UseVisualStyleBackColor = false;
            this.b_Check.Click += new System.EventHandler(this.b_Check_Click);
            // 
            // b_insertMultipleRows
            // 
            resources.ApplyResources(this.b_insertMultipleRows, "b_insertMultipleRows");
            this.b_insertMultipleRows.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_insertMultipleRows.ForeColor = System.Drawing.Color.DimGray;
            this.b_insertMultipleRows.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_insertMultipleRows.Name = "b_insertMultipleRows";
            this.b_insertMultipleRows.UseVisualStyleBackColor = false;
            this.b_insertMultipleRows.Click += new System.EventHandler(this.b_insertMultipleRows_Click);
            // 
            // b_insertRow
            // 
            resources.ApplyResources(this.b_insertRow, "b_insertRow");
            this.b_insertRow.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_insertRow.ForeColor = System.Drawing.Color.DimGray;
            this.b_insertRow.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_insertRow.Name = "b_insertRow";
            this.b_insertRow.UseVisualStyleBackColor = false;
            this.b_insertRow.Click += new System.EventHandler(this.b_insertRow_Click);
            // 
            // b_deleteRow
            // 
            resources.ApplyResources(this.b_deleteRow, "b_deleteRow");
            this.b_deleteRow.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_deleteRow.ForeColor = System.Drawing.Color.DimGray;
            this.b_deleteRow.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deleteRow.Name = "b_deleteRow";
            this.b_deleteRow.UseVisualStyleBackColor = false;
            this.b_deleteRow.Click += new System.EventHandler(this.b_deleteRow_Click);
            // 
            // ct_mainControlTab
            // 
            resources.ApplyResources(this.ct_mainControlTab, "ct_mainControlTab");
            this.ct_mainControlTab.Controls.Add(this.tp_mainTab);
            this.ct_mainControlTab.Controls.Add(this.tp_configTab);
            this.ct_mainControlTab.Controls.Add(this.tp_signalsTab);
            this.ct_mainControlTab.Controls.Add(this.tp_uploadDownload);
            this.ct_mainControlTab.Controls.Add(this.tp_diagnosticTab);
            this.ct_mainControlTab.Multiline = true;
            this.ct_mainControlTab.Name = "ct_mainControlTab";
            this.ct_mainControlTab.SelectedIndex = 0;
            this.ct_mainControlTab.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.ct_mainControlTab.SelectedIndexChanged += new System.EventHandler(this.ct_mainControlTab_SelectedIndexChange);
            this.ct_mainControlTab.MouseLeave += new System.EventHandler(this.customControlTabTop1_MouseLeave);
            this.ct_mainControlTab.MouseMove += new System.Windows.Forms.MouseEventHandler(this.customControlTabTop1_MouseEnter);
            // 
            // tp_mainTab
            // 
            this.tp_mainTab.AllowDrop = true;
            this.tp_mainTab.BackColor = System.Drawing.Color.White;
            this.tp_mainTab.Controls.Add(this.panel1);
            this.tp_mainTab.Controls.Add(this.pictureBox6);
            this.tp_mainTab.Controls.Add(this.pictureBox5);
            resources.ApplyResources(this.tp_mainTab, "tp_mainTab");
            this.tp_mainTab.Name = "tp_mainTab";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.b_identifyHICP);
            this.panel1.Controls.Add(this.b_editConfigIpSettings);
            this.panel1.Controls.Add(this.tb_projectName);
            this.panel1.Controls.Add(this.tlp_connection);
            this.panel1.Controls.Add(this.label27);
            this.panel1.Controls.Add(this.panel8);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // b_identifyHICP
            // 
            this.b_identifyHICP.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_identifyHICP, "b_identifyHICP");
            this.b_identifyHICP.Name = "b_identifyHICP";
            this.b_identifyHICP.UseVisualStyleBackColor = true;
            this.b_identifyHICP.Click += new System.EventHandler(this.b_identifyHICP_Click);
            // 
            // b_editConfigIpSettings
            // 
            this.b_editConfigIpSettings.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_editConfigIpSettings, "b_editConfigIpSettings");
            this.b_editConfigIpSettings.Name = "b_editConfigIpSettings";
            this.b_editConfigIpSettings.UseVisualStyleBackColor = true;
            this.b_editConfigIpSettings.Click += new System.EventHandler(this.b_editConfigIpSettings_Click);
            // 
            // tb_projectName
            // 
            resources.ApplyResources(this.tb_projectName, "tb_projectName");
            this.tb_projectName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_projectName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_projectName.Name = "tb_projectName";
            // 
            // tlp_connection
            // 
            resources.ApplyResources(this.tlp_connection, "tlp_connection");
            this.tlp_connection.Controls.Add(this.tb_connectionPwd, 5, 4);
            this.tlp_connection.Controls.Add(this.rb_connectionUSB, 1, 1);
            this.tlp_connection.Controls.Add(this.l_connectDevice, 0, 4);
            this.tlp_connection.Controls.Add(this.b_refresh, 1, 3);
            this.tlp_connection.Controls.Add(this.tb_connectionDevice, 1, 4);
            this.tlp_connection.Controls.Add(this.rb_connectionIP, 1, 0);
            this.tlp_connection.Controls.Add(this.label1, 0, 0);
            this.tlp_connection.Controls.Add(this.label29, 0, 2);
            this.tlp_connection.Controls.Add(this.dgv_deviceInfo, 2, 2);
            this.tlp_connection.Controls.Add(this.lb_devices, 1, 2);
            this.tlp_connection.Controls.Add(this.b_disconnect, 2, 4);
            this.tlp_connection.Controls.Add(this.b_connect, 3, 4);
            this.tlp_connection.Controls.Add(this.l_connectionPwd, 4, 4);
            this.tlp_connection.Name = "tlp_connection";
            // 
            // tb_connectionPwd
            // 
            this.tb_connectionPwd.FontDescription = null;
            this.tb_connectionPwd.HideIndicator = true;
            resources.ApplyResources(this.tb_connectionPwd, "tb_connectionPwd");
            this.tb_connectionPwd.MaxLength = 16;
            this.tb_connectionPwd.Name = "tb_connectionPwd";
            this.tb_connectionPwd.Password = "";
            this.tb_connectionPwd.ReadOnly = false;
            this.tb_connectionPwd.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            this.tb_connectionPwd.Validated += new System.EventHandler(this.ConnectionControlTextChanged);
            // 
            // rb_connectionUSB
            // 
            this.rb_connectionUSB.ForeColor = System.Drawing.Color.Black;
            this.rb_connectionUSB.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            resources.ApplyResources(this.rb_connectionUSB, "rb_connectionUSB");
            this.rb_connectionUSB.Name = "rb_connectionUSB";
            this.rb_connectionUSB.CheckedChanged += new System.EventHandler(this.rb_connectionUSB_CheckedChanged);
            // 
            // l_connectDevice
            // 
            resources.ApplyResources(this.l_connectDevice, "l_connectDevice");
            this.l_connectDevice.ForeColor = System.Drawing.Color.Black;
            this.l_connectDevice.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_connectDevice.Name = "l_connectDevice";
            // 
            // b_refresh
            // 
            this.b_refresh.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_refresh.ForeColor = System.Drawing.Color.DimGray;
            this.b_refresh.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_refresh, "b_refresh");
            this.b_refresh.Name = "b_refresh";
            this.b_refresh.UseVisualStyleBackColor = false;
            this.b_refresh.Click += new System.EventHandler(this.b_refresh_Click);
            // 
            // tb_connectionDevice
            // 
            resources.ApplyResources(this.tb_connectionDevice, "tb_connectionDevice");
            this.tb_connectionDevice.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_connectionDevice.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_connectionDevice.Name = "tb_connectionDevice";
            this.tb_connectionDevice.TextChanged += new System.EventHandler(this.ConnectionControlTextChanged);
            this.tb_connectionDevice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_connectionDevice_KeyDown);
            // 
            // rb_connectionIP
            // 
            this.rb_connectionIP.ForeColor = System.Drawing.Color.Black;
            this.rb_connectionIP.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            resources.ApplyResources(this.rb_connectionIP, "rb_connectionIP");
            this.rb_connectionIP.Name = "rb_connectionIP";
            this.rb_connectionIP.CheckedChanged += new System.EventHandler(this.rb_connectionIP_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.Black;
            this.label29.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // dgv_deviceInfo
            // 
            this.dgv_deviceInfo.AllowUserToAddRows = false;
            this.dgv_deviceInfo.AllowUserToResizeRows = false;
            this.dgv_deviceInfo.BackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dgv_deviceInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_deviceInfo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_deviceInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            resources.ApplyResources(this.dgv_deviceInfo, "dgv_deviceInfo");
            this.dgv_deviceInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_deviceInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_description,
            this.ch_value});
            this.tlp_connection.SetColumnSpan(this.dgv_deviceInfo, 4);
            dataGridViewCellStyle29.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle29.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle29.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle29.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle29.SelectionBackColor = System.Drawing.Color.FromArgb(0, 100, 200);
            dataGridViewCellStyle29.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle29.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_deviceInfo.DefaultCellStyle = dataGridViewCellStyle29;
            this.dgv_deviceInfo.EnableHeadersVisualStyles = false;
            this.dgv_deviceInfo.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_deviceInfo.Name = "dgv_deviceInfo";
            this.dgv_deviceInfo.ReadOnly = true;
            this.dgv_deviceInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle30.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle30.BackColor = System.Drawing.Color.FromArgb(0, 170, 173);
            dataGridViewCellStyle30.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle30.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle30.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle30.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle30.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_deviceInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle30;
            this.dgv_deviceInfo.RowHeadersVisible = false;
            this.dgv_deviceInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_deviceInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGridViewCellStyle31.ForeColor = System.Drawing.Color.Black;
            this.ch_description.DefaultCellStyle = dataGridViewCellStyle31;
            resources.ApplyResources(this.ch_description, "ch_description");
            this.ch_description.Name = "ch_description";
            this.ch_description.ReadOnly = true;
            dataGridViewCellStyle32.ForeColor = System.Drawing.Color.Black;
            this.ch_value.DefaultCellStyle = dataGridViewCellStyle32;
            resources.ApplyResources(this.ch_value, "ch_value");
            this.ch_value.Name = "ch_value";
            this.ch_value.ReadOnly = true;
            // 
            // lb_devices
            // 
            this.lb_devices.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.lb_devices, "lb_devices");
            this.lb_devices.FormattingEnabled = true;
            this.lb_devices.Name = "lb_devices";
            this.lb_devices.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lb_devices_DrawItem);
            this.lb_devices.SelectedIndexChanged += new System.EventHandler(this.lb_devices_SelectedIndexChanged);
            // 
            // l_connectionPwd
            // 
            resources.ApplyResources(this.l_connectionPwd, "l_connectionPwd");
            this.l_connectionPwd.ForeColor = System.Drawing.Color.Black;
            this.l_connectionPwd.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_connectionPwd.Name = "l_connectionPwd";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.DimGray;
            this.label27.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label27.Name = "label27";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // tp_configTab
            // 
            this.tp_configTab.BackColor = System.Drawing.Color.White;
            this.tp_configTab.Controls.Add(this.ct_configControlTab);
            resources.ApplyResources(this.tp_configTab, "tp_configTab");
            this.tp_configTab.Name = "tp_configTab";
            // 
            // ct_configControlTab
            // 
            resources.ApplyResources(this.ct_configControlTab, "ct_configControlTab");
            this.ct_configControlTab.Controls.Add(this.tabPage2);
            this.ct_configControlTab.Controls.Add(this.tabPage3);
            this.ct_configControlTab.Controls.Add(this.tabPage7);
            this.ct_configControlTab.Controls.Add(this.tabPage5);
            this.ct_configControlTab.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.ct_configControlTab.Multiline = true;
            this.ct_configControlTab.Name = "ct_configControlTab";
            this.ct_configControlTab.SelectedIndex = 0;
            this.ct_configControlTab.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.ct_configControlTab.SelectedIndexChanged += new System.EventHandler(this.ct_configControlTab_SelectedIndexChanged);
            this.ct_configControlTab.MouseLeave += new System.EventHandler(this.customTabControlLeft1_MouseLeave);
            this.ct_configControlTab.MouseMove += new System.Windows.Forms.MouseEventHandler(this.customTabControlLeft1_MouseEnter);
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.p_configGeneral);
            this.tabPage2.Name = "tabPage2";
            // 
            // p_configGeneral
            // 
            resources.ApplyResources(this.p_configGeneral, "p_configGeneral");
            this.p_configGeneral.Name = "p_configGeneral";
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.BackColor = System.Drawing.Color.White;
            this.tabPage3.Controls.Add(this.p_configInternal);
            this.tabPage3.Name = "tabPage3";
            // 
            // p_configInternal
            // 
            resources.ApplyResources(this.p_configInternal, "p_configInternal");
            this.p_configInternal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.p_configInternal.Name = "p_configInternal";
            // 
            // tabPage7
            // 
            resources.ApplyResources(this.tabPage7, "tabPage7");
            this.tabPage7.BackColor = System.Drawing.Color.White;
            this.tabPage7.Controls.Add(this.p_configExternal);
            this.tabPage7.Name = "tabPage7";
            // 
            // p_configExternal
            // 
            resources.ApplyResources(this.p_configExternal, "p_configExternal");
            this.p_configExternal.Name = "p_configExternal";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.White;
            this.tabPage5.Controls.Add(this.p_configExtra);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            // 
            // p_configExtra
            // 
            resources.ApplyResources(this.p_configExtra, "p_configExtra");
            this.p_configExtra.Name = "p_configExtra";
            // 
            // tp_signalsTab
            // 
            this.tp_signalsTab.BackColor = System.Drawing.Color.White;
            this.tp_signalsTab.Controls.Add(this.tableLayoutPanel1);
            this.tp_signalsTab.Controls.Add(this.b_insertRow);
            resources.ApplyResources(this.tp_signalsTab, "tp_signalsTab");
            this.tp_signalsTab.ForeColor = System.Drawing.Color.Black;
            this.tp_signalsTab.Name = "tp_signalsTab";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.p_signals, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.fl_specific_controls, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.fl_signals, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // p_signals
            // 
            resources.ApplyResources(this.p_signals, "p_signals");
            this.tableLayoutPanel1.SetColumnSpan(this.p_signals, 2);
            this.p_signals.Controls.Add(this.mps_loading);
            this.p_signals.Controls.Add(this.dgv_signals);
            this.p_signals.Name = "p_signals";
            // 
            // mps_loading
            // 
            resources.ApplyResources(this.mps_loading, "mps_loading");
            this.mps_loading.Maximum = 100;
            this.mps_loading.Name = "mps_loading";
            this.mps_loading.Speed = 5F;
            this.mps_loading.UseSelectable = true;
            this.mps_loading.Value = 50;
            // 
            // dgv_signals
            // 
            this.dgv_signals.AllowUserToAddRows = false;
            this.dgv_signals.AllowUserToResizeRows = false;
            this.dgv_signals.BackgroundColor = System.Drawing.Color.White;
            this.dgv_signals.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_signals.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_signals.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle33.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle33.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle33.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle33.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle33.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle33.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle33.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_signals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle33;
            resources.ApplyResources(this.dgv_signals, "dgv_signals");
            this.dgv_signals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle34.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle34.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle34.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle34.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle34.SelectionBackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            dataGridViewCellStyle34.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle34.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_signals.DefaultCellStyle = dataGridViewCellStyle34;
            this.dgv_signals.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_signals.EnableHeadersVisualStyles = false;
            this.dgv_signals.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_signals.Name = "dgv_signals";
            this.dgv_signals.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle35.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle35.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle35.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle35.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle35.SelectionBackColor = System.Drawing.SystemColors.HotTrack;
            dataGridViewCellStyle35.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle35.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_signals.RowHeadersDefaultCellStyle = dataGridViewCellStyle35;
            this.dgv_signals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle36.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle36.SelectionBackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            dataGridViewCellStyle36.SelectionForeColor = System.Drawing.Color.White;
            this.dgv_signals.RowsDefaultCellStyle = dataGridViewCellStyle36;
            this.dgv_signals.RowTemplate.DividerHeight = 1;
            this.dgv_signals.RowTemplate.Height = 25;
            this.dgv_signals.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_signals_CellContentClick);
            this.dgv_signals.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_signals_CellDoubleClick);
            this.dgv_signals.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_signals_CellEnter);
            this.dgv_signals.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_signals_CellMouseDown);
            this.dgv_signals.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_signals_CellMouseEnter);
            this.dgv_signals.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_signals_CellMouseLeave);
            this.dgv_signals.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_signals_CellPainting);
            this.dgv_signals.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_signals_CellValidating);
            this.dgv_signals.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgv_signals_ColumnWidthChanged);
            this.dgv_signals.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_signals_DataError);
            this.dgv_signals.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_signals_EditingControlShowing);
            this.dgv_signals.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_signals_Scroll);
            this.dgv_signals.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgv_signals_SortCompare);
            this.dgv_signals.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgv_signals_UserDeletingRow);
            this.dgv_signals.Paint += new System.Windows.Forms.PaintEventHandler(this.dgv_signals_Paint);
            this.dgv_signals.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_signals_KeyDown);
            this.dgv_signals.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgv_signals_MouseClick);
            this.dgv_signals.MouseLeave += new System.EventHandler(this.dgv_signals_MouseLeave);
            // 
            // fl_specific_controls
            // 
            resources.ApplyResources(this.fl_specific_controls, "fl_specific_controls");
            this.fl_specific_controls.BackColor = System.Drawing.Color.White;
            this.fl_specific_controls.Controls.Add(this.label3);
            this.fl_specific_controls.Controls.Add(this.l_signalsCounter);
            this.fl_specific_controls.Name = "fl_specific_controls";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // l_signalsCounter
            // 
            resources.ApplyResources(this.l_signalsCounter, "l_signalsCounter");
            this.l_signalsCounter.ForeColor = System.Drawing.Color.Black;
            this.l_signalsCounter.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_signalsCounter.Name = "l_signalsCounter";
            // 
            // fl_signals
            // 
            resources.ApplyResources(this.fl_signals, "fl_signals");
            this.fl_signals.BackColor = System.Drawing.Color.White;
            this.fl_signals.Controls.Add(this.b_Check);
            this.fl_signals.Controls.Add(this.b_deleteRow);
            this.fl_signals.Controls.Add(this.n_rowsAdd);
            this.fl_signals.Controls.Add(this.b_insertMultipleRows);
            this.fl_signals.Controls.Add(this.b_moveDown);
            this.fl_signals.Controls.Add(this.b_moveUp);
            this.fl_signals.Controls.Add(this.b_signalsFontSize);
            this.fl_signals.Controls.Add(this.b_export);
            this.fl_signals.Controls.Add(this.b_import);
            this.fl_signals.Controls.Add(this.b_signalsConfig);
            this.fl_signals.Controls.Add(this.cb_signalsHideDisabled);
            this.fl_signals.Name = "fl_signals";
            // 
            // n_rowsAdd
            // 
            resources.ApplyResources(this.n_rowsAdd, "n_rowsAdd");
            this.n_rowsAdd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.n_rowsAdd.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.n_rowsAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.n_rowsAdd.Name = "n_rowsAdd";
            this.n_rowsAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.n_rowsAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.n_rowsAdd_KeyDown);
            // 
            // b_moveDown
            // 
            this.b_moveDown.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_moveDown.ForeColor = System.Drawing.Color.DimGray;
            this.b_moveDown.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_moveDown, "b_moveDown");
            this.b_moveDown.Name = "b_moveDown";
            this.b_moveDown.UseVisualStyleBackColor = false;
            this.b_moveDown.Click += new System.EventHandler(this.b_moveDown_Click);
            // 
            // b_moveUp
            // 
            this.b_moveUp.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_moveUp.ForeColor = System.Drawing.Color.DimGray;
            this.b_moveUp.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_moveUp, "b_moveUp");
            this.b_moveUp.Name = "b_moveUp";
            this.b_moveUp.UseVisualStyleBackColor = false;
            this.b_moveUp.Click += new System.EventHandler(this.b_moveUp_Click);
            // 
            // b_signalsFontSize
            // 
            this.b_signalsFontSize.BackgroundImage = global::QuameTix.Properties.Resources.fontSize;
            resources.ApplyResources(this.b_signalsFontSize, "b_signalsFontSize");
            this.b_signalsFontSize.Name = "b_signalsFontSize";
            this.b_signalsFontSize.TabStop = false;
            this.b_signalsFontSize.Click += new System.EventHandler(this.b_signalsFontSize_Click);
            this.b_signalsFontSize.MouseEnter += new System.EventHandler(this.b_signalsFontSize_MouseEnter);
            this.b_signalsFontSize.MouseLeave += new System.EventHandler(this.b_signalsFontSize_MouseLeave);
            // 
            // b_export
            // 
            this.b_export.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_export.ForeColor = System.Drawing.Color.DimGray;
            this.b_export.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_export, "b_export");
            this.b_export.Name = "b_export";
            this.b_export.UseVisualStyleBackColor = false;
            this.b_export.Click += new System.EventHandler(this.b_Export_Click);
            // 
            // b_import
            // 
            this.b_import.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_import.ForeColor = System.Drawing.Color.DimGray;
            this.b_import.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_import, "b_import");
            this.b_import.Name = "b_import";
            this.b_import.UseVisualStyleBackColor = false;
            this.b_import.Click += new System.EventHandler(this.b_import_Click);
            // 
            // b_signalsConfig
            // 
            this.b_signalsConfig.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_signalsConfig.ForeColor = System.Drawing.Color.DimGray;
            this.b_signalsConfig.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_signalsConfig, "b_signalsConfig");
            this.b_signalsConfig.Name = "b_signalsConfig";
            this.b_signalsConfig.UseVisualStyleBackColor = false;
            this.b_signalsConfig.Click += new System.EventHandler(this.b_signalsConfig_Click);
            // 
            // cb_signalsHideDisabled
            // 
            this.cb_signalsHideDisabled.ForeColor = System.Drawing.Color.Black;
            this.cb_signalsHideDisabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            resources.ApplyResources(this.cb_signalsHideDisabled, "cb_signalsHideDisabled");
            this.cb_signalsHideDisabled.Name = "cb_signalsHideDisabled";
            this.cb_signalsHideDisabled.CheckedChanged += new System.EventHandler(this.cb_signalsHideDisabled_CheckedChanged);
            // 
            // tp_uploadDownload
            // 
            this.tp_uploadDownload.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tp_uploadDownload, "tp_uploadDownload");
            this.tp_uploadDownload.Name = "tp_uploadDownload";
            // 
            // tp_diagnosticTab
            // 
            this.tp_diagnosticTab.BackColor = System.Drawing.Color.White;
            this.tp_diagnosticTab.Controls.Add(this.p_diagnostic);
            resources.ApplyResources(this.tp_diagnosticTab, "tp_diagnosticTab");
            this.tp_diagnosticTab.Name = "tp_diagnosticTab";
            // 
            // p_diagnostic
            // 
            resources.ApplyResources(this.p_diagnostic, "p_diagnostic");
            this.p_diagnostic.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.p_diagnostic.Name = "p_diagnostic";
            // 
            // pb_logoIntesis
            // 
            resources.ApplyResources(this.pb_logoIntesis, "pb_logoIntesis");
            this.pb_logoIntesis.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.pb_logoIntesis.Name = "pb_logoIntesis";
            this.pb_logoIntesis.TabStop = false;
            // 
            // p_welcomePanel2
            // 
            resources.ApplyResources(this.p_welcomePanel2, "p_welcomePanel2");
            this.p_welcomePanel2.Name = "p_welcomePanel2";
            // 
            // b_shrink
            // 
            this.b_shrink.BackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.b_shrink.BackgroundImage = global::QuameTix.Properties.Resources.compress_up;
            resources.ApplyResources(this.b_shrink, "b_shrink");
            this.b_shrink.Name = "b_shrink";
            this.b_shrink.TabStop = false;
            this.b_shrink.Click += new System.EventHandler(this.b_shrink_Click);
            this.b_shrink.MouseEnter += new System.EventHandler(this.b_shrink_MouseEnter);
            this.b_shrink.MouseLeave += new System.EventHandler(this.b_shrink_MouseLeave);
            // 
            // tt_signals
            // 
            this.tt_signals.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_signals.StyleManager = null;
            this.tt_signals.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mpb_loadProject);
            this.Controls.Add(this.pb_logoIntesis);
            this.Controls.Add(this.p_welcomePanel2);
            this.Controls.Add(this.b_shrink);
            this.Controls.Add(this.p_connected);
            this.Controls.Add(this.ms_generalMenu);
            this.Controls.Add(this.ct_mainControlTab);
            this.Controls.Add(this.p_welcomePanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.KeyPreview = true;
            this.MainMenuStrip = this.ms_generalMenu;
            this.Name = "frmMain";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormMainClose);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.flp_startMenu.ResumeLayout(false);
            this.flp_startMenu.PerformLayout();
            this.p_moduleNews.ResumeLayout(false);
            this.p_moduleNews.PerformLayout();
            this.p_moduleStart.ResumeLayout(false);
            this.p_moduleStart.PerformLayout();
            this.p_moduleRecent.ResumeLayout(false);
            this.p_moduleRecent.PerformLayout();
            this.p_moduleImport.ResumeLayout(false);
            this.p_moduleImport.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ms_generalMenu.ResumeLayout(false);
            this.ms_generalMenu.PerformLayout();
            this.p_welcomePanel.ResumeLayout(false);
            this.p_connected.ResumeLayout(false);
            this.p_connected.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.b_subConnect)).EndInit();
            this.ct_mainControlTab.ResumeLayout(false);
            this.tp_mainTab.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tlp_connection.ResumeLayout(false);
            this.tlp_connection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_deviceInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.tp_configTab.ResumeLayout(false);
            this.ct_configControlTab.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tp_signalsTab.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.p_signals.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_signals)).EndInit();
            this.fl_specific_controls.ResumeLayout(false);
            this.fl_specific_controls.PerformLayout();
            this.fl_signals.ResumeLayout(false);
            this.fl_signals.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.n_rowsAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.b_signalsFontSize)).EndInit();
            this.tp_diagnosticTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoIntesis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.b_shrink)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
