/*
 * Validates values and builds ID lines for PA signals, and parses and formats unit scan data.
 * Signal numbers are kept in three separate tables: ALL objects, indoor units and outdoor units.
 * Index arguments of -1 for both the IU and the OU pick the ALL table, and this holds in every
 * method that takes them. ConstructPAExternalID packs flags, line, unit index and signal into one
 * integer ID. CreateSignalViewerLineNoPrefix prints that ID as eight hex digits, followed by a
 * value that has passed a range check for its signal. A scanned indoor line goes through
 * ValidateStringLine and then ParseScannedIUUnit, which uses ParseSlaveListFromScan and the
 * raw-index decoders to add a master PAUnit and its slaves. The remaining helpers turn addresses,
 * signals and unit types into display text and convert temperatures between Celsius and Fahrenheit
 * through two lookup tables.
 */
namespace QuameTix.Protocols.PA
{
    using QuameTix.JalvirixUtils;
    using QuameTix.Protocols.KNX;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Every member is static and the class keeps no mutable state of its own. The two temperature
    /// tables further down are only read, so the methods can be called in any order and from any
    /// caller without setup.
    /// </summary>
    public static class JalvirixPA
    {
        // ALL Signals definition
        public const int SIGNAL_ALL_ONOFF = 0;
        public const int SIGNAL_ALL_MODE = 1;
        public const int SIGNAL_ALL_FANSPEED = 2;
        public const int SIGNAL_ALL_VANEPOS = 3;
        public const int SIGNAL_ALL_SETPOINT = 4;
        public const int SIGNAL_ALL_OCC_COOLSETP = 5;
        public const int SIGNAL_ALL_OCC_HEATSETP = 6;
        public const int SIGNAL_ALL_UNOCC_COOLSETP = 7;
        public const int SIGNAL_ALL_UNOCC_HEATSETP = 8;
        public const int SIGNAL_ALL_OCC_CONTCHECK = 9;
        public const int SIGNAL_ALL_OCC_DEADBAND = 10;

        // IU Signals definition
        public const int SIGNAL_IU_ONOFF = 0;
        public const int SIGNAL_IU_MODE = 1;
        public const int SIGNAL_IU_SETPOINT = 2;
        public const int SIGNAL_IU_FANSPEED = 3;
        public const int SIGNAL_IU_VANEPOS = 4;
        public const int SIGNAL_IU_ROOMTEMP = 5;
        public const int SIGNAL_IU_WIRED_RC = 6;
        public const int SIGNAL_IU_DISCH_COOL_SETP = 7;
        public const int SIGNAL_IU_DISCH_HEAT_SETP = 8;
        public const int SIGNAL_IU_OUTLET_TEMP = 9;
        public const int SIGNAL_IU_HEAT_TEMP_EXCHANGE = 10;
        public const int SIGNAL_IU_HEAT_TEMP_UPLIMIT = 11;
        public const int SIGNAL_IU_HEAT_TEMP_LOWLIMIT = 12;
        public const int SIGNAL_IU_COOL_TEMP_UPLIMIT = 13;
        public const int SIGNAL_IU_COOL_TEMP_LOWLIMIT = 14;
        public const int SIGNAL_IU_DRY_TEMP_UPLIMIT = 15;
        public const int SIGNAL_IU_DRY_TEMP_LOWLIMIT = 16;
        public const int SIGNAL_IU_AUTO_TEMP_UPLIMIT = 17;
        public const int SIGNAL_IU_AUTO_TEMP_LOWLIMIT = 18;
        public const int SIGNAL_IU_ERRORCODE = 19;
        public const int SIGNAL_IU_FILTERSIGN = 20;
        public const int SIGNAL_IU_FILTERRESET = 21;
        public const int SIGNAL_IU_ALLOW_RC_ONOFF = 22;
        public const int SIGNAL_IU_ALLOW_RC_MODE = 23;
        public const int SIGNAL_IU_ALLOW_RC_SETPOINT = 24;
        public const int SIGNAL_IU_TYPE = 25;
        public const int SIGNAL_IU_COMMSTATUS = 26;
        public const int SIGNAL_IU_OCCUPANCY = 27;
        public const int SIGNAL_IU_REF_TEMP = 28;
        public const int SIGNAL_IU_CONSUMPTION_TODAY = 29;
        public const int SIGNAL_IU_CONSUMPTION_YTDAY = 30;
        public const int SIGNAL_IU_CONSUMPTION_TOTAL = 31;
        public const int SIGNAL_IU_HEAT_ON = 32;
        public const int SIGNAL_IU_COOL_ON = 33;

        /// <summary>
        /// These numbers reuse 29..33, which the KTS constants above give to the consumption
        /// signals and the heat and cool indicators. A signal number alone therefore does not
        /// identify the signal. Every switch that uses these constants first branches on PlatformGw
        /// and keeps the two sets in separate switches, because putting both sets in one switch
        /// would repeat case labels and would not compile.
        /// </summary>
        public const int SIGNAL_IU_CONS_TOTAL_HEAT_RT = 29;
        public const int SIGNAL_IU_CONS_TODAY_HEAT_RT = 30;
        public const int SIGNAL_IU_CONS_YTDAY_HEAT_RT = 31;
        public const int SIGNAL_IU_CONS_TOTAL_COOL_RT = 32;
        public const int SIGNAL_IU_CONS_TODAY_COOL_RT = 33;
        public const int SIGNAL_IU_CONS_YTDAY_COOL_RT = 34;
        public const int SIGNAL_IU_CONS_TOTAL_RT = 35;
        public const int SIGNAL_IU_CONS_TODAY_RT = 36;
        public const int SIGNAL_IU_CONS_YTDAY_RT = 37;

        /// <summary>
        /// On platforms other than KTS the indicators sit after the nine consumption numbers
        /// 29..37, instead of at 32 and 33 as on KTS.
        /// </summary>
        public const int SIGNAL_IU_HEAT_ON_RT = 38;
        public const int SIGNAL_IU_COOL_ON_RT = 39;

        // OU Signals definition
        public const int SIGNAL_OU_DEMAND_RATIO = 0;
        public const int SIGNAL_OU_HIGHPRESSURE = 1;
        public const int SIGNAL_OU_LOWPRESSURE = 2;
        public const int SIGNAL_OU_WORKINGTIME1 = 3;
        /// <summary>
        /// Comm status takes number 4, between the first and second working time, so the three
        /// working time signals are not numbered in a row.
        /// </summary>
        public const int SIGNAL_OU_COMMSTATUS = 4;
        public const int SIGNAL_OU_WORKINGTIME2 = 5;
        public const int SIGNAL_OU_WORKINGTIME3 = 6;
        public const int SIGNAL_OU_ENERGYINPUT_ABS = 7;
        public const int SIGNAL_OU_ENERGYINPUT_INC = 8;

