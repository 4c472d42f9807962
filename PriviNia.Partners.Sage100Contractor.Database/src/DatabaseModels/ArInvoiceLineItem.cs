/*
 * Describes one row of the arivln invoice-line table, with each property tied to its column by a
 * Column attribute. ArInvoiceId holds the _idref Guid that an ArInvoice's Id can match, and
 * LineNum numbers the lines under that reference. Tax flags are kept as strings, and tax amounts
 * are kept as non-nullable decimals.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("arivln")]
    public class ArInvoiceLineItem
    {
        [Column("[_idnum]")]
        public Nullable<Guid> Id { get; set; }
        [Column("[_idref]")]
        public Nullable<Guid> ArInvoiceId { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("[linnum]")]
        public int? LineNum { get; set; }
        [Column("[prtnum]")]
        public int? PartNum { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[alpnum]")]
        public string AlphaPartNum { get; set; }
        [Column("[untdsc]")]
        public string Unit { get; set; }
        /// <summary>
        /// Quantity and Price are nullable, but ExtendedPrice is a plain decimal that defaults to
        /// zero. Nothing here computes one of these from the others.
        /// </summary>
        [Column("[linqty]")]
        public decimal? Quantity { get; set; }
        [Column("[linprc]")]
        public decimal? Price { get; set; }
        [Column("[extprc]")]
        public decimal ExtendedPrice { get; set; }
        /// <summary>
        /// This column name and lgract below are written without square brackets, unlike the other
        /// columns in this class.
        /// </summary>
        [Column("taxabl")]
        public string Taxable { get; set; }
        [Column("[hldrte]")]
        public decimal HoldRate { get; set; }
        [Column("[hldamt]")]
        public decimal HoldAmount { get; set; }
        [Column("[bllamt]")]
        public decimal BillAmount { get; set; }
        [Column("[gstsbj]")]
        public string SubjecttoGST { get; set; }
        [Column("[gstamt]")]
        public decimal GSTAmount { get; set; }
        [Column("[pstsbj]")]
        public string SubjecttoPST { get; set; }
        [Column("[pstamt]")]
        public decimal PSTAmount { get; set; }
        [Column("[hstsbj]")]
        public string SubjecttoHST { get; set; }
        [Column("[hstamt]")]
        public decimal HSTAmount { get; set; }
        [Column("lgract")]
        public int? LedgerAccount { get; set; }
        [Column("[subact]")]
        public int? LedgerSubAccount { get; set; }
        /// <summary>
        /// CostCode is held as a nullable decimal here, while BudgetAndSubChangeDetail maps its
        /// cstcde column to a string.
        /// </summary>
        [Column("[cstcde]")]
        public decimal? CostCode { get; set; }
        [Column("[usrdf1]")]
        public string UserDef1 { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        [Column("[invrec]")]
        public int? RelatedInvoiceRecordNum { get; set; }

        public ArInvoiceLineItem()
        {
        }
    }
}
