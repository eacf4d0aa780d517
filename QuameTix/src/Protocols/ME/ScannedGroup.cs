using System.Collections.Generic;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// A group reported by the controller during a bus scan, with its fields as the gateway sent
    /// them.
    /// </summary>
    public struct ScannedGroup
    {
        public int GroupID { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// M-NET addresses of the units in the group.
        /// </summary>
        public List<int> Addresses { get; set; }
        public string Model { get; set; }
        public string FanSpeed { get; set; }
        public string FanAuto { get; set; }
        public string FanExlow { get; set; }
        /// <summary>
        /// True for a group of wireless (URC) units.
        /// </summary>
        public bool Urc { get; set; }
    }
}
