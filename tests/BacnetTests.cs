// Tests of the BACnet area: the week planner, month view and grouped units cell, and the BACnet
// project types and forms.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Calendar;
using QuameTix.Forms.Controls;
using Xunit;
using System.Linq;
using System.Xml;
using QuameTix.Protocols.BAC;
using System.IO;
using QuameTix.Projects;
using QuameTix.Protocols.BAC.Internal;
using SelroTor;

namespace QuameTix.Tests
{
    /// <summary>
    /// Tests of the calendar controls and the grouped combo box cell the BACnet forms use. Each
    /// control is made without a window and disposed at the end of its using block.
    /// </summary>
    public class BacnetTests
    {
        /// <summary>
        /// A row of the grouped combo box's data source: Text is what the cell shows, Index is the
        /// value it stores, and Category is the group the item is listed under.
        /// </summary>
        public class UnitItem
        {
            public int Index { get; set; }
            public string Category { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// The items the cell looks up: "-" for no units at index -1, and two temperature units
        /// whose text ends with their index in brackets. GetUnitsFromFullString reads that same
        /// form below.
        /// </summary>
        private static readonly List<UnitItem> Units = new List<UnitItem>
        {
            new UnitItem { Index = -1, Category = "", Text = "-" },
            new UnitItem { Index = 62, Category = "Temperature", Text = "degree Celsius (62)" },
            new UnitItem { Index = 64, Category = "Temperature", Text = "degree Fahrenheit (64)" }
        };

        [Fact]
        public void WeekPlanner_ShowsWholeDaysOfTheRangeAndAsksForTheirItems()
        {
            using (var calendar = new Calendar())
            {
                int loads = 0;
                // Counts LoadItems events, which the calendar raises when it asks its owner for
                // the items of a new range.
                calendar.LoadItems += (s, e) => loads++;

                // The range is given end first, as a click on a header followed by the week can do.
                calendar.SetViewRange(new DateTime(2024, 5, 12, 15, 0, 0), new DateTime(2024, 5, 6, 9, 0, 0));

                // The range is put in order and widened to whole days. The start drops from 9:00
                // to midnight on 6 May, and the end rises from 15:00 to 23:59:59 on 12 May.
                Assert.Equal(new DateTime(2024, 5, 6), calendar.ViewStart);
                Assert.Equal(new DateTime(2024, 5, 12, 23, 59, 59), calendar.ViewEnd);
                // One SetViewRange call gives exactly one LoadItems request, even with the range
                // given end first.
                Assert.Equal(1, loads);
                // An item from 20:00 to 21:00 on 12 May falls inside only because the end was
                // widened past 15:00. An item on 13 May, the day after, is outside.
                Assert.True(calendar.ViewIntersects(new CalendarItem(calendar, new DateTime(2024, 5, 12, 20, 0, 0), new DateTime(2024, 5, 12, 21, 0, 0), "last evening")));
                Assert.False(calendar.ViewIntersects(new CalendarItem(calendar, new DateTime(2024, 5, 13, 8, 0, 0), new DateTime(2024, 5, 13, 9, 0, 0), "next week")));
            }
        }

        [Fact]
        public void MonthView_WeekModeSelectsTheWeekOfTheDayFromItsFirstDay()
        {
            // Monday is the first day of the week. 8 May 2024 is a Wednesday, so its week runs
            // from Monday 6 May to Sunday 12 May.
            using (var monthView = new MonthView { FirstDayOfWeek = DayOfWeek.Monday })
            {
                int changes = 0;
                monthView.SelectionChanged += (s, e) => changes++;
                // The selection is one day when the mode is switched, so the mode switch itself
                // must widen it to the whole week.
                monthView.SelectionStart = new DateTime(2024, 5, 8);
                monthView.SelectionEnd = new DateTime(2024, 5, 8);
                monthView.SelectionMode = MonthView.MonthViewSelection.Week;

                Assert.Equal(new DateTime(2024, 5, 6), monthView.SelectionStart);
                Assert.Equal(new DateTime(2024, 5, 12), monthView.SelectionEnd);
                // At least one SelectionChanged is raised; the test does not fix how many.
                Assert.True(changes > 0);
            }
        }

        [Fact]
        public void GroupedUnitsCell_ShowsTheItemTextAndStoresItsValue()
        {
            using (var grid = new DataGridView())
            {
                grid.Columns.Add(new GroupedComboBoxColumn { Name = "units" });
                // The cell is configured and then cloned, so the assertions also check that Clone
                // carries the member names and the data source to the copy in the grid.
                var template = new GroupedComboBoxCell { DisplayMember = "Text", ValueMember = "Index", GroupMember = "Category", DataSource = Units };
                var cell = (GroupedComboBoxCell)template.Clone();
                var row = new DataGridViewRow();
                row.Cells.Add(cell);
                grid.Rows.Add(row);
                // The value stored is the ValueMember, Index 62, not the text shown.
                grid.Rows[0].Cells[0].Value = 62;

                Assert.Equal("Category", cell.GroupMember);
                // FormattedValue maps the stored 62 back to the Text of the item with that Index.
                Assert.Equal("degree Celsius (62)", grid.Rows[0].Cells[0].FormattedValue);
                // ParseFormattedValue goes the other way, from the text shown to the Index: 64 for
                // the Fahrenheit item.
                Assert.Equal(64, cell.ParseFormattedValue("degree Fahrenheit (64)", new DataGridViewCellStyle(), null, null));
            }
        }
    }
    /// <summary>
    /// Tests of the static helpers of JalvirixBACnet and of BACnet project objects read from XML or
    /// from bytes. Some call private methods of a form built without running its constructor, so no
    /// window is made.
    /// </summary>
    public class BacnetProtocolTests
    {
        /// <summary>
        /// The ObjectID is computed from type and instance by the helper under test, so the
        /// object's fields agree with each other. LutIndex is -1 unless given.
        /// </summary>
        private static BACNetSrvObject ServerObject(short configId, BacnetType type, int instance, int lutIndex = -1)
        {
            return new BACNetSrvObject
            {
                ConfigID = configId,
                TypeIndex = type,
                BacInstance = instance,
                LutIndex = lutIndex,
                ObjectID = JalvirixBACnet.GetObjectID(type, instance)
            };
        }

        [Fact]
        public void ObjectIdentifier_PacksTheTypeAboveTheInstance()
        {
            // The ID is the type shifted left 22 bits plus the instance. MO is 14, so 14 × 4194304
            // + 4194302 = 62914558. The instance 4194302 still fits in the 22 bits below the type,
            // so both parts read back unchanged.
            int objectId = JalvirixBACnet.GetObjectID(BacnetType.MO, 4194302);

            Assert.Equal((14 << 22) + 4194302, objectId);
            Assert.Equal(BacnetType.MO, JalvirixBACnet.GetBACnetTypeFromObjectID(objectId));
            Assert.Equal(4194302, JalvirixBACnet.GetDeviceInstanceFromObjectID(objectId));
        }

        [Fact]
        public void TypeText_RoundTripsAndRejectsTypesNoProtocolUses()
        {
            // The text form is the type number, a colon and a space, then the short name: 19 is
            // MV.
            Assert.Equal("19: MV", JalvirixBACnet.ParseBacTypeString(BacnetType.MV));
            Assert.Equal(BacnetType.MV, JalvirixBACnet.ParseBacType("19: MV"));
            // The parser also takes a dash with no spaces, as "0-AI" shows.
            Assert.Equal(BacnetType.AI, JalvirixBACnet.ParseBacType("0-AI"));
            // ValidTypeFromString accepts "14: MO". For "6: Calendar" it returns false and leaves
            // the output null.
            Assert.True(JalvirixBACnet.ValidTypeFromString("14: MO", out BacnetType? output));
            Assert.Equal(BacnetType.MO, output);
            Assert.False(JalvirixBACnet.ValidTypeFromString("6: Calendar", out BacnetType? calendar));
            Assert.Null(calendar);
            // GetEnum maps the number 19 to MV. The numbers 7 and 99 and an unknown name all give
            // UNKNOWN without throwing, so a caller must test for UNKNOWN.
            Assert.Equal(BacnetType.MV, BacnetTypeEx.GetEnum(19));
            Assert.Equal(BacnetType.UNKNOWN, BacnetTypeEx.GetEnum(7));
            Assert.Equal(BacnetType.UNKNOWN, BacnetTypeEx.GetEnum(99));
            Assert.Equal(BacnetType.UNKNOWN, BacnetTypeEx.GetEnum("XX"));
        }

        [Fact]
        public void UnitsText_ReadsTheFullTextABareNumberAndNoUnits()
        {
            // The number in brackets at the end of the full text is the index: 62.
            Assert.Equal(62, JalvirixBACnet.GetUnitsFromFullString("degree Celsius (62)").Index);
            // A bare number is read as the index and gives the same description as looking index
            // 64 up directly.
            Assert.Equal(JalvirixBACnet.GetUnitsDescriptionFromIndex(64), JalvirixBACnet.GetUnitsFromFullString("64").Description);
            // "-" means no units and gives index -1.
            Assert.Equal(-1, JalvirixBACnet.GetUnitsFromFullString("-").Index);
            // A number not in the table and a text with no number both give the description
            // "unknown".
            Assert.Equal("unknown", JalvirixBACnet.GetUnitsFromFullString("furlongs (999)").Description);
            Assert.Equal("unknown", JalvirixBACnet.GetUnitsFromFullString("no number").Description);
        }

