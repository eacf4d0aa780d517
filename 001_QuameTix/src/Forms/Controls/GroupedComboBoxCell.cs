using System;
using System.Windows.Forms;

namespace QuameTix.Forms.Controls
{
    /// <summary>
    /// A combo box cell whose items are grouped by the property named in GroupMember. The items are
    /// expected in group order; a heading is drawn above the first item of each group.
    /// </summary>
    public class GroupedComboBoxCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// Name of the item property that gives the group of each item.
        /// </summary>
        public string GroupMember { get; set; }

        public override Type EditType
        {
            get { return typeof(GroupedComboBoxEditingControl); }
        }

        public override object Clone()
        {
            GroupedComboBoxCell cell = (GroupedComboBoxCell)base.Clone();
            cell.GroupMember = this.GroupMember;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            GroupedComboBoxEditingControl editingControl = this.DataGridView.EditingControl as GroupedComboBoxEditingControl;
            if (editingControl != null)
            {
                editingControl.GroupMember = this.GroupMember;
            }
        }
    }
}
