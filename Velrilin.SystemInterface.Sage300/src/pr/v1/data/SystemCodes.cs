/*
 * Holds four payroll data shapes, each a plain property bag that Json.NET maps to underscore-named
 * JSON keys. One holds per-employee tax amounts, and three smaller ones each hold code strings
 * plus descriptive and stamp fields. None has methods, constructors or references to the others,
 * so each is read and written on its own. Members marked NullValueHandling.Ignore are left out of
 * output when null and left unset on a JSON null. The strings lacking that setting are written
 * even when null under default serializer settings. MaxLength limits apply only when a caller runs
 * DataAnnotations validation.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.pr.v1.data
{

    /// <summary>
    /// Every numeric amount is a decimal? with Ignore, so zero and missing stay distinct: 0 is
    /// written as a value, while null drops the key. Only Employee, Tax_ID and Tax_Level are
    /// written even when null.
    /// </summary>
    public class EmployeeTax
    {
        /// <summary>
        /// The attribute hands reading and writing of this value to the named DecimalConverter in
        /// place of Json.NET's built-in decimal handling. Every decimal amount in this class
        /// carries the same attribute.
        /// </summary>
        [JsonProperty("Adj_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? AdjAmount { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Adj_Formula", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string AdjFormula { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Adj_Method", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AdjMethod { get; set; }
        /// <summary>
        /// As in the other classes, the stamp is split between this nullable DateTime and the
        /// TimeSpan TimeStamp further down; the two are serialized separately and never combined
        /// here.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Employee")]
        [MaxLength(10)]
        public string Employee { get; set; }
        /// <summary>
        /// First of seven groups of three amounts, with the prefixes VELTEVEX, Prior_Month,
        /// Prior_Qtr, Prior_Year, QTD, Transfer and YTD. Each is an independent field, and nothing
        /// in this class checks or computes one from another. Consistency between them rests on
        /// whatever produces the JSON.
        /// </summary>
        [JsonProperty("VELTEVEX_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXSubjectto { get; set; }
        /// <summary>
        /// The key must match the incoming JSON exactly. If the other side names it differently,
        /// Json.NET leaves this property null and raises no error.
        /// </summary>
        [JsonProperty("VELTEVEX_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXTax { get; set; }
        [JsonProperty("VELTEVEX_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXTaxable { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        /// <summary>
        /// The C# names drop the underscores, but Json.NET uses only the JsonProperty key. Renaming
        /// the property is therefore harmless, while editing the key string changes the wire
        /// format.
        /// </summary>
        [JsonProperty("Prior_Month_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthSubjectto { get; set; }
        [JsonProperty("Prior_Month_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthTax { get; set; }
        [JsonProperty("Prior_Month_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthTaxable { get; set; }
        /// <summary>
        /// Hours and weeks are decimal rather than integer, so fractional counts such as 37.5 or
        /// 2.5 come through without loss.
        /// </summary>
        [JsonProperty("Prior_QTD_SUI_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQTDSUIHours { get; set; }
        [JsonProperty("Prior_QTD_SUI_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQTDSUIWeeks { get; set; }
        [JsonProperty("Prior_Qtr_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrSubjectto { get; set; }
        [JsonProperty("Prior_Qtr_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrTax { get; set; }
        [JsonProperty("Prior_Qtr_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrTaxable { get; set; }
        [JsonProperty("Prior_Year_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearSubjectto { get; set; }
        [JsonProperty("Prior_Year_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearTax { get; set; }
        [JsonProperty("Prior_Year_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearTaxable { get; set; }
        /// <summary>
        /// Because members follow the text order of their keys, QTD_SUI_Hours and QTD_SUI_Weeks sit
        /// between QTD_Subjectto and QTD_Tax. Position has no effect on reading.
        /// </summary>
        [JsonProperty("QTD_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDSubjectto { get; set; }
        [JsonProperty("QTD_SUI_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDSUIHours { get; set; }
        [JsonProperty("QTD_SUI_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDSUIWeeks { get; set; }
        [JsonProperty("QTD_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDTax { get; set; }
        [JsonProperty("QTD_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDTaxable { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Reciprocal_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ReciprocalTax { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Tax_ID")]
        [MaxLength(10)]
        public string TaxID { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Tax_Level")]
        [MaxLength(20)]
        public string TaxLevel { get; set; }
        /// <summary>
        /// A string such as "08:05:30" reads as 8 hours 5 minutes 30 seconds. Text that does not
        /// parse as a TimeSpan makes deserialization fail instead of leaving null.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        /// <summary>
        /// This group's key is Transfer_Subjto, not Transfer_Subjectto as in the other groups. The
        /// JsonProperty string must match the incoming key, so changing its spelling would stop
        /// this value from being read.
        /// </summary>
        [JsonProperty("Transfer_Subjto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TransferSubjto { get; set; }
        [JsonProperty("Transfer_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TransferTax { get; set; }
        [JsonProperty("Transfer_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TransferTaxable { get; set; }
        /// <summary>
        /// Last three-amount group; as with the rest, each value is optional and absent from output
        /// when null.
        /// </summary>
        [JsonProperty("YTD_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDSubjectto { get; set; }
        [JsonProperty("YTD_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDTax { get; set; }
        [JsonProperty("YTD_Taxable", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDTaxable { get; set; }

    }

    /// <summary>
    /// Certified_Class is the only member written even when null. The two 15999-character text
    /// fields are optional, and when present only a DataAnnotations validation pass would reject
    /// longer text.
    /// </summary>
    public class SystemCertifiedClass
    {
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Certified_Class")]
        [MaxLength(10)]
        public string CertifiedClass { get; set; }
        /// <summary>
        /// Maximum Length: 15999
        /// </summary>
        [JsonProperty("Certified_Class_File_Lnks", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string CertifiedClassFileLnks { get; set; }
        /// <summary>
        /// Maximum Length: 15999
        /// </summary>
        [JsonProperty("Certified_Class_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string CertifiedClassNotes { get; set; }
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Description { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

    }

    /// <summary>
    /// Department is the only member written even when null. The name and the two account strings
    /// are dropped from output when null, and their 25-character caps are enforced only by
    /// validation.
    /// </summary>
    public class SystemDepartment
    {
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Department")]
        [MaxLength(10)]
        public string Department { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Department_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string DepartmentName { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Earnings_Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string EarningsExpenseAccount { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Fringe_Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string FringeExpenseAccount { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

    }

    /// <summary>
    /// Union_Class, Union_ID and Union_Local lack Ignore, so they always appear in output, as null
    /// if unset. Only the description and the three stamp fields are optional.
    /// </summary>
    public class SystemUnionClass
    {
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Union_Class")]
        [MaxLength(10)]
        public string UnionClass { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Union_Class_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string UnionClassDescription { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Union_ID")]
        [MaxLength(10)]
        public string UnionID { get; set; }
        /// <summary>
        /// Maximum Length: 10
        /// </summary>
        [JsonProperty("Union_Local")]
        [MaxLength(10)]
        public string UnionLocal { get; set; }

    }

}
