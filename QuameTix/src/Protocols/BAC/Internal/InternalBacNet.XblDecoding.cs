/*
 * Ties the BACnet configuration model to its editing dialogs and to a packed binary (XBL) layout
 * for calendars, schedules and time values. Dialog methods pass the current lists to a modal form
 * and copy the results back only when the form closes with OK, then call UpdateNeedSave.
 * ExtractObjectsInfoFromXBL reads each object's ID and sends its raw bytes to a calendar, NC or
 * schedule decoder, which update the matching entry in Calendars, NcList or Schedules. The
 * schedule decoders share fixed slot layouts: time values use 7-byte slots, and the
 * MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED value marks unused slots and fields.
 * PopulateTimeValueArrayXBL writes time values in the same slot layout that
 * GetTimeValueListFromXBL reads.
 */
using ClosedXML.Excel;
using QuameTix.JalvirixUtils;
using Ookii.Dialogs.WinForms;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DataFormats = System.Windows.Forms.DataFormats;
using QuameTix.Protocols.BAC.External;
using System.Text;

namespace QuameTix.Protocols.BAC.Internal
{
    //my BACNet protocol Class
    public partial class InternalBacNet : InternalProtocol
    {
        internal void ManageTrendLogs()
        {
            // show window to edit trend logs
            using (frmTrendLogs myTlgForm = new frmTrendLogs(TrendLogs, BacObjects, MAX_BACNAME_LENGTH))
            {
                // The form is modal, so the lines after ShowDialog run only once the user has
                // closed it.
                myTlgForm.StartPosition = FormStartPosition.CenterParent;
                myTlgForm.ShowDialog();
                // On Cancel or a closed window TrendLogs is left as it was, so an abandoned edit
                // changes nothing and does not mark the project as needing a save.
                if (myTlgForm.DialogResult == DialogResult.OK)
                {
                    TrendLogs = myTlgForm.TrendLogsArray;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
        }

        internal void ManageBacDescription()
        {
            // show window to edit BAC Description
            using (frmBACDescription myBacDescriptionForm = new frmBACDescription(IncludeBACDescription, HasExtendedBACDescription, BacDescriptionAllowed))
            {
                myBacDescriptionForm.StartPosition = FormStartPosition.CenterParent;
                myBacDescriptionForm.ShowDialog();
                // Both description flags are copied back together and only on OK;
                // BacDescriptionAllowed is only passed in and is never written back.
                if (myBacDescriptionForm.DialogResult == DialogResult.OK)
                {
                    IncludeBACDescription = myBacDescriptionForm.IncludeBacDescription;
                    HasExtendedBACDescription = myBacDescriptionForm.HasExtendedBacDescription;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
        }

        internal void ManageMstpTimeouts()
        {
            using (frmMstpTimeouts myBacMstpForm = new frmMstpTimeouts(PfmTimeout, TpTimeout))
            {
                myBacMstpForm.StartPosition = FormStartPosition.CenterParent;
                // Both MS/TP timeouts are taken from the form and committed only when it returns
                // OK.
                if (myBacMstpForm.ShowDialog() == DialogResult.OK)
                {
                    PfmTimeout = myBacMstpForm.PfmTimeout;
                    TpTimeout = myBacMstpForm.TpTimeout;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
            
        }

        internal void ImportObjectFromExcelRow(DataGridViewRow excelRow, int columnOffset, int configId)
        {
            // The row's fields start at columnOffset, and configId becomes the new object's
            // ConfigID; the object is added at the end of BacObjects.
            BACNetSrvObject tempRow = new BACNetSrvObject(ExtractObjectInfoFromRow(excelRow, columnOffset, configId, false, false, true));
            BacObjects.Add(tempRow);
        }

        internal void ManageCalendars()
        {
            using (frmCalendars calendarsForm = new frmCalendars(Calendars, MAX_BACNAME_LENGTH))
            {
                calendarsForm.StartPosition = FormStartPosition.CenterParent;
                calendarsForm.ShowDialog();
                // Calendars is replaced by the form's list only on OK, after which the change is
                // flagged through UpdateNeedSave.
                if (calendarsForm.DialogResult == DialogResult.OK)
                {
                    Calendars = calendarsForm.Calendars;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
        }

        internal bool CheckLicense(out string errorMessage)
        {
            // A MaxObjects of -1 turns the limit off; otherwise only enabled objects are counted.
            // For example, with MaxObjects 50 and 51 enabled objects the check fails and the
            // message ends with "50".
            if (MaxObjects != -1 && EnabledBacObjects.Count > MaxObjects)
            {
                errorMessage = QuameTix.Properties.Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }
            // On success the out parameter is set to an empty string, so callers never get null.
            errorMessage = "";
            return true;
        }

        internal void ManageSchedules()
        {
            using (frmSchedulers scheduleForm = new frmSchedulers(Schedules, BacObjects, Calendars, MAX_BACNAME_LENGTH))
            {
                scheduleForm.StartPosition = FormStartPosition.CenterParent;
                scheduleForm.ShowDialog();
                // Schedules is replaced only on OK. The form also receives BacObjects and
                // Calendars, but only the schedule list comes back from it.
                if (scheduleForm.DialogResult == DialogResult.OK)
                {
                    Schedules = scheduleForm.Schedules;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
        }

        internal bool UpdateTrendLogsConfig(List<BacTrendLog> trendLogs, List<BACNetSrvObject> _bacObjects)
        {
            bool changesMade = false;
            // Trend logs may reference only these IDs; any other ID counts as a reference to an
            // object that no longer exists.
            List<int> currentIds = _bacObjects.Select(o => o.ObjectID).ToList();
            foreach (BacTrendLog trendLog in trendLogs)
            {
                // Except is empty when every referenced ID still exists, so lists that are still
                // valid are not rebuilt.
                if (trendLog.ObjectIdList.Except(currentIds).Any())
                {
                    // Intersect keeps the order of currentIds and drops duplicates. For example, a
                    // log holding {5, 9, 12} with current objects {12, 5, 7} ends up with {12, 5}.
                    trendLog.ObjectIdList = currentIds.Intersect(trendLog.ObjectIdList).ToList();
                    changesMade = true;
                }
            }
            // True tells the caller that at least one trend log lost references, so the project
            // data differs from what was loaded.
            return changesMade;
        }

        /// <summary>
        /// Decides whether the object at objectIndex may join a multi-object conversion group that
        /// starts at firstObjectIndex. It must not be virtual, and it must have the same read/write
        /// mode and multistate flag as the group's first object.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            //virtual objects cannot be configured as multi object
            if (BacObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            // ConversionObject instances are built for both objects so that their RwMode values
            // can be compared.
            ConversionObject firstConversionObject = new ConversionObject(BacObjects[firstObjectIndex]);
            ConversionObject actualConversionObject = new ConversionObject(BacObjects[objectIndex]);

            if (firstConversionObject.RwMode != actualConversionObject.RwMode)
            {
                return false;
            }
            if (BacObjects[firstObjectIndex].IsMultistate != BacObjects[objectIndex].IsMultistate)
            {
                return false;
            }

            return true;
        }

        internal bool UpdateSchedulesConfig(List<BacSchedule> schedules, List<BACNetSrvObject> _bacObjects)
        {
            bool changesMade = false;
            // Works like UpdateTrendLogsConfig: each schedule keeps only the object IDs that still
            // exist, in the order of the current object list.
            List<int> currentIds = _bacObjects.Select(o => o.ObjectID).ToList();
            foreach (BacSchedule schedule in schedules)
            {
                if (schedule.ObjIds.Except(currentIds).Any())
                {
                    schedule.ObjIds = currentIds.Intersect(schedule.ObjIds).ToList();
                    changesMade = true;
                }
            }
            return changesMade;
        }

        /// <summary>
        /// Returns the resource text of the first rule the object breaks and sets firstError to its
        /// ConfigID. It returns the string "0" when the object passes, so callers must compare
        /// against "0" and not against an empty string.
        /// </summary>
        internal string CheckProjectObjects(BACNetSrvObject checkObject, ref int firstError)
        {
            if (JalvirixBACnet.ObjectIsBinary(checkObject))
            {
                // -1 means no relinquish default is set, so the binary range check applies only to
                // set values.
                if (checkObject.RelinquishDefault != -1)
                {
                    int tempValue;
                    // A binary relinquish default must be 0 or 1; any other value, or one that
                    // does not parse as an int, is reported.
                    if (!int.TryParse(checkObject.RelinquishDefault.ToString(), out tempValue) || tempValue < 0 || tempValue > 1)
                    {
                        firstError = checkObject.ConfigID;
                        return Resources.error_invalidRDbin;
                    }
                }
            }
            else if (JalvirixBACnet.ObjectIsMultistate(checkObject) && JalvirixBACnet.ObjectIsOutput(checkObject))
            {
                ushort tempValue;
                // For multistate outputs the relinquish default must be an unsigned 16-bit value
                // from 1 up to the object's StatesCount. This check runs even when the value is
                // -1.
                if (!JalvirixUtils.TypeUtils.CheckUInt16(checkObject.RelinquishDefault.ToString(), out tempValue, 1, (ulong)checkObject.StatesCount))
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_invalidRDmulti;
                }
            }

            // This check runs after the relinquish default checks, so an object can fail it only
            // if those passed. A COV setting other than -1 is accepted only on analog objects.
            if (!JalvirixBACnet.ObjectIsAnalog(checkObject))
            {
                if (checkObject.Cov != -1)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_covNotSupported;
                }
            }

            return "0";
        }

        /// <summary>
        /// Writes timeValueList into specArray from offset as 7-byte slots. Byte 0 is the slot type
        /// (0 for start, 1 for end), bytes 1 and 2 are the hour and minute, and bytes 3 to 6 hold
        /// the value in reversed byte order. Unused slots up to MAX_TIMEVALUES are padded with a
        /// marker.
        /// </summary>
        private void PopulateTimeValueArrayXBL(List<BacTimeValue> timeValueList, byte[] specArray, int offset, int type)
        {
            // Entries are written in time order, which the reader depends on when it pairs each
            // start with the next entry's time.
            List<BacTimeValue> specSortedList = new List<BacTimeValue>(timeValueList.OrderBy(x => x.StartHour).ThenBy(x => x.StartMinute));
            // auxExtra counts the slots written so far, so the padding loop knows how many slots
            // remain empty.
            int auxExtra = 0;
            for (int j = 0; j < specSortedList.Count; j++)
            {
                // One byte from each GetBytes array is copied, so only the first byte of the type,
                // hour and minute reaches the buffer.
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, specArray, 0 + offset, 1);
                Buffer.BlockCopy(BitConverter.GetBytes(specSortedList[j].StartHour), 0, specArray, 1 + offset, 1);
                Buffer.BlockCopy(BitConverter.GetBytes(specSortedList[j].StartMinute), 0, specArray, 2 + offset, 1);
                //write the value
                if (type == (int)DataType.REAL)
                {
                    byte[] realValue = BitConverter.GetBytes(specSortedList[j].Value);
                    // On little-endian hosts this reversal stores the float's bytes in big-endian
                    // order, matching the Array.Reverse in the readers.
                    Array.Reverse(realValue);
                    Buffer.BlockCopy(realValue, 0, specArray, offset + 3, 4);
                }
                else
                {
                    // Values that are not REAL are converted to a 32-bit integer and passed
                    // through XBLParser.ReverseBytes before their four bytes are written.
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((uint)Convert.ToInt32(specSortedList[j].Value))), 0, specArray, 3 + offset, 4);
                }

                offset += 7;

                if (specSortedList[j].HasEndTime)
                {
                    // If this entry ends exactly when the next one starts, no end slot is written,
                    // because the reader treats the next start as this entry's end. For example,
                    // 08:00–12:00 then 12:00–18:00 take 3 slots: start 08:00, start 12:00, end
                    // 18:00.
                    if (specSortedList.Count > j + 1 && specSortedList[j].FinishHour == specSortedList[j + 1].StartHour && specSortedList[j].FinishMinute == specSortedList[j + 1].StartMinute)
                    {
                        // the time values are consecutive
                        auxExtra++;
                    }
                    else
                    {
                        Buffer.BlockCopy(BitConverter.GetBytes(1), 0, specArray, offset, 1);
                        Buffer.BlockCopy(BitConverter.GetBytes(specSortedList[j].FinishHour), 0, specArray, 1 + offset, 1);
                        Buffer.BlockCopy(BitConverter.GetBytes(specSortedList[j].FinishMinute), 0, specArray, 2 + offset, 1);
                        // An end slot has a zero value, since only its time matters to the reader.
                        Buffer.BlockCopy(BitConverter.GetBytes(0), 0, specArray, 3 + offset, 4);

                        offset += 7;
                        auxExtra += 2;
                    }
                }
                else
                {
                    // only the start entry was written
                    auxExtra++;
                }
            }

            // The loop fills the rest of the area up to MAX_TIMEVALUES slots with the marker,
            // which the reader treats as empty. When auxExtra already reaches MAX_TIMEVALUES,
            // nothing is padded.
            for (int j = auxExtra; j < MAX_TIMEVALUES; j++)
            {
                Buffer.BlockCopy(new byte[] { Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED), Convert.ToByte(MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED) }, 0, specArray, 0 + offset, 7);
                offset += 7;
            }
        }

        private void ExtractObjectsInfoFromXBL(XblNode objectsNode)
        {
            // The node's first item is an array of rows. Each row holds a 4-byte object ID at [0]
            // and that object's configuration bytes at [1].
            XblArray objectsChild = (XblArray)objectsNode.Items[0];

            //one row for each column type
            for (int i = 0; i < objectsChild.Items.Length; i++)
            {
                byte[] auxArray = new byte[4];
                Buffer.BlockCopy(objectsChild.Items[i][0].rawContent, 0, auxArray, 0, 4);
                // The ID is stored big-endian and reversed here before BitConverter reads it. This
                // gives the right value only on little-endian hosts, because the reversal is
                // unconditional.
                Array.Reverse(auxArray);
                int startId = BitConverter.ToInt32(auxArray, 0);

                // The object type comes from the ID. Types other than calendar, NC and schedule
                // have no case here, so their bytes are ignored.
                switch ((BacnetType)JalvirixBACnet.GetTypeIndexFromObjectID(startId))
                {
                    case (BacnetType.CAL):
                        UpdateCalendarSpecConfigFromXBL(startId, objectsChild.Items[i][1].rawContent);
                        break;
                    case (BacnetType.NC):
                        UpdateNCSpecConfigFromXBL(startId, objectsChild.Items[i][1].rawContent);
                        break;
                    case (BacnetType.SCH):
                        UpdateSchedulerSpecConfigFromXBL(startId, objectsChild.Items[i][1].rawContent);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds a calendar's entry list from MAX_EXCEPTIONS * 2 records of 9 bytes each. Byte 0
        /// is the type, followed by a single date, a date range, or month, week-of-month and
        /// weekday bytes. Nothing happens if no calendar has this ID.
        /// </summary>
        private void UpdateCalendarSpecConfigFromXBL(int objectID, byte[] rawContent)
        {
            int entryCount = MAX_EXCEPTIONS * 2;
            int index = Calendars.FindIndex(x => x.ObjectID == objectID);
            if (index >= 0)
            {
                // The copy is edited and written back to Calendars at the end, so the stored
                // calendar is replaced by a new object.
                BACCalendar tempCalendar = new BACCalendar(Calendars[index]);

                List<CalendarEntry> calendarEntries = tempCalendar.CalEntries.ToList();
                tempCalendar.CalEntries = new List<CalendarEntry>();
                for (int i = 0; i < entryCount; i++)
                {
                    CalendarEntry tempEntry;
                    // Existing entries are reused by record position so that fields not stored in
                    // the bytes, such as Description, carry over to the rebuilt list.
                    if (calendarEntries.Count > i)
                    {
                        tempEntry = calendarEntries[i];
                    }
                    else
                    {
                        tempEntry = new CalendarEntry();
                    }

                    byte[] auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, i * 9, auxArray, 0, 1);
                    tempEntry.Type = auxArray[0];
                    switch (tempEntry.Type)
                    {
                        // Type 0 is a single date. The other date fields are reset, and the month,
                        // weekday and week fields are set to the marker to show they are unused.
                        case 0:
                            auxArray = new byte[4];
                            Buffer.BlockCopy(rawContent, i * 9 + 1, auxArray, 0, 4);
                            tempEntry.SingleDate = GetDateEntryFromArrayXBL(auxArray);
                            tempEntry.DateFrom = new BacnetDateEntry();
                            tempEntry.DateTo = new BacnetDateEntry();
                            //month, dayofweek, weekMonth
                            tempEntry.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            tempEntry.DayOfWeek = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            tempEntry.WeekMonth = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            break;
                        // Type 1 is a date range: the start date is at bytes 1 to 4 of the record
                        // and the end date at bytes 5 to 8.
                        case 1:
                            auxArray = new byte[4];
                            Buffer.BlockCopy(rawContent, i * 9 + 1, auxArray, 0, 4);
                            tempEntry.DateFrom = GetDateEntryFromArrayXBL(auxArray);
                            auxArray = new byte[4];
                            Buffer.BlockCopy(rawContent, i * 9 + 5, auxArray, 0, 4);
                            tempEntry.DateTo = GetDateEntryFromArrayXBL(auxArray);
                            tempEntry.SingleDate = new BacnetDateEntry();
                            //month, dayofweek, weekMonth
                            tempEntry.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            tempEntry.DayOfWeek = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            tempEntry.WeekMonth = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                            break;
                        // Type 2 is a month/week/weekday pattern read from bytes 1 to 3, in the
                        // order month, week of month, weekday.
                        case 2:
                            auxArray = new byte[1];
                            Buffer.BlockCopy(rawContent, i * 9 + 1, auxArray, 0, 1);
                            tempEntry.Month = auxArray[0];
                            auxArray = new byte[1];
                            Buffer.BlockCopy(rawContent, i * 9 + 2, auxArray, 0, 1);
                            tempEntry.WeekMonth = auxArray[0];
                            auxArray = new byte[1];
                            Buffer.BlockCopy(rawContent, i * 9 + 3, auxArray, 0, 1);
                            tempEntry.DayOfWeek = auxArray[0];
                            tempEntry.SingleDate = new BacnetDateEntry();
                            tempEntry.DateFrom = new BacnetDateEntry();
                            tempEntry.DateTo = new BacnetDateEntry();
                            break;
                        default:
                            // Any other type byte marks an empty record. It is tagged with the
                            // marker so the check below leaves it out of the list.
                            tempEntry.Type = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;//not a type
                            break;
                    }
                    if (tempEntry.Type != MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                    {
                        if (tempEntry.Description == null)
                        {
                            // A name is generated from the current list size, so a calendar with
                            // three valid records that had no descriptions gets Entry_0, Entry_1
                            // and Entry_2, even when empty records sit between them.
                            tempEntry.Description = "Entry_" + tempCalendar.CalEntries.Count;
                        }
                        tempCalendar.CalEntries.Add(tempEntry);
                    }
                }
                Calendars[index] = tempCalendar;
            }
        }

        internal void DisableMstp()
        {
            Media = false;
            // Checking the IP radio button on the owning form moves the visible media choice to
            // IP, in step with Media being set to false.
            _myForm.rb_IP.Checked = true;
        }

        private void UpdateNCSpecConfigFromXBL(int objectID, byte[] rawContent)
        {
            // Decoding of NC bytes is left to the NC object itself; an ID with no matching NC is
            // ignored.
            int indexNc = NcList.FindIndex(x => x.ObjectId == objectID);
            if (indexNc >= 0)
            {
                NcList[indexNc].UpdateFromXBL(rawContent);
            }
        }

        /// <summary>
        /// Reads a 4-byte date: year offset from 1900, month, day and weekday. For example, bytes
        /// {124, 3, 15, x} give the year 2024, month 3 and day 15.
        /// </summary>
        private BacnetDateEntry GetDateEntryFromArrayXBL(byte[] auxArray)
        {
            BacnetDateEntry tempDateEntry = new BacnetDateEntry();
            tempDateEntry.Year = auxArray[0] + 1900;
            tempDateEntry.Month = auxArray[1];
            tempDateEntry.Day = auxArray[2];
            tempDateEntry.WeekDay = auxArray[3];
            // A month above MAX_TIMEVALUES or a day above 31 is replaced with the marker, so
            // out-of-range bytes become "unspecified" and are not kept as dates.
            if (tempDateEntry.Month > MAX_TIMEVALUES)
            {
                tempDateEntry.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
            }
            if (tempDateEntry.Day > 31)
            {
                tempDateEntry.Day = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
            }
            return tempDateEntry;
        }

        /// <summary>
        /// Decodes the fixed schedule layout, with offsets in bytes: 0 value type, 1
        /// default-is-null flag, 2–5 big-endian float default, 6 priority, 7–10 effective from,
        /// 11–14 effective to, 15–602 week schedule, 603–2106 exceptions. rawContent must hold at
        /// least 2107 bytes or Buffer.BlockCopy throws.
        /// </summary>
        private void UpdateSchedulerSpecConfigFromXBL(int objectID, byte[] rawContent)
        {
            int index = Schedules.FindIndex(x => x.ObjectID == objectID);
            if (index >= 0)
            {
                BacSchedule tempScheduler = new BacSchedule(Schedules[index]);

                byte[] auxArray = new byte[1];
                Buffer.BlockCopy(rawContent, 0, auxArray, 0, 1);
                tempScheduler.ValueType = auxArray[0];

                auxArray = new byte[1];
                Buffer.BlockCopy(rawContent, 1, auxArray, 0, 1);
                // Any nonzero byte is read as true.
                tempScheduler.SchedulerDefaultNull = Convert.ToBoolean(auxArray[0]);

                auxArray = new byte[4];
                Buffer.BlockCopy(rawContent, 2, auxArray, 0, 4);
                // The reversal is unconditional here, unlike in GetTimeValueListFromXBL, so the
                // big-endian float is read correctly only on little-endian hosts.
                Array.Reverse(auxArray);
                tempScheduler.ScheduleDefault = BitConverter.ToSingle(auxArray, 0);

                auxArray = new byte[1];
                Buffer.BlockCopy(rawContent, 6, auxArray, 0, 1);
                tempScheduler.Priority = auxArray[0];


                auxArray = new byte[4];
                Buffer.BlockCopy(rawContent, 7, auxArray, 0, 4);
                tempScheduler.EffectiveFrom = GetDateEntryFromArrayXBL(auxArray);
                auxArray = new byte[4];
                Buffer.BlockCopy(rawContent, 11, auxArray, 0, 4);
                tempScheduler.EffectiveTo = GetDateEntryFromArrayXBL(auxArray);

                auxArray = new byte[84 * 7];
                // The week schedule has 7 days × 12 slots × 7 bytes = 588 bytes, which is why the
                // exception area starts at 15 + 588 = 603.
                Buffer.BlockCopy(rawContent, 15, auxArray, 0, 84 * 7);
                tempScheduler.WeekSchedule = GetWeekSchedulesFromXBL(auxArray);

                auxArray = new byte[94 * 16];
                // The exception area has 16 records of 94 bytes each, which is 1504 bytes.
                Buffer.BlockCopy(rawContent, 603, auxArray, 0, 94 * 16);
                tempScheduler.ExceptionEventList = GetExceptionEventsFromXBL(auxArray);

                Schedules[index] = tempScheduler;
            }
        }

        /// <summary>
        /// Splits 588 bytes into seven 84-byte day blocks, so day index d starts at byte 84 * d.
        /// Each block is decoded into one list of time values.
        /// </summary>
        private BacWeeklySchedule GetWeekSchedulesFromXBL(byte[] rawContent)
        {
            BacWeeklySchedule tempWeekSchedule = new BacWeeklySchedule();
            tempWeekSchedule.WeekTimeValues = new List<List<BacTimeValue>>();

            byte[] auxArray;

            // The seven empty lists are added first so that each day can then be assigned by
            // index.
            for (int i = 0; i < 7; i++)
            {
                tempWeekSchedule.WeekTimeValues.Add(new List<BacTimeValue>());
            }

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 0, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[0] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[1] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12 * 2, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[2] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12 * 3, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[3] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12 * 4, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[4] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12 * 5, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[5] = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[7 * 12];//identifier, startHour, startMinute, value
            Buffer.BlockCopy(rawContent, 7 * 12 * 6, auxArray, 0, 7 * 12);
            tempWeekSchedule.WeekTimeValues[6] = GetTimeValueListFromXBL(auxArray);

            return tempWeekSchedule;
        }

        /// <summary>
        /// Reads 12 slots of 7 bytes. A type byte equal to the marker means an empty slot, which is
        /// skipped, so the result may have fewer than 12 entries or none at all. The slots that
        /// remain are turned into start/end pairs.
        /// </summary>
        private List<BacTimeValue> GetTimeValueListFromXBL(byte[] rawContent)
        {
            List<BacShortTimeValue> auxList = new List<BacShortTimeValue>();
            for (int i = 0; i < 12; i++)
            {
                int tempType;
                byte[] auxArray = new byte[1];
                Buffer.BlockCopy(rawContent, 7 * i, auxArray, 0, 1);
                tempType = auxArray[0];
                if (tempType != MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                {
                    BacShortTimeValue tempShortTimeValue = new BacShortTimeValue();
                    tempShortTimeValue.Type = tempType;
                    auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, 7 * i + 1, auxArray, 0, 1);
                    tempShortTimeValue.StartHour = auxArray[0];
                    auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, 7 * i + 2, auxArray, 0, 1);
                    tempShortTimeValue.StartMinute = auxArray[0];
                    auxArray = new byte[4];
                    Buffer.BlockCopy(rawContent, 7 * i + 3, auxArray, 0, 4);
                    // The value is stored big-endian, so it is reversed only on little-endian
                    // hosts before BitConverter reads it.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(auxArray);
                    }
                    tempShortTimeValue.Value = BitConverter.ToSingle(auxArray, 0);
                    auxList.Add(tempShortTimeValue);
                }
            }
            return MountTimeValueListFromXBLItems(auxList);
        }

        /// <summary>
        /// Turns a flat list of start slots (type other than 1) and end slots (type 1) into time
        /// values with end times. The list is walked from the latest slot to the earliest, so each
        /// start takes the time of the slot that follows it as its end.
        /// </summary>
        private List<BacTimeValue> MountTimeValueListFromXBLItems(List<BacShortTimeValue> xblTimeValueList)
        {
            List<BacTimeValue> outputList = new List<BacTimeValue>();
            // The reversal changes the caller's list in place; afterwards the walk meets each end
            // slot before the starts that precede it.
            xblTimeValueList.Reverse();

            bool tentativeEndTime;
            int tentativeEndTimeHours, tentativeEndTimeMinutes;
            tentativeEndTime = false;
            tentativeEndTimeHours = 23;
            tentativeEndTimeMinutes = 59;

            for (int i = 0; i < xblTimeValueList.Count; i++)
            {
                // An end slot produces no entry of its own; it only sets the end time for the next
                // start met in the reversed walk.
                if (xblTimeValueList[i].Type == 1)
                {
                    //is end time
                    tentativeEndTime = true;
                    tentativeEndTimeHours = xblTimeValueList[i].StartHour;
                    tentativeEndTimeMinutes = xblTimeValueList[i].StartMinute;
                }
                else
                {
                    // For example, the slots start 08:00, start 12:00, end 18:00 give 12:00–18:00
                    // and 08:00–12:00, which is the reverse of the packing done in
                    // PopulateTimeValueArrayXBL.
                    if (tentativeEndTime)
                    {
                        //add value that has an end time
                        BacTimeValue tempTimeValue = new BacTimeValue();
                        tempTimeValue.HasEndTime = true;
                        tempTimeValue.StartHour = Convert.ToInt32(xblTimeValueList[i].StartHour);
                        tempTimeValue.StartMinute = Convert.ToInt32(xblTimeValueList[i].StartMinute);
                        tempTimeValue.Value = xblTimeValueList[i].Value;
                        tempTimeValue.FinishHour = tentativeEndTimeHours;
                        tempTimeValue.FinishMinute = tentativeEndTimeMinutes;
                        tempTimeValue.FinishSecond = 0;
                        outputList.Add(tempTimeValue);
                    }
                    else
                    {
                        BacTimeValue tempTimeValue = new BacTimeValue();
                        tempTimeValue.HasEndTime = false;
                        tempTimeValue.StartHour = xblTimeValueList[i].StartHour;
                        tempTimeValue.StartMinute = xblTimeValueList[i].StartMinute;
                        tempTimeValue.Value = xblTimeValueList[i].Value;
                        tempTimeValue.FinishHour = 23;
                        tempTimeValue.FinishMinute = 29;
                        tempTimeValue.FinishSecond = 0;
                        outputList.Add(tempTimeValue);
                    }
                    // Each start becomes the pending end for the start before it, which is why
                    // consecutive entries need no end slot between them.
                    tentativeEndTime = true;
                    tentativeEndTimeHours = xblTimeValueList[i].StartHour;
                    tentativeEndTimeMinutes = xblTimeValueList[i].StartMinute;
                }
            }

            // OrderBy is a stable sort, so sorting by minute and then by hour leaves the list
            // ordered by hour and, within an hour, by minute.
            outputList = outputList.OrderBy(x => x.StartMinute).ToList();
            outputList = outputList.OrderBy(x => x.StartHour).ToList();
            return outputList;
        }

        /// <summary>
        /// Reads 16 records of 94 bytes. A record whose first byte is the marker is empty and
        /// skipped, so the list holds only the records in use.
        /// </summary>
        private List<BacExceptionEvent> GetExceptionEventsFromXBL(byte[] rawContent)
        {
            List<BacExceptionEvent> exceptionEvents = new List<BacExceptionEvent>();
            int exceptionLength = 94;
            for (int i = 0; i < 16; i++)
            {
                byte[] auxArray = new byte[1];
                Buffer.BlockCopy(rawContent, exceptionLength * i, auxArray, 0, 1);
                if (auxArray[0] != MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                {
                    auxArray = new byte[exceptionLength];
                    Buffer.BlockCopy(rawContent, exceptionLength * i, auxArray, 0, exceptionLength);
                    // The slot index is passed for naming, so names keep their slot number;
                    // records in slots 0 and 3 become Exception_0 and Exception_3.
                    BacExceptionEvent exceptionEvent = GetNewExceptionFromXBL(auxArray, i);
                    exceptionEvents.Add(exceptionEvent);
                }
                else
                {
                    continue;
                }
            }
            return exceptionEvents;
        }

        /// <summary>
        /// Decodes one 94-byte exception record: byte 0 is the type, bytes 1 to 8 the type's date
        /// data, bytes 9 to 92 twelve time-value slots, and byte 93 the priority.
        /// </summary>
        private BacExceptionEvent GetNewExceptionFromXBL(byte[] rawContent, int index)
        {
            BacExceptionEvent exceptionEvent = new BacExceptionEvent();
            exceptionEvent.Name = "Exception_" + index;
            byte[] auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, 0, auxArray, 0, 1);
            // A type byte that matches no case leaves the date fields unset, but the time values
            // and priority are still read.
            exceptionEvent.Type = (ExceptionType)auxArray[0];

            switch (exceptionEvent.Type)
            {
                case ExceptionType.DATE:
                    auxArray = new byte[4];
                    Buffer.BlockCopy(rawContent, 1, auxArray, 0, 4);
                    exceptionEvent.SingleDate = GetDateEntryFromArrayXBL(auxArray);
                    exceptionEvent.DateFrom = new BacnetDateEntry();
                    exceptionEvent.DateTo = new BacnetDateEntry();
                    //what month in case of weekNdays, extras
                    exceptionEvent.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekDay = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekMonth = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    break;
                case ExceptionType.DATERANGE:
                    auxArray = new byte[4];
                    Buffer.BlockCopy(rawContent, 1, auxArray, 0, 4);
                    exceptionEvent.DateFrom = GetDateEntryFromArrayXBL(auxArray);
                    auxArray = new byte[4];
                    Buffer.BlockCopy(rawContent, 5, auxArray, 0, 4);
                    exceptionEvent.DateTo = GetDateEntryFromArrayXBL(auxArray);
                    exceptionEvent.SingleDate = new BacnetDateEntry();
                    //what month in case of weekNdays, extras
                    exceptionEvent.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekDay = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekMonth = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    break;
                case ExceptionType.WEEKNDAYS:
                    auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, 1, auxArray, 0, 1);
                    exceptionEvent.Month = auxArray[0];
                    auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, 2, auxArray, 0, 1);
                    exceptionEvent.WeekMonth = auxArray[0];
                    auxArray = new byte[1];
                    Buffer.BlockCopy(rawContent, 3, auxArray, 0, 1);
                    exceptionEvent.WeekDay = auxArray[0];
                    exceptionEvent.SingleDate = new BacnetDateEntry();
                    exceptionEvent.DateFrom = new BacnetDateEntry();
                    exceptionEvent.DateTo = new BacnetDateEntry();
                    break;
                case ExceptionType.CALENDARREF:
                    auxArray = new byte[4];
                    Buffer.BlockCopy(rawContent, 1, auxArray, 0, 4);
                    // The calendar ID is read with no byte reversal, unlike the other multi-byte
                    // fields in this layout.
                    exceptionEvent.CalendarId = BitConverter.ToInt32(auxArray, 0);
                    exceptionEvent.SingleDate = new BacnetDateEntry();
                    exceptionEvent.DateFrom = new BacnetDateEntry();
                    exceptionEvent.DateTo = new BacnetDateEntry();
                    exceptionEvent.Month = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekDay = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    exceptionEvent.WeekMonth = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
                    break;
            }

            auxArray = new byte[7 * 12];
            // The 84 bytes at offset 9 use the same 12-slot layout as one day of the weekly
            // schedule.
            Buffer.BlockCopy(rawContent, 9, auxArray, 0, 7 * 12);
            exceptionEvent.TimeValues = GetTimeValueListFromXBL(auxArray);

            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, 93, auxArray, 0, 1);
            exceptionEvent.ExceptionPriority = auxArray[0];
            return exceptionEvent;
        }

        /// <summary>
        /// Checks each cell in column order with CheckAllowedValue and stops at the first failure,
        /// returning its validation result. errorColumn then gives the failing column; on success
        /// the method returns OK.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            errorColumn = 0;

            // A row with the wrong number of cells is rejected as a whole before any cell is
            // checked.
            if (tempRow.Cells.Count == ColumnsCount)
            {
                RowValidation tempValidation;
                BacnetType? firstType = null;
                for (int j = 0; j < ColumnsCount; j++)
                {
                    //checks the values of each cell by it's column
                    errorColumn = j;
                    string cellValue = tempRow.Cells[j].Value.ToString();
                    // Until a column reports the object type, each column is checked with an empty
                    // list that CheckAllowedValue may fill. The first type found is then passed to
                    // every later column so that their values can depend on it.
                    if (firstType == null)
                    {
                        List<object> objectsToFillInVariable = new List<object>();
                        if (!CheckAllowedValue(j, -1, cellValue, out errorMessage, out tempValidation, objectsToFillInVariable))
                        {
                            return tempValidation;
                        }
                        if (objectsToFillInVariable.Count > 0)
                        {
                            firstType = (BacnetType)objectsToFillInVariable[0];
                        }
                    }
                    else
                    {
                        if (!CheckAllowedValue(j, -1, cellValue, out errorMessage, out tempValidation, new List<object> { firstType }))
                        {
                            return tempValidation;
                        }
                    }
                }
            }
            else
            {
                // A wrong column count is reported at column 0 with an empty message.
                errorColumn = 0;
                return RowValidation.ERROR;
            }
            return RowValidation.OK;
        }
    }
}
