/*
 * Defines a flat record for one job that Newtonsoft.Json reads from JSON and writes back to JSON.
 * Each C# property is tied to an exact JSON key through JsonProperty. There are no methods and no
 * shared state: callers create or deserialize an instance, read or set properties, and serialize
 * it again, in no required order. Nullable dates, times, amounts and strings drop out of the
 * output when null, while the boolean flags and LastDayofMonth are always written. Decimal amounts
 * pass through DecimalConverter, and string limits are declared with MaxLength for DataAnnotations
 * validation, which JSON conversion does not apply.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Velrilin.SystemInterface.Sage300.jc.v1.jobs
{
    /// <summary>
    /// The class has no constructor, so a new instance starts with defaults: null for every string
    /// and nullable value, false for every bool and 0 for LastDayofMonth. Only properties that are
    /// set, or filled from JSON, carry data. Callers should treat a null amount as "not supplied",
    /// not as zero, because the class never fills one in.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// With NullValueHandling.Ignore, a null ActualCompleteDate is left out of the written
        /// JSON, so the key "Actual_Complete_Date" does not appear at all. On reading, a JSON null
        /// for this key is skipped rather than assigned. When an existing instance is populated
        /// with JsonConvert.PopulateObject, a null in the input therefore leaves any date already
        /// held untouched instead of clearing it.
        /// </summary>
        [JsonProperty("Actual_Complete_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCompleteDate { get; set; }

        /// <summary>
        /// ActualStartDate is independent of ActualCompleteDate. No code here checks that start
        /// comes before completion, so any pair of values, or either one alone, is accepted and
        /// written back unchanged.
        /// </summary>
        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualStartDate { get; set; }

        /// <summary>
        /// MaxLength(30) counts characters of the string. A 30-character Address1 passes
        /// validation, while a 31-character one fails, but only when something such as
        /// Validator.TryValidateObject with validateAllProperties set to true actually checks the
        /// object. Serialization and deserialization keep the full string either way, and a null
        /// value always passes MaxLength.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address1 { get; set; }

        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address2 { get; set; }

        /// <summary>
        /// ApprovedCommitmentChanges is the first of many decimal? amounts. Each of them names
        /// DecimalConverter in a JsonConverter attribute, so reading and writing of the number is
        /// handed to that converter instead of Newtonsoft's built-in decimal handling. A new amount
        /// added without the attribute would be converted differently from its neighbours. Null
        /// still drops out of the JSON because of NullValueHandling.Ignore.
        /// </summary>
        [JsonProperty("Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ApprovedCommitmentChanges { get; set; }

        /// <summary>
        /// ARCustomer and Customer further down both allow 10 characters. No code here links the
        /// two, so they may hold different codes and are validated separately.
        /// </summary>
        [JsonProperty("AR_Customer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ARCustomer { get; set; }

        /// <summary>
        /// Authorization is a plain text field limited to 10 characters. The class performs no
        /// lookup or check on its content.
        /// </summary>
        [JsonProperty("Authorization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Authorization { get; set; }

        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BankAccount { get; set; }

        /// <summary>
        /// The bill-to address block uses limits of 30, 30, 15, 4 and 10 characters for the two
        /// address lines, city, state and ZIP. These match the limits on the main address fields
        /// and on the customer address fields, so a value that fits one block fits the matching
        /// field in the others.
        /// </summary>
        [JsonProperty("Bill_to_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string BilltoAddress1 { get; set; }

        [JsonProperty("Bill_to_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string BilltoAddress2 { get; set; }

        /// <summary>
        /// The JSON key here is "Bill_to_city", with a lower-case word, unlike "City" and
        /// "Customer_City". Serialization writes the key exactly as spelled. On reading, Newtonsoft
        /// tries an exact match first and then a case-insensitive one, so "Bill_To_City" would
        /// still land here. Renaming the property does not change the key, but editing the
        /// attribute string does.
        /// </summary>
        [JsonProperty("Bill_to_city", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Billtocity { get; set; }

        /// <summary>
        /// The limit of 4 characters means a five-character state text such as "ABCDE" fails
        /// validation, while "AB" passes.
        /// </summary>
        [JsonProperty("Bill_to_state", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Billtostate { get; set; }

        [JsonProperty("Bill_to_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BilltoZIPCode { get; set; }

        /// <summary>
        /// BillingLevel and BillingMethod are free text of up to 20 characters, not enums. Any
        /// value the source sends is kept as is, and no code here compares them against a fixed
        /// list.
        /// </summary>
        [JsonProperty("Billing_Level", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BillingLevel { get; set; }

        [JsonProperty("Billing_Method", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BillingMethod { get; set; }

        /// <summary>
        /// BurdenPercent has no range rule. Values such as 150 or -5 are stored and written back
        /// exactly as DecimalConverter produces them. Nothing here says whether 15 or 0.15 stands
        /// for fifteen percent.
        /// </summary>
        [JsonProperty("Burden_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? BurdenPercent { get; set; }

        /// <summary>
        /// The week-ending day for certified reports is kept as text of up to 20 characters, not as
        /// a DayOfWeek value. Whatever spelling arrives, for example "Friday" or "FRI", is kept as
        /// is.
        /// </summary>
        [JsonProperty("Cert_Rpt_Week_Ending_Day", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CertRptWeekEndingDay { get; set; }

        /// <summary>
        /// CertifiedProject allows 21 characters, one more than the neighbouring 20-character text
        /// fields. Copying a value into one of those fields could therefore fail validation by a
        /// single character.
        /// </summary>
        [JsonProperty("Certified_Project", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(21)]
        public string CertifiedProject { get; set; }

        /// <summary>
        /// The checklist flags are plain bool with no NullValueHandling, so each one is always
        /// written as true or false. A JSON document that lacks "Checklist_1" leaves the property
        /// at false, so after reading, "absent" and "false" cannot be told apart. A JSON null for a
        /// non-nullable bool makes Newtonsoft throw a JsonSerializationException, not set false.
        /// </summary>
        [JsonProperty("Checklist_1")]
        public bool Checklist1 { get; set; }

        /// <summary>
        /// The twelve checklist flags are declared in the string order of their keys, so 10, 11 and
        /// 12 come before 2. Keys are matched by name, not by position, so this order has no effect
        /// on which JSON value lands in which property.
        /// </summary>
        [JsonProperty("Checklist_10")]
        public bool Checklist10 { get; set; }

        [JsonProperty("Checklist_11")]
        public bool Checklist11 { get; set; }

        [JsonProperty("Checklist_12")]
        public bool Checklist12 { get; set; }

        [JsonProperty("Checklist_2")]
        public bool Checklist2 { get; set; }

        [JsonProperty("Checklist_3")]
        public bool Checklist3 { get; set; }

        [JsonProperty("Checklist_4")]
        public bool Checklist4 { get; set; }

        [JsonProperty("Checklist_5")]
        public bool Checklist5 { get; set; }

        [JsonProperty("Checklist_6")]
        public bool Checklist6 { get; set; }

        [JsonProperty("Checklist_7")]
        public bool Checklist7 { get; set; }

        [JsonProperty("Checklist_8")]
        public bool Checklist8 { get; set; }

        [JsonProperty("Checklist_9")]
        public bool Checklist9 { get; set; }

        /// <summary>
        /// City, at 15 characters, is half the length of the address lines. An address that fits
        /// Address1 may not fit here.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }

        /// <summary>
        /// CORequestContractChanges is a separate figure from ApprovedCommitmentChanges,
        /// PotentialCOContractChanges and VerbalOkayContractChanges. The class neither adds them
        /// together nor checks one against another.
        /// </summary>
        [JsonProperty("CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CORequestContractChanges { get; set; }

        /// <summary>
        /// CommitmentInvoiced is followed by six per-category figures. No code here keeps the total
        /// equal to their sum: with Equipment 10, Labor 20 and the rest 0, a CommitmentInvoiced of
        /// 50 is still stored and written without complaint.
        /// </summary>
        [JsonProperty("Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoiced { get; set; }

        /// <summary>
        /// The keys of this group contain a double underscore, as in
        /// "Commitment_Invoiced__Equipment". The string must keep both underscores, or the value is
        /// no longer matched on reading and is written under a different key.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedEquipment { get; set; }

        [JsonProperty("Commitment_Invoiced__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedLabor { get; set; }

        [JsonProperty("Commitment_Invoiced__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedMaterial { get; set; }

        [JsonProperty("Commitment_Invoiced__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOther { get; set; }

        [JsonProperty("Commitment_Invoiced__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOverhead { get; set; }

        [JsonProperty("Commitment_Invoiced__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedSub { get; set; }

        /// <summary>
        /// ContractDate is a nullable DateTime parsed by Newtonsoft's own date handling, since it
        /// has no converter attribute. Its time-of-day part, if any arrives, is kept along with the
        /// date.
        /// </summary>
        [JsonProperty("Contract_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ContractDate { get; set; }

        /// <summary>
        /// ContractType is text of up to 15 characters. Like Type further down, it is not tied to
        /// any enum.
        /// </summary>
        [JsonProperty("Contract_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ContractType { get; set; }

        /// <summary>
        /// The cost account fields have three different limits: 25 for the account, 20 for the
        /// group and 22 for the prefix. A full 25-character account cannot be copied into the
        /// prefix field without failing validation.
        /// </summary>
        [JsonProperty("Cost_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccount { get; set; }

        [JsonProperty("Cost_Account_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CostAccountGroup { get; set; }

        [JsonProperty("Cost_Account_Prefix", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(22)]
        public string CostAccountPrefix { get; set; }

        /// <summary>
        /// CostAtComp and CostToComp are two stored figures. The class does not derive either one
        /// from JTDCost or TotalEstimate, so whatever arrives in the JSON is what is held.
        /// </summary>
        [JsonProperty("Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CostAtComp { get; set; }

        [JsonProperty("Cost_of_Sales_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostofSalesAccount { get; set; }

        [JsonProperty("Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CostToComp { get; set; }

        /// <summary>
        /// The six custom totals are numbered only by key. Each one maps independently, and a
        /// missing key leaves its property null, not zero.
        /// </summary>
        [JsonProperty("Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal1Total { get; set; }

        [JsonProperty("Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal2Total { get; set; }

        [JsonProperty("Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal3Total { get; set; }

        [JsonProperty("Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal4Total { get; set; }

        [JsonProperty("Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal5Total { get; set; }

        [JsonProperty("Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal6Total { get; set; }

        /// <summary>
        /// The customer block repeats the address layout of the job itself with the same limits: 30
        /// for name, contacts and address lines, 15 for city and phones, 4 for state and 10 for
        /// ZIP.
        /// </summary>
        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Customer { get; set; }

        [JsonProperty("Customer_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerAddress1 { get; set; }

        [JsonProperty("Customer_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerAddress2 { get; set; }

        [JsonProperty("Customer_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string CustomerCity { get; set; }

        /// <summary>
        /// The two customer contacts are independent 30-character texts. Setting CustomerContact2
        /// without CustomerContact1 is allowed.
        /// </summary>
        [JsonProperty("Customer_Contact_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerContact1 { get; set; }

        [JsonProperty("Customer_Contact_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerContact2 { get; set; }

        /// <summary>
        /// Fax and phone numbers are strings of up to 15 characters, not numbers. Leading zeros,
        /// spaces, plus signs and dashes survive a round trip. A formatted number such as "+1 555
        /// 010 0199" uses exactly 15 characters and still passes.
        /// </summary>
        [JsonProperty("Customer_FAX", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string CustomerFAX { get; set; }

        [JsonProperty("Customer_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CustomerName { get; set; }

        [JsonProperty("Customer_Phone_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string CustomerPhone1 { get; set; }

        [JsonProperty("Customer_Phone_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string CustomerPhone2 { get; set; }

        [JsonProperty("Customer_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string CustomerState { get; set; }

        [JsonProperty("Customer_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CustomerZIPCode { get; set; }

        /// <summary>
        /// DailyEntryControl is 20-character text. The class does not interpret it.
        /// </summary>
        [JsonProperty("Daily_Entry_Control", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string DailyEntryControl { get; set; }

        /// <summary>
        /// DateofLastReport follows the same null rule as the other dates: when null it is left out
        /// of the written JSON, and a JSON null does not overwrite a value already set.
        /// </summary>
        [JsonProperty("Date_of_Last_Report", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateofLastReport { get; set; }

        /// <summary>
        /// DateStamp and TimeStamp are kept as two separate properties, a nullable DateTime here
        /// and a nullable TimeSpan at the end of the class. Nothing in the class combines them, so
        /// either can be present without the other.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>
        /// DefaultRevenueCode allows 12 characters. That is shorter than both revenue account
        /// fields, so those values are not interchangeable under validation.
        /// </summary>
        [JsonProperty("Default_Revenue_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string DefaultRevenueCode { get; set; }

        /// <summary>
        /// Description is limited to 30 characters. Longer text in the JSON is still read and
        /// written in full, and only a validation pass rejects it.
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// EquipmentTaxGroup is one of seven tax-group fields: Equipment, Job, Labor, Material,
        /// Other, Overhead and Subcontract. All seven share a 6-character limit, so a group code
        /// that fits one fits them all.
        /// </summary>
        [JsonProperty("Equipment_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string EquipmentTaxGroup { get; set; }

        /// <summary>
        /// The estimated start and completion dates are separate from the actual and revised dates.
        /// None of the date properties is derived from another.
        /// </summary>
        [JsonProperty("Estimated_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedCompDate { get; set; }

        [JsonProperty("Estimated_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedStartDate { get; set; }

        /// <summary>
        /// ExemptfromFinanceCharge is a non-nullable bool and so is always written. A job read
        /// without the key therefore goes out again with false. Nothing here ties this flag to
        /// FinanceChargeType or the rate fields.
        /// </summary>
        [JsonProperty("Exempt_from_Finance_Charge")]
        public bool ExemptfromFinanceCharge { get; set; }

        /// <summary>
        /// The "Extra_" keys are singular, while most later groups use "Extras_". Each string must
        /// stay exactly as declared, since the two prefixes name different JSON keys.
        /// </summary>
        [JsonProperty("Extra_Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraApprovedCommitmentChanges { get; set; }

        /// <summary>
        /// This group shortens "Invoiced" to "Inv" and keeps the double underscore, as in
        /// "Extra_Commitment_Inv__Labor". It does not mirror the "Commitment_Invoiced__" keys
        /// above, so those keys cannot be reused here by simple prefixing.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvEquipment { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvLabor { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvMaterial { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvOther { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvOverhead { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvSub { get; set; }

        /// <summary>
        /// ExtraCommitmentInvoiced is stored separately from the per-category
        /// Extra_Commitment_Inv__ figures above it. As with the main commitment group, no code
        /// checks that it equals their sum.
        /// </summary>
        [JsonProperty("Extra_Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraCommitmentInvoiced { get; set; }

        /// <summary>
        /// ExtraOriginalCommitment, ExtraPendingCommitmentChanges and ExtraRevisedCommitment are
        /// stored side by side. The revised figure is not computed from the original plus changes.
        /// </summary>
        [JsonProperty("Extra_Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraOriginalCommitment { get; set; }

        [JsonProperty("Extra_Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraPendingCommitmentChanges { get; set; }

        [JsonProperty("Extra_Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraRevisedCommitment { get; set; }

        /// <summary>
        /// The Extra_Total_ group is not symmetric. Equipment, Other, Overhead and Sub have both a
        /// commitment and an estimate, Labor and Mat have only a commitment here, and the labor and
        /// material estimates appear later under the "Extras_Total_" prefix.
        /// </summary>
        [JsonProperty("Extra_Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalEquipmentCommitment { get; set; }

        [JsonProperty("Extra_Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalEquipmentEstimate { get; set; }

        /// <summary>
        /// ExtraTotalEquipmentUnitsEst counts units, not money, yet it passes through the same
        /// DecimalConverter as the money amounts. Fractional units such as 2.5 are therefore
        /// carried as decimals.
        /// </summary>
        [JsonProperty("Extra_Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalEquipmentUnitsEst { get; set; }

        [JsonProperty("Extra_Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalLaborCommitment { get; set; }

        /// <summary>
        /// The key abbreviates Material as "Mat", unlike "Total_Material_Commitment" in the main
        /// totals. The property name follows the key.
        /// </summary>
        [JsonProperty("Extra_Total_Mat_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalMatCommitment { get; set; }

        [JsonProperty("Extra_Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalOtherCommitment { get; set; }

        [JsonProperty("Extra_Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalOtherEstimate { get; set; }

        [JsonProperty("Extra_Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalOverheadCommitment { get; set; }

        [JsonProperty("Extra_Total_Overhead_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalOverheadEst { get; set; }

        [JsonProperty("Extra_Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalSubCommitment { get; set; }

        [JsonProperty("Extra_Total_Sub_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtraTotalSubEstimate { get; set; }

        /// <summary>
        /// Extras is a 20-character string, unlike every other "Extras" member, which is a decimal?
        /// amount. It maps only the key "Extras" and does not group or hold the amounts that
        /// follow.
        /// </summary>
        [JsonProperty("Extras", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Extras { get; set; }

        /// <summary>
        /// ExtrasBillingBalance is a single stored figure. It is not worked out from the Extras
        /// work-billed or payment fields.
        /// </summary>
        [JsonProperty("Extras_Billing_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasBillingBalance { get; set; }

        [JsonProperty("Extras_CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCORequestContractChanges { get; set; }

        [JsonProperty("Extras_Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCostAtComp { get; set; }

        [JsonProperty("Extras_Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCostToComp { get; set; }

        /// <summary>
        /// The Extras custom totals mirror the six main custom totals one to one. They are still
        /// separate keys, each null until supplied.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal1Total { get; set; }

        [JsonProperty("Extras_Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal2Total { get; set; }

        [JsonProperty("Extras_Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal3Total { get; set; }

        [JsonProperty("Extras_Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal4Total { get; set; }

        [JsonProperty("Extras_Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal5Total { get; set; }

        [JsonProperty("Extras_Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasCustomTotal6Total { get; set; }

        /// <summary>
        /// The Extras_JTD_ block holds cost, paid, units, payments and retainage per category.
        /// Every value is read as it arrives, and no sum across categories is enforced.
        /// </summary>
        [JsonProperty("Extras_JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDAdjustment { get; set; }

        [JsonProperty("Extras_JTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_JTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDAprvdEstChgs { get; set; }

        [JsonProperty("Extras_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDCost { get; set; }

        [JsonProperty("Extras_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDDollarsPaid { get; set; }

        [JsonProperty("Extras_JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDEquipmentCost { get; set; }

        /// <summary>
        /// Several keys abbreviate "Dollars" as "Dllrs", as in "Extras_JTD_Equipment_Dllrs_Paid",
        /// while the matching main key spells it out, as in "JTD_Equipment_Dollars_Paid". Copying
        /// one key pattern onto the other would silently stop the value from mapping.
        /// </summary>
        [JsonProperty("Extras_JTD_Equipment_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDEquipmentDllrsPaid { get; set; }

        /// <summary>
        /// Equipment and labor units in this group use DecimalConverter like the money fields, so
        /// unit counts and amounts share one conversion path.
        /// </summary>
        [JsonProperty("Extras_JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDEquipmentUnits { get; set; }

        [JsonProperty("Extras_JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDLaborCost { get; set; }

        [JsonProperty("Extras_JTD_Labor_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDLaborDllrsPaid { get; set; }

        [JsonProperty("Extras_JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDLaborUnits { get; set; }

        /// <summary>
        /// This block mixes abbreviations: paid uses "Mat" and "Dllrs", while cost uses the full
        /// "Material". Both keys must match the source exactly.
        /// </summary>
        [JsonProperty("Extras_JTD_Mat_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDMatDllrsPaid { get; set; }

        [JsonProperty("Extras_JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDMaterialCost { get; set; }

        [JsonProperty("Extras_JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDOtherCost { get; set; }

        [JsonProperty("Extras_JTD_Other_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDOtherDllrsPaid { get; set; }

        [JsonProperty("Extras_JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDOverheadCost { get; set; }

        /// <summary>
        /// "Ovrhd" in this key differs from "Overhead" in the cost key two properties above. Each
        /// spelling maps only its own key.
        /// </summary>
        [JsonProperty("Extras_JTD_Ovrhd_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDOvrhdDllrsPaid { get; set; }

        [JsonProperty("Extras_JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDPayments { get; set; }

        [JsonProperty("Extras_JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDRetainageHeld { get; set; }

        /// <summary>
        /// The Extras cost key says "Sub", while the main cost key says "Subcontract". The C# names
        /// follow their keys, so ExtrasJTDSubCost pairs in meaning with JTDSubcontractCost only by
        /// convention, not by code.
        /// </summary>
        [JsonProperty("Extras_JTD_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDSubCost { get; set; }

        [JsonProperty("Extras_JTD_Sub_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDSubDllrsPaid { get; set; }

        [JsonProperty("Extras_JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasJTDWorkBilled { get; set; }

        /// <summary>
        /// ExtrasLabHrsToComp holds hours, not money, and passes through DecimalConverter. A value
        /// such as 12.75 hours is kept with its fraction.
        /// </summary>
        [JsonProperty("Extras_Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLabHrsToComp { get; set; }

        /// <summary>
        /// The Extras_LM_ block repeats the Extras_JTD_ layout but has no per-category dollars-paid
        /// fields. Only the combined ExtrasLMDollarsPaid exists here.
        /// </summary>
        [JsonProperty("Extras_LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMAdjustment { get; set; }

        [JsonProperty("Extras_LM_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_LM_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMAprvdEstChgs { get; set; }

        [JsonProperty("Extras_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMCost { get; set; }

        [JsonProperty("Extras_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMDollarsPaid { get; set; }

        [JsonProperty("Extras_LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMEquipmentCost { get; set; }

        [JsonProperty("Extras_LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMEquipmentUnits { get; set; }

        [JsonProperty("Extras_LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMLaborCost { get; set; }

        [JsonProperty("Extras_LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMLaborUnits { get; set; }

        [JsonProperty("Extras_LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMMaterialCost { get; set; }

        [JsonProperty("Extras_LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMOtherCost { get; set; }

        [JsonProperty("Extras_LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMOverheadCost { get; set; }

        /// <summary>
        /// Payments, retainage and work billed in this block are independent figures. Nothing here
        /// derives a balance from them.
        /// </summary>
        [JsonProperty("Extras_LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMPayments { get; set; }

        [JsonProperty("Extras_LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMRetainageHeld { get; set; }

        [JsonProperty("Extras_LM_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMSubCost { get; set; }

        [JsonProperty("Extras_LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLMWorkBilled { get; set; }

        /// <summary>
        /// The Extras_LW_ group has only two members, cost and dollars paid, with no per-category
        /// split.
        /// </summary>
        [JsonProperty("Extras_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLWCost { get; set; }

        [JsonProperty("Extras_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasLWDollarsPaid { get; set; }

        /// <summary>
        /// The Extras miscellaneous amounts use "Cat" for slots 1 to 4 and "CC" for slots 5 and 6,
        /// matching the main Msc_ keys further down. The slot number alone does not tell which
        /// prefix a key uses.
        /// </summary>
        [JsonProperty("Extras_Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCatAmt1 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCatAmt2 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCatAmt3 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCatAmt4 { get; set; }

        [JsonProperty("Extras_Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCCAmt5 { get; set; }

        [JsonProperty("Extras_Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasMscCCAmt6 { get; set; }

        /// <summary>
        /// The Extras_VELTEVEX_ block follows the Extras_LM_ layout. Its cost key is
        /// "Extras_VELTEVEX_Cst", while the main key is "VELTEVEX_Cost", so the two spellings are
        /// not interchangeable.
        /// </summary>
        [JsonProperty("Extras_VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXAdjustment { get; set; }

        [JsonProperty("Extras_VELTEVEX_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_VELTEVEX_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXAprvdEstChgs { get; set; }

        [JsonProperty("Extras_VELTEVEX_Cst", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXCst { get; set; }

        [JsonProperty("Extras_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXDollarsPaid { get; set; }

        [JsonProperty("Extras_VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXEquipmentCost { get; set; }

        /// <summary>
        /// Units fields in the VELTEVEX block, like those elsewhere, are decimals through
        /// DecimalConverter, not integers. Fractional units such as 0.5 survive.
        /// </summary>
        [JsonProperty("Extras_VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXEquipmentUnits { get; set; }

        [JsonProperty("Extras_VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXLaborCost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXLaborUnits { get; set; }

        [JsonProperty("Extras_VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXMaterialCost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXOtherCost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXOverheadCost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXPayments { get; set; }

        [JsonProperty("Extras_VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXRetainageHeld { get; set; }

        [JsonProperty("Extras_VELTEVEX_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXSubCost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVELTEVEXWorkBilled { get; set; }

        /// <summary>
        /// The Extras_NM_ block is laid out like the Extras_VELTEVEX_ block, except that its cost
        /// key is spelled in full as "Extras_NM_Cost".
        /// </summary>
        [JsonProperty("Extras_NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMAdjustment { get; set; }

        [JsonProperty("Extras_NM_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_NM_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMAprvdEstChgs { get; set; }

        [JsonProperty("Extras_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMCost { get; set; }

        [JsonProperty("Extras_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMDollarsPaid { get; set; }

        [JsonProperty("Extras_NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMEquipmentCost { get; set; }

        [JsonProperty("Extras_NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMEquipmentUnits { get; set; }

        [JsonProperty("Extras_NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMLaborCost { get; set; }

        [JsonProperty("Extras_NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMLaborUnits { get; set; }

        [JsonProperty("Extras_NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMMaterialCost { get; set; }

        [JsonProperty("Extras_NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMOtherCost { get; set; }

        [JsonProperty("Extras_NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMOverheadCost { get; set; }

        [JsonProperty("Extras_NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMPayments { get; set; }

        [JsonProperty("Extras_NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMRetainageHeld { get; set; }

        [JsonProperty("Extras_NM_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMSubCost { get; set; }

        [JsonProperty("Extras_NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasNMWorkBilled { get; set; }

        /// <summary>
        /// ExtrasOrigContractAmount and ExtrasRevisedContractAmt are both stored values. The
        /// revised amount is not computed from the original plus approved changes here.
        /// </summary>
        [JsonProperty("Extras_Orig_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasOrigContractAmount { get; set; }

        [JsonProperty("Extras_Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasOriginalEstimate { get; set; }

        /// <summary>
        /// The key abbreviates both words, "Pndng" and "Chgs". The matching main field uses the key
        /// "Pending_Estimate_Changes".
        /// </summary>
        [JsonProperty("Extras_Pndng_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasPndngEstimateChgs { get; set; }

        [JsonProperty("Extras_Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasPotentialCOContractChanges { get; set; }

        /// <summary>
        /// The Extras_QTD_ block has no per-category costs or units, unlike the Extras_WTD_ block
        /// further down. Only totals, payments, retainage and billing appear.
        /// </summary>
        [JsonProperty("Extras_QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDAdjustment { get; set; }

        [JsonProperty("Extras_QTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_QTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDAprvdEstChgs { get; set; }

        [JsonProperty("Extras_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDCost { get; set; }

        [JsonProperty("Extras_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDDollarsPaid { get; set; }

        [JsonProperty("Extras_QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDPayments { get; set; }

        [JsonProperty("Extras_QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDRetainageHeld { get; set; }

        [JsonProperty("Extras_QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasQTDWorkBilled { get; set; }

        /// <summary>
        /// ExtrasRevisedContractAmt uses "Amt" in both key and name, unlike
        /// "Revised_Contract_Amount" for the main figure.
        /// </summary>
        [JsonProperty("Extras_Revised_Contract_Amt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasRevisedContractAmt { get; set; }

        [JsonProperty("Extras_Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasStoredMaterial { get; set; }

        /// <summary>
        /// ExtrasTotalEstimate is stored apart from the category estimates that follow. With labor
        /// 100 and material 50, a total of 200 is kept as received.
        /// </summary>
        [JsonProperty("Extras_Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasTotalEstimate { get; set; }

        [JsonProperty("Extras_Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasTotalLaborEstimate { get; set; }

        /// <summary>
        /// The key spells units as "Unts". A source sending "Units" would not map to this property
        /// on reading.
        /// </summary>
        [JsonProperty("Extras_Total_Labor_Unts_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasTotalLaborUntsEst { get; set; }

        [JsonProperty("Extras_Total_Material_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasTotalMaterialEst { get; set; }

        /// <summary>
        /// ExtrasTotalTaxAmount is independent of the Tax_on_Extras_ fields and is not their sum.
        /// </summary>
        [JsonProperty("Extras_Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasTotalTaxAmount { get; set; }

        [JsonProperty("Extras_Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasVerbalOkayContractChanges { get; set; }

        /// <summary>
        /// The Extras_WTD_ group has cost and units for equipment and labor only, plus the totals.
        /// There are no material, other, overhead or sub entries at this level.
        /// </summary>
        [JsonProperty("Extras_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDCost { get; set; }

        [JsonProperty("Extras_WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDDollarsPaid { get; set; }

        [JsonProperty("Extras_WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDEquipmentCost { get; set; }

        [JsonProperty("Extras_WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDEquipmentUnits { get; set; }

        [JsonProperty("Extras_WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDLaborCost { get; set; }

        [JsonProperty("Extras_WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasWTDLaborUnits { get; set; }

        /// <summary>
        /// The Extras_YTD_ block matches the Extras_QTD_ layout one to one. The two are
        /// independent, and no code checks that a QTD value is within its YTD value.
        /// </summary>
        [JsonProperty("Extras_YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDAdjustment { get; set; }

        [JsonProperty("Extras_YTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDAprvdCntrcChgs { get; set; }

        [JsonProperty("Extras_YTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDAprvdEstChgs { get; set; }

        [JsonProperty("Extras_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDCost { get; set; }

        [JsonProperty("Extras_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDDollarsPaid { get; set; }

        [JsonProperty("Extras_YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDPayments { get; set; }

        [JsonProperty("Extras_YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDRetainageHeld { get; set; }

        [JsonProperty("Extras_YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ExtrasYTDWorkBilled { get; set; }

        /// <summary>
        /// FaxPhone and the other job phones share the 15-character string rule of the customer
        /// phones.
        /// </summary>
        [JsonProperty("Fax_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string FaxPhone { get; set; }

        /// <summary>
        /// The finance charge flat rate, percentage and type are kept side by side. No code here
        /// picks one based on FinanceChargeType or ExemptfromFinanceCharge, so all three may hold
        /// values at once.
        /// </summary>
        [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? FinanceChargeFlatRate { get; set; }

        [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? FinanceChargePercentage { get; set; }

        [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string FinanceChargeType { get; set; }

        /// <summary>
        /// C# does not allow a member to share its enclosing type's name, so the "Job" key maps to
        /// JobJob. Unlike the other strings it has no NullValueHandling.Ignore: a null JobJob is
        /// written as "Job": null rather than being omitted, and a JSON null sets it to null.
        /// </summary>
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string JobJob { get; set; }

        /// <summary>
        /// JobFileLinks and JobNotes allow up to 15999 characters, far more than any other field.
        /// They are read and written whole, and the limit is only applied when the object is
        /// validated.
        /// </summary>
        [JsonProperty("Job_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string JobFileLinks { get; set; }

        [JsonProperty("Job_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string JobNotes { get; set; }

        [JsonProperty("Job_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string JobTaxGroup { get; set; }

        /// <summary>
        /// The JTD_ block holds cost, paid and units per category along with adjustment, approved
        /// changes, payments, retainage and work billed. Each is a separate stored figure. JTDCost
        /// is not recomputed from the category costs, so 10 + 20 + 30 in the categories beside a
        /// JTDCost of 70 stays as received.
        /// </summary>
        [JsonProperty("JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAdjustment { get; set; }

        [JsonProperty("JTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdContractChgs { get; set; }

        [JsonProperty("JTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdEstimateChgs { get; set; }

        [JsonProperty("JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDCost { get; set; }

        [JsonProperty("JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDDollarsPaid { get; set; }

        [JsonProperty("JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentCost { get; set; }

        /// <summary>
        /// Here "Dollars" is spelled in full, as in "JTD_Equipment_Dollars_Paid", unlike the
        /// "Dllrs" of the Extras_JTD_ keys.
        /// </summary>
        [JsonProperty("JTD_Equipment_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentDollarsPaid { get; set; }

        [JsonProperty("JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentUnits { get; set; }

        [JsonProperty("JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborCost { get; set; }

        [JsonProperty("JTD_Labor_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborDollarsPaid { get; set; }

        [JsonProperty("JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborUnits { get; set; }

        [JsonProperty("JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMaterialCost { get; set; }

        [JsonProperty("JTD_Material_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMaterialDollarsPaid { get; set; }

        [JsonProperty("JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherCost { get; set; }

        [JsonProperty("JTD_Other_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherDollarsPaid { get; set; }

        [JsonProperty("JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadCost { get; set; }

        [JsonProperty("JTD_Overhead_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadDollarsPaid { get; set; }

        [JsonProperty("JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDPayments { get; set; }

        [JsonProperty("JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDRetainageHeld { get; set; }

        /// <summary>
        /// This key says "Sub" for dollars paid, while the cost key below says "Subcontract". Both
        /// are needed exactly as written.
        /// </summary>
        [JsonProperty("JTD_Sub_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubDollarsPaid { get; set; }

        [JsonProperty("JTD_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubcontractCost { get; set; }

        [JsonProperty("JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDWorkBilled { get; set; }

        /// <summary>
        /// Jurisdiction is 20-character text without interpretation.
        /// </summary>
        [JsonProperty("Jurisdiction", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Jurisdiction { get; set; }

        /// <summary>
        /// LabHrsToComp is an hour figure that uses DecimalConverter, so fractional hours survive a
        /// round trip.
        /// </summary>
        [JsonProperty("Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LabHrsToComp { get; set; }

        [JsonProperty("Labor_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string LaborTaxGroup { get; set; }

        /// <summary>
        /// LastCostUpdate and LastCustomTotalUpdate are nullable DateTime values. They are never
        /// set by this class, so they only change when the JSON or a caller supplies them.
        /// </summary>
        [JsonProperty("Last_Cost_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCostUpdate { get; set; }

        [JsonProperty("Last_Custom_Total_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCustomTotalUpdate { get; set; }

        /// <summary>
        /// LastDayofMonth is a non-nullable int with no NullValueHandling, so it is always written,
        /// as 0 when never set. A JSON null for it makes Newtonsoft throw rather than store 0. No
        /// range check exists, so 0, 31 or 45 are all kept.
        /// </summary>
        [JsonProperty("Last_Day_of_Month")]
        public int LastDayofMonth { get; set; }

        /// <summary>
        /// LastDraw is text of up to 15 characters, not a number or date.
        /// </summary>
        [JsonProperty("Last_Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string LastDraw { get; set; }

        /// <summary>
        /// The LM_ block matches the JTD_ layout for costs and units but has no per-category
        /// dollars-paid fields. Only LMDollarsPaid exists.
        /// </summary>
        [JsonProperty("LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAdjustment { get; set; }

        [JsonProperty("LM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdContractChgs { get; set; }

        [JsonProperty("LM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdEstimateChgs { get; set; }

        [JsonProperty("LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMCost { get; set; }

        [JsonProperty("LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMDollarsPaid { get; set; }

        [JsonProperty("LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentCost { get; set; }

        [JsonProperty("LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentUnits { get; set; }

        [JsonProperty("LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborCost { get; set; }

        [JsonProperty("LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborUnits { get; set; }

        [JsonProperty("LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMMaterialCost { get; set; }

        [JsonProperty("LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOtherCost { get; set; }

        [JsonProperty("LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOverheadCost { get; set; }

        [JsonProperty("LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMPayments { get; set; }

        [JsonProperty("LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMRetainageHeld { get; set; }

        /// <summary>
        /// "LM_Subcontract_Cost" spells Subcontract in full, unlike "Extras_LM_Sub_Cost". The
        /// property names follow their keys.
        /// </summary>
        [JsonProperty("LM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMSubcontractCost { get; set; }

        [JsonProperty("LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMWorkBilled { get; set; }

        /// <summary>
        /// The lien waiver through-dates are stored as 20-character strings, not DateTime. The text
        /// is kept exactly as received, with no parsing or time-zone handling, so any date format
        /// the source uses passes through unchanged.
        /// </summary>
        [JsonProperty("LW_Conditional_Thru_Date", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string LWConditionalThruDate { get; set; }

        /// <summary>
        /// LWCost and LWDollarsPaid have no per-category split, mirroring the two-member Extras_LW_
        /// group.
        /// </summary>
        [JsonProperty("LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LWCost { get; set; }

        [JsonProperty("LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LWDollarsPaid { get; set; }

        [JsonProperty("LW_Uncond_Thru_Date", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string LWUncondThruDate { get; set; }

        /// <summary>
        /// MasterCmplncTolerance is a decimal with no bounds or scale rule in this class.
        /// </summary>
        [JsonProperty("Master_Cmplnc_Tolerance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MasterCmplncTolerance { get; set; }

        [JsonProperty("Material_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string MaterialTaxGroup { get; set; }

        /// <summary>
        /// The minimum lien waiver amounts come in four numbered vendor types, each with a
        /// commitment and a non-commitment amount. They sit beside the Produce_, Req_ and
        /// Use_Vendor_Type_ flags of the same number, but no code here links an amount to its flag,
        /// so an amount may be set while the flag is false.
        /// </summary>
        [JsonProperty("Min_Vendor_Type_1_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType1CommitmentLWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_1_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType1LWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_2_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType2CommitmentLWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_2_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType2LWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_3_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType3CommitmentLWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_3_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType3LWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_4_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType4CommitmentLWAmount { get; set; }

        [JsonProperty("Min_Vendor_Type_4_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MinVendorType4LWAmount { get; set; }

        /// <summary>
        /// MiscPhone follows the same 15-character string rule as the other phone fields.
        /// </summary>
        [JsonProperty("Misc_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string MiscPhone { get; set; }

        /// <summary>
        /// The four miscellaneous titles are independent 30-character texts. Nothing connects them
        /// to the Msc_ amounts.
        /// </summary>
        [JsonProperty("Misc_Title_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MiscTitle1 { get; set; }

        [JsonProperty("Misc_Title_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MiscTitle2 { get; set; }

        [JsonProperty("Misc_Title_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MiscTitle3 { get; set; }

        [JsonProperty("Misc_Title_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MiscTitle4 { get; set; }

        /// <summary>
        /// The main miscellaneous amounts use "Cat" for slots 1 to 4 and "CC" for 5 and 6, the same
        /// split as their Extras_ counterparts. Mixing them up would leave a value unmapped.
        /// </summary>
        [JsonProperty("Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt1 { get; set; }

        [JsonProperty("Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt2 { get; set; }

        [JsonProperty("Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt3 { get; set; }

        [JsonProperty("Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt4 { get; set; }

        [JsonProperty("Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt5 { get; set; }

        [JsonProperty("Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt6 { get; set; }

        /// <summary>
        /// The Msc_Extra_Amt_ and Msc_Job_Amt_ sets each have three slots, independent of the six
        /// Msc_Cat and Msc_CC slots.
        /// </summary>
        [JsonProperty("Msc_Extra_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt1 { get; set; }

        [JsonProperty("Msc_Extra_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt2 { get; set; }

        [JsonProperty("Msc_Extra_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt3 { get; set; }

        [JsonProperty("Msc_Job_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscJobAmt1 { get; set; }

        [JsonProperty("Msc_Job_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscJobAmt2 { get; set; }

        [JsonProperty("Msc_Job_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscJobAmt3 { get; set; }

        /// <summary>
        /// The VELTEVEX_ block has the same layout as the LM_ block. Its cost key is
        /// "VELTEVEX_Cost", which differs from the "Extras_VELTEVEX_Cst" spelling.
        /// </summary>
        [JsonProperty("VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAdjustment { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdContractChgs { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdEstimateChgs { get; set; }

        [JsonProperty("VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXCost { get; set; }

        [JsonProperty("VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXDollarsPaid { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentCost { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentUnits { get; set; }

        [JsonProperty("VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborCost { get; set; }

        [JsonProperty("VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborUnits { get; set; }

        [JsonProperty("VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXMaterialCost { get; set; }

        [JsonProperty("VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOtherCost { get; set; }

        [JsonProperty("VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOverheadCost { get; set; }

        [JsonProperty("VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXPayments { get; set; }

        [JsonProperty("VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRetainageHeld { get; set; }

        [JsonProperty("VELTEVEX_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXSubcontractCost { get; set; }

        [JsonProperty("VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXWorkBilled { get; set; }

        /// <summary>
        /// The NM_ block repeats the LM_ and VELTEVEX_ layouts exactly, with "Subcontract" spelled
        /// in full in its cost key.
        /// </summary>
        [JsonProperty("NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAdjustment { get; set; }

        [JsonProperty("NM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdContractChgs { get; set; }

        [JsonProperty("NM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdEstimateChgs { get; set; }

        [JsonProperty("NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMCost { get; set; }

        [JsonProperty("NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMDollarsPaid { get; set; }

        [JsonProperty("NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentCost { get; set; }

        [JsonProperty("NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentUnits { get; set; }

        [JsonProperty("NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborCost { get; set; }

        [JsonProperty("NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborUnits { get; set; }

        [JsonProperty("NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMMaterialCost { get; set; }

        [JsonProperty("NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOtherCost { get; set; }

        [JsonProperty("NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOverheadCost { get; set; }

        [JsonProperty("NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMPayments { get; set; }

        [JsonProperty("NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMRetainageHeld { get; set; }

        [JsonProperty("NM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMSubcontractCost { get; set; }

        [JsonProperty("NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMWorkBilled { get; set; }

        /// <summary>
        /// OnHold is always written. A job read without "On_Hold" goes out again with false rather
        /// than omitting the key.
        /// </summary>
        [JsonProperty("On_Hold")]
        public bool OnHold { get; set; }

        /// <summary>
        /// OperatorStamp is 20-character text and is not filled in automatically by this class.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        /// <summary>
        /// OrigEstimateFinalized is a non-nullable bool. Nothing here prevents changing
        /// OriginalEstimate while it is true.
        /// </summary>
        [JsonProperty("Orig_Estimate_Finalized")]
        public bool OrigEstimateFinalized { get; set; }

        /// <summary>
        /// OriginalCommitment, OriginalContractAmount and OriginalEstimate are stored as given. The
        /// revised and total figures later in the class are not derived from them.
        /// </summary>
        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalCommitment { get; set; }

        [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalContractAmount { get; set; }

        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalEstimate { get; set; }

        [JsonProperty("Other_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string OtherTaxGroup { get; set; }

        [JsonProperty("Overhead_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string OverheadTaxGroup { get; set; }

        /// <summary>
        /// OwnerContractID is 15-character text.
        /// </summary>
        [JsonProperty("Owner_Contract_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string OwnerContractID { get; set; }

        [JsonProperty("Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingCommitmentChanges { get; set; }

        [JsonProperty("Pending_Estimate_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingEstimateChanges { get; set; }

        /// <summary>
        /// PercentComplete has no scale or range rule, so 50 and 0.5 are both accepted as they
        /// arrive. Which scale the source uses cannot be told from this class.
        /// </summary>
        [JsonProperty("Percent_Complete", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PercentComplete { get; set; }

        [JsonProperty("Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PotentialCOContractChanges { get; set; }

        /// <summary>
        /// The four Produce_Vendor_Type_N_Lien_Waiver flags are always written as true or false,
        /// and each reads as false when its key is missing.
        /// </summary>
        [JsonProperty("Produce_Vendor_Type_1_Lien_Waiver")]
        public bool ProduceVendorType1LienWaiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_2_Lien_Waiver")]
        public bool ProduceVendorType2LienWaiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_3_Lien_Waiver")]
        public bool ProduceVendorType3LienWaiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_4_Lien_Waiver")]
        public bool ProduceVendorType4LienWaiver { get; set; }

        /// <summary>
        /// The project manager name allows 30 characters and the email 50. MaxLength checks length
        /// only, so a malformed address of 50 characters or fewer passes validation.
        /// </summary>
        [JsonProperty("Project_Manager", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ProjectManager { get; set; }

        [JsonProperty("Project_Manager_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string ProjectManagerEmail { get; set; }

        /// <summary>
        /// The QTD_ block has no per-category costs, dollars paid or units, only totals, payments,
        /// retainage and work billed.
        /// </summary>
        [JsonProperty("QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAdjustment { get; set; }

        [JsonProperty("QTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdContractChgs { get; set; }

        [JsonProperty("QTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdEstimateChgs { get; set; }

        [JsonProperty("QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDCost { get; set; }

        [JsonProperty("QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDDollarsPaid { get; set; }

        [JsonProperty("QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDPayments { get; set; }

        [JsonProperty("QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRetainageHeld { get; set; }

        [JsonProperty("QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDWorkBilled { get; set; }

        /// <summary>
        /// ReceivableBalance is stored as received. It is not derived from the work-billed and
        /// payment fields.
        /// </summary>
        [JsonProperty("Receivable_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ReceivableBalance { get; set; }

        /// <summary>
        /// The certified-report and master-approval requirement flags come in four numbered vendor
        /// types. Each is a non-nullable bool that is always written and defaults to false when
        /// absent.
        /// </summary>
        [JsonProperty("Req_Vendor_Type_1_Certified_Rpts")]
        public bool ReqVendorType1CertifiedRpts { get; set; }

        [JsonProperty("Req_Vendor_Type_1_Master_Approval")]
        public bool ReqVendorType1MasterApproval { get; set; }

        [JsonProperty("Req_Vendor_Type_2_Certified_Rpts")]
        public bool ReqVendorType2CertifiedRpts { get; set; }

        [JsonProperty("Req_Vendor_Type_2_Master_Approval")]
        public bool ReqVendorType2MasterApproval { get; set; }

        [JsonProperty("Req_Vendor_Type_3_Certified_Rpts")]
        public bool ReqVendorType3CertifiedRpts { get; set; }

        [JsonProperty("Req_Vendor_Type_3_Master_Approval")]
        public bool ReqVendorType3MasterApproval { get; set; }

        [JsonProperty("Req_Vendor_Type_4_Certified_Rpts")]
        public bool ReqVendorType4CertifiedRpts { get; set; }

        [JsonProperty("Req_Vendor_Type_4_Master_Approval")]
        public bool ReqVendorType4MasterApproval { get; set; }

        /// <summary>
        /// RetainagePercent and RetainagePercent216 map two distinct keys, "Retainage_Percent" and
        /// "Retainage_Percent_216". Because the property names must differ, the suffix is carried
        /// over from the key unchanged.
        /// </summary>
        [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RetainagePercent { get; set; }

        [JsonProperty("Retainage_Percent_216", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RetainagePercent216 { get; set; }

        /// <summary>
        /// RevenueAccount allows 15 characters, while RevenueAccount165 allows 25. A 20-character
        /// account fits the second but fails validation in the first.
        /// </summary>
        [JsonProperty("Revenue_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string RevenueAccount { get; set; }

        [JsonProperty("Revenue_Account_165", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string RevenueAccount165 { get; set; }

        /// <summary>
        /// RevenueRecogMethod is 20-character text and is not tied to an enum.
        /// </summary>
        [JsonProperty("Revenue_Recog_Method", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RevenueRecogMethod { get; set; }

        /// <summary>
        /// RevisedCommitment and RevisedContractAmount are stored values, not computed from the
        /// original figures plus changes.
        /// </summary>
        [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedCommitment { get; set; }

        [JsonProperty("Revised_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedCompDate { get; set; }

        [JsonProperty("Revised_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedContractAmount { get; set; }

        [JsonProperty("Revised_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedStartDate { get; set; }

        /// <summary>
        /// ScopeofWork allows 1000 characters, between the short text fields and the
        /// 15999-character notes and links.
        /// </summary>
        [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1000)]
        public string ScopeofWork { get; set; }

        /// <summary>
        /// SecurityID allows 38 characters. The class keeps it as plain text without checking its
        /// format.
        /// </summary>
        [JsonProperty("Security_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(38)]
        public string SecurityID { get; set; }

        [JsonProperty("Site_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string SitePhone { get; set; }

        /// <summary>
        /// Size is a nullable int with no converter. When null it is omitted like the other
        /// nullable fields, and otherwise it is written as a JSON number.
        /// </summary>
        [JsonProperty("Size", NullValueHandling = NullValueHandling.Ignore)]
        public int? Size { get; set; }

        /// <summary>
        /// State shares the 4-character limit of the other state fields, while WorkState further
        /// down allows 10.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        /// <summary>
        /// Status is free text of up to 20 characters. No code here restricts it to known values,
        /// so any status string passes through.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        /// <summary>
        /// StoredMaterial is independent of ExtrasStoredMaterial.
        /// </summary>
        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StoredMaterial { get; set; }

        [JsonProperty("Subcontract_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string SubcontractTaxGroup { get; set; }

        /// <summary>
        /// SuperintendentEmail, like ProjectManagerEmail, is checked only for its 50-character
        /// length when validated.
        /// </summary>
        [JsonProperty("Superintendent_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string SuperintendentEmail { get; set; }

        /// <summary>
        /// The Tax_on_Extras_ block pairs a cost and a dollars-paid figure for each period prefix.
        /// None of these is computed from the untaxed Extras figures.
        /// </summary>
        [JsonProperty("Tax_on_Extras_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasJTDCost { get; set; }

        [JsonProperty("Tax_on_Extras_JTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasJTDDollrsPd { get; set; }

        [JsonProperty("Tax_on_Extras_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasLMCost { get; set; }

        [JsonProperty("Tax_on_Extras_LM_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasLMDollrsPd { get; set; }

        [JsonProperty("Tax_on_Extras_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasLWCost { get; set; }

        /// <summary>
        /// The LW and WTD keys in this block shorten dollars paid to "DP", as in
        /// "Tax_on_Extras_LW_DP", while the others use "Dollrs_Pd". Both spellings must be kept
        /// exactly.
        /// </summary>
        [JsonProperty("Tax_on_Extras_LW_DP", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasLWDP { get; set; }

        [JsonProperty("Tax_on_Extras_VELTEVEX_Cst", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasVELTEVEXCst { get; set; }

        [JsonProperty("Tax_on_Extras_VELTEVEX_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasVELTEVEXDollrsPd { get; set; }

        [JsonProperty("Tax_on_Extras_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasNMCost { get; set; }

        [JsonProperty("Tax_on_Extras_NM_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasNMDollrsPd { get; set; }

        [JsonProperty("Tax_on_Extras_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasQTDCost { get; set; }

        [JsonProperty("Tax_on_Extras_QTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasQTDDollrsPd { get; set; }

        [JsonProperty("Tax_on_Extras_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasWTDCost { get; set; }

        [JsonProperty("Tax_on_Extras_WTD_DP", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasWTDDP { get; set; }

        [JsonProperty("Tax_on_Extras_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasYTDCost { get; set; }

        [JsonProperty("Tax_on_Extras_YTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonExtrasYTDDollrsPd { get; set; }

        /// <summary>
        /// The main Tax_on_ block pairs cost and dollars paid for each period prefix, in the same
        /// order as the Tax_on_Extras_ block.
        /// </summary>
        [JsonProperty("Tax_on_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDCost { get; set; }

        [JsonProperty("Tax_on_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDDollarsPaid { get; set; }

        [JsonProperty("Tax_on_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMCost { get; set; }

        [JsonProperty("Tax_on_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMDollarsPaid { get; set; }

        [JsonProperty("Tax_on_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWCost { get; set; }

        [JsonProperty("Tax_on_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWDollarsPaid { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXCost { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXDollarsPaid { get; set; }

        [JsonProperty("Tax_on_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMCost { get; set; }

        [JsonProperty("Tax_on_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMDollarsPaid { get; set; }

        [JsonProperty("Tax_on_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDCost { get; set; }

        [JsonProperty("Tax_on_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDDollarsPaid { get; set; }

        [JsonProperty("Tax_on_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDCost { get; set; }

        /// <summary>
        /// This key ends in "Dollars_Pd", a third spelling beside "Dollars_Paid" and "Dollrs_Pd",
        /// and is the only one in the block that uses it.
        /// </summary>
        [JsonProperty("Tax_on_WTD_Dollars_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDDollarsPd { get; set; }

        [JsonProperty("Tax_on_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDCost { get; set; }

        [JsonProperty("Tax_on_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDDollarsPaid { get; set; }

        /// <summary>
        /// TimeStamp is a nullable TimeSpan, separate from DateStamp. Newtonsoft writes a TimeSpan
        /// as a string such as "13:45:00", and it is left out of the JSON when null.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// The Total_ commitment and estimate fields exist for each of Equipment, Labor, Material,
        /// Other, Overhead and Sub. TotalEstimate is stored alongside them and is not their sum:
        /// category estimates of 100 and 50 beside a TotalEstimate of 200 stay as given.
        /// </summary>
        [JsonProperty("Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentCommitment { get; set; }

        [JsonProperty("Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentEstimate { get; set; }

        /// <summary>
        /// The unit estimates for equipment and labor use DecimalConverter like the money figures.
        /// </summary>
        [JsonProperty("Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentUnitsEst { get; set; }

        [JsonProperty("Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEstimate { get; set; }

        [JsonProperty("Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborCommitment { get; set; }

        [JsonProperty("Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborEstimate { get; set; }

        [JsonProperty("Total_Labor_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborUnitsEst { get; set; }

        [JsonProperty("Total_Material_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialCommitment { get; set; }

        [JsonProperty("Total_Material_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialEstimate { get; set; }

        [JsonProperty("Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherCommitment { get; set; }

        [JsonProperty("Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherEstimate { get; set; }

        [JsonProperty("Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadCommitment { get; set; }

        [JsonProperty("Total_Overhead_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadEstimate { get; set; }

        [JsonProperty("Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubCommitment { get; set; }

        /// <summary>
        /// The key here is "Total_Subcontract_Est", while the commitment key is
        /// "Total_Sub_Commitment". The two naming styles sit side by side and must be kept as
        /// written.
        /// </summary>
        [JsonProperty("Total_Subcontract_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubcontractEst { get; set; }

        /// <summary>
        /// TotalTaxAmount is stored independently of the Tax_on_ fields.
        /// </summary>
        [JsonProperty("Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalTaxAmount { get; set; }

        /// <summary>
        /// This Type property is a 15-character string for the "Type" key. It is unrelated to
        /// System.Type, which code inside this class would need to qualify to refer to.
        /// </summary>
        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Type { get; set; }

        /// <summary>
        /// UnitDescription shares the 6-character limit of the tax-group fields.
        /// </summary>
        [JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription { get; set; }

        /// <summary>
        /// UsePJChangeManagement is a non-nullable bool, so it is always written and reads as false
        /// when its key is missing.
        /// </summary>
        [JsonProperty("Use_PJ_Change_Management")]
        public bool UsePJChangeManagement { get; set; }

        /// <summary>
        /// The Use_Vendor_Type_N_Commitment_LW_Amount flags sit beside the
        /// Min_Vendor_Type_N_Commitment_LW_Amount values. The class stores both without making one
        /// depend on the other.
        /// </summary>
        [JsonProperty("Use_Vendor_Type_1_Commitment_LW_Amount")]
        public bool UseVendorType1CommitmentLWAmount { get; set; }

        [JsonProperty("Use_Vendor_Type_2_Commitment_LW_Amount")]
        public bool UseVendorType2CommitmentLWAmount { get; set; }

        [JsonProperty("Use_Vendor_Type_3_Commitment_LW_Amount")]
        public bool UseVendorType3CommitmentLWAmount { get; set; }

        [JsonProperty("Use_Vendor_Type_4_Commitment_LW_Amount")]
        public bool UseVendorType4CommitmentLWAmount { get; set; }

        /// <summary>
        /// The two user-defined keys are independent 30-character texts.
        /// </summary>
        [JsonProperty("User_Def_Key_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string UserDefKey1 { get; set; }

        [JsonProperty("User_Def_Key_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string UserDefKey2 { get; set; }

        [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VerbalOkayContractChanges { get; set; }

        /// <summary>
        /// WorkLocal and WorkState allow 10 characters, more than the 4 allowed for State. A
        /// WorkState value may therefore not fit State.
        /// </summary>
        [JsonProperty("Work_Local", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WorkLocal { get; set; }

        [JsonProperty("Work_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WorkState { get; set; }

        /// <summary>
        /// WorkersCompGroup uses the same 6-character limit as the tax groups.
        /// </summary>
        [JsonProperty("Workers_Comp_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string WorkersCompGroup { get; set; }

        /// <summary>
        /// The WTD_ block has cost and units only for equipment and labor, plus totals, matching
        /// the Extras_WTD_ layout.
        /// </summary>
        [JsonProperty("WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDCost { get; set; }

        [JsonProperty("WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDDollarsPaid { get; set; }

        [JsonProperty("WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentCost { get; set; }

        [JsonProperty("WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentUnits { get; set; }

        [JsonProperty("WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborCost { get; set; }

        [JsonProperty("WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborUnits { get; set; }

        /// <summary>
        /// The YTD_ block matches the QTD_ layout. No code checks that a QTD figure stays within
        /// its YTD figure.
        /// </summary>
        [JsonProperty("YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAdjustment { get; set; }

        [JsonProperty("YTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdContractChgs { get; set; }

        [JsonProperty("YTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdEstimateChgs { get; set; }

        [JsonProperty("YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDCost { get; set; }

        [JsonProperty("YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDDollarsPaid { get; set; }

        [JsonProperty("YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDPayments { get; set; }

        [JsonProperty("YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRetainageHeld { get; set; }

        [JsonProperty("YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDWorkBilled { get; set; }

        /// <summary>
        /// ZIPCode is a 10-character string, so leading zeros and a hyphenated extension such as
        /// "01234-5678" are kept intact.
        /// </summary>
        [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIPCode { get; set; }
    }
}
