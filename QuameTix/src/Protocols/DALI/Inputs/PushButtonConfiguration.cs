/*
 * Holds a DALI push-button's event switches and timing settings, along with defaults, copying, XML
 * load and save, and conversion between timing values and hex device parameters. Times are kept in
 * ms, or in s for StuckTime. Each ParseXxx method takes a hex string, multiplies it by a fixed
 * step and stores the result; the GetXxxParamString methods divide by the same step to get the
 * parameter back as an int. The XML constructor falls back to defaults when an attribute is
 * missing, and ToXML writes the same attribute names, so saved settings can be read back.
 */
using System;
using System.Xml;
using System.Globalization;

namespace QuameTix.Protocols.DALI.Inputs
{
    public class PushButtonConfiguration
    {
        #region Constants

        /// <summary>
        /// Step sizes for the device parameters: 20 per unit for the short, double and repeat times
        /// in ms, and 1 per unit for the stuck time in s.
        /// </summary>
        private const ushort TSHORT = 20;
        private const ushort TDOUBLE = 20;
        private const ushort TREPEAT = 20;
        private const ushort TSTUCK = 1;

        #endregion

        #region Properties

        public DaliBmsSignalPush BmsSignal { get; set; }

        public float BmsBitEventTime { get; set; }

        public bool ButtonReleaseEvEnabled { get; set; }

        public bool ButtonPressedEvEnabled { get; set; }

        public bool ShortPressEvEnabled { get; set; }

        public bool DoublePressEvEnabled { get; set; }

        public bool LongPressStartEvEnabled { get; set; }

        public bool LongPressRptEvEnabled { get; set; }

        public bool LongPressStopEvEnabled { get; set; }

        public bool ButtonStuckEvEnabled { get; set; }

        /// <summary>
        /// TS * 20 ms
        /// </summary>
        public float ShortTime { get; set; }

        /// <summary>
        /// TV * 20 ms
        /// </summary>
        public float ShortTimeMin { get; set; }

        /// <summary>
        /// TD * 20 ms
        /// </summary>
        public float DoubleTime { get; set; }

        /// <summary>
        /// TU * 20 ms
        /// </summary>
        public float DoubleTimeMin { get; set; }

        /// <summary>
        /// TR * 20 ms
        /// </summary>
        public float RepeatTime { get; set; }

        /// <summary>
        /// TK * 1 s
        /// </summary>
        public float StuckTime { get; set; }

        #endregion

        #region Constructor

        public PushButtonConfiguration()
        {
            // The XML constructor repeats these values as fallbacks for missing attributes
            // (BmsSignal falls back to enum value 0), so change both places together.
            this.BmsSignal = DaliBmsSignalPush.EVENT_BITFIELDS;
            this.BmsBitEventTime = 500;
            this.ButtonReleaseEvEnabled = true;
            this.ButtonPressedEvEnabled = true;
            this.ShortPressEvEnabled = true;
            this.DoublePressEvEnabled = false;
            this.LongPressStartEvEnabled = true;
            this.LongPressRptEvEnabled = true;
            this.LongPressStopEvEnabled = false;
            this.ButtonStuckEvEnabled = true;
            // At 20 ms per step, ShortTime 500 and ShortTimeMin 200 correspond to device
            // parameters 25 and 10, and RepeatTime 160 corresponds to 8.
            this.ShortTime = 500;
            this.ShortTimeMin = 200;
            this.DoubleTime = 0;
            this.DoubleTimeMin = 0;
            this.RepeatTime = 160;
            // StuckTime is in seconds with a 1 s step, so 20 means parameter 20.
            this.StuckTime = 20;
        }

