/*
 * Loads the paid pay sequences of one PR company, group and period end date, and nests three kinds
 * of child rows under each: year-to-date totals per earning, deduction or liability code, the PRDT
 * detail lines, and direct deposits. GetObjects runs all four queries on one open connection and
 * merges them with JoinParentAndChildren on the five sequence key columns. The GetViewpointObjects
 * override yields no rows, so this reader's data comes only through GetObjects.
 * GetCacheRecordsAsync finds the cached key IDs for the same three filter values through the app
 * network explorer client.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Core;
using PriviNia.Core;
using Velrilin.Core.Client;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    /// <summary>
    /// Reader for a single pay period refresh, keyed by the Input's PRCo, PRGroup and PREndDate.
    /// </summary>
    public class DataReader: DataReaderBase
    {
        readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        readonly IHttpClientFactory _httpClientFactory;
        readonly IOrganizationContext _organizationContext;
        readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Always an empty list; the company-config path of the base class gets nothing from this
        /// reader.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            return new List<JObject>();
        }

        /// <summary>
        /// An iterator: the connection opens only when enumeration starts, and it is disposed when
        /// enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetObjects(Input input)
        {
            using (var conn = GetOpenConnection())
            {
                // Takes TABLE_SCHEMA from the first row that GetSchema("Tables") returns; First
                // throws if the database lists no tables.
                var defaultCountrySchema = conn.GetSchema("Tables").AsEnumerable().First()["TABLE_SCHEMA"];
                // Brackets the schema name and doubles any ']' so it stays one identifier, e.g.
                // ab]c becomes [ab]]c].
                var quotedSchema = "[" + Convert.ToString(defaultCountrySchema).Replace("]", "]]") + "]";

                // Worked example: for an AU company with PREndDate 2023-08-15, month 8 is after
                // year end month 6, so the year is 2024, accumendmth is 2024-06-01 and
                // accumbeginmth is 2023-07-01. For any other country the year end month is 12, so
                // no month exceeds it and the window runs from January 1 to December 1 of the end
                // date's year. For each paid sequence, CROSS APPLY ranks, per EDL type and code,
                // the employee's paid sequences at or before it (same end date with lower or equal
                // PaySeq, or an earlier end date) with PaidMth on or after the window start. It
                // keeps rank 1, and vf_rptPRGetYTDAmount is called with the outer sequence's end
                // date, PaySeq and PaidMth.
                var ytdTotalsQuery = $@"
DECLARE @yearendmth TINYINT,
  @yearvalue  INT, 
  @accumbeginmth SMALLDATETIME, 
  @accumendmth SMALLDATETIME;

SELECT @yearendmth = CASE WHEN DefaultCountry = 'AU' THEN 6 ELSE 12 END
FROM HQCO
WHERE  HQCo = @PRCo;

-- determine month and year values from input month   
-- increment year if month value comes after year ending month 
SELECT @yearvalue = CASE WHEN Datepart(MONTH, @PREndDate) > @yearendmth THEN Datepart(YEAR, @PREndDate) + 1 ELSE Datepart(YEAR, @PREndDate) END;

-- compute beginning and ending months for the year 
SELECT @accumendmth = DATEFROMPARTS(@yearvalue, @yearendmth, 1);

-- beginning month is 11 months earlier 
SELECT @accumbeginmth = Dateadd(MONTH, -11, @accumendmth);

SELECT PRDT.PRCo, PRDT.PRGroup, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode, PRSQ.PREndDate, PRSQ.PaySeq, {quotedSchema}.vf_rptPRGetYTDAmount(PRDT.PRCo, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode, PRSQ.PREndDate, PRSQ.PaySeq, PRSQ.PaidMth) as YTDTotal
FROM PRSQ with (NOLOCK)
CROSS APPLY (
  select * from (
    SELECT
      RANK() OVER (PARTITION BY PRDT.PRCo, PRDT.PRGroup, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode ORDER BY PRDT.PREndDate DESC, PRDT.PaySeq DESC) AS RankedSequences,
      PRDT.PRCo, PRDT.PRGroup, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode, PRDT.PREndDate, PRDT.PaySeq
    FROM PRDT with (NOLOCK)
    INNER JOIN PRSQ  PRSQ2 with (NOLOCK)
      ON PRDT.PRCo = PRSQ2.PRCo
        AND PRDT.PRGroup = PRSQ2.PRGroup
        AND PRDT.Employee = PRSQ2.Employee
        AND PRDT.PREndDate = PRSQ2.PREndDate
        AND PRDT.PaySeq = PRSQ2.PaySeq
        and PRSQ2.PaidMth >= @accumbeginmth 
        and PRSQ2.PaidDate is not null
        and
        (
          (PRSQ.PaySeq >= PRSQ2.PaySeq AND PRSQ.PREndDate = PRSQ2.PREndDate)
          OR PRSQ.PREndDate > PRSQ2.PREndDate
        )
  	WHERE PRDT.PRCo = PRSQ.PRCo
        AND PRDT.PRGroup = PRSQ.PRGroup
        AND PRDT.Employee = PRSQ.Employee
  ) as t
  where t.RankedSequences = 1
) PRDT 
WHERE PRSQ.PRCo = @PRCo AND PRSQ.PRGroup = @PRGroup AND PRSQ.PREndDate = @PREndDate and PRSQ.PaidDate is not null
ORDER by PRDT.PRCo, PRDT.PRGroup, PRSQ.PREndDate, PRDT.Employee, PRSQ.PaySeq, PRDT.EDLType, PRDT.EDLCode";

                // Parent rows: only sequences with a PaidDate, in key order.
                var singleSequenceRecords = conn.QueryForJObjectWithCustomFields(@"
        SELECT * 
        FROM PRSQ WITH (NOLOCK) 
        WHERE PRCo = @PRCo AND PRGroup = @PRGroup AND PREndDate = @PREndDate and PRSQ.PaidDate is not null
        ORDER by PRCo, PRGroup, PREndDate, Employee, PaySeq", new Dictionary<string, object>{
                {"@PRCo", input.PRCo },
                {"@PRGroup", input.PRGroup },
                {"@PREndDate", input.PREndDate }});

                // Each child is matched to a parent on PRCo, PRGroup, PREndDate, Employee and
                // PaySeq, and those key columns are removed from the nested child objects.
                var records = JoinParentAndChildren(singleSequenceRecords, new ChildForJoin
                {    
                    ParentPropertyNameToCreate = "YTDTotals",
                    Child = conn.QueryForJObjectWithCustomFields(ytdTotalsQuery, new Dictionary<string, object>{
                        {"@PRCo", input.PRCo },
                        {"@PRGroup", input.PRGroup },
                        {"@PREndDate", input.PREndDate }}),
                    Match = (p,c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) 
                        && JToken.DeepEquals(p["PRGroup"], c["PRGroup"])
                        && JToken.DeepEquals(p["PREndDate"], c["PREndDate"])
                        && JToken.DeepEquals(p["Employee"], c["Employee"])
                        && JToken.DeepEquals(p["PaySeq"], c["PaySeq"]),
                    ChildPropertiesToRemove = new List<string> {"PRCo", "PRGroup", "PREndDate", "Employee", "PaySeq"}
                }, new ChildForJoin
                {    
                    ParentPropertyNameToCreate = "EarningsDeductionsLiabilities",
                    Child = conn.QueryForJObjectWithCustomFields(@"
        SELECT PRDT.*
        FROM PRDT WITH (NOLOCK)
        inner JOIN PRSQ WITH (NOLOCK)
	        on PRSQ.PRCo = PRDT.PRCo AND PRSQ.PRGroup = PRDT.PRGroup AND PRSQ.PREndDate = PRDT.PREndDate AND PRSQ.Employee = PRDT.Employee AND PRSQ.PaySeq = PRDT.PaySeq
        WHERE PRDT.PRCo = @PRCo AND PRDT.PRGroup = @PRGroup AND PRDT.PREndDate = @PREndDate  and PRSQ.PaidDate is not null
        ORDER by PRDT.PRCo, PRDT.PRGroup, PRDT.PREndDate, PRDT.Employee, PRDT.PaySeq, PRDT.EDLType, PRDT.EDLCode", new Dictionary<string, object>{
                        {"@PRCo", input.PRCo },
                        {"@PRGroup", input.PRGroup },
                        {"@PREndDate", input.PREndDate }}),
                    Match = (p,c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) 
                        && JToken.DeepEquals(p["PRGroup"], c["PRGroup"])
                        && JToken.DeepEquals(p["PREndDate"], c["PREndDate"])
                        && JToken.DeepEquals(p["Employee"], c["Employee"])
                        && JToken.DeepEquals(p["PaySeq"], c["PaySeq"]),
                    ChildPropertiesToRemove = new List<string> {"PRCo", "PRGroup", "PREndDate", "Employee", "PaySeq"}
                }, new ChildForJoin
                {    
                    ParentPropertyNameToCreate = "DirectDeposits",
                    Child = conn.QueryForJObjectWithCustomFields(@"
        SELECT * 
        FROM PRDS WITH (NOLOCK) 
        WHERE PRCo = @PRCo AND PRGroup = @PRGroup AND PREndDate = @PREndDate
        ORDER by PRCo, PRGroup, PREndDate, Employee, PaySeq, DistSeq", new Dictionary<string, object>{
                    {"@PRCo", input.PRCo },
                    {"@PRGroup", input.PRGroup },
                    {"@PREndDate", input.PREndDate }}),
                    Match = (p,c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) 
                        && JToken.DeepEquals(p["PRGroup"], c["PRGroup"])
                        && JToken.DeepEquals(p["PREndDate"], c["PREndDate"])
                        && JToken.DeepEquals(p["Employee"], c["Employee"])
                        && JToken.DeepEquals(p["PaySeq"], c["PaySeq"]),
                    ChildPropertiesToRemove = new List<string> {"PRCo", "PRGroup", "PREndDate", "Employee", "PaySeq"}
                });
                // Yielding inside the using block keeps the connection open until the caller
                // finishes enumerating.
                foreach(var j in records)
                    yield return j;
            }
        }

        /// <summary>
        /// Returns the cached key IDs whose PRCo, PRGroup and PREndDate equal the input's, so they
        /// can be compared with the freshly read records.
        /// </summary>
        public async Task<IEnumerable<int>> GetCacheRecordsAsync(Input filterInput)
        {
            #region Setup filters
            List<ExplorerFilter> explorerFilters = new List<ExplorerFilter>()
            {
                new ExplorerFilter
                {
                    PropertyName = "PRCo",
                    Operator = "Equal",
                    Value = filterInput.PRCo
                },
                new ExplorerFilter
                {
                    PropertyName = "PRGroup",
                    Operator = "Equal",
                    Value = filterInput.PRGroup
                },
                new ExplorerFilter
                {
                    PropertyName = "PREndDate",
                    Operator = "Equal",
                    Value = filterInput.PREndDate
                }
            };
            #endregion

            // Uses the factory's client registered under the name "AppNetwork".
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            // Resolves the numeric project data object id for the pay sequences path before the
            // cache query can be made.
            int projectDataObjectId = await httpClient.GetProjectDataObjectId("vista/pr/2/pay_sequences");

            // The lookup is scoped to the organization id of the current context.
            return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), projectDataObjectId, explorerFilters);
        }
    }
}
