/*
 * Flat record of one HR resource as exchanged in JSON, holding identity, contact, payroll, tax,
 * licence, education and applicant fields. All but one property name its JSON key explicitly, and
 * each key equals the property name, so renaming a property in C# leaves the wire name unchanged.
 * Dates, the *YN fields and money-like values are all held as strings and pass through without
 * parsing or validation. Codes such as company, reference, group and schedule are integers.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class HrResource
    {
        /// <summary>
        /// This is an integer key. A JSON null here makes Newtonsoft throw while deserializing, and
        /// an absent key leaves it at zero; the same holds for every int property below.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }
        /// <summary>
        /// HRCo and HRRef are integers, so incoming values must convert to whole numbers or
        /// deserialization fails.
        /// </summary>
        [JsonProperty("HRCo")]
        public int HRCo { get; set; }
        [JsonProperty("HRRef")]
        public int HRRef { get; set; }
        /// <summary>
        /// The name parts are kept separately, and SortName is stored as given. Nothing here
        /// derives it from LastName or FirstName, so callers must keep them consistent.
        /// </summary>
        [JsonProperty("LastName")]
        public string LastName { get; set; }
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }
        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }
        [JsonProperty("Suffix")]
        public string Suffix { get; set; }
        [JsonProperty("SortName")]
        public string SortName { get; set; }
        /// <summary>
        /// These are free text, and this class enforces no allowed set of values.
        /// </summary>
        [JsonProperty("MaritalStatus")]
        public string MaritalStatus { get; set; }
        [JsonProperty("MaidenName")]
        public string MaidenName { get; set; }
        [JsonProperty("SpouseName")]
        public string SpouseName { get; set; }
        /// <summary>
        /// Address lines, city, state, postal code and country are independent strings with no
        /// length or format checks.
        /// </summary>
        [JsonProperty("Address")]
        public string Address { get; set; }
        [JsonProperty("Address2")]
        public string Address2 { get; set; }
        [JsonProperty("City")]
        public string City { get; set; }
        [JsonProperty("State")]
        public string State { get; set; }
        [JsonProperty("Zip")]
        public string Zip { get; set; }
        [JsonProperty("Country")]
        public string Country { get; set; }
        /// <summary>
        /// Each phone number is a separate string, kept exactly as received.
        /// </summary>
        [JsonProperty("Phone")]
        public string Phone { get; set; }
        [JsonProperty("WorkPhone")]
        public string WorkPhone { get; set; }
        [JsonProperty("Pager")]
        public string Pager { get; set; }
        [JsonProperty("CellPhone")]
        public string CellPhone { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }
        [JsonProperty("Race")]
        public string Race { get; set; }
        [JsonProperty("Status")]
        public string Status { get; set; }
        /// <summary>
        /// BirthDate is text rather than DateTime. The value round-trips exactly as received, in
        /// whatever format the sender used, and an invalid date is not rejected.
        /// </summary>
        [JsonProperty("BirthDate")]
        public string BirthDate { get; set; }
        [JsonProperty("Sex")]
        public string Sex { get; set; }
        [JsonProperty("GenderIdentity")]
        public string GenderIdentity { get; set; }
        [JsonProperty("GenderIdentityOther")]
        public string GenderIdentityOther { get; set; }
        [JsonProperty("Notes")]
        public string Notes { get; set; }
        /// <summary>
        /// This is the only property without JsonProperty. Newtonsoft still maps it under its own
        /// name, ExistsInPR, by default.
        /// </summary>
        public string ExistsInPR { get; set; }
        /// <summary>
        /// PRCo and PREmp are non-nullable ints, so they cannot express an absent value except as
        /// zero.
        /// </summary>
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        [JsonProperty("PREmp")]
        public int PREmp { get; set; }
        /// <summary>
        /// SSN is plain text, so leading zeros and any separators survive as sent.
        /// </summary>
        [JsonProperty("SSN")]
        public string SSN { get; set; }
        [JsonProperty("PositionCode")]
        public string PositionCode { get; set; }
        /// <summary>
        /// Hire and termination dates are strings, with no check that the termination date follows
        /// the hire date.
        /// </summary>
        [JsonProperty("HireDate")]
        public string HireDate { get; set; }
        [JsonProperty("TermDate")]
        public string TermDate { get; set; }
        [JsonProperty("TermReason")]
        public string TermReason { get; set; }
        [JsonProperty("OccupCat")]
        public string OccupCat { get; set; }
        [JsonProperty("CatStatus")]
        public string CatStatus { get; set; }
        /// <summary>
        /// OTOpt is text while OTSched is an integer, so only OTSched fails on a null or
        /// non-numeric value.
        /// </summary>
        [JsonProperty("OTOpt")]
        public string OTOpt { get; set; }
        [JsonProperty("OTSched")]
        public int OTSched { get; set; }
        /// <summary>
        /// The YN fields are strings, not bool, so any text passes through. Code that tests them
        /// must compare the text itself.
        /// </summary>
        [JsonProperty("ActiveYN")]
        public string ActiveYN { get; set; }
        [JsonProperty("TempWorker")]
        public string TempWorker { get; set; }
        [JsonProperty("NonResAlienYN")]
        public string NonResAlienYN { get; set; }
        [JsonProperty("W4CompleteYN")]
        public string W4CompleteYN { get; set; }
        [JsonProperty("FederalTaxExemptYN")]
        public string FederalTaxExemptYN { get; set; }
        /// <summary>
        /// PRGroup and EarnCode are integers, while PRDept and the Std codes between them are
        /// strings.
        /// </summary>
        [JsonProperty("PRGroup")]
        public int PRGroup { get; set; }
        [JsonProperty("PRDept")]
        public string PRDept { get; set; }
        [JsonProperty("StdCraft")]
        public string StdCraft { get; set; }
        [JsonProperty("StdClass")]
        public string StdClass { get; set; }
        [JsonProperty("StdInsCode")]
        public string StdInsCode { get; set; }
        [JsonProperty("EarnCode")]
        public int EarnCode { get; set; }
        [JsonProperty("StdTaxState")]
        public string StdTaxState { get; set; }
        [JsonProperty("StdUnempState")]
        public string StdUnempState { get; set; }
        [JsonProperty("StdInsState")]
        public string StdInsState { get; set; }
        [JsonProperty("StdLocal")]
        public string StdLocal { get; set; }
        [JsonProperty("WOTaxState")]
        public string WOTaxState { get; set; }
        [JsonProperty("WOLocalCode")]
        public string WOLocalCode { get; set; }
        [JsonProperty("Shift")]
        public int Shift { get; set; }
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }
        /// <summary>
        /// LookBackGroup is an integer. The measurement, administrative and stability start/end
        /// pairs below are six separate strings, with no check that a start precedes its end.
        /// </summary>
        [JsonProperty("LookBackGroup")]
        public int LookBackGroup { get; set; }
        [JsonProperty("InitialMeasurementStartDate")]
        public string InitialMeasurementStartDate { get; set; }
        [JsonProperty("InitialMeasurementEndDate")]
        public string InitialMeasurementEndDate { get; set; }
        [JsonProperty("InitialAdministrativeStartDate")]
        public string InitialAdministrativeStartDate { get; set; }
        [JsonProperty("InitialAdministrativeEndDate")]
        public string InitialAdministrativeEndDate { get; set; }
        [JsonProperty("InitialStabilityStartDate")]
        public string InitialStabilityStartDate { get; set; }
        [JsonProperty("InitialStabilityEndDate")]
        public string InitialStabilityEndDate { get; set; }
        [JsonProperty("NoRehireYN")]
        public string NoRehireYN { get; set; }
        [JsonProperty("PassPort")]
        public string PassPort { get; set; }
        [JsonProperty("RelativesYN")]
        public string RelativesYN { get; set; }
        [JsonProperty("HandicapYN")]
        public string HandicapYN { get; set; }
        [JsonProperty("HandicapDesc")]
        public string HandicapDesc { get; set; }
        /// <summary>
        /// The budget values are strings, so no numeric rounding or range check is applied during
        /// deserialization.
        /// </summary>
        [JsonProperty("TrainingBudget")]
        public string TrainingBudget { get; set; }
        [JsonProperty("CafeteriaPlanBudget")]
        public string CafeteriaPlanBudget { get; set; }
        /// <summary>
        /// PTOAppvrGrp is an integer, so it follows the null and absent-key rules of the other int
        /// fields.
        /// </summary>
        [JsonProperty("PTOAppvrGrp")]
        public int PTOAppvrGrp { get; set; }
        [JsonProperty("DisabledVetYN")]
        public string DisabledVetYN { get; set; }
        [JsonProperty("AFServiceMedalVetYN")]
        public string AFServiceMedalVetYN { get; set; }
        [JsonProperty("ActiveDutyWartimeVetYN")]
        public string ActiveDutyWartimeVetYN { get; set; }
        [JsonProperty("VetDischargeDate")]
        public string VetDischargeDate { get; set; }
        [JsonProperty("VetJobCategory")]
        public string VetJobCategory { get; set; }
        /// <summary>
        /// HiringLocationID is the only integer among the surrounding veteran and hiring fields.
        /// </summary>
        [JsonProperty("HiringLocationID")]
        public int HiringLocationID { get; set; }
        [JsonProperty("VietnamVetYN")]
        public string VietnamVetYN { get; set; }
        [JsonProperty("OtherVetYN")]
        public string OtherVetYN { get; set; }
        [JsonProperty("DOLHireState")]
        public string DOLHireState { get; set; }
        [JsonProperty("HighSchool")]
        public string HighSchool { get; set; }
        [JsonProperty("HSGradDate")]
        public string HSGradDate { get; set; }
        /// <summary>
        /// Education is flattened into fixed College1 and College2 slots, and there is no field for
        /// a third entry.
        /// </summary>
        [JsonProperty("College1")]
        public string College1 { get; set; }
        [JsonProperty("College1BegDate")]
        public string College1BegDate { get; set; }
        [JsonProperty("College1EndDate")]
        public string College1EndDate { get; set; }
        [JsonProperty("College1Degree")]
        public string College1Degree { get; set; }
        [JsonProperty("College2")]
        public string College2 { get; set; }
        [JsonProperty("College2BegDate")]
        public string College2BegDate { get; set; }
        [JsonProperty("College2EndDate")]
        public string College2EndDate { get; set; }
        [JsonProperty("College2Degree")]
        public string College2Degree { get; set; }
        /// <summary>
        /// Licence number, type, state, country, class and expiry are all strings, and the expiry
        /// is not compared with any date.
        /// </summary>
        [JsonProperty("LicNumber")]
        public string LicNumber { get; set; }
        [JsonProperty("LicType")]
        public string LicType { get; set; }
        [JsonProperty("LicState")]
        public string LicState { get; set; }
        [JsonProperty("LicCountry")]
        public string LicCountry { get; set; }
        [JsonProperty("LicClass")]
        public string LicClass { get; set; }
        [JsonProperty("LicExpDate")]
        public string LicExpDate { get; set; }
        [JsonProperty("DriveCoVehiclesYN")]
        public string DriveCoVehiclesYN { get; set; }
        [JsonProperty("I9Status")]
        public string I9Status { get; set; }
        [JsonProperty("I9Citizen")]
        public string I9Citizen { get; set; }
        [JsonProperty("I9ReviewDate")]
        public string I9ReviewDate { get; set; }
        [JsonProperty("PhysicalYN")]
        public string PhysicalYN { get; set; }
        [JsonProperty("PhysDate")]
        public string PhysDate { get; set; }
        [JsonProperty("PhysExpireDate")]
        public string PhysExpireDate { get; set; }
        [JsonProperty("PhysResults")]
        public string PhysResults { get; set; }
        /// <summary>
        /// Applicant dates are strings, like the other date fields, so their format depends
        /// entirely on the sender.
        /// </summary>
        [JsonProperty("ApplicationDate")]
        public string ApplicationDate { get; set; }
        [JsonProperty("AvailableDate")]
        public string AvailableDate { get; set; }
        [JsonProperty("LastContactDate")]
        public string LastContactDate { get; set; }
        [JsonProperty("ContactPhone")]
        public string ContactPhone { get; set; }
        [JsonProperty("AltContactPhone")]
        public string AltContactPhone { get; set; }
        /// <summary>
        /// ExpectedSalary and SourceCost are text, so currency symbols or separators in the source
        /// value are preserved rather than parsed.
        /// </summary>
        [JsonProperty("ExpectedSalary")]
        public string ExpectedSalary { get; set; }
        [JsonProperty("Source")]
        public string Source { get; set; }
        [JsonProperty("SourceCost")]
        public string SourceCost { get; set; }
        [JsonProperty("CurrentEmployer")]
        public string CurrentEmployer { get; set; }
        [JsonProperty("CurrentTime")]
        public string CurrentTime { get; set; }
        [JsonProperty("PrevEmployer")]
        public string PrevEmployer { get; set; }
        [JsonProperty("PrevTime")]
        public string PrevTime { get; set; }
        [JsonProperty("NoContactEmplYN")]
        public string NoContactEmplYN { get; set; }
        /// <summary>
        /// HDAmt, F1Amt and the two stock fields are strings. As with the other amounts, any
        /// arithmetic needs an explicit conversion first.
        /// </summary>
        [JsonProperty("HDAmt")]
        public string HDAmt { get; set; }
        [JsonProperty("F1Amt")]
        public string F1Amt { get; set; }
        [JsonProperty("LCFStock")]
        public string LCFStock { get; set; }
        [JsonProperty("LCPStock")]
        public string LCPStock { get; set; }
    }
}
