/*
 * Shows the connected device's firmware details next to those of a chosen firmware or licence
 * file, then sends that file through the shared comm object. A file comes from the constructor
 * path, the browse dialog or a server download. Each format is parsed from fixed byte offsets into
 * a DiscoveredDevice kept in _infoFirmware, and Send is enabled only after a good parse; 700
 * Series devices also need CheckCompatibility to pass. The comm object raises progress, success
 * and failure events off the UI thread, so every UI change goes through the Invoke helpers. With
 * IsSwaping set, the form also reads device messages and waits for the update to finish (30 s, or
 * 60 s over IP) before closing; closing always detaches the comm events and cancels any
 * transmission.
 */
using QuameTix;
using QuameTix.Common_classes.Enums.Errors;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Forms;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SelroTor;
using QuameTix.Forms.Modals;

namespace QuameTix {
	public class frmFirmware: MetroFramework.Forms.MetroForm {
		#region Constants & Private members declaration

		/// <summary>
		/// Upper size limits handed to the FileUtils validators: 2,097,152 bytes for V6 firmware,
		/// 4,194,304 for 700 Series firmware, 1,048,576 for IN485UNI001I000 and 4,194,304 for the
		/// two later ISIR app names.
		/// </summary>
		private const int MAX_FW_SIZE = 2 * 1024 * 1024;
		private const int MAX_FW_SIZE_RT = 4 * 1024 * 1024;
		private const int MAX_FW_SIZE_ISIR = 1 * 1024 * 1024;
		private const int MAX_FW_SIZE_ISIR_4TH_GEN = 4 * 1024 * 1024;

		/// <summary>
		/// Compared with == against Path.GetExtension, which keeps the leading dot, so the match is
		/// exact and case-sensitive: "fw.LIC" is not treated as a licence.
		/// </summary>
		private const string LICENCE_EXTENSION = ".lic";

		/// <summary>
		/// Licence caps: 256 bytes for V6 through IsValidLicenseFile, and 128 for the 700 Series,
		/// where the same cap is also passed to the firmware-file check.
		/// </summary>
		private const int MAX_LIC_SIZE = 256;
		private const int MAX_LIC_SIZE_RT = 128;
		/// <summary>
		/// Comm object supplied by the caller and used from the UI thread, the comm event threads
		/// and the wait thread; its three transfer events are attached in the constructor and
		/// detached in FormClosing.
		/// </summary>
		private SelroTor.V6CommObject _mComm;
		/// <summary>
		/// A fresh server helper for each form. Its CancelFWUpdate flag is shared by the send
		/// prompt, the two FirmwareAvailable handlers and the check-update click.
		/// </summary>
		private JalvirixServer _mServer;
		private string _filepath;
		[DefaultValue(true)]
		private bool _btnenabled;
		/// <summary>
		/// Only when this is true and a device is known is a successful send reported to analytics.
		/// </summary>
		private bool _markInAnalytics;
		
		/// <summary>
		/// The device as it is now (left column of labels), which the loaders also change by
		/// setting Platform in BL mode.
		/// </summary>
		DiscoveredDevice _infoDevice;
		/// <summary>
		/// The result of parsing the selected file; each load replaces it, and InfoReceived and
		/// CheckCompatibility compare it against _infoDevice.
		/// </summary>
		DiscoveredDevice _infoFirmware;

		/// <summary>
		/// File length taken in SendFirmware; progress reports are clamped to it and compared with
		/// it to detect the end of the transfer.
		/// </summary>
		int totalBytesFirm;
		/// <summary>
		/// The path that Send uses; set by Load, by browsing and by every successful
		/// LoadFirmwareInfo.
		/// </summary>
		string updateFileName;

		GwManager _gwManager;
		/// <summary>
		/// Set to true when Send is clicked or when CloseForm disconnects; this class never clears
		/// it.
		/// </summary>
		public bool NeedDisconnect { get; set; }
		/// <summary>
		/// Must be set before the form loads: Load reads it to subscribe InfoReceived, and the
		/// success handler reads it to choose between waiting and closing at once.
		/// </summary>
		public bool IsSwaping { get; set; }

		// Variables for wait FW update
		private bool fwUpdateStarted = false;
		/// <summary>
		/// Written by InfoReceived on the comm thread and read by the WaitFwUpdate loop; a true
		/// value ends that loop early.
		/// </summary>
		private bool fwUpdateDone = false;
		/// <summary>
		/// Set true by a FWUPDATE:DONE line, by an INFO:END from the same serial number with the
		/// new app id, or by a successful USB reconnect; a failed reconnect sets it false.
		/// </summary>
		public bool FwUpdateSucces { get; set; }
		/// <summary>
		/// Combined with a USB connection, makes the success path reconnect on the same serial port
		/// instead of starting the wait thread.
		/// </summary>
		public bool IsRtAir { get; set; }
		/// <summary>
		/// Wait limits in milliseconds. WaitFwUpdate polls every 100 ms, so they give 300 polls for
		/// non-IP links and 600 for IP.
		/// </summary>
		private const int TIMEOUT_FW_UPDATE_COM = 30000;
		private const int TIMEOUT_FW_UPDATE_IP = 60000;
		/// <summary>
		/// Runs WaitFwUpdate and is started only from FirwareSendSuccess.
		/// </summary>
		Thread waitFwUpdate;

		/// <summary>
		/// Optional; when given and the file is firmware rather than a licence, CheckCompatibility
		/// applies the project licence rules.
		/// </summary>
		IntesisProject _mProject;

		protected internal System.ComponentModel.IContainer components;
		private TransparentPanel p_firmware;
		protected internal MetroFramework.Components.MetroToolTip tt_firmware;
		protected internal System.Windows.Forms.Panel p_progress;
		protected internal System.Windows.Forms.Panel panel4;
		private JalvirixButton b_browseFirmware;
		private MetroFramework.Controls.MetroProgressBar pb_transferFIRM;
		private JalvirixButton b_sendFirmware;
		private JalvirixLabel l_transfering;
		private JalvirixButton b_close;
		private JalvirixLabel l_bytesSent;
		private JalvirixButton b_checkFirmwareUpdate;
		private JalvirixLabel l_currentVersion;
		private JalvirixLabel l_currentLicense;
		private JalvirixLabel l_currentModel;
		private JalvirixLabel label3;
		private JalvirixLabel label2;
		private JalvirixLabel l_modelName;
		private JalvirixLabel l_newVersion;
		private JalvirixLabel l_newLicense;
		private JalvirixLabel l_newModel;
		private JalvirixLabel label7;
		private JalvirixLabel label8;
		private JalvirixLabel l_modelNameUpdate;
		private JalvirixLabel l_newFilename;
		private JalvirixLabel label6;
		private JalvirixLabel l_currentName;
		private JalvirixLabel label4;
		private JalvirixLabel label10;
		private JalvirixLabel label5;
		private JalvirixLabel l_infoConnected;

		#endregion Constants & Private members declaration

		#region Threads messages

		/// <summary>
		/// Each helper below follows one pattern: off the UI thread it calls itself again through
		/// its delegate with Invoke, which blocks the caller until the UI thread has run it; on the
		/// UI thread it changes the control directly. The comm event handlers depend on this to
		/// touch controls safely.
		/// </summary>
		private delegate void SetControlPropertiesCallback(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible);

		/// <summary>
		/// Method to Invoke the control properties in a different thread.
		/// </summary>
		private void SetControlProperties(Control ctrl, System.Drawing.Color backColor, bool enabled, bool visible) {
			if (ctrl.InvokeRequired) {
				SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
				this.Invoke(d, new object[] { ctrl, backColor, enabled, visible });
			} else {
				ctrl.BackColor = backColor;
				ctrl.Enabled = enabled;
				ctrl.Visible = visible;
			}
		}

		private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

		/// <summary>
		/// Method to Invoke the Progressbar increment in a different thread.
		/// </summary>

		public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb) {
			if (pb.InvokeRequired) {
				IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
				this.Invoke(d, new object[] { pb });
			} else {
				pb.ProgressBarStyle = ProgressBarStyle.Continuous;
				// Advances by the bar's current Step, which SendFirmware sets to 1024, and
				// switches the style back from marquee to continuous on the first call.
				pb.Increment(pb.Step);
				pb.Update();
			}
		}

