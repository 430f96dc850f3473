/*
 * Fetches addresses from the service, prints the first address's first line, appends "2" to it,
 * sends the change back, then waits for a key.
 */
using ConsoleUi.AdrService;

using System;
using System.Linq;

namespace ConsoleUi
{
    class Program
    {
        static void Main(string[] args)
        {
            var client = new AddressServiceClient();

            var addresses = client.GetAddresses();

            // First throws when the service returns no addresses.
            var address = addresses.First();

            Console.WriteLine(address.AddressLine1);

            address.AddressLine1 += "2";

            client.UpdateAddress(address);

            Console.ReadKey();
        }
    }
}
