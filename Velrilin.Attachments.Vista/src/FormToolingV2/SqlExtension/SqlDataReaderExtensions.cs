/*
 * Copies every row of a reader into a list of column-name-to-value dictionaries and closes the
 * reader; when there are no rows it returns null, not an empty list, and leaves the reader open.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.FormToolingV2.SqlExtension
{
    public static class SqlDataReaderExtensions
    {
        public static IEnumerable<IDictionary<string, object>> GetSqlResultAsDictionary(this SqlDataReader reader)
        {
            var schemaColumns = reader.GetSchemaTable();
            if (!reader.HasRows || schemaColumns == null)
            {
                return null;
            }

            var list = new List<Dictionary<string, object>>();
            while(reader.Read())
            {
                var dict = new Dictionary<string, object>();

                var upcastedReader = reader as IDataRecord;
                for (int i = 0; i < upcastedReader.FieldCount; i++)
                {
                    // Database nulls stay DBNull.Value, and duplicate column names make Add throw.
                    dict.Add(upcastedReader.GetName(i), upcastedReader[i]);
                }
                list.Add(dict);
            }
            reader.Close();

            return list;
        }
    }
}