		private delegate void StartMarqueeProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);

		/// <summary>
		/// Method to Invoke the Progressbar marquee in a different thread.
		/// </summary>

		public void StartMarqueeProgressBar(MetroFramework.Controls.MetroProgressBar pb) {
			if (pb.InvokeRequired) {
				StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
				this.Invoke(d, new object[] { pb });
			} else {
				// Besides the argument, this always sets pb_transferFIRM to value 20 with a 300 ms
				// marquee; it is used once every byte is out while the device is still checking
				// the file.
				pb.ProgressBarStyle = ProgressBarStyle.Marquee;
				pb_transferFIRM.Value = 20;
				pb_transferFIRM.ProgressBarStyle = ProgressBarStyle.Marquee;
				pb_transferFIRM.MarqueeAnimationSpeed = 300;
				pb_transferFIRM.Enabled = true;
				pb.Update();
			}
		}

		private delegate void SetTextInLabelCallback(System.Windows.Forms.Label l, string text);

		/// <summary>
		/// Method to Invoke the Text of a Label in a different thread.
		/// </summary>
		/// <param name="l">The label to set.</param>
		/// <param name="text">The text to display.</param>

		private void SetTextInLabel(System.Windows.Forms.Label l, string text) {
			if (l.InvokeRequired) {
				SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
				this.Invoke(d, new object[] { l, text });
			} else {
				// Update forces a repaint now, because the message loop may be busy during a
				// transfer.
				l.Text = text;
				l.Update();
			}
		}


		private delegate void SetProgressBarValueCallback(MetroFramework.Controls.MetroProgressBar pb, int value);

		/// <summary>
		/// Method to Invoke the Value of the Progressbar in a different thread.
		/// </summary>
		/// <param name="pb">The progrss bar to seti.</param>
		/// <param name="value">The relative value to display in the Progressbar.</param>

		private void SetProgressBarValue(MetroFramework.Controls.MetroProgressBar pb, int value) {
			if (pb.InvokeRequired) {
				SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
				this.Invoke(d, new object[] { pb, value });
			} else {
				// The value is also written to l_bytesSent as a percentage, so callers pass 0..100
				// on the bar that PrepareScanProgressBar set up; for example 45 shows "45 %".
				pb.ProgressBarStyle = ProgressBarStyle.Continuous;
				pb.Value = value;
				l_bytesSent.Text = value.ToString() + " %";
				pb.Update();
				l_bytesSent.Update();
			}
		}

		private delegate void SetProgressBarParametersCallback(MetroFramework.Controls.MetroProgressBar bar, int initialValue, int maximum, int step);


		/// <summary>
		/// Method to Invoke the Value of the Progressbar in a different thread.
		/// </summary>
		/// <param name="pb">The progress Bar to set.</param>
		/// <param name="initialValue">The intial Value for the progreess bar i.e Step.Zero (0).</param>
		/// <param name="maximum">The maximum or total value of the progess bar.</param>
		/// <param name="step">The step-value to increase the progress bar.</param>
		/// 
		private void SetProgressBarParameters(MetroFramework.Controls.MetroProgressBar pb, int initialValue, int maximum, int step) {
			if (pb.InvokeRequired) {
				SetProgressBarParametersCallback d = new SetProgressBarParametersCallback(SetProgressBarParameters);
				this.Invoke(d, new object[] { pb, initialValue, maximum, step });
			} else {
				pb.ProgressBarStyle = ProgressBarStyle.Continuous;
				// Resets the bar and the label to "0 %" before any device progress arrives.
				pb.Value = initialValue;
				pb.Maximum = maximum;
				pb.Step = step;
				l_bytesSent.Text = "0 %";
				pb.Update();
				l_bytesSent.Update();
			}
		}

		#endregion Threads messages

		#region constructor
		/// <summary>
		/// The -= before each += keeps a single subscription even if the comm object already has
		/// this handler attached, because removing a handler that is not attached does nothing.
		/// </summary>
		public frmFirmware(SelroTor.V6CommObject mComm, DiscoveredDevice device, string filePath = "", bool btnEnabled = true, bool markInAnalytics = false, GwManager gwManager = null, IntesisProject mProject = null) {
			InitializeComponent();
			// Owner is the main form, so the dialog stays above it.
			this.Owner = Program.GetMainForm(null);

			_mServer = new JalvirixServer();
			_markInAnalytics = markInAnalytics;
			_mComm = mComm;
			_infoDevice = device;
			_filepath = filePath;
			_btnenabled = btnEnabled;
			_gwManager = gwManager;
			_mProject = mProject;

			_mServer.FirmwareAvailable += FirmwareAvailable;
			_mServer.FirmwareAvailableS700 += FirmwareAvailableS700;

			_mComm.IncrementSendFirmware -= UpdateFirmwarePorgressBar;
			_mComm.IncrementSendFirmware += UpdateFirmwarePorgressBar;

			_mComm.FirmwareSentOK -= FirwareSendSuccess;
			_mComm.FirmwareSentOK += FirwareSendSuccess;

			_mComm.FirmwareSentNOK -= FirwareSendFailed;
			_mComm.FirmwareSentNOK += FirwareSendFailed;

			this.Icon = Properties.Resources.EvteLin_W_backgrownd;
			JalvirixAnalytics.TrackScreen(this.Name);
		}
		/// <summary>
		/// Runs after the constructor, so IsSwaping and the other properties set by the caller are
		/// visible here.
		/// </summary>
		private void frmFirmware_Load(object sender, EventArgs e) {
			TabOrderManager tom = new TabOrderManager(this);
			tom.SetTabOrder();
			SetCustomTooltips();

			// Device messages are read only during a swap; CloseForm and b_close_Click remove this
			// subscription again.
			if (IsSwaping) {
				_mComm.NewCommMessage -= InfoReceived;
				_mComm.NewCommMessage += InfoReceived;
			}

			// The current-device column is filled only when a live connection exists; otherwise
			// the labels keep their designer text.
			if (_mComm != null && _mComm.Connected) {
				l_infoConnected.Visible = false;
				if (_infoDevice != null) {
					l_currentName.Text = _infoDevice.GatewayName;

					l_currentModel.Text = _infoDevice.AppName;

					string currentLicense = JalvirixLicense.GetLicenseString(_infoDevice.AppLicense, _infoDevice.AppId);
					l_currentLicense.Text = currentLicense;

					l_currentVersion.Text = _infoDevice.AppVersion;

					if (VersioningUtils.IsValidFwRcVersion(_infoDevice.RcVersion)) {
						l_currentVersion.Text = l_currentVersion.Text + " RC" + _infoDevice.RcVersion;
					}
				}
				// The check-update button stays only for app names that JalvirixLicense reports as
				// supporting the update API; it is enabled when OEM updates are available and the
				// link is up, and shown according to the OEM setting.
				if (_infoDevice != null && JalvirixLicense.UpdateFwApiAvailable(_infoDevice.AppName)) {
					if (JalvirixOem.UpdateAvailable) {
						b_checkFirmwareUpdate.Enabled = true;
					}
					b_checkFirmwareUpdate.Enabled = JalvirixOem.UpdateAvailable && (_mComm != null && _mComm.Connected);
					b_checkFirmwareUpdate.Visible = JalvirixOem.CheckUpdatesAvailable;
				} else {
					b_checkFirmwareUpdate.Visible = false;
				}
			} else {
				b_checkFirmwareUpdate.Enabled = false;
				b_checkFirmwareUpdate.Visible = JalvirixOem.CheckUpdatesAvailable;
			}
			// Applied last, so it overrides every earlier visibility choice for these two buttons.
			if (!_btnenabled) {
				b_browseFirmware.Visible = false;
				b_checkFirmwareUpdate.Visible = false;
			}

			// A path given to the constructor is parsed at once, so Send can be enabled without
			// browsing.
			if (!String.IsNullOrEmpty(_filepath)) {
				LoadFirmwareInfo(_filepath);
				updateFileName = _filepath;
			}
		}

		private void SetCustomTooltips() {
			tt_firmware.SetToolTip(this.b_browseFirmware, Properties.Resources.tooltip_b_browseFirmware);
			tt_firmware.SetToolTip(this.b_checkFirmwareUpdate, Properties.Resources.tooltip_b_checkFirmwareUpdate);
			tt_firmware.SetToolTip(this.b_sendFirmware, Properties.Resources.tooltip_b_sendFirmware);
			tt_firmware.SetToolTip(this.b_close, Properties.Resources.tooltip_b_cancel);
		}
		#endregion constructor

		/// <summary>
		/// The sender's ToString is the raw message, which may hold several CRLF-separated lines. A
		/// message with INFO:END is parsed whole as a device announcement; only one with the same
		/// serial number as _infoDevice ends the wait, and a success also needs its AppId to equal
		/// the app id of the loaded firmware.
		/// </summary>
		private void InfoReceived(Object s, EventArgs e) {
			try {
				string line = s.ToString();
				string[] lines = System.Text.RegularExpressions.Regex.Split(line, "\r\n");
				if (line.Contains("INFO:END")) {
					DiscoveredDevice _discDev = new DiscoveredDevice(line);
					if (_discDev.SerialNumber == _infoDevice.SerialNumber) {
						fwUpdateDone = true;
						if (_infoFirmware.AppId == _discDev.AppId) {
							FwUpdateSucces = true;
						}
					}
				}
				// The order matters: the progress test comes before the START test, so the START
				// line itself is never parsed as a number. Later FWUPDATE lines feed the bar until
				// 100 clears fwUpdateStarted, after which DONE or ERR lines are honoured. An
				// exception logs the error and drops the rest of the message.
				foreach (string l in lines) {
					if (fwUpdateStarted && l.Contains("FWUPDATE")) {
						UpdateScanProgressBar(l);
					}
					if (!fwUpdateStarted && l.Contains("FWUPDATE:START")) {
						fwUpdateStarted = true;
						fwUpdateDone = false;
						PrepareScanProgressBar(0, 100, 1);
					}
					if (!fwUpdateStarted && !fwUpdateDone && l.Contains("FWUPDATE:DONE")) {
						fwUpdateStarted = false;
						fwUpdateDone = true;
						FwUpdateSucces = true;
					}
					if (!fwUpdateStarted && l.Contains("FWUPDATE:ERR")) {
						fwUpdateStarted = false;
						fwUpdateDone = true;
					}
				}
			} catch (Exception err) {
				SessionLog.WriteError("Error InfoReceived from frmFirmware: ", err);
			}
		}

		/// <summary>
		/// Sets up a 0..100 bar with step 1 for the percentages sent by the device.
		/// </summary>
		private void PrepareScanProgressBar(int initialValue, int maximum, int step) {

			// Prepare progress bar Firmware Loading
			SetControlProperties(l_bytesSent, l_bytesSent.BackColor, true, true);
			SetTextInLabel(l_transfering, QuameTix.Properties.Resources.initializing_process);
			SetTextInLabel(l_bytesSent, QuameTix.Properties.Resources.initializing_process);
			SetProgressBarParameters(pb_transferFIRM, initialValue, maximum, step);
		}

		private void UpdateScanProgressBar(string line) {
			// Takes the text after the first colon and drops its last character: "FWUPDATE:45%"
			// gives "45%", then 45.
			string prg = line.Split(new char[] { ':' })[1];
			int prgInt = Convert.ToInt32(prg.Substring(0, prg.Length - 1));
			SetProgressBarValue(pb_transferFIRM, prgInt);
			// Reaching 100 clears the started flag, which InfoReceived needs before it will accept
			// DONE or ERR.
			if (prgInt == 100) {
				fwUpdateStarted = false;
			}

		}

		private void CommLossConnection(object sender, EventArgs e) {
			try {
				string message = sender.ToString();
				if (message != "") {
					this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
				}

				if (_mComm != null) {
					_mComm.Disconnect();
				}
			} catch (Exception ex) {
				SessionLog.WriteError(ex);
			}
		}

		/// <summary>
		/// Writes the connection details and the parsed firmware info to the session log, then
		/// either closes at once or, during a swap, waits for the device to come back.
		/// </summary>
		private void FirwareSendSuccess(object sender, EventArgs e) {
			if (_infoDevice != null && _markInAnalytics) {
				JalvirixAnalytics.TrackAction(_infoDevice.SerialNumber, "FW Updated", true);
			}
			List<string> devInfo = new List<string>();
			if (_mComm != null) {
				devInfo.Add("AddressIP: " + _mComm.addressIP);
				devInfo.Add("Mode: " + (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP ? "IP" : "USB"));
			}
			devInfo.AddRange(SessionLog.GetDeviceInfo(_infoFirmware));
			SessionLog.WriteAction(ActionKinds.Send, ActionTypes.Firmware, devInfo.ToArray());
			if (IsSwaping) {
				// Hides the byte counter and shows the initializing text while the device installs
				// the image.
				SetControlProperties(l_bytesSent, l_bytesSent.BackColor, true, false);
				SetTextInLabel(l_transfering, QuameTix.Properties.Resources.initializing_process);
				// USB with an RT Air reconnects synchronously on the same port; the result decides
				// FwUpdateSucces, and on success a 200 ms pause comes before Reconnected is
				// cleared.
				if (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.USB && IsRtAir) {
					if (!_mComm.Reconnect(_mComm.portSerial)) {
						this.fwUpdateDone = true;
						this.FwUpdateSucces = false;
					} else {
						this.fwUpdateDone = true;
						this.FwUpdateSucces = true;
						Thread.Sleep(200);
						_mComm.Reconnected = false;
					}
					this.CloseForm();
				} else {
					// Other links wait on a separate thread so this event handler returns while
					// the device restarts.
					waitFwUpdate = new Thread(new ThreadStart(this.WaitFwUpdate));
					waitFwUpdate.Start();
				}
			} else {
				this.CloseForm();
			}
		}

		/// <summary>
		/// Polls until InfoReceived marks the update done or the timeout runs out, then closes the
		/// form. In IP mode the open connection is dropped first and the limit doubles to 60 s.
		/// </summary>
		private void WaitFwUpdate() {
			int count = 0;
			int timeOut = TIMEOUT_FW_UPDATE_COM;

			// If IP mode, need to close the connection and connect again
			if (_mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP) {
				if (_mComm.Connected) {
					_mComm.Disconnect();
				}
				Thread.Sleep(100);
				timeOut = TIMEOUT_FW_UPDATE_IP;
			}

			// Each pass stands for about 100 ms. In IP mode, every 50 passes a 500 ms discovery is
			// run and count gains 5 extra to cover it; for example count 50 becomes 55, and the
			// next discovery is at 100.
			while (!fwUpdateDone && count < (timeOut / 100)) {
				try {
					if (Thread.CurrentThread.IsAlive && Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Running) {
						Thread.Sleep(100);
					}
					count++;
					if (count % 50 == 0 && _mComm.ConnectionMode == SelroTor.Enums.ConnMode.IP) {
						_mComm.Discover("23");
						Thread.Sleep(500);
						_mComm.StopDiscover();
						_mComm.Disconnect();
						count = count + 5;
					}
				} catch (ThreadAbortException abortException) {
					SessionLog.WriteError(abortException);
				}
			}
			CloseForm();
		}

		/// <summary>
		/// May run on the wait thread or the UI thread; SetControlProperties marshals the button
		/// and panel changes, and the Invoke below moves the close itself.
		/// </summary>
		private void CloseForm() {
			if (IsSwaping) {
				_mComm.NewCommMessage -= InfoReceived;
			}
			
			if (b_close != null) {
				SetControlProperties(b_close, b_close.BackColor, true, true);
			}

			if (b_sendFirmware != null) {
				SetControlProperties(b_sendFirmware, b_sendFirmware.BackColor, true, true);
			}

			if (p_progress != null) {
				SetControlProperties(p_progress, p_progress.BackColor, true, false);
			}

			// Disconnecting here is what sets NeedDisconnect; a connection that is already closed
			// leaves it as it was.
			if (_mComm != null && _mComm.Connected) {
				NeedDisconnect = true;
				_mComm.Disconnect();
			}

			// DialogResult is set on the form's thread: Mono raises the closing events where it is
			// set, and their CancelFWTransmission would end the firmware thread that may be running
			// this before the form closes. An Invoke can fail if the form is already being torn
			// down. That case is ignored on purpose.
			if (this.InvokeRequired) {
				try {
					this.Invoke(new Action(() => { DialogResult = DialogResult.OK; this.Close(); }));
				} catch {
					// Nothing to do if an exception raises
				}
			} else {
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// The sender carries a DataSentError value. Four codes map to their own resource text and
		/// any other value gets the unknown-error text. The message box is shown through Invoke,
		/// and then Close and Send are enabled again and the progress panel hidden so the user can
		/// retry.
		/// </summary>
		private void FirwareSendFailed(object sender, EventArgs e) {

			SelroTor.Enums.DataSentError mNewErr = (SelroTor.Enums.DataSentError)sender;
			string messageError;
			switch (mNewErr) {
				case SelroTor.Enums.DataSentError.NOT_CONNECTED:
					messageError = Forms.Resources.error_notConnected;
					break;
				case SelroTor.Enums.DataSentError.READY_NOT_RECEIVED:
					messageError = Forms.Resources.error_noReady;
					break;
				case SelroTor.Enums.DataSentError.ERROR_TRANSFER:
					messageError = Forms.Resources.error_transfer;
					break;
				case SelroTor.Enums.DataSentError.OK_NOT_RECEIVED:
					messageError = Forms.Resources.error_noOk;
					break;
				default:
					messageError = Forms.Resources.error_unknown;
					break;
			}
			this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(this, messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
			SetControlProperties(b_close, b_close.BackColor, true, true);
			SetControlProperties(b_sendFirmware, b_sendFirmware.BackColor, true, true);
			SetControlProperties(p_progress, p_progress.BackColor, true, false);
		}

		/// <summary>
		/// The sender converts to the byte count reported so far. Whatever that count is, each
		/// event advances the bar by one Step.
		/// </summary>
		private void UpdateFirmwarePorgressBar(object s, EventArgs e) {

			SetTextInLabel(l_transfering, QuameTix.Properties.Resources.transfer_process);
			SetControlProperties(l_bytesSent, l_bytesSent.BackColor, true, true);
			int bytesSend = Convert.ToInt32(s);

			// Clamps overshoot: with a 100,000-byte file, a report of 100,352 shows "100000 /
			// 100000" and counts as complete.
			if (bytesSend > totalBytesFirm) {
				bytesSend = totalBytesFirm;
			}

			IncrementProgressBar(pb_transferFIRM);
			SetTextInLabel(l_bytesSent, QuameTix.Properties.Resources.transfer_bytesSent + " " + bytesSend.ToString() + " / " + totalBytesFirm.ToString());
			if (bytesSend == totalBytesFirm) {
				SetTextInLabel(l_transfering, QuameTix.Properties.Resources.transfer_complete);
				// When every byte is out but the comm object is still sending, the bar switches to
				// marquee with the checking text; DoEvents lets the labels repaint.
				if (_mComm != null && _mComm.IsSendingData) {
					SetTextInLabel(l_transfering, QuameTix.Forms.Resources.message_checkingFwFile);
					StartMarqueeProgressBar(pb_transferFIRM);
					Application.DoEvents();
				}
			}
		}

		private void b_send_Click(object sender, EventArgs e) {
			SendFirmware(updateFileName);
			// Set after SendFirmware returns, even when it returned early because of no connection
			// or no file.
			NeedDisconnect = true;
		}

		/// <summary>
		/// Returns without a message when not connected or the file is missing. Keep-alive is
		/// stopped before the confirmation prompt. The rest runs on the UI thread through Invoke,
		/// and answering No or Cancel sets CancelFWUpdate and ends there.
		/// </summary>
		private void SendFirmware(string firmwareFile) {
			if (!_mComm.Connected) {
				return;
			}
			if (string.IsNullOrEmpty(firmwareFile) || !File.Exists(firmwareFile)) {
				return;
			}

			_mComm.StopKeepAlive();

			this.Invoke(new Action(() => {
				DialogResult dResult = MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.firmware_caution, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dResult == System.Windows.Forms.DialogResult.No || dResult == System.Windows.Forms.DialogResult.Cancel) {
					this._mServer.CancelFWUpdate = true;
				} else {
					this._mServer.CancelFWUpdate = false;
				}
				if (this._mServer.CancelFWUpdate) return;

				if (_infoDevice != null && !String.IsNullOrEmpty(_infoDevice.AppName)) {
					string errorMsg;
					JalvirixLicense.FwmUpdateWarningRequired(_infoDevice, _infoFirmware, out errorMsg);
					// When the device has an app name, IntesisProject.FwmUpdateWarningRequired may
					// return a message, which is shown before sending; the send goes ahead either
					// way.
					if (IntesisProject.FwmUpdateWarningRequired(_infoDevice, _infoFirmware, out errorMsg)) {
						MetroFramework.MetroMessageBox.Show(this.TopLevelControl, errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}

				this.b_sendFirmware.Enabled = false;
				this.l_infoConnected.Visible = false;
				// The file is read again in full. The bar's Maximum is its length and its Step is
				// 1024, so a 2,097,152-byte file fills after 2048 progress events; the marquee
				// runs until the first event arrives.
				byte[] buffer = File.ReadAllBytes(firmwareFile);
				totalBytesFirm = buffer.Length;
				this.pb_transferFIRM.Value = 0;
				this.pb_transferFIRM.Maximum = totalBytesFirm;
				this.pb_transferFIRM.Step = 1024;
				this.pb_transferFIRM.ProgressBarStyle = ProgressBarStyle.Marquee;
				SetControlProperties(this.p_progress, this.p_progress.BackColor, true, true);
				this.pb_transferFIRM.Visible = true;
				this.l_transfering.Visible = true;
				this.l_transfering.Text = QuameTix.Forms.Resources.text_configFwReception;
				this.l_bytesSent.Visible = false;
				this.l_bytesSent.Text = QuameTix.Properties.Resources.transfer_bytesSent + " 0 / " + buffer.Length;
				// The same three app names that select the ISIR parsers make SendFWFile receive
				// true as its second argument.
				if (_infoDevice.AppName == "IN485UNI001I000" || _infoDevice.AppName == "IS_IR_485_1_E" || _infoDevice.AppName == "IN485UNI001I100") {
					this._mComm.SendFWFile(buffer, true);
				} else {
					this._mComm.SendFWFile(buffer, false);
				}
			}));
		}

		/// <summary>
		/// Runs on the UI thread. During a swap the device listener is removed and the result
		/// becomes Abort. While data is being sent, the user must confirm before the transmission
		/// stops and the form closes; otherwise any transmission is stopped and the form closes at
		/// once.
		/// </summary>
		private void b_close_Click(object sender, EventArgs e) {
			this.Invoke(new Action(() => {
				if (IsSwaping) {
					_mComm.NewCommMessage -= InfoReceived;
					DialogResult = System.Windows.Forms.DialogResult.Abort;
				}
				if (_mComm != null && _mComm.IsSendingData) {
					if (MetroFramework.MetroMessageBox.Show(this, QuameTix.Properties.Resources.firmware_cancel, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
						// User choose yes --> exit and stop the FW update
						_mComm.StopFWTransmission();
						this.Close();
					}
				} else {
					if (_mComm != null) {
						_mComm.StopFWTransmission();
					}
					this.Close();
					Application.DoEvents();
				}
			}));
		}

		/// <summary>
		/// Starts from the filter for every firmware type, narrows it to the plain one when the
		/// device is connected, then lets the app name or platform choose a format-specific filter.
		/// The chosen folder is saved for next time, and the file is parsed at once.
		/// </summary>
		private void b_browse_Click(object sender, EventArgs e) {
			try {
				FileUtils.EDialogFilter filter = FileUtils.EDialogFilter.FWFile_All;
				if (_infoDevice.IsConnected) {
					filter = FileUtils.EDialogFilter.FWFile;
				}
				if (_infoDevice.AppName == "IN485UNI001I000") {
					filter = FileUtils.EDialogFilter.FWFile_ISIR;
				} else if (_infoDevice.Platform == "700 Series") {
					filter = FileUtils.EDialogFilter.FWFile_S700;
				} else if (_infoDevice.AppName == "IS_IR_485_1_E" || _infoDevice.AppName == "IN485UNI001I100") {
					filter = FileUtils.EDialogFilter.FWFile_ISIR4THGEN;
				}
				updateFileName = FileUtils.OpenFileDialog(IntesisPaths.PathFwFile, filter, "Open file", false);

				if (!string.IsNullOrEmpty(updateFileName)) {
					IntesisPaths.PathFwFile = Path.GetDirectoryName(updateFileName);
					LoadFirmwareInfo(updateFileName);
				}
			} catch (Exception ex) {
				SessionLog.WriteError(ex);
			}
		}

		#region update FW by file
		/// <summary>
		/// The new licence is shown only when the file's swap flag is set, otherwise "---"; a valid
		/// RC number is appended as " RC n".
		/// </summary>
		private void PopulateFirmwareTable(string filename) {
			l_newFilename.Text = System.IO.Path.GetFileName(filename);
			l_newModel.Text = _infoFirmware.AppName;

			string newLicence = "---";
			if (_infoFirmware.IsSwap) {
				newLicence = _infoFirmware.AppLicense;
			}
			l_newLicense.Text = newLicence;

			l_newVersion.Text = _infoFirmware.AppVersion;
			if (VersioningUtils.IsValidFwRcVersion(_infoFirmware.RcVersion)) {
				l_newVersion.Text = l_newVersion.Text + " RC " + _infoFirmware.RcVersion;
			}
		}

		/// <summary>
		/// Resets the new-file column to "-" and disables Send, so a rejected file cannot be sent.
		/// </summary>
		private void ClearFirmawareTable() {
			l_newFilename.Text = "-";
			l_newModel.Text = "-";
			l_newLicense.Text = "-";
			l_newVersion.Text = "-";
			b_sendFirmware.Enabled = false;
		}

		/// <summary>
		/// Picks the parser for the file. In BL mode the platform is taken from the .is7 or .is6
		/// extension first, because the branch below depends on Platform. The ISIR app names are
		/// checked before the licence extension, so isLicFile stays false for them.
		/// </summary>
		private bool LoadFirmwareFileInformation(string filePath, ref DiscoveredDevice newInfo, out FwValidationError error, out bool isLicFile) {
			isLicFile = false;
			if (_mComm.BLMode) {
				// At this moment it is not possible to know the platform for a RT. The newInfo returned in os6 will be NULL.
				// With the platform the validations will be diferent. The platform is known once it is accepted to change the fw.
				string extension = Path.GetExtension(filePath);
				if (extension == ".is7") {
					_infoDevice.Platform = "700 Series";
				} else if (extension == ".is6") {
					_infoDevice.Platform = "V6";
				}
			}

			if (_infoDevice.AppName == "IN485UNI001I000") {
				return LoadFirmwareFileInformationIsIr(filePath, ref newInfo, out error);
			} else if (_infoDevice.AppName == "IS_IR_485_1_E" || _infoDevice.AppName == "IN485UNI001I100") {
				return LoadFirmwareFileInformationIsIr4ThGen(filePath, ref newInfo, out error);
			}
			isLicFile = Path.GetExtension(filePath) == LICENCE_EXTENSION;
			if (_infoDevice.Platform == "700 Series") {
				if (!isLicFile) {
					return LoadFirmwareFileInformationRT(filePath, ref newInfo, out error);
				} else {
					return LoadLicenseFileInformationRT(filePath, ref newInfo, out error);
				}
			} else {
				return LoadFirmwareFileInformationV6(filePath, ref newInfo, isLicFile, out error);
			}
		}

		private bool LoadFirmwareFileInformationIsIr(string filePath, ref DiscoveredDevice newInfo, out QuameTix.Common_classes.Enums.Errors.FwValidationError error) {
			newInfo = new DiscoveredDevice();
			byte[] buffer = File.ReadAllBytes(filePath);
			try {
				// Check the file size and signature
				if (!FileUtils.IsValidFirmwareFile(buffer, MAX_FW_SIZE_ISIR, out error, 128)) {
					return false;
				}

				// Get the application name (IR, IS-IR...), from bytes 40 to 71
				byte[] nameBytes = new byte[32];
				System.Buffer.BlockCopy(buffer, 40, nameBytes, 0, 32);
				newInfo.AppName = Encoding.Default.GetString(nameBytes).Trim(new char[] { '\0' });

				// Get the Firmware version, in bytes 72 to 75
				byte[] versionBytes = new byte[4];
				System.Buffer.BlockCopy(buffer, 72, versionBytes, 0, 4);
				newInfo.AppVersion = Convert.ToInt32(versionBytes[3]).ToString() + "." +
						Convert.ToInt32(versionBytes[2]).ToString() + "." +
						Convert.ToInt32(versionBytes[1]).ToString() + "." +
						Convert.ToInt32(versionBytes[0]).ToString();

				error = FwValidationError.NO_ERROR;
				return true;
			} catch (Exception ex) {
				SessionLog.WriteError(ex);
				error = FwValidationError.UNKNOWN;
			}
			return false;
		}

		private bool LoadFirmwareFileInformationIsIr4ThGen(string filePath, ref DiscoveredDevice newInfo, out QuameTix.Common_classes.Enums.Errors.FwValidationError error) {
			newInfo = new DiscoveredDevice();
			byte[] buffer = File.ReadAllBytes(filePath);
			try {
				// Check the file size and signature
				int offsetHeader = buffer.Length - 128;
				if (!FileUtils.IsValidFirmwareFileIsIr4ThGen(buffer, MAX_FW_SIZE_ISIR_4TH_GEN, out error)) {
					return false;
				}

				// Get the application name (IR, IS-IR...), from bytes 0 to 31 of the header
				byte[] nameBytes = new byte[32];
				System.Buffer.BlockCopy(buffer, offsetHeader, nameBytes, 0, 32);
				newInfo.AppName = Encoding.Default.GetString(nameBytes).Trim(new char[] { '\0' });

				// Get the Firmware version, in bytes 32 to 35 of the header
				byte[] versionBytes = new byte[4];
				System.Buffer.BlockCopy(buffer, 32 + offsetHeader, versionBytes, 0, 4);
				newInfo.AppVersion = Convert.ToInt32(versionBytes[3]).ToString() + "." +
						Convert.ToInt32(versionBytes[2]).ToString() + "." +
						Convert.ToInt32(versionBytes[1]).ToString() + "." +
						Convert.ToInt32(versionBytes[0]).ToString();

				error = FwValidationError.NO_ERROR;
				return true;
			} catch (Exception ex) {
				SessionLog.WriteError(ex);
				error = FwValidationError.UNKNOWN;
			}
			return false;
		}

		/// <summary>
		/// Validates the firmware header and, for a .lic file, also the licence size and signature.
		/// Then it reads the name at 16, the version at 48 in reverse byte order, the swap flag at
		/// 52, the licence id at 10 and 11, the serial number area at 53 and the RC byte at 85.
		/// </summary>
		private bool LoadFirmwareFileInformationV6(string filePath, ref DiscoveredDevice newInfo, bool isLicFile, out QuameTix.Common_classes.Enums.Errors.FwValidationError error) {
			newInfo = new DiscoveredDevice();
			byte[] buffer = File.ReadAllBytes(filePath);
			try {
				// Check the file size and signature
				if (!FileUtils.IsValidFirmwareFile(buffer, MAX_FW_SIZE, out error, 128)) {
					return false;
				}

				// Check the license file size and signature
				if (isLicFile && !FileUtils.IsValidLicenseFile(buffer, MAX_LIC_SIZE, out error)) {
					return false;
				}

				// Get the application name (IR, IS-IR...), from bytes 16 to 47
				byte[] nameBytes = new byte[32];
				System.Buffer.BlockCopy(buffer, 16, nameBytes, 0, 32);
				newInfo.AppName = Encoding.Default.GetString(nameBytes).Trim(new char[] { '\0' });

				// Get the Firmware version, in bytes 48 to 51
				byte[] versionBytes = new byte[4];
				System.Buffer.BlockCopy(buffer, 48, versionBytes, 0, 4);
				newInfo.AppVersion = Convert.ToInt32(versionBytes[3]).ToString() + "." +
						Convert.ToInt32(versionBytes[2]).ToString() + "." +
						Convert.ToInt32(versionBytes[1]).ToString() + "." +
						Convert.ToInt32(versionBytes[0]).ToString();

				// Flags: byte 52 - RESET + SWAP_AVAILABLE
				byte[] headerFlags = new byte[1];
				System.Buffer.BlockCopy(buffer, 52, headerFlags, 0, 1);
				// Any non-zero flag byte counts as swap-capable.
				newInfo.IsSwap = Convert.ToBoolean(headerFlags[0]);


				// License ID: bytes 10 and 11
				byte[] licenseID = new byte[2];
				System.Buffer.BlockCopy(buffer, 10, licenseID, 0, 2);
				// BitConverter uses the machine's byte order; on a little-endian machine the bytes
				// 0x04 0x00 give licence "4".
				newInfo.AppLicense = BitConverter.ToInt16(licenseID, 0).ToString();

				// Serial number: bytes 53 to 84
				byte[] serialIDByte = new byte[32];
				System.Buffer.BlockCopy(buffer, 53, serialIDByte, 0, 32);
				// Only the first two of the 32 copied bytes feed the Int16 that becomes the serial
				// number.
				newInfo.SerialNumber = BitConverter.ToInt16(serialIDByte, 0).ToString();

				// RC Number: byte 85
				byte[] rcVersion = new byte[1];
				System.Buffer.BlockCopy(buffer, 85, rcVersion, 0, 1);
				// 0xFF in the RC byte means no release-candidate number, and RcVersion is left
				// untouched.
				if (rcVersion[0] != 0xFF) {
					newInfo.RcVersion = Convert.ToInt32(rcVersion[0]).ToString();
				}

				error = FwValidationError.NO_ERROR;
				return true;

			} catch (Exception ex) {
				SessionLog.WriteError(ex);
				error = FwValidationError.UNKNOWN;
			}

			return false;
		}

		/// <summary>
		/// RT licence files carry no name or version, so both show "---". The swap flag is forced
		/// on so the licence id is shown. The file must pass the licence check and the
		/// firmware-header check, both limited to 128 bytes. The component id comes from 39 and 40,
		/// the licence from 37 and 38, and a NUL-trimmed serial number from 5 to 36.
		/// </summary>
		private bool LoadLicenseFileInformationRT(string filePath, ref DiscoveredDevice newInfo, out QuameTix.Common_classes.Enums.Errors.FwValidationError error) {
			newInfo = new DiscoveredDevice();
			byte[] buffer = File.ReadAllBytes(filePath);
			try {
				// Check the license file size, signature
				if (!FileUtils.IsValidLicenseFile(buffer, MAX_LIC_SIZE_RT, out error)) {
					return false;
				}

				// Check the file size and signature
				if (!FileUtils.IsValidFirmwareFile(buffer, MAX_LIC_SIZE_RT, out error, 64)) {
					return false;
				}

				// Get the component Id: bytes 39 and 40, length 2
				byte[] componentId = new byte[2];
				System.Buffer.BlockCopy(buffer, 39, componentId, 0, 2);
				int compId = BitConverter.ToInt16(componentId, 0);

				newInfo.AppName = "---";
				newInfo.CompIds = compId.ToString();
				newInfo.AppVersion = "---";

				newInfo.IsSwap = true;

				// License ID: bytes 37 and 38 (2 bytes)
				byte[] licenseID = new byte[2];
				System.Buffer.BlockCopy(buffer, 37, licenseID, 0, 2);
				newInfo.AppLicense = BitConverter.ToInt16(licenseID, 0).ToString();

				// Serial number: bytes 5 to 36
				byte[] serialIDByte = new byte[32];
				System.Buffer.BlockCopy(buffer, 5, serialIDByte, 0, 32);
				newInfo.SerialNumber = Encoding.Default.GetString(serialIDByte).Trim(new char[] { '\0' });

				error = FwValidationError.NO_ERROR;
				return true;

			} catch (Exception ex) {
				SessionLog.WriteError(ex);
				error = FwValidationError.UNKNOWN;
			}

			return false;
		}

		/// <summary>
		/// RT firmware header, up to 4 MiB: hardware id at 0 to 1, licence at 2 to 3, name at 8,
		/// version at 40, swap flag at 44, serial number area at 45, RC byte at 77, and lists of
		/// Int16 hardware ids and component ids at 78 and 98.
		/// </summary>
		private bool LoadFirmwareFileInformationRT(string filePath, ref DiscoveredDevice newInfo, out QuameTix.Common_classes.Enums.Errors.FwValidationError error) {
			newInfo = new DiscoveredDevice();
			byte[] buffer = File.ReadAllBytes(filePath);
			try {
				// Check the file size and signature
				if (!FileUtils.IsValidFirmwareFile(buffer, MAX_FW_SIZE_RT, out error, 256)) {
					return false;
				}
				// Get the HW ID: bytes 0 and 1, length 2
				byte[] hwId = new byte[2];
				System.Buffer.BlockCopy(buffer, 0, hwId, 0, 2);
				newInfo.AppId = BitConverter.ToInt16(hwId, 0).ToString();

				// Get the HW IDs: bytes 78 to 97, length 20
				byte[] hwIds = new byte[20];
				System.Buffer.BlockCopy(buffer, 78, hwIds, 0, 20);

				// Ten little-endian Int16 slots. Slots equal to -1 (bytes FF FF) are skipped, and
				// each kept value is appended with a leading ';' that Substring(1) then strips:
				// slots 5, -1 and 7 give "5;7".
				for (int i = 0; i < 20; i = i + 2) {
					if (BitConverter.ToInt16(hwIds, i) != -1) {
						newInfo.HwdIds = newInfo.HwdIds + ";" + BitConverter.ToInt16(hwIds, i).ToString();
					}
				}
				newInfo.HwdIds = newInfo.HwdIds.Substring(1);

				// Get the component IDs: bytes 98 to 107, length 10
				byte[] compIds = new byte[10];
				System.Buffer.BlockCopy(buffer, 98, compIds, 0, 10);

				// Same scheme for five component id slots, giving a ';'-joined list that
				// CheckCompatibility searches.
				for (int i = 0; i < 10; i = i + 2) {
					if (BitConverter.ToInt16(compIds, i) != -1) {
						newInfo.CompIds = newInfo.CompIds + ";" + BitConverter.ToInt16(compIds, i).ToString();
					}
				}
				newInfo.CompIds = newInfo.CompIds.Substring(1);

				//Get the application name (IR, IS-IR...), from bytes 8 to 39
				byte[] nameBytes = new byte[32];
				System.Buffer.BlockCopy(buffer, 8, nameBytes, 0, 32);
				newInfo.AppName = Encoding.Default.GetString(nameBytes).Trim(new char[] { '\0' });

				// Get the Firmware version, in bytes 40 to 43
				byte[] versionBytes = new byte[4];
				System.Buffer.BlockCopy(buffer, 40, versionBytes, 0, 4);
				newInfo.AppVersion = Convert.ToInt32(versionBytes[3]).ToString() + "." +
						Convert.ToInt32(versionBytes[2]).ToString() + "." +
						Convert.ToInt32(versionBytes[1]).ToString() + "." +
						Convert.ToInt32(versionBytes[0]).ToString();

				// Flags: bytes 44, length 1 - RESET + SWAP_AVAILABLE
				byte[] headerFlags = new byte[1];
				System.Buffer.BlockCopy(buffer, 44, headerFlags, 0, 1);
				newInfo.IsSwap = Convert.ToBoolean(headerFlags[0]);

				// License ID: bytes 2, 3 (2 bytes)
				byte[] licenseID = new byte[2];
				System.Buffer.BlockCopy(buffer, 2, licenseID, 0, 2);
				newInfo.AppLicense = BitConverter.ToInt16(licenseID, 0).ToString();

				// Serial number: bytes 45 to 76, length 32
				byte[] serialIDByte = new byte[32];
				System.Buffer.BlockCopy(buffer, 45, serialIDByte, 0, 32);
				newInfo.SerialNumber = BitConverter.ToInt16(serialIDByte, 0).ToString();

				// RC Number: byte 77 
				byte[] rcVersion = new byte[1];
				System.Buffer.BlockCopy(buffer, 77, rcVersion, 0, 1);
				if (rcVersion[0] != 0xFF) {
					newInfo.RcVersion = Convert.ToInt32(rcVersion[0]).ToString();
				}

				error = FwValidationError.NO_ERROR;
				return true;

			} catch (Exception ex) {
				SessionLog.WriteError(ex);
				error = FwValidationError.UNKNOWN;
			}

			return false;
		}

		/// <summary>
		/// Runs however the form closes. It detaches the three transfer handlers so a reused comm
		/// object no longer calls into this form, then cancels any transmission that is still
		/// running.
		/// </summary>
		private void frmFirmware_FormClosing(object sender, FormClosingEventArgs e) {
			_mComm.IncrementSendFirmware -= UpdateFirmwarePorgressBar;

			_mComm.FirmwareSentOK -= FirwareSendSuccess;

			_mComm.FirmwareSentNOK -= FirwareSendFailed;

			this._mComm.CancelFWTransmission();
		}

		/// <summary>
		/// Only works with a live connection. The server download for the device's platform is
		/// asked for; when it reports a file and the user did not cancel in the FirmwareAvailable
		/// dialog, _mServer.OutputFile is parsed like a browsed file.
		/// </summary>
		private void b_checkFirmwareUpdate_Click(object sender, EventArgs e) {
			if (_mComm.Connected) {
				string outputFile;
				if (_infoDevice.Platform != "700 Series") {
					if (this._mServer.DownloadFirmwareIfNeed(_infoDevice.AppVersion, _infoDevice.RcVersion, _infoDevice.AppId, out outputFile, true, false)) {
						if (!this._mServer.CancelFWUpdate) {
							LoadFirmwareInfo(this._mServer.OutputFile);
						} else {
							this._mServer.CancelFWUpdate = true;
						}
					}
				} else {
					if (this._mServer.DownloadFirmwareS700IfNeed(_infoDevice.AppVersion, _infoDevice.RcVersion, DeviceUtils.GetFirstCompId(_infoDevice.CompIds), _infoDevice.AppId, out outputFile, true, false, _gwManager)) {
						if (!this._mServer.CancelFWUpdate) {
							LoadFirmwareInfo(this._mServer.OutputFile);
						} else {
							this._mServer.CancelFWUpdate = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// On a parse failure the message names the expected format, chosen from the licence flag,
		/// the device app name or the platform, and the table is cleared. Because the loaders
		/// replace _infoFirmware before validating, it then holds a partly filled object.
		/// </summary>
		private void LoadFirmwareInfo(string outputFile) {
			bool isLicFile;
			FwValidationError error;
			if (!LoadFirmwareFileInformation(outputFile, ref _infoFirmware, out error, out isLicFile)) {
				string msgError;
				if (isLicFile) {
					msgError = Properties.Resources.message_fwInvalidLicFile;
				} else if (_infoDevice.AppName == "IN485UNI001I000") {
					msgError = string.Format(Properties.Resources.message_fwInvalidFile, "IMB2");
				} else if (_infoDevice.AppName == "IS_IR_485_1_E" || _infoDevice.AppName == "IN485UNI001I100") {
					msgError = string.Format(Properties.Resources.message_fwInvalidFile, "IMB4");
				} else if (_infoDevice.Platform == "700 Series") {
					msgError = string.Format(Properties.Resources.message_fwInvalidFile, "IS7");
				} else {
					msgError = string.Format(Properties.Resources.message_fwInvalidFile, "IS6");
				}
				MetroFramework.MetroMessageBox.Show(this.TopLevelControl, msgError, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				ClearFirmawareTable();
				return;
			}
			PopulateFirmwareTable(outputFile);
			updateFileName = outputFile;
			// Send is enabled only while connected; 700 Series devices must also pass
			// CheckCompatibility, and others need nothing more.
			if (_mComm.Connected) {
				l_infoConnected.Visible = false;
				if (_infoDevice.Platform == "700 Series") {
					b_sendFirmware.Enabled = CheckCompatibility(isLicFile);
				} else {
					b_sendFirmware.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Only for the 700 Series. With a project and a firmware file, the licence and app id must
		/// fit the project, the project must allow the 700 Series, and a device component id must
		/// appear in the firmware's list. Otherwise a component id match is enough, except that a
		/// device running Midea firmware under licence 4 can't take non-Midea firmware. With no
		/// device component ids, only BL mode passes.
		/// </summary>
		private bool CheckCompatibility(bool isLicFile) {
			string[] cmpsIDs;
			bool devicePntsFit = false;
			// The project rules run only for firmware files with a project. A licence or app id
			// that cannot be parsed becomes -1 and so matches nothing.
			if (!isLicFile && _mProject != null) {
				int deviceLicense;
				int projectLicense = (int)_mProject.ApplicationID;
				bool fwIsBlanco = JalvirixLicense.IsFwBlanco(projectLicense.ToString());
				if (!int.TryParse(_infoDevice.AppLicense, out deviceLicense)) {
					deviceLicense = -1;
				}

				cmpsIDs = _infoDevice.CompIds.Split(new char[] { ',' });
				int[] deviceApps = new int[cmpsIDs.Length];
				for (int i = 0; i < cmpsIDs.Length; i++) {
					if (!int.TryParse(cmpsIDs[i], out deviceApps[i])) {
						deviceApps[i] = -1;
					}
				}

				// Carrier projects pass their full licence list and the device's component ids,
				// while other projects pass a single licence.
				if (_mProject.IsCarrier()) {
					devicePntsFit = JalvirixLicense.CheckDeviceAppId(_mProject.ApplicationID, _infoFirmware.AppId, deviceLicense, _mProject.GetProjectLicenses(), fwIsBlanco, deviceApps);
				} else {
					devicePntsFit = JalvirixLicense.CheckDeviceAppId(_mProject.ApplicationID, _infoFirmware.AppId, deviceLicense, _mProject.GetProjectLicense(), fwIsBlanco);
				}

				// Check if RT interface can work with current PRJ
				if (devicePntsFit) {
					if (!_mProject.Serie700Allowed()) {
						return false;
					}
					if (_infoDevice.CompIds != null) {
						cmpsIDs = _infoDevice.CompIds.Split(new char[] { ',' });
						foreach (string compId in cmpsIDs) {
							if (_infoFirmware.CompIds.Contains(compId)) {
								return true;
							}
						}
					}
				}
			}

			if (!devicePntsFit) {
				if (_infoDevice.CompIds != null) {
					cmpsIDs = _infoDevice.CompIds.Split(new char[] { ',' });
					foreach (string compId in cmpsIDs) {
						if (_infoFirmware.CompIds.Contains(compId)) {
							// A device whose app id passes JalvirixLicense.IsMideaFw and whose
							// licence is "4" is refused firmware whose app id does not pass it;
							// licence files are exempt.
							if (JalvirixLicense.IsMideaFw(_infoDevice.AppId) && _infoDevice.AppLicense == "4" && !JalvirixLicense.IsMideaFw(_infoFirmware.AppId) && !isLicFile) {
								return false;
							}
							return true;
						}
					}
				} else if (_mComm.BLMode) {
					return true;
				}
			}

			return false;
		}
		#endregion

		#region update FW by server
		/// <summary>
		/// The sender is the server's Version and Args[0] the Firmware entry. The confirmation
		/// dialog is shown on the UI thread; OK starts the download, and any other answer sets
		/// CancelFWUpdate, which b_checkFirmwareUpdate_Click reads.
		/// </summary>
		private void FirmwareAvailable(Object sender, MyEventArgs e) {
			Version serverVersion = (Version)sender;
			Firmware firmResult = (Firmware)e.Args[0];
			this.Invoke(new Action(() => {
				frmFirmwareUpdate frmFWupdate = new frmFirmwareUpdate(firmResult.Description, serverVersion.ToString());
				DialogResult diagres = frmFWupdate.ShowDialog();
				if (diagres == System.Windows.Forms.DialogResult.OK) {
					_mServer.DownloadFirmwareFromServer(serverVersion, firmResult);
				} else {
					this._mServer.CancelFWUpdate = true;
				}
			}));
		}

		/// <summary>
		/// Same flow as FirmwareAvailable, but it starts the 700 Series download.
		/// </summary>
		private void FirmwareAvailableS700(Object sender, MyEventArgs e) {
			Version serverVersion = (Version)sender;
			Firmware firmResult = (Firmware)e.Args[0];
			this.Invoke(new Action(() => {
				frmFirmwareUpdate frmFWupdate = new frmFirmwareUpdate(firmResult.Description, serverVersion.ToString());
				DialogResult diagres = frmFWupdate.ShowDialog();
				if (diagres == System.Windows.Forms.DialogResult.OK) {
					_mServer.DownloadFirmwareS700FromServer(serverVersion, firmResult);
				} else {
					this._mServer.CancelFWUpdate = true;
				}
			}));
		}
		#endregion

		/// <summary>
		/// KeyPreview is on, so Ctrl+Alt+U reaches the form from any control and, when the OEM
		/// setting allows it, shows the check-update button, enabled only while connected.
		/// </summary>
		private void frmFirmware_KeyDown(object sender, KeyEventArgs e) {
			if (JalvirixOem.CheckUpdatesKeyDown) {
				if (e.Control && e.Alt && e.KeyCode == Keys.U) {
					b_checkFirmwareUpdate.Visible = true;
					b_checkFirmwareUpdate.Enabled = (_mComm != null && _mComm.Connected);
				}
			}
		}

		/// <summary>
		/// Releases the designer component container, which holds the tooltip, before the base form
		/// cleans up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Besides building the controls it wires the Load, FormClosing and
		/// KeyDown handlers and the four button clicks, and it turns on KeyPreview for the update
		/// shortcut.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmware));
			this.tt_firmware = new MetroFramework.Components.MetroToolTip();
			this.p_firmware = new TransparentPanel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.l_infoConnected = new JalvirixLabel();
			this.p_progress = new System.Windows.Forms.Panel();
			this.pb_transferFIRM = new MetroFramework.Controls.MetroProgressBar();
			this.l_transfering = new JalvirixLabel();
			this.l_bytesSent = new JalvirixLabel();
			this.label10 = new JalvirixLabel();
			this.label5 = new JalvirixLabel();
			this.l_newFilename = new JalvirixLabel();
			this.label6 = new JalvirixLabel();
			this.l_currentName = new JalvirixLabel();
			this.label4 = new JalvirixLabel();
			this.l_newVersion = new JalvirixLabel();
			this.l_newLicense = new JalvirixLabel();
			this.l_newModel = new JalvirixLabel();
			this.label7 = new JalvirixLabel();
			this.label8 = new JalvirixLabel();
			this.l_modelNameUpdate = new JalvirixLabel();
			this.l_currentVersion = new JalvirixLabel();
			this.l_currentLicense = new JalvirixLabel();
			this.l_currentModel = new JalvirixLabel();
			this.label3 = new JalvirixLabel();
			this.label2 = new JalvirixLabel();
			this.l_modelName = new JalvirixLabel();
			this.b_checkFirmwareUpdate = new JalvirixButton();
			this.b_close = new JalvirixButton();
			this.b_sendFirmware = new JalvirixButton();
			this.b_browseFirmware = new JalvirixButton();
			this.p_firmware.SuspendLayout();
			this.p_progress.SuspendLayout();
			this.SuspendLayout();
			// 
			// tt_firmware
			// 
			this.tt_firmware.Style = MetroFramework.MetroColorStyle.Teal;
			this.tt_firmware.StyleManager = null;
			this.tt_firmware.Theme = MetroFramework.MetroThemeStyle.Light;
			// 
			// p_firmware
			// 
			resources.ApplyResources(this.p_firmware, "p_firmware");
			this.p_firmware.Controls.Add(this.panel4);
			this.p_firmware.Controls.Add(this.l_infoConnected);
			this.p_firmware.Controls.Add(this.p_progress);
			this.p_firmware.Controls.Add(this.label10);
			this.p_firmware.Controls.Add(this.label5);
			this.p_firmware.Controls.Add(this.l_newFilename);
			this.p_firmware.Controls.Add(this.label6);
			this.p_firmware.Controls.Add(this.l_currentName);
			this.p_firmware.Controls.Add(this.label4);
			this.p_firmware.Controls.Add(this.l_newVersion);
			this.p_firmware.Controls.Add(this.l_newLicense);
			this.p_firmware.Controls.Add(this.l_newModel);
			this.p_firmware.Controls.Add(this.label7);
			this.p_firmware.Controls.Add(this.label8);
			this.p_firmware.Controls.Add(this.l_modelNameUpdate);
			this.p_firmware.Controls.Add(this.l_currentVersion);
			this.p_firmware.Controls.Add(this.l_currentLicense);
			this.p_firmware.Controls.Add(this.l_currentModel);
			this.p_firmware.Controls.Add(this.label3);
			this.p_firmware.Controls.Add(this.label2);
			this.p_firmware.Controls.Add(this.l_modelName);
			this.p_firmware.Controls.Add(this.b_checkFirmwareUpdate);
			this.p_firmware.Controls.Add(this.b_close);
			this.p_firmware.Controls.Add(this.b_sendFirmware);
			this.p_firmware.Controls.Add(this.b_browseFirmware);
			this.p_firmware.Name = "p_firmware";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.BackColor = System.Drawing.Color.LightGray;
			this.panel4.Name = "panel4";
			// 
			// l_infoConnected
			// 
			resources.ApplyResources(this.l_infoConnected, "l_infoConnected");
			this.l_infoConnected.ForeColor = System.Drawing.Color.Black;
			this.l_infoConnected.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_infoConnected.Name = "l_infoConnected";
			// 
			// p_progress
			// 
			this.p_progress.Controls.Add(this.pb_transferFIRM);
			this.p_progress.Controls.Add(this.l_transfering);
			this.p_progress.Controls.Add(this.l_bytesSent);
			resources.ApplyResources(this.p_progress, "p_progress");
			this.p_progress.Name = "p_progress";
			// 
			// pb_transferFIRM
			// 
			resources.ApplyResources(this.pb_transferFIRM, "pb_transferFIRM");
			this.pb_transferFIRM.MarqueeAnimationSpeed = 300;
			this.pb_transferFIRM.Name = "pb_transferFIRM";
			// 
			// l_transfering
			// 
			resources.ApplyResources(this.l_transfering, "l_transfering");
			this.l_transfering.ForeColor = System.Drawing.Color.Black;
			this.l_transfering.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_transfering.Name = "l_transfering";
			// 
			// l_bytesSent
			// 
			resources.ApplyResources(this.l_bytesSent, "l_bytesSent");
			this.l_bytesSent.ForeColor = System.Drawing.Color.Black;
			this.l_bytesSent.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_bytesSent.Name = "l_bytesSent";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.ForeColor = System.Drawing.Color.Black;
			this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label10.Name = "label10";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.ForeColor = System.Drawing.Color.Black;
			this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label5.Name = "label5";
			// 
			// l_newFilename
			// 
			resources.ApplyResources(this.l_newFilename, "l_newFilename");
			this.l_newFilename.ForeColor = System.Drawing.Color.Black;
			this.l_newFilename.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_newFilename.Name = "l_newFilename";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.ForeColor = System.Drawing.Color.Black;
			this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label6.Name = "label6";
			// 
			// l_currentName
			// 
			resources.ApplyResources(this.l_currentName, "l_currentName");
			this.l_currentName.ForeColor = System.Drawing.Color.Black;
			this.l_currentName.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_currentName.Name = "l_currentName";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label4.Name = "label4";
			// 
			// l_newVersion
			// 
			resources.ApplyResources(this.l_newVersion, "l_newVersion");
			this.l_newVersion.ForeColor = System.Drawing.Color.Black;
			this.l_newVersion.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_newVersion.Name = "l_newVersion";
			// 
			// l_newLicense
			// 
			resources.ApplyResources(this.l_newLicense, "l_newLicense");
			this.l_newLicense.ForeColor = System.Drawing.Color.Black;
			this.l_newLicense.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_newLicense.Name = "l_newLicense";
			// 
			// l_newModel
			// 
			resources.ApplyResources(this.l_newModel, "l_newModel");
			this.l_newModel.ForeColor = System.Drawing.Color.Black;
			this.l_newModel.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_newModel.Name = "l_newModel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.ForeColor = System.Drawing.Color.Black;
			this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label8.Name = "label8";
			// 
			// l_modelNameUpdate
			// 
			resources.ApplyResources(this.l_modelNameUpdate, "l_modelNameUpdate");
			this.l_modelNameUpdate.ForeColor = System.Drawing.Color.Black;
			this.l_modelNameUpdate.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_modelNameUpdate.Name = "l_modelNameUpdate";
			// 
			// l_currentVersion
			// 
			resources.ApplyResources(this.l_currentVersion, "l_currentVersion");
			this.l_currentVersion.ForeColor = System.Drawing.Color.Black;
			this.l_currentVersion.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_currentVersion.Name = "l_currentVersion";
			// 
			// l_currentLicense
			// 
			resources.ApplyResources(this.l_currentLicense, "l_currentLicense");
			this.l_currentLicense.ForeColor = System.Drawing.Color.Black;
			this.l_currentLicense.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_currentLicense.Name = "l_currentLicense";
			// 
			// l_currentModel
			// 
			resources.ApplyResources(this.l_currentModel, "l_currentModel");
			this.l_currentModel.ForeColor = System.Drawing.Color.Black;
			this.l_currentModel.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_currentModel.Name = "l_currentModel";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
			this.label2.Name = "label2";
			// 
			// l_modelName
			// 
			resources.ApplyResources(this.l_modelName, "l_modelName");
			this.l_modelName.ForeColor = System.Drawing.Color.Black;
			this.l_modelName.JalvirixStyle = JalvirixLabelStyle.Small;
			this.l_modelName.Name = "l_modelName";
			// 
			// b_checkFirmwareUpdate
			// 
			this.b_checkFirmwareUpdate.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_checkFirmwareUpdate, "b_checkFirmwareUpdate");
			this.b_checkFirmwareUpdate.Name = "b_checkFirmwareUpdate";
			this.b_checkFirmwareUpdate.TabStop = false;
			this.b_checkFirmwareUpdate.Click += new System.EventHandler(this.b_checkFirmwareUpdate_Click);
			// 
			// b_close
			// 
			resources.ApplyResources(this.b_close, "b_close");
			this.b_close.JalvirixStyle = JalvirixButtonStyle.OEM;
			this.b_close.Name = "b_close";
			this.b_close.TabStop = false;
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// b_sendFirmware
			// 
			resources.ApplyResources(this.b_sendFirmware, "b_sendFirmware");
			this.b_sendFirmware.JalvirixStyle = JalvirixButtonStyle.OEM;
			this.b_sendFirmware.Name = "b_sendFirmware";
			this.b_sendFirmware.Click += new System.EventHandler(this.b_send_Click);
			// 
			// b_browseFirmware
			// 
			this.b_browseFirmware.JalvirixStyle = JalvirixButtonStyle.OEM;
			resources.ApplyResources(this.b_browseFirmware, "b_browseFirmware");
			this.b_browseFirmware.Name = "b_browseFirmware";
			this.b_browseFirmware.TabStop = false;
			this.b_browseFirmware.Click += new System.EventHandler(this.b_browse_Click);
			// 
			// frmFirmware
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.p_firmware);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFirmware";
			this.Resizable = false;
			this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
			this.ShowInTaskbar = false;
			this.ShowMessageCancel = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFirmware_FormClosing);
			this.Load += new System.EventHandler(this.frmFirmware_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFirmware_KeyDown);
			this.p_firmware.ResumeLayout(false);
			this.p_firmware.PerformLayout();
			this.p_progress.ResumeLayout(false);
			this.p_progress.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
