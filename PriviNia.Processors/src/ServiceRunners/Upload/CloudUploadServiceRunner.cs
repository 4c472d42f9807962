/*
 * Shared base for service runners that push records into a cloud-hosted SQL Server service
 * database. Each constructor stores the Entity Framework context and builds one record processor.
 * The processor gets the runner's organization context, the context's table metadata and, if it
 * implements IRecordProcessorOptions, the runner's configuration. Derived runners implement
 * RunAsync and call UpsertToServiceDatabaseAsync or UpsertToSdbAndApplyPrimaryKeys, which stage
 * records in a temp table, move them with the processor and optionally read back primary keys by
 * unique identifiers. The logic mirrors RepositoryProcessor, except that update runs before
 * insert, no override flag is copied and there are no insert-only or update-only modes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Processors;

namespace PriviNia.Processors.ServiceRunners.Upload
{
     /// <summary>
    /// Provided common methods for upload to cloud hosted database.. Inherit for a useful abstraction
    /// </summary>
    /// <typeparam name="TConfig"></typeparam>
    public abstract class CloudUploadServiceRunner<TConfig> : ServiceRunner<TConfig> where TConfig : ConfigBase
    {

        private static string PartialConnectionString
        {
            // Throws NullReferenceException if no connection string of this name is configured.
            get { return ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString; }
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public SdbContextBase SdbContext { get; }
        protected RecordProcessor Processor { get; }

        [Obsolete("Use IServiceJobContext constructor instead")]
        protected CloudUploadServiceRunner(ServiceConfigurationBase serviceConfiguration, Guid jobId, SdbContextBase sdbContext)
            : base(serviceConfiguration, jobId)
        {
            SdbContext = sdbContext;
            // The as-cast yields null when the configuration type does not implement
            // IRecordProcessorOptions, and the processor then receives null. OrganizationContext
            // and Config are read only after the base constructor has run.
            Processor = new RecordProcessor(OrganizationContext, new EntityTableMetadataProvider(SdbContext), Config as IRecordProcessorOptions);
        }

        [Obsolete("Use IServiceJobContext constructor instead")]
        protected CloudUploadServiceRunner(ServiceConfigurationBase serviceConfiguration, ServiceRunnerJobLog serviceRunnerJobLog, Guid jobId, SdbContextBase sdbContext)
            : base(serviceConfiguration, serviceRunnerJobLog, jobId)
        {
            SdbContext = sdbContext;
            Processor = new RecordProcessor(OrganizationContext, new EntityTableMetadataProvider(SdbContext), Config as IRecordProcessorOptions);
        }

        /// <summary>
        /// Same setup as the obsolete constructors, but the job context and cancellation token go
        /// to the base runner.
        /// </summary>
        protected CloudUploadServiceRunner(IServiceJobContext jobContext, SdbContextBase sdbContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            SdbContext = sdbContext;
            Processor = new RecordProcessor(OrganizationContext, new EntityTableMetadataProvider(SdbContext), Config as IRecordProcessorOptions);
        }

        /// <summary>
        /// Also hands the logger to the base runner, which the Log calls below then use.
        /// </summary>
        protected CloudUploadServiceRunner(IServiceJobContext jobContext, SdbContextBase sdbContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
            SdbContext = sdbContext;
            Processor = new RecordProcessor(OrganizationContext, new EntityTableMetadataProvider(SdbContext), Config as IRecordProcessorOptions);
        }

        public abstract override Task RunAsync();

        [Obsolete("User UpsertToServiceDatabaseAsync instead (same method, just named better)")]
        protected Task ProcessRecords<T>(T[] records)
        {
            // Alias that forwards unchanged to UpsertToServiceDatabaseAsync.
            return UpsertToServiceDatabaseAsync(records);
        }

        /// <summary>
        /// Returns without opening a connection for a null or empty array; otherwise it always runs
        /// both the update and the insert step.
        /// </summary>
        protected async Task UpsertToServiceDatabaseAsync<T>(T[] records)
        {
            if (records?.Any() != true)
            {
                return;
            }


            ITableMetadataProvider metadataProvider = new EntityTableMetadataProvider(SdbContext);
            SqlBulkRecordInserter bulkInserter = new SqlBulkRecordInserter(metadataProvider.GetTableMetadata(typeof(T)), OrganizationContext);

            // Called before the connection opens, so an override can change the records that are
            // bulk-inserted.
            await BeforeUpsertAsync(records);

            // The temp table creation, the bulk insert and both transfer statements share this one
            // connection, so the staged rows are read on the session that wrote them.
            using (SqlConnection conn = await CreateOpenConnectionAsync())
            {
                Type targetType = typeof(T);
                string tempTableName = Processor.GetTempTableName(targetType);

                // Create temp table in database for record sot upsert
                string tempTableCreateStatement = Processor.GetTempTableCreateStatement(targetType);
                await conn.ExecuteAsync(tempTableCreateStatement);

                // Insert to temp table
                await bulkInserter.RunBulkInsertAsync(conn, tempTableName, records);

                string typeName = targetType.Name;
                Log.Info("Starting update for " + typeName);
                Stopwatch stopwatch = Stopwatch.StartNew();

                // Run update and insert
                int updated = await Processor.RunTempTableToTargetUpdateSqlAsync(conn, targetType, 600);
                Log.Info($"Update for {typeName} finished in {stopwatch.Elapsed.TotalSeconds} seconds. {updated} records updated.");

                Log.Info("Starting insert for " + typeName);
                stopwatch.Restart();
                int inserted = await Processor.RunTempTableToTargetInsertSqlAsync(conn, targetType, 600);
                Log.Info($"Insert for {typeName} finished in {stopwatch.Elapsed.TotalSeconds} seconds. {inserted} records inserted.");
            }
        }

        private async Task<SqlConnection> CreateOpenConnectionAsync()
        {
            // The EF context's database name is appended directly to the configured string. The
            // caller disposes the returned open connection.
            SqlConnection conn = new SqlConnection(PartialConnectionString + SdbContext.Database.Connection.Database);
            await conn.OpenAsync();
            return conn;
        }



        /// <summary>
        /// Upserts the records to the Service DB,
        /// then reselects them and applies the ServiceDbId primary keys from the database, matched on the unique identifiers.
        /// </summary>
        protected virtual async Task UpsertToSdbAndApplyPrimaryKeys<T>(IEnumerable<T> records)
            where T : class, IServiceDatabaseObject
        {
            // Reuses an existing array or materializes the sequence once, so the upsert and the
            // key lookup act on the same record objects.
            T[] enumerable = records as T[] ?? records?.ToArray();
            T[] recordsArray = enumerable;
            if (recordsArray?.Any() != true)
            {
                return;
            }

            // Update items in _serviceDb
            await UpsertToServiceDatabaseAsync(recordsArray);
            // Must run after the upsert, because newly inserted rows get their database keys only
            // during it.
            await ApplyPrimaryKeysViaUniqueIdentifiersAsync(recordsArray);
        }

        /// <summary>
        /// Reads the key and unique-identifier columns of every organization row in one query. It
        /// then assigns each record the key of the single row whose identifiers equal its own,
        /// where null on either side matches anything. Unmatched records keep their ServiceDbId.
        /// </summary>
        protected virtual async Task ApplyPrimaryKeysViaUniqueIdentifiersAsync<T>(T[] records)
            where T : class, IServiceDatabaseObject
        {
            // Assume all records of same type
            Type type = typeof(T);

            // Description of table
            ITableMetadata tableMetadata = new EntityTableMetadataProvider(SdbContext).GetTableMetadata(type);

            // Properties with [UniqueIdentifier] attribute
            string[] uniqueIdentifiers = type.GetProperties()
                .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)))
                .Select(p => p.Name)
                .Except(new[] { "OrganizationId" })
                .ToArray(); // OrganizationId will always be in records and we filter based on it in SQL, so ignore

            // Throws unless the table has exactly one primary key column.
            string primaryKeyColumn = tableMetadata.PrimaryKeyColumnNames.Single();

            string selectStatement = "SELECT " + primaryKeyColumn + ", " + string.Join(", ", uniqueIdentifiers) +
                                     " FROM " + tableMetadata.TableName +
                                     " WHERE OrganizationId = @OrganizationId";

            IDictionary<string, object>[] keyResults;
            using (SqlConnection conn = await CreateOpenConnectionAsync())
            {
                // Execute SELECT query & return array of results
                keyResults = (await conn.QueryAsync(selectStatement, new { OrganizationId })).Cast<IDictionary<string, object>>().ToArray();
            }

            // Each record scans the full result set. The matched key is unboxed as int, so the key
            // column must map to int.
            foreach (T record in records)
            {
                IDictionary<string, object> result;

                try
                {
                    // Example with identifiers Code and Region: a record with Code "B" and Region
                    // "EU" matches only row (9, "B", "EU"), so it gets ServiceDbId 9. With Region
                    // null, row (4, "B", "US") would also match, and SingleOrDefault throws.
                    result = keyResults.SingleOrDefault(
                        key => uniqueIdentifiers.All(
                                u =>
                                {
                                    object propValue = record.GetPropValue(u);
                                    return key[u] == null || propValue == null || Equals(key[u], propValue);
                                }
                                )
                    );
                }
                catch (InvalidOperationException ex)
                {
                    // The original exception from SingleOrDefault is kept as InnerException.
                    throw new InvalidOperationException("More than one database match found for record.", ex);
                }


                // ReSharper disable once InvertIf
                if (result != null)
                {
                    // This is the match we are looking for via the unique identifiers. Set the PK ID.
                    record.ServiceDbId = (int)result[primaryKeyColumn];
                }
            }
        }

        /// <summary>
        /// Hook that does nothing by default; derived runners can override it to adjust records
        /// before staging.
        /// </summary>
        protected virtual Task BeforeUpsertAsync<T>(T[] objectsToUpsert)
        {
            return Task.CompletedTask;
        }
    }
}
