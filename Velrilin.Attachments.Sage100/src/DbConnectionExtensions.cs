/*
 * Runs SQL over an IDbConnection in two ways. QueryUnbuffered hands the query to Dapper with
 * buffering off. QueryForJObjectWithCustomFields adds SqlParameters, expanding any list of
 * InClauseValue into numbered parameters spliced into the SQL text, then reads the result's schema
 * table to learn each column's ordinal, name and SQL type name. Each row becomes a JObject in
 * column order: excluded columns are dropped, per-column callbacks such as TrimRightIfString can
 * replace properties, and fixed extra properties are appended.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Sage100
{
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// Rows are materialized one at a time as the caller enumerates, so the underlying reader
        /// stays open on the connection until enumeration ends or is abandoned.
        /// </summary>
        public static IEnumerable<T> QueryUnbuffered<T>(this System.Data.IDbConnection dbConnection, string sql, object parameters)
        {
            return SqlMapper.Query<T>(dbConnection, sql, parameters, buffered: false);
        }

        /// <summary>
        /// Maps each row to a JObject keyed by column name. Rows are yielded lazily; the command
        /// and reader run on first enumeration and are disposed when enumeration completes or the
        /// enumerator is disposed.
        /// </summary>
        public static IEnumerable<JObject> QueryForJObjectWithCustomFields(
            this System.Data.IDbConnection dbConnection,
            string sql,
            Dictionary<string, object> parameters = null,
            List<string> propertiesToExclude = null,
            List<JProperty> propertiesToAddIfNotSelected = null,
            Dictionary<string, Func<JProperty, JProperty>> propertyOperations = null)
        {
            using (var command = dbConnection.CreateCommand())
            {
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Only a value whose runtime type is exactly List<InClauseValue> is expanded;
                    // any other value, including other collection types, becomes a single
                    // parameter.
                    if (parameter.Value != null && parameter.Value.GetType() == typeof(List<InClauseValue>))
                    {
                        var tempNames = new List<string>();
                        var values = parameter.Value as List<InClauseValue>;

                        int count = 0;
                        foreach (var inClauseValue in values)
                        {
                            // Names are the key plus an index, e.g. key "@ids" with three values
                            // yields @ids0, @ids1 and @ids2.
                            tempNames.Add(string.Format("{0}{1}", parameter.Key, count));
                            command.Parameters.Add(new SqlParameter() { ParameterName = string.Format("{0}{1}", parameter.Key, count), Value = inClauseValue.Value});

                            count++;
                        }

                        // Every occurrence of the key in the SQL text is replaced by the joined
                        // names, e.g. "IN (@ids)" becomes "IN (@ids0, @ids1, @ids2)".
                        sql = sql.Replace(parameter.Key, string.Join(", ", tempNames));
                    }
                    else
                    {
                        // A null value is sent as DBNull.Value because a parameter whose Value is
                        // null is not sent as SQL NULL.
                        command.Parameters.Add(new SqlParameter() { ParameterName = parameter.Key, Value = parameter.Value ?? DBNull.Value });
                    }
                }
            }

            // Set only after the loop because list expansion rewrites sql.
            command.CommandText = sql;
            using (var reader = command.ExecuteReader())
            {
            var columnInfos = new List<ColumnInfo>();

            using (var schemaTable = reader.GetSchemaTable())
            {
                // Fails before reading rows when the reader supplies no schema, as the ordinals
                // and type names below are required.
                if (schemaTable == null)
                {
                    throw new Exception("Unable to determine the Schema needed to generate the results. GetSchemaTable returned null.");
                }

                var columns = new List<string>();
                foreach (DataColumn column in schemaTable.Columns)
                {
                    columns.Add(column.ColumnName);
                }

                // Schema column names are distinct, so exactly five matches means all five fields
                // read below are present.
                if (columns.Count(a => a == "ColumnOrdinal" || a == "ColumnName" || a == "DataTypeName" || a == "AllowDBNull" || a == "DataType") != 5)
                {
                    throw new Exception("Unable to determine the Schema needed to generate the results. One of the required data items are missing.");
                }

                var columnInfoTemp = new List<ColumnInfo>();
                foreach (DataRow row in schemaTable.Rows)
                {
                    columnInfoTemp.Add(new ColumnInfo
                    {
                        ColumnOrdinal = row.Field<int>("ColumnOrdinal"),
                        ColumnName = row.Field<string>("ColumnName"),
                        DataTypeName = row.Field<string>("DataTypeName"),
                        AllowDBNull = row.Field<bool>("AllowDBNull"),
                        DataType = row.Field<Type>("DataType")
                    });
                }

                // Sorting by ordinal makes each JObject's properties follow the query's column
                // order.
                columnInfos = columnInfoTemp.OrderBy(a => a.ColumnOrdinal).ToList();

                if (propertiesToExclude != null && propertiesToExclude.Any())
                {
                    // Names match exactly and case-sensitively; removed columns are never read
                    // from any row.
                    columnInfos.RemoveAll(x => propertiesToExclude.Exists(y => y == x.ColumnName));
                }

                if (propertiesToAddIfNotSelected != null)
                {
                    // Drops any extra property whose name matches a column still selected after
                    // exclusions, so extras never duplicate a returned column; this removes
                    // entries from the caller's own list.
                    foreach (var col in columnInfos)
                    {
                        var prop = propertiesToAddIfNotSelected.Find(j => j.Name == col.ColumnName);
                        if (prop != null)
                        {
                            propertiesToAddIfNotSelected.Remove(prop);
                        }
                    }
                }
            }

            while (reader.Read())
            {
                var result = new JObject();

                foreach (var column in columnInfos)
                {
                    JProperty prop = null;
                    // SQL NULL becomes a JSON null whatever the column type, and the type switch
                    // is skipped.
                    if (reader.IsDBNull(column.ColumnOrdinal))
                    {
                        prop = new JProperty(column.ColumnName, null);
                    }
                    else
                    {
                        // Chooses the getter by SQL Server type name; decimal is stored as its
                        // ToString() text rather than a number, and unlisted types fall back to
                        // GetValue.
                        switch (column.DataTypeName)
                        {
                            case "tinyint":
                                prop = new JProperty(column.ColumnName, reader.GetByte(column.ColumnOrdinal));
                                break;
                            case "int":
                                prop = new JProperty(column.ColumnName, reader.GetInt32(column.ColumnOrdinal));
                                break;
                            case "varchar":
                            case "char":
                                prop = new JProperty(column.ColumnName, reader.GetString(column.ColumnOrdinal));
                                break;
                            case "smalldatetime":
                                prop = new JProperty(column.ColumnName, reader.GetDateTime(column.ColumnOrdinal));
                                break;
                            case "smallint":
                                prop = new JProperty(column.ColumnName, reader.GetInt16(column.ColumnOrdinal));
                                break;
                            case "decimal":
                                prop = new JProperty(column.ColumnName, reader.GetDecimal(column.ColumnOrdinal).ToString());
                                break;
                            case "uniqueidentifier":
                                prop = new JProperty(column.ColumnName, reader.GetGuid(column.ColumnOrdinal));
                                break;
                            default:
                                prop = new JProperty(column.ColumnName, reader.GetValue(column.ColumnOrdinal));
                                break;
                        }
                    }

                    // Perform any operations needed, passing the property through
                    if (propertyOperations?.ContainsKey(column.ColumnName) ?? false)
                    {
                        // Callbacks are found by exact column name and also see null-valued
                        // properties; the returned property must not reuse a name already in
                        // result, since JObject.Add rejects duplicate names.
                        prop = propertyOperations[column.ColumnName].Invoke(prop);
                    }

                    result.Add(prop);
                }

                // Extras follow all selected columns in list order; JObject.Add copies a property
                // that already has a parent, so the same instances can be added to every row.
                if (propertiesToAddIfNotSelected != null)
                {
                    foreach (var prop in propertiesToAddIfNotSelected)
                    {
                        result.Add(prop);
                    }
                }

                yield return JObject.FromObject(result);
            };
            }
            }
        }

        /// <summary>
        /// Trims trailing spaces only, e.g. "ABC  " becomes "ABC"; a null value returns the
        /// property unchanged, and a non-string value is converted, e.g. 5 becomes "5".
        /// </summary>
        public static System.Func<JProperty, JProperty> TrimRightIfString = property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '));

        /// <summary>
        /// Wrapper for one element of a list parameter that is expanded into an IN clause.
        /// </summary>
        public class InClauseValue
        {
            public object Value { get; set; }
        }

        /// <summary>
        /// Schema facts for one result column; the ordinal, name and type name drive row
        /// conversion.
        /// </summary>
        private class ColumnInfo
        {
            internal int ColumnOrdinal;
            internal string ColumnName;
            internal string DataTypeName;
            internal bool AllowDBNull;
            internal Type DataType;
        }
    }
}
