// Tests of the BACnet area. The week planner, month view and grouped units cell build now; the
// BACnet classes stay out of the program's build until NorleVia, TypeUtils and DrabeTix build, so
// the tests that use them are compiled once BACNET_IN_BUILD is defined, or the #if is dropped,
// when notyetbuilt lists none of the area's files.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Calendar;
using QuameTix.Forms.Controls;
using Xunit;
using System.Linq;
using System.Xml;
using QuameTix.Protocols.BAC;

namespace QuameTix.Tests
{
    public class BacnetTests
    {
        public class UnitItem
        {
            public int Index { get; set; }
            public string Category { get; set; }
            public string Text { get; set; }
        }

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
                calendar.LoadItems += (s, e) => loads++;

                // The range is given end first, as a click on a header followed by the week can do.
                calendar.SetViewRange(new DateTime(2024, 5, 12, 15, 0, 0), new DateTime(2024, 5, 6, 9, 0, 0));

                Assert.Equal(new DateTime(2024, 5, 6), calendar.ViewStart);
                Assert.Equal(new DateTime(2024, 5, 12, 23, 59, 59), calendar.ViewEnd);
                Assert.Equal(1, loads);
                Assert.True(calendar.ViewIntersects(new CalendarItem(calendar, new DateTime(2024, 5, 12, 20, 0, 0), new DateTime(2024, 5, 12, 21, 0, 0), "last evening")));
                Assert.False(calendar.ViewIntersects(new CalendarItem(calendar, new DateTime(2024, 5, 13, 8, 0, 0), new DateTime(2024, 5, 13, 9, 0, 0), "next week")));
            }
        }

        [Fact]
        public void MonthView_WeekModeSelectsTheWeekOfTheDayFromItsFirstDay()
        {
            using (var monthView = new MonthView { FirstDayOfWeek = DayOfWeek.Monday })
            {
                int changes = 0;
                monthView.SelectionChanged += (s, e) => changes++;
                monthView.SelectionStart = new DateTime(2024, 5, 8);
                monthView.SelectionEnd = new DateTime(2024, 5, 8);
                monthView.SelectionMode = MonthView.MonthViewSelection.Week;

                Assert.Equal(new DateTime(2024, 5, 6), monthView.SelectionStart);
                Assert.Equal(new DateTime(2024, 5, 12), monthView.SelectionEnd);
                Assert.True(changes > 0);
            }
        }

        [Fact]
        public void GroupedUnitsCell_ShowsTheItemTextAndStoresItsValue()
        {
            using (var grid = new DataGridView())
            {
                grid.Columns.Add(new GroupedComboBoxColumn { Name = "units" });
                var template = new GroupedComboBoxCell { DisplayMember = "Text", ValueMember = "Index", GroupMember = "Category", DataSource = Units };
                var cell = (GroupedComboBoxCell)template.Clone();
                var row = new DataGridViewRow();
                row.Cells.Add(cell);
                grid.Rows.Add(row);
                grid.Rows[0].Cells[0].Value = 62;

                Assert.Equal("Category", cell.GroupMember);
                Assert.Equal("degree Celsius (62)", grid.Rows[0].Cells[0].FormattedValue);
                Assert.Equal(64, cell.ParseFormattedValue("degree Fahrenheit (64)", new DataGridViewCellStyle(), null, null));
            }
        }
    }
    public class BacnetProtocolTests
    {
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
            int objectId = JalvirixBACnet.GetObjectID(BacnetType.MO, 4194302);

            Assert.Equal((14 << 22) + 4194302, objectId);
            Assert.Equal(BacnetType.MO, JalvirixBACnet.GetBACnetTypeFromObjectID(objectId));
            Assert.Equal(4194302, JalvirixBACnet.GetDeviceInstanceFromObjectID(objectId));
        }

        [Fact]
        public void TypeText_RoundTripsAndRejectsTypesNoProtocolUses()
        {
            Assert.Equal("19: MV", JalvirixBACnet.ParseBacTypeString(BacnetType.MV));
            Assert.Equal(BacnetType.MV, JalvirixBACnet.ParseBacType("19: MV"));
            Assert.Equal(BacnetType.AI, JalvirixBACnet.ParseBacType("0-AI"));
            Assert.True(JalvirixBACnet.ValidTypeFromString("14: MO", out BacnetType? output));
            Assert.Equal(BacnetType.MO, output);
            Assert.False(JalvirixBACnet.ValidTypeFromString("6: Calendar", out BacnetType? calendar));
            Assert.Null(calendar);
        }

        [Fact]
        public void UnitsText_ReadsTheFullTextABareNumberAndNoUnits()
        {
            Assert.Equal(62, JalvirixBACnet.GetUnitsFromFullString("degree Celsius (62)").Index);
            Assert.Equal(JalvirixBACnet.GetUnitsDescriptionFromIndex(64), JalvirixBACnet.GetUnitsFromFullString("64").Description);
            Assert.Equal(-1, JalvirixBACnet.GetUnitsFromFullString("-").Index);
            Assert.Equal("unknown", JalvirixBACnet.GetUnitsFromFullString("furlongs (999)").Description);
            Assert.Equal("unknown", JalvirixBACnet.GetUnitsFromFullString("no number").Description);
        }

        [Fact]
        public void NextInstance_IsTakenOnlyBySameTypeObjects()
        {
            var objects = new List<BACNetSrvObject> { ServerObject(0, BacnetType.AV, 0), ServerObject(1, BacnetType.AV, 1), ServerObject(2, BacnetType.BV, 2) };

            Assert.Equal(2, JalvirixBACnet.GetNextBACInstance(-1, BacnetType.AV, objects));
            Assert.Equal(2, JalvirixBACnet.GetNextBACInstance(1, BacnetType.AV, objects));
            Assert.Equal(0, JalvirixBACnet.GetNextBACInstance(-1, BacnetType.BV, objects));
        }

        [Fact]
        public void StateTableRenumbering_MovesEachObjectOnceAndOnlyObjectsOfThatKind()
        {
            var objects = new List<BACNetSrvObject> { ServerObject(0, BacnetType.BV, 0, 1), ServerObject(1, BacnetType.BV, 1, 2), ServerObject(2, BacnetType.MV, 0, 1) };
            var moved = new List<int>();

            JalvirixBACnet.UpdateStateIndexObject(1, 2, objects, moved, true, false);
            JalvirixBACnet.UpdateStateIndexObject(2, 3, objects, moved, true, false);

            Assert.Equal(new[] { 2, 3, 1 }, objects.Select(x => x.LutIndex).ToArray());
        }

        [Fact]
        public void EqualStateTextTable_IsFoundAtItsPosition()
        {
            var tables = new List<MultiStatesConfigObject>
            {
                JalvirixBACnet.CreateMxStateText(0, 2, new[] { "Off", "On" }),
                JalvirixBACnet.CreateMxStateText(1, 3, new[] { "Low", "Mid", "High" })
            };

            Assert.True(JalvirixBACnet.LUTContained(JalvirixBACnet.CreateMxStateText(7, 3, new[] { "Low", "Mid", "High" }), tables, out int index));
            Assert.Equal(1, index);
            Assert.False(JalvirixBACnet.LUTContained(JalvirixBACnet.CreateMxStateText(7, 3, new[] { "Low", "Mid", "Max" }), tables, out index));
        }

        [Fact]
        public void SignalViewerLine_CarriesTheIdentifierAndRefusesValuesTheTypeCannotTake()
        {
            BACNetSrvObject binaryOutput = ServerObject(0, BacnetType.BO, 3);
            BACNetSrvObject multistate = ServerObject(1, BacnetType.MV, 0);
            multistate.StatesCount = 3;

            Assert.Equal("01000003=1;8", JalvirixBACnet.CreateSignalViewerLineNoPrefix(binaryOutput, "1", "8"));
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(binaryOutput, "2", "8"));
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(multistate, "4", ""));
            Assert.Equal("", JalvirixBACnet.CreateSignalViewerLineNoPrefix(multistate, "0", ""));
        }

        [Fact]
        public void BdtTable_ReadsEachRowAndAnAllZeroRowAsDisabled()
        {
            byte[] raw = new byte[20];
            new byte[] { 192, 168, 1, 10, 0xBA, 0xC0, 255, 255, 255, 0 }.CopyTo(raw, 0);

            List<BacBDTObject> table = JalvirixBACnet.ExtractBDTInfoFromXBL(raw);

            Assert.Equal(2, table.Count);
            Assert.True(table[0].Enabled);
            Assert.Equal("192.168.1.10", table[0].Ip);
            Assert.Equal("47808", table[0].Port);
            Assert.Equal("255.255.255.0", table[0].Mask);
            Assert.False(table[1].Enabled);
        }

        [Fact]
        public void Schedule_ReadsItsWeekExceptionsAndObjectsFromTheProjectFile()
        {
            var xml = new XmlDocument();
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
            Assert.Equal(7, schedule.WeekSchedule.WeekTimeValues.Count);
            Assert.Equal(21.5f, schedule.WeekSchedule.WeekTimeValues[0][0].Value);
            Assert.Equal(30, schedule.WeekSchedule.WeekTimeValues[0][0].FinishMinute);
            Assert.Empty(schedule.WeekSchedule.WeekTimeValues[6]);
            Assert.Equal(25, schedule.ExceptionEventList[0].SingleDate.Day);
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

            Assert.Equal(JalvirixBACnet.GetObjectID(BacnetType.NC, 3), notificationClass.ObjectId);
            Assert.Equal(new[] { 10, 20, 30 }, notificationClass.Priority);
            Assert.Equal(5, notificationClass.AckRequired);
            Assert.Equal(100, notificationClass.BacDestinationArray.Single().RecipientInstance);
        }
    }
}
