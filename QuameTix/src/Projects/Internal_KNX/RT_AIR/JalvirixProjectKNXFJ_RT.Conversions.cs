/*
 * Sets up conversion tables that pair KNX and FJ signals, looks up KNX datapoint-type labels for
 * the signal grid, and rebuilds both signal lists when an HVAC option changes.
 * InitializeConversions fills mOperations and mRemappings, linked by signal id. Each option-change
 * handler stores the new option object, snapshots the current KNX and FJ lists, rebuilds them
 * through InitializeUnitsConfig under UpdateSignalsMutex, then passes the snapshots to
 * RestoreUserConfig. The remaining overrides fill the configuration forms, report grid columns and
 * hand the communication object to the FJ form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SelroTor;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Common_classes.Models;
using QuameTix.Enums;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;

namespace QuameTix.Projects.Internal_KNX.RT_AIR {
	public partial class JalvirixProjectKNXFJ_RT : IntesisProject {
		/// <summary>
		/// Rebuilds the conversion tables from scratch, so calling it again replaces earlier
		/// entries instead of adding duplicates. mFilters is cleared but nothing is added to it
		/// here.
		/// </summary>
		public void InitializeConversions() {
			this.mOperations.Clear();
			this.mFilters.Clear();
			// Every LUT_REMAP operation below has a matching CreateRemapping entry with the same
			// id further down. Their third arguments run 0 to 28 in the order the entries are
			// added.
			this.mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10f, 4f, 0f, 0f));
			// From here on, ids are the class's named signal constants instead of the literal
			// indexes 0 to 10 used above.
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_AUTO, ConversionType.LUT_REMAP, 11f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_AUTO, ConversionType.LUT_REMAP, 12f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_HEAT, ConversionType.LUT_REMAP, 13f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_HEAT, ConversionType.LUT_REMAP, 14f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_COOL, ConversionType.LUT_REMAP, 15f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_COOL, ConversionType.LUT_REMAP, 16f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_FAN, ConversionType.LUT_REMAP, 17f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_FAN, ConversionType.LUT_REMAP, 18f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_DRY, ConversionType.LUT_REMAP, 19f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_DRY, ConversionType.LUT_REMAP, 20f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEED_ENUM, ConversionType.LUT_REMAP, 21f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEED_ENUM, ConversionType.LUT_REMAP, 22f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEED_SCALE, ConversionType.LUT_REMAP, 23f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEED_SCALE, ConversionType.LUT_REMAP, 24f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM, ConversionType.LUT_REMAP, 25f, 0f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, ConversionType.LUT_REMAP, 26f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, ConversionType.LUT_REMAP, 27f, 4f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, ConversionType.LUT_REMAP, 28f, 4f, 0f, 0f));
			// These two entries are the only ARITH operations and get no remapping table. Their
			// third arguments are 3 and -3.
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEED_LOW, ConversionType.ARITH, 3f, 1f, 0f, 0f));
			this.mOperations.Add(JalvirixConversion.CreateConversion(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEED_LOW, ConversionType.ARITH, -3f, 1f, 0f, 0f));
			// In every call below, the second argument equals the length of both arrays, for
			// example 5 with two five-element arrays for id 1.
			this.mRemappings.Clear();
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0f, 0f, new float[] {
				1f,
				0f
			}, new float[] {
				4f,
				0f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0f, 0f, new float[] {
				0f,
				1f,
				3f,
				9f,
				14f
			}, new float[] {
				4f,
				1f,
				0f,
				2f,
				3f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0f, 0f, new float[] {
				1f,
				2f,
				3f,
				4f,
				5f
			}, new float[] {
				4f,
				0f,
				5f,
				6f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				3f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(4, 2, 0f, 0f, new float[] {
				0f,
				1f
			}, new float[] {
				0f,
				64f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(5, 8, 0f, 0f, new float[] {
				0f,
				40f,
				50f,
				60f,
				70f,
				80f,
				90f,
				100f
			}, new float[] {
				0f,
				7f,
				6f,
				5f,
				4f,
				3f,
				2f,
				1f
			}));
			// Uses the same two eight-value arrays as the entry for id 5 just above.
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(6, 8, 0f, 0f, new float[] {
				0f,
				40f,
				50f,
				60f,
				70f,
				80f,
				90f,
				100f
			}, new float[] {
				0f,
				7f,
				6f,
				5f,
				4f,
				3f,
				2f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(7, 5, 0f, 0f, new float[] {
				0f,
				1f,
				2f,
				3f,
				4f
			}, new float[] {
				4f,
				1f,
				3f,
				2f,
				0f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(8, 2, 0f, 0f, new float[] {
				0f,
				1f
			}, new float[] {
				0f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				4f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				2f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_AUTO, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				1f
			}));
			// new float[1] is a one-element array holding 0, so this table has the single pair 1
			// to 0.
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_AUTO, 1, 0f, 0f, new float[] {
				1f
			}, new float[1]));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_HEAT, 4, 0f, 0f, new float[] {
				1f,
				2f,
				3f,
				4f
			}, new float[] {
				4f,
				0f,
				2f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_HEAT, 4, 0f, 0f, new float[] {
				37f,
				62f,
				87f,
				100f
			}, new float[] {
				4f,
				0f,
				2f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_COOL, 4, 0f, 0f, new float[] {
				25f,
				50f,
				75f,
				100f
			}, new float[] {
				4f,
				0f,
				2f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_COOL, 5, 0f, 0f, new float[] {
				29f,
				49f,
				69f,
				89f,
				100f
			}, new float[] {
				4f,
				0f,
				5f,
				6f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_FAN, 5, 0f, 0f, new float[] {
				20f,
				40f,
				60f,
				80f,
				100f
			}, new float[] {
				4f,
				0f,
				5f,
				6f,
				1f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_FAN, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				5f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_MODE_DRY, 1, 0f, 0f, new float[] {
				1f
			}, new float[] {
				6f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_MODE_DRY, 4, 0f, 0f, new float[] {
				37f,
				62f,
				87f,
				100f
			}, new float[] {
				0f,
				1f,
				2f,
				3f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEED_ENUM, 4, 0f, 0f, new float[] {
				25f,
				50f,
				75f,
				100f
			}, new float[] {
				0f,
				1f,
				2f,
				3f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEED_ENUM, 5, 0f, 0f, new float[] {
				29f,
				49f,
				69f,
				89f,
				100f
			}, new float[] {
				0f,
				1f,
				2f,
				3f,
				4f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEED_SCALE, 5, 0f, 0f, new float[] {
				20f,
				40f,
				60f,
				80f,
				100f
			}, new float[] {
				0f,
				1f,
				2f,
				3f,
				4f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEED_SCALE, 5, 0f, 0f, new float[] {
				1f,
				2f,
				3f,
				4f,
				5f
			}, new float[] {
				0f,
				1f,
				2f,
				3f,
				4f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM, 2, 0f, 0f, new float[] {
				0f,
				1f
			}, new float[] {
				1f,
				0f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, 4, 0f, 0f, new float[] {
				1f,
				2f,
				3f,
				4f
			}, new float[] {
				0f,
				1f,
				2f,
				3f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, 2, 0f, 0f, new float[] {
				1f,
				0f
			}, new float[] {
				3f,
				0f
			}));
			this.mRemappings.Add(JalvirixConversion.CreateRemapping(JalvirixProjectKNXFJ_RT.SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, 2, 0f, 0f, new float[] {
				1f,
				0f
			}, new float[] {
				5f,
				0f
			}));
		}

		/// <summary>
		/// Picks one of three tables by index: both iuIndex and ouIndex at -1 selects the broadcast
		/// table (signal 0 to 10). Any ouIndex other than -1 selects the six-entry table, whatever
		/// iuIndex is. Everything else selects the 0 to 100 table. For example, (iuIndex 2, ouIndex
		/// -1, signal 24) falls to the last table and returns "5.001: percentage (0..100%)".
		/// </summary>
		private string GetDPTString(int iuIndex, int ouIndex, int signalIndex) {
			if (iuIndex == -1 && ouIndex == -1) {
				switch(signalIndex) {
					case 0:
					case 1: return "1.003: enable";
					case 2: return "1.005: alarm";
					case 3: return "8.x: (2-byte, Signed Value)";
					case 4: return "1.001: switch";
					case 5: return "20.105: HVAC ContrMode";
					case 6:
					case 7: return "5.x: (8-bit, Unsigned Value)";
					case 8: return "1.001: switch";
					case 9:
						// The label follows the external side's current temperature unit, so it
						// changes when that setting changes.
						return mExternal.TemperatureCelsius ? "9.001: temperature (ºC)" : "9.027: temperature (ºF)";
					case 10: return "1.002: boolean";
				}
			} else if (ouIndex != -1) {
				// Reached whenever ouIndex is not -1, even if iuIndex is also set.
				switch(signalIndex) {
					case 0:
					case 1: return "5.001: percentage (0..100%)";
					case 2:
					case 3: return "1.002: boolean";
					case 4: return "1.005: alarm";
					case 5: return "8.x: (2-byte, Signed Value)";
				}
			} else {
				// Reached only when ouIndex is -1 and iuIndex is not.
				switch(signalIndex) {
					case 0:
					case 1:
					case 2: return "1.001: switch";
					case 3:
					case 4: return "20.105: HVAC ContrMode";
					case 5:
					case 6: return "5.x: (8-bit, Unsigned Value)";
					case 7:
					case 8: return "1.100: cooling/heating";
					case 9:
					case 10: return "5.001: percentage (0..100%)";
					case 11:
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20: return "1.001: switch";
					case 21:
					case 22: return "5.010: counter pulses (0..255)";
					case 23:
					case 24: return "5.001: percentage (0..100%)";
					case 25:
					case 26: return "5.010: counter pulses (0..255)";
					case 27:
					case 28: return "5.001: percentage (0..100%)";
					case 29:
					case 30:
					case 31:
					case 32:
					case 33:
					case 34:
					case 35:
					case 36:
					case 37:
					case 38:
					case 39:
					case 40:
					case 41:
					case 42: return "1.001: switch";
					case 43:
					case 44: return "5.010: counter pulses (0..255)";
					case 45:
					case 46: return "5.001: percentage (0..100%)";
					case 47:
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					case 53:
					case 54:
					case 55:
					case 56: return "1.001: switch";
					case 57:
					case 58: return "5.010: counter pulses (0..255)";
					case 59:
					case 60: return "5.001: percentage (0..100%)";
					case 61:
					case 62:
					case 63:
					case 64:
					case 65:
					case 66:
					case 67:
					case 68:
					case 69:
					case 70:
					case 71:
					case 72: return "1.001: switch";
					case 73:
					case 74:
					case 75:
					case 76:
						return mExternal.TemperatureCelsius? "9.001: temperature (ºC)" : "9.027: temperature (ºF)";
					case 77: return "1.005: alarm";
					case 78: return "8.x: (2-byte, Signed Value)";
					case 79: return "1.001: switch";
					case 80: return "1.005: alarm";
					case 81: return "1.015: reset";
					case 82:
					case 83:
					case 84:
					case 85:
					case 86:
					case 87:
					case 88:
					case 89: return "1.002: boolean";
					case 90:
					case 91: return "1.001: switch";
					case 92:
					case 93:
					case 94:
					case 95:
					case 96:
					case 97:
					case 98:
					case 99:
					case 100: {
						// Signals 92 to 100 show kWh or Wh depending on the external consumption
						// meter units.
						return mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ?
							"13.013: active energy (kWh)" : "13.010: active energy (Wh)";
					}
				}
			}
			// A signal index outside the matching table yields an empty string, not an exception.
			return string.Empty;
		}

		/// <summary>
		/// Returns the ConfigID a new unit's signals should start at: one past the highest ConfigID
		/// among FJ objects of lower AirUnitID. Broadcast objects use AirUnitID -1, so they count
		/// for any unit 0 or above. For example, with selectedUnit 1 and the largest such ConfigID
		/// 40, it returns 41. With no such objects, it returns 0.
		/// </summary>
		private int CalculteIdToInsert(int selectedUnit) {
			List<FJObject> lstAux = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
			if(lstAux.Count == 0) {
				return 0;
			}
			// Only FjObjects are examined, so the KNX list is assumed to use the same ConfigID
			// numbering.
			return lstAux.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
		}

		/// <summary>
		/// Option-change handler: sender carries the new OperatingMode, and any other type throws
		/// InvalidCastException. UpdateFanSpeed, UpdateVanePos and UpdateTempSensor repeat this
		/// pattern for their own option.
		/// </summary>
		private void UpdateOpMode(object sender, EventArgs e) {
			mInternal.OperatingModeConfig = (OperatingMode)sender;
			// ToList makes new lists, so these snapshots keep the old signals after
			// InitializeUnitsConfig clears the live lists. Taking them after the rebuild would
			// lose the user's settings.
			List<KnxComObject> oldInternalList = mInternal.KnxObjects.ToList<KnxComObject>();
			List<FJObject> oldExternalList = mExternal.FjObjects.ToList<FJObject>();
			InitializeUnitsConfig();
			RestoreUserConfig(oldInternalList, oldExternalList);
		}

		/// <summary>
		/// Regenerates every signal from the current options, discarding any per-signal user edits.
		/// Callers that want to keep edits must snapshot first and call RestoreUserConfig
		/// afterwards.
		/// </summary>
		private void InitializeUnitsConfig() {
			// Holds UpdateSignalsMutex while both lists are empty or half-built, so code that
			// takes the same mutex never sees that state.
			UpdateSignalsMutex.WaitOne();
			mInternal.KnxObjects.Clear();
			mExternal.FjObjects.Clear();
			// Because FjObjects was just cleared, CreateBroadcastSignals finds no AirUnitID -1
			// objects and always creates them here, before any unit signals.
			CreateBroadcastSignals();
			// Disabled air units get no signals at all.
			for(int i = 0; i < mExternal.AirUnits.Count; i++) {
				if(mExternal.AirUnits[i].Enabled) {
					CreateUnitSignals(mExternal.AirUnits[i]);
				}
			}
			UpdateSignalsMutex.ReleaseMutex();
			// Both notifications are raised after the mutex is released. Both are invoked with an
			// empty string as sender.
			UpdateSignalsGridView.Invoke("", new EventArgs());
			UpdateNeedSave.Invoke("", new EventArgs());
		}

		/// <summary>
		/// Adds the general (AirUnitID -1) signals only when none exist yet, so repeated calls do
		/// not duplicate them. configIDOffset is where they are inserted. With the default 0, the
		/// first argument passed to IncrementIdxConfig is -1.
		/// </summary>
		public void CreateBroadcastSignals(int configIDOffset = 0) {
			List<FJObject> lstAux = mExternal.FjObjects.Where(x => x.AirUnitID == -1).ToList(); //External signals broadcast
			// Only the FJ list is checked, so KNX broadcast signals are assumed to exist exactly
			// when FJ ones do.
			if(lstAux.Count == 0) { //only create not existing broadcast signals
				int n = 0;
				n = 10; //Number of broadcast functions 
				// The same IncrementIdxConfig arguments (configIDOffset - 1 and 10) go to both
				// sides before the general signals are created.
				mInternal.IncrementIdxConfig(configIDOffset - 1, n);
				mExternal.IncrementIdxConfig(configIDOffset - 1, n);
				CreateGeneralSignalsWithParams(mInternal.OperatingModeConfig, configIDOffset);
				// Both lists are re-sorted by ConfigID so newly created signals sit at their
				// numbered position and not at the end.
				this.mInternal.KnxObjects = this.mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList<KnxComObject>();
				this.mExternal.FjObjects = this.mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList<FJObject>();
			}
		}

		/// <summary>
		/// Same snapshot, rebuild and restore sequence as UpdateOpMode, for the fan speed option.
		/// </summary>
		private void UpdateFanSpeed(object sender, EventArgs e) {
			mInternal.FanSpeedConfig = (FanSpeed)sender;
			List<KnxComObject> oldInternalList = mInternal.KnxObjects.ToList<KnxComObject>();
			List<FJObject> oldExternalList = mExternal.FjObjects.ToList<FJObject>();
			InitializeUnitsConfig();
			RestoreUserConfig(oldInternalList, oldExternalList);
		}

		/// <summary>
		/// Same sequence as UpdateOpMode, for the vane position option.
		/// </summary>
		private void UpdateVanePos(object sender, EventArgs e) {
			mInternal.VanePositionConfig = (VanePosition)sender;
			List<KnxComObject> oldInternalList = mInternal.KnxObjects.ToList<KnxComObject>();
			List<FJObject> oldExternalList = mExternal.FjObjects.ToList<FJObject>();
			InitializeUnitsConfig();
			RestoreUserConfig(oldInternalList, oldExternalList);
		}

		/// <summary>
		/// Same sequence as UpdateOpMode, for the temperature sensor option.
		/// </summary>
		private void UpdateTempSensor(object sender, EventArgs e) {
			mInternal.TempSensorConfig = (TempSensor)sender;
			List<KnxComObject> oldInternalList = mInternal.KnxObjects.ToList<KnxComObject>();
			List<FJObject> oldExternalList = mExternal.FjObjects.ToList<FJObject>();
			InitializeUnitsConfig();
			RestoreUserConfig(oldInternalList, oldExternalList);
		}

		/// <summary>
		/// Gathers visible column indexes from both sides into one list, internal first. The
		/// external side is handed an offset equal to the internal column count, for example 8 when
		/// the internal side has 8 columns.
		/// </summary>
		public override List<int> GetListVisibleCols() {
			List<int> lstVisibleCols = new List<int>();
			int offset = 0;
			mInternal.GetVisibleColumns(lstVisibleCols, offset);
			offset += mInternal.ColumnsCount;
			mExternal.GetVisibleColumns(lstVisibleCols, offset);
			return lstVisibleCols;
		}

		/// <summary>
		/// Returns no extra columns at all unless conversions are enabled.
		/// </summary>
		public override List<DataGridViewColumn> GetSpecificColumnHeaders() {
			List<DataGridViewColumn> lstHeaders = new List<DataGridViewColumn>();
			if(this.ConversionsEnabled()) {
				lstHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
			}
			return lstHeaders;
		}

		/// <summary>
		/// _form must be a frmInternalKNX_HVAC, or the cast throws.
		/// </summary>
		public override void LoadInternalConfigOptions(Control _form) {
			frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;
			// autocheckNode is true only while the controls below are filled, and is set back to
			// false at the end of this method.
			form.autocheckNode = true;
			form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
			form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
			// The setback checkbox and label20 are hidden, yet the checkbox's Checked state is
			// still loaded below.
			form.cb_opModeSetback.Visible = false;
			form.label20.Visible = false;
			// SelectedIndex is set to the enum's numeric value, so the combo box items must follow
			// the enum's order. The fan speed and vane position DPT boxes below rely on the same
			// rule.
			form.cb_opModeBaseDPT.SelectedIndex = Convert.ToInt32(mInternal.OperatingModeConfig.OpmodeDpt);
			form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
			form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
			form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
			form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
			form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;
			form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;
			form.cb_fanSpeedDPT.SelectedIndex = Convert.ToInt32(mInternal.FanSpeedConfig.DptValue);
			form.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
			form.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
			form.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;
			form.cb_vanePositionDPT.SelectedIndex = Convert.ToInt32(mInternal.VanePositionConfig.DptValue);
			form.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
			form.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
			form.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;
			form.autocheckNode = false;
		}

		public override void LoadExternalConfigOptions(Control _form) {
			frmExternalFj form = (frmExternalFj)_form;
			// Filling the FJ form is left to the external side, which receives the stored
			// communication object.
			this.mExternal.LoadFormOptions(form, this._mComm, false);
		}

		/// <summary>
		/// value must be a string, or the cast throws.
		/// </summary>
		public override string GetButtonValue(object value, int columnIndex) {
			// Two spaces is the result for any column that is not an internal one.
			string converted = "  ";
			string text = (string)value;
			// Only internal (KNX) columns have cycling flag values; external columns keep the
			// default.
			if(columnIndex < mInternal.ColumnsCount) {
				converted = mInternal.GetNextFlagValue(text, columnIndex);
			}
			return converted;
		}

		/// <summary>
		/// frmExternal must be a frmExternalFj, or the cast throws.
		/// </summary>
		public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device) {
			frmExternalFj ProtocolForm = (frmExternalFj)frmExternal;
			// The communication object is stored before the form uses it, so
			// LoadExternalConfigOptions can later pass the same object. The license limits come
			// from the external side's maximum indoor and outdoor unit counts.
			this._mComm = commObject;
			ProtocolForm.InitializeComms(this._mComm);
			ProtocolForm.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
		}
	}
}
