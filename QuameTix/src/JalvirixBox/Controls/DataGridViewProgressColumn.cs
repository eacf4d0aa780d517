using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid column of DataGridViewProgressCell cells.
    /// </summary>
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            CellTemplate = new DataGridViewProgressCell();
        }
    }
}
