using System;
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

        private void Touch(params string[] parts) => File.WriteAllText(Path.Combine(root, Path.Combine(parts)), "");

        [Fact]
        public void ExistDriverFTDI_FindsEveryLibraryInSubfolders()
        {
            Touch("a", "b", "ftbusui.dll");
            Touch("c", "ftd2xx.dll");
            Touch("ftserui2.dll");
            Assert.True(new Installer1().ExistDriverFTDI(root));
        }

        [Fact]
        public void ExistDriverFTDI_FalseWhenOneLibraryIsMissing()
        {
            Touch("a", "b", "ftbusui.dll");
            Touch("ftserui2.dll");
            Assert.False(new Installer1().ExistDriverFTDI(root));
        }
    }
}
