/*
 * Encodes configuration objects into fixed-size byte blocks: notification destinations, calendars,
 * schedules, trend logs and their object-ID lists, each wrapped in an XblNode except the
 * destination block. It also runs the modal dialogs that edit multistate, binary and notification
 * class tables. The schedule encoder writes a 15-byte header, then passes the same buffer and an
 * advancing offset to the week and exception helpers, which fill fixed per-day and per-entry
 * slots. Unused calendar and exception slots are padded with a 0xFF leading byte.
 * GetDestinationArray reads and advances the shared ProcIdGenerator counter, so every call changes
 * state. The dialog methods hand lists to the forms, write accepted results back to the class
 * fields, then trigger the save-state and grid refresh handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO.Compression;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Text;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.BAC.Internal
{
	public partial class InternalBacNet : InternalProtocol
	{
		#region "Methods"
		#region "Get byte[] methods"

		/// <summary>
		/// Builds the 31-byte record for one notification destination. Bytes 0-3 hold the counter
		/// value, 4 valid days, 5-8 and 9-12 the from/to times, 13 the confirmed flag, 14
		/// transitions, 15 the recipient kind and 16-19 the recipient object ID. Two network-number
		/// bytes go at MAX_LENGTH_PWD, byte 22 holds the address length and 23-30 an address padded
		/// to 8 bytes. Single-byte fields take only the first byte of BitConverter output, which is
		/// the low-order byte on a little-endian host.
		/// </summary>
		private byte[] GetDestinationArray(BacNetDestination dest)
		{
			// A new array is zero-filled, so a DEVICE recipient that is not a broadcast leaves the
			// address length and address bytes 22-30 as zero.
			byte[] array = new byte[31];
			// Uses the current ProcIdGenerator value. The counter is only incremented at the end
			// of the method, so consecutive destinations get consecutive values.
			System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)ProcIdGenerator)), 0, array, 0, 4);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.ValidDays), 0, array, 4, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.FromTime.Hour), 0, array, 5, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.FromTime.Minute), 0, array, 6, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.FromTime.Second), 0, array, 7, 1);
			// The record keeps hundredths of a second. For example, 250 ms becomes 25.
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.FromTime.Millisecond / 10), 0, array, 8, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.ToTime.Hour), 0, array, 9, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.ToTime.Minute), 0, array, 10, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.ToTime.Second), 0, array, 11, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.ToTime.Millisecond / 10), 0, array, 12, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.IssueConfirmedNotifications), 0, array, 13, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(dest.Transitions), 0, array, 14, 1);
			// The recipient kind byte is 0 for DEVICE and 1 for every address-based kind.
			if (dest.RecipientType == BacRecipientType.DEVICE)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(0), 0, array, 15, 1);
			}
			else
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(1), 0, array, 15, 1);
			}
			// The device object ID is written even for address-based recipients. The bytes are
			// reversed so the most significant byte comes first on a little-endian host.
			byte[] recInstance = BitConverter.GetBytes(JalvirixBACnet.GetObjectID(BacnetType.DEV, dest.RecipientInstance));
			Array.Reverse(recInstance);
			System.Buffer.BlockCopy(recInstance, 0, array, 16, 4);
			byte[] networkNumber;
			// DEVICE recipients and global broadcasts get network number 0xFFFF. All other
			// recipients use RecipientNetworkNumber truncated to 16 bits, so 70000 becomes 4464.
			if (dest.RecipientType == BacRecipientType.DEVICE || dest.IsGlobalBroadcast)
			{
				networkNumber = new byte[] { 0xFF, 0xFF };
			}
			else
			{
				networkNumber = BitConverter.GetBytes((ushort)dest.RecipientNetworkNumber);
			}
			Array.Reverse(networkNumber);
			System.Buffer.BlockCopy(networkNumber, 0, array, MAX_LENGTH_PWD, 2);
			// The broadcast check runs before the recipient-type checks, so a broadcast writes
			// length 0 and eight 0xFF address bytes whatever its recipient type.
			if (dest.IsBroadcast)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(0), 0, array, 22, 1);
				byte[] address = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
				System.Buffer.BlockCopy(address, 0, array, 23, 8);
			}
			else if (dest.RecipientType == BacRecipientType.ADDRESS_IP)
			{
				// The length byte is the real address length, and the address is zero-padded to 8
				// bytes. An address longer than 8 bytes makes the BlockCopy into the 8-byte buffer
				// throw.
				byte[] addressArray = TypeUtils.IpPortToByteArray(dest.RecipientAddressIP, dest.RecipientAddressPort);
				System.Buffer.BlockCopy(BitConverter.GetBytes(addressArray.Length), 0, array, 22, 1);
				byte[] address = new byte[8];
				System.Buffer.BlockCopy(addressArray, 0, address, 0, addressArray.Length);
				System.Buffer.BlockCopy(address, 0, array, 23, 8);
			}
			else if (dest.RecipientType == BacRecipientType.ADDRESS_MSTP)
			{
				// The length written here is the size of the BitConverter output for
				// RecipientAddressMSTP, so it depends on that property's type.
				byte[] addressArray = BitConverter.GetBytes(dest.RecipientAddressMSTP);
				System.Buffer.BlockCopy(BitConverter.GetBytes(addressArray.Length), 0, array, 22, 1);
				byte[] address = new byte[8];
				System.Buffer.BlockCopy(addressArray, 0, address, 0, addressArray.Length);
				System.Buffer.BlockCopy(address, 0, array, 23, 8);
			}
			else if (dest.RecipientType == BacRecipientType.ADDRESS_OTHER)
			{
				byte[] addressArray = dest.RecipientOtherAddress;
				System.Buffer.BlockCopy(BitConverter.GetBytes(addressArray.Length), 0, array, 22, 1);
				byte[] address = new byte[8];
				System.Buffer.BlockCopy(addressArray, 0, address, 0, addressArray.Length);
				System.Buffer.BlockCopy(address, 0, array, 23, 8);
			}
			// This is a side effect on shared state: encoding the same destination twice yields
			// different bytes 0-3.
			ProcIdGenerator += 1;
			return array;
		}
		/// <summary>
		/// Remove from every object the links to filter and
		/// operation conversions whose index is beyond the
		/// size of the given conversion lists.
		/// </summary>
		/// <param name="mFilters">Filter conversions</param>
		/// <param name="mOperations">Operation conversions</param>
		internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
		{
			// For every object, drops filter and operation links whose ConversionIndex is no
			// longer valid for the given lists. For example, with 3 filters, links with indexes 0,
			// 2, 3 and 5 keep only 0 and 2. An empty list removes every link of that kind.
			for (int i = 0; i < BacObjects.Count; i++)
			{
				// Edits a new BACNetSrvObject built from the stored one and then stores it back at
				// the same index.
				BACNetSrvObject tempObject = new BACNetSrvObject(BacObjects[i]);
				// Filters
				for (int j = tempObject.FilterIDs.Count; j > 0; j--)
				{
					// Remove all links to filters greater than
					// the size of the filter converisons list
					if (tempObject.FilterIDs[j - 1].ConversionIndex >= (mFilters.Count))
					{
						// The loop walks backwards, so RemoveAt only shifts entries that have
						// already been checked and none are skipped.
						tempObject.FilterIDs.RemoveAt(j - 1);
					}
				}
				// Operations
				for (int j = tempObject.OperationIDs.Count; j > 0; j--)
				{
					// Remove all links to operations greater than
					// the size of the operations converisons list
					if (tempObject.OperationIDs[j - 1].ConversionIndex >= mOperations.Count)
					{
						tempObject.OperationIDs.RemoveAt(j - 1);
					}
				}
				// Replaces the list element with the edited object. Without this line the removals
				// would not reach BacObjects.
				BacObjects[i] = tempObject;
			}
		}
		/// <summary>
		/// Obtain the byte representation of the specified
		/// calendar object instance
		/// </summary>
		/// <param name="calendarObject">Calendar object</param>
		/// <returns>Byte array of configuration</returns>
		private XblNode GetSpecialConfigStruct(BACCalendar calendarObject)
		{
			// The 288 bytes are 32 slots of 9 bytes each: a type byte followed by 8 data bytes.
			// More than 32 entries would write past the array and make BlockCopy throw.
			int totalBytes = 288;
			int numBytesPerCalEntry = 9;
			int calendarArrayLength = 32;
			int index = 0;
			byte[] specblock = new byte[totalBytes];

			foreach (CalendarEntry calEntry in calendarObject.CalEntries)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.Type), 0, specblock, index, 1);
				switch (calEntry.Type)
				{
					case 0:
						// Single-date years are stored as an offset from 1900, so 2024 becomes
						// 124. Month, day and weekday follow, and the last 4 bytes are zero.
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.SingleDate.Year - 1900), 0, specblock, 1 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.SingleDate.Month), 0, specblock, 2 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.SingleDate.Day), 0, specblock, 3 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.SingleDate.WeekDay), 0, specblock, 4 + index, 1);
						System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00 }, 0, specblock, 5 + index, 4);
						index += numBytesPerCalEntry;
						break;
					case 1:
						// A year equal to MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED is written
						// unchanged instead of having 1900 subtracted. The same rule applies to
						// every other range and effective date in this file.
						if (calEntry.DateFrom.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
						{
							System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateFrom.Year), 0, specblock, 1 + index, 1);
						}
						else
						{
							System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateFrom.Year - 1900), 0, specblock, 1 + index, 1);
						}
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateFrom.Month), 0, specblock, 2 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateFrom.Day), 0, specblock, 3 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateFrom.WeekDay), 0, specblock, 4 + index, 1);
						if (calEntry.DateTo.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
						{
							System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateTo.Year), 0, specblock, 5 + index, 1);
						}
						else
						{
							System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateTo.Year - 1900), 0, specblock, 5 + index, 1);
						}
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateTo.Month), 0, specblock, 6 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateTo.Day), 0, specblock, 7 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DateTo.WeekDay), 0, specblock, 8 + index, 1);
						index += numBytesPerCalEntry;
						break;
					case 2:
						// The week-and-day form uses 3 data bytes: month, week of month and day of
						// week. The remaining 5 bytes are zero.
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.Month), 0, specblock, 1 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.WeekMonth), 0, specblock, 2 + index, 1);
						System.Buffer.BlockCopy(BitConverter.GetBytes(calEntry.DayOfWeek), 0, specblock, 3 + index, 1);
						System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00 }, 0, specblock, 4 + index, 5);
						index += numBytesPerCalEntry;
						break;
					default:
						// An unknown type keeps only its type byte, leaves its data bytes zero and
						// still takes a full slot, so later entries stay aligned.
						index += numBytesPerCalEntry;
						break;
				}
			}
			// Fills each slot after the last entry with a 0xFF type byte and 8 zero bytes. With 5
			// entries, slots 5-31 start at offsets 45, 54 and so on up to 279.
			for (int i = calendarObject.CalEntries.Count; i < calendarArrayLength; i++)
			{
				System.Buffer.BlockCopy(new byte[] { 0xFF }, 0, specblock, index, 1);
				System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, 0, specblock, 1 + index, 8);
				index += numBytesPerCalEntry;
			}
			// The first constructor argument is 2 for every special-config block in this file,
			// while LOPR nodes use 7.
			return new XblNode(2, (uint)specblock.Length, specblock, false);
		}

		/// <summary>
		/// Obtain the byte representation of the specified
		/// scheduler object instance
		/// </summary>
		/// <param name="schedulerObject">Scheduler object</param>
		/// <returns>Byte array of configuration</returns>
		private XblNode GetSpecialConfigStruct(BacSchedule schedulerObject)
		{
			// 2107 bytes
			int totalBytes = 2107;
			// 588 bytes
			int weeklyAndExceptionTimeValueBytes = 588;
			// Value of type 0x00 (analog) or 0x01 (digital/multistate)
			int type = schedulerObject.ValueType;
			// Layout: a 15-byte header, 588 bytes of weekly values at offset 15, and exception
			// entries from offset 603. 2107 - 603 = 1504 bytes, which is room for 16 entries of 94
			// bytes.
			byte[] specblock = new byte[totalBytes];
			// Effective period
			int index = 0;

			// Byte 0 is the value type and byte 1 the default-null flag. Only the low byte of each
			// is kept.
			System.Buffer.BlockCopy(BitConverter.GetBytes(type), 0, specblock, 0, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.SchedulerDefaultNull), 0, specblock, 1, 1);
			// Default value depends on type
			if (type == 0x00)
			{
				// For type 0 the default value's BitConverter bytes are reversed, putting the most
				// significant byte first on a little-endian host. The first 4 of them are stored
				// at bytes 2-5.
				byte[] defaultSchd = BitConverter.GetBytes(schedulerObject.ScheduleDefault);
				Array.Reverse(defaultSchd);
				System.Buffer.BlockCopy(defaultSchd, 0, specblock, 2, 4);
			}
			else
			{
				// For other types the default is truncated to an int first, so 2.7 is stored as
				// the state number 2.
				byte[] defaultSchedStates = BitConverter.GetBytes((int)schedulerObject.ScheduleDefault);
				Array.Reverse(defaultSchedStates);
				System.Buffer.BlockCopy(defaultSchedStates, 0, specblock, 2, 4);
			}
			// Byte 6 is the priority. Bytes 7-10 and 11-14 hold the effective-from and
			// effective-to dates as year, month, day and weekday.
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.Priority), 0, specblock, 6, 1);

			if (schedulerObject.EffectiveFrom.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveFrom.Year), 0, specblock, 7, 1);
			}
			else
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveFrom.Year - 1900), 0, specblock, 7, 1);
			}
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveFrom.Month), 0, specblock, 8, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveFrom.Day), 0, specblock, 9, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveFrom.WeekDay), 0, specblock, 10, 1);
			if (schedulerObject.EffectiveTo.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveTo.Year), 0, specblock, 11, 1);
			}
			else
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveTo.Year - 1900), 0, specblock, 11, 1);
			}
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveTo.Month), 0, specblock, 12, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveTo.Day), 0, specblock, 13, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(schedulerObject.EffectiveTo.WeekDay), 0, specblock, 14, 1);
			index = 15;

			// Weekly schedule
			PopulateWeekSchedulerXBLArray(schedulerObject.WeekSchedule.WeekTimeValues, specblock, index, type);
			// Advances past all seven 84-byte days so the exception list starts at offset 603.
			index += weeklyAndExceptionTimeValueBytes;
			// Exception schedule
			PopulateExceptionListXBLArray(schedulerObject.ExceptionEventList, specblock, index, type);
			return new XblNode(2, (uint)specblock.Length, specblock, false);
		}

		/// <summary>
		/// Obtain the byte representation of the specified
		/// trend log object instance
		/// </summary>
		/// <param name="trendLog">Trend log object</param>
		/// <returns>Byte array of configuration</returns>
		private XblNode GetSpecialConfigStruct(BacTrendLog trendLog)
		{
			// 23 bytes
			int totalBytes = 1 + 1 + 14 + 2 + 1 + 4;
			byte[] specblock = new byte[totalBytes];

			// Layout: byte 0 trend mode, byte 1 enabled flag, bytes 2-8 start and 9-15 stop
			// timestamps, bytes 16-17 interval, byte 18 stop-when-full, bytes 19-22 COV increment.
			System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.TrendMode), 0, specblock, 0, 1);
			System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.Enabled), 0, specblock, 1, 1);
			// Maps .NET's Sunday = 0 to 7, giving weekdays 1 (Monday) to 7 (Sunday).
			int startDayOfWeek = (trendLog.StartTime.DayOfWeek == 0) ? 7 : (int)trendLog.StartTime.DayOfWeek;
			int stopDayOfWeek = 0;
			if (!trendLog.AlwaysValid)
			{
				stopDayOfWeek = (trendLog.StopTime.DayOfWeek == 0) ? 7 : (int)trendLog.StopTime.DayOfWeek;
				// Each timestamp is stored as year-1900, month, day, weekday, hour, minute and
				// second, one byte each. For example, 2024-03-15 08:30:00 gives 124, 3, 15, 5, 8,
				// 30, 0.
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Year - 1900), 0, specblock, 2, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Month), 0, specblock, 3, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Day), 0, specblock, 4, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(startDayOfWeek), 0, specblock, 5, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Hour), 0, specblock, 6, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Minute), 0, specblock, 7, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StartTime.Second), 0, specblock, 8, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Year - 1900), 0, specblock, 9, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Month), 0, specblock, 10, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Day), 0, specblock, 11, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(stopDayOfWeek), 0, specblock, 12, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Hour), 0, specblock, 13, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Minute), 0, specblock, 14, 1);
				System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopTime.Second), 0, specblock, 15, 1);
			}
			else
			{
				// An always-valid log fills both timestamps with 0xFF, so the dates themselves are
				// not encoded.
				System.Buffer.BlockCopy(new byte[] {
					0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
					0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
					0xFF, 0xFF
				}, 0, specblock, 2, 14);
			}
			if (trendLog.TrendMode != 0)
			{
				// A nonzero trend mode stores a zero interval. Only mode 0 stores Interval,
				// truncated to 16 bits before the byte reversal.
				System.Buffer.BlockCopy(BitConverter.GetBytes(0x0000), 0, specblock, 16, 2);
			}
			else
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)trendLog.Interval)), 0, specblock, 16, 2);
			}
			System.Buffer.BlockCopy(BitConverter.GetBytes(trendLog.StopWhenFull), 0, specblock, 18, 1);
			// The COV increment's bytes are reversed, putting the most significant byte first on a
			// little-endian host.
			byte[] covIncrement = BitConverter.GetBytes(trendLog.CovIncrement);
			Array.Reverse(covIncrement);
			System.Buffer.BlockCopy(covIncrement, 0, specblock, 19, 4);
			return new XblNode(2, (uint)specblock.Length, specblock, false);
		}

		/// <summary>
		/// LOPR property in Schedule.
		/// </summary>
		/// <param name="scheduler">Scheduler</param>
		/// <returns>Node with LOPR property</returns>
		private XblNode GetLOPRXBLNode(BacSchedule scheduler)
		{
			// The buffer has 4 bytes per listed ID, but PopulateObjIdsXBLArray skips unknown IDs.
			// Skipped IDs leave zeroed 4-byte slots at the end, and the node length still counts
			// them.
			byte[] LOPR = new byte[scheduler.ObjIds.Count * 4];
			int index = 0;
			PopulateObjIdsXBLArray(scheduler.ObjIds, LOPR, index);
			return new XblNode(7, (uint)LOPR.Length, LOPR, false);
		}

		/// <summary>
		/// LOPR property in Trend Log.
		/// </summary>
		/// <param name="trendLog">Trend log</param>
		/// <returns>Node with LOPR property</returns>
		private XblNode GetLOPRXBLNode(BacTrendLog trendLog)
		{
			// Same sizing as the schedule overload: skipped IDs leave trailing zero slots inside
			// the reported length.
			byte[] LOPR = new byte[trendLog.ObjectIdList.Count * 4];
			int index = 0;
			PopulateObjIdsXBLArray(trendLog.ObjectIdList, LOPR, index);
			return new XblNode(7, (uint)LOPR.Length, LOPR, false);
		}

		/// <summary>
		/// Populate week schedule of given scheduler in a byte array
		/// [monday][tue][wed][th][fri][sat][sun]
		/// [84 bytes per day * 7 (days)] = 588
		/// </summary>
		/// <param name="weekScheduler">Week schedule</param>
		/// <param name="specArray">Byte array</param>
		/// <param name="offset">Byte array initial offset</param>
		private void PopulateWeekSchedulerXBLArray(List<List<BacTimeValue>> weekScheduler, byte[] specArray, int offset, int type)
		{
			// Number of bytes for each day
			int tvLength = 84;
			// Writes days 0-6 in order at offsets offset, offset+84 and so on up to offset+504.
			// weekScheduler must hold at least seven lists, or indexing throws
			// ArgumentOutOfRangeException.
			PopulateTimeValueArrayXBL(weekScheduler[0], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[1], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[2], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[3], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[4], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[5], specArray, offset, type);
			offset += tvLength;
			PopulateTimeValueArrayXBL(weekScheduler[6], specArray, offset, type);
		}

		/// <summary>
		/// Writes, in list order, only the IDs found in EnabledBacObjects or ErrorSignals, packed
		/// with no gaps. offset is a local copy, so the caller's index does not move.
		/// </summary>
		private void PopulateObjIdsXBLArray(List<int> objectIDs, byte[] specArray, int offset)
		{
			int numBytesPerID = 4;
			foreach (int id in objectIDs)
			{
				// Each ID is a linear search over both lists, so the cost grows with list sizes
				// times the ID count.
				if (EnabledBacObjects.FindIndex(x => x.ObjectID == id) != -1
					|| ErrorSignals.FindIndex(x => x.ObjectID == id) != -1)
				{
					System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)id)), 0, specArray, offset, 4);
					offset += numBytesPerID;
				}
			}
		}

		/// <summary>
		/// Populate the exception list of given scheduler in a byte array
		/// [16 exception entries of 94 bytes each]
		/// [9 + 84 + 1] -> Size of entry with 12 single time values
		/// </summary>
		/// <param name="exceptionEventList">Exception list</param>
		/// <param name="specArray">Byte array</param>
		/// <param name="offset">Byte array initial offset</param>
		private void PopulateExceptionListXBLArray(List<BacExceptionEvent> exceptionEventList, byte[] specArray, int offset, int type)
		{
			// Each entry is 94 bytes: 9 date/reference bytes, 84 time-value bytes and 1 priority
			// byte. Entries are written back to back, starting at the given offset.
			int numByteEntry = 94;
			foreach (BacExceptionEvent exceptionEvent in exceptionEventList)
			{
				PopulateExceptionXBLArray(exceptionEvent, specArray, offset, type);
				offset += numByteEntry;
			}
			// Pads the remaining slots up to MAX_EXCEPTIONS with a 0xFF first byte and zeros in
			// the other 93 bytes. If the list already holds that many entries, nothing is padded.
			for (int j = exceptionEventList.Count; j < MAX_EXCEPTIONS; j++)
			{
				byte[] emptyEntry = new byte[numByteEntry];
				emptyEntry[0] = 0xFF;
				System.Buffer.BlockCopy(emptyEntry, 0, specArray, offset, numByteEntry);
				offset += numByteEntry;
			}
		}

		/// <summary>
		/// Populate an exception entry in a byte array
		/// </summary>
		/// <param name="exceptionEvent">Exception entry</param>
		/// <param name="specArray">Byte array</param>
		/// <param name="offset">Byte array initial offset</param>
		private void PopulateExceptionXBLArray(BacExceptionEvent exceptionEvent, byte[] specArray, int offset, int type)
		{
			// Byte 0 of the entry is the low byte of the enum value. The case arms fill bytes 1-8,
			// and a type that matches no case leaves them as they were.
			System.Buffer.BlockCopy(BitConverter.GetBytes((int)exceptionEvent.Type), 0, specArray, offset, 1);
			switch (exceptionEvent.Type)
			{
				case ExceptionType.DATE:
					if (exceptionEvent.SingleDate.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.SingleDate.Year), 0, specArray, 1 + offset, 1);
					}
					else
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.SingleDate.Year - 1900), 0, specArray, 1 + offset, 1);
					}
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.SingleDate.Month), 0, specArray, 2 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.SingleDate.Day), 0, specArray, 3 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.SingleDate.WeekDay), 0, specArray, 4 + offset, 1);
					// A single date uses 4 bytes (year, month, day, weekday) and zeroes the other
					// 4, so every form stays 8 bytes long.
					System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00 }, 0, specArray, 5 + offset, 4);
					break;
				case ExceptionType.DATERANGE:
					if (exceptionEvent.DateFrom.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateFrom.Year), 0, specArray, 1 + offset, 1);
					}
					else
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateFrom.Year - 1900), 0, specArray, 1 + offset, 1);
					}
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateFrom.Month), 0, specArray, 2 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateFrom.Day), 0, specArray, 3 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateFrom.WeekDay), 0, specArray, 4 + offset, 1);
					if (exceptionEvent.DateTo.Year == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateTo.Year), 0, specArray, 5 + offset, 1);
					}
					else
					{
						System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateTo.Year - 1900), 0, specArray, 5 + offset, 1);
					}
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateTo.Month), 0, specArray, 6 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateTo.Day), 0, specArray, 7 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.DateTo.WeekDay), 0, specArray, 8 + offset, 1);
					break;
				case ExceptionType.WEEKNDAYS:
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.Month), 0, specArray, 1 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.WeekMonth), 0, specArray, 2 + offset, 1);
					System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.WeekDay), 0, specArray, 3 + offset, 1);
					System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00 }, 0, specArray, 4 + offset, 5);
					break;
				case ExceptionType.CALENDARREF:
					int calendarObjectId = 0;
					// A CalendarId past the end of Calendars writes object ID 0 instead of
					// throwing. A valid index writes that calendar's object ID with its bytes
					// reversed.
					if (exceptionEvent.CalendarId < Calendars.Count)
					{
						calendarObjectId = JalvirixBACnet.GetObjectID(BacnetType.CAL, Calendars[exceptionEvent.CalendarId].BacInstance);
					}
					System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)calendarObjectId)), 0, specArray, 1 + offset, 4);
					System.Buffer.BlockCopy(new byte[] { 0x00, 0x00, 0x00, 0x00 }, 0, specArray, 5 + offset, 4);
					break;
			}
			// The time values always start 9 bytes into the entry. The priority sits at byte 93,
			// so for the first entry of a schedule block (offset 603) it lands at 696.
			offset += 9;
			PopulateTimeValueArrayXBL(exceptionEvent.TimeValues, specArray, offset, type);
			offset += 84;
			System.Buffer.BlockCopy(BitConverter.GetBytes(exceptionEvent.ExceptionPriority), 0, specArray, offset, 1);
		}

		/// <summary>
		/// Allows to manage Multi-State Values and State Texts
		/// </summary>
		internal void ManageMultistateValues()
		{
            // The dialog gets new List instances made by ToList, not MultiStateValues and
            // MapTables themselves. Class state changes only through the assignments below.
            var sendMultiStateList = MultiStateValues.ToList();
            var sendMapTableList = MapTables.ToList();
			using (frmMultiStateText f = new frmMultiStateText(sendMultiStateList, sendMapTableList))
			{
				f.StartPosition = FormStartPosition.CenterParent;
				f.ShowDialog();
				if (f.DialogResult == DialogResult.OK)
				{
					// The table is replaced before DeleteStateIndex and UpdateNumOfStates run, so
					// both work on the accepted table.
					MultiStateValues = f.MultistateStatesTable; // Update user changes

					// Trigger process
					UpdateNeedSave(null, new EventArgs());

					if (f.DeletedRows.Count > 0)
					{
						DeleteStateIndex(f.DeletedRows, isBinary: false);
					}
					UpdateNumOfStates();
				}
				// The map tables are taken whenever the form exposes them, even if the dialog was
				// not closed with OK.
				if (f.MapStateTables != null)
				{
					MapTables = f.MapStateTables;
                    // Trigger process
                    UpdateNeedSave(null, new EventArgs());
				}
			}
			// Trigger process
			UpdateSignalsGridView(null, new EventArgs());
		}
        /// <summary>
        /// Allows to manage Binary Values and State Texts
        /// </summary>
        internal void ManageBinaryValues()
        {
            // There is no DialogResult check here. Changes are applied whenever BinaryStateTables
            // is non-null, and removed rows are then handed to DeleteStateIndex with isBinary set.
            using (frmBinaryStateText f = new frmBinaryStateText(BinaryStateValues.ToList()))
            {
                f.StartPosition = FormStartPosition.CenterParent;
                f.ShowDialog();
                if (f.BinaryStateTables != null)
                {
                    BinaryStateValues = f.BinaryStateTables; // Update user changes

                    // Trigger process
                    UpdateNeedSave(null, new EventArgs());
                    if (f.DeletedRows.Count > 0)
                    {
                        DeleteStateIndex(f.DeletedRows, isBinary: true);
                    }
                }
            }
            // Trigger process
            UpdateSignalsGridView(null, new EventArgs());
        }

        /// <summary>
        /// Manage the notification class
        /// </summary>
        internal void ManageNotificationClass()
		{
			// MAX_BACNAME_LENGTH is passed to the form together with the current NcList.
			using (frmNC f = new frmNC(NcList, MAX_BACNAME_LENGTH))
			{
				f.StartPosition = FormStartPosition.CenterParent;
				f.ShowDialog();
				if (f.DialogResult == DialogResult.OK)
				{
					NcList = f.NcList; // Update the changes
					// The indexes are updated before the deleted classes are removed, and the save
					// flag is raised only when the dialog returns OK.
					UpdateAllNCIndexes();
					if (f.DeletedNc.Count > 0)
					{
						DeleteNCIdx(f.DeletedNc);
					}

					// Trigger process
					UpdateNeedSave(null, new EventArgs());
				}

				// Trigger process
				UpdateSignalsGridView(null, new EventArgs());
			}
		}
		#endregion
		#endregion
	}
}
