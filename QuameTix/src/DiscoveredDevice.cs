/*
 * Maps a device's discovery reply onto properties. UpdateDeviceInformation checks the text for
 * each ':TAG:' marker and, where one is present, cuts out its value with GetThisInfoValue, or with
 * GetThisInfoValueHex for the license number. Tags are checked in a fixed order, so a later tag
 * can replace a value set by an earlier one. Fields whose tag is absent keep their previous value,
 * so the same object can be updated by several replies. License comments are derived from the
 * parsed license and app fields through JalvirixLicense, and the last two methods inspect the
 * parsed fields.
 */
using QuameTix.JalvirixUtils;
using System.Text.RegularExpressions;

namespace QuameTix
{
    public class DiscoveredDevice
    {
        /// <summary>
        /// Used as AppName when the reply carries ':NOAPP'. That check runs after APPNAME, so it
        /// replaces any name parsed from the same reply.
        /// </summary>
        private const string BL_MODE_STR = @"NO APP (Bootloader Mode)";

        // Constructor
        public DiscoveredDevice()
        {
            IsConnected = false;
        }

        // Module Discovery data mapping from received device information
        public DiscoveredDevice(string receivedString)
        {
            // Parsing starts from empty properties, so only tags present in receivedString get
            // values, and IsConnected stays false.
            UpdateDeviceInformation(receivedString);
        }

        public string SerialNumber { get; set; }
        public string MacAddress { get; set; }
        public string NetMask { get; set; }
        public string NetGateway { get; set; }
        public string CpuId { get; set; }
        public string UpTime { get; set; }
        public string DateTime { get; set; }
        public string RtcDisabled { get; set; }
        public string RtcBattery { get; set; }
        public string GatewayName { get; set; }
        public string AppName { get; set; }
        public string AppLicense { get; set; }
        public string CfgName { get; set; }
        public string AppVersion { get; set; }
        public string RcVersion { get; set; }
        public string CfgFileDate { get; set; }
        public string ExternalChanged { get; set; }
        public bool IsSwap { get; set; }
        public string NumXblErrors { get; set; }
        public string Dhcp { get; set; }
        public string InternalProtocol { get; set; }
        public string ExternalProtocol { get; set; }

        public string DeviceInfo {get; set;}
        public string Ip { get; set; }
        public string Port { get; set; }
        public string ComPort { get; set; }
        public string AppLicenseComment { get; set; }
        public string PcbID { get; set; }
        public string CaListVersion { get; set; }
        public string IntProtocolVersion { get; set; }
        public string ExtProtocolVersion { get; set; }
        public string ExtraProtocolVersion { get; set; }
        public bool DiscoveredByIP { get; set; }
        public bool IsConnected { get; set; }
        public string Platform { get; set; }
        public string AppId { get; set; }
        public string CompIds { get; set; }
        public string HwdIds { get; set; }



        public bool HicpEnabled { get; set; }

