/*
 * Maps a vendor master record, keyed by Company_Code and Vendor_Code in Column(Order) sequence,
 * with both also marked by the UniqueIdentifier attribute. The same two values, with the same
 * lengths, lead the keys of the invoice header and detail classes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class VN_VENDOR_MASTER_MC
    {
        
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        
        [Key]
        [Column(Order = 1)]
        [StringLength(10)]
        [UniqueIdentifier]
        public string Vendor_Code { get; set; }
        [Required]
        [StringLength(30)]
        public string Vendor_Name { get; set; }
        [Required]
        [StringLength(30)]
        public string Address_1 { get; set; }
        [Required]
        [StringLength(30)]
        public string Address_2 { get; set; }
        [Required]
        [StringLength(25)]
        public string Address_3 { get; set; }
        [Required]
        [StringLength(2)]
        public string State { get; set; }
        [Required]
        [StringLength(10)]
        public string Zip_Code { get; set; }
        [Required]
        [StringLength(14)]
        public string Phone { get; set; }
        [Required]
        [StringLength(20)]
        public string Contact_Name { get; set; }
        [Required]
        [StringLength(1)]
        public string Terms_Code { get; set; }
        /// <summary>
        /// The terms day counts are decimals, so fractional days are storable, and they read as 0
        /// when unset.
        /// </summary>
        public decimal Terms_Days { get; set; }
        [Required]
        [StringLength(1)]
        public string Terms_Disc_Code { get; set; }
        public decimal Terms_Disc_Days { get; set; }
        public decimal Terms_Disc_Percent { get; set; }
        [Required]
        [StringLength(12)]
        public string Default_GL_Account { get; set; }
        /// <summary>
        /// Vendor_Email has only Required and an 80-character limit, so validation checks presence
        /// and length but not address format.
        /// </summary>
        [Required]
        [StringLength(80)]
        public string Vendor_Email { get; set; }
        [Required]
        [StringLength(14)]
        public string Contact_Phone { get; set; }
        [Required]
        [StringLength(25)]
        public string Our_Account_Number { get; set; }
        [Required]
        [StringLength(12)]
        public string Fed_Id_Number { get; set; }
        [Required]
        [StringLength(1)]
        public string Status { get; set; }
        [Required]
        [StringLength(1)]
        public string Hold_Flag { get; set; }
    }
}
