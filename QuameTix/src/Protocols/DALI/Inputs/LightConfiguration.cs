/*
 * Holds the light-sensor settings of a DALI input and moves them between three forms: constructor
 * defaults, an XML element, and hexadecimal parameter strings. The XML constructor reads the same
 * attribute names that ToXML writes. Both format floats through the caller's CultureInfo, so a
 * saved element reads back correctly only with the same culture. Each ParseX method converts a hex
 * string to an integer, scales it by a fixed unit where one applies, and stores it. The matching
 * GetXParamString method divides back out, truncating any fraction. Parse methods log bad input
 * and return false instead of throwing.
 */
using System;
using System.Globalization;
using System.Xml;


namespace QuameTix.Protocols.DALI.Inputs
{
    public class LightConfiguration
    {
        public bool IlumEvEnabled { get; set; }

        public float ReportTime { get; set; }

        public bool ReportTimeEnabled { get; set; }

        public float DeadTime { get; set; }

        public float HysteresisMin { get; set; }

        public float Hysteresis { get; set; }

        public DaliInstanceCalibration Calibration { get; set; }

        /// <summary>
        /// Unit for one step of the report time parameter; ParseReportTime multiplies by it and
        /// GetReportTimeParamString divides by it.
        /// </summary>
        private readonly ushort tReport = 1; //1s

        /// <summary>
        /// Unit for one step of the dead time parameter, used the same way by ParseDeadTime and
        /// GetDeadTimeParamString.
        /// </summary>
        private readonly ushort tDead = 50; //50ms

        /// <summary>
        /// Defaults for a new input; they differ from the values the XML constructor falls back to
        /// when attributes are missing.
        /// </summary>
        public LightConfiguration()
        {
            IlumEvEnabled = true;
            ReportTime = 30;
            DeadTime = 1.5f;
            HysteresisMin = 1; //min lux change to produce event
            Hysteresis = 5; //max percent lux change to produce event
            ReportTimeEnabled = true;
            Calibration = new DaliInstanceCalibration();
        }

        public LightConfiguration(LightConfiguration baseObject)
        {
            IlumEvEnabled = baseObject.IlumEvEnabled;
            ReportTime = baseObject.ReportTime;
            DeadTime = baseObject.DeadTime;
            HysteresisMin = baseObject.HysteresisMin;
            Hysteresis = baseObject.Hysteresis;
            // A new calibration object is built from the source's, so the copy and the original do
            // not hold the same calibration instance.
            Calibration = new DaliInstanceCalibration(baseObject.Calibration);
            ReportTimeEnabled = baseObject.ReportTimeEnabled;

        }

        /// <summary>
        /// Missing attributes fall back to illumination events off, zero times and hysteresis, and
        /// report time enabled; the calibration is built from the CalibrationConfig child node.
        /// </summary>
        public LightConfiguration(XmlNode lightNode, CultureInfo cultureInfo)
        {
            IlumEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(lightNode, "Illumination", "False"));
            ReportTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(lightNode, "ReportTime", "0"), cultureInfo);
            DeadTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(lightNode, "DeadTime", "0"), cultureInfo);
            HysteresisMin = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(lightNode, "HysteresisMin", "0"), cultureInfo);
            Hysteresis = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(lightNode, "Hysteresis", "0"), cultureInfo);
            ReportTimeEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(lightNode, "ReportTimeEnabled", "True"));
            Calibration = new DaliInstanceCalibration(lightNode.SelectSingleNode("CalibrationConfig"));
        }

        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement xOccupancyConfig = xDoc.CreateElement("LightConfig");
            // Booleans are written as True or False, which Convert.ToBoolean in the XML
            // constructor reads back.
            xOccupancyConfig.SetAttribute("Illumination", IlumEvEnabled.ToString());
            xOccupancyConfig.SetAttribute("ReportTime", ReportTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("DeadTime", DeadTime.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("HysteresisMin", HysteresisMin.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("Hysteresis", Hysteresis.ToString(cultureInfo));
            xOccupancyConfig.SetAttribute("ReportTimeEnabled", ReportTimeEnabled.ToString());
            // The calibration settings are nested as a child element of LightConfig rather than as
            // attributes.
            xOccupancyConfig.AppendChild(Calibration.ToXML(xDoc, cultureInfo));
            return xOccupancyConfig;
        }

        /// <summary>
        /// Parse the DALI input report time parameter string 
        /// </summary>
        internal bool ParseReportTime(string value)
        {
            try
            {
                // Base 16, so "1E" gives 30 and, with the 1 s unit, ReportTime becomes 30; a
                // string that is not hex throws here, before any property changes.
                int tReportParam = Convert.ToInt32(value, 16);
                // Zero means disabled, and in that case ReportTime keeps its previous value.
                ReportTimeEnabled = (tReportParam != 0);
                if (ReportTimeEnabled)
                {
                    ReportTime = tReport * tReportParam;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any conversion failure is logged and reported as false, leaving every property
                // as it was.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input report time parameter string value
        /// </summary>
        internal int GetReportTimeParamString()
        {
            // The disabled state is reported as 0, the same code ParseReportTime treats as
            // disabled.
            if (!ReportTimeEnabled)
            {
                return 0;
            }
            // The cast applies to ReportTime before the integer division, so 30.7 gives 30.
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
                // "03" gives 3 * 50 = 150.
                DeadTime = tDead * tDeadParam;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input dead time parameter string value
        /// </summary>
        internal int GetDeadTimeParamString()
        {
            // Truncates to whole 50-unit steps: a DeadTime of 175 gives 3, and anything below 50,
            // such as the default 1.5, gives 0.
            return (int)DeadTime / tDead;
        }

        /// <summary>
        /// Parse the DALI input hysteresis minimum value parameter string 
        /// </summary>
        internal bool ParseHysteresisMin(string value)
        {
            try
            {
                int hystMinParam = Convert.ToInt32(value, 16);
                // Stored without scaling, so "0A" gives 10.
                HysteresisMin = hystMinParam;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input hysteresis minimum value parameter string
        /// </summary>
        internal int GetHysteresisMinParamString()
        {
            return (int)HysteresisMin;
        }

        /// <summary>
        /// Parse the DALI input hysteresis time parameter string 
        /// </summary>
        internal bool ParseHysteresisTime(string value)
        {
            try
            {
                int hystTimeParam = Convert.ToInt32(value, 16);
                // Values above 25 still return true but leave Hysteresis unchanged.
                if (hystTimeParam <= 25)
                {
                    Hysteresis = hystTimeParam;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get the DALI input hysteresis time parameter string value
        /// </summary>
        internal int GetHysteresisTimeParamString()
        {
            // Returns the whole part of Hysteresis with no scaling, the reverse of
            // ParseHysteresisTime.
            return (int)Hysteresis;
        }

    }

}
