/*
 * Defines a flat record with no methods that Newtonsoft.Json reads and writes using the key names
 * fixed in each JsonProperty attribute, so renaming a C# property does not change its JSON key.
 * All of its behaviour comes from attributes. Nullable properties marked NullValueHandling.Ignore
 * are left out of the output when null. Properties without that setting are always written.
 * Decimal amounts pass through DecimalConverter, and string properties declare MaxLength values
 * from the imported PriviNia attribute namespaces.
 */
using Newtonsoft.Json;
using System;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    /// <summary>
    /// Nothing in this class enforces the declared MaxLength values or checks any field against
    /// another. A longer string or an inconsistent combination is stored and serialized unchanged.
    /// </summary>
    public class TimecardEntry
    {
        /// <summary>
        /// PRCo, PRGroup, PREndDate, Employee, PaySeq and PostSeq are plain value types with no
        /// null handling. A missing key leaves 0 or DateTime.MinValue, and a JSON null for any of
        /// them makes deserialization throw.
        /// </summary>
        [JsonProperty("PRCo")] public int PRCo { get; set; }
        [JsonProperty("PRGroup")] public int PRGroup { get; set; }
        [JsonProperty("PREndDate")] public DateTime PREndDate { get; set; }
        [JsonProperty("Employee")] public int Employee { get; set; }
        [JsonProperty("PaySeq")] public int PaySeq { get; set; }
        [JsonProperty("PostSeq")] public int PostSeq { get; set; }
        /// <summary>
        /// Type has no NullValueHandling, so an unset value is written as "Type": null rather than
        /// dropped.
        /// </summary>
        [JsonProperty("Type"), MaxLength(1)] public string Type { get; set; }
        [JsonProperty("PostDate")] public DateTime PostDate { get; set; }
        /// <summary>
        /// A null JCCo is omitted from output entirely, and a JSON null on input is skipped, which
        /// leaves the property null. The same holds for every property with
        /// NullValueHandling.Ignore below.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)] public int? JCCo { get; set; }
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Job { get; set; }
        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)] public int? PhaseGroup { get; set; }
        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)] public string Phase { get; set; }
        [JsonProperty("JCDept", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string JCDept { get; set; }
        /// <summary>
        /// GLCo sits among optional fields but is a non-nullable int, so it is always written, as 0
        /// if never assigned.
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
        /// UsageUnits combines DecimalConverter with NullValueHandling.Ignore, so a null is
        /// omitted; a present value uses the same converter as Hours, Rate and Amt.
        /// </summary>
        [JsonProperty("UsageUnits", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))] public decimal? UsageUnits { get; set; }
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string TaxState { get; set; }
        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string LocalCode { get; set; }
        [JsonProperty("UnempState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string UnempState { get; set; }
        [JsonProperty("InsState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)] public string InsState { get; set; }
        [JsonProperty("InsCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string InsCode { get; set; }
        /// <summary>
        /// PRDept, and Cert two lines down, lack Ignore, unlike the optional strings around them,
        /// so each is written as null when unset.
        /// </summary>
        [JsonProperty("PRDept"), MaxLength(10)] public string PRDept { get; set; }
        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Crew { get; set; }
        [JsonProperty("Cert"), MaxLength(1)] public string Cert { get; set; }
        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Craft { get; set; }
        [JsonProperty("Class", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string Class { get; set; }
        /// <summary>
        /// EarnCode and Shift are required ints: they are always serialized, and a JSON null for
        /// either fails deserialization.
        /// </summary>
        [JsonProperty("EarnCode")] public int EarnCode { get; set; }
        [JsonProperty("Shift")] public int Shift { get; set; }
        /// <summary>
        /// Hours, Rate and Amt are carried independently. For example, Hours 8, Rate 25 and Amt 180
        /// round-trip as given, because nothing here recomputes Amt.
        /// </summary>
        [JsonProperty("Hours"), JsonConverter(typeof(DecimalConverter))]  public decimal Hours { get; set; }
        [JsonProperty("Rate"), JsonConverter(typeof(DecimalConverter))]  public decimal Rate { get; set; }
        [JsonProperty("Amt"), JsonConverter(typeof(DecimalConverter))]  public decimal Amt { get; set; }
        /// <summary>
        /// InUseBatchId is nullable and dropped when null, whereas BatchId on the next line is a
        /// plain int written even when 0.
        /// </summary>
        [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)] public int? InUseBatchId { get; set; }
        [JsonProperty("BatchId")] public int BatchId { get; set; }
        [JsonProperty("Memo", NullValueHandling = NullValueHandling.Ignore), MaxLength(500)] public string Memo { get; set; }
        /// <summary>
        /// The C# name UniqueAttchId differs in case from the JSON key UniqueAttchID. The attribute
        /// pins the key, so output always uses UniqueAttchID, and a null Guid is left out.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)] public Guid? UniqueAttchId { get; set; }
        [JsonProperty("EquipPhase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)] public string EquipPhase { get; set; }
        /// <summary>
        /// KeyID is a plain int with no null handling, so an instance that was never assigned one
        /// serializes KeyID as 0.
        /// </summary>
        [JsonProperty("KeyID")] public int KeyID { get; set; }
        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)] public int? SMCo { get; set; }
        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)] public int? SMWorkOrder { get; set; }
        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)] public int? SMScope { get; set; }
        [JsonProperty("SMPayType", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string SMPayType { get; set; }
        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)] public int? SMCostType { get; set; }
        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)] public int? SMJCCostType { get; set; }
        [JsonProperty("SMPhaseGroup", NullValueHandling = NullValueHandling.Ignore)] public int? SMPhaseGroup { get; set; }
        [JsonProperty("PRTBKeyID", NullValueHandling = NullValueHandling.Ignore)] public int? PRTBKeyID { get; set; }
        /// <summary>
        /// StartTime and StopTime are independent nullable values, and nothing checks that StopTime
        /// follows StartTime.
        /// </summary>
        [JsonProperty("StartTime", NullValueHandling = NullValueHandling.Ignore)] public DateTime? StartTime { get; set; }
        [JsonProperty("StopTime", NullValueHandling = NullValueHandling.Ignore)] public DateTime? StopTime { get; set; }
        /// <summary>
        /// BreakHours is a non-nullable decimal, so it is written even when 0, unlike the optional
        /// SM fields around it.
        /// </summary>
        [JsonProperty("BreakHours"), JsonConverter(typeof(DecimalConverter))] public decimal BreakHours { get; set; }
        [JsonProperty("SMDepartment", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)] public string SMDepartment { get; set; }
        [JsonProperty("EquipSMCostType", NullValueHandling = NullValueHandling.Ignore)] public int? EquipSMCostType { get; set; }
    }
}
