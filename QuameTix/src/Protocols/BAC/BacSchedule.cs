/*
 * Models a schedule object: its identity, value type, write priority, default value and effective
 * date range, a seven-day weekly program, a list of exception events and the object ids it writes
 * to. It can be built empty, deep-copied or loaded from XML, and ToXml writes the matching element
 * back. The XML constructor reads exception events inline and relies on BacExceptionEvent.ToXml
 * producing the same child names. The weekly part is parsed by BacWeeklySchedule but written here
 * by CreateWeeklyScheduleNode, which maps list indexes 0 to 6 to Monday through Sunday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    public class BacSchedule
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int ObjectID { get; set; }
        /// <summary>
        /// The XML constructor sets this to SCH whatever the file says.
        /// </summary>
        public BacnetType TypeIndex { get; set; }
        public int BacInstance { get; set; }
        /// <summary>
        /// Round-trips through the ObjectType element as a plain integer.
        /// </summary>
        public int ValueType { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// Neither read by the XML constructor nor written by ToXml, so it is false after loading
        /// from XML; only the copy constructor carries it over.
        /// </summary>
        public bool SchedulerDefaultNull { get; set; }
        public float ScheduleDefault { get; set; }
        public BacnetDateEntry EffectiveFrom { get; set; }
        public BacnetDateEntry EffectiveTo { get; set; }
        public List<BacExceptionEvent> ExceptionEventList { get; set; }
        public List<int> ObjIds { get; set; } //Objects IDs that are going to be writen by the scheduler
        public BacWeeklySchedule WeekSchedule { get; set; }

        /// <summary>
        /// Requires a baseObject whose ExceptionEventList, ObjIds and WeekSchedule are non-null.
        /// Exceptions, ids and the weekly schedule are rebuilt so the copy can be edited on its
        /// own; the effective dates are assigned as they are.
        /// </summary>
        public BacSchedule(BacSchedule baseObject)
        {
            this.BacInstance = baseObject.BacInstance;
            this.Description = baseObject.Description;
            this.EffectiveFrom = baseObject.EffectiveFrom;
            this.EffectiveTo = baseObject.EffectiveTo;
            this.ExceptionEventList = new List<BacExceptionEvent>();
            foreach (BacExceptionEvent bac in baseObject.ExceptionEventList)
            {
                this.ExceptionEventList.Add(new BacExceptionEvent(bac));
            }
            this.Name = baseObject.Name;
            this.ObjectID = baseObject.ObjectID;
            this.ObjIds = new List<int>();
            foreach (int objId in baseObject.ObjIds)
            {
                this.ObjIds.Add(objId);
            }
            this.Priority = baseObject.Priority;
            this.ScheduleDefault = baseObject.ScheduleDefault;
            this.SchedulerDefaultNull = baseObject.SchedulerDefaultNull;
            this.TypeIndex = baseObject.TypeIndex;
            this.ValueType = baseObject.ValueType;
            this.WeekSchedule = new BacWeeklySchedule(baseObject.WeekSchedule);
        }

        public BacSchedule()
        {
            // ObjIds is not created here and stays null until a caller assigns it. Both ToXml and
            // the copy constructor iterate it.
            InitializeArrays();
        }

        public BacSchedule(XmlNode schNode)
        {
            // Every selected element must exist. SelectSingleNode returns null for a missing one
            // and the next InnerText read throws, so an incomplete file fails partway through
            // loading.
            InitializeArrays();

            this.WeekSchedule.WeekTimeValues = new List<List<BacTimeValue>>();
            for (int weekDay = 0; weekDay < 7; weekDay++)
            {
                this.WeekSchedule.WeekTimeValues.Add(new List<BacTimeValue>());
            }
            this.ExceptionEventList = new List<BacExceptionEvent>();
            this.ObjIds = new List<int>();

            this.Name = schNode.SelectSingleNode("Name").InnerText;
            this.BacInstance = Convert.ToInt32(schNode.SelectSingleNode("BACInstance").InnerText);
            // The saved TypeIndex and ObjectID elements are not read. The type is forced to SCH
            // and the id is recomputed from it and the instance, so editing ObjectID in a file has
            // no effect.
            this.TypeIndex = BacnetType.SCH;
            this.ObjectID = JalvirixBACnet.GetObjectID(this.TypeIndex, this.BacInstance);
            this.ValueType = Convert.ToInt32(schNode.SelectSingleNode("ObjectType").InnerText);
            this.Priority = Convert.ToInt32(schNode.SelectSingleNode("Priority").InnerText);
            // Using the invariant culture on both read and write keeps the decimal point fixed:
            // "21.5" reads as 21.5 even where the system uses a decimal comma.
            this.ScheduleDefault = Convert.ToSingle(schNode.SelectSingleNode("DefaultValue").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            this.EffectiveFrom = JalvirixBACnet.GetDateEntryFromString(schNode.SelectSingleNode("EffectiveDateFrom").InnerText);
            this.EffectiveTo = JalvirixBACnet.GetDateEntryFromString(schNode.SelectSingleNode("EffectiveDateTo").InnerText);

            XmlNode weeklyNode = schNode.SelectSingleNode("WeeklyScheduler");
            // This replaces the WeekSchedule set up above, so the day lists come from
            // BacWeeklySchedule's own parsing of the WeeklyScheduler node.
            this.WeekSchedule = new BacWeeklySchedule(weeklyNode);

            // Mirrors BacExceptionEvent.ToXml element by element, so renaming an element on either
            // side breaks loading.
            foreach (XmlNode exceptionNode in schNode.SelectSingleNode("Exceptions").SelectNodes("Exception"))
            {
                BacExceptionEvent exEvent = new BacExceptionEvent();
                exEvent.TimeValues = new List<BacTimeValue>();
                exEvent.Name = exceptionNode.SelectSingleNode("Name").InnerText;
                exEvent.Index = Convert.ToInt32(exceptionNode.SelectSingleNode("Id").InnerText);
                exEvent.Type = (ExceptionType)Convert.ToInt32(exceptionNode.SelectSingleNode("Type").InnerText);
                exEvent.SingleDate = JalvirixBACnet.GetDateEntryFromString(exceptionNode.SelectSingleNode("Date").InnerText);
                exEvent.DateFrom = JalvirixBACnet.GetDateEntryFromString(exceptionNode.SelectSingleNode("DateFrom").InnerText);
                exEvent.DateTo = JalvirixBACnet.GetDateEntryFromString(exceptionNode.SelectSingleNode("DateTo").InnerText);
                exEvent.WeekDay = Convert.ToInt32(exceptionNode.SelectSingleNode("WeekDay").InnerText);
                exEvent.WeekMonth = Convert.ToInt32(exceptionNode.SelectSingleNode("WeekMonth").InnerText);
                exEvent.Month = Convert.ToInt32(exceptionNode.SelectSingleNode("Month").InnerText);
                exEvent.CalendarId = Convert.ToInt32(exceptionNode.SelectSingleNode("CalendarID").InnerText);
                exEvent.ExceptionPriority = Convert.ToInt32(exceptionNode.SelectSingleNode("Priority").InnerText);
                foreach (XmlNode xTimeValueNode in exceptionNode.SelectSingleNode("TimeValues").SelectNodes("TimeValue"))
                {
                    // At most six time values are kept per exception. With eight TimeValue nodes,
                    // the first six in document order are added and the last two are dropped.
                    if (exEvent.TimeValues.Count < 6)
                        exEvent.TimeValues.Add(new BacTimeValue(xTimeValueNode));
                }
                ExceptionEventList.Add(exEvent);
            }

            // Each Id child's text is parsed as an integer and appended in file order.
            foreach (XmlNode xNodeObjIds in schNode.SelectSingleNode("ObjIds").SelectNodes("Id"))
            {
                ObjIds.Add(Convert.ToInt32(xNodeObjIds.InnerText));
            }
        }

        private void InitializeArrays()
        {
            // Gives the weekly schedule, both effective dates and the exception list empty
            // instances, so a new schedule has objects to edit and serialize.
            this.WeekSchedule = new BacWeeklySchedule();
            this.EffectiveFrom = new BacnetDateEntry();
            this.EffectiveTo = new BacnetDateEntry();
            this.ExceptionEventList = new List<BacExceptionEvent>();
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNodeBacObject1 = xDoc.CreateElement("BACnetSchedulerObject");
            XmlElement xNodeBas1 = xDoc.CreateElement("Name");
            // Name must be non-null here.
            xNodeBas1.InnerText = this.Name.ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("ObjectID");
            // ObjectID and TypeIndex are written to the file, but this class's XML constructor
            // recomputes both instead of reading them.
            xNodeBas1.InnerText = this.ObjectID.ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("TypeIndex");
            xNodeBas1.InnerText = ((int)(this.TypeIndex)).ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("BACInstance");
            xNodeBas1.InnerText = BacInstance.ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("ObjectType");
            xNodeBas1.InnerText = this.ValueType.ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("Priority");
            xNodeBas1.InnerText = this.Priority.ToString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("DefaultValue");
            xNodeBas1.InnerText = this.ScheduleDefault.ToString(System.Globalization.CultureInfo.InvariantCulture);
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("EffectiveDateFrom");
            xNodeBas1.InnerText = this.EffectiveFrom.ToDefString();
            xNodeBacObject1.AppendChild(xNodeBas1);
            xNodeBas1 = xDoc.CreateElement("EffectiveDateTo");
            xNodeBas1.InnerText = this.EffectiveTo.ToDefString();
            xNodeBacObject1.AppendChild(xNodeBas1);

            // Creation of Weekly Node
            XmlElement xNodeWeek = this.CreateWeeklyScheduleNode(xDoc);
            xNodeBacObject1.AppendChild(xNodeWeek);

            // Creation of Exception Event Nodes
            xNodeBas1 = xDoc.CreateElement("Exceptions");
            foreach (BacExceptionEvent exEvent in this.ExceptionEventList)
            {
                xNodeBas1.AppendChild(exEvent.ToXml(xDoc));
            }
            xNodeBacObject1.AppendChild(xNodeBas1);

            //ObjectIDs
            xNodeBas1 = xDoc.CreateElement("ObjIds");
            foreach (int id in this.ObjIds)
            {
                // Each id node comes from JalvirixBACnet.CreateObjectIdsNode, and the XML
                // constructor reads back Id children of ObjIds, so the two must agree on the
                // element name.
                xNodeBas1.AppendChild(JalvirixBACnet.CreateObjectIdsNode(id, xDoc));
            }
            xNodeBacObject1.AppendChild(xNodeBas1);

            return xNodeBacObject1;
        }

        private XmlElement CreateWeeklyScheduleNode(XmlDocument xDoc)
        {
            // Expects WeekTimeValues to hold at least seven lists, since indexes 0 to 6 are used
            // directly and a shorter list throws ArgumentOutOfRangeException. Index 0 is Monday
            // and 6 is Sunday, unlike System.DayOfWeek, where Sunday is 0.
            XmlElement xNodeWeekly = xDoc.CreateElement("WeeklyScheduler");
            XmlElement xNodeBas2 = xDoc.CreateElement("Monday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[0])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Tuesday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[1])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Wednesday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[2])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Thursday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[3])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Friday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[4])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Saturday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[5])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            xNodeBas2 = xDoc.CreateElement("Sunday");
            foreach (BacTimeValue tVal in this.WeekSchedule.WeekTimeValues[6])
            {
                xNodeBas2.AppendChild(tVal.ToXml(xDoc));
            }
            xNodeWeekly.AppendChild(xNodeBas2);
            return xNodeWeekly;
        }
    }
}
