/*
 * Models one subcontract change-detail transaction, and SqlQuery builds the SELECT that reads it
 * together with its item, subcontract header, job, phase and cost type. The detail table drives
 * the query. The subcontract header join is required, while the item and job-cost joins are
 * optional LEFT joins. Each joined table contributes only its KeyID to a *KeyId property, and the
 * query selects nothing for the SdbId columns or the header link. Filtering takes the same two
 * shapes as the purchase-order line query: company/job pairs joined by OR, or a company list in
 * @Companies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class SubcontractChangeOrder : ViewpointBaseWithCompany
    {
        public DateTime BatchMonth { get; set; }
        public int SubcontractTransactionNumber { get; set; }

        public string SubcontractNumber { get; set; }

        public int SubcontractItemNumber { get; set; }

        public int? SubcontractChangeOrderNumber { get; set; }

        public string ApprovedChangeOrderNumber { get; set; }

        public string JobNumber { get; set; }

        public string JobPhaseCode { get; set; }

        public int? CostTypeNumber { get; set; }

        public DateTime ActualDate { get; set; }

        public string Description { get; set; }
        public string UnitOfMeasureAbbrev { get; set; }
        public decimal ChangeCurUnits { get; set; }
        public decimal ChangeCurUnitCost { get; set; }
        public decimal ChangeCurCost { get; set; }
        public int BatchId { get; set; }
        public DateTime PostedDate { get; set; }
        public int? InUseBatchId { get; set; }
        public string Notes { get; set; }
        public decimal? ChangeToTaxAmount { get; set; }
        public decimal? ChangeToJcCommitedTaxAmount { get; set; }

        /// <summary>
        /// Filled from an INNER join, so every row read through SqlQuery has it.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(Subcontract))]
        public int? SubcontractKeyId { get; set; }
        public int? SubcontractSdbId { get; set; }
        [ForeignKey(nameof(SubcontractSdbId))]
        public virtual Subcontract Subcontract { get; set; }
        /// <summary>
        /// Null when the LEFT join finds no item with the same SL, SLItem and SLCo.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(SubcontractItem))]
        public int? SubcontractItemKeyId { get; set; }
        public int? SubcontractItemtSdbId { get; set; }
        [ForeignKey(nameof(SubcontractItemtSdbId))]
        public virtual SubcontractItem SubcontractItem { get; set; }
        [NotMapped, ViewpointWeakForeignEntity(typeof(JobPhase))]
        public int? JobPhaseKeyId { get; set; }
        public int? JobPhaseSdbId { get; set; }
        [ForeignKey(nameof(JobPhaseSdbId))]
        public JobPhase JobPhase { get; set; }
        [ViewpointWeakForeignEntity(typeof(CostType))]
        public int? CostTypeKeyId { get; set; }
        public int? CostTypeSdbId { get; set; }
        [ForeignKey(nameof(CostTypeSdbId))]
        public CostType CostType { get; set; }
        /// <summary>
        /// The job is reached through the item's JCCo and Job, so this is null whenever the item
        /// row is missing, even though the subcontract header is always present.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(Job))]
        public int? JobKeyId { get; set; }
        public int? JobSdbId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public virtual Job Job { get; set; }

        /// <summary>
        /// SqlQuery selects no column for this header link or for its SdbId, so a freshly read row
        /// leaves both unset.
        /// </summary>
        [ForeignKey(nameof(SubcontractChangeOrderHeaderSdbId))]
        public SubcontractChangeOrderHeader SubcontractChangeOrderHeader { get; set; }
        [DoNotUpdate]
        public int? SubcontractChangeOrderHeaderSdbId { get; set; }

        public static string SqlQuery(bool addJobParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // Company, SubcontractNumber, SubcontractItemNumber, JobNumber, JobPhaseCode and
            // CostTypeNumber are read from the item row. They come back NULL when no item matches,
            // even though the WHERE clause tests cd.SLCo. The header join also requires sub.SLCo =
            // sub.JCCo, so only subcontracts whose subcontract company equals their job-cost
            // company are returned.
            return "SELECT \r\n" +
                   "it.SLCo Company,\r\n" +
                   "it.SL SubcontractNumber,\r\n" +
                   "it.SLItem SubcontractItemNumber,\r\n" +
                   "it.Job JobNumber,\r\n" +
                   "it.Phase JobPhaseCode,\r\n" +
                   "it.JCCType CostTypeNumber,\r\n" +
                   "it.KeyID SubcontractItemKeyId,\r\n" +
                   "cd.Mth BatchMonth,\r\n"+
                   "cd.SLTrans SubcontractTransactionNumber,\r\n" +
                   "cd.SLChangeOrder SubcontractChangeOrderNumber,\r\n" +
                   "cd.AppChangeOrder ApprovedChangeOrderNumber,\r\n" +
                   "cd.ActDate ActualDate,\r\n"+
                   "cd.Description Description,\r\n" +
                   "cd.UM UnitOfMeasureAbbrev,\r\n" +
                   "cd.ChangeCurUnits ChangeCurUnits,\r\n" +
                   "cd.ChangeCurUnitCost ChangeCurUnitCost,\r\n" +
                   "cd.ChangeCurCost ChangeCurCost,\r\n" +
                   "cd.BatchId BatchId,\r\n" +
                   "cd.PostedDate PostedDate,\r\n" +
                   "cd.Notes Notes,\r\n" +
                   "cd.KeyID KeyId,\r\n" +
                   "cd.ChgToTax ChangeToTaxAmount,\r\n" +
                   "cd.ChgToJCCmtdTax ChangeToJcCommitedTaxAmount,\r\n" +
                   "sub.KeyID SubcontractKeyId,\r\n" +
                   "j.KeyID JobKeyId,\r\n" +
                   "jp.KeyID JobPhaseKeyId,\r\n" +
                   "ct.KeyID CostTypeKeyId\r\n" +
                   "FROM bSLCD cd (NOLOCK) \r\n" +
                   "LEFT JOIN bSLIT it (NOLOCK) ON cd.SL = it.SL AND cd.SLItem = it.SLItem AND cd.SLCo = it.SLCo\r\n" +
                   "INNER JOIN bSLHD sub (NOLOCK) ON cd.SLCo = sub.SLCo AND cd.SL = sub.SL AND sub.SLCo = sub.JCCo\r\n" +
                   "LEFT JOIN bJCJM j (NOLOCK) on j.JCCo = it.JCCo AND j.Job = it.Job\r\n" +
                   "LEFT JOIN bJCJP jp (NOLOCK) ON it.JCCo = jp.JCCo AND it.Job = jp.Job AND it.PhaseGroup = jp.PhaseGroup AND it.Phase = jp.Phase\r\n" +
                   "LEFT JOIN bJCCT ct (NOLOCK) ON ct.PhaseGroup = it.PhaseGroup AND ct.CostType = it.JCCType \r\n" +
                   "WHERE " + (addJobParameter ? 
                   " (" + string.Join(" OR ",
                                jobCodes.Select(x => $"(cd.SLCo = {x.JCCo} AND sub.Job = '{x.Job?.ToString().Replace("'", "''")}')")) + ") " :
                                " cd.SLCo IN @Companies ");
        }
    }
}
