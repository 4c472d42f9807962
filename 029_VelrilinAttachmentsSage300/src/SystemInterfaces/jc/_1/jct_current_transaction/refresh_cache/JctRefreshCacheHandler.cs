using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Net.Http;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction.refresh_cache
{
    /// <summary>
    /// Refreshes cached current transactions, using the transaction reader with the job taken from
    /// the refresh input.
    /// </summary>
    public class JctRefreshCacheHandler : RefreshCacheHandlerBase<JctRefreshCacheInput>
    {
        public JctRefreshCacheHandler(Sage300SystemConfig systemConfig,
                                            ILogger logger,
                                            IOrganizationContext organizationContext,
                                            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
                                            IHttpClientFactory httpClientFactory,
                                            ISageData<JctDto> sageData,
                                            ISageConnection sageConnection) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, sageConnection)
        {
            _refreshCacheDataReader = new JctCurrentTransactionDataReader(systemConfig, sageData);
            // Cache endpoint the refreshed records are sent to; it must match the endpoint the
            // full load writes to, or a refresh lands in a different cache.
            _objectCacheEndpoint = "sage300/jc/1/jct_current_transact";
        }
    }
}
