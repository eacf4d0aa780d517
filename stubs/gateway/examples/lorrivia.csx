// LorriVia example: scan for HICP modules for three seconds and list the ones found (the HICP
// module stand-in answers on 127.0.0.1). Run from the repository root:
//   csharp -r:LorriVia/bin/Debug/net48/Stubs.dll -r:LorriVia/bin/Debug/net48/LorriVia.dll stubs/gateway/examples/lorrivia.csx
using System.Threading.Tasks;
using LorriVia;

var shicp = new SHICP();
shicp.LoadSHICP();
shicp.ModuleDetected += (s, e) => { };
Task scan = shicp.DetectSHICPModulesAsync();
Task.Delay(3000).Wait();
shicp.StopScan();
scan.Wait();
foreach (var module in shicp.detectedModules)
{
    LorriViaModuleInfo info = shicp.GetDiscoveredDeviceInfo(module);
    print(string.Format("{0}  {1}  mask {2}  gateway {3}  dhcp {4}  id {5}  {6}",
        info.Mac, info.IpAddress, info.Netmask, info.GatewayIpAddress, info.IsDHCP, info.ID, info.Description));
}
print(shicp.detectedModules.Count + " module(s) found");
