using System;

namespace OptionsButton
{
    /// <summary>
    /// Arguments of an options button click in a DataGridViewOptionsButtonCell.
    /// </summary>
    public class OptionsButtonEventArgs : EventArgs
    {
    }
}
