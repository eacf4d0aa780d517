/*
 * Reads and writes the BACnet settings of an InternalBacNet instance as XML, checks edits made in
 * its object grid, and copies edits from Windows Forms controls back into its properties.
 * ParseProtocolXML and GetXMLProtocol mirror each other. Each element name that GetXMLProtocol
 * writes (DevName, BACnetIP, BACnetMSTP, the state-text tables, notification classes, calendars,
 * schedulers, trend logs and BACnetObject entries) is the name ParseProtocolXML looks up, so
 * renaming one side means renaming the other. CheckAllowedValue uses GetIndexFromString to turn
 * combo texts such as "3:Heat" into table indexes and compares them with the binary and multistate
 * tables the class holds. UpdateInfoInternal picks a property by the sender control's Name and
 * reports changes through its ref flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System.Xml;
using QuameTix.Protocols.BAC.External;
using System.Windows.Forms;
using QuameTix.Common_classes;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class InternalBacNet : InternalProtocol
    {
        /// <summary>
        /// Parses values from XML.
        /// </summary>
        /// <param name="node">Protocol internal xml node</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            //BACnet Config
            DeviceName = node.SelectSingleNode("DevName").InnerText;
            // Convert.ToBoolean accepts only "True" or "False" in any letter case, which is what
            // bool.ToString writes in GetXMLProtocol. Other text throws FormatException. A missing
            // element makes SelectSingleNode return null, so the InnerText access throws.
            Media = Convert.ToBoolean(node.SelectSingleNode("Media").InnerText);
            AutoBacName = Convert.ToBoolean(node.SelectSingleNode("AutoBacName").InnerText);
            Password = node.SelectSingleNode("Password").InnerText;
            // NoPassword comes from the Disabled attribute on the Password element rather than
            // from its own element, matching the SetAttribute call in GetXMLProtocol; false is
            // passed as the fallback.
            NoPassword = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(node.SelectSingleNode("Password"), "Disabled", false));
            DeviceInstance = Convert.ToInt32(node.SelectSingleNode("DevInstance").InnerText);
            // InstanceMode is stored as the enum's integer text and cast back. A number with no
            // matching enum member is still cast without error.
            InstanceMode = (BacInstanceMode)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node,"InstanceMode", "0"));
            // These two description flags are read with a "False" fallback, unlike the required
            // config elements above them.
            IncludeBACDescription = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "IncludeBACDescription", "False"));
            HasExtendedBACDescription = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "HasExtendedBACDescription", "False"));
            // The IP settings are read relative to this BACnetIP child. If the child is missing,
            // the UDPPort lookup below fails on a null node.
            XmlNode bacnIpNode = node.SelectSingleNode("BACnetIP");
            //BACnet IP
            UdpPort = Convert.ToUInt16(bacnIpNode.SelectSingleNode("UDPPort").InnerText);
            IsForeignDevice = Convert.ToBoolean(bacnIpNode.SelectSingleNode("ForeignDevice").InnerText);
            BbmdIP = bacnIpNode.SelectSingleNode("BBMDIP").InnerText;
            // RegistrationTTL is an Int16, so a stored value above 32767 throws OverflowException
            // here.
            RegistrationTTL = Convert.ToInt16(bacnIpNode.SelectSingleNode("RegistrationTTL").InnerText);
            IsBBMD = Convert.ToBoolean(bacnIpNode.SelectSingleNode("BBMD").InnerText);
            XmlNode bdtNode = bacnIpNode.SelectSingleNode("BDTTables");
            //BDT Table
            ParseBDTTables(bdtNode);
            // The temperature sensor element is looked up on the protocol node itself, not inside
            // BACnetIP, which matches where GetXMLProtocol appends TempSensorConfig.ToXML.
            TempSensorConfig = new Common_classes.Functionallity.Specific.TempSensor(node.SelectSingleNode("TemperatureSensor"));
            //BACnetMSTP
            XmlNode bacnMstpNode = node.SelectSingleNode("BACnetMSTP");
            // MaxMasters, MaxInfoFrames and Baudrate are Int16 values, while MACAddress is read as
            // Int32.
            MaxMasters = Convert.ToInt16(bacnMstpNode.SelectSingleNode("MaxMasters").InnerText);
            MaxInfoFrames = Convert.ToInt16(bacnMstpNode.SelectSingleNode("MaxInfoFrames").InnerText);
            MacAddress = Convert.ToInt32(bacnMstpNode.SelectSingleNode("MACAddress").InnerText);
            // Baudrate holds whatever number is stored. UpdateInfoInternal fills it from the
            // baud-rate combo's SelectedIndex, so it is a list position rather than a bit rate.
            Baudrate = Convert.ToInt16(bacnMstpNode.SelectSingleNode("Baudrate").InnerText);
            // GetXMLProtocol writes the timeouts inside BACnetMSTP; older files without them
            // take 60.
            PfmTimeout = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(bacnMstpNode, "PfmTimeout", "60"));
            TpTimeout = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(bacnMstpNode, "TpTimeout", "60"));
            //MULTISTATE TABLES
            XmlNode multiStatesNode = node.SelectSingleNode("MultiStateTextTables");
            // Each table is read from its container element. These are the containers
            // GetXMLProtocol writes as MultiStateTextTables, BinaryStateTextTables and
            // MAPConfiguration.
            ParseMultiStateTables(multiStatesNode);
            //BINARY STATE TABLES
            XmlNode binaryStatesNode = node.SelectSingleNode("BinaryStateTextTables");
            ParseBinaryStateTables(binaryStatesNode);
            //MAP CONFIGURATION
            XmlNode mapsNode = node.SelectSingleNode("MAPConfiguration");
            // The MAP tables are stored as LUT elements carrying id, NumberOfElements and
            // DefaultState attributes, as CreateMAPLUTNode writes them.
            ParseMAPStateTables(mapsNode);
            //NOTIFICATION CLASSES
            XmlNode ncNode = node.SelectSingleNode("NotificationClasses");
            ParseNotificationClasses(ncNode);
            //CALENDARS
            XmlNode calendarNode = node.SelectSingleNode("BACnetCalendars");
            // Every section is found by element name, so the order GetXMLProtocol writes them in
            // (trend logs before schedulers) does not have to match the order they are read here.
            ParseBACCalendars(calendarNode);
            //SCHEDULERS
            XmlNode schedulerNode = node.SelectSingleNode("BACnetSchedulers");
            ParseBACSchedulers(schedulerNode);
            //TRENDLOGS
            XmlNode trendLogs = node.SelectSingleNode("BACnetTrendLogs");
            ParseBACTrendLogs(trendLogs);
            //BACNET OBJECTS
            XmlNodeList objectsList = node.SelectNodes("BACnetObject");
            ParseBACObjects(objectsList);
        }

        /// <summary>
        /// Checks if the value sets on a certain DGV cell is compatible.
        /// </summary>
        /// <param name="columnIndex">Column index</param>
        /// <param name="rowIndex">Row index</param>
        /// <param name="value">Value</param>
        /// <returns>Error type if any</returns>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out String errorMessage, out RowValidation error, List<object> args = null)
        {
            // Several failure paths below set only error and return false, so errorMessage can
            // stay empty on failure. Callers should check the return value and error rather than
            // the message.
            errorMessage = "";
            BACNetSrvObject currentBacObject = null;
            // A rowIndex of -1 or one past the list means the row has no stored object yet. The
            // checks further down then build a throwaway object from bacType instead.
            if (rowIndex != -1 && rowIndex < BacObjects.Count)
            {
                currentBacObject = BacObjects[rowIndex];
            }
            // args[0], when present, is unboxed as the row's BacnetType. With no args, or an empty
            // list, bacType is null and the type-dependent checks are skipped.
            BacnetType? bacType = ((args != null) && (args.Count > 0)) ? (BacnetType?)args[0] : null;
            bool bResult;
            uint uIntResult;

            switch (columnIndex)
            {
                // These columns accept any value and fall through to the OK result at the end.
                case _COL_CONFIGID:
                case _COL_DESCRIPTION:
                case _COL_NC:
                    break;

                //ENABLED
                case _COL_ENABLED:
                    // The value may arrive as a string or a bool; any other type or unparsable
                    // text fails.
                    if (!TypeUtils.CheckBoolean(value, out bResult, new List<System.Type>() { typeof(string), typeof(bool) }))
                    {
                        errorMessage = Resources.error_colEnabled;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                //BAC NAME
                case _COL_BACNAME:
                    // The limit applies to the encoded byte length, not the character count, so
                    // multibyte characters use up the limit faster. Failure is a warning with
                    // options, but the method still returns false.
                    if (!TypeUtils.CheckByteLength((string)value, MAX_BACNAME_LENGTH))
                    {
                        errorMessage = String.Format(QuameTix.Properties.Resources.message_BACnetNameExceeds64char, MAX_BACNAME_LENGTH);
                        error = RowValidation.WARNING_WITH_OPTIONS;
                        return false;
                    }
                    break;

                //BACnet TYPE
                case _COL_BACTYPE:
                    // The type text is validated only when the caller passes an args list, so with
                    // null args any text passes. The parsed type is appended to the caller's list,
                    // which is how it is handed back.
                    if (args != null)
                    {
                        if (!JalvirixBACnet.ValidTypeFromString((string)value, out bacType))
                        {
                            errorMessage = Resources.error_colBacType;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        else
                        {
                            args.Add(bacType);
                        }
                    }
                    break;

                //BACnet INSTANCE
                case _COL_BACID:
                    // The instance must be plain integer text from 0 to 4194302. 4194303, the
                    // largest 22-bit value, is excluded.
                    if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUInt32((string)value, out uIntResult, UInt32.MinValue, 4194302))
                    {
                        errorMessage = External.Resources.col_error_BACInstance;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                //BACnet UNITS
                case _COL_UNITS:
                    // Units text is accepted unless the lookup resolves it to a description of
                    // "unknown".
                    if (JalvirixBACnet.GetUnitsFromFullString(value.ToString()).Description == "unknown")
                    {
                        errorMessage = Resources.error_colBacUnits;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                //TEXT
                case _COL_MAPVALUE:
                    // GetIndexFromString maps "-" to -1, so "-" (no mapping) is accepted at once.
                    // Any other text that fails to parse also yields -1 and ends as a
                    // compatibility error.
                    short indexValue = GetIndexFromString((string)value);
                    if (indexValue == -1 && (string)value == "-")
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        //VALUES ARE INTEGERS
                        if (indexValue != -1)
                        {
                            //PROTOCOL AND BAC TYPES ARE NOT NULL
                            if (args != null && bacType != null)
                            {
                                //BACNET VS JALVIRIX COMPATIBILITY
                                switch (bacType)
                                {
                                    //ANALOGS
                                    case BacnetType.AI:
                                    // Analog types never take a state-text mapping, so any index
                                    // is rejected.
                                    case BacnetType.AO:
                                    case BacnetType.AV:
                                        error = RowValidation.ERROR_FORMAT;
                                        return false;
                                    //BINARIES                                        
                                    case BacnetType.BI:
                                    case BacnetType.BO:
                                    case BacnetType.BV:
                                        // For example, with two binary tables "1:Door" passes and
                                        // "2:Door" reaches the compatibility error below.
                                        if (indexValue < BinaryStateValues.Count)
                                        {
                                            error = RowValidation.OK;
                                            return true;
                                        }
                                        break;
                                    //MULTISTATES
                                    case BacnetType.MI:
                                    case BacnetType.MO:
                                    case BacnetType.MV:
                                        if (indexValue < MultiStateValues.Count)
                                        {
                                            error = RowValidation.OK;
                                            return true;
                                        }
                                        break;
                                }
                                // Reached by any other object type, or by a binary or multistate
                                // index past the end of its table.
                                error = RowValidation.ERROR_COMPATIBILITY;
                                return false;
                            }
                        }
                        else
                        {
                            error = RowValidation.ERROR_COMPATIBILITY;
                            return false;
                        }
                    }
                    break;

                //NUMERIC STATES
                case _COL_NUMSTATES:
                    uint numStatesvalue;
                    // Text must be integer format and, as the helper's name suggests, a number
                    // from 0 to 65535 or a dash.
                    if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUIntAndDash((string)value, out numStatesvalue, 0, 65535))
                    {
                        errorMessage = Resources.error_colNumStates;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    // An existing row is checked against its own object. The else branch runs only
                    // when there is no stored object, building a temporary one from the passed
                    // type.
                    if (currentBacObject != null && !currentBacObject.IsValidNumOfstates((string)value))
                    {
                        errorMessage = Resources.error_colNumStates;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    else if (bacType != null)
                    {
                        // This temporary object exists only for the check and is not added to
                        // BacObjects. LutIndex -1 marks it as having no state table.
                        currentBacObject = new BACNetSrvObject();
                        currentBacObject.TypeIndex = (BacnetType)bacType;
                        currentBacObject.LutIndex = -1;
                        if (!currentBacObject.IsValidNumOfstates((string)value))
                        {
                            errorMessage = Resources.error_colNumStates;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                    }

                    break;

                //RELINQUISH DEFAULT
                case _COL_RELDEFAULT:
                    float relinquishDef;
                    // The same two-stage check as the number of states: a format and range test
                    // first, then validation by the row's object or by a temporary object of the
                    // passed type.
                    if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckFloatAndDash((string)value, out relinquishDef, float.MinValue, float.MaxValue))
                    {
                        errorMessage = Resources.error_colRD;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    if (currentBacObject != null && !currentBacObject.IsValidRelinquishDef((string)value))
                    {
                        errorMessage = Resources.error_colRD;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    else if (bacType != null)
                    {
                        currentBacObject = new BACNetSrvObject();
                        currentBacObject.TypeIndex = (BacnetType)bacType;
                        if (!currentBacObject.IsValidRelinquishDef((string)value))
                        {
                            errorMessage = Resources.error_colRD;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                    }
                    break;

                //COVINCREMENT
                case _COL_COVINCREMENT:
                    float cov;
                    // COV text must pass the float format check, then the object-level COV rule
                    // for the row's type.
                    if (!TypeUtils.CheckFloatFormat((string)value) || !TypeUtils.CheckFloatAndDash((string)value, out cov, float.MinValue, float.MaxValue))
                    {
                        errorMessage = Resources.error_colCOV;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    if (currentBacObject != null && !currentBacObject.IsValidCov((string)value))
                    {
                        errorMessage = Resources.error_colCOV;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    else if (bacType != null)
                    {
                        currentBacObject = new BACNetSrvObject();
                        currentBacObject.TypeIndex = (BacnetType)bacType;
                        if (!currentBacObject.IsValidCov((string)value))
                        {
                            errorMessage = Resources.error_colCOV;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                    }
                    break;

                // Any column index not handled above is reported as a format error.
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }

            error = RowValidation.OK;
            return true;
        }

        /// <summary>
        /// Returns false when two enabled objects share an ExternalID other than -1, or when any
        /// writable enabled object has ExternalID -1. For IDs {5, 5, -1, -1}, the extras after each
        /// group's first are [5, -1]; 5 is not -1, so the result is false. For {-1, -1, 3}, the
        /// only extra is -1, which passes the duplicate check.
        /// </summary>
        internal bool CheckEnabledObjectsCollection()
        {
            //UNIQUE EXTERNAL ID CHECK
            if (EnabledBacObjects.Any())
            {
                List<BACNetSrvObject> dupliEnabled = EnabledBacObjects.GroupBy(x => x.ExternalID)
                                         .SelectMany(grp => grp.Skip(1))
                                         .ToList();
                if (dupliEnabled.Any(x => x.ExternalID != -1))
                {
                    //COLLECTION ERROR, DUPLICATED IN ENABLED OBJECTS LIST
                    return false;
                }
            }
            //ENABLED OBJECTS IN BACNET UCM MODE CHECK
            if (EnabledBacObjects.Any(x => x.IsWritable && x.ExternalID == -1))
            {
                //COLLECTION ERROR, UCMEXTERNAL OBJECT ID IS ZERO
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the multistate/binary state index of the combobox string
        /// </summary>
        /// <param name="s">Combobox string</param>
        /// <returns>State index</returns>
        public static short GetIndexFromString(string s)
        {
            // Parses the text before the first colon as Int16, so "3:Heat" gives 3. Null,
            // non-numeric or out-of-range text is caught, logged and returned as -1. That is the
            // same value "-" returns, so callers cannot tell an error from "no mapping".
            try
            {
                if (s == "-")
                {
                    return -1;
                }
                else
                {
                    return Convert.ToInt16(s.Split(':')[0]);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetIndexFromString: " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Creates the internal XML node
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="xDoc">Xml document</param>
        /// <returns>Xml node</returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            //BACnet Config
            XmlElement innerNode = xDoc.CreateElement("DevName");
            // Children are appended to the caller's node, and that same node is returned. The
            // element names must stay in step with the lookups in ParseProtocolXML.
            innerNode.InnerText = DeviceName;
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Media");
            innerNode.InnerText = Media.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("AutoBacName");
            innerNode.InnerText = AutoBacName.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Password");
            innerNode.InnerText = Password;
            // NoPassword is kept as an attribute on the Password element, not a separate element.
            innerNode.SetAttribute("Disabled", NoPassword.ToString());
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("DevInstance");
            innerNode.InnerText = DeviceInstance.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("InstanceMode");
            // The enum is written as its integer value, which ParseProtocolXML casts back.
            innerNode.InnerText = ((int)InstanceMode).ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("IncludeBACDescription");
            innerNode.InnerText = IncludeBACDescription.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("HasExtendedBACDescription");
            innerNode.InnerText = HasExtendedBACDescription.ToString();
            node.AppendChild(innerNode);
            // The temperature sensor element is appended at the top level, between the device
            // settings and the BACnetIP block.
            node.AppendChild(TempSensorConfig.ToXML(xDoc));

            //BACnet IP
            XmlElement bacnIPNode = xDoc.CreateElement("BACnetIP");
            XmlElement bacnIPInnerNode = xDoc.CreateElement("UDPPort");
            bacnIPInnerNode.InnerText = UdpPort.ToString();
            bacnIPNode.AppendChild(bacnIPInnerNode);
            bacnIPInnerNode = xDoc.CreateElement("ForeignDevice");
            bacnIPInnerNode.InnerText = IsForeignDevice.ToString();
            bacnIPNode.AppendChild(bacnIPInnerNode);
            bacnIPInnerNode = xDoc.CreateElement("BBMDIP");
            bacnIPInnerNode.InnerText = BbmdIP;
            bacnIPNode.AppendChild(bacnIPInnerNode);
            bacnIPInnerNode = xDoc.CreateElement("RegistrationTTL");
            bacnIPInnerNode.InnerText = RegistrationTTL.ToString();
            bacnIPNode.AppendChild(bacnIPInnerNode);
            bacnIPInnerNode = xDoc.CreateElement("BBMD");
            bacnIPInnerNode.InnerText = IsBBMD.ToString();
            bacnIPNode.AppendChild(bacnIPInnerNode);
            // BDTTables is nested inside BACnetIP, which is where ParseProtocolXML looks for it.
            bacnIPInnerNode = xDoc.CreateElement("BDTTables");
            //BDT TABLE
            foreach (BacBDTObject bdtObj in BdtTable)
            {
                bacnIPInnerNode.AppendChild(bdtObj.ToXml(xDoc));
            }
            bacnIPNode.AppendChild(bacnIPInnerNode);
            node.AppendChild(bacnIPNode);
            //BACnetMSTP
            XmlElement bacnMSTPNode = xDoc.CreateElement("BACnetMSTP");
            XmlElement bacnMSTPInnerNode = xDoc.CreateElement("MaxMasters");
            bacnMSTPInnerNode.InnerText = MaxMasters.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            bacnMSTPInnerNode = xDoc.CreateElement("MaxInfoFrames");
            bacnMSTPInnerNode.InnerText = MaxInfoFrames.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            bacnMSTPInnerNode = xDoc.CreateElement("MACAddress");
            bacnMSTPInnerNode.InnerText = MacAddress.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            bacnMSTPInnerNode = xDoc.CreateElement("Baudrate");
            bacnMSTPInnerNode.InnerText = Baudrate.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            // Both timeouts are written inside BACnetMSTP, so the file always carries them from
            // here on.
            bacnMSTPInnerNode = xDoc.CreateElement("PfmTimeout");
            bacnMSTPInnerNode.InnerText = PfmTimeout.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            bacnMSTPInnerNode = xDoc.CreateElement("TpTimeout");
            bacnMSTPInnerNode.InnerText = TpTimeout.ToString();
            bacnMSTPNode.AppendChild(bacnMSTPInnerNode);
            node.AppendChild(bacnMSTPNode);
            //MULTISTATES LUTS
            XmlElement multiStateNode = xDoc.CreateElement("MultiStateTextTables");
            // Each LUT element carries its own id from the table's Index attribute, so the list
            // position is not what identifies a table in the file.
            for (int i = 0; i < MultiStateValues.Count; i++)
            {
                XmlElement LUTNode = CreateMultiStateLUTNode(MultiStateValues[i], xDoc);
                multiStateNode.AppendChild(LUTNode);
            }
            node.AppendChild(multiStateNode);
            //BINARYSTATES LUTS
            XmlElement binaryStateNode = xDoc.CreateElement("BinaryStateTextTables");
            for (int i = 0; i < BinaryStateValues.Count; i++)
            {
                XmlElement LUTNode = CreateBinaryLUTNode(BinaryStateValues[i], xDoc);
                binaryStateNode.AppendChild(LUTNode);
            }
            node.AppendChild(binaryStateNode);
            //MAP LUTS
            XmlElement mapStateNode = xDoc.CreateElement("MAPConfiguration");
            for (int i = 0; i < MapTables.Count; i++)
            {
                XmlElement LUTNode = CreateMAPLUTNode(MapTables[i], xDoc);
                mapStateNode.AppendChild(LUTNode);
            }
            node.AppendChild(mapStateNode);

            //NOTIFICATION CLASSES
            XmlElement notificationClasses = xDoc.CreateElement("NotificationClasses");
            // Each notification class serialises itself through its own ToXml.
            for (int i = 0; i < NcList.Count; i++)
            {
                notificationClasses.AppendChild(NcList[i].ToXml(xDoc));
            }
            node.AppendChild(notificationClasses);
            //BAC CALENDAR
            XmlElement bacCalendars = xDoc.CreateElement("BACnetCalendars");
            foreach (BACCalendar calendar in Calendars)
            {
                bacCalendars.AppendChild(calendar.ToXml(xDoc));
            }
            node.AppendChild(bacCalendars);
            //BAC TRENDLOG
            XmlElement bacTrendLogs = xDoc.CreateElement("BACnetTrendLogs");
            // Trend logs are written before schedulers; reading finds both by name, so this order
            // is free.
            foreach (BacTrendLog trendLog in TrendLogs)
            {
                bacTrendLogs.AppendChild(trendLog.ToXml(xDoc));
            }
            node.AppendChild(bacTrendLogs);
            //BAC SCHEDULE
            XmlElement bacSchedulers = xDoc.CreateElement("BACnetSchedulers");
            foreach (BacSchedule schedule in Schedules)
            {
                bacSchedulers.AppendChild(schedule.ToXml(xDoc));
            }
            node.AppendChild(bacSchedulers);
            //BACNET OBJECTS
            for (int i = 0; i < BacObjects.Count; i++)
            {
                XmlElement objNode = CreateObjectNode(i, xDoc);
                node.AppendChild(objNode);
            }
            return node;
        }

        /// <summary>
        /// i must be a valid index into BacObjects. ConfigID is written twice, as the ID attribute
        /// and as the idxConfig element.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement node;
            node = xDoc.CreateElement("BACnetObject");
            node.SetAttribute("ID", BacObjects[i].ConfigID.ToString());
            XmlElement innerNode = xDoc.CreateElement("BACName");
            innerNode.InnerText = BacObjects[i].Name;
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Description");
            innerNode.InnerText = BacObjects[i].Description;
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("BACType");
            // TypeIndex is stored as its integer value rather than its name.
            innerNode.InnerText = ((int)BacObjects[i].TypeIndex).ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("BACInstance");
            innerNode.InnerText = BacObjects[i].BacInstance.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("ObjectID");
            innerNode.InnerText = BacObjects[i].ObjectID.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Polarity");
            innerNode.InnerText = BacObjects[i].Polarity.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("LUT");
            innerNode.InnerText = BacObjects[i].LutIndex.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("MAP");
            innerNode.InnerText = BacObjects[i].MapIndex.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("idxConfig");
            innerNode.InnerText = BacObjects[i].ConfigID.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("idxExternal");
            innerNode.InnerText = BacObjects[i].ExternalID.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("IdxOperations");
            // Operations are joined as "index,flag" pairs separated by semicolons, with 1 for
            // inverted. Two operations (4, not inverted) and (7, inverted) give "4,0;7,1". An
            // empty list gives empty text, and there is never a trailing semicolon.
            string BACnetToJalvirixOperationsString = "";
            for (int j = 0; j < BacObjects[i].OperationIDs.Count; j++)
            {
                BACnetToJalvirixOperationsString += BacObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (BacObjects[i].OperationIDs[j].IsInverted)
                {
                    BACnetToJalvirixOperationsString += ",1";
                }
                else
                {
                    BACnetToJalvirixOperationsString += ",0";
                }
                if (j != BacObjects[i].OperationIDs.Count - 1)
                {
                    BACnetToJalvirixOperationsString += ";";
                }
            }
            innerNode.InnerText = BACnetToJalvirixOperationsString;
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("IdxFilters");
            string statesConversionsString = "";
            // Filters use the same "index,flag;index,flag" format as the operations string above.
            for (int j = 0; j < BacObjects[i].FilterIDs.Count; j++)
            {
                statesConversionsString += BacObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (BacObjects[i].FilterIDs[j].IsInverted)
                {
                    statesConversionsString += ",1";
                }
                else
                {
                    statesConversionsString += ",0";
                }
                if (j != BacObjects[i].FilterIDs.Count - 1)
                {
                    statesConversionsString += ";";
                }
            }
            innerNode.InnerText = statesConversionsString;
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Active");
            innerNode.InnerText = BacObjects[i].Active.ToString();
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Units");
            // Units are stored as the index in a Value attribute, not as the unit text.
            innerNode.SetAttribute("Value", BacObjects[i].BacUnits.Index.ToString());
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("COV");
            // COV and relinquish default use the invariant culture, so 0.5 is always written as
            // "0.5" rather than "0,5" on machines with a comma decimal separator.
            innerNode.InnerText = BacObjects[i].Cov.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("Relinquish");
            innerNode.InnerText = BacObjects[i].RelinquishDefault.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.AppendChild(innerNode);
            innerNode = xDoc.CreateElement("NumOfStates");
            innerNode.InnerText = BacObjects[i].StatesCount.ToString();
            node.AppendChild(innerNode);
            // The object's notification-class settings are appended as a child element built by
            // NcConfig.ToXml.
            node.AppendChild(BacObjects[i].NcConfig.ToXml(xDoc));
            innerNode = xDoc.CreateElement("Virtual");
            // The three flags share one Virtual element as its Status, Fixed and General
            // attributes.
            innerNode.SetAttribute("Status", BacObjects[i].IsVirtual.ToString());
            innerNode.SetAttribute("Fixed", BacObjects[i].IsFixed.ToString());
            innerNode.SetAttribute("General", BacObjects[i].IsGeneral.ToString());
            node.AppendChild(innerNode);
            return node;
        }

        /// <summary>
        /// Writes one State element per entry up to ElementsCount, so TextsList must hold at least
        /// that many texts or indexing past its end throws.
        /// </summary>
        internal XmlElement CreateMultiStateLUTNode(MultiStatesConfigObject statesObject, XmlDocument xDoc)
        {
            XmlElement node;
            node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", statesObject.Index.ToString());
            node.SetAttribute("NumberOfElements", statesObject.ElementsCount.ToString());
            for (int i = 0; i < statesObject.ElementsCount; i++)
            {
                XmlElement innerNode = xDoc.CreateElement("State");
                innerNode.SetAttribute("Text", statesObject.TextsList[i]);
                node.AppendChild(innerNode);
            }
            return node;
        }

        /// <summary>
        /// A binary table has no child elements; its active and inactive texts are stored as
        /// attributes.
        /// </summary>
        internal XmlElement CreateBinaryLUTNode(BinaryStatesConfigObject binaryState, XmlDocument xDoc)
        {
            XmlElement node;
            node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", binaryState.Index.ToString());
            node.SetAttribute("ActiveText", binaryState.ActiveText.ToString());
            node.SetAttribute("InactiveText", binaryState.InactiveText.ToString());
            return node;
        }

        /// <summary>
        /// A MAP table records DefaultState as an attribute and writes one State element per value,
        /// up to ElementsCount.
        /// </summary>
        internal XmlElement CreateMAPLUTNode(BACnetMAPState mapState, XmlDocument xDoc)
        {
            XmlElement node;
            node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", mapState.Index.ToString());
            node.SetAttribute("NumberOfElements", mapState.ElementsCount.ToString());
            node.SetAttribute("DefaultState", mapState.DefaultState.ToString());
            for (int i = 0; i < mapState.ElementsCount; i++)
            {
                XmlElement innerNode = xDoc.CreateElement("State");
                innerNode.SetAttribute("Value", mapState.Values[i].ToString());
                node.AppendChild(innerNode);
            }
            return node;
        }

        public void UpdateInfoInternal(object sender, EventArgs e, ref bool hasChanged, ref bool needUpdateSignals)
        {
            // The sender must be a Control. The switch chooses which property to update from its
            // Name, and unknown names are ignored.
            Control target = (Control)sender;
            switch (target.Name)
            {
                //UDPPORT
                case "tb_udpPort":
                    {
                        // hasChanged is only ever set to true and never cleared here, so the
                        // caller can gather changes over many calls. Non-numeric text throws
                        // FormatException from Convert.ToInt32.
                        if (UdpPort != (ushort)Convert.ToInt32(target.Text))
                        {
                            hasChanged = true;
                        }
                        UdpPort = (ushort)Convert.ToInt32(target.Text);
                        // The new port is stored first and then handed to UpdateBBMDPort.
                        UpdateBBMDPort(UdpPort);
                    }
                    break;
                //BBMDIP
                case "tb_bbmdIP":
                    {
                        if (BbmdIP != target.Text) hasChanged = true;
                        BbmdIP = target.Text;
                    }
                    break;
                case "nb_registrationTTL":
                    {
                        if (RegistrationTTL != (short)Convert.ToInt32(target.Text))
                        {
                            hasChanged = true;
                        }
                        RegistrationTTL = (short)Convert.ToInt32(target.Text);
                    }
                    break;
                case "tb_deviceName":
                    {
                        if (DeviceName != target.Text) hasChanged = true;
                        DeviceName = target.Text;
                    }
                    break;
                case "nb_maxMasters":
                    {
                        var temporalObject = (NumericUpDown)target;
                        // The short is promoted to decimal for the comparison; the store below
                        // casts the control's decimal Value back to short.
                        if (MaxMasters != temporalObject.Value)
                        {
                            hasChanged = true;
                        }
                        MaxMasters = (short)temporalObject.Value;
                    }
                    break;
                case "nb_maxFrames":
                    {
                        var temporalObject = (NumericUpDown)target;
                        if (MaxInfoFrames != temporalObject.Value)
                        {
                            hasChanged = true;
                        }
                        MaxInfoFrames = (short)temporalObject.Value;
                    }
                    break;
                case "nb_macAddress":
                    {
                        var temporalObject = (NumericUpDown)target;
                        if (MacAddress != temporalObject.Value)
                        {
                            hasChanged = true;
                        }
                        MacAddress = (int)temporalObject.Value;
                    }
                    break;
                case "cb_baudrate":
                    {
                        var temporalObject = (ComboBox)target;
                        // Baudrate stores the combo's SelectedIndex, which is -1 when nothing is
                        // selected.
                        if (Baudrate != temporalObject.SelectedIndex)
                        {
                            hasChanged = true;
                        }
                        Baudrate = (short)temporalObject.SelectedIndex;
                    }
                    break;
                case "tb_pwd":
                    {
                        var temporalObject = (QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox)target;
                        if (Password != temporalObject.Password) hasChanged = true;
                        Password = temporalObject.Password;
                    }
                    break;
                case "cb_noPassword":
                    {
                        var temporalObject = (CheckBox)target;
                        if (NoPassword != temporalObject.Checked) hasChanged = true;
                        NoPassword = temporalObject.Checked;
                    }
                    break;
                case "rb_IP":
                    {
                        var temporalObject = (RadioButton)target;
                        // Media is true for IP. The MSTP radio button below stores the inverse, so
                        // either button leaves the same value.
                        if (Media != temporalObject.Checked) hasChanged = true;
                        Media = temporalObject.Checked;
                    }
                    break;
                case "rb_MSTP":
                    {
                        var temporalObject = (RadioButton)target;
                        if (Media != !temporalObject.Checked) hasChanged = true;
                        Media = !temporalObject.Checked;
                    }
                    break;
                case "nb_devInstance":
                    {
                        if (DeviceInstance != Convert.ToInt32(target.Text))
                        {
                            hasChanged = true;
                        }
                        DeviceInstance = Convert.ToInt32(target.Text);
                    }
                    break;
                case "cb_networkRole":
                    {
                        var temporalObject = (ComboBox)target;
                        // Role index 2 sets BBMD, 1 sets foreign device, and any other index (0 or
                        // -1) clears both. This path never leaves both flags true.
                        if (temporalObject.SelectedIndex == 2)
                        {
                            if (!IsBBMD || IsForeignDevice) hasChanged = true;
                            IsBBMD = true;
                            IsForeignDevice = false;
                        }
                        else
                        {
                            if (temporalObject.SelectedIndex == 1)
                            {
                                if (IsBBMD || !IsForeignDevice) hasChanged = true;
                                IsBBMD = false;
                                IsForeignDevice = true;
                            }
                            else
                            {
                                if (IsBBMD || IsForeignDevice) hasChanged = true;
                                IsBBMD = false;
                                IsForeignDevice = false;
                            }
                        }
                    }
                    break;
                case "dgv_bdt":
                    {
                        var temporalObject = (DataGridView)target;
                        // Grid edits always flag a change, with no comparison against the old BDT
                        // values.
                        UpdateBDTValues(temporalObject);
                        hasChanged = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
