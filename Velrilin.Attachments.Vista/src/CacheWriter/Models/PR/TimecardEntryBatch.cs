/*
 * Defines a second flat record with no methods. It shares most property names, JSON keys and
 * attributes with TimecardEntry. It adds Co, Mth, BatchSeq, BatchTransType and DayNum and makes
 * PostSeq nullable. It has no PRGroup, PREndDate, JCDept, InUseBatchId, SMPhaseGroup, PRTBKeyID or
 * SMDepartment. This file imports System.ComponentModel.DataAnnotations where TimecardEntry
 * imports PriviNia.Core.ServiceConfigSchema.Attributes, so the MaxLength annotations in the two
 * classes need not be the same attribute type.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    /// <summary>
    /// No conversion between this class and TimecardEntry is shown, so any copying between them
    /// must handle the differing field sets itself.
    /// </summary>
    public class TimecardEntryBatch
    {
        /// <summary>
        /// Co, Mth, BatchId and BatchSeq are non-nullable and never omitted. Mth is a full
        /// DateTime, so any day or time component it holds is serialized as is.
        /// </summary>
        [JsonProperty("Co")] public int Co { get; set; }
        [JsonProperty("Mth")] public DateTime Mth { get; set; }
        [JsonProperty("BatchId")] public int BatchId { get; set; }
        [JsonProperty("BatchSeq")] public int BatchSeq { get; set; }
        /// <summary>
        /// BatchTransType, like Type below, is a single-character string without Ignore. It is
        /// written as null when unset, and its content is not checked here.
        /// </summary>
        [JsonProperty("BatchTransType"), MaxLength(1)] public string BatchTransType { get; set; }
        [JsonProperty("Employee")] public int Employee { get; set; }
        [JsonProperty("PaySeq")] public int PaySeq { get; set; }
        /// <summary>
        /// PostSeq is nullable here but a plain int in TimecardEntry. Assigning it across needs an
        /// explicit conversion or default, because int? does not convert implicitly to int.
        /// </summary>
        [JsonProperty("PostSeq", NullValueHandling = NullValueHandling.Ignore)] public int? PostSeq { get; set; }
        [JsonProperty("Type"), MaxLength(1)] public string Type { get; set; }
        /// <summary>
        /// DayNum has no range check, so any int, including 0 or a negative value, round-trips
        /// unchanged.
        /// </summary>
        [JsonProperty("DayNum")] public int DayNum { get; set; }
        /// <summary>
        /// PostDate is a non-nullable DateTime, so a missing key leaves DateTime.MinValue and a
        /// JSON null makes deserialization throw.
        /// </summary>
        [JsonProperty("PostDate")] public DateTime PostDate { get; set; }
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)] public int? JCCo { get; set; }
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Job { get; set; }
        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)] public int? PhaseGroup { get; set; }
        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)] public string Phase { get; set; }
        /// <summary>
        /// GLCo is a plain int among optional fields, so it is always serialized, as 0 if never
        /// set.
        /// </summary>
        [JsonProperty("GLCo")] public int GLCo { get; set; }
        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)] public int? EMCo { get; set; }
        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string WO { get; set; }
        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)] public int? WOItem { get; set; }
        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Equipment { get; set; }
        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)] public int? EMGroup { get; set; }
        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string CostCode { get; set; }
        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string CompType { get; set; }
        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Component { get; set; }
        [JsonProperty("RevCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string RevCode { get; set; }
        [JsonProperty("EquipCType", NullValueHandling = NullValueHandling.Ignore)] public int? EquipCType { get; set; }
        /// <summary>
        /// UsageUnits is the only nullable decimal. A null is omitted, and a present value goes
        /// through DecimalConverter like the required amounts.
        /// </summary>
        [JsonProperty("UsageUnits", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))] public decimal? UsageUnits { get; set; }
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string TaxState { get; set; }
        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string LocalCode { get; set; }
        [JsonProperty("UnempState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string UnempState { get; set; }
        [JsonProperty("InsState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string InsState { get; set; }
        [JsonProperty("InsCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string InsCode { get; set; }
        /// <summary>
        /// PRDept, and Cert two lines down, have no Ignore setting, so they appear as null in
        /// output when unset.
        /// </summary>
        [JsonProperty("PRDept"), MaxLength(10)] public string PRDept { get; set; }
        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Crew { get; set; }
        [JsonProperty("Cert"), MaxLength(1)] public string Cert { get; set; }
        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Craft { get; set; }
        [JsonProperty("Class", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Class { get; set; }
        [JsonProperty("EarnCode")] public int EarnCode { get; set; }
        [JsonProperty("Shift")] public int Shift { get; set; }
        /// <summary>
        /// Hours, Rate and Amt are independent required decimals. Nothing derives Amt, so Hours 8,
        /// Rate 25 and Amt 180 are kept exactly as supplied.
        /// </summary>
        [JsonProperty("Hours"), JsonConverter(typeof(DecimalConverter))] public decimal Hours { get; set; }
        [JsonProperty("Rate"), JsonConverter(typeof(DecimalConverter))] public decimal Rate { get; set; }
        [JsonProperty("Amt"), JsonConverter(typeof(DecimalConverter))] public decimal Amt { get; set; }
        [JsonProperty("Memo", NullValueHandling = NullValueHandling.Ignore), MaxLength(500)] public string Memo { get; set; }
        /// <summary>
        /// The JSON key UniqueAttchID is pinned by the attribute despite the differently cased
        /// property name, and a null Guid is left out.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)] public Guid? UniqueAttchId { get; set; }
        [JsonProperty("EquipPhase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)] public string EquipPhase { get; set; }
        /// <summary>
        /// KeyID is always written, as 0 on an instance where it was never assigned.
        /// </summary>
        [JsonProperty("KeyID")] public int KeyID { get; set; }
        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)] public int? SMCo { get; set; }
        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)] public int? SMWorkOrder { get; set; }
        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)] public int? SMScope { get; set; }
        [JsonProperty("SMPayType", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string SMPayType { get; set; }
        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)] public int? SMCostType { get; set; }
        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)] public int? SMJCCostType { get; set; }
        /// <summary>
        /// StartTime and StopTime are nullable and unrelated in code, so either can be missing or
        /// out of order.
        /// </summary>
        [JsonProperty("StartTime", NullValueHandling = NullValueHandling.Ignore)] public DateTime? StartTime { get; set; }
        [JsonProperty("StopTime", NullValueHandling = NullValueHandling.Ignore)] public DateTime? StopTime { get; set; }
        /// <summary>
        /// BreakHours is a required decimal and appears in output even when 0.
        /// </summary>
        [JsonProperty("BreakHours"), JsonConverter(typeof(DecimalConverter))] public decimal BreakHours { get; set; }
        /// <summary>
        /// EquipSMCostType is optional and dropped from output when null.
        /// </summary>
        [JsonProperty("EquipSMCostType", NullValueHandling = NullValueHandling.Ignore)] public int? EquipSMCostType { get; set; }
    }
}
