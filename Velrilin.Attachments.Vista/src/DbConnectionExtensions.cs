/*
 * Runs SQL through a connection and shapes the rows: plain Dapper queries, a lookup of the highest
 * KeyID in a view, and a hand-built reader that maps each row to a JObject. The reader path binds
 * "@"-named parameters and expands lists of InClauseValue into numbered parameters. It reads the
 * schema to order columns by ordinal and converts each value by its SQL type name. Columns
 * starting with "ud" are nested under "__custom_fields", optional per-column operations rewrite
 * properties, and extra properties are appended when the query did not select them.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista
{
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// Buffered false hands rows out from the open reader as the caller enumerates them,
        /// instead of loading them into a list first.
        /// </summary>
        public static IEnumerable<T> QueryUnbuffered<T>(this IDbConnection dbConnection, string sql, object parameters)
        {
            return dbConnection.Query<T>(sql, parameters, null, false);
        }

        public static long? QueryMaxKeyIdFromView(this IDbConnection dbConnection, string viewName, ILogger logger)
        {
            // The top row in descending KeyID order is the maximum. SingleOrDefault gives null for
            // an empty view, and a NULL KeyID also comes back as null through long?.
            return dbConnection.QueryWithRetry<long?>($"SELECT TOP 1 KeyID FROM {viewName} ORDER BY KeyID DESC", logger).SingleOrDefault();
        }

        /// <summary>
        /// Lazy iterator: nothing runs until enumeration starts. Columns whose names start with
        /// "ud" go under "__custom_fields". Each JProperty in propertiesToAddIfNotSelected is added
        /// to every row unless the query already selects a column with that name. That list is
        /// changed in place.
        /// </summary>
        /// <summary>
        /// The same query with the parameters given as an object, each property one "@"-named
        /// parameter, as Dapper takes them.
        /// </summary>
        public static IEnumerable<JObject> QueryForJObjectWithCustomFields(this IDbConnection dbConnection, string sql, object parameters, List<string> propertiesToExclude = null, List<JProperty> propertiesToAddIfNotSelected = null, IDictionary<string, Func<JProperty, JProperty>> propertyOperations = null, IDbTransaction transaction = null, int timeout = 60)
        {
            // A Dictionary<string, object> passes through unchanged. Any other object has its
            // public properties read by reflection, so new { Id = 5 } becomes { "@Id": 5 }. Null
            // stays null and adds no parameters.
            var dictionary = parameters as Dictionary<string, object> ?? parameters?.GetType().GetProperties().ToDictionary(p => "@" + p.Name, p => p.GetValue(parameters));
            // Copying into a new Dictionary turns any IDictionary into the concrete type the other
            // overload takes.
            return QueryForJObjectWithCustomFields(dbConnection, sql, dictionary, propertiesToExclude, propertiesToAddIfNotSelected,
                propertyOperations == null ? null : new Dictionary<string, Func<JProperty, JProperty>>(propertyOperations), transaction, timeout);
        }

        /// <summary>
        /// The connection is never opened here, so it must already be open when enumeration begins.
        /// </summary>
        public static IEnumerable<JObject> QueryForJObjectWithCustomFields(this IDbConnection dbConnection, string sql, Dictionary<string, object> parameters = null, List<string> propertiesToExclude = null, List<JProperty> propertiesToAddIfNotSelected = null, Dictionary<string, Func<JProperty, JProperty>> propertyOperations = null, IDbTransaction transaction = null, int timeout = 60)
        {
            var cmd = dbConnection.CreateCommand();
            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    // The key serves as the SqlParameter name and, for lists, as the text replaced
                    // in the SQL, so it needs the prefix.
                    if (!item.Key.StartsWith("@")) throw new ArgumentException($"'parameters' input is invalid.  Dictionary item '{item.Key}' does not start with '@'.");

                    // Only an exact List<InClauseValue> takes this path; any other collection type
                    // is bound as one value.
                    if (item.Value != null && item.Value.GetType() == typeof(List<InClauseValue>) )
                    {
                        var inClauseValues = new List<string>();
                        var inClauseList = item.Value as List<InClauseValue>;
                        int i = 0;
                        foreach (var entry in inClauseList)
                        {
                            // Example: key "@ids" with three entries adds @ids0, @ids1 and @ids2,
                            // and "IN (@ids)" becomes "IN (@ids0, @ids1, @ids2)".
                            inClauseValues.Add($"{item.Key}{i}");
                            cmd.Parameters.Add(new SqlParameter { ParameterName = $"{item.Key}{i}", Value = entry.Value });
                            i++;
                        }
                        // Replace works on plain text, so every occurrence of the key text in the
                        // SQL is rewritten, including one that begins a longer name. An empty list
                        // replaces the key with an empty string.
                        sql = sql.Replace(item.Key, String.Join(", ", inClauseValues));
                    }
                    else
                    {
                        // A null is sent as DBNull.Value so the parameter reaches the server as
                        // SQL NULL.
                        cmd.Parameters.Add(new SqlParameter { ParameterName = item.Key, Value = item.Value ?? DBNull.Value });
                    }
                }
            }

            cmd.CommandTimeout = timeout;
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            var reader = cmd.ExecuteReader();
            try
            {
            var columnInfos = new List<ColumnInfo>();
            // The schema table has one row per result column, and its own columns hold metadata
            // such as ColumnOrdinal and DataTypeName.
            using (var schemaTable = reader.GetSchemaTable())
            {
                // Obtain schema details from the data reader.
                if (schemaTable == null)
                    yield break;

                var sourceColumns = new List<string>();
                foreach (DataColumn column in schemaTable.Columns)
                    sourceColumns.Add(column.ColumnName);

                var requiredColumns = new[] { "ColumnOrdinal", "ColumnName", "DataTypeName", "AllowDBNull", "DataType" };
                // Counts how many of the five names appear among the schema table's columns; all
                // five are read into each ColumnInfo.
                if (sourceColumns.Count(x => requiredColumns.Contains(x)) != requiredColumns.Length)
                    throw new Exception("Unable to determine the Schema needed to generate the results. One of the required data items are missing.");

                var sortableColumnInfos = new List<ColumnInfo>();
                foreach (DataRow row in schemaTable.Rows)
                {
                    var column = new ColumnInfo
                    {
                        ColumnOrdinal = row.Field<int>("ColumnOrdinal"),
                        ColumnName = row.Field<string>("ColumnName"),
                        DataTypeName = row.Field<string>("DataTypeName"),
                        AllowDBNull = row.Field<bool>("AllowDBNull"),
                        DataType = row.Field<Type>("DataType")
                    };

                    sortableColumnInfos.Add(column);
                }

                // Ordinal order fixes the property order in each JObject.
                columnInfos = sortableColumnInfos.OrderBy(a => a.ColumnOrdinal).ToList();

                // Remove the props not requested
                if (propertiesToExclude != null && propertiesToExclude.Any())
                {
                    // Exact, case-sensitive name match; excluded columns are neither read nor
                    // output.
                    columnInfos.RemoveAll(x => propertiesToExclude.Exists(y => y == x.ColumnName));
                }

                // Matching is case-sensitive and runs after exclusion, so a property named like an
                // excluded column stays in the list and still gets added. A later enumeration sees
                // the shortened list.
                if (propertiesToAddIfNotSelected != null)
                {
                    foreach (var col in columnInfos)
                    {
                        var found = propertiesToAddIfNotSelected.Find(j => j.Name == col.ColumnName);
                        if (found != null)
                        {
                            propertiesToAddIfNotSelected.Remove(found);
                        }
                    }
                }
            }

            while (reader.Read())
            {
                var results = new JObject();
                var userDefinitions = new JObject();
                foreach (var columnInfo in columnInfos)
                {
                    JProperty jp = null;
                    // A NULL becomes a JSON null property and skips the type switch.
                    if (reader.IsDBNull(columnInfo.ColumnOrdinal))
                        jp = new JProperty(columnInfo.ColumnName, null);
                    else
                    {
                        // Listed SQL Server type names use typed getters; any other type falls
                        // back to GetValue.
                        switch (columnInfo.DataTypeName)
                        {
                            case "tinyint":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetByte(columnInfo.ColumnOrdinal));
                                break;
                            case "int":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetInt32(columnInfo.ColumnOrdinal));
                                break;
                            case "varchar":
                            case "char":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetString(columnInfo.ColumnOrdinal));
                                break;
                            case "smalldatetime":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetDateTime(columnInfo.ColumnOrdinal));
                                break;
                            case "smallint":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetInt16(columnInfo.ColumnOrdinal));
                                break;
                            case "decimal":
                                // The decimal is formatted as a string in the current culture,
                                // keeping its scale, so 12.50 stays "12.50" instead of becoming a
                                // JSON float.
                                jp = new JProperty(columnInfo.ColumnName, reader.GetDecimal(columnInfo.ColumnOrdinal).ToString());
                                break;
                            case "uniqueidentifier":
                                jp = new JProperty(columnInfo.ColumnName, reader.GetGuid(columnInfo.ColumnOrdinal));
                                break;
                            default:
                                jp = new JProperty(columnInfo.ColumnName, reader.GetValue(columnInfo.ColumnOrdinal));
                                break;
                        }
                    }
#pragma warning disable 618
                    // An operation keyed by the column name replaces the property, for example
                    // TrimRightIfString on char columns. It runs before the "ud" split, so custom
                    // fields can be rewritten too.
                    if (propertyOperations?.ContainsKey(columnInfo.ColumnName) ?? false)
                        jp = propertyOperations[columnInfo.ColumnName](jp);
#pragma warning restore 618
                    // The prefix test is case-sensitive: "udColor" goes under __custom_fields,
                    // while "UDColor" stays at the top level. Two result columns with the same
                    // name make Add throw.
                    if (columnInfo.ColumnName.StartsWith("ud"))
                        userDefinitions.Add(jp);
                    else
                        results.Add(jp);
                }


                // Add additional fields not retrieved
                if (propertiesToAddIfNotSelected != null)
                {
                    foreach (var prop in propertiesToAddIfNotSelected)
                    {
                        // The same JProperty instances go to every row. JObject.Add copies a
                        // property that already has a parent, so from the second row on each row
                        // gets its own copy.
                        results.Add(prop);
                    }
                }

                if (userDefinitions.Count > 0)
                {
                    // This is added only when some "ud" column exists, and after the extra
                    // properties, so it is the last property.
                    results.Add(new JProperty("__custom_fields", userDefinitions));
                }

                // FromObject serializes results into a new JObject, so the yielded object is
                // separate from the one built above.
                yield return JObject.FromObject(results);
            }

            // This runs only when enumeration reaches the end. The finally block below covers an early stop.
            reader.Close();
            reader.Dispose();
            // Disposing again in the finally is harmless, since Dispose may be called more than
            // once.
            cmd.Dispose();
            }
            finally
            {
                reader.Dispose();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Holds one schema row for the read loop, which uses only the ordinal, the name and the
        /// type name.
        /// </summary>
        private class ColumnInfo
        {
            internal int ColumnOrdinal;
            internal string ColumnName;
            internal string DataTypeName;
            internal bool AllowDBNull;
            internal Type DataType;
        }

#pragma warning disable CA1034 // Nested types should not be visible
        /// <summary>
        /// To have an IN list expanded into numbered parameters, wrap each value in this type and
        /// pass a List of them under one "@" key.
        /// </summary>
        public class InClauseValue
#pragma warning restore CA1034 // Nested types should not be visible
        {
            public object Value { get; set; }
        }

        /// <summary>
        /// Meant as a propertyOperations entry. It trims only trailing space characters, not tabs
        /// or newlines, and returns non-string properties unchanged.
        /// </summary>
        [Obsolete("Use Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions.TrimTrailingWhiteSpace method instead")]
        public static Func<JProperty, JProperty> TrimRightIfString = property =>
        {
            if (property.Value.Type == JTokenType.String)
                return new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '));
            else
                return property;
        };
    }
}
