/*
 * Wraps an HICP scanner to find modules on the local network, keep them in a list, and send
 * configuration or wink commands to the one chosen by MAC address. LoadSHICP must run first,
 * because it creates the scanner and the list and hooks OnModuleDetected. That handler appends
 * each found module and raises ModuleDetected. DetectSHICPModulesAsync starts the scan and polls
 * the shared scannedFinished flag each second, so its task completes only after StopScan sets that
 * flag and releases the scanner. Update and wink calls run the blocking module operation on a
 * thread-pool task and report a rejected password or an exception in a message box on the first
 * open form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Hms.Net.Module;
using Hms.Net.Hicp;
using System.Net.NetworkInformation;
using System.Net;
using System.Windows.Forms;
using LorriVia.Properties;
using MetroFramework;


namespace LorriVia
{
    public class SHICP
    {
        /// <summary>
        /// Starts true so the first LoadSHICP takes the StopScan path. DetectSHICPModulesAsync
        /// clears it and waits until StopScan sets it again.
        /// </summary>
        private bool scannedFinished = true;

        /// <summary>
        /// Get scanned finished status
        /// </summary>
        public bool ScannedFinished
        {
            get { return scannedFinished; }
        }

        private HicpScanner scanner;
        /// <summary>
        /// Filled by OnModuleDetected and AddModuleDetected. Each LoadSHICP replaces it with a new
        /// empty list, so earlier results are dropped.
        /// </summary>
        public List<IModule> detectedModules;

        public event EventHandler ModuleDetected;

        /// <summary>
        /// Load an SHICP scanner at start
        /// </summary>
        public void LoadSHICP()
        {
            // When no scan is running, the old scanner is disposed and cleared, so a new one is
            // created below. While a scan is running, the existing scanner is kept and only the
            // list and handler are reset.
            if (scannedFinished)
            {
                StopScan();
            }

            try
            {
                if (scanner == null)
                {
                    scanner = new HicpScanner();
                }
            }
            catch (Exception)
            {
            }

            detectedModules = new List<IModule>();

            // Removing the handler before adding it keeps exactly one subscription when LoadSHICP
            // runs again on a scanner that was kept.
            scanner.ModuleDetected -= OnModuleDetected;
            scanner.ModuleDetected += OnModuleDetected;
        }

        public void AddModuleDetected(object moduleDetected)
        {
            // The argument must implement IModule; any other object throws InvalidCastException.
            detectedModules.Add((IModule)moduleDetected);
        }

        /// <summary>
        /// Stop detecting SHICP devices 
        /// </summary>
        public void StopScan()
        {
            // Setting the flag first lets a waiting DetectSHICPModulesAsync leave its loop within
            // about one second.
            scannedFinished = true;

            if (scanner != null)
            {
                scanner.ModuleDetected -= OnModuleDetected;
                // The handler is detached before disposal, so the disposed scanner no longer
                // references this instance.
                scanner.Dispose();
                scanner = null;
            }
        }

        /// <summary>
        /// Detect all the SHICP enabled devices discoverable in the current network.
        /// </summary>
        public async Task DetectSHICPModulesAsync()
        {
            scannedFinished = false;
            try
            {
                IList<NetworkInterface> networkInterfaces = scanner.GetNetworkInterfaces().ToList();

                HicpResult result = scanner.StartScan(networkInterfaces);
                // If the scan does not start with OK, the method returns at once and
                // scannedFinished stays false. A later LoadSHICP will then keep the current
                // scanner.
                if (result == HicpResult.OK)
                {
                    while (scannedFinished == false)
                    {
                        // Polls every 1000 ms. The task completes only after StopScan has been
                        // called, for example by the caller.
                        await Task.Delay(1000);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Apply network configuration to the gateway found in the network (Write network configuration to found devices).
        /// </summary>
        public async Task SendDeviceUpdate(IPAddress ipAddress, IPAddress netmask, IPAddress gatewayIpAddress, bool isDHCP, PhysicalAddress mac, string password = "")
        {
            // Public entry point that forwards to SendUpdateAsync. The default empty password
            // skips attaching authentication.
            await SendUpdateAsync(ipAddress, netmask, gatewayIpAddress, isDHCP, mac, password);
        }

        /// <summary>
        /// Apply network configuration to the gateway found in the network.
        /// </summary>
        private async Task SendUpdateAsync(IPAddress ipAddress, IPAddress netmask, IPAddress gatewayIpAddress, bool isDHCP, PhysicalAddress mac, string password)
        {
            // Matches modules by MacId equality, and the cast assumes every stored module is a
            // ShicpModule. When nothing matches, nothing is sent and no message is shown.
            ShicpModule module = (ShicpModule)detectedModules.Find(x => ((ShicpModule)x).MacId.Equals(mac));

            if (module != null)
            {
                // The new settings are written onto the cached module object, so it holds them
                // whether or not the apply below succeeds.
                module.IpAddress = ipAddress;
                module.SubnetMask = netmask;
                module.DefaultGateway = gatewayIpAddress;
                module.IsDhcpMode = isDHCP;
                // A password is attached only when it is non-empty and the module both supports
                // and requires authentication.
                if (password != null && password != "" &&
                module.IsAuthenticationRequiredSupported &&
                module.IsAuthenticationRequired)
                {
                    module.Authentication = new PasswordSecureObject(password);
                }
                try
                {
                    // Five-second limit passed to ApplyConfiguration. Task.Run keeps the calling
                    // thread free while that blocking call runs.
                    TimeSpan operationTimeout = TimeSpan.FromSeconds(5.0);
                    ModuleOperationResult sendAsyncResult = await Task.Run(() =>
                                  module.ApplyConfiguration(operationTimeout));

                    // Only the authentication result is reported; any other result value passes
                    // silently.
                    if (sendAsyncResult.Equals(ModuleOperationResult.InvalidIPAuthentication))
                    {
                        // Uses Application.OpenForms[0] as the owner, so at least one form must be
                        // open.
                        MetroMessageBox.Show(Application.OpenForms[0],
                            Resources.message_passwordIsNotCorrect,
                            "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                }
                catch (Exception exception)
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                        "Exception occurred: " + exception.Message,
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

            }
        }

        /// <summary>
        /// Store the detected module and notify listeners.
        /// </summary>
        private void OnModuleDetected(object sender, ModuleDetectedEventArgs<IModule> e)
        {
            // Listeners receive the scanner's sender and empty EventArgs. They then read
            // detectedModules or call GetDiscoveredDeviceInfo to get details.
            detectedModules.Add(e.DetectedModule);
            ModuleDetected(sender, new EventArgs());
        }

        /// <summary>
        /// Get module information from a detected module
        /// </summary>
        public LorriViaModuleInfo GetDiscoveredDeviceInfo(IModule item)
        {
            // The cast requires a ShicpModule, and the result is a detached LorriViaModuleInfo
            // snapshot.
            return new LorriViaModuleInfo((ShicpModule)item);
        }

        /// <summary>
        /// Check if device receives Wink command.
        /// </summary>
        public bool IsWinkable(PhysicalAddress mac)
        {
            // Uses the same MAC lookup as SendUpdateAsync.
            ShicpModule module = (ShicpModule)detectedModules.Find(x => ((ShicpModule)x).MacId.Equals(mac));
            return module.IsWinkable;
        }

        /// <summary>
        /// Wink the gateway found in the network
        /// </summary>
        public async Task SendWink(PhysicalAddress mac, string password)
        {
            await Wink(mac, password);
        }

        private async Task Wink(PhysicalAddress mac, string password)
        {
            // Uses the same MAC lookup and password rule as SendUpdateAsync, but runs Wink instead
            // of applying settings.
            ShicpModule module = (ShicpModule)detectedModules.Find(x => ((ShicpModule)x).MacId.Equals(mac));
            if (password != null && password != "" &&
                 module.IsAuthenticationRequiredSupported &&
                 module.IsAuthenticationRequired)
            {
                module.Authentication = new PasswordSecureObject(password);
            }

            try
            {
               

                // Three-second limit, shorter than the five seconds used for applying
                // configuration.
                TimeSpan operationTimeout = TimeSpan.FromSeconds(3.0);
                ModuleOperationResult sendAsyncResult = await Task.Run(() =>
                    module.Wink(operationTimeout));

                if (sendAsyncResult.Equals(ModuleOperationResult.InvalidIPAuthentication))
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                        Resources.message_passwordIsNotCorrect,
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from Wink are reported as a warning box showing the exception
                // message, the same way as for configuration updates.
                MetroMessageBox.Show(Application.OpenForms[0],
                    "Exception occurred: " + exception.Message,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            
        }
    }
}
