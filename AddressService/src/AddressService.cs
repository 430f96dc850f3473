/*
 * Serves addresses from a PostgreSQL table over the WCF contract. GetAddresses reads every row, in
 * id order, into Address entities that leave tracked and Unchanged. UpdateAddress writes back only
 * the line of an address whose tracker says Modified. Each call opens and disposes its own
 * connection, and the connection string is read once, when the class is first used.
 */
using System.Collections.Generic;
using System.Configuration;

using EntitiesLayer;

using Npgsql;

namespace AddressService
{
    public class AddressService : IAddressService
    {
        static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["AddressDb"].ConnectionString;

        public Address[] GetAddresses()
        {
            var addresses = new List<Address>();
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand("SELECT address_id, address_line1 FROM address ORDER BY address_id", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The values are set before tracking starts, so the key guard cannot throw
                        // and their change notices are ignored. The state stays Added until the
                        // Unchanged assignment below, which takes effect only because tracking was
                        // started first.
                        var address = new Address { AddressID = reader.GetInt32(0), AddressLine1 = reader.GetString(1) };
                        // The row exists, so the address goes out Unchanged; the client's edits
                        // then mark it Modified.
                        address.StartTracking();
                        address.ChangeTracker.State = ObjectState.Unchanged;
                        addresses.Add(address);
                    }
                }
            }
            return addresses.ToArray();
        }

        public void UpdateAddress(Address adrObject)
        {
            // Added, Deleted and Unchanged addresses all return without touching the database.
            if (adrObject.ChangeTracker.State != ObjectState.Modified)
            {
                return;
            }
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand("UPDATE address SET address_line1 = @line1 WHERE address_id = @id", connection))
            {
                command.Parameters.AddWithValue("line1", adrObject.AddressLine1);
                command.Parameters.AddWithValue("id", adrObject.AddressID);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
