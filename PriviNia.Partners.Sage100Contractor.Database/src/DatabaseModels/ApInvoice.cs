/*
 * Maps one row of the acpinv table onto an object, with Table and Column attributes naming the
 * table and each bracketed column. Settable properties carry values the caller supplies, such as
 * invoice number, vendor, job, dates and money amounts. Getter-only properties cannot be assigned
 * and always return a fixed value, mostly an empty string or 0.00, so every instance reports the
 * same value for those columns. ApInvoiceLineItems holds the invoice's lines but has no Column
 * attribute, and ToString dumps every public property for inspection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("acpinv")]
    public class ApInvoice
    {
        /// <summary>
        /// Carries no Column attribute, so unlike the other properties it names no acpinv column;
        /// it only holds the ApInvoiceLineItem objects kept with this header.
        /// </summary>
        public IEnumerable<ApInvoiceLineItem> ApInvoiceLineItems { get; set; }

        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        [Column("[recnum]")]
        public Int32? RecordNumber { get; set; }

        [Column("[invnum]")]
        public String InvoiceNumber { get; set; }

        /// <summary>
        /// Getter-only with a constant result: no instance can carry an order number, and each read
        /// gives an empty string.
        /// </summary>
        [Column("[pchord]")]
        public String OrderNumber { get { return ""; } }

        [Column("[ctcnum]")]
        public String SubcontractNumber { get { return ""; } }

        [Column("[vndnum]")]
        public Int32? VendorId { get; set; }

        [Column("[jobnum]")]
        public Int32? JobId { get; set; }

        [Column("[phsnum]")]
        public Int32? PhaseId { get; set; }

        [Column("[dscrpt]")]
        public String Description { get; set; }

        [Column("[invdte]")]
        public DateTime? InvoiceDate { get; set; }

        [Column("[duedte]")]
        public DateTime? DueDate { get; set; }

        [Column("[refnum]")]
        public String ReferenceNumber { get { return ""; } }

        [Column("[dscdte]")]
        public DateTime? DiscountDate { get; set; }

        /// <summary>
        /// Fixed at 1 for every instance, whatever other values the invoice holds.
        /// </summary>
        [Column("[invtyp]")]
        public Int32? Type { get { return 1; } }

        [Column("[status]")]
        public Int32? Status { get; set; }

        [Column("[payee2]")]
        public String SecondaryPayee { get { return ""; } }

        [Column("[usrdf1]")]
        public String UserDefinedField1 { get { return ""; } }

        [Column("[usrdf2]")]
        public String UserDefinedField2 { get { return ""; } }

        [Column("[dscavl]")]
        public decimal? Discount { get { return 0.00M; } }

        [Column("[retain]")]
        public decimal? Retention { get { return 0.00M; } }

        [Column("[setpay]")]
        public decimal? SetToPay { get; set; }

        [Column("[amtpad]")]
        public decimal? AmountPaid { get; set; }

        [Column("[dsctkn]")]
        public decimal? DiscCredit { get { return 0.00M; } }

        [Column("[invttl]")]
        public decimal? InvoiceTotal { get; set; }

        [Column("[adjust]")]
        public decimal? Variance { get { return 0.00M; } }

        [Column("[freigh]")]
        public decimal? Freight { get { return 0.00M; } }

        [Column("[ttlpad]")]
        public decimal? TotalPaid { get; set; }

        [Column("[invbal]")]
        public decimal? InvoiceBalance { get; set; }

        [Column("[invnet]")]
        public decimal? NetDue { get; set; }

        /// <summary>
        /// Initialised to an empty string so a new instance does not start with null notes; a
        /// caller can still assign null.
        /// </summary>
        [Column("[ntetxt]")]
        public String Notes { get; set; } = "";

        [Column("[actper]")]
        public Int32? Period { get; set; }

        [Column("[entdte]")]
        public DateTime? EnteredDate { get; set; }

        [Column("[lgrrec]")]
        public Int32? LinkNumber { get; set; }

        /// <summary>
        /// Returns the same literal user name for every invoice rather than any identity read at
        /// run time.
        /// </summary>
        [Column("[usrnme]")]
        public String UserName { get { return "supervisor"; } }

        /// <summary>
        /// Batch number is fixed at 1 and the hot-list flag below at 0 for every instance.
        /// </summary>
        [Column("[btcnum]")]
        public Int32? BatchNumber { get { return 1; } }

        [Column("[hotlst]")]
        public Int32? HotList { get { return 0; } }

        [Column("[shpnum]")]
        public String ShippingNumber { get { return ""; } }

        [Column("[cmpamt]")]
        public decimal? WorkComp { get { return 0.00M; } }

        [Column("[usetax]")]
        public decimal? UseTaxRate { get { return 0.00M; } }

        [Column("[vodrec]")]
        public Int32? EditVoidRef { get { return 0; } }

        [Column("[subttl]")]
        public decimal? SubTotal { get { return 0.00M; } }

        [Column("[hldamt]")]
        public decimal? HoldbackAmount { get { return 0.00M; } }

        [Column("[hldbll]")]
        public decimal? HoldBackBilled { get { return 0.00M; } }

        [Column("[hldrem]")]
        public decimal? HoldBackRemainder { get { return 0.00M; } }

        [Column("[pstamt]")]
        public decimal? ProvincialSalesTax { get { return 0.00M; } }

        [Column("[qstamt]")]
        public decimal? QuebecSalesTax { get { return 0.00M; } }

        [Column("[gstamt]")]
        public decimal? GoodsAndServicesTax { get { return 0.00M; } }

        [Column("[hstamt]")]
        public decimal? HarmonizedSalesTax { get { return 0.00M; } }

        [Column("[invamt]")]
        public decimal? InvoiceAmount { get { return 0.00M; } }

        [Column("[slstax]")]
        public decimal? GstOverHstTax { get { return 0.00M; } }

        [Column("[postyr]")]
        public Int32? PostingYear { get; set; }

        /// <summary>
        /// Unlike the other fixed numeric columns, which return zero, the tax code is fixed at
        /// null.
        /// </summary>
        [Column("[taxcde]")]
        public Int32? TaxCode { get { return null; } }

        [Column("[rcpamt]")]
        public decimal? RecieptAmount { get { return 0.00M; } }

        //for debugging
        public override string ToString()
        {
            // Built by repeated concatenation, one "Name: value" line per property.
            string s = "";

            // Reflection covers every public property, including ApInvoiceLineItems, which prints
            // through the collection's own ToString rather than listing its lines.
            foreach (PropertyInfo info in GetType().GetProperties())
            {
                // String.Format renders a null value as empty, so an unset InvoiceDate prints as
                // "InvoiceDate: "; a fixed decimal keeps its scale, so Freight prints "Freight:
                // 0.00".
                s = s + String.Format("{0}: {1}", info.Name, info.GetValue(this, null)) + Environment.NewLine;
            }

            return s;
        }
    }
}
