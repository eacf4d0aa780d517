namespace QuameTix
{
    /// <summary>
    /// External side of a project. As with Internal_Protocol only the names are used (ToString
    /// in XBLGenerator, IntesisProtocols name maps); no value is stored. EtherNet/IP is EIP.
    /// </summary>
    public enum External_Protocol
    {
        BACNET,
        DALI,
        FUJITSU,
        KNX,
        MBUS,
        ME,
        SM,
        MBM,
        HISENSE,
        HITACHI,
        PROFINET,
        LON,
        PA,
        MBSROUTER,
        MD,
        ACA,
        LG,
        OCPP,
        EIP,
        IR,
        MH,
        CARRIER,
        PAAHU,
        DUMMY,
        NOT_DEFINED
    }
}
