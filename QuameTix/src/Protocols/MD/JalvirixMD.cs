/*
 * Static helpers for an MD protocol. They build numeric external IDs for signals, range-check raw
 * values into "ID=value" signal viewer lines, describe each signal's allowed values as text, map
 * unit types to and from display strings, and parse scanned IU lines into MdUnit entries. An IU
 * index of -1 is the shared sentinel for an AC-wide signal: it picks the ID layout in
 * ConstructMDExternalID and the signal table in CreateSignalViewerLineNoPrefix and
 * GetSignalAllowedValues. The unit type display strings are written out separately in
 * GetTypeTextFromIndex and GetTypeFromText, so the two must be kept in step.
 */
using QuameTix.Protocols.MD.Models;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.MD
{
    /// <summary>
    /// Class with MD protocol utils and common methods.
    /// </summary>
    public static class JalvirixMD
	{
		/// <summary>
		/// AC-wide signal numbering, 0 to 6. It reuses the same integers as the SIG_IU_ set below,
		/// so a signal index only has meaning together with whether an IU index was given.
		/// </summary>
		public const int SIG_ALL_ONOFF = 0;
		public const int SIG_ALL_MODE = 1;
		public const int SIG_ALL_FANSPEED = 2;
		public const int SIG_ALL_SETPOINT = 3;
		public const int SIG_ALL_VANES_UD = 4;
		public const int SIG_ALL_MODE_FORCE = 5;
		public const int SIG_ALL_RC_LOCK = 6;
		/// <summary>
		/// IU signal numbering, 0 to 37. Several of these constants are also used elsewhere in this
		/// class as numeric bounds or shift counts, so changing a value changes more than the
		/// signal it names.
		/// </summary>
		public const int SIG_IU_ONOFF = 0;
		public const int SIG_IU_MODE = 1;
		public const int SIG_IU_SETPOINT = 2;
		public const int SIG_IU_FANSPEED = 3;
		public const int SIG_IU_VANES_UD = 4;
		public const int SIG_IU_ROOMTEMP = 5;
		public const int SIG_IU_MIDPIPE_TEMP = 6;
		public const int SIG_IU_OUTERPIPE_TEMP = 7;
		public const int SIG_IU_OUTHEAT_EXCHG_TEMP = 8;
		/// <summary>
		/// Besides naming signal 9, nothing else; but the next constant's value 10 is used as the
		/// upper bound for vane values in CreateSignalViewerLineNoPrefix.
		/// </summary>
		public const int SIG_IU_COMP_CURR = 9;
		/// <summary>
		/// Its value 10 doubles as the highest accepted vane value, matching the "10-Swing" option
		/// in GetSignalAllowedValues.
		/// </summary>
		public const int SIG_IU_COMP_FREQ = 10;
		public const int SIG_IU_POWER_CAPACITY = 11;
		/// <summary>
		/// Its value 12 doubles as the shift that places LineIndex in an IU external ID.
		/// </summary>
		public const int SIG_IU_OUT_OILBACK = 12;
		public const int SIG_IU_OUT_HEATING = 13;
		/// <summary>
		/// Its value 14 doubles as the shift for the status/read-write flag bit in an IU external
		/// ID, which sets 0x4000.
		/// </summary>
		public const int SIG_IU_OUT_4WAY_VALVE = 14;
		public const int SIG_IU_OUT_COMP_ACTIVE = 15;
		/// <summary>
		/// Its value 16 doubles as the upper bound for non-V6 error codes and for unit type values
		/// in CreateSignalViewerLineNoPrefix.
		/// </summary>
		public const int SIG_IU_OUT_FANSPEED = 16;
		public const int SIG_IU_MODE_LOCK = 17;
		public const int SIG_IU_MODE_FORCE = 18;
		public const int SIG_IU_RC_LOCK = 19;
		public const int SIG_IU_ERRORCODE = 20;
		public const int SIG_IU_PROTECTION_CODE = 21;
		public const int SIG_IU_VALVE1 = 22;
		public const int SIG_IU_VALVE2 = 23;
		public const int SIG_IU_UNITTYPE = 24;
		public const int SIG_IU_COMMERROR = 25;
		public const int SIG_IU_HEAT_ON = 26;
		public const int SIG_IU_COOL_ON = 27;
		/// <summary>
		/// Only this signal's accepted range depends on the temperature mode when building viewer
		/// lines.
		/// </summary>
		public const int SIGNAL_IU_REFERENCE_TEMP = 28;
		public const int SIG_IU_CONSUMPTION_TOTAL_HEAT = 29;
		public const int SIG_IU_CONSUMPTION_TODAY_HEAT = 30;
		public const int SIG_IU_CONSUMPTION_YEST_HEAT = 31;
		public const int SIG_IU_CONSUMPTION_TOTAL_COOL = 32;
		public const int SIG_IU_CONSUMPTION_TODAY_COOL = 33;
		public const int SIG_IU_CONSUMPTION_YEST_COOL = 34;
		public const int SIG_IU_CONSUMPTION_TOTAL = 35;
		public const int SIG_IU_CONSUMPTION_TODAY = 36;
		public const int SIG_IU_CONSUMPTION_YEST = 37;
		/// <summary>
		/// A third separate numbering starting again at 0, distinct from both signal sets above.
		/// </summary>
		public const int SIGNAL_ENERGY_CONS_INPUT_INC = 0;
		public const int SIGNAL_ENERGY_CONS_INPUT_ABS = 1;

		public const int INVALID_SLAVE_ADRR = 65278;

		/// <summary>
		/// Creates the signal viewer line with the raw values for the indicated MDObject.
		/// </summary>
		/// <param name="mdObject">The MDObject.</param>
		/// <param name="value">The value.</param>
		/// <param name="vType">Type of the v.</param>
		/// <param name="temperatureMode">The temperature mode.</param>
		/// <param name="sortedIUIndex">Index of the sorted iu.</param>
		/// <param name="sortedOUIndex">Index of the sorted ou.</param>
		/// <returns>System.String.</returns>
		public static string CreateSignalViewerLineNoPrefix(
			  MdObject mdObject
			, string value
			, MdType vType
			, MdTemperatureMode temperatureMode
			, int sortedIUIndex = -1
			, int sortedOUIndex = -1
			)
		{
			// Any exception while building the line is swallowed and turns into an empty result,
			// the same as a value that fails its range check.
			try
			{
				// Stays empty unless a case below matches and the value passes its check, so
				// callers get "" for both unknown signals and rejected values.
				string line = "";
				Single valSingle;
				int valInt;

				// Only sortedIUIndex feeds the ID. sortedOUIndex affects only which signal table
				// is used below.
				int signalID = ConstructMDExternalID(mdObject, sortedIUIndex);

				// Uppercase hex padded to eight digits. For example, AC signal 1 gives ID 0x8001,
				// and a valid value 3 yields the line "00008001=3".
				string signalIDString = signalID.ToString("X");
				signalIDString = signalIDString.PadLeft(8, '0');

				// The AC table is used only when both indices are -1. If either index is set, the
				// IU table applies.
				if (sortedIUIndex == -1 && sortedOUIndex == -1)
				{
					switch (mdObject.SignalIndex)
					{
						case JalvirixMD.SIG_ALL_ONOFF:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_ALL_MODE:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 4)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_ALL_SETPOINT:
							// This single check spans 17 to 86, which covers both the Celsius
							// range (17 to 30) and the Fahrenheit range (62 to 86) without looking
							// at temperatureMode.
							if (TypeUtils.CheckFloat(value, out valSingle, 17, 86)) line = signalIDString + "=" + valSingle.ToString();
							break;
						case JalvirixMD.SIG_ALL_FANSPEED:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 5)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_ALL_VANES_UD:
							// The bound is the constant's value 10, so vane values 0 to 10 pass.
							if (TypeUtils.CheckInteger(value, out valInt, 0, JalvirixMD.SIG_IU_COMP_FREQ)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_ALL_MODE_FORCE:
						case JalvirixMD.SIG_ALL_RC_LOCK:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
					}
				}
				else
				{
					switch (mdObject.SignalIndex)
					{
						case JalvirixMD.SIG_IU_ONOFF:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_MODE:
							// V6 units accept read-side modes 5 to 7 as well, matching the longer
							// read list in GetSignalAllowedValues. Other types stop at 4.
							if (vType == MdType.V6)
							{
								if (TypeUtils.CheckInteger(value, out valInt, 0, 7)) line = signalIDString + "=" + valInt.ToString();
							}
							else
							{
								if (TypeUtils.CheckInteger(value, out valInt, 0, 4)) line = signalIDString + "=" + valInt.ToString();
							}
							break;
						case JalvirixMD.SIG_IU_SETPOINT:
							// Same combined 17 to 86 span as the AC setpoint, independent of
							// temperatureMode.
							if (TypeUtils.CheckFloat(value, out valSingle, 17, 86)) line = signalIDString + "=" + valSingle.ToString();
							break;
						case JalvirixMD.SIG_IU_FANSPEED:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 5)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_VANES_UD:
							if (TypeUtils.CheckInteger(value, out valInt, 0, JalvirixMD.SIG_IU_COMP_FREQ)) line = signalIDString + "=" + valInt.ToString();
							break;

						case JalvirixMD.SIG_IU_ROOMTEMP:
						case JalvirixMD.SIG_IU_MIDPIPE_TEMP:
						case JalvirixMD.SIG_IU_OUTERPIPE_TEMP:    // This is temperature
						case JalvirixMD.SIG_IU_OUTHEAT_EXCHG_TEMP:
							// All four temperature signals share one range chosen by unit type
							// only: V6 allows -25 to 216, others -20 to 212. temperatureMode is
							// not consulted here.
							if (vType == MdType.V6)
							{
								if (TypeUtils.CheckFloat(value, out valSingle, -25, 216)) line = signalIDString + "=" + valSingle.ToString();
							}
							else
							{
								if (TypeUtils.CheckFloat(value, out valSingle, -20, 212)) line = signalIDString + "=" + valSingle.ToString();
							}
							break;
						case JalvirixMD.SIG_IU_COMP_CURR:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 200)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_COMP_FREQ:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 250)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_POWER_CAPACITY:
							// A float check, since capacity carries one decimal place, for example
							// 12.5.
							if (TypeUtils.CheckFloat(value, out valSingle, 0, 25.5f)) line = signalIDString + "=" + valSingle.ToString();
							break;
						case JalvirixMD.SIG_IU_OUT_OILBACK:
						case JalvirixMD.SIG_IU_OUT_HEATING:
						case JalvirixMD.SIG_IU_OUT_4WAY_VALVE:
						case JalvirixMD.SIG_IU_OUT_COMP_ACTIVE:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_OUT_FANSPEED:
							// Outdoor fan speed starts at 1, so a value of 0 is rejected.
							if (TypeUtils.CheckInteger(value, out valInt, 1, 2)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_MODE_LOCK:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 4)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_MODE_FORCE:
						case JalvirixMD.SIG_IU_RC_LOCK:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_ERRORCODE:
							if (vType == MdType.V6)
							{
								if (TypeUtils.CheckInteger(value, out valInt, 0, 240)) line = signalIDString + "=" + valInt.ToString();
							}
							else
							{
								// Non-V6 error codes run from 1 to 16 (the constant's value),
								// matching the "1 to 16" text in GetSignalAllowedValues.
								if (TypeUtils.CheckInteger(value, out valInt, 1, JalvirixMD.SIG_IU_OUT_FANSPEED)) line = signalIDString + "=" + valInt.ToString();
							}
							break;
						case JalvirixMD.SIG_IU_PROTECTION_CODE:
							if (TypeUtils.CheckInteger(value, out valInt, 1, 16)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_VALVE1:
						case JalvirixMD.SIG_IU_VALVE2:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1000)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_UNITTYPE:
							// The bound here is again the constant's value 16.
							if (TypeUtils.CheckInteger(value, out valInt, 0, JalvirixMD.SIG_IU_OUT_FANSPEED)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_COMMERROR:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIG_IU_HEAT_ON:
						case JalvirixMD.SIG_IU_COOL_ON:
							if (TypeUtils.CheckInteger(value, out valInt, 0, 1)) line = signalIDString + "=" + valInt.ToString();
							break;
						case JalvirixMD.SIGNAL_IU_REFERENCE_TEMP:
							// Celsius accepts 0 to 127. Any other mode uses the Fahrenheit span 32
							// to 260.6.
							if (temperatureMode == MdTemperatureMode.CELSIUS)
							{
								if (TypeUtils.CheckFloat(value, out valSingle, 0, 127)) line = signalIDString + "=" + valSingle.ToString();
							}
							else
							{
								if (TypeUtils.CheckFloat(value, out valSingle, 32, 260.6f)) line = signalIDString + "=" + valSingle.ToString();
							}
							break;
					}
				}

				// The consumption signals 29 to 37 have no case above, so they always produce an
				// empty line here. The same holds for any index outside the table.
				return line;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Constructs the id for the indicated MD object.
		/// </summary>
		/// <param name="relatedMDObject">The related mdobject.</param>
		/// <param name="sortedIUIndex">Index of the sorted iu.</param>
		/// <param name="isReadWrite">if set to <c>true</c> [is read write].</param>
		/// <returns>System.Int32.</returns>
		public static Int32 ConstructMDExternalID(MdObject relatedMDObject, Int32 sortedIUIndex = -1, bool isReadWrite = false)
		{
			// Two layouts. The AC form is 0x8000 plus the signal index. The IU form packs a flag
			// bit, the line, the IU index and the signal into bit fields.
			Int32 externalID = 0;

			if (sortedIUIndex == -1)
			{
				// AC External ID
				externalID = 0x8000;
				// For example, AC signal 3 gives 0x8003.
				externalID += relatedMDObject.SignalIndex;
			}
			else
			{
				// IU External ID
				if (!isReadWrite)
					externalID = Convert.ToInt32(!relatedMDObject.IsStatus) << JalvirixMD.SIG_IU_OUT_4WAY_VALVE;
				else
					externalID = Convert.ToInt32(relatedMDObject.IsStatus) << JalvirixMD.SIG_IU_OUT_4WAY_VALVE;

				// Line index sits from bit 12 up, the IU index from bit 6, and the signal in the
				// low six bits. The fields stay apart only while the signal index and the IU index
				// are each below 64.
				externalID += relatedMDObject.LineIndex << JalvirixMD.SIG_IU_OUT_OILBACK;
				externalID += sortedIUIndex << 6;
				externalID += relatedMDObject.SignalIndex;
			}

			return externalID;
		}

		/// <summary>
		/// Constructs the MD external ID.
		/// </summary>
		/// <param name="signalIndex">Index of the signal.</param>
		/// <param name="meterIndex">Index of the meter.</param>
		/// <returns>System.Int32.</returns>
		public static Int32 ConstructMDExternalID(Int32 signalIndex, Int32 meterIndex)
		{
			// The base is 0xD000, with the meter index from bit 6 and the signal below it. For
			// example, meter 2, signal 1 gives 0xD000 + 0x80 + 1 = 0xD081.
			return (0x00008000 + 0x00004000 + 0x00001000) + (meterIndex << 6) + signalIndex;
		}

		/// <summary>
		/// Gets the signal allowed values.
		/// </summary>
		/// <param name="signalIndex">Index of the signal.</param>
		/// <param name="iuIndex">Index of the iu.</param>
		/// <param name="tempMode">The temp mode.</param>
		/// <param name="vType">Type of the v.</param>
		/// <returns>System.String.</returns>
		internal static string GetSignalAllowedValues(
			  int signalIndex
			, int iuIndex
			, MdTemperatureMode tempMode
			, MdType vType
			)
		{
			// iuIndex -1 selects the AC table, as in the other methods. Any other value, including
			// non-negative indices, selects the IU table.
			if (iuIndex == -1)
			{
				// AC allowed values
				switch (signalIndex)
				{
					case SIG_ALL_ONOFF:
						return "0-Off, 1-On";
					case SIG_ALL_MODE:
						return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
					case SIG_ALL_FANSPEED:
						return "0-Auto, 1-Stop, 3-Low, 4-Middle, 5-High";
					case SIG_ALL_SETPOINT:
						// If tempMode matches neither case, control breaks out and the method
						// returns "".
						switch (tempMode)
						{
							case MdTemperatureMode.CELSIUS: return "17 °C to 30 °C, resolution 1.0";
							case MdTemperatureMode.FAHRENHEIT: return "62 °F to 86 °F, resolution 1.0";
						}
						break;
					case SIG_ALL_VANES_UD:
						return "0-Stop, 10-Swing";
					case SIG_ALL_MODE_FORCE:
						return "0-No force, 1-Force";
					case SIG_ALL_RC_LOCK:
						return "0-Unlock, 1-Lock";
					default:
						// An unknown AC signal gives null, while an unknown IU signal falls
						// through to "", so callers can see either.
						return null;
				}
			}
			else
			{
				// IU allowed values
				switch (signalIndex)
				{
					case SIG_IU_ONOFF:
						return "0-Off, 1-On";
					case SIG_IU_MODE:
						// V6 reads can report the three extra automatic sub-modes 5 to 7, while
						// writes accept only 0 to 4 for both types.
						if (vType == MdType.V6)
						{
							return "Read: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-AutoHeat, 6-AutoCool, 7-AutoFan; Write: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
						}
						else
						{
							return "Read: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool; Write: 0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
						}
					case SIG_IU_SETPOINT:
						switch (tempMode)
						{
							case MdTemperatureMode.CELSIUS: return "17 °C to 30 °C, resolution 1.0";
							case MdTemperatureMode.FAHRENHEIT: return "62 °F to 86 °F, resolution 1.0";
						}
						break;
					case SIG_IU_FANSPEED:
						// The V6 read list omits 1-Stop, while the other type's read list includes
						// it. Both write lists are the same.
						if (vType == MdType.V6)
						{
							return "Read: 0-Auto, 2-Slow, 3-Low, 4-Middle, 5-High; Write: 0-Auto, 1-Stop, 3-Low, 4-Middle, 5-High";
						}
						else
						{
							return "Read: 0-Auto, 1-Stop, 2-Slow, 3-Low, 4-Middle, 5-High; Write: 0-Auto, 1-Stop, 3-Low, 4-Middle, 5-High";
						}
					case SIG_IU_VANES_UD:
						return "0-Stop, 10-Swing";
					case SIG_IU_ROOMTEMP:
					case SIG_IU_MIDPIPE_TEMP:
					case SIG_IU_OUTERPIPE_TEMP:
					case SIG_IU_OUTHEAT_EXCHG_TEMP:
						// These texts mirror the ranges CreateSignalViewerLineNoPrefix checks for
						// the same V6 or non-V6 split.
						if (vType == MdType.V6)
						{
							switch (tempMode)
							{
								case MdTemperatureMode.CELSIUS: return "-25 °C to 102 °C, resolution 0.5";
								case MdTemperatureMode.FAHRENHEIT: return "-13 °F to 216 °F, resolution 0.5";
							}
						}
						else
						{
							switch (tempMode)
							{
								case MdTemperatureMode.CELSIUS: return "-20 °C to 100 °C, resolution 1.0";
								case MdTemperatureMode.FAHRENHEIT: return "-4 °F to 212 °F, resolution 1.0";
							}
						}
						break;
					case SIG_IU_COMP_CURR:
						return "0A to 200A, resolution 1.0";
					case SIG_IU_COMP_FREQ:
						return "0Hz to 250Hz, resolution 1.0";
					case SIG_IU_POWER_CAPACITY:
						return "0HP to 25.5HP, resolution 0.1";
					case SIG_IU_OUT_OILBACK:
						return "0-No, 1-Yes";
					case SIG_IU_OUT_HEATING:
						return "0-No, 1-Yes";
					case SIG_IU_OUT_4WAY_VALVE:
						return "0-No, 1-Yes";
					case SIG_IU_OUT_COMP_ACTIVE:
						return "0-No, 1-Yes";
					case SIG_IU_OUT_FANSPEED:
						return "1-Low, 2-High";
					case SIG_IU_MODE_LOCK:
						return "0-Unlock, 1-Heat, 3-Fan, 4-Cool";
					case SIG_IU_MODE_FORCE:
						return "0-No force, 1-Force";
					case SIG_IU_RC_LOCK:
						return "0-Unlock, 1-Lock";
					case SIG_IU_ERRORCODE:
						if (vType == MdType.V6)
						{
							return "As according to the table. 0 to 240";
						}
						else
						{
							return "1 to 16, it means E0 .. EF respectively";
						}
					case SIG_IU_PROTECTION_CODE:
						return "1 to 16, it means E0 .. EF respectively";
					case SIG_IU_VALVE1:
						return "0 to 1000, resolution 8.0. No units (levels of opening)";
					case SIG_IU_VALVE2:
						return "0 to 1000, resolution 8.0. No units (levels of opening)";
					case SIG_IU_UNITTYPE:
						return "Long story ahead!";
					case SIG_IU_COMMERROR:
						return "0-Not exist, 1-Exist";
					case SIG_IU_HEAT_ON:
						return "1-Trigger";
					case SIG_IU_COOL_ON:
						return "1-Trigger";
					case SIGNAL_IU_REFERENCE_TEMP:
						switch (tempMode)
						{
							case MdTemperatureMode.CELSIUS: return "0..127ºC";
							case MdTemperatureMode.FAHRENHEIT: return "32..260,6ºF";
						}
						break;
				}
			}
			// Reached after a break inside a case whose temperature mode matched nothing, or for
			// an IU signal with no case, such as the consumption signals.
			return "";
		}

		/// <summary>
		/// Gets the name of the type text from index.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>System.String.</returns>
		public static string GetTypeTextFromIndex(MdUnitType type)
		{
			// Each string must match GetTypeFromText exactly for a round trip back to the same
			// enum value.
			switch (type)
			{
				case MdUnitType.V4_UNKNOWNIU:
					return "V4+ Unknown IU";
				case MdUnitType.V6_CASSETE_4WAY:
					return "V6 4-way cassette";
				case MdUnitType.V6_WALL_MOUNTED:
					return "V6 Wall mounted";
				case MdUnitType.V6_MIDDLE_PRESS_DUCT:
					return "V6 Middle Pressure Duct";
				case MdUnitType.V6_DUCT_A5:
					return "V6 A5 duct";
				case MdUnitType.V6_DUCT_AHU:
					return "V6 American Duct AHU";
				case MdUnitType.V6_DUCT_HIGHPRESS:
					return "V6 High Pressure Duct";
				case MdUnitType.V6_CASSETE_4WAY_COMPACT:
					return "V6 Compact 4-way cassette";
				case MdUnitType.V6_CEILING_FLOOR:
					return "V6 Ceiling and floor";
				case MdUnitType.V6_FLOOR_STAND_F3:
					return "V6 Floor standing F3 concealed";
				case MdUnitType.V6_FLOOR_STAND_F4:
					return "V6 Floor standing F4 exposed";
				case MdUnitType.V6_FRESH_AIRDUCT:
					return "V6 Fresh air duct";
				case MdUnitType.V6_ERV:
					return "V6 Heat recovery ventilation ERV";
				case MdUnitType.V6_UNKNOWNIU:
					return "V6 Unknown IU";
				case MdUnitType.V4_WALLMOUNTED:
					return "V4 Wall mounted";
				case MdUnitType.V4_FLOOR_STAND:
					return "V4 Floor Standing";
				case MdUnitType.V4_CASETTE:
					return "V4 Cassette";
				case MdUnitType.V4_DUCT:
					return "V4 Duct";
				case MdUnitType.V4_CEILING_FLOOR:
					return "V4 Ceiling and floor";
				case MdUnitType.V4_AC_ACCESSORY:
					return "V4 AC Accessory";
				case MdUnitType.V4_LCAC_UNIT:
					return "V4 LCAC Unit";
				default:
					// Undefined enum values get an empty string, which GetTypeFromText would map
					// to V4_UNKNOWNIU.
					return "";
			}
		}

		/// <summary>
		/// Populates the types combo box.
		/// </summary>
		/// <param name="cellCombo">The cell combo.</param>
		/// <returns>DataGridViewComboBoxCell.</returns>
		public static DataGridViewComboBoxCell PopulateTypesComboBox(DataGridViewComboBoxCell cellCombo)
		{
			// Items are appended without clearing, so calling this twice on one cell lists every
			// type twice. The order here sets the order shown in the combo.
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_UNKNOWNIU));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_CASSETE_4WAY));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_WALL_MOUNTED));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_MIDDLE_PRESS_DUCT));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_DUCT_A5));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_DUCT_AHU));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_DUCT_HIGHPRESS));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_CASSETE_4WAY_COMPACT));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_CEILING_FLOOR));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_FLOOR_STAND_F3));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_FLOOR_STAND_F4));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_FRESH_AIRDUCT));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_ERV));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V6_UNKNOWNIU));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_WALLMOUNTED));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_FLOOR_STAND));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_CASETTE));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_DUCT));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_CEILING_FLOOR));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_AC_ACCESSORY));
			cellCombo.Items.Add(GetTypeTextFromIndex(MdUnitType.V4_LCAC_UNIT));

			// Returns the same cell it was given, now filled, so the call can be chained.
			return cellCombo;
		}

		/// <summary>
		/// Gets the type from text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>MDUnitType.</returns>
		public static MdUnitType GetTypeFromText(string text)
		{
			// Comparison is exact and case-sensitive against the texts from GetTypeTextFromIndex.
			if (text == "V4+ Unknown IU")
				return MdUnitType.V4_UNKNOWNIU;
			if (text == "V6 4-way cassette")
				return MdUnitType.V6_CASSETE_4WAY;
			if (text == "V6 Wall mounted")
				return MdUnitType.V6_WALL_MOUNTED;
			if (text == "V6 Middle Pressure Duct")
				return MdUnitType.V6_MIDDLE_PRESS_DUCT;
			if (text == "V6 A5 duct")
				return MdUnitType.V6_DUCT_A5;
			if (text == "V6 American Duct AHU")
				return MdUnitType.V6_DUCT_AHU;
			if (text == "V6 High Pressure Duct")
				return MdUnitType.V6_DUCT_HIGHPRESS;
			if (text == "V6 Compact 4-way cassette")
				return MdUnitType.V6_CASSETE_4WAY_COMPACT;
			if (text == "V6 Ceiling and floor")
				return MdUnitType.V6_CEILING_FLOOR;
			if (text == "V6 Floor standing F3 concealed")
				return MdUnitType.V6_FLOOR_STAND_F3;
			if (text == "V6 Floor standing F4 exposed")
				return MdUnitType.V6_FLOOR_STAND_F4;
			if (text == "V6 Fresh air duct")
				return MdUnitType.V6_FRESH_AIRDUCT;
			if (text == "V6 Heat recovery ventilation ERV")
				return MdUnitType.V6_ERV;
			if (text == "V6 Unknown IU")
				return MdUnitType.V6_UNKNOWNIU;
			if (text == "V4 Wall mounted")
				return MdUnitType.V4_WALLMOUNTED;
			if (text == "V4 Floor Standing")
				return MdUnitType.V4_FLOOR_STAND;
			if (text == "V4 Cassette")
				return MdUnitType.V4_CASETTE;
			if (text == "V4 Duct")
				return MdUnitType.V4_DUCT;
			if (text == "V4 Ceiling and floor")
				return MdUnitType.V4_CEILING_FLOOR;
			if (text == "V4 AC Accessory")
				return MdUnitType.V4_AC_ACCESSORY;
			if (text == "V4 LCAC Unit")
				return MdUnitType.V4_LCAC_UNIT;
			// Unmatched text, including null or empty, falls back to V4_UNKNOWNIU rather than
			// failing.
			return MdUnitType.V4_UNKNOWNIU;
		}

		public static bool ParseScannedIUUnit(string line, List<MdUnit> _scannedUnits)
		{
			// A rejected line is logged and no unit is added, so the list only grows for lines
			// that pass validation.
			if (!ValidateScanStringLine(line))
			{
				SessionLog.WriteError(string.Format(Properties.Resources.error_parseScannedIUUnit, line));
				return false;
			}

			// Token 4 carries the unit type and token 5 the IU address, both read as hexadecimal.
			string[] tokens = line.Split(':');

			// Index is the list count before the add, so units scanned in sequence get indices 0,
			// 1, 2 and so on, and new units start enabled with an empty description.
			_scannedUnits.Add(new MdUnit
			{
				Index = _scannedUnits.Count,
				Type = GetTypeFromDiscoverString(Convert.ToInt32(TypeUtils.ParseParameter(tokens[4]), 16)),
				IUAddress = Convert.ToInt32(TypeUtils.ParseParameter(tokens[5]), 16),
				Description = "",
				Enabled = true
			});

			return true;
		}

		private static MdUnitType GetTypeFromDiscoverString(int intValue)
		{
			// Enum.IsDefined guards the cast, so an unrecognised type number becomes V4_UNKNOWNIU
			// instead of an undefined enum value.
			if (Enum.IsDefined(typeof(MdUnitType), intValue))
			{
				return (MdUnitType)intValue;
			}
			return MdUnitType.V4_UNKNOWNIU;
		}

		private static bool ValidateScanStringLine(string line)
		{
			// Any exception during checking is logged and treated as an invalid line.
			try
			{

				if (string.IsNullOrEmpty(line))
					return false;

				int checkINT;
				string[] tokens = line.Split(':');

				// Lines with fewer than six colon-separated tokens are rejected before any token
				// is indexed.
				if (Enumerable.Count(tokens) < 6)
					return false;

				// Token 5 must parse as hex with the invariant culture and lie within 0 to 63. For
				// example, "3F" gives 63 and passes, while "40" gives 64 and is rejected.
				if (!Int32.TryParse(TypeUtils.ParseParameter(tokens[5]), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out checkINT))
					return false;

				if (checkINT < 0 || checkINT > 63)
					return false;
				// Token 3 is parsed as a plain decimal integer and must be 0 or 1. These two
				// tokens are the only ones checked here.
				if (!Int32.TryParse(TypeUtils.ParseParameter(tokens[3]), out checkINT))
					return false;
				if (checkINT < 0 || checkINT > 1)
					return false;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				return false;
			}

			return true;
		}

		internal static int GetSignalNodeNumber(int signalIndex, bool isIU)
		{
			// Node numbers are one-based and independent of isIU. For example, signal index 0 maps
			// to node 1 for both AC and IU signals.
			return signalIndex + 1;
		}

		internal static bool MDUnitsEqual(MdUnit unit1, MdUnit unit2)
		{
			// Compares the five editable fields one by one and returns at the first difference.
			// Description uses string value equality.
			if (unit1.Enabled != unit2.Enabled) { return false; }
			if (unit1.Description != unit2.Description) { return false; }
			if (unit1.Index != unit2.Index) { return false; }
			if (unit1.IUAddress != unit2.IUAddress) { return false; }
			if (unit1.Type != unit2.Type) { return false; }

			return true;
		}

		/// <summary>
		/// Gets the index of the related MD iu in _enabledUnits preserving the original order.
		/// </summary>
		/// <param name="relatedMDObject">The related mdobject.</param>
		/// <param name="_enabledUnits">The _enabled units.</param>
		/// <returns>System.Int32.</returns>
		internal static int GetRelativeIUIndex(MdObject relatedMDObject, List<MdUnit> _enabledUnits)
		{
			// Returns the position within the enabled list, not the unit's own Index, and -1 when
			// the unit isn't in it. That -1 is the same value the ID and viewer methods treat as
			// an AC-wide signal.
			return _enabledUnits.FindIndex(x => x.Index == relatedMDObject.UnitIndex);
		}

		internal static byte[] ConvertIUIndexToRaw(Int32 iuIndex)
		{
			// Keeps only element 0 of BitConverter's bytes, which on little-endian machines is the
			// low byte. For example, 300 becomes 0x2C, so indices above 255 wrap.
			return new byte[]{ BitConverter.GetBytes(iuIndex)[0] };
		}

		internal static MdType GetTypeByUnitType(MdUnitType unitType)
		{
			// Only the listed V6 unit types map to V6. The V4 types and any undefined value reach
			// the shared default and map to V4.
			switch (unitType)
			{
				case MdUnitType.V6_CASSETE_4WAY:
				case MdUnitType.V6_WALL_MOUNTED:
				case MdUnitType.V6_MIDDLE_PRESS_DUCT:
				case MdUnitType.V6_DUCT_A5:
				case MdUnitType.V6_DUCT_AHU:
				case MdUnitType.V6_DUCT_HIGHPRESS:
				case MdUnitType.V6_CASSETE_4WAY_COMPACT:
				case MdUnitType.V6_CEILING_FLOOR:
				case MdUnitType.V6_FLOOR_STAND_F3:
				case MdUnitType.V6_FLOOR_STAND_F4:
				case MdUnitType.V6_FRESH_AIRDUCT:
				case MdUnitType.V6_ERV:
				case MdUnitType.V6_UNKNOWNIU:
					return MdType.V6;
				case MdUnitType.V4_UNKNOWNIU:
				case MdUnitType.V4_WALLMOUNTED:
				case MdUnitType.V4_FLOOR_STAND:
				case MdUnitType.V4_CASETTE:
				case MdUnitType.V4_DUCT:
				case MdUnitType.V4_CEILING_FLOOR:
				case MdUnitType.V4_AC_ACCESSORY:
				case MdUnitType.V4_LCAC_UNIT:
				default:
					return MdType.V4;
			}
		}

		internal static object GetMDACAName(bool _isBosch, bool _isCarrier)
		{
			// The first flag takes precedence when both are set. With neither flag set, the
			// default name is returned.
			if (_isBosch)
				return "AC and VRF";

			if (_isCarrier)
				return "Carrier";

			return "Midea";
		}
	}
}
