using AutoMapper;
using AutoMapper.Attributes;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    /// <summary>
    ///     An abstract class representing a service runner that uploads files to the
    ///     service database.
    /// </summary>
    /// <typeparam name="TConfig">The configuration type that the service uses.</typeparam>
    public abstract class UploadProcessorServiceRunner<TConfig> : ServiceRunner<TConfig> where TConfig : Core.ConfigModels.ConfigBase
    {
        /// <summary>
        ///     Gets the <see cref="IPriviNiaApiCommunicator" /> that is used to
        ///     communicate with the webstore API.
        /// </summary>
        public IPriviNiaApiCommunicator ApiCommunicator { get; }

        /// <summary>
        ///     Gets the <see cref="AutoMapper.Mapper" /> that is used to map incoming data to
        ///     service database model data. If null, no mapping will be performed before
        ///     persisting data.
        /// </summary>
        public IMapper Mapper { get; }

        /// <summary>
        ///     Gets the <see cref="ConnectorSdbContext" /> that is used to connect to the
        ///     service database and persist data.
        /// </summary>
        public ConnectorSdbContext ConnectorSdb { get; }

        /// <summary>
        ///     This constructor is kept for compatibility after the constructor
        ///     was updated to take a mapper.
        /// </summary>
        /// <param name="serviceConfiguration">The service configuration instance for the service.</param>
        /// <param name="apiCommunicator">The communication object for communicating with the API.</param>
        /// <param name="jobId">The job ID for the job represented by this instance.</param>
        /// <param name="connectorSdb">A service database context.</param>
        /// <exception cref="NullReferenceException">Thrown if any of the parameters are null.</exception>
        [Obsolete("Use a constructor that takes a mapper instead. If this isn't necessary " +
                  "for your use case, then ignore this warning with a compiler directive for " +
                  "now until we find a better long-term solution.")]
        protected UploadProcessorServiceRunner(
            ServiceConfigurationBase serviceConfiguration,
            IPriviNiaApiCommunicator apiCommunicator,
            Guid jobId,
            ConnectorSdbContext connectorSdb)
            : this(serviceConfiguration, apiCommunicator, null, jobId, connectorSdb)
        {
        }

        /// <summary>
        ///     This constructor is kept for compatibility after the constructor
        ///     was updated to take a job log.
        /// </summary>
        /// <param name="serviceConfiguration">The service configuration instance for the service.</param>
        /// <param name="apiCommunicator">The communication object for communicating with the API.</param>
        /// <param name="mapper">A <see cref="Mapper" /> for mapping incoming data to service database data or null.</param>
        /// <param name="jobId">The job ID for the job represented by this instance.</param>
        /// <param name="connectorSdb">A service database context.</param>
        /// <exception cref="NullReferenceException">Thrown if any of the parameters are null.</exception>
        protected UploadProcessorServiceRunner(
            ServiceConfigurationBase serviceConfiguration,
            IPriviNiaApiCommunicator apiCommunicator,
            IMapper mapper,
            Guid jobId,
            ConnectorSdbContext connectorSdb)
            : this(serviceConfiguration, apiCommunicator, mapper, null, jobId, connectorSdb)
        {
        }

        /// <summary>
        ///     Creates a new instance of this <see cref="UploadProcessorServiceRunner{TConfig}" />.
        ///     The constructor takes in and exposes a <see cref="IPriviNiaApiCommunicator" /> object
        ///     for communicating with the web store API and a <see cref="ConnectorSdbContext" /> object
        ///     for connecting to the service database. All other properties are passed to the base
        ///     service plugin class.
        /// </summary>
        /// <param name="serviceConfiguration">The service configuration instance for the service.</param>
        /// <param name="apiCommunicator">The communication object for communicating with the API.</param>
        /// <param name="mapper">A <see cref="Mapper" /> for mapping incoming data to service database data or null.</param>
        /// <param name="serviceRunnerJobLog">The log of the job being running by this instance.</param>
        /// <param name="jobId">The job ID for the job represented by this instance.</param>
        /// <param name="connectorSdb">A service database context.</param>
        /// <exception cref="NullReferenceException">Thrown if any of the parameters are null.</exception>
        protected UploadProcessorServiceRunner(
            ServiceConfigurationBase serviceConfiguration,
            IPriviNiaApiCommunicator apiCommunicator,
            IMapper mapper,
            ServiceRunnerJobLog serviceRunnerJobLog,
            Guid jobId,
            ConnectorSdbContext connectorSdb)
            : base(serviceConfiguration, serviceRunnerJobLog, jobId)
        {
            ApiCommunicator = apiCommunicator;
            Mapper = mapper;
            ConnectorSdb = connectorSdb;
        }

        /// <inheritdoc />
        public override abstract Task RunAsync();

        /// <summary>
        ///     This method does the work of processing records in the process cache table
        ///     and updating the service database. It is meant to be called by the child class
        ///     in its own implementation of the RunAsync method. This method applies
        ///     several optimizations to the upsert process, including using a mix of
        ///     bulk insert and SqlBulkCopy, setting the AutoDetectChangesEnabled flag to
        ///     false before database calls, and Updating / Inserting the temp table into
        ///     the service database in a single Stored procedure.
        /// </summary>
        protected async Task RunProcessor()
        {
            ConnectorSdb.Configuration.AutoDetectChangesEnabled = false;

            const bool notProcessed = false;
            ProcessCache[] processCaches = await ConnectorSdb.ProcessCaches.Where(p =>
                p.OrganizationId == OrganizationId &&
                p.Processed == notProcessed).ToArrayAsync();

            // Any single Bulk cache sends the whole run down the per-record path below. With no
            // pending caches, All returns true, the grouping is empty and nothing is processed.
            if (processCaches.All(p => p.StreamUploadMode != StreamUploadMode.Bulk))
            {
                // Only the newest cache (highest Id) of each object name is downloaded. The older
                // caches of that name are marked processed without being sent, so only the latest
                // upload per type reaches the database. Types are ordered by that Id, so a type
                // whose newest upload is older runs first.
                var typeProcessCaches = processCaches
                    .GroupBy(p => p.ObjectName)
                    .Select(g => new
                    {
                        TypeName = g.Key,
                        LastId = g.Max(p => p.Id)
                    })
                    .OrderBy(g => g.LastId)
                    .ToArray(); // Cheap hack to put the ones worked on longest ago first.

                foreach (var info in typeProcessCaches)
                {
                    Log.Info($"Processing object of type {info.TypeName}.");
                    // LastId was taken from this same array, so a match exists. Single still
                    // throws if two caches share an Id.
                    var record = processCaches.Single(p => p.Id == info.LastId);

                    try
                    {
                        await SendRecordCacheToServiceDatabaseAsync(record);

                        // This marks every pending cache of the type, not just the one that was
                        // sent.
                        await MarkAsProcessed(processCaches
                            .Where(c => c.ObjectName == info.TypeName).ToArray());
                    }
                    catch (NonCriticalUploadProcessorException ex)
                    {
                        // The type's caches stay unprocessed and are picked up again on the next
                        // run, while the remaining types go on.
                        Log.Error($"Failed to process records from ProcessCache {record.Id}.", ex);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // Types handled before this one stay marked processed, and the types after
                        // it are not attempted in this run.
                        Log.Error($"Failed to process records from ProcessCache {record.Id}.", ex);
                        throw;
                    }
                }
            }
            else
            {
                // Here every cache with a mapped target type is sent, oldest upload first within its
                // object name, so a later upload of a row is applied after an earlier one.
                var groupedCaches = processCaches
                    .OrderBy(p => p.UploadDateUtc)
                    .GroupBy(p => p.ObjectName)
                    .Where(g => GetSourceTargetTypePair(g.Key) != null)
                    .ToArray();

                // Target types are ordered by property dependency so that types others refer to
                // are written before the types that refer to them.
                var typeOrder = groupedCaches
                    .Select(g => GetSourceTargetTypePair(g.Key).TargetType)
                    .SortedByPropertyDependency().ToList();

                // Each group is placed at its target type's position in typeOrder. This relies on
                // each object name mapping to a distinct target type, so that every slot is filled
                // once.
                var orderedGroupCaches = new IGrouping < string, ProcessCache > [groupedCaches.Length];

                foreach (var group in groupedCaches)
                {
                    var type = GetSourceTargetTypePair(group.Key).TargetType;
                    var index = typeOrder.IndexOf(type);
                    orderedGroupCaches[index] = group;
                }

                foreach (var grp in orderedGroupCaches)
                {
                    foreach (var record in grp.OrderBy(g => g.UploadDateUtc))
                    {
                        try
                        {
                            await SendRecordCacheToServiceDatabaseAsync(record);

                            // Each record is marked as soon as it succeeds. A failure on a later
                            // record in the same group then does not resend the ones before it.
                            await MarkAsProcessed(record);
                        }
                        catch (NonCriticalUploadProcessorException ex)
                        {
                            Log.Error($"Failed to process records from ProcessCache {record.Id}.", ex);
                            // This skips only this record. The rest of its group and the later
                            // groups still run.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"Failed to process records from ProcessCache {record.Id}.", ex);
                            // Records already marked stay processed, and nothing after this record
                            // runs in this pass.
                            throw;
                        }
                    }            
                }
            }
        }

        /// <summary>
        ///     This method retrieves the record from the webstore API and processes it,
        ///     handling all updates and inserts into the service database.
        /// </summary>
        /// <param name="record">The cached record to process.</param>
        private async Task SendRecordCacheToServiceDatabaseAsync(ProcessCache record)
        {
            HttpResponseMessage zipFile =
                await ApiCommunicator.GetAsync($"api/UploadFiles/{record.UploadFileId}");

            // This check runs before the try block, so an HTTP failure is thrown without the
            // logging in the catch below.
            if (!zipFile.IsSuccessStatusCode)
            {
                string error = await zipFile.RequestResponseToStringAsync();
                throw new HttpResponseException(zipFile,
                    $"An error occurred when getting the uploaded file. Request: {error}");
            }

            // The whole zip is buffered in memory before any entry is read.
            byte[] bytes = await zipFile.Content.ReadAsByteArrayAsync();
            try
            {
                string typeName = record.ObjectName;

                SourceTargetTypePair pair = GetSourceTargetTypePair(typeName);
                if (pair == null)
                {
                    Log.Warn($"No matching target type found for source type {typeName}");
                    // This returns without throwing, so the caller marks the cache as processed
                    // even though nothing was written.
                    return;
                }

                Type targetType = pair.TargetType;
                Type sourceType = pair.SourceType;

                Log.Debug($"Found target type {targetType.Name}");

                EntityTableMetadataProvider entityTableMetadataProvider
                    = new EntityTableMetadataProvider(ConnectorSdb);

                RecordProcessor processor = new RecordProcessor(OrganizationContext,
                    entityTableMetadataProvider, Config as IRecordProcessorOptions);

                SqlBulkRecordInserter bulkInserter
                    = new SqlBulkRecordInserter(entityTableMetadataProvider.GetTableMetadata(targetType),
                    OrganizationContext);

                using (MemoryStream ms = new MemoryStream(bytes))
                using (ZipArchive openedZip = new ZipArchive(ms, ZipArchiveMode.Read))
                {

                    // Each entry is handled on its own, from deserialize through insert. If a
                    // later entry fails, the rows from earlier entries stay written.
                    foreach (var entry in openedZip.Entries)
                    {
                        Log.Info($"Processing file {entry.Name} for {targetType.Name}");
                        using (var sw = new StreamReader(entry.Open()))
                        using (var reader = new JsonTextReader(sw))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            Type arrType = sourceType.MakeArrayType();

                            // Each entry must hold a JSON array of the source type. Any other
                            // shape fails deserialization and throws out of this method.
                            object result = serializer.Deserialize(reader, arrType);

                            // This check runs per entry after deserialization. A missing mapper
                            // therefore fails on the first entry, before anything from this file
                            // is written.
                            if ((sourceType != targetType) && (Mapper == null))
                            {
                                throw new InvalidOperationException("Provided source and targetTypes are " +
                                    "different and no Mapper was provided to convert the source to the target.");
                            }

                            // The cast to object[] depends on array covariance, which holds only
                            // for reference-type elements.
                            object[] mapped = sourceType == targetType ?
                                (object[])result : (object[])Mapper.Map(result, sourceType.MakeArrayType(), targetType.MakeArrayType());

                            // The hook can change the elements in place, but the array's length is
                            // fixed, so it cannot add or remove rows here.
                            await BeforeUpsertAsync(sourceType, targetType, mapped);

                            // This is done to ensure we don't use the context's connection which is a LocalDB connection
                            // and it therefore doesn't support the much faster SqlBulkCopy. This is horrible, but, seems to work consistently.
                            using (var conn = GetSqlConnection())
                            {
                                // The temp table is created on this connection. The bulk insert,
                                // update and insert must therefore all share it, and all use conn
                                // inside this block.
                                await conn.OpenAsync();

                                string tempTableName = processor.GetTempTableName(targetType);
                                string tempTableCreateStatement = processor.GetTempTableCreateStatement(targetType);

                                // Each entry opens a fresh connection, so the temp table is
                                // created again for every entry.
                                await conn.ExecuteAsync(tempTableCreateStatement);
                                await bulkInserter.RunBulkInsertAsync(conn, tempTableName, mapped);
                                Log.Info($"Starting update for {targetType.Name}");

                                Stopwatch stopwatch = Stopwatch.StartNew();
                                // The update runs before the insert, so rows inserted in this pass
                                // are not touched by the update.
                                int updateRecords = await processor.RunTempTableToTargetUpdateSqlAsync(conn, targetType, 600);
                                Log.Info($"Update finished in {stopwatch.Elapsed.TotalSeconds} seconds. {updateRecords} records updated.");

                                Log.Info($"Starting insert for {targetType.Name}");
                                stopwatch.Restart();
                                int insertRecords = await processor.RunTempTableToTargetInsertSqlAsync(conn, targetType, 600);
                                Log.Info($"Insert finished in {stopwatch.Elapsed.TotalSeconds} seconds. {insertRecords} records inserted.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged here and then rethrown, so the caller's catch logs it
                // again with the cache Id.
                Log.Error($"An error occurred while processing UploadFile record {record.UploadFileId}", ex);
                throw;
            }
        }

        /// <summary>
        ///     This method marks the provided record as processed in the webstore
        ///     cloud database. It does this using a second connection to the cloud
        ///     database, because using the first one causes a problem with the
        ///     Dapper library.
        /// </summary>
        /// <param name="record">The record to mark as processed.</param>
        private async Task MarkAsProcessed(ProcessCache record)
        {
            // This uses its own connection from GetSqlConnection rather than the context's, and it
            // is disposed right after the update.
            using (var conn = GetSqlConnection())
            {
                await conn.OpenAsync();
                await conn.ExecuteAsync(
                    "UPDATE [dbo].[ProcessCaches] SET [Processed] = @processed WHERE [Id] = @Id",
                    new { Id = record.Id, processed = true });
            }
        }

        /// <summary>
        ///     This method marks the provided records as processed in the webstore
        ///     cloud database. It does this using a second connection to the cloud
        ///     database, because using the first one causes a problem with the
        ///     Dapper library.
        /// </summary>
        /// <param name="records">The records to mark as processed.</param>
        private async Task MarkAsProcessed(ProcessCache[] records)
        {
            using (var conn = GetSqlConnection())
            {
                await conn.OpenAsync();
                // Dapper expands @Ids into one parameter per Id. A large batch of caches for one
                // type adds that many parameters to a single statement.
                await conn.ExecuteAsync(
                    "UPDATE [dbo].[ProcessCaches] SET [Processed] = @processed WHERE [Id] IN @Ids",
                    new { Ids = records.Select(x => x.Id).ToArray(), processed = true });
            }
        }

        /// <summary>
        ///     Returns a nonpooled SqlConnection, which is required for us to use SqlBulkCopy.
        /// </summary>
        /// <returns>A SqlConnection pointing at the service database.</returns>
        private SqlConnection GetSqlConnection()
        {
            // The database name of the context's connection is appended to the configured string.
            // That string must therefore end so the name completes it, for example "...;Initial
            // Catalog=" plus "Sdb1" gives "...;Initial Catalog=Sdb1".
            string cs = ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString +
                                     ConnectorSdb.Database.Connection.Database;
            // The connection is returned unopened, and the caller owns opening and disposing it.
            var conn = new SqlConnection(cs);

            return conn;
        }

        /// <summary>
        ///     This method is called before upsert statements happen, in order
        ///     to provide the developer an opportunity to customize the mapped
        ///     object before it is inserted / updated.
        /// </summary>
        /// <param name="sourceType">The type of the objects from the webstore to be upserted.</param>
        /// <param name="targetType">The type of objects to be upserted in the service database.</param>
        /// <param name="objectsToUpsert">A set of objects that will be upserted to the service database. Callers can modify this collection as needed before objects are persisted.</param>
        /// <returns>A task that will execute BeforeUpsert logic.</returns>
        protected virtual Task BeforeUpsertAsync(Type sourceType, Type targetType, object[] objectsToUpsert)
        {
            // Do nothing by default.
            return Task.CompletedTask;
        }

        /// <summary>
        ///     Gets the <see cref="SourceTargetTypePair"/> for the provided source
        ///     type or null if one cannot be found.
        /// </summary>
        /// <param name="sourceTypeName">The name of the source type.</param>
        /// <returns>The found pair or null.</returns>
        public virtual SourceTargetTypePair GetSourceTargetTypePair(string sourceTypeName)
        {
            // Only the assembly of the concrete runner is scanned, and types are matched by the
            // source type's simple Name, ignoring namespace. If two types map from source types
            // with the same Name, SingleOrDefault throws. The scan is repeated on every call.
            var info = GetType().Assembly.GetTypes().Select(t => new
            {
                TargetType = t,
                SourceType = t.GetCustomAttribute<MapsFromAttribute>()?.SourceType
            }).SingleOrDefault(t => t.SourceType?.Name == sourceTypeName);

            // An unmatched name returns null. The upload path logs and skips it, while the bulk
            // ordering in RunProcessor leaves such object names out.
            if (info == null)
            {
                return null;
            }

            return new SourceTargetTypePair(info.SourceType, info.TargetType);
        }
    }
}
