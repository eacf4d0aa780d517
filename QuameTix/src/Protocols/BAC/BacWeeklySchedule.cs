using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// The time values of a schedule for each day of the week, index 0 for Monday through 6 for
    /// Sunday.
    /// </summary>
    public class BacWeeklySchedule
    {
        private static readonly string[] DayNodes = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

        public List<List<BacTimeValue>> WeekTimeValues { get; set; }

        /// <summary>
        /// Seven empty days.
        /// </summary>
        public BacWeeklySchedule()
        {
            WeekTimeValues = new List<List<BacTimeValue>>();
            for (int day = 0; day < DayNodes.Length; day++)
            {
                WeekTimeValues.Add(new List<BacTimeValue>());
            }
        }

        /// <summary>
        /// Copies every day and every time value, so the copy can be edited on its own.
        /// </summary>
        public BacWeeklySchedule(BacWeeklySchedule baseObject)
        {
            WeekTimeValues = new List<List<BacTimeValue>>();
            foreach (List<BacTimeValue> day in baseObject.WeekTimeValues)
            {
                List<BacTimeValue> dayCopy = new List<BacTimeValue>();
                foreach (BacTimeValue timeValue in day)
                {
                    dayCopy.Add(new BacTimeValue(timeValue));
                }
                WeekTimeValues.Add(dayCopy);
            }
        }

        /// <summary>
        /// Reads the WeeklyScheduler element BacSchedule writes: one element per day with its
        /// TimeValue children. A missing element or day gives an empty day.
        /// </summary>
        public BacWeeklySchedule(XmlNode weeklyNode) : this()
        {
            if (weeklyNode == null)
            {
                return;
            }
            for (int day = 0; day < DayNodes.Length; day++)
            {
                XmlNode dayNode = weeklyNode.SelectSingleNode(DayNodes[day]);
                if (dayNode == null)
                {
                    continue;
                }
                foreach (XmlNode timeValueNode in dayNode.SelectNodes("TimeValue"))
                {
                    WeekTimeValues[day].Add(new BacTimeValue(timeValueNode));
                }
            }
        }
    }
}
