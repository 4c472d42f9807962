/*
 * Holds one record keyed by Job, Extra, Cost_Code and Category as a flat set of auto-properties
 * that Newtonsoft.Json reads and writes, with no logic of its own. No JsonProperty here sets a
 * name, so each JSON key is derived from its property name, and renaming a property changes the
 * wire format. Optional text and dates are nullable and drop out of the output when unset. Every
 * decimal is non-nullable and routed through DecimalConverter, so those always appear. MaxLength
 * values record how wide each text field may be, but nothing in this class checks them.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Only the implicit parameterless constructor exists, so the serializer creates an empty
    /// instance and assigns each property found in the JSON. Properties absent from the input keep
    /// their defaults: null for strings and nullable dates, false for bools, 0 for decimals.
    /// </summary>
    public class CategoryDto
    {
        /// <summary>
        /// Job, Extra, Cost_Code and Category have no JsonProperty, so whether a null in them is
        /// written or skipped depends on the serializer settings in use. The optional strings
        /// further down opt into Ignore explicitly.
        /// </summary>
        [MaxLength(10)]
        public string Job { get; set; }

        [MaxLength(10)]
        public string Extra { get; set; }

        [MaxLength(12)]
        public string Cost_Code { get; set; }

        [MaxLength(3)]
        public string Category { get; set; }

        /// <summary>
        /// With Ignore, a null Description is left out of serialized JSON. A JSON null for it is
        /// not assigned on read, so the property keeps its current value, which is null on a fresh
        /// object.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        /// <summary>
        /// The dates are nullable, so an unset date stays null and, through Ignore, is omitted
        /// rather than written as DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Start_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Completion_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Start_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Completion_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Start_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Completion_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Cost_Update { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Accumulate_As { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Cost_Unit_Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Cost_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Exempt_Status { get; set; }

        /// <summary>
        /// Bought_Out is a plain bool, so it is always written and reads as false when its key is
        /// missing.
        /// </summary>
        public bool Bought_Out { get; set; }

        /// <summary>
        /// Every decimal in the class carries DecimalConverter, so its JSON form is whatever that
        /// converter produces rather than Newtonsoft's default. Because decimal cannot be null,
        /// each one is always emitted, and a key absent from the input leaves 0, so missing and
        /// zero look the same after reading.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Original_Estimate { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pending_Estimate_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Approved_Estimate_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total_Estimate { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Original_Estimate_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pending_Est_Unit_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Approved_Est_Unit_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total_Estimate_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Original_Commitment { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pending_Commitment_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Approved_Commitment_Changes { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Revised_Commitment { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Commitment_Invoiced { get; set; }

        /// <summary>
        /// The amounts come in five parallel groups of eight suffixes in the same order (JTD, YTD,
        /// QTD, VELTEVEX, LM, NM, WTD, LW): cost, tax on cost, units, dollars paid and tax on
        /// dollars paid.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal YTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal QTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal VELTEVEX_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LM_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal NM_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal WTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LW_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_JTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_YTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_QTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_VELTEVEX_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_LM_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_NM_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_WTD_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_LW_Cost { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal JTD_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal YTD_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal QTD_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal VELTEVEX_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LM_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal NM_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal WTD_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LW_Units { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal JTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal YTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal QTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal VELTEVEX_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LM_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal NM_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal WTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal LW_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_JTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_YTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_QTD_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_VELTEVEX_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_LM_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_NM_Dollars_Paid { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_WTD_Dollars_Pd { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Tax_on_LW_Dollars_Paid { get; set; }

        /// <summary>
        /// Percent_Complete and Previous_Percent_Complete are decimals, so they never go null,
        /// while the date between them is nullable and skipped when unset. Nothing here limits the
        /// percentage to any range.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Percent_Complete { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Pct_Complete_Entered { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Previous_Percent_Complete { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Msc_Cat_Amt_1 { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Msc_Cat_Amt_2 { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Msc_Cat_Amt_3 { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Msc_Cat_Amt_4 { get; set; }

        /// <summary>
        /// The four numbered Msc_Cat_Amt values and six numbered custom totals follow the same
        /// decimal rules: always present and 0 when missing.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_1_Total { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_2_Total { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_3_Total { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_4_Total { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_5_Total { get; set; }

        [JsonConverter(typeof(DecimalConverter))]
        public decimal Custom_Total_6_Total { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Date_Stamp and Time_Stamp are kept as separate nullable values, a DateTime? and a
        /// TimeSpan?, so either one can be omitted on its own.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public System.TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// Row_ID and Row_Version are strings capped at 36 and 20 characters. Like the other
        /// optional text, they vanish from the output when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string Row_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Row_Version { get; set; }
    }
}
