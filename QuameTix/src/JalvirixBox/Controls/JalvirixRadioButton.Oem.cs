/*
 * Provides the OEM bodies for JalvirixRadioButton's partial methods. ApplyOemStyle sets the
 * RadioButtonOEM font and replaces only a default fore colour. PaintOem draws an anti-aliased
 * 13-pixel circle, a filled dot when checked and the caption to its right, then sets painted so
 * base painting is skipped. State colours follow the priority disabled, pressed, hover, normal,
 * using the flags kept in the other part of the class.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// OEM look of JalvirixRadioButton: RadioButtonOEM font, a flat circle bordered by state with
    /// a RadioButtonOEM.FillColor dot when checked, and the caption to its right.
    /// </summary>
    public partial class JalvirixRadioButton
    {
        /// <summary>
        /// Circle diameter slot in pixels. The caption begins 4 pixels past it.
        /// </summary>
        private const int CIRCLE_SIZE = 13;

        partial void ApplyOemStyle()
        {
            Font = RadioButtonOEM.MyFont;
            if (ForeColor == DefaultForeColor)
            {
                ForeColor = RadioButtonOEM.ForeColorNormal;
            }
        }

        partial void PaintOem(PaintEventArgs e, ref bool painted)
        {
            Color border;
            Color fore;
            if (!Enabled)
            {
                border = RadioButtonOEM.BorderColorDisabled;
                fore = RadioButtonOEM.ForeColorDisabled;
            }
            else if (pressed)
            {
                border = RadioButtonOEM.BorderColorPress;
                fore = RadioButtonOEM.ForeColorPress;
            }
            else if (hover)
            {
                border = RadioButtonOEM.BorderColorHover;
                fore = RadioButtonOEM.ForeColorHover;
            }
            else
            {
                border = RadioButtonOEM.BorderColorNormal;
                fore = ForeColor;
            }

            Graphics g = e.Graphics;
            // Anti-aliasing is switched on only for the circle and dot, and restored before the
            // text, so the caption and the caller's Graphics setting are untouched.
            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The circle is centred vertically, as the check box is. Its 12-pixel bounds keep the
            // outline inside the 13-pixel slot.
            Rectangle circle = new Rectangle(0, (ClientSize.Height - CIRCLE_SIZE) / 2, CIRCLE_SIZE - 1, CIRCLE_SIZE - 1);
            g.FillEllipse(Brushes.White, circle);
            using (Pen borderPen = new Pen(border))
            {
                g.DrawEllipse(borderPen, circle);
            }
            if (Checked)
            {
                Rectangle dot = circle;
                // The dot is inset 3 pixels on each side, so a 12x12 circle gives a 6x6 dot.
                dot.Inflate(-3, -3);
                // A checked but disabled control shows the dot in the disabled border colour.
                using (SolidBrush dotBrush = new SolidBrush(Enabled ? RadioButtonOEM.FillColor : RadioButtonOEM.BorderColorDisabled))
                {
                    g.FillEllipse(dotBrush, dot);
                }
            }
            g.SmoothingMode = mode;

            // The caption starts 17 pixels in (13 plus the 4-pixel gap) and takes the rest of the
            // width.
            Rectangle textBounds = new Rectangle(CIRCLE_SIZE + 4, 0, ClientSize.Width - CIRCLE_SIZE - 4, ClientSize.Height);
            TextRenderer.DrawText(g, Text, Font, textBounds, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            if (Focused && ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(g, textBounds);
            }
            painted = true;
        }
    }
}
