using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Calendar;
using QuameTix.Forms.Controls;
using Xunit;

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
}
