/*
 * Reads every row of a SqlDataReader into dictionaries keyed by column name.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public static class SqlDataReaderExtensions
    {
        public static IEnumerable<IDictionary<string, object>> GetSqlResultAsDictionary(this SqlDataReader reader)
        {
            var schema = reader.GetSchemaTable();
            // With no rows this returns null rather than an empty list, and the early return
            // leaves the reader open.
            if (!reader.HasRows || schema == null)
            {
                return null;
            }

            var records = new List<Dictionary<string, object>>();
            while (reader.Read())
            {
                var item = new Dictionary<string, object>();
                for (var counter = 0; counter < reader.FieldCount; counter++)
                {
                    // Null columns hold DBNull.Value rather than null. A duplicate column name
                    // makes Dictionary.Add throw.
                    item.Add(reader.GetName(counter), reader[counter]);
                }
                records.Add(item);
            }

            // The reader is closed only after all rows have been read.
            reader.Close();

            return records;
        }
    }
}
