/*
 * Maps the company information row for Entity Framework 6, keyed by the three-character
 * Company_Code. Every other string is required and length-capped. That includes secondary lines
 * such as Company_Address_2, the ship-to fields and the five user-defined fields, so each one must
 * hold at least one non-whitespace character to pass validation. The mailing and ship-to groups
 * use the same limits: 30 for each address line, 25 for the city, 2 for the state and 10 for the
 * zip.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_COMPANY_INFORMATION
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Name { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Address_1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Address_2 { get; set; }

        [Required]
        [StringLength(25)]
        public string Company_City { get; set; }

        [Required]
        [StringLength(2)]
        public string Company_State { get; set; }

        [Required]
        [StringLength(10)]
        public string Company_Zip { get; set; }

        [Required]
        [StringLength(14)]
        public string Company_Phone { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Contact { get; set; }

        [Required]
        [StringLength(14)]
        public string Company_Fax { get; set; }

        [Required]
        [StringLength(20)]
        public string Company_ID { get; set; }

        /// <summary>
        /// The web address and email allow up to 80 characters. Only Company_Custom_Image, at 250,
        /// allows more.
        /// </summary>
        [Required]
        [StringLength(80)]
        public string Company_Web_Address { get; set; }

        [Required]
        [StringLength(80)]
        public string Company_Email { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Ship_Address_1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_Ship_Address_2 { get; set; }

        [Required]
        [StringLength(25)]
        public string Company_Ship_City { get; set; }

        [Required]
        [StringLength(2)]
        public string Company_Ship_State { get; set; }

        [Required]
        [StringLength(10)]
        public string Company_Ship_Zip { get; set; }

        [Required]
        [StringLength(14)]
        public string Company_Ship_Phone { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_User_Defined1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_User_Defined2 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_User_Defined3 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_User_Defined4 { get; set; }

        [Required]
        [StringLength(30)]
        public string Company_User_Defined5 { get; set; }

        [Required]
        [StringLength(250)]
        public string Company_Custom_Image { get; set; }

        /// <summary>
        /// id is a required int but not the key, because the Key attribute on Company_Code takes
        /// precedence over naming conventions. Zero passes Required because an int is never null.
        /// </summary>
        [Required]
        public int id { get; set; }
    }
}
