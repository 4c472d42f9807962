/*
 * Json.NET model for one client contact, mapping each property to a fixed JSON name and leaving
 * null values out of the output. The MaxLength limits are DataAnnotations metadata that Json.NET
 * does not check; they take effect only where a DataAnnotations validator is run over the object.
 */
using FluentValidation;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    public class ContactJson
    {
        /// <summary>
        /// A Guid is a value type, so NullValueHandling.Ignore never drops it on write: an unset id
        /// is written as Guid.Empty. A JSON null on read is skipped, leaving the property at that
        /// default.
        /// </summary>
        [JsonProperty("_idnum", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idnum { get; set; }
        [JsonProperty("_idref", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idref { get; set; }
        [JsonProperty("ClientId", NullValueHandling = NullValueHandling.Ignore)]
        public long ClientId { get; set; }
        /// <summary>
        /// LineId is nullable, so unlike ClientId it is left out of the JSON when it has no value.
        /// </summary>
        [JsonProperty("LineId", NullValueHandling = NullValueHandling.Ignore)]
        public int? LineId { get; set; }
        [JsonProperty("Contact_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Contact_Name { get; set; }
        [JsonProperty("Job_Title", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Job_Title { get; set; }
        [JsonProperty("PhoneId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string PhoneId { get; set; }
        [JsonProperty("Extension", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Extension { get; set; }
        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Email { get; set; }
        [JsonProperty("Cell_PhoneId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Cell_PhoneId { get; set; }
        [JsonProperty("FaxId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string FaxId { get; set; }
        [JsonProperty("OtherId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string OtherId { get; set; }
        [JsonProperty("Other_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Other_Description { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
    }
}
