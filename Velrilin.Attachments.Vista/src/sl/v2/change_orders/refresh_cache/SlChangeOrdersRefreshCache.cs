/*
 * Refresh-cache worker for Vista SL change orders. The constructor sets the base class's data
 * reader and object cache endpoint, and the base class drives the refresh with them.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.change_orders.__Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using System.Net.Http;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.sl.v2.change_orders.refresh_cache
{
	internal class SlChangeOrdersRefreshCache : RefreshCacheHandlerBase<IRefreshCacheInput>
	{ 
		public SlChangeOrdersRefreshCache(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, 
			IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) 
			: base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
		{
			// The reader is built from the same configuration, context and HTTP factory as the
			// base, together with the app network explorer client, which the base class does not
			// receive.
			_refreshCacheDataReader = new DataReader(systemConfig, logger, null, appNetworkExplorerClient, httpClientFactory, organizationContext);
		
			_objectCacheEndpoint = "vista/sl/2/change_orders";
		}

		/// <summary>
		/// Reads the "__filter" object from the action's JSON; a missing filter becomes an empty
		/// object. Example: {"__filter":{"__mode":"bySL",…}} is deserialized as
		/// SlChangeOrdersRefreshCacheInputBySL. A missing filter or mode, or a mode with different
		/// casing such as "bysl", reaches the default branch and raises a BusinessException. The
		/// JSON must be an object, because JObject.Parse rejects anything else.
		/// </summary>
		protected override IRefreshCacheInput GetInput(string jsonInput)
		{
			var input = JObject.Parse(jsonInput);
			var filterData = input.Value<JObject>("__filter") ?? new JObject();
			
			var mode = filterData.Value<string>("__mode");
			switch (mode) {
				case "bySL":
					return filterData.ToObject<SlChangeOrdersRefreshCacheInputBySL>();				   
				default:
					throw new BusinessException("Invalid input: property '__mode' not valid against any expected value.");
			}
		}
	}
}
