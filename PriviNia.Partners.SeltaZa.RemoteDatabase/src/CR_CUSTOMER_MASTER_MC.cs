/*
 * Models a customer master record with DataAnnotations. Company_Code and Customer_Code make up an
 * ordered two-part key and also carry UniqueIdentifierAttribute. The remaining fields declare a
 * maximum length, whether a value is required, or both.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class CR_CUSTOMER_MASTER_MC
    {
        /// <summary>
        /// Column Order 0 puts the company code first in the composite key, so rows are identified
        /// by company and then by customer.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifierAttribute] public string Company_Code { get; set; }

        [Key]
        [Column(Order = 1)]
        [UniqueIdentifierAttribute]
        [StringLength(10)] public string Customer_Code { get; set; }

        /// <summary>
        /// Required on a string rejects null and, by default, an empty string, so Name and each
        /// required address or contact field must hold text.
        /// </summary>
        [Required]
        [StringLength(30)] public string Name { get; set; }

        [Required]
        [StringLength(30)] public string Address_1 { get; set; }

        [Required]
        [StringLength(30)] public string Address_2 { get; set; }

        [Required]
        [StringLength(25)] public string City { get; set; }

        [Required]
        [StringLength(2)] public string State { get; set; }

        [Required]
        [StringLength(10)] public string Zip_Code { get; set; }

        [Required]
        [StringLength(14)] public string Phone { get; set; }
        [Required]
        [StringLength(14)] public string Fax_Phone { get; set; }

        [Required]
        [StringLength(80)] public string Customer_Email { get; set; }

        /// <summary>
        /// Sales_Tax_Code and Terms_Code lack Required, so they may be null or empty; each is
        /// capped at 15 characters.
        /// </summary>
        [StringLength(15)] public string Sales_Tax_Code { get; set; }

        [StringLength(15)] public string Terms_Code { get; set; }

        /// <summary>
        /// Status is required but has no StringLength, so no maximum length is declared for it.
        /// </summary>
        [Required] public string Status { get; set; }
    }
}
