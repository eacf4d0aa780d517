/*
 * Gives the diagnostic grid's text, check box and combo box cells border sides that can be set one
 * by one, each cell keeping its choice in a MarkBorderStyle. When the grid asks a cell for its
 * border style, the cell first takes the style its base class computes, then MarkBorder.Apply lays
 * any set sides over it. When a cell is cloned, its Clone has MarkBorder.Copy carry the set sides
 * into the new cell's own MarkBorderStyle. The three cell classes repeat the same two overrides
 * and differ only in the cell they derive from.
 */
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Text cell of the diagnostic signals grid whose border sides can be set one by one through
    /// AdvancedBorderStyle (frmDiagnosticSignals draws an outset bottom line under the last row
    /// of a block with it). A side left NotSet keeps the grid's own border.
    /// </summary>
    public class MarkDataGridViewCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// The setter is private, so the object is never swapped out: callers change its sides in
        /// place, and a clone gets its own instance, which Clone fills instead of sharing this one.
        /// </summary>
        public MarkBorderStyle AdvancedBorderStyle { get; private set; } = new MarkBorderStyle();

        public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput, DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // The base result already reflects the grid's single borders and the first displayed
            // row or column. Only the sides set on this cell override it.
            DataGridViewAdvancedBorderStyle style = base.AdjustCellBorderStyle(dataGridViewAdvancedBorderStyleInput, dataGridViewAdvancedBorderStylePlaceholder, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            return MarkBorder.Apply(AdvancedBorderStyle, style, dataGridViewAdvancedBorderStylePlaceholder);
        }

        public override object Clone()
        {
            MarkDataGridViewCell cell = (MarkDataGridViewCell)base.Clone();
            // The new cell's AdvancedBorderStyle comes from the property initializer with all four
            // sides NotSet, so after Copy it has the same sides as this cell.
            MarkBorder.Copy(AdvancedBorderStyle, cell.AdvancedBorderStyle);
            return cell;
        }
    }

    /// <summary>
    /// Check box cell of the diagnostic signals grid with settable border sides (see
    /// MarkDataGridViewCell).
    /// </summary>
    public class MarkDataGridViewCheckBoxCell : DataGridViewCheckBoxCell
    {
        public MarkBorderStyle AdvancedBorderStyle { get; private set; } = new MarkBorderStyle();

        public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput, DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            DataGridViewAdvancedBorderStyle style = base.AdjustCellBorderStyle(dataGridViewAdvancedBorderStyleInput, dataGridViewAdvancedBorderStylePlaceholder, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            return MarkBorder.Apply(AdvancedBorderStyle, style, dataGridViewAdvancedBorderStylePlaceholder);
        }

        public override object Clone()
        {
            MarkDataGridViewCheckBoxCell cell = (MarkDataGridViewCheckBoxCell)base.Clone();
            MarkBorder.Copy(AdvancedBorderStyle, cell.AdvancedBorderStyle);
            return cell;
        }
    }

    /// <summary>
    /// Combo box cell of the diagnostic signals grid with settable border sides (see
    /// MarkDataGridViewCell). It is built from the cell it replaces and takes over its items,
    /// data source and value.
    /// </summary>
    public class MarkDataGridViewComboBoxCell : DataGridViewComboBoxCell
    {
        public MarkBorderStyle AdvancedBorderStyle { get; private set; } = new MarkBorderStyle();

        public MarkDataGridViewComboBoxCell()
        {
        }

        /// <summary>
        /// Replaces an existing combo box cell with one that can take border sides. The source cell
        /// is only read.
        /// </summary>
        public MarkDataGridViewComboBoxCell(DataGridViewComboBoxCell cell)
        {
            DisplayStyle = cell.DisplayStyle;
            FlatStyle = cell.FlatStyle;
            // A bound cell gets its items from the data source, so only an unbound cell has its
            // Items copied one by one.
            if (cell.DataSource != null)
            {
                DataSource = cell.DataSource;
                DisplayMember = cell.DisplayMember;
                ValueMember = cell.ValueMember;
            }
            else
            {
                foreach (object item in cell.Items)
                {
                    Items.Add(item);
                }
            }
            // Value is set after the data source or items, so the list it belongs to is already in
            // place.
            Value = cell.Value;
            Style = cell.Style;
            ReadOnly = cell.ReadOnly;
        }

        public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput, DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            DataGridViewAdvancedBorderStyle style = base.AdjustCellBorderStyle(dataGridViewAdvancedBorderStyleInput, dataGridViewAdvancedBorderStylePlaceholder, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            return MarkBorder.Apply(AdvancedBorderStyle, style, dataGridViewAdvancedBorderStylePlaceholder);
        }

        public override object Clone()
        {
            MarkDataGridViewComboBoxCell cell = (MarkDataGridViewComboBoxCell)base.Clone();
            MarkBorder.Copy(AdvancedBorderStyle, cell.AdvancedBorderStyle);
            return cell;
        }
    }

    /// <summary>
    /// Border sides of a Mark cell; a side left NotSet keeps the one the grid gives the cell.
    /// </summary>
    public class MarkBorderStyle
    {
        /// <summary>
        /// Each side starts NotSet, so a new cell draws exactly the border the grid gives it until
        /// a side is set.
        /// </summary>
        public DataGridViewAdvancedCellBorderStyle Left { get; set; } = DataGridViewAdvancedCellBorderStyle.NotSet;
        public DataGridViewAdvancedCellBorderStyle Right { get; set; } = DataGridViewAdvancedCellBorderStyle.NotSet;
        public DataGridViewAdvancedCellBorderStyle Top { get; set; } = DataGridViewAdvancedCellBorderStyle.NotSet;
        public DataGridViewAdvancedCellBorderStyle Bottom { get; set; } = DataGridViewAdvancedCellBorderStyle.NotSet;
    }

    /// <summary>
    /// The border sides the Mark cells set over the ones the grid gives them.
    /// </summary>
    internal static class MarkBorder
    {
        /// <summary>
        /// Returns the base style itself when no side is set. Otherwise it fills the grid's
        /// placeholder side by side, so the object base returned, which can be the grid's own input
        /// style, is not altered.
        /// </summary>
        internal static DataGridViewAdvancedBorderStyle Apply(MarkBorderStyle mark, DataGridViewAdvancedBorderStyle style, DataGridViewAdvancedBorderStyle placeholder)
        {
            if (mark.Left == DataGridViewAdvancedCellBorderStyle.NotSet && mark.Right == DataGridViewAdvancedCellBorderStyle.NotSet
                && mark.Top == DataGridViewAdvancedCellBorderStyle.NotSet && mark.Bottom == DataGridViewAdvancedCellBorderStyle.NotSet)
            {
                return style;
            }
            // For example, with only Bottom set to Outset and a base style of Single on every
            // side, the placeholder gets Single for Left, Right and Top and Outset for Bottom.
            placeholder.Left = mark.Left != DataGridViewAdvancedCellBorderStyle.NotSet ? mark.Left : style.Left;
            placeholder.Right = mark.Right != DataGridViewAdvancedCellBorderStyle.NotSet ? mark.Right : style.Right;
            placeholder.Top = mark.Top != DataGridViewAdvancedCellBorderStyle.NotSet ? mark.Top : style.Top;
            placeholder.Bottom = mark.Bottom != DataGridViewAdvancedCellBorderStyle.NotSet ? mark.Bottom : style.Bottom;
            return placeholder;
        }

        /// <summary>
        /// Only set sides are written, so a side already set on the target stays when the source
        /// leaves it NotSet. On a fresh clone, whose sides are all NotSet, the result equals the
        /// source.
        /// </summary>
        internal static void Copy(MarkBorderStyle from, MarkBorderStyle to)
        {
            if (from.Left != DataGridViewAdvancedCellBorderStyle.NotSet) to.Left = from.Left;
            if (from.Right != DataGridViewAdvancedCellBorderStyle.NotSet) to.Right = from.Right;
            if (from.Top != DataGridViewAdvancedCellBorderStyle.NotSet) to.Top = from.Top;
            if (from.Bottom != DataGridViewAdvancedCellBorderStyle.NotSet) to.Bottom = from.Bottom;
        }
    }
}
