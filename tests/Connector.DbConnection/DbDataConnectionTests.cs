/*
 * Tests the database connector against a throwaway SQLite file. Each test's constructor creates a
 * Job table with three rows, one of them with a null Amount, in a new temp file, and Dispose
 * deletes that file. Connect builds the connection through DbConnectionFactory from a provider
 * name and a connection string. The tests cover a parameterised query with its schema, a plain
 * data reader, validation of missing settings and an unknown provider.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Connector.Core;
using Connector.DbConnection;
using Xunit;

namespace PriviNia.Tests.ConnectorDbConnection
{
    // tests/App.config registers the SQLite provider, so DbProviderFactories finds it here.
    public class DbDataConnectionTests : IDisposable
    {
        private const string Provider = "System.Data.SQLite";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named
        /// database file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public DbDataConnectionTests()
        {
            using (var conn = DbProviderFactories.GetFactory(Provider).CreateConnection())
            {
                conn.ConnectionString = "Data Source=" + _file;
                conn.Open();
                var cmd = conn.CreateCommand();
                // Beta's Amount is NULL, which the query test uses to check how a database null
                // comes back.
                cmd.CommandText = "CREATE TABLE Job (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Amount INTEGER NULL);" +
                                  "INSERT INTO Job VALUES (1, 'Alpha', 10), (2, 'Beta', NULL), (3, 'Gamma', 30);";
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose() => File.Delete(_file);

        private IDataConnection Connect() => new DbConnectionFactory().CreateConnection(
            new DbConnectionFactoryConfig { ProviderName = Provider, ConnectionString = "Data Source=" + _file });

        [Fact]
        public async Task Query_through_factory_returns_rows_and_schema()
        {
            using (var conn = Connect())
            {
                // The parameter is named "min" without the @ sign, yet it binds to @min in the
                // command text, which the two returned rows confirm.
                var result = await conn.GetDataAsync(new DbDataConnectionQueryConfig
                {
                    CommandText = "SELECT Id, Name, Amount FROM Job WHERE Id >= @min ORDER BY Id",
                    Parameters = new[] { new Parameter { Name = "min", Value = 2 } }
                });

                var rows = result.Data.Cast<IDictionary<string, object>>().ToList();
                // Id >= 2 keeps rows 2 and 3, in Id order.
                Assert.Equal(new object[] { "Beta", "Gamma" }, rows.Select(r => r["Name"]));
                // A NULL column comes back as DBNull.Value, not as a C# null.
                Assert.Equal(DBNull.Value, rows[0]["Amount"]);
                // SQLite reads INTEGER as a 64-bit value, hence 30L rather than 30.
                Assert.Equal(30L, rows[1]["Amount"]);
                Assert.Equal(new[] { "Id", "Name", "Amount" }, result.SchemaFields.Select(f => f.Name));
                // Id, the primary key, is long, Name is NOT NULL text, and Amount allows NULL, so
                // it is reported as long?.
                Assert.Equal(new[] { typeof(long), typeof(string), typeof(long?) }, result.SchemaFields.Select(f => f.Type));
                Assert.Equal(new[] { true, false, false }, result.SchemaFields.Select(f => f.IsPrimaryKey));
                // The reader Dapper handed back closed the connection when it was disposed.
                Assert.Equal(System.Data.ConnectionState.Closed, ((DbDataConnection)conn).DbConnection.State);
            }
        }

        [Fact]
        public async Task Reader_runs_command_without_parameters()
        {
            using (var conn = Connect())
            using (var reader = await conn.ExecuteDataReaderAsync(new DbDataConnectionQueryConfig { CommandText = "SELECT COUNT(*) FROM Job" }))
            {
                Assert.True(reader.Read());
                // COUNT(*) over the three inserted rows comes back as a 64-bit integer.
                Assert.Equal(3L, reader.GetInt64(0));
            }
        }

        [Fact]
        public void Validation_names_missing_settings()
        {
            // The provider is set and only the connection string is missing, so exactly one error,
            // naming ConnectionString, is expected.
            var factoryErrors = new DbConnectionFactory().Validate(new DbConnectionFactoryConfig { ProviderName = Provider }).ToList();
            // An empty query config yields one error, for CommandText alone, so leaving Parameters
            // unset is not an error.
            var queryErrors = ((DbDataConnection)Connect()).Validate(new DbDataConnectionQueryConfig()).ToList();

            Assert.Equal(new[] { "ConnectionString" }, factoryErrors.Single().MemberNames);
            Assert.Equal(new[] { "CommandText" }, queryErrors.Single().MemberNames);
        }

        [Fact]
        public void Unknown_provider_fails_on_create()
        {
            // An unknown provider name fails as soon as the connection is created, before any
            // query runs.
            Assert.Throws<ArgumentException>(() => new DbConnectionFactory().CreateConnection(
                new DbConnectionFactoryConfig { ProviderName = "No.Such.Provider", ConnectionString = "x" }));
        }
    }
}