        [Fact]
        public void NextInstance_IsTakenOnlyBySameTypeObjects()
        {
            // Two AV objects hold instances 0 and 1, and a BV holds 2.
            var objects = new List<BACNetSrvObject> { ServerObject(0, BacnetType.AV, 0), ServerObject(1, BacnetType.AV, 1), ServerObject(2, BacnetType.BV, 2) };

            // For AV the next free instance is 2, whether the search starts from -1 or from 1. The
            // BV on instance 2 does not block it, because only same-type objects count.
            Assert.Equal(2, JalvirixBACnet.GetNextBACInstance(-1, BacnetType.AV, objects));
            Assert.Equal(2, JalvirixBACnet.GetNextBACInstance(1, BacnetType.AV, objects));
            // For BV, instance 0 is free: the AV objects that use it are of another type.
            Assert.Equal(0, JalvirixBACnet.GetNextBACInstance(-1, BacnetType.BV, objects));
        }

        [Fact]
        public void StateTableRenumbering_MovesEachObjectOnceAndOnlyObjectsOfThatKind()
        {
            // Two BV objects on state tables 1 and 2, and an MV on table 1.
            var objects = new List<BACNetSrvObject> { ServerObject(0, BacnetType.BV, 0, 1), ServerObject(1, BacnetType.BV, 1, 2), ServerObject(2, BacnetType.MV, 0, 1) };
            var moved = new List<int>();

            // Table 1 is moved to 2, then table 2 to 3, with the same moved list passed to both
            // calls. The first BV, now on 2, is not moved again by the second call, which moves
            // only the second BV to 3. The MV keeps 1 with these flag arguments, giving 2, 3, 1.
            JalvirixBACnet.UpdateStateIndexObject(1, 2, objects, moved, true, false);
            JalvirixBACnet.UpdateStateIndexObject(2, 3, objects, moved, true, false);

            Assert.Equal(new[] { 2, 3, 1 }, objects.Select(x => x.LutIndex).ToArray());
        }

        [Fact]
        public void EqualStateTextTable_IsFoundAtItsPosition()
        {
            // Two state tables, one of two texts and one of three.
            var tables = new List<MultiStatesConfigObject>
            {
                JalvirixBACnet.CreateMxStateText(0, 2, new[] { "Off", "On" }),
                JalvirixBACnet.CreateMxStateText(1, 3, new[] { "Low", "Mid", "High" })
            };

            // A table with another first argument (7) but the same three texts is found at
            // position 1, so that argument does not stop the match.
            Assert.True(JalvirixBACnet.LUTContained(JalvirixBACnet.CreateMxStateText(7, 3, new[] { "Low", "Mid", "High" }), tables, out int index));
            Assert.Equal(1, index);
            // A single differing text, Max in place of High, is enough to miss.
            Assert.False(JalvirixBACnet.LUTContained(JalvirixBACnet.CreateMxStateText(7, 3, new[] { "Low", "Mid", "Max" }), tables, out index));
        }

        [Fact]
        public void SignalViewerLine_CarriesTheIdentifierAndRefusesValuesTheTypeCannotTake()
        {
            BACNetSrvObject binaryOutput = ServerObject(0, BacnetType.BO, 3);
            BACNetSrvObject multistate = ServerObject(1, BacnetType.MV, 0);
            // The multistate object takes three states.
            multistate.StatesCount = 3;

            // The line is the object ID in eight hex digits, then "=", the value, ";" and the last
            // argument. BO is type 4 here, so 4 << 22 is 0x01000000, and instance 3 gives
            // 01000003.
            Assert.Equal("01000003=1;8", JalvirixBACnet.CreateSignalViewerLineNoPrefix(binaryOutput, "1", "8"));
            // A binary object takes 1 but not 2. A value the type cannot take gives an empty line,
            // not an exception.
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(binaryOutput, "2", "8"));
            // The three-state object refuses 4, which is above its state count, and 0 as well.
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(multistate, "4", ""));
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(multistate, "0", ""));
        }

        [Fact]
        public void BdtTable_ReadsEachRowAndAnAllZeroRowAsDisabled()
        {
            // Twenty bytes make two rows of ten. Each row holds the IP in 4 bytes, the port in 2
            // bytes with the most significant first, and the mask in 4; the second row stays all
            // zero. The port is 0xBA × 256 + 0xC0 = 47616 + 192 = 47808.
            byte[] raw = new byte[20];
            new byte[] { 192, 168, 1, 10, 0xBA, 0xC0, 255, 255, 255, 0 }.CopyTo(raw, 0);

            List<BacBDTObject> table = JalvirixBACnet.ExtractBDTInfoFromXBL(raw);

            // Twenty bytes give two rows.
            Assert.Equal(2, table.Count);
            Assert.True(table[0].Enabled);
            Assert.Equal("192.168.1.10", table[0].Ip);
            Assert.Equal("47808", table[0].Port);
            Assert.Equal("255.255.255.0", table[0].Mask);
            // The zero row is still listed, marked as disabled.
            Assert.False(table[1].Enabled);
        }

        /// <summary>
        /// A schedule in its project-file form, read by its XML constructor.
        /// </summary>
        [Fact]
        public void Schedule_ReadsItsWeekExceptionsAndObjectsFromTheProjectFile()
        {
            var xml = new XmlDocument();
            // BACInstance 4 gives the schedule's object ID checked below. The week holds only a
            // Monday entry, 8:00 to 12:30 at 21.5, plus one exception and one referenced object
            // ID.
            xml.LoadXml(
                "<BACnetSchedulerObject><Name>Offices</Name><BACInstance>4</BACInstance><ObjectType>0</ObjectType><Priority>16</Priority>" +
                "<DefaultValue>1.5</DefaultValue><EffectiveDateFrom>1/1/2024/1</EffectiveDateFrom><EffectiveDateTo>31/12/2024/2</EffectiveDateTo>" +
                "<WeeklyScheduler><Monday><TimeValue StartHour='8' StartMinute='0' FinishHour='12' FinishMinute='30' HasEndTime='True' Value='21.5'/></Monday></WeeklyScheduler>" +
                "<Exceptions><Exception><Name>Holiday</Name><Id>0</Id><Type>0</Type><Date>25/12/2024/3</Date><DateFrom>1/1/2024/1</DateFrom>" +
                "<DateTo>1/1/2024/1</DateTo><WeekDay>255</WeekDay><WeekMonth>255</WeekMonth><Month>255</Month><CalendarID>-1</CalendarID><Priority>16</Priority>" +
                "<TimeValues><TimeValue StartHour='0' StartMinute='0' FinishHour='23' FinishMinute='59' HasEndTime='False' Value='0'/></TimeValues></Exception></Exceptions>" +
                "<ObjIds><Id>8388609</Id></ObjIds></BACnetSchedulerObject>");

            var schedule = new BacSchedule(xml.DocumentElement);

            Assert.Equal(JalvirixBACnet.GetObjectID(BacnetType.SCH, 4), schedule.ObjectID);
            // All seven days are present though only Monday is written. Index 0 holds Monday's
            // entry, and index 6, a day with nothing written, is empty.
            Assert.Equal(7, schedule.WeekSchedule.WeekTimeValues.Count);
            Assert.Equal(21.5f, schedule.WeekSchedule.WeekTimeValues[0][0].Value);
            Assert.Equal(30, schedule.WeekSchedule.WeekTimeValues[0][0].FinishMinute);
            Assert.Empty(schedule.WeekSchedule.WeekTimeValues[6]);
            // The exception's Date 25/12/2024 is read day first, so Day is 25.
            Assert.Equal(25, schedule.ExceptionEventList[0].SingleDate.Day);
            // HasEndTime False is kept as false, even though a finish time of 23:59 is given.
            Assert.False(schedule.ExceptionEventList[0].TimeValues[0].HasEndTime);
            Assert.Equal(new[] { 8388609 }, schedule.ObjIds);
        }

