/*
 * Defines the JSON shapes for adding one job time entry to a payroll time batch: an Input request,
 * the SqlResult row that carries the new entry's keys, and the public SuccessOutput that returns
 * those same keys. Request fields wrapped in Optional.Option can tell a field left out of the
 * request apart from one that was sent.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add_job
{
    /// <summary>
    /// Co, Mth, BatchId, Employee, PaySeq and PostDate are plain values and are always present;
    /// every other top-level field is optional.
    /// </summary>
    internal class Input
    {
        /// <summary>
        /// Holds Job and Phase for the JCCo company; MaxLength limits apply only when
        /// DataAnnotations validation is run.
        /// </summary>
        public class JobPoco
        {
            [JsonProperty("JCCo")] public int JCCo { get; set; }

            [JsonProperty("Job"), MaxLength(10)] public string Job { get; set; }

            [JsonProperty("Phase"), MaxLength(20)] public string Phase { get; set; }
        }

        public class EquipmentUsagePoco
        {
            [JsonProperty("EMCo")] public int EMCo { get; set; }

            [JsonProperty("Equipment"), MaxLength(10)] public string Equipment { get; set; }

            [JsonProperty("EquipPhase"), MaxLength(20)] public string EquipPhase { get; set; }

            /// <summary>
            /// Only the cost type is optional inside an equipment block; the other equipment fields
            /// are plain values.
            /// </summary>
            [JsonProperty("EquipCType")] public Optional.Option<int> EquipCType { get; set; }

            [JsonProperty("RevCode"), MaxLength(10)] public string RevCode { get; set; }

            [JsonProperty("UsageUnits")] public decimal UsageUnits { get; set; }
        }

        [JsonProperty("Co")] public int Co { get; set; }

        [JsonProperty("Mth")] public DateTime Mth { get; set; }

        [JsonProperty("BatchId")] public int BatchId { get; set; }

        [JsonProperty("Employee")] public int Employee { get; set; }

        [JsonProperty("PaySeq")] public int PaySeq { get; set; }

        [JsonProperty("PostDate")] public DateTime PostDate { get; set; }

        /// <summary>
        /// Job and equipment details arrive as nested objects, so each group is either supplied
        /// whole or left out.
        /// </summary>
        [JsonProperty("Job")] public Optional.Option<JobPoco> Job { get; set; }

        /// <summary>
        /// The JSON key is "Equipment" while the property is EquipmentUsage, so rename only the
        /// property and keep the key for callers.
        /// </summary>
        [JsonProperty("Equipment")] public Optional.Option<EquipmentUsagePoco> EquipmentUsage { get; set; }

        [JsonProperty("TaxState"), MaxLength(4)] public Optional.Option<string> TaxState { get; set; }

        [JsonProperty("LocalCode"), MaxLength(10)] public Optional.Option<string> LocalCode { get; set; }

        [JsonProperty("UnempState"), MaxLength(4)] public Optional.Option<string> UnempState { get; set; }

        [JsonProperty("InsState"), MaxLength(4)] public Optional.Option<string> InsState { get; set; }

        [JsonProperty("InsCode"), MaxLength(10)] public Optional.Option<string> InsCode { get; set; }

        [JsonProperty("PRDept"), MaxLength(10)] public Optional.Option<string> PRDept { get; set; }

        [JsonProperty("Crew"), MaxLength(10)] public Optional.Option<string> Crew { get; set; }

        [JsonProperty("Cert"), MaxLength(1)] public Optional.Option<string> Cert { get; set; }

        [JsonProperty("Craft"), MaxLength(10)] public Optional.Option<string> Craft { get; set; }

        [JsonProperty("Class"), MaxLength(10)] public Optional.Option<string> Class { get; set; }

        [JsonProperty("EarnCode")] public Optional.Option<int> EarnCode { get; set; }

        [JsonProperty("Shift")] public Optional.Option<int> Shift { get; set; }

        [JsonProperty("Hours")] public Optional.Option<decimal> Hours { get; set; }

        [JsonProperty("Rate")] public Optional.Option<decimal> Rate { get; set; }

        [JsonProperty("Amt")] public Optional.Option<decimal> Amt { get; set; }

        [JsonProperty("Memo"), MaxLength(500)] public Optional.Option<string> Memo { get; set; }

        /// <summary>
        /// Wrapping a nullable DateTime gives three states: key absent, key sent as null, or key
        /// sent with a time.
        /// </summary>
        [JsonProperty("StartTime")] public Optional.Option<DateTime?> StartTime { get; set; }

        [JsonProperty("StopTime")] public Optional.Option<DateTime?> StopTime { get; set; }

        [JsonProperty("BreakHours")] public Optional.Option<decimal> BreakHours { get; set; }
    }

    /// <summary>
    /// Holds the Co, Mth, BatchId, BatchSeq and KeyID values that identify the new batch entry.
    /// </summary>
    internal class SqlResult
    {
        [JsonProperty("Co")] public int Co { get; set; }

        [JsonProperty("Mth")] public DateTime Mth { get; set; }

        [JsonProperty("BatchId")] public int BatchId { get; set; }

        [JsonProperty("BatchSeq")] public int BatchSeq { get; set; }

        [JsonProperty("KeyID")] public long KeyID { get; set; }
    }

    /// <summary>
    /// Exposes the same five keys as SqlResult to callers outside the assembly, since this class is
    /// public while Input and SqlResult are internal.
    /// </summary>
    public class SuccessOutput
    {
        /// <summary>
        /// KeyID is a public field rather than a property; Newtonsoft serializes it the same way
        /// under its JsonProperty name.
        /// </summary>
        [JsonProperty("KeyID")] public long KeyID;

        [JsonProperty("Co")] public int Co { get; set; }

        [JsonProperty("Mth")] public DateTime Mth { get; set; }

        [JsonProperty("BatchId")] public int BatchId { get; set; }

        [JsonProperty("BatchSeq")] public int BatchSeq { get; set; }
    }
}
