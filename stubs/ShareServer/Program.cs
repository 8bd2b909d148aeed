// Stands in for the share server's host: ShareServer.exe <address> <folder> serves the shares of the folder at the address until it is stopped.
using System;
using System.Threading;

namespace ShareServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ShareServer <address, e.g. https://localhost:8443/> <folder of <id>.zip and <id>.password files>");
                return 1;
            }
            using (new ShareServerHost(args[0], args[1]))
            {
                Console.WriteLine("Serving the shares of {0} at {1}", args[1], args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
