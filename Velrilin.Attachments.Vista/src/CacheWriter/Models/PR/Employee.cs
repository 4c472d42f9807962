/*
 * Holds one employee's record of personal, address, bank, tax, pay-rate and job settings as a flat
 * object that Newtonsoft.Json reads and writes. Each property is bound to an explicit JSON name by
 * JsonProperty. Properties marked NullValueHandling.Ignore are left out of output when null and
 * left untouched when the input carries a null; the rest are always written, null included.
 * MaxLength limits and DecimalConverter are attached per field, and two collection properties nest
 * DirectDeposit and EmployeeCraftClass records. There is no logic, no shared state and no call
 * order: every member is an auto-property.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591
namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    /// <summary>
    /// The JSON names, not the C# names, form the wire contract. A property can be renamed freely,
    /// but changing a JsonProperty string changes which key is read and written. Newtonsoft matches
    /// names case-insensitively when reading, so input casing need not match exactly, while output
    /// always uses the spelling given here.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// With Ignore, a null AcctType is dropped from output instead of being written as null.
        /// MaxLength(1) is checked only when DataAnnotations validation runs; it never trims a
        /// longer value during reading.
        /// </summary>
        [JsonProperty(
            "AcctType",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(1)]
        public string AcctType { get; set; }

        /// <summary>
        /// With no NullValueHandling setting, a null ActiveYn is written as "ActiveYN": null. The
        /// C# name uses Yn, while the JSON key keeps YN.
        /// </summary>
        [JsonProperty(
            "ActiveYN"
            )]
        [MaxLength(1)]
        public string ActiveYn { get; set; }

        /// <summary>
        /// Newtonsoft fills an IEnumerable&lt;T&gt; property from a JSON array by building a
        /// List&lt;T&gt;. A null collection drops the key from output, while an empty one is
        /// written as [].
        /// </summary>
        [JsonProperty(
            "AdditionalDirectDeposits",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public IEnumerable<DirectDeposit> AdditionalDirectDeposits { get; set; }

        /// <summary>
        /// This is a nullable decimal read and written through DecimalConverter rather than
        /// Newtonsoft's default number handling. Null leaves the key out of output.
        /// </summary>
        [JsonProperty(
            "AdditionalSourceDedns",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? AdditionalSourceDedns { get; set; }

        [JsonProperty(
            "Address",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(60)]
        public string Address { get; set; }

        [JsonProperty(
            "Address2",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(60)]
        public string Address2 { get; set; }

        /// <summary>
        /// Like the other single-character fields without Ignore, this key appears in every output,
        /// even when the value is null.
        /// </summary>
        [JsonProperty(
            "AlwaysCalcQPIP"
            )]
        [MaxLength(1)]
        public string AlwaysCalcQpip { get; set; }

        [JsonProperty(
            "ArrearsActiveYN"
            )]
        [MaxLength(1)]
        public string ArrearsActiveYn { get; set; }

        /// <summary>
        /// Validation allows at most 9 characters; together with Aubsb, limited to 6, these hold
        /// the AU bank details.
        /// </summary>
        [JsonProperty(
            "AUAccountNumber",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(9)]
        public string AuAccountNumber { get; set; }

        [JsonProperty(
            "AUBSB",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(6)]
        public string Aubsb { get; set; }

        [JsonProperty(
            "AuditYN"
            )]
        [MaxLength(1)]
        public string AuditYn { get; set; }

        [JsonProperty(
            "AUEFTYN"
            )]
        [MaxLength(1)]
        public string Aueftyn { get; set; }

        [JsonProperty(
            "AUReference",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(18)]
        public string AuReference { get; set; }

        /// <summary>
        /// This is paired by shape with AdditionalSourceDedns: both are nullable decimals using the
        /// same converter and both are omitted when null.
        /// </summary>
        [JsonProperty(
            "AuthorizedSourceDedns",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? AuthorizedSourceDedns { get; set; }

        [JsonProperty(
            "BankAcct",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(20)]
        public string BankAcct { get; set; }

        /// <summary>
        /// Newtonsoft's default date handling parses this value. An absent or null key leaves it
        /// null, and a null value is not written.
        /// </summary>
        [JsonProperty(
            "BirthDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? BirthDate { get; set; }

        [JsonProperty(
            "CAProgramAccount",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(6)]
        public string CaProgramAccount { get; set; }

        [JsonProperty(
            "CatStatus",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(1)]
        public string CatStatus { get; set; }

        [JsonProperty(
            "CellPhone",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(20)]
        public string CellPhone { get; set; }

        [JsonProperty(
            "CertYN"
            )]
        [MaxLength(1)]
        public string CertYn { get; set; }

        [JsonProperty(
            "ChkSort",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string ChkSort { get; set; }

        [JsonProperty(
            "City",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(30)]
        public string City { get; set; }

        [JsonProperty(
            "Class",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string Class { get; set; }

        [JsonProperty(
            "Country",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(2)]
        public string Country { get; set; }

        [JsonProperty(
            "CPPQPPExempt"
            )]
        [MaxLength(1)]
        public string CppqppExempt { get; set; }

        [JsonProperty(
            "Craft",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string Craft { get; set; }

        /// <summary>
        /// A C# identifier cannot contain the hyphen in "Craft-Classes", so the attribute binds
        /// that key to CraftClasses. Each array element becomes an EmployeeCraftClass.
        /// </summary>
        [JsonProperty(
            "Craft-Classes",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public IEnumerable<EmployeeCraftClass> CraftClasses { get; set; }

        [JsonProperty(
            "Crew",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string Crew { get; set; }

        [JsonProperty(
            "CSAllocMethod"
            )]
        [MaxLength(1)]
        public string CsAllocMethod { get; set; }

        /// <summary>
        /// CsGarnGroup is a non-nullable long that carries Ignore. It can never be null, so it is
        /// always written, as 0 if never set. A null in input is skipped, leaving 0 or the earlier
        /// value instead of throwing.
        /// </summary>
        [JsonProperty(
            "CSGarnGroup",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public long CsGarnGroup { get; set; }

        /// <summary>
        /// This is a nullable decimal on DecimalConverter; null means the key is absent from
        /// output.
        /// </summary>
        [JsonProperty(
            "CSLimit",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CsLimit { get; set; }

        /// <summary>
        /// As a nullable int with Ignore, a null value reads without error and writes nothing.
        /// </summary>
        [JsonProperty(
            "DDPaySeq",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? DdPaySeq { get; set; }

        [JsonProperty(
            "DefaultPaySeq"
            )]
        [MaxLength(1)]
        public string DefaultPaySeq { get; set; }

        [JsonProperty(
            "DirDeposit"
            )]
        [MaxLength(1)]
        public string DirDeposit { get; set; }

        /// <summary>
        /// EarnCode is a non-nullable int with no Ignore. A JSON null here makes Newtonsoft throw
        /// while reading, and a missing key leaves 0. The same holds for EmployeeEmployee, PrCo and
        /// PrGroup.
        /// </summary>
        [JsonProperty(
            "EarnCode"
            )]
        public int EarnCode { get; set; }

        [JsonProperty(
            "EIExempt"
            )]
        [MaxLength(1)]
        public string EiExempt { get; set; }

        [JsonProperty(
            "Email",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(60)]
        public string Email { get; set; }

        /// <summary>
        /// This is a nullable company number; null is omitted, so output may lack the key
        /// altogether.
        /// </summary>
        [JsonProperty(
            "EMCo",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? EmCo { get; set; }

        /// <summary>
        /// This decimal has no null state, so output always carries a number for it, unlike the
        /// nullable decimals in this class.
        /// </summary>
        [JsonProperty(
            "EMFixedRate"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal EmFixedRate { get; set; }

        [JsonProperty(
            "EMGroup",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? EmGroup { get; set; }

        /// <summary>
        /// C# forbids a member with the same name as its enclosing class, so the "Employee" key is
        /// bound to EmployeeEmployee. Code that reads the JSON must look for Employee.
        /// </summary>
        [JsonProperty(
            "Employee"
            )]
        public int EmployeeEmployee { get; set; }

        [JsonProperty(
            "Equipment",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string Equipment { get; set; }

        [JsonProperty(
            "ETPPostedYN"
            )]
        [MaxLength(1)]
        public string EtpPostedYn { get; set; }

        [JsonProperty(
            "ExemptHealthContribution"
            )]
        [MaxLength(1)]
        public string ExemptHealthContribution { get; set; }

        /// <summary>
        /// This is a nullable decimal on DecimalConverter and is omitted when null.
        /// </summary>
        [JsonProperty(
            "F1Amt",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? F1Amt { get; set; }

        [JsonProperty(
            "FirstName",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(30)]
        public string FirstName { get; set; }

        [JsonProperty(
            "GLCo",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? GlCo { get; set; }

        [JsonProperty(
            "HDAmt",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? HdAmt { get; set; }

        /// <summary>
        /// This is a nullable date using default parsing. Nothing here ties it to TermDate,
        /// RecentRehireDate or RecentSeparationDate.
        /// </summary>
        [JsonProperty(
            "HireDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? HireDate { get; set; }

        /// <summary>
        /// HrlyRate is a non-nullable decimal, so it is always written. A record built in code
        /// without setting it carries 0.
        /// </summary>
        [JsonProperty(
            "HrlyRate"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HrlyRate { get; set; }

        /// <summary>
        /// InsCode has no Ignore, so a null value is still written. InsState, four characters at
        /// most, is handled the same way.
        /// </summary>
        [JsonProperty(
            "InsCode"
            )]
        [MaxLength(10)]
        public string InsCode { get; set; }

        [JsonProperty(
            "InsState"
            )]
        [MaxLength(4)]
        public string InsState { get; set; }

        [JsonProperty(
            "JCCo",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? JcCo { get; set; }

        [JsonProperty(
            "JCFixedRate"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JcFixedRate { get; set; }

        [JsonProperty(
            "Job",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string Job { get; set; }

        /// <summary>
        /// The nullable int lets a record without a key id round-trip without the key appearing.
        /// </summary>
        [JsonProperty(
            "KeyID",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? KeyId { get; set; }

        /// <summary>
        /// Unlike FirstName and MidName, LastName has no Ignore, so a null value still shows up in
        /// output as null.
        /// </summary>
        [JsonProperty(
            "LastName"
            )]
        [MaxLength(30)]
        public string LastName { get; set; }

        [JsonProperty(
            "LastUpdated",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? LastUpdated { get; set; }

        /// <summary>
        /// This is a nullable decimal on DecimalConverter; LcpStock below is handled the same way.
        /// </summary>
        [JsonProperty(
            "LCFStock",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LcfStock { get; set; }

        [JsonProperty(
            "LCPStock",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LcpStock { get; set; }

        [JsonProperty(
            "LocalCode",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string LocalCode { get; set; }

        [JsonProperty(
            "MidName",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(15)]
        public string MidName { get; set; }

        [JsonProperty(
            "NAICS",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(6)]
        public string Naics { get; set; }

        /// <summary>
        /// The start and end dates are read and written independently. Nothing in this class checks
        /// their order or requires both to be set.
        /// </summary>
        [JsonProperty(
            "NewHireActEndDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? NewHireActEndDate { get; set; }

        [JsonProperty(
            "NewHireActStartDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? NewHireActStartDate { get; set; }

        [JsonProperty(
            "NonResAlienYN"
            )]
        [MaxLength(1)]
        public string NonResAlienYn { get; set; }

        /// <summary>
        /// Notes and UdJCcharge are the only string properties with no MaxLength, so validation
        /// puts no length cap on them.
        /// </summary>
        [JsonProperty(
            "Notes",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public string Notes { get; set; }

        [JsonProperty(
            "OccupCat",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string OccupCat { get; set; }

        [JsonProperty(
            "OTOpt"
            )]
        [MaxLength(1)]
        public string OtOpt { get; set; }

        /// <summary>
        /// This is a nullable int and is omitted from output when null.
        /// </summary>
        [JsonProperty(
            "OTSched",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? OtSched { get; set; }

        [JsonProperty(
            "PayMethodDelivery",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(1)]
        public string PayMethodDelivery { get; set; }

        [JsonProperty(
            "PensionYN"
            )]
        [MaxLength(1)]
        public string PensionYn { get; set; }

        [JsonProperty(
            "Phone",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty(
            "PostToAll"
            )]
        [MaxLength(1)]
        public string PostToAll { get; set; }

        [JsonProperty(
            "PPIPExempt"
            )]
        [MaxLength(1)]
        public string PpipExempt { get; set; }

        /// <summary>
        /// PrCo is a non-nullable int without Ignore: it is always written, and a JSON null in
        /// input throws while reading.
        /// </summary>
        [JsonProperty(
            "PRCo"
            )]
        public int PrCo { get; set; }

        [JsonProperty(
            "PRDept"
            )]
        [MaxLength(10)]
        public string PrDept { get; set; }

        /// <summary>
        /// PrGroup follows the same rule as PrCo: it is always written, a null throws, and a
        /// missing key leaves 0.
        /// </summary>
        [JsonProperty(
            "PRGroup"
            )]
        public int PrGroup { get; set; }

        [JsonProperty(
            "PrintInFrench"
            )]
        [MaxLength(1)]
        public string PrintInFrench { get; set; }

        [JsonProperty(
            "QCFileNumber",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(6)]
        public string QcFileNumber { get; set; }

        /// <summary>
        /// This field shares its JSON name and two-character limit with RaceCode.Race.
        /// </summary>
        [JsonProperty(
            "Race"
            )]
        [MaxLength(2)]
        public string Race { get; set; }

        [JsonProperty(
            "RecentRehireDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? RecentRehireDate { get; set; }

        [JsonProperty(
            "RecentSeparationDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? RecentSeparationDate { get; set; }

        [JsonProperty(
            "RoutingId",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string RoutingId { get; set; }

        /// <summary>
        /// SalaryAmt is a non-nullable decimal that is always written, defaulting to 0 if never
        /// set.
        /// </summary>
        [JsonProperty(
            "SalaryAmt"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal SalaryAmt { get; set; }

        [JsonProperty(
            "SeparationRedundancyRetirement"
            )]
        [MaxLength(1)]
        public string SeparationRedundancyRetirement { get; set; }

        [JsonProperty(
            "SeparationReason",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(1)]
        public string SeparationReason { get; set; }

        [JsonProperty(
            "SeparationReasonExplanation",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(30)]
        public string SeparationReasonExplanation { get; set; }

        /// <summary>
        /// This is a single-character field without Ignore, so it is written as null when unset.
        /// </summary>
        [JsonProperty(
            "Sex"
            )]
        [MaxLength(1)]
        public string Sex { get; set; }

        [JsonProperty(
            "Shift",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? Shift { get; set; }

        [JsonProperty(
            "SMFixedRate"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal SmFixedRate { get; set; }

        [JsonProperty(
            "SortName"
            )]
        [MaxLength(15)]
        public string SortName { get; set; }

        /// <summary>
        /// Ssn has no Ignore, so it appears in every output, even as null. Validation caps it at 11
        /// characters.
        /// </summary>
        [JsonProperty(
            "SSN"
            )]
        [MaxLength(11)]
        public string Ssn { get; set; }

        [JsonProperty(
            "State",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty(
            "Suffix",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(4)]
        public string Suffix { get; set; }

        /// <summary>
        /// TaxState, State, InsState and UnempState share the same four-character limit.
        /// </summary>
        [JsonProperty(
            "TaxState",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(4)]
        public string TaxState { get; set; }

        [JsonProperty(
            "TermDate",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public DateTime? TermDate { get; set; }

        [JsonProperty(
            "TimesheetRevGroup",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string TimesheetRevGroup { get; set; }

        [JsonProperty(
            "TradeSeq",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public int? TradeSeq { get; set; }

        /// <summary>
        /// The JSON key starts in lower case, and output uses exactly that spelling; reading
        /// accepts any casing.
        /// </summary>
        [JsonProperty(
            "udJCcharge",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public string UdJCcharge { get; set; }

        [JsonProperty(
            "UnempState"
            )]
        [MaxLength(4)]
        public string UnempState { get; set; }

        /// <summary>
        /// A Guid? is read from and written as its string form. Null omits the key.
        /// </summary>
        [JsonProperty(
            "UniqueAttchID",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// The C# name recases the JSON key UpdatePRAEYN. Being single-character without Ignore, it
        /// is always written.
        /// </summary>
        [JsonProperty(
            "UpdatePRAEYN"
            )]
        [MaxLength(1)]
        public string UpdatePraeyn { get; set; }

        [JsonProperty(
            "UseIns"
            )]
        [MaxLength(1)]
        public string UseIns { get; set; }

        [JsonProperty(
            "UseInsState"
            )]
        [MaxLength(1)]
        public string UseInsState { get; set; }

        [JsonProperty(
            "UseLocal"
            )]
        [MaxLength(1)]
        public string UseLocal { get; set; }

        [JsonProperty(
            "UseState"
            )]
        [MaxLength(1)]
        public string UseState { get; set; }

        [JsonProperty(
            "UseUnempState"
            )]
        [MaxLength(1)]
        public string UseUnempState { get; set; }

        /// <summary>
        /// WeeklyHours is a non-nullable decimal on DecimalConverter and is always present in
        /// output.
        /// </summary>
        [JsonProperty(
            "WeeklyHours"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal WeeklyHours { get; set; }

        [JsonProperty(
            "WOLocalCode",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(10)]
        public string WoLocalCode { get; set; }

        [JsonProperty(
            "WOTaxState",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(4)]
        public string WoTaxState { get; set; }

        /// <summary>
        /// Ytdsui is the JSON key YTDSUI recased. It has no null state, so 0 is written when it is
        /// unset.
        /// </summary>
        [JsonProperty(
            "YTDSUI"
            )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Ytdsui { get; set; }

        /// <summary>
        /// Validation allows at most 12 characters; null is omitted from output.
        /// </summary>
        [JsonProperty(
            "Zip",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(12)]
        public string Zip { get; set; }
    }
}
