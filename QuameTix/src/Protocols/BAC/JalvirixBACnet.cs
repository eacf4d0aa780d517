using QuameTix.Forms.Controls;
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Helpers shared by the BACnet server, router, array and client protocols and by the projects
    /// that pair BACnet with another protocol: object type and identifier rules, units, state
    /// tables, instances, devices and the value lines of the signal viewer.
    /// </summary>
    public static partial class JalvirixBACnet
    {
        /// <summary>
        /// An object identifier is the type in the top 10 bits and the instance in the low 22 bits.
        /// </summary>
        private const int INSTANCE_BITS = 22;
        private const int INSTANCE_MASK = 0x3FFFFF;
        private const int MAX_BACINSTANCE = 4194302;

        /// <summary>
        /// Types the server side (and the devices read from an EDE file) can hold.
        /// </summary>
        private static readonly BacnetType[] ServerTypes =
        {
            BacnetType.AI, BacnetType.AO, BacnetType.AV,
            BacnetType.BI, BacnetType.BO, BacnetType.BV,
            BacnetType.MI, BacnetType.MO, BacnetType.MV
        };

        /// <summary>
        /// The client also reads loops and accumulators, which it treats as inputs.
        /// </summary>
        private static readonly BacnetType[] ClientTypes =
        {
            BacnetType.AI, BacnetType.AO, BacnetType.AV,
            BacnetType.BI, BacnetType.BO, BacnetType.BV,
            BacnetType.LOOP,
            BacnetType.MI, BacnetType.MO, BacnetType.MV,
            BacnetType.ACCUM
        };

        #region Object types

        public static bool TypeIsAnalog(BacnetType type)
        {
            return type == BacnetType.AI || type == BacnetType.AO || type == BacnetType.AV;
        }

        public static bool TypeIsBinary(BacnetType type)
        {
            return type == BacnetType.BI || type == BacnetType.BO || type == BacnetType.BV;
        }

        public static bool TypeIsMultistate(BacnetType type)
        {
            return type == BacnetType.MI || type == BacnetType.MO || type == BacnetType.MV;
        }

        public static bool TypeIsInput(BacnetType type)
        {
            return type == BacnetType.AI || type == BacnetType.BI || type == BacnetType.MI;
        }

        public static bool TypeIsOutput(BacnetType type)
        {
            return type == BacnetType.AO || type == BacnetType.BO || type == BacnetType.MO;
        }

        public static bool TypeIsValue(BacnetType type)
        {
            return type == BacnetType.AV || type == BacnetType.BV || type == BacnetType.MV;
        }

        public static bool TypeSupportedBACnetServer(BacnetType type)
        {
            return ServerTypes.Contains(type);
        }

        public static bool TypeSupportedBACnetClient(BacnetType type)
        {
            return ClientTypes.Contains(type);
        }

        public static bool ObjectIsAnalog(this BACNetSrvObject bacObject)
        {
            return TypeIsAnalog(bacObject.TypeIndex);
        }

        public static bool ObjectIsBinary(this BACNetSrvObject bacObject)
        {
            return TypeIsBinary(bacObject.TypeIndex);
        }

        public static bool ObjectIsMultistate(this BACNetSrvObject bacObject)
        {
            return TypeIsMultistate(bacObject.TypeIndex);
        }

        public static bool ObjectIsInput(this BACNetSrvObject bacObject)
        {
            return TypeIsInput(bacObject.TypeIndex);
        }

        public static bool ObjectIsOutput(this BACNetSrvObject bacObject)
        {
            return TypeIsOutput(bacObject.TypeIndex);
        }

        public static bool ObjectIsValue(this BACNetSrvObject bacObject)
        {
            return TypeIsValue(bacObject.TypeIndex);
        }

        public static bool ObjectIsAnalog(this BACNetClientObject bacObject)
        {
            return TypeIsAnalog(bacObject.Type);
        }

        public static bool ObjectIsBinary(this BACNetClientObject bacObject)
        {
            return TypeIsBinary(bacObject.Type);
        }

        public static bool ObjectIsMultistate(this BACNetClientObject bacObject)
        {
            return TypeIsMultistate(bacObject.Type);
        }

        public static bool ObjectIsInput(this BACNetClientObject bacObject)
        {
            return TypeIsInput(bacObject.Type);
        }

        public static bool ObjectIsOutput(this BACNetClientObject bacObject)
        {
            return TypeIsOutput(bacObject.Type);
        }

        public static bool ObjectIsValue(this BACNetClientObject bacObject)
        {
            return TypeIsValue(bacObject.Type);
        }

        /// <summary>
        /// The gateway reads every type the client supports; virtual objects are produced by the
        /// gateway itself and can always be read.
        /// </summary>
        public static bool ObjectIsReadable(this BACNetClientObject bacObject)
        {
            return bacObject.IsVirtual || TypeSupportedBACnetClient(bacObject.Type);
        }

        /// <summary>
        /// Short name of a type (for example "AI"), or null when the type is not a known one.
        /// </summary>
        public static string GetStringFromBacType(BacnetType type)
        {
            BacnetTypeEx types = new BacnetTypeEx();
            if (types.TryGetValue(type, out string text))
            {
                return text;
            }
            return null;
        }

        /// <summary>
        /// Text shown in the type column: the type number and its short name, for example "19: MV".
        /// </summary>
        public static string ParseBacTypeString(BacnetType type)
        {
            return ((int)type).ToString() + ": " + GetStringFromBacType(type);
        }

        /// <summary>
        /// Reads the type number in front of the first ':' or '-' of a type text ("19: MV", "19-MV"
        /// or "19"). Text with no number gives UNKNOWN.
        /// </summary>
        public static BacnetType ParseBacType(string typeText)
        {
            if (TryParseTypeNumber(typeText, out int typeNumber))
            {
                return (BacnetType)typeNumber;
            }
            return BacnetType.UNKNOWN;
        }

        /// <summary>
        /// True when the text names one of the types the protocols use; type is null otherwise.
        /// </summary>
        public static bool ValidTypeFromString(string typeText, out BacnetType? type)
        {
            type = null;
            if (!TryParseTypeNumber(typeText, out int typeNumber))
            {
                return false;
            }
            if (!ClientTypes.Contains((BacnetType)typeNumber))
            {
                return false;
            }
            type = (BacnetType)typeNumber;
            return true;
        }

        private static bool TryParseTypeNumber(string typeText, out int typeNumber)
        {
            typeNumber = -1;
            if (string.IsNullOrEmpty(typeText))
            {
                return false;
            }
            string number = typeText.Split(':', '-')[0].Trim();
            return int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out typeNumber);
        }

        /// <summary>
        /// Fills the type drop-down with the server types, the client types when isClient is set, or
        /// only the given types.
        /// </summary>
        public static DataGridViewComboBoxCell PopulateTypesComboBox(DataGridViewComboBoxCell cellCombo, bool isClient = false, List<BacnetType> types = null)
        {
            IEnumerable<BacnetType> shownTypes = types ?? (isClient ? ClientTypes : ServerTypes).ToList();
            foreach (BacnetType type in shownTypes)
            {
                cellCombo.Items.Add(ParseBacTypeString(type));
            }
            return cellCombo;
        }

        #endregion

        #region Object identifiers and instances

        public static int GetObjectID(BacnetType type, int bacInstance)
        {
            return ((int)type << INSTANCE_BITS) + (bacInstance & INSTANCE_MASK);
        }

        public static int GetTypeIndexFromObjectID(int objectID)
        {
            return (objectID >> INSTANCE_BITS) & 0x3FF;
        }

        public static BacnetType GetBACnetTypeFromObjectID(int objectID)
        {
            return (BacnetType)GetTypeIndexFromObjectID(objectID);
        }

        public static int GetDeviceInstanceFromObjectID(int objectID)
        {
            return objectID & INSTANCE_MASK;
        }

        /// <summary>
        /// The instance asked for when no object of the same type uses it; otherwise, or when -1 is
        /// asked for, the first free instance from there upwards.
        /// </summary>
        public static int GetNextBACInstance(int bacInstance, BacnetType type, List<BACNetSrvObject> bacObjects)
        {
            int instance = bacInstance < 0 ? 0 : bacInstance;
            HashSet<int> used = new HashSet<int>(bacObjects.Where(x => x.TypeIndex == type).Select(x => x.BacInstance));
            while (used.Contains(instance) && instance < MAX_BACINSTANCE)
            {
                instance++;
            }
            return instance;
        }

        public static int GetNextBACInstance(int bacInstance, List<NotificationClassObject> ncList)
        {
            return GetFirstFreeInstance(bacInstance, ncList.Select(x => x.BacInstance));
        }

        public static int GetNextBACInstance(int bacInstance, List<BACCalendar> calendars)
        {
            return GetFirstFreeInstance(bacInstance, calendars.Select(x => x.BacInstance));
        }

        public static int GetNextBACInstance(int bacInstance, List<BacSchedule> schedules)
        {
            return GetFirstFreeInstance(bacInstance, schedules.Select(x => x.BacInstance));
        }

        public static int GetNextBACInstance(int bacInstance, List<BacTrendLog> trendLogs)
        {
            return GetFirstFreeInstance(bacInstance, trendLogs.Select(x => x.BacInstance));
        }

        private static int GetFirstFreeInstance(int bacInstance, IEnumerable<int> usedInstances)
        {
            int instance = bacInstance < 0 ? 0 : bacInstance;
            HashSet<int> used = new HashSet<int>(usedInstances);
            while (used.Contains(instance) && instance < MAX_BACINSTANCE)
            {
                instance++;
            }
            return instance;
        }

        /// <summary>
        /// An instance of -1 (not given) is shown as "-".
        /// </summary>
        public static string GetInstanceString(int bacInstance)
        {
            return bacInstance < 0 ? "-" : bacInstance.ToString();
        }

        /// <summary>
        /// Inverse of GetInstanceString: "-" or an empty text gives -1.
        /// </summary>
        public static int ParseBacInstance(string instanceText)
        {
            if (string.IsNullOrWhiteSpace(instanceText) || instanceText.Trim() == "-")
            {
                return -1;
            }
            return Convert.ToInt32(instanceText.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Shortens the name so that prefix and name together fit maxLength bytes.
        /// </summary>
        public static string TruncateNameAndPrefix(int maxLength, BACNetSrvObject bacObject)
        {
            string name = bacObject.Name ?? "";
            int prefixLength = string.IsNullOrEmpty(bacObject.Prefix) ? 0 : Encoding.UTF8.GetByteCount(bacObject.Prefix);
            int available = Math.Max(0, maxLength - prefixLength);
            return TypeUtils.GetStringWithTruncate(name, available);
        }

        /// <summary>
        /// An element "Id" holding one object identifier of a schedule or trend log.
        /// </summary>
        public static XmlNode CreateObjectIdsNode(int objectID, XmlDocument xDoc)
        {
            XmlElement idNode = xDoc.CreateElement("Id");
            idNode.InnerText = objectID.ToString();
            return idNode;
        }

        /// <summary>
        /// Reads the "day/month/year/weekday" numbers written by BacnetDateEntry.ToDefString.
        /// </summary>
        public static BacnetDateEntry GetDateEntryFromString(string dateText)
        {
            string[] fields = dateText.Split('/');
            BacnetDateEntry entry = new BacnetDateEntry();
            entry.Day = Convert.ToInt32(fields[0], CultureInfo.InvariantCulture);
            entry.Month = Convert.ToInt32(fields[1], CultureInfo.InvariantCulture);
            entry.Year = Convert.ToInt32(fields[2], CultureInfo.InvariantCulture);
            entry.WeekDay = Convert.ToInt32(fields[3], CultureInfo.InvariantCulture);
            return entry;
        }

        /// <summary>
        /// Valid days are stored as the number of the day bitmap. A text of seven 0/1 digits is
        /// read as the bitmap written out in binary.
        /// </summary>
        public static int ParseValidDaysFromString(string validDaysText)
        {
            string text = (validDaysText ?? "").Trim();
            if (text.Length == 7 && text.All(c => c == '0' || c == '1'))
            {
                return Convert.ToInt32(text, 2);
            }
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int validDays))
            {
                return validDays;
            }
            return 0;
        }

        /// <summary>
        /// Reads a list of state numbers separated by ',' or ';' (for example "1, 3;5"). An empty
        /// text is a valid empty list; any item that is not a number from 1 to 65535 fails.
        /// </summary>
        public static bool ParseAlarmValuesFromString(string valuesText, out List<int> values)
        {
            values = new List<int>();
            if (string.IsNullOrWhiteSpace(valuesText))
            {
                return true;
            }
            foreach (string item in valuesText.Split(',', ';'))
            {
                if (!int.TryParse(item.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) || value < 1 || value > 65535)
                {
                    values = new List<int>();
                    return false;
                }
                values.Add(value);
            }
            return true;
        }

        #endregion

        #region State tables

        public static BinaryStatesConfigObject CreateBxStateText(int index, string inactiveText, string activeText, string name = "")
        {
            return new BinaryStatesConfigObject
            {
                Index = index,
                InactiveText = inactiveText,
                ActiveText = activeText,
                Name = name
            };
        }

        public static MultiStatesConfigObject CreateMxStateText(int index, int elementsCount, string[] texts, string name = "")
        {
            return new MultiStatesConfigObject
            {
                Index = index,
                ElementsCount = elementsCount,
                TextsList = texts.ToList(),
                Name = name
            };
        }

        /// <summary>
        /// Looks for a table with the same texts; index is its position in the list, or -1.
        /// </summary>
        public static bool LUTContained(BinaryStatesConfigObject table, List<BinaryStatesConfigObject> tables, out int index)
        {
            index = tables.FindIndex(x => x.ActiveText == table.ActiveText && x.InactiveText == table.InactiveText);
            return index != -1;
        }

        public static bool LUTContained(MultiStatesConfigObject table, List<MultiStatesConfigObject> tables, out int index)
        {
            index = tables.FindIndex(x => x.ElementsCount == table.ElementsCount && x.TextsList.SequenceEqual(table.TextsList));
            return index != -1;
        }

        public static bool LUTContained(BACnetMAPState table, List<BACnetMAPState> tables, out int index)
        {
            index = tables.FindIndex(x => x.ElementsCount == table.ElementsCount && x.DefaultState == table.DefaultState && x.Values.SequenceEqual(table.Values));
            return index != -1;
        }

        /// <summary>
        /// Looks for the table whose Index is stateIndex; idx is its position in the list, or -1.
        /// </summary>
        public static bool BACnetStateContained(int stateIndex, List<BinaryStatesConfigObject> tables, out int idx)
        {
            idx = tables.FindIndex(x => x.Index == stateIndex);
            return idx != -1;
        }

        public static bool BACnetStateContained(int stateIndex, List<MultiStatesConfigObject> tables, out int idx)
        {
            idx = tables.FindIndex(x => x.Index == stateIndex);
            return idx != -1;
        }

        public static bool BACnetMAPContained(int mapIndex, List<BACnetMAPState> maps, out int idx)
        {
            idx = maps.FindIndex(x => x.Index == mapIndex);
            return idx != -1;
        }

        /// <summary>
        /// Re-points the objects that use the state table (or, with isMap, the map) oldIndex to
        /// newIndex. changedObjects holds the ConfigIDs already moved, so a chain of renumberings
        /// (1 to 2, then 2 to 3) moves each object once; moved objects are added to it.
        /// </summary>
        public static void UpdateStateIndexObject(int oldIndex, int newIndex, List<BACNetSrvObject> bacObjects, List<int> changedObjects, bool isBinary, bool isMap)
        {
            for (int i = 0; i < bacObjects.Count; i++)
            {
                BACNetSrvObject bacObject = bacObjects[i];
                if (changedObjects.Contains(bacObject.ConfigID))
                {
                    continue;
                }
                if (isMap)
                {
                    if (bacObject.MapIndex == oldIndex)
                    {
                        bacObject.MapIndex = newIndex;
                        changedObjects.Add(bacObject.ConfigID);
                    }
                }
                else if (bacObject.LutIndex == oldIndex && (isBinary ? ObjectIsBinary(bacObject) : ObjectIsMultistate(bacObject)))
                {
                    bacObject.LutIndex = newIndex;
                    changedObjects.Add(bacObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Re-points conversion references from oldIndex to newIndex in FilterIDs (isFilter) or
        /// OperationIDs, once per object as in UpdateStateIndexObject.
        /// </summary>
        internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<BACNetSrvObject> bacObjects, List<int> changedObjects, bool isFilter)
        {
            for (int i = 0; i < bacObjects.Count; i++)
            {
                if (!changedObjects.Contains(bacObjects[i].ConfigID))
                {
                    List<ConversionId> ids = isFilter ? bacObjects[i].FilterIDs : bacObjects[i].OperationIDs;
                    if (UpdateConversionIds(ids, oldIndex, newIndex))
                    {
                        changedObjects.Add(bacObjects[i].ConfigID);
                    }
                }
            }
        }

        internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<BACNetClientObject> bacObjects, List<int> changedObjects, bool isFilter)
        {
            for (int i = 0; i < bacObjects.Count; i++)
            {
                if (!changedObjects.Contains(bacObjects[i].ConfigID))
                {
                    List<ConversionId> ids = isFilter ? bacObjects[i].FilterIDs : bacObjects[i].OperationIDs;
                    if (UpdateConversionIds(ids, oldIndex, newIndex))
                    {
                        changedObjects.Add(bacObjects[i].ConfigID);
                    }
                }
            }
        }

        private static bool UpdateConversionIds(List<ConversionId> ids, int oldIndex, int newIndex)
        {
            bool changed = false;
            for (int k = 0; k < ids.Count; k++)
            {
                if (ids[k].ConversionIndex == oldIndex)
                {
                    // ConversionId is copied out, changed and written back, as a struct element
                    // changed in place would not stick.
                    ConversionId newValue = ids[k];
                    newValue.ConversionIndex = (short)newIndex;
                    ids[k] = newValue;
                    changed = true;
                }
            }
            return changed;
        }

        #endregion

        #region Signal viewer

        /// <summary>
        /// Value line of a server object: the object identifier as 8 hex digits, "=", the value and,
        /// when given, ";" and the write priority. A value the object type cannot take gives "".
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(BACNetSrvObject bacObject, string value, string priority)
        {
            if (bacObject == null)
            {
                return "";
            }
            return CreateValueLine(bacObject.ObjectID, bacObject.TypeIndex, bacObject.StatesCount, value, priority);
        }

        /// <summary>
        /// Value line of a client object, which the gateway knows by its position among the enabled
        /// objects.
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(BACNetClientObject bacObject, int enabledIndex, string value, string priority)
        {
            if (bacObject == null || enabledIndex < 0)
            {
                return "";
            }
            return CreateValueLine(enabledIndex, bacObject.Type, -1, value, priority);
        }

        private static string CreateValueLine(int id, BacnetType type, int statesCount, string value, string priority)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return "";
            }
            string valueText;
            if (TypeIsBinary(type))
            {
                if (!TypeUtils.CheckBoolean(value.Trim(), out bool binaryValue))
                {
                    return "";
                }
                valueText = Convert.ToInt32(binaryValue).ToString();
            }
            else if (TypeIsMultistate(type))
            {
                ulong maxState = statesCount > 0 ? (ulong)statesCount : 65535;
                if (!TypeUtils.CheckUInt32(value.Trim(), out uint state, 1, maxState))
                {
                    return "";
                }
                valueText = state.ToString();
            }
            else
            {
                if (!float.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float analogValue))
                {
                    return "";
                }
                valueText = analogValue.ToString(CultureInfo.InvariantCulture);
            }
            string line = id.ToString("X8") + "=" + valueText;
            if (!string.IsNullOrWhiteSpace(priority))
            {
                line += ";" + priority.Trim();
            }
            return line;
        }

        #endregion

        #region Notification classes, BDT and devices

        /// <summary>
        /// A destination that notifies a device on every day and transition, all day long, with the
        /// first process identifier not used by the other destinations.
        /// </summary>
        public static BacNetDestination CreateDefaultBACDestination(List<BacNetDestination> destinations)
        {
            int processId = 0;
            while (destinations.Any(x => x.ProcessID == processId))
            {
                processId++;
            }
            DateTime today = DateTime.Today;
            return new BacNetDestination
            {
                Name = "Destination_" + destinations.Count,
                ValidDays = 0x7F,
                Transitions = 0x07,
                FromTime = today,
                ToTime = today.AddHours(23).AddMinutes(59).AddSeconds(59),
                RecipientID = destinations.Count,
                ProcessID = processId,
                IssueConfirmedNotifications = false,
                RecipientType = BacRecipientType.DEVICE,
                IsMSTP = false,
                RecipientAddressMSTP = 0,
                RecipientAddressIP = "192.168.1.1",
                RecipientAddressPort = 47808,
                RecipientMacAddress = new byte[0],
                RecipientOtherAddress = new byte[] { 0xFF },
                RecipientNetworkNumber = 0,
                RecipientInstance = 0,
                IsGlobalBroadcast = false,
                IsBroadcast = false
            };
        }

        /// <summary>
        /// Reads the BDT sub-node: 10 bytes a row (IP, port big-endian, mask). A row left all zero
        /// is a disabled one.
        /// </summary>
        public static List<BacBDTObject> ExtractBDTInfoFromXBL(byte[] rawContent)
        {
            const int entryLength = 10;
            List<BacBDTObject> table = new List<BacBDTObject>();
            if (rawContent == null)
            {
                return table;
            }
            for (int offset = 0; offset + entryLength <= rawContent.Length; offset += entryLength)
            {
                byte[] ip = new byte[4];
                byte[] mask = new byte[4];
                Buffer.BlockCopy(rawContent, offset, ip, 0, 4);
                int port = (rawContent[offset + 4] << 8) | rawContent[offset + 5];
                Buffer.BlockCopy(rawContent, offset + 6, mask, 0, 4);
                bool empty = true;
                for (int i = offset; i < offset + entryLength; i++)
                {
                    if (rawContent[i] != 0)
                    {
                        empty = false;
                    }
                }
                table.Add(new BacBDTObject
                {
                    Enabled = !empty,
                    Ip = new IPAddress(ip).ToString(),
                    Port = port.ToString(),
                    Mask = new IPAddress(mask).ToString(),
                    Description = "",
                    FixedIp = false
                });
            }
            return table;
        }

        /// <summary>
        /// A new enabled device polled by present value, named "Device N" with the first number no
        /// device in the list uses.
        /// </summary>
        public static BACnetDevice CreateDefaultDevice(List<BACnetDevice> devices)
        {
            List<BACnetDevice> existing = devices ?? new List<BACnetDevice>();
            int number = existing.Count;
            while (existing.Any(x => x.Name == "Device " + number))
            {
                number++;
            }
            return new BACnetDevice
            {
                Index = existing.Count,
                Name = "Device " + number,
                Enabled = true,
                ReadType = BacDeviceReadType.POLLING,
                WritePriority = 16,
                LifeTimeCOV = 300,
                KeepAliveCOV = 1,
                TimeInterFrame = 0,
                ReadProperty = BacProperty.PRESENT_VALUE,
                EnableRDPVSpec = false,
                RecipientType = BacRecipientType.DEVICE,
                RecipientNetworkNumber = 0,
                RecipientAddressIP = "192.168.1.1",
                RecipientAddressPort = 47808,
                RecipientAddressMSTP = 0,
                RecipientInstance = 0,
                RecipientOtherAddress = new byte[] { 0xFF },
                IndexFirst = -1,
                IndexLast = -1,
                ErrExternalID = -1
            };
        }

        /// <summary>
        /// A scanned device is the same one when it has the same instance, MAC address and network.
        /// </summary>
        public static bool IsDeviceContained(List<BACnetScannedDevice> devices, BACnetScannedDevice device)
        {
            return devices.Any(x => x.DevInstance == device.DevInstance && x.MacAddress == device.MacAddress && x.NetNumber == device.NetNumber);
        }

        /// <summary>
        /// The scanned name when no device uses it, otherwise the name followed by "_1", "_2" ...
        /// </summary>
        public static string GetFirstFreeScannedDeviceName(string name, List<BACnetDevice> devices)
        {
            string freeName = name;
            int i = 1;
            while (devices.Any(x => x.Name == freeName))
            {
                freeName = name + "_" + i;
                i++;
            }
            return freeName;
        }

        /// <summary>
        /// The scan settings the advanced discovery window starts with.
        /// </summary>
        public static BacNetExplorerConfig InitDefaultExplorerConfig()
        {
            return new BacNetExplorerConfig
            {
                Mode = BacnetExplorerMode.IP,
                IpStartInstance = 0,
                IpEndInstance = MAX_BACINSTANCE,
                IpStep = 65536,
                IpTout = 200,
                IpIterations = 3,
                IpScanMSTPSlaves = false,
                IpMSTPnetNumber = 0,
                IpSlavesStartMAC = 128,
                IpSlavesEndMAC = 254,
                IpSlavesTout = 400,
                MstpStartInstance = 0,
                MstpEndInstance = MAX_BACINSTANCE,
                MstpStep = 65536,
                MstpTout = 400,
                MstpIterations = 3,
                MstpEnableSlaves = false,
                MstpSlavesStartMAC = 128,
                MstpSlavesEndMAC = 254,
                MstpSlavesTout = 400
            };
        }

        public static string GetExplorerModeString(BacnetExplorerMode mode)
        {
            switch (mode)
            {
                case BacnetExplorerMode.IP:
                    return "BACnet/IP";
                case BacnetExplorerMode.MSTP:
                    return "BACnet MS/TP";
                default:
                    return "-";
            }
        }

        #endregion

        #region V4 projects

        /// <summary>
        /// A V4 type cell is "number-name" (for example "0-AI"); anything else is UNKNOWN.
        /// </summary>
        public static BacnetType ParseBacTypeFromV4(string typeText)
        {
            return ParseBacType(typeText);
        }

        /// <summary>
        /// An empty or non-numeric V4 instance cell means the instance was not set (-1).
        /// </summary>
        public static int ParseBACInstanceFromV4(string instanceText)
        {
            if (int.TryParse((instanceText ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int instance))
            {
                return instance;
            }
            return -1;
        }

        /// <summary>
        /// A V4 units cell is "number-name" or a number; an empty cell means no units (-1).
        /// </summary>
        public static int ParseBACUnitsFromV4(string unitsText)
        {
            string number = (unitsText ?? "").Split('-')[0].Trim();
            if (int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out int units))
            {
                return units;
            }
            return -1;
        }

        /// <summary>
        /// The V4 read mode is the number of the read type; an unknown one means polling.
        /// </summary>
        public static BacDeviceReadType ParseReadTypeV4(string readTypeText)
        {
            if (int.TryParse((readTypeText ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int readType)
                && Enum.IsDefined(typeof(BacDeviceReadType), readType))
            {
                return (BacDeviceReadType)readType;
            }
            return BacDeviceReadType.POLLING;
        }

        #endregion
    }
}
