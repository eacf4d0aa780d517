/*
 * Runs an HICP module process on loopback once per test class and checks two things: that a scan
 * with SHICP finds it, and that a device update sent to its MAC changes the settings a later scan
 * reports. Scan loads SHICP, subscribes to ModuleDetected, starts the asynchronous scan and waits
 * for the first detection. It then stops the scan and waits for the task to end before reading the
 * detected modules.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using LorriVia;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// One HICP module stand-in (UDP 3250 on 127.0.0.1) for the tests of a class.
    /// </summary>
    public sealed class HicpModuleFixture : IDisposable
    {
        public const string Mac = "00-30-11-0A-0B-0C";
        /// <summary>
        /// Created with the fixture, so the module process runs for as long as the test class does
        /// and is ended by Dispose.
        /// </summary>
        private readonly StandInProcess module = new StandInProcess("hicp --mac " + Mac + " --description TestModule");

        public void Dispose() => module.Dispose();
    }

    public class LorriViaTests : IClassFixture<HicpModuleFixture>
    {
        /// <summary>
        /// The fixture is taken only so xUnit creates the module before any test runs; no reference
        /// to it is kept.
        /// </summary>
        public LorriViaTests(HicpModuleFixture module)
        {
        }

        /// <summary>
        /// Scans until the stand-in module is found (at most ten seconds) and returns its info.
        /// </summary>
        private static LorriViaModuleInfo Scan(SHICP shicp)
        {
            var found = new ManualResetEventSlim();
            shicp.LoadSHICP();
            // The handler is attached before the scan starts, so a module that answers at once
            // still sets the event.
            shicp.ModuleDetected += (s, e) => found.Set();
            Task scan = shicp.DetectSHICPModulesAsync();
            Assert.True(found.Wait(10000), "no module answered the scan");
            shicp.StopScan();
            Assert.True(scan.Wait(5000), "the scan did not end");

            // Single throws unless exactly one detected module carries the fixture's MAC, so other
            // modules that answer do not change the result.
            return shicp.detectedModules.Select(shicp.GetDiscoveredDeviceInfo)
                .Single(m => m.Mac.Equals(PhysicalAddress.Parse(HicpModuleFixture.Mac)));
        }

        [Fact]
        public void ScanFindsTheModule()
        {
            LorriViaModuleInfo info = Scan(new SHICP());

            Assert.Equal(IPAddress.Loopback, info.IpAddress);
            Assert.False(info.IsDHCP);
            Assert.Equal("TestModule", info.Description);
            // The expected ID equals the last four bytes of the fixture's MAC, 11-0A-0B-0C, read
            // most significant byte first.
            Assert.Equal(0x110A0B0Cu, info.ID);
        }

        [Fact]
        public void DeviceUpdateWritesTheSettingsToTheModuleWithThatMac()
        {
            var shicp = new SHICP();
            Scan(shicp);
            PhysicalAddress mac = PhysicalAddress.Parse(HicpModuleFixture.Mac);

            Assert.True(shicp.SendDeviceUpdate(IPAddress.Parse("127.0.0.1"), IPAddress.Parse("255.255.0.0"),
                IPAddress.Parse("127.0.0.254"), false, mac).Wait(10000));

            // The same SHICP instance scans again, and the new settings are read from the module's
            // fresh answer.
            LorriViaModuleInfo info = Scan(shicp);
            Assert.Equal(IPAddress.Parse("255.255.0.0"), info.Netmask);
            Assert.Equal(IPAddress.Parse("127.0.0.254"), info.GatewayIpAddress);
        }
    }
}
