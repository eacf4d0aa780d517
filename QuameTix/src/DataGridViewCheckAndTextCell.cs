/*
 * Draws a text label to the right of a DataGridView check box. Enabled also sets ReadOnly. Paint
 * lets the base class draw the check box, then draws Text on top. If Font or Color is unset, Paint
 * copies it from the cell style and keeps it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    public class DataGridViewCheckAndTextCell : DataGridViewCheckBoxCell
    {
        bool enabled;
        string text;
        protected internal Color color;
        protected internal Font font;


        public DataGridViewCheckAndTextCell()
        {
            // Goes through the property so that ReadOnly is cleared as well.
            Enabled = true;
        }

        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                ReadOnly = !enabled;
            }
        }
        public string Text { get => text; set => text = value; }
        public Color Color { get => color; set => color = value; }
        public Font Font { get => font; set => font = value; }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            if (Font == null)
            {
                // The style font is stored in the field, so later changes to the cell style no
                // longer affect this cell.
                Font = cellStyle.Font;
            }

            Color textColor = Color.Gray;
            if (Enabled == false)
            {
                textColor = Color.Gray;
            }
            else
            {
                if (Color.IsEmpty)
                {
                    Color = cellStyle.ForeColor;
                }
                textColor = Color;
            }

            // The content bounds are relative to the cell. For example, with a content Right of 20
            // and cellBounds.X of 100, the text starts at X = 122.
            Rectangle clRectangle = GetContentBounds(rowIndex);

            Point textPosition = new Point
            {
                Y = cellBounds.Y + 2,
                X = cellBounds.X + clRectangle.Right + 2
            };

            // Selected cells draw white text, even when the cell is disabled.
            if (Selected == true)
            {
                graphics.DrawString(Text, Font, new SolidBrush(Color.White), textPosition);
            }
            else
            {
                graphics.DrawString(Text, Font, new SolidBrush(textColor), textPosition);
            }
        }
    }
}
