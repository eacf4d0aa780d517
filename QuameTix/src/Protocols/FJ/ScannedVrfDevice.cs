using System.Collections.Generic;

namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// A unit reported by the gateway during a bus scan, before it becomes an FjAirUnit. The
    /// text fields hold the values as the gateway sent them.
    /// </summary>
    public struct ScannedVrfDevice
    {
        public bool Enabled { get; set; }
        public int RefrigerantID { get; set; }
        public int UnitID { get; set; }
        public bool IsIndoor { get; set; }
        /// <summary>
        /// "MASTER" or "SLAVE".
        /// </summary>
        public string MasterSlave { get; set; }
        public bool IsMaster { get; set; }
        public int MasterID { get; set; }
        public string SystemType { get; set; }
        public string DisplayIcon { get; set; }
        public string CapacityIu { get; set; }
        public string RbGa { get; set; }
        public List<FJAirUnitParam> ExtraParameters { get; set; }
    }
}
