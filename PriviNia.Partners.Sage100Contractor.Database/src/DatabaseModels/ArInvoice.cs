/*
 * Describes one row of the acrinv invoice table as a plain object. Each stored property names its
 * column through a Column attribute whose text includes square-bracket quoting, such as [invnum].
 * ArInvoiceLines has no Column attribute and holds ArInvoiceLineItem objects, which refer to an
 * invoice through their own _idref Guid. Money columns are non-nullable decimal, while
 * identifiers, dates and codes are mostly nullable. Absent identifiers, dates and codes therefore
 * read as null, while an amount cannot be null and holds zero when unset. The class has no
 * behavior beyond holding properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("acrinv")]
    public class ArInvoice
    {
        /// <summary>
        /// Nothing in this class fills or saves this collection, so it stays null until other code
        /// assigns it.
        /// </summary>
        public IEnumerable<ArInvoiceLineItem> ArInvoiceLines { get; set; }
        /// <summary>
        /// The row identifier is a nullable Guid, so an instance can exist with no id at all.
        /// </summary>
        [Column("[_idnum]")]
        public Nullable<Guid> Id { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("[invnum]")]
        public string InvoiceNumber { get; set; }
        [Column("[invdte]")]
        public DateTime? InvoiceDate { get; set; }
        [Column("[jobnum]")]
        public int? JobId { get; set; }
        [Column("[phsnum]")]
        public int? PhaseId { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[taxdst]")]
        public int? TaxDistrict { get; set; }
        [Column("[pchord]")]
        public string ClientPoNum { get; set; }
        [Column("[duedte]")]
        public DateTime? DueDate { get; set; }
        [Column("[refnum]")]
        public string ReferenceNum { get; set; }
        [Column("[dscdte]")]
        public DateTime? DiscountDate { get; set; }
        /// <summary>
        /// Type and Status are raw integers, and no enumeration in this class gives names to their
        /// values.
        /// </summary>
        [Column("[invtyp]")]
        public int? Type { get; set; }
        [Column("[status]")]
        public int? Status { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }
        [Column("[dscavl]")]
        public decimal DisccountAvailableAmount { get; set; }
        [Column("[retain]")]
        public decimal Retention { get; set; }
        [Column("[slstax]")]
        public decimal SalesTax { get; set; }
        [Column("[amtpad]")]
        public decimal PaidAmount { get; set; }
        [Column("[dsctkn]")]
        public decimal DiscOrCreditAmount { get; set; }
        [Column("[invttl]")]
        public decimal InvoiceTotal { get; set; }
        [Column("[invbal]")]
        public decimal Balance { get; set; }
        [Column("[invnet]")]
        public decimal NetDue { get; set; }
        [Column("[taxabl]")]
        public decimal Taxable { get; set; }
        [Column("[actper]")]
        public int? Period { get; set; }
        [Column("[lgrrec]")]
        public int? LinkNum { get; set; }
        [Column("[nontax]")]
        public decimal NonTaxAmount { get; set; }
        [Column("[entdte]")]
        public DateTime? EnteredDate { get; set; }
        [Column("[ttlpad]")]
        public decimal TotalPaid { get; set; }
        /// <summary>
        /// This property has only a getter with a fixed body, so every instance returns
        /// "supervisor". Nothing assigned by a query or by code can change it.
        /// </summary>
        [Column("[usrnme]")]
        public string UserName { get => "supervisor"; }
        [Column("[hotlst]")]
        public int HotList { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        [Column("[imgfle]")]
        public string ImageFile { get; set; }
        [Column("[vodrec]")]
        public int EditVoidRef { get; set; }
        [Column("[subttl]")]
        public decimal Total { get; set; }
        [Column("[hldamt]")]
        public decimal Holdback { get; set; }
        [Column("[hldbll]")]
        public decimal HbBilled { get; set; }
        [Column("[hldrem]")]
        public decimal HbRemainingAmount { get; set; }
        [Column("[pstsbj]")]
        public decimal PstTaxableAmount { get; set; }
        [Column("[pstamt]")]
        public decimal PstTotalAmount { get; set; }
        [Column("[gstsbj]")]
        public decimal GstTaxableAmount { get; set; }
        [Column("[gstamt]")]
        public decimal GstTotalAmount { get; set; }
        [Column("[hstsbj]")]
        public decimal HstTaxableAmount { get; set; }
        [Column("[hstamt]")]
        public decimal HstTotalAmount { get; set; }
        [Column("[invamt]")]
        public decimal InvoiceAmount { get; set; }
        [Column("[postyr]")]
        public int? PostingYear { get; set; }

        /// <summary>
        /// Leaves every property at its default: null for the reference and nullable members, and
        /// zero for the decimals and plain ints.
        /// </summary>
        public ArInvoice()
        {
        }
    }
}
