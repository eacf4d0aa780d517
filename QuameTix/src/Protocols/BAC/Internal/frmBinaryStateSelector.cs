/*
 * Lets the user choose one binary state text table, or none, for a binary object. The caller
 * passes the tables and the current choice. Load fills one grid row per table in list order and
 * then either selects the matching row or checks the "no state text" option. The option and a row
 * selection clear each other, and Save, double-click and Cancel all set SelectedIndex before
 * closing, so the caller reads it after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Picks the binary state text table of a binary object. SelectedIndex is the chosen table,
    /// 255 for "no state text", or -1 when the dialog is cancelled.
    /// </summary>
    public partial class frmBinaryStateSelector : MetroForm
    {
        /// <summary>
        /// Held by reference and iterated once on Load, so it must not be null by then.
        /// </summary>
        private List<BinaryStatesConfigObject> binaryStateTables = null;
        public int SelectedIndex { get; private set; } = 255;

        public frmBinaryStateSelector(List<BinaryStatesConfigObject> textTable, int _selectedIndex)
        {
            binaryStateTables = textTable;
            // Set before InitializeComponent so that Load can pick the row to preselect.
            this.SelectedIndex = _selectedIndex;
            InitializeComponent();
        }

        private void frmBinaryStateSelector_Load(object sender, EventArgs e)
        {
            TabOrderManager t = new TabOrderManager(this);
            t.SetTabOrder();
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(this.Name);

            dgv_stateText.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_stateText.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            dgv_stateText.Rows.Clear();
            foreach (BinaryStatesConfigObject table in binaryStateTables)
            {
                dgv_stateText.Rows.Add(table.Index.ToString(), table.ActiveText, table.InactiveText);
            }
            // Leaves nothing selected except what the check below picks.
            dgv_stateText.ClearSelection();

            // 255 means "no table" and -1 is what a cancel leaves, so either one opens the dialog
            // with the empty option checked. Rows are added in list order, so SelectedIndex is a
            // row position.
            if (SelectedIndex == 255 || SelectedIndex < 0 || SelectedIndex >= dgv_stateText.Rows.Count)
            {
                // Checking the option raises rb_emptyLUT_CheckedChanged, which sets SelectedIndex
                // to 255, so a stored -1 opens as 255.
                rb_emptyLUT.Checked = true;
            }
            else
            {
                dgv_stateText.Rows[SelectedIndex].Selected = true;
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // With no row selected and the option unchecked, the result still falls back to 255.
            if (rb_emptyLUT.Checked || dgv_stateText.SelectedRows.Count == 0)
            {
                SelectedIndex = 255;
            }
            else
            {
                // This is the row's position in the list, which need not equal the table's Index
                // value.
                SelectedIndex = dgv_stateText.SelectedRows[0].Index;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            SelectedIndex = -1;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void rb_emptyLUT_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_emptyLUT.Checked)
            {
                SelectedIndex = 255;
                dgv_stateText.ClearSelection();
            }
        }

        private void dgv_stateText_SelectionChanged(object sender, EventArgs e)
        {
            if (dgv_stateText.SelectedRows.Count > 0)
            {
                // Unchecking the option leaves SelectedIndex as it was, because Save reads the
                // selected row again.
                rb_emptyLUT.Checked = false;
            }
        }

        private void dgv_stateText_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with no current row does nothing and keeps the dialog open.
            if (dgv_stateText.CurrentRow == null)
            {
                return;
            }
            SelectedIndex = rb_emptyLUT.Checked ? 255 : dgv_stateText.CurrentRow.Index;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void SetCustomTooltips()
        {
            tt_LUT.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_LUT.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
        }
    }
}
