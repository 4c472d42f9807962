/*
 * Holds one row of time batch entry data as flat auto-properties that Newtonsoft.Json maps to and
 * from JSON keys spelled exactly like the property names. The class has no behaviour of its own,
 * so whatever serializer call reads or writes it decides the result, guided only by the attributes
 * here. Nullable members marked NullValueHandling.Ignore drop out of output when null, while
 * non-nullable members and a few strings are always written. MaxLength limits come from
 * DataAnnotations and only take effect when a validator such as Validator.TryValidateObject runs
 * over an instance; serialization alone neither truncates nor rejects long strings. Decimal
 * members go through DecimalConverter from PriviNia.Core.SchemaTools instead of the default
 * decimal handling.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries {
    /// <summary>
    /// Mutable data carrier with an implicit parameterless constructor, so Newtonsoft.Json can
    /// create it and set each property by name. There are no initializers, so any key missing from
    /// the JSON leaves its property at the type default: 0, 0m, null or DateTime.MinValue.
    /// </summary>
    public class TimeBatchEntriesCache {
        /// <summary>
        /// Non-nullable int with no null handling: a missing "Co" key leaves 0, and an explicit
        /// JSON null makes Newtonsoft.Json throw when converting null to Int32 instead of falling
        /// back to 0.
        /// </summary>
        [JsonProperty("Co")]
        public int Co {
            get;
            set;
        }

        /// <summary>
        /// Mth is a plain DateTime, so it is always written; if the key is absent on read it stays
        /// DateTime.MinValue, which is indistinguishable here from a minimum date that was actually
        /// sent.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth {
            get;
            set;
        }

        [JsonProperty("BatchId")]
        public int BatchId {
            get;
            set;
        }

        /// <summary>
        /// BatchSeq, like Co, Mth and BatchId, is always emitted even when zero, so a 0 in output
        /// may mean the value was never set.
        /// </summary>
        [JsonProperty("BatchSeq")]
        public int BatchSeq {
            get;
            set;
        }

        /// <summary>
        /// MaxLength(1) only records a limit for validators: assigning "AB" still serializes as
        /// "AB", and only a DataAnnotations validation pass reports it. Without
        /// NullValueHandling.Ignore, a null here is written as "BatchTransType": null rather than
        /// being left out.
        /// </summary>
        [JsonProperty("BatchTransType")]
        [MaxLength(1)]
        public string BatchTransType {
            get;
            set;
        }

        [JsonProperty("Employee")]
        public int Employee {
            get;
            set;
        }

        [JsonProperty("PaySeq")]
        public int PaySeq {
            get;
            set;
        }

        /// <summary>
        /// Nullable and ignored when null: an instance with PostSeq = null produces JSON with no
        /// "PostSeq" key at all. Every nullable value-type member in the class uses this same
        /// setting.
        /// </summary>
        [JsonProperty("PostSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? PostSeq {
            get;
            set;
        }

        /// <summary>
        /// Type is written even when null, while its counterpart OldType is dropped from output
        /// when null.
        /// </summary>
        [JsonProperty("Type")]
        [MaxLength(1)]
        public string Type {
            get;
            set;
        }

        /// <summary>
        /// No range attribute applies to DayNum, so any int, including 0 or a negative number,
        /// passes through serialization and validation unchanged.
        /// </summary>
        [JsonProperty("DayNum")]
        public int DayNum {
            get;
            set;
        }

        [JsonProperty("PostDate")]
        public DateTime PostDate {
            get;
            set;
        }

        /// <summary>
        /// JCCo, Job, PhaseGroup and Phase are each optional and omitted when null; a partly filled
        /// set is written exactly as set, with no check that they appear together.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCo {
            get;
            set;
        }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job {
            get;
            set;
        }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup {
            get;
            set;
        }

        /// <summary>
        /// Phase allows 20 characters under validation, twice the 10 used by Job and most code-like
        /// strings here; EquipPhase and the Old-prefixed versions of both share the 20 limit.
        /// </summary>
        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phase {
            get;
            set;
        }

        /// <summary>
        /// GLCo is a plain int and always present in output, unlike JCCo, EMCo and SMCo, which are
        /// nullable; its counterpart OldGLCo is nullable as well.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GLCo {
            get;
            set;
        }

        /// <summary>
        /// EMCo, WO, WOItem, Equipment, EMGroup, CostCode, CompType, Component, RevCode and
        /// EquipCType are all optional and omitted when null, and nothing here requires them to be
        /// set together.
        /// </summary>
        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMCo {
            get;
            set;
        }

        [JsonProperty("WO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WO {
            get;
            set;
        }

        [JsonProperty("WOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? WOItem {
            get;
            set;
        }

        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment {
            get;
            set;
        }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMGroup {
            get;
            set;
        }

        [JsonProperty("CostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CostCode {
            get;
            set;
        }

        [JsonProperty("CompType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CompType {
            get;
            set;
        }

        [JsonProperty("Component", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Component {
            get;
            set;
        }

        [JsonProperty("RevCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string RevCode {
            get;
            set;
        }

        [JsonProperty("EquipCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EquipCType {
            get;
            set;
        }

        /// <summary>
        /// First member routed through DecimalConverter, which the attribute applies to this
        /// property on both read and write; because it is nullable with Ignore, a null value is
        /// skipped on write before the converter is reached.
        /// </summary>
        [JsonProperty("UsageUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? UsageUnits {
            get;
            set;
        }

        /// <summary>
        /// The state fields TaxState, UnempState, InsState and their Old versions allow at most 4
        /// characters under validation, while the paired code fields LocalCode and InsCode allow
        /// 10.
        /// </summary>
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string TaxState {
            get;
            set;
        }

        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string LocalCode {
            get;
            set;
        }

        [JsonProperty("UnempState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string UnempState {
            get;
            set;
        }

        [JsonProperty("InsState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string InsState {
            get;
            set;
        }

        [JsonProperty("InsCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InsCode {
            get;
            set;
        }

        /// <summary>
        /// PRDept has no Ignore setting, so a null is written as an explicit JSON null, whereas
        /// OldPRDept is left out when null.
        /// </summary>
        [JsonProperty("PRDept")]
        [MaxLength(10)]
        public string PRDept {
            get;
            set;
        }

        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Crew {
            get;
            set;
        }

        /// <summary>
        /// Cert is the last of four strings written even when null; the others are BatchTransType,
        /// Type and PRDept.
        /// </summary>
        [JsonProperty("Cert")]
        [MaxLength(1)]
        public string Cert {
            get;
            set;
        }

        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Craft {
            get;
            set;
        }

        [JsonProperty("Class", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Class {
            get;
            set;
        }

        /// <summary>
        /// EarnCode and Shift are non-nullable ints, always emitted and 0 when unset, while
        /// OldEarnCode and OldShift are nullable.
        /// </summary>
        [JsonProperty("EarnCode")]
        public int EarnCode {
            get;
            set;
        }

        [JsonProperty("Shift")]
        public int Shift {
            get;
            set;
        }

        /// <summary>
        /// Hours, Rate and Amt are non-nullable decimals, always emitted through DecimalConverter,
        /// including 0m when never set; nothing here derives Amt from Hours and Rate, so each holds
        /// whatever was assigned.
        /// </summary>
        [JsonProperty("Hours")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal Hours {
            get;
            set;
        }

        [JsonProperty("Rate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal Rate {
            get;
            set;
        }

        [JsonProperty("Amt")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal Amt {
            get;
            set;
        }

        /// <summary>
        /// The Old-prefixed members, here and further down, repeat many fields above, and every one
        /// is optional and omitted when null, so an instance with none set serializes without any
        /// Old keys. Several are nullable where their counterpart is not, such as OldEmployee,
        /// OldPostDate, OldGLCo, OldHours and OldBreakHours.
        /// </summary>
        [JsonProperty("OldEmployee", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEmployee {
            get;
            set;
        }

        [JsonProperty("OldPaySeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldPaySeq {
            get;
            set;
        }

        [JsonProperty("OldPostSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldPostSeq {
            get;
            set;
        }

        [JsonProperty("OldType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string OldType {
            get;
            set;
        }

        [JsonProperty("OldPostDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OldPostDate {
            get;
            set;
        }

        [JsonProperty("OldJCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldJCCo {
            get;
            set;
        }

        [JsonProperty("OldJob", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldJob {
            get;
            set;
        }

        [JsonProperty("OldPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldPhaseGroup {
            get;
            set;
        }

        [JsonProperty("OldPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OldPhase {
            get;
            set;
        }

        [JsonProperty("OldGLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldGLCo {
            get;
            set;
        }

        [JsonProperty("OldEMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEMCo {
            get;
            set;
        }

        [JsonProperty("OldWO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldWO {
            get;
            set;
        }

        [JsonProperty("OldWOItem", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldWOItem {
            get;
            set;
        }

        [JsonProperty("OldEquipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldEquipment {
            get;
            set;
        }

        [JsonProperty("OldEMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEMGroup {
            get;
            set;
        }

        [JsonProperty("OldCostCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldCostCode {
            get;
            set;
        }

        [JsonProperty("OldCompType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldCompType {
            get;
            set;
        }

        [JsonProperty("OldComponent", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldComponent {
            get;
            set;
        }

        [JsonProperty("OldRevCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldRevCode {
            get;
            set;
        }

        [JsonProperty("OldEquipCType", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEquipCType {
            get;
            set;
        }

        [JsonProperty("OldUsageUnits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? OldUsageUnits {
            get;
            set;
        }

        [JsonProperty("OldTaxState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string OldTaxState {
            get;
            set;
        }

        [JsonProperty("OldLocalCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldLocalCode {
            get;
            set;
        }

        [JsonProperty("OldUnempState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string OldUnempState {
            get;
            set;
        }

        [JsonProperty("OldInsState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string OldInsState {
            get;
            set;
        }

        [JsonProperty("OldInsCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldInsCode {
            get;
            set;
        }

        [JsonProperty("OldPRDept", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldPRDept {
            get;
            set;
        }

        [JsonProperty("OldCrew", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldCrew {
            get;
            set;
        }

        [JsonProperty("OldCert", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string OldCert {
            get;
            set;
        }

        [JsonProperty("OldCraft", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldCraft {
            get;
            set;
        }

        [JsonProperty("OldClass", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldClass {
            get;
            set;
        }

        [JsonProperty("OldEarnCode", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEarnCode {
            get;
            set;
        }

        [JsonProperty("OldShift", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldShift {
            get;
            set;
        }

        /// <summary>
        /// OldHours, OldRate and OldAmt pass through the same DecimalConverter as Hours, Rate and
        /// Amt.
        /// </summary>
        [JsonProperty("OldHours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? OldHours {
            get;
            set;
        }

        [JsonProperty("OldRate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? OldRate {
            get;
            set;
        }

        [JsonProperty("OldAmt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? OldAmt {
            get;
            set;
        }

        /// <summary>
        /// Memo and OldMemo permit 500 characters under validation, by far the longest limits in
        /// the class; the next largest is 20.
        /// </summary>
        [JsonProperty("Memo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(500)]
        public string Memo {
            get;
            set;
        }

        [JsonProperty("OldMemo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(500)]
        public string OldMemo {
            get;
            set;
        }

        /// <summary>
        /// Nullable Guid that Newtonsoft.Json writes as a string in the standard hyphenated form;
        /// on read, a JSON string that does not parse as a Guid makes deserialization fail.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID {
            get;
            set;
        }

        [JsonProperty("EquipPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string EquipPhase {
            get;
            set;
        }

        [JsonProperty("OldEquipPhase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OldEquipPhase {
            get;
            set;
        }

        /// <summary>
        /// KeyID is a long, the only 64-bit integer here, so a value such as 3000000000, above
        /// Int32.MaxValue, round-trips intact; it has no Ignore setting and is written as 0 when
        /// unset.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID {
            get;
            set;
        }

        [JsonProperty("SMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCo {
            get;
            set;
        }

        /// <summary>
        /// SMWorkOrder is an int? while WO is a string limited to 10 characters; they are separate
        /// keys and nothing here links or checks one against the other.
        /// </summary>
        [JsonProperty("SMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMWorkOrder {
            get;
            set;
        }

        [JsonProperty("SMScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMScope {
            get;
            set;
        }

        [JsonProperty("SMPayType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SMPayType {
            get;
            set;
        }

        [JsonProperty("OldSMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldSMCo {
            get;
            set;
        }

        [JsonProperty("OldSMWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldSMWorkOrder {
            get;
            set;
        }

        [JsonProperty("OldSMScope", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldSMScope {
            get;
            set;
        }

        [JsonProperty("OldSMPayType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string OldSMPayType {
            get;
            set;
        }

        /// <summary>
        /// SMCostType, SMJCCostType and their Old versions are independent optional ints, each
        /// omitted when null regardless of whether SMCo is set.
        /// </summary>
        [JsonProperty("SMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMCostType {
            get;
            set;
        }

        [JsonProperty("OldSMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldSMCostType {
            get;
            set;
        }

        [JsonProperty("SMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? SMJCCostType {
            get;
            set;
        }

        [JsonProperty("OldSMJCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldSMJCCostType {
            get;
            set;
        }

        /// <summary>
        /// StartTime and StopTime are optional and omitted when null, but BreakHours below is a
        /// non-nullable decimal written even when both times are missing, as 0m if unset; no member
        /// here computes hours from these times.
        /// </summary>
        [JsonProperty("StartTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartTime {
            get;
            set;
        }

        [JsonProperty("StopTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StopTime {
            get;
            set;
        }

        [JsonProperty("BreakHours")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal BreakHours {
            get;
            set;
        }

        [JsonProperty("OldStartTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OldStartTime {
            get;
            set;
        }

        [JsonProperty("OldStopTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OldStopTime {
            get;
            set;
        }

        [JsonProperty("OldBreakHours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? OldBreakHours {
            get;
            set;
        }

        /// <summary>
        /// EquipSMCostType is optional like the other SM cost type fields and pairs with
        /// OldEquipSMCostType, also omitted when null.
        /// </summary>
        [JsonProperty("EquipSMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? EquipSMCostType {
            get;
            set;
        }

        [JsonProperty("OldEquipSMCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? OldEquipSMCostType {
            get;
            set;
        }

        /// <summary>
        /// AutoOTLevel has no Old-prefixed counterpart, as is also true of Co, Mth, BatchId,
        /// BatchSeq, BatchTransType, DayNum, UniqueAttchID and KeyID; like DayNum it carries no
        /// range limit.
        /// </summary>
        [JsonProperty("AutoOTLevel", NullValueHandling = NullValueHandling.Ignore)]
        public int? AutoOTLevel {
            get;
            set;
        }
    }
}
