/*
 * Maps each bJCCH estimate row into a JcOriginalEstimate, joined to its cost type, its job and its
 * job phase, with totals rolled up from bJCCP, PO and subcontract items, and AP lines. Only jobs
 * with JobStatus other than 0 are kept. SqlQuery builds the whole SELECT as text, and its column
 * aliases come from nameof on the properties, so each alias always matches its property's name.
 * The KeyID columns it returns land in the NotMapped KeyId properties that are marked as weak
 * foreign entities.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// One object per estimate row. Each aggregate the query selects is wrapped in COALESCE(...,
    /// 0), so it holds 0 rather than null when bJCCP has no rows for that company, job, phase
    /// group, phase and cost type.
    /// </summary>
    public class JcOriginalEstimate : ViewpointBaseWithCompany
    {
        public string JobCode { get; set; }
        public int PhaseGroup { get; set; }
        public string PhaseCode { get; set; }
        public int CostTypeCode { get; set; }
        public string UnitOfMeasureAbbrv { get; set; }
        /// <summary>
        /// Read from an integer the query derives: 'C' and 'Y' map to BillFlag.C and BillFlag.Y,
        /// and any other code, null included, maps to BillFlag.N.
        /// </summary>
        public BillFlag BillFlag { get; set; }
        public DateTime? LastProjectionDate { get; set; }
        /// <summary>
        /// True only when ActiveYN is 'Y'; any other value, null included, gives false.
        /// </summary>
        public bool Active { get; set; }
        public decimal OrigHours { get; set; }
        public decimal OrigUnits { get; set; }
        public decimal OrigCost { get; set; }
        public string ProjectionNotes { get; set; }
        public DateTime? InterfaceDate { get; set; }
        public string Notes { get; set; }
        public decimal? CurrentEstimate { get; set; }
        public decimal? CurrentEstimateUnits { get; set; }
        public decimal? RemainingCommittedCost { get; set; }
        public decimal? TotalCommitment { get; set; }
        /// <summary>
        /// SUM of ActualCost over every bJCCP row for the key, across all months, with no month
        /// filter, unlike the MonthToDate values.
        /// </summary>
        public decimal? JobToDateCost { get; set; }
        /// <summary>
        /// SUM(CurrEstCost) minus SUM(OrigEstCost); for example, current 1200 and original 1000
        /// give 200.
        /// </summary>
        public decimal? ApprovedBudgetChanges { get; set; }
        public decimal? ApprovedBudgetUnitChanges { get; set; }
        public decimal? RevisedBudgetAmount { get; set; }
        /// <summary>
        /// Committed cost already invoiced, summed per bJCCP row as TotalCmtdCost minus
        /// RemainCmtdCost.
        /// </summary>
        public decimal? CommitmentInvoiced { get; set; }
        public decimal? JobToDateActualUnits { get; set; }
        /// <summary>
        /// PO change total plus subcontract change total, where a missing side counts as 0. Each
        /// change subquery returns one value per company, job, phase group, phase and cost type.
        /// That value is repeated on every bJCCP row of the key, so MAX reads it once where SUM
        /// would multiply it by the row count: three monthly rows each carrying 200 give 200, not
        /// 600.
        /// </summary>
        public decimal? ApprovedCommitmentChanges { get; set; }
        /// <summary>
        /// Actual cost minus the open AP amount (net of GST) that was posted by this month and is
        /// not yet paid or was paid later. If the cost sum is null the result is 0. An estimate
        /// with no open AP line yields the actual cost.
        /// </summary>
        public decimal? JobToDateDollarsPaid { get; set; }
        /// <summary>
        /// Actual cost of the bJCCP rows whose Mth equals the first day of the server's current
        /// month, found by DATEADD over DATEDIFF from 0. Rows of other months give NULL in the
        /// CASE, and SUM skips them.
        /// </summary>
        public decimal? MonthToDateCost { get; set; }
        /// <summary>
        /// For current-month rows only, actual cost minus the unpaid AP amount (net of GST) that
        /// was posted in the current month and has PaidMth null or later than that month.
        /// </summary>
        public decimal? MonthToDateDollarsPaid { get; set; }
        public decimal? MonthToDateUnits { get; set; }
        /// <summary>
        /// Sum of OrigCost over the PO items plus the same sum over the subcontract items for the
        /// key, each read once through MAX for the same reason as ApprovedCommitmentChanges.
        /// </summary>
        public decimal? OriginalCommitment { get; set; }
        /// <summary>
        /// SUM(ActualCost) divided by SUM(CurrEstCost), times 100 and rounded to two decimals: 250
        /// against 1000 gives 25.00. A zero estimate sum gives 0 instead of dividing by zero.
        /// </summary>
        public decimal? PercentComplete { get; set; }
        /// <summary>
        /// Actual cost minus the invoiced part of commitments. Actual 1000, total committed 800 and
        /// remaining 300 give 1000 minus 500, which is 500.
        /// </summary>
        public decimal? DirectCost { get; set; }

        /// <summary>
        /// Filled from jp.KeyID by SqlQuery and NotMapped, so it is not stored. JobPhaseSdbId is
        /// the stored column the JobPhase navigation uses, and Job and CostType follow the same
        /// pattern below.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(JobPhase))]
        [NotMapped]
        public int JobPhaseKeyId { get; set; }

        [UniqueNaturalKeyIdentifier]
        public int JobPhaseSdbId { get; set; }
        
        [ForeignKey("JobPhaseSdbId")]
        public virtual JobPhase JobPhase { get; set; }

        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }

        [UniqueNaturalKeyIdentifier]
        public int JobSdbId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }

        [ViewpointWeakForeignEntity(typeof(CostType))]
        [NotMapped]
        public int CostTypeKeyId { get; set; }

        [UniqueNaturalKeyIdentifier]
        public int CostTypeSdbId { get; set; }

        [ForeignKey("CostTypeSdbId")]
        public virtual CostType CostType { get; set; }

        public static string SqlQuery(bool addJobParameter = false, IEnumerable<JobFilterParameters> jobCodes = null) => $@"SELECT 
 oest.[JCCo] {nameof(Company)}
,oest.[Job] {nameof(JobCode)}
,oest.[PhaseGroup] {nameof(PhaseGroup)}
,oest.[Phase] {nameof(PhaseCode)}
,oest.[CostType] {nameof(CostTypeCode)}
,oest.[UM] {nameof(UnitOfMeasureAbbrv)}
,CASE oest.[BillFlag] WHEN 'C' THEN {(int)BillFlag.C}
WHEN 'Y' THEN {(int)BillFlag.Y} 
ELSE {(int)BillFlag.N} END {nameof(BillFlag)}
,oest.[LastProjDate] {nameof(LastProjectionDate)}
,CASE oest.[ActiveYN] WHEN 'Y' THEN 1 ELSE 0 END {nameof(Active)}
,oest.[OrigHours] {nameof(OrigHours)}
,oest.[OrigUnits] {nameof(OrigUnits)}
,oest.[OrigCost] {nameof(OrigCost)}
,oest.[ProjNotes] {nameof(ProjectionNotes)}
,oest.[InterfaceDate] {nameof(InterfaceDate)}
,oest.[Notes] {nameof(Notes)}
,oest.[KeyID] {nameof(KeyId)}
,COALESCE(dirCost.TotalCommited,0) {nameof(TotalCommitment)}
,COALESCE(dirCost.RemainingCost,0) {nameof(RemainingCommittedCost)}
,COALESCE(dirCost.RevisedBudgetAmount,0) {nameof(RevisedBudgetAmount)}
,COALESCE(dirCost.ApprovedBudgetChanges,0) {nameof(ApprovedBudgetChanges)}
,COALESCE(dirCost.ApprovedBudgetUnitChanges,0) {nameof(ApprovedBudgetUnitChanges)}
,COALESCE(dirCost.ApprovedCommitmentChanges,0) {nameof(ApprovedCommitmentChanges)}
,COALESCE(dirCost.JobToDateDollarsPaid,0) {nameof(JobToDateDollarsPaid)}
,COALESCE(dirCost.MonthToDateCost,0) {nameof(MonthToDateCost)}
,COALESCE(dirCost.MonthToDateDollarsPaid,0) {nameof(MonthToDateDollarsPaid)}
,COALESCE(dirCost.MonthToDateUnits,0) {nameof(MonthToDateUnits)}
, COALESCE(dirCost.OriginalCommitment,0) {nameof(OriginalCommitment)}
,COALESCE(dirCost.PercentComplete,0) {nameof(PercentComplete)}
,COALESCE(dirCost.CommitedInvoiced,0) {nameof(CommitmentInvoiced)}
,ct.KeyID {nameof(CostTypeKeyId)}
,j.KeyID {nameof(JobKeyId)}
,jp.KeyID {nameof(JobPhaseKeyId)}
,COALESCE(dirCost.DirectCost,0) {nameof(DirectCost)}
,COALESCE(dirCost.JobToDateCost,0) {nameof(JobToDateCost)}
  FROM [bJCCH] oest WITH (NOLOCK)
INNER JOIN bJCCT ct WITH (NOLOCK) ON ct.PhaseGroup = oest.PhaseGroup AND ct.CostType = oest.CostType 
INNER JOIN bJCJM j WITH (NOLOCK) ON j.JCCo = oest.JCCo AND j.Job = oest.Job AND j.JobStatus != 0
INNER JOIN bJCJP jp WITH (NOLOCK) ON oest.JCCo = jp.JCCo AND oest.Job = jp.Job AND oest.PhaseGroup = jp.PhaseGroup AND oest.Phase = jp.Phase
LEFT OUTER JOIN (
SELECT SUM(dc.ActualCost) - SUM(dc.TotalCmtdCost - dc.RemainCmtdCost) AS DirectCost,
SUM(dc.TotalCmtdCost - dc.RemainCmtdCost) AS CommitedInvoiced,
SUM(dc.ActualCost) JobToDateCost,
SUM(dc.TotalCmtdCost) AS TotalCommited,
SUM(dc.RemainCmtdCost) AS RemainingCost,
SUM(CurrEstCost) AS RevisedBudgetAmount,
SUM(CurrEstCost) - SUM(OrigEstCost) as ApprovedBudgetChanges,
SUM(CurrEstUnits) - SUM(OrigEstUnits) as ApprovedBudgetUnitChanges,
ISNULL(MAX(Approved_PO_Commitment_Changes.App_Comm_Changes),0) + ISNULL(MAX(Approved_SL_Commitment_Changes.App_Comm_Changes),0) as ApprovedCommitmentChanges
, ISNULL(SUM(ActualCost) - ISNULL(MAX(Unpaid.Unpaid),0),0) as JobToDateDollarsPaid
, ISNULL(SUM (CASE WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualCost END),0) as MonthToDateCost
, ISNULL(SUM(CASE WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualCost - ISNULL(UnpaidVELTEVEX.UnpaidVELTEVEX,0) END) ,0) as MonthToDateDollarsPaid
, ISNULL(SUM (CASE WHEN dc.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) THEN dc.ActualUnits END), 0) as MonthToDateUnits
, ISNULL(MAX(Approved_PO_Commitment_Changes.Original_Commitment),0) + ISNULL(MAX(Approved_SL_Commitment_Changes.Original_Commitment),0) as OriginalCommitment
, CAST(ROUND(CASE WHEN Sum(CurrEstCost) <> 0 THEN ( SUM(ActualCost) / SUM(CurrEstCost)) * 100 ELSE 0 END,2) as numeric(36,2)) AS PercentComplete,
dc.Phase,
dc.PhaseGroup,
dc.CostType,
dc.JCCo,
dc.Job 
FROM bJCCP dc WITH (NOLOCK) 
Inner Join (select GLCo,DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AS CurrentMth from GLCO) as Mth
On Mth.GLCo = dc.JCCo
/* getting Approved Commitment Changes - PO */
LEFT JOIN (SELECT
POIT.POCo,
POIT.Job,
POIT.PhaseGroup,
POIT.Phase,
POIT.JCCType,
ISNULL(Sum(POIT.OrigCost),0) as Original_Commitment,
ISNULL(SUM(Subcontract_Changes.App_Comm_Changes),0) as App_Comm_Changes
FROM POIT WITH (NOLOCK)
LEFT JOIN(SELECT POCo, PO, POItem, SUM(ChgTotCost) as App_Comm_Changes
FROM POCD WITH (NOLOCK)
GROUP by POCo, PO, POItem) as Subcontract_Changes ON
Subcontract_Changes.POCo = POIT.POCo AND
Subcontract_Changes.PO = POIT.PO AND
Subcontract_Changes.POItem = POIT.POItem
GROUP BY
POIT.POCo, POIT.Job, POIT.PhaseGroup, POIT.Phase, POIT.JCCType) AS
Approved_PO_Commitment_Changes ON
Approved_PO_Commitment_Changes.POCo = dc.JCCo AND
Approved_PO_Commitment_Changes.Job = dc.Job AND
Approved_PO_Commitment_Changes.PhaseGroup = dc.PhaseGroup AND
Approved_PO_Commitment_Changes.Phase = dc.Phase AND
Approved_PO_Commitment_Changes.JCCType = dc.CostType
/* getting Approved Commitment Changes - Subcontracts(SL) */
LEFT JOIN (
SELECT
SLIT.SLCo,
SLIT.Job,
SLIT.PhaseGroup,
SLIT.Phase,
SLIT.JCCType,
ISNULL(Sum(SLIT.OrigCost),0) as Original_Commitment,
ISNULL(SUM(Subcontract_Changes.App_Comm_Changes),0) as App_Comm_Changes
FROM SLIT WITH (NOLOCK)
LEFT JOIN(SELECT SLCo, SL, SLItem, SUM(ChangeCurCost) as App_Comm_Changes
FROM SLCD WITH (NOLOCK)
GROUP by SLCo, SL, SLItem) as Subcontract_Changes ON
Subcontract_Changes.SLCo = SLIT.SLCo AND
Subcontract_Changes.SL = SLIT.SL AND
Subcontract_Changes.SLItem = SLIT.SLItem

GROUP BY
SLIT.SLCo, SLIT.Job, SLIT.PhaseGroup, SLIT.Phase, SLIT.JCCType) AS
Approved_SL_Commitment_Changes ON
Approved_SL_Commitment_Changes.SLCo = dc.JCCo AND
Approved_SL_Commitment_Changes.Job = dc.Job AND
Approved_SL_Commitment_Changes.PhaseGroup = dc.PhaseGroup AND
Approved_SL_Commitment_Changes.Phase = dc.Phase AND
Approved_SL_Commitment_Changes.JCCType = dc.CostType
/* Unpaid Amount Total */
LEFT JOIN (SELECT
JCJM.JCCo,
JCJM.Contract,
JCJM.Job,
APTL.PhaseGroup,
APTL.Phase,
APTL.JCCType,
Unpaid = SUM(APTD.Amount) - SUM(APTD.GSTtaxAmt)
FROM JCJM with(nolock)
JOIN APTL with(nolock) on
APTL.JCCo = JCJM.JCCo AND
APTL.Job = JCJM.Job
JOIN APTD with(nolock) on
APTD.APCo = APTL.APCo AND
APTD.Mth = APTL.Mth AND
APTD.APTrans = APTL.APTrans AND
APTL.APLine = APTD.APLine
WHERE 
((APTD.Mth <= DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AND APTD.PaidMth > DATEADD(month, DATEDIFF(month, 0, getdate()), 0)) OR (APTD.Mth <= DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AND APTD.PaidMth IS NULL ))
GROUP BY
JCJM.JCCo,
JCJM.Contract,
JCJM.Job,
APTL.PhaseGroup,
APTL.Phase,
APTL.JCCType ) AS Unpaid
ON Unpaid.JCCo = dc.JCCo AND
Unpaid.Job = dc.Job AND
Unpaid.PhaseGroup = dc.PhaseGroup AND
Unpaid.Phase = dc.Phase AND
Unpaid.JCCType = dc.CostType
/* Unpaid Amount VELTEVEX */
LEFT JOIN (SELECT
JCJM.JCCo,
JCJM.Contract,
JCJM.Job,
APTL.PhaseGroup,
APTL.Phase,
APTL.JCCType,
UnpaidVELTEVEX = SUM(APTD.Amount) - SUM(APTD.GSTtaxAmt)
FROM JCJM with(nolock)
JOIN APTL with(nolock) on
APTL.JCCo = JCJM.JCCo AND
APTL.Job = JCJM.Job
JOIN APTD with(nolock) on
APTD.APCo = APTL.APCo AND
APTD.Mth = APTL.Mth AND
APTD.APTrans = APTL.APTrans AND
APTL.APLine = APTD.APLine
WHERE
((APTD.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AND APTD.PaidMth > DATEADD(month, DATEDIFF(month, 0, getdate()), 0)) OR (APTD.Mth = DATEADD(month, DATEDIFF(month, 0, getdate()), 0) AND APTD.PaidMth IS NULL ))
GROUP BY
JCJM.JCCo,
JCJM.Contract,
JCJM.Job,
APTL.PhaseGroup,
APTL.Phase,
APTL.JCCType ) AS UnpaidVELTEVEX
ON UnpaidVELTEVEX.JCCo = dc.JCCo AND
UnpaidVELTEVEX.Job = dc.Job AND
UnpaidVELTEVEX.PhaseGroup = dc.PhaseGroup AND
UnpaidVELTEVEX.Phase = dc.Phase AND
UnpaidVELTEVEX.JCCType = dc.CostType
WHERE {(addJobParameter ? " (" + string.Join(" OR ", jobCodes.Select(x => $@" (dc.JCCo = {x.JCCo} AND dc.Job = '{x.Job?.Replace("'", "''")}')")) + ") " : $@"  dc.JCCo IN @Companies ")} GROUP BY dc.Phase, dc.PhaseGroup, dc.CostType, dc.JCCo, dc.Job) 
dirCost ON oest.JCCo = dirCost.JCCo AND oest.PhaseGroup = dirCost.PhaseGroup AND oest.CostType = dirCost.CostType AND oest.Job = dirCost.Job  AND oest.Phase = dirCost.Phase
 WHERE{(addJobParameter ? " (" + string.Join(" OR ", jobCodes.Select(x => $@" (oest.JCCo = {x.JCCo} AND oest.Job = '{x.Job?.Replace("'", "''")}')")) + ") " : $@" oest.JCCo IN @Companies ")}";
    }
}
