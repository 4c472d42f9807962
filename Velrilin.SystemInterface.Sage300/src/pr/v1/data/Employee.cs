/*
 * Holds one employee record and maps it to and from JSON with Newtonsoft.Json. There is no logic,
 * no shared state and no required call order. Every member is an auto-property bound to one JSON
 * key through JsonProperty. Members marked NullValueHandling.Ignore are left out of the output
 * when null, and a JSON null for them is skipped on read, so a partial JSON object yields a
 * partial instance and the reverse. Money and hour amounts all go through the DecimalConverter
 * named on each of them. The MaxLength limits on strings do not affect JSON conversion at all;
 * they take effect only when a DataAnnotations validation pass is run over the instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

#pragma warning disable CS1591

namespace Velrilin.SystemInterface.Sage300.pr.v1.data
{
    /// <summary>
    /// A new instance has every string, nullable number and nullable date null and every bool
    /// false. Serializing it therefore writes only the bools, Country and the Employee key, the
    /// members that lack the Ignore setting. No member checks or derives another, so any mix of
    /// values can be assigned.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// This is the pattern most text members follow. On read the key string is matched exactly
        /// first and then without regard to case, and on write it is the name emitted. Renaming the
        /// C# property leaves the wire format alone, but editing the key string changes it.
        /// MaxLength(20) is not checked during deserialization: a 25-character code is read and
        /// written back unchanged, and only a validator run with all properties checked reports it.
        /// </summary>
        [JsonProperty("ACA_Coverage_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACACoverageCode
        {
            get;
            set;
        }
        [JsonProperty("ACA_Exempt", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACAExempt
        {
            get;
            set;
        }
        [JsonProperty("ACA_Policy_Origin_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACAPolicyOriginCode
        {
            get;
            set;
        }
        /// <summary>
        /// This is the first money member. Conversion of its value is handed to DecimalConverter,
        /// not to Newtonsoft's built-in decimal handling. Because the Ignore check on write happens
        /// before a converter is consulted, a null here is simply omitted rather than passed to the
        /// converter.
        /// </summary>
        [JsonProperty("ACA_Premium_Share", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ACAPremiumShare
        {
            get;
            set;
        }
        [JsonProperty("ACA_Safe_Harbor_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACASafeHarborCode
        {
            get;
            set;
        }
        /// <summary>
        /// The two address lines are separate 30-character fields with no joining or splitting. A
        /// caller holding a longer street address must split it before validation, or the MaxLength
        /// check fails on the line that overflows.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address1
        {
            get;
            set;
        }
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address2
        {
            get;
            set;
        }
        /// <summary>
        /// This is a plain bool with no Ignore setting, so it is written on every serialization,
        /// even when false. A key missing on read leaves it false. A JSON null for this key cannot
        /// be turned into a non-nullable bool and makes Newtonsoft raise a serialization error
        /// rather than default it.
        /// </summary>
        [JsonProperty("Auto_Bill_Revenue")]
        public bool AutoBillRevenue
        {
            get;
            set;
        }
        /// <summary>
        /// There is no converter attribute on the date members. The accepted text formats and the
        /// time-zone treatment of BirthDate, HireDate, RehireDate, TerminationDate and
        /// LastCheckDate therefore come from whatever serializer settings the caller uses.
        /// </summary>
        [JsonProperty("Birth_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? BirthDate
        {
            get;
            set;
        }
        [JsonProperty("Certified_Class", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CertifiedClass
        {
            get;
            set;
        }
        /// <summary>
        /// Ten independent flags share this shape, Check_List_1 through Check_List_10. Binding is
        /// by key string, so declaring Check_List_10 between 1 and 2 has no effect on which JSON
        /// value lands where. Like every bool here, each flag is always written and stays false
        /// when its key is absent.
        /// </summary>
        [JsonProperty("Check_List_1")]
        public bool CheckList1
        {
            get;
            set;
        }
        [JsonProperty("Check_List_10")]
        public bool CheckList10
        {
            get;
            set;
        }
        [JsonProperty("Check_List_2")]
        public bool CheckList2
        {
            get;
            set;
        }
        [JsonProperty("Check_List_3")]
        public bool CheckList3
        {
            get;
            set;
        }
        [JsonProperty("Check_List_4")]
        public bool CheckList4
        {
            get;
            set;
        }
        [JsonProperty("Check_List_5")]
        public bool CheckList5
        {
            get;
            set;
        }
        [JsonProperty("Check_List_6")]
        public bool CheckList6
        {
            get;
            set;
        }
        [JsonProperty("Check_List_7")]
        public bool CheckList7
        {
            get;
            set;
        }
        [JsonProperty("Check_List_8")]
        public bool CheckList8
        {
            get;
            set;
        }
        [JsonProperty("Check_List_9")]
        public bool CheckList9
        {
            get;
            set;
        }
        /// <summary>
        /// City allows only 15 characters, half the width of the address lines. A value such as a
        /// 16-character city name still round-trips through JSON and is rejected only by
        /// validation.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City
        {
            get;
            set;
        }
        /// <summary>
        /// Country has MaxLength but no Ignore setting, so its null handling falls back to the
        /// serializer settings. With Newtonsoft's defaults a null Country is written as an explicit
        /// JSON null, and an incoming null overwrites any value already set.
        /// </summary>
        [JsonProperty("Country")]
        [MaxLength(30)]
        public string Country
        {
            get;
            set;
        }
        [JsonProperty("Custom_Sort", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CustomSort
        {
            get;
            set;
        }
        /// <summary>
        /// DateStamp and TimeStamp, further down, are separate members: a DateTime for the date and
        /// a TimeSpan for the time. Nothing here combines them, so a caller needing one moment must
        /// add the TimeSpan to the date itself. Either part can be missing without the other.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp
        {
            get;
            set;
        }
        [JsonProperty("Department", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Department
        {
            get;
            set;
        }
        /// <summary>
        /// EICStatus and FilingStatus accept at most two characters under validation; a
        /// three-letter code fails. The member holds the raw code only and maps it to no meaning.
        /// </summary>
        [JsonProperty("EIC_Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string EICStatus
        {
            get;
            set;
        }
        [JsonProperty("Electronic_W2_Only")]
        public bool ElectronicW2Only
        {
            get;
            set;
        }
        /// <summary>
        /// The key keeps the lower-case "address" of the source name, and the property name follows
        /// it as it stands. Matching without regard to case on read would still bind
        /// "Email_Address" if the exact key were absent.
        /// </summary>
        [JsonProperty("Email_address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Emailaddress
        {
            get;
            set;
        }
        /// <summary>
        /// A C# member may not have the same name as its enclosing type, so the property is
        /// EmployeeEmployee while the JSON key stays "Employee". This key has no Ignore setting:
        /// under default settings a null is written as JSON null, and an incoming null clears the
        /// value.
        /// </summary>
        [JsonProperty("Employee")]
        [MaxLength(10)]
        public string EmployeeEmployee
        {
            get;
            set;
        }
        /// <summary>
        /// The file-links and notes members allow 15999 characters, far more than any other field.
        /// Only a validation pass enforces even that bound; JSON conversion reads text of any
        /// length.
        /// </summary>
        [JsonProperty("Employee_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string EmployeeFileLinks
        {
            get;
            set;
        }
        [JsonProperty("Employee_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(35)]
        public string EmployeeName
        {
            get;
            set;
        }
        [JsonProperty("Employee_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string EmployeeNotes
        {
            get;
            set;
        }
        /// <summary>
        /// EQCostCode and JCCostCode share the 12-character limit and are stored independently of
        /// Equipment and Job. Setting a cost code does not require or check the matching equipment
        /// or job value.
        /// </summary>
        [JsonProperty("EQ_Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EQCostCode
        {
            get;
            set;
        }
        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment
        {
            get;
            set;
        }
        [JsonProperty("Ethnic", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Ethnic
        {
            get;
            set;
        }
        /// <summary>
        /// This is another always-written bool. Serialized output therefore reports false
        /// explicitly rather than leaving the key out.
        /// </summary>
        [JsonProperty("Exclude_From_Cert_Report")]
        public bool ExcludeFromCertReport
        {
            get;
            set;
        }
        [JsonProperty("Filing_Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string FilingStatus
        {
            get;
            set;
        }
        /// <summary>
        /// The foreign postal code allows 15 characters and the foreign state 23, while the
        /// domestic ZipCode and State allow 10 and 4. No member selects between the domestic and
        /// foreign pairs, so both pairs can be set at once.
        /// </summary>
        [JsonProperty("Foreign_Postal_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ForeignPostalCode
        {
            get;
            set;
        }
        [JsonProperty("Foreign_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(23)]
        public string ForeignState
        {
            get;
            set;
        }
        [JsonProperty("Gender", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Gender
        {
            get;
            set;
        }
        /// <summary>
        /// This bool follows the same rules as the other flags: it is never omitted on write, and a
        /// JSON null for it is a deserialization error, not false.
        /// </summary>
        [JsonProperty("HIRE_Act_Qualified")]
        public bool HIREActQualified
        {
            get;
            set;
        }
        /// <summary>
        /// HireDate, RehireDate and TerminationDate are independent nullable dates. The type
        /// enforces no order among them, so a termination earlier than the hire date is accepted as
        /// is.
        /// </summary>
        [JsonProperty("Hire_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? HireDate
        {
            get;
            set;
        }
        [JsonProperty("JC_Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string JCCostCode
        {
            get;
            set;
        }
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job
        {
            get;
            set;
        }
        /// <summary>
        /// The last-check amount, date and number are three separate nullable members. Any of them
        /// may arrive without the others, and each is dropped from the output on its own when null.
        /// </summary>
        [JsonProperty("Last_Check_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LastCheckAmount
        {
            get;
            set;
        }
        [JsonProperty("Last_Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCheckDate
        {
            get;
            set;
        }
        /// <summary>
        /// The check number is an int, not a string or decimal. The JSON value must be a whole
        /// number that fits in 32 bits for Newtonsoft to read it into this member.
        /// </summary>
        [JsonProperty("Last_Check_Number", NullValueHandling = NullValueHandling.Ignore)]
        public int? LastCheckNumber
        {
            get;
            set;
        }
        /// <summary>
        /// This is stored like every other amount, through DecimalConverter. The type never
        /// compares it with LastCheckAmount or any pay total, so no limit is applied here.
        /// </summary>
        [JsonProperty("Max_Check_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MaxCheckAmount
        {
            get;
            set;
        }
        [JsonProperty("Misc_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Misc1
        {
            get;
            set;
        }
        [JsonProperty("Misc_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Misc2
        {
            get;
            set;
        }
        /// <summary>
        /// MiscTaxCode and PersonalExemptions are integer members, unlike the string codes around
        /// them. They carry no converter and no length limit, and a missing key leaves them null.
        /// </summary>
        [JsonProperty("Misc_Tax_Code", NullValueHandling = NullValueHandling.Ignore)]
        public int? MiscTaxCode
        {
            get;
            set;
        }
        [JsonProperty("Mobile_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string MobilePhone
        {
            get;
            set;
        }
        /// <summary>
        /// This begins a block of twelve decimal members sharing the VELTEVEX_ key prefix, each
        /// read through DecimalConverter. No arithmetic links them: net pay is not computed from
        /// gross pay minus taxes, so each value is stored exactly as received.
        /// </summary>
        [JsonProperty("VELTEVEX_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXFringes
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXGrossPay
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXMiscDeductions
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXNetPay
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOtherPay
        {
            get;
            set;
        }
        /// <summary>
        /// Hours use the same nullable decimal and converter as money, so a fractional figure such
        /// as 7.5 hours keeps its fraction instead of being cut to a whole number.
        /// </summary>
        [JsonProperty("VELTEVEX_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOvertimeHours
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRegularHours
        {
            get;
            set;
        }
        [JsonProperty("VELTEVEX_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRegularPay
        {
            get;
            set;
        }
        [JsonProperty("Not_Used", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string NotUsed
        {
            get;
            set;
        }
        [JsonProperty("Occupation", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Occupation
        {
            get;
            set;
        }
        /// <summary>
        /// OperatorStamp is an ordinary 20-character string with the Ignore setting. Nothing in
        /// this type fills it or the DateStamp and TimeStamp members when the record changes;
        /// callers set them like any other field.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp
        {
            get;
            set;
        }
        [JsonProperty("Pay_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayGroup
        {
            get;
            set;
        }
        [JsonProperty("Pay_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayID
        {
            get;
            set;
        }
        /// <summary>
        /// A whole-number count held as a nullable int. It stays null when the key is absent, so
        /// zero and "not supplied" remain distinguishable.
        /// </summary>
        [JsonProperty("Personal_Exemptions", NullValueHandling = NullValueHandling.Ignore)]
        public int? PersonalExemptions
        {
            get;
            set;
        }
        [JsonProperty("Phone_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PhoneNumber
        {
            get;
            set;
        }
        /// <summary>
        /// The prior-month keys use two spellings, "Prior_Month_" and "Prior_Mth_". Each key string
        /// must be kept exactly as written. For example, the direct-deposit total binds only under
        /// "Prior_Mth_Direct_Deposits", and a document using "Prior_Month_Direct_Deposits" would
        /// leave it null.
        /// </summary>
        [JsonProperty("Prior_Month_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthFringes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthGrossPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthNetPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthOtherPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthRegularHours
        {
            get;
            set;
        }
        [JsonProperty("Prior_Month_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthRegularPay
        {
            get;
            set;
        }
        /// <summary>
        /// These "Prior_Mth_" members complete the prior-month figures begun under the longer
        /// prefix. Overtime hours, direct deposits, both tax totals and misc deductions live only
        /// here, not in the "Prior_Month_" group.
        /// </summary>
        [JsonProperty("Prior_Mth_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMthDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("Prior_Mth_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMthEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Mth_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMthEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Mth_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMthMiscDeductions
        {
            get;
            set;
        }
        [JsonProperty("Prior_Mth_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMthOvertimeHours
        {
            get;
            set;
        }
        /// <summary>
        /// This is the prior-quarter block: twelve decimals, all under the single "Prior_Qtr_"
        /// prefix, each converted through DecimalConverter and omitted when null.
        /// </summary>
        [JsonProperty("Prior_Qtr_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrFringes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrGrossPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrMiscDeductions
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrNetPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOtherPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOvertimeHours
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrRegularHours
        {
            get;
            set;
        }
        [JsonProperty("Prior_Qtr_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrRegularPay
        {
            get;
            set;
        }
        /// <summary>
        /// The prior-year keys also mix prefixes. Taxes, fringes and the pay and hour totals use
        /// "Prior_Year_", while direct deposits and misc deductions below use "Prior_Yr_". Copy the
        /// exact key when adding or moving a member.
        /// </summary>
        [JsonProperty("Prior_Year_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearFringes
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearGrossPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearNetPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOtherPay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOvertimeHours
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearRegularHours
        {
            get;
            set;
        }
        [JsonProperty("Prior_Year_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearRegularPay
        {
            get;
            set;
        }
        /// <summary>
        /// These two prior-year totals bind only under the shorter "Prior_Yr_" prefix. The matching
        /// "Prior_Year_" spelling is not recognized for them.
        /// </summary>
        [JsonProperty("Prior_Yr_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYrDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("Prior_Yr_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYrMiscDeductions
        {
            get;
            set;
        }
        /// <summary>
        /// This is the quarter-to-date block of twelve decimal members. The type never rolls these
        /// up into the year-to-date block or resets them, so whatever values the source sends are
        /// kept side by side.
        /// </summary>
        [JsonProperty("QTD_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("QTD_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("QTD_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("QTD_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDFringes
        {
            get;
            set;
        }
        [JsonProperty("QTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDGrossPay
        {
            get;
            set;
        }
        [JsonProperty("QTD_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDMiscDeductions
        {
            get;
            set;
        }
        [JsonProperty("QTD_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDNetPay
        {
            get;
            set;
        }
        [JsonProperty("QTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOtherPay
        {
            get;
            set;
        }
        [JsonProperty("QTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOvertimeHours
        {
            get;
            set;
        }
        [JsonProperty("QTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("QTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRegularHours
        {
            get;
            set;
        }
        [JsonProperty("QTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRegularPay
        {
            get;
            set;
        }
        /// <summary>
        /// The property name mirrors the key string "rd_Party_Sick_Pay_3" exactly as it stands.
        /// Being a bool without the Ignore setting, it is always serialized and cannot accept a
        /// JSON null.
        /// </summary>
        [JsonProperty("rd_Party_Sick_Pay_3")]
        public bool rdPartySickPay3
        {
            get;
            set;
        }
        [JsonProperty("Rehire_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RehireDate
        {
            get;
            set;
        }
        /// <summary>
        /// The resident and work location codes each allow 10 characters, against 4 for the mailing
        /// State. A value that passes validation for WorkState can therefore still be too long for
        /// State.
        /// </summary>
        [JsonProperty("Resident_Local", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ResidentLocal
        {
            get;
            set;
        }
        [JsonProperty("Resident_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ResidentState
        {
            get;
            set;
        }
        [JsonProperty("Retirement_Plan")]
        public bool RetirementPlan
        {
            get;
            set;
        }
        /// <summary>
        /// Shift allows a single character under validation. For example, "2" passes, while "2A"
        /// deserializes fine but fails the MaxLength check.
        /// </summary>
        [JsonProperty("Shift", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Shift
        {
            get;
            set;
        }
        [JsonProperty("Skill_Level", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string SkillLevel
        {
            get;
            set;
        }
        [JsonProperty("SM_Employee")]
        public bool SMEmployee
        {
            get;
            set;
        }
        /// <summary>
        /// The value is held as text of up to 11 characters and is omitted from output when null,
        /// so an instance built without it never sends the key.
        /// </summary>
        [JsonProperty("Social_Security_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(11)]
        public string SocialSecurityNumber
        {
            get;
            set;
        }
        [JsonProperty("Standard_Occ_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string StandardOccCode
        {
            get;
            set;
        }
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State
        {
            get;
            set;
        }
        [JsonProperty("Termination_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? TerminationDate
        {
            get;
            set;
        }
        [JsonProperty("Termination_Reason", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string TerminationReason
        {
            get;
            set;
        }
        /// <summary>
        /// The time half of the DateStamp/TimeStamp pair. It is nullable, so a record can carry a
        /// date with no time, and a null here is omitted independently of DateStamp.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp
        {
            get;
            set;
        }
        [JsonProperty("Title", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Title
        {
            get;
            set;
        }
        [JsonProperty("Union_Class", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string UnionClass
        {
            get;
            set;
        }
        [JsonProperty("Union_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string UnionID
        {
            get;
            set;
        }
        [JsonProperty("Union_Local", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string UnionLocal
        {
            get;
            set;
        }
        /// <summary>
        /// This flag sits beside WorkState, but nothing in the type links the two. Setting it does
        /// not require WorkState to be filled, and WorkState is kept whether the flag is true or
        /// false.
        /// </summary>
        [JsonProperty("Use_Employee_Work_State")]
        public bool UseEmployeeWorkState
        {
            get;
            set;
        }
        [JsonProperty("WC_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WCCode
        {
            get;
            set;
        }
        [JsonProperty("Work_Local", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WorkLocal
        {
            get;
            set;
        }
        [JsonProperty("Work_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WorkState
        {
            get;
            set;
        }
        [JsonProperty("Workers_Comp_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WorkersCompState
        {
            get;
            set;
        }
        /// <summary>
        /// This is the year-to-date block of twelve decimals, matching the QTD and prior-period
        /// blocks field for field. As elsewhere, each passes through DecimalConverter and is
        /// dropped from the output when null.
        /// </summary>
        [JsonProperty("YTD_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDDirectDeposits
        {
            get;
            set;
        }
        [JsonProperty("YTD_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDEmployeeTaxes
        {
            get;
            set;
        }
        [JsonProperty("YTD_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDEmployerTaxes
        {
            get;
            set;
        }
        [JsonProperty("YTD_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDFringes
        {
            get;
            set;
        }
        [JsonProperty("YTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDGrossPay
        {
            get;
            set;
        }
        [JsonProperty("YTD_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDMiscDeductions
        {
            get;
            set;
        }
        [JsonProperty("YTD_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDNetPay
        {
            get;
            set;
        }
        [JsonProperty("YTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOtherPay
        {
            get;
            set;
        }
        [JsonProperty("YTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOvertimeHours
        {
            get;
            set;
        }
        [JsonProperty("YTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOvertimePay
        {
            get;
            set;
        }
        [JsonProperty("YTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRegularHours
        {
            get;
            set;
        }
        [JsonProperty("YTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRegularPay
        {
            get;
            set;
        }
        /// <summary>
        /// ZipCode allows 10 characters under validation; a longer postal code belongs in
        /// ForeignPostalCode, which allows 15. No rule here moves a value from one to the other.
        /// </summary>
        [JsonProperty("Zip_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZipCode
        {
            get;
            set;
        }
    }
}
