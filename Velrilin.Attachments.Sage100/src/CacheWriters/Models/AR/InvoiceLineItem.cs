using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AR
{
    /// <summary>
    /// One line of a receivable invoice, filled by Dapper from the arivln query in
    /// ArInvoiceDataReader by matching column aliases to property names. Idref holds the owning
    /// invoice's _idnum, and the reader groups lines under invoices by that value alone, not by
    /// Related_Invoice_RecordId. Nullable members marked NullValueHandling.Ignore drop out of the
    /// JSON when null. Non-nullable decimals are always written, so a NULL money column has to come
    /// back as a value these types can hold. The JSON names, for example "Subject_to_GST" against
    /// the property Subject_To_Gst, are what the cache sees, so renaming a property does not change
    /// the output. Changing a JsonProperty name does change it. MaxLength records column widths:
    /// 150 for Description, 60 for Alpha_PartId, 20 for Unit. It limits nothing during the read or
    /// the serialization shown here.
    /// </summary>
    public class InvoiceLineItem
    {
        /// <summary>
        /// CaData Unique ID if Not Available, Not NULL UniqueIdentifier default newsequentialid()
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        /// <summary>
        /// CaData Unique ID
        /// </summary>
        [JsonProperty("_idref")]
        public Guid Idref { get; set; }

        /// <summary>
        /// Record Number Unique,Not NULLBigInt 
        /// </summary>
        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        /// <summary>
        /// Line Sequence Number Of Invoice NOT NULLInt"RecNum + LinNum"cons.
        /// </summary>
        [JsonProperty("LineId")]
        public int LineId { get; set; }


        /// <summary>
        /// Part Number NULLBigInt 
        /// </summary>
        [JsonProperty("PartId", NullValueHandling = NullValueHandling.Ignore )]
        public long? PartId { get; set; }

        /// <summary>
        /// Description NULLChar(150)
        /// </summary>
        [MaxLength(150)]
        [JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Part Number (for Alpha, concat) NULLChar(60)
        /// </summary>
        [MaxLength(60)]
        [JsonProperty("Alpha_PartId")]
        public string Alpha_PartId { get; set; }

        /// <summary>
        /// Unit Of Measure Description NULLChar(20)
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Quantity BilledMon 
        /// </summary>
        [JsonProperty("Quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Price Per Unit BilledMon 
        /// </summary>
        [JsonProperty("Price")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Price { get; set; }

        /// <summary>
        /// Price * Qty Value NOT NULLMon 
        /// </summary>
        [JsonProperty("Total")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Total { get; set; }

        /// <summary>
        /// Taxable Codec Prop Bit,NULL
        /// </summary>
        [MaxLength(2)]
        [JsonProperty("Taxable")]
        public string Taxable { get; set; }

        /// <summary>
        /// Holdback Rate NULLMon 
        /// </summary>
        [JsonProperty("Holdback_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Holdback_Rate { get; set; }

        /// <summary>
        /// Holdback NULLMon 
        /// </summary>
        [JsonProperty("Holdback_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Holdback_Amount { get; set; }

        /// <summary>
        /// Billed Amount NULLMon 
        /// </summary>
        [JsonProperty("Invoice_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Invoice_Amount { get; set; }

        /// <summary>
        /// GST Codec Prop Bit,NULL
        /// </summary>
        [MaxLength(2)]
        [JsonProperty("Subject_to_GST")]
        public string Subject_To_Gst { get; set; }

        /// <summary>
        /// GST Amount NULLMon 
        /// </summary>
        [JsonProperty("GST_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Gst_Amount { get; set; }

        /// <summary>
        /// PST Codec Prop Bit,NULL
        /// </summary>
        [MaxLength(2)]
        [JsonProperty("Subject_to_PST")]
        public string Subject_To_Pst { get; set; }

        /// <summary>
        /// PST Amount NULLMon 
        /// </summary>
        [JsonProperty("PST_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Pst_Amount { get; set; }

        /// <summary>
        /// HST Codec Prop Bit,NULL
        /// </summary>
        [MaxLength(2)]
        [JsonProperty("Subject_to_HST")]
        public string Subject_To_Hst { get; set; }

        /// <summary>
        /// HST Amount NULLMon 
        /// </summary>
        [JsonProperty("HST_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Hst_Amount { get; set; }

        /// <summary>
        /// Leger Account Number NULLBigInt 
        /// </summary>
        [JsonProperty("Account", NullValueHandling = NullValueHandling.Ignore )]
        public long? Account { get; set; }

        /// <summary>
        /// Subaccount Number NULLBigInt 
        /// </summary>
        [JsonProperty("Subaccount", NullValueHandling = NullValueHandling.Ignore )]
        public long? Subaccount { get; set; }

        /// <summary>
        /// Cost Code Number NULLDec 
        /// </summary>
        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore )]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_Code { get; set; }

        /// <summary>
        /// User Defined Field 1 NULLChar(40)
        /// </summary>
        [MaxLength(40)]
        [JsonProperty("User_Defined")]
        public string User_Defined { get; set; }

        /// <summary>
        /// Line Item Note Field NULLText 
        /// </summary>
        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Invoice RecordNum NOT NULLBigInt 
        /// </summary>
        [JsonProperty("Related_Invoice_RecordId")]
        public long Related_Invoice_RecordId { get; set; }

        /// <summary>
        /// Post Date NULLDateTime 
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? Insdte { get; set; }

        /// <summary>
        /// NULLChar(256)
        /// </summary>
        [MaxLength(256)]
        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore )]
        public string Insusr { get; set; }

        /// <summary>
        /// mod date NULLDateTime 
        /// </summary>
        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? Upddte { get; set; }

        /// <summary>
        /// NULLChar(256)
        /// </summary>
        [MaxLength(256)]
        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore )]
        public string Updusr { get; set; }
    }
}
