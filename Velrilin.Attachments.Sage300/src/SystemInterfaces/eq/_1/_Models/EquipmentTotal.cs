/*
 * Holds cost and revenue totals for one piece of equipment as a Newtonsoft.Json contract. It
 * covers week-, month-, year- and life-to-date periods, plus next-period figures for week, month
 * and year. Every amount is a nullable decimal passed through DecimalConverter and left out of
 * output when null. Costs and revenues each carry their own last-update date, and each revenue
 * figure sits beside a units figure for the same period. The class only stores these values and
 * never sums or cross-checks them.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

public class EquipmentTotal
{
    /// <summary>
    /// Unlike EquipmentOwnership.Equipment, this key is omitted from output when null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Equipment { get; set; }
    /// <summary>
    /// Each period total is stored independently, so nothing here keeps Week_To_Date_Cost at or
    /// below Month_To_Date_Cost, or Month_To_Date_Cost at or below Year_To_Date_Cost.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Week_To_Date_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Week_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Month_To_Date_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Month_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Year_To_Date_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Year_Cost { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Life_To_Date_Cost { get; set; }
    /// <summary>
    /// Last_Cost_Update_Date covers the cost fields above only; revenue has its own
    /// Last_Revenue_Update_Date, so the two dates may differ.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Last_Cost_Update_Date { get; set; }
    /// <summary>
    /// This key uses lower-case "to" (Week_to_Date_Rev_Units) while its paired Week_To_Date_Revenue
    /// does not, and output keeps each spelling exactly.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Week_to_Date_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Week_To_Date_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Week_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Week_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Month_To_Date_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Month_To_Date_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Month_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Month_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Year_To_Date_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Year_To_Date_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Year_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Next_Year_Revenue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Life_To_Date_Rev_Units { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Life_To_Date_Revenue { get; set; }
    /// <summary>
    /// Last_Revenue_Update_Date applies to the revenue and units fields only, independent of
    /// Last_Cost_Update_Date.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Last_Revenue_Update_Date { get; set; }
}
