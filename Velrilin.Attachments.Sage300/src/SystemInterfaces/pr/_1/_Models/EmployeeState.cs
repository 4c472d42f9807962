/*
 * Holds one employee's per-state tax record as a flat set of properties that Newtonsoft.Json maps
 * to and from JSON, with no logic of its own. Each property name is its JSON key, because none
 * sets a PropertyName, so renaming a property changes the JSON it reads and writes. All properties
 * except Employee and Work_State ignore nulls, so unset values are dropped from the output and a
 * JSON null leaves the property unset. Totals are kept for seven periods, each with the same
 * fields, and are stored as given without being worked out from one another. The MaxLength limits
 * apply only where DataAnnotations validation runs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// Employee and Work_State are the only properties without the null-ignore setting, so both
    /// keys always appear in the output, as null if unset; they share a 10-character limit.
    /// </summary>
    public class EmployeeState
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }


        /// <summary>Key</summary>
        [MaxLength(10)]
        public string Employee { get; set; }


        /// <summary>
        /// File links and notes are each one string of up to 15999 characters; any structure inside
        /// them is up to the caller to parse.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Employee_State_File_Links { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Employee_State_Notes { get; set; }


        /// <summary>
        /// Filing_Status allows at most 2 characters, so a longer value fails validation wherever
        /// DataAnnotations checks are run.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Filing_Status { get; set; }


        /// <summary>
        /// The three misc tax codes have different types: the first is an int?, the second a string
        /// of up to 10 characters and the third a string of up to 3. Moving a value between them is
        /// not a simple copy, since a code such as "01" loses its leading zero if stored as an int.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Misc_Tax_Code { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Misc_Tax_Code_2 { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Misc_Tax_Code_3 { get; set; }


        /// <summary>
        /// Days are whole numbers (int?), while hours, pay and weeks are decimal, so a part week
        /// such as 2.5 weeks fits in a weeks field but a part day cannot be stored.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? VELTEVEX_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Other_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overtime_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Regular_Pay { get; set; }


        /// <summary>
        /// The weeks fields are decimal and use DecimalConverter like the pay and hours fields,
        /// unlike the days fields, which are plain int? with no converter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Weeks { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }


        /// <summary>
        /// Personal_Exemptions is an int? with no range check here, so zero or negative counts pass
        /// through unchanged.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Personal_Exemptions { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Prior_Month_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Other_Pay { get; set; }


        /// <summary>
        /// This property is named with the singular Overtime_Hour, unlike the Overtime_Hours
        /// members of the other periods, and that exact name is the JSON key it maps to.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Overtime_Hour { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Regular_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Weeks { get; set; }


        /// <summary>
        /// Each period, prior month, VELTEVEX, prior quarter, QTD, prior year and YTD, carries the same
        /// set: days, gross, other, overtime and regular pay, overtime and regular hours, and
        /// weeks.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Prior_Qtr_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Other_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Overtime_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Regular_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Weeks { get; set; }


        /// <summary>
        /// The prior-year set has the same eight fields as the other periods; each is read and
        /// written on its own, with no link to the YTD values.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Prior_Year_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Other_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Overtime_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Regular_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Weeks { get; set; }


        /// <summary>
        /// QTD fields are not checked against YTD, so a QTD_Gross_Pay larger than YTD_Gross_Pay is
        /// still accepted and serialized.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? QTD_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Other_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Overtime_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Regular_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Weeks { get; set; }


        /// <summary>
        /// Row_ID and Row_Version are strings of up to 36 and 20 characters; like the other
        /// optional fields, they are dropped from the output when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string Row_ID { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Row_Version { get; set; }


        /// <summary>
        /// The spouse's social security number is a string of up to 11 characters, enough for nine
        /// digits and two separators; it is omitted from the output when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(11)]
        public string Spouses_Soc_Sec_Num { get; set; }


        /// <summary>
        /// Time_Stamp is a TimeSpan? kept apart from Date_Stamp; nothing here joins the two into
        /// one instant.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }


        /// <summary>
        /// As a nullable bool, this flag has three states, and a missing value stays null instead
        /// of becoming false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Use_Fed_Status__Exemp { get; set; }


        /// <summary>
        /// Work_State has no null-ignore setting, so an unset state is still written as a null key,
        /// the same as Employee.
        /// </summary>
        [MaxLength(10)]
        public string Work_State { get; set; }


        /// <summary>
        /// YTD_Days, like the days fields of the other periods, is a whole number, while its
        /// sibling YTD fields are decimals using DecimalConverter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? YTD_Days { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Gross_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Other_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Overtime_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Overtime_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Regular_Hours { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Regular_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Weeks { get; set; }
    }
}
