/*
 * Holds one company row: its number, name, address and the group numbers used for customers,
 * vendors, materials, tax, phases, equipment, shops and contacts. ToCompanyGroupConfiguration
 * copies every value across unchanged into a new CompanyGroupConfiguration and adds the
 * organization id that the caller passes in.
 */
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses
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
		public string Address { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string Country { get; set; }
		public string Zip { get; set; }
		public string State { get; set; }

		public CompanyGroupConfiguration ToCompanyGroupConfiguration(int organizationId)
		{
			// Several names change in the copy: HQCo becomes CompanyId, CustGroup becomes
			// CustomerGroup, MatlGroup becomes MaterialGroup and EMGroup becomes
			// EquipmentMaterialShopGroup.
			return new CompanyGroupConfiguration()
			{
				OrganizationId = organizationId,
				CustomerGroup = CustGroup,
				CompanyId = HQCo,
				CompanyName = Name,
				PhaseGroup = PhaseGroup,
				VendorGroup = VendorGroup,
				MaterialGroup = MatlGroup,
				ContactGroup = ContactGroup,
				TaxGroup = TaxGroup,
				ShopGroup = ShopGroup,
				EquipmentMaterialShopGroup = EMGroup,
				Address = Address,
				Address2 = Address2,
				City = City,
				Country = Country,
				Zip = Zip,
				State = State
			};
		}
	}
}
