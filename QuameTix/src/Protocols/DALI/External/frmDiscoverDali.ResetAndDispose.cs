/*
 * Marks devices at one short address as having their random address reset, in both the selected
 * port's scanned-instance list and the scan grid, and frees the form's components on disposal.
 */
using MetroFramework.Forms;
using System.Linq;
using QuameTix.Protocols.DALI.Inputs;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroForm
    {
        private void SetRandomAddressAfterReset(int sa)
        {
            // Every instance on the selected port with that short address gets 0xFFFFFF.
            _scannedInstances[_selectedPort].Where(x => x.ShortAddress == sa).ToList().ForEach(y => y.RandomAddress = 0xFFFFFF);
            for (int i = 0; i < dgv_scanList.Rows.Count; i++)
            {
                // ECG rows are skipped, and short addresses are compared as text, so sa 5 matches
                // a cell showing "5".
                if (!RowIsECG(dgv_scanList.Rows[i]) && dgv_scanList[COL_SCAN_SA, i].Value.ToString() == sa.ToString())
                    dgv_scanList[COL_SCAN_RA, i].Value = "FFFFFF";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
