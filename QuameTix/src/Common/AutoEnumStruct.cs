namespace QuameTix.Common
{
    /// <summary>
    /// Numbering rule handed to frmAutoEnum and on to the projects as an event sender: start,
    /// step, the highest value allowed and how many objects are numbered. frmAutoEnum returns -1 in
    /// StartIndex and Increment when the user cancels.
    /// </summary>
    public class AutoEnumStruct
    {
        public int StartIndex { get; set; }
        public int Increment { get; set; }
        public int MaxValue { get; set; }
        public int ObjectCount { get; set; }
    }
}
