/*
 * Shows a dialog that receives a complete project from a device through a V6CommObject and unpacks
 * it into temporary files. Load starts DownloadCompleteFile, which checks the connection, resets
 * the progress controls, attaches three handlers to the comm object's events and starts the
 * transfer. Progress events update the bar and percent label through helpers that re-invoke
 * themselves on the UI thread when needed. On success the received bytes are split into XBL data
 * and a project zip, which is extracted, and ProjectPath, XblPath and DialogResult OK are set. On
 * failure an error message is shown and DialogResult becomes Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelroTor;
using System.Linq;
using System.IO.Compression;
using System.IO;
using SelroTor.Enums;
using QuameTix.JalvirixUtils;
using System.Security.Cryptography;
using MetroFramework.Controls;
using MetroFramework.Forms;
using MetroFramework;

namespace QuameTix
{
    /// <summary>
    /// Modal form that receives the complete project file from the connected device
    /// </summary>
    public partial class frmReceive : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Set by CompleteReceivedOK to a file found in the extracted temp folder, or to "" when
        /// extraction fails; the NOK and cancel paths leave it as it was.
        /// </summary>
        public string ProjectPath { get; set; }
        /// <summary>
        /// Assigned only at the very end of a successful reception, to the temp xblConfig.xbl path.
        /// </summary>
        public string XblPath { get; set; }

        //Form delegates definition
        private delegate void CloseFormCallback(MetroForm myForm);
        /// <summary>
        /// Each callback delegate matches the signature of the helper below it, so a helper can
        /// pass itself to Invoke with the same arguments and run again on the UI thread.
        /// </summary>
        private delegate void IncrementProgressBarCallback(MetroProgressBar pb);
        private delegate void SetControlVisibleCallback(
            System.Windows.Forms.Control ctrl,
            bool visible);
        private delegate void SetMaximumProgressBarCallback(MetroProgressBar pb, int max);
        private delegate void SetTextInLabelCallback(
            System.Windows.Forms.Label l,
            string text,
            System.Drawing.Font f,
            System.Drawing.Color c);

        #region Public events utilities
        /// <summary>
        ///  Close the specified control window
        /// </summary>
        /// <param name="myForm"></param>
        public void CloseForm(MetroForm myForm)
        {
            // Off the UI thread this branch re-enters CloseForm through a synchronous Invoke, and
            // that second pass takes the else branch.
            if (this.InvokeRequired)
            {
                CloseFormCallback d = new CloseFormCallback(CloseForm);
                Invoke(d, new object[] { myForm });
            }
            else
            {
                myForm.Close();
            }
        }

        /// <summary>
        /// Set the maximum selected value for the progress bar
        /// </summary>
        /// <param name="pb"></param>
        /// <param name="max"></param>
        public void SetMaximumProgressBar(MetroProgressBar pb, int max)
        {
            if (pb.InvokeRequired)
            {
                SetMaximumProgressBarCallback d = new SetMaximumProgressBarCallback(SetMaximumProgressBar);
                Invoke(d, new object[] { pb, max });
            }
            else
            {
                pb.Maximum = max;
                pb.Update();
            }
        }

        /// <summary>
        /// Increment the value of the progress bar by its stepping value
        /// </summary>
        /// <param name="pb"></param>
        public void IncrementProgressBar(MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {
                // Advances by Step, which DownloadCompleteFile sets to 1024, so each progress
                // event moves the bar a fixed 1024 whatever position was reported.
                pb.Increment(pb.Step);
                pb.Update();
            }
        }

        /// <summary>
        /// Set selected text in a specified label
        /// </summary>
        /// <param name="l"></param>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="c"></param>
        private void SetTextInLabel(Label l, string text, System.Drawing.Font f, System.Drawing.Color c)
        {
            if (l.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { l, text, f, c });
            }
            else
            {
                // Callers in this file pass the label's current Font and ForeColor, so in practice
                // only the text changes.
                l.Font = f;
                l.ForeColor = c;
                l.Text = text;
                l.Update();
            }
        }

        /// <summary>
        /// Set visibility status for the control
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="visible"></param>
        public void SetControlVisible(System.Windows.Forms.Control ctrl, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlVisibleCallback d = new SetControlVisibleCallback(SetControlVisible);
                Invoke(d, new object[] { ctrl, visible });
            }
            else
            {
                ctrl.Visible = visible;
            }
        }
        #endregion
        #region Overrided Constructors

        /// <summary>
        /// Comm object supplied by the caller; the transfer handlers are attached to it here and
        /// detached on cancel or dispose.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Create an instance for the dialog
        /// </summary>
        /// <param name="mComm"></param>
        public frmReceive(V6CommObject mComm)
        {
            //Set the owner
            Owner = Program.GetMainForm();

            this._mComm = mComm;

            //Initialize the component
            InitializeComponent();

            //Track Google Analytics - Screen
            JalvirixAnalytics.TrackScreen(this.Name);
        }
        #endregion

        #region Private events
        /// <summary>
        /// Initialize the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmReceive_Load(object sender, EventArgs e)
        {
            //Set tab order manager
            TabOrderManager _tom = new TabOrderManager(this);
            _tom.SetTabOrder();

            // Runs from Load, so the transfer starts as soon as the dialog is loaded, without any
            // user action.
            DownloadCompleteFile();
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Function to download the complete file to test it
        /// </summary>
        private void DownloadCompleteFile()
        {
            // Without a connection the dialog closes as Cancel before any handler is attached or
            // any transfer starts.
            if (!_mComm.Connected)
            {
                MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.message_unableDownload, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            //Set variables to default values
            pb_scan.Maximum = _mComm.totalReceptionBytes;
            pb_scan.Value = 0;
            // With, say, Maximum 10240, ten progress events fill the bar.
            pb_scan.Step = 1024;
            pb_scan.Visible = true;
            // Seeded here and replaced by the total carried in every progress event.
            totalBytesRec = _mComm.totalReceptionBytes;
            l_percentScan.Text = "0 %";
            l_percentScan.Visible = true;
            l_info.Visible = true;
            l_info.Text = QuameTix.Forms.Resources.text_receivingProject;

            // Removing before adding means that handlers already attached to this comm object are
            // not added a second time.
            this._mComm.IncrementReceiveData -= new System.EventHandler(UpdateReceptionProgressBar);
            this._mComm.CompleteReceivedOK -= new System.EventHandler(CompleteReceivedOK);
            this._mComm.CompleteReceivedNOK -= new System.EventHandler(CompleteReceivedNOK);

            _mComm.IncrementReceiveData += new EventHandler(UpdateReceptionProgressBar);
            _mComm.CompleteReceivedOK += new EventHandler(CompleteReceivedOK);
            _mComm.CompleteReceivedNOK += new EventHandler(CompleteReceivedNOK);
            pb_scan.Maximum = _mComm.totalReceptionBytes;
            // Starts the transfer; results come back only through the three events attached above.
            _mComm.ReceiveCMPLTFile();
        }

       
        /// <summary>
        /// The sender carries the received byte array, not the raising object. The message box goes
        /// through Invoke, since this can run away from the UI thread.
        /// </summary>
        private void CompleteReceivedOK(object sender, EventArgs e)
        {
            string P_filePath = Path.GetTempPath() + "receivedFile.zip"; //It could be store the file in other folder instead of temp
            string P_xblPath = Path.GetTempPath() + "xblConfig.xbl";

            // Leftover copies from an earlier reception are deleted first.
            if (File.Exists(P_filePath)) File.Delete(P_filePath);
            if (File.Exists(P_xblPath)) File.Delete(P_xblPath);

            // Paths and files declaration
            string P_outputPath = Path.GetTempPath() + "LB";

            byte[] receivedArray = ((byte[])sender);
            // ProjectUtils splits the complete buffer into its XBL part and its project part; the
            // project part is written as a zip file.
            byte[] xblArray = ProjectUtils.ExtractXBLDataFromComplete(receivedArray);
            byte[] projectArray = ProjectUtils.ExtractProjectData(receivedArray);

            File.WriteAllBytes(P_filePath, projectArray);
            File.WriteAllBytes(P_xblPath, xblArray);

            ZipArchive LBfile = null;
            try
            {
                //Decompress LibreBox files
                LBfile = ZipFile.OpenRead(P_filePath);
                // The output folder is cleared first because ZipArchive.ExtractToDirectory throws
                // if a file it would write already exists.
                if (Directory.Exists(P_outputPath)) Directory.Delete(P_outputPath, true);
                LBfile.ExtractToDirectory(P_outputPath);
            }
            catch
            {
                //Warn that project is not valid
                this.Invoke((Action)(() =>
                    MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.error_uncompressProject, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                // Failure cleanup disposes the archive, deletes the zip and any partly extracted
                // folder, and returns without setting DialogResult OK; the XBL file stays on disk.
                if (LBfile != null)
                    LBfile.Dispose();
                if (File.Exists(P_filePath))
                    File.Delete(P_filePath);
                if (Directory.Exists(P_outputPath))
                    Directory.Delete(P_outputPath, true);
                ProjectPath = "";
                return;
            }
            //Set the path of the extracted file in order to open it
            var files = Directory.GetFiles(Path.GetTempPath() + @"\LB");
            // ProjectPath ends as the last path GetFiles returns; only files directly in the
            // folder are seen, not subfolders.
            foreach (string filename in files) ProjectPath = filename;

            //Finish
            if (LBfile != null) LBfile.Dispose();
            if (File.Exists(P_filePath)) { File.Delete(P_filePath); }

            this.DialogResult = DialogResult.OK;
            XblPath = P_xblPath;
        }

        private void CompleteReceivedNOK(object sender, EventArgs e)
        {
            string messageError;
            // The error code arrives as the sender and is cast to the DataReceptionError enum.
            DataReceptionError error = (DataReceptionError)sender;
            // If the dialog is already marked Cancel, the failure is only logged and no message is
            // shown.
            if (this.DialogResult == DialogResult.Cancel)
            {
                SessionLog.WriteError("frmReceive: Receive aborted", SessionLog.LOG_LEVELS.LOG_IMPORTANT);
                return;
            }
            // Each known code maps to its own resource text; any other value gets the generic
            // unknown-error text.
            switch (error)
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

            // Control.Invoke needs a window handle, so one is created first if the form doesn't
            // have one yet.
            if (!IsHandleCreated) CreateControl();
            SessionLog.WriteError("frmReceive error: " + messageError, SessionLog.LOG_LEVELS.LOG_IMPORTANT);
            this.Invoke((Action)(() =>
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorTransfer + messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
        #region Private events
        /// <summary>
        /// Update the progress bar according to the data received in the event
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void UpdateReceptionProgressBar(object s, EventArgs e)
        {
            // The sender's text has the form "pos;max"; for "5120;20480", pos is 5120 and max
            // 20480, giving 5120 * 100 / 20480 = 25 %.
            int pos; int max = 1;
            int.TryParse(s.ToString().Split(';')[0], out pos);
            int.TryParse(s.ToString().Split(';')[1], out max);
            totalBytesRec = max;

            // Capping pos at the total keeps the label at or below 100 %.
            if (pos > totalBytesRec) pos = totalBytesRec;

            // The bar's Maximum changes only when the reported total differs from the current one.
            if (max != pb_scan.Maximum)
                SetMaximumProgressBar(pb_scan, max);
            // The bar steps by 1024 while the label uses the reported position, so the two can
            // disagree; after three events at position 4000 the bar shows 3072.
            IncrementProgressBar(pb_scan);

            int percent = pos * 100 / totalBytesRec;

            SetTextInLabel(l_percentScan, percent.ToString() + " %", l_percentScan.Font, l_percentScan.ForeColor);

        }

        /// <summary>
        /// Close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Detaching before setting Cancel and closing stops later transfer events from
            // reaching this dialog.
            this._mComm.CompleteReceivedNOK -= new System.EventHandler(CompleteReceivedNOK);
            this._mComm.CompleteReceivedOK -= new System.EventHandler(CompleteReceivedOK);
            this._mComm.IncrementReceiveData -= new System.EventHandler(UpdateReceptionProgressBar);
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
        #region Private variables
        /// <summary>
        /// Latest total byte count from the comm object, used as the divisor for the percent label.
        /// </summary>
        int totalBytesRec;
        #endregion
    }
}
