using System;
using System.Runtime.InteropServices;

namespace QuameTix.Protocols.IR.API
{
    /// <summary>
    /// Pack = 1 removes padding, so the layout is 2 + 4 = 6 bytes instead of 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct processResultElement_t
    {
        public UInt16 rcfId; // Id of RCF
        public UInt32 pulseToAppDataResult; // Result of RCF's pulseToAppData
    }
}
