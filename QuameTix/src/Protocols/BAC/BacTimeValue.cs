using System;
using System.Globalization;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// A value a schedule writes from a start time on. When HasEndTime is false the value lasts to
    /// the end of the day and the finish time is only kept for display.
    /// </summary>
    public class BacTimeValue
    {
        public string Name { get; set; }
        public int StartHour { get; set; }
        public int StartMinute { get; set; }
        public int StartSecond { get; set; }
        public int FinishHour { get; set; }
        public int FinishMinute { get; set; }
        public int FinishSecond { get; set; }
        public bool HasEndTime { get; set; }
        public float Value { get; set; }
        /// <summary>
        /// Day of the week the value is placed on while a week is being built; it is not saved.
        /// </summary>
        public DayOfWeek WeekDay { get; set; }

        public BacTimeValue()
        {
            Name = "";
        }

        public BacTimeValue(BacTimeValue baseObject)
        {
            Name = baseObject.Name;
            StartHour = baseObject.StartHour;
            StartMinute = baseObject.StartMinute;
            StartSecond = baseObject.StartSecond;
            FinishHour = baseObject.FinishHour;
            FinishMinute = baseObject.FinishMinute;
            FinishSecond = baseObject.FinishSecond;
            HasEndTime = baseObject.HasEndTime;
            Value = baseObject.Value;
            WeekDay = baseObject.WeekDay;
        }

        /// <summary>
        /// Reads a TimeValue element written by ToXml. Name and the seconds may be missing.
        /// </summary>
        public BacTimeValue(XmlNode timeValueNode)
        {
            Name = XmlUtils.GetAttributeWithDefault(timeValueNode, "Name", "");
            StartHour = Convert.ToInt32(timeValueNode.Attributes["StartHour"].Value);
            StartMinute = Convert.ToInt32(timeValueNode.Attributes["StartMinute"].Value);
            StartSecond = XmlUtils.GetAttributeWithDefault(timeValueNode, "StartSecond", 0);
            FinishHour = Convert.ToInt32(timeValueNode.Attributes["FinishHour"].Value);
            FinishMinute = Convert.ToInt32(timeValueNode.Attributes["FinishMinute"].Value);
            FinishSecond = XmlUtils.GetAttributeWithDefault(timeValueNode, "FinishSecond", 0);
            HasEndTime = Convert.ToBoolean(timeValueNode.Attributes["HasEndTime"].Value);
            // Invariant culture, as in ToXml, so a file saved on a comma-decimal system loads.
            Value = Convert.ToSingle(timeValueNode.Attributes["Value"].Value, CultureInfo.InvariantCulture);
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNode = xDoc.CreateElement("TimeValue");
            xNode.SetAttribute("Name", Name ?? "");
            xNode.SetAttribute("StartHour", StartHour.ToString());
            xNode.SetAttribute("StartMinute", StartMinute.ToString());
            xNode.SetAttribute("StartSecond", StartSecond.ToString());
            xNode.SetAttribute("FinishHour", FinishHour.ToString());
            xNode.SetAttribute("FinishMinute", FinishMinute.ToString());
            xNode.SetAttribute("FinishSecond", FinishSecond.ToString());
            xNode.SetAttribute("HasEndTime", HasEndTime.ToString());
            xNode.SetAttribute("Value", Value.ToString(CultureInfo.InvariantCulture));
            return xNode;
        }
    }
}
