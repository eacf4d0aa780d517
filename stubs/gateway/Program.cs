// Starts one of the device stand-ins on this machine and serves until stopped (Ctrl+C or kill).
//   StandIns.exe gateway [--port 23] [--password admin] [--cfg FILE] [--sn SN] [--name NAME] [--app APPNAME] [--version V] [--license N]
//                        [--platform NAME] [--compid N] [--appid N] [--dhcp ON|OFF] [--answers FILE] [--values FILE] [--datetime "dd/MM/yyyy HH:mm:ss"] [--serial DEVICE]
//   StandIns.exe hicp [--mac 00-30-11-00-00-01] [--ip 127.0.0.1] [--password PWD] [--description TEXT]
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || (args[0] != "gateway" && args[0] != "hicp"))
            {
                Console.Error.WriteLine("usage: StandIns.exe gateway [--port N] [--password PWD] [--cfg FILE] [--sn SN] [--name NAME] [--app APPNAME] [--version V] [--license N] [--platform NAME] [--compid N] [--appid N] [--dhcp ON|OFF] [--answers FILE]");
                Console.Error.WriteLine("                           [--values FILE] [--datetime \"dd/MM/yyyy HH:mm:ss\"] [--serial DEVICE]");
                Console.Error.WriteLine("       StandIns.exe hicp [--mac MAC] [--ip ADDRESS] [--password PWD] [--description TEXT]");
                return 2;
            }

            var options = new Dictionary<string, string>();
            for (int i = 1; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-')] = args[i + 1];
            Func<string, string, string> option = (name, byDefault) => options.ContainsKey(name) ? options[name] : byDefault;

            IDisposable standIn;
            if (args[0] == "gateway")
            {
                var gateway = new GatewayStandIn(int.Parse(option("port", "23")), option("password", "admin"))
                {
                    SerialNumber = option("sn", "SI000001"),
                    GatewayName = option("name", "StandIn"),
                    AppName = option("app", "STANDIN"),
                    AppVersion = option("version", "1.0.0"),
                    AppLicense = option("license", null),
                    Platform = option("platform", null),
                    CompatibilityId = option("compid", null),
                    ApplicationId = option("appid", null),
                    Dhcp = option("dhcp", "OFF"),
                };
                if (options.ContainsKey("answers"))
                    gateway.LoadAnswers(options["answers"]);
                if (options.ContainsKey("values"))
                    gateway.LoadValues(options["values"]);
                if (options.ContainsKey("datetime") && !gateway.SetClock(options["datetime"]))
                {
                    Console.Error.WriteLine("--datetime takes dd/MM/yyyy HH:mm:ss");
                    return 2;
                }
                if (options.ContainsKey("cfg"))
                    gateway.LoadConfiguration(options["cfg"]);
                gateway.Start();
                if (options.ContainsKey("serial"))
                    gateway.ServeSerial(options["serial"]);
                Console.WriteLine("gateway stand-in on 127.0.0.1:" + gateway.Port + (gateway.AnswersDiscovery ? ", discovery on UDP 23" : "")
                    + (options.ContainsKey("serial") ? ", serial line " + options["serial"] : ""));
                standIn = gateway;
            }
            else
            {
                var module = new HicpModuleStandIn(option("mac", "00-30-11-00-00-01"), option("ip", "127.0.0.1"), option("password", ""))
                {
                    Description = option("description", "Stand-in module"),
                };
                module.Start();
                Console.WriteLine("HICP module stand-in " + module.Mac + " on 127.0.0.1:" + HicpModuleStandIn.HicpPort);
                standIn = module;
            }

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            standIn.Dispose();
            return 0;
        }
    }
}
