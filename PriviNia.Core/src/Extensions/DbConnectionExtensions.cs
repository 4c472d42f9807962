/*
 * Reports whether a table exists by querying the INFORMATION_SCHEMA.TABLES view of a named
 * database through Dapper. The database is addressed with a bracket-quoted three-part name. Schema
 * and table are matched as query parameters.
 */
using Dapper;
using System;
using System.Data;
using System.Linq;

namespace PriviNia.Core.Extensions
{
    public static class DbConnectionExtensions
    {
        public static bool TableExists(this IDbConnection conn, string databaseName, string schema, string tableName)
        {
            if (conn == null)
            {
                throw new ArgumentNullException(nameof(conn));
            }

            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(databaseName));
            }

            if (string.IsNullOrWhiteSpace(schema))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(schema));
            }

            if (string.IsNullOrWhiteSpace(tableName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(tableName));
            }

            // A database name cannot be passed as a parameter, so it is spliced into the text
            // inside brackets. Doubling each closing bracket keeps a name like a]b as one
            // identifier, [a]]b].
            var escapedDatabaseName = databaseName.Replace("]", "]]");

            var query = $"SELECT TABLE_CATALOG FROM [{escapedDatabaseName}].INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName AND TABLE_SCHEMA = @schema";

            // Any is true once at least one matching row comes back, and false when none does.
            return conn
                .Query(query, new { schema, tableName })
                .Any();
        }
    }
}
