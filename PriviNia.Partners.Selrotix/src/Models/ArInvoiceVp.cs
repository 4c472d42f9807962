/*
 * An Entity Framework entity for an accounts receivable invoice. It holds a required customer,
 * invoice and due dates, a description, an optional record type, and its ArInvoiceLineVp lines.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;
using System.Web;
using System.Net.Http;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ArInvoiceVp : ViewpointInvoice
    {
        #region fields
        [ForeignKey("CustomerId")]
        public virtual Customer Customer { get; set; }
        /// <summary>
        /// CustomerId is a non-nullable int, so the Customer relationship is required, unlike the
        /// nullable VendorId on ApInvoiceVp.
        /// </summary>
        public int CustomerId { get; set; }
        public DateTime InvoiceDate { get; set; }
        public string Description { get; set; }
        public DateTime? DueDate { get; set; }
        public int? RecType { get; set; }
        /// <summary>
        /// Starts as an empty list, so lines can be added before the invoice is saved.
        /// </summary>
        public virtual ICollection<ArInvoiceLineVp> ArInvoiceLines { get; set; } = new List<ArInvoiceLineVp>();
        #endregion

        public ArInvoiceVp()
        {
        
        }
    }
}
