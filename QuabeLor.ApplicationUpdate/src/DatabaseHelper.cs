using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace QuabeLor.ApplicationUpdate
{
    /// <summary>
    /// Runs a stored procedure of the school database (a PostgreSQL function of that name) on a
    /// connection of its own, opened from the connection string it is given.
    /// </summary>
    public class DatabaseHelper : IDisposable
    {
        private readonly NpgsqlConnection _connection;

        public DatabaseHelper(string connectionString)
        {
            _connection = new NpgsqlConnection(connectionString);
            _connection.Open();
        }

        public DbDataReader ExecuteReader(string storedProcedure)
        {
            var command = new NpgsqlCommand(storedProcedure, _connection);
            command.CommandType = CommandType.StoredProcedure;
            return command.ExecuteReader();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
