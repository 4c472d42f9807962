/*
 * Defines the JSON shape of a contact that carries the same VendorGroup and FirmNumber properties
 * as Firm, plus a ContactCode. Every property without NullValueHandling.Ignore, such as LastName,
 * PrefMethod and UseFaxServerName, is always serialized. The rest are dropped from output when
 * null. Length limits come from DataAnnotations and are not enforced while JSON is read or
 * written.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
    public class FirmContact
    {
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        [JsonProperty("FirmNumber")]
        public int FirmNumber { get; set; }

        /// <summary>
        /// ContactCode behaves like VendorGroup and FirmNumber: an absent key yields 0, and a JSON
        /// null throws during deserialization.
        /// </summary>
        [JsonProperty("ContactCode")]
        public int ContactCode { get; set; }

        [JsonProperty("SortName")]
        [MaxLength(15)]
        public string SortName { get; set; }

        /// <summary>
        /// LastName and FirstName have no NullValueHandling, so when null they are written as
        /// explicit nulls under default settings.
        /// </summary>
        [JsonProperty("LastName")]
        [MaxLength(30)]
        public string LastName { get; set; }

        [JsonProperty("FirstName")]
        [MaxLength(30)]
        public string FirstName { get; set; }

        /// <summary>
        /// Allows one character. A two-letter value passes JSON loading and fails only under
        /// MaxLength validation.
        /// </summary>
        [JsonProperty("MiddleInit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string MiddleInit { get; set; }

        [JsonProperty("Title", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Title { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty("PhoneExt", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string PhoneExt { get; set; }

        [JsonProperty("MobilePhone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string MobilePhone { get; set; }

        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fax { get; set; }

        [JsonProperty("EMail", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string EMail { get; set; }

        /// <summary>
        /// Unlike the optional contact fields around it, PrefMethod is limited to one character and
        /// is written even when null.
        /// </summary>
        [JsonProperty("PrefMethod")]
        [MaxLength(1)]
        public string PrefMethod { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("ExcludeYN")]
        [MaxLength(1)]
        public string ExcludeYN { get; set; }

        [JsonProperty("MailAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress { get; set; }

        [JsonProperty("MailCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string MailCity { get; set; }

        [JsonProperty("MailState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string MailState { get; set; }

        [JsonProperty("MailZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string MailZip { get; set; }

        [JsonProperty("MailAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string MailAddress2 { get; set; }

        [JsonProperty("AllowPortalAccess")]
        [MaxLength(1)]
        public string AllowPortalAccess { get; set; }

        [JsonProperty("PortalUserName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string PortalUserName { get; set; }

        /// <summary>
        /// Held and serialized as a plain string like the other fields, and omitted from output
        /// when null.
        /// </summary>
        [JsonProperty("PortalPassword", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string PortalPassword { get; set; }

        /// <summary>
        /// Nullable, so a missing role stays null instead of 0.
        /// </summary>
        [JsonProperty("PortalDefaultRole", NullValueHandling = NullValueHandling.Ignore)]
        public int? PortalDefaultRole { get; set; }

        /// <summary>
        /// KeyID is an int here, unlike the long KeyID on Firm. A JSON value above 2147483647
        /// therefore fails to deserialize.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }

        [JsonProperty("MailCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string MailCountry { get; set; }

        /// <summary>
        /// UseAddressOvr and UseFaxServerName are one-character fields that are always written, as
        /// null when unset.
        /// </summary>
        [JsonProperty("UseAddressOvr")]
        [MaxLength(1)]
        public string UseAddressOvr { get; set; }

        [JsonProperty("CourtesyTitle", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CourtesyTitle { get; set; }

        /// <summary>
        /// Allows up to 128 characters while Fax is capped at 20, so a value that fits here can
        /// exceed the Fax limit.
        /// </summary>
        [JsonProperty("FormattedFax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(128)]
        public string FormattedFax { get; set; }

        [JsonProperty("UseFaxServerName")]
        [MaxLength(1)]
        public string UseFaxServerName { get; set; }
    }
}
