using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid cell that shows its text with a "..." button. The text changes only through the
    /// button: it raises ButtonClickHandler, which usually opens a dialog and hands back the new
    /// text. Read-only cells draw the button disabled and ignore it.
    /// </summary>
    public class DataGridViewTextButtonCell : DataGridViewButtonTextCellBase
    {
        public EventHandler<TextButton.TextButtonEventArgs> ButtonClickHandler { get; set; }

        public override Type EditType
        {
            get { return typeof(TextButton.TextButtonEditingControl); }
        }

        public override object Clone()
        {
            DataGridViewTextButtonCell cell = (DataGridViewTextButtonCell)base.Clone();
            cell.ButtonClickHandler = ButtonClickHandler;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            TextButton.TextButtonEditingControl control = DataGridView.EditingControl as TextButton.TextButtonEditingControl;
            if (control != null)
            {
                control.ButtonClickHandler = ButtonClickHandler;
                control.EditingControlFormattedValue = initialFormattedValue;
            }
        }

        protected override void PressEditingButton(Control editingControl)
        {
            TextButton.TextButtonEditingControl control = editingControl as TextButton.TextButtonEditingControl;
            if (control != null)
            {
                control.PerformButtonClick();
            }
        }
    }
}
