/*
 * Holds ownership, appraisal, sale and financing details for one piece of equipment as a
 * Newtonsoft.Json contract whose property names are the JSON keys. Every price, appraisal and
 * finance figure is a nullable decimal passed through DecimalConverter. Every property except
 * Equipment is dropped from output when null. The MaxLength attributes record string limits for
 * DataAnnotations validation and have no effect on how Json.NET writes the values.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

public class EquipmentOwnership
{
    /// <summary>
    /// Equipment has no NullValueHandling setting, so a null value is written as an explicit JSON
    /// null rather than omitted. MaxLength(10) matches the limit on EquipmentRental.Equipment and
    /// LicensePermit.Equipment.
    /// </summary>
    [MaxLength(10)]
    public string Equipment { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Date_acquired { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Price { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Purchased_from { get; set; }
    /// <summary>
    /// Phone carries no MaxLength here, unlike EquipmentRental.Phone, which is limited to 15
    /// characters.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Phone { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Appraisal_1 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Appraisal_2 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Date { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Appraised_by { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Date_sold { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Selling_price { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Sold_to { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Finance_company { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Amount_financed { get; set; }
    /// <summary>
    /// Nothing is computed in this class: Payment is stored as given and never derived from
    /// Amount_financed, Rate or Term, and Rate is kept in whatever scale the source uses.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Rate { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Term { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Payment { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Pay_off_date { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Buyout_price { get; set; }
}
