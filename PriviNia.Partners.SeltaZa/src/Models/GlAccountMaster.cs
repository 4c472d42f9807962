/*
 * Account master record whose text fields are capped by StringLength, for example 30 characters
 * for Description and one character for each flag.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class GlAccountMaster : SeltaZaBase
    {
        [StringLength(30)]
        public string Description { get; set; }

        [StringLength(18)]
        public string ShortDescription { get; set; }

        [StringLength(1)]
        public string AccountTypeCode { get; set; }

        [StringLength(1)]
        public string PostAPDetailFlag { get; set; }

        [StringLength(1)]
        public string DirectCostFlag { get; set; }
       
        /// <summary>
        /// A three-character code string, not a reference to the CostType class.
        /// </summary>
        [StringLength(3)]
        public string CostType { get; set; }

        [StringLength(1)]
        public string Status { get; set; }

        [StringLength(1)]
        public string AllCostCenters { get; set; }

        /// <summary>
        /// A plain int, so it reads 0 until assigned.
        /// </summary>
        public int Id { get; set; }
    }
}
