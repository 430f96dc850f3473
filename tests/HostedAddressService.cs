/*
 * Starts the address service as a child process for the test fixture, gives tests clients for its
 * endpoint and direct SQL access to its PostgreSQL database, and stops the process on disposal.
 * The endpoint is read from the process's first output line, so construction blocks until the
 * service prints it.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using ConsoleUi.AdrService;
using Npgsql;

namespace BackEnd.Tests
{
    // Runs AddressService.exe as its README start does, with its own App.config, and reaches the
    // database that config names.
    public sealed class HostedAddressService : IDisposable
    {
        readonly Process process;
        readonly string connectionString;
        readonly EndpointAddress address;

        public HostedAddressService()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AddressService.exe");
            // Reads the connection string from the executable's own config file, so tests and
            // service use one database.
            connectionString = ConfigurationManager.OpenExeConfiguration(exe).ConnectionStrings.ConnectionStrings["AddressDb"].ConnectionString;
            // UseShellExecute has to be false for standard streams to be redirected; standard
            // input is kept so Dispose can write to it.
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // The first line is "Listening at <address>".
            address = new EndpointAddress(process.StandardOutput.ReadLine().Substring("Listening at ".Length));
        }

        public AddressServiceClient NewClient()
        {
            return new AddressServiceClient(new BasicHttpBinding(), address);
        }

        public void Seed(params string[] lines)
        {
            // RESTART IDENTITY resets the id sequence, so seeded rows get ids 1, 2 and so on in
            // argument order.
            Sql("TRUNCATE address RESTART IDENTITY");
            foreach (var line in lines)
            {
                Sql("INSERT INTO address (address_line1) VALUES (@value)", line);
            }
        }

        public string LineOf(int id)
        {
            return (string)Sql("SELECT address_line1 FROM address WHERE address_id = @value", id);
        }

        public object Sql(string sql, object value = null)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                // Every statement gets a parameter named value, with null sent as DBNull even when
                // the SQL does not use it. ExecuteScalar returns the first column of the first
                // row, or null when there is no row.
                command.Parameters.AddWithValue("value", value ?? DBNull.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Writes a blank line to the service's input, then waits up to 10 seconds before
            // killing the process.
            process.StandardInput.WriteLine();
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
    }
}
