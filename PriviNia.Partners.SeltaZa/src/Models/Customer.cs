/*
 * Holds one customer row in the service database and inherits its remaining members from
 * SeltaZaBase. StringLength caps the size of most text columns, while Status and Contact1 have no
 * cap set here.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a CR_CUSTOMER_MASTER_MC row; Code holds the customer code.
    /// </summary>
    public class Customer : SeltaZaBase
    {
        [StringLength(30)]
        public string Name { get; set; }

        [StringLength(30)]
        public string Address1 { get; set; }

        [StringLength(30)]
        public string Address2 { get; set; }

        [StringLength(25)]
        public string City { get; set; }

        /// <summary>
        /// StringLength(2) limits State to two characters, so a three-character value fails
        /// validation when it is saved.
        /// </summary>
        [StringLength(2)]
        public string State { get; set; }

        [StringLength(10)]
        public string ZipCode { get; set; }

        [StringLength(14)]
        public string Phone { get; set; }

        [StringLength(14)]
        public string FaxPhone { get; set; }

        /// <summary>
        /// CustomerEmail allows 80 characters, the widest cap in this class; Name and the address
        /// lines stop at 30.
        /// </summary>
        [StringLength(80)]
        public string CustomerEmail { get; set; }

        [StringLength(15)]
        public string SalesTaxCode { get; set; }

        [StringLength(15)]
        public string TermsCode { get; set; }

        /// <summary>
        /// Status and Contact1 carry no StringLength, so their length is left to the mapping's
        /// default rather than capped here.
        /// </summary>
        public string Status { get; set; }

        public string Contact1 { get; set; }
    }
}
