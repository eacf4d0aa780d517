using System;
using System.Collections;
using System.ComponentModel;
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

        /// <summary>
        /// Shows the display text of the item whose value is the cell value, so a cell bound to
        /// items shows their text rather than their value on every runtime.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            object item = FindItem(ValueMember, value);
            if (item != null && !string.IsNullOrEmpty(DisplayMember))
            {
                object display = GetMemberValue(item, DisplayMember);
                return display != null ? display.ToString() : "";
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Turns the text chosen in the drop-down back into the value of that item.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            object item = FindItem(DisplayMember, formattedValue);
            if (item != null && !string.IsNullOrEmpty(ValueMember))
            {
                return GetMemberValue(item, ValueMember);
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// The item whose member (or the item itself, with no member) equals value, or null.
        /// </summary>
        private object FindItem(string member, object value)
        {
            if (value == null || string.IsNullOrEmpty(member))
            {
                return null;
            }
            IEnumerable items = DataSource as IEnumerable ?? Items;
            foreach (object item in items)
            {
                object memberValue = GetMemberValue(item, member);
                if (memberValue != null && (memberValue.Equals(value) || memberValue.ToString() == value.ToString()))
                {
                    return item;
                }
            }
            return null;
        }

        private static object GetMemberValue(object item, string member)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(item)[member];
            return property != null ? property.GetValue(item) : null;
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