        [Fact]
        public void NotificationClass_ReadsItsPrioritiesAndRecipients()
        {
            var xml = new XmlDocument();
            xml.LoadXml(
                "<NotificationClassObject><Name>Alarms</Name><ConfigID>0</ConfigID><BACInstance>3</BACInstance><PriorityOffNormal>10</PriorityOffNormal>" +
                "<PriorityFault>20</PriorityFault><PriorityNormal>30</PriorityNormal><AckRequired>5</AckRequired><Destinations><BACnetDestinationObject>" +
                "<Name>BMS</Name><ValidDays>127</ValidDays><Transitions>7</Transitions><FromTime>01/01/2024 00:00:00</FromTime><ToTime>01/01/2024 23:59:59</ToTime>" +
                "<RecipientID>0</RecipientID><ProcID>1</ProcID><IssueConfNotifications>False</IssueConfNotifications><RecipientIsAddress>0</RecipientIsAddress>" +
                "<RecipientInstance>100</RecipientInstance><RecipientNetwork>0</RecipientNetwork></BACnetDestinationObject></Destinations></NotificationClassObject>");

            var notificationClass = new NotificationClassObject(xml.DocumentElement);

            // BACInstance 3 gives the notification class's object ID.
            Assert.Equal(JalvirixBACnet.GetObjectID(BacnetType.NC, 3), notificationClass.ObjectId);
            // Priorities are read in the order off-normal, fault, normal: 10, 20, 30.
            Assert.Equal(new[] { 10, 20, 30 }, notificationClass.Priority);
            Assert.Equal(5, notificationClass.AckRequired);
            // The one destination keeps its recipient instance, 100.
            Assert.Equal(100, notificationClass.BacDestinationArray.Single().RecipientInstance);

            // The gateway's block: priorities, acknowledgement, one recipient; its MAC length at
            // byte 22 of the recipient, then the MAC: IP 192.168.1.20, port 47808 (0xBAC0).
            byte[] recipient = new byte[31];
            recipient[4] = 127;
            // Byte 15 of the recipient holds its recipient type, here an IP address.
            recipient[15] = (byte)BacRecipientType.ADDRESS_IP;
            // The device's object ID, type DEV and instance 100, fills bytes 16 to 19 with the
            // most significant byte first.
            byte[] deviceId = BitConverter.GetBytes(JalvirixBACnet.GetObjectID(BacnetType.DEV, 100));
            Array.Reverse(deviceId);
            Buffer.BlockCopy(deviceId, 0, recipient, 16, 4);
            recipient[22] = 6;
            Buffer.BlockCopy(new byte[] { 192, 168, 1, 20, 0xBA, 0xC0 }, 0, recipient, 23, 6);
            // UpdateFromXBL is private. The five leading bytes repeat the values read from the
            // XML, so only the recipient differs. It replaces the XML destination, as Single below
            // requires.
            typeof(NotificationClassObject).GetMethod("UpdateFromXBL", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(notificationClass, new object[] { new byte[] { 10, 20, 30, 5, 1 }.Concat(recipient).ToArray() });
            BacNetDestination read = notificationClass.BacDestinationArray.Single();
            Assert.Equal("192.168.1.20", read.RecipientAddressIP);
            // The port is the last two MAC bytes with the most significant first: 0xBAC0 is 47808.
            Assert.Equal(47808, read.RecipientAddressPort);
        }

        [Fact]
        public void WeekNDay_CountsWeeksInSevenDayBlocksFromTheFirst()
        {
            // May 2024 starts on a Wednesday; BACnet's week 1 is days 1-7, week 2 days 8-14.
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 5 }, new[] { 1, 3, 7, 8, 14, 29 }.Select(d => frmSchedulers.GetWeekOfMonth(new DateTime(2024, 5, d))));

