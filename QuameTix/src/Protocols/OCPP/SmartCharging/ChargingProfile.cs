/*
 * Holds a charging profile made of profile settings, one charging schedule and a list of schedule
 * periods, and moves it to and from XML. The XmlNode constructors read attributes and child
 * elements in the same layout that the ToXML methods write, so saved profiles can be loaded back.
 * The copy constructors build new schedule and period objects, so an edited copy leaves its source
 * untouched. CheckParameters, CheckPeriods and the GetNext helpers test or extend the profile
 * while it is edited. The GetLoad methods turn the profile, its schedule and one period at a time
 * into text commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace QuameTix.Protocols.OCPP.SmartCharging
{
    public class ChargingProfile
    {
        /// <summary>Obtains or establishes the name of the profile.</summary>
        public string Name { get; set; }

        /// <summary>Obtains or establishes the Id of the profile.</summary>
        public int ProfileId { get; set; }

        /// <summary>
        ///     Obtains or establishes the transaction Id related to the connector.
        ///     If it is not defined, this value must be 0.
        /// </summary>
        public int TransactionId { get; set; }

        /// <summary>Obtains or establishes the stack level of the profile.</summary>
        public int StackLevel { get; set; }

        /// <summary>Obtains or establishes the purpose of the profile.</summary>
        public ProfilePurpose ProfilePurpose { get; set; }

        /// <summary>Obtains or establishes the kind of the profile (absolute or relative).</summary>
        public ProfileKind ProfileKind { get; set; }

        /// <summary>Obtains or establishes the kind of the recurrency (daily or weekly).</summary>
        public RecurrencyKind RecurrencyKind { get; set; }

        /// <summary>Obtains or establishes the start date and time of the profile recurrency.</summary>
        public DateTime ValidFrom { get; set; }

        /// <summary>Obtains or establishes the end date and time of the profile recurrency.</summary>
        public DateTime ValidTo { get; set; }

        /// <summary>Obtains or establishes the charging schedule of the profile.</summary>
        public ChargingSchedule ChargingSchedule { get; set; }

        /// <summary>Obtains or establishes the schedule periods of the profile.</summary>
        public List<SchedulePeriod> SchedulePeriods { get; set; }

        /// <summary>
        /// The schedule and period list are created here so that ToXML, CheckParameters, GetNextId
        /// and the command builders can use them without null checks.
        /// </summary>
        public ChargingProfile()
        {
            ChargingSchedule = new ChargingSchedule();
            SchedulePeriods = new List<SchedulePeriod>();
        }

        /// <summary>
        /// Deep copy: the schedule and each period are cloned rather than shared, so changing a
        /// period on the copy does not change the original.
        /// </summary>
        public ChargingProfile(ChargingProfile baseObject)
        {
            Name = baseObject.Name;
            ProfileId = baseObject.ProfileId;
            TransactionId = baseObject.TransactionId;
            StackLevel = baseObject.StackLevel;
            ProfilePurpose = baseObject.ProfilePurpose;
            ProfileKind = baseObject.ProfileKind;
            RecurrencyKind = baseObject.RecurrencyKind;
            ValidFrom = baseObject.ValidFrom;
            ValidTo = baseObject.ValidTo;
            ChargingSchedule = new ChargingSchedule(baseObject.ChargingSchedule);
            SchedulePeriods = new List<SchedulePeriod>();
            foreach (SchedulePeriod schedPeriod in baseObject.SchedulePeriods)
            {
                SchedulePeriods.Add(new SchedulePeriod(schedPeriod));
            }
        }

        /// <summary>
        /// If an attribute is missing, Attributes[...] returns null and reading .Value throws; a
        /// non-numeric value makes Convert.ToInt32 throw FormatException. The enum casts accept any
        /// integer, including values that have no named member.
        /// </summary>
        public ChargingProfile(XmlNode profileNode)
        {
            Name = profileNode.Attributes["Name"].Value;
            ProfileId = Convert.ToInt32(profileNode.Attributes["ProfileId"].Value);
            TransactionId = Convert.ToInt32(profileNode.Attributes["TransactionId"].Value);
            StackLevel = Convert.ToInt32(profileNode.Attributes["StackLevel"].Value);
            ProfilePurpose = (ProfilePurpose)Convert.ToInt32(profileNode.Attributes["ProfilePurpose"].Value);
            ProfileKind = (ProfileKind)Convert.ToInt32(profileNode.Attributes["ProfileKind"].Value);
            RecurrencyKind = (RecurrencyKind)Convert.ToInt32(profileNode.Attributes["RecurrencyKind"].Value);

            // ParseExact tries the four formats in turn with the invariant culture, so "/" and "."
            // match literally. The text must fit one format exactly, with a 24-hour time and
            // seconds; otherwise it throws FormatException.
            ValidFrom = DateTime.ParseExact(profileNode.Attributes["ValidFrom"].Value, 
                new string[] {"dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" }, 
                CultureInfo.InvariantCulture, DateTimeStyles.None);
            ValidTo = DateTime.ParseExact(profileNode.Attributes["ValidTo"].Value,
                new string[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None);

            var auxNode = profileNode.SelectSingleNode("ChargingSchedule");
            ChargingSchedule = new ChargingSchedule(auxNode);

            // The periods element is optional; ParseSchedulePeriods handles its absence.
            auxNode = profileNode.SelectSingleNode("SchedulePeriods");
            ParseSchedulePeriods(auxNode);
        }

        private void ParseSchedulePeriods(XmlNode auxNode)
        {
            // When the element is absent, this constructor never assigns SchedulePeriods, so the
            // list stays null.
            if (auxNode == null)
                return;

            var perNodes = auxNode.SelectNodes("SchedulePeriod");
            // A new list replaces any existing one and gets one period for each SchedulePeriod
            // child, in document order.
            SchedulePeriods = new List<SchedulePeriod>();
            foreach(XmlNode periodNode in perNodes)
            {
                SchedulePeriods.Add(new SchedulePeriod(periodNode));
            }
        }

        /// <summary>
        /// Enums are written as their integer values, matching the casts in the XmlNode
        /// constructor. The element is created but not attached; the caller appends it where it
        /// belongs.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            var masterNode = xDoc.CreateElement("ChargingProfile");

            masterNode.SetAttribute("Name", Name);
            masterNode.SetAttribute("ProfileId", ProfileId.ToString());
            masterNode.SetAttribute("TransactionId", TransactionId.ToString());
            masterNode.SetAttribute("StackLevel", StackLevel.ToString());
            masterNode.SetAttribute("ProfilePurpose", ((int) ProfilePurpose).ToString());
            masterNode.SetAttribute("ProfileKind", ((int) ProfileKind).ToString());
            masterNode.SetAttribute("RecurrencyKind", ((int) RecurrencyKind).ToString());
            // Written with the invariant culture, so "/" stays a slash and the Gregorian calendar
            // is used. The parsers also accept dotted dates.
            masterNode.SetAttribute("ValidFrom", ValidFrom.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            masterNode.SetAttribute("ValidTo", ValidTo.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));

            var xChargSch = ChargingSchedule.ToXML(xDoc);
            masterNode.AppendChild(xChargSch);

            // The SchedulePeriods element is written even when the list is empty, so reading it
            // back yields an empty list rather than an unassigned one.
            var xSchPeriods = xDoc.CreateElement("SchedulePeriods");
            foreach (var schPer in SchedulePeriods)
            {
                xSchPeriods.AppendChild(schPer.ToXML(xDoc));
            }
            masterNode.AppendChild(xSchPeriods);

            return masterNode;
        }

        /// <summary>
        /// Each charger limit set to -1 turns off its check. Failures are collected into message,
        /// and the method returns true only when none was found.
        /// </summary>
        internal bool CheckParameters(ChargingProfileInfo actualCharger, out string message)
        {
            message = "";

            if (actualCharger.MaxStackLevel != -1)
            {
                // Only a profile stack level above the charger maximum fails; an equal level
                // passes.
                if(actualCharger.MaxStackLevel < StackLevel)
                {
                    message = Resources.check_stackLevel;
                }
            }
            if(actualCharger.AllowedUnits != -1)
            {
                // AllowedUnits 0 flags every unit, 1 flags AMPERES, 2 flags WATTS, and 3 or any
                // other value accepts both. For example, AllowedUnits 2 with a WATTS schedule adds
                // the rate-unit message.
                switch (actualCharger.AllowedUnits)
                {
                    case 0:
                        // Messages are joined with a leading "\n", so when the stack check passed
                        // the text starts with a newline.
                        message += "\n" + Resources.check_rateUnit;
                        break;
                    case 1:
                        if(ChargingSchedule.ChargingRateUnit == ChargingRateUnit.AMPERES)
                        {
                            message += "\n" + Resources.check_rateUnit;
                        }
                        break;
                    case 2:
                        if(ChargingSchedule.ChargingRateUnit == ChargingRateUnit.WATTS)
                        {
                            message += "\n" + Resources.check_rateUnit;
                        }
                        break;
                    case 3:
                    default:
                        break;
                }
            }
            
            if(actualCharger.MaxSchedules != -1)
            {
                // Too many periods returns false at once, with the stack and unit messages
                // gathered so far still in message.
                if(actualCharger.MaxSchedules < SchedulePeriods.Count)
                {
                    message += "\n" + Resources.check_periods;
                    return false;
                }
            }

            // An empty message means every active check passed, and the success text replaces it.
            if (string.IsNullOrEmpty(message))
            {
                message = Resources.message_ok;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the smallest non-negative PeriodId not yet in use. Range is evaluated lazily, so
        /// the search stops at the first gap; with ids {0, 1, 3} the result is 2. Negative ids
        /// never block a value.
        /// </summary>
        internal int GetNextId()
        {
            var existingIdsList = SchedulePeriods.Select(x => x.PeriodId).Distinct().ToList();
            return Enumerable.Range(0, int.MaxValue).Except(existingIdsList).First();
        }

        /// <summary>
        /// The search starts from the header followed by profileID and counts up until no period
        /// has that name. With header "P", profileID 2 and periods named "P2" and "P3", the result
        /// is "P4".
        /// </summary>
        internal string GetNextIdScheduleName(string header, int profileID)
        {
            int counter = profileID;
            string nextName = header + profileID.ToString();
            while(SchedulePeriods.Any(x => x.Name == nextName ))
            {
                counter++;
                nextName = header + counter.ToString();
            }
            return nextName;
        }

        internal bool CheckPeriods()
        {
            // Groups the periods by PeriodId and keeps the keys that occur more than once. Ids {1,
            // 2, 2} give [2], so the method returns false; an empty list returns true.
            var duplicatedGroups = SchedulePeriods.GroupBy(x => x.PeriodId)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList();
            if(duplicatedGroups.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Values go into the command in a fixed order. connectorId defaults to 0 when the caller
        /// does not give one.
        /// </summary>
        internal string GetLoadProfileCommand(int connectorId = 0)
        {
            // Seconds since the 1970 epoch, found by plain subtraction without regard to
            // DateTimeKind. The cast drops fractions; for example, one day and 0.5 seconds after
            // the epoch gives 86400.
            var from = (int)(ValidFrom.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            var to = (int)(ValidTo.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            return string.Format("1OC:CMD:LOADPRF,ID[{0}]:CNID[{1}]:TXID[{2}]:STKLVL[{3}]:PURP[{4}]:KIND[{5}]:RKIND[{6}]:VALIDF[{7}]:VALIDT[{8}]",
                ProfileId.ToString(),
                connectorId,
                TransactionId.ToString(),
                StackLevel.ToString(),
                ((int)ProfilePurpose).ToString(),
                ((int)ProfileKind).ToString(),
                ((int)RecurrencyKind).ToString(),
                from.ToString(),
                to.ToString());
        }

        internal string GetLoadScheduleCommand()
        {
            // The start field comes from the profile's ValidFrom; StartSchedule is not used by
            // this command.
            var start = (int)(ValidFrom.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            return string.Format("1OC:CMD:LOADSCH,DURATION[{0}]:STARTSCH[{1}]:UNIT[{2}]:MINRATE[{3}]",
                ChargingSchedule.Duration.ToString(),
                start.ToString(),
                ((int)ChargingSchedule.ChargingRateUnit).ToString(),
                ChargingSchedule.MinChargingRate.ToString());
        }

        internal string GetLoadPeriodCommand(int index)
        {
            // index is a position in the list, not a PeriodId; a value outside the list makes the
            // List indexer throw ArgumentOutOfRangeException.
            return SchedulePeriods[index].GetLoadPeriodCommand();
        }
    }

    public class ChargingSchedule
    {
        /// <summary>Obtains or establishes the duration of the charging schedule in seconds.</summary>
        public int Duration { get; set; }

        /// <summary>Obtains or establishes the start date and time of the charging schedule.</summary>
        public DateTime StartSchedule { get; set; }

        /// <summary>Obtains or establishes the charging rate unit, either W or A.</summary>
        public ChargingRateUnit ChargingRateUnit { get; set; }

        /// <summary>Obtains or establishes the minimum charging rate supported by the electric vehicle.</summary>
        public decimal MinChargingRate { get; set; }
        /// <summary>
        /// New schedules start at the current local time, in watts, with zero duration and minimum
        /// rate.
        /// </summary>
        public ChargingSchedule()
        {
            Duration = 0;
            StartSchedule = System.DateTime.Now;
            ChargingRateUnit = ChargingRateUnit.WATTS;
            MinChargingRate = 0;
        }
        public ChargingSchedule(ChargingSchedule baseObject)
        {
            Duration = baseObject.Duration;
            StartSchedule = baseObject.StartSchedule;
            ChargingRateUnit = baseObject.ChargingRateUnit;
            MinChargingRate = baseObject.MinChargingRate;
        }

        /// <summary>
        /// Reads the same attributes that ToXML writes, with the same four date formats as the
        /// profile. A missing attribute or a non-numeric value throws.
        /// </summary>
        public ChargingSchedule(XmlNode chargSchNode)
        {
            Duration = Convert.ToInt32(chargSchNode.Attributes["Duration"].Value);
            StartSchedule = DateTime.ParseExact(chargSchNode.Attributes["StartSchedule"].Value,
                new string[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None);
            ChargingRateUnit = (ChargingRateUnit)Convert.ToInt32(chargSchNode.Attributes["ChargingRateUnit"].Value);
            MinChargingRate = Convert.ToInt32(chargSchNode.Attributes["MinChargingRate"].Value);
        }

        /// <summary>
        /// Unlike the profile and period versions, this method is public and returns XmlElement;
        /// the caller attaches the element.
        /// </summary>
        public XmlElement ToXML(XmlDocument xDoc)
        {
            var masterNode = xDoc.CreateElement("ChargingSchedule");

            masterNode.SetAttribute("Duration", Duration.ToString());
            masterNode.SetAttribute("StartSchedule", StartSchedule.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            masterNode.SetAttribute("ChargingRateUnit", ((int)ChargingRateUnit).ToString());
            masterNode.SetAttribute("MinChargingRate", MinChargingRate.ToString());

            return masterNode;
        }
    }

    public class SchedulePeriod
    {
        /// <summary>Obtains or establishes a name to identify the period.</summary>
        public string Name { get; set; }

        /// <summary>Obtains or establishes the period number.</summary>
        public int PeriodId { get; set; }

        /// <summary>Obtains or establishes the start period in seconds from the start of the schedule.</summary>
        public int StartPeriod { get; set; }

        /// <summary>
        ///     Obtains or establishes the maximum power or current that can be received on the electric vehicle during each phase for the specified period.
        /// </summary>
        public int Limit { get; set; }

        /// <summary>Obtains or establishes the number of phases that can be used by the electric vehicle during the specified period.</summary>
        public int NumberPhases { get; set; }

        /// <summary>
        /// Leaves Name null and the numbers at zero; callers fill them in, for example with
        /// GetNextId and GetNextIdScheduleName.
        /// </summary>
        public SchedulePeriod()
        {
        }
        public SchedulePeriod(SchedulePeriod baseObject)
        {
            Name = baseObject.Name;
            PeriodId = baseObject.PeriodId;
            StartPeriod = baseObject.StartPeriod;
            Limit = baseObject.Limit;
            NumberPhases = baseObject.NumberPhases;
        }
        /// <summary>
        /// Each of the five attributes must be present; the numbers must be integers or
        /// Convert.ToInt32 throws.
        /// </summary>
        public SchedulePeriod(XmlNode periodNode)
        {
            Name = periodNode.Attributes["Name"].Value.ToString();
            PeriodId = Convert.ToInt32(periodNode.Attributes["PeriodId"].Value);
            StartPeriod = Convert.ToInt32(periodNode.Attributes["StartPeriod"].Value);
            Limit = Convert.ToInt32(periodNode.Attributes["Limit"].Value);
            NumberPhases = Convert.ToInt32(periodNode.Attributes["NumberPhases"].Value);
        }

        internal XmlNode ToXML(XmlDocument xDoc)
        {
            var masterNode = xDoc.CreateElement("SchedulePeriod");

            masterNode.SetAttribute("Name", Name);
            masterNode.SetAttribute("PeriodId", PeriodId.ToString());
            masterNode.SetAttribute("StartPeriod", StartPeriod.ToString());
            masterNode.SetAttribute("Limit", Limit.ToString());
            masterNode.SetAttribute("NumberPhases", NumberPhases.ToString());

            return masterNode;
        }

        /// <summary>
        /// The INDEX field carries PeriodId, not the period's position in the profile's list.
        /// </summary>
        internal string GetLoadPeriodCommand()
        {
            return string.Format("1OC:CMD:LOADSCHPRD,INDEX[{0}]:STARTPERIOD[{1}]:LIMIT[{2}]:NPHASES[{3}]",
                PeriodId.ToString(),
                StartPeriod.ToString(),
                Limit.ToString(),
                NumberPhases.ToString());
        }
    }
}