        /// <summary>
        /// Copies every setting; all of them are enum, float or bool values, so the new object does
        /// not share state with baseObject.
        /// </summary>
        public PushButtonConfiguration(PushButtonConfiguration baseObject)
        {
            this.BmsSignal = baseObject.BmsSignal;
            this.BmsBitEventTime = baseObject.BmsBitEventTime;
            this.ButtonReleaseEvEnabled = baseObject.ButtonReleaseEvEnabled;
            this.ButtonPressedEvEnabled = baseObject.ButtonPressedEvEnabled;
            this.ShortPressEvEnabled = baseObject.ShortPressEvEnabled;
            this.DoublePressEvEnabled = baseObject.DoublePressEvEnabled;
            this.LongPressStartEvEnabled = baseObject.LongPressStartEvEnabled;
            this.LongPressRptEvEnabled = baseObject.LongPressRptEvEnabled;
            this.LongPressStopEvEnabled = baseObject.LongPressStopEvEnabled;
            this.ButtonStuckEvEnabled = baseObject.ButtonStuckEvEnabled;
            this.ShortTime = baseObject.ShortTime;
            this.ShortTimeMin = baseObject.ShortTimeMin;
            this.DoubleTime = baseObject.DoubleTime;
            this.DoubleTimeMin = baseObject.DoubleTimeMin;
            this.RepeatTime = baseObject.RepeatTime;
            this.StuckTime = baseObject.StuckTime;

        }

