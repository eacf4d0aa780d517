using QuameTix.Common_classes;
using QuameTix.JalvirixUtils;
using PeterO.Cbor;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.MB.Internal_Array
{
    /// <summary>
    /// Holds one gateway's Modbus slave settings: the serial line (connection type, baud rate,
    /// data bits, parity, stop bits) and its slave number. Parity is 0 none, 1 odd, 2 even.
    /// </summary>
    public class IsIrMBSConfiguration
    {
        public short ConnectionType { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public int Parity { get; set; }
        public int StopBits { get; set; }
        public int SlaveNumber { get; set; }

        const int MIN_SLAVENUMBER = 1;
        const int MAX_SLAVENUMBER = 255;

        /// <summary>
        /// Public constructor: RS-485, 9600 8N1, slave 1.
        /// </summary>
        public IsIrMBSConfiguration()
        {
            this.ConnectionType = 0;
            this.BaudRate = 9600;
            this.DataBits = 8;
            this.Parity = 0;
            this.StopBits = 1;
            this.SlaveNumber = 1;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public IsIrMBSConfiguration(IsIrMBSConfiguration objectBase)
        {
            ConnectionType = objectBase.ConnectionType;
            BaudRate = objectBase.BaudRate;
            DataBits = objectBase.DataBits;
            Parity = objectBase.Parity;
            StopBits = objectBase.StopBits;
            SlaveNumber = objectBase.SlaveNumber;
        }

        /// <summary>
        /// Constructor from the gateway's XmlNode; a missing MbsConfig node gives the defaults.
        /// </summary>
        public IsIrMBSConfiguration(XmlNode gwNode) : this()
        {
            XmlNode configNode = gwNode.SelectSingleNode("MbsConfig");

            if (configNode != null)
            {
                ConnectionType = (short)NorleVia.GetAttributeWithDefault(configNode, "ConnectionType", 0);
                BaudRate = NorleVia.GetAttributeWithDefault(configNode, "BaudRate", 9600);
                DataBits = NorleVia.GetAttributeWithDefault(configNode, "DataBits", 8);
                Parity = NorleVia.GetAttributeWithDefault(configNode, "Parity", 0);
                StopBits = NorleVia.GetAttributeWithDefault(configNode, "StopBits", 1);
                SlaveNumber = NorleVia.GetAttributeWithDefault(configNode, "SlaveNumber", 1);
            }
        }

        /// <summary>
        /// Sets an XmlNode with the contents of this object
        /// </summary>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement gNode = xDoc.CreateElement("MbsConfig");

            gNode.SetAttribute("ConnectionType", ConnectionType.ToString());
            gNode.SetAttribute("BaudRate", BaudRate.ToString());
            gNode.SetAttribute("DataBits", DataBits.ToString());
            gNode.SetAttribute("Parity", Parity.ToString());
            gNode.SetAttribute("StopBits", StopBits.ToString());
            gNode.SetAttribute("SlaveNumber", SlaveNumber.ToString());

            return gNode;
        }

        /// <summary>
        /// Sets data bits, parity and stop bits from the index of the data type combo: 0 is 8N1,
        /// 1 is 8E1, 2 is 8O1 and 3 is 8N2. Any other index leaves them as they are.
        /// </summary>
        internal void UpdateFromDataType(int dataTypeIndex)
        {
            switch (dataTypeIndex)
            {
                case 0:
                    DataBits = 8; Parity = 0; StopBits = 1;
                    break;
                case 1:
                    DataBits = 8; Parity = 2; StopBits = 1;
                    break;
                case 2:
                    DataBits = 8; Parity = 1; StopBits = 1;
                    break;
                case 3:
                    DataBits = 8; Parity = 0; StopBits = 2;
                    break;
            }
        }

        /// <summary>
        /// Compares this object with newCfg. The slave number is shown in every signal row of the
        /// gateway, so a change to it sets forceUpdateSignals (and makes the result false).
        /// </summary>
        internal bool IsEqual(IsIrMBSConfiguration newCfg, out bool forceUpdateSignals)
        {
            forceUpdateSignals = this.SlaveNumber != newCfg.SlaveNumber;

            return !forceUpdateSignals &&
                this.ConnectionType == newCfg.ConnectionType &&
                this.BaudRate == newCfg.BaudRate &&
                this.DataBits == newCfg.DataBits &&
                this.Parity == newCfg.Parity &&
                this.StopBits == newCfg.StopBits;
        }

        /// <summary>
        /// Config file map of the Modbus module (3), laid out as the BACnet (4) and unit (5)
        /// modules: key 0 carries the module, key 1 the field map with keys 0x30000 onwards.
        /// Returns false with cbor null when the slave number is out of range.
        /// </summary>
        public bool GetConfigFile(out CBORObject cbor)
        {
            if (!TypeUtils.CheckIntegerRange(SlaveNumber, MIN_SLAVENUMBER, MAX_SLAVENUMBER))
            {
                cbor = null;
                return false;
            }

            cbor = CBORObject.NewMap().
                Add(0, 3).
                Add(1, CBORObject.NewMap().
                Add(0x30000, (int)ConnectionType).
                Add(0x30001, BaudRate).
                Add(0x30002, DataBits).
                Add(0x30003, Parity).
                Add(0x30004, StopBits).
                Add(0x30005, SlaveNumber));

            return true;
        }

        #region Numbers

        /// <summary>
        /// Moves the slave number one past the highest one the other gateways use; past the limit
        /// the lowest free number is taken instead.
        /// </summary>
        internal void GetLastFreeAddress(List<IsIrGateway> gateways)
        {
            int maxSlaveInProtocol = SlaveNumber;
            foreach (IsIrGateway g in gateways)
            {
                if (g.MbsConfig.SlaveNumber >= maxSlaveInProtocol) { maxSlaveInProtocol = g.MbsConfig.SlaveNumber + 1; }
            }

            if (maxSlaveInProtocol <= MAX_SLAVENUMBER) { SlaveNumber = maxSlaveInProtocol; }
            else { GetFirstFreeSlaveNumber(gateways); }
        }

        /// <summary>
        /// Takes the first slave number no gateway uses; if all are taken it stays unchanged.
        /// </summary>
        internal void GetFirstFreeSlaveNumber(List<IsIrGateway> gateways)
        {
            for (int i = MIN_SLAVENUMBER; i <= MAX_SLAVENUMBER; i++)
            {
                if (!gateways.Exists(x => x.MbsConfig.SlaveNumber == i))
                {
                    SlaveNumber = i;
                    break;
                }
            }
        }

        #endregion
    }
}
