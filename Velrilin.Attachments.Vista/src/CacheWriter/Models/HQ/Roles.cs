using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using PriviNia.Core.SchemaTools;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /* ROLES */
    /*
     {
  "$id": "3",
  "Entity": "Role",
  "Action": "update",
  "Contents": {
    "$id": "4",
    "Role": "B12                 ",
    "Description": "B12 Role",
    "Active": "Y",
    "Notes": null,
    "UniqueAttchID": "0D7597EA-C6E8-E711-817C-000D608637AE",
    "UsableInPC": "N",
    "UsableInPM": "N",
    "UsableInSM": "N",
    "Usable": "Y",
    "RoleLimits": [
      {
        "$id": "5",
        "Role": "B12                 ",
        "Type": "AP        ",
        "SubType": "          ",
        "Limit": 500000.000000,
        "Threshold": 0.000000,
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "0E7597EA-C6E8-E711-817C-000D608637AE",
        "KeyID": 596184
      },
      {
        "$id": "6",
        "Role": "B12                 ",
        "Type": "AR        ",
        "SubType": "          ",
        "Limit": 500000.000000,
        "Threshold": 0.000000,
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "10469D80-C7E8-E711-817C-000D608637AE",
        "KeyID": 596187
      },
      {
        "$id": "7",
        "Role": "B12                 ",
        "Type": "PO        ",
        "SubType": "          ",
        "Limit": 500000.000000,
        "Threshold": 0.010000,
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "2E4029FD-CCE8-E711-817C-000D608637AE",
        "KeyID": 596243
      },
      {
        "$id": "8",
        "Role": "B12                 ",
        "Type": "SA        ",
        "SubType": "          ",
        "Limit": 500000.000000,
        "Threshold": 0.000000,
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "2C4029FD-CCE8-E711-817C-000D608637AE",
        "KeyID": 596244
      }
    ],
    "RoleMembers": [
      {
        "$id": "9",
        "Role": "B12                 ",
        "UserName": "test           ",
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "11469D80-C7E8-E711-817C-000D608637AE",
        "KeyID": 596186
      },
      {
        "$id": "10",
        "Role": "B12                 ",
        "UserName": "usetest        ",
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "33A17EA5-CDE2-E811-8242-000D608637AE",
        "KeyID": 597129
      }
    ]
  }
}
 */
    public class Role
    {
        /// <summary>
        /// Role has a KeyID property but the sample role payload sends none, so KeyId is 0 there;
        /// child rows are not linked to the parent by it during deserialization.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// Role codes are padded to twenty characters in the sample, e.g. "B12                 ",
        /// exactly MaxLength(20).
        /// </summary>
        [JsonProperty("Role"), MaxLength(20)]
        public string RoleId { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string Description { get; set; }
        [JsonProperty("Active"), MaxLength(1)]
        public string Active { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        /// <summary>
        /// Single-character flags. The sample's "Usable" field has no property and is dropped.
        /// </summary>
        [JsonProperty("UsableInPC"), MaxLength(1)]
        public string UsableInPc { get; set; }
        [JsonProperty("UsableInPM"), MaxLength(1)]
        public string UsableInPm { get; set; }
        [JsonProperty("UsableInSM"), MaxLength(1)]
        public string UsableInSm { get; set; }
        /// <summary>
        /// Child collections; a JSON null is skipped, so the property stays null rather than empty,
        /// and callers must check for null.
        /// </summary>
        [JsonProperty("RoleLimits", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<RoleLimit> RoleLimits { get; set; }
        [JsonProperty("RoleMembers", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<RoleMember> RoleMembers { get; set; }
    }
    /*
    {
        "$id": "5",
        "Role": "B12                 ",
        "Type": "AP        ",
        "SubType": "          ",
        "Limit": 500000.000000,
        "Threshold": 0.000000,
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "0E7597EA-C6E8-E711-817C-000D608637AE",
        "KeyID": 596184
      },
*/
    public class RoleLimit
    {
        /// <summary>
        /// Repeats the parent's padded role code, e.g. "B12                 ".
        /// </summary>
        [JsonProperty("Role"), MaxLength(20)]
        public string Role { get; set; }
        /// <summary>
        /// Type and SubType arrive padded to ten characters; SubType in the sample is all spaces,
        /// not empty.
        /// </summary>
        [JsonProperty("Type"), MaxLength(10)]
        public string Type { get; set; }
        [JsonProperty("SubType"), MaxLength(10)]
        public string SubType { get; set; }
        /// <summary>
        /// Samples carry six-digit fractions, e.g. Limit 500000.000000 and Threshold 0.010000, read
        /// through DecimalConverter; both are non-nullable, so a JSON null here does not fit.
        /// </summary>
        [JsonProperty("Limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Limit { get; set; }
        [JsonProperty("Threshold")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Threshold { get; set; }
        [JsonProperty("Active"), MaxLength(1)]
        public string Active { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// JsonIgnore: never read from or written to JSON, so it stays 0 until code outside
        /// deserialization sets it from the parent Role.
        /// </summary>
        [JsonIgnore]
        public int RoleKeyId { get; set; }
    }
    /*
    {
        "$id": "9",
        "Role": "B12                 ",
        "UserName": "test           ",
        "Active": "Y",
        "Notes": null,
        "UniqueAttchID": "12824DA5-C5E8-E711-817C-000D608637AE",
        "KeyID": 596201
      },
*/
    public class RoleMember
    {
        [JsonProperty("Role"), MaxLength(20)]
        public string Role { get; set; }
        /// <summary>
        /// Sample names are space-padded, e.g. "test           ".
        /// </summary>
        [JsonProperty("UserName"), MaxLength(128)]
        public string UserName { get; set; }
        [JsonProperty("Active"), MaxLength(1)]
        public string Active { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// Same as RoleLimit.RoleKeyId: excluded from JSON and 0 after deserialization.
        /// </summary>
        [JsonIgnore]
        public int RoleKeyId { get; set; }
    }
}
