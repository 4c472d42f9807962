/*
 * Ties a CustomerCode, capped at 50 characters and marked UniqueIdentifier, to an optional
 * PaContact through the nullable PaContactServiceDbId key.
 */
using PriviNia.Core.RecordProcessor;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class CrContact : SeltaZaBase
    {
        [UniqueIdentifier]
        [MaxLength(50)]
        public string CustomerCode { get; set; }

        [ForeignKey("PaContactServiceDbId")]
        public virtual PaContact PaContact { get; set; }
        public int? PaContactServiceDbId { get; set; }
    }
}
