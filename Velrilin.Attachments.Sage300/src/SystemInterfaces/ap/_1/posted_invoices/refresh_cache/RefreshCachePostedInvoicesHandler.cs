/*
 * Configures the generic refresh-cache handling for posted invoices: the constructor picks a
 * PostedInvoiceDataReader and the cache endpoint, and the overrides tell the base class how to key
 * records. Each JSON record is reduced to a PostedInvoicesKey of its Invoice and Vendor values,
 * the comparer treats two keys as equal when both fields match, and GetDiffCacheKey formats a key
 * as a path string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Core;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices.refresh_cache
{
    public class RefreshCachePostedInvoicesHandler : RefreshCacheHandlerBase<RefreshCachePostedInvoicesInput>
    {
        public RefreshCachePostedInvoicesHandler(Sage300SystemConfig systemConfig,
                                               ILogger logger,
                                               IOrganizationContext organizationContext,
                                               IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
                                               IHttpClientFactory httpClientFactory,
                                               ISageConnection sageConnection,
                                               IAppNetworkExplorerClient appNetworkExplorerClient)
        : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, sageConnection)
        {
            // The reader receives httpClientFactory together with appNetworkExplorerClient, and
            // the base constructor is not given the latter.
            _refreshCacheDataReader = new PostedInvoiceDataReader(systemConfig, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = "sage300/ap/1/posted_invoices"; 
        }

        protected override IEqualityComparer<IRefreshCacheKey> GetComparer() => new RefreshCachePostedInvoicesComparer();

        protected override string GetDiffCacheKey(IRefreshCacheKey key)
        {
            var k = key as PostedInvoicesKey;
            // Example: Invoice "1001" and Vendor "V10" give "invoice/1001/V10"; a key of any other
            // type gives null.
            return k == null ? null : $"invoice/{k.Invoice}/{k.Vendor}";
        }

        /// <summary>
        /// A lazy Select, so keys are built only when the base class enumerates the result.
        /// </summary>
        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data) =>
            data.Select(k => new PostedInvoicesKey { Invoice = k["Invoice"].Value<string>(), Vendor = k["Vendor"].Value<string>()});
    }

    class RefreshCachePostedInvoicesComparer : IEqualityComparer<IRefreshCacheKey>
    {
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y)
        {
            var k1 = x as PostedInvoicesKey;
            var k2 = y as PostedInvoicesKey;

            // Keys that are null or not PostedInvoicesKey never compare equal, not even to
            // themselves; strings compare with ordinal, case-sensitive ==.
            return k1 != null && k2 != null && k1.Invoice == k2.Invoice && k1.Vendor == k2.Vendor;
        }

        /// <summary>
        /// Every key hashes to 0, so hash-based sets and dictionaries using this comparer put all
        /// keys in one bucket and decide matches by Equals alone.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey codeh) => 0;
    }
}
