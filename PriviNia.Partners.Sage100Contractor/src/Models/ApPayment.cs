/*
 * Records one accounts-payable payment line, grouped under an optional ApPaymentHeader and linked
 * by integer keys to a vendor, an optional invoice, a ledger account and an optional ledger
 * subaccount.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class ApPayment : Sage100ContractorBase
    {
        [ForeignKey("ApPaymentHeaderSdbId")]
        public ApPaymentHeader ApPaymentHeader { get; set; }

        public int? ApPaymentHeaderSdbId { get; set; }

        public string AccountPaymentReference { get; set; } // Original field from APPAYMENT is "REF2"

        public string Description { get; set; }

        public string PaymentType { get; set; }

        /// <summary>
        /// Non-nullable, so an unset amount reads as 0.
        /// </summary>
        public decimal Amount { get; set; }
        
        public string Note { get; set; }
        
        public DateTime? TransactionDate { get; set; }
        public string TransactionNumber { get; set; }

        public decimal? DiscountTaken { get; set; }
        public decimal? CreditTaken { get; set; }

        /// <summary>
        /// Vendor and ledger account keys are non-nullable ints, so both links are required; the
        /// invoice and subaccount keys are nullable.
        /// </summary>
        public int VendorSdbId { get; set; }
        
        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }

        public int? ApInvoiceSdbId { get; set; }

        [ForeignKey("ApInvoiceSdbId")]
        public virtual ApInvoice ApInvoice { get; set; }

        public int LedgerAccountSdbId { get; set; }

        [ForeignKey("LedgerAccountSdbId")]
        public virtual LedgerAccount LedgerAccount { get; set; }

        public int? LedgerSubaccountSdbId { get; set; }

        [ForeignKey("LedgerSubaccountSdbId")]
        public virtual LedgerSubaccount LedgerSubaccount { get; set; }
    }
}
