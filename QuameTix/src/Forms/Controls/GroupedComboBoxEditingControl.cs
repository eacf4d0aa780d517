/*
 * Draws a drop-down list whose items fall into runs by a named property. Each run's first item is
 * measured at twice the line height: its top half holds the group name in bold and its bottom half
 * holds the item. Every grouped item is indented in the open list. GroupMember switches between
 * this drawing and the normal one, and both measuring and drawing read the group through
 * GetGroupText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Forms.Controls
{
    /// <summary>
    /// The editing control of GroupedComboBoxCell: an owner-drawn list where the first item of each
    /// group is drawn with the group name as a heading above it.
    /// </summary>
    public class GroupedComboBoxEditingControl : DataGridViewComboBoxEditingControl
    {
        /// <summary>
        /// Pixels by which the text of a grouped item is moved right in the open list.
        /// </summary>
        private const int GROUP_INDENT = 10;

        private string _groupMember;

        /// <summary>
        /// Name of the item property that gives the group of each item.
        /// </summary>
        public string GroupMember
        {
            get { return _groupMember; }
            set
            {
                _groupMember = value;
                // OwnerDrawVariable makes the list ask OnMeasureItem for each item's height; with
                // no member set it draws as a plain combo.
                this.DrawMode = string.IsNullOrEmpty(value) ? DrawMode.Normal : DrawMode.OwnerDrawVariable;
            }
        }

        /// <summary>
        /// Group of the item at index, or "" when there are no groups.
        /// </summary>
        private string GetGroupText(int index)
        {
            if (string.IsNullOrEmpty(_groupMember) || index < 0 || index >= this.Items.Count)
            {
                return "";
            }
            object item = this.Items[index];
            // The property is looked up by name on each item; a missing property or a null value
            // counts as no group.
            PropertyDescriptor property = TypeDescriptor.GetProperties(item)[_groupMember];
            object group = property != null ? property.GetValue(item) : null;
            return group != null ? group.ToString() : "";
        }

        /// <summary>
        /// True when the item opens a group (its group differs from the item before it).
        /// </summary>
        private bool IsGroupStart(int index)
        {
            string group = GetGroupText(index);
            if (group == "")
            {
                return false;
            }
            // Groups are runs of equal neighbours, so the items must come sorted by group: A, A,
            // B, A gives headings at indexes 0, 2 and 3.
            return index == 0 || GetGroupText(index - 1) != group;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            int lineHeight = this.Font.Height + 2;
            // With a 13-pixel font a line is 15 pixels and a group start is 30, half for the
            // heading and half for the item.
            e.ItemHeight = IsGroupStart(e.Index) ? lineHeight * 2 : lineHeight;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Negative indexes and ungrouped lists go to the default drawing.
            if (e.Index < 0 || this.DrawMode == DrawMode.Normal)
            {
                base.OnDrawItem(e);
                return;
            }

            string text = this.GetItemText(this.Items[e.Index]);
            // ComboBoxEdit marks drawing of the closed box's text area, which gets neither a
            // heading nor an indent.
            bool inList = (e.State & DrawItemState.ComboBoxEdit) == 0;
            Rectangle itemBounds = e.Bounds;

            if (inList && IsGroupStart(e.Index))
            {
                // For an odd height the item keeps the extra pixel: 31 gives a 15-pixel heading
                // and a 16-pixel item.
                int half = e.Bounds.Height / 2;
                Rectangle headerBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, half);
                using (SolidBrush background = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(background, headerBounds);
                }
                using (Font headerFont = new Font(this.Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics, GetGroupText(e.Index), headerFont, headerBounds, this.ForeColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                }
                itemBounds = new Rectangle(e.Bounds.X, e.Bounds.Y + half, e.Bounds.Width, e.Bounds.Height - half);
            }

            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // The selection colours cover only the item area, never the heading above it.
            Color backColor = selected ? SystemColors.Highlight : this.BackColor;
            Color foreColor = selected ? SystemColors.HighlightText : this.ForeColor;
            using (SolidBrush background = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(background, itemBounds);
            }
            Rectangle textBounds = itemBounds;
            if (inList && GetGroupText(e.Index) != "")
            {
                // Math.Max keeps the width from going negative when the list is narrower than the
                // indent.
                textBounds = new Rectangle(itemBounds.X + GROUP_INDENT, itemBounds.Y, Math.Max(0, itemBounds.Width - GROUP_INDENT), itemBounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, text, this.Font, textBounds, foreColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            // The focus rectangle is drawn only in the open list, around the item area.
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus && inList)
            {
                e.DrawFocusRectangle();
            }
        }
    }
}
