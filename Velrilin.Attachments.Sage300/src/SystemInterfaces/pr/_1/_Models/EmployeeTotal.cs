/*
 * Holds one employee's payroll totals as a flat record that Json.NET reads and writes; it has no
 * behaviour of its own. Each amount or hour count is a nullable decimal that is read and written
 * through DecimalConverter and left out of the JSON when null. The employee key and the five stamp
 * properties use Json.NET's default handling instead. The same twelve measures repeat across six
 * period groups: VELTEVEX, prior month, prior quarter, prior year, QTD and YTD. No property reads
 * or updates another, so any agreement between groups depends on whoever fills the record.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// The twelve measures are Direct_Deposits, Employee_Taxes, Employer_Taxes, Fringes, Gross_Pay,
    /// Misc_Deductions, Net_Pay, Other_Pay, Overtime_Hours, Overtime_Pay, Regular_Hours and
    /// Regular_Pay. Each of the six groups carries all twelve, so a new measure has to be added six
    /// times to keep the groups aligned.
    /// </summary>
    public class EmployeeTotal
    {
        /// <summary>
        /// This has no NullValueHandling setting, so under default serializer settings a null
        /// Employee is written as "Employee": null rather than dropped. MaxLength(10) is a
        /// DataAnnotations rule that Json.NET does not check, so an 11-character value deserializes
        /// without error and is rejected only where a DataAnnotations validator runs over the
        /// object.
        /// </summary>
        [JsonProperty("Employee")]
        [MaxLength(10)]
        public string Employee { get; set; }

        /// <summary>
        /// The JSON key is spelled out and happens to equal the property name, so renaming the
        /// property keeps the wire name but editing the string changes it. NullValueHandling.Ignore
        /// works both ways: a null value is not written, and a JSON null is skipped on read, so
        /// populating an existing object leaves its previous value in place.
        /// </summary>
        [JsonProperty("VELTEVEX_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Direct_Deposits { get; set; }

        [JsonProperty("VELTEVEX_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Employee_Taxes { get; set; }

        [JsonProperty("VELTEVEX_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Employer_Taxes { get; set; }

        [JsonProperty("VELTEVEX_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Fringes { get; set; }

        /// <summary>
        /// Gross pay is stored as given, not summed from Regular_Pay, Overtime_Pay and Other_Pay,
        /// so the parts and the total can disagree.
        /// </summary>
        [JsonProperty("VELTEVEX_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Gross_Pay { get; set; }

        [JsonProperty("VELTEVEX_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Misc_Deductions { get; set; }

        /// <summary>
        /// Net pay is not derived here either. For example, a record with Gross_Pay 1000.00 and
        /// Employee_Taxes 200.00 can still carry a Net_Pay of 950.00, and nothing in the class
        /// objects.
        /// </summary>
        [JsonProperty("VELTEVEX_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Net_Pay { get; set; }

        [JsonProperty("VELTEVEX_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Other_Pay { get; set; }

        /// <summary>
        /// Hour counts share the decimal type and DecimalConverter with the money fields, so
        /// nothing in the type separates hours from amounts. Code that totals a group has to
        /// exclude Overtime_Hours and Regular_Hours by name.
        /// </summary>
        [JsonProperty("VELTEVEX_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overtime_Hours { get; set; }

        [JsonProperty("VELTEVEX_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overtime_Pay { get; set; }

        [JsonProperty("VELTEVEX_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Regular_Hours { get; set; }

        [JsonProperty("VELTEVEX_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Regular_Pay { get; set; }

        /// <summary>
        /// In this group the keys use two spellings, Prior_Month_ for seven measures and Prior_Mth_
        /// for the other five. Each JSON string must match the incoming key exactly apart from
        /// letter case, so normalising the spelling here would make those fields silently stay null
        /// on read.
        /// </summary>
        [JsonProperty("Prior_Month_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Fringes { get; set; }

        [JsonProperty("Prior_Month_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Gross_Pay { get; set; }

        [JsonProperty("Prior_Month_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Net_Pay { get; set; }

        [JsonProperty("Prior_Month_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Other_Pay { get; set; }

        [JsonProperty("Prior_Month_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Overtime_Pay { get; set; }

        [JsonProperty("Prior_Month_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Regular_Hours { get; set; }

        [JsonProperty("Prior_Month_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Regular_Pay { get; set; }

        /// <summary>
        /// This is the Prior_Mth_ half of the prior-month group; it completes the twelve measures
        /// with Direct_Deposits, Employee_Taxes, Employer_Taxes, Misc_Deductions and
        /// Overtime_Hours.
        /// </summary>
        [JsonProperty("Prior_Mth_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Mth_Direct_Deposits { get; set; }

        [JsonProperty("Prior_Mth_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Mth_Employee_Taxes { get; set; }

        [JsonProperty("Prior_Mth_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Mth_Employer_Taxes { get; set; }

        [JsonProperty("Prior_Mth_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Mth_Misc_Deductions { get; set; }

        [JsonProperty("Prior_Mth_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Mth_Overtime_Hours { get; set; }

        /// <summary>
        /// The prior-quarter group uses the single prefix Prior_Qtr_ for all twelve measures. Like
        /// the other groups, its values are independent of the QTD fields and of each other.
        /// </summary>
        [JsonProperty("Prior_Qtr_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Direct_Deposits { get; set; }

        [JsonProperty("Prior_Qtr_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Employee_Taxes { get; set; }

        [JsonProperty("Prior_Qtr_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Employer_Taxes { get; set; }

        [JsonProperty("Prior_Qtr_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Fringes { get; set; }

        [JsonProperty("Prior_Qtr_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Gross_Pay { get; set; }

        [JsonProperty("Prior_Qtr_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Misc_Deductions { get; set; }

        [JsonProperty("Prior_Qtr_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Net_Pay { get; set; }

        [JsonProperty("Prior_Qtr_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Other_Pay { get; set; }

        [JsonProperty("Prior_Qtr_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Overtime_Hours { get; set; }

        [JsonProperty("Prior_Qtr_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Overtime_Pay { get; set; }

        [JsonProperty("Prior_Qtr_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Regular_Hours { get; set; }

        [JsonProperty("Prior_Qtr_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Regular_Pay { get; set; }

        /// <summary>
        /// The prior-year group mixes Prior_Year_ (ten measures) with Prior_Yr_ (Direct_Deposits
        /// and Misc_Deductions). The two-key spelling rule from the prior-month group applies here
        /// as well.
        /// </summary>
        [JsonProperty("Prior_Year_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Employee_Taxes { get; set; }

        [JsonProperty("Prior_Year_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Employer_Taxes { get; set; }

        [JsonProperty("Prior_Year_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Fringes { get; set; }

        [JsonProperty("Prior_Year_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Gross_Pay { get; set; }

        [JsonProperty("Prior_Year_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Net_Pay { get; set; }

        [JsonProperty("Prior_Year_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Other_Pay { get; set; }

        [JsonProperty("Prior_Year_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Overtime_Hours { get; set; }

        [JsonProperty("Prior_Year_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Overtime_Pay { get; set; }

        [JsonProperty("Prior_Year_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Regular_Hours { get; set; }

        [JsonProperty("Prior_Year_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Regular_Pay { get; set; }

        /// <summary>
        /// These two keys use the short Prior_Yr_ prefix while the rest of the prior-year group
        /// uses Prior_Year_.
        /// </summary>
        [JsonProperty("Prior_Yr_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Yr_Direct_Deposits { get; set; }

        [JsonProperty("Prior_Yr_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Yr_Misc_Deductions { get; set; }

        /// <summary>
        /// Quarter-to-date values are independent fields. No property here is computed from the
        /// month values, so the record does not enforce that QTD is at least VELTEVEX.
        /// </summary>
        [JsonProperty("QTD_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Direct_Deposits { get; set; }

        [JsonProperty("QTD_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Employee_Taxes { get; set; }

        [JsonProperty("QTD_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Employer_Taxes { get; set; }

        [JsonProperty("QTD_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Fringes { get; set; }

        [JsonProperty("QTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Gross_Pay { get; set; }

        [JsonProperty("QTD_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Misc_Deductions { get; set; }

        [JsonProperty("QTD_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Net_Pay { get; set; }

        [JsonProperty("QTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Other_Pay { get; set; }

        [JsonProperty("QTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Overtime_Hours { get; set; }

        [JsonProperty("QTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Overtime_Pay { get; set; }

        [JsonProperty("QTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Regular_Hours { get; set; }

        [JsonProperty("QTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Regular_Pay { get; set; }

        /// <summary>
        /// Year-to-date values are stored, not accumulated. A record with QTD_Gross_Pay 3000.00 and
        /// YTD_Gross_Pay 2500.00 passes through serialization unchanged.
        /// </summary>
        [JsonProperty("YTD_Direct_Deposits", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Direct_Deposits { get; set; }

        [JsonProperty("YTD_Employee_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Employee_Taxes { get; set; }

        [JsonProperty("YTD_Employer_Taxes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Employer_Taxes { get; set; }

        [JsonProperty("YTD_Fringes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Fringes { get; set; }

        [JsonProperty("YTD_Gross_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Gross_Pay { get; set; }

        [JsonProperty("YTD_Misc_Deductions", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Misc_Deductions { get; set; }

        [JsonProperty("YTD_Net_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Net_Pay { get; set; }

        [JsonProperty("YTD_Other_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Other_Pay { get; set; }

        [JsonProperty("YTD_Overtime_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Overtime_Hours { get; set; }

        [JsonProperty("YTD_Overtime_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Overtime_Pay { get; set; }

        [JsonProperty("YTD_Regular_Hours", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Regular_Hours { get; set; }

        /// <summary>
        /// This is the last of the 72 decimal measures; the properties below follow a different
        /// null rule.
        /// </summary>
        [JsonProperty("YTD_Regular_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Regular_Pay { get; set; }

        /// <summary>
        /// The stamp properties have no JsonProperty attribute, so their C# names are the JSON keys
        /// and nulls are written out under default serializer settings. This differs from the
        /// decimals above, which drop nulls.
        /// </summary>
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// The date and time of the stamp travel as two separate nullable values, and neither is
        /// filled from the other. Comparing two stamps therefore needs both properties.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// Row_ID and Row_Version are plain strings with no length or format check in this class.
        /// </summary>
        public string Row_ID { get; set; }

        public string Row_Version { get; set; }
    }
}
