/*
 * Turns LG HVAC signal definitions into the numeric IDs and text that a configuration UI shows,
 * and reads unit data back from scan lines and group names. CreateSignalViewerLineNoPrefix first
 * calls ConstructLgExternalID to get a hex key. It then checks the raw value against that signal's
 * range and emits a "KEY=value" line. GetSignalAllowedValues gives the matching human-readable
 * hint for each range. The type helpers convert unit types between the LGUnitType enum, display
 * text and single-digit scan codes. Everything is static and shares only constants; a unit index
 * of -1 selects the group-level variant throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;

using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;

namespace QuameTix.Protocols.LG
{
  #region Jalvirix-LG

  /// <summary>
  /// Stateless helpers keyed by the SIGNAL_* indexes below. Callers may use any method in any
  /// order, because nothing is cached between calls.
  /// </summary>
  public static class JalvirixLG
  {
    /// <summary>
    /// Signal indexes run contiguously from 0 to 39. Each value is added straight into the low bits
    /// of an external ID, and GetSignalNodeNumber maps it to index + 1. Every index fits in 7 bits,
    /// below the unit index that ConstructLgExternalID shifts in at bit 7.
    /// </summary>
    public const int SIGNAL_ONOFF = 0;
    public const int SIGNAL_LOCK = 1;
    public const int SIGNAL_PLASMA = 2;
    public const int SIGNAL_OPMODE = 3;
    public const int SIGNAL_AUTOSWING = 4;
    public const int SIGNAL_FANSPEED = 5;
    public const int SIGNAL_SETTEMP = 6;
    public const int SIGNAL_HUMIDIFIER = 7;
    public const int SIGNAL_RAPID = 8;
    public const int SIGNAL_POWER_SAVING = 9;
    public const int SIGNAL_HEATER = 10;
    public const int SIGNAL_CLEAN_FILTER = 11;
    public const int SIGNAL_OPMODE_VENT = 12;
    public const int SIGNAL_ONOFF_VENT = 13;
    /// <summary>
    /// Besides naming a signal, this value (14) is the shift amount ConstructLgExternalID uses to
    /// place its status bit, so changing it moves that bit in every external ID.
    /// </summary>
    public const int SIGNAL_AIRWATER_TEMP = 14;
    public const int SIGNAL_SELECT_TEMP = 15;
    public const int SIGNAL_HOTWATER_TEMP = 16;
    public const int SIGNAL_HOTWATER_ON = 17;
    public const int SIGNAL_ERROR = 18;
    public const int SIGNAL_ROOM_TEMP = 19;
    public const int SIGNAL_MASTER_SLAVE = 20;
    public const int SIGNAL_SUPPLY_AIR_TEMP = 21;
    public const int SIGNAL_OUT_AIR_TEMP = 22;
    public const int SIGNAL_EEV_LOW = 23;
    public const int SIGNAL_EEV_HIGH = 24;
    public const int SIGNAL_HUMID_ERR = 25;
    public const int SIGNAL_INHAL_TEMP = 26;
    public const int SIGNAL_DISCH_TEMP = 27;
    public const int SIGNAL_HOTWATER_MODE = 28;
    public const int SIGNAL_GROUP_HIGH = 29;
    public const int SIGNAL_WATER_INHAL_TEMP = 30;
    public const int SIGNAL_WATER_DISCH_TEMP = 31;
    public const int SIGNAL_WATER_TANK_TEMP = 32;
    public const int SIGNAL_SOLAR_SRC_TEMP = 33;
    public const int SIGNAL_ACUMM_POWER = 34;
    public const int SIGNAL_COMM_ERROR = 35;
    public const int SIGNAL_TYPE = 36;
    public const int SIGNAL_HEATON = 37;
    public const int SIGNAL_COOLON = 38;
    public const int SIGNAL_AMBIENT_TEMP = 39;
    /// <summary>
    /// GetIndexFromGroupName skips this prefix by its length (5 characters) before reading the unit
    /// number, so the text and the parsing must stay in step.
    /// </summary>
    public const string NAME_UNIT = "Unit ";

    /// <summary>
    /// Builds one "KEY=value" line, where KEY is the external ID as 8 hex digits, or returns an
    /// empty string when the value fails its range check. With sortedIUIndex = -1 only the
    /// group-level signals are accepted; any other index gives the full per-unit set. The bounds
    /// passed to TypeUtils.CheckInteger/CheckFloat are the same ranges that GetSignalAllowedValues
    /// describes in text. Floats are appended with default string concatenation, so their decimal
    /// separator follows the current culture.
    /// </summary>
    public static string CreateSignalViewerLineNoPrefix(LGObject lgObject, string valueString, int sortedIUIndex = -1, LgTemperatureMode tempMode = LgTemperatureMode.CELSIUS)
    {
      try
      {
        string returnLine = "";
        float valueFloat = 0;
        int valueInt = 0;
        string hexExternalID;
        // For example, external ID 0xC006 formats as "C006" and is padded to "0000C006". IDs wider
        // than 8 hex digits would not be truncated.
        string externalID = JalvirixLG.ConstructLgExternalID(lgObject, sortedIUIndex).ToString("X");
        hexExternalID = externalID.PadLeft(8, '0');

        // Group branch: only on/off, mode, fan speed, swing and set temperature produce output
        // here. Any other signal index falls through and leaves returnLine empty.
        if (sortedIUIndex == -1)
        {
          switch (lgObject.SignalIndex)
          {
            case JalvirixLG.SIGNAL_ONOFF:
              if (!TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                return returnLine;
              returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_OPMODE:
              if (!TypeUtils.CheckInteger(valueString, out valueInt, 0, 4))
                return returnLine;
              returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_FANSPEED:
              if (!TypeUtils.CheckInteger(valueString, out valueInt, 0, 3))
                return returnLine;
              returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_AUTOSWING:
              if (!TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                return returnLine;
              returnLine = hexExternalID + "=" + valueInt;
              break;
            // The Fahrenheit bounds are the Celsius ones converted with F = C × 1.8 + 32, e.g. 18
            // °C → 64.4 °F and 30 °C → 86 °F. The same conversion links every Celsius/Fahrenheit
            // pair below.
            case SIGNAL_SETTEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (!TypeUtils.CheckFloat(valueString, out valueFloat, 18, 30))
                    return returnLine;
                  returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (!TypeUtils.CheckFloat(valueString, out valueFloat, 64.4F, 86))
                    return returnLine;
                  returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
          }
        }
        else
        {
          // Per-unit branch: each signal checks its own range and fills returnLine only on
          // success. A rejected value therefore yields the same empty string as the early returns
          // in the group branch.
          switch (lgObject.SignalIndex)
          {
            case SIGNAL_ONOFF:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_LOCK:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_PLASMA:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_OPMODE:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 4))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_AUTOSWING:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_FANSPEED:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 3))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_SETTEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 18, 30))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 64.4F, 86))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_HUMIDIFIER:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_RAPID:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_POWER_SAVING:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_HEATER:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_CLEAN_FILTER:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_OPMODE_VENT:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 4))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_ONOFF_VENT:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            // The water range is used here for both Celsius and Fahrenheit: 6…80 °C, and 42.8…176
            // °F (6 × 1.8 + 32 = 42.8, 80 × 1.8 + 32 = 176).
            case SIGNAL_AIRWATER_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 6, 80))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 42.8F, 176))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_SELECT_TEMP:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_HOTWATER_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 30, 80))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 86, 176))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_HOTWATER_ON:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_ERROR:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 255))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_ROOM_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, -10, 50))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 14, 122))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_MASTER_SLAVE:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_SUPPLY_AIR_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, -10, 50))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 14, 122))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_OUT_AIR_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, -10, 50))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 14, 122))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_EEV_LOW:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 255))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_EEV_HIGH:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 7))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_HUMID_ERR:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_INHAL_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_DISCH_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_HOTWATER_MODE:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_GROUP_HIGH:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 15))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_WATER_INHAL_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_WATER_DISCH_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_WATER_TANK_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            case SIGNAL_SOLAR_SRC_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 100))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, 32, 212))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
            // Accumulated power has no temperature conversion, so tempMode is ignored; the upper
            // bound matches the "0…99999.9 kWh" hint.
            case SIGNAL_ACUMM_POWER:
              if (TypeUtils.CheckFloat(valueString, out valueFloat, 0, 99999.9F))
                returnLine = hexExternalID + "=" + valueFloat;
              break;
            case SIGNAL_COMM_ERROR:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_TYPE:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 4))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_HEATON:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            case SIGNAL_COOLON:
              if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 1))
                returnLine = hexExternalID + "=" + valueInt;
              break;
            // The widest range of all: −200 °C converts to −328 °F and 200 °C to 392 °F, which are
            // exactly the Fahrenheit bounds used.
            case SIGNAL_AMBIENT_TEMP:
              switch (tempMode)
              {
                case LgTemperatureMode.CELSIUS:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, -200, 200))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
                case LgTemperatureMode.FAHRENHEIT:
                  if (TypeUtils.CheckFloat(valueString, out valueFloat, -328, 392))
                    returnLine = hexExternalID + "=" + valueFloat;
                  break;
              }
              break;
          }
        }
        // Empty when the signal index has no case in the chosen branch, or when tempMode is
        // neither CELSIUS nor FAHRENHEIT for a temperature signal.
        return returnLine;
      }
      catch
      {
        // Any exception gives an empty string. This includes a null lgObject, which throws as soon
        // as ConstructLgExternalID reads its properties. Callers therefore cannot tell a failure
        // from a rejected value.
        return "";
      }
    }

    /// <summary>
    /// Packs signal index, unit index and one status-derived bit into an int. The bit is 1 when
    /// IsStatus is false, unless isReadWrite is set, in which case the test is inverted. The group
    /// form also adds 0x8000, so group IDs and per-unit IDs differ in that bit.
    /// </summary>
    public static int ConstructLgExternalID(LGObject relatedLgObject, int sortedIUIndex = -1, bool isReadWrite = false)
    {
      int returnedLgExternalID = 0;
      // Group example: SignalIndex 6 with IsStatus false and isReadWrite false gives 0x8000 + (1
      // << 14) + 6 = 0x8000 + 0x4000 + 6 = 0xC006.
      if (sortedIUIndex == -1)
      {
        returnedLgExternalID = 0x8000;
        // Convert.ToInt32 on a bool gives 0 or 1, so the shifted term adds either 0 or 0x4000.
        if (!isReadWrite)
          returnedLgExternalID = returnedLgExternalID + (Convert.ToInt32(!relatedLgObject.IsStatus) << JalvirixLG.SIGNAL_AIRWATER_TEMP);
        else
          returnedLgExternalID = returnedLgExternalID + (Convert.ToInt32(relatedLgObject.IsStatus) << JalvirixLG.SIGNAL_AIRWATER_TEMP);

        returnedLgExternalID = returnedLgExternalID + relatedLgObject.SignalIndex;
      }
      else if (sortedIUIndex != -1)
      {
        // The `else if` test is always true at this point. Unlike the group form, this form does
        // not add 0x8000.
        if (!isReadWrite)
          returnedLgExternalID = Convert.ToInt32(!relatedLgObject.IsStatus) << JalvirixLG.SIGNAL_AIRWATER_TEMP;
        else
          returnedLgExternalID = Convert.ToInt32(relatedLgObject.IsStatus) << JalvirixLG.SIGNAL_AIRWATER_TEMP;

        // The unit index occupies bits 7 and up. Example: IsStatus false, sortedIUIndex 2 and
        // SignalIndex 6 give 0x4000 + (2 << 7) + 6 = 0x4000 + 0x100 + 6 = 0x4106. It stays clear
        // of the status bit only for indexes 0–127.
        returnedLgExternalID += (sortedIUIndex << 7);
        returnedLgExternalID = returnedLgExternalID + relatedLgObject.SignalIndex;
      }
      return returnedLgExternalID;
    }

    /// <summary>
    /// Returns the display hint for a signal's valid values, matching the ranges enforced in
    /// CreateSignalViewerLineNoPrefix. iuIndex = -1 selects the group list, and any other value
    /// selects the per-unit list.
    /// </summary>
    internal static string GetSignalAllowedValues(int signalIndex, int iuIndex, LgTemperatureMode tempMode = LgTemperatureMode.CELSIUS)
    {
      // For temperature signals the inner switch returns directly. Its `break` is reached only for
      // an unmatched tempMode, which falls through to the final null.
      if (iuIndex != -1)
      {
        switch (signalIndex)
        {
          case JalvirixLG.SIGNAL_ONOFF: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_LOCK: return "0-Unlock, 1-Lock";
          case JalvirixLG.SIGNAL_PLASMA: return "0-Plasma Off, 1-Plasma On";
          case JalvirixLG.SIGNAL_OPMODE: return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto";
          case JalvirixLG.SIGNAL_AUTOSWING: return "0-Auto Swing Off, 1-Auto Swing On";
          case JalvirixLG.SIGNAL_FANSPEED: return "0-Auto, 1-Low, 2-Middle, 3-High";
          case JalvirixLG.SIGNAL_SETTEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "18…30ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "64,4…86ºF";
            }
            break;
          case JalvirixLG.SIGNAL_HUMIDIFIER: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_RAPID: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_POWER_SAVING: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_HEATER: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_CLEAN_FILTER: return "0-Clean Filter Off, 1-Clean Filter On";
          case JalvirixLG.SIGNAL_OPMODE_VENT: return "0-Normal, 1-Heater Exchange, 4-Auto";
          case JalvirixLG.SIGNAL_ONOFF_VENT: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_AIRWATER_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "Air: 18…30 ºC Water: 6…80 ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "Air: 64,4…86 ºF Water: 42,8…176 ºF";
            }
            break;
          case JalvirixLG.SIGNAL_SELECT_TEMP: return "0-Air, 1-Water";
          case JalvirixLG.SIGNAL_HOTWATER_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "30…80ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "86…176ºF";
            }
            break;
          case JalvirixLG.SIGNAL_HOTWATER_ON: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_ERROR: return "0-255";
          case JalvirixLG.SIGNAL_ROOM_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "-10…50ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "14…122ºF";
            }
            break;
          case JalvirixLG.SIGNAL_MASTER_SLAVE: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_SUPPLY_AIR_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "-10…50ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "14…122ºF";
            }
            break;
          case JalvirixLG.SIGNAL_OUT_AIR_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "-10…50ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "14…122ºF";
            }
            break;
          case JalvirixLG.SIGNAL_EEV_LOW: return "0-255";
          case JalvirixLG.SIGNAL_EEV_HIGH: return "0-7";
          case JalvirixLG.SIGNAL_HUMID_ERR: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_INHAL_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_DISCH_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_HOTWATER_MODE: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_GROUP_HIGH: return "0-15";
          case JalvirixLG.SIGNAL_WATER_INHAL_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_WATER_DISCH_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_WATER_TANK_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_SOLAR_SRC_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "0…100ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "32…212ºF";
            }
            break;
          case JalvirixLG.SIGNAL_ACUMM_POWER: return "0…99999.9 kWh";
          case JalvirixLG.SIGNAL_COMM_ERROR: return "0-No Err / 1-Err";
          // These numbers follow the same order as the scan codes in GetTypeFromScanIndex: 1 AC, 2
          // VENT, 3 DX, 4 AWHP.
          case JalvirixLG.SIGNAL_TYPE: return "0-Not Defined, 1-AC, 2-VENT, 3-DX, 4-AWHP";
          case JalvirixLG.SIGNAL_HEATON: return "0-Off, 1-On & Heat";
          case JalvirixLG.SIGNAL_COOLON: return "0-Off, 1-On & Cool";
          case JalvirixLG.SIGNAL_AMBIENT_TEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "ºF";
            }
            break;
        }
      }
      else
      {
        // Group list: only these seven signals have hints. Any other index, or an unmatched
        // tempMode, returns null.
        switch (signalIndex)
        {
          case JalvirixLG.SIGNAL_ONOFF: return "0-Off, 1-On";
          case JalvirixLG.SIGNAL_OPMODE: return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto";
          case JalvirixLG.SIGNAL_ONOFF_VENT: return "0-Off,1-On";
          case JalvirixLG.SIGNAL_OPMODE_VENT: return "0-Normal, 1-Heater Exchange, 4-Auto ";
          case JalvirixLG.SIGNAL_FANSPEED: return "0-Auto, 1-Low, 2-Middle, 3-High ";
          case JalvirixLG.SIGNAL_AUTOSWING: return "0-Swing Off, 1-Swing On ";
          case JalvirixLG.SIGNAL_SETTEMP:
            switch (tempMode)
            {
              case LgTemperatureMode.CELSIUS:
                return "18…30ºC";
              case LgTemperatureMode.FAHRENHEIT:
                return "64,4…86ºF";
            }
            break;
        }
      }
      // Null, not an empty string, signals "no hint", so callers must check for null before using
      // the text.
      return null;
    }

    /// <summary>
    /// Converts the enum to its display text. GetTypeFromText reverses the four named types, and
    /// "Not Defined" maps back to UNKNOWN through that method's default case.
    /// </summary>
    public static string GetTypeTextFromIndex(LGUnitType type)
    {
      switch (type)
      {
        case LGUnitType.AC:
          return "AC";
        case LGUnitType.AWHP:
          return "AWHP";
        case LGUnitType.DX:
          return "DX";
        case LGUnitType.VENT:
          return "VENT";
        case LGUnitType.UNKNOWN:
          return "Not Defined";
      }

      // Reached only for enum values outside the five cases.
      return "";
    }

    /// <summary>
    /// Accepts a colon-separated scan line only when field 3 holds a known unit-type code and field
    /// 4 is a hex group number from 0 to 0xFF. An exception is logged to SessionLog and the line is
    /// treated as invalid.
    /// </summary>
    public static bool IsValidUnitFromScan(string line)
    {
      try
      {
        if (string.IsNullOrEmpty(line))
          return false;

        var array = line.Split(':');

        int groupIndex;

        // At least five fields are needed because the checks below read indexes 3 and 4. Extra
        // fields are allowed and ignored.
        if (array.Count() < 5)
          return false;

        // Only the codes "1"–"4" (after TypeUtils.ParseParameter) pass; anything else maps to
        // UNKNOWN and fails.
        if (JalvirixLG.GetTypeFromScanIndex(TypeUtils.ParseParameter(array[3])) == LGUnitType.UNKNOWN)
          return false;

        // NumberStyles.HexNumber accepts bare hex digits such as "1A" (26) but no "0x" prefix. For
        // int, an eight-digit value like "FFFFFFFF" parses as −1.
        if (!int.TryParse(TypeUtils.ParseParameter(array[4]), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out groupIndex))
          return false;

        // Rejects both negative results from the hex parse and values above 255, e.g. "100" → 256.
        if (groupIndex < 0 || groupIndex > 0xFF)
          return false;
      }
      catch (Exception e)
      {
        // The catch covers any exception thrown by the helpers called above.
        SessionLog.WriteError(e);
        return false;
      }

      return true;
    }

    /// <summary>
    /// The match is exact and case-sensitive, so "ac" maps to UNKNOWN, as do null and "Not
    /// Defined".
    /// </summary>
    public static LGUnitType GetTypeFromText(string text)
    {
      switch (text)
      {
        case "AC":
          return LGUnitType.AC;
        case "AWHP":
          return LGUnitType.AWHP;
        case "DX":
          return LGUnitType.DX;
        case "VENT":
          return LGUnitType.VENT;
        default:
          return LGUnitType.UNKNOWN;
      }
    }

    /// <summary>
    /// Maps the single-digit type code read from a scan line to the enum. Any other string,
    /// including null or extra whitespace, yields UNKNOWN, which IsValidUnitFromScan treats as
    /// invalid.
    /// </summary>
    internal static LGUnitType GetTypeFromScanIndex(string type)
    {
      switch (type)
      {
        case "1":
          return LGUnitType.AC;
        case "2":
          return LGUnitType.VENT;
        case "3":
          return LGUnitType.DX;
        case "4":
          return LGUnitType.AWHP;
        default:
          return LGUnitType.UNKNOWN;
      }
    }

    /// <summary>
    /// For indoor units every case returns signalIndex + 1. The SIGNAL_* constants on the right are
    /// used only as numbers, e.g. POWER_SAVING (9) → 10 and AMBIENT_TEMP (39) → 40. Unknown indexes
    /// give −1.
    /// </summary>
    internal static int GetSignalNodeNumber(int signalIndex, bool isIU)
    {
      if (isIU)
      {
        switch (signalIndex)
        {
          case JalvirixLG.SIGNAL_ONOFF: return 1;
          case JalvirixLG.SIGNAL_LOCK: return 2;
          case JalvirixLG.SIGNAL_PLASMA: return 3;
          case JalvirixLG.SIGNAL_OPMODE: return 4;
          case JalvirixLG.SIGNAL_AUTOSWING: return 5;
          case JalvirixLG.SIGNAL_FANSPEED: return 6;
          case JalvirixLG.SIGNAL_SETTEMP: return 7;
          case JalvirixLG.SIGNAL_HUMIDIFIER: return 8;
          case JalvirixLG.SIGNAL_RAPID: return 9;
          case JalvirixLG.SIGNAL_POWER_SAVING: return JalvirixLG.SIGNAL_HEATER;
          case JalvirixLG.SIGNAL_HEATER: return JalvirixLG.SIGNAL_CLEAN_FILTER;
          case JalvirixLG.SIGNAL_CLEAN_FILTER: return JalvirixLG.SIGNAL_OPMODE_VENT;
          case JalvirixLG.SIGNAL_OPMODE_VENT: return JalvirixLG.SIGNAL_ONOFF_VENT;
          case JalvirixLG.SIGNAL_ONOFF_VENT: return JalvirixLG.SIGNAL_AIRWATER_TEMP;
          case JalvirixLG.SIGNAL_AIRWATER_TEMP: return JalvirixLG.SIGNAL_SELECT_TEMP;
          case JalvirixLG.SIGNAL_SELECT_TEMP: return JalvirixLG.SIGNAL_HOTWATER_TEMP;
          case JalvirixLG.SIGNAL_HOTWATER_TEMP: return JalvirixLG.SIGNAL_HOTWATER_ON;
          case JalvirixLG.SIGNAL_HOTWATER_ON: return JalvirixLG.SIGNAL_ERROR;
          case JalvirixLG.SIGNAL_ERROR: return JalvirixLG.SIGNAL_ROOM_TEMP;
          case JalvirixLG.SIGNAL_ROOM_TEMP: return JalvirixLG.SIGNAL_MASTER_SLAVE;
          case JalvirixLG.SIGNAL_MASTER_SLAVE: return JalvirixLG.SIGNAL_SUPPLY_AIR_TEMP;
          case JalvirixLG.SIGNAL_SUPPLY_AIR_TEMP: return JalvirixLG.SIGNAL_OUT_AIR_TEMP;
          case JalvirixLG.SIGNAL_OUT_AIR_TEMP: return JalvirixLG.SIGNAL_EEV_LOW;
          case JalvirixLG.SIGNAL_EEV_LOW: return JalvirixLG.SIGNAL_EEV_HIGH;
          case JalvirixLG.SIGNAL_EEV_HIGH: return JalvirixLG.SIGNAL_HUMID_ERR;
          case JalvirixLG.SIGNAL_HUMID_ERR: return JalvirixLG.SIGNAL_INHAL_TEMP;
          case JalvirixLG.SIGNAL_INHAL_TEMP: return JalvirixLG.SIGNAL_DISCH_TEMP;
          case JalvirixLG.SIGNAL_DISCH_TEMP: return JalvirixLG.SIGNAL_HOTWATER_MODE;
          case JalvirixLG.SIGNAL_HOTWATER_MODE: return JalvirixLG.SIGNAL_GROUP_HIGH;
          case JalvirixLG.SIGNAL_GROUP_HIGH: return JalvirixLG.SIGNAL_WATER_INHAL_TEMP;
          case JalvirixLG.SIGNAL_WATER_INHAL_TEMP: return JalvirixLG.SIGNAL_WATER_DISCH_TEMP;
          case JalvirixLG.SIGNAL_WATER_DISCH_TEMP: return JalvirixLG.SIGNAL_WATER_TANK_TEMP;
          case JalvirixLG.SIGNAL_WATER_TANK_TEMP: return JalvirixLG.SIGNAL_SOLAR_SRC_TEMP;
          case JalvirixLG.SIGNAL_SOLAR_SRC_TEMP: return JalvirixLG.SIGNAL_ACUMM_POWER;
          case JalvirixLG.SIGNAL_ACUMM_POWER: return JalvirixLG.SIGNAL_COMM_ERROR;
          case JalvirixLG.SIGNAL_COMM_ERROR: return JalvirixLG.SIGNAL_TYPE;
          case JalvirixLG.SIGNAL_TYPE: return JalvirixLG.SIGNAL_HEATON;
          case JalvirixLG.SIGNAL_HEATON: return JalvirixLG.SIGNAL_COOLON;
          case JalvirixLG.SIGNAL_COOLON: return JalvirixLG.SIGNAL_AMBIENT_TEMP;
          case JalvirixLG.SIGNAL_AMBIENT_TEMP: return 40;
          default: return -1;
        }
      }
      // With isIU false the result is always −1, whatever the signal.
      return -1;
    }

    /// <summary>
    /// Two units count as equal only when Enabled, Description, Index, IndoorUnit and Type all
    /// match. A null argument throws, because its properties are read without a check.
    /// </summary>
    internal static bool LGUnitsEqual(LGIUUnit unit1, LGIUUnit unit2)
    {
      if (unit1.Enabled != unit2.Enabled)
        return false;
      if (unit1.Description != unit2.Description)
        return false;
      if (unit1.Index != unit2.Index)
        return false;
      if (unit1.IndoorUnit != unit2.IndoorUnit)
        return false;
      if (unit1.Type != unit2.Type)
        return false;

      return true;
    }

    /// <summary>
    /// Returns the position in the enabled list of the first unit whose Index equals the object's
    /// IUIndex. FindIndex gives −1 when there is none, and passing that −1 on as sortedIUIndex
    /// selects the group variant elsewhere.
    /// </summary>
    internal static int GetRelativeIUIndex(LGObject relatedLgObject, List<LGIUUnit> _enabledUnits)
    {
      return _enabledUnits.FindIndex(x => x.Index == relatedLgObject.IUIndex);
    }

    /// <summary>
    /// Parses "Unit N" or "Unit N - text" into the zero-based index N − 1, or returns −1 for "-".
    /// For example, "Unit 3" → 2, and "Unit 12 - Hall" → " -" at position 7, Substring(5, 2) = "12"
    /// → 11.
    /// </summary>
    public static short GetIndexFromGroupName(string value)
    {
      short index = -1;
      int namesLight = NAME_UNIT.Length;
      // A null value throws at Contains. A non-numeric number part makes Convert.ToInt16 throw;
      // this method catches neither.
      if (value != "-")
      {
        // A hyphen without a leading space makes IndexOf return −1 and gives Substring a negative
        // length, which throws ArgumentOutOfRangeException.
        if (!value.Contains("-"))
          index = (short)(Convert.ToInt16(value.Substring(namesLight)) - 1);
        else
          index = (short)(Convert.ToInt16(value.Substring(namesLight, value.IndexOf(" -") - namesLight)) - 1);
      }
      return index;
    }

    /// <summary>
    /// Appends the four concrete types in scan-code order (AC, VENT, DX, AWHP), leaving out "Not
    /// Defined". Existing items are kept, and the same cell is returned so calls can be chained.
    /// </summary>
    public static DataGridViewComboBoxCell PopulateTypesComboBox(DataGridViewComboBoxCell cellCombo)
    {
      cellCombo.Items.Add(GetTypeTextFromIndex(LGUnitType.AC));
      cellCombo.Items.Add(GetTypeTextFromIndex(LGUnitType.VENT));
      cellCombo.Items.Add(GetTypeTextFromIndex(LGUnitType.DX));
      cellCombo.Items.Add(GetTypeTextFromIndex(LGUnitType.AWHP));

      return cellCombo;
    }

    /// <summary>
    /// Method used to search for the specific DPT description and return it.
    /// If DPT not found, it is returned an empty string.
    /// </summary>
    /// <param name="dpt">Input DPT</param>
    /// <returns>Description of the received DPT</returns>
    internal static object GetDPTDescription(BaseDptHvac dpt)
    {
      // Only this legacy DPT is recognised. Its text repeats the mode list shown for
      // SIGNAL_OPMODE.
      if (dpt == BaseDptHvac.DPT_5X_LEG_ME)
        return "Legacy 5.x - (0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto)";

      return "";
    }
  }
  #endregion
}
