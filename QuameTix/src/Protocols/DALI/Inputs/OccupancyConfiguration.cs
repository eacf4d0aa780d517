/*
 * Holds the occupancy-sensor settings of a DALI input: which events are enabled, plus hold,
 * report, dead and transition times. These can come from defaults, be copied through CopyFrom, or
 * be read from an XML element whose attributes ToXML writes back under the same names. They can
 * also be exchanged as hexadecimal parameter strings. Each ParseX method reads a hex string,
 * applies a fixed unit and any special codes, and stores the result. Its GetXParamString
 * counterpart reverses that with integer division. Floats are formatted and parsed with the
 * caller's CultureInfo, so the same culture must be used in both directions.
 */
using System;
using System.Globalization;
using System.Xml;

namespace QuameTix.Protocols.DALI.Inputs
{
    
    public class OccupancyConfiguration
    {
       
        public bool OccEvEnabled { get; set; }

        public bool VacantEvEnabled { get; set; }

        public bool RepeatEvEnabled { get; set; }

        public bool MovementEvEnabled { get; set; }

        public bool NoMovementEvEnabled { get; set; }

        public float HoldTime { get; set; }

        public float ReportTime { get; set; }

        public bool HoldTimeEnabled { get; set; }

        public bool ReportTimeEnabled { get; set; }

        public float DeadTime { get; set; }

        public float TransitionTime { get; set; }

        /// <summary>
        /// Unit for one hold time step; ParseHoldTime multiplies the parameter by it and
        /// GetHoldTimeParamString divides by it.
        /// </summary>
        private readonly ushort tHold = 10; //10s
        
        private readonly ushort tReport = 1; //1s
 
        private readonly ushort tDead = 50; //50ms
  
        private readonly ushort tTransition = 30; //30ms

        /// <summary>
        /// HoldTime 900 corresponds to hold parameter 90 through GetHoldTimeParamString, and
        /// ReportTime 20 to report parameter 20.
        /// </summary>
        public OccupancyConfiguration()
        {
            OccEvEnabled = true;
            VacantEvEnabled = true;
            RepeatEvEnabled = false;
            MovementEvEnabled = false;
            NoMovementEvEnabled = false;
            HoldTimeEnabled = true;
            ReportTimeEnabled = true;
            HoldTime = 900;
            ReportTime = 20;
            DeadTime = 0.1f;
            TransitionTime = 30;
        }
        public OccupancyConfiguration(OccupancyConfiguration baseObject)
        {
            CopyFrom(baseObject);
        }
        /// <summary>
        /// Copies every property but leaves the readonly unit fields at their initializers; a
        /// property added to the class must also be added here to be copied.
        /// </summary>
        private void CopyFrom(OccupancyConfiguration baseObject)
        {
            OccEvEnabled = baseObject.OccEvEnabled;
            VacantEvEnabled = baseObject.VacantEvEnabled;
            RepeatEvEnabled = baseObject.RepeatEvEnabled;
            MovementEvEnabled = baseObject.MovementEvEnabled;
            NoMovementEvEnabled = baseObject.NoMovementEvEnabled;
            HoldTime = baseObject.HoldTime;
            ReportTime = baseObject.ReportTime;
            DeadTime = baseObject.DeadTime;
            HoldTimeEnabled = baseObject.HoldTimeEnabled;
            ReportTimeEnabled = baseObject.ReportTimeEnabled;
            TransitionTime = baseObject.TransitionTime;
        }

