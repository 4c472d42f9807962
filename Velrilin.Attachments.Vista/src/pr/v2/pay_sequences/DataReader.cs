/*
 * Reads paid payroll pay sequences from the database and shapes each into a JSON object holding
 * its year-to-date totals, earnings/deductions/liability detail and direct deposit lines. Callers
 * choose either one sequence key (GetByKey) or a whole pay period (GetObjects with an Input). Both
 * open one connection, run four queries whose filters match and that share one parameter
 * dictionary, then hand the results to the base class join, which nests child rows under the
 * parent whose five key fields match. GetCacheRecordsAsync instead asks the App Network cache for
 * the key IDs it holds for a pay period.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// These collaborators are used by GetCacheRecordsAsync to reach the App Network cache.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrganizationContext _organizationContext;
        private readonly DataReaderConfig _config;


        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger,
            DataReaderConfig config, IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _config = config;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// A child row belongs to a parent when company, group, end date, employee and pay sequence
        /// are all deep-equal as JSON tokens.
        /// </summary>
        private Func<JObject, JObject, bool> MatchFunction =>
           (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) &&
                         JToken.DeepEquals(p["PRGroup"], c["PRGroup"]) &&
                         JToken.DeepEquals(p["PREndDate"], c["PREndDate"]) &&
                         JToken.DeepEquals(p["Employee"], c["Employee"]) &&
                         JToken.DeepEquals(p["PaySeq"], c["PaySeq"]);

        /// <summary>
        /// The same five key columns are listed for removal from each nested child, since the
        /// parent already carries them; a new list is built on every access.
        /// </summary>
        private List<string> ChildPropsToRemove => new List<string>() { "PRCo", "PRGroup", "PREndDate", "Employee", "PaySeq" };

        /// <summary>
        /// Returns no rows, so the base class read path yields nothing for this object; rows here
        /// come from GetByKey and GetObjects instead.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            return new List<JObject>();
        }

        /// <summary>
        /// Builds one condition per natural key property plus a parameter dictionary that all four
        /// queries reuse. The filter list is rebuilt before each query because each query method
        /// appends to the list it receives, and the YTD and detail queries need a PRSQ or PRDT
        /// prefix. As an iterator, nothing runs until enumeration starts, and the connection stays
        /// open until enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetByKey(PaySequencesKey key)
        {

            Dictionary<string, object> naturalKeyProperties = key.GetNaturalKeyProperties();
            var whereFilter = naturalKeyProperties.Select(kvp => $"{kvp.Key} = @{kvp.Key}").ToList();
            // Example: a key property PRCo with value 1 gives the condition "PRCo = @PRCo" and the
            // parameter "@PRCo" mapped to 1.
            var parameters = naturalKeyProperties.ToDictionary(kvp => "@" + kvp.Key, kvp => kvp.Value);
            using (var conn = GetOpenConnection())
            {

                var sequences = GetPaySequences(conn, whereFilter, parameters);

                naturalKeyProperties = key.GetNaturalKeyProperties();
                whereFilter = naturalKeyProperties.Select(kvp => $"PRSQ.{kvp.Key} = @{kvp.Key}").ToList();
                var ytdTotals = GetYTDTotals(conn, whereFilter, parameters);

                naturalKeyProperties = key.GetNaturalKeyProperties();
                whereFilter = naturalKeyProperties.Select(kvp => $"PRDT.{kvp.Key} = @{kvp.Key}").ToList();
                var earningsDeductions = GetEarningsDeductionsLiabilities(conn, whereFilter, parameters);

                naturalKeyProperties = key.GetNaturalKeyProperties();
                whereFilter = naturalKeyProperties.Select(kvp => $"{kvp.Key} = @{kvp.Key}").ToList();
                var directDeposits = GetDirectDeposits(conn, whereFilter, parameters);

                var joined = GetObjects(conn, sequences, ytdTotals, earningsDeductions, directDeposits);

                foreach (var obj in joined)
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Loads every paid sequence of one pay period, identified by company, group and end date,
        /// following the same four-query-then-join pattern as GetByKey.
        /// </summary>
        public IEnumerable<JObject> GetObjects(refresh_pay_period.Input input)
        {
            using (var conn = GetOpenConnection())
            {
                var whereFilter = new List<string>() { "PRCo = @PRCo", "PRGroup = @PRGroup", "PREndDate = @PREndDate" };
                var parameters = new Dictionary<string, object>() { { "@PRCo", input.PRCo }, { "@PRGroup", input.PRGroup }, { "@PREndDate", input.PREndDate } };

                var sequences = GetPaySequences(conn, whereFilter, parameters);

                whereFilter = new List<string>() { "PRSQ.PRCo = @PRCo", "PRSQ.PRGroup = @PRGroup", "PRSQ.PREndDate = @PREndDate" };
                var ytdTotals = GetYTDTotals(conn, whereFilter, parameters);

                whereFilter = new List<string>() { "PRDT.PRCo = @PRCo", "PRDT.PRGroup = @PRGroup", "PRDT.PREndDate = @PREndDate" };
                var earningsDeductions = GetEarningsDeductionsLiabilities(conn, whereFilter, parameters);

                whereFilter = new List<string>() { "PRCo = @PRCo", "PRGroup = @PRGroup", "PREndDate = @PREndDate" };
                var directDeposits = GetDirectDeposits(conn, whereFilter, parameters);

                var joined = GetObjects(conn, sequences, ytdTotals, earningsDeductions, directDeposits);

                foreach (var obj in joined)
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Nests the three child sets under their parent sequences as YTDTotals,
        /// EarningsDeductionsLiabilities and DirectDeposits, matching with MatchFunction.
        /// </summary>
        public IEnumerable<JObject> GetObjects(
            SqlConnection conn,
            IEnumerable<JObject> sequences,
            IEnumerable<JObject> ytdTotals,
            IEnumerable<JObject> earningsDeductions,
            IEnumerable<JObject> directDeposits)
        {
            var joined = JoinParentAndChildren(sequences,
               new ChildForJoin()
               {
                   ParentPropertyNameToCreate = "YTDTotals",
                   Child = ytdTotals,

                   Match = MatchFunction,
                   ChildPropertiesToRemove = ChildPropsToRemove
               },
               new ChildForJoin()
               {
                   ParentPropertyNameToCreate = "EarningsDeductionsLiabilities",
                   Child = earningsDeductions,
                   Match = MatchFunction,
                   ChildPropertiesToRemove = ChildPropsToRemove
               },
               new ChildForJoin()
               {
                   ParentPropertyNameToCreate = "DirectDeposits",
                   Child = directDeposits,
                   Match = MatchFunction,
                   ChildPropertiesToRemove = ChildPropsToRemove
               });

            return joined;
        }

        /// <summary>
        /// Three Equal filters on company, group and end date, the data object ID resolved for
        /// "vista/pr/2/pay_sequences" through the named "AppNetwork" HTTP client, and the current
        /// organization ID go to the explorer client, which returns integer key IDs of matching
        /// cached records.
        /// </summary>
        public async Task<IEnumerable<int>> GetCacheRecordsAsync(Input filterInput)
        {
            var explorerFilters = new List<ExplorerFilter>()
            {
                new ExplorerFilter() { PropertyName = "PRCo", Operator = "Equal", Value = filterInput.PRCo },
                new ExplorerFilter() { PropertyName = "PRGroup", Operator = "Equal", Value = filterInput.PRGroup },
                new ExplorerFilter() { PropertyName = "PREndDate", Operator = "Equal", Value = filterInput.PREndDate },
            };

            var httpClient = _httpClientFactory.CreateClient("AppNetwork");
            var dataObjectId = await httpClient.GetProjectDataObjectId("vista/pr/2/pay_sequences");

            return await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), dataObjectId, explorerFilters);
        }

        IEnumerable<JObject> GetPaySequences(SqlConnection conn, List<string> whereFilter, Dictionary<string, object> parameters)
        {
            // Appends to the caller's list, so each call needs a fresh list. The YTD and detail
            // queries add the same paid-date condition.
            whereFilter.Add("PRSQ.PaidDate is not null");
            var filter = string.Join(" AND ", whereFilter);
            var paySequences = conn.QueryForJObjectWithCustomFields($@"
                SELECT * 
                FROM PRSQ WITH (NOLOCK) 
                WHERE {filter}
                ORDER by PRCo, PRGroup, PREndDate, Employee, PaySeq", parameters);

            return paySequences;
        }

        IEnumerable<JObject> GetYTDTotals(SqlConnection conn, List<string> whereFilter, Dictionary<string, object> parameters)
        {
            // The schema of the first table the connection reports qualifies vf_rptPRGetYTDAmount
            // in the query below.
            object schema = conn.GetSchema("Tables").AsEnumerable().First()["TABLE_SCHEMA"];

            // Incoming conditions carry the PRSQ prefix because the outer PRSQ and the applied
            // PRDT set share column names.
            whereFilter.Add("PRSQ.PaidDate is not null");
            var filter = string.Join(" AND ", whereFilter);
            // The year ends in month 6 when the company's default country is AU, otherwise in
            // month 12. Example: end date in month 8 of year Y with year-end 6 gives year Y+1, end
            // month 6 of Y+1 and start month 7 of Y. For each outer PRSQ row, the CROSS APPLY
            // ranks that employee's detail per EDL type and code, newest end date and sequence
            // first. It considers paid sequences no later than the current one whose paid month
            // falls on or after the start month, and keeps rank 1. Rows carry the outer end date
            // and sequence, so they match their parent.
            var ytdTotals = conn.QueryForJObjectWithCustomFields($@"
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

SELECT PRDT.PRCo, PRDT.PRGroup, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode, PRSQ.PREndDate, PRSQ.PaySeq, {schema}.vf_rptPRGetYTDAmount(PRDT.PRCo, PRDT.Employee, PRDT.EDLType, PRDT.EDLCode, PRSQ.PREndDate, PRSQ.PaySeq, PRSQ.PaidMth) as YTDTotal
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
WHERE {filter}
ORDER by PRDT.PRCo, PRDT.PRGroup, PRSQ.PREndDate, PRDT.Employee, PRSQ.PaySeq, PRDT.EDLType, PRDT.EDLCode", parameters);

            return ytdTotals;
        }

        IEnumerable<JObject> GetEarningsDeductionsLiabilities(SqlConnection conn, List<string> whereFilter, Dictionary<string, object> parameters)
        {
            // Joins PRDT to its PRSQ sequence so the paid-date condition applies; conditions carry
            // the PRDT prefix because both tables have the key columns.
            whereFilter.Add("PRSQ.PaidDate is not null");
            var filter = string.Join(" AND ", whereFilter);
            var edls = conn.QueryForJObjectWithCustomFields($@"
        SELECT PRDT.*
        FROM PRDT WITH (NOLOCK)
        inner JOIN PRSQ WITH (NOLOCK)
	        on PRSQ.PRCo = PRDT.PRCo AND PRSQ.PRGroup = PRDT.PRGroup AND PRSQ.PREndDate = PRDT.PREndDate AND PRSQ.Employee = PRDT.Employee AND PRSQ.PaySeq = PRDT.PaySeq
        WHERE {filter}
        ORDER by PRDT.PRCo, PRDT.PRGroup, PRDT.PREndDate, PRDT.Employee, PRDT.PaySeq, PRDT.EDLType, PRDT.EDLCode", parameters);

            return edls;
        }

        /// <summary>
        /// Reads direct deposit distribution lines from PRDS, ordered down to DistSeq; this query
        /// adds no paid-date condition.
        /// </summary>
        IEnumerable<JObject> GetDirectDeposits(SqlConnection conn, List<string> whereFilter, Dictionary<string, object> parameters)
        {
            var filter = string.Join(" AND ", whereFilter);
            var dirDep = conn.QueryForJObjectWithCustomFields($@"
        SELECT * 
        FROM PRDS WITH (NOLOCK) 
        WHERE {filter}
        ORDER by PRCo, PRGroup, PREndDate, Employee, PaySeq, DistSeq", parameters);

            return dirDep;
        }
    }
}
