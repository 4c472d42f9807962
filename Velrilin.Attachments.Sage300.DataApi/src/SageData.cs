/*
 * Reads and writes rows of one table as objects of type T over ODBC, driven by column metadata
 * from ISageConnection and SQL text from a replaceable ISqlGenerator. Each operation first fetches
 * the table's columns. It then matches them to T's properties by DefaultName, or to custom-field
 * dictionary keys by current Name. The generator supplies SQL with positional '?' placeholders,
 * and values are bound in the same column order the generator used. Overloads without a connection
 * open and dispose their own, while the others use the caller's open connection. ReadJObject also
 * moves values of renamed columns into a nested "__custom_fields" object.
 */
using System;
using System.Linq;
using System.Data;
using Dapper;
using System.Data.Odbc;
using System.Reflection;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SageData<T> : ISageData<T>
    {
        private ISqlGenerator _sqlGenerator;

        private readonly ISageConnection _sageConnection;

        public SageData(ISageConnection sageConnection)
        {
            // SqlGenerator is the default. SetSqlGenerator replaces it for every later call on
            // this instance.
            _sqlGenerator = new SqlGenerator();
            _sageConnection = sageConnection;
        }

        public void SetSqlGenerator(ISqlGenerator sqlGenerator)
        {
            _sqlGenerator = sqlGenerator;
        }

        public IEnumerable<SageColumn> GetSageColumns(string tableName)
        {
            // The column list is fully built before the connection is disposed, so the result
            // stays usable after it closes.
            using (var connection = _sageConnection.GetConnection())
            {
                return GetSageColumns(tableName, connection);
            }
        }

        public IEnumerable<SageColumn> GetSageColumns(string tableName, IDbConnection connection)
        {
            return _sageConnection.GetSageColumns(connection, tableName);
        }

        public IEnumerable<T> Read(SageDataReadParameters parameters)
        {
            // As an iterator, this opens the connection only when enumeration starts and disposes
            // it when enumeration ends or the enumerator is disposed. Enumerating the result twice
            // opens two connections.
            using (var connection = _sageConnection.GetConnection())
            {
                foreach (var result in Read(parameters, connection))
                    yield return result;
            }
        }

        public IEnumerable<T> Read(SageDataReadParameters parameters, IDbConnection connection)
        {
            // Column metadata is fetched now, but the data query runs only when the result is
            // enumerated.
            var columns = _sageConnection.GetSageColumns(connection, parameters.TableName);
            return ReadData(parameters, columns, connection);
        }

        private IEnumerable<T> ReadData(SageDataReadParameters parameters, List<SageColumn> columns, IDbConnection connection)
        {
            // The filter produces a new list that still shares the SageColumn objects, which the
            // generator may change.
            if (parameters.ColumnFilterExpression != null) columns = columns.Where(parameters.ColumnFilterExpression.Compile()).ToList();

            var sql = _sqlGenerator.Read(columns, parameters);
            // Dapper buffers all rows by default before the first one is yielded. The SELECT
            // aliases renamed columns back to DefaultName so they map onto T's properties.
            var sageObjects = connection.Query<T>(sql);
            foreach (var sageObject in sageObjects)
                yield return sageObject;
        }
        
        public IEnumerable<JObject> ReadJObject(SageDataReadParameters parameters, bool moveRenamed = true)
        {
            using (var connection = _sageConnection.GetConnection())
            {
                var results = ReadJObject(parameters, connection, moveRenamed);
                foreach (var jObject in results)
                    yield return jObject;
            }
        }

        public IEnumerable<JObject> ReadJObject(SageDataReadParameters parameters, IDbConnection connection, bool moveRenamed = true)
        {
            var columns = _sageConnection.GetSageColumns(connection, parameters.TableName);
            var sageObjects = ReadData(parameters, columns, connection);
            foreach (var sageObject in sageObjects)
            {
                // Each row becomes a JObject of T's serialized properties. Renamed values are
                // relocated only when moveRenamed is true; otherwise the object is yielded as
                // read.
                var jObject = JObject.FromObject(sageObject);
                if (moveRenamed)
                {
                    MoveRenamedColumnsToCustomObjects(jObject, columns, "__custom_fields");
                }
                yield return jObject;
            }
        }

        public bool CheckIfExists(SageDataReadParameters parameters, IDbConnection connection)
        {
            var sql = _sqlGenerator.CheckIfExists(parameters);
            // QueryFirstOrDefault returns null when the SELECT 1 yields no row, so any row at all
            // means true.
            var result = connection.QueryFirstOrDefault<object>(sql);
            return result != null;
        }

        public void Insert(string tableName, T Input, OdbcConnection connection)
        {
            // Only properties with non-null values take part, so null properties are left out of
            // the INSERT rather than written. Properties are matched to columns by DefaultName.
            var props = typeof(T).GetProperties().Where(t => t.GetValue(Input) != null).ToDictionary(p => p.Name);
            var sageColumnItems = _sageConnection.GetSageColumns(connection, tableName).Where(c => props.ContainsKey(c.DefaultName)).ToList();
            // With no matching columns, no command is run.
            if (sageColumnItems.Count == 0) return;
            
            string queryString = _sqlGenerator.Insert(sageColumnItems, tableName);
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = queryString;
                cmd.CommandType = CommandType.Text;
                // ODBC binds '?' parameters by position, so values are added in the same order as
                // the columns in the generated INSERT. The names passed to AddWithValue do not
                // affect binding.
                foreach (var columnItem in sageColumnItems)
                {
                    var prop = props[columnItem.DefaultName];
                    if (prop == null) continue;
                    object value = prop.GetValue(Input);
                    cmd.Parameters.AddWithValue(columnItem.Name, value);
                }

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }

        public void InsertCustomFields(string tableName, IDictionary<string, object> customFields, OdbcConnection connection)
        {
            // Dictionary keys are matched against each column's current Name, which may be a
            // custom or suffixed name, not against DefaultName.
            var sageColumnItems = _sageConnection.GetSageColumns(connection, tableName).Where(c => customFields.ContainsKey(c.Name)).ToList();
            if (sageColumnItems.Count == 0) return;

            var queryString = _sqlGenerator.Insert(sageColumnItems, tableName);
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = queryString;
                cmd.CommandType = CommandType.Text;
                foreach (var columnItem in sageColumnItems)
                {
                    if (customFields.TryGetValue(columnItem.Name, out object value))
                    {
                        cmd.Parameters.AddWithValue(columnItem.Name, value);
                    }
                }

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }

        public void UpdateCustomFields(string tableName, IDictionary<string, object> customFields, OdbcConnection connection)
        {
            var sageColumnItems = _sageConnection.GetSageColumns(connection, tableName).Where(c => customFields.ContainsKey(c.Name)).ToList();
            // Supplied key columns form the WHERE clause and the rest form the SET list. Nothing
            // runs when only keys are supplied. SqlGenerator.Update throws NoKeysProvidedException
            // when no key is supplied.
            var keys = sageColumnItems.Where(c => c.IsKey).ToList();
            var columns = sageColumnItems.Where(c => !c.IsKey).ToList();
            if (columns.Count == 0) return;

            var queryString = _sqlGenerator.Update(columns, keys, tableName);
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = queryString;
                cmd.CommandType = CommandType.Text;
                // SET values are bound first and key values after, matching the placeholder order
                // of "SET a = ?,... WHERE k = ?".
                foreach (var columnItem in columns)
                {
                    if (customFields.TryGetValue(columnItem.Name, out object value))
                    {
                        cmd.Parameters.AddWithValue(columnItem.Name, value);
                    }
                }
                foreach (var columnItem in keys)
                {
                    if (customFields.TryGetValue(columnItem.Name, out object value))
                    {
                        cmd.Parameters.AddWithValue(columnItem.Name, value);
                    }
                }

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }

        public int Update(SageDataUpdateParameters<T> parameters)
        {
            using (var connection = _sageConnection.GetConnection())
            {
                return Update(parameters, connection);
            }
        }

        public int Update(SageDataUpdateParameters<T> parameters, OdbcConnection connection)
        {
            // Unlike Insert, every property is considered whether null or not, so each matched
            // non-key column is written.
            var props = typeof(T).GetProperties().ToDictionary(p => p.Name);
            var sageObject = parameters.Input;
            var sageColumnItems = _sageConnection.GetSageColumns(connection, parameters.TableName).Where(c => props.ContainsKey(c.DefaultName)).ToList();
            var keys = sageColumnItems.Where(c => c.IsKey).ToList();
            var columns = sageColumnItems.Where(c => !c.IsKey).ToList();
            // The filter narrows only the SET columns, never the keys.
            if (parameters.ColumnFilterExpression != null) columns = columns.Where(parameters.ColumnFilterExpression.Compile()).ToList();
            // Returns 0 without running anything when no SET column remains. Otherwise the result
            // is the affected-row count from ExecuteNonQuery.
            if (!columns.Any()) return 0;

            var queryString = _sqlGenerator.Update(columns, keys, parameters.TableName);
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = queryString;
                
                // Bound in SET-then-WHERE order to match the generated placeholders.
                foreach (var columnItem in columns)
                {
                    if (props.TryGetValue(columnItem.DefaultName, out PropertyInfo prop))
                        cmd.Parameters.AddWithValue(columnItem.Name, GetPropValue(prop, sageObject));
                }
                foreach (var columnItem in keys)
                {
                    if (props.TryGetValue(columnItem.DefaultName, out PropertyInfo prop))
                        cmd.Parameters.AddWithValue(columnItem.Name, GetPropValue(prop, sageObject));
                }

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Null values are replaced rather than sent as null: DBNull.Value for DateTime or
        /// DateTime? properties, and an empty string for any other type. Example: a null string
        /// property writes "", while a null DateTime? writes a database NULL.
        /// </summary>
        private static object GetPropValue(in PropertyInfo prop, in T sageObject)
        {
            var value = prop.GetValue(sageObject);
            var propType = prop.PropertyType;
            if (value != null) return value;
            if (propType == typeof(DateTime) || propType == typeof(DateTime?)) return DBNull.Value;
            return "";
        }

        /// <summary>
        /// Returns at once when no column is flagged renamed. Otherwise it ensures a nested object
        /// exists under customObjectsKey, reusing one that is already there.
        /// </summary>
        private void MoveRenamedColumnsToCustomObjects(JObject currentParent, List<SageColumn> columns, string customObjectsKey)
        {
            var renamedColumns = columns?.Where(r => r.IsRenamed);
            if (renamedColumns == null || !renamedColumns.Any())
            {
                return;
            }

            if (!(currentParent[customObjectsKey] is JObject customObject))
            {
                customObject = new JObject();
                currentParent.Add(customObjectsKey, customObject);
            }

            foreach (var renamedColumn in renamedColumns)
            {
                // Columns with MoveIfRenamed false, such as an untouched column suffixed in a name
                // collision, keep their value at the top level.
                if (!renamedColumn.MoveIfRenamed)
                {
                    continue;
                }

                // Values sit under DefaultName because the SELECT aliased them there. A column
                // without such a property is skipped.
                var prop = currentParent.Properties().FirstOrDefault(p => renamedColumn.DefaultName == p.Name);
                if (prop == null)
                {
                    continue;
                }

                // Example: SchemaName "Phase" gives the key "_renamed_Phase". If two columns share
                // that SchemaName, each key gets its own Name appended, as in
                // "_renamed_Phase_Phase_12". JObject.Add throws if the key already exists.
                var customKey = $"_renamed_{renamedColumn.SchemaName}";
                if (columns.Where(o => o.SchemaName == renamedColumn.SchemaName).Count() > 1)
                {
                    customKey = customKey + "_" + renamedColumn.Name;
                }

                customObject.Add(customKey, prop.Value);

                // prevent Association info from being moved
                if (!renamedColumn.IsKey)
                {
                    currentParent.Remove(prop.Name);
                }
            }
        }
    }
}
