/*
 * Exercises the post-install installer: Commit must start the driver setup copied into a temporary
 * target folder, and the FTDI check must find all three libraries anywhere below a folder. Each
 * test gets its own folder, named by a GUID. The constructor creates the subfolders a/b and c, and
 * Dispose, which xUnit calls after each test, deletes the folder recursively.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using PostActionsInstallation;
using Xunit;

namespace QuameTix.Tests
{
    public class InstallerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "ftdi-" + Guid.NewGuid().ToString("N"));

        public InstallerTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            Directory.CreateDirectory(Path.Combine(root, "c"));
        }

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// Creates an empty file from path parts joined under root; the folders must already exist,
        /// which the constructor ensures for a/b and c.
        /// </summary>
        private void Touch(params string[] parts) => File.WriteAllText(Path.Combine(root, Path.Combine(parts)), "");

        [Fact]
        public void Commit_RunsTheDriverSetupOfTheTargetFolder()
        {
            // As the installer host: a context with targetdir, Install, then Commit. The system
            // folder holds no FTDI driver here, so Commit starts drivers\CDM21228_Setup.exe (the
            // stand-in). Mono's InstallContext lowers the value's case; the temp path is lower case.
            string testDir = Path.GetDirectoryName(new Uri(typeof(InstallerTests).Assembly.CodeBase).LocalPath);
            // Four levels up from the test assembly's folder is the folder that holds stubs.
            string setup = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "stubs", "ftdi", "CDM21228_Setup.exe"));
            Directory.CreateDirectory(Path.Combine(root, "drivers"));
            File.Copy(setup, Path.Combine(root, "drivers", "CDM21228_Setup.exe"));
            var installer = new Installer1 { Context = new InstallContext(null, new[] { "targetdir=" + root }) };
            var state = new Hashtable();
            // Install runs first with the same state table, as the installer host would run it,
            // and only then Commit.
            installer.Install(state);
            installer.Commit(state);
            Assert.StartsWith("CDM21228_Setup ran", File.ReadAllText(Path.Combine(root, "drivers", "CDM21228_Setup.log")));
        }

        [Fact]
        public void ExistDriverFTDI_FindsEveryLibraryInSubfolders()
        {
            Touch("a", "b", "ftbusui.dll");
            Touch("c", "ftd2xx.dll");
            Touch("ftserui2.dll");
            // The three libraries lie at three depths, so the search must go through subfolders.
            Assert.True(new Installer1().ExistDriverFTDI(root));
        }

        [Fact]
        public void ExistDriverFTDI_FalseWhenOneLibraryIsMissing()
        {
            Touch("a", "b", "ftbusui.dll");
            Touch("ftserui2.dll");
            // ftd2xx.dll is left out, and one missing library is enough to give false.
            Assert.False(new Installer1().ExistDriverFTDI(root));
        }
    }
}
