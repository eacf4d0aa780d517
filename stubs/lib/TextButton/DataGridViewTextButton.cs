// Stand-in for the TextButton library: a grid column whose cells show a text with a small button;
// the button calls the cell's ButtonClickHandler, which may give the cell a new text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TextButton
{
    public class TextButtonEventArgs : EventArgs
    {
        public TextButtonEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>The cell's text; a handler that sets Handled gives the cell the text left here.</summary>
        public string Text { get; set; }

        public bool Handled { get; set; }
    }

    public class DataGridViewTextButtonColumn : DataGridViewColumn
    {
        public DataGridViewTextButtonColumn() : base(new DataGridViewTextButtonCell())
        {
        }
    }

    /// <summary>
    /// A cell holding a text. It derives from the plain grid cell, not the text box cell, so that
    /// every grid (Mono's too) gives it its own editing control.
    /// </summary>
    public class DataGridViewTextButtonCell : DataGridViewCell
    {
        /// <summary>
        /// Called when the cell's button is pressed; the sender is a control whose parent's parent is
        /// the grid (see TextButtonEditingControl.PressButton).
        /// </summary>
        public EventHandler<TextButtonEventArgs> ButtonClickHandler { get; set; }

        public override Type EditType => typeof(TextButtonEditingControl);

        public override Type ValueType => typeof(string);

        public override Type FormattedValueType => typeof(string);

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (DataGridView.EditingControl is TextButtonEditingControl control)
            {
                control.Handler = ButtonClickHandler;
                control.Text = initialFormattedValue as string ?? "";
            }
        }

        public override object Clone()
        {
            var clone = (DataGridViewTextButtonCell)base.Clone();
            clone.ButtonClickHandler = ButtonClickHandler;
            return clone;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (var back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                    graphics.FillRectangle(back, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
                return;
            int side = Math.Min(cellBounds.Height - 4, TextButtonEditingControl.ButtonWidth);
            var textBounds = new Rectangle(cellBounds.X + 2, cellBounds.Y, Math.Max(0, cellBounds.Width - side - 8), cellBounds.Height - 1);
            TextRenderer.DrawText(graphics, formattedValue as string ?? "", cellStyle.Font, textBounds,
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            if (side <= 0)
                return;
            var button = new Rectangle(cellBounds.Right - side - 3, cellBounds.Top + (cellBounds.Height - side) / 2, side, side);
            ButtonRenderer.DrawButton(graphics, button, "...", cellStyle.Font, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }
    }

    /// <summary>The editing control: a text box with a "..." button at its right.</summary>
    public class TextButtonEditingControl : UserControl, IDataGridViewEditingControl
    {
        internal const int ButtonWidth = 22;

        private readonly TextBox _text = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        private readonly Button _button = new Button { Text = "...", Dock = DockStyle.Right, Width = ButtonWidth, FlatStyle = FlatStyle.System };

        internal EventHandler<TextButtonEventArgs> Handler { get; set; }

        public TextButtonEditingControl()
        {
            Controls.Add(_text);
            Controls.Add(_button);
            _text.TextChanged += (s, e) => NotifyChanged();
            _button.Click += (s, e) => PressButton();
        }

        public override string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// Calls the cell's handler and takes the text it leaves when it marks the press handled. The
        /// handler finds the grid as its sender's parent's parent: where the grid hosts this control
        /// in an editing panel the sender is this control, where it hosts it directly (Mono) the
        /// sender is the text box inside it.
        /// </summary>
        public void PressButton()
        {
            var args = new TextButtonEventArgs(Text);
            Control sender = Parent is DataGridView ? (Control)_text : this;
            Handler?.Invoke(sender, args);
            if (args.Handled && !IsDisposed)
            {
                Text = args.Text;
                NotifyChanged();
            }
        }

        private void NotifyChanged()
        {
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = value as string ?? ""; }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor => Cursors.IBeam;

        public bool RepositionEditingControlOnValueChange => false;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            _text.Font = dataGridViewCellStyle.Font;
            _text.ForeColor = dataGridViewCellStyle.ForeColor;
            _text.BackColor = dataGridViewCellStyle.BackColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => Text;

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                _text.SelectAll();
            else
                _text.SelectionStart = _text.TextLength;
        }
    }
}
