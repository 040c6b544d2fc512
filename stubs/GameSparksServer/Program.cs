// Runs the GameSparks server stand-in until standard input closes or Ctrl+C: the port comes from the first argument
// ("port" or "host:port"), else from the GAMESPARKS_SERVER setting ("host:port"), else 7350; it listens on loopback.
using System;
using System.Net;
using System.Threading;

namespace GameSparksServer
{
    public static class Program
    {
        private const int DefaultPort = 7350;

        public static int Main(string[] args)
        {
            var setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESPARKS_SERVER");
            var port = DefaultPort;
            if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting.Substring(setting.LastIndexOf(':') + 1), out port))
            {
                Console.Error.WriteLine("No port in '" + setting + "'");
                return 1;
            }
            var done = new ManualResetEvent(false);
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine("GameSparks server stand-in listening on " + IPAddress.Loopback + ":" + server.Port);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    done.Set();
                };
                var input = new Thread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    done.Set();
                });
                input.IsBackground = true;
                input.Start();
                done.WaitOne();
            }
            return 0;
        }
    }
}
