/*
 * Base grid cell that paints its formatted text beside a small button at the right edge, and lets
 * a click on that button begin editing. Paint and OnMouseClick both take the button rectangle from
 * GetButtonBounds, so the painted area and the clickable area agree. Subclasses supply the editing
 * control type and press its button in PressEditingButton, which the click calls only after
 * BeginEdit has succeeded. PositionEditingControl lays the editing control over the whole cell,
 * including the button area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Shared drawing and editing-control placement of the grid cells that show their text with
    /// a small "..." button at the right (DataGridViewTextButtonCell, DataGridViewOptionsButtonCell).
    /// Clicking the button starts editing and presses the editing control's button.
    /// </summary>
    public abstract class DataGridViewButtonTextCellBase : DataGridViewCell
    {
        /// <summary>
        /// Button width in pixels; narrow cells shrink it (see GetButtonBounds).
        /// </summary>
        internal const int BUTTON_WIDTH = 20;

        public override Type ValueType
        {
            // Values count as strings unless a column sets another type.
            get { return base.ValueType ?? typeof(string); }
            set { base.ValueType = value; }
        }

        public override Type FormattedValueType
        {
            // Always string, because Paint draws the formatted value as text.
            get { return typeof(string); }
        }

        /// <summary>
        /// Presses the button of the editing control once the cell is in edit mode.
        /// </summary>
        protected abstract void PressEditingButton(Control editingControl);

        public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip,
            DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded,
            bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // There is nothing to place when no edit is in progress.
            Control control = DataGridView.EditingControl;
            if (control == null)
            {
                return;
            }
            if (setLocation)
            {
                control.Location = cellBounds.Location;
            }
            if (setSize)
            {
                // One pixel less in each direction leaves the last column and row of the cell
                // uncovered.
                control.Size = new Size(cellBounds.Width - 1, cellBounds.Height - 1);
            }
        }

        public override void DetachEditingControl()
        {
            base.DetachEditingControl();
            // A grid that hosts the editing control directly, rather than in its editing panel,
            // leaves it showing after the edit; it is hidden here and shown again by the next
            // edit.
            Control control = DataGridView != null ? DataGridView.EditingControl : null;
            if (control != null && control.Parent == DataGridView)
            {
                control.Visible = false;
            }
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Read-only cells, cells outside a grid and non-left clicks ignore the button.
            if (DataGridView == null || ReadOnly || e.Button != MouseButtons.Left)
            {
                return;
            }
            // e.Location is relative to the cell, so the button is computed on a rectangle at
            // (0,0) with the cell's size. For example, a 100x22 cell gives a button covering x
            // 79..98 and y 1..19, so a click at x 85 hits it.
            Rectangle cellBounds = DataGridView.GetCellDisplayRectangle(ColumnIndex, e.RowIndex, false);
            if (!GetButtonBounds(new Rectangle(Point.Empty, cellBounds.Size)).Contains(e.Location))
            {
                return;
            }
            // BeginEdit edits the current cell, so this cell must become current first; false
            // leaves the text unselected.
            DataGridView.CurrentCell = this;
            // BeginEdit can fail, for example when the grid cancels the edit; the button is
            // pressed only if an editing control then exists.
            if (DataGridView.BeginEdit(false) && DataGridView.EditingControl != null)
            {
                PressEditingButton(DataGridView.EditingControl);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (SolidBrush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(back, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // The button is drawn only as part of the content foreground, together with the text.
            Rectangle button = GetButtonBounds(cellBounds);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // Text starts 2 px in and stops before the button. In a 100 px cell at x 0 with
                // the button at 79, the width is 79 - 0 - 3 = 76, so text covers x 2..77.
                Rectangle textBounds = new Rectangle(cellBounds.X + 2, cellBounds.Y, button.Left - cellBounds.X - 3, cellBounds.Height - 1);
                string text = formattedValue as string;
                // If the button leaves no room, no text is drawn.
                if (!string.IsNullOrEmpty(text) && textBounds.Width > 0)
                {
                    TextRenderer.DrawText(graphics, text, cellStyle.Font, textBounds,
                        selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                        HorizontalFlags(cellStyle.Alignment) | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                        | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                }
                // Read-only cells draw the button inactive, in line with OnMouseClick ignoring
                // clicks on them.
                bool readOnly = (cellState & DataGridViewElementStates.ReadOnly) == DataGridViewElementStates.ReadOnly;
                PaintButton(graphics, button, !readOnly);
            }
            if ((paintParts & DataGridViewPaintParts.ErrorIcon) != 0 && !string.IsNullOrEmpty(errorText)
                && DataGridView != null && DataGridView.ShowCellErrors)
            {
                PaintErrorIcon(graphics, clipBounds, cellBounds, errorText);
            }
        }

        /// <summary>
        /// Maps only the horizontal part of the alignment, because Paint always centres vertically.
        /// NotSet and all left alignments give Left.
        /// </summary>
        private static TextFormatFlags HorizontalFlags(DataGridViewContentAlignment alignment)
        {
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    return TextFormatFlags.Right;
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    return TextFormatFlags.HorizontalCenter;
                default:
                    return TextFormatFlags.Left;
            }
        }

        private static Rectangle GetButtonBounds(Rectangle cellBounds)
        {
            // The width is at most BUTTON_WIDTH, never more than the cell width minus 2, and never
            // negative. A 15 px cell gets a 13 px button starting 14 px before its right edge. The
            // button sits 1 px inside the top and is 3 px shorter than the cell.
            int width = Math.Min(BUTTON_WIDTH, Math.Max(cellBounds.Width - 2, 0));
            return new Rectangle(cellBounds.Right - width - 1, cellBounds.Top + 1, width, cellBounds.Height - 3);
        }

        private static void PaintButton(Graphics graphics, Rectangle bounds, bool enabled)
        {
            // Tiny cells give an empty rectangle; drawing is skipped then.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            ControlPaint.DrawButton(graphics, bounds, enabled ? ButtonState.Normal : ButtonState.Inactive);
            TextRenderer.DrawText(graphics, "...", SystemFonts.DefaultFont, bounds,
                enabled ? SystemColors.ControlText : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}
