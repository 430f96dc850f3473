/*
 * Exercises the address service end to end: each test seeds the address table directly, calls the
 * service through a generated client, then checks the rows with SQL. The class fixture shares one
 * running service and its database among these tests, so every test reseeds first.
 */
using System.Linq;
using System.Threading.Tasks;
using ConsoleUi.AdrService;
using Xunit;

namespace BackEnd.Tests
{
    public class AddressServiceTests : IClassFixture<HostedAddressService>
    {
        readonly HostedAddressService service;

        public AddressServiceTests(HostedAddressService service)
        {
            this.service = service;
        }

        [Fact]
        public void ClientReadsTheFirstAddressAndStoresItWithTwoAppended()
        {
            // Seeding restarts the identity, so the two lines get ids 1 and 2 and LineOf can
            // address them by position.
            service.Seed("1970 Napa Ct.", "9833 Mt. Dias Blv.");
            var client = service.NewClient();

            var first = client.GetAddresses().First();
            Assert.Equal("1970 Napa Ct.", first.AddressLine1);
            // Appends "2" to the first seeded line; the test then expects only row 1 to carry the
            // suffix, with row 2 unchanged.
            first.AddressLine1 += "2";
            client.UpdateAddress(first);

            Assert.Equal("1970 Napa Ct.2", service.LineOf(1));
            Assert.Equal("9833 Mt. Dias Blv.", service.LineOf(2));
        }

        [Fact]
        public void UnchangedAddressSentBackLeavesItsRowAlone()
        {
            service.Seed("1970 Napa Ct.");
            var client = service.NewClient();
            var address = client.GetAddresses().Single();
            // The row is changed outside the client, and the test expects that sending back an
            // unedited address writes nothing over it.
            service.Sql("UPDATE address SET address_line1 = 'changed elsewhere'");

            client.UpdateAddress(address);

            Assert.Equal("changed elsewhere", service.LineOf(1));
        }

        [Fact]
        public async Task GetAddressesAsyncDeliversTheRows()
        {
            service.Seed("1970 Napa Ct.", "9833 Mt. Dias Blv.");
            var client = service.NewClient();
            var completed = new TaskCompletionSource<GetAddressesCompletedEventArgs>();
            // Completes a task from the event, so the test can await the event-based asynchronous
            // call.
            client.GetAddressesCompleted += (sender, e) => completed.SetResult(e);

            client.GetAddressesAsync();

            var result = await completed.Task;
            Assert.Equal(new[] { "1970 Napa Ct.", "9833 Mt. Dias Blv." }, result.Result.Select(a => a.AddressLine1));
        }
    }
}
