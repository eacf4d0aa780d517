/*
 * A dialog for choosing meter value types as checkboxes. It takes a comma-separated string of
 * labels, checks the matching boxes, and rebuilds that string on every change. The caller reads
 * MeteringDataValues after the dialog closes, and the closing handler reports Cancel for any close
 * that did not come through Apply.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.OCPP
{
    public partial class frmMeteringData : MetroFramework.Forms.MetroForm
    {
        // Variables

        private bool loading;
        /// <summary>
        /// Set only by Apply; FormClosing reads it to tell Apply apart from every other way of
        /// closing.
        /// </summary>
        private bool applyButtonClicked;

        // Properties

        public string MeteringDataValues { get; set; }

        // Methods

        public frmMeteringData(string _meterValuesData)
        {
            InitializeComponent();

            // This guard stops cb_checkedChanged from rebuilding MeteringDataValues out of
            // half-restored boxes while the loop below sets Checked.
            loading = true;

            MeteringDataValues = _meterValuesData;

            for (int i = 0; i < p_meteringValuesData.Controls.Count; i++)
            {
                if (p_meteringValuesData.Controls[i] is JalvirixCheckBox)
                {
                    JalvirixCheckBox control = (JalvirixCheckBox)p_meteringValuesData.Controls[i];
                    // This is a substring test, so "SoC, Temperature" checks the SoC and
                    // Temperature boxes.
                    if (MeteringDataValues.Contains(control.Text))
                    {
                        control.Checked = true;
                    }
                }
            }

            loading = false;
        }

        private void cb_checkedChanged(object sender, EventArgs e)
        {
            if (loading)
            {
                return;
            }

            // The string is rebuilt in panel order, not click order. With Frequency and SoC
            // checked it gives "SoC, Frequency". With nothing checked it gives "".
            MeteringDataValues = "";
            for (int i = 0; i < p_meteringValuesData.Controls.Count; i++)
            {
                if (p_meteringValuesData.Controls[i] is JalvirixCheckBox)
                {
                    JalvirixCheckBox control = (JalvirixCheckBox)p_meteringValuesData.Controls[i];
                    if (control.Checked)
                    {
                        MeteringDataValues = MeteringDataValues + control.Text + ", ";
                    }
                }
            }

            // Remove last ", "
            MeteringDataValues = MeteringDataValues.TrimEnd(',', ' ');
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_apply_Click(object sender, EventArgs e)
        {
            // The flag is set first: setting DialogResult can raise FormClosing at once, and the
            // closing handler turns any close without it into a cancel.
            applyButtonClicked = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void frmMeteringData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A title-bar close lands here without the flag and is reported as Cancel.
            if (!applyButtonClicked)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
    }
}
