using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid column whose cells are DataGridViewTextButtonCell unless another template is given.
    /// </summary>
    public class DataGridViewTextButtonColumn : DataGridViewColumn
    {
        public DataGridViewTextButtonColumn() : base(new DataGridViewTextButtonCell())
        {
        }
    }
}
