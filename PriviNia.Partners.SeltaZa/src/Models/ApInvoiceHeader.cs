/*
 * Header record of an accounts-payable invoice, referenced by ApInvoiceDetail lines through Id.
 * InvoiceDate, GlDate and InvoiceAmount are typed, while TranDate, CheckDate, Retention and
 * VatTaxAmt stay strings and are not parsed here.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class ApInvoiceHeader : SeltaZaBase
    {
        public string Id { get; set; }

        public string RecordId { get; set; }

        /// <summary>
        /// Computed on each read and always "H". It has no setter, so neither callers nor a
        /// deserializer can change it.
        /// </summary>
        public string ApInvoiceType => "H";

        public string VendorCode { get; set; }

        public string InvoiceNumber { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue. GlDate, being nullable, stays null
        /// instead.
        /// </summary>
        public DateTime InvoiceDate { get; set; }

        public DateTime? GlDate { get; set; }

        public string TranDate { get; set; }

        public string BatchCode { get; set; }

        public string SubcontractNumber { get; set; }

        public string Status { get; set; }

        public string BankOrCreditAccountCode { get; set; }

        public string CheckNumber { get; set; }

        public string CashGlAccount { get; set; }

        public string ApGlAccount { get; set; }

        public string CheckDate { get; set; }

        public decimal InvoiceAmount { get; set; }

        public string Retention { get; set; }

        public string PoNumber { get; set; }

        public string Remarks { get; set; }

        public string Routing { get; set; }

        public string CardNumber { get; set; }

        public string Imagefilename { get; set; }

        public string CostCenter { get; set; }

        public string VatCode { get; set; }

        public string VatTaxAmt { get; set; }

        public string SourceFilename { get; set; }

        public string InvoiceSource { get; set; }

    }
}
