namespace QuameTix.Projects
{
    /// <summary>
    /// OEM codes a project type lists in its OemCodes, the OEMs whose builds offer it (compared
    /// with (int)JalvirixOem.Code). JALVIRIX_OEM is the tool's own code. Which OEM the second
    /// brand stands for is not recorded anywhere in the program; it is taken as EVVEDEX (2), the
    /// other code of the same maker that shares its software server.
    /// </summary>
    internal static class OemCode_UsrManual
    {
        public const int JALVIRIX_OEM = (int)OemCode.JALVIRIX;
        public const int JALNOBEX = (int)OemCode.EVVEDEX;
    }

    /// <summary>
    /// OEM codes of the Modbus-M-Bus project's OemCodes. As above, the brands are not recorded in
    /// the program: JalvirixHome is taken as the maker's own code and Talnodor as LORVOLIN (7), the
    /// maker's remaining code.
    /// </summary>
    internal enum OEM
    {
        JalvirixHome = OemCode.JALVIRIX,
        Talnodor = OemCode.LORVOLIN
    }
}
