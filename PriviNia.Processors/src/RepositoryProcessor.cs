/*
 * Writes arrays of entity records into a SQL Server service database for one organization. It
 * stages them in a temporary table, then has the shared record processor move them into the target
 * table. Callers use UpsertToServiceDatabaseAsync or its insert-only and update-only wrappers.
 * UpsertToSdbAndApplyPrimaryKeys also reads the target table back afterwards and writes database
 * primary keys onto the records. Each of the two database methods opens its own connection from a
 * configured partial connection string plus the Entity Framework context's database name, and the
 * organization id is fixed when the object is built.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Processors
{
    public class RepositoryProcessor
    {
        private RecordProcessor Processor { get; set; }
        private DbContext SdbContext { get; set; }
        private ILogger Log { get; set; }
        private IOrganizationContext OrganizationContext { get; set; }

        private static string PartialConnectionString
        {
            // Throws NullReferenceException if no connection string of this name is configured,
            // because the ConnectionStrings indexer returns null for an unknown name.
            get { return ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString; }
        }

        private int OrganizationId { get; set; }

        public bool OverrideInsertAndUpdateSetToDownload { get; set; }

        public RepositoryProcessor(RecordProcessor processor, DbContext context, ILogger log)
        {
            Processor = processor;
            SdbContext = context;
            Log = log;
            OrganizationContext = Processor.OrganizationContext;
            // Read once here, so every later key lookup filters on the organization id that was
            // current at construction.
            OrganizationId = OrganizationContext.GetOrganizationId();
        }

        /// <summary>
        /// Returns without touching the database for a null or empty array. If both updateOnly and
        /// insertOnly are true, the records are still staged in the temp table but neither the
        /// insert nor the update runs.
        /// </summary>
        public async Task UpsertToServiceDatabaseAsync<T>(T[] records, bool updateOnly = false, bool insertOnly = false)
        {
            if (records?.Any() != true)
            {
                return;
            }

            // Copied onto the processor on every call, so a change to the public property takes
            // effect from the next upsert.
            Processor.RepositoryProcessorOverrideInsertAndUpdateSetToDownload = OverrideInsertAndUpdateSetToDownload;
            ITableMetadataProvider metadataProvider = new EntityTableMetadataProvider(SdbContext);
            SqlBulkRecordInserter bulkInserter = new SqlBulkRecordInserter(metadataProvider.GetTableMetadata(typeof(T)),
                OrganizationContext);

            // Runs after the table metadata lookup and before any connection opens, so an override
            // works on the same array that is then bulk-inserted.
            await BeforeUpsertAsync(records);

            // One connection serves the temp table creation, the bulk insert and both transfer
            // statements, so the staged rows are read on the same session that wrote them.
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
                Stopwatch stopwatch = Stopwatch.StartNew();

                // Run insert and update operations
                if (!updateOnly)
                {
                    Log.Info("Starting insert for " + typeName);
                    // In this class insert runs before update; CloudUploadServiceRunner runs them
                    // in the opposite order.
                    int inserted = await Processor.RunTempTableToTargetInsertSqlAsync(conn, targetType, 600);
                    Log.Info(
                        $"Insert for {typeName} finished in {stopwatch.Elapsed.TotalSeconds} seconds. {inserted} records inserted.");
                }

                if (!insertOnly)
                {
                    Log.Info("Starting update for " + typeName);
                    // Restarted so the logged update time excludes the insert step.
                    stopwatch.Restart();
                    int updated = await Processor.RunTempTableToTargetUpdateSqlAsync(conn, targetType, 600);
                    Log.Info(
                        $"Update for {typeName} finished in {stopwatch.Elapsed.TotalSeconds} seconds. {updated} records updated.");
                }
            }
        }

        private async Task<SqlConnection> CreateOpenConnectionAsync()
        {
            // The database name of the EF context's connection is appended directly to the
            // configured string, so that string must end where a database name can follow. The
            // caller owns the returned open connection and must dispose it.
            SqlConnection conn = new SqlConnection(PartialConnectionString + SdbContext.Database.Connection.Database);
            await conn.OpenAsync();
            return conn;
        }

        /// <summary>
        /// Upserts the records to the Service DB,
        /// then reselects them and applies the ServiceDbId primary keys from the database, matched on the unique identifiers.
        /// </summary>
        public virtual async Task UpsertToSdbAndApplyPrimaryKeys<T>(IEnumerable<T> records)
            where T : class, IServiceDatabaseObject
        {
            // Reuses the array when the sequence already is one, otherwise materializes it once so
            // the upsert and the key lookup see the same objects; null stays null and returns
            // below.
            T[] enumerable = records as T[] ?? records?.ToArray();
            T[] recordsArray = enumerable;
            if (recordsArray?.Any() != true)
            {
                return;
            }

            // Update items in _serviceDb
            await UpsertToServiceDatabaseAsync(recordsArray);
            // Must follow the upsert, because rows inserted by this call get their keys in the
            // database only during it.
            await ApplyPrimaryKeysViaUniqueIdentifiersAsync(recordsArray);
        }

        /// <summary>
        /// Loads the primary key and unique-identifier columns of every row of the organization in
        /// one query. For each record it then scans all rows for the single one whose identifiers
        /// agree, where a null on either side counts as agreement. Records with no matching row
        /// keep their current ServiceDbId.
        /// </summary>
        public virtual async Task ApplyPrimaryKeysViaUniqueIdentifiersAsync<T>(T[] records)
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
                .Except(new[] {"OrganizationId"})
                .ToArray(); // OrganizationId will always be in records and we filter based on it in SQL, so ignore

            // Single throws when the table has no primary key or a composite one, so only
            // single-column keys work here.
            string primaryKeyColumn = tableMetadata.PrimaryKeyColumnNames.Single();

            string selectStatement = "SELECT " + primaryKeyColumn + ", " + string.Join(", ", uniqueIdentifiers) +
                                     " FROM " + tableMetadata.TableName +
                                     " WHERE OrganizationId = @OrganizationId";

            IDictionary<string, object>[] keyResults;
            using (SqlConnection conn = await CreateOpenConnectionAsync())
            {
                // Execute SELECT query & return array of results
                keyResults =
                    (await conn.QueryAsync(selectStatement, new {OrganizationId})).Cast<IDictionary<string, object>>()
                        .ToArray();
            }

            // Every record is compared against the whole result set, so the cost grows with
            // records times organization rows. A matched key is unboxed as int, so the key column
            // must map to int.
            foreach (T record in records)
            {
                IDictionary<string, object> result;

                try
                {
                    // Example with identifiers Code and ExternalId: a record with Code "A" and
                    // ExternalId null matches both rows (1, "A", 5) and (2, "A", 7), so
                    // SingleOrDefault throws and is rewrapped below. Equals compares boxed values,
                    // so an int property never equals a long column value.
                    result =
                        keyResults.SingleOrDefault(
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
        /// Hook that does nothing by default; an override can alter or check the records before
        /// they are staged.
        /// </summary>
        public virtual Task BeforeUpsertAsync<T>(T[] objectsToUpsert)
        {
            return Task.CompletedTask;
        }

        public async Task OnlyUpdateServiceDatabaseAsync<T>(IEnumerable<T> objects)
        {
            // ToArray throws ArgumentNullException for null objects, whereas the upsert itself
            // just returns on null.
            await UpsertToServiceDatabaseAsync(objects.ToArray(), updateOnly: true);
        }

        public async Task OnlyInsertServiceDatabaseAsync<T>(IEnumerable<T> objects)
        {
            await UpsertToServiceDatabaseAsync(objects.ToArray(), insertOnly: true);
        }
    }
}
