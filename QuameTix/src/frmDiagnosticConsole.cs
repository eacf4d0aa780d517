/*
 * Buffers console messages and shows them on the form: WriteInformation truncates each message,
 * tags it as sent or received, and appends it to a shared pending list under a mutex. A background
 * thread started by StartTextBoxPrinter wakes every 100 ms, marshals to the UI thread, moves the
 * whole batch into the owner-drawn list box and empties the list. Commands typed into the combo
 * box are raised through SendInfoCallback and then recorded in a static history that is shared by
 * every console instance and reloaded into the combo box when a form loads. The log button
 * switches logging on the SelroTorLog between on and off, and its colours show the current state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SelroTor;
using QuameTix.Common_classes.Models;
using QuameTix.Forms;
using QuameTix.Properties;
using System.Collections.Concurrent;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix
{
    #region CLASS frmDiagnosticConsole

    /// <summary>
    /// This is the console class which is opened to debug the communication between JalvirixBox and a client.
    /// <para/>It shows a listbox with the messages sent and received.
    /// </summary>
    public partial class frmDiagnosticConsole : DiagnosticDockContent
    {
        /// <summary>
        /// Longest message kept for display; longer text is cut to this many characters and "
        /// [...]" is appended.
        /// </summary>
        private const int MAX_LENGHT_MESSAGE = 800;
        /// <summary>
        /// Combo box capacity: two fixed items from the form resources plus up to eight remembered
        /// commands.
        /// </summary>
        private const int MAX_COMMANDS = 10;
        /// <summary>
        /// Milliseconds the paint thread sleeps between flushes of the pending list.
        /// </summary>
        private const int PAINTTHREAD_TOUT = 100;

        #region properties

        /// <summary>
        ///  Defines whether the console prints some output messages
        /// </summary>
        public bool LogEnabled { get; set; }

        public bool AutomaticScroll { get; set; } = true;

        /// <summary>
        /// Read once at construction, then used as the log button's background in the "logging off"
        /// look.
        /// </summary>
        private Color jalvirixGreen = JalvirixOem.CorporativeColor;

        /// <summary>
        /// The thread which writes into the LogListBox.
        /// </summary>
        public Thread PaintTxtBoxThread { get; set; }

        /// <summary>
        /// A boolean flag to stop the thread which writes into the LogListBox.
        /// </summary>
        public bool StopThreadPaintBox { get; set; }


        /// <summary>
        /// Follows the "enabled" checkbox; while false, flushed batches are dropped instead of
        /// shown.
        /// </summary>
        public bool ViewEnabled { get; set; } = true;
        public bool WriterEnabled { get; set; } = true;

        /// <summary>
        /// Set by the paint loop itself: true once it starts, false after it sees
        /// StopThreadPaintBox and exits.
        /// </summary>
        public bool PaintThreadRunning { get; set; }

        #endregion


        #region private fields
        
        private SelroTorLog _mLog;
        /// <summary>
        /// Pending messages waiting for the next flush. It is shared by the writer threads and the
        /// paint thread, so every access holds _mutex.
        /// </summary>
        List<Tuple<string, MessageCategory>> sb = new List<Tuple<string, MessageCategory>>();
        private Mutex _mutex;
        private bool _fromInsideautoscrollchanged;
        private int aa;

        #endregion
        #region public events

        public event EventHandler SendInfoCallback;
        #endregion


        #region Methods
        /// <summary>
        /// Marshals to the UI thread when called from another thread, then sets colour, enabled
        /// state and visibility in one step.
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, backColor, enabled , visible});
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Runs on the UI thread when called from the paint loop, so the inner Invoke executes at
        /// once. BeginUpdate/EndUpdate batch the additions into a single repaint. WriterEnabled is
        /// reset to true after every call, so clearing it skips only one batch.
        /// </summary>
        private void SetTextInTextBox(List<Tuple<string, MessageCategory>> builder)
        {
            if (ViewEnabled && WriterEnabled)
            {
                Invoke(new Action(() =>
                {
                    lb_consoleInfo.BeginUpdate();
                    foreach (var c in builder)
                    {
                        // Passes the auto-scroll checkbox state with each item, so the box follows
                        // new lines only while it is checked.
                        lb_consoleInfo.AddNewItemToListBox(c, cb_autoScroll.Checked);
                    }
                    lb_consoleInfo.EndUpdate();
                }));
            }

            WriterEnabled = true;
        }


        #region private methods
        /// <summary>
        /// Loads the "frmDiagnosticConsole" form.
        /// <para/>Sets the colors, the icon and the double buffering of the list box,
        /// and loads the command history into the combo box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDiagnosticConsole_Load(object sender, EventArgs e)
        {
            // The list box's DoubleBuffered property is protected, so reflection is the only way
            // to set it from here; it reduces flicker while the box is refreshed every 100 ms.
            var manager = new TabOrderManager(this);
            manager.SetTabOrder();
            panel1.BackColor = JalvirixOem.CorporativeColor;
            lb_consoleInfo.GetType()
                .GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(lb_consoleInfo, true, null);

            Icon = JalvirixOem.Icon;

            //set border transparent
            b_log.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            lb_consoleInfo.BringToFront();
            lb_consoleInfo.Focus();
            lb_consoleInfo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

            //load into comboBox
            if (HistoryCommands != null)
                AddRangeToComboBox(cb_consoleText, HistoryCommands);
        }
        #endregion
        #region callbacks


        /// <summary>
        /// Keeps the remembered commands at index 2 and below, under the two fixed items. A
        /// repeated command is moved back to index 2. A new command is inserted there, and when the
        /// count passes 10 the item at index 10 (the oldest) is removed, so the list stays at 2
        /// fixed plus 8 history items.
        /// </summary>
        private void SetCommandToComboBox(ComboBox cb, string command)
        {
            if (cb.InvokeRequired)
            {
                SetCommandToComboBoxCallback d = new SetCommandToComboBoxCallback(SetCommandToComboBox);
                this.Invoke(d, new object[] { cb, command });
            }
            else
            {
                if (CheckAddItem(command))
                {
                    if (cb.Items.Contains(command))
                    {
                        cb.Items.Remove(command);
                        cb.Items.Insert(2, command);
                    }
                    else
                    {
                        cb.Items.Insert(2, command);
                        if (cb.Items.Count > MAX_COMMANDS)
                            cb.Items.RemoveAt(MAX_COMMANDS);
                    }

                    cb.SelectedIndex = 2;
                }

            }
        }

        /// <summary>
        /// Used on load so a new console shows the commands typed in earlier consoles, placed after
        /// the two fixed items.
        /// </summary>
        private void AddRangeToComboBox(ComboBox cb, List<string> list)
        {
            if (cb.InvokeRequired)
            {
                AddRangeToComboBoxCallback d = new AddRangeToComboBoxCallback(AddRangeToComboBox);
                this.Invoke(d, new object[] { cb, list });
            }
            else
            {
                cb.Items.AddRange(list.ToArray());
            }
        }
        #endregion
        #endregion
        #region consructor

        /// <summary>
        /// The mutex must exist before any WriteInformation call, because both the writer and the
        /// paint loop wait on it.
        /// </summary>
        public frmDiagnosticConsole(SelroTorLog mLog)
        {
            _mLog = mLog;
            _mutex = new Mutex();
            InitializeComponent();
            Text = Forms.Resources.text_console;
        }
        #endregion


        #region public methods

        /// <summary>
        /// Body of the paint thread. Each pass takes the mutex on the UI thread, flushes the batch
        /// and clears it, then sleeps. Any exception is written to the session log and the loop
        /// keeps running until StopThreadPaintBox is set.
        /// </summary>
        private void PaintTextBoxThread()
        {
            PaintThreadRunning = true;
            while (!StopThreadPaintBox)
            {
                try
                {
                    Invoke(new Action(() => 
                    {
                        _mutex.WaitOne();
                        // Checking the stop flag again inside the UI call keeps a batch from being
                        // painted after a stop was requested during the sleep.
                        if (sb.Count > 0 && !StopThreadPaintBox)
                        {
                            SetTextInTextBox(sb);
                            sb.Clear();
                        }

                        _mutex.ReleaseMutex();

                    }));
                    System.Threading.Thread.Sleep(PAINTTHREAD_TOUT);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);

                }
            }
            PaintThreadRunning = false;
        }


        #endregion

        #region Events
        /// <summary>
        /// Static, so the history outlives a single form and is shared across instances. Newest
        /// command first, at most eight entries.
        /// </summary>
        public static List<string> HistoryCommands { get; set; }


        #region Combobox
        /// <summary>
        /// The command text is passed as the event's sender, so subscribers read it from there.
        /// History is updated only after the event has been raised.
        /// </summary>
        private void b_send_Click(object sender, EventArgs e)
        {
            SendInfoCallback(cb_consoleText.Text, e);
            SaveCommandToList(cb_consoleText.Text);
            SetCommandToComboBox(cb_consoleText, cb_consoleText.Text);
        }

        /// <summary>
        /// Keeps the history in the same order as the combo box. For example, with 8 entries,
        /// inserting a new one at 0 gives 9, which is greater than 8, so index 8 is removed. A
        /// command already present is only moved to the front.
        /// </summary>
        private void SaveCommandToList(string command)
        {
            if (CheckAddItem(command))
            {

                if (HistoryCommands == null)
                    HistoryCommands = new List<string>();

                if (HistoryCommands.Contains(command))
                {
                    HistoryCommands.Remove(command);
                    HistoryCommands.Insert(0, command);
                    return;
                }

                HistoryCommands.Insert(0, command);
                if (HistoryCommands.Count > (MAX_COMMANDS - 2))
                    HistoryCommands.RemoveAt(MAX_COMMANDS - 2);

            }
        }

        /// <summary>
        /// Empty input and the "INFO?" and "RESET!" commands are never remembered.
        /// </summary>
        private bool CheckAddItem(string command)
        {
            if (!string.IsNullOrEmpty(command))
                if (command != "INFO?")
                    if (command != "RESET!")
                        return true;

            return false;
        }

        private delegate void AddRangeToComboBoxCallback(ComboBox cb, List<string> list);

        private delegate void SetCommandToComboBoxCallback(ComboBox cb, string comand);
        #endregion

        /// <summary>
        /// KeyPreview lets the form see Enter before the combo box. Suppressing the key stops it
        /// from reaching the focused control after the command has been sent.
        /// </summary>
        private void frmDiagnosticConsole_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SendInfoCallback(cb_consoleText.Text, e);
                SaveCommandToList(cb_consoleText.Text);
                SetCommandToComboBox(cb_consoleText, cb_consoleText.Text);
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        private void frmDiagnosticConsole_MouseMove(object sender, MouseEventArgs e)
        {
            BringToFront();
        }

        /// <summary>
        /// On hover the button previews the look it will have after a click, which is the opposite
        /// of the MouseLeave colours.
        /// </summary>
        private void b_log_MouseEnter(object sender, EventArgs e)
        {
            if (LogEnabled)
            {
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Resources.log_icon;
            }
            else
            {
                b_log.BackColor = System.Drawing.Color.White;
                b_log.BackgroundImage = Resources.log_icon_invert;
            }
            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_log_Click(object sender, EventArgs e)
        {
            EnableOrDisableLogs(!LogEnabled);
        }

        /// <summary>
        /// The marker line is written after LogEnabled changes. On disable it is therefore only
        /// displayed, while on enable it also goes to the log file. Both markers use the sent
        /// category, because sendText is true.
        /// </summary>
        private void EnableOrDisableLogs(bool enable)
        {
            LogEnabled = enable;
            if (!LogEnabled)
            {
                WriteInformation("----LOG DISABLED----", true);
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Resources.log_icon;
                _mLog.StopLogThread = true;
            }
            else
            {
                WriteInformation("----LOG ENABLED----", true);
                b_log.BackColor = System.Drawing.Color.White;
                b_log.BackgroundImage = Resources.log_icon_invert;
                // start the log thread
                _mLog.StopLogThread = false;
                // launch the log thread with an initialized timestamp
                _mLog.AutoLogInitializedTimestamp = DateTime.Now;
                _mLog.AutoLogInitializedTimestamp = DateTime.Now;
            }
            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_log_MouseLeave(object sender, EventArgs e)
        {
            if (!LogEnabled)
            {
                b_log.BackColor = jalvirixGreen;
                b_log.BackgroundImage = Resources.log_icon;
            }
            else
            {
                b_log.BackColor = System.Drawing.Color.White;
                b_log.BackgroundImage = Resources.log_icon_invert;
            }
            b_log.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void b_clear_Click(object sender, EventArgs e)
        {
            lb_consoleInfo.ClearMessages();
        }

        /// <summary>
        /// The flag is only cleared here; the checkbox state itself is read directly when items are
        /// added.
        /// </summary>
        private void cb_autoScroll_CheckedChanged(object sender, EventArgs e)
        {
            if (_fromInsideautoscrollchanged)
                _fromInsideautoscrollchanged = false;
        }



        /// <summary>
        /// Sets the "StopThreadPaintBox" property to false, and launchs the "PaintTextBoxThread" thread.
        /// </summary>
        public void StartTextBoxPrinter()
        {
            // A running thread is not stopped here: only the reference is replaced, so
            // StopThreadPaintBox must be set before restarting.
            if (PaintTxtBoxThread != null)
                if (PaintTxtBoxThread.ThreadState == ThreadState.Running) PaintTxtBoxThread = null;
            StopThreadPaintBox = false;

            PaintTxtBoxThread = new Thread(PaintTextBoxThread);
            // As a background thread it does not keep the process alive after the UI closes.
            PaintTxtBoxThread.IsBackground = true;
            PaintTxtBoxThread.Start();

        }

        /// <summary>
        /// Keeps the controls visible and their colours unchanged; only input is blocked.
        /// </summary>
        public void DisableButtons()
        {
            SetControlProperties(b_send, b_send.BackColor, false, true);
            SetControlProperties(cb_consoleText, cb_consoleText.BackColor, false, true);
        }

        private void cb_enabled_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_enabled.Checked)
            {
                ViewEnabled = true;
            }
            else
            {
                ViewEnabled = false;
            }
        }

        /// <summary>
        /// Callable from any thread, because it only touches the pending list. The log file
        /// receives the full text because logging happens before truncation. For example, a
        /// 1000-character message is logged whole but displayed as 800 characters plus " [...]",
        /// which makes 806.
        /// </summary>
        public void WriteInformation(string s, bool sendText)
        {
            // save to log
            if (LogEnabled)
                _mLog.AppendLog(s, LogType.CONSOLE, !sendText);
            // check if message is too long. If so, cut it off.
            if (s.Length > MAX_LENGHT_MESSAGE)
            {
                s = s.Substring(0, MAX_LENGHT_MESSAGE);
                s += " [...]";
            }
            // Held only while appending, so a writer waits at most for one flush of the paint
            // loop.
            _mutex.WaitOne();
            //Add TX or RX to each line
            if (sendText)
                sb.Add(new Tuple<string, MessageCategory>(s, MessageCategory.MSG_TX));
            else
                sb.Add(new Tuple<string, MessageCategory>(s, MessageCategory.MSG_RX));

            _mutex.ReleaseMutex();
        }

        public void EnableButtons()
        {
            SetControlProperties(b_send, b_send.BackColor, true, true);
            SetControlProperties(cb_consoleText, cb_consoleText.BackColor, true, true);
        }




        /// <summary>
        /// Enables the LOG thread.
        /// </summary>
        public void EnableLogs()
        {
            EnableOrDisableLogs(true);
        }


        /// <summary>
        /// Stops the LOG thread.
        /// </summary>
        public void DisableLogs()
        {
            EnableOrDisableLogs(false);
        }

        /// <summary>
        /// Shows or hides both the display checkbox and the log button together.
        /// </summary>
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
        #region Window

        /// <summary>
        /// A console docked as a document while hidden is activated, so it becomes the visible tab.
        /// </summary>
        protected override void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);
            if (DockState == WeifenLuo.WinFormsUI.Docking.DockState.Document && Visible == false)
            {
                DockHandler.Activate();
            }
        }
        #endregion
        #endregion

        #region ApplyDspTmpChange annimation 
        /// <summary>
        /// Function used to make a nice annimation.
        /// </summary>
        /// <param name="property">Property is aplied to animation</param>
        private void ApplyListBoxConfigChange(int property)
        {
        }
        #endregion
        /// <summary>
        /// Cycles aa through 1, 2 and 3 and passes the value to ApplyListBoxConfigChange.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            aa++;
            if (aa > 3)
                aa = 1;
            ApplyListBoxConfigChange(aa);

        }

        /// <summary>
        /// Platform invoke declaration for the Win32 SendMessage function in user32.dll.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("user32.dll", EntryPoint = "SendMessage")]
            public static extern int SendMessage(IntPtr hWnd, uint wMsg, UIntPtr wParam, IntPtr lParam);
        }

        #region Delegate functions
        private delegate void SetTextInTextBoxCallback(RichTextBox tb, string text, Color textColor);
        /// <summary>
        /// Signature used by SetControlProperties to re-enter itself through Invoke on the UI
        /// thread.
        /// </summary>
        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, Boolean enabled, Boolean visible);
        #endregion
    }
    #endregion
}
