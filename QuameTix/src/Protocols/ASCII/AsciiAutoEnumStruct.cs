namespace QuameTix.Protocols.ASCII
{
    /// <summary>
    /// Numbering rule from frmAutoEnumASCII: start and step. Both are -1 when the user cancels.
    /// </summary>
    public class AsciiAutoEnumStruct
    {
        public int StartIndex { get; set; }
        public int Increment { get; set; }
    }
}
