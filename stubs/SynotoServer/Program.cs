// Stand-in for the remote cloud data service that the provider talks to: a small working
// replacement of its CSV, JSON and DataLake REST APIs, written from what src/Manager sends.
// Usage: SynotoServer.exe [--port N] [--access-code C] [--user U] [--password P] [--api-key K]
// It runs until it is stopped.
using System;
using System.Collections.Generic;

namespace SynotoServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                settings[args[i]] = args[i + 1];
            }
            Func<string, string, string> get = (key, def) => settings.ContainsKey(key) ? settings[key] : def;
            var server = new Server(int.Parse(get("--port", "8080")), get("--access-code", ""),
                get("--user", ""), get("--password", ""), get("--api-key", ""));
            server.Start();
            Console.WriteLine("Listening on {0}; stop with Ctrl+C.", server.Prefix);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
