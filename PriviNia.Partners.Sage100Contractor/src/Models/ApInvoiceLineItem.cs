/*
 * Holds one line of an accounts-payable invoice: part, quantity, price, totals and per-line tax
 * amounts, plus links to a cost code, a cost type and the parent ApInvoice. The tax and override
 * flags such as SubjecttoGST and GSTAmountOverriden are strings, not booleans. Cost code and cost
 * type each pair a [NotMapped] description and reference id, which Entity Framework does not
 * store, with a stored nullable integer key and its navigation property.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class ApInvoiceLineItem : Sage100ContractorBase
    {
        #region Sage100 properties

        /// <summary>
        /// String identifier kept apart from the integer ApInvoice_ServiceDbId key that drives the
        /// navigation link below.
        /// </summary>
        public string ApInvoiceId { get; set; }

        public int? RecordNum { get; set; }

        public int? LineNum { get; set; }

        public long? PartNum { get; set; }

        public string PartDescription { get; set; }

        public string AlphaPartNum { get; set; }

        public string Unit { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? Price { get; set; }

        public decimal? Total { get; set; }

        public decimal? Holdback { get; set; }

        public decimal? InvoiceAmount { get; set; }

        public int? TaxCode { get; set; }

        public decimal? GSTAmount { get; set; }

        public decimal? PSTAmount { get; set; }

        public decimal? HSTAmount { get; set; }

        public long? LedgerAccountRecnum { get; set; }

        public long? Subaccount { get; set; }

        public int? Location { get; set; }

        public string PartSerialNum { get; set; }

        public string UserDefined { get; set; }

        public string SubjecttoGST { get; set; }

        public string GSTAmountOverriden { get; set; }

        public string SubjecttoPST { get; set; }

        public string PSTAmountOverriden { get; set; }

        public string SubjecttoHST { get; set; }

        public string HSTAmountOverriden { get; set; }

        public string HoldbackOverriden { get; set; }

        public string SubcontractLineReferenceNum { get; set; }

        public int? RelatedInvoiceRecordNum { get; set; }

        #endregion Sage100 properties

        #region Sage100 foreign key related fields

        [NotMapped]
        public string CostCodeDesc { get; set; }
        /// <summary>
        /// Here [ForeignKey] sits on the nullable CostCode_ServiceDbId and names the CostCode
        /// navigation, so a line may have no cost code; the cost type below follows the same shape.
        /// </summary>
        [NotMapped]
        public string _CostCodeRefId { get; set; }
        // ReSharper disable once InconsistentNaming
        [ForeignKey("CostCode")]
        public int? CostCode_ServiceDbId { get; set; }
        public virtual CostCode CostCode { get; set; }

        [NotMapped]
        public string CostTypeDesc { get; set; }
        [NotMapped]
        public string _CostTypeRefId { get; set; }
        // ReSharper disable once InconsistentNaming
        [ForeignKey("CostType")]
        public int? CostType_ServiceDbId { get; set; }
        public virtual CostType CostType { get; set; }

        /// <summary>
        /// Text forms of the ledger account and subaccount, not stored by Entity Framework, unlike
        /// the LedgerAccountRecnum and Subaccount numbers above.
        /// </summary>
        [NotMapped]
        public string LedgerAcount { get; set; }
        [NotMapped]
        public string LedgerSubAccount { get; set; }

        #endregion Sage100 foreign key related fields

        #region UI properties

        /// <summary>
        /// Nullable key to the parent invoice; ApInvoice.ApInvoiceLineItems lists the same children
        /// from the other side.
        /// </summary>
        [ForeignKey("ApInvoice")]
        public int? ApInvoice_ServiceDbId { get; set; }

        public ApInvoice ApInvoice { get; set; }

        #endregion UI properties
    }
}
