/*
 * Editing control for a DataGridView cell, made of a borderless text box and a "..." button docked
 * right at the width shared with DataGridViewButtonTextCellBase. The grid drives it through
 * IDataGridViewEditingControl: the formatted value is the text box text, and the first user edit
 * marks the current cell dirty. A button click, or PerformButtonClick, calls the
 * ButtonClickHandler delegate with a sender chosen by where the control is parented.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OptionsButton
{
    /// <summary>
    /// Editing control of DataGridViewOptionsButtonCell: an editable text box and a "..." button
    /// that raises the cell's ButtonClickHandler (the signal tables open their options, such as
    /// address auto-enumeration, from it).
    /// </summary>
    public class OptionsButtonEditingControl : UserControl, IDataGridViewEditingControl
    {
        private readonly TextBox textBox;
        private readonly Button button;

        public OptionsButtonEditingControl()
        {
            // The button has no tab stop, so tabbing stays with the text box and the grid rather
            // than stopping on "...".
            button = new Button
            {
                Text = "...",
                Dock = DockStyle.Right,
                Width = QuameTix.DataGridViewButtonTextCellBase.BUTTON_WIDTH,
                TabStop = false
            };
            textBox = new TextBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None
            };
            // The text box is added first. WinForms docks from the last-added control backwards,
            // so the right-docked button takes its strip first and the Fill text box gets the
            // rest.
            Controls.Add(textBox);
            Controls.Add(button);
            button.Click += Button_Click;
            textBox.TextChanged += TextBox_TextChanged;
        }

        /// <summary>
        /// This delegate is set from outside; when it is null, clicks do nothing.
        /// </summary>
        internal EventHandler<OptionsButtonEventArgs> ButtonClickHandler { get; set; }

        internal void PerformButtonClick()
        {
            // PerformClick goes through the Button, so Button_Click runs and the handler is called
            // just as for a mouse click.
            button.PerformClick();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // The handler is read into a local before the null test, so a reassignment between the
            // test and the call cannot leave it null.
            EventHandler<OptionsButtonEventArgs> handler = ButtonClickHandler;
            if (handler != null)
            {
                // As in TextButtonEditingControl, the sender is the control that has the grid as grandparent.
                Control grandchild = Parent is DataGridView ? button : this;
                handler(grandchild, new OptionsButtonEventArgs());
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Only the first change made while the text box has focus marks the cell dirty. Text
            // set while the box lacks focus does not, and later keystrokes skip the repeated
            // notification until PrepareEditingControlForEdit resets the flag.
            if (!EditingControlValueChanged && EditingControlDataGridView != null && textBox.Focused)
            {
                EditingControlValueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
        }

        #region IDataGridViewEditingControl

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return textBox.Text; }
            // Convert.ToString turns a null value into an empty string, so an empty cell opens as
            // a blank box.
            set { textBox.Text = Convert.ToString(value); }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.IBeam; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            textBox.Font = dataGridViewCellStyle.Font;
            textBox.ForeColor = dataGridViewCellStyle.ForeColor;
            // A fully transparent cell colour (alpha 0) is replaced by SystemColors.Window. The
            // user control takes the same colour, so no other colour shows around the borderless
            // text box.
            textBox.BackColor = dataGridViewCellStyle.BackColor.A == 0 ? SystemColors.Window : dataGridViewCellStyle.BackColor;
            BackColor = textBox.BackColor;
            // Right and centre alignments of any row map to the text box's horizontal alignment,
            // and everything else is left-aligned. Vertical placement is not applied.
            switch (dataGridViewCellStyle.Alignment)
            {
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    textBox.TextAlign = HorizontalAlignment.Right;
                    break;
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    textBox.TextAlign = HorizontalAlignment.Center;
                    break;
                default:
                    textBox.TextAlign = HorizontalAlignment.Left;
                    break;
            }
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Left, Right, Home, End and Delete always stay in the text box, so the caret can move
            // and delete. For any other key the control keeps it only when the grid does not want
            // it, so Up, Down, Tab and Enter still move between cells.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // With selectAll the whole text is selected; otherwise the caret goes to the end. The
            // changed flag is reset in both cases so each edit session starts clean.
            if (selectAll)
            {
                textBox.SelectAll();
            }
            else
            {
                textBox.SelectionStart = textBox.TextLength;
            }
            EditingControlValueChanged = false;
        }

        #endregion

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus given to the user control is passed on to the text box, so typing lands in it
            // once the grid activates the editor.
            base.OnGotFocus(e);
            textBox.Focus();
        }
    }
}
