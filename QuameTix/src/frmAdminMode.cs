/*
 * Dialog that asks for a device password to enter admin mode through a V6CommObject. The
 * constructor stores the serial number, admin key and comm object, and Load copies them into the
 * two read-only boxes. Save and cancel both clear mComm.AdminMode first. Save then sends "PWD="
 * plus the typed text to EnterAdminMode and closes only when that call returns true; otherwise it
 * logs a warning, shows an error and leaves the dialog open for another try.
 */
#region frmAdminMode.cs

#region headers

using System;
using System.Windows.Forms;
using QuameTix.Properties;
using SelroTor;
using SelroTor.Enums;
using MetroFramework;
using MetroFramework.Forms;

#endregion

namespace QuameTix
{
    public partial class frmAdminMode : MetroForm
    {
        private string serialNumber;
        private string adminKey;
        private V6CommObject mComm;

        public frmAdminMode(string _serialNumber, string _adminKey, V6CommObject _mComm)
        {
            Owner = Program.GetMainForm(null);
            serialNumber = _serialNumber;
            adminKey = _adminKey;
            mComm = _mComm;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmAdminMode_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();
            // Only the text before the first '/' is shown, trimmed: "1234 / A" gives "1234", and a
            // serial with no '/' is shown whole.
            l_sn.Text = serialNumber.Split('/')[0].Trim();
            l_adminKey.Text = adminKey;
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            mComm.AdminMode = false;
            Close();
        }

        private void b_apply_Click(object sender, EventArgs e)
        {
            mComm.AdminMode = false;
            var pass = "PWD=" + tb_pwd.Text;
            Cursor.Current = Cursors.WaitCursor;
            if (!mComm.EnterAdminMode(pass, out var adCode))
            {
                SessionLog.WriteWarning("pwd for device is not valid", ActionTypes.Application);

                // The wait cursor is reset before the message box, so the user does not see it
                // while answering.
                Cursor.Current = Cursors.Default;
                MetroMessageBox.Show(this, Resources.message_AdminPwdInvalid, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            Cursor.Current = Cursors.Default;
            Close();
        }
    }
}
#endregion
