using System;
using System.Globalization;
using System.Xml;

namespace QuameTix.Protocols.DALI.Inputs
{
    /// <summary>
    /// Settings of one absolute input (slider or position sensor): the position event, the report
    /// and dead times, and how the value is shown to the BMS. The times are turned into
    /// hexadecimal device parameters and back by the Parse/Get pairs, like the other instance
    /// configurations.
    /// </summary>
    public class AbsolutInputConfiguration
    {
        public DaliBmsSignalAbs BmsSignal { get; set; }

        public bool PositionEvEnabled { get; set; }

        /// <summary>
        /// Seconds between periodic reports.
        /// </summary>
        public int ReportTime { get; set; }

        public bool ReportTimeEnabled { get; set; }

        /// <summary>
        /// Milliseconds between two consecutive events.
        /// </summary>
        public float DeadTime { get; set; }

        /// <summary>
        /// Step for the report time parameter. ReportTime is the parameter times this step, so 0x1E
        /// gives 30.
        /// </summary>
        private readonly ushort tReport = 1; //1s

        /// <summary>
        /// Step for the dead time parameter, so 0x02 gives 100.
        /// </summary>
        private readonly ushort tDead = 50; //50ms

        public AbsolutInputConfiguration()
        {
            BmsSignal = DaliBmsSignalAbs.PERCENTAGE;
            PositionEvEnabled = true;
            ReportTime = 30;
            ReportTimeEnabled = true;
            DeadTime = 100;
        }

        public AbsolutInputConfiguration(AbsolutInputConfiguration baseObject)
        {
            BmsSignal = baseObject.BmsSignal;
            PositionEvEnabled = baseObject.PositionEvEnabled;
            ReportTime = baseObject.ReportTime;
            ReportTimeEnabled = baseObject.ReportTimeEnabled;
            DeadTime = baseObject.DeadTime;
        }

        /// <summary>
        /// Each missing attribute falls back to the value of the parameterless constructor, so a
        /// file written before absolute inputs existed still loads.
        /// </summary>
        public AbsolutInputConfiguration(XmlNode absNode, CultureInfo cultureInfo) : this()
        {
            if (absNode == null)
                return;

            BmsSignal = (DaliBmsSignalAbs)XmlUtils.GetAttributeWithDefault(absNode, "BmsSignal", (int)BmsSignal);
            PositionEvEnabled = XmlUtils.GetAttributeWithDefault(absNode, "Position", PositionEvEnabled);
            ReportTime = XmlUtils.GetAttributeWithDefault(absNode, "ReportTime", ReportTime);
            ReportTimeEnabled = XmlUtils.GetAttributeWithDefault(absNode, "ReportTimeEnabled", ReportTimeEnabled);
            DeadTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(absNode, "DeadTime", DeadTime.ToString(cultureInfo)), cultureInfo);
        }

        /// <summary>
        /// Attribute names must match the ones the XML constructor reads.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement xAbsolutConfig = xDoc.CreateElement("AbsolutConfig");
            xAbsolutConfig.SetAttribute("BmsSignal", ((int)BmsSignal).ToString());
            xAbsolutConfig.SetAttribute("Position", PositionEvEnabled.ToString());
            xAbsolutConfig.SetAttribute("ReportTime", ReportTime.ToString());
            xAbsolutConfig.SetAttribute("ReportTimeEnabled", ReportTimeEnabled.ToString());
            xAbsolutConfig.SetAttribute("DeadTime", DeadTime.ToString(cultureInfo));
            return xAbsolutConfig;
        }

        /// <summary>
        /// Scale conversion from the raw value, 0 to 2^resolution - 1, to a percentage, 0 to 100.
        /// For example, resolution 8 maps 0..255 onto 0..100. A resolution below 1 gives no
        /// conversion.
        /// </summary>
        public Conversion GenerateConversion(int resolution)
        {
            if (resolution < 1)
            {
                return null;
            }

            var conv = new Conversion();
            conv.Type = QuameTix.Enums.ConversionType.SCALE;
            conv.Param1 = 0;
            conv.Param2 = (float)(Math.Pow(2, resolution) - 1);
            conv.Param3 = 0;
            conv.Param4 = 100;
            return conv;
        }

        /// <summary>
        /// Parse the DALI input report time parameter string
        /// </summary>
        internal bool ParseReportTime(string value)
        {
            try
            {
                int tReportParam = Convert.ToInt32(value, 16);
                // A parameter of 0 means reporting is off. ReportTime then keeps its old value.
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
            return ReportTime / tReport;
        }

        /// <summary>
        /// Parse the DALI input dead time parameter string
        /// </summary>
        internal bool ParseDeadTime(string value)
        {
            try
            {
                int tDeadParam = Convert.ToInt32(value, 16);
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
            return (int)DeadTime / tDead;
        }
    }
}
