/*
 * Builds bracketed, dot-separated SQL table names from ITable metadata, and wraps an untyped
 * ITable in a typed GenericTable view.
 */
using System;

namespace SqlGenerator.Extensions
{
    public static class DatabaseTableExtensions
    {
        public static string FullyQualifiedName(this ITable tableInfo)
        {
            if (tableInfo == null)
            {
                throw new ArgumentNullException(nameof(tableInfo));
            }

            var tableName = tableInfo.TableName;

            // Temp tables get a '#' prefix inside the brackets and skip database and schema, e.g.
            // name abc gives [#abc].
            if (tableInfo.TableType == TableType.Temp)
            {
                return $"#{tableName}".InBrackets();
            }

            var databaseName = tableInfo.DatabaseName;
            var schemaName = tableInfo.Schema;

            var toReturn = string.Empty;
            if (!string.IsNullOrEmpty(databaseName))
            {
                toReturn = toReturn + databaseName.InBrackets() + ".";
            }

            if (!string.IsNullOrEmpty(schemaName))
            {
                toReturn = toReturn + schemaName.InBrackets() + ".";
            }

            // With neither database nor schema the bare name is returned unbracketed: table Orders
            // with schema dbo gives [dbo].[Orders], and with no schema it gives Orders.
            if (!string.IsNullOrEmpty(toReturn))
            {
                return toReturn + tableName.InBrackets();
            }

            return tableName;
        }

        public static ITable<T> As<T>(this ITable table) where T : class
        {
            return new GenericTable<T>(table);
        }
    }
}
