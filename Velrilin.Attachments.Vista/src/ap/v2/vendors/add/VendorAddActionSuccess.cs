/*
 * Success payload after a vendor add: vendor group, vendor number, record key.
 */
namespace Velrilin.Attachments.Vista.ap.v2.vendors.add
{
	public class VendorAddActionSuccess
	{
		public int VendorGroup { get; set; }
		public int Vendor { get; set; }
		public int KeyID { get; set; }
	}
}
