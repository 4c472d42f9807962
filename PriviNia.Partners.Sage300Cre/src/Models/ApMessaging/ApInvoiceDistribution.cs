using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.Models.ApMessaging
{
    public class ApInvoiceDistribution : Sage300CreBase
    {
        public ApInvoice ApInvoice { get; set; }

        /// <summary>
        /// Non-nullable, so every distribution needs an existing invoice. Its type must match the
        /// invoice key, and Entity Framework cascades deletes on such required links by default.
        /// </summary>
        [ForeignKey("ApInvoice")]
        public int ApInvoice_ServiceDbId { get; set; }

        public string TaxGroup { get; set; }
        public string Description { get; set; } // This maps the field ADESC from the table APDTAD
        public string JCCommitment { get; set; } // This maps the field ADJCOMM from the table APDTAD.
        public string JCCommitmentItem { get; set; }
        public string JCJob { get; set; }
        public string JCPhase { get; set; }
        public string JCCategory { get; set; }
        public string Amount { get; set; }
        public string Tax { get; set; }
        public string ExpenseAccount { get; set; }
        public string PayableAccount { get; set; }     // This maps the field AACCT from the table APVINV 

        /// <summary>
        /// Not stored, so this and JCCommitmentDesc are empty after loading.
        /// </summary>
        [NotMapped]
        public string JobDesc { get; set; }

        [NotMapped]
        public string JCCommitmentDesc { get; set; }
    }
}
