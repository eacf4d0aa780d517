/*
 * Lets the user find a device over IP or on a serial port, view its details, and then either pull
 * its project or open firmware management for it. IP discovery runs two searches: a V6CommObject
 * broadcast whose text replies InfoReceived turns into DiscoveredDevice entries, and an
 * asynchronous SHICP scan whose callback adds or flags entries. In IP mode _discoveredDevices
 * follows the order of lb_devices, so the selected index picks the device. A download connects
 * through PerformDeviceConnection, and the comm object's completion events then parse, save and
 * raise CreateProject. Comm callbacks may run off the UI thread, so they change controls through
 * the Invoke helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using SelroTor;
using SelroTor.Enums;
using QuameTix.Forms;
using Hms.Net.Module;
using System.Text.RegularExpressions;
using QuameTix.JalvirixUtils;
using QuameTix.Forms.Security;

namespace QuameTix
{
    public partial class frmDiscover : Form
    {
        #region VARIABLES
        /// <summary>
        /// Owned by this form: created in each constructor with its handlers attached, and
        /// disconnected before each TCP discovery and each COM port probe, so those start from a
        /// closed link.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// In IP mode an entry's index equals its index in lb_devices, because TCP results fill
        /// both in the same sorted order and SHICP additions are appended to both; the selection
        /// handlers rely on this. In USB mode it holds the result of the last port probe, read at
        /// index 0.
        /// </summary>
        private List<DiscoveredDevice> _discoveredDevices;
        /// <summary>
        /// True in SHICP mode: USB, password and transfer buttons are hidden, refreshes add the
        /// SHICP scan, and the IP settings and identify buttons can show for HicpEnabled devices.
        /// </summary>
        private bool _shicpMode = false;
        /// <summary>
        /// Denominator of the percentage in UpdateReceptionProgressBar; seeded from the comm
        /// object's expected byte count in ReceiveComplete and overwritten by each progress report.
        /// </summary>
        private int totalBytesRec = 0;
        /// <summary>
        /// Accumulates reply lines across InfoReceived calls until a line containing END closes one
        /// device block, so a block may be split over several messages.
        /// </summary>
        private string deviceInfo = "";
        /// <summary>
        /// One SHICP helper for the form's life; DiscoverSHICPDevices, the settings and identify
        /// buttons and StopShicp all use this instance.
        /// </summary>
        private LorriVia.SHICP shicpDiscover = new LorriVia.SHICP();
        /// <summary>
        /// Index into _discoveredDevices of the device last chosen by PerformDeviceConnection, read
        /// by CompleteReceivedOK for the adapter flag; -1 before any connection attempt.
        /// </summary>
        private int connectedDevIdx = -1;
        /// <summary>
        /// Extension passed to the save dialog filter when a received project is stored.
        /// </summary>
        private static string PROJECT_EXTENSION = JalvirixOem.ProjectExtension;

        #endregion
        /// <summary>
        /// Event to create a project from the discovered device
        /// </summary>
        public event EventHandler<MyEventArgs> CreateProject;

        /// <summary>
        /// Public function to set the maximum of the reception progress bar
        /// </summary>
        /// <param name="pb">Instance of the progress bar</param>
        /// <param name="max">Maximum value to be assigned to the progrss bar</param>
        public void SetMaximumProgressBar(MetroFramework.Controls.MetroProgressBar pb, int max)
        {
            // Callable from any thread: a call from outside the UI thread re-enters this method
            // through a synchronous Invoke, so the caller waits until the maximum is set; on the
            // UI thread the value is set directly.
            if (pb.InvokeRequired)
            {
                SetMaximumProgressBarCallback pbcb = new SetMaximumProgressBarCallback(SetMaximumProgressBar);
                this.Invoke(pbcb, new object[] { pb, max });
            }
            else
            {
                // Update forces an immediate repaint instead of waiting for the next paint
                // message.
                pb.Maximum = max;
                pb.Update();
            }
        }

        /// <summary>
        /// Delegate assign method for SetMaximumProgressBar mehtod
        /// </summary>
        /// <param name="pb">Instance of the progress bar</param>
        /// <param name="max">Maximum value to be assigned to the progrss bar</param>
        private delegate void SetMaximumProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb, int max);

        /// <summary>
        /// Public function to increment the reception progress bar by one step
        /// </summary>
        /// <param name="pb">Instance of the progress bar</param>
        public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            // Same marshal-and-re-enter pattern as SetMaximumProgressBar. Each call advances the
            // bar by its Step, which ReceiveComplete sets to 1024, so eight reports move the bar
            // by 8192.
            if (pb.InvokeRequired)
            {
                IncrementProgressBarCallback pbcb = new IncrementProgressBarCallback(IncrementProgressBar);
                this.Invoke(pbcb, new object[] { pb });
            }
            else
            {
                pb.Increment(pb.Step);
                pb.Update();
            }
        }
        /// <summary>
        /// Delegate assign method for increment progress bar mehtod
        /// </summary>
        /// <param name="pb">Instance of the progress bar</param>
        private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

        /// <summary>
        /// Metto to set a label text through invoke
        /// </summary>
        /// <param name="l">Label</param>
        /// <param name="text">Txt to assign to the label</param>
        /// <param name="f">Font to assign to the label</param>
        /// <param name="c">Color of the label</param>
        private void SetTextInLabel(System.Windows.Forms.Label l, string text, Font f, Color c)
        {
            // Font, color and text are set together on the UI thread; a caller that changes only
            // the text passes the label's current Font and ForeColor back in, as
            // UpdateReceptionProgressBar does.
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback lcb = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(lcb, new object[] { l, text, f, c });
            }
            else
            {
                l.Font = f;
                l.ForeColor = c;
                l.Text = text;
                l.Update();
            }
        }

        /// <summary>
        /// Delegate assing method for Set Text In label mehtod
        /// </summary>
        /// <param name="l">Label</param>
        /// <param name="text">Txt to assign to the label</param>
        /// <param name="f">Font to assign to the label</param>
        /// <param name="c">Color of the label</param>
        private delegate void SetTextInLabelCallback(System.Windows.Forms.Label l, string text, Font f, Color c);

        /// <summary>
        /// Method to set a control visible state through invoke
        /// </summary>
        /// <param name="ctrl">CONTROL to change</param>
        /// <param name="visible">Visible state</param>
        public void SetControlVisible(System.Windows.Forms.Control ctrl, bool visible)
        {
            // The comm callbacks use this to hide the progress controls and bring back the
            // password entry, since they may run off the UI thread.
            if (ctrl.InvokeRequired)
            {
                SetControlVisibleCallback scb = new SetControlVisibleCallback(SetControlVisible);
                this.Invoke(scb, new object[] { ctrl, visible });
            }
            else
            {
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Delegate assing method for Set Control Visible method
        /// </summary>
        /// <param name="ctrl">CONTROL to change</param>
        /// <param name="visible">Visible state</param>
        private delegate void SetControlVisibleCallback(System.Windows.Forms.Control ctrl, bool visible);


        /// <summary>
        /// Constructor for frmDiscover
        /// </summary>
        /// <param name="mComm">V6 Comm Object</param>
        /// <param name="updateFirmware">Required Update Firmware</param>
        public frmDiscover(V6CommObject mComm, bool updateFirmware)
        {
            // Creates a new V6CommObject and wires discovery replies, progress reports and the
            // three connection state events before the controls exist.
            _discoveredDevices = new List<DiscoveredDevice>();
            _mComm = new V6CommObject(true);
            _mComm.NewCommMessage += new EventHandler(InfoReceived); // We receive the information through this event handler
            _mComm.IncrementReceiveData += new EventHandler(UpdateReceptionProgressBar); // Event to update reception bar
            _mComm.ConnectionStablished += CommStablishedConnection;
            _mComm.ConnectionLoss += CommLossConnection;
            _mComm.ConnectionRefused += CommRefusedConnection;

            // SetFormMode touches buttons and the password box, so it must follow
            // InitializeComponent.
            InitializeComponent();

            SetFormMode(updateFirmware);

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Same wiring as the two-argument constructor, with an SHICP mode switch applied after the
        /// base mode.
        /// </summary>
        public frmDiscover(V6CommObject mComm, bool updateFirmware, bool shicpMode)
        {
            _discoveredDevices = new List<DiscoveredDevice>();
            _mComm = new V6CommObject(true);
            _mComm.NewCommMessage += new EventHandler(InfoReceived); // We receive the information through this event handler
            _mComm.IncrementReceiveData += new EventHandler(UpdateReceptionProgressBar); // Event to update reception bar
            _mComm.ConnectionStablished += CommStablishedConnection;
            _mComm.ConnectionLoss += CommLossConnection;
            _mComm.ConnectionRefused += CommRefusedConnection;

            InitializeComponent();

            SetFormMode(updateFirmware);

            // Assigned after SetFormMode because that call uses its default shicpMode of false and
            // would otherwise reset this field.
            _shicpMode = shicpMode;
            if (_shicpMode)
            {
                SetSHICPMode(_shicpMode);
            }

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Replaces the designer's selection color with the OEM color; called from the Load
        /// handler, once the grid exists.
        /// </summary>
        private void SetOEMResources()
        {
            this.dgv_deviceInfo.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_deviceInfo.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// Raised by the comm object with the message text as sender. The progress controls are
        /// hidden and the password entry restored in every case; an empty message skips the dialog.
        /// </summary>
        private void CommLossConnection(object sender, EventArgs e)
        {
            string messageError = sender.ToString();
            this.SetControlVisible(this.l_percentSent, false);
            this.SetControlVisible(this.l_receivingProject, false);
            this.SetControlVisible(this.pb_transferXBL, false);
            this.SetControlVisible(this.tb_connectionPwd, true);
            this.SetControlVisible(this.l_pwd, true);
            if (this.rb_IP.Checked)
            {
                this.SetControlVisible(this.l_pwd, true);
                this.SetControlVisible(this.tb_connectionPwd, true);
            }

            if (!messageError.Equals(""))
            {
                // The dialog goes through Invoke so the UI thread shows it even when this handler
                // runs elsewhere.
                this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
            }

            // The link is closed only if the comm object still reports Connected.
            if (_mComm != null)
            {
                if (_mComm.Connected)
                {
                    _mComm.Disconnect();
                }
            }
        }

        /// <summary>
        /// The sender must be the refusal text as a string, or the cast throws. Connected and
        /// BLMode are cleared before Disconnect, then the user sees the message and the password
        /// controls return.
        /// </summary>
        private void CommRefusedConnection(object sender, EventArgs e)
        {
            string messageError = (string)sender;

            if (_mComm.Connected)
            {
                _mComm.Connected = false;
                _mComm.BLMode = false;
            }

            _mComm.Disconnect();
            this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
            this.SetControlVisible(this.l_percentSent, false);
            this.SetControlVisible(this.l_receivingProject, false);
            this.SetControlVisible(this.pb_transferXBL, false);
            this.SetControlVisible(this.tb_connectionPwd, true);
            this.SetControlVisible(this.l_pwd, true);
        }

        /// <summary>
        /// When the established event arrives but the comm object does not report Connected, the
        /// pending attempt is reset by clearing IsConnecting and disconnecting; a connected object
        /// is left as is.
        /// </summary>
        private void CommStablishedConnection(object sender, EventArgs e)
        {
            if (!_mComm.Connected)
            {
                _mComm.IsConnecting = false;
                _mComm.Disconnect();
            }
        }

        /// <summary>
        /// Stores the folder as the remembered save location only if it exists and returns whether
        /// it did; CompleteReceivedOK keeps the chosen file name only on true.
        /// </summary>
        static bool setSaveProjectPath(string directoryPath)
        {
            bool ret = false;
            if (System.IO.Directory.Exists(directoryPath))
            {
                // We now save the new path
                IntesisPaths.PathSaveProject = directoryPath;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Handles a successful reception, with the whole received project as a byte array in
        /// sender. It parses the bytes, reports failures, asks where to save, moves the parsed
        /// project there and raises CreateProject with the file path as sender.
        /// </summary>
        private void CompleteReceivedOK(object sender, EventArgs e)
        {
            // The link is closed first, so every exit path below leaves the device disconnected.
            this._mComm.Disconnect();

            ProjectRecError errorReceived;
            RecProjectParser parser = new RecProjectParser();

            // Only ERR_INVALID_BYTES shows a message; ERR_INVALID_ZIP and other codes fail without
            // one. Either way the parser's files are cleared and, in IP mode, the password entry
            // returns before leaving.
            if (!parser.InitializeProject((byte[])sender, out errorReceived))
            {
                switch (errorReceived)
                {
                    case ProjectRecError.ERR_INVALID_BYTES:
                        this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this.TopLevelControl, QuameTix.Properties.Resources.error_uncompressProject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
                        break;
                    case ProjectRecError.ERR_INVALID_ZIP:
                    default:
                        break;
                }
                parser.ClearFiles();


                if (rb_IP.Checked)
                {
                    this.SetControlVisible(this.l_pwd, true);
                    this.SetControlVisible(this.tb_connectionPwd, true);
                }

                return;
            }

            // On success the user is told first, then the progress controls are hidden before the
            // save dialog opens.
            this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this.TopLevelControl, QuameTix.Properties.Resources.message_downloadOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));

            this.SetControlVisible(this.l_percentSent, false);
            this.SetControlVisible(this.l_receivingProject, false);
            this.SetControlVisible(this.pb_transferXBL, false);

            string saveFilePath = QuameTix.JalvirixUtils.FileUtils.SaveFileDialog(
                                              //set the initial directory to the same as the file
                                              IntesisPaths.PathSaveProject,
                                              //set the save as filter for jalvirix files
                                              QuameTix.JalvirixUtils.FileUtils.GetFilter(QuameTix.JalvirixUtils.FileUtils.EDialogFilter.ProjectFile, new string[] { PROJECT_EXTENSION }),
                                              //set the save as  title      
                                              "Save file",
                                              //suggest the same name as the original file name whitout extension                                 
                                              "new_project",
                                              //force the extension to comply
                                              true);

            string newFileName = "";
            // Turns off cross-thread checks around the save dialog and the rb_IP read, because
            // this handler may be raised off the UI thread; the early return below leaves the
            // checks turned off. Afterwards they are set back as they were (off unless debugging),
            // since the main window's discovery thread also reaches its controls.
            bool checkCrossThreadCalls = System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls;
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // An empty path from FileUtils.SaveFileDialog clears the parser's files and leaves
            // without raising CreateProject. A path whose folder setSaveProjectPath rejects keeps
            // newFileName empty, which also skips CreateProject below.
            if (!string.IsNullOrEmpty(saveFilePath))
            {
                if (frmDiscover.setSaveProjectPath(System.IO.Path.GetDirectoryName(saveFilePath)))
                {
                    newFileName = saveFilePath;
                }
            }
            else
            {
                parser.ClearFiles();
                if (rb_IP.Checked)
                {
                    this.SetControlVisible(this.l_pwd, true);
                    this.SetControlVisible(this.tb_connectionPwd, true);
                }
                return;
            }
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = checkCrossThreadCalls;

            if (rb_IP.Checked)
            {
                this.SetControlVisible(this.l_pwd, true);
                this.SetControlVisible(this.tb_connectionPwd, true);
            }

            parser.MoveProjectFile(newFileName);

            // ExternalChanged must equal "Y" exactly to set the flag. The Count check keeps the
            // index below the list size: with three devices, index 2 reads the last one, while a
            // list emptied by a later discovery leaves the flag false.
            bool externalAdapter = false;
            if (_discoveredDevices.Count > connectedDevIdx)
            {
                externalAdapter = _discoveredDevices[connectedDevIdx].ExternalChanged == "Y";
            }

            // Subscribers receive the saved path as sender and an argument array holding the
            // adapter flag then the parser's XBLData; the parser's files are cleared only after
            // the handler returns.
            EventHandler<MyEventArgs> handler = this.CreateProject;
            //Create project with the adapter
            if (newFileName != "")
            {
                handler(newFileName, new MyEventArgs(new object[] { externalAdapter, parser.XBLData }));
            }
            parser.ClearFiles();
        }

        /// <summary>
        /// The sender must be a DataReceptionError. Each known code selects a resource text that is
        /// appended to the common transfer-error prefix; any other code gets the generic unknown
        /// text.
        /// </summary>
        private void CompleteReceivedNOK(object sender, EventArgs e)
        {
            DataReceptionError receptionError = (DataReceptionError)sender;
            string messageError;
            switch (receptionError)
            {
                case DataReceptionError.NOT_CONNECTED:
                    messageError = QuameTix.Forms.Resources.error_notConnected;
                    break;

                case DataReceptionError.READY_NOT_RECEIVED:
                    messageError = QuameTix.Forms.Resources.error_noReady;
                    break;

                case DataReceptionError.INVALID_DATA:
                    messageError = QuameTix.Forms.Resources.error_invalidData;
                    break;

                case DataReceptionError.INVALID_PROJECT:
                    messageError = QuameTix.Properties.Resources.message_recProjInvalid;
                    break;

                case DataReceptionError.OK_NOT_RECEIVED:
                    messageError = QuameTix.Forms.Resources.error_noOk;
                    break;

                default:
                    messageError = QuameTix.Forms.Resources.error_unknown;
                    break;

            }

            this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorTransfer + messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));

            this.SetControlVisible(this.l_percentSent, false);
            this.SetControlVisible(this.l_receivingProject, false);
            this.SetControlVisible(this.pb_transferXBL, false);
            this.SetControlVisible(this.tb_connectionPwd, true);
            this.SetControlVisible(this.l_pwd, true);

            if (rb_IP.Checked)
            {
                this.SetControlVisible(this.l_pwd, true);
                this.SetControlVisible(this.tb_connectionPwd, true);
            }

            // Disconnect runs last, after the modal dialog has been closed and the controls
            // restored.
            _mComm.Disconnect();
        }

        /// <summary>
        /// Parses the progress report "a;b" carried as the sender text; both parts must be
        /// integers. The second number becomes the bar maximum and the percentage denominator, and
        /// the first is capped to it. For "2048;8192" the maximum becomes 8192, the bar steps once
        /// and the label reads 2048*100/8192 = 25 %; "9000;8192" is capped to 8192 and reads 100 %.
        /// </summary>
        private void UpdateReceptionProgressBar(object s, EventArgs e)
        {
            int total, cur;
            total = Convert.ToInt32(s.ToString().Split(';')[0]);
            cur = Convert.ToInt32(s.ToString().Split(';')[1]);

            totalBytesRec = cur;

            if (total > totalBytesRec)
                total = totalBytesRec;

            // The maximum is reset only when the reported size differs, so repeated reports of the
            // same size cost only the increment.
            if (cur != this.pb_transferXBL.Maximum)
            {
                SetMaximumProgressBar(this.pb_transferXBL, cur);
            }

            IncrementProgressBar(this.pb_transferXBL);

            // Integer division truncates, so 1000 of 3000 reads 33 %.
            int percent = (total * 100) / totalBytesRec;
            SetTextInLabel(this.l_percentSent, percent.ToString() + " %", this.l_percentSent.Font, this.l_percentSent.ForeColor);
        }

        /// <summary>
        /// Interpretateof the received devices
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void InfoReceived(object s, EventArgs e)
        {
            // Handles discovery replies: the sender text is split into CRLF lines, and lines are
            // acted on only while Discovering is set. Every line except a bare INFO? line is
            // appended to deviceInfo, and a line containing END closes the block.
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            //Discover devices
            foreach (string line in lines)
            {
                // A line split on CRLF never ends with CRLF, so the ending is added each time,
                // except for an empty line when the buffer already ends with CRLF; blank lines
                // therefore collapse.
                if (_mComm.Discovering && line != "INFO?")
                {
                    deviceInfo += line; ;
                    if (!deviceInfo.EndsWith("\r\n"))
                    {
                        deviceInfo += "\r\n";
                    }
                }
                // This test comes after the append, so the END line itself is part of the text
                // parsed into the new DiscoveredDevice. The block is added only if DeviceUtils
                // does not find it among the devices already listed.
                if (_mComm.Discovering && line.Contains("END"))
                {
                    //Add device info to devices discovered
                    //Search in the list first
                    //Update some values
                    if (!DeviceUtils.DeviceAlreadyDiscovered(new DiscoveredDevice(deviceInfo), _discoveredDevices))
                    {
                        _discoveredDevices.Add(new DiscoveredDevice(deviceInfo));
                    }

                    // The buffer is reset whether or not the device was new, so the next block
                    // starts empty.
                    deviceInfo = "";
                }
            }
        }

        /// <summary>
        /// Load always runs TCP discovery and starts the SHICP scan, whatever the mode, while
        /// refreshes add the SHICP scan only in SHICP mode. The grid rows are built after
        /// discovery, each value shown as a dash.
        /// </summary>
        private void frmDiscover_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            SetOEMResources();

            //Search on the TCP AND SHICP
            DiscoverTCPDevices();
            DiscoverSHICPDevices();

            CreateDeviceInfoTab();
        }

        /// <summary>
        /// Wired to both Click and SelectedIndexChanged, so clicking an already selected entry
        /// reloads it too. In IP mode the selected index reads _discoveredDevices directly; in USB
        /// mode the selected port name is probed through the comm object.
        /// </summary>
        private void lb_devices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb_devices.SelectedIndex >= 0)
            {
                if (rb_IP.Checked)
                {
                    LoadDeviceInformation(lb_devices.SelectedIndex);

                    // The SHICP buttons appear only in SHICP mode for an HicpEnabled device; a
                    // device without HICP hides them, while an HicpEnabled device outside SHICP
                    // mode leaves their visibility as it was.
                    if (this._discoveredDevices[lb_devices.SelectedIndex].HicpEnabled && SuportSHICP(this._discoveredDevices[lb_devices.SelectedIndex]))
                    {
                        if (_shicpMode)
                        {
                            this.b_editConfigIpSettings.Visible = true;
                            this.b_identifySHICP.Visible = true;
                        }
                    }
                    else
                    {
                        this.b_editConfigIpSettings.Visible = false;
                        this.b_identifySHICP.Visible = false;
                    }
                }
                else
                {
                    //Check port availability
                    GetInfoOnThisComPort(lb_devices.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Reruns discovery for the transport currently selected.
        /// </summary>
        private void b_refresh_Click(object sender, EventArgs e)
        {
            //Refresh the discover
            DiscoverDevices(this.rb_IP.Checked);
        }

        /// <summary>
        /// This function gets devices connected by port (TCP/COM) and shows them
        /// to de user
        /// </summary>
        private void DiscoverDevices(bool isIP)
        {
            // Clears the list box first. IP mode hides the SHICP buttons until a device is
            // selected, closes any open link and runs a fresh TCP discovery, plus the SHICP scan
            // in SHICP mode; USB mode hides the password entry and lists serial ports. Both end
            // with every grid value reset to a dash.
            this.lb_devices.Items.Clear();

            if (isIP)
            {
                //Disable Buttons
                this.b_editConfigIpSettings.Visible = false;
                this.b_identifySHICP.Visible = false;

                //If supporting SHICP with IP connection we no longer require password to connect
                if (!_shicpMode)
                {
                    this.tb_connectionPwd.Visible = true;
                    this.l_pwd.Visible = true;
                }

                //Disconnect if connected
                if (_mComm.Connected)
                {
                    _mComm.Disconnect();
                }

                // Because rb_IP is checked again here, a call with isIP true while USB is selected
                // clears the list and grid without discovering.
                if (rb_IP.Checked)
                {
                    DiscoverTCPDevices();

                    if (_shicpMode)
                    {
                        DiscoverSHICPDevices();
                    }
                    CreateDeviceInfoTab();
                }

                FillDeviceInformationDataGridWithDefault();
            }
            else// is USB
            {
                // Password entry is hidden for serial links; PerformDeviceConnection reads it only
                // for IP.
                this.tb_connectionPwd.Visible = false;
                this.l_pwd.Visible = false;

                //Disconnect if connected
                if (_mComm.Connected)
                {
                    _mComm.Disconnect();
                }

                // Entries here are port names, not devices; the device on a port is found by
                // probing it when selected.
                AddCOMPorts();

                FillDeviceInformationDataGridWithDefault();
            }

        }

        /// <summary>
        /// Toggling the radio buttons raises CheckedChanged on both, since they share a container.
        /// </summary>
        private void rb_IP_CheckedChanged(object sender, EventArgs e)
        {
            DiscoverDevices(rb_IP.Checked);
        }

        /// <summary>
        /// In SHICP mode the USB button is hidden and this handler does nothing, leaving rb_IP's
        /// handler as the single rediscovery; otherwise both handlers rediscover.
        /// </summary>
        private void rb_USB_CheckedChanged(object sender, EventArgs e)
        {
            if (!_shicpMode)
            {
                DiscoverDevices(rb_IP.Checked);
            }
        }

        /// <summary>
        /// Runs only after CheckSupportedDevice accepts the selection, which also hides the
        /// password entry until a completion or connection handler brings it back.
        /// </summary>
        private void b_getProject_Click(object sender, EventArgs e)
        {
            if (this.CheckSupportedDevice())
            {
                ReceiveComplete(rb_IP.Checked);
            }
        }

        /// <summary>
        /// Same gate as the project button, then connects and opens the firmware dialog.
        /// </summary>
        private void b_updateFw_Click(object sender, EventArgs e)
        {
            if (this.CheckSupportedDevice())
            {
                ManageDeviceFirmware(rb_IP.Checked);
            }
        }
        /// <summary>
        /// Returns true only for a selected device that passes the OEM check and whose AppName
        /// JalvirixLicense reports as a released project. IP mode checks the selected entry and
        /// also rejects an HicpEnabled entry the TCP discovery did not find; USB mode checks entry
        /// 0 from the last port probe and rejects an empty probe result.
        /// </summary>
        private bool CheckSupportedDevice()
        {
            if (lb_devices.SelectedIndex >= 0)
            {
                if (rb_IP.Checked)
                {
                    if (!CheckOEMCompatibility(this._discoveredDevices[lb_devices.SelectedIndex]) || !JalvirixLicense.ProjectInRelease(this._discoveredDevices[lb_devices.SelectedIndex].AppName))
                    {
                        MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_OEM_reject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (!this._discoveredDevices[lb_devices.SelectedIndex].DiscoveredByIP && this._discoveredDevices[lb_devices.SelectedIndex].HicpEnabled)
                    {
                        MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_cannotConnectIP, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
                else
                {
                    if (_discoveredDevices.Count == 0)
                    {
                        MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_unableConnectUnknown + " -2", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (!CheckOEMCompatibility(this._discoveredDevices[0]) || !JalvirixLicense.ProjectInRelease(this._discoveredDevices[0].AppName))
                    {
                        MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_OEM_reject, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }

                // Password entry stays hidden for the transfer; the completion, loss and refusal
                // handlers show it again.
                this.l_pwd.Visible = false;
                this.tb_connectionPwd.Visible = false;

                return true;
            }
            else
            {
                // With nothing selected, the message is owned by the first open application form
                // rather than this one.
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_selectDevice, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// This function creates the device information data grid view
        /// </summary>
        private void CreateDeviceInfoTab()
        {
            // Builds fifteen label rows in a fixed order, each with a dash value.
            // FillDeviceInformationDataGrid passes each row's index to
            // DeviceUtils.ReturnCellValue, so this order must stay in step with that method for
            // each value to land beside its label.
            this.dgv_deviceInfo.Rows.Clear();
            DataGridViewRow nRow = new DataGridViewRow();
            DataGridViewCell cl_des = new DataGridViewTextBoxCell();
            DataGridViewCell cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_gwName;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_serialNumber;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_appName;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_license;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_platform;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_appVersion;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_cfgFileName;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();

            cl_des.Value = QuameTix.Properties.Resources.cell_cfgFileDate;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_macAddress;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_IPAddress;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_netMask;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_gateway;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_dhcp;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_dateTime;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            nRow = new DataGridViewRow();
            cl_des = new DataGridViewTextBoxCell();
            cl_opc = new DataGridViewTextBoxCell();
            cl_des.Value = QuameTix.Properties.Resources.cell_upTime;
            cl_opc.Value = "-";
            nRow.Cells.Add(cl_des);
            nRow.Cells.Add(cl_opc);
            dgv_deviceInfo.Rows.Add(nRow);

            // Leaves no row highlighted after the rebuild.
            this.dgv_deviceInfo.ClearSelection();
        }

        /// <summary>
        /// Method to discover commpatible devices
        /// </summary>
        private void DiscoverTCPDevices()
        {
            // Blocks the UI thread for the discovery window; DoEvents lets the wait cursor paint
            // before the blocking starts.
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            // A new list replaces the old one, so entries from earlier scans, SHICP entries
            // included, are dropped.
            _discoveredDevices = new List<DiscoveredDevice>();

            if (_mComm.Connected) _mComm.Disconnect();

            #region Discover TCP/IP
            // Discovering must be set before Discover starts, since InfoReceived ignores replies
            // while it is false.
            _mComm.Discovering = true; // We are looking for devices

            string defaultPort = "23";
            _mComm.Discover(defaultPort); // We start discovering devices in the port indicated
            // The half-second pause is all the time given before the list is read; the list box is
            // built from whatever _discoveredDevices holds afterwards.
            Thread.Sleep(500);

            // Sorting by GatewayName before filling the list box keeps list box order equal to
            // list order, which the index-based lookups depend on.
            _discoveredDevices = _discoveredDevices.OrderBy(x => x.GatewayName).ToList();

            this.lb_devices.Items.Clear();

            //Order by name
            _discoveredDevices = _discoveredDevices.OrderBy(x => x.GatewayName).ToList();

            foreach (DiscoveredDevice desp in _discoveredDevices)
            {
                this.lb_devices.Items.Add(desp.GatewayName);
            }

            // Discovery is stopped and the link closed, so a later PerformDeviceConnection starts
            // from a closed object.
            _mComm.StopDiscover();
            #endregion
            Cursor.Current = Cursors.Default;

            _mComm.Disconnect();
        }

        /// <summary>
        /// This function discovers SHICP devices either on IP and SERIAL mode
        /// </summary>
        private void DiscoverSHICPDevices()
        {
            // Removing the handler before adding it keeps exactly one subscription although Load
            // and each SHICP-mode refresh call this again. Detection then runs asynchronously and
            // results arrive through SHICPModuleDetected.
            shicpDiscover.LoadSHICP();
            shicpDiscover.ModuleDetected -= this.SHICPModuleDetected;
            shicpDiscover.ModuleDetected += this.SHICPModuleDetected;
            shicpDiscover.DetectSHICPModulesAsync();
        }

        /// <summary>
        /// Callback function when a shich device is detected
        /// </summary>
        private void SHICPModuleDetected(object sender, EventArgs e)
        {
            // Each event walks the whole detectedModules list, so modules handled on earlier
            // events are seen again; the MAC match below turns those repeats into flag updates
            // rather than duplicates. Any exception is logged and ends processing of the remaining
            // modules.
            try
            {
                // Detection events are handled on the UI thread, where the device list is rebuilt.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new EventHandler(SHICPModuleDetected), sender, e);
                    return;
                }
                // SHICP entries belong only to the IP device list.
                if (!rb_IP.Checked)
                {
                    return;
                }
                // we will iterate the driver style list
                foreach (IModule module in shicpDiscover.detectedModules)
                {
                    LorriVia.LorriViaModuleInfo deviceDiscovered = shicpDiscover.GetDiscoveredDeviceInfo(module);
                    //Check if exits this one
                    if (_discoveredDevices.Any(x => x.MacAddress.Replace(":", string.Empty).Equals(deviceDiscovered.Mac.ToString())))
                    {
                        // FindIndex uses the same test as Any, so the index is valid here; a
                        // device already listed with the same MAC is only marked HicpEnabled.
                        int deviceIdx = _discoveredDevices.FindIndex(x => x.MacAddress.Replace(":", string.Empty).Equals(deviceDiscovered.Mac.ToString()));
                        _discoveredDevices[deviceIdx].HicpEnabled = true;
                        continue;
                    }

                    DiscoveredDevice newDevice = new DiscoveredDevice();
                    newDevice.Ip = deviceDiscovered.IpAddress.ToString();
                    newDevice.NetGateway = deviceDiscovered.GatewayIpAddress.ToString();
                    newDevice.NetMask = deviceDiscovered.Netmask.ToString();
                    // Separate the bytes in pairs
                    String pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
                    // Insert colons
                    String replacement = "$1:$2:$3:$4:$5:$6";
                    // Perform the replacement
                    String result = Regex.Replace(deviceDiscovered.Mac.ToString(), pattern, replacement);
                    // Regroups the MAC text into colon pairs, for example A1B2C3D4E5F6 becomes
                    // A1:B2:C3:D4:E5:F6, the form the MAC comparison above and the byte parsing in
                    // the button handlers expect. Text shorter than twelve characters is left
                    // unchanged.
                    newDevice.MacAddress = result;
                    newDevice.Dhcp = deviceDiscovered.IsDHCP.ToString();
                    newDevice.Platform = "-";
                    // DiscoveredByIP false marks an entry found only by SHICP; since it is also
                    // HicpEnabled, CheckSupportedDevice refuses to connect to it over IP.
                    newDevice.DiscoveredByIP = false;

                    if (deviceDiscovered.Description != null && deviceDiscovered.Description != "")
                    {
                        //Discovered devices
                        string[] ifInROm = deviceDiscovered.Description.Split(new string[] { "\u0001" }, StringSplitOptions.None);
                        // The description must split on the U+0001 character into exactly three
                        // parts, application name, alias and serial number; any other count, or an
                        // empty description, leaves the module unlisted.
                        if (ifInROm.Length == 3)
                        {
                            //appName
                            newDevice.AppName = ifInROm[0];
                            //alias
                            newDevice.GatewayName = ifInROm[1];
                            newDevice.SerialNumber = ifInROm[2];
                            newDevice.HicpEnabled = true;

                            //Add to Device
                            _discoveredDevices.Add(newDevice);

                            //Add to Gui
                            AddNewDiscoverDeviceSHICP(newDevice);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error searching for SHICP devices. ", ex);
            }
        }

        private delegate void AddNewDiscoverDeviceSHICPCallback(DiscoveredDevice newDevice);
        /// <summary>
        /// Thread Safe Add device to Listview  method
        /// </summary>
        /// <param name="newDevice"></param>
        private void AddNewDiscoverDeviceSHICP(DiscoveredDevice newDevice)
        {
            // Marshals to the UI thread when needed; appending keeps the list box in step with
            // _discoveredDevices, which received the same device just before.
            if (this.lb_devices.InvokeRequired)
            {
                AddNewDiscoverDeviceSHICPCallback _cb = new AddNewDiscoverDeviceSHICPCallback(AddNewDiscoverDeviceSHICP);
                this.Invoke(_cb, new object[] { newDevice });
            }
            else
            {
                this.lb_devices.Items.Add(newDevice.GatewayName);
            }
        }

        /// <summary>
        /// Probes one serial port for device information. The list is emptied first, so only what
        /// arrives during the one-second wait is shown. USED names the port in the message, UNKNOWN
        /// adds a -1 suffix and other codes show nothing; the wait and grid update run even after a
        /// failed probe.
        /// </summary>
        private void GetInfoOnThisComPort(string comPort)
        {
            _discoveredDevices = new List<DiscoveredDevice>();
            // Test by initializing port
            if (this._mComm.Connected) this._mComm.Disconnect();
            COMPortError errPort;

            if (!this._mComm.GetComPortInformation(comPort, out errPort))
            {
                string portErr = null;
                switch (errPort)
                {
                    case COMPortError.USED:
                        // Show error
                        portErr = string.Format(QuameTix.Properties.Resources.message_portCheckUsed, comPort);
                        break;
                    case COMPortError.UNKNOWN:
                        portErr = QuameTix.Properties.Resources.message_unableConnectUnknown + " -1";
                        break;
                    default:
                        break;
                }
                // A message appears only when an error text was chosen and some form is open.
                if (!string.IsNullOrEmpty(portErr) && System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    MetroFramework.MetroMessageBox.Show(this, portErr, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

            Cursor.Current = Cursors.WaitCursor;

            // Blocks the UI thread for one second before the port is closed and the list is read.
            Thread.Sleep(1000);

            this._mComm.Disconnect();

            if (_discoveredDevices.Count > 0)
            {
                // This is because we only check one device on this port
                DiscoveredDevice d = _discoveredDevices[0];
                FillDeviceInformationDataGrid(d);
            }
            else
            {
                FillDeviceInformationDataGridWithDefault();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Resets only the value column; the labels from CreateDeviceInfoTab stay.
        /// </summary>
        private void FillDeviceInformationDataGridWithDefault()
        {
            for (int i = 0; i < dgv_deviceInfo.Rows.Count; i++)
            {
                dgv_deviceInfo.Rows[i].Cells[1].Value = "-";
            }
            dgv_deviceInfo.ClearSelection();
        }

        //This function will load all information about the device
        private void LoadDeviceInformation(int selectedIndex)
        {
            // Get the device
            DiscoveredDevice d = this._discoveredDevices[selectedIndex];
            // The index must be a valid list position; in IP mode it is the list box selection,
            // relying on the shared ordering.
            FillDeviceInformationDataGrid(d);
        }

        /// <summary>
        /// This function fills the device information grid using a discovered device
        /// </summary>
        /// <param name="device"></param>
        private void FillDeviceInformationDataGrid(DiscoveredDevice device)
        {
            // Each row's own index selects its value from DeviceUtils.ReturnCellValue, matching
            // the row order built by CreateDeviceInfoTab.
            for (int i = 0; i < this.dgv_deviceInfo.Rows.Count; i++)
            {
                this.dgv_deviceInfo.Rows[i].Cells[1].Value = DeviceUtils.ReturnCellValue(this.dgv_deviceInfo.Rows[i].Index, device);
            }
            this.dgv_deviceInfo.ClearSelection();
        }

        /// <summary>
        /// Method to add the discovered COM ports to the GUI
        /// </summary>
        private void AddCOMPorts()
        {
            // Lists port names from V6CommObject.DiscoverSerialPorts; DiscoverDevices has already
            // cleared the list box.
            string[] comPorts = V6CommObject.DiscoverSerialPorts(true);
            foreach (string port in comPorts)
            {
                lb_devices.Items.Add(port);
            }
        }

        /// <summary>
        /// Method to check the OEM compatibility
        /// </summary>
        /// <param name="discoveredDevice">Device to be checked</param>
        /// <returns>Whether is supported or not</returns>
        private bool CheckOEMCompatibility(DiscoveredDevice discoveredDevice)
        {
            // Maps the device's AppName to a company id through JalvirixLicense and asks
            // JalvirixOem whether that id is supported.
            if (JalvirixOem.SupportedAppName(JalvirixLicense.GetCompIdFromAppName(discoveredDevice.AppName)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This function performs the complete configuration receive process
        /// </summary>
        /// <returns></returns>
        private void ReceiveComplete(bool isIP)
        {
            // Connects, prepares the progress bar and starts the reception; the outcome arrives
            // through CompleteReceivedOK or CompleteReceivedNOK. If the connection fails nothing
            // more happens, as PerformDeviceConnection has either shown a message or timed out
            // without one.
            ConnMode ConMode = isIP ? ConnMode.IP : ConnMode.USB;
            if (PerformDeviceConnection(ConMode))
            {
                // The expected size seeds both the bar maximum and the percentage denominator
                // before any progress report arrives.
                pb_transferXBL.Maximum = _mComm.totalReceptionBytes;

                totalBytesRec = _mComm.totalReceptionBytes;

                pb_transferXBL.Value = 0;
                // Each progress report advances the bar by 1024.
                pb_transferXBL.Step = 1024;

                l_percentSent.Text = "0 %";
                pb_transferXBL.Visible = true;
                l_receivingProject.Visible = true;
                l_percentSent.Visible = true;

                // Detaching before attaching keeps one subscription per event across repeated
                // downloads, so each completion is handled once; delegates to the same method on
                // the same instance compare equal, so the removal finds the earlier one.
                _mComm.CompleteReceivedOK -= new EventHandler(CompleteReceivedOK);
                _mComm.CompleteReceivedNOK -= new EventHandler(CompleteReceivedNOK);

                //Event fot a successful complete reception
                _mComm.CompleteReceivedOK += new EventHandler(CompleteReceivedOK);
                _mComm.CompleteReceivedNOK += new EventHandler(CompleteReceivedNOK);

                pb_transferXBL.Maximum = _mComm.totalReceptionBytes;

                _mComm.ReceiveCMPLTFile();
            }
        }

        /// <summary>
        /// This function performs the device firmware management process
        /// </summary>
        /// <returns></returns>
        private void ManageDeviceFirmware(bool isIP)
        {
            // Connects the same way as a project download, then hands the open comm object and
            // chosen device to frmFirmware as a modal dialog. The link is closed after the dialog
            // whatever its result.
            ConnMode ConMode = isIP ? ConnMode.IP : ConnMode.USB;
            if (PerformDeviceConnection(ConMode))
            {
                // IP uses the selected entry; USB uses entry 0 from the last port probe, as
                // CheckSupportedDevice did.
                DiscoveredDevice selectedDev = isIP ? _discoveredDevices[lb_devices.SelectedIndex] : _discoveredDevices[0];
                using (frmFirmware f = new frmFirmware(_mComm, selectedDev, "", true, false, null, null))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowDialog(this);
                    if (f.DialogResult == DialogResult.OK)
                    {
                        MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.transfer_complete, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    this._mComm.Disconnect();
                }
            }
        }

        /// <summary>
        /// Method to connect to a device, internal use only
        /// </summary>
        /// <param name="connectionMode">Connection mode: TCPIP/COM</param>
        private bool PerformDeviceConnection(ConnMode connectionMode)
        {
            // Records the device index that CompleteReceivedOK reads later, then opens TCP on port
            // 23 with the password box text, or a serial link to the selected port. Only UNKNOWN,
            // and for serial also UNAUTOHORIZED, stop here with a message; any other result goes
            // on to wait for Connected.
            if (rb_IP.Checked)
            {
                connectedDevIdx = this.lb_devices.SelectedIndex;
            }
            else
            {
                connectedDevIdx = 0;
            }

            //INIT CONNECTION
            ConnectionError connRet;
            if (connectionMode == ConnMode.IP)
            {
                connRet = this._mComm.ConnectIPTCP(this._discoveredDevices[connectedDevIdx].Ip, 23, this.tb_connectionPwd.Password, out string errorMsg);
                if (connRet == ConnectionError.UNKNOWN)
                {
                    SessionLog.WriteError(errorMsg);
                    MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_unableConnectUnknown + " -2", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else //Is COM
            {
                string serialPort = this.lb_devices.SelectedItem.ToString();
                connRet = this._mComm.ConnectSerial(serialPort, out string errorMsg);
                if (connRet == ConnectionError.UNKNOWN)
                {
                    SessionLog.WriteError(errorMsg);
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_portConnFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                else if (connRet == ConnectionError.UNAUTOHORIZED)
                {
                    // UNAUTOHORIZED on a serial port is reported with the same port-in-use text as
                    // the probe.
                    MetroFramework.MetroMessageBox.Show(this, string.Format(QuameTix.Properties.Resources.message_portCheckUsed, serialPort), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            //Wait connection
            int intentos = 0;
            // Polls Connected up to 30 times at 100 ms, about three seconds, on the calling
            // thread; a device still not connected then yields false with no message.
            while (!this._mComm.Connected && intentos < 30)
            {
                Thread.Sleep(100);
                intentos++;
            }

            if (!this._mComm.Connected)
            {
                return false;
            }
            return true;
        }

        private void b_editConfigIpSettings_Click(object sender, EventArgs e)
        {
            // Opens the IP settings dialog for the selected device. On OK the new settings go over
            // SHICP to the device's MAC, then the code waits one second, stops the scan, waits
            // another second and rediscovers. The MAC text must be colon-separated hex pairs, or
            // Convert.ToByte throws.
            if (lb_devices.SelectedIndex >= 0)
            {
                using (Forms.frmConfigIpSettings myForm = new Forms.frmConfigIpSettings(this._discoveredDevices[lb_devices.SelectedIndex]))
                {
                    myForm.StartPosition = FormStartPosition.CenterParent;
                    myForm.ShowDialog(this);
                    if (myForm.DialogResult == DialogResult.OK)
                    {
                        //Send SHICP data
                        byte[] mac = this._discoveredDevices[lb_devices.SelectedIndex].MacAddress.Split(':').Select(x => Convert.ToByte(x, 16)).ToArray();
                        shicpDiscover.SendDeviceUpdate(myForm.IpAddress, myForm.Netmask, myForm.GatewayIpAddress, myForm.IsDHCP, new PhysicalAddress(mac), myForm.Password);
                        System.Threading.Thread.Sleep(1000);
                        shicpDiscover.StopScan();
                        //Wait 1 sec
                        System.Threading.Thread.Sleep(1000);

                        //Restart Device Discovery
                        this.DiscoverDevices(rb_IP.Checked);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any device, so in the selection handler HicpEnabled alone decides whether the
        /// SHICP buttons may show.
        /// </summary>
        private bool SuportSHICP(DiscoveredDevice selectedItem)
        {
            return true;
        }

        internal void SetFormMode(bool updateFirmware, bool shicpMode = false)
        {
            // Sets _shicpMode from its argument, which defaults to false. Outside SHICP mode USB
            // and the password entry show, and exactly one of the project and firmware buttons
            // does, chosen by updateFirmware; in SHICP mode both are hidden and IP is selected.
            this._shicpMode = shicpMode;

            if (!shicpMode)
            {
                this.rb_USB.Visible = true;
            }
            else
            {
                this.rb_USB.Visible = false;
            }

            if (!shicpMode)
            {
                this.tb_connectionPwd.Visible = true;
                this.l_pwd.Visible = true;
            }
            else
            {
                this.tb_connectionPwd.Visible = false;
                this.l_pwd.Visible = false;
            }

            if (!shicpMode)
            {

                if (updateFirmware)
                {
                    this.b_getProject.Visible = false;
                    this.b_updateFw.Visible = true;
                    this.b_editConfigIpSettings.Visible = false;
                    this.b_identifySHICP.Visible = false;

                }
                else
                {
                    this.b_getProject.Visible = true;
                    this.b_updateFw.Visible = false;
                    this.b_editConfigIpSettings.Visible = false;
                    this.b_identifySHICP.Visible = false;
                }
            }
            else
            {
                this.b_getProject.Visible = !shicpMode;
                this.b_updateFw.Visible = !shicpMode;
                // Checked raises CheckedChanged only when the value changes, so this rediscovers
                // only if IP was not already selected.
                this.rb_IP.Checked = true;
            }
        }

        internal void SetSHICPMode(bool shicpMode)
        {
            // Changes only visibility and leaves _shicpMode alone; the second constructor sets the
            // field just before calling this.
            this.b_getProject.Visible = !shicpMode;
            this.b_updateFw.Visible = !shicpMode;
            this.rb_USB.Visible = !shicpMode;
            this.tb_connectionPwd.Visible = !shicpMode;
            this.l_pwd.Visible = !shicpMode;
        }

        private void b_identifySHICP_Click(object sender, EventArgs e)
        {
            // Asks for a password, then makes the selected device identify itself over SHICP if
            // the helper reports it can, otherwise shows a not-supported message. The MAC text
            // must parse as colon-separated hex pairs.
            if (lb_devices.SelectedIndex >= 0)
            {
                PhysicalAddress mac = new PhysicalAddress(this._discoveredDevices[lb_devices.SelectedIndex].MacAddress.Split(':').Select(x => Convert.ToByte(x, 16)).ToArray());

                using (QuameTix.Forms.Security.frmEnterPassword myPassForm = new QuameTix.Forms.Security.frmEnterPassword())
                {
                    myPassForm.StartPosition = FormStartPosition.CenterParent;
                    myPassForm.ShowDialog();
                    if (myPassForm.DialogResult == DialogResult.OK)
                    {
                        //check first if the device supports being identified
                        #region OEM DRIVER
                        if (shicpDiscover.IsWinkable(mac))
                        {
                            shicpDiscover.SendWink(mac, myPassForm.Password);
                        }
                        else //Cannot identify
                        {
                            MetroFramework.MetroMessageBox.Show(this, QuameTix.Forms.Resources.message_winkNotSupported, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        #endregion
                    }
                }
            }
        }

        public void StopShicp()
        {
            // Lets an owner stop a running SHICP scan; does nothing once the scan has finished.
            if (this.shicpDiscover != null && shicpDiscover.ScannedFinished == false)
            {
                this.shicpDiscover.StopScan();
            }
        }
    }
}
