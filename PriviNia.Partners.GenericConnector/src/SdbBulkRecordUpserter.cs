/*
 * Copies an array of objects into their target table through a temporary table. A record processor
 * supplies the temp table's name and create statement, and a bulk inserter loads each batch into
 * that table over one SQL connection. The processor then moves the rows from the temp table to the
 * target, either as one mass insert or as an insert followed by an update, depending on
 * configuration. The temp table is dropped and the cycle repeats for the next batch.
 */
using System;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.GenericConnector.ConfigModels;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Configuration;
using Dapper;

namespace PriviNia.Partners.GenericConnector
{
    internal class SdbBulkRecordUpserter
    {
        public ILogger Log { get; }
        public GenericConnectorProcessorConfig Config { get; }
        public IOrganizationContext OrganizationContext { get; }
        public SdbContextBase SdbContext { get; }
        /// <summary>
        /// Batch size for UpsertAsync: when NumberToProcessInBatches is unset, each temp-table load
        /// takes up to 50000 objects.
        /// </summary>
        public int ProcessObjectInBatch => this.Config.NumberToProcessInBatches ?? 50000;

        internal SdbBulkRecordUpserter(SdbContextBase sdbContext, IOrganizationContext organizationContext, ILogger log, GenericConnectorProcessorConfig config)
        {
            this.Log = log ?? throw new ArgumentNullException(nameof(log));
            this.Config = config ?? throw new ArgumentNullException(nameof(config));
            this.OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
            this.SdbContext = sdbContext ?? throw new ArgumentNullException(nameof(sdbContext));
        }

        internal async Task UpsertAsync(ITableMetadata tableMetadata, Type targetType, object[] objectsToUpsert)
        {
            var metadataProvider = new EntityTableMetadataProvider(this.SdbContext);

            var bulkInserter = new SqlBulkRecordInserter(tableMetadata, this.OrganizationContext);

            var processor = new RecordProcessor(this.OrganizationContext, metadataProvider, RecordProcessor.DefaultOptions);

            // The configured value is used as a prefix, and the database name of SdbContext is
            // appended to it to form the full connection string.
            var PartialConnectionString = ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString;
            using (var conn = new SqlConnection(PartialConnectionString + this.SdbContext.Database.Connection.Database))
            {
                await conn.OpenAsync();

                // The name and create statement are computed once per call and reused by every
                // batch.
                var tempTableName = processor.GetTempTableName(targetType);

                var tempTableCreateStatement = processor.GetTempTableCreateStatement(targetType);

                foreach (var objectBatch in objectsToUpsert.Batch(this.ProcessObjectInBatch))
                {
                    // The temp table is created again for each batch and dropped at the end of
                    // that batch, so each batch is moved on its own.
                    await conn.ExecuteAsync(tempTableCreateStatement);

                    await bulkInserter.RunBulkInsertAsync(conn, tempTableName, objectBatch.ToArray());

                    this.Log.Info("Starting insert for " + targetType.Name);
                    // Only an explicit true takes the mass path; false or null runs the separate
                    // insert and update.
                    if (this.Config.AttemptMassInsert == true)
                    {
                        var stopwatch = Stopwatch.StartNew();
                        var insertCount = await processor.RunTempTableToTargetMassInsertWithoutPlatformEventsSqlAsync(conn, targetType, 600);
                        this.Log.Info($"Inserted {insertCount} objects in {stopwatch.Elapsed.TotalSeconds} seconds.");
                    }
                    else 
                    {
                        var stopwatch = Stopwatch.StartNew();
                        var insertCount = await processor.RunTempTableToTargetInsertSqlAsync(conn, targetType, 600);
                        this.Log.Info($"Inserted {insertCount} objects in {stopwatch.Elapsed.TotalSeconds} seconds.");

                        this.Log.Info("Starting update for " + targetType.Name);
                        stopwatch.Restart();
                        insertCount = await processor.RunTempTableToTargetUpdateSqlAsync(conn, targetType, 600);
                        this.Log.Info($"Updated {insertCount} objects in {stopwatch.Elapsed.TotalSeconds} seconds.");
                    }

                    // If any step of a batch throws, this drop is skipped and the loop ends, but
                    // the using block still disposes the connection.
                    await conn.ExecuteAsync("DROP TABLE " + tempTableName);
                }
            }

        }



    }
}
