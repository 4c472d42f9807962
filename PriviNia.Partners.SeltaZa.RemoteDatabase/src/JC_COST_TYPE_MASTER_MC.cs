/*
 * Maps a cost type row for Entity Framework 6, keyed by company code and then cost type through
 * Column Order 0 and 1, with both parts also marked UniqueIdentifier. The other three strings are
 * required and length-capped, so a blank Description or a Detail_Flag longer than one character
 * fails validation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using System.Data.Entity.Spatial;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class JC_COST_TYPE_MASTER_MC
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Cost_Type { get; set; }
        [Required]
        [StringLength(15)]
        public string Description { get; set; }
        [Required]
        [StringLength(12)]
        public string GL_Account { get; set; }
        [Required]
        [StringLength(1)]
        public string Detail_Flag { get; set; }
    }
}
