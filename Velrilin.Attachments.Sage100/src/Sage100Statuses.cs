using System;

namespace Velrilin.Attachments.Sage100
{
    /// <summary>
    /// Numeric codes match values stored in the database status columns, so members must not be
    /// renumbered.
    /// </summary>
    public class Sage100Statuses
    {
        public enum ApInvoiceStatus
        {
            Open = 1,
            Review = 2,
            Dispute = 3
        }

        public enum JobCostBillingStatus
        {
            Open = 1,
            NotBillable = 2,
            Billed = 3
        }

        public enum JobCostStatus
        {
            Open = 1,
            Void = 2
        }

        public enum JournalTransactionStatus
        {
            Open = 1,
            Cleared = 2
        }

        /// <summary>
        /// Status of a ledger transaction (lgrtrn) that the AP invoice writer posts.
        /// </summary>
        public enum GlTransactionStatus
        {
            Posted = 1
        }

        /// <summary>
        /// Status of an equipment cost (eqpcst) that the AP invoice writer adds.
        /// </summary>
        public enum EquipmentCostStatus
        {
            Active = 1
        }
    }
}
