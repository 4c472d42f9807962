/*
 * Describes an accounts-payable invoice header as a record that Json.NET can read and write, with
 * each property tied to a fixed JSON key by JsonProperty. Because of that binding, renaming a C#
 * property leaves the wire format unchanged, but editing a key string breaks existing payloads.
 * Properties marked NullValueHandling.Ignore are dropped from output when null. The rest follow
 * the serializer's own null setting, which by default writes an explicit null. The MaxLength
 * attributes take effect only when a DataAnnotations validator runs over the object, since
 * Json.NET accepts longer strings. The invoice's lines travel nested in the same JSON object.
 */
namespace Velrilin.Attachments.Vista.CacheWriter.Models.AP
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using PriviNia.Core.SchemaTools;
    using System.ComponentModel.DataAnnotations;
    public class Invoice
    {
        /// <summary>
        /// The company, month and transaction keys are non-nullable value types, so a payload that
        /// omits them still deserializes: the ints become 0 and Mth becomes DateTime.MinValue. A
        /// zero therefore cannot be told apart from a missing key.
        /// </summary>
        [JsonProperty("APCo")]
        public int ApCo { get; set; }

        /// <summary>
        /// The month is read and written as a full DateTime, so its text form and time-zone
        /// treatment depend on the serializer's date settings.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("APTrans")]
        public int ApTrans { get; set; }

        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        [JsonProperty("Vendor")]
        public int Vendor { get; set; }

        /// <summary>
        /// This is the first of the ignored-when-null strings. On output a null InvId leaves no
        /// "InvId" key at all. On input a JSON null is skipped and the property keeps its current
        /// value.
        /// </summary>
        [JsonProperty("InvId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvId { get; set; }

        [JsonProperty("APRef", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ApRef { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("InvDate")]
        public DateTime InvDate { get; set; }

        [JsonProperty("DiscDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscDate { get; set; }

        [JsonProperty("DueDate")]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// InvTotal cannot be null, so it is written on every serialization and always passes
        /// through DecimalConverter in both directions. A missing key on input leaves it at 0m.
        /// </summary>
        [JsonProperty("InvTotal")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal InvTotal { get; set; }

        [JsonProperty("HoldCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string HoldCode { get; set; }

        [JsonProperty("PayControl", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayControl { get; set; }

        /// <summary>
        /// PayMethod has no Ignore setting, so a null is written as an explicit null.
        /// MaxLengthAttribute treats null as valid, so validation only rejects strings of two or
        /// more characters.
        /// </summary>
        [JsonProperty("PayMethod")]
        [MaxLength(1)]
        public string PayMethod { get; set; }

        /// <summary>
        /// CmCo is required and defaults to 0, while CmAcct is nullable and omitted when unset, so
        /// a company can be present without an account.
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

        /// <summary>
        /// PayState must fit in 4 characters under validation, so a 5-character value fails
        /// validation but still serializes without error.
        /// </summary>
        [JsonProperty("PayState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string PayState { get; set; }

        [JsonProperty("PayZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string PayZip { get; set; }

        [JsonProperty("OpenYN")]
        [MaxLength(1)]
        public string OpenYn { get; set; }

        [JsonProperty("InUseMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InUseMth { get; set; }

        [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchId { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("Purge")]
        [MaxLength(1)]
        public string Purge { get; set; }

        [JsonProperty("InPayControl")]
        [MaxLength(1)]
        public string InPayControl { get; set; }

        [JsonProperty("PayAddInfo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PayAddInfo { get; set; }

        [JsonProperty("DocName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(128)]
        public string DocName { get; set; }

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

        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        [JsonProperty("AmtType2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType2 { get; set; }

        [JsonProperty("Amount2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount2 { get; set; }

        [JsonProperty("AmtType3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType3 { get; set; }

        [JsonProperty("Amount3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount3 { get; set; }

        [JsonProperty("SeparatePayYN")]
        [MaxLength(1)]
        public string SeparatePayYn { get; set; }

        [JsonProperty("ChkRev")]
        [MaxLength(1)]
        public string ChkRev { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// A Guid? deserializes from a JSON string in a GUID format that Json.NET recognises, and a
        /// null leaves the property untouched.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("AddressSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddressSeq { get; set; }

        /// <summary>
        /// KeyId is an int here, so a JSON number outside the Int32 range makes deserialization
        /// throw instead of truncating the value.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// SlKeyId is a long? and carries wider values than KeyId; it is left out of output when it
        /// has no value.
        /// </summary>
        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlKeyId { get; set; }

        [JsonProperty("PayCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string PayCountry { get; set; }

        /// <summary>
        /// InvoiceLines has no null handling of its own, so a header without the key deserializes
        /// with a null array, not an empty one. Code that iterates it needs a null check first.
        /// </summary>
        [JsonProperty("InvoiceLines")]
        public InvoiceLine[] InvoiceLines { get; set; }
    }
}
