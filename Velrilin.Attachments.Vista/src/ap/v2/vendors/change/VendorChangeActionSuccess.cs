/*
 * Result body for a successful vendor change: group, vendor number, key.
 */
namespace Velrilin.Attachments.Vista.ap.v2.vendors.change
{
    public class VendorChangeActionSuccess
    {
        public int VendorGroup { get; set; }
        public int Vendor { get; set; }
        public int KeyID { get; set; }
    }
}
