namespace QuameTix.Protocols.DALI.Inputs
{
    /// <summary>
    /// An input device reported by an instance bus scan before its instances are known: its
    /// short address (-1 when unassigned) and its random address.
    /// </summary>
    public class DaliInputScanSA
    {
        public int ShortAddress { get; set; }

        public int RandomAddress { get; set; }
    }
}
