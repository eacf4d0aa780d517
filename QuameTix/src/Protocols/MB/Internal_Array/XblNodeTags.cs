namespace QuameTix.Protocols.MB.Internal_Array
{
    /// <summary>
    /// Tags of the Modbus slave array block that CheckIntegrityXBL looks for: the block's nodes
    /// (general information, RTU, TCP, signals), then the children of the RTU node and of the TCP
    /// node, each level numbered from 1 in that order.
    /// </summary>
    public static class XblNodeTags
    {
        public const int GENERAL_INFORMATION = 1;
        public const int RTU = 2;
        public const int TCP = 3;
        public const int SIGNALS = 4;

        public const int COM_NUMBER = 1;
        public const int BAUD_RATE = 2;
        public const int DATA_SIZE = 3;
        public const int PARITY = 4;
        public const int STOP_BITS = 5;
        public const int SLAVE_ADDRESS = 6;

        public const int IP = 1;
        public const int PORT = 2;
    }

    /// <summary>
    /// Item tags of the signals array, the ones MbsObject.GenerateXblItem writes for the format,
    /// the register address and the read/write code.
    /// </summary>
    public static class XblArrayTags
    {
        public const int FORMAT = 2;
        public const int ADDRESS = 4;
        public const int RW = 5;
    }
}
