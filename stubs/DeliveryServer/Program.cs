// Stands in for the delivery client's server: DeliveryServer.exe <address>[ <address>...] <data folder> answers the client's services at the addresses until it is stopped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DeliveryServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DeliveryServer <address, e.g. http://localhost:4500/> [<more addresses, e.g. http://localhost:4700/>] <data folder>");
                return 1;
            }
            var data = args[args.Length - 1];
            var addresses = args.Take(args.Length - 1).ToArray();
            using (new DeliveryServerHost(addresses, Services(data)))
            {
                Console.WriteLine("Serving the delivery services of {0} at {1}", data, string.Join(", ", addresses));
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        /// <summary>The services of the data folder by the last segment of their address.</summary>
        public static IDictionary<string, IDeliveryService> Services(string data)
        {
            return new Dictionary<string, IDeliveryService>
            {
                ["reg"] = new RegistrationService(data),
                ["storage"] = new StorageService(data),
                ["geocoder"] = new GeocoderService(data),
                ["router"] = new RouterService(),
                ["optimizer"] = new OptimizerService(),
            };
        }
    }
}
