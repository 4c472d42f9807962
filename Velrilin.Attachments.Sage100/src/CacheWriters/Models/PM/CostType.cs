/*
 * Defines a cost-type record mapped to JSON keys by its JsonProperty attributes. Unlike the
 * sibling models, its C# property names keep the lowercase and underscore spelling of the keys.
 * The four audit fields are left out of written JSON when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

public class CostType
{
    [JsonProperty("_idnum")] public Guid _idnum { get; set; }

    [JsonProperty("Cost_TypeId")] public int Cost_TypeId { get; set; }

    [JsonProperty("Type_Name"), MaxLength(30)]
    public string Type_Name { get; set; }

    [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? insdte { get; set; }

    [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string insusr { get; set; }

    [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? upddte { get; set; }

    [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string updusr { get; set; }
}
