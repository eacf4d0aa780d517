/*
 * Gives a button an optional flat OEM look. The mouse overrides keep hover and pressed flags and
 * invalidate on every change. OnPaint then picks back, fore and border colours by priority
 * (disabled, pressed, hover, normal) and fills, outlines and centres the text. Any style other
 * than OEM falls straight through to the stock Button painting.
 */
using System.Drawing;
using System.Windows.Forms;
using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// Button that, in the OEM style, draws itself flat with the ButtonOEM font and with the
    /// ButtonOEM colours for the hover, pressed and disabled states. The normal state keeps the
    /// BackColor and ForeColor the form sets.
    /// </summary>
    public class JalvirixButton : Button
    {
        /// <summary>
        /// OnPaint reads this field on every paint, so a new value takes effect at the repaint the
        /// setter requests.
        /// </summary>
        private JalvirixButtonStyle jalvirixStyle = JalvirixButtonStyle.Default;
        private bool hover;
        private bool pressed;

        public JalvirixButtonStyle JalvirixStyle
        {
            get { return jalvirixStyle; }
            set
            {
                jalvirixStyle = value;
                if (jalvirixStyle == JalvirixButtonStyle.OEM)
                {
                    Font = ButtonOEM.MyFont;
                    // Colours the form has already set are kept; untouched ones take the OEM
                    // normal colours.
                    if (BackColor == DefaultBackColor)
                    {
                        BackColor = ButtonOEM.BackColorNormal;
                    }
                    if (ForeColor == DefaultForeColor)
                    {
                        ForeColor = ButtonOEM.ForeColorNormal;
                    }
                }
                // Invalidate runs for every style, so switching back to Default repaints at once.
                // The font and colours set while in OEM are left as they are.
                Invalidate();
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hover = false;
            // Leaving also clears pressed, so dragging out of the button with the mouse held down
            // shows the normal look rather than a stuck pressed one.
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Only the left button sets pressed. Every button still reaches base, so Button's own
            // click handling is unchanged.
            if (mevent.Button == MouseButtons.Left)
            {
                pressed = true;
                Invalidate();
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Any button release clears pressed, whichever button went down.
            pressed = false;
            Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (jalvirixStyle != JalvirixButtonStyle.OEM)
            {
                base.OnPaint(pevent);
                return;
            }

            Color back;
            Color fore;
            Color border;
            // Disabled wins over pressed, and pressed over hover, so a held button under the
            // pointer shows the pressed colours.
            if (!Enabled)
            {
                back = ButtonOEM.BackColorDisabled;
                fore = ButtonOEM.ForeColorDisabled;
                border = ButtonOEM.BorderColorDisabled;
            }
            else if (pressed)
            {
                back = ButtonOEM.BackColorPress;
                fore = ButtonOEM.ForeColorPress;
                border = ButtonOEM.BorderColorPress;
            }
            else if (hover)
            {
                back = ButtonOEM.BackColorHover;
                fore = ButtonOEM.ForeColorHover;
                border = ButtonOEM.BorderColorHover;
            }
            else
            {
                // The normal state uses the control's own BackColor and ForeColor, which is how
                // colours set by the form survive the OEM style.
                back = BackColor;
                fore = ForeColor;
                border = ButtonOEM.BorderColorNormal;
            }

            Graphics g = pevent.Graphics;
            Rectangle bounds = ClientRectangle;
            using (SolidBrush backBrush = new SolidBrush(back))
            {
                g.FillRectangle(backBrush, bounds);
            }
            using (Pen borderPen = new Pen(border))
            {
                // Width and height are reduced by one because DrawRectangle outlines one pixel
                // past the given size. For a 75x23 button the outline covers pixels 0..74 by
                // 0..22, inside the client area.
                g.DrawRectangle(borderPen, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
            TextRenderer.DrawText(g, Text, Font, bounds, fore,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            if (Focused && ShowFocusCues)
            {
                Rectangle focus = bounds;
                // The focus cue is inset 3 pixels on each side, so on a 75x23 button it spans
                // 69x17 and sits inside the border.
                focus.Inflate(-3, -3);
                ControlPaint.DrawFocusRectangle(g, focus, fore, back);
            }
        }
    }
}
