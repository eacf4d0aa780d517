/*
 * Drives the main form's connection to a device over IP or serial (USB) and reacts to the
 * communication events that follow. ConnectToDevice opens the link and starts WaitConnection on a
 * worker thread, which polls until the link is up, MustAbort is set or the timeout runs out.
 * CommStablishedConnection (or CommStablishedReconnection) then checks that the device matches the
 * loaded project and sets up the diagnostic viewers and the internal and external comm panels. The
 * other handlers react to refusals, lost links, resets, app name or app id replies and transfer
 * results. The handlers share the _mComm flags IsWaitingInfo, IsWaitingAppInfo, IsConnecting and
 * MustAbort, and most of them read their payload from the sender argument.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Forms;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using MetroFramework;
using Newtonsoft.Json.Linq;
using Ookii.Dialogs.WinForms;
using FileDialog = System.Windows.Forms.FileDialog;

namespace QuameTix
{
    public partial class frmMain
    {
        #region METHODS
        /// <summary>
        /// Connect to device using modality defined
        /// </summary>
        /// <param name="connMode"></param>
        private void ConnectToDevice(SelroTor.Enums.ConnMode connMode)
        {
            // Any earlier session is closed first, and the controls are set to the waiting state.
            // If _mComm still reports a connection after this, nothing else is done.
            DisconnectFromDevice(true, false, false);
            ArrangeConnectionControls(CommStatus.Waiting);

            if (_mComm.Connected)
                return;
            var error = SelroTor.Enums.ConnectionError.OK;
            switch (connMode)
            {
                case SelroTor.Enums.ConnMode.IP:
                    var ipToConnect = string.Empty;
                    var intPort = 0;
                    // Splits the text box into an address and a port, with 23 passed as the last
                    // argument. If parsing fails, the session is closed and a format message is
                    // shown.
                    if (!TypeUtils.ConvertStringToIPPort(tb_connectionDevice.Text, out ipToConnect, out intPort, 23))
                    {
                        DisconnectFromDevice(true, false, false);
                        MetroMessageBox.Show(Application.OpenForms[0],
                            Properties.Resources.message_unableConnectFormat, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    #region PASSWORD SECURITY
                    // If a blocked entry exists for this address, GetMessageBlock decides whether
                    // to go on. When it returns false, its out message is shown and the attempt
                    // stops before any connection is made.
                    if (listDevicesToBlock != null && listDevicesToBlock.Exists(x => x.IPAddress == ipToConnect && x.Blocked))
                    {
                        string message = "";
                        if (!listDevicesToBlock.Find(x => x.IPAddress == ipToConnect && x.Blocked).GetMessageBlock(out message))
                        {
                            MetroMessageBox.Show(this.TopLevelControl,
                            message, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            DisconnectFromDevice(true, false, false);
                            return;
                        }
                    }
                    #endregion

                    // The password box value goes along with the TCP connect. Any result not
                    // handled below leaves this switch without returning, so the code after the
                    // outer switch still runs.
                    error = _mComm.ConnectIPTCP(ipToConnect, intPort, tb_connectionPwd.Password, out string errorDescription);
                    switch (error)
                    {
                        case SelroTor.Enums.ConnectionError.NO_RESPONSE:
                            MetroMessageBox.Show(Application.OpenForms[0],
                                string.Format(Properties.Resources.message_unableConnectNoResponse, tb_connectionDevice.Text),
                                "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            DisconnectFromDevice(true, false, false);
                            return;

                        case SelroTor.Enums.ConnectionError.UNKNOWN:
                            SessionLog.WriteError(errorDescription, 0);
                            MetroMessageBox.Show(Application.OpenForms[0],
                                Properties.Resources.message_unableConnectUnknown + " -2", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            DisconnectFromDevice(true, false, false);

                            return;

                        case SelroTor.Enums.ConnectionError.OK:
                            var toLog = new List<string>();
                            toLog.Add(_mComm.addressIP);
                            toLog.Add("Mode: IP");
                            var comp = ConnectedDevice;
                            // ConnectedDevice is used first for the log. If it is null, the code
                            // falls back to the discovered device whose Ip equals the address
                            // _mComm now reports.
                            if (comp == null && _discoveredDevices != null)
                            {
                                comp = _discoveredDevices.FirstOrDefault(o => o.Ip == _mComm.addressIP);
                            }

                            #region PASSWORD SECURITY
                            // The first successful connection to an address adds a PasswordBlock
                            // entry for it, so later refusals and blocks can be tracked by
                            // IPAddress.
                            if (listDevicesToBlock != null && !listDevicesToBlock.Exists(x => x.IPAddress == ipToConnect))
                            {
                                listDevicesToBlock.Add(new PasswordBlock(ipToConnect, intPort));
                            }
                            #endregion

                            if (comp != null)
                            {
                                toLog.AddRange(SessionLog.GetDeviceInfo(comp));
                            }

                            SessionLog.WriteAction(ActionKinds.Open, ActionTypes.Communication, toLog.ToArray());
                            break;
                    }
                    break;
                case SelroTor.Enums.ConnMode.USB:
                    var serialPort = tb_connectionDevice.Text;
                    error = _mComm.ConnectSerial(serialPort, out string erroMesage);
                    // These cases only show a message. The single error check below then closes
                    // the session for each result that is not OK, including ones not listed here.
                    switch (error)
                    {
                        case SelroTor.Enums.ConnectionError.NO_RESPONSE:
                            MetroMessageBox.Show(Application.OpenForms[0],
                                string.Format(Properties.Resources.message_unableConnectNoResponse, tb_connectionDevice.Text),
                                "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;

                        case SelroTor.Enums.ConnectionError.UNAUTOHORIZED:
                            MetroMessageBox.Show(Application.OpenForms[0],
                                string.Format(Properties.Resources.message_portCheckUsed, serialPort), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;

                        case SelroTor.Enums.ConnectionError.UNKNOWN:
                            SessionLog.WriteError(erroMesage, 0);
                            MetroMessageBox.Show(Application.OpenForms[0],
                                Properties.Resources.message_portConnFailed, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            break;
                    }
                    if (error != SelroTor.Enums.ConnectionError.OK)
                    {
                        DisconnectFromDevice(true, false, false);
                        return;
                    }
                    var toLogSerial = new List<string>();
                    string portLog = null;
                    // portLog stays null when _mComm has no serial port name, and that null is
                    // still added as the first log entry.
                    if (_mComm.portSerial != null)
                    {
                        portLog = _mComm.portSerial;
                    }
                    toLogSerial.Add(portLog);
                    toLogSerial.Add("Mode: USB");
                    var compSerial = ConnectedDevice;
                    if (compSerial == null && _discoveredDevices != null)
                    {
                        // A discovered device matches when either its ComPort or its Port equals
                        // the open serial port. Its details are logged only if it is marked
                        // connected.
                        compSerial = _discoveredDevices.FirstOrDefault(o => o.ComPort == _mComm.portSerial || o.Port == _mComm.portSerial);
                    }

                    if (compSerial != null && compSerial.IsConnected)
                    {
                        toLogSerial.AddRange(SessionLog.GetDeviceInfo(compSerial));
                    }

                    SessionLog.WriteAction(ActionKinds.Open, ActionTypes.Communication, toLogSerial.ToArray());
                    break;
            }

            UpdateSendReceiveControlsStatus();
            // MustAbort is cleared before the wait thread starts, so an abort left over from an
            // earlier attempt does not end the new wait at once.
            _mComm.MustAbort = false;
            connectionTimeout = new Thread(WaitConnection);
            connectionTimeout.Start();
            _mComm.IsWaitingInfo = true;
        }

        /// <summary>
        /// Runs on the worker thread started by ConnectToDevice. It polls in 100 ms steps for up to
        /// the mode's timeout, so a timeout of 3000 gives 30 passes. Because of integer division,
        /// 250 gives only 2 passes. A mode other than USB or IP leaves the time at 0, so the loop
        /// never runs. Setting MustAbort (from CommStablishedConnection or CommRefusedConnection)
        /// ends the loop early and also skips the failure handling below.
        /// </summary>
        private void WaitConnection()
        {
            var count = 0;
            var time = 0;
            switch (_mComm.ConnectionMode)
            {
                case SelroTor.Enums.ConnMode.USB:
                    time = CONNECTION_TIMEOUT_SERIAL;
                    break;
                case SelroTor.Enums.ConnMode.IP:
                    time = CONNECTION_TIMEOUT_TCP;
                    break;
            }
            if (_mComm != null)
            {
                while ((!_mComm.Connected) && (!_mComm.MustAbort) && (count < ((time / 100))))
                {
                    try
                    {
                        // Sleeps only while the thread is in the Running state. count still goes
                        // up on every pass, so the loop always ends.
                        if (Thread.CurrentThread.IsAlive && Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            Thread.Sleep(100);
                        }
                        count++;
                    }
                    catch (ThreadAbortException ex)
                    {
                        SessionLog.WriteError(ex);
                    }
                }
            }
            // Reached only on a real timeout. Here the link is still down and nobody asked to
            // abort, so the waiting flags are cleared and the user is told which port or address
            // gave no answer.
            if ((_mComm != null) && (!_mComm.Connected) && (!_mComm.MustAbort))
            {
                _mComm.IsWaitingInfo = false;
                _mComm.IsWaitingAppInfo = false;
                _mComm.IsConnecting = false;
                string connectionString;
                if (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.USB)
                {
                    connectionString = _mComm.portSerial;
                }
                else
                {
                    connectionString = _mComm.addressIP;
                }
                // The message box has to run on the UI thread because this method runs on the
                // worker thread.
                this.Invoke((MethodInvoker)delegate
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                    string.Format(Properties.Resources.message_unableConnectNoResponse, connectionString), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                });
                Enablebutton(b_connect, true);
                DisconnectFromDevice(true, false, false);
            }
        }

        /// <summary>
        /// This function is the first launched after a new connection is established
        /// </summary>
        private void CommStablishedConnection(object sender, EventArgs e)
        {
            // While IsSwapping is set, the whole post-connection sequence is skipped.
            if (IsSwapping)
            {
                return;
            }
            // Setting MustAbort stops the running WaitConnection loop so it does not report a
            // timeout for a link that is now up.
            if (connectionTimeout != null && connectionTimeout.IsAlive)
            {
                _mComm.MustAbort = true;
            }
            _mComm.IsWaitingInfo = false;
            _frmDiagnosticSignals.ClearValues();
            if (_mComm.Connected)
            {
                if (p_configExternal.Controls.Count > 0)
                {
                    // Brand data in the external config panel is refreshed only for these three
                    // app names, and only when that panel holds a control.
                    if (ConnectedDevice.AppName.Equals("IS_IR_485_1_E") || ConnectedDevice.AppName.Equals("IN485UNI001I100") || ConnectedDevice.AppName.Equals("IN485UNI001I000"))
                    {
                        mProject.UpdateBrands(p_configExternal.Controls[0], ConnectedDevice.AppName);
                    }

                }

                ConnectedDevice.IsConnected = true;
                if (ConnectedDevice.Ip == null)
                {
                    // When the device has no Ip, the part of the connection text before the first
                    // colon is used, so "host:port" gives "host".
                    ConnectedDevice.Ip = tb_connectionDevice.Text.Split(':')[0];
                }
                FillDeviceInformationDataGrid(ConnectedDevice);
                if (ConnectedDevice.Platform == "700 Series")
                {
                    // 700 Series devices go through the gateway compatibility check. Its result is
                    // handled on the UI thread, unless IsTestByShell is true for the app name.
                    var compatibilityResult = mProject.CheckConnectionWithGw(new List<DiscoveredDevice> { ConnectedDevice }, ConnectedDevice.Ip, _mComm.ConnectionMode, this.gwApiManager, ConnectedDevice.AppId, DeviceUtils.GetFirstCompId(ConnectedDevice.CompIds), out var frmNeeded);
                    var connectionAccepted = true;
                    this.Invoke(new Action(() =>
                    {
                        if (!_mComm.IsTestByShell(ConnectedDevice.AppName))
                        {
                            var resultManaged = this.ManageResultFromConnectWithGw(compatibilityResult, _mComm.ConnectionMode, ConnectedDevice.AppId, ConnectedDevice.Ip,
                                    new List<DiscoveredDevice> { ConnectedDevice }, frmNeeded, true);
                            if (!resultManaged)
                            {
                                // A return inside the lambda only leaves the lambda, so
                                // connectionAccepted carries the rejection out and the handler
                                // stops below.
                                connectionAccepted = false;
                                DisconnectFromDevice(true, false, false);
                                return;
                            }
                        }
                    }));
                    if (!connectionAccepted)
                    {
                        return;
                    }
                }
                else
                {
                    // for PR14 and 330 devices --> CHECK IF FOR THE MATCH OF THE CONNECTION THERE IS AT LEAST ONE COMPATIBLE DEVICE
                    if (!mProject.CheckDeviceMatches(new List<DiscoveredDevice> { ConnectedDevice }, _mComm.ConnectionMode, ConnectedDevice.Ip)
                        && !_mComm.IsTestByShell(ConnectedDevice.AppName))
                    {
                        this.Invoke(new Action(() =>
                        {
                            string messageToShow = string.Format(Properties.Resources.message_appnameChanged, JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(), mProject.GetProjectLicense().ToString(), mProject.UseSameAppId), ConnectedDevice.AppName, JalvirixLicense.GetTemplateAppname(ConnectedDevice.AppName, ConnectedDevice.AppLicense));
                            MetroMessageBox.Show(this.TopLevelControl, messageToShow, "",
                             MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        }));
                        DisconnectFromDevice(true, false, false);
                        return;
                    }
                }

                // The device license is copied into the project before restrictions are applied.
                // ApplyRestrictions uses the first control of both config panels, so it runs on
                // the UI thread and only when ApplyRestrictionsMethodCanBeLaunched allows it.
                mProject.UpdateProjectLicense(ConnectedDevice.AppLicense);
                this.Invoke(new Action(() =>
                {
                    if (ApplyRestrictionsMethodCanBeLaunched())
                    {
                        mProject.ApplyRestrictions(p_configInternal.Controls[0], p_configExternal.Controls[0], ConnectedDevice);
                    }
                }));

                if (p_configExternal != null && p_configExternal.Controls.Count > 0)
                {
                    mProject.InitializeExternalComms(_mComm, p_configExternal.Controls[0], ConnectedDevice);
                }

                // Only one of the two send/receive forms gets the device, chosen by whether the
                // project is multi-gateway.
                if (mProject.MultiGateway())
                {
                    sendReceiveFormMultipe.InitializeConnectedDevice(ConnectedDevice);
                }
                else
                {
                    sendReceiveFormSingle.InitializeConnectedDevice(ConnectedDevice);
                }

                #region APP TESTING: Handling of XBL faults
                // NumXblErrors is a string, so any value other than null or "0" shows the warning
                // and sends "CFGERRORS?".
                if (ConnectedDevice != null && ConnectedDevice.NumXblErrors != null && ConnectedDevice.NumXblErrors != "0")
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        MetroMessageBox.Show(Application.OpenForms[0],
                                    Properties.Resources.warning_failureConfiguration, "",
                                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    });
                    _mComm.SendString("CFGERRORS?");
                }
                #endregion APP TESTING: Handling of XBL faults

                if (ConnectedDevice != null)
                {
                    // With no AppId yet, the device is queried with "APPINFO?" and "INFO?", and
                    // the flags are set before each send. With an AppId, the firmware check runs
                    // on the UI thread unless SkipFWUpdate is set. The flag is then cleared, so it
                    // skips the check for one connection only.
                    if (ConnectedDevice.AppId == null)
                    {
                        _mComm.IsWaitingAppInfo = true;
                        _mComm.SendString("APPINFO?");
                        _mComm.IsWaitingInfo = true;
                        _mComm.SendString("INFO?");
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {
                            if (!mServer.SkipFWUpdate)
                            {
                                UpdateFirmwareIfNeeded();
                            }
                        }));
                        mServer.SkipFWUpdate = false;
                    }
                    _mComm.IsWaitingInfo = false;
                }

                // After an accepted IP connection, the address's PasswordBlock entry is reset by
                // ResetValues.
                if (listDevicesToBlock != null && listDevicesToBlock.Exists(x => x.IPAddress == _mComm.addressIP)
                    && _mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP)
                {
                    listDevicesToBlock.Find(x => x.IPAddress == _mComm.addressIP).ResetValues();

                }

                // Passing true makes InitializeDiagnosticComms also send "INFO?".
                InitializeDiagnosticComms(true);
                UpdateSignalsCounter();
            }
            else
            {
                // The event fired but the link is down, so the connecting flag is cleared and the
                // session is closed.
                _mComm.IsConnecting = false;
                DisconnectFromDevice(true, false, false);
            }
        }

        /// <summary>
        /// This function is the first launched after a reconnection is established
        /// </summary>
        private void CommStablishedReconnection(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                ConnectedDevice.IsConnected = true;
                mProject.UpdateProjectLicense(ConnectedDevice.AppLicense);
                this.Invoke(new Action(() =>
                {
                    if (ApplyRestrictionsMethodCanBeLaunched())
                    {
                        mProject.ApplyRestrictions(p_configInternal.Controls[0], p_configExternal.Controls[0], ConnectedDevice);
                    }
                }));

                if (p_configExternal != null && p_configExternal.Controls.Count > 0)
                {
                    mProject.InitializeExternalComms(_mComm, p_configExternal.Controls[0], ConnectedDevice);
                }

                if (mProject.MultiGateway())
                {
                    sendReceiveFormMultipe.InitializeConnectedDevice(ConnectedDevice);
                }
                else
                {
                    sendReceiveFormSingle.InitializeConnectedDevice(ConnectedDevice);
                }

                InitializeDiagnosticComms(false);
                UpdateSignalsCounter();
            }
            else
            {
                _mComm.IsConnecting = false;
                DisconnectFromDevice(true, false, false);
            }
        }

        /// <summary>
        /// Starts the text printers of the console, internal and external viewers and the colour
        /// thread of the signals viewer. Then, unless _mComm is in BLMode, it sends the setup
        /// commands. Each command begins with "0" plus the internal prefix, "1" plus the external
        /// prefix, or "2" plus the external prefix for the extra protocol viewer. After that it
        /// marks the controls connected and sets up the comm panels that hold a control.
        /// </summary>
        private void InitializeDiagnosticComms(Boolean sendInfo = true)
        {
            _frmDiagnosticConsole.StartTextBoxPrinter();
            _frmDiagnosticInternal.StartTextBoxPrinter();
            _frmDiagnosticExternal.StartTextBoxPrinter();
            _frmDiagnosticSignals.StartChangeColorThread();
            if (sendInfo)
            {
                SendStringToDevice("INFO?");
            }
            if (!_mComm.BLMode)
            {

                // There is a 100 ms pause between the optional "INFO?" and the first setup
                // command.
                Thread.Sleep(100);
                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=1");                
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=1");
                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=1");
                }
                if (_mComm.internalCommsEnabled)
                {
                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":COMMS=1");
                }
                if (_mComm.externalCommsEnabled)
                {
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":COMMS=1");
                }
                if (_mComm.externalCommsEnabled && mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":COMMS=1");
                }
                // Debug levels are sent only when above 0. For example, an internal level of 2
                // sends "0" + internal prefix + ":DEBUG=2".
                if (_mComm.internalDebugLevel > 0)
                {
                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":DEBUG=" + _mComm.internalDebugLevel);
                }
                if (_mComm.externalDebugLevel > 0)
                {
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":DEBUG=" + _mComm.externalDebugLevel);
                }
                if (_mComm.externalDebugLevel > 0 && mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":DEBUG=" + _mComm.externalDebugLevel);
                }
            }

            ArrangeConnectionControls(CommStatus.Connected);
            if (p_configInternal != null && p_configInternal.Controls.Count > 0)
            {
                mProject.InitializeInternalComms(_mComm, p_configInternal.Controls[0]);
            }
            if (p_configExternal != null && p_configExternal.Controls.Count > 0)
            {
                mProject.InitializeExternalComms(_mComm, p_configExternal.Controls[0], ConnectedDevice);
            }
        }

        /// <summary>
        /// The sender carries the refusal text. For an address with a PasswordBlock entry,
        /// ManageAttempts may replace that text through its ref argument before it is shown.
        /// </summary>
        private void CommRefusedConnection(object sender, EventArgs e)
        {
            string messageData = (string)sender;
            if (listDevicesToBlock != null && listDevicesToBlock.Exists(x => x.IPAddress == _mComm.addressIP))
            {
                listDevicesToBlock.Find(x => x.IPAddress == _mComm.addressIP).ManageAttempts(ref messageData);
            }
            DisconnectFromDevice(true, false, false);
            _mComm.IsConnecting = false;
            _mComm.IsWaitingInfo = false;
            _mComm.Connected = false;
            // MustAbort makes WaitConnection stop without showing its own no-response message on
            // top of this one.
            _mComm.MustAbort = true;
            this.Invoke(new Action(() =>
            {
                MetroMessageBox.Show(Application.OpenForms[0], messageData, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }));

        }

        /// <summary>
        /// The sender's text is shown only when it is not empty. The session is then closed with
        /// true as the third argument, unlike the other handlers, which pass false.
        /// </summary>
        public void CommLossConnection(object sender, EventArgs e)
        {
            string data = sender.ToString();
            if (data != "")
            {
                this.Invoke(new Action(() =>
                {
                    MetroMessageBox.Show(this, data, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
            }
            DisconnectFromDevice(true, false, true);
        }

        public void CommResetDevice(object sender, EventArgs e)
        {
            // On IP, the session is closed with false as the first argument. On serial, only
            // RT_AIR devices are reconnected. Other serial platforms are left as they are.
            if (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP)
            {
                DisconnectFromDevice(false, false, false);
            }
            else
            {
                if (mProject.Platform == PlatformGw.RT_AIR)
                {
                    // The port name is read before Disconnect so it can be passed to Reconnect. A
                    // failed reconnect closes the session. A successful one waits 200 ms and then
                    // clears Reconnected.
                    string serailPort = _mComm.portSerial;
                    _mComm.Disconnect();
                    StopDiagnosticViewers();
                    if (!_mComm.Reconnect(serailPort, false))
                    {
                        DisconnectFromDevice(true, false, false);
                    }
                    else
                    {
                        Thread.Sleep(200);
                        _mComm.Reconnected = false;
                    }
                }
            }
        }

        /// <summary>
        /// The sender is a list with the app name at index 0 and the license text at index 1. If
        /// the license text does not parse, int.TryParse sets it to 0, so the -1 start value is
        /// never used. For 700 Series devices both branches do nothing, because AppIdReceived
        /// handles them.
        /// </summary>
        public void AppNameReceived(object sender, EventArgs e)
        {
            // Check if device selected matches with the project selected
            var data = sender as List<string>;
            string appname = data[0];
            string applic = data[1];
            int license = -1;
            int.TryParse(applic, out license);
            if (ConnectedDevice.Platform != "700 Series" && !JalvirixLicense.CheckDeviceAppname(mProject.ApplicationID, appname, license, mProject.GetProjectLicense()))
            {
                this.Invoke(new Action(() =>
                {
                    string messageToShow = string.Format(Properties.Resources.message_appnameChanged, JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(), mProject.GetProjectLicense().ToString(), mProject.UseSameAppId), appname, JalvirixLicense.GetTemplateAppname(appname, applic));
                    MetroMessageBox.Show(Application.OpenForms[0], messageToShow, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
                DisconnectFromDevice(true, false, false);
            }
            else
            {
                if (ConnectedDevice.Platform != "700 Series")
                {
                    // Once the app name is accepted, the project's IsLow flag and license are
                    // updated from the device, and the comm panels and signal counter are
                    // refreshed.
                    mProject.SecurityConfig.IsLow = JalvirixLicense.IsLowProject(mProject.ApplicationID, appname);
                    mProject.UpdateProjectLicense(applic);

                    if (p_configInternal != null && p_configInternal.Controls.Count > 0)
                    {
                        mProject.InitializeInternalComms(_mComm, p_configInternal.Controls[0]);
                    }
                    if (p_configExternal != null && p_configExternal.Controls.Count > 0)
                    {
                        mProject.InitializeExternalComms(_mComm, p_configExternal.Controls[0], ConnectedDevice);
                    }
                    UpdateSignalsCounter();
                }
            }
        }

        /// <summary>
        /// Closes the session as soon as the device reports that no app is running.
        /// </summary>
        public void NoAppReceived(object sender, EventArgs e)
        {
            //No app running --> close connection, cant do anything with it
            DisconnectFromDevice(true, false, false);
        }

        /// <summary>
        /// This only comes from a connected 700 series device
        /// </summary>
        public void AppIdReceived(object sender, EventArgs e)
        {
            if (IsSwapping)
            {
                return;
            }
            // The sender is a list with app name, license text and app id at indexes 0, 1 and 2.
            // The app id check runs only for 700 Series. Any other platform goes straight to the
            // else branch, which updates IsLow through IsLowProjectRt, copies the license and
            // refreshes the comm panels and counter.
            var data = sender as List<string>;
            string appname = data[0];
            string applic = data[1];
            string appId = data[2];
            int license = -1;
            int.TryParse(applic, out license);
            if (ConnectedDevice.Platform == "700 Series" && !JalvirixLicense.CheckDeviceAppId(mProject.ApplicationID, appId, license, mProject.GetProjectLicense()))
            {
                this.Invoke(new Action(() =>
                {
                    string messageToShow = string.Format(Properties.Resources.message_appnameChanged, JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(), mProject.GetProjectLicense().ToString(), mProject.UseSameAppId), appname, JalvirixLicense.GetTemplateByAppId(appId, applic, mProject.UseSameAppId));
                    MetroMessageBox.Show(Application.OpenForms[0], messageToShow, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
                DisconnectFromDevice(true, false, false);
            }
            else
            {
                mProject.SecurityConfig.IsLow = JalvirixLicense.IsLowProjectRt(mProject.ApplicationID, appId);
                mProject.UpdateProjectLicense(applic);

                if (p_configInternal != null && p_configInternal.Controls.Count > 0)
                {
                    mProject.InitializeInternalComms(_mComm, p_configInternal.Controls[0]);
                }
                if (p_configExternal != null && p_configExternal.Controls.Count > 0)
                {
                    mProject.InitializeExternalComms(_mComm, p_configExternal.Controls[0], ConnectedDevice);
                }
                UpdateSignalsCounter();
            }
        }

        #region ACTIONS
        /// <summary>
        /// Sets project working directory
        /// </summary>
        /// <param name="directoryPath"></param>
        private static Boolean SetSaveProjectPath(string directoryPath)
        {
            Boolean result = false;
            if (Directory.Exists(directoryPath))
            {
                IntesisPaths.PathSaveProject = directoryPath;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The sender is a bool that picks the success or failure message. It is shown on the UI
        /// thread.
        /// </summary>
        private void TimeSent(object sender, EventArgs e)
        {
            var message = "";
            if ((bool)sender)
            {
                message = Properties.Resources.message_setTimeOK;
            }
            else
            {
                message = Properties.Resources.message_setTimeNOK;
            }

            this.Invoke(new Action(() =>
            {
                MetroMessageBox.Show(Application.OpenForms[0], message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }));
        }
        /// <summary>
        /// Only marshals SendComplete onto the UI thread. ResetConsumptionAndCompleteSent below
        /// does the same.
        /// </summary>
        private void TimeSentAndCompleteSent(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                SendComplete();
            }));
        }
        private void ResetConsumptionAndCompleteSent(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                SendComplete();
            }));
        }
        /// <summary>
        /// After a good transfer, the serial number is sent to analytics and the send/receive
        /// controls are refreshed. On IP, the session is closed and the user is asked to reconnect.
        /// On serial, RT_AIR devices are reconnected as in CommResetDevice before the transfer
        /// message is shown. In every case, the password box is then set back to the project's
        /// ConfigPwd.
        /// </summary>
        private void CompleteSentOK(object sender, EventArgs e)
        {
            SendSnToGa();
            UpdateSendReceiveControlsStatus();
            if (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP)
            {
                DisconnectFromDevice(true, false, false);
                this.Invoke(new Action(() =>
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                    Properties.Resources.message_transferReconnect, "",
                 MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
            }
            else
            {
                if (mProject.Platform == PlatformGw.RT_AIR)
                {
                    string serailPort = _mComm.portSerial;
                    _mComm.Disconnect();
                    StopDiagnosticViewers();
                    if (!_mComm.Reconnect(serailPort, false))
                    {
                        DisconnectFromDevice(true, false, false);
                    }
                    else
                    {
                        Thread.Sleep(200);
                        _mComm.Reconnected = false;
                    }
                }
                this.Invoke(new Action(() =>
                {
                    MetroMessageBox.Show(this,
                    Properties.Resources.message_transfer, "",
                 MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
            }
            SetTextInLabel(tb_connectionPwd, mProject.ConfigPwd, tb_connectionPwd.Font, tb_connectionPwd.ForeColor);
        }

        /// <summary>
        /// Sends the serial number, application id and component ids to both analytics trackers,
        /// with isGwCustomized fixed at false and 100 ms between the two calls. Any exception is
        /// logged and not rethrown, so a failure does not stop CompleteSentOK.
        /// </summary>
        private void SendSnToGa()
        {
            try
            {
                bool isGwCustomized = false;
                JalvirixAnalytics.TrackInfoDevice(ConnectedDevice.SerialNumber, ((int)mProject.ApplicationID).ToString(), isGwCustomized);
                Thread.Sleep(100);
                _jalvirixAnalytics4.TrackSNIntoGA4(ConnectedDevice.SerialNumber, ((int)mProject.ApplicationID).ToString(), ConnectedDevice.CompIds, JalvirixAnalytics.UserAnalyticsEnabled, isGwCustomized);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable send SN to Google analytics", e);
            }
        }

        /// <summary>
        /// The sender is a DataSentError value mapped to a resource text. Any value not listed uses
        /// the unknown-error text. That text is appended to the transfer error prefix, shown on the
        /// UI thread, and then the controls are refreshed and the session is closed.
        /// </summary>
        private void CompleteSentNOK(object sender, EventArgs e)
        {
            string messageError;
            switch ((SelroTor.Enums.DataSentError)sender)
            {
                case SelroTor.Enums.DataSentError.NOT_CONNECTED:
                    messageError = Properties.Resources.state_notConnected;
                    break;
                case SelroTor.Enums.DataSentError.READY_NOT_RECEIVED:
                    messageError = Properties.Resources.message_readyNotReceived;
                    break;
                case SelroTor.Enums.DataSentError.ERROR_TRANSFER:
                    messageError = Properties.Resources.message_errorXmodem;
                    break;
                case SelroTor.Enums.DataSentError.OK_NOT_RECEIVED:
                    messageError = Properties.Resources.message_okNotReceived;
                    break;
                default:
                    messageError = Properties.Resources.message_unknownError;
                    break;
            }
            this.Invoke(new Action(() =>
            {
                MetroMessageBox.Show(this,
                    Properties.Resources.message_errorTransfer + messageError, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }));
            UpdateSendReceiveControlsStatus();
            DisconnectFromDevice(true, false, false);
        }
        #endregion
        #endregion
    }
}
