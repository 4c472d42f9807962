/*
 * Defines one purchase-order line as read from and written to JSON, keyed by the strings in its
 * JsonProperty attributes and carried in PurchaseOrder.PurchaseOrderLineItems. It holds two Guid
 * keys, numeric identifiers, quantities and money values routed through DecimalConverter, and tax
 * flags stored as short strings. Its optional cost, inventory and account references are nullable
 * and dropped from output when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

public class PurchaseOrderLineItem
{
    [JsonProperty("_idnum")] public Guid Idnum { get; set; }

    /// <summary>
    /// _idref is a non-nullable Guid like _idnum, so a missing key leaves its default value and a
    /// JSON null makes deserialization fail.
    /// </summary>
    [JsonProperty("_idref")] public Guid Idref { get; set; }

    [JsonProperty("RecordId")] public long RecordId { get; set; }

    [JsonProperty("LineId")] public int LineId { get; set; }

    [JsonProperty("PartId", NullValueHandling = NullValueHandling.Ignore)]
    public long? PartId { get; set; }

    [JsonProperty("Description"), MaxLength(150)]
    public string Description { get; set; }

    [JsonProperty("Alpha_PartId"), MaxLength(60)]
    public string Alpha_PartId { get; set; }

    [JsonProperty("Unit"), MaxLength(20)] public string Unit { get; set; }

    /// <summary>
    /// Quantity, Price and Total are separate stored values: nothing in this class derives Total
    /// from the other two, so each keeps the value it was given.
    /// </summary>
    [JsonProperty("Quantity"), JsonConverter(typeof(DecimalConverter))]
    public decimal Quantity { get; set; }

    [JsonProperty("Price"), JsonConverter(typeof(DecimalConverter))]
    public decimal Price { get; set; }

    [JsonProperty("Total"), JsonConverter(typeof(DecimalConverter))]
    public decimal Total { get; set; }

    [JsonProperty("To_Date"), JsonConverter(typeof(DecimalConverter))]
    public decimal To_Date { get; set; }

    [JsonProperty("Current"), JsonConverter(typeof(DecimalConverter))]
    public decimal Current { get; set; }

    [JsonProperty("Canceled"), JsonConverter(typeof(DecimalConverter))]
    public decimal Canceled { get; set; }

    /// <summary>
    /// The tax-subject flags are strings limited to two characters by MaxLength rather than bools,
    /// so they round-trip as whatever text the source holds.
    /// </summary>
    [JsonProperty("Subject_to_GST"), MaxLength(2)]
    public string Subject_To_Gst { get; set; }

    [JsonProperty("Subject_to_PST"), MaxLength(2)]
    public string Subject_To_Pst { get; set; }

    [JsonProperty("Subject_to_HST"), MaxLength(2)]
    public string Subject_To_Hst { get; set; }

    /// <summary>
    /// Cost_Code is a nullable decimal matching the type of CostCode.Cost_CodeId, and Cost_Type
    /// below is a nullable int matching CostType.Cost_TypeId.
    /// </summary>
    [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
    public decimal? Cost_Code { get; set; }

    [JsonProperty("Cost_Type", NullValueHandling = NullValueHandling.Ignore)]
    public int? Cost_Type { get; set; }

    [JsonProperty("Inventory_Location", NullValueHandling = NullValueHandling.Ignore)]
    public int? Inventory_Location { get; set; }

    [JsonProperty("Account", NullValueHandling = NullValueHandling.Ignore)]
    public long? Account { get; set; }

    [JsonProperty("Subaccount", NullValueHandling = NullValueHandling.Ignore)]
    public long? Subaccount { get; set; }

    [JsonProperty("User_Defined"), MaxLength(40)]
    public string User_Defined { get; set; }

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
