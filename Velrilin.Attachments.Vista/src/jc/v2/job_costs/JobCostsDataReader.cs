/*
 * Reads job cost lines from the Vista database and returns them as JObjects, one company at a
 * time. Each bJCCH header row is joined to totals for its job, phase and cost type, built from
 * bJCCP, PO, subcontract and AP tables. A second method asks the AppNetwork explorer for the
 * KeyIDs already cached under the 'vista/jc/2/job_costs' data object. Both methods act only on a
 * JcJobCostsRefreshCacheInput, whose optional JCCo and Job narrow the result. GetObjects fills the
 * two placeholder comments in the SQL text with its filters and binds company and job as
 * parameters.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.SqlClient;
using TrackChange.Backend.Shared.KendoUI;
using System.Net.Http;
using PriviNia.Core;
using Velrilin.Attachments.Vista.v1.vendor;
using Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Gnet.Optional;
using System.Linq;
using static Velrilin.Attachments.Vista.DapperUtilities;
using GnetLogger;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs
{
    /// <summary>
    /// Refresh-cache reader for job costs: GetObjects supplies the current rows from the database
    /// and GetKeyIdsOfCachedRecordsAsync supplies the KeyIDs the cache already holds for the same
    /// filters.
    /// </summary>
    public class JobCostsDataReader: Velrilin.Attachments.Vista.CacheWriter.DataReaderBase, Velrilin.Attachments.Vista.shared.refresh_cache.IRefreshCacheDataReader
    {
        /// <summary>
        /// Stays null when the constructor is given no factory, and GetKeyIdsOfCachedRecordsAsync
        /// then throws before doing any work.
        /// </summary>
        readonly IHttpClientFactory _httpClientFactory = null;
        /// <summary>
        /// Used only by GetKeyIdsOfCachedRecordsAsync; unlike the HTTP client factory it is not
        /// checked for null before use.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        /// <summary>
        /// Supplies the organization id sent with the cached KeyID lookup; GetObjects does not use
        /// it.
        /// </summary>
        private readonly IOrganizationContext _organizationContext;
        /// <summary>
        /// Get the job costs for the Job and Phases in the requested company.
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
              [bJCCH] oest WITH (NOLOCK)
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
                  bJCCP dc WITH (NOLOCK)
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
                  /*JOBFILTER*/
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
        /// The three trailing dependencies are optional, so a reader built only to call GetObjects
        /// needs just the system config and logger; GetKeyIdsOfCachedRecordsAsync needs all of
        /// them.
        /// </summary>
        public JobCostsDataReader(ViewpointSystemConfig systemConfig, ILogger logger, IHttpClientFactory httpClientFactory = null,
            IAppNetworkExplorerClient appNetworkExplorerClient = null, IOrganizationContext organizationContext = null): base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Builds explorer filters from the input and returns the KeyIDs of matching cached
        /// records; for a job-costs input with neither JCCo nor Job it sends an empty filter list.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // The guard runs before the input type is checked, so a missing factory throws even
            // for inputs that would otherwise yield an empty result.
            if (_httpClientFactory == null)
                throw new ApplicationException("Can't create AppNetwork client");

            // The factory must have a named client registered as "AppNetwork"; it is used here
            // only to resolve the data object id.
            var client = _httpClientFactory.CreateClient("AppNetwork");            
            var result = new List<int>();
            var explorerFilters = new List<ExplorerFilter>();
            // Any other IRefreshCacheInput type falls through to the empty result without calling
            // AppNetwork.
            if (input is JcJobCostsRefreshCacheInput inputRequest)
            {
                // A null JCCo adds no company filter, so KeyIDs from every company in the cache
                // come back, whereas GetObjects falls back to the default companies list.
                if (inputRequest.JCCo != null)
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "JCCo", Operator = "Equal", Value = inputRequest.JCCo });

                // Unlike GetObjects, this filter compares Job as given, with no trimming of
                // leading spaces.
                if (!string.IsNullOrEmpty(inputRequest.Job))
                    explorerFilters.Add(new ExplorerFilter() { PropertyName = "Job", Operator = "Equal", Value = inputRequest.Job });

                // The data object id is awaited first and is resolved from the same path the
                // handler uses as its cache endpoint, so the KeyIDs belong to the object this
                // reader fills.
                result.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(
                    _organizationContext.GetOrganizationId(), 
                    await client.GetProjectDataObjectId("vista/jc/2/job_costs"), 
                    explorerFilters));
                // The result list is returned only on this branch; the copy into a List means
                // callers get a materialized collection rather than the client's enumerable.
                return result;
            }
            return Enumerable.Empty<int>();
        }

        /// <summary>
        /// This is an iterator, so nothing, not even the company check or opening the connection,
        /// runs until the caller starts enumerating. The connection stays open until enumeration
        /// ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {

            // The default companies bound what this method may query: a null JCCo means all of
            // them, and an explicit JCCo outside the list is rejected.
            var defaultCompanies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;
            // Because of yield return, disposal of this connection waits for the caller to finish
            // or dispose the enumeration, so a partly read sequence holds the connection until
            // disposed.
            using (var connection = GetOpenConnection())
            {

                // Inputs of another type produce an empty sequence, though the connection has
                // already been opened.
                if (input is JcJobCostsRefreshCacheInput inputRequest)
                {

                    var jccos = new List<int>();
                    // Example: with default companies 1 and 5 and no JCCo, the loop below runs the
                    // query twice, first for company 1, then for company 5.
                    if (inputRequest.JCCo == null)
                    {
                        jccos.AddRange(defaultCompanies);
                    }
                    else
                    {
                        // The BusinessException surfaces on the caller's first MoveNext, not when
                        // GetObjects is called.
                        if (!defaultCompanies.Contains(inputRequest.JCCo.Value))
                            throw new BusinessException($"JCCo ({inputRequest.JCCo}) must be in System Configuration 'Default Companies'.");
                        jccos.Add(inputRequest.JCCo.Value);
                    }

                    // The query runs once per company, and its rows are streamed out before the
                    // next company's query starts.
                    foreach (int _jcco in jccos)
                    {

                        // The outer filter keeps only header rows of this company. Header rows
                        // without cost detail still appear, with every total set to 0 by the
                        // COALESCE calls in the query.
                        var whereClause = "WHERE oest.JCCo = @JCCo";
                        var jobFilter = "";
                        var parameters = new Dictionary<string, object>
                        {
                            { "@JCCo", _jcco }
                        };
                        // The job filter goes into both the outer WHERE and the inner aggregate.
                        // The inner one restricts the bJCCP totals to that job instead of
                        // totalling the whole company only to discard most rows in the join.
                        if (!string.IsNullOrEmpty(inputRequest.Job))
                        {
                            // LTRIM on both sides makes a value such as "  1001" match a stored
                            // "1001".
                            whereClause = whereClause + " AND LTRIM(oest.Job) = LTRIM(@Job) ";
                            parameters.Add("@Job", inputRequest.Job);
                            jobFilter = "AND LTRIM(dc.Job) = LTRIM(@Job)";
                        }

                        // Only the two marker comments are replaced; values travel as parameters.
                        // In the aggregate, CommitedInvoiced is TotalCmtdCost minus RemainCmtdCost
                        // and DirectCost is ActualCost minus that. Example: ActualCost 1000,
                        // TotalCmtd 600, Remain 200 gives CommitedInvoiced 400 and DirectCost 600.
                        // PercentComplete is ActualCost over CurrEstCost times 100, rounded to 2
                        // places, so 250 over 1000 is 25.00, and a zero estimate gives 0. The
                        // month-to-date figures count only bJCCP rows whose Mth is the first day
                        // of the current month.
                        var result = connection.QueryForJObjectWithCustomFields(
                                        GET_JOB_COSTS_SQL.Replace("/*WHERE*/", whereClause).Replace("/*JOBFILTER*/", jobFilter), parameters
                                );
                        // Yielding each row as it is read keeps only the current company's result
                        // in play, rather than collecting all companies first.
                        foreach (var item in result)
                        {
                            yield return item;
                        }
                    }
                }
            }
        }
    }
}
