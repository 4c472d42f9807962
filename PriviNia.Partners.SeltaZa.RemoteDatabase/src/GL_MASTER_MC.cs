/*
 * Declares the row shape for one general ledger account, with a composite key and per-column
 * length and required rules given through data annotations; the two key properties also carry the
 * record processor's unique-identifier marker.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Accounts are keyed and matched on company plus GL account; column orders run from 0 to 10
    /// across all fields.
    /// </summary>
    public class GL_MASTER_MC
    {
        /// <summary>
        /// With two Key properties, Entity Framework orders the composite key by Column Order, so
        /// Company_Code is the first key part.
        /// </summary>
        [Key]
        [UniqueIdentifierAttribute]
        [Column(Order = 0)]    
        [StringLength(3)]
        public string Company_Code { get; set; }

        [Key]
        [UniqueIdentifierAttribute]
        [Column(Order = 1)]    
        [StringLength(12)]
        public string GL_Account { get; set; }

        /// <summary>
        /// Required rejects null and, by default, empty strings; StringLength caps the value at 30
        /// characters.
        /// </summary>
        [Required]
        [Column(Order = 2)]    
        [StringLength(30)]
        public string Description { get; set; }
        
        [Required]
        [Column(Order = 3)]    
        [StringLength(18)]
        public string Short_Description { get; set; }

        /// <summary>
        /// Each of these flag and code columns holds exactly one character at most.
        /// </summary>
        [Required]
        [Column(Order = 4)]    
        [StringLength(1)]
        public string Account_Type_Code { get; set; }

        [Required]
        [Column(Order = 5)]    
        [StringLength(1)]
        public string Post_AP_Detail_Flag { get; set; }

        [Required]
        [Column(Order = 6)]    
        [StringLength(1)]
        public string Direct_Cost_Flag { get; set; }

        /// <summary>
        /// Cost type is the only optional field in this record.
        /// </summary>
        [Column(Order = 7)]    
        [StringLength(3)]
        public string Cost_Type { get; set; }

        [Required]
        [Column(Order = 8)]    
        [StringLength(1)]
        public string Status { get; set; }

        [Required]
        [Column(Order = 9)]    
        [StringLength(1)]
        public string All_Cost_Centers { get; set; }

        /// <summary>
        /// Being an int, id holds 0 when unset, and it is not part of the key.
        /// </summary>
        [Required]
        [Column(Order = 10)]
        public int id { get; set; }
    }
}
