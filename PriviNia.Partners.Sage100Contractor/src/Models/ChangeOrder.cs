/*
 * Change order header entity holding its number, reason, dates for ordering, submission, approval
 * and invoicing, requested and approved money amounts, and status and type codes. It links to a
 * job and a job phase through nullable integer keys with navigations, keeps the raw Job and Phase
 * numbers beside them, and holds its prime and budget-and-subcontract detail lines as lists.
 */
using PriviNia.Core.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class ChangeOrder : Sage100ContractorBase
    {
        public int? RecNum { get; set; }
        public string ChangeNumber { get; set; }
        public int? Job { get; set; }
        public int? Phase { get; set; }
        public string Reason { get; set; }
        public string Description { get; set; }
        public string UserDefined1 { get; set; }
        public string UserDefined2 { get; set; }
        public DateTime? OrderDate { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public DateTime? InvoicedDate { get; set; }
        /// <summary>
        /// DelayRequested is a non-nullable int, so an absent value reads as 0, while DelayApproved
        /// stays null until set.
        /// </summary>
        public int DelayRequested { get; set; }
        public int? DelayApproved { get; set; }
        public int? Type { get; set; }
        public int? Status { get; set; }
        public string ClientPoNumber { get; set; }
        public string SubmittedTo { get; set; }
        public int? SubmittedBy { get; set; }
        public int? LockEdit { get; set; }
        public decimal? Estimate { get; set; }
        public decimal? EstimatedOverhead { get; set; }
        public decimal? RequestedProfit { get; set; }
        public decimal? Requested { get; set; }
        public decimal? Budget { get; set; }
        public decimal? Overhead { get; set; }
        public decimal? ApprovedProfit { get; set; }
        public DateTime? EnteredDate { get; set; }
        public string User { get; set; }       
        public int? Period { get; set; }
        public decimal? GrossMargin { get; set; }       
        public int? Upgrade { get; set; }
        public string Notes { get; set; }
        public int? HotList { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.Job JobObj { get; set; }
        public int? JobSdbId { get; set; }

        [ForeignKey("JobPhaseSdbId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.JobPhase JobPhase { get; set; }
        public int? JobPhaseSdbId { get; set; }

        /// <summary>
        /// These NotMapped strings are not stored as columns and are separate from JobSdbId and
        /// JobPhaseSdbId.
        /// </summary>
        [NotMapped]
        [WeakForeignEntity(typeof(Job), "Id")]
        public string __JobRefId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(JobPhase), "Id")]
        public string __JobPhaseRefId { get; set; }

        /// <summary>
        /// Neither list is initialised here, so both are null on a new instance until assigned or
        /// loaded; check for null before iterating.
        /// </summary>
        public List<PrimeChangeDetail> PrimeChangeDetails { get; set; }
        public List<BudgetAndSubChangeDetail> BudgetAndSubChangeDetails { get; set; }



    }
}
