// Tests of the air-conditioning brands (FJ, HS, ME, PA), their binary-input meters and the
// consumption function.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.PA;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// Each test builds in memory one air-conditioning object, the binary inputs or the consumption
    /// function. It then checks what the object reads from XML or a grid row, or the XBL node it
    /// writes; some tests also create forms.
    /// </summary>
    public class AirConditioningTests
    {
        /// <summary>
        /// Parses the text into a new XmlDocument and returns its root element, which is the node
        /// the XML constructors below take. Text that is not well-formed makes LoadXml throw, so
        /// the test fails there.
        /// </summary>
        private static XmlNode Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Returns the tag IDs of the elements in their order, so a node's children can be compared
        /// with an expected tag sequence in one assertion, order and count included.
        /// </summary>
        private static uint[] Tags(IEnumerable<XblElement> items)
        {
            return items.Select(x => x.tagId).ToArray();
        }

        [Fact]
        public void FjSignal_ReadFromXml_GivesItsExternalId()
        {
            // IdxOperations holds two entries, yet the assertions below expect one operation,
            // marked inverted. UnitIndex 3 becomes AirUnitID 3, and the Virtual element's Fixed
            // attribute becomes IsFixed.
            XmlNode node = Xml("<Signal ID=\"4\"><idxConfig>4</idxConfig><idxExternal>4</idxExternal><IdxOperations>2,1</IdxOperations>" +
                "<IdxFilters></IdxFilters><UnitIndex>3</UnitIndex><IsIndoor>True</IsIndoor><Virtual Status=\"False\" Fixed=\"True\" />" +
                "<IsStatus>False</IsStatus><SignalIndex>11</SignalIndex><SignalSpecIndex>7</SignalSpecIndex></Signal>");

            FJObject signal = new FJObject(node);

            Assert.Equal(3, signal.AirUnitID);
            Assert.True(signal.IsFixed);
            Assert.Single(signal.OperationIDs);
            Assert.True(signal.OperationIDs[0].IsInverted);
            // Indoor flag 0x8000, unit 3 at bit 6, set-temperature control 0x0B; forced to its
            // status signal 0x0C.
            Assert.Equal(0x80CB, IntesisFj.ConstructFJExternalID(signal));
            Assert.Equal(0x80CC, IntesisFj.ConstructFJExternalID(signal, true));
        }

        [Fact]
        public void MeSignal_ReadFromRow_TakesGroupOrUnitAndController()
        {
            // The five cells are in the column order MeObject reads, and the second cell's text
            // decides between a group and a unit. Here "G3" gives GroupID 2 and "Controller 2"
            // gives G50ID 1, each one less than the number shown; "-" gives SignalSpecIndex -1 and
            // "4" gives SignalIndex 4.
            var row = new DataGridViewRow();
            foreach (string text in new[] { "1", "G3 - Lobby", "Controller 2", "-", "4" })
                row.Cells.Add(new DataGridViewTextBoxCell { Value = text });

            MeObject group = new MeObject(row);
            Assert.Equal(2, group.GroupID);
            Assert.Equal(-1, group.UnitID);
            Assert.Equal(1, group.G50ID);
            Assert.Equal(-1, group.SignalSpecIndex);
            Assert.Equal(4, group.SignalIndex);

            // The same row is reused with an outdoor unit's text. The group becomes -1, "Outdoor
            // Unit 2" is expected as UnitID 51, and the signal is not an indoor one.
            row.Cells[1].Value = "Outdoor Unit 2";
            MeObject unit = new MeObject(row);
            Assert.Equal(-1, unit.GroupID);
            Assert.Equal(51, unit.UnitID);
            Assert.False(unit.IsIndoorSignal);
        }

        [Fact]
        public void BinaryInputs_WriteOnlyEnabledMetersWithTheirListPosition()
        {
            var bi = new ExternalBinaryInputs();
            // Three meters sit at list positions 0, 1 and 2, with the middle one disabled. Every
            // meter has ConversionID 255, which the last assertion ties to tag 2 being left out.
            for (int i = 0; i < 3; i++)
                bi.EnabledEnergyMeterList.Add(new EnergyMeter { Index = i, Enabled = i != 1, ExternalID = 0x4000 + i, ConversionID = 255, Pulse = 1, PulseWidth = 200 });

            // The out message is the assertion's failure text, so a refusal shows why.
            Assert.True(bi.CreateExternalXBLNode(out XblNode node, out string message), message);

            Assert.Equal(ExternalBinaryInputs.BINARY_INPUTS_TAG, node.tagId);
            XblArray meters = (XblArray)node.Items[0];
            // Three meters give two entries, because the disabled one is skipped.
            Assert.Equal(2, meters.Items.Length);
            // Tag 6 of the second entry written holds 2. That is the meter's position in the full
            // list, not its position 1 among the entries written.
            Assert.Equal(new byte[] { 2 }, meters.Items[1].First(x => x.tagId == 6).rawContent);
            // No conversion: tag 2 is left out.
            Assert.DoesNotContain(2u, Tags(meters.Items[0]));
        }

        [Fact]
        public void BinaryInputs_WithNoEnabledMeter_BuildNoNode()
        {
            var bi = new ExternalBinaryInputs();
            bi.EnabledEnergyMeterList.Add(new EnergyMeter { Enabled = false });

            // Creation reports success even with nothing to write, but the node is null then, so a
            // caller must check the node as well as the result.
            Assert.True(bi.CreateExternalXBLNode(out XblNode node, out _));
            Assert.Null(node);
        }

        [Fact]
        public void EnergyMeter_KeepsAFractionalPulseWeight()
        {
            // The weight is read from the PulseMesurement attribute. The value 0.1 must survive as
            // a float; a reading truncated to an integer would give 0.
            XmlNode node = Xml("<EnergyMeter Enabled=\"True\" Description=\"M1\" IPAddress=\"127.0.0.1\" Port=\"502\" SlaveNumber=\"1\" Register=\"0\" " +
                "Units=\"0\" ReadFunction=\"0\" DataLength=\"0\" Format=\"0\" ByteOrder=\"0\" PulseMesurement=\"0.1\" />");

            Assert.Equal(0.1f, new EnergyMeter(node, 0).Pulse);
        }

        [Fact]
        public void ConsumptionFunction_ByDefault_ReadsModbusMetersIntoGeneralSignals()
        {
            // With (null, true) the function gets its defaults: Modbus input, general consumption
            // signals, three meters and three assignments.
            var function = new ConsumptionFunction(null, true);

            Assert.Equal(MeterInputMode.MODBUS, function.InputMode);
            Assert.Equal(MeterSignalMode.GENERAL_CONSUMPTION, function.SignalMode);
            Assert.Equal(3, function.Meters.Count);
            Assert.Equal(3, function.Assignments.Count);
        }

        [Fact]
        public void ConsumptionFunction_PaLinesWithTheirOwnOutdoorUnits_KeepEachLinesMeter()
        {
            var function = new ConsumptionFunction { Enabled = true };
            // Two enabled lines. On each line the first unit is enabled and placed on outdoor unit
            // i, and assignment i ties line i and outdoor unit i to meter i.
            var lines = new List<PALine> { new PALine(0) { Enabled = true }, new PALine(1) { Enabled = true } };
            for (int i = 0; i < 2; i++)
            {
                lines[i].UnitsList[0].Enabled = true;
                lines[i].UnitsList[0].OutdoorUnit = i;
                function.Assignments.Add(new MeterAssignment { Line = i, OUIndex = i, MeterIndex = i, IUIndexes = new List<int>(), UnitIdxs = new List<int>() });
            }

            // Regenerating from the lines must keep one assignment per line with its own meter, 0
            // and then 1, in that order.
            Assert.True(function.GenerateAssignmentsList(lines));

            Assert.Equal(new[] { 0, 1 }, function.Assignments.Select(x => x.MeterIndex).ToArray());
        }

        [Fact]
        public void HsExternalNode_WritesTheLineSettingsInTagOrder()
        {
            // An empty object list and a new HiCsnetConfig are all this node needs.
            var hs = new ExternalHs(false, false) { CsnetConfig = new HiCsnetConfig(), EnabledHsObjects = new List<HsObject>(), TemperatureMode = HsTemperatureMode.FAHRENHEIT };

            Assert.True(hs.CreateExternalXBLNode(out XblNode node, out string message), message);

            Assert.Equal((uint)JalvirixHs.FIELD_HS_MAIN_ELEMENT_TAG, node.tagId);
            // The line settings are tags 1 to 13 and then 16 to 18, in that order; 14 and 15 are
            // not written in this setup.
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 16, 17, 18 }, Tags(node.Items));
            // The node just written must also pass the class's own integrity check.
            Assert.True(hs.CheckIntegrityXBL(node));
        }

        [Fact]
        public void HsForm_ConsumptionTicked_SendsTheHostTheAssignmentsOfItsUnits()
        {
            using (var form = new frmExternalHs(false))
            {
                const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                // InitializeConsumption and _units are private, so they are set by reflection
                // before the box is ticked. Ticking is expected to send the assignments built from
                // the units held at that moment.
                typeof(frmExternalHs).GetMethod("InitializeConsumption", hidden).Invoke(form, new object[] { new ConsumptionFunction() });
                typeof(frmExternalHs).GetField("_units", hidden).SetValue(form, new List<HsUnit> { new HsUnit { Enabled = true, OutdoorUnit = 2 } });
                List<int> sent = null;
                // The host keeps a copy of what it is sent, as the project types do.
                form.UpdateConsumptionFunction += (s, e) => sent = new ConsumptionFunction((ConsumptionFunction)s).Assignments.Select(x => x.OUIndex).ToList();

                ((CheckBox)form.Controls.Find("cb_enableConsumption", true)[0]).Checked = true;

                // One enabled unit on outdoor unit 2 gives a single assignment with OUIndex 2.
                Assert.Equal(new List<int> { 2 }, sent);
            }
        }

        [Fact]
        public void PaExternalNode_WritesOccupancySetpointsMostSignificantByteFirst()
        {
            var pa = new ExternalPA(false) { EnabledPAObjects = new List<PAObject>() };
            // Only the cool setpoint is changed, so its bytes are known: 24.5 as a four-byte
            // float.
            pa.OccupConfig.Occ_coolSetpoint = 24.5f;

            Assert.True(pa.CreateExternalXBLNode(out XblNode node, out string message), message);

            // The PA node holds two items, tags 1 and 2. Item 1 is the occupancy block with tags 1
            // to 7, and its first item is the cool setpoint.
            Assert.Equal(new uint[] { 1, 2 }, Tags(node.Items));
            XblNode occupancy = (XblNode)node.Items[1];
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7 }, Tags(occupancy.Items));
            // BitConverter gives the machine's byte order, which is little-endian on common
            // hardware. Reversing it gives the most significant byte first, the order the node
            // must hold.
            byte[] expected = BitConverter.GetBytes(24.5f);
            Array.Reverse(expected);
            Assert.Equal(expected, occupancy.Items[0].rawContent);
        }

        [Fact]
        public void PaUnitCopy_KeepsTheScannedCentralAddressAndItsState()
        {
            var scanned = new PAUnit(0) { CCAddress = "41", CCAddressAllowed = true, CCAddressError = "" };

            // The copy constructor must carry CCAddressAllowed and CCAddressError along with
            // CCAddress, not only the address.
            PAUnit copy = new PAUnit(scanned);

            Assert.Equal("41", copy.CCAddress);
            Assert.True(copy.CCAddressAllowed);
            Assert.Equal("", copy.CCAddressError);
        }

        [Fact]
        public void PaMeterOfOutdoorUnitsOnTwoLines_LinksEachLinesOutdoorUnit()
        {
            var pa = new ExternalPA(false);
            for (int i = 0; i < 2; i++)
            {
                pa.LinesList.Add(new PALine(i) { Enabled = true });
                pa.LinesList[i].EnabledOuUnits.Add(new PA_OUUnit { Address = 2 * i });
                pa.ConsumptionFunction.Assignments.Add(new MeterAssignment { Line = i, OUIndex = 2 * i, MeterIndex = 0 });
            }
            var inputs = new ExternalBinaryInputs();
            inputs.EnabledEnergyMeterList.Add(new EnergyMeter { Enabled = true });

            // InitializeExtraBIStructure is private; it fills the given link table from the binary
            // inputs and returns it.
            var links = (LinkTable)typeof(ExternalPA).GetMethod("InitializeExtraBIStructure", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(pa, new object[] { new LinkTable(), inputs });

            Assert.Equal(new[] { JalvirixPA.ConstructPAOUExternalID(0, 0, 8), JalvirixPA.ConstructPAOUExternalID(1, 0, 8) },
                new[] { links.GetLinkItem(0, 1).IdxExternal, links.GetLinkItem(1, 1).IdxExternal });
        }

        [Fact]
        public void MeterAssignmentForm_HasOneColumnPerAssignmentCell()
        {
            using (var form = new frmMeterAssignment(new ConsumptionFunction(null, true)))
            {
                // Single throws if the name finds no grid or more than one, so the column checks
                // below read the one assignment grid.
                DataGridView grid = form.Controls.Find("dgv_consAssign", true).OfType<DataGridView>().Single();

                // SetExternalProtocol rebuilds the columns; for SM there are five, in this order.
                form.SetExternalProtocol(External_Protocol.SM);
                Assert.Equal(new[] { "col_outdoorUnit", "col_units", "col_meter", "col_meterAttribute", "col_meterDescription" },
                    grid.Columns.Cast<DataGridViewColumn>().Select(x => x.Name).ToArray());

                // For ME a line column comes first and the second column is a text-and-button
                // column.
                form.SetExternalProtocol(External_Protocol.ME);
                Assert.Equal("col_line", grid.Columns[0].Name);
                Assert.IsType<DataGridViewTextButtonColumn>(grid.Columns[1]);
            }
        }

        [Fact]
        public void AirConditioningForms_OpenAndClose()
        {
            var forms = new Form[]
            {
                new frmExternalPA(),
                new frmMeterAssignment(new ConsumptionFunction(null, true)),
                new frmIndoorUnitSelector(0, new List<List<int>> { new List<int> { 0, 1, 2 } }, new List<int> { 1 }, 0, External_Protocol.MH),
            };
            // Each form is built, shown, checked as visible, closed and disposed in turn. An
            // exception while building or loading a form fails the test.
            foreach (Form form in forms)
            {
                form.Show();
                Assert.True(form.Visible);
                form.Close();
                form.Dispose();
            }
        }
    }
}
