/*
 * Runs two read-only Dapper queries against the Vista job cost tables and maps their columns onto
 * the nested result classes by alias name. GetNextJobCodeAsync finds the highest number already
 * used in the '#' placeholders of a job code pattern, returns it plus one, and reports how many
 * codes matched. GetJobCosts returns one row per cost header of a single company and job. Each row
 * carries committed, paid, budget and month-to-date figures aggregated from cost period, purchase
 * order, subcontract and payables detail. Both methods take their connection from the caller, and
 * neither disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Vista.jc.v2.jobs._DataAccess
{
    public class JobDataAccess
    {
        /// <summary>
        /// Row shape of GET_NEXT_JOB_SQL. Found is the number of job codes that match the pattern
        /// with a numeric placeholder span. Next is the highest such number plus one, or 1 when
        /// nothing matches.
        /// </summary>
        public class GetNextJobCodeResult
        {
            public int Found { get; set; }
            public int Next { get; set; }
        }

        /// <summary>
        /// One row of GET_JOB_COSTS_SQL. Dapper fills each property from the column alias of the
        /// same name, so renaming either side leaves the property at its default without an error.
        /// Keys, codes and the Active flag are ints, while dates and every money, unit and percent
        /// figure are declared as strings.
        /// </summary>
        public class GetJobCostsResult
        {
            public Int32 Company { get; set; }
            public string JobCode { get; set; }
            public Int32 PhaseGroup { get; set; }
            public string PhaseCode { get; set; }
            public Int32 CostTypeCode { get; set; }
            public string UnitOfMeasureAbbrv { get; set; }
            public string BillFlag { get; set; }
            public string LastProjectionDate { get; set; }
            /// <summary>
            /// 1 when the header's ActiveYN is 'Y'; 0 for any other value, including NULL.
            /// </summary>
            public Int32 Active { get; set; }
            public string ProjectionNotes { get; set; }
            public string InterfaceDate { get; set; }
            public string Notes { get; set; }
            public Int32 KeyId { get; set; }
            public string OrigHours { get; set; }
            public string OrigUnits { get; set; }
            public string OrigCost { get; set; }
            /// <summary>
            /// This figure and those that follow come from the dirCost aggregate. They are 0 when
            /// the header has no cost period rows.
            /// </summary>
            public string TotalCommitment { get; set; }
            public string RemainingCommittedCost { get; set; }
            public string RevisedBudgetAmount { get; set; }
            /// <summary>
            /// Sum of current estimated cost minus sum of original estimated cost. The unit variant
            /// below does the same with estimated units.
            /// </summary>
            public string ApprovedBudgetChanges { get; set; }
            public string ApprovedBudgetUnitChanges { get; set; }
            /// <summary>
            /// Approved purchase order changes (POCD.ChgTotCost) plus approved subcontract changes
            /// (SLCD.ChangeCurCost), each grouped to job, phase and cost type. Each is taken with
            /// MAX because the joined value repeats on every period row of the group. A SUM would
            /// multiply it by the number of months.
            /// </summary>
            public string ApprovedCommitmentChanges { get; set; }
            /// <summary>
            /// Job-to-date actual cost minus Unpaid. Unpaid is the payables detail amount less GST
            /// tax for lines posted in or before the current month that are either not paid or paid
            /// after the current month.
            /// </summary>
            public string JobToDateDollarsPaid { get; set; }
            /// <summary>
            /// The current month is the first day of the month of the database server's getdate().
            /// Only period rows whose Mth equals it feed the month-to-date figures.
            /// </summary>
            public string MonthToDateCost { get; set; }
            /// <summary>
            /// Current-month actual cost minus UnpaidVELTEVEX. UnpaidVELTEVEX is the payables
            /// amount less GST for current-month lines that were paid in that month or have no paid
            /// month.
            /// </summary>
            public string MonthToDateDollarsPaid { get; set; }
            public string MonthToDateUnits { get; set; }
            /// <summary>
            /// Original cost of purchase order items plus original cost of subcontract items for
            /// the same job, phase and cost type, each also taken with MAX.
            /// </summary>
            public string OriginalCommitment { get; set; }
            /// <summary>
            /// Actual cost as a percentage of current estimate, rounded to two places, and 0 when
            /// the estimate sums to zero.
            /// </summary>
            public string PercentComplete { get; set; }
            public string CommitmentInvoiced { get; set; }
            public string DirectCost { get; set; }
            public string JobToDateCost { get; set; }
            public Int32 CostTypeKeyId { get; set; }
            public Int32 JobKeyId { get; set; }
            public Int32 JobPhaseKeyI { get; set; }
        }

        const string GET_NEXT_JOB_SQL = @"
            SELECT 
              COUNT(*) as Found, 
              COALESCE(
                MAX(
	              CAST(
		            SUBSTRING(
			            j.Job, 
			            CHARINDEX('#', @jobFilter, 0), 
			            (1 + LEN(@jobFilter) - CHARINDEX('#', REVERSE(@jobFilter))) - CHARINDEX('#', @jobFilter, 0) + 1
		            ) as INT
	              )
	            ), 
	            0
              ) + 1 as Next
              FROM JCJM j
              WHERE 
                JCCo = @jcco
                AND Job like REPLACE(@jobFilter, '#', '[0-9]')
	            AND 
	              isnumeric(
	                SUBSTRING(
			            j.Job, 
			            CHARINDEX('#', @jobFilter, 0), 
			            (1 + LEN(@jobFilter) - CHARINDEX('#', REVERSE(@jobFilter))) - CHARINDEX('#', @jobFilter, 0) + 1
		            )
                  ) = 1";

        const string GET_JOB_COSTS_SQL = @"
            SELECT
              oest.[JCCo] Company,
              oest.[Job] JobCode,
              oest.[PhaseGroup] PhaseGroup,
              oest.[Phase] PhaseCode,
              oest.[CostType] CostTypeCode,
              oest.[UM] UnitOfMeasureAbbrv,
              oest.[BillFlag] BillFlag,
              oest.[LastProjDate] LastProjectionDate,
              CASE
                oest.[ActiveYN]
                WHEN 'Y' THEN 1
                ELSE 0
              END Active,
              oest.[ProjNotes] ProjectionNotes,
              oest.[InterfaceDate] InterfaceDate,
              oest.[Notes] Notes,
              oest.[KeyID] KeyId,
              oest.[OrigHours] OrigHours,
              oest.[OrigUnits] OrigUnits,
              oest.[OrigCost] OrigCost,
              COALESCE(dirCost.TotalCommited, 0) TotalCommitment,
              COALESCE(dirCost.RemainingCost, 0) RemainingCommittedCost,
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
              COALESCE(dirCost.CommitedInvoiced, 0) CommitmentInvoiced,
              COALESCE(dirCost.DirectCost, 0) DirectCost,
              COALESCE(dirCost.JobToDateCost, 0) JobToDateCost,
              ct.KeyID CostTypeKeyId,
              j.KeyID JobKeyId,
              jp.KeyID JobPhaseKeyI
            FROM
              [bJCCH] oest WITH (NOLOCK)
              INNER JOIN bJCCT ct WITH (NOLOCK) ON ct.PhaseGroup = oest.PhaseGroup
              AND ct.CostType = oest.CostType
              INNER JOIN bJCJM j WITH (NOLOCK) ON j.JCCo = oest.JCCo
              AND j.Job = oest.Job
              AND j.JobStatus != 0
              INNER JOIN bJCJP jp WITH (NOLOCK) ON oest.JCCo = jp.JCCo
              AND oest.Job = jp.Job
              AND oest.PhaseGroup = jp.PhaseGroup
              AND oest.Phase = jp.Phase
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
                  AND dc.Job = @Job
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
            WHERE
              oest.JCCo = @JCCo
              AND oest.Job = @Job";

        /// <summary>
        /// Returns the single aggregate row for company jcco and pattern jobFilter. With no '#' in
        /// the filter, the LIKE becomes an exact match and the whole code is the numeric span. The
        /// isnumeric filter drops rows whose span is not numeric before the maximum is taken. A
        /// span whose value exceeds the INT range makes the cast fail the query with a SQL
        /// exception.
        /// </summary>
        public static async Task<GetNextJobCodeResult> GetNextJobCodeAsync(int jcco, string jobFilter, IDbConnection con)
        {
            // QuerySingleOrDefaultAsync yields null for zero rows and throws if more than one row
            // comes back.
            var res = await con.QuerySingleOrDefaultAsync<GetNextJobCodeResult>(
                GET_NEXT_JOB_SQL,
                new { jcco, jobFilter }
            );

            return res;
        }

        /// <summary>
        /// Returns every qualifying cost header row for the company and job, or an empty sequence
        /// when none qualify; a null job matches no rows. Period rows only count toward the
        /// aggregates when GLCO has a row whose GLCo equals the job's company, because dirCost
        /// inner-joins on it.
        /// </summary>
        public static async Task<IEnumerable<GetJobCostsResult>> GetJobCosts(
            Int32 jcco,
            string job,
            SqlConnection conn
        )
        {
            // Dapper buffers rows by default, so the sequence is complete before the caller
            // disposes the connection.
            return await conn.QueryAsync<GetJobCostsResult>(GET_JOB_COSTS_SQL, new { jcco, job });
        }
    }
}
