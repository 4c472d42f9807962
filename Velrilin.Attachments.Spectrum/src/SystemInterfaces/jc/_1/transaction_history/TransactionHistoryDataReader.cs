/*
 * Reads Spectrum job cost transaction history rows from JC_TRANSACTION_HISTORY_MC as JSON objects,
 * and lists the keys of matching records already held in the AppNetwork cache, so a refresh-cache
 * handler can compare source and cache. GetObjects narrows the shared QUERY by date range and by
 * optional job, phase and cost type, then stamps each row with a __Aggregated_Id built from its
 * key columns. GetCacheRecordsAsync applies the same conditions as explorer filters and asks only
 * for __Aggregated_Id, so both sides yield keys in the same form. GetSpectrumObjects, the
 * base-class hook, reads every row for one company with no further filter.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history._Model;
using Velrilin.Core;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history
{
    /// <summary>
    /// Both reading paths depend on the input being a RefreshCacheTransactionHistoryInput; any
    /// other input produces no rows or keys.
    /// </summary>
    public class TransactionHistoryDataReader : SpectrumDataReaderBase, IRefreshCacheDataReader
    {
        private readonly IHttpClientFactory
            _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;
        public TransactionHistoryDataReader(SpectrumSystemConfig systemConfig, GnetLogger.ILogger logger,IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory; _appNetworkExplorerClient = appNetworkExplorerClient; _organizationContext = organizationContext;
        }

        private const string QUERY = @"
SELECT
     [Company_Code]           [Company_Code],
     [Job_Number]             [Job_Number],
     [Phase_Code]             [Phase_Code],
     [Cost_Type]              [Cost_Type],
     [Tran_Type_Code]         [Tran_Type_Code],
     [Tran_Date_Text]         [Tran_Date_Text],
     [Reference_1]            [Reference_1],
     [Reference_2]            [Reference_2],
     [Detail_Sequence]        [Detail_Sequence],
     [Description]            [Description],
     [Employee_Code]          [Employee_Code],
     [Vendor_Code]            [Vendor_Code],
     [Item_Code]              [Item_Code],
     [Adjust_Reference]       [Adjust_Reference],
     [Invoice_Number]         [Invoice_Number],
     [Invoice_Date]           [Invoice_Date],
     [Po_Number]              [Po_Number],
     [Check_Number]           [Check_Number],
     [Quantity]               [Quantity],
     [Pr_Burden]              [Pr_Burden],
     [PR_Hours1]              [PR_Hours1],
     [PR_Hours2]              [PR_Hours2],
     [PR_Hours3]              [PR_Hours3],
     [PR_Hours4]              [PR_Hours4],
     [PR_Hours5]              [PR_Hours5],
     [PR_Hours6]              [PR_Hours6],
     [Total_Hours]            [Total_Hours],
     [Tran_Amount]            [Tran_Amount],
     [PR_Pay_Amount1]         [PR_Pay_Amount1],
     [PR_Pay_Amount2]         [PR_Pay_Amount2],
     [PR_Pay_Amount3]         [PR_Pay_Amount3],
     [PR_Pay_Amount4]         [PR_Pay_Amount4],
     [PR_Pay_Amount5]         [PR_Pay_Amount5],
     [PR_Pay_Amount6]         [PR_Pay_Amount6],
     [PR_Pay_Amount7]         [PR_Pay_Amount7],
     [Pr_Company_Code]        [Pr_Company_Code],
     [Employee_Name]          [Employee_Name],
     [AP_Company_Code]        [AP_Company_Code],
     [Vendor_Name]            [Vendor_Name],
     [Equip_Company_Code]     [Equip_Company_Code],
     [Batch_Code]             [Batch_Code],
     [Batch_Sequence]         [Batch_Sequence],
     [Unit_of_Measure]        [Unit_of_Measure],
     [Draw_Appl_Number]       [Draw_Appl_Number],
     [Customer_Code]          [Customer_Code],
     [Inventory_Company_Code] [Inventory_Company_Code],
     [Item_Description]       [Item_Description],
     [Crew_Number]            [Crew_Number],
     [Cost_Center]            [Cost_Center],
     [Tran_Date_Text_Year]    [Tran_Date_Text_Year],
     [Tran_Date_Text_Period]  [Tran_Date_Text_Period]
FROM JC_TRANSACTION_HISTORY_MC (NOLOCK)
WHERE [Company_Code] = @CompanyCode
/*and*/";

        /// <summary>
        /// Passes only the company code, so the result covers every transaction of that company.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return ExecuteQuery(QUERY,
                new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }

        /// <summary>
        /// Runs lazily as an iterator: nothing is queried and no connection is opened until the
        /// caller starts enumerating, and the connection is disposed when enumeration finishes or
        /// is abandoned. Other input types yield an empty sequence.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is RefreshCacheTransactionHistoryInput p)
            {
                // The date bounds are always applied and are inclusive at both ends, compared as
                // text values. Job, phase and cost type are added only when non-empty, so a null
                // or empty value means no filter on that column; for example JobNumber "J100" with
                // no phase or cost type gives the date conditions plus " AND Job_Number =
                // @JobNumber".
                StringBuilder sb =
                    new StringBuilder(" AND Tran_Date_Text >= @StartTranDateText AND Tran_Date_Text <= @EndTranDateText");
                if (!String.IsNullOrEmpty(p.JobNumber))
                {
                    sb.Append(" AND Job_Number = @JobNumber");
                }

                if (!String.IsNullOrEmpty(p.PhaseCode))
                {
                    sb.Append(" AND Phase_Code = @PhaseCode");
                }

                if (!String.IsNullOrEmpty(p.CostType))
                {
                    sb.Append(" AND Cost_Type = @CostType");
                }

                using (var connection = GetOpenConnection(p.CompanyCode))
                {
                    
                    // The input object itself is the parameter set: its properties CompanyCode,
                    // StartTranDateText, EndTranDateText, JobNumber, PhaseCode and CostType match
                    // the @ placeholders by name.
                    var result = ExecuteQuery(QUERY.Replace("/*and*/", sb.ToString()), p, connection);
                    foreach (var r in result)
                    {
                        // The id is the plain concatenation of nine key columns in a fixed order,
                        // with no separator; for example company "1", job "J100" and phase "10"
                        // begin the id as "1J10010". The handler matches source rows to cached
                        // rows only by this string, so the order must stay the same wherever the
                        // id is produced.
                        r["__Aggregated_Id"] = r["Company_Code"].ToString() + r["Job_Number"] + r["Phase_Code"] +
                                                r["Cost_Type"]+ r["Tran_Type_Code"] + r["Tran_Date_Text"]+r["Reference_1"] + r["Reference_2"] +
                                                r["Detail_Sequence"];
                        yield return r;
                    }
                }
            }
        }
        private IEnumerable<JObject> ExecuteQuery(string sql, object sqlParams, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(sql, sqlParams, connection);
        }

        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // Fails before any work if no factory was supplied, because the client named
            // "AppNetwork" is needed to resolve the data object id.
            if (_httpClientFactory == null)
                throw new ApplicationException("Can't create AppNetwork client");
            
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");
            List<TransactionHistoryKey> result = new List<TransactionHistoryKey>();
            List<ExplorerFilter> explorerFilters = new List<ExplorerFilter>();
            // The filters mirror the SQL conditions in GetObjects, including the inclusive date
            // range and the skipping of empty job, phase and cost type, so the cached key set
            // covers the same records the source query returns.
            if (input is RefreshCacheTransactionHistoryInput p)
            {
                explorerFilters.Add(new ExplorerFilter()
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal", 
                    Value = p.CompanyCode
                });
                explorerFilters.Add(new ExplorerFilter()
                {
                    PropertyName = "Tran_Date_Text",
                    Operator = "GreaterThanOrEqual",
                    Value = p.StartTranDateText
                });
                explorerFilters.Add(new ExplorerFilter()
                {
                    PropertyName = "Tran_Date_Text",
                    Operator = "LessThanOrEqual",
                    Value = p.EndTranDateText
                });
                if (!String.IsNullOrEmpty(p.JobNumber))
                {
                    explorerFilters.Add(new ExplorerFilter()
                    {
                        PropertyName = "Job_Number",
                        Operator = "Equal",
                        Value = p.JobNumber
                    });
                }

                if (!String.IsNullOrEmpty(p.PhaseCode))
                {
                    explorerFilters.Add(new ExplorerFilter()
                    {
                        PropertyName = "Phase_Code",
                        Operator = "Equal",
                        Value = p.PhaseCode
                    });
                }

                if (!String.IsNullOrEmpty(p.CostType))
                {
                    explorerFilters.Add(new ExplorerFilter()
                    {
                        PropertyName = "Cost_Type",
                        Operator = "Equal",
                        Value = p.CostType
                    });
                }
                // Requests only the __Aggregated_Id property, for the organization of the current
                // context, from the data object found through the same path the handler uses as
                // its cache endpoint.
                result.AddRange(await _appNetworkExplorerClient.GetKeyValuesFromCacheRecords<TransactionHistoryKey>(_organizationContext.GetOrganizationId(),
                    new[] { nameof(TransactionHistoryKey.__Aggregated_Id)},await httpClient.GetProjectDataObjectId("spectrum/jc/1/transaction_history"), explorerFilters));
                return result;
            }
            // Other input types produce no keys, as in GetObjects.
            return Enumerable.Empty<TransactionHistoryKey>();
        }
    }
}
