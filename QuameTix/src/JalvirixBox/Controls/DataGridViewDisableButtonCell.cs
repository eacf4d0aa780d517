/*
 * Button cell with an Enabled flag. Enabled cells paint exactly as the standard button cell;
 * disabled ones paint their own inactive button with grey text and ignore selection colours. The
 * flag changes only painting: clicks still reach the grid as usual, which is why handlers read
 * Enabled themselves.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Button cell that can be disabled: a disabled cell draws a greyed button. Forms check
    /// Enabled before acting on a click.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public DataGridViewDisableButtonCell()
        {
            // New cells start enabled.
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public override object Clone()
        {
            // The base clone builds a fresh cell whose Enabled is true, so the flag is copied
            // here. Otherwise cells cloned from a disabled template, as grids do for new rows,
            // would come out enabled.
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Setting Enabled does not invalidate the cell, so the new look appears on its next
            // repaint.
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts);
                return;
            }

            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                // Disabled cells always use BackColor, even when selected.
                using (SolidBrush back = new SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(back, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            // The button is inset 2 px on every side: an 80x24 cell gives a 76x20 button.
            Rectangle button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            if (button.Width <= 0 || button.Height <= 0)
            {
                return;
            }
            ControlPaint.DrawButton(graphics, button, ButtonState.Inactive);
            string text = formattedValue as string;
            // A null or empty formatted value leaves the button without a label.
            if (!string.IsNullOrEmpty(text))
            {
                TextRenderer.DrawText(graphics, text, cellStyle.Font, button, SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
        }
    }
}
