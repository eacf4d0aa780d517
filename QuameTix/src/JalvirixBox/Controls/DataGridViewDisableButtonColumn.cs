using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Button column whose cells are DataGridViewDisableButtonCell unless another template is
    /// given.
    /// </summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            CellTemplate = new DataGridViewDisableButtonCell();
        }
    }
}
