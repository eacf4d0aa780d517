using QuameTix.JalvirixUtils;
using PeterO.Cbor;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Common_classes
{
    /// <summary>
    /// Holds one IR gateway's Modbus RTU settings: the serial line and the slave number the BMS
    /// polls it at.
    /// </summary>
    public class IsIrMBSConfiguration
    {
        /// <summary>
        /// Index of the line type: 0 is RS-232, 1 is RS-485 (as the Modbus slave's), RS-485 by default.
        /// </summary>
        public short ConnectionType { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        /// <summary>
        /// 0 is none, 1 is odd, 2 is even.
        /// </summary>
        public int Parity { get; set; }
        public int StopBits { get; set; }
        public int SlaveNumber { get; set; }

        const int MIN_SLAVENUMBER = 1;
        const int MAX_SLAVENUMBER = 255;

        public IsIrMBSConfiguration()
        {
            ConnectionType = 1;
            BaudRate = 9600;
            DataBits = 8;
            Parity = 0;
            StopBits = 1;
            SlaveNumber = MIN_SLAVENUMBER;
        }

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
        /// Reads the MbsConfig child of the gateway node; a missing node or attribute gives the
        /// defaults of the parameterless constructor.
        /// </summary>
        public IsIrMBSConfiguration(XmlNode gwNode) : this()
        {
            XmlNode configNode = gwNode?.SelectSingleNode("MbsConfig");

            if (configNode != null)
            {
                ConnectionType = (short)XmlUtils.GetAttributeWithDefault(configNode, "ConnectionType", 1);
                BaudRate = XmlUtils.GetAttributeWithDefault(configNode, "BaudRate", 9600);
                DataBits = XmlUtils.GetAttributeWithDefault(configNode, "DataBits", 8);
                Parity = XmlUtils.GetAttributeWithDefault(configNode, "Parity", 0);
                StopBits = XmlUtils.GetAttributeWithDefault(configNode, "StopBits", 1);
                SlaveNumber = XmlUtils.GetAttributeWithDefault(configNode, "SlaveNumber", MIN_SLAVENUMBER);
            }
        }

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
        /// 1 is 8E1, 2 is 8O1 and 3 is 8N2.
        /// </summary>
        internal void UpdateFromDataType(int dataTypeIndex)
        {
            DataBits = 8;
            switch (dataTypeIndex)
            {
                case 1:
                    Parity = 2;
                    StopBits = 1;
                    break;
                case 2:
                    Parity = 1;
                    StopBits = 1;
                    break;
                case 3:
                    Parity = 0;
                    StopBits = 2;
                    break;
                default:
                    Parity = 0;
                    StopBits = 1;
                    break;
            }
        }

        /// <summary>
        /// A change of slave number sets forceUpdateSignals, because the signals carry it, and
        /// always reports the two configs as different.
        /// </summary>
        internal bool IsEqual(IsIrMBSConfiguration newCfg, out bool forceUpdateSignals)
        {
            forceUpdateSignals = SlaveNumber != newCfg.SlaveNumber;

            return !forceUpdateSignals &&
                ConnectionType == newCfg.ConnectionType &&
                BaudRate == newCfg.BaudRate &&
                DataBits == newCfg.DataBits &&
                Parity == newCfg.Parity &&
                StopBits == newCfg.StopBits;
        }

        /// <summary>
        /// The Modbus block of the gateway config file: key 0 carries 3 and key 1 the settings,
        /// keyed from 0x30000 the way the BACnet (4) and IR (5) blocks are. Returns false with a
        /// null map when the slave number is out of range.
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

        /// <summary>
        /// Takes the number after the highest one in use, or the lowest free one when that passes
        /// the limit.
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
        /// If all numbers are taken, SlaveNumber stays unchanged.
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
    }
}
