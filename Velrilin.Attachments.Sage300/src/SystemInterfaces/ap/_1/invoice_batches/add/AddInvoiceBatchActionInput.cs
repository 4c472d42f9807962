/*
 * Defines the JSON shape of the input for creating an invoice batch: batch header fields, a list
 * of invoices, and a distribution type with many per-line fields. Keys here are spelled without
 * underscores (ApplicationOfOrigin, BatchSource), unlike the underscore names InvoiceBatch uses,
 * so input JSON and read-back JSON spell their keys differently. Amounts, percents and units are
 * carried as strings, and most distribution fields are omitted from output when null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add
{
    public class AddInvoiceBatchActionInput
    {
        /// <summary>
        /// AddInvoiceBatchActionHandler copies Batch into every failure response, so it names the
        /// batch in error results. MaxLength(10) is not enforced by Newtonsoft.Json.
        /// </summary>
        [JsonProperty("Batch")]
        [MaxLength(10)]
        public string Batch { get; set; }
        /// <summary>
        /// The key is "ApplicationOfOrigin", unlike the "Application_of_Origin" key that
        /// InvoiceBatch and the batch reader use.
        /// </summary>
        [JsonProperty("ApplicationOfOrigin")]
        [MaxLength(3)]
        public string ApplicationOfOrigin { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("BatchSource")]
        [MaxLength(20)]
        public string BatchSource { get; set; }
        /// <summary>
        /// The list starts out empty, so input JSON without an InvoiceList key yields an empty list
        /// rather than null. An explicit null in the JSON still replaces it with null.
        /// </summary>
        [JsonProperty("InvoiceList")]
        public List<AddInvoiceBatchActionInputInvoice> InvoiceList { get; set; } = new List<AddInvoiceBatchActionInputInvoice>();
    }

    /// <summary>
    /// Every value here except Exempt1099 and PMChargeDate is a string, so amounts, percents and
    /// units pass through exactly as given.
    /// </summary>
    public class AddInvoiceBatchActionInputDistribution
    {
        /// <summary>
        /// JsonIgnore keeps ExpenseDetailId out of both serialization and deserialization. It can
        /// only be set by code and never travels in the JSON.
        /// </summary>
        [JsonIgnore]
        public string ExpenseDetailId { get; set; }

        /// <summary>
        /// Amount is the only serialized field in this class without NullValueHandling.Ignore, so a
        /// null Amount is written as "Amount": null rather than dropped.
        /// </summary>
        [JsonProperty("Amount")]
        public string Amount { get; set; }

        [JsonProperty("Authorization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Authorization { get; set; }

        [JsonProperty("BLStandardItem", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BLStandardItem { get; set; }

        [JsonProperty("Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Code { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// DiscountOffered and the other amount-like values are strings, so a value like "12.50"
        /// passes through unchanged. No decimal parsing or rounding happens in this class.
        /// </summary>
        [JsonProperty("DiscountOffered", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }

        [JsonProperty("EQCostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EQCostCode { get; set; }

        [JsonProperty("EQID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string EQID { get; set; }

        [JsonProperty("EQMeter", NullValueHandling = NullValueHandling.Ignore)]
        public string EQMeter { get; set; }

        [JsonProperty("EQMiscEntry1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string EQMiscEntry1 { get; set; }

        [JsonProperty("EQMiscEntry2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string EQMiscEntry2 { get; set; }

        [JsonProperty("EQMiscEntryUnits1", NullValueHandling = NullValueHandling.Ignore)]
        public string EQMiscEntryUnits1 { get; set; }

        [JsonProperty("EQMiscEntryUnits2", NullValueHandling = NullValueHandling.Ignore)]
        public string EQMiscEntryUnits2 { get; set; }

        /// <summary>
        /// Exempt1099 is a non-nullable bool, so NullValueHandling.Ignore never applies to it. It
        /// is always written, and it is false unless set.
        /// </summary>
        [JsonProperty("Exempt1099", NullValueHandling = NullValueHandling.Ignore)]
        public bool Exempt1099 { get; set; }

        [JsonProperty("ExpenseAccount", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string ExpenseAccount { get; set; }

        [JsonProperty("JCCategory", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string JCCategory { get; set; }

        [JsonProperty("JCCommitment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string JCCommitment { get; set; }

        /// <summary>
        /// JCCommitmentItem, JCUnits and JCUnitCost have no MaxLength, so no length limit is
        /// recorded for them.
        /// </summary>
        [JsonProperty("JCCommitmentItem", NullValueHandling = NullValueHandling.Ignore)]
        public string JCCommitmentItem { get; set; }

        [JsonProperty("JCCostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string JCCostCode { get; set; }

        [JsonProperty("JCDraw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string JCDraw { get; set; }

        [JsonProperty("JCExtra", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string JCExtra { get; set; }

        [JsonProperty("JCJob", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string JCJob { get; set; }

        [JsonProperty("JCUnits", NullValueHandling = NullValueHandling.Ignore)]
        public string JCUnits { get; set; }

        [JsonProperty("JCUnitCost", NullValueHandling = NullValueHandling.Ignore)]
        public string JCUnitCost { get; set; }

        [JsonProperty("JointPayee", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string JointPayee { get; set; }

        [JsonProperty("MiscDeduction", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }

        [JsonProperty("MiscDeduction2Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Percent { get; set; }

        [JsonProperty("PayableAccount", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string PayableAccount { get; set; }

        /// <summary>
        /// PMChargeDate is a nullable DateTime. It is left out when unset and otherwise written in
        /// Newtonsoft.Json's default ISO 8601 date format.
        /// </summary>
        [JsonProperty("PMChargeDate", NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? PMChargeDate { get; set; }

        [JsonProperty("PMChargeDescription", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PMChargeDescription { get; set; }

        [JsonProperty("PMChargeType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMChargeType { get; set; }

        [JsonProperty("PMItemID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PMItemID { get; set; }

        [JsonProperty("PMLease", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PMLease { get; set; }

        [JsonProperty("PMLeaseRevision", NullValueHandling = NullValueHandling.Ignore)]
        public string PMLeaseRevision { get; set; }

        [JsonProperty("PMMarkupAmount", NullValueHandling = NullValueHandling.Ignore)]
        public string PMMarkupAmount { get; set; }

        [JsonProperty("PMMarkupChargeType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMMarkupChargeType { get; set; }

        [JsonProperty("PMMarkupPercent", NullValueHandling = NullValueHandling.Ignore)]
        public string PMMarkupPercent { get; set; }

        [JsonProperty("PMProperty", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMProperty { get; set; }

        [JsonProperty("PMTenant", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMTenant { get; set; }

        [JsonProperty("PMUnit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMUnit { get; set; }

        [JsonProperty("Retainage", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage { get; set; }

        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        /// <summary>
        /// At six characters, TaxGroup has the shortest MaxLength among the text codes here apart
        /// from JCCategory at three. Like the others, the limit is only metadata.
        /// </summary>
        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string TaxGroup { get; set; }

        [JsonProperty("TaxLiability", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxLiability { get; set; }
    }
}
