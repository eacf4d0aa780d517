/*
 * Downloads a file into the user's temp folder while showing progress, then either launches it and
 * ends the application or hands the saved path back to the caller. Load picks the output name,
 * starts an asynchronous WebClient download and starts a background thread that cancels it. The
 * name comes from the constructor, or else from GetFileName, which asks the server for one.
 * Progress events reset the shared timeoutCounter, so the thread only cancels after about ten
 * seconds with no progress. The completion handler sets the dialog result from the cancel and
 * error state, and OutputFilePath is only set once Load has run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using WinForms = System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace QuameTix {
    /// <summary>
    /// Download update dialog
    /// </summary>
    public class frmDownloadUpdateDlg : MetroForm {
        /// <summary>
        /// Timeout counter until download process is canceled
        /// </summary>
        private const int TIMEOUT_DOWNLOAD = 10000;

        #region VARIABLE DECLARATION

        protected internal IContainer components;
        protected internal WinForms.Panel panel2;
        protected internal JalvirixLabel labelInformation;
        protected internal WinForms.ProgressBar progressBar;
        protected internal WinForms.PictureBox pictureBoxIcon;
        protected internal JalvirixButton b_cancel;

        /// <summary>
        /// Download URL path
        /// </summary>
        private readonly string _downloadURL;

        /// <summary>
        /// Output path where the file will be stored
        /// </summary>
        public string OutputFilePath { get; private set; }

        /// <summary>
        /// Output file name
        /// </summary>
        private readonly string _fileName;

        /// <summary>
        /// Execute download file
        /// </summary>
        private readonly bool _execute;

        /// <summary>
        /// Timeout value
        /// </summary>
        private int timeoutCounter = 0;

        /// <summary>
        /// Download client
        /// </summary>
        // ReSharper disable once PrivateFieldCanBeConvertedToLocalVariable
        private WebClient _webClient;

        /// <summary>
        /// Timer thread
        /// </summary>
        private Thread timer;
        #endregion
        

        #region MAIN METHODS

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file_url">File URL</param>
        /// <param name="execute">Execute file</param>
        /// <param name="file_name">Output file name</param>
        public frmDownloadUpdateDlg(string file_url, bool execute = true, string file_name = "") {
            // Runs before TrackScreen because Name is assigned inside InitializeComponent, so the
            // screen is reported under that name.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);

            _downloadURL = file_url;
            _fileName = file_name;
            _execute = execute;
            // OutputFilePath stays empty until Load picks a path, and OnDownloadComplete treats an
            // empty path as a failed download.
            OutputFilePath = "";
        }
        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Form loaded
        /// </summary>
        private void frmDownloadUpdateDlg_Load(object sender, EventArgs e) {
            //set tab order
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // The client exists only from Load onward, so DonwloadTimer and CancelDownload depend
            // on Load having run first.
            _webClient = new WebClient();
            // The address is resolved and parsed before the file name is chosen, so a malformed
            // address throws from Load before anything is downloaded.
            var uri = new Uri(WebAddress.Resolve(_downloadURL));

            // Any name other than the empty string is used as given under the temp folder, so
            // "setup.exe" is saved as <temp>\setup.exe.
            if(_fileName != "") {
                OutputFilePath = Path.Combine(Path.GetTempPath(), _fileName);
            } else {
                // GetFileName returns null or empty when it cannot find a name, and then the
                // dialog closes without downloading.
                string fName = GetFileName(_downloadURL);
                if(!string.IsNullOrEmpty(fName)) {
                    OutputFilePath = Path.Combine(Path.GetTempPath(), fName);
                } else {
                    Close();
                    return;
                }
            }
            // The handlers are attached before the download starts so that no progress or
            // completion event is missed.
            _webClient.DownloadProgressChanged += OnDownloadProgressChanged;
            _webClient.DownloadFileCompleted += OnDownloadComplete;
            _webClient.DownloadFileAsync(uri, OutputFilePath);
            // The watchdog starts after DownloadFileAsync because its loop ends at once while the
            // client is not busy.
            timer = new Thread(DonwloadTimer);
            timer.Start();
        }

        /// <summary>
        /// Download progress status changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Progress status</param>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            // Resetting the counter makes the watchdog measure seconds since the last progress
            // event rather than the total download time.
            timeoutCounter = 0;
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Download completed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Completed event arguments</param>
        protected void OnDownloadComplete(object sender, AsyncCompletedEventArgs e) {
            // Only a download that finished without cancellation or error, with a known path,
            // counts as success; cancellation by the watchdog or by the Cancel button ends up in
            // the else branch.
            if (!e.Cancelled && e.Error == null && !string.IsNullOrEmpty(OutputFilePath)) {
                if (_execute) {
                    // The watchdog is stopped first so that it never reads _webClient after the
                    // client is set to null below.
                    if(timer.IsAlive) {
                        timer.Abort();
                    }

                    _webClient.CancelAsync();
                    _webClient.Dispose();
                    _webClient = null;

                    // With shell execution the file is opened by its type, so an installer runs
                    // and other files open in their associated program.
                    var startInfo = new ProcessStartInfo() {
                        UseShellExecute = true,
                        FileName = OutputFilePath
                    };

                    try {
                        Process.Start(startInfo);
                    } catch(Exception ex) {
                        // If the launch fails, the error is logged and the dialog returns Cancel,
                        // so the application keeps running.
                        SessionLog.WriteError(ex);
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }

                    //close all other instances of the application
                    var currentProcess = Process.GetCurrentProcess();
                    // ReSharper disable once LocalizableElement
                    foreach(var process in Process.GetProcessesByName(currentProcess.ProcessName)) {
                        // Every process with the same name is killed except this one.
                        if(process.Id != currentProcess.Id) {
                            process.Kill();
                        }
                    }
                    //finish application
                    if (IntesisUpdater.IsWinFormsApplication) {
                        // Called inside this dialog's modal loop, Mono's Application.Exit closes
                        // every window but leaves the main loop running, so the program is ended
                        // once the dialog is closed and gone.
                        Disposed += (s, a) => Application.Exit();
                        Close();
                    } else {
                        // Outside WinForms the process ends at once with exit code 0.
                        Environment.Exit(0);
                    }
                } else {
                    // Without execution the file stays at OutputFilePath for the caller, and OK
                    // tells the caller it is complete.
                    DialogResult = DialogResult.OK;
                    CancelDownload(null);
                    Close();
                }
            } else {
                // Covers cancellation, a failed download and a missing output path alike.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Get filename from URI
        /// </summary>
        /// <param name="url">File URL</param>
        /// <param name="httpWebRequestMethod">Http web request method</param>
        /// <returns>File name</returns>
        private static string GetFileName(string url, string httpWebRequestMethod = "HEAD") {
            // Every exception ends in a logged error and a null result, which makes Load close the
            // dialog.
            try {
                var defaultFileName = string.Empty;
                var uri = new Uri(WebAddress.Resolve(url));
                // Schemes other than HTTP and HTTPS skip the request and fall through to the name
                // in the URL path.
                if (uri.Scheme.Equals(Uri.UriSchemeHttp) || uri.Scheme.Equals(Uri.UriSchemeHttps)) {
                    var req = (HttpWebRequest)WebRequest.Create(uri);
                    // Caching is bypassed so that the headers come from the server's current
                    // response.
                    req.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                    req.Method = httpWebRequestMethod;
                    // Redirects are not followed automatically, so each redirect is resolved here
                    // by a new call on its Location value.
                    req.AllowAutoRedirect = false;
                    try {
                        var webResponse = (HttpWebResponse)req.GetResponse();
                        if (webResponse.StatusCode.Equals(HttpStatusCode.Found) ||
                            webResponse.StatusCode.Equals(HttpStatusCode.Moved) ||
                            webResponse.StatusCode.Equals(HttpStatusCode.MovedPermanently)) {
                            // do a recursive call for the redirected url
                            // ReSharper disable once AssignNullToNotNullAttribute
                            if (webResponse.Headers["Location"] != null) {
                                // The recursive call uses the default HEAD method, whatever method
                                // this call was given.
                                defaultFileName = GetFileName(webResponse.Headers["Location"]);
                                return defaultFileName;
                            }
                        }

                        // get the value of Content-Disposition
                        var contentDisposition = webResponse.Headers["content-disposition"];
                        if (!string.IsNullOrEmpty(contentDisposition)) {
                            var lookFor = "filename=";
                            // For the header attachment; filename="tool.exe" the text after
                            // filename= is "tool.exe" with its quotes, which the next step strips;
                            // any text after the name stays in the value.
                            var index = contentDisposition.IndexOf(lookFor, StringComparison.CurrentCultureIgnoreCase);
                            if (index >= 0) {
                                defaultFileName = contentDisposition.Substring(index + lookFor.Length);
                            }

                            if (defaultFileName.StartsWith("\"") && defaultFileName.EndsWith("\"")) {
                                defaultFileName = defaultFileName.Substring(1, defaultFileName.Length - 2);
                            }

                            // keep only the file name part of the header value
                            defaultFileName = Path.GetFileName(defaultFileName) ?? string.Empty;
                            // "." and ".." are rejected so the name cannot point at a folder.
                            if (defaultFileName == "." || defaultFileName == "..") {
                                defaultFileName = string.Empty;
                            }
                        }
                    } catch(WebException e) {
                        SessionLog.WriteError(e);
                        // Error status codes and failed connections land here, so the URL path is
                        // not used as a fallback.
                        return null;
                    }
                }
                if (string.IsNullOrEmpty(defaultFileName)) {
                    // The last segment of the URL path is used as the fallback, so
                    // "/files/setup.exe" gives "setup.exe", while a path ending in "/" gives an
                    // empty name.
                    defaultFileName = Path.GetFileName(uri.LocalPath);
                }

                return defaultFileName;
            }
            catch(WebException e) {
                SessionLog.WriteError(e);
                return null;
            }
            catch(Exception e) {
                SessionLog.WriteError(e);
                return null;
            }
        }

        /// <summary>
        /// Donwload timeout timer
        /// </summary>
        private void DonwloadTimer() {
            // The counter rises once per second up to TIMEOUT_DOWNLOAD / 1000 = 10, and the
            // progress handler sets it back to 0, so only ten quiet seconds reach the limit; the
            // loop also ends when the download finishes.
            while(timeoutCounter < TIMEOUT_DOWNLOAD / 1000 && _webClient.IsBusy) {
                timeoutCounter += 1;
                Thread.Sleep(1000);
            }
            // A download that is still running is cancelled, which raises the completion event
            // with Cancelled set and closes the dialog with Cancel.
            if (_webClient.IsBusy) {
                CancelDownload(null);
            }
        }

        /// <summary>
        /// Cancel download
        /// </summary>
        /// <param name="state">State object</param>
        private void CancelDownload(object state) {
            // CancelAsync is only called while a download is running.
            if (_webClient.IsBusy) {
                _webClient.CancelAsync();
            }
        }

        /// <summary>
        /// Cancel button click event
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e) {
            // Answering Yes cancels through the completion handler, while No leaves the download
            // running.
            if (MetroMessageBox.Show(this, Resources.message_cancelDownload, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                CancelDownload(null);
            }
        }
        #endregion

        #region DESIGNER

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing) {
            // The designer components are disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support method
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDownloadUpdateDlg));
            panel2 = new WinForms.Panel();
            b_cancel = new JalvirixButton();
            pictureBoxIcon = new WinForms.PictureBox();
            labelInformation = new JalvirixLabel();
            progressBar = new WinForms.ProgressBar();
            panel2.SuspendLayout();
            ((ISupportInitialize)pictureBoxIcon).BeginInit();
            SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(b_cancel);
            panel2.Controls.Add(pictureBoxIcon);
            panel2.Controls.Add(labelInformation);
            panel2.Controls.Add(progressBar);
            panel2.Name = "panel2";
            // 
            // b_cancel
            // 
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // pictureBoxIcon
            // 
            pictureBoxIcon.Image = Resources.download;
            resources.ApplyResources(pictureBoxIcon, "pictureBoxIcon");
            pictureBoxIcon.Name = "pictureBoxIcon";
            pictureBoxIcon.TabStop = false;
            // 
            // labelInformation
            // 
            resources.ApplyResources(labelInformation, "labelInformation");
            labelInformation.ForeColor = Color.Black;
            labelInformation.JalvirixStyle = JalvirixLabelStyle.Small;
            labelInformation.Name = "labelInformation";
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            // 
            // frmDownloadUpdateDlg
            // 
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel2);
            KeyPreview = true;
            Name = "frmDownloadUpdateDlg";
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            TopMost = true;
            Load += frmDownloadUpdateDlg_Load;
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)pictureBoxIcon).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
