/*
 * Holds the HS gateway's protocol constants and static helpers that turn signals, units and scan
 * output into numeric IDs and display text. Signal indexes come in separate families (indoor,
 * general, outdoor, energy) that each count from zero, so the unit indexes a caller passes decide
 * how a number is read: -1 for both means general, an IU index means indoor, and an OU index alone
 * means outdoor. ConstructHSExternalID packs family, unit index and signal into one integer, and
 * CreateSignalViewerLineNoPrefix prints that integer as hex next to a range-checked value. Scan
 * lines are checked by ValidateScanStringLine before ParseScannedUnit appends units to a
 * caller-owned list, whose order later supplies the relative indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// Every member is a constant or a static method, so no state is kept between calls apart from
    /// the lists that callers pass in.
    /// </summary>
    public static class JalvirixHs
    {
        /// <summary>
        /// Indoor-unit signal indexes run from 0x00 to 0x27. Each value becomes the low six bits of
        /// an indoor external ID, so it must stay below 64 to keep clear of the unit index that
        /// ConstructHSExternalID shifts in at bit 6.
        /// </summary>
        public const int SIGNAL_ONOFF = 0x00;
        public const int SIGNAL_OPMODE = 0x01;
        public const int SIGNAL_SETTEMP = 0x02;
        public const int SIGNAL_FANSPEED = 0x03;
        public const int SIGNAL_VANEPOSITION = 0x04;
        public const int SIGNAL_REMOTETEMP = 0x05;

        public const int SIGNAL_INLET_TEMP = 0x06;
        public const int SIGNAL_OUTLET_TEMP = 0x07;
        public const int SIGNAL_GASPIPE_TEMP = 0x08;
        public const int SIGNAL_LIQUIDPIPE_TEMP = 0x09;

        public const int SIGNAL_ERRORCODE = 0x0A;
        public const int SIGNAL_FILTERALARM = 0x0B;
        public const int SIGNAL_FILTERALARM_RST = 0x0C;
        public const int SIGNAL_COMMSTATUS = 0x0D;
        public const int SIGNAL_ALLOW_ONOFF = 0x0E;
        public const int SIGNAL_ALLOW_MODE = 0x0F;
        public const int SIGNAL_ALLOW_SETPOINT = 0x10;
        public const int SIGNAL_ALLOW_FAN = 0x11;
        public const int SIGNAL_TYPE = 0x12;
        public const int SIGNAL_ADDRESS = 0x13;
        public const int SIGNAL_SYSADDRESS = 0x14;
        public const int SIGNAL_DEHUM = 0x15;
        public const int SIGNAL_DEHUM_CORRECT = 0x16;

        public const int SIGNAL_COMP_STOPCAUSE = 0x17;
        public const int SIGNAL_EXP_VALVEOPEN = 0x18;
        public const int SIGNAL_OPCONDITION = 0x19;

        public const int SIGNAL_RC_SW_TEMP = 0x1A;
        public const int SIGNAL_RC_SW_CONFIG = 0x1B;

        /// <summary>
        /// REF_TEMP has allowed-value text and node number 28 but no case in
        /// CreateSignalViewerLineNoPrefix.
        /// </summary>
        public const int SIGNAL_REF_TEMP = 0x1C;

        public const int SIGNAL_HEATMODE_AND_ON = 0x1D;
        public const int SIGNAL_COOLMODE_AND_ON = 0x1E;

        /// <summary>
        /// The nine consumption signals get "Units: Wh" text and node numbers 31 to 39. None of
        /// them has a case in CreateSignalViewerLineNoPrefix, so a viewer line for any of them
        /// comes back empty.
        /// </summary>
        public const int SIGNAL_CONSUM_TOTAL_HEAT = 0x1F;
        public const int SIGNAL_CONSUM_TODAY_HEAT = 0x20;
        public const int SIGNAL_CONSUM_YESTERDAY_HEAT = 0x21;

        public const int SIGNAL_CONSUM_TOTAL_COOL = 0x22;
        public const int SIGNAL_CONSUM_TODAY_COOL = 0x23;
        public const int SIGNAL_CONSUM_YESTERDAY_COOL = 0x24;

        public const int SIGNAL_CONSUM_TOTAL = 0x25;
        public const int SIGNAL_CONSUM_TODAY = 0x26;
        public const int SIGNAL_CONSUM_YESTERDAY = 0x27;

        //General
        public const int SIGNAL_ALL_ONOFF = 0x00;
        /// <summary>
        /// General signals reuse the values 0x00 to 0x04, but from 0x02 on their meaning differs
        /// from the indoor family: SIGNAL_ALL_FANSPEED is 0x02 while SIGNAL_FANSPEED is 0x03.
        /// GetGlobalRelatedSignal translates between the two, and general IDs get the 0x8000 base
        /// in ConstructHSExternalID.
        /// </summary>
        public const int SIGNAL_ALL_OPMODE = 0x01;
        public const int SIGNAL_ALL_FANSPEED = 0x02;
        public const int SIGNAL_ALL_VANEPOSITION = 0x03;
        public const int SIGNAL_ALL_SETPOINT = 0x04;

        /// <summary>
        /// Outdoor signal indexes overlap the indoor values numerically. They are read as outdoor
        /// only when an OU index is passed without an IU index, and GetSignalNodeNumber maps each
        /// one to its value plus one.
        /// </summary>
        public const int SIGNAL_OU_AIRTEMP = 0x00;
        public const int SIGNAL_OU_COMPTEMP = 0x01;
        public const int SIGNAL_OU_DISCHPRESS = 0x02;
        public const int SIGNAL_OU_SUCTPRESS = 0x03;
        public const int SIGNAL_OU_FREQ = 0x04;
        public const int SIGNAL_OU_CURR = 0x05;
        public const int SIGNAL_OU_EXPVALVE = 0x06;
        public const int SIGNAL_OU_COMMERROR = 0x07;

        /// <summary>
        /// Energy signal indexes count from zero like the other families. None of the switches in
        /// this class names them.
        /// </summary>
        public const int SIGNAL_ENERGY_CONS_INPUT = 0x00;
        public const int SIGNAL_ENERGY_CONS_INPUT_ABS = 0x01;

        /// <summary>
        /// Prefix of unit group names. GetIndexFromGroupName skips its five characters, trailing
        /// space included, to reach the unit number.
        /// </summary>
        public const string NAME_UNIT = "Unit ";

        // Tags of the binary configuration. The external node holds the line settings (1-13),
        // the outdoor and indoor unit lists (JalvirixBasicElements, 14 and 15), the outdoor
        // polling periods (16, 17) and the temperature mode (18).
        public const int FIELD_HS_MAIN_ELEMENT_TAG = 11;
        public const int FIELD_HS_ENABLE_RS485 = 1;
        public const int FIELD_HS_BAUDRATE = 2;
        public const int FIELD_HS_BITS_DATOS = 3;
        public const int FIELD_HS_PARIDAD = 4;
        public const int FIELD_HS_CONTROL_SYSTEM = 5;
        public const int FIELD_HS_CONTROL_ADDRESS = 6;
        public const int FIELD_HS_CHECK_DATA_PERIOD = 7;
        public const int FIELD_HS_DATA_REQ_POLL_PERIOD = 8;
        public const int FIELD_HS_AUTO_ADDRESSING_INTERVAL = 9;
        public const int FIELD_HS_AUTO_ADDRESSING_TOUT_0_3 = 10;
        public const int FIELD_HS_AUTO_ADDRESSING_TOUT_4_7 = 11;
        public const int FIELD_HS_CONN_CONFIRM_SILENCE_INTER = 12;
        public const int FIELD_HS_CONTROL_PROCESS_MAX_INTERVAL = 13;
        public const int FIELD_HS_BASIC_DATA_REQ_POLL_PERIOD_OU = 16;
        public const int FIELD_HS_CHECK_DATA_REQ_POLL_PERIOD_OU = 17;
        public const int FIELD_HS_TEMPERATURE_MODE = 18;

        // Each unit list holds an array whose entries are tagged 1.
        public const int FIELD_OUNITS_INFO_ITEM_TAG = 1;
        public const int FIELD_HS_IUNITS_INFO_ITEM_TAG = 1;

        // Fields of an outdoor unit entry, in the order they are written.
        public const int FIELD_HS_OUNIT_ADDRESS = 1;
        public const int FIELD_HS_OUNIT_EXTERNAL_ID_INDEX = 2;
        public const int FIELD_HS_OUNIT_CONVERSIONS_IDX = 3;

        // Fields of an indoor unit entry, in the order they are written.
        public const int FIELD_HS_IUNIT_TYPE = 1;
        public const int FIELD_HS_OUNIT_RELATION = 2;
        public const int FIELD_HS_IUNIT_UNIT_ADDRESS = 3;
        public const int FIELD_HS_IUNIT_EXTERNAL_ID_INDEX = 4;
        public const int FIELD_HS_IUNIT_CONVERSIONS_IDX = 5;
        public const int FIELD_HS_IUNIT_PSC6RAD_IN_CSNET = 6;
        public const int FIELD_HS_IUNIT_USE_FOR_CONSUMPTION = 7;

        /// <summary>
        /// Builds one viewer line of the form HEXID=value for a signal, or returns an empty string.
        /// The key is the read-only form of ConstructHSExternalID written as eight upper-case hex
        /// digits. The value is appended only after the text passes the range check for that signal
        /// and temperature mode. An unhandled signal, a temperature mode other than CELSIUS or
        /// FAHRENHEIT, a rejected value and any exception all give an empty string, so callers must
        /// read empty as "nothing to write".
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(HsObject hiObject, string valueString, int sortedIUIndex, int sortedOUIndex, HsTemperatureMode temperatureMode)
        {
            try
            {
                // This stays empty unless a case below accepts the value, and it is the only thing
                // returned from the try block.
                string newData = "";
                float floatValue = 0;
                int intValue = 0;
                string hex;

                // Both indexes at -1 select the general family. Otherwise an OU index of -1
                // selects the indoor switch, and any other OU index selects the outdoor switch
                // below, whatever the IU index is.
                bool isGeneral = (sortedIUIndex == -1 && sortedOUIndex == -1);

                // isReadWrite keeps its default of false, so an indoor object gets the flag bit
                // when IsStatus is false. Example: IU index 3, SignalIndex 2 and IsStatus false
                // give 0x4000 + 0xC0 + 2 = 0x40C2.
                int hsID = ConstructHSExternalID(hiObject, sortedIUIndex, sortedOUIndex);
                // The "X" format gives upper-case hex without leading zeros, and PadLeft restores
                // them to a fixed width of eight: 0x40C2 becomes 000040C2.
                hex = hsID.ToString("X");
                hex = hex.PadLeft(8, '0');

                if (!isGeneral && sortedOUIndex == -1)
                {
                    // Signals from SIGNAL_REF_TEMP (0x1C) upward have no case here. REF_TEMP, the
                    // two mode-and-on signals and every consumption signal therefore leave newData
                    // empty.
                    switch (hiObject.SignalIndex)
                    {
                        case JalvirixHs.SIGNAL_ONOFF: //On off
                            // A line is written only when CheckInteger accepts the text for the 0
                            // to 1 bounds. The parsed number is what gets written, not the
                            // caller's text.
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OPMODE: //Operation mode
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        // The set temperature uses a narrower window than the measured
                        // temperatures: 17 to 30 ºC, or the same limits converted to Fahrenheit
                        // (17 × 1.8 + 32 = 62.6, 30 × 1.8 + 32 = 86). With 22.5 in Celsius the
                        // result is the hex key, "=" and floatValue.ToString(), which uses the
                        // current culture's decimal separator.
                        case JalvirixHs.SIGNAL_SETTEMP: //Set temperature
                            switch (temperatureMode)
                            {
                                // If temperatureMode matches neither case, the inner switch writes
                                // nothing and the line stays empty.
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 17f, 30f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 62.6f, 86f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_FANSPEED: //Fanspeed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_VANEPOSITION: //Vane position
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 7))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        // The five measured temperatures below share the window -63 to 63 ºC. The
                        // Fahrenheit bounds are the same limits converted: -63 × 1.8 + 32 = -81.4
                        // and 63 × 1.8 + 32 = 145.4.
                        case JalvirixHs.SIGNAL_REMOTETEMP: //Remote temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_INLET_TEMP: //Inlet temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_OUTLET_TEMP: //Outlet temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_GASPIPE_TEMP: //Gas pipe temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_LIQUIDPIPE_TEMP: //Liquid pipe temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        // The error code and, further down, the compressor stop cause accept the
                        // full byte range 0 to 255.
                        case JalvirixHs.SIGNAL_ERRORCODE: //Unit error code
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 255))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_FILTERALARM: //Unit filter alarm
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_FILTERALARM_RST: //Unit filter alarm reset
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_COMMSTATUS: //Unit comms status
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALLOW_ONOFF: //On off allowed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALLOW_MODE: //Operation mode allowed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALLOW_SETPOINT: //Set point allowed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALLOW_FAN: //Fan speed allowed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_TYPE: //Unit type
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 5))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        // Both address signals accept 1 to 64, the same span that
                        // ValidateScanStringLine enforces on scanned addresses before
                        // ParseScannedUnit stores them zero-based.
                        case JalvirixHs.SIGNAL_ADDRESS: //Unit address (CN1)
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 1, 64))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_SYSADDRESS: //Unit address (CN2)
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 1, 64))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_DEHUM: //Dehumidifying enabled
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_DEHUM_CORRECT: //Dehumidifying correction
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 2))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_COMP_STOPCAUSE: //Compressor Stop Cause
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 255))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_EXP_VALVEOPEN: //Expansion Valve Open Percentage
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 100))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OPCONDITION: //Operating Condition
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 3))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        // This limit uses the measured-temperature window of -63 to 63 ºC, not the
                        // 17 to 30 ºC set-point window.
                        case JalvirixHs.SIGNAL_RC_SW_TEMP: //Air conditioning low temperature limit
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -63f, 63f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -81.4f, 145.4f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_RC_SW_CONFIG: //Temperature limits enabled
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                    }
                }
                else if (!isGeneral)
                {
                    // The outdoor switch has its own temperature windows: air -50 to 99 ºC (-58 to
                    // 210.2 ºF) and compressor 0 to 200 ºC (32 to 392 ºF). Pressures, frequency,
                    // current and valve position are parsed as floats and ignore temperatureMode.
                    // Only the comms status is checked as an integer.
                    switch (hiObject.SignalIndex)
                    {
                        case JalvirixHs.SIGNAL_OU_AIRTEMP: //Outdoor unit air temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -50f, 99f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -58f, 210.2f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_COMPTEMP: //Outdoor unit compressor temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 0f, 200f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 32f, 392f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_DISCHPRESS: //Outdoor unit discharge pressure
                            if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -5f, 9.9f))
                            {
                                newData = hex + "=" + floatValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_SUCTPRESS: //Outdoor unit suction pressure
                            if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, -5f, 9.9f))
                            {
                                newData = hex + "=" + floatValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_FREQ: //Outdoor unit frequency
                            if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 0f, 255f))
                            {
                                newData = hex + "=" + floatValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_CURR: //Outdoor unit current
                            if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 0f, 255f))
                            {
                                newData = hex + "=" + floatValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_EXPVALVE: //Position of the outdoor unit expansion valve
                            if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 0f, 100f))
                            {
                                newData = hex + "=" + floatValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_OU_COMMERROR: //Communications status of the OU
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                    }
                }
                else
                {
                    // The general ranges match the indoor cases for on/off, mode, fan, vane and
                    // set point, even though the signal numbers of the two families differ from
                    // 0x02 on.
                    switch (hiObject.SignalIndex)
                    {
                        case JalvirixHs.SIGNAL_ALL_ONOFF: //On off
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALL_OPMODE: //Operation mode
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALL_FANSPEED: //Fanspeed
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALL_VANEPOSITION: //Vane position
                            if (JalvirixUtils.TypeUtils.CheckInteger(valueString, out intValue, 0, 7))
                            {
                                newData = hex + "=" + intValue.ToString();
                            }
                            break;
                        case JalvirixHs.SIGNAL_ALL_SETPOINT: //Set temperature
                            switch (temperatureMode)
                            {
                                case HsTemperatureMode.CELSIUS:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 17f, 30f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                                case HsTemperatureMode.FAHRENHEIT:
                                    if (JalvirixUtils.TypeUtils.CheckFloat(valueString, out floatValue, 62.6f, 86f))
                                    {
                                        newData = hex + "=" + floatValue.ToString();
                                    }
                                    break;
                            }
                            break;
                    }
                }

                return newData;
            }
            catch
            {
                // Any exception raised while building the ID or checking the value is caught here
                // and reported like a rejected value.
                return "";
            }
        }

        /// <summary>
        /// Packs a signal into one integer ID. General is 0x8000 + signal. Outdoor is 0x2000 + (OU
        /// index &lt;&lt; 6) + signal. Indoor is a flag at bit 14 + (IU index &lt;&lt; 6) + signal.
        /// The signal fills bits 0 to 5, so it must be below 64. Example: OU index 2 with signal 3
        /// gives 0x2000 + 0x80 + 3 = 0x2083.
        /// </summary>
        public static int ConstructHSExternalID(HsObject relatedHIObject, int sortedIUIndex = -1, int sortedOUIndex = -1, bool isReadWrite=false)
        {
            int hsID;

            // Any IU index other than -1 ends in the indoor branch, whatever the OU index is.
            if (sortedIUIndex == -1 && sortedOUIndex == -1)//General signals
            {
                hsID = 0x8000;
                hsID += relatedHIObject.SignalIndex;
            }
            else if (sortedIUIndex == -1 && sortedOUIndex != -1)//OU signals
            {
                hsID = 0x2000;
                // The shift by 6 steps the index in blocks of 64: index 1 adds 0x40, index 2 adds
                // 0x80.
                hsID += (sortedOUIndex << 0x06);
                hsID += relatedHIObject.SignalIndex;
            }
            else//IU signals
            {
                if (!isReadWrite)
                {
                    // The shift count is SIGNAL_ALLOW_ONOFF, whose value 14 places the flag at
                    // 0x4000. Without isReadWrite the flag is 1 for non-status objects; with it
                    // the sense flips and status objects get the flag. Because 256 << 6 is also
                    // 0x4000, the indoor index must stay below 256 to keep the flag distinct.
                    hsID = (Convert.ToInt32(!relatedHIObject.IsStatus) << SIGNAL_ALLOW_ONOFF);
                }
                else
                {
                    hsID = (Convert.ToInt32(relatedHIObject.IsStatus) << SIGNAL_ALLOW_ONOFF);
                }
                hsID += (sortedIUIndex << 0x06);
                hsID += relatedHIObject.SignalIndex;
            }

            return hsID;
        }

        /// <summary>
        /// Meter variant of the ID, a separate method from ConstructHSExternalID because C# names
        /// are case-sensitive. It uses base 0x1000 with the meter index at bit 6: meter 1 with
        /// signal 1 gives 0x1000 + 0x40 + 1 = 0x1041.
        /// </summary>
        public static int ConstructHsExternalID(int signalIndex, int meterIndex)
        {
            int hsId = 0x1000;
            hsId += (meterIndex << 0x06);
            hsId += signalIndex;

            return hsId;
        }

        /// <summary>
        /// Returns the help text for a signal's allowed values. The IU index is tested first, so
        /// any IU index other than -1 selects the indoor texts; the parameters come in the order
        /// ouIndex, then iuIndex. A signal the chosen branch does not name returns null. A
        /// temperature signal whose tempMode is neither CELSIUS nor FAHRENHEIT breaks out of its
        /// switch and returns an empty string.
        /// </summary>
        internal static String GetSignalAllowedValues(int signalIndex, int ouIndex, int iuIndex, HsTemperatureMode tempMode, HsConfigMode workMode = HsConfigMode.HLINK, bool isstatus=false)
        {
            if (iuIndex != -1)
            {
                switch (signalIndex)
                {
                    case JalvirixHs.SIGNAL_ONOFF: //On off
                        return "0-Off, 1-On";
                    case JalvirixHs.SIGNAL_OPMODE: //Operation mode
                        // The operating-mode numbering differs by configuration mode. In
                        // JALVIRIXHOME, 0 is Heating; otherwise 0 is Cool. For status objects,
                        // "Auto RCS" is listed under 5 rather than 4.
                        if (workMode == HsConfigMode.JALVIRIXHOME)
                        {
                            return "0-Heating, 1-Dry, 2-Fan, 3-Cooling, 4-Auto";
                        }
                        else
                        {
                            if (isstatus)
                            {
                                return "0-Cool,1-Dry,2-Fan,3-Heat,5-Auto RCS";
                            }
                            else
                            {
                                return "0-Cool,1-Dry,2-Fan,3-Heat,4-Auto";
                            }
                        }
                    case JalvirixHs.SIGNAL_SETTEMP: //Set temperature
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "Cool (19…30 ºC), Heat (17…30 ºC)";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "Cool (66,2…86 ºF), Heat (62.6…86 ºF)";
                        }
                        // When tempMode matches neither case, this break leads to the final return
                        // of an empty string rather than null.
                        break;
                    case JalvirixHs.SIGNAL_FANSPEED: //Fanspeed
                        // Only JALVIRIXHOME lists the 3 and 4 fan speeds.
                        // CreateSignalViewerLineNoPrefix still accepts 0..4 in every mode.
                        if (workMode == HsConfigMode.JALVIRIXHOME)
                        {
                            return "0-Low, 1-Mid, 2-High, 3-High+, 4-Auto";
                        }
                        else
                        {
                            return "0-Low, 1-Mid, 2-High";
                        }
                    case JalvirixHs.SIGNAL_VANEPOSITION: //Vane position
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Pos5, 5-Pos6, 6-Pos7, 7-Auto";
                    // The five measured temperatures share one text per unit system, matching the
                    // single window used for them in CreateSignalViewerLineNoPrefix.
                    case JalvirixHs.SIGNAL_REMOTETEMP: //Remote temperature
                    case JalvirixHs.SIGNAL_INLET_TEMP: //Inlet temperature
                    case JalvirixHs.SIGNAL_OUTLET_TEMP: //Outlet temperature
                    case JalvirixHs.SIGNAL_GASPIPE_TEMP: //Gas pipe temperature
                    case JalvirixHs.SIGNAL_LIQUIDPIPE_TEMP: //Liquid pipe temperature
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "(Range by variable type: -63 ºC to 63 ºC)";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "(Range by variable type: -81.4 ºF to 145.4 ºF)";
                        }
                        break;
                    case JalvirixHs.SIGNAL_ERRORCODE: //Unit error code
                        return "0-No Error,X-Error (1..255)";
                    case JalvirixHs.SIGNAL_FILTERALARM: //Unit filter alarm
                        return "0-Normal, 1-Alarm";
                    case JalvirixHs.SIGNAL_FILTERALARM_RST: //Unit filter alarm reset
                        return "1-Reset";
                    case JalvirixHs.SIGNAL_COMMSTATUS: //Unit comms status
                        return "0-Not exist, 1-Exist";
                    case JalvirixHs.SIGNAL_ALLOW_ONOFF: //On off allowed
                        return "0-Allowed, 1-Not allowed";
                    case JalvirixHs.SIGNAL_ALLOW_MODE: //Operation mode allowed
                        return "0-Allowed, 1-Not allowed";
                    case JalvirixHs.SIGNAL_ALLOW_SETPOINT: //Set point allowed
                        return "0-Allowed, 1-Not allowed";
                    case JalvirixHs.SIGNAL_ALLOW_FAN: //Fan speed allowed
                        return "0-Allowed, 1-Not allowed";
                    case JalvirixHs.SIGNAL_TYPE: //Unit type
                        return "0-Not Defined, 1-SS, 2-FC, 3-VRF, 4-IU, 5-ES";
                    case JalvirixHs.SIGNAL_ADDRESS: //Unit address (CN1)
                        return "1 to 64";
                    case JalvirixHs.SIGNAL_SYSADDRESS: //Unit address (CN2)
                        return "1 to 64";
                    case JalvirixHs.SIGNAL_DEHUM: //Dehumidifying enabled
                        return "0-Disabled, 1-Enabled";
                    case JalvirixHs.SIGNAL_DEHUM_CORRECT: //Dehumidifying correction
                        return "0-Standard correction, 1-correction -1 ºC, 2 correction -2 ºC";
                    case JalvirixHs.SIGNAL_COMP_STOPCAUSE: //Compressor Stop Cause
                        return "255-Operation Off, Other-see manual";
                    case JalvirixHs.SIGNAL_EXP_VALVEOPEN: //Expansion Valve Open Percentage
                        return "0…100";
                    case JalvirixHs.SIGNAL_OPCONDITION: //Operating Condition
                        return "0-Off, 1-Thermo Off, 2-Thermo On, 3-Alarm";
                    case JalvirixHs.SIGNAL_RC_SW_TEMP: //Air conditioning low temperature limit
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "-63 ºC to 63 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "-81.4 ºF to 145.4 ºF";
                        }
                        break;
                    case JalvirixHs.SIGNAL_RC_SW_CONFIG: //Temperature limits enabled
                        return "0-Without RCS, 1-With RCS";
                    case JalvirixHs.SIGNAL_REF_TEMP://REF TEMP
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "17…30 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "62.6…86 ºF";
                        }
                        break;
                    case JalvirixHs.SIGNAL_HEATMODE_AND_ON:
                        return "0%-Off, (1-100)%-On and HEATING mode";
                    case JalvirixHs.SIGNAL_COOLMODE_AND_ON:
                        return "0%-Off, (1-100)%-On and COOLING mode";
                    // All nine consumption signals report in Wh, so their cases differ only in the
                    // label they match.
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL_HEAT:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_TODAY_HEAT:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY_HEAT:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL_COOL:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_TODAY_COOL:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY_COOL:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_TODAY:
                        return "Units: Wh";
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY:
                        return "Units: Wh";
                    // null marks a signal the indoor family does not name. Callers can tell it
                    // apart from the empty string returned for an unhandled temperature mode.
                    default:
                        return null;
                }
            }
            else if (ouIndex != -1)
            {
                // This branch is reached only when the IU index is -1 and the OU index is not.
                switch (signalIndex)
                {
                    case JalvirixHs.SIGNAL_OU_AIRTEMP: //Outdoor unit air temperature
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "-50…99 ºF, resolution: 1 ºF";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "-122…210.2 ºF";
                        }
                        break;
                    case JalvirixHs.SIGNAL_OU_COMPTEMP: //Outdoor unit compressor temperature
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "0…200 ºC, resolution: 1 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "32…392 ºF";
                        }
                        break;
                    case JalvirixHs.SIGNAL_OU_DISCHPRESS: //Outdoor unit discharge pressure
                        return "-50…99 MPa, resolution: 0.1 MPa";
                    case JalvirixHs.SIGNAL_OU_SUCTPRESS: //Outdoor unit suction pressure
                        return "-50…99 MPa, resolution: 0.1 MPa";
                    case JalvirixHs.SIGNAL_OU_FREQ: //Outdoor unit frequency
                        return "0…255 Hz, resolution 1 Hz";
                    case JalvirixHs.SIGNAL_OU_CURR: //Outdoor unit current
                        return "0…255 A, resolution 1 A";
                    case JalvirixHs.SIGNAL_OU_EXPVALVE: //Position of the outdoor unit expansion valve
                        return "0…100 %, resolution 1 %";
                    case JalvirixHs.SIGNAL_OU_COMMERROR: //Communications status of the OU
                        return "0-Not exist, 1-Exist";
                    default:
                        return null;
                }
            }
            else//Global signals
            {
                // This branch names SIGNAL_ONOFF and SIGNAL_OPMODE, whose values 0 and 1 equal
                // SIGNAL_ALL_ONOFF and SIGNAL_ALL_OPMODE, so those labels still match general
                // signals. The mode text here is the heating-first list whatever workMode is.
                switch (signalIndex)
                {
                    case JalvirixHs.SIGNAL_ONOFF://On off
                        return "0-Off, 1-On";
                    case JalvirixHs.SIGNAL_OPMODE://Operation mode
                        return "0-Heating, 1-Dry, 2-Fan, 3-Cooling, 4-Auto";
                    case JalvirixHs.SIGNAL_ALL_FANSPEED://Fan speed
                        return "0-Low, 1-Mid, 2-High, 3-Auto";
                    case JalvirixHs.SIGNAL_ALL_VANEPOSITION://Vane position
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Pos5, 5-Pos6, 6-Pos7, 7-Auto";
                    case JalvirixHs.SIGNAL_ALL_SETPOINT://Set temperature

                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "Cool (19…30 ºC), Heat (17…30 ºC)";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "Cool (66,2…86 ºF), Heat (62.6…86 ºF)";
                        }
                        break;
                    default:
                        return null;
                }
            }
            // Reached only when a known temperature signal matched neither unit system.
            return "";
        }

        /// <summary>
        /// Turns a unit type into display text, and GetTypeFromText turns each of these texts back
        /// into the same type. An enum value without a case gives an empty string.
        /// </summary>
        public static String GetTypeTextFromIndex(HsUnitType type)
        {
            switch (type)
            {
                case HsUnitType.ES:
                    return "ES";
                case HsUnitType.FC:
                    return "FC";
                case HsUnitType.IU:
                    return "IU";
                case HsUnitType.OU:
                    return "OU";
                case HsUnitType.SS:
                    return "SS";
                case HsUnitType.VRF:
                    return "VRF";
                case HsUnitType.NOT_DEF:
                    return "Not Defined";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive. Unknown text, and a null string, which a C#
        /// string switch sends to default, both map to NOT_DEF, the same result as "Not Defined".
        /// </summary>
        public static HsUnitType GetTypeFromText(String text)
        {
            switch (text)
            {
                case "ES":
                    return HsUnitType.ES;
                case "FC":
                    return HsUnitType.FC;
                case "IU":
                    return HsUnitType.IU;
                case "Not Defined":
                    return HsUnitType.NOT_DEF;
                case "OU":
                    return HsUnitType.OU;
                case "SS":
                    return HsUnitType.SS;
                case "VRF":
                    return HsUnitType.VRF;
                default:
                    return HsUnitType.NOT_DEF;
            }
        }

        /// <summary>
        /// Maps a signal index to its 1-based node number, or to -1 when the signal has none.
        /// Indoor nodes are the signal value plus one up to SIGNAL_FILTERALARM (0x0B → 12).
        /// SIGNAL_FILTERALARM_RST is skipped, so from SIGNAL_COMMSTATUS on the node equals the
        /// signal value (0x0D → 13, 0x27 → 39). Outdoor signals map to their value plus one (0x07 →
        /// 8).
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex, bool isIU = true)
        {
            // Every path below reassigns this, so 0 is never returned.
            int nodeNumber = 0;

            if (isIU)
            {
                switch (signalIndex)
                {
                    case JalvirixHs.SIGNAL_ONOFF:
                        nodeNumber = 1;
                        break;
                    case JalvirixHs.SIGNAL_OPMODE:
                        nodeNumber = 2;
                        break;
                    case JalvirixHs.SIGNAL_SETTEMP:
                        nodeNumber = 3;
                        break;
                    case JalvirixHs.SIGNAL_FANSPEED:
                        nodeNumber = 4;
                        break;

                    case JalvirixHs.SIGNAL_VANEPOSITION:
                        nodeNumber = 5;
                        break;

                    case JalvirixHs.SIGNAL_REMOTETEMP:
                        nodeNumber = 6;
                        break;

                    case JalvirixHs.SIGNAL_INLET_TEMP:
                        nodeNumber = 7;
                        break;
                    case JalvirixHs.SIGNAL_OUTLET_TEMP:
                        nodeNumber = 8;
                        break;
                    case JalvirixHs.SIGNAL_GASPIPE_TEMP:
                        nodeNumber = 9;
                        break;
                    case JalvirixHs.SIGNAL_LIQUIDPIPE_TEMP:
                        nodeNumber = 10;
                        break;

                    case JalvirixHs.SIGNAL_ERRORCODE:
                        nodeNumber = 11;
                        break;
                    case JalvirixHs.SIGNAL_FILTERALARM:
                        nodeNumber = 12;
                        break;

                    case JalvirixHs.SIGNAL_FILTERALARM_RST://Writing only!! does not exist in KNX
                        nodeNumber = -1;
                        break;

                    case JalvirixHs.SIGNAL_COMMSTATUS:
                        nodeNumber = 13;
                        break;
                    case JalvirixHs.SIGNAL_ALLOW_ONOFF:
                        nodeNumber = 14;
                        break;
                    case JalvirixHs.SIGNAL_ALLOW_MODE:
                        nodeNumber = 15;
                        break;
                    case JalvirixHs.SIGNAL_ALLOW_SETPOINT:
                        nodeNumber = 16;
                        break;
                    case JalvirixHs.SIGNAL_ALLOW_FAN:
                        nodeNumber = 17;
                        break;
                    case JalvirixHs.SIGNAL_TYPE:
                        nodeNumber = 18;
                        break;
                    case JalvirixHs.SIGNAL_ADDRESS:
                        nodeNumber = 19;
                        break;
                    case JalvirixHs.SIGNAL_SYSADDRESS:
                        nodeNumber = 20;
                        break;
                    case JalvirixHs.SIGNAL_DEHUM:
                        nodeNumber = 21;
                        break;
                    case JalvirixHs.SIGNAL_DEHUM_CORRECT:
                        nodeNumber = 22;
                        break;
                    case JalvirixHs.SIGNAL_COMP_STOPCAUSE:
                        nodeNumber = 23;
                        break;
                    case JalvirixHs.SIGNAL_EXP_VALVEOPEN:
                        nodeNumber = 24;
                        break;
                    case JalvirixHs.SIGNAL_OPCONDITION:
                        nodeNumber = 25;
                        break;
                    case JalvirixHs.SIGNAL_RC_SW_TEMP:
                        nodeNumber = 26;
                        break;
                    case JalvirixHs.SIGNAL_RC_SW_CONFIG:
                        nodeNumber = 27;
                        break;

                    case JalvirixHs.SIGNAL_REF_TEMP:
                        nodeNumber = 28;
                        break;

                    case JalvirixHs.SIGNAL_HEATMODE_AND_ON:
                        nodeNumber = 29;
                        break;
                    case JalvirixHs.SIGNAL_COOLMODE_AND_ON:
                        nodeNumber = 30;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL_HEAT:
                        nodeNumber = 31;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TODAY_HEAT:
                        nodeNumber = 32;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY_HEAT:
                        nodeNumber = 33;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL_COOL:
                        nodeNumber = 34;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TODAY_COOL:
                        nodeNumber = 35;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY_COOL:
                        nodeNumber = 36;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TOTAL:
                        nodeNumber = 37;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_TODAY:
                        nodeNumber = 38;
                        break;
                    case JalvirixHs.SIGNAL_CONSUM_YESTERDAY:
                        nodeNumber = 39;
                        break;
                    default:
                        nodeNumber = -1;
                        break;
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case JalvirixHs.SIGNAL_OU_AIRTEMP:
                        nodeNumber = 1;
                        break;
                    case JalvirixHs.SIGNAL_OU_COMPTEMP:
                        nodeNumber = 2;
                        break;
                    case JalvirixHs.SIGNAL_OU_DISCHPRESS:
                        nodeNumber = 3;
                        break;
                    case JalvirixHs.SIGNAL_OU_SUCTPRESS:
                        nodeNumber = 4;
                        break;
                    case JalvirixHs.SIGNAL_OU_FREQ:
                        nodeNumber = 5;
                        break;
                    case JalvirixHs.SIGNAL_OU_CURR:
                        nodeNumber = 6;
                        break;
                    case JalvirixHs.SIGNAL_OU_EXPVALVE:
                        nodeNumber = 7;
                        break;
                    case JalvirixHs.SIGNAL_OU_COMMERROR:
                        nodeNumber = 8;
                        break;
                    default:
                        nodeNumber = -1;
                        break;
                }
            }

            return nodeNumber;
        }

        /// <summary>
        /// Compares eight properties in turn and stops at the first mismatch. Two units that differ
        /// only in a member not listed here count as equal.
        /// </summary>
        internal static Boolean HSUnitsEqual(HsUnit unit1, HsUnit unit2)
        {
            if (unit1.Enabled != unit2.Enabled) { return false; }
            if (unit1.Description != unit2.Description) { return false; }
            if (unit1.Index != unit2.Index) { return false; }
            if (unit1.IndoorUnit != unit2.IndoorUnit) { return false; }
            if (unit1.OutdoorUnit != unit2.OutdoorUnit) { return false; }
            if (unit1.CsnetIndex != unit2.CsnetIndex) { return false; }
            if (unit1.Type != unit2.Type) { return false; }
            if (unit1.Psc6RadEnabled != unit2.Psc6RadEnabled) { return false; }

            return true;
        }

        /// <summary>
        /// Gives the position in the caller's enabled list of the first unit whose Index equals the
        /// object's UnitID, or -1 when there is none. -1 is the value that ConstructHSExternalID
        /// and CreateSignalViewerLineNoPrefix read as no indoor unit.
        /// </summary>
        internal static int GetRelativeIUIndex(HsObject relatedHSObject, List<HsUnit> _enabledUnits)
        {
            return (_enabledUnits.FindIndex(x => x.Index == relatedHSObject.UnitID));
        }
        /// <summary>
        /// Does the same lookup for outdoor units, matching Address against Ouid. A miss gives -1,
        /// and with an IU index of -1 that selects the general family in ConstructHSExternalID.
        /// </summary>
        internal static int GetRelativeOUIndex(HsObject relatedHSObject, List<Hs_OuUnit> _enabledOUUnits)
        {
            return (_enabledOUUnits.FindIndex(x => (x.Address == relatedHSObject.Ouid)));
        }

        /// <summary>
        /// Pairs with GetHSHIPrefix: the same flag picks both the name and the prefix, so passing
        /// the same value to both keeps them in step.
        /// </summary>
        internal static Object GetHSHIName(bool _isHitachi)
        {
            if (_isHitachi)
                return "Hitachi";
            else
                return "Hisense";
        }
        internal static Object GetHSHIPrefix(bool _isHitachi)
        {
            if (_isHitachi)
                return "HI";
            else
                return "HS";
        }

        /// <summary>
        ///  Returns the zero-based unit index from a group name
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short GetIndexFromGroupName(string value)
        {
            // -1 is returned for the placeholder "-". Examples: "Unit 5" → Substring(5) is "5" →
            // 4; "Unit 3 - Unit 7" → IndexOf(" -") is 6, the length is 1, "3" → 2. A null value,
            // or text after the prefix that is not a number, throws, since nothing here catches.
            short retVal = -1;
            // This is 5, the length of "Unit ", where the number starts. The prefix itself is
            // taken as given and not checked.
            int _numUnitLength = NAME_UNIT.Length;

            // Only the lone "-" placeholder is skipped. Any other name containing "-" takes the
            // multi-unit path and is read from its first unit.
            if (value != "-")
            {
                if (!value.Contains("-"))
                {
                    //If there's only one elemnent, we return that one's index
                    retVal = (short)(Convert.ToInt16(value.Substring(_numUnitLength)) - 1);
                }
                else
                {
                    // More than one element. We compare with the first one.
                    retVal = (short)(Convert.ToInt16(value.Substring(_numUnitLength, (value.IndexOf(" -") - _numUnitLength))) - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Parses the iu, ou and data from the scanned units output
        /// </summary>
        /// <param name="line"></param>
        public static bool ParseScannedUnit(string line, List<HsUnit> _scannedUnits)
        {

            // A rejected line is logged with its text and reported as false, and the list is left
            // unchanged.
            if (!ValidateScanStringLine(line))
            {
                SessionLog.WriteError(String.Format(QuameTix.Properties.Resources.error_parseScannedIUUnit, line), 0);
                return false;
            }

            // Field 3 holds the type, field 4 the outdoor address and field 5 the indoor address.
            // The validation above guarantees at least six fields and that both addresses parse as
            // 1 to 64.
            string[] _unitArray = line.Split(':');

            // Index is the list count before adding, so accepted units are numbered 0, 1, 2 in
            // arrival order. Both addresses are stored zero-based: with two units already listed,
            // type "FC", outdoor "1" and indoor "3" give Index 2, OutdoorUnit 0 and IndoorUnit 2.
            HsUnit unit = new HsUnit
            {
                Index = _scannedUnits.Count,
                Type = GetTypeFromText(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[3])),
                OutdoorUnit = (Convert.ToInt32(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[4])) - 1),
                IndoorUnit = (Convert.ToInt32(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[5])) - 1),
                Description = "",
                Enabled = true
            };

            // OU rows pass validation and return true but are not stored. Because Index comes from
            // Count, skipping them leaves no gap in the numbering.
            if (unit.Type != HsUnitType.OU)
            {
                _scannedUnits.Add(unit);
            }

            return true;
        }

        /// <summary>
        /// Validates a HS scan line
        /// </summary>
        /// <param name="line"></param>
        private static bool ValidateScanStringLine(string line)
        {
            try
            {
                // Null or empty input is rejected before Split, which would throw on null.
                if (string.IsNullOrEmpty(line)) { return false; }

                int num;

                string[] _unitArray = line.Split(':');
                // Fewer than six colon-separated fields cannot hold the type at index 3 and the
                // addresses at 4 and 5.
                if (_unitArray.Count() < 6)
                {
                    return false;
                }

                // Enum.GetNames lists names ordered by underlying value, so RemoveAt(0) drops the
                // lowest-valued type, and that name is rejected here. The match that follows is
                // exact and case-sensitive.
                List<String> _scanModelsAllowed = Enum.GetNames(typeof(HsUnitType)).ToList();
                _scanModelsAllowed.RemoveAt(0);
                if (!_scanModelsAllowed.Contains(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[3])))
                {
                    return false;
                }

                // The outdoor address must be an integer from 1 to 64 inclusive.
                if (!int.TryParse(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[4]), out num))
                {
                    return false;
                }
                else if (num < 1 || num > 64)
                {
                    return false;
                }

                // The indoor address follows the same 1 to 64 rule.
                if (!int.TryParse(JalvirixUtils.TypeUtils.ParseParameter(_unitArray[5]), out num))
                {
                    return false;
                }
                else if (num < 1 || num > 64)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and the line is treated as invalid.
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Translates a general signal index into the indoor signal with the same meaning, or -1
        /// when there is none. Only on/off (0) and mode (1) keep their number; fan speed 2 becomes
        /// 3, vane 3 becomes 4 and set point 4 becomes 2.
        /// </summary>
        internal static int GetGlobalRelatedSignal(int signalIndex)
        {
            switch (signalIndex)
            {
                case JalvirixHs.SIGNAL_ALL_FANSPEED:
                    return JalvirixHs.SIGNAL_FANSPEED;
                case JalvirixHs.SIGNAL_ALL_SETPOINT:
                    return JalvirixHs.SIGNAL_SETTEMP;
                case JalvirixHs.SIGNAL_ALL_VANEPOSITION:
                    return JalvirixHs.SIGNAL_VANEPOSITION;
                case JalvirixHs.SIGNAL_ALL_ONOFF:
                    return JalvirixHs.SIGNAL_ONOFF;
                case JalvirixHs.SIGNAL_ALL_OPMODE:
                    return JalvirixHs.SIGNAL_OPMODE;
                default:
                    return -1;
            }
        }
    }
}
