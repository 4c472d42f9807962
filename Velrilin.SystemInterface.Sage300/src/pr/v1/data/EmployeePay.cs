/*
 * Holds one employee pay entry in its JSON form, with each property bound to a fixed wire name
 * through JsonProperty. Employee, PayID, PayType and Automatic have no null-handling setting, so
 * they are written on every serialization; every other property is dropped from the output when
 * null. Money and unit totals are nullable decimals read and written through DecimalConverter.
 * MaxLength limits are checked only where data-annotation validation runs, because Json.NET passes
 * longer strings through unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.pr.v1.data
{
    public class EmployeePay {
        /// <summary>
        /// Null here means not sent or not set, which stays distinct from zero: a null Amount is
        /// omitted from the output, while 0 is written as 0.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount {get; set;}

        /// <summary>
        /// As a plain bool this is always written and defaults to false, so a payload that omits
        /// Automatic reads back the same as one that sends false.
        /// </summary>
        [JsonProperty("Automatic")]
        public bool Automatic {get; set;}

        [MaxLength(20)]
        [JsonProperty("Calc_Method", NullValueHandling = NullValueHandling.Ignore)]
        public string CalcMethod {get; set;}

        /// <summary>
        /// The stamp is split across two properties: the date part here as a DateTime and the time
        /// part in TimeStamp as a TimeSpan. Each one is omitted independently when null.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp {get; set;}

        /// <summary>
        /// Employee, PayID and PayType are the only strings written even when null. A caller
        /// building a new object should set them, or the payload will carry explicit nulls for
        /// them.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Employee")]
        public string Employee {get; set;}

        [MaxLength(25)]
        [JsonProperty("Formula", NullValueHandling = NullValueHandling.Ignore)]
        public string Formula {get; set;}

        [MaxLength(20)]
        [JsonProperty("Frequency", NullValueHandling = NullValueHandling.Ignore)]
        public string Frequency {get; set;}

        [MaxLength(20)]
        [JsonProperty("Fund_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string FundID {get; set;}

        [MaxLength(20)]
        [JsonProperty("Fund_Member_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string FundMemberID {get; set;}

        [JsonProperty("Limit", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Limit {get; set;}

        [JsonProperty("VELTEVEX_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXPay {get; set;}

        [JsonProperty("VELTEVEX_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXUnits {get; set;}

        [MaxLength(20)]
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp {get; set;}

        [MaxLength(10)]
        [JsonProperty("Pay_ID")]
        public string PayID {get; set;}

        [MaxLength(20)]
        [JsonProperty("Pay_Type")]
        public string PayType {get; set;}

        [MaxLength(20)]
        [JsonProperty("Period", NullValueHandling = NullValueHandling.Ignore)]
        public string Period {get; set;}

        /// <summary>
        /// The Prior_Month, Prior_Qtr, Prior_Year, QTD and YTD properties come in Pay/Units pairs,
        /// and each value is optional and written only when set.
        /// </summary>
        [JsonProperty("Prior_Month_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthPay {get; set;}

        [JsonProperty("Prior_Month_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorMonthUnits {get; set;}

        [JsonProperty("Prior_Qtr_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrPay {get; set;}

        [JsonProperty("Prior_Qtr_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorQtrUnits {get; set;}

        [JsonProperty("Prior_Year_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearPay {get; set;}

        [JsonProperty("Prior_Year_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PriorYearUnits {get; set;}

        [JsonProperty("QTD_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDPay {get; set;}

        [JsonProperty("QTD_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDUnits {get; set;}

        /// <summary>
        /// Sequence binds to a nullable int, so a non-numeric JSON value makes deserialization fail
        /// instead of leaving the property null.
        /// </summary>
        [JsonProperty("Sequence", NullValueHandling = NullValueHandling.Ignore)]
        public int? Sequence {get; set;}

        /// <summary>
        /// Json.NET reads a TimeSpan from a string in TimeSpan format, such as "13:45:00", and
        /// writes it back in that form.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp {get; set;}

        [JsonProperty("YTD_Pay", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDPay {get; set;}

        [JsonProperty("YTD_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDUnits {get; set;}
    }
}
