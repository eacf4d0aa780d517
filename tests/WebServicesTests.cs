using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.IR;
using QuameTix.Protocols.MB.External;
using WebApi;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// The web services stand-in (stubs/webapi) serving a copy of its example files, with the
    /// program's setting pointing every web address at it, for the tests of a class.
    /// </summary>
    public sealed class WebServicesFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "webapi-" + Guid.NewGuid().ToString("N"));
        public readonly string Examples;
        public readonly WebApiStandIn Server;

        public WebServicesFixture()
        {
            // The kernel32 and user32 stand-ins beside the program, as RootTests puts them.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RootTests).TypeHandle);
            string testDir = Path.GetDirectoryName(new Uri(typeof(WebServicesFixture).Assembly.CodeBase).LocalPath);
            Examples = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "stubs", "webapi", "examples"));
            Copy(Examples, Root);
            Server = new WebApiStandIn(Root);
            Server.Start();
            Environment.SetEnvironmentVariable(WebAddress.SETTING, Server.Address);
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(WebAddress.SETTING, null);
            Server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// The program's web jobs against the web services stand-in: the firmware catalogue, the
    /// firmware window's check, the template explorer, Help > Check for updates, the news, the
    /// satisfaction survey and the IR catalogue.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class WebServicesTests : IClassFixture<WebServicesFixture>
    {
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly WebServicesFixture web;

        public WebServicesTests(WebServicesFixture web)
        {
            this.web = web;
        }

        private static void WaitFor(Func<bool> done, string what)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            Assert.True(done(), what);
        }

        /// <summary>
        /// Hands each modal window that is open (a message box with its text) to answer.
        /// </summary>
        private static System.Windows.Forms.Timer Answer(Action<Form, string> answer)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Mono's message box keeps its text in a field of its own form.
                    string text = string.Join("\n", dialog.GetType().GetFields(ANY)
                        .Where(f => f.FieldType == typeof(string) && f.DeclaringType == dialog.GetType())
                        .Select(f => (string)f.GetValue(dialog)).Where(v => !string.IsNullOrEmpty(v)));
                    answer(dialog, text);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The download dialog's WebClient hands its end back through the thread's
        /// synchronization context, which brings it to the program's window thread. Mono's
        /// Windows Forms context, which each new control puts in place, posts to the thread that
        /// made the first one: in a test run an earlier test's thread, which no longer runs
        /// messages, so the dialog sometimes never closed. While this one is in place, it posts to
        /// the test's thread, where the dialog runs.
        /// </summary>
        private sealed class WindowThreadContext : SynchronizationContext, IDisposable
        {
            private readonly Control control = new Control();
            private readonly SynchronizationContext previous = Current;

            public WindowThreadContext()
            {
                control.CreateControl();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SetSynchronizationContext(this);
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                control.BeginInvoke(d, state);
            }

            public void Dispose()
            {
                SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
                control.Dispose();
            }
        }

        /// <summary>A text of the program's resources.</summary>
        private static string Message(string name)
        {
            return (string)typeof(IntesisUpdater).Assembly.GetType("QuameTix.Properties.Resources").GetProperty(name, ANY).GetValue(null);
        }

        [Fact]
        public void FirmwareCatalogueAtStart_IsSavedWithTheFirmwareAndImagesItLinks()
        {
            var manager = new GwManager();
            Assert.True((bool)typeof(GwManager).GetMethod("GetFirmwaresFromApi", ANY).Invoke(manager, null));

            Assert.Equal(ApiStatus.FINISHED, manager.Status);
            Assert.Equal(new[] { "IBOX-BAC-KNX", "IBOX-BAC-MBM" }, manager.Firmwares.Select(f => f.Application.Name));
            Assert.Contains("fw-ibox-bac-mbm-110", File.ReadAllText(manager.FirmwareFilePath));
            string firmware = manager.GetFwFile(manager.Firmwares[0]);
            WaitFor(() => File.Exists(firmware) && new FileInfo(firmware).Length > 0, "firmware file not downloaded: " + firmware);
            Assert.Equal(File.ReadAllBytes(Path.Combine(web.Examples, "downloads.example", "firmware", "IBOX-BAC-KNX_1.2.0.is6")), File.ReadAllBytes(firmware));
            Assert.True(manager.GetImageFileFromAppId(AppId.IBOX_BAC_KNX, out string image, "connection-diagram_kt", PlatformGw.KTS));
            WaitFor(() => File.Exists(image), "image not downloaded: " + image);
            // The wiring diagram of 128 units, which the catalogue does not link, is not found.
            Assert.False(manager.GetImageFileFromAppId(AppId.IBOX_BAC_KNX, out image, out string link, "connection-diagram-128_kt", GwManager.LINK_SLUG, PlatformGw.KTS));
        }

        [Fact]
        public void FirmwareCatalogueAtStart_DownloadsAgainAFirmwareWhoseDownloadFailed()
        {
            // As the main window does at each start, on a thread of its own.
            var manager = new GwManager();
            Func<bool> start = () =>
            {
                bool done = false;
                var thread = new Thread(() => done = (bool)typeof(GwManager).GetMethod("GetFirmwaresFromApi", ANY).Invoke(manager, null));
                thread.Start();
                thread.Join();
                return done;
            };
            Assert.True(start());
            string firmware = manager.GetFwFile(manager.Firmwares[0]);
            string served = Path.Combine(web.Root, "downloads.example", "firmware", "IBOX-BAC-KNX_1.2.0.is6");
            WaitFor(() => File.Exists(firmware) && new FileInfo(firmware).Length > 0, "firmware file not downloaded: " + firmware);

            // The firmware file lost, and the server failing its download at this start.
            File.Delete(firmware);
            File.Move(served, served + ".gone");
            try
            {
                Assert.True(start());
            }
            finally
            {
                File.Move(served + ".gone", served);
            }

            // The next start downloads it again.
            Assert.True(start());
            WaitFor(() => File.Exists(firmware) && new FileInfo(firmware).Length > 0, "firmware file not downloaded again: " + firmware);
            Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(firmware));
        }

        [Fact]
        public void FirmwareCatalogueAtStart_GoesOnPastAFirmwareWhoseSavedDescriptionReadsAsNothing()
        {
            var manager = new GwManager();
            MethodInfo start = typeof(GwManager).GetMethod("GetFirmwaresFromApi", ANY);
            Assert.True((bool)start.Invoke(manager, null));
            string firmware = manager.GetFwFile(manager.Firmwares[0]);
            WaitFor(() => File.Exists(firmware) && new FileInfo(firmware).Length > 0, "firmware file not downloaded: " + firmware);
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(firmware), "firmware.json"), "null");

            Assert.True((bool)start.Invoke(manager, null));
            Assert.Equal(ApiStatus.FINISHED, manager.Status);
        }

        [Fact]
        public void DownloadsFromTheCatalogue_FailWhenTheServerAnswersNothing()
        {
            var manager = new GwManager();
            string catalogue = Path.Combine(web.Root, "api.firmware-portal.example", "v1", "firmware", "index.json");
            string served = File.ReadAllText(catalogue);
            File.WriteAllText(catalogue, "null");
            try
            {
                Assert.False(manager.DownloadFirmwareFromBackOffice("1", out Firmware firmware, out string path));
                Assert.False(manager.DownloadImageFromBackOffice(AppId.IBOX_BAC_KNX, out path, "template_kt", PlatformGw.KTS));
                Assert.False(manager.DownloadImageFromBackOffice(AppId.IBOX_BAC_KNX, out string link, out path, GwManager.LINK_SLUG, PlatformGw.KTS));
            }
            finally
            {
                File.WriteAllText(catalogue, served);
            }
        }

        [Fact]
        public void NewProjectWizard_ShowsTheGatewayImageOfTheCatalogue()
        {
            var manager = new GwManager();
            Assert.True((bool)typeof(GwManager).GetMethod("GetFirmwaresFromApi", ANY).Invoke(manager, null));
            Assert.True(manager.GetImageFileFromAppId(AppId.IBOX_BAC_MBM, out string image, "template_rt", PlatformGw.RT));
            WaitFor(() => File.Exists(image), "image not downloaded: " + image);

            // The server gone, the wizard has only the image the catalogue brought.
            Environment.SetEnvironmentVariable(WebAddress.SETTING, "http://127.0.0.1:9");
            string folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(GwManager).Assembly.CodeBase).LocalPath), "templates");
            try
            {
                using (var selector = new frmGatewaySelector(manager))
                {
                    selector.EnableNextButton += (s, e) => { };
                    // The templates as the wizard's Load reads them from the folder beside the program.
                    typeof(frmGatewaySelector).GetField("_templates", ANY).SetValue(selector, new List<TemplateProject>());
                    foreach (string file in Directory.GetFiles(folder))
                        typeof(frmGatewaySelector).GetMethod("LoadTemplateInformation", ANY).Invoke(selector, new object[] { file });
                    typeof(frmGatewaySelector).GetMethod("LoadTemplates", ANY).Invoke(selector, null);
                    var grid = (DataGridView)selector.Controls.Find("dgv_templates", true)[0];

                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString().StartsWith("IBOX_BAC_MBM ")).Cells[0];

                    Assert.Equal(PlatformGw.RT, selector.Platform);
                    var picture = (PictureBox)selector.Controls.Find("img_gateway", true)[0];
                    Assert.NotNull(picture.Image);
                    Assert.Equal(new System.Drawing.Size(240, 150), picture.Image.Size);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(WebAddress.SETTING, web.Server.Address);
            }
        }

        [Fact]
        public void FirmwareCheck_OffersTheNewerFirmwareAndDownloadsIt()
        {
            // As the firmware window's Check firmware update does for a gateway running
            // IBOX-BAC-KNX 1.0.0 (compatibility id 1): its FirmwareAvailable handler shows the
            // offer and, accepted, downloads the firmware, which the window then loads.
            var server = new JalvirixServer();
            Version offered = null;
            Firmware firmware = null;
            server.FirmwareAvailable += (s, e) =>
            {
                offered = (Version)s;
                firmware = (Firmware)e.Args[0];
                typeof(JalvirixServer).GetMethod("DownloadFirmwareFromServer", ANY).Invoke(server, new object[] { offered, firmware });
            };
            using (new WindowThreadContext())
                Assert.True((bool)typeof(JalvirixServer).GetMethod("DownloadFirmwareIfNeed", ANY).Invoke(server, new object[] { "1.0.0", null, "1", null, false, false }));

            Assert.Equal(new Version(1, 2, 0), offered);
            Assert.Equal("BACnet server - KNX: faster start-up.", firmware.Description);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "IBOX-BAC-KNX"), server.OutputFile);
            Assert.Equal(File.ReadAllBytes(Path.Combine(web.Examples, "downloads.example", "firmware", "IBOX-BAC-KNX_1.2.0.is6")), File.ReadAllBytes(server.OutputFile));
            File.Delete(server.OutputFile);
        }

        [Fact]
        public void TemplateExplorer_ListsTheServersTemplatesAndDownloadsTheChosenOne()
        {
            // As the template explorer does for the Modbus master templates window of a KNX
            // project: it lists the server's manufacturers and templates, Save downloads the
            // chosen one to temp.tmplt, and the templates window loads it as a protected template.
            Type serverType = typeof(IntesisUpdater).Assembly.GetType("QuameTix.TemplateServer");
            object server = Activator.CreateInstance(serverType, Internal_Protocol.KNX, External_Protocol.MBM);
            object[] args = { null };
            var manufacturers = (List<ManufacturerApiListModel>)serverType.GetMethod("GetManufacturersList", ANY).Invoke(server, args);
            Assert.Equal(ServerError.NO_ERROR, args[0]);
            var templates = (List<TemplateApiListModel>)serverType.GetMethod("GetTemplatesList", ANY).Invoke(server, args);
            Assert.Equal(ServerError.NO_ERROR, args[0]);
            Assert.Equal(new[] { "Example Meters", "Demo Energy" }, manufacturers.Select(m => m.name));
            TemplateApiListModel chosen = Assert.Single(templates);

            string file = Path.Combine(Path.GetTempPath(), "temp.tmplt");
            using (new WindowThreadContext())
            using (var download = new frmDownloadUpdateDlg(chosen.file, false, file))
                Assert.Equal(DialogResult.OK, download.ShowDialog());

            var template = new ModbusTemplate();
            Assert.True(template.Load(file, Internal_Protocol.KNX, out ModbusTemplateError error, true, chosen.manufacturer.name), error.ToString());
            Assert.Equal("EM-100", template.MBMDevice.Name);
            Assert.Equal("Example Meters", template.MBMDevice.Manufacturer);
            Assert.Equal(new[] { "Active power", "Active energy" }, template.KNXObjects.Select(o => o.Description));
            File.Delete(file);

            // A file the server does not have is no download.
            using (new WindowThreadContext())
            using (var download = new frmDownloadUpdateDlg(chosen.file.Replace("em-100", "em-999"), false, file))
                Assert.Equal(DialogResult.Cancel, download.ShowDialog());
            File.Delete(file);
        }

        [Fact]
        public void CheckForUpdates_OffersTheNewerVersionTheServerLists()
        {
            var shown = new List<string>();
            using (Answer((dialog, text) => { shown.Add(text); dialog.Close(); }))
            {
                IntesisUpdater.Start(JalvirixOem.UpdateURL);
            }

            string offer = Assert.Single(shown);
            Assert.Contains(Message("warning_updateMessage") + " (2.0.0)", offer);
            Assert.Contains("faster project loading", offer);
        }

        [Fact]
        public void CheckForUpdates_SaysUpToDateWithNothingNewer_AndThatItFailedWithNoServer()
        {
            string software = Path.Combine(web.Root, "test-api-tools.jalvirix.example", "v1", "software");
            var shown = new List<string>();
            string[] files = { Path.Combine(software, "index.json"), Path.Combine(software, "sw-ibmaps-200.json") };
            string[] saved = files.Select(File.ReadAllText).ToArray();
            try
            {
                // Not an official version, so not offered.
                foreach (string file in files)
                    File.WriteAllText(file, File.ReadAllText(file).Replace("\"2.0.0\"", "\"2.0.1\""));
                using (Answer((dialog, text) => { shown.Add(text); dialog.Close(); }))
                {
                    IntesisUpdater.Start(JalvirixOem.UpdateURL);
                    Environment.SetEnvironmentVariable(WebAddress.SETTING, "http://127.0.0.1:9");
                    IntesisUpdater.Start(JalvirixOem.UpdateURL);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(WebAddress.SETTING, web.Server.Address);
                for (int i = 0; i < files.Length; i++)
                    File.WriteAllText(files[i], saved[i]);
            }

            Assert.Equal(2, shown.Count);
            Assert.Contains(Message("message_upToDate"), shown[0]);
            Assert.Contains(Message("error_rcfConnectServer"), shown[1]);
        }

        [Fact]
        public void News_IsOpenedOnlyWhileItsPageAnswers()
        {
            // The main window opens its news panel only when this check passes.
            Assert.True(CommonUtils.CheckConnection(JalvirixOem.NewsURL));
            Environment.SetEnvironmentVariable(WebAddress.SETTING, "http://127.0.0.1:9");
            try
            {
                Assert.False(CommonUtils.CheckConnection(JalvirixOem.NewsURL));
            }
            finally
            {
                Environment.SetEnvironmentVariable(WebAddress.SETTING, web.Server.Address);
            }
        }

        [Fact]
        public void SatisfactionSurvey_PostsTheRatingForTheServersSoftwareId()
        {
            var software = (SwApiListModel)typeof(JalvirixNps).GetMethod("GetSoftwareFromServer", ANY).Invoke(null, null);
            Assert.Equal("sw-ibmaps-200", software.Id);

            using (var survey = new frmNPS())
            {
                survey.Show();
                ((RadioButton)ProjectJobs.Member(survey, "rb_9")).Checked = true;
                ((Control)ProjectJobs.Member(survey, "tb_comments")).Text = "Works well here";
                // What Save does with the software id it keeps in the registry; the registry
                // step after the rating fails here, as the test host names no key for it (no
                // entry assembly).
                try
                {
                    typeof(frmNPS).GetMethod("AutheticateAndSubmit", ANY).Invoke(survey, new object[] { software.Id });
                }
                catch (TargetInvocationException)
                {
                }
            }

            string rating = web.Server.Posted.Single(p => p.StartsWith("/api-tools.vendor.example/v1/software-type/ibmaps/rating "));
            Assert.Contains("\"softwareId\":\"sw-ibmaps-200\"", rating);
            Assert.Contains("\"rating\":9", rating);
            Assert.Contains("\"comment\":\"Works well here\"", rating);
        }

        [Fact]
        public void IrProject_TakesItsBrandsAndModelsFromTheServer()
        {
            var project = ProjectJobs.FromTemplate("IS_IR_MNB BAC_ARRAY-IR", PlatformGw.NONE);

            var brands = ((ExternalIR)ProjectJobs.Member(project, "mExternal")).Brands;
            Assert.Equal(new[] { "Example Air", "Demo Cool" }, brands.Select(b => b.Name));
            Assert.Equal(new[] { "EA wall unit", "EA cassette" }, brands[0].Models.Select(m => m.Name));
            Assert.Equal(new[] { 120, 121 }, brands[0].Models.Select(m => m.RcfPublicId));
            // The remote-code files the catalogue links, downloaded beside it.
            string folder = (string)ProjectJobs.Member(new QuameTix.Protocols.IR.Models.RcfManager(""), "rcfModelFolder");
            WaitFor(() => brands[0].Models[0].GetRcfFileUrl(folder) != null, "remote-code file not downloaded");
            Assert.Equal(File.ReadAllText(Path.Combine(web.Examples, "downloads.example", "rcf", "RCF_120.rcf")), File.ReadAllText(brands[0].Models[0].GetRcfFileUrl(folder)));
        }
    }
}
