/*
 * Supplies the OEM bodies of the partial methods JalvirixCheckBox declares. ApplyOemStyle sets the
 * CheckboxOEM font and replaces only a default fore colour. PaintOem draws a flat 13-pixel box
 * with a tick or an indeterminate bar, draws the caption beside it, and sets painted so the main
 * OnPaint skips base painting. It reads the hover and pressed flags kept by the mouse overrides in
 * the other part of the class.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// OEM look of JalvirixCheckBox: CheckboxOEM font, a flat box bordered by state and filled
    /// with CheckboxOEM.FillColor when checked, and the caption to its right.
    /// </summary>
    public partial class JalvirixCheckBox
    {
        /// <summary>
        /// Box side in pixels. The caption starts 4 pixels past it.
        /// </summary>
        private const int BOX_SIZE = 13;

        partial void ApplyOemStyle()
        {
            Font = CheckboxOEM.MyFont;
            if (ForeColor == DefaultForeColor)
            {
                ForeColor = CheckboxOEM.ForeColorNormal;
            }
        }

        partial void PaintOem(PaintEventArgs e, ref bool painted)
        {
            Color border;
            Color fore;
            // State priority is disabled, then pressed, then hover, then normal. Only the normal
            // state keeps the control's own ForeColor.
            if (!Enabled)
            {
                border = CheckboxOEM.BorderColorDisabled;
                fore = CheckboxOEM.ForeColorDisabled;
            }
            else if (pressed)
            {
                border = CheckboxOEM.BorderColorPress;
                fore = CheckboxOEM.ForeColorPress;
            }
            else if (hover)
            {
                border = CheckboxOEM.BorderColorHover;
                fore = CheckboxOEM.ForeColorHover;
            }
            else
            {
                border = CheckboxOEM.BorderColorNormal;
                fore = ForeColor;
            }

            Graphics g = e.Graphics;
            // The box is centred vertically: for a 17-pixel-high control its top is (17-13)/2 = 2.
            // Its width and height are 12 because DrawRectangle outlines one pixel past the given
            // size.
            Rectangle box = new Rectangle(0, (ClientSize.Height - BOX_SIZE) / 2, BOX_SIZE - 1, BOX_SIZE - 1);
            // Checked and indeterminate boxes are filled and outlined in this one colour, which
            // becomes the disabled border colour when the control is disabled. Unchecked boxes are
            // white with the state border.
            Color fill = Enabled ? CheckboxOEM.FillColor : CheckboxOEM.BorderColorDisabled;
            using (SolidBrush boxBrush = new SolidBrush(CheckState == CheckState.Unchecked ? Color.White : fill))
            {
                g.FillRectangle(boxBrush, box);
            }
            using (Pen borderPen = new Pen(CheckState == CheckState.Unchecked ? border : fill))
            {
                g.DrawRectangle(borderPen, box);
            }
            if (CheckState == CheckState.Checked)
            {
                // The smoothing mode is saved and restored so that only the tick is anti-aliased
                // and the caller's Graphics is left as it was found.
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen tick = new Pen(Color.White, 2f))
                {
                    // With the box at top 2 and right edge 12, the tick runs from (3,8) through
                    // (5,11) to (9,5).
                    g.DrawLines(tick, new[]
                    {
                        new Point(box.Left + 3, box.Top + 6),
                        new Point(box.Left + 5, box.Top + 9),
                        new Point(box.Right - 3, box.Top + 3)
                    });
                }
                g.SmoothingMode = mode;
            }
            else if (CheckState == CheckState.Indeterminate)
            {
                // The indeterminate bar is box.Width - 5 = 7 pixels wide and 3 high, starting 3 in
                // and 5 down.
                g.FillRectangle(Brushes.White, box.Left + 3, box.Top + 5, box.Width - 5, 3);
            }

            // The caption takes the full width right of the box plus a 4-pixel gap.
            Rectangle textBounds = new Rectangle(BOX_SIZE + 4, 0, ClientSize.Width - BOX_SIZE - 4, ClientSize.Height);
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
