namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// One link between a group address and a communication object, as written to the
    /// associations node: both indexes are one-based positions in the group address list and in
    /// the enabled object list.
    /// </summary>
    public class Association
    {
        public short AddressIndex { get; set; }
        public short GroupObjectIndex { get; set; }
    }
}
