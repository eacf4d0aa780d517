/*
 * Builds, counts, places and removes the paired BACnet and DALI signal objects for DALI ECGs,
 * groups, broadcast and input device instances. CreateSignalsWithParamsInstance adds an instance's
 * BACnet objects to mInternal.BacObjects, then the matching DALI objects to mExternal.DlObjects,
 * and stores any value conversions in mOperations. The GetSignalsToAdd methods return how many
 * signals an item adds. The CalculteIdToInsert methods return the ConfigID where an item's signals
 * go: one past the highest ConfigID of the objects ordered before it, by port and then by area,
 * ECG, group and instance. The Delete methods remove signals through DeleteObject, highest
 * ConfigID first.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;

using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;

#endregion

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
	{
		/// <summary>
		/// Creates one instance's BACnet objects first and its DALI objects second, in the same
		/// order. The comm error signal comes first, then the type's signals. A configID of -1
		/// appends to the end of each list. Any other value starts both sequences at configID, so
		/// each BACnet object and its DALI partner get the same id.
		/// </summary>
		private void CreateSignalsWithParamsInstance(int portIndex, int inputDeviceIndex, DaliInstance instance, int configID, int inputDeviceToClone = -1, int instanceToClone = -1)
		{
			int bacnetID;
			if (configID == -1)
			{
				bacnetID = mInternal.BacObjects.Count;
			}
			else
			{
				bacnetID = configID;
			}

			// Evaluated once and reused for the DALI half, so both halves agree on whether the
			// device's error signal is created.
			bool needCommSignal = NeedCommErrorInputDeviceSignal(portIndex, inputDeviceIndex);
			if (needCommSignal)
			{
				bool enabledProperty = GetEnabledProperty(portIndex, inputDeviceIndex, instance.Index, instanceToClone, SIG_BAC_DALI_ID_COMERROR, DaliSignalType.INSTANCE, inputDeviceToClone, true);

				// "bacnetID, bacnetID++" passes the same value twice and then advances the
				// counter. For example, with bacnetID 10 both arguments are 10 and the next object
				// gets 11.
				mInternal.CreateBacNetObject(GetBACNameFromIndex(inputDeviceIndex, SIG_BAC_DALI_ID_COMERROR, (DaliPortType)portIndex, DaliSignalType.ERROR, mExternal.PortsList[portIndex].FailSignalMode, instance.Index), BacnetType.BI, enabledProperty,
				-1, SIG_BAC_DALI_EMG_FAIL_STATUS, -1, -1, bacnetID, bacnetID++, true, true, GetBACInstanceFromUnit(portIndex, inputDeviceIndex, SIG_BAC_DALI_ID_COMERROR, DaliSignalType.ERROR, instance.Index, 9, DaliTypeEcg.UNKNOWN), -1, false, GetAllowedValues(SIG_BAC_DALI_ID_COMERROR, mExternal.PortsList[portIndex].FailSignalMode), -1, true);
			}

			// The number of objects created per type must equal GetSignalsToAddInstance. Push
			// buttons create eight, each with its own trailing value 0 to 7, and the other known
			// types create one.
			if (instance.Type == DaliInstanceType.OCCUPANCY)
			{
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_OCC_INPVALUE, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.MI, true, -1, 0, false, false, instanceToClone, inputDeviceToClone);
			}
			else if (instance.Type == DaliInstanceType.LIGHT)
			{
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_LIGHT_INPVALUE, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_EMG_DURATIONTEST_RES, -1, false, false, instanceToClone, inputDeviceToClone);
			}
			else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
			{
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_RELEASED, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_CLEARREMOVE_SCENE, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 0);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_PRESSED, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, 20, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 1);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_SHORT_PRESS, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_FADERATE, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 2);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_DOUBLE_PRESS, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_MINLVL, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 3);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_START, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_MAXLVL, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 4);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, 24, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 5);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_STOP, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_SYSFAILURE_LVL, false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 6);
				CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_FREE_STUCK, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_BURNINTIME_PERIOD, false, false, instanceToClone, inputDeviceToClone, -1, -1, false, 7);
			}
			else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
			{
				// Both branches create the same AI input signal and differ only in the constant
				// passed after the "true" flag.
				if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
				{
					CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_ABS_INPVALUE, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_GOTO_SCENE, -1, false, false, instanceToClone, inputDeviceToClone);
				}
				else
				{
					CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_ABS_INPVALUE, portIndex, bacnetID++, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, -1, false, false, instanceToClone, inputDeviceToClone);
				}
			}


			// The counter restarts for the DALI list. With configID 40 and a light instance that
			// needs the error signal, the BACnet ids are 40 and 41, and the DALI ids are again 40
			// and 41.
			if (configID == -1)
			{
				bacnetID = mExternal.DlObjects.Count;
			}
			else
			{
				bacnetID = configID;
			}

			if (needCommSignal)
			{
				// Passes 4, the same value that NeedCommErrorInputDeviceSignal tests as
				// SignalIndex, so later instances of this device find the signal and skip it.
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 4, SIG_BAC_DALI_ID_COMERROR, DaliSignalType.INSTANCE, DaliReadType.NONE);
			}

			if (instance.Type == DaliInstanceType.OCCUPANCY)
			{
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 0, SIG_BAC_DALI_OCC_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE);
				// Returns after each type branch because an instance has exactly one type and
				// nothing further is created for it.
				return;
			}

			if (instance.Type == DaliInstanceType.LIGHT)
			{
				// Events count as usable only when the port has both instance events and instance
				// polling enabled.
				bool canUseEvents = mExternal.PortsList[portIndex].EnableInstEvents && mExternal.PortsList[portIndex].EnableInstPoll;
				//to calculate min and max possible values for the signal.
				Conversion conversion = instance.LightConfig.Calibration.GenerateConversion(instance.Resolution, canUseEvents);
				int conversionIndex = -1;
				if (conversion != null)
				{
					// The conversion's index is the mOperations count taken before Add, so it
					// equals the conversion's position in the list. A null conversion leaves
					// conversionIndex at -1.
					conversion.Index = mOperations.Count;
					conversionIndex = mOperations.Count;
					this.mOperations.Add(conversion);
				}
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 1, SIG_BAC_DALI_LIGHT_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, conversionIndex);
				return;
			}

			if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
			{
				// The eight push-button DALI objects follow the same order as their BACnet
				// partners created above, so paired ids line up.
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_RELEASED, DaliSignalType.INSTANCE, DaliReadType.NONE, 5);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_PRESSED, DaliSignalType.INSTANCE, DaliReadType.NONE, 6);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_SHORT_PRESS, DaliSignalType.INSTANCE, DaliReadType.NONE, 7);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_DOUBLE_PRESS, DaliSignalType.INSTANCE, DaliReadType.NONE, 8);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_LONG_PRESS_START, DaliSignalType.INSTANCE, DaliReadType.NONE, 9);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT, DaliSignalType.INSTANCE, DaliReadType.NONE, SIG_BAC_DALI_FADETIME);
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_LONG_PRESS_STOP, DaliSignalType.INSTANCE, DaliReadType.NONE, SIG_BAC_DALI_FADERATE);
				// The last push-button signal receives an array of two report types instead of a
				// single value.
				int[] reportTypes = new int[2];
				reportTypes[0] = SIG_BAC_DALI_ARC_POWERLVL;
				reportTypes[1] = SIG_BAC_DALI_ARC_POWERONOFF;
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_BAC_DALI_PUSH_FREE_STUCK, DaliSignalType.INSTANCE, DaliReadType.NONE, reportTypes);
				return;
			}

			if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
			{
				int conversionIndex = -1;
				// Only percentage mode uses a conversion. Absolute values create the object with
				// conversionIndex -1.
				if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
				{
					// The conversion is built from the instance resolution. It is registered
					// exactly as in the LIGHT branch, so conversionIndex is its position in
					// mOperations.
					Conversion conversion = instance.AbsolutConfig.GenerateConversion(instance.Resolution);
					if (conversion != null)
					{
						conversion.Index = mOperations.Count;
						conversionIndex = mOperations.Count;
						this.mOperations.Add(conversion);
					}
				}
				mExternal.CreateDaliObject(bacnetID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 3, SIG_BAC_DALI_ABS_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, conversionIndex);
			}
		}


		/// <summary>
		/// The count starts from SIG_BAC_DALI_EMG_MODE and adds a fixed amount for the unit's main
		/// type. It then adds the same amounts again for each additional type flagged true. For
		/// example, an LED unit with additional type 51 enabled gives SIG_BAC_DALI_EMG_MODE + 13 +
		/// 6. FLUORESCENT and unlisted types add nothing.
		/// </summary>
		private int GetSignalsToAddECG(int portIndex, DaliEcg unit)
		{
			int counter = 0;
			counter = counter + SIG_BAC_DALI_EMG_MODE; //allways 28.
			switch (unit.Type)
			{
				case DaliTypeEcg.FLUORESCENT:
					counter = counter + 0;
					break;
				case DaliTypeEcg.EMERGENCY:
					counter = counter + 32;
					break;
				case DaliTypeEcg.LED:
					counter = counter + 13;
					break;
				case DaliTypeEcg.ENERGY_REPORT:
					counter = counter + 6;
					break; //Untill end of ENERGY_REPORT
				case DaliTypeEcg.DIAGNOSTIC:
					counter = counter + 15;
					break;
				case DaliTypeEcg.COLOUR:
					counter = counter + 19;
					// Start from 19, take 6 unless the colour type is RGBW, and take 5 unless it
					// is tuneable white (colour temperature). For example, RGBW gives 19 - 5 = 14,
					// tuneable white gives 19 - 6 = 13, and any other colour type gives 8.
					if (unit.ColourType != DaliTypeColor.RGBW)
					{
						counter = counter - 6;
					}
					if (unit.ColourType != DaliTypeColor.TUNEABLE_WHITE)
					{
						counter = counter - 5;
					}
					break;
			}
			// Additional type keys 0, 1, 6, 51, 52 and 8 add the same amounts as FLUORESCENT,
			// EMERGENCY, LED, ENERGY_REPORT, DIAGNOSTIC and COLOUR above. Entries set to false and
			// unlisted keys add nothing.
			if (unit.AdditionalTypes != null && unit.AdditionalTypes.Count > 0)
			{
				foreach (KeyValuePair<int, bool> item in unit.AdditionalTypes)
				{
					if (item.Value == true)
					{
						switch (item.Key)
						{
							case 0:
								counter = counter + 0;
								break;
							case 1:
								counter = counter + 32;
								break;
							case 6:
								counter = counter + 13;
								break;
							case 51:
								counter = counter + 6;
								break;
							case 52:
								counter = counter + 15;
								break;
							case 8:
								counter = counter + 19;
								// Key 8 applies the same colour rule as the main COLOUR case and
								// uses the unit's own ColourType.
								if (unit.ColourType != DaliTypeColor.RGBW)
								{
									counter = counter - 6;
								}
								if (unit.ColourType != DaliTypeColor.TUNEABLE_WHITE)
								{
									counter = counter - 5;
								}
								break;
						}

					}

				}
			}

			return counter;
		}

		/// <summary>
		/// The count starts at SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE and drops by one when
		/// GetInputAndInstanceIndex returns false for this group.
		/// </summary>
		private int GetSignalsToAddGroup(int portIndex, DaliGroup group)
		{
			int counter = SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE; //always 18
			int inputDeviceIndex;
			int inputDeviceInstanceIndex;

			if (!GetInputAndInstanceIndex(out inputDeviceIndex, out inputDeviceInstanceIndex, portIndex, DaliSignalType.GROUP, group.Index))
			{
				counter--;
			}

			return counter;
		}
		/// <summary>
		/// Gets the number of signals that an input device instance will have.
		/// </summary>
		private int GetSignalsToAddInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
		{
			int counter = 0;
			if (NeedCommErrorInputDeviceSignal(portIndex, inputDeviceIndex))
			{
				// This count must match what CreateSignalsWithParamsInstance creates: one error
				// signal when needed, eight for push buttons, none for an unknown type,
				// otherwise one.
				counter++; //error!
			}
			// For example, a push-button instance adds 8, or 9 when its device still needs the
			// error signal. An UNKNOWN instance adds 0 or 1.
			if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
			{
				counter = counter + 8;
			}
			else if (instance.Type != DaliInstanceType.UNKNOWN)
			{
				counter++;
			}
			return counter;
		}

		/// <summary>
		/// Returns true if the input device has no communication error signal yet.
		/// </summary>
		private bool NeedCommErrorInputDeviceSignal(int idxPort, int idxInputDev)
		{
			// The check ignores the instance index, so one error signal serves all instances of a
			// device. Once any instance has created it, this returns false for the rest.
			return !mExternal.DlObjects.Any(x => x.PortIndex == idxPort && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == idxInputDev && x.SignalIndex == 4);
		}

		/// <summary>
		/// The ECG's signals go after every object on lower ports, after the port's AREA objects,
		/// and after non-group objects of ECGs with a lower index. Objects with EcgIndex -1 are
		/// excluded. An empty match returns 0.
		/// </summary>
		private int CalculteIdToInsertECG(int portIndex, DaliEcg ecg)
		{
			List<DaliObject> objectsFiltered = mExternal.DlObjects.Where(x => (x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.AREA) ||
			(x.GroupIndex == -1 && x.PortIndex == portIndex && x.EcgIndex < ecg.Index && x.EcgIndex != -1))).ToList();
			if (objectsFiltered.Count == 0)
			{
				return 0;
			}
			else
			{
				// Descending order with First picks the highest ConfigID. For example, a highest
				// match of 57 returns 58.
				DaliObject objectLast = objectsFiltered.OrderByDescending(x => x.ConfigID).First();
				return objectLast.ConfigID + 1;
			}
		}
		/// <summary>
		/// The group's signals go after lower ports and after the port's AREA and ECG objects, in
		/// that order. They also follow groups with a lower GroupIndex.
		/// </summary>
		private int CalculteIdToInsertGroup(int portIndex, DaliGroup group)
		{
			List<DaliObject> objectsFiltered = mExternal.DlObjects.Where(x => (x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.AREA) ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP && x.GroupIndex < group.Index))).ToList();
			if (objectsFiltered.Count == 0)
			{
				return 0;
			}
			else
			{
				DaliObject objectLast = objectsFiltered.OrderByDescending(x => x.ConfigID).First();
				return objectLast.ConfigID + 1;
			}
		}
		/// <summary>
		/// Broadcast signals go after every object on this port and on lower ports, making them
		/// last for the port.
		/// </summary>
		private int CalculteIdToInsertBroadcast(int portIndex)
		{
			List<DaliObject> objectsFiltered = mExternal.DlObjects.Where(x => (x.PortIndex <= portIndex)).ToList();
			if (objectsFiltered.Count == 0)
			{
				return 0;
			}
			else
			{
				DaliObject objectLast = objectsFiltered.OrderByDescending(x => x.ConfigID).First();
				return objectLast.ConfigID + 1;
			}
		}

		/// <summary>
		/// An instance's signals go after lower ports and after the port's ERROR, ECG and GROUP
		/// objects. Among instances, they follow earlier input devices and lower instance indexes
		/// on the same device. For example, device 2 instance 3 follows all of device 1 and
		/// instances 0 to 2 of device 2.
		/// </summary>
		private int CalculteIdToInsertInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
		{
			List<DaliObject> objectsFiltered = mExternal.DlObjects.Where(x => (
			x.PortIndex < portIndex ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) ||
			(x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && (x.InputDeviceIndex < inputDeviceIndex || (x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex < instance.Index))))).ToList();
			if (objectsFiltered.Count == 0)
			{
				return 0;
			}
			else
			{
				DaliObject objectLast = objectsFiltered.OrderByDescending(x => x.ConfigID).First();
				return objectLast.ConfigID + 1;
			}
		}

		/// <summary>
		/// Index -1 defaults to newECG.Index. Both ECG and ERROR objects with that EcgIndex on the
		/// port are removed.
		/// </summary>
		private void DeleteECGSignals(int portIndex, DaliEcg newECG, int index = -1)
		{
			if (index == -1)
			{
				index = newECG.Index;
			}
			//sort desc cause we remove. 
			List<DaliObject> signals = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR) && x.EcgIndex == index).OrderByDescending(x => x.ConfigID).ToList();
			// ToList fixes the selection in a separate list, so the loop does not enumerate
			// mExternal.DlObjects while DeleteObject runs.
			foreach (DaliObject signal in signals)
			{
				//first remove config objects (its was created after all others so are at the end of the list).
				DeleteObject(signal.ConfigID);
			}
		}
		/// <summary>
		/// Removes every BDCAST object on the port, highest ConfigID first.
		/// </summary>
		private void DeleteBroadcastSignals(int portIndex)
		{
			//sort desc cause we remove. 
			List<DaliObject> signals = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST).OrderByDescending(x => x.ConfigID).ToList();
			foreach (DaliObject signal in signals)
			{
				//first remove config objects (its was created after all others so are at the end of the list).
				DeleteObject(signal.ConfigID);
			}
		}
		/// <summary>
		/// Removes only the GROUP objects of this group index on the port, highest ConfigID first.
		/// </summary>
		private void DeleteGroupSignals(int portIndex, DaliGroup group)
		{
			//sort desc cause we remove. 
			List<DaliObject> signals = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP && x.GroupIndex == group.Index).OrderByDescending(x => x.ConfigID).ToList();
			foreach (DaliObject signal in signals)
			{
				//first remove config objects (its was created after all others so are at the end of the list).
				DeleteObject(signal.ConfigID);
			}
		}

	}
}
