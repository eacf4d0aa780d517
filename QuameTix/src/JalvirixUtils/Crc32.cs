namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// CRC-32 (IEEE 802.3: reflected polynomial 0xEDB88320, start and final XOR 0xFFFFFFFF), as
    /// zip files use it; "123456789" gives 0xCBF43926.
    /// </summary>
    public class Crc32
    {
        private const uint POLYNOMIAL = 0xEDB88320;
        private readonly uint[] _table = new uint[256];

        public Crc32()
        {
            for (uint i = 0; i < 256; i++)
            {
                uint entry = i;
                for (int bit = 0; bit < 8; bit++)
                    entry = (entry & 1) != 0 ? (entry >> 1) ^ POLYNOMIAL : entry >> 1;
                _table[i] = entry;
            }
        }

        public uint ComputeChecksum(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
                crc = (crc >> 8) ^ _table[(crc ^ b) & 0xFF];
            return ~crc;
        }

        /// <summary>
        /// The checksum as 4 bytes, least significant first.
        /// </summary>
        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            return System.BitConverter.GetBytes(ComputeChecksum(bytes));
        }
    }
}
