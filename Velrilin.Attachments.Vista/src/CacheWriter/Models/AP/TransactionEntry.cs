/*
 * Holds one transaction entry as a flat set of settable properties mapped to fixed JSON key names
 * through Newtonsoft.Json attributes, together with its lines in the InvoiceLines array. As in the
 * line model, nullable members marked NullValueHandling.Ignore are dropped from output when null,
 * non-nullable numbers and dates are always written, and money amounts pass through
 * DecimalConverter. No member computes or checks anything, so any agreement between entry fields
 * and line fields (such as InvTotal and line amounts) rests on whatever fills the object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AP
{
    /// <summary>
    /// The MaxLength limits on the string members are metadata for DataAnnotations validation. They
    /// do not stop longer values from being assigned or serialized.
    /// </summary>
    public class TransactionEntry
    {
        /// <summary>
        /// Co, Mth, BatchId and BatchSeq are non-nullable, so they are always written. They keep 0
        /// or DateTime.MinValue when the JSON has no matching key.
        /// </summary>
        [JsonProperty("Co")]
        public int Co { get; set; }
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }
        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }
        [JsonProperty("BatchTransType")]
        [MaxLength(1)]
        public string BatchTransType { get; set; }
        /// <summary>
        /// ApTrans is nullable here and omitted from output while null, unlike the non-nullable
        /// ApTrans on InvoiceLine.
        /// </summary>
        [JsonProperty("APTrans", NullValueHandling = NullValueHandling.Ignore)]
        public int? ApTrans { get; set; }
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }
        [JsonProperty("Vendor")]
        public int Vendor { get; set; }
        [JsonProperty("APRef", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ApRef { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// InvDate and DueDate are non-nullable DateTime values that always serialize, whereas
        /// DiscDate is nullable and dropped when unset.
        /// </summary>
        [JsonProperty("InvDate")]
        public DateTime InvDate { get; set; }
        [JsonProperty("DiscDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscDate { get; set; }
        [JsonProperty("DueDate")]
        public DateTime DueDate { get; set; }
        [JsonProperty("InvTotal"),
         JsonConverter(typeof(DecimalConverter))]
        public decimal InvTotal { get; set; }
        [JsonProperty("HoldCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string HoldCode { get; set; }
        [JsonProperty("PayControl", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayControl { get; set; }
        /// <summary>
        /// PayMethod and the other one-character flag strings without NullValueHandling.Ignore,
        /// such as PrePaidYn, V1099Yn and PaidYn, are written as JSON null when not set.
        /// </summary>
        [JsonProperty("PayMethod")]
        [MaxLength(1)]
        public string PayMethod { get; set; }
        /// <summary>
        /// CmCo is required and always serialized, while CmAcct beside it is an optional int that
        /// disappears from output when null.
        /// </summary>
        [JsonProperty("CMCo")]
        public int CmCo { get; set; }
        [JsonProperty("CMAcct", NullValueHandling = NullValueHandling.Ignore)]
        public int? CmAcct { get; set; }
        [JsonProperty("PrePaidYN")]
        [MaxLength(1)]
        public string PrePaidYn { get; set; }
        [JsonProperty("PrePaidMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PrePaidMth { get; set; }
        [JsonProperty("PrePaidDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PrePaidDate { get; set; }
        [JsonProperty("PrePaidChk", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PrePaidChk { get; set; }
        [JsonProperty("PrePaidSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? PrePaidSeq { get; set; }
        [JsonProperty("PrePaidProcYN")]
        [MaxLength(1)]
        public string PrePaidProcYn { get; set; }
        [JsonProperty("V1099YN")]
        [MaxLength(1)]
        public string V1099Yn { get; set; }
        [JsonProperty("V1099Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string V1099Type { get; set; }
        [JsonProperty("V1099Box", NullValueHandling = NullValueHandling.Ignore)]
        public int? V1099Box { get; set; }
        [JsonProperty("PayOverrideYN")]
        [MaxLength(1)]
        public string PayOverrideYn { get; set; }
        [JsonProperty("PayName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PayName { get; set; }
        [JsonProperty("PayAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PayAddress { get; set; }
        [JsonProperty("PayCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PayCity { get; set; }
        [JsonProperty("PayState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string PayState { get; set; }
        [JsonProperty("PayZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string PayZip { get; set; }
        [JsonProperty("InvId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvId { get; set; }
        [JsonProperty("UIMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UiMth { get; set; }
        [JsonProperty("UISeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? UiSeq { get; set; }
        [JsonProperty("PayAddInfo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PayAddInfo { get; set; }
        [JsonProperty("DocName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(128)]
        public string DocName { get; set; }
        [JsonProperty("MSCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? MsCo { get; set; }
        [JsonProperty("MSInv", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MsInv { get; set; }
        [JsonProperty("AddendaTypeId", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddendaTypeId { get; set; }
        [JsonProperty("PRCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? PrCo { get; set; }
        [JsonProperty("Employee", NullValueHandling = NullValueHandling.Ignore)]
        public int? Employee { get; set; }
        [JsonProperty("DLcode", NullValueHandling = NullValueHandling.Ignore)]
        public int? DLcode { get; set; }
        [JsonProperty("TaxFormCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxFormCode { get; set; }
        [JsonProperty("TaxPeriodEndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? TaxPeriodEndDate { get; set; }
        [JsonProperty("AmountType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmountType { get; set; }
        /// <summary>
        /// Amount, Amount2 and Amount3 are the only nullable decimals in the model. A null value is
        /// left out of the output, while 0 is still written through DecimalConverter.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore),
         JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }
        [JsonProperty("AmtType2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType2 { get; set; }
        [JsonProperty("Amount2", NullValueHandling = NullValueHandling.Ignore),
         JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount2 { get; set; }
        [JsonProperty("AmtType3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType3 { get; set; }
        [JsonProperty("Amount3", NullValueHandling = NullValueHandling.Ignore),
         JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount3 { get; set; }
        [JsonProperty("SeparatePayYN")]
        [MaxLength(1)]
        public string SeparatePayYn { get; set; }
        [JsonProperty("ChkRev")]
        [MaxLength(1)]
        public string ChkRev { get; set; }
        [JsonProperty("PaidYN")]
        [MaxLength(1)]
        public string PaidYn { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("AddressSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddressSeq { get; set; }
        /// <summary>
        /// KeyId is non-nullable and always serialized, so an entry built in code without setting
        /// it goes out with KeyID 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// SlKeyId is a long here too, matching the type used on InvoiceLine.
        /// </summary>
        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlKeyId { get; set; }
        [JsonProperty("PayCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string PayCountry { get; set; }
        /// <summary>
        /// InvoiceLines has no NullValueHandling setting, so a null array is written as
        /// "InvoiceLines": null. An absent key leaves the property null on read, and code that
        /// iterates it must allow for that. Each element is a TransactionEntryInvoiceLine, not the
        /// InvoiceLine type.
        /// </summary>
        [JsonProperty("InvoiceLines")]
        public TransactionEntryInvoiceLine[] InvoiceLines { get; set; }
    }
}
