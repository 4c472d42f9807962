/*
 * Holds one company header row (company number, name and group numbers) and converts it into a
 * CompanyGroupConfiguration for a given organization.
 */
namespace Velrilin.Attachments.Vista.ConfigModels
{
    public class HQCoRecord
    {
        public int HQCo { get; set; }
        public string Name { get; set; }
        public int CustGroup { get; set; }
        public int VendorGroup { get; set; }
        public int MatlGroup { get; set; }
        public int TaxGroup { get; set; }
        public int PhaseGroup { get; set; }
        public int EMGroup { get; set; }
        public int ShopGroup { get; set; }
        public int ContactGroup { get; set; }

        /// <summary>
        /// The organization id comes from the caller because the row has none. Fields are renamed
        /// as they are copied: HQCo becomes CompanyId, CustGroup becomes CustomerGroup, MatlGroup
        /// becomes MaterialGroup, and EMGroup becomes EquipmentMaterialShopGroup. Id is left at its
        /// default.
        /// </summary>
        public CompanyGroupConfiguration ToCompanyGroupConfiguration(int organizationId)
        {
            return new CompanyGroupConfiguration
            {
                OrganizationId = organizationId,
                CustomerGroup = this.CustGroup,
                CompanyId = this.HQCo,
                CompanyName = this.Name,
                PhaseGroup = this.PhaseGroup,
                VendorGroup = this.VendorGroup,
                MaterialGroup = this.MatlGroup,
                ContactGroup = this.ContactGroup,
                TaxGroup = this.TaxGroup,
                ShopGroup = this.ShopGroup,
                EquipmentMaterialShopGroup = this.EMGroup
            };
        }
    }
}
