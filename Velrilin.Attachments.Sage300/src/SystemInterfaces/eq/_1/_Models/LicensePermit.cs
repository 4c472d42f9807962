/*
 * Describes one license or permit for a piece of equipment as a Newtonsoft.Json contract. Each
 * record carries an Equipment code and a License__Permit code, plus issuer, expiry, fee, notes,
 * file links, stamps, row identity and a nested __custom_fields object. Equipment and
 * License__Permit have no NullValueHandling setting, so they are written as explicit nulls when
 * unset. Every other property is omitted when null.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models
{
    public class LicensePermit : IEntityWithCustomFields
    {
        [MaxLength(10)] public string Equipment { get; set; }
        /// <summary>
        /// The double underscore is kept in the JSON key, so the key is exactly License__Permit.
        /// </summary>
        [MaxLength(20)] public string License__Permit { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)][MaxLength(15)] public string Issued_By { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public DateTime? Expiration_Date { get; set; }
        /// <summary>
        /// Fee has no DecimalConverter, unlike the money fields on the other equipment models, so
        /// Json.NET's default decimal reading and writing applies here.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public decimal? Fee { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)][MaxLength(20)] public string Operator_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public DateTime? Date_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public TimeSpan? Time_Stamp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)][MaxLength(36)] public string Row_ID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)][MaxLength(20)] public string Row_Version { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string Licensepermit_Notes { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string Licensepermit_File_Links { get; set; }
        /// <summary>
        /// Maps the nested __custom_fields object the same way as EquipmentDto.CustomFields; a null
        /// dictionary drops the key from output.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)] public IDictionary<string, object> CustomFields { get; set; }
    }
}
