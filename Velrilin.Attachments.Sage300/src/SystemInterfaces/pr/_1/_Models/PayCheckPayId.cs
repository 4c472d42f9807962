using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [Paycheck Pay ID] table.
    /// </summary>
    public class PayCheckPayId {

        /// <summary>
        /// Gets and sets the [EMPLOYEE] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Employee { get; set; }

        /// <summary>
        /// Gets and sets the [PERIOD END DATE] column.
        /// </summary>
        public DateTime? Period_End_Date { get; set; }

        /// <summary>
        /// Gets and sets the [CHECK SEQUENCE] column.
        /// </summary>
        public string Check_Sequence { get; set; }

        /// <summary>
        /// Gets and sets the [PAY ID] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Pay_ID { get; set; }

        /// <summary>
        /// Gets and sets the [UNITS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Units { get; set; }

        /// <summary>
        /// Gets and sets the [AMOUNT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Gets and sets the [LIABILITY ACCT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Liability_Account { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(25)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [DATE STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [TIME STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

    }
}
