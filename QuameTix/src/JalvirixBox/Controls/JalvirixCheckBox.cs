/*
 * Check box whose mouse overrides track hover and pressed state and invalidate on each change.
 * OnPaint hands drawing to the partial PaintOem only in OEM style. If no PaintOem body is compiled
 * in, the call is removed by the compiler, painted stays false and the stock CheckBox painting is
 * used.
 */
using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Check box with a JalvirixStyle. The OEM look (CheckboxOEM font, colours and a flat box) is
    /// applied and drawn by JalvirixCheckBox.Oem.cs.
    /// </summary>
    public partial class JalvirixCheckBox : CheckBox
    {
        /// <summary>
        /// PaintOem in the other part of the class reads this field and the two flags below.
        /// </summary>
        private JalvirixCheckboxStyle jalvirixStyle = JalvirixCheckboxStyle.Default;
        private bool hover;
        private bool pressed;

        public JalvirixCheckboxStyle JalvirixStyle
        {
            get { return jalvirixStyle; }
            set
            {
                jalvirixStyle = value;
                // ApplyOemStyle runs only when switching to OEM. Leaving OEM does not undo its
                // font or colour changes.
                if (jalvirixStyle == JalvirixCheckboxStyle.OEM)
                {
                    ApplyOemStyle();
                }
                Invalidate();
            }
        }

        partial void ApplyOemStyle();

        partial void PaintOem(PaintEventArgs e, ref bool painted);

        protected override void OnMouseEnter(EventArgs eventargs)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(eventargs);
        }

        protected override void OnMouseLeave(EventArgs eventargs)
        {
            hover = false;
            // Leaving clears pressed too, so a drag out with the button held is not drawn as
            // pressed.
            pressed = false;
            Invalidate();
            base.OnMouseLeave(eventargs);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Only the left button sets pressed, but every button event still reaches base.
            if (mevent.Button == MouseButtons.Left)
            {
                pressed = true;
                Invalidate();
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // painted starts false, so base.OnPaint runs whenever PaintOem is not called or does
            // not set it.
            bool painted = false;
            if (jalvirixStyle == JalvirixCheckboxStyle.OEM)
            {
                PaintOem(pevent, ref painted);
            }
            if (!painted)
            {
                base.OnPaint(pevent);
            }
        }
    }
}
