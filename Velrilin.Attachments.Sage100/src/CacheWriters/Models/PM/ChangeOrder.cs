/*
 * Holds a change order header together with its prime and budget/subcontract detail lines as a
 * Json.NET data object, so one serialized object carries the whole change order with its lines
 * nested under two array keys. Each property is bound to a JSON key by JsonProperty, and several
 * keys differ from the C# names in casing or spelling. The JSON contract therefore depends on the
 * attribute string, not the property name. Nullable fields and both arrays use
 * NullValueHandling.Ignore and disappear from the output when null, while value-type fields are
 * always written.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM
{
    public class ChangeOrder
    {
        /// <summary>
        /// The header carries only _idnum; unlike both detail classes, it has no _idref field.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        [JsonProperty("ChangeId")]
        [MaxLength(16)]
        public string ChangeId { get; set; }

        /// <summary>
        /// Dates are nullable with Ignore, so a missing or null date reads back as null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("Order_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Order_Date { get; set; }

        [JsonProperty("Job")]
        public long Job { get; set; }

        [JsonProperty("Phase")]
        public long Phase { get; set; }

        [JsonProperty("Description")]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Reason")]
        [MaxLength(60)]
        public string Reason { get; set; }

        [JsonProperty("User_Def1")]
        [MaxLength(60)]
        public string User_Def1 { get; set; }

        [JsonProperty("User_Def2")]
        [MaxLength(60)]
        public string User_Def2 { get; set; }

        /// <summary>
        /// The JSON key is Client_POId while the property is Client_PoId. Renaming the property
        /// keeps the key, but editing the attribute string changes what is read and written.
        /// </summary>
        [JsonProperty("Client_POId")]
        [MaxLength(30)]
        public string Client_PoId { get; set; }

        [JsonProperty("Submitted", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Submitted { get; set; }

        [JsonProperty("Approved", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Approved { get; set; }

        [JsonProperty("Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Invoiced { get; set; }

        /// <summary>
        /// Non-nullable ints such as these are always serialized, and a key missing on input leaves
        /// 0.
        /// </summary>
        [JsonProperty("Delay_Requested")]
        public int Delay_Requested { get; set; }

        [JsonProperty("Delay_Approved")]
        public int Delay_Approved { get; set; }

        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Type { get; set; }

        [JsonProperty("Status")]
        public int Status { get; set; }

        /// <summary>
        /// The keys Submitted_to and Submitted_by use a lowercase second word, while the properties
        /// do not; the attribute string is what must match the JSON.
        /// </summary>
        [JsonProperty("Submitted_to")]
        [MaxLength(60)]
        public string Submitted_To { get; set; }

        [JsonProperty("Submitted_by", NullValueHandling = NullValueHandling.Ignore)]
        public long? Submitted_By { get; set; }

        /// <summary>
        /// Money, profit and margin values all pass through DecimalConverter. The appamt key keeps
        /// its short lowercase form even though the property is Appamt.
        /// </summary>
        [JsonProperty("Requested")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Requested { get; set; }

        [JsonProperty("appamt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Appamt { get; set; }

        [JsonProperty("Budget")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Budget { get; set; }

        [JsonProperty("Overhead")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Overhead { get; set; }

        [JsonProperty("Approved_Profit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Approved_Profit { get; set; }

        [JsonProperty("Requested_Profit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Requested_Profit { get; set; }

        [JsonProperty("Entered", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Entered { get; set; }

        [JsonProperty("User")]
        [MaxLength(256)]
        public string User { get; set; }

        /// <summary>
        /// Scope and Notes have no MaxLength, unlike the other strings, so no DataAnnotations
        /// length check applies to them.
        /// </summary>
        [JsonProperty("Scope")]
        public string Scope { get; set; }

        [JsonProperty("Hot_List")]
        public int Hot_List { get; set; }

        [JsonProperty("Lock_Edit")]
        public int Lock_Edit { get; set; }

        [JsonProperty("Approved_Period")]
        public int Approved_Period { get; set; }

        [JsonProperty("Gross_Margin")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Gross_Margin { get; set; }

        [JsonProperty("Req_Gross_Margin")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Req_Gross_Margin { get; set; }

        [JsonProperty("Estimate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Estimate { get; set; }

        [JsonProperty("Estimated_Oh")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Estimated_Oh { get; set; }

        [JsonProperty("Upgrade")]
        public int Upgrade { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("Posting_Year")]
        public int Posting_Year { get; set; }

        /// <summary>
        /// The audit fields use lowercase keys and are omitted from the output when null.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Updusr { get; set; }

        /// <summary>
        /// Both detail arrays are dropped when null, but an empty array is still written as [].
        /// Each element is serialized with its own class's key mappings.
        /// </summary>
        [JsonProperty("PrimeChangeDetails", NullValueHandling = NullValueHandling.Ignore)]
        public PrimeChangeDetail[] PrimeChangeDetails { get; set; }

        [JsonProperty("BudgetAndSubChangeDetails", NullValueHandling = NullValueHandling.Ignore)]
        public BudgetAndSubChangeDetail[] BudgetAndSubChangeDetails { get; set; }
    }
}
