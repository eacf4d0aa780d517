namespace QuameTix
{
    /// <summary>
    /// Extra protocol beside the external one (binary inputs or a Modbus master). NONE is 0, so an
    /// unset field means no extra protocol, as for InternalExtra_Protocol.
    /// </summary>
    public enum ExternalExtra_Protocol
    {
        NONE,
        BI,
        MBM
    }
}
