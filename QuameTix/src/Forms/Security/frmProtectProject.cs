/*
 * Dialog that sets a new password for one of three targets chosen by FormMode, which picks the
 * title and, for BACnet, the length cap. The constructor builds the controls first and only then
 * applies the title, the length limit and any current password, since all of these need the
 * controls to exist. On accept, CheckPasswords compares the two boxes and applies the empty rule.
 * Only if it passes is Password copied and the dialog closed with OK; otherwise a message box
 * gives the reason and the dialog stays open with the typed text intact.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Forms.Controls.PsswdStrengthIndicator;

namespace QuameTix.Forms.Security
{
    /// <summary>
    /// Sets a new password: the gateway connection password, the project file password or a
    /// BACnet device password (mode). The password is typed twice, with its strength shown, and
    /// Password holds it when the dialog closes with OK. An empty password is refused unless
    /// allowEmpty is set (it then removes the password). The current password, when given, fills
    /// both boxes at first.
    /// </summary>
    public class frmProtectProject : MetroForm
    {
        /// <summary>
        /// Longest password a BACnet device takes (the password of DeviceCommunicationControl and
        /// ReinitializeDevice).
        /// </summary>
        private const int MAX_LENGTH_BACNET = 20;

        private readonly FormMode mode;
        private readonly bool allowEmpty;

        private JalvirixLabel l_title;
        private JalvirixLabel l_password;
        private JalvirixLabel l_confirm;
        private PasswordTextBox tb_password;
        private TextBox tb_confirm;
        private JalvirixButton b_accept;
        private JalvirixButton b_cancel;

        public string Password { get; private set; }

        public frmProtectProject(string name, FormMode mode, string currentPassword = null, bool allowEmpty = true)
        {
            Owner = Program.GetMainForm();
            this.mode = mode;
            this.allowEmpty = allowEmpty;
            InitializeComponent();
            // With a name the title reads as the mode title, then " - ", then the name; a null or
            // empty name leaves only the mode title.
            l_title.Text = GetTitle(mode) + (string.IsNullOrEmpty(name) ? "" : " - " + name);
            if (mode == FormMode.PWD_BACNET)
            {
                // Both boxes get the cap, so the user cannot type a longer confirmation that would
                // then fail only as a mismatch.
                tb_password.MaxLength = MAX_LENGTH_BACNET;
                tb_confirm.MaxLength = MAX_LENGTH_BACNET;
            }
            // An empty or null current password leaves both boxes blank. The strength box takes it
            // through its Password property, while the plain confirmation box takes it through
            // Text.
            if (!string.IsNullOrEmpty(currentPassword))
            {
                tb_password.Password = currentPassword;
                tb_confirm.Text = currentPassword;
            }
            JalvirixAnalytics.TrackScreen(Name);
        }

        private static string GetTitle(FormMode mode)
        {
            switch (mode)
            {
                case FormMode.PWD_PROJECT:
                    return Properties.Resources.text_passwordProject;
                case FormMode.PWD_BACNET:
                    return Properties.Resources.text_passwordBacnet;
                // Any mode other than project or BACnet falls back to the connection title.
                default:
                    return Properties.Resources.text_passwordConnection;
            }
        }

        private void InitializeComponent()
        {
            l_title = new JalvirixLabel();
            l_password = new JalvirixLabel();
            l_confirm = new JalvirixLabel();
            tb_password = new PasswordTextBox();
            tb_confirm = new TextBox();
            b_accept = new JalvirixButton();
            b_cancel = new JalvirixButton();
            SuspendLayout();

            l_title.JalvirixStyle = JalvirixLabelStyle.Title;
            l_title.Location = new Point(20, 20);
            l_title.AutoSize = true;

            l_password.Text = Properties.Resources.text_password;
            l_password.JalvirixStyle = JalvirixLabelStyle.Small;
            l_password.Location = new Point(20, 56);
            l_password.AutoSize = true;

            tb_password.Location = new Point(20, 76);
            tb_password.Size = new Size(280, 50);
            tb_password.Name = "tb_password";

            l_confirm.Text = Properties.Resources.text_passwordConfirm;
            l_confirm.JalvirixStyle = JalvirixLabelStyle.Small;
            l_confirm.Location = new Point(20, 132);
            l_confirm.AutoSize = true;

            tb_confirm.UseSystemPasswordChar = true;
            tb_confirm.Location = new Point(20, 152);
            tb_confirm.Size = new Size(250, 23);
            tb_confirm.Name = "tb_confirm";

            b_accept.Text = Properties.Resources.text_accept;
            b_accept.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_accept.Location = new Point(120, 192);
            b_accept.Size = new Size(85, 28);
            b_accept.Name = "b_accept";
            b_accept.Click += b_accept_Click;

            b_cancel.Text = Properties.Resources.text_cancel;
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Location = new Point(215, 192);
            b_cancel.Size = new Size(85, 28);
            b_cancel.Name = "b_cancel";
            b_cancel.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };

            ClientSize = new Size(320, 235);
            Controls.AddRange(new Control[] { l_title, l_password, tb_password, l_confirm, tb_confirm, b_accept, b_cancel });
            AcceptButton = b_accept;
            CancelButton = b_cancel;
            ControlBox = false;
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            Name = "frmProtectProject";
            ResumeLayout(false);
            PerformLayout();
        }

        private void b_accept_Click(object sender, EventArgs e)
        {
            string message;
            if (!CheckPasswords(tb_password.Password, tb_confirm.Text, allowEmpty, out message))
            {
                MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Password is assigned only here, so it stays null after Cancel or after a failed
            // check.
            Password = tb_password.Password;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Both boxes must hold the same text, and it may be empty only when allowEmpty is set.
        /// </summary>
        internal static bool CheckPasswords(string password, string confirmation, bool allowEmpty, out string message)
        {
            message = "";
            // Null and empty are treated alike, so a null confirmation matches an empty password.
            // The mismatch test runs first, so two different texts report the mismatch even when
            // one of them is empty.
            if ((password ?? "") != (confirmation ?? ""))
            {
                message = Properties.Resources.message_passwordsNotMatch;
                return false;
            }
            // Reached only when both texts are equal. For example, two empty boxes with allowEmpty
            // false fail here with the empty-password message.
            if (string.IsNullOrEmpty(password) && !allowEmpty)
            {
                message = Properties.Resources.message_passwordEmpty;
                return false;
            }
            return true;
        }
    }
}
