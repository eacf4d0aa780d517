using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Gateway clock settings: NTP server and update time, time zone, and whether the PC time is
    /// set on the gateway when a project is sent. Kept in the project XML (TimeConfiguration
    /// element) and written into the IBOX node of the XBL file.
    /// </summary>
    public class TimeConfiguration
    {
        /// <summary>
        /// IBOX children written by this class. Tags 1 to 11, 14, 15, 17, 18 and 19 belong to the
        /// other IBOX blocks.
        /// </summary>
        private const uint XBL_TAG_TIMEZONE = 12;
        private const uint XBL_TAG_NTP = 13;
        private const uint XBL_TAG_ID = 1;
        private const uint XBL_TAG_NTP_ENABLED = 1;
        private const uint XBL_TAG_NTP_ADDRESS = 2;
        private const uint XBL_TAG_NTP_UPDATE = 3;
        private const int MAX_LENGTH_NTP_ADDRESS = 64;

        private const string DEFAULT_NTP_ADDRESS = "pool.ntp.org";
        private const uint DEFAULT_NTP_UPDATE_TIME = 60;

        /// <summary>
        /// Offsets offered in the time zone list, in minutes, west to east. The position in this
        /// list is the TimeZoneIndex saved in the project.
        /// </summary>
        private static readonly int[] OffsetsMinutes =
        {
            -720, -660, -600, -570, -540, -480, -420, -360, -300, -240, -210, -180, -120, -60,
            0, 60, 120, 180, 210, 240, 270, 300, 330, 345, 360, 390, 420, 480, 525, 540, 570, 600,
            630, 660, 720, 765, 780, 840
        };

        /// <summary>
        /// Index of UTC in the list, the default zone.
        /// </summary>
        public static readonly uint UtcIndex = (uint)Array.IndexOf(OffsetsMinutes, 0);

        private static List<IntesisTimeZone> _timeZones;

        public bool Enabled { get; set; }
        public string NtpAddress { get; set; }
        public uint NtpUpdateTime { get; set; }
        public uint TimeZoneIndex { get; set; }
        public bool TimeSetEnabled { get; set; }

        public TimeConfiguration()
        {
            Enabled = false;
            NtpAddress = DEFAULT_NTP_ADDRESS;
            NtpUpdateTime = DEFAULT_NTP_UPDATE_TIME;
            TimeZoneIndex = UtcIndex;
            TimeSetEnabled = false;
        }

        /// <summary>
        /// A null node, or a missing attribute, gives the defaults of the parameterless
        /// constructor. An index outside the list falls back to UTC.
        /// </summary>
        public TimeConfiguration(XmlNode node) : this()
        {
            Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", Enabled);
            NtpAddress = XmlUtils.GetAttributeWithDefault(node, "NtpAddress", NtpAddress);
            NtpUpdateTime = XmlUtils.GetAttributeWithDefault(node, "NtpUpdateTime", NtpUpdateTime);
            TimeZoneIndex = XmlUtils.GetAttributeWithDefault(node, "TimeZoneIndex", TimeZoneIndex);
            TimeSetEnabled = XmlUtils.GetAttributeWithDefault(node, "TimeSetEnabled", TimeSetEnabled);
            if (TimeZoneIndex >= TimeZones.Count)
                TimeZoneIndex = UtcIndex;
        }

        /// <summary>
        /// The zones in index order, built once.
        /// </summary>
        internal static List<IntesisTimeZone> TimeZones
        {
            get
            {
                if (_timeZones == null)
                {
                    var zones = new List<IntesisTimeZone>();
                    for (int i = 0; i < OffsetsMinutes.Length; i++)
                    {
                        int offset = OffsetsMinutes[i];
                        string utc = offset == 0 ? "UTC" : "UTC" + (offset > 0 ? "+" : "-") +
                            (Math.Abs(offset) / 60).ToString("00") + ":" + (Math.Abs(offset) % 60).ToString("00");
                        zones.Add(new IntesisTimeZone
                        {
                            Index = i,
                            UtcString = utc,
                            DisplayName = "(" + utc + ")",
                            Id = utc,
                            // POSIX TZ form, where the sign is the opposite of the UTC offset: UTC+01:00
                            // is "<+0100>-01:00".
                            Zid = offset == 0 ? "UTC0" :
                                "<" + (offset > 0 ? "+" : "-") + (Math.Abs(offset) / 60).ToString("00") + (Math.Abs(offset) % 60).ToString("00") + ">" +
                                (offset > 0 ? "-" : "") + (Math.Abs(offset) / 60).ToString("00") + ":" + (Math.Abs(offset) % 60).ToString("00")
                        });
                    }
                    _timeZones = zones;
                }
                return _timeZones;
            }
        }

        /// <summary>
        /// Fills the combo with the zone names in index order, so SelectedIndex is TimeZoneIndex.
        /// </summary>
        public void PopulateTimeZoneCombo(ComboBox combo)
        {
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (IntesisTimeZone zone in TimeZones)
                combo.Items.Add(zone.DisplayName);
            combo.EndUpdate();
        }

        /// <summary>
        /// The command that sets the gateway clock to the PC time now, e.g. "DATETIME=31/12/2024
        /// 23:59:00". The gateway answers "OK".
        /// </summary>
        public static string ConstructSetTimeString()
        {
            return "DATETIME=" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Booleans are written as "True"/"False".
        /// </summary>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement timeNode = xDoc.CreateElement("TimeConfiguration");
            timeNode.SetAttribute("Enabled", Enabled.ToString());
            timeNode.SetAttribute("NtpAddress", NtpAddress ?? "");
            timeNode.SetAttribute("NtpUpdateTime", NtpUpdateTime.ToString());
            timeNode.SetAttribute("TimeZoneIndex", TimeZoneIndex.ToString());
            timeNode.SetAttribute("TimeSetEnabled", TimeSetEnabled.ToString());
            return timeNode;
        }

        /// <summary>
        /// Time zone node (tag 12) holding the zone id (tag 1) as a NUL-ended string. Null when the
        /// application has no time zone support.
        /// </summary>
        internal XblElement GetTimeZoneXbl(bool timeZoneAvailable)
        {
            if (!timeZoneAvailable)
                return null;

            XblNode node = new XblNode(XBL_TAG_TIMEZONE, 0, null, true);
            byte[] id = XBLParser.ConvertStringToByteArrayNull(GetZone().Zid, MAX_LENGTH_NTP_ADDRESS);
            node.Items.Add(new XblNode(XBL_TAG_ID, (uint)id.Length, id, false));
            return node;
        }

        /// <summary>
        /// NTP node (tag 13): enabled byte (tag 1), server as a NUL-ended string (tag 2) and update
        /// time as two bytes, most significant first (tag 3). Null when the application has no time
        /// zone support.
        /// </summary>
        internal XblElement GetNtpXbl(bool timeZoneAvailable)
        {
            if (!timeZoneAvailable)
                return null;

            XblNode node = new XblNode(XBL_TAG_NTP, 0, null, true);
            node.Items.Add(new XblNode(XBL_TAG_NTP_ENABLED, 1, new byte[] { (byte)(Enabled ? 1 : 0) }, false));
            byte[] address = XBLParser.ConvertStringToByteArrayNull(NtpAddress ?? "", MAX_LENGTH_NTP_ADDRESS);
            node.Items.Add(new XblNode(XBL_TAG_NTP_ADDRESS, (uint)address.Length, address, false));
            ushort update = (ushort)Math.Min(NtpUpdateTime, ushort.MaxValue);
            node.Items.Add(new XblNode(XBL_TAG_NTP_UPDATE, 2, new byte[] { (byte)(update >> 8), (byte)update }, false));
            return node;
        }

        /// <summary>
        /// Takes the zone id read back from a gateway and selects its zone. An id that is not in
        /// the list leaves TimeZoneIndex as it was.
        /// </summary>
        internal void SetIdFromXbl(XblElement node)
        {
            if (node == null || node.rawContent == null)
                return;

            string id = Encoding.UTF8.GetString(node.rawContent).TrimEnd('\0');
            IntesisTimeZone zone = TimeZones.Find(x => x.Zid == id || x.Id == id);
            if (zone != null)
                TimeZoneIndex = (uint)zone.Index;
        }

        private IntesisTimeZone GetZone()
        {
            return TimeZoneIndex < TimeZones.Count ? TimeZones[(int)TimeZoneIndex] : TimeZones[(int)UtcIndex];
        }
    }
}
