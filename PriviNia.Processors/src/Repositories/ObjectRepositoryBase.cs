using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ObjectRepository;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace PriviNia.Processors.Repositories
{
    public class ObjectRepositoryBase<T> : IObjectRepositoryBase<T> where T : class, IServiceDatabaseObject
    {
        /// <summary>
        /// Logging interface that will send to database.
        /// </summary>
        protected ILogger Log { get; set; }

        /// <summary>
        /// SDB connector object that defines properties such as the DbSets used to query tables as well as the connectionstring.
        /// </summary>
        protected SdbContextBase Sdb { get; set; }

        /// <summary>
        /// OrganizationId of the source
        /// </summary>
        protected int OrganizationId { get; set; }

        /// <summary>
        /// External Repository Processor - Handles Upsert and other RecordProcessor Update methods.
        /// </summary>
        protected RepositoryProcessor Processor { get; set; }

        /// <summary>
        /// Base Constructor
        /// </summary>
        public ObjectRepositoryBase(ILogger logger, SdbContextBase context, IOrganizationContext organizationContext, IRecordProcessorOptions procConfig)
        {
            Sdb = context;
            Log = logger;
            OrganizationId = organizationContext.GetOrganizationId();
            var recordProcessor = new PriviNia.Core.RecordProcessor.RecordProcessor(
                organizationContext,
                new EntityTableMetadataProvider(Sdb),
                procConfig);

            Processor = new RepositoryProcessor(recordProcessor, Sdb, Log);
        }

        /// <summary>
        /// Upsert objects to SDB - The generic type is used to set the TableMetaData that
        /// is then passed to the RecordProcessor for Upsert.
        /// </summary>
        /// <param name="objects">List of objects to send to SDB</param>
        public async Task Upsert(IEnumerable<T> objects)
        {
            await Processor.UpsertToServiceDatabaseAsync(objects.ToArray(), false, false);
        }

        //
        // Summary:
        //     Upsert objects with optional overriding of update and insert flag values to false
        //     for setting download.download. Reset the override flag when done.
        //
        // Parameters:
        //   objects:
        //     List of objects to upsert
        //
        //   setDownloadFlag:
        //     If objects should be shown to client as new.
        public async Task Upsert(IEnumerable<T> objects, bool setDownloadFlag)
        {
            // The override flag lives on the shared Processor, so it stays set for any other call
            // on this repository until the reset below runs. If the awaited call throws, the reset
            // is skipped and the flag remains as set.
            Processor.OverrideInsertAndUpdateSetToDownload = setDownloadFlag;
            await Processor.UpsertToServiceDatabaseAsync(objects.ToArray(), false, false);
            // Reset so later calls without the flag use the processor's normal download behaviour.
            Processor.OverrideInsertAndUpdateSetToDownload = false;
        }

        /// <summary>
        /// Upsert object to SDB - The generic type is used to set the TableMetaData that
        /// is then passed to the RecordProcessor for Upsert.
        /// </summary>
        /// <param name="obj">Object to send to SDB</param>
        public async Task Upsert(T obj)
        {
            await Processor.UpsertToServiceDatabaseAsync(new[] { obj }, false, false);
        }

        //
        // Summary:
        //     Upsert object with optional overriding of update and insert flag values to false
        //     for setting download.download. Reset the override flag when done.
        //
        // Parameters:
        //   obj:
        //     Object to upsert
        //
        //   setDownloadFlag:
        //     If objects should be shown to client as new.
        public async Task Upsert(T obj, bool setDownloadFlag)
        {
            Processor.OverrideInsertAndUpdateSetToDownload = setDownloadFlag;
            await Processor.UpsertToServiceDatabaseAsync(new[] { obj }, false, false);
            Processor.OverrideInsertAndUpdateSetToDownload = false;
        }

        //
        // Summary:
        //     Attempts to Update rows in the SDB, without performing any Inserts.
        public async Task UpdateOnly(IEnumerable<T> objects)
        {
            await Processor.OnlyUpdateServiceDatabaseAsync(objects);
        }

        //
        // Summary:
        //     Updates rows in the SDB with flag override possible, without performing any
        //     inserts.
        public async Task UpdateOnly(IEnumerable<T> objects, bool setDownloadFlag)
        {
            Processor.OverrideInsertAndUpdateSetToDownload = setDownloadFlag;
            await Processor.OnlyUpdateServiceDatabaseAsync(objects);
            Processor.OverrideInsertAndUpdateSetToDownload = false;
        }

        //
        // Summary:
        //     Inserts objects to SDB without performing Updates. Note a primary identifier value conflict
        //     will occur if running multiple times, as nothing but inserts are performed.
        public async Task InsertOnly(IEnumerable<T> objects)
        {
            await Processor.OnlyInsertServiceDatabaseAsync(objects);
        }

        //
        // Summary:
        //     Inserts objects to SDB with optional insert/update flag values being forced false.
        //     Note a primary identifier value conflict will occur if running multiple times,
        //     as nothing but inserts are performed.
        public async Task InsertOnly(IEnumerable<T> objects, bool setDownloadFlag)
        {
            Processor.OverrideInsertAndUpdateSetToDownload = setDownloadFlag;
            await Processor.OnlyInsertServiceDatabaseAsync(objects);
            Processor.OverrideInsertAndUpdateSetToDownload = false;
        }

        public async Task<int> InsertOnly(T obj)
        {
            try
            {
                // One timestamp for both fields, so a new row has equal CreatedUtc and
                // ModifiedUtc.
                var timestamp = DateTime.UtcNow;
                obj.ModifiedUtc = timestamp;
                obj.CreatedUtc = timestamp;
                // The organisation is always forced to this repository's one, overwriting whatever
                // the caller set.
                obj.OrganizationId = OrganizationId;
                Sdb.Set<T>().Add(obj);
                // ServiceDbId is read back after SaveChangesAsync, so it holds the
                // database-assigned key only once the save succeeds.
                await Sdb.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                // The object is serialised into the log to show the failed values; the exception
                // is then rethrown unchanged.
                Log.Error("Error inserting object of type " + typeof(T).FullName + ". Object: " + JsonConvert.SerializeObject(obj), ex);
                throw;
            }

            return obj.ServiceDbId;
        }



        /// <summary>
        /// Select list of objects from SDB, optionally filtering from list results.
        /// </summary>
        /// <param name="where">Filter to apply to results from SDB table for list of constructed objects.</param>
        public async Task<IEnumerable<T>> Select(Func<T, bool> where = null)
        {
            Type type = typeof(T);
            Log.Info($"Getting objects of type {type.Name} from {Sdb.Database.Connection.Database}");

            // The organisation filter runs in SQL, but the whole organisation's table is loaded
            // before the optional filter is applied in memory. A null filter returns every row of
            // the organisation.
            var data = await Sdb.Set<T>().Where(x => x.OrganizationId == OrganizationId).ToListAsync();

            return where != null ? data.Where(where) : data;
        }

        /// <summary>
        /// Gets a single object from SDB using a string unique identifier. Will throw an exception if multiple data
        /// is found.
        /// </summary>
        /// <param name="identifier">String type identifier in SDB table</param>
        public async Task<T> Select(string identifier)
        {
            var entityMetaDataProvider = new EntityTableMetadataProvider(Sdb);
            var tableMetadata = entityMetaDataProvider.GetTableMetadata(typeof(T));
            string uniqueColumn = GetUniqueIdentifierColumn();
            // Table and column names cannot be SQL parameters, so they are joined into the text;
            // only the organisation and identifier values are passed as parameters.
            string sql = "SELECT * FROM " + tableMetadata.TableName +
                " WHERE OrganizationId = @p0 AND [" + uniqueColumn + "] = @p1";


            try
            {
                // SingleOrDefaultAsync returns null when no row matches and throws when more than
                // one row matches this organisation and identifier.
                var data = await Sdb.Database.SqlQuery<T>(sql, new System.Data.SqlClient.SqlParameter("p0", OrganizationId),
                                                                new System.Data.SqlClient.SqlParameter("p1", identifier))
                                                .SingleOrDefaultAsync();
                return data;
            }
            catch (Exception ex)
            {
                Log.Error("Error during single get from GarleriaSdb. Table:" + tableMetadata.TableName + ". Column: " + uniqueColumn + " Value: " + identifier, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a single object from SDB using ServiceDbId. Will throw an exception if multple data
        /// is found.
        /// </summary>
        /// <param name="serviceDbId">The ServiceDbId for the table in SDB.</param>
        public async Task<T> Select(int serviceDbId)
        {
            try
            {
                // Both key and organisation must match, so an id from another organisation returns
                // null rather than that row.
                var data = await Sdb.Set<T>()
                    .Where(x => x.ServiceDbId == serviceDbId &&
                        x.OrganizationId == OrganizationId).SingleOrDefaultAsync();
                return data;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error selecting object of type {0} from SDB using ServiceDbId {1}.", typeof(T).FullName, serviceDbId), ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the name of the single property of the object model that specifies a Primary Identifier attribute.
        /// </summary>
        public string GetUniqueIdentifierColumn()
        {
            Type type = typeof(T);
            // OrganizationId is excluded because it may also carry the attribute as part of a
            // composite key; exactly one other property must remain.
            var uniqueIdentifier = type.GetProperties()
                                       .Where(p => Attribute.IsDefined(p, typeof(PrimaryIdentifierAttribute)))
                                       .Select(p => p.Name)
                                       .Except(new[] { "OrganizationId" })
                                       .ToArray();

            // Zero or several marked properties both throw, so the string Select fails for such
            // types before any query runs.
            if (uniqueIdentifier.Length != 1) throw new Exception("Object Type " + type.Name + " does not have exactly 1 Primary Identifier column specified.");
            return uniqueIdentifier.First();
        }
    }
}
