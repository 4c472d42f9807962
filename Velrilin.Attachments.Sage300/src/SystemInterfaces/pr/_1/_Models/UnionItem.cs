using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [Union Item] table.
    /// </summary>
    public class UnionItem {

        /// <summary>
        /// Gets and sets the [UNION ID] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Union_ID { get; set; }

        /// <summary>
        /// Gets and sets the [UNION LOCAL] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Union_Local { get; set; }

        /// <summary>
        /// Gets and sets the [UNION CLASS] column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Union_Class { get; set; }

        /// <summary>
        /// Gets and sets the [ITEM SEQUENCE] column.
        /// </summary>
        public int Item_Sequence { get; set; }

        /// <summary>
        /// Gets and sets the [PAY ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Pay_ID { get; set; }

        /// <summary>
        /// Gets and sets the [DEDUCTION ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Deduction_ID { get; set; }

        /// <summary>
        /// Gets and sets the [FRINGE ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Fringe_ID { get; set; }

        /// <summary>
        /// Gets and sets the [CALC METHOD] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Calc_Method { get; set; }

        /// <summary>
        /// Gets and sets the [AMOUNT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets and sets the [FORMULA] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(25)]
        public string Formula { get; set; }

        /// <summary>
        /// Gets and sets the [FREQUENCY] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Frequency { get; set; }

        /// <summary>
        /// Gets and sets the [LIMIT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal Limit { get; set; }

        /// <summary>
        /// Gets and sets the [PERIOD] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period { get; set; }

        /// <summary>
        /// Gets and sets the [ACCOUNT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(25)]
        public string Account { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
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

        /// <summary>
        /// Gets and sets the [ROW ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(36)]
        public string Row_ID { get; set; }

        /// <summary>
        /// Gets and sets the [ROW VERSION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string Row_Version { get; set; }

    }
}
