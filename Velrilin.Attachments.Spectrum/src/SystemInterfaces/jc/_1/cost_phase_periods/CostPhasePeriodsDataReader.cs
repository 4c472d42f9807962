using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods._Model;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods.refresh_cache;
using Dapper;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods
{
    public class CostPhasePeriodsDataReader : SpectrumDataReaderBase, IRefreshCacheDataReader
    {
        private const string queryReader = @"
                SELECT *
                FROM JC_PHASE_COST_HOURS_VELTEVEX_MC WITH (NOLOCK)
                WHERE COMPANY_CODE = @CompanyCode 
                /*and*/";

        /// <summary>
        /// May be null. GetCacheRecordsAsync throws when it is, so only GetObjects and
        /// GetSpectrumObjects work without it.
        /// </summary>
        private readonly IHttpClientFactory? _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        public CostPhasePeriodsDataReader(SpectrumSystemConfig systemConfig, GnetLogger.ILogger logger, IHttpClientFactory? httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext) : base(systemConfig, logger, null)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Runs the query with its marker untouched, so every row for the configured company code
        /// comes back.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(queryReader,
                new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }

        /// <summary>
        /// This is an iterator, so nothing runs and no connection opens until the caller starts
        /// enumerating. Any other input type yields an empty sequence.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is RefreshCacheCostPhasePeriodsInput dataWarhouseCacheInput)
            {
                // Year and period are bounded together as one combined range. For example,
                // 2022/11 to 2023/02 matches periods 11-12 of 2022 and periods 1-2 of 2023.
                var filter = new StringBuilder(" AND ((Year > @StartYear OR (Year = @StartYear AND PERIOD >= @StartPeriod)) AND (Year < @EndYear OR (Year = @EndYear AND PERIOD <= @EndPeriod)))");

                // A null or empty job number adds no condition, so all jobs in the range are
                // returned. Phase code and cost type below follow the same rule.
                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.JobNumber))
                {
                    filter.Append(" AND JOB_NUMBER = @JobNumber");
                }

                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.PhaseCode))
                {
                    filter.Append(" AND PHASE_CODE = @PhaseCode");
                }

                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.CostType))
                {
                    filter.Append(" AND COST_TYPE = @CostType");
                }

                // The connection is chosen by the company code on the input. Because of `using`,
                // it is disposed when enumeration finishes or is abandoned.
                using var connection = GetOpenConnection(dataWarhouseCacheInput.CompanyCode);

                // The input object itself is the parameter object, so @CompanyCode, @StartYear,
                // @EndPeriod, @JobNumber and the rest are bound from its properties of the same
                // names.
                var data = ExecuteQuery(queryReader.Replace("/*and*/", filter.ToString()), dataWarhouseCacheInput, connection);

                // Yielding inside the using block keeps the connection open until the caller has
                // read every row.
                foreach (var jObject in data)
                {
                    yield return jObject;
                }
            }
        }

        private IEnumerable<JObject> ExecuteQuery(string sql, object sqlParams, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(sql, sqlParams, connection);
        }

        /// <summary>
        /// Builds one equality filter per criterion and asks the explorer client for the
        /// "__Aggregated_Id" key values of matching cached records. The results are typed as
        /// CostPhasePeriodsKey.
        /// </summary>
        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // Checked before the input type, so a missing factory fails even for input that would
            // otherwise return an empty result.
            if (_httpClientFactory == null)
            {
                throw new System.ApplicationException("Can't create AppNetwork client");
            }

            // The named "AppNetwork" client is used only to resolve the project data object id
            // further down.
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            var result = new List<CostPhasePeriodsKey>();
            var explorerFilters = new List<ExplorerFilter>();
            // Input of any other type skips the lookup and gets an empty sequence.
            if (input is RefreshCacheCostPhasePeriodsInput dataWarhouseCacheInput)
            {
                // The company code filter is always sent, even when the value is empty.
                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "COMPANY_CODE",
                    Operator = "Equal",
                    Value = dataWarhouseCacheInput.CompanyCode
                });

                // Optional filters are sent only when they have a value. Job number and phase code
                // below work the same way.
                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.CostType))
                {
                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "COST_TYPE",
                        Operator = "Equal",
                        Value = dataWarhouseCacheInput.CostType
                    });
                }

                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.JobNumber))
                {
                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "JOB_NUMBER",
                        Operator = "Equal",
                        Value = dataWarhouseCacheInput.JobNumber
                    });
                }

                if (!string.IsNullOrEmpty(dataWarhouseCacheInput.PhaseCode))
                {
                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "PHASE_CODE",
                        Operator = "Equal",
                        Value = dataWarhouseCacheInput.PhaseCode
                    });
                }

                // The range is sent as four equality filters on START_YEAR, END_YEAR, START_PERIOD
                // and END_PERIOD, each holding the input value as it stands. GetObjects instead
                // applies these bounds as a combined range in SQL.
                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "START_YEAR",
                    Operator = "Equal",
                    Value = dataWarhouseCacheInput.StartYear
                });

                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "END_YEAR",
                    Operator = "Equal",
                    Value = dataWarhouseCacheInput.EndYear
                });

                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "START_PERIOD",
                    Operator = "Equal",
                    Value = dataWarhouseCacheInput.StartPeriod
                });

                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "END_PERIOD",
                    Operator = "Equal",
                    Value = dataWarhouseCacheInput.EndPeriod
                });

                // The data object id comes from the same endpoint path that
                // RefreshCacheCostPhasePeriodsHandler stores as its cache endpoint. The
                // organization id comes from the current organization context.
                result.AddRange(await _appNetworkExplorerClient.GetKeyValuesFromCacheRecords<CostPhasePeriodsKey>(
                    _organizationContext.GetOrganizationId(),
                    new[]
                    {
                        "__Aggregated_Id"
                    },
                    await httpClient.GetProjectDataObjectId("spectrum/jc/1/cost_phase_periods"),
                    explorerFilters));

                return result;
            }

            return Enumerable.Empty<CostPhasePeriodsKey>();
        }
    }
}
