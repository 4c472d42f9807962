/*
 * Packing list header for a PO receipt with date, status, totals and an in-memory list of its
 * detail lines.
 */
using PriviNia.Core.RecordProcessor;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PackingListHeader : SeltaZaBase
    {
        /// <summary>
        /// Only PoNumber carries UniqueIdentifier here; ReceiptNumber keeps its 3-character cap
        /// without it.
        /// </summary>
        [UniqueIdentifier]
        [StringLength(10)]
        public string PoNumber { get; set; }

        [StringLength(3)]
        public string ReceiptNumber { get; set; }

        public string PackListNumber { get; set; }

        public DateTime? ReceiptDate { get; set; }

        public string Remarks { get; set; }

        public string StatusFlag { get; set; }

        public decimal TotalDetailExtension { get; set; }

        public string SelectFlag { get; set; }

        public string InvoiceNumber { get; set; }

        public string JobSiteStatusCode { get; set; }

        /// <summary>
        /// NotMapped: Entity Framework neither stores nor loads this list, so it stays null unless
        /// code assigns it.
        /// </summary>
        [NotMapped]
        public IEnumerable<PackingListDetail> PackingListDetails { get; set; }
    }
}
