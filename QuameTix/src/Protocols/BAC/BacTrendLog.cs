/*
 * Keeps one trend-log object's settings and moves them between memory and a project XML node. The
 * XML constructor reads each child element by name and parses numbers and dates with the invariant
 * culture. It derives ObjectId from TypeIndex and BacInstance instead of reading it. ToXml writes
 * the settings back in a fixed order under the element names the constructor reads, and leaves
 * ObjectId out. The copy constructor gives the copy its own ObjectIdList, so the two lists can be
 * edited apart.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Holds one trend-log object's settings with XML read and write.
    /// </summary>
    public class BacTrendLog
    {
        public string Name { get; set; }
        /// <summary>
        /// Neither read from XML nor written by ToXml. The XML constructor computes it from
        /// TypeIndex and BacInstance, and the copy constructor copies it as is.
        /// </summary>
        public int ObjectId { get; set; }
        public BacnetType TypeIndex { get; set; }
        public int BacInstance { get; set; }
        public int TrendMode { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Saved and read under the element name ValidAlways.
        /// </summary>
        public bool AlwaysValid { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime StopTime { get; set; }
        public int Interval { get; set; }
        public float CovIncrement { get; set; }
        public bool StopWhenFull { get; set; }
        /// <summary>
        /// Read from the Id children of the ObjIds element. ToXml writes each entry through
        /// JalvirixBACnet.CreateObjectIdsNode in list order.
        /// </summary>
        public List<int> ObjectIdList { get; set; }

        /// <summary>
        /// Copy constructor. ObjectIdList is copied into a new list and every other member is a
        /// value or a string.
        /// </summary>
        public BacTrendLog(BacTrendLog baseObject)
        {
            this.BacInstance = baseObject.BacInstance;
            this.CovIncrement = baseObject.CovIncrement;
            this.Enabled = baseObject.Enabled;
            this.Interval = baseObject.Interval;
            this.Name = baseObject.Name;
            this.ObjectId = baseObject.ObjectId;
            this.ObjectIdList = new List<int>();
            foreach (int objId in baseObject.ObjectIdList)
            {
                this.ObjectIdList.Add(objId);
            }
            this.StartTime = baseObject.StartTime;
            this.StopWhenFull = baseObject.StopWhenFull;
            this.StopTime = baseObject.StopTime;
            this.TrendMode = baseObject.TrendMode;
            this.TypeIndex = baseObject.TypeIndex;
            this.AlwaysValid = baseObject.AlwaysValid;
        }

        /// <summary>
        /// Leaves ObjectIdList and Name null, so ToXml throws until they are assigned.
        /// </summary>
        public BacTrendLog()
        {
        }

        /// <summary>
        /// Every element named below must be present. SelectSingleNode returns null for a missing
        /// one and the InnerText read then throws, so no default is ever used. Malformed numbers,
        /// booleans or dates throw a FormatException.
        /// </summary>
        public BacTrendLog(XmlNode tlNode)
        {
            this.Name = tlNode.SelectSingleNode("Name").InnerText;
            // The integer is cast to the enum without a range check, so any value in the file is
            // accepted here.
            this.TypeIndex = (BacnetType)Convert.ToInt32(tlNode.SelectSingleNode("TypeIndex").InnerText);
            this.BacInstance = Convert.ToInt32(tlNode.SelectSingleNode("BACInstance").InnerText);
            // Builds the object ID as the type number shifted left by 22 bits, plus the instance.
            // For example, type 20 with instance 5 gives 20 × 4194304 + 5 = 83886085. Types of 512
            // and above exceed the Int32 range, and Convert.ToInt32 then throws.
            string binaryObjectID = Convert.ToString((int)this.TypeIndex, 2);
            binaryObjectID = binaryObjectID + "0000000000000000000000";
            this.ObjectId = Convert.ToInt32(binaryObjectID, 2) + this.BacInstance;
            // Convert.ToBoolean accepts True or False in any letter case, which covers what
            // bool.ToString writes in ToXml.
            this.Enabled = Convert.ToBoolean(tlNode.SelectSingleNode("Enabled").InnerText);
            this.AlwaysValid = Convert.ToBoolean(tlNode.SelectSingleNode("ValidAlways").InnerText);
            this.Interval = Convert.ToInt32(tlNode.SelectSingleNode("Interval").InnerText);
            // Parsed with the invariant culture to match the '.' decimal point that ToXml writes.
            this.CovIncrement = Convert.ToSingle(tlNode.SelectSingleNode("COVIncrement").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            this.TrendMode = Convert.ToInt32(tlNode.SelectSingleNode("Mode").InnerText);
            this.StopWhenFull = Convert.ToBoolean(tlNode.SelectSingleNode("StopFull").InnerText);
            // Both day-first and year-first orders are accepted, with '/' or '.' as separator.
            // Four-digit years and 24-hour times are required.
            this.StartTime = DateTime.ParseExact(tlNode.SelectSingleNode("StartDateTime").InnerText, new string[] {"dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss",
                                                                                                                 "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss"},
                                                                                                                 System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None);
            // Parsed with the same formats as the start time.
            this.StopTime = DateTime.ParseExact(tlNode.SelectSingleNode("StopDateTime").InnerText, new string[] {"dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss",
                                                                                                                "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss"},
                                                                                                                System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None);
            // Built fresh, so the list holds only the ids in this node. An ObjIds element with no
            // Id children leaves it empty.
            this.ObjectIdList = new List<int>();
            foreach (XmlNode objectIDNode in tlNode.SelectSingleNode("ObjIds").SelectNodes("Id"))
            {
                this.ObjectIdList.Add(Convert.ToInt32(objectIDNode.InnerText));
            }
        }

        /// <summary>
        /// Throws if Name or ObjectIdList is null. ObjectId is not written because the XML
        /// constructor recomputes it.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNodeBacObject1 = xDoc.CreateElement("TrendLogObject");
            XmlElement xNodeTrend = xDoc.CreateElement("Name");
            xNodeTrend.InnerText = this.Name.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("TypeIndex");
            xNodeTrend.InnerText = ((int)this.TypeIndex).ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("BACInstance");
            xNodeTrend.InnerText = this.BacInstance.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("Enabled");
            xNodeTrend.InnerText = this.Enabled.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("ValidAlways");
            xNodeTrend.InnerText = this.AlwaysValid.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("Interval");
            xNodeTrend.InnerText = this.Interval.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("COVIncrement");
            // Invariant culture keeps '.' as the decimal point, so the constructor reads the same
            // value back.
            xNodeTrend.InnerText = this.CovIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("Mode");
            xNodeTrend.InnerText = this.TrendMode.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("StartDateTime");
            // Written day-first with '/' and a 24-hour clock, one of the formats the constructor
            // accepts. The invariant culture keeps the '/' separator and the Gregorian calendar,
            // so the value round-trips whatever the current culture is.
            xNodeTrend.InnerText = this.StartTime.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("StopDateTime");
            // Same pattern as the start time, so both match the first format the constructor
            // tries.
            xNodeTrend.InnerText = this.StopTime.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            xNodeBacObject1.AppendChild(xNodeTrend);
            xNodeTrend = xDoc.CreateElement("StopFull");
            xNodeTrend.InnerText = this.StopWhenFull.ToString();
            xNodeBacObject1.AppendChild(xNodeTrend);

            //ObjectIDs
            xNodeTrend = xDoc.CreateElement("ObjIds");
            // An empty list still writes an empty ObjIds element. The constructor needs that
            // element, since it throws when ObjIds is missing.
            foreach (int id in this.ObjectIdList)
            {
                xNodeTrend.AppendChild(JalvirixBACnet.CreateObjectIdsNode(id, xDoc));
            }
            xNodeBacObject1.AppendChild(xNodeTrend);

            return xNodeBacObject1;
        }
    }
}
