/*
 * Holds one accounts-payable invoice as an entity class: a block of header fields, then
 * foreign-key members linking it to a Vendor and a Job, then child lists of line items and
 * attachments. Each of the two links has three parts: a [NotMapped] reference-id string tagged
 * with WeakForeignEntity, a virtual navigation property whose ForeignKey attribute names an
 * integer key column, and that key column itself. [NotMapped] members such as VendorName and
 * JobName are not persisted by Entity Framework, so they only carry values that other code sets on
 * the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// Represents an APInvoice object from MAS 100
    /// Examples: Regular, Retainage, VAT
    /// </summary>
    public class ApInvoice : Sage100ContractorBase
    {
        #region Sage100 properties

        public int? RecordNumber { get; set; }

        public string InvoiceNumber { get; set; }

        public string OrderNumber { get; set; }

        public string SubcontractNumber { get; set; }

        public int? PhaseId { get; set; }

        public string Description { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public DateTime? DueDate { get; set; }

        public string ReferenceNumber { get; set; }

        public DateTime? DiscountDate { get; set; }

        public int? Type { get; set; }

        public int? Status { get; set; }

        public string SecondaryPayee { get; set; }

        public string UserDefinedField1 { get; set; }

        public string UserDefinedField2 { get; set; }

        /// <summary>
        /// Amounts in this block are nullable decimals, so a missing value stays distinct from 0
        /// instead of reading as zero.
        /// </summary>
        public decimal? Discount { get; set; }

        public decimal? Retention { get; set; }

        public decimal? SetToPay { get; set; }

        public decimal? AmountPaid { get; set; }

        public decimal? DiscCredit { get; set; }

        public decimal? InvoiceTotal { get; set; }

        public decimal? Variance { get; set; }

        public decimal? Freight { get; set; }

        public decimal? TotalPaid { get; set; }

        public decimal? InvoiceBalance { get; set; }

        public decimal? NetDue { get; set; }

        public int? Period { get; set; }

        public DateTime? EnteredDate { get; set; }

        public int? LinkNumber { get; set; }

        public string UserName { get; set; }

        public int? BatchNumber { get; set; }

        public int? HotList { get; set; }

        public string ShippingNumber { get; set; }

        public decimal? WorkComp { get; set; }

        public decimal? UseTaxRate { get; set; }

        public string Notes { get; set; }

        public int? EditVoidRef { get; set; }

        public decimal? SubTotal { get; set; }

        public decimal? HoldbackAmount { get; set; }

        public decimal? HoldBackBilled { get; set; }

        public decimal? HoldBackRemainder { get; set; }

        public decimal? ProvincialSalesTax { get; set; }

        public decimal? QuebecSalesTax { get; set; }

        public decimal? GoodsAndServicesTax { get; set; }

        public decimal? HarmonizedSalesTax { get; set; }

        public decimal? InvoiceAmount { get; set; }

        public decimal? GstOverHstTax { get; set; }

        public int? PostingYear { get; set; }

        public int? TaxCode { get; set; }

        public decimal? RecieptAmount { get; set; }

        #endregion Sage100 properties

        #region Sage100 foreign key related fields

        /// <summary>
        /// Reference id for the vendor, tagged for WeakForeignEntity resolution against Vendor.Id;
        /// [NotMapped] keeps it out of the table, so it is null after a database load unless code
        /// fills it.
        /// </summary>
        [WeakForeignEntity(typeof (Vendor), "Id")]
        [NotMapped]
        public string __VendorRefId { get; set; }
        // ReSharper disable once InconsistentNaming
        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }

        /// <summary>
        /// Non-nullable, so every stored invoice carries a vendor key; an unset value is 0, not
        /// null.
        /// </summary>
        public int VendorSdbId { get; set; }

        [NotMapped]
        public string VendorName { get; set; }

        /// <summary>
        /// Same weak-reference pattern as the vendor, pointing at Job.Id.
        /// </summary>
        [WeakForeignEntity(typeof (PriviNia.Partners.Sage100Contractor.Models.Job), "Id")]
        [NotMapped]
        public string __JobRefId { get; set; }
        // ReSharper disable once InconsistentNaming
        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }

        /// <summary>
        /// Nullable, unlike VendorSdbId, so an invoice may have no job, in which case Job stays
        /// null.
        /// </summary>
        public int? JobSdbId { get; set; }

        [NotMapped]
        public string JobName { get; set; }

        #endregion Sage100 foreign key related fields

        #region UI properties

        /// <summary>
        /// Child lines; each ApInvoiceLineItem also points back through its ApInvoice and
        /// ApInvoice_ServiceDbId members.
        /// </summary>
        public List<ApInvoiceLineItem> ApInvoiceLineItems { get; set; }

        public List<Attachment> Attachments { get; set; }

        #endregion UI properties
    }
}
