/*
 * Shows a modal prompt with a masked text box. OK copies the typed text into Pwd and closes with
 * DialogResult.OK; Cancel clears Pwd and closes with DialogResult.Cancel. Enter and Escape trigger
 * the two buttons through AcceptButton and CancelButton, and the window's control box is hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// Asks for the password of a protected ETS project. Pwd holds the typed text once the
    /// dialog closes with OK; Cancel leaves it empty.
    /// </summary>
    public class frmSetPwd : MetroForm
    {
        protected internal System.ComponentModel.IContainer components = null;
        private JalvirixLabel l_pwd;
        private JalvirixTextBox tb_pwd;
        private JalvirixButton b_ok;
        private JalvirixButton b_cancel;

        public string Pwd { get; private set; } = "";

        public frmSetPwd()
        {
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void b_ok_Click(object sender, EventArgs e)
        {
            Pwd = tb_pwd.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Pwd is cleared here, so a dialog reused after an earlier OK does not keep the old
            // password.
            Pwd = "";
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            l_pwd = new JalvirixLabel();
            tb_pwd = new JalvirixTextBox();
            b_ok = new JalvirixButton();
            b_cancel = new JalvirixButton();
            SuspendLayout();
            // 
            // l_pwd
            // 
            l_pwd.AutoSize = true;
            l_pwd.ForeColor = Color.Black;
            l_pwd.JalvirixStyle = JalvirixLabelStyle.Small;
            l_pwd.Location = new Point(20, 70);
            l_pwd.Name = "l_pwd";
            l_pwd.Text = "Project password";
            // 
            // tb_pwd
            // 
            tb_pwd.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_pwd.Location = new Point(140, 67);
            tb_pwd.Name = "tb_pwd";
            tb_pwd.Size = new Size(160, 23);
            tb_pwd.UseSystemPasswordChar = true;
            // 
            // b_ok
            // 
            b_ok.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_ok.Location = new Point(120, 110);
            b_ok.Name = "b_ok";
            b_ok.Size = new Size(85, 27);
            b_ok.Text = "OK";
            b_ok.Click += b_ok_Click;
            // 
            // b_cancel
            // 
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Location = new Point(215, 110);
            b_cancel.Name = "b_cancel";
            b_cancel.Size = new Size(85, 27);
            b_cancel.Text = "Cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // frmSetPwd
            // 
            AcceptButton = b_ok;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = b_cancel;
            ClientSize = new Size(320, 155);
            ControlBox = false;
            Controls.Add(l_pwd);
            Controls.Add(tb_pwd);
            Controls.Add(b_ok);
            Controls.Add(b_cancel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSetPwd";
            Resizable = false;
            ShowInTaskbar = false;
            Text = "ETS project";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
