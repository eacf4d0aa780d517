/*
 * Keeps a BACnet calendar's name, instance, object ID and entries, and moves it to and from XML.
 * The XML constructor reads Name, BACInstance and each CalendarEntry under CalendarEntries, fixes
 * the type to CAL and derives ObjectID from type and instance. ToXml writes those fields plus
 * ObjectID and TypeIndex, which the XML constructor does not read back but recomputes. Parsing and
 * writing of single entries is handed to CalendarEntry.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Holds a BACnet calendar object and its calendar entries
    /// </summary>
    public class BACCalendar
    {
        #region Attributes

        public string Name { get; set; }
        public int ObjectID { get; set; }
        public BacnetType TypeIndex { get; set; }
        public int BacInstance { get; set; }
        public List<CalendarEntry> CalEntries { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a fresh CalEntries list holding a new CalendarEntry made from each source entry,
        /// so adding or removing entries on the new calendar leaves the source's list unchanged.
        /// </summary>
        public BACCalendar(BACCalendar baseObj)
        {
            BacInstance = baseObj.BacInstance;
            CalEntries = new List<CalendarEntry>();
            foreach (CalendarEntry thisEntry in baseObj.CalEntries)
            {
                CalEntries.Add(new CalendarEntry(thisEntry));
            }
            Name = baseObj.Name;
            ObjectID = baseObj.ObjectID;
            TypeIndex = baseObj.TypeIndex;
        }

        /// <summary>
        /// Leaves Name and CalEntries null, so both must be set before ToXml is called.
        /// </summary>
        public BACCalendar()
        {
        }

        /// <summary>
        /// Name, BACInstance and CalendarEntries must each be present as a child element, or
        /// SelectSingleNode returns null and the next member access throws. An empty
        /// CalendarEntries element yields an empty list.
        /// </summary>
        public BACCalendar(XmlNode calNode)
        {
            this.Name = calNode.SelectSingleNode("Name").InnerText;
            BacInstance = Convert.ToInt32(calNode.SelectSingleNode("BACInstance").InnerText);
            this.TypeIndex = BacnetType.CAL;
            this.ObjectID = JalvirixBACnet.GetObjectID(TypeIndex, BacInstance);
            CalEntries = new List<CalendarEntry>();
            XmlNodeList calEntryList = calNode.SelectSingleNode("CalendarEntries").SelectNodes("CalendarEntry");
            foreach (XmlNode ce in calEntryList)
            {
                CalendarEntry calEntry = new CalendarEntry(ce);
                CalEntries.Add(calEntry);
            }
        }

        #endregion

        #region Methods

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement retVal = xDoc.CreateElement("BACnetCalendarObject");
            XmlElement subEl = xDoc.CreateElement("Name");
            subEl.InnerText = this.Name.ToString();
            retVal.AppendChild(subEl);

            subEl = xDoc.CreateElement("ObjectID");
            subEl.InnerText = this.ObjectID.ToString();
            retVal.AppendChild(subEl);

            subEl = xDoc.CreateElement("TypeIndex");
            subEl.InnerText = ((int)this.TypeIndex).ToString();
            retVal.AppendChild(subEl);

            subEl = xDoc.CreateElement("BACInstance");
            subEl.InnerText = this.BacInstance.ToString();
            retVal.AppendChild(subEl);

            subEl = xDoc.CreateElement("CalendarEntries");
            foreach (CalendarEntry thisEntry in CalEntries)
            {
                subEl.AppendChild(thisEntry.ToXml(xDoc));
            }
            retVal.AppendChild(subEl);

            return retVal;

        }

        #endregion


    }
}
