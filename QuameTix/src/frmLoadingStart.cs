using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Controls;

namespace QuameTix
{
    /// <summary>
    /// Splash window shown while frmMain starts (when the OEM has it): the application name, its
    /// version and a turning spinner, centred on the screen. frmMain creates, shows and closes it
    /// on a thread of its own.
    /// </summary>
    public class frmLoadingStart : Form
    {
        private JalvirixLabel l_application;
        private JalvirixLabel l_loading;
        private MetroProgressSpinner spinner;

        public frmLoadingStart()
        {
            InitializeComponent();
            l_application.Text = JalvirixOem.ApplicationName + " " + JalvirixUtils.VersioningUtils.GetSWVersionString();
        }

        private void InitializeComponent()
        {
            l_application = new JalvirixLabel();
            l_loading = new JalvirixLabel();
            spinner = new MetroProgressSpinner();
            SuspendLayout();

            l_application.JalvirixStyle = JalvirixLabelStyle.Title;
            l_application.TextAlign = ContentAlignment.MiddleCenter;
            l_application.Location = new Point(0, 30);
            l_application.Size = new Size(360, 30);

            spinner.Location = new Point(155, 75);
            spinner.Size = new Size(50, 50);

            l_loading.Text = Properties.Resources.text_loading;
            l_loading.JalvirixStyle = JalvirixLabelStyle.Small;
            l_loading.TextAlign = ContentAlignment.MiddleCenter;
            l_loading.Location = new Point(0, 140);
            l_loading.Size = new Size(360, 24);

            BackColor = Color.White;
            ClientSize = new Size(360, 190);
            Controls.AddRange(new Control[] { l_application, spinner, l_loading });
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Name = "frmLoadingStart";
            ResumeLayout(false);
        }
    }
}
