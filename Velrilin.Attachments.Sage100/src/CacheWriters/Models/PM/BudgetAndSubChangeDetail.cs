/*
 * Holds one budget or subcontract line of a change order as a Json.NET data object, with each
 * property bound to a fixed JSON key through JsonProperty. The class has no logic, so values pass
 * through as set. Json.NET does not enforce the MaxLength attributes; they only take effect where
 * a DataAnnotations validator checks the object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM
{
    public class BudgetAndSubChangeDetail
    {
        /// <summary>
        /// Guid and other value-type fields have no NullValueHandling, so they are always written,
        /// and a key missing on input leaves the property at its default value.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        [JsonProperty("_idref")]
        public Guid Idref { get; set; }

        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        [JsonProperty("LineId")]
        public int LineId { get; set; }

        [JsonProperty("Description")]
        [MaxLength(100)]
        public string Description { get; set; }

        /// <summary>
        /// Each amount is read and written through DecimalConverter rather than Json.NET's built-in
        /// decimal handling, so a change to that converter affects every amount here.
        /// </summary>
        [JsonProperty("Budget_Hours")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Budget_Hours { get; set; }

        [JsonProperty("Budget_Units")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Budget_Units { get; set; }

        [JsonProperty("Budget_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Budget_Amount { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore leaves the key out of the output when the value is null, and a
        /// JSON null on input is skipped, so the property stays null.
        /// </summary>
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public long? Vendor { get; set; }

        [JsonProperty("Subcontract", NullValueHandling = NullValueHandling.Ignore)]
        public long? Subcontract { get; set; }

        [JsonProperty("Subcontract_Line", NullValueHandling = NullValueHandling.Ignore)]
        public int? Subcontract_Line { get; set; }

        [JsonProperty("ChangeId")]
        [MaxLength(16)]
        public string ChangeId { get; set; }

        [JsonProperty("Status")]
        public int Status { get; set; }

        [JsonProperty("Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Cost_Code is a nullable decimal that still uses DecimalConverter, so that converter
        /// receives decimal? values as well as plain decimals.
        /// </summary>
        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_Code { get; set; }

        [JsonProperty("Cost_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Cost_Type { get; set; }

        /// <summary>
        /// Strings without NullValueHandling.Ignore, such as this one, are written as JSON null
        /// when unset instead of being left out.
        /// </summary>
        [JsonProperty("User_Defined")]
        [MaxLength(40)]
        public string User_Defined { get; set; }

        [JsonProperty("Change_Order_Notes")]
        public string Change_Order_Notes { get; set; }

        [JsonProperty("Subcontract_Line_Reference_Id", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(64)]
        public string Subcontract_Line_Reference_Id { get; set; }

        /// <summary>
        /// The four audit fields use short lowercase keys and are dropped from the output when
        /// null.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Updusr { get; set; }
    }
}
