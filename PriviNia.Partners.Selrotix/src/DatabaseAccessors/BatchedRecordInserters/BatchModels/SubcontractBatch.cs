/*
 * Flat, mutable row shape for one subcontract header entry within a batch, holding only
 * auto-properties. Most current values are paired with nullable or string Old-prefixed
 * counterparts. VendorGroup, the MaxRetg fields, InclACOinMaxYN and ApprovalRequired have no Old
 * pair.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class SubcontractBatch
    {
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public string BatchTransType { get; set; }
        public string SL { get; set; }
        /// <summary>
        /// JCCo, Vendor and VendorGroup are non-nullable here, unlike in the purchase-order batch,
        /// so when unset they read 0 rather than null.
        /// </summary>
        public int JCCo { get; set; }
        public string Job { get; set; }
        public string Description { get; set; }
        public int VendorGroup { get; set; }
        public int Vendor { get; set; }
        public string HoldCode { get; set; }
        public string PayTerms { get; set; }
        public string CompGroup { get; set; }
        public int Status { get; set; }
        public string Notes { get; set; }
        public int? OldJCCo { get; set; }
        public string OldJob { get; set; }
        public string OldDesc { get; set; }
        public int? OldVendor { get; set; }
        public string OldHoldCode { get; set; }
        public string OldPayTerms { get; set; }
        public string OldCompGroup { get; set; }
        public int? OldStatus { get; set; }
        public DateTime? OrigDate { get; set; }
        public DateTime? OldOrigDate { get; set; }
        public string MaxRetgOpt { get; set; }
        /// <summary>
        /// Both MaxRetg values are non-nullable decimals that default to 0, and nothing in this
        /// type decides which one applies.
        /// </summary>
        public decimal MaxRetgPct { get; set; }
        public decimal MaxRetgAmt { get; set; }
        public string InclACOinMaxYN { get; set; }
        public string MaxRetgDistStyle { get; set; }
        public string ApprovalRequired { get; set; }
    }
}
