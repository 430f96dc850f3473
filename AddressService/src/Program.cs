using System;
using System.ServiceModel;

namespace AddressService
{
    class Program
    {
        static void Main(string[] args)
        {
            // The endpoint, its address and the service behavior come from App.config.
            using (var host = new ServiceHost(typeof(AddressService)))
            {
                host.Open();
                Console.WriteLine("Listening at {0}", host.Description.Endpoints[0].Address);
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
