/*
 * Defines a cost-code record that Newtonsoft.Json reads and writes using the exact key strings in
 * each JsonProperty attribute, so the C# property names can change but the attribute strings must
 * keep matching the data. Decimal amounts pass through DecimalConverter. Nullable members marked
 * NullValueHandling.Ignore are left out of written JSON when null and are not assigned when the
 * input holds null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

public class CostCode
{
    [JsonProperty("_idnum")] public Guid Idnum { get; set; }

    /// <summary>
    /// Cost_CodeId is a decimal rather than an integer, the same type as
    /// PurchaseOrderLineItem.Cost_Code, so values move between them without conversion.
    /// </summary>
    [JsonProperty("Cost_CodeId"), JsonConverter(typeof(DecimalConverter))]
    public decimal Cost_CodeId { get; set; }

    /// <summary>
    /// MaxLength only declares a limit for DataAnnotations validation, and the JSON serializer
    /// neither checks nor trims it.
    /// </summary>
    [JsonProperty("Description"), MaxLength(60)]
    public string Description { get; set; }

    [JsonProperty("Unit"), MaxLength(20)] public string Unit { get; set; }

    /// <summary>
    /// Division is a non-nullable long, so a JSON null here makes deserialization throw, while a
    /// missing key leaves it at 0.
    /// </summary>
    [JsonProperty("Division")] public long Division { get; set; }

    [JsonProperty("Comp_Code1", NullValueHandling = NullValueHandling.Ignore)]
    public int? Comp_Code1 { get; set; }

    [JsonProperty("Wage_Max"), JsonConverter(typeof(DecimalConverter))]
    public decimal Wage_Max { get; set; }

    [JsonProperty("Comp_Code2", NullValueHandling = NullValueHandling.Ignore)]
    public int? Comp_Code2 { get; set; }

    [JsonProperty("Department", NullValueHandling = NullValueHandling.Ignore)]
    public long? Department { get; set; }

    [JsonProperty("Notes")] public string Notes { get; set; }

    [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Insdte { get; set; }

    [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string Insusr { get; set; }

    [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Upddte { get; set; }

    [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string Updusr { get; set; }
}
