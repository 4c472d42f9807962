/*
 * Models an accounts payable invoice as an Entity Framework entity built on ViewpointInvoice. It
 * holds an optional vendor link, dates, totals, prepaid, payment and batch fields, and a
 * collection of ApInvoiceLineVp lines. Two static properties return fixed form and table names for
 * filing attachments against these invoices, and they hold no per-invoice data.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;
using System.Web;
using System.Net.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ApInvoiceVp : ViewpointInvoice
    {
        /// <summary>
        /// Static, so the value belongs to the type rather than to any invoice row, and every read
        /// returns the same constant.
        /// </summary>
        [NotMapped]
        public static string AttachmentFormName { 
            get
            {
                return "APEntry";
            }
        }

        [NotMapped]
        public static string AttachmentTableName
        {
            get
            {
                return "APHB";
            }
        }

        #region fields
        /// <summary>
        /// ForeignKey ties the Vendor navigation to VendorId. Because VendorId is a nullable int,
        /// the relationship is optional and an invoice can be saved with no vendor.
        /// </summary>
        [ForeignKey("VendorId")]
        public virtual Vendor Vendor { get; set; }
        public int? VendorId { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime? DueDate { get; set; }
        public decimal? InvTotal { get; set; }
        [MaxLength(1)]
        public string PrePaidYN { get; set; }
        public DateTime? PrePaidMonth { get; set; }
        public DateTime? PrePaidDate { get; set; }
        [MaxLength(10)]
        public string PrePaidCheck { get; set; }
        public int? PrePaidSequence { get; set; }
        public bool SeparatePay { get; set; }
        public string Description { get; set; }
        public string ReviewerGroup { get; set; }
        public bool Approved { get; set; }
        public int? AddendaTypeId { get; set; }
        public string PayControl { get; set; }
        public char? PayMethod { get; set; }
        public string Notes { get; set; }
        public int? CMCo { get; set; }
        public int? CMAcct { get; set; }
        public string HoldCode { get; set; }
        public DateTime? BatchMonth { get; set; }
        public int? BatchId { get; set; }
        public int? VendorNumber { get; set; }
        public int? BatchGroup { get; set; }

        /// <summary>
        /// Starts as an empty list, so lines can be added to a new invoice without a null check.
        /// Being virtual, EF can substitute a lazy-loading collection when it loads an invoice.
        /// </summary>
        public virtual ICollection<ApInvoiceLineVp> ApInvoiceLines { get; set; } = new List<ApInvoiceLineVp>();

        #endregion

        public ApInvoiceVp()
        {
        
        }
    }
}
