/*
 * Builds SQL text for reads, existence checks, inserts and updates from column metadata. Table
 * names, WHERE clauses and ORDER BY fields are inserted verbatim. Values are left as positional
 * '?' placeholders that callers bind in column order. Read, Insert and Update first bracket any
 * column named union, changing the passed SageColumn objects themselves.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SqlGenerator : ISqlGenerator
    {
        public string Read(List<SageColumn> columns, SageDataReadParameters parameters)
        {
            SanatizeColumns(columns);
            var sql = new StringBuilder("SELECT ");
            // Renamed columns are selected by their current Name and aliased to DefaultName.
            // Example: column Job plus a renamed column with Name Cost_12 and DefaultName Cost, on
            // table JCM with WHERE Job='1', give "SELECT Job,Cost_12 as Cost FROM JCM WHERE
            // Job='1'".
            sql.Append(string.Join(",", columns.Select(c => (!c.IsRenamed ? c.Name : $"{c.Name} as {c.DefaultName}") ?? "")));
            sql.Append($" FROM {parameters.TableName}");
            if (!string.IsNullOrEmpty(parameters.WhereClause))
            {
                sql.Append($" WHERE {parameters.WhereClause}");
            }
            if(parameters.OrderByFields != null && parameters.OrderByFields.Any())
            {
                sql.Append($" ORDER BY {string.Join(",", parameters.OrderByFields)}");
            }
            return sql.ToString();
        }

        public string CheckIfExists(SageDataReadParameters parameters)
        {
            // Only the WHERE clause narrows the check; with none, any row in the table counts.
            var sql = new StringBuilder($"SELECT 1 FROM {parameters.TableName} ");
            if (!string.IsNullOrEmpty(parameters.WhereClause))
            {
                sql.Append($" WHERE {parameters.WhereClause}");
            }
            return sql.ToString();
        }

        public string Insert(List<SageColumn> columns, string tableName)
        {
            SanatizeColumns(columns);
            // Example: columns A and B on table T give "INSERT INTO T (A,B) VALUES (?,?)".
            var sql = new StringBuilder($"INSERT INTO {tableName} (");
            sql.Append(string.Join(",", columns.Select(c => c.Name)));
            sql.Append($") VALUES (");
            sql.Append(string.Join(",", columns.Select(c => "?")));
            sql.Append(")");
            return sql.ToString();
        }

        public string Update(List<SageColumn> columns, List<SageColumn> keys, string tableName)
        {
            SanatizeColumns(columns);
            var sql = new StringBuilder($"UPDATE {tableName} SET ");
            // Without keys there would be no WHERE clause, so NoKeysProvidedException is thrown
            // instead. Key names are emitted as given, without bracketing.
            if (keys.Count == 0)
                throw new NoKeysProvidedException();

            sql.Append(string.Join(",", columns.Select(c => $"{c.Name} = ?")));
            sql.Append($" WHERE ");
            sql.Append(string.Join(" AND ", keys.Select(k => $"{k.Name} = ?")));
            return sql.ToString();
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower. Wrapping happens at most once, because
        /// "[union]" no longer matches on a later call with the same objects.
        /// </summary>
        private void SanatizeColumns(List<SageColumn> columns)
        {
            List<string> reservedNames = new List<string>()
            {
                "union"
            };

            columns.ForEach(o =>
            {
                if (reservedNames.Contains(o.Name.ToLower()))
                {
                    o.Name = $"[{o.Name}]";
                }
                if (reservedNames.Contains(o.DefaultName.ToLower()))
                {
                    o.DefaultName = $"[{o.DefaultName}]";
                }
            });
        }
    }
}
