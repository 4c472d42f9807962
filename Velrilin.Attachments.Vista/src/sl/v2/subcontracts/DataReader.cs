/*
 * Reads subcontract records for the vista/sl/2/subcontracts endpoint in two ways.
 * GetViewpointObjects does full loads for each configured company. GetObjects does targeted
 * refreshes, narrowed by company, subcontract, job company and job taken from a refresh input.
 * GetKeyIdsOfCachedRecordsAsync returns the key IDs of already cached records that match the same
 * filter fields. Record reading for both read paths goes through GetSubcontracts. In the input, -1
 * for a company and an empty string for a text field both mean no filter.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache;
using Velrilin.Core;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core.Client;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts
{
    public partial class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// The refresh handler constructs this reader with a null config, so code reached from the
        /// refresh paths must not depend on this field.
        /// </summary>
        private readonly CacheWriterObjectConfig _config;
        /// <summary>
        /// Only the key-ID lookup needs these three; the read paths work without them. The lookup
        /// throws an ApplicationException when the factory is absent.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;
        private readonly String[] _parentProperties = new[] { "SLCo", "SL"};
        private readonly String[] _childProperties = new[] { "Co", "SL"};
        private readonly String[] _lineItemsCommonProperties = new[] { "SLCo", "SL" };

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config, IHttpClientFactory httpClientFactory = null, IAppNetworkExplorerClient appNetworkExplorerClient = null, IOrganizationContext organizationContext = null)
          : base(systemConfig, logger)
        {
            _config = config;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }
        /// <summary>
        /// The factory check comes first, so a missing factory throws even for inputs that are not
        /// RefreshCacheSubcontractsInput. Those inputs otherwise get an empty sequence without any
        /// call to the cache.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork client");
            }
            // The named client "AppNetwork" is used below to resolve the data object ID for the
            // endpoint path.
            var client = _httpClientFactory.CreateClient("AppNetwork");
  
            var resultList = new List<int>();
     
            var explorerFilters = new List<ExplorerFilter>();
            if (input is RefreshCacheSubcontractsInput subConInput)
            {
                // Each filter is added only when its field differs from the input default. For
                // example, SLCo=5, SL="", JCCo=-1 and Job="J1" produce exactly two filters: SLCo
                // Equal 5 and Job Equal "J1".
                if(subConInput.SLCo != -1)
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "SLCo", Operator = "Equal", Value = subConInput.SLCo });
                }
                if (!string.IsNullOrEmpty(subConInput.SL))
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "SL", Operator = "Equal", Value = subConInput.SL });
                }
                if (subConInput.JCCo != -1)
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "JCCo", Operator = "Equal", Value = subConInput.JCCo });
                }
                if (!string.IsNullOrEmpty(subConInput.Job))
                {
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "Job", Operator = "Equal", Value = subConInput.Job });
                }

                // The data object ID is resolved from the endpoint path first, and then key IDs
                // are fetched using the organization ID and the filters.
                resultList.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), await client.GetProjectDataObjectId("vista/sl/2/subcontracts"), explorerFilters));
                return resultList;

            }
            return Enumerable.Empty<int>();
        }


        /// <summary>
        /// Because this is an iterator, the company check below runs only when enumeration starts,
        /// not when GetObjects is called. Inputs of any other type yield nothing.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var companies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            if (input is RefreshCacheSubcontractsInput inp)
            {
                // Example: with default companies {1,2}, SLCo=3 throws a BusinessException, and
                // SLCo=-1 reads company 1 and then company 2, each with the same SL, Job and JCCo
                // filters.
                if (inp.SLCo != -1 && !companies.Contains(inp.SLCo))
                {
                    throw new BusinessException($"SLCo ({inp.SLCo}) must be in System Configuration 'Default Companies'.");
                }


                if (inp.SLCo == -1)
                {
                    foreach (var company in companies)
                    {
                        foreach (JObject model in GetSubcontracts(company, inp.SL, inp.Job, inp.JCCo))
                        {
                            yield return model;
                        }
                    }
                }
                else
                {
                    foreach (JObject model in GetSubcontracts(inp.SLCo, inp.SL, inp.Job, inp.JCCo))
                    {
                        yield return model;
                    }
                }
            }
        }

        /// <summary>
        /// A full load takes its companies from the squashed company config rather than the
        /// default-companies list used by GetObjects, and it passes no record filters.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (JObject model in GetSubcontracts(company))
                {
                    yield return model;
                }
            }
        }

      
    }
}
