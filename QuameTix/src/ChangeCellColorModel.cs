/*
 * Value type holding a cell's row and column, its original color and an updated flag.
 */
using System.Drawing;

namespace QuameTix
{
    public struct ChangeCellColorModel
    {
        public bool Updated { get; set; }
        public int RowIndex { get; set; }
        public int ColIndex { get; set; }
        public Color OriginalColor { get; set; }
    }
}
