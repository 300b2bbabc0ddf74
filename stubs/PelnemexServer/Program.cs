// Stand-in for the Pelnemex collections server ("Pelnemex API") that the RalnoVo client talks to.
// Usage: PelnemexServer.exe [prefix [dataFolder]], default prefix http://localhost/officeConnect/.
using System;
using System.Threading;

namespace PelnemexServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = Server.Start(args.Length > 0 ? args[0] : "http://localhost/officeConnect/",
                args.Length > 1 ? args[1] : null);
            Console.WriteLine("Pelnemex server listening on " + server.Prefix);
            // Works without standard input too (services, CI): the listener threads do the work.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
