/*
 * Describes one calendar entry: a typed rule given by a single date, a date range, or a month,
 * week-of-month and weekday combination, with a description. It loads from and writes to a
 * CalendarEntry XML element. The children are selected by name, so their order does not matter,
 * but each one must be present. Dates use the same text conversion as a schedule's exception
 * events.
 */
using System;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    public class CalendarEntry
    {

        public string Description { get; set; }
        /// <summary>
        /// Stored and saved as a plain integer, unlike the exception event's type, which is an
        /// enum.
        /// </summary>
        public int Type { get; set; }
        public BacnetDateEntry SingleDate { get; set; }
        public BacnetDateEntry DateTo { get; set; }
        public BacnetDateEntry DateFrom { get; set; }

        public int Month { get; set; }
        public int WeekMonth { get; set; }
        /// <summary>
        /// Saved under the XML name WeekDay, not DayOfWeek; the XML constructor and ToXml both use
        /// that name.
        /// </summary>
        public int DayOfWeek { get; set; }

        public CalendarEntry(CalendarEntry baseObject)
        {
            // The three date entries are assigned as they are rather than rebuilt; the other
            // fields are integers or strings.
            this.SingleDate = baseObject.SingleDate;
            this.DateFrom = baseObject.DateFrom;
            this.DateTo = baseObject.DateTo;
            this.Description = baseObject.Description;
            this.Month = baseObject.Month;
            this.Type = baseObject.Type;
            this.DayOfWeek = baseObject.DayOfWeek;
            this.WeekMonth = baseObject.WeekMonth;
        }

        /// <summary>
        /// Leaves Description and all three dates null. ToXml calls ToString and ToDefString on
        /// them, so they must be set before saving.
        /// </summary>
        public CalendarEntry()
        {
        }

        public CalendarEntry(XmlNode entryNode)
        {
            // A missing child makes SelectSingleNode return null and the InnerText read throw.
            // Non-numeric Type, WeekDay, WeekMonth or Month text makes Convert.ToInt32 throw.
            this.Type = Convert.ToInt32(entryNode.SelectSingleNode("Type").InnerText);
            this.Description = entryNode.SelectSingleNode("Description").InnerText;
            this.SingleDate = JalvirixBACnet.GetDateEntryFromString(entryNode.SelectSingleNode("Date").InnerText);
            this.DateFrom = JalvirixBACnet.GetDateEntryFromString(entryNode.SelectSingleNode("DateFrom").InnerText);
            this.DateTo = JalvirixBACnet.GetDateEntryFromString(entryNode.SelectSingleNode("DateTo").InnerText);
            this.DayOfWeek = Convert.ToInt32(entryNode.SelectSingleNode("WeekDay").InnerText);
            this.WeekMonth = Convert.ToInt32(entryNode.SelectSingleNode("WeekMonth").InnerText);
            this.Month = Convert.ToInt32(entryNode.SelectSingleNode("Month").InnerText);
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNode = xDoc.CreateElement("CalendarEntry");
            XmlElement xNodeCalEntry = xDoc.CreateElement("Type");
            xNodeCalEntry.InnerText = this.Type.ToString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("Description");
            xNodeCalEntry.InnerText = this.Description.ToString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("Date");
            xNodeCalEntry.InnerText = this.SingleDate.ToDefString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("DateFrom");
            xNodeCalEntry.InnerText = this.DateFrom.ToDefString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("DateTo");
            xNodeCalEntry.InnerText = this.DateTo.ToDefString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("Month");
            xNodeCalEntry.InnerText = this.Month.ToString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("WeekMonth");
            xNodeCalEntry.InnerText = this.WeekMonth.ToString();
            xNode.AppendChild(xNodeCalEntry);
            xNodeCalEntry = xDoc.CreateElement("WeekDay");
            xNodeCalEntry.InnerText = this.DayOfWeek.ToString();
            xNode.AppendChild(xNodeCalEntry);
            return xNode;
        }
    }
}
