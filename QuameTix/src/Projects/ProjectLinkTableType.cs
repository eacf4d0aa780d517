namespace QuameTix.Projects
{
    /// <summary>
    /// Protocol index of a link table item of the BACnet-KNX project with its extra Modbus slave,
    /// as the non-RT project writes them (0, 1 and 2). Constants rather than an enum because the
    /// callers pass them straight to LinkTable.CreateNewLinkItem, which takes an int.
    /// </summary>
    internal static class ProjectLinkTableType
    {
        public const int KNXToBac = 0;
        public const int MbsToBac = 0;
        public const int BacToKnx = 1;
        public const int BacToMbs = 2;
    }
}
