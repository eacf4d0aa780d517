/*
 * A read-only dialog that fills a two-column grid with the rows from
 * JalvirixDali.GetFastFadeTimeRows, colours row selection with the OEM colour, and closes on
 * cancel.
 */
using QuameTix.Protocols.DALI;
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmDaliFastFadeTime : MetroFramework.Forms.MetroForm
    {
        public frmDaliFastFadeTime()
        {
            // The owner is assigned before the controls are built.
            Owner = Program.GetMainForm();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            this.dgv_fastFadeTimes.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_fastFadeTimes.AllowUserToResizeRows = false;
            LoadFastFadeTimeRows();
            SetOEMResources();
        }

        private void SetOEMResources()
        {
            this.dgv_fastFadeTimes.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_fastFadeTimes.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void LoadFastFadeTimeRows()
        {
            foreach (string[] ffColumns in JalvirixDali.GetFastFadeTimeRows())
            {
                // Each string array becomes one row, with its values filling the columns in order.
                dgv_fastFadeTimes.Rows.Add(ffColumns);
            }
            // Clears the selection so that no row shows as selected when the dialog opens.
            dgv_fastFadeTimes.ClearSelection();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
