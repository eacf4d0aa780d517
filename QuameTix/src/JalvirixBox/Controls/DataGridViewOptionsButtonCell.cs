/*
 * Text-with-button cell whose editing is done by an OptionsButtonEditingControl. The cell holds
 * the click handler and hands it, together with the starting text, to the editing control each
 * time editing starts, so the handler reaches the control that is actually shown. After a click on
 * the painted button starts editing, the base class calls PressEditingButton, which forwards the
 * click to that control.
 */
using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid cell whose text is typed in and that also shows a "..." button raising
    /// ButtonClickHandler. Read-only cells draw the button disabled and ignore it.
    /// </summary>
    public class DataGridViewOptionsButtonCell : DataGridViewButtonTextCellBase
    {
        public EventHandler<OptionsButton.OptionsButtonEventArgs> ButtonClickHandler { get; set; }

        public override Type EditType
        {
            get { return typeof(OptionsButton.OptionsButtonEditingControl); }
        }

        public override object Clone()
        {
            DataGridViewOptionsButtonCell cell = (DataGridViewOptionsButtonCell)base.Clone();
            // Clone keeps the handler, so cells cloned from a template share it.
            cell.ButtonClickHandler = ButtonClickHandler;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // Handler and value are set on every initialisation, because the grid can reuse one
            // editing control for many cells.
            OptionsButton.OptionsButtonEditingControl control = DataGridView.EditingControl as OptionsButton.OptionsButtonEditingControl;
            if (control != null)
            {
                control.ButtonClickHandler = ButtonClickHandler;
                control.EditingControlFormattedValue = initialFormattedValue;
            }
        }

        protected override void PressEditingButton(Control editingControl)
        {
            OptionsButton.OptionsButtonEditingControl control = editingControl as OptionsButton.OptionsButtonEditingControl;
            // An editing control of any other type is left alone.
            if (control != null)
            {
                control.PerformButtonClick();
            }
        }
    }
}
