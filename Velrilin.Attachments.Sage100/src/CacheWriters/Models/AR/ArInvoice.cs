/*
 * Maps one receivable invoice record between JSON and .NET, with each property bound to a fixed
 * JSON key by JsonProperty so the C# name can differ from the key on the wire. Every decimal
 * property is read and written through DecimalConverter. The nullable dates, Tax_District, the
 * insusr/updusr strings and the line-item array carry NullValueHandling.Ignore, so a null is left
 * out when writing and skipped when reading. Non-nullable numbers get no such handling: a missing
 * key leaves them at their default, and a JSON null for one of them makes Json.NET throw. The
 * invoice can carry its own InvoiceLineItem array, so one object holds the header and its lines
 * together.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AR
{
    public class ArInvoice
    {
        /// <summary>
        /// As a non-nullable Guid, Idnum keeps its default value when "_idnum" is absent, and a
        /// JSON null here fails deserialization instead of being skipped.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        /// <summary>
        /// MaxLength is read only by DataAnnotations validation, and Json.NET ignores it, so a
        /// longer InvoiceId still deserializes unchanged unless something validates the object.
        /// </summary>
        [JsonProperty("InvoiceId")]
        [MaxLength(30)]
        public string InvoiceId { get; set; }

        /// <summary>
        /// With Ignore, an invoice whose Invoice_Date is null serializes with no "Invoice_Date" key
        /// at all, while a non-nullable field such as Job = 0 is still written.
        /// </summary>
        [JsonProperty("Invoice_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Invoice_Date { get; set; }

        [JsonProperty("Job")]
        public long Job { get; set; }

        [JsonProperty("Phase")]
        public long Phase { get; set; }

        [JsonProperty("Description")]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tax_District { get; set; }

        [JsonProperty("Client_POId")]
        [MaxLength(30)]
        public string Client_PoId { get; set; }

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

        [JsonProperty("User_Def1")]
        [MaxLength(60)]
        public string User_Def1 { get; set; }

        [JsonProperty("User_Def2")]
        [MaxLength(60)]
        public string User_Def2 { get; set; }

        /// <summary>
        /// Disc_Avail and the other decimals are non-nullable, so a payload missing one of these
        /// keys yields 0, which cannot be told apart from an explicit zero. Their values go through
        /// DecimalConverter instead of Json.NET's built-in decimal handling.
        /// </summary>
        [JsonProperty("Disc_Avail")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Disc_Avail { get; set; }

        [JsonProperty("Retention")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Retention { get; set; }

        [JsonProperty("Sales_Tax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Sales_Tax { get; set; }

        [JsonProperty("Paid")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Paid { get; set; }

        [JsonProperty("Disc_Credit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Disc_Credit { get; set; }

        [JsonProperty("Invoice_Total")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoice_Total { get; set; }

        [JsonProperty("Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Balance { get; set; }

        [JsonProperty("Net_Due")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Net_Due { get; set; }

        [JsonProperty("Taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Taxable { get; set; }

        [JsonProperty("Period")]
        public int Period { get; set; }

        [JsonProperty("LinkId")]
        public long LinkId { get; set; }

        [JsonProperty("Non_Tax")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Non_Tax { get; set; }

        [JsonProperty("Entered", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Entered { get; set; }

        [JsonProperty("Total_Paid")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total_Paid { get; set; }

        [JsonProperty("User")]
        [MaxLength(256)]
        public string User { get; set; }

        [JsonProperty("Hot_List")]
        public int Hot_List { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("Image_File")]
        public string Image_File { get; set; }

        /// <summary>
        /// A C# identifier cannot contain the hyphen in this wire key, so the explicit name is what
        /// binds "Edit-Void_Ref" to Edit_Void_Ref.
        /// </summary>
        [JsonProperty("Edit-Void_Ref")]
        public long Edit_Void_Ref { get; set; }

        [JsonProperty("Total")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total { get; set; }

        [JsonProperty("Holdback")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Holdback { get; set; }

        [JsonProperty("HB_Billed")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Hb_Billed { get; set; }

        [JsonProperty("HB_Remain")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Hb_Remain { get; set; }

        [JsonProperty("PST_Taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pst_Taxable { get; set; }

        [JsonProperty("PST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pst { get; set; }

        [JsonProperty("GST_Taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Gst_Taxable { get; set; }

        [JsonProperty("GST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Gst { get; set; }

        [JsonProperty("HST_Taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Hst_Taxable { get; set; }

        [JsonProperty("HST")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Hst { get; set; }

        [JsonProperty("Invoice_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoice_Amount { get; set; }

        [JsonProperty("Posting_Year")]
        public int Posting_Year { get; set; }

        /// <summary>
        /// Insdte, Insusr, Upddte and Updusr all drop out of the output when null, and Job maps the
        /// same four keys with the same handling.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Updusr { get; set; }

        /// <summary>
        /// With Ignore and no initializer, InvoiceLineItems stays null when the key is missing or
        /// null, so callers must check it before iterating. InvoiceLineItem's own mapping decides
        /// each element's shape.
        /// </summary>
        [JsonProperty("InvoiceLineItems", NullValueHandling = NullValueHandling.Ignore)]
        public InvoiceLineItem[] InvoiceLineItems { get; set; }
    }
}
