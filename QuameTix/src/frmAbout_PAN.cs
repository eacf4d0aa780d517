/*
 * About box that also holds the user's analytics choice. The constructor loads the stored flag
 * into the checkbox, and the close button writes the checkbox back before closing, so a change is
 * saved when that button closes the form.
 */
using MetroFramework.Forms;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    public partial class frmAbout_PAN : MetroForm
    {
        public frmAbout_PAN()
        {
            this.Owner = Program.GetMainForm(null);
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            // Runs after InitializeComponent so the stored flag overrides the designer's default
            // of checked.
            this.cb_analyticsEnabled.Checked = JalvirixAnalytics.UserAnalyticsEnabled;
        }

        private void b_close_Click(object sender, EventArgs e)
        {
            // Written before Close so the value is stored while the checkbox still holds the
            // user's choice.
            JalvirixAnalytics.UserAnalyticsEnabled = cb_analyticsEnabled.Checked;
            this.Close();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            l_version.Text = String.Format(Properties.Resources.lb_version, VersioningUtils.GetSWVersionString());
            // The link takes the OEM color at load time instead of the designer's color.
            this.linkLabel1.LinkColor = JalvirixOem.CorporativeColor;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/products/ac-interfaces/oem-gateways");
        }
    }
}
