namespace QuameTix.Protocols.BAC
{
    public static partial class JalvirixBACnet
    {
        /// <summary>
        /// How a V4 project reads the signal paired with a BACnet object of the given type: an
        /// input is only read from the other side, an output only written to it, and any other
        /// type both.
        /// </summary>
        internal static V4ReadWriteMode GetV4ReadWriteMode(BacnetType type)
        {
            if (TypeIsInput(type))
            {
                return V4ReadWriteMode.READ;
            }
            if (TypeIsOutput(type))
            {
                return V4ReadWriteMode.WRITE;
            }
            return V4ReadWriteMode.READWRITE;
        }
    }
}
