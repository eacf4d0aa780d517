/*
 * Supplies the display name and allowed-value text for each DALI signal spec index, and works out
 * the Modbus register of a signal under the active address mode. Signal spec indices fall in
 * bands: 1–93 per ECG, 6400s group, 6800s broadcast, 6900s binary input and 14000s instance.
 * RecreateSignals rebuilds every port's signal table when an older or unversioned project is
 * opened. Before rebuilding, it snapshots both object lists so that RestoreUserConfig can copy
 * each row's enabled flag back afterwards. The remaining overrides serve the configuration grid:
 * validating cells, drawing borders between devices and hiding disabled rows.
 */
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
	public partial class JalvirixProjectMbsDali : IntesisProject
	{
		/// <summary>
		/// Returns the grid label for a spec index, or an empty string for any index not listed.
		/// For index 1, the mode argument decides whether the label also mentions ballast/lamp
		/// failure.
		/// </summary>
		private string GetSignalDescriptionFromIndex(int signalSpecIndex, DaliFailSignalMode mode = DaliFailSignalMode.COMM_BALLAST)
		{
			switch (signalSpecIndex)
			{
			case 1:
				// Any mode other than the enum's zero value means the error signal reports
				// communication errors only, so the shorter label is used.
				if (mode != 0)
				{
					return "DALI Comm. Error";
				}
				return "DALI Comm. Error, Ballast/Lamp Failure";
			case 4:
				return "Update All ECG Status";
			case 5:
				return "Ballast Status";
			case 6:
				return "Actual Level";
			case 7:
				return "Device Type";
			case 8:
				return "Physical Minimum Level";
			case 9:
				return "Min Level";
			case 10:
				return "Max Level";
			case 11:
				return "Power On Level";
			case 12:
				return "System Failure Level";
			case 13:
				return "Fade Time";
			case 14:
				return "Fade Rate";
			case 15:
				return "Arc Power Level";
			case 16:
				return "Arc Power Off / On";
			case 17:
				return "Step Up / Down";
			case 18:
				return "Recall Min Level";
			case 19:
				return "Recall Max Level";
			case 20:
				return "Go to Scene";
			case 21:
				return "Store Current Level as Scene";
			case 22:
				return "Clear/Remove Scene";
			case 24:
				return "Set Fade Rate";
			case 23:
				return "Set Fade Time";
			case 25:
				return "Set Min Level";
			case 26:
				return "Set Max Level";
			case 27:
				return "Set Power-on Level";
			case 28:
				return "Set System-failure Level";
			case 29:
				return "Add to DALI Group";
			case 30:
				return "Remove from DALI Group";
			case 31:
				return "Multicontrol";
			case 35:
				return "Burn-in time period";
			case 42:
				return "Failure Status";
			case 43:
				return "Emergency Mode";
			case 44:
				return "Emergency Status";
			case 45:
				return "Emergency Battery Charge";
			case 46:
				return "Next Function Test";
			case 47:
				return "Next Duration Test";
			case 48:
				return "Function Test Interval";
			case 49:
				return "Duration Test Interval";
			case 50:
				return "Test Execution Timeout";
			case 51:
				return "Prolong Time";
			case 52:
				return "Duration Test Result";
			case 53:
				return "Lamp Total Operation Time";
			case 54:
				return "Emergency Level";
			case 55:
				return "Emergency Min Level";
			case 56:
				return "Emergency Max Level";
			case 57:
				return "Rated Duration";
			case 58:
				return "Features";
			case 59:
				return "Lamp Emergency Time";
			case 60:
				return "Rest";
			case 61:
				return "Inhibit";
			case 62:
				return "Re-Light/Reset Inhibit";
			case 63:
				return "Start Function Test";
			case 64:
				return "Start Duration Test";
			case 65:
				return "Stop Test";
			case 66:
				return "Reset Function Test Done Flag";
			case 67:
				return "Reset Duration Test Done Flag";
			case 68:
				return "Reset Lamp Time";
			case 69:
				return "Store Test Execution Timeout";
			case 70:
				return "Store Prolong Time";
			case 71:
				return "Store Function Test Interval";
			case 72:
				return "Store Duration Test Interval";
			case 73:
				return "Store Emergency Level";
			case 80:
				return "LED Failure Status";
			case 81:
				return "Gear Type";
			case 82:
				return "Dimming Curve";
			case 83:
				return "Possible Operating Modes";
			case 84:
				return "Features";
			case 85:
				return "Reference Running";
			case 86:
				return "Current Protector";
			case 87:
				return "Operating Mode";
			case 88:
				return "Fast Fade Time";
			case 89:
				return "Min Fast Fade Time";
			case 90:
				return "Reference System Power";
			case 91:
				return "Enable/Disable Current Protector";
			case 92:
				return "Select Dimming Curve";
			case 93:
				return "Store Fast Fade Time";
			// The 6400 band repeats the per-ECG control commands from 15–35 for groups; the 6800
			// band below repeats them for broadcast.
			case 6400:
				return "Arc Power Level";
			case 6401:
				return "Arc Power Off / On";
			case 6402:
				return "Step Down / Up";
			case 6403:
				return "Recall Min Level";
			case 6404:
				return "Recall Max Level";
			case 6405:
				return "Go to Scene";
			case 6406:
				return "Store Current Level as Scene";
			case 6407:
				return "Clear/Remove Scene";
			case 6409:
				return "Set Fade Rate";
			case 6408:
				return "Set Fade Time";
			case 6410:
				return "Set Min Level";
			case 6411:
				return "Set Max Level";
			case 6412:
				return "Set Power-on Level";
			case 6413:
				return "Set System-failure Level";
			case 6414:
				return "Multicontrol";
			case 6415:
				return "Burn-in time Status";
			case 6416:
				return "Burn-in time";
			case 6800:
				return "Broadcast Arc Power Level";
			case 6801:
				return "Broadcast Arc Power Off / On";
			case 6802:
				return "Broadcast Step Up / Down";
			case 6803:
				return "Broadcast Recall Min Level";
			case 6804:
				return "Broadcast Recall Max Level";
			case 6805:
				return "Broadcast Go to Scene";
			case 6806:
				return "Broadcast Store Current Level as Scene";
			case 6807:
				return "Broadcast Clear/Remove Scene";
			case 6809:
				return "Broadcast Set Fade Rate";
			case 6808:
				return "Broadcast Set Fade Time";
			case 6810:
				return "Broadcast Set Min Level";
			case 6811:
				return "Broadcast Set Max Level";
			case 6812:
				return "Broadcast Set Power-on Level";
			case 6813:
				return "Broadcast Set System-failure Level";
			case 6814:
				return "Broadcast Multicontrol";
			case 6815:
				return "Broadcast Burn-in time Status";
			case 6816:
				return "Broadcast Burn-in time";
			case 6900:
				return "Binary Input Status";
			case 6901:
				return "Binary Input Mode";
			case 6902:
				return "Switch Configuration";
			case 6903:
				return "Switch Level";
			case 6904:
				return "Switch Scene";
			case 6905:
				return "Dimmer Step Mode";
			case 6906:
				return "Dimmer Step Time";
			case 6907:
				return "Binary Input Target";
			case 6908:
				return "Target Group";
			case 6909:
				return "Target Short Address";
			case 6910:
				return "Set Binary Input Mode";
			case 6911:
				return "Set Switch Configuration";
			case 6912:
				return "Set Switch Level";
			case 6913:
				return "Set Switch Scene";
			case 6914:
				return "Set Dimmer Step Mode";
			case 6915:
				return "Set Dimmer Step Time";
			case 6916:
				return "Set Binary Input Target";
			case 6917:
				return "Set Target Group";
			case 6918:
				return "Set Target Short Address";
			case 14000:
				return "Occupancy InputValue";
			case 14001:
				return "Light InputValue";
			case 14002:
				return "Push Buttons-Events";
			case 14003:
				return "Push Buttons-Button stuck";
			case 14004:
				return "Absolute Inputs";
			default:
				return "";
			}
		}

		/// <summary>
		/// Returns the bracketed value-range text shown next to a signal, keyed by the same spec
		/// indices as GetSignalDescriptionFromIndex, with an empty string for unknown indices.
		/// Bitfield signals list their bits from b7 down to b0.
		/// </summary>
		private string GetAllowedValues(int signalSpecIndex, DaliFailSignalMode failSignalMode = DaliFailSignalMode.COMM_BALLAST)
		{
			switch (signalSpecIndex)
			{
			case 1:
				// Mirrors the label choice in GetSignalDescriptionFromIndex: a non-zero mode drops
				// ballast/lamp failure from the meaning of value 1.
				if (failSignalMode != 0)
				{
					return "[0-OK, 1-Comm. Error]";
				}
				return "[0-OK, 1-Comm. Error or Ballast/Lamp Failure]";
			case 4:
				return "[0-Update Finished, 1-Trigger Update]";
			case 5:
				return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]";
			case 6:
				return "[0 to 100 %]";
			case 7:
				return "[0-Fluorescent, 1-Emergency, 2 Discharge, 3-Halogen, 4-Incandescent, 5-Digital signal, 6-LED, 7-Switching, 8-Colour Control]";
			case 8:
				return "[0 to 100 %]";
			case 9:
				return "[0 to 100 %]";
			case 10:
				return "[0 to 100 %]";
			case 11:
				return "[0 to 100 %]";
			case 12:
				return "[0 to 100 %]";
			case 13:
				return "[0 to 15]";
			case 14:
				return "[1 to 15]";
			case 15:
				return "[0 to 100 %]";
			case 16:
				return "[0-Off; 1-100 %]";
			case 17:
				return "[0-Step Down, 1-Step Up]";
			case 18:
				return "[1-Recall Min Level]";
			case 19:
				return "[1-Recall Max Level]";
			case 20:
				return "[0 to 15]";
			case 21:
				return "[0 to 15]";
			case 22:
				return "[0 to 15]";
			case 24:
				return "[1 to 15]";
			case 23:
				return "[0 to 15]";
			case 25:
				return "[0 to 100 %]";
			case 26:
				return "[0 to 100 %]";
			case 27:
				return "[0 to 100 %]";
			case 28:
				return "[0 to 100 %]";
			case 29:
				return "[0 to 15]";
			case 30:
				return "[0 to 15]";
			case 31:
				// Multicontrol packs the command and its argument into one number by range. By
				// this text, 0–3 are direct commands, 1XX/2XX/3XX carry a scene number and
				// 1XXX–6XXX carry a setting value.
				return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
			case 35:
				return "[1 to 254 hours]";
			case 42:
				return "[b7-FunctFail, b6-DurFail, b5-DurTestDelay, b4-FunctTestDelay, b3-EmLampFail, b2-BattFail, b1-BattDurFail, b0-CircFail]";
			case 43:
				return "[b7-HardSwOn, b6-HardInhibit, b5-DurTestProg, b4-FunctTestProg, b3-ExtdEmMode, b2-EmMode, b1-NormMode, b0-RestMode]";
			case 44:
				return "[b7-PhysicSel, b6-Ident, b5-DurTestPend, b4-FunctTestPend, b3-BattFull, b2-DurTestDone, b1-FunctTestDone, b0-InhibitMode]";
			case 45:
				return "[0 to 100 %]";
			case 46:
				return "[0 to 16384 hours]";
			case 47:
				return "[0 to 16384 hours]";
			case 48:
				return "[0-Disabled, 1 to 255 days]";
			case 49:
				return "[0-Disabled, 1 to 97 weeks]";
			case 50:
				return "[0 to 255 days]";
			case 51:
				return "[0 to 127,5 minutes]";
			case 52:
				return "[0 to 510 minutes]";
			case 53:
				return "[0 to 1016 hours]";
			case 54:
				return "[0 to 100 %]";
			case 55:
				return "[0 to 100 %]";
			case 56:
				return "[0 to 100 %]";
			case 57:
				return "[0 to 510 minutes]";
			case 58:
				return "[b7-RelightRestSup, b6-PhysicSelSup, b5-HardInSup, b4-AdjsEmLvl, b3-AutoTestCap, b2-SwitchMainCG, b1-MainCG, b0-IntegralEmCG]";
			case 59:
				return "[0 to 254 hours]";
			case 60:
				return "[1-Extinguish Lamp]";
			case 61:
				return "[1-Start Inhibit mode]";
			case 62:
				return "[1-Cancel Inhibit Mode]";
			case 63:
				return "[1-Start Function Test]";
			case 64:
				return "[1-Start Duration Test]";
			case 65:
				return "[1-Stop Function/Duration Test]";
			case 66:
				return "[1-Reset Function Flag]";
			case 67:
				return "[1-Reset Duration Flag]";
			case 68:
				return "[1-Lamp Emergency Time Reset]";
			case 69:
				return "[0 to 255 days]";
			case 70:
				return "[0 to 127,5 minutes]";
			case 71:
				return "[0-Disabled, 1 to 255 days]";
			case 72:
				return "[0-Disabled, 1 to 97 weeks]";
			case 73:
				return "[0 to 100 %]";
			case 80:
				return "[b7-RefMeasurFail, b6-ThermLightLvl, b5-ThermShut, b4-CurrProtAct, b3-LoadInc, b2-LoadDec, b1-OpenC, b0-ShortC]";
			case 81:
				return "[b3-dcSuppPoss, b2-acSuppPoss, b1-LEDModInt, b0-LEDPowerSInt]";
			case 82:
				return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
			case 83:
				return "[b3-HighCurrPulMod, b2-OutCurrContr, b1-AMModePoss, b0-PWMModePoss]";
			case 84:
				return "[b7-PhysicSelSupp, b6-LightLvlRedReq, b5-ThermShutReq, b4-CurrProtActReq, b3-LoadIncReq, b2-LoadDecReq, b1-OpenCQ, b0-ShortCQ]";
			case 85:
				return "[0-No, 1-Yes]";
			case 86:
				return "[0-Disabled, 1-Enabled]";
			case 87:
				return "[b4-NonLogDimCurveAct, b3-HighCurrPulModeAct, b2-OutCurrContr, b1-AMModeAct, b0-PWMModeAct]";
			case 88:
				return "[0 to 27]";
			case 89:
				return "[0 to 27]";
			case 90:
				return "[1-Trigger DALI Power Referencing]";
			case 91:
				return "[0-Disable, 1-Enable]";
			case 92:
				return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
			case 93:
				return "[0 to 27]";
			case 6400:
				return "[0 to 100 %]";
			case 6401:
				return "[0-Off; 1-100 %]";
			case 6402:
				return "[0-Step Down, 1-Step Up]";
			case 6403:
				return "[1-Recall Min Level]";
			case 6404:
				return "[1-Recall Max Level]";
			case 6405:
				return "[0 to 15]";
			case 6406:
				return "[0 to 15]";
			case 6407:
				return "[0 to 15]";
			case 6409:
				return "[1 to 15]";
			case 6408:
				return "[0 to 15]";
			case 6410:
				return "[0 to 100 %]";
			case 6411:
				return "[0 to 100 %]";
			case 6412:
				return "[0 to 100 %]";
			case 6413:
				return "[0 to 100 %]";
			case 6414:
				return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
			case 6415:
				return "[0-Stopped, 1-Running]";
			case 6416:
				return "[0-Stop, 1-Start]";
			case 6800:
				return "[0 to 100 %]";
			case 6801:
				return "[0-Off; 1-100 %]";
			case 6802:
				return "[0-Step Down, 1-Step Up]";
			case 6803:
				return "[1-Recall Min Level]";
			case 6804:
				return "[1-Recall Max Level]";
			case 6805:
				return "[0 to 15]";
			case 6806:
				return "[0 to 15]";
			case 6807:
				return "[0 to 15]";
			case 6809:
				return "[1 to 15]";
			case 6808:
				return "[0 to 15]";
			case 6810:
				return "[0 to 100 %]";
			case 6811:
				return "[0 to 100 %]";
			case 6812:
				return "[0 to 100 %]";
			case 6813:
				return "[0 to 100 %]";
			case 6814:
				return "[0-Off, 1-100%, 2-StpUp, 3-StpDwn, 1XX-GoScn, 2XX-StoreScn, 3XX-RmvScn, 1XXX-FdRate, 2XXX-FdTime, 3XXX-MinLvl, 4XXX-MaxLvl, 5XXX-PwrOnLvl, 6XXX-SysFailLvl]";
			case 6815:
				return "[0-Stopped, 1-Running]";
			case 6816:
				return "[0-Stop, 1-Start]";
			case 6900:
				return "[0-Open, 1-Closed]";
			case 6901:
				return "[0-Disabled, 1-Switching, 2-Dimmer]";
			case 6902:
				return "[0-Level, 1-Scene]";
			case 6903:
				return "[0 to 100 %]";
			case 6904:
				return "[0 to 15]";
			case 6905:
				return "[0-Step Down, 1-Step Up]";
			case 6906:
				return "[500 to 2000 ms]";
			case 6907:
				return "[0-Broadcast, 1-Group, 2-Short Address]";
			case 6908:
				return "[0 to 15]";
			case 6909:
				return "[0 to 63]";
			case 6910:
				return "[0-Disabled, 1-Switching, 2-Dimmer]";
			case 6911:
				return "[0-Level, 1-Scene]";
			case 6912:
				return "[0 to 100 %]";
			case 6913:
				return "[0 to 15]";
			case 6914:
				return "[0-Step Down, 1-Step Up]";
			case 6915:
				return "[500 to 2000 ms]";
			case 6916:
				return "[0-Broadcast, 1-Group, 2-Short Address]";
			case 6917:
				return "[0 to 15]";
			case 6918:
				return "[0 to 63]";
			case 14000:
				return "[0-Vacant+NoMove, 1-Vacant+Move, 2-Occ+NoMove, 3-Occ+Move]";
			case 14001:
				return "[Lux]";
			case 14002:
				return "Input Value: 0-Released, 1-Pressed / Event bitfields b0-Button released, b1-Button pressed, b2-Short press, b3-Double press, b4-Long press start, b5-Long press repeat, b6-Long press stop";
			case 14003:
				return "Button free=0, Button stuck=1";
			case 14004:
				return "Percent: 0…100% / Absolute value: 0…(2^resolution) -1";
			default:
				return "";
			}
		}

		/// <summary>
		/// Computes the register address of a signal from the active address scheme. Ports are
		/// spaced 7000 registers apart in FIXED and 300 apart in V4_COMP.
		/// </summary>
		private int GetRegisterFromSpecIndex(int portIndex, int signalIndex, int idx, DaliSignalType type, int instanceIndex, int bitIndex = 0)
		{
			// In CUSTOM mode a stored address takes precedence. If none is stored for this exact
			// type, signal, index, instance and port, control reaches the mode switch below, where
			// CUSTOM falls to the default and yields 0.
			if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(type, signalIndex, idx, instanceIndex, portIndex, requiresCustom: true))
			{
				return Convert.ToInt32(AddressesStorer.GetAddress(type, signalIndex, idx, instanceIndex, portIndex, requiresCustom: true));
			}
			switch (mInternal.AddressMode)
			{
			case MbsAddressMode.FIXED:
				switch (type)
				{
				case DaliSignalType.ERROR:
					// Error bits are packed 16 devices per register by integer division: device
					// idx 20 on port 0 gives 20 / 16 = 1, so register 1; devices 0–15 all share
					// register 0.
					return 7000 * portIndex + idx / 16;
				case DaliSignalType.ECG:
					// Each ECG gets a 100-register block: port 1, idx 3, signal 6 gives 7000 + 300
					// + 6 = 7306.
					return 7000 * portIndex + 100 * idx + signalIndex;
				case DaliSignalType.GROUP:
					return 7000 * portIndex + 20 * idx + signalIndex;
				case DaliSignalType.BDCAST:
					return 7000 * portIndex + signalIndex;
				case DaliSignalType.BININPUTS:
					return 7000 * portIndex + 25 * idx + signalIndex;
				case DaliSignalType.INSTANCE:
					// Instance registers start at 14000, independent of the 7000 port spacing.
					// Each bit index adds 1280: port 0, idx 2, instance 3, bit 1 gives 14000 + 0 +
					// 20 + 3 + 1280 = 15303.
					return 14000 + 640 * portIndex + 10 * idx + instanceIndex + bitIndex * 1280;
				}
				// A signal type with no case here leaves the switch and the method returns -1.
				break;
			case MbsAddressMode.V4_COMP:
			{
				// num is the fixed offset of the signal within its V4_COMP block. Only the signals
				// listed in each inner switch have a slot; any other signal returns 0.
				int num;
				switch (type)
				{
				case DaliSignalType.ERROR:
					return 300 * portIndex + idx / 16;
				case DaliSignalType.ECG:
					switch (signalIndex)
					{
					case 5:
						num = 4;
						break;
					case 6:
						num = 5;
						break;
					case 15:
						num = 6;
						break;
					case 31:
						num = 7;
						break;
					default:
						return 0;
					}
					// Four registers per ECG starting at offset 4: port 0, idx 2, signal 15 gives
					// 0 + 8 + 6 = 14.
					return 300 * portIndex + 4 * idx + num;
				case DaliSignalType.GROUP:
					switch (signalIndex)
					{
					case 6400:
						num = 260;
						break;
					case 6414:
						num = 261;
						break;
					default:
						return 0;
					}
					// Groups occupy two registers each from offset 260: port 1, group 3, signal
					// 6414 gives 300 + 6 + 261 = 567.
					return 300 * portIndex + 2 * idx + num;
				case DaliSignalType.BDCAST:
					switch (signalIndex)
					{
					case 6800:
						num = 292;
						break;
					case 6814:
						num = 293;
						break;
					default:
						return 0;
					}
					return 300 * portIndex + num;
				case DaliSignalType.BININPUTS:
					return 300 * portIndex + 25 * idx + signalIndex;
				}
				// INSTANCE has no V4_COMP case, so it ends here and returns -1.
				break;
			}
			default:
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Builds the tooltip from JalvirixDali.GetSignalAllowedValues using the object's signal
		/// index and type. It does not call this class's GetAllowedValues.
		/// </summary>
		public override string GetExternalDiagnosticTooltip(int objIndex)
		{
			DaliObject daliObject = new DaliObject(mExternal.DlObjects[objIndex]);
			return JalvirixDali.GetSignalAllowedValues(daliObject.SignalIndex, daliObject.Type);
		}

		public override bool NeedRecreateSignals(Version projVersion)
		{
			if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds every generated signal from scratch, then carries the user's enabled flags
		/// across. Conversions are rebuilt first, and the snapshots are taken with ToList before
		/// any port is reinitialized, so they still hold the pre-rebuild rows.
		/// </summary>
		public override void RecreateSignals(Version projVersion)
		{
			InitializeConversions();
			List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
			List<DaliObject> _userDALIObjects = mExternal.DlObjects.ToList();
			for (int i = 0; i < mExternal.PortsList.Count; i++)
			{
				InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, true, true));
			}
			// Broadcast signals are added in a second pass, only after every port has been
			// reinitialized.
			for (int j = 0; j < mExternal.PortsList.Count; j++)
			{
				InitializeBroadcastSignals(mExternal.PortsList[j]);
			}
			// Binary input rows exist only when the OEM setting enables them; otherwise the
			// rebuilt table has none. Here the event argument carries the list position k rather
			// than the port's Index.
			if (JalvirixOem.DALIBinaryInputsEnabled)
			{
				for (int k = 0; k < mExternal.PortsList.Count; k++)
				{
					InitializeBinaryInputs(mExternal.PortsList[k].BinaryInputs, new MyEventArgs(k));
				}
			}
			RestoreUserConfig(_userMBSObjects, _userDALIObjects);
		}

		/// <summary>
		/// Assumes the two snapshots are parallel: entry i of each describes the same row. It also
		/// assumes that a position in DlObjects is the same row in MbsObjects.
		/// </summary>
		private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<DaliObject> _userDALIObjects)
		{
			for (int i = 0; i < _userMBSObjects.Count; i++)
			{
				// Matches a row in the rebuilt table to the old DALI object on every identifying
				// field. Rows with no match (-1) keep their freshly generated state, and old rows
				// whose signal no longer exists are dropped.
				int num = mExternal.DlObjects.FindIndex((DaliObject x) => x.EcgIndex == _userDALIObjects[i].EcgIndex && x.GroupIndex == _userDALIObjects[i].GroupIndex && x.BiIndex == _userDALIObjects[i].BiIndex && x.InputDeviceIndex == _userDALIObjects[i].InputDeviceIndex && x.InstanceIndex == _userDALIObjects[i].InstanceIndex && x.PortIndex == _userDALIObjects[i].PortIndex && x.SignalIndex == _userDALIObjects[i].SignalIndex && x.SignalSpecIndex == _userDALIObjects[i].SignalSpecIndex && x.Type == _userDALIObjects[i].Type);
				if (num != -1)
				{
					// Only IsEnabled is carried over. The rebuilt row is replaced with a new
					// MbsObject built from it, with the old flag set.
					MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[num]);
					mbsObject.IsEnabled = _userMBSObjects[i].IsEnabled;
					mInternal.MbsObjects[num] = mbsObject;
				}
			}
		}

		/// <summary>
		/// Resets the conversion tables to their fixed set. Each operation is added right after
		/// Clear with an id equal to its position, so ids 0–7 are also list indices; filters are
		/// emptied and nothing is added back.
		/// </summary>
		public void InitializeConversions()
		{
			mOperations.Clear();
			mFilters.Clear();
			mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 0f, 2f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, 0f, 0.5f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.ARITH, 0f, 0.25f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.SCALE, 0f, 100f, 0f, 254f));
			mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, 0f, 4f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LOGICAL, 0f, 127f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LOGICAL, 0f, 384f, 0f, 0f));
			mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 0f, 0f, 0f, 0f));
			mRemappings.Clear();
			// Remapping 0 is a three-point lookup table: input points 128, 256 and 384 map to
			// outputs 0, 1 and 0.
			mRemappings.Add(JalvirixConversion.CreateRemapping(0, 3, 0f, 0f, new float[3] { 128f, 256f, 384f }, new float[3] { 0f, 1f, 0f }));
		}

		/// <summary>
		/// Returns true when the row at objIndex belongs to a different ECG, group or binary input
		/// than the row at lastIndex, so the grid draws a separator between devices.
		/// </summary>
		public override bool IncludeTableBorder(int objIndex, int lastIndex)
		{
			try
			{
				// objIndex equal to Count means the row after the last one, which gets no border.
				if (objIndex == mExternal.DlObjects.Count)
				{
					return false;
				}
				if (mExternal.DlObjects[objIndex].EcgIndex != mExternal.DlObjects[lastIndex].EcgIndex || mExternal.DlObjects[objIndex].GroupIndex != mExternal.DlObjects[lastIndex].GroupIndex || mExternal.DlObjects[objIndex].BiIndex != mExternal.DlObjects[lastIndex].BiIndex)
				{
					return true;
				}
				return false;
			}
			catch (Exception exc)
			{
				SessionLog.WriteError(exc);
				return false;
			}
		}

		/// <summary>
		/// Row checking is handed to the internal or the external side unchanged; CheckExternalRow
		/// below does the same for the external side.
		/// </summary>
		public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
		{
			return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
		}

		public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
		{
			return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
		}

		/// <summary>
		/// The grid puts all internal columns first, then all external ones. With 5 internal
		/// columns, grid column 7 is external column 2.
		/// </summary>
		public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
		{
			errorMessage = "";
			RowValidation result;
			if (colIndex < mInternal.ColumnsCount)
			{
				return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out result);
			}
			if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
			{
				return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out result);
			}
			// A column beyond both sides is not validated and always passes.
			return true;
		}

		/// <summary>
		/// Tells whether a spec index is available in the given address mode. CUSTOM and any other
		/// mode return false for every index.
		/// </summary>
		private bool GetEnabledSignal(MbsAddressMode addressMode, int signalSpecIndex)
		{
			switch (addressMode)
			{
			case MbsAddressMode.FIXED:
				// FIXED leaves out Multicontrol (31, 6414, 6814), burn-in, emergency, LED, binary
				// input and group/broadcast burn-in signals.
				switch (signalSpecIndex)
				{
				case 1:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
				case 29:
				case 30:
				case 6400:
				case 6401:
				case 6402:
				case 6403:
				case 6404:
				case 6405:
				case 6406:
				case 6407:
				case 6408:
				case 6409:
				case 6410:
				case 6411:
				case 6412:
				case 6413:
				case 6800:
				case 6801:
				case 6802:
				case 6803:
				case 6804:
				case 6805:
				case 6806:
				case 6807:
				case 6808:
				case 6809:
				case 6810:
				case 6811:
				case 6812:
				case 6813:
				case 14001:
				case 14000:
				case 14002:
				case 14003:
				case 14004:
					return true;
				default:
					return false;
				}
			case MbsAddressMode.V4_COMP:
				// The ECG (5, 6, 15, 31), group (6400, 6414) and broadcast (6800, 6814) indices
				// here are the ones GetRegisterFromSpecIndex gives a V4_COMP slot.
				switch (signalSpecIndex)
				{
				case 1:
				case 5:
				case 6:
				case 15:
				case 31:
				case 6400:
				case 6414:
				case 6800:
				case 6814:
					return true;
				default:
					return false;
				}
			default:
				return false;
			}
		}

		/// <summary>
		/// objCfgId indexes DlObjects and MbsObjects in parallel.
		/// </summary>
		internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
		{
			// With hiding on, a row is shown only when both its DALI device is enabled and its
			// Modbus object is enabled; with hiding off, every row is shown.
			if (base.HideDisabledRows)
			{
				row.Visible = mExternal.IsEnabledDevice(mExternal.DlObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
			}
			else
			{
				row.Visible = true;
			}
		}

		/// <summary>
		/// Import is offered for this project type unconditionally.
		/// </summary>
		public override bool ImportAvailable()
		{
			return true;
		}
	}
}
