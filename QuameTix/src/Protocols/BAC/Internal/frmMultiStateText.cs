/*
 * Lets the user edit two lists of tables in two grids: state text tables, each with a state count
 * and one text per state, and map tables, each with a state count, a 1-based default state and one
 * integer per state. The constructor copies the caller's lists, and every edit, add or delete
 * changes those copies first; the grids are then rebuilt from them by FillStateTextGrid or
 * FillMapGrid. Each grid has fixed leading columns plus one column per state, sized to the largest
 * table, and cells past a table's own count are greyed and read-only. Save ends any pending cell
 * edit, runs ValidateTables and closes with OK only if it finds no fault.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Edits the multistate state text tables and the state value maps. Each table row holds its
    /// number of states and one cell per state. After Save (DialogResult OK) the edited lists are
    /// in MultistateStatesTable and MapStateTables; after Cancel MapStateTables is null.
    /// DeletedRows holds the position of each deleted state text table, in the order deleted.
    /// </summary>
    public partial class frmMultiStateText : MetroForm
    {
        /// <summary>
        /// Used both as the grid's MaxInputLength for state text cells and as the upper length
        /// limit in ValidateTables.
        /// </summary>
        private const int MAX_LENGTH_STATETEXT = 24;
        /// <summary>
        /// Both lists are capped at this many tables by the add buttons.
        /// </summary>
        private const int MAX_LUT_ITEMS = 40;
        /// <summary>
        /// The gateway keeps the number of states of a table in one byte.
        /// </summary>
        private const int MAX_STATES = 255;
        /// <summary>
        /// Lower bound for a table's state count, and also the minimum number of state columns a
        /// grid shows, even when it has no tables.
        /// </summary>
        private const int MIN_STATES = 2;
        /// <summary>
        /// The designer's index and count columns; state text columns start at this position.
        /// </summary>
        private const int FIXED_COLUMNS_TEXT = 2;
        /// <summary>
        /// The designer's index, count and default columns; map value columns start at this
        /// position.
        /// </summary>
        private const int FIXED_COLUMNS_MAP = 3;

        public List<MultiStatesConfigObject> MultistateStatesTable { get; private set; }
        public List<BACnetMAPState> MapStateTables { get; private set; }
        public List<int> DeletedRows { get; private set; }

        public frmMultiStateText(List<MultiStatesConfigObject> multiStateTables, List<BACnetMAPState> mapTables)
        {
            // The tables are copied, so a cancelled edit leaves the caller's tables as they were.
            MultistateStatesTable = multiStateTables.Select(x => new MultiStatesConfigObject(x)).ToList();
            // A null Values list becomes an empty list, so the code below can read Values.Count
            // and index into it without a null check.
            MapStateTables = mapTables.Select(x => new BACnetMAPState(x) { Values = x.Values == null ? new List<int>() : x.Values.ToList() }).ToList();
            DeletedRows = new List<int>();
            InitializeComponent();
        }

        private void frmMultiStateText_Load(object sender, EventArgs e)
        {
            // Tab order, screen tracking and tooltips are set first, then both grids are filled
            // from the copied lists.
            TabOrderManager t = new TabOrderManager(this);
            t.SetTabOrder();
            JalvirixAnalytics.TrackScreen(this.Name);
            tt_LUT.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_LUT.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            FillStateTextGrid();
            FillMapGrid();
        }

        #region State texts

        private void FillStateTextGrid()
        {
            // DefaultIfEmpty(0) keeps Max from throwing on an empty list. Tables with 3 and 5
            // states give 5 state columns; no tables gives 2.
            int columns = Math.Max(MIN_STATES, MultistateStatesTable.Select(x => x.ElementsCount).DefaultIfEmpty(0).Max());
            dgv_stateText.Rows.Clear();
            // Only the state columns added by the previous fill are removed, so the two designer
            // columns stay in place and each fill starts from the same layout.
            while (dgv_stateText.Columns.Count > FIXED_COLUMNS_TEXT)
            {
                dgv_stateText.Columns.RemoveAt(FIXED_COLUMNS_TEXT);
            }
            for (int i = 1; i <= columns; i++)
            {
                dgv_stateText.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = "ch_text" + i,
                    HeaderText = Resources.col_textState + " " + i,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Width = 90
                });
            }
            foreach (MultiStatesConfigObject table in MultistateStatesTable)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgv_stateText);
                row.Cells[0].Value = table.Index.ToString();
                row.Cells[0].ReadOnly = true;
                row.Cells[1].Value = table.ElementsCount.ToString();
                for (int i = 0; i < columns; i++)
                {
                    // The cast gives access to MaxInputLength, which stops the user typing more
                    // than 24 characters into a state text.
                    DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)row.Cells[FIXED_COLUMNS_TEXT + i];
                    cell.MaxInputLength = MAX_LENGTH_STATETEXT;
                    if (i < table.ElementsCount)
                    {
                        // A state with no stored text shows an empty cell. ValidateTables rejects
                        // empty texts at save.
                        cell.Value = i < table.TextsList.Count ? table.TextsList[i] : "";
                    }
                    else
                    {
                        // A table with 3 states in a 5-column grid gets its last 2 state cells
                        // locked and grey.
                        cell.ReadOnly = true;
                        cell.Style.BackColor = Color.LightGray;
                    }
                }
                dgv_stateText.Rows.Add(row);
            }
        }

        private void dgv_stateText_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Edits on rows outside the list are ignored, because grid rows map one to one onto
            // the list in the same order.
            if (e.RowIndex < 0 || e.RowIndex >= MultistateStatesTable.Count)
            {
                return;
            }
            MultiStatesConfigObject table = MultistateStatesTable[e.RowIndex];
            // An emptied cell has a null value and is read as an empty string.
            string text = dgv_stateText.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "";
            if (e.ColumnIndex == 1)
            {
                // An unparsable or out-of-range count is reverted in the grid from the stored
                // ElementsCount, and the table is left unchanged.
                if (!int.TryParse(text, out int count) || count < MIN_STATES || count > MAX_STATES)
                {
                    MetroMessageBox.Show(this, Resources.message_MX_invalidNumofstates, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    dgv_stateText.Rows[e.RowIndex].Cells[1].Value = table.ElementsCount.ToString();
                    return;
                }
                SetStatesCount(table, count);
                // The rebuild is queued to run after this handler returns instead of inside it,
                // because clearing rows and columns while the grid is still ending its own edit is
                // not allowed by the grid.
                BeginInvoke((MethodInvoker)FillStateTextGrid);
            }
            else if (e.ColumnIndex >= FIXED_COLUMNS_TEXT)
            {
                int state = e.ColumnIndex - FIXED_COLUMNS_TEXT;
                // The new text goes straight into the list. Length limits are applied by
                // MaxInputLength while typing and by ValidateTables at save.
                if (state < table.TextsList.Count)
                {
                    table.TextsList[state] = text;
                }
            }
        }

        /// <summary>
        /// A table grows with texts "State n" and shrinks from the end.
        /// </summary>
        internal static void SetStatesCount(MultiStatesConfigObject table, int count)
        {
            // Example: texts A, B with count 4 become A, B, State 3, State 4. Going back to count
            // 2 removes the two added texts.
            while (table.TextsList.Count < count)
            {
                table.TextsList.Add("State " + (table.TextsList.Count + 1));
            }
            if (table.TextsList.Count > count)
            {
                table.TextsList.RemoveRange(count, table.TextsList.Count - count);
            }
            table.ElementsCount = count;
        }

        private void b_addStateText_Click(object sender, EventArgs e)
        {
            // Adding is refused once 40 tables exist.
            if (MultistateStatesTable.Count >= MAX_LUT_ITEMS)
            {
                MetroMessageBox.Show(this, string.Format(Resources.message_MX_maxLutItems, MAX_LUT_ITEMS), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Because indexes are kept contiguous from zero, the current count is the next free
            // index.
            MultiStatesConfigObject table = new MultiStatesConfigObject { Index = MultistateStatesTable.Count };
            SetStatesCount(table, MIN_STATES);
            MultistateStatesTable.Add(table);
            FillStateTextGrid();
            dgv_stateText.ClearSelection();
            // Rows are built in list order, so the last row is the table just added.
            dgv_stateText.Rows[dgv_stateText.Rows.Count - 1].Selected = true;
        }

        private void b_deleteStateText_Click(object sender, EventArgs e)
        {
            if (dgv_stateText.SelectedCells.Count == 0)
            {
                return;
            }
            // Only the row of the first selected cell is deleted; the grid allows no multi-select.
            int position = dgv_stateText.SelectedCells[0].RowIndex;
            // The position is recorded before renumbering, so it refers to the list as it was at
            // that moment. Deleting position 1 twice from three tables records 1, 1 and removes
            // the original second and third tables.
            DeletedRows.Add(position);
            MultistateStatesTable.RemoveAt(position);
            // Indexes stay contiguous from zero, as the objects refer to tables by position.
            for (int i = 0; i < MultistateStatesTable.Count; i++)
            {
                MultistateStatesTable[i].Index = i;
            }
            FillStateTextGrid();
        }

        #endregion

        #region Maps

        private void FillMapGrid()
        {
            // Same column sizing as the state text grid, based on the largest map.
            int columns = Math.Max(MIN_STATES, MapStateTables.Select(x => x.ElementsCount).DefaultIfEmpty(0).Max());
            dgv_map.Rows.Clear();
            while (dgv_map.Columns.Count > FIXED_COLUMNS_MAP)
            {
                dgv_map.Columns.RemoveAt(FIXED_COLUMNS_MAP);
            }
            for (int i = 1; i <= columns; i++)
            {
                dgv_map.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = "ch_value" + i,
                    HeaderText = Resources.col_valueState + " " + i,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Width = 80
                });
            }
            foreach (BACnetMAPState map in MapStateTables)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgv_map);
                row.Cells[0].Value = map.Index.ToString();
                row.Cells[0].ReadOnly = true;
                row.Cells[1].Value = map.ElementsCount.ToString();
                // DefaultState is shown as a 1-based state number, the form that
                // dgv_map_CellEndEdit checks against.
                row.Cells[2].Value = map.DefaultState.ToString();
                for (int i = 0; i < columns; i++)
                {
                    DataGridViewCell cell = row.Cells[FIXED_COLUMNS_MAP + i];
                    if (i < map.ElementsCount)
                    {
                        // A state with no stored value shows 0.
                        cell.Value = i < map.Values.Count ? map.Values[i].ToString() : "0";
                    }
                    else
                    {
                        cell.ReadOnly = true;
                        cell.Style.BackColor = Color.LightGray;
                    }
                }
                dgv_map.Rows.Add(row);
            }
        }

        private void dgv_map_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= MapStateTables.Count)
            {
                return;
            }
            BACnetMAPState map = MapStateTables[e.RowIndex];
            string text = dgv_map.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "";
            if (e.ColumnIndex == 1)
            {
                if (!int.TryParse(text, out int count) || count < MIN_STATES || count > MAX_STATES)
                {
                    MetroMessageBox.Show(this, Resources.message_MX_invalidNumofstates, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    dgv_map.Rows[e.RowIndex].Cells[1].Value = map.ElementsCount.ToString();
                    return;
                }
                SetMapCount(map, count);
                BeginInvoke((MethodInvoker)FillMapGrid);
            }
            else if (e.ColumnIndex == 2)
            {
                // The default must name one of the map's states, from 1 up to its current count.
                // Otherwise the stored default is put back in the cell.
                if (!int.TryParse(text, out int defaultState) || defaultState < 1 || defaultState > map.ElementsCount)
                {
                    MetroMessageBox.Show(this, Resources.message_MX_invalidDefaultState, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    dgv_map.Rows[e.RowIndex].Cells[2].Value = map.DefaultState.ToString();
                    return;
                }
                map.DefaultState = defaultState;
            }
            else if (e.ColumnIndex >= FIXED_COLUMNS_MAP)
            {
                int state = e.ColumnIndex - FIXED_COLUMNS_MAP;
                if (state < map.Values.Count)
                {
                    // NumberStyles.Integer accepts an optional sign and surrounding white space,
                    // read the same way in any culture.
                    if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                    {
                        map.Values[state] = value;
                    }
                    else
                    {
                        MetroMessageBox.Show(this, Resources.message_LutValidation, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // A value that does not parse is reverted in the grid to the stored value,
                        // and the map keeps that value.
                        dgv_map.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = map.Values[state].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// A map grows with the values following its last one and shrinks from the end; a
        /// default state past the new end becomes the first state.
        /// </summary>
        internal static void SetMapCount(BACnetMAPState map, int count)
        {
            while (map.Values.Count < count)
            {
                // New values continue from the last one. Values 3 with count 4 become 3, 4, 5, 6,
                // and an empty list grows to 0, 1.
                map.Values.Add(map.Values.Count == 0 ? 0 : map.Values[map.Values.Count - 1] + 1);
            }
            if (map.Values.Count > count)
            {
                map.Values.RemoveRange(count, map.Values.Count - count);
            }
            map.ElementsCount = count;
            // Example: default 4 with the count cut to 2 becomes 1.
            if (map.DefaultState < 1 || map.DefaultState > count)
            {
                map.DefaultState = 1;
            }
        }

        private void b_addMap_Click(object sender, EventArgs e)
        {
            if (MapStateTables.Count >= MAX_LUT_ITEMS)
            {
                MetroMessageBox.Show(this, string.Format(Resources.message_MX_maxLutItems, MAX_LUT_ITEMS), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The name uses the count at the time of adding, so the third map added is named
            // MAP_2. Deleting maps renumbers Index but leaves names as they are.
            BACnetMAPState map = new BACnetMAPState
            {
                Index = MapStateTables.Count,
                Name = "MAP_" + MapStateTables.Count,
                Values = new List<int>(),
                DefaultState = 1
            };
            // A new map starts with the values 0 and 1, and its default is the first state.
            SetMapCount(map, MIN_STATES);
            MapStateTables.Add(map);
            FillMapGrid();
        }

        private void b_deleteMap_Click(object sender, EventArgs e)
        {
            if (dgv_map.SelectedCells.Count == 0)
            {
                return;
            }
            // Unlike state text tables, a deleted map's position is not recorded in DeletedRows.
            MapStateTables.RemoveAt(dgv_map.SelectedCells[0].RowIndex);
            for (int i = 0; i < MapStateTables.Count; i++)
            {
                MapStateTables[i].Index = i;
            }
            FillMapGrid();
        }

        #endregion

        /// <summary>
        /// Every state text must be 1 to 24 characters long and every map default state one of
        /// its states. Returns the message of the first fault, or null.
        /// </summary>
        internal string ValidateTables()
        {
            foreach (MultiStatesConfigObject table in MultistateStatesTable)
            {
                // This also catches a text list whose length does not match ElementsCount. The
                // grid handlers always keep the two in step through SetStatesCount.
                if (table.ElementsCount < MIN_STATES || table.ElementsCount > MAX_STATES || table.TextsList.Count != table.ElementsCount)
                {
                    return Resources.message_MX_invalidNumofstates;
                }
                if (table.TextsList.Any(x => string.IsNullOrEmpty(x) || x.Length > MAX_LENGTH_STATETEXT))
                {
                    return Resources.message_MX_invalidStateLength;
                }
            }
            foreach (BACnetMAPState map in MapStateTables)
            {
                // Maps are only checked after every state text table has passed, so a state text
                // fault is always reported first.
                if (map.ElementsCount < MIN_STATES || map.ElementsCount > MAX_STATES || map.Values.Count != map.ElementsCount)
                {
                    return Resources.message_MX_invalidNumofstates;
                }
                if (map.DefaultState < 1 || map.DefaultState > map.ElementsCount)
                {
                    return Resources.message_MX_invalidDefaultState;
                }
            }
            return null;
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell that is still being edited, which raises its CellEndEdit
            // handler and writes the value into the lists before they are validated.
            dgv_stateText.EndEdit();
            dgv_map.EndEdit();
            string error = ValidateTables();
            if (error != null)
            {
                MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The dialog closes only after validation passes; on any fault it stays open with the
            // edits kept.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Only MapStateTables is cleared. MultistateStatesTable and DeletedRows still hold the
            // edits made before Cancel, so callers have to check DialogResult before using them.
            MapStateTables = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
