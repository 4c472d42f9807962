/*
 * Provides the shared base for readers that pull rows from a Sage 100 Contractor SQL database and
 * prepare them for a cache upload. Each subclass implements GetDataAsync, usually through DoQuery,
 * and names its endpoint. ProvideDataObjectPointerAsync wraps that endpoint in a pointer.
 * ApplyFilterAsync then runs the rows through the reader's single UploadFilter when deltas are
 * enabled, and it can also pass the filter's deleted keys on to UploadDeletions. The filter is
 * created once per reader instance and keyed by organization id, so every call to ApplyFilterAsync
 * on the same instance uses the same filter.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    public abstract class Sage100CacheDataReader : IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        public Sage100CacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger)
        {
            UploadConfig = uploadConfig ?? throw new ArgumentNullException(nameof(uploadConfig));
            OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // This line must come after the assignments above, because it uses Logger, and the
            // guard on organizationContext ensures GetOrganizationId can be called.
            UploadFilter = new Sage100ContractorCacheWriterFilter(Logger, organizationContext.GetOrganizationId());
        }

        /// <summary>
        /// Each call opens its own connection and disposes it when the using block ends. Dapper's
        /// Query buffers all rows by default, so the returned sequence is complete even though the
        /// connection is already closed.
        /// </summary>
        internal static IEnumerable<T> DoQuery<T>(string connectionString, string sql, T template = default(T))
        {
            var conn = new SqlConnection(connectionString);
            using (conn)
            {
                conn.Open();
                return conn.Query<T>(sql);
            }
        }

        public async Task<IEnumerable<T>> ApplyFilterAsync<T>(IEnumerable<T> objectsToUpload, SystemInterfaceDataObjectPointer dataObjectPointer ) 
            where T : class
        {
            // The input is materialised only once, and an array passed in is reused as is, so the
            // sequence is not enumerated twice.
            T[] array = objectsToUpload as T[] ?? objectsToUpload.ToArray();
            Type type = typeof(T);
            // StreamUploadMode is nullable. A null value, or any mode other than SendDeltas, skips
            // filtering and returns the input unchanged.
            if (UploadConfig.StreamUploadMode == StreamUploadMode.SendDeltas)
            {
                try
                {
                    T[] selectedObjects = UploadFilter.FilterOutUnchanged(array).Cast<T>().ToArray();

                    if (UploadConfig.AuditSage100Deletions)
                    {
                        // The deleted keys are read only after FilterOutUnchanged has run on this
                        // batch.
                        IEnumerable<string> deleted = UploadFilter.DeletedRecordList;
                        string[] deletedArray = deleted as string[] ?? deleted.ToArray();
                        if (deletedArray.Any())
                        {
                            string deletedString = string.Join(", ", deletedArray);
                            Logger.Info($"Sending Identified Deletes to the ServiceDb. Deleted Count: {deletedArray.Count()} {deletedString}");
                            // This call is awaited inside the try block, so an exception it throws
                            // is caught below like any filter failure.
                            await UploadDeletions<T>(DataObjectUrl(dataObjectPointer), dataObjectPointer.DataObjectCode, deletedArray.ToArray());
                        }
                    }

                    int alteredCount = selectedObjects.Length;
                    int originalCount = array.Length;
                    // Suppose 100 rows are read and 3 have changed. The log then says "sending
                    // only 3 instead of 100". If 0 have changed, the result is an empty array. If
                    // the counts are equal, the original array is kept.
                    if (alteredCount != originalCount)
                    {
                        if (alteredCount == 0)
                            Logger.Info($"Filter applied - no changes detected for objects of type {type.Name}");
                        else
                            Logger.Info($"Filter applied - sending only {alteredCount} instead of {originalCount}.");

                        array = selectedObjects;
                    }
                }
                catch (Exception ex)
                {
                    // The array is only replaced at the end of the try block. Any exception
                    // therefore leaves the full unfiltered set to be returned and uploaded.
                    Logger.Error("An error occurred when attempting to filter out records.", ex);
                }                    
            }

            return array;
        }

        public abstract Task<IEnumerable<object>> GetDataAsync(System.Threading.CancellationToken cancellationToken);

        public Sage100ContractorCacheWriterConfig UploadConfig { get; }
        public IOrganizationContext OrganizationContext { get; }
        public ILogger Logger { get; }

        internal Sage100ContractorCacheWriterFilter UploadFilter { get; }

        /// <summary>
        /// Builds a relative URI of the form appnetwork/subscribers/{org UrlPart}/{partner
        /// system}/{system interface}/{version}/data/{data object code}/cache/sync. A caller must
        /// resolve it against a base address.
        /// </summary>
        protected Uri DataObjectUrl(SystemInterfaceDataObjectPointer dataObjectPointer)
        {
            var sysIntCode = UploadConfig.SystemInterfaceConfig;
            return new Uri($"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" + string.Format("/{0}", dataObjectPointer.SystemInterfaceVersion) + $"/data/{dataObjectPointer.DataObjectCode}/cache/sync", UriKind.Relative);
        }

        /// <summary>
        /// The returned task only writes a debug message.
        /// </summary>
        private Task UploadDeletions<T>(Uri uri, string cacheObject, string[] deletedKeyIds) 
            where T : class
        {
            return Task.Run(() => {
                Logger.Debug($"No delete action to be performed at this time.");
            });
        }

        /// <summary>
        /// Returns an already completed task holding a pointer built from the subclass's endpoint
        /// string.
        /// </summary>
        public Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(new SystemInterfaceDataObjectPointer(DataObjectCacheEndpoint));
        }

        public abstract string DataObjectCacheEndpoint { get; }
    }
}
