/*
 * Declares the delegate signatures this form uses for its grid, control and label update
 * operations. They cover updating one cell, adding, inserting, removing or clearing rows, setting
 * a column's enabled state, toggling a control's enabled and visible flags, and setting a
 * control's text.
 */
namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroFramework.Forms.MetroForm
    {
        #region Delegates

        private delegate void UpdateCellWithValueCallback(System.Windows.Forms.DataGridView dgv, int rowIndex,
            int cellIndex, string value);

        private delegate void AddRowInDataGridViewCallback(System.Windows.Forms.DataGridView dgv,
            System.Windows.Forms.DataGridViewRow dgvRow);

        private delegate void InsertRowInDataGridViewCallback(System.Windows.Forms.DataGridView dgv,
            System.Windows.Forms.DataGridViewRow dgvRow, int position);

        private delegate void SetControlPropertiesCallback(System.Windows.Forms.Control ctrl, bool enabled,
            bool visible);

        private delegate void RemoveThisRowIndexCallback(System.Windows.Forms.DataGridView dgv, int rowIndex);

        private delegate void SetTextInLabelCallback(System.Windows.Forms.Control ctrl, string text);

        private delegate void SetColumnPropertiesCallback(System.Windows.Forms.DataGridView dgv, bool enabled);

        /// <summary>
        /// This delegate and the one below have identical signatures, so a method matching one also
        /// matches the other.
        /// </summary>
        private delegate void ClearDataGridViewRowsCallback(System.Windows.Forms.DataGridView dgv);

        private delegate void ClearRowsInDatagridviewCallback(System.Windows.Forms.DataGridView dgv);

        #endregion
    }
}
