using ConsoleUi.AdrService;

using System;
using System.Linq;

namespace ConsoleUi
{
    class Program
    {
        static void Main(string[] args)
        {
            var cli = new AddressServiceClient();

            var xs = cli.GetAddresses();

            // First() throws InvalidOperationException when the service returns no addresses; a
            // null array throws ArgumentNullException.
            var a = xs.First();

            Console.WriteLine(a.AddressLine1);

            a.AddressLine1 += "2";

            // Sends the whole object back, so the change to AddressLine1 reaches the service only
            // through this call.
            cli.UpdateAddress(a);

            Console.ReadKey();
        }
    }
}
