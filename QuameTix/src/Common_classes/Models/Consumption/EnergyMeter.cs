/*
 * Holds one energy meter's Modbus TCP connection, register layout and pulse settings, and carries
 * them between three forms. The XmlNode constructor reads them from XML attributes and ToXML
 * writes the same names back. CreateXblNodeBI packs them into numbered binary XBL nodes.
 * GenerateTCPNodeFromMeter finds or adds a TCP node in an ExternalMbm and returns its index.
 * GenerateMBMDeviceFromMeter and GenerateMBMObjectFromMeter take that index as their port and node
 * argument, with the private Get* helpers translating the meter enums into Modbus-master codes.
 */
using QuameTix.Protocols.MB;
using System.Collections.Generic;
using System.Linq;
using System;
using QuameTix.Protocols.MB.External;
using QuameTix.Common_classes.Models;
using System.Net;
using System.Xml;

namespace QuameTix.Common_classes.Models.Consumption
{
    public class EnergyMeter
    {
        public int Index { get; set; }
        // Conection data
        public Boolean Enabled { get; set; }
        public String Description { get; set; }
        public String IpAddress { get; set; }
        public int IpPort { get; set; }
        public int SlaveNumber { get; set; }
        // Data 
        public int MbRegister { get; set; }
        public MeterUnits MbUnits { get; set; }
        public MeterDataLenth DataLength { get; set; }
        public MeterFormat Format { get; set; }
        public MeterByteOrder ByteOrder { get; set; }
        public MeterReadFunction ReadFunction { get; set; }
        public int ExternalID { get; set; }
        public int ConfigID { get; set; }
        public Boolean UseLinkTables { get; set; }
        // Config
        public float Pulse { get; set; }
        public TriggerEdgeMode TriggerEdge { get; set; }
        public int AcRefreshCons { get; set; }
        public int PulseWidth { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// The value 255 means no conversion: CreateXblNodeBI then emits no node with tag 2.
        /// </summary>
        public int ConversionID { get; set; }

        public EnergyMeter()
        {
        }

        /// <summary>
        /// Copies the connection, register layout and pulse settings from baseObject; the
        /// properties not assigned here keep their defaults.
        /// </summary>
        public EnergyMeter(EnergyMeter baseObject)
        {
            Index = baseObject.Index;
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
            Pulse = baseObject.Pulse;
            TriggerEdge = baseObject.TriggerEdge;
            AcRefreshCons = baseObject.AcRefreshCons;
            PulseWidth = baseObject.PulseWidth;
        }

        /// <summary>
        /// Builds the meter's nodes in a fixed tag order of 1 to 8, with tag 2 present only when a
        /// conversion is set; idxMeter is encoded under tag 6.
        /// </summary>
        internal List<XblElement> CreateXblNodeBI(int idxMeter)
        {
            List<XblElement> elements = new List<XblElement>();

            // ExternalID and UseLinkTables are encoded together by JalvirixBinaryOps, so the node
            // length follows whatever byte count that call returns.
            byte[] extIdBytes = JalvirixBinaryOps.GetExternalIdBytes(ExternalID, UseLinkTables);
            XblNode extId = new XblNode(1, (uint)extIdBytes.Length, extIdBytes, false);
            elements.Add(extId);
           
            if(ConversionID != 255)
            {
                byte[] value = new byte[1];
                // Only the first byte of the int is kept, which is the low byte on a little-endian
                // machine.
                value[0] = BitConverter.GetBytes(ConversionID)[0];
                XblNode convNode = new XblNode(2, 1, value, false);
                elements.Add(convNode);
            }

            byte[] value1 = new byte[2]; //Convert Attribute to Bytes
            // ConfigID is cast to 16 bits, so values above 65535 lose their high bits before the
            // bytes are reordered.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)ConfigID)), 0, value1, 0, 2);
            // A leading zero byte is dropped: the second byte moves to the front and the array
            // shrinks to one byte, so the node length is 1 or 2.
            if (value1[0] == 0x00)
            {
                value1[0] = value1[1];
                Array.Resize(ref value1, 1);
            }
            XblNode configIdxNode = new XblNode(3, (uint)value1.Length, value1, false);
            elements.Add(configIdxNode);

            byte[] value2 = new byte[1]; //Convert Attribute to Bytes
            // BitConverter turns the bool into one byte: 1 when the edge is FALLING and 0 for any
            // other mode.
            Buffer.BlockCopy(BitConverter.GetBytes(TriggerEdge == TriggerEdgeMode.FALLING), 0, value2, 0, 1);
            XblNode triggerEdgeNode = new XblNode(4, (uint)value2.Length, value2, false);
            elements.Add(triggerEdgeNode);

            byte[] value3 = new byte[1]; //Convert Attribute to Bytes
            // Keeps only the first byte of AcRefreshCons; on a little-endian machine 300 (0x12C)
            // is sent as 44 (0x2C).
            Buffer.BlockCopy(BitConverter.GetBytes(AcRefreshCons), 0, value3, 0, 1);
            XblNode acRefreshNode = new XblNode(5, (uint)value3.Length, value3, false);
            elements.Add(acRefreshNode);

            byte[] value4 = new byte[1]; //Convert Attribute to Bytes
            // idxMeter is cut to one byte the same way, so meter indices above 255 wrap.
            Buffer.BlockCopy(BitConverter.GetBytes(idxMeter), 0, value4, 0, 1);
            XblNode meterIdx = new XblNode(6, (uint)value4.Length, value4, false);
            elements.Add(meterIdx);
            
            // Pulse is divided by 1000 before encoding, so a pulse of 1 is sent as 0.001; the
            // float's four bytes are then reversed, giving big-endian order on a little-endian
            // machine.
            byte[] value5 = BitConverter.GetBytes(Pulse / 1000); //Convert Attribute to Bytes
            Array.Reverse(value5);
            XblNode pulseMeasurement = new XblNode(7, (uint)value5.Length, value5, false);
            elements.Add(pulseMeasurement);

            // Unlike ConfigID, PulseWidth always travels as two bytes, even when the first is
            // zero.
            byte[] value6 = new byte[2]; //Convert Attribute to Bytes
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)PulseWidth)), 0, value6, 0, 2);
            XblNode pulseWidthNode = new XblNode(8, (uint)value6.Length, value6, false);
            elements.Add(pulseWidthNode);

            return elements;
        }

        /// <summary>
        /// A null node leaves every property at its default, and index is not stored either.
        /// </summary>
        public EnergyMeter(XmlNode node, int index)
        {
            if(node != null)
            {
                Index = index;
                // These attributes are required: indexing a missing one yields null, and reading
                // .Value from it throws a NullReferenceException.
                Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);
                Description = node.Attributes["Description"].Value;
                IpAddress = node.Attributes["IPAddress"].Value;
                IpPort = Convert.ToInt32(node.Attributes["Port"].Value);
                SlaveNumber = Convert.ToInt32(node.Attributes["SlaveNumber"].Value);

                MbRegister = Convert.ToInt32(node.Attributes["Register"].Value);
                // The enum casts accept any integer, so an unknown code is stored as is and later
                // falls to the default branch of the matching Get* helper.
                MbUnits = (MeterUnits)Convert.ToInt32(node.Attributes["Units"].Value);
                ReadFunction = (MeterReadFunction)Convert.ToInt32(node.Attributes["ReadFunction"].Value);
                DataLength = (MeterDataLenth)Convert.ToInt32(node.Attributes["DataLength"].Value);
                Format = (MeterFormat)Convert.ToInt32(node.Attributes["Format"].Value);
                ByteOrder = (MeterByteOrder)Convert.ToInt32(node.Attributes["ByteOrder"].Value);

                // The pulse attributes are read through XmlUtils with fallbacks of 1, 0, 1 and
                // 200, so older XML without them still loads.
                Pulse = (float)XmlUtils.GetAttributeWithDefault(node, "PulseMesurement", 1m);
                TriggerEdge = (TriggerEdgeMode)XmlUtils.GetAttributeWithDefault(node, "TriggerEdgeMode", 0);
                AcRefreshCons = XmlUtils.GetAttributeWithDefault(node, "AcRefreshCons", 1);
                PulseWidth = XmlUtils.GetAttributeWithDefault(node, "PulseWidth", 200);
            }
        }

        /// <summary>
        /// Attribute names, including the spelling "PulseMesurement", must match those read by the
        /// XmlNode constructor for a round trip to work.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement result = xDoc.CreateElement("EnergyMeter");

            result.SetAttribute("Enabled", Enabled.ToString());
            // A null Description or IpAddress throws here, because ToString is called on it.
            result.SetAttribute("Description", Description.ToString());
            result.SetAttribute("IPAddress", IpAddress.ToString());
            result.SetAttribute("Port", IpPort.ToString());
            result.SetAttribute("SlaveNumber", SlaveNumber.ToString());

            result.SetAttribute("Register", MbRegister.ToString());
            // Enums are written as their integer codes, the same form the constructor casts back
            // from.
            result.SetAttribute("ReadFunction", ((int)ReadFunction).ToString());
            result.SetAttribute("Units", ((int)MbUnits).ToString());
            result.SetAttribute("DataLength", ((int)DataLength).ToString());
            result.SetAttribute("Format", ((int)Format).ToString());
            result.SetAttribute("ByteOrder", ((int)ByteOrder).ToString());

            result.SetAttribute("PulseMesurement", ((float)Pulse).ToString());
            result.SetAttribute("TriggerEdgeMode", ((int)TriggerEdge).ToString());
            result.SetAttribute("AcRefreshCons", AcRefreshCons.ToString());
            result.SetAttribute("PulseWidth", PulseWidth.ToString());

            return result;
        }

        /// <summary>
        /// Port and NodeIndex both receive tcpNodeIndex, the value returned by
        /// GenerateTCPNodeFromMeter. The device is created enabled even when the meter's own
        /// Enabled flag is false.
        /// </summary>
        internal MbmDevice GenerateMBMDeviceFromMeter(int tcpNodeIndex, int index)
        {
            return new MbmDevice
            {
                Port = tcpNodeIndex,
                Name = Description,
                Manufacturer = "",
                SlaveIndex = SlaveNumber,
                Timeout = 0,
                Enabled = true,
                NodeIndex = tcpNodeIndex,
                Index = index,
                ErrExternalID = -1
            };
        }

        /// <summary>
        /// Produces a read-only object at MbRegister: there is no write function, bit fields are
        /// -1, and there is no external ID or conversion. The read function, data length, format
        /// and byte order come from the meter's enums through the helpers below.
        /// </summary>
        internal MbmObject GenerateMBMObjectFromMeter(int nodeIndex, int devIdx)
        {
            return new MbmObject
            {
                Port = nodeIndex,
                DeviceIndex = devIdx,
                ReadFunc = GetMBMReadFunc(),
                WriteFunc = ModbusFunction.NO_FUNCTION,
                DataLength = GetMBMDataLength(),
                Format = GetMBMFormat(),
                ByteOrder = GetMBMByteOrder(),
                Bit = -1,
                NumOfBits = -1,
                Address = MbRegister,
                IsBroadcast = false,
                ExternalID = -1,
                ConfigID = 0,
                UseLinkTables = false,
                OperationIDs = new List<ConversionId>(),
                FilterIDs = new List<ConversionId>(),
                ConversionID = -1,
                IsVirtual = false,
                IsFixed = false
            };
        }

        internal int GenerateTCPNodeFromMeter(ExternalMbm mExtraMBM, ConsumptionAdvanced advancedConfig)
        {
            // IPAddress.Parse throws a FormatException for text that is not a valid address, so
            // the meter's IpAddress must be filled before this call.
            IPAddress ip= IPAddress.Parse(IpAddress);
            // Nodes are matched by the normalized address string together with the port. Meters
            // that share both reuse one node, while the same address on another port gets its own
            // node.
            if(mExtraMBM.TcpNodes.Any(x => x.IPAddress.ToString() == ip.ToString() && x.Port == IpPort))
            {
                return mExtraMBM.TcpNodes.FindIndex(x => x.IPAddress.ToString() == ip.ToString() && x.Port == IpPort);
            } else
            {
                mExtraMBM.TcpNodes.Add(new MbmTcpNode
                {
                    Description = this.Description,
                    IPAddress = ip,
                    Port = this.IpPort,
                    Index = mExtraMBM.TcpNodes.Count,
                    ContainedDevices = new List<MbmDevice>(),
                    TimeInterFrameOnSlvChg = advancedConfig.TimeSlaveChg,
                    TimeoutRetry = advancedConfig.ToutRetry,
                    TimeoutConn = advancedConfig.ToutConn,
                    TimeoutRx = advancedConfig.ToutRx,
                    TimeInterFrame = advancedConfig.TimeInterFrame
                });
                // After the Add, Count - 1 is the new node's position; for example, two existing
                // nodes give index 2.
                return mExtraMBM.TcpNodes.Count - 1;
            }
        }


        /// <summary>
        /// Maps the byte-order enum to codes 0 to 3 and returns -1 for any other value.
        /// </summary>
        int GetMBMByteOrder()
        {
            switch (this.ByteOrder)
            {
                case MeterByteOrder.BIG_ENDIAN:
                    return 0x00;
                case MeterByteOrder.LITTLE_ENDIAN:
                    return 0x01;
                case MeterByteOrder.WORD_INV_BE:
                    return 0x02;
                case MeterByteOrder.WORD_INV_LE:
                    return 0x03;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Any format without a match becomes NO_FORMAT instead of throwing.
        /// </summary>
        MbmObjectType GetMBMFormat()
        {
            switch (this.Format)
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
        /// Returns the register width in bits (16, 32 or 64), or -1 when the length is not
        /// recognized.
        /// </summary>
        int GetMBMDataLength()
        {
            switch (this.DataLength)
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
        /// Only holding and input registers are readable; any other choice yields NO_FUNCTION.
        /// </summary>
        ModbusFunction GetMBMReadFunc()
        {
            switch (this.ReadFunction)
            {
                case MeterReadFunction.READ_HOLDING:
                    return ModbusFunction.READ_HOLD_REGS;
                case MeterReadFunction.READ_INPUT:
                    return ModbusFunction.READ_INPUT_REGS;

                default:
                    return ModbusFunction.NO_FUNCTION;
            }
        }
    }
}
