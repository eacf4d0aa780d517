/*
 * Shows the offered firmware and returns the choice through DialogResult; the caller shows it
 * modally and reads OK or Cancel, and Enter and Escape map to the same two buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Forms.Modals
{
    /// <summary>
    /// Tells that a newer firmware is available on the server, with its version, its description
    /// and the project's warning about the update (if any), and asks whether to download it: OK
    /// updates, Cancel keeps the current firmware.
    /// </summary>
    public class frmFirmwareUpdate : MetroForm
    {
        private JalvirixLabel l_title;
        private TextBox tb_description;
        private JalvirixLabel l_warning;
        private JalvirixButton b_update;
        private JalvirixButton b_cancel;

        public frmFirmwareUpdate(string description, string version, string warning = null)
        {
            InitializeComponent();
            // The version is formatted into the resource text's placeholder.
            l_title.Text = string.Format(Properties.Resources.text_fwUpdateAvailable, version);
            tb_description.Text = description ?? "";
            l_warning.Text = warning ?? "";
            l_warning.Visible = !string.IsNullOrEmpty(warning);
            // Runs after InitializeComponent, which sets Name to "frmFirmwareUpdate".
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void InitializeComponent()
        {
            l_title = new JalvirixLabel();
            tb_description = new TextBox();
            l_warning = new JalvirixLabel();
            b_update = new JalvirixButton();
            b_cancel = new JalvirixButton();
            SuspendLayout();

            l_title.JalvirixStyle = JalvirixLabelStyle.Title;
            l_title.Location = new Point(20, 20);
            l_title.Size = new Size(400, 40);

            tb_description.Multiline = true;
            tb_description.ReadOnly = true;
            tb_description.ScrollBars = ScrollBars.Vertical;
            tb_description.BackColor = Color.White;
            tb_description.Location = new Point(20, 64);
            tb_description.Size = new Size(400, 120);
            tb_description.Name = "tb_description";

            l_warning.JalvirixStyle = JalvirixLabelStyle.Small;
            l_warning.ForeColor = Color.DarkOrange;
            l_warning.Location = new Point(20, 190);
            l_warning.Size = new Size(400, 40);

            b_update.Text = Properties.Resources.text_update;
            b_update.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_update.Location = new Point(240, 238);
            b_update.Size = new Size(85, 28);
            b_update.Name = "b_update";
            b_update.Click += (sender, e) => { DialogResult = DialogResult.OK; Close(); };

            b_cancel.Text = Properties.Resources.text_cancel;
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Location = new Point(335, 238);
            b_cancel.Size = new Size(85, 28);
            b_cancel.Name = "b_cancel";
            b_cancel.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };

            ClientSize = new Size(440, 280);
            Controls.AddRange(new Control[] { l_title, tb_description, l_warning, b_update, b_cancel });
            AcceptButton = b_update;
            CancelButton = b_cancel;
            ControlBox = false;
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmFirmwareUpdate";
            ResumeLayout(false);
        }
    }
}
