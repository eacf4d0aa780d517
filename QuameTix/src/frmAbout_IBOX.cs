/*
 * Shows a fixed-size dialog with the application name, the version and one button that closes it.
 * That button is both AcceptButton and CancelButton, so Enter and Escape also close the dialog.
 * The texts are filled in on Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    /// <summary>
    /// About box of the program under its own brand (JalvirixOem.About): name, version and a
    /// button to close it.
    /// </summary>
    public class frmAbout_IBOX : MetroForm
    {
        private JalvirixLabel l_application;
        private JalvirixLabel l_version;
        private JalvirixButton b_close;

        public frmAbout_IBOX()
        {
            // The owner is set before the controls are built.
            Owner = Program.GetMainForm(null);
            InitializeComponent();
            // Runs after InitializeComponent, which sets Name, so the screen is tracked as
            // "frmAbout_IBOX".
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void InitializeComponent()
        {
            l_application = new JalvirixLabel();
            l_version = new JalvirixLabel();
            b_close = new JalvirixButton();
            SuspendLayout();

            l_application.JalvirixStyle = JalvirixLabelStyle.Title;
            l_application.ForeColor = Color.DimGray;
            l_application.Location = new Point(20, 30);
            l_application.Size = new Size(320, 30);

            l_version.JalvirixStyle = JalvirixLabelStyle.Title;
            l_version.ForeColor = Color.DimGray;
            l_version.Location = new Point(20, 64);
            l_version.Size = new Size(320, 30);

            b_close.Text = Properties.Resources.text_close;
            b_close.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_close.Location = new Point(255, 110);
            b_close.Size = new Size(85, 28);
            b_close.Name = "b_close";
            b_close.Click += b_close_Click;

            ClientSize = new Size(360, 155);
            Controls.AddRange(new Control[] { l_application, l_version, b_close });
            AcceptButton = b_close;
            CancelButton = b_close;
            ControlBox = false;
            KeyPreview = true;
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            Name = "frmAbout_IBOX";
            Load += frmAbout_Load;
            ResumeLayout(false);
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // Tab order is set on Load, once all controls have been added.
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            l_application.Text = JalvirixOem.ApplicationName;
            // lb_version is used as a format string, with the version as its only argument.
            l_version.Text = String.Format(Properties.Resources.lb_version, VersioningUtils.GetSWVersionString());
        }

        private void b_close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
