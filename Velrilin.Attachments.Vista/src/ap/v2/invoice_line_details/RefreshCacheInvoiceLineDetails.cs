/*
 * Sets up cache refresh for AP invoice line details by giving RefreshCacheHandlerBase a DataReader
 * and the cache endpoint; the refresh logic itself lives in the base class.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.ap.v2.invoice_line_details;
using PriviNia.Core;
using System.Data.SqlClient;
using System.Collections.Concurrent;
using Velrilin.Core.Client;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_line_details
{
    public class RefreshCacheInvoiceLineDetails : RefreshCacheHandlerBase<RefreshCacheInvoiceInput>
    {
        public RefreshCacheInvoiceLineDetails(ViewpointSystemConfig systemConfig, ILogger logger,IOrganizationContext organizationContext, 
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, System.Net.Http.IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient,
            IEnumerable<JObject> InvoiceData)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets a null config, so it carries no Mth filter, and it receives the
            // invoice records it uses to look up line IDs that are already cached.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext)
            {
                InvoiceData = InvoiceData
            };
            // This is the same path DataReader passes to GetProjectDataObjectId.
            _objectCacheEndpoint = "vista/ap/2/invoice_line_details";
        }
    }
}
