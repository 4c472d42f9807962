/*
 * Maps one row of the apivln table, a single line of an accounts-payable invoice, onto an object
 * through Table and Column attributes. ApInvoiceId holds a Guid in the _idref column, next to the
 * line's own Id. Total is the only computed member: it returns an explicitly set value if there is
 * one and otherwise derives price times quantity. Getter-only members return fixed empty strings
 * or zeros. InsertUser reads the current Windows identity each time it is read. CostType and
 * CostCode are plain properties with no column mapping.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("apivln")]
    public class ApInvoiceLineItem
    {
        /// <summary>
        /// Backing store for Total; null means no explicit total was set, which makes the getter
        /// fall back to price times quantity.
        /// </summary>
        private decimal? _total;

        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        [Column("[_idref]")]
        public Guid? ApInvoiceId { get; set; }

        [Column("[recnum]")]
        public Int32? RecordNum { get; set; }

        [Column("[linnum]")]
        public Int32? LineNum { get; set; }

        [Column("[prtnum]")]
        public Int64? PartNum { get; set; }

        [Column("[prtdsc]")]
        public String PartDescription { get; set; }

        [Column("[alpnum]")]
        public String AlphaPartNum { get { return ""; } }

        [Column("[untdsc]")]
        public String Unit { get; set; }

        [Column("[linqty]")]
        public decimal? Quantity { get; set; }

        [Column("[linprc]")]
        public decimal? Price { get; set; }

        [Column("[extttl]")]
        public decimal? Total
        {
            get
            {
                // Assigning null to Total clears any override, so later reads compute the value
                // again.
                if (!_total.HasValue)
                {
                    // Both inputs must be present; if either Price or Quantity is null, Total is
                    // null rather than zero.
                    if (Price.HasValue && Quantity.HasValue)
                    {
                        // Example: Price 2.50 and Quantity 4 give a Total of 10.00, computed on
                        // each read, so later changes to Price or Quantity are reflected.
                        return Price.Value * Quantity.Value;
                    }

                    return null;
                }

                // An explicit value wins even when it disagrees with Price times Quantity; setting
                // 9.00 with the inputs above still returns 9.00.
                return _total;
            }
            set
            {
                _total = value;
            }
        }

        [Column("[hldamt]")]
        public decimal? Holdback { get { return 0.00M; } }

        /// <summary>
        /// Obsolete makes the compiler warn wherever this property is referenced; it always returns
        /// 0.00.
        /// </summary>
        [Column("[invamt]")]
        [Obsolete("Don't use this in your coed. It should just be default")]
        public decimal? InvoiceAmount { get { return 0.00M; } }

        [Column("[taxcde]")]
        public Int32? TaxCode { get; set; }

        [Column("[gstamt]")]
        public decimal? GSTAmount { get { return 0.00M; } }

        [Column("[pstamt]")]
        public decimal? PSTAmount { get { return 0.00M; } }

        [Column("[hstamt]")]
        public decimal? HSTAmount { get { return 0.00M; } }

        [Column("[actnum]")]
        public Int32? LedgerAccountRecnum { get; set; }

        [Column("[subact]")]
        public Int32? Subaccount { get; set; }

        [Column("[invloc]")]
        public Int32? Location { get; set; }

        [Column("[sernum]")]
        public String PartSerialNum { get { return ""; } }

        [Column("[usrdf1]")]
        public String UserDefined { get { return ""; } }

        [Column("[gstsbj]")]
        public String SubjecttoGST { get { return ""; } }

        [Column("[gstovr]")]
        public String GSTAmountOverriden { get { return ""; } }

        [Column("[pstsbj]")]
        public String SubjecttoPST { get { return ""; } }

        [Column("[pstovr]")]
        public String PSTAmountOverriden { get { return ""; } }

        [Column("[hstsbj]")]
        public String SubjecttoHST { get { return ""; } }

        [Column("[hstovr]")]
        public String HSTAmountOverriden { get { return ""; } }

        [Column("[hldovr]")]
        public String HoldbackOverriden { get { return ""; } }

        [Column("[linref]")]
        public String SubcontractLineReferenceNum { get; set; }

        [Column("[invrec]")]
        public Int32? RelatedInvoiceRecordNum { get { return 0; } }

        /// <summary>
        /// Evaluated on every read, so it returns the name of whatever Windows account the process
        /// runs under at that moment.
        /// </summary>
        [Column("[insusr]")]
        public String InsertUser { get { return System.Security.Principal.WindowsIdentity.GetCurrent().Name; } }

        /// <summary>
        /// CostType and CostCode carry no Column attribute, so neither is tied to an apivln column.
        /// </summary>
        public Int32? CostType { get; set; }

        public decimal? CostCode { get; set; }
    }
}
