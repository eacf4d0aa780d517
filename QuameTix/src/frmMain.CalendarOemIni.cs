using CSharpAnalytics;
using SelroTor;
using Microsoft.Web.WebView2.Core;
using MetroFramework.Controls;
using MetroFramework.Forms;
using MetroFramework.Components;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Proxies;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Security.Principal;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    public partial class frmMain : MetroForm
    {
        #region Enums and delegates

        public delegate bool SendCommandEventHandler(object sender, SendCommandEventArgs e);

        private static class NativeMethods
        {
            [DllImport("user32.dll", EntryPoint = "DisableProcessWindowsGhosting")]
            public static extern void _disableProcessWindowsGhosting();
        }

        #endregion Enums and delegates

        #region Fields

        private static string PROJECT_EXTENSION = JalvirixOem.ProjectExtension;
        #endregion Fields
    }

    internal static class JalvirixCalendar
    {
        public static string GetMonthName(int month)
        {
            if (month == 255)
            {
                return "*";
            }
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        public static int GetMonthIndex(string monthName, int index)
        {
            if (monthName == "*")
            {
                return 255;
            }
            if (index == 13)
            {
                return 13;
            }
            if (index == 14)
            {
                return 14;
            }
            return System.DateTime.ParseExact(monthName, "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month;
        }

        public static string GetDayName(int weekDay)
        {
            if (weekDay == 255)
            {
                return "*";
            }
            string[] names = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            int dayNum = weekDay;
            if (weekDay == 7)//we use the sunday at the end and the expected as first
            {
                dayNum = 0;
            }
            return names[dayNum];
        }

        public static int GetWeekDayIndex(string weekDayName)
        {
            if (weekDayName == "*")
            {
                return 255;
            }
            string[] names = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            for (int i = 1; i < names.Length; i++)
            {
                if (names[i] == weekDayName)
                {
                    return i;
                }
            }
            if (names[0] == weekDayName)
            {
                return 7;//we use the sunday at the end and the expected as first
            }

            return 255;
        }
        internal static int GetWeekMonthIndex(string text)
        {
            if (text == "*")
            {
                return 255;
            }
            if (text.StartsWith("6"))
            {
                return 6;
            }
            return Convert.ToInt32(text);
        }
    }
    public static class JalvirixOem
    {
        public static Color CorporativeColor
        {
            get { return System.Drawing.Color.FromArgb(4, 61, 93); }
        }
        public static string UpdateProjectText
        {
            get { return Properties.Resources.text_UpdateS700Project; }
        }
        public static Color CorporativeColorLoadingForm
        {
            get { return System.Drawing.Color.FromArgb(2, 59, 91); }
        }
        public static Color DisabledColor
        {
            get { return System.Drawing.Color.FromArgb(77, 76, 76); }
        }
        public static string GetAssemblyName()
        {
            return "EvteLin";
        }
        public static Color CorporativeColorDark
        {
            get { return System.Drawing.Color.FromArgb(72, 95, 112); }
        }
        public static Color CorporativeColorPressed
        {
            get { return System.Drawing.Color.FromArgb(77, 77, 79); }
        }
        public static Color CorporativeColorConnected
        {
            get { return CorporativeColor; }
        }
        public static string ApplicationName
        {
            get { return "EvteLin"; }
        }
        public static string ProjectExtension
        {
            get { return "ibmaps"; }
        }

        public static string ProjectExtraExtension
        {
            get { return "abmaps"; }
        }
        public static string LanguagesSupported
        {
            get { return "0;1;2;4;5;7;8;9"; }
        }
        public static string RecentFilesCode
        {
            get { return "QuameTix"; }
        }
        public static string ManufacturerName
        {
            get { return "Jalvirix"; }
        }


        public static string GetManufacturerName(int OemCode)
        {
            switch (OemCode)
            {
                case 0:
                    return "Northwind Controls Ltd";
                case 1:
                    return "Pelvitia General Limited";
                case 2:
                    return "Northwind Controls Ltd";
                case 3:
                    return "Dalletro";
                case 4:
                    return "Braretix Controls Inc.";
                case 5:
                    return "Cydetor";
                case 6:
                    return "DRAVEVIO";
                case 7:
                    return "Northwind Controls Ltd";
                default:
                    return "-";
            }
        }
        public static Bitmap GetLogo
        {
            get
            {
                return Properties.Resources.Logo_Jalvirix;
            }
        }
        public static Size GetLogoSize
        {
            get
            {
                return new Size(175, 50);
            }
        }
        public static OemCode Code
        {
            get { return OemCode.JALVIRIX; }
        }
        public static Icon Icon
        {
            get { return QuameTix.Properties.Resources.EvteLin_W_backgrownd; }
        }

        public static bool ExtraProtocoAvailable
        {
            get { return true; }
        }
        public static bool CheckUpdatesAvailable
        {
            get { return true; }
        }
        public static string RSSFeed
        {
            get { return ""; }
        }
        public static string NewsURL
        {
            get { return "https://elearning.jalvirix.example/evtelin"; }
        }
        public static bool ImportAvailable
        {
            get { return true; }
        }
        public static bool ImportUSBHostAvailable
        {
            get { return true; }
        }
        public static bool SelectorLenguageAvailable
        {
            get { return true; }
        }

        public static bool NewsAvailable
        {
            get { return true; }
        }

        public static bool AnalyticsEnabled
        {
            get { return true; }
        }
        public static bool UpdateAvailable
        {
            get { return true; }
        }

        public static bool NpsAvailable
        {
            get { return true; }
        }

        public static bool CheckUpdatesKeyDown
        {
            get { return false; }
        }
        #region Update

        public static bool CheckForUpdateAvailable
        {
            get { return UpdateAvailable; }
        }

        public static bool AutoUpdateFirmwareAvailable
        {
            get { return UpdateAvailable; }
        }

        public static bool AutoUpdateFirmwareLocal
        {
            get { return false; }
        }
        public static string UpdateURL
        {
            get
            {
                bool debug = false;
#if DEBUG      // Debug
                debug = true;
#endif
                return GetSoftwareUpdateUrl(OemCode.JALVIRIX, debug);
            }
        }

        public static string GetSoftwareUpdateUrl(OemCode oem, bool debug = false)
        {
            if (debug)
            {
                return "https://test-api-tools.jalvirix.example/v1/software/";
            }
            switch (oem)
            {
                case OemCode.JALVIRIX:
                case OemCode.EVVEDEX:
                case OemCode.LORVOLIN:
                    return "https://api-tools.jalvirix.example/v1/software/";
                case OemCode.PELVITIA:
                case OemCode.DALLETRO:
                case OemCode.BRARETIX:
                case OemCode.CYDETOR:
                default:
                    return "";
            }
        }

        public static string SlugSoftware
        {
            get
            {
                return GetSlugSoftware(OemCode.JALVIRIX);
            }
        }

        public static string GetSlugSoftware(OemCode oem)
        {
            switch (oem)
            {
                case OemCode.JALVIRIX:
                    return "ibmaps";
                case OemCode.LORVOLIN:
                    return "pamaps";
                case OemCode.EVVEDEX:
                    return "acmmaps";
                case OemCode.PELVITIA:
                case OemCode.DALLETRO:
                case OemCode.BRARETIX:
                case OemCode.CYDETOR:
                default:
                    return "";
            }
        }

        #endregion Update
        public static bool SupportedAppName(AppId compID)
        {
            List<AppId> appIDNoSupoportDev = new List<AppId>() { AppId.UTY_VBGX, AppId.IBOX_MBTCP_DALI_i, AppId.IBOX_MBTCP_OCPP };
            if (appIDNoSupoportDev.Contains(compID))
                return false;
            return JalvirixLicense.ProjectInRelease(compID);
        }
        public static MetroForm About
        {
            get { return new frmAbout_IBOX(); }
        }
        public static string ForcedTemplate
        {
            get { return null; }
        }
        internal static bool CheckOrderCode(string orderCode)
        {
            return orderCode.EndsWith("OO") || orderCode.EndsWith("00") || orderCode.Equals("IN770CARXXSO038");
        }
        public static string SelectFileString
        {
            get { return Properties.Resources.caption_selectFile_IB; }
        }

        public static bool CheckProjectCompatibilityOEM(System.Xml.XmlAttribute OemCode)
        {
            if (OemCode == null)
            {
                return true;// it's from old application --> is compatible
            }
            string[] values = OemCode.Value.Split(',');
            try
            {
                foreach (var item in values)
                {
                    if (Convert.ToInt32(item) == (int)JalvirixOem.Code)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception error)
            {
                SessionLog.WriteError("Unable to CheckProjectCompatibilityOEM: " + error.Message);
                return false;
            }
        }

        public static string CheckMessageException
        {
            get { return string.Format("{0}", string.Format(Properties.Resources.message_UnhandledException, SupportContact)); }
        }
        private static string SupportContact
        {
            get { return Properties.Resources.support_Jalvirix; }
        }
        public static bool DALIBinaryInputsEnabled
        {
            get { return false; }
        }
        public static bool DaliInputDevicesEnabled
        {
            get { return true; }
        }

        public static bool USBAvailable
        {
            get { return true; }
        }

        public static bool LoadingFormAvailable
        {
            get { return true; }
        }

        public static bool Enable301_302_MbsDaliAvailable
        {
            get { return true; }
        }

        public static bool EnableRtFeaturesDaliAvailable
        {
            get { return false; }
        }

        public static bool DownloadFwFromBackoffice
        {
            get
            {
                return true;
            }
        }
    }
    public class JalvirixIni
    {
        // Read Ini Atrributes -------------------------------
        private string path;
        public JalvirixIni(string INIPath)
        {
            path = INIPath;
        }
        /// <summary>
        /// Write data to the INI File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// Section name
        /// <PARAM name="Key"></PARAM>
        /// Key Name
        /// <PARAM name="Value"></PARAM>
        /// Value Name
        public void IniWriteValue(string Section, string Key, string Value)
        {
            NativeMethods.WritePrivateProfileString(Section, Key, Value, path);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// <PARAM name="Key"></PARAM>
        /// <returns></returns>
        public string IniReadValue(string Section, string Key, string defaultVal = "")
        {
            StringBuilder temp = new StringBuilder(255);
            NativeMethods.GetPrivateProfileString(Section, Key, defaultVal, temp, 255, path);
            return temp.ToString();
        }
        /// <summary>
        /// Get all section names from ini file
        /// </summary>
        /// <returns>An Array Of Section Names</returns>
        public string[] GetSectionNames()
        {
            for (int maxsize = 500; true; maxsize *= 2)
            {
                byte[] bytes = new byte[maxsize];
                int size = NativeMethods.GetPrivateProfileString(0, "", "", bytes, maxsize, path);

                if (size < maxsize - 2)
                {
                    string names = Encoding.UTF8.GetString(bytes, 0, size - (size > 0 ? 1 : 0));
                    return names.Split(new char[] { '\0' });
                }
            }
        }
        public string[] GetEntryNames(string section)
        {
            for (int maxsize = 500; true; maxsize *= 2)
            {
                byte[] bytes = new byte[maxsize];
                int size = NativeMethods.GetPrivateProfileString(section, 0, "", bytes, maxsize, path);

                if (size < maxsize - 2)
                {
                    string entries = Encoding.UTF8.GetString(bytes,
                                                   0, size - (size > 0 ? 1 : 0));
                    return entries.Split(new char[] { '\0' });
                }
            }
        }
        public static class NativeMethods
        {
            [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
            private static extern long _WritePrivateProfileString(string section, string key, string val, string filePath);
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
            private static extern int _GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
            private static extern int _GetPrivateProfileString(string Section, int Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
            private static extern int _GetPrivateProfileString(int Section, string Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);

            public static long WritePrivateProfileString(string section, string key, string val, string filePath)
            {
                return _WritePrivateProfileString(section, key, val, filePath);
            }
            public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
            {
                return _GetPrivateProfileString(section, key, def, retVal, size, filePath);
            }
            public static int GetPrivateProfileString(string Section, int Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName)
            {
                return _GetPrivateProfileString(Section, Key, Value, Result, Size, FileName);
            }
            public static int GetPrivateProfileString(int Section, string Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName)
            {
                return _GetPrivateProfileString(Section, Key, Value, Result, Size, FileName);
            }

        }
    }
}
