/*
 * An Entity Framework entity for one line of an accounts receivable invoice. It holds a
 * description, total cost and GL account, plus an indexed, nullable foreign key back to the owning
 * ArInvoiceVp.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;
using System.Web;
using System.Net.Http;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ArInvoiceLineVp : ViewpointBaseWithCompany
    {
        #region fields

        [Index]
        [ForeignKey("ArInvoiceVp_ServiceDbId")]
        public ArInvoiceVp Invoice { get; set; }
        public int? ArInvoiceVp_ServiceDbId { get; set; }
        public string Description { get; set; }
        public decimal TotalCost { get; set; }
        public string GlAccount { get; set; }

        #endregion

        public ArInvoiceLineVp()
        {
        
        }
    }
}
