/*
 * Shows a live, throttled list of sent and received messages in a dockable diagnostic window.
 * WriteInformation can forward each message to the SelroTorLog, cuts it to length and queues it
 * under a mutex in a shared pending list, tagged TX or RX. The background thread started by
 * StartTextBoxPrinter moves onto the UI thread every 500 ms (2000 ms once over 1000 items are
 * pending), hands the list to the list box and empties it. The COMMS and DEBUG checkboxes send
 * commands through SendCommandRequestWithPrefix and flip only when it returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Models;
using QuameTix.Forms.Controls;
using QuameTix.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    public class frmDiagnosticExternal : DiagnosticDockContent
    {
        #region Fields

        /// <summary>
        /// Longer messages are cut to 800 characters plus " [...]", so a displayed entry is at most
        /// 806 characters.
        /// </summary>
        private const int MAX_LENGHT_MESSAGE = 800;
        /// <summary>
        /// Base painter sleep in milliseconds, multiplied by 4 under a heavy backlog.
        /// </summary>
        private const int PAINTTHREAD_TOUT = 500;

        private readonly Color jalvirixGreen = JalvirixOem.CorporativeColor;
        
        /// <summary>
        /// Decides whether WriteInformation forwards text to _mLog, and which look the b_log hover
        /// handlers show.
        /// </summary>
        private bool logEnabled = false;

        /// <summary>
        /// Follows cb_enabled. While false the painter still clears the pending list, so messages
        /// arriving then are dropped rather than held for later.
        /// </summary>
        private bool viewEnabled = true;

        /// <summary>
        /// Pending messages shared by WriteInformation and the painter; read or change it only
        /// while holding _mutex.
        /// </summary>
        private readonly List<Tuple<string, MessageCategory>> sb = new List<Tuple<string, MessageCategory>>();
        private Mutex _mutex;
        private SelroTorLog _mLog;
        private Thread paintTextBoxThread = null;
        /// <summary>
        /// Level sent as "DEBUG=&lt;level&gt;" when debug output is switched on.
        /// </summary>
        private readonly int _externalDebugLevel;

        #endregion

        #region Components

        protected internal Button b_dock;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal Button b_log;
        protected internal DiagnosticListBox lb_externalInfo;
        protected internal CheckBox cb_autoScroll;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected internal CheckBox cb_comms;
        protected internal CheckBox cb_debug;
        protected internal CheckBox cb_enabled;
        private System.ComponentModel.IContainer components = null;

        #endregion

        private JalvirixButton b_clear;

        #region Properties

        /// <summary>
        /// When set, the painter skips its flush and leaves its loop after the current sleep.
        /// </summary>
        public bool StopThreadPaintBox { get; set; } = false;

        /// <summary>
        /// True while the painter loop runs, so callers can wait for it to finish after setting
        /// StopThreadPaintBox.
        /// </summary>
        public bool PaintThreadRunning { get; set; } = false;

        #endregion

        #region Delegates

        private delegate void SetTextInTextBoxCallback(RichTextBox tb, string text);

        #endregion

        #region Native methods from User32.dll

        private static class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("user32.dll")]
            public static extern int SendMessage(IntPtr hWnd, uint wMsg, UIntPtr wParam, IntPtr lParam);
        }

        #endregion

        #region Events

        public event frmMain.SendCommandEventHandler SendCommandRequestWithPrefix;

        #endregion

        #region Constructor

        public frmDiagnosticExternal(SelroTorLog mLog, int debugLevel)
        {
            _externalDebugLevel = debugLevel;

            _mLog = mLog;
            _mutex = new Mutex();

            // Initialize components
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Tipical delegate threat procedure to paint text in listbox

        /// <summary>
        /// Batches of 100 or more go to the list box in one AddRangeToListBox call, smaller ones
        /// item by item; BeginUpdate/EndUpdate hold back redrawing until the whole batch is in.
        /// Must run on the UI thread.
        /// </summary>
        private void SetTextInTextBox(List<Tuple<string, MessageCategory>> builder)
        {
            if (viewEnabled)
            {
                lb_externalInfo.BeginUpdate();

                if (builder.Count >= 100)
                {
                    lb_externalInfo.AddRangeToListBox(builder, cb_autoScroll.Checked);
                }
                else
                {
                    foreach (var item in builder)
                    {
                        lb_externalInfo.AddNewItemToListBox(item, cb_autoScroll.Checked);
                    }
                }

                lb_externalInfo.EndUpdate();
            }
        }

        /// <summary>
        /// Runs on the background thread. Invoke blocks until the UI thread has run the flush, so
        /// the list box is only touched there; the mutex keeps writers from adding to sb during
        /// SetTextInTextBox and Clear.
        /// </summary>
        private void PaintTextBoxThread()
        {
            PaintThreadRunning = true;
            while (!StopThreadPaintBox)
            {
                try
                {
                    // Read without the mutex as a rough throttle: 1500 pending gives 500 × 4 =
                    // 2000 ms of sleep, exactly 1000 gives 500 ms.
                    var modifier = (sb.Count > 1000) ? 4 : 1;
                    Invoke(new Action(() =>
                    {
                        _mutex.WaitOne();
                        if (sb.Count > 0 && !StopThreadPaintBox)
                        {
                            SetTextInTextBox(sb);
                            sb.Clear();
                        }
                        _mutex.ReleaseMutex();
                    }));

                    // sleep
                    Thread.Sleep(PAINTTHREAD_TOUT * modifier);


                }
                catch (Exception ex)
                {
                    // Exceptions, such as Invoke failing while the form has no handle, are logged
                    // and the loop carries on.
                    SessionLog.WriteError(ex);
                }
            }
            PaintThreadRunning = false;
        }

        #endregion

        #region Form events


        private void frmDiagnosticExternal_Paint(object sender, PaintEventArgs e)
        {
            // Draws the border
            Rectangle r = this.ClientRectangle;
            // Shrinking the rectangle keeps the outline's right and bottom edges inside the client
            // area, where they stay visible.
            r.Height -= 2;
            r.Width -= 1;
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(10, 108, 20), 1), r);
        }

        /// <summary>
        /// Hover look: white background with the dark undock image; MouseLeave restores the
        /// corporate colour.
        /// </summary>
        private void b_dock_MouseEnter(object sender, EventArgs e)
        {
            b_dock.BackColor = Color.White;
            b_dock.BackgroundImage = Properties.Resources.Undock_black;
            b_dock.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_dock_MouseLeave(object sender, EventArgs e)
        {
            b_dock.BackColor = jalvirixGreen;
            b_dock.BackgroundImage = Properties.Resources.Undock;
            b_dock.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// If we are using docked windows, the mouse move is enabled, so when
        /// the cursor is over, the window will be focused
        /// </summary>
        private void frmDiagnosticExternal_MouseMove(object sender, MouseEventArgs e)
        {
            BringToFront();
        }

        private void frmDiagnosticExternal_Load(object sender, EventArgs e)
        {
            // Assigns the tab order of the form's controls.
            TabOrderManager pestaña = new TabOrderManager(this);

            // Establecer orden de la pestaña
            pestaña.SetTabOrder();

            // Icon
            Icon = JalvirixOem.Icon;

            //flicker-free               
            panel1.BackColor = JalvirixOem.CorporativeColor;
            // DoubleBuffered is a protected property of Control, so reflection with NonPublic is
            // used to switch it on for the list box and cut flicker during bursts.
            lb_externalInfo.GetType().GetProperty("DoubleBuffered",
              System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
              .SetValue(lb_externalInfo, true, null);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,
                                       true);

            b_log.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            b_dock.TabStop = false;
            b_dock.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);

            lb_externalInfo.BringToFront();
            lb_externalInfo.Focus();
        }

        #endregion

        #region Button events

        private void b_log_Click(object sender, EventArgs e)
        {
            EnableOrDisableLogs(!logEnabled);
        }

        /// <summary>
        /// logEnabled is set before the marker is written, so "LOG ENABLED" also reaches the log
        /// while "LOG DISABLED" only shows on screen. Markers pass sendText true, so they are
        /// tagged MSG_TX.
        /// </summary>
        private void EnableOrDisableLogs(bool enable)
        {
            logEnabled = enable;
            if (!logEnabled)
            {
                WriteInformation("----LOG DISABLED----", true);
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Properties.Resources.log_icon;

                // Stop log
                _mLog.StopLogThread = true;
            }
            else
            {
                WriteInformation("----LOG ENABLED----", true);
                b_log.BackColor = Color.White; 
                b_log.BackgroundImage = Properties.Resources.log_icon_invert;

                // Start thread
                _mLog.StopLogThread = false;
            }

            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// While hovering, the button previews the look of the opposite state; MouseLeave goes back
        /// to the look of the current state.
        /// </summary>
        private void b_log_MouseEnter(object sender, EventArgs e)
        {
            if (logEnabled)
            {
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Properties.Resources.log_icon;
            }
            else
            {
                b_log.BackColor = System.Drawing.Color.White;
                b_log.BackgroundImage = Properties.Resources.log_icon_invert;
            }
            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_log_MouseLeave(object sender, EventArgs e)
        {
            if (!logEnabled)
            {
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Properties.Resources.log_icon;
            }
            else
            {
                b_log.BackColor = System.Drawing.Color.White;
                b_log.BackgroundImage = Properties.Resources.log_icon_invert;
            }

            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_clear_Click(object sender, EventArgs e)
        {
            // Clears only what is displayed; messages still pending in sb appear on the next
            // painter pass.
            lb_externalInfo.ClearMessages();
        }

        private void cb_enabled_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_enabled.Checked)
            {
                viewEnabled = true;
            }
            else
            {
                viewEnabled = false;
            }
        }

        /// <summary>
        /// AutoCheck is off, so clicking does not toggle the box. A checked box sends "COMMS=0" and
        /// an unchecked one "COMMS=1", and the check flips only when the handler returns true.
        /// </summary>
        private void cb_comms_Click(object sender, EventArgs e)
        {
            bool retVal = false;
            string command = cb_comms.Checked ? "COMMS=0" : "COMMS=1";

            retVal = SendCommandRequestWithPrefix(command, new SendCommandEventArgs());

            // if ok
            cb_comms.Checked = (retVal == true) ? !cb_comms.Checked : cb_comms.Checked;
        }

        private void cb_debug_Click(object sender, EventArgs e)
        {
            bool retVal = false;
            // For example, with level 3 an unchecked box sends "DEBUG=3" and a checked one
            // "DEBUG=0".
            string command = cb_debug.Checked ? "DEBUG=0" : "DEBUG=" + _externalDebugLevel.ToString();

            retVal = SendCommandRequestWithPrefix(command, new SendCommandEventArgs());

            // if ok
            cb_debug.Checked = (retVal == true) ? !cb_debug.Checked : cb_debug.Checked;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// sendText true tags the text MSG_TX and false tags it MSG_RX. The log gets the full text,
        /// since cutting happens afterwards: a 1000-character message is logged whole and shown as
        /// 800 characters + " [...]".
        /// </summary>
        public void WriteInformation(string s, bool sendText)
        {
            if (logEnabled)
            {
                // log all the communications if enabled
                _mLog.AppendLog(s, LogType.EXTERNAL, !sendText);
            }

            if (s.Length > MAX_LENGHT_MESSAGE)
            {
                s = s.Substring(0, MAX_LENGHT_MESSAGE);
                s += " [...]";
            }

            // Blocks while the painter holds the lock during a flush.
            _mutex.WaitOne();

            // Send text
            if (sendText)
            {
              sb.Add(new Tuple<string, MessageCategory>(s, MessageCategory.MSG_TX));
            }
            else
            {
              sb.Add(new Tuple<string, MessageCategory>(s, MessageCategory.MSG_RX));
            }

            _mutex.ReleaseMutex();
        }

        /// <summary>
        /// Enable Logs checkbox and button
        /// </summary>
        public void EnableLogs()
        {
            // Setting Checked in code raises no Click, so no COMMS or DEBUG command is sent; only
            // the boxes and logging state change.
            cb_comms.Checked = true;
            cb_debug.Checked = true;
            EnableOrDisableLogs(true);
        }

        /// <summary>
        /// Disable logs checkbox and button
        /// </summary>
        public void DisableLogs()
        {
            // As in EnableLogs, the boxes are unchecked without sending commands.
            cb_comms.Checked = false;
            cb_debug.Checked = false;
            EnableOrDisableLogs(false);
        }

        /// <summary>
        /// Enable Logs checkbox and button
        /// </summary>
        public void EnableLogButton()
        {
            // Only visibility changes; the logging state stays as it is.
            cb_enabled.Visible = true;
            b_log.Visible = true;
        }

        internal void DisableLogButton()
        {
            cb_enabled.Visible = false;
            b_log.Visible = false;
        }

        internal void StartTextBoxPrinter()
        {
            // A running thread only loses its reference here and is not stopped;
            // StopThreadPaintBox is reset to false before the new thread starts.
            if (paintTextBoxThread != null &&
                paintTextBoxThread.ThreadState == ThreadState.Running)
            {
                paintTextBoxThread = null;
            }

            StopThreadPaintBox = false;
            paintTextBoxThread = new Thread(new ThreadStart(PaintTextBoxThread));
            // A background thread does not keep the process alive on exit.
            paintTextBoxThread.IsBackground = true;
            paintTextBoxThread.Start();
        }



        #endregion

        protected override void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);
            // When the pane is docked as a document while hidden, it is activated so it is shown.
            if (DockState == DockState.Document)
            {
                if (!Visible)
                {
                    DockHandler.Activate();
                }
            }
        }

        #region Dispose and initialize controls

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. cb_comms and cb_debug have AutoCheck off so their Click handlers
        /// control the check state, and cb_autoScroll starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiagnosticExternal));
            this.b_dock = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.b_clear = new QuameTix.JalvirixButton();
            this.cb_enabled = new System.Windows.Forms.CheckBox();
            this.cb_comms = new System.Windows.Forms.CheckBox();
            this.cb_debug = new System.Windows.Forms.CheckBox();
            this.cb_autoScroll = new System.Windows.Forms.CheckBox();
            this.b_log = new System.Windows.Forms.Button();
            this.lb_externalInfo = new QuameTix.Forms.Controls.DiagnosticListBox();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // b_dock
            // 
            resources.ApplyResources(this.b_dock, "b_dock");
            this.b_dock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
            this.b_dock.FlatAppearance.BorderSize = 0;
            this.b_dock.Name = "b_dock";
            this.b_dock.TabStop = false;
            this.b_dock.UseVisualStyleBackColor = false;
            this.b_dock.MouseEnter += new System.EventHandler(this.b_dock_MouseEnter);
            this.b_dock.MouseLeave += new System.EventHandler(this.b_dock_MouseLeave);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(80)))), ((int)(((byte)(179)))));
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.b_log);
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.b_clear);
            this.flowLayoutPanel1.Controls.Add(this.cb_enabled);
            this.flowLayoutPanel1.Controls.Add(this.cb_comms);
            this.flowLayoutPanel1.Controls.Add(this.cb_debug);
            this.flowLayoutPanel1.Controls.Add(this.cb_autoScroll);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // b_clear
            // 
            this.b_clear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(128)))), ((int)(((byte)(126)))));
            this.b_clear.ForeColor = System.Drawing.Color.White;
            this.b_clear.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_clear, "b_clear");
            this.b_clear.Name = "b_clear";
            this.b_clear.UseVisualStyleBackColor = false;
            this.b_clear.Click += new System.EventHandler(this.b_clear_Click);
            // 
            // cb_enabled
            // 
            resources.ApplyResources(this.cb_enabled, "cb_enabled");
            this.cb_enabled.ForeColor = System.Drawing.Color.White;
            this.cb_enabled.Name = "cb_enabled";
            this.cb_enabled.UseVisualStyleBackColor = true;
            this.cb_enabled.CheckedChanged += new System.EventHandler(this.cb_enabled_CheckedChanged);
            // 
            // cb_comms
            // 
            this.cb_comms.AutoCheck = false;
            resources.ApplyResources(this.cb_comms, "cb_comms");
            this.cb_comms.ForeColor = System.Drawing.Color.White;
            this.cb_comms.Name = "cb_comms";
            this.cb_comms.UseVisualStyleBackColor = true;
            this.cb_comms.Click += new System.EventHandler(this.cb_comms_Click);
            // 
            // cb_debug
            // 
            this.cb_debug.AutoCheck = false;
            resources.ApplyResources(this.cb_debug, "cb_debug");
            this.cb_debug.ForeColor = System.Drawing.Color.White;
            this.cb_debug.Name = "cb_debug";
            this.cb_debug.UseVisualStyleBackColor = true;
            this.cb_debug.Click += new System.EventHandler(this.cb_debug_Click);
            // 
            // cb_autoScroll
            // 
            resources.ApplyResources(this.cb_autoScroll, "cb_autoScroll");
            this.cb_autoScroll.Checked = true;
            this.cb_autoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoScroll.ForeColor = System.Drawing.Color.White;
            this.cb_autoScroll.Name = "cb_autoScroll";
            // 
            // b_log
            // 
            resources.ApplyResources(this.b_log, "b_log");
            this.b_log.BackColor = System.Drawing.Color.Transparent;
            this.b_log.BackgroundImage = global::QuameTix.Properties.Resources.log_icon;
            this.b_log.FlatAppearance.BorderSize = 0;
            this.b_log.Name = "b_log";
            this.b_log.UseVisualStyleBackColor = false;
            this.b_log.Click += new System.EventHandler(this.b_log_Click);
            this.b_log.MouseEnter += new System.EventHandler(this.b_log_MouseEnter);
            this.b_log.MouseLeave += new System.EventHandler(this.b_log_MouseLeave);
            // 
            // lb_externalInfo
            // 
            resources.ApplyResources(this.lb_externalInfo, "lb_externalInfo");
            this.lb_externalInfo.BackColor = System.Drawing.Color.White;
            this.lb_externalInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lb_externalInfo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lb_externalInfo.Name = "lb_externalInfo";
            this.lb_externalInfo.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // frmDiagnosticExternal
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lb_externalInfo);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.b_dock);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "frmDiagnosticExternal";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmDiagnosticExternal_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDiagnosticExternal_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmDiagnosticExternal_MouseMove);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }


        #endregion

        #endregion
    }
}
