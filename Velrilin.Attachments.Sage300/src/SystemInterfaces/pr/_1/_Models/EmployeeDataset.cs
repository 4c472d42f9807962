using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// A Certified Class is created independent of any one Employee, and can then be assigned to Employees. 
    /// Certified Class information appears on the state returns. 
    /// Generally, a Certified Class includes data such as location(state code, plus local code data), 
    /// occupation(up to 10 characters), various rates, insurance carrier, and other information.
    /// Employees can be assigned to more than one Certified Class, up to 7. 
    /// This means that the employee's gross earnings is spread across multiple Certified Classes.
    /// Use Certified Classes to take advantage of the ability to work outside your main work location and to divide employees among several branches or locations.
    /// </summary>
    public class CertifiedClass
    {


        /// <summary>
        /// MaxLength is a DataAnnotations rule only and is enforced only where a validator is run;
        /// JSON serialization writes longer values unchanged.
        /// </summary>
        [MaxLength(10)]
        public string Certified_Class { get; set; } //Required

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Certified_Class_Notes { get; set; }

        /// <summary>
        /// The stamp and row fields are omitted when null, so a new record sent without them
        /// carries none of these keys.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        /// <summary>
        /// Date_Stamp and Time_Stamp are separate nullable values; either may be sent without the
        /// other.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }


    }

    /// <summary>
    /// Deductions are payroll withholdings that have been entered into and calculated by
    /// Sage 300 Payroll. These deductions may include such items as union dues, insurance, or other amounts the Employees pay.
    /// Deductions are set up the same way throughout the Payroll system.Employees can be assigned to more than one Deduction.
    /// You define the Deductions set up and, once established, you can assign them to employees individually. You can also set up
    /// Deduction Group defaults to assign employees to Deduction Groups by Employee or Earnings defaults.
    /// </summary>
    public class Deduction
    {


        /// <summary>
        /// Unlike the optional fields, this key has no NullValueHandling.Ignore, so a missing ID is
        /// sent as an explicit null.
        /// </summary>
        public string Deduction_ID { get; set; } //Required

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Non-nullable bools on Deduction have no NullValueHandling, so they are always
        /// serialized; an object built without setting them sends false for every flag.
        /// </summary>
        public bool In__Out { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Deduct_Type { get; set; }

        public bool Retain_YTD { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Printed_Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GL_Liability_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SuperStream_type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fund_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Calc_Method { get; set; }

        /// <summary>
        /// Null leaves the amount out of the JSON, while zero is still written through
        /// DecimalConverter as an explicit value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Formula { get; set; }

        /// <summary>
        /// Each exemption flag is always written, so a partially filled Deduction sends false for
        /// every exemption it does not set.
        /// </summary>
        public bool FWH_Exempt{ get; set; }

        public bool FICA_Exempt { get; set; }

        public bool FUTA_Exempt { get; set; }

        public bool SWH_Exempt { get; set; }

        public bool SDI_Exempt { get; set; }

        public bool SUI_Exempt { get; set; }

        public bool Local_Exempt { get; set; }

        public bool Emplr_FICA_Exempt { get; set; }

        public bool Emplr_FUTA_Exempt { get; set; }

        public bool Emplr_SWH_Exempt { get; set; }

        public bool Emplr_SDI_Exempt { get; set; }

        public bool Emplr_SUI_Exempt { get; set; }

        public bool Emplr_Local_Exempt { get; set; }

        public bool Before_WC_fringe { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
       
    }

    /// <summary>
    /// Record for a department with its expense accounts; only Department is always serialized.
    /// </summary>
    public class DepartmentDto
    {
        /// <summary>
        /// Written even when null because it carries no NullValueHandling.Ignore, unlike the other
        /// fields of this record.
        /// </summary>
        public string Department { get; set; } //Required

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Department_Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Earnings_Expense_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fringe_Expense_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
    }

    /// <summary>
    /// Sage 300 Payroll's Deduction Groups feature lets you set up default deduction information and assign employees to the Groups.
    /// Then once the employee records are created, the employees are assigned the default deduction information from their respective Deduction Groups. You can include multiple deductions in deduction groups and also specify deduction default information.
    /// Once employee records are created, Sage 300 Payroll then calculates and posts each employee's assigned deductions, automatically deducting the applicable amounts.
    /// </summary>
    public class EmployeeDeduction
    {


        [MaxLength(10)]
        public string Employee { get; set; } //Required

        [MaxLength(10)]
        public string Deduction_ID { get; set; } //Required

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Calc_Method { get; set; }

        /// <summary>
        /// Amounts on this record go through DecimalConverter only when present; null omits the
        /// key, while zero is written as an explicit value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Formula { get; set; }

        /// <summary>
        /// Nullable so that an unset flag is left out of the JSON instead of being sent as false; a
        /// plain bool here would always serialize and could overwrite the stored setting.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Automatic { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Frequency { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Limit { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Period { get; set; }

        /// <summary>
        /// Sequence is a decimal and goes through DecimalConverter like the monetary fields, so
        /// whole numbers such as 3 are serialized in the same form as amounts.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Sequence { get; set; }

        /// <summary>
        /// The period-to-date totals are each omitted when null, so sending only YTD_Deduction
        /// leaves the quarter and month keys out of the JSON rather than zeroing them.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Deduction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Transfer_Deduction { get; set; }

        /// <summary>
        /// Declared as a decimal and written through DecimalConverter, so this value is emitted in
        /// the same numeric form as the amount fields rather than as text, and is dropped from the
        /// JSON entirely when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Bank_ID { get; set; }

        /// <summary>
        /// Limited to 17 characters by annotation; a longer account number passes serialization and
        /// fails only under validation.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(17)]
        public string Bank_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Type { get; set; }

        /// <summary>
        /// Nullable for the same reason as Automatic: null means the field is omitted, while false
        /// is written out.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Prenote_Only { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Prenote_Date { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(32)]
        public string Title_of_Account { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_ID { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? Other_Contributor_Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(80)]
        public string Other_Contributor_Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_Member_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string Row_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Row_Version { get; set; }

    }
}
