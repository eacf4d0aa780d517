/*
 * Helpers that turn discovered network devices into grid text: a duplicate check by MAC address, a
 * formatter that maps a column index to a device field, a license lookup used for column 3, a
 * check that a grid cell event lies outside the header row and column, and a parser for the first
 * integer in a comma-separated id list. The methods share no state, and every result comes from
 * the arguments alone.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace QuameTix.JalvirixUtils
{
    public static class DeviceUtils
    {
        /// <summary>
        /// Tells if device was already discovered by MACAddress comparison
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static Boolean DeviceAlreadyDiscovered(DiscoveredDevice device, List<DiscoveredDevice> _discoveredDevices)
        {
            // Matching is exact, case-sensitive string equality on MacAddress, so the same address
            // written with different case or separators counts as new; an empty list always gives
            // false.
            return (from x in _discoveredDevices
                    where x.MacAddress == device.MacAddress
                    select x).Any();
        }

        /// <summary>
        /// Returns the cell's content by its index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string ReturnCellValue(int index, DiscoveredDevice device)
        {
            // Any exception while formatting, for example from a null device, is logged, and the
            // cell gets a dash instead of the exception reaching the caller.
            try
            {
                // Index 4 shows "V6" for a device with a serial number that is not "700 Series",
                // except a dash when HICP is enabled and it was not discovered by IP; with no
                // serial number or on "700 Series" it shows Platform. Index 13 shows a dash when
                // DateTime is null, or longer than 10 characters with '1' at position 6. Indexes
                // outside 0 to 15 fall to the default dash.
                string cellValue = index switch
                {
                    0 => device.GatewayName,
                    1 => device.SerialNumber,
                    2 => device.AppName,
                    3 => GetDeviceAppLicense(device) + (!string.IsNullOrEmpty(device.AppLicenseComment) && device.AppLicenseComment != "-" ? " (" + device.AppLicenseComment + ")" : ""),
                    4 => device.SerialNumber != null && device.Platform != "700 Series" ? (device.HicpEnabled ? (!device.DiscoveredByIP ? "-" : "V6") : "V6") : device.Platform,
                    5 => VersioningUtils.IsValidFwRcVersion(device.RcVersion) ? device.AppVersion + " RC" + device.RcVersion : device.AppVersion,
                    6 => !string.IsNullOrEmpty(device.CfgName) ? device.CfgName : "-",
                    7 => device.CfgFileDate,
                    8 => device.MacAddress,
                    9 => device.Ip,
                    10 => device.NetMask,
                    11 => device.NetGateway,
                    12 => device.Dhcp,
                    13 => device.DateTime == null || (device.DateTime.Length > 10 && device.DateTime[6] == '1') ? "-" : device.DateTime,
                    14 => device.UpTime,
                    15 => device.RtcBattery,
                    _ => "-",
                };
                // Fields that are null come through the switch as null and are shown as a dash
                // here.
                return cellValue ?? "-";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to ReturnCellValue:", ex);
                return "-";
            }
        }

        /// <summary>
        /// Prepares the license cell and return its content
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private static string GetDeviceAppLicense(DiscoveredDevice device)
        {
            // The raw license code is returned unchanged unless the device is "700 Series" and its
            // AppId is one of the listed values.
            var appLicense = device.AppLicense;

            if (device.Platform == "700 Series")
            {
                var devAppId = device.AppId;
                switch (devAppId)
                {
                    case "6":
                    case "8":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                    case "17":
                    case "27":
                    case "28":
                    case "29":
                    case "31":
                    case "32":
                    case "33":
                    case "35":
                    case "41":
                    case "42":
                    case "46":
                    case "55":
                    case "56":
                    case "57":
                    case "58":
                    case "59":
                    case "60":
                    case "61":
                    case "62":

                        // Codes "1" to "4" become size names; for example, AppLicense "2" with
                        // AppId "8" gives "Medium". Any other code, including null, is kept as it
                        // was.
                        switch (appLicense)
                        {
                            case "1": appLicense = "Small"; break;
                            case "2": appLicense = "Medium"; break;
                            case "3": appLicense = "Large"; break;
                            case "4": appLicense = "XXS"; break;
                        }
                        break;
                }
            }

            return appLicense;
        }

        /// <summary>
        /// Checks if the click event occurred in a valid content cell
        /// </summary>
        /// <param name="cellEvent"></param>
        /// <returns></returns>
        public static bool IsANonHeaderLinkCell(DataGridViewCellEventArgs cellEvent)
        {
            // DataGridView reports -1 for the header row or header column, so events there return
            // false.
            if (cellEvent.RowIndex == -1 || cellEvent.ColumnIndex == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the first numeric id of a comma-separated list
        /// </summary>
        /// <param name="compIds"></param>
        /// <returns></returns>
        public static int GetFirstCompId(string compIds)
        {
            // Null or empty input returns -1, as does a list in which no item parses.
            if (string.IsNullOrEmpty(compIds)) return -1;
            string[] array = compIds.Split(',');
            foreach (string text in array)
            {
                int result;
                // Items that fail to parse are skipped, so "x,,12,5" returns 12; int.TryParse
                // accepts surrounding whitespace, so " 7" yields 7.
                if (int.TryParse(text, out result))
                {
                    return result;
                }
            }
            return -1;
        }
    }
}
