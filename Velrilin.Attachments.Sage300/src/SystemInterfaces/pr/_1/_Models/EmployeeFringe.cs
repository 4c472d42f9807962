/*
 * Carries one employee fringe row as JSON: the Employee and Fringe_ID columns, calculation
 * settings, and paired fringe and basis totals for several periods. Each JsonProperty names its
 * key explicitly, using the same text as the property, so the C# identifiers can be renamed
 * without changing the JSON. Employee and Fringe_ID set no NullValueHandling, so they follow the
 * serializer's own setting, which by default writes them as null. Every other property uses Ignore
 * and drops out when null. Unlike EmployeeDto, it has no custom field dictionary.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    public class EmployeeFringe {
        /// <summary>
        /// The 10-character limit matches Employee on EmployeeDto, so an employee value that
        /// validates there also validates here.
        /// </summary>
        [JsonProperty("Employee")]
        [MaxLength(10)]
        public string Employee { get; set; }
        [JsonProperty("Fringe_ID")]
        [MaxLength(10)]
        public string Fringe_ID { get; set; }
        /// <summary>
        /// Calc_Method, Frequency and Period are plain strings with no length limit. Their allowed
        /// values are not checked anywhere in this class.
        /// </summary>
        [JsonProperty("Calc_Method", NullValueHandling = NullValueHandling.Ignore)]
        public string Calc_Method { get; set; }
        /// <summary>
        /// Amount, Limit and every fringe and basis total go through DecimalConverter rather than
        /// Json.NET's default decimal handling.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }
        [JsonProperty("Formula", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Formula { get; set; }
        /// <summary>
        /// This is a plain bool, so it is never null and Ignore has no effect when writing: an
        /// unset instance always sends "Automatic":false. When reading, a JSON null for this key is
        /// skipped under Ignore instead of failing the conversion to bool, which leaves false.
        /// </summary>
        [JsonProperty("Automatic", NullValueHandling = NullValueHandling.Ignore)]
        public bool Automatic { get; set; }
        [JsonProperty("Frequency", NullValueHandling = NullValueHandling.Ignore)]
        public string Frequency { get; set; }
        [JsonProperty("Limit", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Limit { get; set; }
        [JsonProperty("Period", NullValueHandling = NullValueHandling.Ignore)]
        public string Period { get; set; }
        /// <summary>
        /// The fringe totals from Prior_Year_Fringe to Transfer_Fringe and the basis totals from
        /// Prior_Year_Basis to Transfer_Basis form matching pairs over the same seven buckets. Each
        /// total is nullable on its own, so a row can carry some buckets and omit others.
        /// </summary>
        [JsonProperty("Prior_Year_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Fringe { get; set; }
        [JsonProperty("YTD_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Fringe { get; set; }
        [JsonProperty("Prior_Qtr_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Fringe { get; set; }
        [JsonProperty("QTD_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Fringe { get; set; }
        [JsonProperty("Prior_Month_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Fringe { get; set; }
        [JsonProperty("VELTEVEX_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Fringe { get; set; }
        [JsonProperty("Transfer_Fringe", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Transfer_Fringe { get; set; }
        [JsonProperty("Prior_Year_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Year_Basis { get; set; }
        [JsonProperty("YTD_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Basis { get; set; }
        [JsonProperty("Prior_Qtr_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Qtr_Basis { get; set; }
        [JsonProperty("QTD_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Basis { get; set; }
        [JsonProperty("Prior_Month_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Prior_Month_Basis { get; set; }
        [JsonProperty("VELTEVEX_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Basis { get; set; }
        [JsonProperty("Transfer_Basis", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Transfer_Basis { get; set; }
        [JsonProperty("Fund_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_ID { get; set; }
        [JsonProperty("Fund_Member_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fund_Member_ID { get; set; }
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }
        /// <summary>
        /// The types use full System names because this file has no using System directive. They
        /// match the Date_Stamp and Time_Stamp types on EmployeeDto.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? Date_Stamp { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public System.TimeSpan? Time_Stamp { get; set; }
        /// <summary>
        /// Here Row_ID is limited to 36 characters and Row_Version to 20, while EmployeeDto puts no
        /// limit on either.
        /// </summary>
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string Row_ID { get; set; }
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Row_Version { get; set; }
    }
}
