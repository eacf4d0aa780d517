/*
 * Builds the BACnet objects section of an XBL configuration tree and keeps the object lists in
 * step with it. CreateBACNetObjectsXBLNode walks BacObjectIdTable and matches each ID against the
 * enabled objects, error signals, notification classes, calendars, schedules and trend logs. For
 * each match it emits an array entry of child nodes: identifier, type-specific config, external
 * ID, index, conversion, alarm and description. GetTotalObjectsEnabled sizes that array, and
 * GetSpecialConfigStruct supplies the per-type config bytes. CreateConversionsTable writes the
 * ConversionID values that the builder later serialises, so it has to run first for conversions to
 * appear. MoveRowByOne and ReorderIdxConfigs keep ConfigID and ExternalID equal to list position.
 */
namespace QuameTix.Protocols.BAC.Internal
{
    using QuameTix.JalvirixUtils;
    using QuameTix.Protocols;
    using QuameTix.Protocols.BAC;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public partial class InternalBacNet : InternalProtocol
    {
        /// <summary>
        /// Produces node 7 holding one array; each array slot is a list of child nodes describing
        /// one BACnet object. Slots are addressed by the position of the object in
        /// BacObjectIdTable, and the array capacity comes from GetTotalObjectsEnabled.
        /// </summary>
        private XblNode CreateBACNetObjectsXBLNode()
        {
            // Created empty. The array is attached and the node's length and data are recomputed
            // only at the end, after every slot has been filled.
            XblNode myXBLNode = new XblNode(7, 0, null, true);
            int totalObjectsEnabled = GetTotalObjectsEnabled();
            // The last argument is the slot count from GetTotalObjectsEnabled, which counts
            // notification classes, schedules and trend logs only when enabled objects reference
            // them.
            XblArray myArray = new XblArray(1, 0, null, true, totalObjectsEnabled);
            // The slot written is i, the table position, so an ID that matches none of the lists
            // below leaves its slot untouched.
            for (int i = 0; i < BacObjectIdTable.Count; i++)
            {
                int bacObjectId = BacObjectIdTable[i].ObjectID;
                // Lists are searched in a fixed order: enabled objects, error signals,
                // notification classes, calendars, schedules, trend logs. An ID found in more than
                // one list is encoded only from the first list that contains it.
                if (EnabledBacObjects.FindIndex(x => x.ObjectID == bacObjectId) != -1)
                {
                    int bacObject = EnabledBacObjects.FindIndex(x => x.ObjectID == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    byte[] strInBytes;
                    // Only the AutoBacName branch changes the text, prepending Prefix. It takes
                    // effect only when both ForceName and UseDefaultName are false; every other
                    // branch encodes Name alone.
                    if (ForceName)
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(EnabledBacObjects[bacObject].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    else if (UseDefaultName)
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(EnabledBacObjects[bacObject].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    else if (AutoBacName)
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(EnabledBacObjects[bacObject].Prefix + EnabledBacObjects[bacObject].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    else
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(EnabledBacObjects[bacObject].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    // Identifier node 1 layout: four bytes of object ID, taken from
                    // XBLParser.ReverseBytes of the ID, followed by the encoded name bytes. A name
                    // encoding of N bytes gives a length of 4 + N.
                    int allLength = 4 + strInBytes.Length;
                    byte[] allBytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)EnabledBacObjects[bacObject].ObjectID)), 0, allBytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, allBytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, allBytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(EnabledBacObjects[bacObject]);
                    myArray.Items[i].Add(configStruct);
                    // Enabled objects take their external ID bytes from
                    // JalvirixBinaryOps.GetExternalIdBytes, which also receives UseLinkTables.
                    // Error signals build theirs inline further down.
                    byte[] externalIdBytes = JalvirixBinaryOps.GetExternalIdBytes(EnabledBacObjects[bacObject].ExternalID, EnabledBacObjects[bacObject].UseLinkTables);
                    XblNode externalStruct = new XblNode(3, (uint)externalIdBytes.Length, externalIdBytes, false);
                    myArray.Items[i].Add(externalStruct);
                    byte[] configIndexBytes = new byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledBacObjects[bacObject].ConfigID)), 0, configIndexBytes, 0, 2);
                    // A leading zero byte is dropped, so the index field takes one or two bytes.
                    // For example, {0, 7} becomes the single byte {7}, while {1, 44} stays as two
                    // bytes.
                    if (configIndexBytes[0] == 0)
                    {
                        configIndexBytes[0] = configIndexBytes[1];
                        Array.Resize(ref configIndexBytes, 1);
                    }
                    XblNode indexStruct = new XblNode(4, (uint)configIndexBytes.Length, configIndexBytes, false);
                    myArray.Items[i].Add(indexStruct);
                    // ConversionID -1 leaves out conversion node 5 entirely. Otherwise only the
                    // first byte of BitConverter.GetBytes of the ID is written, so the node is
                    // always one byte long.
                    if (EnabledBacObjects[bacObject].ConversionID != -1)
                    {
                        configIndexBytes = new byte[1];
                        configIndexBytes[0] = BitConverter.GetBytes(EnabledBacObjects[bacObject].ConversionID)[0];
                        XblNode ConvStruct = new XblNode(5, 1, configIndexBytes, false);
                        myArray.Items[i].Add(ConvStruct);
                    }

                    // Node 9 is not hard-coded here. Whatever node NcConfig builds for this type
                    // is appended, and nothing is added when it returns null.
                    XblNode alarmHistoryStruct = EnabledBacObjects[bacObject].NcConfig.GetAlarmConfigStruct(EnabledBacObjects[bacObject].TypeIndex, NcList);
                    if (alarmHistoryStruct != null)
                    {
                        myArray.Items[i].Add(alarmHistoryStruct);
                    }

                    // The description node is offered only for enabled objects. It is skipped when
                    // GetBACDescriptionXBLNode returns null because descriptions are disallowed or
                    // not included.
                    XblNode bacDescriptionStruct = GetBACDescriptionXBLNode(EnabledBacObjects[bacObject]);
                    if (bacDescriptionStruct != null)
                    {
                        myArray.Items[i].Add(bacDescriptionStruct);
                    }
                    // Recomputes the array's stored length and data for slot i. It is called once
                    // each slot's child list is complete, so later additions to the slot would
                    // need another call.
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
                else if (ErrorSignals.FindIndex(x => x.ObjectID == bacObjectId) != -1)
                {
                    int errorSignal = ErrorSignals.FindIndex(x => x.ObjectID == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    byte[] strInBytes;
                    // Unlike enabled objects there is no UseDefaultName branch here; prefixing
                    // happens only when ForceName is false and AutoBacName is true.
                    if (ForceName)
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(ErrorSignals[errorSignal].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    else if (AutoBacName)
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(ErrorSignals[errorSignal].Prefix + ErrorSignals[errorSignal].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    else
                    {
                        strInBytes = XBLParser.ConvertStringToByteArrayNull(ErrorSignals[errorSignal].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    }
                    int allLength = 4 + strInBytes.Length;
                    byte[] bytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)ErrorSignals[errorSignal].ObjectID)), 0, bytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, bytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, bytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(ErrorSignals[errorSignal]);
                    myArray.Items[i].Add(configStruct);
                    byte[] bytesAux = new byte[2];
                    // Error signals encode ExternalID as a two-byte value with the same
                    // leading-zero trimming as the config index, rather than through
                    // GetExternalIdBytes.
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ErrorSignals[errorSignal].ExternalID)), 0, bytesAux, 0, 2);
                    if (bytesAux[0] == 0)
                    {
                        bytesAux[0] = bytesAux[1];
                        Array.Resize(ref bytesAux, 1);
                    }
                    XblNode externalStruct = new XblNode(3, (uint)bytesAux.Length, bytesAux, false);
                    myArray.Items[i].Add(externalStruct);
                    bytesAux = new byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ErrorSignals[errorSignal].ConfigID)), 0, bytesAux, 0, 2);
                    if (bytesAux[0] == 0)
                    {
                        bytesAux[0] = bytesAux[1];
                        Array.Resize(ref bytesAux, 1);
                    }
                    XblNode indexStruct = new XblNode(4, (uint)bytesAux.Length, bytesAux, false);
                    myArray.Items[i].Add(indexStruct);
                    // Error signals always get conversion node 5 with the first byte of their
                    // ConversionID; there is no -1 check as for enabled objects.
                    bytesAux = new byte[1];
                    bytesAux[0] = BitConverter.GetBytes(ErrorSignals[errorSignal].ConversionID)[0];
                    XblNode convStruct = new XblNode(5, 1, bytesAux, false);
                    myArray.Items[i].Add(convStruct);

                    XblNode alarmHistoryStruct = ErrorSignals[errorSignal].NcConfig.GetAlarmConfigStruct(ErrorSignals[errorSignal].TypeIndex, NcList);
                    if (alarmHistoryStruct != null)
                    {
                        myArray.Items[i].Add(alarmHistoryStruct);
                    }
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
                else if (NcList.FindIndex(x => x.ObjectId == bacObjectId) != -1)
                {
                    // Notification class, calendar, schedule and trend log entries carry only
                    // identifier and config nodes. Schedules and trend logs may also carry a LOPR
                    // node.
                    int ncIdx = NcList.FindIndex(x => x.ObjectId == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    // These names are encoded as stored, with no ForceName or AutoBacName
                    // handling.
                    byte[] strInBytes = XBLParser.ConvertStringToByteArrayNull(NcList[ncIdx].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    int allLength = 4 + strInBytes.Length;
                    byte[] bytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)NcList[ncIdx].ObjectId)), 0, bytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, bytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, bytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(NcList[ncIdx]);
                    myArray.Items[i].Add(configStruct);
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
                else if (Calendars.FindIndex(x => x.ObjectID == bacObjectId) != -1)
                {
                    int calendars = Calendars.FindIndex(x => x.ObjectID == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    byte[] strInBytes = XBLParser.ConvertStringToByteArrayNull(Calendars[calendars].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    int allLength = 4 + strInBytes.Length;
                    byte[] bytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)Calendars[calendars].ObjectID)), 0, bytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, bytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, bytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(Calendars[calendars]);
                    myArray.Items[i].Add(configStruct);
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
                else if (Schedules.FindIndex(x => x.ObjectID == bacObjectId) != -1)
                {
                    int schedule = Schedules.FindIndex(x => x.ObjectID == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    byte[] strInBytes = XBLParser.ConvertStringToByteArrayNull(Schedules[schedule].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    int allLength = 4 + strInBytes.Length;
                    byte[] bytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)Schedules[schedule].ObjectID)), 0, bytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, bytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, bytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(Schedules[schedule]);
                    myArray.Items[i].Add(configStruct);
                    // The LOPR node is added only when the schedule lists at least one object ID;
                    // an empty schedule entry has two children.
                    if (Schedules[schedule].ObjIds.Count > 0)
                    {
                        XblNode lopRXBLNode = GetLOPRXBLNode(Schedules[schedule]);
                        myArray.Items[i].Add(lopRXBLNode);
                    }
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
                else if (TrendLogs.FindIndex(x => x.ObjectId == bacObjectId) != -1)
                {
                    int trendLog = TrendLogs.FindIndex(x => x.ObjectId == bacObjectId);
                    myArray.Items[i] = new List<XblElement>();
                    byte[] strInBytes = XBLParser.ConvertStringToByteArrayNull(TrendLogs[trendLog].Name, MAX_BACNAME_LENGTH, MAX_BACNAME_LENGTH);
                    int allLength = 4 + strInBytes.Length;
                    byte[] bytes = new byte[allLength];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)TrendLogs[trendLog].ObjectId)), 0, bytes, 0, 4);
                    Buffer.BlockCopy(strInBytes, 0, bytes, 4, strInBytes.Length);
                    XblNode identifierStruct = new XblNode(1, (uint)allLength, bytes, false);
                    myArray.Items[i].Add(identifierStruct);
                    XblNode configStruct = GetSpecialConfigStruct(TrendLogs[trendLog]);
                    myArray.Items[i].Add(configStruct);
                    // Same rule as schedules, keyed on ObjectIdList instead of ObjIds.
                    if (TrendLogs[trendLog].ObjectIdList.Count > 0)
                    {
                        XblNode lopRXBLNode = GetLOPRXBLNode(TrendLogs[trendLog]);
                        myArray.Items[i].Add(lopRXBLNode);
                    }
                    XBLParser.UpdateArrayLenghtAndData(ref myArray, i);
                }
            }
            // Every slot is finished before this point. The array is attached and the outer node
            // length is recomputed so it covers the whole array.
            myXBLNode.Items.Add(myArray);
            XBLParser.UpdateNodeLenghtAndData(ref myXBLNode);
            return myXBLNode;
        }

        /// <summary>
        /// Assigns a ConversionID to each enabled object. Objects without applicable filters or
        /// operations keep the MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED marker; the rest get the value
        /// returned by JalvirixConversion.CreateConversionList, which receives the shared filter,
        /// operation and active-conversion lists.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledBacObjects.Count; i++)
            {
                // One operation of content max 255 bytes to signal with no filters nor operations is assigned
                int conversionID = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                // Filters alone count only for non-input objects, while any operation triggers a
                // conversion list. For example, an input with filters and no operations keeps the
                // marker, but an input with one operation gets a list built from both its filters
                // and its operations.
                if ((!JalvirixBACnet.ObjectIsInput(EnabledBacObjects[i]) && EnabledBacObjects[i].FilterIDs.Count > 0) || EnabledBacObjects[i].OperationIDs.Count > 0)
                {
                    conversionID = JalvirixConversion.CreateConversionList(
                        EnabledBacObjects[i].FilterIDs,
                        EnabledBacObjects[i].OperationIDs,
                        mFilters,
                        mOperations,
                        activeConversions);
                }

                // The list slot is replaced with a new BACNetSrvObject built from the old one. The
                // ID is cast to short, so a value above 32767 would wrap negative.
                BACNetSrvObject currentObject = new BACNetSrvObject(EnabledBacObjects[i]);
                currentObject.ConversionID = (short)conversionID;
                EnabledBacObjects[i] = currentObject;
            }
        }

        /// <summary>
        /// Only the enabled object count is checked against MaxObjects. A count equal to MaxObjects
        /// passes, and on success messageError is set to an empty string rather than null.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledBacObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of bacnet objects exceeded";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Counts the array slots CreateBACNetObjectsXBLNode needs. Enabled objects, error signals
        /// and calendars always count. Notification classes, schedules and trend logs count only
        /// when something enabled references them. Example: 3 enabled objects, 1 error signal, 2
        /// calendars and 2 notification classes of which one matches an enabled object's
        /// NotificationIndex gives 7.
        /// </summary>
        private int GetTotalObjectsEnabled()
        {
            int total = EnabledBacObjects.Count + ErrorSignals.Count + Calendars.Count;
            for (int i = 0; i < NcList.Count; i++)
            {
                // A notification class counts when its BacInstance equals the NotificationIndex of
                // at least one enabled object; error signals are not considered here.
                if (EnabledBacObjects.Any(x => x.NcConfig.NotificationIndex == NcList[i].BacInstance))
                {
                    total++;
                }
            }
            for (int i = 0; i < Schedules.Count; i++)
            {
                if (Schedules[i].ObjIds.Count > 0)
                {
                    // A schedule with object IDs still does not count unless one of those IDs
                    // belongs to an enabled object or an error signal. For example, ObjIds {10}
                    // with no such object 10 adds nothing.
                    if (EnabledBacObjects.Any(x => Schedules[i].ObjIds.Contains(x.ObjectID))
                        || ErrorSignals.Any(x => Schedules[i].ObjIds.Contains(x.ObjectID)))
                    {
                        total++;
                    }
                }
            }
            for (int i = 0; i < TrendLogs.Count; i++)
            {
                if (TrendLogs[i].ObjectIdList.Count > 0)
                {
                    // Same test as for schedules, applied to the trend log's ObjectIdList.
                    if (EnabledBacObjects.Any(x => TrendLogs[i].ObjectIdList.Contains(x.ObjectID))
                        || ErrorSignals.Any(x => TrendLogs[i].ObjectIdList.Contains(x.ObjectID)))
                    {
                        total++;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Method to get optional node of bac description. First checks if node is allowed by server, then
        /// checks if there is a description and finally creates and returns a correct item node
        /// If description is empty, it returns a node with only description id with she empty string
        /// correctly truncated in length
        /// </summary>
        /// <param name="bacObject">Object with info of bac signal</param>
        /// <returns>Node with description info of Item 8</returns>
        private XblNode GetBACDescriptionXBLNode(BACNetSrvObject bacObject)
        {
            if (BacDescriptionAllowed && IncludeBACDescription)
            {
                // Byte length is the UTF-8 size of the full description plus one, capped at
                // MAX_BACNAME_DESCRIPTION_EXTENDED. For "Pump" this is 5; for a null or empty
                // description it is 1. The value is taken before the truncation below.
                int allLength = Encoding.UTF8.GetByteCount(bacObject.Description ?? "") + 1;
                if (allLength > MAX_BACNAME_DESCRIPTION_EXTENDED)
                {
                    allLength = MAX_BACNAME_DESCRIPTION_EXTENDED;
                }

                string strDescription;
                // Null and empty descriptions are both encoded as an empty string. Otherwise the
                // truncation limit depends on whether the server supports extended descriptions.
                if (string.IsNullOrEmpty(bacObject.Description))
                {
                    strDescription = "";
                }
                else if (!HasExtendedBACDescription)
                {
                    strDescription = TypeUtils.GetStringWithTruncate(bacObject.Description, MAX_BACNAME_DESCRIPTION);
                }
                else
                {
                    strDescription = TypeUtils.GetStringWithTruncate(bacObject.Description, MAX_BACNAME_DESCRIPTION_EXTENDED);
                }

                // allLength is passed as both length arguments, and the node length comes from the
                // returned array.
                byte[] bytes = XBLParser.ConvertStringToByteArrayNull(strDescription, allLength, allLength);
                return new XblNode(8, (uint)bytes.Length, bytes, false);
            }

            return null;
        }

        /// <summary>
        /// Returns null when there are no alarm values, so callers must accept an absent node.
        /// Otherwise node 12 holds, for each entry, a one-byte count followed by that many
        /// four-byte integers.
        /// </summary>
        private XblElement CreateBACMXAlarmValuesXBLNode()
        {
            if (AlarmValues.Count == 0)
            {
                return null;
            }
            
            // One count byte per entry plus four bytes per semicolon-separated part. For ["1;2",
            // "3"] this is 2 + 3 * 4 = 14 bytes. The size assumes GetIntListFromString yields as
            // many integers as GetLengthOfAlarmValuesNode counts parts.
            int numBytes = AlarmValues.Count + GetLengthOfAlarmValuesNode(AlarmValues) * 4;
            byte[] alarmValues = new byte[numBytes];
            int pos = 0;
            for (int i = 0; i < AlarmValues.Count; i++)
            {
                List<int> bitStringBytes = GetIntListFromString(AlarmValues[i], ';');
                // Only the first byte of the count is stored, so an entry with more than 255
                // values cannot be represented in full.
                Buffer.BlockCopy(BitConverter.GetBytes(bitStringBytes.Count), 0, alarmValues, pos, 1);
                pos++;
                for (int j = 0; j < bitStringBytes.Count; j++)
                {
                    // Each integer is written with BitConverter.GetBytes and no reversal, so these
                    // four bytes are in host byte order, unlike the reversed fields elsewhere.
                    Buffer.BlockCopy(BitConverter.GetBytes(bitStringBytes[j]), 0, alarmValues, pos, 4);
                    pos += 4;
                }
            }

            return new XblNode(12, (uint)numBytes, alarmValues, false);
        }

        /// <summary>
        /// Same layout and sizing as the alarm values node, read from FaultValues and tagged 13.
        /// </summary>
        private XblElement CreateBACMXFaultValuesXBLNode()
        {
            if (FaultValues.Count == 0)
            {
                return null;
            }

            int numBytes = FaultValues.Count + GetLengthOfAlarmValuesNode(FaultValues) * 4;
            byte[] faultValues = new byte[numBytes];
            int pos = 0;
            for (int i = 0; i < FaultValues.Count; i++)
            {
                List<int> bitStringBytes = GetIntListFromString(FaultValues[i], ';');
                Buffer.BlockCopy(BitConverter.GetBytes(bitStringBytes.Count), 0, faultValues, pos, 1);
                pos++;
                for (int j = 0; j < bitStringBytes.Count; j++)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(bitStringBytes[j]), 0, faultValues, pos, 4);
                    pos += 4;
                }
            }
            return new XblNode(13, (uint)numBytes, faultValues, false);
        }
        
        /// <summary>
        /// Sums the number of ';'-separated parts over all entries. A trailing separator adds an
        /// empty part, so "1;2;" counts 3.
        /// </summary>
        private int GetLengthOfAlarmValuesNode(List<string> values)
        {
            int total = 0;
            foreach (string alarmValues in values)
            {
                // Empty strings contribute zero. A null entry passes this test and makes Split
                // throw NullReferenceException.
                if (alarmValues != "")
                {
                    total += alarmValues.Split(';').Length;
                }
            }
            return total;
        }

        /// <summary>
        /// Method to move the config index of the objects in the list of the BAC objects
        /// Moves the selected index one position up in the list and the previous one one position down
        /// </summary>
        /// <param name="index">The index to be moved</param>
        /// <param name="move">The way of movement, up or down</param>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            // Any value other than MOVE_DOWN moves the row up. index must have a neighbour in the
            // chosen direction, or the indexer fails.
            if (move == SignalsMove.MOVE_DOWN)
            {
                // Both IDs shift with the swap so they keep matching list position. For example,
                // rows at 2 and 3 with ConfigID 2 and 3 become 3 and 2, then swap places, leaving
                // IDs 2 and 3 in order again.
                BacObjects[index].ConfigID += 1;
                BacObjects[index].ExternalID += 1;

                BacObjects[index + 1].ConfigID -= 1;
                BacObjects[index + 1].ExternalID -= 1;

                TypeUtils.SwapListItems(BacObjects, index, index + 1);
            }
            else
            {
                // Mirror of the downward case: the row loses one, the row above gains one, and the
                // two then swap.
                BacObjects[index].ConfigID -= 1;
                BacObjects[index].ExternalID -= 1;

                BacObjects[index - 1].ConfigID += 1;
                BacObjects[index - 1].ExternalID += 1;

                TypeUtils.SwapListItems(BacObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Method to the get the specific configuration of the object according to its type
        /// In order to do this check if an object has a special config struct, it is only
        /// Calendars and Schedules that do not have a special config
        /// </summary>
        /// <param name="bacObject">BacnetObject</param>
        /// <returns>Xblnode of the special config node which will vary depending on the object type</returns>
        private XblNode GetSpecialConfigStruct(BACNetSrvObject bacObject)
        {
            int length;
            byte[] bytes;
            XblNode configStruct;
            // Each case writes config node 2 with a fixed length for its type. Multi-byte numeric
            // fields are reversed from BitConverter's host order, and single-byte fields keep only
            // the first byte.
            switch (bacObject.TypeIndex)
            {
                // AI uses 5 bytes: the unit index byte, then the four Cov bytes reversed.
                case BacnetType.AI:
                    length = 5;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.BacUnits.Index), 0, bytes, 0, 1);
                    byte[] forceOut = BitConverter.GetBytes(bacObject.Cov);
                    Array.Reverse(forceOut);
                    Buffer.BlockCopy(forceOut, 0, bytes, 1, 4);
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // AO and AV share a 9-byte layout: unit byte, Cov at offset 1 and
                // RelinquishDefault at offset 5, each four bytes reversed.
                case BacnetType.AO:
                case BacnetType.AV:
                    length = 9;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.BacUnits.Index), 0, bytes, 0, 1);
                    byte[] forceOuts = BitConverter.GetBytes(bacObject.Cov);
                    Array.Reverse(forceOuts);
                    Buffer.BlockCopy(forceOuts, 0, bytes, 1, 4);
                    byte[] relinquish = BitConverter.GetBytes(bacObject.RelinquishDefault);
                    Array.Reverse(relinquish);
                    Buffer.BlockCopy(relinquish, 0, bytes, 5, 4);
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // BI uses 2 bytes: the polarity byte, then the LUT index byte.
                case BacnetType.BI:
                    length = 2;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.Polarity), 0, bytes, 0, 1);
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 1, 1);
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // BO appends the first byte of RelinquishDefault to the BI layout, giving 3 bytes.
                case BacnetType.BO:
                    length = 3;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.Polarity), 0, bytes, 0, 1);
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 1, 1);
                    Buffer.BlockCopy(new byte[] { BitConverter.GetBytes(bacObject.RelinquishDefault)[0] }, 0, bytes, 2, 1);
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // BV has no polarity: the LUT index byte, then the first byte of
                // RelinquishDefault.
                case BacnetType.BV:
                    length = 2;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 0, 1);
                    Buffer.BlockCopy(new byte[] { BitConverter.GetBytes(bacObject.RelinquishDefault)[0] }, 0, bytes, 1, 1);
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // MI uses 4 bytes: LUT index at 0, map index at 1, and a two-byte states count at
                // 2.
                case BacnetType.MI:
                    length = 4;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 0, 1);
                    // A MapIndex of -1 writes the first byte of
                    // MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED instead, the same marker used for an
                    // object without conversions.
                    if (bacObject.MapIndex == -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), 0, bytes, 1, 1);
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(bacObject.MapIndex), 0, bytes, 1, 1);
                    }
                    if (bacObject.StatesCount != -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)bacObject.StatesCount)), 0, bytes, 2, 2);
                    }
                    else
                    {
                        // A StatesCount of -1 writes the first two bytes of the int 65535, which
                        // are both 0xFF on a little-endian host.
                        Buffer.BlockCopy(BitConverter.GetBytes(65535), 0, bytes, 2, 2);
                    }
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // MO uses 6 bytes: LUT index at 0, RelinquishDefault as a reversed ushort at 1–2,
                // map index at 3 and states count at 4–5, with the same -1 markers as MI.
                case BacnetType.MO:
                    length = 6;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 0, 1);
                    byte[] relinq = BitConverter.GetBytes((ushort)bacObject.RelinquishDefault);
                    Array.Reverse(relinq);
                    Buffer.BlockCopy(relinq, 0, bytes, 1, 2);
                    if (bacObject.MapIndex == -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), 0, bytes, 3, 1);
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(bacObject.MapIndex), 0, bytes, 3, 1);
                    }
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    if (bacObject.StatesCount != -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)bacObject.StatesCount)), 0, bytes, 4, 2);
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(65535), 0, bytes, 4, 2);
                    }
                    break;
                // MV shares the MO layout and markers exactly.
                case BacnetType.MV:
                    length = 6;
                    bytes = new byte[length];
                    Buffer.BlockCopy(BitConverter.GetBytes(bacObject.LutIndex), 0, bytes, 0, 1);
                    byte[] relinquishDefault = BitConverter.GetBytes((ushort)bacObject.RelinquishDefault);
                    Array.Reverse(relinquishDefault);
                    Buffer.BlockCopy(relinquishDefault, 0, bytes, 1, 2);
                    if (bacObject.MapIndex == -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), 0, bytes, 3, 1);
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(bacObject.MapIndex), 0, bytes, 3, 1);
                    }

                    if (bacObject.StatesCount != -1)
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)bacObject.StatesCount)), 0, bytes, 4, 2);
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(65535), 0, bytes, 4, 2);
                    }
                    configStruct = new XblNode(2, (uint)length, bytes, false);
                    break;
                // Types without a case get an empty node 2 with length 0 and no data, so each
                // object entry still has a config child.
                default:
                    configStruct = new XblNode(2, 0, null, false);
                    break;
            }
            return configStruct;
        }

        /// <summary>
        /// Gets the node that describes the notification class object specific configuration
        /// </summary>
        /// <param name="ncObject">The object to get the node from</param>
        /// <returns>The node with the configuration</returns>
        private XblNode GetSpecialConfigStruct(NotificationClassObject ncObject)
        {
            // 253 bytes is a 5-byte header plus eight 31-byte destination slots (5 + 8 * 31). At
            // most eight destinations fit; a ninth would run past the buffer and Buffer.BlockCopy
            // would throw.
            byte[] bytes = new byte[253];
            int pos = 0;
            // Header: the first byte of each of the three priorities, AckRequired, and the
            // destination count, at offsets 0–4.
            Buffer.BlockCopy(BitConverter.GetBytes(ncObject.Priority[0]), 0, bytes, 0, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(ncObject.Priority[1]), 0, bytes, 1, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(ncObject.Priority[2]), 0, bytes, 2, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(ncObject.AckRequired), 0, bytes, 3, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(ncObject.BacDestinationArray.Count), 0, bytes, 4, 1);
            pos = 5; // Position in the array being created
            for (int i = 0; i < ncObject.BacDestinationArray.Count; i++)
            {
                // Destination i starts at 5 + i * 31. GetDestinationArray must return at least 31
                // bytes, or the copy throws.
                Buffer.BlockCopy(GetDestinationArray(ncObject.BacDestinationArray[i]), 0, bytes, 5 + (i*31), 31);
                pos += 31;
            }

            // Unused slots up to the eighth are filled with 0xFF bytes, so the node is always 253
            // bytes whatever the destination count.
            for (int i = ncObject.BacDestinationArray.Count; i < 8; i++)
            {
                Buffer.BlockCopy(new byte[]{ 255,   255,   255,   255,   255,   255,   255,   255,   255,   255,   255,
                                             255,   255,   255,   255,   255,   255,   255,   255,   255,   255,
                                             255,   255,   255,   255,   255,   255,   255,   255,   255,   255},0, bytes, 5 + (i * 31), 31);
                pos++;
            }
            return new XblNode(2, (uint)bytes.Length, bytes, false);
        }
        /// <summary>
        /// Method to order the internal list in a sequent order after modifications to the object list
        /// This wont reorder the main DB, it will have to be invoked before uploading
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            // Renumbers every object so ConfigID and ExternalID both equal its list index. This is
            // what MoveRowByOne preserves incrementally.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                // Each slot is replaced by a new object built from the old one. The casts to short
                // wrap for lists longer than 32767.
                BACNetSrvObject currentObject = new BACNetSrvObject(BacObjects[i]);
                currentObject.ConfigID = (short)i;
                currentObject.ExternalID = (short)i;
                BacObjects[i] = currentObject;
            }
        }

    }
}
