/*
 * Holds one exception entry of a schedule. Each entry is a named, prioritized override whose
 * dates, month, week of month, weekday or calendar id say when it applies, plus the time/value
 * pairs it switches. The parameterless constructor creates the time-value list and the three date
 * entries up front, so ToXml can write a fresh object without null checks. The copy constructor
 * rebuilds the time-value list element by element. ToXml produces the Exception element that
 * BacSchedule's XML constructor reads back field by field, so element names here and there must
 * change together.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    public class BacExceptionEvent
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public ExceptionType Type { get; set; }
        public BacnetDateEntry SingleDate { get; set; }
        public BacnetDateEntry DateFrom { get; set; }
        public BacnetDateEntry DateTo { get; set; }
        public int Month { get; set; }
        public int WeekMonth { get; set; }
        public int WeekDay { get; set; }
        public int CalendarId { get; set; }
        /// <summary>
        /// Each entry is written as a child of the TimeValues element, and BacSchedule's reader
        /// keeps at most six of them per exception.
        /// </summary>
        public List<BacTimeValue> TimeValues { get; set; }
        public int ExceptionPriority { get; set; }

        /// <summary>
        /// Requires a non-null baseObject with a non-null TimeValues list. Each time value is
        /// rebuilt through its own copy constructor, so editing the copy's list leaves the source
        /// list alone; the three date entries are assigned as they are instead of being rebuilt.
        /// </summary>
        public BacExceptionEvent(BacExceptionEvent baseObject)
        {
            this.CalendarId = baseObject.CalendarId;
            this.SingleDate = baseObject.SingleDate;
            this.DateFrom = baseObject.DateFrom;
            this.DateTo = baseObject.DateTo;
            this.ExceptionPriority = baseObject.ExceptionPriority;
            this.Index = baseObject.Index;
            this.Month = baseObject.Month;
            this.Name = baseObject.Name;
            this.TimeValues = new List<BacTimeValue>();
            foreach (BacTimeValue bac in baseObject.TimeValues)
            {
                this.TimeValues.Add(new BacTimeValue(bac));
            }

            this.Type = baseObject.Type;
            this.WeekDay = baseObject.WeekDay;
            this.WeekMonth = baseObject.WeekMonth;
        }

        public BacExceptionEvent()
        {
            InitializeObjects();
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNodeException = xDoc.CreateElement("Exception");
            XmlElement xNodeBas = xDoc.CreateElement("Name");
            // Name must be set before this call, since ToString on a null Name throws and the
            // parameterless constructor leaves it null.
            xNodeBas.InnerText = this.Name.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("Id");
            xNodeBas.InnerText = this.Index.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("Type");
            // The enum goes out as its integer and the reader turns it back with a cast, so
            // renumbering ExceptionType changes the meaning of saved files.
            xNodeBas.InnerText = ((int)this.Type).ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("Date");
            // Dates go out through ToDefString and are read back by
            // JalvirixBACnet.GetDateEntryFromString, so the two must agree on the text form.
            xNodeBas.InnerText = this.SingleDate.ToDefString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("DateFrom");
            xNodeBas.InnerText = this.DateFrom.ToDefString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("DateTo");
            xNodeBas.InnerText = this.DateTo.ToDefString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("WeekDay");
            xNodeBas.InnerText = this.WeekDay.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("WeekMonth");
            xNodeBas.InnerText = this.WeekMonth.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("Month");
            xNodeBas.InnerText = this.Month.ToString();
            xNodeException.AppendChild(xNodeBas);
            // Written as CalendarID with capital ID, which is the exact name the schedule reader
            // selects.
            xNodeBas = xDoc.CreateElement("CalendarID");
            xNodeBas.InnerText = this.CalendarId.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("Priority");
            xNodeBas.InnerText = this.ExceptionPriority.ToString();
            xNodeException.AppendChild(xNodeBas);
            xNodeBas = xDoc.CreateElement("TimeValues");

            foreach (BacTimeValue tVal in this.TimeValues)
            {
                xNodeBas.AppendChild(tVal.ToXml(xDoc));
            }

            xNodeException.AppendChild(xNodeBas);

            return xNodeException;
        }

        /// <summary>
        /// Called only from the parameterless constructor; Name and the integer fields keep their
        /// defaults of null and 0.
        /// </summary>
        private void InitializeObjects()
        {
            this.TimeValues = new List<BacTimeValue>();
            this.SingleDate = new BacnetDateEntry();
            this.DateFrom = new BacnetDateEntry();
            this.DateTo = new BacnetDateEntry();
        }
    }
}
