/*
 * Refresh-cache handler for user-defined table data. The constructor points the base class at a
 * ud_table_data DataReader and at the vista/ud/2/ud_table_data cache endpoint. GetDeletedRecords
 * takes the KeyIDs just read from the source table and compares them with the KeyIDs already
 * cached for that table. Any cached key that no longer appears in the source is reported as a
 * deletion.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ud.v2.ud_table_data.refresh_cache
{
    public class Handler : RefreshCacheHandlerBase<Input>
    {
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;

        public Handler(
            ViewpointSystemConfig systemConfig, 
            ILogger logger,
            IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // UploadObject is forced on and no TableNameFilter is set, so this reader can name its
            // table only through an Input passed to GetObjects.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, new DataReaderConfig() { UploadObject = true });
            _objectCacheEndpoint = "vista/ud/2/ud_table_data";
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        public async override Task<List<ChangeDetectionResult>> GetDeletedRecords(IEnumerable<JObject> data, IRefreshCacheInput input)
        {
            // Deferred: the KeyIDs are read only when Except runs, and each element of data must
            // carry a KeyID convertible to long.
            var dataKeys = data.Select(k => k["KeyID"].Value<long>());
            var recordsToDelete = new List<ChangeDetectionResult>();
            var explorerFilters = new List<ExplorerFilter>();
            // Any other input type skips the cache lookup and returns an empty list, so nothing is
            // reported as deleted.
            if (input is Input filterInput)
            {
                // Get a list of existing records from the cache
                if (!string.IsNullOrEmpty(filterInput.TableName))
                {
                    // __TableName is the column the DataReader adds to every row, so this limits
                    // the cache query to the requested table. Without a table name, no filter is
                    // added.
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "__TableName", Operator = "Equal", Value = filterInput.TableName });
                }
                

                // The AppNetwork client resolves the endpoint path to the object id that the
                // explorer query needs.
                var httpClientAppNetwork = _httpClientFactory.CreateClient("AppNetwork");
                // We know our object pointer.
                var objectType = await httpClientAppNetwork.GetProjectDataObjectId(_objectCacheEndpoint);

                var explorerFields = new[] { "KeyID" };
                var existingCacheRecords = await _appNetworkExplorerClient.GetObjectsFromCacheRecords<KeyModel>(_organizationContext.GetOrganizationId(), objectType, explorerFilters, explorerFields);

                // Cached keys minus current keys. For example, with cache 1,2,3 and data 1,3, the
                // result is one Deleted entry with pointer natural/{TableName}/2. Except also
                // collapses duplicate cached KeyIDs into a single entry.
                recordsToDelete = existingCacheRecords.Select(s => s.KeyID).Except(dataKeys).Select(o => new ChangeDetectionResult(null, $"natural/{filterInput.TableName}/{o}", ChangeDetectionResultType.Deleted)).ToList();
            }
            return recordsToDelete;
        }

    }
    /// <summary>
    /// Row shape for the explorer query, matching the single KeyID field requested.
    /// </summary>
    public class KeyModel
    {
        public long KeyID { get; set; }
    }
}
