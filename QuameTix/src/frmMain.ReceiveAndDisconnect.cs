/*
 * Handles the device side of the main form: finishing a project download, replacing the open
 * project with the received one, closing a connection, restyling the connection controls, and
 * parsing every text chunk the communication object delivers. Received project bytes reach
 * CompleteReceivedOK, which logs the size, closes the link, unpacks the package with
 * RecProjectParser and asks the user what to do. It then hands off to ReplaceExternalProject or
 * ReplaceCurrentProject, both of which check the file with CheckProjectIntegrity before loading
 * it. Both of its completed branches end in DisconnectFromDevice, which sends the stop commands,
 * waits for the viewer threads, logs the close and resets ConnectedDevice. Shared state is _mComm,
 * mProject, ConnectedDevice and the deviceInfo text buffer, which CommReceived fills and
 * DisconnectFromDevice empties; UI work from these handlers goes through Invoke or BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DeviceId;
using DeviceId.Encoders;
using DeviceId.Formatters;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;
using SelroTor.Enums;
using JetBrains.Annotations;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Protocols;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        #region Event functions

        /// <summary>
        /// Event that is automatically launched when a mComm socket has finish 
        /// the download procedure for the GW configuration (here we have the data)
        /// </summary>
        /// <param name="sender">Byte array</param>
        /// <param name="e">Empty arguments</param>
        [UsedImplicitly]
        private void CompleteReceivedOK(object sender, EventArgs e)
        {
            // We convert the data recived into a byte array
            byte[] data = (byte[])sender;

            List<string> connectionMethodInfo = new List<string>();
            if (_mComm != null)
            {
                if (_mComm.ConnectionMode == ConnMode.IP)
                {
                    connectionMethodInfo.Add(_mComm.addressIP);
                    connectionMethodInfo.Add("Mode: IP");
                }
                else
                {
                    string port = null;
                    if (_mComm.portSerial != null)
                    {
                        port = _mComm.portSerial;
                    }

                    connectionMethodInfo.Add(port);
                    connectionMethodInfo.Add("Mode: USB");
                }
            }

            if (ConnectedDevice.IsConnected)
            {
                connectionMethodInfo.AddRange(SessionLog.GetDeviceInfo(ConnectedDevice));
            }

            // The size is logged in whole kilobytes by integer division, so 1500 bytes logs "1KB"
            // and 900 bytes logs "0KB".
            SessionLog.WriteAction(ActionKinds.Receive, ActionTypes.Project, new[] { string.Format("Bytes size: {0}KB", (data.Length / 1024)) }, Environment.NewLine, CloseCommType.None);

            if (_mComm != null)
            {
                // The link is closed as soon as the bytes are in hand, before any dialog appears;
                // the later DisconnectFromDevice call still resets ConnectedDevice and the
                // connection controls.
                _mComm.Disconnect();     // As the project has arrived we can end up connecition with the device
            }

            var projParser = new RecProjectParser();
            ProjectRecError enumErr;
            // InitializeProject reports failure through its return value and an error code. Only
            // ERR_INVALID_ZIP gets a message box; any other failure cleans up silently.
            if (!projParser.InitializeProject(data, out enumErr))
            {
                if (enumErr == ProjectRecError.ERR_INVALID_ZIP)
                {
                    // Invoke runs the dialog on the form's UI thread and blocks until the user
                    // closes it, because this handler is not assumed to run on that thread.
                    Invoke(new Action(() => MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.error_uncompressProject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
                }
                projParser.ClearFiles();
                UpdateSendReceiveControlsStatus();
                return;
            }

            // The result starts as Cancel. If the dialog yields anything other than Yes or No, the
            // final else returns without clearing temporary files or disconnecting.
            DialogResult res = DialogResult.Cancel;

            // Yes saves the received project as a new file and merges it. No leads to a second
            // question about overwriting the project that is open now.
            Invoke(new Action(() => res = MetroMessageBox.Show(this, Properties.Resources.message_downloadOKAsk, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)));

            if (res == DialogResult.Yes)
            {
                // An empty path after the dialog means the user cancelled the save.
                string newSavePath = string.Empty;
                //Seleccionem path
                Invoke(new Action(() => newSavePath = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }), "Save file", "new_project", true)));
                string newPath;
                if (!string.IsNullOrEmpty(newSavePath))
                {
                    newPath = newSavePath;
                    // The chosen file's folder is passed to SetSaveProjectPath before the file is
                    // moved.
                    SetSaveProjectPath(Path.GetDirectoryName(newPath));
                }
                else
                {
                    // A cancelled save cleans up and disconnects, the same as the normal exit
                    // below.
                    projParser.ClearFiles();
                    UpdateSendReceiveControlsStatus();
                    DisconnectFromDevice();
                    return;
                }

                // The parsed project file is moved to the chosen location, and
                // ReplaceExternalProject then loads it from there.
                projParser.MoveProjectFile(newPath);

                ReplaceExternalProject(newPath, projParser.XBLData);
            }
            else if (res == DialogResult.No)
            {
                // Answering No here leaves the current project untouched, but the flow still
                // reaches the common cleanup below.
                DialogResult res2 = DialogResult.Cancel;

                Invoke(new Action(() => res2 = MetroMessageBox.Show(this, Properties.Resources.message_replaceProject, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)));

                if (res2 == DialogResult.Yes)
                {
                    //Substituim projecte actual
                    ReplaceCurrentProject(projParser.ProjectPath, projParser.XBLData);
                }
            }
            else
            {
                // Any other dialog result leaves without calling ClearFiles or
                // DisconnectFromDevice.
                return;
            }
            // This is the common exit for both the Yes and No branches: remove the parser's
            // temporary files, refresh the send/receive controls, then close the connection.
            projParser.ClearFiles();
            UpdateSendReceiveControlsStatus();
            DisconnectFromDevice();
        }

        /// <summary>
        /// Event that is automatically launched when a mComm socket has finish 
        /// the download procedure for the GW configuration (Error case)
        /// </summary>
        /// <param name="sender">Data Reception Error type</param>
        /// <param name="e">Empty arguments</param>
        [UsedImplicitly]
        private void CompleteReceivedNOK(object sender, EventArgs e)
        {
            string messageError;

            // The sender carries a DataReceptionError value. Each known code maps to its own
            // resource text, and any other value gets the generic unknown-error text.
            switch ((DataReceptionError)sender)
            {
                case DataReceptionError.NOT_CONNECTED:
                    messageError = Properties.Resources.state_notConnected;
                    break;
                case DataReceptionError.READY_NOT_RECEIVED:
                    messageError = Properties.Resources.message_readyNotReceived;
                    break;
                case DataReceptionError.INVALID_DATA:
                    messageError = Properties.Resources.message_emptyDataReceived;
                    break;
                case DataReceptionError.INVALID_PROJECT:
                    messageError = Properties.Resources.message_recProjInvalid;
                    break;
                case DataReceptionError.OK_NOT_RECEIVED:
                    messageError = Properties.Resources.message_okNotReceived;
                    break;
                default:
                    messageError = Properties.Resources.message_unknownError;
                    break;
            }

            // The same combined text, the transfer-error prefix followed by the specific reason,
            // is shown to the user and written to the session log.
            Invoke(new Action(() => MetroMessageBox.Show(this, Properties.Resources.message_errorTransfer + messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));

            SessionLog.WriteError(Properties.Resources.message_errorTransfer + messageError, 0);

            UpdateSendReceiveControlsStatus();
            // Every reception failure ends the connection, whatever the error code.
            DisconnectFromDevice();
        }

        /// <summary>
        /// Event that is automatically launched when a sponsorship activation operation has completed
        /// </summary>
        /// <param name="sender">Empty object</param>
        /// <param name="e">Empty object</param>
        [UsedImplicitly]
        private void SendSponsStatus(object sender, EventArgs e)
        {
            // This turns SPONS on for channel 0 with the internal prefix and channel 1 with the
            // external prefix. Channel 2 reuses the external prefix and is only sent when
            // UseExtraProtocolViewer is set. With an internal prefix of "P", the first string is
            // "0P:SPONS=1".
            if (_mComm.Connected)
            {
                SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=1");
                SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=1");

                if (mProject.UseExtraProtocolViewer)
                {
                    SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=1");
                }
            }
        }
        #endregion

        #region Project functions

        /// <summary>
        /// Function to replace the actual configuration (in our local devices) with one downloaded
        /// </summary>
        /// <param name="newProjectTempPath">Path of the replacing project</param>
        /// <param name="xblData">Incoming XBL data from Project reception</param>
        private void ReplaceCurrentProject(string newProjectTempPath, byte[] xblData)
        {
            // The check runs before anything is deleted, so a received file that fails validation
            // leaves the saved project on disk as it was.
            if (!CheckProjectIntegrity(newProjectTempPath))
            {
                return;
            }

            // File.Move throws if the destination already exists, so the old file is deleted
            // first. File.Delete does nothing when there is no file to delete.
            File.Delete(saveProjectPath);
            File.Move(newProjectTempPath, saveProjectPath);

            // The device's ExternalChanged flag decides, with the value "Y", whether the XBL data
            // is merged into the project after loading.
            bool externalUpload = ConnectedDevice.ExternalChanged == "Y";

            NeedSave = false;

            var projectLoaded = false;
            // Invoke is synchronous, so projectLoaded holds LoadProject's result when the next
            // line runs.
            Invoke(new MethodInvoker(() =>
            {
                projectLoaded = LoadProject(saveProjectPath);
            }));

            if (!projectLoaded)
            {
                return;
            }

            // When the device reports an external change, the project info is rewritten from the
            // XBL bytes. The ref argument lets that call replace mProject itself. The gateway
            // controls are then updated, the configuration is saved and the file is reloaded from
            // saveProjectPath, all on the UI thread.
            if (externalUpload)
            {
                JalvirixXBL.UpdateProjectInfoFromXBL(xblData, ref mProject);

                Invoke(new MethodInvoker(ModifyIBOXParameters));

                Invoke(new MethodInvoker(() => SaveConfiguration(null, false)));
                Invoke(new MethodInvoker(() =>LoadProject(saveProjectPath)));
            }
        }

        /// <summary>
        /// Method to update a project with external configuration files from a project file
        /// </summary>
        /// <param name="projectPath">Path of the received project</param>
        /// <param name="xblData">Incoming XBL data from Project reception</param>
        private void ReplaceExternalProject(string projectPath, byte[] xblData)
        {
            // The path of the project open before this call is kept so it can be reopened once the
            // received project has been merged and saved.
            string oldProjectPath = saveProjectPath;
            if (!CheckProjectIntegrity(projectPath))
            {
                return;
            }

            // As in ReplaceCurrentProject, a value of "Y" is the only one that triggers the XBL
            // merge.
            bool externalUpload = ConnectedDevice.ExternalChanged == "Y";

            NeedSave = false;

            var projectLoaded = false;
            // The received project is loaded from its own new path rather than over
            // saveProjectPath.
            Invoke(new MethodInvoker(() =>
            {
                projectLoaded = LoadProject(projectPath);
            }));

            if (!projectLoaded)
            {
                return;
            }

            if (externalUpload)
            {
                JalvirixXBL.UpdateProjectInfoFromXBL(xblData, ref mProject);

                // Saving, reopening the previous project and clearing NeedSave run in one Invoke,
                // so they happen in that order on the UI thread. The window ends with the earlier
                // project open and marked as not needing a save.
                Invoke(new MethodInvoker(() =>
                {
                    SaveConfiguration(null, false);
                    LoadProject(oldProjectPath);
                    NeedSave = false;
                }));
            }
        }

        /// <summary>
        /// Method to update the Gateway Timezone if needed
        /// </summary>
        private void ModifyIBOXParameters()
        {
            // This is skipped for multi-gateway projects and for projects without TimeConfig.
            // Otherwise it expects the first nested control of tabPage2 to be a frmGateway; any
            // other control there makes the cast throw.
            if (mProject.TimeConfig != null && !mProject.MultiGateway())
            {
                ((frmGateway)tabPage2.Controls[0].Controls[0]).UpdateTimeZoneControl();
            }
        }

        /// <summary>
        /// Returns true only when the file loads as XML, its root is a Project element carrying all
        /// four named attributes, and that element has at least five child nodes. Any exception,
        /// such as a missing file or malformed XML, gives false.
        /// </summary>
        private bool CheckProjectIntegrity(string newProjectTempPath)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(newProjectTempPath);
                // An absent root makes projectNodes[0] throw, which the catch turns into false.
                XmlNodeList projectNodes = xmlDoc.SelectNodes("Project");

                if (projectNodes[0].Attributes["InternalProtocol"] == null)
                {
                    return false;
                }

                if (projectNodes[0].Attributes["ExternalProtocol"] == null)
                {
                    return false;
                }

                if (projectNodes[0].Attributes["ProjectDescription"] == null)
                {
                    return false;
                }

                if (projectNodes[0].Attributes["ProjectName"] == null)
                {
                    return false;
                }

                // ChildNodes counts every child node, not just elements. A root with four elements
                // and one XML comment therefore passes this test.
                if (projectNodes[0].ChildNodes.Count < 5)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Function to disconnect from our ethernet or serial connection and rearrange the window for a correct UX
        /// </summary>
        /// <param name="stopComm">Boolean to signal if we need to send stops (SPON and COMM to our device</param>
        /// <param name="resetDevice">Boolean to comunicate if we need to restart the device after a disconnection of the socket</param>
        /// <param name="lossConnection">Boolean to comunicate that the connection was lost</param>
        private void DisconnectFromDevice(bool stopComm = true, bool resetDevice = false, bool lossConnection = false)
        {
            // The order matters. Mark the device disconnected, apply restrictions while the link
            // is still up, send the stop commands, optionally reset, stop auto-logging, close the
            // socket, wait for viewer threads, log the close, restyle the controls, and finally
            // drop ConnectedDevice.
            Cursor.Current = Cursors.WaitCursor;

            // This empties the text buffer that CommReceived accumulates, so a later connection
            // starts parsing from nothing.
            deviceInfo = "";
            ConnectedDevice.IsConnected = false;

            // Only the send/receive form that matches the project type is told about the
            // now-disconnected device. With no project loaded, neither form is updated.
            if (mProject != null && mProject.MultiGateway())
            {
                sendReceiveFormMultipe?.InitializeConnectedDevice(ConnectedDevice);
            }
            else if (mProject != null)
            {
                sendReceiveFormSingle?.InitializeConnectedDevice(ConnectedDevice);
            }

            // Restrictions are applied on the UI thread, and only while the link is still open and
            // both configuration panels hold a control.
            Invoke(new Action(() =>
                {

                    if (_mComm != null && _mComm.Connected && ApplyRestrictionsMethodCanBeLaunched())
                    {
                        mProject.ApplyRestrictions(p_configInternal.Controls[0], p_configExternal.Controls[0], null);
                    }
                })
            );

            if (_mComm != null)
            {
                if (_frmDiagnosticSignals != null && _mComm.Connected)
                {
                    _frmDiagnosticSignals.ForceStopRefreshValues();
                }

                // Each channel gets SPONS, then COMMS, then DEBUG set to 0, with channel 2
                // included only for the extra protocol viewer. The 300 ms pause comes before the
                // socket is closed below.
                if (_mComm.Connected & stopComm && mProject != null)                            //If we are btween Disconnect and send, we dont need to make this call.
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

                    Thread.Sleep(300);
                }

                // RESET! is sent while the socket is still open. The one-second wait is followed
                // by DoEvents, which handles pending window messages.
                if (resetDevice)
                {
                    SendStringToDevice("RESET!");
                    Thread.Sleep(1000);
                    Application.DoEvents();
                }

                // In auto-log mode, the log records whether a lost connection caused this
                // disconnect before console logging is turned off.
                if (mLog != null && mLog.IsAutoLogMode)
                {
                    mLog.ConnectionLost = lossConnection;
                    DisableConsoleLogs(false, new EventArgs());
                }

                // The socket is closed before the viewer threads are awaited. The session log
                // entry is written after both.
                _mComm.Disconnect();

                StopDiagnosticViewers();

                // The log line names the IP address or the serial port plus a mode label. Device
                // details are added only when ConnectedDevice has an AppId.
                List<string> connectionMethodInfo = new List<string>();
                if (_mComm.ConnectionMode == ConnMode.IP)
                {
                    connectionMethodInfo.Add(_mComm.addressIP);
                    connectionMethodInfo.Add("Mode: IP");
                }
                else
                {
                    string port = null;
                    if (_mComm.portSerial != null)
                    {
                        port = _mComm.portSerial;
                    }

                    connectionMethodInfo.Add(port);
                    connectionMethodInfo.Add("Mode: USB");
                }

                if (ConnectedDevice.AppId != null)
                {
                    connectionMethodInfo.AddRange(SessionLog.GetDeviceInfo(ConnectedDevice));
                }

                // The close type gives lossConnection priority over resetDevice. Calling with both
                // set to true logs Error; with neither set, it logs Manual.
                SessionLog.WriteAction(ActionKinds.Close, ActionTypes.Communication, connectionMethodInfo.ToArray(), Environment.NewLine, lossConnection ? CloseCommType.Error : (resetDevice ? CloseCommType.Reset : CloseCommType.Manual));
            }

            // The controls are restyled even when _mComm is null, so the form always ends in the
            // disconnected layout.
            ArrangeConnectionControls(CommStatus.NotConnected); //Make the commands to arrange the forms for disconnection.

            Cursor.Current = Cursors.Default;
            // ConnectedDevice is replaced with an empty object only at the end, after the log
            // entry has used its details.
            ConnectedDevice = new DiscoveredDevice();
        }

        /// <summary>
        /// Function that returns false when the project does not contain the neccessary restrictions items
        /// </summary>
        /// <returns>True or false</returns>
        private bool ApplyRestrictionsMethodCanBeLaunched()
        {
            // ApplyRestrictions reads Controls[0] of both panels, so this requires each panel to
            // exist and hold at least one control.
            if (p_configInternal != null && p_configInternal.Controls.Count > 0 && p_configExternal != null && p_configExternal.Controls.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Function to stop the diagnostic viewers thread progress bars
        /// </summary>
        private void StopDiagnosticViewers()     //Stop all the refresh threads of the diagnostic windows.
        {
            // All stop flags are raised first and the waits come afterwards, so the threads wind
            // down together instead of one after another.
            if (_frmDiagnosticConsole != null)
            {
                _frmDiagnosticConsole.StopThreadPaintBox = true;
            }

            if (_frmDiagnosticInternal != null)
            {
                _frmDiagnosticInternal.StopThreadPaintBox = true;
            }

            if (_frmDiagnosticExternal != null)
            {
                _frmDiagnosticExternal.StopThreadPaintBox = true;
            }

            if (_frmDiagnosticSignals != null)
            {
                _frmDiagnosticSignals.StopChangeColorThread = true;
            }

            if (_frmDiagnosticInternal != null)             //Wait to a correct closure of PaintThread
            {
                // This polls every 10 ms with no time limit, calling DoEvents so the form keeps
                // handling messages while the paint thread finishes.
                while (_frmDiagnosticInternal.PaintThreadRunning)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }

            if (_frmDiagnosticConsole != null)
            {
                while (_frmDiagnosticConsole.PaintThreadRunning)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }

            if (_frmDiagnosticExternal != null)
            {
                while (_frmDiagnosticExternal.PaintThreadRunning)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }

            if (_frmDiagnosticSignals != null)
            {
                // The signals window has two threads to wait for, the colour update and the colour
                // restore, and both must have stopped.
                while (_frmDiagnosticSignals.UpdateColorThreadRunning || _frmDiagnosticSignals.RestoreColorThreadRunning)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Function to arrange the window according to the connection status
        /// </summary>
        /// <param name="status">Desired connection status</param>
        private void ArrangeConnectionControls(CommStatus status)
        {
            // Connected, NotConnected and Waiting each set the status label, the connect and
            // disconnect buttons, the status panel colours and, for the first two, the
            // connection-choice controls and the diagnostic windows. Any other status value
            // changes nothing.
            switch (status)
            {
                case CommStatus.Connected:
                    {
                        // USB links show the serial port, with "(BOOT LOADER MODE)" appended when
                        // BLMode is set. IP links show the address.
                        if (_mComm.ConnectionMode == ConnMode.USB)
                        {
                            if (!_mComm.BLMode) 
                            {
                               SetLabelProperties(l_connected, Properties.Resources.state_connectedSerial + " " + _mComm.portSerial, Color.White, JalvirixOem.CorporativeColorConnected);
                            }
                            else
                            {
                                
                                SetLabelProperties(l_connected, Properties.Resources.state_connectedSerial + " " + _mComm.portSerial + " (BOOT LOADER MODE)", Color.White, JalvirixOem.CorporativeColorConnected);
                            }
                        }
                        else
                        {
                            SetLabelProperties(l_connected, Properties.Resources.state_connected + " " + _mComm.addressIP, Color.White, JalvirixOem.CorporativeColorConnected);
                        }

                        b_subConnect.BackgroundImage = Properties.Resources.tick_disabled;

                        Enablebutton(b_connect, false);
                        Enablebutton(b_disconnect, true);

                        // The licence check uses the project's ApplicationID. Without a loaded
                        // project, the USB option is never hidden.
                        if (mProject != null && JalvirixLicense.HideConnectionUSB(mProject.ApplicationID))
                        {
                            SetControlProperties(rb_connectionUSB, rb_connectionUSB.BackColor, false, false);
                        }
                        else
                        {
                            SetControlProperties(rb_connectionUSB, rb_connectionUSB.BackColor, false, true);
                        }

                        if (mProject != null && JalvirixLicense.HideConnectionIP(mProject.ApplicationID))
                        {
                            SetControlProperties(rb_connectionIP, rb_connectionIP.BackColor, false, false);
                        }
                        else
                        {
                            SetControlProperties(rb_connectionIP, rb_connectionIP.BackColor, false, true);
                        }

                        // While connected, the connection choices are passed false as their first
                        // flag and true as their second, the reverse of the first flag set for
                        // NotConnected.
                        SetControlProperties(lb_devices, lb_devices.BackColor, false, true);
                        SetControlProperties(tb_connectionDevice, tb_connectionDevice.BackColor, false, true);
                        SetControlProperties(b_refresh, b_refresh.BackColor, false, true);
                        // The password box keeps its current Visible value as its second flag, so
                        // its presence depends on what was shown before connecting.
                        SetControlProperties(tb_connectionPwd, tb_connectionPwd.BackColor, false, tb_connectionPwd.Visible);

                        SetControlProperties(p_connected, JalvirixOem.CorporativeColorConnected, true, true);
                        SetControlProperties(b_subConnect, JalvirixOem.CorporativeColorConnected, true, true);

                        SetControlTooltip(b_subConnect, Properties.Resources.tooltip_b_disconnect);

                        UpdateSendReceiveControlsStatus();

                        // The diagnostic windows are enabled only if they have been created; a
                        // null window is skipped.
                        if (_frmDiagnosticBox != null)
                        {
                            _frmDiagnosticBox.EnableBar();
                        }

                        if (_frmDiagnosticConsole != null)
                        {
                            _frmDiagnosticConsole.EnableButtons();
                        }

                        if (_frmDiagnosticSignals != null)
                        {
                            _frmDiagnosticSignals.EnableButtons();
                        }

                        break;
                    }
                // This case mirrors Connected: it uses disconnected colours, re-enables the
                // connect button and passes true as the first flag to every connection-choice
                // control.
                case CommStatus.NotConnected:
                    {
                        b_subConnect.BackgroundImage = Properties.Resources.disabled_white;
                        SetControlProperties(b_subConnect, JalvirixColors.SUB_DISCONNECTED, true, true);

                        SetLabelProperties(l_connected, Properties.Resources.state_notConnected, JalvirixColors.SUB_FORECOLOR, JalvirixColors.SUB_DISCONNECTED);

                        Enablebutton(b_connect, true);
                        Enablebutton(b_disconnect, false);

                        SetControlProperties(p_connected, JalvirixColors.SUB_DISCONNECTED, true, true);

                        if (mProject != null && JalvirixLicense.HideConnectionUSB(mProject.ApplicationID))
                        {
                            SetControlProperties(rb_connectionUSB, rb_connectionUSB.BackColor, false, false);
                        }
                        else
                        {
                            SetControlProperties(rb_connectionUSB, rb_connectionUSB.BackColor, true, true);
                        }

                        if (mProject != null && JalvirixLicense.HideConnectionIP(mProject.ApplicationID))
                        {
                            SetControlProperties(rb_connectionIP, rb_connectionIP.BackColor, false, false);
                        }
                        else
                        {
                            SetControlProperties(rb_connectionIP, rb_connectionIP.BackColor, true, true);
                        }

                        SetControlProperties(lb_devices, lb_devices.BackColor, true, true);
                        SetControlProperties(tb_connectionDevice, tb_connectionDevice.BackColor, true, true);
                        SetControlProperties(b_refresh, b_refresh.BackColor, true, true);
                        // The password box's second flag follows the IP radio button, so it is
                        // true only when an IP connection is selected.
                        if (rb_connectionIP.Checked)
                        {
                            SetControlProperties(tb_connectionPwd, tb_connectionPwd.BackColor, true, true);
                        }
                        else
                        {
                            SetControlProperties(tb_connectionPwd, tb_connectionPwd.BackColor, true, false);
                        }

                        UpdateSendReceiveControlsStatus();

                        SetControlTooltip(b_subConnect, Properties.Resources.tooltip_b_connect);

                        if (_frmDiagnosticBox != null)
                        {
                            _frmDiagnosticBox.DisableBar();
                        }

                        if (_frmDiagnosticConsole != null)
                        {
                            _frmDiagnosticConsole.DisableButtons();
                        }

                        if (_frmDiagnosticSignals != null)
                        {
                            _frmDiagnosticSignals.DisableButtons();
                        }
                        break;
                    }
                // Waiting disables both buttons and shows "Connecting...", but leaves the radio
                // buttons, device list and refresh button in whatever state they were in.
                case CommStatus.Waiting:
                    {
                        Enablebutton(b_connect, false);
                        Enablebutton(b_disconnect, false);

                        b_subConnect.BackgroundImage =  Properties.Resources.disabled_white;
                        b_subConnect.BackColor = JalvirixColors.SUB_WAITING;

                        SetControlProperties(p_connected, JalvirixColors.SUB_WAITING, true, true);

                        SetLabelProperties(l_connected, "Connecting...", JalvirixColors.SUB_FORECOLOR, JalvirixColors.SUB_WAITING);

                        SetControlProperties(p_connected, JalvirixColors.SUB_WAITING, true, true);


                        SetControlProperties(tb_connectionPwd, tb_connectionPwd.BackColor, true, tb_connectionPwd.Visible);

                        break;
                    }
            }
        }

        /// <summary>
        /// Function that is launched when we receive a message from our communication thread
        /// </summary>
        /// <param name="data">Object data</param>
        /// <param name="e">Empty event</param>
        private void CommReceived(object data, EventArgs e)
        {
            // The chunk is converted once here; the same string is reused by every check below and
            // by the error log in the catch.
            string receivedString = data.ToString();
            try
            {
                // Outside discovery, USB chunks are re-posted to the UI thread with BeginInvoke
                // and the current call returns. Queued posts run in order, while IP chunks and
                // discovery chunks are handled on the calling thread.
                if (_mComm.ConnectionMode == ConnMode.USB && InvokeRequired && !_mComm.Discovering)
                {
                    BeginInvoke(new EventHandler<EventArgs>(CommReceived), receivedString, e);
                    return;
                }

                // During discovery, the "INFO?" echo is ignored. A chunk containing END or DONE
                // completes one device's description.
                if (_mComm.Discovering && receivedString != "INFO?" && !_mComm.StartUpLogs)
                {
                    if (receivedString.Contains("END") || receivedString.Contains("DONE"))   //If discovering and EndFlag found with the rest of the info necessary.
                    {
                        // With IP selected, each finishing chunk describes a device by itself and
                        // is added under a lock on the list. Over serial, the chunk is appended to
                        // the accumulated buffer first, the whole buffer is parsed, and the buffer
                        // is then cleared.
                        if (rb_connectionIP.Checked)
                        {
                            if (!JalvirixUtils.DeviceUtils.DeviceAlreadyDiscovered(new DiscoveredDevice(receivedString), _discoveredDevices))
                            {
                                lock (_discoveredDevices)
                                {
                                    _discoveredDevices.Add(new DiscoveredDevice(receivedString));
                                }
                            }
                        }
                        else
                        {
                            deviceInfo += receivedString;

                            if (!JalvirixUtils.DeviceUtils.DeviceAlreadyDiscovered(new DiscoveredDevice(deviceInfo), _discoveredDevices))
                            {
                                _discoveredDevices.Add(new DiscoveredDevice(deviceInfo));
                            }
                            deviceInfo = "";
                        }
                    }
                    else    // "Capturant informació"
                    {
                        // Chunks without an end marker are collected so each piece ends in CRLF.
                        // For example, "A" then "B\r\n" gives "A\r\nB\r\n".
                        deviceInfo += receivedString;

                        if (!deviceInfo.EndsWith("\r\n"))   //Concatenation of all the data that comes for each device in discovery mode.
                        {
                            deviceInfo += "\r\n";
                        }
                    }
                }

                // INFO: and APPINFO: chunks are appended to the same buffer, with a CRLF added
                // when missing.
                if ((receivedString.Contains("INFO:") || receivedString.Contains("APPINFO:")) && !_mComm.StartUpLogs)   //Concatenation when we have a connection and we receive some information
                {
                    deviceInfo += receivedString;

                    if (!deviceInfo.EndsWith("\r\n"))   //Concatenation of all the data that comes for each device in discovery mode. 
                    {
                        deviceInfo += "\r\n";
                    }
                }

                // Outside discovery, the connected device is re-parsed from the whole buffer on
                // every chunk and the grid is refreshed. The buffer is only cleared once a chunk
                // containing END or DONE has been applied.
                if (!_mComm.Discovering && ConnectedDevice != null && !_mComm.StartUpLogs)  //Check if we have to update the ConnectedDevice object
                {
                    ConnectedDevice.UpdateDeviceInformation(deviceInfo);

                    FillDeviceInformationDataGrid(ConnectedDevice);

                    if (receivedString.Contains("END") || receivedString.Contains("DONE"))
                    {
                        deviceInfo = "";
                    }
                }

                // STARTING marks the gateway as restarting and clears the signal grid. Only a
                // later RUNNING chunk, seen while that mark is set, restores the session.
                if (receivedString.Contains("INFO:STATUS:STARTING") && !_mComm.StartUpLogs)   // GW restarting
                {
                    _mComm.Restarting = true;
                    _frmDiagnosticSignals.ClearValues();

                }
                // After a restart, SPONS is turned back on for every channel. In auto-log mode,
                // COMMS and the project's debug levels are also sent. The COMMS and debug settings
                // remembered in _mComm are then re-sent, and finally the keep-alive is stopped and
                // started again.
                if (_mComm.Restarting && receivedString.Contains("INFO:STATUS:RUNNING") && !_mComm.StartUpLogs)   // GW restarted
                {
                    _mComm.Restarting = false;
                    SendStringToDevice("0" + mProject.GetInternalPrefix() + ":SPONS=1");
                    SendStringToDevice("1" + mProject.GetExternalPrefix() + ":SPONS=1");

                    if (mProject.UseExtraProtocolViewer)
                    {
                        SendStringToDevice("2" + mProject.GetExternalPrefix() + ":SPONS=1");
                    }

                    if (mLog.IsAutoLogMode)
                    {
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
                        _frmDiagnosticSignals.ClearValues();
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

                    _mComm.StopKeepAlive();
                    _mComm.StartKeepAlive();
                }

                // A configuration file error aborts the send: it clears IsSendingData, shows the
                // raw reply, echoes it to the console and disconnects. The else-if means an OK
                // reply in the same chunk is not processed.
                if (receivedString.Contains("CFGFILE:ERROR") && !_mComm.StartUpLogs)    // Error received after and attempt of sending
                {
                    _mComm.IsSendingData = false;
                    Invoke(new Action(() => MetroMessageBox.Show(this, Properties.Resources.message_errorTransfer + receivedString, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
                    _frmDiagnosticConsole.WriteInformation("> " + receivedString, false);
                    UpdateSendReceiveControlsStatus();
                    DisconnectFromDevice();
                }
                else  if ((receivedString.Contains("RECVPROJ:OK") || receivedString.Contains("RECVCMPLT:OK") || receivedString.Contains("RECVCFGFILE:OK")) && !_mComm.StartUpLogs) // Received OK after and attempt of sending
                {
                    // Any of the three OK replies ends the receiving state.
                    _mComm.IsReceivingData = false;
                }

                // A chunk containing INFO: is also applied to the connected device by itself,
                // trimmed of surrounding CR and LF characters, and the grid is refreshed again.
                if (receivedString.Contains("INFO:") && !_mComm.StartUpLogs && !_mComm.Discovering && ConnectedDevice != null)
                {
                    string infoLine = receivedString.Trim('\r').Trim('\n');

                    ConnectedDevice.UpdateDeviceInformation(infoLine);

                    FillDeviceInformationDataGrid(ConnectedDevice);
                }

                if (_mComm.Connected)   //If we have a connection
                {
                    // The chunk is split on CRLF. For example, "A\r\nB\r\n" gives "A", "B" and a
                    // final empty string.
                    string[] lines = Regex.Split(receivedString, "\r\n");

                    foreach (string singleLine in lines)
                    {
                        string line = singleLine.Trim('\r').Trim('\n');

                        // The start-up log flag changes per line, so lines after the init marker
                        // in the same chunk already go to the general console. The marker lines
                        // themselves are also passed on.
                        if (line.Trim() == "*** Init of STARTUPLOGS ***")
                        {
                            _mComm.StartUpLogs = true;
                        }

                        if (line.Trim() == "*** End of STARTUPLOGS ***")
                        {
                            _mComm.StartUpLogs = false;
                        }

                        // An empty line is skipped and processing moves on to the next line of
                        // the chunk.
                        if (line.Trim(' ') == "") //"" de valors amplis HARDINFO, DRVINFO, DEVINFO
                        {
                            continue;
                        }

                        // Every non-empty line is routed to a diagnostic viewer before the
                        // HARDINFO:END check.
                        ManageConsoleViewers(line);

                        // HARDINFO:END ends an auto-log session with extra info. After a
                        // one-second wait, the UI thread turns off logging in all viewers, saves
                        // the log, stops its thread and clears both modes.
                        if (line == "HARDINFO:END") //Check if we have finished all the info logging and arrange the console as necessary
                        {
                            if (mLog != null && mLog.IsAutoLogMode && mLog.ExtraInfoMode)
                            {

                                Thread.Sleep(1000);

                                Invoke(new Action(() =>
                                {
                                    _frmDiagnosticConsole.DisableLogs();
                                    _frmDiagnosticInternal.DisableLogs();
                                    _frmDiagnosticExternal.DisableLogs();
                                    _frmDiagnosticBox.DisableLogs(_mComm.commsEnabled, _mComm.debugLevel);

                                    mLog.SaveAutoLogInformation();
                                    mLog.StopLogThread = true;
                                    mLog.IsAutoLogMode = false;
                                    mLog.ExtraInfoMode = false;

                                    StopDiagsTimer();
                                    // A pending reset goes through DisconnectFromDevice(true,
                                    // true) on IP, which sends RESET! and closes the link. On
                                    // serial, RESET! is only sent and the connection stays open.
                                    if (mLog.NeedReset)
                                    {
                                        if (_mComm.ConnectionMode == ConnMode.IP)
                                        {
                                            DisconnectFromDevice(true, true);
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
                    }
                }

                // The time transfer completes only on a chunk that is exactly "OK".
                if (_mComm.IsSendingTime && receivedString.Equals("OK"))    //Check if the sending time process has successfully ended
                {
                    _mComm.IsSendingTime = false;
                }

                // The consumption reset completes only on a chunk exactly equal to channel 1's
                // external prefix followed by ":CMD:OK".
                if (_mComm.IsResetingConsumption && receivedString.Equals("1" + mProject.GetExternalPrefix() + ":CMD:OK"))    //Check if the consumption reset process has successfully ended
                {
                    _mComm.IsResetingConsumption = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged together with the raw chunk and is not rethrown, so
                // later chunks are still processed.
                SessionLog.WriteError(ex);
                SessionLog.WriteError("Error Message Received: " + receivedString, 0);
            }
        }

        /// <summary>
        /// Function that manages the diagnostic viewer logging
        /// </summary>
        /// <param name="line">String data from our gateway</param>
        private void ManageConsoleViewers(string line)
        {
            int posData = 0;
            double value = 0;
            string discardChange = null;
            int index;

            // While start-up logs are streaming, every line goes to the general console and is not
            // classified.
            if (_mComm.StartUpLogs)
            {
                _frmDiagnosticConsole.WriteInformation("> " + line, false);
                return;
            }

            // GetConsoleLineType classifies the line against the current project. Types not listed
            // in this switch are dropped without being shown.
            switch (JalvirixUtils.CommonUtils.GetConsoleLineType(line, mProject))
            {
                // Internal and external lines set sendMutex to true; general lines leave it
                // unchanged.
                case DiagnosticLineType.INTERNAL:
                    _frmDiagnosticInternal.WriteInformation("> " + line, false);
                    sendMutex = true;
                    break;

                case DiagnosticLineType.INTERNAL_SIGNAL:
                    _frmDiagnosticInternal.WriteInformation("> " + line, false);
                    // The index is reset to -1 before each parse. ParseChangeOfValue fills the
                    // position, value, index and discard text, which are then passed to the
                    // signals grid under the internal device type.
                    index = -1;
                    mProject.ParseChangeOfValue(line, ref posData, ref value, (int)DeviceType.Internal, ref index, ref discardChange);
                    _frmDiagnosticSignals.UpdateGridView((int)DeviceType.Internal, posData, value, true, discardChange, index);
                    sendMutex = true;
                    break;

                case DiagnosticLineType.EXTERNAL:
                    _frmDiagnosticExternal.WriteInformation("> " + line, false);
                    sendMutex = true;
                    break;

                case DiagnosticLineType.EXTERNAL_SIGNAL:
                    _frmDiagnosticExternal.WriteInformation("> " + line, false);
                    // The same parse as for internal signals, but tagged with the external device
                    // type.
                    index = -1;
                    mProject.ParseChangeOfValue(line, ref posData, ref value, (int)DeviceType.External, ref index, ref discardChange);
                    _frmDiagnosticSignals.UpdateGridView((int)DeviceType.External, posData, value, true, discardChange, index);
                    sendMutex = true;
                    break;

                case DiagnosticLineType.GENERAL:
                    _frmDiagnosticConsole.WriteInformation("> " + line, false);
                    break;
            }
        }

        /// <summary>
        /// Method to update the GW firmware if the current is outdated
        /// </summary>
        private void UpdateFirmwareIfNeeded()
        {
            // GatewayUpdatesThread runs on a new highest-priority thread, and this method returns
            // at once without waiting. The thread is not marked as background, so it keeps the
            // process alive until it ends.
            var downloadThread = new Thread(GatewayUpdatesThread) { Priority = ThreadPriority.Highest };
            downloadThread.Start();
        }
        #endregion
    }
}
