/*
 * Shows a modal notice that the running build is a release candidate or a test version. The notice
 * includes version text, a warning, an update note, the logo and a news link. The constructor only
 * records which kind of build it is, and the texts are chosen from that flag when the form loads.
 */
using System;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.Forms.Modals;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    public partial class frmTestVersion : MetroForm
    {
        private bool releaseCandidate;
        public frmTestVersion(bool rc)
        {
            releaseCandidate = rc;
            // The owner is assigned before InitializeComponent, tying the form to the main window
            // from the start.
            this.Owner = Program.GetMainForm();  //parent window
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void b_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmTestVersion_Load(object sender, EventArgs e)
        {
            TabOrderManager tabo = new TabOrderManager(this);
            tabo.SetTabOrder();

            // A release candidate shows the software version together with RcVersion, while a test
            // build shows only the software version.
            if (releaseCandidate)
            {
                l_version.Text = string.Format(Forms.Modals.Resources.lb_releaseCandidate, VersioningUtils.GetSWVersionString(), VersioningUtils.RcVersion);
            }
            else
            {
                l_version.Text = string.Format(Forms.Modals.Resources.lb_releaseTest, VersioningUtils.GetSWVersionString());
            }

            if (releaseCandidate)
            {
                // The warning uses a different resource text for each kind of build, with the
                // application name inserted into it.
                l_warnTestVersion.Text = string.Format(Properties.Resources.warning_rcMessage, JalvirixOem.ApplicationName);
            }
            else
            {
                l_warnTestVersion.Text = string.Format(Properties.Resources.warning_testMessage, JalvirixOem.ApplicationName);
            }
            l_warnUpdate.Text = Properties.Resources.warning_updateMessage;

            // Logo Jalvirix
            pb_logoJalvirix.Size = JalvirixOem.GetLogoSize;
            pb_logoJalvirix.BackgroundImage = JalvirixOem.GetLogo;

            // Link to news site (URL)
            linkLabel1.Text = JalvirixOem.NewsURL;
            linkLabel1.LinkColor = JalvirixOem.CorporativeColor;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The same address shown as the link text is opened through the shell's default
            // handler for it.
            System.Diagnostics.Process.Start(JalvirixOem.NewsURL);
        }
    }
}
