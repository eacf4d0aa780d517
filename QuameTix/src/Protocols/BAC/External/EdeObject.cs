namespace QuameTix.Protocols.BAC.External
{
    /// <summary>
    /// Class representing each object inside an EDE file
    /// </summary>
    public class EdeObject
    {
        /// <summary>
        /// Name of the BACnet object.
        /// Used display in JalvirixBox MAPS user interface
        /// Format rules must be followed
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Device instance of the device that contains this analog object
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Object BACnet type this object belongs to
        /// </summary>
        public BacnetType Type { get; set; }
        /// <summary>
        /// Object BACnet instance
        /// </summary>
        public int Instance { get; set; }
    }
}
