// Starts the web services stand-in (WebApiStandIn) on 127.0.0.1 and serves until stopped
// (Ctrl+C or kill):
//   WebApi.exe --root DIR [--port 8080]
using System;
using System.Collections.Generic;
using System.Threading;

namespace WebApi
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-')] = args[i + 1];
            if (!options.ContainsKey("root"))
            {
                Console.Error.WriteLine("usage: WebApi.exe --root DIR [--port N]");
                return 2;
            }

            using (var standIn = new WebApiStandIn(options["root"], options.ContainsKey("port") ? int.Parse(options["port"]) : 0) { Log = Console.Out })
            {
                standIn.Start();
                Console.WriteLine("web services stand-in on " + standIn.Address + " (set QUAMETIX_WEB_BASE=" + standIn.Address + ")");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
