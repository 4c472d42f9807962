/*
 * Builds a table reference from table metadata by joining any present database and schema names to
 * the table name with dots, each part passed through InBrackets.
 */
using PriviNia.Core.RecordProcessor;
using SqlGenerator.Extensions;
using System;

namespace PriviNia.Core.Extensions
{
    public static class TableMetadataExtensions
    {

        public static string FullyQualifiedName(this ITableMetadata tableInfo)
        {
            if (tableInfo == null)
            {
                throw new ArgumentNullException(nameof(tableInfo));
            }

            var tableName = tableInfo.TableName;
            var databaseName = tableInfo.DatabaseName;
            var schemaName = tableInfo.SchemaName;

            var result = string.Empty;

            if (!string.IsNullOrEmpty(databaseName))
            {
                result = result + databaseName.InBrackets() + ".";
            }

            if (!string.IsNullOrEmpty(schemaName))
            {
                result = result + schemaName.InBrackets() + ".";
            }

            // The table name comes back raw only when neither prefix is present. For example, a
            // database with no schema gives database, dot, table, with no empty middle part.
            if (!string.IsNullOrEmpty(result))
            {
                return result + tableName.InBrackets();
            }
            else
            {
                return tableName;
            }
        }

    }
}
