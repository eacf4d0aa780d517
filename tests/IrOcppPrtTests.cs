// Tests of the IR gateways, the OCPP chargers and PROFINET/EtherNet-IP, and of the projects with IR
// or OCPP on the external side.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using PeterO.Cbor;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using QuameTix.Common_classes.Enums.Specific;
using QuameTix.Common_classes.Functionallity.Encrypt;
using QuameTix.Protocols.IR;
using QuameTix.Protocols.IR.Enums;
using QuameTix.Protocols.IR.Models;
using QuameTix.Protocols.OCPP;
using QuameTix.Protocols.PRT;
using QuameTix.Protocols.PRT.External;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// Tests that need no window: each builds a protocol object, drives an internal member through
    /// Call, and checks the result or the out values left in the argument array.
    /// </summary>
    public class IrOcppPrtTests
    {
        /// <summary>
        /// Calls a method the program keeps internal; out and ref values come back in args.
        /// </summary>
        private static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            // Looks through instance and static, public and non-public members and takes the first
            // one with the name and argument count; overloads are not told apart by type, and when
            // nothing matches, First throws.
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length);
            // A Type as target means a static call, so null is passed as the instance; Invoke
            // writes out and ref results back into the args array, which is where the tests read
            // them.
            return method.Invoke(target is Type ? null : target, args);
        }

        private static XmlNode Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            // Returns the root element, so callers pass it straight to constructors that read a
            // gateway or protocol node.
            return doc.DocumentElement;
        }

        private static List<IrBrand> Brands()
        {
            // Brand 13 with one model of public id 120, the ids the gateway tests select, so the
            // CBOR writer has a brand and a model to match.
            var brand = new IrBrand { Id = 13, Name = "Brand" };
            brand.Models.Add(new IrModel { Name = "Model", RcfPublicId = 120 });
            return new List<IrBrand> { brand };
        }

        [Fact]
        public void IrGateway_ReadBackFromItsXml_KeepsItsSettings()
        {
            // Built with true; its copy is checked below to be in Modbus mode.
            var gateway = new IsIrGateway(true) { Id = "0-0/1-0/2-0/3-1", GatewayName = "Room 1", Serial = "SN1" };
            gateway.MbsConfig.SlaveNumber = 7;
            gateway.RcfConfig.SelectedBrand = 13;
            gateway.RcfConfig.SelectedModel = 120;
            gateway.RcfConfig.TempScale = IrAcTempScale.Fº;
            gateway.BacConfig.DevInstance = 1234;

            var doc = new XmlDocument();
            var copy = new IsIrGateway((XmlNode)Call(gateway, "ToXml", doc), new Version("1.2.0.0"));

            Assert.Equal(IsIrGwWorkingMode.MODBUS, copy.WorkingMode);
            Assert.Equal("Room 1", copy.GatewayName);
            Assert.Equal("SN1", copy.Serial);
            Assert.Equal(7, copy.MbsConfig.SlaveNumber);
            Assert.Equal(1234, copy.BacConfig.DevInstance);
            Assert.Equal(120, copy.RcfConfig.SelectedModel);
            Assert.Equal(IrAcTempScale.Fº, copy.RcfConfig.TempScale);
        }

        [Fact]
        public void IrConfig_FromAnOldFile_TakesThePublicBrandIdAndTheShiftedModel()
        {
            XmlNode node = Xml("<Gateway><IrConfig SelectedBrand=\"0\" SelectedModel=\"5\" /></Gateway>");

            var config = new IsIrRcfConfiguration(node, new Version("1.1.0.0"));

            Assert.Equal(13, config.SelectedBrand);
            Assert.Equal(4, config.SelectedModel);
        }

        [Fact]
        public void IrGatewayFile_NamesTheModelAndRefusesASetPointOutOfRange()
        {
            var gateway = new IsIrGateway(true);
            gateway.MbsConfig.SlaveNumber = 9;
            gateway.RcfConfig.SelectedBrand = 13;
            gateway.RcfConfig.SelectedModel = 120;

            // The first slot is the out parameter for the file bytes; Call leaves the written
            // bytes there.
            object[] args = { null, "IS_IR_485_1_E", Brands() };
            Assert.True((bool)Call(gateway, "GetCborFile", args));
            CBORObject file = CBORObject.DecodeFromBytes((byte[])args[0]);
            // file[0] and file[1] are arrays whose second element is a map keyed by integers; keys
            // 0x30005 and 0x50007 hold the slave number 9 and the model 120 set above.
            Assert.Equal(3, file[0][0].AsInt32());
            Assert.Equal(9, file[0][1][0x30005].AsInt32());
            Assert.Equal(120, file[1][1][0x50007].AsInt32());

            // A set point of 32 is out of range, so the writer returns false and leaves the out
            // bytes null.
            gateway.RcfConfig.Status.SetPoint = 32;
            // A fresh args array is needed, since the previous call filled args[0] with bytes.
            args = new object[] { null, "IS_IR_485_1_E", Brands() };
            Assert.False((bool)Call(gateway, "GetCborFile", args));
            Assert.Null(args[0]);
        }

        [Fact]
        public void BacnetGateway_PastTheLastInstance_TakesTheFirstFreeOne()
        {
            var taken = new IsIrGateway(false);
            // 4194303 is 2^22 − 1, the largest BACnet device instance, so the search wraps to the
            // first free instance, 0; MAC 0 is taken, so the new gateway gets MAC 1.
            taken.BacConfig.DevInstance = 4194303;
            taken.BacConfig.MacAddress = 0;
            var gateway = new IsIrGateway(false);

            // Only the list of other gateways is passed; the new values are written into
            // gateway.BacConfig itself.
            Call(gateway.BacConfig, "GetLastFreeAddress", new List<IsIrGateway> { taken });

            Assert.Equal(0, gateway.BacConfig.DevInstance);
            Assert.Equal(1, gateway.BacConfig.MacAddress);
        }

        [Fact]
        public void IrChangeOfValue_ReadsTheHexIndexAndTheUnavailableValue()
        {
            var ir = new ExternalIR(false);
            // One object for gateway 1 at signal index 26, which is 0x1A, the hex index in the
            // line below.
            ir.IrObjects.Add(new IrObject { ConfigID = 3, SignalIndex = 26, GatewayId = 1 });

            // The arguments are the line, the gateway number, the out value and the out config id;
            // index 0000001A with value 21.5 finds the object with ConfigID 3.
            object[] args = { "1IR:0000001A=21.5;", 1, 0.0, 0 };
            Call(ir, "ParseExternalChangeOfValue", args);
            Assert.Equal(21.5, (double)args[2], 3);
            Assert.Equal(3, (int)args[3]);

            // The value f reads as 255; here the gateway number is 0, and the config id comes back
            // -1.
            args = new object[] { "1IR:0000001A=f", 0, 0.0, 0 };
            Call(ir, "ParseExternalChangeOfValue", args);
            Assert.Equal(255, (double)args[2]);
            Assert.Equal(-1, (int)args[3]);
        }

        [Fact]
        public void CatalogueText_RoundTripsAndForeignTextIsRefused()
        {
            // Encrypting and then decrypting the same JSON text must give it back exactly.
            Assert.True(AesEncrypt.EncryptString("{\"items\":[]}", out string cipher, out _));
            Assert.True(AesEncrypt.DecryptString(cipher, out string plain, out _));
            Assert.Equal("{\"items\":[]}", plain);

            // Text that is not base64 can't be decrypted: the call returns false and the plain
            // text is null.
            Assert.False(AesEncrypt.DecryptString("not base64", out plain, out _));
            Assert.Null(plain);
        }

        [Fact]
        public void ScannedCharger_SameIdentifierAgain_RefreshesItsAddressOnly()
        {
            var chargers = new List<OcppCharger>();
            // The scan line carries the identifier, IP and protocol versions in brackets; the
            // first scan of an identifier adds a charger and sets added.
            Assert.True(JalvirixOCPP.ParseScannedChargers("1OC:SCAN:CHARGER:[43503031]:[127.0.0.1]:[1.6]", chargers, out bool added, out _));
            Assert.True(added);
            Assert.Equal("CP01", chargers[0].Identifier);

            // Same identifier with a new IP and two versions: the charger is updated in place,
            // added is false, and the list still has one entry.
            Assert.True(JalvirixOCPP.ParseScannedChargers("1OC:SCAN:CHARGER:[43503031]:[127.0.0.2]:[1.6,2.0]", chargers, out added, out _));
            Assert.False(added);
            Assert.Single(chargers);
            Assert.Equal("127.0.0.2", chargers[0].IP);
            Assert.Equal(2, chargers[0].ProtocolVersions.Count);

            // A line without the bracketed fields is refused.
            Assert.False(JalvirixOCPP.ParseScannedChargers("1OC:SCAN", chargers, out added, out _));
        }

        [Fact]
        public void ProfileInfoLine_OutOfRangeUnitsAreRefused()
        {
            // The two lines differ in their second and fourth fields: 2 with INVLD passes, while 4
            // with 3 is refused.
            Assert.True(JalvirixOCPP.ValidateProfileInfoStringLine("1OC:PROF:INFO:[10]:[2]:[5]:[INVLD]:[1]:[0]"));
            Assert.False(JalvirixOCPP.ValidateProfileInfoStringLine("1OC:PROF:INFO:[10]:[4]:[5]:[3]:[1]:[0]"));
        }

        [Fact]
        public void OcppOperationError_ListedCodeIsWrittenAndAnInvalidValueReadsAs255()
        {
            // The collection initializer adds one charger to the ChargersList that the constructor
            // made.
            var ocpp = new ExternalOcpp(false) { ChargersList = { new OcppCharger() } };
            // One enabled object for the operation-error signal, with ConfigID 4, tied to no
            // charger or connector (both indexes -1).
            ocpp.EnabledOcppObjects = new List<OcppObject> { new OcppObject { ConfigID = 4, ChargerIndex = -1, ConnectorIndex = -1, SignalIndex = JalvirixOCPP.SIGNAL_INF_OP_ERROR } };

            // Writing value 3 for ConfigID 4 gives a line with that signal's index in eight hex
            // digits.
            Assert.Equal("1OC:00007FAC=3", Call(ocpp, "CreateExternalUpdateValueLine", "3", 4));
            // The arguments are the line, the out value, the out config id and two more; f reads
            // as 255, and the index maps back to ConfigID 4.
            object[] args = { "1OC:00007FAC=f;1", 0.0, 0, null, false };
            Call(ocpp, "ParseExternalChangeOfValue", args);
            Assert.Equal(4, (int)args[2]);
            Assert.Equal(255, (double)args[1]);
        }

        [Fact]
        public void OcppSettings_ReadBackFromTheirXml_KeepTheExternalCentralSystem()
        {
            // An external central system with its address and port, which the XML must keep.
            var ocpp = new ExternalOcpp(false)
            {
                TcpPort = 9100,
                WorkingMode = OCPPWorkingMode.EXTERNAL,
                IpCentralSystem = "127.0.0.1",
                PortCentralSystem = 9200,
                MeterValuesData = "",
                ChargingProfiles = new List<QuameTix.Protocols.OCPP.SmartCharging.ChargingProfile>()
            };
            var doc = new XmlDocument();
            // The protocol is written under a new External element, and the returned element is
            // parsed by a second, fresh object.
            XmlElement node = (XmlElement)Call(ocpp, "GetXMLProtocol", doc.CreateElement("External"), doc);

            var copy = new ExternalOcpp(false);
            Call(copy, "ParseProtocolXML", node);

            Assert.Equal(OCPPWorkingMode.EXTERNAL, copy.WorkingMode);
            Assert.Equal((ushort)9100, copy.TcpPort);
            Assert.Equal("127.0.0.1", copy.IpCentralSystem);
            Assert.Equal((ushort)9200, copy.PortCentralSystem);
        }

        private static PrtObject Cyclic(short id, AbDataType type)
        {
            // An enabled cyclic input of the given type; inputs get InputByteOffset and
            // InputBitOffset.
            return new PrtObject { ConfigID = id, DataType = type, Direction = PrtDirection.INPUT, IsCyclic = true, Enabled = true };
        }

        [Fact]
        public void Offsets_PackBitsAndAlignWords()
        {
            var objects = new List<PrtObject> { Cyclic(0, AbDataType.ABP_BOOL), Cyclic(1, AbDataType.ABP_BOOL), Cyclic(2, AbDataType.ABP_UINT16) };
            // Without alignment, booleans share a byte: both sit in byte 0 at bits 0 and 1, and
            // the UINT16 starts at byte 1.
            JalvirixPrt.CalculateOffsets(objects, PrtOffsetMode.NOT_ALIGNMENT, true, out _, out _);
            Assert.Equal(new[] { 0, 0, 1 }, objects.Select(x => x.InputByteOffset));
            Assert.Equal(new[] { 0, 1 }, objects.Take(2).Select(x => x.InputBitOffset));

            objects = new List<PrtObject> { Cyclic(0, AbDataType.ABP_BOOL), Cyclic(1, AbDataType.ABP_FLOAT) };
            // With 16-bit alignment, the FLOAT after a BOOL at byte 0 moves up to byte 2, the next
            // even offset.
            JalvirixPrt.CalculateOffsets(objects, PrtOffsetMode.ALIGNMENT_16, true, out _, out _);
            Assert.Equal(new[] { 0, 2 }, objects.Select(x => x.InputByteOffset));
        }

        [Fact]
        public void L5xFile_IsWrittenOnlyWithAPath()
        {
            var generator = new L5XGenerator(new ExternalPrt(false, false) { EnabledPRTObjects = new List<PrtObject>() });
            // A null path is refused and reported as ERROR_INVALID_FILE.
            Assert.False(generator.GenerateFile(null, out EipL5XError error));
            Assert.Equal(EipL5XError.ERROR_INVALID_FILE, error);

            string path = Path.Combine(Path.GetTempPath(), "h10-test.l5x");
            // Even with no enabled objects, a file is written with a path, and it must have root
            // RSLogix5000Content and a controller named IBOX.
            Assert.True(generator.GenerateFile(path, out error));
            Assert.Equal(EipL5XError.NO_ERROR, error);
            var doc = new XmlDocument();
            doc.Load(path);
            Assert.Equal("RSLogix5000Content", doc.DocumentElement.Name);
            Assert.Equal("IBOX", doc.DocumentElement["Controller"].GetAttribute("Name"));
            File.Delete(path);
        }

        [Fact]
        public void MbsOcpp_OneCharger_SignalTableFillsAndTheProjectChecksOut()
        {
            var project = new QuameTix.Projects.JalvirixProjectMBSOCPP(Internal_Protocol.MBS, External_Protocol.OCPP, false);
            // Handlers are attached, as the main window attaches them, with nothing to do.
            project.UpdateNeedSave += (s, e) => { };
            project.UpdateSignalsGridView += (s, e) => { };
            // Internal defaults are set before the external XML is parsed and the signals are
            // built from it.
            project.mInternal.SetDefaultParams();
            // One enabled charger, identifier CP01, with one connector.
            XmlNode node = Xml("<ExternalProtocol><ChargersList><Charger Index='0' Enabled='True' Description='Charger 1' Identifier='CP01' Connectors='1'/></ChargersList></ExternalProtocol>");
            project.ParseExternalProtocol(node);
            project.InitializeSignals(project.mExternal.ChargersList, EventArgs.Empty);

            Assert.True(project.PopulateSignalsGridView(out List<System.Windows.Forms.DataGridViewRow> rows, out string error), error);
            // Each Modbus object must give exactly one row of the table.
            Assert.Equal(project.mInternal.MbsObjects.Count, rows.Count);
            // The string signals (charger identifiers) keep their format once shown in the table.
            Assert.Contains(project.mInternal.MbsObjects, x => x.Format == QuameTix.Protocols.MB.MbmObjectType.STRING);
            int first = -1;
            // first starts at -1 and is passed by ref; message becomes the assert's text if the
            // check fails.
            Assert.True(project.CheckProject(ref first, false, out _, out string message, out _, out _), message);
        }
    }

    /// <summary>
    /// Sharing this collection name with IrOcppProjectTests makes xUnit run these window tests one
    /// after another, never in parallel.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class PrtProjectTests
    {
        [Fact]
        public void BacnetProfinet_UdtAndTagButtons_WriteTheCyclicSignalsForThePlc()
        {
            // A BACnet server project with PROFINET outside on the KTS platform; the protocol
            // objects are taken from its mInternal and mExternal members.
            QuameTix.Projects.IntesisProject project = ProjectJobs.Create("BACnet Server", "PROFINET", PlatformGw.KTS);
            var server = (QuameTix.Protocols.BAC.Internal.InternalBacNet)ProjectJobs.Member(project, "mInternal");
            var prt = (ExternalPrt)ProjectJobs.Member(project, "mExternal");
            // A GUID in the name keeps each run's file apart; the tag list shares the base name
            // with .xlsx.
            string path = Path.Combine(Path.GetTempPath(), "prt-" + Guid.NewGuid().ToString("N") + ".udt");
            string tags = Path.ChangeExtension(path, ".xlsx");
            using (ProjectJobs.ShowForms(project, out _, out System.Windows.Forms.Form externalForm))
            {
                // Two new rows, both active, but only the first PROFINET object is cyclic.
                project.CreateNewRow();
                project.CreateNewRow();
                server.BacObjects[0].Active = true;
                server.BacObjects[1].Active = true;
                prt.PrtObjects[0].IsCyclic = true;
                // The signals grid, as the main window fills it, places the signals in the data.
                ProjectJobs.Grid(project).Dispose();

                // The save dialog that the button opens is answered with path, so the UDT is
                // written there.
                using (ProjectJobs.AnswerDialogs(path))
                    ProjectJobs.Press(externalForm, "b_exportUDT");
                using (ProjectJobs.AnswerDialogs(tags))
                    ProjectJobs.Press(externalForm, "b_exportTAG");
            }
            try
            {
                // New signals are binary outputs of the gateway (Boolean); only the cyclic one is
                // in the structure and the tag list.
                string udt = File.ReadAllText(path);
                // The search starts at the outputs structure so that the check is on its members;
                // if the name is missing, IndexOf gives -1 and Substring throws.
                string outputs = udt.Substring(udt.IndexOf("IBOX-BAC-PRT_Outputs"));
                Assert.Contains("\"" + server.BacObjects[0].Name + "\" : Bool;", outputs);
                // The second signal, which is not cyclic, appears nowhere in the file.
                Assert.DoesNotContain(server.BacObjects[1].Name, udt);
                using (var workbook = new ClosedXML.Excel.XLWorkbook(tags))
                {
                    // Skip(1) drops the header row; Single then requires exactly one tag, the
                    // cyclic signal, at %Q0.0.
                    var rows = workbook.Worksheet("PLC Tags").RowsUsed().Skip(1).ToList();
                    Assert.Equal(new[] { "Tag_" + server.BacObjects[0].Name, "IBOX-BAC-PRT", "Bool", "%Q0.0" },
                        rows.Single().Cells(1, 4).Select(x => x.GetString()));
                }
            }
            finally
            {
                // Both files are removed even when an assert fails.
                File.Delete(path);
                File.Delete(tags);
            }
        }

        [Fact]
        public void BacnetEip_L5xButton_ListsTheCyclicSignalsAsParametersOfTheInstruction()
        {
            QuameTix.Projects.IntesisProject project = ProjectJobs.Create("BACnet Server", "EtherNet/IP", PlatformGw.KTS);
            var server = (QuameTix.Protocols.BAC.Internal.InternalBacNet)ProjectJobs.Member(project, "mInternal");
            var eip = (ExternalPrt)ProjectJobs.Member(project, "mExternal");
            string path = Path.Combine(Path.GetTempPath(), "eip-" + Guid.NewGuid().ToString("N") + ".l5x");
            using (ProjectJobs.ShowForms(project, out _, out System.Windows.Forms.Form externalForm))
            {
                // Three rows, all active; only the first two are made cyclic below, so the third
                // is the one left out.
                for (int i = 0; i < 3; i++)
                {
                    project.CreateNewRow();
                    server.BacObjects[i].Active = true;
                }
                // The space in this name is why the parameter comes out as Pump_On.
                server.BacObjects[0].Name = "Pump On";
                server.BacObjects[1].Name = "Setpoint";
                // Setpoint becomes an analog output on the BACnet side and a FLOAT input of the
                // gateway, which is why it maps to REAL Input.
                server.BacObjects[1].TypeIndex = QuameTix.Protocols.BAC.BacnetType.AO;
                eip.PrtObjects[1].DataType = AbDataType.ABP_FLOAT;
                eip.PrtObjects[1].Direction = PrtDirection.INPUT;
                eip.PrtObjects[0].IsCyclic = true;
                eip.PrtObjects[1].IsCyclic = true;
                ProjectJobs.Grid(project).Dispose();

                using (ProjectJobs.AnswerDialogs(path))
                    ProjectJobs.Press(externalForm, "b_exportLSX");
            }
            try
            {
                // The gateway's input (an analog output of BACnet) first, then its output; the
                // signal that is not cyclic is left out.
                var doc = new XmlDocument();
                doc.Load(path);
                // Takes every parameter of the add-on instruction in document order, with the
                // EnableIn and EnableOut pair first.
                XmlNodeList parameters = doc.SelectNodes("/RSLogix5000Content/Controller/AddOnInstructionDefinitions/AddOnInstructionDefinition/Parameters/Parameter");
                Assert.Equal(new[] { "EnableIn BOOL Input", "EnableOut BOOL Output", "Setpoint REAL Input", "Pump_On BOOL Output" },
                    parameters.Cast<XmlElement>().Select(x => x.GetAttribute("Name") + " " + x.GetAttribute("DataType") + " " + x.GetAttribute("Usage")));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The export button of the PROFINET or EtherNet/IP form, its file dialog answered: the
        /// files of the archive it writes, by name.
        /// </summary>
        private static Dictionary<string, byte[]> Export(string externalName, string button)
        {
            QuameTix.Projects.IntesisProject project = ProjectJobs.Create("BACnet Server", externalName, PlatformGw.KTS);
            // Every export uses the same kind of project, and the zip path is unique for each
            // call.
            string path = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N") + ".zip");
            // The forms are closed when the using block ends, before the archive is read.
            using (ProjectJobs.ShowForms(project, out _, out System.Windows.Forms.Form externalForm))
            using (ProjectJobs.AnswerDialogs(path))
                ProjectJobs.Press(externalForm, button);
            try
            {
                // Each entry is extracted to memory and keyed by its file name, and ToDictionary
                // throws on a repeated name; the zip is disposed before finally deletes it, so the
                // file is no longer open.
                using (var zip = Ionic.Zip.ZipFile.Read(path))
                    return zip.Entries.ToDictionary(e => e.FileName, e =>
                    {
                        var bytes = new MemoryStream();
                        e.Extract(bytes);
                        return bytes.ToArray();
                    });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BacnetProfinet_GsdButton_ArchivesTheDescriptionAndItsPicture()
        {
            Dictionary<string, byte[]> files = Export("PROFINET", "b_exportGSD");

            var gsdml = new XmlDocument();
            using (var xml = new MemoryStream(files["GSDML-V2.35-TORRELIO-Jalvirix_PROFINET_BACnet-20200603.xml"]))
                gsdml.Load(xml);
            var names = new XmlNamespaceManager(gsdml.NameTable);
            // GSDML elements sit in this namespace, so XPath needs a prefix bound to it;
            // unprefixed names would match nothing.
            names.AddNamespace("g", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var identity = (XmlElement)gsdml.SelectSingleNode("/g:ISO15745Profile/g:ProfileBody/g:DeviceIdentity", names);
            // Vendor and device ids are read together; they also appear in the name of the picture
            // file.
            Assert.Equal("0x010C 0x001D", identity.GetAttribute("VendorID") + " " + identity.GetAttribute("DeviceID"));
            Assert.NotNull(gsdml.SelectSingleNode("//g:DeviceAccessPointList/g:DeviceAccessPointItem", names));
            // A BMP file begins with the ASCII bytes BM, so this checks that the picture is a
            // bitmap.
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(files["GSDML-010C-001D-PROFINET_BACnet_Gateway.bmp"], 0, 2));
        }

        [Fact]
        public void BacnetProfinet_ExportWindowsGsdButton_SavesTheDescriptionAsAnXmlFile()
        {
            // No extension here: the saved file is expected at this path plus .xml.
            string path = Path.Combine(Path.GetTempPath(), "gsd-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The export window is owned by the main window.
                using (ProjectJobs.BareMainWindow())
                using (var window = new frmExport(new System.Windows.Forms.DataGridView(), ProjectJobs.Create("BACnet Server", "PROFINET", PlatformGw.KTS), "Test"))
                using (ProjectJobs.AnswerDialogs(path))
                    ProjectJobs.Press(window, "b_exportGSD");

                var gsdml = new XmlDocument();
                gsdml.Load(path + ".xml");
                // LocalName ignores any namespace prefix on the root.
                Assert.Equal("ISO15745Profile", gsdml.DocumentElement.LocalName);
            }
            finally
            {
                File.Delete(path + ".xml");
            }
        }

        [Fact]
        public void BacnetEtherNetIp_EdsButton_ArchivesTheDataSheetAndItsIcon()
        {
            Dictionary<string, byte[]> files = Export("EtherNet/IP", "b_exportESD");

            // The data sheet is text, read as UTF-8 and searched for each section header and key
            // line.
            string eds = System.Text.Encoding.UTF8.GetString(files["005A000C005B0100.eds"]);
            foreach (string line in new[] { "[File]", "[Device]", "VendCode = 90;", "ProdType = 12;", "ProdCode = 91;", "[Device Classification]", "Class1 = EtherNetIP;" })
                Assert.Contains(line, eds);
            // The icon shares the data sheet's base name.
            Assert.Contains("005A000C005B0100.ico", files.Keys);
        }
    }

    [Collection("Forms shown in a window")]
    public class IrOcppProjectTests
    {
        private static object Run(object target, string name, params object[] args)
        {
            // Unlike Call, walks from the object's own class up through its base classes with
            // DeclaredOnly, because GetMethods never returns private members of a base class; the
            // first class that declares a match wins, and if none does, t reaches null and
            // GetMethods throws.
            for (Type t = target.GetType(); ; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (method != null)
                    return method.Invoke(target, args);
            }
        }

        [Fact]
        public void CheckTable_ChargerPickedBeforeTheScanStarts_CancelStopsTheCommissioning()
        {
            var comm = new SelroTor.V6CommObject(false);
            var sent = new List<string>();
            // The sender of ShowConsole is the text sent, so sent.Last() is the last command.
            comm.ShowConsole += (s, e) => sent.Add(s.ToString());
            using (var dialog = new QuameTix.Protocols.OCPP.SmartCharging.frmCheckTable(comm, new QuameTix.Protocols.OCPP.SmartCharging.ChargingProfile()))
            {
                dialog.Show();
                // An answer that lists one charger's configuration, followed by OK in the same
                // text.
                Run(dialog, "InfoReceived", "1OC:CMD:GETCONFIGCP:INDEX[0]:ID[43502D53544F5245]:CONNECTORS[2]\r\n1OC:CMD:OK", EventArgs.Empty);
                ((System.Windows.Forms.ListBox)ProjectJobs.Member(dialog, "lb_chargers")).SelectedIndex = 0;
                // The answer to STARTLISTENING comes after the charger was picked.
                Run(dialog, "InfoReceived", "1OC:CMD:OK", EventArgs.Empty);
                // Cancel, after a charger was picked and the late OK arrived, must send the stop
                // command last.
                Run(dialog, "b_cancel_Click", null, EventArgs.Empty);
                Assert.Equal("1OC:CMD:STOPCOMMISSIONCP", sent.Last());
            }
        }

        [Fact]
        public void MbsOcpp_ShownInItsForms_TakesTheIdentifierTypedAndIsSavedAndReadBack()
        {
            var project = (QuameTix.Projects.JalvirixProjectMBSOCPP)ProjectJobs.FromTemplate("IBOX_MBS_OCPP MBS-OCPP", PlatformGw.NONE);
            // Showing the form focuses its first control (a working-mode button) before the
            // project hands it the chargers.
            using (ProjectJobs.ShowForms(project, out _, out System.Windows.Forms.Form externalForm))
            {
                var identifier = (System.Windows.Forms.Control)ProjectJobs.Member(externalForm, "tb_chargeId");
                identifier.Text = "CP01";
                // The validation handler is invoked directly, as the control would raise it, so
                // the typed text reaches the charger list.
                Run(externalForm, "ValidationIdentifier", identifier, EventArgs.Empty);

                Assert.Equal("CP01", project.mExternal.ChargersList[0].Identifier);
                int first = -1;
                Assert.True(project.CheckProject(ref first, false, out _, out string message, out _, out _), message);
                // The XBL before saving must equal the XBL of the saved and re-read project,
                // compared block by block.
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(ProjectJobs.SaveAndParse(project), null)));
            }
        }

        /// <summary>
        /// Gateways added in the gateway tree of the main window's first tab, wired as the main
        /// window wires it.
        /// </summary>
        private static void AddGateways(QuameTix.Projects.IntesisProject project, System.Windows.Forms.Form host, System.Windows.Forms.Form internalForm, System.Windows.Forms.Form externalForm, int count)
        {
            // TopLevel false lets the tree be added as a child control of host; WinForms refuses a
            // top-level form there.
            var tree = new frmMultiGateway(project) { TopLevel = false };
            // After each added gateway the project rebuilds its internal and external gateway
            // arrays and then its gateways, in this order.
            tree.GatewayAddedCallback += (s, e) =>
            {
                Run(project, "InitializeInternalGatewaysArray", internalForm);
                Run(project, "InitializeExternalGatewaysArray", externalForm);
                Run(project, "InitializeGateways");
            };
            host.Controls.Add(tree);
            tree.Show();
            // General options are loaded into the tree after it is shown and before devices are
            // added.
            Run(project, "LoadGeneralConfigOptions", tree);
            var view = (System.Windows.Forms.TreeView)ProjectJobs.Member(tree, "tv_gateways");
            // The root node is selected and also passed to AddDevice, which adds count devices of
            // type AC.
            view.SelectedNode = view.Nodes[0];
            Run(tree, "AddDevice", view.Nodes[0], "AC", "", count);
        }

        [Theory]
        [InlineData("IS_IR_MNB MBS_ARRAY-IR", 68)]
        [InlineData("IS_IR_MNB BAC_ARRAY-IR", 66)]
        public void IrProject_GatewaysAddedInTheGatewayTree_BringTheirSignals(string template, int rows)
        {
            QuameTix.Projects.IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
            using (System.Windows.Forms.Form host = ProjectJobs.ShowForms(project, out System.Windows.Forms.Form internalForm, out System.Windows.Forms.Form externalForm))
            {
                AddGateways(project, host, internalForm, externalForm, 2);

                Assert.True(project.PopulateSignalsGridView(out List<System.Windows.Forms.DataGridViewRow> signals, out string error), error);
                // Two gateways give 68 rows in the Modbus template and 66 in the BACnet one.
                Assert.Equal(rows, signals.Count);
                QuameTix.Projects.IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                // The saved file must keep both gateways, and the re-read project the same number
                // of signal rows.
                Assert.Equal(2, ((System.Collections.IList)ProjectJobs.Member(parsed, "Gateways")).Count);
                Assert.True(parsed.PopulateSignalsGridView(out signals, out error), error);
                Assert.Equal(rows, signals.Count);
            }
        }

        [Fact]
        public void IrProject_DeviceDraggedWithTheRightButton_IsCopied()
        {
            QuameTix.Projects.IntesisProject project = ProjectJobs.FromTemplate("IS_IR_MNB MBS_ARRAY-IR", PlatformGw.NONE);
            using (System.Windows.Forms.Form host = ProjectJobs.ShowForms(project, out System.Windows.Forms.Form internalForm, out System.Windows.Forms.Form externalForm))
            {
                AddGateways(project, host, internalForm, externalForm, 2);
                frmMultiGateway tree = host.Controls.OfType<frmMultiGateway>().Single();
                var view = (System.Windows.Forms.TreeView)ProjectJobs.Member(tree, "tv_gateways");
                System.Windows.Forms.TreeNode root = view.Nodes[0];
                // DragEventArgs carries screen coordinates, so a point 2 pixels inside the root's
                // bounds is converted from client to screen.
                System.Drawing.Point at = view.PointToScreen(new System.Drawing.Point(root.Bounds.X + 2, root.Bounds.Y + 2));
                // The first device dropped on the project with the right button (a copy).
                var copy = System.Windows.Forms.DragDropEffects.Copy;
                // The dragged data is the root's first device, dropped on the root, with no keys
                // pressed and Copy as both allowed and chosen effect.
                Run(tree, "tv_gateways_DragDrop", view, new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject(root.Nodes[0]), 0, at.X, at.Y, copy, copy));

                // The copy is appended after the existing devices under the same name, AC 0, and
                // the project gains a third gateway.
                Assert.Equal(new[] { "AC 0", "AC 1", "AC 0" }, view.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));
                Assert.Equal(3, ((System.Collections.IList)ProjectJobs.Member(project, "Gateways")).Count);
            }
        }

        /// <summary>
        /// BACnet IR project saved on a system whose decimal separator is a comma: an object's
        /// fractional COV increment comes back as it was.
        /// </summary>
        [Fact]
        public void IrBacnetProject_FractionalCovSavedOnACommaSystem_IsReadBack()
        {
            var project = (QuameTix.Projects.Internal_BAC.JalvirixProjectBacnetIr)ProjectJobs.FromTemplate("IS_IR_MNB BAC_ARRAY-IR", PlatformGw.NONE);
            using (System.Windows.Forms.Form host = ProjectJobs.ShowForms(project, out System.Windows.Forms.Form internalForm, out System.Windows.Forms.Form externalForm))
            {
                AddGateways(project, host, internalForm, externalForm, 1);
                // The first object whose Cov is not -1 is the one whose COV increment is set to a
                // fraction.
                int analog = project.mInternal.BacObjects.FindIndex(x => x.Cov != -1);
                project.mInternal.BacObjects[analog].Cov = 0.5f;
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // de-DE uses a comma as decimal separator, so a culture-dependent format would
                // write 0.5 as 0,5.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                QuameTix.Projects.Internal_BAC.JalvirixProjectBacnetIr parsed;
                try
                {
                    parsed = (QuameTix.Projects.Internal_BAC.JalvirixProjectBacnetIr)ProjectJobs.SaveAndParse(project);
                }
                finally
                {
                    // The culture is restored even when saving throws, so later tests run with the
                    // original culture.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }

                // Exact float equality holds because 0.5 is exactly representable.
                Assert.Equal(0.5f, parsed.mInternal.BacObjects[analog].Cov);
            }
        }

        [Fact]
        public void IrProject_NewGatewaysAcParameters_OpenAndAreSaved()
        {
            var project = (QuameTix.Projects.Internal_BAC.JalvirixProjectBacnetIr)ProjectJobs.FromTemplate("IS_IR_MNB BAC_ARRAY-IR", PlatformGw.NONE);
            using (System.Windows.Forms.Form host = ProjectJobs.ShowForms(project, out System.Windows.Forms.Form internalForm, out System.Windows.Forms.Form externalForm))
            {
                AddGateways(project, host, internalForm, externalForm, 1);
                var view = (System.Windows.Forms.TreeView)ProjectJobs.Member(externalForm, "tv_gateways");
                // The first gateway under the root is selected, so the A/C parameters button acts
                // on it.
                view.SelectedNode = view.Nodes[0].Nodes[0];
                // The A/C parameters dialog as the user answers it: Mode cool ticked, then Save.
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because saving closes the dialog and
                    // would change Application.OpenForms during the loop.
                    foreach (frmAcParameters dialog in System.Windows.Forms.Application.OpenForms.OfType<frmAcParameters>().ToList())
                    {
                        ((System.Windows.Forms.CheckBox)ProjectJobs.Member(dialog, "ch_modeCool")).Checked = true;
                        ProjectJobs.Press(dialog, "b_save");
                    }
                };
                timer.Start();
                ProjectJobs.Press(externalForm, "b_acParameters");
                // Disposed once the press returns, so the timer stops ticking before later tests.
                timer.Dispose();

                var parsed = (QuameTix.Projects.Internal_BAC.JalvirixProjectBacnetIr)ProjectJobs.SaveAndParse(project);
                RcfAcParameters parameters = parsed.Gateways.Single().RcfConfig.AcParam;
                // Only cool was ticked, so heat stays off in the saved and re-read parameters.
                Assert.True(parameters.Mode[IrAcMode.COOL]);
                Assert.False(parameters.Mode[IrAcMode.HEAT]);
                // An XBL file must still be generated from the re-read project with the new
                // parameters.
                Assert.NotEmpty(JalvirixXBL.GenerateXBLFile(parsed, null));
            }
        }
    }
}
