/*
 * Carries one transaction entry as a JSON payload. Each property is bound by JsonProperty to a
 * fixed wire key, so the C# names can change without changing the JSON. Optional members are
 * nullable types or strings marked NullValueHandling.Ignore, which Newtonsoft leaves out when they
 * are null. Required members are always emitted, with their type's default if never set. MaxLength
 * limits apply only when a DataAnnotations validator checks the object, never during
 * serialization, and nested invoice lines travel in the InvoiceLines list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class ApTransactionEntry
    {
        /// <summary>
        /// BatchId, Co, Mth and BatchSeq are non-nullable and have no null handling, so each is
        /// always written. An unset Mth goes out as DateTime.MinValue, and a JSON null for any of
        /// them makes Newtonsoft throw instead of keeping the default.
        /// </summary>
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }
        [JsonProperty("Co")]
        public int Co { get; set; }
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }
        /// <summary>
        /// This is a single-character code with no NullValueHandling.Ignore, so an unset value is
        /// serialized as an explicit null rather than omitted.
        /// </summary>
        [JsonProperty("BatchTransType")]
        [MaxLength(1)]
        public string BatchTransType { get; set; }
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }
        [JsonProperty("Vendor")]
        public int Vendor { get; set; }
        /// <summary>
        /// The wire key is APRef, not ApRef, because the JsonProperty string decides the key;
        /// renaming the property leaves the JSON unchanged.
        /// </summary>
        [JsonProperty("APRef", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ApRef { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("InvDate")]
        public DateTime InvDate { get; set; }
        /// <summary>
        /// DiscDate is optional and dropped when null, whereas InvDate and DueDate are plain
        /// DateTime and are always sent, as DateTime.MinValue if unset.
        /// </summary>
        [JsonProperty("DiscDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscDate { get; set; }
        [JsonProperty("DueDate")]
        public DateTime DueDate { get; set; }
        /// <summary>
        /// InvTotal is always emitted, as 0 when never set. It has no custom converter, unlike the
        /// amounts in ContractMaster, so Newtonsoft's default decimal handling applies.
        /// </summary>
        [JsonProperty("InvTotal")]
        public decimal InvTotal { get; set; }
        [JsonProperty("HoldCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string HoldCode { get; set; }
        [JsonProperty("PayControl", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayControl { get; set; }
        [JsonProperty("PayMethod")]
        [MaxLength(1)]
        public string PayMethod { get; set; }
        /// <summary>
        /// CmCo is required and sent as 0 if unset, while CmAcct beside it may be absent from the
        /// JSON entirely.
        /// </summary>
        [JsonProperty("CMCo")]
        public int CmCo { get; set; }
        [JsonProperty("CMAcct", NullValueHandling = NullValueHandling.Ignore)]
        public int? CmAcct { get; set; }
        /// <summary>
        /// This flag and the other MaxLength(1) flags in the class have no null handling, so a
        /// missing flag is sent as null. A string longer than one character is rejected only where
        /// validation runs.
        /// </summary>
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
        /// <summary>
        /// Each pay-to address field is optional and omitted on its own; nothing in this class
        /// requires them to be set together.
        /// </summary>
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
        /// <summary>
        /// AmountType/Amount, AmtType2/Amount2 and AmtType3/Amount3 form three label/value pairs.
        /// Every member is nullable and omitted independently, so a type can be sent without its
        /// amount and the reverse.
        /// </summary>
        [JsonProperty("AmountType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmountType { get; set; }
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? Amount { get; set; }
        [JsonProperty("AmtType2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType2 { get; set; }
        [JsonProperty("Amount2", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? Amount2 { get; set; }
        [JsonProperty("AmtType3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AmtType3 { get; set; }
        [JsonProperty("Amount3", NullValueHandling = NullValueHandling.Ignore)]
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
        /// <summary>
        /// KeyId is a non-nullable int with no null handling, so an entry built without an id
        /// serializes KeyID as 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// Notes has no MaxLength, so no length check applies to it even under validation.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        /// <summary>
        /// The attachment id is a nullable Guid and is left out when null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("AddressSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddressSeq { get; set; }
        [JsonProperty("SLKeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlKeyId { get; set; }
        [JsonProperty("PayCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string PayCountry { get; set; }
        /// <summary>
        /// InvoiceLines is omitted only when the list is null; an empty list is still written as
        /// [].
        /// </summary>
        [JsonProperty("InvoiceLines", NullValueHandling = NullValueHandling.Ignore)]
        public List<Invoiceline> InvoiceLines { get; set; }
    }
}