        /// <summary>
        /// Marks an empty slot in a scanned slave list, and ParseScannedIUUnit skips any entry
        /// equal to it. The value lies above the 0xFBF limit that ValidateStringLine sets for a
        /// master's raw address, so no master address that passes validation can equal it.
        /// </summary>
        public const int INVALID_SLAVE_ADRR = 0xFEFE;

        // Public methods
        public static string CreateSignalViewerLineNoPrefix(PAObject paObject, string value, int sortedIUIndex = -1, int sortedOUIndex = -1, PlatformGw platform = PlatformGw.KTS)
        {
            // Builds one "address=value" line from the external object ID and the value. The ID is
            // built with forceWrite false and printed as eight upper-case hex digits, then comes
            // an equals sign and the value after a range check for that signal. For example an ALL
            // setpoint of 21.5 gives ID 0x8004 and so "00008004=21.5". A value that fails its
            // check, a signal with no case and any exception all give an empty string, so an empty
            // result is the only sign of rejection.
            try
            {
                string lineString = "";
                float tempData = 0.0f;
                int val = 0;

                int externalObjectId;
                string ccAddress;

                // Construct External Object ID and Check IU / OU
                externalObjectId = JalvirixPA.ConstructPAExternalID(paObject, sortedIUIndex, sortedOUIndex, false);
                // ToString("X") gives upper-case hex with no prefix, and PadLeft widens it to
                // eight characters, so ID 0x3083 becomes "00003083" and 0x4142 becomes "00004142".
                ccAddress = externalObjectId.ToString("X");
                ccAddress = ccAddress.PadLeft(8, '0');

                // Signal numbers overlap between ALL, OU and IU tables, so the unit kind must be
                // chosen before the switch.
                if (sortedIUIndex == -1 && sortedOUIndex == -1)
                {
                    // ALL object
                    externalObjectId = paObject.SignalIndex;

                    // Check value restrictions
                    switch (externalObjectId)
                    {
                        case SIGNAL_ALL_ONOFF:
                            // The line is built from val, the number the check produced, and not
                            // from the original text. A value that passes is therefore written in
                            // plain integer form.
                            if (TypeUtils.CheckInteger(value, out val, 0, 1)) lineString = ccAddress + "=" + val;
                            break;
                        case SIGNAL_ALL_MODE:
                            if (TypeUtils.CheckInteger(value, out val, 0, 4)) lineString = ccAddress + "=" + val;
                            break;
                        case SIGNAL_ALL_FANSPEED:
                            if (TypeUtils.CheckInteger(value, out val, 0, 5)) lineString = ccAddress + "=" + val;
                            break;
                        case SIGNAL_ALL_VANEPOS:
                            if (TypeUtils.CheckInteger(value, out val, 0, 6)) lineString = ccAddress + "=" + val;
                            break;
                        case SIGNAL_ALL_SETPOINT:
                            // The float written back uses the current culture's formatting.
                            if (TypeUtils.CheckFloat(value, out tempData, -50, 300)) lineString = ccAddress + "=" + tempData;
                            break;
                        case SIGNAL_ALL_OCC_COOLSETP:
                        case SIGNAL_ALL_OCC_HEATSETP:
                        case SIGNAL_ALL_UNOCC_COOLSETP:
                        case SIGNAL_ALL_UNOCC_HEATSETP:
                            // All four occupancy setpoints share one range, -15..140. The method
                            // has no temperature mode to go by, so this range spans both the
                            // Celsius limits (-15..60 °C) and the Fahrenheit limits (4..140 °F)
                            // that GetSignalAllowedValues gives for these signals.
                            if (TypeUtils.CheckFloat(value, out tempData, -15, 140)) lineString = ccAddress + "=" + tempData;
                            break;
                        case SIGNAL_ALL_OCC_CONTCHECK:
                            if (TypeUtils.CheckInteger(value, out val, 0, 1)) lineString = ccAddress + "=" + val;
                            break;
                        case SIGNAL_ALL_OCC_DEADBAND:
                            if (TypeUtils.CheckInteger(value, out val, 0, 1)) lineString = ccAddress + "=" + val;
                            break;
                    }
                }
                else if (sortedOUIndex != -1)
                {
                    // Check value restrictions for OU Unit
                    externalObjectId = paObject.SignalIndex;
                    // From here on, in every branch, externalObjectId holds the bare signal number
                    // and no longer the packed ID. The packed ID survives only as the ccAddress
                    // text, so the switch compares plain signal numbers against the constant
                    // tables.
                    switch (externalObjectId)
                    {
                        case JalvirixPA.SIGNAL_OU_COMMSTATUS:
                            if (TypeUtils.CheckInteger(value, out val, 0, 1))
                            {
                                lineString = ccAddress + "=" + val;
                            }
                            break;
                        case JalvirixPA.SIGNAL_OU_DEMAND_RATIO:
                            if (TypeUtils.CheckInteger(value, out val, 0, 255))
                            {
                                lineString = ccAddress + "=" + val;
                            }
                            break;
                        case JalvirixPA.SIGNAL_OU_HIGHPRESSURE:
                        case JalvirixPA.SIGNAL_OU_LOWPRESSURE:
                            // High and low pressure share the integer range -128000..127000.
                            // GetSignalAllowedValues states their resolution as 1000, but this
                            // check accepts any integer in the range.
                            if (TypeUtils.CheckInteger(value, out val, -128000, 127000))
                            {
                                lineString = ccAddress + "=" + val;
                            }
                            break;
                        // Workingtime signals
                        case JalvirixPA.SIGNAL_OU_WORKINGTIME1:
                        case JalvirixPA.SIGNAL_OU_WORKINGTIME2:
                        case JalvirixPA.SIGNAL_OU_WORKINGTIME3:
                            // 16777215 is 2^24 − 1, the largest 24-bit unsigned value. All three
                            // working time counters share this ceiling.
                            if (TypeUtils.CheckInteger(value, out val, 0, 16777215))
                            {
                                lineString = ccAddress + "=" + val;
                            }
                            break;
                    }
                }
                else
                {
                    // Consumption and heat/cool indicator signals use different numbers on the KTS
                    // platform and the other platforms, so each has its own switch.
                    if (platform == PlatformGw.KTS)
                    {
                        // Check value restrictions for IU Unit
                        externalObjectId = paObject.SignalIndex;
                        // The KTS layout, where consumption is at 29..31 and the heat and cool
                        // indicators are at 32 and 33.
                        switch (externalObjectId)
                        {
                            case JalvirixPA.SIGNAL_IU_ONOFF:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Mode
                            case JalvirixPA.SIGNAL_IU_MODE:
                                // Indoor mode accepts 0..6, while the ALL mode accepts only 0..4.
                                // The extra values 5 and 6 match the read-only autoheat and
                                // autocool values that GetSignalAllowedValues lists for indoor
                                // units.
                                if (TypeUtils.CheckInteger(value, out val, 0, 6))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Setpoint
                            case JalvirixPA.SIGNAL_IU_SETPOINT:
                                if (TypeUtils.CheckFloat(value, out tempData, -50, 300))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;
                            // Fanspeed
                            case JalvirixPA.SIGNAL_IU_FANSPEED:
                                if (TypeUtils.CheckInteger(value, out val, 0, 5))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Vanepos
                            case JalvirixPA.SIGNAL_IU_VANEPOS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 6))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // Temperature values
                            case JalvirixPA.SIGNAL_IU_ROOMTEMP:
                            case JalvirixPA.SIGNAL_IU_REF_TEMP:
                                // Room and reference temperature accept -35..200. This range is
                                // wide enough for both the Celsius (-35..92.5) and the Fahrenheit
                                // (-31..198.5) ranges described in GetSignalAllowedValues, because
                                // no temperature mode is known here.
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;
                            // Type of RC sensor
                            case JalvirixPA.SIGNAL_IU_WIRED_RC:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Temperature offset values
                            case JalvirixPA.SIGNAL_IU_DISCH_COOL_SETP:
                            case JalvirixPA.SIGNAL_IU_DISCH_HEAT_SETP:
                                // The discharge offsets accept -10..50, which spans the Celsius
                                // text (-10..10) and the Fahrenheit text (13..50) for these
                                // signals.
                                if (TypeUtils.CheckFloat(value, out tempData, -10, 50))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            // Temperature values E
                            case JalvirixPA.SIGNAL_IU_OUTLET_TEMP:
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_EXCHANGE:
                                if (TypeUtils.CheckInteger(value, out val, -1, JalvirixPA.SIGNAL_IU_COMMSTATUS))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Temperature values
                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_COOL_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_COOL_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_DRY_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_DRY_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_AUTO_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_AUTO_TEMP_LOWLIMIT:
                                // All eight mode limit temperatures share the same -35..200 range
                                // as room temperature, again covering both unit scales.
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            // Errorcode
                            case JalvirixPA.SIGNAL_IU_ERRORCODE:
                                // An error code of 0 means no error, and 1..255 carry an error
                                // number, so the full byte range is allowed.
                                if (TypeUtils.CheckInteger(value, out val, 0, 255))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Filter Sign
                            case JalvirixPA.SIGNAL_IU_FILTERSIGN:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // Filter Reset
                            case JalvirixPA.SIGNAL_IU_FILTERRESET:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // RC ONOFF Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_ONOFF:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // RC MODE Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_MODE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // RC SETPNT Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_SETPOINT:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // IU Type
                            case JalvirixPA.SIGNAL_IU_TYPE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 3))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Comm Status
                            case JalvirixPA.SIGNAL_IU_COMMSTATUS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Occupancy
                            case JalvirixPA.SIGNAL_IU_OCCUPANCY:
                                // Occupancy allows 0 (disabled), 1 (occupied) and 2 (unoccupied),
                                // so it is the only flag-like indoor signal with a range wider
                                // than 0..1.
                                if (TypeUtils.CheckInteger(value, out val, 0, 2))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Daily consumption
                            case JalvirixPA.SIGNAL_IU_CONSUMPTION_TODAY:
                            // The consumption signals have an empty case body, so they never
                            // produce a line and always yield an empty string on KTS.
                            case JalvirixPA.SIGNAL_IU_CONSUMPTION_YTDAY:
                            case JalvirixPA.SIGNAL_IU_CONSUMPTION_TOTAL:
                                break;
                            // Heat and Cool Indicators
                            case JalvirixPA.SIGNAL_IU_HEAT_ON:
                            case JalvirixPA.SIGNAL_IU_COOL_ON:
                                // On KTS the indicators are read at 32 and 33 and accept 0 or 1.
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // This switch repeats the KTS table for signals 0..28. A range change to
                        // any of those signals has to be made in both switches to keep the two
                        // platforms alike.
                        externalObjectId = paObject.SignalIndex;
                        switch (externalObjectId)
                        {
                            case JalvirixPA.SIGNAL_IU_ONOFF:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Mode
                            case JalvirixPA.SIGNAL_IU_MODE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 6))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Setpoint
                            case JalvirixPA.SIGNAL_IU_SETPOINT:
                                if (TypeUtils.CheckFloat(value, out tempData, -50, 300))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;
                            // Fanspeed
                            case JalvirixPA.SIGNAL_IU_FANSPEED:
                                if (TypeUtils.CheckInteger(value, out val, 0, 5))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Vanepos
                            case JalvirixPA.SIGNAL_IU_VANEPOS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 6))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // Temperature values
                            case JalvirixPA.SIGNAL_IU_ROOMTEMP:
                            case JalvirixPA.SIGNAL_IU_REF_TEMP:
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;
                            // Type of RC sensor
                            case JalvirixPA.SIGNAL_IU_WIRED_RC:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Temperature offset values
                            case JalvirixPA.SIGNAL_IU_DISCH_COOL_SETP:
                            case JalvirixPA.SIGNAL_IU_DISCH_HEAT_SETP:
                                if (TypeUtils.CheckFloat(value, out tempData, -10, 50))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            // Temperature values E
                            case JalvirixPA.SIGNAL_IU_OUTLET_TEMP:
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_EXCHANGE:
                                if (TypeUtils.CheckInteger(value, out val, -1, JalvirixPA.SIGNAL_IU_COMMSTATUS))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Temperature values
                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_HEAT_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_COOL_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_COOL_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_DRY_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_DRY_TEMP_LOWLIMIT:
                            case JalvirixPA.SIGNAL_IU_AUTO_TEMP_UPLIMIT:
                            case JalvirixPA.SIGNAL_IU_AUTO_TEMP_LOWLIMIT:
                                if (TypeUtils.CheckFloat(value, out tempData, -35, 200))
                                {
                                    lineString = ccAddress + "=" + tempData;
                                }
                                break;

                            // Errorcode
                            case JalvirixPA.SIGNAL_IU_ERRORCODE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 255))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Filter Sign
                            case JalvirixPA.SIGNAL_IU_FILTERSIGN:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // Filter Reset
                            case JalvirixPA.SIGNAL_IU_FILTERRESET:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // RC ONOFF Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_ONOFF:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // RC MODE Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_MODE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;

                            // RC SETPNT Allowed
                            case JalvirixPA.SIGNAL_IU_ALLOW_RC_SETPOINT:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // IU Type
                            case JalvirixPA.SIGNAL_IU_TYPE:
                                if (TypeUtils.CheckInteger(value, out val, 0, 3))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Comm Status
                            case JalvirixPA.SIGNAL_IU_COMMSTATUS:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Occupancy
                            case JalvirixPA.SIGNAL_IU_OCCUPANCY:
                                if (TypeUtils.CheckInteger(value, out val, 0, 2))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                            // Daily consumption
                            case JalvirixPA.SIGNAL_IU_CONS_TOTAL_HEAT_RT:
                            // Consumption signals produce no line on these platforms either, so
                            // any consumption number returns an empty string.
                            case JalvirixPA.SIGNAL_IU_CONS_TODAY_HEAT_RT:
                            case JalvirixPA.SIGNAL_IU_CONS_YTDAY_HEAT_RT:
                            case JalvirixPA.SIGNAL_IU_CONS_TOTAL_COOL_RT:
                            case JalvirixPA.SIGNAL_IU_CONS_TODAY_COOL_RT:
                            case JalvirixPA.SIGNAL_IU_CONS_YTDAY_COOL_RT:
                            case JalvirixPA.SIGNAL_IU_CONS_TODAY_RT:
                                break;
                            // Heat and Cool Indicators
                            case JalvirixPA.SIGNAL_IU_HEAT_ON_RT:
                            // On these platforms the indicators live at 38 and 39 and take 0 or 1,
                            // the same range as on KTS.
                            case JalvirixPA.SIGNAL_IU_COOL_ON_RT:
                                if (TypeUtils.CheckInteger(value, out val, 0, 1))
                                {
                                    lineString = ccAddress + "=" + val;
                                }
                                break;
                        }
                    }
                }
                // Holds the empty initial value unless one case accepted the value.
                return lineString;
            }
            catch
            {
                // Any exception, such as one from a null paObject inside ConstructPAExternalID,
                // gives an empty line instead of reaching the caller.
                return "";
            }
        }

        /// <summary>
        /// Returns a one-element array. For example address 5 gives { 0x85 }.
        /// </summary>
        internal static byte[] GetOUXBLAddress(int address)
        {
            // Outdoor unit bus addresses are offset by 0x80; the result is cut to one byte, so
            // addresses above 0x7F wrap.
            int externalBusAddress = address + 0x80;

            return new byte[] { (byte)externalBusAddress };
        }

        /// <summary>
        /// A new array is created on each call, so a caller changing the returned bytes cannot
        /// alter the result of later calls.
        /// </summary>
        internal static byte[] GetGWAddressByte(int gwLineIdx)
        {
            switch (gwLineIdx)
            {
                case 0: return new byte[] { 0x01, 0x5C };
                case 1: return new byte[] { 0x01, 0x5D };
                // Only gateway lines 0 and 1 have an address; any other index gives an empty
                // array.
                default: return new byte[] { };
            }
        }

        /// <summary>
        /// Builds the external object id: bit 15 marks an ALL object, bit 14 marks a write, bit 13
        /// marks an outdoor unit, bit 12 holds the line, bits 6..11 hold the unit index and bits
        /// 0..5 the signal.
        /// </summary>
        public static int ConstructPAExternalID(PAObject relatedPAObject, int sortedIUIndex = -1, int sortedOUIndex = -1, bool forceWrite = false)
        {
            int result = 0;

            // The branch depends only on which index is -1. Both at -1 selects ALL, only the IU at
            // -1 selects OU, and any other combination selects IU, including both indexes set.
            if (sortedIUIndex == -1 && sortedOUIndex == -1)
            {
                // ALL objects carry no line or unit index, only the flag and the signal; for
                // example signal 4 gives 0x8004, or 0xC004 with forceWrite.
                result = 0x1 << 15;
                if (forceWrite) result += (0x1 << 14);
                result += relatedPAObject.SignalIndex;
            }
            else
            if (sortedIUIndex == -1 && sortedOUIndex != -1)
            {
                // In the OU branch bit 14 comes only from forceWrite. The object's control and
                // status flags are not looked at.
                if (forceWrite)
                {
                    result = 0x1 << 14;
                }

                result += 0x1 << 13;

                // LineIndex, the unit index and the signal are added without masking. The fields
                // stay apart only while the line is 0 or 1 and the index and signal are each
                // 0..63; larger values would spill into the neighbouring bits.
                result += relatedPAObject.LineIndex << 12;
                // For example line 1, OU index 2, signal 3 gives 0x2000 + 0x1000 + 0x80 + 3 =
                // 0x3083.
                result += sortedOUIndex << 6;
                result += relatedPAObject.SignalIndex;
            }
            else
            {
                // For IU objects bit 14 is set by forceWrite, and otherwise whenever the object is
                // not a status object. Both inner branches reduce to !IsStatus, because IsControl
                // && !IsStatus already implies !IsStatus. A pure status object therefore gets 0 in
                // bit 14.
                if (forceWrite)
                {
                    result = 0x1 << 14;
                }
                else
                if (relatedPAObject.IsControl && !relatedPAObject.IsStatus)
                {
                    result = Convert.ToInt32(relatedPAObject.IsControl) << 14;
                }
                else
                {
                    result = Convert.ToInt32(!relatedPAObject.IsStatus) << 14;
                }

                result += relatedPAObject.LineIndex << 12;
                // For example line 0, IU index 5, signal 2 on a control object gives 0x4000 +
                // 0x140 + 2 = 0x4142.
                result += sortedIUIndex << 6;
                result += relatedPAObject.SignalIndex;
            }
            return result;
        }

        /// <summary>
        /// Same OU layout as ConstructPAExternalID, without the write bit: lineIdx 1, ouIndex 2,
        /// signal 3 gives 0x3083.
        /// </summary>
        public static int ConstructPAOUExternalID(int lineIdx, int ouIndex, int signalIndex)
        {
            int result = 0;

            // Bit 13 and the field shifts match the OU branch of ConstructPAExternalID. An ID
            // built here equals the one built there with forceWrite false, for the same line,
            // index and signal.
            result += 0x1 << 13;

            result += lineIdx << 12;
            result += ouIndex << 6;
            result += signalIndex;

            return result;
        }

        internal static string GetCCAddressText(string ccAddress)
        {
            // A null or empty address shows as "-", the same placeholder used for text that cannot
            // be parsed.
            if (string.IsNullOrEmpty(ccAddress))
            {
                return "-";
            }
            int lineIdx;
            // The address is parsed as hexadecimal with the invariant culture, so "4A" is 74 and
            // shows as 11. No range is checked here, so an address below 0x40 shows as zero or a
            // negative number.
            if (int.TryParse(ccAddress, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out lineIdx))
            {
                // CC addresses start at 0x40, which shows as 1, so 0x7F shows as 64.
                lineIdx -= (0x40 - 1);
                return (lineIdx).ToString();
            }
            else
            {
                return "-";
            }
        }

        internal static string GetCCAddressTextScan(PAUnit unit)
        {
            // A stored error or not-set text takes priority over the numeric address.
            if (!string.IsNullOrEmpty(unit.CCAddressError))
            {
                return unit.CCAddressError;
            }
            // With no error text, only units flagged as allowed show a number. ParseScannedIUUnit
            // sets that flag for addresses 0x40..0x7F and for the not-set marker, and it gives the
            // latter an error text, so that marker is shown above as text.
            if (unit.CCAddressAllowed)
            {
                int lineIdx;
                // A null CCAddress, which is what scanned slaves carry, makes TryParse fail, so
                // such a unit shows "-".
                if (int.TryParse(unit.CCAddress, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out lineIdx))
                {
                    // Same numbering as GetCCAddressText: 0x40 shows as 1.
                    lineIdx -= (0x40 - 1);
                    return (lineIdx).ToString();
                }
                else
                {
                    return "-";
                }
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Returns one of two fixed English strings, typed as object. Unlike the error texts in
        /// this class, these are not taken from the resources.
        /// </summary>
        internal static object GetMasterSlaveText(bool isMaster)
        {
            if (isMaster)
            {
                return "Master";
            }
            else
            {
                return "Slave";
            }
        }

        /// <summary>
        /// Text describing allowed values; null for unknown OU or ALL signals, an empty string for
        /// unknown IU signals or an unhandled temperature mode.
        /// </summary>
        internal static string GetSignalAllowedValues(int signalIndex, int ouIndex, int iuIndex, PATemperatureMode tempMode, PlatformGw platform = PlatformGw.KTS)
        {
            // The IU index takes priority over the OU index; both at -1 means an ALL object.
            if (iuIndex != -1)
            {
                // KTS and other platforms share the texts for signals 0..28 and differ only in the
                // consumption and indicator numbers. The numbers overlap, so each platform needs
                // its own switch.
                if (platform == PlatformGw.KTS)
                {
                    switch (signalIndex)
                    {
                        case JalvirixPA.SIGNAL_IU_ONOFF: return "0-Off, 1-On";
                        case JalvirixPA.SIGNAL_IU_MODE: return "Read: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Autoheat, 6-Autocool; Write: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                        case JalvirixPA.SIGNAL_IU_SETPOINT: return "Float resolution 0.5. Ranges depends on set limits";
                        case JalvirixPA.SIGNAL_IU_FANSPEED: return "Read: 0-Auto, 1-Low, 2-Low+, 3-Med, 4-Med+, 5-High; Write: 0-Auto, 1-Low, 3-Med, 5-High";
                        case JalvirixPA.SIGNAL_IU_VANEPOS: return "0-Stop, 1-Swing, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4, 6-Pos5";
                        case JalvirixPA.SIGNAL_IU_ROOMTEMP:
                            // Temperature signals return text only for CELSIUS or FAHRENHEIT. Any
                            // other mode breaks out of the switch and reaches the empty-string
                            // return at the end.
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_WIRED_RC: return "0-Body sensor, 1-Remote control sensor";
                        case JalvirixPA.SIGNAL_IU_DISCH_COOL_SETP:
                            return "-10 ºC to 10ºC, resolution 1";
                        case JalvirixPA.SIGNAL_IU_DISCH_HEAT_SETP:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-10 ºC to 10ºC, resolution 1";
                                case PATemperatureMode.FAHRENHEIT: return "13..50 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_OUTLET_TEMP:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_EXCHANGE:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-1 ºC to 26 ºC, resolution 1";
                                case PATemperatureMode.FAHRENHEIT: return "30..79 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_COOL_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_COOL_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_DRY_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_DRY_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_AUTO_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_AUTO_TEMP_LOWLIMIT:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_ERRORCODE: return "0-No Error,X-Error (1..255)";
                        case JalvirixPA.SIGNAL_IU_FILTERSIGN: return "0-Normal, 1-Alarm";
                        case JalvirixPA.SIGNAL_IU_FILTERRESET: return "0-No reset, 1-Reset";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_ONOFF: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_MODE: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_SETPOINT: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_TYPE: return "0-Unknown, 1-TBD, 2-GHP, 3-PAC, 4-VRF";
                        case JalvirixPA.SIGNAL_IU_COMMSTATUS: return "0-Not exist, 1-Exist";
                        case JalvirixPA.SIGNAL_IU_OCCUPANCY: return "0-Disable, 1-Occupied, 2-Unoccupied";
                        case JalvirixPA.SIGNAL_IU_CONSUMPTION_TODAY:
                        case JalvirixPA.SIGNAL_IU_CONSUMPTION_YTDAY:
                        // On KTS the three consumption signals share one text.
                        case JalvirixPA.SIGNAL_IU_CONSUMPTION_TOTAL: return "wh or sub/super multiples";
                        case JalvirixPA.SIGNAL_IU_HEAT_ON: return "1-Trigger";
                        case JalvirixPA.SIGNAL_IU_COOL_ON: return "1-Trigger";
                        case JalvirixPA.SIGNAL_IU_REF_TEMP: return "-35 ºC to 92.5 ºC, resolution 0.5";
                    }
                }
                else
                {
                    switch (signalIndex)
                    {
                        case JalvirixPA.SIGNAL_IU_ONOFF: return "0-Off, 1-On";
                        case JalvirixPA.SIGNAL_IU_MODE: return "Read: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Autoheat, 6-Autocool; Write: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                        case JalvirixPA.SIGNAL_IU_SETPOINT: return "Float resolution 0.5. Ranges depends on set limits";
                        case JalvirixPA.SIGNAL_IU_FANSPEED: return "Read: 0-Auto, 1-Low, 2-Low+, 3-Med, 4-Med+, 5-High; Write: 0-Auto, 1-Low, 3-Med, 5-High";
                        case JalvirixPA.SIGNAL_IU_VANEPOS: return "0-Stop, 1-Swing, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4, 6-Pos5";
                        case JalvirixPA.SIGNAL_IU_ROOMTEMP:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_WIRED_RC: return "0-Body sensor, 1-Remote control sensor";
                        case JalvirixPA.SIGNAL_IU_DISCH_COOL_SETP:
                            return "-10 ºC to 10ºC, resolution 1";
                        case JalvirixPA.SIGNAL_IU_DISCH_HEAT_SETP:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-10 ºC to 10ºC, resolution 1";
                                case PATemperatureMode.FAHRENHEIT: return "13..50 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_OUTLET_TEMP:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_EXCHANGE:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-1 ºC to 26 ºC, resolution 1";
                                case PATemperatureMode.FAHRENHEIT: return "30..79 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_HEAT_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_COOL_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_COOL_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_DRY_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_DRY_TEMP_LOWLIMIT:
                        case JalvirixPA.SIGNAL_IU_AUTO_TEMP_UPLIMIT:
                        case JalvirixPA.SIGNAL_IU_AUTO_TEMP_LOWLIMIT:
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS: return "-35 ºC to 92.5 ºC, resolution 0.5";
                                case PATemperatureMode.FAHRENHEIT: return "-31..198,5 ºF, resolution 1";
                            }
                            break;
                        case JalvirixPA.SIGNAL_IU_ERRORCODE: return "0-No Error,X-Error (1..255)";
                        case JalvirixPA.SIGNAL_IU_FILTERSIGN: return "0-Normal, 1-Alarm";
                        case JalvirixPA.SIGNAL_IU_FILTERRESET: return "0-No reset, 1-Reset";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_ONOFF: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_MODE: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_ALLOW_RC_SETPOINT: return "0-Not allowed, 1-Allowed";
                        case JalvirixPA.SIGNAL_IU_TYPE: return "0-Unknown, 1-TBD, 2-GHP, 3-PAC, 4-VRF";
                        case JalvirixPA.SIGNAL_IU_COMMSTATUS: return "0-Not exist, 1-Exist";
                        case JalvirixPA.SIGNAL_IU_OCCUPANCY: return "0-Disable, 1-Occupied, 2-Unoccupied";

                        // In the non-KTS layout all nine consumption numbers, 29..37, share one
                        // text, and the indicators follow at 38 and 39.
                        case JalvirixPA.SIGNAL_IU_CONS_TOTAL_HEAT_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_TODAY_HEAT_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_YTDAY_HEAT_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_TOTAL_COOL_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_TODAY_COOL_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_YTDAY_COOL_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_TOTAL_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_TODAY_RT:
                        case JalvirixPA.SIGNAL_IU_CONS_YTDAY_RT: return "wh or sub/super multiples";
                        case JalvirixPA.SIGNAL_IU_HEAT_ON_RT: return "1-Trigger";
                        case JalvirixPA.SIGNAL_IU_COOL_ON_RT: return "1-Trigger";
                        case JalvirixPA.SIGNAL_IU_REF_TEMP: return "-35 ºC to 92.5 ºC, resolution 0.5";
                    }
                }
            }
            else if (ouIndex != -1)
            {
                // For outdoor units a signal with no text returns null rather than an empty
                // string. Callers of this method may therefore see either value for "no
                // description".
                switch (signalIndex)
                {
                    // Outdoor Unit signals
                    // Demandratio  
                    case JalvirixPA.SIGNAL_OU_DEMAND_RATIO: return "0..200% or 255 (no limit), resolution: 1";
                    // High and low Pressure signals
                    case JalvirixPA.SIGNAL_OU_HIGHPRESSURE:
                    case JalvirixPA.SIGNAL_OU_LOWPRESSURE: return "-128000.. 127000, resolution: 1000";
                    // Workingtime signals
                    case JalvirixPA.SIGNAL_OU_WORKINGTIME1: return "0 .. 16777215 hours, resolution: 1";
                    // Comm status
                    case JalvirixPA.SIGNAL_OU_COMMSTATUS: return "0-Not exist, 1-Exist";
                    default: return null;
                }
            }
            else
            {
                // The ALL mode and fan texts list only the write values, without the read-only
                // extras shown for indoor units.
                switch (signalIndex)
                {
                    case JalvirixPA.SIGNAL_ALL_ONOFF: return "0-Off, 1-On";
                    case JalvirixPA.SIGNAL_ALL_MODE: return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case JalvirixPA.SIGNAL_ALL_FANSPEED: return "Write: 0-Auto, 1-Low, 3-Med, 5-High";
                    case JalvirixPA.SIGNAL_ALL_VANEPOS: return "0-Stop, 1-Swing, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4, 6-Pos5";
                    case JalvirixPA.SIGNAL_ALL_SETPOINT: return "Float resolution 0.5. Ranges depends on set limits";
                    case JalvirixPA.SIGNAL_ALL_OCC_COOLSETP:
                    case JalvirixPA.SIGNAL_ALL_OCC_HEATSETP:
                    case JalvirixPA.SIGNAL_ALL_UNOCC_COOLSETP:
                    case JalvirixPA.SIGNAL_ALL_UNOCC_HEATSETP:
                        // The occupancy setpoints depend on tempMode. Any mode other than CELSIUS
                        // or FAHRENHEIT breaks out to the final empty-string return.
                        switch (tempMode)
                        {
                            case PATemperatureMode.CELSIUS: return "-15..60 ºC";
                            case PATemperatureMode.FAHRENHEIT: return "4..140 ºF";
                        }
                        break;
                    case JalvirixPA.SIGNAL_ALL_OCC_CONTCHECK: return "0-Disabled, 1-Enabled";
                    case JalvirixPA.SIGNAL_ALL_OCC_DEADBAND: return "0-Off, 1-Current mode";
                    default: return null;
                }
            }
            // Reached when an IU signal has no case in its platform switch, or when a temperature
            // case meets a mode that has no text.
            return "";
        }

        /// <summary>
        /// Produces exactly the texts that GetTypeFromText accepts, so a defined type survives the
        /// round trip. Any other enum value gives an empty string, which GetTypeFromText maps to
        /// NOT_DEF.
        /// </summary>
        public static string GetTypeTextFromIndex(PAUnitType type)
        {
            switch (type)
            {
                case PAUnitType.TBD:
                    return "TBD";
                case PAUnitType.GHP:
                    return "GHP";
                case PAUnitType.PAC:
                    return "PAC";
                case PAUnitType.VRF:
                    return "VRF";
                case PAUnitType.NOT_DEF:
                    return "Not Defined";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Any unknown text maps to NOT_DEF, the same as "Not Defined".
        /// </summary>
        public static PAUnitType GetTypeFromText(string text)
        {
            // A C# string switch compares by exact ordinal equality, so "vrf" or " VRF" falls to
            // the default. A null text also reaches the default and gives NOT_DEF.
            switch (text)
            {
                case "TBD":
                    return PAUnitType.TBD;
                case "GHP":
                    return PAUnitType.GHP;
                case "PAC":
                    return PAUnitType.PAC;
                case "VRF":
                    return PAUnitType.VRF;
                case "Not Defined":
                    return PAUnitType.NOT_DEF;
                default:
                    return PAUnitType.NOT_DEF;
            }
        }

        /// <summary>
        /// Nodes are numbered from 1, the same for indoor and outdoor signals.
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex, bool isIU)
        {
            return signalIndex + 1;
        }

        /// <summary>
        /// Compares only the listed configuration fields; CC address, master flag and errors are
        /// ignored.
        /// </summary>
        internal static bool PAUnitsEqual(PAUnit unit1, PAUnit unit2)
        {
            // Checks run in field order and stop at the first difference. Description is compared
            // with string equality, so a null description and an empty one count as different.
            if (unit1.Enabled != unit2.Enabled)
            {
                return false;
            }
            if (unit1.Description != unit2.Description)
            {
                return false;
            }
            if (unit1.Index != unit2.Index)
            {
                return false;
            }
            if (unit1.IndoorUnit != unit2.IndoorUnit)
            {
                return false;
            }
            if (unit1.OutdoorUnit != unit2.OutdoorUnit)
            {
                return false;
            }
            if (unit1.Type != unit2.Type)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string for a null list and "OU:" alone for an empty one; for example
        /// [1,3] gives "OU:1,3".
        /// </summary>
        internal static string GetOUArrayForScan(List<int> ouList)
        {
            // A null list leaves the result empty, and the catch also resets it to empty, so
            // callers get "" in both cases.
            string result = "";
            try
            {
                if (ouList != null)
                {
                    result = "OU:";
                    for (int i = 0; i < ouList.Count; i++)
                    {
                        result += ouList[i].ToString();
                        // The comma goes after every element except the last, so [7] gives "OU:7"
                        // with no trailing comma.
                        if (i != ouList.Count - 1)
                        {
                            result += ",";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Position of the unit among enabled units, or -1 when it is not enabled.
        /// </summary>
        internal static int GetRelativeIUIndex(PAObject relatedPAObject, List<PAUnit> _enabledUnits)
        {
            // Each unit's Index is compared with the object's UnitID, and List.FindIndex returns
            // the first match. Duplicate Index values therefore resolve to the earlier unit, and a
            // null list throws.
            return _enabledUnits.FindIndex(x => x.Index == relatedPAObject.UnitID);
        }

        internal static int GetRelativeOUIndex(PAObject relatedPAObject, List<PA_OUUnit> _enabledOUUnits)
        {
            // Outdoor units are matched by Address against OuID, not by list position. The result
            // is the position in the enabled list, or -1 when the address is absent.
            return _enabledOUUnits.FindIndex(x => x.Address == relatedPAObject.OuID);
        }

        internal static byte[] ConvertIUOUIndexesToRaw(int iuIndex, int ouIndex)
        {
            // Inverse of ConvertRawToIUIndex and ConvertRawToOUIndex for IU 0..63 and OU 0..31.
            // Values beyond those ranges overlap the neighbouring field or bit 11 and do not
            // decode back to what went in.
            try
            {
                // Packs the IU index into bits 0..5, the OU index into bits 6 and up, and sets bit
                // 11; for example iuIndex 3, ouIndex 2 gives 0x883, written low byte first on a
                // little-endian host.
                return BitConverter.GetBytes((short)(iuIndex | (ouIndex << 6) | 0x800));
            }
            catch
            {
                // The fallback keeps the two-byte length that callers get from the normal path.
                return new byte[] { 0x08, 0x00 };
            }
        }

        internal static int ConvertRawToIUIndex(int val)
        {
            // Keeps only the low six bits, so indoor unit indexes range 0..63; raw 0x883 gives 3.
            return (val) & 0x3F;
        }

        internal static int ConvertRawToOUIndex(int val)
        {
            // Takes five bits above the IU field, so outdoor unit indexes range 0..31; bit 11 set
            // by the packing side is masked off, so raw 0x883 gives 2.
            return (val >> 6) & 0x1F;
        }

        internal static List<int> ParseSlaveListFromScan(string v)
        {
            try
            {
                List<int> result = new List<int>();
                // Entries are hexadecimal; any bad entry discards the whole list and returns an
                // empty one.
                string[] cdata = v.Split(',');
                foreach (string val in cdata)
                {
                    // Each entry is read in base 16, so "FEFE,0883" gives 0xFEFE and 0x883. The
                    // first of these is the empty-slot marker.
                    result.Add(Convert.ToInt32(val, 16));
                }
                return result;
            }
            catch (Exception ex)
            {
                // A null input also ends here, through the exception from Split, and callers see
                // an empty list exactly as for a malformed entry.
                SessionLog.WriteError(ex);
                return new List<int>();
            }
        }

        /// <summary>
        /// Celsius values indexed by whole Fahrenheit degrees starting at 4 °F, so index n holds
        /// the conversion of (n + 4) °F; the last index, 95, stands for 99 °F.
        /// </summary>
        static double[] FahToCel = new double[] { -15, -14.5, -14, -13.5, -13, -12.5, -12, -11.5, -11, -10, -9.5, -9, -8.5, -8, -7.5, -7, -6.5, -6, -5, -4.5, -4, -3.5, -3, -2.5, -2, -1.5, -1, -0.5, 0, 1, 1.5, 2, 2.5, 3, 3.5, 4, 4.5, 5, 6, 6.5, 7, 7.5, 8, 8.5, 9, 9.5, 10, 11, 11.5, 12, 12.5, 13, 13.5, 14, 14.5, 15, 16, 16.5, 17, 17.5, 18, 18.5, 19, 19.5, 20, 21, 21.5, 22, 22.5, 23, 23.5, 24, 24.5, 25, 26, 26.5, 27, 27.5, 28, 28.5, 29, 29.5, 30, 31, 31.5, 32, 32.5, 33, 33.5, 34, 34.5, 35, 36, 36.5, 37, 38 };

        internal static double ConvertFahrenheitToCelsius(double degF)
        {
            // Outside the table's 4..99 °F range the exact formula (F − 32) × 5 / 9 is used. For
            // example 212 °F gives (180 × 5) / 9 = 100 °C.
            if (degF > 99 || degF < 4)
            {
                return (degF - 32) * 5 / 9;
            }
            else
            {
                // Table lookup for 4..99 °F: (int)degF truncates toward zero, so 4.9 °F uses index
                // 0 (-15 °C) and 99.9 °F uses index 95 (38 °C); values outside 4..99 use the exact
                // linear formula, so 3.9 °F gives about -15.6 °C.
                return FahToCel[(int)(degF) - 4];
            }
        }

        /// <summary>
        /// Fahrenheit values indexed by half Celsius degrees starting at -15 °C, so index n holds
        /// the conversion of (n / 2 - 15) °C; the length must stay at 107 entries to cover index
        /// 106 (38 °C).
        /// </summary>
        static double[] CelToFah = new double[] { 4, 5, 6, 7, 8, 9, 10, 11, 12, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 95, 96, 97, 98, 98, 99 };

        internal static double ConvertCelsiusToFahrenheit(double degC)
        {
            // Outside -15..38 °C the exact formula C × 9 / 5 + 32 is used, so 100 °C gives 212 °F
            // and -40 °C gives -40 °F.
            if (degC > 38 || degC < -15)
            {
                return degC * 9 / 5 + 32;
            }
            else
            {
                // Table index is degC*2+30 truncated, so each entry covers a 0.5 °C step: -15 °C
                // maps to index 0 (4 °F), 0 °C to index 30 (32 °F), 38 °C to index 106 (99 °F);
                // values outside -15..38 °C use the exact formula instead.
                return CelToFah[(int)(degC * 2 + 30)];
            }
        }

        /// <summary>
        /// Only the legacy 5.x HVAC mode type has a description. Every other value gives an empty
        /// string, typed as object.
        /// </summary>
        internal static object GetDPTDescription(BaseDptHvac dpt)
        {
            if (dpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                return "Legacy 5.x - (0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage)";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Adds the master unit and then its slaves to the list; returns false without changing the
        /// list when the line fails validation.
        /// </summary>
        public static bool ParseScannedIUUnit(string line, List<PAUnit> _scannedUnits)
        {
            try
            {
                // Validation runs first, so the reads below can assume all of the following. The
                // line has at least eight fields, field 5 is a hex CC address, field 6 is a hex
                // raw address in 0x800..0xFBF, and field 7 holds exactly seven slave entries.
                if (!ValidateStringLine(line))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedIUUnit, line));
                    return false;
                }
                string[] data = line.Split(':');
                PAUnit unit = new PAUnit();
                // Index is the position the unit will take in the list, so indexes stay equal to
                // list positions as long as callers only append through this method.
                unit.Index = _scannedUnits.Count;
                // The type comes from field 4 as text, so an unknown text becomes NOT_DEF. Field
                // 3, which validation requires to be 0 or 1, is not used to build the unit.
                unit.Type = JalvirixPA.GetTypeFromText(TypeUtils.ParseParameter(data[4]));
                // The raw address in field 6 is parsed once for each decoder. For example "0883"
                // gives OU 2 and IU 3.
                unit.OutdoorUnit = ConvertRawToOUIndex(Convert.ToInt32(TypeUtils.ParseParameter(data[6]), 16));
                unit.IndoorUnit = ConvertRawToIUIndex(Convert.ToInt32(TypeUtils.ParseParameter(data[6]), 16));
                unit.Description = "";
                unit.Enabled = true;
                // Scanned masters start enabled with an empty description. Only an invalid CC
                // address below turns Enabled off.
                unit.IsMaster = true;

                int address;
                // A failed parse leaves address at 0, which falls into the invalid branch and
                // disables the unit.
                int.TryParse(TypeUtils.ParseParameter(data[5]), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out address);
                // Only 0x40..0x7F counts as a usable CC address; 0xE9 marks a unit whose address
                // is not set yet but can still be assigned, and anything else disables the unit.
                if (address >= 0x40 && address <= 0x7F)
                {
                    unit.CCAddressAllowed = true;
                    unit.CCAddressError = "";
                    // The stored address is the field text as given, not the parsed number, so the
                    // display helpers parse it again when showing it.
                    unit.CCAddress = TypeUtils.ParseParameter(data[5]);
                }
                else
                    if (address == 0xE9)
                {
                    unit.CCAddressAllowed = true;
                    // A not-set unit stays assignable but gets no CCAddress here. It shows the
                    // not-set text, because GetCCAddressTextScan gives error text priority.
                    unit.CCAddressError = Resources.column_notSet;
                }

                else
                {
                    // Any other address, including 0 from a failed parse, disables the unit. It is
                    // marked not assignable and given an error text, which GetCCAddressTextScan
                    // then shows in place of a number.
                    unit.Enabled = false;
                    unit.CCAddressAllowed = false;
                    unit.CCAddressError = Properties.Resources.error_invalidValue;
                }

                // The master is added before its slaves, so each slave gets the index right after
                // the master or the previous slave.
                _scannedUnits.Add(unit);
                // Validation has already required seven entries in field 7, so each master is
                // followed by at most seven slaves, fewer when some slots hold the empty marker.
                List<int> slaveList = ParseSlaveListFromScan(TypeUtils.ParseParameter(data[7]));
                foreach (int slave in slaveList)
                {
                    // Slave slots holding this marker are empty and add no unit.
                    if (slave != INVALID_SLAVE_ADRR)
                    {
                        PAUnit slaveUnit = new PAUnit();
                        slaveUnit.Index = _scannedUnits.Count;
                        // A slave takes the master's type and decodes its own raw value with the
                        // same bit layout as the master. Its CCAddress is set to null, so it shows
                        // "-" wherever the address is parsed for display.
                        slaveUnit.Type = unit.Type;
                        slaveUnit.OutdoorUnit = ConvertRawToOUIndex(slave);
                        slaveUnit.IndoorUnit = ConvertRawToIUIndex(slave);
                        slaveUnit.Description = "";
                        slaveUnit.Enabled = true;
                        slaveUnit.IsMaster = false;
                        slaveUnit.CCAddress = null;
                        _scannedUnits.Add(slaveUnit);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged together with the offending line, and the method reports
                // false.
                SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedIUUnit, line), ex);
                return false;
            }
        }

        internal static int GetIndexFromLineDescription(string lineString)
        {
            short lineIndex = -1;
            if (lineString != "-")
            {
                // Reads the single digit at position 5 as a 1-based line number and turns it into
                // a 0-based index; "-" gives -1.
                lineIndex = (short)(Convert.ToInt16(lineString.Substring(5, 1)) - 1);
            }
            return lineIndex;
        }
        internal static int GetIndexFromIDString(string indexString, int IUindex = -1)
        {
            short tmpInt = -1;
            // Any IU index other than -1 also gives -1.
            if (indexString != "-" && IUindex == -1)
            {
                // The text is read as a 1-based decimal number, so "5" gives 4. Non-numeric text
                // throws FormatException and values outside the Int16 range throw
                // OverflowException, neither of which is caught here.
                tmpInt = (short)(Convert.ToInt16(indexString) - 1);
            }
            return tmpInt;
        }

        private static bool ValidateStringLine(string line)
        {
            try
            {
                if (String.IsNullOrEmpty(line))
                {
                    return false;
                }
                string[] data = line.Split(':');
                // Fields 3 to 7 are read below, so fewer than eight colon-separated fields is
                // rejected before any index is used.
                if (data.Count() < 8)
                {
                    return false;
                }
                int d;
                // Check IUnit address
                if (!int.TryParse(TypeUtils.ParseParameter(data[6]), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out d))
                {
                    return false;
                }
                // A raw IU address must have bit 11 set and stay at or below 0xFBF, which keeps
                // the decoded OU index within 0..30.
                if (d < 0x800 || d > 0xFBF)
                {
                    return false;
                }
                // Check CC Address
                if (!int.TryParse(TypeUtils.ParseParameter(data[5]), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out d))
                {
                    return false;
                }
                // Check Slave
                if (ParseSlaveListFromScan(TypeUtils.ParseParameter(data[7])).Count != 7)
                {
                    return false;
                }
                // IU Type
                if (!int.TryParse(TypeUtils.ParseParameter(data[3]), out d))
                {
                    return false;
                }
                // Field 3 must be 0 or 1; other values reject the whole line.
                if (d < 0 || d > 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as ones raised while reading a field, are logged, and the line
                // is rejected rather than passed on.
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        public static bool ParseScannedOUUnit(string line, List<int> _scannedOUUnits)
        {
            try
            {
                // No field count is checked first. A line with fewer than five fields throws on
                // data[4], and after logging the method reports false.
                string[] data = line.Split(':');
                // Field 4 is parsed as decimal and each OU number is kept once, in first-seen
                // order.
                int c = Convert.ToInt16(TypeUtils.ParseParameter(data[4]));
                // A repeated OU number is not added again but still counts as success, so
                // duplicate lines are not treated as errors.
                if (!_scannedOUUnits.Contains(c))
                {
                    _scannedOUUnits.Add(c);
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }
    }
}
