using System;
using System.Drawing;
using System.Windows.Forms;

namespace TextButton
{
    /// <summary>
    /// Editing control of DataGridViewTextButtonCell: the cell text, which only the button can
    /// change, and a "..." button. The button raises the cell's ButtonClickHandler; when the
    /// handler sets Handled, the text it left in the event arguments becomes the cell value.
    /// </summary>
    public class TextButtonEditingControl : UserControl, IDataGridViewEditingControl
    {
        private readonly TextBox textBox;
        private readonly Button button;

        public TextButtonEditingControl()
        {
            button = new Button
            {
                Text = "...",
                Dock = DockStyle.Right,
                Width = QuameTix.DataGridViewButtonTextCellBase.BUTTON_WIDTH,
                FlatStyle = FlatStyle.Standard,
                TabStop = false
            };
            textBox = new TextBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                ReadOnly = true,
                BackColor = SystemColors.Window
            };
            Controls.Add(textBox);
            Controls.Add(button);
            button.Click += Button_Click;
        }

        internal EventHandler<TextButtonEventArgs> ButtonClickHandler { get; set; }

        internal void PerformButtonClick()
        {
            button.PerformClick();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            EventHandler<TextButtonEventArgs> handler = ButtonClickHandler;
            if (handler == null)
            {
                return;
            }
            TextButtonEventArgs args = new TextButtonEventArgs(textBox.Text);
            // Handlers reach the grid as sender.Parent.Parent. The grid hosts this control either
            // inside its editing panel or directly, so the sender is whichever of this control
            // and its button has the grid as grandparent.
            Control grandchild = Parent is DataGridView ? button : this;
            handler(grandchild, args);
            if (args.Handled)
            {
                textBox.Text = args.Text;
                EditingControlValueChanged = true;
                if (EditingControlDataGridView != null)
                {
                    EditingControlDataGridView.NotifyCurrentCellDirty(true);
                    EditingControlDataGridView.EndEdit();
                }
            }
        }

        #region IDataGridViewEditingControl

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return textBox.Text; }
            set { textBox.Text = Convert.ToString(value); }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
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
            textBox.BackColor = dataGridViewCellStyle.BackColor.A == 0 ? SystemColors.Window : dataGridViewCellStyle.BackColor;
            BackColor = textBox.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            return !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            EditingControlValueChanged = false;
        }

        #endregion
    }
}
