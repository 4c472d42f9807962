/*
 * Keys a vendor custom-field record by the Vendor string and holds two further text columns.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
	public class ApmMasterVendorCustomFieldsTm
	{
		[UniqueIdentifier]
		public string Vendor { get; set; }
		public string Vendor_Custom_Fields_Nots { get; set; }
		public string Vendor_Cstm_Flds_Fil_Lnks { get; set; }
	}
}
