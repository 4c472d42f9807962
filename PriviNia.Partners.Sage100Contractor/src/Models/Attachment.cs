/*
 * Attachment entity naming an uploaded file and optionally linking it to an AP invoice, an AR
 * invoice, or both; nothing here requires exactly one link.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Attachment : Sage100ContractorBase
    {
        public string FilenName { get; set; }
        public int UploadFileId { get; set; }

        [ForeignKey("ApInvoice")]
        public int? ApInvoice_ServiceDbId { get; set; }
        public ApInvoice ApInvoice { get; set; }

        [ForeignKey("ArInvoice")]
        public int? ArInvoice_Id { get; set; }
        public ArInvoice ArInvoice { get; set; }
    }
}
