namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// A GroupAddress element read from an ETS project: its raw address, its Id (matched against
    /// the object links), its own name, the names of its middle and main groups and its
    /// datapoint type text (empty when the project gives none).
    /// </summary>
    public class KnxProjGroupAddress
    {
        public ushort Address { get; set; }
        public string Index { get; set; }
        public string GaName { get; set; }
        public string GsName { get; set; }
        public string GpName { get; set; }
        public string DataType { get; set; }

        public KnxProjGroupAddress()
        {
            Index = "";
            GaName = "";
            GsName = "";
            GpName = "";
            DataType = "";
        }
    }
}
