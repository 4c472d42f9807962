/*
 * Holds one employee payroll record as a flat set of properties that Json.NET reads and writes
 * under the key names given in each JsonProperty attribute. Nullable value types and strings
 * marked NullValueHandling.Ignore are left out of the output when null, while the other fields are
 * always written, nulls included. MaxLength attributes state string limits that only a
 * DataAnnotations validation pass checks. Money and rate fields go through a shared
 * DecimalConverter in both directions, and the class has no behaviour of its own beyond these
 * attributes.
 */
using Dapper;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    /// <summary>
    /// Every property has a public getter and setter and the class relies on the implicit
    /// parameterless constructor, so a reflection-based mapper can create an instance and fill it
    /// one member at a time.
    /// </summary>
    public class EmployeesCache
    {
        /// <summary>
        /// Non-nullable Int32 with no null handling: it is always written, and when the JSON lacks
        /// the key it keeps its default of 0, so a real 0 cannot be told apart from a missing
        /// value.
        /// </summary>
        [JsonProperty("PRCo")]
        public Int32 PRCo { get; set; }
		
		/// <summary>
		/// Sort keywords over Employee
		/// </summary>
        [JsonProperty("Employee")]
        public Int32 Employee { get; set; }
		
		/// <summary>
		/// Last part of name
		/// </summary>
        [JsonProperty("LastName")]
        [MaxLength(30)]
        public String LastName { get; set; }
		
		/// <summary>
		/// First part of name
		/// </summary>
        [JsonProperty("FirstName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public String FirstName { get; set; }
		
		/// <summary>
		/// Middle part of name
		/// </summary>
        [JsonProperty("MidName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public String MidName { get; set; }
		
		/// <summary>
		/// Sorting name
		/// </summary>
        [JsonProperty("SortName")]
        [MaxLength(15)]
        public String SortName { get; set; }
		
        /// <summary>
        /// Null addresses are dropped from the output instead of being written as null. Json.NET
        /// ignores MaxLength, so a 75-character value deserializes without error and only a
        /// validation pass would reject it.
        /// </summary>
        [JsonProperty("Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public String Address { get; set; }
		
        /// <summary>
        /// Follows the same pattern as Address: omitted when null, with a limit of 30 characters.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public String City { get; set; }
		
		/// <summary>
		/// State abbreviation
		/// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public String State { get; set; }
		
        /// <summary>
        /// Kept as text rather than a number, so a value such as "01234" keeps its leading zero on
        /// a round trip.
        /// </summary>
        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public String Zip { get; set; }
		
        /// <summary>
        /// Second address line, omitted when null like the first, and sharing the same 60-character
        /// limit.
        /// </summary>
        [JsonProperty("Address2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public String Address2 { get; set; }
		
		/// <summary>
		/// Phone number
		/// </summary>
        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public String Phone { get; set; }
		
        /// <summary>
        /// Has no NullValueHandling, so a null value is written as "SSN": null rather than omitted,
        /// unlike the address fields above. The 11-character cap is a validation rule only.
        /// </summary>
        [JsonProperty("SSN")]
        [MaxLength(11)]
        public String SSN { get; set; }
		
        /// <summary>
        /// Always written, even when null, and limited to two characters.
        /// </summary>
        [JsonProperty("Race")]
        [MaxLength(2)]
        public String Race { get; set; }
		
		/// <summary>
		/// M - Male F - Female
		/// </summary>
        [JsonProperty("Sex")]
        [MaxLength(1)]
        public String Sex { get; set; }
		
        /// <summary>
        /// Nullable dates are omitted when null. For example, a record whose TermDate is null
        /// produces JSON with no TermDate key at all, and reading that JSON back leaves the
        /// property null.
        /// </summary>
        [JsonProperty("BirthDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? BirthDate { get; set; }
		
        [JsonProperty("HireDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? HireDate { get; set; }
		
        [JsonProperty("TermDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? TermDate { get; set; }
		
        /// <summary>
        /// Non-nullable like PRCo, so a missing key yields 0, whereas GLCo and JCCo below stay null
        /// when absent.
        /// </summary>
        [JsonProperty("PRGroup")]
        public Int32 PRGroup { get; set; }
		
        /// <summary>
        /// Always written, even when null, and capped at 10 characters.
        /// </summary>
        [JsonProperty("PRDept")]
        [MaxLength(10)]
        public String PRDept { get; set; }
		
        [JsonProperty("Craft", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String Craft { get; set; }
		
        [JsonProperty("Class", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String Class { get; set; }
		
		/// <summary>
		/// insurance  Class like 11200 for GL
		/// </summary>
        [JsonProperty("InsCode")]
        [MaxLength(10)]
        public String InsCode { get; set; }
		
        /// <summary>
        /// TaxState may be omitted when null, but UnempState and InsState below are always written.
        /// </summary>
        [JsonProperty("TaxState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public String TaxState { get; set; }
		
        [JsonProperty("UnempState")]
        [MaxLength(4)]
        public String UnempState { get; set; }
		
        [JsonProperty("InsState")]
        [MaxLength(4)]
        public String InsState { get; set; }
		
        [JsonProperty("LocalCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String LocalCode { get; set; }
		
        /// <summary>
        /// Declared Int32?, so unlike PRCo a missing key leaves it null rather than 0, and a null
        /// value is left out of the output.
        /// </summary>
        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? GLCo { get; set; }
		
		/// <summary>
		/// update state tax data Y or N
		/// </summary>
        [JsonProperty("UseState")]
        [MaxLength(1)]
        public String UseState { get; set; }
		
		/// <summary>
		/// update local tax data Y or N
		/// </summary>
        [JsonProperty("UseLocal")]
        [MaxLength(1)]
        public String UseLocal { get; set; }
		
		/// <summary>
		/// update  ins  data y or n
		/// </summary>
        [JsonProperty("UseIns")]
        [MaxLength(1)]
        public String UseIns { get; set; }
		
        /// <summary>
        /// Optional in the same way as GLCo: null when absent on input and omitted on output.
        /// </summary>
        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? JCCo { get; set; }
		
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String Job { get; set; }
		
        [JsonProperty("Crew", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String Crew { get; set; }
		
		/// <summary>
		/// We work in UTC
		/// </summary>
        [JsonProperty("LastUpdated", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastUpdated { get; set; }
		
        /// <summary>
        /// Non-nullable Int32, so it is always written and defaults to 0 when absent.
        /// </summary>
        [JsonProperty("EarnCode")]
        public Int32 EarnCode { get; set; }
		
        /// <summary>
        /// Converted by DecimalConverter instead of Json.NET's default decimal handling. Because
        /// the type is not nullable, a missing key leaves it at 0m.
        /// </summary>
        [JsonProperty("HrlyRate")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal HrlyRate { get; set; }
		
        /// <summary>
        /// Same converter and default as HrlyRate, so output always carries both amounts, with 0
        /// where a value was never set.
        /// </summary>
        [JsonProperty("SalaryAmt")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal SalaryAmt { get; set; }
		
        [JsonProperty("OTOpt")]
        [MaxLength(1)]
        public String OTOpt { get; set; }
		
        /// <summary>
        /// Nullable, unlike OTOpt just above, so it is omitted from the output when null.
        /// </summary>
        [JsonProperty("OTSched", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? OTSched { get; set; }
		
        /// <summary>
        /// JCFixedRate and EMFixedRate are non-nullable decimals handled by DecimalConverter, each
        /// defaulting to 0m.
        /// </summary>
        [JsonProperty("JCFixedRate")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal JCFixedRate { get; set; }
		
        [JsonProperty("EMFixedRate")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal EMFixedRate { get; set; }
		
        /// <summary>
        /// Written on every serialization and 0m when missing from the input.
        /// </summary>
        [JsonProperty("YTDSUI")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal YTDSUI { get; set; }
		
        [JsonProperty("OccupCat", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String OccupCat { get; set; }
		
        [JsonProperty("CatStatus", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public String CatStatus { get; set; }
		
        /// <summary>
        /// Always written, even when null, while RoutingId and BankAcct below are dropped when
        /// null. A record can therefore show this flag without any account details.
        /// </summary>
        [JsonProperty("DirDeposit")]
        [MaxLength(1)]
        public String DirDeposit { get; set; }
		
        /// <summary>
        /// Omitted when null and limited to 10 characters.
        /// </summary>
        [JsonProperty("RoutingId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String RoutingId { get; set; }
		
        /// <summary>
        /// Omitted when null and limited to 20 characters.
        /// </summary>
        [JsonProperty("BankAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public String BankAcct { get; set; }
		
		/// <summary>
		/// key checking savings
		/// </summary>
        [JsonProperty("AcctType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public String AcctType { get; set; }
		
        /// <summary>
        /// Single-character flag: a value such as "Yes" deserializes fine but fails a MaxLength(1)
        /// validation check.
        /// </summary>
        [JsonProperty("ActiveYN")]
        [MaxLength(1)]
        public String ActiveYN { get; set; }
		
        [JsonProperty("PensionYN")]
        [MaxLength(1)]
        public String PensionYN { get; set; }
		
        [JsonProperty("PostToAll")]
        [MaxLength(1)]
        public String PostToAll { get; set; }
		
        [JsonProperty("CertYN")]
        [MaxLength(1)]
        public String CertYN { get; set; }
		
        /// <summary>
        /// Optional sort text of up to 10 characters, left out of the output when null.
        /// </summary>
        [JsonProperty("ChkSort", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String ChkSort { get; set; }
		
        [JsonProperty("AuditYN")]
        [MaxLength(1)]
        public String AuditYN { get; set; }
		
		/// <summary>
		/// size 2147483647
		/// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public String Notes { get; set; }
		
        /// <summary>
        /// Json.NET reads a standard GUID string into this property, and a null value is left out
        /// of the output.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }
		
        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public String Email { get; set; }
		
		/// <summary>
		/// WHICH BANK ACCOUNT PAY STUBS WILL BE POSTED TO
		/// </summary>
        [JsonProperty("DefaultPaySeq")]
        [MaxLength(1)]
        public String DefaultPaySeq { get; set; }
		
        /// <summary>
        /// Nullable integer, omitted when null, unlike the always-written DefaultPaySeq string
        /// above.
        /// </summary>
        [JsonProperty("DDPaySeq", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? DDPaySeq { get; set; }
		
        [JsonProperty("Suffix", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public String Suffix { get; set; }
		
        [JsonProperty("TradeSeq", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? TradeSeq { get; set; }
		
        /// <summary>
        /// For a null CSLimit, Json.NET skips the property under NullValueHandling.Ignore before
        /// the converter is reached, so DecimalConverter only sees non-null amounts on output.
        /// </summary>
        [JsonProperty("CSLimit", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? CSLimit { get; set; }
		
		/// <summary>
		/// garnishment group 1-20
		/// </summary>
        [JsonProperty("CSGarnGroup", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? CSGarnGroup { get; set; }
		
		/// <summary>
		/// P PRO RATED C CALCULATED MANUAL ONLY
		/// </summary>
        [JsonProperty("CSAllocMethod")]
        [MaxLength(1)]
        public String CSAllocMethod { get; set; }
		
        /// <summary>
        /// Nullable integer, omitted when null.
        /// </summary>
        [JsonProperty("Shift", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? Shift { get; set; }
		
        [JsonProperty("NonResAlienYN")]
        [MaxLength(1)]
        public String NonResAlienYN { get; set; }
		
        /// <summary>
        /// Int64 rather than Int32, so a value such as 3000000000 fits. It is non-nullable and
        /// stays 0 when absent.
        /// </summary>
        [JsonProperty("KeyID")]
        public Int64 KeyID { get; set; }
		
        /// <summary>
        /// Two-character limit, omitted when null.
        /// </summary>
        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public String Country { get; set; }
		
        /// <summary>
        /// HDAmt, F1Amt, LCFStock and LCPStock are optional decimals: they are omitted when null
        /// and converted by DecimalConverter when present.
        /// </summary>
        [JsonProperty("HDAmt", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? HDAmt { get; set; }
		
        [JsonProperty("F1Amt", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? F1Amt { get; set; }
		
        [JsonProperty("LCFStock", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? LCFStock { get; set; }
		
        [JsonProperty("LCPStock", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? LCPStock { get; set; }
		
        [JsonProperty("NAICS", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public String NAICS { get; set; }
		
        /// <summary>
        /// EMCo and EMGroup are nullable integers that are absent from the output when null.
        /// Equipment between them follows the same rule as a string of up to 10 characters.
        /// </summary>
        [JsonProperty("EMCo", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? EMCo { get; set; }
		
        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String Equipment { get; set; }
		
        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? EMGroup { get; set; }
		
        [JsonProperty("PayMethodDelivery", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public String PayMethodDelivery { get; set; }
		
        /// <summary>
        /// Always written, while the AU account fields that follow are dropped when null.
        /// </summary>
        [JsonProperty("AUEFTYN")]
        [MaxLength(1)]
        public String AUEFTYN { get; set; }
		
        /// <summary>
        /// Nine-character limit, checked only by validation.
        /// </summary>
        [JsonProperty("AUAccountNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(9)]
        public String AUAccountNumber { get; set; }
		
        [JsonProperty("AUBSB", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public String AUBSB { get; set; }
		
        [JsonProperty("AUReference", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(18)]
        public String AUReference { get; set; }
		
        /// <summary>
        /// CPPQPPExempt, EIExempt and PPIPExempt are always-written single-character fields.
        /// </summary>
        [JsonProperty("CPPQPPExempt")]
        [MaxLength(1)]
        public String CPPQPPExempt { get; set; }
		
        [JsonProperty("EIExempt")]
        [MaxLength(1)]
        public String EIExempt { get; set; }
		
        [JsonProperty("PPIPExempt")]
        [MaxLength(1)]
        public String PPIPExempt { get; set; }
		
        [JsonProperty("TimesheetRevGroup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String TimesheetRevGroup { get; set; }
		
        /// <summary>
        /// Always written single-character flag.
        /// </summary>
        [JsonProperty("UpdatePRAEYN")]
        [MaxLength(1)]
        public String UpdatePRAEYN { get; set; }
		
        [JsonProperty("WOTaxState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public String WOTaxState { get; set; }
		
        [JsonProperty("WOLocalCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public String WOLocalCode { get; set; }
		
        /// <summary>
        /// UseUnempState and UseInsState are always written, even when null, unlike WOTaxState and
        /// WOLocalCode above.
        /// </summary>
        [JsonProperty("UseUnempState")]
        [MaxLength(1)]
        public String UseUnempState { get; set; }
		
        [JsonProperty("UseInsState")]
        [MaxLength(1)]
        public String UseInsState { get; set; }
		
        /// <summary>
        /// Start and end dates are each optional, and each is omitted on output when null.
        /// </summary>
        [JsonProperty("NewHireActStartDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? NewHireActStartDate { get; set; }
		
        [JsonProperty("NewHireActEndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? NewHireActEndDate { get; set; }
		
        [JsonProperty("CellPhone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public String CellPhone { get; set; }
		
        [JsonProperty("ArrearsActiveYN")]
        [MaxLength(1)]
        public String ArrearsActiveYN { get; set; }
		
        /// <summary>
        /// RecentRehireDate and RecentSeparationDate are independent nullable dates, and neither is
        /// required when the other is set.
        /// </summary>
        [JsonProperty("RecentRehireDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RecentRehireDate { get; set; }
		
        [JsonProperty("RecentSeparationDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RecentSeparationDate { get; set; }
		
        [JsonProperty("SeparationRedundancyRetirement")]
        [MaxLength(1)]
        public String SeparationRedundancyRetirement { get; set; }
		
        [JsonProperty("SeparationReason", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public String SeparationReason { get; set; }
		
        /// <summary>
        /// Optional text of up to 30 characters, while SeparationReason above allows only one
        /// character.
        /// </summary>
        [JsonProperty("SeparationReasonExplanation", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public String SeparationReasonExplanation { get; set; }
		
        /// <summary>
        /// Non-nullable decimal through DecimalConverter, defaulting to 0m like the other fixed
        /// rates.
        /// </summary>
        [JsonProperty("SMFixedRate")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal SMFixedRate { get; set; }
		
        /// <summary>
        /// Always written; a record that never sets it serializes with 0 here.
        /// </summary>
        [JsonProperty("WeeklyHours")]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal WeeklyHours { get; set; }
		
        [JsonProperty("ETPPostedYN")]
        [MaxLength(1)]
        public String ETPPostedYN { get; set; }
		
        [JsonProperty("CAProgramAccount", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public String CAProgramAccount { get; set; }
		
        /// <summary>
        /// AdditionalSourceDedns and AuthorizedSourceDedns are optional decimals, skipped on output
        /// when null.
        /// </summary>
        [JsonProperty("AdditionalSourceDedns", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? AdditionalSourceDedns { get; set; }
		
        [JsonProperty("AuthorizedSourceDedns", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public Decimal? AuthorizedSourceDedns { get; set; }
		
        [JsonProperty("ExemptHealthContribution")]
        [MaxLength(1)]
        public String ExemptHealthContribution { get; set; }
		
        [JsonProperty("AlwaysCalcQPIP")]
        [MaxLength(1)]
        public String AlwaysCalcQPIP { get; set; }
		
        [JsonProperty("PrintInFrench")]
        [MaxLength(1)]
        public String PrintInFrench { get; set; }
		
        [JsonProperty("QCFileNumber", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public String QCFileNumber { get; set; }
		
        /// <summary>
        /// The EmailW2YN, Email1095CYN, EmailT4YN and EmailPAYGSumYN flags are always written, each
        /// limited to one character.
        /// </summary>
        [JsonProperty("EmailW2YN")]
        [MaxLength(1)]
        public String EmailW2YN { get; set; }
		
        [JsonProperty("Email1095CYN")]
        [MaxLength(1)]
        public String Email1095CYN { get; set; }
		
        [JsonProperty("EmailT4YN")]
        [MaxLength(1)]
        public String EmailT4YN { get; set; }
		
        [JsonProperty("EmailPAYGSumYN")]
        [MaxLength(1)]
        public String EmailPAYGSumYN { get; set; }
		
		/// <summary>
		/// N NEITHER B BUSINESS P PROFESSIONAL
		/// </summary>
        [JsonProperty("PAYGIncomeType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public String PAYGIncomeType { get; set; }
		
        /// <summary>
        /// Always written single-character flag.
        /// </summary>
        [JsonProperty("StatusIndianYN")]
        [MaxLength(1)]
        public String StatusIndianYN { get; set; }
		
		/// <summary>
		/// must be null in Vista
		/// </summary>
        [JsonProperty("APVendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? APVendorGroup { get; set; }
		
		/// <summary>
		/// must be null in Vista
		/// </summary>
        [JsonProperty("APVendor", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? APVendor { get; set; }
		
        /// <summary>
        /// Last property and another always-written single-character flag. Any property added after
        /// it needs its own JsonProperty attribute to control its key name and null handling.
        /// </summary>
        [JsonProperty("PRUpdateAPVMYN")]
        [MaxLength(1)]
        public String PRUpdateAPVMYN { get; set; }
    }
}
