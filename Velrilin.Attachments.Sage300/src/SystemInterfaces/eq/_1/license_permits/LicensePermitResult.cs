/*
 * Result of adding a license or permit: its two key values.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits
{
    public class LicensePermitResult
    {
        public string Equipment { get; set; }
        public string License__Permit { get; set; }
    }
}
