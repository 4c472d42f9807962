/*
 * Carries the rental terms for one piece of equipment as a Newtonsoft.Json contract. It records
 * whether the equipment is rented, its rental and return dates, the rental company and phone, and
 * up to three rate amounts. Each rate pairs with a free-text unit in the matching Rate_per field.
 * Every property is omitted from output when null, and each rate amount goes through
 * DecimalConverter.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

public class EquipmentRental
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Equipment { get; set; }
    /// <summary>
    /// Rented is nullable, so an unknown state drops the key, while false is still written.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? Rented { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Rental_date { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Return_date { get; set; }
    [MaxLength(30)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Rental_company { get; set; }
    [MaxLength(15)]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Phone { get; set; }
    /// <summary>
    /// The first rate's key is spelled Rental_rate_1 with a lower-case r, unlike Rental_Rate_2 and
    /// Rental_Rate_3. Output uses each spelling exactly, while Json.NET's case-insensitive fallback
    /// still matches either casing on input.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Rental_rate_1 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Rate_per_1 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Rental_Rate_2 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Rate_per_2 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Rental_Rate_3 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Rate_per_3 { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Rates_quoted_on { get; set; }
}
