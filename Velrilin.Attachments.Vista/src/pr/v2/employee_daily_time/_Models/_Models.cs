/*
 * Models that carry employee daily time data between the JSON action input, the KDS helpers and
 * the Dapper queries. InputBase holds the editable fields shared by add and change requests, with
 * the Employee Portal fields nested under __KDSProperties, and AddInput adds the identity fields.
 * EmployeeDailyTime is the flat shape used both as the update's parameter object and as the record
 * read back, with the portal fields at the top level. DailyTimeItem is the all-nullable key that
 * Query.GetKey binds as parameters and returns, built from either input type by its From
 * overloads.
 */
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models
{
    public class InputBase
    {
        /// <summary>
        /// JSON name of the nested portal object. KDS.WithKDSQueryParams copies its members to the
        /// top level, both KDS builders remove it, and the change handler expands it when listing
        /// update columns.
        /// </summary>
        public const string KDS_PROPERTY = "__KDSProperties";

        /// <summary>
        /// NullValueHandling.Include keeps nulls when KDS serializes the input with
        /// JObject.FromObject, so a cleared value reaches the update parameters as null instead of
        /// being dropped.
        /// </summary>
        [JsonProperty("StartTime", NullValueHandling = NullValueHandling.Include)]
        public DateTime? StartTime { get; set; }

        [JsonProperty("StopTime", NullValueHandling = NullValueHandling.Include)]
        public DateTime? StopTime { get; set; }

        [JsonProperty("BreakHours")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BreakHours { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }

        /// <summary>
        /// These values are only required if KDS is installed.
        /// </summary>
        [JsonProperty(KDS_PROPERTY, NullValueHandling = NullValueHandling.Include)]
        public KDSProperties KDSProperties { get; set; }
    }

    /// <summary>
    /// Adds the identity fields of an add request; DailyTimeItem.From(AddInput) copies them into a
    /// lookup key.
    /// </summary>
    public class AddInput : InputBase
    {
        /// <summary>
        /// Hides the base constant with the same text, so InputBase.KDS_PROPERTY and
        /// AddInput.KDS_PROPERTY refer to the same JSON name.
        /// </summary>
        public new const string KDS_PROPERTY = "__KDSProperties";

        [JsonProperty(nameof(PRCo))]
        public int PRCo { get; set; }

        [JsonProperty(nameof(Employee))]
        public int Employee { get; set; }

        /// <summary>
        /// Nullable because a request may omit it; From then sends an empty string as the Date
        /// parameter.
        /// </summary>
        [JsonProperty(nameof(Date))]
        public DateTime? Date { get; set; }

        [JsonProperty(nameof(Seq))]
        public int? Seq { get; set; }

        /// <summary>
        /// Non-nullable, so an absent KeyID reads as 0, and GetKey treats 0 as unset and matches on
        /// PRCo, Employee, Date and Seq instead.
        /// </summary>
        [JsonProperty(nameof(KeyID))]
        public long KeyID { get; set; }
    }

    public class KDSProperties
    {
        [JsonProperty(nameof(JCJMKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? JCJMKeyID { get; set; }

        [JsonProperty(nameof(JCJPKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? JCJPKeyID { get; set; }

        [JsonProperty(nameof(SMWorkOrderScopeID), NullValueHandling = NullValueHandling.Include)]
        public int? SMWorkOrderScopeID { get; set; }

        [JsonProperty(nameof(SMPayType), NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string? SMPayType { get; set; }

        [JsonProperty(nameof(SMTripID), NullValueHandling = NullValueHandling.Include)]
        public int? SMTripID { get; set; }

        [JsonProperty(nameof(StartGPSLong), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StartGPSLong { get; set; }

        [JsonProperty(nameof(StartGPSLat), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StartGPSLat { get; set; }

        [JsonProperty(nameof(StopGPSLong), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StopGPSLong { get; set; }

        [JsonProperty(nameof(StopGPSLat), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StopGPSLat { get; set; }

        [JsonProperty(nameof(AddedToHQBCKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? AddedToHQBCKeyID { get; set; }

        [JsonProperty(nameof(DateCreated), NullValueHandling = NullValueHandling.Include)]
        public DateTime? DateCreated { get; set; }

        [JsonProperty(nameof(DateModified), NullValueHandling = NullValueHandling.Include)]
        public DateTime? DateModified { get; set; }

        [JsonProperty(nameof(CreatedByUserKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? CreatedByUserKeyID { get; set; }

        [JsonProperty(nameof(ModifiedByUserKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? ModifiedByUserKeyID { get; set; }
    }

    /// <summary>
    /// Flat record mapped by column name, both as GetRecord's Dapper result and as the update's
    /// parameter object built by KDS.
    /// </summary>
    public class EmployeeDailyTime
    {
        #region Required Fields

        [JsonProperty(nameof(PRCo))]
        public int PRCo { get; set; }

        [JsonProperty(nameof(Employee))]
        public int Employee { get; set; }

        /// <summary>
        /// KDS.NormalizeStartStopTime moves StartTime and StopTime onto this day, keeping only
        /// their time of day; a StartTime of 07:30 on any day becomes 07:30 on Date.
        /// </summary>
        [JsonProperty(nameof(Date))]
        public DateTime Date { get; set; }

        [JsonProperty(nameof(Seq))]
        public int Seq { get; set; }

        #endregion

        [JsonProperty(nameof(StartTime), NullValueHandling = NullValueHandling.Include)]
        public DateTime? StartTime { get; set; }

        [JsonProperty(nameof(StopTime), NullValueHandling = NullValueHandling.Include)]
        public DateTime? StopTime { get; set; }

        [JsonProperty(nameof(BreakHours))]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal BreakHours { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty(nameof(KeyID))]
        public long KeyID { get; set; }

        #region Employee Portal Fields Avaiable if Installed

        [JsonProperty(nameof(JCJMKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? JCJMKeyID { get; set; }

        [JsonProperty(nameof(JCJPKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? JCJPKeyID { get; set; }

        [JsonProperty(nameof(SMWorkOrderScopeID), NullValueHandling = NullValueHandling.Include)]
        public int? SMWorkOrderScopeID { get; set; }

        [JsonProperty(nameof(SMPayType), NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string SMPayType { get; set; }

        [JsonProperty(nameof(SMTripID), NullValueHandling = NullValueHandling.Include)]
        public int? SMTripID { get; set; }

        [JsonProperty(nameof(StartGPSLong), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StartGPSLong { get; set; }

        [JsonProperty(nameof(StartGPSLat), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StartGPSLat { get; set; }

        [JsonProperty(nameof(StopGPSLong), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StopGPSLong { get; set; }

        [JsonProperty(nameof(StopGPSLat), NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StopGPSLat { get; set; }

        [JsonProperty(nameof(AddedToHQBCKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? AddedToHQBCKeyID { get; set; }

        /// <summary>
        /// Neither select in Query reads this column, so records from GetRecord keep it null.
        /// </summary>
        [JsonProperty(nameof(SignatureData), NullValueHandling = NullValueHandling.Include)]
        public byte[] SignatureData { get; set; }

        [JsonProperty(nameof(DateCreated), NullValueHandling = NullValueHandling.Include)]
        public DateTime? DateCreated { get; set; }

        [JsonProperty(nameof(DateModified), NullValueHandling = NullValueHandling.Include)]
        public DateTime? DateModified { get; set; }

        [JsonProperty(nameof(CreatedByUserKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? CreatedByUserKeyID { get; set; }

        [JsonProperty(nameof(ModifiedByUserKeyID), NullValueHandling = NullValueHandling.Include)]
        public int? ModifiedByUserKeyID { get; set; }

        #endregion
    }

    public class DailyTimeItem
    {
        /// <summary>
        /// GetKey matches on KeyID alone when this is non-null and non-zero.
        /// </summary>
        public long? KeyID { get; set; }
        public int? PRCo { get; set; }
        public int? Employee { get; set; }
        /// <summary>
        /// Kept as a string (an add's date in invariant ISO 8601 form, a change key's as sent);
        /// it is compared against the date column by SQL Server.
        /// </summary>
        public string Date { get; set; }
        public int? Seq { get; set; }

        /// <summary>
        /// Formats Date with the invariant culture, so the text, such as a value at midnight ending
        /// in T00:00:00.000, never depends on the server's culture; a missing Date becomes an empty
        /// string.
        /// </summary>
        public static DailyTimeItem From(AddInput input) => new()
        {
            KeyID = input.KeyID,
            PRCo = input.PRCo,
            Employee = input.Employee,
            Date = input.Date?.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) ?? string.Empty,
            Seq = input.Seq,
        };

        /// <summary>
        /// Key.Date is already a string, so it is passed on as sent and null becomes an empty
        /// string; a request without __key makes input.Key null and this throws.
        /// </summary>
        public static DailyTimeItem From(ChangeInput input) => new()
        {
            KeyID = input.Key.KeyID,
            PRCo = input.Key.PRCo,
            Employee = input.Key.Employee,
            Date = input.Key.Date?.ToString() ?? string.Empty,
            Seq = input.Key.Seq,
        };
    }
}
