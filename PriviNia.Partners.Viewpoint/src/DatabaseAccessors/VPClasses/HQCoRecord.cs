/*
 * Holds one company's group numbers and maps the customer, phase and vendor groups into a
 * CompanyGroupConfiguration for a given organization.
 */
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public class HQCoRecord
    {
        public int HQCo { get; set; }

        public int CustGroup { get; set; }

        public int VendorGroup { get; set; }

        public int MatlGroup { get; set; }

        public int TaxGroup { get; set; }

        public int PhaseGroup { get; set; }

        public int EMGroup { get; set; }

        public int ShopGroup { get; set; }

        public int ContactGroup { get; set; }

        /// <summary>
        /// Only HQCo and three of the eight groups are carried over; material, tax, EM, shop and
        /// contact groups are dropped.
        /// </summary>
        public CompanyGroupConfiguration ToCompanyGroupConfiguration(int organizationId)
        {
            return new CompanyGroupConfiguration
            {
                OrganizationId = organizationId,
                CustomerGroup = CustGroup,
                CompanyId = HQCo,
                PhaseGroup = PhaseGroup,
                VendorGroup = VendorGroup
            };
        }
    }
}
