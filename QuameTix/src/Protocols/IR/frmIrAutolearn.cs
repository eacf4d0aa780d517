/*
 * Runs a modal dialog that has the connected gateway learn an IR pulse, sends that pulse to a
 * server to get matching RCF codes, and lets the user pick one. The learn button first checks the
 * device and its firmware through CheckConnectedDevice, then sends the start command. Gateway
 * replies arrive through the NewCommMessage event in NewMessageReceived, which may run off the UI
 * thread, so UI updates go through Invoke. A success reply passes the Base64 pulse to
 * GetRcfFromServer, which fills rcfList and lb_validRcf in the same order. Save returns the chosen
 * code in SelectedRcf with DialogResult.OK.
 */
namespace QuameTix.Protocols.IR
{
    using QuameTix.Forms.MultiGateway;
    using QuameTix.Protocols.IR.Models;
    using SelroTor;
    using MetroFramework.Forms;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public partial class frmIrAutolearn : MetroForm
    {
        #region Definitions

        /// <summary>
        /// Lets SetTextInControl pass itself to Invoke when it must run again on the UI thread.
        /// </summary>
        private delegate void SetTextInControlCallback(Control ctrl, string text);

        /// <summary>
        /// Outgoing commands are prefixed with "1IR:CMD:". Any incoming line that contains this
        /// text sets isLearning.
        /// </summary>
        private const string CMD_LEARN_START = "ALEARN:START";

        private const string CMD_LEARN_STOP = "ALEARN:STOP";        

        #endregion

        #region Attributes

        #region Private attributes

        /// <summary>
        /// Holds the server's codes in the same order as the items in lb_validRcf, so a list box
        /// index is also an index here. It stays null until the first lookup that returns codes.
        /// </summary>
        List<int> rcfList;

        SelroTor.V6CommObject commObject;

        DiscoveredDevice connectedDevice;

        List<IrBrand> brands;

        /// <summary>
        /// Holds the last Base64 pulse taken from a gateway success line.
        /// </summary>
        private string recPulse;
        private string firmwareId;
        private string otaServer;
        /// <summary>
        /// Becomes true once the gateway echoes the start command, and false again on a success or
        /// error reply. Cancel sends the stop command only while it is true.
        /// </summary>
        private bool isLearning = false;

        #endregion

        #region Public attributes

        /// <summary>
        /// Set only by a successful save; the caller reads it after the dialog closes.
        /// </summary>
        public int SelectedRcf { get; set; }

        /// <summary>
        /// Set to true by CheckConnectedDevice when the device firmware is older than the server
        /// version and the user has not declined the update. The caller can read it after the form
        /// closes.
        /// </summary>
        public bool ForceFirwamreUpdate { get; set; }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// When called off the UI thread, calls itself again through the form's Invoke, which waits
        /// until the UI thread has set the text.
        /// </summary>
        private void SetTextInControl(Control ctrl, string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (ctrl.InvokeRequired)
            {
                SetTextInControlCallback d = new SetTextInControlCallback(SetTextInControl);
                this.Invoke(d, new object[] { ctrl, text });
            }
            else
            {
                ctrl.Text = text;
            }
        }
        #endregion
        
        #region Constructor

        /// <summary>
        /// Subscribes to gateway messages only after InitializeComponent, because the handler
        /// writes to tb_pulse and lb_validRcf.
        /// </summary>
        public frmIrAutolearn(V6CommObject comm, List<IrBrand> brands, string fwId, DiscoveredDevice connectedDevice, string server)
        {
            this.connectedDevice = connectedDevice;
            this.firmwareId = fwId;

            commObject = comm;
            this.brands = brands;
            otaServer = server;
            InitializeComponent();
            commObject.NewCommMessage += NewMessageReceived;
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Removes the message handler on every close path, including closes that skip the button
        /// handlers.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            commObject.NewCommMessage -= NewMessageReceived;
            base.OnFormClosed(e);
        }
        #endregion

        #region Events

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Sends the stop command only if the gateway has confirmed that learning started.
            if (commObject.Connected && isLearning)
            {
                commObject.SendString("1IR:CMD:" + CMD_LEARN_STOP, true);
            }
            this.DialogResult = DialogResult.Cancel;
            commObject.NewCommMessage -= NewMessageReceived;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // Rejects a code that no brand supports, so items marked "(Not supported)" can be
            // selected but not saved. The selected index is used directly as an index into
            // rcfList.
            if (!brands.Any(x => x.ContainsRcfValue(rcfList[lb_validRcf.SelectedIndex])))
            {
                MetroFramework.MetroMessageBox.Show(
                  this,
                  Resources.recognizer_rcfNotSupported,
                  string.Empty,
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SelectedRcf = rcfList[lb_validRcf.SelectedIndex];
            this.DialogResult = DialogResult.OK;
            commObject.NewCommMessage -= NewMessageReceived;
            Close();
        }

        /// <summary>
        /// The sender object's string form is the message. It is split on CRLF and each line is
        /// checked on its own. The start check is outside the if/else chain, so one line can match
        /// both the start text and a reply.
        /// </summary>
        private void NewMessageReceived(object s, EventArgs e)
        {
            string[] messageLines = Regex.Split(s.ToString(), "\r\n");
            foreach (string m in messageLines)
            {
                if (m.Contains(CMD_LEARN_START))
                {
                    isLearning = true;
                }
                if (m.Contains("ALEARN:OK:"))
                {
                    isLearning = false;
                    // Takes the fifth colon-separated field. For a line of the form
                    // A:B:ALEARN:OK:P, index 4 is P. The server lookup that follows runs
                    // synchronously on the thread that raised the event.
                    recPulse = m.Split(':')[4];
                    SetTextInControl(tb_pulse, recPulse);
                    GetRcfFromServer(recPulse);
                }
                else if (m.Contains("ALEARN:ERR:TIMEOUT"))
                {
                    isLearning = false;
                    // The message box is marshalled to the UI thread because this handler may be
                    // running on another thread.
                    this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(
                     this,
                     Resources.msg_timeoutAutolearn,
                     string.Empty,
                     MessageBoxButtons.OK, MessageBoxIcon.Information)));                    
                }
                else if (m.Contains("ALEARN:ERR:BADLEN"))
                {
                    isLearning = false;
                    this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(
                     this,
                     Resources.msg_badlenAutolearn,
                     string.Empty,
                     MessageBoxButtons.OK, MessageBoxIcon.Information)));                    
                }
            }
        }

        /// <summary>
        /// Does nothing for a null or empty pulse. A string that is not valid Base64, or any
        /// exception during the server lookup, is logged and reported as an invalid pulse. The
        /// debug button also calls this with tb_pulse text, which may still hold the waiting
        /// message.
        /// </summary>
        private void GetRcfFromServer(string recPulse)
        {
            if (!string.IsNullOrEmpty(recPulse))
            {
                try
                {
                    byte[] irPulse = Convert.FromBase64String(recPulse);
                    RcfManager rcfManager = new RcfManager(otaServer);
                    string errorMessage;
                    List<int> rcfRes = rcfManager.GetAutolearnResponse(irPulse, firmwareId, connectedDevice.SerialNumber,
                        out errorMessage);

                    // An empty result shows the error message returned by the server instead of
                    // changing the list.
                    if (rcfRes.Any())
                    {
                        this.Invoke(new Action(() =>
                         {
                             lb_validRcf.Items.Clear();
                             if (rcfRes.Any())
                             {
                                 // Rebuilds rcfList with every returned code, supported or not, so
                                 // its indices stay aligned with the list box items.
                                 rcfList = new List<int>();
                                 foreach (int rid in rcfRes)
                                 {
                                     rcfList.Add(rid);
                                     if (brands.Any(x => x.ContainsRcfValue(rid)))
                                     {
                                         lb_validRcf.Items.Add("RCF_" + rid);
                                     }
                                     else
                                     {
                                         lb_validRcf.Items.Add("RCF_" + rid + "_(Not supported)");
                                     }
                                 }
                                 // Preselects the first code so that save has a valid index as
                                 // soon as it is enabled.
                                 lb_validRcf.SelectedIndex = 0;
                                 b_save.Enabled = true;
                             }

                         }));
                    }
                    else
                    {
                        this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(
                   this,
                   errorMessage,
                   string.Empty,
                   MessageBoxButtons.OK, MessageBoxIcon.Information)));
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                    this.Invoke(new Action(() => MetroFramework.MetroMessageBox.Show(
                   this,
                   Resources.error_rcfInvalidPulse,
                   string.Empty,
                   MessageBoxButtons.OK, MessageBoxIcon.Information)));
                }
            }
        }

        /// <summary>
        /// When the check fails, shows the message over the first open form if showMessage is set.
        /// If a firmware update is required, it closes the dialog, and ForceFirwamreUpdate tells
        /// the caller why. On success it clears the old results and sends the start command with
        /// the argument 10000.
        /// </summary>
        private void b_learn_Click(object sender, EventArgs e)
        {
            string errorMessage;
            bool fwUpdateRequired;
            bool showMessage;
            if (!CheckConnectedDevice(out errorMessage, out fwUpdateRequired, out showMessage))
            {
                if (showMessage)
                {
                    MetroFramework.MetroMessageBox.Show(
                  Application.OpenForms[0],
                  errorMessage,
                  string.Empty,
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                if (fwUpdateRequired)
                {
                    commObject.NewCommMessage -= NewMessageReceived;
                    Close();
                }                
                return;
            }

            b_save.Enabled = false;
            lb_validRcf.Items.Clear();
            tb_pulse.Clear();
            tb_pulse.Text = Resources.text_waitingPulse;

            commObject.SendString("1IR:CMD:" + CMD_LEARN_START + ":10000", true);
        }

        /// <summary>
        /// Returns false with a no-connection error when there is no device, no connection or no
        /// device version. Returns false with a compatibility error when the server version lookup
        /// fails. Returns true when the device version is at least the server version. For example,
        /// device 1.2.0 against server 1.3.0 takes the update path.
        /// </summary>
        private bool CheckConnectedDevice(out string errorMessage, out bool fwUpdateRequired, out bool showMessage)
        {
            fwUpdateRequired = false;
            showMessage = true;
            if (connectedDevice == null || !commObject.Connected || connectedDevice.AppVersion == null)
            {
                errorMessage = Resources.error_gwNoConnected;
                return false;
            }

            Version firmwareVersion;
            RcfManager rcfManager = new RcfManager(otaServer);
            bool serverResult = rcfManager.GetLocalFwVersion(out firmwareVersion, connectedDevice.AppName);
            if (serverResult)
            {
                // A device version string that Version cannot parse throws here, and the exception
                // reaches the click handler.
                if (new Version(connectedDevice.AppVersion) >= firmwareVersion)
                {
                    errorMessage = string.Empty;
                    return true;
                }

                errorMessage = Resources.warning_updateGwFw;
                // For these two app names the user is asked directly. showMessage is cleared so
                // the warning is not shown a second time, and answering No lets learning go ahead
                // on the older firmware.
                if (connectedDevice.AppName == "IS_IR_485_1_E" 
                    || connectedDevice.AppName == "IN485UNI001I100")
                {
                    showMessage = false;
                    DialogResult messageResult = MetroFramework.MetroMessageBox.Show(
                      this,
                      Forms.MultiGateway.Resources.message_apiVersionHigherUpdate,
                      string.Empty,
                      MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                    if (messageResult.Equals(DialogResult.No))
                    {
                        errorMessage = string.Empty;
                        ForceFirwamreUpdate = false;
                        fwUpdateRequired = false;
                        return true;
                    }
                }

                fwUpdateRequired = true;
                ForceFirwamreUpdate = true;
                return false;
            }

            errorMessage = Resources.error_fwRcfCompatibility;            
            fwUpdateRequired = false;
            return false;
        }

        /// <summary>
        /// Owner-draws each item with an end ellipsis, growing ItemHeight to at least the font
        /// height first. Any exception is logged and the list is cleared. This includes e.Index
        /// being -1 when there is no item to draw.
        /// </summary>
        private void lb_validRcf_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // The item height should equal to or larger than the font height
                if (lb_validRcf.ItemHeight < e.Font.Height)
                {
                    lb_validRcf.ItemHeight = e.Font.Height;
                }

                // Draw the background of the list box
                e.DrawBackground();
                ListBox lst = (ListBox)sender;
                TextFormatFlags flags = TextFormatFlags.EndEllipsis;

                // Draw the text of the list box
                TextRenderer.DrawText(e.Graphics, lst.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, flags);

                // Draw the focus rectangle around the selected item
                e.DrawFocusRectangle();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error on lb_validRcf_DrawItem: " + ex.Message, 0);
                lb_validRcf.Items.Clear();
            }
        }

        /// <summary>
        /// Ctrl+Alt+D toggles the check-pulse button; KeyPreview on the form lets it see the keys
        /// before the focused control does.
        /// </summary>
        private void frmIrAutolearn_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt && e.KeyCode == Keys.D)
            {

                b_checkPulse.Visible = !b_checkPulse.Visible;
            }
        }

        /// <summary>
        /// Runs the server lookup again with whatever is typed in tb_pulse, so a pulse can be
        /// entered or edited by hand.
        /// </summary>
        private void b_checkPulse_Click(object sender, EventArgs e)
        {
            this.GetRcfFromServer(tb_pulse.Text);
        }
        #endregion
    }
}
