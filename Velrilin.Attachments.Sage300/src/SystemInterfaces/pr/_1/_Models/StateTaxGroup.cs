using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [State Tax Group] table.
    /// </summary>
    public class StateTaxGroup {

        /// <summary>
        /// Gets and sets the [STATE] column.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets and sets the [DESCRIPTION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 1] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_1 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 2] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_2 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 3] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_3 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 4] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_4 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 5] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_5 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 6] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_6 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 7] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_7 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 8] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_8 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 9] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_9 { get; set; }

        /// <summary>
        /// Gets and sets the [TAX 10] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_10 { get; set; }

        /// <summary>
        /// Gets and sets the [STATE TAX GROUP NOTES] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string State_Tax_Group_Notes { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [ROW ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }

        /// <summary>
        /// Gets and sets the [ROW VERSION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }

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
