/*
 * Describes one equipment record as a flat Newtonsoft.Json contract. Each property name is used
 * unchanged as its JSON key, underscores included. Every property is nullable and marked
 * NullValueHandling.Ignore. Serializing a partly filled instance therefore writes only the keys
 * that hold a value, and a JSON null on input leaves the property at null. The three decimal
 * properties go through DecimalConverter, while dates and times use Json.NET's default DateTime
 * and TimeSpan handling. A nested __custom_fields object is mapped onto CustomFields.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models
{
    public class EquipmentDto : IEntityWithCustomFields
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Serial_Number { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Make { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Model { get; set; }
        /// <summary>
        /// Year_Built is held as text, like Length, Width, Height and Wheelbase below, so no
        /// numeric parsing happens here; a JSON number such as 2015 is read into the string "2015".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Year_Built { get; set; }
        /// <summary>
        /// Weight and Tare_Weight are separate nullable decimals with no relation enforced between
        /// them; a zero value is still written, since only null is dropped.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Weight { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tare_Weight { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Length { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Width { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Height { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Wheelbase { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment_Type { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Code_1 { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Code_2 { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Code_3 { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Job { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Employee { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Current_Location { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Location_Update_Date { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Attached_to { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Status_Date { get; set; }
        /// <summary>
        /// Status_Time keeps the time of day apart from Status_Date; Json.NET reads it from a
        /// string such as "14:30:00", which gives 14 hours 30 minutes.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Status_Time { get; set; }
        /// <summary>
        /// Odometer and reading values (MeterOdometer, Total_Reading, Initial_Reading) are strings,
        /// so no arithmetic or ordering between them is applied in this class.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MeterOdometer { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Current_Reading_Date { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Total_Reading { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Initial_Reading { get; set; }
        /// <summary>
        /// The JSON key is exactly Configuration_Informat, so any payload must use that spelling
        /// for the value to land here on output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Configuration_Informat { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Maintenance_Date { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Maintenance_Activity { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GL_Prefix { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Revenue_Code { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cost_Code { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fixed_Asset_ID { get; set; }
        /// <summary>
        /// Component has three states: null drops the key, while false is written just like true.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Component { get; set; }
        /// <summary>
        /// Fuel_Consumption_Factor is the third decimal routed through DecimalConverter, alongside
        /// Weight and Tare_Weight.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Fuel_Consumption_Factor { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        /// <summary>
        /// Date_Stamp and Time_Stamp split one stamp into a date part and a time-of-day part;
        /// consumers must combine the two themselves.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
        /// <summary>
        /// Row_ID and Row_Version are passed through as plain text and never parsed or compared
        /// here.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment_Notes { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Equipment_File_Links { get; set; }
        /// <summary>
        /// Json.NET fills this dictionary from the nested __custom_fields object, with no converter
        /// attached. Nested objects and arrays come back as JObject or JArray, and numbers come
        /// back as long or double rather than decimal. A null dictionary leaves the key out
        /// entirely.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> CustomFields { get; set; }
    }
}
