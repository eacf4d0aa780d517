/*
 * Runs a firmware swap on a discovered gateway, checks whether a device matches the open project
 * before connecting, loads the project's signals into the grid and builds the protocol
 * configuration forms. ResultNeedSwap asks the user and then calls FirmwareSwap directly, or calls
 * RecieveProjectAndSwap, which first receives the device's project and then calls FirmwareSwap
 * without reconnecting. PerformDeviceConnection opens the IP or serial link for both paths. After
 * a successful swap, SelectDeviceAfterSwap refreshes the device list and reconnects from a
 * background thread. Signal loads also run on background threads. They are serialized by
 * _loadSignalsMutex, the _threadsWaiting counter and the isReadyForUpdate flag, which
 * UpdateSignalsFinished sets again at the end of a load.
 */
using QuameTix.Forms.Controls.PsswdStrengthIndicator;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using SelroTor;
using SelroTor.Enums;
using LorriVia;
using MetroFramework;
using MetroFramework.Forms;
using Microsoft.VisualBasic.Devices;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        #region Firmware Swap
        /// <summary>
        /// Returns true when a swap path was taken and false when nothing was done. Every path
        /// re-enables the connect buttons. In the second branch both answers lead to a swap, and
        /// the answer only decides whether the device's project is saved first.
        /// </summary>
        private bool ResultNeedSwap(DiscoveredDevice device, ConnMode connMode, string path)
        {
            string msg;
            // A device whose CfgFileDate equals the dashed placeholder string only gets a plain
            // confirm. Answering No here is the only user choice that returns false.
            if (device != null && device.CfgFileDate == "--/--/---- --:--:--")
            {
                msg = Resources.message_fwChangeAvailable;
                if (MetroMessageBox.Show(TopLevelControl, msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    FirmwareSwap(connMode, device, path);
                    SetConnectButtonState(true);
                }
                else
                {
                    SetConnectButtonState(true);
                    return false;
                }

            }
            else if (device != null)
            {
                // For any other non-null device, Yes receives and saves the device's project
                // before swapping, while No swaps right away.
                msg = Resources.message_fwChangingNeedToSaveBefore;
                if (MetroMessageBox.Show(TopLevelControl, msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    RecieveProjectAndSwap(connMode, device, path);
                    SetConnectButtonState(true);
                }
                else
                {
                    FirmwareSwap(connMode, device, path);
                    SetConnectButtonState(true);
                }

            }
            else
            {
                // With no device there is nothing to swap, so the buttons are re-enabled and false
                // is returned.
                SetConnectButtonState(true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tells the user an upgrade is required and re-enables the connect buttons, then
        /// disconnects only when the caller asks for it.
        /// </summary>
        private void ResultUpgradedRequired(bool needDesconnection)
        {
            MetroMessageBox.Show(TopLevelControl, Resources.warning_upgradedRequired, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            SetConnectButtonState(true);
            if (needDesconnection)
                DisconnectFromDevice(true, false, false);
        }
        /// <summary>
        /// Builds the expected template name from the project's application id (enum cast to int,
        /// then to text), license, UseSameAppId and overridden protocol name. It shows that name in
        /// a modal frmProductPage, which the using block disposes.
        /// </summary>
        private void ResultTemplateMissmatch()
        {
            string template = JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(),
                                                        mProject.GetProjectLicense().ToString(), mProject.UseSameAppId, mProject.OverridedNameProtocol());

            using (frmProductPage restart = new frmProductPage(string.Format(Resources.message_mismatchTemplate, template)))
            {
                restart.StartPosition = FormStartPosition.CenterParent;
                restart.ShowDialog();
            }
            SetConnectButtonState(true);
        }
        /// <summary>
        /// Only POSSIBLE_CONNECT and NOT_CHECKED count as success. Every other ConnectionRt value
        /// returns false.
        /// </summary>
        private bool ManageResultFromDiscover(ConnectionRt result)
        {
            switch (result)
            {
                case ConnectionRt.POSSIBLE_CONNECT:
                case ConnectionRt.NOT_CHECKED:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// needConnection is false only when the caller already holds an open link, as
        /// RecieveProjectAndSwap does. IsSwapping stays true for the whole call and is reset in
        /// finally. Exceptions are logged and not rethrown, so callers cannot tell a failed swap
        /// from a completed one.
        /// </summary>
        private void FirmwareSwap(ConnMode connMode, DiscoveredDevice device, string path, bool needConnection = true)
        {
            try
            {
                IsSwapping = true;
                if (!needConnection || PerformDeviceConnection(connMode, device))
                {
                    Thread.Sleep(500);

                    // CommReceived is unsubscribed while frmFirmware owns _mComm, so the main form
                    // does not handle messages that arrive during the transfer. It is subscribed
                    // again once the dialog closes.
                    _mComm.NewCommMessage -= CommReceived;
                    using (frmFirmware swapFirmwareForm = new frmFirmware(_mComm, device, path, true))
                    {
                        swapFirmwareForm.IsRtAir = (mProject.Platform == PlatformGw.RT_AIR);
                        // IsSwaping is false only for the KTS platform, and that selects the
                        // simpler result check below.
                        swapFirmwareForm.IsSwaping = !(mProject.Platform == PlatformGw.KTS);
                        swapFirmwareForm.StartPosition = FormStartPosition.CenterParent;
                        swapFirmwareForm.ShowDialog(this);
                        // In swap mode, OK with FwUpdateSucces reports completion. A failed update
                        // reports an incomplete transfer unless the dialog ended with Abort, which
                        // shows no message.
                        if (swapFirmwareForm.IsSwaping)
                        {
                            if (swapFirmwareForm.DialogResult == DialogResult.OK && swapFirmwareForm.FwUpdateSucces)
                            {
                                MetroMessageBox.Show(this, Resources.transfer_complete, "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else if (!swapFirmwareForm.FwUpdateSucces && swapFirmwareForm.DialogResult != DialogResult.Abort)
                            {
                                MetroMessageBox.Show(this, Resources.transfer_incomplete, "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else if (swapFirmwareForm.DialogResult == DialogResult.OK)
                        {
                            // In non-swap mode only the dialog result is checked, and
                            // FwUpdateSucces does not affect this message.
                            MetroMessageBox.Show(this, Resources.transfer_complete, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        // The link is closed after every swap. The device must then be found
                        // again, either through the reconnect path or through a plain list
                        // refresh.
                        _mComm.NewCommMessage += CommReceived;
                        _mComm.Disconnect();
                        // Only a successful update closed with OK triggers the automatic reselect
                        // and reconnect. Any other outcome just refreshes the device list.
                        if (swapFirmwareForm.FwUpdateSucces && swapFirmwareForm.DialogResult == DialogResult.OK)
                        {
                            SelectDeviceAfterSwap(device);
                        }
                        else
                        {
                            b_refresh_Click("", new EventArgs());
                        }
                    }
                }
            }

            catch (Exception e1)
            {
                SessionLog.WriteError("Unable make the swap of firmware", e1);
            }
            finally
            {
                IsSwapping = false;
            }
        }
        /// <summary>
        /// Refreshes the list on the calling thread, then runs the reselect and its sleeps on a new
        /// thread so the form is not blocked while the device comes back.
        /// </summary>
        private void SelectDeviceAfterSwap(DiscoveredDevice device)
        {
            b_refresh_Click("", new EventArgs());
            Thread ThreadSwap = new Thread(() => AfterSwapThread(device));
            ThreadSwap.Start();
        }
        /// <summary>
        /// Waits for the device to reappear and then reconnects through the UI thread. The longest
        /// wait is 500 + 1000 ms of USB probing, 10 × 100 ms for discovery to end, and a final 500
        /// ms.
        /// </summary>
        private void AfterSwapThread(DiscoveredDevice device)
        {
            int count = 0;
            // Over USB, the COM port in the text box is queried again. A second query follows
            // after 1 s when no device was found or the first entry lacks its minimum info.
            if (_mComm.ConnectionMode == ConnMode.USB)
            {
                Thread.Sleep(500);
                GetInfoOnThisComPort(tb_connectionDevice.Text, true);
                if (_discoveredDevices.Count == 0 || !_discoveredDevices[0].HasAllMinimumInfo())
                {
                    Thread.Sleep(1000);
                    GetInfoOnThisComPort(tb_connectionDevice.Text, true);
                }
            }
            while (_mComm.Discovering && count < 10)
            {
                Thread.Sleep(100);
                count++;
            }
            Thread.Sleep(500);
            // Invoke runs the selection and the connect on the UI thread, because this method runs
            // on the worker thread started by SelectDeviceAfterSwap.
            Invoke(new Action(() =>
           {
               // Over IP, the list entry with the same serial number is selected. If none matches,
               // Find returns null, IndexOf gives -1 and the selection is cleared.
               if (_mComm.ConnectionMode == ConnMode.IP) lb_devices.SelectedIndex = _discoveredDevices.IndexOf(_discoveredDevices.Find(x => x.SerialNumber == device.SerialNumber));
               b_connect_Click("", new EventArgs());
           }));
        }
        /// <summary>
        /// Multi-gateway projects skip the whole method. For single-gateway projects it connects,
        /// receives the project through frmReceive, offers to save the file, and then swaps on the
        /// link that is already open. IsSwapping is reset in finally as in FirmwareSwap.
        /// </summary>
        private void RecieveProjectAndSwap(ConnMode connMode, DiscoveredDevice device, string path)
        {
            try
            {
                if (!mProject.MultiGateway())
                {
                    IsSwapping = true;
                    if (PerformDeviceConnection(connMode, device))
                    {
                        string pathProject = "";
                        // CompleteReceivedOK is unsubscribed so the main form's handler does not
                        // react to this receive. Both the cancel path and the normal path
                        // subscribe it again.
                        _mComm.CompleteReceivedOK -= CompleteReceivedOK;
                        using (frmReceive recieveForm = new frmReceive(_mComm))
                        {
                            recieveForm.StartPosition = FormStartPosition.CenterParent;
                            recieveForm.ShowDialog();
                            // A dialog closed with OK but with an empty ProjectPath leaves
                            // pathProject empty, and that empty value is then used as the source
                            // for the file move.
                            if (recieveForm.DialogResult == DialogResult.OK)
                            {
                                if (recieveForm.ProjectPath != "")
                                {
                                    pathProject = recieveForm.ProjectPath;
                                }
                            }
                            else
                            {
                                // On cancel, the static CancelTransmission flag is raised, and the
                                // code waits up to 5 × 1 s for the receive to stop before clearing
                                // the flag. It then disconnects and returns without swapping.
                                V6CommObject.CancelTransmission = true;
                                int numCountDecremented = 0;
                                while (_mComm.IsReceivingData && numCountDecremented < 5)
                                {
                                    Thread.Sleep(1000);
                                    ++numCountDecremented;
                                }
                                V6CommObject.CancelTransmission = false;
                                _mComm.Disconnect();
                                _mComm.CompleteReceivedOK += CompleteReceivedOK;
                                return;
                            }
                        }
                        // The save dialog proposes the received file's own name in the default
                        // project folder.
                        string pathAux = FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.GetFilter(FileUtils.EDialogFilter.ProjectFile, new[] { PROJECT_EXTENSION }),
                                                                     "Save file",
                                                                     Path.GetFileName(pathProject),
                                                                     true);
                        // If the dialog is cancelled, the received file stays where frmReceive
                        // wrote it, and the swap still goes ahead.
                        if (!string.IsNullOrEmpty(pathAux))
                        {
                            // File.Move throws when the destination exists, so a file the user
                            // chose to overwrite is deleted first.
                            if (File.Exists(pathAux))
                                File.Delete(pathAux);
                            File.Move(pathProject, pathAux);
                        }
                        _mComm.CompleteReceivedOK += CompleteReceivedOK;
                        // needConnection is false because the link opened above is still in use.
                        FirmwareSwap(connMode, device, path, false);
                    }
                    else
                    {
                        // When the connection fails, the link is closed and no receive or swap
                        // happens.
                        _mComm.Disconnect();
                    }
                }
            }
            catch (Exception e1)
            {
                SessionLog.WriteError("Unable make the swap of firmware", e1);
            }
            finally
            {
                IsSwapping = false;
            }
        }
        /// <summary>
        /// Connects over TCP to device.Ip on port 23 with the password box text, or over the serial
        /// port named in the connection text box. A reported error shows a message and returns
        /// false. Otherwise Connected is polled up to 30 times at 100 ms, so the method gives up
        /// after about 3 s.
        /// </summary>
        private bool PerformDeviceConnection(ConnMode connectionMode, DiscoveredDevice device)
        {
            ConnectionError connectionResult;
            string conInfo;
            if (connectionMode == ConnMode.IP)
            {
                connectionResult = _mComm.ConnectIPTCP(device.Ip, 23, tb_connectionPwd.Password, out conInfo);
                if (connectionResult == ConnectionError.UNKNOWN)
                {
                    SessionLog.WriteError(conInfo);
                    // The UNKNOWN message for IP carries a " -2" suffix appended to the resource
                    // text.
                    MetroMessageBox.Show(this, Resources.message_unableConnectUnknown + " -2", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                string port = tb_connectionDevice.Text;
                connectionResult = _mComm.ConnectSerial(port, out conInfo);
                if (connectionResult == ConnectionError.UNKNOWN)
                {
                    SessionLog.WriteError(conInfo);
                    MetroMessageBox.Show(this, Resources.message_portConnFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else if (connectionResult == ConnectionError.UNAUTOHORIZED)
                {
                    // On serial, UNAUTOHORIZED is reported as the named port being in use. Other
                    // results reach the polling loop.
                    MetroMessageBox.Show(this, string.Format(Resources.message_portCheckUsed, port), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            for (int i = 0; i < 30; i++)
            {
                if (_mComm.Connected)
                    break;
                Thread.Sleep(100);
            }
            if (!_mComm.Connected)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Connection Management
        /// <summary>
        /// Blocks the connection when the project does not match the discovered devices, unless
        /// this is a shell test. connMode is used only for the check, and the connection itself
        /// uses the mode chosen by the IP radio button.
        /// </summary>
        private void ConnectionKinetis(bool isTestByShell, SelroTor.Enums.ConnMode connMode)
        {
            if (!mProject.CheckDeviceMatches(_discoveredDevices, connMode, tb_connectionDevice.Text)
                && !isTestByShell)
            {
                string appName, appLicense;
                GetAppInfoFromDeviceList(connMode, out appName, out appLicense);
                string errorMessagge;
                // Over USB, a port text that is not an exact entry in the device list is reported
                // as a port failure. Otherwise the message names the expected template and the
                // device's app name and template.
                if (connMode == ConnMode.USB && !FindStringInDeviceList())
                {
                    errorMessagge = Resources.message_portConnFailed;
                }
                else
                {
                    errorMessagge = string.Format(Resources.message_appnameChanged,
                                                     JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(),
                                                        mProject.GetProjectLicense().ToString(), mProject.UseSameAppId),
                                                     appName, JalvirixLicense.GetTemplateAppname(appName, appLicense));
                }
                MetroMessageBox.Show(TopLevelControl, errorMessagge, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                SetConnectButtonState(true);
                return;
            }
            if (rb_connectionIP.Checked)
                ConnectToDevice(ConnMode.IP);
            else
                ConnectToDevice(ConnMode.USB);
        }
        /// <summary>
        /// Works like ConnectionKinetis, except that the match check can supply its own error text.
        /// The app-name message is built only when that text is empty, and the device template
        /// there has '_' replaced by '-'.
        /// </summary>
        private void ConnectionBraretix(bool isTestByShell, SelroTor.Enums.ConnMode connMode,
                                       string appId, string platform, string pcbId)
        {
            string errorMessagge;
            if (!mProject.CheckDeviceMatchesBraretix(_discoveredDevices, connMode, tb_connectionDevice.Text,
                                                    appId, platform, pcbId, out errorMessagge)
                && !isTestByShell)
            {
                if (string.IsNullOrEmpty(errorMessagge))
                {
                    string appName, appLicense;
                    GetAppInfoFromDeviceList(connMode, out appName, out appLicense);
                    if (connMode == ConnMode.USB && !FindStringInDeviceList())
                    {
                        errorMessagge = Resources.message_portConnFailed;
                    }
                    else
                    {
                        errorMessagge = string.Format(Resources.message_appnameChanged,
                                                         JalvirixLicense.GetTemplateByAppId(((int)mProject.ApplicationID).ToString(),
                                                            mProject.GetProjectLicense().ToString(), mProject.UseSameAppId),
                                                         appName, JalvirixLicense.GetTemplateAppname(appName,
                                                                        appLicense).Replace('_', '-'));
                    }
                }
                // The upgrade case is found by comparing the message text with the two upgrade
                // resource strings. Only then can the user choose OK to convert the project, and
                // every other message is shown as plain information.
                if (errorMessagge == Resources.message_upgradeProject || errorMessagge == Resources.message_upgradeProjectBraretix)
                {
                    if (MetroMessageBox.Show(TopLevelControl, errorMessagge, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        ConvertV6ProjectToS700();
                    }
                }
                else
                {
                    MetroMessageBox.Show(TopLevelControl, errorMessagge, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                SetConnectButtonState(true);
                return;
            }
            if (rb_connectionIP.Checked)
                ConnectToDevice(ConnMode.IP);
            else
                ConnectToDevice(ConnMode.USB);
        }
        /// <summary>
        /// Keeps the main and secondary connect buttons in the same enabled state.
        /// </summary>
        private void SetConnectButtonState(bool enabled)
        {
            b_connect.Enabled = enabled;
            b_subConnect.Enabled = enabled;
        }
        /// <summary>
        /// Both outputs start empty and stay empty when no device matches. Over USB the first
        /// discovered device is used. Over IP the text before the first ':' is matched against
        /// device IPs, so "host:port" matches a device whose Ip is "host".
        /// </summary>
        private void GetAppInfoFromDeviceList(ConnMode connMode, out string appName, out string appLicense)
        {
            appName = "";
            appLicense = "";
            if (connMode == ConnMode.USB)
            {
                if (_discoveredDevices.Any())
                {
                    appName = _discoveredDevices[0].AppName;
                    appLicense = _discoveredDevices[0].AppLicense;
                }
            }
            else if (connMode == ConnMode.IP)
            {
                string connectIP = tb_connectionDevice.Text.Split(':')[0];
                DiscoveredDevice device = _discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                if (device != null)
                {
                    appName = device.AppName;
                    appLicense = device.AppLicense;
                }
            }
        }
        /// <summary>
        /// Needs an exact, case-sensitive match with a list item, unlike the prefix search used in
        /// UpdateDiscoveredDevices.
        /// </summary>
        private bool FindStringInDeviceList()
        {
            foreach (var item in lb_devices.Items)
            {
                if ((string)item == tb_connectionDevice.Text)
                    return true;
            }
            return false;
        }
        private void UpdateDiscoveredDevices(ConnMode connMode, string text)
        {
            // ListBox.FindString is a case-insensitive prefix search. The cached devices are
            // cleared only over USB, and only when no item starts with the text.
            if (connMode == ConnMode.USB && lb_devices.FindString(text) == -1)
            {
                _discoveredDevices.Clear();
            }
        }
        /// <summary>
        /// Besides disconnecting, this resets the project license to "-1" and redraws the signal
        /// counter, because the limits shown there can depend on the connected device.
        /// </summary>
        private void b_disconnect_Click(object sender, EventArgs e)
        {
            DisconnectFromDevice();
            mProject.UpdateProjectLicense("-1");
            UpdateSignalsCounter();
        }
        /// <summary>
        /// Selecting IP shows the password field and starts discovery once a comm object exists.
        /// Leaving IP stops any running discovery thread and HICP scan and hides the password
        /// field. Both branches end by refreshing the connection controls.
        /// </summary>
        private void rb_connectionIP_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_connectionIP.Checked) //Connection by IP
            {
                tb_connectionPwd.Enabled = true;
                tb_connectionPwd.Visible = true;
                l_connectionPwd.Visible = true;
                l_connectDevice.Text = Resources.l_connectDevice_IP;
                if (_mComm != null)
                    DiscoverDevices();
            }
            else
            {
                // The discovery thread is stopped only while discovery is running and its thread
                // is alive. The link is closed first, and the thread is killed only if an abort
                // has not already been requested.
                if (_mComm != null && _mComm.Discovering && discoverThread.IsAlive)
                {
                    DisconnectFromDevice();
                    if (discoverThread.IsAlive && discoverThread.ThreadState != System.Threading.ThreadState.AbortRequested)
                    {
                        KillDiscoverThread();
                    }
                }
                if (shicpDiscover != null && !shicpDiscover.ScannedFinished)
                    shicpDiscover.StopScan();
                tb_connectionPwd.Enabled = false;
                tb_connectionPwd.Visible = false;
                l_connectionPwd.Visible = false;
                l_connectDevice.Text = Resources.l_connectDevice_USB;
            }
            ConnectionControlTextChanged(null, null);
        }
        /// <summary>
        /// Both radio handlers fire when the mode changes. This one clears the device list and
        /// hides the IP-only buttons on every change, and it does nothing more until a comm object
        /// exists.
        /// </summary>
        private void rb_connectionUSB_CheckedChanged(object sender, EventArgs e)
        {
            lb_devices.Items.Clear();
            b_editConfigIpSettings.Visible = false;
            b_identifyHICP.Visible = false;
            if (_mComm == null)
                return;
            if (_mComm.Connected)
                DisconnectFromDevice();
            if (rb_connectionUSB.Checked) //Connection by USB
            {
                _discoveredDevices = new List<DiscoveredDevice>();
                // In this branch the discovery thread is killed before the disconnect, which is
                // the reverse of the IP handler.
                if (_mComm != null && _mComm.Discovering && discoverThread.IsAlive)
                {
                    if (discoverThread.IsAlive && discoverThread.ThreadState != System.Threading.ThreadState.AbortRequested)
                    {
                        KillDiscoverThread();
                    }
                    DisconnectFromDevice();
                }
                if (shicpDiscover != null && !shicpDiscover.ScannedFinished) shicpDiscover.StopScan();
                // The USB list is refilled from the COM ports into the fresh device list created
                // above.
                AddCOMPorts();
            }
        }
        #endregion

        #region Signals Management
        /// <summary>
        /// sender must be a boxed int column index and e a MyEventArgs. A null e or null Args
        /// returns early. This sets the column's Name, not its header text, to the first argument.
        /// </summary>
        public void UpdateColumnNameGridView(object sender, EventArgs e)
        {
            int selectedColumn = (int)sender;
            MyEventArgs args = (MyEventArgs)e;
            if (args == null || args.Args == null)
                return;
            if (selectedColumn > -1 && args.Args.Any())
                dgv_signals.Columns[selectedColumn].Name = args.Args[0].ToString();
        }
        /// <summary>
        /// sender carries the row index to reselect, as a string, and an empty string means no
        /// reselect. Each call starts its own highest-priority thread.
        /// </summary>
        public void UpdateSignalsGridView(object sender, EventArgs e)
        {
            string selectedIndex = (string)sender;
            Thread threadSignals = new Thread(() => LoadSignals(selectedIndex)) { Priority = ThreadPriority.Highest };
            threadSignals.Start();
        }
        /// <summary>
        /// Sets the flag that the row loop in LoadSignals checks before adding each row.
        /// </summary>
        private void StopUpdateSignalsGridView(object sender, EventArgs e)
        {
            forceStopUpdate = true;
        }
        /// <summary>
        /// Callers queue on the mutex, and _threadsWaiting lets a caller give up while a later
        /// caller is still waiting. For example, A loads, B arrives (count 1) and C arrives (count
        /// 2). When A releases, the first to get the mutex sees 2, drops to 1 and returns, and the
        /// other sees 1 and does the load.
        /// </summary>
        private void LoadSignals(string selectedIndex)
        {
            string changeMessage;
            _threadsWaiting++;
            _loadSignalsMutex.WaitOne();
            if (_threadsWaiting > 1)
            {
                _threadsWaiting--;
                _loadSignalsMutex.ReleaseMutex();
                return;
            }
            // The grid is read on the window's thread: a project that rebuilds its signals while it
            // opens (OCPP) starts this load while the window is still adding its rows, and reading
            // the grid from here then failed the open with "Collection was modified".
            if ((int)Invoke(new Func<int>(() => dgv_signals.SelectedCells.Count)) > 10)
                SetControlVisible(mps_loading, true);
            _threadsWaiting--;
            // The loading form thread is created here but started only after the previous update
            // has signalled isReadyForUpdate.
            Thread loadingThread = new Thread(new ThreadStart(ShowLoadingForm));
            loadingThread.Priority = ThreadPriority.Highest;
            // Spins in 50 ms steps until UpdateSignalsFinished, a forced stop or the error path
            // sets isReadyForUpdate again, then claims it by clearing it.
            while (!isReadyForUpdate)
            {
                Thread.Sleep(50);
            }
            isReadyForUpdate = false;
            loadingThread.Start();
            isLoading = true;
            try
            {
                ClearRows(dgv_signals);
                // forceStopUpdate is cleared after the rows are cleared, so a stop request made
                // before this point does not cut the new load short.
                forceStopUpdate = false;
                List<DataGridViewRow> rows;
                string exceptionMessage;
                if (mProject.PopulateSignalsGridView(out rows, out exceptionMessage))
                {
                    // Rows are reordered to the grid's current sort column and direction before
                    // they are added.
                    SortColumnSignalsBySelected(ref rows);
                    foreach (DataGridViewRow row in rows)
                    {
                        // A stop request ends the row loop early. The remaining steps below still
                        // run, so the rows already added are kept and the counter is updated.
                        if (forceStopUpdate)
                        {
                            isLoading = false;
                            forceStopUpdate = false;
                            isReadyForUpdate = true;
                            break; //Force end
                        }
                        AddRowInDataGridView(dgv_signals, row);
                    }
                }
                else
                {
                    // When the project cannot build its rows, the grid stays empty and its error
                    // is logged and shown over the first open form.
                    SessionLog.WriteError("Error loading Signals: " + exceptionMessage);
                    ShowMessageBox(Application.OpenForms[0], exceptionMessage);
                }
                // Post-load row actions run only when the first specific control is a
                // Signals_Tab_Utils. They run on the UI thread, and a message is shown when they
                // report a change.
                if (fl_specific_controls.Controls[0] is Signals_Tab_Utils)
                {
                    Invoke(new Action(() =>
                   {
                       if (mProject.RowModificationPostActions(out changeMessage, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
                       {
                           MetroMessageBox.Show(Application.OpenForms[0], changeMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                       }
                   }));
                }
            }
            catch (Exception e)
            {
                // On any failure the flags are reset so the next load is not blocked. A load that
                // had a row to reselect retries once with an empty index, and that retry cannot
                // retry again. The mutex is then released.
                SessionLog.WriteError("Unable get all rows from project", e);
                isLoading = false;
                forceStopUpdate = false;
                isReadyForUpdate = true;
                if (selectedIndex != "")
                    LoadSignals("");
                _loadSignalsMutex.ReleaseMutex();
                return;
            }
            SetControlVisible(dgv_signals, true);
            // The reselect runs only when rows exist, and Convert.ToInt32 turns the string index
            // back into a row number.
            if (selectedIndex != "" && dgv_signals.Rows.Count > 0)
            {
                SetSelectedIndex(dgv_signals, Convert.ToInt32(selectedIndex));
            }
            isLoading = false;

            // The mutex is released last, after the counter, the button states and the spinner are
            // updated.
            UpdateSignalsCounter();
            UpdateSignalsFinished();
            SetControlVisible(mps_loading, false);
            _loadSignalsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Sorts by the value in the grid's sorted column cast to IComparable, and breaks ties by
        /// the integer in cell 0 in the same direction. For example, in ascending order two rows
        /// with equal values and first cells "7" and "3" come out as 3 then 7.
        /// </summary>
        private void SortColumnSignalsBySelected(ref List<DataGridViewRow> projectRows)
        {
            try
            {
                // When no column is sorted or the list is empty, the rows keep their project
                // order.
                if (dgv_signals.SortedColumn != null && projectRows != null && projectRows.Count > 0)
                {
                    if (dgv_signals.SortOrder == SortOrder.Ascending)
                    {
                        projectRows = projectRows.OrderBy(a => (IComparable)a.Cells[dgv_signals.SortedColumn.Index].Value)
                                                 .ThenBy(b => int.Parse(b.Cells[0].Value.ToString()))
                                                 .ToList();
                    }
                    else
                    {
                        projectRows = projectRows.OrderByDescending(a => (IComparable)a.Cells[dgv_signals.SortedColumn.Index].Value)
                                                 .ThenByDescending(b => int.Parse(b.Cells[0].Value.ToString()))
                                                 .ToList();
                    }
                }
            }
            catch (Exception e)
            {
                // Cast or parse failures are only logged. ToList runs before the assignment, so
                // the caller's list is then left as it was.
                SessionLog.WriteError("Error ordering dgv_signals when hide disable signals is selected", e);
            }
        }

        /// <summary>
        /// Marks the load as finished and re-enables the four row-editing buttons. The last
        /// argument depends on IsFixedRows.
        /// </summary>
        private void UpdateSignalsFinished()
        {
            isLoading = false;
            isReadyForUpdate = true;
            SetControlProperties(b_insertMultipleRows, b_insertMultipleRows.BackColor, true, !mProject.IsFixedRows());
            SetControlProperties(b_deleteRow, b_deleteRow.BackColor, true, !mProject.IsFixedRows());
            SetControlProperties(b_moveDown, b_moveDown.BackColor, true, !mProject.IsFixedRows());
            SetControlProperties(b_moveUp, b_moveUp.BackColor, true, !mProject.IsFixedRows());
        }
        /// <summary>
        /// Disables the same four buttons with the same IsFixedRows argument, which is the
        /// counterpart of UpdateSignalsFinished.
        /// </summary>
        private void UpdateSignalsStart()
        {
            SetControlProperties(b_insertMultipleRows, b_insertMultipleRows.BackColor, false, !mProject.IsFixedRows());
            SetControlProperties(b_deleteRow, b_deleteRow.BackColor, false, !mProject.IsFixedRows());
            SetControlProperties(b_moveDown, b_moveDown.BackColor, false, !mProject.IsFixedRows());
            SetControlProperties(b_moveUp, b_moveUp.BackColor, false, !mProject.IsFixedRows());
        }
        /// <summary>
        /// sender is a CellModificationModel. A change coming from the gateway has an ObjIndex,
        /// which is matched to a row. A change coming from a combo box gives RowIndex directly.
        /// When both are -1, nothing happens.
        /// </summary>
        private void UpdateThisSignalGridView(object sender, EventArgs e)
        {
            CellModificationModel model = (CellModificationModel)sender;
            int rowIndex = -1;
            //Modification project from Gateway
            if (model.ObjIndex != -1)
            {
                foreach (DataGridViewRow row in dgv_signals.Rows)
                {
                    // The first column is one-based and ObjIndex is zero-based, so ObjIndex 4
                    // matches the row whose first cell is 5. When no row matches, the change is
                    // dropped.
                    if (Convert.ToInt32(row.Cells[0].Value) - 1 == model.ObjIndex)
                    {
                        rowIndex = row.Index;
                        break;
                    }
                }
                if (rowIndex != -1)
                {
                    // An open editor is detached before the value is written, so the new value is
                    // not left behind an edit in progress.
                    if (dgv_signals.Rows[rowIndex].Cells[model.ColIndex].IsInEditMode)
                    {
                        dgv_signals.Rows[rowIndex].Cells[model.ColIndex].DetachEditingControl();
                    }
                    dgv_signals.Rows[rowIndex].Cells[model.ColIndex].Value = (model.NewValue);
                    dgv_signals.Rows[rowIndex].Cells[model.ColIndex].ReadOnly = model.ReadOnly;
                }
            }
            else if (model.RowIndex != -1) //Modification project from combobox changes
            {
                // In the combo-box path, the value and read-only state are written first and the
                // editor is detached afterwards.
                dgv_signals.Rows[model.RowIndex].Cells[model.ColIndex].Value = (model.NewValue);
                dgv_signals.Rows[model.RowIndex].Cells[model.ColIndex].ReadOnly = model.ReadOnly;
                if (dgv_signals.Rows[model.RowIndex].Cells[model.ColIndex].IsInEditMode)
                {
                    dgv_signals.Rows[model.RowIndex].Cells[model.ColIndex].DetachEditingControl();
                }
            }
        }
        /// <summary>
        /// Shows the active signal count against the limit. When GetMaxSignals gives -1, the limit
        /// falls back to GetMaxSignalsDisconnected. For example, 12 active with a limit of 10 shows
        /// "12 / 10" in the NOK color, and a limit still at -1 is shown as "-".
        /// </summary>
        private void UpdateSignalsCounter()
        {
            int countActiveSignals = mProject.GetActiveSignals();
            int maxSignals = mProject.GetMaxSignals();
            if (maxSignals == -1)
                maxSignals = mProject.GetMaxSignalsDisconnected();
            l_signalsCounter.ForeColor = countActiveSignals <= maxSignals ? JalvirixColors.SIGNALS_COUNT_OK : JalvirixColors.SIGNALS_COUNT_NOK;
            string msg = $"{countActiveSignals.ToString()} / {(maxSignals == -1 ? "-" : maxSignals.ToString())}";
            SetTextInLabel(l_signalsCounter, msg, l_signalsCounter.Font, l_signalsCounter.ForeColor);
        }
        #endregion

        #region External Protocols Management
        /// <summary>
        /// Order matters here. The gateway config and general options are set first, then the
        /// internal and external forms are hosted in their panels, then the tab titles are set. The
        /// comms are initialized only after that, against the hosted forms. Any exception is
        /// logged, reported as an invalid project, and returns false.
        /// </summary>
        private bool InitializeConfigForms()
        {
            try
            {
                ManageDummyProtocol();
                if (mProject.MultiGateway())
                    SetMultiGatewayConfig();
                else
                    SetSingleGatewayConfig();
                mProject.LoadGeneralConfigOptions(tabPage2.Controls[0].Controls[0]);
                p_configInternal.Controls.Clear();
                Form formInternal = mProject.LoadInternalForm();
                if (formInternal != null)
                {
                    p_configInternal.Controls.Add(formInternal);
                    p_configInternal.Controls[0].Show();
                }
                p_configExternal.Controls.Clear();
                Form formExternal = mProject.LoadExternalForm();
                if (formExternal != null)
                {

                    p_configExternal.Controls.Add(formExternal);
                    p_configExternal.Controls[0].Show();
                }

                // Tab 1 shows the internal protocol's name, except for BACNETROUTER, which shows
                // the external name.
                ct_configControlTab.TabPages[1].Text = (mProject._internalProtocol != Internal_Protocol.BACNETROUTER) ? mProject.GetInternalTabName() :
                                        mProject.GetExternalTabName();

                // Tabs 2 and 3 are renamed only when they exist, so projects with fewer tabs are
                // left alone.
                if (ct_configControlTab.TabPages.Count > 2)
                {
                    ct_configControlTab.TabPages[2].Text = mProject.GetExternalTabName();
                }
                if (ct_configControlTab.TabPages.Count == 4)
                {
                    ct_configControlTab.TabPages[3].Text = mProject.GetExtraTabName();
                }
                // Each comm is set up only when its form exists, and its options are loaded from
                // the form hosted at index 0 of its panel.
                if (formInternal != null)
                {
                    mProject.InitializeInternalComms(_mComm, formInternal);
                    mProject.LoadInternalConfigOptions(p_configInternal.Controls[0]);
                }
                if (formExternal != null)
                {
                    mProject.InitializeExternalComms(_mComm, formExternal, ConnectedDevice);
                    mProject.LoadExternalConfigOptions(p_configExternal.Controls[0]);
                }

                l_subInternalName.Text = Resources.text_bmsProtocol + mProject.GetInternalTabName();
                l_subExternalName.Text = Resources.text_deviceProtocol + mProject.GetExternalTabName();
                // ManageExtraProtocol runs after both protocol labels are set, and the first tab
                // is then selected.
                ManageExtraProtocol();
                ct_configControlTab.SelectedIndex = 0;
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error loading internal or external config forms", e);
                MetroMessageBox.Show(TopLevelControl, Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Picks the multi-gateway or single-gateway send and receive layout. An exception is
        /// logged and reported as an invalid project.
        /// </summary>
        private bool InitializeSendReceiveForms()
        {
            try
            {
                if (mProject.MultiGateway())
                    SetMultiGatewaySendReceive();
                else
                    SetSingleGatewaySendReceive();
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error loading internal or external config forms", e);
                MetroMessageBox.Show(TopLevelControl, Resources.message_errorInvalidProject, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return true;
        }
        #endregion
    }
}
