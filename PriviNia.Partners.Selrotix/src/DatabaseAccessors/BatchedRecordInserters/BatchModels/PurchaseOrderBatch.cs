/*
 * Flat, mutable row shape for one purchase-order batch entry, holding only auto-properties and no
 * behavior. Batch identifiers come first, then current header values, with Old-prefixed properties
 * mirroring most of them. Nothing in the type links or validates the pairs, and because there is
 * no constructor, unset value-type members keep their language defaults.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class PurchaseOrderBatch
    {
        /// <summary>
        /// Co, Mth, BatchId and BatchSeq are non-nullable, so they can never be null; if unset they
        /// read 0 and DateTime.MinValue rather than appearing missing.
        /// </summary>
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public string BatchTransType { get; set; }
        public string PO { get; set; }
        public int VendorGroup { get; set; }
        /// <summary>
        /// Vendor is nullable while VendorGroup is not, so a row can carry a group with no vendor
        /// but never a null group.
        /// </summary>
        public int? Vendor { get; set; }
        public string Description { get; set; }
        public DateTime? OrderDate { get; set; }
        public string OrderedBy { get; set; }
        public DateTime? ExpDate { get; set; }
        public int Status { get; set; }
        public int? JCCo { get; set; }
        public string Job { get; set; }
        public int? INCo { get; set; }
        public string Loc { get; set; }
        public string ShipLoc { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string ShipIns { get; set; }
        public string HoldCode { get; set; }
        public string PayTerms { get; set; }
        public string CompGroup { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Every Old-prefixed member is a nullable value or a string, so each can stay null where
        /// there is no prior value, unlike Status and VendorGroup above.
        /// </summary>
        public int? OldVendorGroup { get; set; }
        public int? OldVendor { get; set; }
        public string OldDesc { get; set; }
        public DateTime? OldOrderDate { get; set; }
        public string OldOrderedBy { get; set; }
        public DateTime? OldExpDate { get; set; }
        public int? OldStatus { get; set; }
        public int? OldJCCo { get; set; }
        public string OldJob { get; set; }
        public int? OldINCo { get; set; }
        public string OldLoc { get; set; }
        public string OldShipLoc { get; set; }
        public string OldAddress { get; set; }
        public string OldCity { get; set; }
        public string OldState { get; set; }
        public string OldZip { get; set; }
        public string OldShipIns { get; set; }
        public string OldHoldCode { get; set; }
        public string OldPayTerms { get; set; }
        public string OldCompGroup { get; set; }
        public string Attention { get; set; }
        public string OldAttention { get; set; }
        public int? PayAddressSeq { get; set; }
        public int? OldPayAddressSeq { get; set; }
        public int? POAddressSeq { get; set; }
        public int? OldPOAddressSeq { get; set; }
        public string Address2 { get; set; }
        public string OldAddress2 { get; set; }
        public string Country { get; set; }
        public string OldCountry { get; set; }
    }
}
