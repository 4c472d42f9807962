/*
 * Abstract base for upload service runners that write arrays of entities into the service
 * database. Records are bulk-loaded into a temp table, and then update and insert statements move
 * them from that table into the target table. Each upsert and each key lookup opens its own
 * SqlConnection, built from a configured partial connection string plus the context's database
 * name. UpsertToSdbAndApplyPrimaryKeys then reads back the organization's rows and copies the
 * matching primary keys onto the in-memory records. Subclasses implement RunAsync and may hook
 * BeforeUpsertAsync or override ConstructRecordProcessor.
 */
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using System.Data.Entity;
using System.Diagnostics;
using PriviNia.Core.ConfigModels;
using Newtonsoft.Json;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    public abstract class CloudUploadServiceRunner<TConfig, TSystemConfig> : ServiceRunner<TConfig, TSystemConfig>
        where TConfig : ConfigBase
        where TSystemConfig : SystemConfigBase
    {
        public abstract override Task RunAsync();

        /// <summary>
        /// CreateOpenConnectionAsync appends the database name straight onto this value, so the
        /// configured string must end where a database name can follow directly.
        /// </summary>
        private static String PartialConnectionString => ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString;

        public SdbContextBase SdbContext { get; }

        protected PriviNia.Core.RecordProcessor.RecordProcessor Processor { get; }

        [Obsolete("Use IServiceJobContext constructor instead")]
        protected CloudUploadServiceRunner(ServiceConfigurationBase serviceConfiguration, SystemConfiguration systemConfiguration, Guid jobId, SdbContextBase sdbContext) : base(serviceConfiguration, systemConfiguration, jobId)
        {
            SdbContext = sdbContext;
            // ConstructRecordProcessor is virtual and is called from the constructor, so an
            // override runs before the derived constructor body. SdbContext is assigned first
            // because the default implementation reads it.
            Processor = ConstructRecordProcessor();
        }

        protected CloudUploadServiceRunner(IServiceJobContext jobContext, SdbContextBase sdbContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            SdbContext = sdbContext;
            Processor = ConstructRecordProcessor();
        }

        protected virtual PriviNia.Core.RecordProcessor.RecordProcessor ConstructRecordProcessor()
        {
            // The "as" cast passes null when Config does not implement IRecordProcessorOptions.
            return new PriviNia.Core.RecordProcessor.RecordProcessor(OrganizationContext, new EntityTableMetadataProvider(SdbContext), Config as IRecordProcessorOptions);
        }

        [Obsolete("User UpsertToServiceDatabaseAsync instead (same method, just named better)")]
        protected Task ProcessRecords<T>(T[] records)
        {
            return UpsertToServiceDatabaseAsync(records);
        }

        protected async Task UpsertToServiceDatabaseAsync<T>(T[] records)
        {
            // For an empty array, Any() is false, so the method logs and returns before any
            // connection is opened.
            if (!records?.Any() ?? false)
            {
                Log.Info($"No {typeof(T)} records were found to insert or update.");
                return;
            }

            var inserter = new SqlBulkRecordInserter(
              new EntityTableMetadataProvider(SdbContext).GetTableMetadata(typeof(T)),
              OrganizationContext);

            // The hook runs before the connection opens and before the bulk copy, so a subclass
            // can still change the records that get written.
            await BeforeUpsertAsync(records);

            using (var conn = await CreateOpenConnectionAsync())
            {
                Type type = typeof(T);
                var tempTableName = Processor.GetTempTableName(type);

                // Creating the temp table, bulk inserting, updating and inserting all run on this
                // one connection in this order, so the temp table exists and is filled before the
                // statements that read it.
                string sql = this.Processor.GetTempTableCreateStatement(type);
                await conn.ExecuteAsync(sql);

                await inserter.RunBulkInsertAsync<T>(conn, tempTableName, records);

                var typeName = type.Name;
                Log.Info($"Starting update for {typeName}");
                var watch = Stopwatch.StartNew();
                // The update runs before the insert, and each step's affected-row count is logged
                // with its elapsed seconds.
                var updateResults = await Processor.RunTempTableToTargetUpdateSqlAsync(conn, type);
                Log.Info($"Update for {typeName} finished in {watch.Elapsed.TotalSeconds} seconds. {updateResults} records updated.");

                Log.Info($"Starting insert for {typeName}");
                watch.Restart();
                var insertResults = await Processor.RunTempTableToTargetInsertSqlAsync(conn, type);
                Log.Info($"Insert for {typeName} finished in {watch.Elapsed.TotalSeconds} seconds. {insertResults} records inserted.");
            }
        }

        private async Task<SqlConnection> CreateOpenConnectionAsync()
        {
            // The caller owns the opened connection and must dispose it, as both callers do with
            // using.
            var conn = new SqlConnection(PartialConnectionString + SdbContext.Database.Connection.Database);
            await conn.OpenAsync();

            return conn;
        }


        protected virtual async Task UpsertToSdbAndApplyPrimaryKeys<T>(IEnumerable<T> records) where T : class, IServiceDatabaseObject
        {
            // An array argument is reused without copying, while other sequences are materialized
            // once. Null or empty input returns without touching the database.
            T[] enumerable = records as T[] ?? records?.ToArray();
            if (!(enumerable?.Any() ?? false)) return;

            await UpsertToServiceDatabaseAsync(enumerable);
            // Keys are looked up only after the upsert, because the query expects every record's
            // row to exist already.
            await ApplyPrimaryKeysViaUniqueIdentifiersAsync(enumerable);
        }

        protected virtual async Task ApplyPrimaryKeysViaUniqueIdentifiersAsync<T>(T[] records) where T : class, IServiceDatabaseObject
        {
            var targetTableMetaData = new EntityTableMetadataProvider(SdbContext).GetTableMetadata(typeof(T));

            // Get a list of the unique identifiers, excluding the organization column
            var uniqueIdentifiers = typeof(T).GetProperties()
                .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)))
                .Select(p => p.Name)
                .Except(new[] { "OrganizationId" })
                .ToArray();

            // Single() throws if the table metadata reports zero or several primary key columns.
            var primaryKeyColumn = targetTableMetaData.PrimaryKeyColumnNames.Single(); // MS SQL doesn't run composite keys with identity columns

            // As this runs after the upsert, the records will already exist in the database
            // So we can retrieve the records for this organization to check against for the service database primary key
            // This will avoid repeatedly hitting the database when determining the primary key of each record
            var sql = $"SELECT {primaryKeyColumn}, {String.Join(", ", uniqueIdentifiers)} " +
                      $"FROM {targetTableMetaData.TableName} WHERE OrganizationId = @OrganizationId";

            IDictionary<string, object>[] dbOrgRecords;
            using (var conn = await CreateOpenConnectionAsync())
            {
                // One query loads every row for the organization, and Dapper's dynamic rows can be
                // read as string-keyed dictionaries.
                var dbResults = await conn.QueryAsync(sql, new { OrganizationId });

                dbOrgRecords = dbResults.Cast<IDictionary<string, object>>().ToArray();
            }

            // Compare each of the records provided against the database records and apply the matching primary key
            foreach (var record in records)
            {
                IDictionary<string, object> key;
                try
                {
                    // A null on either side counts as a match, so a record with Email "a" and Code
                    // null matches a row with Email "a" and Code "X". If several rows match,
                    // SingleOrDefault throws, which the catch below rewraps. If no unique
                    // identifiers remain, every row matches.
                    key = dbOrgRecords.SingleOrDefault(k =>
                        uniqueIdentifiers.All(u =>
                        {
                            var value = record.GetPropValue(u);

                            // Do not compare nulls, as most unique values are not set, but not all are required
                            return (k[u] == null) || (value == null) || Equals(k[u], value);
                        }));
                }
                catch (InvalidOperationException ex)
                {
                    // We expect there to be only one row for each unique identifier, but in case that's not true, re-throw an elaborated on exception
                    throw new InvalidOperationException("More than one database match found for record.", ex);
                }

                if (key != null)
                {
                    // The key value is unboxed as int. A record with no matching row keeps its
                    // existing ServiceDbId.
                    record.ServiceDbId = (int)key[primaryKeyColumn];
                }
            }
        }

        /// <summary>
        /// Does nothing by default. Overrides run once per UpsertToServiceDatabaseAsync call with a
        /// non-empty batch.
        /// </summary>
        protected virtual Task BeforeUpsertAsync<T>(T[] objectsToUpsert)
        {
            return Task.CompletedTask;
        }
    }
}
