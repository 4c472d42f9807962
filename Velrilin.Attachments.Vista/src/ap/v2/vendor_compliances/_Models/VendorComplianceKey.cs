/*
 * Identifies a vendor compliance either by KeyID or by company, vendor group, vendor and
 * compliance code; KeyIdOnly is true whenever KeyID is nonzero.
 */
namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models
{
    public class VendorComplianceKey
    {
        public long KeyID { get; set; }
        public int APCo { get; set; }
        public int VendorGroup { get; set; }
        public int Vendor { get; set; }
        public string CompCode { get; set; }

        public bool KeyIdOnly()
        {
            return KeyID != 0;
        }
    }
}
