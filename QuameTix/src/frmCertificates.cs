/*
 * Lets the user pick a certificate file, reads a version number from it, shows it beside the
 * connected device's current version and sends the file through the shared communication object.
 * The constructor subscribes to the communication object's progress, success and failure events,
 * and FormClosing removes those handlers again. Those handlers can be raised off the UI thread, so
 * they update controls only through the small Invoke-marshalling helpers. The usual order is: Load
 * or the browse button calls LoadCertificateInfo, which stores the path and enables Send; Send
 * reads the bytes, sizes the progress bar and starts the transfer; progress events advance the
 * bar; success logs, disconnects and closes the form with OK.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using SelroTor;
using SelroTor.Enums;
using QuameTix.Common_classes.Enums.Errors;
using PeterO.Cbor;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    public partial class frmCertificates : MetroFramework.Forms.MetroForm
    {
        private const Int32 MAX_CERT_SIZE = 2 * 1024 * 1024;         // 2 MB

        /// <summary>
        /// The constructor subscribes to this object's events straight away, so a null here throws
        /// there.
        /// </summary>
        V6CommObject _mComm = null;
        string _filepath = "";
        /// <summary>
        /// Set when Send is clicked and when a successful send disconnects; nothing in this form
        /// reads it.
        /// </summary>
        public bool NeedDisconnect { get; set; }
        private delegate void SetControlPropertiesCallback(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible);
        /// <summary>
        /// When called from another thread it re-invokes itself on the UI thread through the form's
        /// Invoke, which blocks until the three properties are set.
        /// </summary>
        private void SetControlProperties(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }
        private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        /// <summary>
        /// Switches to Continuous and advances by Step, which SendCertificate sets to 1024, once
        /// per call; Update repaints right away rather than waiting for the message loop.
        /// </summary>
        public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Continuous;
                pb.Increment(pb.Step);
                pb.Update();
            }
        }
        private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        /// <summary>
        /// Besides the bar passed in, this configures pb_transferCert directly; its only caller
        /// passes that same bar.
        /// </summary>
        public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                pb.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb_transferCert.Value = 20;
                pb_transferCert.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb_transferCert.MarqueeAnimationSpeed = 300;
                pb_transferCert.Enabled = true;
                pb.Update();
            }
        }
        private delegate void SetTextInLabelCallback(Label l, string text);
        /// <summary>
        /// Update forces an immediate repaint so the text shows even while the UI thread is busy.
        /// </summary>
        private void SetTextInLabel(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
                l.Update();
            }
        }

        /// <summary>
        /// _infoDevice is the connected device, whose CaListVersion is shown as the current
        /// version; _infoFirmware is replaced by LoadCertificatesFileInformationV6 with what was
        /// read from the chosen file and is written to the session log on success.
        /// </summary>
        DiscoveredDevice _infoDevice = null;
        DiscoveredDevice _infoFirmware = null;

        /// <summary>
        /// Byte length of the file being sent, set in SendCertificate before the transfer starts;
        /// progress reports are capped to it.
        /// </summary>
        int totalBytesCert;

        /// <summary>
        /// When false, the browse button is hidden, so the file can only come from the
        /// constructor's filePath.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        bool _btnenabled = true;

        bool _markInAnalytics = false;

        /// <summary>
        /// Subscribes the progress, success and failure handlers before any send can start; they
        /// stay attached until FormClosing.
        /// </summary>
        public frmCertificates(V6CommObject mComm, DiscoveredDevice device, string filePath = "", bool btnEnabled = true, bool markInAnalytics = false)
        {
            InitializeComponent();
            this.Owner = Program.GetMainForm();
            _markInAnalytics = markInAnalytics;
            _mComm = mComm;
            _infoDevice = device;
            _filepath = filePath;
            _btnenabled = btnEnabled;
            _mComm.IncrementSendFirmware -= UpdatePorgressBar;
            _mComm.IncrementSendFirmware += UpdatePorgressBar;
            _mComm.FirmwareSentOK -= CertificateSendSuccess;
            _mComm.FirmwareSentOK += CertificateSendSuccess;
            _mComm.FirmwareSentNOK -= CertificateSendFailed;
            _mComm.FirmwareSentNOK += CertificateSendFailed;
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// The current version is shown only while the device is connected; a filePath passed to
        /// the constructor is loaded at once so Send can be enabled without browsing.
        /// </summary>
        private void frmFirmware_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            SetCustomTooltips();
            if (_mComm != null && _mComm.Connected && _infoDevice != null)
            {
                l_currentVersion.Text = _infoDevice.CaListVersion;
            }

            if (!_btnenabled)
                b_browseFirmware.Visible = false;

            if (!string.IsNullOrEmpty(_filepath))
            {
                LoadCertificateInfo(_filepath);
                updateFileName = _filepath;
            }
        }

        /// <summary>
        /// Replaces the tooltips that InitializeComponent took from the form resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_firmware.SetToolTip(b_browseFirmware, Properties.Resources.tooltip_b_browseFirmware);
            tt_firmware.SetToolTip(b_sendFirmware, Properties.Resources.tooltip_b_sendFirmware);
            tt_firmware.SetToolTip(b_close, Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Restores the buttons and hides the progress panel, disconnects the device, then closes
        /// with DialogResult OK, marshalling Close to the UI thread when needed; exceptions from
        /// that marshalled Close are ignored.
        /// </summary>
        private void CertificateSendSuccess(object sender, EventArgs e)
        {
            if (_infoDevice != null && _markInAnalytics)
                JalvirixAnalytics.TrackAction(_infoDevice.SerialNumber, "Certificates Updated");

            List<string> messages = new List<string>();
            if (_mComm != null)
            {
                messages.Add("AddressIP: " + _mComm.addressIP);
                messages.Add("Mode: " + (_mComm.ConnectionMode == ConnMode.IP ? "IP" : "USB"));
            }
            messages.AddRange(SessionLog.GetDeviceInfo(_infoFirmware));
            SessionLog.WriteAction(ActionKinds.Send, ActionTypes.Firmware, messages.ToArray(), Environment.NewLine);

            if (b_close != null)
                SetControlProperties(b_close, b_close.BackColor, true, true);
            if (b_sendFirmware != null)
                SetControlProperties(b_sendFirmware, b_sendFirmware.BackColor, true, true);
            if (p_progress != null)
                SetControlProperties(p_progress, p_progress.BackColor, true, false);

            if (_mComm != null && _mComm.Connected)
            {
                NeedDisconnect = true;
                _mComm.Disconnect();
            }

            DialogResult = DialogResult.OK;

            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new Action(() => this.Close()));
                }
                catch (Exception)
                {
                }
            }
            else
                this.Close();

        }
        /// <summary>
        /// The sender of this event is the DataSentError value itself, cast here; any value outside
        /// the four listed maps to the unknown-error text. After the message box, Send and Close
        /// are re-enabled and the progress panel hidden so the user can retry.
        /// </summary>
        private void CertificateSendFailed(object sender, EventArgs e)
        {
            string messageError;
            switch ((SelroTor.Enums.DataSentError)sender)
            {
                case DataSentError.NOT_CONNECTED:
                    messageError = Forms.Resources.error_notConnected;
                    break;
                case DataSentError.READY_NOT_RECEIVED:
                    messageError = Forms.Resources.error_noReady;
                    break;
                case DataSentError.ERROR_TRANSFER:
                    messageError = Forms.Resources.error_transfer;
                    break;
                case DataSentError.OK_NOT_RECEIVED:
                    messageError = Forms.Resources.error_noOk;
                    break;
                default:
                    messageError = Forms.Resources.error_unknown;
                    break;
            }
            Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, messageError, "",
                              MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
            SetControlProperties(b_close, b_close.BackColor, true, true);
            SetControlProperties(b_sendFirmware, b_sendFirmware.BackColor, true, true);
            SetControlProperties(p_progress, p_progress.BackColor, true, false);
        }

        /// <summary>
        /// The sender carries the running total of bytes sent, clamped to the file length. Each
        /// call advances the bar by one Step whatever the count; for a 5000-byte file a report of
        /// 5120 shows as 5000 / 5000 and counts as complete.
        /// </summary>
        private void UpdatePorgressBar(object s, EventArgs e)
        {
            SetTextInLabel(l_transfering, Properties.Resources.transfer_process);
            SetControlProperties(l_bytesSent, l_bytesSent.BackColor, true, true);

            Int32 totalsent = Convert.ToInt32(s);
            if (totalsent > totalBytesCert)
                totalsent = totalBytesCert;
            IncrementProgressBar(pb_transferCert);
            SetTextInLabel(l_bytesSent, Properties.Resources.transfer_bytesSent + " " + totalsent.ToString()
                                        + " / " + totalBytesCert.ToString());
            // Once all bytes are out but the communication object still reports sending, the bar
            // turns to marquee while the device checks the file.
            if (totalsent == totalBytesCert)
            {
                SetTextInLabel(l_transfering, Properties.Resources.transfer_complete);
                if (_mComm.IsSendingData)
                {
                    SetTextInLabel(l_transfering, Forms.Resources.message_checkingFwFile);
                    StartMarqueeProgressBar(pb_transferCert);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Sends the path stored by LoadCertificateInfo or Load; NeedDisconnect is set even when
        /// SendCertificate returns early or the user declines.
        /// </summary>
        private void b_send_Click(object sender, EventArgs e)
        {
            SendCertificate(updateFileName);
            NeedDisconnect = true;
        }

        /// <summary>
        /// Returns silently when not connected or the file is missing. Keep-alive is stopped before
        /// the confirmation; the confirmation, setup and transfer start all run on the UI thread,
        /// and the return inside the lambda leaves only the lambda.
        /// </summary>
        private void SendCertificate(string certificateFile)
        {
            if (!_mComm.Connected) return;

            if (string.IsNullOrEmpty(certificateFile) || !File.Exists(certificateFile))
                return;

            _mComm.StopKeepAlive();

            Invoke(new Action(() =>
            {
                DialogResult result = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.firmware_caution, "",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No || result == DialogResult.Cancel)
                    return;

                b_sendFirmware.Enabled = false;
                byte[] fwData = File.ReadAllBytes(certificateFile);
                // The whole file is read into memory; totalBytesCert and the bar's Maximum are set
                // before SendCertFile so the first progress event already compares against this
                // length.
                totalBytesCert = fwData.Length;
                pb_transferCert.Value = 0;
                pb_transferCert.Maximum = totalBytesCert;
                pb_transferCert.Step = 1024;
                pb_transferCert.ProgressBarStyle = ProgressBarStyle.Marquee;
                SetControlProperties(p_progress, p_progress.BackColor, true, true);
                pb_transferCert.Visible = true;
                l_transfering.Visible = true;
                l_transfering.Text = Forms.Resources.text_configFwReception;
                // The byte counter stays hidden until the first progress event makes it visible.
                l_bytesSent.Visible = false;
                l_bytesSent.Text = Properties.Resources.transfer_bytesSent + " 0 / " + fwData.Length.ToString();
                _mComm.SendCertFile(fwData);
            }));
        }

        /// <summary>
        /// While data is being sent, transmission is stopped and the form closed only if the user
        /// confirms; otherwise it stops and closes at once. Also reached from Escape with null
        /// arguments.
        /// </summary>
        private void b_close_Click(object sender, EventArgs e)
        {
            Invoke(new Action(() =>
            {
                if (_mComm.IsSendingData)
                {
                    if (MetroFramework.MetroMessageBox.Show(this, Properties.Resources.firmware_cancel, "",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _mComm.StopFWTransmission();
                        Close();
                    }
                }
                else
                {
                    _mComm.StopFWTransmission();
                    Close();
                    Application.DoEvents();
                }
            }));
        }

        /// <summary>
        /// Path of the file Send will transmit.
        /// </summary>
        string updateFileName;

        /// <summary>
        /// The dialog filter depends on the device's AppName, and the chosen folder is stored in
        /// IntesisPaths.PathFwFile for the next dialog. Any exception is written to the session log
        /// rather than shown.
        /// </summary>
        private void b_browse_Click(object sender, EventArgs e)
        {
            try
            {
                JalvirixUtils.FileUtils.EDialogFilter filter = JalvirixUtils.FileUtils.EDialogFilter.FWFile;

                if (_infoDevice.AppName == "IN485UNI001I000")
                {
                    filter = JalvirixUtils.FileUtils.EDialogFilter.FWFile_ISIR;
                }
                else if (_infoDevice.AppName == "IS_IR_485_1_E" ||
                         _infoDevice.AppName == "IN485UNI001I100")
                {
                    filter = JalvirixUtils.FileUtils.EDialogFilter.FWFile_ISIR4THGEN;
                }

                updateFileName = JalvirixUtils.FileUtils.OpenFileDialog(IntesisPaths.PathFwFile, filter);

                if (!string.IsNullOrEmpty(updateFileName))
                {
                    IntesisPaths.PathFwFile = Path.GetDirectoryName(updateFileName);
                    LoadCertificateInfo(updateFileName);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Shows the file's CaListVersion, appending " RC " and the RC version only when
        /// VersioningUtils accepts it.
        /// </summary>
        private void PopulateCertificatesTable(string filename)
        {
            l_newVersion.Text = _infoFirmware.CaListVersion;
            if (VersioningUtils.IsValidFwRcVersion(_infoFirmware.RcVersion))
                l_newVersion.Text += " RC " + _infoFirmware.RcVersion;
        }

        /// <summary>
        /// Resets the new-version label to "-" and disables Send so an invalid file cannot be sent.
        /// </summary>
        private void ClearCertificatesTable()
        {
            l_newVersion.Text = "-";
            b_sendFirmware.Enabled = false;
        }

        private bool LoadCertificateFileInformation(string filePath, ref DiscoveredDevice newInfo, out FwValidationError error)
        {
            return LoadCertificatesFileInformationV6(filePath, ref newInfo, out error);
        }

        /// <summary>
        /// Replaces newInfo before reading, so the caller's object is overwritten even on failure;
        /// an exception from reading the file happens outside the try and reaches the caller.
        /// </summary>
        private bool LoadCertificatesFileInformationV6(string filePath, ref DiscoveredDevice newInfo, out FwValidationError error)
        {
            newInfo = new DiscoveredDevice();
            byte[] cborFile = File.ReadAllBytes(filePath);
            try
            {
                // Bytes 4 to 7 are read as a big-endian 32-bit integer: reversing them suits
                // BitConverter's little-endian order, so 00 00 01 02 becomes 02 01 00 00 and gives
                // 258. A file shorter than 8 bytes makes BlockCopy throw, which returns false with
                // UNKNOWN.
                byte[] v = new byte[4];
                Buffer.BlockCopy(cborFile, 4, v, 0, 4);
                Array.Reverse(v);

                newInfo.CaListVersion = BitConverter.ToInt32(v, 0).ToString();

                error = FwValidationError.NO_ERROR;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                error = FwValidationError.UNKNOWN;
                return false;
            }
        }

        /// <summary>
        /// Detaching the handlers keeps later events on the shared communication object from
        /// reaching this closed form; the transfer is then cancelled, which also runs after a
        /// successful send closes the form.
        /// </summary>
        private void frmFirmware_FormClosing(object sender, FormClosingEventArgs e)
        {
            _mComm.IncrementSendFirmware -= UpdatePorgressBar;
            _mComm.FirmwareSentOK -= CertificateSendSuccess;
            _mComm.FirmwareSentNOK -= CertificateSendFailed;
            _mComm.CancelFWTransmission();
        }

        /// <summary>
        /// On failure the invalid-file message is shown and the table cleared; on success the
        /// version is shown, the path stored and Send enabled only while connected.
        /// </summary>
        private void LoadCertificateInfo(string outputFile)
        {
            //Load the info from the certificate file
            if (!LoadCertificateFileInformation(outputFile, ref _infoFirmware, out FwValidationError error))
            {
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, string.Format(Properties.Resources.message_fwInvalidFile, "IS6"), "",
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ClearCertificatesTable();
                return;
            }

            PopulateCertificatesTable(outputFile);
            updateFileName = outputFile;
            if (_mComm.Connected)
            {
                b_sendFirmware.Enabled = true;
            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so it sees Escape before the focused control; only Escape
        /// without modifiers acts as Close.
        /// </summary>
        private void frmFirmware_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (e.Modifiers == 0)
                {
                    b_close_Click(null, null);
                }
            }
        }
    }
}
