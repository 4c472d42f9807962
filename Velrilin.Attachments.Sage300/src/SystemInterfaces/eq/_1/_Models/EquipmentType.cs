/*
 * Describes one equipment type code as a Newtonsoft.Json contract, holding its description, notes,
 * file links, operator, date and time stamps, and row identity. Every property is omitted from
 * output when null. The MaxLength attributes bound each string only where DataAnnotations
 * validation is run.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

public class EquipmentType
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Equipment_Type { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(45)]
    public string Description { get; set; }
    /// <summary>
    /// Links and notes allow up to 16000 characters, far more than the other strings, so they are
    /// the fields most likely to carry long text.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(16000)]
    public string Equipment_Type_File_Links { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(16000)]
    public string Equipment_Type_Notes { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Operator_Stamp { get; set; }
    /// <summary>
    /// The stamp is split across Date_Stamp and Time_Stamp, so readers must combine a date with a
    /// time of day to get one moment.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Date_Stamp { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public TimeSpan? Time_Stamp { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(36)]
    public string Row_ID { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Row_Version { get; set; }
}
