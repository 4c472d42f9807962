/*
 * Json.NET model for one piece of client equipment, with JSON names fixed by attributes and null
 * values omitted from the output. The dates are held as strings, so no parsing or formatting of
 * dates happens here. The MaxLength limits apply only where a DataAnnotations validator checks the
 * object, since Json.NET ignores them.
 */
using FluentValidation;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    public class EquipmentJson
    {
        /// <summary>
        /// The two Guids and the two long ids are value types, so they are always written, as
        /// Guid.Empty or 0 when unset. A JSON null for any of them on read is skipped, leaving that
        /// default.
        /// </summary>
        [JsonProperty("_idnum", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idnum { get; set; }
        [JsonProperty("_idref", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idref { get; set; }
        [JsonProperty("ClientId", NullValueHandling = NullValueHandling.Ignore)]
        public long ClientId { get; set; }
        /// <summary>
        /// The attribute keeps the JSON name EquipmentId even though the C# property is spelled
        /// EquipmentID.
        /// </summary>
        [JsonProperty("EquipmentId", NullValueHandling = NullValueHandling.Ignore)]
        public long EquipmentID { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Description { get; set; }
        [JsonProperty("Manufacturer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Manufacturer { get; set; }
        [JsonProperty("Manufacturers_PartId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Manufacturers_PartId { get; set; }
        [JsonProperty("SerialId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string SerialId { get; set; }
        /// <summary>
        /// Client_Location is a nullable long, so it is omitted from the JSON when it has no value,
        /// and a JSON null reads back as null rather than 0.
        /// </summary>
        [JsonProperty("Client_Location", NullValueHandling = NullValueHandling.Ignore)]
        public long? Client_Location { get; set; }
        [JsonProperty("Site_Location", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Site_Location { get; set; }
        /// <summary>
        /// The date fields are plain strings with no length limit, so any text passes through
        /// unchanged and unchecked.
        /// </summary>
        [JsonProperty("Installed_Date", NullValueHandling = NullValueHandling.Ignore)]
        public string Installed_Date { get; set; }
        [JsonProperty("In_Service_Date", NullValueHandling = NullValueHandling.Ignore)]
        public string In_Service_Date { get; set; }
        [JsonProperty("OEM_Warranty_Exp", NullValueHandling = NullValueHandling.Ignore)]
        public string OEM_Warranty_Exp { get; set; }
        [JsonProperty("Last_Service", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Service { get; set; }
        [JsonProperty("Service_Cycle", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Service_Cycle { get; set; }
        [JsonProperty("Next_Service_Due", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Service_Due { get; set; }
        [JsonProperty("User_Defined", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Defined { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
    }
}
