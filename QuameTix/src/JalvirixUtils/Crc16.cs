namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// CRC-16 with the CCITT polynomial 0x1021, starting from 0 and most significant bit first: the
    /// check the gateway's XModem transfer uses; "123456789" gives 0x31C3.
    /// </summary>
    public static class Crc16
    {
        public static ushort CRC16_ccitt(byte[] bytes, int offset, int count)
        {
            ushort crc = 0;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= (ushort)(bytes[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
