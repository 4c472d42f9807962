/*
 * Supplies every derived model with an int primary key, marked by Key, and a Deleted flag.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    public abstract class SdbBase
    {
        [Key]
        public int ServiceDbId { get; set; }
        public bool Deleted { get; set; }
    }
}
