/*
 * About box that shows the software version and a mail link; the constructor sets the owner and
 * reports the screen, Load fills in the version text, and the button only closes the form.
 */
using MetroFramework.Forms;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    public partial class frmAbout_ALE : MetroForm
    {
        public frmAbout_ALE()
        {
            this.Owner = Program.GetMainForm(null);
            InitializeComponent();
            // Name is assigned inside InitializeComponent, so tracking has to come after it.
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void b_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            // lb_version is a format string whose {0} receives the version string.
            l_version.Text = String.Format(Properties.Resources.lb_version, VersioningUtils.GetSWVersionString());
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A mailto URI is handed to the shell, which opens the default mail program.
            System.Diagnostics.Process.Start("mailto:support@partner.example");
        }
    }
}
