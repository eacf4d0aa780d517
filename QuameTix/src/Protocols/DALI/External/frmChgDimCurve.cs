/*
 * Modal dialog that shows the current dimming curve read-only and lets the user pick a new one.
 * The caller passes the old curve to the constructor and shows the form; when the result is OK, it
 * reads NewDimmingCurve. Cancel leaves that property unset.
 */
using System;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmChgDimCurve : MetroFramework.Forms.MetroForm
    {
        private DALIDimmingCurve _oldDimmingCurve;
        public DALIDimmingCurve NewDimmingCurve { get; set; }

        /// <summary>
        /// Form constructor
        /// </summary>
        public frmChgDimCurve(DALIDimmingCurve oldDimmingCurve)
        {
            this.Owner = Program.GetMainForm();
            this._oldDimmingCurve = oldDimmingCurve;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);

        }

        #region Form events

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // List position becomes the enum value, so the item order must match DALIDimmingCurve.
            // With no item chosen, nothing is stored and the dialog stays open.
            if (this.cb_newDimmingCurve.SelectedIndex < 0)
                return;
            this.NewDimmingCurve = (DALIDimmingCurve)this.cb_newDimmingCurve.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Wired to the form's Load event, so the tab order and the old-curve text are set once the
        /// controls exist.
        /// </summary>
        private void frmChgName_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            // Any curve other than LOGARITHMIC is shown as "Linear".
            this.cb_oldDimmingCurve.Text = (this._oldDimmingCurve == DALIDimmingCurve.LOGARITHMIC) ? "Logarithmic":"Linear" ;
        }

        #endregion
    }
}
