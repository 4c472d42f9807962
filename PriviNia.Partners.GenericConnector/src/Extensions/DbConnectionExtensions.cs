/*
 * Turns a data reader's schema table into one schema field per column, in column order, from each
 * column's name, CLR type and uniqueness flag.
 */
using System;
using System.Data;
using System.Linq;
using Connector;
using Connector.Core;

namespace PriviNia.Partners.GenericConnector.Extensions
{
    public static class DbConnectionExtensions
    {
        public static IDataSchemaField[] GetDataSchema(this IDataReader reader)
        {
            // Fails fast on a null reader before GetSchemaTable is reached.
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            var table = reader.GetSchemaTable();
            return (from DataRow schemaRow in table.Rows select new DataSchemaField((string)schemaRow["ColumnName"], (Type)schemaRow["DataType"], (bool)schemaRow["IsUnique"])).ToArray();
        }
    }
}
