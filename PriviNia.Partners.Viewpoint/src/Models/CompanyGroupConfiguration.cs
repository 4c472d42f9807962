/*
 * Stores one row per organization and company, enforced by the two-column unique index, holding
 * that company's customer, vendor and phase group numbers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class CompanyGroupConfiguration
    {
        public int Id { get; set; }

        [Index("IX_CompanyGroupConfiguration_OrganizationId_CompanyId", IsUnique = true, Order = 1)]
        public int OrganizationId { get; set; }

        [Index("IX_CompanyGroupConfiguration_OrganizationId_CompanyId", IsUnique = true, Order = 2)]
        public int CompanyId { get; set; }

        public int CustomerGroup { get; set; }
        /// <summary>
        /// Vendors whose Company equals this value keep a bare code as their number in
        /// VendorToVendor.
        /// </summary>
        public int VendorGroup { get; set; }
        public int PhaseGroup { get; set; }
    }
}
