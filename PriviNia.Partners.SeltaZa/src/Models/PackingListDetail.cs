/*
 * Packing list line for one PO receipt, holding sequence, quantity received, accrued cost and
 * exchange rate.
 */
using PriviNia.Core.RecordProcessor;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PackingListDetail : SeltaZaBase
    {
        /// <summary>
        /// PoNumber and ReceiptNumber both carry UniqueIdentifier, unlike PackingListHeader, where
        /// only PoNumber does.
        /// </summary>
        [UniqueIdentifier]
        [StringLength(10)]
        public string PoNumber { get; set; }

        [UniqueIdentifier]
        [StringLength(3)]
        public string ReceiptNumber { get; set; }

        [StringLength(14)]
        public string Sequence { get; set; }

        /// <summary>
        /// Non-nullable decimals, so unset values read 0.
        /// </summary>
        public decimal QuantityReceived { get; set; }

        public decimal AccruedCost { get; set; }

        public decimal ExchangeRate { get; set; }
    }
}
