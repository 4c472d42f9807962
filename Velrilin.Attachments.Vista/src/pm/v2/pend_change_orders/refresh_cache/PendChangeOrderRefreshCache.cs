/*
 * Turns a refresh-cache action's JSON into one of two typed inputs, by key or by project, for the
 * shared refresh base class. The constructor sets the data reader and the pending change order
 * cache endpoint that the base class uses.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.refresh_cache
{
	internal class PendChangeOrderRefreshCache : RefreshCacheHandlerBase<IRefreshCacheInput>
	{
		public PendChangeOrderRefreshCache(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
		{
			_refreshCacheDataReader = new DataReader(systemConfig, logger, null, appNetworkExplorerClient, httpClientFactory, organizationContext);
			_objectCacheEndpoint = "vista/pm/2/pend_change_orders";
		}

		protected override IRefreshCacheInput GetInput(string jsonInput)
		{
			// A missing __filter becomes an empty object, so __mode reads as null and the switch
			// throws the BusinessException instead of a null reference error.
			JObject actionFilter = JObject.Parse(jsonInput).Value<JObject>("__filter") ?? new JObject();
			string modeValue = actionFilter.Value<string>("__mode");

			// For example, a __filter of {"__mode":"byProject","PMCo":1,"Project":"P1"} becomes
			// the by-project input; any other mode, including a different letter case, throws.
			return modeValue switch
			{
				"byKey" => actionFilter.ToObject<PendChangeOrderRefreshCacheInputByKey>(),
				"byProject" => actionFilter.ToObject<PendChangeOrderRefreshCacheInputByProject>(),
				_ => throw new BusinessException("Invalid input: property '__mode' not valid against any expected value.")
			};
		}
	}
}
