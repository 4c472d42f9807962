/*
 * Holds one employee's state record: identity and filing fields, then one set of totals for each
 * of six groups (VELTEVEX, Prior_Month, Prior_Qtr, Prior_Year, QTD and YTD). Each group has Days,
 * Gross Pay, Other Pay, Overtime Hours, Overtime Pay, Regular Hours, Regular Pay and Weeks. Every
 * property maps to a fixed JSON name through JsonProperty. Employee, WorkState and
 * UseFedStatusExemp have no null-handling setting, so they are written on every serialization; the
 * rest are omitted when null. Day counts are nullable ints, and every other total is a nullable
 * decimal passed through DecimalConverter. MaxLength takes effect only where data-annotation
 * validation runs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.pr.v1.data
{
    public class EmployeeState {
        /// <summary>
        /// The date part of the stamp lives here and the time part in TimeStamp, so a full moment
        /// needs both. Either one can be missing independently, because each is omitted when null.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp {get; set;}

        /// <summary>
        /// Employee is written even when null, so an unset value reaches the payload as an explicit
        /// null rather than being left out.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Employee")]
        public string Employee {get; set;}

        /// <summary>
        /// The file links and the notes fields below each allow up to 15999 characters, the same
        /// limit as in the custom-field record. Both are sent only when set.
        /// </summary>
        [MaxLength(15999)]
        [JsonProperty("Employee_State_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        public string EmployeeStateFileLinks {get; set;}

        [MaxLength(15999)]
        [JsonProperty("Employee_State_Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string EmployeeStateNotes {get; set;}

        /// <summary>
        /// FilingStatus passes validation with at most two characters. Nothing here restricts which
        /// codes are accepted.
        /// </summary>
        [MaxLength(2)]
        [JsonProperty("Filing_Status", NullValueHandling = NullValueHandling.Ignore)]
        public string FilingStatus {get; set;}

        /// <summary>
        /// Unlike Misc_Tax_Code_2 and Misc_Tax_Code_3, which are strings of up to 10 and 3
        /// characters, this code binds to a nullable int. A non-numeric JSON value for it therefore
        /// fails deserialization.
        /// </summary>
        [JsonProperty("Misc_Tax_Code", NullValueHandling = NullValueHandling.Ignore)]
        public int? MiscTaxCode {get; set;}

        [MaxLength(10)]
        [JsonProperty("Misc_Tax_Code_2", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscTaxCode2 {get; set;}

        [MaxLength(3)]
        [JsonProperty("Misc_Tax_Code_3", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscTaxCode3 {get; set;}

        /// <summary>
        /// Days fields are ints and hold whole counts only, whereas the Weeks and Hours fields are
        /// decimals. For example, 2.5 fits VELTEVEXWeeks but not VELTEVEXDays.
        /// </summary>
        [JsonProperty("VELTEVEX_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? VELTEVEXDays {get; set;}

        /// <summary>
        /// The pay and hour totals in every group go through DecimalConverter on both read and
        /// write. A null total is left out of the output rather than sent as 0.
        /// </summary>
        [JsonProperty("VELTEVEX_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXGrossPay {get; set;}

        [JsonProperty("VELTEVEX_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOtherPay {get; set;}

        [JsonProperty("VELTEVEX_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOvertimeHours {get; set;}

        [JsonProperty("VELTEVEX_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOvertimePay {get; set;}

        [JsonProperty("VELTEVEX_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRegularHours {get; set;}

        [JsonProperty("VELTEVEX_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRegularPay {get; set;}

        [JsonProperty("VELTEVEX_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXWeeks {get; set;}

        /// <summary>
        /// OperatorStamp is a free string of up to 20 characters and, like the date and time
        /// stamps, is only written when set.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp {get; set;}

        /// <summary>
        /// Null and absent read the same, so a payload that must state "no exemptions" explicitly
        /// has to send 0.
        /// </summary>
        [JsonProperty("Personal_Exemptions", NullValueHandling = NullValueHandling.Ignore)]
        public int? PersonalExemptions {get; set;}

        /// <summary>
        /// The Prior_Month group starts here and repeats the same eight-field pattern as the
        /// VELTEVEX group above.
        /// </summary>
        [JsonProperty("Prior_Month_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? PriorMonthDays {get; set;}

        [JsonProperty("Prior_Month_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthGrossPay {get; set;}

        [JsonProperty("Prior_Month_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthOtherPay {get; set;}

        /// <summary>
        /// The wire name here is Prior_Month_Overtime_Hour in the singular, while the other groups
        /// use Overtime_Hours. The attribute text must match the incoming name, because an
        /// unmatched JSON name is skipped on read and the property stays null.
        /// </summary>
        [JsonProperty("Prior_Month_Overtime_Hour", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthOvertimeHour {get; set;}

        [JsonProperty("Prior_Month_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthOvertimePay {get; set;}

        [JsonProperty("Prior_Month_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthRegularHours {get; set;}

        [JsonProperty("Prior_Month_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthRegularPay {get; set;}

        [JsonProperty("Prior_Month_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthWeeks {get; set;}

        /// <summary>
        /// The Prior_Qtr group follows the same layout: an int for days, then decimals for pay,
        /// hours and weeks.
        /// </summary>
        [JsonProperty("Prior_Qtr_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? PriorQtrDays {get; set;}

        [JsonProperty("Prior_Qtr_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrGrossPay {get; set;}

        [JsonProperty("Prior_Qtr_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOtherPay {get; set;}

        [JsonProperty("Prior_Qtr_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOvertimeHours {get; set;}

        [JsonProperty("Prior_Qtr_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrOvertimePay {get; set;}

        [JsonProperty("Prior_Qtr_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrRegularHours {get; set;}

        [JsonProperty("Prior_Qtr_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrRegularPay {get; set;}

        [JsonProperty("Prior_Qtr_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrWeeks {get; set;}

        /// <summary>
        /// The Prior_Year group has the same eight fields, and each is omitted when null.
        /// </summary>
        [JsonProperty("Prior_Year_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? PriorYearDays {get; set;}

        [JsonProperty("Prior_Year_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearGrossPay {get; set;}

        [JsonProperty("Prior_Year_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOtherPay {get; set;}

        [JsonProperty("Prior_Year_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOvertimeHours {get; set;}

        [JsonProperty("Prior_Year_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearOvertimePay {get; set;}

        [JsonProperty("Prior_Year_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearRegularHours {get; set;}

        [JsonProperty("Prior_Year_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearRegularPay {get; set;}

        [JsonProperty("Prior_Year_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearWeeks {get; set;}

        /// <summary>
        /// The QTD group starts here, using the same types and null handling as the prior-period
        /// groups.
        /// </summary>
        [JsonProperty("QTD_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? QTDDays {get; set;}

        [JsonProperty("QTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDGrossPay {get; set;}

        [JsonProperty("QTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOtherPay {get; set;}

        [JsonProperty("QTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOvertimeHours {get; set;}

        [JsonProperty("QTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDOvertimePay {get; set;}

        [JsonProperty("QTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRegularHours {get; set;}

        [JsonProperty("QTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRegularPay {get; set;}

        [JsonProperty("QTD_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDWeeks {get; set;}

        /// <summary>
        /// Kept as a string so that leading zeros and any separators survive round trips. Values of
        /// up to 11 characters pass validation.
        /// </summary>
        [MaxLength(11)]
        [JsonProperty("Spouses_Soc_Sec_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string SpousesSocSecNum {get; set;}

        /// <summary>
        /// Json.NET reads this from a TimeSpan-formatted string such as "08:30:00". Together with
        /// DateStamp, it makes up the full stamp.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp {get; set;}

        /// <summary>
        /// The JSON name contains a doubled underscore that the C# name drops. Renaming the
        /// property is harmless, but the attribute text must stay exact. As a plain bool it is
        /// always written, and a payload that omits it reads as false.
        /// </summary>
        [JsonProperty("Use_Fed_Status__Exemp")]
        public bool UseFedStatusExemp {get; set;}

        /// <summary>
        /// WorkState is the second string written even when null, along with Employee. Both should
        /// be set before serializing a new record.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Work_State")]
        public string WorkState {get; set;}

        /// <summary>
        /// The YTD group is the last of the six and mirrors the QTD layout field for field.
        /// </summary>
        [JsonProperty("YTD_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? YTDDays {get; set;}

        [JsonProperty("YTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDGrossPay {get; set;}

        [JsonProperty("YTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOtherPay {get; set;}

        [JsonProperty("YTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOvertimeHours {get; set;}

        [JsonProperty("YTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDOvertimePay {get; set;}

        [JsonProperty("YTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRegularHours {get; set;}

        [JsonProperty("YTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRegularPay {get; set;}

        /// <summary>
        /// Weeks is a decimal in every group, so fractional values such as 12.5 round-trip without
        /// truncation.
        /// </summary>
        [JsonProperty("YTD_Weeks", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDWeeks {get; set;}
    }
}
