/*
 * Maps one row of the prmchg table: identifiers tying the change to a job and phase, descriptive
 * text, a series of dates from order through invoicing, delay days, status codes, and estimated,
 * requested and approved amounts. Two collection properties let the detail lines of a change order
 * travel with its header, but nothing in the class fills them. Column names here are written
 * without square brackets, unlike most of the models beside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("prmchg")]
    public class ChangeOrder
    {
        [Column("_idnum")]
        public Guid? Id { get; set; }
        [Column("recnum")]
        public int? RecNum { get; set; }
        [Column("jobnum")]
        public int? Job { get; set; }
        [Column("phsnum")]
        public int? Phase { get; set; }
        [Column("chgnum")]
        public string ChangeNumber { get; set; }
        [Column("dscrpt")]
        public string Description { get; set; }
        [Column("reason")]
        public string Reason { get; set; }
        [Column("usrdf1")]
        public string UserDefined1 { get; set; }
        [Column("usrdf2")]
        public string UserDefined2 { get; set; }
        [Column("chgdte")]
        public DateTime? OrderDate { get; set; }
        [Column("subdte")]
        public DateTime? SubmittedDate { get; set; }
        [Column("aprdte")]
        public DateTime? ApprovedDate { get; set; }
        [Column("invdte")]
        public DateTime? InvoicedDate { get; set; }
        /// <summary>
        /// DelayRequested and PostingYear, further down, are the only non-nullable numbers in the
        /// class, so an unset value reads as 0 rather than null.
        /// </summary>
        [Column("delreq")]
        public int DelayRequested { get; set; }
        [Column("dysdly")]
        public int? DelayApproved { get; set; }
        [Column("chgtyp")]
        public int? Type { get; set; }
        [Column("status")]
        public int? Status { get; set; }
        [Column("pchord")]
        public string ClientPoNumber { get; set; }
        [Column("submto")]
        public string SubmittedTo { get; set; }
        [Column("submby")]
        public int? SubmittedBy { get; set; }
        [Column("lckedt")]
        public int? LockEdit { get; set; }
        /// <summary>
        /// Estimated, requested, budget and approved money are held as separate nullable columns;
        /// the class computes no totals or margins from them, so GrossMargin is whatever the row
        /// stores.
        /// </summary>
        [Column("estamt")]
        public decimal? Estimate { get; set; }
        [Column("estovh")]
        public decimal? EstimatedOverhead { get; set; }
        [Column("reqpft")]
        public decimal? RequestedProfit { get; set; }
        [Column("reqamt")]
        public decimal? Requested { get; set; }
        [Column("cstamt")]
        public decimal? Budget { get; set; }
        [Column("ovhamt")]
        public decimal? Overhead { get; set; }
        [Column("pftamt")]
        public decimal? ApprovedProfit { get; set; }
        [Column("appamt")]
        public decimal? ApprovedAmount { get; set; }
        [Column("entdte")]
        public DateTime? EnteredDate { get; set; }
        [Column("usrnme")]
        public string User { get; set; }
        [Column("actper")]
        public int? Period { get; set; }
        [Column("mrgamt")]
        public decimal? GrossMargin { get; set; }
        [Column("upgrde")]
        public int? Upgrade { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }
        [Column("hotlst")]
        public int? HotList { get; set; }
        [Column("postyr")]
        public int PostingYear { get; set; }
        /// <summary>
        /// These two collections carry no Column attribute, unlike every other property, and stay
        /// null until a caller assigns them.
        /// </summary>
        public IEnumerable<PrimeChangeDetail> PrimeChangeDetails { get; set; }
        public IEnumerable<BudgetAndSubChangeDetail> BudgetAndSubChangeDetails { get; set; }
    }
}
