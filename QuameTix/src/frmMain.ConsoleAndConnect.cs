/*
 * Manages the main form's device console traffic, diagnostic logging sessions, support and admin
 * mode toggles, diagnostic panel layouts and the start of a connection. Console text is sent
 * through SendStringToDevice with a channel digit ("0" internal, "1" external, "2" extra external)
 * plus the project prefix, and echoed lines are routed back to a panel by that same prefix.
 * Enabling logs turns the device flags on, starts mLog and a 30-second DIAGS? poll. Disabling logs
 * turns the flags off, sends info queries, then a background thread waits before closing the
 * session on the UI thread. Connecting discovers devices, checks their platform and app data, and
 * hands gateway check results to ManageResultFromConnectWithGw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;
using SelroTor.Enums;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Controls;
using MetroFramework.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Timer = System.Timers.Timer;

namespace QuameTix
{
    /// <summary>
    /// Main form
    /// </summary>
    public partial class frmMain : MetroForm
    {
        /// <summary>
        /// Offers at most one update per call, checked in priority order: a firmware that can be
        /// downloaded, then a firmware already stored locally, then a certificate update. Every
        /// dialog is shown through Invoke, so the method can run off the UI thread. Because
        /// Control.Invoke is synchronous, the caller stays blocked until the user closes the
        /// dialog.
        /// </summary>
        private void GatewayUpdatesThread()
        {
            // An exact match on the platform string "700 Series" selects
            // DownloadFirmwareS700IfNeed. Any other platform value goes to DownloadFirmwareIfNeed.
            var connectionIsV7 = ConnectedDevice.Platform == "700 Series";

            // The two operands are exclusive through connectionIsV7, and both need
            // AutoUpdateFirmwareAvailable. When that flag is false, neither download is tried and
            // control falls through to the local firmware check. The dialog below is given
            // mServer.OutputFile, not the out path.
            if ((!connectionIsV7 && JalvirixOem.AutoUpdateFirmwareAvailable &&
                 mServer.DownloadFirmwareIfNeed(ConnectedDevice.AppVersion, ConnectedDevice.RcVersion,
                     ConnectedDevice.AppId, out var downloadedFirmwarePath, false, true))
                 ||
                 (connectionIsV7 && JalvirixOem.AutoUpdateFirmwareAvailable && mServer.DownloadFirmwareS700IfNeed(
                     ConnectedDevice.AppVersion, ConnectedDevice.RcVersion,
                     DeviceUtils.GetFirstCompId(ConnectedDevice.CompIds), ConnectedDevice.AppId, out downloadedFirmwarePath,
                     false, true, gwApiManager)))
            {
                //New firmware available
                if (!mServer.CancelFWUpdate)
                {
                    // The dialog is built and shown on the UI thread because frmFirmware is a
                    // WinForms control.
                    Invoke(new Action(() =>
                    {
                        var frmFirmware = new frmFirmware(_mComm, ConnectedDevice, mServer.OutputFile)
                        {
                            StartPosition = FormStartPosition.CenterParent
                        };

                        // ShowDialog is modal, so the result and NeedDisconnect are read only
                        // after the user closes the form.
                        frmFirmware.ShowDialog();

                        if (frmFirmware.DialogResult == DialogResult.OK)
                        {
                            // This code already runs on the UI thread, so this.Invoke runs the
                            // delegate directly and in order.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                // The first form in OpenForms is used as the owner of the message
                                // box.
                                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                                    Properties.Resources.transfer_complete, "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }));
                        }

                        // NeedDisconnect is checked whatever the dialog result was. The null check
                        // keeps DisconnectFromDevice from running when no communication object
                        // exists.
                        if (frmFirmware.NeedDisconnect && _mComm != null)
                        {
                            DisconnectFromDevice(true, false, false);
                        }
                    }));
                }
                else
                {
                    // A cancelled update is skipped once. The flag is then cleared so the next
                    // check can offer the dialog again.
                    mServer.CancelFWUpdate = false;
                }
            }
            else if (JalvirixOem.AutoUpdateFirmwareLocal && JalvirixUtils.FileUtils.LocalFirmwareExist(ConnectedDevice.AppName, ConnectedDevice.AppVersion, ConnectedDevice.SerialNumber, out var localFirmwarePath))
            {
                //Firmware was preloaded
                Invoke(new Action(() =>
                {
                    // The path comes from LocalFirmwareExist, which looks it up by app name,
                    // version and serial number.
                    var frmFirmware = new frmFirmware(_mComm, ConnectedDevice, localFirmwarePath)
                    {
                        StartPosition = FormStartPosition.CenterParent
                    };

                    frmFirmware.ShowDialog();

                    if (frmFirmware.DialogResult == DialogResult.OK)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.transfer_complete, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }));
                    }
                    else if (_mComm != null)
                    {
                        DisconnectFromDevice(true, false, false);
                    }

                    // This check is independent of the result check above.
                    if (frmFirmware.NeedDisconnect && _mComm != null)
                    {
                        DisconnectFromDevice(true, false, false);
                    }
                }));
            }
            else
            {
                // The certificate check is reached only when neither firmware source applied.
                var certManager = new CertManager();
                if (certManager.NeedUpdateDevice(ConnectedDevice))
                {
                    // The local certificate file is resolved before the Invoke, on the calling
                    // thread.
                    var outputFile = certManager.GetLocalFile();
                    Invoke(new Action(() =>
                    {
                        // It takes the same communication object and device as the firmware
                        // dialog, but is given the certificate file.
                        var frmCertificates = new frmCertificates(_mComm, ConnectedDevice, outputFile)
                        {
                            StartPosition = FormStartPosition.CenterParent
                        };

                        frmCertificates.ShowDialog();

                        if (frmCertificates.DialogResult == DialogResult.OK)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                                    Properties.Resources.transfer_complete, "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }));
                        }

                        // As with firmware, NeedDisconnect set by the dialog decides whether the
                        // device is dropped.
                        if (frmCertificates.NeedDisconnect && _mComm != null)
                        {
                            DisconnectFromDevice(true, false, false);
                        }
                    }));
                }
            }
        }

        #region Callbacks

        /// <summary>
        /// CALLBACK
        /// Called when the communications layer sends a line of text (shown as sent)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void ShowConsole(object s, EventArgs e)
        {
            // Lines are routed by their channel digit plus project prefix, with the internal
            // channel tested first. For example, with an internal prefix P, the line "0P:DEBUG=1"
            // appears in the internal panel as "< 0P:DEBUG=1".
            var str = s.ToString();
            if (str.StartsWith("0" + mProject.GetInternalPrefix()))
            {
                _frmDiagnosticInternal.WriteInformation("< " + str, true);
                return;
            }
            if (str.StartsWith("1" + mProject.GetExternalPrefix()))
            {
                _frmDiagnosticExternal.WriteInformation("< " + str, true);
                return;
            }
            // Channel-2 lines go to the external panel only when the extra viewer is on. Otherwise
            // they fall through to the general console.
            if (mProject.UseExtraProtocolViewer && str.StartsWith("2" + mProject.GetExternalPrefix()))
            {
                _frmDiagnosticExternal.WriteInformation("< " + str, true);
                return;
            }
            _frmDiagnosticConsole.WriteInformation("< " + str, true);
        }

        /// <summary>
        /// CALLBACK
        /// Called from box page, when user send command request direct
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void ConsoleCommandRequest(object s, EventArgs e)
        {
            // Nothing is sent unless the link is connected and AllowSend is true. The else branch
            // explains which condition failed.
            if (_mComm.Connected && _mComm.AllowSend)
            {
                // The match ignores case, so "reset!" is handled the same way.
                if (s.ToString().ToUpper() == "RESET!")
                {
                    // Before a reset, the SPONS, COMMS and DEBUG flags are set to 0 on each
                    // channel, in that order. Channel 2 is included only when the extra viewer is
                    // on.
                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=0");
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=0");
                    if (mProject.UseExtraProtocolViewer)
                    {
                        SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=0");
                    }

                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":COMMS=0");
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":COMMS=0");
                    if (mProject.UseExtraProtocolViewer)
                    {
                        SendStringToDevice("2" + mProject.GetExternalPrefix() + ":COMMS=0");
                    }

                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":DEBUG=0");
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":DEBUG=0");
                    if (mProject.UseExtraProtocolViewer)
                    {
                        SendStringToDevice("2" + mProject.GetExternalPrefix() + ":DEBUG=0");
                    }
                    // Blocks the calling thread for 400 ms after the flag commands, before the
                    // mode and log handling below.
                    Thread.Sleep(400);
                }
                else
                {
                    // Text other than a reset is sent exactly as typed, with no channel prefix.
                    _mComm.SendString(s.ToString());
                }

                if (s.ToString().ToUpper() == "RESET!")
                {
                    // AdminModeRequest toggles, so calling it while AdminMode is true leaves admin
                    // mode before the reset.
                    if (_frmDiagnosticBox.AdminMode)
                    {
                        AdminModeRequest(null, null);
                    }

                    // During an auto-log session, RESET! is not sent here.
                    // DisableConsoleLogs(false) skips resending the flags, and NeedReset makes
                    // WaitDisablelLogsResponse reset the device after the log is saved.
                    if (mLog != null && mLog.IsAutoLogMode)
                    {
                        DisableConsoleLogs(false, new EventArgs());
                        mLog.NeedReset = true;
                    }
                    else
                    {
                        // Without an active auto-log session, the reset command is sent raw right
                        // away.
                        _mComm.SendString(s.ToString());
                    }
                }
            }
            else
            {
                // A false AllowSend takes priority for the message, even if the link is also
                // disconnected.
                if (!_mComm.AllowSend)
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_unableSendStringTransfer, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MetroMessageBox.Show(this, Properties.Resources.message_unableSendString, "", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// CALLBACK
        /// Called from internal console page, when user send a request
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private bool InternalCommandRequestWithPrefix(object s, SendCommandEventArgs e)
        {
            // Returns true only when the command was sent. On failure it shows a message and
            // returns false.
            var ret = false;

            if (_mComm.Connected && _mComm.AllowSend)
            {
                string tmp = s.ToString();
                // The flag tracker receives the raw command before the prefix is added.
                _mComm.UpdateInternalFlags(tmp);

                // For example, with the command "DEBUG=2" and internal prefix P, the device
                // receives "0P:DEBUG=2".
                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":" + s);
                ret = true;
            }
            else if (!_mComm.AllowSend)
            {
                MetroMessageBox.Show(this, Properties.Resources.message_unableSendStringTransfer, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.message_unableSendString, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

            return ret;
        }

        /// <summary>
        /// CALLBACK
        /// Called from external console page, when user send a request
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private bool ExternalCommandRequestWithPrefix(object s, SendCommandEventArgs e)
        {
            // Same contract as the internal handler: true only when the command was sent.
            var ret = false;
            if (_mComm.Connected && _mComm.AllowSend)
            {
                string tmp = s.ToString();
                _mComm.UpdateExternalFlags(tmp);

                // The external command goes out on channel 1, and also on channel 2 when the extra
                // protocol viewer is on.
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":" + s);
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":" + s);
                }

                ret = true;
            }
            else if (!_mComm.AllowSend)
            {
                MetroMessageBox.Show(this, Properties.Resources.message_unableSendStringTransfer, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MetroMessageBox.Show(this, Properties.Resources.message_unableSendString, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

            return ret;
        }

        #endregion

        #region Load diagnostic panels

        /// <summary>
        /// Load saved panel distribution
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void SetDiagnosticLayout(object s, EventArgs e)
        {
            // The sender's text is taken as a layout file name inside the layouts folder next to
            // the executable.
            var panelType = s.ToString();

            // Setting DockPanel to null takes each of the five panels out of p_diagnostic before
            // the open documents are closed.
            _frmDiagnosticBox.DockPanel = null;
            _frmDiagnosticConsole.DockPanel = null;
            _frmDiagnosticExternal.DockPanel = null;
            _frmDiagnosticInternal.DockPanel = null;
            _frmDiagnosticSignals.DockPanel = null;

            CloseAllDocuments();
            // Layout is suspended while the XML is loaded. It resumes with a forced layout once
            // every panel is placed.
            p_diagnostic.SuspendLayout();

            //open the new documents;
            DeserializeDockContent deserializeContent = GetContentFromPersistString;

            // LoadFromXml calls GetContentFromPersistString for each saved entry to get the
            // content to dock.
            p_diagnostic.LoadFromXml(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\layouts\" + panelType,
                deserializeContent);
            p_diagnostic.ResumeLayout(true, true);
        }

        private void CloseAllDocuments()
        {
            // In SystemMdi style, the documents are MDI children of this form. Otherwise they
            // belong to the dock panel.
            if (p_diagnostic.DocumentStyle == DocumentStyle.SystemMdi)
            {

                foreach (var form in MdiChildren)
                {
                    form.Close();
                }
            }
            else
            {
                // Closing works over a snapshot array, so closing each document does not change
                // the sequence being walked.
                var documents = p_diagnostic.DocumentsToArray();
                foreach (var content in documents)
                {
                    content.DockHandler.Close();
                }
            }

        }
        #endregion

        /// <summary>
        /// The stored zip folder changes only when the directory exists. Otherwise it returns false
        /// and keeps the old path.
        /// </summary>
        private static bool SetLogsZipPath(string directoryPath)
        {
            var done = false;
            if (Directory.Exists(directoryPath))
            {
                IntesisPaths.PathLogsZip = directoryPath;
                done = true;
            }

            return done;
        }

        private void EnableConsoleLogs(object s, EventArgs e)
        {
            // The dialog starts in the last zip folder used. An empty result means the user
            // cancelled.
            var savePath = FileUtils.SaveFileDialog(IntesisPaths.PathLogsZip, FileUtils.GetFilter(FileUtils.EDialogFilter.ZipFile), "Save file", "");

            if (!string.IsNullOrEmpty(savePath))
            {
                // The chosen folder is remembered so the next save dialog opens there.
                SetLogsZipPath(Path.GetDirectoryName(savePath));

                // The log files are prepared before the session flags are set. The writer is
                // created after the zip path is assigned.
                mLog.InitializeLogFiles();
                mLog.StopLogThread = false;
                mLog.IsAutoLogMode = true;
                mLog.AutoLogInitializedTimestamp = DateTime.Now;
                mLog.ZipFilePath = savePath;

                mLog.InitializeLogWriter();

                string projectPath = null;
                string xblPath = null;

                //Read configuration files
                if (_mComm.Connected && mProject.RecieveFWAvailable)
                {
                    // The main form's CompleteReceivedOK handler is detached while frmReceive runs
                    // and reattached afterwards. This keeps it from reacting to this transfer.
                    _mComm.CompleteReceivedOK -= CompleteReceivedOK;
                    using (var frmReceive = new frmReceive(_mComm))
                    {
                        frmReceive.StartPosition = FormStartPosition.CenterParent;
                        frmReceive.ShowDialog();
                        // Both paths are kept only on an OK result with both non-empty. Otherwise
                        // both stay null in the log.
                        if (frmReceive.DialogResult == DialogResult.OK && frmReceive.ProjectPath != "" &&
                             frmReceive.XblPath != "")
                        {
                            projectPath = frmReceive.ProjectPath;
                            xblPath = frmReceive.XblPath;
                        }
                    }

                    _mComm.CompleteReceivedOK += CompleteReceivedOK;
                }

                mLog.ProjectPath = projectPath;
                mLog.XblPath = xblPath;


                // The flags are turned on in the order SPONS=1, COMMS=1, then DEBUG at the
                // project's levels. Channel 2 uses the external debug level.
                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=1");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=1");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=1");
                }

                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":COMMS=1");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":COMMS=1");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":COMMS=1");
                }

                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":DEBUG=" + mProject.mInternal.DebugLevel);
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":DEBUG=" + mProject.mExternal.DebugLevel);
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":DEBUG=" + mProject.mExternal.DebugLevel);
                }

                // Every diagnostic panel is switched into logging mode.
                _frmDiagnosticConsole.EnableLogs();
                _frmDiagnosticInternal.EnableLogs();
                _frmDiagnosticExternal.EnableLogs();
                _frmDiagnosticBox.EnableLogs();

                // An INFO? request is sent raw at the start of the session.
                _mComm.SendString("INFO?");

                // Starts periodic DIAGS? polling for the length of the session.
                InitializeDiagsTimer();
            }
            else
            {
                // On cancel, only the box panel is reset and no session starts.
                _frmDiagnosticBox.DisableLogs();
            }
        }

        internal void InitializeDiagsTimer()
        {
            // The interval is 30000 ms, and AutoReset makes it fire repeatedly. Elapsed is raised
            // on a thread-pool thread, not the UI thread.
            diagsTimer = new Timer(30000);
            diagsTimer.Elapsed += OnTimedEvent;
            diagsTimer.AutoReset = true;
            diagsTimer.Enabled = true;

            // A System.Timers.Timer first fires after a full interval, so the first poll is sent
            // right away.
            SendDaigsCommand();
        }

        private void SendDaigsCommand()
        {
            // Each poll sends DIAGS? followed by RSTCPUTIM.
            _mComm.SendString("DIAGS?");
            _mComm.SendString("RSTCPUTIM");
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            SendDaigsCommand();
        }

        /// <summary>
        /// Safe to call more than once: a null timer is skipped, and the field is cleared after
        /// disposal.
        /// </summary>
        private void StopDiagsTimer()
        {
            if (diagsTimer != null)
            {
                diagsTimer.Stop();
                diagsTimer.Dispose();
                diagsTimer = null;
            }
        }

        private void DisableConsoleLogs(object s, EventArgs e)
        {
            // The sender must be a boxed bool, or the cast throws InvalidCastException.
            // ConsoleCommandRequest passes false because it has already turned the flags off.
            if ((bool)s && _mComm.Connected)
            {
                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=0");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=0");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=0");
                }

                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":COMMS=0");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":COMMS=0");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":COMMS=0");
                }

                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":DEBUG=0");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":DEBUG=0");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":DEBUG=0");
                }

                // Blocks for 300 ms after the flag-off commands.
                Thread.Sleep(300);
            }

            // ExtraInfoMode marks the closing phase. WaitDisablelLogsResponse finishes the session
            // only while it is still set.
            mLog.ExtraInfoMode = true;
            if (!mLog.ConnectionLost)
            {
                // The hardware test prompt appears only when the project supports it. Because of
                // short-circuiting, no box is shown otherwise.
                if (mProject.HWTestAvailable &&
                    MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                        Properties.Resources.warning_hardwareTest, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    SaveHWTestInformation();
                }

                // These queries ask the device for information to include before the log is saved.
                // They are skipped when the connection was lost.
                SendStringToDevice("STARTUPLOGS?");
                SendStringToDevice("INFO?");
                SendStringToDevice("APPINFO?");
                SendStringToDevice("BLINFO?");
                SendStringToDevice("CFGERRORS?");
                SendStringToDevice("HARDINFO?");
            }

            // The wait runs on a separate thread so the UI stays responsive while replies arrive.
            var thread = new Thread(() => { WaitDisablelLogsResponse(); });

            thread.Priority = ThreadPriority.Highest;
            thread.Start();
        }

        private void WaitDisablelLogsResponse()
        {
            // Waits CONNECTION_TIMEOUT_SERIAL milliseconds, giving the queries above time to be
            // answered.
            Thread.Sleep(CONNECTION_TIMEOUT_SERIAL);
            // The session is closed only if logging is still in auto mode and in its closing
            // phase. Otherwise the method does nothing.
            if (mLog != null && mLog.IsAutoLogMode && mLog.ExtraInfoMode)
            {
                // Panels and the log are updated on the UI thread.
                Invoke(new Action(() =>
                {
                    mLog.IsAutoLogMode = false;
                    mLog.ExtraInfoMode = false;

                    _frmDiagnosticConsole.DisableLogs();
                    _frmDiagnosticInternal.DisableLogs();
                    _frmDiagnosticExternal.DisableLogs();
                    // The box panel is given the current comms state and debug level so it can
                    // show them.
                    _frmDiagnosticBox.DisableLogs(_mComm.commsEnabled, _mComm.debugLevel);

                    // The log is saved before its thread is told to stop.
                    mLog.SaveAutoLogInformation();
                    mLog.StopLogThread = true;

                    StopDiagsTimer();

                    // NeedReset is set only by a RESET! request during auto-logging. Over IP the
                    // device is disconnected; otherwise RESET! is sent.
                    if (mLog.NeedReset)
                    {
                        if (_mComm.ConnectionMode == ConnMode.IP)
                        {
                            DisconnectFromDevice(true, true, false);
                        }
                        else
                        {
                            SendStringToDevice("RESET!");
                        }

                        mLog.NeedReset = false;
                    }
                }));
            }
        }

        private void SupportModeRequest(object s, EventArgs e)
        {
            // Turning support mode off is refused while admin mode is active. In that case nothing
            // changes.
            if (_frmDiagnosticBox.SupportMode)
            {
                if (!_frmDiagnosticBox.AdminMode)
                {
                    _frmDiagnosticConsole.DisableLogButton();
                    _frmDiagnosticInternal.DisableLogButton();
                    _frmDiagnosticExternal.DisableLogButton();

                    _frmDiagnosticBox.DisableGodButton();

                    // Leaving support mode does not change appMode.
                    _frmDiagnosticBox.SupportMode = false;
                }
            }
            else
            {
                _frmDiagnosticConsole.EnableLogButton();
                _frmDiagnosticInternal.EnableLogButton();
                _frmDiagnosticExternal.EnableLogButton();

                _frmDiagnosticBox.EnableGodButton();

                _frmDiagnosticBox.SupportMode = true;

                // appMode becomes SUPPORT only when support mode is switched on.
                appMode = AppMode.SUPPORT;
            }
        }

        private void AdminModeRequest(object s, EventArgs e)
        {
            if (_frmDiagnosticBox.AdminMode)
            {
                // The title is cut at the first occurrence of the admin suffix.
                if (Text.Contains(" ( ADMIN MODE )"))
                    Text = Text.Substring(0, Text.IndexOf(" ( ADMIN MODE )"));

                //Refresh graphic
                Invalidate();
                // DoEvents repaints the title at once, before the exit request below.
                System.Windows.Forms.Application.DoEvents();

                _frmDiagnosticBox.InactiveGodButton();
                _frmDiagnosticBox.AdminMode = false;
                // The exit result is not checked. Both admin flags are cleared whatever it
                // returns.
                _mComm.ExitAdminMode(out var result);
                _mComm.AdminMode = false;

                appMode = AppMode.SUPPORT;
            }
            else
            {
                // Entering admin mode needs a live connection.
                if (!_mComm.Connected)
                {
                    MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                        Properties.Resources.message_adminMode, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The dialog opens only if the key request succeeds. Otherwise nothing changes.
                var askResult = _mComm.AskAdminModeKey();

                if (askResult)
                {
                    System.Windows.Forms.Form frmAdminMode = new frmAdminMode(ConnectedDevice.SerialNumber,
                        _mComm.adminModeKey, _mComm);
                    frmAdminMode.StartPosition = FormStartPosition.CenterParent;
                    frmAdminMode.ShowDialog();

                    // The title and god button change only if the dialog turned admin mode on
                    // through the communication object.
                    if (_mComm.AdminMode)
                    {
                        Text = Text + " ( ADMIN MODE )";

                        //Refresh graphic
                        Invalidate();
                        System.Windows.Forms.Application.DoEvents();

                        _frmDiagnosticBox.ActiveGodButton();
                        _frmDiagnosticBox.AdminMode = true;
                    }

                    // appMode is set to ADMIN whenever the key request succeeded, even if the
                    // dialog did not enable admin mode.
                    appMode = AppMode.ADMIN;
                }
            }
        }

        private void PerformHardwareTest(object s, EventArgs e)
        {
            // Not being connected is reported with the admin mode message resource.
            if (!_mComm.Connected)
            {
                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                    Properties.Resources.message_adminMode, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The test form receives the communication object and both project protocols.
            System.Windows.Forms.Form hardwareTest = new frmHardwareTest(_mComm, mProject._internalProtocol,
                mProject._externalProtocol);
            hardwareTest.StartPosition = FormStartPosition.CenterParent;
            hardwareTest.ShowDialog();
        }

        #region Connection

        /// <summary>
        /// Runs on a timer thread one second after a click. It allows clicks again and stops the
        /// timer.
        /// </summary>
        private void subConnectTimedEvent(Object source, ElapsedEventArgs e)
        {
            connectBool = true;
            subConnectTimer.Stop();
        }

        /// <summary>
        /// Try disconnection (only like a TCP disconnect)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_subConnect_Click(object sender, EventArgs e)
        {
            // Debounce: a click within one second of the previous one is ignored.
            if (!connectBool)
                return;

            connectBool = false;
            // A new one-shot timer is created on each accepted click.
            subConnectTimer = new System.Timers.Timer(1000);
            subConnectTimer.Elapsed += subConnectTimedEvent;
            subConnectTimer.Enabled = true;
            subConnectTimer.Start();

            // Blocks the UI thread for 200 ms before the connection state is read.
            Thread.Sleep(200);
            // The button toggles: it connects when disconnected and disconnects otherwise.
            if (!_mComm.Connected)
                ButtonConnect();
            else
            {
                DisconnectFromDevice(true, false, false);

                // After disconnecting, "-1" is passed to UpdateProjectLicense and the signal
                // counter is refreshed.
                mProject.UpdateProjectLicense("-1");
                UpdateSignalsCounter();

                tt_common.SetToolTip(b_subConnect, Properties.Resources.tooltip_b_connect);
            }
        }

        private void b_connect_Click(object sender, EventArgs e)
        {
            ButtonConnect();
        }

        private void ButtonConnect()
        {
            SessionLog.WriteMessage("Starting Connecting process", ActionKinds.Undefined, ActionTypes.Application);
            // The connect button is disabled for the whole process. The message paths below
            // re-enable it before returning.
            SetConnectButtonState(false);

            IsSwapping = false;

            //Non TCP is set as Serial mode
            var connMode = rb_connectionIP.Checked ? ConnMode.IP : ConnMode.USB;

            // Discovery runs before any check, because every later step reads _discoveredDevices.
            UpdateDiscoveredDevices(connMode, tb_connectionDevice.Text);

            // Over USB with nothing discovered, the port named in the text box is queried
            // directly.
            if (_discoveredDevices.Count == 0 && connMode == ConnMode.USB)
            {
                GetInfoOnThisComPort(tb_connectionDevice.Text, false);
            }

            var isTestByShell = false;
            // Only the first discovered device's app name decides the test-by-shell flag.
            if (_discoveredDevices.Count > 0 && _mComm.IsTestByShell(_discoveredDevices[0].AppName))
            {
                isTestByShell = true;
            }

            // Resolves the app id, device platform and component id. It sets missingInformation
            // when they cannot be determined.
            mProject.GetAppIdAndPlatformFromDevices(_discoveredDevices, connMode, tb_connectionDevice.Text, out var appId,
                out var deviceRtPlatform, out var compId, out var missingInformation, out _);

            //DO IP Connection WITHOUT GATEWAY AVAILABLE
            if (!CheckIpShicpConnection(connMode))
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_badIpSettings, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                SetConnectButtonState(true);
                return;
            }

            if (missingInformation)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_noApp, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                SetConnectButtonState(true);
                return;
            }

            // RT and RT_AIR projects need the device's platform to be known.
            if ((mProject.Platform == PlatformGw.RT || mProject.Platform == PlatformGw.RT_AIR))
            {
                if (deviceRtPlatform == null)
                {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_v6projectNecessary, "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    SetConnectButtonState(true);
                    return;
                }
            }

            //Project is for KTS, but gateway is 700 Series. Try Conversion from RT To S700.
            if (mProject.Platform == PlatformGw.KTS &&
                deviceRtPlatform == "700 Series")
            {
                var result = mProject.CheckConnectionWithGw(_discoveredDevices, tb_connectionDevice.Text, connMode,
                    gwApiManager, appId, compId, out var frmNeeded);
                // Only TEMPLATE_MATCH, NEED_SWAP and UPGRADED_REQUIRED allow the conversion offer.
                // Any other result is treated as a template mismatch.
                if (result != ConnectionRt.TEMPLATE_MATCH && result != ConnectionRt.NEED_SWAP &&
                    result != ConnectionRt.UPGRADED_REQUIRED)
                {
                    ResultTemplateMissmatch();
                    return;
                }

                // An upgrade is offered only when an S700 project is available.
                if (result == ConnectionRt.UPGRADED_REQUIRED && !mProject.HasS700ProjectAvailable)
                {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.warning_upgradedRequired, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SetConnectButtonState(true);
                    return;
                }

                if (MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_upgradeProject, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    ConvertV6ProjectToS700();
                }

                SetConnectButtonState(true);
                return;
            }

            //Gateway is 700 Series
            if (deviceRtPlatform == "700 Series")
            {
                ConnectionS700(isTestByShell, appId, connMode, tb_connectionDevice.Text, compId);
            }
            else
            {
                ConnectionKinetis(isTestByShell, connMode);
            }
        }

        /// <summary>
        /// USB always passes. IP passes when no matching device was discovered, and otherwise takes
        /// the device's DiscoveredByIP value.
        /// </summary>
        private bool CheckIpShicpConnection(ConnMode connMode)
        {
            //DO IP Connection WITHOUT GATEWAY AVAILABLE
            if (connMode == ConnMode.IP)
            {
                mProject.GetDiscoveredDevice(connMode, _discoveredDevices, tb_connectionDevice.Text,
                    out var discoveredDevice);

                if (discoveredDevice == null)
                    return true;

                return discoveredDevice.DiscoveredByIP;
            }

            return true;
        }

        private void ConnectionS700(bool isTestByShell, string appId, ConnMode connMode, string connectionDevice,
            int compId)
        {
            // Asks the gateway check for a result and, for a swap, the firmware needed. Both are
            // then handled by ManageResultFromConnectWithGw.
            var result = mProject.CheckConnectionWithGw(_discoveredDevices, connectionDevice, connMode, gwApiManager,
                appId, compId, out var frmNeeded);

            ManageResultFromConnectWithGw(result, connMode, appId, connectionDevice, _discoveredDevices, frmNeeded);
        }

        /// <summary>
        /// Returns false on error or upgrade paths and true for TEMPLATE_MATCH or any unlisted
        /// result. Swap paths return ResultNeedSwap's value. A true needDesconnection means the
        /// device is already connected: errors disconnect it, and a match does not reconnect.
        /// </summary>
        bool ManageResultFromConnectWithGw(ConnectionRt result, ConnMode connMode, string appId,
            string connectionDevice,
            List<DiscoveredDevice> discoveredDevices, Firmware frmNeeded, bool needDesconnection = false)
        {
            DiscoveredDevice discoveredDevice;
            switch (result)
            {
                // A missing local database and no internet are both reported as no local firmware.
                case ConnectionRt.BBDD_NOT_CREATED:
                case ConnectionRt.NO_INTERNET_CONNECTION:
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.warning_noFwInLocal, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SetConnectButtonState(true);
                    if (needDesconnection)
                    {
                        DisconnectFromDevice(true, false, false);
                    }

                    return false;
                case ConnectionRt.UPGRADED_REQUIRED:
                    ResultUpgradedRequired(needDesconnection);
                    return false;
                case ConnectionRt.TEMPLATE_MATCH:
                    if (!needDesconnection)
                    {
                        ConnectToDevice(connMode);
                    }

                    break;
                case ConnectionRt.FW_NOT_AVAILABLE:
                    // The application id is sent to the back office as decimal text. On success it
                    // yields the firmware and a link.
                    if (!gwApiManager.DownloadFirmwareFromBackOffice(((int)mProject.ApplicationID).ToString(),
                        out var newFirmware,
                        out var link))
                    {
                        MetroMessageBox.Show(TopLevelControl, Properties.Resources.warning_noFwInLocal, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        SetConnectButtonState(true);
                        if (needDesconnection)
                        {
                            DisconnectFromDevice(true, false, false);
                        }

                        return false;
                    }

                    // Checks the downloaded firmware against the discovered devices and returns
                    // the matching device through the out parameter.
                    var value = mProject.CheckCompatibilityWithGw(connMode, discoveredDevices, newFirmware,
                        out discoveredDevice,
                        connectionDevice);

                    if (value)
                    {
                        // A compatible firmware still needs the project to allow the 700 Series
                        // before a swap.
                        if (!mProject.Serie700Allowed())
                        {
                            ResultUpgradedRequired(needDesconnection);
                            return false;
                        }

                        // This swap gets the back-office link, while NEED_SWAP gets a local
                        // firmware file.
                        return ResultNeedSwap(discoveredDevice, connMode, link);
                    }

                    ResultTemplateMissmatch();
                    return false;
                case ConnectionRt.NEED_SWAP:
                    if (needDesconnection)
                    {
                        DisconnectFromDevice(true, false, false);
                    }

                    if (connMode == ConnMode.IP)
                    {
                        // Over IP the connection text may hold "host:port", so only the part
                        // before the first ':' is compared. FirstOrDefault gives null when no
                        // device matches.
                        discoveredDevice = discoveredDevices.FirstOrDefault(x =>
                            x.Ip == connectionDevice.Split(new[] { ':' })[0]);
                    }
                    else
                    {
                        // Over USB, the first discovered device is used.
                        discoveredDevice = discoveredDevices[0];
                    }

                    // The firmware file comes from the gateway manager for the firmware the check
                    // said was needed.
                    return ResultNeedSwap(discoveredDevice, connMode, gwApiManager.GetFwFile(frmNeeded));
                case ConnectionRt.TEMPLATE_MISMATCH:
                    ResultTemplateMissmatch();
                    return false;
            }

            return true;
        }

        #endregion
    }
}
