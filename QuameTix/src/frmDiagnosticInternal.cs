/*
 * Buffers diagnostic text from WriteInformation and shows it in a list box. WriteInformation can
 * be called by any caller: it appends each message, tagged as sent or received, to a shared list
 * under a mutex. A background thread started by StartTextBoxPrinter runs a pass every 500 ms on
 * the UI thread. Each pass empties that list into the list box. The log button decides whether
 * messages are also appended to the log object. The debug and comms check boxes send commands
 * through SendCommandRequestWithPrefix and flip only when the handler returns true.
 */
using QuameTix.Common_classes.Models;
using QuameTix.Forms.Controls;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    public partial class frmDiagnosticInternal : DiagnosticDockContent
    {
        /// <summary>
        /// When true, WriteInformation also appends every message to _mLog; changed only through
        /// EnableOrDisableLogs.
        /// </summary>
        private bool logEnabled = false;

        /// <summary>
        /// When false, flushed messages are still removed from the buffer but are never added to
        /// the list box, so they are lost for display.
        /// </summary>
        private bool viewEnabled = true;

        /// <summary>
        /// Longer messages are cut to 800 characters plus " [...]". Logging happens before the cut,
        /// so the log keeps the full text.
        /// </summary>
        private const int MAX_LENGHT_MESSAGE = 800;
        /// <summary>
        /// Milliseconds the paint thread sleeps between flushes.
        /// </summary>
        private const int PAINTTHREAD_TOUT = 500;

        /// <summary>
        /// Guards sb between WriteInformation callers and the flush that runs on the UI thread.
        /// </summary>
        private Mutex _mutex;
        private readonly Color jalvirixGreen = JalvirixOem.CorporativeColor;
        private SelroTorLog _mLog;
        /// <summary>
        /// Pending messages with their category, waiting for the next flush.
        /// </summary>
        private readonly List<Tuple<string, MessageCategory>> sb = new List<Tuple<string, MessageCategory>>();
        private Thread paintTextBoxThread;
        public event frmMain.SendCommandEventHandler SendCommandRequestWithPrefix;

        readonly int _internalDebugLevel;
        /// <summary>
        /// Ends the paint loop at the start of its next pass; also checked inside the flush so a
        /// pass already queued adds nothing.
        /// </summary>
        public bool StopThreadPaintBox { get; set; }
        /// <summary>
        /// Set by the paint thread itself on entry and exit.
        /// </summary>
        public bool PaintThreadRunning { get; set; }

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern int SendMessage(IntPtr hWnd, uint wMsg, UIntPtr wParam, IntPtr lParam);
        }

        /// <summary>
        /// debugLevel is the value sent as "DEBUG=&lt;level&gt;" when debug is switched on.
        /// </summary>
        public frmDiagnosticInternal(SelroTorLog mLog, int debugLevel)
        {
            _internalDebugLevel = debugLevel;
            _mLog = mLog;
            _mutex = new Mutex();

            InitializeComponent();
        }

        /// <summary>
        /// Invoke blocks until the flush finishes on the UI thread. An exception is written to the
        /// session log and the loop goes on at once, skipping that pass's sleep.
        /// </summary>
        private void PaintTextBoxThread()
        {
            PaintThreadRunning = true;
            while (this.StopThreadPaintBox == false)
            {
                try
                {
                    Invoke(new Action(() =>
                    {
                        _mutex.WaitOne();
                        if ((sb.Count > 0) && (this.StopThreadPaintBox == false))
                        {
                            // The list box receives the buffer itself, so it must be cleared only
                            // after the add calls return.
                            SetTextInTextBox(sb);
                            sb.Clear();
                        }
                    _mutex.ReleaseMutex();
                    }));
                    Thread.Sleep(PAINTTHREAD_TOUT);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                }
            }
            PaintThreadRunning = false;
        }

        private delegate void SetTextInTextBoxCallback(RichTextBox tb, string text, Color textColor);

        private void SetTextInTextBox(List<Tuple<string, MessageCategory>> builder)
        {
            if (viewEnabled)
            {
                // BeginUpdate/EndUpdate stop redrawing until the whole batch is in.
                lb_internalInfo.BeginUpdate();
                // A batch of 100 or more goes in one range call; smaller batches are added item by
                // item. Both honour the auto-scroll box.
                if (builder.Count >= 100)
                {
                    lb_internalInfo.AddRangeToListBox(builder, cb_autoScroll.Checked);
                }
                else
                {
                    foreach (Tuple<string, MessageCategory> s in builder)
                    {
                        lb_internalInfo.AddNewItemToListBox(s, cb_autoScroll.Checked);
                    }
                }
                lb_internalInfo.EndUpdate();
            }
        }


        private void frmDiagnosticInternal_Paint(object sender, PaintEventArgs e)
        {
            Rectangle borderRectangle = this.ClientRectangle;
            // Shrinking the rectangle keeps the right and bottom edges of the 1-pixel pen inside
            // the client area.
            borderRectangle.Height -= 1;
            borderRectangle.Width -= 2;
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(10, 108, 20), 1), borderRectangle);
        }

        private void frmDiagnosticInternal_MouseMove(object sender, MouseEventArgs e)
        {
            BringToFront();
        }

        private void frmDiagnosticInternal_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            Icon = JalvirixOem.Icon;
            panel1.BackColor = JalvirixOem.CorporativeColor;
            // DoubleBuffered is protected on Control, so reflection is used to switch it on and
            // cut flicker from frequent additions.
            typeof(QuameTix.Forms.Controls.DiagnosticListBox).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.lb_internalInfo, true, null);

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Alpha 0 makes the flat border invisible.
            b_log.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);

            lb_internalInfo.BringToFront();
            lb_internalInfo.Focus();
        }

        private void b_log_Click(object sender, EventArgs e)
        {
            EnableOrDisableLogs(!logEnabled);
        }

        private void EnableOrDisableLogs(bool enable)
        {
            logEnabled = enable;

            // Order matters for the marker line. "LOG DISABLED" is written after logEnabled is
            // already false, so it is not logged. "LOG ENABLED" is written after it is true, so it
            // opens the log.
            if (!logEnabled)
            {
                WriteInformation("----LOG DISABLED----", true);
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Properties.Resources.log_icon;
                // The log object's stop flag is kept the inverse of logEnabled.
                _mLog.StopLogThread = true;
            }
            else
            {
                WriteInformation("----LOG ENABLED----", true);
                b_log.BackColor = Color.White;
                b_log.BackgroundImage = Properties.Resources.log_icon_invert;
                _mLog.StopLogThread = false;
            }

            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// On hover the button shows the look of the opposite state as a preview. MouseLeave
        /// restores the look of the current state: green with the plain icon when disabled, white
        /// with the inverted icon when enabled.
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
                b_log.BackColor = Color.White;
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
                b_log.BackColor = Color.White;
                b_log.BackgroundImage = Properties.Resources.log_icon_invert;
            }

            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_clear_Click(object sender, EventArgs e)
        {
            lb_internalInfo.ClearMessages();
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

        #region DIAGNOSTIC

        private void cb_debug_Click(object sender, EventArgs e)
        {
            bool result = false;
            // AutoCheck is off, so the box changes only here. Unchecked sends the stored level (3
            // gives "DEBUG=3"), checked sends "DEBUG=0". The box flips only if the handler returns
            // true.
            string eventMsg = !cb_debug.Checked ? "DEBUG=" + _internalDebugLevel : "DEBUG=0";
            result = SendCommandRequestWithPrefix(eventMsg, new SendCommandEventArgs());

            cb_debug.Checked = result ? !cb_debug.Checked : cb_debug.Checked;
        }

        private void cb_comms_Click(object sender, EventArgs e)
        {
            bool result = false;
            // Same scheme as the debug box, with fixed values "COMMS=1" and "COMMS=0".
            string eventMsg = !cb_comms.Checked ? "COMMS=1" : "COMMS=0";
            result = SendCommandRequestWithPrefix(eventMsg, new SendCommandEventArgs());

            cb_comms.Checked = result ? !cb_comms.Checked : cb_comms.Checked;
        }


        #endregion DIAGNOSTIC


        /// <summary>
        /// sendText tags the entry MSG_TX (true) or MSG_RX (false) and is passed negated to
        /// AppendLog. No control is touched here, only the buffer under the mutex.
        /// </summary>
        public void WriteInformation(string s, bool sendText)
        {
            if (logEnabled)
            {
                _mLog.AppendLog(s, LogType.INTERNAL, !sendText);
            }
            if (s.Length > MAX_LENGHT_MESSAGE)
            {
                s = s.Substring(0, MAX_LENGHT_MESSAGE);
                s += " [...]";
            }
            _mutex.WaitOne();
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

        //Added functions for developer options
        public void EnableLogs()
        {
            // Setting Checked does not raise Click, so these lines change the boxes without
            // sending any command.
            cb_comms.Checked = true;
            cb_debug.Checked = true;
            EnableOrDisableLogs(true);
        }

        public void DisableLogs()
        {
            cb_comms.Checked = false;
            cb_debug.Checked = false;
            EnableOrDisableLogs(false);
        }

        public void EnableLogButton()
        {
            cb_enabled.Visible = true;
            b_log.Visible = true;
        }
        public void DisableLogButton()
        {
            cb_enabled.Visible = false;
            b_log.Visible = false;
        }

        public void StartTextBoxPrinter()
        {
            if ((this.paintTextBoxThread != null) && (this.paintTextBoxThread.ThreadState == ThreadState.Running))
            {
                this.paintTextBoxThread = null;
            }

            // The flag is reset before the new thread starts; otherwise a previous stop request
            // would end the loop at once. As a background thread it does not keep the process
            // alive.
            StopThreadPaintBox = false;
            this.paintTextBoxThread = new Thread(PaintTextBoxThread);
            this.paintTextBoxThread.IsBackground = true;
            this.paintTextBoxThread.Start();
        }

        protected override void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);

            // When docked as a document while hidden, the dock handler activates it so it becomes
            // visible.
            if (this.DockState == WeifenLuo.WinFormsUI.Docking.DockState.Document && this.Visible == false)
            {
                if (this.DockHandler != null)
                {
                    this.DockHandler.Activate();
                }
            }
        }
    }
}
