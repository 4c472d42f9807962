/*
 * Reads Spectrum purchase order headers and supports cache refreshes for them. GetSpectrumObjects
 * reads all headers for one company through the shared purchase order reader. For a refresh,
 * GetCacheRecordsAsync turns a filter into AppNetwork explorer conditions and returns the
 * Company_Code and PO_Number keys of the matching cached records. GetObjects turns the same filter
 * into SQL parameters and reads the matching headers again from the database. Both methods handle
 * the same five filter types and map each one to the same fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.refresh_cache.input_filter;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers
{
    public class PurchaseOrderHeadersDataReader : SpectrumDataReaderBase, IPurchaseOrderHeadersDataReader, IRefreshCacheDataReader
    {
        private readonly IPurchaseOrderDataReader _purchaseOrderDataReader;
        private IHttpClientFactory _httpClientFactory;
        private IAppNetworkExplorerClient _appNetworkExplorerClient;
        private IOrganizationContext _organizationContext;

        public PurchaseOrderHeadersDataReader(SpectrumSystemConfig systemConfig, ILogger logger,
            IPurchaseOrderDataReader purchaseOrderDataReader, IHttpClientFactory httpClientFactory, 
            IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext)
            : base(systemConfig, logger)
        {
            _purchaseOrderDataReader = purchaseOrderDataReader;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            var queryDynamicParameters = new DynamicParameters();
            queryDynamicParameters.Add("@CompanyCode", systemConfigSpectrumCompanyConfig.CompanyCode);
            return _purchaseOrderDataReader.GetSpectrumPurchaseOrderHeaders(
                queryDynamicParameters, connection, JsonSerializer);
        }


        /// <summary>
        /// Each filter type adds one equality condition for each field it carries, starting with
        /// Company_Code; for example, ByJobNumberVendorCode yields three conditions. A filter of
        /// any other type adds none, so an empty condition list is sent.
        /// </summary>
        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T filter) where T : IRefreshCacheInput
        {
            // The factory is checked first because the named client, and through it the data
            // object id lookup, depend on it.
            if (_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork Client");
            }

            // The named AppNetwork client is used only to resolve the data object id for
            // spectrum/po/1/po_headers, which is then passed to the explorer query.
            var client = _httpClientFactory.CreateClient("AppNetwork");
            var result = new List<PoHeadersRefreshActionKey>();
            var explorer = new List<ExplorerFilter>();

            // The type checks are separate if statements rather than else-if, so each block runs
            // whenever its own pattern matches.
            if (filter is ByCompanyCode byCompanyCode)
            {
                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = byCompanyCode.CompanyCode
                });
            }

            if (filter is ByPONumber byPONumber)
            {
                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = byPONumber.CompanyCode
                });

                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "PO_Number",
                    Operator = "Equal",
                    Value = byPONumber.PONumber
                });
            }

            if (filter is ByJobNumber byJobNumber)
            {
                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = byJobNumber.CompanyCode
                });

                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Job_Number",
                    Operator = "Equal",
                    Value = byJobNumber.JobNumber
                });
            }

            if (filter is ByVendorCode byVendorCode)
            {
                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = byVendorCode.CompanyCode
                });

                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Vendor_Code",
                    Operator = "Equal",
                    Value = byVendorCode.VendorCode
                });
            }

            if (filter is ByJobNumberVendorCode byJobNumberVendorCode)
            {
                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = byJobNumberVendorCode.CompanyCode
                });

                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Job_Number",
                    Operator = "Equal",
                    Value = byJobNumberVendorCode.JobNumber
                });

                explorer.Add(new ExplorerFilter
                {
                    PropertyName = "Vendor_Code",
                    Operator = "Equal",
                    Value = byJobNumberVendorCode.VendorCode
                });
            }

            // Only Company_Code and PO_Number are requested as key values, and the lookup is
            // scoped to the current organization id.
            result.AddRange(await _appNetworkExplorerClient.GetKeyValuesFromCacheRecords<PoHeadersRefreshActionKey>(
                _organizationContext.GetOrganizationId(),
                new[]
                {
                    "Company_Code",
                    "PO_Number"
                },
                await client.GetProjectDataObjectId("spectrum/po/1/po_headers"),
                explorer
            ));

            return result;
        }

        /// <summary>
        /// As an iterator this method is lazy: the connection is opened only when enumeration
        /// starts. It stays open across yields and is disposed when enumeration finishes or the
        /// enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput filter)
        {
            // The connection is chosen by filter.CompanyCode, whichever filter type matches below.
            using var connection = GetOpenConnection(filter.CompanyCode);
            var queryDynamicParameters = new DynamicParameters();

            // The parameters mirror the explorer conditions in GetCacheRecordsAsync: @CompanyCode
            // for every known filter type, plus @PONumber, @JobNumber and @VendorCode as that type
            // carries them. An unknown filter type leaves the parameters empty.
            if (filter is ByCompanyCode byCompanyCode)
            {
                queryDynamicParameters.Add("@CompanyCode", byCompanyCode.CompanyCode);
            }

            if (filter is ByPONumber byPONumber)
            {
                queryDynamicParameters.Add("@CompanyCode", byPONumber.CompanyCode);
                queryDynamicParameters.Add("@PONumber", byPONumber.PONumber);
            }

            if (filter is ByJobNumber byJobNumber)
            {
                queryDynamicParameters.Add("@CompanyCode", byJobNumber.CompanyCode);
                queryDynamicParameters.Add("@JobNumber", byJobNumber.JobNumber);
            }

            if (filter is ByVendorCode byVendorCode)
            {
                queryDynamicParameters.Add("@CompanyCode", byVendorCode.CompanyCode);
                queryDynamicParameters.Add("@VendorCode", byVendorCode.VendorCode);
            }

            if (filter is ByJobNumberVendorCode byJobNumberVendorCode)
            {
                queryDynamicParameters.Add("@CompanyCode", byJobNumberVendorCode.CompanyCode);
                queryDynamicParameters.Add("@JobNumber", byJobNumberVendorCode.JobNumber);
                queryDynamicParameters.Add("@VendorCode", byJobNumberVendorCode.VendorCode);
            }

            // The shared header reader runs its query with whatever parameters were added, and
            // each returned token is converted to a JObject as it is yielded.
            foreach (var po in _purchaseOrderDataReader.GetSpectrumPurchaseOrderHeaders(
                queryDynamicParameters, connection, JsonSerializer))
            {
                yield return po.ToObject<JObject>();
            }
        }
    }
}
