/*
 * Holds one receivable invoice in the service database. The mapper fills it from a company
 * database row: Id comes from the row's record number and __JobRefId from its job number. The map
 * leaves ArInvoiceLines unset, so the lines instead carry that record number in
 * ParentArInvoiceRef.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A receivable invoice (InvoiceType "1") or credit memo (InvoiceType "2") with its lines.
    /// </summary>
    public class ArInvoice : Sage100ContractorBase
    {
        public string ObjectID { get; set; }
        public string InvoiceNumber { get; set; }
        public string ReferenceNum { get; set; }
        public string InvoiceType { get; set; }
        /// <summary>
        /// Holds the row's Status value. ArInvoiceStatus names 1 as active and 4 as paid.
        /// </summary>
        public int? InvoiceStatus { get; set; }
        public string Desc { get; set; }
        public string Memo { get; set; }

        public DateTime? InvoiceDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? DiscountDate { get; set; }
        public DateTime? EntryDate { get; set; }

        public decimal? InvoiceTotal { get; set; }
        /// <summary>
        /// Mapped to and from the row's TotalPaid column; PaidAmount and Retention match by name.
        /// </summary>
        public decimal? PaidTotal { get; set; }
        public decimal? PaidAmount { get; set; }
        public decimal? Retention { get; set; }

        /// <summary>
        /// Mapped to and from the row's Period column.
        /// </summary>
        public int? AccountingPeriod { get; set; }
        public int? PostingYear { get; set; }

        /// <summary>
        /// Holds the job number taken from the row's JobId. NotMapped keeps it out of the table,
        /// and WeakForeignEntity names Job's Id as the key it refers to.
        /// </summary>
        [WeakForeignEntity(typeof(Job), "Id")]
        [NotMapped]
        public string __JobRefId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }
        /// <summary>
        /// Non-nullable, unlike TaxDistrictSdbId, so it holds 0 until a job key is set.
        /// </summary>
        public int JobSdbId { get; set; }

        [ForeignKey("TaxDistrictSdbId")]
        public virtual TaxDistrict TaxDistrict { get; set; }
        public int? TaxDistrictSdbId { get; set; }

        public List<ArInvoiceLine> ArInvoiceLines { get; set; }
    }
}
