/*
 * Describes one receiving history row with the same kind of DataAnnotations length caps as the PO
 * detail model. Amounts, received quantity and unit cost are non-nullable decimals that read 0
 * when unset. The three dates are nullable, so a missing date stays null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PO_RECEIVING_HISTORY_MC row; Code holds the PO number and the system keys tell receipts apart.
    /// </summary>
    public class PoReceivingHistory : SeltaZaBase
    {
        /// <summary>
        /// Both system keys carry UniqueIdentifier and are the only two properties here that do;
        /// each key is capped at 15 characters.
        /// </summary>
        [UniqueIdentifier]
        [StringLength(15)]
        public string SystemKey1 { get; set; }

        [UniqueIdentifier]
        [StringLength(15)]
        public string SystemKey2 { get; set; }

        [StringLength(10)]
        public string VendorCode { get; set; }

        [StringLength(10)]
        public string ItemCode { get; set; }

        [StringLength(35)]
        public string ItemDescription { get; set; }

        [StringLength(12)]
        public string GLAccount { get; set; }

        [StringLength(10)]
        public string JobNumber { get; set; }

        [StringLength(20)]
        public string PhaseCode { get; set; }

        [StringLength(3)]
        public string CostType { get; set; }

        public decimal ReceivedQuantity { get; set; }

        public decimal ReceivedAmount { get; set; }

        public DateTime? ReceivedDate { get; set; }

        [StringLength(20)]
        public string APInvoiceNumber { get; set; }

        public DateTime? APInvoiceDate { get; set; }

        [StringLength(10)]
        public string EquipmentCode { get; set; }

        [StringLength(4)]
        public string EquipmentCategory { get; set; }

        public decimal UnitCost { get; set; }

        public DateTime? GLDate { get; set; }

        [StringLength(3)]
        public string BlanketReleaseNumber { get; set; }

        /// <summary>
        /// The received year and period are kept as text, capped at 5 and 2 characters, next to the
        /// full ReceivedDate rather than derived from it in this class.
        /// </summary>
        [StringLength(5)]
        public string ReceivedDateYear { get; set; }

        [StringLength(2)]
        public string ReceivedDatePeriod { get; set; }

        [StringLength(10)]
        public string WONumber { get; set; }

        [StringLength(8)]
        public string SystemID { get; set; }

        [StringLength(2)]
        public string ComponentNumber { get; set; }

        [StringLength(10)]
        public string SCContract { get; set; }

        /// <summary>
        /// Sequence is capped at 14 characters, the same cap it has in the PO detail model.
        /// </summary>
        [StringLength(14)]
        public string Sequence { get; set; }
    }
}
