/*
 * Json.NET model for one client service location, holding address, phone, contact and tax details
 * under fixed JSON names, with null values omitted from the output. The MaxLength limits are
 * DataAnnotations metadata that Json.NET does not enforce; they matter only where a validator
 * checks the object.
 */
using FluentValidation;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    public class LocationJson
    {
        /// <summary>
        /// The Guids and long ids are value types, so they are always written, as Guid.Empty or 0
        /// when unset, and a JSON null on read leaves that default in place.
        /// </summary>
        [JsonProperty("_idnum", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idnum { get; set; }
        [JsonProperty("_idref", NullValueHandling = NullValueHandling.Ignore)]
        public Guid _idref { get; set; }
        [JsonProperty("ClientId", NullValueHandling = NullValueHandling.Ignore)]
        public long ClientId { get; set; }
        /// <summary>
        /// The attribute keeps the JSON name LocationId although the C# property is spelled
        /// LocationID.
        /// </summary>
        [JsonProperty("LocationId", NullValueHandling = NullValueHandling.Ignore)]
        public long LocationID { get; set; }
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Name { get; set; }
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Address_1 { get; set; }
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Address_2 { get; set; }
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string City { get; set; }
        /// <summary>
        /// State allows at most four characters, the tightest limit in this model.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }
        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Zip { get; set; }
        [JsonProperty("PhoneId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string PhoneId { get; set; }
        [JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Contact { get; set; }
        /// <summary>
        /// Area and Tax_District are nullable ints, so each is dropped from the JSON when unset,
        /// and a JSON null reads back as null rather than 0.
        /// </summary>
        [JsonProperty("Area", NullValueHandling = NullValueHandling.Ignore)]
        public int? Area { get; set; }
        [JsonProperty("Map_Locate", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Map_Locate { get; set; }
        [JsonProperty("Cross_Street", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Cross_Street { get; set; }
        [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tax_District { get; set; }
        [JsonProperty("User_Defined", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Defined { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
    }
}
