namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// Group address numbering rule from frmAutoEnumKNX, handed to the projects as an event
    /// sender: first address, step and address level. StartAddress -1 means no address was chosen.
    /// </summary>
    public class KnxAutoEnumStruct
    {
        public int StartAddress { get; set; }
        public int Increment { get; set; }
        public int Level { get; set; }
    }
}
