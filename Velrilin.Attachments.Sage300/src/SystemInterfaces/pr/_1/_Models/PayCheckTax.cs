using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [Paycheck Tax] table.
    /// </summary>
    public class PayCheckTax {

        /// <summary>
        /// Gets and sets the [AMOUNT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Gets and sets the [CHECK SEQUENCE] column.
        /// </summary>
        public string Check_Sequence { get; set; }

        /// <summary>
        /// Gets and sets the [DATE STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [EMPLOYEE] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Employee { get; set; }

        /// <summary>
        /// Gets and sets the [LIABILITY ACCT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(25)]
        public string Liability_Account { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(25)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [PERIOD END DATE] column.
        /// </summary>
        public DateTime? Period_End_Date { get; set; }

        /// <summary>
        /// Gets and sets the [RESIDENT STATE] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Resident_State { get; set; }

        /// <summary>
        /// Gets and sets the [SOURCE] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; set; }

        /// <summary>
        /// Gets and sets the [SUBJECTTO] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Subjectto { get; set; }

        /// <summary>
        /// Gets and sets the [SUI HOURS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? SUI_Hours { get; set; }

        /// <summary>
        /// Gets and sets the [SUI WEEKS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? SUI_Weeks { get; set; }

        /// <summary>
        /// Gets and sets the [TAX ID] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Tax_ID { get; set; }

        /// <summary>
        /// Gets and sets the [TAX LEVEL] column.
        /// </summary>
        public string Tax_Level { get; set; }

        /// <summary>
        /// Gets and sets the [TAXABLE] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Taxable { get; set; }

        /// <summary>
        /// Gets and sets the [TIME STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

    }
}
