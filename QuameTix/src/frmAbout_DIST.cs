/*
 * About dialog owned by the main form: it records a screen view when constructed, sets the tab
 * order and fills in the version label on Load, and its button closes it.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    public partial class frmAbout_DIST : MetroFramework.Forms.MetroForm
    {

        #region Constructors

        public frmAbout_DIST()
        {
            Owner = Program.GetMainForm();
            InitializeComponent();

            // UA
            JalvirixAnalytics.TrackScreen(this.Name);
        }

#endregion

#region WindowsControls


        private void b_close_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #endregion

#region Methods

        private void frmAbout_Load(System.Object sender, System.EventArgs e)
		{
            // Tab order is worked out on Load, after InitializeComponent has created the controls.
            TabOrderManager tm = new TabOrderManager(this);
            tm.SetTabOrder();

            // The version resource is a format string, and GetSWVersionString fills its
            // placeholder.
            l_version.Text = string.Format(Properties.Resources.lb_version, VersioningUtils.GetSWVersionString());
		}

        private void linkLabel1_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.oem-partner.example/");
        }

        #endregion
    }
}
