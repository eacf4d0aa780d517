/*
 * Represents a BACnet date in which the day, month, year and weekday can each be a wildcard or a
 * special value, and converts it between a slash-separated text form and plain numbers. The string
 * constructor and ToDateTimeString are inverses over these codes: 255 means any value, day 32 is
 * "Last Day", months 13 and 14 are "Odd" and "Even", and weekdays run from 1 for Monday to 7 for
 * Sunday. ToDefString writes the raw numbers instead. The two private converters map weekday
 * names, and both fall back to the any-value.
 */
using System;

namespace QuameTix.Protocols.BAC
{
    public class BacnetDateEntry
    {
        private int _year;
        private int _month;
        private int _day;
        private int _weekDay;

        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }

        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }

        public int Day
        {
            get { return _day; }
            set { _day = value; }
        }

        public int WeekDay
        {
            get { return _weekDay; }
            set { _weekDay = value; }
        }

        /// <summary>
        /// Constructor - Creates DateEntry of today
        /// </summary>
        public BacnetDateEntry()
        {
            // The weekday comes from the English name of DayOfWeek, so Monday gives 1 and Sunday
            // gives 7.
            _year = DateTime.Now.Year;
            _month = DateTime.Now.Month;
            _day = DateTime.Now.Day;
            _weekDay = ConvertWeekdayToInt(DateTime.Now.DayOfWeek.ToString());
        }

        /// <summary>
        /// The weekday is not set here and stays 0, which ToDateTimeString prints as "*" and
        /// ToDefString prints as 0.
        /// </summary>
        public BacnetDateEntry(DateTime thisDate)
        {
            _year = thisDate.Year;
            _month = thisDate.Month;
            _day = thisDate.Day;
        }

        /// <summary>
        /// Constructor - This expects a string in the format - d/M/y/ddd
        /// </summary>
        /// <param name="thisDate"></param>
        public BacnetDateEntry(string thisDate)
        {
            string[] aDate = thisDate.Split('/');
            switch(aDate[0])
            {
                case "*":
                    _day = 255;
                    break;
                case "Last Day":
                    _day = 32;
                    break;
                default:
                    _day = Convert.ToInt32(aDate[0]);
                    break;
            }

            switch (aDate[1])
            {
                case "*":
                    _month = 255;
                    break;
                case "Odd":
                    _month = 13;
                    break;
                case "Even":
                    _month = 14;
                    break;
                default:
                    _month = Convert.ToInt32(aDate[1]);
                    break;
            }

            if (aDate[2] == "*")
            {
                _year = 255;
            }
            else
            {
                _year = Convert.ToInt32(aDate[2]);
            }
            if (aDate[3] == "*")
                _weekDay = 255;
            else
                _weekDay = ConvertWeekdayToInt(aDate[3]);

        }

        internal string ToDateTimeString()
        {
            string retString = "";

            switch (_day)
            {
                case 255:
                    retString += "*/";
                    break;
                case 32:
                    retString += "Last Day/";
                    break;
                default:
                    retString += _day.ToString() + "/";
                    break;
            }

            switch (_month)
            {
                case 255:
                    retString += "*/";
                    break;
                case 13:
                    retString += "Odd/";
                    break;
                case 14:
                    retString += "Even/";
                    break;
                default:
                    retString += _month.ToString() + "/";
                    break;
            }

            if (_year == 255)
            {
                retString += "*/";
            }
            else
            {
                retString += _year.ToString() + "/";
            }

            if (_weekDay == 255)
                retString += "*";
            else
                retString += ConvertIntToWeekday(_weekDay);

            return retString;
        }

        /// <summary>
        /// Writes the stored numbers with no keyword mapping, for example "32/13/255/5". If this is
        /// passed back to the string constructor, day, month and year survive as numbers, but the
        /// numeric weekday is not a name and becomes 255.
        /// </summary>
        internal string ToDefString()
        {
            return "" + _day.ToString() + "/" + _month.ToString() + "/" + _year.ToString() + "/" + _weekDay.ToString();
        }

        private string ConvertIntToWeekday(int weekIndex)
        {
            switch (weekIndex)
            {
                case 1:
                    return "Monday";
                case 2:
                    return "Tuesday";
                case 3:
                    return "Wednesday";
                case 4:
                    return "Thursday";
                case 5:
                    return "Friday";
                case 6:
                    return "Saturday";
                case 7:
                    return "Sunday";
                default:
                    return "*";
            }
        }

        /// <summary>
        /// Matches full English names, case-sensitively; anything else, including "*", maps to 255.
        /// </summary>
        private int ConvertWeekdayToInt(string weekDay)
        {
            switch (weekDay)
            {
                case "Monday":
                    return 1;
                case "Tuesday":
                    return 2;
                case "Wednesday":
                    return 3;
                case "Thursday":
                    return 4;
                case "Friday":
                    return 5;
                case "Saturday":
                    return 6;
                case "Sunday":
                    return 7;
                default:
                    return 255;
            }
        }
    }
}