        public void UpdateDeviceInformation(string s)
        {
            string information = s;

            if (information.Contains(":GWNAME:"))
            {
                GatewayName = GetThisInfoValue(information, "GWNAME");
            }
            if (information.Contains(":SN:"))
            {
                SerialNumber = GetThisInfoValue(information, "SN");
            }
            if (information.Contains(":APPNAME:"))
            {
                AppName = GetThisInfoValue(information, "APPNAME");
            }
            if (information.Contains(":APPLIC:"))
            {
                // The tag is passed with its colon and usePunctuationMark true, so its length of 7
                // already covers the colon and nothing more is skipped.
                AppLicense = GetThisInfoValue(information, "APPLIC:", true);
            }
            if (information.Contains(":APPLIC:"))
            {
                // Runs after AppLicense is set above and uses whatever AppName holds now, from
                // this reply or an earlier one.
                AppLicenseComment = JalvirixLicense.GetLicenseComment(AppLicense, AppName);
            }
            if (information.Contains(":LICENSE:"))
            {
                // LICENSE replaces any APPLIC value with the decimal text of a hexadecimal number,
                // and the comment below is recomputed from it.
                AppLicense = GetThisInfoValueHex(information, "LICENSE");
            }
            if (information.Contains(":LICENSE:"))
            {
                AppLicenseComment = JalvirixLicense.GetLicenseComment(AppLicense, AppName);
            }
            if (information.Contains(":RCF:"))
            {
                // RCF overrides any license comment derived above.
                AppLicenseComment = GetThisInfoValue(information, "RCF");
            }
            if (information.Contains(":APPVERSION:"))
            {
                AppVersion = GetThisInfoValue(information, "APPVERSION");
            }
            if (information.Contains(":RC:"))
            {
                // With the leading colon in the tag, its length of 3 plus the one skipped
                // character starts the value right after ':RC:'.
                RcVersion = GetThisInfoValue(information, ":RC");
            }
            if (information.Contains(":CFGNAME:"))
            {
                CfgName = GetThisInfoValue(information, "CFGNAME");
            }
            if (information.Contains(":CFGFILEDATE:"))
            {
                CfgFileDate = GetThisInfoValue(information, "CFGFILEDATE");
            }
            if (information.Contains(":CFGFILEXCHG:"))
            {
                ExternalChanged = GetThisInfoValue(information, "CFGFILEXCHG");
            }
            if (information.Contains(":CFGERRORS:"))
            {
                NumXblErrors = GetThisInfoValue(information, "CFGERRORS");
            }
            if (information.Contains(":ETHMAC:"))
            {
                MacAddress = GetThisInfoValue(information, "ETHMAC");
            }
            if (information.Contains(":NETIP:"))
            {
                Ip = GetThisInfoValue(information, "NETIP");
            }
            if (information.Contains(":NETMASK:"))
            {
                NetMask = GetThisInfoValue(information, "NETMASK");
            }
            if (information.Contains(":NETGW:"))
            {
                NetGateway = GetThisInfoValue(information, "NETGW");
            }
            if (information.Contains(":CPUID:"))
            {
                CpuId = GetThisInfoValue(information, "CPUID");
            }
            if (information.Contains(":NETDHCP:"))
            {
                Dhcp = GetThisInfoValue(information, "NETDHCP");
            }
            if (information.Contains(":UPTIME:"))
            {
                UpTime = GetThisInfoValue(information, "UPTIME");
            }
            if (information.Contains(":DATETIME:"))
            {
                DateTime = GetThisInfoValue(information, "DATETIME");
            }
            if (information.Contains(":RTCBATTERY:"))
            {
                RtcBattery = GetThisInfoValue(information, "RTCBATTERY");
            }
            if (information.Contains(":COMPID:"))
            {
                // Sets AppId from COMPID. An APPID tag further down replaces it.
                AppId = GetThisInfoValue(information, "COMPID:", true);
            }
            if (information.Contains(":PCBID:"))
            {
                PcbID = GetThisInfoValue(information, "PCBID");
            }
            if (information.Contains(":CALISTVERSION:"))
            {
                CaListVersion = GetThisInfoValue(information, "CALISTVERSION");
            }
            if (information.Contains(":P0VERSION:"))
            {
                IntProtocolVersion = GetThisInfoValue(information, "P0VERSION");
            }
            if (information.Contains(":P1VERSION:"))
            {
                ExtProtocolVersion = GetThisInfoValue(information, "P1VERSION");
            }
            if (information.Contains(":P2VERSION:"))
            {
                ExtraProtocolVersion = GetThisInfoValue(information, "P2VERSION");
            }

            if (information.Contains(":APPID:"))
            {
                // APPID sets the platform to '700 Series' and overrides any COMPID value. The
                // comment is rebuilt with the S700 variant from whichever AppLicense was parsed so
                // far.
                Platform = "700 Series";
                AppId = GetThisInfoValue(information, "APPID");
                AppLicenseComment = JalvirixLicense.GetLicenseCommentS700(AppLicense, AppId);
            }
            if (information.Contains(":PLATFORM:"))
            {
                // PLATFORM is checked after APPID, so an explicit value replaces '700 Series'.
                Platform = GetThisInfoValue(information, "PLATFORM");
            }
            if (information.Contains(":COMPIDs:"))
            {
                CompIds = GetThisInfoValue(information, "COMPIDs");
            }
            if (information.Contains(":HWIDs:"))
            {
                HwdIds = GetThisInfoValue(information, "HWIDs");
            }

            if (information.Contains(":NOAPP"))
            {
                AppName = BL_MODE_STR;
            }

            // Once Ip validates, DiscoveredByIP becomes true, and this method never sets it back
            // to false.
            if (CommonUtils.ValidateIp(Ip))
                DiscoveredByIP = true;

        }

