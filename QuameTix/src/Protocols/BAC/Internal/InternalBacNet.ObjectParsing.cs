/*
 * Turns BACnet server object definitions from project XML, tab-separated signal exports and
 * protocol object lists into BACNetSrvObject entries in BacObjects, and fills the grid rows that
 * show them. The XML parsers also load the multistate, binary and MAP lookup tables, BDT entries,
 * notification classes, trend logs, calendars and schedules into the shared lists of this partial
 * class. ParseBACObjects reads MultiStateValues by LutIndex, so ParseMultiStateTables has to run
 * before it. Later, CreateStatesTable keeps only the lookup tables that enabled objects or error
 * signals use and renumbers their LutIndex values, and CreateAlarmFaultTables rebuilds the alarm
 * and fault text lists from the same objects.
 */
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MBUS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class InternalBacNet : InternalProtocol
    {
        /// <summary>
        /// Builds one object from loose values, fills in the fields the caller leaves out and
        /// appends it to BacObjects. The signal-file parsers below use it for each row they accept.
        /// The -1 defaults mean "choose automatically": bacInstance is handed to GetNextBACInstance
        /// along with the current BacObjects, and numOfStates is worked out from the type and the
        /// lookup table.
        /// </summary>
        public void CreateBacNetObject(string bacName, BacnetType type, bool active, int units, int stateIndex, int mapIndex, int ncIndex, int idxConfig, int idxExternal,
                                       bool isVirtual = false, bool isFixed = false, int bacInstance = -1, int numOfStates = -1, bool isGeneral = false, string description = "",
                                       int conversionID = -1, bool conversionInverted = false, int relinquishDef = -1)
        {
            BACNetSrvObject obj = new BACNetSrvObject();
            //Sets the data
            obj.ConfigID = (short)idxConfig;
            obj.ExternalID = (short)idxExternal;
            obj.TypeIndex = type;
            obj.Active = active;
            obj.BacUnits = JalvirixBACnet.GetUnitsFromIndex(units);
            // The instance is resolved before ObjectID and Prefix, and both of those are built
            // from it.
            obj.BacInstance = JalvirixBACnet.GetNextBACInstance(bacInstance, obj.TypeIndex, BacObjects);
            obj.ObjectID = JalvirixBACnet.GetObjectID(obj.TypeIndex, obj.BacInstance);
            obj.NcConfig = new NotificationClassConfig();
            obj.NcConfig.NotificationIndex = ncIndex;
            obj.LutIndex = stateIndex;
            // A state index equal to this constant is stored as -1, which the StatesCount logic
            // below reads as "no lookup table".
            if (obj.LutIndex == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
            {
                obj.LutIndex = -1;
            }
            obj.MapIndex = mapIndex;
            // Binary and multistate objects get a COV increment of -1. Every other type starts at
            // 0.
            if (JalvirixBACnet.ObjectIsBinary(obj) || JalvirixBACnet.ObjectIsMultistate(obj))
            {
                obj.Cov = -1;
            }
            else
            {
                obj.Cov = 0;
            }
            //Defining Relinquish default
            float relinquishIndex;
            // Outputs get a relinquish default of 1 if multistate and 0 otherwise. Non-outputs get
            // -1.
            if (JalvirixBACnet.ObjectIsOutput(obj))
            {
                if (JalvirixBACnet.ObjectIsMultistate(obj))
                {
                    relinquishIndex = 1;
                }
                else
                {
                    relinquishIndex = 0;
                }
            }
            else
            {
                relinquishIndex = -1;
            }
            // An explicit relinquishDef replaces the type-based value even for non-output objects.
            // Passing -1 keeps the computed one.
            if (relinquishDef != -1)
            {
                relinquishIndex = relinquishDef;
            }
            obj.RelinquishDefault = relinquishIndex;
            // Defining number of states
            if (numOfStates == -1 && JalvirixBACnet.ObjectIsMultistate(obj) && obj.LutIndex == -1)
            {
                obj.StatesCount = 65535;
            }
            else if (numOfStates == -1 && JalvirixBACnet.ObjectIsMultistate(obj) && MultiStateValues.Count > obj.LutIndex)
            {
                obj.StatesCount = MultiStateValues[obj.LutIndex].ElementsCount;
            }
            else if (JalvirixBACnet.ObjectIsBinary(obj))
            {
                obj.StatesCount = 2;
            }
            else
            {
                obj.StatesCount = numOfStates;
            }
            // Gives, for example, the type string followed by "_12_" for instance 12. The format
            // is the same one GetPrefixFromObject produces for XML-loaded objects.
            obj.Prefix = JalvirixBACnet.GetStringFromBacType(type) + "_" + obj.BacInstance + "_";
            // An empty name is replaced by a numbered placeholder built from the current object
            // count. With 3 objects already present, the new one is named "New Object_3".
            if (bacName == "")
            {
                obj.Name = "New Object_" + BacObjects.Count;
            }
            else
            {
                obj.Name = bacName;
            }
            obj.Description = description;
            // Filters always start empty. A conversion passed in becomes the single entry in
            // OperationIDs, and ConversionID itself is set to the marker constant.
            obj.FilterIDs = new List<ConversionId>();
            obj.OperationIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId conversionId = new ConversionId();
                conversionId.ConversionIndex = (short)conversionID;
                conversionId.IsInverted = conversionInverted;
                obj.OperationIDs.Add(conversionId);
            }
            obj.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
            obj.IsVirtual = isVirtual;
            obj.IsFixed = isFixed;
            obj.IsGeneral = isGeneral;
            BacObjects.Add(obj);
        }

        /// <summary>
        /// Keeps only the multistate and binary lookup tables that some enabled object or error
        /// signal actually uses. It then renumbers LutIndex on those objects so that each one
        /// points into a combined enabled-table numbering. Multistate tables come first, and binary
        /// tables follow them.
        /// </summary>
        internal void CreateStatesTable()
        {
            List<int> enabledStatesIndex = new List<int>();
            EnabledMultiStateValues = new List<MultiStatesConfigObject>();
            EnabledBinaryStateValues = new List<BinaryStatesConfigObject>();
            // Check for enabled objects
            for (int j = 0; j < MultiStateValues.Count; j++)
            {
                bool added = false;
                for (int i = 0; i < EnabledBacObjects.Count; i++)
                    if (JalvirixBACnet.ObjectIsMultistate(EnabledBacObjects[i]) && EnabledBacObjects[i].LutIndex == j)
                    {
                        enabledStatesIndex.Add(j);
                        added = true;
                        break;
                    }
                if (!added)
                {
                    for (int i = 0; i < ErrorSignals.Count; i++)
                        if (JalvirixBACnet.ObjectIsMultistate(ErrorSignals[i]) && ErrorSignals[i].LutIndex == j)
                        {
                            enabledStatesIndex.Add(j);
                            break;
                        }
                }
            }
            foreach (int stateValueIndex in enabledStatesIndex)
            {
                EnabledMultiStateValues.Add(MultiStateValues[stateValueIndex]);
            }
            //Fix the lutindexes in the Enabled objects
            for (int k = 0; k < EnabledBacObjects.Count; k++)
            {
                // Worked example: if only tables 1 and 3 are referenced, enabledStatesIndex is [1,
                // 3]. An object with LutIndex 3 then gets IndexOf(3) = 1, which is its position in
                // EnabledMultiStateValues.
                if (enabledStatesIndex.Contains(EnabledBacObjects[k].LutIndex))
                {
                    // The list entry is replaced by a new BACNetSrvObject built from it, and
                    // LutIndex is changed on that new object rather than through the existing
                    // reference.
                    BACNetSrvObject tempobj = new BACNetSrvObject(EnabledBacObjects[k]);
                    if (JalvirixBACnet.ObjectIsMultistate(tempobj))
                    {
                        // From here on, LutIndex on enabled multistate objects refers to
                        // EnabledMultiStateValues and no longer to MultiStateValues.
                        tempobj.LutIndex = enabledStatesIndex.IndexOf(EnabledBacObjects[k].LutIndex);
                        EnabledBacObjects[k] = tempobj;
                    }
                }
            }
            for (int k = 0; k < ErrorSignals.Count; k++)
            {
                if (enabledStatesIndex.Contains(ErrorSignals[k].LutIndex))
                {
                    BACNetSrvObject tempobj = new BACNetSrvObject(ErrorSignals[k]);
                    if (JalvirixBACnet.ObjectIsMultistate(tempobj))
                    {
                        tempobj.LutIndex = enabledStatesIndex.IndexOf(ErrorSignals[k].LutIndex);
                        ErrorSignals[k] = tempobj;
                    }
                }
            }
            //Binary
            enabledStatesIndex.Clear();
            // The count is captured before the binary pass because binary indices are shifted past
            // all enabled multistate tables.
            int nMultiStates = EnabledMultiStateValues.Count;
            for (int j = 0; j < BinaryStateValues.Count; j++)
            {
                bool added = false;
                for (int i = 0; i < EnabledBacObjects.Count; i++)
                    if (JalvirixBACnet.ObjectIsBinary(EnabledBacObjects[i]) && EnabledBacObjects[i].LutIndex == j)
                    {
                        enabledStatesIndex.Add(j);
                        added = true;
                        break;
                    }
                if (!added)
                {
                    for (int i = 0; i < ErrorSignals.Count; i++)
                        if (JalvirixBACnet.ObjectIsBinary(ErrorSignals[i]) && ErrorSignals[i].LutIndex == j)
                        {
                            enabledStatesIndex.Add(j);
                            break;
                        }
                }
            }
            foreach (int stateValueIndex in enabledStatesIndex)
            {
                EnabledBinaryStateValues.Add(BinaryStateValues[stateValueIndex]);
            }
            //Fix the lutindexes in the Enabled objects
            for (int k = 0; k < EnabledBacObjects.Count; k++)
            {
                // A multistate object whose renumbered index happens to match a binary table index
                // passes this Contains check, but the ObjectIsBinary test below leaves it
                // unchanged.
                if (enabledStatesIndex.Contains(EnabledBacObjects[k].LutIndex))
                {
                    BACNetSrvObject tempobj = new BACNetSrvObject(EnabledBacObjects[k]);
                    if (JalvirixBACnet.ObjectIsBinary(tempobj))
                    {
                        // Worked example: with 2 enabled multistate tables and binary tables 0 and
                        // 2 referenced, an object with LutIndex 2 gets IndexOf(2) + 2 = 3.
                        tempobj.LutIndex = enabledStatesIndex.IndexOf(EnabledBacObjects[k].LutIndex) + nMultiStates;
                        EnabledBacObjects[k] = tempobj;
                    }
                }
            }
            for (int k = 0; k < ErrorSignals.Count; k++)
            {
                if (enabledStatesIndex.Contains(ErrorSignals[k].LutIndex))
                {
                    BACNetSrvObject tempobj = new BACNetSrvObject(ErrorSignals[k]);
                    if (JalvirixBACnet.ObjectIsBinary(tempobj))
                    {
                        tempobj.LutIndex = enabledStatesIndex.IndexOf(ErrorSignals[k].LutIndex) + nMultiStates;
                        ErrorSignals[k] = tempobj;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds AlarmValues and FaultValues from scratch. Each multistate, non-output enabled
        /// object or error signal that has a notification class index other than -1 passes both
        /// lists to its NcConfig to update.
        /// </summary>
        internal void CreateAlarmFaultTables()
        {
            AlarmValues = new List<string>();
            FaultValues = new List<string>();
            for (int i = 0; i < EnabledBacObjects.Count; i++)
            {
                if (JalvirixBACnet.ObjectIsMultistate(EnabledBacObjects[i]) && !JalvirixBACnet.ObjectIsOutput(EnabledBacObjects[i]) &&
                    EnabledBacObjects[i].NcConfig.NotificationIndex != -1)
                {
                    EnabledBacObjects[i].NcConfig.UpdateAlarmValuesId(AlarmValues);
                    EnabledBacObjects[i].NcConfig.UpdateFaultValuesId(FaultValues);
                }
            }
            for (int i = 0; i < ErrorSignals.Count; i++)
            {
                if (JalvirixBACnet.ObjectIsMultistate(ErrorSignals[i]) && !JalvirixBACnet.ObjectIsOutput(ErrorSignals[i]) &&
                    ErrorSignals[i].NcConfig.NotificationIndex != -1)
                {
                    ErrorSignals[i].NcConfig.UpdateAlarmValuesId(AlarmValues);
                    ErrorSignals[i].NcConfig.UpdateFaultValuesId(FaultValues);
                }
            }
        }

        /// <summary>
        /// Empties BdtTable and adds one BacBDTObject for each BDTObject child of the given node.
        /// </summary>
        internal void ParseBDTTables(XmlNode auxNode)
        {
            BdtTable.Clear();
            XmlNodeList bdtElements = auxNode.SelectNodes("BDTObject");
            foreach (XmlNode auxNodeBDT in bdtElements)
            {
                BdtTable.Add(new BacBDTObject(auxNodeBDT));
            }
        }

        /// <summary>
        /// The list is cleared before the null check, so a missing node leaves MultiStateValues
        /// empty.
        /// </summary>
        internal void ParseMultiStateTables(XmlNode auxNode)
        {
            MultiStateValues.Clear();
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("LUT");
            foreach (XmlNode auxNodeState in ndList)
            {
                MultiStatesConfigObject newState = new MultiStatesConfigObject();
                // ElementsCount comes from the NumberOfElements attribute, separately from how
                // many State children are read. The two counts can differ.
                newState.ElementsCount = Convert.ToInt32(auxNodeState.Attributes["NumberOfElements"].Value);
                // Index keeps the file's id attribute. LutIndex lookups elsewhere use the position
                // in this list, not this id.
                newState.Index = Convert.ToInt32(auxNodeState.Attributes["id"].Value);
                newState.TextsList = new List<string>();
                foreach (XmlNode textNode in auxNodeState.SelectNodes("State"))
                {
                    string text = textNode.Attributes["Text"].Value;
                    newState.TextsList.Add(text);
                }
                MultiStateValues.Add(newState);
            }
        }

        /// <summary>
        /// Loads binary tables as id, active text and inactive text. A null node leaves the list
        /// empty, and a missing attribute makes the row throw.
        /// </summary>
        internal void ParseBinaryStateTables(XmlNode auxNode)
        {
            BinaryStateValues.Clear();
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("LUT");
            foreach (XmlNode auxNodeState in ndList)
            {
                BinaryStatesConfigObject newState = new BinaryStatesConfigObject();
                newState.Index = Convert.ToInt32(auxNodeState.Attributes["id"].Value);
                newState.ActiveText = auxNodeState.Attributes["ActiveText"].Value.ToString();
                newState.InactiveText = auxNodeState.Attributes["InactiveText"].Value.ToString();
                BinaryStateValues.Add(newState);
            }
        }

        /// <summary>
        /// Loads MAP tables. Each table's Index is its position in MapTables, not an attribute, and
        /// Name is always reset to empty.
        /// </summary>
        internal void ParseMAPStateTables(XmlNode auxNode)
        {
            MapTables.Clear();
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("LUT");
            foreach (XmlNode auxNodeState in ndList)
            {
                BACnetMAPState newState = new BACnetMAPState();
                newState.ElementsCount = Convert.ToInt32(auxNodeState.Attributes["NumberOfElements"].Value);
                newState.Index = MapTables.Count;
                // DefaultState is optional and falls back to 0.
                if (auxNodeState.Attributes["DefaultState"] != null)
                {
                    newState.DefaultState = Convert.ToInt32(auxNodeState.Attributes["DefaultState"].Value);
                }
                else
                {
                    newState.DefaultState = 0;
                }
                newState.Values = new List<int>();
                foreach (XmlNode textNode in auxNodeState.SelectNodes("State"))
                {
                    int value = Convert.ToInt32(textNode.Attributes["Value"].Value);
                    newState.Values.Add(value);
                }
                newState.Name = "";
                MapTables.Add(newState);
            }
        }

        /// <summary>
        /// Sends a signal export to the parser for the named external protocol. A name that is not
        /// listed adds nothing. The Modbus TCP parser is not reached from here.
        /// </summary>
        internal void ParseBACObjectsFromV4(string signalsFile, string externalName)
        {
            switch (externalName)
            {
                case "KNX":
                    ParseObjectsFromKNXProject(signalsFile);
                    break;

                case "Modbus":
                    ParseObjectsFromModbusRTUProject(signalsFile);
                    break;

                case "MBus":
                    ParseObjectsFromMBUSProject(signalsFile);
                    break;

                case "LON":
                    ParseObjectsFromLonProject(signalsFile);
                    break;
            }
        }

        /// <summary>
        /// Reads a tab-separated Modbus RTU export and skips the first five lines. The BACnet type
        /// is the number before the first dash in column 8, and an empty column 9 means the
        /// instance is chosen automatically.
        /// </summary>
        private void ParseObjectsFromModbusRTUProject(string signalsFile)
        {
            string[] verbosesignals = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 5; i < verbosesignals.Length; i++)
            {
                string[] line = verbosesignals[i].Split('\t');
                int bacType = Convert.ToInt32(line[8].Split('-')[0]);
                int bacInstance = -1;
                if (line[9] != "")
                {
                    bacInstance = Convert.ToInt32(line[9]);
                }
                // The object is active when the column selected by _COL_RELDEFAULT contains a "1"
                // anywhere in it.
                bool active = line[_COL_RELDEFAULT].Contains("1");
                // Rows whose column 2 starts with "0" become virtual, fixed error-signal objects.
                // Their config and external IDs both equal the current object count.
                if (line[2].StartsWith("0"))
                {
                    // Error Signal
                    CreateBacNetObject(line[7], (BacnetType)bacType, active, -1, 255, -1, -1, BacObjects.Count, BacObjects.Count, true, true, bacInstance);
                }
                else
                {
                    // Other rows take their IDs from column 0. A value of "10" gives config ID 8
                    // and external ID 9.
                    CreateBacNetObject(line[7], (BacnetType)bacType, active, -1, 255, -1, -1, Convert.ToInt32(line[0]) - 2, Convert.ToInt32(line[0]) - 1, false, false, bacInstance);
                }
            }
        }

        /// <summary>
        /// Reads a tab-separated M-Bus export and skips the first four lines. The M-Bus code in
        /// column 2 decides whether the object is virtual and whether it is general.
        /// </summary>
        private void ParseObjectsFromMBUSProject(string signalsFile)
        {
            string[] verbosesignals = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < verbosesignals.Length; i++)
            {
                string[] line = verbosesignals[i].Split('\t');
                MbusCode code = JalvirixMbus.GetMBUSCodeFromV4(Convert.ToInt32(line[2].Split('-')[0]));
                // Column 1 is stored one lower, so a device number of "0" gives -1. A
                // communication-error row with that value is marked general.
                int objectID = Convert.ToInt32(line[1]) - 1;
                BacnetType type = (BacnetType)Convert.ToInt32(line[5].Split('-')[0]);
                int bacInstance = JalvirixBACnet.ParseBACInstanceFromV4(line[6]);
                bool active = line[7].Contains("1");
                int bacUnits = JalvirixBACnet.ParseBACUnitsFromV4(line[8]);
                bool isVirtual = false;
                bool isGeneral = false;
                // Codes not listed here leave the object non-virtual and non-general.
                switch (code)
                {
                    case MbusCode.COMM_ERR:
                        isVirtual = true;
                        if (objectID == -1)
                        {
                            isGeneral = true;
                        }
                        break;

                    case MbusCode.FORCE_BUS_READ:
                    case MbusCode.CONT_POLLING:
                    case MbusCode.BUS_ACTIVITY:
                        isVirtual = true;
                        isGeneral = true;
                        break;

                    case MbusCode.DEV_FORCE_READ:
                    case MbusCode.DEV_STATUS:
                        isVirtual = true;
                        isGeneral = false;
                        break;

                    case MbusCode.MEASURE:
                        isVirtual = false;
                        isGeneral = false;
                        break;
                }

                // isVirtual is passed for isFixed too, so every virtual M-Bus object is also
                // fixed.
                CreateBacNetObject(line[4], type, active, bacUnits, 255, -1, -1, BacObjects.Count, BacObjects.Count,
                                    isVirtual, isVirtual, bacInstance, -1, isGeneral);
            }
        }

        /// <summary>
        /// Reads a tab-separated Modbus TCP export and skips the first five lines. It creates
        /// objects only for rows that pass the checks below, and its config and external IDs are
        /// the running object count.
        /// </summary>
        public void ParseObjectsFromModbusTCPProject(string signalsFile, List<MB.MbmTcpNode> tcpNodes = null)
        {
            string[] verbosesignals = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 5; i < verbosesignals.Length; i++)
            {
                string[] line = verbosesignals[i].Split('\t');
                bool errorSignalToProcess = false;
                int bacType = Convert.ToInt32(line[9].Split('-')[0]);
                int bacInstance = -1;
                if (line[_COL_RELDEFAULT] != "")
                {
                    bacInstance = Convert.ToInt32(line[_COL_RELDEFAULT]);
                }
                bool active = line[_COL_COVINCREMENT].Contains("1");
                int functionNumber = Convert.ToInt32(line[1]);

                // Check for invalid nodes
                if (tcpNodes != null && functionNumber - 1 >= tcpNodes.Count)
                {
                    errorSignalToProcess = true;
                }
                int nodeId = -1;
                // Column 2 must also parse as an integer, or the row is skipped.
                if (!Int32.TryParse(line[2], out nodeId) || (tcpNodes != null && (functionNumber - 1) >= tcpNodes.Count))
                {
                    errorSignalToProcess = true;
                }

                // Rows whose column 3 starts with "0" are skipped as well, so this parser never
                // creates error-signal objects.
                if (!line[3].StartsWith("0") && !errorSignalToProcess)
                {
                    CreateBacNetObject(line[8], (BacnetType)bacType, active, -1, 255, -1, -1, BacObjects.Count, BacObjects.Count, false, false, bacInstance);
                }
            }
        }

        /// <summary>
        /// Reads a tab-separated KNX export and skips the first four lines. Only rows whose column
        /// 1 starts with "1" become objects.
        /// </summary>
        private void ParseObjectsFromKNXProject(string signalsFile)
        {
            string[] verbosesignals = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < verbosesignals.Length; i++)
            {
                string[] verbosesignalLine = verbosesignals[i].Split('\t');
                if (verbosesignalLine[1].StartsWith("1"))
                {
                    // Type, instance and name come from the columns selected by these constants.
                    // An empty instance column means the instance is chosen automatically.
                    int bacType = Convert.ToInt32(verbosesignalLine[_COL_COVINCREMENT].Split('-')[0]);
                    int bacInstance = -1;
                    if (verbosesignalLine[MAX_TIMEVALUES] != "")
                    {
                        bacInstance = Convert.ToInt32(verbosesignalLine[MAX_TIMEVALUES]);
                    }
                    int units = -1;
                    // Units are read only when the row has more than 14 columns. Shorter rows pass
                    // -1.
                    if (verbosesignalLine.Length > 14)
                    {
                        units = JalvirixBACnet.ParseBACUnitsFromV4(verbosesignalLine[14]);
                    }
                    bool active = verbosesignalLine[13].Contains("1");
                    CreateBacNetObject(verbosesignalLine[_COL_RELDEFAULT], (BacnetType)bacType, active, units, 255, -1, -1,
                                        BacObjects.Count, BacObjects.Count, false, false, bacInstance);
                }
            }
        }

        /// <summary>
        /// Reads a tab-separated LON export and skips the first four lines. A node ID of -2 in
        /// column 2 drops the row.
        /// </summary>
        public void ParseObjectsFromLonProject(string signalsFile)
        {
            string[] verbosesignals = System.IO.File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < verbosesignals.Length; i++)
            {
                string[] line = verbosesignals[i].Split('\t');
                int bacType = Convert.ToInt32(line[14].Split('-')[0]);
                int bacInstance = Convert.ToInt32(line[15]);
                bool active = line[MAX_EXCEPTIONS].Contains("1");
                int nodeId = Convert.ToInt32(line[2]);
                string name = line[13];

                // The instance column is converted without an empty check, so it must hold a
                // number on every row, including rows that are later dropped.
                if (nodeId != -2)
                {
                    // A node ID of -1 creates a virtual, fixed BI named after the device number in
                    // column 1. Its instance is chosen automatically rather than read from column
                    // 15.
                    if (nodeId == -1)
                    {
                        // Communication error signal object
                        int deviceId = Convert.ToInt32(line[1]);
                        CreateBacNetObject("Comm Error Device " + deviceId, BacnetType.BI, active, -1, 255, -1, -1, BacObjects.Count, BacObjects.Count, true, true);
                    }
                    else
                    {
                        CreateBacNetObject(name, (BacnetType)bacType, active, -1, 255, -1, -1, BacObjects.Count, BacObjects.Count, false, false, bacInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds saved objects from XML elements and appends them to BacObjects. Every element
        /// except Description, NumOfStates and Virtual must be present, or the lookup returns null
        /// and the read throws.
        /// </summary>
        internal void ParseBACObjects(XmlNodeList _objects)
        {
            foreach (XmlNode auxNode in _objects)
            {
                BACNetSrvObject newObject = new BACNetSrvObject();
                newObject.Name = auxNode.SelectSingleNode("BACName").InnerText;
                if (auxNode.SelectSingleNode("Description") != null)
                {
                    newObject.Description = auxNode.SelectSingleNode("Description").InnerText.ToString();
                }
                else
                {
                    newObject.Description = "";
                }
                newObject.Active = Convert.ToBoolean(auxNode.SelectSingleNode("Active").InnerText);
                newObject.TypeIndex = (BacnetType)Convert.ToInt32(auxNode.SelectSingleNode("BACType").InnerText);
                newObject.BacInstance = Convert.ToInt32(auxNode.SelectSingleNode("BACInstance").InnerText);
                newObject.ObjectID = JalvirixBACnet.GetObjectID(newObject.TypeIndex, newObject.BacInstance);
                newObject.Polarity = Convert.ToBoolean(auxNode.SelectSingleNode("Polarity").InnerText);
                newObject.LutIndex = Convert.ToInt32(auxNode.SelectSingleNode("LUT").InnerText);
                newObject.MapIndex = Convert.ToInt32(auxNode.SelectSingleNode("MAP").InnerText);
                newObject.ConfigID = Convert.ToInt16(auxNode.SelectSingleNode("idxConfig").InnerText);
                newObject.ExternalID = Convert.ToInt16(auxNode.SelectSingleNode("idxExternal").InnerText);
                newObject.Prefix = GetPrefixFromObject(newObject);
                // LUT and MAP values equal to the marker constant become -1, which means "no
                // table".
                if (newObject.LutIndex == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                {
                    newObject.LutIndex = -1;
                }
                if (newObject.MapIndex == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                {
                    newObject.MapIndex = -1;
                }
                newObject.FilterIDs = JalvirixConversion.ParseConversionIDs(auxNode.SelectSingleNode("IdxFilters").InnerText);
                newObject.OperationIDs = JalvirixConversion.ParseConversionIDs(auxNode.SelectSingleNode("IdxOperations").InnerText);
                newObject.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                newObject.BacUnits = new BACUnits(auxNode.SelectSingleNode("Units"));
                // COV and Relinquish are read with the invariant culture, so the stored decimal
                // separator is always a dot, whatever the machine's locale.
                newObject.Cov = Convert.ToSingle(auxNode.SelectSingleNode("COV").InnerText, CultureInfo.InvariantCulture);
                newObject.RelinquishDefault = Convert.ToSingle(auxNode.SelectSingleNode("Relinquish").InnerText, CultureInfo.InvariantCulture);
                // Non-outputs always get -1. Outputs stored with -1 get 0 for binary or analog
                // types and 1 for multistate types. Any other stored value on an output is kept.
                if (!JalvirixBACnet.TypeIsOutput(newObject.TypeIndex))
                {
                    newObject.RelinquishDefault = -1;
                }
                else if (JalvirixBACnet.TypeIsOutput(newObject.TypeIndex) && (JalvirixBACnet.TypeIsBinary(newObject.TypeIndex) ||
                    JalvirixBACnet.TypeIsAnalog(newObject.TypeIndex)) && newObject.RelinquishDefault == -1)
                {
                    newObject.RelinquishDefault = 0;
                }
                else if (JalvirixBACnet.TypeIsOutput(newObject.TypeIndex) && JalvirixBACnet.TypeIsMultistate(newObject.TypeIndex) && newObject.RelinquishDefault == -1)
                {
                    newObject.RelinquishDefault = 1;
                }

                // Only analog types keep a COV increment. All other types are set to -1.
                if (!JalvirixBACnet.TypeIsAnalog(newObject.TypeIndex))
                {
                    newObject.Cov = -1;
                }
                // LutIndex indexes MultiStateValues directly, so the tables must already be
                // loaded. An index past the end throws.
                if (auxNode.SelectSingleNode("NumOfStates") != null)
                {
                    newObject.StatesCount = Convert.ToInt32(auxNode.SelectSingleNode("NumOfStates").InnerText);
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.LutIndex == -1)
                {
                    newObject.StatesCount = 65535;
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.LutIndex != -1)
                {
                    newObject.StatesCount = MultiStateValues[newObject.LutIndex].ElementsCount;
                }
                else
                {
                    newObject.StatesCount = -1;
                }
                // This second step overrides the first. Binary objects always get 2 and analog
                // objects always get -1, so a stored NumOfStates only matters for multistate
                // objects, and a stored -1 there becomes 65535.
                if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.StatesCount == -1)
                {
                    newObject.StatesCount = 65535;
                }
                else if (JalvirixBACnet.ObjectIsBinary(newObject))
                {
                    newObject.StatesCount = 2;
                }
                else if (JalvirixBACnet.ObjectIsAnalog(newObject))
                {
                    newObject.StatesCount = -1;
                }
                newObject.NcConfig = new NotificationClassConfig(auxNode.SelectSingleNode("NotificationClass"));
                // The Virtual element is optional. When it is present, both Status and Fixed
                // attributes are required, while General is optional and otherwise left unchanged.
                var virtualNode = auxNode.SelectSingleNode("Virtual");
                if (virtualNode != null)
                {
                    newObject.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                    newObject.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
                    if (virtualNode.Attributes["General"] != null)
                    {
                        newObject.IsGeneral = Convert.ToBoolean(virtualNode.Attributes["General"].Value);
                    }
                }
                else
                {
                    newObject.IsVirtual = false;
                    newObject.IsFixed = false;
                }
                BacObjects.Add(newObject);
            }
        }

        /// <summary>
        /// Adds one object for each KNX object, using the Modbus object at the same index to choose
        /// the BACnet type. It returns false on any exception, and objects added before the failure
        /// stay in BacObjects.
        /// </summary>
        public bool CreateDefaultBACnetObjects(List<KNX.KnxComObject> knxObjects, List<MbmObject> mBMObjects)
        {
            try
            {
                // mBMObjects must have at least as many entries as knxObjects. A shorter list
                // throws, and the method returns false.
                for (int i = 0; i < knxObjects.Count; i++)
                {
                    BACNetSrvObject auxObject = new BACNetSrvObject()
                    {
                        Active = knxObjects[i].Enabled,
                        Name = knxObjects[i].Description,
                        Description = ""
                    };
                    auxObject.NcConfig = new NotificationClassConfig();

                    // AVs
                    if ((mBMObjects[i].ReadFunc == ModbusFunction.READ_HOLD_REGS || mBMObjects[i].ReadFunc == ModbusFunction.READ_INPUT_REGS) &&
                        (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_REG || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_REGS))
                    {
                        // BVs
                        if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            auxObject.TypeIndex = BacnetType.BV;
                        }
                        else
                        {
                            auxObject.TypeIndex = BacnetType.AV;
                        }
                    }
                    else if (mBMObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION &&
                        (mBMObjects[i].ReadFunc == ModbusFunction.READ_COILS || mBMObjects[i].ReadFunc == ModbusFunction.READ_DISC_INPUTS)) // (AI / BI)
                    {
                        // Read as coil (BI)
                        auxObject.TypeIndex = BacnetType.BI;
                    }
                    else if (mBMObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION &&
                        (mBMObjects[i].ReadFunc == ModbusFunction.READ_HOLD_REGS || mBMObjects[i].ReadFunc == ModbusFunction.READ_INPUT_REGS))
                    {
                        if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            auxObject.TypeIndex = BacnetType.BI;
                        }
                        else
                        {
                            auxObject.TypeIndex = BacnetType.AI;
                        }
                    }
                    else if (mBMObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION &&
                        (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_COIL || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_COILS)) // (AO / BO)
                    {
                        // Write as coil (BO)
                        auxObject.TypeIndex = BacnetType.BO;
                    }
                    else if (mBMObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION &&
                        (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_REG || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_REGS))
                    {
                        // BO
                        if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            auxObject.TypeIndex = BacnetType.BO;
                        }
                        else
                        {
                            auxObject.TypeIndex = BacnetType.AO;
                        }
                    }
                    else if ((mBMObjects[i].ReadFunc == ModbusFunction.READ_COILS || mBMObjects[i].ReadFunc == ModbusFunction.READ_DISC_INPUTS) &&
                        (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_COIL || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_COILS)) // (AO / BO)
                    {
                        // Create a BV
                        auxObject.TypeIndex = BacnetType.BV;
                    }
                    // States count for the object
                    if (auxObject.IsAnalog())
                    {
                        auxObject.StatesCount = -1;
                    }
                    else if (auxObject.IsBinary())
                    {
                        auxObject.StatesCount = 2;
                    }
                    else
                    {
                        auxObject.StatesCount = 65535;
                    }
                    auxObject.LutIndex = -1;
                    BacObjects.Add(auxObject);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the same type, instance and separator prefix that CreateBacNetObject sets, for
        /// objects loaded from XML.
        /// </summary>
        public string GetPrefixFromObject(BACNetSrvObject newObject)
        {
            return JalvirixBACnet.GetStringFromBacType(newObject.TypeIndex) + "_" + newObject.BacInstance + "_";
        }

        /// <summary>
        /// Appends one entry per NotificationClassObject child. NcList is not cleared first, so
        /// calling this again adds duplicates.
        /// </summary>
        internal void ParseNotificationClasses(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("NotificationClassObject");
            foreach (XmlNode auxNodeNC in ndList)
            {
                NcList.Add(new NotificationClassObject(auxNodeNC));
            }
        }

        /// <summary>
        /// Appends trend logs without clearing TrendLogs first. A null node adds nothing.
        /// </summary>
        internal void ParseBACTrendLogs(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("TrendLogObject");
            foreach (XmlNode auxNodeState in ndList)
            {
                TrendLogs.Add(new BacTrendLog(auxNodeState));
            }
        }

        /// <summary>
        /// Splits on the separator and converts each piece. For example, "3;7;12" with ';' gives
        /// [3, 7, 12], and an empty string gives an empty list. An empty or non-numeric piece, such
        /// as the middle one in "1;;2", makes Convert.ToInt32 throw.
        /// </summary>
        public List<int> GetIntListFromString(string innerText, char separator)
        {
            List<int> lIntList = new List<int>();
            if (innerText == "")
            {
                return lIntList;
            }
            string[] strList = innerText.Split(separator);
            foreach (string str in strList)
            {
                lIntList.Add(Convert.ToInt32(str));
            }
            return lIntList;
        }

        /// <summary>
        /// Appends calendars without clearing Calendars first. A null node adds nothing.
        /// </summary>
        internal void ParseBACCalendars(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("BACnetCalendarObject");
            foreach (XmlNode auxNodeState in ndList)
            {
                Calendars.Add(new BACCalendar(auxNodeState));
            }
        }

        /// <summary>
        /// Appends schedules without clearing Schedules first. A null node adds nothing.
        /// </summary>
        internal void ParseBACSchedulers(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            XmlNodeList ndList = auxNode.SelectNodes("BACnetSchedulerObject");
            foreach (XmlNode auxNodeState in ndList)
            {
                Schedules.Add(new BacSchedule(auxNodeState));
            }
        }

        /// <summary>
        /// Appends cells to the row in a fixed order, which has to match the grid's column order.
        /// The notification class and state text cells take the index i, while the others take the
        /// object itself.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i, List<BacnetType> types = null, bool forceInstance = false, bool forceType = false, string forcedName = "")
        {
            PopulateCellConfigID(BacObjects[i], row);
            PopulateCellEnabled(BacObjects[i], row);
            PopulateCellDescription(BacObjects[i], row, MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED);
            PopulateCellBACName(BacObjects[i], row, forcedName);
            PopulateCellBACType(BacObjects[i], row, forceType, types);
            PopulateCellBACInstance(BacObjects[i], row, forceInstance);
            PopulateCellUnits(BacObjects[i], row);
            PopulateCellNC(i, row);
            PopulateCellStateText(i, row);
            PopulateCellNumberOfStates(BacObjects[i], row);
            PopulateCellRelinquishDefault(BacObjects[i], row);
            PopulateCellCOVIncrement(BacObjects[i], row);
        }

        void PopulateCellConfigID(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewTextBoxCell cellIDConfig = new DataGridViewTextBoxCell();
            // The config ID is shown one-based, so a ConfigID of 0 is displayed as "1".
            cellIDConfig.Value = (bacObject.ConfigID + 1).ToString();
            cellIDConfig.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellIDConfig);
            // The cell is made read-only after it has been added to the row.
            cellIDConfig.ReadOnly = true;
        }
    }
}
