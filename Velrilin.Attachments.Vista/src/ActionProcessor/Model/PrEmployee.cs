/*
 * Defines a flat data record whose properties map one to one onto JSON fields through Newtonsoft
 * attributes. Reading and writing therefore use the name given in each JsonProperty rather than
 * the C# name, as with "PRCo" for PrCo. String lengths are declared with DataAnnotations
 * MaxLength, which Newtonsoft does not check; they constrain values only where a validator reads
 * them. Optional values are nullable and skipped when null, while every int and non-nullable
 * decimal member is always written. The non-nullable decimals pass through DecimalConverter, and
 * the record ends with a nested collection of DirectDeposit items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    /// <summary>
    /// Holds no logic and only auto-properties, so a new instance has null in every string,
    /// nullable and collection member and zero in every int and decimal until they are set or
    /// deserialized.
    /// </summary>
    public class PrEmployee
    {
        /// <summary>
        /// PrCo and Employee are plain ints, so a JSON document that lacks either field
        /// deserializes to 0 without an error, and serialization always writes both.
        /// </summary>
        [JsonProperty("PRCo")] public int PrCo { get; set; }
        [JsonProperty("Employee")] public int Employee { get; set; }
        /// <summary>
        /// LastName has no NullValueHandling override, so under default serializer settings a null
        /// value is written as an explicit null, whereas FirstName below is left out.
        /// </summary>
        [MaxLength(30)] [JsonProperty("LastName")] public string LastName { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a null FirstName is omitted on output, and an explicit
        /// null in incoming JSON is skipped rather than assigned.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("FirstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [MaxLength(15)]
        [JsonProperty("MidName", NullValueHandling = NullValueHandling.Ignore)]
        public string MidName { get; set; }

        [MaxLength(15)] [JsonProperty("SortName")] public string SortName { get; set; }

        [MaxLength(60)]
        [JsonProperty("Address", NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        [MaxLength(30)]
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        public string City { get; set; }

        /// <summary>
        /// MaxLength(4) permits up to four characters; a five-character string fails a
        /// DataAnnotations validation pass but still serializes unchanged, because the JSON layer
        /// ignores the attribute.
        /// </summary>
        [MaxLength(4)]
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }

        [MaxLength(12)]
        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        public string Zip { get; set; }

        [MaxLength(60)]
        [JsonProperty("Address2", NullValueHandling = NullValueHandling.Ignore)]
        public string Address2 { get; set; }

        [MaxLength(20)]
        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }

        /// <summary>
        /// Ssn has no Ignore setting, so it is written even when null; MaxLength(11) bounds only
        /// the string's length and says nothing about its format.
        /// </summary>
        [MaxLength(11)]
        [JsonProperty("SSN")]
        public string Ssn { get; set; }

        [MaxLength(2)] [JsonProperty("Race")] public string Race { get; set; }
        /// <summary>
        /// One-character fields like this hold a single-character string rather than a char, so an
        /// empty string or null also fits the declared limit.
        /// </summary>
        [MaxLength(1)] [JsonProperty("Sex")] public string Sex { get; set; }


        /// <summary>
        /// Dates are nullable and omitted when null; how incoming text is parsed and how time zones
        /// are treated follows the serializer's settings, since nothing here overrides them.
        /// </summary>
        [JsonProperty("BirthDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? BirthDate { get; set; }


        [JsonProperty("HireDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? HireDate { get; set; }


        [JsonProperty("TermDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? TermDate { get; set; }

        /// <summary>
        /// PrGroup is non-nullable, so it defaults to 0 when absent and is always emitted, unlike
        /// the nullable company numbers such as GlCo.
        /// </summary>
        [JsonProperty("PRGroup")] public int PrGroup { get; set; }
        [MaxLength(10)] [JsonProperty("PRDept")] public string PrDept { get; set; }

        [MaxLength(10)]
        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Ignore)]
        public string Craft { get; set; }

        [MaxLength(10)]
        [JsonProperty("Class", NullValueHandling = NullValueHandling.Ignore)]
        public string Class { get; set; }

        [MaxLength(10)] [JsonProperty("InsCode")] public string InsCode { get; set; }

        [MaxLength(4)]
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxState { get; set; }

        /// <summary>
        /// UnempState and InsState lack the Ignore setting that TaxState has, so these two are
        /// written even when null.
        /// </summary>
        [MaxLength(4)] [JsonProperty("UnempState")] public string UnempState { get; set; }

        [MaxLength(4)] [JsonProperty("InsState")] public string InsState { get; set; }

        [MaxLength(10)]
        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore)]
        public string LocalCode { get; set; }


        /// <summary>
        /// A nullable int lets GlCo be absent from both input and output, so code reading it must
        /// handle the no-value case instead of expecting 0.
        /// </summary>
        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? GlCo { get; set; }

        /// <summary>
        /// These one-character Use flags carry no Ignore setting, so each is written even when
        /// null.
        /// </summary>
        [MaxLength(1)] [JsonProperty("UseState")] public string UseState { get; set; }
        [MaxLength(1)] [JsonProperty("UseLocal")] public string UseLocal { get; set; }
        [MaxLength(1)] [JsonProperty("UseIns")] public string UseIns { get; set; }


        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JcCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        public string Job { get; set; }

        [MaxLength(10)]
        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore)]
        public string Crew { get; set; }


        [JsonProperty("LastUpdated", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastUpdated { get; set; }

        [JsonProperty("EarnCode")] public int EarnCode { get; set; }

        /// <summary>
        /// DecimalConverter governs how this value is read and written in place of Newtonsoft's
        /// default decimal handling; because the property is non-nullable, a missing field leaves
        /// it at 0m.
        /// </summary>
        [JsonProperty("HrlyRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HrlyRate { get; set; }

        [JsonProperty("SalaryAmt")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal SalaryAmt { get; set; }

        [MaxLength(1)] [JsonProperty("OTOpt")] public string OtOpt { get; set; }


        /// <summary>
        /// OtSched is nullable, whereas the OtOpt flag above it is written even when null.
        /// </summary>
        [JsonProperty("OTSched", NullValueHandling = NullValueHandling.Ignore)]
        public int? OtSched { get; set; }

        [JsonProperty("JCFixedRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JcFixedRate { get; set; }

        [JsonProperty("EMFixedRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal EmFixedRate { get; set; }

        [JsonProperty("YTDSUI")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Ytdsui { get; set; }

        [MaxLength(10)]
        [JsonProperty("OccupCat", NullValueHandling = NullValueHandling.Ignore)]
        public string OccupCat { get; set; }

        [MaxLength(1)]
        [JsonProperty("CatStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string CatStatus { get; set; }

        [MaxLength(1)] [JsonProperty("DirDeposit")] public string DirDeposit { get; set; }

        [MaxLength(10)]
        [JsonProperty("RoutingId", NullValueHandling = NullValueHandling.Ignore)]
        public string RoutingId { get; set; }

        [MaxLength(20)]
        [JsonProperty("BankAcct", NullValueHandling = NullValueHandling.Ignore)]
        public string BankAcct { get; set; }

        [MaxLength(1)]
        [JsonProperty("AcctType", NullValueHandling = NullValueHandling.Ignore)]
        public string AcctType { get; set; }

        [MaxLength(1)] [JsonProperty("ActiveYN")] public string ActiveYn { get; set; }

        [MaxLength(1)] [JsonProperty("PensionYN")] public string PensionYn { get; set; }

        [MaxLength(1)] [JsonProperty("PostToAll")] public string PostToAll { get; set; }

        [MaxLength(1)] [JsonProperty("CertYN")] public string CertYn { get; set; }

        [MaxLength(10)]
        [JsonProperty("ChkSort", NullValueHandling = NullValueHandling.Ignore)]
        public string ChkSort { get; set; }

        [MaxLength(1)] [JsonProperty("AuditYN")] public string AuditYn { get; set; }

        /// <summary>
        /// Notes has no MaxLength, unlike every other string member here, so no length bound is
        /// declared for it.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }


        /// <summary>
        /// Nullable Guid carried as a JSON string; an absent or null value leaves it null rather
        /// than Guid.Empty, and a null is omitted on output.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [MaxLength(60)]
        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        /// <summary>
        /// DefaultPaySeq is a one-character string written even when null, while DdPaySeq below is
        /// a nullable int dropped when null; the two differ in both type and null handling.
        /// </summary>
        [MaxLength(1)] [JsonProperty("DefaultPaySeq")] public string DefaultPaySeq { get; set; }


        [JsonProperty("DDPaySeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? DdPaySeq { get; set; }

        [MaxLength(4)]
        [JsonProperty("Suffix", NullValueHandling = NullValueHandling.Ignore)]
        public string Suffix { get; set; }


        [JsonProperty("TradeSeq", NullValueHandling = NullValueHandling.Ignore)]
        public int? TradeSeq { get; set; }


        /// <summary>
        /// Unlike the non-nullable decimals, which all use DecimalConverter, each nullable decimal,
        /// this one included, uses Newtonsoft's default decimal handling.
        /// </summary>
        [JsonProperty("CSLimit", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? CsLimit { get; set; }


        [JsonProperty("CSGarnGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? CsGarnGroup { get; set; }

        [MaxLength(1)] [JsonProperty("CSAllocMethod")] public string CsAllocMethod { get; set; }


        [JsonProperty("Shift", NullValueHandling = NullValueHandling.Ignore)]
        public int? Shift { get; set; }

        [MaxLength(1)] [JsonProperty("NonResAlienYN")] public string NonResAlienYn { get; set; }


        /// <summary>
        /// KeyId is nullable and ignored when null, so a record built in code without it serializes
        /// with no KeyID field at all.
        /// </summary>
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId { get; set; }

        [MaxLength(2)]
        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }


        [JsonProperty("HDAmt", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? HdAmt { get; set; }


        [JsonProperty("F1Amt", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? F1Amt { get; set; }


        [JsonProperty("LCFStock", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? LcfStock { get; set; }


        [JsonProperty("LCPStock", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? LcpStock { get; set; }

        [MaxLength(6)]
        [JsonProperty("NAICS", NullValueHandling = NullValueHandling.Ignore)]
        public string Naics { get; set; }


        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment { get; set; }


        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EmGroup { get; set; }

        [MaxLength(1)]
        [JsonProperty("PayMethodDelivery", NullValueHandling = NullValueHandling.Ignore)]
        public string PayMethodDelivery { get; set; }

        /// <summary>
        /// Aueftyn is written even when null, while the account, BSB and reference fields after it
        /// are omitted when null.
        /// </summary>
        [MaxLength(1)] [JsonProperty("AUEFTYN")] public string Aueftyn { get; set; }

        /// <summary>
        /// The limits of 9, 6 and 18 characters are declared per field and are enforced only by a
        /// validator, not during serialization.
        /// </summary>
        [MaxLength(9)]
        [JsonProperty("AUAccountNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string AuAccountNumber { get; set; }

        [MaxLength(6)]
        [JsonProperty("AUBSB", NullValueHandling = NullValueHandling.Ignore)]
        public string Aubsb { get; set; }

        [MaxLength(18)]
        [JsonProperty("AUReference", NullValueHandling = NullValueHandling.Ignore)]
        public string AuReference { get; set; }

        [MaxLength(1)] [JsonProperty("CPPQPPExempt")] public string CppqppExempt { get; set; }

        [MaxLength(1)] [JsonProperty("EIExempt")] public string EiExempt { get; set; }

        [MaxLength(1)] [JsonProperty("PPIPExempt")] public string PpipExempt { get; set; }

        [MaxLength(10)]
        [JsonProperty("TimesheetRevGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string TimesheetRevGroup { get; set; }

        [MaxLength(1)] [JsonProperty("UpdatePRAEYN")] public string UpdatePraeyn { get; set; }

        [MaxLength(4)]
        [JsonProperty("WOTaxState", NullValueHandling = NullValueHandling.Ignore)]
        public string WoTaxState { get; set; }

        [MaxLength(10)]
        [JsonProperty("WOLocalCode", NullValueHandling = NullValueHandling.Ignore)]
        public string WoLocalCode { get; set; }

        [MaxLength(1)] [JsonProperty("UseUnempState")] public string UseUnempState { get; set; }

        [MaxLength(1)] [JsonProperty("UseInsState")] public string UseInsState { get; set; }


        /// <summary>
        /// Both NewHireAct dates are independent nullable values; nothing here requires the end
        /// date to follow the start date or requires either to be present.
        /// </summary>
        [JsonProperty("NewHireActStartDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? NewHireActStartDate { get; set; }


        [JsonProperty("NewHireActEndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? NewHireActEndDate { get; set; }

        [MaxLength(20)]
        [JsonProperty("CellPhone", NullValueHandling = NullValueHandling.Ignore)]
        public string CellPhone { get; set; }

        [MaxLength(1)] [JsonProperty("ArrearsActiveYN")] public string ArrearsActiveYn { get; set; }


        [JsonProperty("RecentRehireDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RecentRehireDate { get; set; }


        [JsonProperty("RecentSeparationDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RecentSeparationDate { get; set; }

        /// <summary>
        /// Unlike the two separation fields after it, this one carries no Ignore setting and is
        /// written even when null.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("SeparationRedundancyRetirement")]
        public string SeparationRedundancyRetirement { get; set; }

        [MaxLength(1)]
        [JsonProperty("SeparationReason", NullValueHandling = NullValueHandling.Ignore)]
        public string SeparationReason { get; set; }

        [MaxLength(30)]
        [JsonProperty("SeparationReasonExplanation", NullValueHandling = NullValueHandling.Ignore)]
        public string SeparationReasonExplanation { get; set; }


        [JsonProperty("SMFixedRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal SmFixedRate { get; set; }

        /// <summary>
        /// WeeklyHours defaults to 0m when missing, so a zero after deserialization cannot be told
        /// apart from an absent field.
        /// </summary>
        [JsonProperty("WeeklyHours")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal WeeklyHours { get; set; }

        [MaxLength(1)] [JsonProperty("ETPPostedYN")] public string EtpPostedYn { get; set; }

        [MaxLength(6)]
        [JsonProperty("CAProgramAccount", NullValueHandling = NullValueHandling.Ignore)]
        public string CaProgramAccount { get; set; }


        [JsonProperty("AdditionalSourceDedns", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? AdditionalSourceDedns { get; set; }


        [JsonProperty("AuthorizedSourceDedns", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? AuthorizedSourceDedns { get; set; }

        /// <summary>
        /// These one-character flags are written even when null, unlike QcFileNumber below, which
        /// is omitted when null.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("ExemptHealthContribution")]
        public string ExemptHealthContribution { get; set; }

        [MaxLength(1)] [JsonProperty("AlwaysCalcQPIP")] public string AlwaysCalcQpip { get; set; }

        [MaxLength(1)] [JsonProperty("PrintInFrench")] public string PrintInFrench { get; set; }

        [MaxLength(6)]
        [JsonProperty("QCFileNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string QcFileNumber { get; set; }


        /// <summary>
        /// Declared as IEnumerable, so Newtonsoft builds a List of DirectDeposit from an incoming
        /// array; a null collection is omitted on output, while an empty one is written as an empty
        /// array.
        /// </summary>
        [JsonProperty("AdditionalDirectDeposits", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<DirectDeposit> AdditionalDirectDeposits { get; set; }
    }
}
