using System.Windows.Forms;

namespace QuameTix.Forms.Controls
{
    #region Columns

    /// <summary>
    /// A grid column whose drop-down lists its items under group headings.
    /// </summary>
    public class GroupedComboBoxColumn : DropDownColumnBase
    {
        public GroupedComboBoxColumn()
        {
            this.CellTemplate = new GroupedComboBoxCell();
        }
    }

    #endregion
}
