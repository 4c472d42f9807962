/*
 * Holds a company's group numbers and name, scoped to an organization, and is filled by
 * HQCoRecord.ToCompanyGroupConfiguration.
 */
namespace Velrilin.Attachments.Vista.ConfigModels
{
	public class CompanyGroupConfiguration
	{
		/// <summary>
		/// Id is not set by that mapping, so it stays 0 there.
		/// </summary>
		public int Id { get; set; }
		public int OrganizationId { get; set; }
		public int CompanyId { get; set; }
		public string CompanyName { get; set; }
		public int CustomerGroup { get; set; }
		public int VendorGroup { get; set; }
		public int PhaseGroup { get; set; }
		public int MaterialGroup { get; set; }
		public int ContactGroup { get; set; }
		public int TaxGroup { get; set; }
		public int ShopGroup { get; set; }
		public int EquipmentMaterialShopGroup { get; set; }
	}
}
