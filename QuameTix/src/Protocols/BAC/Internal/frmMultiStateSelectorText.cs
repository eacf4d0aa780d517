/*
 * Shows the caller's multi-state text tables as a grid with one row per table and lets the user
 * pick one row, choose no table with the radio button, or cancel. The load handler fills the grid
 * from the list passed to the constructor and preselects the incoming index. Save, double-click
 * and cancel each set SelectedIndex and close the form, so the caller reads SelectedIndex
 * afterwards. The radio button and the grid selection keep each other exclusive through their
 * change handlers.
 */
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Protocols.BAC;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmMultiStateSelectorText : MetroForm
    {
        /// <summary>
        /// Used as the input limit of every state text cell.
        /// </summary>
        private const int MAX_LENGTH_STATETEXT = 24;
        
        /// <summary>
        /// Supplied by the caller and read when the grid is filled; cancel sets it to null.
        /// </summary>
        private List<MultiStatesConfigObject> multiStateTables = null;
        /// <summary>
        /// 255 means no table and -1 means cancelled; any other value is a grid row position, which
        /// follows the list order, not a table's Index value.
        /// </summary>
        public int SelectedIndex { get; private set;  } = 255;

        /// <summary>
        /// The fields are set before InitializeComponent so they are ready when the load handler
        /// fills the grid.
        /// </summary>
        public frmMultiStateSelectorText(List<MultiStatesConfigObject> textTable, int _selectedIndex)
        {
            multiStateTables = textTable;
            this.SelectedIndex = _selectedIndex;
            InitializeComponent();
        }

        private void frmSelectValueLUT_Load(object sender, EventArgs e)
        {
            //Fix tooltips and tabbing navigation
            TabOrderManager t = new TabOrderManager(this);
            t.SetTabOrder();
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(this.Name);

            //Set the DoubleBuffered property
            dgv_stateText.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_stateText, true, null);

            //Set the resources with OEM format
            SetOEMResources();

            //Clear the list of LUTs
            dgv_stateText.Rows.Clear();

            //Fill the grid with the state text tables
            CreateLUTTables();

            // Both 255 and -1 mean nothing is preselected; any other value must be a valid row
            // position, because rows only exist after CreateLUTTables.
            if (SelectedIndex == 255 || SelectedIndex == -1)
            {
                rb_emptyLUT.Checked = true;
            }
            else
            {
                // Selecting a row raises SelectionChanged, which unchecks the radio button.
                dgv_stateText.Rows[SelectedIndex].Selected = true;

            }
        }

        private void SetOEMResources()
        {
            // Both the rows style and the default style are set so a selected row uses the OEM
            // colour.
            dgv_stateText.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor; // changes bckgcolor when cel is selected
            dgv_stateText.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// The radio button wins over any grid selection; with no row selected the result falls
        /// back to 255.
        /// </summary>
        private void b_Save_Click(object sender, EventArgs e)
        {
            if (rb_emptyLUT.Checked)
            {
                SelectedIndex = 255;
            }
            else
            {
                SelectedIndex = dgv_stateText.SelectedRows.Count > 0 ? dgv_stateText.SelectedRows[0].Index : 255;
            }

            this.Close();
        }

        /// <summary>
        /// -1 lets the caller tell a cancel apart from an explicit choice of no table (255).
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            multiStateTables = null;
            SelectedIndex = -1;
            
            this.Close();
        }

        #region Custom Tooltips
        private void SetCustomTooltips()
        {
            tt_LUT.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_LUT.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Works in two passes: first it adds text columns until the grid fits the table with the
        /// most elements, then it adds one row per table. Columns 0 and 1 hold the index and
        /// element count, so text column i is labelled i-1; for example, a table with 3 elements on
        /// a 2-column grid adds columns 2, 3 and 4, labelled 1, 2 and 3.
        /// </summary>
        private void CreateLUTTables()
        {

            //Add the columns
            foreach(MultiStatesConfigObject stateTextTable in multiStateTables)
            {

                if (stateTextTable.ElementsCount > dgv_stateText.ColumnCount - 2) //excepting the  first 2 columns 
                {
                    for (int i = dgv_stateText.ColumnCount; i < (stateTextTable.ElementsCount + 2); i++)
                    {
                        DataGridViewCell cell = new DataGridViewTextBoxCell();
                        DataGridViewColumn column = new DataGridViewColumn();
                        column.Name = "ch_Text" + (i-1).ToString();
                        column.HeaderText = Resources.col_textState + " " + (i - 1).ToString();
                        column.CellTemplate = cell;
                        column.Width = 75;
                        column.ReadOnly = true;
                        dgv_stateText.Columns.Add(column);
                    }

                }

               
            }

            // Any exception is logged and shown to the user; rows added before the failure stay in
            // the grid.
            try
            {
                foreach (MultiStatesConfigObject multiStateTable in multiStateTables)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    DataGridViewCell cellLUTIndex = new DataGridViewTextBoxCell();
                    cellLUTIndex.Value = multiStateTable.Index.ToString();
                    row.Cells.Add(cellLUTIndex);
                    cellLUTIndex.Style.BackColor = Color.White;

                    DataGridViewCell cellLUTChannelSize = new DataGridViewTextBoxCell();
                    cellLUTChannelSize.Value = multiStateTable.ElementsCount.ToString();
                    row.Cells.Add(cellLUTChannelSize);
                    cellLUTChannelSize.Style.BackColor = Color.White;

                    for (int i= 0; i< multiStateTable.ElementsCount; i++)
                    {
                        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                        // TextsList needs at least ElementsCount entries, or the indexer throws
                        // and the catch below handles it.
                        cell.Value = multiStateTable.TextsList[i].ToString();
                        cell.MaxInputLength = MAX_LENGTH_STATETEXT; //if the description adds this condition, we want to keep the 24 chars.
                        row.Cells.Add(cell);
                        cell.Style.BackColor = Color.White;
                    }

                    dgv_stateText.Rows.Add(row);

                    foreach (DataGridViewColumn column in dgv_stateText.Columns)   
                    {
                        column.DefaultCellStyle.Font = new Font("Segoe UI", 8.75F);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error on CreateLUTTables", ex);
                MetroMessageBox.Show(this, Properties.Resources.message_lutError + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Keeps only the first four columns, then rebuilds the rows; CreateLUTTables adds back
        /// whatever text columns the tables need.
        /// </summary>
        private void ArrangeColumns()
        {
            this.dgv_stateText.Rows.Clear();

            while (dgv_stateText.ColumnCount > 4)
            {
                this.dgv_stateText.Columns.RemoveAt(4);
            }

            CreateLUTTables();
        }

        #endregion

        private void rb_emptyLUT_CheckedChanged(object sender, EventArgs e)
        {
            if(rb_emptyLUT.Checked == true)
            {
                SelectedIndex = 255;
                // ClearSelection raises SelectionChanged with no rows selected, so the radio
                // button stays checked.
                dgv_stateText.ClearSelection();
            }
        }

        private void dgv_stateText_SelectionChanged(object sender, EventArgs e)
        {
            // Only a real row selection unchecks the radio button, which keeps the two choices
            // exclusive.
            if(dgv_stateText.SelectedRows.Count > 0)
            {
                rb_emptyLUT.Checked = false;
            }
        }

        /// <summary>
        /// Acts like Save using the current row; if there is no current row the exception is logged
        /// and the form stays open.
        /// </summary>
        private void dgv_stateText_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                int selectedIndexRow = dgv_stateText.CurrentRow.Index;
                if (rb_emptyLUT.Checked)
                {
                    SelectedIndex = 255;
                }
                else
                {
                    SelectedIndex = selectedIndexRow;
                }
                this.Close();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to dgv_stateText_DoubleClick", ex);
            }
        }
    }
}
