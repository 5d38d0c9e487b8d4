// The server stand-in's command line: `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`
// (that address is the default); it serves until Ctrl+C.
using System;
using System.Linq;

namespace ServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            var urls = "http://127.0.0.1:5080";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length)
                    urls = args[++i];
                else if (args[i].StartsWith("--urls="))
                    urls = args[i].Substring("--urls=".Length);
            }
            var server = StandIn.Start(urls);
            Console.WriteLine("Server stand-in listening on " + server.Url);
            server.WaitForShutdown();
        }
    }
}
