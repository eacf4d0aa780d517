/*
 * Dialog that shows a caller-supplied message and asks for a dimming curve; the choice is exposed
 * in dimCurve after an OK result.
 */
using System;
using System.Windows.Forms;


namespace QuameTix.Protocols.DALI.External
{
    public partial class frmSelectDimingCurve : MetroFramework.Forms.MetroForm
    {
        public DALIDimmingCurve dimCurve;
        public frmSelectDimingCurve(String message)
        {
            InitializeComponent();
            // Selecting item 0 fires SelectedIndexChanged, so dimCurve already matches the first
            // item even if the user never touches the list.
            this.cb_selectedDimCurve.SelectedIndex = 0;
            this.l_message.Text = message;

        }
        private void b_SaveClick(object sender, EventArgs e)
        {

            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        private void cb_selectedDimCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.dimCurve = (DALIDimmingCurve)this.cb_selectedDimCurve.SelectedIndex;
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
