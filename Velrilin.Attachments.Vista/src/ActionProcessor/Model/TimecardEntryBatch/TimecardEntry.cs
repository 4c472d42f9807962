/*
 * Models one timecard row inside a batch update, carrying batch sequence and posting fields along
 * with job, equipment, service and payroll coding. Most optional fields are nullable and marked
 * NullValueHandling.Ignore, so a null value is left out of the written JSON, and a JSON null
 * leaves the property at null. Non-nullable fields such as Employee, EarnCode, Hours and Rate
 * carry no handling attribute, so by default they are written even when 0, and they read as 0 when
 * the key is missing. Mth is a DateTime, while PostDate, StartTime and StopTime are strings whose
 * text passes through without parsing.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch
{
    /// <summary>
    /// Instances travel as the elements of the Updates array in UpdateTimecardEntryBatch.
    /// </summary>
    public class TimecardEntry
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Non-nullable, so a missing Mth key leaves DateTime.MinValue, and that value is still
        /// written on serialization.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        [JsonProperty("BatchTransType")]
        public string BatchTransType { get; set; }

        [JsonProperty("Employee")]
        public int Employee { get; set; }

        [JsonProperty("PaySeq")]
        public int PaySeq { get; set; }

        [JsonProperty("PostSeq")]
        public int PostSeq { get; set; }

        [JsonProperty("Type")]
        public string Type { get; set; }

        [JsonProperty("DayNum")]
        public int DayNum { get; set; }

        [JsonProperty("PostDate")]
        public string PostDate { get; set; }

        /// <summary>
        /// Job coding fields: JCCo and PhaseGroup are nullable and dropped when null, but Job and
        /// Phase lack that handling and are written as null when unset.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("Phase")]
        public string Phase { get; set; }

        [JsonProperty("GLCo")]
        public int GLCo { get; set; }

        /// <summary>
        /// Equipment coding group: each of these is omitted when null, so an entry can leave the
        /// whole group unset without sending null keys.
        /// </summary>
        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMCo { get; set; }

        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore)]
        public string WO { get; set; }

        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? WOItem { get; set; }

        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMGroup { get; set; }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore)]
        public string CostCode { get; set; }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore)]
        public string CompType { get; set; }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore)]
        public string Component { get; set; }

        [JsonProperty("RevCode", NullValueHandling = NullValueHandling.Ignore)]
        public string RevCode { get; set; }

        [JsonProperty("EquipCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EquipCType { get; set; }

        [JsonProperty("UsageUnits", NullValueHandling = NullValueHandling.Ignore)]
        public int? UsageUnits { get; set; }

        /// <summary>
        /// The tax, unemployment and insurance codes are optional strings and are left out of the
        /// output when null.
        /// </summary>
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxState { get; set; }

        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore)]
        public string LocalCode { get; set; }

        [JsonProperty("UnempState", NullValueHandling = NullValueHandling.Ignore)]
        public string UnempState { get; set; }

        [JsonProperty("InsState", NullValueHandling = NullValueHandling.Ignore)]
        public string InsState { get; set; }

        [JsonProperty("InsCode", NullValueHandling = NullValueHandling.Ignore)]
        public string InsCode { get; set; }

        /// <summary>
        /// PRDept, Cert, Craft and Class have no null handling, so an unset value is written as
        /// JSON null rather than omitted.
        /// </summary>
        [JsonProperty("PRDept")]
        public string PRDept { get; set; }

        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore)]
        public string Crew { get; set; }

        [JsonProperty("Cert")]
        public string Cert { get; set; }

        [JsonProperty("Craft")]
        public string Craft { get; set; }

        [JsonProperty("Class")]
        public string Class { get; set; }

        [JsonProperty("EarnCode")]
        public int EarnCode { get; set; }

        [JsonProperty("Shift")]
        public int Shift { get; set; }

        /// <summary>
        /// Hours, Rate and Amt are independent decimals. This class does not compute Amt from Hours
        /// times Rate, and it does not check that they agree.
        /// </summary>
        [JsonProperty("Hours")]
        public decimal Hours { get; set; }

        [JsonProperty("Rate")]
        public decimal Rate { get; set; }

        [JsonProperty("Amt")]
        public decimal Amt { get; set; }

        [JsonProperty("Memo", NullValueHandling = NullValueHandling.Ignore)]
        public string Memo { get; set; }

        /// <summary>
        /// Guid? parses the JSON string into a Guid, so a value that is not a valid GUID makes
        /// deserialization fail.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("EquipPhase", NullValueHandling = NullValueHandling.Ignore)]
        public string EquipPhase { get; set; }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCo { get; set; }

        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMWorkOrder { get; set; }

        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMScope { get; set; }

        [JsonProperty("SMPayType", NullValueHandling = NullValueHandling.Ignore)]
        public string SMPayType { get; set; }

        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCostType { get; set; }

        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMJCCostType { get; set; }

        [JsonProperty("StartTime", NullValueHandling = NullValueHandling.Ignore)]
        public string StartTime { get; set; }

        [JsonProperty("StopTime", NullValueHandling = NullValueHandling.Ignore)]
        public string StopTime { get; set; }

        /// <summary>
        /// Held as a whole-number int, unlike the decimal Hours.
        /// </summary>
        [JsonProperty("BreakHours")]
        public int BreakHours { get; set; }

        [JsonProperty("EquipSMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EquipSMCostType { get; set; }

        /// <summary>
        /// Nullable and omitted when null, so an entry without a KeyId is sent without a KeyID key
        /// at all.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId { get; set; }

        /// <summary>
        /// Per-entry batch id, separate from the BatchId on TimecardEntryBatchBase; nothing here
        /// keeps the two equal.
        /// </summary>
        [JsonProperty("BatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? BatchId { get; set; }
    }
}
