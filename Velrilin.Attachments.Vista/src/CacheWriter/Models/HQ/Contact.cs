/*
 * Json.NET model for a contact record: three integer keys followed by name, phone, e-mail and
 * postal address strings, each bounded by MaxLength. The integer keys HqContactId, ContactGroup
 * and ContactSeq are non-nullable and have no NullValueHandling, so they are always serialized, as
 * 0 when unset. Every string and UniqueAttchId is left out of the output when null.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class Contact {
        /// <summary>
        /// The JSON key is HQContactID, while the property uses Id casing, so only the attribute
        /// string ties the property to the payload.
        /// </summary>
        [JsonProperty("HQContactID")]
        public int HqContactId { get; set; }

        /// <summary>
        /// ContactGroup is a required int here, unlike the nullable ContactGroup on
        /// CompanyParameters, so a JSON null for it fails deserialization.
        /// </summary>
        [JsonProperty("ContactGroup")]
        public int ContactGroup { get; set; }

        [JsonProperty("ContactSeq")]
        public int ContactSeq { get; set; }

        [JsonProperty("FirstName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string FirstName { get; set; }

        /// <summary>
        /// MiddleInitial allows one character.
        /// </summary>
        [JsonProperty("MiddleInitial", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string MiddleInitial { get; set; }

        [JsonProperty("LastName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string LastName { get; set; }

        [JsonProperty("CourtesyTitle", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CourtesyTitle { get; set; }

        [JsonProperty("Title", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Title { get; set; }

        [JsonProperty("Organization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Organization { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        /// <summary>
        /// The phone extension is kept as text of up to 5 characters, so values such as leading
        /// zeros stay exactly as given.
        /// </summary>
        [JsonProperty("PhoneExtension", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string PhoneExtension { get; set; }

        [JsonProperty("Cell", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Cell { get; set; }

        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fax { get; set; }

        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Email { get; set; }

        [JsonProperty("Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Address { get; set; }

        [JsonProperty("AddressAdditional", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string AddressAdditional { get; set; }

        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string City { get; set; }

        /// <summary>
        /// State allows 4 characters and Country 2, the same limits used on CompanyParameters and
        /// ReciprocalState.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Country { get; set; }

        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Zip { get; set; }

        /// <summary>
        /// Notes has no MaxLength, so its length is not bounded by any attribute.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
    }
}