        public PushButtonConfiguration(XmlNode pushNode, CultureInfo cultureInfo)
        {
            // BmsSignal is stored as its integer value and parsed with Convert.ToInt32, so a
            // non-numeric attribute throws.
            this.BmsSignal = (DaliBmsSignalPush)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(pushNode, "BmsSignal", "0"));
            // Numeric attributes must be parsed with the same culture ToXML wrote them with, or a
            // decimal separator such as "," may be misread.
            this.BmsBitEventTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "BmsBitEventTime", 500), cultureInfo);
            // Flags are stored as "True"/"False" text, which Convert.ToBoolean accepts regardless
            // of case.
            this.ButtonReleaseEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "ButtonRelease", "True")); 
            this.ButtonPressedEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "ButtonPressed", "True"));
            this.ShortPressEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "ShortPress", "True"));
            this.DoublePressEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "DoublePress", "False"));
            this.LongPressStartEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "LongPressStart", "True"));
            this.LongPressRptEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "LongPressRepeat", "True"));
            this.LongPressStopEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "LongPressStop", "False"));
            this.ButtonStuckEvEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(pushNode, "ButtonStuck", "True"));
            this.ShortTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "ShortTime", 500), cultureInfo);
            this.ShortTimeMin = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "ShortTimeMin", 200), cultureInfo);
            this.DoubleTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "DoubleTime", 0), cultureInfo);
            this.DoubleTimeMin = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "DoubleTimeMin", 0), cultureInfo);
            this.RepeatTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "RepeatTime", 160), cultureInfo);
            this.StuckTime = Convert.ToSingle(XmlUtils.GetAttributeWithDefault(pushNode, "StuckTime", 20), cultureInfo);
        }

        #endregion

        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement point = xDoc.CreateElement("PushConfig");

            // Booleans are written without a culture and numbers with cultureInfo, mirroring how
            // the XML constructor reads them.
            point.SetAttribute("BmsSignal", ((int)this.BmsSignal).ToString());
            point.SetAttribute("BmsBitEventTime", this.BmsBitEventTime.ToString(cultureInfo));
            point.SetAttribute("ButtonRelease", this.ButtonReleaseEvEnabled.ToString());
            point.SetAttribute("ButtonPressed", this.ButtonPressedEvEnabled.ToString());
            point.SetAttribute("ShortPress", this.ShortPressEvEnabled.ToString());
            point.SetAttribute("DoublePress", this.DoublePressEvEnabled.ToString());
            point.SetAttribute("LongPressStart", this.LongPressStartEvEnabled.ToString());
            point.SetAttribute("LongPressRepeat", this.LongPressRptEvEnabled.ToString());
            point.SetAttribute("LongPressStop", this.LongPressStopEvEnabled.ToString());
            point.SetAttribute("ButtonStuck", this.ButtonStuckEvEnabled.ToString());
            point.SetAttribute("ShortTime", this.ShortTime.ToString(cultureInfo));
            point.SetAttribute("ShortTimeMin", this.ShortTimeMin.ToString(cultureInfo));
            point.SetAttribute("DoubleTime", this.DoubleTime.ToString(cultureInfo));
            point.SetAttribute("DoubleTimeMin", this.DoubleTimeMin.ToString(cultureInfo));
            point.SetAttribute("RepeatTime", this.RepeatTime.ToString(cultureInfo));
            point.SetAttribute("StuckTime", this.StuckTime.ToString(cultureInfo));

            return point;
        }

        /// <summary>
        /// Reads a hex device parameter and stores it in 20 ms steps: "19" is 25, giving ShortTime
        /// 500. A bad string is logged, leaves ShortTime unchanged and returns false; a null string
        /// converts to 0, and hex values with the top bit set parse as negative.
        /// </summary>
        internal bool ParseShortTime(string value)
        {

            try
            {
                int param = Convert.ToInt32(value, 16);
                this.ShortTime = (TSHORT * param);
                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }

        }

        /// <summary>
        /// Uses the same 20 ms step as ShortTime, so "A" (10) gives 200.
        /// </summary>
        internal bool ParseShortMinTime(string value)
        {
            try
            {
                int param = Convert.ToInt32(value, 16);
                this.ShortTimeMin = (TSHORT * param);

                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }
        }

        /// <summary>
        /// Same conversion using TDOUBLE, which is also 20; parameter 0, the default, gives a
        /// DoubleTime of 0.
        /// </summary>
        internal bool ParseDoubleTime(string value)
        {
            try
            {
                int param = Convert.ToInt32(value, 16);
                this.DoubleTime = (TDOUBLE * param);

                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }
        }

        /// <summary>
        /// Sets DoubleTimeMin with the same 20 ms step as DoubleTime.
        /// </summary>
        internal bool ParseDoubleMinTime(string value)
        {
            try
            {
                int param = Convert.ToInt32(value, 16);
                this.DoubleTimeMin = (TDOUBLE * param);

                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }
        }

        /// <summary>
        /// "8" gives 160 ms, the default RepeatTime.
        /// </summary>
        internal bool ParseRepeatTime(string value)
        {
            try
            {
                int param = Convert.ToInt32(value, 16);
                this.RepeatTime = (TREPEAT * param);

                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }
        }

        /// <summary>
        /// The stuck time uses a 1 s step, so the parsed parameter is stored as is: "14" gives 20
        /// s.
        /// </summary>
        internal bool ParseStuckTime(string value)
        {
            try
            {
                int param = Convert.ToInt32(value, 16);
                this.StuckTime = (TSTUCK * param);

                return true;
            }
            catch (Exception error)
            {
                SessionLog.WriteError(value, error);
                return false;
            }
        }

        /// <summary>
        /// Inverse of ParseShortTime: the float is truncated to int before the integer division, so
        /// 510 gives 25, the same as 500, and any remainder below one step is dropped.
        /// </summary>
        internal int GetShortTimeParamString()
        {
            return ((int)this.ShortTime / TSHORT);
        }

        /// <summary>
        /// Same truncating division by 20 as GetShortTimeParamString.
        /// </summary>
        internal int GetDoubleTimeParamString()
        {
            return ((int)this.DoubleTime / TDOUBLE); 
        }

        /// <summary>
        /// Divides by the 20 ms repeat step, so 160 gives 8.
        /// </summary>
        internal int GetRepeatTimeParamString()
        {
            return ((int)this.RepeatTime / TREPEAT);
        }

        /// <summary>
        /// With a step of 1, this only truncates StuckTime to whole seconds: 20.7 gives 20.
        /// </summary>
        internal int GetStuckTimeParamString()
        {
            return ((int)this.StuckTime / TSTUCK);
        }

    }

}
