/*
 * Entity for one accounts receivable payment line. It carries the amount paid, the discount and
 * credit taken, the posting period and year, and the payment type. It ties the payment to a
 * payment header, client, invoice, ledger account and subaccount through nullable integer keys,
 * each paired with a navigation property by a ForeignKey attribute. Every one of these keys is
 * nullable, so a payment may exist with none of the links.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class ArPayment : Sage100ContractorBase
    {
        [ForeignKey("ArPaymentHeaderSbdId")]
        public ArPaymentHeader ArPaymentHeader { get; set; }
        public int? ArPaymentHeaderSbdId { get; set; }
        public string AccountPaymentReference { get; set; }

        /// <summary>
        /// Obsolete with error set to true, so any code that reads or writes AccountNumber fails to
        /// compile; the ledger account is reached through LedgerAccountSdbId and LedgerAccount.
        /// </summary>
        [Obsolete("Use the LedgerAccountSdbId instead", true)]
        public int? AccountNumber { get; set; }

        /// <summary>
        /// ArInvoiceRecNum is a plain number with no ForeignKey; the stored invoice link is
        /// ArInvoiceSdbId.
        /// </summary>
        public int? ArInvoiceRecNum { get; set; }
        public string Description { get; set; }
        public string Note { get; set; }
        public string TransactionNumber { get; set; }
        public DateTime? TransactionDate { get; set; }

        public int? Period { get; set; }
        public decimal? AmountPaid { get; set; }
        public decimal? DiscountTaken { get; set; }
        public decimal? CreditTaken { get; set; }

        /// <summary>
        /// <inheritdoc cref="Sage100ContractorBase.RecordNumber"/>
        /// </summary>
        public int? LedgerReferenceNumber { get; set; }

        public int? PostingYear { get; set; }
        public Sage100PaymentType PaymentType { get; set; }

        public int? AchPaymentBatchNumber { get; set; }


        [ForeignKey("ClientSdbId")]
        public virtual Client Client { get; set; }
        public int? ClientSdbId { get; set; }

        [ForeignKey("ArInvoiceSdbId")]
        public virtual ArInvoice ArInvoice { get; set; }
        public int? ArInvoiceSdbId { get; set; }

        public int? LedgerAccountSdbId { get; set; }

        [ForeignKey("LedgerAccountSdbId")]
        public virtual LedgerAccount LedgerAccount { get; set; }

        public int? LedgerSubaccountSdbId { get; set; }

        [ForeignKey("LedgerSubaccountSdbId")]
        public virtual LedgerSubaccount LedgerSubaccount { get; set; }


        /// <summary>
        /// Other is defined as Check, so both names share the value 10 and a stored 10 cannot tell
        /// them apart; turning 10 back into a name may give either.
        /// </summary>
        public enum Sage100PaymentType
        {
            /// <summary>
            /// 10
            /// </summary>
            Check = 10,

            /// <summary>
            /// 30
            /// </summary>
            Electronic = 30,

            /// <summary>
            /// 10
            /// </summary>
            Other = Check,

            /// <summary>
            /// 26
            /// </summary>
            CreditCard = 26
        }
    }
}
