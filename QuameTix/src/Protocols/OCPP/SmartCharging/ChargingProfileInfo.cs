/*
 * Holds one charger's smart-charging capabilities, filled from colon-separated text lines or from
 * an OcppCharger, and turned into a row for a discovery grid. An instance built from a line takes
 * Index, Identifier and NumConnectors from fields 3 to 5. ParseChargingProfileInfo then adds the
 * limits and flags from a second line, and ParseConnectedInfo adds the Ip from a third. Each parse
 * method validates its line first; on a bad line it logs the error and returns false without
 * changing any property.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.OCPP.SmartCharging
{
    public class ChargingProfileInfo
    {
        public int Index { get; set; }
        public string Identifier { get; set; }
        public int NumConnectors { get; set; }
        public int MaxStackLevel { get; set; }
        public int AllowedUnits { get; set; }
        public int MaxSchedules { get; set; }
        public int MaxProfiles { get; set; }
        public bool Connected { get; set; }
        public bool Queried { get; set; }
        public string Ip { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Defaults to true; only the OcppCharger constructor sets it to false.
        /// </summary>
        public bool IsInDevice { get; set; } = true;

        public ChargingProfileInfo()
        {
        }

        /// <summary>
        /// Copies just Enabled, Index, NumConnectors and Identifier; the limits, flags and Ip keep
        /// their defaults, and IsInDevice stays true.
        /// </summary>
        public ChargingProfileInfo(
            ChargingProfileInfo baseObject
        )
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            NumConnectors = baseObject.NumConnectors;
            Identifier = baseObject.Identifier;
        }

        //Constructor from string line
        public ChargingProfileInfo(string line)
        {
            // The field count is not checked, so a line with fewer than six fields throws
            // IndexOutOfRangeException, and int.Parse throws on non-numeric text.
            var info = line.Split(':');

            Index = int.Parse(TypeUtils.ParseParameter(info[3]));
            // Field 4 holds the identifier as hex and is converted back to text.
            Identifier = TypeUtils.ConvertHexStringToString(TypeUtils.ParseParameter(info[4]));
            NumConnectors = int.Parse(TypeUtils.ParseParameter(info[5]));
        }

        //Constructor from OcppCharger
        public ChargingProfileInfo(OcppCharger ocppCharger, int index)
        {
            Index = index;
            Identifier = ocppCharger.Identifier;
            // A charger built this way always counts as having a single connector.
            NumConnectors = 1;
            IsInDevice = false;
        }

        public bool ParseChargingProfileInfo(string line)
        {
            if (!JalvirixOCPP.ValidateProfileInfoStringLine(line))
            {
                SessionLog.WriteError(String.Format(Resources.error_parseProfileInfo, line), 0);
                return false;
            }

            var profile = line.Split(':');

            // A field that IsInvalidStringValue rejects is stored as -1 instead of being parsed,
            // so -1 means unknown for each of these four limits.
            if (JalvirixOCPP.IsInvalidStringValue(profile[3]))
            {
                MaxStackLevel = -1;
            }
            else
            {
                MaxStackLevel = int.Parse(TypeUtils.ParseParameter(profile[3]));
            }
            if (JalvirixOCPP.IsInvalidStringValue(profile[4]))
            {
                AllowedUnits = -1;
            }
            else
            {
                AllowedUnits = int.Parse(TypeUtils.ParseParameter(profile[4]));
            }
            if (JalvirixOCPP.IsInvalidStringValue(profile[5]))
            {
                MaxSchedules = -1;
            }
            else
            {
                MaxSchedules = int.Parse(TypeUtils.ParseParameter(profile[5]));
            }
            if (JalvirixOCPP.IsInvalidStringValue(profile[6]))
            {
                MaxProfiles = -1;
            }
            else
            {
                MaxProfiles = int.Parse(TypeUtils.ParseParameter(profile[6]));
            }

            // Fields 7 and 8 are integers where any non-zero value becomes true, e.g. "0" gives
            // false and "1" gives true; unlike the limits, they have no invalid-value fallback.
            Connected = Convert.ToBoolean(int.Parse(TypeUtils.ParseParameter(profile[7])));

            Queried = Convert.ToBoolean(int.Parse(TypeUtils.ParseParameter(profile[8])));
            return true;
        }

        public bool ParseConnectedInfo(string line)
        {
            if (!JalvirixOCPP.ValidateConnectedInfoStringLine(line))
            {
                SessionLog.WriteError(String.Format(Resources.error_parseProfileInfo, line), 0);
                return false;
            }

            var profile = line.Split(':');

            // Only field 4 is read; the rest of the connected line is ignored.
            Ip = TypeUtils.ParseParameter(profile[4]);
            return true;
        }

        public DataGridViewRow GetDiscoverRow()
        {
            // The cells are an unchecked checkbox, then Identifier, then NumConnectors, so the
            // target grid's columns must follow that order.
            return new DataGridViewRow
            {
                Cells =
                {
                    new DataGridViewCheckBoxCell
                        {Value = false},
                    new DataGridViewTextBoxCell
                        {Value = Identifier},
                    new DataGridViewTextBoxCell
                        {Value = NumConnectors}
                }
            };
        }
    }
}
