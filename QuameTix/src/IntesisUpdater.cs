using System;
using System.Windows.Forms;
using MetroFramework;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    /// <summary>
    /// Updates the program itself: asks the software server (JalvirixServer.GetSoftwareLastVersion)
    /// for the last version, and when it is a newer official one offers to download and run its
    /// installer (frmDownloadUpdateDlg), which then ends the program.
    /// </summary>
    public static class IntesisUpdater
    {
        /// <summary>
        /// Whether the program runs a Windows Forms message loop, so the download dialog ends it
        /// with Application.Exit rather than Environment.Exit.
        /// </summary>
        public static bool IsWinFormsApplication
        {
            get { return Application.MessageLoop; }
        }

        /// <summary>
        /// reportNoUpdate also tells the user when there is nothing newer, or that the check failed
        /// (a check the user asked for); the check at start-up stays silent then.
        /// </summary>
        public static void Start(string url, bool reportNoUpdate = true)
        {
            ServerError error;
            SoftwareResult software = JalvirixServer.GetSoftwareLastVersion(out error, url);
            if (software == null || !IsNewerVersion(software.Version, VersioningUtils.GetSWVersionString(), VersioningUtils.IsReleaseCandidate))
            {
                string result = Properties.Resources.message_upToDate;
                if (error != ServerError.NO_ERROR)
                {
                    SessionLog.WriteError("Software update check: " + error);
                    // No answer from the server, or one without this software or not readable.
                    result = error == ServerError.ERROR_REQUEST || error == ServerError.ERROR_CONNECTING
                        ? Properties.Resources.error_rcfConnectServer : Properties.Resources.message_unableUpdate;
                }
                if (reportNoUpdate)
                {
                    MetroMessageBox.Show(Owner, result, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            string message = Properties.Resources.warning_updateMessage + " (" + software.Version + ")";
            if (!string.IsNullOrEmpty(software.Description))
            {
                message += Environment.NewLine + software.Description;
            }
            if (MetroMessageBox.Show(Owner, message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            using (frmDownloadUpdateDlg download = new frmDownloadUpdateDlg(software.File))
            {
                download.StartPosition = FormStartPosition.CenterParent;
                download.ShowDialog(Owner);
            }
        }

        /// <summary>
        /// Only an official server version is offered: one above the running version, or equal to
        /// it when the running one is a release candidate of that version.
        /// </summary>
        internal static bool IsNewerVersion(string serverVersion, string currentVersion, bool currentIsReleaseCandidate)
        {
            Version server;
            Version current;
            if (string.IsNullOrEmpty(serverVersion) || !VersioningUtils.IsOfficialVersion(serverVersion, true)
                || !Version.TryParse(serverVersion, out server) || !Version.TryParse(currentVersion, out current))
            {
                return false;
            }
            int compare = server.CompareTo(current);
            return currentIsReleaseCandidate ? compare >= 0 : compare > 0;
        }

        private static IWin32Window Owner
        {
            get { return Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null; }
        }
    }
}
