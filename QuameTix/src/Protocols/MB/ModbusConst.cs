namespace QuameTix.Protocols.MB
{
    /// <summary>
    /// Format and read/write codes the Modbus slave signal tables of the project types pass to
    /// InternalMbs.CreateMBSObject. States, modes and codes (binary) and unsigned values are both
    /// plain unsigned registers.
    /// </summary>
    public static class ModbusConst
    {
        public const int MB_FORMAT_BINARY = (int)MbmObjectType.UNSIGNED;
        public const int MB_FORMAT_UNSIGNED = (int)MbmObjectType.UNSIGNED;

        public const int MB_RW_READ = (int)MbsReadWrite.READ;
        public const int MB_RW_READ_WRITE = (int)MbsReadWrite.READWRITE;
    }
}
