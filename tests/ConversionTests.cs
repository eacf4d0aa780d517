/*
 * Tests the helpers that write a signal's four conversion lists and map index into one cell text
 * and read them back. They also cover building the chain of conversions a signal runs, checking
 * conversion cells against a project's filters, operations and maps, and reusing or naming
 * operations. Two tests drive forms: the conversions dialog and a date picker control. The static
 * helpers turn flat index/flag pairs into ConversionId lists and print them back as
 * "index,flag;...", so most assertions compare plain strings. Each test builds its own lists and
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuameTix.Enums;
using QuameTix.Protocols.BAC;
using Xunit;

namespace QuameTix.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Reads the arguments two at a time, index then flag, and only a flag of 1 means inverted;
        /// Ids(1,1,0,0) gives index 1 inverted, then index 0 plain. An odd count makes
        /// indexAndFlag[i + 1] run past the end and throw.
        /// </summary>
        private static List<ConversionId> Ids(params int[] indexAndFlag)
        {
            var ids = new List<ConversionId>();
            for (int i = 0; i < indexAndFlag.Length; i += 2)
                ids.Add(new ConversionId { ConversionIndex = (short)indexAndFlag[i], IsInverted = indexAndFlag[i + 1] == 1 });
            return ids;
        }

        /// <summary>
        /// Prints each id as "index,flag" joined by ';', the same form ParseConversionIDs reads, so
        /// an empty list prints as "".
        /// </summary>
        private static string Text(List<ConversionId> ids)
        {
            return string.Join(";", ids.ConvertAll(id => id.ConversionIndex + "," + (id.IsInverted ? 1 : 0)));
        }

        [Fact]
        public void ConversionsText_RoundTripsTheFourListsAndTheMap()
        {
            // The four lists fill four '|'-separated fields in argument order, with the map index
            // as a fifth field; the empty third list leaves an empty field between two bars.
            string text = JalvirixConversion.CreateStringFromConversions(Ids(0, 0, 1, 1), Ids(2, 0), Ids(), Ids(1, 1, 0, 1), 3);

            Assert.Equal("0,0;1,1|2,0||1,1;0,1|3", text);
            // The two flags pick the field: true,true gives the first, true,false the second,
            // false,true the third and false,false the fourth.
            Assert.Equal("0,0;1,1", Text(JalvirixConversion.ConvertStringToConversion(true, true, text)));
            Assert.Equal("2,0", Text(JalvirixConversion.ConvertStringToConversion(true, false, text)));
            Assert.Empty(JalvirixConversion.ConvertStringToConversion(false, true, text));
            Assert.Equal("1,1;0,1", Text(JalvirixConversion.ConvertStringToConversion(false, false, text)));
            Assert.Equal(3, JalvirixConversion.ConvertStringToMapIndex(text));
        }

        [Fact]
        public void ParseConversionIDs_ReadsTheProjectFileFormAndRejectsAPairWithoutFlag()
        {
            Assert.Equal("3,0;7,1", Text(JalvirixConversion.ParseConversionIDs("3,0;7,1")));
            Assert.Empty(JalvirixConversion.ParseConversionIDs(""));
            // A pair without its comma and flag throws FormatException instead of being skipped.
            Assert.Throws<FormatException>(() => JalvirixConversion.ParseConversionIDs("3;7,1"));
        }

        [Fact]
        public void EmptyCell_HasNoConversionsAndNoMap()
        {
            Assert.Empty(JalvirixConversion.ConvertStringToConversion(true, false, ""));
            // An empty cell reads as -1 for the map, the same value the reader gives when there is
            // no map.
            Assert.Equal(-1, JalvirixConversion.ConvertStringToMapIndex(""));
        }

        [Fact]
        public void CreateConversionList_ChainsOwnFilterOperationsOtherFilterAndReusesAnEqualChain()
        {
            // The two filters have different parameters, so the assertions can tell which filter
            // ended up at which position in the chain.
            var filters = new List<Conversion>
            {
                JalvirixConversion.CreateConversion(0, ConversionType.FILTER, 2, 4, 0, 100),
                JalvirixConversion.CreateConversion(1, ConversionType.FILTER, 0, 3, 10, 0)
            };
            var operations = new List<Conversion> { JalvirixConversion.CreateConversion(0, ConversionType.SCALE, 0, 100, 4, 20) };
            var active = new List<Conversion> { JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 1, 1) };
            active[0].IsLastConversion = true;

            // The other side's filter (inverted) is listed first but runs last.
            int start = JalvirixConversion.CreateConversionList(Ids(1, 1, 0, 0), Ids(0, 1), filters, operations, active);

            // The new chain is appended after the one entry already in the list, so it starts at
            // index 1. Three entries follow: own filter 0, the inverted scale, then the other
            // side's filter 1.
            Assert.Equal(1, start);
            Assert.Equal(4, active.Count);
            Assert.Equal(new[] { 2f, 4f }, new[] { active[1].Param1, active[1].Param2 });
            // Inverted scale: 4..20 -> 0..100.
            Assert.Equal(new[] { 4f, 20f, 0f, 100f }, new[] { active[2].Param1, active[2].Param2, active[2].Param3, active[2].Param4 });
            Assert.Equal(3f, active[3].Param2);
            // Within the new chain, only its final entry is flagged as last.
            Assert.Equal(new[] { false, false, true }, new[] { active[1].IsLastConversion, active[2].IsLastConversion, active[3].IsLastConversion });

            // The same ids a second time find the equal chain already in the list and return its
            // start without appending, so the count stays at 4.
            Assert.Equal(1, JalvirixConversion.CreateConversionList(Ids(1, 1, 0, 0), Ids(0, 1), filters, operations, active));
            Assert.Equal(4, active.Count);
        }

        [Fact]
        public void InvertedArithmetic_IsTheInverseTheEditorTestsWith()
        {
            var celsiusToFahrenheit = new Conversion { Type = ConversionType.ARITH, Param1 = -1, Param2 = 18, Param3 = 32, Description = "C to F" };
            var active = new List<Conversion>();

            JalvirixConversion.CreateConversionList(Ids(), Ids(0, 1), new List<Conversion>(), new List<Conversion> { celsiusToFahrenheit }, active);

            bool ok = true;
            // The original operation applied with true and its inverted copy in the chain applied
            // with false should both take 212 to 100. Rounding to three places lets results that
            // differ only beyond that digit compare equal.
            decimal expected = JalvirixMath.ApplyOperation(212m, celsiusToFahrenheit, ref ok, true);
            decimal actual = JalvirixMath.ApplyOperation(212m, active[0], ref ok, false);
            Assert.Equal(100m, Math.Round(expected, 3));
            Assert.Equal(100m, Math.Round(actual, 3));
        }

        [Fact]
        public void ConversionsDialog_SavesTheMasksOfTheLogicalOperationShown()
        {
            var operations = new List<Conversion>
            {
                JalvirixConversion.CreateConversion(0, ConversionType.LOGICAL, 5),
                JalvirixConversion.CreateConversion(1, ConversionType.LOGICAL, 0, -32768)
            };
            // The dialog is owned by the main window.
            using (ProjectJobs.BareMainWindow())
            using (var form = new frmConversions(new List<Conversion>(), operations))
            {
                form.Show();
                // The second operation shown, its name typed, Save.
                ((ListBox)form.Controls.Find("lb_operations", true)[0]).SelectedIndex = 1;
                form.Controls.Find("tb_operationDescription", true)[0].Text = "High bit";
                ((Button)form.Controls.Find("b_save", true)[0]).PerformClick();
            }
            // This is checked after the form is disposed and reads the list the dialog was given.
            // Only the description was typed, so the masks, including Param2 of -32768, must come
            // back unchanged.
            Assert.Equal(new[] { 0f, -32768f, 0f }, new[] { operations[1].Param1, operations[1].Param2, operations[1].Param3 });
        }

        [Fact]
        public void DatePicker_OpensOnAValidDateAndTakesTheAcceptedDate()
        {
            using (var form = new Form())
            {
                var picker = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
                form.Controls.Add(picker);
                form.Show();
                ((Button)picker.Controls[0]).PerformClick();
                var popup = (Form)Application.OpenForms["frmDatePicker"];
                foreach (Control c in popup.Controls)
                    if (c.Text == "Accept") ((Button)c).PerformClick();
                DateTime now = DateTime.Now;
                // The expected text has no zero padding and ends with the name DateTime.DayOfWeek
                // prints.
                Assert.Equal(now.Day + "/" + now.Month + "/" + now.Year + "/" + now.DayOfWeek, picker.Text);

                // A day the month does not have opens on the month's last day.
                picker.Text = "31/4/2024/*";
                ((Button)picker.Controls[0]).PerformClick();
                popup = (Form)Application.OpenForms["frmDatePicker"];
                foreach (Control c in popup.Controls)
                    if (c.Text == "Accept") ((Button)c).PerformClick();
                // April has 30 days, so day 31 opens on the 30th, and the '*' in the last field
                // passes through unchanged.
                Assert.Equal("30/4/2024/*", picker.Text);
            }
        }

        [Fact]
        public void CheckConversionsTable_CountsImportedFiltersAndOperationsApart()
        {
            // With one filter and two operations, filter index 1 is out of range but operation
            // index 1 is not; this shows the two kinds are counted separately.
            var imported = new List<Conversion>
            {
                JalvirixConversion.CreateConversion(0, ConversionType.FILTER),
                JalvirixConversion.CreateConversion(0, ConversionType.ARITH),
                JalvirixConversion.CreateConversion(1, ConversionType.ARITH)
            };

            Assert.Equal(RowValidation.OK, JalvirixConversion.CheckConversionsTable("0,0|1,0||0,1|-1", imported));
            Assert.Equal(RowValidation.ERROR, JalvirixConversion.CheckConversionsTable("1,0|||", imported));
            // Two fields instead of five is a format error rather than a range error.
            Assert.Equal(RowValidation.ERROR_FORMAT, JalvirixConversion.CheckConversionsTable("0,0|1,0", imported));
            Assert.Equal(RowValidation.OK, JalvirixConversion.CheckConversionsTable("", imported));
        }

        [Fact]
        public void CheckThisConversionValue_RejectsAMapTheProjectDoesNotHave()
        {
            // Two maps make 0 and 1 the valid map indices.
            var maps = new List<BACnetMAPState> { new BACnetMAPState(), new BACnetMAPState() };

            Assert.Equal(RowValidation.OK, JalvirixConversion.CheckThisConversionValue("|||0,0|1", maps));
            Assert.Equal(RowValidation.ERROR, JalvirixConversion.CheckThisConversionValue("|||0,0|2", maps));
            // 255 is accepted even though the project has only two maps.
            Assert.Equal(RowValidation.OK, JalvirixConversion.CheckThisConversionValue("|||0,0|255", maps));
            Assert.Equal(RowValidation.ERROR_FORMAT, JalvirixConversion.CheckThisConversionValue("|||0,x|1", maps));
        }

        [Fact]
        public void GetTypeByString_ReadsTheExportedTypeNamesOnly()
        {
            // Names match regardless of case, while a number string or an unknown name gives -1.
            Assert.Equal((int)ConversionType.LUT_REMAP, JalvirixConversion.GetTypeByString("LUT_REMAP"));
            Assert.Equal((int)ConversionType.SCALE, JalvirixConversion.GetTypeByString("scale"));
            Assert.Equal(-1, JalvirixConversion.GetTypeByString("2"));
            Assert.Equal(-1, JalvirixConversion.GetTypeByString("OFFSET"));
        }

        [Fact]
        public void AddConversionIfNotContained_ReusesAnEqualOperationAndNamesANewOne()
        {
            var operations = new List<Conversion> { JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 3, 1) };

            // The candidates' index 9 plays no part in the match. The first candidate equals
            // operation 0 and returns its position. The second differs in Param1, so it is
            // appended and named with the prefix followed by its new position.
            JalvirixConversion.AddConversionIfNotContained(JalvirixConversion.CreateConversion(9, ConversionType.ARITH, 3, 1), operations, out int same, "V4_");
            JalvirixConversion.AddConversionIfNotContained(JalvirixConversion.CreateConversion(9, ConversionType.ARITH, -3, 1), operations, out int added, "V4_");

            Assert.Equal(0, same);
            Assert.Equal(1, added);
            Assert.Equal("V4_1", operations[1].Description);
        }
    }
}
