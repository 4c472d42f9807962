/*
 * Maps a row of the acrpmt table to an object. The first twelve properties carry Column
 * attributes; the last five carry none, so this class names no column for them.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("acrpmt")]
    public class ArPayment
    {
        [Column("[_idnum]")] public System.Guid? Id { get; set; }
        [Column("[_idref]")] public System.Guid? AccountPaymentReference { get; set; }
        [Column("[recnum]")] public int? ArInvoiceRecNum { get; set; }
        [Column("[dscrpt]")] public string Description { get; set; }
        [Column("[chknum]")] public string TransactionNumber { get; set; }
        [Column("[chkdte]")] public System.DateTime? TransactionDate { get; set; }
        /// <summary>
        /// Period maps actper here, while JobCost maps its own Period property to a different
        /// column, actprd.
        /// </summary>
        [Column("[actper]")] public int? Period { get; set; }
        [Column("[amount]")] public decimal? AmountPaid { get; set; }
        [Column("[dsctkn]")] public decimal? DiscountTaken { get; set; }
        [Column("[aplcrd]")] public decimal? CreditTaken { get; set; }
        [Column("[lgrrec]")] public int? LedgerReferenceNumber { get; set; }
        [Column("[postyr]")] public int? PostingYear { get; set; }
        public int? AccountNumber { get; set; }
        public int? SubaccountNumber { get; set; }
        /// <summary>
        /// PaymentType is the only non-nullable property, so an object created without setting it
        /// holds 0 rather than null.
        /// </summary>
        public int PaymentType { get; set; }
        public string Payee { get; set; }
        public string Note { get; set; }
    }
}
