/*
 * Combo box that paints every item itself, picking colours in a fixed priority: first the yellow
 * highlight of the edit area, then the disabled look, then selection, then normal. Setting either
 * flag, or changing Enabled, invalidates the control so the new colours show at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Combo box that draws its own items. Highlighted paints the box yellow (find and replace
    /// marks matches this way), and GreyedBackColor paints it grey while it is disabled.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        private bool highlighted;
        private bool greyedBackColor;

        public ComboBoxEx()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public bool Highlighted
        {
            get { return highlighted; }
            set
            {
                highlighted = value;
                Invalidate();
            }
        }

        public bool GreyedBackColor
        {
            get { return greyedBackColor; }
            set
            {
                greyedBackColor = value;
                Invalidate();
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The edit part is the closed box's own text area, as opposed to the rows of the
            // drop-down list.
            bool editPart = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            Color back;
            Color fore;
            // Highlight wins even over the disabled state, so a disabled, highlighted box is
            // yellow with the normal fore colour. The list rows are never yellow.
            if (highlighted && editPart)
            {
                back = Color.Yellow;
                fore = ForeColor;
            }
            else if (!Enabled)
            {
                // Without GreyedBackColor, a disabled box keeps its BackColor and only the text
                // turns grey.
                back = greyedBackColor ? SystemColors.Control : BackColor;
                fore = SystemColors.GrayText;
            }
            else if (selected)
            {
                back = SystemColors.Highlight;
                fore = SystemColors.HighlightText;
            }
            else
            {
                back = BackColor;
                fore = ForeColor;
            }

            using (SolidBrush backBrush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }
            // Index can be -1, for example with no selected item; then only the background is
            // filled.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, fore,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            // The focus rectangle is drawn only on list rows, never on the edit area.
            if (selected && !editPart)
            {
                e.DrawFocusRectangle();
            }
            // The base call raises DrawItem, so handlers added elsewhere still run after this
            // drawing.
            base.OnDrawItem(e);
        }
    }
}
