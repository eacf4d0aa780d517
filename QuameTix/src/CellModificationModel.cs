/*
 * Value type carrying one cell edit: its new text, row, column and object index, and a read-only
 * flag.
 */
namespace QuameTix
{
    public struct CellModificationModel
    {
        public string NewValue { get; set; }
        public int ColIndex { get; set; }
        public int ObjIndex { get; set; }
        public int RowIndex { get; set; }
        public bool ReadOnly { get; set; }
    }
}