            // Of May's Mondays (6, 13, 20, 27) week 1 takes only the 6th and week 6, the last 7
            // days, only the 27th.
            var match = typeof(frmSchedulers).GetMethod("WeekNDayMatch", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // GetUninitializedObject makes the form without running its constructor, so no window
            // is made. The private WeekNDayMatch is then called on it by reflection.
            object form = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmSchedulers));
            // For each Monday in May the date goes in with the week as the third argument. The
            // other two arguments stay the same for all four Mondays.
            Func<int, int[]> mondays = week => new[] { 6, 13, 20, 27 }.Where(d => (bool)match.Invoke(form, new object[] { new DateTime(2024, 5, d), 255, week, 1 })).ToArray();
            Assert.Equal(new[] { 6 }, mondays(1));
            Assert.Equal(new[] { 27 }, mondays(6));
        }

        [Fact]
        public void DateRange_TakesEachDayOfARangeOverAMonthEnd()
        {
            // An exception, and a calendar entry, from 28 January to 3 February 2024 take the days
            // from the 28th to the 3rd, the 31st and the 1st too, and not the 27th nor the 4th.
            var from = new BacnetDateEntry(new DateTime(2024, 1, 28));
            var to = new BacnetDateEntry(new DateTime(2024, 2, 3));
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Again a form without its constructor. _calendars, the list CalendarIDMatch reads, is
            // set by reflection.
            object form = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmSchedulers));
            // One calendar at list position 0, which is the one looked up as 0 below. It has one
            // entry of type 1 over the same range as the exception.
            typeof(frmSchedulers).GetField("_calendars", flags).SetValue(form, new List<BACCalendar> { new BACCalendar { CalEntries = new List<CalendarEntry> { new CalendarEntry { Type = 1, DateFrom = from, DateTo = to } } } });
            // Days are counted from 1 January: 27, 28 and 31 are those January days, 32 is 1
            // February, 34 is 3 February and 35 is 4 February.
            DateTime[] days = new[] { 27, 28, 31, 32, 34, 35 }.Select(d => new DateTime(2024, 1, 1).AddDays(d - 1)).ToArray();
            var taken = new[] { false, true, true, true, true, false };
            Assert.Equal(taken, days.Select(d => (bool)typeof(frmSchedulers).GetMethod("DateTimeRangeMatch", flags).Invoke(form, new object[] { d, from, to })));
            // The calendar entry must take the same days as the exception's range.
            Assert.Equal(taken, days.Select(d => (bool)typeof(frmSchedulers).GetMethod("CalendarIDMatch", flags).Invoke(form, new object[] { d, 0 })));
        }

        [Fact]
        public void NotificationClassConfig_CopyKeepsItsOwnAlarmAndFaultValues()
        {
            var original = new NotificationClassConfig { AlarmValues = new List<int> { 1, 2 }, FaultValues = new List<int> { 3 } };
            // Adding to the copy and clearing the original's faults must each touch only one list,
            // so the copy must hold lists of its own rather than the original's.
            var copy = new NotificationClassConfig(original);
            copy.AlarmValues.Add(4);
            original.FaultValues.Clear();

            Assert.Equal(new[] { 1, 2 }, original.AlarmValues);
            Assert.Equal(new[] { 1, 2, 4 }, copy.AlarmValues);
            Assert.Equal(new[] { 3 }, copy.FaultValues);
        }
    }

    /// <summary>
    /// What the tests of the project types share: a project made as the program makes it, holding
    /// the settings a project template gives; its configuration forms shown as the main window
    /// shows them; the project saved and read back; the program's dialogs answered.
    /// </summary>
    public static class ProjectJobs
    {
        /// <summary>
        /// A member the program keeps to itself, such as a form's controls or the typed mInternal
        /// and mExternal each project type holds beside its base class's.
        /// </summary>
        public static object Member(object owner, string name)
        {
            // DeclaredOnly, together with the walk up BaseType, finds private members of base
            // classes too, which a lookup on the derived type alone does not return. At each level
            // a property is tried before a field, and the most derived declaration wins, so a
            // subclass's typed mInternal hides the base class's.
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, flags);
                if (property != null)
                    return property.GetValue(owner);
                var field = t.GetField(name, flags);
                if (field != null)
                    return field.GetValue(owner);
            }
            // Returns null when no type in the chain declares the name, the same result as a
            // member that holds null.
            return null;
        }

        /// <summary>
        /// Builds a default project of the two named protocols on the platform through the parser.
        /// It then gives the header, network and security settings fixed values and fills the
        /// protocol settings that each protocol type found needs.
        /// </summary>
        public static IntesisProject Create(string internalName, string externalName, PlatformGw platform)
        {
            // The parser's error is discarded; if no project comes back, setting ConfigIP below
            // throws.
            IntesisProject project = new ProjectParser().InitializeDefaultproject(internalName, externalName, out _, platform, true);
            project.ConfigIP = "127.0.0.1";
            project.ConfigNetMask = "255.0.0.0";
            project.ConfigGateway = "127.0.0.1";
            project.ConfigDns = "";
            project.ConfigDns2 = "";
            project.ConfigPwd = "admin";
            project.ConfigName = "Test";
            project.ConnectionDevice = "";
            project.ProjectDescription = "Test";
            project.HeaderDescription = "Test";
            project.HeaderTimestamp = "-";
            project.HeaderVersion = new Version(0, 0, 0, 0);
            project.CreationVersion = new Version(0, 0, 0, 0);
            project.HeaderCompVersion = new Version(1, 0, 0, 0);
            project.UsbConfig = new UsbConfig();
            project.TimeConfig = new TimeConfiguration();
            project.SecurityConfig = new SecurityConfig();
            project.CertificatesConfig = new CertUpdateConfig();
            // Each event the project raises toward the main window gets an empty handler, so
            // raising it needs no window.
            project.UpdateSignalsGridView += (s, e) => { };
            project.UpdateThisSignalGridView += (s, e) => { };
            project.UpdateNeedSave += (s, e) => { };
            project.StopUpdateSignalsGridView += (s, e) => { };
            project.AutoEnumColMainHandler += (s, e) => { };

            // The typed protocol members are read by name beside the base class's; each branch
            // below fills one protocol type found there.
            object internalProtocol = Member(project, "mInternal"), externalProtocol = Member(project, "mExternal");
            if (internalProtocol is InternalBacNet server)
            {
                server.DeviceName = "Gateway"; server.Media = true; server.Password = "admin"; server.DeviceInstance = 1;
                server.UdpPort = 47808; server.BbmdIP = "1.1.1.1"; server.RegistrationTTL = 300; server.MaxMasters = 127;
                server.MaxInfoFrames = 1; server.MacAddress = 1; server.PfmTimeout = 60; server.TpTimeout = 60;
            }
            if (internalProtocol is InternalBacNetRouter router)
            {
                // Media is a non-public property of the router, so it is set by reflection.
                router.GetType().GetProperty("Media", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(router, true);
                router.DeviceName = "Router"; router.Password = "admin"; router.DevInstance = 1; router.UdpPort = 47808;
                router.MaxMasters = 127; router.MaxInfoFrames = 1; router.MacAddress = 1; router.IpNetNumber = 1; router.MstpNetNumber = 2;
            }
            if (internalProtocol is QuameTix.Protocols.MB.Internal.InternalMbs slave)
                slave.SetDefaultParams();
            if (externalProtocol is QuameTix.Protocols.MB.External.ExternalMbm master)
            {
                // Two RTU nodes, each at 9600 baud with 8 data bits and 1 stop bit.
                master.RtuNodes = new List<QuameTix.Protocols.MB.MbmRtuNode> { new QuameTix.Protocols.MB.MbmRtuNode(), new QuameTix.Protocols.MB.MbmRtuNode() };
                foreach (var node in master.RtuNodes) { node.BaudRate = 9600; node.DataBits = 8; node.StopBits = 1; }
            }
            if (externalProtocol is QuameTix.Protocols.MBUS.External.ExternalMbus mbus)
            {
                mbus.Baudrate = 2400; mbus.ReadOnStart = true; mbus.ContinousPoll = true; mbus.TimePolling = 60;
                // Both timeout lists get the same six values.
                mbus.TimeoutsNKE = new List<int> { 10500, 5500, 3000, 1500, 1000, 500 };
                mbus.TimeoutsUD1 = new List<int> { 10500, 5500, 3000, 1500, 1000, 500 };
                mbus.ScanConfig = new QuameTix.Protocols.MBUS.MBUSConfigScan();
            }
            if (externalProtocol is QuameTix.Protocols.LON.External.ExternalLon lon)
            {
                lon.LenghtDomain = 1; lon.Domain = new byte[] { 0x11 }; lon.Subnet = 1; lon.LonNode = 1; lon.PollPeriod = 60;
                // The SNVT table comes from the protocol's own builder.
                lon.SnvtCollection = QuameTix.Protocols.LON.IntesisLon.PopulateSNVTTable();
            }
            if (externalProtocol is QuameTix.Protocols.PRT.External.ExternalPrt prt)
            {
                prt.HicpEnabled = true; prt.FtpEnabled = true; prt.AutomaticIOSizes = true; prt.DataSizeTo = 500; prt.DataSizeFrom = 500;
            }
            if (externalProtocol is QuameTix.Protocols.BAC.External.ExternalBacNet client)
            {
                client.DevName = "Client"; client.Password = "admin"; client.DevInstance = 2; client.MaxMasters = 127;
                client.MaxInfoFrames = 1; client.MacAddress = 1; client.PfmTimeout = 60; client.TpTimeout = 60;
                // udpPort, bbmdIP and registrationTTL are private fields of the client, written by
                // reflection with the exact types they hold: ushort, string and short.
                // FieldInfo.SetValue does not convert a boxed int.
                foreach (var field in new[] { ("udpPort", (object)(ushort)47808), ("bbmdIP", "1.1.1.1"), ("registrationTTL", (short)300) })
                    typeof(QuameTix.Protocols.BAC.External.ExternalBacNet).GetField(field.Item1, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(client, field.Item2);
            }
            return project;
        }

        /// <summary>
        /// A new project as the wizard makes it: the template file of the templates folder beside
        /// the program, opened by the parser (as frmMain does) for the chosen platform.
        /// </summary>
        public static IntesisProject FromTemplate(string template, PlatformGw platform)
        {
            // CodeBase gives the assembly's location as a URI, and LocalPath turns it into a file
            // path; the templates folder is looked up beside it.
            string folder = Path.GetDirectoryName(new Uri(typeof(IntesisProject).Assembly.CodeBase).LocalPath);
            var parser = new ProjectParser();
            // The file name is the template name followed by -Template.tmpl. A missing or
            // unreadable template fails here with the parser's error.
            Assert.True(parser.InitializeProject(Path.Combine(folder, "templates", template + "-Template.tmpl"), out ProjectError error, false, platform), error.ToString());
            IntesisProject project = parser.Project;
            // Only the IP is set; every other field keeps the template's value.
            project.ConfigIP = "127.0.0.1";
            project.UpdateSignalsGridView += (s, e) => { };
            project.UpdateThisSignalGridView += (s, e) => { };
            project.UpdateNeedSave += (s, e) => { };
            project.StopUpdateSignalsGridView += (s, e) => { };
            project.AutoEnumColMainHandler += (s, e) => { };
            return project;
        }

        /// <summary>
        /// The internal and external configuration forms in a window, filled from the project and
        /// wired to a (not connected) gateway link, as the main window's Configuration tab has them
        /// (the window shows once they are filled, as the tab is opened after the project loads).
        /// </summary>
        public static Form ShowForms(IntesisProject project, out Form internalForm, out Form externalForm)
        {
            var host = new Form { Width = 1400, Height = 900 };
            var internalPanel = new Panel { Dock = DockStyle.Left, Width = 600 };
            var externalPanel = new Panel { Dock = DockStyle.Fill };
            // The Fill panel is added first because Windows Forms docks the last-added control
            // first. The Left panel then takes its 600 pixels and the Fill panel takes the rest.
            host.Controls.Add(externalPanel);
            host.Controls.Add(internalPanel);
            internalForm = project.LoadInternalForm();
            internalPanel.Controls.Add(internalForm);
            internalForm.Show();
            externalForm = project.LoadExternalForm();
            // When LoadExternalForm gives null, every external step below is skipped.
            if (externalForm != null)
            {
                externalPanel.Controls.Add(externalForm);
                externalForm.Show();
            }
            // One link object is handed to both forms.
            var link = new V6CommObject();
            project.InitializeInternalComms(link, internalForm);
            project.LoadInternalConfigOptions(internalForm);
            if (externalForm != null)
            {
                project.InitializeExternalComms(link, externalForm, null);
                project.LoadExternalConfigOptions(externalForm);
            }
            // The host is shown only after both forms hold the project's values. Disposing it, as
            // the callers' using blocks do, disposes the panels and forms inside.
            host.Show();
            return host;
        }

        /// <summary>
        /// The signals grid as the main window builds it, with each row filled by the project.
        /// </summary>
        public static DataGridView Grid(IntesisProject project)
        {
            var grid = new DataGridView();
            // Internal columns come first, then external ones, then the specific ones only when
            // conversions are enabled. The rows the project makes are added after all the columns.
            foreach (DataGridViewColumn column in project.GetInternalColumnHeaders().Concat(project.GetExternalColumnHeaders()))
                grid.Columns.Add(column);
            if (project.ConversionsEnabled())
                grid.Columns.AddRange(project.GetSpecificColumnHeaders().ToArray());
            // A project that cannot fill the grid fails the test with its error text.
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
            grid.Rows.AddRange(rows.ToArray());
            return grid;
        }

        /// <summary>A cell of the signals grid edited as the main window takes the edit.</summary>
        public static void Edit(IntesisProject project, DataGridView grid, int row, string header, object value)
        {
            // The column is found by its header text; First throws if no column has that header.
            int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;
            // ValidateCell runs before the value is written, as the grid's validation would. A
            // refusal fails the test with the project's message.
            Assert.True(project.ValidateCell(column, row, value, out string message), message);
            grid.Rows[row].Cells[column].Value = value;
            bool correct = true;
            // CheckThisRow gets the edited column and may clear correct; only a non-null result is
            // required here.
            Assert.NotNull(project.CheckThisRow(grid.Rows[row], ref correct, column));
            // Cell 0 holds a number one above the index UpdateObjectsFromRowInfo takes: the row
            // numbered 1 updates object 0.
            project.UpdateObjectsFromRowInfo(grid.Rows[row], Convert.ToInt32(grid.Rows[row].Cells[0].Value) - 1);
        }

        public static object Press(Form form, string button)
        {
            // The handler is found by the name button plus _Click. GetMethod gives null when there
            // is none, and Invoke then throws NullReferenceException; an exception inside the
            // handler arrives wrapped in TargetInvocationException.
            var click = form.GetType().GetMethod(button + "_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The sender is null, so a handler that reads its sender gets nothing.
            return click.Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs the form's handler of a control's event, as the control raises it.</summary>
        public static void Raise(Form form, string handler, object control, EventArgs e)
        {
            // The handler gets the control as sender along with the given event arguments, as the
            // control would pass them.
            form.GetType().GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new[] { control, e });
        }

        /// <summary>Raises the control's own Validated event, so the handlers its form wired to it run.</summary>
        public static void Validated(Control control)
        {
            // OnValidated is the protected method that raises Validated; calling it runs the
            // handlers without any focus change.
            typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Saves the project as the main window does and opens the file again.</summary>
        public static IntesisProject SaveAndParse(IntesisProject project)
        {
            project.InternalColumns = new List<XmlColumn>();
            project.ExternalColumns = new List<XmlColumn>();
            project.ExtraColumns = new List<XmlColumn>();
            var document = new XmlDocument();
            Assert.True(project.SaveConfiguration("test.ibmaps", ref document));
            // GetTempFileName creates an empty file that Save overwrites; finally deletes it
            // whether parsing succeeds or fails.
            string path = Path.GetTempFileName();
            try
            {
                document.Save(path);
                var parser = new ProjectParser();
                Assert.True(parser.InitializeProject(path, out ProjectError error, false), error.ToString());
                // The return value is taken before finally deletes the file.
                return parser.Project;
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>The blocks of an XBL image after its header (which holds the time it was made).</summary>
        public static List<string> Blocks(byte[] xbl)
        {
            Assert.NotNull(xbl);
            // Skip(1) drops the header block. Each other block is generated on its own and written
            // as hyphenated hex by BitConverter.ToString, so two images compare block by block and
            // any difference shows as readable text.
            return XBLParser.ExtractXBLInformation(xbl).Skip(1).Select(block =>
            {
                XBLParser.generate(new List<XblElement> { block }, out byte[] bytes, out _);
                return BitConverter.ToString(bytes);
            }).ToList();
        }

        /// <summary>
        /// Makes a bare main window the program's main window, the owner its dialogs take: the
        /// real one reads the entry assembly, which a test host lacks, so only its base form's
        /// constructor runs. Disposing it puts back the earlier owner and the thread's context,
        /// which that constructor replaces.
        /// </summary>
        public static IDisposable BareMainWindow()
        {
            System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
            // Program.mainForm is a private static field, read and written by reflection.
            var mainForm = typeof(frmMain).Assembly.GetType("QuameTix.Program").GetField("mainForm", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            object owner = mainForm.GetValue(null);
            // GetUninitializedObject allocates a frmMain without running any constructor. Only its
            // base type's parameterless constructor is then invoked on it, so the object works as
            // a plain Form.
            var main = (Form)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmMain));
            typeof(frmMain).BaseType.GetConstructor(Type.EmptyTypes).Invoke(main, null);
            mainForm.SetValue(null, main);
            // Disposing the result puts the earlier owner back, disposes the bare window and then
            // restores the saved context.
            return new Restoring(() =>
            {
                mainForm.SetValue(null, owner);
                main.Dispose();
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            });
        }

        /// <summary>
        /// Wraps an action as IDisposable so a using block runs it on leaving. Each call of Dispose
        /// runs the action again.
        /// </summary>
        private sealed class Restoring : IDisposable
        {
            private readonly Action restore;
            public Restoring(Action restore) { this.restore = restore; }
            public void Dispose() { restore(); }
        }

        /// <summary>
        /// Answers the program's file dialog with the given file, as the user does, and closes any
        /// other dialog (such as the message telling the file was written).
        /// </summary>
        public static Timer AnswerDialogs(string path)
        {
            // A Windows Forms timer ticks on the UI thread through the message loop, which a modal
            // dialog keeps running, so ticks still arrive while the dialog waits.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the open modal forms first, since closing a dialog changes
                // Application.OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // A file dialog is recognized by an editable combo box for the name and a Save
                    // or Open button. The & is removed from the button text because it marks the
                    // mnemonic letter.
                    ComboBox name = Controls(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    Button save = Controls(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
                    if (name != null && save != null && path != null)
                    {
                        name.Text = path;
                        // path is cleared once used, so the file goes to one dialog only and any
                        // later dialog is closed.
                        path = null;
                        save.PerformClick();
                    }
                    else
                    {
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            // The caller gets the running timer and must stop and dispose it.
            return timer;
        }

        private static IEnumerable<Control> Controls(Control control)
        {
            // Yields the control first, then all its descendants, depth first.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));
        }
    }

    /// <summary>
    /// Tests that show forms in a window run alone: Mono's Windows Forms can crash the test run
    /// when windows are made on several threads at once.
    /// </summary>
    [CollectionDefinition("Forms shown in a window", DisableParallelization = true)]
    public class ShownFormsCollection
    {
    }

    /// <summary>
    /// Each test builds a BACnet project through the parser or from a template and shows or drives
    /// its forms. It then checks the project after a save and parse, or the XBL the project makes.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class BacnetProjectTests
    {
        [Theory]
        [InlineData("BACnet Server", "Modbus Master", PlatformGw.KTS)]
        [InlineData("BACnet Server", "Modbus Master", PlatformGw.KTS_RT)]
        [InlineData("BACnet Server", "M-Bus", PlatformGw.KTS)]
        [InlineData("BACnet Server", "PROFINET", PlatformGw.KTS)]
        [InlineData("BACnet Server", "EtherNet/IP", PlatformGw.KTS)]
        [InlineData("BACnet Server", "LON", PlatformGw.KTS)]
        [InlineData("BACnet Router", "", PlatformGw.KTS)]
        public void ServerProject_ShownInItsForms_IsSavedAndReadBackToTheSameXbl(string internalName, string externalName, PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.Create(internalName, externalName, platform);
            // The XBL is made while the forms are shown and filled, as the main window has them.
            using (ProjectJobs.ShowForms(project, out _, out _))
            {
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

                // After a save and parse the project must be the same type and make the same XBL
                // blocks after the header.
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);

                Assert.IsType(project.GetType(), parsed);
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }

        /// <summary>
        /// Opens a dialog from the project's BACnet server form, as its button does, and hands the
        /// dialog to step on each tick of a timer until step returns true. A step that throws
        /// closes the dialog, and the test fails with what it threw.
        /// </summary>
        private static void DriveDialog<TDialog>(IntesisProject project, string button, Func<Form, bool> step) where TDialog : Form
        {
            // The calendar's redraw switches call the user32 stand-in. The dialog is owned by the
            // main window, which a test host cannot build: a bare one.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RootTests).TypeHandle);
            // These are disposed in reverse order: the timer first, then the host of the forms,
            // and last the bare main window, whose owner and context are put back.
            using (ProjectJobs.BareMainWindow())
            using (ProjectJobs.ShowForms(project, out Form internalForm, out _))
            using (var timer = new Timer { Interval = 300 })
            {
                bool done = false;
                Exception failure = null;
                // Each tick looks for the first open dialog of type TDialog. Until one opens
                // nothing happens, and once done is set the step is not called again.
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault();
                    try
                    {
                        if (dialog != null && !done)
                            done = step(dialog);
                    }
                    catch (Exception thrown)
                    {
                        failure = thrown;
                        done = true;
                        // Closing the dialog lets the button's handler, which waits while the
                        // dialog is open, return.
                        dialog.Close();
                    }
                };
                timer.Start();
                // The button's handler runs on this thread and the timer's ticks run during it;
                // Press returns once the dialog is closed.
                ProjectJobs.Press(internalForm, button);
                // A step's exception is kept and checked here, after Press returns, so it fails
                // this test with what was thrown.
                Assert.Null(failure);
            }
        }

        /// <summary>
        /// BACnet - M-Bus, Schedulers: Add scheduler, a time value for today on the "Week sched
        /// time values" tab, then the "Week scheduler" tab, whose calendar a thread of its own
        /// loads: it shows the entry, and Save hands the schedule to the saved project.
        /// </summary>
        [Fact]
        public void BacnetMbus_WeekScheduler_ShowsTheEntryAndTheProjectSavesIt()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE);
            // DayOfWeek counts from Sunday as 0; adding 6 and taking the remainder by 7 counts
            // from Monday instead. Sunday 0 gives 6, Monday 1 gives 0, and Saturday 6 gives 5.
            int today = ((int)DateTime.Now.DayOfWeek + 6) % 7;
            string calendarShown = null;
            DateTime until = DateTime.MinValue;
            DriveDialog<frmSchedulers>(project, "b_schedulers", dialog =>
            {
                var tabs = (TabControl)ProjectJobs.Member(dialog, "tc_scheduler");
                var calendar = (Calendar)ProjectJobs.Member(dialog, "cal_weekSchedule");
                // The first tick makes the edits and sets a 20-second limit. Later ticks wait for
                // the calendar, which loads on a thread of its own, to show the item.
                if (until == DateTime.MinValue)
                {
                    until = DateTime.Now.AddSeconds(20);
                    ProjectJobs.Press(dialog, "b_addScheduler");
                    // Tab 2 is the "Week sched time values" tab, and tab 4 is the "Week scheduler"
                    // tab.
                    tabs.SelectedIndex = 2;
                    ((ComboBox)ProjectJobs.Member(dialog, "cb_weekSchedDay")).SelectedIndex = today;
                    ProjectJobs.Press(dialog, "b_addWeekTV");
                    tabs.SelectedIndex = 4;
                    return false;
                }
                // Save is pressed and the dialog ends whether the item appeared or time ran out;
                // the assertion below tells which happened.
                if ((calendar.Visible && calendar.Items.Count > 0) || DateTime.Now > until)
                {
                    // Kept as text so a failure shows visibility and count together.
                    calendarShown = calendar.Visible + " " + calendar.Items.Count;
                    ProjectJobs.Press(dialog, "b_save");
                    return true;
                }
                return false;
            });

            // "True 1" means shown, with just the one entry.
            Assert.Equal("True 1", calendarShown);
            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            // Today's list in the saved and parsed project holds the one time value.
            Assert.Single(parsed.Schedules.Single().WeekSchedule.WeekTimeValues[today]);
        }

        /// <summary>
        /// Records the thread of each change made to a calendar's items.
        /// </summary>
        private sealed class ChangingThreads : System.Collections.ObjectModel.Collection<CalendarItem>
        {
            /// <summary>
            /// Access is locked because the changes this class records may come from more than one
            /// thread at once.
            /// </summary>
            public readonly List<int> Threads = new List<int>();

            /// <summary>
            /// Only clears and inserts are recorded; removals and replacements pass through
            /// unrecorded.
            /// </summary>
            protected override void ClearItems()
            {
                lock (Threads) Threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
                base.ClearItems();
            }

            protected override void InsertItem(int index, CalendarItem item)
            {
                lock (Threads) Threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// BACnet - M-Bus, Schedulers: Add scheduler, a time value for today, then the "Week
        /// scheduler" tab, whose calendar a thread of its own loads: the calendar's items are
        /// cleared and added only on the window's thread, where its own events change them too.
        /// </summary>
        [Fact]
        public void BacnetMbus_WeekScheduler_ItsItemsChangeOnlyOnTheWindowsThread()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE);
            var changes = new ChangingThreads();
            // The dialog's window and the timer's ticks belong to this thread.
            int windowThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            DateTime until = DateTime.MinValue;
            DriveDialog<frmSchedulers>(project, "b_schedulers", dialog =>
            {
                var tabs = (TabControl)ProjectJobs.Member(dialog, "tc_scheduler");
                var calendar = (Calendar)ProjectJobs.Member(dialog, "cal_weekSchedule");
                if (until == DateTime.MinValue)
                {
                    until = DateTime.Now.AddSeconds(20);
                    // Collection<T> keeps its list in a private field named items. Putting the
                    // recording collection there makes each clear and insert on calendar.Items
                    // also pass through ChangingThreads.
                    typeof(System.Collections.ObjectModel.Collection<CalendarItem>).GetField("items", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(calendar.Items, changes);
                    ProjectJobs.Press(dialog, "b_addScheduler");
                    tabs.SelectedIndex = 2;
                    ((ComboBox)ProjectJobs.Member(dialog, "cb_weekSchedDay")).SelectedIndex = ((int)DateTime.Now.DayOfWeek + 6) % 7;
                    ProjectJobs.Press(dialog, "b_addWeekTV");
                    tabs.SelectedIndex = 4;
                    return false;
                }
                if ((calendar.Visible && calendar.Items.Count > 0) || DateTime.Now > until)
                {
                    // Cancel closes the dialog without saving; only the threads are checked.
                    ProjectJobs.Press(dialog, "b_cancel");
                    return true;
                }
                return false;
            });

            // Contains makes sure some change was recorded at all, since Assert.All passes on an
            // empty list.
            Assert.Contains(windowThread, changes.Threads);
            Assert.All(changes.Threads, thread => Assert.Equal(windowThread, thread));
        }

        [Fact]
        public void BacnetMbus_MstpTimeouts_AreReadBackAsSaved()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE);
            var server = (InternalBacNet)ProjectJobs.Member(project, "mInternal");
            // The MS/TP timeouts are set straight on the server object, with no form shown.
            server.PfmTimeout = 20;
            server.TpTimeout = 30;
            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            // Both values are read back after a save and parse.
            Assert.Equal(new[] { 20, 30 }, new int[] { parsed.PfmTimeout, parsed.TpTimeout });
        }

        /// <summary>
        /// BACnet - Modbus master, Schedulers: an exception made "Exc week n day" March / 2 /
        /// Wednesday is kept when Add scheduler is pressed before it is written, and changed to
        /// Friday it is kept when another schedule is clicked and then this one again; the other
        /// schedule, removed with an exception edit pending, takes that edit with it; Save hands
        /// the first exception to the saved project as chosen.
        /// </summary>
        [Fact]
        public void BacnetModbus_ExceptionEdit_IsKeptWhenAnotherScheduleIsAddedOrSelected()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBM BACNET-MBM", PlatformGw.RT);
            string shownBack = null;
            DriveDialog<frmSchedulers>(project, "b_schedulers", dialog =>
            {
                var schedules = (ListBox)ProjectJobs.Member(dialog, "lb_schedulers");
                var weekDay = (ComboBox)ProjectJobs.Member(dialog, "cb_weekDay");
                ProjectJobs.Press(dialog, "b_addScheduler");
                // The add-exception handler's name ends in _Click_1, which Press cannot reach
                // because it adds only _Click, so Raise calls it by its full name.
                ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                ((RadioButton)ProjectJobs.Member(dialog, "rb_excWeekNDay")).Checked = true;
                ((ComboBox)ProjectJobs.Member(dialog, "cb_month")).SelectedItem = "March";
                ((ComboBox)ProjectJobs.Member(dialog, "cb_week")).SelectedItem = "2";
                weekDay.SelectedItem = "Wednesday";
                // Add scheduler is pressed while the exception exists only in the controls.
                // Selecting schedule 0 again must show Wednesday.
                ProjectJobs.Press(dialog, "b_addScheduler");
                schedules.SelectedIndex = 0;
                shownBack = weekDay.Text;
                weekDay.SelectedItem = "Friday";
                // Clicking the other schedule and then coming back must keep Friday.
                schedules.SelectedIndex = 1;
                schedules.SelectedIndex = 0;
                shownBack += " " + weekDay.Text;
                // An exception edit pending on a schedule that is removed goes with it.
                schedules.SelectedIndex = 1;
                ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                ((ComboBox)ProjectJobs.Member(dialog, "cb_month")).SelectedItem = "May";
                // Schedule 1 is removed while its May edit is pending; that edit must not reach
                // schedule 0.
                ProjectJobs.Press(dialog, "b_removeScheduler");
                ProjectJobs.Press(dialog, "b_save");
                return true;
            });

            // Both values are shown back as chosen.
            Assert.Equal("Wednesday Friday", shownBack);
            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            BacExceptionEvent exception = parsed.Schedules.Single().ExceptionEventList.Single();
            Assert.Equal(ExceptionType.WEEKNDAYS, exception.Type);
            // March is month 3, the week is 2, and Friday is weekday 5.
            Assert.Equal(new[] { 3, 2, 5 }, new[] { exception.Month, exception.WeekMonth, exception.WeekDay });
        }

        /// <summary>
        /// BACnet - M-Bus, Schedulers: two exceptions added, the first removed, and one more added:
        /// each exception keeps an Id of its own, which the week calendar's items carry to open and
        /// delete it, and Save hands both to the saved project.
        /// </summary>
        [Fact]
        public void BacnetMbus_ExceptionAddedAfterARemoval_TakesAnIdOfItsOwn()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE);
            DriveDialog<frmSchedulers>(project, "b_schedulers", dialog =>
            {
                ProjectJobs.Press(dialog, "b_addScheduler");
                ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                // Two exceptions are added, the first is selected and removed, and then a third is
                // added.
                ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                ((ListBox)ProjectJobs.Member(dialog, "lb_exceptions")).SelectedIndex = 0;
                ProjectJobs.Raise(dialog, "b_removeException_Click_1", null, EventArgs.Empty);
                ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                ProjectJobs.Press(dialog, "b_save");
                return true;
            });

            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            // The exceptions kept are numbered 1 and 2. The last one added takes a number of its
            // own rather than repeating the survivor's 1.
            Assert.Equal(new[] { 1, 2 }, parsed.Schedules.Single().ExceptionEventList.Select(exception => exception.Index));
        }

        /// <summary>
        /// BACnet - M-Bus, Schedulers: a schedule made Binary (another schedule clicked, then this
        /// one again), an exception for today with a time value, then its item on the "Week
        /// scheduler" tab opened by Item settings: the dialog shows the schedule's value type.
        /// </summary>
        [Fact]
        public void BacnetMbus_ExceptionItemSettings_ShowTheSchedulesValueType()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE);
            string shownType = null;
            DateTime until = DateTime.MinValue;
            DriveDialog<frmSchedulers>(project, "b_schedulers", dialog =>
            {
                var calendar = (Calendar)ProjectJobs.Member(dialog, "cal_weekSchedule");
                if (until == DateTime.MinValue)
                {
                    until = DateTime.Now.AddSeconds(20);
                    ProjectJobs.Press(dialog, "b_addScheduler");
                    ((ComboBox)ProjectJobs.Member(dialog, "cb_schType")).SelectedIndex = 1;
                    // Another schedule is added and the first selected again, so the type change
                    // is taken into the first schedule.
                    ProjectJobs.Press(dialog, "b_addScheduler");
                    ((ListBox)ProjectJobs.Member(dialog, "lb_schedulers")).SelectedIndex = 0;
                    ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                    // A time value on the exception gives it an item in the week calendar.
                    ProjectJobs.Press(dialog, "b_addExcTV");
                    ((TabControl)ProjectJobs.Member(dialog, "tc_scheduler")).SelectedIndex = 4;
                    return false;
                }
                if (calendar.Visible && calendar.Items.Count > 0)
                {
                    // The item is selected before Item settings is pressed.
                    calendar.Items[0].Selected = true;
                    // The settings window is read and closed by a timer of its own: a timer does
                    // not tick again while its own tick waits on a modal window.
                    using (var settingsTimer = new Timer { Interval = 300 })
                    {
                        settingsTimer.Tick += (s, e) =>
                        {
                            Form settings = Application.OpenForms.OfType<frmCalItemSettings>().FirstOrDefault();
                            if (settings != null)
                            {
                                shownType = ((Control)ProjectJobs.Member(settings, "l_valueType")).Text;
                                settings.Close();
                            }
                        };
                        settingsTimer.Start();
                        // Press waits while the settings window is open; the inner timer reads it
                        // and closes it.
                        ProjectJobs.Press(dialog, "mi_itemSettings");
                    }
                }
                // Checked on every tick: either the value type was read, or the 20 seconds ran
                // out.
                if (shownType != null || DateTime.Now > until)
                {
                    ProjectJobs.Press(dialog, "b_cancel");
                    return true;
                }
                return false;
            });

            // Binary is shown, the type chosen for the schedule.
            Assert.Equal("Binary", shownType);
        }

        /// <summary>
        /// BACnet - Modbus master, Calendars: an entry named "Xmas" and left by Tab, then the
        /// calendar's name box left, and a second entry made Week n days April / 3 / Monday, then
        /// the name box left, are both kept by Save; a third entry added, then the name box left,
        /// stays selected, so Remove entry takes it and not the first; a second calendar's entry
        /// stays its own.
        /// </summary>
        [Fact]
        public void BacnetModbus_CalendarEntryEdits_AreKeptWhenTheNameBoxIsLeft()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBM BACNET-MBM", PlatformGw.RT);
            DriveDialog<frmCalendars>(project, "b_calendars", dialog =>
            {
                var entryName = (TextBox)ProjectJobs.Member(dialog, "tb_entryName");
                object deviceName = ProjectJobs.Member(dialog, "tb_deviceName");
                ProjectJobs.Press(dialog, "b_addCalendar");
                ProjectJobs.Press(dialog, "b_addEntry");
                entryName.Text = "Xmas";
                // Leave handlers are raised directly, since no focus moves in the test.
                ProjectJobs.Raise(dialog, "tb_entryName_Leave", entryName, EventArgs.Empty);
                // tb_NCName_Leave is raised with the name box tb_deviceName as sender, as leaving
                // that box would.
                ProjectJobs.Raise(dialog, "tb_NCName_Leave", deviceName, EventArgs.Empty);
                ProjectJobs.Press(dialog, "b_addEntry");
                ((RadioButton)ProjectJobs.Member(dialog, "rb_weekNDays")).Checked = true;
                ((ComboBox)ProjectJobs.Member(dialog, "cb_month")).SelectedItem = "April";
                ((ComboBox)ProjectJobs.Member(dialog, "cb_week")).SelectedItem = "3";
                ((ComboBox)ProjectJobs.Member(dialog, "cb_weekDay")).SelectedItem = "Monday";
                ProjectJobs.Raise(dialog, "tb_NCName_Leave", deviceName, EventArgs.Empty);
                // A third entry is added and the name box left. Remove entry must then take that
                // selected entry, not Xmas.
                ProjectJobs.Press(dialog, "b_addEntry");
                ProjectJobs.Raise(dialog, "tb_NCName_Leave", deviceName, EventArgs.Empty);
                ProjectJobs.Press(dialog, "b_removeEntry");
                // A second calendar gets one entry of its own.
                ProjectJobs.Press(dialog, "b_addCalendar");
                ProjectJobs.Press(dialog, "b_addEntry");
                ProjectJobs.Press(dialog, "b_save");
                return true;
            });

            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            List<CalendarEntry> entries = parsed.Calendars[0].CalEntries;
            // Xmas and Entry_1, the second entry's default name, are kept.
            Assert.Equal(new[] { "Xmas", "Entry_1" }, entries.Select(c => c.Description));
            // Type 0 is for Xmas and type 2 for the week n days entry.
            Assert.Equal(new[] { 0, 2 }, entries.Select(c => c.Type));
            // April is month 4, the week is 3, and Monday is weekday 1.
            Assert.Equal(new[] { 4, 3, 1 }, new[] { entries[1].Month, entries[1].WeekMonth, entries[1].DayOfWeek });
            // The second calendar's entry is named Entry_0, counted within its own calendar.
            Assert.Equal("Entry_0", parsed.Calendars[1].CalEntries.Single().Description);
        }

        /// <summary>
        /// BACnet - Modbus master, Notification classes: three classes added, the first removed and
        /// one more added; the new class takes a name no other class has, and Save hands the three
        /// to the saved project.
        /// </summary>
        [Fact]
        public void BacnetModbus_NotificationClassAddedAfterARemoval_TakesAFreeName()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBM BACNET-MBM", PlatformGw.RT);
            DriveDialog<frmNC>(project, "b_notifClass", dialog =>
            {
                ProjectJobs.Press(dialog, "b_Add");
                ProjectJobs.Press(dialog, "b_Add");
                // Three classes are added, the first is selected and removed, and then one more is
                // added.
                ProjectJobs.Press(dialog, "b_Add");
                ((ListBox)ProjectJobs.Member(dialog, "lb_ncList")).SelectedIndex = 0;
                ProjectJobs.Press(dialog, "b_removeNC");
                ProjectJobs.Press(dialog, "b_Add");
                ProjectJobs.Press(dialog, "b_save");
                return true;
            });

            var parsed = (InternalBacNet)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
            Assert.Equal(3, parsed.NcList.Count);
            // The three names all differ: the class added after the removal does not repeat a
            // surviving name.
            Assert.Equal(3, parsed.NcList.Select(c => c.Name).Distinct().Count());
        }

        [Theory]
        [InlineData("IBOX_BAC_MBUS BACNET-MBUS", "Server and BBMD")]
        [InlineData("IBOX_BAC_RTR BACNETROUTER-DUMMY", "Router and BBMD")]
        public void NewProject_BbmdRoleChosenInTheForm_IsSavedWithTheGatewaysOwnTableEntry(string template, string role)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out Form internalForm, out _))
            {
                var roles = (ComboBox)ProjectJobs.Member(internalForm, "cb_networkRole");
                roles.SelectedItem = role;
                // control_Leave is raised with the combo box as sender, so the form takes the
                // chosen role.
                ProjectJobs.Raise(internalForm, "control_Leave", roles, EventArgs.Empty);
                // The form's BDT grid, read before saving for the IP in row 0.
                DataGridView table = (DataGridView)ProjectJobs.Member(internalForm, "dgv_bdt");

                object saved = ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal");
                // After a save and parse the internal protocol is a BBMD. Its first BDT row is
                // enabled, with the IP from the grid's row 0 and the server's UDP port as text.
                Assert.True((bool)ProjectJobs.Member(saved, "IsBBMD"));
                BacBDTObject own = ((List<BacBDTObject>)ProjectJobs.Member(saved, "BdtTable")).First();
                Assert.True(own.Enabled);
                Assert.Equal(table.Rows[0].Cells[1].Value, own.Ip);
                Assert.Equal(ProjectJobs.Member(saved, "UdpPort").ToString(), own.Port);
            }
        }

        [Fact]
        public void KnxBacnetTemplate_OnIp_SavesAnXblInEachRoleAndWithEveryTableRowTicked()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_KNX_BAC KNX-BACNET", PlatformGw.KTS);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var ip = (RadioButton)ProjectJobs.Member(externalForm, "rb_IP");
                // IP is chosen and taken by the form before the roles are tried.
                ip.Checked = true;
                ProjectJobs.Raise(externalForm, "control_Leave", ip, EventArgs.Empty);
                var roles = (ComboBox)ProjectJobs.Member(externalForm, "cb_networkRole");
                // An XBL must be made in each of the three client roles.
                foreach (string role in new[] { "Client", "Client and foreign device", "Client and BBMD" })
                {
                    roles.SelectedItem = role;
                    ProjectJobs.Raise(externalForm, "control_Leave", roles, EventArgs.Empty);
                    Assert.NotNull(JalvirixXBL.GenerateXBLFile(project, null));
                }
                DataGridView table = (DataGridView)ProjectJobs.Member(externalForm, "dgv_bdt");
                // Every BDT row is ticked in cell 0, then the grid's leave handler is raised so
                // the form takes the ticks.
                foreach (DataGridViewRow row in table.Rows)
                    row.Cells[0].Value = true;
                ProjectJobs.Raise(externalForm, "control_Leave", table, EventArgs.Empty);
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(project, null));
            }
        }

        [Fact]
        public void RouterTemplate_UdpPortChangedInTheForm_IsTheOwnTableEntrysPortInTheFileAndTheXbl()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_RTR BACNETROUTER-DUMMY", PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out Form internalForm, out _))
            {
                var roles = (ComboBox)ProjectJobs.Member(internalForm, "cb_networkRole");
                roles.SelectedItem = "Router and BBMD";
                ProjectJobs.Raise(internalForm, "control_Leave", roles, EventArgs.Empty);
                var port = (NumericUpDown)ProjectJobs.Member(internalForm, "nb_udpPort");
                // 47809 is 0xBAC1.
                port.Value = 47809;
                // Validated is raised so the form's handler takes the new value.
                ProjectJobs.Validated(port);
                DataGridView table = (DataGridView)ProjectJobs.Member(internalForm, "dgv_bdt");
                ProjectJobs.Raise(internalForm, "control_Leave", table, EventArgs.Empty);

                // Row 0 of the grid, the gateway's own entry, shows the new port in cell 2.
                Assert.Equal("47809", table.Rows[0].Cells[2].Value.ToString());
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                Assert.Equal("47809", ((List<BacBDTObject>)ProjectJobs.Member(ProjectJobs.Member(parsed, "mInternal"), "BdtTable")).First().Port);
                // BA-C1 is 47809 written most significant byte first. It must appear in the hex of
                // the blocks followed by FF-FF-FF-FF.
                Assert.Contains("-BA-C1-FF-FF-FF-FF-", string.Join("|", ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null))));
            }
        }

        [Fact]
        public void BacnetModbus_DeviceAddedInTheForm_TakesTheSignalsIntoTheCheckAndTheXbl()
        {
            IntesisProject project = ProjectJobs.Create("BACnet Server", "Modbus Master", PlatformGw.KTS);
            var server = (InternalBacNet)ProjectJobs.Member(project, "mInternal");
            var master = (QuameTix.Protocols.MB.External.ExternalMbm)ProjectJobs.Member(project, "mExternal");
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var devices = (TreeView)ProjectJobs.Member(externalForm, "tv_devices");
                // The first port node is selected so the device is added under it.
                devices.SelectedNode = devices.Nodes[0];
                ProjectJobs.Press(externalForm, "b_addRTUDevice");
                devices.Nodes[0].Nodes[0].Checked = true;
                project.CreateNewRow();
                project.CreateNewRow();
                int firstError = -1;
                // The two new signals are not yet placed on a device, so the check must fail.
                Assert.False(project.CheckProject(ref firstError, false, out ErrorCheckProject error, out _, out _, out _));

                // The user places the new signals on the device and switches them on.
                foreach (var signal in master.MbmObjects.Where(x => !x.IsVirtual))
                {
                    signal.DeviceIndex = 0;
                    // ConfigID indexes the server's object list, so each external signal's
                    // matching BACnet object is switched on.
                    server.BacObjects[signal.ConfigID].Active = true;
                }

                firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out error, out string message, out _, out _), message);
                Assert.True(master.RtuNodes[0].ContainedDevices.Single().Enabled);
                // Three objects: the two new rows plus the device's comm error object.
                Assert.Equal(3, server.BacObjects.Count);
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(project, null));
                // The two signals switched on go to the gateway; the comm error object stays off.
                Assert.Equal(2, master.EnabledMbmObjects.Count);
            }
        }

        /// <summary>
        /// A new project from the template, as the wizard opens it: the form reads port B as it
        /// takes a device's name or tick, so the template must hold both ports.
        /// </summary>
        [Fact]
        public void BacnetModbusTemplate_TwoRtuDevicesNamedAndTicked_PassTheCheckAndAreReadBack()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_MBM BACNET-MBM", PlatformGw.RT);
            var master = (QuameTix.Protocols.MB.External.ExternalMbm)ProjectJobs.Member(project, "mExternal");
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var devices = (TreeView)ProjectJobs.Member(externalForm, "tv_devices");
                Assert.Equal(new[] { "RTU Port A", "RTU Port B" }, devices.Nodes.Cast<TreeNode>().Select(x => x.Text));
                devices.SelectedNode = devices.Nodes[0];
                ((NumericUpDown)ProjectJobs.Member(externalForm, "nb_RTUdevToAdd")).Value = 2;
                ProjectJobs.Press(externalForm, "b_addRTUDevice");
                var names = new[] { "Boiler", "Chiller" };
                for (int i = 0; i < 2; i++)
                {
                    // Each device is selected before its name is typed, so the form writes the
                    // name into that device.
                    devices.SelectedNode = devices.Nodes[0].Nodes[i];
                    ((TextBox)ProjectJobs.Member(externalForm, "tb_devName")).Text = names[i];
                    devices.Nodes[0].Nodes[i].Checked = true;
                }
                // Each device brings its comm error signal; the user switches both on.
                DataGridView grid = ProjectJobs.Grid(project);
                for (int row = 0; row < 2; row++)
                    ProjectJobs.Edit(project, grid, row, "Active", true);

                int firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                // Two error objects are enabled, one for each device.
                Assert.Equal(2, master.EnabledMBMErrorObjects.Count);

                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                var read = (QuameTix.Protocols.MB.External.ExternalMbm)ProjectJobs.Member(parsed, "mExternal");
                // Both names are read back, in order, for the enabled devices of the first port.
                Assert.Equal(names, read.RtuNodes[0].ContainedDevices.Where(x => x.Enabled).Select(x => x.Name));
                // The parsed project must make the same blocks after the header.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }

        [Fact]
        public void EdeExport_WritesTheObjectTableAndItsListsIntoOneArchive()
        {
            IntesisProject project = ProjectJobs.Create("BACnet Server", "PROFINET", PlatformGw.KTS);
            project.CreateNewRow();
            var server = (InternalBacNet)ProjectJobs.Member(project, "mInternal");
            // A unique name from a new Guid keeps runs from clashing.
            string zip = Path.Combine(Path.GetTempPath(), "ede-" + Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                Assert.True(new ExportBacNetEdeFile(server, zip, "Plant").Generate(out string message), message);

                // The archive lists its files' names in plain text.
                string archive = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip));
                // Five files named from the base name Plant.
                foreach (string name in new[] { "Plant.xlsx", "Plant_EDE.csv", "Plant_ObjTypes.csv", "Plant_StateTexts.csv", "Plant_Units.csv" })
                    Assert.Contains(name, archive);
            }
            finally
            {
                // Deleted whether the export passes or fails; File.Delete does nothing if the file
                // was never written.
                File.Delete(zip);
            }
        }

        [Theory]
        [InlineData("IBOX_KNX_BAC KNX-BACNET", PlatformGw.KTS)]
        [InlineData("IBOX_KNX_BAC KNX-BACNET", PlatformGw.RT)]
        [InlineData("IBOX_ASCII_BAC ASCII-BACNET", PlatformGw.KTS)]
        [InlineData("IBOX_ASCII_BAC ASCII-BACNET", PlatformGw.RT)]
        [InlineData("IBOX_MBS_BAC MBS-BACNET", PlatformGw.KTS)]
        [InlineData("IBOX_MBS_BAC MBS-BACNET", PlatformGw.RT)]
        public void ClientProject_DeviceAddedInTheFormAndGivenToTheSignals_IsCheckedSavedAndReadBack(string template, PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, platform);
            var client = (QuameTix.Protocols.BAC.External.ExternalBacNet)ProjectJobs.Member(project, "mExternal");
            // The client's password is set before the forms are shown.
            client.Password = "admin";
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                ProjectJobs.Press(externalForm, "b_addDevice");
                ((TreeView)ProjectJobs.Member(externalForm, "tv_devices")).Nodes[0].Nodes[0].Checked = true;
                project.CreateNewRow();
                project.CreateNewRow();
                DataGridView grid = ProjectJobs.Grid(project);
                // Only some templates have an Address column, so it is looked up by its header.
                bool modbus = grid.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == "Address");
                // Rows 1 and 2 are the two rows made above; row 0 is left as it is.
                for (int row = 1; row <= 2; row++)
                {
                    ProjectJobs.Edit(project, grid, row, "Active", true);
                    ProjectJobs.Edit(project, grid, row, "Device index", "Device 0");
                    if (modbus)
                        ProjectJobs.Edit(project, grid, row, "Address", row.ToString());
                }

                int firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                // Two objects and one device go to the gateway.
                Assert.Equal(2, client.EnabledBacObjects.Count);
                Assert.Single(client.EnabledBacDevices);

                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                Assert.IsType(project.GetType(), parsed);
                // The parsed project must make the same XBL blocks after the header.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }
    }
}
