/*
 * Defines a purchase-order record that Newtonsoft.Json maps to and from JSON by the key strings in
 * its JsonProperty attributes, with its line items nested as an array under one key. Money fields
 * go through DecimalConverter. Optional references and dates are nullable and marked
 * NullValueHandling.Ignore, so a null is neither written nor assigned on read. String limits are
 * declared with MaxLength. Flags and codes such as Source, Status, Hot_List and Lock_Edit are
 * plain ints, so the input must supply them as numbers or leave them out.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

public class PurchaseOrder
{
    [JsonProperty("_idnum")] public Guid Idnum { get; set; }

    /// <summary>
    /// RecordId is a non-nullable long, so an absent key yields 0 and a JSON null makes
    /// deserialization fail; Job, Phase and Equipment below are nullable instead.
    /// </summary>
    [JsonProperty("RecordId")] public long RecordId { get; set; }

    [JsonProperty("OrderId"), MaxLength(30)]
    public string OrderId { get; set; }

    [JsonProperty("Order_Date", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Order_Date { get; set; }

    [JsonProperty("Vendor")] public long Vendor { get; set; }

    [JsonProperty("Attention"), MaxLength(60)]
    public string Attention { get; set; }

    /// <summary>
    /// The JSON key is spelled Ordered_by while the property is Ordered_By; output uses the key's
    /// spelling, and on read Newtonsoft's case-insensitive fallback matching also accepts
    /// Ordered_By.
    /// </summary>
    [JsonProperty("Ordered_by", NullValueHandling = NullValueHandling.Ignore)]
    public long? Ordered_By { get; set; }

    [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
    public long? Job { get; set; }

    [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
    public long? Phase { get; set; }

    [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
    public long? Equipment { get; set; }

    [JsonProperty("Description"), MaxLength(50)]
    public string Description { get; set; }

    [JsonProperty("Document_Id"), MaxLength(30)]
    public string Document_Id { get; set; }

    [JsonProperty("Source")] public int Source { get; set; }

    [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
    public int? Tax_District { get; set; }

    [JsonProperty("Approved", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Approved { get; set; }

    [JsonProperty("Scheduled", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Scheduled { get; set; }

    [JsonProperty("DeliveryDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? DeliveryDate { get; set; }

    [JsonProperty("Via"), MaxLength(40)] public string Via { get; set; }

    [JsonProperty("Terms"), MaxLength(20)] public string Terms { get; set; }

    [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
    public int? Type { get; set; }

    [JsonProperty("Status")] public int Status { get; set; }

    [JsonProperty("Address_1"), MaxLength(60)]
    public string Address_1 { get; set; }

    [JsonProperty("Address_2"), MaxLength(60)]
    public string Address_2 { get; set; }

    [JsonProperty("City"), MaxLength(50)] public string City { get; set; }

    /// <summary>
    /// MaxLength(4) is only metadata for DataAnnotations validation, and the serializer reads and
    /// writes longer values unchanged.
    /// </summary>
    [JsonProperty("State"), MaxLength(4)] public string State { get; set; }

    [JsonProperty("Zip"), MaxLength(20)] public string Zip { get; set; }

    [JsonProperty("User_Def1"), MaxLength(60)]
    public string User_Def1 { get; set; }

    [JsonProperty("User_Def2"), MaxLength(60)]
    public string User_Def2 { get; set; }

    [JsonProperty("Received"), JsonConverter(typeof(DecimalConverter))]
    public decimal Received { get; set; }

    [JsonProperty("Current"), JsonConverter(typeof(DecimalConverter))]
    public decimal Current { get; set; }

    [JsonProperty("Canceled"), JsonConverter(typeof(DecimalConverter))]
    public decimal Canceled { get; set; }

    [JsonProperty("Subtotal"), JsonConverter(typeof(DecimalConverter))]
    public decimal Subtotal { get; set; }

    [JsonProperty("Sales_Tax"), JsonConverter(typeof(DecimalConverter))]
    public decimal Sales_Tax { get; set; }

    /// <summary>
    /// Pchttl keeps its own key name pchttl and, like the other decimal totals here, is
    /// non-nullable, so a missing key reads as zero instead of failing.
    /// </summary>
    [JsonProperty("pchttl"), JsonConverter(typeof(DecimalConverter))]
    public decimal Pchttl { get; set; }

    [JsonProperty("Balance"), JsonConverter(typeof(DecimalConverter))]
    public decimal Balance { get; set; }

    [JsonProperty("Entered", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Entered { get; set; }

    [JsonProperty("usrnme"), MaxLength(256)]
    public string Usrnme { get; set; }

    [JsonProperty("Hot_List")] public int Hot_List { get; set; }

    [JsonProperty("Lock_Edit")] public int Lock_Edit { get; set; }

    [JsonProperty("Notes")] public string Notes { get; set; }

    /// <summary>
    /// Task is the only nullable decimal on this class; a null Task is skipped on write before
    /// DecimalConverter is reached, so the converter only sees values that are present.
    /// </summary>
    [JsonProperty("Task", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
    public decimal? Task { get; set; }

    [JsonProperty("Issued_Date", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Issued_Date { get; set; }

    [JsonProperty("Issued_BatchId")] public long Issued_BatchId { get; set; }

    [JsonProperty("GST"), JsonConverter(typeof(DecimalConverter))]
    public decimal Gst { get; set; }

    [JsonProperty("PST"), JsonConverter(typeof(DecimalConverter))]
    public decimal Pst { get; set; }

    [JsonProperty("HST"), JsonConverter(typeof(DecimalConverter))]
    public decimal Hst { get; set; }

    [JsonProperty("Expected_Cost"), JsonConverter(typeof(DecimalConverter))]
    public decimal Expected_Cost { get; set; }

    [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Insdte { get; set; }

    [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string Insusr { get; set; }

    [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? Upddte { get; set; }

    [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore), MaxLength(256)]
    public string Updusr { get; set; }

    /// <summary>
    /// The JSON key is singular while the property is an array; if the key is absent or null the
    /// property stays null, so any code that walks the line items must check for null first.
    /// </summary>
    [JsonProperty("PurchaseOrderLineItem", NullValueHandling = NullValueHandling.Ignore)]
    public PurchaseOrderLineItem[] PurchaseOrderLineItems { get; set; }
}
