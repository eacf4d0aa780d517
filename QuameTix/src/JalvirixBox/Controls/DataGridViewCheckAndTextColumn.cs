using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Check box column whose cells are DataGridViewCheckAndTextCell, a box with a caption.
    /// </summary>
    public class DataGridViewCheckAndTextColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewCheckAndTextColumn()
        {
            CellTemplate = new DataGridViewCheckAndTextCell();
        }
    }
}
