/*
 * Builds SQL text from model classes marked with TableAttribute and ColumnAttribute and runs it
 * through Dapper on one connection, passing the gateway's transaction to each call. Reads start
 * from GetSelectQueryFor, which selects every Column-marked property under its property name so
 * Dapper can map rows back. Inserts and updates first turn the passed values into column metadata
 * with GenerateClassMetaData. When the values arrive as a dictionary, NormalizeParameters then
 * checks them against the live table schema before the statement runs. The increment methods
 * combine these steps: a full read, an in-memory match, and then an update or an insert followed
 * by a read back by Id.
 */
using AutoMapper;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Reflection;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class DatabaseGateway
    {
        /// <summary>
        /// Stays null when the one-argument constructor is used, and is still passed to each Dapper
        /// call.
        /// </summary>
        public IDbTransaction Transaction { get; }
        public IDbConnection Connection { get; }

        public DatabaseGateway(IDbConnection connection)
        {
            Connection = connection;
        }

        public DatabaseGateway(IDbConnection connection, IDbTransaction transaction)
            : this(connection)
        {
            Transaction = transaction;
        }

        /// <summary>
        /// Both Execute overloads hand the query or command object to an extension method along
        /// with this gateway's transaction.
        /// </summary>
        public T Execute<T>(IQuery<T> query)
        {
            return Connection.Query(query, transaction: Transaction);
        }

        public void Execute(ICommand command)
        {
            Connection.Execute(command, transaction: Transaction);
        }

        /// <summary>
        /// Requires VendorNumber, and that number must match exactly one vendor by recnum. A
        /// matching year row is increased in place; for example, a stored 100 plus an incoming 25
        /// is saved as 125. With no match, newYtd is inserted. Either way, the row is read back by
        /// Id.
        /// </summary>
        public VendorYearToDate IncrementOrInsertVendorYearToDate(VendorYearToDate newYtd)
        {
            if (!newYtd.VendorNumber.HasValue)
                throw new ArgumentNullException("Vendor number of newYtd can't be null.");

            ApAccountVendors vendor;
            try
            {
                // Single throws for zero or several vendors, and the catch below wraps that
                // together with any lookup error.
                vendor = GetAllByRecnum<ApAccountVendors>(newYtd.VendorNumber.Value).Single();
                newYtd.VendorId = vendor.Id;
            }
            catch (Exception ex)
            {
                throw new Exception($"Error trying to find single vendor for recnum {newYtd.VendorNumber}. " +
                    $"Zero or more than one vendors matching that recnum were found.", ex);
            }

            // GetAll reads the whole table into a buffered list, and the filter runs in memory.
            // Calling Any and then Single re-filters that list without querying again.
            IEnumerable<VendorYearToDate> vendorYtds = GetAll<VendorYearToDate>().Where(vendorYtd =>
                vendorYtd.VendorNumber == newYtd.VendorNumber &&
                vendorYtd.FiscalYear == newYtd.FiscalYear);

            if (vendorYtds.Any())
            {
                // Throws if two rows share the same vendor number and fiscal year.
                VendorYearToDate oldYtd = vendorYtds.Single();
                // A null on either side counts as zero. For example, 100 + null gives 100.
                decimal? invTotal = (oldYtd.InvoiceActivity ?? 0m) + (newYtd.InvoiceActivity ?? 0m);
                Update<VendorYearToDate>(new
                {
                    InvoiceActivity = invTotal
                }, new { Id = oldYtd.Id });
                // A null Id here throws InvalidOperationException from Value.
                return GetByIdnumOrDefault<VendorYearToDate>(oldYtd.Id.Value);
            }
            else
            {
                // newYtd is a model object rather than a dictionary, so Insert skips
                // NormalizeParameters. Its string values are neither trimmed nor cut to column
                // size.
                Insert<VendorYearToDate>(newYtd);
                return GetByIdnumOrDefault<VendorYearToDate>(newYtd.Id.Value);
            }
        }

        /// <summary>
        /// A row matches on ledger account, post year and period together. For example, a stored
        /// Balance of 500 plus an incoming -120 is saved as 380.
        /// </summary>
        public LedgerBalance IncrementOrInsertLedgerBalance(LedgerBalance newBalance)
        {
            var ytds = GetAll<LedgerBalance>().Where(lb =>
                lb.LedgerAccount == newBalance.LedgerAccount &&
                lb.PostYear == newBalance.PostYear &&
                lb.Period == newBalance.Period);

            if (ytds.Any())
            {
                LedgerBalance ytd = ytds.Single();
                // As above, a null balance on either side counts as zero.
                decimal? balanceTotal = (ytd.Balance ?? 0m) + (newBalance.Balance ?? 0m);
                Update<LedgerBalance>(new
                {
                    Balance = balanceTotal
                }, new { Id = ytd.Id });
                return GetByIdnumOrDefault<LedgerBalance>(ytd.Id.Value);
            }
            else
            {
                // Only the listed properties become insert columns. An anonymous object is not a
                // dictionary, so no normalization runs.
                Insert<LedgerBalance>(new
                {
                    newBalance.Id,
                    newBalance.LedgerReference,
                    newBalance.RecordNumber,
                    newBalance.LedgerAccount,
                    newBalance.PostYear,
                    newBalance.Period,
                    newBalance.Balance,
                    newBalance.Budget
                });
                // The caller must set newBalance.Id before the call, because the new row is found
                // again by that value.
                return GetByIdnumOrDefault<LedgerBalance>(newBalance.Id.Value);
            }
        }

        public IEnumerable<T> GetAll<T>()
        {
            string sqlQuery = GetSelectQueryFor(typeof(T));
            // Buffered, so the rows are read in full before returning and the reader is not held
            // open.
            return Connection.Query<T>(sqlQuery, transaction: Transaction, buffered: true);
        }

        /// <summary>
        /// Returns the statement's SCOPE_IDENTITY as a string, which is null when the insert
        /// produced no identity value.
        /// </summary>
        public string Insert<T>(object parameters)
        {
            var metadata = GenerateInsertSqlFor<T>(parameters);
            var sql = metadata.Item1;
            var classMetadata = metadata.Item2;

            // Only dictionary parameters are normalized; InsertWithNextId is one caller that
            // always supplies one.
            if (parameters is IDictionary<string, object> dict)
            {
                parameters = NormalizeParameters(classMetadata, dict, DatabaseMethod.Insert);
            }



            return Connection.Query<string>(sql, parameters, transaction: Transaction, buffered: true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Picks the next recnum as the table's MAX(recnum) plus 1, for example 41 gives 42, and an
        /// empty table gives 1. It also sets IdNum to a new Guid. The type T must have properties
        /// named recnum and IdNum (case-insensitive), otherwise GenerateClassMetaData throws.
        /// Returns the chosen recnum, not Insert's result.
        /// </summary>
        public string InsertWithNextId<T>(object parameters, Action<IDictionary<string, object>> parameterModifier = null)
        {
            TableAttribute table = typeof(T)
                .GetCustomAttribute<TableAttribute>();

            if (string.IsNullOrWhiteSpace(table?.Name))
            {
                throw new ArgumentException("Type argument specified is invalid - no table name specified. Add a TableAttribute ");
            }

            int nextId = (Connection.QuerySingle<int?>($@"SELECT MAX(recnum) FROM {table.Name}", transaction: Transaction) ?? 0) + 1;

            // Merge lets the second object win, so any recnum already in parameters is replaced by
            // nextId.
            IDictionary<string, object> mergedParms = Merge(parameters, new { recnum = nextId });
            mergedParms["IdNum"] = Guid.NewGuid();

            // Runs after recnum and IdNum are set and before normalization, so the modifier can
            // override them or add keys.
            parameterModifier?.Invoke(mergedParms);

            Insert<T>(mergedParms);
            return nextId.ToString();
        }

        public void Update<T>(object updateColumns, object filterColumns)
        {
            var metadata = GenerateUpdateSqlFor<T>(updateColumns, filterColumns);
            string sql = metadata.Item1;
            var classMetadata = metadata.Item2;

            // Both sets of values go into one dictionary. If a property appears in both, they
            // share one SQL parameter, and the filter value is the one bound.
            var mergedProperties = Merge(updateColumns, filterColumns);

            // Normalization covers the filter columns too, so their string values are cut to size
            // as well; but they pick the row to update, so only the values set are made unique.
            var filterProperties = GenerateClassMetaData<T>(filterColumns).ColumnMetaData.Select(c => c.PropertyName).ToList();
            // The metadata comes fresh from GenerateUpdateSqlFor, so clearing these flags affects
            // only this call.
            classMetadata.ColumnMetaData.ForEach(c => c.ShouldBeUnique &= !filterProperties.Contains(c.PropertyName));
            mergedProperties = NormalizeParameters(classMetadata, mergedProperties, DatabaseMethod.Update);

            Connection.Execute(sql, mergedProperties, transaction: Transaction);
        }

        /// <summary>
        /// Works on a copy of prms, so the caller's dictionary is left unchanged. prms is still
        /// used for key lookups, and the copy is what gets returned.
        /// </summary>
        public IDictionary<string, object> NormalizeParameters(SqlClassMetaData metadata, IDictionary<string, object> prms,
            DatabaseMethod databaseMethod)
        {
            var tableName = metadata.TableName;
            var item = prms.ToDictionary(p => p.Key, p => p.Value);

            //get max length info from db via query:
            var columns = new List<(string ColumnName, Type DataType, int MaxLength, bool IsNullable)>();
            // Reads no data; the query is only there so GetSchemaTable can report each column's
            // CLR type, size and nullability.
            using (var reader = Connection.ExecuteReader($"SELECT TOP 1 * FROM {tableName}", transaction: Transaction))
            {
                columns.AddRange(reader
                    .GetSchemaTable().Rows.Cast<DataRow>()
                    .Select(r =>
                        (ColumnName: (string)r["ColumnName"],
                        DataType: (Type)r["DataType"],
                        MaxLength: (int)r["ColumnSize"],
                        IsNullable: (bool)r["AllowDbNull"])
            ));
            }

            // Table columns with no mapped property, or whose property is absent from the values,
            // are skipped. The name match drops brackets but is case-sensitive.
            foreach (var columnData in columns.ToArray())
            {
                SqlPropertyColumnMetaData propertyWithColumnAttribute;
                try
                {
                    propertyWithColumnAttribute = metadata.ColumnMetaData.SingleOrDefault(s => s.ColumnName?
                    .Replace("]", string.Empty).Replace("[", string.Empty) == columnData.ColumnName);
                }
                catch (InvalidOperationException)
                {
                    // Two properties that map to the same column make SingleOrDefault throw; that
                    // error is rethrown here with the column and table named.
                    throw new InvalidOperationException($"Multiple properties with column {columnData.ColumnName} found in table metadata for {tableName}");
                }

                var columnName = propertyWithColumnAttribute?.ColumnName;
                if (columnName != null)
                {
                    string propertyName = propertyWithColumnAttribute.PropertyName;
                    if (item.ContainsKey(propertyName))
                    {
                        if (columnData.DataType == typeof(string))
                        {
                            // A non-string value for a string column throws InvalidCastException
                            // here.
                            string parameterValue = ((string)item[propertyName])?.Trim();
                            int maxLength = columnData.MaxLength;

                            // For example, with a size of 10, "  Acme Supply Co  " trims to 14
                            // characters and is stored as "Acme Suppl". The trimmed copy is
                            // written back only when it is cut or replaced; otherwise the value
                            // stays as passed, while the checks below use the trimmed copy.
                            if (parameterValue?.Length > maxLength)
                            {
                                item[propertyName] = parameterValue.Substring(startIndex: 0, length: maxLength);
                                parameterValue = (string)item[propertyName];
                            }
                            else if (parameterValue == null && !columnData.IsNullable)
                            {
                                item[propertyName] = string.Empty;
                                parameterValue = (string)item[propertyName];
                            }


                            // Blank values are never made unique.
                            if (propertyWithColumnAttribute.ShouldBeUnique && !string.IsNullOrWhiteSpace(parameterValue))
                            {
                                // The key is the property mapped to recnum. SingleOrDefault throws
                                // if more than one property maps to it.
                                SqlPropertyColumnMetaData keyColumn = metadata.ColumnMetaData.SingleOrDefault(d => d.IsKey);

                                bool isUpdateWithKey = databaseMethod == DatabaseMethod.Update &&
                                    keyColumn != null &&
                                    prms.ContainsKey(keyColumn.PropertyName);

                                bool checkIfColumnIsTaken = true;

                                if (isUpdateWithKey)
                                {

                                    string keyQuery = $"SELECT {columnName} FROM {tableName} WHERE {keyColumn.ColumnName} = @{keyColumn.PropertyName}";
                                    // Compares against this row's stored value. An unchanged value
                                    // skips renaming; any other value goes to the loop below and
                                    // receives a suffix.
                                    checkIfColumnIsTaken = Connection.ExecuteScalar<string>(keyQuery, prms, transaction: Transaction) != parameterValue;
                                }
                                else
                                {
                                    //an insert, or an update without the key, has no row to exclude, so check if an entity of this type has the value already.
                                    string selectExisting = $"SELECT recnum FROM {tableName} WHERE {columnName} = @parameterValue";
                                    // ExecuteScalar gives null when no row matches.
                                    var existing = Connection.ExecuteScalar<long?>(selectExisting, new { parameterValue }, transaction: Transaction);
                                    // The value counts as taken when any row already holds
                                    // it.
                                    checkIfColumnIsTaken = existing != null;
                                }

                                if (checkIfColumnIsTaken)
                                {
                                    int numOfDuplicatesFound = 1;
                                    bool searchForExactDupe;

                                    // Tries "(1)", "(2)" and so on until a free name is found,
                                    // cutting the base so the result fits the column. For example,
                                    // with a size of 10 and the value "Acme Suppl", the first try
                                    // is "Acme Su(1)"; from "(10)" onward only six base characters
                                    // remain.
                                    while (true)
                                    {
                                        string appendedNumber = $"({numOfDuplicatesFound})";
                                        string appendedNewName = $"{parameterValue.Substring(startIndex: 0, length: Math.Min(maxLength - appendedNumber.Length, parameterValue.Length))}{appendedNumber}";

                                        string selectExisting = $"SELECT recnum FROM {tableName} WHERE {columnName} = @newName";
                                        object columnParameters = new { newName = appendedNewName };
                                        if (isUpdateWithKey)
                                        {
                                            // Leaves out the row being updated, so its own current
                                            // value does not count as a clash.
                                            selectExisting = $"{selectExisting} AND {keyColumn.ColumnName} != @key";

                                            columnParameters = new
                                            {
                                                newName = appendedNewName,
                                                key = prms[keyColumn.PropertyName]
                                            };
                                        }

                                        searchForExactDupe = Connection.ExecuteScalar<long?>(selectExisting, columnParameters, transaction: Transaction) != null;
                                        if (!searchForExactDupe)
                                        {
                                            item[propertyName] = appendedNewName;
                                            parameterValue = appendedNewName;
                                            break;
                                        }

                                        numOfDuplicatesFound++;
                                    }
                                }
                            }
                        }
                        else if (item[propertyName] == null && !columnData.IsNullable)
                        {
                            // Replaces null in a non-nullable non-string column with the default
                            // of the column's CLR type, such as 0 for int.
                            item[propertyName] = Activator.CreateInstance(columnData.DataType);
                        }
                    }
                }
            }

            return item;
        }

        public IEnumerable<T> GetAllByIdnum<T>(Guid _idnum)
        {
            string sqlQuery = GetSelectByIdnum(typeof(T));
            return Connection.Query<T>(sqlQuery, new { _idnum }, transaction: Transaction, buffered: true);
        }

        public IEnumerable<T> GetAllByRecnum<T>(int recnum)
        {
            string sqlQuery = GetSelectByRecnum(typeof(T));
            return Connection.Query<T>(sqlQuery, new { recnum }, transaction: Transaction, buffered: true);
        }

        /// <summary>
        /// QuerySingleOrDefault returns default when there is no row and throws when there is more
        /// than one.
        /// </summary>
        public T GetByIdnumOrDefault<T>(Guid _idnum)
        {
            string sqlQuery = GetSelectByIdnum(typeof(T));
            return Connection.QuerySingleOrDefault<T>(sqlQuery, new { _idnum }, transaction: Transaction);
        }

        public T GetByRecnumOrDefault<T>(int recnum)
        {
            string sqlQuery = GetSelectByRecnum(typeof(T));
            return Connection.QuerySingleOrDefault<T>(sqlQuery, new { recnum }, transaction: Transaction);
        }

        public static string GetSelectByIdnum(Type type)
        {
            return GetSelectQueryFor(type) + @" where _idnum = @_idnum";
        }

        public static string GetSelectByRecnum(Type type)
        {
            return GetSelectQueryFor(type) + @" where recnum = @recnum";
        }

        /// <summary>
        /// Each Column-marked property becomes a line such as "    acct_no [AccountNumber],". The
        /// alias lets Dapper map by property name, and properties without the attribute are left
        /// out.
        /// </summary>
        public static string GetSelectQueryFor(Type type)
        {
            var properties = type.GetProperties();

            var table = (TableAttribute)type.GetCustomAttribute(typeof(TableAttribute));

            if (table == null)
            {
                throw new Exception(
                    $@"No Table attribute was found for the type {type.Name}. Make sure {type.Name} has a Table[()] attribute on the class.");
            }

            string sql = @"select " + Environment.NewLine;

            foreach (var property in properties)
            {
                var column = (ColumnAttribute)property.GetCustomAttribute(typeof(ColumnAttribute));

                if (column != null)
                {
                    sql += $@"    {column.Name} [{property.Name}]," + Environment.NewLine;
                }
            }

            // Trim removes the last newline so that TrimEnd can drop the trailing comma of the
            // final column line.
            sql = sql.Trim().TrimEnd(',') + Environment.NewLine;
            // Reads use the dbo schema prefix, while the insert SQL uses the bare table name.
            sql += $"from dbo.{table.Name}" + Environment.NewLine;

            return sql;
        }

        /// <summary>
        /// Copies public properties by reflection, with item2 overwriting item1 on equal names. A
        /// null argument adds nothing.
        /// </summary>
        public static IDictionary<string, object> Merge(object item1, object item2)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            if (item1 != null)
                foreach (var prop in item1.GetType().GetProperties())
                    result[prop.Name] = prop.GetValue(item1, null);

            if (item2 != null)
                foreach (var prop in item2.GetType().GetProperties())
                    result[prop.Name] = prop.GetValue(item2, null);

            return result;
        }

        /// <summary>
        /// Returns sql string and SqlClassMetaData
        /// </summary>
        public static (string, SqlClassMetaData) GenerateInsertSqlFor<T>(dynamic parameters)
        {
            // The column list and the values list both follow the order of the passed names, so
            // each column lines up with its @PropertyName.
            SqlClassMetaData metadata = GenerateClassMetaData<T>(parameters);

            string sql = "";
            sql += $@"insert into {metadata.TableName} (" + Environment.NewLine;
            sql += string.Join($", {Environment.NewLine}", metadata.ColumnMetaData.Select(p => $"    {p.ColumnName}")) + Environment.NewLine;
            sql += ")" + Environment.NewLine;
            sql += "values (" + Environment.NewLine;
            sql += string.Join($", {Environment.NewLine}", metadata.ColumnMetaData.Select(p => $"    @{p.PropertyName}")) + Environment.NewLine;
            sql += ")" + Environment.NewLine;
            sql += Environment.NewLine;
            sql += "SELECT cast(SCOPE_IDENTITY() as nvarchar(max))";

            return (sql, metadata);
        }

        /// <summary>
        /// The SET list comes from updateColumns and the WHERE list from filterColumns, joined with
        /// "and". The returned metadata covers both, so that normalization can see every bound
        /// value.
        /// </summary>
        public static (string, SqlClassMetaData) GenerateUpdateSqlFor<T>(object updateColumns, object filterColumns)
        {
            var updateColumnsMetadata = GenerateClassMetaData<T>(updateColumns);
            var whereConditionsMetadata = GenerateClassMetaData<T>(filterColumns);

            string sql = "";
            sql += $@"update {updateColumnsMetadata.TableName}" + Environment.NewLine;
            sql += $"    set" + Environment.NewLine;
            sql += string.Join($", {Environment.NewLine}", updateColumnsMetadata.ColumnMetaData.Select(p => $"      {p.ColumnName} = @{p.PropertyName}")) + Environment.NewLine;
            sql += "from dbo." + updateColumnsMetadata.TableName + Environment.NewLine;
            sql += "where " + Environment.NewLine;
            sql += string.Join(Environment.NewLine + "and " + Environment.NewLine, whereConditionsMetadata.ColumnMetaData.Select(p => $"    {p.ColumnName} = @{p.PropertyName}")) + Environment.NewLine;

            var finalMetadata = GenerateClassMetaData<T>(Merge(updateColumns, filterColumns));

            return (sql, finalMetadata);
        }

        /// <summary>
        /// Matches each passed name to a property of T case-insensitively. A name with no property
        /// throws ArgumentException; a property without ColumnAttribute is silently left out. A
        /// missing TableAttribute fails at table.Name with NullReferenceException.
        /// </summary>
        public static SqlClassMetaData GenerateClassMetaData<T>(dynamic parameters)
        {
            SqlClassMetaData metadata = new SqlClassMetaData();

            var type = typeof(T);

            TableAttribute table =
                (TableAttribute)type.GetCustomAttribute(typeof(TableAttribute));

            metadata.ClassName = typeof(T).Name;
            metadata.TableName = table.Name;

            var properties = (PropertyInfo[])type.GetProperties();

            IEnumerable<string> paramNamesOfPassedValues;
            if (parameters is IDictionary<string, object> dict)
            {
                paramNamesOfPassedValues = dict.Keys;
            }
            else
            {
                paramNamesOfPassedValues = ((PropertyInfo[])parameters.GetType().GetProperties())
                    .Select(p => p.Name);
            }

            foreach (string parameterName in paramNamesOfPassedValues)
            {
                var matchingClassProperties = properties.Where(prop => prop.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase));

                if (matchingClassProperties.Any())
                {
                    // Single throws if T has two properties whose names differ only by case.
                    var classProp = matchingClassProperties.Single();
                    ColumnAttribute columnAttribute =
                        (ColumnAttribute)classProp.GetCustomAttribute(typeof(ColumnAttribute));

                    if (columnAttribute != null)
                    {
                        metadata.ColumnMetaData.Add(new SqlPropertyColumnMetaData
                        {
                            ColumnName = columnAttribute.Name,
                            PropertyName = classProp.Name,
                            ShouldBeUnique = classProp.GetCustomAttribute<MakeUniqueOnUpsertAttribute>() != null,
                        });
                    }
                }
                else
                    throw new ArgumentException("Error generating metadata for " + metadata.ClassName + ". " +
                        $"Type {metadata.ClassName} does not contain a property named '{parameterName}'");
            }

            return metadata;
        }

        /// <summary>
        /// ColumnMetaData keeps the order of the passed names, which the generated SQL relies on.
        /// </summary>
        public class SqlClassMetaData
        {
            public string ClassName { get; set; }
            public string TableName { get; set; }
            public List<SqlPropertyColumnMetaData> ColumnMetaData { get; set; } = new List<SqlPropertyColumnMetaData>();
        }

        public class SqlPropertyColumnMetaData
        {
            public string PropertyName { get; set; }
            public string ColumnName { get; set; }
            public bool ShouldBeUnique { get; set; }
            /// <summary>
            /// Matches recnum with or without brackets, since ColumnAttribute names may include
            /// them.
            /// </summary>
            public bool IsKey => ColumnName == "recnum" || ColumnName == "[recnum]";
        }

        /// <summary>
        /// Only Update, together with a key present in the values, changes how uniqueness is
        /// checked.
        /// </summary>
        public enum DatabaseMethod
        {
            Insert, Update
        }
    }
}
