/*
 * Reads purchase order change orders from the POCO table for refresh-cache actions, and separately
 * collects the key IDs of change orders already held in the App Network cache. GetObjects checks
 * the input against the default companies, then hands a company list and PO to a private iterator.
 * That iterator opens one connection per company and yields rows lazily, so no SQL runs until the
 * caller enumerates the result. When OrderDateFilter is "100YEARS", each company's query is
 * limited to orders dated before a cutoff derived from that company's earliest order date.
 * GetKeyIdsOfCachedRecordsAsync queries the cache one company at a time and merges the key IDs
 * into a single list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Vista.po.v2.change_orders
{
    /// <summary>
    /// Extends the base cache writer object config with the settings that shape the change order
    /// queries.
    /// </summary>
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        /// <summary>
        /// Only the exact value "100YEARS" changes the queries; any other value, including null,
        /// leaves them with no date cutoff.
        /// </summary>
        public string OrderDateFilter { get; set; }
        public bool BasedOnPoHeaders { get; set; }
    }

    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly DataReaderConfig _config;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config,
            IAppNetworkExplorerClient appNetworkExplorerClient, 
            IHttpClientFactory httpClientFactory,
            IOrganizationContext organizationContext) 
            : base(systemConfig, logger)
        {
            _config = config;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Yields the change orders of one PO for each company in turn. Because this is an
        /// iterator, a company's connection is disposed once its rows have been yielded, or when
        /// the caller stops enumerating.
        /// </summary>
        private IEnumerable<JObject> GetViewpointObjects(
            CompanyConfigSquashed companyConfigSquashed,
            string PO)
        {
            var companies = companyConfigSquashed.Companies;
            foreach (var company in companies)
            {
                using var connection = GetOpenConnection();

                // Parameters
                var po2cco_Parameters = new Dictionary<string, object>
                {
                    { "@POCo", company },
                    { "@PO", PO }
                };
                var po2cco_Sql = @"
                        SELECT 
                        [KeyID]
                        , [Description]
                        , [SLCo]
                        , [SL]
                        , [Note]
                        , [ContractAmt]
                        , [SubCO]
                        , [ChangeDays]
                        , [ApprovedDate]
                        , [POCONum]
                        , [Contact]
                        , [RequestedBy]
                        , [ApprovedBy]
                        , [Notes]
                        , [UniqueAttchID]
                        , [POCo]
                        , [PO]
                        , [ApprovedYN]
                        , [Status]
                        , [OrderDate]
                        , [RequestDate]
                        , [Attention]
                        , [POCONumVisible]
                        FROM POCO WITH (NOLOCK) 
                        WHERE POCo=@POCo and PO=@PO";

                if (_config.OrderDateFilter == "100YEARS")
                {
                    // The earliest date is taken over the whole company, not just this PO, because
                    // this query filters on @POCo alone.
                    var po2cco_Date = @"
                        SELECT Min(OrderDate)
                        FROM POCO WITH (NOLOCK) 
                        WHERE POCo=@POCo
                        GROUP BY POCo";
                    // QueryFirstOrDefault<DateTime?> returns null when the company has no change
                    // orders, in which case no cutoff is added.
                    DateTime? firstDate = connection.QueryFirstOrDefault<DateTime?>(po2cco_Date, po2cco_Parameters);

                    if (firstDate.HasValue)
                    {
                        // Example: an earliest OrderDate of 2003-07-15 gives cutoffYear 2103 and
                        // the clause OrderDate<'2103-07-01'. The cutoff is the first day of the
                        // same month, 100 years later.
                        var cutoffYear = firstDate.Value.Year + 100;
                        po2cco_Sql += "\r\n AND OrderDate<'" + cutoffYear + firstDate.Value.ToString("-MM-") + "01'";
                    }
                }

                // ORDER BY is appended after the optional cutoff so that the AND clause stays
                // inside the WHERE.
                po2cco_Sql += @"
                        ORDER BY POCo, PO, POCONum";

                var poco_Data = connection.Query(po2cco_Sql, po2cco_Parameters);
                foreach (var poco_Datum in poco_Data)
                {
                    yield return poco_Datum;
                }
            }
        }

        /// <summary>
        /// Overrides the base reader to return every change order of each company rather than those
        /// of one PO. Rows are ordered by company, PO and change order number, and are yielded one
        /// company at a time.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var companies = companyConfigSquashed.Companies;
            foreach (var company in companies)
            {
                using var connection = GetOpenConnection();
                // Parameters
                var po2cco_Parameters = new Dictionary<string, object>
                {
                    { "@Co", company },
                    { "@RecTypeCode", 6 }
                };
                var po2cco_Sql = @"
                        SELECT 
                        [KeyID],
                        [POCo],
                        [PO],
                        [POCONum],
                        [Description],
                        [SLCo],
                        [SL],
                        [Note],
                        [ContractAmt],
                        [SubCO],
                        [ChangeDays],
                        [ApprovedDate],
                        [Contact],
                        [RequestedBy],
                        [ApprovedBy],
                        [Notes],
                        [UniqueAttchID],
                        [KeyID],
                        [POCo],
                        [PO],
                        [ApprovedYN],
                        [Status],
                        [OrderDate],
                        [RequestDate],
                        [Attention],
                        [POCONumVisible]
                        FROM POCO WITH (NOLOCK) 
                        WHERE POCo=@Co";

                // The same cutoff rule as the PO overload, again computed from the company's
                // earliest order date.
                if (_config.OrderDateFilter == "100YEARS")
                {
                    var po2cco_Date = @"
                        SELECT Min(OrderDate)
                        FROM POCO WITH (NOLOCK) 
                        WHERE POCo=@Co
                        GROUP BY POCo";
                    DateTime? firstDate = connection.QueryFirstOrDefault<DateTime?>(po2cco_Date, po2cco_Parameters);

                    if (firstDate.HasValue)
                    {
                        var cutoffYear = firstDate.Value.Year + 100;
                        po2cco_Sql += "\r\n AND OrderDate<'" + cutoffYear + firstDate.Value.ToString("-MM-") + "01'";
                    }
                }

                po2cco_Sql += @"
						ORDER BY POCo, PO, POCONum";
                var POCOData = connection.Query(po2cco_Sql, po2cco_Parameters);
                foreach (var POCODatum in POCOData)
                {
                    yield return POCODatum;
                }
            }
        }

        /// <summary>
        /// Asks the App Network cache for the key IDs of cached PO header records whose POCo equals
        /// the given company. It first resolves the data object ID from the po_headers path.
        /// </summary>
        private async Task<IEnumerable<int>> GetCachedPoHeaders(int company)
        {
            var poHeaderCacheClient = _httpClientFactory.CreateClient("AppNetwork");

            var filters = new List<ExplorerFilter>
                        {
                            new ExplorerFilter
                            {
                                PropertyName = "POCo",
                                Operator = "Equal",
                                Value = company
                            }
                        };

                        
            return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                _organizationContext.GetOrganizationId(),
                await poHeaderCacheClient.GetProjectDataObjectId("vista/po/2/po_headers"),
                filters);
                        

        }

        /// <summary>
        /// Validation and the company check run as soon as this is called, because the method is
        /// not an iterator. The returned sequence runs its queries only when it is enumerated.
        /// Input of any type other than the by-PO model throws.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var companies = this.SystemConfig.CompanyGroupConfigs.DefaultCompanies;
            if (input is __Model.PoChangeOrdersRefreshCacheInputByPO poChangeOrdersRefreshCacheInputByPO)
            {
                // POCo -1 means every default company; any other value must be one of them.
                // Example: with default companies {1, 5}, POCo 5 queries company 5 alone, POCo 3
                // throws, and POCo -1 queries 1 and then 5.
                if(poChangeOrdersRefreshCacheInputByPO.POCo != -1 && !companies.Contains(poChangeOrdersRefreshCacheInputByPO.POCo)) 
                { 
                    throw new BusinessException($"POCo ({poChangeOrdersRefreshCacheInputByPO.POCo}), must be in System Configuration 'Default Companies'.");
                }
                if (poChangeOrdersRefreshCacheInputByPO.POCo == -1)
                    return GetViewpointObjects(new CompanyConfigSquashed { Companies = companies }, poChangeOrdersRefreshCacheInputByPO.PO);
                else
                {
                    CompanyConfigSquashed companyConfigSquashed = new CompanyConfigSquashed();
                    companyConfigSquashed.Companies = new int[1] { poChangeOrdersRefreshCacheInputByPO.POCo };
                    return GetViewpointObjects(companyConfigSquashed, poChangeOrdersRefreshCacheInputByPO.PO);
                }
            }
            else
            {
                throw new BusinessException("GetObjects: Invalid input");
            }
        }

        /// <summary>
        /// Returns the key IDs of cached change orders that match the input's company and PO. Input
        /// of any other type falls through and yields an empty list.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            var poHeaderCacheClient = _httpClientFactory.CreateClient("AppNetwork");

            var result = new List<int>();

            var explorerFilters = new List<ExplorerFilter>();

            if (input is __Model.PoChangeOrdersRefreshCacheInputByPO poChangeOrdersRefreshCacheInputByPO)
            {
                // POCo -1 stands for every default company, as in GetObjects, so each one is
                // looked up in turn.
                var companies = poChangeOrdersRefreshCacheInputByPO.POCo == -1 ? SystemConfig.CompanyGroupConfigs.DefaultCompanies : new[] { poChangeOrdersRefreshCacheInputByPO.POCo };
                // Resolved once, because every company's lookup targets the same change_orders
                // data object.
                var dataObjectId = await poHeaderCacheClient.GetProjectDataObjectId("vista/po/2/change_orders");

                foreach (var company in companies)
                {
                    // A fresh filter list for each company, so that each request carries exactly
                    // one POCo condition and one PO condition.
                    explorerFilters = new List<ExplorerFilter>();
                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "POCo",
                        Operator = "Equal",
                        Value = company
                    });

                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "PO",
                        Operator = "Equal",
                        Value = poChangeOrdersRefreshCacheInputByPO.PO
                    });

                    // IDs are appended in company order, so with POCo -1 the list mixes IDs from
                    // several companies.
                    result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                        _organizationContext.GetOrganizationId(),
                        dataObjectId,
                        explorerFilters));
                }
            }

            return result;
        }
    }
}