        /// <summary>
        /// Returns the text after the first occurrence of v. With more than one CRLF in the string,
        /// the value ends at the next CRLF. Otherwise it ends at the next 'INFO', or at the end of
        /// the string, so a single-line reply can yield later fields too. Unless usePunctuationMark
        /// is set, the one character after v (the colon) is skipped. Example:
        /// ':SN:AB12\r\n:APPNAME:Foo\r\n' with v 'SN' gives start 1 and end 8, so Substring(4, 4)
        /// is 'AB12'.
        /// </summary>
        public string GetThisInfoValue(string information, string v, bool usePunctuationMark = false)
        {
            string aux = information;
            int iFirstLetter;
            int iLastLetter;
            int numlines = Regex.Matches(information, "\r\n").Count;

            // v must be present, and callers check Contains first, because a start of -1 would
            // make the next IndexOf throw.
            iFirstLetter = aux.IndexOf(v);
            if (numlines > 1)
            {
                iLastLetter = aux.IndexOf("\r\n", iFirstLetter);
            }else{
                iLastLetter = aux.IndexOf("INFO", iFirstLetter);
            }
            if (iLastLetter == -1)
            {
                iLastLetter = information.Length;
            }
            int mod = usePunctuationMark ? 0 : 1;
            return information.Substring(iFirstLetter + v.Length + mod, iLastLetter - iFirstLetter - v.Length - mod);
        }

        /// <summary>
        /// Slices the text the same way as GetThisInfoValue, then keeps only the part before the
        /// next colon, which trims later fields in single-line replies. That part is parsed as
        /// hexadecimal and returned as decimal text, e.g. '1F' becomes '31'.
        /// </summary>
        public string GetThisInfoValueHex(string information, string v)
        {
            string aux = information;
            int iFirstLetter;
            int iLastLetter;
            int numlines = Regex.Matches(information, "\r\n").Count;
            iFirstLetter = aux.IndexOf(v);
            if (numlines > 1)
            {
                iLastLetter = aux.IndexOf("\r\n", iFirstLetter);
            }

            else
            {
                iLastLetter = aux.IndexOf("INFO", iFirstLetter);
            }
            if (iLastLetter == -1)
            {
                iLastLetter = information.Length;
            }
            string hex = information.Substring(iFirstLetter + v.Length + 1, iLastLetter - iFirstLetter - v.Length - 1);
            if (hex.Contains(":"))
            {
                hex = hex.Substring(0, hex.IndexOf(":"));
            }

            // Non-hex text throws FormatException, and more than eight hex digits throws
            // OverflowException. Neither is caught here. Eight digits with the top bit set come
            // out negative, e.g. 'FFFFFFFF' gives '-1'.
            return System.Convert.ToInt32(hex, 16).ToString();
        }

        internal bool UsesCoudConnection()
        {
            // True when any of the three protocol version strings contains 'Kolibri'; null or
            // empty versions do not match.
            if ((!string.IsNullOrEmpty(IntProtocolVersion) && IntProtocolVersion.Contains("Kolibri"))
                || (!string.IsNullOrEmpty(ExtProtocolVersion) && ExtProtocolVersion.Contains("Kolibri"))
                || (!string.IsNullOrEmpty(ExtraProtocolVersion) && ExtraProtocolVersion.Contains("Kolibri")))
            {
                return true;
            }
            return false;
        }

        internal bool HasAllMinimumInfo()
        {
            // All four must be non-empty. AppId comes from COMPID or APPID, and AppLicense from
            // APPLIC or LICENSE.
            if(string.IsNullOrEmpty(SerialNumber) 
                || string.IsNullOrEmpty(MacAddress) 
                || string.IsNullOrEmpty(AppLicense) 
                || string.IsNullOrEmpty(AppId))
            {
                return false;
            }
            return true;
        }
    }
}
