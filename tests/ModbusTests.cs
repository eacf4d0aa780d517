/*
 * Tests the Modbus slave and master classes, the M-Bus register conversions, the Modbus and M-Bus
 * templates, and whole projects driven through their forms. Most tests build objects directly and
 * then check what they produce: the tag order and raw bytes of the XBL blocks, the conversions
 * that imported registers get, or whether a project saved and parsed back gives the same blocks.
 * Private members are reached by reflection or through the ProjectJobs helpers (Member, Raise,
 * Press, ShowForms, SaveAndParse). Temporary files and the thread culture are restored in finally
 * blocks, so a failed assertion does not leak into later tests.
 */
using QuameTix.Enums;
using QuameTix.Protocols.MBUS.External;
using Xunit;
// Tests of the Modbus slave and master classes and of the classes they stand on (the project
// types, the BACnet and KNX internals).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Projects;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.MBUS;
using System.Windows.Forms;

namespace QuameTix.Tests
{
    /// <summary>
    /// xUnit runs the classes that share a collection name one after another, so these
    /// window-showing tests never run alongside other members of the same collection.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class ModbusTests
    {
        [Fact]
        public void MbusRegister_ScaleBecomesArithmeticConversion()
        {
            // A scale of "3" with no caller arguments gives an ARITH conversion with Param1 3 and
            // Param2 1. The gallon check further down reads Param1 as a power-of-ten exponent and
            // Param2 as a multiplier.
            var register = new MbusRegister { Scale = "3" };
            Conversion conversion = register.GetConversion();
            Assert.Equal(ConversionType.ARITH, conversion.Type);
            Assert.Equal(3f, conversion.Param1);
            Assert.Equal(1f, conversion.Param2);

            // An offset given by the caller is added to the scale.
            Assert.Equal(5f, register.GetConversion(2, 1).Param1);

            // A scale with a decimal point reads the same where the decimal mark is a comma.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture change sits in a try block so that the original culture is restored even
            // when the assertion throws; otherwise later tests on this thread would run under the
            // Spanish culture.
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
                // The expected 0.5 shows that the scale text is not parsed with the thread
                // culture, whose decimal mark here is a comma.
                Assert.Equal(0.5f, new MbusRegister { Scale = "0.5" }.GetConversion().Param1);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MbusRegister_NoScaleOrNeutralScaleGivesNoConversion()
        {
            // Both "-" and a zero scale give null when the caller adds no offset or factor.
            Assert.Null(new MbusRegister { Scale = "-" }.GetConversion());
            Assert.Null(new MbusRegister { Scale = "0" }.GetConversion());
            // A zero scale still needs a conversion when the caller asks for a factor.
            Assert.NotNull(new MbusRegister { Scale = "0" }.GetConversion(0, 2));
        }

        /// <summary>
        /// Scanned registers of one meter, each with no scale of its own and the given units,
        /// imported into the project as the scan window hands them over; gives the operation
        /// each register's signal got.
        /// </summary>
        private static Conversion[] ImportedOperations(IntesisProject project, params string[] units)
        {
            // The empty handlers give the project's update events a subscriber, since no form is
            // attached during the import.
            project.UpdateNeedSave += (s, e) => { };
            project.UpdateSignalsGridView += (s, e) => { };
            var meter = new MbusDevice { Index = 0, Name = "Meter", Enabled = true, Identifier = "12345678", Manufacturer = "", Address = 1 };
            // Every unit becomes one register with the neutral scale "0", so any conversion it
            // receives comes from its unit alone. RegNum is the unit's position and every register
            // belongs to meter 0.
            var registers = units.Select((u, i) => new MbusRegister { Units = u, Scale = "0", Description = u, RegNum = i, MeterIndex = 0 }).ToList();

            // InitializeDevices is private, so it is invoked by reflection with the one-meter list
            // and the registers wrapped in MyEventArgs.
            project.GetType().GetMethod("InitializeDevices").Invoke(project, new object[] { new List<MbusDevice> { meter }, new QuameTix.MyEventArgs(false, registers, 0) });

            // Virtual objects are skipped, and each remaining signal must hold exactly one
            // operation ID; Single throws otherwise and fails the test. That ID's ConversionIndex
            // selects the conversion from mOperations.
            var mbus = (ExternalMbus)ProjectJobs.Member(project, "mExternal");
            return mbus.MbusObjects.Where(x => !x.IsVirtual).Select(x => project.mOperations[x.OperationIDs.Single().ConversionIndex]).ToArray();
        }

        [Fact]
        public void KnxMbus_RegistersInMultiplesOfTheDatapointUnit_AreScaledUp()
        {
            var project = new IntesisProjectKnxMbus(Internal_Protocol.KNX, External_Protocol.MBUS, false);

            // Seven units are imported: the first six are checked by exponent alone, and the
            // seventh by its full conversion.
            Conversion[] operations = ImportedOperations(project, "kJ", "MJ", "GJ", "MWh", "MW", "ml", "American GALOON/min");

            // kJ, MJ and GJ go to J, MWh to kWh, MW to kW; ml goes down to litres.
            Assert.Equal(new[] { 3f, 6f, 9f, 3f, 3f, -3f }, operations.Take(6).Select(x => x.Param1));
            // A gallon a minute is 3.785 litres 60 times an hour.
            Assert.Equal(227.12, System.Math.Pow(10, operations[6].Param1) * operations[6].Param2, 2);
        }

        [Fact]
        public void BacnetMbus_RegisterInGigajoules_IsScaledUpToMegajoules()
        {
            var project = new JalvirixProjectBacnetMbus(Internal_Protocol.BACNET, External_Protocol.MBUS, false);

            // Under BACnet the gigajoule register gets +3 and ml/h gets −3, that is, millilitres
            // per hour down to litres per hour.
            Assert.Equal(new[] { 3f, -3f }, ImportedOperations(project, "GJ", "ml/h").Select(x => x.Param1));
        }

        /// <summary>
        /// Returns the tag ids in item order, so comparing arrays checks both which tags are
        /// present and their order.
        /// </summary>
        private static uint[] Tags(IEnumerable<XblElement> items)
        {
            return items.Select(x => x.tagId).ToArray();
        }

        /// <summary>
        /// Builds a read/write slave with count 16-bit signals, where signal i has address 10 + i;
        /// the base-1 test relies on signal 0 sitting at 10.
        /// </summary>
        private static InternalMbs SlaveWithSignals(int count)
        {
            var mbs = new InternalMbs(true, false);
            for (int i = 0; i < count; i++)
            {
                mbs.CreateMBSObject(i, i, "signal " + i, true, 16, 0, 10 + i, -1, (int)MbsReadWrite.READWRITE, false, false, false);
            }
            // The enabled list is set by hand to every signal; the XBL tests build from it, and
            // the slaves test indexes into it.
            mbs.EnabledMbsObjects = mbs.MbsObjects.ToList();
            return mbs;
        }

        [Fact]
        public void MbsSignal_SavedAndReadBack_KeepsItsExternalId()
        {
            // ConfigID and ExternalID get different values, so a read that mixed up or reused one
            // for the other would fail.
            var signal = new MbsObject { ConfigID = 2, ExternalID = 5, Description = "signal" };

            // Round trip: the signal is written to a fresh XmlDocument and rebuilt through the
            // constructor that takes the XML.
            MbsObject read = new MbsObject(signal.ToXml(new System.Xml.XmlDocument()));

            Assert.Equal(2, read.ConfigID);
            Assert.Equal(5, read.ExternalID);
        }

        [Fact]
        public void InternalMbs_XblBlockOfTcpSlave_PassesItsOwnCheck()
        {
            InternalMbs mbs = SlaveWithSignals(2);

            // The builder's message is passed as the assertion message, so a failure reports the
            // builder's own reason.
            Assert.True(mbs.CreateInternalXBLNode(out XblNode node, out string message), message);

            Assert.Equal(2u, node.tagId);
            // Media, byte order, COV, comm timeout, then TCP (the default media) and the signals;
            // no RTU block.
            Assert.Equal(new uint[] { 1, 2, 3, 4, 6, 7 }, Tags(node.Items));
            // The block must pass the same class's integrity check, which ties the builder and the
            // checker together.
            Assert.True(mbs.CheckIntegrityXBL(node));
        }

        [Fact]
        public void InternalMbs_Base1XblBlockMadeTwice_WritesTheAddressOneLowerBothTimes()
        {
            InternalMbs mbs = SlaveWithSignals(1);
            // With base 1, stored address 10 must be written as 9: 10 − 1 = 9.
            mbs.RegisterBase = ModbusBase.BASE_1;

            // The block is built twice; a builder that decremented the stored address itself would
            // write 8 the second time, and the final check that Address is still 10 would fail.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(mbs.CreateInternalXBLNode(out XblNode node, out string message), message);
                // The path runs SIGNALS node, then its first XblArray, then that array's first
                // item (the element list of signal 0), then its REG_ADDRESS element.
                XblNode signals = (XblNode)node.Items.Single(x => x.tagId == (uint)MbsConfigTags.SIGNALS);
                List<XblElement> signal = ((XblArray)signals.Items[0]).Items[0];
                Assert.Equal(new byte[] { 9 }, signal.Single(x => x.tagId == (uint)MbsParamTags.REG_ADDRESS).rawContent);
            }
            Assert.Equal(10, mbs.MbsObjects[0].Address);
        }

        [Fact]
        public void InternalMbs_XblBlockWithoutSignals_FailsTheCheck()
        {
            InternalMbs mbs = SlaveWithSignals(0);

            // Building succeeds with no signals, but the integrity check rejects the result;
            // building and checking are separate steps.
            Assert.True(mbs.CreateInternalXBLNode(out XblNode node, out _));
            Assert.False(mbs.CheckIntegrityXBL(node));
        }

        [Fact]
        public void InternalMbs_SlavesBlockOnlyInMultipleMode()
        {
            InternalMbs mbs = SlaveWithSignals(2);
            // One slave unit at address 2, and only signal 1 is assigned to it. SetIndexFirstLast
            // then works out the unit's first and last signal index from the enabled list.
            mbs.MbSlavesArray = new List<MBSlave> { new MBSlave { Address = 2, Description = "unit" } };
            mbs.EnabledMbsObjects[1].SlaveIndex = 0;
            mbs.MbSlavesArray[0].SetIndexFirstLast(0, mbs.EnabledMbsObjects);

            // In SINGLE mode the block has no tag 8, whatever slave units exist.
            mbs.SlaveAddressMode = SlaveAddressMode.SINGLE;
            mbs.CreateInternalXBLNode(out XblNode single, out _);
            Assert.DoesNotContain(8u, Tags(single.Items));

            mbs.SlaveAddressMode = SlaveAddressMode.MULTIPLE;
            mbs.CreateInternalXBLNode(out XblNode multiple, out _);
            // Single throws if the slaves tag is missing or repeated, so MULTIPLE mode must emit
            // it exactly once.
            XblNode slaves = (XblNode)multiple.Items.Single(x => x.tagId == 8);
            List<XblElement> item = ((XblArray)slaves.Items[0]).Items[0];
            // Address 2, then the slave's only signal, index 1, as first and last.
            Assert.Equal(new uint[] { 1, 2, 3 }, Tags(item));
            Assert.Equal(new byte[] { 2 }, ((XblNode)item[0]).rawContent);
            // Index 1 is written as two bytes, 0 then 1, high byte first.
            Assert.Equal(new byte[] { 0, 1 }, ((XblNode)item[1]).rawContent);
        }

        [Fact]
        public void ExternalMbm_XblBlockOfOneSerialDevice_PassesItsOwnCheck()
        {
            var mbm = new ExternalMbm(Internal_Protocol.BACNET, false);
            var node = new MbmRtuNode();
            // One serial node holding one enabled device at slave number 5 with a 500 timeout.
            node.ContainedDevices.Add(new MbmDevice { Index = 0, Name = "meter", SlaveIndex = 5, Enabled = true, Timeout = 500 });
            mbm.RtuNodes.Add(node);
            // One signal that reads holding registers with no write function and 16-bit length, at
            // register address 100.
            mbm.CreateMBMObject(0, 0, 0, 0, (int)ModbusFunction.READ_HOLD_REGS, (int)ModbusFunction.NO_FUNCTION, 16, 0, 0, -1, 1, 100, false, false);
            mbm.Media = 0;
            // The enabled lists are filled by hand, and each list is given a value even when it is
            // empty.
            mbm.EnabledRtuNodes = mbm.RtuNodes.ToList();
            mbm.EnabledTCPNodes = new List<MbmTcpNode>();
            mbm.EnabledMbmObjects = mbm.MbmObjects.ToList();
            mbm.EnabledMBMErrorObjects = new List<MbmObject>();
            mbm.EnabledPollRecords = new List<PollRecord>();

            Assert.True(mbm.CreateExternalXBLNode(out XblNode block, out string message), message);

            XblNode signals = (XblNode)block.Items.Single(x => x.tagId == 6);
            uint[] itemTags = Tags(((XblArray)signals.Items[0]).Items[0]);
            // Port, slave, read function, length, format, byte order, register, external id and
            // configuration index; no write function and no bit.
            Assert.Equal(new uint[] { 1, 2, 3, 5, 6, 7, 9, 10, 11 }, itemTags);
            // The master block must also pass its own class's integrity check.
            Assert.True(mbm.CheckIntegrityXBL(block));

            // A one-based register is sent one lower, and a second build sends the same register.
            mbm.MbmObjects[0].Base = ModbusBase.BASE_1;
            Assert.True(mbm.CreateExternalXBLNode(out XblNode first, out message), message);
            Assert.True(mbm.CreateExternalXBLNode(out XblNode second, out message), message);
            Assert.Equal(100, mbm.MbmObjects[0].Address);
            // Finds the register element (tag 9) of the first signal inside the signals node (tag
            // 6).
            XblNode Register(XblNode b) => (XblNode)((XblArray)((XblNode)b.Items.Single(x => x.tagId == 6)).Items[0]).Items[0].Single(x => x.tagId == 9);
            // The base-1 register 100 is sent as 99, while the stored Address stays 100 across
            // both builds.
            Assert.Equal(new byte[] { 99 }, Register(first).rawContent);
            Assert.Equal(Register(first).rawContent, Register(second).rawContent);
        }

        /// <summary>
        /// Holding-register rows of a legacy signals file, read and written: the 32-bit value is
        /// written with function 16 and the bit of a register with function 6 (the format code
        /// stood for the bit length, giving 6 and 16).
        /// </summary>
        [Fact]
        public void ExternalMbm_LegacyHoldingRegisterRows_TakeTheWriteFunctionOfTheirLength()
        {
            // A master paired with a KNX internal side parses the legacy rows.
            var mbm = new ExternalMbm(Internal_Protocol.KNX, false);
            string file = Path.GetTempFileName();
            // Header lines, then: device, function, format (5 unsigned 32 bits, 1 one bit), address, bit, ..., R, W, T, U.
            File.WriteAllLines(file, new[] { "", "", "", "", "1\t1\t3-Holding\t5-Int32\t10\t-\t\t\t\t\tR\tW\t\t", "2\t1\t3-Holding\t1-Bit\t11\t3\t\t\t\t\tR\tW\t\t" });

            // The private parser is invoked by reflection with the file path and two boolean
            // flags.
            typeof(ExternalMbm).GetMethod("ParseMBM_RTUObjectsFromEIBV4", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(mbm, new object[] { file, true, true });
            File.Delete(file);

            // Format 5 becomes a 32-bit length and format 1 a 1-bit length.
            Assert.Equal(new[] { 32, 1 }, mbm.MbmObjects.Select(x => x.DataLength));
            // The 32-bit row gets the multiple-registers write function and the bit row the
            // single-register write, matching the 16 and 6 named in the summary.
            Assert.Equal(new[] { ModbusFunction.WRITE_MULT_REGS, ModbusFunction.WRITE_SINGLE_REG }, mbm.MbmObjects.Select(x => x.WriteFunc).ToArray());
        }

        [Fact]
        public void ExternalMbm_EnabledDevicesList_KeepsATcpBroadcastSignalOnItsTcpNode()
        {
            var mbm = new ExternalMbm(Internal_Protocol.BACNET, false);
            var serial = new MbmRtuNode();
            serial.ContainedDevices.Add(new MbmDevice { Index = 0, Name = "meter", SlaveIndex = 5, Enabled = true, Timeout = 500 });
            mbm.RtuNodes.Add(serial);
            // The TCP node has no devices, so only the broadcast signal ties it to the enabled
            // list.
            mbm.TcpNodes.Add(new MbmTcpNode());
            // A signal of the serial meter (port 0) and a broadcast signal of the TCP node (port 1).
            mbm.CreateMBMObject(0, 0, 0, 0, (int)ModbusFunction.READ_HOLD_REGS, (int)ModbusFunction.NO_FUNCTION, 16, 0, 0, -1, 1, 100, false, false);
            // The second signal has no read function, only a single-register write, and is marked
            // as a broadcast in the next step.
            mbm.CreateMBMObject(1, 1, 1, -1, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.WRITE_SINGLE_REG, 16, 0, 0, -1, 1, 200, false, false);
            mbm.MbmObjects[1].IsBroadcast = true;
            mbm.Media = 2;
            mbm.EnabledMbmObjects = mbm.MbmObjects.ToList();
            mbm.EnabledMBMErrorObjects = new List<MbmObject>();

            // The private CreateEnabledDevicesList takes no arguments and rebuilds the enabled
            // node lists from the enabled signals.
            typeof(ExternalMbm).GetMethod("CreateEnabledDevicesList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(mbm, null);

            Assert.Single(mbm.EnabledRtuNodes);
            // The device-less TCP node is still enabled because the broadcast signal uses it, and
            // neither signal's port is renumbered.
            Assert.Single(mbm.EnabledTCPNodes);
            // Ports count the serial nodes first, so the TCP node is port 1.
            Assert.Equal(0, mbm.EnabledMbmObjects[0].Port);
            Assert.Equal(1, mbm.EnabledMbmObjects[1].Port);
        }

        /// <summary>
        /// Prepends an XML declaration to the body and returns a temporary path, which the caller
        /// must delete.
        /// </summary>
        private static string WriteTemplate(string body)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + body);
            return path;
        }

        [Fact]
        public void ModbusTemplate_PlainTemplateLoads_WithTheListedManufacturer()
        {
            // The file lists device index 3, an empty manufacturer and Enabled False; the
            // assertions below show what Load makes of each.
            string path = WriteTemplate(
                "<Template Author=\"-1\" Version=\"1.0.0.0\" MAPSVersion=\"1.2.3.4\">" +
                "<Conversions><Conversion Description=\"x10\" Id=\"0\" Type=\"2\" Param1=\"10\" Param2=\"1\" Param3=\"0\" Param4=\"0\" /></Conversions>" +
                "<InternalProtocol ProtocolType=\"KNX\" />" +
                "<ExternalProtocol ProtocolType=\"ModBus Master\"><Device Index=\"3\" Name=\"meter\" Manufacturer=\"\" SlaveNum=\"7\" BaseRegister=\"0\" Timeout=\"500\" Enabled=\"False\" /><Signals /></ExternalProtocol>" +
                "</Template>");
            try
            {
                var template = new ModbusTemplate();
                // The last argument supplies the manufacturer that the loaded device ends up with.
                Assert.True(template.Load(path, Internal_Protocol.KNX, out ModbusTemplateError err, false, "Maker"));

                Assert.Equal(ModbusTemplateError.OK, err);
                Assert.True(template.Initialized);
                Assert.Equal("meter", template.MBMDevice.Name);
                Assert.Equal("Maker", template.MBMDevice.Manufacturer);
                // Load resets the device index to 0 and enables the device, whatever the file
                // says.
                Assert.Equal(0, template.MBMDevice.Index);
                Assert.True(template.MBMDevice.Enabled);
                // The one Conversion element becomes the one operation, and no filters are read.
                Assert.Single(template.Operations);
                Assert.Empty(template.Filters);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ModbusTemplate_LoadFailures_NameTheStepThatFailed()
        {
            var template = new ModbusTemplate();
            // A missing file fails at the reading step with READ_FILE.
            Assert.False(template.Load(Path.Combine(Path.GetTempPath(), "no-such-template.knxmbm"), Internal_Protocol.KNX, out ModbusTemplateError err, false));
            Assert.Equal(ModbusTemplateError.READ_FILE, err);

            // The same template object is reused. This file is valid XML, but its root is not
            // Template, so loading fails at the header step and leaves the template uninitialised.
            string path = WriteTemplate("<Other />");
            try
            {
                Assert.False(template.Load(path, Internal_Protocol.KNX, out err, false));
                Assert.Equal(ModbusTemplateError.PARSE_TEMPLATE_HEADER, err);
                Assert.False(template.Initialized);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MbusTemplate_BacnetObjectsKeepTheirOwnStateTables()
        {
            var project = new JalvirixProjectBacnetMbus(Internal_Protocol.BACNET, External_Protocol.MBUS, false);
            // Two binary-state tables with different inactive texts, so the test can tell which
            // table each object ended up with.
            var tables = new List<BinaryStatesConfigObject>
            {
                new BinaryStatesConfigObject { Index = 0, Name = "Power", InactiveText = "Off", ActiveText = "On" },
                new BinaryStatesConfigObject { Index = 1, Name = "Valve", InactiveText = "Closed", ActiveText = "Open" }
            };
            // The first object uses the second table and the second object the first.
            project.mInternal.CreateBacNetObject("valve", BacnetType.BV, true, -1, 1, -1, -1, 0, 0);
            project.mInternal.CreateBacNetObject("power", BacnetType.BV, true, -1, 0, -1, -1, 1, 1);
            var meter = new MbusDevice { Index = 0, Name = "Meter", Enabled = true, Identifier = "12345678", Manufacturer = "", Address = 1 };
            var signals = new List<MbusObject>
            {
                new MbusObject { ConfigID = 0, ExternalID = 0, DeviceIndex = 0, Code = MbusCode.MEASURE, Register = 0 },
                new MbusObject { ConfigID = 1, ExternalID = 1, DeviceIndex = 0, Code = MbusCode.MEASURE, Register = 1 }
            };
            // A GUID in the name keeps repeated runs from reusing a leftover file.
            string path = Path.Combine(Path.GetTempPath(), "bacmbus-" + System.Guid.NewGuid().ToString("N") + ".bacmbus");
            try
            {
                // GenerateTemplate runs inside the AnswerDialogs scope given this path, and the
                // template is then loaded from that same path.
                using (ProjectJobs.AnswerDialogs(path))
                {
                    // GenerateTemplate is overloaded; the private overload whose third parameter
                    // is a list of BACnet server objects is picked.
                    var generate = typeof(MbusTemplate).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Single(m => m.Name == "GenerateTemplate" && m.GetParameters()[2].ParameterType == typeof(List<BACNetSrvObject>));
                    // Arguments: project, meter, the BACnet objects, the M-Bus signals, two empty
                    // conversion lists, the state tables, and empty multistate and map-state
                    // lists.
                    Assert.True((bool)generate.Invoke(new MbusTemplate(), new object[] { project, meter, project.mInternal.BacObjects, signals,
                        new List<Conversion>(), new List<Conversion>(), tables, new List<MultiStatesConfigObject>(), new List<BACnetMAPState>() }));
                }

                var template = new MbusTemplate();
                Assert.True(template.Load(path, Internal_Protocol.BACNET, project, out MbusTemplateError err), err.ToString());
                // Finds the object by name, takes its LutIndex, and returns the inactive text of
                // the binary table with that Index.
                string TableOf(string name) => template.BinaryStates.Single(t => t.Index == template.BACObjects.Single(o => o.Name == name).LutIndex).InactiveText;
                // Valve reads "Closed" and power reads "Off", so each object keeps its own table
                // rather than tables being handed out by object position.
                Assert.Equal("Closed", TableOf("valve"));
                Assert.Equal("Off", TableOf("power"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("M-Bus", PlatformGw.KTS)]
        [InlineData("Modbus Router", PlatformGw.KTS)]
        [InlineData("BACnet Client", PlatformGw.KTS)]
        [InlineData("BACnet Client", PlatformGw.KTS_RT)]
        public void SlaveProject_ShownInItsForms_IsSavedAndReadBackToTheSameXbl(string externalName, PlatformGw platform)
        {
            // Creates the project from its internal name, external name and target platform.
            IntesisProject project = ProjectJobs.Create("Modbus Slave", externalName, platform);
            using (ProjectJobs.ShowForms(project, out _, out _))
            {
                // The blocks are generated while the forms are shown and before saving, and they
                // form the reference for the round trip.
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

                IntesisProject parsed = ProjectJobs.SaveAndParse(project);

                // The parsed project must be of the exact same project class, not just some
                // IntesisProject.
                Assert.IsType(project.GetType(), parsed);
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }

        [Fact]
        public void NewSlaveProject_Rs485ChosenInTheForm_IsSavedAsRs485()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_MBS_MBUS MBS-MBUS", PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out Form internalForm, out _))
            {
                // Setting SelectedItem in code does not move focus, so the form's Leave handler is
                // raised by hand, as if the user had left the box.
                var types = (ComboBox)ProjectJobs.Member(internalForm, "cb_conType");
                types.SelectedItem = "RS-485";
                ProjectJobs.Raise(internalForm, "control_Leave", types, System.EventArgs.Empty);

                // The slave's line type 1 is RS-485 (the one a gateway without RS-232 is held to).
                Assert.Equal(1, ((InternalMbs)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mInternal")).ConnectionType);
            }
        }

        [Fact]
        public void SlaveMbus_MeterAddedInTheForm_GivesItsFixedSignalsAndTakesANewOne()
        {
            IntesisProject project = ProjectJobs.Create("Modbus Slave", "M-Bus", PlatformGw.KTS);
            var slave = (InternalMbs)ProjectJobs.Member(project, "mInternal");
            var mbus = (ExternalMbus)ProjectJobs.Member(project, "mExternal");
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // Adding a device and checking its first child node, followed by CreateNewRow,
                // stands in for the user's clicks.
                ProjectJobs.Press(externalForm, "b_addDevice");
                ((TreeView)ProjectJobs.Member(externalForm, "tv_devices")).Nodes[0].Nodes[0].Checked = true;
                project.CreateNewRow();

                // The meter brings its comm error, forced reading and status signals.
                Assert.Equal(new[] { MbusCode.COMM_ERR, MbusCode.DEV_FORCE_READ, MbusCode.DEV_STATUS, MbusCode.MEASURE }, mbus.MbusObjects.Select(x => x.Code).ToArray());
                int firstError = -1;
                // A project that still holds an unplaced new signal must pass the check.
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);

                // The user places the new signal on the meter, at register 1, and switches it on.
                mbus.MbusObjects[3].DeviceIndex = 0;
                mbus.MbusObjects[3].Register = 0;
                slave.MbsObjects[3].Address = 20;
                slave.MbsObjects[3].IsEnabled = true;
                // firstError is passed by ref, so it is reset so that the second check starts from
                // the same value as the first.
                firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out message, out _, out _), message);
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(project, null));
                // The new row (ConfigID 3) appears among the enabled M-Bus objects after the check
                // and the XBL build.
                Assert.Contains(mbus.EnabledMbusObjects, x => x.ConfigID == 3);
            }
        }

        [Theory]
        [InlineData("IBOX_KNX_MBM KNX-MBM", "b_addRTUDevice")]
        [InlineData("IBOX_KNX_MBUS KNX-MBUS", "b_addDevice")]
        public void NewProject_DeviceAddedInTheForm_ReachesTheXblAndIsReadBack(string template, string addButton)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // XBL from the untouched project, used to show that adding a device changes the
                // output.
                byte[] empty = JalvirixXBL.GenerateXBLFile(project, null);
                var devices = (TreeView)ProjectJobs.Member(externalForm, "tv_devices");
                // A tree node is selected before pressing add, as a user would.
                devices.SelectedNode = devices.Nodes[0];
                ProjectJobs.Press(externalForm, addButton);
                devices.Nodes[0].Nodes[0].Checked = true;
                project.CreateNewRow();
                // The user places the new signal on the device (the grid's device column sets both).
                if (ProjectJobs.Member(project, "mExternal") is ExternalMbm master)
                {
                    master.MbmObjects.Last().Port = 0;
                    master.MbmObjects.Last().DeviceIndex = 0;
                }
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

                // The added device must change the blocks, and then survive saving and parsing
                // with the same blocks.
                Assert.NotEqual(ProjectJobs.Blocks(empty), ProjectJobs.Blocks(xbl));
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(ProjectJobs.SaveAndParse(project), null)));
            }
        }
    }
}
