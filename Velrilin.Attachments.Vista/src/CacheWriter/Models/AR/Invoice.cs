/*
 * Represents one receivable transaction and its nested lines as a Newtonsoft.Json contract. Every
 * property has an explicit JSON key. Optional values are nullable and dropped from output when
 * null, while non-nullable numbers, dates and flags are always written. Money amounts use
 * DecimalConverter both ways. InvoiceLines carries the child rows as an array that is serialized
 * with the parent.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    public class Invoice
    {
        /// <summary>
        /// The parameterless constructor sets nothing, so InvoiceLines starts null until it is
        /// assigned or read from JSON.
        /// </summary>
        public Invoice()
        { }

        [JsonProperty("ARCo")]
        public int ARCo{get;set;}

        /// <summary>
        /// Mth and TransDate are non-nullable DateTime values, so an unset value is written as
        /// DateTime.MinValue rather than omitted.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth{get;set;}

        [JsonProperty("ARTrans")]
        public int ARTrans{get;set;}

        [JsonProperty("ARTransType")]
        [MaxLength(1)]
        public string ARTransType{get;set;}

        [JsonProperty("CustGroup")]
        public int CustGroup{get;set;}

        /// <summary>
        /// Unlike the int Customer on CreditNote, this Customer is nullable, so a transaction may
        /// carry no customer; the key is then omitted.
        /// </summary>
        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        public int? Customer{get;set;}

        [JsonProperty("CustRef", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CustRef{get;set;}

        [JsonProperty("CustPO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CustPO{get;set;}

        [JsonProperty("RecType", NullValueHandling = NullValueHandling.Ignore)]
        public int? RecType{get;set;}

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCo{get;set;}

        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract{get;set;}

        /// <summary>
        /// A C# member cannot share its enclosing type's name, so the JSON key Invoice is bound to
        /// InvoiceInvoice. Code that reads the invoice number must use that property name.
        /// </summary>
        [JsonProperty("Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvoiceInvoice{get;set;}

        [JsonProperty("CheckNo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CheckNo{get;set;}

        [JsonProperty("Source")]
        [MaxLength(10)]
        public string Source{get;set;}

        [JsonProperty("MSCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? MSCo{get;set;}

        [JsonProperty("TransDate")]
        public DateTime TransDate{get;set;}

        [JsonProperty("DueDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DueDate{get;set;}

        [JsonProperty("DiscDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscDate{get;set;}

        [JsonProperty("CheckDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CheckDate{get;set;}

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description{get;set;}

        [JsonProperty("CMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? CMCo{get;set;}

        [JsonProperty("CMAcct", NullValueHandling = NullValueHandling.Ignore)]
        public int? CMAcct{get;set;}

        [JsonProperty("CMDeposit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CMDeposit{get;set;}

        /// <summary>
        /// CreditAmt, Invoiced, Paid, Retainage, DiscTaken, AmountDue and FinanceChg are
        /// non-nullable decimals read and written through DecimalConverter. Each is always present
        /// in output, as 0 when unset.
        /// </summary>
        [JsonProperty("CreditAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CreditAmt{get;set;}

        [JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayTerms{get;set;}

        /// <summary>
        /// AppliedMth and AppliedTrans are both nullable and omitted when null.
        /// </summary>
        [JsonProperty("AppliedMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AppliedMth{get;set;}

        [JsonProperty("AppliedTrans", NullValueHandling = NullValueHandling.Ignore)]
        public int? AppliedTrans{get;set;}

        [JsonProperty("Invoiced")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoiced{get;set;}

        [JsonProperty("Paid")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Paid{get;set;}

        [JsonProperty("Retainage")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Retainage{get;set;}

        [JsonProperty("DiscTaken")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal DiscTaken{get;set;}

        /// <summary>
        /// AmountDue is stored as its own field. Nothing in this class derives it from Invoiced,
        /// Paid, Retainage or DiscTaken, so it must be set alongside them.
        /// </summary>
        [JsonProperty("AmountDue")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal AmountDue{get;set;}

        [JsonProperty("PayFullDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PayFullDate{get;set;}

        [JsonProperty("PurgeFlag")]
        [MaxLength(1)]
        public string PurgeFlag{get;set;}

        [JsonProperty("EditTrans")]
        [MaxLength(1)]
        public string EditTrans{get;set;}

        /// <summary>
        /// BatchId and InUseBatchID are nullable ints dropped from output when null.
        /// </summary>
        [JsonProperty("BatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? BatchId{get;set;}

        [JsonProperty("InUseBatchID", NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchID{get;set;}

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes{get;set;}

        [JsonProperty("ReasonCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ReasonCode{get;set;}

        [JsonProperty("ExcludeFC")]
        [MaxLength(1)]
        public string ExcludeFC{get;set;}

        [JsonProperty("FinanceChg")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal FinanceChg{get;set;}

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID{get;set;}

        /// <summary>
        /// The property is named KeyId but is read and written under the JSON key KeyID.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId{get;set;}

        /// <summary>
        /// No null handling is set, so a null array is written as InvoiceLines: null and an empty
        /// array as []. Each element is converted using InvoiceLine's own mapping.
        /// </summary>
        [JsonProperty("InvoiceLines")]
        public InvoiceLine[] InvoiceLines { get; set; }
    }
}
