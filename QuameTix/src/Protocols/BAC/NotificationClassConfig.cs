/*
 * Holds one object's alarm settings and the notification class it reports to, stores them as
 * attributes of a NotificationClass XML element, and packs them into a binary alarm-config node.
 * Some fields matter only for one kind of object, and GetAlarmConfigStruct picks among them by
 * object type. Multistate alarm and fault value lists are shared through ID numbers.
 * UpdateAlarmValuesId and UpdateFaultValuesId join a list into a semicolon string and find it in,
 * or add it to, a table the caller owns. The binary form carries those IDs, so they only reflect
 * the current lists after the update methods have run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;


namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Holds the config information for the 
    /// notifyClass and alarmConfig structures
    /// </summary>
    public class NotificationClassConfig
    {
        /// <summary>
        /// -1 means no notification class; GetAlarmConfigStruct returns null for any negative
        /// value.
        /// </summary>
        public int NotificationIndex { get; set; }
        //The alarmConfigs

        public bool IsEvent
        {
            get;
            set;
        }

        public int NotificationTimeDelay
        { get; set; }

        //For the notificationClass
        public int EventEnabled
        { get; set; }

        //The following only apply to Analogue
        public float HighLimit
        {
            get; set;
        }
        public float LowLimit
        { get; set; }

        public float DeadBand
        { get; set; }
        public bool LowLimitEnabled
        { get; set; }

        public bool HighLimitEnabled
        { get; set; }

        //The following only apply to binary
        public bool AlarmValueActive { get; set; }

        //The following only apply to multistate
        public int AlarmValuesId
        { get; set; }
        public int FaultValuesId
        { get; set; }
        public List<int> AlarmValues { get; set; }
        public List<int> FaultValues { get; set; }

        //Apply to Multout Only
        public int FeedbackValue { get; set; }

        /// <summary>
        /// EventEnabled starts at 0xe0 here, whereas the XML constructor leaves it at 0 when given
        /// a null node.
        /// </summary>
        public NotificationClassConfig()
        {
            AlarmValues = new List<int>();
            FaultValues = new List<int>();
            NotificationIndex = -1;
            EventEnabled = 0xe0;
        }

        public NotificationClassConfig(XmlNode ncNode)
        {
            AlarmValues = new List<int>();
            FaultValues = new List<int>();
            NotificationIndex = -1;

            // A null node gives an object with empty lists, index -1 and every other field at its
            // type default.
            if (ncNode == null)
            {
                return;
            }

            // Every attribute read directly must exist, or Attributes[...] is null and .Value
            // throws; only FeedbackValue has a fallback. Booleans accept the "True"/"False" text
            // that ToXml writes. Floats use the invariant culture on both sides, so "1.5" reads
            // the same on any locale.
            NotificationIndex = Convert.ToInt32(ncNode.Attributes["Id"].Value);
            IsEvent = Convert.ToBoolean(ncNode.Attributes["AlarmNotify"].Value);
            NotificationTimeDelay = Convert.ToInt32(ncNode.Attributes["TimeDelay"].Value);
            EventEnabled = Convert.ToInt32(ncNode.Attributes["EventEnable"].Value);
            HighLimit = Convert.ToSingle(ncNode.Attributes["HighLimit"].Value, CultureInfo.InvariantCulture);
            LowLimit = Convert.ToSingle(ncNode.Attributes["LowLimit"].Value, CultureInfo.InvariantCulture);

            HighLimitEnabled = Convert.ToBoolean(ncNode.Attributes["HighLimitEnabled"].Value);
            LowLimitEnabled = Convert.ToBoolean(ncNode.Attributes["LowLimitEnabled"].Value);
            DeadBand = Convert.ToSingle(ncNode.Attributes["DeadBand"].Value, CultureInfo.InvariantCulture);

            AlarmValueActive = Convert.ToBoolean(ncNode.Attributes["AlarmValueActive"].Value);

            AlarmValuesId = Convert.ToInt32(ncNode.Attributes["AlarmValuesId"].Value);
            FaultValuesId = Convert.ToInt32(ncNode.Attributes["FaultValuesId"].Value);
            AlarmValues = ParseDestinationListFromString(ncNode.Attributes["AlarmValues"].Value);
            FaultValues = ParseDestinationListFromString(ncNode.Attributes["FaultValues"].Value);

            // A missing FeedbackValue reads as 1, and zero or negative values are raised to 1.
            FeedbackValue = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(ncNode, "FeedbackValue", 1.ToString()));
            if (FeedbackValue <= 0)
                FeedbackValue = 1;

        }

        /// <summary>
        /// Copy Cosntructor
        /// </summary>
        /// <param name="baseObject"></param>
        public NotificationClassConfig(NotificationClassConfig baseObject)
        {

            AlarmValueActive = baseObject.AlarmValueActive;
            // The lists are copied, so changing one object's AlarmValues or FaultValues leaves
            // the other's as they were.
            AlarmValues = new List<int>(baseObject.AlarmValues);
            AlarmValuesId = baseObject.AlarmValuesId;
            DeadBand = baseObject.DeadBand;
            EventEnabled = baseObject.EventEnabled;
            FaultValues = new List<int>(baseObject.FaultValues);
            FeedbackValue = baseObject.FeedbackValue;
            FaultValuesId = baseObject.FaultValuesId;
            HighLimit = baseObject.HighLimit;
            HighLimitEnabled = baseObject.HighLimitEnabled;
            IsEvent = baseObject.IsEvent;
            LowLimit = baseObject.LowLimit;
            LowLimitEnabled = baseObject.LowLimitEnabled;
            NotificationIndex = baseObject.NotificationIndex;
            NotificationTimeDelay = baseObject.NotificationTimeDelay;

        }

        /// <summary>
        /// Writes the same attribute names the XML constructor reads, so a loaded object saves back
        /// in the same shape. Lists go out as semicolon strings, and an empty list goes out as "".
        /// </summary>
        public XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement retVal = xDoc.CreateElement("NotificationClass");
            retVal.SetAttribute("Id", NotificationIndex.ToString());
            retVal.SetAttribute("AlarmNotify", IsEvent.ToString());
            retVal.SetAttribute("TimeDelay", NotificationTimeDelay.ToString());
            retVal.SetAttribute("EventEnable", EventEnabled.ToString());
            retVal.SetAttribute("HighLimit", HighLimit.ToString(CultureInfo.InvariantCulture));
            retVal.SetAttribute("LowLimit", LowLimit.ToString(CultureInfo.InvariantCulture));
            retVal.SetAttribute("HighLimitEnabled", HighLimitEnabled.ToString());
            retVal.SetAttribute("LowLimitEnabled", LowLimitEnabled.ToString());
            retVal.SetAttribute("DeadBand", DeadBand.ToString(CultureInfo.InvariantCulture));
            retVal.SetAttribute("AlarmValueActive", AlarmValueActive.ToString());
            retVal.SetAttribute("AlarmValuesId", AlarmValuesId.ToString());
            retVal.SetAttribute("FaultValuesId", FaultValuesId.ToString());
            retVal.SetAttribute("AlarmValues", GetStringFromIntList(AlarmValues));
            retVal.SetAttribute("FaultValues", GetStringFromIntList(FaultValues));
            retVal.SetAttribute("FeedbackValue", FeedbackValue.ToString());
            return retVal;
        }

        /// <summary>
        /// Inverse of GetStringFromIntList: "3;5;7" gives [3, 5, 7] and "" gives an empty list. An
        /// empty piece, such as one left by a trailing semicolon, or a non-number throws
        /// FormatException.
        /// </summary>
        private List<int> ParseDestinationListFromString(string innerText)
        {
            List<int> retVal = new List<int>();
            if (innerText == "")
                return retVal;
            //List should be semicolon seperated
            string[] ddList = innerText.Split(';');
            foreach (string thisDDText in ddList)
            {
                retVal.Add(Convert.ToInt32(thisDDText));
            }

            return retVal;
        }

        /// <summary>
        /// Joins with ';' and adds no trailing separator, so [3, 5] gives "3;5" and an empty list
        /// gives "".
        /// </summary>
        private string GetStringFromIntList(List<int> destList)
        {
            string retVal = "";
            bool first = true;
            foreach (int thisID in destList)
            {
                if (first)
                {
                    retVal = thisID.ToString();
                    first = false;
                }
                else
                {
                    retVal += ";" + thisID.ToString();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Joins AlarmValues the same way GetStringFromIntList does and looks the result up in the
        /// shared table, which the caller owns and this method may grow. The loop does not stop at
        /// a match, so with duplicate entries the last index wins. Example: with table ["1;2",
        /// "3"], AlarmValues [3] gives AlarmValuesId 1, while AlarmValues [4, 5] adds "4;5" and
        /// gives 2. An empty list matches or adds "".
        /// </summary>
        internal void UpdateAlarmValuesId(List<string> alarmStringValues)
        {
            string combinedAlarmValues = "";
            AlarmValuesId = -1;
            bool first = true;
            foreach (int thisID in this.AlarmValues)
            {
                if (first)
                {
                    combinedAlarmValues = thisID.ToString();
                    first = false;
                }
                else
                {
                    combinedAlarmValues += ";" + thisID.ToString();
                }
            }
            for (int i = 0; i < alarmStringValues.Count; i++)
            {
                if (combinedAlarmValues == alarmStringValues[i])
                {
                    AlarmValuesId = i;
                }
            }

            if (AlarmValuesId == -1)
            {
                alarmStringValues.Add(combinedAlarmValues);
                AlarmValuesId = alarmStringValues.Count - 1;
            }
        }

        /// <summary>
        /// Does the same lookup as UpdateAlarmValuesId against the fault table and FaultValues. A
        /// string missing from the table is appended, and its new last index becomes FaultValuesId.
        /// </summary>
        internal void UpdateFaultValuesId(List<string> faultStringValues)
        {
            string combinedFaultValues = "";
            FaultValuesId = -1;
            bool first = true;
            foreach (int thisID in this.FaultValues)
            {
                if (first)
                {
                    combinedFaultValues = thisID.ToString();
                    first = false;
                }
                else
                {
                    combinedFaultValues += ";" + thisID.ToString();
                }
            }
            for (int i = 0; i < faultStringValues.Count; i++)
            {
                if (combinedFaultValues == faultStringValues[i])
                {
                    FaultValuesId = i;
                }
            }

            if (FaultValuesId == -1)
            {
                faultStringValues.Add(combinedFaultValues);
                FaultValuesId = faultStringValues.Count - 1;
            }
        }

        /// <summary>
        /// This returns the alarm config structure
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        internal XblNode GetAlarmConfigStruct(BacnetType objectType, List<NotificationClassObject> ncList)
        {
            // Returns null when no class is set or when no object in ncList has a BacInstance
            // equal to NotificationIndex. The BacInstance of the object found is what gets
            // written.
            if (NotificationIndex < 0)
                return null;
            // Header layout: bytes 0-3 hold the class instance, byte 4 holds IsEvent as 0 or 1,
            // bytes 5-6 hold the time delay and byte 7 holds EventEnabled. Single-byte fields take
            // the first byte BitConverter gives, which is the low byte on a little-endian host. So
            // EventEnabled 0xe0 writes 0xe0, and values above 255 lose their upper bits.
            byte[] headerBytes = new byte[8];
            byte[] dataBytes;
            int relInst = ncList.FindIndex(x => x.BacInstance == NotificationIndex);
            if (relInst < 0)
                return null;
            //The first thing we can do is assign the 8 known bytes
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)ncList[relInst].BacInstance)), 0, headerBytes, 0, 4);    //The Notify Class Id LE 4bytes
            Buffer.BlockCopy(BitConverter.GetBytes((short)Convert.ToByte(IsEvent)), 0, headerBytes, 4, 1);                                 //The Event Type 1 Byte
            // The cast to ushort keeps only the low 16 bits of NotificationTimeDelay.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)NotificationTimeDelay)), 0, headerBytes, 5, 2);          //The Time Delay 2 Bytes
            Buffer.BlockCopy(BitConverter.GetBytes(EventEnabled), 0, headerBytes, 7, 1);                                          //The EventEnabled byte


            //Now we can check the type and create the additional

            switch (objectType)
            {
                case BacnetType.AI:
                case BacnetType.AO:
                case BacnetType.AV:
                    // Each float's bytes are reversed after BitConverter, which puts the most
                    // significant byte first on a little-endian host. The three floats fill bytes
                    // 0-11, and the limit flags go in byte 12.
                    dataBytes = new byte[13];   //12 for the floats and 1 extra for the flags
                    byte[] hlBytes = System.BitConverter.GetBytes(HighLimit);
                    Array.Reverse(hlBytes);
                    Buffer.BlockCopy(hlBytes, 0, dataBytes, 0, 4);
                    byte[] llBytes = System.BitConverter.GetBytes(LowLimit);
                    Array.Reverse(llBytes);
                    Buffer.BlockCopy(llBytes, 0, dataBytes, 4, 4);
                    byte[] dbBytes = System.BitConverter.GetBytes(DeadBand);
                    Array.Reverse(dbBytes);
                    Buffer.BlockCopy(dbBytes, 0, dataBytes, 8, 4);
                    Buffer.BlockCopy(GetLimitEnableByte(HighLimitEnabled, LowLimitEnabled), 0, dataBytes, 12, 1);  //Limit Enable
                    break;
                case BacnetType.BI:
                case BacnetType.BO:
                case BacnetType.BV:
                    dataBytes = new byte[1];
                    // true writes 1 and false writes 0.
                    Buffer.BlockCopy(BitConverter.GetBytes(AlarmValueActive), 0, dataBytes, 0, 1);
                    break;
                case BacnetType.MO:
                    dataBytes = new byte[2];
                    // FeedbackValue is cut to 16 bits and written reversed, which puts the high
                    // byte first on a little-endian host.
                    byte[] fbBytes = System.BitConverter.GetBytes((UInt16)this.FeedbackValue);
                    Array.Reverse(fbBytes);
                    Buffer.BlockCopy(fbBytes, 0, dataBytes, 0, 2);
                    break;
                case BacnetType.MI:
                case BacnetType.MV:
                    dataBytes = new byte[2];
                    // Only one byte of each ID is kept. On a little-endian host, ID 2 writes 0x02,
                    // -1 writes 0xFF, and IDs above 255 lose their upper bits.
                    Buffer.BlockCopy(BitConverter.GetBytes(this.AlarmValuesId), 0, dataBytes, 0, 1);    //Alarm Values
                    Buffer.BlockCopy(BitConverter.GetBytes(this.FaultValuesId), 0, dataBytes, 1, 1);    //Fault Values
                    break;
                default:
                    // Other types send only the 8-byte header.
                    dataBytes = new byte[0];
                    break;

            }

            // The total length is 8 plus the type's data: 21 bytes for analogue, 9 for binary and
            // 10 for multistate.
            byte[] xblData = new byte[headerBytes.Length + dataBytes.Length];
            Buffer.BlockCopy(headerBytes, 0, xblData, 0, headerBytes.Length);
            Buffer.BlockCopy(dataBytes, 0, xblData, headerBytes.Length, dataBytes.Length);
            return new XblNode(6, (uint)xblData.Length, xblData, false);
        }

        /// <summary>
        /// Builds the flag bits as a binary string and parses it. Both enabled gives "11000000",
        /// which is 192 (0xC0); low only gives 128, high only gives 64 and neither gives 0. The
        /// result is four int bytes; callers copy the first, which holds the value on a
        /// little-endian host.
        /// </summary>
        internal byte[] GetLimitEnableByte(bool highLimitEnabled, bool lowLimitEnabled)
        {
            //Takes said values and returns a combined flags byte (low limit in the top bit, high limit in the next)
            char[] valChars = new char[] { '0', '0', '0', '0', '0', '0', '0', '0' };
            if (lowLimitEnabled)
                valChars[0] = '1';
            if (highLimitEnabled)
                valChars[1] = '1';
            return BitConverter.GetBytes(Convert.ToInt32(new string(valChars), 2));
        }
    }
}
