/*
 * Describes one row of the acppmt table for an attribute-based data mapper: each Column attribute
 * ties a property to a bracketed column name. The amount columns and the batch number are
 * non-nullable, so unset values read as zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("acppmt")]
    public class ApPayment
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[_idref]")]
        public Guid? AccountPaymentReference { get; set; }
        [Column("[recnum]")]
        public int? RecordNumber { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[chknum]")]
        public string TransNumber { get; set; }
        // ReSharper disable once InconsistentNaming
        [Column("[chkdte]")]
        public DateTime? Date { get; set; }
        [Column("[actper]")]
        public int? Period { get; set; }
        /// <summary>
        /// The three amount columns are plain decimal rather than nullable, so a newly created
        /// payment starts with zero in each.
        /// </summary>
        [Column("[amount]")]
        public decimal AmountPaid { get; set; }
        [Column("[dsctkn]")]
        public decimal DiscountTaken { get; set; }
        [Column("[aplcrd]")]
        public decimal CreditTaken { get; set; }
        [Column("[lgrrec]")]
        public int? LedgerRefNumber { get; set; }
        [Column("[achbch]")]
        public int AchPaymentBatchNumber { get; set; }
        [Column("[postyr]")]
        public int? PostingYear { get; set; }

        /// <summary>
        /// The five properties from here down have no Column attribute, so their mapping rests on
        /// the mapper's defaults.
        /// </summary>
        public int? AccountNumber { get; set; }
        public int? SubaccountNumber { get; set; }

        public int ApInvoiceRecNum { get; set; }
        public string PaymentType { get; set; }
        public string Note { get; set; }
    }
}
