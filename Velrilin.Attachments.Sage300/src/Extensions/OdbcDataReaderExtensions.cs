using System.Collections.Generic;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class OdbcDataReaderExtensions
    {
        /// <summary>
        /// Receives a Odbc Data Reader and returns its rows as dictionaries of column name and value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static IEnumerable<IDictionary<string, object>> GetSqlResultAsDictionary( this OdbcDataReader reader)
        {
            // The schema is read before any row so that a result with no schema or no rows returns
            // null.
            var dtSchema = reader.GetSchemaTable();

            // Callers get null, not an empty sequence, when there are no rows.
            if (!reader.HasRows || dtSchema == null)
                return null;

            var rows = new List<Dictionary<string, object>>();

            // Process rows
            while (reader.Read())
            {
                var dict = new Dictionary<string, object>();

                // Process columns
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    // Add throws if two columns share a name, for example the same column selected
                    // twice under one name.
                    dict.Add(reader.GetName(i), reader[i]);
                }

                rows.Add(dict);
            }

            // The reader is closed here, so it cannot be read again after this call.
            reader.Close();

            return rows;
        }
    }
}
