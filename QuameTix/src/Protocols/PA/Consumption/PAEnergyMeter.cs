/*
 * Describes one Modbus TCP energy meter: where to reach it, which register to read and how to
 * decode it. It round-trips through an EnergyMeter XML element and is copied field by field. For
 * the ExternalMbm tables it supplies, in the order PopulateMBMArrays calls them, a TCP node shared
 * by meters with the same address and port, a device for its slave number, and one read-only
 * object for its register, converting its own enum choices into the Modbus master's values.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.PA.Consumption
{
    public class PAEnergyMeter
    {
        #region Public Properties

        public bool Enabled { get; set; }
        public string Description { get; set; }
        public string IpAddress { get; set; }
        public int IpPort { get; set; }
        public int SlaveNumber { get; set; }
        public int MbRegister { get; set; }
        public MeterUnits MbUnits { get; set; }
        public MeterDataLenth DataLength { get; set; }
        public MeterFormat Format { get; set; }
        public MeterByteOrder ByteOrder { get; set; }
        public MeterReadFunction ReadFunction { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Description and IpAddress null and every enum at its 0 value; callers set the
        /// fields with an initializer.
        /// </summary>
        public PAEnergyMeter() { }

        public PAEnergyMeter(PAEnergyMeter baseObject)
        {
            Enabled = baseObject.Enabled;
            Description = baseObject.Description;
            IpAddress = baseObject.IpAddress;
            IpPort = baseObject.IpPort;
            SlaveNumber = baseObject.SlaveNumber;
            MbRegister = baseObject.MbRegister;
            MbUnits = baseObject.MbUnits;
            ReadFunction = baseObject.ReadFunction;
            DataLength = baseObject.DataLength;
            Format = baseObject.Format;
            ByteOrder = baseObject.ByteOrder;
        }

        /// <summary>
        /// Some XML attribute names differ from the properties: IPAddress, Port, Register and
        /// Units. Enum values are cast from integers without range checks, so an unlisted number
        /// reaches the Get converters below and maps to their fallback.
        /// </summary>
        public PAEnergyMeter(XmlNode node)
        {
            if (node != null)
            {
                Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);
                Description = node.Attributes["Description"].Value;
                IpAddress = node.Attributes["IPAddress"].Value;
                IpPort = Convert.ToInt32(node.Attributes["Port"].Value);
                SlaveNumber = Convert.ToInt32(node.Attributes["SlaveNumber"].Value);

                MbRegister = Convert.ToInt32(node.Attributes["Register"].Value);
                MbUnits = (MeterUnits)Convert.ToInt32(node.Attributes["Units"].Value);
                ReadFunction = (MeterReadFunction)Convert.ToInt32(node.Attributes["ReadFunction"].Value);
                DataLength = (MeterDataLenth)Convert.ToInt32(node.Attributes["DataLength"].Value);
                Format = (MeterFormat)Convert.ToInt32(node.Attributes["Format"].Value);
                ByteOrder = (MeterByteOrder)Convert.ToInt32(node.Attributes["ByteOrder"].Value);
            }
        }

        #endregion

        #region Debug Methods

        /// <summary>
        /// Enums are written as their integer values, which the XML constructor casts back.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement myXmlNode;

            myXmlNode = xDoc.CreateElement("EnergyMeter");
            myXmlNode.SetAttribute("Enabled", Enabled.ToString());
            myXmlNode.SetAttribute("Description", Description.ToString());
            myXmlNode.SetAttribute("IPAddress", IpAddress.ToString());
            myXmlNode.SetAttribute("Port", IpPort.ToString());
            myXmlNode.SetAttribute("SlaveNumber", SlaveNumber.ToString());
            myXmlNode.SetAttribute("Register", MbRegister.ToString());
            myXmlNode.SetAttribute("ReadFunction", ((int)ReadFunction).ToString());
            myXmlNode.SetAttribute("Units", ((int)MbUnits).ToString());
            myXmlNode.SetAttribute("DataLength", ((int)DataLength).ToString());
            myXmlNode.SetAttribute("Format", ((int)Format).ToString());
            myXmlNode.SetAttribute("ByteOrder", ((int)ByteOrder).ToString());

            return myXmlNode;
        }

        #endregion

        #region Extra MBM Methods

        /// <summary>
        /// Method that generate an MbmTcpNode based on an specific meter
        /// </summary>
        internal int GenerateTCPNodeFromMeter(ExternalMbm mExtraMBM, PAConsumptionAdvanced advancedConfig)
        {
            // IPAddress.Parse throws FormatException on text that is not a valid address, which
            // PopulateMBMArrays catches.
            System.Net.IPAddress endPoint = System.Net.IPAddress.Parse(IpAddress);

            // Existing nodes are compared by address text and port, so a second meter on the same
            // endpoint reuses the first node with its Description and timing values.
            if (mExtraMBM.TcpNodes.Any(x => x.IPAddress.ToString() == endPoint.ToString() && x.Port == IpPort)) // Node already exists
                return mExtraMBM.TcpNodes.FindIndex(x => x.IPAddress.ToString() == endPoint.ToString() && x.Port == IpPort);

            // The new node's Index is the count before adding, which equals the position returned
            // below. Example: with two nodes present it gets Index 2 and the method returns 2.
            mExtraMBM.TcpNodes.Add(new MbmTcpNode() //New node
            {
                Description = Description,
                IPAddress = endPoint,
                Port = IpPort,
                Index = mExtraMBM.TcpNodes.Count,
                ContainedDevices = new List<MbmDevice>(),
                TimeInterFrameOnSlvChg = advancedConfig.TimeSlaveChg,
                TimeoutRetry = advancedConfig.ToutRetry,
                TimeoutConn = advancedConfig.ToutConn,
                TimeoutRx = advancedConfig.ToutRx,
                TimeInterFrame = advancedConfig.TimeInterFrame
            });

            return mExtraMBM.TcpNodes.Count - 1;
        }

        /// <summary>
        /// Port and NodeIndex both hold the TCP node position; index is the device's position in
        /// that node's ContainedDevices.
        /// </summary>
        internal MbmDevice GenerateMBMDeviceFromMeter(int tcpNodeIndex, int index)
        {
            return new MbmDevice()
            {
                Port = tcpNodeIndex,
                Name = Description,
                Manufacturer = "",
                SlaveIndex = SlaveNumber,
                Timeout = 0,
                Enabled = true,
                NodeIndex = tcpNodeIndex,
                Index = index
            };
        }

        /// <summary>
        /// nodeIndex and devIdx must be the positions returned for this meter's node and device;
        /// ConfigID and ExternalID are overwritten by PopulateMBMArrays after this returns.
        /// </summary>
        internal MbmObject GenerateMBMObjectFromMeter(int nodeIndex, int devIdx)
        {
            return new MbmObject()
            {
                Port = nodeIndex,
                DeviceIndex = devIdx,
                ReadFunc = GetMBMReadFunc(),
                WriteFunc = ModbusFunction.NO_FUNCTION, // Read only object
                DataLength = GetMBMDataLength(),
                Format = GetMBMFormat(),
                ByteOrder = GetMBMByteOrder(),
                Bit = -1,
                NumOfBits = -1,
                Address = MbRegister,
                IsBroadcast = false,
                ExternalID = -1, // No External ID -> There is no link between comps
                ConfigID = 0, // This should be set outside the method
                UseLinkTables = false,
                OperationIDs = new List<ConversionId>(),
                FilterIDs = new List<ConversionId>(),
                ConversionID = -1, // No Conversion ID -> BIT and NUM_BITS not used
                IsVirtual = false,
                IsFixed = false
            };
        }

        /// <summary>
        /// Maps the four byte orders to 0 to 3 in declaration order; any other value, such as an
        /// unlisted number from XML, gives -1.
        /// </summary>
        private int GetMBMByteOrder()
        {
            switch (ByteOrder)
            {
                case MeterByteOrder.BIG_ENDIAN:
                    return 0;
                case MeterByteOrder.LITTLE_ENDIAN:
                    return 1;
                case MeterByteOrder.WORD_INV_BE:
                    return 2;
                case MeterByteOrder.WORD_INV_LE:
                    return 3;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps by name rather than number; an unlisted Format gives NO_FORMAT.
        /// </summary>
        private MbmObjectType GetMBMFormat()
        {
            switch (Format)
            {
                case MeterFormat.FLOAT:
                    return MbmObjectType.FLOAT;
                case MeterFormat.SIGNED_C1:
                    return MbmObjectType.SIGNED_C1;
                case MeterFormat.SIGNED_C2:
                    return MbmObjectType.SIGNED_C2;
                case MeterFormat.UNSIGNED:
                    return MbmObjectType.UNSIGNED;
                default:
                    return MbmObjectType.NO_FORMAT;
            }
        }

        /// <summary>
        /// Returns the width in bits: DATA_16 gives 16, DATA_32 gives 32, DATA_64 gives 64, and any
        /// other value -1.
        /// </summary>
        private int GetMBMDataLength()
        {
            switch (DataLength)
            {
                case MeterDataLenth.DATA_16:
                    return 16;
                case MeterDataLenth.DATA_32:
                    return 32;
                case MeterDataLenth.DATA_64:
                    return 64;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Holding and input reads map to the two Modbus read functions; anything else gives
        /// NO_FUNCTION, leaving the object with neither read nor write.
        /// </summary>
        private ModbusFunction GetMBMReadFunc()
        {
            switch (ReadFunction)
            {
                case MeterReadFunction.READ_HOLDING:
                    return ModbusFunction.READ_HOLD_REGS;
                case MeterReadFunction.READ_INPUT:
                    return ModbusFunction.READ_INPUT_REGS;
                default:
                    return ModbusFunction.NO_FUNCTION;
            }
        }
        #endregion
    }
}
