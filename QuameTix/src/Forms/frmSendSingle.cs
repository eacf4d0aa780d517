/*
 * Lets the user send a project to the connected device or receive one from it, and walks a status
 * panel through the stages of each transfer. The form does little transfer work itself: it raises
 * events that the owner handles, such as SendStringCallback for single command strings,
 * SendCompleteCallback with a two-flag array, ReceiveCompleteCallback, and two check events that
 * answer back through CheckEventArgs.Cancel. The comm object's IncrementSendData and
 * IncrementReceiveData events drive the progress handlers, which update controls through helpers
 * that re-enter through Invoke when called off the UI thread. The owner must set TotalBytesSend
 * before the SENDING_START stage, because that stage uses it as the progress bar maximum.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;

namespace QuameTix.Forms
{
    public partial class frmSendSingle : Form
    {
        /*
         * *******************************
         *  PRIVATE ATTRIBUTES
         * *******************************
         */
        //Project attribute
        IntesisProject mProject;

        //Comm attribute
        private V6CommObject commObject;
        /// <summary>
        /// Device handed in at construction or by InitializeConnectedDevice; used to generate the
        /// XBL bytes and flagged with ExternalChanged before a receive.
        /// </summary>
        private DiscoveredDevice connectedDevice;
        /// <summary>
        /// Only touched on receive, where SkipFWUpdate is set before the INFO? query.
        /// </summary>
        private JalvirixServer server;
        /// <summary>
        /// May be null; b_send_Click checks for null before reading IsAutoLogMode, and
        /// InitializeLog can replace it later.
        /// </summary>
        private SelroTorLog commLog;

        //Send/Receive
        public bool CanReceive { get; set; } = true;
        /// <summary>
        /// Set by the owner; SENDING_START uses it as the bar maximum and UpdateTransferPorgressBar
        /// clamps reported counts to it.
        /// </summary>
        public int TotalBytesSend { get; set; }
        /// <summary>
        /// Overwritten by every reception event with the total carried in that event, and by
        /// UpdateReceptionStatus.
        /// </summary>
        public int TotalBytesRecieve { get; set; }

        // Events
        //------------------------------------------------------------------------------------------------------
        public event EventHandler SendStringCallback;
        /// <summary>
        /// The sender is a bool array where index 0 asks for the time to be set and index 1 asks
        /// for consumptions to be reset.
        /// </summary>
        public event EventHandler SendCompleteCallback;
        /// <summary>
        /// Raised with a boxed false as sender.
        /// </summary>
        public event EventHandler ReceiveCompleteCallback;
        /// <summary>
        /// The sender is the bool passed to CheckProject; a handler sets Cancel to true to stop the
        /// send. It is invoked without a null check, so a handler must be attached before Send is
        /// clicked.
        /// </summary>
        public event EventHandler CheckProjectCallback;
        /// <summary>
        /// Here Cancel has the opposite sense: a handler sets it to true when the device project is
        /// already up to date, which ends the receive. It is also invoked without a null check.
        /// </summary>
        public event EventHandler CheckProjectUpdatedCallback;
        /// <summary>
        /// The sender is a bool: true when the send and receive buttons are enabled, false when
        /// they are disabled.
        /// </summary>
        public event EventHandler EnableDisableToolboxCallback;
        /// <summary>
        /// Raised with a null sender at the start of every send attempt that passes the auto-log
        /// check.
        /// </summary>
        public event EventHandler ForceStopRefreshCallback;
        /// <summary>
        /// Raised at the start of every receive click, before CanReceive is checked.
        /// </summary>
        public event EventHandler SaveProjectCallback;

        /*
         * *******************************
         *  PRIVATE METHODS
         * *******************************
         */
        private delegate void SetControlVisibleCallback(Control ctrl, bool visible);
        /// <summary>
        /// When called off the control's thread it re-enters itself through the form's Invoke,
        /// which blocks until the UI thread has run it; on the UI thread it sets Visible directly.
        /// The other helpers below follow the same pattern.
        /// </summary>
        public void SetControlVisible(Control ctrl, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlVisibleCallback d = new SetControlVisibleCallback(SetControlVisible);
                this.Invoke(d, new object[] { ctrl, visible });
            }
            else
            {
                ctrl.Visible = visible;
            }
        }

        private delegate void StartMarqueeProgressBarCallback();
        /// <summary>
        /// Used once the byte count reaches the total while sending goes on. The CHECK_PROJECT_END
        /// stage sets the bar back to Continuous with Value 0 for the next transfer.
        /// </summary>
        public void StartMarqueeProgressBar()
        {
            if (pb_transferXBL.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                this.Invoke(d, new object[] { });
            }
            else
            {
                pb_transferXBL.Value = 20;
                pb_transferXBL.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
                pb_transferXBL.MarqueeAnimationSpeed = 30;
                pb_transferXBL.Enabled = true;
                pb_transferXBL.Update();
            }
        }

        private delegate void SetTextInLabelCallback(Control l, string text, Font f, Color c);
        /// <summary>
        /// Update forces an immediate repaint, so the new text shows even while the UI thread is
        /// busy in a long handler.
        /// </summary>
        private void SetTextInLabel(Control ctrl, string text, Font f, Color c)
        {
            if (ctrl.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(d, new object[] { ctrl, text, f, c });
            }
            else
            {
                ctrl.Font = f;
                ctrl.Text = text;
                ctrl.Update();
            }
        }

        private delegate void SetMaximumProgressBarCallback(int max);
        /// <summary>
        /// Called from the reception handler when the total in an event differs from the current
        /// maximum.
        /// </summary>
        public void SetMaximumProgressBar(int max)
        {
            if (pb_transferXBL.InvokeRequired)
            {
                SetMaximumProgressBarCallback d = new SetMaximumProgressBarCallback(SetMaximumProgressBar);
                this.Invoke(d, new object[] { max });
            }
            else
            {
                pb_transferXBL.Maximum = max;
                pb_transferXBL.Update();
            }
        }

        private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        /// <summary>
        /// Advances by the bar's own Step, which SENDING_START and the receive click set. Every
        /// event adds one Step, whatever byte count the event carried.
        /// </summary>
        public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                this.Invoke(d, new object[] { pb });
            }
            else
            {
                pb.Increment(pb.Step);
                pb.Update();
            }
        }

        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);
        /// <summary>
        /// Sets colour, enabled state and visibility together; callers pass the control's current
        /// BackColor when only the other two should change.
        /// </summary>
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Event arguments that handlers fill in. What Cancel means depends on the event: it stops
        /// the send for CheckProjectCallback and means "up to date" for
        /// CheckProjectUpdatedCallback.
        /// </summary>
        public class CheckEventArgs : EventArgs
        {
            public bool Cancel { get; set; }
        }

        /*
         * *******************************
         *  PUBLIC METHODS
         * *******************************
         */
        public frmSendSingle(IntesisProject project, V6CommObject mComm, DiscoveredDevice connDev, JalvirixServer mServer, SelroTorLog log)
        {
            // The dependencies are stored before InitializeComponent, and the comm object must not
            // be null because InitializeComms subscribes to it at once.
            this.mProject = project;
            this.commObject = mComm;
            this.connectedDevice = connDev;
            this.server = mServer;
            this.commLog = log;

            // Must run before the two calls after it, since they use the controls it creates.
            InitializeComponent();
            InitializeComms();
            SetCustomToolTips();

            // Name is set to "frmSendSingle" inside InitializeComponent, so the screen is tracked
            // under that name.
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Unsubscribing first means a repeat call leaves one subscription per handler: a delegate
        /// made from the same method on the same instance compares equal, so the -= removes this
        /// form's earlier one.
        /// </summary>
        private void InitializeComms()
        {
            commObject.IncrementSendData -= new System.EventHandler(UpdateTransferPorgressBar);
            commObject.IncrementReceiveData -= new System.EventHandler(UpdateReceptionProgressBar);
            commObject.IncrementSendData += new System.EventHandler(UpdateTransferPorgressBar);
            commObject.IncrementReceiveData += new System.EventHandler(UpdateReceptionProgressBar);
        }

        /// <summary>
        /// Replaces the designer's tooltip instance with a new one and sets tips only for the
        /// Receive and Send buttons.
        /// </summary>
        private void SetCustomToolTips()
        {
            tt_sendReceive = new MetroFramework.Components.MetroToolTip();
            tt_sendReceive.SetToolTip(b_Receive, Properties.Resources.tooltip_b_projectReceive);
            tt_sendReceive.SetToolTip(b_send, Properties.Resources.tooltip_b_XBLGenerate);
        }

        // Events
        //------------------------------------------------------------------------------------------------------
        private void b_send_Click(object sender, EventArgs e)
        {
            // A send is refused while connected with the log in auto-log mode; nothing else in the
            // status panel has changed yet at this point.
            if (commObject.Connected && commLog != null && commLog.IsAutoLogMode)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_stopLogSession, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            ForceStopRefreshValues();

            // INIT shows the panel with every child hidden and disables both buttons; each later
            // stage reveals only its own label and check image.
            UpdateSendReceiveStatus(SendStatusEnum.INIT);
            UpdateSendReceiveStatus(SendStatusEnum.CHECK_CONN_START);

            // A send needs a connection and BLMode off; each case gets its own message.
            if (!commObject.Connected || commObject.BLMode)
            {
                if (!commObject.Connected)
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_connectDevice, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (commObject.BLMode)
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_BLMode, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // The connection step shows the error image and the panel is then hidden.
                // SetSendReceiveButtonsConnected re-enables the buttons only in the BLMode case,
                // where the device is still connected.
                pb_checkConnected.Visible = true;
                pb_checkConnected.BackgroundImage = Properties.Resources.error;
                pb_checkConnected.Update();
                p_status.Focus();
                p_status.Visible = false;
                SetSendReceiveButtonsConnected(commObject.Connected);
                return;
            }

            UpdateSendReceiveStatus(SendStatusEnum.CHECK_CONN_END);
            UpdateSendReceiveStatus(SendStatusEnum.CHECK_PROJECT_START);

            // A handler on CheckProjectCallback can cancel here; the panel is then hidden and the
            // buttons are restored from the connection state.
            if (!CheckProject(true))
            {
                p_status.Focus();
                p_status.Visible = false;
                SetSendReceiveButtonsConnected(commObject.Connected);
                return;
            }

            UpdateSendReceiveStatus(SendStatusEnum.CHECK_PROJECT_END);

            // Command strings take the form of a digit, a prefix and ":KEY=0". Digit 0 uses the
            // internal prefix, digit 1 the external one, and digit 2 the external one again, but
            // only when UseExtraProtocolViewer is set. The SPONS, COMMS and DEBUG groups are
            // raised in that order.
            SendString("0" + mProject.GetInternalPrefix() + ":SPONS=0");
            SendString("0" + mProject.GetInternalPrefix() + ":SPONS=0");
            SendString("1" + mProject.GetExternalPrefix() + ":SPONS=0");
            if (mProject.UseExtraProtocolViewer)
                SendString("2" + mProject.GetExternalPrefix() + ":SPONS=0");

            SendString("0" + mProject.GetInternalPrefix() + ":COMMS=0");
            SendString("1" + mProject.GetExternalPrefix() + ":COMMS=0");
            if (mProject.UseExtraProtocolViewer)
                SendString("2" + mProject.GetExternalPrefix() + ":COMMS=0");

            // Debug Mode OFF
            SendString("0" + mProject.GetInternalPrefix() + ":DEBUG=0");
            SendString("1" + mProject.GetExternalPrefix() + ":DEBUG=0");
            if (mProject.UseExtraProtocolViewer)
                SendString("2" + mProject.GetExternalPrefix() + ":DEBUG=0");

            // Only the complete-send option raises SendCompleteCallback. Example: TimeSetEnabled
            // true with consumption reset off skips the first two branches and reaches
            // SetTimeAndSendComplete, which sends {true, false}.
            if (rb_sendComplete.Checked)
            {
                if (mProject.TimeConfig.TimeSetEnabled && mProject.GetEnabledResetConsumptions())
                {
                    SetTimeResetConsumptionAndSendComplete();
                }
                else if (mProject.GetEnabledResetConsumptions())
                {
                    ResetConsumptionAndSendComplete();
                }
                else if (mProject.TimeConfig.TimeSetEnabled)
                {
                    SetTimeAndSendComplete();
                }
                else
                {
                    SendComplete();
                }
            }
            // The font is built from l_checkGeneration's font with Regular style and applied to
            // the sending label.
            l_checkSending.Font = new System.Drawing.Font(l_checkGeneration.Font, System.Drawing.FontStyle.Regular);
            l_checkSending.Update();
        }

        private void ForceStopRefreshValues()
        {
            ForceStopRefreshCallback?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// The bool is passed as the event sender. The method returns true unless a handler set
        /// Cancel.
        /// </summary>
        private bool CheckProject(bool val)
        {
            CheckEventArgs Args = new CheckEventArgs();
            CheckProjectCallback.Invoke(val, Args);
            return !Args.Cancel;
        }

        /// <summary>
        /// Each of these four wrappers sends one fixed combination of the two flags; this one sends
        /// both set.
        /// </summary>
        private void SetTimeResetConsumptionAndSendComplete()
        {
            var args = new bool[2] { true, true };
            SendCompleteCallback?.Invoke(args, new EventArgs());
        }

        private void ResetConsumptionAndSendComplete()
        {
            var args = new bool[2] { false, true };
            SendCompleteCallback?.Invoke(args, new EventArgs());
        }

        private void SetTimeAndSendComplete()
        {
            var args = new bool[2] { true, false };
            SendCompleteCallback?.Invoke(args, new EventArgs());
        }

        private void SendComplete()
        {
            var args = new bool[2] { false, false };
            SendCompleteCallback?.Invoke(args, new EventArgs());
        }

        /// <summary>
        /// Requests a full receive from the owner; nothing happens if no handler is attached.
        /// </summary>
        private void ReceiveComplete()
        {
            ReceiveCompleteCallback?.Invoke(false, new EventArgs());

        }

        /// <summary>
        /// The string travels as the event sender. With no handler attached nothing is sent and no
        /// error is raised.
        /// </summary>
        private void SendString(string s)
        {
            SendStringCallback?.Invoke(s, new EventArgs());
        }

        /// <summary>
        /// The buttons stay visible in both cases. Disconnecting also hides the status panel. The
        /// control changes are marshalled to the UI thread, but the toolbox event is raised on the
        /// calling thread.
        /// </summary>
        public void SetSendReceiveButtonsConnected(bool isConnected)
        {
            if (isConnected)
            {
                SetControlProperties(b_send, b_send.BackColor, true, true);
                SetControlProperties(b_Receive, b_Receive.BackColor, true, true);
                EnableDisableDiagBox(true);

            }
            else
            {
                SetControlProperties(b_send, b_send.BackColor, false, true);
                SetControlProperties(b_Receive, b_Receive.BackColor, false, true);
                SetControlProperties(p_status, p_status.BackColor, true, false);
                EnableDisableDiagBox(false);
            }
        }

        private void EnableDisableDiagBox(bool v)
        {
            EnableDisableToolboxCallback?.Invoke(v, new EventArgs());
        }

        // InitializeConnectedDevice()
        internal void InitializeConnectedDevice(DiscoveredDevice connectedDevice)
        {
            this.connectedDevice = connectedDevice;
        }

        // b_saveXBL_Click()
        private void b_saveXBL_Click(object sender, EventArgs e)
        {
            // The dialog opens in the remembered XBL folder. Cancelling returns before anything is
            // generated.
            string path = "";

            string selectedPath = FileUtils.SaveFileDialog(IntesisPaths.PathSaveXBL, FileUtils.EDialogFilter.XblFiles, "Save file", true, "config_file", null);
            if (!string.IsNullOrEmpty(selectedPath))
            {
                path = selectedPath;
                // The chosen folder is remembered only if it exists on disk.
                SetSaveXblDirectoryPath(Path.GetDirectoryName(selectedPath));
            }
            else
            {
                return;
            }

            // With null or empty bytes no file is written, and the message box is owned by the
            // first open form of the application.
            byte[] xblBytes = JalvirixXBL.GenerateXBLFile(mProject, connectedDevice);
            if (xblBytes == null || xblBytes.Length == 0)
            {
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_unableGenerateXBL, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                p_status.Visible = false;
                return;
            }

            // WriteAllBytes replaces an existing file at the path. An IO failure here is not
            // caught inside this handler.
            File.WriteAllBytes(path, xblBytes);
            l_checkGeneration.Font = new System.Drawing.Font(l_checkGeneration.Font, System.Drawing.FontStyle.Regular);
            pb_checkGeneration.Visible = true;
        }

        /// <summary>
        /// Open the convert load file pop up and load the file found when importing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_loadXBL_Click(object sender, EventArgs e)
        {
            string fileToXBl = FileUtils.OpenFileDialog(
              "",
              FileUtils.EDialogFilter.XblFiles,
              "Open file");

            if (string.IsNullOrEmpty(fileToXBl))
            {
                return;
            }

            // The whole file is read into memory. mProject is passed by ref, so the callee can
            // replace the project reference this form holds.
            byte[] inputFile = File.ReadAllBytes(fileToXBl);

            JalvirixXBL.UpdateProjectInfoFromXBL(inputFile, ref mProject);
        }

        /// <summary>
        /// Returns true only after updating the shared XBL path; a folder that does not exist
        /// leaves the path unchanged.
        /// </summary>
        static bool SetSaveXblDirectoryPath(string directoryPath)
        {
            bool succeed = false;

            if (Directory.Exists(directoryPath))
            {
                IntesisPaths.PathSaveXBL = directoryPath;
                succeed = true;
            }

            return succeed;
        }

        // UpdateTransferPorgressBar()
        private void UpdateTransferPorgressBar(object s, EventArgs e)
        {
            // The sender carries the byte count. Example: with TotalBytesSend 5000, an event
            // reporting 5120 is clamped to 5000, shows "5000 / 5000" and enters the completion
            // branch.
            int bytesSent = Convert.ToInt32(s);
            if (bytesSent > TotalBytesSend) bytesSent = TotalBytesSend;

            IncrementProgressBar(pb_transferXBL);
            SetTextInLabel(l_bytesSent, Properties.Resources.transfer_bytesSent + " " + bytesSent.ToString() + " / " + TotalBytesSend.ToString(), l_bytesSent.Font, l_bytesSent.ForeColor);

            if (bytesSent == TotalBytesSend)
            {
                SetTextInLabel(l_transfering, Properties.Resources.transfer_complete, l_transfering.Font, l_transfering.ForeColor);
                // While the comm object still reports that it is sending, the label changes to the
                // checking message, the bar switches to marquee and the byte label is hidden.
                // DoEvents then lets pending UI messages run.
                if (commObject.IsSendingData)
                {
                    SetTextInLabel(l_transfering, Properties.Resources.message_checkingConfigFile, l_transfering.Font, l_transfering.ForeColor);
                    StartMarqueeProgressBar();
                    SetControlVisible(l_bytesSent, false);
                    Application.DoEvents();

                }
            }
        }

        // UpdateReceptionProgressBar()
        private void UpdateReceptionProgressBar(object s, EventArgs e)
        {
            // The sender's text holds "received;total". For example "2048;10000" gives 2048
            // received of 10000. Text without a second field, or with a part that is not a number,
            // throws here.
            int bytesReceived = Convert.ToInt32(s.ToString().Split(';')[0]);
            int bytesTotal = Convert.ToInt32(s.ToString().Split(';')[1]);

            TotalBytesRecieve = bytesTotal;
            if (bytesReceived > TotalBytesRecieve) bytesReceived = TotalBytesRecieve;

            // The maximum is reset only when the total changes, so a steady total costs a single
            // marshalled call.
            if (bytesTotal != pb_transferXBL.Maximum)
            {
                SetMaximumProgressBar(bytesTotal);
            }

            IncrementProgressBar(pb_transferXBL);

            SetTextInLabel(l_bytesSent, Properties.Resources.text_lb_bytesSent + bytesReceived.ToString() + " / " + TotalBytesRecieve.ToString(), l_bytesSent.Font, l_bytesSent.ForeColor);

            if (bytesReceived == TotalBytesRecieve)
            {
                // When the count reaches the total, the label takes text_lb_transfering.
                SetTextInLabel(l_transfering, Properties.Resources.text_lb_transfering, l_transfering.Font, l_transfering.ForeColor);
            }
        }

        /// <summary>
        /// Controls are set directly, not through the Invoke helpers, so this must be called on the
        /// UI thread. Each check step shows its label in bold while running, then regular with a
        /// check image when done.
        /// </summary>
        public void UpdateSendReceiveStatus(SendStatusEnum status)
        {
            switch (status)
            {
                case SendStatusEnum.INIT:
                    p_status.Visible = true;
                    foreach (Control p in p_status.Controls)
                    {
                        p.Visible = false;
                    }
                    b_send.Enabled = false;
                    b_Receive.Enabled = false;
                    break;

                case SendStatusEnum.CHECK_CONN_START:
                    l_checkConnected.Visible = true;
                    l_checkConnected.Font = new System.Drawing.Font(l_checkConnected.Font, System.Drawing.FontStyle.Bold);
                    l_checkConnected.Update();
                    break;

                case SendStatusEnum.CHECK_CONN_END:
                    l_checkConnected.Font = new System.Drawing.Font(l_checkConnected.Font, System.Drawing.FontStyle.Regular);
                    l_checkConnected.Update();
                    pb_checkConnected.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkConnected.Visible = true;
                    pb_checkConnected.Update();
                    break;

                case SendStatusEnum.CHECK_PROJECT_START:
                    l_checkProject.Visible = true;
                    l_checkProject.Font = new System.Drawing.Font(l_checkProject.Font, System.Drawing.FontStyle.Bold);
                    l_checkProject.Update();
                    break;

                case SendStatusEnum.CHECK_PROJECT_END:
                    l_checkProject.Font = new System.Drawing.Font(l_checkProject.Font, System.Drawing.FontStyle.Regular);
                    l_checkProject.Update();
                    pb_checkProject.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkProject.Visible = true;
                    pb_checkProject.Update();
                    // Undoes the marquee a previous transfer may have left, so the new transfer's
                    // progress starts from 0.
                    pb_transferXBL.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Continuous;
                    pb_transferXBL.Value = 0;
                    break;

                case SendStatusEnum.GENERATE_FILE_START:
                    l_checkGeneration.Visible = true;
                    l_checkGeneration.Font = new System.Drawing.Font(l_checkGeneration.Font, System.Drawing.FontStyle.Bold);
                    l_checkGeneration.Update();
                    l_bytesSent.Text = Properties.Resources.text_creatingXBL;
                    break;

                case SendStatusEnum.GENERATE_FILE_END:
                    l_checkGeneration.Font = new System.Drawing.Font(l_checkGeneration.Font, System.Drawing.FontStyle.Regular);
                    l_checkGeneration.Update();
                    pb_checkGeneration.Visible = true;
                    pb_checkGeneration.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkGeneration.Update();
                    break;

                case SendStatusEnum.SENDING_START:
                    l_checkSending.Visible = true;
                    pb_checkGeneration.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    this.pb_transferXBL.Visible = true;
                    l_checkSending.Font = new System.Drawing.Font(l_checkGeneration.Font, System.Drawing.FontStyle.Bold);
                    l_checkSending.Update();
                    pb_transferXBL.Value = 0;
                    // TotalBytesSend must already hold the transfer size, or the maximum set here
                    // is wrong; after this point progress grows by one Step per send event.
                    pb_transferXBL.Maximum = TotalBytesSend;
                    pb_transferXBL.Step = 1024;

                    l_transfering.Text = Properties.Resources.transfer_process;
                    l_transfering.Visible = true;

                    l_bytesSent.Visible = true;
                    l_bytesSent.Text = Properties.Resources.transfer_bytesSent + " 0 / " + TotalBytesSend.ToString();
                    break;
                // Any stage not listed leaves the panel unchanged.
                default:
                    break;
            }
        }

        private void b_receive_Click(object sender, EventArgs e)
        {
            // The panel is cleared and the owner asked to save even when the receive does not go
            // ahead.
            p_status.Visible = true;
            foreach (Control p in p_status.Controls)
            {
                p.Visible = false;
            }

            SaveProjectCallback?.Invoke(null, new EventArgs());

            // When CanReceive is false the click only re-enables both buttons and sets the flag
            // back to true, so the next click proceeds.
            if (CanReceive)
            {
                b_send.Enabled = false;
                b_Receive.Enabled = false;

                // Check connect
                l_checkConnected.Visible = true;
                l_checkConnected.Font = new System.Drawing.Font(l_checkConnected.Font, System.Drawing.FontStyle.Bold);
                l_checkConnected.Update();
                // Without a connection the error image and a message are shown and the panel
                // hidden. The buttons stay disabled in this case.
                if (!commObject.Connected)
                {
                    pb_checkConnected.Visible = true;
                    pb_checkConnected.BackgroundImage = Properties.Resources.error;
                    pb_checkConnected.Update();
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_connectDevice, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    p_status.Focus();
                    p_status.Visible = false;
                    return;
                }
                else
                {
                    l_checkConnected.Font = new System.Drawing.Font(l_checkConnected.Font, System.Drawing.FontStyle.Regular);
                    l_checkConnected.Update();
                    pb_checkConnected.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkConnected.Visible = true;
                    pb_checkConnected.Update();
                }

                // The device is flagged and firmware updating skipped before the INFO? query. The
                // UI thread then blocks for 100 ms before asking whether the project is up to
                // date.
                connectedDevice.ExternalChanged = "N";
                server.SkipFWUpdate = true;
                commObject.SendString("INFO?", true);
                Thread.Sleep(100);

                // When the owner reports the project up to date, no transfer starts and the
                // buttons are restored from the connection state.
                if (CheckProjectIsUpToDate())
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_upToDate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    SetSendReceiveButtonsConnected(commObject.Connected);
                    return;
                }
                else
                {
                    // Only Value and Step are set here; the maximum comes from
                    // UpdateReceptionStatus or from the totals in reception events.
                    pb_transferXBL.Value = 0;
                    pb_transferXBL.Step = 1024;

                    pb_transferXBL.Visible = true;
                    l_transfering.Text = Properties.Resources.text_receiving;
                    l_transfering.Visible = true;
                    l_transfering.Update();
                    l_bytesSent.Visible = true;
                    p_status.Visible = true;

                    // ReceiveComplete is raised only when rb_sendComplete is checked; otherwise
                    // the panel is left prepared and no request is raised.
                    if (rb_sendComplete.Checked)
                    {
                        ReceiveComplete();
                    }
                }
            }
            else
            {
                b_send.Enabled = true;
                b_Receive.Enabled = true;
                CanReceive = true;
            }
        }

        /// <summary>
        /// Returns the handler's Cancel as is: true means the project is already up to date.
        /// </summary>
        private bool CheckProjectIsUpToDate()
        {
            CheckEventArgs Args = new CheckEventArgs();
            CheckProjectUpdatedCallback.Invoke(null, Args);
            return Args.Cancel;
        }

        /// <summary>
        /// Can be called from any thread; it also leaves the panel enabled.
        /// </summary>
        internal void SetStatusPanelVisible(bool visible)
        {
            SetControlProperties(p_status, p_status.BackColor, true, visible);
        }

        /// <summary>
        /// Ctrl+Alt+D toggles the hidden Save XBL button, with its Enabled state standing for the
        /// current mode. EnableDisableSaveXbl forwards key events here.
        /// </summary>
        private void frmSendSingle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt && e.KeyCode == Keys.D)
            {
                if (b_saveXBL.Enabled)
                {
                    b_saveXBL.Visible = false;
                    b_saveXBL.Enabled = false;
                }
                else
                {
                    b_saveXBL.Visible = true;
                    b_saveXBL.Enabled = true;
                }
            }
        }

        private void ct_sendReceiveTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            string tab;
            // Index 0 is reported as SEND and 1 as RECEIVE; other indexes are not tracked.
            switch (ct_sendReceiveTab.SelectedIndex)
            {
                case 0:
                    tab = "SEND";
                    break;
                case 1:
                    tab = "RECEIVE";
                    break;
                default:
                    tab = null;
                    break;
            }

            if (!string.IsNullOrEmpty(tab))
            {
                JalvirixAnalytics.TrackTabClicked(tab);
            }
        }

        /// <summary>
        /// Sets the receive total and the bar maximum directly, so it must run on the UI thread.
        /// The label shows only the total.
        /// </summary>
        internal void UpdateReceptionStatus(int totalBytes)
        {
            TotalBytesRecieve = totalBytes;

            pb_transferXBL.Maximum = totalBytes;
            l_bytesSent.Text = Properties.Resources.text_bytesReceive + totalBytes.ToString();
        }

        internal void EnableDisableSaveXbl(object sender, KeyEventArgs e)
        {
            frmSendSingle_KeyDown(sender, e);
        }

        /// <summary>
        /// Replaces the log used by the auto-log check in b_send_Click; a null value turns that
        /// check off.
        /// </summary>
        internal void InitializeLog(SelroTorLog mLog)
        {
            this.commLog = mLog;
        }
    }
}
