namespace QuameTix.Projects
{
    /// <summary>
    /// OEM codes a project type lists in its OemCodes, the OEMs whose builds offer it (compared
    /// with (int)JalvirixOem.Code): the tool's own code and 2, as the RT twin of the BACnet-Modbus
    /// master project lists them.
    /// </summary>
    internal static class OemCode_UsrManual
    {
        public const int JALVIRIX_OEM = (int)OemCode.JALVIRIX;
        public const int JALNOBEX = (int)OemCode.EVVEDEX;
    }

    /// <summary>
    /// OEM codes project types list in their OemCodes. JalvirixHome is the code every sibling of
    /// the types that name it lists (0). The program does not record which code Talnodor is; it is
    /// taken as 2, the second code most two-OEM project types list beside 0.
    /// </summary>
    internal enum OEM
    {
        JalvirixHome = OemCode.JALVIRIX,
        Talnodor = OemCode.EVVEDEX
    }
}
