/*
 * Holds one employee pay record as a flat set of properties that Newtonsoft.Json maps to and from
 * JSON, with no logic of its own. No property sets a PropertyName, so each property name is also
 * its JSON key, and renaming a property changes the JSON it reads and writes. Every property
 * except Employee and Pay_ID ignores nulls, so an unset value is left out of the output rather
 * than written as null. The MaxLength limits take effect only where DataAnnotations validation is
 * run; Json.NET does not check them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// Employee and Pay_ID are the two members marked Key, and the only ones without the
    /// null-ignore setting, so both are written even when null.
    /// </summary>
    public class EmployeePay
    {

        /// <summary>Key</summary>
        [MaxLength(10)]
        public string Employee { get; set; }


        /// <summary>
        /// Pay_Type, Calc_Method, Frequency and Period are free text of up to 20 characters;
        /// nothing here limits them to a fixed set of values.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Pay_Type { get; set; }


        /// <summary>Key</summary>
        [MaxLength(10)]
        public string Pay_ID { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Calc_Method { get; set; }


        /// <summary>
        /// Money and unit values are decimal, not double, so base-ten amounts such as 0.10 stay
        /// exact; each one names DecimalConverter as its JSON converter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Formula { get; set; }


        /// <summary>
        /// Being nullable, Automatic keeps three states through a round trip (true, false and
        /// absent), where a plain bool would read a missing value as false.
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


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sequence { get; set; }


        /// <summary>
        /// Units and pay come in pairs for prior year, YTD, prior quarter, QTD, prior month and
        /// VELTEVEX; nothing here checks that they agree, such as QTD against YTD.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Units { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Pay { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_ID { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_Member_ID { get; set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }


        /// <summary>
        /// Date_Stamp and Time_Stamp are held as separate values; nothing here joins them into one
        /// instant.
        /// </summary>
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
