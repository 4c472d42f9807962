/*
 * Models a cost center record that implements IRemoteDatabaseRecord. Company_Code and
 * Cost_Center_Code form an ordered composite key and are marked with UniqueIdentifierAttribute.
 * Every other property is a Required string with a StringLength cap. The billing and shipping
 * address blocks repeat the same widths, and five user-defined slots share one 30-character limit.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class EM_COST_CENTERS_MC : IRemoteDatabaseRecord
    {
        /// <summary>
        /// Order 0 places Company_Code first in the key; changing the Order values changes the
        /// sequence of the key columns.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifierAttribute]
        public string Company_Code { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(10)]
        [UniqueIdentifierAttribute]
        public string Cost_Center_Code { get; set; }

        [Required]
        [StringLength(30)]
        public string Cost_Center_Description { get; set; }

        /// <summary>
        /// Status takes exactly one character at most.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Status { get; set; }

        /// <summary>
        /// Required rejects empty strings by default, so even the second address line must hold
        /// text for validation to pass.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string Address_1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Address_2 { get; set; }

        [Required]
        [StringLength(25)]
        public string City { get; set; }
        
        [Required]
        [StringLength(2)]
        public string State { get; set; }

        [Required]
        [StringLength(10)]
        public string Zip { get; set; }

        [Required]
        [StringLength(14)]
        public string Phone { get; set; }
        
        [Required]
        [StringLength(30)]
        public string Contact { get; set; }
        
        [Required]
        [StringLength(14)]
        public string Fax { get; set; }
        
        /// <summary>
        /// Cost_Center_ID is a separate 20-character field, distinct from the 10-character
        /// Cost_Center_Code key.
        /// </summary>
        [Required]
        [StringLength(20)]
        public string Cost_Center_ID { get; set; }
        
        [Required]
        [StringLength(80)]
        public string Web_Address { get; set; }
        
        [Required]
        [StringLength(80)]
        public string Email { get; set; }
        
        /// <summary>
        /// The shipping fields mirror the billing address widths in the same order: 30, 30, 25, 2,
        /// 10 and 14 characters.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string Ship_Address_1 { get; set; }
        
        [Required]
        [StringLength(30)]
        public string Ship_Address_2 { get; set; }
        
        [Required]
        [StringLength(25)]
        public string Ship_City { get; set; }
        
        [Required]
        [StringLength(2)]
        public string Ship_State { get; set; }
        
        [Required]
        [StringLength(10)]
        public string Ship_Zip { get; set; }
        
        [Required]
        [StringLength(14)]
        public string Ship_Phone { get; set; }
        
        /// <summary>
        /// User_Defined1 through User_Defined5 are all required, and each is limited to 30
        /// characters.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string User_Defined1 { get; set; }
        
        [Required]
        [StringLength(30)]
        public string User_Defined2 { get; set; }
        
        [Required]
        [StringLength(30)]
        public string User_Defined3 { get; set; }
        
        [Required]
        [StringLength(30)]
        public string User_Defined4 { get; set; }
        
        [Required]
        [StringLength(30)]
        public string User_Defined5 { get; set; }
        
        /// <summary>
        /// Both bank account fields allow up to 15 characters each.
        /// </summary>
        [Required]
        [StringLength(15)]
        public string AP_Bank_Account { get; set; }
        
        [Required]
        [StringLength(15)]
        public string PR_Bank_Account { get; set; }
        
        [Required]
        [StringLength(10)]
        public string Entity_Code { get; set; }
    }
}
