/*
 * Request body for creating and posting an AP invoice batch, serialized by Newtonsoft under the
 * JsonProperty names. One batch holds a list of invoices, and each invoice holds a list of
 * distribution lines. MaxLength attributes are DataAnnotations limits that Newtonsoft does not
 * check, so they reject input only when a validator runs, and a validator run on the batch does
 * not descend into its lists. Properties marked NullValueHandling.Ignore are dropped when null,
 * while the rest follow the serializer's settings. Money and quantity values are strings, sent
 * exactly as the caller formatted them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.create_and_post {
    /// <summary>
    /// https://api.sagenasvcs.com/swagger/ui/index#!/Api_Operation_Ap_InvoiceBatches_CreateAndPost_v1
    /// </summary>
    public class CreateAndPostActionInput {

        /// <summary>
        /// Ten characters at most: "BATCH00001" passes validation, while an eleven-character id
        /// fails.
        /// </summary>
        [JsonProperty( "Batch" )]
        [MaxLength( 10 )]
        public string Batch { get; set; }

        [JsonProperty( "ApplicationOfOrigin" )]
        [MaxLength( 3 )]
        public string ApplicationOfOrigin { get; set; }

        /// <summary>
        /// This is the only batch field dropped when null; Batch, ApplicationOfOrigin and
        /// BatchSource have no null handling of their own.
        /// </summary>
        [JsonProperty( "Description", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 30 )]
        public string Description { get; set; }

        [JsonProperty( "BatchSource" )]
        [MaxLength( 20 )]
        public string BatchSource { get; set; }

        /// <summary>
        /// Starts as an empty list so invoices can be added without a null check; if nothing is
        /// added, it is written as an empty JSON array rather than null.
        /// </summary>
        [JsonProperty( "InvoiceList" )]
        public List<CreateAndPostActionInput_Invoice> InvoiceList { get; set; } = new List<CreateAndPostActionInput_Invoice>();
    }
    /// <summary>
    /// One invoice inside the batch; its DistributionList carries the line-level accounting detail.
    /// </summary>
    public class CreateAndPostActionInput_Invoice {
        /// <summary>
        /// Non-nullable, so a forgotten assignment serializes DateTime.MinValue instead of being
        /// omitted; InvoiceDate behaves the same way, while the optional dates are nullable and
        /// dropped when null.
        /// </summary>
        [JsonProperty( "AccountingDate" )]
        public DateTime AccountingDate { get; set; }

        /// <summary>
        /// A string, so the caller controls the number format: for example, "125.50" is sent as the
        /// JSON string "125.50", not as a number.
        /// </summary>
        [JsonProperty( "Amount" )]
        public string Amount { get; set; }

        /// <summary>
        /// Code1 and Code2 share a ten-character limit and are omitted when null.
        /// </summary>
        [JsonProperty( "Code1", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string Code1 { get; set; }

        [JsonProperty( "Code2", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string Code2 { get; set; }

        /// <summary>
        /// Unlike the batch Description, this one has no null handling of its own; it is capped at
        /// 30 characters.
        /// </summary>
        [JsonProperty( "Description" )]
        [MaxLength( 30 )]
        public string Description { get; set; }

        /// <summary>
        /// Nullable with NullValueHandling.Ignore, so leaving it unset removes the key from the
        /// request entirely; PaymentDate and ReceivedDate work the same way.
        /// </summary>
        [JsonProperty( "DiscountDate", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? DiscountDate { get; set; }

        [JsonProperty( "DiscountOffered", NullValueHandling = NullValueHandling.Ignore )]
        public string DiscountOffered { get; set; }

        [JsonProperty( "InvoiceDate" )]
        public DateTime InvoiceDate { get; set; }

        /// <summary>
        /// Mapped to the JSON key "Invoice", so renaming the C# property does not change the wire
        /// format; fifteen characters at most.
        /// </summary>
        [JsonProperty( "Invoice" )]
        [MaxLength( 15 )]
        public string InvoiceInvoice { get; set; }

        [JsonProperty( "MiscDeduction", NullValueHandling = NullValueHandling.Ignore )]
        public string MiscDeduction { get; set; }

        [JsonProperty( "PaymentDate", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? PaymentDate { get; set; }

        [JsonProperty( "ReceivedDate", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? ReceivedDate { get; set; }

        /// <summary>
        /// Each summary payee field is dropped when null. The limits are 33 characters for the
        /// address lines, 30 for city and name, 4 for state and 10 for zip.
        /// </summary>
        [JsonProperty( "SummaryPayeeAddress1", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 33 )]
        public string SummaryPayeeAddress1 { get; set; }

        [JsonProperty( "SummaryPayeeAddress2", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 33 )]
        public string SummaryPayeeAddress2 { get; set; }

        [JsonProperty( "SummaryPayeeCity", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 30 )]
        public string SummaryPayeeCity { get; set; }

        [JsonProperty( "SummaryPayeeName", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 30 )]
        public string SummaryPayeeName { get; set; }

        [JsonProperty( "SummaryPayeeState", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 4 )]
        public string SummaryPayeeState { get; set; }

        [JsonProperty( "SummaryPayeeZip", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string SummaryPayeeZip { get; set; }

        /// <summary>
        /// Invoice-level Tax is dropped when null, whereas the distribution-level Tax has no null
        /// handling.
        /// </summary>
        [JsonProperty( "Tax", NullValueHandling = NullValueHandling.Ignore )]
        public string Tax { get; set; }

        /// <summary>
        /// Capped at ten characters, the same limit as VendorCustomFields.Vendor.
        /// </summary>
        [JsonProperty( "Vendor" )]
        [MaxLength( 10 )]
        public string Vendor { get; set; }

        /// <summary>
        /// Starts empty like InvoiceList, so an invoice whose list is never filled is sent with an
        /// empty DistributionList array.
        /// </summary>
        [JsonProperty( "DistributionList" )]
        public List<CreateAndPostActionInput_Distribution> DistributionList { get; set; } = new List<CreateAndPostActionInput_Distribution>();
    }

    /// <summary>
    /// One distribution line of an invoice, with groups of JC, EQ and PM prefixed fields that are
    /// mostly dropped when null. ExpenseDetailId is neither written nor read, so it is lost on any
    /// round trip through JSON.
    /// </summary>
    public class CreateAndPostActionInput_Distribution {
        /// <summary>
        /// Internal key.
        /// Only used for setting output for the action.
        /// </summary>
        [JsonIgnore]
        public string ExpenseDetailId { get; set; }

        /// <summary>
        /// Amount, Description, Exempt1099, ExpenseAccount, JCCategory, JCJob, PayableAccount, Tax
        /// and TaxGroup are the nine line fields with no null handling of their own; under default
        /// settings, a null among them is written as null.
        /// </summary>
        [JsonProperty( "Amount" )]
        public string Amount { get; set; }           

        [JsonProperty( "Authorization", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string Authorization { get; set; }    

        [JsonProperty( "BLStandardItem", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string BLStandardItem { get; set; }

        [JsonProperty( "Code", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string Code { get; set; }

        [JsonProperty( "Description" )]
        [MaxLength( 30 )]
        public string Description { get; set; }

        [JsonProperty( "DiscountOffered", NullValueHandling = NullValueHandling.Ignore )]
        public string DiscountOffered { get; set; }

        /// <summary>
        /// The EQ fields allow up to 12 characters for the cost code and 10 for the id and misc
        /// entries, while the meter and units strings have no limit; each is omitted when null.
        /// </summary>
        [JsonProperty( "EQCostCode", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 12 )]
        public string EQCostCode { get; set; }

        [JsonProperty( "EQID", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string EQID { get; set; }

        [JsonProperty( "EQMeter", NullValueHandling = NullValueHandling.Ignore )]
        public string EQMeter { get; set; }

        [JsonProperty( "EQMiscEntry1", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string EQMiscEntry1 { get; set; }
        
        [JsonProperty( "EQMiscEntry2", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string EQMiscEntry2 { get; set; }

        [JsonProperty( "EQMiscEntryUnits1", NullValueHandling = NullValueHandling.Ignore )]
        public string EQMiscEntryUnits1 { get; set; }

        [JsonProperty( "EQMiscEntryUnits2", NullValueHandling = NullValueHandling.Ignore )]
        public string EQMiscEntryUnits2 { get; set; }

        /// <summary>
        /// A plain bool with no null handling, so an unset value is sent as false.
        /// </summary>
        [JsonProperty( "Exempt1099" )]
        public bool Exempt1099 { get; set; }

        /// <summary>
        /// ExpenseAccount and PayableAccount both allow up to 25 characters and, unlike most fields
        /// here, are not dropped when null.
        /// </summary>
        [JsonProperty( "ExpenseAccount" )]
        [MaxLength( 25 )]
        public string ExpenseAccount { get; set; }

        /// <summary>
        /// Three characters at most; for example, a four-character category fails validation.
        /// </summary>
        [JsonProperty( "JCCategory" )]
        [MaxLength( 3 )]
        public string JCCategory { get; set; }
        
        /// <summary>
        /// Commitment ids allow twelve characters, while JCCommitmentItem has no length limit.
        /// </summary>
        [JsonProperty( "JCCommitment", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 12 )]
        public string JCCommitment { get; set; }

        [JsonProperty( "JCCommitmentItem", NullValueHandling = NullValueHandling.Ignore )]
        public string JCCommitmentItem { get; set; }

        [JsonProperty( "JCCostCode", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 12 )]
        public string JCCostCode { get; set; }

        [JsonProperty( "JCDraw", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 15 )]
        public string JCDraw { get; set; }

        [JsonProperty( "JCExtra", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string JCExtra { get; set; }

        [JsonProperty( "JCJob" )]
        [MaxLength( 10 )]
        public string JCJob { get; set; }

        [JsonProperty( "JCUnits", NullValueHandling = NullValueHandling.Ignore )]
        public string JCUnits { get; set; }

        [JsonProperty( "JCUnitCost", NullValueHandling = NullValueHandling.Ignore )]
        public string JCUnitCost { get; set; }

        [JsonProperty( "JointPayee", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 30 )]
        public string JointPayee { get; set; }

        [JsonProperty( "MiscDeduction", NullValueHandling = NullValueHandling.Ignore )]
        public string MiscDeduction { get; set; }

        [JsonProperty( "MiscDeduction2Percent", NullValueHandling = NullValueHandling.Ignore )]
        public string MiscDeduction2Percent { get; set; }

        [JsonProperty( "PayableAccount" )]
        [MaxLength( 25 )]
        public string PayableAccount { get; set; }

        /// <summary>
        /// The only date on a line; it is nullable and dropped when null, so no default date is
        /// written for it.
        /// </summary>
        [JsonProperty( "PMChargeDate", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? PMChargeDate { get; set; }

        /// <summary>
        /// The PM fields allow up to 30 characters for the description, 20 for the item id, 15 for
        /// the lease and 10 for the other codes; percentages, amounts and the lease revision are
        /// strings with no limit.
        /// </summary>
        [JsonProperty( "PMChargeDescription", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 30 )]
        public string PMChargeDescription { get; set; }

        [JsonProperty( "PMChargeType", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string PMChargeType { get; set; }

        [JsonProperty( "PMItemID", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 20 )]
        public string PMItemID { get; set; }

        [JsonProperty( "PMLease", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 15 )]
        public string PMLease { get; set; }

        [JsonProperty( "PMLeaseRevision", NullValueHandling = NullValueHandling.Ignore )]
        public string PMLeaseRevision { get; set; }

        [JsonProperty( "PMMarkupAmount", NullValueHandling = NullValueHandling.Ignore )]
        public string PMMarkupAmount { get; set; }

        [JsonProperty( "PMMarkupChargeType", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string PMMarkupChargeType { get; set; }

        [JsonProperty( "PMMarkupPercent", NullValueHandling = NullValueHandling.Ignore )]
        public string PMMarkupPercent { get; set; }

        [JsonProperty( "PMProperty", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string PMProperty { get; set; }

        [JsonProperty( "PMTenant", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string PMTenant { get; set; }

        [JsonProperty( "PMUnit", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 10 )]
        public string PMUnit { get; set; }

        [JsonProperty( "Retainage", NullValueHandling = NullValueHandling.Ignore )]
        public string Retainage { get; set; }

        /// <summary>
        /// Unlike the invoice-level Tax, an unset value here is written as null under default
        /// settings.
        /// </summary>
        [JsonProperty( "Tax" )]
        public string Tax { get; set; }

        /// <summary>
        /// Six characters at most.
        /// </summary>
        [JsonProperty( "TaxGroup" )]
        [MaxLength( 6 )]
        public string TaxGroup { get; set; }

        [JsonProperty( "TaxLiability", NullValueHandling = NullValueHandling.Ignore )]
        public string TaxLiability { get; set; }
    }
}
