/*
 * Holds the settings of a BACnet device scan in two groups, one prefixed Ip and one prefixed Mstp.
 * Each group has an instance range, step, timeout, iteration count, slave flag and slave MAC range
 * with its own timeout, and the Ip group adds a network number. The default constructor leaves
 * every int at 0 and every bool false. The copy constructor copies all twenty properties, so the
 * copy can be edited without changing the source.
 */
namespace QuameTix.Protocols.BAC
{
    public class BacNetExplorerConfig
    {
        public BacnetExplorerMode Mode { get; set; }
        public int IpStartInstance { get; set; }
        public int IpEndInstance { get; set; }
        public int IpStep { get; set; }
        public int IpTout { get; set; }
        public int IpIterations { get; set; }
        public bool IpScanMSTPSlaves { get; set; }
        public int IpMSTPnetNumber { get; set; }
        public int IpSlavesStartMAC { get; set; }
        public int IpSlavesEndMAC { get; set; }
        public int IpSlavesTout { get; set; }
        public int MstpStartInstance { get; set; }
        public int MstpEndInstance { get; set; }
        public int MstpStep { get; set; }
        public int MstpTout { get; set; }
        public int MstpIterations { get; set; }
        public bool MstpEnableSlaves { get; set; }
        public int MstpSlavesStartMAC { get; set; }
        public int MstpSlavesEndMAC { get; set; }
        public int MstpSlavesTout { get; set; }

        public BacNetExplorerConfig() { }
        /// <summary>
        /// Every property is copied by a plain assignment, so a property added to the class must
        /// also be copied here, or copies will reset it to its default.
        /// </summary>
        public BacNetExplorerConfig(BacNetExplorerConfig baseObject)
        {
            this.IpEndInstance = baseObject.IpEndInstance;
            this.IpMSTPnetNumber = baseObject.IpMSTPnetNumber;
            this.IpScanMSTPSlaves = baseObject.IpScanMSTPSlaves;
            this.IpSlavesEndMAC = baseObject.IpSlavesEndMAC;
            this.IpSlavesStartMAC = baseObject.IpSlavesStartMAC;
            this.IpSlavesTout = baseObject.IpSlavesTout;
            this.IpStartInstance = baseObject.IpStartInstance;
            this.IpStep = baseObject.IpStep;
            this.IpTout = baseObject.IpTout;
            this.IpIterations = baseObject.IpIterations;
            this.Mode = baseObject.Mode;
            this.MstpEnableSlaves = baseObject.MstpEnableSlaves;
            this.MstpEndInstance = baseObject.MstpEndInstance;
            this.MstpSlavesEndMAC = baseObject.MstpSlavesEndMAC;
            this.MstpSlavesStartMAC = baseObject.MstpSlavesStartMAC;
            this.MstpSlavesTout = baseObject.MstpSlavesTout;
            this.MstpStartInstance = baseObject.MstpStartInstance;
            this.MstpStep = baseObject.MstpStep;
            this.MstpTout = baseObject.MstpTout;
            this.MstpIterations = baseObject.MstpIterations;
        }
    }
}
