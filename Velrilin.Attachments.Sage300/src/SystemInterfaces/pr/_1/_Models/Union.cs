using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [Union] table.
    /// </summary>
    public class Union {

        /// <summary>
        /// Gets and sets the [UNION ID] column.
        /// </summary>
        public string Union_ID { get; set; }

        /// <summary>
        /// Gets and sets the [UNION DESCRIPTION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Union_Description { get; set; }

        /// <summary>
        /// Gets and sets the [ADDRESS 1] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Address_1 { get; set; }

        /// <summary>
        /// Gets and sets the [ADDRESS 2] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Address_2 { get; set; }

        /// <summary>
        /// Gets and sets the [CITY] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string City { get; set; }

        /// <summary>
        /// Gets and sets the [STATE] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }

        /// <summary>
        /// Gets and sets the [ZIP CODE] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Zip_Code { get; set; }

        /// <summary>
        /// Gets and sets the [CONTACT NAME] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Contact_Name { get; set; }

        /// <summary>
        /// Gets and sets the [CONTACT PHONE NUMBER] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Contact_Phone_Number { get; set; }

        /// <summary>
        /// Gets and sets the [CONTACT FAX NUMBER] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Contact_FAX_Number { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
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
        public string Row_ID { get; set; }

        /// <summary>
        /// Gets and sets the [ROW VERSION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }

        /// <summary>
        /// Gets and sets the [UNION NOTES] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Union_Notes { get; set; }

    }
}
