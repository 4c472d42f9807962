/*
 * Defines a subcontract record that Newtonsoft.Json maps by the key strings in its JsonProperty
 * attributes, covering vendor, job and phase links, schedule dates, bond and retention amounts,
 * and running totals. Decimals pass through DecimalConverter. Optional dates and references are
 * nullable with NullValueHandling.Ignore, so null ones are left out of written JSON and are not
 * assigned on read. The property names mix casing, such as GST and usrnme, but only the attribute
 * keys set the JSON shape.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

public class Subcontract
{
    [JsonProperty("_idnum")] public Guid Idnum { get; set; }

    [JsonProperty("RecordId")] public long RecordId { get; set; }

    [JsonProperty("SubcontractId"), MaxLength(30)]
    public string SubcontractId { get; set; }

    [JsonProperty("Cost_Division", NullValueHandling = NullValueHandling.Ignore)]
    public long? Cost_Division { get; set; }

    [JsonProperty("Vendor")] public long Vendor { get; set; }

    /// <summary>
    /// Job and Phase are non-nullable here, unlike on PurchaseOrder: a JSON null for either throws
    /// during deserialization, and a missing key leaves 0.
    /// </summary>
    [JsonProperty("Job")] public long Job { get; set; }

    [JsonProperty("Phase")] public long Phase { get; set; }

    [JsonProperty("Description"), MaxLength(60)]
    public string Description { get; set; }

    [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
    public int? Tax_District { get; set; }

    [JsonProperty("User_Def1"), MaxLength(60)]
    public string User_Def1 { get; set; }

    [JsonProperty("User_Def2"), MaxLength(60)]
    public string User_Def2 { get; set; }

    [JsonProperty("Status")] public int Status { get; set; }

    [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
    public int? Type { get; set; }

    /// <summary>
    /// Retention and both bond amounts are non-nullable decimals, so absent keys read as zero
    /// rather than as unknown.
    /// </summary>
    [JsonProperty("Retention"), JsonConverter(typeof(DecimalConverter))]
    public decimal Retention { get; set; }

    [JsonProperty("Bid_Bond"), JsonConverter(typeof(DecimalConverter))]
    public decimal Bid_Bond { get; set; }

    [JsonProperty("Perf_Bond"), JsonConverter(typeof(DecimalConverter))]
    public decimal Perf_Bond { get; set; }

    [JsonProperty("Approved", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Approved { get; set; }

    [JsonProperty("Subcontract_Date", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Subcontract_Date { get; set; }

    [JsonProperty("Scheduled_Start", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Scheduled_Start { get; set; }

    [JsonProperty("Scheduled_Finish", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Scheduled_Finish { get; set; }

    [JsonProperty("Actual_Start", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Actual_Start { get; set; }

    [JsonProperty("Subst_Complete", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Subst_Complete { get; set; }

    [JsonProperty("Actual_Finish", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Actual_Finish { get; set; }

    [JsonProperty("Hot_List")] public int Hot_List { get; set; }

    /// <summary>
    /// Hold_Pay, like Hot_List and Lock_Edit, is an int rather than a bool, so it round-trips the
    /// numeric value as given.
    /// </summary>
    [JsonProperty("Hold_Pay")] public int Hold_Pay { get; set; }

    [JsonProperty("Lock_Edit")] public int Lock_Edit { get; set; }

    [JsonProperty("Entered", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Entered { get; set; }

    /// <summary>
    /// usrnme has no NullValueHandling, unlike the insusr and updusr audit fields below, so a null
    /// value here follows the serializer's general null setting instead of always being omitted.
    /// </summary>
    [JsonProperty("usrnme"), MaxLength(256)]
    public string usrnme { get; set; }

    /// <summary>
    /// Original_Subcontract, Changes, New_Subcontract, Sales_Tax_Total, Invoiced and
    /// Remaining_Total are each stored as received: no property here computes one from another, so
    /// they hold whatever the source supplied.
    /// </summary>
    [JsonProperty("Original_Subcontract"), JsonConverter(typeof(DecimalConverter))]
    public decimal Original_Subcontract { get; set; }

    [JsonProperty("Changes"), JsonConverter(typeof(DecimalConverter))]
    public decimal Changes { get; set; }

    [JsonProperty("New_Subcontract"), JsonConverter(typeof(DecimalConverter))]
    public decimal New_Subcontract { get; set; }

    [JsonProperty("Sales_Tax_Total"), JsonConverter(typeof(DecimalConverter))]
    public decimal Sales_Tax_Total { get; set; }

    [JsonProperty("Invoiced"), JsonConverter(typeof(DecimalConverter))]
    public decimal Invoiced { get; set; }

    [JsonProperty("Remaining_Total"), JsonConverter(typeof(DecimalConverter))]
    public decimal Remaining_Total { get; set; }

    [JsonProperty("Notes")] public string Notes { get; set; }

    [JsonProperty("GST"), JsonConverter(typeof(DecimalConverter))]
    public decimal GST { get; set; }

    [JsonProperty("PST"), JsonConverter(typeof(DecimalConverter))]
    public decimal PST { get; set; }

    [JsonProperty("HST"), JsonConverter(typeof(DecimalConverter))]
    public decimal HST { get; set; }

    [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? insdte { get; set; }

    [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string insusr { get; set; }

    [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? upddte { get; set; }

    [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string updusr { get; set; }
}
