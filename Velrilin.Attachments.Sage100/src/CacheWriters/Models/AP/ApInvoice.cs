/*
 * Defines one invoice record as JSON: each property is bound to a fixed JSON key through
 * JsonProperty, so a C# property can be renamed without changing the key. Money amounts go through
 * DecimalConverter. Optional ids, dates and the tax code are nullable and are left out of written
 * JSON when null. String widths are recorded with MaxLength, and the record carries its own line
 * items as a nested collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
                
namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AP
{
    /// <summary>
    /// A plain data holder with no logic. Json.NET fills it through the public setters, so a key
    /// missing from the JSON leaves a value-type property at its default, for example 0 for
    /// RecordId.
    /// </summary>
    public class ApInvoice
    {
        /// <summary>
        /// _idnum is a non-nullable Guid, so a record read without this key holds Guid.Empty rather
        /// than null.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid _idnum { get; set; }

        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        /// <summary>
        /// MaxLength is only metadata and Json.NET does not check it, so a longer value still
        /// deserializes. The limit applies only where a DataAnnotations validator or an entity
        /// mapping reads the attribute.
        /// </summary>
        [JsonProperty("InvoiceId")]
        [MaxLength(30)]
        public string InvoiceId { get; set; }

        [JsonProperty("OrderId")]
        [MaxLength(30)]
        public string OrderId { get; set; }

        [JsonProperty("SubcontractId")]
        [MaxLength(30)]
        public string SubcontractId { get; set; }

        /// <summary>
        /// Vendor is a plain long, unlike Job and Phase, so a JSON null here cannot be stored and
        /// Json.NET raises a conversion error instead of leaving it empty.
        /// </summary>
        [JsonProperty("Vendor")]
        public long Vendor { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a null Job is left out of written JSON entirely rather
        /// than written as null. Phase, the nullable dates and Tax_Code behave the same way.
        /// </summary>
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        public long? Job { get; set; }

        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
        public long? Phase { get; set; }

        [JsonProperty("Description")]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Invoice_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Invoice_Date { get; set; }

        [JsonProperty("Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Due_Date { get; set; }

        [JsonProperty("ReferenceId")]
        [MaxLength(30)]
        public string ReferenceId { get; set; }

        [JsonProperty("Discount_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Discount_Date { get; set; }

        [JsonProperty("Type")]
        public int Type { get; set; }

        [JsonProperty("Status")]
        public int Status { get; set; }

        /// <summary>
        /// The JSON key starts with a digit, which a C# identifier cannot, so the property is
        /// called Second_Payee while the attribute keeps the key 2nd_Payee.
        /// </summary>
        [JsonProperty("2nd_Payee")]
        [MaxLength(60)]
        public string Second_Payee { get; set; }

        [JsonProperty("User_Def1")]
        [MaxLength(60)]
        public string User_Def1 { get; set; }

        [JsonProperty("User_Def2")]
        [MaxLength(60)]
        public string User_Def2 { get; set; }

        /// <summary>
        /// Every decimal amount in this class is routed through DecimalConverter, so that
        /// converter, not Json.NET's default decimal handling, decides how amounts are read and
        /// written.
        /// </summary>
        [JsonProperty("Discount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Discount { get; set; }

        [JsonProperty("Retention")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Retention { get; set; }

        [JsonProperty("Set_to_Pay")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Set_to_Pay { get; set; }

        [JsonProperty("Paid")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Paid { get; set; }

        /// <summary>
        /// The key contains a slash, which is why the property name differs. Renaming Disc_Credit
        /// is harmless, but editing the attribute string changes the JSON key that must match.
        /// </summary>
        [JsonProperty("Disc/Credit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Disc_Credit { get; set; }

        [JsonProperty("Invoice_Total")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoice_Total { get; set; }

        [JsonProperty("Variance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Variance { get; set; }

        [JsonProperty("Freight")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Freight { get; set; }

        [JsonProperty("Total_Paid")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total_Paid { get; set; }

        [JsonProperty("Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Balance { get; set; }

        [JsonProperty("Net_Due")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Net_Due { get; set; }

        [JsonProperty("Period")]
        public int Period { get; set; }

        [JsonProperty("Entered", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Entered { get; set; }

        [JsonProperty("LinkId")]
        public long LinkId { get; set; }

        [JsonProperty("User")]
        [MaxLength(256)]
        public string User { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("Hot_List")]
        public int Hot_List { get; set; }

        [JsonProperty("ShippingId")]
        [MaxLength(30)]
        public string ShippingId { get; set; }

        [JsonProperty("Work_Comp")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Work_Comp { get; set; }

        /// <summary>
        /// The escaped quotes make the key 'Use_Tax'_Rate, with literal single quotes around
        /// Use_Tax, so the JSON must use exactly that key for this value to be read.
        /// </summary>
        [JsonProperty("\'Use_Tax\'_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Use_Tax_Rate { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// The hyphen and the trailing period are both part of the key Edit-Void_Ref. and must be
        /// matched exactly.
        /// </summary>
        [JsonProperty("Edit-Void_Ref.")]
        public long Edit_Void_Ref { get; set; }

        [JsonProperty("Total")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total { get; set; }

        [JsonProperty("Holdback")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Holdback { get; set; }

        [JsonProperty("HB_Billed")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HB_Billed { get; set; }

        [JsonProperty("HB_Remain")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HB_Remain { get; set; }

        [JsonProperty("PST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal PST { get; set; }

        [JsonProperty("QST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal QST { get; set; }

        [JsonProperty("GST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal GST { get; set; }

        [JsonProperty("HST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal HST { get; set; }

        [JsonProperty("Invoice_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoice_Amount { get; set; }

        /// <summary>
        /// As with Disc/Credit, the slash in the key GST/HST is dropped only from the property
        /// name.
        /// </summary>
        [JsonProperty("GST/HST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal GST_HST { get; set; }

        [JsonProperty("Posting_Year")]
        public int Posting_Year { get; set; }

        [JsonProperty("Tax_Code", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tax_Code { get; set; }

        [JsonProperty("RITC")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal RITC { get; set; }

        /// <summary>
        /// The four audit fields insdte, insusr, upddte and updusr are all nullable with Ignore, so
        /// a record that has never been stamped writes none of them.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string updusr { get; set; }


        /// <summary>
        /// This property has no JsonProperty, so its key is the property name itself unless the
        /// serializer settings apply a naming strategy. When reading, Json.NET fills this
        /// IEnumerable with a List of line items. Because no null handling is set here, a null
        /// collection is written as null rather than omitted.
        /// </summary>
        public IEnumerable<ApInvoiceLineItem> ApInvoiceLineItems { get; set; }

    }
}
