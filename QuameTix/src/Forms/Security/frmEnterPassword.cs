/*
 * Modal dialog that collects one masked password. The box gets focus once the dialog is shown, and
 * Enter and Escape act as the accept and cancel buttons. Callers read Password after ShowDialog
 * returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Forms.Security
{
    /// <summary>
    /// Asks for a password: the one of a protected project file, or the one to identify (wink) a
    /// module. Password holds what was typed when the dialog closes with OK.
    /// </summary>
    public class frmEnterPassword : MetroForm
    {
        private JalvirixLabel l_password;
        private TextBox tb_password;
        private JalvirixButton b_accept;
        private JalvirixButton b_cancel;

        public string Password
        {
            // Reads the box directly, so it returns whatever was typed even after Cancel; check
            // DialogResult before using it.
            get { return tb_password.Text; }
        }

        public frmEnterPassword()
        {
            Owner = Program.GetMainForm();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void InitializeComponent()
        {
            l_password = new JalvirixLabel();
            tb_password = new TextBox();
            b_accept = new JalvirixButton();
            b_cancel = new JalvirixButton();
            SuspendLayout();

            l_password.Text = Properties.Resources.text_password;
            l_password.JalvirixStyle = JalvirixLabelStyle.Small;
            l_password.Location = new Point(20, 30);
            l_password.AutoSize = true;

            tb_password.UseSystemPasswordChar = true;
            tb_password.Location = new Point(20, 52);
            tb_password.Size = new Size(260, 23);
            tb_password.Name = "tb_password";

            b_accept.Text = Properties.Resources.text_accept;
            b_accept.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_accept.Location = new Point(100, 92);
            b_accept.Size = new Size(85, 28);
            b_accept.Name = "b_accept";
            b_accept.Click += b_accept_Click;

            b_cancel.Text = Properties.Resources.text_cancel;
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Location = new Point(195, 92);
            b_cancel.Size = new Size(85, 28);
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;

            ClientSize = new Size(300, 135);
            Controls.AddRange(new Control[] { l_password, tb_password, b_accept, b_cancel });
            AcceptButton = b_accept;
            CancelButton = b_cancel;
            ControlBox = false;
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            Name = "frmEnterPassword";
            Shown += (sender, e) => tb_password.Focus();
            ResumeLayout(false);
            PerformLayout();
        }

        private void b_accept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
