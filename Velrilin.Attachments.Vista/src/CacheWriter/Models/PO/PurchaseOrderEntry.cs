/*
 * Holds one PO batch entry header and its lines as Json.NET writes them to the cache and reads
 * them back. Keys come from each JsonProperty string, and the batch columns Co, Mth, BatchId and
 * BatchSeq sit beside the order fields.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PO
{
    /// <summary>
    /// A PO batch entry header (POHB) as the cache holds it, with its lines. Each property matches a column alias of the batch entry reader.
    /// </summary>
    public class PurchaseOrderEntry
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Mth is non-nullable, so a missing key leaves DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("BatchSeq")]
        public int BatchSeq { get; set; }

        /// <summary>
        /// BatchTransType is kept as a string, and nothing here restricts its values.
        /// </summary>
        [JsonProperty("BatchTransType")]
        public string BatchTransType { get; set; }

        /// <summary>
        /// The JSON key PO is all capitals while the property is Po.
        /// </summary>
        [JsonProperty("PO")]
        public string Po { get; set; }

        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        [JsonProperty("Vendor")]
        public int? Vendor { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("OrderDate")]
        public DateTime? OrderDate { get; set; }

        [JsonProperty("OrderedBy")]
        public string OrderedBy { get; set; }

        [JsonProperty("ExpDate")]
        public DateTime? ExpDate { get; set; }

        [JsonProperty("Status")]
        public int Status { get; set; }

        /// <summary>
        /// JCCo and INCo are nullable, unlike Co, so a missing key gives null.
        /// </summary>
        [JsonProperty("JCCo")]
        public int? JcCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }

        [JsonProperty("INCo")]
        public int? InCo { get; set; }

        [JsonProperty("Loc")]
        public string Loc { get; set; }

        [JsonProperty("ShipLoc")]
        public string ShipLoc { get; set; }

        [JsonProperty("Address")]
        public string Address { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("State")]
        public string State { get; set; }

        [JsonProperty("Zip")]
        public string Zip { get; set; }

        [JsonProperty("ShipIns")]
        public string ShipIns { get; set; }

        [JsonProperty("HoldCode")]
        public string HoldCode { get; set; }

        [JsonProperty("PayTerms")]
        public string PayTerms { get; set; }

        [JsonProperty("CompGroup")]
        public string CompGroup { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID")]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("Attention")]
        public string Attention { get; set; }

        [JsonProperty("PayAddressSeq")]
        public int? PayAddressSeq { get; set; }

        [JsonProperty("POAddressSeq")]
        public int? PoAddressSeq { get; set; }

        [JsonProperty("Address2")]
        public string Address2 { get; set; }

        /// <summary>
        /// KeyID is an int here, matching the int PurchaseOrderKeyId of each
        /// PurchaseOrderEntryLineItem but not the long KeyId of PurchaseOrder.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("Country")]
        public string Country { get; set; }

        /// <summary>
        /// The JSON key PoLineItems differs from the property name, so cached JSON carries the
        /// lines under PoLineItems; the array is null when that key is absent.
        /// </summary>
        [JsonProperty("PoLineItems")]
        public PurchaseOrderEntryLineItem[] PurchaseOrderEntryLineItems { get; set; }
    }
}
