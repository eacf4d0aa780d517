/*
 * Lets the user edit a list of binary state texts in a three-column grid: a read-only index, an
 * active text and an inactive text. The grid is always rebuilt from BinaryStateTables after each
 * add or delete, and the list is rebuilt from the grid after each cell edit, so list order and
 * grid row order stay the same. Save closes with the edited list left in place, while cancel sets
 * the list to null first. Removed row positions are collected in DeletedRows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmBinaryStateText : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Set as MaxInputLength on both text cells of every row, so typing stops at 24 characters.
        /// </summary>
        private const int MAX_LENGTH_STATETEXT = 24;
        /// <summary>
        /// Adding is refused once the list holds 40 items; the number is also formatted into the
        /// warning text.
        /// </summary>
        private const int MAX_LUT_ITEMS = 40;

        #region Public properties

        public List<BinaryStatesConfigObject> BinaryStateTables { get; set; }
        public List<int> DeletedRows { get; set; }
        #endregion

        public frmBinaryStateText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is stored by reference, so every later Clear, Add, RemoveAt or element
        /// replacement changes the caller's own list object.
        /// </summary>
        public frmBinaryStateText(List<BinaryStatesConfigObject> lut)
        {
            BinaryStateTables = lut;
            InitializeComponent();
        }

        private void frmSelectValueLUT_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(Name);
            if (BinaryStateTables != null)
            {
                // DeletedRows is created only when a list was supplied, and delete clicks add to
                // it.
                DeletedRows = new List<int>();
                //set to true for datagrid smooth scrolling
                dgv_stateText.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_stateText, true, null);
                ActiveControl = l_stateManagerDescription;    //remove focus from datagrid
            }
            // CreateLUTTables only appends rows, so the grid is cleared before each call to avoid
            // duplicate rows.
            dgv_stateText.Rows.Clear();
            CreateLUTTables();
        }
        private void b_Save_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Clearing the property before closing leaves null as the result of a cancelled
            // dialog; save leaves the edited list instead.
            BinaryStateTables = null;
            Close();
        }

        private void dgv_selectLUT_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The row and column arguments are not used further; the whole list is rebuilt from
            // the grid.
            UpdateLUTTablesObject(e.RowIndex, e.ColumnIndex);
        }

        private void b_addStateTextRow_Click(object sender, EventArgs e)
        {
            if (BinaryStateTables.Count >= MAX_LUT_ITEMS)
            {
                MetroMessageBox.Show(this, string.Format(Resources.message_MX_maxLutItems, MAX_LUT_ITEMS), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // The new item gets Index equal to the old count, e.g. 3 with three items, so
                // after the rebuild it is the last row, Count - 1, which is selected next.
                CreateNewLUT();
                dgv_stateText.Rows.Clear();
                CreateLUTTables();
                dgv_stateText.ClearSelection();
                dgv_stateText.Rows[BinaryStateTables.Count - 1].Selected = true;
            }
        }

        private void b_deleteStateTextRow_Click(object sender, EventArgs e)
        {
            if (dgv_stateText.SelectedCells.Count > 0)
            {
                // The first selected cell decides the row. Because rows are built in list order,
                // the row index is also the list position removed by DeleteLUT.
                int i = dgv_stateText.SelectedCells[0].RowIndex;
                DeletedRows.Add(dgv_stateText.Rows[i].Index);
                DeleteLUT(i);
                // Renumbers the remaining items so indices stay contiguous: with 0, 1, 2, 3 and
                // row 1 deleted, the items left hold 0, 2, 3 and become 0, 1, 2. Each item is
                // replaced by a copy rather than changed in place.
                for (int j = 0; j < BinaryStateTables.Count; j++)
                {
                    BinaryStatesConfigObject lut = new BinaryStatesConfigObject(BinaryStateTables[j]);
                    if (BinaryStateTables[j].Index > i)
                    {
                        lut.Index--;
                    }
                    BinaryStateTables[j] = lut;
                }
                dgv_stateText.Rows.Clear();
                CreateLUTTables();
            }
        }

        private void frmSelectValueLUT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (dgv_stateText.SelectedRows.Count > 0)
                {
                    // KeyPreview is on, so the form sees the key first; marking it handled keeps
                    // Delete from reaching the grid while rows are selected.
                    e.Handled = true;
                }
            }
        }

        private void dgv_selectLUT_Paint(object sender, PaintEventArgs e)
        {
            int i = 1;
            // For each pair of columns from index 4 on, draws a band over the upper half of the
            // header spanning both widths and labels it "State n", counting from 1.
            for (int j = 4; j < dgv_stateText.Columns.Count; j = j + 2)
            {
                Rectangle r1 = dgv_stateText.GetCellDisplayRectangle(j, -1, true);
                int w2 = dgv_stateText.GetCellDisplayRectangle(j, -1, true).Width + dgv_stateText.GetCellDisplayRectangle(j + 1, -1, true).Width;
                // An X of 0 is moved to the right edge of the row headers so the band is not drawn
                // over them.
                if (r1.X == 0)
                {
                    r1.X = dgv_stateText.RowHeadersWidth;
                }
                r1.Y += 1;
                r1.Width = w2 - 1;
                r1.Height = dgv_stateText.ColumnHeadersHeight / 2 - 2;
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString("State " + i.ToString(), dgv_stateText.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_stateText.ColumnHeadersDefaultCellStyle.ForeColor), r1, format);
                i++;
            }
        }

        private void dgv_selectLUT_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rtHeader = dgv_stateText.DisplayRectangle;
            // Only the upper half of the header is invalidated, which is where the paint handler
            // draws its bands; the same applies on scroll.
            rtHeader.Height = dgv_stateText.ColumnHeadersHeight / 2;
            dgv_stateText.Invalidate(rtHeader);
        }

        private void dgv_selectLUT_Scroll(object sender, ScrollEventArgs e)
        {
            Rectangle rtHeader = dgv_stateText.DisplayRectangle;
            rtHeader.Height = dgv_stateText.ColumnHeadersHeight / 2;
            dgv_stateText.Invalidate(rtHeader);
        }

        #region User defined functions

        private void SetCustomTooltips()
        {
            // The selection colour of the cells is replaced at load time by the value from
            // JalvirixOem.
            dgv_stateText.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_stateText.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            tt_LUT.SetToolTip(b_addStateTextRow, Properties.Resources.tooltip_b_insertBinaryState);
            tt_LUT.SetToolTip(b_deleteStateTextRow, Properties.Resources.tooltip_b_deleteBinaryState);
            tt_LUT.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_LUT.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
        }

        private void CreateLUTTables()
        {
            try
            {
                //Fill fields
                foreach (BinaryStatesConfigObject item in BinaryStateTables)
                {
                    // Cells are added in grid column order (index, active text, inactive text),
                    // which the positions 1 and 2 read in UpdateLUTTablesObject depend on.
                    DataGridViewRow row = new DataGridViewRow();
                    DataGridViewCell cell = new DataGridViewTextBoxCell();
                    cell.Value = item.Index.ToString();
                    row.Cells.Add(cell);
                    cell.Style.BackColor = Color.White;
                    DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
                    textCell.Value = item.ActiveText;
                    textCell.MaxInputLength = MAX_LENGTH_STATETEXT;
                    row.Cells.Add(textCell);
                    textCell.Style.BackColor = Color.White;
                    textCell = new DataGridViewTextBoxCell();
                    textCell.Value = item.InactiveText;
                    textCell.MaxInputLength = MAX_LENGTH_STATETEXT;
                    row.Cells.Add(textCell);
                    textCell.Style.BackColor = Color.White;
                    dgv_stateText.Rows.Add(row);
                    // The column font is set again for every item, so it is applied only when the
                    // list has at least one item.
                    foreach (DataGridViewColumn col in this.dgv_stateText.Columns)
                    {
                        col.DefaultCellStyle.Font = new Font("Segoe UI", 8.75F);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while building rows is logged and shown in a message box instead
                // of being passed on to the caller.
                SessionLog.WriteError("Error on CreateLUTTables", ex);
                MetroMessageBox.Show(this, Properties.Resources.message_lutError + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        
        private void UpdateLUTTablesObject(int rowIndex, int columnIndex)
        {
            // The list is cleared and refilled rather than patched: each item's Index becomes its
            // row position, and its texts come from cells 1 and 2.
            BinaryStateTables.Clear();
            foreach (DataGridViewRow item in dgv_stateText.Rows)
            {
                BinaryStatesConfigObject o = new BinaryStatesConfigObject();
                o.Index = item.Index;
                o.ActiveText = item.Cells[1].Value.ToString();
                o.InactiveText = item.Cells[2].Value.ToString();
                BinaryStateTables.Add(o);
            }
        }

        private void ArrangeColumns()
        {
            dgv_stateText.Rows.Clear();
            // Removes every column from index 4 on, then refills the rows from the list.
            while (dgv_stateText.ColumnCount > 4)
            {
                dgv_stateText.Columns.RemoveAt(4);
            }
            CreateLUTTables();
        }

        #region LUT
        private void CreateNewLUT()
        {
            BinaryStatesConfigObject item = new BinaryStatesConfigObject();
            item.Index = BinaryStateTables.Count;
            item.ActiveText = "Active";
            item.InactiveText = "Inactive";
            BinaryStateTables.Add(item);
        }

        private void DeleteLUT(int index)
        {
            // Only removes the entry; renumbering the indices that follow is done by the delete
            // click handler.
            BinaryStateTables.RemoveAt(index);
        }

        #endregion
        #endregion
    }
}
