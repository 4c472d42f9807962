/*
 * Runs SQL through Dapper against the database named by one connection string. Every public method
 * opens its own connection and disposes of it before returning. Reads return mapped rows, and one
 * variant trims trailing whitespace from string properties. Writes return affected row counts, and
 * PerformActionsAsync runs a batch inside a single transaction that commits only after every
 * command completes.
 */
using Velrilin.Attachments.Foundation.Clients._Models;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.Clients
{
    public class FoundationClient : IFoundationClient
    {
        private readonly string _connectionString;

        public FoundationClient(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Get data based on provided query
        /// </summary>
        public IEnumerable<T> GetData<T>(string query, object @params = null)
        {
            // Dapper buffers rows by default, so the result is fully read before the connection is
            // disposed on return.
            using (var con = GetOpenConnection())
            {
                return con.Query<T>(query, @params);
            }
        }

        public async Task<IEnumerable<T>> GetDataWithTrimmedStringsAsync<T>(string query, object @params = null)
        {
            using (var con = GetOpenConnection())
            {
                var records = await con.QueryAsync<T>(query, @params);

                if (records.Count() > 0)
                {
                    TrimStrings(records);
                }

                return records;
            }
        }

        public async Task<IEnumerable<T>> GetDataAsync<T>(string query, object @params = null)
        {
            using (var con = GetOpenConnection())
            {
                return await con.QueryAsync<T>(query, @params);
            }
        }

        private static void TrimStrings<T>(IEnumerable<T> records)
        {
            // Reads T's public properties once and reuses them for every record. Only properties
            // whose declared type is string are changed, and each one is written back, so those
            // properties need setters.
            var properties = typeof(T).GetProperties();
            foreach (var record in records)
            {
                foreach (var property in properties)
                {
                    if (property.PropertyType == typeof(string))
                    {
                        var value = property.GetValue(record, null)?.ToString();
                        // TrimEnd removes only trailing whitespace, so "AB  " becomes "AB" while "
                        // AB" keeps its leading spaces. Null and empty values are written back
                        // unchanged.
                        if (!string.IsNullOrEmpty(value))
                        {
                            value = value.TrimEnd();
                        }

                        property.SetValue(record, value);
                    }
                }
            }
        }

        public async Task PerformActionsAsync(IEnumerable<Query> queries)
        {
            using (var con = GetOpenConnection())
            using (var transaction = con.BeginTransaction())
            {
                // If any command throws, Commit is skipped and disposing the transaction rolls
                // back the earlier commands. An empty list commits an empty transaction.
                foreach (var query in queries)
                {
                    // The transaction must be passed to each command because SqlClient rejects
                    // commands on a connection that has a pending local transaction. The scalar
                    // result is discarded.
                    await con.ExecuteScalarAsync<int>(query.QueryStr, query.Params, transaction);
                }

                transaction.Commit();
            }
        }

        public int PerformAction(string query, object @params = null)
        {
            using (var con = GetOpenConnection())
            {
                // Runs without a transaction and returns the count SQL Server reports. That count
                // can be -1 when NOCOUNT is on or the statement is not an insert, update or
                // delete.
                var rowsAffected = con.Execute(query, @params);

                return rowsAffected;
            }
        }

        public async Task<int> PerformActionAsync(string query, object @params = null)
        {
            using (var con = GetOpenConnection())
            {
                var rowsAffected = await con.ExecuteAsync(query, @params);

                return rowsAffected;
            }
        }

        private SqlConnection GetOpenConnection()
        {
            // A newly constructed SqlConnection starts Closed, so in practice it is opened here.
            // The caller owns the connection and must dispose of it.
            var connection = new SqlConnection(_connectionString);
            if (connection.State == ConnectionState.Closed
                || connection.State == ConnectionState.Broken)
            {
                connection.Open();
                return connection;
            }
            else
            {
                return connection;
            }
        }
    }
}
