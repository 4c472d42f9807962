/*
 * Reads job cost rows for a cache refresh and looks up which job cost records are already cached.
 * GetObjects opens one connection and settles the companies to read, either from the input or from
 * the configured default companies. It then runs one aggregate SQL query per company and streams
 * each row as a JObject. The query joins each JCCH row to per-phase totals built from JCCP and the
 * purchase, subcontract and payables tables, with placeholders filled by company and optional job
 * filters. GetKeyIdsOfCachedRecordsAsync turns the same JCCo and Job values into explorer filters
 * and asks the explorer client for matching key IDs under the "vista/jc/2/job_costs" data object.
 */
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs
{
    /// <summary>
    /// Serves fresh rows from the database through GetObjects and the key IDs of already cached
    /// rows through GetKeyIdsOfCachedRecordsAsync, both driven by the same
    /// JcJobCostsRefreshCacheInput filters.
    /// </summary>
    public class JobCostsDataReader : DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// The three fields below are read only by GetKeyIdsOfCachedRecordsAsync; GetObjects works
        /// from SystemConfig and the base connection alone.
        /// </summary>
        private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly PriviNia.Core.IOrganizationContext _organizationContext;

        /// <summary>
        /// The three trailing parameters default to null, so the reader can be built with only
        /// config and logger; in that case GetKeyIdsOfCachedRecordsAsync throws
        /// ApplicationException before any lookup, while GetObjects still works.
        /// </summary>
        public JobCostsDataReader(ViewpointSystemConfig systemConfig, ILogger logger, System.Net.Http.IHttpClientFactory httpClientFactory = null, IAppNetworkExplorerClient appNetworkExplorerClient = null, PriviNia.Core.IOrganizationContext organizationContext = null)
            : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only a JcJobCostsRefreshCacheInput leads to a lookup, and any other input type returns
        /// an empty sequence. The factory check runs before the type test, so a missing factory
        /// throws even for inputs that would have returned empty.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null)
                throw new ApplicationException("Can't create AppNetwork client");
            // A named client is created on each call and is used only to resolve the data object
            // ID for the job costs path.
            var client = _httpClientFactory.CreateClient("AppNetwork");

            List<int> result = new List<int>();
            var explorerFilters = new List<ExplorerFilter>();

            // Filters are added only for values that are present. For JCCo 5 and an empty Job, the
            // list holds a single JCCo Equal 5 filter. With neither value set, an empty filter
            // list is passed on.
            if (input is JcJobCostsRefreshCacheInput refreshCacheInput)
            {
                if (refreshCacheInput.JCCo.HasValue)
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "JCCo", Operator = "Equal", Value = refreshCacheInput.JCCo });
                }
                if (!String.IsNullOrEmpty(refreshCacheInput.Job))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = "Job", Operator = "Equal", Value = refreshCacheInput.Job });
                }

                // Arguments are evaluated left to right, so the organization ID is read before the
                // data object ID is awaited. AddRange copies the returned IDs into result, so the
                // caller receives this List.
                result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(), await client.GetProjectDataObjectId("vista/jc/2/job_costs"), explorerFilters));
                return result;
            }

            return Enumerable.Empty<int>();
        }

        /// <summary>
        /// Each JCCH row appears once, left-joined to JCCP totals grouped by JCCo, Job, PhaseGroup,
        /// Phase and CostType, so a JCCH row with no JCCP rows still appears with every total
        /// COALESCEd to 0. Month-to-date figures match dc.Mth against DATEADD(month,
        /// DATEDIFF(month, 0, getdate()), 0), the first day of the server's current month. With
        /// ActualCost 500, TotalCmtdCost 300 and RemainCmtdCost 100, CommitedInvoiced is 200 and
        /// DirectCost is 300. PercentComplete with ActualCost 250 over CurrEstCost 1000 gives
        /// 25.00, and it is 0 when the estimate sums to 0.
        /// </summary>
        private const string GET_JOB_COSTS_SQL = @"
            SELECT
              oest.[JCCo] JCCo,
              oest.[Job] Job,
              oest.[PhaseGroup] PhaseGroup,
              oest.[Phase] Phase,
              oest.[CostType] CostType,
              oest.[UM] UM,
              oest.[BillFlag] BillFlag,
              oest.[LastProjDate] LastProjDate,
              oest.[ActiveYN] [ActiveYN],
              oest.[ProjNotes] ProjNotes,
              oest.[InterfaceDate] InterfaceDate,
              oest.[Notes] Notes,
              oest.[KeyID] KeyID,
              oest.[OrigHours] OrigHours,
              oest.[OrigUnits] OrigUnits,
              oest.[OrigCost] OrigCost,
              COALESCE(dirCost.TotalCommited, 0) TotalCommited,
              COALESCE(dirCost.RemainingCost, 0) RemainingCost,
              COALESCE(dirCost.RevisedBudgetAmount, 0) RevisedBudgetAmount,
              COALESCE(dirCost.ApprovedBudgetChanges, 0) ApprovedBudgetChanges,
              COALESCE(dirCost.ApprovedBudgetUnitChanges, 0) ApprovedBudgetUnitChanges,
              COALESCE(dirCost.ApprovedCommitmentChanges, 0) ApprovedCommitmentChanges,
              COALESCE(dirCost.JobToDateDollarsPaid, 0) JobToDateDollarsPaid,
              COALESCE(dirCost.MonthToDateCost, 0) MonthToDateCost,
              COALESCE(dirCost.MonthToDateDollarsPaid, 0) MonthToDateDollarsPaid,
              COALESCE(dirCost.MonthToDateUnits, 0) MonthToDateUnits,
              COALESCE(dirCost.OriginalCommitment, 0) OriginalCommitment,
              COALESCE(dirCost.PercentComplete, 0) PercentComplete,
              COALESCE(dirCost.CommitedInvoiced, 0) CommitedInvoiced,
              COALESCE(dirCost.DirectCost, 0) DirectCost,
              COALESCE(dirCost.JobToDateCost, 0) JobToDateCost,
              COALESCE(dirCost.ProjCost, 0) ProjCost
            FROM
              [JCCH] oest WITH (NOLOCK)
              LEFT OUTER JOIN (
                SELECT
                  SUM(dc.ActualCost) - SUM(dc.TotalCmtdCost - dc.RemainCmtdCost) AS DirectCost,
                  SUM(dc.TotalCmtdCost - dc.RemainCmtdCost) AS CommitedInvoiced,
                  SUM(dc.ActualCost) JobToDateCost,
                  SUM(dc.TotalCmtdCost) AS TotalCommited,
                  SUM(dc.RemainCmtdCost) AS RemainingCost,
                  SUM(CurrEstCost) AS RevisedBudgetAmount,
                  SUM(CurrEstCost) - SUM(OrigEstCost) AS ApprovedBudgetChanges,
                  SUM(CurrEstUnits) - SUM(OrigEstUnits) AS ApprovedBudgetUnitChanges,
                  SUM(dc.ProjCost) AS ProjCost,
                  ISNULL(
                    MAX(Approved_PO_Commitment_Changes.App_Comm_Changes),
                    0
                  ) + ISNULL(
                    MAX(Approved_SL_Commitment_Changes.App_Comm_Changes),
                    0
                  ) AS ApprovedCommitmentChanges,
                  ISNULL(SUM(ActualCost) - ISNULL(MAX(Unpaid.Unpaid), 0), 0) AS JobToDateDollarsPaid,
                  ISNULL(
                    SUM(
                      CASE
                        WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualCost
                      END
                    ),
                    0
                  ) AS MonthToDateCost,
                  ISNULL(
                    SUM(
                      CASE
                        WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualCost - ISNULL(UnpaidVELTEVEX.UnpaidVELTEVEX, 0)
                      END
                    ),
                    0
                  ) AS MonthToDateDollarsPaid,
                  ISNULL(
                    SUM(
                      CASE
                        WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualUnits
                      END
                    ),
                    0
                  ) AS MonthToDateUnits,
                  ISNULL(
                    MAX(
                      Approved_PO_Commitment_Changes.Original_Commitment
                    ),
                    0
                  ) + ISNULL(
                    MAX(
                      Approved_SL_Commitment_Changes.Original_Commitment
                    ),
                    0
                  ) AS OriginalCommitment,
                  CAST(
                    ROUND(
                      CASE
                        WHEN SUM(CurrEstCost) <> 0 THEN (SUM(ActualCost) / SUM(CurrEstCost)) * 100
                        ELSE 0
                      END,
                      2
                    ) AS numeric(36, 2)
                  ) AS PercentComplete,
                  dc.Phase,
                  dc.PhaseGroup,
                  dc.CostType,
                  dc.JCCo,
                  dc.Job
                FROM
                  JCCP dc WITH (NOLOCK)
                  Inner Join (
                    select
                      GLCo,
                      DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AS CurrentMth
                    from
                      GLCO
                  ) AS Mth On Mth.GLCo = dc.JCCo
                  LEFT JOIN (
                    SELECT
                      POIT.POCo,
                      POIT.Job,
                      POIT.PhaseGroup,
                      POIT.Phase,
                      POIT.JCCType,
                      ISNULL(Sum(POIT.OrigCost), 0) AS Original_Commitment,
                      ISNULL(SUM(Subcontract_Changes.App_Comm_Changes), 0) AS App_Comm_Changes
                    FROM
                      POIT WITH (NOLOCK)
                      LEFT JOIN(
                        SELECT
                          POCo,
                          PO,
                          POItem,
                          SUM(ChgTotCost) AS App_Comm_Changes
                        FROM
                          POCD WITH (NOLOCK)
                        GROUP by
                          POCo,
                          PO,
                          POItem
                      ) AS Subcontract_Changes ON Subcontract_Changes.POCo = POIT.POCo
                      AND Subcontract_Changes.PO = POIT.PO
                      AND Subcontract_Changes.POItem = POIT.POItem
                    GROUP BY
                      POIT.POCo,
                      POIT.Job,
                      POIT.PhaseGroup,
                      POIT.Phase,
                      POIT.JCCType
                  ) AS Approved_PO_Commitment_Changes ON Approved_PO_Commitment_Changes.POCo = dc.JCCo
                  AND Approved_PO_Commitment_Changes.Job = dc.Job
                  AND Approved_PO_Commitment_Changes.PhaseGroup = dc.PhaseGroup
                  AND Approved_PO_Commitment_Changes.Phase = dc.Phase
                  AND Approved_PO_Commitment_Changes.JCCType = dc.CostType
                  LEFT JOIN (
                    SELECT
                      SLIT.SLCo,
                      SLIT.Job,
                      SLIT.PhaseGroup,
                      SLIT.Phase,
                      SLIT.JCCType,
                      ISNULL(Sum(SLIT.OrigCost), 0) AS Original_Commitment,
                      ISNULL(SUM(Subcontract_Changes.App_Comm_Changes), 0) AS App_Comm_Changes
                    FROM
                      SLIT WITH (NOLOCK)
                      LEFT JOIN(
                        SELECT
                          SLCo,
                          SL,
                          SLItem,
                          SUM(ChangeCurCost) AS App_Comm_Changes
                        FROM
                          SLCD WITH (NOLOCK)
                        GROUP by
                          SLCo,
                          SL,
                          SLItem
                      ) AS Subcontract_Changes ON Subcontract_Changes.SLCo = SLIT.SLCo
                      AND Subcontract_Changes.SL = SLIT.SL
                      AND Subcontract_Changes.SLItem = SLIT.SLItem
                    GROUP BY
                      SLIT.SLCo,
                      SLIT.Job,
                      SLIT.PhaseGroup,
                      SLIT.Phase,
                      SLIT.JCCType
                  ) AS Approved_SL_Commitment_Changes ON Approved_SL_Commitment_Changes.SLCo = dc.JCCo
                  AND Approved_SL_Commitment_Changes.Job = dc.Job
                  AND Approved_SL_Commitment_Changes.PhaseGroup = dc.PhaseGroup
                  AND Approved_SL_Commitment_Changes.Phase = dc.Phase
                  AND Approved_SL_Commitment_Changes.JCCType = dc.CostType
                  LEFT JOIN (
                    SELECT
                      JCJM.JCCo,
                      JCJM.Contract,
                      JCJM.Job,
                      APTL.PhaseGroup,
                      APTL.Phase,
                      APTL.JCCType,
                      Unpaid = SUM(APTD.Amount) - SUM(APTD.GSTtaxAmt)
                    FROM
                      JCJM WITH(NOLOCK)
                      JOIN APTL WITH(NOLOCK) ON APTL.JCCo = JCJM.JCCo
                      AND APTL.Job = JCJM.Job
                      JOIN APTD WITH(NOLOCK) ON APTD.APCo = APTL.APCo
                      AND APTD.Mth = APTL.Mth
                      AND APTD.APTrans = APTL.APTrans
                      AND APTL.APLine = APTD.APLine
                    WHERE
                      (
                        (
                          APTD.Mth <= DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                          AND APTD.PaidMth > DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                        )
                        OR (
                          APTD.Mth <= DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                          AND APTD.PaidMth IS NULL
                        )
                      )
                    GROUP BY
                      JCJM.JCCo,
                      JCJM.Contract,
                      JCJM.Job,
                      APTL.PhaseGroup,
                      APTL.Phase,
                      APTL.JCCType
                  ) AS Unpaid ON Unpaid.JCCo = dc.JCCo
                  AND Unpaid.Job = dc.Job
                  AND Unpaid.PhaseGroup = dc.PhaseGroup
                  AND Unpaid.Phase = dc.Phase
                  AND Unpaid.JCCType = dc.CostType
                  LEFT JOIN (
                    SELECT
                      JCJM.JCCo,
                      JCJM.Contract,
                      JCJM.Job,
                      APTL.PhaseGroup,
                      APTL.Phase,
                      APTL.JCCType,
                      UnpaidVELTEVEX = SUM(APTD.Amount) - SUM(APTD.GSTtaxAmt)
                    FROM
                      JCJM WITH(NOLOCK)
                      JOIN APTL WITH(NOLOCK) ON APTL.JCCo = JCJM.JCCo
                      AND APTL.Job = JCJM.Job
                      JOIN APTD WITH(NOLOCK) ON APTD.APCo = APTL.APCo
                      AND APTD.Mth = APTL.Mth
                      AND APTD.APTrans = APTL.APTrans
                      AND APTL.APLine = APTD.APLine
                    WHERE
                      (
                        (
                          APTD.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                          AND APTD.PaidMth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                        )
                        OR (
                          APTD.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0)
                          AND APTD.PaidMth IS NULL
                        )
                      )
                    GROUP BY
                      JCJM.JCCo,
                      JCJM.Contract,
                      JCJM.Job,
                      APTL.PhaseGroup,
                      APTL.Phase,
                      APTL.JCCType
                  ) AS UnpaidVELTEVEX ON UnpaidVELTEVEX.JCCo = dc.JCCo
                  AND UnpaidVELTEVEX.Job = dc.Job
                  AND UnpaidVELTEVEX.PhaseGroup = dc.PhaseGroup
                  AND UnpaidVELTEVEX.Phase = dc.Phase
                  AND UnpaidVELTEVEX.JCCType = dc.CostType
                WHERE
                  dc.JCCo = @JCCo
                  /*JOB*/
                GROUP BY
                  dc.Phase,
                  dc.PhaseGroup,
                  dc.CostType,
                  dc.JCCo,
                  dc.Job
              ) dirCost ON oest.JCCo = dirCost.JCCo
              AND oest.PhaseGroup = dirCost.PhaseGroup
              AND oest.CostType = dirCost.CostType
              AND oest.Job = dirCost.Job
              AND oest.Phase = dirCost.Phase
            /*WHERE*/";
        /// <summary>
        /// Because this is an iterator, nothing runs until enumeration starts. The connection opens
        /// and the company check throws on the first MoveNext rather than on the call, and the
        /// connection stays open until enumeration ends or the enumerator is disposed. Inputs of
        /// any other type yield no rows.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            // DefaultCompanies serves two roles: it is the full list used when no JCCo is given,
            // and the allow list that a given JCCo must belong to.
            var companies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            using (var connection = GetOpenConnection())
            {
                if (input is JcJobCostsRefreshCacheInput refreshCacheInput)
                {
                    List<int> jcCos = new List<int>();
                    // No JCCo means every default company, so defaults 1 and 5 give two queries in
                    // that order. A JCCo outside the defaults raises BusinessException before any
                    // query runs.
                    if (!refreshCacheInput.JCCo.HasValue)
                        jcCos.AddRange(companies);
                    else
                    {
                        if (!companies.Contains(refreshCacheInput.JCCo.Value))
                            throw new BusinessException(String.Format("JCCo ({0}) must be in System Configuration 'Default Companies'.", refreshCacheInput.JCCo));
                        jcCos.Add(refreshCacheInput.JCCo.Value);
                    }

                    foreach (var jcCo in jcCos)
                    {
                        // The company filter is applied twice: here on the outer JCCH rows, and as
                        // dc.JCCo = @JCCo inside the totals subquery, both bound to the same
                        // parameter.
                        var whereClause = @"WHERE oest.JCCo = @JCCo";
                        var jobFilter = "";

                        // A new dictionary per company means @Job is added once per query, so Add
                        // never meets a duplicate key across loop passes.
                        Dictionary<string, object> parameters = new Dictionary<string, object>() { { "@JCCo", jcCo } };
                        if (!String.IsNullOrEmpty(refreshCacheInput.Job))
                        {
                            // LTRIM on both sides ignores leading spaces, so Job "  1001" matches
                            // a stored " 1001"; trailing spaces fall to SQL Server's padded string
                            // comparison.
                            whereClause += @" AND LTRIM(oest.Job) = LTRIM(@Job) ";
                            // This restricts the grouped JCCP totals to the same job. The joined
                            // result is unchanged by it, because dirCost.Job must equal oest.Job,
                            // which already passes the outer job filter.
                            jobFilter = @"AND LTRIM(dc.Job) = LTRIM(@Job)";
                            parameters.Add("@Job", refreshCacheInput.Job);
                        }

                        foreach (var item in connection.QueryForJObjectWithCustomFields(GET_JOB_COSTS_SQL.Replace("/*WHERE*/", whereClause).Replace("/*JOB*/", jobFilter), parameters))
                        {
                            // Each company's rows are yielded in full before the next company's
                            // query starts, so a consumer that stops early never runs the later
                            // queries.
                            yield return item;
                        }
                    }
                }
            }
        }
    }
}
