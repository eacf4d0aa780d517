/*
 * Base class for drop-down grid columns that records, when a column is built, whether buffered
 * painting of combo-box states is available.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using QuameTix.Forms.Controls.BufferedPainting;

namespace QuameTix.Forms.Controls
{
    #region Columns

    [ToolboxBitmap(typeof(DataGridViewComboBoxColumn), "DataGridViewComboBoxColumn.bmp")]
    abstract public class DropDownColumnBase : DataGridViewColumn
    {
        internal bool BufferedPaintingSupported { get; private set; }

        protected DropDownColumnBase()
        {
            // Checked once per column instance; derived code can read it but not set it.
            this.BufferedPaintingSupported = BufferedPainter<ComboBoxState>.IsSupported();
        }
    }

    #endregion

}
