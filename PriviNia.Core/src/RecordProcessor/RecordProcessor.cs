using Dapper;
using PriviNia.Core.Extensions;
using PriviNia.Core.ObjectRepository;
using SqlGenerator;
using SqlGenerator.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace PriviNia.Core.RecordProcessor
{
    /// <summary>
    /// Class which provides common functionalities to inserting and updating bulk DTO.
    /// </summary>
    public class RecordProcessor : IRecordProcessor
    {
        /// <summary>
        /// Default columns names which are always ignored when inserting/updating records.
        /// </summary>
        protected internal static readonly string[] DefaultNonUpdatableProperties = new string[]
        {
            "CreatedUtc",
            "ModifiedUtc",
            "OrganizationId",
            "OriginalConformedObjectId",
            "ServiceDbId"
        };

        /// <summary>
        /// By default refers to Primary Key property name.
        /// </summary>
        protected static readonly string IdPropertyName = "Id";

        /// <summary>
        /// By default refers to OrganizationId property name.
        /// </summary>
        protected static readonly string OrganizationIdName = "OrganizationId";

        /// <summary>
        /// By default target Primary Key and OrganizationId are examined when trying to match up objects in source and target tables.
        /// </summary>
        protected static readonly string[] DefaultUniquenessProperties = new string[]
        {
            OrganizationIdName,
            IdPropertyName
        };

        /// <summary>
        /// Default options for <see cref="IRecordProcessor"/> implementation.
        /// </summary>
        public static IRecordProcessorOptions DefaultOptions => new RecordProcessorOptionsDefault();

        /// <summary>
        /// Organization context used by <see cref="IRecordProcessor"/> implementation.
        /// </summary>
        public IOrganizationContext OrganizationContext { get; }

        /// <summary>
        /// Table metadata provider used by <see cref="IRecordProcessor"/> implementation.
        /// </summary>
        public ITableMetadataProvider TableMetadataProvider { get; }

        /// <summary>
        /// Options for <see cref="IRecordProcessor"/> implementation.
        /// </summary>
        public IRecordProcessorOptions Options { get; }

        /// <summary>
        /// Internal/debug property which can be used to check if the NaturalKey update was used while updating target object data.
        /// </summary>
        public bool UseNaturalKeyUpdate { get; set; }


        /// <summary>
        /// Should RepositoryProcessor.Update and .Insert set the Download property in the target database object to true.
        /// </summary>
        public bool RepositoryProcessorOverrideInsertAndUpdateSetToDownload { get; set; }


        public RecordProcessor(IOrganizationContext organizationContext, ITableMetadataProvider tableMetadataProvider, IRecordProcessorOptions options)
        {
            OrganizationContext = organizationContext;
            TableMetadataProvider = tableMetadataProvider;
            // A null options argument falls back to a fresh default instance, which uses
            // CompareAllFields and allows overwriting rows queued for download.
            Options = options ?? DefaultOptions;
        }

        #region reflection helpers

        /// <summary>
        /// Method which returns the <see cref="DbContext"/> used by the provided type.
        /// </summary>
        /// <param name="type">type for which you search the <see cref="DbContext"/>.</param>
        /// <returns>Instance of <see cref="DbContext"/>.</returns>
        protected virtual DbContext GetContext(System.Type type) => type.GetContextForType();

        protected internal virtual string[] GetNonUpdatablePropertyNames(Type type)
        {
            var nonUpdatableProperties = type
                .GetProperties()
                .Where(p => p.IsDefined(typeof(DoNotUpdateAttribute)))
                .Select(p => p.Name)
                .ToList();

            // The default names are always added and duplicates are removed. Matching is done by
            // property name, not column name.
            nonUpdatableProperties.AddRange(DefaultNonUpdatableProperties);

            return nonUpdatableProperties
                .Distinct()
                .ToArray();
        }

        protected internal virtual string[] GetNonInsertablePropertyNames(Type type)
        {
            var nonInsertableProperties = type
                .GetProperties()
                .Where(p => p.IsDefined(typeof(DoNotInsertAttribute)))
                .Select(p => p.Name)
                .ToList();

            return nonInsertableProperties
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// Method which returns dictionary containing property info and column info for provided type.
        /// </summary>
        /// <param name="type">
        /// A type for which the <see cref="ITableColumnMetadata"/> dictionary is returned.
        /// Type needs to be mapped to database table already.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when database change done outside main flow and table metadata is not provided for the given type.</exception>
        /// <exception cref="ArgumentNullException">If null is provided as type.</exception>
        /// <remarks>Entity table must be mapped on OrganizationTable/DataModel before this method gets called
        /// (when adding new entity table, consider resolving adapter again/recompiling).</remarks>
        /// <returns>
        /// Returns dictionary of properties with their DB column metadata.
        /// </returns>
        protected internal virtual Dictionary<PropertyInfo, ITableColumnMetadata> GetPropertyColumnDictionary(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var tableInfo = TableMetadataProvider.GetTableMetadata(type);

            // Only simple, mapped properties with column metadata are kept. Properties without a
            // matching column are dropped silently instead of causing an error.
            return type.GetProperties()
                .Where(p => !p.IsDefined(typeof(NotMappedAttribute)) && p.PropertyType.IsSimpleType())
                .ToArray()
                .ToDictionary(
                    p => p,
                    p => tableInfo.GetColumnInfo(p.Name))
                .Where(p => p.Value != null)
                .ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Method which translates C# type to database column type.
        /// </summary>
        /// <param name="clrType">Type for which method gets database column type.</param>
        /// <param name="stringlength">If the provided type is string this parameter defines nvarchar length.</param>
        /// <returns>Returns generated type.</returns>
        protected static string ToSqlDbType(Type clrType, int? stringlength = null)
        {
            // Nullable types are reduced to their core type first, so int? maps to int. An unknown
            // type throws instead of producing a guessed column type.
            clrType = clrType.GetCoreType();

            if (clrType.Is<string>() && stringlength.HasValue)
                return $"nvarchar({stringlength})";

            if (clrType.Is<string>())
                return "nvarchar(max)";

            if (clrType.Is<int>())
                return "int";

            if (clrType.Is<long>())
                return "bigint";

            if (clrType.Is<short>())
                return "smallint";

            if (clrType.Is<double>())
                return "float";

            if (clrType.Is<DateTime>())
                return "datetime";

            if (clrType.Is<DateTimeOffset>()) // Since C# DateTimeOffset has greater range than sql datetimeoffset define maximum column size in table.
                return "datetimeoffset";

            if (clrType.Is<decimal>()) // Since C# decimal type is DECIMAL(28,28) and SQL decimal type is DECIMAL(18,0) define maximum column size in table.
                return "decimal(18,6)";

            if (clrType.Is<bool>())
                return "bit";

            if (clrType.Is<byte[]>())
                return "varbinary(max)";

            if (clrType.Is<float>())
                return "real";

            // A Guid is stored as text in the temp table, not as uniqueidentifier.
            if (clrType.Is<Guid>())
                return "nvarchar(128)";

            if (clrType.Is<byte>())
                return "tinyint";

            throw new ArgumentException("Can't map type " + clrType + " to a SQL type");
        }
        #endregion

        #region temp table generation

        /// <summary>
        /// Method which generates temporary table create statement for provided type.
        /// </summary>
        /// <param name="type">Type for which SQL temp table create statement is generated</param>
        /// <returns>SQL temp table create statement with available indexes.
        ///          Indexes are generated based on type declarations of<see cref="UniqueIdentifierAttribute"/>,
        ///          <see cref="UniqueNaturalKeyIdentifierAttribute"/> and <see cref="PrimaryIdentifierAttribute"/></returns>
        /// <exception cref="ArgumentNullException">Method is called with null argument for type parameter.</exception>
        public virtual string GetTempTableCreateStatement(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var tableInfo = TableMetadataProvider.GetTableMetadata(type);
            var primaryKeyColumnNames = tableInfo.PrimaryKeyColumnNames.ToArray();
            var tempTableName = GetTempTableName(type);
            var propertyInfoColumnInfoDictionary = GetPropertyColumnDictionary(type);
            bool naturalKeyUpdateNeeded = CheckIfNaturalKeyUpdateNeeded(type);

            bool primaryKeyUpdateNeeded = CheckIfPrimaryKeyUpdateNeeded(type);

            bool uniqueKeyUpdateNeeded = CheckIfUniqueKeyUpdateNeeded(type);
            var uniquePropertiesColumns = GetUniquePropertyColumns(type);
            var naturalKeyProperties = GetUniqueNaturalPropertyColumns(type);
            var primaryKeyProperties = GetUniquePrimaryPropertyColumns(type);

            var listOfProps = uniquePropertiesColumns.Select(x => x.UniqueColumnName).ToList();
            if (primaryKeyUpdateNeeded)
                listOfProps.AddRange(primaryKeyProperties.Where(x => !listOfProps.Contains(x.UniqueColumnName)).Select(x => x.UniqueColumnName));
            if (naturalKeyUpdateNeeded)
                listOfProps.AddRange(naturalKeyProperties.Where(x => !listOfProps.Contains(x.UniqueColumnName)).Select(x => x.UniqueColumnName));

            var columns = string.Join(
                ", " + Environment.NewLine,
                propertyInfoColumnInfoDictionary
                    .Where(p => p.Value.ColumnName == OrganizationIdName || !primaryKeyColumnNames.Contains(p.Value.ColumnName))
                    .Select(c =>
                    {
                        if (!listOfProps.Contains(c.Value.ColumnName))
                            return c.Value.ColumnName.InBrackets() + " " + ToSqlDbType(c.Key.PropertyType);
                        else
                            return c.Value.ColumnName.InBrackets() + " " + (c.Key.PropertyType.Is<string>() ? ToSqlDbType(c.Key.PropertyType, 250) : ToSqlDbType(c.Key.PropertyType));
                    }));

            // Each index is created only when its key set has more than OrganizationId alone.
            // Otherwise a single blank stands in so the script layout stays the same.
            var uniqueNaturalKeyIndex = naturalKeyUpdateNeeded
                ? $"CREATE NONCLUSTERED INDEX [IX_NaturalUniqueIds] ON {tempTableName}" +
                $"({string.Join(", ", naturalKeyProperties.Select(x => $"[{x.UniqueColumnName}] ASC"))});"
                : " ";

            var primaryKeyIndex = primaryKeyUpdateNeeded
                ? $"CREATE NONCLUSTERED INDEX [IX_PrimaryUniqueIds] ON {tempTableName}" +
                $"({string.Join(", ", primaryKeyProperties.Where(x => x.UniqueColumnName != "OrganizationId").Select(x => $"[{x.UniqueColumnName}] ASC"))});"
                : " ";

            var uniqueKeyIndex = uniqueKeyUpdateNeeded ? $@"CREATE NONCLUSTERED INDEX[IX_UniqueIds] ON {tempTableName}
            (            {string.Join(", ", uniquePropertiesColumns.Select(x => $"[{x.UniqueColumnName}] ASC"))}
            );" : " ";

            return
                $@"CREATE TABLE {tempTableName}
(
{columns}
);
{uniqueKeyIndex}
{uniqueNaturalKeyIndex}
{primaryKeyIndex}";
        }

        /// <summary>
        /// Method which translates c# type to temporary table name.
        /// </summary>
        /// <param name="type">Type used to generate temporary table name.</param>
        /// <returns></returns>
        public virtual string GetTempTableName(Type type) => $"#{OrganizationContext.GetOrganization().OrganizationName}__{type.Name}".InBrackets();

        /// <summary>
        /// Method which takes the type of an object and returns a drop statement for the object's temporary table.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <returns></returns>
        protected internal virtual string GetTempTableDropStatement(Type type)
        {
            var tempTableName = GetTempTableName(type);
            return $"DROP TABLE {tempTableName}";
        }

        /// <summary>
        /// Method which runs update from temporary table to target table.
        /// </summary>
        /// <param name="connection">Database connection used to execute sql statement.</param>
        /// <param name="type">Type used to generate temporary table and target table names which are used in sql.</param>
        /// <param name="timeout">SQL execution timeout in seconds. By default it is 30s.</param>
        /// <returns></returns>
        /// <exception cref="Exception">
        /// Exception caught while sql statement execution is rethrown with full sql statement which was tried to execute.
        /// If that exception can't be created with sql statement it is rethrown as is which means sql statement is gonna be same as
        /// <see cref="DbException.InnerException"/>.
        /// </exception>
        public virtual async Task<int> RunTempTableToTargetUpdateSqlAsync(IDbConnection connection, Type type, int timeout = 30)
        {
            // The flag is read by GetUpdateJoinStatement, so it has to be reset before the first
            // SQL is built. Otherwise the run would join on natural keys only if an earlier call
            // left the flag set.
            UseNaturalKeyUpdate = false; // Always try with the primary key first.

            string sql = GetTempTableToTargetUpdateSql(type, connection);

            int rowsAffected = 0;
            try
            {
                rowsAffected = await connection.ExecuteScalarAsync<int>(sql,
                                                                         commandTimeout: timeout);
            }
            catch (DbException e)
            {
                Exception wrapped = null;
                try
                {
                    string message = e.Message + " SQL: " + sql;
                    // The wrapper is rebuilt as the same exception type through a (string,
                    // Exception) constructor so that catch blocks filtering on the provider type
                    // still match. If that constructor is missing, the original exception is
                    // rethrown unchanged.
                    wrapped = (Exception)Activator.CreateInstance(e.GetType(), args: new object[] { message, e });
                }
                catch (Exception)
                { }
                if (wrapped != null)
                    throw wrapped;
                throw;
            }

            // Check if dataModel has natural keys, if yes use them for the update. 

            UseNaturalKeyUpdate = CheckIfNaturalKeyUpdateNeeded(type);

            if (UseNaturalKeyUpdate)
            {
                string naturalKeySql = GetTempTableToTargetUpdateSql(type, connection);
                try
                {
                    int rowsAffectedByPrimaryKeyUpdate = rowsAffected;
                    int rowsAffectedByNaturalKeyUpdate = await connection.ExecuteScalarAsync<int>(naturalKeySql,
                                                                         commandTimeout: timeout);
                    // The total is the sum of both passes. With CompareAllFields, rows already
                    // brought in line by the first pass usually fail the field comparison in the
                    // second pass. Without that filter, the same target row can be counted twice,
                    // for example 5 plus 5 gives 10.
                    rowsAffected = rowsAffectedByPrimaryKeyUpdate + rowsAffectedByNaturalKeyUpdate;
                }
                catch (DbException e)
                {
                    Exception wrapped = null;
                    try
                    {
                        string message = e.Message + " SQL: " + naturalKeySql;
                        wrapped = (Exception)Activator.CreateInstance(e.GetType(), args: new object[] { message, e });
                    }
                    catch (Exception)
                    { }
                    if (wrapped != null)
                        throw wrapped;
                    throw;
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Method which builds Insert statement from temporary table to target for specified type.
        /// This method handles unique keys from the provided type in the insert statement as
        /// duplicate prevention.
        /// </summary>
        /// <param name="type">
        /// A type of source table where data will be copied from.
        /// The target is always the matching table for the provided type.
        /// </param>
        /// <param name="conn">Returns an open SqlConnection.</param>
        /// <returns>Returns an insert SQL statement for the given type, return the rows affected count (number of rows in the statement joined)</returns>
        /// <exception cref="ArgumentException">Throws an exception if did not have primary key or has more than one.</exception>
        public virtual string GetTempTableToTargetInsertSql(Type type, IDbConnection conn)
        {
            var tableInfo = TableMetadataProvider.GetTableMetadata(type);
            if (tableInfo.PrimaryKeyColumnNames.Length != 1)
                throw new ArgumentException("Provided type has no primary keys or more than one primary key.", nameof(type));

            var primaryKeyColumnName = tableInfo.PrimaryKeyColumnNames.Single();

            var nonInsertableColumnsLess = GetNonInsertablePropertyNames(type);
            // The primary key is added to the excluded list only when some property carries
            // DoNotInsertAttribute; otherwise the Except below falls back to excluding just the
            // key, so the key column is never inserted either way.
            if (nonInsertableColumnsLess.Any())
            {
                var nonInsertableColumnList = nonInsertableColumnsLess.ToList();
                nonInsertableColumnList.Add(primaryKeyColumnName);
                nonInsertableColumnsLess = nonInsertableColumnList.ToArray();
            }

            var tempName = GetTempTableName(type);
            var targetName = tableInfo.FullyQualifiedName();

            var allColumns = GetPropertyColumnDictionary(type).Select(p => p.Value.ColumnName).Except(nonInsertableColumnsLess.Any() ? nonInsertableColumnsLess : new string[] { primaryKeyColumnName }).Select(columnName => $"[{columnName}]").ToArray();
            var columns = string.Join(", ", allColumns);
            // Only the insert column list can swap in @true, and only for a column named exactly
            // Download; its value then comes from the @true variable declared at the top of the
            // batch instead of from the temp row.
            var selectColumns = string.Join(", ", allColumns.Select(c => RepositoryProcessorOverrideInsertAndUpdateSetToDownload && c == "[Download]" ? "@true" : $"[temp].{c}" ));
            var joinColumns = GetUniqueParamsForJoinStatement(type);

            var returnSql = new StringBuilder();
            returnSql.AppendLine($"DECLARE @true bit = 1; " );
            returnSql.AppendLine($"INSERT {targetName} ({columns})");
            returnSql.AppendLine($"SELECT {selectColumns} FROM {tempName} [temp]");
            returnSql.AppendLine($"LEFT JOIN {targetName} [target] ON {joinColumns}");
            // The LEFT JOIN on the unique columns plus this IS NULL test keeps only temp rows with
            // no matching target row, so running the statement twice inserts nothing the second
            // time. The following SELECT @@ROWCOUNT gives the caller the inserted count through
            // ExecuteScalar.
            returnSql.AppendLine($"WHERE [target].[{primaryKeyColumnName}] IS NULL;"); // This filter makes sure only new objects will be inserted.
            returnSql.AppendLine($"SELECT @@ROWCOUNT;");

            return returnSql.ToString();
        }

        /// <summary>
        /// Method which builds the join statement between the target table and the temporary table.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="tempTableName"></param>
        /// <returns></returns>
        protected virtual string GetUpdateJoinStatement(Type type, string tempTableName)
        {
            var stmt = UseNaturalKeyUpdate ? GetUniqueNaturalKeyParamsForJoinStatement(type) : GetUniqueParamsForJoinStatement(type);
            return $"INNER JOIN {tempTableName} [temp] ON " +
                    $"({stmt})";
        }

        /// <summary>
        /// Method which builds the condition join statement 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        protected virtual string GetUniqueParamsForJoinStatement(Type type)
        {
            var uniqueColumns = GetUniquePropertyColumns(type);

            // OrganizationId is always part of the set, so a length of 1 or less means no property
            // carries UniqueIdentifierAttribute. Joining on the organization alone would match
            // every row.
            if (uniqueColumns.Length <= 1)
                throw new ArgumentException($"Type {type} does not have enough properties with {nameof(UniqueIdentifierAttribute)}.");

            return string.Join(" AND" + Environment.NewLine, uniqueColumns.AsEnumerable());
        }

        /// <summary>
        /// Method which builds the condition join statement using the unique natural key if provided. 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        protected virtual string GetUniqueNaturalKeyParamsForJoinStatement(Type type)
        {
            var uniqueColumns = GetUniqueNaturalPropertyColumns(type);

            if (uniqueColumns.Length <= 1)
                throw new ArgumentException($"Type {type} does not have enough properties with {nameof(UniqueIdentifierAttribute)}.");

            return string.Join(" AND" + Environment.NewLine, uniqueColumns.AsEnumerable());
        }

        #endregion

        #region Temp table inserts and Target updates

        #region temp table and target update sql helpers:

        protected class UniquePropertyInfo
        {
            public string UniqueColumnName { get; }
            public bool CanBeNull { get; }
            public bool CaseSensitive { get; }
            public int Order { get; }

            public UniquePropertyInfo(string uniqueColumnName, bool canBeNull, int order, bool caseSensitive = false)
            {
                UniqueColumnName = uniqueColumnName;
                CanBeNull = canBeNull;
                Order = order;
                CaseSensitive = caseSensitive;
            }

            public override string ToString()
            {
                var source = $"[temp].[{UniqueColumnName}]";
                var target = $"[target].[{UniqueColumnName}]";
                // The CS_AS collation forces a case-sensitive comparison even when the column
                // collation is case-insensitive.
                var collate = CaseSensitive ? " COLLATE SQL_Latin1_General_CP1_CS_AS " : "";
                var result = $"{source}{collate} = {target}{collate}";

                // A nullable key matches when both sides are NULL, which plain equality in SQL
                // never does.
                if (CanBeNull)
                    return $"({result} OR ({source} IS NULL AND {target} IS NULL))";

                return result;
            }
        }

        /// <summary>
        /// Method which runs insert into target table.
        /// </summary>
        /// <returns>Number of impacted records returned as <see cref="Task"/> with result.</returns>
        /// <exception cref="RecordProcessorDbFailureException">Throws when sql execution fails.</exception>
        public virtual Task<int> RunTempTableToTargetInsertSqlAsync(IDbConnection connection, Type type, int timeout = 30)
        {
            string sql = GetTempTableToTargetInsertSql(type, connection);

            try
            {
                // The returned task is not awaited here, so an asynchronous DbException escapes
                // this catch unwrapped. Only synchronous failures are wrapped.
                return connection.ExecuteScalarAsync<int>(sql, commandTimeout: timeout);
            }
            catch (DbException e)
            {
                throw new RecordProcessorDbFailureException(e, sql);
            }
        }

        /// <summary>
        /// Method which runs insert into target table also it overrides default process of storing
        /// platform event in the database and mass inserts platform events instead.
        /// This method gives MUCH better transfer speed, but it also lacks duplicate prevention and no conformity (natural id for business logic)
        /// </summary>
        /// <returns>Number of impacted records returned as <see cref="Task"/> with result.</returns>
        /// <exception cref="RecordProcessorDbFailureException">Throws when sql execution fails.</exception>
        public virtual Task<int> RunTempTableToTargetMassInsertWithoutPlatformEventsSqlAsync(IDbConnection connection, Type type, int timeout = 30)
        {
            string sql = GetTempTableToTargetMassInsertSql(type, connection);

            try
            {
                return connection.ExecuteScalarAsync<int>(sql, commandTimeout: timeout);
            }
            catch (DbException e)
            {
                throw new RecordProcessorDbFailureException(e, sql);
            }
        }

        /// <summary>
        /// Method which builds insert sql from temporary table to target for specified type and
        /// doesn't create concrete database platform events for inserted records.
        /// Generated sql statement is generated without unique key restrictions which means it can
        /// provide much better transfer speed, but it also lacks duplicate prevention and no natural key conformity support.
        /// </summary>
        /// <param name="type">
        /// A type of source table where data will be copied from.
        /// The target is always the matching table for the provided type.
        /// </param>
        /// <param name="conn">Returns an open SqlConnection.</param>
        /// <returns>Returns an insert SQL statement for the given type without database platform event insert rows.</returns>
        /// <exception cref="ArgumentException">Throws an exception if did not have primary key or has more than one.</exception>
        public virtual string GetTempTableToTargetMassInsertSql(Type type, IDbConnection conn)
        {
            var tableInfo = TableMetadataProvider.GetTableMetadata(type);
            if (tableInfo.PrimaryKeyColumnNames.Length != 1)
                throw new ArgumentException("Provided type has no primary keys or more than one primary key.", nameof(type));
            var primaryKeyColumnName = tableInfo.PrimaryKeyColumnNames.Single();

            var nonInsertableColumnsLess = GetNonInsertablePropertyNames(type);
            // Always exclude the ID primary key
            if (nonInsertableColumnsLess.Any())
            {
                var nonInsertableColumnList = nonInsertableColumnsLess.ToList();
                nonInsertableColumnList.Add(primaryKeyColumnName);
                nonInsertableColumnsLess = nonInsertableColumnList.ToArray();
            }

            var tempName = GetTempTableName(type);
            var targetName = tableInfo.FullyQualifiedName();
            var allColumns = GetPropertyColumnDictionary(type).Select(p => p.Value.ColumnName).Except(nonInsertableColumnsLess.Any() ? nonInsertableColumnsLess : new string[] { primaryKeyColumnName })
                .Select(columnName => $"[{columnName}]").ToArray();
            var columns = string.Join(", ", allColumns);
            var selectColumns = string.Join(", ", allColumns.Select(c => RepositoryProcessorOverrideInsertAndUpdateSetToDownload && c == "[Download]" ? "@true" : $"[temp].{c}"));

            var returnSql = new StringBuilder();
            returnSql.AppendLine($"DECLARE @false bit = 0, @true bit = 1; ");
            returnSql.AppendLine($"INSERT {targetName} ({columns})");
            // There is no join to the target, so rows already present are inserted again, or they
            // fail on unique constraints in the target.
            returnSql.AppendLine($"SELECT {selectColumns} FROM {tempName} [temp];");
            returnSql.AppendLine($"SELECT @@ROWCOUNT;");

            return returnSql.ToString();
        }

        /// <summary>
        /// Method which compiles temp table to target update statement for the specified type.
        /// </summary>
        /// <param name="type">
        /// A type of source table where data will be copied from.
        /// The target is always the matching table for the provided type.
        /// </param>
        /// <exception cref="ArgumentException">Throws an exception if did not have primary key or more than one.</exception>
        public virtual string GetTempTableToTargetUpdateSql(Type type, IDbConnection conn)
        {
            var tableInfo = TableMetadataProvider.GetTableMetadata(type);
            bool isModifiedUtcSupported = tableInfo.GetColumnInfo().Select(c => c.ColumnName).ToArray().Contains("ModifiedUtc");
            // exclude OrganizationId from the primary key column names
            var primaryKeyColumnNames = tableInfo.PrimaryKeyColumnNames.Where(p => p != OrganizationIdName).ToArray();
            var tempName = GetTempTableName(type);
            var targetName = tableInfo.FullyQualifiedName();
            var nonUpdatableColumns = GetNonUpdatablePropertyNames(type);
            // Primary key columns other than OrganizationId are never set. OrganizationId is
            // already removed through the non-updatable defaults.
            var updatableProperties = GetPropertyColumnDictionary(type)
                .Where(p => !nonUpdatableColumns.Contains(p.Key.Name) && !primaryKeyColumnNames.Contains(p.Value.ColumnName))
                .ToArray();

            var joinedchecks = string.Join(" OR ", updatableProperties
                .Select(p => new ValueCompareStatement($"[temp].[{p.Value.ColumnName}]", $"[target].[{p.Value.ColumnName}]").ValueCompareSql));

            var columns = string.Join("," + Environment.NewLine, updatableProperties
                .Select(c => RepositoryProcessorOverrideInsertAndUpdateSetToDownload && c.Value.ColumnName == "Download" ? $"{c.Value.ColumnName.InBrackets()} = @true" : $"{c.Value.ColumnName.InBrackets()} = [temp].{c.Value.ColumnName.InBrackets()}"));


            DateTime? modifiedUtc = null;
            try
            {
                // ModifiedUtc is taken from an arbitrary first temp row, since TOP 1 has no ORDER
                // BY. A missing column is accepted; any other SQL error propagates. If the column
                // is missing or the value is null, the current UTC time is used.
                modifiedUtc = conn.ExecuteScalar<DateTime?>($"SELECT TOP 1 ModifiedUtc FROM {tempName}");
            }
            catch (SqlException e)
            {
                if(!e.Message.Contains("Invalid column name 'ModifiedUtc'")) { throw; }
            }
            var isMassUpdate = Options.UpdateStrategy == RecordProcessorUpdateStrategy.MassUpdate;
            modifiedUtc = modifiedUtc ?? DateTime.UtcNow;

            var returnSql = new StringBuilder();
            // The date is embedded as an ISO 8601 literal under the invariant culture, so it is
            // parsed the same way whatever the server's date settings. The organization id is
            // embedded as a literal and narrows every update to the current organization.
            returnSql.AppendLine($"DECLARE @false bit = 0, @true bit = 1, @modifiedUtc DATETIME = '{modifiedUtc.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}', @organizationId int = {OrganizationContext.GetOrganizationId()}; ");
            returnSql.AppendLine($"UPDATE {targetName}");
            returnSql.AppendLine($"SET {columns}");
            // ModifiedUtc is stamped only when the target has that column and the strategy is not
            // MassUpdate. It is written separately because DefaultNonUpdatableProperties keeps it
            // out of the SET list.
            if (!isMassUpdate && isModifiedUtcSupported) { returnSql.AppendLine("," + "ModifiedUtc".InBrackets() + " = @modifiedUtc "); }
            returnSql.AppendLine($"FROM {targetName} [target]");
            returnSql.AppendLine(GetUpdateJoinStatement(type, tempName));
            returnSql.AppendLine($"WHERE [target].[OrganizationId] = @organizationId");
            // When this option is on, rows already flagged for Download are left untouched.
            if (Options.DoNotOverwriteObjectsQueuedToDownload)
                returnSql.AppendLine($"AND [target].[Download] = @false");
            // GetValueOrDefault turns a null strategy into the enum's default value. The OR of
            // field comparisons limits the update to rows where at least one updatable column
            // actually differs.
            if (Options.UpdateStrategy.GetValueOrDefault() == RecordProcessorUpdateStrategy.CompareAllFields)
                returnSql.AppendLine($"AND ({joinedchecks})");
            returnSql.AppendLine(";");
            returnSql.AppendLine($"SELECT @@ROWCOUNT;");

            return returnSql.ToString();
        }

        /// <summary>
        /// Method which returns unique columns used to build target join unique columns statement.
        /// Unique columns which can be null will be handled accordingly.
        /// </summary>
        /// <param name="type">Type to examine for unique properties.</param>
        /// <returns>Array of <see cref="UniquePropertyInfo"/> which contain unique identifier details for a property.</returns>
        protected virtual UniquePropertyInfo[] GetUniquePropertyColumns(Type type)
        {
            return GetPropertyColumnDictionary(type)
                .Select(p => new { Property = p.Key, UniqueIdentifierAttribute = p.Key.GetCustomAttribute<UniqueIdentifierAttribute>() })
                .Where(p => p.UniqueIdentifierAttribute != null || p.Property.Name == "OrganizationId")
                .Select(p => new UniquePropertyInfo(p.Property.Name, p.UniqueIdentifierAttribute?.CanBeNull ?? false, p.UniqueIdentifierAttribute?.Order ?? 0))
                .ToArray();
        }

        protected virtual bool CheckIfNaturalKeyUpdateNeeded(Type type)
        {
            // A count of 1 or less would be OrganizationId alone, so a key set counts only when
            // there is at least one attributed property.
            return GetUniqueNaturalPropertyColumns(type).Count() > 1;
        }

        protected virtual bool CheckIfPrimaryKeyUpdateNeeded(Type type)
        {
            return GetUniquePrimaryPropertyColumns(type).Count() > 1;
        }

        protected virtual bool CheckIfUniqueKeyUpdateNeeded(Type type)
        {
            return GetUniquePropertyColumns(type).Count() > 1;
        }

        /// <summary>
        /// Method which returns unique columns used to build target join unique columns statement.
        /// Unique columns which can be null will be handled accordingly.
        /// </summary>
        /// <param name="type">Type to examine for unique properties.</param>
        /// <returns>Array of <see cref="UniquePropertyInfo"/> which contain unique identifier details for a property.</returns>
        protected virtual UniquePropertyInfo[] GetUniqueNaturalPropertyColumns(Type type)
        {
            return GetPropertyColumnDictionary(type)
                .Select(p => new { Property = p.Key, UniqueIdentifierAttribute = p.Key.GetCustomAttribute<UniqueNaturalKeyIdentifierAttribute>() })
                .Where(p => p.UniqueIdentifierAttribute != null || p.Property.Name == "OrganizationId")
                .Select(p => new UniquePropertyInfo(p.Property.Name, p.UniqueIdentifierAttribute?.CanBeNull ?? false, p.UniqueIdentifierAttribute?.Order ?? 0, p.UniqueIdentifierAttribute?.CaseSensitive ?? false))
                .ToArray();
        }

        /// <summary>
        /// Method which returns unique columns used to build target join unique columns statement for primary key if provided.
        /// Unique columns which can be null will be handled accordingly.
        /// </summary>
        /// <param name="type">Type to examine for unique properties.</param>
        /// <returns>Array of <see cref="UniquePropertyInfo"/> which contain unique identifier details for a property.</returns>
        protected virtual UniquePropertyInfo[] GetUniquePrimaryPropertyColumns(Type type)
        {
            return GetPropertyColumnDictionary(type)
                .Select(p => new { Property = p.Key, UniqueIdentifierAttribute = p.Key.GetCustomAttribute<PrimaryIdentifierAttribute>() })
                .Where(p => p.UniqueIdentifierAttribute != null || p.Property.Name == "OrganizationId")
                .Select(p => new UniquePropertyInfo(p.Property.Name, false, 0))
                .ToArray();
        }

        #endregion

        private class RecordProcessorOptionsDefault : IRecordProcessorOptions
        {
            public bool DoNotOverwriteObjectsQueuedToDownload => false;
            public RecordProcessorUpdateStrategy? UpdateStrategy => RecordProcessorUpdateStrategy.CompareAllFields;
        }

        #endregion
    }
}
