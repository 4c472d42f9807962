/*
 * Holds one earning-code record as a flat set of properties that Newtonsoft.Json reads and writes
 * under the key names fixed in each JsonProperty attribute. There are no methods or shared state,
 * so serialization behavior comes entirely from the attributes. Fields marked with
 * NullValueHandling.Ignore are left out of the output when null. Plain int and decimal fields are
 * always written, and they stay zero when their key is missing from the input. MaxLength limits
 * are metadata only and take effect only where a DataAnnotations validator or schema tool reads
 * them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class EarningCode
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        [JsonProperty("EarnCode")]
        public int EarnCode { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Unlike Description, Method has no NullValueHandling setting, so under default serializer
        /// settings a null value is written as an explicit JSON null. MaxLength(1) allows at most
        /// one character, but nothing here checks which character it is.
        /// </summary>
        [JsonProperty("Method")]
        [MaxLength(1)]
        public string Method { get; set; }
        /// <summary>
        /// Factor goes through DecimalConverter rather than Newtonsoft's built-in decimal handling,
        /// as does StandardLimit below. Removing the attribute would change how these values are
        /// read and written.
        /// </summary>
        [JsonProperty("Factor")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Factor { get; set; }
        [JsonProperty("SubjToAddOns")]
        [MaxLength(1)]
        public string SubjToAddOns { get; set; }
        [JsonProperty("CertRpt")]
        [MaxLength(1)]
        public string CertRpt { get; set; }
        [JsonProperty("TrueEarns")]
        [MaxLength(1)]
        public string TrueEarns { get; set; }
        [JsonProperty("OTCalcs")]
        [MaxLength(1)]
        public string OTCalcs { get; set; }
        [JsonProperty("EarnType")]
        public int EarnType { get; set; }
        [JsonProperty("JCCostType")]
        public int JCCostType { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("StandardLimit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal StandardLimit { get; set; }
        /// <summary>
        /// The wire key "UniqueAttchID" differs in casing from the property name, so the attribute
        /// decides the JSON key. A null Guid is omitted on write.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("SubjToAutoEarns")]
        [MaxLength(1)]
        public string SubjToAutoEarns { get; set; }
        [JsonProperty("LimitType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string LimitType { get; set; }
        [JsonProperty("AutoAP")]
        [MaxLength(1)]
        public string AutoAP { get; set; }
        /// <summary>
        /// VendorGroup and Vendor are nullable, so an absent value stays null instead of becoming 0
        /// as it would for the non-nullable int fields.
        /// </summary>
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public int? Vendor { get; set; }
        [JsonProperty("TransByEmployee", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string TransByEmployee { get; set; }
        [JsonProperty("PayType", NullValueHandling = NullValueHandling.Ignore)]
        public int? PayType { get; set; }
        [JsonProperty("Frequency", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Frequency { get; set; }
        [JsonProperty("GLCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? GLCo { get; set; }
        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GLAcct { get; set; }
        [JsonProperty("IncldLiabDist")]
        [MaxLength(1)]
        public string IncldLiabDist { get; set; }
        [JsonProperty("IncldSalaryDist")]
        [MaxLength(1)]
        public string IncldSalaryDist { get; set; }
        /// <summary>
        /// KeyID is a non-nullable int, so input lacking this key leaves it at 0, and output always
        /// includes it.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }
        [JsonProperty("Routine", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Routine { get; set; }
        [JsonProperty("IncldRemoteTC")]
        [MaxLength(1)]
        public string IncldRemoteTC { get; set; }
        [JsonProperty("ATOCategory", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ATOCategory { get; set; }
        [JsonProperty("InsurableEarningsYN")]
        [MaxLength(1)]
        public string InsurableEarningsYN { get; set; }
        [JsonProperty("InsurableHoursYN")]
        [MaxLength(1)]
        public string InsurableHoursYN { get; set; }
        [JsonProperty("ROESeparationYN")]
        [MaxLength(1)]
        public string ROESeparationYN { get; set; }
        [JsonProperty("ROECategory", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string ROECategory { get; set; }
        [JsonProperty("OtherMonies", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string OtherMonies { get; set; }
        [JsonProperty("ROESpecialYN")]
        [MaxLength(1)]
        public string ROESpecialYN { get; set; }
        [JsonProperty("ROEType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string ROEType { get; set; }
        [JsonProperty("ROEPeriod", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ROEPeriod { get; set; }
        /// <summary>
        /// Like the other MaxLength(1) flag strings ending in YN, this holds at most one character.
        /// Which values are allowed is not enforced in this class.
        /// </summary>
        [JsonProperty("ACATrackHrsYN")]
        [MaxLength(1)]
        public string ACATrackHrsYN { get; set; }
    }
}
