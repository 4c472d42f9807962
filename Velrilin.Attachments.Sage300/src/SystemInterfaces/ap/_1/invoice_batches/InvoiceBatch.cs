/*
 * Holds one invoice batch record. Its JSON names follow the Sage300 field names, such as
 * "Application_of_Origin", so JSON built from it uses those underscore names. Fields marked
 * NullValueHandling.Ignore are left out when null. Application_of_Origin, Batch, Batch_Source and
 * DP_Location are written even when null.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches
{
    public class InvoiceBatch
    {
        /// <summary>
        /// Money amounts are kept as strings, so the JSON carries them as text rather than numbers
        /// and no decimal conversion happens here.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }
        [JsonProperty("Amount_Posted", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPosted { get; set; }
        /// <summary>
        /// Application_of_Origin and Batch are the two names listed in
        /// InvoiceBatchDataReader.UniqueProperties. MaxLength is only metadata, and Newtonsoft.Json
        /// does not check it when reading or writing.
        /// </summary>
        [JsonProperty("Application_of_Origin")]
        [MaxLength(3)]
        public string ApplicationofOrigin { get; set; }
        [JsonProperty("Batch")]
        [MaxLength(10)]
        public string Batch { get; set; }
        [JsonProperty("Batch_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string BatchDescription { get; set; }
        [JsonProperty("Batch_Source")]
        [MaxLength(20)]
        public string BatchSource { get; set; }
        [JsonProperty("Batch_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BatchType { get; set; }
        [JsonProperty("Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date { get; set; }
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        [JsonProperty("DP_Location")]
        [MaxLength(4)]
        public string DPLocation { get; set; }
        [JsonProperty("Items", NullValueHandling = NullValueHandling.Ignore)]
        public int? Items { get; set; }
        [JsonProperty("Items_Posted", NullValueHandling = NullValueHandling.Ignore)]
        public int? ItemsPosted { get; set; }
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        [JsonProperty("Source_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SourceDescription { get; set; }
        /// <summary>
        /// Time_Stamp is a TimeSpan? kept apart from the DateTime? in Date_Stamp. Newtonsoft.Json
        /// writes it as text such as "13:05:00".
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

    }
}
