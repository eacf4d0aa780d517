using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid column whose cells are DataGridViewOptionsButtonCell unless another template is given.
    /// </summary>
    public class DataGridViewOptionsButtonColumn : DataGridViewColumn
    {
        public DataGridViewOptionsButtonColumn() : base(new DataGridViewOptionsButtonCell())
        {
        }
    }
}
