using System;
using System.Runtime.InteropServices;

namespace QuameTix.Protocols.IR.API
{
    /// <summary>
    /// Pack = 1 keeps the layout at three UInt16 fields with no padding, 6 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct rcfDescription_t
    {
        public UInt16 id; // Identification of RCF
        public UInt16 crc; // 16 bit CRC
        public UInt16 version; // RCF version
    }
}
