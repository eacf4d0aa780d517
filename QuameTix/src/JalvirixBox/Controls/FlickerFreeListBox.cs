/*
 * Paints an owner-drawn list box fully in managed code, so the whole control is drawn in one
 * double-buffered pass. OnPaint fills the invalidated area with BackColor and walks the rows from
 * TopIndex. For each row that meets the clip rectangle it builds a DrawItemEventArgs carrying
 * selection and focus state, then calls OnDrawItem. OnDrawItem draws the default row and lets base
 * raise DrawItem for any handler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Owner-drawn list box painted in one double-buffered pass, so adding lines or scrolling
    /// does not flicker. Each visible row is drawn through OnDrawItem, which raises DrawItem.
    /// </summary>
    public class FlickerFreeListBox : ListBox
    {
        public FlickerFreeListBox()
        {
            // UserPaint makes OnPaint do all the drawing, and OptimizedDoubleBuffer renders it off
            // screen before showing it. ResizeRedraw repaints the whole control on every resize
            // instead of only the newly exposed strip.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The plain look comes first; a DrawItem handler then paints over it.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                // Only a valid index gets the default look. For -1 or an index past the end
                // nothing is drawn here, but base still raises DrawItem.
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                e.DrawFocusRectangle();
            }
            base.OnDrawItem(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush backBrush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
            }
            // Rows above TopIndex are scrolled out and never visited. The loop ends at the first
            // row whose top lies below the client area, so the cost follows the number of visible
            // rows, not Items.Count.
            for (int i = TopIndex; i < Items.Count; i++)
            {
                Rectangle itemBounds = GetItemRectangle(i);
                if (itemBounds.Top > ClientSize.Height)
                {
                    break;
                }
                // A row outside the invalidated region is skipped but the loop continues, because
                // a later row may still meet the clip rectangle.
                if (!e.ClipRectangle.IntersectsWith(itemBounds))
                {
                    continue;
                }
                DrawItemState state = DrawItemState.None;
                if (SelectedIndices.Contains(i))
                {
                    state |= DrawItemState.Selected;
                    // Focus is flagged only on selected rows while the control has focus, so the
                    // focus rectangle drawn in OnDrawItem appears only there.
                    if (Focused)
                    {
                        state |= DrawItemState.Focus;
                    }
                }
                Color fore = (state & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
                Color back = (state & DrawItemState.Selected) != 0 ? SystemColors.Highlight : BackColor;
                OnDrawItem(new DrawItemEventArgs(e.Graphics, Font, itemBounds, i, state, fore, back));
            }
            base.OnPaint(e);
        }
    }
}
