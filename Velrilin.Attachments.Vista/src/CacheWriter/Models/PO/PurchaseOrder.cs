/*
 * Holds one purchase order header and its items in the shape the cache serializes with Json.NET.
 * Each JsonProperty string, not the C# name, sets the JSON key, so renaming a property leaves the
 * JSON unchanged while changing a string changes it.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PO
{
    /// <summary>
    /// A purchase order header (POHD) as the cache holds it, with its items. Each property matches a column alias of the purchase order reader.
    /// </summary>
    public class PurchaseOrder
    {
        /// <summary>
        /// The JSON key POCo differs in case from the property name, and readers of the cached JSON
        /// must use the key.
        /// </summary>
        [JsonProperty("POCo")]
        public int PoCo { get; set; }

        [JsonProperty("PO")]
        public string Po { get; set; }

        /// <summary>
        /// Nullable members read null when their key is missing, while non-nullable ones such as
        /// VendorGroup and Status stay 0.
        /// </summary>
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

        [JsonProperty("MthClosed")]
        public DateTime? MthClosed { get; set; }

        [JsonProperty("InUseMth")]
        public DateTime? InUseMth { get; set; }

        [JsonProperty("InUseBatchId")]
        public int? InUseBatchId { get; set; }

        [JsonProperty("Approved")]
        public string Approved { get; set; }

        [JsonProperty("ApprovedBy")]
        public string ApprovedBy { get; set; }

        [JsonProperty("Purge")]
        public string Purge { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        [JsonProperty("AddedMth")]
        public DateTime? AddedMth { get; set; }

        [JsonProperty("AddedBatchID")]
        public int? AddedBatchId { get; set; }

        /// <summary>
        /// Read from the GUID string in the JSON; null when the key is absent.
        /// </summary>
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
        /// KeyID is a long here but an int in PurchaseOrderEntry, so the two header keys need a
        /// conversion to be compared or assigned.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        /// <summary>
        /// This JSON key keeps the Po casing of the property, unlike POCo and POAddressSeq.
        /// </summary>
        [JsonProperty("PoCloseBatchId")]
        public int? PoCloseBatchId { get; set; }

        [JsonProperty("Country")]
        public string Country { get; set; }

        [JsonProperty("DocType")]
        public string DocType { get; set; }

        /// <summary>
        /// Items are nested under the header in the same JSON object; the array is null when the
        /// key is absent.
        /// </summary>
        [JsonProperty("PurchaseOrderItems")]
        public PurchaseOrderItem[] PurchaseOrderItems { get; set; }
    }
}
