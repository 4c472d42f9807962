/*
 * Defines the JSON shape of a firm record for Newtonsoft.Json, with each property bound to an
 * explicit key, so renaming a C# property leaves the wire format unchanged. Vendor and the
 * optional text fields are left out of output when null. VendorGroup, FirmNumber, SortName,
 * UpdateAP, KeyID and ExcludeYN are always written, and an unset string among them is written as
 * null under default settings. Newtonsoft.Json does not check MaxLength; the limits apply only
 * where DataAnnotations validation runs on the object.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
    public class Firm
    {
        /// <summary>
        /// VendorGroup and FirmNumber are non-nullable ints. A key missing from the JSON leaves 0,
        /// and an explicit JSON null makes deserialization throw.
        /// </summary>
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        [JsonProperty("FirmNumber")]
        public int FirmNumber { get; set; }

        [JsonProperty("FirmName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string FirmName { get; set; }

        /// <summary>
        /// A string code, not a reference to the FirmType class in this namespace; its
        /// ten-character limit matches FirmType.FirmTypeFirmType.
        /// </summary>
        [JsonProperty("FirmType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string FirmType { get; set; }

        /// <summary>
        /// Without NullValueHandling.Ignore, an unset SortName is written as "SortName": null. A
        /// 16-character value still deserializes and is rejected only when MaxLength is validated.
        /// </summary>
        [JsonProperty("SortName")]
        [MaxLength(15)]
        public string SortName { get; set; }

        /// <summary>
        /// Nullable, so a missing or null Vendor stays null instead of becoming 0, and the key is
        /// omitted on output.
        /// </summary>
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public int? Vendor { get; set; }

        [JsonProperty("ContactName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ContactName { get; set; }

        [JsonProperty("MailAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress { get; set; }

        [JsonProperty("MailCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MailCity { get; set; }

        /// <summary>
        /// Example: a five-character value loads from JSON unchanged but fails validation against
        /// MaxLength(4).
        /// </summary>
        [JsonProperty("MailState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string MailState { get; set; }

        [JsonProperty("MailZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string MailZip { get; set; }

        [JsonProperty("MailAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress2 { get; set; }

        [JsonProperty("ShipAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress { get; set; }

        [JsonProperty("ShipCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipCity { get; set; }

        [JsonProperty("ShipState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ShipState { get; set; }

        [JsonProperty("ShipZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string ShipZip { get; set; }

        [JsonProperty("ShipAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string ShipAddress2 { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fax { get; set; }

        [JsonProperty("EMail", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string EMail { get; set; }

        [JsonProperty("URL", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string URL { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// The JSON value must be a GUID-formatted string, or deserialization fails.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("UpdateAP")]
        [MaxLength(1)]
        public string UpdateAP { get; set; }

        /// <summary>
        /// KeyID is a long here, so values beyond the Int32 range are accepted. An unset KeyID is
        /// written as 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }

        [JsonProperty("MailCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string MailCountry { get; set; }

        [JsonProperty("ShipCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string ShipCountry { get; set; }

        /// <summary>
        /// ExcludeYN and UpdateAP hold one character and are written even when null.
        /// </summary>
        [JsonProperty("ExcludeYN")]
        [MaxLength(1)]
        public string ExcludeYN { get; set; }
    }

}
