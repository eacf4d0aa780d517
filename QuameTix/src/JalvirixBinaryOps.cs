using System;
using System.Text;

namespace QuameTix
{
    /// <summary>
    /// Converts point identifiers into the byte form used in the device configuration.
    /// </summary>
    internal static class JalvirixBinaryOps
    {
        /// <summary>
        /// Content sizes in bytes that node builders pass as the length of a value node. A
        /// collection starts at 0 and gets its length from XBLParser.UpdateNodeLenghtAndData.
        /// </summary>
        public const int COLLECTION = 0;
        public const int BOOL = 1;
        public const int BYTE = 1;
        public const int INT_16 = 2;
        public const int FLOAT = 4;

        /// <summary>
        /// Only the low 16 bits of the id are used. For example, 70000 is cast to ushort and
        /// becomes 4464.
        /// </summary>
        public static byte[] GetExternalIdBytes(int externalID, bool useLinkTable = false)
        {
            if (useLinkTable)
            {
                // Link-table form is always three bytes: a 0x80 marker followed by the two id
                // bytes. The id keeps both bytes even when the high one is zero.
                var returnBytes = new byte[3];
                returnBytes[0] = 0x80;
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)externalID)), 0, returnBytes, 1, 2);
                return returnBytes;
            }
            else
            {
                // Plain form is two bytes, ordered as XBLParser.ReverseBytes leaves them.
                var bytes = new byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)externalID)), 0, bytes, 0, 2);
                // A leading zero byte is dropped, so ids below 256 take one byte. For example,
                // {0x00, 0x2A} becomes {0x2A}. An id of 0 yields a single 0x00.
                if (bytes[0] == 0)
                {
                    bytes[0] = bytes[1];
                    Array.Resize(ref bytes, 1);
                }
                return bytes;
            }
        }
    }
}
