using System;

namespace TextButton
{
    /// <summary>
    /// Arguments of a text button click: Text starts as the cell text; a handler that sets
    /// Handled has its Text written back to the cell.
    /// </summary>
    public class TextButtonEventArgs : EventArgs
    {
        public TextButtonEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public bool Handled { get; set; }
    }
}
