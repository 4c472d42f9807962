/*
 * Adapts the current-transaction reader to RefreshCacheHandlerBase. It supplies a reader built
 * with the refresh dependencies, the cache endpoint path, and the ways to build, compare and name
 * keys. Keys from Sage rows and keys from the cache are both JctKey values holding the
 * concatenated natural key, and JctKeyComparer compares them.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction.refresh_cache
{
    public class JctRefreshCacheHandler : RefreshCacheHandlerBase<JctRefreshCacheInput>
    {
        public JctRefreshCacheHandler(Sage300SystemConfig systemConfig,
                                            ILogger logger,
                                            IOrganizationContext organizationContext,
                                            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
                                            IHttpClientFactory httpClientFactory,
                                            ISageData<JctDto> sageData,
                                            ISageConnection sageConnection,
                                            Velrilin.Core.IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, sageConnection)
        {
            // Uses the longer reader constructor, since the shorter one would leave
            // GetCacheRecordsAsync throwing.
            _refreshCacheDataReader = new JctCurrentTransactionDataReader(systemConfig, sageData, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // The same path the reader uses to look up its cached keys.
            _objectCacheEndpoint = "sage300/jc/1/jct_current_transact";
        }

        protected override IEqualityComparer<IRefreshCacheKey> GetComparer() => new JctKeyComparer();

        /// <summary>
        /// The change detector's key of the transaction: "natural/" and its natural key.
        /// </summary>
        protected override string GetDiffCacheKey(IRefreshCacheKey key) =>
            key is JctKey k ? $"natural/{k.__naturalKey}" : null;

        /// <summary>
        /// Each row must already carry __naturalKey, which the reader adds through
        /// ConcatenatedKeyBuilder.
        /// </summary>
        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data) =>
            data.Select(o => new JctKey { __naturalKey = o["__naturalKey"].Value<string>() });
    }

    /// <summary>
    /// Two keys are equal when both are JctKey with the same natural key.
    /// </summary>
    class JctKeyComparer : IEqualityComparer<IRefreshCacheKey>
    {
        /// <summary>
        /// Keys of any other type never compare equal, not even to themselves.
        /// </summary>
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y) =>
            x is JctKey k1 && y is JctKey k2 && k1.__naturalKey == k2.__naturalKey;

        /// <summary>
        /// Non-JctKey keys and null natural keys hash to 0. Two JctKeys with null natural keys are
        /// equal and share that hash.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey key) => (key as JctKey)?.__naturalKey?.GetHashCode() ?? 0;
    }
}
