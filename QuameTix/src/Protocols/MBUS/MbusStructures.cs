/*
 * Holds the settings and data records for M-Bus work: scan parameters, configured devices, mapped
 * data objects and meters found by a scan. Each record can be copied and written to an XML
 * element, and the scan, device and object records can also be read back from XML. MbusDevice and
 * MbusObject also turn themselves into lists of tagged XblNode items, building nested nodes and
 * byte arrays field by field. MbusObject can also fill a DataGridView row, using the device list
 * to show which device an object belongs to.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using static QuameTix.Protocols.MBUS.JalvirixMbus;

namespace QuameTix.Protocols.MBUS
{
    /// <summary>
    /// Scan parameters: the address range, a list of baud rates and a descending list of timeouts,
    /// plus flags that switch optional steps of the scan on or off.
    /// </summary>
    public class MBUSConfigScan
    {
        public MbusScanMode Mode { get; set; }
        public int StartAddress { get; set; }
        public int EndAddress { get; set; }
        public List<int> Baudrates { get; set; }
        public int TimeInterframe { get; set; }
        public List<int> Timeouts { get; set; }
        public bool DeepScan { get; set; }
        public bool ResetSubcode { get; set; }
        public bool SndNke { get; set; }
        public bool AppRes { get; set; }
        public int ResetSubcodeValue { get; set; }

        /// <summary>
        /// Defaults when no configuration exists: secondary mode, addresses 0 through 250, a single
        /// 2400 baud rate and six timeouts from 10500 down to 500.
        /// </summary>
        public MBUSConfigScan()
        {
            Mode = MbusScanMode.SECONDARY;
            StartAddress = 0x00;
            EndAddress = 0xFA;  //250
            Baudrates = new List<int>();
            Baudrates.Add(2400);
            TimeInterframe = 0;
            // The timeouts are stored largest first, and the list keeps that order.
            Timeouts = new List<int>();
            Timeouts.Add(10500);
            Timeouts.Add(5500);
            Timeouts.Add(3000);
            Timeouts.Add(1500);
            Timeouts.Add(1000);
            Timeouts.Add(500);
            DeepScan = false;
            ResetSubcode = false;
            SndNke = true;
            AppRes = false;
            ResetSubcodeValue = 0x00;
        }

        /// <summary>
        /// Each attribute is read with a fallback value passed beside its name, so a node missing
        /// some or all attributes still yields a full configuration; Mode is stored as its integer
        /// value.
        /// </summary>
        public MBUSConfigScan(XmlNode configNode)
        {
            Mode = (MbusScanMode)XmlUtils.GetAttributeWithDefault(configNode, "Mode", 0);
            StartAddress = XmlUtils.GetAttributeWithDefault(configNode, "StartAddress", 0);
            EndAddress = XmlUtils.GetAttributeWithDefault(configNode, "EndAddress", 250);
            // Both lists are stored as one delimited string and split by the JalvirixMbus parsers;
            // the timeout default "10500;5500;3000;1500;1000;500" shows semicolons as the
            // separator.
            Baudrates = JalvirixMbus.ParseBaudrates(XmlUtils.GetAttributeWithDefault(configNode, "Baudrates", "2400"));
            TimeInterframe = XmlUtils.GetAttributeWithDefault(configNode, "TimeInterframe", 0);
            Timeouts = JalvirixMbus.ParseTimeouts(XmlUtils.GetAttributeWithDefault(configNode, "Timeouts", "10500;5500;3000;1500;1000;500"));
            DeepScan = XmlUtils.GetAttributeWithDefault(configNode, "DeepScan", false);
            ResetSubcode = XmlUtils.GetAttributeWithDefault(configNode, "ResetSubcode", false);
            SndNke = XmlUtils.GetAttributeWithDefault(configNode, "SndNke", true);
            AppRes = XmlUtils.GetAttributeWithDefault(configNode, "AppRes", false);
            ResetSubcodeValue = XmlUtils.GetAttributeWithDefault(configNode, "ResetSubcodeValue", 0);
        }

        /// <summary>
        /// Writes the same attribute names the XML constructor reads, with Mode cast to int and
        /// booleans written as "True"/"False" by bool.ToString.
        /// </summary>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement ConfigNode = xDoc.CreateElement("MBUSConfigScan");

            ConfigNode.SetAttribute("Mode", ((int)Mode).ToString());
            ConfigNode.SetAttribute("StartAddress", StartAddress.ToString());
            ConfigNode.SetAttribute("EndAddress", EndAddress.ToString());
            // Baudrates is joined with the same helper used for Timeouts, so both lists are
            // written in one delimited format.
            ConfigNode.SetAttribute("Baudrates", JalvirixMbus.GenerateTimeoutsString(Baudrates));
            ConfigNode.SetAttribute("TimeInterframe", TimeInterframe.ToString());
            ConfigNode.SetAttribute("Timeouts", JalvirixMbus.GenerateTimeoutsString(Timeouts));            
            ConfigNode.SetAttribute("DeepScan", DeepScan.ToString());
            ConfigNode.SetAttribute("ResetSubcode", ResetSubcode.ToString());
            ConfigNode.SetAttribute("SndNke", SndNke.ToString());
            ConfigNode.SetAttribute("AppRes", AppRes.ToString());
            ConfigNode.SetAttribute("ResetSubcodeValue", ResetSubcodeValue.ToString());          
            return ConfigNode;
        }
    }

    /// <summary>
    /// Describes one configured meter. It is addressed either by primary address or by secondary
    /// identity fields (identifier, manufacturer, version, medium), each of which can be left out
    /// by its Disabled flag. It also holds the FirstIndex..LastIndex memory range and three
    /// optional external indexes, where -1 means unused.
    /// </summary>
    public class MbusDevice
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public int Baudrate { get; set; }
        public bool IsPrimary { get; set; }
        public int Address { get; set; }
        public string Identifier { get; set; }
        public string Manufacturer { get; set; }
        public int SoftVersion { get; set; }
        public int Medium { get; set; }
        public bool DisabledMan { get; set; }
        public bool DisabledVersion { get; set; }
        public bool DisabledMedium { get; set; }

        public int FirstIndex {get;set;}
        public int LastIndex { get; set; }
        public int IdxCommError { get; set; }
        public int IdxStatus { get; set; }
        public int IdxForceDevReading { get; set; }
        public bool UseLinkTables { get; set; }

        public MbusDevice()
        {

        }
        /// <summary>
        /// Copies every one of the nineteen properties; all are value types or strings, so the copy
        /// shares no mutable state with the source.
        /// </summary>
        public MbusDevice(MbusDevice baseObject)
        {
            Address = baseObject.Address;
            Baudrate = baseObject.Baudrate;
            DisabledMan = baseObject.DisabledMan;
            DisabledMedium = baseObject.DisabledMedium;
            DisabledVersion = baseObject.DisabledVersion;
            Enabled = baseObject.Enabled;
            FirstIndex = baseObject.FirstIndex;
            Identifier = baseObject.Identifier;
            IdxCommError = baseObject.IdxCommError;
            IdxForceDevReading = baseObject.IdxForceDevReading;
            IdxStatus = baseObject.IdxStatus;
            Index = baseObject.Index;
            IsPrimary = baseObject.IsPrimary;
            LastIndex = baseObject.LastIndex;
            Manufacturer = baseObject.Manufacturer;
            Medium = baseObject.Medium;
            Name = baseObject.Name;
            SoftVersion = baseObject.SoftVersion;
            UseLinkTables = baseObject.UseLinkTables;
        }

        /// <summary>
        /// Requires all twelve attributes: a missing one makes Attributes[...] return null and
        /// .Value throw. Baudrate, FirstIndex, LastIndex, the three Idx fields and UseLinkTables
        /// are not in the XML, so they keep their default values here.
        /// </summary>
        public MbusDevice(XmlNode devNode)
        {
            Index = Convert.ToInt32(devNode.Attributes["Index"].Value);
            Name = devNode.Attributes["Name"].Value.ToString();
            Enabled = Convert.ToBoolean(devNode.Attributes["Enabled"].Value);
            IsPrimary = Convert.ToBoolean(devNode.Attributes["IsPrimary"].Value);
            Identifier = devNode.Attributes["Identifier"].Value;
            Manufacturer = devNode.Attributes["Manufacturer"].Value;
            SoftVersion = Convert.ToInt32(devNode.Attributes["SoftVersion"].Value);
            Medium = Convert.ToInt32(devNode.Attributes["Medium"].Value);
            Address = Convert.ToInt32(devNode.Attributes["Address"].Value);
            DisabledMan = Convert.ToBoolean(devNode.Attributes["DisabledMan"].Value);
            DisabledVersion = Convert.ToBoolean(devNode.Attributes["DisabledVersion"].Value);
            DisabledMedium = Convert.ToBoolean(devNode.Attributes["DisabledMedium"].Value);
        }

        /// <summary>
        /// Builds a new device with the same nineteen property values as this one, matching the
        /// copy constructor.
        /// </summary>
        public MbusDevice CopyTo()
        {
            return new MbusDevice()
            {
                SoftVersion = SoftVersion,
                Name = Name,
                Medium = Medium,
                Manufacturer = Manufacturer,
                LastIndex = LastIndex,
                IsPrimary = IsPrimary,
                Index = Index,
                IdxStatus = IdxStatus,
                Address = Address,
                Baudrate = Baudrate,
                DisabledMan = DisabledMan,
                DisabledMedium = DisabledMedium,
                DisabledVersion = DisabledVersion,
                Enabled = Enabled,
                FirstIndex = FirstIndex,
                Identifier = Identifier,
                IdxCommError = IdxCommError,
                IdxForceDevReading = IdxForceDevReading,
                UseLinkTables = UseLinkTables,
            };
        }

        /// <summary>
        /// Persists only the twelve attributes the XML constructor reads; Name, Identifier and
        /// Manufacturer must be non-null or ToString throws.
        /// </summary>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement DevNode = xDoc.CreateElement("Device");
            DevNode.SetAttribute("Index", Index.ToString());
            DevNode.SetAttribute("Name", Name.ToString());
            DevNode.SetAttribute("Enabled", Enabled.ToString());
            DevNode.SetAttribute("IsPrimary", IsPrimary.ToString());
            DevNode.SetAttribute("Identifier", Identifier.ToString());
            DevNode.SetAttribute("Manufacturer", Manufacturer.ToString());
            DevNode.SetAttribute("SoftVersion", SoftVersion.ToString());
            DevNode.SetAttribute("Medium", Medium.ToString());
            DevNode.SetAttribute("Address", Address.ToString());
            DevNode.SetAttribute("DisabledMan", DisabledMan.ToString());
            DevNode.SetAttribute("DisabledVersion", DisabledVersion.ToString());
            DevNode.SetAttribute("DisabledMedium", DisabledMedium.ToString());
            return DevNode;
        }

        /// <summary>
        /// Emits the device as flat tagged nodes: tag 1 holds the secondary flag, then tag 2
        /// (primary) or tag 3 (secondary) holds the address config. Tags 4, 5 and 6 are the
        /// optional index nodes, and tag 7 is the memory range.
        /// </summary>
        internal List<XblElement> GenerateXBLItem()
        {
            List<XblElement> XBLItems = new List<XblElement>();
            // BitConverter.GetBytes(bool) yields one byte, 1 for secondary and 0 for primary,
            // which matches the declared length of 1.
            bool IsSecondary = !IsPrimary;
            XBLItems.Add(new XblNode(1, 1, BitConverter.GetBytes(IsSecondary), false));

            if (IsPrimary)
            {
                XBLItems.Add(GetPrimaryConfigNode(this));
            }
            else
            {
                XBLItems.Add(GetSecondaryConfigNode(this));
            }

            // An index of -1 leaves its node out entirely. Any other value, including the default
            // 0, is encoded through GetExternalIdBytes, whose length depends on UseLinkTables.
            if (IdxCommError != -1)
            {
                byte[] IdxData = JalvirixBinaryOps.GetExternalIdBytes(IdxCommError, UseLinkTables);
                XBLItems.Add(new XblNode(4, (uint)IdxData.Length, IdxData, false));
            }

            if (IdxStatus != -1)
            {
                byte[] IdxData = JalvirixBinaryOps.GetExternalIdBytes(IdxStatus, UseLinkTables);
                XBLItems.Add(new XblNode(5, (uint)IdxData.Length, IdxData, false));
            }
            if (IdxForceDevReading != -1)
            {
                byte[] IdxData = JalvirixBinaryOps.GetExternalIdBytes(IdxForceDevReading, UseLinkTables);
                XBLItems.Add(new XblNode(6, (uint)IdxData.Length, IdxData, false));
            }
            // Four bytes: FirstIndex in bytes 0-1 and LastIndex in bytes 2-3, each cast to ushort
            // so values above 65535 wrap, and each passed through XBLParser.ReverseBytes before
            // being copied.
            byte[] MemoryData = new byte[4];         
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)FirstIndex)), 0, MemoryData, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)LastIndex)), 0, MemoryData, 2, 2);
            XBLItems.Add(new XblNode(7, (uint)MemoryData.Length, MemoryData, false));

            return XBLItems;
        }

        /// <summary>
        /// Builds container tag 3, with children added only for the fields that apply: 1 serial, 2
        /// manufacturer, 3 version, 4 medium, 5 identifier.
        /// </summary>
        private XblNode GetSecondaryConfigNode(MbusDevice dev)
        {
            XblNode SecondaryConfigItem = new XblNode(3, 0, null, true);
            // The serial child is added only when Identifier parses as a decimal Int32; for
            // "12345678" this stores 12345678.
            if (Int32.TryParse(dev.Identifier, out int i))
            {
                byte[] serial = BitConverter.GetBytes(XBLParser.ReverseBytes((uint)i));
                XblNode NR_SERIE = new XblNode(1, 4, serial, false);
                SecondaryConfigItem.Items.Add(NR_SERIE);
            }
            // Each Disabled flag leaves its field out of the secondary match.
            if (!dev.DisabledMan)
            {
                byte[] ManData = GetManufacturerArray(dev.Manufacturer);
                // GetManufacturerArray returns BitConverter's bytes, and reversing them flips
                // their order before they go into the node.
                Array.Reverse(ManData);
                XblNode MAN_MBUS = new XblNode(2, (uint)ManData.Length, ManData, false);
                SecondaryConfigItem.Items.Add(MAN_MBUS);
            }
            if (!dev.DisabledVersion)
            {
                byte[] VERSIONData = new byte[1];
                // Convert.ToByte throws OverflowException when SoftVersion (or Medium below) is
                // outside 0..255.
                VERSIONData[0] = Convert.ToByte(dev.SoftVersion);
                XblNode VERSION_MBUS = new XblNode(3, 1, VERSIONData, false);
                SecondaryConfigItem.Items.Add(VERSION_MBUS);
            }
            if (!dev.DisabledMedium)
            {
                byte[] MediumData = new byte[1];
                MediumData[0] = Convert.ToByte(dev.Medium);
                XblNode VERSION_MEDIUM = new XblNode(4, 1, MediumData, false);
                SecondaryConfigItem.Items.Add(VERSION_MEDIUM);
            }
            // The same Identifier is parsed again, this time as hexadecimal. "12345678" becomes
            // 0x12345678, and the node is added only when the value is above zero. A string that
            // is not valid hex makes Convert throw FormatException.
            uint iden = Convert.ToUInt32(dev.Identifier, 16);
            if (iden > 0)
            {
                byte[] IDData = BitConverter.GetBytes(XBLParser.ReverseBytes(iden));
                XblNode IDENTIFIER_MBUS = new XblNode(5, 4, IDData, false);
                SecondaryConfigItem.Items.Add(IDENTIFIER_MBUS);
            }
            // The container was created with length 0 and no data, so this call runs by ref after
            // every child is added.
            XBLParser.UpdateNodeLenghtAndData(ref SecondaryConfigItem);

            return SecondaryConfigItem;
        }

        /// <summary>
        /// Container tag 2 with a single child, tag 1, holding the address as one byte;
        /// Convert.ToByte throws for addresses outside 0..255.
        /// </summary>
        private XblNode GetPrimaryConfigNode(MbusDevice dev)
        {
            XblNode PrimaryConfigItem = new XblNode(2, 0, null, true);
            byte[] AdrData = new byte[1];
            AdrData[0] = Convert.ToByte(dev.Address);
            XblNode ADDRESS = new XblNode(1, 1, AdrData, false);
            PrimaryConfigItem.Items.Add(ADDRESS);
            XBLParser.UpdateNodeLenghtAndData(ref PrimaryConfigItem);
            return PrimaryConfigItem;
        }
        /// <summary>
        /// Packs a three-letter code into 15 bits, five bits per letter, with 'A' counted as 1. The
        /// string needs at least three characters or indexing throws, and only 'A'..'Z' stay inside
        /// five bits each.
        /// </summary>
        private byte[] GetManufacturerArray(string manufacturer)
        {
            //Calculo para el identificador de fbricate
            //VAL = ((ASCII(D*-64)*32*32) + ((ASCII(E*)-64)*32) + (ASCII(F*)-64))

            int first = Convert.ToInt32(manufacturer[0]);
            int second = Convert.ToInt32(manufacturer[1]);
            int third = Convert.ToInt32(manufacturer[2]);

            // Example "ABC": A (65) gives 1*1024=1024, B (66) gives 2*32=64, C (67) gives 3, for a
            // total of 1091 (0x0443).
            int Manufacturer = ((first - 64) * 32 * 32);
            second = (second - 64) * 32;
            third = third - 64;
            Manufacturer = Manufacturer + second + third;
            // The cast to ushort keeps the low 16 bits, and BitConverter returns two bytes in host
            // order, which the caller then reverses.
            return BitConverter.GetBytes((ushort)Manufacturer);
        }
    }

    /// <summary>
    /// One mapped data point: it links a device (by list position) and an M-Bus register to a
    /// configuration index and an optional external index. It carries operation and filter
    /// conversion lists, and flags that lock the row when IsFixed is set.
    /// </summary>
    public class MbusObject
    {
        public const int MAX_STRING_LENGTH = 128;
        public const int MAX_MBUS_REGISTER = 0xFFFF;
        public int DeviceIndex { get; set; }
        public MbusCode Code { get; set; }
        public int Register{ get; set; }
        public MbusMagnitud Magnitude { get; set; }
        public MbusUnits Units { get; set; }
        public int ExternalID { get; set; }
        public int ConfigID { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public int ConversionID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsGeneral { get; set; }
        public bool UseLinkTables { get; set; }

        /// <summary>
        /// ToList builds new lists, so adding to or removing from the copy's OperationIDs or
        /// FilterIDs leaves the source's lists unchanged; both source lists must be non-null.
        /// </summary>
        public MbusObject(MbusObject baseObject)
        {
            Code = baseObject.Code;
            ConfigID = baseObject.ConfigID;
            ConversionID = baseObject.ConversionID;
            DeviceIndex = baseObject.DeviceIndex;
            ExternalID = baseObject.ExternalID;
            FilterIDs = baseObject.FilterIDs.ToList();
            IsFixed = baseObject.IsFixed;
            IsGeneral = baseObject.IsGeneral;
            IsVirtual = baseObject.IsVirtual;
            OperationIDs = baseObject.OperationIDs.ToList();
            Register = baseObject.Register;
            UseLinkTables = baseObject.UseLinkTables;
            Magnitude = baseObject.Magnitude;
            Units = baseObject.Units;
        }

        /// <summary>
        /// Starts both conversion lists empty so ToXML and GenerateXBLItem can loop over them
        /// without null checks.
        /// </summary>
        public MbusObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }
        /// <summary>
        /// ConfigID is written twice, as the ID attribute and as the idxConfig element. Enums are
        /// written as their integer values, and the three flags go on attributes of the Virtual
        /// element.
        /// </summary>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement ObjectNode = xDoc.CreateElement("Object");

            ObjectNode.SetAttribute("ID", ConfigID.ToString());
            XmlElement idxConfig = xDoc.CreateElement("idxConfig");
            idxConfig.InnerText = ConfigID.ToString();
            ObjectNode.AppendChild(idxConfig);
            XmlElement idxExternal = xDoc.CreateElement("idxExternal");
            idxExternal.InnerText = ExternalID.ToString();
            ObjectNode.AppendChild(idxExternal);
            XmlElement IdxOperations = xDoc.CreateElement("IdxOperations");         
            StringBuilder builder = new StringBuilder();
            // Each entry is "index,flag", with 1 for inverted and 0 otherwise, and entries are
            // joined by semicolons. Operations (3, inverted) and (7, not inverted) give "3,1;7,0";
            // an empty list gives empty text.
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                builder.Append(OperationIDs[i].ConversionIndex.ToString());
                if (OperationIDs[i].IsInverted)
                {
                    builder.Append(",1");
                } 
                else
                {
                    builder.Append(",0");
                }
                if (i != OperationIDs.Count - 1)
                {
                    builder.Append(";");
                }
            }
            IdxOperations.InnerText = builder.ToString();
            ObjectNode.AppendChild(IdxOperations);
            XmlElement IdxFilters = xDoc.CreateElement("IdxFilters");
            // The builder is reused for filters, so it must be cleared first or the filter text
            // would start with the operations text.
            builder.Clear();
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                builder.Append(FilterIDs[i].ConversionIndex.ToString());
                if (FilterIDs[i].IsInverted)
                {
                    builder.Append(",1");
                }
                else
                {
                    builder.Append(",0");
                }
                if (i != FilterIDs.Count - 1)
                {
                    builder.Append(";");
                }
            }
            IdxFilters.InnerText = builder.ToString();
            ObjectNode.AppendChild(IdxFilters);
            XmlElement DeviceIndex = xDoc.CreateElement("DeviceIndex");
            DeviceIndex.InnerText = (this.DeviceIndex).ToString();
            ObjectNode.AppendChild(DeviceIndex);
            XmlElement Code = xDoc.CreateElement("Code");
            Code.InnerText = ((int)this.Code).ToString();
            ObjectNode.AppendChild(Code);
            XmlElement Register = xDoc.CreateElement("Register");
            Register.InnerText = this.Register.ToString();
            ObjectNode.AppendChild(Register);
            XmlElement Magnitude = xDoc.CreateElement("Magnitude");
            Magnitude.InnerText = ((int)this.Magnitude).ToString();
            ObjectNode.AppendChild(Magnitude);
            XmlElement Units = xDoc.CreateElement("Units");
            Units.InnerText = ((int)this.Units).ToString();
            ObjectNode.AppendChild(Units);
            XmlElement Virtual = xDoc.CreateElement("Virtual");
            Virtual.SetAttribute("Status",IsVirtual.ToString());
            Virtual.SetAttribute("Fixed", IsFixed.ToString());
            Virtual.SetAttribute("General", IsGeneral.ToString());
            ObjectNode.AppendChild(Virtual);
            return ObjectNode;
        }
        /// <summary>
        /// Emits tag 1 device index, tag 2 register, the optional tag 3 external index, tag 4
        /// config index and the optional tag 5 conversion.
        /// </summary>
        internal List<XblElement> GenerateXBLItem()
        {
            var items = new List<XblElement>();
            byte[] idxDevArray = new byte[1]; 
            // Only the first byte of BitConverter's output is kept, which on little-endian hosts
            // is the low byte: DeviceIndex 300 becomes 44, and -1 becomes 0xFF.
            Buffer.BlockCopy(BitConverter.GetBytes((uint)DeviceIndex), 0, idxDevArray, 0, 1);
            items.Add(new XblNode(1, (uint)idxDevArray.Length, idxDevArray, false));

            idxDevArray = new byte[2];
            // Register is cast to ushort, so it wraps past MAX_MBUS_REGISTER, and it goes through
            // ReverseBytes like the device memory range.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Register)), 0, idxDevArray, 0, 2);
            items.Add(new XblNode(2, (uint)idxDevArray.Length, idxDevArray, false));

            
            // As for devices, -1 means no external index and leaves tag 3 out.
            if (ExternalID != -1 )
            {
                byte[] IdxData = JalvirixBinaryOps.GetExternalIdBytes(ExternalID, UseLinkTables);
                items.Add(new XblNode(3, (uint)IdxData.Length, IdxData, false));              
            }
            idxDevArray = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ConfigID)), 0, idxDevArray, 0, 2);
            // When the first of the two bytes is zero, the node is shortened to hold only the
            // second byte, so its length becomes 1 instead of 2.
            if (idxDevArray[0] == 0x00)
            {
                idxDevArray[0] = idxDevArray[1];
                Array.Resize(ref idxDevArray, 1);
            }
            items.Add(new XblNode(4, (uint)idxDevArray.Length, idxDevArray, false));
            // 0xFF means no conversion and leaves the tag out; any other value keeps only its
            // first BitConverter byte.
            if (ConversionID != 0xFF)
            {
                idxDevArray = new byte[1];              
                idxDevArray[0] = BitConverter.GetBytes(ConversionID)[0];
                items.Add(new XblNode(5, 1, idxDevArray, false));
            }
            return items;
        }

        /// <summary>
        /// Appends six cells in this order: index, device, code name, register, magnitude and
        /// units, so column positions follow this order. When IsFixed is set, the device, register,
        /// magnitude and units cells are made read-only.
        /// </summary>
        internal void GenerateRow(ref System.Windows.Forms.DataGridViewRow row, EventHandler autoEnumRegistersHandler, List<MbusDevice> devices)
        {
            System.Windows.Forms.DataGridViewCell cellIndex = new System.Windows.Forms.DataGridViewTextBoxCell();          
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();
            // The header shows the zero-based ConfigID, while the first cell shows it one-based,
            // so ConfigID 0 displays as 1.
            row.HeaderCell.Value = ConfigID.ToString();
            cellIndex.Value = (ConfigID + 1).ToString();
            cellIndex.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;        
            row.Cells.Add(cellIndex);

            System.Windows.Forms.DataGridViewComboBoxCell cellCombo = new System.Windows.Forms.DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            // The combo lists device names plus a trailing "-", so the "-" value returned for an
            // unassigned device is always one of the items.
            cellCombo = AddDevicesToCombo(cellCombo, devices);
            cellCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;         
            cellCombo.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = GetDeviceIndexValue(devices);
            row.Cells.Add(cellCombo);
            if (IsFixed)
            {
                cellCombo.ReadOnly = true;
            }

            //---- CODE Name ----
            System.Windows.Forms.DataGridViewTextBoxCell cellName = new System.Windows.Forms.DataGridViewTextBoxCell();
            cellName.MaxInputLength = MAX_STRING_LENGTH;
            row.Cells.Add(cellName);
            cellName.ReadOnly = true;
            // The name cell is read-only because its text comes from Code.
            cellName.Value = GetCodeDescription(Code);

            //----Register -----
            cellButton = new DataGridViewOptionsButtonCell {
                ButtonClickHandler = (o, e) => {
                    // The lambda captures the variable cellButton, which by click time holds this
                    // new button, so Tag is set on the register cell itself. The handler is then
                    // called with an AutoEnumStruct as its sender, counting from 1 in steps of 1
                    // up to MAX_MBUS_REGISTER.
                    cellButton.Tag = true;
                    autoEnumRegistersHandler(new QuameTix.Common.AutoEnumStruct()
                    {
                        Increment = 1,
                        StartIndex = 1,
                        MaxValue = MAX_MBUS_REGISTER
                    }, e);                
                }
            };

            cellButton.Value = GetRegisterString(this);
            cellButton.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;          
            row.Cells.Add(cellButton);

            if (IsFixed)
            {
                cellButton.ReadOnly = true;
            }

            //----MAGNITUD----
            cellCombo = new System.Windows.Forms.DataGridViewComboBoxCell();

            cellCombo.DropDownWidth = 50;
            cellCombo = AddDescriptionsFromMagnitude(cellCombo);
            cellCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cellCombo.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = this.Magnitude.GetDescriptionFromEnumValue();
            row.Cells.Add(cellCombo);
            if (IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            //----UNITS ---
            cellCombo = new System.Windows.Forms.DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            // The unit choices are built for the current magnitude, so the units offered depend on
            // the magnitude chosen.
            cellCombo = JalvirixMbus.AddDescriptionsFromUnitsByMagnitude(cellCombo, this.Magnitude);                            
            cellCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cellCombo.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            // If the stored unit is not valid for this magnitude, NOT_SET is shown instead, which
            // keeps the combo value among its items.
            if (cellCombo.Items.Contains(this.Units.GetDescriptionFromEnumValue()))
            {
                cellCombo.Value = this.Units.GetDescriptionFromEnumValue();
            } else
            {
                cellCombo.Value = MbusUnits.NOT_SET.GetDescriptionFromEnumValue();
            }
          
            row.Cells.Add(cellCombo);
            if (IsFixed)
            {
                cellCombo.ReadOnly = true;
            }
        }

        /// <summary>
        /// Both 255 and -1 mean no device; they match the single 0xFF byte GenerateXBLItem writes
        /// for -1. Any other value is used as a position in devices and must be within range.
        /// </summary>
        private object GetDeviceIndexValue(List<MbusDevice> devices)
        {
            if (DeviceIndex == 255 || DeviceIndex == -1)
            {         
                return "-";
            }
            else
            {
                return devices[DeviceIndex].Name;
            }
        }

        /// <summary>
        /// Devices with a null Name are skipped, so when any are skipped, combo positions no longer
        /// line up with positions in devices.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxCell AddDevicesToCombo(System.Windows.Forms.DataGridViewComboBoxCell cellCombo, List<MbusDevice> devices)
        {                      
            foreach (MbusDevice dev in devices)
            {
                if (dev.Name != null)
                {
                    cellCombo.Items.Add(dev.Name);
                }
            }
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Status and measurement codes are read-only; the control codes, and any code not listed,
        /// are read-write.
        /// </summary>
        internal ConvReadWrite GetRwMode()
        {
            switch (this.Code)
            {
                case MbusCode.COMM_ERR:
                case MbusCode.BUS_ACTIVITY:
                case MbusCode.DEV_STATUS:
                case MbusCode.MEASURE:
                    return ConvReadWrite.READ;
                case MbusCode.FORCE_BUS_READ:
                case MbusCode.CONT_POLLING:
                case MbusCode.DEV_FORCE_READ:
                    return ConvReadWrite.READWRITE;
            }
            return ConvReadWrite.READWRITE;
        }

    }

    /// <summary>
    /// A meter reported by a scan, with the identity fields a secondary scan returns, the baud
    /// rates it answered on, and display fields.
    /// </summary>
    public class MbusScannedMeter
    {
        public int Address { get; set; }
        public string Man { get; set; }
        public string Identifier { get; set; }
        public int Medium { get; set; }
        public int Version { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public List<int> Baudrates { get; set; }
        public bool Enabled { get; set; }

        public MbusScannedMeter(MbusScannedMeter baseObject)
        {
            CopyFrom(baseObject);
        }

        public MbusScannedMeter()
        {

        }

        /// <summary>
        /// Value fields are copied, but Baudrates is assigned by reference, so the copy and this
        /// meter share one list.
        /// </summary>
        public MbusScannedMeter CopyTo()
        {
            return new MbusScannedMeter()
            {
                Version = this.Version,
                Name = this.Name,
                Medium = this.Medium,
                Man = this.Man,
                Identifier = this.Identifier,
                Enabled = this.Enabled,
                Description = this.Description,
                Baudrates = this.Baudrates,
                Address = this.Address
            };
        }

        /// <summary>
        /// Copies all nine properties. Baudrates is shared by reference here too, so a change to
        /// the list through either object shows up in both.
        /// </summary>
        public void CopyFrom(MbusScannedMeter baseObject)
        {
            Address = baseObject.Address;
            Baudrates = baseObject.Baudrates;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            Identifier = baseObject.Identifier;
            Man = baseObject.Man;
            Medium = baseObject.Medium;
            Name = baseObject.Name;
            Version = baseObject.Version;
        }
    }
}
