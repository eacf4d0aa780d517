/*
 * Dockable diagnostic toolbar whose buttons raise events for the host to handle: log on and off,
 * hardware test, admin and support mode, INFO? and RESET! command requests, and a choice of five
 * layout files. The box keeps its own flags for auto logs, admin mode and support mode. The host
 * writes the two mode flags through the properties and changes button colours, icons and bar state
 * through the internal methods. The bar docks to the top or left as the window's shape changes.
 * Events are raised without null checks, so each one needs a subscriber before its button is
 * clicked.
 */
#region frmDiagnosticBox.cs

#region headers

using System;
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Properties;
using MetroFramework;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace QuameTix
{
    public class frmDiagnosticBox : DiagnosticDockContent
    {
        #region Constructor

        public frmDiagnosticBox()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region private methods

        /// <summary>
        /// Replaces the images set in InitializeComponent with OEM-converted versions; it runs on
        /// Load. DisableLogs(bool, int) uses the same conversion to restore the log icon.
        /// </summary>
        private void SetOEMIcons()
        {
            b_autoLogs.Image = IntesisImages.ConvertImageByOem(Resources.diag_log, true);
            b_adminMode.Image = IntesisImages.ConvertImageByOem(Resources.diag_admin, true);
            b_supportMode.Image = IntesisImages.ConvertImageByOem(Resources.diag_support, true);
            b_testHW.Image = IntesisImages.ConvertImageByOem(Resources.diag_hardware, true);
            b_sendInfo.Image = IntesisImages.ConvertImageByOem(Resources.diag_cmd_info, true);
            b_sendReset.Image = IntesisImages.ConvertImageByOem(Resources.diag_cmd_reset, true);

            b_preset.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset, true);
            b_preset1.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset_p1, true);
            b_preset2.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset_p2, true);
            b_preset3.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset_p3, true);
            b_preset4.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset_p4, true);
            b_preset5.Image = IntesisImages.ConvertImageByOem(Resources.diag_preset_p5, true);
        }

        /// <summary>
        /// Pairs raising EnableConsoleLogs (with a null sender) with turning power saving off;
        /// StopLogs reverses both steps.
        /// </summary>
        private void StartLogs()
        {
            EnableConsoleLogs(null, new EventArgs());
            PowerManager.PowerSaveOff();
        }

        private void StopLogs()
        {
            // The sender here is a boxed true, unlike the null in StartLogs, so handlers that read
            // the sender see a different value.
            DisableConsoleLogs(true, new EventArgs());
            PowerManager.PowerSaveOn();
        }

        #endregion

        #region Events

        public event EventHandler EnableConsoleLogs;

        public event EventHandler DisableConsoleLogs;

        /// <summary>
        /// The sender carries the command text, "INFO?" or "RESET!".
        /// </summary>
        public event EventHandler SendCommandRequest;

        /// <summary>
        /// Raised with an empty-string sender, both by the admin button and before a reset while
        /// AdminMode is set.
        /// </summary>
        public event EventHandler EnableDisableAdminMode;

        public event EventHandler EnableSupportMode;

        public event EventHandler PerformHardwareTest;

        /// <summary>
        /// The sender carries the layout file name, "layout_1.xml" through "layout_5.xml".
        /// </summary>
        public event EventHandler SetDiagnosticLayout;

        #endregion Events

        #region properties

        /// <summary>
        /// Flipped by each click on the log button. Both DisableLogs overloads clear it, so the
        /// next click starts logs again.
        /// </summary>
        private bool _autoLogsEnabled = false;

        /// <summary>
        /// Stored only; the host sets it. The key handler reads it to decide which buttons may be
        /// toggled.
        /// </summary>
        public bool SupportMode
        {
            get => _isSupportMode;
            set => _isSupportMode = value;
        }

        private bool _isSupportMode;

        /// <summary>
        /// The reset handler reads this to decide whether to raise the admin-mode event first. The
        /// Ctrl+Alt+D shortcut is ignored while it is set.
        /// </summary>
        public bool AdminMode
        {
            get => _isAdminMode;
            set => _isAdminMode = value;
        }

        private bool _isAdminMode;

        #endregion properties

        #region internal methods

        /// <summary>
        /// Sets color and visibility of a given control. Necessary to modify a control in a SubThread
        /// </summary>
        /// <param name="ctrl">Control</param>
        /// <param name="backColor">Color</param>
        private delegate void SetControlPropertiesCallback(
            Control ctrl,
            Color backColor,
            bool enabled,
            bool visible);

        /// <summary>
        /// When called from a thread other than the one that owns ctrl, Invoke runs this method
        /// again on the form's thread and blocks until it finishes. On that thread the else branch
        /// applies all three properties at once.
        /// </summary>
        private void SetControlProperties(
            Control ctrl,
            Color backColor,
            bool enabled,
            bool visible)
        {
            // InvokeRequired required compares the thread ID of the calling thread
            // to the thread ID of the creating thread. If these threads are different,
            // it returns true.
            if (ctrl.InvokeRequired)
            {
                var d = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(d, ctrl, backColor, enabled, visible);
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        #endregion internal methods

        #region Event handling

        private void frmDiagnosticBox_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();

            Icon = JalvirixOem.Icon;
            SetOEMIcons();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// A wider-than-tall window puts the bar across the top in flow layout. A square or taller
        /// window stacks it down the left side. For example, 800×200 docks top and 200×200 docks
        /// left.
        /// </summary>
        private void frmDiagnosticBox_SizeChanged(object sender, EventArgs e)
        {
            if (Width > Height)
            {
                ts_barMenu.Dock = DockStyle.Top;
                ts_barMenu.LayoutStyle = ToolStripLayoutStyle.Flow;
            }
            else
            {
                ts_barMenu.Dock = DockStyle.Left;
                ts_barMenu.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            }

            // Processes pending window messages so the bar is laid out in its new orientation
            // before the handler returns. Only while the box is in a window that is not being
            // disposed: once the main window has closed, Mono's DoEvents would take the quit
            // message it posted, and the program would not end.
            if (TopLevelControl?.Disposing == false)
                Application.DoEvents();
        }

        /// <summary>
        /// The flag flips before the check, so the first click after start-up or after DisableLogs
        /// starts logs.
        /// </summary>
        private void b_autoLogs_Click(object sender, EventArgs e)
        {
            _autoLogsEnabled = !_autoLogsEnabled;

            if (_autoLogsEnabled)
                StartLogs();
            else
                StopLogs();
        }

        private void b_testHW_Click(object sender, EventArgs e)
        {
            // Passes an empty-string sender and forwards the click's own EventArgs.
            PerformHardwareTest("", e);
        }

        private void b_sendInfo_Click(object sender, EventArgs e)
        {
            SendCommandRequest("INFO?", new EventArgs());
        }

        private void b_sendReset_Click(object sender, EventArgs e)
        {
            // The confirmation is owned by the first open form, not by this box. Choosing Cancel
            // sends nothing.
            if (MetroMessageBox.Show(Application.OpenForms[0], Resources.diag_reset_confirmation, "",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                // In admin mode, raises the same event the admin button raises, and it does so
                // before the RESET! request is sent.
                if (AdminMode)
                {
                    AdminModeRequest();
                }

                SendCommandRequest("RESET!", new EventArgs());
            }
        }

        private void b_adminMode_Click(object sender, EventArgs e)
        {
            AdminModeRequest();
        }

        private void AdminModeRequest()
        {
            EnableDisableAdminMode("", new EventArgs());
        }

        private void b_supportMode_Click(object sender, EventArgs e)
        {
            EnableSupportMode("", new EventArgs());
        }

        private void frmDiagnosticBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt &&
                e.KeyCode == Keys.D)
            {
                if (!_isAdminMode && !_isSupportMode)
                {
                    if (b_supportMode.Visible)
                    {
                        b_supportMode.Visible = false;
                        b_adminMode.Visible = false;
                    }
                    else
                    {
                        b_supportMode.Visible = true;
                    }
                }
            }
            else if (e.Control && e.Alt &&
                     e.KeyCode == Keys.I)
            {
                if (_isSupportMode)
                {
                    if (b_adminMode.Visible)
                    {
                        b_adminMode.Visible = false;
                    }
                    else
                    {
                        b_adminMode.Visible = true;
                    }
                }
            }
        }

        #endregion Event handling

        #region public gui methods

        /// <summary>
        /// Tints the support button light violet (190, 190, 255). DisableGodButton restores the 240
        /// grey that matches the bar background and also hides the admin button.
        /// </summary>
        internal void EnableGodButton()
        {
            b_supportMode.BackColor = Color.FromArgb(190, 190, 255);
        }

        /// <summary>
        /// Only recolours the log icon. It does not touch _autoLogsEnabled and changes the button
        /// directly, without Invoke.
        /// </summary>
        internal void EnableLogs()
        {
            b_autoLogs.Image = IntesisImages.SetImageColor(Resources.diag_log, JalvirixColors.DIAG_LOG_ENABLED);
        }

        /// <summary>
        /// Resets the log button's colour and icon on the UI thread through Invoke, then clears the
        /// flag. The parameterless overload clears only the flag and leaves the icon as it is.
        /// </summary>
        internal void DisableLogs(bool commsEnabled, int debugLevel)
        {
            Invoke(() =>
            {
                b_autoLogs.BackColor = Color.FromArgb(240, 240, 240);
                b_autoLogs.Image = IntesisImages.ConvertImageByOem(Resources.diag_log, true);
            });
            _autoLogsEnabled = false;
        }

        internal void DisableLogs()
        {
            _autoLogsEnabled = false;
        }

        internal void DisableGodButton()
        {
            b_supportMode.BackColor = Color.FromArgb(240, 240, 240);
            b_adminMode.Visible = false;
        }

        /// <summary>
        /// Same tint and grey pair as the support button, applied to the admin button, and without
        /// changing its visibility.
        /// </summary>
        internal void ActiveGodButton()
        {
            b_adminMode.BackColor = Color.FromArgb(190, 190, 255);
        }

        internal void InactiveGodButton()
        {
            b_adminMode.BackColor = Color.FromArgb(240, 240, 240);
        }

        /// <summary>
        /// Both go through SetControlProperties, so they can be called from any thread. DisableBar
        /// keeps the bar visible and keeps its current colour.
        /// </summary>
        internal void EnableBar()
        {
            SetControlProperties(ts_barMenu, ts_barMenu.BackColor, true, true);
        }

        internal void DisableBar()
        {
            SetControlProperties(ts_barMenu, ts_barMenu.BackColor, false, true);
        }

        /// <summary>
        /// Each of the five preset items raises SetDiagnosticLayout with its own fixed file name as
        /// the sender.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetDiagnosticLayout("layout_1.xml", new EventArgs());
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            SetDiagnosticLayout("layout_2.xml", new EventArgs());
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            SetDiagnosticLayout("layout_3.xml", new EventArgs());
        }

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            SetDiagnosticLayout("layout_4.xml", new EventArgs());
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            SetDiagnosticLayout("layout_5.xml", new EventArgs());
        }

        /// <summary>
        /// After the base handling, a box docked as a document but not visible is activated through
        /// its DockHandler so that it is shown.
        /// </summary>
        protected override void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);
            if ((DockState == DockState.Document) && !Visible)
            {
                DockHandler.Activate();
            }
        }

        /// <summary>
        /// Passing true hides the hardware-test button and passing false shows it.
        /// </summary>
        internal void DisableHwTest(bool hideHwTest)
        {
            b_testHW.Visible = !hideHwTest;
        }

        #endregion

        #region Windows Form Designer generated code

        protected internal System.ComponentModel.IContainer components = null;
        protected internal Panel p_DiagnosticBox;
        protected internal MetroFramework.Components.MetroToolTip tt_diagnostic;
        protected internal ToolStrip ts_barMenu;
        protected internal ToolStripButton b_adminMode;
        protected internal ToolStripButton b_testHW;
        protected internal ToolStripSeparator toolStripSeparator1;
        protected internal ToolStripButton b_supportMode;
        protected internal ToolStripSplitButton b_preset;
        protected internal ToolStripMenuItem b_preset1;
        protected internal ToolStripMenuItem b_preset2;
        protected internal ToolStripMenuItem b_preset3;
        protected internal ToolStripMenuItem b_preset4;
        protected internal ToolStripMenuItem b_preset5;
        protected internal ToolStripButton b_autoLogs;
        protected internal ToolStripButton b_sendInfo;
        protected internal ToolStripButton b_sendReset;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the bar items in this order: test, logs, support, admin, separator, info, reset,
        /// presets. It also wires Load, SizeChanged and KeyDown. The images set here are replaced
        /// on Load, and AllowItemReorder lets the user drag items to a new order.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiagnosticBox));
            p_DiagnosticBox = new Panel();
            ts_barMenu = new ToolStrip();
            b_testHW = new ToolStripButton();
            b_autoLogs = new ToolStripButton();
            b_supportMode = new ToolStripButton();
            b_adminMode = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            b_sendInfo = new ToolStripButton();
            b_sendReset = new ToolStripButton();
            b_preset = new ToolStripSplitButton();
            b_preset1 = new ToolStripMenuItem();
            b_preset2 = new ToolStripMenuItem();
            b_preset3 = new ToolStripMenuItem();
            b_preset4 = new ToolStripMenuItem();
            b_preset5 = new ToolStripMenuItem();
            tt_diagnostic = new MetroFramework.Components.MetroToolTip();
            p_DiagnosticBox.SuspendLayout();
            ts_barMenu.SuspendLayout();
            SuspendLayout();
            // 
            // p_DiagnosticBox
            // 
            resources.ApplyResources(p_DiagnosticBox, "p_DiagnosticBox");
            p_DiagnosticBox.BackColor = Color.FromArgb(240, 240, 240);
            p_DiagnosticBox.Controls.Add(ts_barMenu);
            p_DiagnosticBox.Name = "p_DiagnosticBox";
            // 
            // ts_barMenu
            // 
            ts_barMenu.AllowItemReorder = true;
            resources.ApplyResources(ts_barMenu, "ts_barMenu");
            ts_barMenu.BackColor = Color.FromArgb(240, 240, 240);
            ts_barMenu.GripStyle = ToolStripGripStyle.Hidden;
            ts_barMenu.ImageScalingSize = new Size(22, 22);
            ts_barMenu.Items.AddRange(new ToolStripItem[]
            {
                b_testHW,
                b_autoLogs,
                b_supportMode,
                b_adminMode,
                toolStripSeparator1,
                b_sendInfo,
                b_sendReset,
                b_preset
            });
            ts_barMenu.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            ts_barMenu.Name = "ts_barMenu";
            // 
            // b_testHW
            // 
            b_testHW.AutoToolTip = false;
            resources.ApplyResources(b_testHW, "b_testHW");
            b_testHW.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_testHW.Image = Resources.diag_hardware;
            b_testHW.Name = "b_testHW";
            b_testHW.Click += b_testHW_Click;
            // 
            // b_autoLogs
            // 
            b_autoLogs.AutoToolTip = false;
            resources.ApplyResources(b_autoLogs, "b_autoLogs");
            b_autoLogs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_autoLogs.Image = Resources.diag_log;
            b_autoLogs.Name = "b_autoLogs";
            b_autoLogs.Click += b_autoLogs_Click;
            // 
            // b_supportMode
            // 
            b_supportMode.AutoToolTip = false;
            resources.ApplyResources(b_supportMode, "b_supportMode");
            b_supportMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_supportMode.Image = Resources.diag_support;
            b_supportMode.Name = "b_supportMode";
            b_supportMode.Click += b_supportMode_Click;
            // 
            // b_adminMode
            // 
            b_adminMode.AutoToolTip = false;
            resources.ApplyResources(b_adminMode, "b_adminMode");
            b_adminMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_adminMode.Image = Resources.diag_admin;
            b_adminMode.Name = "b_adminMode";
            b_adminMode.Click += b_adminMode_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // b_sendInfo
            // 
            b_sendInfo.AutoToolTip = false;
            resources.ApplyResources(b_sendInfo, "b_sendInfo");
            b_sendInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_sendInfo.Image = Resources.diag_cmd_info;
            b_sendInfo.Name = "b_sendInfo";
            b_sendInfo.Click += b_sendInfo_Click;
            // 
            // b_sendReset
            // 
            b_sendReset.AutoToolTip = false;
            resources.ApplyResources(b_sendReset, "b_sendReset");
            b_sendReset.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_sendReset.Image = Resources.diag_cmd_reset;
            b_sendReset.Name = "b_sendReset";
            b_sendReset.Click += b_sendReset_Click;
            // 
            // b_preset
            // 
            b_preset.DisplayStyle = ToolStripItemDisplayStyle.Image;
            b_preset.DropDownItems.AddRange(new ToolStripItem[]
            {
                b_preset1,
                b_preset2,
                b_preset3,
                b_preset4,
                b_preset5
            });
            b_preset.Image = Resources.diag_preset;
            resources.ApplyResources(b_preset, "b_preset");
            b_preset.Name = "b_preset";
            // 
            // b_preset1
            // 
            b_preset1.Name = "b_preset1";
            resources.ApplyResources(b_preset1, "b_preset1");
            b_preset1.Click += toolStripMenuItem1_Click;
            // 
            // b_preset2
            // 
            b_preset2.Name = "b_preset2";
            resources.ApplyResources(b_preset2, "b_preset2");
            b_preset2.Click += toolStripMenuItem2_Click;
            // 
            // b_preset3
            // 
            b_preset3.Name = "b_preset3";
            resources.ApplyResources(b_preset3, "b_preset3");
            b_preset3.Click += toolStripMenuItem3_Click;
            // 
            // b_preset4
            // 
            b_preset4.Name = "b_preset4";
            resources.ApplyResources(b_preset4, "b_preset4");
            b_preset4.Click += toolStripMenuItem4_Click;
            // 
            // b_preset5
            // 
            b_preset5.Name = "b_preset5";
            resources.ApplyResources(b_preset5, "b_preset5");
            b_preset5.Click += toolStripMenuItem5_Click;
            // 
            // tt_diagnostic
            // 
            tt_diagnostic.Style = MetroColorStyle.Blue;
            tt_diagnostic.StyleManager = null;
            tt_diagnostic.Theme = MetroThemeStyle.Light;
            // 
            // frmDiagnosticBox
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(p_DiagnosticBox);
            Name = "frmDiagnosticBox";
            ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            Load += frmDiagnosticBox_Load;
            SizeChanged += frmDiagnosticBox_SizeChanged;
            KeyDown += frmDiagnosticBox_KeyDown;
            p_DiagnosticBox.ResumeLayout(false);
            ts_barMenu.ResumeLayout(false);
            ts_barMenu.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
#endregion