        /// <summary>
        /// Missing attributes fall back to all events off, zero hold, report and dead times, a
        /// transition time of 30, and both enabled flags true.
        /// </summary>
        public OccupancyConfiguration(XmlNode occNode, CultureInfo cultureInfo)
        {
            OccEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "Occupancy", "False"));
            VacantEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "Vacant", "False"));
            RepeatEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "Repeat", "False"));
            MovementEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "Movement", "False"));
            NoMovementEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "NoMovement", "False"));

            // The times are read as text, so a fractional value such as the 0.1 s dead time comes
            // back unchanged (an integer default would pick the integer reader, giving 0 for it).
            HoldTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(occNode, "HoldTime", "0"), cultureInfo);
            ReportTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(occNode, "ReportTime", "0"), cultureInfo);
            DeadTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(occNode, "DeadTime", "0"), cultureInfo);
            TransitionTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(occNode, "TransitionTime", "30"), cultureInfo);
            HoldTimeEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "HoldTimeEnabled", "True"));
            ReportTimeEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(occNode, "ReportTimeEnabled", "True"));
        }

        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo)
        {
            // Uses the same attribute names the XML constructor reads, so an element round-trips
            // when the same CultureInfo is used.
            XmlElement xOccupancyConfig = xDoc.CreateElement("OccupancyConfig");
            xOccupancyConfig.SetAttribute("Occupancy", OccEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("Vacant", VacantEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("Repeat", RepeatEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("Movement", MovementEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("NoMovement", NoMovementEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("HoldTime", HoldTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("ReportTime", ReportTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("DeadTime", DeadTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("TransitionTime", TransitionTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("HoldTimeEnabled", HoldTimeEnabled.ToString());
            xOccupancyConfig.SetAttribute("ReportTimeEnabled", ReportTimeEnabled.ToString());


            return xOccupancyConfig;
        }

        /// <summary>
        /// Parse the DALI input hold time parameter string 
        /// </summary>
        internal bool ParseHoldTime(string value)
        {
            try
            {
                // "5A" is 90, giving HoldTime 900; a string that is not hex throws here, before
                // any property changes.
                int tHoldParam = Convert.ToInt32(value, 16);
                // 255 is the disabled code: HoldTimeEnabled turns false and HoldTime keeps its
                // previous value.
                HoldTimeEnabled = (tHoldParam != 255);
                if (HoldTimeEnabled)
                {
                    // Parameter 0 is stored as HoldTime 1 rather than 0, and
                    // GetHoldTimeParamString maps 1 back to 0.
                    if (tHoldParam == 0)
                    {
                        HoldTime = 1;
                    }
                    else
                    {
                        HoldTime = tHold * tHoldParam;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Passes the rejected string along with the exception to the log, then reports
                // failure to the caller.
                SessionLog.WriteError(value, ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input hold time parameter string value
        /// </summary>
        internal int GetHoldTimeParamString()
        {
            if (!HoldTimeEnabled)
            {
                return 255;
            }
            // Any other HoldTime below 10, such as 5, also divides to 0, which ParseHoldTime then
            // turns into 1.
            if (HoldTime == 1)
            {
                return 0;
            }
            // Integer division after the cast: 900 gives 90, and 905 also gives 90.
            return (int)HoldTime / tHold;
        }

        /// <summary>
        /// Parse the DALI input report time parameter string 
        /// </summary>
        internal bool ParseReportTime(string value)
        {
            try
            {
                int tReportParam = Convert.ToInt32(value, 16);
                // Zero disables reporting and leaves ReportTime unchanged;
                // GetReportTimeParamString returns 0 for that state.
                ReportTimeEnabled = (tReportParam != 0);
                if (ReportTimeEnabled)
                {
                    ReportTime = tReport * tReportParam;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(value, ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input report time parameter string value
        /// </summary>
        internal int GetReportTimeParamString()
        {
            if (!ReportTimeEnabled)
            {
                return 0;
            }
            // With the 1 s unit this only drops the fraction, so 20.9 gives 20.
            return (int)ReportTime / tReport;
        }

        /// <summary>
        /// Parse the DALI input dead time parameter string 
        /// </summary>
        internal bool ParseDeadTime(string value)
        {
            try
            {
                int tDeadParam = Convert.ToInt32(value, 16);
                // "02" gives 2 * 50 = 100.
                DeadTime = tDead * tDeadParam;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(value, ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input dead time parameter string value
        /// </summary>
        internal int GetDeadTimeParamString()
        {
            // Truncates to whole 50-unit steps: the default DeadTime of 0.1 gives 0, and 120 gives
            // 2.
            return (int)DeadTime / tDead;
        }


    }
}
